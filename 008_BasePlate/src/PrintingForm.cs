/*
 * Shows a print preview of the entities picked in a window of a drawing and prints them, with
 * every render going through one PrintPage handler. The colour combo, Page Setup and Print all
 * work by re-running that handler on the shared PrintDocument. The handler reads the combo and the
 * document's page settings at draw time, so the preview and the printout always match the current
 * choices.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Grand;
using Snow;

namespace BasePlate
{
    /// <summary>
    /// Print preview and print of the entities picked in a window (min..max) of a drawing: the region is fitted
    /// to the page margins by the drawing's own SnowDraw.PrintingEntity, in colour, grey or black (PrintingGeometry colour modes 0, 1, 2).
    /// </summary>
    public class PrintingForm : Form
    {
        /// <summary>
        /// Held by reference and never copied; it must hold at least one entity, because the
        /// constructor reads the first.
        /// </summary>
        private readonly List<Entity> entities;
        private readonly Point2d min, max;
        private readonly SnowDraw view;
        private readonly PrintDocument document = new PrintDocument();
        private readonly PrintPreviewControl preview = new PrintPreviewControl { Dock = DockStyle.Fill, AutoZoom = true };
        private readonly ToolStripComboBox style = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public PrintingForm(Editor editor, Point2d min, Point2d max, List<Entity> entities)
        {
            this.min = min;
            this.max = max;
            this.entities = entities;
            // The drawing that renders is taken from the first entity, so an empty list throws
            // ArgumentOutOfRangeException here.
            view = entities[0].Doc();
            Text = "打印";
            ClientSize = new Size(700, 560);
            style.Items.AddRange(new object[] { "彩色", "灰度", "单色" });
            style.SelectedIndex = 0;
            // Only invalidates; PrintPage reads SelectedIndex at render time, so the next preview
            // and any later print use the new mode.
            style.SelectedIndexChanged += (s, e) => preview.InvalidatePreview();
            ToolStrip bar = new ToolStrip();
            bar.Items.Add("打印", null, (s, e) => Print());
            bar.Items.Add("页面设置", null, (s, e) => PageSetup());
            bar.Items.Add(style);
            // The handler must be attached before the preview draws, or the preview pages come out
            // blank.
            document.PrintPage += PrintPage;
            preview.Document = document;
            Controls.Add(preview);
            // The Fill control is added before the top-docked tool strip, so the strip takes the
            // top edge and the preview fills the rest.
            Controls.Add(bar);
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            // The whole picked window is fitted into the margins of a single page, however large
            // it is.
            view.PrintingEntity(e.Graphics, entities, min, max, e.MarginBounds, true, style.SelectedIndex, 1f, 1f);
            e.HasMorePages = false;
        }

        private void PageSetup()
        {
            using (PageSetupDialog dialog = new PageSetupDialog { Document = document })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The dialog edits document.DefaultPageSettings in place, so re-rendering
                    // picks up the new paper and margins.
                    preview.InvalidatePreview();
                }
            }
        }

        private void Print()
        {
            // The dialog writes the chosen printer and copies into document.PrinterSettings, which
            // document.Print then uses.
            using (PrintDialog dialog = new PrintDialog { Document = document, UseEXDialog = true })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
            }
            try
            {
                // Runs PrintPage once more for the real printer; the form closes only on success,
                // while a failure leaves it open with the message.
                document.Print();
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "打印");
            }
        }
    }
}
