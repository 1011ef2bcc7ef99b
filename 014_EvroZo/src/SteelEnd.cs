/*
 * Defines the abstract edge shape that concrete SteelEnd_1 to SteelEnd_10 classes implement, with
 * the helpers they share. Shapes are built from text by NewEnd, or read from a stream by InFiele,
 * which dispatches on a leading type byte. Copy duplicates a shape by writing it to an in-memory
 * SnowFile and reading it back. GetSizes feeds GetLens and ToLaoString, where element 0 is treated
 * as the type code and the remaining elements as dimensions. FormatA and FormatB parse "A+B" text,
 * and GetKoujian maps an angle and diameter to a length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Grand;
using Snow;
namespace EvroZo
{
    /// <summary>
    /// 封边基类
    /// </summary>
    public abstract class SteelEnd
    {
        /// <summary>
        /// 是否延伸
        /// </summary>
        public static bool NoYanShen = false;
        /// <summary>
        /// 封边是否显示
        /// </summary>
        public static bool isShowEnd = true;
        /// <summary>
        /// 是否翻转
        /// </summary>
        public bool isUP=false;
        /// <summary>
        /// 获取封边线段
        /// </summary>
        /// <param name="pt">起点</param>
        /// <param name="n">方向</param>
        /// <param name="nn">法线方向</param>
        /// <param name="ps">输出线段</param>
        /// <param name="isL">正反</param>
        /// <param name="lw">线宽</param>
        public abstract void GetLine(Point2d pt, Vector2d n,
            Vector2d nn, List<PolyPoint> ps, bool isL,int lw);
        /// <summary>
        /// 画物件
        /// </summary>
        /// <param name="pt">起点</param>
        /// <param name="n">方向</param>
        /// <param name="nn">法线方向</param>
        /// <param name="isL">正反</param>
        /// <param name="lw">线宽</param>
        /// <param name="obj">相应木板</param>
        public abstract void DrawWg(Geometry g, Point2d pt, Vector2d n,
            Vector2d nn, bool isL, int lw, Object obj = null);
        /// <summary>
        /// 获取相应编号
        /// </summary>
        public abstract int GetNumber();
        /// <summary>
        /// 分析输入
        /// </summary>
        /// <param name="txt">输入</param>
        /// <param name="f">输入历史连接</param>
        /// <returns>封边形状</returns>
        public abstract SteelEnd ReceiveInput(string txt, int f);
        /// <summary>
        /// 获取相应长宽参数
        /// </summary>
        /// <returns>参数表</returns>
        internal abstract string[] GetSizes();
        /// <summary>
        /// 判断相等
        /// </summary>
        /// <param name="e">外部封边</param>
        internal abstract bool IsSame(SteelEnd e);
        /// <summary>
        /// 获取角度
        /// </summary>
        public virtual int GetAngle()
        {
            return 0;
        }
        /// <summary>
        /// 获取高度
        /// </summary>
        public virtual int GetHeight()
        {
            return 0;
        }
        /// <summary>
        /// 获取相应参数
        /// </summary>
        public virtual int this[int i]
        {
            // Shapes without parameters read 0 for every index and silently ignore writes.
            get { return 0; }
            set { }
        }
        /// <summary>
        /// 获取相应的 长 宽 字段
        /// </summary>
        public string GetLens(bool isR)
        {
            // Element 0 of GetSizes is skipped; only the dimensions after it are joined.
            var a = GetSizes();
            StringBuilder s = new StringBuilder();
            if (isR)
                for (int i = 1; i < a.Length; i++)
                {
                    // For sizes {"1","90","200"} with isR true, this gives "90;200".
                    s.Append(a[i]);
                    if(i<a.Length-1)
                    s.Append(';');
                }
            else
            {
                // Reverse order, so the same sizes give "200;90" when isR is false.
                for (int i = a.Length-1; i >0; i--)
                {
                    s.Append(a[i]);
                    if(i>1)
                    s.Append(';');
                }
            }
            return s.ToString();
        }
        /// <summary>
        /// 画封边外形
        /// </summary>
        /// <param name="pt">一段点</param>
        /// <param name="n">开线方向</param>
        /// <param name="nn">法线方向</param>
        /// <param name="ps">输出线</param>
        /// <param name="isL">正反</param>
        public static void DrawEnd(Point2d pt, Vector2d n,
            Vector2d nn, List<PolyPoint> ps, bool isL)
        {
            // Only n depends on isL, while nn always goes through R(). Exactly one point is
            // appended, at pt plus 100 units of n and 50 units of nn.
            if (!isL)
                n = n.R();
            nn = nn.R();
            ps.Add(new PolyPoint(pt + (n * 100 + nn * 50)));
        }
        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="f">输出文件</param>
        public virtual void WriteFiele(SnowFile f)
        {
            // ReadFiele reads the same fields in the same order: a 16-bit zero, then isUP.
            // Overrides must keep both sides symmetric, or later fields will be misread.
            f.WriteInt16(0);
            f.WriteBool(isUP);
        }
        public virtual void ReadFiele(SnowFile f)
        {
            // The 16-bit value is read only to advance the stream and is discarded.
            f.ReadInt16();
            isUP = f.ReadBool();
        }
        /// <summary>
        /// 读入文件
        /// </summary>
        /// <param name="f">文件</param>
        public static SteelEnd InFiele(SnowFile f)
        {
            // Tags 1 to 10 select a subclass whose constructor reads the rest of the stream. Any
            // other tag returns null after consuming only that byte.
            int b = f.ReadByte();
            switch (b)
            {

                case 1: return new SteelEnd_1(f);
                case 2: return new SteelEnd_2(f);
                case 3: return new SteelEnd_3(f);
                case 4: return new SteelEnd_4(f);
                case 5: return new SteelEnd_5(f);
                case 6: return new SteelEnd_6(f);
                case 7: return new SteelEnd_7(f);
                case 8: return new SteelEnd_8(f);
                case 9: return new SteelEnd_9(f);
                case 10: return new SteelEnd_10(f);
                default:
                    return null;
            }
        }
        /// <summary>
        /// 获取相应的封边长度.一般用于竖线槽
        /// </summary>
        /// <param name="zj">直径</param>
        public virtual int Length(int zj)
        {
            return 0;
        }
        /// <summary>
        /// 一般用于横线槽
        /// </summary>
        public virtual void Length(int zj, ref int L1, ref int L2)
        {

        }
        /// <summary>
        /// 获取相应参数
        /// </summary>
        /// <param name="i">哪个参数</param>
        /// <returns>参数值</returns>
        public virtual string GetValue(int i)
        {
            return "";
        }
        /// <summary>
        /// 获取字符
        /// </summary>
        public virtual string GetString()
        {
            return "";
        }
        public static SteelEnd Copy(SteelEnd e)
        {
            // Copy works only if the subclass's WriteFiele output begins with the type byte that
            // InFiele reads. Position must be reset to 0, or InFiele would start reading at the
            // end of the written data.
            if (e == null) return null;
            SnowFile f = new SnowFile();
            e.WriteFiele(f);
            f.Position = 0;
            SteelEnd ne=InFiele(f);
            f.Close();
            return ne;
        }
        /// <summary>
        /// 判断字符里面是否含 A B
        /// </summary>
        public static void FormatA(ref string txt, ref int A, ref int B,bool hai=false)
        {
            // The whole text must be two digit runs joined by '+', the full-width '＋' or '|', with
            // optional spaces around them. When the text does not match, A and B keep their
            // incoming values.
            string re = @"^\s*(\d\d*)\s*[+|＋]\s*(\d\d*)\s*$";
            if (Regex.IsMatch(txt, re))
            {
                Match m = Regex.Match(txt, re);
                // "30 + 12" gives A=30 and B=12. A number too large for int makes TryParse fail
                // and set the value to 0.
                int.TryParse(m.Groups["1"].Value, out A);
                int.TryParse(m.Groups["2"].Value, out B);
                // Because the pattern is anchored at both ends, the whole match is removed, so the
                // caller can see that the text was fully consumed.
                if (hai)
                    txt = new Regex(re).Replace(txt, "", 1);
            }
        }
        public static string FormatB(string txt)
        {
            // A and B start at 0, so text that does not match returns "".
            int A=0, B=0;
            FormatA(ref txt, ref A, ref B, false);
            // "30+12" returns "30+12" and "30+0" returns "30". Any A of 0, as in "0+5", returns
            // "", dropping B.
            if (A == 0) return "";
            else if (B == 0) return A.ToString();
            return A.ToString() + "+" + B.ToString();
        }
        /// <summary>
        /// 创建新封边
        /// </summary>
        /// <param name="txt">参数字段</param>
        public static SteelEnd NewEnd(string txt)
        {
            // The first prefix that matches decides the type, else the type number GetString
            // writes. Blank text or an unknown prefix returns null.
            if (string.IsNullOrWhiteSpace(txt)) return null;
            if (txt.StartsWith("十齿刀"))
                return new SteelEnd_10(txt);
            if (txt.StartsWith("拉直"))
                return new SteelEnd_1(txt);
            if (txt.StartsWith("拉弧"))
                return new SteelEnd_2(txt);
            if (txt.StartsWith("斜拉直"))
                return new SteelEnd_3(txt);
            if (txt.StartsWith("斜拉弧"))
                return new SteelEnd_4(txt);
            if (txt.StartsWith("不规则"))
                return new SteelEnd_5(txt);
            if (txt.StartsWith("开V直"))
                return new SteelEnd_6(txt);
            if (txt.StartsWith("开U直"))
                return new SteelEnd_7(txt);
            if (txt.StartsWith("斜开V"))
                return new SteelEnd_8(txt);
            if (txt.StartsWith("斜开U槽"))
                return new SteelEnd_9(txt);
            // GetString writes the type's number first ("1,0,90,200,0,0"), the layout the
            // string constructors read.
            switch (txt.Split(',')[0].Trim())
            {
                case "1": return new SteelEnd_1(txt);
                case "2": return new SteelEnd_2(txt);
                case "3": return new SteelEnd_3(txt);
                case "4": return new SteelEnd_4(txt);
                case "5": return new SteelEnd_5(txt);
                case "6": return new SteelEnd_6(txt);
                case "7": return new SteelEnd_7(txt);
            }
            // ColumnPier_1 writes "L(length°angle)" or "L(length°second length°angle)", Z before the L for an end turned up.
            Match l = Regex.Match(txt, @"^(Z?)L\(([\d.]+)(?:°([\d.]+))?°([\d.]+)");
            // Both lengths are packed into one int, the first in the low 16 bits and the second
            // shifted left by 16. For "ZL(200°50°90" this gives 200 | 50<<16 = 3277000, with angle
            // 90 and isUP true.
            if (l.Success) return new SteelEnd_1((int)Text.Val(l.Groups[2].Value) | (int)Text.Val(l.Groups[3].Value) << 16, (int)Text.Val(l.Groups[4].Value), l.Groups[1].Value == "Z");
            return null;
        }
        /// <summary>
        /// 判断相等
        /// </summary>
        public static bool Identical(SteelEnd e1, SteelEnd e2)
        {
            // Two missing ends count as equal; exactly one missing end does not.
            if (e1 == null && e2 == null) return true;
            if (e1 == null || e2 == null) return false;
            // Comparison is delegated to e1's own IsSame, so the result follows e1's rules.
            return e1.IsSame(e2);
        }

        /// <summary>
        /// 获取崁件长度
        /// </summary>
        public static int GetKoujian(int angle, int zj)
        {
            // The multiplier steps up with the angle. Angle 90 with zj 10 gives 20, and angle 30
            // with zj 10 gives 3.5, truncated to 3.
            double ch = zj;
            // Angles below 25 need no length; angles of 160 or more use four times the diameter.
            if (angle < 25)
                ch = 0;
            else if (angle < 40)
                ch *= 0.35;
            else if (angle < 55)
                ch *= 0.5;
            else if (angle < 80)
                ch *= 0.85;
            else if (angle < 120)
                ch *= 2;
            else if (angle < 160)
                ch *= 2.83;
            else
                ch *= 4;
            return (int)ch;
        }
        /// <summary>
        /// 转化为导出格式
        /// </summary>
        public static string ToLaoString(SteelEnd lg, SteelEnd rg, ref string name)
        {
            string str = "";
            // name collects a two-digit type code for each side after "开,", with "02" standing in
            // for a missing side.
            name = "开,";
            if (lg != null)
            {
                var s = lg.GetSizes();
                // A single-character type code is zero-padded so both codes have the same width.
                if (s[0].Length == 1)
                    s[0] = "0" + s[0];
                name += s[0];
                // Left dimensions are written last to first, each followed by a comma. For sizes
                // {"1","90","200"} on the left and no right end, str is "200,90,,1;" and name is
                // "开,0102".
                for (int i = s.Length - 1; i > 0; i--)
                {
                    str += s[i] + ",";
                }
            }
            else
                name += "02";
            // ",1;" always separates the left part from the right part, even when both ends are
            // null.
            str += ",1;";
            if (rg != null)
            {
                var s = rg.GetSizes();
                if (s[0].Length == 1)
                    s[0] = "0" + s[0];
                name += s[0];
                // Right dimensions keep their order, and each is preceded by a comma.
                for (int i = 1; i < s.Length; i++)
                {
                    str += "," + s[i];
                }
            }
            else
                name += "02";
            return str;
        }
    }
}
