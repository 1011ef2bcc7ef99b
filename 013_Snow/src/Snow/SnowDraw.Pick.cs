using System;
using System.Collections.Generic;
using System.Drawing;
using Grand;
using Snow.Bounds;

namespace Snow
{
    /// <summary>Picking, selection, grips, grip panels and object snap.</summary>
    public partial class SnowDraw
    {
        readonly List<Grip> grips = new List<Grip>();
        readonly List<GripPanel> panels = new List<GripPanel>();
        GripPanel hoverPanel;
        /// <summary>The grip being dragged (MoveEntityTool).</summary>
        internal Grip DraggedGrip;
        Grip grip { get { return DraggedGrip; } }
        /// <summary>The snap point FindPoint found last (drawn as a green square).</summary>
        Point3d? snapped;

        /// <summary>A pick device drawing in pixels.</summary>
        class PixelPick : GraphicsBase
        {
            public PixelPick(Matrax3d view) { WorldMatrix = view; }
        }

        /// <summary>
        /// The visible entities drawn in the pixel rectangle, last drawn first: window (true)
        /// takes those lying wholly inside, else any touching it; one stops at the first.
        /// </summary>
        internal List<Entity> PickEntities(bool window, bool one, IntRectangle rect, Func<Entity, bool> filter, bool hidden)
        {
            var box = new Bound2d(new Point2d(rect.GetLeft(), rect.GetTop()),
                new Point2d(rect.GetLeft() + rect.ComputeWidth(), rect.GetTop() + rect.ComputeHeight()));
            var found = new List<Entity>();
            for (int i = entitys.Count - 1; i >= 0; i--)
            {
                Entity e = entitys[i];
                if ((!e.Visible && !hidden) || (filter != null && !filter(e))) continue;
                var p = new PixelPick(view) { PickWindow = box };
                e.Draw(p);
                uint[] n = p.HitCounts;
                if (window ? n[0] > 0 && n[1] == n[0] : n[1] + n[2] > 0)
                {
                    found.Add(e);
                    if (one) break;
                }
            }
            return found;
        }

        /// <summary>The entities in the drawing box p1-p2: wholly inside (window) or touching it.</summary>
        public List<Entity> SeleEntity2(Point3d p1, Point3d p2, bool window, Func<Entity, bool> filter)
        {
            return PickEntities(window, false, new IntRectangle(FormPoint(p1), FormPoint(p2)), filter, false);
        }

        /// <summary>Calls f for the entities under the pixel, topmost first, until it returns true.</summary>
        public void SeleEntityFun(Point pt, Func<Entity, bool> f)
        {
            var r = new IntRectangle(new Point(pt.X - PickBoxHalfSide, pt.Y - PickBoxHalfSide), new Point(pt.X + PickBoxHalfSide, pt.Y + PickBoxHalfSide));
            foreach (Entity e in PickEntities(false, false, r, null, false))
                if (f(e)) return;
        }

        /// <summary>Adds es to the selection (add false: replaces it) and shows their grips.</summary>
        public void AddSelection(List<Entity> es, bool add)
        {
            if (!add) SeleEntityS.Clear();
            foreach (Entity e in es)
                if (!SeleEntityS.Contains(e)) SeleEntityS.Add(e);
            UpdateGrips();
            if (SeleEntityChanged != null) SeleEntityChanged(SeleEntityS);
        }

        public Entity[] PresentSele() { return SeleEntityS.ToArray(); }

        /// <summary>e was changed (null: several were): it is rebuilt, the grips follow and the drawing is marked changed.</summary>
        public void Created(Entity e)
        {
            if (e != null) e.Created();
            IsChange = true;
            UpdateGrips();
            Draw();
        }

        public void ClearSeleEntityS()
        {
            bool had = SeleEntityS.Count > 0;
            SeleEntityS.Clear();
            grips.Clear();
            panels.Clear();
            DraggedGrip = null;
            if (had && SeleEntityChanged != null) SeleEntityChanged(SeleEntityS);
        }

        /// <summary>Asks the selected entities for their grips and panels again (after a change).</summary>
        public void UpdateGrips()
        {
            grips.Clear();
            panels.Clear();
            foreach (Entity e in SeleEntityS)
            {
                var gs = new List<Grip>();
                e.GetGripPoints(gs);
                foreach (Grip g in gs) if (g.entity == null) g.entity = e;
                grips.AddRange(gs);
                var ps = new List<GripPanel>();
                e.GetGripPanels(ps);
                foreach (GripPanel p in ps) if (p.Entity == null) p.Entity = e;
                panels.AddRange(ps);
            }
        }

        /// <summary>The top-left pixel of a panel (its Location placed by its Alignment).</summary>
        Point PanelCorner(GripPanel p)
        {
            Point at = FormPoint(p.Location.To3d());
            int h = p.Alignment & 3, v = (p.Alignment >> 2) & 3;
            return new Point(at.X - (h == 1 ? p.Width / 2 : h == 2 ? p.Width : 0), at.Y - (v == 1 ? p.Height / 2 : v == 0 ? p.Height : 0));
        }

        void DrawPanels(Geometry g)
        {
            foreach (GripPanel p in panels)
            {
                Point c = PanelCorner(p);
                g.PushMatrix();
                g.Translated(GetPoint(c));
                g.Scaled(context.Zoom, context.Zoom, 1);
                p.Paint(g);
                g.PopMatrix();
            }
        }

        GripPanel PanelAt(Point pt, out int x, out int y)
        {
            x = y = 0;
            for (int i = panels.Count - 1; i >= 0; i--)
            {
                Point c = PanelCorner(panels[i]);
                x = pt.X - c.X; y = pt.Y - c.Y;
                if (panels[i].Contains(x, y)) return panels[i];
            }
            return null;
        }

        /// <summary>Idle click: a panel or button grip takes it, a grip starts a drag, else an entity is picked or a box started.</summary>
        internal void IdleClick(Point pt)
        {
            int x, y;
            GripPanel panel = PanelAt(pt, out x, out y);
            if (panel != null) { if (panel.MouseDown(x, y)) Draw(); return; }
            for (int i = grips.Count - 1; i >= 0; i--)
            {
                Grip g = grips[i];
                Point gp = FormPoint(g.Point);
                if (!g.Pick(pt.X - gp.X, gp.Y - pt.Y, context.Zoom)) continue;
                if (g.isButton) { if (g.MouseDown(pt.X - gp.X, gp.Y - pt.Y)) { UpdateGrips(); Draw(); } return; }
                DraggedGrip = g;
                ResetOnToolEnd = 0xFFFFFFFC;
                SwitchTool(new MoveTools.MoveEntityTool(Matrax3d.Normal, 1));
                ResetOnToolEnd = 0xFFFFFFFF;
                return;
            }
            BoundsJig box = tool.CursorJig as BoundsJig;
            if (box == null)
            {
                var r = new IntRectangle(new Point(pt.X - PickBoxHalfSide, pt.Y - PickBoxHalfSide), new Point(pt.X + PickBoxHalfSide, pt.Y + PickBoxHalfSide));
                List<Entity> hit = PickEntities(false, true, r, null, false);
                if (hit.Count > 0) AddSelection(hit, true);
                else { tool.CursorJig = new BoundsJig(GetPoint(pt)); cursorMode = 0; }
            }
            else
            {
                Point3d p2 = GetPoint(pt);
                AddSelection(SeleEntity2(box.Point, p2, box.Point.X < p2.X, null), true);
                tool.CursorJig = null;
                cursorMode = 3;
            }
            Draw();
        }

        /// <summary>Idle move: tells panels the cursor entered, left or moved over them.</summary>
        internal void IdleMove(Point pt)
        {
            int x, y;
            GripPanel p = PanelAt(pt, out x, out y);
            bool redraw = false;
            if (p != hoverPanel)
            {
                if (hoverPanel != null) redraw |= hoverPanel.MouseLeave();
                if (p != null) redraw |= p.MouseEnter();
                hoverPanel = p;
            }
            if (p != null) redraw |= p.MouseMove(x, y);
            if (redraw) Draw();
        }

        /// <summary>Idle double click: the entity under the cursor gets the names drawn there (DoubleClickEdit); else its text there is edited.</summary>
        internal void IdleDoubleClick(Point pt)
        {
            var r = new IntRectangle(new Point(pt.X - PickBoxHalfSide, pt.Y - PickBoxHalfSide), new Point(pt.X + PickBoxHalfSide, pt.Y + PickBoxHalfSide));
            List<Entity> hit = PickEntities(false, true, r, null, false);
            if (hit.Count == 0) return;
            Entity e = hit[0];
            RevokeModify rm = new RevokeModify(e);
            if (e.DoubleClickEdit(new DoubleClickEntity(PickName(e, GetPoint(pt)).ToArray())))
            {
                StartRecord();
                AddRecord(rm);
                EndRecord();
                e.Created();
                UpdateGrips();
                Draw();
            }
            else
            {
                object key = EditTextAt(e, pt);
                if (key != null) SwitchTool(new TextTools.TextEditTool.ReceiveTool(e, key));
            }
        }

        /// <summary>The names (Geometry.StartName) e draws within the pick box around pt, innermost last.</summary>
        internal List<object> PickName(Entity e, Point3d pt)
        {
            Point p = FormPoint(pt);
            var c = new PlotCapture.NamedEntityCollector { CapturedObjects = new List<object>() };
            c.PickWindow = new Bound2d(new Point2d(p.X - PickBoxHalfSide, p.Y - PickBoxHalfSide), new Point2d(p.X + PickBoxHalfSide, p.Y + PickBoxHalfSide));
            c.Translated(new Point3d(view.V12, view.V13, view.V14));
            c.Scaled(view.V0, view.V5, 1);
            e.Draw(c);
            c.CommitPending();
            return c.CapturedObjects;
        }

        /// <summary>Counts text hits per EditText key: the key of the first text drawn in the pick window.</summary>
        class EditTextFinder : GraphicsBase
        {
            public object Found;
            public EditTextFinder(Matrax3d view, Bound2d box) { WorldMatrix = view; PickWindow = box; }
            public override void DrawMString(string text, Point3d pt, double h, double angle, double xscale, int align)
            {
                object key = CurrentEdit;
                CurrentEdit = null;
                uint before = HitCounts[1] + HitCounts[2];
                base.DrawMString(text, pt, h, angle, xscale, align);
                if (Found == null && key != null && HitCounts[1] + HitCounts[2] != before) Found = key;
            }
        }

        /// <summary>The EditText key of e's text under the pixel; null for none.</summary>
        internal object EditTextAt(Entity e, Point pt)
        {
            var f = new EditTextFinder(view, new Bound2d(new Point2d(pt.X - PickBoxHalfSide, pt.Y - PickBoxHalfSide), new Point2d(pt.X + PickBoxHalfSide, pt.Y + PickBoxHalfSide)));
            e.Draw(f);
            return f.Found;
        }

        #region snap

        /// <summary>Collects the pieces drawn near the cursor, in pixels.</summary>
        class SnapCollector : GraphicsBase
        {
            public readonly List<Point2d[]> Pieces = new List<Point2d[]>();
            public SnapCollector(Matrax3d view, Bound2d box) { WorldMatrix = view; PickWindow = box; }
            protected override void Segment(Point2d a, Point2d b)
            {
                uint before = HitCounts[1] + HitCounts[2];
                base.Segment(a, b);
                if (HitCounts[1] + HitCounts[2] != before) Pieces.Add(new[] { a, b });
            }
        }

        /// <summary>
        /// The drawing point under the cursor: with AllowFindPoint snapped to the nearest end or
        /// middle point of a piece drawn near it, else to an intersection of two pieces, else to the
        /// nearest point on a piece; unsnapped
        /// and Orthogonal, kept horizontal or vertical from the base point.
        /// </summary>
        public Point3d FindPoint()
        {
            snapped = null;
            Point2d m = new Point2d(mouse.X, mouse.Y);
            if (AllowFindPoint)
            {
                double r = 2 * PickBoxHalfSide;
                var sc = new SnapCollector(view, new Bound2d(new Point2d(m.X - r, m.Y - r), new Point2d(m.X + r, m.Y + r)));
                foreach (Entity e in entitys) if (e.Visible) e.Draw(sc);
                Point2d? best = null;
                double bd = r * r;
                foreach (Point2d[] s in sc.Pieces)
                    foreach (Point2d c in new[] { s[0], s[1], new Point2d((s[0].X + s[1].X) / 2, (s[0].Y + s[1].Y) / 2) })
                        Nearer(c, m, ref best, ref bd);
                if (best == null)
                    for (int i = 0; i < sc.Pieces.Count; i++)
                        for (int j = i + 1; j < sc.Pieces.Count; j++)
                        {
                            Point2d? x = Cross(sc.Pieces[i], sc.Pieces[j]);
                            if (x != null) Nearer(x.Value, m, ref best, ref bd);
                        }
                if (best == null)
                    foreach (Point2d[] s in sc.Pieces) Nearer(Foot(s, m), m, ref best, ref bd);
                if (best != null)
                {
                    snapped = Unproject(best.Value);
                    return snapped.Value;
                }
            }
            Point3d pt = GetPoint(mouse);
            if (Orthogonal && BasePoint != null)
            {
                Point3d b = BasePoint.Value;
                if (Math.Abs(pt.X - b.X) > Math.Abs(pt.Y - b.Y)) pt.Y = b.Y; else pt.X = b.X;
            }
            return pt;
        }

        static void Nearer(Point2d c, Point2d m, ref Point2d? best, ref double bd)
        {
            double d = (c.X - m.X) * (c.X - m.X) + (c.Y - m.Y) * (c.Y - m.Y);
            if (d <= bd) { bd = d; best = c; }
        }

        /// <summary>The point of piece s nearest m.</summary>
        static Point2d Foot(Point2d[] s, Point2d m)
        {
            Vector2d u = s[1] - s[0];
            double l = u * u, t = l == 0 ? 0 : Math.Max(0, Math.Min(1, ((m - s[0]) * u) / l));
            return new Point2d(s[0].X + u.X * t, s[0].Y + u.Y * t);
        }

        static Point2d? Cross(Point2d[] a, Point2d[] b)
        {
            Vector2d u = a[1] - a[0], v = b[1] - b[0], w = b[0] - a[0];
            double d = u % v;
            if (Math.Abs(d) < 1e-12) return null;
            double t = (w % v) / d, s = (w % u) / d;
            if (t < 0 || t > 1 || s < 0 || s > 1) return null;
            return new Point2d(a[0].X + u.X * t, a[0].Y + u.Y * t);
        }

        /// <summary>The drawing point of a pixel given in doubles.</summary>
        Point3d Unproject(Point2d p)
        {
            double det = view.V0 * view.V5 - view.V1 * view.V4;
            double x = p.X - view.V12, y = p.Y - view.V13;
            return new Point3d((view.V5 * x - view.V4 * y) / det, (view.V0 * y - view.V1 * x) / det, 0);
        }

        #endregion
    }
}
