/*
 * Keeps a plate's rebar lines grouped into strips, each holding profile lines and an accumulated
 * offset that acts as the strip's length along the layout direction. AddPlate appends lines and
 * opens a new strip when the last one rejects a line. ApplyLoads, ClipToPolygon and BuildSegments
 * then change every strip in place, and BuildSegments sets IsSolved, which CreateAreas requires
 * before it returns any areas. DrawDiagram lays the strips end to end from Origin by their
 * offsets, and Save and Load use the same field order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;

namespace SlabRebarLayout {
        using System.Drawing;
        using System.Runtime;
        using System.Runtime.CompilerServices;
        using System.Windows.Forms;

    internal class PlateRebarLayout
    {
        /// <summary>
        /// Strips in layout order; null until the first line is added, and Load leaves it unchanged
        /// when the stored count is zero.
        /// </summary>
        internal BeamRouting.BeamRouter[] Strips;
        /// <summary>
        /// Start of the strip diagram; Transform3 moves it together with the bar points.
        /// </summary>
        internal Grand.Point2d Origin;
        /// <summary>
        /// Set by BuildSegments and stored by Save; CreateAreas returns an empty list while it is
        /// false.
        /// </summary>
        internal bool IsSolved;

        internal int TotalLength()
        {
            if (Strips == null)
                return 0;
            // Offsets are summed as long so the running total cannot wrap, and the total is cast
            // back to int.
            return (int)Strips.Sum(P => (long)P.AccumulatedOffset);
        }

        /// <summary>
        /// The bars laid in all strips together.
        /// </summary>
        internal int GetLineCount()
        {
            if (Strips == null)
                return 0;
            return Strips.Sum(P => P.Beams == null ? 0 : P.Beams.Length);
        }

        public PlateRebarLayout()
        {
            Strips = null;
            IsSolved = false;
        }

        /// <summary>
        /// Applies the matrix in place to Origin and to every point of every line, writing each
        /// result back into the existing Points arrays.
        /// </summary>
        internal void Transform3(Grand.Matrax3d a)
        {
            Origin = Origin.Transform(a);
            if (Strips == null)
                return;
            foreach (BeamRouting.BeamRouter P0 in Strips)
            {
                foreach (Profile.Polyline.ProfileLine P1 in P0.Beams)
                {
                    for(int i = 0;i < P1.Points.Length;i++)
                        P1.Points[i] = P1.Points[i].Transform(a);
                }
            }
        }

        internal void AddPlate(List<Tuple<UtilityBeam.RooArea3D, List<Grand.Point3d[]>>> data, Grand.Vector2d a, Grand.Vector2d b)
        {
            Profile.Polyline.ProfileLine P1 = new Profile.Polyline.ProfileLine(data, b);

            
            if (P1.Points == null || P1.Points.Length < 2)  // 一个点无法表示出来
                return;

            int L0 = 0;
            if (Strips == null || Strips.Length == 0)
            {
                Strips = new BeamRouting.BeamRouter[] {
                        new BeamRouting.BeamRouter{
                             Beams = new Profile.Polyline.ProfileLine[] { P1 }
                        }
                    };
            }
            else if (Strips.Last().TryAddBeam(P1, a, ref L0) == false)
            {
                int L1 = Strips.Length;
                Strips.Last().AccumulatedOffset += (uint)L0 / 2;
                // The array is rebuilt one slot longer with the new strip last, so earlier strips
                // keep their order.
                BeamRouting.BeamRouter[] R = new BeamRouting.BeamRouter[L1 + 1];
                
                R[L1] = new BeamRouting.BeamRouter
                {
                    Beams = new Profile.Polyline.ProfileLine[] { P1 },
                    AccumulatedOffset = (uint)L0 / 2
                };
                for (int i = 0; i < L1; i++)
                    R[i] = Strips[i];
                Strips = R;
            }
        }

        internal void ApplyLoads(UtilityBeam.RooBeam[] a, Grand.JB_ZJ b, bool c, int d)
        {
            if (Strips == null || Strips.Length == 0)
                return;
            foreach (BeamRouting.BeamRouter P in Strips)
            {
                // Clipping against the beams comes before the wall offsets for each strip.
                P.ClipBeams(a);
                P.ApplyWallOffsets(b, c, d);
            }
        }

        internal void ClipToPolygon(Snow.Polygon a)
        {
            if (a == null || Strips == null || Strips.Length == 0)
                return;
            foreach (BeamRouting.BeamRouter P in Strips)
                P.ClipToPolygon(a);
        }

        internal void BuildSegments(List<Tuple<UtilityBeam.RooArea3D, List<Grand.SegmentLine2d>>> RooDatas, Grand.JB_ZJ a, bool b)
        {
            // The flag is set before the empty-input check, so CreateAreas can run even when no
            // corners were resolved.
            IsSolved = true;
            if (RooDatas == null || RooDatas.Count == 0 || Strips == null || Strips.Length == 0)
                return;
            foreach (BeamRouting.BeamRouter P in Strips)
            {
                P.ResolveCornerBends(RooDatas, a, b);
            }
        }

        /// <summary>
        /// Cuts the layout at distance a along b. It walks the strips, subtracting each offset
        /// until the remainder falls inside one strip. For offsets 1000 and 800 and a = 1300, the
        /// remainder is 300 inside the second strip, which is trimmed and given offset 300. If a
        /// reaches the total length, nothing changes.
        /// </summary>
        internal void InsertAt(int a, Grand.Vector2d b)
        {
            if (Strips == null || Strips.Length == 0)
                return;
            Grand.Point2d P0 = Strips[0].Beams[0].FirstPoint2d();
            int i = a;
            double d = 0;
            for (int L0 = 0; L0 < Strips.Length; L0++)
            {
                if (i - (int)Strips[L0].AccumulatedOffset < 0)
                {
                    BeamRouting.BeamRouter I = Strips[L0];
                    for (int j = 0; j < I.Beams.Length; j++)
                    {
                        // Distance is (start point minus the first point of the first strip) * b
                        // and is compared with the full a, not the remainder i.
                        d = (I.Beams[j].FirstPoint2d() - P0) * b;
                        if (d > a)
                        {
                            // Keeps the first line that starts past a and drops every later line
                            // in this strip.
                            Array.Resize(ref I.Beams, j + 1);
                            break;
                        }
                    }
                    // Strips after the one containing the cut are dropped.
                    Array.Resize(ref Strips, L0 + 1);
                    Strips[L0].AccumulatedOffset = (uint)i;
                    break;
                }
                else
                    i -= (int)Strips[L0].AccumulatedOffset;
            }
        }

        /// <summary>
        /// 根据一道板的交点，生成切割面积
        /// </summary>
        internal List<UtilityBeam.RooPlateGangJinArea> CreateAreas(Grand.JB_ZJ a, int b, ref int c)
        {
            if (Strips == null || Strips.Length == 0 || !IsSolved)
                return new List<UtilityBeam.RooPlateGangJinArea>();

            // Even b sorts and joins lines along the Y axis, and odd b along the X axis.
            Grand.Vector2d moveVec = b % 2 == 0 ? Grand.Vector2d.YAxis : Grand.Vector2d.XAxis;

            List<UtilityBeam.RooPlateGangJinArea> J0 = new List<UtilityBeam.RooPlateGangJinArea>();
            foreach (BeamRouting.BeamRouter I in Strips)
            {
                if (I.Beams.Length == 0)
                    continue;

                List<UtilityBeam.RooPlateGangJinArea> P0 = new List<UtilityBeam.RooPlateGangJinArea>();
                // The reference point is taken before sorting, from whichever line is first at
                // that moment.
                Grand.Point2d bpt = I.Beams[0].FirstPoint2d();
                Array.Sort(I.Beams, delegate (Profile.Polyline.ProfileLine A, Profile.Polyline.ProfileLine B)
                    {
                        // Lines are ordered by where they start along moveVec, so each line is
                        // offered to the areas in that order.
                        return ((A.FirstPoint2d() - bpt) * moveVec).CompareTo((B.FirstPoint2d() - bpt) * moveVec);
                    });
                foreach (Profile.Polyline.ProfileLine P1 in I.Beams)
                {
                    bool R0 = false;
                    // A line can join only areas made from the same strip, because P0 is rebuilt
                    // for each strip.
                    foreach (UtilityBeam.RooPlateGangJinArea P2 in P0)
                    {
                        R0 = P2.TryJoin(P1, I.BaseOffset, moveVec);
                        if (R0)
                            break;
                    }
                    if (!R0)
                    {
                        UtilityBeam.RooPlateGangJinArea R1 = UtilityBeam.RooPlateGangJinArea.CreateFromLine(P1, b, a);
                        if (R1 != null)
                        {
                            // c is passed by reference, so group numbers keep counting across
                            // strips and across calls.
                            R1.GroupNumber = c++;
                            P0.Add(R1);
                        }
                    }                        
                }
                // Caches are reset only after every line in the strip has been joined.
                P0.ForEach(P => P.ResetCache(true));
                J0.AddRange(P0);
            }
            return J0;
        }

        internal void DrawDiagram(Snow.Geometry a, Grand.Vector2d b, int c, bool d)
        {
            if (Strips == null || Strips.Length == 0)
                return;
            // Perpendicular half-length of 300 for the boundary ticks drawn at each strip edge.
            Grand.Vector2d R0 = b.Rotate90() * 300;

            Point2d L0 = Origin;

            for (int i = 0; i < Strips.Length; i++)
            {
                if (d)
                    Strips[i].DrawBeams(a);                 
                a.SetColor(Color.Red);
                BeamRouting.BeamRouter P = Strips[i];
                // Each strip ends its offset further along b, and the next strip starts there.
                Grand.Point2d L1 = L0 + b * P.AccumulatedOffset;
                a.EditText(new int[] {c, i});
                // The strip's own text is placed at offset 200 on one side of the segment, and the
                // label below at -210 on the other side.
                Snow.Geometry.DrawLineString(a, P.ToString(), L0, L1, 200, 10, 0.7);
                #region 切割线分割线
                a.DrawLine(L0 + R0, L0 - R0, 10, 10);
                // The label is chosen from the string table by whether c is below 2 and by the
                // parity of c.
                Snow.Geometry.DrawLineString(a, (c < 2 ? StringResources.StringTable.GetString2(0x5200) : StringResources.StringTable.GetString2(0x51F8)) + (c % 2 == 0 ? StringResources.StringTable.GetString2(0x5210) : StringResources.StringTable.GetString2(0x5208)), L0, L1, 200, -210, 0.7);
                #endregion
                L0 = L1;
            }

            // The full-length line uses TotalLength, so it ends where the last strip segment ends,
            // and the final tick closes that end.
            a.DrawLine(Origin, Origin + b * TotalLength(), 20, 20);
            a.DrawLine(L0 + R0, L0 - R0, 10, 10);
            
        }

        internal void Save(Snow.SnowFile a)
        {
            // Format version 1; Load reads IsSolved only when the version is above 0.
            a.WriteByte(1);
            a.WritePoint2d(Origin);
            a.WriteBool(IsSolved);
            // The strip count is written as 16 bits, and lines per strip as 32 bits.
            ushort L1 = (ushort)(Strips == null ? 0 : Strips.Length);
            a.WriteUInt16(L1);
            if (L1 == 0)
                return;
            for (int i = 0; i < L1; i++)
            {
                a.WriteUInt16(Strips[i].BaseOffset);
                a.WriteUInt32(Strips[i].AccumulatedOffset);
                int L2 = Strips[i].Beams == null ? 0 : Strips[i].Beams.Length;
                a.WriteUInt32((uint)L2);
                for (int j = 0; j < L2; j++)
                {
                    // Per-line field order must match Load exactly: points, start and end moves,
                    // start and end indices, then start and end states as single bytes.
                    UtilityBeam.GangJinPoint.WriteList(a, Strips[i].Beams[j].Points);
                    a.WriteVector3d(Strips[i].Beams[j].StartMove);
                    a.WriteVector3d(Strips[i].Beams[j].EndMove);
                    a.WriteUInt32(Strips[i].Beams[j].StartIndex);
                    a.WriteUInt32(Strips[i].Beams[j].EndIndex);
                    a.WriteByte((byte)Strips[i].Beams[j].StartState);
                    a.WriteByte((byte)Strips[i].Beams[j].EndState);
                }
            }
        }

        internal void Load(Snow.SnowFile a)
        {
            int V = a.ReadByte();
            Origin = a.ReadPoint2d();
            // Version 0 data has no IsSolved field, so the flag keeps its current value.
            if (V > 0)
                IsSolved = a.ReadBool();
            int L1 = a.ReadUInt16();
            if (L1 == 0)
                return;
            Strips = new BeamRouting.BeamRouter[L1];
            for (int i = 0; i < L1; i++)
            {
                Strips[i] = new BeamRouting.BeamRouter { BaseOffset = a.ReadUInt16(), AccumulatedOffset = a.ReadUInt32() };
                int L2 = (int)a.ReadUInt32();
                Strips[i].Beams = new Profile.Polyline.ProfileLine[L2];
                for (int j = 0; j < L2; j++)
                {
                    Profile.Polyline.ProfileLine sw = new Profile.Polyline.ProfileLine();
                    sw.Points = UtilityBeam.GangJinPoint.ReadList(a).ToArray();
                    sw.StartMove = a.ReadVector3d();
                    sw.EndMove = a.ReadVector3d();
                    sw.StartIndex = a.ReadUInt32();
                    sw.EndIndex = a.ReadUInt32();
                    // States were saved as one byte each and are cast back to the enum.
                    sw.StartState = (UtilityBeam.BanGanJinDuan)a.ReadByte();
                    sw.EndState = (UtilityBeam.BanGanJinDuan)a.ReadByte();
                    Strips[i].Beams[j] = sw;
                }
            }
        }
    }
}
