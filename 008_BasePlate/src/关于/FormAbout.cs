/*
 * Builds a fixed about dialog that shows the program's product name and version.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BasePlate.关于
{
    /// <summary>The about box (关于软件): program name and version.</summary>
    public class FormAbout : Form
    {
        public FormAbout()
        {
            Text = "关于软件";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 100);
            Button ok = new Button { Text = "确定", Location = new Point(90, 62), DialogResult = DialogResult.OK };
            // One button serves as both accept and cancel, so Enter and Esc both close the box
            // with OK.
            AcceptButton = CancelButton = ok;
            // ProductName and ProductVersion come from the entry assembly's attributes.
            Controls.AddRange(new Control[] { new Label { Text = Application.ProductName + "\r\n版本 " + Application.ProductVersion, Location = new Point(12, 12), AutoSize = true }, ok });
        }
    }
}
