using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// The dialog of 增加 (a handler no menu item is wired to) on a floor: titled with the floor's
    /// name, 确定 or 取消 close it.
    /// </summary>
    internal class EditDataForm : Form
    {
        private readonly PillarFloor mFloor;

        internal EditDataForm(PillarFloor floor)
        {
            mFloor = floor;
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(10, 10) };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(95, 10) };
            Controls.AddRange(new Control[] { ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            Text = mFloor.Name;
            ClientSize = new System.Drawing.Size(180, 46);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
