using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// The dialog StickEditForm's toolStripButton16_Click opens (no button is wired to that handler). Its
    /// caller passes nothing and reads nothing back, so it is a plain dialog closed by 确定; its title stands
    /// as its own name, as no text for it exists.
    /// </summary>
    internal class FeiZhiJiaoMao : Form
    {
        internal FeiZhiJiaoMao()
        {
            Button button1 = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(10, 10), Size = new System.Drawing.Size(72, 26) };
            Controls.Add(button1);
            AcceptButton = button1;
            CancelButton = button1;
            Text = "FeiZhiJiaoMao";
            ClientSize = new System.Drawing.Size(92, 46);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
