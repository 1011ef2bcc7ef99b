using System.Drawing;
using System.Windows.Forms;

namespace ZhuangGouJian
{
    /// <summary>
    /// "输入名称": the component's preview and a name box, asked before AirNode saves a new
    /// component (016's copy of GalriLio.AirNodePview; the caller passes the proposed name only).
    /// Enter or 确 定 gives OK, Esc closes.
    /// </summary>
    public class AirNodePview : Form
    {
        private readonly PictureBox PB = new PictureBox { Location = new Point(93, 12), Size = new Size(120, 120), SizeMode = PictureBoxSizeMode.Zoom };
        private readonly TextBox TB = new TextBox { Location = new Point(93, 141), Size = new Size(120, 26), Font = new Font("微软雅黑", 12f) };

        public AirNodePview(Bitmap bt, string name)
        {
            var label = new Label { AutoSize = true, Location = new Point(17, 147), Text = "节点名称", Font = new Font("微软雅黑", 10f) };
            var ok = new Button { DialogResult = DialogResult.OK, Location = new Point(126, 182), Size = new Size(75, 26), Text = "确 定" };
            var cancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(45, 182), Size = new Size(75, 26), Text = "取 消" };
            TB.KeyUp += (s, e) => { if (e.KeyCode == Keys.Enter) DialogResult = DialogResult.OK; };
            Controls.AddRange(new Control[] { PB, TB, label, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new Size(244, 223);
            MaximizeBox = MinimizeBox = ShowIcon = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "输入名称 - " + name;
            TB.Text = name;
            PB.Image = bt;
        }

        /// <summary>The name typed.</summary>
        public string Txt { get { return TB.Text; } }
    }
}
