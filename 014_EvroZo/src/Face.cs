/*
 * Holds a triangle as three indices into a FacePointList that other faces can share, and answers
 * geometric questions about it: its normal, centroid, box, whether a point lies in it, and which
 * triangles share its indices, coordinates or an edge. Intersect tests the two faces' boxes and
 * the signs of each face's vertices against the other's plane, then builds a Segment for each face
 * along a common line. The three TraceClassify methods set Status against a Solid3d by casting a
 * line from the centroid through that solid's faces. The private Side helpers compare a point with
 * a segment in one coordinate plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grand;
namespace EvroZo
{
    /// <summary>三角面元数据类</summary>
    /// <remarks>各顶点与FacePointList中对应</remarks>
    public class Face
    {
        /// <summary>点相对线段的位置</summary>
        private enum SideResult
        {
            /// <summary>
            /// The code returns true1 when the segment's interpolated coordinate is above the point
            /// by more than the tolerance, false1 when below, gf when within it, and nr when the
            /// segment cannot be interpolated at the point.
            /// </summary>
            true1 = 0,
            false1 = 1,
            gf = 2,
            nr = 3
        }

        /// <summary>
        /// The list is held by reference, so P1, P2 and P3 read whatever the list holds at the time
        /// of the call.
        /// </summary>
        public FacePointList Points;               ///<构成三角形的顶点集
        /// <summary>
        /// These indices are not range-checked; a bad index only fails when P1, P2 or P3 is read.
        /// </summary>
        public int Pi1, Pi2, Pi3;                  ///<三角形各点在Points中的索引
        public FaceStatus Status;                       ///<三角面状态

        /// <summary>
        /// This one static value is shared by every face, so changing it changes the plane-side
        /// tests, HasPoint and the Side helpers for all of them at once.
        /// </summary>
        public static double TOL = 0.0000000001; // 判断精度

        /// <summary>构造函数</summary>
        /// <param name="ps">存放顶点的集合</param>
        /// <param name="v1">第1个顶点的索引</param>
        /// <param name="v2">第2个顶点的索引</param>
        /// <param name="v3">第3个顶点的索引</param>
        public Face(FacePointList ps, int v1, int v2, int v3)
        {
            this.Points = ps;
            this.Pi1 = v1;
            this.Pi2 = v2;
            this.Pi3 = v3;
            // The status stays UNKNOWN until PSClassify or a TraceClassify method sets it.
            this.Status = FaceStatus.UNKNOWN;
        }

        /// <summary>(重新设置)设置各顶点的索引</summary>
        /// <param name="v1">第1个顶点的索引</param>
        /// <param name="v2">第2个顶点的索引</param>
        /// <param name="v3">第3个顶点的索引</param>
        public void SetValue(int v1, int v2, int v3)
        {
            // Only the indices change here; Status keeps its old value.
            this.Pi1 = v1;
            this.Pi2 = v2;
            this.Pi3 = v3;
        }

        /// <summary>第1点</summary>
        public FacePoint P1 { get { return Points[Pi1]; } }
        /// <summary>第2点</summary>
        public FacePoint P2 { get { return Points[Pi2]; } }
        /// <summary>第3点</summary>
        public FacePoint P3 { get { return Points[Pi3]; } }

        /// <summary>通过索引访问三角面顶点</summary>
        /// <param name="i">访问索引号</param>
        /// <returns>相应的顶点</returns>
        /// <remarks>它并不判断索引是否超出范围</remarks>
        public Point3d this[int i]
        {
            get
            {
                // An index above 2 wraps, so 4 gives P2; any negative index falls to the last
                // branch, so -1 gives P3.
                if (i > 2) i %= 3;
                if (i == 0) return P1.Point;
                else if (i == 1) return P2.Point;
                else return P3.Point;
            }
        }

        /// <summary>获取某个三角面边上的点</summary>
        /// <param name="j">边索引号</param>
        /// <returns>点索引</returns>
        public int GetPointID(int j)
        {
            while (j < 0) j += 3;
            while (j > 2) j -= 3;
            // Unlike GetNum, both directions wrap, so -1 gives Pi3 and 5 gives Pi3.
            if (j == 0) return Pi1;
            else if (j == 1) return Pi2;
            else return Pi3;
        }

        /// <summary>简化的访问索引</summary>
        /// <param name="i">0, 1, 2 的索引端口</param>
        /// <returns>相应的索引号</returns>
        public int GetNum(int i)
        {
            // isAdjacent calls this with i + 1 up to 3, which wraps to Pi1 and closes the edge P3
            // to P1.
            if (i > 2) i %= 3;
            if (i == 0) return Pi1;
            else if (i == 1) return Pi2;
            else return Pi3;
        }

        /// <summary>判断三个顶点中是否有重复坐标点</summary>
        public bool isLine
        {
            get
            {
                // The result is true whenever any two indices are equal; two different indices
                // that hold equal coordinates are not detected.
                if ((Pi1 == Pi2) && (Pi2 == Pi3)) return true;
                if ((Pi1 == Pi2) || (Pi1 == Pi3) || (Pi2 == Pi3)) return true;
                return false;
            }
        }

        /// <summary>判断与其它三角面的点索引是否相同</summary>
        /// <param name="f">用来比较的三角形</param>
        /// <returns>true (是) / false (否) </returns>
        public bool equals_point(Face f)
        {
            // Only the three cyclic rotations are accepted, so (0,1,2) matches (1,2,0) but not the
            // reversed (0,2,1).
            if ((this.Pi1 == f.Pi1) && (this.Pi2 == f.Pi2) && (this.Pi3 == f.Pi3)) return true;
            if ((this.Pi1 == f.Pi2) && (this.Pi2 == f.Pi3) && (this.Pi3 == f.Pi1)) return true;
            if ((this.Pi1 == f.Pi3) && (this.Pi2 == f.Pi1) && (this.Pi3 == f.Pi2)) return true;
            return false;
        }

        /// <summary>判断与其它三角面的坐标是否相同</summary>
        /// <param name="f">用来比较的三角形</param>
        /// <returns>true (是) / false (否) </returns>
        public bool equals(Face f)
        {
            // The same cyclic rule applies here, but it compares coordinates through
            // FacePoint.equals, so faces that use different lists or indices can still match.
            Boolean r1 = this.P1.equals(f.P1) && this.P2.equals(f.P2) && this.P3.equals(f.P3);
            Boolean r2 = this.P1.equals(f.P2) && this.P2.equals(f.P3) && this.P3.equals(f.P1);
            Boolean r3 = this.P1.equals(f.P3) && this.P2.equals(f.P1) && this.P3.equals(f.P2);
            if (r1 || r2 || r3) return true;
            return false;
        }

        /// <summary>判断与其它三角面是否相邻(边相邻)</summary>
        /// <param name="f">用来比较的三角形</param>
        /// <returns>true (是) / false (否) </returns>
        public bool isAdjacent(Face f)
        {
            // Each edge (i, i+1) of this face is compared by index with each edge of f in both
            // directions; for example, (0,1,2) and (1,0,5) share edge 0-1 in reverse order, so the
            // result is true.
            int i, j;
            for (i = 0; i < 3; i++)
                for (j = 0; j < 3; j++)
                    if ((f.GetNum(j) == this.GetNum(i)) && (f.GetNum(j + 1) == this.GetNum(i + 1)))
                        return true;
                    else if ((f.GetNum(j) == this.GetNum(i + 1)) && (f.GetNum(j + 1) == this.GetNum(i)))
                        return true;
            return false;
        }

        /// <summary>获取三角面核心点(三个顶点坐标的平均值)</summary>
        public Point3d CorePoint { get { return new Point3d((P1.X / 3 + P2.X / 3 + P3.X / 3), (P1.Y / 3 + P2.Y / 3 + P3.Y / 3), (P1.Z / 3 + P2.Z / 3 + P3.Z / 3)); } }
        /// <summary>获取三角面外包盒</summary>
        public Bound3d Bound { get { return new Bound3d(P1.Point, P2.Point, P3.Point); } }
        
        /// <summary>获取面元的法线</summary>
        public Vector3d Normal
        {
            get
            {
                // The cross product of the edges P1→P2 and P1→P3 gives a normal whose direction
                // follows the vertex order, and it is then scaled to unit length.
                Vector3d v1 = this.P2 - this.P1;
                Vector3d v2 = this.P3 - this.P1;
                return (v1 % v2).Normal();
            }
        }

        /// <summary>计算面的面积</summary>
        private double Area()
        {
            // This is half of |v1|·|v2|·sin of the angle between the edges; for v1=(1,0,0) and
            // v2=(0,1,0) the cosine is 0, the angle is π/2 and the area is 0.5.
            Vector3d v1, v2;
            double d1, d2, r;
            v1 = this.P2 - this.P1;   v2 = this.P3 - this.P1;
            d1 = v1.Length();       d2 = v2.Length();
            double angle = 0;
            Vector3d n1 = v1.Normal(), n2 = v2.Normal();
            double cos = n1 * n2;
            double x = Math.Acos(cos);
            angle = x;
            r = d1 * d2 * Math.Sin(angle) / 2;
            return r;
        }

        /// <summary>根据顶点状态判断面元的状态</summary>
        private bool PSClassify()
        {
            // Vertices are checked in the order P1, P2, P3, and the first one that is INSIDE or
            // OUTSIDE decides; if none is, false is returned and Status is left as it was.
            PointStatus s1 = this.P1.Status, s2 = this.P2.Status, s3 = this.P3.Status;
            if (s1 == PointStatus.INSIDE) { this.Status = FaceStatus.INSIDE; return true; }
            if (s1 == PointStatus.OUTSIDE) { this.Status = FaceStatus.OUTSIDE; return true; }
            if (s2 == PointStatus.INSIDE) { this.Status = FaceStatus.INSIDE; return true; }
            if (s2 == PointStatus.OUTSIDE) { this.Status = FaceStatus.OUTSIDE; return true; }
            if (s3 == PointStatus.INSIDE) { this.Status = FaceStatus.INSIDE; return true; }
            if (s3 == PointStatus.OUTSIDE) { this.Status = FaceStatus.OUTSIDE; return true; }
            return false;
        }

        /// <summary>判断某点到面元的距离数</summary>
        private double Dist(Point3d p)
        {
            // This is the plane equation n·p + d with d = -n·P1; because n has unit length, the
            // value is the signed distance, positive on the side the normal points to.
            Vector3d n = this.Normal;
            double d = -(n.X * this.P1.X + n.Y * this.P1.Y + n.Z * this.P1.Z);
            return (n.X * p.X + n.Y * p.Y + n.Z * p.Z + d);
        }

        /// <summary>判断某点到面元的位置</summary>
        private int DistSign(Point3d p)
        {
            // Distances within TOL of the plane count as 0, so nearly coplanar points give the
            // same sign.
            double d = this.Dist(p);
            if (d > TOL) return 1;
            else if (d < -TOL) return -1;
            return 0;
        }

        /// <summary>三角形求交运算</summary>
        /// <param name="f">所求的第2个三角形</param>
        /// <param name="segment1">交线1</param>
        /// <param name="segment2">交线2</param>
        /// <returns>true(有交线) / false(平行或无交线)</returns>
        public bool Intersect(Face f, out Segment segment1, out Segment segment2)
        {
            segment1 = null;
            segment2 = null;
            // The box test is a cheap rejection made before any plane arithmetic.
            if (!this.Bound.Intersect(f.Bound)) return false;
            // If all three vertices give the same sign (all above, all below, or all in the
            // plane), the triangle does not cross f's plane, so coplanar faces give false as well.
            int p0 = f.DistSign(this.P1.Point);
            int p1 = f.DistSign(this.P2.Point);
            int p2 = f.DistSign(this.P3.Point);
            if (((p0 == p1) && (p1 == p2))) return false;

            int q0 = this.DistSign(f.P1.Point);
            int q1 = this.DistSign(f.P2.Point);
            int q2 = this.DistSign(f.P3.Point);
            if (((q0 == q1) && (q1 == q2))) return false;

            // The line is built from each face's first point and unit normal.
            Line3d intersectLine = new Line3d(new Line3d(P1.Point, this.Normal), new Line3d(f.P1.Point, f.Normal));
            // Each Segment is given the plane-side signs of its own face's vertices; the result is
            // true only when the two segments overlap, and then both are returned.
            Segment b1 = new Segment(intersectLine, this, p0, p1, p2);
            Segment b2 = new Segment(intersectLine, f, q0, q1, q2);
            if (!b1.Intersect(b2)) return false;
            segment1 = b1;
            segment2 = b2;
            return true;
        }

        /// <summary>
        /// Marks the face INSIDE if an odd number of faces of the solid are hit directly below its
        /// centroid, on a +Z line at smaller Z. A coplanar face found anywhere in the
        /// scan gives SAME.
        /// </summary>
        public void TraceClassify(Solid3d solid)
        {
            // The status starts as OUTSIDE and is only changed by a coplanar match or an odd hit
            // count.
            Status = FaceStatus.OUTSIDE;

            Vector3d v1 = Normal;  // this面的法线
            Point3d p = CorePoint; // this面的核心点

            // The line runs through the centroid along +Z; only hits below the centroid are kept.
            Line3d lineup = new Line3d(p, new Vector3d(0, 0, 1));
            List<double> dlist = new List<double>();

            foreach (Face f2 in solid.Faces)
            {
                Vector3d n2 = f2.Normal;

                // A face counts as coplanar when the normals are parallel in either direction
                // (|cos| > 0.999), its first point lies in this face's plane within TOL, and it
                // contains the centroid; it then gives SAME and the scan stops.
                if (Math.Abs(v1 * n2) > 0.999 && Math.Abs(v1 * (f2.P1.Point - p)) < TOL && f2.HasPoint(p))
                {
                    // 面重合
                    Status = FaceStatus.SAME;
                    return;
                }

                // The result has no value when no intersection is found, and such faces add
                // nothing.
                Point3d? pintersect = lineup.Intersection(n2, f2.P1.Point);

                // HasPoint ignores distance from the plane, so it is only safe here because the
                // intersection point already lies in f2's plane.
                if (pintersect.HasValue && pintersect.Value.Z < p.Z && f2.HasPoint(pintersect.Value))
                {
                    dlist.Add(p.Z - pintersect.Value.Z);
                }
            }
            // Hits less than 1 apart count once, as in TraceClassify2, so a line through an edge
            // shared by adjacent triangles is not counted twice.
            if (Overt.Distinct<double>(dlist, (a, b) => Math.Abs(a - b) < 1).Count % 2 > 0) Status = FaceStatus.INSIDE;
        }

        /// <summary>
        /// This works like TraceClassify but casts along +X and counts hits at larger X. Hits
        /// within 1 of each other are merged by the comparer, so, for example, distances 2.0, 2.5
        /// and 7.0 can become two hits, which is even and leaves the status OUTSIDE.
        /// </summary>
        public void TraceClassify2(Solid3d solid)
        {
            Status = FaceStatus.OUTSIDE;

            Vector3d v1 = Normal;  // this面的法线
            Point3d p = CorePoint; // this面的核心点
            Line3d lineup = new Line3d(p, new Vector3d(1, 0, 0));
            List<double> dlist = new List<double>();

            foreach (Face f2 in solid.Faces)
            {
                Vector3d n2 = f2.Normal;

                if (Math.Abs(v1 * n2) > 0.999 && Math.Abs(v1 * (f2.P1.Point - p)) < TOL && f2.HasPoint(p))
                {
                    // 面重合
                    Status = FaceStatus.SAME;
                    return;
                }

                Point3d? pintersect = lineup.Intersection(n2, f2.P1.Point);

                if (pintersect.HasValue && pintersect.Value.X > p.X && f2.HasPoint(pintersect.Value))
                {
                    dlist.Add(pintersect.Value.X - p.X);
                }
            }
            // With no hits the status stays OUTSIDE.
            if (dlist.Count > 0)
            {
                List<double> dlist2 = Overt.Distinct<double>(dlist, (a, b) => Math.Abs(a - b) < 1);
                if (dlist2.Count % 2 > 0) Status = FaceStatus.INSIDE;
            }
        }

        /// <summary>
        /// Casts along this face's own normal and finds the nearest face the line hits within the
        /// starting limit. The sign of that face's normal against the line decides the status: SAME
        /// or OPPOSITE for a hit at the origin, INSIDE or OUTSIDE otherwise. If the nearest face is
        /// perpendicular to the line, Status keeps its previous value.
        /// </summary>
        public void TraceClassify3(Solid3d solid)
        {
            Line3d l = new Line3d(CorePoint, Normal);
            Face pc = null;
            
            // Only hits closer than this starting limit can be chosen.
            double mindis = 99999.8984375;

            for (int i = 0; i < solid.Faces.Count; i++)
            {
                Face f = solid.Faces[i];
                Vector3d n2 = f.Normal;
                
                Point3d? ip = l.Intersection(n2, f.P1.Point);
                if (ip.HasValue == false) continue;

                // Faces whose normal is perpendicular to the line direction are skipped, because
                // the line runs parallel to their plane.
                Boolean covered = Math.Abs(n2 * l.Vector) < TOL;
                if (covered) continue;
                double dis = l.Distance(ip.Value);
                // A hit at the origin that lies inside f wins at once and ends the loop.
                if (Math.Abs(dis) <= TOL)    // 交点在射线原点上，则面面重合
                {
                    if (!f.HasPoint(ip.Value)) continue;
                    pc = f;
                    mindis = 0;
                    break;
                }
                else if (dis > TOL && dis < mindis && f.HasPoint(ip.Value))
                {
                    pc = f;  // pc与射线有交点，但是距离射线原点最近的面
                    mindis = dis;
                }
            }
            if (pc == null)
            {
                Status = FaceStatus.OUTSIDE;
                return;
            }
            // The line direction is this face's normal, so this is the cosine between the two
            // faces' normals.
            double cosValue = pc.Normal * l.Vector;
            if (Math.Abs(mindis) < TOL)
            {
                if (cosValue > TOL) { Status = FaceStatus.SAME; }
                else if (cosValue < -TOL) { Status = FaceStatus.OPPOSITE; }
            }
            else
            {
                if (cosValue > TOL)    // 射线由此穿出，说明此面应位于模型内
                {
                    Status = FaceStatus.INSIDE;
                    return;
                }
                else if (cosValue < -TOL)  // 射线由此穿入，说明此面应位于模型外
                    Status = FaceStatus.OUTSIDE;
            }
        }

        /// <summary>判断一个空间点是否在面元三角形区域内</summary>
        /// <param name="point">用于判断的点</param>
        /// <returns>布尔值，存在则true</returns>
        public bool HasPoint(Point3d point)
        {
            // 按重心坐标判断有无超出三角形

            Vector3d v0 = this.P3.Point - this.P1.Point;
            // The vector v0 runs toward P3 and v1 toward P2, so u is P3's barycentric weight and v
            // is P2's.
            Vector3d v1 = this.P2.Point - this.P1.Point;
            // The dot products measure the point's projection onto the triangle's plane, so a
            // point above or below the triangle also passes.
            Vector3d v2 = point - this.P1.Point;
            double dot00 = v0 * v0;
            double dot01 = v0 * v1;
            double dot02 = v0 * v2;
            double dot11 = v1 * v1;
            double dot12 = v1 * v2;

            // For example, with P1=(0,0,0), P2=(1,0,0), P3=(0,1,0) and the point (0.25,0.25,0),
            // the values are dot00=dot11=1, dot01=0, dot02=dot12=0.25 and invDenom=1, so u=v=0.25
            // and w=0.5, which gives true.
            double invDenom = 1 / (dot00 * dot11 - dot01 * dot01);
            double u = (dot11 * dot02 - dot01 * dot12) * invDenom;
            // Each bound is loosened by TOL, so points on an edge or a vertex count as inside.
            if (u < -TOL || u > 1 + TOL) return false;
            double v = (dot00 * dot12 - dot01 * dot02) * invDenom;
            if (v < -TOL || v > 1 + TOL) return false;
            double w = u + v;
            return (w <= 1 + TOL);
        }

        /// <summary>在YZ平面上判断线段相对某点的位置</summary>
        /// <param name="a">判断点a</param>
        /// <param name="b">线段坐标点b</param>
        /// <param name="c">线段坐标点c</param>
        /// <returns>true1(线段在点上方), false1(线段在点下方), gf(点在线段上), nr(点不在线段区间内)</returns>
        private SideResult SideYZ(Grand.Point3d a, Grand.Point3d b, Grand.Point3d c)
        {
            // The segment must span some Y and the point's Y must lie between b.Y and c.Y, bounds
            // included and in either order; otherwise the result is nr.
            if (Math.Abs(b.Y - c.Y) > TOL)
                if (a.Y >= b.Y && a.Y <= c.Y || a.Y <= b.Y && a.Y >= c.Y)
                {
                    // The line Z = kY + t passes through b and c, and y holds its Z at a.Y; for
                    // example, b=(·,0,0), c=(·,2,4) and a=(·,1,1) give k=2, t=0 and y=2 > 1, so
                    // the result is true1.
                    double k = (c.Z - b.Z) / (c.Y - b.Y);
                    double t = b.Z - k * b.Y;
                    double y = k * a.Y + t;
                    if (y > a.Z + TOL )
                        return SideResult.true1;
                    else if (y < a.Z - TOL )
                        return SideResult.false1;
                    else
                        return SideResult.gf;
                }
            return SideResult.nr;
        }

        /// <summary>在XZ平面上判断线段相对某点的位置</summary>
        /// <param name="a">判断点a</param>
        /// <param name="b">线段坐标点b</param>
        /// <param name="c">线段坐标点c</param>
        /// <returns>true1(线段在点上方), false1(线段在点下方), gf(点在线段上), nr(点不在线段区间内)</returns>
        private SideResult SideXZ(Grand.Point3d a, Grand.Point3d b, Grand.Point3d c)
        {
            if (Math.Abs(b.X - c.X) > TOL)
                if (a.X >= b.X && a.X <= c.X || a.X <= b.X && a.X >= c.X)
                {
                    // This is the same interpolation as SideYZ, using X in place of Y.
                    double k = (c.Z - b.Z) / (c.X - b.X);
                    double t = b.Z - k * b.X;
                    double y = k * a.X + t;
                    if (y > a.Z + TOL )
                        return SideResult.true1;
                    else if (y < a.Z - TOL)
                        return SideResult.false1;
                    else
                        return SideResult.gf;
                }
            return SideResult.nr;
        }
        /// <summary>在XY平面上判断线段相对某点的位置</summary>
        /// <param name="a">判断点a</param>
        /// <param name="b">线段坐标点b</param>
        /// <param name="c">线段坐标点c</param>
        /// <returns>true1(线段在点上方), false1(线段在点下方), gf(点在线段上), nr(点不在线段区间内)</returns>
        private SideResult SideXY(Grand.Point3d a, Grand.Point3d b, Grand.Point3d c)
        {
            if (Math.Abs(b.X - c.X) > TOL)
                if (a.X >= b.X && a.X <= c.X || a.X <= b.X && a.X >= c.X)
                {
                    // Here Y is interpolated from X and compared with a.Y instead of a.Z.
                    double k = (c.Y - b.Y) / (c.X - b.X);
                    double t = b.Y - k * b.X;
                    double y = k * a.X + t;
                    if (y > a.Y + TOL)
                        return SideResult.true1;
                    else if (y < a.Y - TOL)
                        return SideResult.false1;
                    else
                        return SideResult.gf;
                }
            return SideResult.nr;
        }   

        /// <summary>在XY平面上按给定精度判断线段相对某点的位置</summary>
        /// <param name="a">判断点a</param>
        /// <param name="b">线段坐标点b</param>
        /// <param name="c">线段坐标点c</param>
        /// <param name="d">精度</param>
        /// <returns>true1(线段在点上方), false1(线段在点下方), gf(点在线段上), nr(点不在线段区间内)</returns>
        private SideResult SideXYWithin(Grand.Point3d a, Grand.Point3d b, Grand.Point3d c, double d)
        {
            // The segment still has to span more than TOL in X, but the range and the gf band are
            // widened by d, and the range limits are strict.
            if (Math.Abs(b.X - c.X) > TOL)
                if (a.X > b.X - d && a.X < c.X + d || a.X < b.X + d && a.X > c.X - d)
                {
                    double k = (c.Y - b.Y) / (c.X - b.X);
                    double t = b.Y - k * b.X;
                    double y = k * a.X + t;
                    if (y > a.Y + d)
                        return SideResult.true1;
                    else if (y < a.Y - d)
                        return SideResult.false1;
                    else
                        return SideResult.gf;
                }
            return SideResult.nr;
        }

        /// <summary>判断某点是否在三角面上</summary>
        /// <param name="pt">用于判断的点</param>
        /// <param name="wc">精度</param>
        /// <returns>布尔值，在面上则true</returns>
        public bool isOnPoint(Grand.Point3d pt, double wc)
        {
            // The box filter only checks X and Y, widened by wc; the final test is HasPoint, which
            // uses TOL rather than wc.
            Grand.Bound3d bound = this.Bound;
            if (pt.X < bound.X1 - wc || pt.X > bound.X2 + wc || pt.Y < bound.Y1 - wc || pt.Y > bound.Y2 + wc)
            { return false; }
            return HasPoint(pt);
        }
    }
}
