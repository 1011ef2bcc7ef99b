// Stand-in for the native solid kernel Arend.dll (not in the project): the managed solid that the
// SolidKernel and AddSolid stand-ins hand out behind IntPtr handles, and its boolean operation.
using System;
using System.Collections.Generic;
using System.Globalization;
using Grand;

namespace JiChu
{
    /// <summary>
    /// A closed polyhedron: a shared vertex table and faces given as loops of vertex indices, wound
    /// so that the face normals point out of the solid. The faces made here have one loop each.
    /// </summary>
    internal sealed class Polyhedron
    {
        internal readonly List<Point3d> Vertices = new List<Point3d>();
        internal readonly List<int[][]> Faces = new List<int[][]>();
        /// <summary>Face and loop handles given out for this solid; freed with it.</summary>
        internal readonly List<IntPtr> Parts = new List<IntPtr>();
        readonly Dictionary<string, int> index = new Dictionary<string, int>();

        internal Polyhedron(IEnumerable<Point3d[]> polygons)
        {
            foreach (Point3d[] poly in polygons)
            {
                int[] loop = new int[poly.Length];
                for (int i = 0; i < poly.Length; i++) loop[i] = IndexOf(poly[i]);
                Faces.Add(new[] { loop });
            }
        }

        /// <summary>
        /// Prism between two outlines of the same length: side quads bottom i, bottom i+1, top i+1,
        /// top i, then the top and the reversed bottom; turned inside out if its volume comes out negative.
        /// </summary>
        internal static Polyhedron Extrude(Point3d[] tops, Point3d[] bots, int count)
        {
            var faces = new List<Point3d[]>();
            for (int i = 0; i < count; i++)
            {
                int j = (i + 1) % count;
                faces.Add(new[] { bots[i], bots[j], tops[j], tops[i] });
            }
            var top = new Point3d[count];
            var bot = new Point3d[count];
            Array.Copy(tops, top, count);
            Array.Copy(bots, bot, count);
            Array.Reverse(bot);
            faces.Add(top);
            faces.Add(bot);
            if (Volume(faces) < 0)
                foreach (Point3d[] f in faces) Array.Reverse(f);
            return new Polyhedron(faces);
        }

        /// <summary>Each loop as its points.</summary>
        internal List<Point3d[]> Polygons()
        {
            var list = new List<Point3d[]>();
            foreach (int[][] face in Faces)
                foreach (int[] loop in face)
                    list.Add(Array.ConvertAll(loop, k => Vertices[k]));
            return list;
        }

        /// <summary>One loop of a whole face: vertex indices and the face's outward unit normal.</summary>
        internal struct Outline
        {
            internal int[] Loop;
            internal Point3d Normal;
        }

        List<Outline> outlines;

        /// <summary>
        /// The loops face by face, each face whole: the coplanar pieces of a face are joined (edges
        /// split where another piece's corner lies on them, the edges two pieces share dropped,
        /// points on a straight run left out), its outer loops before its holes.
        /// </summary>
        internal List<Outline> Outlines()
        {
            if (outlines != null) return outlines;
            var normals = new List<Point3d>();
            var offsets = new List<double>();
            var groups = new List<List<int[]>>();
            foreach (int[][] face in Faces)
                foreach (int[] loop in face)
                {
                    Point3d n = Newell(loop);
                    double len = Math.Sqrt(Csg.Dot(n, n));
                    if (len < 1e-9) continue;
                    n = new Point3d(n.X / len, n.Y / len, n.Z / len);
                    double d = Csg.Dot(n, Vertices[loop[0]]);
                    int g = 0;
                    while (g < normals.Count && !(Csg.Dot(normals[g], n) > 1 - 1e-4 && Math.Abs(offsets[g] - d) < 0.01)) g++;
                    if (g == normals.Count)
                    {
                        normals.Add(n);
                        offsets.Add(d);
                        groups.Add(new List<int[]>());
                    }
                    groups[g].Add(loop);
                }
            outlines = new List<Outline>();
            for (int g = 0; g < groups.Count; g++)
            {
                var loops = JoinPieces(groups[g]);
                loops.Sort((a, b) => Csg.Dot(Newell(b), normals[g]).CompareTo(Csg.Dot(Newell(a), normals[g])));
                foreach (int[] loop in loops) outlines.Add(new Outline { Loop = loop, Normal = normals[g] });
            }
            return outlines;
        }

        /// <summary>The boundary loops of coplanar pieces wound alike.</summary>
        List<int[]> JoinPieces(List<int[]> pieces)
        {
            var corners = new HashSet<int>();
            pieces.ForEach(l => corners.UnionWith(l));
            var edges = new List<KeyValuePair<int, int>>();
            var open = new Dictionary<KeyValuePair<int, int>, int>();
            foreach (int[] piece in pieces)
                for (int k = 0; k < piece.Length; k++)
                {
                    int a = piece[k], b = piece[(k + 1) % piece.Length];
                    Point3d pa = Vertices[a], ab = Sub(Vertices[b], pa);
                    double len2 = Csg.Dot(ab, ab);
                    var on = new List<KeyValuePair<double, int>>();
                    foreach (int c in corners)
                    {
                        Point3d ac = Sub(Vertices[c], pa);
                        double t = Csg.Dot(ac, ab) / len2;
                        Point3d off = Csg.Cross(ac, ab);
                        if (t > 0 && t < 1 && Csg.Dot(off, off) / len2 < 1e-4 && c != a && c != b)
                            on.Add(new KeyValuePair<double, int>(t, c));
                    }
                    on.Sort((x, y) => x.Key.CompareTo(y.Key));
                    on.Add(new KeyValuePair<double, int>(1, b));
                    foreach (var c in on)
                    {
                        var back = new KeyValuePair<int, int>(c.Value, a);
                        if (open.TryGetValue(back, out int n) && n > 0) open[back] = n - 1;
                        else
                        {
                            var e = new KeyValuePair<int, int>(a, c.Value);
                            open[e] = open.TryGetValue(e, out n) ? n + 1 : 1;
                            edges.Add(e);
                        }
                        a = c.Value;
                    }
                }
            var loops = new List<int[]>();
            foreach (var e in edges)
            {
                if (open[e] == 0) continue;
                var loop = new List<int> { e.Key };
                open[e]--;
                int at = e.Value;
                while (at != e.Key)
                {
                    loop.Add(at);
                    int k = edges.FindIndex(x => x.Key == at && open[x] > 0);
                    if (k < 0) break;
                    open[edges[k]]--;
                    at = edges[k].Value;
                }
                if (at != e.Key) continue;
                // Points on a straight run between their neighbours are left out.
                for (int k = 0; k < loop.Count && loop.Count > 2;)
                {
                    Point3d p = Vertices[loop[k]];
                    Point3d u = Sub(p, Vertices[loop[(k + loop.Count - 1) % loop.Count]]);
                    Point3d w = Sub(Vertices[loop[(k + 1) % loop.Count]], p);
                    Point3d x = Csg.Cross(u, w);
                    if (Csg.Dot(x, x) < 1e-12 * Csg.Dot(u, u) * Csg.Dot(w, w)) loop.RemoveAt(k);
                    else k++;
                }
                if (loop.Count > 2) loops.Add(loop.ToArray());
            }
            return loops;
        }

        static Point3d Sub(Point3d a, Point3d b) => new Point3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        /// <summary>Newell's normal of a loop, as long as twice its area.</summary>
        Point3d Newell(int[] loop)
        {
            double x = 0, y = 0, z = 0;
            for (int i = 0; i < loop.Length; i++)
            {
                Point3d c = Vertices[loop[i]], d = Vertices[loop[(i + 1) % loop.Length]];
                x += (c.Y - d.Y) * (c.Z + d.Z);
                y += (c.Z - d.Z) * (c.X + d.X);
                z += (c.X - d.X) * (c.Y + d.Y);
            }
            return new Point3d(x, y, z);
        }

        int IndexOf(Point3d p)
        {
            string key = string.Format(CultureInfo.InvariantCulture, "{0:F5},{1:F5},{2:F5}", p.X, p.Y, p.Z);
            if (!index.TryGetValue(key, out int k))
            {
                k = Vertices.Count;
                Vertices.Add(p);
                index.Add(key, k);
            }
            return k;
        }

        static double Volume(List<Point3d[]> faces)
        {
            double v = 0;
            foreach (Point3d[] f in faces)
                for (int i = 1; i + 1 < f.Length; i++)
                    v += Csg.Dot(f[0], Csg.Cross(f[i], f[i + 1]));
            return v / 6;
        }
    }

    /// <summary>Live kernel objects by handle. Handles are never reused, so a freed one stays invalid.</summary>
    internal static class KernelHandles
    {
        static readonly Dictionary<long, object> items = new Dictionary<long, object>();
        static long next;

        internal static IntPtr Add(object item, Polyhedron owner = null)
        {
            lock (items)
            {
                items.Add(++next, item);
                var h = new IntPtr(next);
                owner?.Parts.Add(h);
                return h;
            }
        }

        internal static T Get<T>(IntPtr h) where T : class
        {
            lock (items)
            {
                if (items.TryGetValue(h.ToInt64(), out object o) && o is T t) return t;
            }
            throw new ArgumentException("Not a live solid kernel handle of type " + typeof(T).Name + ".", nameof(h));
        }

        /// <summary>Frees a handle (a solid with the face and loop handles read from it); zero is ignored.</summary>
        internal static void Free(IntPtr h)
        {
            lock (items)
            {
                if (items.TryGetValue(h.ToInt64(), out object o) && o is Polyhedron p)
                    foreach (IntPtr part in p.Parts) items.Remove(part.ToInt64());
                items.Remove(h.ToInt64());
            }
        }
    }

    /// <summary>
    /// Union and difference of two closed polyhedra by BSP-tree clipping (the method of the public
    /// csg.js library): each solid's faces are cut by the other's planes and the parts inside (union)
    /// or outside (difference, for the second solid's faces, turned inward) are dropped. The result
    /// is a closed solid; its faces come cut into convex or split pieces, not merged back.
    /// </summary>
    internal static class Csg
    {
        const double Eps = 1e-5;

        sealed class Plane
        {
            internal Point3d N;
            internal double W;
            internal Plane(Point3d n, double w) { N = n; W = w; }
            internal Plane Flipped() => new Plane(new Point3d(-N.X, -N.Y, -N.Z), -W);
        }

        sealed class Poly
        {
            internal readonly List<Point3d> V;
            internal Plane P;
            internal Poly(List<Point3d> v, Plane p) { V = v; P = p; }
            internal void Flip() { V.Reverse(); P = P.Flipped(); }
        }

        sealed class Node
        {
            Plane plane;
            Node front, back;
            List<Poly> polys = new List<Poly>();

            internal void Invert()
            {
                foreach (Poly p in polys) p.Flip();
                plane = plane?.Flipped();
                front?.Invert();
                back?.Invert();
                Node t = front; front = back; back = t;
            }

            List<Poly> Clip(List<Poly> list)
            {
                if (plane == null) return new List<Poly>(list);
                var f = new List<Poly>();
                var b = new List<Poly>();
                foreach (Poly p in list) Split(plane, p, f, b, f, b);
                if (front != null) f = front.Clip(f);
                f.AddRange(back != null ? back.Clip(b) : new List<Poly>());
                return f;
            }

            internal void ClipTo(Node n)
            {
                polys = n.Clip(polys);
                front?.ClipTo(n);
                back?.ClipTo(n);
            }

            internal List<Poly> All()
            {
                var list = new List<Poly>(polys);
                if (front != null) list.AddRange(front.All());
                if (back != null) list.AddRange(back.All());
                return list;
            }

            internal void Build(List<Poly> list)
            {
                if (list.Count == 0) return;
                if (plane == null) plane = list[0].P;
                var f = new List<Poly>();
                var b = new List<Poly>();
                foreach (Poly p in list) Split(plane, p, polys, polys, f, b);
                if (f.Count > 0) (front = front ?? new Node()).Build(f);
                if (b.Count > 0) (back = back ?? new Node()).Build(b);
            }
        }

        /// <summary>op 0: a ∪ b; op 1: a − b.</summary>
        internal static Polyhedron Run(Polyhedron a, Polyhedron b, bool subtract)
        {
            var na = new Node();
            na.Build(ToPolys(a));
            var nb = new Node();
            nb.Build(ToPolys(b));
            if (subtract) na.Invert();
            na.ClipTo(nb);
            nb.ClipTo(na);
            nb.Invert();
            nb.ClipTo(na);
            nb.Invert();
            na.Build(nb.All());
            if (subtract) na.Invert();
            return new Polyhedron(na.All().ConvertAll(p => p.V.ToArray()));
        }

        static List<Poly> ToPolys(Polyhedron s)
        {
            var list = new List<Poly>();
            foreach (Point3d[] pts in s.Polygons())
            {
                // Newell's normal, so collinear runs of points do not spoil it.
                double x = 0, y = 0, z = 0;
                for (int i = 0; i < pts.Length; i++)
                {
                    Point3d c = pts[i], d = pts[(i + 1) % pts.Length];
                    x += (c.Y - d.Y) * (c.Z + d.Z);
                    y += (c.Z - d.Z) * (c.X + d.X);
                    z += (c.X - d.X) * (c.Y + d.Y);
                }
                double len = Math.Sqrt(x * x + y * y + z * z);
                if (len < Eps) continue;
                var n = new Point3d(x / len, y / len, z / len);
                list.Add(new Poly(new List<Point3d>(pts), new Plane(n, Dot(n, pts[0]))));
            }
            return list;
        }

        static void Split(Plane pl, Poly p, List<Poly> coFront, List<Poly> coBack, List<Poly> front, List<Poly> back)
        {
            const int On = 0, Front = 1, Back = 2, Spanning = 3;
            int all = On;
            var types = new int[p.V.Count];
            for (int i = 0; i < p.V.Count; i++)
            {
                double t = Dot(pl.N, p.V[i]) - pl.W;
                types[i] = t < -Eps ? Back : t > Eps ? Front : On;
                all |= types[i];
            }
            if (all == On) (Dot(pl.N, p.P.N) > 0 ? coFront : coBack).Add(p);
            else if (all == Front) front.Add(p);
            else if (all == Back) back.Add(p);
            else
            {
                var f = new List<Point3d>();
                var b = new List<Point3d>();
                for (int i = 0; i < p.V.Count; i++)
                {
                    int j = (i + 1) % p.V.Count;
                    Point3d vi = p.V[i], vj = p.V[j];
                    if (types[i] != Back) f.Add(vi);
                    if (types[i] != Front) b.Add(vi);
                    if ((types[i] | types[j]) == Spanning)
                    {
                        var d = new Point3d(vj.X - vi.X, vj.Y - vi.Y, vj.Z - vi.Z);
                        double t = (pl.W - Dot(pl.N, vi)) / Dot(pl.N, d);
                        var v = new Point3d(vi.X + d.X * t, vi.Y + d.Y * t, vi.Z + d.Z * t);
                        f.Add(v);
                        b.Add(v);
                    }
                }
                if (f.Count >= 3) front.Add(new Poly(f, p.P));
                if (b.Count >= 3) back.Add(new Poly(b, p.P));
            }
        }

        internal static double Dot(Point3d a, Point3d b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;

        internal static Point3d Cross(Point3d a, Point3d b) =>
            new Point3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
    }
}
