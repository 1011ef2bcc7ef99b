using System.Text.RegularExpressions;

namespace Grand
{
    /// <summary>Haunch of a beam end.</summary>
    public enum BeamYeType : byte
    {
        /// <summary>No haunch.</summary>
        矩形 = 0,
        /// <summary>Vertical haunch, "Y".</summary>
        竖向加腋,
        /// <summary>Horizontal haunch, "PY".</summary>
        水平加腋
    }

    /// <summary>Haunch length × height after Y (vertical) or PY (horizontal): "Y500x250".</summary>
    public struct BeamYeSize : IFileObject
    {
        // Rebuilt from the callers (Width, Height, Type; 015 peels it before BeamSize): the original pattern is
        // not in the repo.
        static readonly Regex Rx = new Regex(@"(?<![A-Za-z])(?<P>P?)Y\s*(?<W>\d+)\s*[xX×*]\s*(?<H>\d+)");

        public int Width;
        public int Height;
        public BeamYeType Type;

        /// <summary>The first haunch in the text, or null; replaceIt (default true, as the other beam parts) cuts it out.</summary>
        public static BeamYeSize? Extract(ref string text, bool replaceIt = true)
        {
            Match m = SpecMatch.Take(ref text, Rx, replaceIt);
            if (m == null) return null;
            BeamYeSize y = new BeamYeSize();
            y.Type = m.Groups["P"].Value == "" ? BeamYeType.竖向加腋 : BeamYeType.水平加腋;
            y.Width = SpecMatch.Int(m.Groups["W"]);
            y.Height = SpecMatch.Int(m.Groups["H"]);
            return y;
        }

        public override string ToString()
        {
            if (Type == BeamYeType.矩形 || Width == 0) return "";
            return (Type == BeamYeType.水平加腋 ? "PY" : "Y") + Width + "x" + Height;
        }

        public void Write(IWriteObject f) { f.WriteByte((byte)Type); f.WriteInt32(Width); f.WriteInt32(Height); }
        public void Read(IReadObject f) { Type = (BeamYeType)f.ReadByte(); Width = f.ReadInt32(); Height = f.ReadInt32(); }
    }
}
