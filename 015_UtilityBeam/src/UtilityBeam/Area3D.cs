/*
 * Models a planar 3D face as an ordered array of points and answers geometric questions about it:
 * its Z range and bounding box, its normal, heights on its plane, whether a segment crosses it,
 * and whether a point lies on or inside it. Most plane queries start from GetPlaneNormal, which is
 * built from point 0, point 1 and the last point, and anchor the plane at point 0. The point order
 * and winding therefore set both the plane and the sign of every signed distance. GetHeightAt and
 * TrySnapPoint lift a 2D location onto the plane with ComputePlanePoint and then test or snap it.
 * The static helpers filter lists of faces and collect their shared outline edges for callers that
 * work on many faces at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using BeamSettings;
using Grand;
using Snow;
namespace UtilityBeam
{
    public class Area3D
    {
        internal double GetMaxZ()
        {
            // Needs at least one point: GetPoint(0) indexes the array directly, so an empty or
            // null Points throws instead of returning a value.
            double max = GetPoint(0).Z;
            for (int i = 1; i < GetCount(); i++)
            {
                double z = GetPoint(i).Z;
                max = max > z ? max : z;
            }
            return max;
        }

        internal double GetMinZ()
        {
            double min = GetPoint(0).Z;
            for (int i = 1; i < GetCount(); i++)
            {
                double z = GetPoint(i).Z;
                min = min < z ? min : z;
            }
            return min;
        }

        /// <summary>
        /// Shared by every query, and the order matters: normals, anchors and edge pairs (i, i+1,
        /// wrapping to 0) all come from the sequence as stored.
        /// </summary>
        internal Point3d[] Points;
        /// <summary>
        /// A null array counts as zero points here, but methods that call GetPoint(0) still need at
        /// least one point.
        /// </summary>
        internal int GetCount() => Points == null ? 0 : Points.Length;
        internal Vector2d GetEdgeDirection2d()
        {
            Point2d p1 = Points[0].To2d();
            Point2d p2 = Points[0].To2d();
            // Reads at most Points[1]..Points[3] and stops at the first point more than 2 away
            // from point 0 in XY. The result is the unit direction from that point back to point
            // 0.
            for (int i = 1; i < 4; i++)
            {
                if (GeometryHelpers.IsNear2d(p1, Points[i].To2d(), 2)) continue;
                else
                {
                    p2 = Points[i].To2d();
                    break;
                }
            }
            return (p1 - p2).Normal();
        }
        /// <summary>
        /// GetPlaneNormal().Value throws when there are fewer than three points, because the
        /// nullable is empty.
        /// </summary>
        internal Line3d GetNormalAxis() => new Line3d(GetPoint(0), GetPlaneNormal().Value);

        internal Area3D()
        {
        }

        internal Area3D(IList<Point3d> ps)
        {
            // Copies the list into a new array, so later changes to the caller's list do not reach
            // this face.
            Points = ps.ToArray();
        }
        internal Polygon ProjectToXYPolygon() => new Polygon(Points.Select(F => F.To2d()).ToArray());
        // X轴投影
        internal Polygon ProjectToYZPolygon() => new Polygon(Points.Select(F => new Point2d(F.Y, F.Z)).ToArray());
        // Y轴投影
        internal Polygon ProjectToXZPolygon() => new Polygon(Points.Select(F => new Point2d(F.X, F.Z)).ToArray());
        internal Point3d GetPoint(int p) => Points[p];
        internal void SetPoint(int p, Point3d value) => Points[p] = value;

        /// <summary>
        /// Builds an array one shorter that skips index a. The index must be valid, because the
        /// copy fills exactly m - 1 slots.
        /// </summary>
        internal void RemovePointAt(int a)
        {
            int m = GetCount();
            Point3d[] n = new Point3d[m - 1];
            int k = 0;
            for (int i = 0; i < m; i++)
            {
                if (i == a) continue;
                n[k] = Points[i];
                k++;
            }
            Points = n;
        }

        internal double[] GetBoundingBox()
        {
            // Layout is [Xmax, Xmin, Ymax, Ymin, Zmax, Zmin]. With no points, the loop never runs
            // and all six stay zero.
            double[] data = new double[6];
            for (int i = 0; i < GetCount(); i++)
            {
                double x = GetPoint(i).X;
                double y = GetPoint(i).Y;
                double z = GetPoint(i).Z;
                if (i == 0)
                {
                    data[0] = x;// Xmax
                    data[1] = x;// Xmin
                    data[2] = y;// Ymax
                    data[3] = y;// Ymin
                    data[4] = z;// Zmax
                    data[5] = z;// Zmin
                }
                else
                {
                    data[0] = data[0] > x ? data[0] : x;// Xmax
                    data[1] = data[1] < x ? data[1] : x;// Xmin
                    data[2] = data[2] > y ? data[2] : y;// Ymax
                    data[3] = data[3] < y ? data[3] : y;// Ymin
                    data[4] = data[4] > z ? data[4] : z;// Zmax
                    data[5] = data[5] < z ? data[5] : z;// Zmin
                }
            }
            return data;
        }
        // Get Normal Vector3d.
        internal Vector3d? GetPlaneNormal()
        {
            // Fewer than three points cannot define a plane, so callers that use .Value on this
            // result need three or more.
            if (GetCount() < 3) return null;
            Point3d p0 = GetPoint(0);
            Point3d p1 = GetPoint(1);
            // Uses the last point rather than point 2, so both edges meet at point 1 and come from
            // the two neighbours around it. Reversing the order of a planar polygon therefore
            // flips the result.
            Point3d p2 = Points.Last();
            Vector3d v = (p0 - p1).Normal();
            Vector3d n2 = (p2 - p1).Normal();
            Vector3d cross = (v % n2).Normal();
            return cross;
        }
        /// <summary>
        /// Accord Normal Vector calc Z.
        /// </summary>
        /// <param name="a"> Accord [2] Point is Ground </param>
        /// <returns></returns>
        internal Point3d LiftToPlane(Point2d a)
        {
            // A face without a normal gives back the 2D point lifted by To2d's counterpart, with
            // no plane correction.
            Vector3d? normal = GetPlaneNormal();
            if (normal == null) return a.To3d();
            return ComputePlanePoint(normal.Value, GetPoint(0), a);
        }
        // Accord Normal Vector calc Z.
        internal static Point3d ComputePlanePoint(Vector3d a, Point3d b, Point2d c)
        {
            // Solves a·(P − b) = 0 for the Z of P = (c.X, c.Y, z), with b as the plane anchor. A
            // vertical plane makes a·ZAxis zero, so no finite height comes out.
            double z = -(a * (c.To3d() - b) / (a * Vector3d.ZAxis));
            return new Point3d(c.X, c.Y, z);
        }

        // "point" is have Z value.
        // default offset is ?cm.
        internal bool IsSegmentOnOneSide(Point3d a, Point3d b, int c = 1)
        {
            // 取出平面法向量
            Vector3d plane = GetPlaneNormal().Value;
            // 平面方程为 Ax+By+Cz+D = 0 .
            // Normal : (A B C)
            // Page Point : (X0 Y0 Z0)
            // D = -[A B C]·[X0 Y0 Z0]
            // KLine = [A B C]·[X1 Y1 Z1] + D = 0
            // 判断点与平面位置关系
            double KLine1 = plane * (a - GetPoint(0));
            // Both values are signed distances from the plane through point 0 along the unit
            // normal, so their signs tell which side each endpoint is on.
            double KLine2 = plane * (b - GetPoint(0));
            // 判断端点是否在面上.
            int Pos1 = GeometryHelpers.SignWithTolerance(KLine1, c);
            int Pos2 = GeometryHelpers.SignWithTolerance(KLine2, c);
            // Signs that sum to zero (for example 1 and −1) mean the segment crosses the plane and
            // give false. Anything else, including one endpoint within tolerance c, gives true,
            // and GetIntersection then returns null.
            return Pos1 + Pos2 == 0 ? false : !(Pos1 == 0 && Pos2 == 0);
        }

        // 求点(多线外)到 Line(平面到直线矢量差)
        internal Point3d ProjectPointToPlane(Point3d p)
        {
            // 取出平面法向量
            Vector3d normal = GetPlaneNormal().Value;
            // 直线方向矢
            Vector3d v = p - GetPoint(0);
            // 直线问平面的单位矢量. 即 ModPrjNormalV, Project 计算
            Vector3d a = normal * (normal * v);
            // 即 PointInNormalV Point calc
            return GetPoint(0) + (v - a);
        }
        // Pos = 1(In Opoisite Surface).
        // Pos = -1(Up Surface)
        // Pos = 0(OutLine)
        // null if A,B Parallel.
        // check Polygon is CNCC.
        internal Point3d? FindLineIntersection(Point3d a, Point3d b, int c, bool d, ref Point3d? e)
        {
            // 取出平面法向量
            Vector3d plane = GetPlaneNormal().Value;
            // 多线平面坐标
            Point3d p = GetPoint(0);
            // 平面方程为 Ax+By+Cz+D = 0 .
            // Normal : (A B C)
            // Page Point : (X0 Y0 Z0)
            // D = -[A B C]·[X0 Y0 Z0]
            // KLine = [A B C]·[X1 Y1 Z1] + D = 0
            // 判断点与平面位置关系
            double KLine1 = plane * (a - p);
            // Unlike IsSegmentOnOneSide, this uses a fixed tolerance of 5 for the side test.
            double KLine2 = plane * (b - p);
            // 判断端点是否在面上.
            int Pos1 = GeometryHelpers.SignWithTolerance(KLine1, 5);
            int Pos2 = GeometryHelpers.SignWithTolerance(KLine2, 5);
            // Continues only when the two signs sum to zero, such as one endpoint on each side.
            // Otherwise there is no crossing to report.
            if (Pos1 + Pos2 != 0 && (Pos1 != 0 || Pos2 != 0)) return null;
            double K = KLine1 - KLine2;
            // t is where the signed distance along a→b reaches zero. For example, KLine1 = 3 and
            // KLine2 = −1 give K = 4 and t = 0.75, so inPt = a + 0.75·(b − a).
            double t = KLine1 / K;
            Vector3d line = b - a;
            Vector3d lineNormal = line.Normal();
            Point3d inPt = a + (line * t);
            // ModXY Plane Project
            double angle = Math.Acos(plane * Vector3d.ZAxis);
            Vector3d cross = plane % Vector3d.ZAxis;
            Matrax3d mtx = Matrax3d.CreateRotate(cross, angle);
            List<Point2d> P_2d = new List<Point2d>();
            foreach (Point3d pp in Points)
            {
                // Vertices and the hit point are taken relative to point 0 before rotating, so
                // they share one local frame.
                Vector3d p2 = mtx * (pp - p);
                P_2d.Add(new Point2d(p2.X, p2.Y));
            }
            Vector3d intPoint = mtx * (inPt - p);
            Point2d pIntPt = new Point2d(intPoint.X, intPoint.Y);
            bool inPoly = new Polygon(P_2d).PointInPolygon(pIntPt) != 0;

            // With c == 0 no offset plane is needed: a hit inside is returned directly, and a hit
            // outside is stored in e only when d is set.
            if (inPoly && c == 0) return inPt;
            if (!inPoly && c == 0 && d)
            {
                e = inPt;
                return null;
            }
            // From here on, either the hit is inside with a nonzero c, or it is outside with d
            // set. Both cases recompute against the offset plane.
            if (!inPoly && !d) return null;
            // Not In Poly / Has "2" Accord.
            // Correct target poly surface.
            Point3d nP = GetPoint(0) - plane * (double)c;
            KLine1 = plane * (a - nP);
            KLine2 = plane * (b - nP);
            K = KLine1 - KLine2;
            t = KLine1 / K;
            line = b - a;
            lineNormal = line.Normal();
            // lineNormal·Length equals line, so this is the same a + t·(b − a) form as above,
            // evaluated on the offset plane. The inside decision still comes from the unshifted
            // test.
            inPt = a + (lineNormal * line.Length() * t);
            if (inPoly) return inPt;
            if (d) e = inPt;
            return null;
        }
        // 获取与面 A--B 的交点(方向有关)
        internal Point3d? GetIntersection(Point3d a, Point3d b)
        {
            // 取出平面法向量
            Vector3d normal = GetPlaneNormal().Value;
            // 初始点
            Point3d p = GetPoint(0);
            // Correct Target Poly Surface.
            if (this.IsSegmentOnOneSide(a, b)) return null;
            // Reached only when the endpoints straddle the plane by IsSegmentOnOneSide's tolerance
            // of 1, so K is not zero here.
            double KLine1 = normal * (a - p);
            double KLine2 = normal * (b - p);
            double K = KLine1 - KLine2;
            double t = KLine1 / K;
            Vector3d line = b - a;
            Vector3d outV = line.Normal();
            return a + (outV * line.Length() * t);
        }
        internal bool IsPointOnSurface(Point3d a)
        {
            // 取出平面法向量
            Vector3d plane = GetPlaneNormal().Value;
            // When a lies off the line through point 1 and point 0, the plane through a, point 1
            // and point 0 must match the face normal up to sign.
            // 0.9996 allows about 1.6 degrees (acos 0.9996 ≈ 0.028 rad).
            Vector3d normalParrent = (a - GetPoint(1)).Normal();
            // The % product of the edge from point 1 to point 0 and the direction from point 1 to
            // a is a normal of the plane through a, p1 and p0. If a lies on that edge's line, the
            // product is zero and this check is skipped.
            Vector3d normalPolygon = (GetPoint(0) - GetPoint(1)).Normal();
            Vector3d normal = (normalParrent % normalPolygon).Normal();
            // acos(⟨ei,n^⟩)≤ϵ for any edge normal ei
            if (normal != new Vector3d() && Math.Abs(plane * normal) < 0.9996)
            {
                return false;
            }
            // Fan triangulation: each pass tests the triangle (p0, p1, p2), then drops p1. For
            // five points, this tests (0,1,2), (0,2,3) and (0,3,4).
            List<Point3d> pointlist = this.Points.ToList();
            // Minimum item count.
            while (pointlist.Count > 2)
            {
                Point3d bottomPt = pointlist[0];
                Point3d middlePt = pointlist[1];
                Point3d topPt = pointlist[2];
                Vector3d normalView = (middlePt - bottomPt).Normal();
                // Each of the three normals shows which side of one triangle edge a lies on. Equal
                // normals mean a is on the same side of all three edges.
                Vector3d normalLeft = ((a - bottomPt).Normal() % normalView).Normal();
                normalView = (topPt - middlePt).Normal();
                Vector3d normalRight = ((a - middlePt).Normal() % normalView).Normal();
                normalView = (bottomPt - topPt).Normal();
                Vector3d normalBack = ((a - topPt).Normal() % normalView).Normal();
                bool verifyNormal = normalLeft == new Vector3d() && normalRight == normalBack ||// Short as Line
                                    normalRight == new Vector3d() && normalLeft == normalBack ||// Short as Line
                                    normalBack == new Vector3d() && normalRight == normalLeft ||// Short as Line
                                    (normalBack == normalLeft && normalRight == normalBack && normalRight == normalLeft);// Good
                // Returns on the first triangle that contains a. If no triangle of the fan holds
                // it, the loop ends at two points and gives false.
                if (verifyNormal) return true;
                pointlist.RemoveAt(1);
            }
            return false;
        }
        // Project modXY Plane
        internal bool TrySnapPoint(ref Point3d a)
        {
            // Vertices win over edges: a point within 5 of a vertex in XY takes that vertex's full
            // 3D value, including its Z.
            Point2d p2 = a.To2d();
            foreach (Point3d F in Points)
            {
                if (GeometryHelpers.IsNear2d(F.To2d(), p2, 5))
                {
                    a = F;
                    return true;
                }
            }
            int m = GetCount();
            for (int i = 0; i < m; i++)
            {
                // A two-point face has a single edge, 0→1, so the wrapping edge 1→0 is not tested
                // again.
                if (m == 2 && i == 1) return false;
                Point2d k = (i == m - 1 ? GetPoint(0) : GetPoint(i + 1)).To2d();
                // Edges wrap, with the last point paired to point 0. A hit within 3 in XY is
                // lifted onto the plane, so a gets the plane's Z at its own X and Y.
                bool can = GeometryHelpers.IsOnSegment(new SegmentLine2d(GetPoint(i).To2d(), k), p2, 3);
                if (can)
                {
                    Vector3d? n = GetPlaneNormal();
                    // Without a normal (fewer than three points), no edge can lift the point, so
                    // the loop moves on and finally returns false with a unchanged.
                    if (n == null) continue;
                    a = ComputePlanePoint(n.Value, GetPoint(0), p2);
                    return true;
                }
            }
            return false;
        }

        internal void EnsureUpwardNormal()
        {
            Vector3d? normal = GetPlaneNormal();
            if (normal == null) return;
            Vector3d z = Vector3d.ZAxis;
            double dot = z * normal.Value;
            // A normal with positive Z is kept. A downward or exactly horizontal normal (dot ≤ 0)
            // reverses the winding, which flips the normal of a planar polygon.
            if (dot > 0) return;
            Points = Enumerable.Reverse(Points).ToArray();
        }
        // Reset Normal Vector3d to calc Z.
        private Point2d ToPlaneLocal(Point3d a, Vector3d normal, Point3d b)
        {
            // Expresses b relative to a in a frame where the normal is turned onto Z. The returned
            // X and Y are in-plane coordinates, and the dropped Z is the offset from the plane.
            double angle = Math.Acos(normal * Vector3d.ZAxis);
            Vector3d cross = normal % Vector3d.ZAxis;
            Matrax3d mtx = Matrax3d.CreateRotate(cross, angle);
            Vector3d destination = b - a;
            destination = mtx * destination;
            return new Point2d(destination.X, destination.Y);
        }
        // Change Board's Project plane To Ground Accord.
        // Opposite Function ToPlaneLocal.
        private Point3d FromPlaneLocal(Point3d a, Vector3d normal, Point2d b)
        {
            double angle = Math.Acos(normal * Vector3d.ZAxis);
            Vector3d cross = normal % Vector3d.ZAxis;
            // Uses −angle about the same axis to undo ToPlaneLocal's rotation, then adds a back to
            // return to world coordinates.
            Matrax3d mtx = Matrax3d.CreateRotate(cross, -angle);
            Point3d dst = mtx * b.To3d();
            dst.X += a.X;
            dst.Y += a.Y;
            dst.Z += a.Z;
            return dst;
        }
        /// <summary>
        /// Is In Current Polygons ?
        /// It need sort with cross line.
        /// </summary>
        /// <param name="a">Parameters "points3d".</param>
        /// <param name="offset"></param>
        /// <returns></returns>
        internal bool ContainsPoint(Point3d a, int offset = 2)
        {
            Bound3d aBound = new Bound3d(Points);
            double aMaxX = aBound.X2;
            double aMaxY = aBound.Y2;
            double aMaxZ = aBound.Z2;
            double aMinX = aBound.X1;
            double aMinY = aBound.Y1;
            double aMinZ = aBound.Z1;
            // The first filter is the face's box grown by offset on every side. For example, with
            // offset 2, a box with X in 0..10 accepts X from −2 to 12.
            if (a.X > aMaxX + offset) return false;
            else if (a.X < aMinX - offset) return false;
            else if (a.Y > aMaxY + offset) return false;
            else if (a.Y < aMinY - offset) return false;
            else if (a.Z > aMaxZ + offset) return false;
            else if (a.Z < aMinZ - offset) return false;
            else
            {
                // Diameter <= offset;
                // RooDiameter Correct.
                if (Math.Abs(aMaxX - aMinX) < offset)
                {
                    Polygon aPoly = ProjectToYZPolygon();
                    if (aPoly.PointInPolygon(new Point2d(a.Y, a.Z)) == 0)
                        return false;
                }
                if (Math.Abs(aMaxY - aMinY) < offset)
                {
                    Polygon aPoly = ProjectToXZPolygon();
                    if (aPoly.PointInPolygon(new Point2d(a.X, a.Z)) == 0)
                        return false;
                }
                // Is Roof don't auto project !!
                if (Math.Abs(aMaxZ - aMinZ) < offset && !IsInsideProjection(a.To2d()))
                    return false;

                return true;
            }
        }
        internal bool IsInsideProjection(Point2d a)
        {
            Polygon XoyPoly = ProjectToXYPolygon();
            if (XoyPoly.PointInPolygon(a) == 0)
                return false;
            return true;
        }
        internal bool IsInsideXZ(Point3d a)
        {
            Polygon XoyPoly = ProjectToXZPolygon();
            Point2d pa = new Point2d(a.X, a.Z);
            if (XoyPoly.PointInPolygon(pa) == 0)
                return false;
            return true;
        }
        // Return double.MinValue if Not on curretn Surface.
        // Otherwise, return current Z value.
        // Accord "Roof" surface In Current Area3D
        internal double GetHeightAt(Point2d a)
        {
            // The 2D point is placed on the plane first, so the containment test only decides
            // whether it falls within the face's outline.
            Point3d n = LiftToPlane(a);
            if (ContainsPoint(n)) return n.Z;
            // double.MinValue means no height, which lets a caller take the maximum over several
            // faces and ignore misses.
            return double.MinValue;
        }
        internal static List<Area3D> FilterByBounds(List<Area3D> data, Point3d a, Point3d b)
        {
            List<Area3D> sortData = new List<Area3D>();
            Bound2d bound = new Bound2d(new Point2d[] { a.To2d(), b.To2d() });
            bound = GeometryHelpers.Inflate(bound, 5);
            double minZ = Math.Min(a.Z, b.Z);
            double maxZ = Math.Max(a.Z, b.Z);
            foreach (Area3D it in data)
            {
                // Отриц отношение Z Оси
                double currMinZ = Math.Max(it.GetMinZ(), minZ);
                double currMaxZ = Math.Min(it.GetMaxZ(), maxZ);
                // Keeps a face only if the Z intervals overlap. For a segment with Z in 0..3, a
                // face with Z in 2..6 gives 2 ≤ 3 and is kept, while a face with Z in 4..6 gives 4
                // > 3 and is skipped.
                if (currMinZ > currMaxZ) continue;

                Bound2d curve = it.ProjectToXYPolygon().Bound;
                // The XY check uses the segment's box grown by 5, with a further tolerance of 5 in
                // the overlap test.
                if (GeometryHelpers.BoundsOverlap(curve, bound, 5))
                    sortData.Add(it);
            }
            return sortData;
        }
        /// <summary>
        /// The copy owns its own array, so SetPoint on the copy does not write into this face's
        /// array.
        /// </summary>
        internal Area3D Clone() => new Area3D(this.Points.ToList());
        // Draw current Model with Snow.
        internal void DrawOutline(Geometry a) => a.FillPolyline(this.ProjectToXYPolygon());

        // Point Transform.
        internal void TransformPoints(Matrax3d matrax)
        {
            if (Points == null || Points.Length == 0) return;
            for (int i = 0; i < Points.Length; i++)
            {
                // Changes the face in place; any cached projection or normal the caller holds
                // becomes stale.
                Points[i] = Points[i].Transform(matrax);
            }
        }
        // output => Tuple.Item1 = Source Area3D.Item2 = Current Edge
        internal static List<Tuple<Area3D, SegmentLine2d>> CollectBoundaryEdges(List<Area3D> RooAreaList)
        {
            List<Tuple<Area3D, SegmentLine2d>> rData = new List<Tuple<Area3D, SegmentLine2d>>();
            RooAreaList.ForEach(F =>
            {
                Polygon poly = F.ProjectToXYPolygon();
                for (int i = 0; i < poly.Count; i++)
                {
                    // Each XY edge is lengthened by 2 before it is compared or stored, so stored
                    // edges are the extended ones.
                    SegmentLine2d currLine = StaticDebugClass.ExtendSegment(new SegmentLine2d(
                                              poly[i], i == F.GetCount() - 1 ?
                                             poly[0] : poly[i + 1]), 2);
                    bool has = true;
                    foreach (Tuple<Area3D, SegmentLine2d> P in rData)
                    {
                        // An edge counts as a duplicate when both of its endpoints lie within 2 of
                        // an existing edge's endpoints, in either order. For shared edges, the
                        // first face listed keeps the entry.
                        if (!GeometryHelpers.IsNear2d(P.Item2.StartPoint, currLine.StartPoint, 2) &&
                            !GeometryHelpers.IsNear2d(P.Item2.EndPoint, currLine.StartPoint, 2)) continue;
                        // 找到了就验证同边下一个点
                        if (!GeometryHelpers.IsNear2d(P.Item2.StartPoint, currLine.EndPoint, 2) &&
                            !GeometryHelpers.IsNear2d(P.Item2.EndPoint, currLine.EndPoint, 2)) continue;
                        // 同边定义
                        has = false;
                        break;
                    }
                    if (has) rData.Add(new Tuple<Area3D, SegmentLine2d>(F, currLine));
                }
            });
            return rData;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // One line per point, in stored order.
            foreach (Point3d PP in Points) builder.AppendLine(StaticDebugClass.Pt3dToStr(PP));
            return builder.ToString();
        }
    }
}
