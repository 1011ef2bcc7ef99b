namespace GalriLio
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class AirNodePview : Form
    {
        private IContainer components;
        private PictureBox PB;
        private Button btnCancel;
        private Label Label3;
        private TextBox TB;
        private Button btnOk;
        private Label Label4;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AirNodePview()
        {
            this.components = null;
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AirNodePview(Bitmap bt, string Name, string exp)
        {
            this.components = null;
            this.InitializeComponent();
            this.Text = "输入名称 - " + Name;
            this.TB.Text = Name.Replace(exp, "");
            this.PB.Image = bt;
        }

        public string Txt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.TB.Text;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TB_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == 13)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((msg.Msg == 0x100) || (msg.Msg == 260))
            {
                if (keyData == Keys.Escape)
                {
                    base.Close();
                }
            }
            return false;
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
            this.PB = new PictureBox();
            this.btnCancel = new Button();
            this.Label3 = new Label();
            this.TB = new TextBox();
            this.btnOk = new Button();
            this.Label4 = new Label();
            ((ISupportInitialize) this.PB).BeginInit();
            base.SuspendLayout();
            this.PB.Location = new Point(0x5d, 12);
            this.PB.Name = "PB";
            this.PB.Size = new Size(120, 120);
            this.PB.TabIndex = 10;
            this.PB.TabStop = false;
            this.btnCancel.BackColor = SystemColors.ButtonFace;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Font = new Font("微软雅黑", 10f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.btnCancel.Location = new Point(0x2d, 0xb6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x4b, 0x1a);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "取 消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.Label3.AutoSize = true;
            this.Label3.Font = new Font("微软雅黑", 10f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.Label3.Location = new Point(0x11, 0x93);
            this.Label3.Name = "Label3";
            this.Label3.Size = new Size(0x46, 14);
            this.Label3.TabIndex = 9;
            this.Label3.Text = "节点名称";
            this.TB.Font = new Font("微软雅黑", 12f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.TB.ImeMode = ImeMode.HangulFull;
            this.TB.Location = new Point(0x5d, 0x8d);
            this.TB.Name = "TB";
            this.TB.Size = new Size(120, 0x1a);
            this.TB.TabIndex = 6;
            this.TB.KeyUp += new KeyEventHandler(this.TB_KeyUp);
            this.btnOk.BackColor = SystemColors.ButtonFace;
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Font = new Font("微软雅黑", 10f, FontStyle.Bold);
            this.btnOk.Location = new Point(0x7e, 0xb6);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(0x4b, 0x1a);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "确 定";
            this.btnOk.UseVisualStyleBackColor = false;
            this.Label4.AutoSize = true;
            this.Label4.Font = new Font("微软雅黑", 10f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.Label4.Location = new Point(0x11, 0x41);
            this.Label4.Name = "Label4";
            this.Label4.Size = new Size(0x46, 14);
            this.Label4.TabIndex = 11;
            this.Label4.Text = "节点名称";
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0xf4, 0xdf);
            base.Controls.Add(this.Label4);
            base.Controls.Add(this.PB);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.Label3);
            base.Controls.Add(this.TB);
            base.Controls.Add(this.btnOk);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "AirNodePview";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "输入名称";
            ((ISupportInitialize) this.PB).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
