/*
 * A bent-bar annotation entity that stores an ordered list of vertices (Wp), draws them as a
 * polyline and labels each segment with its length. The same vertex array drives drawing, grip
 * editing, transforms, file storage and the cutting-list export in GetLiaoBiao. Each vertex can
 * hold one or two fixed lengths and a label shift for the segment that starts at it. One chosen
 * segment, wPot, also carries the description and number text. WriteFiele and ReadFiele must keep
 * exactly the same field order, and a leading version byte decides whether text heights are
 * present.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
namespace EvroZo
{
    //钢筋标注线
    public class SteelMLine : Entity
    {
        SL_JB_2ZJ jb;
        //构件说明
        string num = null;
        //备注
        string bz = null;
        /// <summary>
        /// One vertex plus the per-segment data for the segment that starts at it: out1 is passed
        /// as the third PolyPoint component, len holds zero, one or two fixed lengths that replace
        /// the measured one, and pot shifts the label along the segment in tenths of half its
        /// length.
        /// </summary>
        class Wp
        {
            public Point2d p;
            public float out1;
            public uint[] len;
            public sbyte pot;//标志位置
            public Wp() { }
            public Wp(Point2d a) { p = a; out1 = 0; len = null; pot = 0; }
            public int Count { get { return len == null ? 0 : len.Length; } }
            public static implicit operator PolyPoint(Wp a) 
            {
                return new PolyPoint(a.p.X, a.p.Y, a.out1);
            }
            /// <summary>
            /// Packs the flags into one byte: the low two bits hold the len count (0 to 2), bit 2
            /// means out1 follows and bit 3 means pot follows. For example, two lengths and out1 =
            /// 0.5 give bd = 2 | 4 = 6, followed by the float and then the two lengths.
            /// </summary>
            public void Write(SnowFile f) 
            {
                f.WritePoint2d(p);
                int bd = Count;
                if (out1 != 0f) bd |= 1 << 2;
                if (pot != 0) bd |= 1 << 3;
                f.WriteByte((byte)bd);
                if ((bd & (1 << 2)) != 0) f.WriteFloat(out1);
                if ((bd & (1 << 3)) != 0) f.WriteByte((byte)pot);
                for (int i = 0; i < Count; i++)
                {
                    f.WriteUInt32(len[i]);
                }
            }
            public void Read(SnowFile f) 
            {
                p = f.ReadPoint2d();
                out1 = 0; pot = 0;
                len = null;
                int bd = f.ReadByte();
                if ((bd & (1 << 2)) != 0) out1 = f.ReadFloat();
                if ((bd & (1 << 3)) != 0) pot = (sbyte)f.ReadByte();
                // Only the count bits remain after masking, so a byte of 6 becomes 2 and two
                // UInt32 lengths are read.
                bd &= 3;
                if (bd > 0) 
                {
                    len = new uint[bd];
                    for (int i = 0; i < Count; i++)
                    {
                        len[i] = f.ReadUInt32();
                    }
                }
            }
        };
        /// <summary>
        /// Expression strings. They are stored with a one-byte count, so an empty array and null
        /// are both written as 0 and read back as null.
        /// </summary>
        string[] exps;
        /// <summary>
        /// Vertices in drawing order; segment i runs from ws[i] to ws[i + 1], so Count vertices
        /// give Count - 1 segments.
        /// </summary>
        Wp[] ws;
        /// <summary>
        /// Line width passed to DrawPolyline; Draw also uses it to offset the text from the line.
        /// </summary>
        int weight;
        /// <summary>
        /// Index of the segment that carries the description and number text.
        /// </summary>
        int wPot;
        //字高
        ushort[] wzg;
        public SteelMLine()
        {
            weight = 10;//线宽
            wzg = new ushort[] { 100, 100, 100 };
        }

        public SteelMLine(SL_JB_2ZJ jb, Point2d sp, Point2d ep) : this()
        {
            this.jb = jb;
            ws = new Wp[] { new Wp(sp), new Wp(ep) };
        }
        public SteelMLine(SL_JB_2ZJ jb, Point2d p1, Point2d p2, Point2d p3) : this()
        {
            this.jb = jb;
            ws = new Wp[] { new Wp(p1), new Wp(p2), new Wp(p3) };
        }
        public SteelMLine(SL_JB_2ZJ jb, Point2d p1, Point2d p2, Point2d p3, Point2d p4) : this()
        {
            this.jb = jb;
            ws = new Wp[] { new Wp(p1), new Wp(p2), new Wp(p3), new Wp(p4) };
        }
        [DisplayName("编号"), Category("钢筋"), Entity(Matching = true)]
        public string NumString 
        {
            // Blank input is stored as null and the getter returns "", so a blank value written by
            // WriteFiele comes back as null after ReadFiele.
            get { return num ?? ""; }
            set 
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    num = null; return;
                }
                num = value.Trim();
            }
        }
        [DisplayName("备注"), Category("钢筋"), Entity(Matching = true)]
        public string BZstring 
        {
            get { return this.bz ?? ""; }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    this.bz = null; return;
                }
                this.bz = value.Trim();
            }
        }
        [DisplayName("数量直径"), Category("钢筋"), Entity(Matching = true)]
        public string JBZJString 
        {
            get { return jb.ToString(); }
            set 
            {
                // Text that Extract cannot parse leaves the current value unchanged instead of
                // clearing it.
                SL_JB_2ZJ? a = SL_JB_2ZJ.Extract(ref value, false);
                if (a != null) jb = a.Value;
            }
        }
        public SL_JB_2ZJ GetJB() { return jb; }

        [Browsable(false)]
        public int Count { get { return ws == null ? 0 : ws.Length; } }

        [Browsable(false)]
        public int TextPot 
        {
            get { return wPot; }
            set
            {
                if (Count < 2) return;
                // Wraps the index once by the segment count: with 4 vertices (3 segments), -1
                // becomes 2 and 3 becomes 0.
                if (value < 0) value += Count - 1;
                if (value >= Count - 1) value -= Count - 1;
                wPot = value;
            }
        }
        public Point2d GetPoint(int i)
        {
            return ws[i].p;
        }

        //编号字高
        [DisplayName("编号字高"), Category("钢筋"), Entity(Matching = true)]
        public int TextHeight1 
        {
            get { return wzg[0]; }
            // The absolute value is capped at 800, so -1200 becomes 800; TextHeight3 below also
            // raises 0 to 1.
            set { wzg[0] = (ushort)Math.Min(800, Math.Abs(value)); }
        }
        //直径字高
        [DisplayName("直径字高"), Category("钢筋"), Entity(Matching = true)]
        public int TextHeight2
        {
            get { return wzg[1]; }
            set { wzg[1] = (ushort)Math.Min(800, Math.Abs(value)); }
        }
        //长度字高
        [DisplayName("长度字高"), Category("钢筋"), Entity(Matching = true)]
        public int TextHeight3
        {
            get { return wzg[2]; }
            set { wzg[2] = (ushort)Math.Min(800, Math.Max(1, Math.Abs(value))); }
        }
        public void SetFixedLength(int i, int l1, int l2 = 0)
        {
            // A zero first length is ignored. The index is wrapped like TextPot, and the lengths
            // go on vertex i, so they replace the measured length of segment i to i+1; for
            // example, SetFixedLength(-1, 500) on three vertices makes segment 1 read "500".
            if (Count < 2 || l1 == 0) return;
            if (i < 0) i += Count - 1;
            if (i > Count - 1) i -= Count - 1;
            Wp a = ws[i];
            if (l1 < 0) l1 = -l1;
            if (l2 < 0) l2 = -l2;
            if (l2 == 0)
            {
                a.len = new uint[] { (uint)l1 };
                return;
            }
            a.len = new uint[] { (uint)l1, (uint)l2 };

        }
        public void SetTextPot(int i, double pt)
        {
            if (Count < 2) return;
            if (i < 0) i += Count - 1;
            if (i > Count - 1) i -= Count - 1;
            Wp a = ws[i];
            // pt is scaled to tenths, truncated and capped at ±10, so 0.35 gives 3 and -2 gives
            // -10. In Draw, ±10 moves the label from the midpoint to the segment end or start.
            int b = pt<0.0 ? -1 : 1;
            int c = (int)Math.Abs(pt * 10);
            if (c > 10) c = 10;
            a.pot = (sbyte)(c * b);
        }

        public override void Draw(Geometry g)
        {
            if (Count == 0) return;
            PolyPoint[] pps = new PolyPoint[ws.Length];
            for (int i = 0; i < ws.Length; i++)
            {
                pps[i] = ws[i];
            }

            // The implicit Wp-to-PolyPoint conversion fills pps, so each vertex's out1 reaches the
            // drawn polyline.
            g.DrawPolyline(pps, weight, false);
            // Clamping keeps a stored wPot past the last vertex from skipping the description
            // altogether.
            int b = Math.Min(wPot, Count - 1);
            for (int i = 1; i < Count; i++)
            {
                // Half the segment vector; added to the start point it gives the midpoint where
                // both labels are anchored.
                Vector2d a = (ws[i].p - ws[i - 1].p) * 0.5;
                Vector2d d0 = a.Normal();
                string txt = GetNumByLength(i - 1);
                Point2d p0 = ws[i - 1].p + a;
                int r = Vector2d.Reading(d0);
                // The normal is multiplied by the sign Reading returns, and both the text angle
                // and the side offsets use the result d1.
                Vector2d d1 = d0 * r;
                if (ws[i - 1].pot != 0)
                {
                    double oxz = ws[i - 1].pot / 10.0;
                    p0 += a * oxz;
                }
                if (b == i - 1)
                {
                    //标样描述
                    Point2d p2 = p0 + d1.Rotate90() * (weight / 2 + 10);
                    g.DrawString(GetDescString(), p2.To3d(), TextHeight2, d1.Angle(), 0.7, 1);
                    // A mark ending in '&' is not drawn on its own line; GetDescString puts it in
                    // front of the description instead. A lone '&' is drawn in neither
                    // place.
                    if (num != null && num.Length > 0 && num[num.Length - 1] != '&')
                    {
                        g.DrawString(num, (p2 + d1.Rotate90() * 100).To3d(), (double)TextHeight1, d1.Angle(), 0.7, 1);
                    }
                }
                //长度
                Point2d p1 = p0 - d1.Rotate90() * (weight / 2 + 10);
                g.DrawString(txt, p1.To3d(), TextHeight3, d1.Angle(), 0.7, 9);
            }
        }
        string GetDescString()
        {
            StringBuilder sb = new StringBuilder();
            // The '&' check needs at least two characters, so "A3&" gives the prefix "A3 ".
            if (num != null && num.Length > 1 && num[num.Length - 1] == '&')
            {
                sb.Append(num, 0, num.Length - 1);
                sb.Append(' ');
            }
            sb.Append(jb.RepString);
            // The remark is appended with no separator after RepString.
            if (bz != null) sb.Append(bz);
            return sb.ToString();
        }
        string GetNumByLength(int a)
        {
            if (ws[a].Count == 0)
            {
                // With no fixed length, the measured length is truncated, so 1234.9 shows "1234".
                return ((int)(ws[a + 1].p - ws[a].p).Length()).ToString();
            }
            if (ws[a].Count == 1)
            {
                return ws[a].len[0].ToString();
            }
            // Two fixed lengths are shown joined by a comma, for example "300,450".
            return ws[a].len[0] + "," + ws[a].len[1];
        }
        /// <summary>
        /// 表达式数量
        /// </summary>
        public int ExpCount { get { return exps == null ? 0 : exps.Length; } }
        public void SetExpString(int i, string text)
        {
            // Blank text deletes the entry at i when it exists; other text is handed to
            // Overt.ArrayInsertAdd at i. A negative i does nothing.
            if (i < 0) return;
            if(string.IsNullOrWhiteSpace(text))
            {
                if (i < ExpCount) { Overt.ArrayRemoveAt(ref exps, i); }
            }
            else { Overt.ArrayInsertAdd(ref exps, i, text); }
        }
        public string GetExpString(int i)
        {
            if (ExpCount == 0 || i < 0 || i>=ExpCount) return "";
            return exps[i];
        }
        public override void GetGripPoints(List<Grip> grips)
        {
            for (int i = 0; i < Count; i++)
            {
                // The vertex index is stored as grip data so MoveGripPoints can find the vertex
                // again.
                grips.Add(new Grip(ws[i].p, i));
            }
        }
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            int a = (int)g.Data;
            ws[a].p += offset;
        }

        public override void Transform(Matrax3d m)
        {
            for (int i = 0; i < Count; i++)
            {
                // Only positions are transformed; fixed lengths, out1 and label shifts are kept as
                // they are.
                ws[i].p = m * ws[i].p;
            }
        }
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);

            // Version byte 1 tells ReadFiele that the three text heights follow the two strings.
            f.WriteByte(1);
            //构件说明
            f.WriteText(NumString, Encoding.UTF8);
            f.WriteText(BZstring, Encoding.UTF8);
            f.WriteUInt16(wzg[0]);
            f.WriteUInt16(wzg[1]);
            f.WriteUInt16(wzg[2]);
            // The expression count is one byte and is followed by the strings themselves.
            if (exps == null) { f.WriteByte(0); }
            else
            {
                f.WriteByte((byte)exps.Length);
                for (int i = 0; i < exps.Length; i++)
                {
                    f.WriteText(exps[i], Encoding.UTF8);
                }
            }
            f.WriteObject(jb);//钢筋参数

            f.WriteInt32(weight);
            // wPot and the vertex count are each stored in one byte.
            f.WriteByte((byte)wPot);
            f.WriteByte((byte)Count);
            for (int i = 0; i < Count; i++)
            {
                ws[i].Write(f);
            }
        }
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);

            int ha = f.ReadByte();
            // The setters run here, so a stored "" becomes null again.
            NumString = f.ReadText(Encoding.UTF8);
            BZstring = f.ReadText(Encoding.UTF8);
            // Version 0 data has no heights, so the constructor defaults of 100 stay.
            if (ha > 0)
            {
                wzg[0] = f.ReadUInt16();
                wzg[1] = f.ReadUInt16();
                wzg[2] = f.ReadUInt16();
            }
            ha = f.ReadByte();
            if (ha == 0)
            {
                exps = null;
            }
            else 
            {
                exps = new string[ha];
                for (int i = 0; i < ha; i++)
                {
                    exps[i] = f.ReadText(Encoding.UTF8);
                }
            }
            jb = f.ReadObject<SL_JB_2ZJ>();

            weight = f.ReadInt32();
            wPot = f.ReadByte();
            ha = f.ReadByte();
            // The array is rebuilt from the stored count; a count of 0 leaves an empty array, so
            // Draw returns early.
            ws = new Wp[ha];
            for (int i = 0; i < Count; i++)
            {
                ws[i] = new Wp();
                ws[i].Read(f);
            }
        }

        /// <summary>
        /// 获取钢筋加工尺寸
        /// </summary>
        /// <param name="a">点位置</param>
        /// <returns></returns>
        int[] GetLengthAtPoint(int a)
        {
            if (ws[a].Count == 0)
            {
                // The measured length is rounded to the nearest 10: 1234 gives (int)(123.9) * 10 =
                // 1230, and 1236 gives 1240.
                return new int[] { (int)((ws[a + 1].p - ws[a].p).Length() / 10.0 + 0.5) * 10 };
            }
            if (ws[a].Count == 1)
            {
                return new int[] { (int)ws[a].len[0] };
            }
            return new int[] { (int)ws[a].len[0], (int)ws[a].len[1] };
        }
        //获取钢筋料表
        public void GetLiaoBiao(List<object> outS)
        {
            // Only 2-, 3- and 4-vertex lines produce an entry; other counts leave jt null and add
            // nothing.
            if (Count < 2) return;
            JianTu jt = null;
            string mypm = BZstring;
            int[] lens;
            //直
            if (Count == 2)
            {
                jt = new JianTu();
                lens = GetLengthAtPoint(0);
                if (lens.Length == 2)
                {
                    jt.LEN = new string[] { lens[0] + "," + lens[1] };
                    // Two fixed lengths on a straight bar mark the entry with isSuoCi.
                    jt.isSuoCi = true;
                }
                else jt.LEN = new string[] { lens[0].ToString() };
            }

            if (Count == 3)
            {
                jt = new JianTu();
                int[] lens1 = GetLengthAtPoint(0);
                int[] lens2 = GetLengthAtPoint(1);
                Vector2d d1 = ws[1].p - ws[0].p;
                Vector2d dn1 = d1.Normal();
                Vector2d d2 = ws[2].p - ws[1].p;
                Vector2d dn2 = d2.Normal();
                // The leg with the larger length becomes the main length LEN. When the legs are
                // swapped, the normals are swapped and negated so the bend is still described from
                // the main leg.
                if (lens1.Max() < lens2.Max())
                {
                    Overt.Swap(ref lens1, ref lens2);
                    Overt.Swap(ref dn1, ref dn2);
                    dn1 = -dn1;
                    dn2 = -dn2;
                }
                //角度
                int func = (int)(Math.Acos(dn1 * dn2) / Math.PI * 180);
                int isOut = dn1.Position(dn2) * -Vector2d.Reading(dn1);
                string[] outs = new string[2];
                bool j90 = func > 88 && func < 92;
                outs[0] = isOut > 0 ? (j90 ? "上" : "左上") : (j90 ? "下" : "左下");
                // The hook text holds the shorter leg's length or lengths, and outs[0] gives its
                // direction: 上 or 下 for a right angle, otherwise 左上 or 左下.
                outs[1] = lens2[0] + (lens2.Length > 1 ? "," + lens2[1] : "");
                //左
                if (Vector2d.Reading(dn1) == -1)
                {
                    jt.LWG = outs;
                    if (!j90)
                        mypm = "角度" + func + "度" + mypm;
                }
                else
                {
                    jt.RWG = outs;
                    if (!j90)
                        mypm = "角度" + func + "度" + mypm;
                }
                jt.LEN = new string[] { lens1[0] + (lens1.Length > 1 ? "," + lens1[1] : "") };
                jt.isSuoCi = lens1.Length > 1 || lens2.Length > 1;
            }
            if (Count == 4)
            {
                jt = new JianTu();
                int[][] lens1 = new int[3][];
                lens1[0] = GetLengthAtPoint(0);
                lens1[1] = GetLengthAtPoint(1);
                lens1[2] = GetLengthAtPoint(2);
                Vector2d[] d1 = new Vector2d[3];
                d1[0] = (ws[1].p - ws[0].p).Normal();
                d1[1] = (ws[2].p - ws[1].p).Normal();
                d1[2] = (ws[3].p - ws[2].p).Normal();
                // The middle segment is always the main length. When the order is reversed, the
                // directions are negated so they still follow the new order, and the two end legs
                // swap sides.
                if (Vector2d.Reading(d1[1]) == -1)
                {
                    Array.Reverse(lens1);
                    Array.Reverse(d1);
                    for (int i = 0; i < 3; i++)
                    {
                        d1[i] = -d1[i];
                    }
                }
                //角度
                int func = (int)(Math.Acos(d1[0] * d1[1]) / Math.PI * 180);
                int func2 = (int)(Math.Acos(d1[1] * d1[2]) / Math.PI * 180);

                // Each end hook's up or down side comes from Position of that end leg against the
                // middle direction. The right hook uses the opposite sign test from the left one.
                int isOut = d1[1].Position(d1[0]);
                int isOut2 = d1[1].Position(d1[2]);
                jt.LWG = new string[2];
                jt.RWG = new string[2];
                bool j90 = func > 88 && func < 92;
                bool j902 = func2 > 88 && func2 < 92;
                jt.LWG[0] = isOut > 0 ? (j90 ? "上" : "左上") : (j90 ? "下" : "左下");
                jt.RWG[0] = isOut2 < 0 ? (j902 ? "上" : "右上") : (j902 ? "下" : "右下");
                jt.LWG[1] = lens1[0][0] + (lens1[0].Length > 1 ? "," + lens1[0][1] : "");
                jt.RWG[1] = lens1[2][0] + (lens1[2].Length > 1 ? "," + lens1[2][1] : "");
                // When either bend is not near 90 degrees, the remark is rebuilt from the angle
                // values, with the right one marked 右, and BZstring is appended at the end.
                if (!j90 || !j902)
                {
                    mypm = "角度";
                    if (!j90)
                    {
                        mypm += "度" + func;
                    }
                    if (!j902)
                    {
                        mypm += (!j90 ? "," : "") + "右" + func2;
                    }
                    mypm += "度" + BZstring;
                }
                jt.LEN = new string[] { lens1[1][0] + (lens1[1].Length > 1 ? "," + lens1[1][1] : "") };
                // isSuoCi is set if any of the three segments has two fixed lengths.
                jt.isSuoCi = lens1[0].Length > 1 || lens1[1].Length > 1 || lens1[2].Length > 1;
            }
            if (jt != null)
            {
                jt.BH = NumString;
                // A trailing "×" is dropped from the number in the list entry only; NumString
                // itself keeps it.
                if (jt.BH.EndsWith("×")) { jt.BH = jt.BH.Substring(0, jt.BH.Length - 1); }

                jt.BZ = mypm;
                jt.SL = jb.SL;
                // jb is stored both as its SL value and converted with an explicit cast to JB_ZJ.
                jt.JB = (JB_ZJ)jb;
                outS.Add(jt);
            }
        }
    }
}
