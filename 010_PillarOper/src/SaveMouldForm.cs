using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PillarOper
{
    /// <summary>Asks the name a detail is saved under as a template (自定义柱大样\name.pil).</summary>
    class SaveMouldForm : Form
    {
        readonly TextBox mNameBox = new TextBox();

        public SaveMouldForm()
        {
            Text = "模板";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 80);
            Controls.Add(new Label { Text = "名称", Location = new Point(12, 15), AutoSize = true });
            mNameBox.SetBounds(60, 12, 228, 20);
            Controls.Add(mNameBox);
            var ok = new Button { Text = "确定", Location = new Point(124, 45) };
            var cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(208, 45) };
            ok.Click += (s, e) =>
            {
                // A name must be given and be usable as a file name.
                if (FileName == "" || FileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) return;
                DialogResult = DialogResult.OK;
            };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The typed name, trimmed, without extension.</summary>
        public string FileName { get { return mNameBox.Text.Trim(); } }
    }
}
