/*
 * Draws CAD-style primitives onto a System.Drawing Graphics. Each world point goes through the
 * current transform, then its Y is flipped against the drawing window's height and both axes are
 * scaled into device units. Drawing calls and SetColor do nothing unless the mode flags allow
 * printing. Text is measured glyph by glyph first. A translate/rotate is then pushed on the matrix
 * stack and each glyph's DrawGO is handed this object. Because ToScreenPoint always reads the
 * current worldMatrax, transform calls must be bracketed by PushMatrix/PopMatrix around the
 * drawing they affect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grand;

namespace Snow
{
    public class PrintingGeometry : Geometry, IDevice
    {
        /// <summary>
        /// True while the NotPrinting bit of Mode is clear. Every Draw/Fill method with a body
        /// checks it, and so does SetColor, so clearing printing freezes both output and colour.
        /// </summary>
        protected bool isPrinting
        {
            get {  return !((Mode & GMode.NotPrinting) == GMode.NotPrinting); }
        }

        /// <summary>
        /// Current pen position for MoveTo/LineTo. It is stored already in screen coordinates, so a
        /// transform change between MoveTo and LineTo does not move the start point.
        /// </summary>
        private PointF p;
        public void MoveTo(Point2d pt)
        {
            p = ToScreenPoint(pt);
        }
        /// <summary>
        /// Draws a 1-unit pen line from the stored position and then advances it. Unlike DrawLine,
        /// it does not check isPrinting.
        /// </summary>
        public void LineTo(Point2d pt)
        {
            PointF p2 = ToScreenPoint(pt);
            graphics.DrawLine(new Pen(mColor, 1), p, p2);
            p = p2;
        }
        protected Color mColor;
        protected Matrax3d worldMatrax;
        protected Stack<Matrax3d> worldMatraxS;
        /// <summary>
        /// Lower-left corner of the world window. It is subtracted from every point before scaling.
        /// </summary>
        protected Point2d min_Pt;//minPt,maxPt
        protected double scaleX, scaleY;
        protected Graphics graphics;
        protected float LineW;
        protected float TextLineW;
        protected float TextLineW2;
        /// <summary>
        /// World height of the window (maxPt.Y - minPt.Y). ToScreenPoint uses it to turn upward
        /// world Y into downward screen Y.
        /// </summary>
        protected double heightExtent;
        protected int ColorMode;
        /// <summary>
        /// Order matters: offset by min_Pt, flip Y, then scale. Example with identity matrix, minPt
        /// (0,0), maxPt (100,50), scale 2: world (10,20) gives Y 50-20=30, so screen (20,60). A
        /// point at maxPt.Y lands on screen Y 0.
        /// </summary>
        protected PointF ToScreenPoint(Point2d pt)
        {
            pt = worldMatrax * pt;
            pt.Y -= min_Pt.Y;
            pt.Y = heightExtent - pt.Y;
            pt.X -= min_Pt.X;
            pt.X *= scaleX;
            pt.Y *= scaleY;
            PointF p = new PointF((float)pt.X, (float)pt.Y);
            return p;
        }
        /// <summary>
        /// Same mapping as the 2D overload; Z is discarded after the matrix is applied.
        /// </summary>
        protected PointF ToScreenPoint(Point3d pt)
        {
            pt = worldMatrax * pt;
            pt.Y -= min_Pt.Y;
            pt.Y = heightExtent - pt.Y;
            pt.X -= min_Pt.X;
            pt.X *= scaleX;
            pt.Y *= scaleY;
            PointF p = new PointF((float)pt.X, (float)pt.Y);
            return p;
        }
        /// <summary>For subclasses that send the drawing elsewhere than a Graphics (014 OutGeometry): identity mapping.</summary>
        protected PrintingGeometry() : this(null, new Point2d(0, 0), new Point2d(0, 0), new Point2d(1, 1), 0, 1, 1, null) { }
        /// <summary>
        /// zs supplies separate X and Y scale factors. The transform starts as a unit scale, so
        /// initially only the window mapping applies.
        /// </summary>
        public PrintingGeometry(Graphics g, Point2d minPt, Point2d maxPt, Point2d zs, int colorMode, float lineW, float textLineW, Dictionary<string, DimType> dims)
            : base(null, dims)
        {
            p = new PointF();
            this.graphics = g;
            ColorMode = colorMode;
            TextLineW = textLineW;
            LineW = lineW;
            TextLineW2 = 1;
            mColor = Color.Black;
            worldMatraxS = new Stack<Matrax3d>();
            worldMatrax = Matrax3d.CreateScaled(1, 1, 1);
            scaleX = zs.X;
            scaleY = zs.Y;
            min_Pt = minPt;
            heightExtent = maxPt.Y - minPt.Y;
        }
        /// <summary>设置颜色</summary>
        public override void SetColor(Color c)
        {
            // Alpha is dropped; colour always goes through the three-channel overload so the print
            // remapping is applied.
            SetColor(c.R, c.G, c.B);
        }
        public override void SetColor(byte r, byte g, byte b, byte a)
        {
            SetColor(r, g, b);
        }
        public override void EnableBlend()
        {
        }
        public override void DisableBlend()
        {
        }
        /// <summary>
        /// Only updates the colour while printing; otherwise mColor keeps its previous value.
        /// </summary>
        public override void SetColor(byte r, byte g, byte b)
        {
            if(isPrinting)
            {
                // 当白色的时候设为黑色
                if(r > 240 && g > 240 && b > 240)
                {
                    r = 0; g = 0; b = 0;
                }
                // 颜色修正
                if(ColorMode == 1)//灰度模式
                {
                    // Weighted grey (r + 2g + b) / 4. For example (200,100,40) gives
                    // (200+200+40)>>2 = 110. The maximum 1020>>2 = 255 still fits in a byte.
                    r = g = b = (byte)((r + (g << 1) + b) >> 2);
                }
                else if(ColorMode == 2)//单色模式
                {
                    r = g = b = 0;
                }
                LastColor_R = r;
                LastColor_G = g;
                LastColor_B = b;
                // The recorded alpha is 0, while the pen colour itself is built fully opaque
                // (255).
                LastColor_A = 0;
                mColor = Color.FromArgb(255, r, g, b);
            }
        }
        public override void PushMatrix()
        {
            // Saves the current matrix. Every push in this class is paired with a PopMatrix in the
            // same method.
            worldMatraxS.Push(worldMatrax);
        }
        public override void PopMatrix()
        {
            // Popping an empty stack keeps the current matrix instead of throwing.
            if(worldMatraxS.Count != 0)
            {
                worldMatrax = worldMatraxS.Pop();
            }
        }
        public override void Translated(Point3d pt)
        {
            // Right-multiplies the current matrix, as Rotated and Scaled do. Transform calls
            // therefore accumulate until the matching PopMatrix.
            this.worldMatrax = worldMatrax * Matrax3d.CreateTranslated(new Vector3d(pt.X, pt.Y, pt.Z));
        }
        public override void Rotated(Vector3d n, double a)
        {
            // A zero angle leaves the matrix untouched.
            if(a != 0)
            {
                this.worldMatrax = worldMatrax * Matrax3d.CreateRotate(n, a);
            }
        }
        public override void Scaled(double x, double y, double z)
        {
            this.worldMatrax = worldMatrax * Matrax3d.CreateScaled(x, y, z);
        }
        public override void StartName(object data)
        {
        }
        public override void EndName()
        {
        }
        public override void EditText(object data)
        {
        }
        /// <summary>
        /// Fills a quadrilateral whose half-widths are |startW|/2 at sp and |endW|/2 at ep, offset
        /// along the unit perpendicular of the segment. The corners go +start, -start, -end, +end
        /// so the outline does not cross itself. Because the offsets are in world units, the band
        /// width scales with the drawing, unlike the 1-unit pens of the other overloads.
        /// </summary>
        public override void DrawLine(Point2d sp, Point2d ep, double startW, double endW)
        {
            if(!isPrinting)
                return;
            PointF[] ps = new PointF[4];
            Vector2d dir = (ep - sp).Normal().Rotate90();
            startW = Math.Abs(startW / 2.0);
            endW = Math.Abs(endW / 2.0);
            Vector2d xx = dir * startW;
            Point2d p1 = sp + xx;
            PointF pf1 = ToScreenPoint(p1);
            ps[0] = (pf1);
            xx = dir * startW;
            p1 = sp - xx;
            PointF pf2 = ToScreenPoint(p1);
            ps[1] = (pf2);
            xx = dir * endW;
            p1 = ep - xx;
            PointF pf3 = ToScreenPoint(p1);
            ps[2] = (pf3);
            xx = dir * endW;
            p1 = ep + xx;
            PointF pf4 = ToScreenPoint(p1);
            ps[3] = (pf4);
            graphics.FillPolygon(new SolidBrush(mColor), ps);
        }
        /// <summary>
        /// Pen width is a fixed 1 device unit whatever the zoom.
        /// </summary>
        public override void DrawLine(Point2d sp, Point2d ep)
        {
            if(!isPrinting)
                return;
            PointF p = ToScreenPoint(ep), sp1 = ToScreenPoint(sp);
            graphics.DrawLine(new Pen(mColor, 1), sp1, p);
        }

        public override void DrawLine(Point3d sp, Point3d ep)
        {
            if(!isPrinting)
                return;
            PointF p = ToScreenPoint(ep), sp1 = ToScreenPoint(sp);
            graphics.DrawLine(new Pen(mColor, 1), sp1, p);
        }

        public override void DrawLine(double x1, double y1, double x2, double y2)
        {
            if(!isPrinting)
                return;
            Point2d ep = new Point2d(x2, y2);
            PointF p = ToScreenPoint(ep);
            Point2d sp1 = new Point2d(x1, y1);
            PointF sp = ToScreenPoint(sp1);
            graphics.DrawLine(new Pen(mColor, 1), sp, p);
        }
        /// <summary>
        /// Glyph widths are measured first so the alignment offset can be computed from the total
        /// width before anything is drawn.
        /// </summary>
        public override void DrawString(string txt, Point3d pt, double H, double A, double Xz, int alignment)
        {
            if(!isPrinting)
                return;
            if(txt == null || txt.Length == 0)
            {
                return;
            }
            Glyph[] gos = new Glyph[txt.Length];
            double[] widths = new double[txt.Length];
            double sum = 0;
            for(int i = 0; i < txt.Length; i++)
            {
                gos[i] = GlyphTable.GetGlyphOutline(txt[i]);
                widths[i] = gos[i].GetTextExtent(H, Xz);
                sum += widths[i];
            }
            double sx = 0, sy = 0;

            // Bits 0-1 pick horizontal alignment (1 centre, 2 right) and bits 2-3 pick vertical (1
            // shifts down H/2, 2 shifts down H); a field value of 0 or 3 adds no offset. Example:
            // alignment 5 gives x=1, y=1, so sx = -sum/2 and sy = -H/2.
            int x = alignment & 3;
            int y = alignment >> 2 & 3;
            if(x == 1)
            {
                sx = -sum * 0.5;
            }
            else if(x == 2)
            {
                sx = -sum;
            }
            if(y == 1)
            {
                sy = -H * 0.5;
            }
            else if(y == 2)
            {
                sy = -H;
            }
            // The offsets are in text-local units. Applying them after the translate/rotate makes
            // them turn with the text angle A. The push keeps the caller's matrix intact.
            PushMatrix();
            Translated(pt);
            Rotated(new Vector3d(0, 0, 1), A);
            for(int i = 0; i < txt.Length; i++)
            {
                gos[i].DrawGO(this, new Point2d(sx, sy), H, Xz);
                sx += widths[i];
            }
            PopMatrix();
        }
        /// <summary>
        /// Multi-line version of DrawString: the first pass records each line's width in tmp and
        /// the widest line in mx, and moves ty down 1.2*H per newline. tmp has Length+1 slots
        /// because there can be at most one more line than characters.
        /// </summary>
        public override void DrawMString(string txt, Point3d pt, double H, double A, double Xz, int alignment)
        {
            if(!isPrinting)
                return;
            if(txt == null || txt.Length == 0)
            {
                return;
            }
            Glyph[] gos = new Glyph[txt.Length];
            double[] widths = new double[txt.Length];
            double[] tmp = new double[txt.Length + 1];
            double sum = 0;
            double mx = 0;
            double ty = 0;
            int linecount = 0;
            for(int i = 0; i < txt.Length; i++)
            {
                gos[i] = GlyphTable.GetGlyphOutline(txt[i]);
                widths[i] = gos[i].GetTextExtent(H, Xz);
                if(gos[i].GData == '\n')
                {
                    ty -= H * 1.2;
                    mx = Math.Max(mx, sum);
                    tmp[linecount++] = sum;
                    sum = 0;

                }
                sum += widths[i];
            }
            mx = Math.Max(mx, sum);
            tmp[linecount] = sum;
            linecount = 0;
            double sx = 0, sy = 0;
            // By default the block is lifted so the last line sits on the anchor. Example: 3 lines
            // with H=10 give ty = -24, so lines draw at y 24, 12, 0.
            sy = -ty;
            int x = alignment & 3;
            int y = alignment >> 2 & 3;
            if(x == 1)
            {
                sx = -mx * 0.5;
            }
            else if(x == 2)
            {
                sx = -mx;
            }
            if(y == 1)
            {
                // Centres the block height H - ty. With the example above, (10+24)/2 - 10 = 7.
                sy = (H - ty) * 0.5 - H;
            }
            else if(y == 2)
            {
                sy = -H;
            }
            double fx = sx;

            sum = tmp[linecount++];
            if(x == 1)
            {
                fx += (mx - sum) * 0.5;
            }
            else if(x == 2)
            {
                fx += mx - sum;
            }

            PushMatrix();
            Translated(pt);
            Rotated(new Vector3d(0, 0, 1), A);
            for(int i = 0; i < txt.Length; i++)
            {
                // Newline glyphs are not drawn. They drop the baseline by 1.2*H and recompute fx
                // from the next recorded line width, in the same order the measuring pass stored
                // them.
                if(gos[i].GData == '\n')
                {
                    sy -= H * 1.2;
                    fx = sx;

                    sum = tmp[linecount++];
                    if(x == 1)
                    {
                        fx += (mx - sum) * 0.5;
                    }
                    else if(x == 2)
                    {
                        fx += mx - sum;
                    }
                }
                else
                {
                    gos[i].DrawGO(this, new Point2d(fx, sy), H, Xz);
                    fx += widths[i];
                }
            }
            PopMatrix();
        }
        public override void DrawPolyline(IList<PolyPoint> ps, double wide, bool close)
        {
            if(ps == null)
                return;
            if(!isPrinting)
                return;
            // Width-aware drawing is handed off to DrawPolylineW with this object as the target
            // device.
            DrawPolylineW(this, ps, wide, close);
        }
        public override void DrawPolyline(IList<Point2d> ps, double wide, bool close)
        {
            if(ps == null)
                return;
            if(!isPrinting)
                return;
            // Width is converted to device units with the smaller of the two scales and clamped to
            // at least 1. Example: wide 0.2 at scale 2 gives 0.4, drawn as 1.
            double s;
            if(scaleX < scaleY)
                s = scaleX;
            else
                s = scaleY;
            wide *= s;
            if(wide < 1)
                wide = 1;
            // Fewer than two points draws nothing. close chooses a closed outline over an open
            // chain.
            if(ps != null && ps.Count >= 2)
            {
                PointF[] ps1 = new PointF[ps.Count];
                for(int i = 0; i < ps.Count; i++)
                {
                    Point2d p = ps[i];
                    ps1[i] = ToScreenPoint(p);
                }
                if(close)
                {
                    graphics.DrawPolygon(new Pen(mColor, (float)(wide)), ps1);
                }
                else
                {
                    graphics.DrawLines(new Pen(mColor, (float)(wide)), ps1);
                }
            }
        }
        /// <summary>
        /// Same as the wide overload but with a fixed 1-unit pen.
        /// </summary>
        public override void DrawPolyline(IList<Point2d> ps, bool close)
        {
            if(ps == null)
                return;
            if(!isPrinting)
                return;
            if(ps != null && ps.Count >= 2)
            {
                PointF[] ps1 = new PointF[ps.Count];
                for(int i = 0; i < ps.Count; i++)
                {
                    Point2d p = ps[i];
                    ps1[i] = ToScreenPoint(p);
                }
                if(close)
                {
                    graphics.DrawPolygon(new Pen(mColor, 1), ps1);
                }
                else
                {
                    graphics.DrawLines(new Pen(mColor, 1), ps1);
                }
            }
        }
        /// <summary>
        /// 3D points are mapped by the Point3d ToScreenPoint, which drops Z.
        /// </summary>
        public override void DrawPolyline(IList<Point3d> ps, bool close)
        {
            if(ps == null)
                return;
            if(!isPrinting)
                return;
            if(ps != null && ps.Count >= 2)
            {
                PointF[] ps1 = new PointF[ps.Count];
                for(int i = 0; i < ps.Count; i++)
                {
                    Point3d p = ps[i];
                    ps1[i] = ToScreenPoint(p);
                }
                if(close)
                {
                    graphics.DrawPolygon(new Pen(mColor, 1), ps1);
                }
                else
                {
                    graphics.DrawLines(new Pen(mColor, 1), ps1);
                }
            }
        }
        /// <summary>
        /// Unlike the DrawPolyline overloads, the isPrinting check comes before the null test; both
        /// simply return.
        /// </summary>
        public override void FillPolyline(IList<Point2d> ps)
        {
            if(!isPrinting)
                return;
            if(ps != null && ps.Count >= 2)
            {
                int count = ps.Count;
                PointF[] ps1 = new PointF[count];
                for(int i = 0; i < ps.Count; i++)
                {
                    Point2d p = ps[i];
                    ps1[i] = ToScreenPoint(p);
                }
                graphics.FillPolygon(new SolidBrush(mColor), ps1);
            }
        }
        public override void FillPolyline(IList<Point2d> ps, int type, double zoom)
        {
        }

        public override void FillPolyline(IList<PolyPoint> ps, int type, double zoom)
        {
        }
        public override void FillPolyline(IList<Point2d> ps, double h, bool close)
        {
        }
        public override void FillPolyline(IList<Point3d> ps)
        {
        }
        /// <summary>画圆</summary>
        public override void DrawCircle(Point3d pt, double r)
        {
            // The centre goes through worldMatrax, but the radius is converted only by the smaller
            // window scale. A Scaled call therefore moves the centre without resizing the circle.
            if(!isPrinting)
                return;
            PointF p = ToScreenPoint(pt);
            double s;
            if(scaleX < scaleY)
                s = scaleX;
            else
                s = scaleY;
            r *= s;

            graphics.DrawArc(new Pen(mColor), (float)(p.X - r), (float)(p.Y - r), (float)(r * 2), (float)(r * 2), 0, 360);
        }
        /// <summary>填充圆</summary>
        public override void FillCircle(Point3d pt, double r)
        {
            if(!isPrinting)
                return;
            // Uses the same centre and radius conversion as DrawCircle, but fills the bounding
            // square's ellipse.
            PointF p = ToScreenPoint(pt);
            double s;
            if(scaleX < scaleY)
                s = scaleX;
            else
                s = scaleY;
            r *= s;
            RectangleF rect = new RectangleF((float)(p.X - r), (float)(p.Y - r), (float)(r * 2), (float)(r * 2));

            graphics.FillEllipse(new SolidBrush(mColor), rect);
        }


        /// <summary>圆弧</summary>
        public override void DrawArc(Point3d circle, double r, double startangle, double endangle, double wide = 1)
        {
            if(!isPrinting)
                return;
            // The sweep comes from the angle between the start and end unit vectors (0..π). When
            // v0 % v1 is not positive it becomes the reflex angle 2π - angle. Equal start and end
            // give a full circle, since acos(1)=0 is then replaced by 2π.
            Vector2d v0 = new Vector2d(Math.Cos(startangle), Math.Sin(startangle));
            Vector2d v1 = new Vector2d(Math.Cos(endangle), Math.Sin(endangle));
            double angle = Math.Acos(v0 * v1);
            if(angle < Math.PI && v0 % v1 <= 0)
            {
                angle = Math.PI * 2 - angle;
            }

            // Translate plus uniform scale by r lets the arc be generated on the unit circle and
            // still land on the real radius through ToScreenPoint.
            PushMatrix();
            Translated(circle);
            Scaled(r, r, 1);

            // The segment count is proportional to the sweep: a quarter arc (π/2) gives PINHUA
            // segments. Below 2, only the chord between the endpoints is drawn.
            int pc = (int)(angle / Math.PI * 2 * PINHUA);
            PointF[] pts = null;
            if(pc < 2)
            {
                pts = new PointF[2];
                Point2d p1 = new Point2d(v0.X, v0.Y);
                PointF pt = ToScreenPoint(p1);
                pts[0] = (pt);
                Point2d p2 = new Point2d(v1.X, v1.Y);
                pt = ToScreenPoint(p2);
                pts[1] = (pt);
            }
            else
            {
                double angle0 = angle / pc;
                if(pc > 1)
                {
                    pts = new PointF[pc + 1];
                    Point2d p1 = new Point2d(v0.X, v0.Y);

                    PointF pt = ToScreenPoint(p1);
                    pts[0] = (pt);
                    // Each step rotates the previous point by angle0 with a 2D rotation, so pc
                    // steps walk exactly the full sweep from the start vector.
                    double rx = Math.Cos(angle0), ry = Math.Sin(angle0);
                    for(int i = 0; i < pc; i++)
                    {
                        double x = v0.X * rx - v0.Y * ry, y = v0.X * ry + v0.Y * rx;
                        p1 = new Point2d(x, y);
                        pt = ToScreenPoint(p1);
                        pts[i + 1] = (pt);
                        v0.X = x; v0.Y = y;
                    }
                }
            }
            // The points are already in screen space, so the matrix can be restored before the pen
            // draws them.
            PopMatrix();
            if(pts != null)
                graphics.DrawLines(new Pen(mColor, LineW), pts);
        }
        public override void DrawArc(Point2d sp, Point2d ep, double tu, double wide)
        {

        }

        public override void DrawArc(Point2d sp, Point2d ep, double tu)
        {
            // Forwards with a width of 1 to the four-argument overload.
            DrawArc(sp, ep, tu, 1);
        }
        public override void DrawCylinder(Point3d sp, Point3d ep, double sr, double er)//圆柱
        {
        }
        /// <summary>
        /// Draws each polygon in the list in turn through DrawPolygon.
        /// </summary>
        public override void DrawPolygonList(PolygonList ps, int mod)
        {
            if(!isPrinting)
                return;
            for(int i = 0; i < ps.Count; i++)
            {
                DrawPolygon(ps[i], mod);
            }
        }
        /// <summary>
        /// Always draws a closed outline, using the LineW pen width rather than the 1-unit pen of
        /// DrawPolyline.
        /// </summary>
        public override void DrawPolygon(Polygon ps, int mod)
        {
            if(!isPrinting)
                return;
            if(ps != null && ps.Count >= 2)
            {
                PointF[] ps1 = new PointF[ps.Count];
                for(int i = 0; i < ps.Count; i++)
                {
                    Point2d p = ps[i];
                    ps1[i] = ToScreenPoint(p);
                }
                graphics.DrawPolygon(new Pen(mColor, LineW), ps1);
            }
        }
    }
}
