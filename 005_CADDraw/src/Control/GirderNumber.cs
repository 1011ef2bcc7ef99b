using System.Windows.Forms;

namespace CADDraw.Control
{
    /// <summary>
    /// 梁编号: the modeless window the tool panel's GirderNumber button opens. Its layout is lost and no file names
    /// a control of it, so it opens as an empty tool window under its own name.
    /// </summary>
    public class GirderNumber : Form
    {
        public GirderNumber()
        {
            Text = nameof(GirderNumber);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
