using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace CADDraw.Tool
{
    /// <summary>Plan geometry of the slab-bar code (feet, sides, borders, point tests) and the number split.</summary>
    public static partial class Tools
    {
        public static Point2d ToPoint2d(Point3d p) => new Point2d(p.X, p.Y);

        /// <summary>A copy of the polyline (not in the drawing), closed when closed is 1, else open.</summary>
        public static Polyline GetPolyline(Polyline pl, int closed)
        {
            var copy = (Polyline)pl.Clone();
            copy.Closed = closed == 1;
            return copy;
        }

        /// <summary>
        /// Splits a bar number of the 编号 setting ("1+#为自动递增,无+号不递增", "1+?#"): [0] the text
        /// before the number, [1] the number ("" when none), [2] the increment mark ("+", "+?", "-"
        /// or ""), which only the running number keeps, [3] the rest.
        /// </summary>
        public static string[] SplitBianHao(string bh)
        {
            var m = System.Text.RegularExpressions.Regex.Match(bh ?? "", @"^(.*?)(\d*)([+\-]\??)?(\D*)$");
            return new[] { m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, m.Groups[4].Value };
        }

        /// <summary>Foot of the perpendicular from p on the (unbounded) line of the segment.</summary>
        public static Point2d GetFootOfPerpendicular(Point2d p, LineSegment2d line)
        {
            Vector2d d = line.Direction;
            return line.StartPoint + d * (p - line.StartPoint).DotProduct(d);
        }

        /// <summary>Whether p lies within tolerance of the segment a–b.</summary>
        public static bool IsPointOnLine(Point3d p, Point3d a, Point3d b, double tolerance) =>
            FootAndDistance(p, a, b, 0).Item2 <= tolerance;

        /// <summary>起步距 of a setting (50, S, S/2, 50+S/2) for the spec's spacing S; 0 when not set.</summary>
        public static int QiBuJu(string qbj, string spec) =>
            string.IsNullOrEmpty(qbj) ? 0 : (int)qbj.Replace("S", new CADDraw.Shape.GangJinS(spec).jj1.ToString()).CalcByJs();

        /// <summary>Whether the segment runs closer to the X axis than to the Y axis. The int is not read.</summary>
        public static bool IsX(LineSegment2d line, int key) => Math.Abs(line.Direction.X) >= Math.Abs(line.Direction.Y);

        /// <summary>
        /// Foot of the perpendicular from p on the line a–b and its distance. A foot more than
        /// reach beyond an end of the segment gives double.MaxValue as the distance (the line does
        /// not face p).
        /// </summary>
        public static Tuple<Point2d, double> FootAndDistance2d(Point2d p, Point2d a, Point2d b, int reach)
        {
            Vector2d ab = b - a;
            double len = ab.Length;
            double t = len == 0 ? 0 : (p - a).DotProduct(ab) / len;
            Point2d foot = len == 0 ? a : a + ab / len * t;
            double dist = t < -reach || t > len + reach ? double.MaxValue : (p - foot).Length;
            return Tuple.Create(foot, dist);
        }

        /// <summary>FootAndDistance2d in the plan, the foot at Z 0.</summary>
        public static Tuple<Point3d, double> FootAndDistance(Point3d p, Point3d a, Point3d b, int reach)
        {
            var r = FootAndDistance2d(ToPoint2d(p), ToPoint2d(a), ToPoint2d(b), reach);
            return Tuple.Create(ToPoint3d(r.Item1), r.Item2);
        }

        /// <summary>
        /// 板边框: a closed border polyline of the given width through the points, added on the
        /// layer (the plate-border layer when empty) in the transaction, or in one of its own when tr
        /// is null.
        /// </summary>
        public static Polyline DrawBBKpolyline(Transaction tr, int width, Point2d[] pts, string layer = "")
        {
            var pl = BBKpolyline(width, pts);
            string name = string.IsNullOrEmpty(layer) ? AutoDraw.LayerName_BanBorder : layer;
            if (tr != null)
            {
                AddEntity(tr, pl, name);
                return pl;
            }
            using (var own = WorkingTransaction())
            {
                AddEntity(own, pl, name);
                own.Commit();
            }
            return pl;
        }

        /// <summary>A closed polyline of the given width through the points, not in the drawing.</summary>
        static Polyline BBKpolyline(int width, Point2d[] pts)
        {
            var pl = new Polyline();
            for (int i = 0; i < pts.Length; i++)
                pl.AddVertexAt(i, pts[i], 0, 0, 0);
            pl.Closed = true;
            pl.ConstantWidth = width;
            return pl;
        }

        /// <summary>A rectangle of two picked corners as a closed polyline, not in the drawing; null when a pick is cancelled.</summary>
        public static Polyline GetRecPolyline()
        {
            var r1 = WorkingEditor.GetPoint(new PromptPointOptions("\n" + nameof(GetRecPolyline)));
            if (r1.Status != PromptStatus.OK)
                return null;
            var r2 = WorkingEditor.GetCorner(new PromptCornerOptions("\n" + nameof(GetRecPolyline), r1.Value));
            if (r2.Status != PromptStatus.OK)
                return null;
            Point3d a = r1.Value, b = r2.Value;
            return BBKpolyline(0, new[] { new Point2d(a.X, a.Y), new Point2d(b.X, a.Y), new Point2d(b.X, b.Y), new Point2d(a.X, b.Y) });
        }

        /// <summary>
        /// 板边框 drawn by the user: the points picked one after another (each from the last) until Enter or cancel,
        /// as a closed polyline, not in the drawing; null when no point was picked.
        /// </summary>
        public static Polyline DrawBanBianKuan()
        {
            var pts = new System.Collections.Generic.List<Point2d>();
            var o = new PromptPointOptions("\n" + nameof(DrawBanBianKuan)) { AllowNone = true };
            for (var r = WorkingEditor.GetPoint(o); r.Status == PromptStatus.OK; r = WorkingEditor.GetPoint(o))
            {
                pts.Add(new Point2d(r.Value.X, r.Value.Y));
                o.UseBasePoint = true;
                o.BasePoint = r.Value;
            }
            return pts.Count == 0 ? null : BBKpolyline(0, pts.ToArray());
        }

        /// <summary>
        /// Where a point lies against a closed polyline (its vertices, or the given ones): 1 inside,
        /// -1 on the border (within 1), 0 outside.
        /// </summary>
        public static int PointInPolygon(Point2d pt, Polyline pl, Point2d[] vertices)
        {
            if (vertices == null)
            {
                vertices = new Point2d[pl.NumberOfVertices];
                for (int i = 0; i < vertices.Length; i++)
                    vertices[i] = pl.GetPoint2dAt(i);
            }
            bool inside = false;
            for (int i = 0, j = vertices.Length - 1; i < vertices.Length; j = i++)
            {
                Point2d a = vertices[i], b = vertices[j];
                if (FootAndDistance2d(pt, a, b, 0).Item2 <= 1)
                    return -1;
                if ((a.Y > pt.Y) != (b.Y > pt.Y) && pt.X < (b.X - a.X) * (pt.Y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside ? 1 : 0;
        }
    }
}
