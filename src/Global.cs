/*
 * Shares one SQLite connection and maps sheet cells to SQL through their Tag: each tagged cell
 * becomes a parameter named @Tag on write and is filled from the column of the same name on read.
 * SaveData writes the main row and then the drug row linked to it by the new rowid, inside one
 * transaction. LoadAndBind reads them back, and the validators check that required cells are
 * filled.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using FarPoint.Win.Spread;
using Mono.Data.Sqlite;

namespace 药品资质备案信息采集
{
    public enum enumTableType { Register }

    public class Global
    {
        /// <summary>
        /// Opened once by the static constructor, which runs before any Global member is first
        /// used; if the database or schema.sql fails there, that first use throws
        /// TypeInitializationException.
        /// </summary>
        private static SqliteConnection m_conn;

        //exe旁的数据库, 由 schema.sql 建表
        static Global()
        {
            string sDir = AppDomain.CurrentDomain.BaseDirectory + "/";
            m_conn = new SqliteConnection("Data Source=" + sDir + "DrugFiling.db");
            m_conn.Open();
            // The script runs on every start, so it must be able to run again against an existing
            // database.
            new SqliteCommand(File.ReadAllText(sDir + "schema.sql"), m_conn).ExecuteNonQuery();
        }

        public static Cell[] AllCells(SheetView sheet)
        {
            // Cells are numbered row by row: with 9 columns, index 20 gives row 20/9=2 and column
            // 20%9=2.
            return Enumerable.Range(0, sheet.RowCount * sheet.ColumnCount).Select(i => sheet.Cells.Get(i / sheet.ColumnCount, i % sheet.ColumnCount)).ToArray();
        }

        private static SqliteCommand Command(string sSql, SheetView sheet, string sId, int iType)
        {
            SqliteCommand cmd = new SqliteCommand(sSql, m_conn);
            cmd.Parameters.AddWithValue("@ID", sId == "" ? null : sId);
            cmd.Parameters.AddWithValue("@所属表ID", sId);
            cmd.Parameters.AddWithValue("@所属表类型", iType);
            foreach (Cell cel in AllCells(sheet).Where(c => c.Tag != null))
                cmd.Parameters.AddWithValue("@" + cel.Tag, cel.Text);
            return cmd;
        }

        //同ID或同药品批准文号的行被替换
        private static string Replace(string sTable, string[] fields)
        {
            // Replace("T", {"A","B"}) gives INSERT OR REPLACE INTO T (A,B) VALUES (@A,@B), so
            // column names must equal the @Tag parameter names that Command adds.
            return "INSERT OR REPLACE INTO " + sTable + " (" + String.Join(",", fields) + ") VALUES (@" + String.Join(",@", fields) + ")";
        }

        public static void SetTabStop(ref SheetView sheet)
        {
            foreach (Cell cel in AllCells(sheet))
                cel.TabStop = !cel.Locked;
        }

        public static void BindLeechdom(ref SheetView sheet, enumTableType type, ArrayList leechdom)
        {
            string[] sTags = { "AK090", "目录编号", "目录名称", "目录剂型" };
            // Items are read by position into the four tags; a null list skips the loop, and a
            // list shorter than four throws.
            for (int i = 0; leechdom != null && i < sTags.Length; i++)
                sheet.GetCellFromTag(null, sTags[i]).Text = leechdom[i].ToString();
        }

        public static bool ValidateForm(SheetView sheet, string[] fields, string[] nullable, ref string sTipMsg, ArrayList leechdom)
        {
            // Each required field (fields minus nullable) whose cell text is empty adds one line,
            // and a field with no tagged cell gives null and is not reported; e.g. fields {A,B},
            // nullable {B}, A empty gives "A不能为空\n" and false.
            sTipMsg = String.Concat(fields.Except(nullable).Where(s => sheet.GetCellFromTag(null, s)?.Text == "").Select(s => s + "不能为空\n"));
            return sTipMsg == "";
        }

        public static bool ValidateDrugInfo(ref SheetView sheet, string[] fields, string[] nullable, int iType, out string sTipMsg)
        {
            sTipMsg = "";
            return ValidateForm(sheet, fields, nullable, ref sTipMsg, null);
        }

        public static void SaveData(ref SheetView sheet, ref string sId, enumTableType type, string sTable, string[] fields, string[] nullable,
            string sDrugTable, string[] drugFields, string[] drugNullable, int iType, ArrayList leechdom)
        {
            using (SqliteTransaction tran = m_conn.BeginTransaction())
            {
                Command(Replace(sTable, fields.Concat(new[] { "ID" }).ToArray()), sheet, sId, iType).ExecuteNonQuery();
                // Runs right after the main write so that last_insert_rowid is that row; the id
                // goes back to the caller through ref and is bound as 所属表ID for the drug row, and
                // without Commit, disposing the transaction rolls both back.
                sId = new SqliteCommand("SELECT last_insert_rowid()", m_conn).ExecuteScalar().ToString();
                Command(Replace(sDrugTable, drugFields), sheet, sId, iType).ExecuteNonQuery();
                tran.Commit();
            }
        }

        public static void LoadAndBind(ref SheetView sheet, enumTableType type, string sTable, string sDrugTable, string sId, ArrayList leechdom,
            string[] fields, string[] drugFields, int iType)
        {
            using (SqliteDataReader dr = Command("SELECT * FROM " + sTable + " a LEFT JOIN " + sDrugTable
                + " b ON 所属表ID=a.ID AND 所属表类型=@所属表类型 WHERE a.ID=@ID ORDER BY b.ID LIMIT 1", sheet, sId, iType).ExecuteReader())
            {
                // LIMIT 1 gives at most one row: an unknown id leaves the cells unchanged, and a
                // missing drug row yields DBNull, whose ToString is empty.
                while (dr.Read())
                    foreach (Cell cel in AllCells(sheet).Where(c => c.Tag != null))
                        cel.Text = dr[(string)cel.Tag].ToString();
            }
        }

        public static bool HasExport(string sId)
        {
            // True only when the value is the text "1"; no row or a non-text value gives false.
            return Command("SELECT 导出报盘标志 FROM 药品备案表 WHERE ID=@ID", new SheetView(), sId, 0).ExecuteScalar() as string == "1";
        }
    }
}
