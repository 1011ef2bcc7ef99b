using System;
using System.Text.RegularExpressions;

namespace Grand
{
    /// <summary>
    /// Pier stirrups: a <see cref="JB_2ZJ_2JJ"/> whose dense spacing JJ1 holds at the bottom and top
    /// and sparse spacing JJ2 in the middle, plus Seat (0 = no seat), written "(n)" after the spec:
    /// "C8@100/200(2)".
    /// </summary>
    public struct JB_2ZJ_2JJ_BTE : IFileObject, IEquatable<JB_2ZJ_2JJ_BTE>
    {
        // Rebuilt from the callers (Seat compared with 0; the base spec followed by its JJString()): the original
        // pattern is not in the repo.
        static readonly Regex Rx = new Regex(JB_2ZJ_2JJ.Rx + "(\\((?<Seat>\\d+)\\))?");

        /// <summary>The stirrups of 010's two built-in column templates (square "无", round "圆"); chosen values.</summary>
        public static readonly JB_2ZJ_2JJ_BTE J = "C8@100/200";
        public static readonly JB_2ZJ_2JJ_BTE B = "C10@100/200";

        public JB JB;
        public ZJ ZJ1, ZJ2;
        public int JJ1, JJ2;
        public int Seat;

        public JB_2ZJ_2JJ_BTE(JB_2ZJ_2JJ v, int seat) { JB = v.JB; ZJ1 = v.ZJ1; ZJ2 = v.ZJ2; JJ1 = v.JJ1; JJ2 = v.JJ2; Seat = seat; }

        /// <summary>The bytes of <see cref="GetBytes"/>.</summary>
        public JB_2ZJ_2JJ_BTE(byte[] b) : this(new JB_2ZJ_2JJ(b), b[0] >> 4) { JB = b[0] & 0x0F; }

        /// <summary>The first pier stirrup spec in the text, or null; replaceIt cuts it out of the text.</summary>
        public static JB_2ZJ_2JJ_BTE? Extract(ref string text, bool replaceIt = false)
        {
            Match m = SpecMatch.Take(ref text, Rx, replaceIt);
            if (m == null) return null;
            return new JB_2ZJ_2JJ_BTE(JB_2ZJ_2JJ.From(m), SpecMatch.Int(m.Groups["Seat"]));
        }

        JB_2ZJ_JJ Part(int jj) { return new JB_2ZJ_JJ(JB, ZJ1, JB, ZJ2, jj); }

        public JB_2ZJ_JJ Bottom { get { return Part(JJ1); } }
        public JB_2ZJ_JJ Middle { get { return Part(JJ2 != 0 ? JJ2 : JJ1); } }
        public JB_2ZJ_JJ Top { get { return Part(JJ1); } }

        string SeatString { get { return Seat == 0 ? "" : "(" + Seat + ")"; } }
        public string JJString() { return ((JB_2ZJ_2JJ)this).JJString(); }
        public string JBZJString(bool rep) { return ((JB_2ZJ_2JJ)this).JBZJString(rep); }
        public string RepString { get { return ((JB_2ZJ_2JJ)this).RepString + SeatString; } }
        public override string ToString() { return ((JB_2ZJ_2JJ)this).ToString() + SeatString; }

        /// <summary>
        /// The 5 bytes of <see cref="JB_2ZJ_2JJ.GetBytes"/> (010 Shape.Read takes exactly 5), with Seat in the
        /// high half of the grade byte: grades and seats 0–15.
        /// </summary>
        public byte[] GetBytes()
        {
            byte[] b = ((JB_2ZJ_2JJ)this).GetBytes();
            b[0] = (byte)(b[0] & 0x0F | Seat << 4);
            return b;
        }

        public static implicit operator JB_2ZJ_2JJ_BTE(string text)
        {
            JB_2ZJ_2JJ_BTE? v = Extract(ref text, false);
            return v.HasValue ? v.Value : default(JB_2ZJ_2JJ_BTE);
        }
        public static implicit operator JB_2ZJ_2JJ(JB_2ZJ_2JJ_BTE v) { return new JB_2ZJ_2JJ(v.JB, v.ZJ1, v.ZJ2, v.JJ1, v.JJ2); }
        public static explicit operator JB_2ZJ_2JJ_BTE(JB_2ZJ_2JJ v) { return new JB_2ZJ_2JJ_BTE(v, 0); }

        public static bool operator ==(JB_2ZJ_2JJ_BTE a, JB_2ZJ_2JJ_BTE b) { return (JB_2ZJ_2JJ)a == (JB_2ZJ_2JJ)b && a.Seat == b.Seat; }
        public static bool operator !=(JB_2ZJ_2JJ_BTE a, JB_2ZJ_2JJ_BTE b) { return !(a == b); }
        public bool Equals(JB_2ZJ_2JJ_BTE other) { return this == other; }
        public override bool Equals(object obj) { return obj is JB_2ZJ_2JJ_BTE && this == (JB_2ZJ_2JJ_BTE)obj; }
        public override int GetHashCode() { return ((JB_2ZJ_2JJ)this).GetHashCode() * 397 ^ Seat; }

        public void Write(IWriteObject f) { ((JB_2ZJ_2JJ)this).Write(f); f.WriteInt32(Seat); }
        public void Read(IReadObject f)
        {
            JB_2ZJ_2JJ v = new JB_2ZJ_2JJ();
            v.Read(f);
            this = new JB_2ZJ_2JJ_BTE(v, f.ReadInt32());
        }
    }
}
