using System.Globalization;

namespace CADDraw.Bases
{
    /// <summary>
    /// Bar grade (级别) of a PartSpec: 0 none, 1 A, 2 B, 3 C ... (as the grade numbers stored in
    /// XData as short); read from and printed as its letter.
    /// </summary>
    public struct JointKind
    {
        readonly byte grade;

        JointKind(int grade) { this.grade = (byte)grade; }

        /// <summary>The grade of a letter ("C" is 3); text that starts with no letter A–Z is none.</summary>
        public static explicit operator JointKind(string letter)
        {
            char c = string.IsNullOrEmpty(letter) ? ' ' : char.ToUpperInvariant(letter[0]);
            return new JointKind(c >= 'A' && c <= 'Z' ? c - 'A' + 1 : 0);
        }

        public static explicit operator JointKind(int grade) => new JointKind(grade);

        public static bool operator ==(JointKind a, JointKind b) => a.grade == b.grade;
        public static bool operator !=(JointKind a, JointKind b) => a.grade != b.grade;
        public override bool Equals(object obj) => obj is JointKind k && k.grade == grade;
        public override int GetHashCode() => grade;

        /// <summary>The letter; "" for none.</summary>
        public override string ToString() => grade == 0 ? "" : ((char)('A' + grade - 1)).ToString();
    }

    /// <summary>A bar diameter in mm (0 = none); compares and computes as its number.</summary>
    public struct BarDiameter
    {
        public readonly float Value;

        BarDiameter(float value) { Value = value; }

        public static explicit operator BarDiameter(float value) => new BarDiameter(value);
        public static implicit operator float(BarDiameter d) => d.Value;

        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>One grade and diameter of a spec, printed as "C12".</summary>
    public struct TextScale
    {
        public JointKind Head;
        public BarDiameter Diameter;

        public TextScale(JointKind head, BarDiameter diameter)
        {
            Head = head;
            Diameter = diameter;
        }

        public override string ToString() => Head.ToString() + Diameter.ToString();
    }
}
