using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Snow;

namespace EvroZo
{
    /// <summary>
    /// The export of the tab 平板筋. Only its name and button say what it does; the plainest reading: the picked bars'
    /// schedule rows, as OutLiaoBiaoTool collects them (GetLiaoBiao, CollectJianTu), one sheet row each, written to a
    /// spreadsheet (.xls) in the temp folder and opened as BookOutput.SendOut opens its book.
    /// </summary>
    public static class OpenExcel
    {
        /// <summary>The columns: the JianTu fields each row is written from.</summary>
        static readonly string[] Columns = { "Hao", "BH", "JB", "SL", "Cang", "LEN", "LWG", "RWG", "BZ" };

        public static void Change2(Editor ed)
        {
            var pes = ed.SelectEntityS("选择需要输出料表的元素", e => e is SteelLine || e is SteelMLine || e is SpecialLine || e is SteelFenBu);
            if (pes.Status != PromptStatus.OK)
            {
                return;
            }
            var lines = new List<object>();
            foreach (var r in pes.Value)
            {
                if (r is SteelLine) (r as SteelLine).GetLiaoBiao(lines);
                else if (r is SteelMLine) (r as SteelMLine).GetLiaoBiao(lines);
                else if (r is SpecialLine) (r as SpecialLine).GetLiaoBiao(lines);
                else (r as SteelFenBu).CollectJianTu(lines);
            }
            IWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("钢筋料表");
            IRow head = sheet.CreateRow(0);
            for (int i = 0; i < Columns.Length; i++) head.CreateCell(i).SetCellValue(Columns[i]);
            foreach (object o in lines)
            {
                JianTu j = o as JianTu;
                if (j == null) continue;
                string[] cells = { j.Hao, j.BH, j.JB.ToString(), null, null, Join(j.LEN), Join(j.LWG), Join(j.RWG), j.BZ };
                IRow row = sheet.CreateRow(sheet.LastRowNum + 1);
                for (int i = 0; i < cells.Length; i++) row.CreateCell(i).SetCellValue(cells[i] ?? "");
                row.GetCell(3).SetCellValue(j.SL);
                row.GetCell(4).SetCellValue(j.Cang);
            }
            string path = Path.Combine(Path.GetTempPath(), "钢筋料表.xls");
            using (FileStream f = File.Create(path)) book.Write(f);
            try { Process.Start(new ProcessStartInfo(path) { UseShellExecute = true }); }
            catch (System.ComponentModel.Win32Exception)
            {
                ed.MsgBox(path, "钢筋料表");
            }
        }

        static string Join(string[] a) { return a == null ? "" : string.Join(" ", a); }
    }
}
