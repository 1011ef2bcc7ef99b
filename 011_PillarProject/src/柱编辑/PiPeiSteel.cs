using System.Drawing;
using System.Windows.Forms;

namespace PillarProject.柱编辑
{
    /// <summary>
    /// The column editor's match dialog (匹配尺寸, 匹配下弯钩, 匹配插长, 完全匹配): which bars take the reference
    /// bar's values (mSelectForm: 0 the bars of this column, 1 every column of the floor with this column's
    /// name, 2 bars picked by window, 3 columns picked on the main canvas) and whether only bars of the
    /// same IsGao (fChangDuan) or the same diameter (fDiameter) take them. OK keeps the choice; the editor
    /// keeps the dialog while it lives, so the choice stays for the next match.
    /// </summary>
    internal class PiPeiSteel : Form
    {
        internal bool fChangDuan;
        internal bool fDiameter;
        internal int mSelectForm;

        private readonly RadioButton[] mRadios = new RadioButton[4];
        private readonly CheckBox checkBox1 = new CheckBox { Text = "fChangDuan", AutoSize = true, Location = new Point(10, 112) };
        private readonly CheckBox checkBox2 = new CheckBox { Text = "fDiameter", AutoSize = true, Location = new Point(10, 136) };

        internal PiPeiSteel(StickEntity ent)
        {
            // Texts from the editor's comments on each choice; the last choice has none and stands as
            // its member name.
            string[] texts = { "当前层的所有竖筋", "已连接类别", "框选", "mSelectForm3" };
            for (int i = 0; i < mRadios.Length; i++)
            {
                mRadios[i] = new RadioButton { Text = texts[i], AutoSize = true, Location = new Point(10, 10 + 24 * i), Checked = i == 0 };
                Controls.Add(mRadios[i]);
            }
            Button button1 = new Button { Text = "确定", Location = new Point(10, 166), Size = new Size(72, 26) };
            Button button2 = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(92, 166), Size = new Size(72, 26) };
            button1.Click += (s, e) =>
            {
                for (int i = 0; i < mRadios.Length; i++) if (mRadios[i].Checked) mSelectForm = i;
                fChangDuan = checkBox1.Checked;
                fDiameter = checkBox2.Checked;
                DialogResult = DialogResult.OK;
            };
            Controls.AddRange(new Control[] { checkBox1, checkBox2, button1, button2 });
            AcceptButton = button1;
            CancelButton = button2;
            Text = ent.Name;
            ClientSize = new Size(176, 202);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
