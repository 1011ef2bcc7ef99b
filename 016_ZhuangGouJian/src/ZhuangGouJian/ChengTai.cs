/*
 * A ribbon panel control with four image buttons in a two-by-two grid. Each button's Click handler
 * gets the active SnowDraw drawing and, only if one exists, starts a different DrawCommands2
 * routine on it through Command.
 */
using System;
using System.Windows.Forms;
using Snow;
using Grand;
using DrawCommands;

namespace ZhuangGouJian
{
    [RibbonPanelAttribute("构件", "承台", -1)]
    public class ChengTai : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnChengTai;
        private System.Windows.Forms.Button btnQuDi;
        private System.Windows.Forms.Button btnTiJiao;
        private System.Windows.Forms.Button btnJieChengTai;

        public ChengTai()
        {
            InitializeComponent();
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
        /// The buttons sit in columns at x=3 and x=95 and rows at y=16 and y=49, each 86 by 27,
        /// inside a 191 by 99 panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnChengTai = new System.Windows.Forms.Button();
            this.btnQuDi = new System.Windows.Forms.Button();
            this.btnTiJiao = new System.Windows.Forms.Button();
            this.btnJieChengTai = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.btnChengTai.Image = (System.Drawing.Image)ZhuangGouJian.Properties.Resources.ToolBitmap10();
            this.btnChengTai.Location = new System.Drawing.Point(3, 16);
            this.btnChengTai.Name = "btnChengTai";
            this.btnChengTai.Size = new System.Drawing.Size(86, 27);
            this.btnChengTai.TabIndex = 5;
            this.btnChengTai.Text = "承台";
            this.btnChengTai.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnChengTai.UseVisualStyleBackColor = true;
            this.btnChengTai.Click += btnChengTai_Click;

            this.btnQuDi.Image = (System.Drawing.Image)ZhuangGouJian.Properties.Resources.ToolBitmap08();
            this.btnQuDi.Location = new System.Drawing.Point(3, 49);
            this.btnQuDi.Name = "btnQuDi";
            this.btnQuDi.Size = new System.Drawing.Size(86, 27);
            this.btnQuDi.TabIndex = 6;
            this.btnQuDi.Text = "取底";
            this.btnQuDi.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnQuDi.UseVisualStyleBackColor = true;
            this.btnQuDi.Click += btnQuDi_Click;

            this.btnTiJiao.Image = (System.Drawing.Image)ZhuangGouJian.Properties.Resources.ToolBitmap09();
            this.btnTiJiao.Location = new System.Drawing.Point(95, 16);
            this.btnTiJiao.Name = "btnTiJiao";
            this.btnTiJiao.Size = new System.Drawing.Size(86, 27);
            this.btnTiJiao.TabIndex = 5;
            this.btnTiJiao.Text = "提交";
            this.btnTiJiao.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnTiJiao.UseVisualStyleBackColor = true;
            this.btnTiJiao.Click += btnTiJiao_Click;

            this.btnJieChengTai.Image = (System.Drawing.Image)ZhuangGouJian.Properties.Resources.ToolBitmap11();
            this.btnJieChengTai.Location = new System.Drawing.Point(95, 49);
            this.btnJieChengTai.Name = "btnJieChengTai";
            this.btnJieChengTai.Size = new System.Drawing.Size(86, 27);
            this.btnJieChengTai.TabIndex = 6;
            this.btnJieChengTai.Text = "解承台";
            this.btnJieChengTai.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnJieChengTai.UseVisualStyleBackColor = true;
            this.btnJieChengTai.Click += btnJeiChengTai_Click;
                       
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnJieChengTai);
            this.Controls.Add(this.btnQuDi);
            this.Controls.Add(this.btnTiJiao);
            this.Controls.Add(this.btnChengTai);
            this.Name = "ZhuangGouJian.ChengTai";
            this.Size = new System.Drawing.Size(191, 99);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// With no active drawing the click does nothing; otherwise DrawRectangleCommand is wrapped
        /// as a CommandVoid delegate and handed to the drawing.
        /// </summary>
        void btnChengTai_Click(object sender, EventArgs e)
        {
            SnowDraw sd = DrawCommands2.GetActiveDrawing();
            if (sd == null) return;

            sd.Command(new SnowDraw.CommandVoid(DrawCommands2.DrawRectangleCommand), true);
        }

        void btnTiJiao_Click(object sender, EventArgs e)
        {
            SnowDraw sd = DrawCommands2.GetActiveDrawing();
            if (sd == null) return;

            sd.Command(new SnowDraw.CommandVoid(DrawCommands2.DrawSegmentEntity), true);
        }

        private void btnQuDi_Click(object sender, EventArgs e)
        {
            SnowDraw sd = DrawCommands2.GetActiveDrawing();
            if (sd == null) return;

            sd.Command(new SnowDraw.CommandVoid(DrawCommands2.DrawPointEntity), true);
        }

        /// <summary>
        /// This handler is attached to btnJieChengTai in InitializeComponent, so renaming either
        /// one must keep that subscription.
        /// </summary>
        void btnJeiChengTai_Click(object sender, EventArgs e)
        {
            SnowDraw sd = DrawCommands2.GetActiveDrawing();
            if (sd == null) return;

            sd.Command(new SnowDraw.CommandVoid(DrawCommands2.DrawHeteroOutline), true);
        }

    }
}
