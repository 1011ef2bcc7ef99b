using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// The help window of 说明. Its text is in no file, so the window shows none.
    /// </summary>
    internal class ExplainForm : Form
    {
        internal ExplainForm()
        {
            Text = "说明";
            ClientSize = new System.Drawing.Size(400, 300);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
