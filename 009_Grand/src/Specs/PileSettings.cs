/*
 * Pairs a JB value with a ZJ value and borrows JB_ZJ for all parsing and text, converting each
 * way. Two values are equal only when both fields match. The value is stored as JB then ZJ.
 */
using System;

namespace Grand
{
    /// <summary>Grade and diameter of 016's hooks and sections (same text as <see cref="JB_ZJ"/>, "A8").</summary>
    public struct PileSettings : IFileObject, IEquatable<PileSettings>
    {
        /// <summary>No bar.</summary>
        public static readonly PileSettings _ = new PileSettings();

        public JB JB;
        public ZJ ZJ;

        public PileSettings(JB jb, ZJ zj) { JB = jb; ZJ = zj; }

        /// <summary>The first grade+diameter in the text, or null; replaceIt cuts it out of the text.</summary>
        public static PileSettings? Extract(ref string text, bool replaceIt = false)
        {
            JB_ZJ? v = JB_ZJ.Extract(ref text, replaceIt);
            // Null when the text holds no match.
            return v.HasValue ? new PileSettings(v.Value.JB, v.Value.ZJ) : (PileSettings?)null;
        }

        public string RepString { get { return new JB_ZJ(JB, ZJ).RepString; } }
        public override string ToString() { return new JB_ZJ(JB, ZJ).ToString(); }

        public static implicit operator PileSettings(JB_ZJ v) { return new PileSettings(v.JB, v.ZJ); }
        /// <summary>
        /// Goes through JB_ZJ's own conversion from string.
        /// </summary>
        public static implicit operator PileSettings(string text) { JB_ZJ v = text; return new PileSettings(v.JB, v.ZJ); }
        public static bool operator ==(PileSettings a, PileSettings b) { return a.JB == b.JB && a.ZJ == b.ZJ; }
        public static bool operator !=(PileSettings a, PileSettings b) { return !(a == b); }
        public bool Equals(PileSettings other) { return this == other; }
        public override bool Equals(object obj) { return obj is PileSettings && this == (PileSettings)obj; }
        /// <summary>
        /// Multiplying by 397 before the XOR keeps swapped pairs from hashing the same.
        /// </summary>
        public override int GetHashCode() { return JB.GetHashCode() * 397 ^ ZJ.GetHashCode(); }

        /// <summary>
        /// Read must follow the same order, JB first and then ZJ.
        /// </summary>
        public void Write(IWriteObject f) { JB.Write(f); ZJ.Write(f); }
        public void Read(IReadObject f) { JB.Read(f); ZJ.Read(f); }
    }
}
