using System;
using System.Text.RegularExpressions;

namespace Grand
{
    /// <summary>
    /// Beam section b×h, "300x600"; a second height for a varying section, "300x600/500"
    /// (the shape 014 prints as width + "x" + height and 015 reads as Width, Height1, Height2).
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(BeamSizeConverter))]
    public struct BeamSize : IFileObject
    {
        // Rebuilt from the callers: the original pattern is not in the repo. x, X, ×, * all separate width and height.
        static readonly Regex Rx = new Regex(@"(?<!\d)(?<W>\d+)\s*[xX×*]\s*(?<H1>\d+)(?:\s*/\s*(?<H2>\d+))?");

        /// <summary>
        /// A second size in a stirrup text, "200x500", "200x500/250", "200x500-2" (rebuilt from the group indexes
        /// 015 RooRingJinView and PingRingJinView read: 1 width, 2 height, 4 a second height, 6 a count).
        /// </summary>
        public const string Exp2 = @"(\d+)\s*[xX×*]\s*(\d+)(\s*/\s*(\d+))?(\s*-\s*(\d+))?";

        public int Width;
        public int Height1;
        /// <summary>Height at the other end of a varying section; 0 for a constant one.</summary>
        public int Height2;

        public BeamSize(int width, int height1, int height2 = 0) { Width = width; Height1 = height1; Height2 = height2; }

        /// <summary>Third value as a whole number (015 passes an angle in degrees as double for bent bars).</summary>
        public BeamSize(int width, int height1, double height2) : this(width, height1, (int)Math.Round(height2)) { }

        public int MaxHeight { get { return Math.Max(Height1, Height2); } }

        /// <summary>
        /// The first section in the text, or null; replaceIt (default true: the beam parts are peeled off a
        /// whole annotation, 015 RooBeamCalc) cuts it out of the text.
        /// </summary>
        public static BeamSize? Extract(ref string text, bool replaceIt = true)
        {
            Match m = SpecMatch.Take(ref text, Rx, replaceIt);
            if (m == null) return null;
            return new BeamSize(SpecMatch.Int(m.Groups["W"]), SpecMatch.Int(m.Groups["H1"]), SpecMatch.Int(m.Groups["H2"]));
        }

        public override string ToString()
        {
            if (Width == 0 && Height1 == 0) return "";
            return Width + "x" + Height1 + (Height2 > 0 ? "/" + Height2 : "");
        }


        public void Write(IWriteObject f) { f.WriteInt32(Width); f.WriteInt32(Height1); f.WriteInt32(Height2); }
        public void Read(IReadObject f) { Width = f.ReadInt32(); Height1 = f.ReadInt32(); Height2 = f.ReadInt32(); }
    }
}
