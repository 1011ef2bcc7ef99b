/*
 * Lays out a wall's vertical rebar as evenly spaced points along a segment, draws them as circles
 * and builds per-bar data for the upper and lower ends. The entity stores two endpoints, a spacing
 * record, a row count, a start offset and three text fields: the upper spec, the lower spec and a
 * remark. The nested TJ_Class parses a spec string of up to two braced blocks into numeric fields.
 * It rebuilds normalized text from those fields and fills a JianTu from them. GetJinData
 * recomputes the same point positions that Draw uses and attaches one JianTu per point and row.
 * Draw and GetJinData must keep the same spacing rules so the drawing matches the data.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;

namespace EvroZo
{
    /// <summary>
    /// Editable wall rebar entity whose points run from A to B, kept in step with the property
    /// grid, grips, transforms and file I/O.
    /// </summary>
    public class WallGrapPoint : Entity
    {
        /// <summary>
        /// 起始点
        /// </summary>
        Point2d A;

        /// <summary>
        /// 终点
        /// </summary>
        Point2d B;

        /// <summary>
        /// 间距
        /// </summary>
        JB_2ZJ_JJ JB_2ZJ_JJ;

        /// <summary>
        /// 排数
        /// </summary>
        uint PAISHU;

        /// <summary>
        /// 起布
        /// </summary>
        uint QIBU;

        /// <summary>
        /// Normalized upper spec text, written by the TJen setter as "{...}" or "{...}@{...}";
        /// empty means no upper bars.
        /// </summary>
        string TJEN;
        /// <summary>
        /// Normalized lower spec text with the same form as TJEN.
        /// </summary>
        string BJEN;
        /// <summary>
        /// Free remark, stored trimmed and appended to each bar's BZ label when non-empty.
        /// </summary>
        string BEIZU;

        /// <summary>
        /// Default state: one row, empty lower spec and remark; A, B, the spacing record and QIBU
        /// keep their zero defaults.
        /// </summary>
        public WallGrapPoint()
        {
            PAISHU = 1;
            TJEN = "26.242@0.5@0.5@0@0";
            BJEN = "";
            BEIZU = "";
        }

        /// <summary>
        /// Assigns fields directly, so tj and bj bypass the normalizing TJen/BJen setters and are
        /// stored exactly as given.
        /// </summary>
        public WallGrapPoint(Point2d sp,Point2d ep,JB_2ZJ_JJ jb,uint pai,uint qb,string tj,string bj,string bz)
        {
            PAISHU = 1;
            TJEN = "26.254@0.5@0.5@0@0";
            BJEN = "";
            BEIZU = "";

            A = sp;
            B = ep;
            JB_2ZJ_JJ = jb;
            PAISHU = pai;
            QIBU = qb;
            TJEN = tj;
            BEIZU = bz;
            BJEN = bj;
        }

        [DisplayName("立筋"),Category("墙立筋"),EntityAttribute(Matching =true)]
        public string JBZJ
        {
            get
            {
                return JB_2ZJ_JJ.ToString();
            }
            set
            {
                // Extract takes the text by ref; when it yields null the current spacing record is
                // kept, so unparseable input is ignored.
                var jb = JB_2ZJ_JJ.Extract(ref value, false);
                if(jb != null)
                {
                    JB_2ZJ_JJ = jb.Value;
                }
            }
        }
        [DisplayName("排数"), Category("墙立筋"), EntityAttribute(Matching = true)]
        public uint PAI 
        { 
            get { return PAISHU; }
            set { PAISHU = value; }
        }
        [DisplayName("起步距"), Category("墙立筋"), EntityAttribute(Matching = true)]
        public uint QB 
        {
            get { return QIBU; }
            set { QIBU = value; }
        }

        [DisplayName("上接"), Category("墙立筋"), EntityAttribute(Matching = true)]
        public string TJen
        {
            get { return TJEN; }
            set
            {
                // Passing isTj true makes TJ_Class cut the first matched braced block out of
                // value, so the second parse below reads the next block. Text with no match leaves
                // JBH at 0, ToString returns "", and TJEN becomes empty.
                string t1 = new TJ_Class(ref value, true).ToString();
                TJEN = t1;
                if (t1 == "") return;
                // If the remaining text holds no further block, t2 is "" and only the first block
                // is stored.
                string t2 = new TJ_Class(ref value, false).ToString();
                if (t2 != "")
                {
                    TJEN = TJEN + "@" + t2;
                }
            }
        }
        [DisplayName("下插"), Category("墙立筋"), EntityAttribute(Matching = true)]
        public string BJen
        {
            get { return BJEN; }
            set
            {
                // Same two-pass normalization as TJen, applied to the lower spec.
                string t1 = new TJ_Class(ref value, true).ToString();
                BJEN = t1;
                if (t1 == "") return;
                string t2 = new TJ_Class(ref value, false).ToString();
                if (t2 != "")
                {
                    BJEN = BJEN + "@" + t2;
                }
            }
        }
        
        [DisplayName("备注"), Category("墙立筋"), EntityAttribute(Matching = true)]
        public string Beizu
        {
            get { return BEIZU; }
            set
            {
                // Trims surrounding whitespace; a null value throws NullReferenceException here.
                BEIZU = value.Trim();
            }
        }

        [Browsable(false)]
        public Point2d StartPoint
        {
            get { return A; }
            set { A = value; }
        }
        [Browsable(false)]
        public Point2d EndPoint
        {
            get { return B; }
            set { B = value; }
        }

        public override void Draw(Geometry g)
        {
            // Points sit at QIBU, QIBU+JJ, ... up to length−QIBU. Example: length 1000, QIBU 100,
            // JJ 200 gives circles at 100, 300, 500 and 700. The loop stops at 900, where ll =
            // (900−700)/200 = 1.0 > 0.3 adds a final circle at 900.
            var AB = B - A;
            var l = AB.Length(); double ll;
            double di = 15;
            // A segment no longer than one spacing gets a single circle of radius 15 at its
            // midpoint.
            if (l <= JB_2ZJ_JJ.JJ) {
                g.DrawCircle((A + AB / 2).To3d(), di);
                return;
            }
            // From here l is the far limit measured from A, so the start offset is mirrored at the
            // end. If 2·QIBU ≥ length, the loop never runs and ll ≤ 0, so nothing is drawn.
            l = l - QIBU;
            AB = AB.Normal();
            double le = QIBU;
            double hli = le;
            while (le<l)
            {
                var c = (A + AB * le);
                g.DrawCircle(c.To3d(), 15);
                hli = le;
                le = le + JB_2ZJ_JJ.JJ;
            }
            // The end circle is added only when the leftover gap exceeds 30% of a spacing; a
            // shorter remainder is dropped to avoid two nearly coincident bars.
            ll = (l - hli) / JB_2ZJ_JJ.JJ;
            if (ll > 0.3)
            {
                var c = (A + AB * l);
                g.DrawCircle(c.To3d(), 15);
            }
        }

        public override void GetGripPoints(List<Grip> grips)
        {
            // Grip data 1 and 2 are the endpoints and 0 is the midpoint; MoveGripPoints switches
            // on these same values.
            grips.Add(new Grip(this, A.To3d(), 1));
            grips.Add(new Grip(this, B.To3d(), 2));
            grips.Add(new Grip(this, (A + (B - A) * 0.5).To3d(), 0));
        }
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            switch ((int)g.Data)
            {
                // Dragging the midpoint grip translates the whole segment.
                case 0:
                    A = A + offset;
                    B = B + offset;
                    break;
                case 1:
                    A = A + offset;
                    break;
                case 2:
                    B = B + offset;
                    break;
                default:
                    break;
            }
        }

        #region 变换
        public override void Transform(Matrax3d m)
        {
            A = A.Transform(m);
            B = B.Transform(m);
        }
        #endregion

        #region 写入文件
        public override void WriteFiele(SnowFile f)
        {
            // Writes version 1 ahead of the base data; ReadFiele must read the fields back in
            // exactly this order.
            f.WriteInt16(1);
            base.WriteFiele(f);
            f.WritePoint2d(A);
            f.WritePoint2d(B);
            JB_2ZJ_JJ.Write(f);
            f.WriteInt32((int)PAISHU);
            f.WriteInt32((int)QIBU);
            f.WriteText(TJEN, Encoding.UTF8);
            f.WriteText(BJEN, Encoding.UTF8);
            f.WriteText(BEIZU, Encoding.UTF8);
        }
        #endregion
        #region 从文件中读入
        public override void ReadFiele(SnowFile f)
        {
            // The version is read before the base data, mirroring WriteFiele.
            int version = f.ReadInt16();
            base.ReadFiele(f);
            A = f.ReadPoint2d();
            B = f.ReadPoint2d();
            JB_2ZJ_JJ = JB_2ZJ_JJ.Read(f);
            PAISHU = (uint)f.ReadInt32();
            QIBU = (uint)f.ReadInt32();
            // Version 0 data holds two strings in the older ReadString format and no lower spec,
            // so BJEN keeps its prior value.
            if(version == 0)
            {
                TJEN = f.ReadString();
                BEIZU = f.ReadString();
                TJEN = "";
                return;
            }
            TJEN = f.ReadText(Encoding.UTF8);
            BJEN = f.ReadText(Encoding.UTF8);
            BEIZU = f.ReadText(Encoding.UTF8);
        }
        #endregion
        #region 计算立筋

        /// <summary>
        /// Parsed form of one spec string: the plain fields come from the first braced half and the
        /// X-prefixed fields from the second. The codes 1–4 map to the four literal tokens handled
        /// by ToCode and FromCode.
        /// </summary>
        internal struct TJ_Class
        {
            public uint Fw;
            public uint JBH;
            public uint ZJH;
            public uint XFw;
            public uint XJBH;
            public uint XZJH;
            public uint DA;
            public uint XDA;
            public uint Babi;
            public uint XBabi;
            public bool Tj1eqZj;
            public bool Bj1eqZj;
            public TJ_Class(ref string s,bool isTj)
            {
                // All fields start at zero or false, so input that does not match leaves JBH at 0.
                // Callers treat JBH 0 as "no spec".
                Fw = JBH = ZJH = XBabi = XDA = XZJH = XJBH = XFw = DA = Babi = 0;
                Tj1eqZj = Bj1eqZj = false;
                // P chains P1, the FW and JBH captures, P2, and an optional ZJH capture followed
                // by P3 with optional DA and BABI captures. These are grouped with
                // case-insensitive matching.
                var P1 = @"(?i)(26.242|26.254|26.262|26.272|26.288|26.314)";
                var P2 = @"(?i)(26.33|26.297|26.278|26.304|26.188|26.224)";
                var P3 = @"(?i)(26.413|26.433|26.52|26.58)(@(?<DA>[0-9]+)(@(?<BABI>[1234]))?)?)?)?";
                var P = P1 + @"@(?<FW>([0-9]*\.)?[0-9]*)@(?<JBH>([0-9]*\.)?[0-9]*)" + P2 + @"(@(?<ZJH>([0-9]*\.)?[0-9]*)(@" + P3;
                // m2 requires a pair of P patterns joined by "@" inside literal braces;
                // single-half text does not match at all.
                var m2 = @"\{" + P + @"@" + P + @"\}";
                if (Regex.IsMatch(s, m2))
                {
                    var matchs = Regex.Match(s, m2);
                    var matchs_s = matchs.Value;
                    // Matching P inside the braced text picks its first half.
                    var match = Regex.Match(matchs_s, P);
                    JBH = (uint)Text.Val(match.Groups["JBH"].Value);
                    Fw = (uint)Text.Val(match.Groups["FW"].Value);
                    ZJH = (uint)Text.Val(match.Groups["ZJH"].Value);
                    Tj1eqZj = match.Groups["BABI"].Value != "";
                    DA = ToCode(match.Groups["DA"].Value);
                    Babi = ToCode(match.Groups["BABI"].Value);
                    // When Babi is 4 but Fw or JBH is zero, the value is treated as a DA code
                    // instead. DA defaults to 4 and Babi is cleared.
                    if(Babi == 4) //匹配14
                    {
                        if(Fw == 0 || JBH == 0)
                        {
                            if (DA == 0) DA = 4;
                            Babi = 0;
                        }
                    }
                    
                    // Removes only the first P occurrence so the next match reads the second half.
                    matchs_s = new Regex(P).Replace(matchs_s, "", 1);
                    if (Regex.IsMatch(matchs_s, P))
                    {
                        match = Regex.Match(matchs_s, P);
                        XFw = (uint)Text.Val(match.Groups["FW"].Value);
                        XJBH = (uint)Text.Val(match.Groups["JBH"].Value);
                        XZJH = (uint)Text.Val(match.Groups["ZJH"].Value);
                        XDA = ToCode(match.Groups["DA"].Value);
                        XBabi = ToCode(match.Groups["BABI"].Value);
                        Bj1eqZj = match.Groups["BABI"].Value != "";
                        if(XBabi == 4)
                        {
                            if (XFw == 0 || XJBH == 0)
                            {
                                if (XDA == 0) XDA = 4;
                                XBabi = 0;
                            }
                        }
                    }
                    // Only the isTj pass strips the matched block from the caller's string; the
                    // false pass leaves it intact.
                    if (isTj) s = new Regex(m2).Replace(s, "", 1);
                }
            }
            /// <summary>
            /// Maps the four literal tokens to codes 1–4; anything else, including an empty group,
            /// yields 0.
            /// </summary>
            uint ToCode(string s)
            {
                s = s.ToLower();
                switch (s)
                {
                    case "26.413":
                        return 1;
                    case "26.433":
                        return 2;
                    case "26.52":
                        return 3;
                    case "26.58":
                        return 4;
                    default:
                        return 0;
                }
            }
            /// <summary>
            /// Inverse of ToCode; code 0 or any value above 4 gives "".
            /// </summary>
            string FromCode(uint a) {
                switch (a)
                {
                    case 1:
                        return "26.413";
                    case 2:
                        return "26.433";
                    case 3:
                        return "26.52";
                    case 4:
                        return "26.58";
                    default:
                        return "";
                }
            }
            string BuildText(uint A, uint B,uint C,uint D,uint E,bool Tj1EqZj)
            {
                if (A == 0) return "";
                var c = A.ToString();
                if(B > 0)
                {
                    c = B + "@" + c;
                }
                if(C > 0)
                {
                    c = c + "@" + C;
                }
                // With B or C missing, the D and E tokens are glued directly before and after the
                // text. E is dropped when D and E are both set and one of B or C is present.
                if(B == 0 || C == 0)
                {
                    if(D != 0 && E != 0)
                    {
                        if (B != 0 || C != 0) E = 0;
                    }
                    if(D > 0)
                    {
                        c = FromCode(D) + c;
                    }
                    if(E > 0)
                    {
                        c = c + FromCode(E);
                    }
                }
                else
                if(Tj1EqZj)
                {
                    c = c + "@26.188";
                }
                return c;
            }
            /// <summary>
            /// An empty first half makes the whole result "", even if the second half has data.
            /// </summary>
            public override string ToString()
            {
                var s = BuildText(JBH,Fw,ZJH,DA,Babi,Tj1eqZj);
                if (s == "") return "";
                var s1 = BuildText(XJBH, XFw, XZJH, XDA, XBabi, Bj1eqZj);
                // The second set is appended only when the first is non-empty, inside the same braces.
                if (s1 != "") s = s + "@" + s1;
                return "{" + s + "}";
            }
            /// <summary>
            /// Fills the bar record from one half. Fw and ZJH together give length plus labelled
            /// left and right pairs. Both zero gives code tokens looked up by index. Fw alone gives
            /// a left pair and an optional right code. ZJH without Fw, or a zero length, sets SL to
            /// 0.
            /// </summary>
            void FillJianTu(JianTu jt,uint Jbh,uint Fw,uint ZJH,uint DA,uint BA,bool Tj1Bz)
            {
                if(Jbh == 0)
                {
                    jt.SL = 0;
                    return;
                }
                if(Fw > 0 && ZJH > 0)
                {
                    jt.LEN = new string[] { Jbh.ToString() };
                    jt.LWG = new string[] { "Fw", Fw.ToString() };
                    jt.RWG = new string[] { Tj1Bz ? "ZJ" : "babi", ZJH.ToString() };
                    return;
                }
                if(Fw == 0 && ZJH == 0)
                {
                    jt.LEN = new string[] { Jbh.ToString() };
                    var MM = new string[] { "", "26.413", "26.433", "26.52", "26.58" };
                    // MM is indexed by the 1–4 codes, with slot 0 unused; DA and BA come from
                    // ToCode, so they stay within range.
                    if(DA != 0) jt.LWG = new string[] { MM[DA] };
                    if(BA != 0) jt.RWG = new string[] { MM[BA] };
                    return;
                }
                if(Fw > 0)
                {
                    jt.LEN = new string[] { Jbh.ToString() };
                    jt.LWG = new string[] { "Fw", Fw.ToString() };
                    if (BA != 0)
                    {
                        var MM = new string[] { "", "26.413", "26.433", "26.52", "26.58" };
                        jt.RWG = new string[] { MM[BA] };
                    }
                    return;
                }
                jt.SL = 0;
            }
            /// <summary>
            /// isTj true, or an empty second half, selects the first half; otherwise the second
            /// half is used.
            /// </summary>
            public void  TJ_BJ(JianTu jt, bool isTj)
            {
                if(isTj || XJBH == 0)
                {
                    FillJianTu(jt, JBH, Fw, ZJH, DA, Babi, Tj1eqZj);
                    return;
                }
                FillJianTu(jt, XJBH, XFw, XZJH, XDA, XBabi, Bj1eqZj);
            }
        }
        /// <summary>
        /// Pairs a bar position with its JianTu record for the caller's output list.
        /// </summary>
        public class LIJIN_DATA
        {
            public Point2d PT;
            public JianTu JTU;
            public LIJIN_DATA(Point2d pt,JianTu d)
            {
                PT = pt;
                JTU = d;
            }
        }
        /// <summary>
        /// Appends one entry per point and row to js for the upper (isT) or lower spec. Entries
        /// whose JianTu ends with SL ≤ 0 are skipped.
        /// </summary>
        public void GetJinData(List<LIJIN_DATA> js,bool isT)
        {
            var ss = isT ? TJEN : BJEN;
            if (string.IsNullOrWhiteSpace(ss)) return;
            // The first parse strips the first braced block from ss, so the second parse reads the
            // next block. When no second block exists, bj reuses tj.
            var tj = new TJ_Class(ref ss, true);
            if (tj.JBH == 0) return;
            var bj = new TJ_Class(ref ss, false);
            if (bj.JBH == 0) bj = tj;
            List<Point2d> SC = new List<Point2d>();
            List<bool> IsL8 = new List<bool>();
            var AB = B - A;
            var l = AB.Length(); double ll;
            // Point positions follow the same rules as Draw; see the worked example there.
            if (l <= JB_2ZJ_JJ.JJ)
            {
                SC.Add(A + AB / 2);
                IsL8.Add(false);
            }
            else{
                l = l - QIBU;
                AB = AB.Normal();
                double le = QIBU;
                double hli = le;
                int count1 = 0;
                while (le < l)
                {
                    var c = (A + AB * le);
                    SC.Add(c);
                    count1++;
                    // Every third point along the segment is flagged. That flag goes to TJ_BJ as
                    // isTj and forces the first spec half for that bar.
                    IsL8.Add(count1 == 3 ? true : false);
                    if (count1 == 3) count1 = 0;
                    hli = le;
                    le = le + JB_2ZJ_JJ.JJ;
                }
                ll = (l - hli) / JB_2ZJ_JJ.JJ;
                if (ll > 0.3)
                {
                    var c = (A + AB * l);
                    SC.Add(c);
                    // The tail point continues the one-two-three count from the loop rather than
                    // restarting it.
                    count1++;
                    IsL8.Add(count1 == 3 ? true : false);
                }
            }
            // jjj alternates between the two bar types and hjjj between tj and bj. Neither counter
            // is reset between rows, so the alternation runs continuously across all rows.
            JB_ZJ[] Jijin = new JB_ZJ[] { JB_2ZJ_JJ.JBZJ1,JB_2ZJ_JJ.JBZJ2};
            int jjj = 0;
            TJ_Class[] TJ_BJ = new TJ_Class[] { tj, bj };
            int hjjj = 0;
            bool dddx = true;
            // Rows alternate direction, forward then backward along the segment. This keeps the
            // alternation continuous at the turn.
            for (uint i = 0, count = PAISHU; i < count; i++)
            {
                if (dddx)
                {
                    for(var j = 0;j< SC.Count; j++)
                    {
                        var jtu = new JianTu();
                        jtu.JB = Jijin[jjj++];
                        // The label starts with the end text chosen by isT, then the spacing, then
                        // the remark when present.
                        jtu.BZ = (isT ? "上接@" : "下插@") + JB_2ZJ_JJ.JJ + (BEIZU == "" ? "" : @"@" + BEIZU);
                        TJ_BJ[hjjj++].TJ_BJ(jtu, IsL8[j]);
                        if (jtu.SL > 0) js.Add(new LIJIN_DATA(SC[j], jtu));
                        if (jjj == 2) jjj = 0;
                        if (hjjj == 2) hjjj = 0;
                    }
                }
                else
                {
                    for (var j = SC.Count-1; j >=0; j--)
                    {
                        var jtu = new JianTu();
                        jtu.JB = Jijin[jjj++];
                        // Reversed rows swap the two end labels relative to forward rows.
                        jtu.BZ = (isT ? "下插@" : "上接@") + JB_2ZJ_JJ.JJ + (BEIZU == "" ? "" : @"@" + BEIZU);
                        TJ_BJ[hjjj++].TJ_BJ(jtu, IsL8[j]);
                        if (jtu.SL > 0) js.Add(new LIJIN_DATA(SC[j], jtu));
                        if (jjj == 2) jjj = 0;
                        if (hjjj == 2) hjjj = 0;
                    }
                }
                dddx = !dddx;
            }
        }
        #endregion
    }
}
