namespace Grand
{
    /// <summary>
    /// An oriented float segment from Start to End, measured in its own frame: u along the segment
    /// from Start, v across it, positive to the left (the inside of a counter-clockwise outline).
    /// </summary>
    public struct OLine
    {
        public Pointf Start;
        public Pointf End;

        public OLine(Pointf start, Pointf end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// The point (u, v) of pt in the segment frame when it lies in the band that reaches
        /// before past Start, after past End, left to the left and right to the right; else null.
        /// A segment of zero length contains nothing.
        /// </summary>
        public Pointf? Contains(Pointf pt, int before, int after, int left, int right)
        {
            Vectorf d = End - Start;
            float len = d.Length();
            if (len == 0) return null;
            Vectorf n = d.Normal();
            Vectorf w = pt - Start;
            float u = n.X * w.X + n.Y * w.Y;
            float v = n.X * w.Y - n.Y * w.X;
            if (u < -before || u > len + after || v > left || v < -right) return null;
            return new Pointf(u, v);
        }
    }
}
