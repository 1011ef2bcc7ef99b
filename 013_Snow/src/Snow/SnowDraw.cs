using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Grand;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Suite.Tests")]

namespace Snow
{
    /// <summary>
    /// The drawing canvas the programs dock into their windows: the entity set, the view (a
    /// drawing-to-pixel Matrax3d, Y up), the GDI+ draw loop, commands on a worker thread
    /// (Editor) answered by the current ToolBase, and the undo records.
    /// </summary>
    public partial class SnowDraw : UserControl, IEnumerable<Entity>
    {
        public delegate void CommandVoid(Editor ed);
        public delegate void SeleEntityChangedEvent(List<Entity> sender);
        public delegate void LoadEntitySEventHandler(SnowDraw sd, IList<Entity> before, IList<Entity> current);
        public delegate void RemoveEvent(Entity e, CancelEventArgs args);

        public event SeleEntityChangedEvent SeleEntityChanged;
        /// <summary>Raised by LoadEntityS before the entity set is replaced.</summary>
        public event LoadEntitySEventHandler BeginLoadEntityS;
        /// <summary>Raised for each entity about to be removed; Cancel keeps it.</summary>
        public event RemoveEvent RemoveEntity;
        /// <summary>Drawn before and after the entities, in drawing coordinates.</summary>
        public event Action<Geometry> StartDraw, EndDraw;

        List<Entity> entitys = new List<Entity>();
        /// <summary>Previews a tool draws over the drawing; not part of it.</summary>
        public Entity DynamicEntity;
        public List<Entity> DynamicEntityS;
        /// <summary>The selected entities (highlighted, with grips).</summary>
        public List<Entity> SeleEntityS = new List<Entity>();
        public Dictionary<string, DimType> DimTypeS = new Dictionary<string, DimType>();
        /// <summary>Set whenever an entity is added, removed or changed; the hosts clear it on save.</summary>
        public bool IsChange;
        /// <summary>The layer given to added entities that have none.</summary>
        public string DefaultLayer = "";
        /// <summary>Keeps picked points on the horizontal or vertical through the last point.</summary>
        public bool Orthogonal;
        /// <summary>Snaps picked points to end, middle and intersection points (FindPoint).</summary>
        public bool AllowFindPoint = true;
        /// <summary>Kept for the hosts' tool-bar option; the canvas has no tool bar of its own.</summary>
        public bool SimpleTool;

        /// <summary>Drawing coordinates to pixels.</summary>
        Matrax3d view = Matrax3d.Normal;
        readonly DrawingContext.RenderContext context = new DrawingContext.RenderContext();

        public SnowDraw()
        {
            BackColor = Color.Black;
            DoubleBuffered = true;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            view = ScreenGeometry.FitView(new Bound2d(new Point2d(0, 0), new Point2d(1000, 1000)), 100, 100, out context.Zoom);
            tool = new IdleTool { Doc = this };
        }

        public IEnumerator<Entity> GetEnumerator() { return entitys.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public void ForEach(Action<Entity> action) { Array.ForEach(entitys.ToArray(), action); }

        public void AddEntity(Entity e)
        {
            if (e == null || entitys.Contains(e)) return;
            if (string.IsNullOrEmpty(e.Layer)) e.Layer = DefaultLayer ?? "";
            e.Document = this;
            entitys.Add(e);
            IsChange = true;
            if (record != null) record.Add(new ListStep(e, true));
        }

        public void AddEntityS(IEnumerable<Entity> es)
        {
            foreach (Entity e in es) AddEntity(e);
        }

        /// <summary>Removes e unless a RemoveEntity handler cancels; true when removed.</summary>
        public bool Remove(Entity e)
        {
            if (e == null || !entitys.Contains(e)) return false;
            if (RemoveEntity != null)
            {
                var args = new CancelEventArgs();
                RemoveEntity(e, args);
                if (args.Cancel) return false;
            }
            entitys.Remove(e);
            if (SeleEntityS.Remove(e)) UpdateGrips();
            IsChange = true;
            if (record != null) record.Add(new ListStep(e, false));
            return true;
        }

        /// <summary>
        /// Replaces the whole entity set (a new drawing): selection, tool and undo records start afresh. A list given
        /// is the canvas's own from then on (what commands add or remove lands in it, as 011's floors expect, and the
        /// load event hands it back as the set before); other collections are copied.
        /// </summary>
        public void LoadEntityS(IList<Entity> es)
        {
            if (BeginLoadEntityS != null) BeginLoadEntityS(this, entitys, es);
            SwitchTool(null);
            ClearSeleEntityS();
            ClearRecord();
            entitys = es as List<Entity> ?? new List<Entity>(es);
            foreach (Entity e in entitys) e.Document = this;
            IsChange = false;
            Draw();
        }

        public void SetEntityS(IList<Entity> es, Dictionary<string, DimType> dims)
        {
            DimTypeS = dims ?? new Dictionary<string, DimType>();
            LoadEntityS(es);
        }

        #region view

        public Matrax3d GetShowMatrax() { return view; }

        public void SetShowMatrax(Matrax3d m)
        {
            view = m;
            context.Zoom = 1 / Math.Sqrt(Math.Abs(m.V0 * m.V5 - m.V1 * m.V4));
            Draw();
        }

        /// <summary>The pixel where a drawing point shows.</summary>
        public Point FormPoint(Point3d pt)
        {
            Point3d p = view * pt;
            return new Point((int)Math.Round(p.X), (int)Math.Round(p.Y));
        }

        /// <summary>The drawing point (z = 0) under a pixel.</summary>
        public Point3d GetPoint(Point pt) { return Unproject(new Point2d(pt.X, pt.Y)); }

        /// <summary>The part of the drawing the canvas shows (the geometries' ViewRegion).</summary>
        Bound3d ShownRegion() { return new Bound3d(GetPoint(Point.Empty), GetPoint(new Point(Width, Height))); }

        /// <summary>The box of every visible entity and of what StartDraw/EndDraw draw.</summary>
        public Bound2d GetBoundingBox()
        {
            var rec = new Recording.GeometryRecorder { Bounds = new Bound3d(), ViewRegion = ShownRegion() };
            if (StartDraw != null) StartDraw(rec);
            foreach (Entity e in entitys)
                if (e.Visible) e.Draw(rec);
            if (EndDraw != null) EndDraw(rec);
            Bound2d b = Bound2d.Infinity;
            if (!rec.Bounds.IsEmpty) { b.Add(rec.Bounds.LBPoint.To2d()); b.Add(rec.Bounds.RTPoint.To2d()); }
            return b;
        }

        /// <summary>The corners of the box of every visible entity.</summary>
        public void GetBoundingBoxAll(out Point3d min, out Point3d max)
        {
            Bound2d b = GetBoundingBox();
            min = b.Start.To3d();
            max = b.End.To3d();
        }

        /// <summary>Widens min-max (taken as a box already) by the entities' box; an empty list leaves them.</summary>
        public static void GetListBoundingBox(IList<Entity> es, ref Point3d min, ref Point3d max)
        {
            Bound2d b = Entity.GetListBoundingBox(es);
            if (b.IsEmpty) return;
            if (min != max) { b.Add(min.To2d()); b.Add(max.To2d()); }
            min = b.Start.To3d();
            max = b.End.To3d();
        }

        /// <summary>Tells the loaded entity sets apart (a new one comes with each LoadEntityS).</summary>
        public int EntitySHashCode { get { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(entitys); } }

        /// <summary>Frames every entity with a margin of a twentieth each side.</summary>
        public void ShowAll()
        {
            Bound2d b = GetBoundingBox();
            if (!b.IsEmpty) ShowBound(b.Expand(b.Width / 20, b.Height / 20));
            else Draw();
        }

        /// <summary>Frames the box with corners p1 and p2 (z dropped).</summary>
        public void Show(Point3d p1, Point3d p2) { ShowBound(new Bound2d(p1.To2d(), p2.To2d())); }

        internal void ShowBound(Bound2d b)
        {
            if (b.Width <= 0 && b.Height <= 0) b = b.Expand(1, 1);
            view = ScreenGeometry.FitView(b, Math.Max(Width, 1), Math.Max(Height, 1), out context.Zoom);
            Draw();
        }

        /// <summary>Scales the view by k about the pixel at.</summary>
        internal void ZoomAt(double k, Point at)
        {
            view = Matrax3d.CreateTranslated(new Vector3d(at.X, at.Y, 0)) * Matrax3d.CreateScaled(k, k, 1)
                * Matrax3d.CreateTranslated(new Vector3d(-at.X, -at.Y, 0)) * view;
            context.Zoom /= k;
            Draw();
        }

        internal void Pan(int dx, int dy)
        {
            view = Matrax3d.CreateTranslated(new Vector3d(dx, dy, 0)) * view;
            Draw();
        }

        /// <summary>Turns the view so that drawing angle a shows horizontal, about the view centre.</summary>
        internal void SetUcsRotate(double a)
        {
            Point c = new Point(Width / 2, Height / 2);
            Point3d w = GetPoint(c);
            double z = context.Zoom;
            view = Matrax3d.CreateTranslated(new Vector3d(c.X, c.Y, 0)) * Matrax3d.CreateScaled(1 / z, -1 / z, 1)
                * Matrax3d.CreateRotateZ(a) * Matrax3d.CreateTranslated(new Vector3d(-w.X, -w.Y, 0));
            Draw();
        }

        #endregion

        #region draw loop

        /// <summary>Redraws now when called on the canvas's thread, else asks for a repaint.</summary>
        public void Draw()
        {
            if (InvokeRequired) BeginInvoke(new Action(Invalidate));
            else Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Render(e.Graphics);
            base.OnPaint(e);
        }

        /// <summary>Draws the whole canvas onto gr: hooks, entities (selected ones highlighted), grips, jig, prompt.</summary>
        internal void Render(Graphics gr)
        {
            gr.Clear(BackColor);
            gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            context.Mouse = GetPoint(mouse);
            var g = new ScreenGeometry(gr, view, context, DimTypeS) { ViewRegion = ShownRegion() };
            if (StartDraw != null) StartDraw(g);
            foreach (Entity e in entitys)
            {
                if (!e.Visible || (grip != null && grip.HideEntity && grip.entity == e)) continue;
                g.SetMode(GMode.None);
                g.SetColor(SeleEntityS.Contains(e) ? Color.Yellow : e.Color);
                e.Draw(g);
            }
            if (EndDraw != null) EndDraw(g);
            g.SetMode(GMode.None);
            foreach (Entity e in DynamicEntityS ?? new List<Entity>()) { g.SetColor(e.Color); e.Draw(g); }
            if (DynamicEntity != null) { g.SetColor(DynamicEntity.Color); DynamicEntity.Draw(g); }
            foreach (Grip gp in grips)
                if (gp == grip) gp.SelectDraw(g, context.Zoom);
                else gp.Draw(g, context.Zoom);
            if (grip != null && grip.HideEntity && grip.V != Vector3d.ZERO)
            {
                Entity preview = grip.entity.Copy();
                preview.MoveGripPoints(grip, grip.V);
                g.SetColor(grip.entity.Color);
                preview.Draw(g);
            }
            DrawPanels(g);
            if (tool.CursorJig != null) tool.CursorJig.WorldDraw(FindPoint(), g);
            DrawCursor(gr, g);
        }

        void DrawCursor(Graphics gr, Geometry g)
        {
            using (var pen = new Pen(Color.White))
            {
                if (cursorMode == 1 || cursorMode == 0)
                {
                    gr.DrawLine(pen, mouse.X - 20, mouse.Y, mouse.X + 20, mouse.Y);
                    gr.DrawLine(pen, mouse.X, mouse.Y - 20, mouse.X, mouse.Y + 20);
                }
                if (cursorMode != 1)
                    gr.DrawRectangle(pen, mouse.X - PickBoxHalfSide, mouse.Y - PickBoxHalfSide, 2 * PickBoxHalfSide, 2 * PickBoxHalfSide);
                if (snapped != null && cursorMode == 1)
                {
                    Point s = FormPoint(snapped.Value);
                    gr.DrawRectangle(Pens.Lime, s.X - 6, s.Y - 6, 12, 12);
                }
            }
            if (inPlace != null)
            {
                g.SetColor(Color.White);
                g.DrawString(input.ToString(), inPlace.Value, inPlaceHeight, 0, 0.7, 0);
            }
            string text = input.Length > 0 && inPlace == null ? input.ToString() : prompt;
            if (!string.IsNullOrEmpty(text))
                using (var f = new Font(FontFamily.GenericSansSerif, 9))
                    gr.DrawString(text, f, Brushes.White, mouse.X + 20, mouse.Y + 20);
        }

        #endregion

        /// <summary>
        /// Prints the entities in the drawing box min-max into rect of g (paper colours:
        /// colorMode 0 colour, 1 grey, 2 black); equalScale keeps one scale both ways.
        /// </summary>
        public void PrintingEntity(Graphics g, List<Entity> es, Point2d min, Point2d max, Rectangle rect, bool equalScale, int colorMode, float lineW, float textLineW)
        {
            double sx = rect.Width / Math.Max(max.X - min.X, 1e-9), sy = rect.Height / Math.Max(max.Y - min.Y, 1e-9);
            if (equalScale) sx = sy = Math.Min(sx, sy);
            var state = g.Save();
            g.SetClip(rect);
            g.TranslateTransform(rect.X, rect.Y);
            var pg = new PrintingGeometry(g, min, max, new Point2d(sx, sy), colorMode, lineW, textLineW, DimTypeS);
            foreach (Entity e in es)
                if (e.Visible)
                {
                    pg.SetColor(e.Color);
                    e.Draw(pg);
                }
            g.Restore(state);
        }

        #region undo

        /// <summary>One step of an undo record: an entity added or removed (Revoke toggles it).</summary>
        class ListStep
        {
            readonly Entity entity;
            bool added;
            public ListStep(Entity e, bool added) { entity = e; this.added = added; }
            public void Revoke(SnowDraw d)
            {
                if (added) { d.entitys.Remove(entity); d.SeleEntityS.Remove(entity); }
                else { entity.Document = d; d.entitys.Add(entity); }
                added = !added;
            }
        }

        /// <summary>The record being filled (between StartRecord and EndRecord): RevokeModify and ListStep items.</summary>
        List<object> record;
        int recordDepth;
        readonly Stack<List<object>> undo = new Stack<List<object>>(), redo = new Stack<List<object>>();

        /// <summary>Starts an undo step; nested Start/End pairs join the outer step.</summary>
        public void StartRecord()
        {
            if (recordDepth++ == 0) record = new List<object>();
        }

        /// <summary>Keeps e's data from before a change, when a step is open.</summary>
        public void AddRecord(RevokeModify e)
        {
            if (record != null) record.Add(e);
        }

        public void EndRecord()
        {
            if (recordDepth == 0 || --recordDepth > 0) return;
            if (record.Count > 0) { undo.Push(record); redo.Clear(); }
            record = null;
        }

        /// <summary>Undoes the last step.</summary>
        public void PushRecord() { Replay(undo, redo); }

        /// <summary>Redoes the last undone step.</summary>
        public void PopRecord() { Replay(redo, undo); }

        public void ClearRecord()
        {
            undo.Clear();
            redo.Clear();
            record = null;
            recordDepth = 0;
        }

        void Replay(Stack<List<object>> from, Stack<List<object>> to)
        {
            if (from.Count == 0) return;
            List<object> steps = from.Pop();
            steps.Reverse();
            foreach (object s in steps)
                if (s is RevokeModify) ((RevokeModify)s).Revoke();
                else ((ListStep)s).Revoke(this);
            to.Push(steps);
            IsChange = true;
            UpdateGrips();
            Draw();
        }

        #endregion
    }
}
