/*
 * Builds a fixed-size modal dialog whose only controls are OK and Cancel buttons.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BasePlate
{
    /// <summary>The mouse-offset (鼠标偏移) dialog of MForm: the caller acts when it is confirmed with OK.</summary>
    public class ToolForm : Form
    {
        public ToolForm()
        {
            Text = "鼠标偏移";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(230, 50);
            // A button's DialogResult closes a modal form with that result, so no click handlers
            // are needed.
            Button ok = new Button { Text = "确定", Location = new Point(40, 12), DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "取消", Location = new Point(130, 12), DialogResult = DialogResult.Cancel };
            // Enter presses OK and Esc presses Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { ok, cancel });
        }
    }
}
