/*
 * Holds SL, one JB/ZJ pair and JJ, which it reads from text, prints back and stores in a binary
 * stream, in the same way as SL_2JB_2ZJ_JJ. Create fills the fields from regex groups 2 to 5, and
 * unlike the two-pair type it rejects any match that leaves both SL and JJ at zero. ToString and
 * RepString print nothing for such a value. Write and Read use the order SL, Jb, Zj, JJ, and the
 * two projection properties fill the missing second pair with zeros.
 */
using System;
using Grand;
using Snow;

namespace EvroZo
{
    /// <summary>
    /// Подсчет арматуры :1JRB2ZJp10
    /// </summary>
    public struct SL_JB_ZJ_JJ
    {
        /// <summary>
        /// SL and JJ are public; Jb and Zj are reached through the JB and ZJ properties.
        /// </summary>
        public uint SL;
        JB Jb;
        ZJ Zj;
        public uint JJ;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        SL_JB_ZJ_JJ(int sl, JB j1, ZJ z1, int jj)
        {
            // Private; Create and Read build values through it.
            Jb = j1;
            Zj = z1;
            SL = (uint)sl;
            JJ = (uint)jj;
        }
        //---------------------------------------------------------------------------
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SL_JB_ZJ_JJ(string v)
        {
            // Defaults kept when Create returns null; with SL and JJ both zero, such a value
            // prints as an empty string.
            Jb = 1;
            Zj = 0;
            SL = 0;
            JJ = 0;

            // Create replaces text only in this constructor's own copy of v.
            var o = Create(ref v);
            if (o != null)
            {
                Jb = o.Value.Jb;
                Zj = o.Value.Zj;
                SL = o.Value.SL;
                JJ = o.Value.JJ;
            }
        }
        //---------------------------------------------------------------------------
        public float ZJ
        {

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Read through an int conversion, so the float result is always a whole number.
                return (int)Zj;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                Zj = (ZJ)value;
            }
        }
        //---------------------------------------------------------------------------
        public JB JB
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return Jb;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                Jb = value;
            }
        }
        /// <summary>
        /// Создать
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SL_JB_ZJ_JJ? Create(ref string v, string rv = " ")
        {
            int sl = 0;
            JB jb1 = 0;
            ZJ zj1 = 0;
            int jj = 0;
            if (string.IsNullOrEmpty(v)) return null;
            // Every part after ^ is optional, so text with no usable numbers is turned away by the
            // SL and JJ check below rather than by the match.
            var pattern = @"^" + @"(\d*?(?!\d))(\d{2})"  //123 || 4203
                + @"?(?=[,\w]+|$)(?:(?=.*\d$)((?:\d{2})*)(\d+)(?=[,\w]*\D$))?"//25  ||      27
                + @"?(?=[,\w]+|$)(\d+)?";   //2

            if (System.Text.RegularExpressions.Regex.IsMatch(v, pattern))
            {
                var m = System.Text.RegularExpressions.Regex.Match(v, pattern);

                jb1 = m.Groups[2].Value;
                // Group 3 may be empty; ZJ then stays zero.
                if (m.Groups[3].Value != "")
                    zj1 = float.Parse(m.Groups[3].Value);

                // Digit runs above 32767 make Convert.ToInt16 throw OverflowException, here and
                // for group 5.
                if (m.Groups[4].Value != "")
                    sl = Convert.ToInt16(m.Groups[4].Value);

                if (m.Groups[5].Value != "")
                    jj = Convert.ToInt16(m.Groups[5].Value);
                // Returning here, before the Replace, leaves the caller's v unchanged.
                if (sl == 0 && jj == 0) return null;

                // Only the first match is replaced by rv, so a caller can go on parsing what
                // remains.
                v = new System.Text.RegularExpressions.Regex(pattern).Replace(v, rv, 1);

                return new SL_JB_ZJ_JJ(sl, jb1, zj1, jj);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Перевод в строку
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Mirrors Create's rejection: a value with neither SL nor JJ prints as "", even when
            // Jb and Zj are set.
            if (SL == 0 && JJ == 0) return "";
            // For SL 3 and JJ 10 this gives "3", then Jb and Zj as they print, then "d10".
            var s = (SL > 0 ? SL.ToString() : "") + Jb.ToString() + Zj.ToString();
            s += (JJ > 0 ? "d" + JJ.ToString() : "");
            return s;
        }
        //---------------------------------------------------------------------------
        public string RepString
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                if (SL == 0 && JJ == 0) return "";
                // Same as ToString, except that Jb is printed through its RepString.
                var s = (SL > 0 ? SL.ToString() : "") + Jb.RepString + Zj.ToString();
                s += (JJ > 0 ? "d" + JJ.ToString() : "");
                return s;
            }
        }
        //---------------------------------------------------------------------------
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static implicit operator SL_JB_ZJ_JJ(string v)
        {
            return new SL_JB_ZJ_JJ(v);
        }
        public JB_ZJ JBZJ
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return new JB_ZJ(Jb, Zj);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Write(SnowFile f)
        {
            // The uint fields are stored as int; Read takes SL, Jb, Zj, JJ back in this order, and
            // the private constructor casts the ints back to uint.
            f.WriteInt32((int)SL);
            Jb.Write(f);
            Zj.Write(f);
            f.WriteInt32((int)JJ);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SL_JB_ZJ_JJ Read(SnowFile f)
        {
            int itm_SL = f.ReadInt32();
            JB itm_Jb1 = f.ReadObject<JB>();
            ZJ itm_Zj1 = f.ReadObject<ZJ>();

            int itm_JJ = f.ReadInt32();

            return new SL_JB_ZJ_JJ(itm_SL, itm_Jb1, itm_Zj1, itm_JJ);
        }
        //---------------------------------------------------------------------------
        public SL_2JB_2ZJ SL_2JB_2ZJ
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The second pair is filled with zeros and JJ is dropped.
                return new SL_2JB_2ZJ((int)SL, Jb, Zj, 0, 0);
            }
        }

        public JB_2ZJ_JJ JB_2ZJ_JJ
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The second pair is zero and SL is dropped.
                return new JB_2ZJ_JJ(Jb, Zj, 0, 0, (int)JJ);
            }
        }
    }
}
