/*
 * Measures drawing instead of rendering it, growing a 3D bounding box from everything passed to
 * the GraphicsBase drawing calls. Each override reduces its shape to a few extreme points: line
 * ends, quad corners, vertices, or the corners of a text, arc or polygon box. Those points go
 * through AddPoint or AddPoint2d into AddPoint3d, which maps them by the current WorldMatrix
 * before adding them to Bounds, so the box is in world coordinates. The text overloads wrap their
 * corners in PushMatrix/PopMatrix so that their placement and rotation apply only to their own
 * points. Most overrides return early when the suspended flag is set and Mode is GMode.NotVisual.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Grand;
using Snow;

namespace Recording
{
    class GeometryRecorder : GraphicsBase
    {
        /// <summary>
        /// Box accumulated in world coordinates; it only grows, by one Add per recorded point.
        /// </summary>
        internal Bound3d Bounds = new Bound3d();

        /// <summary>
        /// Skips recording only together with Mode == GMode.NotVisual; in any other mode drawing is
        /// still measured.
        /// </summary>
        bool suspended = false;

        /// <summary>
        /// Records the four corners of a quad that is |c| wide at a and |d| wide at b. For a=(0,0),
        /// b=(10,0), c=2, d=4 the corners are (0,±1) and (10,±2); the pairs are symmetric, so the
        /// sign of Rotate90 does not matter.
        /// </summary>
        public override void DrawLine(Grand.Point2d a, Grand.Point2d b, double c, double d)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            var line = b - a;

            var normal = line.Normal().Rotate90();

            // Halved because each offset is applied once on each side of the centre line.
            c = Math.Abs(c / 2);

            d = Math.Abs(d / 2);

            var n1 = normal * c;

            var p1 = a + n1;
            AddPoint2d(p1);

            var n2 = normal * c;
            p1 = a - n2;
            AddPoint2d(p1);

            var n3 = normal * d;
            p1 = b - n3;
            AddPoint2d(p1);

            var n4 = normal * d;
            p1 = b + n4;
            AddPoint2d(p1);
        }


        public override void DrawLine(Grand.Point2d a, Grand.Point2d b)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            AddPoint2d(a);
            AddPoint2d(b);
        }

        public override void DrawLine(Point3d a, Point3d b)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            AddPoint3d(a);

            AddPoint3d(b);
        }


        /// <summary>
        /// Plain coordinates are taken as one segment in the z=0 plane.
        /// </summary>
        public override void DrawLine(double a, double b, double c, double d)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            AddPoint(a, b, 0);
            AddPoint(c, d, 0);
        }


        /// <summary>
        /// Records the text's layout rectangle rather than its glyph outlines. a is the box height,
        /// b the rotation about Z, and c is passed with a to each glyph's extent.
        /// </summary>
        public override void DrawString(String text, Point3d p, double a, double b, double c, int align)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            if (text == null || text.Length == 0)
                return;

            var len = text.Length;
            var ll = new Glyph[len];
            var plist = new double[len];
            var xlen = 0.0;

            // The total advance width is the sum of the per-glyph extents from the glyph table.
            for (int i = 0; i < len; ++i)
            {
                ll[i] = GlyphTable.GetGlyphOutline(text[i]);
                plist[i] = ll[i].GetTextExtent(a, c);
                xlen += plist[i];
            }

            var px = 0.0;
            var py = 0.0;

            // The low two bits choose the horizontal anchor (0 left, 1 centre, 2 right) and the
            // next two bits the vertical anchor; a value of 3 behaves like 0. For align=5, xlen=30
            // and a=10, the box is (-15,-5) to (15,5).
            var hh = align & 3;
            var vv = (align >> 2) & 3;

            if (hh == 1)
            {
                px = -xlen * 0.5;
            }
            else if (hh == 2)
            {
                px = -xlen;
            }

            if (vv == 1)
            {
                py = -a * 0.5;
            }
            else if (vv == 2)
            {
                py = -a;
            }

            // The corners are laid out around the origin, then moved to p and rotated by b.
            // PopMatrix restores the previous WorldMatrix for later calls.
            PushMatrix();
            Translated(p);
            Rotated(new Vector3d(0, 0, 1), b);

            AddPoint(px, py, 0);
            AddPoint(px + xlen, py, 0);
            AddPoint(px + xlen, py + a, 0);
            AddPoint(px, py + a, 0);

            PopMatrix();
        }

        /// <summary>
        /// Multi-line variant: each glyph whose GData is a newline starts a new line. Lines step
        /// down by 1.2·a, and the box is as wide as the widest line.
        /// </summary>
        public override void DrawMString(String text, Point3d p, double a, double b, double c, int align)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            if (text == null || text.Length == 0)
                return;

            // One slot per possible newline plus one for the last line, so xs_position stays in
            // range even if every character is a newline.
            var xs = new Point2d[text.Length + 1];
            var xs_position = 0;

            var total_len = 0.0;
            var ll_len = 0.0;

            var offy = 0.0;
            var lhy = a * 1.2;

            var len = text.Length;
            var ll = new Glyph[len];
            var plist = new double[len];

            for (int i = 0; i < len; ++i)
            {
                ll[i] = GlyphTable.GetGlyphOutline(text[i]);
                plist[i] = ll[i].GetTextExtent(a, c);

                // A newline's own extent is not added to any line width.
                if (ll[i].GData == '\n')
                {
                    xs[xs_position++] = new Point2d(ll_len, offy);
                    offy -= lhy;

                    total_len = Math.Max(total_len, ll_len);
                    ll_len = 0;
                }
                else
                {
                    ll_len += plist[i];
                }
            }

            // The last line has no newline after it, so it is measured here.
            total_len = Math.Max(total_len, ll_len);
            xs[xs_position++] = new Point2d(ll_len, offy);

            var px = 0.0;
            var py = 0.0;

            // Full block height: one glyph height plus every line step. For "ab\ncd" with a=10,
            // offy=-12, so offz=22; if each glyph is 5 wide, total_len is 10.
            var offz = a - offy;

            var hh = align & 3;
            var vv = (align >> 2) & 3;

            if (hh == 1)
            {
                px = -total_len * 0.5;
            }
            else if (hh == 2)
            {
                px = -total_len;
            }

            // Vertical anchors as in DrawString, applied to the whole block height. With anchor 0
            // the box runs from the anchor point up by offz.
            if (vv == 1)
            {
                py = -offz * 0.5;
                offy = offz * 0.5 - a;
            }
            else if (vv == 2)
            {
                py = -offz;
                offy = -a;
            }
            else
            {
                offy = -offy;
            }

            // The rectangle is placed and rotated like DrawString's, and the previous matrix is
            // restored afterwards.
            PushMatrix();
            Translated(p);
            Rotated(new Vector3d(0, 0, 1), b);

            AddPoint(px, py, 0);
            AddPoint(px + total_len, py, 0);
            AddPoint(px + total_len, py + offz, 0);
            AddPoint(px, py + offz, 0);

            PopMatrix();
        }

        /// <summary>
        /// Passes this recorder as the target, together with the width px and the closed flag.
        /// </summary>
        public override void DrawPolyline(System.Collections.Generic.IList<PolyPoint> ps, double px, bool isClosed)
        {
            if (ps == null)
                return;

            if (suspended && Mode == GMode.NotVisual)
                return;

            DrawPolylineW(this, ps, px, isClosed);
        }

        /// <summary>
        /// The width px and the closed flag cannot move the vertices, so only the points themselves
        /// are recorded.
        /// </summary>
        public override void DrawPolyline(System.Collections.Generic.IList<Grand.Point2d> ps, double px, bool isClosed)
        {
            if (ps == null)
                return;

            if (suspended && Mode == GMode.NotVisual)
                return;


            foreach (var p in ps)
            {
                AddPoint2d(p);
            }
        }

        public override void DrawPolyline(System.Collections.Generic.IList<Grand.Point2d> ps, bool isClosed)
        {
            if (ps == null)
                return;

            if (suspended && Mode == GMode.NotVisual)
                return;

            foreach (var p in ps)
            {
                AddPoint2d(p);
            }
        }

        public override void DrawPolyline(System.Collections.Generic.IList<Grand.Point3d> ps, bool isClosed)
        {
            if (ps == null)
                return;

            if (suspended && Mode == GMode.NotVisual)
                return;

            foreach (var p in ps)
            {
                AddPoint3d(p);
            }
        }

        /// <summary>
        /// A filled outline covers the same vertices as its border, so every fill reduces to
        /// recording its points.
        /// </summary>
        public override void FillPolyline(System.Collections.Generic.IList<Point2d> ps)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            DrawPolyline(ps, true);
        }

        public override void FillPolyline(System.Collections.Generic.IList<Point3d> ps)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            // The closed flag has no effect on the recorded points, so false here gives the same
            // bounds as true.
            DrawPolyline(ps, false);
        }
        public override void FillPolyline(System.Collections.Generic.IList<Point2d> ps,
            int line_style_border, double line_width_border)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            DrawPolyline(ps, true);
        }
        public override void FillPolyline(System.Collections.Generic.IList<PolyPoint> ps,
            int line_style_border, double line_width_border)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            // Border style and width are ignored; a fixed width of 1.0 is passed on.
            DrawPolyline(ps, 1.0, true);
        }

        public override void FillPolyline(System.Collections.Generic.IList<Point2d> ps, double px, bool isClosed)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            DrawPolyline(ps, isClosed);
        }

        /// <summary>
        /// Records the four axis extremes around the centre a. A radius below 1.0, such as 0.5,
        /// records nothing.
        /// </summary>
        public override void DrawCircle(Point3d a, double b)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            if (b >= 1.0)
            {
                PushMatrix();
                Translated(a);
                AddPoint(b, 0, 0);
                AddPoint(-b, 0, 0);
                AddPoint(0, b, 0);
                AddPoint(0, -b, 0);
                PopMatrix();
            }
        }
        public override void FillCircle(Point3d a, double b)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            DrawCircle(a, b);
        }

        /// <summary>
        /// Records the corners of the arc's own box from Arc2d.Bounds at z=0; p.Z is dropped by
        /// To2d. Radii below 1 record nothing.
        /// </summary>
        public override void DrawArc(Point3d p, double r, double a, double b, double c = 1)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            if (r >= 1)
            {
                var ag = new Arc2d(p.To2d(), a, b, r);
                var bound = ag.Bounds();

                AddPoint(bound.X1, bound.Y1, 0);
                AddPoint(bound.X2, bound.Y1, 0);
                AddPoint(bound.X2, bound.Y2, 0);
                AddPoint(bound.X1, bound.Y2, 0);
            }


        }
        /// <summary>
        /// d is dropped; the three-argument overload does the work.
        /// </summary>
        public override void DrawArc(Point2d a, Point2d b, double c, double d)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            DrawArc(a, b, c);
        }
        public override void DrawArc(Point2d s, Point2d e, double v)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            // Builds the arc from its two endpoints and v. With no arc, the endpoints are recorded
            // as a straight segment.
            var arc = Arc2d.CreatorArc(s, e, v);

            if (!arc.HasValue)
            {
                AddPoint2d(s);
                AddPoint2d(e);
                return;
            }

            // Hands the centre, radius and angles to the centre-based overload, which repeats the
            // suspension check and the r >= 1 test.
            DrawArc(arc.Value.Circle.To3d(), arc.Value.Radius, arc.Value.StartAngle, arc.Value.EndAngle);
        }

        /// <summary>
        /// A cylinder covers its two axis ends grown by the larger radius every way.
        /// </summary>
        public override void DrawCylinder(Point3d s, Point3d e, double r1, double r2)
        {
            // The same offset on every axis gives a cube around each end. For r1=2 and r2=-3 it
            // records s±(3,3,3) and e±(3,3,3).
            var r = new Vector3d(1, 1, 1) * Math.Max(Math.Abs(r1), Math.Abs(r2));
            AddPoint3d(s - r); AddPoint3d(s + r); AddPoint3d(e - r); AddPoint3d(e + r);
        }


        /// <summary>
        /// Only the corners of the list's Bound box are recorded, at z=0, instead of every vertex.
        /// </summary>
        public override void DrawPolygonList(PolygonList ps, int style)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            var box = ps.Bound;

            AddPoint2d(new Point2d(box.X1, box.Y1));
            AddPoint2d(new Point2d(box.X2, box.Y1));
            AddPoint2d(new Point2d(box.X2, box.Y2));
            AddPoint2d(new Point2d(box.X1, box.Y2));
        }

        /// <summary>
        /// Same four-corner reduction as DrawPolygonList, using the single polygon's Bound.
        /// </summary>
        public override void DrawPolygon(Polygon p, int style)
        {
            if (suspended && Mode == GMode.NotVisual)
                return;

            var box = p.Bound;

            AddPoint2d(new Point2d(box.X1, box.Y1));
            AddPoint2d(new Point2d(box.X2, box.Y1));
            AddPoint2d(new Point2d(box.X2, box.Y2));
            AddPoint2d(new Point2d(box.X1, box.Y2));
        }

        /// <summary>
        /// Every recorded point passes through here, so all points are transformed by WorldMatrix
        /// in the same way before they reach Bounds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] private void AddPoint3d(Point3d p)
        {
            Bounds.Add(WorldMatrix * p);
        }
        /// <summary>
        /// 2D points are lifted into the z=0 plane before the transform.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] private void AddPoint2d(Point2d p)
        {
            var n = new Point3d(p.X, p.Y, 0.0);
            AddPoint3d(n);
        }
        [MethodImpl(MethodImplOptions.NoInlining)] private void AddPoint(double x, double y, double z)
        {
            var n = new Point3d(x, y, z);
            AddPoint3d(n);
        }

    }
}
