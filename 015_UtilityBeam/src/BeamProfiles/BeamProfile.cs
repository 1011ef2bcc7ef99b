/*
 * Holds one beam's geometry as 3D polylines plus top and bottom edge point lists, and derives from
 * them an outline, 2D drawing profiles and the planar faces used for roofs, bottoms and beam ends.
 * Points whose height is still unknown carry Z = int.MaxValue: the single-line constructor creates
 * them, SubtractRoofArea adds more when it splits polylines against a roof, FillUnresolvedPoints
 * replaces them from matched points, and HasUnresolvedPoints reports any that remain.
 * CalculateBeamProfile (or ReadBeam) fills OutlinePoints, which the offset-outline, strip,
 * end-face and hit-search methods read, so it has to come first. FindHitArea searches side strips
 * and end faces for where a segment meets the beam. WriteBeam and ReadBeam store polylines,
 * TopPoints, BottomPoints and OutlinePoints in that fixed order.
 */
using static System.Math;

using System;
using System.Collections.Generic;
using System.Linq;

using Snow;
using Grand;
using BeamSettings;

using Point2d = Grand.Point2d;
using Point3d = Grand.Point3d;
using Vector3d = Grand.Vector3d;

namespace BeamProfiles
{
    internal class BeamProfile
    {
        /// <summary>
        /// 组包数据
        /// </summary>
        internal List<List<Point3d>> Polylines;

        /// <summary>
        /// 上面轮廓线
        /// </summary>
        internal List<Point3d> TopPoints;

        /// <summary>
        /// 下面轮廓线
        /// </summary>
        internal List<Point3d> BottomPoints;

        /// <summary>
        /// 构建斜腰时需要此列表进行斜面切割
        /// </summary>
        internal List<Point3d> OutlinePoints;

        /// <summary>
        /// 绘图用
        /// </summary>
        internal List<Point2d> ProfilePoints;

        /// <summary>
        /// 绘图用
        /// </summary>
        internal List<Point2d> OffsetProfilePoints;

        /// <summary>
        /// Static, so every profile shares one drawing shift; Draw moves each profile down in Y by
        /// this value plus 1000.
        /// </summary>
        internal static double DrawOffset;

        internal static int SharedCounter;

        /// <summary>
        /// 得到腰梁高度
        /// </summary>
        internal int GetBeamHeight()
        {
            // Direction of the first top segment in plan, turned a quarter turn so it points
            // across the beam; TopPoints needs at least two points and BottomPoints at least one.
            Vector2d normal = (TopPoints[1] - TopPoints[0]).To2d().Normal().Rotate90();

            Vector2d offset = (BottomPoints[0] - TopPoints[0]).To2d();

            // The dot product of the plan offset from the first top point to the first bottom
            // point with that cross direction measures the gap between the two edges across the
            // beam; Abs makes it independent of which side the bottom edge lies on.
            return Abs(GeometryHelpers.RoundToTenth(normal * offset));
        }

        /// <summary>
        /// 判断是否为船底
        /// </summary>
        internal bool AreAllHeightsSet()
        {
            for (int i = 0; i < Polylines.Count; i++)
            {
                // Min over booleans is true only when every point of the polyline has Z below
                // int.MaxValue, so one fully resolved polyline makes the method return false; it
                // returns true only when every polyline still holds a marked point, or when there
                // are none. An empty polyline makes Min throw.
                if (Polylines[i].Min(F => F.Z < int.MaxValue)) return false;
            }
            return true;
        }

        /// <summary>
        /// Leaves the drawing lists null; ReadBeam fills the polylines and edge lists afterwards,
        /// and the drawing lists stay null until a profile calculation runs.
        /// </summary>
        internal BeamProfile()
        {
            ProfilePoints = null;

            OffsetProfilePoints = null;
        }

        /// <summary>
        /// 构建单边线
        /// </summary>
        internal BeamProfile(IList<Point2d> pts)
        {
            ProfilePoints = null;

            OffsetProfilePoints = null;

            // Each input vertex gets Z = int.MaxValue, the marker the rest of the class treats as
            // a height still to be found.
            List<Point3d> points = pts.Select(F => new Point3d(F.X, F.Y, int.MaxValue)).ToList();

            // A single polyline; TopPoints, BottomPoints and OutlinePoints stay null until
            // assigned.
            Polylines = new List<List<Point3d>>()
            {
                points
            };
        }

        internal void WriteBeam(Snow.SnowFile file)
        {
            // The polyline count is written as a 16-bit value; ProfilePoints and
            // OffsetProfilePoints are not stored and have to be recomputed after reading.
            file.WriteInt16((short)Polylines.Count);

            foreach (var m in Polylines)
            {
                file.WritePoint3dArray(m);
            }
            
            file.WritePoint3dArray(TopPoints);
        
            file.WritePoint3dArray(BottomPoints);

            file.WritePoint3dArray(OutlinePoints);
        }

        internal static BeamProfile ReadBeam(Snow.SnowFile file)
        {
            BeamProfile result = new BeamProfile();

            result.Polylines = new List<List<Point3d>>();

            // A zero or negative count reads no polylines.
            int count = (int)file.ReadInt16();

            while (count > 0)
            {
                result.Polylines.Add(file.ReadPoint3dArray().ToList());

                count--;
            }
            
            result.TopPoints = file.ReadPoint3dArray().ToList();

            result.BottomPoints = file.ReadPoint3dArray().ToList();

            result.OutlinePoints = file.ReadPoint3dArray().ToList();

            return result;
        }

        /// <summary>
        /// 将线段矫正为多边形，在构建屋面之后调用，用于默认对齐屋面
        /// </summary>
        internal void SubtractRoofArea(UtilityBeam.UtilityRooFing a)
        {
            // The roof boundary as a plan polygon; beam polylines are compared with it in XY only.
            Polygon roofPolygon = a.KongJianMian.GetBoundary();

            for (int i = 0; i < Polylines.Count; i++)
            {
                UtilityBeam.Area3D P = new UtilityBeam.Area3D(Polylines[i]);

                Polygon p = P.ProjectToXYPolygon();

                PolygonList pData = p & roofPolygon;// 横切的多边形

                PolygonList ngData = p - roofPolygon;// 补充的多边形

                // A polyline with neither an overlap nor a remainder is kept unchanged.
                if ((ngData == null || ngData.Count == 0) && (pData == null || pData.Count == 0)) continue;

                // Removing at i and stepping i back, then stepping i forward once per inserted
                // piece, keeps i just before the next original polyline. Example: [P0, P1] with i
                // = 0: removing P0 gives [P1] and i = -1, inserting piece Q gives [Q, P1] and i =
                // 0, and the loop moves on to P1 at index 1, so inserted pieces are never
                // processed again.
                this.Polylines.RemoveAt(i--);

                Action<PolygonList> addPolygons = delegate (PolygonList Data)
                {
                    if (Data == null || Data.Count == 0) return;

                    Data.ForEach(delegate (Polygon F)
                    {
                        // Pieces of 10 square units or less are dropped, whichever way they turn
                        // (a hole turns clockwise and has a negative area). Inserted vertices get
                        // Z = int.MaxValue, so they count as unresolved until their heights are
                        // filled in.
                        if (Math.Abs(F.Area()) > 10)
                        {
                            this.Polylines.Insert(0, F.Select(E => new Point3d(E.X, E.Y, int.MaxValue)).ToList());

                            i++;
                        }
                    });
                };

                // Each insert goes to the front, so the remainder pieces, added second, end up
                // ahead of the overlap pieces.
                addPolygons(pData);

                addPolygons(ngData);
            }
        }

        /// <summary>
        /// Clips polyline data, expected to run in increasing X, to the span from F.X to X.X and
        /// returns the two end points on it. A segment whose ends lie within 5 of F and X is taken
        /// whole; otherwise the first segment covering the span is cut by vertical lines through F
        /// and X. If no segment matches, the last segment examined is returned, and with fewer than
        /// two points both results are default points.
        /// </summary>
        static Point2d[] GetSpanPoints(Point2d F, Point2d X, List<Point2d> data)
        {
            Point2d[] temp = new Point2d[2];

            Point2d start = new Point2d();

            Point2d end = new Point2d();

            // Vertical lines through the span ends, used to cut a longer segment.
            Line2d startLine = new Line2d(F, Vector2d.YAxis);

            Line2d endLine = new Line2d(X, Vector2d.YAxis);

            for (int i = 0; i < data.Count - 1; i++)
            {
                start = data[i];

                end = data[i + 1];

                Boolean startMatches = GeometryHelpers.IsNear2d(F, start, 5);

                Boolean endMatches = GeometryHelpers.IsNear2d(X, end, 5);

                if (startMatches & endMatches) break;

                // The span must lie inside the segment with 5 of slack at each end. Example:
                // segment X 0 to 100 and span 20 to 60 are cut at 20 and 60; an end within 5 of
                // the segment end snaps to F or X instead.
                if (F.X > start.X - 5 && X.X < end.X + 5)
                {
                    Line2d segment = new Line2d(start, end);

                    if (Abs(F.X - start.X) < 5)
                        start = F;
                    else
                        start = segment.IntersectPoint(startLine);

                    if (Abs(end.X - X.X) < 5)
                        end = X;
                    else
                        end = segment.IntersectPoint(endLine);

                    break;
                }
            }

            temp[0] = start;

            temp[1] = end;

            return temp;
        }

        /// <summary>
        /// Builds the drawing profile in the X-Z view from both edges and returns the highest
        /// stored Z, with the same steps as CalculateProfileHeight; returns double.MinValue,
        /// leaving the drawing lists untouched, when either edge list is missing or empty.
        /// </summary>
        internal double CalculateHeightAlongLine(int height, Tuple<Line3d, Vector3d> tuple)
        {
            if (TopPoints == null || TopPoints.Count == 0) return double.MinValue;

            if (BottomPoints == null || BottomPoints.Count == 0) return double.MinValue;

            // Plane through three points that all have y = 0; each edge point is reduced to its X
            // and Z coordinates and passed through this plane before being taken back to 2D.
            UtilityBeam.Area3D area = new UtilityBeam.Area3D(new List<Point3d>()
            {
                new Point3d(),
                new Point3d(100, 0, 0),
                new Point3d(100, 0, -100)
            });

            Func<List<Point3d>, List<Point2d>> m = List =>
            {
                List<Point2d> rData = new List<Point2d>();

                List.ForEach(F => rData.Add(area.LiftToPlane(GeometryHelpers.ProjectToXZ(F)).To2d()));

                return rData;
            };

            List<Point2d> pA = m(TopPoints);

            List<Point2d> pB = m(BottomPoints);

            // Copy of the bottom points into which the top points are merged, so both edges' X
            // positions are sampled.
            List<Point2d> pBtemp = pB.ToList();

            for (int i = 0; i < pA.Count; i++)
            {
                Point2d A = pA[i];

                for (int j = 0; j < pBtemp.Count - 1; j++)
                {
                    Point2d B1 = pBtemp[j];

                    Point2d B2 = pBtemp[j + 1];

                    // Inserts top point A after the first bottom pair whose X values bracket it
                    // within 2; a top point outside every pair is not inserted.
                    if (B1.X - A.X < 2 && B2.X - A.X > -2)
                    {
                        pBtemp.Insert(j + 1, A);
                        break;
                    }
                }
            }

            //去除重复点
            for (int i = 0; i < pBtemp.Count - 1; i++)
            {
                Point2d F = pBtemp[i];
                Point2d G = pBtemp[i + 1];
                // Of two neighbours less than 5 apart in X, the one with the larger second
                // coordinate is removed so the lower stays. Example: X 0 with Y 10 followed by X 3
                // with Y 8 removes the first and steps i back, so X 3 is then compared with the
                // next point.
                if (Math.Abs(F.X - G.X) < 5)
                {
                    if (F.Y < G.Y)
                        pBtemp.RemoveAt(i + 1);
                    else
                        pBtemp.RemoveAt(i--);
                }
            }

            ProfilePoints = new List<Point2d>();

            for (int i = 0; i < pBtemp.Count - 1; i++)
            {
                Point2d A = pBtemp[i];

                Point2d B = pBtemp[i + 1];

                // Both edges are clipped to the span between consecutive merged points and the
                // lower value is kept at each end, giving the lower envelope. Example: over X 0 to
                // 100 with top values 50 and 60 and bottom values 40 and 70, the profile gets (0,
                // 40) and (100, 60).
                Point2d[] bAP = GetSpanPoints(A, B, pA);

                Point2d[] bBP = GetSpanPoints(A, B, pB);

                // Only the first span adds its left end; every span adds its right end, so shared
                // ends are not doubled.
                if (ProfilePoints.Count == 0)
                    ProfilePoints.Add(new Point2d(A.X, Min(bAP[0].Y, bBP[0].Y)));

                ProfilePoints.Add(new Point2d(B.X, Min(bAP[1].Y, bBP[1].Y)));
            }

            // Points within 5 are thinned before the profile is offset by the negative height.
            ProfilePoints = GeometryHelpers.RemoveRedundantPoints(ProfilePoints, 5);

            OffsetProfilePoints = GeometryHelpers.OffsetPolygonEnds(ProfilePoints, -height).ToList();

            // Reversed so that appending it to ProfilePoints, as Draw does, walks back along the
            // offset side and closes the outline.
            OffsetProfilePoints.Reverse();

            // Maximum Z over the stored edge points, not over the profile.
            return Max(TopPoints.Max(F => F.Z), BottomPoints.Max(F => F.Z));
        }
        
        /// <summary>
        /// 传入腰梁高度，数组中包含偏移，绘图依据，空间信息
        /// </summary>
        internal double CalculateProfileHeight(int height)
        {
            // Same merge, envelope and offset steps as CalculateHeightAlongLine; here the plane
            // and projection are built before the null checks.
            UtilityBeam.Area3D area = new UtilityBeam.Area3D(new List<Point3d>()
            {
                new Point3d(),
                new Point3d(100, 0, 0),
                new Point3d(100, 0, -100)
            });

            Func<List<Point3d>, List<Point2d>> m = List =>
            {
                List<Point2d> rData = new List<Point2d>();

                List.ForEach(F => rData.Add(area.LiftToPlane(GeometryHelpers.ProjectToXZ(F)).To2d()));

                return rData;
            };

            if (TopPoints == null || TopPoints.Count == 0) return double.MinValue;

            if (BottomPoints == null || BottomPoints.Count == 0) return double.MinValue;

            List<Point2d> pA = m(TopPoints);

            List<Point2d> pB = m(BottomPoints);

            List<Point2d> pBtemp = pB.ToList();

            for (int i = 0; i < pA.Count; i++)
            {
                Point2d A = pA[i];

                for (int j = 0; j < pBtemp.Count - 1; j++)
                {
                    Point2d B1 = pBtemp[j];

                    Point2d B2 = pBtemp[j + 1];

                    if (B1.X - A.X < 2 && B2.X - A.X > -2)
                    {
                        pBtemp.Insert(j + 1, A);
                        break;
                    }
                }
            }

            //去除重复点
            for (int i = 0; i < pBtemp.Count - 1; i++)
            {
                Point2d F = pBtemp[i];
                Point2d G = pBtemp[i + 1];
                if (Math.Abs(F.X - G.X) < 5)
                {
                    if (F.Y < G.Y)
                        pBtemp.RemoveAt(i + 1);
                    else
                        pBtemp.RemoveAt(i--);
                }
            }

            ProfilePoints = new List<Point2d>();

            for (int i = 0; i < pBtemp.Count-1; i++)
            {
                Point2d A = pBtemp[i];

                Point2d B = pBtemp[i + 1];

                // Same lower-envelope rule: at each span end the lower of the clipped top and
                // bottom values is taken.
                Point2d[] bAP = GetSpanPoints(A, B, pA);

                Point2d[] bBP = GetSpanPoints(A, B, pB);

                if(ProfilePoints.Count==0)
                    ProfilePoints.Add(new Point2d(A.X, Min(bAP[0].Y, bBP[0].Y)));

                ProfilePoints.Add(new Point2d(B.X, Min(bAP[1].Y, bBP[1].Y)));
            }

            ProfilePoints = GeometryHelpers.RemoveRedundantPoints(ProfilePoints, 5);

            OffsetProfilePoints = GeometryHelpers.OffsetPolygonEnds(ProfilePoints, -height).ToList();

            OffsetProfilePoints.Reverse();

            return Max(TopPoints.Max(F => F.Z), BottomPoints.Max(F => F.Z));
        }

        #region 斜杆构建相关
        /// <summary>
        /// 以腰梁版横截面为依据，传入腰梁版横截面尺寸，进行斜杆校准
        /// </summary>
        internal double CalculateBeamProfile(BeamSize size)
        {
            // Returns double.MinValue without changing any list when either edge is missing or
            // empty.
            if (TopPoints == null || TopPoints.Count == 0) return double.MinValue;

            if (BottomPoints == null || BottomPoints.Count == 0) return double.MinValue;

            // Works on copies, so adjusting topData leaves TopPoints and BottomPoints as they
            // were; the return value still reads the originals.
            List<Point3d> topData = TopPoints.ToList();//白色

            List<Point3d> bottomData = BottomPoints.ToList();//黑色

            // Indexes of top points already replaced as a segment end, so the next segment does
            // not replace the same point again as its start.
            List<int> d = new List<int>();

            for (int j = 1; j < topData.Count; j++)
            {
                Point2d topStart = topData[j - 1].To2d();

                Point2d topEnd = topData[j].To2d();

                Vector2d b = (topEnd - topStart).Normal();

                SegmentLine2d r = new SegmentLine2d(topStart, topEnd);

                // Top and bottom are paired segment by segment by index; the pass stops once the
                // bottom list has no segment j.
                if (j > bottomData.Count - 1)
                {
                    break;
                }

                Point2d bottomStart = bottomData[j - 1].To2d();

                Point2d bottomEnd = bottomData[j].To2d();

                Vector2d bottomDir = (bottomStart - bottomEnd).Normal();

                Double Q = Abs(b * bottomDir);

                // Only pairs whose plan directions are parallel within about 1.6 degrees (|cos| at
                // least 0.9996) are used.
                if (Q < 0.9996) continue;

                // The cross distance from the bottom segment start to the top segment line must
                // match size.Width within 2; a width of 200 accepts 198 to 202.
                Double Y = Abs(Abs(b.Rotate90() * (bottomStart - topStart)) - size.Width);

                if (Y > 2) continue;

                // Bottom ends projected onto the top segment in plan; W and H carry the bottom
                // heights at those projected positions.
                Point2d startOnTop = r.LatelyPoint(bottomStart);

                Point2d endOnTop = r.LatelyPoint(bottomEnd);

                Point3d W = GeometryHelpers.ToPoint3d(startOnTop, bottomData[j - 1].Z);

                Point3d H = GeometryHelpers.ToPoint3d(endOnTop, bottomData[j].Z);

                // The start is adjusted only when its projection falls within the top segment
                // (tolerance 2) and it was not already set as the previous segment's end.
                if (UtilityBeam.StaticDebugClass.IsWithinSegmentBounds(r, startOnTop, 2) && !d.Contains(j - 1))
                {
                    Boolean V = false;

                    if (j > 1)
                    {
                        Point2d previousTop = topData[j - 2].To2d();

                        Vector2d previousDir = (previousTop - topStart).Normal();

                        V = Abs(previousDir * b) < 0.9996;
                    }

                    // At a plan corner only the height is taken and the top point keeps its XY, so
                    // the corner stays put; on a straight run the projected point replaces it.
                    // Either way only a lower height is accepted.
                    if (V)
                    {
                        if (W.Z < topData[j - 1].Z)
                        {
                            W.X = topData[j - 1].X;
                            W.Y = topData[j - 1].Y;
                            topData[j - 1] = W;
                        }
                    }
                    else
                        if (W.Z < topData[j - 1].Z) topData[j - 1] = W;
                }
                
                bool bit = !d.Contains(j);

                if (UtilityBeam.StaticDebugClass.IsWithinSegmentBounds(r, endOnTop, 2) & bit)
                {
                    // Marked so the next segment skips this point as its start.
                    d.Add(j);

                    Boolean V = false;

                    if (j < topData.Count - 1)
                    {
                        Point2d nextTop = topData[j + 1].To2d();

                        Vector2d nextDir = (nextTop - topEnd).Normal();

                        V = Abs(nextDir * b) < 0.9996;
                    }

                    // As for the start, a corner takes only a lower height with the top XY; on a
                    // straight run the projected point replaces the top point when the top lies
                    // higher than bottom point j.
                    if (V)
                    {
                        if (H.Z < topData[j].Z)
                        {
                            H.X = topData[j].X;
                            H.Y = topData[j].Y;
                            topData[j] = H;
                        }

                    }
                    else
                        if (topData[j].Z > bottomData[j].Z) topData[j] = H;

                }
                //如果是最后一个
                else if (j == topData.Count - 1 & bit)
                {
                    // A last top point whose projection falls outside the segment is raised to H
                    // when it lies lower.
                    if (topData[j].Z < H.Z)
                        topData[j] = H;
                }
            }

            // Cleanup of the adjusted outline: interior points that coincide with a neighbour,
            // duplicate one in plan, or continue a straight line are removed; i is stepped back
            // after each removal so the same slot is checked again.
            for (int i = 1; i < topData.Count - 1; i++)
            {
                Point3d l1 = topData[i - 1];

                Point3d l2 = topData[i];

                Point3d l3 = topData[i + 1];

                // A point within 5 of either neighbour in 3D is dropped.
                if (GeometryHelpers.IsNear3d(l1, l2, 5) || GeometryHelpers.IsNear3d(l2, l3, 5))
                {
                    topData.RemoveAt(i--);
                    continue;
                }

                // Plan duplicates within 2: the higher point is removed and the lower stays.
                // Removing at i -= 1 deletes the previous point, which can be the first point of
                // the list.
                if (GeometryHelpers.IsNear2d(l1.To2d(), l2.To2d(), 2))
                {
                    if (l1.Z > l2.Z)
                        topData.RemoveAt(i -= 1);
                    else
                        topData.RemoveAt(i--);
                    continue;
                }

                // Same rule for the following point, which can remove the last point of the list.
                if (GeometryHelpers.IsNear2d(l2.To2d(), l3.To2d(), 2))
                {
                    if (l2.Z > l3.Z)
                        topData.RemoveAt(i--);
                    else
                        topData.RemoveAt(i + 1);
                    continue;
                }

                Vector2d toPrevious = (l1.To2d() - l2.To2d()).Normal();
                Vector2d toNext = (l3.To2d() - l2.To2d()).Normal();

                // A bend in plan keeps the point.
                Boolean isBent = Abs(toPrevious * toNext) < 0.9996;

                if (isBent) continue;

                // Straight in plan: when Y barely changes the slope is checked in XZ, otherwise in
                // YZ; only a point with no slope change there is removed.
                if (Abs(l1.Y - l2.Y)< 2 && Abs(l2.Y - l3.Y) < 3)
                {
                    toPrevious = (GeometryHelpers.ProjectToXZ(l1) - GeometryHelpers.ProjectToXZ(l2)).Normal();
                    toNext = (GeometryHelpers.ProjectToXZ(l3) - GeometryHelpers.ProjectToXZ(l2)).Normal();
                }
                else
                {
                    toPrevious = (GeometryHelpers.ProjectToYZ(l1) - GeometryHelpers.ProjectToYZ(l2)).Normal();
                    toNext = (GeometryHelpers.ProjectToYZ(l3) - GeometryHelpers.ProjectToYZ(l2)).Normal();
                }

                if (Abs(toPrevious * toNext) < 0.9996) continue;

                topData.RemoveAt(i--);
            }
        
            // The cleaned top edge becomes the outline read by the offset-outline, strip and
            // beam-end methods.
            OutlinePoints = topData.ToList();

            ProfilePoints = topData.Select(F => GeometryHelpers.ProjectToXZ(F)).ToList();

            // Offset downward by the maximum height and reversed, for the closed drawing outline
            // built in Draw.
            OffsetProfilePoints = GeometryHelpers.OffsetPolygonEnds(ProfilePoints, -size.MaxHeight).ToList();

            OffsetProfilePoints.Reverse();

            return Max(TopPoints.Max(F => F.Z), BottomPoints.Max(F => F.Z));
        }

        internal void CorrectPoints(List<UtilityBeam.UtilityRooFing> uRooFingList)
        {
            // Every roof corrects each polyline in list order, each receiving the previous roof's
            // result, and the final list replaces the polyline.
            for (int i = 0; i < Polylines.Count; i++)
            {
                List<Point3d> data = Polylines[i];

                foreach (var m in uRooFingList)
                    data = m.CorrectPoint(data);

                Polylines[i] = data;
            }
        }

        /// <summary>
        /// 将上下老腰的点按照best2净化坐标进行校正
        /// </summary>
        internal void FillUnresolvedPoints(List<Point3d> UpData,List<Point3d> BoData)
        {
            // Edges are resolved first, because the polylines are then matched against the updated
            // TopPoints and BottomPoints.
            UnPclGetXModifyValue(TopPoints, UpData);

            UnPclGetXModifyValue(BottomPoints, BoData);

            // Only points still at the int.MaxValue marker are replaced with what
            // FindMatchingPoint returns from the new data; resolved points stay.
            void UnPclGetXModifyValue(List<Point3d> oldData, List<Point3d> newData)
            {
                for (int i = 0; i < oldData.Count; i++)
                {
                    if (oldData[i].Z != int.MaxValue) continue;

                    oldData[i] = GeometryHelpers.FindMatchingPoint(newData, oldData[i]);
                }
            }

            foreach (var k in Polylines)
            {
                for (int i=0;i< k .Count;i++)
                {
                    if (k[i].Z != int.MaxValue) continue;

                    // Top edge first; the bottom edge is tried only when the point still carries
                    // the marker, and points left marked after both remain for HasUnresolvedPoints
                    // to report.
                    k[i] = GeometryHelpers.FindMatchingPoint(TopPoints, k[i]);

                    if (k[i].Z != int.MaxValue) continue;

                    k[i] = GeometryHelpers.FindMatchingPoint(BottomPoints, k[i]);
                }
            }
        }

        /// <summary>
        /// 判断是否全部纠正完成,有则Return True
        /// </summary>
        internal Boolean HasUnresolvedPoints()
        {
            // Stops at the first marked point; with no polylines the answer is false.
            for (int i = 0; i < Polylines.Count; i++)
            {
                for (int j = 0; j < Polylines[i].Count; j++)
                {
                    if (Polylines[i][j].Z == int.MaxValue) return true;
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Collects every polyline vertex lying in plan within 5 of the segment from P to P2, or
        /// within 3 of either end, keeping its height, ordered along the segment with near
        /// duplicates merged.
        /// </summary>
        internal List<Point3d> GetPointsAlongSegment(Point2d P,Point2d P2)
        {
            SegmentLine2d L = new SegmentLine2d(P, P2);

            List<Point3d> rData = new List<Point3d>();

            foreach (var m in Polylines)
            {
                foreach(var n in m)
                {
                    Point2d p = n.To2d();

                    if(GeometryHelpers.IsOnSegment(L, p, 5))
                        rData.Add(n);
                    else if(GeometryHelpers.IsNear2d(p, P, 3))
                        rData.Add(n);
                    else if (GeometryHelpers.IsNear2d(p, P2, 3))
                        rData.Add(n);
                }
            }

            if (rData.Count > 1)
            {
                Vector2d VD = L.Vector().Normal();

                // Sorted by projection onto the segment direction from its start. Example: for P
                // (0,0) and P2 (100,0), vertices at X 80, 10 and 50 come out as 10, 50, 80.
                rData.Sort((a, b) => ((a.To2d() - L.StartPoint) * VD).CompareTo((b.To2d() - L.StartPoint) * VD));
            }

            for (int i = 0; i < rData.Count - 1; i++)
            {
                Point3d A = rData[i];

                Point3d B = rData[i + 1];

                // Of two consecutive points within 3 in 3D the earlier is removed and i stepped
                // back, so a run of near duplicates shrinks to its last point.
                if (GeometryHelpers.IsNear3d(A, B, 3))
                {
                    rData.RemoveAt(i--);
                }
            }
            return rData;
        }

        internal void TransformBy(Matrax3d m)
        {
            // Transforms each point in place and hands back the same list.
            Func<List<Point3d>, List<Point3d>> Action1 = Data =>
            {
                for (int i = 0; i < Data.Count; i++)
                {
                    Data[i] = Data[i].Transform(m);
                }
                return Data;
            };

            // Polylines must not be null; TopPoints and BottomPoints are skipped when null.
            for (int i = 0; i < Polylines.Count; i++)
            {
                Polylines[i] = Action1(Polylines[i]);
            }

            if (TopPoints != null) TopPoints = Action1(TopPoints);

            if (BottomPoints != null) BottomPoints = Action1(BottomPoints);

            Action<List<Point2d>> Action2 = Data =>
            {
                for (int i = 0; i < Data.Count; i++)
                {
                    Data[i] = Data[i].Transform(m);
                }
            };

            // The 2D drawing lists are transformed with the same matrix as 2D points.
            if (ProfilePoints != null) Action2(ProfilePoints);

            if (OffsetProfilePoints != null) Action2(OffsetProfilePoints);
        }

        #region 构建屋面、船底相关的方法

        /// <summary>
        /// 用于得到完整的版，特殊用途
        /// </summary>
        internal List<UtilityBeam.Area3D> BuildPolylineAreas()
        {
            // One face per polyline in the same order; no polylines give an empty list.
            if (Polylines.Count == 0) return new List<UtilityBeam.Area3D>();

            List<UtilityBeam.Area3D> rData = new List<UtilityBeam.Area3D>();

            foreach (var m in Polylines)
            {
                UtilityBeam.Area3D A = new UtilityBeam.Area3D(m);

                A.EnsureUpwardNormal();

                rData.Add(A);
            }

            return rData;
        }

        /// <summary>
        /// 用于得到带船底面积的腰版面积，用于构建船底
        /// </summary>
        /// <param name="state">true表示位于梁上顶</param>
        internal List<UtilityBeam.Area3D> GetBeamAreas(int width,bool state=true)
        {
            // On the top side with the IsPoKouEnabled setting on, the polylines themselves are the
            // faces; otherwise width-wide strips are offset from OutlinePoints, which must already
            // be set.
            if (state && GeometryHelpers.UserSettings.IsPoKouEnabled) return Polylines.Select(F => new UtilityBeam.Area3D(F)).ToList();

            return BuildOffsetAreas(width,OutlinePoints);
        }

        #region 构建斜腰船底相关
        /// <summary>
        /// 用于得到带船底面积的腰版面积，用于构建船底
        /// </summary>
        internal static List<UtilityBeam.Area3D> BuildOffsetAreas(int width, List<Point3d> kuaPoints)
        {
            List<UtilityBeam.Area3D> area3Ds = new List<UtilityBeam.Area3D>();

            Point3d a2 = default(Point3d);

            // Each segment p2 to p1 gets a quadrilateral p2, p1, B, A, where A and B are its ends
            // shifted sideways in plan by width at their own heights; fewer than two points give
            // an empty list.
            for (int i = 1; i < kuaPoints.Count; i++)
            {
                Point3d p2 = kuaPoints[i - 1];

                Point3d p1 = kuaPoints[i];

                Vector2d normal = (p2 - p1).To2d().Normal();

                Point3d A = GeometryHelpers.ToPoint3d(p2.To2d() + normal.Rotate90() * width, p2.Z);

                Point3d B = GeometryHelpers.ToPoint3d(p1.To2d() + normal.Rotate90() * width, p1.Z);

                // From the second segment on, A reuses the previous far corner, so neighbouring
                // strips share an edge without gaps.
                if (i > 1) A = a2;

                if (i < kuaPoints.Count - 1)
                {
                    Point3d p3 = kuaPoints[i + 1];

                    Vector2d normal2 = (p3 - p1).To2d().Normal();

                    // Both directions point away from p1, so a straight run gives -1; below 0.9996
                    // in magnitude the run bends in plan and B becomes the middle vertex of the
                    // polyline offset by -width, so the corner follows the offset line.
                    if (Abs(normal * normal2) < 0.9996)
                    {
                        List<Point2d> Data = new List<Point2d>()
                                {
                                    p2.To2d(),
                                    p1.To2d(),
                                    p3.To2d()
                                };

                        List<Point2d> rData = Snow.Utility.OffsetPolyline(Data, -width, 1).ToList();

                        B = GeometryHelpers.ToPoint3d(rData[1], B.Z);
                    }
                }

                a2 = B;

                area3Ds.Add(new UtilityBeam.Area3D(new List<Point3d>()
                {
                    p2,
                    p1,
                    B,
                    A
                }));
            }

            return area3Ds;
        }

        /// <summary>
        /// 生成新的二维船底腰梁底部船底线
        /// </summary>
        internal List<Point3d> BuildOffsetOutline(int height)
        {
            // One point per outline point: each segment adds its start and the last segment also
            // its end; fewer than two outline points give an empty list.
            List<Point3d> rData = new List<Point3d>();

            Point3d previous = default(Point3d);

            for (int i = 1; i < OutlinePoints.Count; i++)
            {
                Point3d A = OutlinePoints[i - 1];

                Point3d B = OutlinePoints[i];

                Vector3d normal = (B - A).Normal();

                Double a = normal.Angle(Vector3d.ZAxis);

                // Dividing height by the sine of the segment's angle to the Z axis keeps the
                // perpendicular gap equal to height. Example: a horizontal segment (90 degrees)
                // moves by -height; at 60 degrees to Z the move is -height / 0.866, about 1.155
                // times height downward.
                Double delta = -height / Sin(a);

                Vector3d move = new Vector3d(0, 0, delta);

                Point3d a1 = A + move;

                Point3d b1 = B + move;

                Vector2d normalAll = (GeometryHelpers.ProjectToXZ(A) - GeometryHelpers.ProjectToXZ(B)).Normal();

                if (i < OutlinePoints.Count - 1)
                {
                    Point3d C = OutlinePoints[i + 1];

                    Vector2d normal2 = (GeometryHelpers.ProjectToXZ(C) - GeometryHelpers.ProjectToXZ(B)).Normal();

                    // Where the outline bends in XZ, the end is the middle vertex of the XZ offset
                    // polyline, keeping B's Y.
                    if (Math.Abs(normalAll * normal2) < 0.9996)
                    {
                        List<Point2d> Data = new List<Point2d>()
                                {
                                    GeometryHelpers.ProjectToXZ(A),
                                    GeometryHelpers.ProjectToXZ(B),
                                    GeometryHelpers.ProjectToXZ(C)
                                };

                        List<Point2d> rData2 = Snow.Utility.OffsetPolyline(Data, -height, 1).ToList();

                        b1 = new Point3d(rData2[1].X, B.Y, rData2[1].Y);
                    }
                }

                // The first point is where the vertical through OutlinePoints[0] meets the moved
                // first segment; later segments start at the previous end so the offset line stays
                // continuous.
                if (i == 1)
                {
                    Line3d line = new Line3d(OutlinePoints[0], OutlinePoints[0] + move);

                    Line3d line2 = new Line3d(OutlinePoints[0] + move, OutlinePoints[1] + move);

                    a1 = line2.Intersection(line);
                }
                else
                {
                    a1 = previous;
                }

                rData.Add(a1);

                // The last end is found the same way on the vertical through the last outline
                // point.
                if (i == OutlinePoints.Count - 1)
                {

                    Line3d line3 = new Line3d(OutlinePoints.Last(), OutlinePoints.Last() + move);

                    Line3d line4 = new Line3d(OutlinePoints.Last() + move, OutlinePoints[OutlinePoints.Count - 2] + move);

                    b1 = line4.Intersection(line3);

                    rData.Add(b1);
                }
                else
                {
                    previous = b1;
                }
            }

            return rData;
        }

        /// <summary>
        /// 用于得到带船底面积的腰版面积，用于构建斜杆船底
        /// <param name="state">true假设不存在屋面</param>
        /// </summary>
        internal List<UtilityBeam.Area3D> GetSideAreas(int width, int height, bool state)
        {
            // With state false the strips come from OutlinePoints itself; with state true they
            // follow the outline moved down by height.
            if (!state) return GetBeamAreas(width, false);

            List<Point3d> kuaPoints2 = BuildOffsetOutline(height);//生成新的底部点集

            return BuildOffsetAreas(width, kuaPoints2);
        }

        #endregion
        #region 直腰船底构建相关
        /// <summary>
        /// 用于得到带船底面积的腰版面积，用于构建船底
        /// </summary>
        internal List<UtilityBeam.Area3D> BuildStraightAreas(int width)
        {
            // With IsPoKouEnabled on, the polylines are used directly regardless of side.
            if (GeometryHelpers.UserSettings.IsPoKouEnabled) return Polylines.Select(F => new UtilityBeam.Area3D(F)).ToList();

            List<UtilityBeam.Area3D> rData = new List<UtilityBeam.Area3D>();

            // Strips reach half the width plus 1 to each side; a width of 200 gives Y from 101 to
            // -101 at the first profile point.
            double halfWidth = width * 0.5 + 1;

            // Plan direction from the last point toward the first, combining profile X with top
            // edge Y; ProfilePoints and TopPoints must be filled.
            Vector2d normal = (new Point2d(ProfilePoints[0].X, TopPoints[0].Y) - new Point2d(ProfilePoints.Last().X, TopPoints.Last().Y)).Normal();

            double cos = Cos(normal.Angle());

            double upperY = halfWidth;

            double lowerY = -halfWidth;

            for (int i = 0; i < ProfilePoints.Count - 1; i++)
            {
                Point2d p = ProfilePoints[i];

                Point2d p1 = ProfilePoints[i + 1];

                // Both bounds shift in Y by the same amount per span, the direction's Y times cos
                // times the span's X length, so every strip keeps its full width; each quad uses
                // the profile heights at its two X positions.
                Point2d nextUpper = new Point2d(p.X, upperY) + normal * (cos * Abs(p.X - p1.X));

                Point2d nextLower = new Point2d(p1.X, lowerY) + normal * (cos * Abs(p.X - p1.X));

                rData.Add(new UtilityBeam.Area3D(new List<Point3d>()
                {
                    new Point3d(p.X,upperY,p.Y),
                    new Point3d(p.X,lowerY,p.Y),
                    new Point3d(p1.X,nextLower.Y,p1.Y),
                    new Point3d(p1.X,nextUpper.Y,p1.Y)
                }));

                upperY = nextUpper.Y;

                lowerY = nextLower.Y;
            }

            return rData;
        }

        #endregion
        #region 梁端构建
        //构建梁端

        #region 构建梁端直腰相关内容
        /// <summary>
        /// 1:梁端需要的截面，2：去头去尾了的梁端截面
        /// </summary>
        internal List<UtilityBeam.Area3D>[] BuildEndAreas(BeamSize size)
        {
            // Four lists result: [0] faces between the outline and its offset below, [1] the same
            // faces moved sideways by size.Width, [2] one start cap and [3] one end cap;
            // FindHitArea reads them by these positions.
            List<UtilityBeam.Area3D> rData1 = new List<UtilityBeam.Area3D>();

            List<UtilityBeam.Area3D> rData2 = new List<UtilityBeam.Area3D>();

            List<Point3d> outline = OutlinePoints.ToList();

            // BuildOffsetOutline returns one point per outline point, so both lists line up by
            // index.
            List<Point3d> offsetOutline = BuildOffsetOutline(size.MaxHeight);

            for (int i = 0; i < outline.Count - 1; i++)
            {
                Point3d A = outline[i];

                Point3d B = outline[i + 1];

                Vector3d normal = (A - B).Normal();

                Vector2d normal2 = normal.To2d().Rotate90();

                // Sideways shift across outline segment i in plan, applied to every point of the
                // copy in [1].
                Vector3d move = normal2.To3d() * size.Width;

                for (int j = i; j < offsetOutline.Count; j++)
                {
                    Point3d E = offsetOutline[j];

                    // A triangle closes the face when the offset list is shorter and has run out.
                    if (outline.Count > offsetOutline.Count && j == offsetOutline.Count - 1)
                    {
                        rData1.Add(new UtilityBeam.Area3D(new Point3d[] { A, B, E }));

                        rData2.Add(new UtilityBeam.Area3D(new Point3d[] { A + move, B + move, E + move }));

                        break;
                    }

                    Point3d C = offsetOutline[j + 1];

                    Vector3d normal3 = (E - C).Normal();

                    // When offset segment j is not parallel to outline segment i in 3D, triangle
                    // A, B, E is used; otherwise quadrilateral A, B, C, E.
                    if (Abs(normal * normal3) < 0.9996)
                    {
                        rData1.Add(new UtilityBeam.Area3D(new Point3d[] { A, B, E }));

                        rData2.Add(new UtilityBeam.Area3D(new Point3d[] { A + move, B + move, E + move }));

                        break;
                    }

                    rData1.Add(new UtilityBeam.Area3D(new Point3d[] { A, B, C, E }));

                    rData2.Add(new UtilityBeam.Area3D(new Point3d[] { A + move, B + move, C + move, E + move }));

                    // The inner loop continues only while the offset list is longer than the
                    // outline and the face count is i + 2; otherwise one face is made per outline
                    // segment.
                    if (!(i == rData1.Count - 2 && offsetOutline.Count > outline.Count))
                    {
                        break;
                    }
                }
            }

            Point2d startPoint = outline[0].To2d();

            Point2d endPoint = outline[1].To2d();

            Vector2d direction = startPoint - endPoint;

            direction = direction.Normal();

            direction = direction.Rotate90();

            // Start cap: the first outline and offset points plus both shifted across the first
            // segment by size.Width; needs at least two outline points.
            Vector3d move1 = direction.To3d() * size.Width;

            UtilityBeam.Area3D startArea = new UtilityBeam.Area3D(new Point3d[]
                            {
                                    outline[0],
                                    outline[0] + move1,
                                    offsetOutline[0] + move1,
                                    offsetOutline[0]
                            });

            startPoint = outline[outline.Count - 2].To2d();

            endPoint = outline[outline.Count - 1].To2d();

            direction = startPoint - endPoint;

            direction = direction.Normal();

            direction = direction.Rotate90();

            // End cap built the same way across the last segment.
            move1 = direction.To3d() * size.Width;

            UtilityBeam.Area3D endArea = new UtilityBeam.Area3D(new Point3d[]
                            {
                                    outline.Last(),
                                    outline.Last() + move1,
                                    offsetOutline.Last() + move1,
                                    offsetOutline.Last()
                            });

            return new List<UtilityBeam.Area3D>[]
                {
                    rData1,
                    rData2,

                    new List<UtilityBeam.Area3D>()
                    {
                        startArea
                    },

                    new List<UtilityBeam.Area3D>()
                    {
                        endArea
                    }
                };
        }
        #endregion

        /// <summary>
        /// 计算范围的大小
        /// </summary>
        internal void GetBoundingBox(Double[] data)
        {
            // Grows the caller's six-slot box (minimum X, Y, Z, then maximum X, Y, Z) with every
            // vertex; the caller seeds it, so several profiles can share one box. Points still at
            // the int.MaxValue marker count too.
            foreach (var m in Polylines)
            {
                foreach (var n in m)
                {
                    data[0] = Min(data[0], n.X);

                    data[1] = Min(data[1], n.Y);

                    data[2] = Min(data[2], n.Z);

                    data[3] = Max(data[3], n.X);

                    data[4] = Max(data[4], n.Y);

                    data[5] = Max(data[5], n.Z);
                }
            }
        }

        #region onUp
        /// <summary>
        /// 判断是否存在弯曲
        /// </summary>
        internal Boolean HasBend()
        {
            // A two-point outline is straight; fewer points also yield false as the loop never
            // runs.
            if (OutlinePoints.Count == 2) return false;

            for (int i = 1; i < OutlinePoints.Count - 1; i++)
            {
                Vector3d c1 = (OutlinePoints[i - 1] - OutlinePoints[i]).Normal();

                Vector3d c2 = (OutlinePoints[i + 1] - OutlinePoints[i]).Normal();

                // Checked in 3D with a tighter tolerance than elsewhere: |cos| below 0.99996 flags
                // a bend of about half a degree, against about 1.6 degrees for 0.9996.
                if (Abs(c1 * c2) < 0.99996) return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// 最高效的获取指定构建区域的方法
        /// </summary>
        internal UtilityBeam.Area3D FindHitArea(
            Point3d previouusPoint, ref Point3d point, 
            BeamSize size, byte flag,int[] offsets, Boolean state, 
            List<UtilityBeam.Area3D>[] area, ref System.Nullable<Point3d> pt,
            ref UtilityBeam.AreaEnum areaEnm)
        {
            // Side strips come first; on a hit, FindEdgeArea has already set point and areaEnm.
            UtilityBeam.Area3D A = FindEdgeArea(previouusPoint, ref point, size,   flag,   offsets, ref  areaEnm);

            if (A != null) return A;

            // Built here when the caller passes none; area is not a ref parameter, so the new
            // array is not handed back and is rebuilt on each such call.
            if (area == null) area = BuildEndAreas(size);

            // Flag bits select faces in a fixed order and the first hit wins: 16 end cap, 32 start
            // cap, 8 faces under the outline, 4 their shifted copies. offsets[0] applies to caps
            // and offsets[1] to faces, negated for the end cap and the shifted faces.
            if ((flag&16)==16)
            {
                Point3d? tt = area[3][0].FindLineIntersection(
                                    previouusPoint,
                                    point,
                                    -offsets[0],
                                    state,
                                    ref pt);

                // With state true, a value left in pt by the intersection also counts as a hit and
                // becomes the new point when no direct intersection came back.
                if (tt != null || (state && pt != null))
                {
                    areaEnm = UtilityBeam.AreaEnum.RPMian;

                    point = tt != null ? tt.Value : pt.Value;

                    return area[3][0];
                }
            }

            if ((flag&32)==32)
            {
                Point3d? tt = area[2][0].FindLineIntersection(
                        previouusPoint,
                        point,
                        offsets[0],
                        state,
                        ref pt);

                if (tt != null || (state && pt != null))
                {
                    areaEnm = UtilityBeam.AreaEnum.LPMian;

                    point = tt != null ? tt.Value : pt.Value;

                    return area[2][0];
                }
            }

            if ((flag & 8) == 8)
            {
                // Bits 8 and 4 pass false and accept only a direct intersection.
                foreach (var m in area[0])
                {
                    Point3d? tt = m.FindLineIntersection(
                                   previouusPoint,
                                   point,
                                   offsets[1],
                                   false,
                                   ref pt);

                    if (tt == null)
                    {
                        continue;
                    }

                    areaEnm = UtilityBeam.AreaEnum.LPMian;

                    point = tt.Value;

                    return m;
                }
            }

            if ((flag & 4) == 4)
            {
                foreach (var m in area[1])
                {
                    Point3d? tt = m.FindLineIntersection(
                                   previouusPoint,
                                   point,
                                   -offsets[1],
                                   false,
                                   ref pt);

                    if (tt == null) continue;

                    areaEnm = UtilityBeam.AreaEnum.RPMian;

                    point = tt.Value;

                    return m;
                }
            }

            return null;
        }

        /// <summary>
        /// 主要中心点到达某个坐标，中间可能有个点为舍弃点
        /// </summary>
        UtilityBeam.Area3D FindEdgeArea(
                Point3d previouusPoint, ref Point3d point, 
                BeamSize size, byte flag, int[] offsets,
            ref UtilityBeam.AreaEnum areaEnm)
        {
            // Strips offset from OutlinePoints itself, searched under bit 128 with offsets[0].
            List<UtilityBeam.Area3D> area = GetSideAreas(size.Width,size.MaxHeight,  false);

            // Plan box of the segment; strips whose plan box is not within 5 of it are skipped
            // before the intersection test.
            Bound2d bound = new Bound2d(new Point2d[] { previouusPoint.To2d(), point.To2d() });

            Point3d? ptr = null;
            if ((flag & 128) == 128)
            {
                for (int i = 0; i < area.Count; i++)
                {
                    if (!GeometryHelpers.BoundsOverlap(area[i].ProjectToXYPolygon().Bound, bound, 5)) continue;

                    Point3d? tt = area[i].FindLineIntersection(
                            previouusPoint,
                            point,
                            offsets[0],
                            false,
                            ref ptr);

                    if (tt == null) continue;

                    point = tt.Value;

                    areaEnm = UtilityBeam.AreaEnum.UpLMian;

                    return  area[i];
                }
            }

            // Without bit 64 the search ends; with it, strips under the outline moved down by
            // MaxHeight are tried with offsets[0] negated.
            if ((flag & 64) != 64) return null;

            area = GetSideAreas(size.Width, size.MaxHeight, true);

            for (int i = 0; i < area.Count; i++)
            {
                if (!GeometryHelpers.BoundsOverlap(area[i].ProjectToXYPolygon().Bound, bound, 5)) continue;

                Point3d? tt = area[i].FindLineIntersection(
                                previouusPoint,
                                point,
                                -offsets[0],
                                false,
                                ref ptr);

                if (tt == null) continue;

                point = tt.Value;

                areaEnm = UtilityBeam.AreaEnum.BoLMian;

                return area[i];
            }

            return null;
        }

        /// <summary> 
        /// 得到需要补偿的值 
        /// </summary>
        internal int[] GetSegmentIndices(Point2d a, Point2d b, Point2d? p3, Point2d? p4)
        {
            // One face per polyline; heights at a, b, p3 and p4 are read from them.
            List<UtilityBeam.Area3D> area = Polylines.Select(F => new UtilityBeam.Area3D(F)).ToList();

            Double X = Double.MinValue;

            Double A = Double.MinValue;

            // A missing p3 or p4 starts at Double.MaxValue, counts as done and is never queried;
            // with both missing their difference is 0.
            Double C = p3 == null ? Double.MaxValue : Double.MinValue;

            Double D = p4 == null ? Double.MaxValue : Double.MinValue;

            foreach (var m in area)
            {
                // Each slot keeps the first value other than Double.MinValue; later faces are
                // asked only while some slot still holds Double.MinValue.
                if (X != Double.MinValue && A != Double.MinValue && C != Double.MinValue && D != Double.MinValue) break;

                // When both optional points are given, the loop stops once their two heights are
                // found, even if a or b is still open.
                if (p3 != null && p4 != null && C != Double.MinValue && D != Double.MinValue) break;

                if (X == Double.MinValue) X = m.GetHeightAt(a);

                if (A == Double.MinValue) A = m.GetHeightAt(b);

                if (C == Double.MinValue) C = m.GetHeightAt(p3.Value);

                if (D == Double.MinValue) D = m.GetHeightAt(p4.Value);
            }

            // Rounded height differences between a and b and between p3 and p4.
            return new int[] { GeometryHelpers.RoundToTenth(Abs(X - A)), GeometryHelpers.RoundToTenth(Abs(C - D)) };
        }

        #endregion
        #endregion
        #region 拉伸反拉伸相关

        internal void Draw(Geometry dc, Boolean state,BeamSize size)
        {
            // Nothing is drawn without polylines.
            if (Polylines == null || Polylines.Count == 0) return;

            // With state false the profile is recomputed first; with state true whatever the
            // drawing lists hold from earlier calls is drawn.
            if(!state)
                CalculateBeamProfile(size);

            if (ProfilePoints != null)
            {
                dc.SetColor(System.Drawing.Color.White);

                // Profile followed by the reversed offset line forms one closed outline.
                List<Point2d> nd = ProfilePoints.ToList();

                nd.AddRange(OffsetProfilePoints);

                // The shift by DrawOffset + 1000 is pushed and popped around the drawing so it
                // does not carry over to later drawing on dc.
                dc.PushMatrix();

                dc.Translated(new Point3d(0, -(DrawOffset + 1000), 0));

                dc.DrawPolyline(nd, 1, true);

                dc.PopMatrix();
            }
        }
        #endregion
    }
}
