/*
 * Parses a bar-layout text into a list of bars, arranges them across the section and hands them
 * out one at a time. The string constructor matches the text with the static patterns and adds one
 * JBLayer per counted bar. It then gives support tier 2 to the bars a support group counts and
 * calls SortPot, which puts the first two bars at the ends and spreads the rest between them.
 * TryTakeUnused and TakeSlot both set the IsUsed flags on these bars, and their scanning branches
 * skip bars already taken. ToString and BuildSummary turn the list back into text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Grand;

namespace UtilityBeam
{
    /// <summary>
    /// One bar of a layer: its key, a taken flag, and the Order and Level values that Find sorts by
    /// and ToString prints.
    /// </summary>
    public class JBLayer
    {
        public LayerKey Key;


        /// <summary>
        /// Starts false and is set when TryTakeUnused or TakeSlot hands this bar out.
        /// </summary>
        public bool IsUsed;

        public int JianGe;

        public int Order;

        public int Level;

        public JBLayer(JB jb, ZJ zj, int t)
        {
            JianGe = 0;
            Key = new LayerKey(jb, zj, t);
            IsUsed = false;
        }

        public override string ToString()
        {
            return Key.ToString() + "--Y=" + Order.ToString() + "--Z=" + Level.ToString() + "-" + IsUsed.ToString();
        }

    }

    public class BeamLayer : List<JBLayer>
    {
        /// <summary>
        /// Tier given to bars counted by a support group; BeamLayer.ToString wraps keys with this
        /// tier in parentheses.
        /// </summary>
        const byte SupportTier = 2;

        public int Layer;
        internal static Regex exp = null;
        internal static Regex TokenPattern = null;
        internal static Regex TrimPattern = null;
        static BeamLayer()
        {
            // A support group is a count followed by a bar type and size; its count marks that
            // many bars at the end of the layer.
            string zz = @"(?<ZJNUM>[1-9]+)(?<JB>" + JB.Exp + @")(?<ZJ>(" + ZJ.Exp2 + @"))";
            // JB.Exp and ZJ.Exp2 have no groups: the JB and ZJ groups read below are made here (in
            // both patterns). JBNUM is the bar count alone (the reader parses it as a number), and
            // the support group is optional, as the reader's plain-bar branch (no ZJNUM) needs:
            // "2C25" is two bars C25.
            string jb = @"(?<JBNUM>[1-9]*)X?(?<JB>" + JB.Exp + @")(?<ZJ>" + ZJ.Exp2 + @")?";

            // A token is one plain bar group followed by any number of support groups. Group names
            // repeat, so Groups["JB"] and Groups["ZJ"] return the last capture.
            exp = new Regex(jb + @"(" + zz + @")*");
            TokenPattern = new Regex(zz);
            TrimPattern = new Regex(@"(?<JBNUM>[1-9]+)");
        }

        public BeamLayer()
        {
        }

        public BeamLayer(int Pai)
        {
            Layer = Pai;
        }

        /// <summary>
        /// Consumes the text one token at a time: each pass parses the first match, adds its bars
        /// and removes that match with Replace(..., 1), so the loop ends when no token is left.
        /// Text that never matches gives an empty layer.
        /// </summary>
        public BeamLayer(string txt, int pi)
        {
            Layer = pi;
            int X = 0;
            bool b;
            while (true)
            {
                if (exp.IsMatch(txt))
                {
                    Match m = exp.Match(txt);
                    // int.Parse throws FormatException when the token has no leading count.
                    int JBNum = int.Parse(m.Groups["JBNUM"].Value);
                    JB jb = (JB)m.Groups["JB"].Value;
                    ZJ zj = (ZJ)float.Parse(m.Groups["ZJ"].Value);
                    
                    if (m.Groups["ZJNUM"].Value == "")
                    {
                        b = m.Groups["X"].Value != "" && m.Groups["J"].Value != "";

                        for (int i = 0; i < JBNum; i++)
                            this.Add(new JBLayer(jb, zj, b ? 1 : 0));
                    }
                    else
                    {
                        // Each support token overwrites X, so only the last one counts; it is
                        // applied after the loop.
                        X = int.Parse(m.Groups["ZJNUM"].Value);
                        for (int i = 0; i < JBNum; i++)
                            this.Add(new JBLayer(jb, zj, 0));
                    }
                    txt = exp.Replace(txt, "", 1);
                    continue;
                }
                break;
            }

            // Walks back from the end, giving the last X bars the support tier. With 6 bars and X
            // = 2, indices 5 and 4 change; if X exceeds Count, every bar does.
            for (int i = this.Count - 1; X > 0 && i >= 0; i--)
            {
                JBLayer j = this[i];
                // JBLayer is a class and Key is a field, so this changes the bar stored in the
                // list itself.
                j.Key.Tier = SupportTier;
                this[i] = j;
                X--;
            }
            SortPot();
        }

        /// <summary>
        /// Gives each bar a position on a 0..w scale (w = 9 × Count) and a row, then reorders the
        /// bars by position. Bar 0 sits at 0 and bar 1 at w. Each later run of consecutive bars
        /// with the same pair gets its own row and is spread at even steps of w/(n+1).
        /// </summary>
        public void SortPot()
        {
            Func<int, int, int> sort = null;
            // With fewer than 3 bars there is nothing to spread, and one bar would make ts[1, …]
            // out of range.
            if (this.Count < 3)
                return;
            int[,] ts = new int[this.Count, 2];
            int w =this.Count*9;
            ts[0, 0] = 0; ts[0, 1] = 0; ts[1, 0] = w; ts[1, 1] = 0;
            int Y = 1;
            int extra = 0,y,z; 
            for (int i = 2; i < this.Count; i++, Y++)
            {
                extra = 0;
                for (int m = i + 1; m < this.Count; m++, extra++)
                    if (this[m].Key.Pair != this[i].Key.Pair)
                        break;
                // With 5 bars of one pair, w = 45 and the run of 3 gets a step of 45/4 = 11, so
                // positions 11, 22, 33 on row 1; the order becomes 0, 2, 3, 4, 1.
                y = z = w / (extra + 2);
                for (int n = i; n <= i + extra; n++)
                {
                    ts[n, 0] = z;
                    ts[n, 1] = Y;
                    z += y;
                }
                i += extra;
            }
            int[] d = new int[Count];
            for (int j = 0; j < Count; j++)
                d[j] = j;
            // Equal positions come from runs on different rows. Left of the midpoint the higher
            // row goes first, right of it the lower row, so runs nest symmetrically: bars
            // A,A,B,B,C,C give runs at 18 and 36 on rows 1 and 2 and the order 0,4,2,3,5,1.
            sort = (a, b) => {
                if (ts[a, 0] > ts[b, 0])
                    return 1;
                else if (ts[a, 0] < ts[b, 0])
                    return -1;
                else if (ts[a, 0] < w)
                    return -ts[a, 1].CompareTo(ts[b, 1]);
                else if (ts[a, 0] > w)
                    return (ts[a, 1]).CompareTo(ts[b, 1]);
                else
                    return 0;
            };
            // The comparator captures w, so halving it here makes Array.Sort compare against the
            // midpoint.
            w = w / 2;
            Array.Sort<int>(d, (a, b) => sort(a, b));
            var j1 = this.ToArray();
            for (int i = 0; i < this.Count; i++)
                this[i] = j1[d[i]];
        }

        /// <summary>
        /// Linear scan where ties keep the earliest bar; an empty layer throws at this[0]. MinZJ
        /// works the same way.
        /// </summary>
        public JBLayer MaxZJ()
        {
            JBLayer jb = this[0];
            for (int i = 1; i < this.Count; i++)
            {
                if (this[i].Key.SectionId > jb.Key.SectionId)
                    jb = this[i];
            }
            return jb;
        }

        public JBLayer MinZJ()
        {
            JBLayer jb = this[0];
            for (int i = 1; i < this.Count; i++)
            {
                if (this[i].Key.SectionId < jb.Key.SectionId)
                    jb = this[i];
            }
            return jb;
        }

        /// <summary>
        /// Matches on pair alone, so tier is ignored. Returns a new layer with the same Layer,
        /// highest Order first, holding the same bar objects rather than copies.
        /// </summary>
        public BeamLayer Find(JB_ZJ jz)
        {
            var c = from a in this where a.Key.Pair == jz orderby a.Order descending select a;
            BeamLayer bl =new BeamLayer( Layer);
            bl.AddRange(c);
            return bl;
        }

        /// <summary>
        /// 压缩
        /// </summary>
        internal static BeamLayer BuildSummary(BeamLayer a)
        {
            // BL is the caller's list itself, so the loop empties it. Each pass takes the first
            // bar's pair, appends the count and pair text, and removes those bars. Bars that
            // differ only in tier are merged, and IsUsed and Order are lost when the text is
            // reparsed.
            BeamLayer BL = a;
            string str = "";
            while (BL.Count > 0)
            {
                BeamLayer jk = BL.Find(BL[0].Key.Pair);
                if (jk.Count > 0)
                    str = str + jk.Count.ToString() + jk[0].Key.Pair.ToString() + "+";
                jk.ForEach(y => BL.Remove(y));
            }
            return new BeamLayer(str.TrimEnd(new char[] { '+' }), BL.Layer);
        }

        /// <summary>
        /// 查找一个还未使用的指定钢筋配置
        /// </summary>
        /// <param name="a">搜索选项</param>
        /// <param name="b">找到的钢筋配置在本方法对象中的索引</param>
        /// <returns>是否找到</returns>
        internal bool TryTakeUnused(ref int a, ref int b)
        {
            b = 0;
            if (a == 0)
            {
                a = 1;
                if (this[0].IsUsed)
                    return false;
            }
            else if (a == 1)
            {
                a = 2;
                b = this.Count - 1;
                if (this[b].IsUsed)
                    return false;
            }
            else
            {
                bool ok = false;
                for (b = 1; b < this.Count; b++)
                {
                    if (!this[b].IsUsed)
                    {
                        ok = true;
                        break;
                    }
                }
                if (!ok)
                    return false;
            }
            this[b].IsUsed = true;
            return true;
        }

        /// <summary>
        /// 检索一个钢筋配置是否存在
        /// </summary>
        /// <param name="a">检索位置。参数为-1时指起点位置；参数为1时指终点位置；参数为0时表示途中位置</param>
        /// <param name="b">要检索的钢筋配置</param>
        /// <returns>若存在返回该钢筋配置在本方法对象中的索引，若不存在则返回-1</returns>
        internal int TakeSlot(int a,JB_ZJ b)
        {
            int index = -1;
            // Returns -1 at once when every bar is taken, which also covers an empty layer before
            // any indexing.
            if (this.Count(x => !x.IsUsed) == 0)
                return index;
            if (a == -1)
            {
                if (this[0].Key.Pair == b)
                    index = 0;
            }
            else if (a == 1)
            {
                if (this.Last().Key.Pair == b)
                    index = this.Count - 1;
            }
            else
            {
                bool ok = false;
                for (index = 1; index < this.Count; index++)
                {
                    if (!this[index].IsUsed && this[index].Key.Pair == b)
                    {
                        ok = true;
                        if (a == 0 && index == this.Count - 1)
                            ok = false;
                        break;
                    }
                }
                if (!ok)
                    index = -1;
            }
            if (index != -1)
                this[index].IsUsed = true;
            return index;
        }

        /// <summary>
        /// 将当前对象对应的钢筋配置转换为一个表达式。
        /// </summary>
        /// <returns>一个用来表达钢筋配置的字符串表达式。</returns>
        public override string ToString()
        {
            string txt = "";
            List<JBLayer> L = this.ToList();
            while (L.Count>0)
	        {
                JBLayer j = L[0];
                List<JBLayer> cfs = L.Where(x=>x.Key == j.Key).ToList();
		        string str = cfs.Count.ToString() + j.Key.ToString();
                if (j.Key.Tier == SupportTier)
                    str =@"(" + str + ")";
                txt = txt + (txt != "" ? "+" : "") + str;
                cfs.ForEach(x => L.Remove(x));
            }
            return txt;
        }
    }
}
