using System.Collections.Generic;
using Grand;

namespace Forming.SHX
{
    /// <summary>
    /// The text layout of the canvas, in the manner of an SHX shape font: every character has a
    /// fixed advance (a full cell for wide CJK characters, two thirds of one for the rest), and text
    /// breaks into rows at line feeds.
    /// </summary>
    public class TextType
    {
        public static TextType InsideTextType;

        /// <summary>Advance of a narrow character, as a fraction of the text height.</summary>
        public float NarrowWidth = 2f / 3f;

        public float CharWidth(char c, float size)
        {
            return c > 0xFF ? size : size * NarrowWidth;
        }

        /// <summary>The rows of text at height size, top row first; null for null or empty text.</summary>
        public WORDROW[] GetWORDS(string text, float size)
        {
            if (string.IsNullOrEmpty(text)) return null;
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            WORDROW[] rows = new WORDROW[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                float w = 0;
                foreach (char c in lines[i]) w += CharWidth(c, size);
                rows[i] = new WORDROW(lines[i], w, size);
            }
            return rows;
        }
    }

    /// <summary>One row of laid-out text: its characters, width and height.</summary>
    public class WORDROW
    {
        public readonly string Text;
        public readonly float Width;
        public readonly float Height;

        public WORDROW(string text, float width, float height) { Text = text; Width = width; Height = height; }

        /// <summary>
        /// The bounds of the row's box placed at (wx, wy) in text space and taken through m, against box:
        /// 0 outside, 1 inside, 2 crossing (as Boundf.Intersect).
        /// </summary>
        public int IntersectsWith(Boundf box, float wx, float wy, MatrixF m)
        {
            List<Pointf> q = new List<Pointf> { m * new Pointf(wx, wy), m * new Pointf(wx + Width, wy),
                m * new Pointf(wx + Width, wy + Height), m * new Pointf(wx, wy + Height) };
            return box.Intersect(new Boundf(q));
        }
    }
}
