/*
 * Drives the real form through reflection on its private fields, with every test sharing the
 * database file beside the test assembly. Before each save, every empty tagged cell is filled with
 * its own tag name. The tests then check the defaults on a new filing, the round trip from save to
 * reload, the locked state of an exported record, the printed image and the required-field check.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using Xunit;
using 药品资质备案信息采集;

public class DrugFilingTests
{
    private DrugFiling m_form;

    /// <summary>
    /// Reads a private instance field by name; if a field is renamed, GetField returns null and
    /// this throws.
    /// </summary>
    private T Get<T>(string sName) => (T)typeof(DrugFiling).GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_form);

    private SheetView Sheet => Get<SheetView>("fpSpread1_Sheet1");

    private Cell C(string sTag) => Sheet.GetCellFromTag(null, sTag);

    private void Open(string sId = "", bool bHasExport = false)
    {
        m_form = new DrugFiling(sId, sId == "" ? new ArrayList { "A001", "M0123", "阿司匹林", "片剂" } : null, bHasExport);
        m_form.Show();
    }

    private string Save()
    {
        // Writing each field's own name into its empty cell lets validation pass; fields without a
        // cell give null and are skipped by the ?. check.
        foreach (string s in Get<string[]>("m_sFields").Concat(Get<string[]>("m_sDrugFields")).Where(s => C(s)?.Text == ""))
            C(s).Text = s;
        Get<Button>("btnSave").PerformClick();
        return Get<string>("m_sId");
    }

    [Fact]
    public void NewFiling()
    {
        Open();
        Assert.Equal("片剂", C("目录剂型").Text);
        Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), C("申报时间").Text);
        Assert.True(C("通用名称").TabStop);
        Assert.False(Sheet.Cells.Get(2, 0).TabStop);
    }

    [Fact]
    public void SaveReopenExport()
    {
        Open();
        C("药品批准文号").Text = "H1";
        string sId = Save();
        C("规格").Text = "5mg";
        C("通用名称").Text = "布洛芬";
        Assert.Equal(sId, Save());
        C("药品批准文号").Text = "H2";
        C("导出报盘标志").Text = "1";
        Save();
        Open(sId, Global.HasExport(sId));
        Assert.Equal("布洛芬", C("通用名称").Text);
        Assert.Equal("H1", C("药品批准文号").Text);
        Assert.Equal("5mg", C("规格").Text);
        Assert.False(Get<Button>("btnSave").Enabled);
        Get<Button>("button1").PerformClick();
        Assert.True(m_form.IsDisposed);
    }

    [Fact]
    public void Print()
    {
        Open();
        Get<Button>("btnPrint").PerformClick();
        Assert.NotEqual(Color.White, Sheet.LockBackColor);
        // Expects that pixel of print.png to be white although LockBackColor is not white, so
        // printing must draw that spot without the lock colour.
        Assert.Equal(Color.White.ToArgb(), new Bitmap(AppDomain.CurrentDomain.BaseDirectory + "/print.png").GetPixel(230, 30).ToArgb());
    }

    [Fact]
    public void RequiredFields()
    {
        Open();
        SheetView sheet = Sheet;
        // On a new filing, 规格 is required and still empty, while 中标价 is nullable and so is never
        // reported.
        Assert.False(Global.ValidateDrugInfo(ref sheet, Get<string[]>("m_sDrugFields"), Get<string[]>("m_sDrugFieldsNullable"), 2, out string sTipMsg));
        Assert.Contains("规格", sTipMsg);
        Assert.DoesNotContain("中标价", sTipMsg);
    }
}
