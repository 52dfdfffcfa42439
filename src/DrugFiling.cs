/*
 * Windows Forms dialog for entering a drug filing record in a spreadsheet grid. On load it stamps
 * today's date into the filing-time cell, binds the selected catalogue entry and loads any stored
 * record through Global helpers. On save it checks the main fields first, then the
 * per-specification drug fields, and only then passes both field sets to Global.SaveData. The
 * record ID, catalogue selection and export flag given to the constructor are shared by load and
 * save. Once a record is exported, saving is disabled and the exit buttons close without asking.
 */
using System;
using FarPoint.Win.Spread;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FarPoint.Win.Spread.CellType;

namespace 药品资质备案信息采集
{
    public partial class DrugFiling : System.Windows.Forms.Form
    {
        private int m_lastRow, m_lastCol; //最后一个单元格的行列
        /// <summary>
        /// Cell tags of the main filing table; validation, saving and loading all receive this list
        /// together with m_sFieldsNullable.
        /// </summary>
        private string[] m_sFields =
        {
            "AK090",
            "目录编号", "目录名称", "目录剂型", "通用名称", "商品名称", "剂型", "药品生产企业名称", "药品适应症", "药品用法用量", "药品申报企业名称", "申报人姓名", "申报人联系电话", "申报时间",
            "市医保中心经办人姓名", "市医保中心经办人联系方式", "接收时间", "备案生效时间", "导出报盘标志", "导出报盘时间",
        }; //字段类型


        /// <summary>
        /// Main-table tags that ValidateForm and SaveData receive as optional, so they may stay
        /// empty.
        /// </summary>
        private string[] m_sFieldsNullable =
        {
            "AK090", "ID", "目录剂型",
            "商品名称",
            "市医保中心经办人姓名", "市医保中心经办人联系方式", "接收时间", "备案生效时间",
            "导出报盘标志", "导出报盘时间"
        }; //字段类型

        /// <summary>
        /// Tags of the per-specification drug fields, checked by ValidateDrugInfo and saved to the
        /// second table named in SaveData.
        /// </summary>
        private string[] m_sDrugFields =
        {
            "所属表ID", "所属表类型", "药品批准文号", "规格", "包材", "装量", "发改委定价",
            "单位", "中标价", "中标零售价"
        }; //字段类型

		/// <summary>
		/// Drug fields that may stay empty; the others in m_sDrugFields must be filled before
		/// saving.
		/// </summary>
		private string[] m_sDrugFieldsNullable =
        {
			"中标价", "中标零售价", "发改委定价"
        }; //字段类型

	private System.ComponentModel.IContainer components;

	private FarPoint.Win.Spread.FpSpread fpSpread1;
        private FarPoint.Win.Spread.SheetView fpSpread1_Sheet1;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button button1;
        private Button btnPrint;
        /// <summary>
        /// May be null; DrugFiling_Load then needs a non-empty m_sId to proceed.
        /// </summary>
        private ArrayList m_leechdom; //药品目录查出选择数据值

        /// <summary>
        /// Passed by ref to SaveData, so a save can replace it.
        /// </summary>
        private string m_sId; //主体表ID
        private bool m_bHasExport; //该条记录是否已导出
      private System.Windows.Forms.Label label1;

        public DrugFiling(string sId, ArrayList Leechdom, bool bHasExport)
        {
            InitializeComponent();
            fpSpread1_Sheet1.SelectionUnit = FarPoint.Win.Spread.Model.SelectionUnit.Cell;
            Global.SetTabStop(ref fpSpread1_Sheet1);
            m_leechdom = Leechdom;
            m_sId = sId;
            // Starts editing at the generic-name cell, found by its tag rather than a fixed row
            // and column.
            Cell cel = fpSpread1_Sheet1.GetCellFromTag(null, "通用名称");
            fpSpread1_Sheet1.SetActiveCell(cel.Row.Index, cel.Column.Index);
            m_bHasExport = bHasExport;
            if (m_bHasExport)
            {
                btnSave.Enabled = false;
            }
        }

        private void fpSpread1_CellClick(object sender, CellClickEventArgs e)
        {
        }

        private void fpSpread1_EditError(object sender, EditErrorEventArgs e)
        {
            // Only type mismatches produce a message; other edit errors pass silently.
            if (e.EditError == EditError.TypeMismatch)
            {
                MessageBox.Show("输入数据不正确，请重新输入", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
	
        private void btnSave_Click(object sender, EventArgs e)
        {
            string sTipMsg = "";

            //设置说明栏
            TextCellType txtType = new TextCellType();
            txtType.WordWrap = true;
            fpSpread1_Sheet1.Cells.Get(1, 8).CellType = txtType;

            //验证必填字段
            if (!Global.ValidateForm(fpSpread1_Sheet1, m_sFields, m_sFieldsNullable, ref sTipMsg, m_leechdom))
            {
                MessageBox.Show(sTipMsg, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            //验证当前规格中标信息必填
			if (!Global.ValidateDrugInfo(ref fpSpread1_Sheet1, this.m_sDrugFields, this.m_sDrugFieldsNullable, 2, out sTipMsg))
            {
                MessageBox.Show(sTipMsg, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //保存
			Global.SaveData(ref fpSpread1_Sheet1, ref m_sId, enumTableType.Register, "药品备案表",
                m_sFields, m_sFieldsNullable, "药品基本信息表", m_sDrugFields, m_sDrugFieldsNullable, 2, m_leechdom);

        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            if (m_bHasExport)
            {
                Close();
                return;
            }
            // Yes keeps the form open so another specification of the same drug can be entered; No
            // closes it.
            if (MessageBox.Show("该药品是否还有其它规格需要输入?", "操作提示", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                Close();
            }
        }
        
        private void DrugFiling_Load(object sender, EventArgs e)
        {
            //固定的字段赋值
            fpSpread1_Sheet1.GetCellFromTag(null, "申报时间").Text = DateTime.Now.ToString("yyyy-MM-dd");

			//设置说明栏
            TextCellType txtType = new TextCellType();
            txtType.WordWrap = true;
            fpSpread1_Sheet1.Cells.Get(0, 0).CellType = txtType;

            // With neither a catalogue selection nor a record ID there is nothing to bind, so
            // loading stops here, after the date has already been filled in.
            if (m_leechdom == null && String.IsNullOrEmpty(m_sId))
            {
                MessageBox.Show("请选择目录数据", "问题", MessageBoxButtons.OK, MessageBoxIcon.Question);
                return;
            }

            // The catalogue selection is bound before LoadAndBind, which receives the same
            // selection.
            Global.BindLeechdom(ref fpSpread1_Sheet1, enumTableType.Register, m_leechdom);

            Global.LoadAndBind(ref fpSpread1_Sheet1, enumTableType.Register, "药品备案表", "药品基本信息表", m_sId, m_leechdom, m_sFields, m_sDrugFields, 2);

        }

        private void fpSpread1_CellClick_1(object sender, CellClickEventArgs e)
        {
        }

        private void DrugFiling_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (m_bHasExport)
            {
                Close();
                return;
            }
            // Same flow as btnExit_Click: exported records close at once, otherwise only a No
            // answer closes the form.
            if (MessageBox.Show("该药品是否还有其它规格需要输入?", "操作提示", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                Close();
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Both background colours are saved, set to white for printing sheet 0, then restored,
            // so the on-screen look stays unchanged.
            Color bak = fpSpread1.ActiveSheet.LockBackColor;
            Color bakDefault = fpSpread1.ActiveSheet.DefaultStyle.BackColor;
            fpSpread1.ActiveSheet.LockBackColor = Color.White;
            fpSpread1.ActiveSheet.DefaultStyle.BackColor = Color.White;
            fpSpread1.PrintSheet(0);
            fpSpread1.ActiveSheet.LockBackColor = bak;
            fpSpread1.ActiveSheet.DefaultStyle.BackColor = bakDefault;
        }

      protected override void Dispose(bool disposing)
      {
	// Frees the designer-created components only on an explicit dispose, then lets the base form
	// release the rest.
	if(disposing && components != null)
	{
	  components.Dispose();
	}
	base.Dispose(disposing);
      }
    }
}
