/*
 * Shows a modal-style edit box with one multiline text box, prefilled by the string constructor.
 * The two buttons set DialogResult to Cancel and OK, so they close the form. The caller then reads
 * the edited text through Data.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UtilityBeam
{
    public class LGarvoriaShow : Form
    {
        public LGarvoriaShow()
        {
            InitializeComponent();
        }
        public LGarvoriaShow(string txt)
        {
            InitializeComponent();
            textBox1.Text = txt;
        }
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Data reads textBox1 at call time, so it returns whatever text is there, even after the
        /// user cancels.
        /// </summary>
        public string Data { get { return textBox1.Text; } }
        private TextBox textBox1;
        private Button button1;
        private Button button2;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            textBox1 = new TextBox();
            button1 = new Button();
            button2 = new Button();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            textBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBox1.ForeColor = System.Drawing.Color.MediumSeaGreen;
            textBox1.Location = new Point(0, 3);
            textBox1.Margin = new Padding(4);
            textBox1.Multiline = true;
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(475, 541);
            textBox1.TabIndex = 0;
            // 
            // button1
            // 
            button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            button1.DialogResult = DialogResult.Cancel;
            button1.Location = new Point(124, 552);
            button1.Margin = new Padding(4);
            button1.Name = "button1";
            button1.Size = new Size(100, 31);
            button1.TabIndex = 1;
            button1.Text = "取 消";
            button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            button2.DialogResult = DialogResult.OK;
            button2.Location = new Point(288, 552);
            button2.Margin = new Padding(4);
            button2.Name = "button2";
            button2.Size = new Size(100, 31);
            button2.TabIndex = 2;
            button2.Text = "确 定";
            button2.UseVisualStyleBackColor = true;
            // 
            // LGarvoriaShow
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(477, 589);
            Controls.Add(button2);
            Controls.Add(button1);
            Controls.Add(textBox1);
            Font = new Font("Times New Roman", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            Margin = new Padding(4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LGarvoriaShow";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "梁构件编辑";
            TopMost = true;
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}
