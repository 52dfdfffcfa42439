using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

namespace 药品资质备案信息采集
{
    partial class DrugFiling
    {
        private void InitializeComponent()
        {
            fpSpread1 = new FpSpread { ColumnCount = 9, RowCount = 8, Size = new Size(945, 203) };
            SheetView sheet = fpSpread1_Sheet1 = fpSpread1.ActiveSheet;
            foreach (Cell cel in Global.AllCells(sheet))
                cel.Locked = true;
            sheet.Cells.Get(0, 0).Text = "说明：白色为填写项，商品名称、价格等可不填";
            sheet.Cells.Get(0, 8).Text = "说明";
            sheet.Cells.Get(1, 8).Text = "本行由药品目录带入";
            //每行四组名称与输入单元格
            string[] sTags = m_sFields.Concat(m_sDrugFields.Skip(2)).ToArray();
            for (int i = 0; i < sTags.Length; i++)
            {
                sheet.Cells.Get(1 + i / 4, i % 4 * 2).Text = sTags[i];
                Cell cel = sheet.Cells.Get(1 + i / 4, i % 4 * 2 + 1);
                cel.Tag = sTags[i];
                cel.Locked = false;
                cel.CellType = m_sDrugFieldsNullable.Contains(sTags[i]) ? new NumberCellType() : null;
            }
            fpSpread1.EditError += fpSpread1_EditError;
            btnSave = new Button { Text = "保存", Location = new Point(690, 213) };
            btnSave.Click += btnSave_Click;
            btnPrint = new Button { Text = "打印", Location = new Point(775, 213) };
            btnPrint.Click += btnPrint_Click;
            button1 = new Button { Text = "退出", Location = new Point(860, 213) };
            button1.Click += button1_Click;
            ClientSize = new Size(945, 245);
            Controls.AddRange(new Control[] { fpSpread1, btnSave, btnPrint, button1 });
            Text = "药品备案表";
            Load += DrugFiling_Load;
        }
    }
}
