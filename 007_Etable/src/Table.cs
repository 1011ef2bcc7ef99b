using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Etable.Model;

namespace Etable
{
    /// <summary>
    /// The schedule's settings and column layout, shared by every grid.
    /// </summary>
    public static class Table
    {
        public static TableSetup setup = new TableSetup();
        public static TableColumns table = new TableColumns();

        /// <summary>
        /// File of the settings: one "name=value" line per field of <see cref="TableSetup"/>.
        /// </summary>
        public static string SetupFile => Path.Combine(System.Windows.Forms.Application.StartupPath, "ETABLE", "TableSetup.txt");

        /// <summary>
        /// Reloads the settings from <see cref="SetupFile"/> over the defaults (unknown names and
        /// unreadable values are skipped) and gives the grids the default columns when none are loaded.
        /// </summary>
        public static void ReadSetup()
        {
            TableSetup s = new TableSetup();
            if (File.Exists(SetupFile))
            {
                foreach (string line in File.ReadAllLines(SetupFile))
                {
                    int i = line.IndexOf('=');
                    if (i < 1)
                        continue;
                    var f = typeof(TableSetup).GetField(line.Substring(0, i).Trim());
                    if (f == null || !(f.FieldType.IsPrimitive || f.FieldType == typeof(string)))
                        continue;
                    try { f.SetValue(s, Convert.ChangeType(line.Substring(i + 1).Trim(), f.FieldType, System.Globalization.CultureInfo.InvariantCulture)); }
                    catch (FormatException) { }
                }
            }
            setup = s;
            if (DgvGJ.columnProps == null)
                DgvGJ.columnProps = DefaultColumns();
        }

        /// <summary>
        /// The schedule's columns in <see cref="TableColumns"/> order.
        /// </summary>
        public static List<ColumnProp> DefaultColumns()
        {
            Font f = new Font(FontFamily.GenericSansSerif, 10.5f);
            var l = new List<ColumnProp>();
            string[,] c =
            {
                { "编号", "No.", "60" }, { "构件", "Member", "120" }, { "部位", "Part", "90" }, { "截面", "Section", "110" },
                { "型号", "Shape", "160" }, { "直径", "Dia.", "60" }, { "长度", "Length", "80" }, { "根数", "Count", "60" },
                { "标记", "Mark", "50" }, { "重量(kg)", "Weight(kg)", "90" }, { "接头", "Splice", "70" }, { "备注(米)", "Note(m)", "120" },
                { "行格式", "Row", "10" },
            };
            for (int i = 0; i < c.GetLength(0); i++)
                l.Add(new ColumnProp
                {
                    Name = "c" + i, Text = c[i, 0], Text2 = c[i, 1], Width = int.Parse(c[i, 2]),
                    Visible = i == table.ColumnRowProp ? 0 : 1, font = f, ReadOnly = i == table.ColumnWeight, DisplayIndex = i,
                });
            return l;
        }
    }
}
