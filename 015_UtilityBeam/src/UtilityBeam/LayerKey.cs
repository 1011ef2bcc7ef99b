/*
 * Identifies a bar by type, size and tier, with equality, hashing and text built on those fields,
 * and serializes the three fields in a fixed order. Pair drops the tier, so BeamLayer can group
 * bars that differ only in tier.
 */
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Grand;

namespace UtilityBeam
{
    public struct LayerKey : IFileObject
    {
        static internal readonly string KeyFormat = string.Format(@"({0}{1})", JB.Exp, ZJ.Exp);
        static internal Regex KeyRegex = null;

        public JB JunctionId;

        public ZJ SectionId;

        /// <summary>
        /// 0 for plain bars; BeamLayer sets 2 for bars counted by a support group.
        /// </summary>
        public byte Tier;

        public LayerKey(JB jb, ZJ zj, int t)
        {

            JunctionId = jb;
            SectionId = zj;
            Tier = (byte)t;
        }

        public LayerKey(JB_ZJ jb, int t)
        {
            JunctionId = jb.JB;
            SectionId = jb.ZJ;
            Tier = (byte)t;
        }

        /// <summary>
        /// Two keys that differ only in Tier give equal pairs.
        /// </summary>
        public JB_ZJ Pair
        {
            get
            {
                return new JB_ZJ(JunctionId, SectionId);
            }
        }

        public static bool operator ==(LayerKey j1, LayerKey j2)
        {
            return j1.JunctionId == j2.JunctionId && j1.SectionId == j2.SectionId && j1.Tier == j2.Tier;

        }

        public static bool operator !=(LayerKey j1, LayerKey j2)
        {

            return j1.JunctionId != j2.JunctionId || j1.SectionId != j2.SectionId || j1.Tier != j2.Tier;
        }

        public override bool Equals(object obj)
        {
            if (obj is LayerKey)
                return (LayerKey)obj == this;
            return false;
        }

        public override int GetHashCode()
        {
            // XOR of the same three fields that == compares, so equal keys hash alike.
            return JunctionId.GetHashCode() ^ SectionId.GetHashCode() ^ Tier.GetHashCode();
        }

        public override string ToString()
        {
            // A key whose size is zero prints as empty text.
            if (this.SectionId == (ZJ)0)
                return "";
            return JunctionId.ToString() + SectionId.ToString();
        }

        public void Write(IWriteObject f)
        {
            JunctionId.Write(f);
            SectionId.Write(f);
            f.WriteByte(Tier);
        }

        /// <summary>
        /// Reads the fields in the order Write writes them, so a change to one needs the same
        /// change to the other.
        /// </summary>
        public void Read(IReadObject f)
        {
            JunctionId = f.ReadObject<JB>();
            SectionId = f.ReadObject<ZJ>();
            Tier = f.ReadByte();
        }
       
    }
}
