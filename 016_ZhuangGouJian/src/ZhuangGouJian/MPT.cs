using Grand;

namespace ZhuangGouJian
{
    /// <summary>
    /// One point of a GangJinAuto bar path. Length, when not 0, is a typed length for the segment
    /// that starts here (shown beside the drawn length); 0 means the drawn length only.
    /// A class: the bar edits Point and Length through the array, foreach and list items.
    /// </summary>
    public class MPT : IFileObject
    {
        internal Point2d Point;
        internal uint Length;

        public MPT() { }

        public MPT(Point2d p) { Point = p; }

        public void Write(IWriteObject f)
        {
            f.WriteDouble(Point.X);
            f.WriteDouble(Point.Y);
            f.WriteUInt32(Length);
        }

        public void Read(IReadObject f)
        {
            Point = new Point2d(f.ReadDouble(), f.ReadDouble());
            Length = f.ReadUInt32();
        }
    }
}
