namespace GalriLio
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class DirectionDialog : Form
    {
        internal MenKanType SelectedDirection;
        private IContainer components;
        private Button btnTop;
        private Button btnRight;
        private Button btnBottom;
        private Button btnLeft;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DirectionDialog()
        {
            this.SelectedDirection = MenKanType.UnKnown;
            this.components = null;
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnTop_Click(object sender, EventArgs e)
        {
            this.SelectedDirection = MenKanType.Top;
            this.DialogResult = DialogResult.OK;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnBottom_Click(object sender, EventArgs e)
        {
            this.SelectedDirection = MenKanType.Bottom;
            this.DialogResult = DialogResult.OK;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnLeft_Click(object sender, EventArgs e)
        {
            this.SelectedDirection = MenKanType.Left;
            this.DialogResult = DialogResult.OK;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnRight_Click(object sender, EventArgs e)
        {
            this.SelectedDirection = MenKanType.Right;
            this.DialogResult = DialogResult.OK;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.btnTop = new Button();
            this.btnRight = new Button();
            this.btnBottom = new Button();
            this.btnLeft = new Button();
            base.SuspendLayout();
            this.btnTop.Location = new Point(0x16, 9);
            this.btnTop.Name = "btnTop";
            this.btnTop.Size = new Size(0x4b, 0x17);
            this.btnTop.TabIndex = 0;
            this.btnTop.Text = "上";
            this.btnTop.UseVisualStyleBackColor = true;
            this.btnTop.Click += new EventHandler(this.btnTop_Click);
            this.btnRight.Location = new Point(0x65, 0x26);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new Size(0x4b, 0x17);
            this.btnRight.TabIndex = 1;
            this.btnRight.Text = "右";
            this.btnRight.UseVisualStyleBackColor = true;
            this.btnRight.Click += new EventHandler(this.btnRight_Click);
            this.btnBottom.Location = new Point(0x65, 9);
            this.btnBottom.Name = "btnBottom";
            this.btnBottom.Size = new Size(0x4b, 0x17);
            this.btnBottom.TabIndex = 2;
            this.btnBottom.Text = "下";
            this.btnBottom.UseVisualStyleBackColor = true;
            this.btnBottom.Click += new EventHandler(this.btnBottom_Click);
            this.btnLeft.Location = new Point(0x16, 0x26);
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.Size = new Size(0x4b, 0x17);
            this.btnLeft.TabIndex = 3;
            this.btnLeft.Text = "左";
            this.btnLeft.UseVisualStyleBackColor = true;
            this.btnLeft.Click += new EventHandler(this.btnLeft_Click);
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0xc2, 0x47);
            base.Controls.Add(this.btnLeft);
            base.Controls.Add(this.btnBottom);
            base.Controls.Add(this.btnRight);
            base.Controls.Add(this.btnTop);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "Tip";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "请选择";
            base.ResumeLayout(false);
        }
    }
}
