/*
 * Holds a value made of SL, two JB/ZJ pairs and JJ, which it reads from text, prints back and
 * stores in a binary stream. Create matches a regex at the start of the string, fills the fields
 * from its groups, and replaces the matched part of the caller's string with rv so a longer text
 * can be parsed piece by piece. The string constructor and the implicit conversion keep defaults
 * when Create returns null. ToString and RepString print one shared layout. Write and Read keep
 * the order SL, Jb1, Zj1, Jb2, Zj2, JJ, and the last two properties project the value onto
 * three-part types.
 */
using System;
using Grand;
using Snow;

namespace EvroZo
{
    /// <summary>
    /// As a struct, each copy carries its own fields, so setting JB1 or ZJ1 on a copy leaves the
    /// original unchanged.
    /// </summary>
    public struct SL_2JB_2ZJ_JJ
    {
        /// <summary>
        /// Плита
        /// </summary>
        public uint SL;
        //---------------------------------------------------------------------------
        /// <summary>
        /// 1-я группа арматуры
        /// </summary>
        JB Jb1;
        //---------------------------------------------------------------------------
        /// <summary>
        /// 2-я группа арматуры
        /// </summary>
        JB Jb2;
        //---------------------------------------------------------------------------
        /// <summary>
        /// 1-я группа арматуры
        /// </summary>
        ZJ Zj1;
        //---------------------------------------------------------------------------
        /// <summary>
        /// 2-я группа арматуры
        /// </summary>
        ZJ Zj2;
        //---------------------------------------------------------------------------
        /// <summary>
        /// Конструктивная арматура
        /// </summary>
        public uint JJ;
        //---------------------------------------------------------------------------
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        SL_2JB_2ZJ_JJ(int sl, JB j1, ZJ z1, JB j2, ZJ z2, int jj)
        {
            // Private, so values are built through Create, Read or the string constructor.
            Jb1 = j1;
            Jb2 = j2;
            Zj1 = z1;
            Zj2 = z2;
            SL = (uint)sl;
            JJ = (uint)jj;
        }
        //---------------------------------------------------------------------------
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SL_2JB_2ZJ_JJ(string v)
        {
            // Defaults kept when Create returns null, as for null or empty text: both JB 1, both
            // ZJ 0, SL 0, JJ 0.
            Jb1 = Jb2 = 1;
            Zj1 = Zj2 = 0;
            SL = 0;
            JJ = 0;

            // The v passed here is the constructor's own parameter, so the text Create replaces
            // never reaches the caller.
            var o = Create(ref v);
            if (o != null)
            {
                Jb1 = o.Value.Jb1;
                Jb2 = o.Value.Jb2;
                Zj1 = o.Value.Zj1;
                Zj2 = o.Value.Zj2;
                SL = o.Value.SL;
                JJ = o.Value.JJ;
            }
        }
        /// <summary>
        /// Создать
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SL_2JB_2ZJ_JJ? Create(ref string v, string rv = " ")
        {
            int sl = 0;
            JB jb1 = 0, jb2 = 0;
            ZJ zj1 = 0, zj2 = 0;
            int jj = 0;

            if (string.IsNullOrEmpty(v)) return null;

            // The regex needs at least two digits at the start, and its leading lookahead
            // (?=.*\d$) needs the text to end in a digit. The greedy (\d*) gives back digits so
            // that group 3 holds the last two digits of the first run. Trace for "12 345": group 3
            // is "12", group 4 is "3" and group 5 is "45".
            var pattern = @"((?=.*\d$))^(\d*)(\d{2})("  //12345678
                + @"?:\s*(\d*)(\d{2})"              //   .90
                + @"(?:\s*((?=.*\d$))(\d+)(?=[,\w]*\D$))?"   //1
                + @")?";

            if (System.Text.RegularExpressions.Regex.IsMatch(v, pattern))
            {
                var m = System.Text.RegularExpressions.Regex.Match(v, pattern);

                // Group 3 fills both JB values, so without group 5 the two pairs share one JB.
                jb1 = jb2 = m.Groups[3].Value;
                // float.Parse throws FormatException on an empty group, so a match whose group 4
                // holds no digits is not read.
                if (m.Groups[4].Value == "") return null;
                zj1 = float.Parse(m.Groups[4].Value);

                // In the "12 345" trace jb2 becomes "45" while jb1 stays "12".
                if (m.Groups[5].Value != "") jb2 = m.Groups[5].Value;

                if (m.Groups[6].Value != "")
                    zj2 = float.Parse(m.Groups[6].Value);

                // Group 7 is an unbounded digit run; a value above 32767 makes Convert.ToInt16
                // throw OverflowException.
                if (m.Groups[7].Value != "")
                    sl = Convert.ToInt16(m.Groups[7].Value);

                if (m.Groups[8].Value != "")
                    jj = Convert.ToInt16(m.Groups[8].Value);

                // This is reached only after the group 4 check, so rejected text is left as it
                // was. Replace with count 1 swaps only the first match for rv; in the trace, "12
                // 345" becomes " ".
                v = new System.Text.RegularExpressions.Regex(pattern).Replace(v, rv, 1);

                return new SL_2JB_2ZJ_JJ(sl, jb1, zj1, jb2, zj2, jj);
            }
            else
            {
                return null;
            }
        }
        //---------------------------------------------------------------------------
        /// <summary>
        /// Перевод в строку
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // SL is printed only when above zero, and the second pair only when Zj2 is not zero.
            // Inside the second pair Jb2 is printed only if it differs from Jb1, so a shared JB
            // appears once. JJ follows with a "d" prefix, so JJ 8 gives "d8".
            var s = (SL > 0 ? SL.ToString() : "") +
                    Jb1.ToString() + Zj1.ToString();
            if (Zj2 != 0)
            {
                s += ":";
                if (Jb1 != Jb2) s += Jb2.ToString();
                s += Zj2.ToString();
            }
            s += (JJ > 0 ? "d" + JJ.ToString() : "");
            return s;
        }
        //---------------------------------------------------------------------------
        public string RepString
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Same layout as ToString, except that the second JB is printed through its
                // RepString.
                var s = (SL > 0 ? SL.ToString() : "") +
                    Jb1.ToString() + Zj1.ToString();
                if (Zj2 != 0)
                {
                    s += ":";
                    if (Jb1 != Jb2) s += Jb2.RepString;
                    s += Zj2.ToString();
                }
                s += (JJ > 0 ? "d" + JJ.ToString() : "");
                return s;
            }
        }
        //---------------------------------------------------------------------------
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static implicit operator SL_2JB_2ZJ_JJ(string v)
        {
            // Lets text be assigned directly; text Create rejects yields the string constructor's
            // defaults.
            return new SL_2JB_2ZJ_JJ(v);
        }
        //---------------------------------------------------------------------------
        public JB_ZJ JBZJ1
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return new JB_ZJ(Jb1, Zj1);
            }
        }
        //---------------------------------------------------------------------------
        public JB_ZJ JBZJ2
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return new JB_ZJ(Jb2, Zj2);
            }
        }
        //---------------------------------------------------------------------------
        public int JB1
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Exposed as an int through ToByte; the setter converts back with an explicit JB
                // cast.
                return Jb1.ToByte();
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                Jb1 = (JB)value;
            }
        }
        //---------------------------------------------------------------------------
        public int JB2
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return Jb2.ToByte();
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                Jb2 = (JB)value;
            }
        }
        //---------------------------------------------------------------------------
        public float ZJ1
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Read through an int conversion, so the float result is always a whole number.
                return (int)Zj1;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                Zj1 = (ZJ)value;
            }
        }
        //---------------------------------------------------------------------------
        public float ZJ2
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (int)Zj2;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                Zj2 = (ZJ)value;
            }
        }
        //---------------------------------------------------------------------------
        public bool is2ZJ
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Tested through the ZJ2 property, so a Zj2 whose int conversion is 0 counts as no
                // second pair.
                return ZJ2 != 0;
            }
        }
        public JB_ZJ this[int i]
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Any index below 1, negatives included, gives the first pair; 1 and every larger
                // index give the second.
                if (i < 1) return new JB_ZJ(Jb1, Zj1);
                else return new JB_ZJ(Jb2, Zj2);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Write(SnowFile f)
        {
            // BitConverter writes SL as four bytes in the machine's byte order, and Read must take
            // the fields back in exactly this order.
            f.Write(BitConverter.GetBytes(SL));
            Jb1.Write(f);
            Zj1.Write(f);
            Jb2.Write(f);
            Zj2.Write(f);
            f.Write(BitConverter.GetBytes(JJ));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SL_2JB_2ZJ_JJ Read(SnowFile f)
        {
            var b1 = new byte[4];
            f.Read(b1, 0, 4);
            // The uint written above is read back as Int32 and cast to uint again by the private
            // constructor.
            int itm_SL = BitConverter.ToInt32(b1, 0);
            JB itm_Jb1 = f.ReadObject<JB>();
            ZJ itm_Zj1 = f.ReadObject<ZJ>();
            JB itm_Jb2 = f.ReadObject<JB>();
            ZJ itm_Zj2 = f.ReadObject<ZJ>();

            b1 = new byte[4];
            f.Read(b1, 0, 4);
            int itm_JJ = BitConverter.ToInt32(b1, 0);

            return new SL_2JB_2ZJ_JJ(itm_SL, itm_Jb1, itm_Zj1, itm_Jb2, itm_Zj2, itm_JJ);
        }
        //---------------------------------------------------------------------------
        public SL_2JB_2ZJ SL_2JB_2ZJ
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // JJ is dropped.
                return new SL_2JB_2ZJ((int)SL, Jb1, Zj1, Jb2, Zj2);
            }
        }

        public JB_2ZJ_JJ JB_2ZJ_JJ
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // SL is dropped.
                return new JB_2ZJ_JJ(Jb1, Zj1, Jb2, Zj2, (int)JJ);
            }
        }
    }

}
