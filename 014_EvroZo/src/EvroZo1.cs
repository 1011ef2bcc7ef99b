/*
 * Parses, formats and stores two value structs built from JB and ZJ values. LagouJJ holds one
 * JB/ZJ pair, two 16-bit numbers and a flag, while SL_2JB_2ZJ holds a packed count word and two
 * JB/ZJ pairs. Each struct is built from text by an anchored regular expression, turned back into
 * text by ToString or RepString, and written to or read from a SnowFile. Read must take fields in
 * the same order that Write puts them out. When isMethod is false, both text forms give an empty
 * string.
 */
using System;
using System.Text;
using Snow;
using Grand;
using System.Text.RegularExpressions;

namespace EvroZo
{
    public struct LagouJJ
    {
        JB jB; ZJ zJ; ushort jj1, jj2; bool mei;
        public LagouJJ(JB j1, ZJ z1, int jj1, int jj2, bool mei = false)
        {
            jB = j1; zJ = z1; this.jj1 = (ushort)jj1; this.jj2 = (ushort)jj2; this.mei = mei;
        }

        public LagouJJ(string v)
        {
            // These defaults stay in place when the text is null, empty or does not match, so such
            // a value has a zero ZJ and reports isMethod false.
            jB = (JB)1; zJ = (ZJ)0; jj1 = 0; jj2 = 0; mei = false;
            if (string.IsNullOrEmpty(v))
                return;
            // Group 2 is the JB digits, group 4 the ZJ number with an optional trailing f, group 6
            // the first JJ number, group 8 an optional second one and group 9 an optional 美 or 中
            // mark.
            string z = "^\\[(JB)\\:(\\d+)\\|(ZJ)\\:(\\d+\\.*\\d*)f*\\|(JJ)\\:(\\d+)\\|(JJ)\\:*(\\d*)\\|(美|中)*\\]";
            if (Regex.IsMatch(v, z))
            {
                Match m = Regex.Match(v, z);
                jB = (JB)m.Groups[2].Value;
                zJ = (ZJ)float.Parse(m.Groups[4].Value);
                // Convert.ToInt16 throws OverflowException for digits above 32767, so larger
                // numbers fail here before the ushort cast.
                jj1 = (ushort)Convert.ToInt16(m.Groups[6].Value);
                if (m.Groups[8].Value != "")
                    jj2 = (ushort)Convert.ToInt16(m.Groups[8].Value);
                if (m.Groups[9].Value != "")
                    mei = m.Groups[9].Value == "美";
            }
        }

        /// <summary>
        /// Returns null, leaving v untouched, when v is empty or does not start with the bracketed
        /// form; otherwise it parses the same way as the string constructor.
        /// </summary>
        public static LagouJJ? Extract(ref string v, bool del = false)
        {
            if (string.IsNullOrEmpty(v))
                return null;
            string z = "^\\[(JB)\\:(\\d+)\\|(ZJ)\\:(\\d+\\.*\\d*)f*\\|(JJ)\\:(\\d+)\\|(JJ)\\:*(\\d*)\\|(美|中)*\\]";
            if (Regex.IsMatch(v, z))
            {
                Match m = Regex.Match(v, z);
                LagouJJ r = new LagouJJ();
                r.jB = (JB)m.Groups[2].Value;
                r.zJ = (ZJ)float.Parse(m.Groups[4].Value);
                r.jj1 = (ushort)Convert.ToInt16(m.Groups[6].Value);
                if (m.Groups[8].Value != "")
                    r.jj2 = (ushort)Convert.ToInt16(m.Groups[8].Value);
                if (m.Groups[9].Value != "")
                    r.mei = m.Groups[9].Value == "美";
                if (del)
                {
                    // The pattern is anchored with ^, so this removes only the leading bracket and
                    // keeps the rest of v.
                    v = new Regex(z).Replace(v, "", 1);
                }
                return r;
            }
            return null;
        }

        public override string ToString()
        {
            if (!isMethod) return "";
            // Only jj2's presence shows in the text: a nonzero jj2 adds 美 or 中 according to isMei,
            // but its number is not written.
            string s = jB.ToString() + zJ.ToString() + "JJ" + jj1.ToString();
            if (jj2 > 0)
                s += isMei ? "美" : "中";
            return s;
        }

        public string RepString
        {
            get
            {
                if (!isMethod) return "";
                string s = jB.RepString + zJ.ToString() + "JJ:" + jj1.ToString();
                if (jj2 > 0)
                    s += isMei ? "美" : "中";
                return s;
            }
        }


        public static implicit operator LagouJJ(string v)
        {
            return new LagouJJ(v);
        }

        public JB_ZJ JBZJ
        {
            get { return new JB_ZJ(jB, zJ); }
        }

        public int JB { get { return jB.ToByte(); } set { jB = (JB)value; } }
        public float ZJ { get { return (float)zJ; } set { zJ = (ZJ)value; } }
        /// <summary>
        /// Only the low 16 bits are kept, so setting 70000 stores 4464.
        /// </summary>
        public int JJ1 { get { return jj1; } set { jj1 = (ushort)(value & 0xffff); } }
        public int JJ2 { get { return jj2; } set { jj2 = (ushort)(value & 0xffff); } }

        public bool isMei { get { return mei; } set { mei = value; } }

        /// <summary>
        /// A value counts as empty when jB or zJ compares equal to zero, or jj1 is zero.
        /// </summary>
        public bool isMethod { get { if (jB == 00 || zJ == 00 ||jj1 == 0) return false; return true; } }

        /// <summary>
        /// The field order here is the contract that Read relies on.
        /// </summary>
        public void Write(SnowFile f)
        {
            jB.Write(f);
            zJ.Write(f);
            f.WriteUInt16(jj1);
            f.WriteUInt16(jj2);
            f.WriteBool(mei);
        }

        public static LagouJJ Read(SnowFile f)
        {
            return new LagouJJ()
            {
                jB = f.ReadObject<JB>(),
                zJ = f.ReadObject<ZJ>(),
                jj1 = f.ReadUInt16(),
                jj2 = f.ReadUInt16(),
                mei = f.ReadBool()
            };

        }
    }
    public struct SL_2JB_2ZJ
    {
        /// <summary>
        /// The low 16 bits hold SL and bits 16–23 hold SL2.
        /// </summary>
        uint sl;
        JB jB1, jB2; ZJ zJ1, zJ2;
        public SL_2JB_2ZJ(int sl, JB j1, ZJ z1, JB j2, ZJ z2)
        {
            jB1 = j1; jB2 = j2; zJ1 = z1; zJ2 = z2;
            if (sl < 1)
                sl = 1;
            // The count is stored unmasked, so a count of 70000 reads back as SL 4464 with SL2 1.
            this.sl = (uint)sl;

        }
        public SL_2JB_2ZJ(int sl, JB_2ZJ_JJ n)
        {
            jB1 = n.JB1; jB2 = n.JB2; zJ1 = n.ZJ1; zJ2 = n.ZJ2;
            if (sl < 1)
                sl = 1;
            this.sl = (uint)sl;
        }

        public SL_2JB_2ZJ(int sl, JB_2ZJ n)
        {
            jB1 = n.JB1; jB2 = n.JB2; zJ1 = n.ZJ1; zJ2 = n.ZJ2;
            if (sl < 1)
                sl = 1;
            this.sl = (uint)sl;
        }
        public SL_2JB_2ZJ(string v)
        {
            jB1 = jB2 = (JB)1; zJ1 = zJ2 = (ZJ)0; sl = 0;
            // Create receives this constructor's own copy of v, so the caller's string is not
            // trimmed; on failure sl stays 0 and isMethod is false.
            SL_2JB_2ZJ? n = Create(ref v);
            if (n != null)
            {
                jB1 = n.Value.jB1;
                jB2 = n.Value.jB2;
                zJ1 = n.Value.zJ1;
                zJ2 = n.Value.zJ2;
                sl = n.Value.sl;
            }
        }

        /// <summary>
        /// Negative values are made positive and clamped to 65535, and the upper 16 bits are kept,
        /// so setting SL to -5 stores 5 without touching SL2.
        /// </summary>
        public int SL { get { return (int)(sl & 0xffff); } set { if (value < 0) value = -value; if (value > 0xffff) value = 0xffff; sl = sl & 0xffff0000 | (uint)value; } }
        /// <summary>
        /// Values are clamped to 255 and only bits 16–23 change, so setting SL2 to 300 stores 255.
        /// </summary>
        public int SL2 { get { return (int)(sl >> 16 & 0xff); } set { if (value < 0) value = -value; if (value > 0xff) value = 0xff; sl = sl & 0xff00ffff | (uint)(value << 16); } }

        public static SL_2JB_2ZJ? Create(ref string v, string rv = " ")
        {
            int sl = 0;
            JB j1 = (JB)0;
            ZJ z1 = (ZJ)0;
            JB j2 = (JB)0;
            ZJ z2 = (ZJ)0;
            if (string.IsNullOrEmpty(v))
                return null;
            // The shape ToString writes: count, "~SL2⊙" when SL2 is set, grade and diameter, then
            // "|" (or JB_2ZJ's "/") and the second diameter, its grade only when it differs. A "-"
            // may follow the count, as in WallModifyForm's "1-C12".
            string z = "^(\\d+)(~(\\d+))?\\s*[⊙-]*\\s*(" + JB.Exp + ")(" + ZJ.Exp + ")([|/,](" + JB.Exp + ")?(" + ZJ.Exp + "))?";
            if (Regex.IsMatch(v, z))
            {
                Match m = Regex.Match(v, z);
                // j2 starts as j1, because ToString leaves out the second JB when it equals the
                // first; this lets the text round-trip.
                j1 = j2 = (JB)m.Groups[4].Value;
                z1 = (ZJ)float.Parse(m.Groups[5].Value);
                if (m.Groups[7].Value != "") j2 = (JB)m.Groups[7].Value;
                if (m.Groups[8].Value != "") z2 = (ZJ)float.Parse(m.Groups[8].Value);
                sl = Convert.ToInt16(m.Groups[1].Value);
                if (sl < 1) sl = 1;
                // The matched prefix is replaced with rv, a space by default, so the caller's v
                // loses the parsed part.
                v = new Regex(z).Replace(v, rv, 1);
                SL_2JB_2ZJ s = new SL_2JB_2ZJ(sl, j1, z1, j2, z2);
                // SL2 is set through the property after construction, so an oversized ~ number is
                // clamped to 255.
                if (m.Groups[3].Value != "")
                    s.SL2 = int.Parse(m.Groups[3].Value);
                return s;
            }
            return null;
        }

        public override string ToString()
        {
            if (!isMethod) return "";
            string s;
            s = SL.ToString();
            if (SL2 > 0)
                s += "~" + SL2.ToString() + "⊙";
            s += jB1.ToString() + zJ1.ToString();

            // The second pair is written only when zJ2 is nonzero, which matches Create leaving z2
            // at zero when no separator part follows.
            if (zJ2 != 0f)
            {
                s += "|";
                if (jB1 != jB2) s += jB2.ToString();
                s += zJ2.ToString();
            }
            return s;
        }

        public string RepString
        {
            get
            {
                if (!isMethod) return "";
                string s;
                s = SL.ToString();
                if (SL2 > 0)
                    s += "~" + SL2.ToString() + "⊙";
                s += jB1.RepString + zJ1.ToString();

                if (zJ2 != 0f)
                {
                    s += "|";
                    if (jB1 != jB2) s += jB2.RepString;
                    s += zJ2.ToString();
                }
                return s;
            }
        }



        public static implicit operator SL_2JB_2ZJ(string v)
        {
            return new SL_2JB_2ZJ(v);
        }

        public int JB1 { get { return jB1.ToByte(); } set { jB1 = (JB)value; } }
        public int JB2 { get { return jB2.ToByte(); } set { jB2 = (JB)value; } }
        public float ZJ1 { get { return (float)zJ1; } set { zJ1 = (ZJ)value; } }
        public float ZJ2 { get { return (float)zJ2; } set { zJ2 = (ZJ)value; } }
        

        public bool isMethod
        {
            get {
                if (zJ1 == 0 || SL == 0)
                    return false;
                return true;
            } 
        }

        public bool is2ZJ
        {
            get { return ZJ2 != 0; }
        }

        public JB_ZJ this[int i]
        {
            // Any index below 1 gives the first pair, and every other index gives the second.
            get { if (i < 1) return new JB_ZJ(jB1, zJ1); return new JB_ZJ(jB2, zJ2); }
        }

        public void Write(SnowFile f)
        {
            // BitConverter writes the four bytes in the machine's byte order, and Read decodes
            // them the same way.
            f.Write(BitConverter.GetBytes(sl));
            jB1.Write(f);
            zJ1.Write(f);
            jB2.Write(f);
            zJ2.Write(f);
        }

        public static SL_2JB_2ZJ Read(SnowFile f)
        {
            byte[] b = new byte[4];
            f.Read(b, 4);
            uint v = BitConverter.ToUInt32(b, 0);
            JB j1 = f.ReadObject<JB>();
            ZJ z1 = f.ReadObject<ZJ>();
            JB j2 = f.ReadObject<JB>();
            ZJ z2 = f.ReadObject<ZJ>();

            // The raw word replaces the clamped count from the constructor, so a stored SL2 and
            // even a zero count come back exactly.
            return new SL_2JB_2ZJ(1, j1, z1, j2, z2) { sl = v };
        }
    }
}
