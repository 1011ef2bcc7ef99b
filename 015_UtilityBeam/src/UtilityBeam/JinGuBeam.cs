/*
 * Computes and keeps the positions of evenly spaced items along a span in which some stretches are
 * laid out at a denser step. RingJinStruct holds one layout's spec, outer and inner sizes, spacing
 * and leg counts. LayoutForward and LayoutBackward walk a range at Spacing and ask
 * RingJinDaJieArray.GetZones for the clipped denser zones that override the step; each stores its
 * result in Positions and, when asked, in Spec.SL. RingJinDaJieArray is a list of such zones: it
 * is built from {start, end, spacing} triples, merges overlaps and draws each zone as a line. Both
 * structs and the array read and write themselves field by field, so each Read must consume
 * exactly what its matching Write emits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;

namespace UtilityBeam
{
    /// <summary>
    /// Because this is a struct, a layout call on a copy updates only that copy's Positions and
    /// Spec.SL, although copies share the Positions list reference until a layout replaces it.
    /// </summary>
    public struct RingJinStruct
    {
        internal byte InnerCount;
        internal ushort OuterPrefix;
        internal ushort InnerPrefix;
        internal byte ExtraFlag;
        internal byte SingleLegCount;
        
        internal Grand.SL_JB_ZJ Spec;
        internal Grand.BeamSize OuterSize;
        internal Grand.BeamSize InnerSize;
        internal uint Length;
        internal ushort SingleLegLength;
        internal ushort AuxLength;
        internal ushort Spacing;
        internal ushort LegCount;
        internal bool Locked;

        /// <summary>
        /// Copy of the list from the last LayoutForward or LayoutBackward call, and not part of the
        /// stored data.
        /// </summary>
        internal List<int> Positions;

        /// <summary>
        /// Walks from start toward end in steps of Spacing, adding each position. When a step
        /// passes the start of a denser zone, the walk switches to that zone's spacing until it
        /// leaves the zone, then resumes. endMode sets how the end is handled: 2 always appends
        /// end, 1 keeps a position that overshoots end by up to Spacing - Spacing/2, and other
        /// values drop the overshoot. The walk's final position comes back through lastPosition.
        /// When sx and ex are given, they are changed in place.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal  List<int> LayoutForward(int start  ,int end , RingJinDaJieArray denseZones ,
            List<int> sx , List<int> ex , bool setCount,int endMode, ref int lastPosition )
        {
            // Only zones denser than Spacing that still span at least one of their own steps after
            // clipping to [start, end] are used, sorted by Start; null means a plain even walk.
            List<RingJinDaJie> zones = (denseZones == null || denseZones.Count == 0 ? null : denseZones.GetZones(start,end,Spacing));
            List<int> result=new List<int>();

            while (true)
            {
                result.Add(start);
                start += Spacing;
                // Example: Spacing 200, a step from 900 to 1100 and a zone at 1000 with spacing
                // 100: the overshoot of 100 exceeds 50, so the walk snaps back to 1000. An
                // overshoot of up to half the zone spacing is kept as the first zone position.
                if (zones != null && start > zones[0].Start)
                {
                    if (start - zones[0].Start > zones[0].Spacing / 2) start = zones[0].Start;
                    while (true)
                    {
                        result.Add(start);
                        start += zones[0].Spacing;
                        // On leaving the zone, a step that passes the zone end by less than half
                        // the zone spacing is undone; otherwise that step is added as a position.
                        if (start > zones[0].Start + zones[0].Length)
                        {
                            if (start - (zones[0].Start+zones[0].Length) < zones[0].Spacing / 2) start -= zones[0].Spacing;
                            else result.Add(start);
                            break;
                        }
                    }
                    // Each zone is consumed once, so the next test looks at the following zone in
                    // Start order.
                    zones.RemoveAt(0);
                    if (zones.Count == 0) zones = null;
                }
                if (start >= end)
                {
                    // Example, endMode 1, Spacing 200, end 1000: start 1080 gives 1000 - 1080 +
                    // 200 = 120 >= 100, so 1080 is kept. Start 1150 gives 50, so the walk steps
                    // back to 950 without adding it.
                    if (endMode == 2) result.Add(end);
                    else
                        if ( ( endMode == 1 && start == end) || ( end - start + (endMode == 1 ? Spacing : 0) >= Spacing / 2))
                            result.Add(start);
                        else start -= Spacing ; 
                    break;
                }
                // A position landing less than half a Spacing short of end is replaced by end
                // itself. Example: Spacing 200, end 1000, start 850 gives 850 + 100 > 1000, so
                // 1000 is added and the walk stops.
                if (start + Spacing / 2 > end)
                {
                    start = end;
                    result.Add(end);
                    break;
                }
            }
            // Taken before sx and ex are joined in, so it is the walk's own final position.
            lastPosition = start;

            // The last element of sx is dropped and the walk positions are appended to sx itself,
            // so the caller's list grows and is returned.
            if (sx != null && sx.Count > 0)
            {
                sx.RemoveAt(sx.Count - 1);
                sx.AddRange(result);
                result = sx;
            }
            if (ex != null && ex.Count > 0)
            { 
                // Outside endMode 2, only the ex positions between the final walk position and end
                // are appended. In endMode 2, the first ex element is removed from the caller's
                // list and the rest are appended unchanged.
                if (endMode != 2)
                {
                    foreach (int pos in ex)
                    {
                        if (pos >= start && pos <= end)
                        {
                            result.Add(pos);
                        }
                    }
                }
                else
                {
                    ex.RemoveAt(0);
                    result.AddRange(ex);
                }
            }

            // Positions gets its own copy, so later edits to the returned list, which may be the
            // caller's sx, do not reach it. With setCount, Spec.SL counts the sx and ex entries
            // too.
            Positions = result.ToList();
            if (setCount) Spec.SL = result.Count;
            
            return result;
        }

        /// <summary>
        /// Mirrors LayoutForward but walks down from end toward start, with the zones reversed so
        /// that the highest zone is met first. There is no endMode: a position at or below start is
        /// kept when it lies within Spacing - Spacing/2 of start; otherwise the walk steps back up.
        /// The list is reversed into ascending order before exs is appended.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal List<int> LayoutBackward(int start, int end, RingJinDaJieArray denseZones,  bool setCount,
               List<int> exs, ref int firstPosition)
        {
            List<RingJinDaJie> zones = (denseZones == null || denseZones.Count == 0 ? null : denseZones.GetZones(start, end, Spacing));
            
            if (zones != null && zones.Count > 1) zones.Reverse();

            List<int> result = new List<int>();

            while (true)
            {
                result.Add(end);
                end -= Spacing;

                // Example: a zone at 1000 with length 800 and spacing 100 ends at 1800. A step
                // from 1900 to 1700 undershoots it by 100 > 50, so the walk snaps up to 1800 and
                // then steps down by 100 inside the zone.
                if (zones != null && end < zones[0].Start + zones[0].Length)
                {
                    if (zones[0].Start + zones[0].Length - end  > zones[0].Spacing / 2)
                        end = zones[0].Start + zones[0].Length;
                    while (true)
                    {
                        result.Add(end);
                        end -= zones[0].Spacing;
                        
                        // A step that falls below the zone start by less than half the zone
                        // spacing is undone; otherwise it is added.
                        if (end < zones[0].Start)
                        {
                            if (zones[0].Start - end  < zones[0].Spacing / 2) end += zones[0].Spacing;
                            else result.Add(end);
                            break;
                        }
                    }
                        zones.RemoveAt(0);
                    if (zones.Count == 0) zones = null;

                }

                if (start >= end)
                {
                    if (start == end || end - start + Spacing >= Spacing / 2) 
                        result.Add(end);
                    else end += Spacing;

                    break;
                }
            }
            // Read before the reverse, so it holds the lowest position of the walk.
            firstPosition = result.Last();

            result.Reverse();
            // A non-null exs must hold at least one element, because its first element is removed
            // before the rest is appended; the caller's list is changed.
            if (exs != null)
            {
                exs.RemoveAt(0);
                result.AddRange(exs);
            }
            if (setCount) Spec.SL = result.Count;
            Positions = result.ToList();
            return result;
        }
        
        /// <summary>
        /// Builds two display lines: labels[0] is the spec text and labels[1] joins the spacing and
        /// leg count with table strings. Sizes are appended only when full is set or
        /// OuterSize.Height2 is nonzero. OuterPrefix is shown only when positive. The inner size
        /// needs InnerCount &gt; 0 and a positive InnerSize.Width, and its count is shown only
        /// above 1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string [] GetLabels(bool full)
        { String[] labels = new string[] { "", "" };
            labels[0] = Spec.ToString() ?? "";
            labels[1] = StringResources.StringTable.GetString2(52012) + Spacing.ToString() + StringResources.StringTable.GetString2(52018) + LegCount.ToString() + StringResources.StringTable.GetString2(52024);
            if (!full && OuterSize.Height2 == 0) return labels;
            labels[1] += StringResources.StringTable.GetString2(52030) + (OuterPrefix > 0 ? OuterPrefix.ToString() + StringResources.StringTable.GetString2(52036) : "") + OuterSize.ToString();
            
            if(InnerCount > 0 && InnerSize.Width > 0 )
                labels[1] += StringResources.StringTable.GetString2(52042) + (InnerPrefix > 0 ? InnerPrefix.ToString() + StringResources.StringTable.GetString2(52048) : "") + InnerSize.ToString()
                    + (InnerCount > 1 ? StringResources.StringTable.GetString2(52054) + InnerCount.ToString() : "");

            return labels ; 
        }

        /// <summary>
        /// Formats the inner size the way GetLabels does, but with its own table strings; it
        /// returns null when there is no inner part, so callers must check for null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string GetInnerLabel()
        {
            if (InnerCount > 0 && InnerSize.Width > 0)
                return (InnerPrefix > 0 ? InnerPrefix.ToString() + StringResources.StringTable.GetString2(52060) : "") + InnerSize.ToString()
                    + (InnerCount > 1 ? StringResources.StringTable.GetString2(52066) + InnerCount.ToString() : "");
            return null;
        }


        /// <summary>
        /// Reads fields in the order Write emits them, gated by the leading version byte. Version 0
        /// stops after LegCount. AuxLength exists only above version 2, the prefixes from version 1
        /// and ExtraFlag from version 2. SingleLegCount is stored as a bool in versions 2 and 3 and
        /// as a byte from version 4. Fields that a version lacks keep their previous values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Read(SnowFile  sf)
        {
            int version = sf.ReadByte();
            Spec = sf.ReadObject<SL_JB_ZJ>();
            OuterSize = sf.ReadObject<BeamSize>();
            InnerSize = sf.ReadObject<BeamSize>();

            InnerCount = sf.ReadByte();
            Locked = sf.ReadBool();
            Length = sf.ReadUInt32();
            SingleLegLength = sf.ReadUInt16();
            if (version > 2) AuxLength = sf.ReadUInt16();
            Spacing = sf.ReadUInt16();
            LegCount = sf.ReadUInt16();
            if (version == 0) return;
            OuterPrefix = sf.ReadUInt16();
            InnerPrefix = sf.ReadUInt16();

            if (version > 1)
            {
                ExtraFlag = sf.ReadByte();
                if (version < 4)
                {
                    SingleLegCount = (byte)(sf.ReadBool() ? 1 : 0);
                }
                else if (version > 3)
                {
                    SingleLegCount = sf.ReadByte();
                }
            }
            
        }

        /// <summary>
        /// Always writes version 4, so every field is emitted and Read follows its version 4 path.
        /// A new field needs a new version number and a matching branch in Read.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Write(SnowFile sf)
        {
            sf.WriteByte(04);
            Spec.Write(sf);
            OuterSize.Write(sf);
            InnerSize.Write(sf);

            sf.WriteByte(InnerCount);
            sf.WriteBool(Locked);
            sf.WriteUInt32(Length);
            sf.WriteUInt16(SingleLegLength);
            sf.WriteUInt16(AuxLength);
            sf.WriteUInt16(Spacing);
            sf.WriteUInt16(LegCount);

            sf.WriteUInt16(OuterPrefix);
            sf.WriteUInt16(InnerPrefix);
            sf.WriteByte(ExtraFlag);
            sf.WriteByte(SingleLegCount);
        }

        /// <summary>
        /// Decides whether this layout and other can be combined on the outer side (outer true) or
        /// the inner side. It refuses when this OuterSize has a nonzero Height2 that differs from
        /// Height1, when the compared side of this carries a prefix, or when other's inner heights
        /// differ in the same way. It also refuses when Spec.JB, Spec.ZJ, the compared size,
        /// SingleLegLength, AuxLength, LegCount or SingleLegCount differ. Spacing, Length and
        /// Locked are not compared.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool CanMerge( RingJinStruct other, bool outer)
        {
            if (OuterSize.Height2 != 0 && OuterSize.Height1 != OuterSize.Height2) return false;
            if (outer && OuterPrefix > 0) return false;

            if (other.InnerSize.Height2 != 0 && other.InnerSize.Height1 != other.InnerSize.Height2) return false;
            if (!outer && other.InnerSize.Height2 != 0 && other.InnerCount != InnerCount) return false;
            if (!outer && InnerPrefix > 0) return false;


            if (Spec.JB != other.Spec.JB || Spec.ZJ != other.Spec.ZJ) return false;

            // Sizes are compared by their ToString text, so two sizes that format the same count
            // as equal.
            if (outer && OuterSize.ToString() != other.OuterSize.ToString()) return false;
            if (!outer)
            {
                if (InnerSize.ToString() != other.InnerSize.ToString()) return false;
                if (InnerCount != other.InnerCount) return false;
            }

            if (SingleLegLength != other.SingleLegLength) return false;
            if (AuxLength != other.AuxLength) return false;
            if (LegCount != other.LegCount) return false;
            if (SingleLegCount != other.SingleLegCount) return false;
                
            return true;


        }

        /// <summary>
        /// Converts a BeamRingStruct into this layout form; Positions stays null until a layout
        /// call fills it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static RingJinStruct  FromBeamRing(BeamRingStruct  ring)
        {
            RingJinStruct result = new RingJinStruct();
            result.Spec = ring.Spec;
            if (ring.IsWide())
            {
                // For a wide ring, the width above VerClass.EntityLimit becomes OuterPrefix, and
                // the outer width is taken from Height2, or from Height1 when Height2 is 0.
                result.OuterPrefix = (ushort)(ring.wJieMian.Width - VerClass.EntityLimit);
                result.OuterSize.Width = (ring.wJieMian.Height2 == 0 ? ring.wJieMian.Height1 : ring.wJieMian.Height2);
                result.OuterSize.Height1 = ring.wJieMian.Height1;
            }
            else
            {
                result.OuterSize = ring.wJieMian;
            }
            result.InnerSize = ring.nJieMian;
            result.Length = (uint)ring.len;
            // With GJ_UseZhi set and more than two legs, the legs beyond two count as single legs
            // and no inner part is kept; for example, Value 5 gives SingleLegCount 3 and
            // InnerCount 0. Otherwise danzhi_num maps to 0 or 1 and neigu_num gives InnerCount.
            if (BeamSettings.GeometryHelpers.Setup.GJ_UseZhi && ring.Value > 2)
            {
                result.SingleLegCount = (byte)(ring.Value - 2);
                result.InnerCount = 0;
            }
            else
            {
                result.SingleLegCount = (byte)(ring.danzhi_num ? 1 : 0);
                result.InnerCount = (byte)ring.neigu_num;
            }
            result.SingleLegLength = (ushort)ring.danzhi_len;
            result.Spacing = (ushort)ring.Spacing;
            result.LegCount = (ushort)ring.Value;
            result.Locked = false;
            return result;
        }
    }
    /// <summary>
    /// List of denser zones, where each zone covers Start to Start + Length at its own Spacing.
    /// </summary>
    public class RingJinDaJieArray : List<RingJinDaJie>, IFileObject
    {
        /// <summary>
        /// Each array is read as {start, end, spacing}; for example, {1000, 1800, 100} gives Start
        /// 1000, Length 800 and Spacing 100. Null or empty input returns null, and the layout
        /// methods treat null the same as an empty array.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static RingJinDaJieArray FromData(List<int[]> data)
        {
            if (data == null || data.Count == 0) return null;
            RingJinDaJieArray result=new RingJinDaJieArray();
            foreach (int[] num in data)
            {
                result.Add(new RingJinDaJie() { Start = num[0], Length = (ushort)(num[1] - num[0]), Spacing = (ushort)num[2] });
            }
            return result;
        }

        /// <summary>
        /// Sorts the zones by Start, then folds each pair of overlapping or touching neighbours
        /// into one zone spanning both, keeping the earlier zone's Spacing. Example: 0 to 500 and
        /// 400 to 900 become Start 0, Length 900.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void MergeOverlaps()
        {
            Sort((a, b) => a.Start.CompareTo(b.Start));

            for (int i = 0; i < Count - 1; i++)
            {
                RingJinDaJie current = this[i];
                RingJinDaJie next = this[i + 1];

                int currentStart = current.Start;
                int currentEnd = currentStart + current.Length;

                int nextStart = next.Start;
                int nextEnd = nextStart + next.Length;

                int maxStart = Math.Max(currentStart, nextStart);
                int minEnd = Math.Min(currentEnd, nextEnd);

                if (maxStart <= minEnd)
                {
                    current.Start = Math.Min(currentStart, nextStart);
                    current.Length = (ushort)(Math.Max(currentEnd, nextEnd) - current.Start);
                    this[i + 1] = current;
                    // The merged zone sits at i + 1, so removing i and stepping back keeps the
                    // index on it, and it is then checked against the following zone as well.
                    RemoveAt(i--);
                }
            }
        }

        /// <summary>
        /// Draws every zone as a two-point line at origin.Y passed through RoundToTenth, all in one
        /// colour set before the loop.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Draw(Geometry geometry, Point2d origin, LinkedListNode<RingJinStruct> Node)
        {
            if (Count == 0) return;
            geometry.SetColor(VerClass.TealDiagonalLine);
            for (int i = 0; i < Count; i++) geometry.DrawPolyline(this[i].GetLine(BeamSettings.GeometryHelpers.RoundToTenth(origin.Y)), VerClass.LabelSpacing, false);
        }

        /// <summary>
        /// Keeps only zones denser than maxSpacing, clipped to [start, end], and drops any that
        /// become too short. It returns them sorted by Start, or null when none remain, and the
        /// layout loops rely on null to skip zone handling.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal List<RingJinDaJie> GetZones(int start, int end,int maxSpacing)
        {
            RingJinDaJieArray result = new RingJinDaJieArray();

            foreach (RingJinDaJie zone in this)
            {
                if (zone.Spacing >= maxSpacing) continue; 
                RingJinDaJie? clipped = zone.Clip(start, end);
                if (clipped == null) continue;
                result.Add(clipped.Value);
            }
            return result.Count == 0 ? null : result.OrderBy(z => z.Start).ToList();
        }
        /// <summary>
        /// Writes a format byte 0, then the count as UInt16, then each zone; Read skips that byte
        /// and expects the same order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Write(IWriteObject f)
        {
            f.WriteByte(0);
            f.WriteUInt16((ushort)Count);
            for (int i = 0; i < Count; i++) this[i].Write(f);
        }

        /// <summary>
        /// Zones are appended to any already in the list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Read(IReadObject f)
        {
            byte b = f.ReadByte();

            ushort count = f.ReadUInt16();
            while (count > 0)
            {
                Add(f.ReadObject<RingJinDaJie>());
                count--;
            }
        }
    }
    
    public struct RingJinDaJie:IFileObject
    {
        internal int Start;
        internal ushort Length ;
        internal ushort Spacing;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Point2d[] GetLine(int y)
        {
            Point2d[] points ={
                                new Point2d(Start, y),
                                new Point2d(Start + Length , y) };

            return points;

        }

        /// <summary>
        /// Intersects the zone with [start, end] and returns null unless at least one Spacing fits
        /// in what remains. Example: a zone at 1000 with length 800 and spacing 100, clipped to
        /// [1500, 3000], gives 1500 to 1800 with length 300. Clipped from 1750, it gives null,
        /// since 1750 &gt; 1800 - 100.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal RingJinDaJie? Clip(int start,int end)
        {
            int from = Start;
            int to = Start + Length;
            from = Math.Max(from, start);
            to = Math.Min(to, end);
            if (from > to - Spacing) return null;
            return new RingJinDaJie() { Start = from, Length = (ushort)(to - from), Spacing = Spacing };
        }

        /// <summary>
        /// The field order must match Read: Int32 Start, then UInt16 Length, then UInt16 Spacing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Write(IWriteObject file)
        {
            file.WriteInt32(Start);
            file.WriteUInt16(Length);
            file.WriteUInt16(Spacing);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Read(IReadObject file)
        {
            Start = file.ReadInt32();
            Length = file.ReadUInt16();
            Spacing = file.ReadUInt16();
        }

    }
}
