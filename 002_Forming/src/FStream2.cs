/*
 * Binary reader and writer over an in-memory buffer for numbers, colours, points, vertices and
 * strings. Each W method writes its value's bytes at the current position, and the matching R
 * method reads the same number of bytes back. Values must therefore be read in exactly the order
 * and types in which they were written. Composite values are built from the primitives: a point is
 * two singles, a vertex is a point plus a bulge, and a vertex list is a count followed by its
 * vertices.
 */
using System;
using System.IO;
using System.Text;
using Grand;
using System.Drawing;
using System.Collections.Generic;

namespace Forming
{
    /// <summary>
    /// 数据流
    /// </summary>
    public class FStream2 : MemoryStream
    {
        public void Save(string path)
        {
        }
        public FStream2() { }
        /// <summary>
        /// Wraps the given array so its content can be read back with the R methods.
        /// </summary>
        public FStream2(byte[] bs)
            : base(bs)
        {
        }
        public void WByte(byte v) { WriteByte(v); }
        public byte RByte() { return (byte)ReadByte(); }
        public void WInt16(Int16 v)
        {
            // BitConverter uses the machine's byte order, so the stored layout follows the
            // platform that wrote it.
            byte[] bf = BitConverter.GetBytes(v);
            Write(bf, 0, 2);
        }
        public Int16 RInt16()
        {
            byte[] bf = new byte[2];
            Read(bf, 0, 2);
            return BitConverter.ToInt16(bf, 0);
        }
        public void WInt32(Int32 v)
        {
            byte[] bf = BitConverter.GetBytes(v);
            Write(bf, 0, 4);
        }
        public Int32 RInt32()
        {
            byte[] bf = new byte[4];
            Read(bf, 0, 4);
            return BitConverter.ToInt32(bf, 0);
        }
        public void WUInt32(UInt32 v)
        {
            byte[] bf = BitConverter.GetBytes(v);
            Write(bf, 0, 4);
        }
        public UInt32 RUInt32()
        {
            byte[] bf = new byte[4];
            Read(bf, 0, 4);
            return BitConverter.ToUInt32(bf, 0);
        }
        public void WSingle(Single v)
        {
            byte[] bf = BitConverter.GetBytes(v);
            Write(bf, 0, 4);
        }
        public Single RSingle()
        {
            byte[] bf = new byte[4];
            Read(bf, 0, 4);
            return BitConverter.ToSingle(bf, 0);
        }
        public void WPoint(Pointf v)
        {
            WSingle(v.X);
            WSingle(v.Y);
        }
        public Pointf RPoint()
        {
            float x = RSingle();
            float y = RSingle();
            return new Pointf(x, y);
        }
        public void WString(string t)
        {
            // Null and empty strings both become a single zero header, which RString reads back as
            // an empty string.
            if (t == null || t.Length == 0)
            {
                WInt32(0);
                return;
            }
            byte[] bf = Encoding.Default.GetBytes(t);
            // Header layout: the byte length goes in the low 24 bits, and the low nibble of the
            // first byte goes in bits 24 to 27.
            int v = (bf.Length & 0xffffff);
            int f = bf[0] & 0xf;
            v |= (f << 24);
            WInt32(v);
            // The body is shifted down by half a byte, so each written byte holds its own high
            // nibble plus the next byte's low nibble; e.g. bytes 12 34 (hex) give header
            // 0x02000002 and body 41 03.
            bf[0] >>= 0x4;
            for (int i = 0; i < bf.Length - 1; i++)
            {
                bf[i] |= (byte)((bf[i + 1] & 0xf) << 0x4);
                bf[i + 1] >>= 0x4;
            }
            Write(bf, 0, bf.Length);
        }
        public string RString()
        {
            int v = RInt32();
            if (v == 0) return "";
            // The nibble stored in the header comes back from bits 24 and up; because the length
            // is masked to 24 bits and the nibble to 4 bits, the header stays positive.
            int f = v >> 0x18;
            v &= 0xffffff;
            byte[] bf = new byte[v];
            Read(bf, 0, v);
            // Undoes the shift from the end backwards so each byte is rebuilt before its lower
            // neighbour changes; with body 41 03 and nibble 2, byte 1 becomes 34 and then byte 0
            // becomes 12.
            for (int i = v - 1; i > 0; i--)
            {
                bf[i] = (byte)(bf[i] << 0x04 | (bf[i - 1] >> 0x04));
            }
            bf[0] = (byte)(bf[0] << 0x04 | f);
            return Encoding.Default.GetString(bf, 0, v);
        }
        public void WColor(Color c) { WInt32(c.ToArgb()); }
        public Color RColor() { return Color.FromArgb(RInt32()); }
        public void WVertexF(VertexF pt)
        {
            WPoint(pt.Point);
            WSingle(pt.Bulge);
        }
        public VertexF RVertexF()
        {
            Pointf p = RPoint();
            float b = RSingle();
            return new VertexF(p, b);
        }
        public void WVertexFs(IList<VertexF> pt)
        {
            if (pt == null || pt.Count == 0)
            {
                WInt32(0);
                return;
            }
            WInt32(pt.Count);
            for (int i = 0; i < pt.Count; i++) WVertexF(pt[i]);
        }
        /// <summary>
        /// A stored count of zero, written for a null or empty list, reads back as null rather than
        /// as an empty array.
        /// </summary>
        public VertexF[] RVertexFs()
        {
            int l = RInt32();
            if (l == 0) return null;
            VertexF[] pts = new VertexF[l];
            for (int i = 0; i < l; i++)
                pts[i] = RVertexF();
            return pts;
        }
    }
}
