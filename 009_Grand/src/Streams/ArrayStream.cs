using System.IO;

namespace Grand
{
    /// <summary>
    /// A growable in-memory byte stream that can be saved to a file. Its ReadByte is the
    /// Stream one (an int, -1 at the end); <see cref="FStream"/> hides it with a byte version.
    /// </summary>
    public class ArrayStream : MemoryStream
    {
        public ArrayStream() { }

        /// <summary>Starts with a copy of bs at position 0; the stream can still grow.</summary>
        public ArrayStream(byte[] bs)
        {
            Write(bs, 0, bs.Length);
            Position = 0;
        }

        /// <summary>Writes the whole content, whatever the position, and leaves the position as it is.</summary>
        public void SaveFile(string path)
        {
            File.WriteAllBytes(path, ToArray());
        }
    }
}
