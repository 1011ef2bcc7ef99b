namespace PillarProject
{
    partial class LeftView
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Name = "LeftView";
            this.Size = new System.Drawing.Size(153, 149);
            this.ResumeLayout(false);
        }
    }
}
