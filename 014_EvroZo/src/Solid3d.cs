/*
 * Builds triangle meshes and combines them by union, intersection and difference. A Solid3d holds
 * a shared point list, triangles that index into it, and a bounding box. Each Boolean operation
 * copies both inputs and moves them by a translation built from the merged box's core point. It
 * then cuts every triangle of each copy along the other's triangles, classifies the pieces against
 * the other solid, keeps the pieces whose status matches a mask, moves the result back, and
 * re-cuts overlapping collinear edges in CombineFace. The nested FaceLink class groups
 * edge-connected, nearly coplanar triangles into regions and chains each region's outer edges into
 * rings. Those rings are returned as planes or re-triangulated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grand;
using Snow;
namespace EvroZo
{
    public class Solid3d
    {
        /// <summary>
        /// Shared vertex list; faces hold indices into it, so AddFace, the Inset* methods and
        /// CheckLine all append or reuse entries here rather than storing coordinates on faces.
        /// </summary>
        public FacePointList Points;
        public List<Face> Faces;

        /// <summary>
        /// Tested by Intersect before any splitting, so it must be current; Transform, ReadFiele,
        /// the builders and the Boolean results set it, while AddFace, the default constructor and
        /// Arrangement leave it as it was.
        /// </summary>
        public Bound3d Bound;

        /// <summary>
        /// Tolerance for comparing distances along a cut segment in ExistNewFace and for
        /// collinearity and overlap tests in CheckLine; it is static and writable, so changing it
        /// affects every solid.
        /// </summary>
        public static double TOL = 1e-10;

        public Solid3d()
        {
            Points = new FacePointList();
            Faces = new List<Face>();
        }

        /// <summary>
        /// 复制构造
        /// </summary>
        public Solid3d(Solid3d s)
        {
            Points = new FacePointList();
            Faces = new List<Face>();

            // Faces are rebuilt from their three indices against the copied point list, so the
            // copy's faces refer to its own points and the two solids never share a face list.
            Points = new FacePointList(s.Points);
            Faces = s.Faces.Select(x => new Face(Points, x.Pi1, x.Pi2, x.Pi3)).ToList();

            // Copied as is, not recomputed from the points.
            Bound = s.Bound;
        }

        public void WriteFiele(SnowFile f)
        {
            // Layout is point count, each point, face count, then three indices per face;
            // ReadFiele reads exactly this order. Point and face statuses are not written.
            f.WriteInt32(Points.Count);
            for (int i = 0; i < Points.Count; ++i)
                f.WritePoint3d(Points[i].Point);

            f.WriteInt32(Faces.Count);
            for (int i = 0; i < Faces.Count; ++i)
            {
                Face face = Faces[i];
                f.WriteInt32(face.Pi1);
                f.WriteInt32(face.Pi2);
                f.WriteInt32(face.Pi3);
            }
        }

        public void ReadFiele(SnowFile f)
        {
            // Current contents are discarded, and points are read back in written order, so the
            // stored face indices stay valid.
            Points = new FacePointList();
            Faces = new List<Face>();

            int count = f.ReadInt32();
            for (int i = 0; i < count; ++i)
                Points.Add(f.ReadPoint3d());

            count = f.ReadInt32();
            for (int i = 0; i < count; ++i)
                Faces.Add(new Face(Points, f.ReadInt32(), f.ReadInt32(), f.ReadInt32()));

            Bound = Points.Bound();
        }

        void AddFace(int a, int b, int c)
        {
            // Rejects triangles with a repeated index, such as (4,4,7), which would have no area.
            if (a == b || a == c || b == c) return;
            Faces.Add(new Face(Points, a, b, c));
        }

        void AddFace(Point3d p1, Point3d p2, Point3d p3)
        {
            // Each point is added with BOUNDARY status; if two of them come back as the same
            // index, the triangle is dropped below.
            int a = Points.Add(p1, PointStatus.BOUNDARY),
                b = Points.Add(p2, PointStatus.BOUNDARY),
                c = Points.Add(p3, PointStatus.BOUNDARY);
            if (a == b || a == c || b == c) return;
            Faces.Add(new Face(Points, a, b, c));
        }

        /// <summary>
        /// st1 and st2 are bit masks that AddFaces tests against each face's status. Returns null
        /// when the two boxes don't overlap or when no face survives the selection.
        /// </summary>
        static Solid3d SolidOperation(Solid3d s11, Solid3d s21, FaceStatus st1, FaceStatus st2)
        {
            if (!s11.Bound.Intersect(s21.Bound)) return null;

            Solid3d s1 = new Solid3d(s11);
            Solid3d s2 = new Solid3d(s21);

            // Both copies are moved by one translation built from the merged box's core point; the
            // translation built at the end uses the same point to move the result back.
            Bound3d cb = s1.Bound;
            cb.Merge(s2.Bound);
            Point3d po = cb.CorePoint();
            var p = Matrax3d.CreateTranslated(po.ToVector().R());
            s1.Transform(p);
            s2.Transform(p);

            // Each copy is cut by the other in turn, and the second call already sees s1's cut
            // faces; classification runs only after both cuts, so it judges pieces that were cut
            // along the other surface.
            s1.SplitFaces(s2);
            s2.SplitFaces(s1);

            s1.Classify(s2);
            s2.Classify(s1);

            // AddFaces re-adds points by coordinates, so the result builds its own point list
            // instead of sharing either input's.
            Solid3d s = new Solid3d();

            s.AddFaces(s1, st1);
            s.AddFaces(s2, st2);

            if (s.Faces.Count == 0)
                return null;

            p = Matrax3d.CreateTranslated(po.ToVector());
            s.Transform(p);

            // The box is recomputed after moving back; CombineFace then repairs edges that overlap
            // without sharing vertices.
            s.Bound = s.Points.Bound();
            s.CombineFace();
            return s;
        }

        public static Solid3d Union(Solid3d s1, Solid3d s2)
        {
            // Keeps s1 faces whose status shares a bit with INV_INSIDE and s2 faces whose status
            // shares a bit with OUTSIDE.
            return SolidOperation(s1, s2,FaceStatus.INV_INSIDE,FaceStatus.OUTSIDE);
        }

        public static Solid3d Intersec(Solid3d s1, Solid3d s2)
        {
            // Keeps s1 faces sharing a bit with INV_OUTSIDE and s2 faces sharing a bit with
            // INSIDE.
            return SolidOperation(s1, s2, FaceStatus.INV_OUTSIDE, FaceStatus.INSIDE);
        }

        public static Solid3d Difference(Solid3d s1, Solid3d s2)
        {
            // Follows the same steps as SolidOperation, except that the first copy is classified
            // with Classify2 and the second copy's triangles are flipped before they are
            // collected.
            if (!s1.Bound.Intersect(s2.Bound))
                return null;

            Solid3d copy1 = new Solid3d(s1);
            Solid3d copy2 = new Solid3d(s2);

            Bound3d cb = copy1.Bound;
            cb.Merge(copy2.Bound);
            Point3d po = cb.CorePoint();
            var p = Matrax3d.CreateTranslated(po.ToVector().R());
            copy1.Transform(p);
            copy2.Transform(p);

            copy1.SplitFaces(copy2);
            copy2.SplitFaces(copy1);

            copy1.Classify2(copy2);
            copy2.Classify(copy1);

            Solid3d s = new Solid3d();

            s.AddFaces(copy1, FaceStatus.OUTSIDE);


            // The flip runs after classification, so the INSIDE test below reads the statuses the
            // faces got before the flip; the kept pieces then enter the result with reversed
            // vertex order.
            copy2.FanZuan();
            s.AddFaces(copy2, FaceStatus.INSIDE);

            if (s.Faces.Count == 0)
                return null;

            p = Matrax3d.CreateTranslated(po.ToVector());
            s.Transform(p);

            s.Bound = s.Points.Bound();
            s.CombineFace();
            return s;
        }

        void AddFaces(Solid3d s, FaceStatus status)
        {
            // A zero mask copies nothing. Otherwise only faces that are not lines and whose status
            // shares a bit with the mask are copied by coordinates; AddFace(int) still drops any
            // face whose points collapse to fewer than three indices.
            int iStatus = (int)status;
            if (iStatus == 0)
                return;
            for (int i = 0; i < s.Faces.Count; ++i)
            {
                Face f = s.Faces[i];
                if (!f.isLine && ((int)f.Status & iStatus) != 0)
                {
                    var pi1 = Points.Add(f.P1.Point, PointStatus.UNKNOWN);
                    var pi2 = Points.Add(f.P2.Point, PointStatus.UNKNOWN);
                    var pi3 = Points.Add(f.P3.Point, PointStatus.UNKNOWN);
                    AddFace(pi1,pi2,pi3);
                }
            }
        }

        public void FanZuan()
        {
            // Swapping the second and third index reverses each triangle's vertex order, e.g.
            // (0,2,1) becomes (0,1,2); points are untouched.
            for (int i = 0; i < Faces.Count; ++i)
            {
                var pi = Faces[i].Pi2;
                Faces[i].Pi2 = Faces[i].Pi3;
                Faces[i].Pi3 = pi;
            }
        }

        void Classify(Solid3d s)
        {
            for(int i=0;i<Faces.Count;++i)
            {
                // Each face stores its own classification against s; nothing is returned.
                Faces[i].TraceClassify(s);
            }
        }

        void Classify2(Solid3d s)
        {
            for (int i = 0; i < Faces.Count; ++i)
            {
                Faces[i].TraceClassify2(s);
            }
        }

        /// <summary>
        /// 利用 s 里的面分割自己
        /// </summary>
        public void SplitFaces(Solid3d s)
        {
            // Nothing changes when the boxes don't overlap.
            if(!Bound.Intersect(s.Bound))
                return;

            // A snapshot is needed because SplitFace appends surviving and newly cut faces to
            // Faces through AddFace while the old faces are still being read.
            var faces = Faces.ToList();
            Faces = new List<Face>();

            for (int i = 0; i < faces.Count; ++i)
            {
                SplitFace(faces[i],s,0);
            }
        }

        /// <summary>
        /// Recursively cuts f by the faces of s from index i onward; pieces that no face of s cuts
        /// are appended to Faces.
        /// </summary>
        void SplitFace(Face f, Solid3d s, int i)
        {
            // A face whose box misses the other solid's box is kept whole without testing any face
            // of s.
            if (!f.Bound.Intersect(s.Bound))
            {
                AddFace(f.Pi1,f.Pi2,f.Pi3);
                return;
            }

            while(i<s.Faces.Count)
            {
                Face s1 = s.Faces[i];
                Segment tr1, tr2;
                // Cuts only when the triangles intersect, tr1's GetStrong is at least 2 and tr2's
                // is nonzero.
                if (f.Intersect(s1, out tr1, out tr2) && 
                    tr1.GetStrong() >= 2 &&
                    tr2.GetStrong() != 0)
                {
                    // Each piece resumes at i + 1, so faces of s at or before i are not tested
                    // again on it. f is cleared so the uncut original is not also kept.
                    var sp = ExistNewFace(f, tr1, tr2);
                    if (sp != null)
                    {
                        f = null;
                        for (int j = 0; j < sp.Length; ++j)
                            SplitFace(sp[j], s, i + 1);
                        break;
                    }
                }
                ++i;
            }
            if (f != null)
            {
                AddFace(f.Pi1, f.Pi2, f.Pi3);
            }
        }

        //根据 tr1 立即分割 f
        Face[] ExistNewFace(Face f, Segment tr1, Segment tr2)
        {
            // tr1 is f's cut segment; its span is clipped to the overlap with tr2, and the kind of
            // each clipped end (vertex, edge or face interior) picks how f is split.
            FacePoint p10 = tr1.StartPoint, p11 = tr1.EndPoint;
            Point3d p20, p21;
            SegmentStatus s1, s2;
            // Example: tr1 spans distances 0 to 10 and tr2 spans 3 to 12. The start moves to tr2's
            // start at 3 with tr1's MiddleType. Since 12 is not below 10, the end stays at tr1's
            // end with tr1's EndType.
            if (tr2.StartDist > tr1.StartDist + TOL)
            {
                p20 = tr2.StartPos;
                s1 = tr1.MiddleType;
            }
            else
            {
                p20 = tr1.StartPos;
                s1 = tr1.StartType;
            }
            if (tr2.EndDist < tr1.EndDist - TOL)
            {
                p21 = tr2.EndPos;
                s2 = tr1.MiddleType;
            }
            else
            {
                p21 = tr1.EndPos;
                s2 = tr1.EndType;
            }
            SegmentStatus sm = tr1.MiddleType;
            // When both ends fall on vertices, no new point is needed and f stays whole.
            if (s1 == SegmentStatus.VERTEX && s2 == SegmentStatus.VERTEX)
                return null;
            // A vertex end marks the matching end point of tr1 as BOUNDARY.
            if (s1 == SegmentStatus.VERTEX)
                p10.Status = PointStatus.BOUNDARY;
            if (s2 == SegmentStatus.VERTEX)
                p11.Status = PointStatus.BOUNDARY;
            // Vertex+edge gives 2 pieces, vertex+face 3, edge+edge 3, edge+face 4 and face+face 5;
            // any other mix returns null and f is kept.
            if (s1 == SegmentStatus.VERTEX && s2 == SegmentStatus.EDGE)
            {
                return InsetPointOnLine(f, p21, p11);
            }
            else if (s1 == SegmentStatus.EDGE && s2 == SegmentStatus.VERTEX)
            {
                return InsetPointOnLine(f, p20, p10);
            }
            else if (s1 == SegmentStatus.VERTEX && s2 == SegmentStatus.FACE)
            {
                return InsetPointOnFace(f, p21, p10);
            }
            else if (s1 == SegmentStatus.FACE && s2 == SegmentStatus.VERTEX)
            {
                return InsetPointOnFace(f, p20, p11);
            }
            else if (s1 == SegmentStatus.EDGE && s2 == SegmentStatus.EDGE)
            {
                return InsetLineOnLine(f, p20, p21,p10, p11);
            }
            else if (s1 == SegmentStatus.EDGE && s2 == SegmentStatus.FACE)
            {
                return InsetLineOnFace(f, p20, p21, p10);
            }
            else if (s1 == SegmentStatus.FACE && s2 == SegmentStatus.EDGE)
            {
                return InsetLineOnFace(f, p21, p20, p11);
            }
            else if (s1 == SegmentStatus.FACE && s2 == SegmentStatus.FACE)
            {
                // With both ends inside f, the chosen vertex is the one whose direction from p21
                // is most nearly parallel to the segment (largest absolute cosine); ties fall to
                // P3.
                var t = p20 - p21;
                var t1 = t.Normal();
                double dis1 = Math.Abs(t1 * (p21 - f.P1.Point).Normal());
                double dis2 = Math.Abs(t1 * (p21 - f.P2.Point).Normal());
                double dis3 = Math.Abs(t1 * (p21 - f.P3.Point).Normal());
                int an;
                Point3d pn1;
                if (dis1 > dis2 && dis1 > dis3)
                {
                    an = 1;
                    pn1 = f.P1.Point;
                }
                else if (dis2 > dis3 && dis2 > dis1)
                {
                    an = 2;
                    pn1 = f.P2.Point;
                }
                else
                {
                    an = 3;
                    pn1 = f.P3.Point;
                }
                var c = pn1 - p20;
                // The end farther from that vertex is passed first, as InsetFaceOnFace joins its
                // second point to the chosen vertex.
                if (c.Length() > (pn1 - p21).Length())
                    return InsetFaceOnFace(f, p20, p21, an);
                else
                    return InsetFaceOnFace(f, p21, p20, an);
            }
            return null;
        }

        Face[] InsetPointOnLine(Face f1, Point3d p1,FacePoint p2)
        {
            // p2 names the first vertex, in winding order, of the edge that p1 splits; e.g. when
            // p2 is P1, edge P1–P2 is cut at X, giving (P1,X,P3) and (X,P2,P3).
            var p1i = Points.Add(p1, PointStatus.BOUNDARY);
            Face[] fs = new Face[2];
            if (p2.Equals(f1.P1))
            {
                fs[0] = new Face(Points, f1.Pi1, p1i, f1.Pi3);
                fs[1] = new Face(Points, p1i, f1.Pi2, f1.Pi3);
            }
            else if (p2.Equals(f1.P2))
            {
                fs[0] = new Face(Points, f1.Pi2, p1i, f1.Pi1);
                fs[1] = new Face(Points, p1i, f1.Pi3, f1.Pi1);
            }
            else
            {
                fs[0] = new Face(Points, f1.Pi3, p1i, f1.Pi2);
                fs[1] = new Face(Points, p1i, f1.Pi1, f1.Pi2);
            }
            return fs;
        }

        Face[] InsetPointOnFace(Face f1, Point3d p1,FacePoint p2)
        {
            // All three branches build the same fan of triangles around the interior point; p2
            // only rotates their order in the returned array.
            var p1i = Points.Add(p1, PointStatus.BOUNDARY);
            Face[] fs = new Face[3];
            if (p2.Equals(f1.P1))
            {
                fs[0] = new Face(Points, f1.Pi1, f1.Pi2, p1i);
                fs[1] = new Face(Points, f1.Pi2, f1.Pi3, p1i);
                fs[2] = new Face(Points, f1.Pi3, f1.Pi1, p1i);
            }
            else if (p2.Equals(f1.P2))
            {
                fs[0] = new Face(Points, f1.Pi2, f1.Pi3, p1i);
                fs[1] = new Face(Points, f1.Pi3, f1.Pi1, p1i);
                fs[2] = new Face(Points, f1.Pi1, f1.Pi2, p1i);
            }
            else
            {
                fs[0] = new Face(Points, f1.Pi3, f1.Pi1, p1i);
                fs[1] = new Face(Points, f1.Pi1, f1.Pi2, p1i);
                fs[2] = new Face(Points, f1.Pi2, f1.Pi3, p1i);
            }
            return fs;
        }

        Face[] InsetLineOnLine(Face f1, Point3d p1, Point3d p2, FacePoint p3, FacePoint p4)
        {
            // When p3,p4 are consecutive vertices A,B with C next, the three faces tile the
            // triangle with p1 on edge A–B and p2 on edge B–C: corner B is cut off as (p1,B,p2),
            // and the rest is split from A. If p3,p4 come reversed (B,A), p1 and p2 swap roles.
            Face[] fs = new Face[3];
            var p1i = Points.Add(p1, PointStatus.BOUNDARY);
            var p2i = Points.Add(p2, PointStatus.BOUNDARY);
            if (p3.Equals(f1.P1) && p4.Equals(f1.P2))
            {
                fs[0] = new Face(Points, f1.Pi1, p1i, p2i);
                fs[1] = new Face(Points, f1.Pi1, p2i, f1.Pi3);
                fs[2] = new Face(Points, p1i, f1.Pi2, p2i);
            }
            else if (p3.Equals(f1.P2) && p4.Equals(f1.P1))
            {
                fs[0] = new Face(Points, f1.Pi1, p2i, p1i);
                fs[1] = new Face(Points, f1.Pi1, p1i, f1.Pi3);
                fs[2] = new Face(Points, p2i, f1.Pi2, p1i);
            }
            else if (p3.Equals(f1.P2) && p4.Equals(f1.P3))
            {
                fs[0] = new Face(Points, f1.Pi2, p1i, p2i);
                fs[1] = new Face(Points, f1.Pi2, p2i, f1.Pi1);
                fs[2] = new Face(Points, p1i, f1.Pi3, p2i);
            }
            else if (p3.Equals(f1.P3) && p4.Equals(f1.P2))
            {
                fs[0] = new Face(Points, f1.Pi2, p2i, p1i);
                fs[1] = new Face(Points, f1.Pi2, p1i, f1.Pi1);
                fs[2] = new Face(Points, p2i, f1.Pi3, p1i);
            }
            else if (p3.Equals(f1.P3) && p4.Equals(f1.P1))
            {
                fs[0] = new Face(Points, f1.Pi3, p1i, p2i);
                fs[1] = new Face(Points, f1.Pi3, p2i, f1.Pi2);
                fs[2] = new Face(Points, p1i, f1.Pi1, p2i);
            }
            else
            {
                fs[0] = new Face(Points, f1.Pi3, p2i, p1i);
                fs[1] = new Face(Points, f1.Pi3, p1i, f1.Pi2);
                fs[2] = new Face(Points, p2i, f1.Pi1, p1i);
            }
            return fs;
        }

        Face[] InsetLineOnFace(Face f1, Point3d p1, Point3d p2, FacePoint p3)
        {
            // p3 names the vertex that starts the edge holding p1. For p3 = P1, edge P1–P2 is
            // split at p1, and the four faces fan around the interior point p2.
            Face[] fs = new Face[4];
            var p1i = Points.Add(p1, PointStatus.BOUNDARY);
            var p2i = Points.Add(p2, PointStatus.BOUNDARY);
            if (p3.Equals(f1.P1))
            {
                fs[0] = new Face(Points, f1.Pi1, p1i, p2i);
                fs[1] = new Face(Points, p1i, f1.Pi2, p2i);
                fs[2] = new Face(Points, f1.Pi2, f1.Pi3, p2i);
                fs[3] = new Face(Points, f1.Pi3, f1.Pi1, p2i);
            }
            else if (p3.Equals(f1.P2))
            {
                fs[0] = new Face(Points, f1.Pi2, p1i, p2i);
                fs[1] = new Face(Points, p1i, f1.Pi3, p2i);
                fs[2] = new Face(Points, f1.Pi3, f1.Pi1, p2i);
                fs[3] = new Face(Points, f1.Pi1, f1.Pi2, p2i);
            }
            else
            {
                fs[0] = new Face(Points, f1.Pi3, p1i, p2i);
                fs[1] = new Face(Points, p1i, f1.Pi1, p2i);
                fs[2] = new Face(Points, f1.Pi1, f1.Pi2, p2i);
                fs[3] = new Face(Points, f1.Pi2, f1.Pi3, p2i);
            }
            return fs;
        }

        /// <summary>
        /// times picks the vertex chosen in ExistNewFace. For times 1, p1 forms a triangle with the
        /// opposite edge P2–P3, p2 joins P1 through (P2,p2,P1) and (P3,P1,p2), and two triangles
        /// fill between p1 and p2; 2 and 3 rotate this to P2 and P3.
        /// </summary>
        Face[] InsetFaceOnFace(Face f1, Point3d p1, Point3d p2, int times)
        {
            var p1i = Points.Add(p1,PointStatus.BOUNDARY);
            var p2i = Points.Add(p2,PointStatus.BOUNDARY);
            Face[] fs = new Face[5];
            if (times == 1)
            {
                fs[0] = new Face(Points, f1.Pi2, f1.Pi3, p1i);
                fs[1] = new Face(Points, f1.Pi2, p1i, p2i);
                fs[2] = new Face(Points, f1.Pi3, p2i, p1i);
                fs[3] = new Face(Points, f1.Pi2, p2i, f1.Pi1);
                fs[4] = new Face(Points, f1.Pi3, f1.Pi1, p2i);
            }
            else if (times == 2)
            {
                fs[0] = new Face(Points, f1.Pi3, f1.Pi1, p1i);
                fs[1] = new Face(Points, f1.Pi3, p1i, p2i);
                fs[2] = new Face(Points, f1.Pi1, p2i, p1i);
                fs[3] = new Face(Points, f1.Pi3, p2i, f1.Pi2);
                fs[4] = new Face(Points, f1.Pi1, f1.Pi2, p2i);
            }
            else
            {
                fs[0] = new Face(Points, f1.Pi1, f1.Pi2, p1i);
                fs[1] = new Face(Points, f1.Pi1, p1i, p2i);
                fs[2] = new Face(Points, f1.Pi2, p2i, p1i);
                fs[3] = new Face(Points, f1.Pi1, p2i, f1.Pi3);
                fs[4] = new Face(Points, f1.Pi2, f1.Pi3, p2i);
            }
            return fs;
        }

        public void Transform(Matrax3d m)
        {
            // Faces hold indices, so moving points in place moves every face; the box is
            // recomputed afterwards.
            for (int i = 0; i < Points.Count; ++i)
                Points[i].Point = Points[i].Point.Transform(m);
            Bound = Points.Bound();
        }

        //对三角形分割后，需要去掉 有重复线段的三角形
        void CombineFace()
        {
            // Compares each pair of faces. CheckLine may rewrite both and append new faces, and
            // faces that became lines are removed. x is read once per i, so faces appended during
            // that pass get their own turn as i later.
            for (int i = 0; i < Faces.Count; i++)
            {
                int x = Faces.Count;
                for (int j = i + 1; j < x; ++j)
                {
                    CheckLine(Faces[i], Faces[j]);
                    if (Faces[j].isLine)
                    {
                        Faces.RemoveAt(j);
                        j--;
                    }
                    // Once face i is a line, comparing it further is pointless; it is removed
                    // below, and i-- revisits the index now holding the next face.
                    if (Faces[i].isLine)
                        break;
                }
                if (Faces[i].isLine)
                {
                    Faces.RemoveAt(i);
                    i--;
                }
            }
        }

        void CheckLine(Face f1, Face f2)
        {
            // Skips pairs that isAdjacent reports and pairs whose boxes miss. Otherwise it looks
            // for an f2 edge lying on the line of an f1 edge and splits one or both faces at the
            // other's end points, so the overlapping edges end up sharing vertices.
            if (f1.isAdjacent(f2)) return;
            if (!f1.Bound.Intersect(f2.Bound)) return;
            for (int i = 0; i < 3; ++i)
            {
                Vector3d d1 = (f1[i + 1] - f1[i]).Normal();
                for (int j = 0; j < 3; ++j)
                {
                    Vector3d d2 = f2[j] - f1[i];
                    Vector3d d3 = f2[j + 1] - f1[i];
                    // Both end points of f2's edge j are within TOL of the line through f1's edge
                    // i, measured by the cosine to its direction.
                    if (Math.Abs(d1 * d2.Normal()) > (1 - TOL) && Math.Abs(d1 * d3.Normal()) > (1 - TOL))
                    {
                        // d1Le is the length of f1's edge; d1L and d2L are the positions of f2[j]
                        // and f2[j+1] along it from f1[i]. If both lie at or before the start, or
                        // both at or after the end, the edges don't overlap.
                        double d1Le = d1 * (f1[i + 1] - f1[i]);
                        double d1L = d1 * d2;
                        double d2L = d1 * d3;
                        if (d1L < TOL && d2L < TOL || d1L > d1Le - TOL && d2L > d1Le - TOL)
                            return;
                        // f2's edge ends at f1's start vertex A. Example: f1's edge runs from A at
                        // 0 to B at 10, and f2's edge runs from P at 4 to A. Since 4 is not past
                        // 10, f1 is split at P: (P,B,f1[i+2]) is added and f1 becomes
                        // (A,P,f1[i+2]). Had P lain past B, f2 would be split at B instead.
                        if (f1.GetNum(i) == f2.GetNum(j + 1))
                        {
                            if (d1L > d1Le)
                            {
                                AddFace(f2.GetNum(j + 2), f2.GetNum(j), f1.GetNum(i + 1));
                                f2.SetValue(f2.GetNum(j + 2), f1.GetNum(i + 1), f2.GetNum(j + 1));
                            }
                            else
                            {
                                AddFace(f2.GetNum(j), f1.GetNum(i + 1), f1.GetNum(i + 2));
                                f1.SetValue(f1.GetNum(i), f2.GetNum(j), f1.GetNum(i + 2));
                            }
                        }
                        else if (f1.GetNum(i + 1) == f2.GetNum(j))
                        {
                            if (d2L < 0)
                            {
                                AddFace(f2.GetNum(j + 2), f1.GetNum(i), f2.GetNum(j + 1));
                                f2.SetValue(f2.GetNum(j + 2), f2.GetNum(j), f1.GetNum(i));
                            }
                            else
                            {
                                AddFace(f1.GetNum(i + 2), f1.GetNum(i), f2.GetNum(j + 1));
                                f1.SetValue(f2.GetNum(j + 1), f1.GetNum(i + 1), f1.GetNum(i + 2));
                            }
                        }
                        else if (d2L < 0 && d1L > d1Le)
                        {
                            AddFace(f2.GetNum(j + 2), f2.GetNum(j), f1.GetNum(i + 1));
                            AddFace(f2.GetNum(j + 2), f1.GetNum(i), f2.GetNum(j + 1));
                            f2.SetValue(f2.GetNum(j + 2), f1.GetNum(i + 1), f1.GetNum(i));
                        }
                        else if (d1L > 0 && d1L < d1Le && d2L > 0 && d2L < d1Le)
                        {
                            AddFace(f1.GetNum(i + 2), f1.GetNum(i), f2.GetNum(j + 1));
                            AddFace(f1.GetNum(i + 2), f2.GetNum(j), f1.GetNum(i + 1));
                            f1.SetValue(f1.GetNum(i + 2), f2.GetNum(j + 1), f2.GetNum(j));
                        }
                        else if (d2L > 0 && d2L < d1Le && d1L > d1Le)
                        {
                            AddFace(f1.GetNum(i + 2), f1.GetNum(i), f2.GetNum(j + 1));
                            AddFace(f2.GetNum(j + 2), f2.GetNum(j), f1.GetNum(i + 1));
                            var t1 = f1.GetNum(i + 1);
                            f1.SetValue(f1.GetNum(i + 2), f2.GetNum(j + 1), t1);
                            f2.SetValue(f2.GetNum(j + 2), t1, f2.GetNum(j + 1));
                        }
                        else if (d1L > 0 && d1L < d1Le && d2L < 0)
                        {
                            AddFace(f1.GetNum(i + 2), f2.GetNum(j), f1.GetNum(i + 1));
                            AddFace(f2.GetNum(j + 2), f1.GetNum(i), f2.GetNum(j + 1));
                            var t1 = f1.GetNum(i);
                            f1.SetValue(f1.GetNum(i + 2), f1.GetNum(i), f2.GetNum(j));
                            f2.SetValue(f2.GetNum(j + 2), f2.GetNum(j), t1);
                        }
                        // Only the first collinear edge pair is handled per call, whether or not a
                        // case applied.
                        return;
                    }
                }
            }
        }

        public static Solid3d CreateCube(Point3d pt,double xw,double yw,double h)
        {
            // Corners 0–3 form the bottom at pt.Z and 4–7 the top at pt.Z + h, each
            // counterclockwise seen from above. Twelve triangles cover the six sides.
            Solid3d s = new Solid3d();
            s.Points.Add(pt);
            s.Points.Add(new Point3d(pt.X + xw, pt.Y, pt.Z));
            s.Points.Add(new Point3d(pt.X + xw, pt.Y + yw, pt.Z));
            s.Points.Add(new Point3d(pt.X, pt.Y + yw, pt.Z));

            s.Points.Add(new Point3d(pt.X, pt.Y, pt.Z + h));
            s.Points.Add(new Point3d(pt.X + xw, pt.Y, pt.Z + h));
            s.Points.Add(new Point3d(pt.X + xw, pt.Y + yw, pt.Z + h));
            s.Points.Add(new Point3d(pt.X, pt.Y + yw, pt.Z + h));

            // With positive sizes and the right-hand rule, every triangle's normal points out of
            // the box; e.g. (0,2,1) gives −Z on the bottom and (4,5,6) gives +Z on the top.
            int[] ids = {
                0,2,1,0,3,2,
                0,1,5,0,5,4,
                1,2,6,1,6,5,
                2,3,6,3,7,6,
                3,0,4,3,4,7,
                4,5,6,4,6,7};

            for (int i = 0; i < ids.Length; i += 3)
                s.AddFace(ids[i], ids[i + 1], ids[i + 2]);

            s.Bound = s.Points.Bound();

            return s;
        }

        public static Solid3d CreatePillar(Point3d pt, double xw, double yw, double h)
        {
            // Same corners as CreateCube but only the four side walls (eight triangles), so the
            // result is open at top and bottom.
            Solid3d s = new Solid3d();
            s.Points.Add(pt);
            s.Points.Add(new Point3d(pt.X + xw, pt.Y, pt.Z));
            s.Points.Add(new Point3d(pt.X + xw, pt.Y + yw, pt.Z));
            s.Points.Add(new Point3d(pt.X, pt.Y + yw, pt.Z));

            s.Points.Add(new Point3d(pt.X, pt.Y, pt.Z + h));
            s.Points.Add(new Point3d(pt.X + xw, pt.Y, pt.Z + h));
            s.Points.Add(new Point3d(pt.X + xw, pt.Y + yw, pt.Z + h));
            s.Points.Add(new Point3d(pt.X, pt.Y + yw, pt.Z + h));

            int[] ids = {
                0,1,5,0,5,4,
                1,2,6,1,6,5,
                2,3,6,3,7,6,
                3,0,4,3,4,7};

            for (int i = 0; i < ids.Length; i += 3)
                s.AddFace(ids[i], ids[i + 1], ids[i + 2]);

            s.Bound = s.Points.Bound();

            return s;
        }

        /// <summary>
        /// 三维求体算法核心模块，由 Solid3d 得到元件及各个外包面
        /// </summary>
        internal List<SolidPlane> GetSolidPlanes()
        {
            // Each region of edge-connected, nearly coplanar triangles becomes one SolidPlane
            // built from its boundary rings.
            return FaceLink.GetSolidPlane(Faces, Points);
        }

        internal void EasyTriangle()
        {
            // Replaces Points and Faces with a re-triangulation of each coplanar region; Bound is
            // not recomputed.
            FaceLink.Arrangement(this);
        }

        /// <summary>
        /// Wraps each face with links to its neighbours across its three edges, so coplanar regions
        /// can be walked as a graph.
        /// </summary>
        public class FaceLink
        {
            private Face F;
            /// <summary>
            /// Slot k belongs to the edge from vertex k to k+1: null means no matching neighbour
            /// was found, and the unexist sentinel means the neighbour meets at a crease.
            /// </summary>
            private FaceLink[] NearFace = new FaceLink[3];
            private bool isRunned = false;
            private Vector3d Normal;

            /// <summary>
            /// Sentinel marking edges shared with a non-coplanar face; Search treats such edges
            /// like open boundary.
            /// </summary>
            static FaceLink unexist = new FaceLink();
            private FaceLink() { }
            private FaceLink(Face f) { F = f;Normal = f.Normal; }

            static void Link(FaceLink a, FaceLink b)
            {
                // Links only the first free edge of a that matches a free edge of b in reverse
                // direction (a's i→i+1 equals b's j+1→j), which is how two consistently wound
                // neighbours share an edge.
                if (a.Equals(b)) return;
                for (int i = 0; i < 3; ++i)
                {
                    if (a.NearFace[i] == null)
                    {
                        for (int j = 0; j < 3; ++j)
                        {
                            if (b.NearFace[j] == null &&
                                a.F.GetPointID(i) == b.F.GetPointID(j + 1) &&
                                a.F.GetPointID(i + 1) == b.F.GetPointID(j))
                            {
                                // Nearly parallel normals (for unit normals, within about 0.8°)
                                // make the faces region neighbours; otherwise both slots get the
                                // sentinel.
                                if (Math.Abs(a.Normal * b.Normal) > 0.9999)
                                {
                                    a.NearFace[i] = b;
                                    b.NearFace[j] = a;
                                }
                                else
                                {
                                    a.NearFace[i] = unexist;
                                    b.NearFace[j] = unexist;
                                }
                                return;
                            }
                        }
                    }
                }
            }

            //连接每个面
            static List<FaceLink> Connect(IList<Face> fs)
            {
                // Pairs every face with every other; the inner loop stops once all three of f's
                // slots are filled.
                List<FaceLink> flink = fs.Select(p => new FaceLink(p)).ToList();

                for (int j = 0; j < flink.Count; ++j)
                {
                    FaceLink f = flink[j];
                    for (int i = 0; i < flink.Count; ++i)
                    {
                        Link(f, flink[i]);
                        if (f.NearFace[0] != null && f.NearFace[1] != null && f.NearFace[2] != null) break;
                    }
                }
                return flink;
            }

            //利用图搜索 联系所有的面
            void Search(List<Tuple<int,int>> ds)
            {
                // Depth-first walk over linked neighbours that records each edge with no coplanar
                // neighbour as a (start, end) point id pair; isRunned keeps each face to one visit
                // across all calls.
                if (isRunned) return;

                for (int i = 0; i < 3; ++i)
                {
                    if (NearFace[i] == null || NearFace[i].Equals(unexist))
                        ds.Add(new Tuple<int,int>(F.GetPointID(i), F.GetPointID(i + 1)));
                }
                isRunned = true;
                for (int i = 0; i < 3; ++i)
                {
                    if (NearFace[i] != null && !unexist.Equals(NearFace[i]))
                        NearFace[i].Search(ds);
                }
            }

            internal static List<Tuple<int, int>> GetLines(List<Face> fs)
            {
                // Collects the boundary edges of all regions into one list, without separating the
                // regions.
                var r = new List<Tuple<int, int>>();
                var flink = Connect(fs);
                for (int i = 0; i < flink.Count; ++i)
                {
                    var f = flink[i];
                    if (!f.isRunned)
                    {
                        f.Search(r);
                    }
                }
                return r;
            }

            static bool Line3Point(Point3d p1, Point3d p2, Point3d p3)
            {
                // Reports whether p2 can be dropped: p1 equals p2, p2 equals p3, or p3's squared
                // distance from the line through p1 and p2 is below 1. E.g. p1 (0,0,0), p2
                // (10,0,0) and p3 (20,0.5,0) give 0.25, so true.
                if (p1 == p2 || p2 == p3) return true;
                var s = p2 - p1;
                var ns = s.Normal();

                var l = ns * (p3 - p1);
                var d = p1 + ns * l;
                var dd = (p3 - d).LengthSqrd();
                return dd < 1;
            }

            //得到一系列区域（有序环面片段）
            static List<List<int>> GetPlane(List<Tuple<int, int>> lines,FacePointList v)
            {
                // Chains the boundary edges into closed rings of point ids, drops vertices that
                // Line3Point finds collinear, and keeps rings with at least three points.
                var walls = new List<List<int>>();

                // Each node holds its edge's start id; Link holds the end id as a boxed int until
                // the node is linked to its successor.
                var cs = lines.Select(u => new LineNode(u.Item1, null, u.Item2)).ToList();

                for (int i = 0; i < cs.Count; ++i)
                {
                    var p0 = cs[i];
                    // Already linked nodes are skipped, so each node takes the first unlinked
                    // successor whose start id matches its end id.
                    if (p0.Link is LineNode) continue;
                    int ip0 = (int)p0.Link;
                    for (int j = 0; j < cs.Count; ++j)
                    {
                        var p1 = cs[j];
                        if (i == j) continue;
                        if (p1.PointId == ip0)
                        {
                            p1.Prev = p0;
                            p0.Link = p1;
                            break;
                        }
                    }
                }

                for (int i = 0; i < cs.Count; ++i)
                {
                    var p0 = cs[i];
                    if (p0.Used) continue;
                    var rs = new List<int>();

                    var pnext = p0;
                    var now = p0;

                    // Splices out a collinear vertex, marks it used and steps back to its
                    // predecessor so that vertex is retested against its new neighbour. The walk
                    // stops after one full loop without any removal.
                    while (pnext != null && !pnext.Used)
                    {
                        if (Line3Point(v[pnext.Prev.PointId].Point, v[pnext.PointId].Point, v[pnext.Next.PointId].Point))
                        {
                            if (pnext.Equals(p0)) p0 = pnext.Next;
                            pnext.Next.Prev = pnext.Prev;
                            pnext.Prev.Link = pnext.Next;

                            pnext.Used = true;

                            pnext = pnext.Prev;
                            now = pnext;
                            continue;
                        }
                        else
                        {
                            pnext = pnext.Next;
                            if (pnext.Equals(now)) break;
                        }
                    }

                    // Reads the ring from p0, which was moved off any removed start node, until a
                    // used node is reached.
                    while (p0 != null)
                    {
                        if (p0.Used) break;
                        p0.Used = true;
                        rs.Add(p0.PointId);
                        p0 = p0.Next;
                    }
                    if (rs.Count > 2)
                        walls.Add(rs);
                }
                return walls;
            }

            internal static List<List<List<int>>> GetPlanes(IList<Face> fs, FacePointList v)
            {
                // Like GetSolidPlane, but returns each region's rings as bare point id lists.
                var r = new List<List<List<int>>>();

                var flink = Connect(fs);
                for (int i = 0; i < flink.Count; ++i)
                {
                    var f = flink[i];
                    if (!f.isRunned)
                    {
                        var a1 = new List<Tuple<int, int>>();
                        f.Search(a1);
                        var walls = GetPlane(a1, v);
                        if (walls.Count > 0)
                            r.Add(walls);
                    }
                }
                return r;
            }

            internal static List<SolidPlane> GetSolidPlane(IList<Face> fs, FacePointList v)
            {
                var r = new List<SolidPlane>();

                // The region's normal is taken from the face that starts the walk.
                var flink = Connect(fs);
                for (int i = 0; i < flink.Count; ++i)
                {
                    var f = flink[i];
                    if (!f.isRunned)
                    {
                        var a1 = new List<Tuple<int, int>>();
                        f.Search(a1);
                        var walls = GetPlane(a1, v);
                        if (walls.Count > 0)
                            r.Add(new SolidPlane(f.Normal, v, walls));
                    }
                }
                return r;
            }

            public static void Arrangement(Solid3d solid)
            {
                // Output is built into fresh lists and swapped in only after every region has been
                // processed, because solid.Points is still read for coordinates.
                var v = new FacePointList();
                var r = new List<Face>();

                var fs = Connect(solid.Faces);
                for (int i = 0; i < fs.Count; ++i)
                {
                    var f = fs[i];
                    if (!f.isRunned)
                    {
                        var a1 = new List<Tuple<int, int>>();
                        f.Search(a1);

                        //得到面域
                        List<List<int>> walls = GetPlane(a1, solid.Points);
                        if (walls.Count > 0)
                        {
                            // Each region is tessellated from its rings with Subdivision, which
                            // fills the shared output lists v and r.
                            Subdivision sb = new Subdivision(v, r);
                            sb.SetNormal(f.Normal.R());
                            sb.BeginPolygon();
                            foreach (var wall in walls)
                            {
                                var ras = wall.Select(u => solid.Points[u].Point).ToArray();
                                sb.AddContour(ras);
                            }
                            sb.EndPolygon();
                            sb.Dispose();
                        }
                    }
                }
                solid.Points = v;
                solid.Faces = r;
            }

            /// <summary>
            /// One boundary edge in a ring under construction; Prev and Link form a doubly linked
            /// loop once chaining succeeds.
            /// </summary>
            private class LineNode {
                public int PointId;
                public LineNode Prev;
                public object Link;
                public bool Used;
                public LineNode(int pointId, LineNode prev, object link) { PointId = pointId; Prev = prev; Link = link; }
                /// <summary>
                /// Returns null while Link still holds the unmatched end id rather than a node.
                /// </summary>
                public LineNode Next
                {
                    get
                    {
                        if (Link != null && !(Link is int)) return (LineNode)Link;
                        return null;
                    }
                }
            }
        }
    }
}
