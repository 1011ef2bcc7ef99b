using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EvroZo
{
    /// <summary>A small dialog asking for a few values at once, each under its label.</summary>
    public static class InputBox2
    {
        /// <summary>
        /// Shows the dialog titled title with one box per (label, value) pair in labelsAndValues (a null label ends the
        /// list). Returns the texts typed, in order, or null when the dialog is cancelled.
        /// </summary>
        public static string[] Show(string title, params string[] labelsAndValues)
        {
            using (Form f = new Form())
            {
                f.Text = title;
                f.FormBorderStyle = FormBorderStyle.FixedDialog;
                f.StartPosition = FormStartPosition.CenterParent;
                f.MinimizeBox = f.MaximizeBox = false;
                f.ShowInTaskbar = false;
                f.ClientSize = new Size(260, 10);
                List<TextBox> boxes = new List<TextBox>();
                int y = 10;
                for (int i = 0; i < labelsAndValues.Length && labelsAndValues[i] != null; i += 2)
                {
                    f.Controls.Add(new Label { Text = labelsAndValues[i], Location = new Point(10, y + 3), AutoSize = true });
                    TextBox box = new TextBox { Text = i + 1 < labelsAndValues.Length ? labelsAndValues[i + 1] ?? "" : "", Location = new Point(90, y), Width = 160 };
                    f.Controls.Add(box);
                    boxes.Add(box);
                    y += 28;
                }
                Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new Point(90, y + 4) };
                Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(175, y + 4) };
                f.Controls.Add(ok);
                f.Controls.Add(cancel);
                f.AcceptButton = ok;
                f.CancelButton = cancel;
                f.ClientSize = new Size(260, y + 36);
                if (f.ShowDialog() != DialogResult.OK) return null;
                return boxes.ConvertAll(b => b.Text).ToArray();
            }
        }
    }
}
