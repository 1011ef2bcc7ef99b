/*
 * Builds a modal prompt with a label, a text box and OK/Cancel buttons; the text is read through
 * Value after ShowDialog returns.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PillarOper
{
    /// <summary>One-line text prompt: title, tip and first text; Value is the text when OK was pressed.</summary>
    public class InputBox : Form
    {
        readonly TextBox mBox = new TextBox();

        public InputBox(string title, string tips, string text)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 100);
            Controls.Add(new Label { Text = tips, Location = new Point(12, 10), Size = new Size(276, 20) });
            mBox.SetBounds(12, 35, 276, 20);
            mBox.Text = text;
            Controls.Add(mBox);
            var ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new Point(124, 65) };
            var cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(208, 65) };
            Controls.Add(ok);
            Controls.Add(cancel);
            // Enter confirms and Esc cancels.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Null after Cancel, Esc or closing with the title-bar X, since each of these leaves
        /// DialogResult other than OK; read it only after the dialog has closed.
        /// </summary>
        public string Value { get { return DialogResult == DialogResult.OK ? mBox.Text : null; } }
    }
}
