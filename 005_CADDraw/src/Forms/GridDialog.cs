using System.Windows.Forms;

namespace CADDraw.Forms
{
    /// <summary>
    /// The attribute dialogs whose designer part is lost (LJ_Attribute, SPJ_Attribute, BanBoderAttr), in their plainest
    /// form: the edited object's properties in a grid, OK and Cancel below.
    /// </summary>
    public class GridDialog : Form
    {
        protected readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };

        protected GridDialog(string title, int width, int height)
        {
            var ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            Text = title;
            ClientSize = new System.Drawing.Size(width, height);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
