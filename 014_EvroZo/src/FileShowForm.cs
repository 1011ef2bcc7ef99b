/*
 * Shows a borderless, topmost, centered window that plays the UnloadFile animation. The
 * constructor reads the frame count and sizes the form to the image, loading starts a 40 ms timer,
 * and each tick draws the next frame, wrapping to 0.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace EvroZo
{
    public class FileShowForm : Form
    {
        private int FrameCount;
        private int FrameI;
        /// <summary>
        /// Taken from the image's first frame dimension; used both to count and to select frames.
        /// </summary>
        private FrameDimension frameDimension;

        private IContainer components;
        private Timer timer1;

        public FileShowForm()
        {
            this.InitializeComponent();

            frameDimension = new FrameDimension(Properties.Resources.UnloadFile.FrameDimensionsList[0]);
            FrameCount = Properties.Resources.UnloadFile.GetFrameCount(frameDimension);
            this.Size = Properties.Resources.UnloadFile.Size;
        }


        private void FileShowForm_Load(object sender, EventArgs e)
        {
            timer1.Start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            Image img = Properties.Resources.UnloadFile;
            // Each tick fetches the resource image, selects the current frame, draws it straight
            // onto the form, then disposes it.
            img.SelectActiveFrame(frameDimension, FrameI);
            using (Graphics g = this.CreateGraphics())
            {
                g.DrawImage(img, 0, 0);
            }
            img.Dispose();

            FrameI++;
            // After the last frame it restarts at frame 0.
            if (FrameI >= FrameCount) { FrameI = 0; }
        }

        //关闭窗体
        public static void CloseForm(FileShowForm f)
        {
            f.Close();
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
            this.components = new Container();
            this.timer1 = new Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 40;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // FileShowForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(432, 171);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileShowForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FileShowForm";
            this.TopMost = true;
            this.Load += new EventHandler(this.FileShowForm_Load);
            this.ResumeLayout(false);
        }
    }
}
