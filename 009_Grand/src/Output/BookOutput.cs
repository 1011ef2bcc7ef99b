using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Grand
{
    /// <summary>
    /// The calculation book (bar schedule). A caller sets Name to open a member's group, then for
    /// each bar: Start(), the fields and pieces, End(). SendOut writes the book as one HTML file
    /// (a table, pictures embedded as PNG) and opens it; Save writes it to a given path.
    /// </summary>
    public class BookOutput
    {
        /// <summary>Column titles of the table, in the order of <see cref="Cells"/>.</summary>
        internal static readonly string[] Columns = { "编号", "规格", "简图", "分段长度", "根数", "件数", "总根数", "备注" };

        /// <summary>One entry of the book: a group title, a bar row or a picture.</summary>
        internal class Entry
        {
            internal string Title;
            internal EImage Image;
            internal string BH = "", JBZJ = "", TypeString = "", BeiZhu = "", Lwg = "", Rwg = "";
            internal int SL, JSL = 1;
            internal readonly List<string> Pieces = new List<string>();
            internal readonly List<string> Points = new List<string>();

            /// <summary>A picture alone (InsertImage, or AddImage on a row with nothing else).</summary>
            internal bool ImageOnly { get { return Title == null && Image != null && BH == "" && SL == 0 && Pieces.Count == 0; } }

            internal string[] Cells()
            {
                string shape = (TypeString + " " + string.Join(" ", Points)).Trim();
                string pieces = string.Join(" ", new[] { Lwg }.Concat(Pieces).Concat(new[] { Rwg }).Where(s => s != ""));
                return new[] { BH, JBZJ, shape, pieces, SL.ToString(), JSL.ToString(), (SL * JSL).ToString(), BeiZhu };
            }
        }

        readonly string mTitle;
        readonly List<Entry> mEntries = new List<Entry>();
        Entry mRow;
        string mName;

        public BookOutput() : this("钢筋料表") { }

        /// <param name="title">Heading of the book, also its file name.</param>
        public BookOutput(string title) { mTitle = title; }

        /// <summary>Setting it opens a new group headed by the name.</summary>
        public string Name
        {
            get { return mName; }
            set { mName = value; mEntries.Add(new Entry { Title = value }); }
        }

        /// <summary>Text shown under the heading (e.g. the member's lengths).</summary>
        public string ExtraData { get; set; }

        /// <summary>The number of entries so far: the index InsertImage puts a picture at.</summary>
        public int Position { get { return mEntries.Count; } }

        public void Start()
        {
            if (mRow != null) { End(); }
            mRow = new Entry();
        }

        public void End()
        {
            if (mRow == null) { return; }
            mEntries.Add(mRow);
            mRow = null;
        }

        Entry Row
        {
            get
            {
                if (mRow == null) { throw new InvalidOperationException("BookOutput: Start() must come before a bar's fields."); }
                return mRow;
            }
        }

        /// <summary>Pieces per bar.</summary>
        public int SL { set { Row.SL = value; } }
        /// <summary>Number of members the row stands for; the total is SL * JSL.</summary>
        public int JSL { set { Row.JSL = value; } }
        public string BeiZhu { set { Row.BeiZhu = value ?? ""; } }
        public string TypeString { set { Row.TypeString = value ?? ""; } }
        /// <summary>Bar grade and diameter, one or two sizes ("C20", "C8/10"); text is read as the spec.</summary>
        public JB_2ZJ JBZJ { set { Row.JBZJ = value.ToString(); } }
        /// <summary>Count, grade and diameter at once ("4C12"): fills SL and JBZJ.</summary>
        public SL_JB_ZJ SLJBZJ { set { SL = value.SL; JBZJ = (JB_ZJ)value; } }

        public void AddBH(string bh) { Row.BH = bh ?? ""; }

        /// <summary>A straight piece; a non-zero len2 makes it a range "len1~len2" (bars of varying length).</summary>
        public void AddLength(int len1, int len2)
        {
            Row.Pieces.Add(len2 != 0 && len2 != len1 ? len1 + "~" + len2 : len1.ToString());
        }

        public void AddLength(int len) { AddLength(len, 0); }

        /// <summary>A straight piece of a length or range (shown "min~max").</summary>
        public void AddLength(SLength len) { Row.Pieces.Add(len.ToString()); }

        /// <summary>A measured length, rounded to the mm.</summary>
        public void AddLength(double len) { AddLength((SLength)len); }

        /// <summary>The bend between two pieces: its text (an angle), with a non-zero count shown as "×n".</summary>
        public void AddJentou(string text, int n = 0)
        {
            Row.Pieces.Add("<" + text + (n != 0 ? "×" + n : "") + ">");
        }

        public void AddText(string text) { Row.Pieces.Add(text); }

        /// <summary>A value and what it is, e.g. ("150", "平直段").</summary>
        public void AddText(string value, string label) { Row.Pieces.Add(label + value); }

        public void AddText(string[] texts) { Row.Pieces.Add(string.Join("/", texts)); }

        /// <summary>A vertex of the bar's shape; bulge bends the piece to the next vertex.</summary>
        public void AddPoint(double x, double y, double bulge = 0)
        {
            Row.Points.Add("(" + x + "," + y + (bulge != 0 ? "," + bulge : "") + ")");
        }

        /// <summary>Left end (hook/anchor) of the bar: its kind and lengths.</summary>
        public void SetLwg(string kind, params int[] lens) { Row.Lwg = HookText(kind, lens); }

        public void SetRwg(string kind, params int[] lens) { Row.Rwg = HookText(kind, lens); }

        static string HookText(string kind, int[] lens)
        {
            return ((kind ?? "") + " " + string.Join(" ", lens)).Trim();
        }

        /// <summary>A picture: on the open row, or as an entry of its own when no row is open.</summary>
        public void AddImage(EImage image)
        {
            if (mRow != null) { mRow.Image = image; }
            else { mEntries.Add(new Entry { Image = image }); }
        }

        public void InsertImage(EImage image, int pos)
        {
            mEntries.Insert(Math.Max(0, Math.Min(pos, mEntries.Count)), new Entry { Image = image });
        }

        /// <summary>The bar rows as cell arrays (see <see cref="Columns"/>), groups as one-cell arrays.</summary>
        internal List<object> Rows()
        {
            End();
            return mEntries.Where(e => !e.ImageOnly).Select(e => (object)(e.Title != null ? new[] { e.Title } : e.Cells())).ToList();
        }

        /// <summary>Writes the book as an HTML file at path.</summary>
        public void Save(string path)
        {
            End();
            StringBuilder sb = new StringBuilder();
            sb.Append("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>").Append(Html(mTitle)).Append("</title>\n");
            sb.Append("<style>table{border-collapse:collapse}td,th{border:1px solid #000;padding:2px 6px}</style></head><body>\n");
            sb.Append("<h1>").Append(Html(mTitle)).Append("</h1>\n");
            if (!string.IsNullOrEmpty(ExtraData)) { sb.Append("<p>").Append(Html(ExtraData)).Append("</p>\n"); }
            sb.Append("<table>\n<tr>");
            foreach (string c in Columns) { sb.Append("<th>").Append(c).Append("</th>"); }
            sb.Append("<th>图</th></tr>\n");
            foreach (Entry e in mEntries)
            {
                sb.Append("<tr>");
                if (e.Title != null) { sb.Append("<th colspan=\"9\">").Append(Html(e.Title)).Append("</th>"); }
                else if (e.ImageOnly)
                {
                    sb.Append("<td colspan=\"9\">").Append(Img(e.Image)).Append("</td>");
                }
                else
                {
                    foreach (string c in e.Cells()) { sb.Append("<td>").Append(Html(c)).Append("</td>"); }
                    sb.Append("<td>").Append(e.Image != null ? Img(e.Image) : "").Append("</td>");
                }
                sb.Append("</tr>\n");
            }
            sb.Append("</table>\n</body></html>\n");
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(true));
        }

        /// <summary>Writes the book to the temp folder, named after its title, and opens it.</summary>
        public void SendOut()
        {
            string name = new string(mTitle.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
            string path = Path.Combine(Path.GetTempPath(), name + ".html");
            Save(path);
            try { Process.Start(new ProcessStartInfo(path) { UseShellExecute = true }); }
            catch (System.ComponentModel.Win32Exception)
            {
                MessageBox.Show(path, mTitle);
            }
        }

        /// <summary>Escapes markup only, so CJK text stays readable in the file.</summary>
        static string Html(string s)
        {
            return (s ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }

        static string Img(EImage image)
        {
            using (System.Drawing.Bitmap bmp = image.ToBitmap(4))
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                return "<img src=\"data:image/png;base64," + Convert.ToBase64String(ms.ToArray()) + "\">";
            }
        }
    }

    /// <summary>
    /// The book used by the sheet writers (014): the same rows, handed back by ToList instead of
    /// being written to a file. Ends are given as a hook count and the lengths' text.
    /// </summary>
    public class BookOutputF : BookOutput
    {
        public void SetLwg(int count, string lens) { SetLwg(count > 1 ? count + "×" + lens : lens); }

        public void SetRwg(int count, string lens) { SetRwg(count > 1 ? count + "×" + lens : lens); }

        /// <summary>Grade (a JB or its number) and diameter of the row.</summary>
        public void SetJBZJ(JB jb, ZJ zj) { JBZJ = new JB_ZJ(jb, zj); }

        /// <summary>Each bar row as a string[] of the table's cells; Name groups as a one-cell string[].</summary>
        public List<object> ToList() { return Rows(); }
    }
}
