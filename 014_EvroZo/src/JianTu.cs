using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Grand;

namespace EvroZo
{
    /// <summary>
    /// One row of the bar schedule (料表): number, grade and size, count, the lengths of the bar's segments, its ends and
    /// joints. The bars fill rows in GetLiaoBiao, the members give their sheets (WriteSheet); WriteList, WriteArrayList and
    /// WriteJianTuList put them in the book.
    /// </summary>
    public class JianTu
    {
        /// <summary>Member name; a row with one opens a group of that name.</summary>
        public string Hao = "";
        /// <summary>Bar number.</summary>
        public string BH = "";
        /// <summary>Remark.</summary>
        public string BZ = "";
        public JB_ZJ JB;
        /// <summary>Count of bars.</summary>
        public int SL;
        /// <summary>Cut length of the whole bar (mm).</summary>
        public int Cang;
        /// <summary>Segment lengths, one per joint plus the last; a text may be a range ("1800/2000").</summary>
        public string[] LEN = new string[0];
        /// <summary>Left and right ends: kind and sizes.</summary>
        public string[] LWG, RWG;
        /// <summary>Joint lengths and kinds, one per joint.</summary>
        public int[] JSLEN;
        public JointType[] JTY;
        /// <summary>Rows alike in all but count are merged into one (off for bars of varying length).</summary>
        public bool isHeBing = true;
        /// <summary>Bars of varying length (缩尺).</summary>
        public bool isSuoCi;

        /// <summary>A copy whose arrays can be changed without touching this row.</summary>
        public JianTu Copy()
        {
            JianTu j = (JianTu)MemberwiseClone();
            j.LEN = Clone(LEN);
            j.LWG = Clone(LWG);
            j.RWG = Clone(RWG);
            j.JSLEN = Clone(JSLEN);
            j.JTY = Clone(JTY);
            return j;
        }

        static T[] Clone<T>(T[] a) { return a == null ? null : (T[])a.Clone(); }

        /// <summary>The same bar read from its other end: segments and joints reversed, ends swapped.</summary>
        public void FanXiang()
        {
            if (LEN != null) Array.Reverse(LEN);
            if (JSLEN != null) Array.Reverse(JSLEN);
            if (JTY != null) Array.Reverse(JTY);
            string[] t = LWG; LWG = RWG; RWG = t;
        }

        /// <summary>Same bar in all but the count (and so mergeable).</summary>
        bool SameBar(JianTu j)
        {
            return isHeBing && j.isHeBing && Hao == j.Hao && BH == j.BH && BZ == j.BZ && JB == j.JB
                && Cang == j.Cang && isSuoCi == j.isSuoCi && Same(LEN, j.LEN) && Same(LWG, j.LWG) && Same(RWG, j.RWG)
                && Same(JSLEN, j.JSLEN) && Same(JTY, j.JTY);
        }

        static bool Same<T>(T[] a, T[] b)
        {
            if (a == null || b == null) return a == b;
            if (a.Length != b.Length) return false;
            for (int i = 0; i < a.Length; i++) if (!Equals(a[i], b[i])) return false;
            return true;
        }

        void WriteTo(BookOutput bo)
        {
            bo.Start();
            bo.AddBH(BH);
            bo.JBZJ = JB;
            bo.SL = SL;
            if (isSuoCi) bo.TypeString = "缩尺";
            if (LWG != null) bo.SetLwg(string.Join(" ", LWG));
            if (RWG != null) bo.SetRwg(string.Join(" ", RWG));
            bool any = false;
            for (int i = 0; LEN != null && i < LEN.Length; i++)
            {
                if (!string.IsNullOrEmpty(LEN[i])) { bo.AddText(LEN[i]); any = true; }
                if (JSLEN != null && i < JSLEN.Length && JTY != null && i < JTY.Length && JTY[i] != JointType.Nothing)
                    bo.AddText(JSLEN[i].ToString(), ((ChineJointType)JTY[i]).ToString());
            }
            if (!any && Cang > 0) bo.AddLength(Cang);
            bo.BeiZhu = BZ;
            bo.End();
        }

        /// <summary>The book being filled: WriteList opens it, WriteJianTuList sends it out.</summary>
        static BookOutput book;

        static BookOutput Book { get { return book ?? (book = new BookOutput()); } }

        /// <summary>Starts the schedule with the rows in os (other objects are skipped); rows of the same bar are merged, their counts added.</summary>
        public static void WriteList(List<object> os)
        {
            book = new BookOutput();
            List<JianTu> rows = new List<JianTu>();
            foreach (object o in os)
            {
                JianTu j = o as JianTu;
                if (j == null) continue;
                JianTu same = rows.Find(r => r.SameBar(j));
                if (same != null) same.SL += j.SL;
                else rows.Add(j.Copy());
            }
            string hao = null;
            foreach (JianTu j in rows)
            {
                if (!string.IsNullOrEmpty(j.Hao) && j.Hao != hao) { hao = j.Hao; book.Name = hao; }
                j.WriteTo(book);
            }
        }

        /// <summary>
        /// Adds the rows of a member's sheet (WriteSheet). A row is a string[] of cells, or an ArrayList of the cells, the
        /// bar's shape points (int[], x and y by turns) and its segment lengths (string[]). Cells: 0 the member's name (a
        /// new group when set), 1 shape, 2 length, 3 grade and size, 4 count (a second number in it, as in "12@2" or
        /// "9×3", is the number of members), 5 remark. A one-cell row is a group name.
        /// </summary>
        public static void WriteArrayList(List<object> rows)
        {
            foreach (object o in rows)
            {
                ArrayList a = o as ArrayList;
                string[] c = (a != null && a.Count > 0 ? a[0] : o) as string[];
                if (c == null || c.Length == 0) continue;
                if (c.Length == 1) { Book.Name = c[0]; continue; }
                if (c.Length < 6) continue;
                if (c[0] != "") Book.Name = c[0];
                Book.Start();
                Book.TypeString = c[1];
                if (c[2] != "") Book.AddText(c[2]);
                int[] pts = a != null && a.Count > 1 ? a[1] as int[] : null;
                for (int i = 0; pts != null && i + 1 < pts.Length; i += 2) Book.AddPoint(pts[i], pts[i + 1]);
                string[] lens = a != null && a.Count > 2 ? a[2] as string[] : null;
                if (lens != null) foreach (string l in lens) Book.AddText(l);
                Book.JBZJ = c[3];
                Book.SL = (int)Text.Val(c[4]);
                Match m = Regex.Match(c[4], @"\d+\D+(\d+)");
                Book.JSL = m.Success ? int.Parse(m.Groups[1].Value) : 1;
                Book.BeiZhu = c[5];
                Book.End();
            }
        }

        /// <summary>Adds the rows in os (schedule rows or cell rows) and sends the schedule out; the next WriteList starts a new one.</summary>
        public static void WriteJianTuList(List<object> os)
        {
            BookOutput bo = Book;
            List<object> cells = new List<object>();
            foreach (object o in os)
            {
                if (o is JianTu) ((JianTu)o).WriteTo(bo);
                else if (o is string[]) cells.Add(o);
            }
            WriteArrayList(cells);
            book = null;
            bo.SendOut();
        }
    }
}
