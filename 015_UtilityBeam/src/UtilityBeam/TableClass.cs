/*
 * Keeps a rectangular grid of strings, indexed row first, and converts it to and from a DataTable,
 * a text form with rows joined by '&' and cells by '|', and a binary record in a SnowFile. It also
 * looks up values in threshold tables, where header cells hold conditions such as ">=20" or "[5]".
 * The string overload of chazhaohanglie classifies the layout from the header text with diyibiao,
 * then dispatches to one of the zyy/szl helpers. The helpers parse conditions with xiang, test
 * them with panduanxuanxiang and match row labels with buhan. Lookups go through DTable, which
 * builds a new DataTable from _data on every access.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;

namespace UtilityBeam
{
    public class TableClass
    {
        //----------------------------------------------
        //系统字段
        
        private string[,] _data = null;
        /// <summary>
        /// Reading with no data throws a NullReferenceException, while writing with no data is
        /// silently ignored; out-of-range indices throw in both cases.
        /// </summary>
        public string this[int r, int c]
        {
            get { return _data[r, c]; }
            set { if (_data !=null) _data[r, c] = value; }
        }
        /// <summary>
        /// Returns null when there is no data; otherwise it returns a fresh table of unnamed string
        /// columns, so edits to it never reach _data.
        /// </summary>
        public DataTable DTable {
            get
            {
                if (_data == null) return null;
                DataTable dt = new DataTable("");
                int h = _data.GetLength(0);
                int w = _data.GetLength(1);
                for (int i = 0; i < w; i++)
                {
                    DataColumn dc = new DataColumn();
                    dc.DataType = System.Type.GetType("System.String");
                    dt.Columns.Add(dc);
                }
                for (int i = 0; i < h; i++)
                {
                    DataRow dr = dt.NewRow();
                    for (int j = 0; j < w; j++)
                    {
                        dr[j] = _data[i, j];
                    }
                    dt.Rows.Add(dr);
                }

                return dt;
            }
        }
        public TableClass() { _data = null; }
        /// <summary>
        /// Null cells become "" through the null check, and DBNull cells become "" through DBNull's
        /// ToString.
        /// </summary>
        public TableClass(DataTable dt)
        {
            _data = null;
            if (dt != null)
            {
                _data = new string[dt.Rows.Count, dt.Columns.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        _data[i, j] = dt.Rows[i][j] == null ? "" : dt.Rows[i][j].ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Row width is fixed by the first '&amp;' segment: "a|b&amp;c|d" gives a 2×2 grid. A later
        /// row with fewer cells leaves nulls, and one with more cells throws an
        /// IndexOutOfRangeException.
        /// </summary>
        public void SetData(string data)
        {
            _data = null;
            if (data == null) return;
            string[] datas = data.Split('&');
            if ((datas == null) || datas.Length == 0) return;
            string[] names = datas[0].Split('|');
            if ((names == null) || names.Length == 0) return;
            int h = datas.Length;
            int w = names.Length;
            _data = new string[h, w];
            for (int i = 0; i < h; i++)
            {
                names = datas[i].Split('|');
                for (int j = 0; j < names.Length; j++)
                {
                    _data[i, j] = names[j];
                }
            }

        }
        /// <summary>
        /// Inverse of SetData: each cell is followed by '|', or by '&amp;' at the end of its row,
        /// and the trailing '&amp;' is trimmed, so a 2×2 grid gives "a|b&amp;c|d".
        /// </summary>
        public override string ToString()
        {
            if (_data == null) return null;
            int h = _data.GetLength(0);
            int w = _data.GetLength(1);
            string text = "";
            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    text += _data[i, j] + (j < w - 1 ? "|" : "&");
                }
            }
            return text.TrimEnd('&');
        }
        /// <summary>
        /// With cs == 1 this scans the first row's headers across the columns; otherwise it scans
        /// the first column down the rows, skipping index 0 (the corner). It returns the first
        /// index whose condition accepts wh, or 0 when none does.
        /// </summary>
        public int chazhaohanglie(int cs, int wh)
        {
            DataTable tb = DTable;
            int n = tb.Rows.Count;
            if (cs == 1) n = tb.Columns.Count;
            string[] ss = { "", "" };
            for (int i = 1; i < n; i++)
            {
                // Headers that xiang cannot parse come back as {"", ""}, match no branch below and
                // are skipped.
                if (cs == 1) ss = xiang(tb.Rows[0][i].ToString());
                else ss = xiang(tb.Rows[i][0].ToString());
                if (ss[0] == "<" || ss[0] == "<=")
                {
                    // For "<=20" with wh = 20, the strict test fails and the inclusive test at the
                    // next check returns i.
                    if (wh < int.Parse(ss[1])) return i;
                    if (ss[0] == "<=")
                    {
                        if (wh <= int.Parse(ss[1])) return i;
                    }
                }
                else if (ss[0] == "=")
                {
                    if (wh == int.Parse(ss[1])) return i;
                }
                else if (ss[0] == ">" || ss[0] == ">=")
                {
                    if (wh > int.Parse(ss[1])) return i;
                    if (ss[0] == ">=")
                    {
                        if (wh >= int.Parse(ss[1])) return i;
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Starts at index 1 + cs, so the column scan begins at 2. In row mode, column 0 holds a
        /// label matched against lx and column 1 holds the condition.
        /// </summary>
        public int chazhaohanglie2(string lx, int cs, int wh)
        {
            DataTable tb = DTable;
            int n = tb.Rows.Count;
            if (cs == 1) n = tb.Columns.Count;
            string[] sss = { "", "" };
            for (int i = 1 + cs; i < n; i++)
            {
                if (cs == 1)
                {
                    // In column mode, an empty header ends the scan at that index.
                    if (tb.Rows[0][i].ToString() == "") return i;
                    sss = xiang(tb.Rows[0][i].ToString());
                }
                else
                {
                    // A row whose label matches lx but has no condition is returned at once. Rows
                    // with an empty label are tested like matching rows, and any other label is
                    // skipped.
                    if (buhan(tb.Rows[i][0].ToString(), lx) && tb.Rows[i][1].ToString() == "") return i;
                    else if (tb.Rows[i][0].ToString() == "" || buhan(tb.Rows[i][0].ToString(), lx))
                    {
                        sss = xiang(tb.Rows[i][1].ToString());
                    }
                    else continue;
                }
                if (sss[0] == "<" || sss[0] == "<=")
                {
                    if (wh < int.Parse(sss[1])) return i;
                    if (sss[0] == "<=")
                    {
                        if (wh <= int.Parse(sss[1])) return i;
                    }
                }
                else if (sss[0] == "=")
                {
                    if (wh == int.Parse(sss[1])) return i;
                }
                else if (sss[0] == ">" || sss[0] == ">=")
                {
                    if (wh > int.Parse(sss[1])) return i;
                    if (sss[0] == ">=")
                    {
                        if (wh >= int.Parse(sss[1])) return i;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Classifies the table layout from the corner cell [0][0] and the first header cells. It
        /// needs at least two rows and two columns with [0][0], [0][1] and [1][0] non-empty, and
        /// returns "" otherwise or when nothing matches.
        /// </summary>
        private string diyibiao(DataTable tbl)
        {
            string wz = "";
            if (tbl.Rows.Count > 1 && tbl.Columns.Count > 1
                    && tbl.Rows[0][0].ToString() != ""
            && tbl.Rows[0][1].ToString() != "" && tbl.Rows[1][0].ToString() != "")
            {
                string ss = tbl.Rows[0][0].ToString();
                if (ss.Contains("行") && ss.Contains("列"))
                {
                    // Both the first row header and the first column header must be parseable
                    // conditions, using the same pattern as xiang.
                    if (System.Text.RegularExpressions.Regex.IsMatch(tbl.Rows[1][0].ToString(), "^(|\\[|【|>=|>|＞|>＝|小|＜＝|大|≥|≤|<=|<＝|<|＜)([\\d.]+)(|\\]|】|以上|以下|上|下)$")
                        && System.Text.RegularExpressions.Regex.IsMatch(tbl.Rows[0][1].ToString(), "^(|\\[|【|>=|>|＞|>＝|小|＜＝|大|≥|≤|<=|<＝|<|＜)([\\d.]+)(|\\]|】|以上|以下|上|下)$"))
                    {
                        wz = "暴露因素行名时间，暴露因素列名";
                    }
                }
                else if (ss.Contains("水平") && ss.Contains("载荷"))
                {
                    if (System.Text.RegularExpressions.Regex.IsMatch(tbl.Rows[1][0].ToString(), "^(|\\[|【|>=|>|＞|>＝|小|＜＝|大|≥|≤|<=|<＝|<|＜)([\\d.]+)(|\\]|】|以上|以下|上|下)$")
                        && System.Text.RegularExpressions.Regex.IsMatch(tbl.Rows[0][1].ToString(), "^(|\\[|【|>=|>|＞|>＝|小|＜＝|大|≥|≤|<=|<＝|<|＜)([\\d.]+)(|\\]|】|以上|以下|上|下)$"))
                    {
                        wz = "水平载荷列名时间，水平载荷行名";
                    }
                }
                else if (ss.Contains("列"))
                {
                    // The checks below run in order and the first one that matches wins, so a
                    // header containing both 暴 and 列 never reaches the plain 暴 case.
                    string ss1 = tbl.Rows[0][1].ToString();
                    if (ss1.Contains("水") && ss1.Contains("列"))
                    {
                        wz = "水平载荷列名暴露因素";
                    }
                    else if (ss1.Contains("暴") && ss1.Contains("列"))
                    {
                        wz = "暴露因素列名行名";
                    }
                    else if (ss1.Contains("暴"))
                    {
                        wz = "暴露因素列名暴露因素";
                    }
                    else if (ss1.Contains("高"))
                    {
                        wz = "高度列名行名";
                    }
                    else if (ss1.Contains("行"))
                    {
                        wz = "暴露因素行名列名";
                    }
                    else if (System.Text.RegularExpressions.Regex.IsMatch(ss1, "^(行\\d*)$"))
                    {
                        wz = "水平载荷行名列名";
                    }
                }
            }

            return wz;
        }
        /// <summary>
        /// w, h and hw are passed on according to the layout: the row-and-column layout compares h
        /// against the column headers, while the one whose corner holds 行 and 列 uses hw instead.
        /// </summary>
        public string chazhaohanglie(string lx, int w, int h, int hw)
        {
            DataTable tb = DTable;
            if (tb == null) return "";
            string wz = diyibiao(tb);
            string s = "";
            if (wz == "暴露因素行名列名") s = zyy(tb, w, h);
            else if (wz == "暴露因素行名时间，暴露因素列名") s = zyy(tb, w, hw);
            else if (wz == "暴露因素列名行名") s = zyyx(tb, lx);
            else if (wz == "暴露因素列名暴露因素") s = zyyz(tb, lx, w, h);
            else if (wz == "暴露因素列名暴露因素2") s = zyyz(tb, lx, w, hw);
            else if (wz == "水平载荷列名暴露因素") s = szlzz(tb, lx, w);
            else if (wz == "水平载荷列名行名") s = szlxx(tb, lx, h);
            else if (wz == "水平载荷列名行名2") s = szlxx(tb, lx, hw);

            // The result is always prefixed with "§", so an unknown layout or a failed lookup
            // returns "§" alone; only an empty table returns "".
            return "§" + s;
        }
        //==========================================
        /// <summary>
        /// 复制
        /// </summary>
        /// <returns></returns>
        public TableClass Copy()
        {
            // Goes through DTable, so the copy owns a new array, and a table with no data yields
            // an empty copy.
            return new TableClass(DTable);
        }
        /// <summary>
        /// Record layout: a version byte of 1, the row count and column count as Int16, then every
        /// cell row by row. w holds rows and h holds columns, and both must fit in a short. _data
        /// must be set.
        /// </summary>
        public void WriteFile(Snow.SnowFile file)
        {
            file.WriteByte((byte)1);
            int w = _data.GetLength(0);
            int h = _data.GetLength(1);
            file.WriteInt16((short)w);
            file.WriteInt16((short)h);
            for (int u = 0; u < w; u++)
            {
                for (int i = 0; i < h; i++)
                {
                    file.WriteText(_data[u, i], VerClass.TextEncoding);
                }
            }
        }
        /// <summary>
        /// Reads fields in exactly the order WriteFile writes them; a version byte of 0 or less
        /// reads text without VerClass.TextEncoding.
        /// </summary>
        public void ReadFile(Snow.SnowFile file)
        {
            int Debugver = file.ReadByte();
            int w = file.ReadInt16();
            int h = file.ReadInt16();
            _data = new string[w, h];
            for (int u = 0; u < w; u++)
            {
                for (int i = 0; i < h; i++)
                {
                    if (Debugver <= 0) _data[u, i] = file.ReadText();
                    else _data[u, i] = file.ReadText(VerClass.TextEncoding);
                }
            }
        }

        /// <summary>
        /// Maps several dash-like characters, and 一, to '-'. If the text contains 第…版, it returns
        /// only what lies between them, for example "第2版" gives "2". Groups[2] does not exist in
        /// the pattern, so it adds an empty string.
        /// </summary>
        public string RePlace(string str)
        {
            string patt = @"第(.*?)版";
            if (str.Length > 0)
            {
                str = str.Replace("−", "-");
                str = str.Replace("—", "-");
                str = str.Replace("－", "-");
                str = str.Replace("一", "-");
                if (System.Text.RegularExpressions.Regex.IsMatch(str, patt))
                {
                    System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(str, patt);
                    return m.Groups[1].Value + m.Groups[2].Value;
                };
            }
            return str;
        }

        /// <summary>
        /// Returns column 1 of the first data row whose label buhan matches to lx, or "" when no
        /// row matches.
        /// </summary>
        private string zyyx(DataTable tb, string lx)
        {
            for (int i = 1; i < tb.Rows.Count; i++)
            {
                if (buhan(tb.Rows[i][0].ToString(), lx))
                {
                    return tb.Rows[i][1].ToString();
                }
            }
            return "";

        }
        /// <summary>
        /// Collects every number that directly follows 单级 in a and compares each one to b without
        /// regard to case. For example, a = "单级3单级5" and b = "5" gives true.
        /// </summary>
        private bool buhan(string a, string b)
        {
            Regex p = new Regex(@"(?<=单级)([\d.]+)");
            Match ma = p.Match(a);
            while (ma.Success)
            {
                if ((b).ToLower() == ma.Value.ToLower()) return true;
                ma = ma.NextMatch();
            }
            return false;
        }

        /// <summary>
        /// Splits a condition cell into {prefix, number}; the suffix is matched but then dropped.
        /// An empty prefix becomes "&lt;", so "20以上" gives {"&lt;", "20"}. Prefixes such as "＞" or
        /// "【" come through unchanged and match none of the operators that callers test. Text that
        /// does not match gives {"", ""}.
        /// </summary>
        private string[] xiang(string a)
        {
            string[] s = { "", "" };
            string reg = @"^(|\[|【|>=|>|＞|>＝|小|＜＝|大|≥|≤|<=|<＝|<|＜)([\d.]+)(|\]|】|以上|以下|上|下)$";
            if (a.Length == 0) return s;
            if (System.Text.RegularExpressions.Regex.IsMatch(a, reg))
            {
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(a, reg);
                s[0] = m.Groups[1].Value;
                s[1] = m.Groups[2].Value;
                if (s[0] == "") s[0] = "<";
            }
            return s;
        }
        /// <summary>
        /// Tests value b against threshold a: xx = "&lt;=", a = 10, b = 10 returns true. An unknown
        /// operator returns false.
        /// </summary>
        private bool panduanxuanxiang(string xx, int a, int b)
        {
            if (xx == "<" || xx == "<=")
            {
                if (b < a) return true;
                if (xx == "<=")
                {
                    if (b <= a) return true;
                }
            }
            else if (xx == "=")
            {
                if (b == a) return true;
            }
            else if (xx == ">" || xx == ">=")
            {
                if (b > a) return true;
                if (xx == ">=")
                {
                    if (b >= a) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the first row whose column-0 condition accepts w and the first column whose row-0
        /// condition accepts h, then returns their intersection. If either search fails it returns
        /// "". A decimal threshold makes int.Parse throw.
        /// </summary>
        private string zyy(DataTable tb, int w, int h)
        {
            string[] ss = { "", "" };
            int hh = 0;            
            for (int i = 1; i < tb.Rows.Count; i++)
            {
                ss = xiang(tb.Rows[i][0].ToString());
                if (String.IsNullOrWhiteSpace(ss[1]))
                {
                    continue;
                }
                else if (panduanxuanxiang(ss[0], int.Parse(ss[1]), w))
                {
                    hh = i;
                    break;
                }
            }
            int h2 = 0;
            for (int i = 1; i < tb.Columns.Count; i++)
            {
                if (tb.Rows[0][i].ToString() != "")
                {
                    ss = xiang(tb.Rows[0][i].ToString());
                    if (String.IsNullOrWhiteSpace(ss[1]))
                    {
                        continue;
                    }
                    else if (panduanxuanxiang(ss[0], int.Parse(ss[1]), h))
                    {
                        h2 = i;
                        break;
                    }
                }
            }
            if (hh > 0 && h2 > 0)
            {
                return tb.Rows[hh][h2].ToString();
            }
            return "";
        }
        /// <summary>
        /// Column 0 holds the label and column 1 holds the row condition, so the column search
        /// starts at 2 and a match needs h2 &gt; 1.
        /// </summary>
        private string zyyz(DataTable tb, string lx, int w, int h)
        {
            string[] ss = { "", "" };
            int hh = 0;
            int h2 = 0;
            for (int i = 1; i < tb.Rows.Count; i++)
            {
                if (tb.Rows[i][0].ToString() != "")
                {
                    if (buhan(tb.Rows[i][0].ToString(), lx))
                    {
                        ss = xiang(tb.Rows[i][1].ToString());
                        if (String.IsNullOrWhiteSpace(ss[1]))
                        {
                            continue;
                        }
                        else if (panduanxuanxiang(ss[0], int.Parse(ss[1]), w))
                        {
                            hh = i;
                            break;
                        }
                    }
                }
            }
            for (int i = 2; i < tb.Columns.Count; i++)
            {
                if (tb.Rows[0][i].ToString() != "")
                {
                    ss = xiang(tb.Rows[0][i].ToString());
                    if (String.IsNullOrWhiteSpace(ss[1]))
                    {
                        continue;
                    }
                    else if (panduanxuanxiang(ss[0], int.Parse(ss[1]), h))
                    {
                        h2 = i;
                        break;
                    }
                }
            }
            if (hh > 0 && h2 > 1)
            {
                return tb.Rows[hh][h2].ToString();
            }
            return "";
        }

        /// <summary>
        /// Returns column 2 of the first row whose label matches lx and whose column-1 condition
        /// accepts w.
        /// </summary>
        private string szlzz(DataTable tb, string lx, int w)
        {
            string[] ss = { "", "" };
            for (int i = 1; i < tb.Rows.Count; i++)
            {
                if (tb.Rows[i][0].ToString() != "")
                {
                    if (buhan(tb.Rows[i][0].ToString(), lx))
                    {
                        ss = xiang(tb.Rows[i][1].ToString());
                        if (String.IsNullOrWhiteSpace(ss[1]))
                        {
                            continue;
                        }
                        else if (panduanxuanxiang(ss[0], int.Parse(ss[1]), w))
                        {
                            return tb.Rows[i][2].ToString();
                        }
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// The row is chosen by its label alone, the column by its header condition against h, and
        /// the cell where they cross is returned.
        /// </summary>
        private string szlxx(DataTable tb, string lx, int h)
        {
            string[] ss = { "", "" };
            int hh = 0;
            int h22 = 0;
            for (int i = 1; i < tb.Rows.Count; i++)
            {
                if (tb.Rows[i][0].ToString() != "")
                {
                    if (buhan(tb.Rows[i][0].ToString(), lx))
                    {
                        hh = i;
                        break;
                    }
                }
            }
            for (int i = 1; i < tb.Columns.Count; i++)
            {
                if (tb.Rows[0][i].ToString() != "")
                {
                    ss = xiang(tb.Rows[0][i].ToString());
                    if (String.IsNullOrWhiteSpace(ss[1]))
                    {
                        continue;
                    }
                    else if (panduanxuanxiang(ss[0], int.Parse(ss[1]), h))
                    {
                        h22 = i;
                        break;
                    }
                }
            }
            if (hh > 0 && h22 > 0)
            {
                return tb.Rows[hh][h22].ToString();
            }
            return "";
        }
    }
}
