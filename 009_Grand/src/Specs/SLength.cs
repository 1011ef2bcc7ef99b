/*
 * Holds a length or a range as whole millimetres. Text is read through the regex, scaled by a
 * unit, and written back as one rounded decimal. Arithmetic shifts or adds both ends, and
 * equality, hashing and storage all use Min and Max.
 */
using System;
using System.Text.RegularExpressions;

namespace Grand
{
    /// <summary>A bar length in mm, or a range Min~Max for bars of varying length ("2180~2620").</summary>
    public struct SLength : IFileObject, IEquatable<SLength>
    {
        /// <summary>
        /// A number, optionally followed by ~ or / and a second number, with spaces allowed around
        /// the separator: "2180~2620" or "2.18 / 2.62".
        /// </summary>
        static readonly Regex Rx = new Regex(@"(?<A>\d+(\.\d+)?)(\s*[~/]\s*(?<B>\d+(\.\d+)?))?");

        public static readonly SLength ZERO = new SLength();

        public int Min, Max;

        /// <summary>
        /// Puts the ends in order: new SLength(2620, 2180) is 2180~2620.
        /// </summary>
        public SLength(int min, int max) { Min = Math.Min(min, max); Max = Math.Max(min, max); }
        public SLength(int length) { Min = Max = length; }

        /// <summary>The first length or range in the text, given in units of unit mm; replaceIt cuts it out of the text.</summary>
        public static SLength? Extract(ref string text, int unit, bool replaceIt)
        {
            Match m = SpecMatch.Take(ref text, Rx, replaceIt);
            // Null when the text holds no number.
            if (m == null) return null;
            // Scales to mm and rounds to the nearest whole number (midpoints to even): with unit
            // 1000, "2.18~2.62" gives 2180~2620.
            int a = (int)Math.Round(SpecMatch.Float(m.Groups["A"]) * unit);
            return m.Groups["B"].Success ? new SLength(a, (int)Math.Round(SpecMatch.Float(m.Groups["B"]) * unit)) : new SLength(a);
        }

        /// <summary>The length in units of unit mm, a range as "min~max".</summary>
        public string ToString(int unit)
        {
            // A unit of 0 or below is treated as 1, so the division is always defined.
            unit = Math.Max(unit, 1);
            // Rounds to one decimal, so Min 2180 with unit 1000 prints "2.2" and the round trip
            // loses detail.
            string s = Math.Round((double)Min / unit, 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
            return Min == Max ? s : s + "~" + Math.Round((double)Max / unit, 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        public override string ToString() { return ToString(1); }

        public static explicit operator SLength(int length) { return new SLength(length); }
        public static explicit operator SLength(double length) { return new SLength((int)Math.Round(length)); }
        /// <summary>The shortest length.</summary>
        public static explicit operator int(SLength v) { return v.Min; }
        /// <summary>
        /// Shifts both ends, keeping the width: 2180~2620 + 100 is 2280~2720.
        /// </summary>
        public static SLength operator +(SLength a, int n) { return new SLength(a.Min + n, a.Max + n); }
        public static SLength operator -(SLength a, int n) { return new SLength(a.Min - n, a.Max - n); }
        /// <summary>
        /// Adds end to end: 1000~1200 + 500~600 is 1500~1800.
        /// </summary>
        public static SLength operator +(SLength a, SLength b) { return new SLength(a.Min + b.Min, a.Max + b.Max); }

        public static bool operator ==(SLength a, SLength b) { return a.Min == b.Min && a.Max == b.Max; }
        public static bool operator !=(SLength a, SLength b) { return !(a == b); }
        public bool Equals(SLength other) { return this == other; }
        public override bool Equals(object obj) { return obj is SLength && this == (SLength)obj; }
        public override int GetHashCode() { return Min * 397 ^ Max; }

        /// <summary>
        /// Two Int32 values, Min then Max; Read uses the same order.
        /// </summary>
        public void Write(IWriteObject f) { f.WriteInt32(Min); f.WriteInt32(Max); }
        public void Read(IReadObject f) { Min = f.ReadInt32(); Max = f.ReadInt32(); }
    }
}
