/*
 * Stores a line segment between two float points with a byte width, serialized as the width
 * followed by start X, Y and end X, Y. The single-point constructor makes a zero-length segment.
 * TouchesPoint tests either endpoint within a tolerance, and the == and != operators compare the
 * width and both endpoints exactly.
 */
using System;
using Grand;

namespace ZhuangGouJian
{
    public class KPoint : IFileObject
    {
        internal Grand.Pointf start;
        internal Grand.Pointf end;
        internal byte width;

        public void Read(IReadObject f)
        {
            width = f.ReadByte();
            this.start = new Grand.Pointf(f.ReadFloat(), f.ReadFloat());
            this.end = new Grand.Pointf(f.ReadFloat(), f.ReadFloat());
        }

        public void Write(IWriteObject f)
        {
            f.WriteByte(width);
            f.WriteFloat(this.start.X);
            f.WriteFloat(start.Y);
            f.WriteFloat(this.end.X);
            f.WriteFloat(this.end.Y);
        }

        public KPoint()
        {
            this.start = new Grand.Pointf();
            this.end = new Grand.Pointf();
            this.width = 0;
        }

        /// <summary>
        /// The width is cast to byte, so values above 255 wrap; for example, 300 becomes 44.
        /// </summary>
        internal KPoint(Grand.Pointf p1,int w=15)
        {
            this.start = p1;
            this.end = p1;
            width = (byte)w;
        }

        internal KPoint(Grand.Pointf p1, Grand.Pointf p2, int w)
        {
            this.start = p1;
            this.end = p2;
            width = (byte)w;
        }

        internal KPoint Copy()
        {
            return new KPoint(this.start, this.end, width);
        }

        /// <summary>
        /// Both endpoints are added to a, and a is returned so the caller can keep the widened
        /// bounds.
        /// </summary>
        internal Boundf ExpandBounds(Boundf a)
        {
            a.Add(this.start);
            a.Add(this.end);
            return a;
        }

        /// <summary>
        /// A match at start returns at once; otherwise end is tested with the same tolerance, which
        /// defaults to 5.
        /// </summary>
        internal bool TouchesPoint(Pointf a, int b = 5)
        {
            if (start.Equals(a, (double)b))
                return true;
            else
                return end.Equals(a, (double)b);
        }

        public static bool operator !=(KPoint a, KPoint b)
        {
            return !(a.width == b.width && a.start == b.start && a.end == b.end);
        }

        /// <summary>
        /// Defined as the negation of !=, so the two operators always agree.
        /// </summary>
        public static bool operator ==(KPoint a, KPoint b)
        {
            return !(a != b);
        }
    }
}
