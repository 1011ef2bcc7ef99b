/*
 * Stores a pair of lengths, a main value and an end value, as two uint fields. A zero second half
 * means "same as the first". Extract parses text of the form "n" or "n,…m" into the pair and
 * scales it by a unit. ToString prints it back, collapsing equal or missing halves. Addition and
 * subtraction first fill a missing half from the other half, while scaling and equality act on the
 * raw halves. Write and Read store the two halves as two UInt32 values, first half first, and both
 * sides must keep that order.
 */
namespace UtilityBeam
{
    using Grand;
    using System;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Sequential layout keeps value1 before value2 in memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SLongLength : IFileObject
    {
        /// <summary>
        /// Main value; also the only value seen by the int and double conversions.
        /// </summary>
        private uint value1;
        /// <summary>
        /// End value; 0 means none.
        /// </summary>
        private uint value2;
        /// <summary>
        /// Never assigned, so it keeps the default with both halves 0.
        /// </summary>
        public static SLongLength ZERO;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SLongLength(int v1, int v2)
        {
            this.value1 = (uint)v1;
            this.value2 = (uint)v2;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SLongLength(int v)
        {
            // A single value leaves the end half at 0, which ToString prints as just the main
            // value.
            this.value1 = (uint)v;
            this.value2 = 0;
        }
        public bool IsZero
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return ((this.value1 == 0) && (this.value2 == 0));
            }
        }
        public bool IsOne
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // True when the pair reduces to one value: the halves are equal, or either half is
                // 0. For example (5,5), (0,6) and (7,0) give true, and (5,8) gives false.
                return (!((this.value1 != this.value2) && (this.value1 != 0)) || (this.value2 == 0));
            }
        }

        //1,5 或 5
      
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SLongLength? Extract(ref string v, int unit = 0, bool del = false)
        {
            if (string.IsNullOrEmpty(v))
            {
                return null;
            }
            // Group 1 is the main number. The optional group 2 is the number after a comma, with
            // any word characters before it skipped, so "8,端部10" gives 8 and 10.
            string pattern = @"^\s*([0-9]+)\s*(?:,(?:\w*?)([0-9]+))?\s*$";
            GroupCollection gc = Grand.Text.GetGroups(ref v, pattern, del);
            if (gc == null)
            {
                return null;
            }
            double num = Grand.Text.Val(gc[1].Value);
            double num2 = Grand.Text.Val(gc[2].Value);
            // A unit of 0 leaves the numbers as typed; any other unit scales by unit*10. For
            // example "8,10" with unit 10 becomes (800,1000).
            double num3 = (unit == 0) ? 1.0 : ((double)(unit * 10));
            int v1 = (int)Math.Round((double)(num * num3));
            int v2 = (int)Math.Round((double)(num2 * num3));
            SLongLength length = new SLongLength(v1, v2);
            // A result with both halves zero counts as no value and returns null instead of a zero
            // pair.
            if (length.IsZero)
            {
                return null;
            }
            return new SLongLength?(length);
        }

        public int this[int i]
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Any index other than 0 returns the end value, not only 1.
                if (i != 0)
                {
                    return (int)this.value2;
                }
                return (int)this.value1;
            }
        }
        public int Max
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (int)Math.Max(this.value1, this.value2);
            }
        }
        public int Min
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // A missing half is ignored, so (0,6) and (6,0) both give 6 instead of 0.
                if ((this.value1 == 0) || (this.value2 == 0))
                {
                    return this.Max;
                }
                return (int)Math.Min(this.value1, this.value2);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            int num = (int)((this.value1 < 0) ? 0 : this.value1);
            int num2 = (int)((this.value2 < 0) ? 0 : this.value2);
            if ((num == 0) && (num2 == 0))
            {
                return "";
            }
            // Equal halves or no end value print as one number: (8,8) and (8,0) both print "8".
            // (8,10) prints "8,端部10".
            if ((num == num2) || (num2 == 0))
            {
                return num.ToString();
            }
            if (num == 0)
            {
                return num2.ToString();
            }
            return (num.ToString() + ",端部" + num2.ToString());
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ToString(int unit)
        {
            int num = (int)((this.value1 < 0) ? 0 : this.value1);
            int num2 = (int)((this.value2 < 0) ? 0 : this.value2);
            if ((num == 0) && (num2 == 0))
            {
                return "";
            }
            if ((num == num2) || (num2 == 0))
            {
                // Same collapsing rules as ToString(), but each number goes through
                // Text.ToUnitString and the two are joined by a plain comma.
                return Text.ToUnitString(num.ToString(), unit);
            }
            if (num == 0)
            {
                return Text.ToUnitString(num2.ToString(), unit);
            }
            return (Text.ToUnitString(num.ToString(), unit) + "," + Text.ToUnitString(num2.ToString(), unit));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static explicit operator SLongLength(int v)
        {
            return new SLongLength(v);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static explicit operator int(SLongLength v)
        {
            // Drops the end value: (8,10) converts to 8.
            return (int)v.value1;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static explicit operator SLongLength(double v)
        {
            // The double is truncated toward zero before it is stored, so 7.9 becomes 7.
            return new SLongLength((int)v);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static explicit operator double(SLongLength v)
        {
            return v.value1;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool operator ==(SLongLength j1, SLongLength j2)
        {
            // Compares the raw halves, so (5,0) and (5,5) are unequal even though both print "5".
            return ((j1.value1 == j2.value1) && (j1.value2 == j2.value2));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool operator !=(SLongLength j1, SLongLength j2)
        {
            return ((j1.value1 != j2.value1) || (j1.value2 != j2.value2));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            if (!(obj is SLongLength))
            {
                return false;
            }
            SLongLength objB = (SLongLength)obj;
            return (objB == this);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Uses the same two fields as ==, so equal values hash alike.
            return (this.value1.GetHashCode() ^ this.value2.GetHashCode());
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SLongLength operator +(SLongLength a, SLongLength b)
        {
            // Each operand's missing half is first filled from its other half. For (5,0)+(3,7)
            // this gives (5,5)+(3,7)=(8,12).
            int v = (int)((a.value1 == 0) ? a.value2 : a.value1);
            int num2 = (int)((a.value2 == 0) ? a.value1 : a.value2);
            int num3 = (int)((b.value1 == 0) ? b.value2 : b.value1);
            int num4 = (int)((b.value2 == 0) ? b.value1 : b.value2);
            v += num3;
            num2 += num4;
            // An equal result is stored with the end half at 0: (5,0)+(2,0) becomes (7,7), which
            // is then stored as (7,0).
            if (v == num2)
            {
                num2 = 0;
            }
            return new SLongLength(v, num2);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SLongLength operator -(SLongLength a, SLongLength b)
        {
            // Same fill-then-collapse steps as +: (9,0)-(3,5) gives (6,4), and (9,9)-(4,4) gives
            // (5,0).
            int v = (int)((a.value1 == 0) ? a.value2 : a.value1);
            int num2 = (int)((a.value2 == 0) ? a.value1 : a.value2);
            int num3 = (int)((b.value1 == 0) ? b.value2 : b.value1);
            int num4 = (int)((b.value2 == 0) ? b.value1 : b.value2);
            v -= num3;
            num2 -= num4;
            if (v == num2)
            {
                num2 = 0;
            }
            return new SLongLength(v, num2);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SLongLength operator +(SLongLength a, int b)
        {
            // The int goes through the explicit conversion, so it acts as (b,0) and is added to
            // both halves.
            return (a + (SLongLength)b);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SLongLength operator -(SLongLength a, int b)
        {
            return (a - (SLongLength)b);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SLongLength operator *(SLongLength a, double b)
        {
            // Scales each raw half and truncates; no filling is done, so a 0 end value stays 0:
            // (8,10)*1.5 gives (12,15).
            return new SLongLength((int)(a.value1 * b), (int)(a.value2 * b));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SLongLength operator /(SLongLength a, double b)
        {
            // Same as multiplication: each half is divided and truncated toward zero, so (9,0)/2
            // gives (4,0).
            return new SLongLength((int)(a.value1 / b), (int)(a.value2 / b));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Write(IWriteObject f)
        {
            f.WriteUInt32(value1);
            f.WriteUInt32(value2);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Read(IReadObject f)
        {
            this.value1 = f.ReadUInt32();
            this.value2 = f.ReadUInt32();
        }
    }
}
