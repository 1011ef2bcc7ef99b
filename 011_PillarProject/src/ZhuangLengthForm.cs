/*
 * Dialog that lists the Y value of each given steel item in one text box and writes edited values
 * back to those items. Load fills the box from mSteels; the button parses it token by token in the
 * same order, then closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PillarProject
{
    public class ZhuangLengthForm : Form
    {
        /// <summary>
        /// The list is new but its elements are the caller's objects, so writes to Y show up in the
        /// caller.
        /// </summary>
        private List<ViewSteelBase> mSteels;

        private System.ComponentModel.IContainer components;
        private TextBox textBox1;
        private Button button1;

        public ZhuangLengthForm()
        {
            InitializeComponent();
        }

        internal ZhuangLengthForm(IList<ViewSteelBase> steels)
        {
            InitializeComponent();
            mSteels = steels.ToList();
        }

        private void ZhuangLengthForm_Load(object sender, EventArgs e)
        {
            textBox1.Text = GetZhuangString();
        }

        private string GetZhuangString()
        {
            string str = "";
            for (int i = 0; i < mSteels.Count;i++)
            {
                // Produces tokens like "1钢筋：12 " with a full-width colon, which button1_Click
                // splits on.
                str += (i + 1) + "钢筋：" + mSteels[i].Y + " ";
            }
            return str;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            string txt = textBox1.Text;
            string[] strs = txt.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

            // The token count must equal the item count, since tokens are matched to items by
            // position.
            if (strs == null || strs.Length != mSteels.Count)
            {
                MessageBox.Show("请输入对应的桩里数据");
                return;
            }

            for (int i = 0; i < strs.Length; i++)
            {
                string str = strs[i];
                // Text after the full-width colon is the value, and a bare number token is used as
                // is, e.g. "2钢筋：8" and "8" both give 8.
                if (strs[i].IndexOf('：') >= 0)
                {
                    string[] sst = strs[i].Split(new char[] { '：' });
                    str = sst[1];
                }

                // Values are truncated to int, and a result of 0 leaves the item unchanged.
                int al = (int)(Grand.Text.Val(str.Trim()));
                if (al != 0)
                {
                    mSteels[i].Y = al;
                }
            }

            Close();
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox1.Location = new System.Drawing.Point(4, 4);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(288, 251);
            this.textBox1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(212, 261);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 32);
            this.button1.TabIndex = 1;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // ZhuangLengthForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(296, 296);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ZhuangLengthForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ZhuangLengthForm";
            this.Load += new System.EventHandler(this.ZhuangLengthForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
