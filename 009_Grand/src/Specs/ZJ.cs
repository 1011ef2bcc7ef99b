using System;
using System.Globalization;

namespace Grand
{
    /// <summary>Bar diameter in mm (0 = none).</summary>
    public struct ZJ : IFileObject, IEquatable<ZJ>, IComparable<ZJ>
    {
        /// <summary>Regex fragment for a diameter, no groups (rebuilt from its callers: they wrap it in their own groups).</summary>
        public const string Exp = @"\d+(?:\.\d+)?";
        public static readonly ZJ Z0 = new ZJ();
        public static readonly ZJ UNKNOW = new ZJ();
        public static readonly ZJ ZJ_na = new ZJ();
        /// <summary>Diameter 16 (015 LayoutTable; the name carries the value).</summary>
        public static readonly ZJ _16 = 16;

        /// <summary>
        /// A number, integer or decimal, no groups: 015 wraps it in its own groups for diameters and counts
        /// (BeamLayer, MarkedText); rebuilt from those callers, the original is not in the repo.
        /// </summary>
        public const string Exp2 = @"\d+(?:\.\d+)?";

        // Bend deduction per diameter at 30, 45, 60, 90, 135 and 180 degrees.
        static readonly int[] BendAngles = { 0, 30, 45, 60, 90, 135, 180 };
        static readonly double[] BendFactors = { 0, 0.35, 0.5, 0.85, 2, 2.5, 3.25 };

        float value;

        ZJ(float value) { this.value = value; }

        public bool IsZero { get { return value == 0; } }
        public int ToInt32() { return (int)Math.Round(value); }
        public float ToSingle() { return value; }
        public override string ToString() { return value.ToString(CultureInfo.InvariantCulture); }
        public int CompareTo(ZJ other) { return value.CompareTo(other.value); }

        /// <summary>Length taken off per diameter for a bend of angle degrees (linear between the table's angles).</summary>
        public static double Koujian(int angle)
        {
            angle = Math.Abs(angle) % 360;
            if (angle > 180) angle = 360 - angle;
            int i = 1;
            while (BendAngles[i] < angle) i++;
            double t = (double)(angle - BendAngles[i - 1]) / (BendAngles[i] - BendAngles[i - 1]);
            return BendFactors[i - 1] + t * (BendFactors[i] - BendFactors[i - 1]);
        }

        public static implicit operator ZJ(int d) { return new ZJ(d); }
        public static implicit operator ZJ(float d) { return new ZJ(d); }
        public static implicit operator int(ZJ z) { return z.ToInt32(); }
        public static explicit operator float(ZJ z) { return z.value; }

        public static bool operator ==(ZJ a, ZJ b) { return a.value == b.value; }
        public static bool operator !=(ZJ a, ZJ b) { return a.value != b.value; }
        public static bool operator <(ZJ a, ZJ b) { return a.value < b.value; }
        public static bool operator >(ZJ a, ZJ b) { return a.value > b.value; }
        public static bool operator <=(ZJ a, ZJ b) { return a.value <= b.value; }
        public static bool operator >=(ZJ a, ZJ b) { return a.value >= b.value; }
        public bool Equals(ZJ other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is ZJ && Equals((ZJ)obj); }
        /// <summary>Tenths of a mm: the usual diameters (6 … 50) differ in the low byte, by which 011 keys its joint data ((byte) of the JB_ZJ hash).</summary>
        public override int GetHashCode() { return (int)Math.Round(value * 10); }

        public void Write(IWriteObject f) { f.WriteFloat(value); }
        public void Read(IReadObject f) { value = f.ReadFloat(); }
    }
}
