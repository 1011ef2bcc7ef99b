using System;
using System.Windows.Forms;
using Snow;

namespace EvroZo
{
    /// <summary>
    /// The settings of a pit solid (PuddleSolid.DoubleClickEdit): its properties in a grid, under
    /// their categories and names. 确定 keeps the edits; 取消 puts back what the solid held.
    /// </summary>
    public class SolidForm : Form
    {
        public SolidForm(PuddleSolid s)
        {
            SnowFile kept = new SnowFile();
            s.WriteFiele(kept);
            Text = "基坑实体";
            Size = new System.Drawing.Size(360, 320);
            StartPosition = FormStartPosition.CenterParent;
            var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = s };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "确定", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            FormClosed += (o, e) =>
            {
                if (DialogResult != DialogResult.OK)
                {
                    kept.Position = 0;
                    s.ReadFiele(kept);
                }
            };
        }
    }
}
