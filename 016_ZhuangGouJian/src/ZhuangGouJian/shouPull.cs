using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ZhuangGouJian
{
    /// <summary>
    /// 马凳 (pull-hook) type chooser opened by DrawingToolsPanel's 马凳 button. OK hands GetValues()
    /// to every PullHook drawn next, in the order PullHook(pt, vdata, x, y) reads it: name, hook
    /// (grade+diameter:spacing:spacing), layout index, left/right start, up/down start, show
    /// points, shape code, then the bent lengths.
    /// </summary>
    public class shouPull : Form
    {
        readonly TextBox name = new TextBox { Text = "如工程样" };
        readonly TextBox hook = new TextBox { Text = "A8:600:600" };
        readonly ComboBox layout = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        readonly ComboBox leftRight = new ComboBox(), upDown = new ComboBox();
        readonly CheckBox showPoints = new CheckBox { Text = "显示布筋点", Checked = true };
        readonly ComboBox shape = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        readonly TextBox lengths = new TextBox { Text = "150 150" };

        public shouPull()
        {
            layout.Items.AddRange(BuJinConverter.StandardValues);
            layout.SelectedIndex = 0;
            foreach (var c in new[] { leftRight, upDown })
            {
                c.Items.AddRange(JianJuStartConverter.StandardValues);
                c.SelectedIndex = 0;
            }
            shape.Items.AddRange(new object[] { "", "DJ", "DG", "HDG" });
            shape.SelectedIndex = 0;
            var rows = new[] { ("构件名", (Control)name), ("规格", hook), ("布筋", layout), ("左右起点", leftRight),
                ("上下起点", upDown), ("", showPoints), ("形状", shape), ("弯折长度", lengths) };
            int y = 10;
            foreach (var (caption, box) in rows)
            {
                Controls.Add(new Label { Text = caption, Location = new Point(10, y + 3), AutoSize = true });
                box.Location = new Point(80, y);
                box.Width = 150;
                Controls.Add(box);
                y += 28;
            }
            var ok = new Button { Text = "确 定", DialogResult = DialogResult.OK, Location = new Point(74, y + 4) };
            var cancel = new Button { Text = "取 消", DialogResult = DialogResult.Cancel, Location = new Point(155, y + 4) };
            Controls.AddRange(new Control[] { ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new Size(245, y + 40);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "马凳";
        }

        /// <summary>The chosen type, one string per PullHook setting (lengths split at spaces or commas).</summary>
        internal List<string> GetValues()
        {
            var v = new List<string> { name.Text, hook.Text, layout.SelectedIndex.ToString(), leftRight.Text, upDown.Text,
                showPoints.Checked ? "true" : "false", (string)shape.SelectedItem };
            v.AddRange(lengths.Text.Split(new[] { ' ', ',', '，' }, System.StringSplitOptions.RemoveEmptyEntries));
            return v;
        }
    }
}
