using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace Grand
{
    /// <summary>
    /// The binary stream all parts save their models in (Forming's FStream2 layout). Numbers use
    /// BitConverter's machine byte order; a bool is one byte; points and vectors are their
    /// coordinates in X, Y[, Z] order (doubles for the 2d/3d types, floats for Pointf/Vectorf);
    /// a list is an Int32 count and the items. Like FStream2, a read past the end gives zeros,
    /// but a count that the remaining data cannot hold is damage and throws.
    /// </summary>
    public class FStream : ArrayStream, IReadObject, IWriteObject
    {
        public FStream() { }

        public FStream(byte[] bs) : base(bs) { }

        /// <summary>The whole file in memory at position 0, or null when the file does not exist.</summary>
        public static FStream OpenFile(string path)
        {
            if (!File.Exists(path)) return null;
            return new FStream(File.ReadAllBytes(path));
        }

        /// <summary>True when s holds exactly this stream's content; this stream's position is kept.</summary>
        public bool EqualsFile(Stream s)
        {
            if (s.Length != Length) return false;
            byte[] mine = GetBuffer();
            s.Position = 0;
            for (int i = 0, b; (b = s.ReadByte()) >= 0; i++)
                if (b != mine[i]) return false;
            return true;
        }

        public void Write(byte[] bs) { Write(bs, 0, bs.Length); }

        public int Read(byte[] bs, int count) { return Read(bs, 0, count); }

        /// <summary>Bytes missing at the end of the stream stay 0, as in FStream2.</summary>
        private byte[] Take(int n)
        {
            byte[] bf = new byte[n];
            Read(bf, 0, n);
            return bf;
        }

        /// <summary>Reads a list count and checks that the rest of the stream can hold it.</summary>
        private int ReadCount(int itemSize)
        {
            int n = ReadInt32();
            if (n < 0 || (long)n * itemSize > Length - Position)
                throw new InvalidDataException("Damaged count " + n + " at byte " + (Position - 4));
            return n;
        }

        private T[] ReadArray<T>(int itemSize, Func<T> read)
        {
            T[] items = new T[ReadCount(itemSize)];
            for (int i = 0; i < items.Length; i++) items[i] = read();
            return items;
        }

        /// <summary>Null and empty both write a zero count and read back as an empty array.</summary>
        private void WriteArray<T>(IList<T> items, Action<T> write)
        {
            WriteInt32(items == null ? 0 : items.Count);
            if (items != null) foreach (T v in items) write(v);
        }

        /// <summary>0 at the end of the stream, where the base ReadByte gives -1.</summary>
        public new byte ReadByte() { return Take(1)[0]; }

        public void WriteBool(bool v) { WriteByte(v ? (byte)1 : (byte)0); }
        public bool ReadBool() { return ReadByte() != 0; }

        public void WriteInt16(short v) { Write(BitConverter.GetBytes(v)); }
        public short ReadInt16() { return BitConverter.ToInt16(Take(2), 0); }
        public void WriteUInt16(ushort v) { Write(BitConverter.GetBytes(v)); }
        public ushort ReadUInt16() { return BitConverter.ToUInt16(Take(2), 0); }
        public void WriteInt32(int v) { Write(BitConverter.GetBytes(v)); }
        public int ReadInt32() { return BitConverter.ToInt32(Take(4), 0); }
        public void WriteUInt32(uint v) { Write(BitConverter.GetBytes(v)); }
        public uint ReadUInt32() { return BitConverter.ToUInt32(Take(4), 0); }
        public void WriteInt64(long v) { Write(BitConverter.GetBytes(v)); }
        public long ReadInt64() { return BitConverter.ToInt64(Take(8), 0); }
        public void WriteFloat(float v) { Write(BitConverter.GetBytes(v)); }
        public float ReadFloat() { return BitConverter.ToSingle(Take(4), 0); }
        public void WriteDouble(double v) { Write(BitConverter.GetBytes(v)); }
        public double ReadDouble() { return BitConverter.ToDouble(Take(8), 0); }

        /// <summary>ARGB packed into one Int32.</summary>
        public void WriteColor(Color c) { WriteInt32(c.ToArgb()); }
        public Color ReadColor() { return Color.FromArgb(ReadInt32()); }

        /// <summary>
        /// FStream2's text layout in the given encoding. Null and empty both write a zero header
        /// and read back as "". Otherwise the header holds the byte count in its low 24 bits and
        /// the first byte's low nibble in bits 24-27, and every byte is shifted down a nibble,
        /// taking the next byte's low nibble as its high one: bytes 12 34 (hex) write header
        /// 02000002 and body 41 03.
        /// </summary>
        public void WriteText(string text, Encoding encoding)
        {
            if (string.IsNullOrEmpty(text))
            {
                WriteInt32(0);
                return;
            }
            byte[] bf = encoding.GetBytes(text);
            if (bf.Length > 0xffffff) throw new ArgumentException("Text longer than 16 MB", "text");
            WriteInt32(bf.Length | (bf[0] & 0xf) << 24);
            bf[0] >>= 4;
            for (int i = 0; i < bf.Length - 1; i++)
            {
                bf[i] |= (byte)((bf[i + 1] & 0xf) << 4);
                bf[i + 1] >>= 4;
            }
            Write(bf);
        }

        /// <summary>
        /// Reads <see cref="WriteText"/>'s layout. A header claiming more bytes than remain (a
        /// file of another format) gives the text of the bytes that are there, so a caller
        /// comparing a file tag sees a mismatch.
        /// </summary>
        public string ReadText(Encoding encoding)
        {
            int v = ReadInt32();
            if (v == 0) return "";
            int f = (v >> 24) & 0xf;
            byte[] bf = Take((int)Math.Min(v & 0xffffff, Math.Max(0, Length - Position)));
            if (bf.Length == 0) return "";
            // Walks backwards so bf[i-1] is still in stored form when its high nibble is needed.
            for (int i = bf.Length - 1; i > 0; i--)
                bf[i] = (byte)(bf[i] << 4 | bf[i - 1] >> 4);
            bf[0] = (byte)(bf[0] << 4 | f);
            return encoding.GetString(bf);
        }

        /// <summary>Text in the machine's default (ANSI) encoding, as older files stored it.</summary>
        public string ReadText() { return ReadText(Encoding.Default); }
        /// <summary>Same bytes as WriteText(text, Encoding.Default).</summary>
        public void WriteString(string text) { WriteText(text, Encoding.Default); }
        public string ReadString() { return ReadText(Encoding.Default); }

        public void WritePoint2d(Point2d p) { WriteDouble(p.X); WriteDouble(p.Y); }
        public Point2d ReadPoint2d() { double x = ReadDouble(); return new Point2d(x, ReadDouble()); }
        public void WriteVector2d(Vector2d v) { WriteDouble(v.X); WriteDouble(v.Y); }
        public Vector2d ReadVector2d() { double x = ReadDouble(); return new Vector2d(x, ReadDouble()); }

        public void WritePoint3d(Point3d p) { WriteDouble(p.X); WriteDouble(p.Y); WriteDouble(p.Z); }
        public Point3d ReadPoint3d()
        {
            double x = ReadDouble(), y = ReadDouble();
            return new Point3d(x, y, ReadDouble());
        }
        public void WriteVector3d(Vector3d v) { WriteDouble(v.X); WriteDouble(v.Y); WriteDouble(v.Z); }
        public Vector3d ReadVector3d()
        {
            double x = ReadDouble(), y = ReadDouble();
            return new Vector3d(x, y, ReadDouble());
        }

        public void WritePointf(Pointf p) { WriteFloat(p.X); WriteFloat(p.Y); }
        public Pointf ReadPointf() { float x = ReadFloat(); return new Pointf(x, ReadFloat()); }
        public void WriteVectorf(Vectorf v) { WriteFloat(v.X); WriteFloat(v.Y); }
        public Vectorf ReadVectorf() { float x = ReadFloat(); return new Vectorf(x, ReadFloat()); }
        /// <summary>The point, then the bulge: 12 bytes.</summary>
        public void WriteVertexF(VertexF v) { WritePointf(v.Point); WriteFloat(v.Bulge); }
        public VertexF ReadVertexF() { Pointf p = ReadPointf(); return new VertexF(p, ReadFloat()); }

        public void WriteInt32Array(IList<int> items) { WriteArray(items, WriteInt32); }
        public int[] ReadInt32Array() { return ReadArray(4, ReadInt32); }
        public void WritePoint2dArray(IList<Point2d> items) { WriteArray(items, WritePoint2d); }
        public Point2d[] ReadPoint2dArray() { return ReadArray(16, ReadPoint2d); }
        public void WritePoint3dArray(IList<Point3d> items) { WriteArray(items, WritePoint3d); }
        public Point3d[] ReadPoint3dArray() { return ReadArray(24, ReadPoint3d); }
        public void WriteVector3dArray(IList<Vector3d> items) { WriteArray(items, WriteVector3d); }
        public Vector3d[] ReadVector3dArray() { return ReadArray(24, ReadVector3d); }

        /// <summary>
        /// Only the object's own Write: no type, length or null mark, so this is the same as
        /// value.Write(this) and a null object cannot be stored.
        /// </summary>
        public void WriteObject<T>(T value) where T : IFileObject { value.Write(this); }

        /// <summary>A new T filled by its Read; reads what WriteObject or T.Write stored.</summary>
        public T ReadObject<T>() where T : IFileObject, new()
        {
            T value = new T();
            value.Read(this);
            return value;
        }
    }
}
