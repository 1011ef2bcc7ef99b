/*
 * Shows one DiXingBase as a 3D frustum in a SnowDraw3D view that fills this fixed dialog. The
 * internal constructor builds the view, adds the entity, fits it and shows everything. The
 * parameterless constructor only sets the form properties. The view is disposed when the form
 * closes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Grand;
using Snow;

namespace PillarProject
{
    public class DiXing3DForm : Form
    {
        private SnowDraw3D sd;
        private IContainer components = null;

        public DiXing3DForm()
        {
            InitializeComponent();
        }

        internal DiXing3DForm(DiXingBase fru)
        {
            // InitializeComponent runs first, so the size and the close handler are set before the
            // view is docked in.
            InitializeComponent();
            this.sd = new SnowDraw3D();
            this.Controls.Add(sd);
            this.sd.Dock = DockStyle.Fill;

            this.sd.AddEntity(new Frustrum3D(fru));

            this.sd.AutoAdapt();
            this.sd.IsSpeedUp = true;
            this.sd.ShowAll();
        }
        private void DiXing3DForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Dispose(bool) releases only the components container, so the view is disposed here.
            sd.Dispose(
                );
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(984, 648);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "DiXing3DForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "";
            this.FormClosing += new FormClosingEventHandler(this.DiXing3DForm_FormClosing);
            this.ResumeLayout(false);

        }
    }
}
