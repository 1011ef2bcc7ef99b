namespace PillarOper
{
    partial class DiamComBox
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Panel panel1;

        protected override void Dispose (bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent ()
        {
            this.textBox1 = new System.Windows.Forms.TextBox ();
            this.panel1 = new System.Windows.Forms.Panel ();
            this.panel1.SuspendLayout ();
            this.SuspendLayout ();
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.Window;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Font = new System.Drawing.Font (System.Drawing.FontFamily.GenericSansSerif, 12F);
            this.textBox1.Location = new System.Drawing.Point (3, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size (70, 19);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = "";
            this.textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // panel1
            // 
            this.panel1.Controls.Add (this.textBox1);
            this.panel1.Location = new System.Drawing.Point (14, 26);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size (131, 34);
            this.panel1.TabIndex = 1;
            this.panel1.MouseEnter += new System.EventHandler (this.panel1_MouseEnter);
            // 
            // DiamComBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add (this.panel1);
            this.Name = "DiamComBox";
            this.Size = new System.Drawing.Size (164, 82);
            this.panel1.ResumeLayout (false);
            this.panel1.PerformLayout ();
            this.ResumeLayout (false);
        }
    }
}
