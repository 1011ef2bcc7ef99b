// Stand-in for AutoCAD's solids and surfaces (acdbmgd) as far as 005_CADDraw's formwork page builds them, with no
// modelling kernel: a solid extruded straight up from a closed polyline is kept as upright prisms of convex floor
// plans (a concave plan is cut into triangles), and subtracting such a solid cuts the prisms exactly; a lofted
// surface is the ruled surface between its two rails (its two guides, or else its two cross sections), and a
// thickened surface is a solid that keeps its outline and its volume (area times thickness) only.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum BooleanOperationType { BoolUnite = 0, BoolIntersect = 1, BoolSubtract = 2 }
    public enum Poly3dType { SimplePoly = 0, QuadSplinePoly = 1, CubicSplinePoly = 2 }

    public class SweepOptions { }
    public class LoftOptions { }

    public struct Solid3dMassProperties
    {
        internal Solid3dMassProperties(double volume) { Volume = volume; }
        public double Volume { get; }
    }

    /// <summary>A 3D polyline: straight segments through its vertices.</summary>
    public class Polyline3d : Curve
    {
        private List<Point3d> vertices;
        private bool closed;
        public Polyline3d(Poly3dType type, Point3dCollection vertices, bool closed) { this.vertices = vertices.ToList(); this.closed = closed; }
        internal override string DxfName => "POLYLINE";
        internal IReadOnlyList<Point3d> Vertices => vertices;
        public override bool Closed { get => closed; set => closed = value; }
        public override Point3d StartPoint => vertices[0];
        public override Point3d EndPoint => closed ? vertices[0] : vertices[vertices.Count - 1];
        public override Extents3d GeometricExtents => Box(vertices);
        public override void TransformBy(Matrix3d m) => vertices = vertices.Select(p => p.TransformBy(m)).ToList();
    }

    /// <summary>A profile of a loft: a curve.</summary>
    public class LoftProfile
    {
        public LoftProfile(Entity entity) { Entity = entity; }
        public Entity Entity { get; }

        /// <summary>The curve's vertices in order (arcs of a polyline taken as chords).</summary>
        internal List<Point3d> Points()
        {
            switch (Entity)
            {
                case Line l: return new List<Point3d> { l.StartPoint, l.EndPoint };
                case Polyline3d p: return p.Vertices.ToList();
                case Polyline p: return Enumerable.Range(0, p.NumberOfVertices).Select(p.GetPoint3dAt).ToList();
                default: throw new Exception(ErrorStatus.InvalidInput);
            }
        }
    }

    /// <summary>A lofted surface, kept as the ruled surface between its two rails.</summary>
    public class Surface : Entity
    {
        private List<Point3d> rail1, rail2;
        internal override string DxfName => "LOFTEDSURFACE";

        /// <summary>Rails: the two guides when two are given, else the two cross sections; they need as many vertices each.</summary>
        public static Surface CreateLoftedSurface(LoftProfile[] crossSections, LoftProfile[] guides, LoftProfile pathProfile, LoftOptions options)
        {
            var rails = guides != null && guides.Length == 2 ? guides : crossSections;
            if (rails == null || rails.Length != 2) throw new Exception(ErrorStatus.InvalidInput);
            var s = new Surface { rail1 = rails[0].Points(), rail2 = rails[1].Points() };
            if (s.rail1.Count != s.rail2.Count || s.rail1.Count < 2) throw new Exception(ErrorStatus.InvalidInput);
            return s;
        }

        /// <summary>The area: the bilinear patches between the rails' corresponding segments, integrated numerically.</summary>
        public double GetArea()
        {
            double area = 0; const int n = 8;
            for (int i = 0; i + 1 < rail1.Count; i++)
            {
                Point3d a = rail1[i], b = rail1[i + 1], c = rail2[i + 1], d = rail2[i];
                for (int iu = 0; iu < n; iu++)
                    for (int iv = 0; iv < n; iv++)
                    {
                        double u = (iu + 0.5) / n, v = (iv + 0.5) / n;
                        Vector3d su = (b - a) * (1 - v) + (c - d) * v, sv = (d - a) * (1 - u) + (c - b) * u;
                        area += su.CrossProduct(sv).Length / (n * n);
                    }
            }
            return area;
        }

        /// <summary>A solid of the surface's area times the thickness, its outline the rails moved along the surface's normal
        /// (half the thickness to each side when bothSides, else the whole thickness to one).</summary>
        public Solid3d Thicken(double thickness, bool bothSides)
        {
            Vector3d normal = (rail1[1] - rail1[0]).CrossProduct(rail2[0] - rail1[0]).GetNormal();
            if (normal.Z < 0) normal = -normal;
            double low = bothSides ? -thickness / 2 : 0, high = bothSides ? thickness / 2 : thickness;
            var outline = rail1.Concat(rail2).SelectMany(p => new[] { p + normal * low, p + normal * high }).ToList();
            return new Solid3d(outline, GetArea() * thickness);
        }

        public override Extents3d GeometricExtents => Box(rail1.Concat(rail2));
    }

    /// <summary>A 3D solid: upright prisms of convex floor plans, or (thickened from a surface) an outline and a volume.</summary>
    public class Solid3d : Entity
    {
        internal sealed class Prism
        {
            internal readonly Point2d[] Plan; internal readonly double Z0, Z1;
            internal Prism(IEnumerable<Point2d> plan, double z0, double z1) { Plan = plan.ToArray(); Z0 = z0; Z1 = z1; }
            internal double Volume => Area(Plan) * (Z1 - Z0);
        }

        private List<Prism> prisms = new List<Prism>();
        private List<Point3d> outline = new List<Point3d>();
        private double sheetVolume;

        public Solid3d() { }
        internal Solid3d(List<Point3d> outline, double volume) { this.outline = outline; sheetVolume = volume; }
        internal override string DxfName => "3DSOLID";

        public Solid3dMassProperties MassProperties => new Solid3dMassProperties(sheetVolume + prisms.Sum(p => p.Volume));

        public override Extents3d GeometricExtents =>
            Box(outline.Concat(prisms.SelectMany(p => p.Plan.SelectMany(q => new[] { new Point3d(q.X, q.Y, p.Z0), new Point3d(q.X, q.Y, p.Z1) }))));

        /// <summary>Sweeps a closed polyline (its vertices, arcs as chords) along the direction, which must be upright.</summary>
        public void CreateExtrudedSolid(Entity profile, Vector3d direction, SweepOptions sweepOptions)
        {
            if (!(profile is Polyline pl) || !pl.Closed || pl.NumberOfVertices < 3 || direction.X != 0 || direction.Y != 0 || direction.Z == 0)
                throw new Exception(ErrorStatus.InvalidInput);
            var plan = Enumerable.Range(0, pl.NumberOfVertices).Select(pl.GetPoint2dAt).ToList();
            if (Area(plan) < 0) plan.Reverse();
            double z0 = Math.Min(pl.Elevation, pl.Elevation + direction.Z), z1 = Math.Max(pl.Elevation, pl.Elevation + direction.Z);
            prisms = Convex(plan).Select(c => new Prism(c, z0, z1)).ToList();
            outline = new List<Point3d>(); sheetVolume = 0;
        }

        /// <summary>Subtract: the other solid's space is cut away from this one and the other is left empty, as in AutoCAD.
        /// Only prism solids are cut; union and intersection are not kept by the stand-in.</summary>
        public void BooleanOperation(BooleanOperationType operation, Solid3d solid)
        {
            if (operation != BooleanOperationType.BoolSubtract || outline.Count > 0 || solid.outline.Count > 0) throw new Exception(ErrorStatus.NotApplicable);
            foreach (Prism q in solid.prisms) prisms = prisms.SelectMany(p => Minus(p, q)).ToList();
            solid.prisms = new List<Prism>();
        }

        private static IEnumerable<Prism> Minus(Prism p, Prism q)
        {
            double z0 = Math.Max(p.Z0, q.Z0), z1 = Math.Min(p.Z1, q.Z1);
            var rest = p.Plan.ToList();
            var outside = new List<List<Point2d>>();
            for (int i = 0; i < q.Plan.Length && Area(rest) > 1e-9; i++)
            {
                Point2d a = q.Plan[i], b = q.Plan[(i + 1) % q.Plan.Length];
                var o = Clip(rest, a, b, -1);
                if (Area(o) > 1e-9) outside.Add(o);
                rest = Clip(rest, a, b, 1);
            }
            if (z1 <= z0 || Area(rest) <= 1e-9) { yield return p; yield break; }
            if (z0 > p.Z0) yield return new Prism(p.Plan, p.Z0, z0);
            if (z1 < p.Z1) yield return new Prism(p.Plan, z1, p.Z1);
            foreach (var o in outside) yield return new Prism(o, z0, z1);
        }

        /// <summary>The part of the polygon on the side (1 left, -1 right) of the line a-b.</summary>
        private static List<Point2d> Clip(List<Point2d> poly, Point2d a, Point2d b, int side)
        {
            var r = new List<Point2d>();
            for (int i = 0; i < poly.Count; i++)
            {
                Point2d p = poly[i], q = poly[(i + 1) % poly.Count];
                double sp = side * Cross(a, b, p), sq = side * Cross(a, b, q);
                if (sp >= 0) r.Add(p);
                if (sp * sq < 0) r.Add(p + (q - p) * (sp / (sp - sq)));
            }
            return r;
        }

        private static double Cross(Point2d a, Point2d b, Point2d p) => (b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X);

        /// <summary>Signed area (positive counter-clockwise).</summary>
        internal static double Area(IList<Point2d> poly)
        {
            double s = 0;
            for (int i = 0; i < poly.Count; i++) s += poly[i].X * poly[(i + 1) % poly.Count].Y - poly[(i + 1) % poly.Count].X * poly[i].Y;
            return s / 2;
        }

        /// <summary>A counter-clockwise plan as convex pieces: itself when convex, else its triangles (ear clipping).</summary>
        private static List<List<Point2d>> Convex(List<Point2d> plan)
        {
            int n = plan.Count;
            if (Enumerable.Range(0, n).All(i => Cross(plan[i], plan[(i + 1) % n], plan[(i + 2) % n]) >= 0)) return new List<List<Point2d>> { plan };
            var rest = plan.ToList();
            var result = new List<List<Point2d>>();
            while (rest.Count > 3)
            {
                int m = rest.Count, ear = -1;
                for (int i = 0; i < m && ear < 0; i++)
                {
                    Point2d a = rest[(i + m - 1) % m], b = rest[i], c = rest[(i + 1) % m];
                    if (Math.Abs(Cross(a, b, c)) < 1e-9 || Cross(a, b, c) > 0 && !rest.Any(p => p != a && p != b && p != c && Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0))
                        ear = i;
                }
                if (ear < 0) throw new Exception(ErrorStatus.InvalidInput);
                // A vertex on the line of its neighbours goes without a triangle.
                if (Math.Abs(Cross(rest[(ear + m - 1) % m], rest[ear], rest[(ear + 1) % m])) >= 1e-9)
                    result.Add(new List<Point2d> { rest[(ear + m - 1) % m], rest[ear], rest[(ear + 1) % m] });
                rest.RemoveAt(ear);
            }
            result.Add(rest);
            return result;
        }
    }
}
