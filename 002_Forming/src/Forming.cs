/*
 * Implements a Windows Forms drawing surface that holds a collection of figures and paints them
 * through a GMonitor view transform. It routes mouse, keyboard and typed text input to the current
 * Operate tool, an active DrawJig, the grips or an in-place text editor. Painting is
 * double-buffered: figures first, then grips, then overlays such as move previews, jigs, the catch
 * marker and text bitmaps. Reduction resets the transient states (grips, selection, text editing,
 * result text and point catching) by bit mask, and most state-changing calls run it before
 * redrawing. Named commands and Action<Editor> delegates run one at a time on a separate thread,
 * each receiving a new Editor over this control.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Grand;
using Forming.SHX;

namespace Forming
{
    public class Forming : UserControl
    {
        /// <summary>
        /// View that converts between client pixels and world coordinates and does the actual
        /// drawing; it stays null in design mode, which is why painting checks it.
        /// </summary>
        internal GMonitor Target ;
        internal FigureCollection mEntitys;
        /// <summary>
        /// Live selection; figures in it carry mode bit 4, set and cleared through SignFigure.
        /// </summary>
        internal List<Figure> SelectionSet = new List<Figure>();
        /// <summary>
        /// Snapshot of SelectionSet taken by Command just before Reduction(31) empties the live
        /// list, so a command still has the figures that were selected when it started.
        /// </summary>
        internal Figure[] SelectionSet2;
        internal List<Grip> Grips = new List<Grip>();
        /// <summary>
        /// Grip currently being dragged or edited; it is drawn with state 2, and its Entity2
        /// preview is painted by Draw2.
        /// </summary>
        internal Grip SeleGrip = null;

        internal Operate mTool = null;
        internal DrawJig m_Jig = null;
        /// <summary>
        /// When non-null, a left-button release ends the tool's jig; see OnMouseUp.
        /// </summary>
        public Type MouseDownJig = null;
        internal CatchPoint CatchPoint = null;
        
        internal CatchMaster CatchMaster = null;

        /// <summary>
        /// World point that a Shift-held jig preview is constrained from horizontally or
        /// vertically.
        /// </summary>
        internal Pointf? StartFindPoint = null;

        internal EntityMoveMat entityMove = null;

        internal EditTextBox EditTextBox = null;

        internal RevokeList Revokes;
        internal int FindBox = 10;
        private System.ComponentModel.IContainer components = null;
        #region
        public event FormingSoonDeleteEventHandler SoonDeleteEntity;
        public event FormingFinishDeleteEventHandler FinishDeleteEntity;
        public event FigureClickEventHandler FigureClickEntity;
        public event SelectionClearEventHandler SelectionClear;
        public event ContentEventHandler ContentChange;
        /// <summary>
        /// Fired before the collection changes, with the current view transform; every call in this
        /// class passes cause 0.
        /// </summary>
        internal void CallContentChange(int cause)
        {
            if (ContentChange != null) ContentChange(this, Target.Transform, mEntitys, cause);
        }
        #endregion
        #region
        /// <summary>
        /// Undoes one step, then clears all transient state with mask 31, since grips and selection
        /// may refer to figures the undo replaced.
        /// </summary>
        public void Revoke()
        {
            Revokes.Revoke();
            Reduction(31);
            Draw();
        }
        public void Redo()
        {
            Revokes.Redo();
            Reduction(31);
            Draw();
        }
        bool 是否允许撤销 = false;
        public bool EnableRevoke { get { return 是否允许撤销; } set { 是否允许撤销 = value; } }
        #endregion
        /// <summary>
        /// In design mode the constructor returns after InitializeComponent, so Target, mEntitys,
        /// mTool and the undo list stay null.
        /// </summary>
        public Forming()
        {
            InitializeComponent();
            this.SelectOne = false;
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque, true);
            // The input context is kept so WndProc can associate it with the control again
            // (Imm32 exists only on Windows).
            if (Environment.OSVersion.Platform == PlatformID.Win32NT) hIMC = MathUtil.ImmGetContext(this.Handle);
            Target = new GMonitor();
            mEntitys = new FigureSet();

            // The shared default text type is created only once, by the first control constructed.
            if (TextType.InsideTextType == null) TextType.InsideTextType = new TextType();
            mTool = new Operate(this);
            entityMove = new EntityMoveMat(this);
            Revokes = new RevokeList(this);
            this.EnableRevoke = false;
            this.CatchMaster = new CatchMaster(this);
            InsideTool.Load(this);
            // Registers the built-in delete command under the name returned by that call;
            // __DeleteEntity runs on the command thread.
            AddCommand(eTx3cVImML9DIa6P9h.etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(1516), __DeleteEntity);
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FigureCollection Entitys //集合
        {
            get { return mEntitys; }
            // Replacing the collection drops the last command, empties the undo list, swaps in a
            // fresh default tool and catch master, and aborts any running command before storing
            // the value. If Revokes is still null the assignment is ignored, so the constructor
            // writes mEntitys directly.
            set
            {
                last_Command = null;
                Focus();
                if (Revokes == null) return;
                Revokes.PopAll();
                if (mTool != null)
                {
                    mTool.LoseFocus();
                    mTool = new Operate(this);
                }
                Reduction(31);
                if (this.CatchMaster != null) { this.CatchMaster.End(); this.CatchMaster = new CatchMaster(this); }
                if (Command_Thread != null) { Command_Thread.Abort(); Command_Thread = null; }
                mEntitys = value;
            }
        }
        [Browsable(false)]
        public Boundf ViewBound//视图范围
        {
            // Returns the world rectangle covered by the client area, from the top-left and
            // bottom-right client corners.
            get
            {
                if (Target == null) return Boundf.Infinity();
                return new Boundf(Target.GetPoint(new Point(0, 0)), Target.GetPoint(new Point(this.Width, this.Height)));
            }
        }
        private bool 只选择一个图元;
        public bool SelectOne { get { return 只选择一个图元; } set { 只选择一个图元 = value; } }
        private ToolStripDropDown mToolStrip;
        public ToolStripDropDown ToolStrip { get { return mToolStrip; } set { mToolStrip = value; } }
        [Browsable(false)]
        public Figure[] SelectionSets { get { return SelectionSet.ToArray(); } }
        private void Forming_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// ContentChange is raised before the figure is added, and the figure gets a back-reference
        /// to this control; a null collection or figure is ignored without raising the event.
        /// </summary>
        internal void Add(Figure e)
        {
            if (Entitys == null || e == null) return;
            CallContentChange(0);
            Entitys.Add(e);
            e.m_doc = this;
        }
        /// <summary>
        /// Same as Add for a batch; an empty or null list raises no event.
        /// </summary>
        internal void AddRange(IList<Figure> es)
        {
            if (Entitys == null || es == null || es.Count == 0) return;
            CallContentChange(0);
            Entitys.AddRange(es);
            foreach(Figure e in es) e.m_doc=this;
        }


        /// <summary>
        /// Resets transient state first, so grips and the selection do not keep referring to
        /// figures that are about to be removed.
        /// </summary>
        public void Clear()
        {
            Reduction(31);
            CallContentChange(0);
            Entitys.Clear();
        }
        public void ForEach(Func<Figure, bool> f)
        {

            Entitys.ForEach(f);
        }

        #region
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics);
        }
        /// <summary>
        /// Renders into a BufferedGraphics for the client rectangle and presents it with Render, so
        /// the screen never shows a partly drawn frame. A missing collection or view, as in design
        /// mode, paints plain black.
        /// </summary>
        internal void Draw(Graphics g)
        {
            if (Entitys == null || Target == null) { g.Clear(Color.Black); return; }
            

            BufferedGraphics bg = BufferedGraphicsManager.Current.Allocate(g, ClientRectangle);
            GraphicsContainer grc = bg.Graphics.BeginContainer();
            g = bg.Graphics;

            // Refreshes the view's world bounds on every frame, so resizing or panning is
            // reflected before figures are drawn.
            Target.mViewBound = new Boundf(Target.GetPoint(new Point(0, 0)), Target.GetPoint(new Point(this.Width, this.Height)));

            Target.BeginDraw(g);
            Target.Clear(this.BackColor);

            // The StartDraw and EndDraw hooks draw before and after the figures; GetBound also
            // calls them, so what they draw counts in ShowAll.
            if (StartDraw != null) StartDraw(this.Entitys, Target);
            DrawEntitys(Target);
            if (EndDraw != null) EndDraw(this.Entitys, Target); 
            if (Grips.Count > 0)
            {
                // Grip positions are converted to client pixels once, and each grip is then drawn
                // in pixel space through a translation-only transform, so grips keep the same
                // screen size at any zoom.
                Point[] Grip_point = new Point[Grips.Count];
                for (int i = 0; i < Grips.Count; i++) Grip_point[i] = Target.GetFromPoint(Grips[i].Point);

                Grap grap = new Grap(g);
                for (int i = 0; i < Grips.Count; i++)
                {
                    if (SeleGrip != null)
                    {
                        // State 2 marks the selected grip and state 0 marks the others.
                        grap.State = SeleGrip.Equals(Grips[i]) ? 2 : 0;
                    }
                    else grap.State = 0;
                    if (Grips[i].IsClick)
                    {
                        // A clicked grip is drawn at the corner of its own rectangle; an unclicked
                        // grip is drawn at its point and skipped when its figure has mode bit 1.
                        Rectangle r = Grips[i].GetRect(Grip_point[i]);
                        g.Transform = new Matrix(1F, 0, 0, 1F, r.X, r.Y);
                        Grips[i].WorldDraw(grap);
                    }
                    else
                    {
                        g.Transform = new Matrix(1F, 0, 0, 1F, Grip_point[i].X, Grip_point[i].Y);
                        if ((Grips[i].Entity.m_mode & 1) == 0) Grips[i].WorldDraw(grap);
                    }
                }
                // Restarts the view on the graphics, because the grip loop overwrote g.Transform.
                Target.BeginDraw(g);
            }
            Draw2(g);
            Target.EndDraw();

            bg.Graphics.EndContainer(grc);
            bg.Render();
            g.Dispose();
            bg.Dispose();

        }
        /// <summary>
        /// Draws overlays above the figures: the move preview, the jig at the mouse's world point,
        /// the grip preview, the text editor, then one bitmap near the cursor. Typed input wins
        /// over the catch marker and its name bitmap, which in turn wins over the result text.
        /// </summary>
        private void Draw2(Graphics g)
        {
            if (entityMove != null) entityMove.Draw(Target);
            Pointf pt = Target.GetPoint(MousePoint);
            // Virtual key 16 is Shift, and bit 0x8000 means it is down now. The jig point then
            // snaps to the dominant axis from StartFindPoint; for example, from (0,0) to (10,3)
            // the point becomes (10,0).
            if (StartFindPoint != null && (API.GetAsyncKeyState(16) & 0x8000) != 0)
            {
                Pointf p2 = StartFindPoint.Value;
                if (Math.Abs(pt.X - p2.X) > Math.Abs(pt.Y - p2.Y)) pt.Y = p2.Y; else pt.X = p2.X;
            }
            if (m_Jig != null) m_Jig.WorldDraw(pt, Target);
            if (SeleGrip != null && SeleGrip.Entity2 != null)
            {

                Target.SetColor(SeleGrip.Entity.Color);
                SeleGrip.Entity2.I_Draw(Target);
            }

            if (EditTextBox != null) EditTextBox.Draw(Target);
            Point m = MousePoint;//画输入字串提示和诸元
            if (Bitmap_2 != null)
            {
                g.Transform = new Matrix(1F, 0, 0, 1F, m.X + 20, m.Y + 20);
                g.DrawImage(Bitmap_2, new Point(0, 0));
            }
            else if (this.CatchPoint != null)
            {
                // Locked because CatchPoint can be touched off the UI thread, for example by a
                // command or the catch master.
                lock (this.CatchPoint)
                {
                    Point cp = Target.GetFromPoint(this.CatchPoint.Point);
                    g.Transform = new Matrix(1F, 0, 0, 1F, cp.X, cp.Y);
                    Grap grap = new Grap(g);
                    this.CatchPoint.WorldDraw(grap);
                    // The name bitmap is made on each paint and disposed right after drawing.
                    Bitmap bp = MathUtil.GetBitmap(this.CatchPoint.Name);
                    if (bp != null)
                    {
                        g.Transform = new Matrix(1F, 0, 0, 1F, m.X + 20, m.Y + 20);
                        g.DrawImage(bp, new Point(0, 0));
                        bp.Dispose();
                    }
                }
            }
            else if (Bitmap_1 != null)
            {
                g.Transform = new Matrix(1F, 0, 0, 1F, m.X + 20, m.Y + 20);
                g.DrawImage(Bitmap_1, new Point(0, 0));
            }

        }

        /// <summary>
        /// Repaints on demand outside OnPaint, with a temporary Graphics for the control.
        /// </summary>
        internal void Draw()
        {
            if (Entitys == null) return;
            using (Graphics g = this.CreateGraphics())
            {
                Draw(g);
            }
        }
        #endregion
        #region
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Entitys == null) return;
            bool bdraw = false;
            // A left release ends a jig only if the jig is still the tool's own. It is drawn once
            // more with a null monitor at the release point, then both references are cleared.
            if (e.Button == MouseButtons.Left && MouseDownJig != null && m_Jig != null && m_Jig.Equals(mTool.m_Jig))
            {
                Pointf pts = Target.GetPoint(e.Location);
                m_Jig.WorldDraw(pts, null);
                m_Jig = null;
                mTool.m_Jig = null;
                bdraw = true;
            }
            // End reports whether a move was in progress, which needs a redraw.
            if (entityMove.End()) bdraw = true;
            if (bdraw) Draw();
            base.OnMouseUp(e);
        }

        private Point MousePt;
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Entitys == null) return;
            // Stored for middle-button panning and for the 2-pixel drag threshold in OnMouseMove.
            MousePt = e.Location;
            if (e.Button == MouseButtons.Left && EditTextBox != null)
            {
                // A click that the text editor does not take ends editing, passing true to End,
                // and closes the editor.
                if (!EditTextBox.MouseDown(Target.GetPoint(e.Location)))
                {
                    EditTextBox.End(this, true);
                    EditTextBox = null;
                }

                Draw();
            }
            else if (e.Button == MouseButtons.Right && InPut_String.Length != 0)
            {
                string t = InPut_String.ToString().Trim();
                InPutChar('\n');
                if (t != "") mTool.InPutString(t);
            }
            else mTool.MouseDown(e);
            base.OnMouseDown(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Entitys == null) return;
            // Overlays that follow the cursor need a repaint on every move even when nothing else
            // changed.
            bool draw = (Bitmap_1 != null || Bitmap_2 != null || m_Jig != null || this.CatchPoint != null);
            if (e.Button == MouseButtons.Middle)
            {
                // Panning is incremental: MousePt moves after each applied step, so the view
                // shifts by the offset since the last step. A step happens only when the offset
                // passes 2 pixels on either axis.
                int x = e.X - MousePt.X, y = e.Y - MousePt.Y;

                if (Math.Abs(x) > 2 || Math.Abs(y) > 2)
                {
                    MousePt = e.Location;
                    Target.Transform *= MatrixF.Translation(x, y);
                    draw = true;
                }
            }
            else if (e.Button == MouseButtons.Left && EditTextBox != null)
            {
                EditTextBox.MouseMove(Target.GetPoint(e.Location));
                draw = true;
            }
            else if (Math.Abs(MousePt.X - e.X) > 2 || Math.Abs(MousePt.Y - e.Y) > 2)
            {
                if (mTool.MouseMove(e)) draw = true;
            }
            base.OnMouseMove(e);
            if (draw) Draw();
        }
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (Entitys == null) return;
            // A single wheel notch up (120) zooms in by 1.5 and one down (-120) by 0.67; any other
            // delta gives factor 1. A step is refused if the new zoom would leave 0.002 to 20; for
            // example, zoom 15 up one notch would be 22.5, so nothing changes.
            float k = 1F;
            if (e.Delta == 120) k = 1.5F;
            else if (e.Delta == -120) k = 0.67F;
            float z = Target.Zoom;
            float newz = z * k;
            if (newz < 0.002f || newz > 20) return;
            // Scales about the cursor's client point, so the point under the cursor stays in
            // place.
            Target.Transform *= MatrixF.Scale(k, k, new PointF(e.X, e.Y));
            Draw();
            base.OnMouseWheel(e);
        }
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (Entitys == null) return;
            // Middle double-click fits all content into the view.
            if (e.Button == MouseButtons.Middle) ShowAll();
            else if (e.Button == MouseButtons.Left)
            {
                if (mTool != null) mDoubleClick(e);
                if (EditTextBox != null) return;
            }
            base.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// Double-click searches only the current selection for editable text in a 20x20 pixel box
        /// around the cursor. A first pick pass (mode 1) collects the selected figures that are
        /// hit; a second pass (mode 2) stops at the first that is picked or reports text.
        /// </summary>
        private void mDoubleClick(MouseEventArgs e)
        {
            if (Entitys == null) return;
            if (SelectionSet.Count > 0)
            {
                //在选择集上搜索一翻
                ShowGrip(false);
                List<Figure> es = new List<Figure>();
                Pointf pickCorner1 = Target.GetPoint(new Point(e.X - 10, e.Y - 10));
                Pointf pickCorner2 = Target.GetPoint(new Point(e.X + 10, e.Y + 10));
                MonitorPick p2 = new MonitorPick(new Boundf(pickCorner1, pickCorner2), 1, false);
                for (int i = 0; i < SelectionSet.Count; i++)
                {
                    SelectionSet[i].I_Draw(p2);
                    if (p2.isPick()) es.Add(SelectionSet[i]);
                }
                if (es.Count > 0)
                {
                    p2 = new MonitorPick(new Boundf(pickCorner1, pickCorner2), 2, false);
                    int i = 0;
                    for (; i < es.Count; i++)
                    {
                        es[i].I_Draw(p2);
                        if (p2.isPick() || p2.Text != null) break;
                    }
                    // When text is found, an in-place editor opens on it, the selection is cleared
                    // with mask 2, and grips stay hidden.
                    if (p2.Text != null)
                    {
                        EditTextBox = new EditTextBox(es[i], p2.Text, p2.Edit);
                        Reduction(2);
                        ShowGrip(false);
                        Draw();
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Takes keyboard focus on hover, so key and character messages reach this control without
        /// a click.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            this.Focus();
            base.OnMouseEnter(e);
        }
        internal void SetCursorPoint(Point pt)
        {
            Cursor.Position = this.PointToScreen(pt);
        }
        /// <summary>
        /// Current cursor position read from the screen and converted to client pixels, not taken
        /// from the last mouse event.
        /// </summary>
        internal Point MousePoint { get { return this.PointToClient(Cursor.Position); } }

        public void InitialSate()
        {
            this.Tool = null;
        }

        [Browsable (false)]
        internal Operate Tool
        {
            // Switching tools drops the jig, resets all transient state, flushes typed input and
            // calls LoseFocus on the old tool first. Null installs a default Operate; otherwise
            // the new tool is bound to this control before its Initialization runs.
            set
            {
                m_Jig = null;
                Reduction(31);
                InPutChar('\n');
                mTool.LoseFocus();

                if (value == null) mTool = new Operate(this);
                else
                {
                    value.mForm = this;
                    mTool = value;
                    mTool.Initialization();
                }
                Draw();
            }
        }
        #region
        /// <summary>
        /// Tags each grip with its figure, so drawing can read the figure's mode and color.
        /// </summary>
        internal void GetGrip(Figure e)
        {
            List<Grip> ls = new List<Grip>();
            e.I_GetGrips(ls);
            foreach (Grip g in ls)
            {
                g.Entity = e;
                Grips.Add(g);
            }
        }

        /// <summary>
        /// Always drops the current grips and the selected grip; they are rebuilt from every
        /// selected figure only when show is true and something is selected.
        /// </summary>
        internal void ShowGrip(bool show)
        {
            SeleGrip = null;
            Grips.Clear();
            if (!show || SelectionSet.Count == 0) return;
            for (int i = 0; i < SelectionSet.Count; i++) GetGrip(SelectionSet[i]);
        }

        /// <summary>
        /// Resets transient state by bit mask: 1 grips, 2 selection (with SelectionClear), 4 text
        /// editor (ended with false), 8 result text, 16 point catching; 31 resets all five. Every
        /// call also replaces the move helper and drops the jig, whatever the mask.
        /// </summary>
        internal void Reduction(uint cm)
        {
            entityMove = new EntityMoveMat(this);
            if (m_Jig != null) m_Jig = null;
            if ((cm & 1) > 0) { ShowGrip(false); SeleGrip = null; }
            if ((cm & 2) > 0 && SelectionSet.Count > 0)
            {
                ClearSign(SelectionSet, false);
                if (SelectionClear != null) SelectionClear(this);
            }
            if ((cm & 4) > 0 && EditTextBox != null) { EditTextBox.End(this, false); EditTextBox = null; }
            if ((cm & 8) > 0) SetResultText("");
            if ((cm & 16) > 0) { this.CatchMaster.End(); this.CatchPoint = null; }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape cancels the tool and installs the default one, which also resets all
            // transient state.
            if (e.KeyData == Keys.Escape) { if (mTool != null) mTool.Cancel(); this.Tool = null; return; }
            if (EditTextBox != null && e.Control)
            {
                if (e.KeyCode == Keys.C) { EditTextBox.KeyDown(TEXTEDIT_ACTION.COPY); return; }
                if (e.KeyCode == Keys.V) { EditTextBox.KeyDown(TEXTEDIT_ACTION.PASTE); Draw(); return; }
                if (e.KeyCode == Keys.X) { EditTextBox.KeyDown(TEXTEDIT_ACTION.CUT); Draw(); return; }
            }
            // Delete removes the selected figures only when no text is being edited, then clears
            // every transient state and repaints.
            if (e.KeyData == Keys.Delete && EditTextBox == null)
            {
                Remove(SelectionSet);
                if (SelectionClear != null) SelectionClear(this);
                if (m_Jig != null) m_Jig = null;
                Reduction(31);
                Draw();
            }
            // Any key not consumed above is also passed to the selected grip.
            if (SeleGrip != null) SeleGrip.I_KeyDown(e);
            base.OnKeyDown(e);
        }
        #endregion
        public MatrixF GetMatrix()
        {
            return Target.Transform;
        }

        public void SetMatrix(MatrixF m)
        {
            Target.Transform = m;
            Reduction(31);
            Draw();
        }
        /// <summary>
        /// expand enlarges the fitted box by that fraction of its own size; the 0.1 passed as
        /// expand widens the box by a tenth of its width and height before it is fitted.
        /// </summary>
        public void ShowAll(float expand = 0)
        {
            Boundf box = GetBound();
            if (box.IsEmpty) { Draw(); return; }
            box = box.Expand(box.Width * expand, box.Height * expand);
            ShowBound(box);
        }

        public void ShowBound(Boundf box)
        {
            // A box with no extent cannot be fitted and only causes a repaint.
            if (box.IsEmpty || (box.Width == 0 && box.Height == 0)) { Draw(); return; }
            Pointf pt1 = Target.GetPoint(new Point(0, 0));
            Pointf pt2 = Target.GetPoint(new Point(this.Width, this.Height));
            // k_x and k_y are the ratios of the visible world extent to the box size. For example,
            // a view spanning 200 world units across and a box 50 wide give k_x = 4. The Y ratio
            // is negated so that a view whose world Y runs against screen Y still gives a positive
            // factor.
            Vectorf va1 = pt2 - pt1;
            float k_x = va1.X / ((float)box.Width);
            float k_y = -va1.Y / ((float)box.Height);
            // Each ratio is clamped to 0.002 to 20 before the smaller one is applied, so the whole
            // box fits on both axes.
            if (k_x < 0.002f) k_x = 0.002f;
            if (k_x > 20) k_x = 20;
            if (k_y < 0.002f) k_y = 0.002f;
            if (k_y > 20) k_y = 20;
            float z = Math.Min(k_x, k_y);
            Target.Transform *= MatrixF.Scale(z, z);
            // After scaling, the box center is moved to the client center by a pixel translation.
            Point pt_croceBase = Target.GetFromPoint(box.CorePoint);
            Point pt_croce = new Point(this.Width / 2, this.Height / 2);
            Target.Transform *= MatrixF.Translation(pt_croce.X - pt_croceBase.X, pt_croce.Y - pt_croceBase.Y);
            Draw();
        }
        #region
        /// <summary>
        /// Input context taken in the constructor.
        /// </summary>
        IntPtr hIMC;
        private Bitmap Bitmap_1 = null;
        private Bitmap Bitmap_2 = null;
        protected override void WndProc(ref Message m)
        {
            // Runs the default handling first, then re-associates the saved input context when
            // message 641 arrives with WParam 1, and passes the message to the text editor or to
            // InputText.
            base.WndProc(ref m);
            if (m.Msg == 641)
            {
                //禁用输入法
                if (m.WParam.ToInt32() == 1 && Environment.OSVersion.Platform == PlatformID.Win32NT)
                    MathUtil.ImmAssociateContext(this.Handle, hIMC);
            }
            if (EditTextBox != null)
            {
                if (EditTextBox.InputText(ref m, ModifierKeys))
                    Draw();
            }
            else if (this.InputText(ref m, ModifierKeys))
                Draw();
        }
        /// <summary>
        /// Replaces the result-text bitmap, disposing the old one; null or empty text removes it.
        /// </summary>
        internal void SetResultText(string t)
        {
            if (Bitmap_1 != null) Bitmap_1.Dispose();
            Bitmap_1 = (t == null || t == "") ? null : MathUtil.GetBitmap(t);
        }
        #endregion

        #region
        /// <summary>
        /// Keyboard input typed on the canvas that has not yet been submitted to the tool.
        /// </summary>
        StringBuilder InPut_String = new StringBuilder(10);
        internal void InPutChar(char t)
        {
            // Carriage return or line feed clears the buffer and backspace (8) drops the last
            // character. After each change the preview bitmap is rebuilt, or set to null when the
            // buffer is empty.
            if (t == '\r' || t == '\n') InPut_String.Clear();
            else if (t == (char)8) { if (InPut_String.Length > 0) InPut_String.Length--; }
            else InPut_String.Append(t);
            if (Bitmap_2 != null) Bitmap_2.Dispose();
            string s = InPut_String.ToString().TrimStart(new char[] { });
            Bitmap_2 = (s == "") ? null : MathUtil.GetBitmap(s);

        }
        /// <summary>
        /// Handles WM_CHAR (258) only. Enter submits the trimmed buffer to the tool, backspace
        /// edits it, and digits, letters, symbols, punctuation and space are appended. It returns
        /// true so the caller repaints; other characters and messages are left alone.
        /// </summary>
        private bool InputText(ref Message m, Keys key)
        {
            if (m.Msg == 258)
            {
                char i = (char)(int)m.WParam;
                if (i== '\r')
                {
                    string t = InPut_String.ToString().Trim();
                    InPutChar('\n');
                    if (t != "") mTool.InPutString(t);
                    m.Msg = 0;
                    return true;
                }
                else if (i == (char)8)
                {
                    m.Msg = 0;
                    InPutChar((char)8);
                    return true;
                }
                else if (Char.IsNumber(i) || Char.IsLetter(i) || Char.IsSymbol(i) || Char.IsPunctuation(i) || i==' ')
                {
                    string si = char.ConvertFromUtf32(i);
                    if (si.Length>0) InPutChar(si[0]);
                    m.Msg = 0;
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region SelectionSet
        public Editor Editor { get { return new Editor(this); } }
        private Dictionary<string, ParameterizedThreadStart> CommandSet = new Dictionary<string, ParameterizedThreadStart>();
        private Thread Command_Thread = null;
        private object last_Command = null;
        /// <summary>
        /// Names are stored lowercased and trimmed, so lookups ignore case and surrounding space; a
        /// second registration under the same name replaces the first. An empty name or a null
        /// delegate is ignored.
        /// </summary>
        public void AddCommand(string name, ParameterizedThreadStart t)
        {
            name = name.ToLower().Trim();
            if (string.IsNullOrEmpty(name) || t == null) return;
            if (CommandSet.ContainsKey(name)) CommandSet[name] = t;
            else CommandSet.Add(name, t);
        }
        /// <summary>
        /// Takes the selection snapshot and resets state even when the name is unknown or the
        /// collection is null. A running command thread is aborted before a new one starts, so at
        /// most one command runs.
        /// </summary>
        public void Command(string name)
        {
            this.Focus();
            SelectionSet2 = SelectionSet.ToArray();
            Reduction(31);
            if (Entitys == null) return;
            if (Command_Thread != null) {Command_Thread.Abort();Command_Thread = null; }
            name = name.ToLower().Trim();
            if (!CommandSet.ContainsKey(name)) return;
            // Remembered so LastCommand can repeat it.
            last_Command =name;
            Command_Thread = new Thread(CommandSet[name]);
            Command_Thread.Start(Editor);
        }

        /// <summary>
        /// Repeats the last command by its stored form: a string goes through the name lookup, a
        /// delegate is run directly.
        /// </summary>
        internal void LastCommand()
        {
            if (last_Command != null)
            {
                if(last_Command is string)this.Command(last_Command as string);
                else  if (last_Command is Action<Editor>) this.Command(last_Command as Action<Editor>);
            }
        }
        /// <summary>
        /// Same flow as the named overload, except that the delegate and a new Editor are packed
        /// into an array that _Parameterized unpacks on the thread.
        /// </summary>
        public void Command(Action<Editor> comm)
        {
            this.Focus();
            SelectionSet2 = SelectionSet.ToArray();
            Reduction(31);
            if (Entitys == null) return;
            if (Command_Thread != null) { Command_Thread.Abort(); Command_Thread = null; }
            last_Command = comm;
            Command_Thread = new Thread(_Parameterized);
            Command_Thread.Start(new object[] { comm, Editor });
        }
        private static void _Parameterized(object obj)
        {
            object[] o = (object[])obj;
            Action<Editor> c = (Action<Editor>)o[0];
            Editor ed = (Editor)o[1];
            c.Invoke(ed);
        }
        #endregion

        #region Entity

        #region 选择集
        //在集合中查找集合查找
        internal static List<Figure> FindEntityAll(Forming f, Boundf box, bool isL, Func<Figure, bool> filter)
        {
            return f.Select(false, false, box, true, filter);
        }
        #endregion 选择集
        #region 画
        /// <summary>
        /// Figures with mode bits 1 or 2 are skipped. Figures with bit 8 are held back and drawn
        /// after all the others, so they appear on top. isSeleMode is 1 for selected figures (bit
        /// 4), else 2 for bit-8 figures, else 0; it is reset to 0 at the end.
        /// </summary>
        internal void DrawEntitys(GMonitor g)
        {
            List<Figure> Shows = new List<Figure>();
            for (int i = 0; i < Entitys.Count; i++)
            {
                var es = Entitys[i];
                // Every drawn or skipped figure gets its back-reference refreshed here.
                es.m_doc = this;
                if ((es.m_mode & 3) > 0) continue;
                if ((es.m_mode & 8) > 0) Shows.Add(es);
                else
                {
                    g.isSeleMode = (es.m_mode & 4) > 0 ? 1 : (es.m_mode & 8) > 0 ? 2 : 0;
                    g.SetColor(es.Color);
                    es.I_Draw(g);
                }
            }
            for (int i = 0; i < Shows.Count; i++)
            {
                g.isSeleMode = (Shows[i].m_mode & 4) > 0 ? 1 : (Shows[i].m_mode & 8) > 0 ? 2 : 0;
                g.SetColor(Shows[i].Color);
                Shows[i].I_Draw(g);
            }
            g.isSeleMode = 0;
        }
        #endregion
        #region 签
        /// <summary>
        /// k sets or clears mode bit 4 (251 clears only that bit). The change event fires only when
        /// IsSelect actually flips, so marking an already selected figure raises nothing.
        /// </summary>
        internal static void SignFigure(IList<Figure> s, bool k)
        {
            if (s.Count == 0) return;
            for (int i = 0; i < s.Count; i++)
            {
                bool t = s[i].IsSelect;
                if (k) s[i].m_mode |= 4; else s[i].m_mode &= 251;
                if (t != s[i].IsSelect) s[i].InitiationSelectStateChange();
            }
        }
        /// <summary>
        /// Unmarks or marks the figures and then empties the list itself.
        /// </summary>
        internal static void ClearSign(List<Figure> s, bool k)
        {
            SignFigure(s, k);
            s.Clear();
        }
        #endregion
        #region 范围
        /// <summary>
        /// Computes the extent by "drawing" every figure without mode bits 1 or 2 into a
        /// bounds-collecting monitor, plus whatever the StartDraw and EndDraw hooks draw.
        /// </summary>
        internal Boundf GetBound()
        {
            MonitorBound box = new MonitorBound();
            if (Entitys != null)
                for (int i = 0; i < Entitys.Count; i++)
                {
                    Figure es = Entitys[i];
                    if ((es.m_mode & 3) > 0) continue;
                    es.I_Draw(box);
                }
            if (StartDraw != null) StartDraw(this.Entitys, box);
            if (EndDraw != null) EndDraw(this.Entitys, box);
            return box.Box;
        }
        #endregion

        //选择
        public System.Action<FigureCollection, Monitor> StartDraw;
        public System.Action<FigureCollection, Monitor> EndDraw;

        #region
        /// <summary>
        /// Walks from the last figure to the first, so with isOne the topmost, last-drawn figure
        /// wins. isl selects pick mode 0, otherwise mode 1; invisible figures and those with mode
        /// bits 1 or 2 are never returned.
        /// </summary>
        internal List<Figure> Select(bool isl, bool isOne, Boundf box, bool Hide)
        {
            List<Figure> Fs = new List<Figure>();
            if (Entitys == null || Entitys.Count == 0) return Fs;
            MonitorPick p = new MonitorPick(box, isl ? 0 : 1, Hide);
            for (int i = Entitys.Count - 1; i >= 0; i--)
            {
                Figure Es = Entitys[i];
                if (!Es.Visible || (Es.m_mode & 3) > 0) continue;
                Es.I_Draw(p);
                if (p.isPick())
                {
                    Fs.Add(Es);
                    if (isOne) break;
                }
            }
            return Fs;
        }
        internal List<Figure> Select(bool isl, bool isOne, Boundf box, bool Hide, Func<Figure, bool> filter)
        {
            List<Figure> Fs = new List<Figure>();
            if (Entitys.Count == 0) return Fs;
            MonitorPick p = new MonitorPick(box, isl ? 0 : 1, Hide);
            for (int i = Entitys.Count - 1; i >= 0; i--)
            {
                Figure es = Entitys[i];
                // The filter is checked before visibility and mode.
                if (filter != null && !filter(es)) continue;
                if (!es.Visible || (es.m_mode & 3) > 0) continue;
                es.I_Draw(p);
                if (p.isPick())
                {
                    Fs.Add(es);
                    if (isOne) break;
                }
            }
            return Fs;
        }
        #endregion

        #region 删除集合
        //删除集合中的一项,注意不要在此函数之后在使用s,ToArray()方法相当于复制s作此函数后改变数值需要重新取值
        internal void Remove(IList<Figure> es)
        {
            // Figures are unmarked first. SoonDeleteEntity handlers may empty the list to cancel,
            // hence the second count check, before ContentChange is raised and each figure is
            // removed.
            if (es.Count == 0) return;
            SignFigure(es, false);
            if (SoonDeleteEntity != null) SoonDeleteEntity(es);
            if (es.Count == 0) return;
            CallContentChange(0);
            for (int i = 0; i < es.Count; i++)
            { Entitys.Remove(es[i]); }
            if (FinishDeleteEntity != null) FinishDeleteEntity(es);
        }
        #endregion

        #region
        internal void CallFigureClickEntity(Figure e, Pointf pt)
        {
            if (FigureClickEntity != null) FigureClickEntity(this, e, pt);
        }
        #endregion

        #region
        //来命令删除对象
        private static void __DeleteEntity(object ed)
        {
            Editor e = (Editor)ed;
            Figure[] es = e.SelectionSet;
            if (es.Length > 0)
            {
                e.Remove(es); e.Draw(); return;
            }                                                                                          
            EntitysResult r = e.SelectEntitys(eTx3cVImML9DIa6P9h.etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(1532), null, null);
            if (r.Status != ResultStatus.OK) return;
            e.Remove(r.Value);
            e.Draw();
        }
        #endregion

        #region Release resources 释放资源
        /// <summary>
        /// Besides the designer components, this releases the view, ends point catching and aborts
        /// any running command thread.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (Target != null)
            {
                Target.Dispose();
                Target = null;
            }
            if (this.CatchMaster != null) { this.CatchMaster.End(); this.CatchMaster = null; }
            if (Command_Thread != null) { Command_Thread.Abort(); Command_Thread = null; }
            base.Dispose(disposing);
        }
        #endregion

        #region Automatic generation 自动生成
        #region Form Designer 界面设计
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Forming
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = eTx3cVImML9DIa6P9h.etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(1544);
            this.Load += new System.EventHandler(this.Forming_Load);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
        #endregion
    }
}
