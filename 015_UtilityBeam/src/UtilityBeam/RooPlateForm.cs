/*
 * Shows plate entities (RooPlate and related types) in a 3D preview window with a bottom toolbar
 * for view direction, layer toggles and region toggles. LoadPlates turns the incoming entities
 * into 3D display objects and builds their combined bounding box. It then shifts everything so the
 * box centre sits at the origin and hands the objects, plus the largest box extent, to draw3D. The
 * nine-entry showFlags array is handed to the bar display objects, and the toolbar handlers flip
 * entries in it and then redraw. Both LoadPlates and the clear button reset the flags first.
 */
using Snow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grand;
using UtilityBeam.Properties;
namespace UtilityBeam
{
    public class RooPlateForm : Form
    {
        /// <summary>
        /// Nine display flags: indices 0–4 are independent layer toggles, and indices 5–8 are
        /// region toggles of which the handlers keep at most one on.
        /// </summary>
        private bool[] showFlags;
        private IContainer components;
        private SnowDraw3D draw3D;
        private ToolStripDropDownButton viewDropDownButton;
        private ToolStripMenuItem topViewMenuItem;
        private ToolStripMenuItem frontViewMenuItem;
        private ToolStripMenuItem backViewMenuItem;
        private ToolStripMenuItem leftViewMenuItem;
        private ToolStripMenuItem rightViewMenuItem;
        private ToolStripMenuItem perspectiveViewMenuItem;
        private ToolStripSeparator separator1;
        private ToolStripButton structureLineButton;
        private ToolStripButton gangJinButton;
        private ToolStripSeparator separator2;
        private ToolStripButton shearWallButton;
        private ToolStripSeparator separator3;
        private ToolStripButton steelPlateWallButton;
        private ToolStripSeparator separator4;
        private ToolStrip toolStrip;
        private ToolStripButton beamButton;
        private ToolStripSeparator separator5;
        private ToolStripButton subPlateOverlapButton;
        private ToolStripButton supportOverlapButton;
        private ToolStripButton crossPlateButton;
        private ToolStripButton throughBarButton;
        private ToolStripButton clearButton;
        public RooPlateForm()
        {
            // InitializeComponent runs before showFlags exists, so every flag starts false,
            // matching the Off icons the designer code assigns; true values appear only after
            // ResetDisplay.
            InitializeComponent();
            showFlags = new bool[9];
        }
        /// <summary>
        /// A null array returns before ResetDisplay and RemoveAll, so the previous load stays on
        /// screen; b set loads plate outlines from each RooPlateArea but skips its bar layers.
        /// </summary>
        internal void LoadPlates(Entity[] a, bool b)
        {
            if (a == null) return;
            ResetDisplay();
            // The predicate matches every non-null entity, clearing the previous load before the
            // new objects are added.
            draw3D.RemoveAll((F) => F != null);
            draw3D.IsSpeedUp = true;
            // Bounds laid out as [minX, maxX, minY, maxY, minZ, maxZ], started inverted so the
            // first expansion replaces both ends of each pair.
            double[] c = new double[] { double.MaxValue, double.MinValue, double.MaxValue, double.MinValue, double.MaxValue, double.MinValue };
            int d = a.Length;
            List<RooPlate3D> e = new List<RooPlate3D>();
            // One slot for each RooPlateGangJin counted up front; h is the next free slot and
            // advances as each bar is wrapped.
            RooPlateGangJin3D[] f = new RooPlateGangJin3D[a.Count(F => F is RooPlateGangJin)];
            List<RooPlateGangJinArea3D> g = new List<RooPlateGangJinArea3D>();
            int h = 0;
            for (int n = 0; n < d; n++)
            {
                if (a[n] is RooPlate)
                {
                    RooPlate p = (RooPlate)a[n];
                    p.ExpandBounds(c);
                    e.Add(new RooPlate3D(p));
                }
                else if (a[n] is RooPlateGangJinArea)
                {
                    RooPlateGangJinArea s = (RooPlateGangJinArea)a[n].Copy();
                    s.GetBounds(c);
                    g.Add(new RooPlateGangJinArea3D(s, showFlags));
                }
                else if (a[n] is RooPlateArea)
                {
                    RooPlateArea area = (RooPlateArea)a[n];
                    // Areas without 3D outlines are skipped entirely: they add no bounds, no
                    // plates and no bar layers.
                    if (area.Areas3D == null || area.Areas3D.Length == 0)
                    {
                        continue;
                    }
                    area.ExtendBounds(c);
                    // Each outline becomes its own plate, with area.BanHou cast to int, so a value
                    // of 120.7 passes as 120.
                    e.AddRange(area.Areas3D.Select(F => new RooPlate3D(F, (int)area.BanHou)).ToList());
                    // Bounds and outlines are already recorded at this point, so b only suppresses
                    // the bar layers below.
                    if (b)
                    {
                        continue;
                    }
                    // The four bar layers get indices 0–3 in the order MianX, MianY, DiX, DiY; a
                    // layer that is null or has no lines adds nothing.
                    if (area.MianXBar != null && area.MianXBar.GetLineCount() > 0)
                    {
                        g.Add(new RooPlateGangJinArea3D(area.MianXBar, 0, showFlags));
                    }
                    if (area.MianYBar != null && area.MianYBar.GetLineCount() > 0)
                    {
                        g.Add(new RooPlateGangJinArea3D(area.MianYBar, 1, showFlags));
                    }
                    if (area.DiXBar != null && area.DiXBar.GetLineCount() > 0)
                    {
                        g.Add(new RooPlateGangJinArea3D(area.DiXBar, 2, showFlags));
                    }
                    if (area.DiYBar != null && area.DiYBar.GetLineCount() > 0)
                    {
                        g.Add(new RooPlateGangJinArea3D(area.DiYBar, 3, showFlags));
                    }
                }
                else if (a[n] is RooPlateGangJin)
                {
                    RooPlateGangJin bs = (RooPlateGangJin)a[n];
                    bs.ExpandBounds(c);
                    // The lines are copied one by one into the display object, and currentIndex is
                    // taken from the bar's layout index.
                    f[h] = new RooPlateGangJin3D(bs.Lines.Select(F => F.Copy()).ToArray(), bs.startHook, bs.endHook, showFlags);
                    f[h].currentIndex = bs.GetLayoutIndex();
                    h++;
                }
            }
            // Largest extent over the three axes; for x 0..10, y 0..4 and z −1..1 this is 10.
            double i = Math.Max(Math.Max(Math.Abs(c[1] - c[0]), Math.Abs(c[3] - c[2])), Math.Abs(c[5] - c[4]));
            Point3d j = new Point3d();
            // Each component is the negated centre, −(min+max)/2; for x 0..10, −(10 + (0−10)·0.5)
            // = −5.
            j.X = -(c[1] + (c[0] - c[1]) * 0.5);
            j.Y = -(c[3] + (c[2] - c[3]) * 0.5);
            j.Z = -(c[5] + (c[4] - c[5]) * 0.5);
            Matrax3d k = Matrax3d.CreateTranslated(new Vector3d(j.X, j.Y, j.Z));
            // The same translation is applied to all three groups so their relative positions
            // survive centring.
            foreach (RooPlate3D @do in e)
                @do.Transform(k);
            foreach (RooPlateGangJin3D es in f)
                es.Transform(k);
            foreach (RooPlateGangJinArea3D fs in g)
                fs.Transform(k);
            RooPlateGangJinArea3D[] l = g.ToArray();
            // When no plates were produced, the first bar is drawn with end markers and the first
            // bar area with its first segment shown.
            if (e.Count == 0)
            {
                if (f.Length != 0)
                    f[0].drawEndMarkers = true;
                if (l.Length != 0)
                    l[0].ShowFirstSegment = true;
            }
            // The extent is passed before entities are added; entities go in as bar areas, then
            // plates, then bars, and ShowAll runs last.
            draw3D.SetShow(i);
            if (l.Length != 0)
                draw3D.AddEntityS(l);
            if (e.Count > 0)
                draw3D.AddEntityS(e.ToArray());
            if (f.Length != 0)
                draw3D.AddEntityS(f);
            draw3D.ShowAll();
        }
        /// <summary>
        /// Maps the clicked layer button's Name to flag 0–4, inverts only that flag and swaps its
        /// icon, then Created(null) and Draw redraw the scene.
        /// </summary>
        private void LayerButton_Click(object a, EventArgs b)
        {
            int c = 0;
            ToolStripButton d = (ToolStripButton)a;
            switch (d.Name)
            {
                case "structureLineButton":
                    c = 0;
                    break;
                case "gangJinButton":
                    c = 1;
                    break;
                case "shearWallButton":
                    c = 2;
                    break;
                case "steelPlateWallButton":
                    c = 3;
                    break;
                case "beamButton":
                    c = 4;
                    break;
            }
            showFlags[c] = !showFlags[c];
            d.Image = showFlags[c] ? global::UtilityBeam.Properties.Resources.LayerOnIcon : global::UtilityBeam.Properties.Resources.LayerOffIcon;
            draw3D.Created(null);
            draw3D.Draw();
        }
        /// <summary>
        /// Restores the load-time state: all five layers on, all four regions off, with icons
        /// matching each flag.
        /// </summary>
        private void ResetDisplay()
        {
            showFlags[0] = true;
            showFlags[1] = true;
            showFlags[2] = true;
            showFlags[3] = true;
            showFlags[4] = true;
            showFlags[5] = false;
            showFlags[6] = false;
            showFlags[7] = false;
            showFlags[8] = false;

            structureLineButton.Image = global::UtilityBeam.Properties.Resources.LayerOnIcon;
            gangJinButton.Image = global::UtilityBeam.Properties.Resources.LayerOnIcon;
            shearWallButton.Image = global::UtilityBeam.Properties.Resources.LayerOnIcon;
            steelPlateWallButton.Image = global::UtilityBeam.Properties.Resources.LayerOnIcon;
            beamButton.Image = global::UtilityBeam.Properties.Resources.LayerOnIcon;
            subPlateOverlapButton.Image = global::UtilityBeam.Properties.Resources.RegionOffIcon;
            supportOverlapButton.Image = global::UtilityBeam.Properties.Resources.RegionOffIcon;
            crossPlateButton.Image = global::UtilityBeam.Properties.Resources.RegionOffIcon;
            throughBarButton.Image = global::UtilityBeam.Properties.Resources.RegionOffIcon;
            clearButton.Image = global::UtilityBeam.Properties.Resources.ClearIcon;
        }
        /// <summary>
        /// Region toggles behave like an optional radio group: clicking one switches off the other
        /// three and inverts the clicked one.
        /// </summary>
        private void RegionButton_Click(object a, EventArgs b)
        {
            int c = 0;
            ToolStripButton d = (ToolStripButton)a;
            bool e;
            switch (d.Name)
            {
                case "subPlateOverlapButton":
                    c = 5;
                    break;
                case "supportOverlapButton":
                    c = 6;
                    break;
                case "crossPlateButton":
                    c = 7;
                    break;
                case "throughBarButton":
                    c = 8;
                    break;
            }
            // The clicked flag's state is saved before clearing 5–8 and then restored and
            // inverted; with 6 on, clicking 7 leaves only 7 on, and clicking 7 again leaves none
            // on.
            e = showFlags[c];
            showFlags[5] = false;
            showFlags[6] = false;
            showFlags[7] = false;
            showFlags[8] = false;
            showFlags[c] = e;
            showFlags[c] = !showFlags[c];

            subPlateOverlapButton.Image = showFlags[5] ? global::UtilityBeam.Properties.Resources.RegionOnIcon : global::UtilityBeam.Properties.Resources.RegionOffIcon;
            supportOverlapButton.Image = showFlags[6] ? global::UtilityBeam.Properties.Resources.RegionOnIcon : global::UtilityBeam.Properties.Resources.RegionOffIcon;
            crossPlateButton.Image = showFlags[7] ? global::UtilityBeam.Properties.Resources.RegionOnIcon : global::UtilityBeam.Properties.Resources.RegionOffIcon;
            throughBarButton.Image = showFlags[8] ? global::UtilityBeam.Properties.Resources.RegionOnIcon : global::UtilityBeam.Properties.Resources.RegionOffIcon;
            draw3D.Created(null);
            draw3D.Draw();
        }
        /// <summary>
        /// Picks an icon and view code from the clicked item's text; any text without a case,
        /// including the perspective item, keeps the default code 5 and the perspective icon.
        /// </summary>
        private void ViewDropDown_ItemClicked(object a, ToolStripItemClickedEventArgs b)
        {
            int c = 5;
            Image d = global::UtilityBeam.Properties.Resources.PerspectiveViewIcon;
            switch (b.ClickedItem.Text)
            {
                case "俯视":
                    d = global::UtilityBeam.Properties.Resources.TopViewIcon;
                    c = 6;
                    break;
                case "正面":
                    d = global::UtilityBeam.Properties.Resources.FrontViewIcon;
                    c = 7;
                    break;
                case "背面":
                    d = global::UtilityBeam.Properties.Resources.BackViewIcon;
                    c = 8;
                    break;
                case "左面":
                    d = global::UtilityBeam.Properties.Resources.LeftViewIcon;
                    c = 9;
                    break;
                case "右面":
                    d = global::UtilityBeam.Properties.Resources.RightViewIcon;
                    c = 10;
                    break;
            }
            viewDropDownButton.Image = d;
            // The drop-down button shows the chosen item's text and icon in place of its original
            // label.
            viewDropDownButton.Text = b.ClickedItem.Text;
            draw3D.View(c);
        }
        /// <summary>
        /// Resets flags and icons and redraws the entities already loaded, without reloading or
        /// removing them.
        /// </summary>
        private void ClearButton_Click(object a, EventArgs b)
        {
            ResetDisplay();
            draw3D.Created(null);
            draw3D.Draw();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the fill-docked draw3D and the bottom flow-layout toolbar; layer buttons go to
        /// LayerButton_Click, region buttons to RegionButton_Click, and drop-down item clicks to
        /// ViewDropDown_ItemClicked.
        /// </summary>
        private void InitializeComponent()
        {
            this.draw3D = new Snow.SnowDraw3D();
            this.viewDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.topViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.frontViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.leftViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rightViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.perspectiveViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.structureLineButton = new System.Windows.Forms.ToolStripButton();
            this.gangJinButton = new System.Windows.Forms.ToolStripButton();
            this.separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.shearWallButton = new System.Windows.Forms.ToolStripButton();
            this.separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.steelPlateWallButton = new System.Windows.Forms.ToolStripButton();
            this.separator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.beamButton = new System.Windows.Forms.ToolStripButton();
            this.separator5 = new System.Windows.Forms.ToolStripSeparator();
            this.subPlateOverlapButton = new System.Windows.Forms.ToolStripButton();
            this.supportOverlapButton = new System.Windows.Forms.ToolStripButton();
            this.crossPlateButton = new System.Windows.Forms.ToolStripButton();
            this.throughBarButton = new System.Windows.Forms.ToolStripButton();
            this.clearButton = new System.Windows.Forms.ToolStripButton();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            //
            // draw3D
            //
            this.draw3D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.draw3D.IsSpeedUp = false;
            this.draw3D.Location = new System.Drawing.Point(0, 0);
            this.draw3D.Name = "draw3D";
            this.draw3D.Size = new System.Drawing.Size(968, 649);
            this.draw3D.TabIndex = 1;
            //
            // viewDropDownButton
            //
            this.viewDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.topViewMenuItem,
            this.frontViewMenuItem,
            this.backViewMenuItem,
            this.leftViewMenuItem,
            this.rightViewMenuItem,
            this.perspectiveViewMenuItem});
            this.viewDropDownButton.Image = global::UtilityBeam.Properties.Resources.PerspectiveViewIcon;
            this.viewDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.viewDropDownButton.Name = "viewDropDownButton";
            this.viewDropDownButton.Size = new System.Drawing.Size(61, 21);
            this.viewDropDownButton.Text = "视图";
            this.viewDropDownButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ViewDropDown_ItemClicked);
            //
            // topViewMenuItem
            //
            this.topViewMenuItem.Name = "topViewMenuItem";
            this.topViewMenuItem.Size = new System.Drawing.Size(100, 22);
            this.topViewMenuItem.Text = "俯视";
            this.topViewMenuItem.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ViewDropDown_ItemClicked);
            //
            // frontViewMenuItem
            //
            this.frontViewMenuItem.Name = "frontViewMenuItem";
            this.frontViewMenuItem.Size = new System.Drawing.Size(100, 22);
            this.frontViewMenuItem.Text = "正面";
            //
            // backViewMenuItem
            //
            this.backViewMenuItem.Name = "backViewMenuItem";
            this.backViewMenuItem.Size = new System.Drawing.Size(100, 22);
            this.backViewMenuItem.Text = "背面";
            //
            // leftViewMenuItem
            //
            this.leftViewMenuItem.Name = "leftViewMenuItem";
            this.leftViewMenuItem.Size = new System.Drawing.Size(100, 22);
            this.leftViewMenuItem.Text = "左面";
            //
            // rightViewMenuItem
            //
            this.rightViewMenuItem.Name = "rightViewMenuItem";
            this.rightViewMenuItem.Size = new System.Drawing.Size(100, 22);
            this.rightViewMenuItem.Text = "右面";
            //
            // perspectiveViewMenuItem
            //
            this.perspectiveViewMenuItem.Name = "perspectiveViewMenuItem";
            this.perspectiveViewMenuItem.Size = new System.Drawing.Size(100, 22);
            this.perspectiveViewMenuItem.Text = "透视";
            //
            // separator1
            //
            this.separator1.Name = "separator1";
            this.separator1.Size = new System.Drawing.Size(6, 23);
            //
            // structureLineButton
            //
            this.structureLineButton.Image = global::UtilityBeam.Properties.Resources.LayerOffIcon;
            this.structureLineButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.structureLineButton.Name = "structureLineButton";
            this.structureLineButton.Size = new System.Drawing.Size(72, 21);
            this.structureLineButton.Text = "结构线";
            this.structureLineButton.ToolTipText = "显示板块结构线";
            this.structureLineButton.Click += new System.EventHandler(this.LayerButton_Click);
            //
            // gangJinButton
            //
            this.gangJinButton.Image = global::UtilityBeam.Properties.Resources.LayerOffIcon;
            this.gangJinButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.gangJinButton.Name = "gangJinButton";
            this.gangJinButton.Size = new System.Drawing.Size(71, 21);
            this.gangJinButton.Text = "钢筋";
            this.gangJinButton.ToolTipText = "显示板块钢筋";
            this.gangJinButton.Click += new System.EventHandler(this.LayerButton_Click);
            //
            // separator2
            //
            this.separator2.Name = "separator2";
            this.separator2.Size = new System.Drawing.Size(6, 23);
            //
            // shearWallButton
            //
            this.shearWallButton.Image = global::UtilityBeam.Properties.Resources.LayerOffIcon;
            this.shearWallButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.shearWallButton.Name = "shearWallButton";
            this.shearWallButton.Size = new System.Drawing.Size(72, 21);
            this.shearWallButton.Text = "剪力墙";
            this.shearWallButton.ToolTipText = "显示剪力墙";
            this.shearWallButton.Click += new System.EventHandler(this.LayerButton_Click);
            //
            // separator3
            //
            this.separator3.Name = "separator3";
            this.separator3.Size = new System.Drawing.Size(6, 23);
            //
            // steelPlateWallButton
            //
            this.steelPlateWallButton.Image = global::UtilityBeam.Properties.Resources.LayerOffIcon;
            this.steelPlateWallButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.steelPlateWallButton.Name = "steelPlateWallButton";
            this.steelPlateWallButton.Size = new System.Drawing.Size(71, 21);
            this.steelPlateWallButton.Text = "钢板墙";
            this.steelPlateWallButton.ToolTipText = "显示钢板墙";
            this.steelPlateWallButton.Click += new System.EventHandler(this.LayerButton_Click);
            //
            // separator4
            //
            this.separator4.Name = "separator4";
            this.separator4.Size = new System.Drawing.Size(6, 23);
            //
            // toolStrip
            //
            this.toolStrip.AutoSize = false;
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewDropDownButton,
            this.separator1,
            this.beamButton,
            this.structureLineButton,
            this.gangJinButton,
            this.separator2,
            this.shearWallButton,
            this.separator3,
            this.steelPlateWallButton,
            this.separator4,
            this.separator5,
            this.subPlateOverlapButton,
            this.supportOverlapButton,
            this.crossPlateButton,
            this.throughBarButton,
            this.clearButton});
            this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip.Location = new System.Drawing.Point(0, 595);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(968, 54);
            this.toolStrip.Stretch = true;
            this.toolStrip.TabIndex = 3;
            this.toolStrip.Text = "toolStrip1";
            //
            // beamButton
            //
            this.beamButton.Image = global::UtilityBeam.Properties.Resources.LayerOffIcon;
            this.beamButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.beamButton.Name = "beamButton";
            this.beamButton.Size = new System.Drawing.Size(52, 21);
            this.beamButton.Tag = "";
            this.beamButton.Text = "梁";
            this.beamButton.ToolTipText = "显示梁";
            this.beamButton.Click += new System.EventHandler(this.LayerButton_Click);
            //
            // separator5
            //
            this.separator5.Name = "separator5";
            this.separator5.Size = new System.Drawing.Size(6, 23);
            //
            // subPlateOverlapButton
            //
            this.subPlateOverlapButton.Image = global::UtilityBeam.Properties.Resources.RegionOffIcon;
            this.subPlateOverlapButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.subPlateOverlapButton.Name = "subPlateOverlapButton";
            this.subPlateOverlapButton.Size = new System.Drawing.Size(72, 21);
            this.subPlateOverlapButton.Tag = "";
            this.subPlateOverlapButton.Text = "子板重筋";
            this.subPlateOverlapButton.ToolTipText = "显示子板被贯通筋展开区域";
            this.subPlateOverlapButton.Click += new System.EventHandler(this.RegionButton_Click);
            //
            // supportOverlapButton
            //
            this.supportOverlapButton.Image = global::UtilityBeam.Properties.Resources.RegionOffIcon;
            this.supportOverlapButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.supportOverlapButton.Name = "supportOverlapButton";
            this.supportOverlapButton.Size = new System.Drawing.Size(71, 21);
            this.supportOverlapButton.Tag = "";
            this.supportOverlapButton.Text = "支座重筋";
            this.supportOverlapButton.ToolTipText = "显示支座重叠区域";
            this.supportOverlapButton.Click += new System.EventHandler(this.RegionButton_Click);
            //
            // crossPlateButton
            //
            this.crossPlateButton.Image = global::UtilityBeam.Properties.Resources.RegionOffIcon;
            this.crossPlateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.crossPlateButton.Name = "crossPlateButton";
            this.crossPlateButton.Size = new System.Drawing.Size(72, 21);
            this.crossPlateButton.Tag = "";
            this.crossPlateButton.Text = "跨界钢筋";
            this.crossPlateButton.ToolTipText = "显示跨界板块钢筋";
            this.crossPlateButton.Click += new System.EventHandler(this.RegionButton_Click);
            //
            // throughBarButton
            //
            this.throughBarButton.Image = global::UtilityBeam.Properties.Resources.RegionOffIcon;
            this.throughBarButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.throughBarButton.Name = "throughBarButton";
            this.throughBarButton.Size = new System.Drawing.Size(71, 21);
            this.throughBarButton.Tag = "";
            this.throughBarButton.Text = "贯通筋";
            this.throughBarButton.ToolTipText = "显示贯通筋";
            this.throughBarButton.Click += new System.EventHandler(this.RegionButton_Click);
            //
            // clearButton
            //
            this.clearButton.Image = global::UtilityBeam.Properties.Resources.ClearIcon;
            this.clearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(52, 21);
            this.clearButton.Text = "清空";
            this.clearButton.ToolTipText = "清空显示内容";
            this.clearButton.Click += new System.EventHandler(this.ClearButton_Click);
            //
            // RooPlateForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(968, 649);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.draw3D);
            this.Name = "RooPlateForm";
            this.Text = "garverex-预览";
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
