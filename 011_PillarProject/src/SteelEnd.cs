using System;
using System.Linq;
using Grand;
using Snow;

namespace PillarProject
{
    /// <summary>
    /// One end of a wall bar (WallIronSteel.LeftEnd/RightEnd): its legs, each a length and the
    /// angle it turns off the piece before it (radians, the sign giving the side), or, for an end
    /// without legs, how the end is made (EndType: -2 anchor base, 2 iron plate, -1 welded
    /// directly, see WallIronSteel.GetDuanBu; 0 none). An end made by the parameterless
    /// constructor has no legs (Lens and Angs null).
    /// </summary>
    class SteelEnd
    {
        internal int[] Lens;
        internal float[] Angs;
        internal int EndType;

        internal SteelEnd()
        {
        }

        internal SteelEnd(int[] lens, float[] angs)
        {
            Lens = lens;
            Angs = angs;
        }

        /// <summary>
        /// Same end type and the same legs; angles within 0.001 rad count as the same.
        /// </summary>
        internal bool IsEqual(SteelEnd end)
        {
            if (end == null || EndType != end.EndType)
                return false;
            if (Lens == null || end.Lens == null)
                return Lens == null && end.Lens == null;
            if (!Lens.SequenceEqual(end.Lens) || Angs.Length != end.Angs.Length)
                return false;
            for (int i = 0; i < Angs.Length; i++)
            {
                if (Math.Abs(Angs[i] - end.Angs[i]) > 0.001)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Layout: end type, leg count (0 when there are none), then each leg's length and angle.
        /// </summary>
        internal void WriteFile(SnowFile f)
        {
            f.WriteInt32(EndType);
            int n = Lens == null ? 0 : Lens.Length;
            f.WriteInt32(n);
            for (int i = 0; i < n; i++)
            {
                f.WriteInt32(Lens[i]);
                f.WriteFloat(Angs[i]);
            }
        }

        internal void ReadFile(SnowFile f)
        {
            EndType = f.ReadInt32();
            int n = f.ReadInt32();
            Lens = null;
            Angs = null;
            if (n > 0)
            {
                Lens = new int[n];
                Angs = new float[n];
                for (int i = 0; i < n; i++)
                {
                    Lens[i] = f.ReadInt32();
                    Angs[i] = f.ReadFloat();
                }
            }
        }

        /// <summary>
        /// Writes the end into the bar's row as its left or right end: the bends in degrees and the
        /// leg lengths, or, for an end without legs, how it is made. same false (the right end
        /// turning the other way from the left one) writes the lengths negative.
        /// </summary>
        internal void ToTable(BookOutput book, bool left, bool same)
        {
            string kind;
            int[] lens;
            if (Lens == null || Lens.Length == 0)
            {
                kind = EndTypeText();
                lens = new int[0];
            }
            else
            {
                kind = string.Join("/", Angs.Select(a => Math.Round(Math.Abs(a) * 180 / Math.PI) + "°"));
                lens = Lens.Select(l => same ? Math.Abs(l) : -Math.Abs(l)).ToArray();
            }
            if (left)
                book.SetLwg(kind, lens);
            else
                book.SetRwg(kind, lens);
        }

        string EndTypeText()
        {
            if (EndType == -2) return "锚基";
            if (EndType == 2) return "铁板";
            if (EndType == -1) return "直接焊接";
            return "";
        }
    }
}
