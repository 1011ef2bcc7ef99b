using System;

namespace Grand
{
    /// <summary>Grade and diameter of 006's splice and anchor rules (same text as <see cref="JB_ZJ"/>, "C12").</summary>
    public struct JoinOptions : IFileObject, IEquatable<JoinOptions>
    {
        public JB JB;
        public ZJ ZJ;

        public JoinOptions(JB jb, ZJ zj) { JB = jb; ZJ = zj; }

        /// <summary>The first grade+diameter in the text, or null; replaceIt cuts it out of the text.</summary>
        public static JoinOptions? Extract(ref string text, bool replaceIt = false)
        {
            JB_ZJ? v = JB_ZJ.Extract(ref text, replaceIt);
            return v.HasValue ? new JoinOptions(v.Value.JB, v.Value.ZJ) : (JoinOptions?)null;
        }

        public override string ToString() { return new JB_ZJ(JB, ZJ).ToString(); }

        public static implicit operator JoinOptions(JB_ZJ v) { return new JoinOptions(v.JB, v.ZJ); }
        public static implicit operator JoinOptions(string text) { JB_ZJ v = text; return new JoinOptions(v.JB, v.ZJ); }
        public static bool operator ==(JoinOptions a, JoinOptions b) { return a.JB == b.JB && a.ZJ == b.ZJ; }
        public static bool operator !=(JoinOptions a, JoinOptions b) { return !(a == b); }
        public bool Equals(JoinOptions other) { return this == other; }
        public override bool Equals(object obj) { return obj is JoinOptions && this == (JoinOptions)obj; }
        public override int GetHashCode() { return JB.GetHashCode() * 397 ^ ZJ.GetHashCode(); }

        public void Write(IWriteObject f) { JB.Write(f); ZJ.Write(f); }
        public void Read(IReadObject f) { JB.Read(f); ZJ.Read(f); }
    }
}
