using System.IO;
using Snow;

namespace EvroZo
{
    /// <summary>
    /// One part of a section (CrossObject.Data). Its record is the type code (Int32), the byte count of the part's own
    /// record (Int32), then that record as the part's WriteFiele2 writes it and its SnowFile constructor reads it back.
    /// Codes: 1 CrossSteel, 2 CrossSteelPoint, 3 CrossFrame. The byte count keeps a reader in place past a part whose
    /// code it does not know; such a part keeps its bytes and is written back unchanged.
    /// </summary>
    public class CrossType
    {
        /// <summary>Type code of the part.</summary>
        public int Name;

        byte[] data;

        public CrossType(SnowFile f)
        {
            Name = f.ReadInt32();
            int n = f.ReadInt32();
            if (n < 0 || n > f.Length - f.Position)
            {
                throw new IOException("IsCanRead");
            }
            data = new byte[n];
            f.Read(data, n);
        }

        public void WriteFiele(SnowFile f)
        {
            f.WriteInt32(Name);
            f.WriteInt32(data.Length);
            f.Write(data);
        }

        /// <summary>A new entity made from the part's record; null for a code this version does not know.</summary>
        public Entity GetEntity()
        {
            SnowFile f = new SnowFile(data);
            switch (Name)
            {
                case 1: return new CrossSteel(f);
                case 2: return new CrossSteelPoint(f);
                case 3: return new CrossFrame(f);
                default: return null;
            }
        }
    }
}
