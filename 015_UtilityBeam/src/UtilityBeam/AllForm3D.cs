/*
 * Shows beams, roof areas and walls from a drawing as one 3D scene, with a list of the beams
 * beside the viewer. Rebuild clears the viewer and sorts the drawing's objects into roof areas,
 * beams and walls. It shifts them all by one offset so the scene is centred on the origin. It then
 * makes one 3D entity per beam and adds walls, beams and one roof-area entity to the viewer. The
 * same drawStatus array is passed to every entity, so the toolbar handlers only flip flags and
 * redraw, with no rebuild. The list box items and focusEntities are filled in the same order, so a
 * list index can be used directly as an index into focusEntities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BeamControls;
using Grand;
using Snow;

namespace UtilityBeam
{
    public class AllForm3D : System.Windows.Forms.Form
    {
        /// <summary>
        /// Display flags shared with the entities. Indices 0–6 are independent toggles driven by
        /// IsShow; indices 7–10 are a group in which at most one is on, driven by ispackages. Only
        /// elements are ever written and the array itself is never replaced, which keeps the
        /// references held by the entities pointing at live state.
        /// </summary>
        bool[] drawStatus = new bool[11];
        /// <summary>
        /// One entry per list box item, in the same order, built by Rebuild.
        /// </summary>
        internal List<BaseFocusEntity3D> focusEntities = new List<BaseFocusEntity3D>();
        internal List<ZhuWall3D> wallEntities = new List<ZhuWall3D>();

        /// <summary>
        /// Index of the entity currently marked IsReady, or -1 when nothing is selected; Rebuild
        /// resets it because the old entities are discarded.
        /// </summary>
        internal int selectedIndex = -1;

        private System.ComponentModel.IContainer components = null;

        private SnowDraw3D snowDraw3D1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem 平面图ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 正视图ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 侧视图ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 东南视图ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 西北视图ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 东北视图ToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripButton toolStripButton6;
        private System.Windows.Forms.ToolStripButton toolStripButton7;
        private System.Windows.Forms.ToolStripButton toolStripButton8;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButton10;
        private System.Windows.Forms.ToolStripButton toolStripButton11;
        private System.Windows.Forms.ToolStripButton toolStripButton12;
        private System.Windows.Forms.ToolStripButton toolStripButton13;
        private TipListBox ListPanel2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton toolStripButton14;

        public AllForm3D()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the whole scene from drawData. The entity lists are replaced with new lists,
        /// not cleared, so any outside code holding the old lists keeps stale contents.
        /// </summary>
        internal void Rebuild(SnowDraw drawData)
        {
            ResetDrawStatus();

            wallEntities = new List<ZhuWall3D>();
            snowDraw3D1.IsSpeedUp = true;
            snowDraw3D1.WorldManip = true;
            selectedIndex = -1;
            // Removes every non-null entity already in the viewer so a second Rebuild does not
            // stack scenes.
            snowDraw3D1.RemoveAll(F => F != null);
            focusEntities = new List<BaseFocusEntity3D>();
            ListPanel2.Items.Clear();

            List<UtilityRooFing> ListArea = new List<UtilityRooFing>();
            List<RooGarvoria> garvoriaData = new List<RooGarvoria>();
            Bound2d bound = Bound2d.Infinity;
            // MaxZ and MinZ are updated only from roof-area vertices; beams and walls do not widen
            // this Z range.
            double MaxZ = double.MinValue, MinZ = double.MaxValue;
            List<ZhuWall> zhu = new List<ZhuWall>();
            drawData.ForEach(F =>
            {
                if (F is UtilityRooFing)
                {
                    UtilityRooFing r = (UtilityRooFing)F;
                    ListArea.Add(r);
                    bound.Merge(r.KongJianMian.GetBounds());

                    List<Point3d> li = r.KongJianMian.GetWorldVertices();
                    MaxZ = Math.Max(li.Max(FF => FF.Z), MaxZ);
                    MinZ = Math.Min(li.Min(FF => FF.Z), MinZ);
                }
                else if (F is RooGarvoria)
                {
                    RooGarvoria r = (RooGarvoria)F;
                    garvoriaData.Add(r);
                    bound.Merge(r.GetBounds());
                }
                else if (F is ZhuWall)
                {
                    zhu.Add((ZhuWall)F);
                }
            });
            // movePt is the negated centre of the merged 2D bounds and of the roof Z range. For
            // example, X1=0, X2=10000 gives 10000+(0-10000)*0.5 = 5000, so x is shifted by -5000;
            // MinZ=3000 and MaxZ=6000 give a z shift of -4500.
            Point3d movePt = new Point3d(-(bound.X2 + (bound.X1 - bound.X2) * 0.5), -(bound.Y2 + (bound.Y1 - bound.Y2) * 0.5), -(MinZ + (MaxZ - MinZ) * 0.5));
            // Z range filled in by each beam's UpdateZRange; it starts at the extreme values so
            // the first beam sets it.
            double[] ZS = new double[] { double.MinValue, double.MaxValue };
            {
                // Beams with a code come first, in SortText order. Beams without one follow,
                // ordered by GetSortKey. List.Sort is not stable, so beams that compare equal may
                // swap places.
                List<RooGarvoria> ls = garvoriaData.Where(F => !string.IsNullOrEmpty(F.BianHao)).ToList();
                if (ls.Count > 1) ls.Sort(delegate (RooGarvoria a, RooGarvoria b) { return Grand.Text.SortText(a.BianHao, b.BianHao); });
                List<RooGarvoria> ls2 = garvoriaData.Where(F => string.IsNullOrEmpty(F.BianHao)).ToList();
                if (ls2.Count > 1) ls2 = ls2.OrderBy(F => F.beamFocus.GetSortKey()).ToList();
                ls.AddRange(ls2);

                foreach (RooGarvoria r in ls)
                {
                    // CreateGarvoria classifies the beam using the roof areas. A type with no case
                    // below leaves b null, and that beam is left out of both the list and the
                    // viewer.
                    IGarvoriaType tyyyppe = r.CreateGarvoria(ListArea);

                    BaseFocusEntity3D b = null;
                    switch (tyyyppe)
                    {
                        case IGarvoriaType.常规梁: case IGarvoriaType.弧形梁:
                            b = new FocusEntity3D(r, movePt, false);
                            break;
                        case IGarvoriaType.水平折梁:
                            b = new PingFocusEntity3D(r, movePt, false);
                            break;
                        case IGarvoriaType.屋面折梁:
                            // Ridge bounds are updated from the beam's rotation matrix before the
                            // roof-beam entity is built from it.
                            r.UpdateRidgeBounds(r.GetRotationMatrix());
                            b = new RooFocusEntity3D(r, movePt);
                            break;
                    }
                    if (b != null)
                    {
                        // Each beam widens the shared ZS as it is added, so ZS covers all beams
                        // only after the loop.
                        b.UpdateZRange(ZS);
                        ListPanel2.Items.Add(new Garvoria3dListBoxItem(b));
                        focusEntities.Add(b);
                        b.BarFlags = drawStatus;
                    }
                }
                // The final range is adjusted by fixed amounts: the first bound is raised by 300
                // and the second lowered by 1000.
                ZS[0] += 300; ZS[1] -= 1000;

                // ToArray gives each entity its own copy of the final range rather than the ZS
                // array itself.
                focusEntities.ForEach(F => F.Extents = ZS.ToArray());

                // minz keeps the lowest roof vertex for CalaFingArea. MinZ is then reused as a
                // height allowance: 0 with no roof areas, 2900 with them. It is subtracted from
                // ZS[1] for walls, so ZS[1]=9000 gives walls an upper value of 6100 when areas
                // exist.
                double minz = MinZ;
                MinZ = 0;
                if (ListArea.Count > 0)
                {
                    List<Area3D> areaList = ListArea.Select(F => new Area3D(F.KongJianMian.GetWorldVertices())).ToList();
                    zhu.ForEach(F => F.CalaFingArea(areaList, minz));
                    MinZ = 2900;
                }
                zhu.ForEach(F => wallEntities.Add(new ZhuWall3D(F, movePt, this.drawStatus, ZS[0], ZS[1] - MinZ)));

                // Walls are added first, then beams, then a single entity holding all roof areas.
                snowDraw3D1.AddEntityS(wallEntities.Select(F => (Entity)F).ToList());

                // The view size is twice the largest of the x extent, y extent and Z range. For
                // example, extents of 20000, 12000 and 8000 give 40000.
                snowDraw3D1.SetShow(Math.Max(Math.Max(Math.Abs(bound.X1 - bound.X2), Math.Abs(ZS[1] - ZS[0])), Math.Abs(bound.Y1 - bound.Y2)) * 2);
                snowDraw3D1.AddEntityS(focusEntities.Select(F => (Entity)F).ToList());
                snowDraw3D1.AddEntity(new UtilityRooFing3D(ListArea, movePt, this.drawStatus));
            }
            snowDraw3D1.ShowAll();
        }

        /// <summary>
        /// Restores the default flags and sets each button image to match its flag: Hidden for
        /// false, Visible for true, and Unchecked for the 7–10 group. toolStripButton5 carries tag
        /// 3 and toolStripButton6 carries tag 4.
        /// </summary>
        private void ResetDrawStatus()
        {
            drawStatus[0] = false;
            drawStatus[1] = true;
            drawStatus[2] = false;
            drawStatus[3] = true;
            drawStatus[4] = true;
            drawStatus[5] = true;
            drawStatus[6] = true;
            drawStatus[7] = false;
            drawStatus[8] = false;
            drawStatus[9] = false;
            drawStatus[10] = false;

            toolStripButton2.Image = UtilityBeam.Properties.Resources.HiddenIcon;
            toolStripButton3.Image = UtilityBeam.Properties.Resources.VisibleIcon;
            toolStripButton4.Image = UtilityBeam.Properties.Resources.HiddenIcon;
            toolStripButton6.Image = UtilityBeam.Properties.Resources.VisibleIcon;
            toolStripButton5.Image = UtilityBeam.Properties.Resources.VisibleIcon;
            toolStripButton7.Image = UtilityBeam.Properties.Resources.VisibleIcon;
            toolStripButton8.Image = UtilityBeam.Properties.Resources.VisibleIcon;
            toolStripButton10.Image = UtilityBeam.Properties.Resources.UncheckedIcon;
            toolStripButton11.Image = UtilityBeam.Properties.Resources.UncheckedIcon;
            toolStripButton12.Image = UtilityBeam.Properties.Resources.UncheckedIcon;
            toolStripButton13.Image = UtilityBeam.Properties.Resources.UncheckedIcon;

            toolStripButton14.Image = UtilityBeam.Properties.Resources.ResetIcon;
        }

        /// <summary>
        /// 设置是否显示
        /// </summary>
        private void IsShow(object sender, EventArgs e)
        {
            // The button Tag holds the drawStatus index (0–6) as text. The same Created(null) then
            // Draw pair follows every flag change in this form.
            ToolStripButton tool = (ToolStripButton)sender;
            int val = int.Parse(tool.Tag.ToString());
            drawStatus[val] = !drawStatus[val];
            tool.Image = drawStatus[val] ? UtilityBeam.Properties.Resources.VisibleIcon : UtilityBeam.Properties.Resources.HiddenIcon;

            snowDraw3D1.Created(null);
            snowDraw3D1.Draw();
        }

        /// <summary>
        /// Makes flags 7–10 act like radio buttons that can also be switched off. The clicked
        /// flag's old value is saved, the group is cleared, and then that flag is inverted.
        /// Example: with 8 on, clicking 10 leaves only 10 on; clicking 8 while it is on leaves all
        /// four off.
        /// </summary>
        private void ispackages(object sender, EventArgs e)
        {
            int val = int.Parse(((ToolStripButton)sender).Tag.ToString());
            bool preValue = drawStatus[val];
            drawStatus[7] = false;
            drawStatus[8] = false;
            drawStatus[9] = false;
            drawStatus[10] = false;
            drawStatus[val] = preValue;

            drawStatus[val] = !drawStatus[val];
            toolStripButton10.Image = drawStatus[7] ? UtilityBeam.Properties.Resources.CheckedIcon : UtilityBeam.Properties.Resources.UncheckedIcon;
            toolStripButton11.Image = drawStatus[8] ? UtilityBeam.Properties.Resources.CheckedIcon : UtilityBeam.Properties.Resources.UncheckedIcon;
            toolStripButton12.Image = drawStatus[9] ? UtilityBeam.Properties.Resources.CheckedIcon : UtilityBeam.Properties.Resources.UncheckedIcon;
            toolStripButton13.Image = drawStatus[10] ? UtilityBeam.Properties.Resources.CheckedIcon : UtilityBeam.Properties.Resources.UncheckedIcon;
            snowDraw3D1.Created(null);
            snowDraw3D1.Draw();
        }

        /// <summary>
        /// Maps the menu item text to a view number and icon. Text with no case, such as 东北视图,
        /// keeps view 5 and the default icon.
        /// </summary>
        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            int needView = 5;
            System.Drawing.Image val = UtilityBeam.Properties.Resources.DefaultViewIcon;
            switch (e.ClickedItem.Text)
            {
                case "平面图": val = UtilityBeam.Properties.Resources.PlanViewIcon; needView = 6; break;
                case "正视图": val = UtilityBeam.Properties.Resources.FrontViewIcon; needView = 7; break;
                case "侧视图": val = UtilityBeam.Properties.Resources.SideViewIcon; needView = 8; break;
                case "东南视图": val = UtilityBeam.Properties.Resources.SouthEastViewIcon; needView = 9; break;
                case "西北视图": val = UtilityBeam.Properties.Resources.NorthWestViewIcon; needView = 10; break;
            }
            toolStripDropDownButton1.Image = val;
            toolStripDropDownButton1.Text = e.ClickedItem.Text;
            snowDraw3D1.View(needView);
        }

        private void toolStripButton14_Click(object sender, EventArgs e)
        {
            ResetDrawStatus();
            snowDraw3D1.Created(null);
            snowDraw3D1.Draw();
        }

        private void ListPanel2_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // ListBox.IndexFromPoint returns -1 when the point is not on an item.
                int index = ListPanel2.IndexFromPoint(e.Location);
                if (index != -1)
                {
                    BaseFocusEntity3D b = focusEntities[index];
                    // When the beam's editor holds a split beam, a new FocusEntity3D built from
                    // it, with a zero offset and the flag true, replaces b for the rest of the
                    // handler.
                    if (b.Owner.editor != null && b.Owner.editor.SplitBeam != null)
                    {
                        b = new FocusEntity3D((RooGarvoria)b.Owner.editor.SplitBeam, default(Point3d), true);
                    }
                    IGarvoriaType type = b.BeamType;
                    // Edit entities are prepared for the beam type before the matching edit window
                    // is loaded.
                    b.Owner.GetEditEntitys(type);
                    switch (b.BeamType)
                    {
                        case IGarvoriaType.水平折梁:
                            // Each edit window is a shared instance in VerClass, created again
                            // only when missing or disposed, and registered through
                            // SnowAttribute.Command before the beam is loaded. 弧形梁 has no case
                            // here, so double-clicking one opens no window.
                            if (VerClass.FlatBeamForm3DWindow == null || VerClass.FlatBeamForm3DWindow.IsDisposed) VerClass.FlatBeamForm3DWindow = new PingGarvoriaForm3D();
                            SnowAttribute.Command("CommandForm", VerClass.FlatBeamForm3DWindow);
                            VerClass.FlatBeamForm3DWindow.ShowEntity(b.Owner);
                            break;
                        case IGarvoriaType.屋面折梁:
                            if (VerClass.RoofBeamForm3DWindow == null || VerClass.RoofBeamForm3DWindow.IsDisposed) VerClass.RoofBeamForm3DWindow = new RooGarvoriaForm3D();
                            SnowAttribute.Command("CommandForm", VerClass.RoofBeamForm3DWindow);
                            VerClass.RoofBeamForm3DWindow.LoadModel(b.Owner);
                            break;
                        case IGarvoriaType.常规梁:
                            if (VerClass.BeamForm3DWindow == null || VerClass.BeamForm3DWindow.IsDisposed) VerClass.BeamForm3DWindow = new GarvoriaForm3D();
                            SnowAttribute.Command("CommandForm", VerClass.BeamForm3DWindow);
                            VerClass.BeamForm3DWindow.ShowUtilityView(b.Owner, null);
                            break;
                    }
                }
            }
        }

        private void ListPanel2_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                int newIndex = ListPanel2.IndexFromPoint(e.Location);
                // Nothing is redrawn when the same item is clicked again. Clicking empty space
                // (index -1) clears the old highlight and selects nothing.
                if (selectedIndex != newIndex)
                {
                    if (selectedIndex != -1)
                    {
                        BaseFocusEntity3D b = focusEntities[selectedIndex];
                        b.IsReady = false;
                    }
                    selectedIndex = newIndex;
                    if (selectedIndex != -1) focusEntities[selectedIndex].IsReady = true;
                    snowDraw3D1.Created(null);
                    snowDraw3D1.Draw();
                }
            }
        }

        private void AllForm3D_FormClosed(object sender, FormClosedEventArgs e)
        {
            snowDraw3D1.Dispose();
        }

        /// <summary>
        /// The designer container is disposed only when disposing is true; the 3D viewer is
        /// disposed in either case, and also in the FormClosed handler.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            snowDraw3D1.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list box sits in the fixed left panel, 192 wide, and the viewer and bottom toolbar
        /// fill the right panel. Each toggle button's Tag is the drawStatus index its handler
        /// parses; the reset button has no Tag.
        /// </summary>
        private void InitializeComponent()
        {
            this.snowDraw3D1 = new Snow.SnowDraw3D();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.平面图ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.正视图ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.侧视图ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.东南视图ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.西北视图ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.东北视图ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.ListPanel2 = new BeamControls.TipListBox();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton10 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton11 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton12 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton13 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton14 = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // snowDraw3D1
            // 
            this.snowDraw3D1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.snowDraw3D1.IsSpeedUp = false;
            this.snowDraw3D1.Location = new System.Drawing.Point(0, 0);
            this.snowDraw3D1.Name = "snowDraw3D1";
            this.snowDraw3D1.Size = new System.Drawing.Size(986, 669);
            this.snowDraw3D1.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.AccessibleName = "视图工具栏";
            this.toolStrip1.AccessibleRole = System.Windows.Forms.AccessibleRole.ButtonDropDown;
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.CanOverflow = false;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip1.Location = new System.Drawing.Point(623, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(986, 23);
            this.toolStrip1.Stretch = true;
            this.toolStrip1.TabIndex = 1;
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.平面图ToolStripMenuItem,
            this.正视图ToolStripMenuItem,
            this.侧视图ToolStripMenuItem,
            this.东南视图ToolStripMenuItem,
            this.西北视图ToolStripMenuItem,
            this.东北视图ToolStripMenuItem});
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(45, 21);
            this.toolStripDropDownButton1.Text = "视图";
            this.toolStripDropDownButton1.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
            // 
            // 平面图ToolStripMenuItem
            // 
            this.平面图ToolStripMenuItem.Name = "平面图ToolStripMenuItem";
            this.平面图ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.平面图ToolStripMenuItem.Text = "平面图";
            // 
            // 正视图ToolStripMenuItem
            // 
            this.正视图ToolStripMenuItem.Name = "正视图ToolStripMenuItem";
            this.正视图ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.正视图ToolStripMenuItem.Text = "正视图";
            // 
            // 侧视图ToolStripMenuItem
            // 
            this.侧视图ToolStripMenuItem.Name = "侧视图ToolStripMenuItem";
            this.侧视图ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.侧视图ToolStripMenuItem.Text = "侧视图";
            // 
            // 东南视图ToolStripMenuItem
            // 
            this.东南视图ToolStripMenuItem.Name = "东南视图ToolStripMenuItem";
            this.东南视图ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.东南视图ToolStripMenuItem.Text = "东南视图";
            // 
            // 西北视图ToolStripMenuItem
            // 
            this.西北视图ToolStripMenuItem.Name = "西北视图ToolStripMenuItem";
            this.西北视图ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.西北视图ToolStripMenuItem.Text = "西北视图";
            // 
            // 东北视图ToolStripMenuItem
            // 
            this.东北视图ToolStripMenuItem.Name = "东北视图ToolStripMenuItem";
            this.东北视图ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.东北视图ToolStripMenuItem.Text = "东北视图";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 23);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.ListPanel2);
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip2);
            this.splitContainer1.Panel2.Controls.Add(this.snowDraw3D1);
            this.splitContainer1.Size = new System.Drawing.Size(1182, 669);
            this.splitContainer1.SplitterDistance = 192;
            this.splitContainer1.TabIndex = 0;
            // 
            // ListPanel2
            // 
            this.ListPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListPanel2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ListPanel2.FormattingEnabled = true;
            this.ListPanel2.ItemHeight = 22;
            this.ListPanel2.Location = new System.Drawing.Point(0, 0);
            this.ListPanel2.Name = "ListPanel2";
            this.ListPanel2.Size = new System.Drawing.Size(192, 669);
            this.ListPanel2.TabIndex = 2;
            this.ListPanel2.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ListPanel2_MouseClick);
            this.ListPanel2.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ListPanel2_MouseDoubleClick);
            // 
            // toolStrip2
            // 
            this.toolStrip2.AutoSize = false;
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButton1,
            this.toolStripButton2,
            this.toolStripButton3,
            this.toolStripButton4,
            this.toolStripButton5,
            this.toolStripButton6,
            this.toolStripButton7,
            this.toolStripButton8,
            this.toolStripSeparator3,
            this.toolStripButton10,
            this.toolStripButton11,
            this.toolStripButton12,
            this.toolStripButton13,
            this.toolStripButton14});
            this.toolStrip2.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip2.Location = new System.Drawing.Point(0, 646);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(986, 23);
            this.toolStrip2.Stretch = true;
            this.toolStrip2.TabIndex = 1;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Image = UtilityBeam.Properties.Resources.HiddenIcon;
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(52, 21);
            this.toolStripButton2.Tag = "0";
            this.toolStripButton2.Text = "图层0";
            this.toolStripButton2.ToolTipText = "显示/隐藏图层0";
            this.toolStripButton2.Click += new System.EventHandler(this.IsShow);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.Image = UtilityBeam.Properties.Resources.VisibleIcon;
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(52, 21);
            this.toolStripButton3.Tag = "1";
            this.toolStripButton3.Text = "图层1";
            this.toolStripButton3.ToolTipText = "显示/隐藏图层1";
            this.toolStripButton3.Click += new System.EventHandler(this.IsShow);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.Image = UtilityBeam.Properties.Resources.HiddenIcon;
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(52, 21);
            this.toolStripButton4.Tag = "2";
            this.toolStripButton4.Text = "图层2";
            this.toolStripButton4.ToolTipText = "显示/隐藏图层2";
            this.toolStripButton4.Click += new System.EventHandler(this.IsShow);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.AutoToolTip = false;
            this.toolStripButton5.Image = UtilityBeam.Properties.Resources.HiddenIcon;
            this.toolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(52, 21);
            this.toolStripButton5.Tag = "3";
            this.toolStripButton5.Text = "图层3";
            this.toolStripButton5.ToolTipText = "显示/隐藏图层3";
            this.toolStripButton5.Click += new System.EventHandler(this.IsShow);
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.AutoToolTip = false;
            this.toolStripButton6.Image = UtilityBeam.Properties.Resources.HiddenIcon;
            this.toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new System.Drawing.Size(52, 21);
            this.toolStripButton6.Tag = "4";
            this.toolStripButton6.Text = "图层4";
            this.toolStripButton6.ToolTipText = "显示/隐藏图层4";
            this.toolStripButton6.Click += new System.EventHandler(this.IsShow);
            // 
            // toolStripButton7
            // 
            this.toolStripButton7.AutoToolTip = false;
            this.toolStripButton7.Image = UtilityBeam.Properties.Resources.HiddenIcon;
            this.toolStripButton7.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton7.Name = "toolStripButton7";
            this.toolStripButton7.Size = new System.Drawing.Size(52, 21);
            this.toolStripButton7.Tag = "5";
            this.toolStripButton7.Text = "图层5";
            this.toolStripButton7.ToolTipText = "显示/隐藏图层5";
            this.toolStripButton7.Click += new System.EventHandler(this.IsShow);
            // 
            // toolStripButton8
            // 
            this.toolStripButton8.Image = UtilityBeam.Properties.Resources.HiddenIcon;
            this.toolStripButton8.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton8.Name = "toolStripButton8";
            this.toolStripButton8.Size = new System.Drawing.Size(52, 21);
            this.toolStripButton8.Tag = "6";
            this.toolStripButton8.Text = "图层6";
            this.toolStripButton8.ToolTipText = "显示/隐藏图层6";
            this.toolStripButton8.Click += new System.EventHandler(this.IsShow);
            // 
            // toolStripButton10
            // 
            this.toolStripButton10.Image = UtilityBeam.Properties.Resources.UncheckedIcon;
            this.toolStripButton10.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton10.Name = "toolStripButton10";
            this.toolStripButton10.Size = new System.Drawing.Size(52, 21);
            this.toolStripButton10.Tag = "7";
            this.toolStripButton10.Text = "选项1";
            this.toolStripButton10.ToolTipText = "切换选项1";
            this.toolStripButton10.Click += new System.EventHandler(this.ispackages);
            // 
            // toolStripButton11
            // 
            this.toolStripButton11.Image = UtilityBeam.Properties.Resources.UncheckedIcon;
            this.toolStripButton11.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton11.Name = "toolStripButton11";
            this.toolStripButton11.Size = new System.Drawing.Size(52, 21);
            this.toolStripButton11.Tag = "8";
            this.toolStripButton11.Text = "选项2";
            this.toolStripButton11.ToolTipText = "切换选项2";
            this.toolStripButton11.Click += new System.EventHandler(this.ispackages);
            // 
            // toolStripButton12
            // 
            this.toolStripButton12.Image = UtilityBeam.Properties.Resources.UncheckedIcon;
            this.toolStripButton12.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton12.Name = "toolStripButton12";
            this.toolStripButton12.Size = new System.Drawing.Size(52, 21);
            this.toolStripButton12.Tag = "9";
            this.toolStripButton12.Text = "选项3";
            this.toolStripButton12.ToolTipText = "切换选项3";
            this.toolStripButton12.Click += new System.EventHandler(this.ispackages);
            // 
            // toolStripButton13
            // 
            this.toolStripButton13.Image = UtilityBeam.Properties.Resources.UncheckedIcon;
            this.toolStripButton13.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton13.Name = "toolStripButton13";
            this.toolStripButton13.Size = new System.Drawing.Size(52, 21);
            this.toolStripButton13.Tag = "10";
            this.toolStripButton13.Text = "选项4";
            this.toolStripButton13.ToolTipText = "切换选项4";
            this.toolStripButton13.Click += new System.EventHandler(this.ispackages);
            // 
            // toolStripButton14
            // 
            this.toolStripButton14.Image = UtilityBeam.Properties.Resources.ResetIcon;
            this.toolStripButton14.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton14.Name = "toolStripButton14";
            this.toolStripButton14.Size = new System.Drawing.Size(52, 21);
            this.toolStripButton14.Text = "重置";
            this.toolStripButton14.ToolTipText = "恢复默认显示";
            this.toolStripButton14.Click += new System.EventHandler(this.toolStripButton14_Click);
            // 
            // AllForm3D
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1182, 669);
            this.Controls.Add(this.splitContainer1);
            this.Name = "AllForm3D";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "三维视图";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AllForm3D_FormClosed);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
