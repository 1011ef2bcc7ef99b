/*
 * Holds the state shared by beam annotation entities that are placed in 3D: the owner view, beam
 * type, extents, origin and a bar-flag array, with a red default colour. HasBarType maps each bar
 * type to a fixed slot in BarFlags. UpdateZRange sets the origin height from the owner's focus
 * data and widens a caller-held Z range by the offsets that subclasses return from GetMaxAndMin.
 */
using System;
using System.Drawing;
using System.Linq;
using Grand;
using Snow;

namespace UtilityBeam
{
    public abstract class BaseFocusEntity3D : Entity
    {
        internal UtilityViewBase Owner;
        internal IGarvoriaType BeamType;
        internal double[] Extents;
        internal Point3d Origin;
        internal bool[] BarFlags;
        internal bool IsReady;

        /// <summary>
        /// Reads slots 7 to 12 of BarFlags, so the array must be set and hold at least 13 entries
        /// before this is called; any other bar type gives false.
        /// </summary>
        internal bool HasBarType(BeamGangJinType barType)
        {
            switch (barType)
            {
                case BeamGangJinType.上部筋:
                    return BarFlags[7];
                case BeamGangJinType.左腰筋:
                    return BarFlags[8];
                case BeamGangJinType.下部筋:
                    return BarFlags[9];
                case BeamGangJinType.箍筋:
                    return BarFlags[10];
                case BeamGangJinType.对角斜筋:
                    return BarFlags[11];
                case BeamGangJinType.折线筋:
                    return BarFlags[12];
                default:
                    return false;
            }
        }

        public BaseFocusEntity3D()
        {
            Owner = null;
            BeamType = IGarvoriaType.未知;
            Extents = null;
            Origin = new Point3d();
            BarFlags = null;
            IsReady = false;
            Color = Color.Red;
        }

        internal void UpdateZRange(double[] zRange)
        {
            if (BeamType != IGarvoriaType.屋面折梁) //折梁标高特殊处理
            {
                // The weight is scaled by 1000, so 3.2 becomes a height of 3200.
                Origin.Z = Owner.beamFocus.Weight * 1000;
            }
            // Index 5 is added as the upper Z offset and index 2 as the lower one; a null result
            // leaves both ends at Origin.Z.
            var temp = GetMaxAndMin();
            var max = Origin.Z;
            var min = Origin.Z;
            if (temp != null)
            {
                max += temp[5];
                min += temp[2];
            }
            // zRange[0] is a running maximum and zRange[1] a running minimum. For example, with
            // Origin.Z 3000, temp[5] 200, temp[2] -500 and zRange [3000, 2800], the range becomes
            // [3200, 2500].
            zRange[0] = Math.Max(zRange[0], max);
            zRange[1] = Math.Min(zRange[1], min);
        }

        /// <summary>
        /// The base returns null, which makes UpdateZRange treat the entity as a single height.
        /// </summary>
        internal virtual double[] GetMaxAndMin()
        {
            return null;
        }
    }
}
