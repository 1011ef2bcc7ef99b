using System.IO;

namespace Etable
{
    /// <summary>
    /// Per-row format kept as bytes in the row's hidden cell: unzoomed height, colour, hidden,
    /// merged text rows.
    /// </summary>
    public class RowProp
    {
        const byte Version = 1;
        public int RowH;
        /// <summary>HTML colour, "" for the grid's own.</summary>
        public string Color = "";
        public bool Hide;
        public int Brackets;
        public bool Merge;
        /// <summary>2 multi-line text, 3 paragraph.</summary>
        public int Classify;
        public int FontSize;
        public int FontAlign;

        public byte[] Save()
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                w.Write(Version);
                w.Write(RowH);
                w.Write(Color ?? "");
                w.Write(Hide);
                w.Write(Brackets);
                w.Write(Merge);
                w.Write(Classify);
                w.Write(FontSize);
                w.Write(FontAlign);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Reads what <see cref="Save"/> wrote; <paramref name="row"/> (the row's number) names
        /// the row in the error when the bytes are not a row format.
        /// </summary>
        public static RowProp Read(byte[] data, object row)
        {
            try
            {
                using (BinaryReader r = new BinaryReader(new MemoryStream(data)))
                {
                    if (r.ReadByte() != Version)
                        throw new InvalidDataException();
                    RowProp p = new RowProp();
                    p.RowH = r.ReadInt32();
                    p.Color = r.ReadString();
                    p.Hide = r.ReadBoolean();
                    p.Brackets = r.ReadInt32();
                    p.Merge = r.ReadBoolean();
                    p.Classify = r.ReadInt32();
                    p.FontSize = r.ReadInt32();
                    p.FontAlign = r.ReadInt32();
                    return p;
                }
            }
            catch (EndOfStreamException)
            {
                throw new InvalidDataException("第" + row + "行的行格式数据不完整");
            }
            catch (InvalidDataException)
            {
                throw new InvalidDataException("第" + row + "行的行格式数据版本不对");
            }
        }
    }
}
