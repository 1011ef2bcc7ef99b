using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Settings;

namespace GalriLio
{
    /// <summary>
    /// 墙体信息, written from its caller (no designer survived): the hook and anchorage texts that
    /// DefenceEntity.ApplyParameters copies from the settings into a newly placed door frame. Each
    /// box is labelled with the display name of the DefenceEntity property it ends up in.
    /// </summary>
    internal class SetupForm : Form
    {
        private static readonly string[] Properties = { "TWG", "BWG", "TopLaf", "BottomLaf", "LaeF", "LWG" };
        private readonly TextBox[] boxes = new TextBox[Properties.Length];

        public SetupForm()
        {
            Text = "墙体信息";
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            UserSettings s = UserSettings.Current;
            // Same pairing as ApplyParameters.
            string[] values = { s.ContactEmail, s.ContactPhone, s.BackupPath, s.LogPath, s.UserName, s.ServerAddress };
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(DefenceEntity));
            TableLayoutPanel grid = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            for (int i = 0; i < boxes.Length; i++)
            {
                grid.Controls.Add(new Label { Text = props[Properties[i]].DisplayName, AutoSize = true, Anchor = AnchorStyles.Left });
                boxes[i] = new TextBox { Text = values[i], Width = 160 };
                grid.Controls.Add(boxes[i]);
            }
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK };
            ok.Click += (a, b) => Store();
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            grid.Controls.Add(ok);
            grid.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(grid);
        }

        private void Store()
        {
            UserSettings s = UserSettings.Current;
            s.ContactEmail = boxes[0].Text;
            s.ContactPhone = boxes[1].Text;
            s.BackupPath = boxes[2].Text;
            s.LogPath = boxes[3].Text;
            s.UserName = boxes[4].Text;
            s.ServerAddress = boxes[5].Text;
            s.Save();
        }
    }
}
