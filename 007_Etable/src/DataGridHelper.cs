using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Etable
{
    /// <summary>
    /// Base of the suite's grids: building a table from column lists, copying to and from a
    /// DataTable, and the schedule arithmetic (rounding, anchorage and lap lengths, bend
    /// deductions) that the parts call statically.
    /// </summary>
    public class DataGridHelper : DataGridView
    {
        /// <summary>
        /// When set, text written into a cell is trimmed of surrounding blanks.
        /// </summary>
        public bool isSift = true;

        public DataGridHelper()
        {
            CellValueChanged += Sift_CellValueChanged;
        }

        void Sift_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!isSift || e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            string s = this[e.ColumnIndex, e.RowIndex].Value as string;
            if (s != null && s.Trim() != s)
                this[e.ColumnIndex, e.RowIndex].Value = s.Trim();
        }

        /// <summary>
        /// Replaces the columns with one text column per name (header and width at the same
        /// position), not sortable; the first <paramref name="frozen"/> columns stay in view and
        /// <paramref name="rows"/> empty rows are added.
        /// </summary>
        public void NewTable(string[] names, string[] headers, int[] widths, int rowHeight, int frozen, int rows)
        {
            Columns.Clear();
            RowTemplate.Height = rowHeight;
            for (int i = 0; i < names.Length; i++)
            {
                DataGridViewTextBoxColumn c = new DataGridViewTextBoxColumn();
                c.Name = names[i];
                c.HeaderText = headers[i];
                c.Width = widths[i];
                c.SortMode = DataGridViewColumnSortMode.NotSortable;
                c.Frozen = i < frozen;
                Columns.Add(c);
            }
            if (rows > 0 && Columns.Count > 0)
                Rows.Add(rows);
        }

        /// <summary>
        /// The grid's rows (less the new-row placeholder) as a DataTable with a column per grid
        /// column, named after it.
        /// </summary>
        public static DataTable DataGridViewToDataTable(DataGridView dgv)
        {
            DataTable dt = new DataTable();
            foreach (DataGridViewColumn c in dgv.Columns)
                dt.Columns.Add(dt.Columns.Contains(c.Name) || c.Name.Length == 0 ? "Column" + c.Index : c.Name);
            foreach (DataGridViewRow r in dgv.Rows)
            {
                if (r.IsNewRow)
                    continue;
                DataRow row = dt.NewRow();
                for (int i = 0; i < dgv.Columns.Count; i++)
                    row[i] = r.Cells[i].Value == null ? "" : r.Cells[i].Value.ToString();
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// Replaces the grid's rows with the table's; values go by position into the grid's
        /// existing columns, extra table columns are dropped.
        /// </summary>
        public static void DataTableToDataGridView(DataTable dt, DataGridView dgv)
        {
            dgv.Rows.Clear();
            int n = Math.Min(dt.Columns.Count, dgv.Columns.Count);
            if (n == 0)
                return;
            foreach (DataRow r in dt.Rows)
            {
                object[] values = new object[n];
                for (int i = 0; i < n; i++)
                    values[i] = r[i] == DBNull.Value ? "" : r[i];
                dgv.Rows.Add(values);
            }
        }

        /// <summary>
        /// Rounds to the nearest multiple of <paramref name="step"/> (1 = whole number), halves
        /// away from zero: Round(1232.5, 5) = 1235, Round(1232.4, 5) = 1230.
        /// </summary>
        public static int Round(double value, int step)
        {
            if (step < 1)
                step = 1;
            double n = Math.Floor(Math.Abs(value) / step + 0.5) * step;
            return (int)(value < 0 ? -n : n);
        }

        /// <summary>
        /// A cell value as a number: the leading number of its text (commas and blanks ignored),
        /// or <paramref name="def"/> when there is none.
        /// </summary>
        public static double TextToNum(object value, double def = 0)
        {
            if (value == null)
                return def;
            Match m = Regex.Match(value.ToString().Replace(",", "").Trim(), @"^[-+]?\d*\.?\d+([eE][-+]?\d+)?");
            double d;
            return m.Success && double.TryParse(m.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : def;
        }

        static readonly float[] bendAngles = { 0, 30, 45, 60, 90, 135 };
        static readonly float[] bendFactors = { 0, 0.35f, 0.5f, 0.85f, 2f, 2.5f };

        /// <summary>
        /// Bend deduction per bar diameter for a bend of <paramref name="angle"/> degrees
        /// (30° 0.35, 45° 0.5, 60° 0.85, 90° 2, 135° 2.5, straight between, 2.5 beyond 135°).
        /// </summary>
        public static float GetKoujian(float angle)
        {
            if (angle <= 0)
                return 0;
            for (int i = 1; i < bendAngles.Length; i++)
                if (angle <= bendAngles[i])
                    return bendFactors[i - 1] + (bendFactors[i] - bendFactors[i - 1]) * (angle - bendAngles[i - 1]) / (bendAngles[i] - bendAngles[i - 1]);
            return bendFactors[bendFactors.Length - 1];
        }

        #region 锚固 / 搭接
        // Basic anchorage length lab in bar diameters; rows HPB300, HRB335, HRB400, HRB500,
        // columns concrete C20, C25 ... C60 (C20 of HRB400/500 taken as C25).
        static readonly int[,] labTable =
        {
            { 39, 34, 30, 28, 25, 24, 23, 22, 21 },
            { 38, 33, 29, 27, 25, 23, 22, 21, 21 },
            { 40, 40, 35, 32, 29, 28, 27, 26, 25 },
            { 48, 48, 43, 39, 36, 34, 32, 31, 30 },
        };

        /// <summary>
        /// Row of the lab table: steel grade from "A"/"HPB300" (0) to "D"/"HRB500" (3); unknown is HRB400.
        /// </summary>
        internal static int GradeRow(string jb)
        {
            string s = Regex.Replace(jb ?? "", @"\d+(\.\d+)?$", "").ToUpper();
            if (s.Contains("300") || s == "A" || s.Contains("HPB") || s == "Φ") return 0;
            if (s.Contains("335") || s == "B") return 1;
            if (s.Contains("500") || s == "D") return 3;
            return 2;
        }

        /// <summary>
        /// Column of the lab table from a concrete grade such as "C30" or "30", within C20..C60.
        /// </summary>
        internal static int ConcreteColumn(string concrete)
        {
            Match m = Regex.Match(concrete ?? "", @"\d+");
            int c = m.Success ? int.Parse(m.Value) : 30;
            return Math.Max(0, Math.Min(8, (c - 20) / 5));
        }

        /// <summary>
        /// Seismic factor ζaE from the seismic grade given as "一".."四" or "1".."4" (first
        /// character); anything else (non-seismic, "LAG", "") is 1.
        /// </summary>
        internal static double QuakeFactor(string quake)
        {
            string q = string.IsNullOrEmpty(quake) ? "" : quake.Substring(0, 1);
            if (q == "一" || q == "二" || q == "1" || q == "2") return 1.15;
            if (q == "三" || q == "3") return 1.05;
            return 1.0;
        }

        /// <summary>
        /// The labE of the four steel grades (HPB300, HRB335, HRB400, HRB500) in bar diameters,
        /// comma separated and rounded to whole diameters, for a seismic grade and a concrete grade:
        /// GetLab("三", "C30") = "32,30,37,45".
        /// The text is what <see cref="GetLae_Lie(string, string, float)"/> reads.
        /// </summary>
        public static string GetLab(string quake, string concrete)
        {
            int c = ConcreteColumn(concrete);
            double f = QuakeFactor(quake);
            string[] s = new string[4];
            for (int g = 0; g < 4; g++)
                s[g] = ((int)Math.Floor(labTable[g, c] * f + 0.5)).ToString();
            return string.Join(",", s);
        }

        /// <summary>
        /// Anchorage length laE in mm of bar <paramref name="jb"/> (grade and diameter, e.g. "C25")
        /// for a seismic grade and a concrete grade; with <paramref name="lapPercent"/> above 0 the
        /// lap length llE for that share of bars lapped in one section.
        /// </summary>
        public static int GetLae_Lie(string quake, string concrete, string jb, float lapPercent)
        {
            return GetLae_Lie(GetLab(quake, concrete), jb, lapPercent);
        }

        /// <summary>
        /// As the four-argument form, with the labE row already looked up by <see cref="GetLab"/>.
        /// Bars over 25 mm get ζa 1.1; anchorage is at least 200, a lap at least 300.
        /// </summary>
        public static int GetLae_Lie(string lab, string jb, float lapPercent)
        {
            string[] labs = (lab ?? "").Split(',');
            Match m = Regex.Match(jb ?? "", @"(\d+(\.\d+)?)$");
            if (!m.Success)
                return 0;
            double d = double.Parse(m.Value, System.Globalization.CultureInfo.InvariantCulture);
            int g = GradeRow(jb);
            double k = labs.Length == 4 ? TextToNum(labs[g]) : TextToNum(lab);
            double len = k * d * (d > 25 ? 1.1 : 1.0);
            if (lapPercent <= 0)
                return Math.Max(200, (int)Math.Ceiling(len - 1e-9));
            return Math.Max(300, (int)Math.Ceiling(len * LapFactor(lapPercent) - 1e-9));
        }

        /// <summary>
        /// Lap factor ζl: 1.2 up to 25 %, 1.4 at 50 %, 1.6 at 100 %, straight between.
        /// </summary>
        static double LapFactor(float percent)
        {
            if (percent <= 25) return 1.2;
            if (percent <= 50) return 1.2 + 0.2 * (percent - 25) / 25;
            return Math.Min(1.6, 1.4 + 0.2 * (percent - 50) / 50);
        }
        #endregion
    }
}
