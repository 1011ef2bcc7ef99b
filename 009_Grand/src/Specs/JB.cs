using System;
using System.Text.RegularExpressions;

namespace Grand
{
    /// <summary>
    /// Bar grade. Stored as a number, 0 = none; typed and saved as the letter A, B, C… (1, 2, 3…),
    /// drawn as the CAD glyph (<see cref="RepString"/>). The original glyph table is not in the
    /// repo: the common CAD grade codes %%130… are used; Φ/Ф are read as grade A.
    /// </summary>
    public struct JB : IFileObject, IEquatable<JB>
    {
        const string Letters = "ABCDEF";
        static readonly string[] Glyphs = { "%%130", "%%131", "%%132", "%%133", "%%134", "%%135" };
        static readonly Regex LetterRx = new Regex("([A-F])(?=\\d)");

        /// <summary>Regex fragment for one grade letter, no groups (rebuilt from its callers: they wrap it in their own groups).</summary>
        public const string Exp = "[A-F]";
        public static readonly JB UNKNOW = new JB();
        public static readonly JB JB_na = new JB();
        /// <summary>Grade code 18 (015 RooFingSetup's count-only SL_JB_ZJ; the name carries the value).</summary>
        public static readonly JB J_18 = 18;
        /// <summary>Stirrup presets by diameter (016 GuJinMiddle defaults): grade C at 200, like 011's C16PX200.</summary>
        public static readonly JB_ZJ_JJ[] JZJJ = PresetsByDiameter();

        static JB_ZJ_JJ[] PresetsByDiameter()
        {
            JB_ZJ_JJ[] t = new JB_ZJ_JJ[41];
            for (int d = 0; d < t.Length; d++) t[d] = new JB_ZJ_JJ(3, d, 200);
            return t;
        }

        byte grade;

        JB(byte grade) { this.grade = grade; }

        public byte ToByte() { return grade; }

        public string RepString { get { return grade > 0 && grade <= Glyphs.Length ? Glyphs[grade - 1] : ""; } }

        public override string ToString() { return grade > 0 && grade <= Letters.Length ? Letters[grade - 1].ToString() : ""; }

        /// <summary>toLetters: glyphs in typed or drawn text become grade letters; otherwise letters before a diameter become glyphs.</summary>
        public static string Replace(string text, bool toLetters = true)
        {
            if (string.IsNullOrEmpty(text)) return text;
            if (!toLetters) return LetterRx.Replace(text, m => Glyphs[Letters.IndexOf(m.Value[0])]);
            for (int i = 0; i < Glyphs.Length; i++) text = text.Replace(Glyphs[i], Letters[i].ToString());
            return text.Replace('Φ', 'A').Replace('Ф', 'A').Replace('φ', 'A');
        }

        /// <summary>
        /// Number of bars at spacing jj over a length less the edge distances; a last gap longer
        /// than ratio × jj gets one more bar.
        /// </summary>
        public static int GetSL(int length, int jj, int edge, float ratio)
        {
            int net = length - edge;
            if (jj <= 0 || net < 0) return net < 0 ? 0 : 1;
            int n = net / jj;
            if (net - n * jj > ratio * jj) n++;
            return n + 1;
        }

        public static implicit operator JB(int grade) { return new JB((byte)grade); }
        public static explicit operator int(JB jb) { return jb.grade; }

        /// <summary>A grade letter or glyph; anything else gives no grade.</summary>
        public static implicit operator JB(string text)
        {
            text = Replace((text ?? "").Trim(), true);
            int i = text.Length == 1 ? Letters.IndexOf(char.ToUpperInvariant(text[0])) : -1;
            return new JB((byte)(i + 1));
        }

        public static bool operator ==(JB a, JB b) { return a.grade == b.grade; }
        public static bool operator !=(JB a, JB b) { return a.grade != b.grade; }
        public bool Equals(JB other) { return grade == other.grade; }
        public override bool Equals(object obj) { return obj is JB && Equals((JB)obj); }
        public override int GetHashCode() { return grade; }

        public void Write(IWriteObject f) { f.WriteByte(grade); }
        public void Read(IReadObject f) { grade = f.ReadByte(); }
    }
}
