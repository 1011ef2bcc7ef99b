/*
 * Stores sizes, spacing, flags and two-point line segments for evenly spaced items, and derives
 * their count and placement from those segments. CalculateCount and BuildPlacements share one
 * per-segment counting rule: the first writes the total into Load.SL and the second returns offset
 * vectors. GetDescription builds two text lines and reports the longest segment. Read and Write
 * persist the fields in a versioned binary layout, and IsEquivalentTo compares a subset of
 * settings.
 */
using System;
using System.Collections.Generic;
using Snow;
using Grand;

namespace UtilityBeam
{
    public struct ZheRingJinStruct
    {
        internal byte Layers;
        internal Grand.SL_JB_ZJ Load;
        //上梁
        internal BeamSize TopSize;
        //下梁
        internal BeamSize BottomSize;
        internal ushort Flags;
        //销孔间距
        internal ushort Spacing;
        internal ushort ExtraSpacing;
        internal ushort Offset;
        internal ushort Pitch;
        internal bool IsFlipped;
        //位置
        internal System.Collections.Generic.List<Point2d[]> Segments;

        /// <summary>
        /// The first segment is shortened by AShortening and the last by BShortening, so a single
        /// segment gets both. Each segment then counts floor(length / Spacing) + 1, plus one more
        /// when the remainder is at least half the spacing. With Spacing 300, length 1000 gives 4
        /// (remainder 100), 1100 gives 5 (remainder 200) and 1200 gives 5.
        /// </summary>
        internal void CalculateCount(Int32 AShortening, Int32 BShortening)
        {
            Int32 z = 0;
            for (int i = 0; i < this.Segments.Count; i++)
            {
                Double tLen = (this.Segments[i][0] - this.Segments[i][1]).Length();
                if (i == 0) tLen -= AShortening;
                if (i == this.Segments.Count - 1) tLen -= BShortening;
                Double h = tLen % this.Spacing;
                Int32 number = (Int32) (tLen / this.Spacing) + 1;
                if (h >= this.Spacing * 0.5)
                    number++;
                z += number;
            }
            this.Load.SL = z;
        }

        /// <summary>
        /// Returns one list per segment of offsets from that segment's start point, using the same
        /// count rule as CalculateCount.
        /// </summary>
        internal List<List<Vector3d>> BuildPlacements(Int32 AShortening, Int32 BShortening)
        {
            var result = new List<List<Vector3d>>();
            for (int i = 0; i < this.Segments.Count; i++)
            {
                Double tLen = (this.Segments[i][0] - this.Segments[i][1]).Length();
                if (i == 0) tLen -= AShortening;
                if (i == this.Segments.Count - 1) tLen -= BShortening;
                var v0 = (this.Segments[i][1] - this.Segments[i][0]).Normal();
                Int32 number = (Int32) (tLen / this.Spacing) + 1;
                var ll = new List<Vector3d>();
                for (int j = 0; j < number; j++)
                    ll.Add((v0 * (Double) (AShortening + this.Spacing * j)).To3d());
                Double h = tLen % this.Spacing;
                if (h >= this.Spacing * 0.5)
                    ll.Add((this.Segments[i][1] - this.Segments[i][0]).To3d());
                result.Add(ll);
                AShortening = 0;
            }
            return result;
        }

        internal String[] GetDescription(Boolean includeJB, ref Point2d p0, ref Point2d p1)
        {
            String[] result = new String[2];
            result[0] = this.Load + "";
            result[1] = global::StringResources.StringTable.GetString2(37984) + this.Spacing + global::StringResources.StringTable.GetString2(37990) + this.Pitch + global::StringResources.StringTable.GetString2(37996);
            // Without includeJB and with a zero TopSize.Height2, only the load, spacing and pitch
            // text is returned, and p0 and p1 keep their values.
            if (!includeJB && this.TopSize.Height2 == 0) return result;
            result[1] += global::StringResources.StringTable.GetString2(38002) + this.TopSize.ToString();
            // The bottom size is added only when there is at least one layer and a nonzero width;
            // the layer count is added only when there is more than one layer.
            if (this.Layers > 0 && this.BottomSize.Width > 0)
            {
                result[1] += global::StringResources.StringTable.GetString2(38008) + this.BottomSize.ToString() + (this.Layers > 1 ? global::StringResources.StringTable.GetString2(38014) + this.Layers.ToString() : "");
            }
            Int32 maxIndex = 0;
            Double maxLen = Double.MinValue;
            // The strict comparison keeps the earliest segment on equal lengths, and its endpoints
            // go to p0 and p1.
            for (int i = 0; i < this.Segments.Count; i++)
            {
                Double tLen = (this.Segments[i][0] - this.Segments[i][1]).Length();
                if (tLen > maxLen)
                {
                    maxIndex = i;
                    maxLen = tLen;
                }
            }
            p0 = this.Segments[maxIndex][0];
            p1 = this.Segments[maxIndex][1];
            return result;
        }

        internal void Read(Snow.SnowFile f)
        {
            // ExtraSpacing is present from version 2 on. Offset was a bool in versions 1 and 2 and
            // a UInt16 from version 3, while version 0 leaves Offset unchanged.
            Int32 version = f.ReadByte();
            this.Load = f.ReadObject<SL_JB_ZJ>();
            this.TopSize = f.ReadObject<BeamSize>();
            this.BottomSize = f.ReadObject<BeamSize>();
            this.Layers = f.ReadByte();
            this.IsFlipped = f.ReadBool();
            this.Flags = f.ReadUInt16();
            if (version > 1)
                this.ExtraSpacing = f.ReadUInt16();
            this.Spacing = f.ReadUInt16();
            this.Pitch = f.ReadUInt16();
            if (version > 0 && version < 3)
            {
                this.Offset = (UInt16) (f.ReadBool() ? 1 : 0);
            }
            if (version > 2)
            {
                this.Offset = f.ReadUInt16();
            }
            // Points are stored flat as start/end pairs. With fewer than two points, Segments
            // keeps its previous value.
            IList<Point2d> ptList  = f.ReadPoint2dArray();
            if (ptList != null && ptList.Count > 1)
            {
                this.Segments = new List<Point2d[]>();
                for (int i = 0; i < ptList.Count; i += 2)
                    this.Segments.Add(new Point2d[] { ptList[i], ptList[i + 1] });
            }
        }

        internal void Write(Snow.SnowFile f)
        {
            List<Point2d> pts = new List<Point2d>();
            // Always writes version 3, so the field order below must match the version-3 path of
            // Read.
            f.WriteByte(3);
            this.Load.Write(f);
            this.TopSize.Write(f);
            this.BottomSize.Write(f);
            f.WriteByte(this.Layers);
            f.WriteBool(this.IsFlipped);
            f.WriteUInt16(this.Flags);
            f.WriteUInt16(this.ExtraSpacing);
            f.WriteUInt16(this.Spacing);
            f.WriteUInt16(this.Pitch);
            f.WriteUInt16(this.Offset);
            if (this.Segments != null)
                this.Segments.ForEach(F => pts.AddRange(F));
            f.WritePoint2dArray(pts);
        }

        internal Boolean IsEquivalentTo(ZheRingJinStruct z, Boolean IsTiaoKuan)
        {
            // Only this instance's sizes are checked here. A nonzero Height2 that differs from
            // Height1 makes it equivalent to nothing.
            if (this.TopSize.Height2 != 0 && this.TopSize.Height1 != this.TopSize.Height2) return false;
            if (this.BottomSize.Height2 != 0 && this.BottomSize.Height1 != this.BottomSize.Height2) return false;
            // Load.SL, the stored count, is not compared, and neither are Spacing or Segments.
            if (this.Load.JB != z.Load.JB) return false;
            if (this.Load.ZJ != z.Load.ZJ) return false;
            // IsTiaoKuan chooses what is compared: either the top size, or the bottom size
            // together with the layer count.
            if (IsTiaoKuan && this.TopSize.ToString() != z.TopSize.ToString()) return false;
            if (!IsTiaoKuan)
            {
                if (this.BottomSize.ToString() != z.BottomSize.ToString()) return false;
                if (this.Layers != z.Layers) return false;
            }
            if (this.Flags != z.Flags) return false;
            if (this.ExtraSpacing != z.ExtraSpacing) return false;
            if (this.Offset != z.Offset) return false;
            if (this.Pitch != z.Pitch) return false;
            return true;
        }
    }
}
