using System;
using System.Drawing;
using System.Windows.Forms;

namespace PillarOper
{
    /// <summary>
    /// Elevation dialog of the detail library: start (起标高) and end (止标高) in metres, seeded from a
    /// detail, and the question to confirm. Without a detail it only confirms the batch recognition.
    /// </summary>
    class Form2 : Form
    {
        readonly TextBox mStartBox = new TextBox();
        readonly TextBox mEndBox = new TextBox();

        public Form2() : this(null, "批量", "批量识别柱大样吗？")
        {
        }

        public Form2(Shape sp, string title, string question)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, sp == null ? 80 : 140);
            var label = new Label { Text = question, Location = new Point(12, 12), Size = new Size(276, 20) };
            Controls.Add(label);
            int y = 40;
            if (sp != null)
            {
                mStartBox.Text = sp.StartText;
                mEndBox.Text = sp.EndText;
                Controls.Add(new Label { Text = "起标高", Location = new Point(12, y + 3), AutoSize = true });
                mStartBox.SetBounds(80, y, 200, 20);
                Controls.Add(new Label { Text = "止标高", Location = new Point(12, y + 33), AutoSize = true });
                mEndBox.SetBounds(80, y + 30, 200, 20);
                Controls.Add(mStartBox);
                Controls.Add(mEndBox);
                y += 60;
            }
            var ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new Point(124, y) };
            var cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(208, y) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The typed start and end in mm, read by the rule of Shape.StartText/EndText ("定位" is 0);
        /// null when a value is above 632 m, which that rule refuses.
        /// </summary>
        public int[] GetValue()
        {
            if (Grand.Text.Val(mStartBox.Text) > 632 || Grand.Text.Val(mEndBox.Text) > 632) return null;
            var s = new Shape { StartText = mStartBox.Text, EndText = mEndBox.Text };
            return new int[] { s.mStart, s.mEnd };
        }
    }
}
