namespace PillarOper
{
    partial class DiamListControl
    {
        private System.ComponentModel.IContainer components = null;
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
            this.panel1 = new System.Windows.Forms.Panel ();
            this.SuspendLayout ();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Font = new System.Drawing.Font (System.Drawing.FontFamily.GenericSansSerif, 12F);
            this.panel1.Location = new System.Drawing.Point (0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding (4, 4, 4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size (138, 155);
            this.panel1.TabIndex = 0;
            // 
            // DiamListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF (8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add (this.panel1);
            this.Font = new System.Drawing.Font (System.Drawing.FontFamily.GenericSansSerif, 12F);
            this.Margin = new System.Windows.Forms.Padding (4, 4, 4, 4);
            this.Name = "DiamListControl";
            this.Size = new System.Drawing.Size (138, 155);
            this.ResumeLayout (false);
        }
    }
}
