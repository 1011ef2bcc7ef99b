/*
 * Owns a PrintDocument whose PrintPage handler draws the given entities. The preview control and
 * the print button both render through that same handler. Page setup and a mode change only
 * invalidate the preview, so it renders again with the new settings. Bound is static and must be
 * set before a page is drawn, since every render reads it afresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Grand;
using Snow;

namespace PillarProject
{
    /// <summary>
    /// Prints the entities of a picked region (PrintPage sets Bound, then the main window opens
    /// this form on message 2020 with the entities inside). The region is fitted into the page
    /// margins, keeping its proportions; the preview shows the page as it will print, and the
    /// mode box picks colour, grey or black.
    /// </summary>
    internal class PrintForm : Form
    {
        /// <summary>
        /// Read on each render rather than copied at construction, so changing it later changes
        /// what a still-open form prints.
        /// </summary>
        internal static Bound2d Bound;

        private readonly List<Entity> mEnts;
        private readonly PrintDocument printDocument1 = new PrintDocument();
        private readonly PrintPreviewControl printPreviewControl1 = new PrintPreviewControl { Dock = DockStyle.Fill };
        private readonly ToolStripComboBox comboBox1 = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        internal PrintForm(List<Entity> ents)
        {
            // A null list becomes empty, so the page is drawn blank.
            mEnts = ents ?? new List<Entity>();
            ToolStrip toolStrip1 = new ToolStrip();
            ToolStripButton print = new ToolStripButton("打印");
            ToolStripButton setup = new ToolStripButton("页面设置");
            comboBox1.Items.AddRange(new object[] { "彩色", "灰度", "单色" });
            comboBox1.SelectedIndex = 0;
            // The item order fixes the mode index (0 colour, 1 grey, 2 black) that PrintPage hands
            // to PrintingGeometry.
            comboBox1.SelectedIndexChanged += (s, e) => printPreviewControl1.InvalidatePreview();
            print.Click += print_Click;
            setup.Click += setup_Click;
            toolStrip1.Items.AddRange(new ToolStripItem[] { print, setup, comboBox1 });
            printDocument1.PrintPage += printDocument1_PrintPage;
            printPreviewControl1.Document = printDocument1;
            Controls.Add(printPreviewControl1);
            Controls.Add(toolStrip1);
            Text = "打印";
            ClientSize = new Size(640, 560);
            StartPosition = FormStartPosition.CenterParent;
        }

        private void print_Click(object sender, EventArgs e)
        {
            using (PrintDialog dialog = new PrintDialog { Document = printDocument1, UseEXDialog = true })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK) printDocument1.Print();
            }
        }

        private void setup_Click(object sender, EventArgs e)
        {
            using (PageSetupDialog dialog = new PageSetupDialog { Document = printDocument1 })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK) printPreviewControl1.InvalidatePreview();
            }
        }

        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            double w = Bound.Width, h = Bound.Height;
            Rectangle rect = e.MarginBounds;
            // A region with zero or negative size draws nothing, which keeps the scale finite.
            if (w <= 0 || h <= 0) return;
            // The smaller ratio fits the whole region: margins 700×1000 and a region 350×200 give
            // min(2, 5) = 2, so the region fills the width.
            double scale = Math.Min(rect.Width / w, rect.Height / h);
            // Drawing starts at the margin corner, and the clip trims anything reaching past the
            // scaled region, 700×400 in that example.
            e.Graphics.TranslateTransform(rect.Left, rect.Top);
            e.Graphics.SetClip(new RectangleF(0, 0, (float)(w * scale), (float)(h * scale)));
            PrintingGeometry geo = new PrintingGeometry(e.Graphics, Bound.Start, Bound.End, new Point2d(scale, scale),
                comboBox1.SelectedIndex, 1f, 1f, new Dictionary<string, DimType>());
            for (int i = 0; i < mEnts.Count; i++)
            {
                if (mEnts[i].Visible) mEnts[i].Draw(geo);
            }
        }
    }
}
