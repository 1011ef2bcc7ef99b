/*
 * Persists a 2D point together with an unsigned length, written and read as a marker byte, the
 * point, and then the length.
 */
using Grand;
using Snow;

namespace ZhuangGouJian
{
    public class PointWithLength : IFileObject
    {

        public Point2d Point;
        public uint Length;
        public PointWithLength() { }
        public PointWithLength(Point2d pt)
        {
            Point = pt;
            Length = 0;
        }
        public void Read(IReadObject fs)
        {
            // The marker byte is read and discarded; Write always emits 0 here to keep the layout
            // aligned.
            fs.ReadByte();
            // The cast throws InvalidCastException unless the reader is a SnowFile, which supplies
            // the point method.
            SnowFile _fs = (SnowFile)fs;
            Point = _fs.ReadPoint2d();
            Length = _fs.ReadUInt32();
        }
        public void Write(IWriteObject fs)
        {
            SnowFile _fs = (SnowFile)fs;
            _fs.WriteByte(0);
            _fs.WritePoint2d(Point);
            _fs.WriteUInt32(Length);
        }
    }
}
