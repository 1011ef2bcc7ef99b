/*
 * Holds one flat face as a set of boundary edges over a list of points that are merged when closer
 * than one unit. Faces are built from triangles or from closed index paths. An edge that is added
 * twice is dropped, so edges shared inside the face cancel and only the outline remains. Merge
 * joins connected collinear edges into a new face. SetPointVector records the normals of
 * neighbouring faces at coincident points, and OffBao then moves each point along those normals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
namespace EvroZo
{
    public class SolidPlane
    {
        internal Vector3d normal;
        public Point3d Point
        {
            get { return P[0].p; }
        }
        /// <summary>
        /// Lines store indices into this list, so moving a point here moves every line that uses
        /// it.
        /// </summary>
        private List<m_PS> P;       //point
        private List<m_LS> L;       //line
        internal SolidPlane(Point3d p1, Point3d p2, Point3d p3)
        {
            P = new List<m_PS>();
            L = new List<m_LS>();
            // The cross product makes the normal follow the winding p1→p2→p3.
            Vector3d v = (p2 - p1) % (p3 - p1);
            normal = v.Normal().R();
            AddFace(p1, p2, p3);
        }
        internal SolidPlane(SolidPlane p)
        {
            P = new List<m_PS>();
            L = new List<m_LS>();
            normal = p.normal;
            // Deep copy: each point is duplicated, and each line is rebuilt against the new list
            // so that the copies share nothing with the source face.
            P = p.P.Select(a => new m_PS(a.p)).ToList();
            L = p.L.Select(a => new m_LS(P, a.p1, a.p2)).ToList();
        }

        private SolidPlane()
        {
            P = new List<m_PS>();
            L = new List<m_LS>();
        }


        /// <summary>
        /// Each inner list is one closed path of indices into list; consecutive entries become
        /// edges, and the last entry is joined back to the first.
        /// </summary>
        internal SolidPlane(Vector3d n, FacePointList list, List<List<int>> pths)
        {
            P = new List<m_PS>();
            L = new List<m_LS>();
            normal = n.R();
            foreach (List<int> item in pths)
            {
                int pre = 0;
                int fir = 0;
                for (int j = 0; j < item.Count; j++)
                {
                    int cur = find2(list[item[j]].Point);
                    if (j == 0)
                    {
                        fir = cur;
                    }
                    else
                    {
                        L.Add(new m_LS(P, pre, cur));
                        // Adds the closing edge; a path with one entry yields no edge, and one
                        // with two entries yields both a→b and b→a.
                        if (j == item.Count - 1)
                        {
                            L.Add(new m_LS(P, cur, fir));
                        }
                    }
                    pre = cur;
                }
            }
        }

        /// <summary>
        /// Points count as equal within distance 1. The per-axis test rejects early; e.g. (0,0,0)
        /// and (0.8,0.6,0) give 0.64+0.36=1 and match, while (1,1,0) gives 2 and does not.
        /// </summary>
        private bool Compr(Point3d a, Point3d b)
        {
            if (Math.Abs(a.X - b.X) > 1 ||
                Math.Abs(a.Y - b.Y) > 1 ||
                Math.Abs(a.Z - b.Z) > 1)
            {
                return false;
            }
            return ((a - b).LengthSqrd() <= 1);
        }
        public void AddFace(Point3d p1, Point3d p2, Point3d p3)
        {
            int i = find2(p1);
            int j = find2(p2);
            int k = find2(p3);
            AddLine(i, j);
            AddLine(j, k);
            AddLine(k, i);
        }
        /// <summary>
        /// Returns the index of the first matching point, or appends a and returns the old count.
        /// </summary>
        private int find2(Point3d a)
        {
            int i = 0;
            for (; i < P.Count; i++)
                if (Compr(a, P[i].p))
                    break;
            if (i == P.Count)
                P.Add(new m_PS(a));
            return i;
        }



        /// <summary>
        /// Toggles an edge regardless of direction. For triangles ABC and ACD, CA and AC cancel,
        /// leaving AB, BC, CD, DA.
        /// </summary>
        private void AddLine(int i, int j)
        {
            for (int k = 0; k < L.Count; k++)
                if ((L[k].p1 == i && L[k].p2 == j) ||
                    (L[k].p1 == j && L[k].p2 == i))
                {
                    L.RemoveAt(k);
                    return;
                }
            L.Add(new m_LS(P, i, j));
        }


        /// <summary>
        /// Leaves this face unchanged and returns a new face whose points come only from the merged
        /// edge ends.
        /// </summary>
        public SolidPlane Merge()
        {
            SolidPlane p = new SolidPlane();
            p.normal = normal;
            // Fresh copies let combine change endpoints without touching L, and each direction v
            // is recomputed from the current positions.
            List<m_LS> tempL = L.Select(a => new m_LS(P, a.p1, a.p2)).ToList();
            while (tempL.Count > 0)
            {
                m_LS m = tempL[0];
                tempL.RemoveAt(0);

                // Rescans after each successful join, and stops once a full pass joins nothing.
                // For example, 0→1 and 1→2 both along +x become 0→2.
                while (tempL.Count > 0)
                {
                    bool del = true;
                    for (int k = 0; k < tempL.Count; k++)
                    {
                        if (m.combine(tempL[k]))
                        {
                            tempL.RemoveAt(k);
                            del = false;
                            break;
                        }
                    }
                    if (del) break;
                }
                int i = p.find2(m.start());
                int j = p.find2(m.end());
                p.AddLine(i, j);
            }
            return p;
        }
        
        /// <summary>
        /// Only the points are transformed; the lines follow through their indices.
        /// </summary>
        public void Transform(Matrax3d m)
        {
            normal = normal.Transform(m).Normal();
            for (int i = 0; i < P.Count; i++)
            {
                P[i].p = P[i].p.Transform(m);
            }
        }
        /// <summary>
        /// Matching uses exact coordinate equality, so normals should be collected on every face
        /// before any face is offset.
        /// </summary>
        public void SetPointVector(List<SolidPlane> ss)
        {
            foreach (var s in ss)
            {
                foreach (var item in P)
                {
                    foreach (var item2 in s.P)
                    {
                        item.Vector(item2, s.normal);
                    }
                }
            }
        }
        /// <summary>
        /// Each point's normals are cleared after it moves, so SetPointVector must run again before
        /// another offset.
        /// </summary>
        public void OffBao(int off,double z)
        {
            foreach (var item in P)
            {
                item.Off(off,z);
            }
        }
        public Grand.SegmentLine3d[] GetLines()
        {
            return L.Select(a => new Grand.SegmentLine3d(a.start(), a.end())).ToArray();
        }
        public void Draw(Snow.Geometry g)
        {
            for (int i = 0; i < L.Count; i++)
            {
                g.DrawLine(L[i].start(), L[i].end());   
            }
        }
        private class m_PS
        {
            public Point3d p;
            List<Vector3d> nv;
            public m_PS(Point3d a)
            {
                nv = new List<Vector3d>();
                p = a;
            }

            public void Vector(m_PS a, Vector3d n)
            {
                // Skips a normal that is nearly parallel or antiparallel to one already stored,
                // because the absolute dot product is compared.
                if (a.p == p)
                {
                    foreach (var item in nv)
                    {
                        if (Math.Abs(n * item) > 0.9999)
                        {
                            return;
                        }
                    }
                    nv.Add(n);
                }
            }
            public void Off(int off,double z)
            {
                // With no normals the point stays put; with one normal it moves off units along
                // it.
                if (nv.Count == 0) return;
                if (nv.Count == 1)
                {
                    p = p + nv[0] * off;
                    nv.Clear();
                    return;
                }
                // Only the first three stored normals are used.
                var l1 = new Grand.Line3d(p + nv[0] * off, nv[0]);
                var l2 = new Grand.Line3d(p + nv[1] * off, nv[1]);
                var l3 = new Grand.Line3d(l1, l2);
                if (nv.Count == 2)
                {
                    // With two normals the point is projected onto l3; if the result lies above z,
                    // it is replaced by l3's intersection taken with ZAxis at height z.
                    double s = l3.Distance(p);
                    Point3d? r = l3.Point + l3.Vector * s;
                    if (r.Value.Z > z)
                    {
                        r = l3.Intersection(Vector3d.ZAxis, new Point3d(r.Value.X, r.Value.Y, z));
                    }
                    p = r.Value;
                }
                else
                {
                    // With three or more normals the third offset normal is intersected with l3,
                    // falling back to the projection if there is no result.
                    var r = l3.Intersection(nv[2], p + nv[2] * off);
                    if (r.HasValue)
                    {
                        p = r.Value;
                    }
                    else
                    {
                        double s = l3.Distance(p);
                        p = l3.Point + l3.Vector * s;
                    }

                }
                nv.Clear();
            }

        }
        /// <summary>
        /// 簡化線
        /// </summary>
        private class m_LS
        {
            List<m_PS> P;
            public int p1, p2;
            /// <summary>
            /// Set once in the constructor; combine changes the endpoints but keeps this direction.
            /// </summary>
            public Vector3d v;
            public m_LS(List<m_PS> ps, int a, int b)
            {
                p1 = a;
                p2 = b;
                P = ps;
                v = (end() - start()).Normal();
            }
            public Point3d start()
            {
                return P[p1].p;
            }
            public Point3d end()
            {
                return P[p2].p;
            }
            public bool combine(m_LS a)
            {
                // Joins only when a starts where this line ends, or ends where it starts, and both
                // point the same way (dot product above 0.9999).
                if (a.p1 != p2 && a.p2 != p1) return false;     //不是相連的線
                double f = v * a.v;
                if (!(f > 0.9999))
                {
                    return false;
                }
                if (a.p1 == p2)
                    p2 = a.p2;
                else
                    p1 = a.p1;
                return true;
            }
        }
    }
}
