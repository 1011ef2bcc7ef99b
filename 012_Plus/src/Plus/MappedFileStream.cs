/*
 * Treats a named memory-mapped region as a sequential binary stream. Open or Create produces an
 * instance, and every typed method goes through Write or Read, which copy bytes at the shared
 * Position cursor and then advance it. Values are packed back to back with no tags, so a reader
 * must call the typed readers in the same order the writer used. Failures are silent: writes that
 * don't fit are dropped, and reads past the end give 0, 0.0 or an empty string.
 */
using Autodesk.AutoCAD.Geometry;
using System;
using System.IO.MemoryMappedFiles;
using System.Runtime.CompilerServices;
using System.Text;

namespace Plus
{
    public class MappedFileStream : IDisposable
    {
        /// <summary>
        /// Null until Open or Create succeeds, and null again after Dispose.
        /// </summary>
        private MemoryMappedFile _file = null;
        /// <summary>
        /// Upper bound for every bounds check. It is the length passed by the caller, not a size
        /// read from the mapping.
        /// </summary>
        private long _capacity;
        /// <summary>
        /// Byte offset of the next read or write. Callers can set it back to 0 to read from the
        /// start of what was written.
        /// </summary>
        public int Position { get; set; } = 0;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            if (_file != null)
            {
                _file.Dispose();
            }
            // Clearing the field makes later Write and Read calls no-ops instead of touching a
            // disposed mapping.
            _file = null;
            _capacity = 0;
            Position = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MappedFileStream Open(string name, long length)
        {
            // Any exception, such as there being no mapping with this name, becomes a null return,
            // so callers must check for null.
            try
            {
                var map = MemoryMappedFile.OpenExisting(name);
                var maps = new MappedFileStream
                {
                    _file = map,
                    _capacity = length
                };
                return maps;
            }
            catch
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MappedFileStream Create(string name, long length)
        {
            try
            {
                // If a mapping with this name already exists, it is opened rather than created.
                var map = MemoryMappedFile.CreateOrOpen(name, length, MemoryMappedFileAccess.ReadWrite);
                var maps = new MappedFileStream
                {
                    _file = map,
                    _capacity = length
                };
                return maps;
            }
            catch
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(byte[] buffer)
        {
            // A write that would pass the capacity is skipped entirely and Position stays where it
            // is. For example, with Position 10 and capacity 16, an 8-byte WriteDouble needs 18
            // bytes and writes nothing.
            if (_file == null || Position + buffer.Length > _capacity)
                return;

            // The view starts at Position, so offset 0 inside it is the cursor's byte.
            using (var accessor = _file.CreateViewAccessor(Position, buffer.Length))
            {
                accessor.WriteArray(0, buffer, 0, buffer.Length);
            }
            Position += buffer.Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] Read(int len)
        {
            // Returning null leaves Position unchanged, and the typed readers below turn that null
            // into a zero or empty value.
            if (_file == null || len < 1 || Position + len > _capacity)
                return null;
            var buffer = new byte[len];
            using (var accessor = _file.CreateViewAccessor(Position, len))
            {
                accessor.ReadArray(0, buffer, 0, len);
            }
            Position += len;
            return buffer;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteDouble(double value)
        {
            // BitConverter uses the platform byte order, so the reader must use the same byte
            // order as the writer.
            Write(BitConverter.GetBytes(value));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double ReadDouble()
        {
            var bytes = Read(8);
            if (bytes == null)
            {
                // A read past the end can't be told apart from a stored 0.0.
                return 0.0;
            }
            else
            {
                return BitConverter.ToDouble(bytes, 0);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteByte(byte value)
        {
            Write(new byte[] { value });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte ReadByte()
        {
            var buffer = Read(1);
            if (buffer == null)
            {
                return 0;
            }
            else
            {
                return buffer[0];
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteInt32(int value)
        {
            Write(BitConverter.GetBytes(value));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ReadInt32()
        {
            var bytes = Read(4);
            if (bytes == null)
            {
                return 0;
            }
            else
            {
                return BitConverter.ToInt32(bytes, 0);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteInt64(long value)
        {
            Write(BitConverter.GetBytes(value));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public long ReadInt64()
        {
            var bytes = Read(8);
            if (bytes == null)
            {
                return 0;
            }
            else
            {
                return BitConverter.ToInt64(bytes, 0);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteText(string s)
        {
            // Null and empty strings both write a single zero length byte and both read back as an
            // empty string.
            if (s == null || s.Length == 0)
            {
                WriteByte(0);
                return;
            }
            var count = Encoding.UTF8.GetBytes(s);
            // The length prefix is one byte, so an encoded text longer than 255 bytes is cut at a
            // character boundary to fit; the prefix always matches the bytes written.
            if (count.Length > 255)
            {
                var n = 255;
                // Example: if byte 255 is a continuation byte, n moves back to that character's
                // lead byte, and the resize drops the whole partial character.
                while (n > 0 && (count[n] & 0xC0) == 0x80)
                    n--;
                Array.Resize(ref count, n);
            }
            WriteByte((byte)count.Length);
            Write(count);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadText()
        {
            var len = ReadByte();
            // A zero prefix ends the text here without reading any further bytes.
            if (len == 0)
            {
                return "";
            }
            var bytes = Read(len);
            if (bytes == null)
            {
                return "";
            }
            else
            {
                return Encoding.UTF8.GetString(bytes, 0, len);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Point2d ReadPoint2d()
        {
            // A point is stored as two doubles, X then Y, 16 bytes in all.
            var x = ReadDouble();
            var y = ReadDouble();
            return new Point2d(x, y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WritePoint2d(Point2d pt)
        {
            WriteDouble(pt.X); WriteDouble(pt.Y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WritePoint2d(Point3d pt)
        {
            WriteDouble(pt.X); WriteDouble(pt.Y);
        }
    }
}
