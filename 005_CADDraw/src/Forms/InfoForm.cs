/*
 * Shows a fixed-size, centred dialog with one label and one button that closes it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CADDraw.Forms
{
    /// <summary>信息: a small box showing the plug-in's version text, closed with its button.</summary>
    public class InfoForm : Form
    {
        public InfoForm(string info)
        {
            Text = "信息";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(260, 90);
            Label label = new Label { Text = info, AutoSize = false, Bounds = new Rectangle(12, 12, 236, 36), TextAlign = ContentAlignment.MiddleCenter };
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Bounds = new Rectangle(92, 56, 75, 24) };
            ok.Click += (s, e) => Close();
            Controls.Add(label);
            Controls.Add(ok);
            // Enter and Escape both press the button. Under ShowDialog its OK result ends the
            // dialog, and the Click handler also closes a modeless one.
            AcceptButton = CancelButton = ok;
        }
    }
}
