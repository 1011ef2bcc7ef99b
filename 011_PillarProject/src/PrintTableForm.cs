using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// Asks which columns an output takes: 本层全部 returns Yes (the whole floor), 选择构件 returns
    /// OK (pick them), 取消 Cancel. Set2 adds an option of the caller's own (the DWG export's
    /// 去掉构件) above the buttons; the caller reads it after the dialog closes.
    /// </summary>
    internal class PrintTableForm : Form
    {
        private readonly FlowLayoutPanel mOptions = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 0, AutoSize = true };

        internal PrintTableForm()
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.LeftToRight };
            Button all = new Button { Text = "本层全部", DialogResult = DialogResult.Yes, Size = new System.Drawing.Size(84, 28) };
            Button pick = new Button { Text = "选择构件", DialogResult = DialogResult.OK, Size = new System.Drawing.Size(84, 28) };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Size = new System.Drawing.Size(84, 28) };
            buttons.Controls.AddRange(new Control[] { all, pick, cancel });
            Controls.Add(mOptions);
            Controls.Add(buttons);
            AcceptButton = all;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(282, 48);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        internal void Set2(Control option)
        {
            option.AutoSize = true;
            mOptions.Controls.Add(option);
            ClientSize = new System.Drawing.Size(ClientSize.Width, 48 + mOptions.PreferredSize.Height);
        }
    }
}
