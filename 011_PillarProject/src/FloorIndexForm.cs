using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// The floor-index window. The main window only keeps a field of this type (mFloorIndexForm)
    /// and opens it nowhere, so nothing of it is used beyond the type.
    /// </summary>
    internal class FloorIndexForm : Form
    {
    }
}
