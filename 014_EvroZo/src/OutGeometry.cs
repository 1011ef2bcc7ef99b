/*
 * Implements the PrintingGeometry drawing calls by creating AutoCAD model-space entities in the
 * given document. Every coordinate passes through To2, which applies the inherited worldMatrax and
 * then adds the move offset, so the drawing's transform stack decides placement. Plain lines
 * become line entities, while widened lines, polylines, arcs and circles become lightweight
 * polylines with widths and bulges. Text becomes single-line text entities. Callers set the layer
 * and color before an entity draws, and each created entity takes the current mColor and, when a
 * layer name is set, that layer.
 */
using Grand;
using Grand.CAD;
using Snow;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace EvroZo
{
    /// <summary>
    /// cad 矢量图形 输出
    /// </summary>
    public class OutGeometry : PrintingGeometry
    {
        /// <summary>
        /// Stores the target document, scale, offset and initial view region; SetViewRegion can
        /// replace the region after construction.
        /// </summary>
        public OutGeometry(AcadDocument doc, Point2d scale, Point2d move, Bound3d vr)
        {
            docx = doc;
            this.scale = scale;
            this.move = move;
            ViewRegion = vr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetViewRegion(Bound3d a)
        {
            ViewRegion = a;
        }
        AcadDocument docx;
        /// <summary>
        /// Layer name for new entities; null or empty leaves each entity's layer as AutoCAD
        /// assigned it.
        /// </summary>
        string layer = null;
        Point2d scale = new Point2d(1, 1);
        /// <summary>
        /// Offset added after the matrix transform in every To2 overload.
        /// </summary>
        Point2d move = new Point2d(0, 0);
         [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetLayer(string v)
        {
            layer = v;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetLayer(AcadEntity x)
        {
            if (string.IsNullOrEmpty(layer))
            {
                return;
            }
            x.Layer = layer;
        }

        /// <summary>
        /// 根据设置的边界坐标 缩放到目标
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point2d To2(double x, double y)
        {
            // Example: with worldMatrax as the identity and move (100, 50), the point (3, 4) maps
            // to (103, 54).
            var p = worldMatrax * new Point2d(x, y);
            return new Point2d(p.X + move.X, p.Y + move.Y);
        }
        /// <summary>
        /// 根据设置的边界坐标 缩放到目标
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point2d To2(Point2d x)
        {
            x = worldMatrax * x;
            return new Point2d(x.X + move.X, x.Y + move.Y);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point2d To2(Point3d x)
        {
            // The Z coordinate is dropped after transforming, since every output entity is placed
            // in 2D.
            x = worldMatrax * x;
            return new Point2d(x.X + move.X, x.Y + move.Y);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawLine(double x1, double y1, double x2, double y2)
        {
            // Each drawing call creates nothing while isPrinting is false.
            if (!isPrinting)
            {
                return;
            }
            var p1 = To2(x1, y1);
            var p2 = To2(x2, y2);
            var acd = docx.ModelSpace.AddLine(p1.X, p1.Y, p2.X, p2.Y);
            acd.Color = AcadUtility.GetTrueColor(mColor);
            SetLayer(acd);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawLine(Point3d fsp, Point3d fep)
        {
            if (!isPrinting)
            {
                return;
            }
            var p1 = To2(fsp);
            var p2 = To2(fep);
            var acd = docx.ModelSpace.AddLine(p1.X, p1.Y, p2.X, p2.Y);
            acd.Color = AcadUtility.GetTrueColor(mColor);
            SetLayer(acd);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawLine(Point2d sp, Point2d ep)
        {
            if (!isPrinting)
            {
                return;
            }
            sp = To2(sp);
            ep = To2(ep);
            var acd = docx.ModelSpace.AddLine(sp.X, sp.Y, ep.X, ep.Y);

            acd.Color = AcadUtility.GetTrueColor(mColor);
            SetLayer(acd);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawLine(Point2d sp, Point2d ep, double startW, double endW)
        {
            if (!isPrinting)
            {
                return;
            }

            sp = To2(sp);
            ep = To2(ep);
            var Q = new[] { sp, ep };
            var acd = docx.ModelSpace.AddLightWeightPolyline(Q);

            // The widths apply to segment 0, the only segment of this two-vertex polyline,
            // tapering from startW to endW.
            acd.SetWidth(0, startW, endW);
            acd.Color = AcadUtility.GetTrueColor(mColor);
            SetLayer(acd);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawString(string txt, Point3d fpt, double H, double A, double Xz, int alignment)
        {

            // Empty text and heights of 1 or less are skipped; the height itself is used as given,
            // without the matrix.
            if (!isPrinting || string.IsNullOrWhiteSpace(txt) || H <= 1)
            {
                return;
            }

            var p1 = To2(fpt);
            var acd = docx.ModelSpace.AddText(txt, p1, H);
            // The rotation comes from transforming the unit direction of A by worldMatrax, so a
            // rotated transform turns the text with it.
            var a = worldMatrax * new Vector2d(Math.Cos(A), Math.Sin(A));
            acd.Rotation = a.Angle();
            acd.ScaleFactor = Xz;
            acd.Color = AcadUtility.GetTrueColor(mColor);
            acd.StyleName = $"{Res.ResString(46500)}";

            // The low two bits select horizontal alignment and the remaining bits vertical
            // alignment; for example, alignment 6 gives alh 2 and alv 1, which is written as
            // vertical alignment 2.
            int alh = alignment & 3;
            int alv = alignment >> 2;
            if (alh > 0)
            {
                acd.HorizontalAlignment = alh;
            }
            if (alv > 0)
            {
                acd.VerticalAlignment = alv + 1;
            }
            // With any non-default alignment the text is anchored by its alignment point, so that
            // point is set to the same transformed position.
            if (alh > 0 || alv > 0)
            {
                acd.TextAlignmentPoint = p1;
            }
            SetLayer(acd);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawMString(string txt, Point3d pt, double H, double A, double Xz, int alignment)
        {
            if (!isPrinting || string.IsNullOrWhiteSpace(txt) || H <= 1)
            {
                return;
            }

            var str = txt.Split('\n');
            if (str.Length == 1)
            {
                DrawString(str[0], pt, H, A, Xz, alignment);
                return;
            }
            // Lines are laid out in a local frame translated to pt and rotated by A, so each line
            // is drawn at angle 0 and offsets are plain Y shifts; PopMatrix restores the caller's
            // transform.
            PushMatrix();
            Translated(pt);
            Rotated(new Vector3d(0, 0, 1), A);

            Point3d pnx = new Point3d();

            var HV = H * 0.2;

            int alh = alignment & 3;
            int alv = alignment >> 2;

            // The block height S is H per line plus 0.2·H between lines; alv 1 starts half of it
            // below the origin, higher values all of it. Example: 3 lines with H = 10 give S = 34,
            // so with alv 1 the lines sit at Y = -17, -5 and 7.
            if (alv > 0)
            {
                double S = str.Length * H + (str.Length - 1) * HV;
                pnx.Y -= (alv == 1 ? S / 2 : S);
            }
            // Lines are drawn from the last one upward, so the first line ends up on top; only the
            // horizontal part of the alignment is passed on.
            for (int i = str.Length - 1; i >= 0; i--)
            {
                DrawString(str[i], pnx, H, 0, Xz, alh);
                pnx.Y += (H + HV);
            }
            PopMatrix();

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<Point3d> ps, bool close)
        {
            // Null or fewer than two points produce nothing.
            if (!isPrinting || ps == null || ps.Count < 2)
            {
                return;
            }
            var Q = new Point2d[ps.Count];
            for (int i = 0; i < ps.Count; i++)
            {
                Q[i] = To2(ps[i]);
            }
            var acd = docx.ModelSpace.AddLightWeightPolyline(Q);
            // Overloads without a width argument use a constant width of 1.
            acd.ConstantWidth = 1;
            acd.Closed = close;
            acd.Color = AcadUtility.GetTrueColor(mColor);
            SetLayer(acd);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<Point2d> ps, bool close)
        {
            if (!isPrinting || ps == null || ps.Count < 2)
            {
                return;
            }
            var Q = new Point2d[ps.Count];
            for (int i = 0; i < ps.Count; i++)
            {
                Q[i] = To2(ps[i]);
            }

            var acd = docx.ModelSpace.AddLightWeightPolyline(Q);
            acd.ConstantWidth = 1;

            acd.Closed = close;
            acd.Color = AcadUtility.GetTrueColor(mColor);
            SetLayer(acd);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<Point2d> ps, double wide, bool close)
        {
            if (!isPrinting || ps == null || ps.Count < 2)
            {
                return;
            }

            var Q = new Point2d[ps.Count];
            for (int i = 0; i < ps.Count; i++)
            {
                Q[i] = To2(ps[i]);
            }

            var acd = docx.ModelSpace.AddLightWeightPolyline(Q);
            acd.ConstantWidth = wide;
            acd.Closed = close;
            acd.Color = AcadUtility.GetTrueColor(mColor);
            SetLayer(acd);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<PolyPoint> ps, double wide, bool close)
        {
            if (!isPrinting || ps == null || ps.Count < 2)
            {
                return;
            }

            var Q = new Point2d[ps.Count];
            for (int i = 0; i < ps.Count; i++)
            {
                Q[i] = To2(ps[i].Point());
            }
            var acd = docx.ModelSpace.AddLightWeightPolyline(Q);
            acd.ConstantWidth = wide;
            acd.Closed = close;
            acd.Color = AcadUtility.GetTrueColor(mColor);
            // Each vertex's C value becomes the bulge of the segment that starts at that vertex.
            for (int i = 0; i < ps.Count; i++)
            {
                acd.SetBulge(i, ps[i].C);
            }

            SetLayer(acd);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FillPolyline(IList<Point2d> ps)
        {

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawCircle(Point3d pf, double r)
        {
            if (!isPrinting)
            {
                return;
            }
            var px = To2(pf);
            // Two semicircular segments form the circle, because a bulge of 1 equals tan(180°/4).
            // The radius is used untransformed; for example, a transformed center (10, 0) with r 5
            // gives vertices (5, 0) and (15, 0).
            var Q = new[] { new Point2d(px.X - r, px.Y), new Point2d(px.X + r, px.Y) };
            var acd = docx.ModelSpace.AddLightWeightPolyline(Q);
            acd.ConstantWidth = 0;
            acd.SetBulge(0, 1);
            acd.SetBulge(1, 1);
            acd.Closed = true;
            acd.Color = AcadUtility.GetTrueColor(mColor);
            SetLayer(acd);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FillCircle(Point3d pf, double R)
        {
            if (!isPrinting)
            {
                return;
            }
            var px = To2(pf);
            // Drawn as a ring whose centre line has radius R/2 and whose width is R, so it covers
            // from the centre out to radius R. For example, R 4 gives a centre-line radius of 2
            // and a width of 4, spanning radius 0 to 4.
            var r = Math.Abs(R / 2);
            var Q = new[] { new Point2d(px.X - r, px.Y), new Point2d(px.X + r, px.Y) };
            var acd = docx.ModelSpace.AddLightWeightPolyline(Q);
            acd.ConstantWidth = R;
            acd.SetBulge(0, 1);
            acd.SetBulge(1, 1);
            acd.Closed = true;
            acd.Color = AcadUtility.GetTrueColor(mColor);
            SetLayer(acd);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawArc(Point2d sp, Point2d ep, double tu)
        {
            // Delegates to the width overload with zero width.
            DrawArc(sp, ep, tu, 0);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawArc(Point3d circle, double r, double startangle, double endangle, double wide = 1)
        {
            var arc = new Arc2d(circle.To2d(), startangle, endangle, r);
            // The bulge is the tangent of a quarter of the swept angle; a quarter circle (π/2)
            // gives tan(π/8) ≈ 0.414.
            var tudu = Math.Tan(arc.TotalAngle / 4);
            var pClose = new[] { new PolyPoint(arc.StartPoint, tudu), new PolyPoint(arc.EndPoint) };
            // Going through the PolyPoint polyline overload applies To2, the isPrinting check and
            // the bulge on the first vertex.
            DrawPolyline(pClose, wide, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawArc(Point2d sp, Point2d ep, double tu, double wide)
        {
            if (!isPrinting)
            {
                return;
            }

            sp = To2(sp);
            ep = To2(ep);

            var pa = new[] { sp, ep };
            var acd = docx.ModelSpace.AddLightWeightPolyline(pa);
            acd.ConstantWidth = wide;
            // Only segment 0 exists, so tu is the bulge of the whole arc from sp to ep.
            acd.SetBulge(0, tu);
            acd.Color = AcadUtility.GetTrueColor(mColor);
            SetLayer(acd);
        }
    }
}
