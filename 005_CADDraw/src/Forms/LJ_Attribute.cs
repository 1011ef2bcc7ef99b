using System.Windows.Forms;
using CADDraw.Shape;

namespace CADDraw.Forms
{
    /// <summary>
    /// 立筋 attribute dialog: the wall vertical bar's properties in a grid. The caller sets mlijin before showing it
    /// and rebuilds the bar (GetLiJin) when the dialog ends with OK.
    /// </summary>
    public class LJ_Attribute : Form
    {
        private readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };

        public LJ_Attribute()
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
            Text = "立筋";
            ClientSize = new System.Drawing.Size(300, 400);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>The bar the grid edits.</summary>
        public Q_LiJin mlijin
        {
            get => (Q_LiJin)grid.SelectedObject;
            set => grid.SelectedObject = value;
        }
    }
}
