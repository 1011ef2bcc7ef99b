/*
 * Dialog where the user picks one of two radio options and types a whole number. button1 stores
 * the number and closes with Yes; button2 closes with No.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace EvroZo
{
    using System;
    using System.Drawing;

    public class WallOutForm : Form
    {
        /// <summary>
        /// Set only in button1_Click, so SL stays 0 unless the user confirms.
        /// </summary>
        private int tzl;
        private IContainer components;
        private RadioButton rB度;
        private RadioButton rB米;
        private TableLayoutPanel tLP;
        private Button button2;
        private Button button1;
        private TextBox tB度;
        private Label label1;

        public WallOutForm()
        {
            this.InitializeComponent();
        }

        public bool IsT { get { return rB米.Checked; } }
        public int SL { get { return tzl; } }

        private void button1_Click(object sender, EventArgs e)
        {
            // The text is parsed again here; the Validating handler does not store its result.
            tzl = (int)Grand.Text.Val(tB度.Text);
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        private void tB度_Validating(object sender, CancelEventArgs e)
        {
            int tzl = (int)Grand.Text.Val(tB度.Text);
            // The sign is dropped, so "-30" shows as "30"; zero blanks the box.
            if (tzl < 0) tzl = -tzl;

            tB度.Text = (tzl == 0) ? "" : tzl.ToString();
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.rB米 = new System.Windows.Forms.RadioButton();
            this.rB度 = new System.Windows.Forms.RadioButton();
            this.tLP = new System.Windows.Forms.TableLayoutPanel();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.tB度 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // rB米
            // 
            this.rB米.AutoSize = true;
            this.rB米.Checked = true;
            this.rB米.Location = new System.Drawing.Point(38, 22);
            this.rB米.Name = "rB米";
            this.rB米.Size = new System.Drawing.Size(95, 16);
            this.rB米.TabIndex = 0;
            this.rB米.TabStop = true;
            this.rB米.Text = "II 米系列梁";
            this.rB米.UseVisualStyleBackColor = true;
            // 
            // rB度
            // 
            this.rB度.AutoSize = true;
            this.rB度.Location = new System.Drawing.Point(38, 53);
            this.rB度.Name = "rB度";
            this.rB度.Size = new System.Drawing.Size(95, 16);
            this.rB度.TabIndex = 1;
            this.rB度.TabStop = true;
            this.rB度.Text = "J 度系列梁";
            this.rB度.UseVisualStyleBackColor = true;
            // 
            // tLP
            // 
            this.tLP.ColumnCount = 2;
            this.tLP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tLP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tLP.Controls.Add(this.button1, 0, 0);
            this.tLP.Controls.Add(this.button2, 1, 0);
            this.tLP.Location = new System.Drawing.Point(12, 120);
            this.tLP.Name = "tLP";
            this.tLP.RowCount = 1;
            this.tLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tLP.Size = new System.Drawing.Size(158, 30);
            this.tLP.TabIndex = 4;
            // 
            // button1
            // 
            this.button1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button1.Location = new System.Drawing.Point(3, 3);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(73, 24);
            this.button1.TabIndex = 0;
            this.button1.Text = "确 定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button2.Location = new System.Drawing.Point(82, 3);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(73, 24);
            this.button2.TabIndex = 1;
            this.button2.Text = "取 消";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // tB度
            // 
            this.tB度.Font = new System.Drawing.Font("Arial Unicode MS", 10F);
            this.tB度.Location = new System.Drawing.Point(94, 82);
            this.tB度.Name = "tB度";
            this.tB度.Size = new System.Drawing.Size(53, 23);
            this.tB度.TabIndex = 1;
            this.tB度.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tB度.Validating += new System.ComponentModel.CancelEventHandler(this.tB度_Validating);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 87);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "梁度刻度：";
            // 
            // WallOutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(182, 163);
            this.Controls.Add(this.tB度);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tLP);
            this.Controls.Add(this.rB度);
            this.Controls.Add(this.rB米);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WallOutForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "样式选择";
            this.tLP.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
