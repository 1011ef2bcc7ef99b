using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Grand;
using Recording;

namespace Snow
{
    /// <summary>
    /// A 3D view of entities (solids, rebar cages), projected flat onto GDI+ through the screen
    /// Geometry: the view matrix shows a cube of SetShow's size round the model centre in the
    /// smaller side of the control, turned by the current view. Left drag orbits about the model
    /// centre, middle drag pans, the wheel zooms about the cursor. Preset views (View):
    /// 5 south-east isometric (also any unknown index), 6 top, 7 front, 8 rear, 9 left, 10 right.
    /// </summary>
    public class SnowDraw3D : UserControl
    {
        readonly List<Entity> entities = new List<Entity>();
        /// <summary>Called first in every frame with the view's Geometry, to draw what is no entity.</summary>
        public Action<Geometry> StartDraw;
        /// <summary>
        /// Keeps the drawn frame and shows it again until the view or the entities change
        /// (Created marks a change the view cannot see), instead of drawing every entity each paint.
        /// </summary>
        public bool IsSpeedUp { get; set; }
        /// <summary>Orbit like a turntable, Z staying upright (else turn freely about the screen axes).</summary>
        public bool WorldManip { get; set; }

        Matrax3d rotation = Matrax3d.Normal;
        Point3d centre;
        double extent = 1000, zoom = 1;
        Vector2d pan;
        Bitmap frame;
        Point last;

        public SnowDraw3D()
        {
            BackColor = Color.Black;
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
            View(5);
        }

        public void AddEntity(Entity e)
        {
            entities.Add(e);
            Changed();
        }

        public void AddEntityS(IEnumerable<Entity> es)
        {
            entities.AddRange(es);
            Changed();
        }

        public int RemoveAll(Predicate<Entity> match)
        {
            int n = entities.RemoveAll(match);
            Changed();
            return n;
        }

        /// <summary>Shows the cube of side size round the origin.</summary>
        public void SetShow(double size)
        {
            if (size > 0) extent = size;
            centre = Point3d.ZERO;
            Changed();
        }

        /// <summary>Centres the view on the box of everything drawn and shows its diagonal, so it fits turned any way.</summary>
        public void AutoAdapt()
        {
            var g = new GeometryRecorder();
            if (StartDraw != null) StartDraw(g);
            foreach (Entity e in entities) if (e.Visible) e.Draw(g);
            if (g.Bounds.IsEmpty) return;
            centre = g.Bounds.CorePoint();
            double d = (g.Bounds.RTPoint - g.Bounds.LBPoint).Length();
            if (d > 0) extent = d;
            Changed();
        }

        /// <summary>Undoes zoom and pan, back to the shown cube.</summary>
        public void ShowAll()
        {
            zoom = 1;
            pan = Vector2d.ZERO;
            Changed();
        }

        public void View(int index)
        {
            Matrax3d front = Matrax3d.CreateRotateX(-Math.PI / 2);
            switch (index)
            {
                case 6: rotation = Matrax3d.Normal; break;
                case 7: rotation = front; break;
                case 8: rotation = front * Matrax3d.CreateRotateZ(Math.PI); break;
                case 9: rotation = front * Matrax3d.CreateRotateZ(Math.PI / 2); break;
                case 10: rotation = front * Matrax3d.CreateRotateZ(-Math.PI / 2); break;
                default: rotation = Matrax3d.CreateRotateX(-Math.Atan(Math.Sqrt(2))) * Matrax3d.CreateRotateZ(-Math.PI / 4); break;
            }
            Changed();
        }

        /// <summary>Marks the drawing out of date after an entity changed; e (when given) rebuilds first.</summary>
        public void Created(Entity e = null)
        {
            if (e != null) e.Created();
            Changed();
        }

        /// <summary>Repaints now.</summary>
        public void Draw()
        {
            Refresh();
        }

        void Changed()
        {
            if (frame != null) frame.Dispose();
            frame = null;
            Invalidate();
        }

        double Scale()
        {
            return Math.Max(1, Math.Min(ClientSize.Width, ClientSize.Height)) / extent * zoom;
        }

        /// <summary>Drawing coordinates to pixels: the model centre lands mid-control (plus pan), Y up.</summary>
        Matrax3d ViewMatrix()
        {
            double s = Scale();
            return Matrax3d.CreateTranslated(new Vector3d(ClientSize.Width / 2.0 + pan.X, ClientSize.Height / 2.0 + pan.Y, 0))
                * Matrax3d.CreateScaled(s, -s, s) * rotation
                * Matrax3d.CreateTranslated(new Vector3d(-centre.X, -centre.Y, -centre.Z));
        }

        void Render(Graphics gr)
        {
            gr.Clear(BackColor);
            gr.SmoothingMode = SmoothingMode.AntiAlias;
            var g = new ViewGeometry(gr, ViewMatrix(), 1 / Scale());
            if (StartDraw != null) StartDraw(g);
            foreach (Entity e in entities) if (e.Visible) e.Draw(g);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!IsSpeedUp)
            {
                Render(e.Graphics);
                return;
            }
            if (frame == null || frame.Size != ClientSize)
            {
                if (frame != null) frame.Dispose();
                frame = new Bitmap(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
                using (Graphics gr = Graphics.FromImage(frame)) Render(gr);
            }
            e.Graphics.DrawImageUnscaled(frame, 0, 0);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            last = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int dx = e.X - last.X, dy = e.Y - last.Y;
            last = e.Location;
            if (dx == 0 && dy == 0) return;
            if (e.Button == MouseButtons.Left)
            {
                // Half a degree a pixel; the turn sits between the view scale and the centring, so it is about the model centre.
                double k = Math.PI / 360;
                Matrax3d tilt = Matrax3d.CreateRotateX(dy * k);
                rotation = WorldManip ? tilt * rotation * Matrax3d.CreateRotateZ(dx * k)
                    : Matrax3d.CreateRotate(Vector3d.YAxis, dx * k) * tilt * rotation;
                Changed();
            }
            else if (e.Button == MouseButtons.Middle)
            {
                pan = pan + new Vector2d(dx, dy);
                Changed();
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            double f = Math.Pow(1.2, e.Delta / 120.0);
            // The point under the cursor stays put.
            var c = new Vector2d(e.X - ClientSize.Width / 2.0, e.Y - ClientSize.Height / 2.0);
            pan = c - (c - pan) * f;
            zoom *= f;
            Changed();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && frame != null) frame.Dispose();
            frame = null;
            base.Dispose(disposing);
        }

        /// <summary>The screen Geometry with the calls whose plan form would lose Z drawn in 3D.</summary>
        class ViewGeometry : ScreenGeometry
        {
            public ViewGeometry(Graphics g, Matrax3d view, double zoom)
                : base(g, view, new DrawingContext.RenderContext { Zoom = zoom }, null)
            {
            }

            Point2d P(Point3d p) { return (WorldMatrix * p).To2d(); }

            public override void FillPolyline(IList<Point3d> ps)
            {
                if (ps == null || ps.Count < 3) return;
                var d = new Point2d[ps.Count];
                for (int i = 0; i < d.Length; i++) d[i] = P(ps[i]);
                Fill(d);
            }

            /// <summary>A bar as seen: its axis, and the band (or, end on, the disc) it covers, filled.</summary>
            public override void DrawCylinder(Point3d sp, Point3d ep, double sr, double er)
            {
                Point2d a = P(sp), b = P(ep);
                double k = (WorldMatrix * Vector3d.XAxis).Length();
                Segment(a, b);
                if ((b - a).Length() < 1e-9)
                {
                    var disc = new Point2d[16];
                    for (int i = 0; i < disc.Length; i++) disc[i] = a + new Vector2d(i * Math.PI / 8) * Math.Max(sr, er) * k;
                    Fill(disc);
                    return;
                }
                Vector2d n = (b - a).Normal().Rotate90() * k;
                Fill(new[] { a + n * sr, b + n * er, b - n * er, a - n * sr });
            }
        }
    }
}
