/*
 * Shows a 3D view of an entity in a drawing control, with a bottom toolbar that chooses which
 * parts are drawn and the camera view. ShowEntity clears the control, resets the flags, builds a
 * PingFocusEntity3D from the given view, hands it the flag array, scales the view and adds it. The
 * toolbar handlers only change the shared isShow flags or the view index, then ask the control to
 * rebuild and redraw. Each flag button's Tag is the index of the flag it controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grand;
using Snow;

namespace UtilityBeam
{
    /// <summary>
    /// 3维平量图界面
    /// </summary>
    public class PingGarvoriaForm3D : Form
    {
        /// <summary>
        /// Eleven display flags: indices 0-6 are independent toggles, and at most one of 7-10 is
        /// set at a time.
        /// </summary>
        private bool[] isShow;
        /// <summary>
        /// Entity currently shown; replaced on each ShowEntity call.
        /// </summary>
        PingFocusEntity3D pingEntity;

        private IContainer components = null;
        private SnowDraw3D snowDraw3D1;
        private ToolStrip toolStrip1;
        private ToolStripDropDownButton SetView;
        private ToolStripMenuItem itemX;
        private ToolStripMenuItem itemY;
        private ToolStripMenuItem itemZ;
        private ToolStripMenuItem itemFront;
        private ToolStripMenuItem itemSide;
        private ToolStripMenuItem itemTop;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton bShowmx;
        private ToolStripButton bShowMx;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton bShowmz;
        private ToolStripButton bShowMy;
        private ToolStripButton bShowvx;
        private ToolStripButton bShowvy;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton bMxFrom;
        private ToolStripButton bMyFrom;
        private ToolStripButton bMzFrom;
        private ToolStripButton bVyFrom;
        private ToolStripButton bShowmy;
        private ToolStripButton bReset;

        public PingGarvoriaForm3D()
        {
            InitializeComponent();

            isShow = new bool[11];
        }

        internal void ShowEntity(UtilityViewBase SE)
        {
            // A null view leaves the current drawing untouched.
            if (SE == null) return;
            snowDraw3D1.IsSpeedUp = true;
            snowDraw3D1.RemoveAll(F => F != null);
            snowDraw3D1.IsSpeedUp = true;
            // Init runs before the new entity takes the flags, so every newly shown entity starts
            // with flags 0-6 on and 7-10 off.
            Init(); pingEntity = new PingFocusEntity3D(); pingEntity.Rebuild(SE);
            pingEntity.BarFlags = isShow;
            //调整大小
            Point3d size = pingEntity.Origin3;
            // The visible range is twice the largest absolute coordinate of Origin3; e.g. (3, -8,
            // 5) gives 8, so SetShow(16).
            snowDraw3D1.SetShow(Math.Max(Math.Max(Math.Abs(size.X),Math.Abs(size.Z)), Math.Abs(size.Y))  *2);
            snowDraw3D1.AddEntity(pingEntity);
            snowDraw3D1.ShowAll();
        }

        private void Init()
        {
            isShow[0] = isShow[1] = isShow[2] = isShow[3] = isShow[4] = isShow[5] = isShow[6] = true;
            isShow[7] = isShow[8] = isShow[9] = isShow[10] = false;
            this.bShowMx.Image = this.bShowmy.Image = this.bShowmx.Image = this.bShowmz.Image = this.bShowMy.Image = this.bShowvx.Image = this.bShowvy.Image = Properties.Resources.True;
            this.bMxFrom.Image = this.bMyFrom.Image = this.bMzFrom.Image = this.bVyFrom.Image = Properties.Resources.False;
            this.bReset.Image = Properties.Resources.Reset;
        }

        private void ToolBarButtonClick(object sender, EventArgs e)
        {
            ToolStripButton t = (ToolStripButton)sender;
            // The Tag must hold a number from 0 to 10; int.Parse throws on a missing or
            // non-numeric Tag.
            int index = int.Parse(t.Tag.ToString());
            isShow[index] = !isShow[index];
            if (isShow[index])
                t.Image = Properties.Resources.True;
            else
                t.Image = Properties.Resources.Uncheck;
            //刷新
            snowDraw3D1.Created();
            snowDraw3D1.Draw();
        }

        private void toolBarFrmvyz_Click(object sender, EventArgs e)
        {
            ToolStripButton t = (ToolStripButton)sender;
            int index = int.Parse(t.Tag.ToString());
            //互斥
            bool cur = isShow[index];
            isShow[7] = isShow[8] = isShow[9] = isShow[10] = false;
            isShow[index] = cur;
            isShow[index] = !isShow[index];
            //设置状态
            this.bMxFrom.Image = isShow[7] ? Properties.Resources.Excute : Properties.Resources.False;
            this.bMyFrom.Image = isShow[8] ? Properties.Resources.Excute : Properties.Resources.False;
            this.bMzFrom.Image = isShow[9] ? Properties.Resources.Excute : Properties.Resources.False;
            this.bVyFrom.Image = isShow[10] ? Properties.Resources.Excute : Properties.Resources.False;
            //刷新
            snowDraw3D1.Created();
            snowDraw3D1.Draw();
        }

        /// <summary>
        /// 重置按钮
        /// </summary>
        private void tool_Click(object sender, EventArgs e)
        {
            // Restores the default flags and button images without rebuilding the entity.
            Init();
            //刷新
            snowDraw3D1.Created();
            snowDraw3D1.Draw();
        }

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Unmatched item text falls back to the X image and view index 5.
            int index = 5; Image image = Properties.Resources.X;
            switch (e.ClickedItem.Text)
            {
                case "X":
                    image = Properties.Resources.X;
                    index = 5;
                    break;
                case "Y":
                    image = Properties.Resources.Y;
                    index = 6;
                    break;
                case "Z":
                    image = Properties.Resources.Z;
                    // Z maps to 7, while X and Y map to 5 and 6; the index goes straight to View.
                    index = 7;
                    break;
                case "正视图":
                    image = Properties.Resources.doubleZ;
                    index = 8;
                    break;
                case "侧视图":
                    image = Properties.Resources.twoZ;
                    index = 9;
                    break;
                case "俯视图":
                    image = Properties.Resources.twoY;
                    index = 10;
                    break;
            }
            this.SetView.Image = image;
            this.SetView.Text = e.ClickedItem.Text;
            snowDraw3D1.View(index);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The drawing control is disposed on every call, whether or not disposing is true.
            snowDraw3D1.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar. Its Tags 0-10 tie the show buttons to ToolBarButtonClick and the
        /// From buttons to toolBarFrmvyz_Click by flag index. bReset has no Tag and uses
        /// tool_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.snowDraw3D1 = new SnowDraw3D();
            this.toolStrip1 = new ToolStrip();
            this.SetView = new ToolStripDropDownButton();
            this.itemX = new ToolStripMenuItem();
            this.itemY = new ToolStripMenuItem();
            this.itemZ = new ToolStripMenuItem();
            this.itemFront = new ToolStripMenuItem();
            this.itemSide = new ToolStripMenuItem();
            this.itemTop = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.bShowMx = new ToolStripButton();
            this.bShowmy = new ToolStripButton();
            this.bShowmx = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.bShowmz = new ToolStripButton();
            this.bShowMy = new ToolStripButton();
            this.bShowvx = new ToolStripButton();
            this.bShowvy = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.bMxFrom = new ToolStripButton();
            this.bMyFrom = new ToolStripButton();
            this.bMzFrom = new ToolStripButton();
            this.bVyFrom = new ToolStripButton();
            this.bReset = new ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // snowDraw3D1
            // 
            this.snowDraw3D1.Dock = DockStyle.Fill;
            this.snowDraw3D1.IsSpeedUp = false;
            this.snowDraw3D1.Location = new Point(0, 0);
            this.snowDraw3D1.Name = "snowDraw3D1";
            this.snowDraw3D1.Size = new Size(1024, 634);
            this.snowDraw3D1.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.Dock = DockStyle.Bottom;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.SetView,
            this.toolStripSeparator1,
            this.bShowMx,
            this.bShowmy,
            this.bShowmx,
            this.toolStripSeparator2,
            this.bShowmz,
            this.bShowMy,
            this.bShowvx,
            this.bShowvy,
            this.toolStripSeparator3,
            this.bMxFrom,
            this.bMyFrom,
            this.bMzFrom,
            this.bVyFrom,
            this.bReset});
            this.toolStrip1.LayoutStyle = ToolStripLayoutStyle.Flow;
            this.toolStrip1.Location = new Point(0, 587);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(1024, 47);
            this.toolStrip1.Stretch = true;
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // SetView
            // 
            this.SetView.DropDownItems.AddRange(new ToolStripItem[] {
            this.itemX,
            this.itemY,
            this.itemZ,
            this.itemFront,
            this.itemSide,
            this.itemTop});
            this.SetView.Image = Properties.Resources.X;
            this.SetView.ImageTransparentColor = Color.Magenta;
            this.SetView.Name = "SetView";
            this.SetView.Size = new Size(61, 21);
            this.SetView.Text = "X";
            this.SetView.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
            // 
            // itemX
            // 
            this.itemX.Name = "itemX";
            this.itemX.Size = new Size(100, 22);
            this.itemX.Text = "X";
            // 
            // itemY
            // 
            this.itemY.Name = "itemY";
            this.itemY.Size = new Size(100, 22);
            this.itemY.Text = "Y";
            // 
            // itemZ
            // 
            this.itemZ.Name = "itemZ";
            this.itemZ.Size = new Size(100, 22);
            this.itemZ.Text = "Z";
            // 
            // itemFront
            // 
            this.itemFront.Name = "itemFront";
            this.itemFront.Size = new Size(100, 22);
            this.itemFront.Text = "正视图";
            // 
            // itemSide
            // 
            this.itemSide.Name = "itemSide";
            this.itemSide.Size = new Size(100, 22);
            this.itemSide.Text = "侧视图";
            // 
            // itemTop
            // 
            this.itemTop.Name = "itemTop";
            this.itemTop.Size = new Size(100, 22);
            this.itemTop.Text = "俯视图";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 23);
            // 
            // bShowMx
            // 
            this.bShowMx.Image = Properties.Resources.Uncheck;
            this.bShowMx.ImageTransparentColor = Color.Magenta;
            this.bShowMx.Name = "bShowMx";
            this.bShowMx.Size = new Size(52, 21);
            this.bShowMx.Tag = "0";
            this.bShowMx.Text = "Mx";
            this.bShowMx.ToolTipText = "Mx";
            this.bShowMx.Click += new EventHandler(this.ToolBarButtonClick);
            // 
            // bShowmy
            // 
            this.bShowmy.Image = Properties.Resources.Uncheck;
            this.bShowmy.ImageTransparentColor = Color.Magenta;
            this.bShowmy.Name = "bShowmy";
            this.bShowmy.Size = new Size(52, 21);
            this.bShowmy.Tag = "1";
            this.bShowmy.Text = "my";
            this.bShowmy.ToolTipText = "my";
            this.bShowmy.Click += new EventHandler(this.ToolBarButtonClick);
            // 
            // bShowmx
            // 
            this.bShowmx.Image = Properties.Resources.Uncheck;
            this.bShowmx.ImageTransparentColor = Color.Magenta;
            this.bShowmx.Name = "bShowmx";
            this.bShowmx.Size = new Size(52, 21);
            this.bShowmx.Tag = "2";
            this.bShowmx.Text = "mx";
            this.bShowmx.ToolTipText = "mx";
            this.bShowmx.Click += new EventHandler(this.ToolBarButtonClick);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 23);
            // 
            // bShowmz
            // 
            this.bShowmz.Image = Properties.Resources.Uncheck;
            this.bShowmz.ImageTransparentColor = Color.Magenta;
            this.bShowmz.Name = "bShowmz";
            this.bShowmz.Size = new Size(52, 21);
            this.bShowmz.Tag = "3";
            this.bShowmz.Text = "mz";
            this.bShowmz.ToolTipText = "mz";
            this.bShowmz.Click += new EventHandler(this.ToolBarButtonClick);
            // 
            // bShowMy
            // 
            this.bShowMy.Image = Properties.Resources.Uncheck;
            this.bShowMy.ImageTransparentColor = Color.Magenta;
            this.bShowMy.Name = "bShowMy";
            this.bShowMy.Size = new Size(52, 21);
            this.bShowMy.Tag = "4";
            this.bShowMy.Text = "My";
            this.bShowMy.ToolTipText = "My";
            this.bShowMy.Click += new EventHandler(this.ToolBarButtonClick);
            // 
            // bShowvx
            // 
            this.bShowvx.Image = Properties.Resources.Uncheck;
            this.bShowvx.ImageTransparentColor = Color.Magenta;
            this.bShowvx.Name = "bShowvx";
            this.bShowvx.Size = new Size(52, 21);
            this.bShowvx.Tag = "5";
            this.bShowvx.Text = "vx";
            this.bShowvx.ToolTipText = "vx";
            this.bShowvx.Click += new EventHandler(this.ToolBarButtonClick);
            // 
            // bShowvy
            // 
            this.bShowvy.Image = Properties.Resources.Uncheck;
            this.bShowvy.ImageTransparentColor = Color.Magenta;
            this.bShowvy.Name = "bShowvy";
            this.bShowvy.Size = new Size(52, 21);
            this.bShowvy.Tag = "6";
            this.bShowvy.Text = "vy";
            this.bShowvy.ToolTipText = "vy";
            this.bShowvy.Click += new EventHandler(this.ToolBarButtonClick);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 23);
            // 
            // bMxFrom
            // 
            this.bMxFrom.Image = Properties.Resources.False;
            this.bMxFrom.ImageTransparentColor = Color.Magenta;
            this.bMxFrom.Name = "bMxFrom";
            this.bMxFrom.Size = new Size(52, 21);
            this.bMxFrom.Tag = "7";
            this.bMxFrom.Text = "Mx";
            this.bMxFrom.ToolTipText = "Mx";
            this.bMxFrom.Click += new EventHandler(this.toolBarFrmvyz_Click);
            // 
            // bMyFrom
            // 
            this.bMyFrom.Image = Properties.Resources.False;
            this.bMyFrom.ImageTransparentColor = Color.Magenta;
            this.bMyFrom.Name = "bMyFrom";
            this.bMyFrom.Size = new Size(52, 21);
            this.bMyFrom.Tag = "8";
            this.bMyFrom.Text = "My";
            this.bMyFrom.ToolTipText = "My";
            this.bMyFrom.Click += new EventHandler(this.toolBarFrmvyz_Click);
            // 
            // bMzFrom
            // 
            this.bMzFrom.Image = Properties.Resources.False;
            this.bMzFrom.ImageTransparentColor = Color.Magenta;
            this.bMzFrom.Name = "bMzFrom";
            this.bMzFrom.Size = new Size(52, 21);
            this.bMzFrom.Tag = "9";
            this.bMzFrom.Text = "Mz";
            this.bMzFrom.ToolTipText = "Mz";
            this.bMzFrom.Click += new EventHandler(this.toolBarFrmvyz_Click);
            // 
            // bVyFrom
            // 
            this.bVyFrom.Image = Properties.Resources.False;
            this.bVyFrom.ImageTransparentColor = Color.Magenta;
            this.bVyFrom.Name = "bVyFrom";
            this.bVyFrom.Size = new Size(52, 21);
            this.bVyFrom.Tag = "10";
            this.bVyFrom.Text = "Vy";
            this.bVyFrom.ToolTipText = "Vy";
            this.bVyFrom.Click += new EventHandler(this.toolBarFrmvyz_Click);
            // 
            // bReset
            // 
            this.bReset.Image = Properties.Resources.Reset;
            this.bReset.ImageTransparentColor = Color.Magenta;
            this.bReset.Name = "bReset";
            this.bReset.Size = new Size(52, 21);
            this.bReset.Text = "重置";
            this.bReset.ToolTipText = "重置";
            this.bReset.Click += new EventHandler(this.tool_Click);
            // 
            // PingGarvoriaForm3D
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1024, 634);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.snowDraw3D1);
            this.Name = "PingGarvoriaForm3D";
            this.Text = "3维平量图";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
