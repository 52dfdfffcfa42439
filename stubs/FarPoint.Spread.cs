// Stand-in for the FarPoint Spread grid control, on a DataGridView; PrintSheet writes print.png in place of a printer.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FarPoint.Win.Spread.Model
{
    public enum SelectionUnit { Cell }
}

namespace FarPoint.Win.Spread.CellType
{
    public class TextCellType { public bool WordWrap; }
    public class NumberCellType { }
}

namespace FarPoint.Win.Spread
{
    public enum EditError { TypeMismatch }
    public class CellClickEventArgs : EventArgs { }
    public class EditErrorEventArgs : EventArgs { public EditError EditError; }

    public class Cell : DataGridViewTextBoxCell
    {
        public bool TabStop;
        public object CellType;
        public bool Locked { get => ReadOnly; set => ReadOnly = value; }
        public string Text { get => Value + ""; set => Value = value; }
        public DataGridViewRow Row => OwningRow;
        public DataGridViewColumn Column => OwningColumn;
    }

    public class SheetView : DataGridView
    {
        public Model.SelectionUnit SelectionUnit;
        public Color LockBackColor = Color.LightGray;
        public DataGridViewCellStyle DefaultStyle => DefaultCellStyle;
        public SheetView Cells => this;
        public event EventHandler<EditErrorEventArgs> EditError;
        private Cell m_active;

        public SheetView()
        {
            AllowUserToAddRows = false;
        }

        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            e.Column.CellTemplate = new Cell();
            base.OnColumnAdded(e);
        }

        public Cell Get(int row, int column) => (Cell)this[column, row];

        /// <summary>
        /// The start argument is ignored and the search always begins at the first cell; FarPoint's
        /// GetCellFromTag searches after the given cell, so the two differ only for a non-null
        /// start.
        /// </summary>
        public Cell GetCellFromTag(Cell start, string tag) => Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<Cell>()).FirstOrDefault(c => tag.Equals(c.Tag));

        public void SetActiveCell(int row, int column) => m_active = Get(row, column);

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                CurrentCell = m_active;
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (Get(e.RowIndex, e.ColumnIndex).Locked)
                e.CellStyle.BackColor = LockBackColor;
        }

        protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            e.Cancel = Get(e.RowIndex, e.ColumnIndex).CellType is CellType.NumberCellType && e.FormattedValue + "" != "" && !double.TryParse(e.FormattedValue + "", out _);
            if (e.Cancel)
                EditError?.Invoke(this, new EditErrorEventArgs());
        }

        //Tab 到下一个 TabStop 单元格
        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            if (e.KeyData != Keys.Tab)
                return base.ProcessDataGridViewKey(e);
            int i = CurrentCell.RowIndex * ColumnCount + CurrentCell.ColumnIndex;
            do
            {
                i = (i + 1) % (RowCount * ColumnCount);
            } while (!Get(i / ColumnCount, i % ColumnCount).TabStop);
            CurrentCell = Get(i / ColumnCount, i % ColumnCount);
            return true;
        }
    }

    public class FpSpread : SheetView
    {
        public SheetView ActiveSheet => this;

        /// <summary>
        /// The sheet index is ignored here, while FarPoint prints the sheet with that index.
        /// </summary>
        public void PrintSheet(int sheet)
        {
            Bitmap bmp = new Bitmap(Width, Height);
            DrawToBitmap(bmp, ClientRectangle);
            bmp.Save(AppDomain.CurrentDomain.BaseDirectory + "/print.png");
        }
    }
}
