using System.Drawing;
using System.Windows.Forms;

namespace UtilityBeam
{
    /// <summary>
    /// Edits a bar's note (备注) on double click. BText holds the text; it is read back only when
    /// the dialog ends with OK.
    /// </summary>
    public class NoteDialog : Form
    {
        readonly TextBox textBox;

        public string BText
        {
            get { return textBox.Text; }
        }

        public NoteDialog(string text)
        {
            Text = "备注";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(360, 170);
            textBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Text = text ?? "", Bounds = new Rectangle(10, 10, 340, 115) };
            var ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Bounds = new Rectangle(190, 135, 75, 25) };
            var cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(275, 135, 75, 25) };
            Controls.AddRange(new Control[] { textBox, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
