/*
 * Round-trips single values and a small object graph through FStream, in memory and through a
 * file. It also pins the byte layout of text and how damaged data is handled. Reads follow the
 * writes one for one and in the same order.
 */
using System.IO;
using System.Text;
using Grand;
using Xunit;

namespace Tests.Grand
{
    public class StreamTests
    {
        /// <summary>
        /// A struct works as a file object as well; ReadObject&lt;Leaf&gt; builds it while Node is
        /// being read.
        /// </summary>
        struct Leaf : IFileObject
        {
            public int Code;
            public void Read(IReadObject f) { Code = f.ReadInt32(); }
            public void Write(IWriteObject f) { f.WriteInt32(Code); }
        }

        class Node : IFileObject
        {
            public string Name;
            public Leaf Child;
            /// <summary>
            /// Reads its fields in the order Write wrote them.
            /// </summary>
            public void Read(IReadObject f) { Name = f.ReadText(Encoding.UTF8); Child = f.ReadObject<Leaf>(); }
            public void Write(IWriteObject f) { f.WriteText(Name, Encoding.UTF8); f.WriteObject(Child); }
        }

        [Fact]
        public void ObjectGraphRoundTripsThroughAFile()
        {
            string path = Path.GetTempFileName();
            FStream w = new FStream();
            w.WriteByte(7);
            w.WriteDouble(-1.25);
            w.WriteUInt16(65535);
            w.WriteText("钢筋 C12@150", Encoding.UTF8);
            w.WriteText(null, Encoding.UTF8);
            w.WritePoint3d(new Point3d(1, 2, 3));
            w.WritePointf(new Pointf(0.5f, -4f));
            w.WriteObject(new Node { Name = "KL1", Child = new Leaf { Code = 42 } });
            w.WritePoint2dArray(null);
            w.SaveFile(path);

            FStream r = FStream.OpenFile(path);
            // EqualsFile compares the opened file with the bytes that were written.
            Assert.True(r.EqualsFile(new MemoryStream(w.ToArray())));
            Assert.Equal(7, r.ReadByte());
            Assert.Equal(-1.25, r.ReadDouble());
            Assert.Equal(65535, r.ReadUInt16());
            Assert.Equal("钢筋 C12@150", r.ReadText(Encoding.UTF8));
            // A null text that was written reads back as empty.
            Assert.Equal("", r.ReadText(Encoding.UTF8));
            Point3d p = r.ReadPoint3d();
            Assert.Equal(new[] { 1.0, 2, 3 }, new[] { p.X, p.Y, p.Z });
            Pointf q = r.ReadPointf();
            Assert.Equal(new[] { 0.5f, -4f }, new[] { q.X, q.Y });
            Node n = r.ReadObject<Node>();
            Assert.Equal("KL1", n.Name);
            Assert.Equal(42, n.Child.Code);
            // A null array that was written reads back empty.
            Assert.Empty(r.ReadPoint2dArray());
            // Every byte written has been consumed.
            Assert.Equal(r.Length, r.Position);
            File.Delete(path);
            // A missing file gives null, not an exception.
            Assert.Null(FStream.OpenFile(path));
        }

        [Fact]
        public void TextKeepsFStream2Layout()
        {
            FStream f = new FStream();
            f.WriteText("\u00124", Encoding.ASCII);
            // Pins the exact bytes a short ASCII text is written as.
            Assert.Equal(new byte[] { 2, 0, 0, 2, 0x41, 0x03 }, f.ToArray());
        }

        [Fact]
        public void DamagedCountThrowsAndLongTextHeaderStopsAtTheEnd()
        {
            FStream f = new FStream();
            f.WriteInt32Array(new[] { 1, 2, 3 });
            byte[] bs = f.ToArray();
            // Makes the stored count larger than the data present. Reading then throws
            // InvalidDataException instead of returning a short array.
            bs[0] = 4;
            Assert.Throws<InvalidDataException>(() => new FStream(bs).ReadInt32Array());

            // The header of this buffer claims more text than the buffer holds, so reading stops
            // at the buffer's end.
            FStream t = new FStream(new byte[] { 0xff, 0xff, 0xff, 0x01, 0x14, 0x04 });
            Assert.Equal("AA", t.ReadText(Encoding.ASCII));
        }
    }
}
