/*
 * Shows a beam view as a 3D model in a SnowDraw3D control, with a bottom tool strip for choosing
 * the camera view and showing or hiding parts. ShowUtilityView must run first: it clears the
 * scene, builds a FocusEntity3D from the view and from any GangJinFuShi entities in a 2D drawing,
 * resets the 16 display flags and passes them to the entity as BarFlags. Each part button stores
 * its flag index in its Tag. A click changes that flag, then calls Created(null) and Draw() so the
 * view rebuilds and redraws with the new flags.
 */
using Snow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Grand;
using Etable;

namespace UtilityBeam
{
    public class GarvoriaForm3D : Form
    {
        internal static bool initialized;
        /// <summary>
        /// Holds 16 display flags, indexed by the buttons' Tag values. Flags 0–6 and 13–15 switch
        /// on and off independently. Flags 7–12 form a group in which ExclusiveButton_Click leaves
        /// at most one flag on.
        /// </summary>
        private bool[] displayFlags;

        /// <summary>
        /// Stays null until ShowUtilityView builds the entity for a view.
        /// </summary>
        private FocusEntity3D focusEntity;
        private IContainer components;

        private SnowDraw3D drawView;
        private ToolStrip toolStrip;

        private ToolStripDropDownButton viewDropDownButton;

        private ToolStripMenuItem leftViewMenuItem;
        private ToolStripMenuItem rightViewMenuItem;
        private ToolStripMenuItem frontViewMenuItem;
        private ToolStripMenuItem backViewMenuItem;
        private ToolStripMenuItem topViewMenuItem;
        private ToolStripMenuItem isometricViewMenuItem;
        private ToolStripSeparator separator1;

        private ToolStripButton couplingButton;
        private ToolStripButton tankButton;
        private ToolStripSeparator separator2;
        private ToolStripButton translucentButton;
        private ToolStripButton soapPieceButton;
        private ToolStripButton liftingLugButton;
        private ToolStripButton supportRibButton;
        private ToolStripButton rainRingButton;
        private ToolStripButton groundingLugButton;

        private ToolStripSeparator separator3;
        private ToolStripButton sightWindowButton;
        private ToolStripButton inletButton;
        private ToolStripButton outletButton;
        private ToolStripButton leftBaseRibButton;
        private ToolStripButton rightBaseRibButton;
        private ToolStripButton leftLocatorSeatButton;
        private ToolStripButton rightLocatorSeatButton;
        private ToolStripButton centerLineButton;
        private ToolStripButton resetButton;
        static GarvoriaForm3D()
        {
            initialized = true;
        }

        public GarvoriaForm3D()
        {
            InitializeComponent();
            // Every flag starts false. They only take their default pattern when ShowUtilityView
            // or the reset button calls ResetDisplayState.
            this.displayFlags = new bool[16];
            this.focusEntity = null;
            this.components = null;
        }

        /// <summary>
        /// A null view returns at once and leaves the current scene unchanged. A null sourceDraw
        /// gives the entity an empty GangJinFuShi list. The flags are reset before they are handed
        /// to the entity, so each new view opens with the default parts shown.
        /// </summary>
        internal void ShowUtilityView(UtilityViewBase view, Snow.SnowDraw sourceDraw)
        {
            if (view == null)
            {
                return;
            }
            this.drawView.RemoveAll((Entity F) => F != null);
            this.drawView.IsSpeedUp = true;
            List<GangJinFuShi> ListFuShi = new List<GangJinFuShi>();
            if (sourceDraw != null) sourceDraw.ForEach((Entity F) => { if (F is GangJinFuShi) ListFuShi.Add((GangJinFuShi)F); });

            this.focusEntity = new FocusEntity3D();
            this.focusEntity.Owner = view;
            this.focusEntity.ApplyView(view, ListFuShi);
            this.ResetDisplayState();
            this.focusEntity.BarFlags = this.displayFlags;

            Point3d origin = this.focusEntity.Origin2;
            // Sets the shown extent to twice the largest absolute coordinate of Origin2. For
            // example, an origin of (1200, -300, 4500) gives 4500 × 2 = 9000.
            this.drawView.SetShow(Math.Max(Math.Max(Math.Abs(origin.X), Math.Abs(origin.Z)), Math.Abs(origin.Y)) * 2.0);
            this.drawView.AddEntity(this.focusEntity);

            this.drawView.ShowAll();
            // Code 9 is the same code the drop-down sends for 右视图.
            this.drawView.View(9);

            // Hiding these four buttons for other beam types does not change their flags. Flags 6
            // and 13 stay at their reset value of true.
            bool isRoofBeam = VerClass.IsRoofBeamType(view.BeamType);
            this.leftBaseRibButton.Visible = isRoofBeam;
            this.rightBaseRibButton.Visible = isRoofBeam;
            this.leftLocatorSeatButton.Visible = isRoofBeam;
            this.rightLocatorSeatButton.Visible = isRoofBeam;
        }

        /// <summary>
        /// Sets the default flag pattern and gives each button the image the click handlers use for
        /// that state: the "on" image for toggle buttons and the "off" image for the group 7–12.
        /// This method does not redraw, so callers must redraw after it.
        /// </summary>
        private void ResetDisplayState()
        {
            this.displayFlags[0] = true;
            this.displayFlags[1] = true;
            this.displayFlags[2] = true;
            this.displayFlags[3] = true;
            this.displayFlags[4] = true;
            this.displayFlags[5] = true;
            this.displayFlags[6] = true;
            this.displayFlags[7] = false;
            this.displayFlags[8] = false;
            this.displayFlags[9] = false;
            this.displayFlags[10] = false;
            this.displayFlags[11] = false;
            this.displayFlags[12] = false;
            this.displayFlags[13] = true;
            this.displayFlags[14] = true;
            this.displayFlags[15] = true;

            this.tankButton.Image = Properties.Resources.u4B4fawXkXu;
            this.centerLineButton.Image = Properties.Resources.u4B4fawXkXu;
            this.couplingButton.Image = Properties.Resources.u4B4fawXkXu;
            this.liftingLugButton.Image = Properties.Resources.u4B4fawXkXu;
            this.supportRibButton.Image = Properties.Resources.u4B4fawXkXu;
            this.rainRingButton.Image = Properties.Resources.u4B4fawXkXu;
            this.groundingLugButton.Image = Properties.Resources.u4B4fawXkXu;

            this.translucentButton.Image = Properties.Resources.wXA4fPoXpmj;
            this.sightWindowButton.Image = Properties.Resources.wXA4fPoXpmj;
            this.inletButton.Image = Properties.Resources.wXA4fPoXpmj;
            this.outletButton.Image = Properties.Resources.wXA4fPoXpmj;
            this.leftLocatorSeatButton.Image = Properties.Resources.wXA4fPoXpmj;
            this.rightLocatorSeatButton.Image = Properties.Resources.wXA4fPoXpmj;

            this.soapPieceButton.Image = Properties.Resources.u4B4fawXkXu;
            this.leftBaseRibButton.Image = Properties.Resources.u4B4fawXkXu;
            this.rightBaseRibButton.Image = Properties.Resources.u4B4fawXkXu;
            this.resetButton.Image = Properties.Resources.dRL4Kf5Edoq;
        }

        /// <summary>
        /// The sender's Tag must hold an integer from 0 to 15, or the parse or the array index
        /// throws. The reset button has no Tag and is wired to ResetButton_Click instead.
        /// </summary>
        private void ToggleButton_Click(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;
            int index = int.Parse(button.Tag.ToString());
            this.displayFlags[index] = !this.displayFlags[index];
            button.Image = this.displayFlags[index] ? Properties.Resources.u4B4fawXkXu : Properties.Resources.fJT4fySwtAq;

            this.drawView.Created(null);
            this.drawView.Draw();
        }

        /// <summary>
        /// Turns the clicked flag in the group 7–12 on or off and clears every other flag in the
        /// group, then refreshes all six group images.
        /// </summary>
        private void ExclusiveButton_Click(object sender, EventArgs e)
        {
            int index = int.Parse(((ToolStripButton)sender).Tag.ToString());
            bool wasOn = this.displayFlags[index];
            this.displayFlags[7] = false;
            this.displayFlags[8] = false;
            this.displayFlags[9] = false;
            this.displayFlags[10] = false;
            this.displayFlags[11] = false;
            this.displayFlags[12] = false;
            // Puts back the clicked flag's old state after the group is cleared, so the next line
            // flips that state. Without it, a second click could never turn the flag off. Trace
            // with 9 on: clicking 9 gives wasOn = true, then flips to false, so all flags are off.
            // Clicking 8 instead gives wasOn = false, clears 9, then flips 8 on.
            this.displayFlags[index] = wasOn;

            this.displayFlags[index] = !this.displayFlags[index];
            this.translucentButton.Image = this.displayFlags[7] ? Properties.Resources.WMh4fOIFDKm : Properties.Resources.wXA4fPoXpmj;
            this.sightWindowButton.Image = this.displayFlags[8] ? Properties.Resources.WMh4fOIFDKm : Properties.Resources.wXA4fPoXpmj;
            this.inletButton.Image = this.displayFlags[9] ? Properties.Resources.WMh4fOIFDKm : Properties.Resources.wXA4fPoXpmj;
            this.outletButton.Image = this.displayFlags[10] ? Properties.Resources.WMh4fOIFDKm : Properties.Resources.wXA4fPoXpmj;
            this.leftLocatorSeatButton.Image = this.displayFlags[11] ? Properties.Resources.WMh4fOIFDKm : Properties.Resources.wXA4fPoXpmj;
            this.rightLocatorSeatButton.Image = this.displayFlags[12] ? Properties.Resources.WMh4fOIFDKm : Properties.Resources.wXA4fPoXpmj;

            this.drawView.Created(null);
            this.drawView.Draw();
        }

        /// <summary>
        /// Maps the clicked item's text to a view code and an icon. Any text not listed here, such
        /// as 轴测图, keeps the default code 5 and the default icon.
        /// </summary>
        private void ViewDropDown_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            int index = 5;

            Image image = Properties.Resources.klG4fqSL5QT;
            switch (e.ClickedItem.Text)
            {
                case "前视图":
                    image = Properties.Resources.Qxi4fM7KGg4;
                    index = 6;
                    break;

                case "左视图":
                    image = Properties.Resources.sUM4ft75yVO;
                    index = 7;
                    break;

                case "俯视图":
                    image = Properties.Resources.YWY4fLc31dB;
                    index = 8;
                    break;

                case "右视图":
                    image = Properties.Resources.Xpy4fHlwWlF;
                    index = 9;
                    break;

                case "后视图":
                    image = Properties.Resources.hok4fUoYOhv;
                    index = 10;
                    break;
            }
            // The drop-down shows the chosen item's icon and text, so the current view stays
            // visible on the button.
            this.viewDropDownButton.Image = image;
            this.viewDropDownButton.Text = e.ClickedItem.Text;

            this.drawView.View(index);
        }

        /// <summary>
        /// Restores the flags and button images, then redraws. The camera view chosen in the
        /// drop-down is left as it is.
        /// </summary>
        private void ResetButton_Click(object sender, EventArgs e)
        {
            this.ResetDisplayState();
            this.drawView.Created(null);
            this.drawView.Draw();
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing && this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each part button's Tag string links it to a flag index. Tags 7–12 go to
        /// ExclusiveButton_Click and the other tagged buttons go to ToggleButton_Click. Toggle
        /// buttons start with the "off" image, which matches the all-false flags, until
        /// ResetDisplayState runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.drawView = new SnowDraw3D();
            this.toolStrip = new ToolStrip();
            this.viewDropDownButton = new ToolStripDropDownButton();
            this.leftViewMenuItem = new ToolStripMenuItem();
            this.rightViewMenuItem = new ToolStripMenuItem();
            this.frontViewMenuItem = new ToolStripMenuItem();
            this.backViewMenuItem = new ToolStripMenuItem();
            this.topViewMenuItem = new ToolStripMenuItem();
            this.isometricViewMenuItem = new ToolStripMenuItem();
            this.separator1 = new ToolStripSeparator();
            this.tankButton = new ToolStripButton();
            this.centerLineButton = new ToolStripButton();
            this.couplingButton = new ToolStripButton();
            this.soapPieceButton = new ToolStripButton();
            this.separator2 = new ToolStripSeparator();
            this.liftingLugButton = new ToolStripButton();
            this.supportRibButton = new ToolStripButton();
            this.rainRingButton = new ToolStripButton();
            this.groundingLugButton = new ToolStripButton();
            this.leftBaseRibButton = new ToolStripButton();
            this.rightBaseRibButton = new ToolStripButton();
            this.separator3 = new ToolStripSeparator();
            this.translucentButton = new ToolStripButton();
            this.sightWindowButton = new ToolStripButton();
            this.inletButton = new ToolStripButton();
            this.outletButton = new ToolStripButton();
            this.leftLocatorSeatButton = new ToolStripButton();
            this.rightLocatorSeatButton = new ToolStripButton();
            this.resetButton = new ToolStripButton();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            this.drawView.Dock = DockStyle.Fill;
            this.drawView.IsSpeedUp = false;
            this.drawView.Location = new Point(0, 0);
            this.drawView.Name = "y78olWYRiP";
            this.drawView.Size = new Size(1024, 634);
            this.drawView.TabIndex = 0;
            this.toolStrip.AutoSize = false;
            this.toolStrip.Dock = DockStyle.Bottom;
            this.toolStrip.Items.AddRange(new ToolStripItem[]
            {
                this.viewDropDownButton,
                this.separator1,
                this.tankButton,
                this.centerLineButton,
                this.couplingButton,
                this.soapPieceButton,
                this.separator2,
                this.liftingLugButton,
                this.supportRibButton,
                this.rainRingButton,
                this.groundingLugButton,
                this.leftBaseRibButton,
                this.rightBaseRibButton,
                this.separator3,
                this.translucentButton,
                this.sightWindowButton,
                this.inletButton,
                this.outletButton,
                this.leftLocatorSeatButton,
                this.rightLocatorSeatButton,
                this.resetButton
            });
            this.toolStrip.LayoutStyle = ToolStripLayoutStyle.Flow;
            this.toolStrip.Location = new Point(0, 587);
            this.toolStrip.Name = "V3ZojBdYjn";
            this.toolStrip.Size = new Size(1024, 47);
            this.toolStrip.Stretch = true;
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip1";
            this.viewDropDownButton.DropDownItems.AddRange(new ToolStripItem[]
            {
                this.leftViewMenuItem,
                this.rightViewMenuItem,
                this.frontViewMenuItem,
                this.backViewMenuItem,
                this.topViewMenuItem,
                this.isometricViewMenuItem
            });
            this.viewDropDownButton.Image = Properties.Resources.klG4fqSL5QT;
            this.viewDropDownButton.ImageTransparentColor = Color.Magenta;
            this.viewDropDownButton.Name = "DCPIHxveKb";
            this.viewDropDownButton.Size = new Size(61, 21);
            this.viewDropDownButton.Text = "选择视图";
            this.viewDropDownButton.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.ViewDropDown_ItemClicked);
            this.leftViewMenuItem.Name = "fWMfeurnnU";
            this.leftViewMenuItem.Size = new Size(100, 22);
            this.leftViewMenuItem.Text = "左视图";
            this.rightViewMenuItem.Name = "qBfffVAZsP";
            this.rightViewMenuItem.Size = new Size(100, 22);
            this.rightViewMenuItem.Text = "右视图";
            this.frontViewMenuItem.Name = "KwJff7KCLy";
            this.frontViewMenuItem.Size = new Size(100, 22);
            this.frontViewMenuItem.Text = "前视图";
            this.backViewMenuItem.Name = "szXffiVUg6";
            this.backViewMenuItem.Size = new Size(100, 22);
            this.backViewMenuItem.Text = "后视图";
            this.topViewMenuItem.Name = "D5bffdiK9R";
            this.topViewMenuItem.Size = new Size(100, 22);
            this.topViewMenuItem.Text = "俯视图";
            this.isometricViewMenuItem.Name = "IZ8ffocX9q";
            this.isometricViewMenuItem.Size = new Size(100, 22);
            this.isometricViewMenuItem.Text = "轴测图";
            this.separator1.Name = "KoQVeJjXVQ";
            this.separator1.Size = new Size(6, 23);
            this.tankButton.Image = Properties.Resources.fJT4fySwtAq;
            this.tankButton.ImageTransparentColor = Color.Magenta;
            this.tankButton.Name = "QA7ei0eBid";
            this.tankButton.Size = new Size(52, 21);
            this.tankButton.Tag = "0";
            this.tankButton.Text = "罐体";
            this.tankButton.ToolTipText = "显示或隐藏罐体";
            this.tankButton.Click += new EventHandler(this.ToggleButton_Click);
            this.centerLineButton.Image = Properties.Resources.fJT4fySwtAq;
            this.centerLineButton.ImageTransparentColor = Color.Magenta;
            this.centerLineButton.Name = "qGyeOdbvEV";
            this.centerLineButton.Size = new Size(52, 21);
            this.centerLineButton.Tag = "15";
            this.centerLineButton.Text = "中心线";
            this.centerLineButton.ToolTipText = "显示或隐藏中心线";
            this.centerLineButton.Click += new EventHandler(this.ToggleButton_Click);
            this.couplingButton.Image = Properties.Resources.fJT4fySwtAq;
            this.couplingButton.ImageTransparentColor = Color.Magenta;
            this.couplingButton.Name = "VkOeDTnxKq";
            this.couplingButton.Size = new Size(52, 21);
            this.couplingButton.Tag = "1";
            this.couplingButton.Text = "管箍";
            this.couplingButton.ToolTipText = "显示或隐藏管箍";
            this.couplingButton.Click += new EventHandler(this.ToggleButton_Click);
            this.soapPieceButton.Image = Properties.Resources.fJT4fySwtAq;
            this.soapPieceButton.ImageTransparentColor = Color.Magenta;
            this.soapPieceButton.Name = "mi8eEM1423";
            this.soapPieceButton.Size = new Size(52, 21);
            this.soapPieceButton.Tag = "14";
            this.soapPieceButton.Text = "肥皂片";
            this.soapPieceButton.ToolTipText = "显示或隐藏肥皂片";
            this.soapPieceButton.Click += new EventHandler(this.ToggleButton_Click);
            this.separator2.Name = "kIteYjdYuV";
            this.separator2.Size = new Size(6, 23);
            this.liftingLugButton.Image = Properties.Resources.fJT4fySwtAq;
            this.liftingLugButton.ImageTransparentColor = Color.Magenta;
            this.liftingLugButton.Name = "ucJeOidYCk";
            this.liftingLugButton.Size = new Size(52, 21);
            this.liftingLugButton.Tag = "2";
            this.liftingLugButton.Text = "被吊臂";
            this.liftingLugButton.ToolTipText = "显示或隐藏被吊臂";
            this.liftingLugButton.Click += new EventHandler(this.ToggleButton_Click);
            this.supportRibButton.Image = Properties.Resources.fJT4fySwtAq;
            this.supportRibButton.ImageTransparentColor = Color.Magenta;
            this.supportRibButton.Name = "7yKeL7ptKC";
            this.supportRibButton.Size = new Size(52, 21);
            this.supportRibButton.Tag = "3";
            this.supportRibButton.Text = "支座肋板";
            this.supportRibButton.ToolTipText = "显示或隐藏支座肋板";
            this.supportRibButton.Click += new EventHandler(this.ToggleButton_Click);
            this.rainRingButton.Image = Properties.Resources.fJT4fySwtAq;
            this.rainRingButton.ImageTransparentColor = Color.Magenta;
            this.rainRingButton.Name = "Xjfegkgljd";
            this.rainRingButton.Size = new Size(52, 21);
            this.rainRingButton.Tag = "4";
            this.rainRingButton.Text = "防雨圈";
            this.rainRingButton.ToolTipText = "显示或隐藏防雨圈";
            this.rainRingButton.Click += new EventHandler(this.ToggleButton_Click);
            this.groundingLugButton.Image = Properties.Resources.fJT4fySwtAq;
            this.groundingLugButton.ImageTransparentColor = Color.Magenta;
            this.groundingLugButton.Name = "7rSetFarGC";
            this.groundingLugButton.Size = new Size(52, 21);
            this.groundingLugButton.Tag = "5";
            this.groundingLugButton.Text = "接地耳";
            this.groundingLugButton.ToolTipText = "显示或隐藏接地耳";
            this.groundingLugButton.Click += new EventHandler(this.ToggleButton_Click);
            this.leftBaseRibButton.Image = Properties.Resources.fJT4fySwtAq;
            this.leftBaseRibButton.ImageTransparentColor = Color.Magenta;
            this.leftBaseRibButton.Name = "pMDeM9eafa";
            this.leftBaseRibButton.Size = new Size(64, 21);
            this.leftBaseRibButton.Tag = "6";
            this.leftBaseRibButton.Text = "左底座肋板";
            this.leftBaseRibButton.ToolTipText = "显示或隐藏左底座肋板";
            this.leftBaseRibButton.Click += new EventHandler(this.ToggleButton_Click);
            this.rightBaseRibButton.Image = Properties.Resources.fJT4fySwtAq;
            this.rightBaseRibButton.ImageTransparentColor = Color.Magenta;
            this.rightBaseRibButton.Name = "Gpzeg5bS6z";
            this.rightBaseRibButton.Size = new Size(64, 21);
            this.rightBaseRibButton.Tag = "13";
            this.rightBaseRibButton.Text = "右底座肋板";
            this.rightBaseRibButton.ToolTipText = "显示或隐藏右底座肋板";
            this.rightBaseRibButton.Click += new EventHandler(this.ToggleButton_Click);
            this.separator3.Name = "ZYfenQA6oq";
            this.separator3.Size = new Size(6, 23);
            this.translucentButton.Image = Properties.Resources.wXA4fPoXpmj;
            this.translucentButton.ImageTransparentColor = Color.Magenta;
            this.translucentButton.Name = "BjregTWuE5";
            this.translucentButton.Size = new Size(52, 21);
            this.translucentButton.Tag = "7";
            this.translucentButton.Text = "半透明";
            this.translucentButton.ToolTipText = "显示或隐藏半透明";
            this.translucentButton.Click += new EventHandler(this.ExclusiveButton_Click);
            this.sightWindowButton.Image = Properties.Resources.wXA4fPoXpmj;
            this.sightWindowButton.ImageTransparentColor = Color.Magenta;
            this.sightWindowButton.Name = "NgTeh6CKgZ";
            this.sightWindowButton.Size = new Size(52, 21);
            this.sightWindowButton.Tag = "8";
            this.sightWindowButton.Text = "管镜开窗";
            this.sightWindowButton.ToolTipText = "显示或隐藏管镜开窗";
            this.sightWindowButton.Click += new EventHandler(this.ExclusiveButton_Click);
            this.inletButton.Image = Properties.Resources.wXA4fPoXpmj;
            this.inletButton.ImageTransparentColor = Color.Magenta;
            this.inletButton.Name = "YuBeJFilUU";
            this.inletButton.Size = new Size(52, 21);
            this.inletButton.Tag = "9";
            this.inletButton.Text = "进气口";
            this.inletButton.ToolTipText = "显示或隐藏进气口";
            this.inletButton.Click += new EventHandler(this.ExclusiveButton_Click);
            this.outletButton.Image = Properties.Resources.wXA4fPoXpmj;
            this.outletButton.ImageTransparentColor = Color.Magenta;
            this.outletButton.Name = "KqReAJvBiT";
            this.outletButton.Size = new Size(52, 21);
            this.outletButton.Tag = "10";
            this.outletButton.Text = "排气口";
            this.outletButton.ToolTipText = "显示或隐藏排气口";
            this.outletButton.Click += new EventHandler(this.ExclusiveButton_Click);
            this.leftLocatorSeatButton.Image = Properties.Resources.wXA4fPoXpmj;
            this.leftLocatorSeatButton.ImageTransparentColor = Color.Magenta;
            this.leftLocatorSeatButton.Name = "1c4Cv90m3K";
            this.leftLocatorSeatButton.Size = new Size(64, 21);
            this.leftLocatorSeatButton.Tag = "11";
            this.leftLocatorSeatButton.Text = "左定位杆座";
            this.leftLocatorSeatButton.ToolTipText = "显示或隐藏左定位杆座";
            this.leftLocatorSeatButton.Click += new EventHandler(this.ExclusiveButton_Click);
            this.rightLocatorSeatButton.Image = Properties.Resources.wXA4fPoXpmj;
            this.rightLocatorSeatButton.ImageTransparentColor = Color.Magenta;
            this.rightLocatorSeatButton.Name = "UiI0i4e8Th";
            this.rightLocatorSeatButton.Size = new Size(64, 21);
            this.rightLocatorSeatButton.Tag = "12";
            this.rightLocatorSeatButton.Text = "右定位杆座";
            this.rightLocatorSeatButton.ToolTipText = "显示或隐藏右定位杆座";
            this.rightLocatorSeatButton.Click += new EventHandler(this.ExclusiveButton_Click);
            this.resetButton.Image = Properties.Resources.dRL4Kf5Edoq;
            this.resetButton.ImageTransparentColor = Color.Magenta;
            this.resetButton.Name = "kuDehgpkSY";
            this.resetButton.Size = new Size(52, 21);
            this.resetButton.Text = "重置";
            this.resetButton.ToolTipText = "重置视图";
            this.resetButton.Click += new EventHandler(this.ResetButton_Click);
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1024, 634);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.drawView);
            this.Name = "AYaemLVSZV";
            this.Text = "示范GD1型常压液化气球三维造型";
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
