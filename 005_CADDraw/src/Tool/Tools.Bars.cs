using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace CADDraw.Tool
{
    /// <summary>Helpers of the bar commands of the property panel and the wall page, and the quantity table.</summary>
    public static partial class Tools
    {
        public static Point3d Pt2D3D(Point2d pt) => new Point3d(pt.X, pt.Y, 0);

        public static Point3d MidPoint(Point2d p1, Point2d p2) => MidPoint(Pt2D3D(p1), Pt2D3D(p2));

        /// <summary>A selection filter on the plug-in's own entities: those carrying XData of AutoDraw.AppName.</summary>
        public static SelectionFilter SelFilter() =>
            new SelectionFilter(new[] { new TypedValue((int)DxfCode.ExtendedDataRegAppName, AutoDraw.AppName) });

        /// <summary>
        /// The "&lt;and,..." form of SelFilter: comma-separated items, "&lt;and"/"&lt;or"/"&lt;not"/"&lt;xor" opening a group
        /// (DXF -4), "and&gt;" ... closing it, other items entity type names (DXF 0); empty items are skipped, groups left
        /// open are closed at the end, and a group with nothing in it is left out.
        /// </summary>
        static SelectionFilter GroupFilter(string text)
        {
            var values = new List<TypedValue>();
            var open = new Stack<(string op, int at)>();
            Action close = () =>
            {
                var g = open.Pop();
                if (values.Count == g.at + 1)
                    values.RemoveAt(g.at);
                else
                    values.Add(new TypedValue((int)DxfCode.Operator, g.op + ">"));
            };
            foreach (string raw in text.Split(','))
            {
                string item = raw.Trim();
                if (item.Length == 0)
                    continue;
                if (item.StartsWith("<"))
                {
                    open.Push((item.Substring(1), values.Count));
                    values.Add(new TypedValue((int)DxfCode.Operator, item));
                }
                else if (item.EndsWith(">") && open.Count > 0)
                    close();
                else
                    values.Add(new TypedValue((int)DxfCode.Start, item));
            }
            while (open.Count > 0)
                close();
            return new SelectionFilter(values.ToArray());
        }

        /// <summary>Whether the point lies inside the closed polyline or on its border.</summary>
        public static bool GetPointContainment(Polyline boundary, Point3d pt) => PointInPolygon(ToPoint2d(pt), boundary, null) != 0;

        /// <summary>
        /// The point of the polyline arc from p0 to p1 (bulge as the polyline keeps it) nearest to p and its distance;
        /// double.MaxValue as the distance when p lies outside the arc's angle (the arc does not face p), as
        /// FootAndDistance does for a segment.
        /// </summary>
        public static Tuple<Point3d, double> CircleCBDis(Point3d p, Point3d p0, Point3d p1, double bulge)
        {
            Point3d c = GetArcCenter(p0.X, p0.Y, p1.X, p1.Y, bulge);
            double r = c.DistanceTo(p0);
            Vector3d toP = new Vector3d(p.X - c.X, p.Y - c.Y, 0);
            Point3d foot = toP.Length == 0 ? p0 : c + toP.GetNormal() * r;
            // Angles counted from the start, in the arc's own turning sense (counter-clockwise for a positive bulge).
            double total = 4 * Math.Atan(Math.Abs(bulge));
            double s = bulge > 0 ? 1 : -1;
            double a = Math.Atan2(s * (p0.X - c.X) * toP.Y - s * (p0.Y - c.Y) * toP.X, (p0.X - c.X) * toP.X + (p0.Y - c.Y) * toP.Y);
            if (a < 0)
                a += 2 * Math.PI;
            double dist = a <= total + 1e-9 ? Math.Abs(toP.Length - r) : double.MaxValue;
            return Tuple.Create(foot, dist);
        }

        /// <summary>The points of the 2D polyline's vertices in order, in world coordinates (read in the open transaction).</summary>
        public static Point3dCollection GetPolyline2dPoints(Polyline2d polyline)
        {
            var pts = new Point3dCollection();
            foreach (ObjectId id in polyline)
                pts.Add(polyline.VertexPosition((Vertex2d)id.GetObject(OpenMode.ForRead)));
            return pts;
        }

        /// <summary>Adds the line to the list unless a line with the same two ends (either way round) is in it already.</summary>
        public static void DealLineList(List<Line> lines, Line line)
        {
            bool same(Line a) => a.StartPoint.IsEqualTo(line.StartPoint) && a.EndPoint.IsEqualTo(line.EndPoint)
                || a.StartPoint.IsEqualTo(line.EndPoint) && a.EndPoint.IsEqualTo(line.StartPoint);
            if (!lines.Any(same))
                lines.Add(line);
        }

        /// <summary>Where segment a1–a2 crosses segment b1–b2 (in the plan); Point3d.Origin when they do not cross.</summary>
        public static Point3d GetIntersection(Point3d a1, Point3d a2, Point3d b1, Point3d b2)
        {
            var x = new LineSegment2d(ToPoint2d(a1), ToPoint2d(a2)).IntersectWith(new LineSegment2d(ToPoint2d(b1), ToPoint2d(b2)));
            return x == null ? Autodesk.AutoCAD.Geometry.Point3d.Origin : Pt2D3D(x[0]);
        }

        /// <summary>
        /// Shows the quantity rows in one table window (ToEJTable): a column per key in the order first met, a row per
        /// entry; a list of values shows as its items joined by spaces.
        /// </summary>
        public static void ToEJTable(ArrayList rows)
        {
            var columns = new List<object>();
            foreach (Hashtable row in rows)
                foreach (object key in row.Keys)
                    if (!columns.Contains(key))
                        columns.Add(key);
            var grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, Name = "rows" };
            foreach (object key in columns)
                grid.Columns.Add(key.ToString(), key.ToString());
            foreach (Hashtable row in rows)
                grid.Rows.Add(columns.Select(k => (object)CellText(row[k])).ToArray());
            var form = new Form { Name = nameof(ToEJTable), Text = nameof(ToEJTable), ShowInTaskbar = false, Size = new System.Drawing.Size(800, 400) };
            form.Controls.Add(grid);
            Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessDialog(form);
        }

        static string CellText(object value) =>
            value == null ? "" : value is string s ? s : value is IEnumerable items ? string.Join(" ", items.Cast<object>()) : value.ToString();
    }
}
