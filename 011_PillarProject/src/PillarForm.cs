/*
 * Main window of a floor-by-floor structural drawing editor. The constructor docks the drawing
 * canvas `sd` into splitContainer1.Panel2 and adds checkboxes and a colour picker to the tool
 * strips; Form1_Load then connects the canvas events to this form. Picking a floor in
 * FloorGridView loads that floor's entities into the canvas. The floor shown is kept in sd.Tag,
 * and the canvas view matrix goes back and forth between the canvas and FloorGridView.DisplayMat.
 * Colour state is shared by the combo box, the current selection (_SelectEnts), defaultColor and
 * FloorGridView.mColor. Opening, creating, saving and closing a project go through the menu
 * handlers, the recent-file list and ConfigKeeper.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Printing;
using Snow;
using Grand;
using System.IO;
using System.Drawing;
using Etable;
using Forming;
using System.Text.RegularExpressions;
using PillarOper;
using System.Drawing.Drawing2D;

namespace PillarProject
{
    public partial class PillarForm : Form
    {
        /// <summary>
        /// Builds the window. After InitializeComponent, the canvas is placed just below toolStrip5
        /// and anchored on all four sides, so it resizes with Panel2. The command line, static
        /// hooks and tool strip controls are set up next. toolStrip5 stays disabled while no
        /// project grid exists, and creating a new project enables it again.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PillarForm()
        {
            InitializeComponent();
            sd.BackColor = System.Drawing.Color.Black;
            sd.Location = new System.Drawing.Point(0,toolStrip5.Bottom);
            // ClientSize: Mono's SplitterPanel.Height reads 0 until the window is shown.
            sd.Size = new System.Drawing.Size(toolStrip5.Width - 2,splitContainer1.Panel2.ClientSize.Height - toolStrip5.Bottom);
            splitContainer1.Panel2.Controls.Add(sd);
            sd.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Whenever toolStrip5 is enabled or disabled, focus returns to the canvas so that key
            // input keeps reaching it.
            toolStrip5.EnabledChanged += (object sender, EventArgs e) =>
            {
                sd.Focus();
            };
            // Index 0 holds the executable path, so only the first real argument is examined. An
            // argument such as "-from=12345" is parsed into a long and kept as the OutMainForm
            // window handle; any other argument is ignored. IsMatch is not anchored, so the
            // pattern may appear anywhere in the argument.
            String[] cs = System.Environment.GetCommandLineArgs();
            if (cs.Length > 1)
            {
                if (Regex.IsMatch(cs[1], @"-from=(\d+)"))
                {
                    var match = Regex.Match(cs[1], @"-from=(\d+)");
                    long value = long.Parse(match.Groups[1].Value);
                    OutMainForm = new IntPtr(value);
                }
            }
            // Both editor forms are given Panel2 as their parent control, the same panel that
            // holds the canvas.
            StickEditForm.Parent_Control = splitContainer1.Panel2;
            WallEditForm.Parent_Control = splitContainer1.Panel2;
            // The configuration is read from Project.xml in the startup folder and written back in
            // Form1_FormClosing.
            Grand.ConfigKeeper.Create(Application.StartupPath + "/Project.xml");
            // The level converter calls back into GetBiaoGaos to get the current list of floor
            // levels.
            PillarOper.BiaoGaoConverter.GetBiaoGaos = GetBiaoGaos;
            Table.ReadSetup();

            // Tool strips accept only ToolStripItems, so each checkbox is wrapped in a
            // ToolStripControlHost. The group box and the split-member box take slots 0 and 1 of
            // toolStrip3.
            mLinkCheckBox = new CheckBox();
            mLinkCheckBox.Text = "成组  ";
            mLinkCheckBox.Checked = false;
            ToolStripControlHost CheckBoxHost = new ToolStripControlHost(mLinkCheckBox);
            CheckBoxHost.ToolTipText = "选择之后如移动其中一个将会多出成组的其他构件一起移动";
            toolStrip3.Items.Insert(0, CheckBoxHost);

            mChangDuanBox = new CheckBox();
            mChangDuanBox.Text = "断构件  ";
            mChangDuanBox.Checked = false;
            ToolStripControlHost 崩构件Host = new ToolStripControlHost(mChangDuanBox);
            崩构件Host.ToolTipText = "选择之后";
            toolStrip3.Items.Insert(1, 崩构件Host);

            mJiaoMaoBox = new CheckBox();
            mJiaoMaoBox.Text = "交锚  ";
            mJiaoMaoBox.Checked = false;
            ToolStripControlHost 交锚Host = new ToolStripControlHost(mJiaoMaoBox);
            交锚Host.ToolTipText = "选择之";

            mOtherBox = new CheckBox();
            mOtherBox.Text = "其他  ";
            mOtherBox.Checked = false;
            ToolStripControlHost 其他Host = new ToolStripControlHost(mOtherBox);
            其他Host.ToolTipText = "选择之后";
            // Ticking this box opens the OtherSetControl popup through _OtherSet, and
            // EndPutStickEnts can untick it again.
            mOtherBox.CheckedChanged += new EventHandler(_OtherSet);

            // Both overlay boxes redraw the canvas when toggled, because DrawUpDnEnts reads their
            // Checked state during each EndDraw. Insert at indexes 3 and 4 throws unless
            // toolStrip5 already holds at least three items.
            mShowUpBox = new CheckBox();
            mShowUpBox.CheckedChanged += (s, e) =>
            {
                sd.Draw();
                sd.Focus();
            };
            mShowUpBox.Text = "显示上层墙  ";
            mShowUpBox.Checked = false;
            ToolStripControlHost 上层墙Host = new ToolStripControlHost(mShowUpBox);
            上层墙Host.ToolTipText = "选择之后";
            toolStrip5.Items.Insert(3, 上层墙Host);

            mShowDnBox = new CheckBox();
            mShowDnBox.CheckedChanged += (s, e) =>
            {
                sd.Draw();
                sd.Focus();
            };
            mShowDnBox.Text = "显示下层构件  ";
            mShowDnBox.Checked = false;
            ToolStripControlHost 下层墙Host = new ToolStripControlHost(mShowDnBox);
            下层墙Host.ToolTipText = "选择之后";
            toolStrip5.Items.Insert(4, 下层墙Host);

            // The combo box is owner-drawn by _ColorBoxDrawItem. Its items are colorNames, and the
            // matching entry of colors has the same index. Index 7 is treated as the custom entry.
            mColorBox = new ComboBox();
            mColorBox.Size = new System.Drawing.Size(80, 25);
            mColorBox.DropDownStyle = ComboBoxStyle.DropDownList;
            mColorBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            mColorBox.DrawItem += new DrawItemEventHandler(_ColorBoxDrawItem);
            mColorBox.SelectedIndexChanged += new EventHandler(_ChangeSelectIndex);
            for (int i = 0; i < colorNames.Length; i++)
            {
                mColorBox.Items.Add(colorNames[i]);
            }
            ToolStripControlHost tb = new ToolStripControlHost(mColorBox);
            toolStrip5.Items.Add(tb);
            if (FloorGridView == null)
            {
                toolStrip5.Enabled = false;
            }
            墙ToolStripMenuItem.Visible = false;
            tabControl3.Visible = false;
        }
        #region Color
        /// <summary>
        /// Applies the chosen colour. Index 7 asks for any colour through a ColorDialog; any other
        /// index takes colors[index], so picking index 2 sets mColor to colors[2]. The result
        /// becomes defaultColor and Entity.DefaultColor and is given to every selected entity. If
        /// the dialog is cancelled, the unchanged mColor is still reapplied to the selection.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void _ChangeSelectIndex(object sender, EventArgs e)
        {

            if (FloorGridView == null) return;
            if (mColorBox.SelectedIndex == -1) return;
            if (mColorBox.SelectedIndex == 7)
            {
                ColorDialog dialog = new ColorDialog();
                if (Helper.ShowDialog2(dialog, this) == System.Windows.Forms.DialogResult.OK)
                {
                    if (FloorGridView != null)
                        FloorGridView.mColor = dialog.Color;
                }
                // The selection is reset so the closed box draws defaultColor instead of the
                // custom entry. This assignment fires the handler again, and that inner call stops
                // at the -1 check.
                mColorBox.SelectedIndex = -1;
            }
            else
            {
                if (FloorGridView != null)
                    FloorGridView.mColor = colors[mColorBox.SelectedIndex];
            }
            // The colour is copied twice: defaultColor drives the combo's closed face, and
            // Entity.DefaultColor applies to entities created afterwards.
            defaultColor = FloorGridView.mColor;            
            Entity.DefaultColor = FloorGridView.mColor;
            if (_SelectEnts != null && _SelectEnts.Count > 0)
            {
                _SelectEnts.ForEach(ent =>
                {
                    ent.Color = FloorGridView.mColor;
                });
            }
            if (sd != null)
            {
                sd.Draw();
            }
            mColorBox.Invalidate();
        }

        /// <summary>
        /// Paints one combo entry. Index -1 is the closed box's face and shows defaultColor. It is
        /// labelled with the name from colorNames when that colour is in colors; otherwise it is
        /// labelled with its components, so a colour of 10,20,30 reads "10,20,30". Color equality
        /// also compares known-colour identity, so a dialog colour with the same ARGB values as a
        /// named entry still shows as numbers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void _ColorBoxDrawItem(object sender, DrawItemEventArgs e)
        {
            Graphics gs = e.Graphics;
            Rectangle b = e.Bounds;
            Graphics g = e.Graphics;
            e.DrawBackground();
            e.DrawFocusRectangle();
            // Background and focus rectangle are already drawn, so a call with no sender leaves an
            // empty but cleared cell.
            if (sender == null) return;
            SolidBrush s;
            Color value = defaultColor;
            string na = "";
            if (e.Index == -1)
            {
                for (int i = 0; i < colors.Length; i++)
                {
                    if (value == colors[i])
                    {
                        na = colorNames[i];
                        break;
                    }
                }
                if (na == "") na = value.R + "," + value.G + "," + value.B;
            }
            else
            {
                na = colorNames[e.Index];
            }
            if (e.Index == -1)
            {
                s = new SolidBrush(value);
            }
            else if (e.Index == 7)
            {
                // The custom entry shows four 13x6 tiles in a 2x2 grid (red and yellow on top,
                // blue and green below) starting 2,1 inside the cell. Its label is drawn at x+30,
                // and the method then returns before the common swatch code runs.
                s = (SolidBrush)Brushes.Red;
                Rectangle a = b;
                a.Offset(2, 1);
                a.Width = 13;
                a.Height = 6;
                g.FillRectangle(s, a);

                a.Offset(13, 0);
                s = (SolidBrush)Brushes.Yellow;
                g.FillRectangle(s, a);

                a.Offset(-13, 6);
                s = (SolidBrush)Brushes.Blue;
                g.FillRectangle(s, a);

                a.Offset(13, 0);
                s = (SolidBrush)Brushes.Green;
                g.FillRectangle(s, a);

                g.DrawString("自定义", this.Font, new SolidBrush(e.ForeColor), e.Bounds.X + 30, e.Bounds.Y + 1);
                return;
            }
            else
                s = new SolidBrush(colors[e.Index]);
            // Common swatch: a 28-pixel-wide frame is drawn in the foreground colour, then the
            // fill is shifted 1,1 and shrunk by one so it sits inside the frame lines. With an
            // 18-pixel cell, the frame is 28x15 at 2,1 and the fill is 27x14 at 3,2.
            Rectangle b2 = b;
            b2.Offset(2, 1);
            b2.Width = 28;
            b2.Height = b2.Height - 3;
            g.DrawRectangle(new Pen(e.ForeColor), b2);
            b2.Offset(1, 1);
            b2.Width = b2.Width - 1;
            b2.Height = b2.Height - 1;
            g.FillRectangle(s, b2);
            g.DrawString(na, this.Font, new SolidBrush(e.ForeColor), e.Bounds.X + 30, e.Bounds.Y + 1);
        }

        #endregion
        /// <summary>
        /// After stick members are placed, the 其他 box is unticked when OtherSetControl.fOnlyOnce is
        /// set. The resulting _OtherSet call does nothing because the box is no longer checked.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void EndPutStickEnts(Snow.Editor e)
        {
            if (OtherSetControl.fOnlyOnce)
            {
                this.mOtherBox.Checked = false;
                this.toolStrip3.Invalidate();
            }
        }
        /// <summary>
        /// Opens the OtherSetControl popup for the current floor only when the box becomes checked;
        /// with no floor loaded, nothing happens. The popup is placed above the checkbox: its top
        /// is the box's top minus the popup height minus 5 pixels, converted from toolStrip3
        /// coordinates to screen coordinates.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void _OtherSet(object sender, EventArgs e)
        {
            PillarFloor floor = (PillarFloor)sd.Tag;
            if (floor == null) return;
            if (this.mOtherBox.Checked)
            {
                ToolStripDropDown toolStripDropDown = new ToolStripDropDown();
                OtherSetControl other = new OtherSetControl(floor);
                ToolStripControlHost host = new ToolStripControlHost(other);
                host.AutoSize = false;
                
                toolStripDropDown.BackColor = System.Drawing.Color.FromArgb(253, 253, 253);
                toolStripDropDown.Items.Add(host);
                System.Drawing.Rectangle rectangle = this.mOtherBox.Bounds;
                System.Drawing.Point point;
                point = toolStrip3.PointToScreen(new System.Drawing.Point(rectangle.Left, rectangle.Top - other.Height - 5));
                toolStripDropDown.Show(point);
            }
        }
        

        /// <summary>
        /// Returns Count+1 level strings in metres, with each value divided by 1000 before
        /// formatting. Entry 0 is the top of floor 0 (level plus height), and entries 1 to Count
        /// are each floor's own level. For floor 0 at level 3000 and height 3000 and floor 1 at
        /// level 0, the values are 6, 3 and 0. Returns null when no project grid exists.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string[] GetBiaoGaos()
        {
            if (FloorGridView == null) return null;
            string[] result = new string[FloorGridView.Count + 1];
            result[0] = Utilty.FormatDouble2String((FloorGridView[0].Level + FloorGridView[0].Height) / 1000);
            for (int i = 1; i < FloorGridView.Count + 1; i++)
            {
                result[i] = Utilty.FormatDouble2String(FloorGridView[i - 1].Level / 1000);
            }
            return result;
        }
        /// <summary>
        /// Mounts the floor grid in panel3 and hooks up its click, current-floor and timer
        /// callbacks. The grid starts disabled until SetBuilding enables it. The timer period is
        /// Internal minutes in milliseconds, so an Internal of 5 gives 300000 ms. The wall grid is
        /// placed in tabPage5 here as well.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void InitFloorGridView()
        {
            panel3.Controls.Add(FloorGridView);
            FloorGridView.BringToFront();
            FloorGridView.DoubleClickFloor += new DoubleClickFloorEventHandler(this._DoubleClickFloor);
            FloorGridView.RightClickFloor += new RightClickFloorEventHandler(this._RightClickFloor);
            FloorGridView.Enabled = false;
            FloorGridView.GetCurFloor = GetCurFloor;
            FloorGridView.ChangeTimer += new ChangeTimerEventHandler(this.ChangeTimer);
            this.timer1.Interval = FloorGridView.Internal * 60 * 1000;
            this.timer1.Start();
            tabPage5.Controls.Add(mWallGridView);
        }
        /// <summary>
        /// Switches the canvas to another floor. The wall grid is saved first so its edits land on
        /// the floor that is still shown. Then Current and sd.Tag are updated, which GetCurFloor
        /// and the draw hooks read. A new project, or a missing stored view, fits everything on
        /// screen once and clears fNew. Otherwise ChangeDisplayMat glides to the stored view.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void _DoubleClickFloor(PillarFloor floor)
        {
            mWallGridView.SaveToFloor();
            PillarFloor.Current = floor;
            sd.Tag = floor;
            sd.DimTypeS = floor.Ents.mDimTypes;
            this.sd.LoadEntityS(floor.Ents);
            if (FloorGridView.DisplayMat == null || fNew)
            {
                sd.ShowAll();
                fNew = false;
            }
            else
            {
                ChangeDisplayMat(null, null);
            }
            // The floor height is published in the static sZhuGao for other code to read, before
            // the toolbar handler and the stick editor run.
            PillarFloor.sZhuGao = floor.Height;
            toolStripButton10_Click(null, null);

            StickEditForm.ShowOtherFloorForm(floor);
            InitDrawWall(floor);
        }
        /// <summary>
        /// Remembers which floor was right-clicked and its row index; panel3 carries
        /// contextMenuStrip2 (set in Form1_Load).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void _RightClickFloor(PillarFloor floor, int index)
        {
            this.SetFocusFloor = floor;
            this.SetFocusFloorIndex = index;
        }
        /// <summary>
        /// The current floor is whatever sd.Tag holds. It is null until a floor is double-clicked,
        /// and the cast throws if Tag holds any other type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private PillarFloor GetCurFloor()
        {
            return (PillarFloor)sd.Tag;
        }
        

        /// <summary>
        /// Project folder, set by SetBuilding. New-project paths and the default ShapeWare.wad
        /// location are built from it.
        /// </summary>
        string mPathString = "";
        FloorIndexForm mFloorIndexForm;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetBuilding(string path)
        {
            mPathString = path;
            FloorGridView.Enabled = true;
        }

        public Point ReadPnt;
        Record mRecord = new Record();

        /// <summary>
        /// Each get copies the global ShapeWareSet into a new list, so callers can reorder or trim
        /// the list without touching the set; the Shape objects themselves are shared.
        /// </summary>
        private List<Shape> AllShapes
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                List<Shape> result = new List<Shape>();
                ShapeWare shapeWare = ShapeWare.ShapeWareSet;
                for (int i = 0; i < shapeWare.Count; i++)
                {
                    result.Add(shapeWare[i]);
                }
                return result;
            }
        }
        /// <summary>
        /// Cancel keeps the window open. Yes saves the project before anything is disposed. Both
        /// Yes and No then dispose the canvas and write the recent-file list and the configuration.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogResult result = MessageBox.Show("是否保存", "温馨提示：", MessageBoxButtons.YesNoCancel);
            if (result == System.Windows.Forms.DialogResult.Cancel)
            {
                e.Cancel = true;
                return;
            }
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                this.SaveFile(null);
            }
            sd.Dispose();
            _HistoryPath.Save();
            Grand.ConfigKeeper.Save();
        }
        /// <summary>
        /// Captures the window handle and connects the canvas to this form. StartDraw draws the
        /// origin mark, BeginLoadEntityS stores the outgoing view, EndDraw overlays neighbouring
        /// floors and selection changes update the colour state. The recent-file list is built
        /// under aaaToolStripMenuItem, and Menu_Click handles its entries.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Form1_Load(object sender, EventArgs e)
        {
            Hwnd =  this.Handle;            
            this.Text = "无纸化审核";
            this.sd.StartDraw += new Action<Snow.Geometry>(this.DrawOrign);
            this.sd.BeginLoadEntityS += new Snow.SnowDraw.LoadEntitySEventHandler(this.LoadEntitySEventHandler);
            this.sd.EndDraw += new Action<Snow.Geometry>(this.DrawUpDnEnts);
            this.sd.SeleEntityChanged += new Snow.SnowDraw.SeleEntityChangedEvent(this.ChangeSelectEnts);
            // toolStripButton20 (through toolStripButton7_Click) starts the move by this name; MoveEnt is its body.
            this.sd.AddCommand("100,移动图元", this.MoveEnt);
            this.panel3.ContextMenuStrip = contextMenuStrip2;
            listView1.SmallImageList = imageList1;
            treeView1.ImageList = imageList1;

            this._HistoryPath = new HistoryPath(this.aaaToolStripMenuItem, this.Menu_Click);
        }
        /// <summary>
        /// Shows the property form when exactly one entity is selected, and keeps the selection
        /// even when no grid exists. defaultColor becomes the grid colour when nothing is selected,
        /// the entity's own colour for one entity, and white for several or an empty list.
        /// Resetting the combo to -1 makes its face redraw with that colour.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ChangeSelectEnts(List<Entity> sender)
        {
            if (sender != null && sender.Count == 1)
            {
                PropertyForm.ShowForm(this, sender[0], false);
            }
            _SelectEnts = sender;
            if (FloorGridView == null) return;
            if (sender == null)
            {
                defaultColor = FloorGridView.mColor;
            }
            else if (sender.Count == 1)
            {
                defaultColor = sender[0].Color;
            }
            else defaultColor = System.Drawing.Color.White;
            mColorBox.SelectedIndex = -1;
            mColorBox.Invalidate();
            sd.Draw();
        }
        /// <summary>
        /// Runs after every canvas draw. When the boxes are ticked, it overlays the shape lines of
        /// the floor below in red and the floor above in yellow. Members whose shape has no lines
        /// are skipped, and both overlays may show at once.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawUpDnEnts(Snow.Geometry g)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            if (mShowDnBox.Checked && floor.DownFloor != null)
            {
                List<StickEntity> sEnts = floor.DownFloor.Ents.GetStickEnts();
                for (int i = 0; i < sEnts.Count; i++)
                {
                    if (sEnts[i].Shape.mLines != null)
                    {
                        for (int j = 0; j < sEnts[i].Shape.mLines.Length; j++)
                        {
                            g.SetColor(Color.Red);
                            sEnts[i].Shape.mLines[j].DrawLine(g);
                        }
                    }
                }
            }
            if (!mShowUpBox.Checked) return;
            if (floor.UpFloor == null) return;
            {
                List<StickEntity> sEnts = floor.UpFloor.Ents.GetStickEnts();
                for (int i = 0; i < sEnts.Count; i++)
                {
                    if (sEnts[i].Shape.mLines != null)
                    {
                        for (int j = 0; j < sEnts[i].Shape.mLines.Length; j++)
                        {
                            g.SetColor(Color.Yellow);
                            sEnts[i].Shape.mLines[j].DrawLine(g);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Per-frame step of the last view animation for matrix entries 12, 13 and 15.
        /// </summary>
        double[] dts;
        /// <summary>
        /// Animates from the fit-all view to the stored floor view by stepping entries 12, 13 and
        /// 15, with 33 ms pauses on the UI thread. If dts1[12] is 5000 and dts2[12] is 1000 with
        /// the other entries equal, the largest gap is 4000, so there are 4 steps of 1000. A
        /// largest gap under 1000 takes a single step. Only positive gaps count towards that
        /// threshold.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ChangeDisplayMat(object sender, EventArgs e)
        {
            sd.ShowAll();
            Matrax3d mat = sd.GetShowMatrax();
            double[] dts1 = mat.ToArray();
            double[] dts2 = FloorGridView.DisplayMat.Value.ToArray();
            dts = new double[3];
            int count = 4;
            double dt = dts1[12] - dts2[12];
            double dt1 = dts1[13] - dts2[13];
            double dt2 = dts1[15] - dts2[15];
            double dt3 = Math.Max(Math.Max(dt, dt1), dt2);
            if (dt3 < 1000)
            {
                count = 1;
            }
            dts[0] = dt / count;
            dts[1] = dt1 / count;
            dts[2] = dt2 / count;
            for (int i = 0; i < count; i++)
            {
                mat.V12 = mat.V12 - dts[0];
                mat.V13 = mat.V13 - dts[1];
                mat.V15 = mat.V15 - dts[2];
                sd.SetShowMatrax(mat);
                System.Threading.Thread.Sleep(33);
            }
            // The steps move only the translation and w; the canvas keeps its zoom elsewhere, so the
            // stored view itself is the last frame.
            sd.SetShowMatrax(FloorGridView.DisplayMat.Value);
        }
        /// <summary>
        /// When the outgoing list is a floor's entity set, the current view is saved into that
        /// floor and into FloorGridView.DisplayMat. The grid keeps just this latest matrix, which
        /// _DoubleClickFloor and ChangeDisplayMat reuse.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadEntitySEventHandler(SnowDraw sd, IList<Snow.Entity> before, IList<Snow.Entity> current)
        {
            if (before is FloorEntitys)
            {
                FloorEntitys ents = (FloorEntitys)before;
                ents.ShowMatrax = sd.GetShowMatrax();
                FloorGridView.DisplayMat = ents.ShowMatrax;
            }
        }
        /// <summary>
        /// Draws an origin mark only while a floor is loaded: a red circle of radius 10*ZoomNum and
        /// a green cross reaching 20*ZoomNum each way. With ZoomNum 2, the radius is 20 and each
        /// arm is 40.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawOrign(Snow.Geometry g)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            double b = g.ZoomNum;

            g.SetColor(Color.Red);
            g.DrawCircle(Point3d.ZERO, 10 * b);
            g.SetColor(Color.Green);
            double dis2 = 20 * b;
            g.DrawLine(-dis2, 0, dis2, 0);
            g.DrawLine(0, dis2, 0, -dis2);
        }
        /// <summary>
        /// Opens a recent-file entry. The pattern and stick editor windows are closed first, and a
        /// save is offered when a project is open. The path is the item's Text, which
        /// ToolStripItem.ToString returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Menu_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem ss = (ToolStripMenuItem)sender;
            if (patternForm != null && !patternForm.IsDisposed)
            {
                patternForm.Dispose();
            }
            if (StickEditForm.stickEditForm != null && !StickEditForm.stickEditForm.IsDisposed)
            {
                StickEditForm.stickEditForm.Close();
                StickEditForm.stickEditForm.Dispose();
            }
            if (FloorGridView != null)
            {
                if (MessageBox.Show("工程已经打开，是否保存？", "温馨提示：", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    SaveFile(null);
                }
            }
            OpenFile(ss.ToString());
        }
        /// <summary>
        /// Creates a project. The path is added to the recent list, the shape library, list view
        /// and canvas are emptied, and the stick editor is closed. CreateVersion becomes 1, the
        /// title shows the version and location, and the project is saved at once so its file
        /// exists.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void 新建ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            OpenFileForm form = new OpenFileForm(this, true);
            if (Helper.ShowDialog2(form, this) == DialogResult.OK)
            {
                // The entry is the XML that SaveFile writes: ".xml" is added only when the name does
                // not contain it already.
                string value = form.FileString.Contains(".xml")? form.FileString:form.FileString + ".xml";
                 _HistoryPath.Add(Path.Combine(mPathString, value));
                PillarOper.ShapeWare.ShapeWareSet = new ShapeWare();
                listView1.Clear();
                sd.LoadEntityS(new List<Entity>());
                if (StickEditForm.stickEditForm != null && !StickEditForm.stickEditForm.IsDisposed)
                {
                    StickEditForm.stickEditForm.Close();
                    StickEditForm.stickEditForm.Dispose();
                }
                CreateVersion = 1;
                this.sd.Draw();
                this.Text = "无纸化审核： " + FloorGridView.Version + " --文件位置：" + OpenFileForm.Replace(Path.Combine(mPathString, value));
                toolStrip5.Enabled = true;
                SaveFile(null);
            }
        }
        /// <summary>
        /// Forwards to the toolbar open button, so the menu and the button take the same path.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void 打开ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            this.toolStripButton13_Click(null, null);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void 保存ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SaveFile(null);
        }
        /// <summary>
        /// Offered only when a project is open. The second filter entry matches *.dxf files.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void 打开图纸ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (FloorGridView == null) return;
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = "/结构电子化处理_数据存储/数据/dwg";
            ofd.Filter = "dwg文件(*.dwg)|*.dwg|dwg文件(*.dwg)|*.dxf";
            ofd.RestoreDirectory = true;
            if (Helper.ShowDialog2(ofd, this) == System.Windows.Forms.DialogResult.OK)
            {
                string path = ofd.FileName;
                this.OpenDwg(path);
            }
        }
        /// <summary>
        /// mReadDwg is cleared after the modal dialog returns, so each call from here builds a new
        /// reader for filePath. The canvas is then redrawn to show any changes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OpenDwg(string filePath)
        {
            if (mReadDwg == null || mReadDwg.IsDisposed)
            {
                mReadDwg = new ReadDwg(filePath);
            }
            Helper.ShowDialog2(mReadDwg, this);
            mReadDwg = null;
            sd.Draw();
        }
        /// <summary>
        /// With no argument, the project folder is used. Otherwise element 1 is the prefix and
        /// element 0 the folder name, so {"B1", "/data/"} gives "/data/B1/ShapeWare.wad".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SaveZhuDaYang(string[] path)
        {
            // The library is the project folder's ShapeWare.wad, the *.wad OpenFile reads back.
            string p = mPathString + "/";
            if (path != null)
                p = path[1] + path[0] + "/";

            Helper.SaveFile(PillarOper.ShapeWare.ShapeWareSet, p + "ShapeWare.wad");
        }
    }
}
