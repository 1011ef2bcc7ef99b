/*
 * A window that shows one entity as a 3D model in a SnowDraw3D control, with a bottom toolbar of
 * preset view buttons and up to four visibility toggles. LoadEntity resets the toggles, empties
 * the scene, and builds a 3D model chosen by the entity's runtime type, handing it the shows
 * array. Each toggle button flips one entry of that same array and redraws the scene.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Snow;

namespace ZhuangGouJian
{
    public class Entity3d:Form
    {//增加了地铁盖挖建双层支护结构的辅助设计界面
        /// <summary>
        /// One flag per toggle button, index 0 to 3 for Show1Btn to Show4Btn; true means that part
        /// is shown.
        /// </summary>
        bool[] shows = {true, true, true, true };//显示控制
        internal void LoadEntity(Entity e)//分初始化
        {
            // The model built below receives this new array, and ShowChange later flips entries in
            // it.
            shows = new bool[4] { true, true, true, true };
            Show1Btn.Image = Properties.Resources.ToolBitmap03();
            Show2Btn.Image = Properties.Resources.ToolBitmap03();
            Show3Btn.Image = Properties.Resources.ToolBitmap03();
            Show4Btn.Image = Properties.Resources.ToolBitmap03();
            // The predicate matches every non-null entity, so the scene is emptied before the new
            // model is added.
            snowDraw1.RemoveAll(E => E != null);
            // Any entity that is not an ObservatoryEntity takes the else branch and is treated as
            // a DoublePileEntity.
            if (e is ObservatoryEntity)//监测
            {
                snowDraw1.AddEntity(new Observatory3D(e as ObservatoryEntity, shows));
                // Only three toggles apply here, so the fourth button is hidden; the else branch
                // makes it visible again when the form is reused.
                Show4Btn.Visible = false;
                Show1Btn.Text = "桩顶";
                Show2Btn.Text = "腰梁";
                Show3Btn.Text = "立柱";
            }
            else
            {
                snowDraw1.AddEntity(new DoublePile3D(e as DoublePileEntity, shows));
                Show4Btn.Visible = true;
                Show1Btn.Text = "导墙";
                Show2Btn.Text = "钢筋网";
                Show3Btn.Text = "立柱";
            }
            // Fits and shows the whole model, then applies preset 9, the same view as SJBtn.
            snowDraw1.AutoAdapt();
            snowDraw1.ShowAll();
            snowDraw1.View(9);
        }
        #region 界面初始化
        System.ComponentModel.IContainer components = null;//设计器控件
        private ToolStrip toolStrip1;
        private ToolStripButton ZDBtn;
        private ToolStripButton Tbtn;
        private ToolStripButton QJBtn;
        private ToolStripButton CjiaoBtn;
        private ToolStripButton SJBtn;
        private ToolStripButton LTBtn;
        private ToolStripButton Show1Btn;
        private ToolStripButton Show2Btn;
        private ToolStripButton Show3Btn;
        private SnowDraw3D snowDraw1;
        private ToolStripButton Show4Btn;
        //构造函数
        public Entity3d()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which sets IsSpeedUp to false.
            snowDraw1.IsSpeedUp = true;
        }
        //设计器生成代码
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Entity3d));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.ZDBtn = new System.Windows.Forms.ToolStripButton();
            this.Tbtn = new System.Windows.Forms.ToolStripButton();
            this.QJBtn = new System.Windows.Forms.ToolStripButton();
            this.CjiaoBtn = new System.Windows.Forms.ToolStripButton();
            this.SJBtn = new System.Windows.Forms.ToolStripButton();
            this.LTBtn = new System.Windows.Forms.ToolStripButton();
            this.Show1Btn = new System.Windows.Forms.ToolStripButton();
            this.Show2Btn = new System.Windows.Forms.ToolStripButton();
            this.Show3Btn = new System.Windows.Forms.ToolStripButton();
            this.snowDraw1 = new Snow.SnowDraw3D();
            this.Show4Btn = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ZDBtn,
            this.Tbtn,
            this.QJBtn,
            this.CjiaoBtn,
            this.SJBtn,
            this.LTBtn,
            this.Show1Btn,
            this.Show2Btn,
            this.Show3Btn,
            this.Show4Btn});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip1.Location = new System.Drawing.Point(0, 403);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(800, 47);
            this.toolStrip1.Stretch = true;
            this.toolStrip1.TabIndex = 6;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // ZDBtn
            // 
            this.ZDBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ZDBtn.Name = "ZDBtn";
            this.ZDBtn.Size = new System.Drawing.Size(36, 21);
            this.ZDBtn.Text = "正顶";
            this.ZDBtn.Click += new System.EventHandler(this.ZDBtn_Click);
            // 
            // Tbtn
            // 
            this.Tbtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Tbtn.Name = "Tbtn";
            this.Tbtn.Size = new System.Drawing.Size(36, 21);
            this.Tbtn.Text = "T图";
            this.Tbtn.Click += new System.EventHandler(this.Tbtn_Click);
            // 
            // QJBtn
            // 
            this.QJBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.QJBtn.Name = "QJBtn";
            this.QJBtn.Size = new System.Drawing.Size(36, 21);
            this.QJBtn.Text = "切九";
            this.QJBtn.Click += new System.EventHandler(this.QJBtn_Click);
            // 
            // CjiaoBtn
            // 
            this.CjiaoBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CjiaoBtn.Name = "CjiaoBtn";
            this.CjiaoBtn.Size = new System.Drawing.Size(36, 21);
            this.CjiaoBtn.Text = "侧角";
            this.CjiaoBtn.Click += new System.EventHandler(this.CjiaoBtn_Click);
            // 
            // SJBtn
            // 
            this.SJBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SJBtn.Name = "SJBtn";
            this.SJBtn.Size = new System.Drawing.Size(36, 21);
            this.SJBtn.Text = "四角";
            this.SJBtn.Click += new System.EventHandler(this.SJBtn_Click);
            // 
            // LTBtn
            // 
            this.LTBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.LTBtn.Name = "LTBtn";
            this.LTBtn.Size = new System.Drawing.Size(36, 21);
            this.LTBtn.Text = "轮廓";
            this.LTBtn.Click += new System.EventHandler(this.LTBtn_Click);
            // 
            // Show1Btn
            // 
            this.Show1Btn.Image = global::ZhuangGouJian.Properties.Resources.ToolBitmap03();
            this.Show1Btn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Show1Btn.Name = "Show1Btn";
            this.Show1Btn.Size = new System.Drawing.Size(48, 21);
            this.Show1Btn.Text = "挡墙";
            this.Show1Btn.Click += new System.EventHandler(this.Show1Btn_Click);
            // 
            // Show2Btn
            // 
            this.Show2Btn.Image = global::ZhuangGouJian.Properties.Resources.ToolBitmap03();
            this.Show2Btn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Show2Btn.Name = "Show2Btn";
            this.Show2Btn.Size = new System.Drawing.Size(47, 21);
            this.Show2Btn.Text = "冠梁";
            this.Show2Btn.Click += new System.EventHandler(this.Show2Btn_Click);
            // 
            // Show3Btn
            // 
            this.Show3Btn.Image = global::ZhuangGouJian.Properties.Resources.ToolBitmap03();
            this.Show3Btn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Show3Btn.Name = "Show3Btn";
            this.Show3Btn.Size = new System.Drawing.Size(52, 21);
            this.Show3Btn.Text = "内支撑";
            this.Show3Btn.Click += new System.EventHandler(this.Show3Btn_Click);
            // 
            // snowDraw1
            // 
            this.snowDraw1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.snowDraw1.IsSpeedUp = false;
            this.snowDraw1.Location = new System.Drawing.Point(0, 0);
            this.snowDraw1.Name = "snowDraw1";
            this.snowDraw1.Size = new System.Drawing.Size(800, 450);
            this.snowDraw1.TabIndex = 5;
            // 
            // Show4Btn
            // 
            this.Show4Btn.Image = global::ZhuangGouJian.Properties.Resources.ToolBitmap03();
            this.Show4Btn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Show4Btn.Name = "Show4Btn";
            this.Show4Btn.Size = new System.Drawing.Size(52, 21);
            this.Show4Btn.Text = "防护网";
            this.Show4Btn.Click += new System.EventHandler(this.Show4Btn_Click);
            // 
            // Entity3d
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.snowDraw1);
            this.Name = "Z3d";
            this.Text = "精确建模";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        #region 菜单函数
        /// <summary>
        /// Each view button passes a fixed preset number, 5 to 10, to View.
        /// </summary>
        private void ZDBtn_Click(object sender, EventArgs e)
        { snowDraw1.View(5); }//预置视图
        private void Tbtn_Click(object sender, EventArgs e)
        { snowDraw1.View(6); }
        private void QJBtn_Click(object sender, EventArgs e)
        { snowDraw1.View(7); }
        private void CjiaoBtn_Click(object sender, EventArgs e)
        { snowDraw1.View(8); }
        private void SJBtn_Click(object sender, EventArgs e)
        { snowDraw1.View(9); }
        private void LTBtn_Click(object sender, EventArgs e)
        { snowDraw1.View(10); }
        private void Z3d_FormClosed_(object sender, FormClosedEventArgs e)
        { }
        #endregion
        #region 显示控制
        private void Show1Btn_Click(object sender, EventArgs e)//1=ZhuangTop,2=DoubleBeam,3=LiZhu.
        {
            ShowChange(Show1Btn, 0);
        }
        /// <summary>
        /// Example: with shows[1] true, clicking Show2Btn sets it false and swaps the icon to
        /// ToolBitmap01. Created(null) marks the scene for update before Draw repaints it.
        /// </summary>
        private void ShowChange(ToolStripButton btn, int index)
        {
            shows[index] = !shows[index];
            btn.Image = shows[index] ? Properties.Resources.ToolBitmap03() : Properties.Resources.ToolBitmap01();
            snowDraw1.Created(null);//标记为更新
            snowDraw1.Draw();
        }
        private void Show2Btn_Click(object sender, EventArgs e)
        {
            ShowChange(Show2Btn, 1);
        }
        private void Show3Btn_Click(object sender, EventArgs e)
        {
            ShowChange(Show3Btn, 2);
        }
        private void Show4Btn_Click(object sender, EventArgs e)
        {
            ShowChange(Show4Btn, 3);
        }
        #endregion
        #region 资源释放
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion
    }
}
