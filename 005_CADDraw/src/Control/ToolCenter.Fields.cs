using System.Windows.Forms;

namespace CADDraw.Control
{
    public partial class ToolCenter
    {
        // Controls that InitializeComponent (ToolCenter.Designer.cs) creates.
        private Button button24, button25, button26, button27, button28, button29, button30, button31, button32, button33, button34,
            button35, button39, button51, button57, button59, button61, button63, button65, button66, button67, button69, button70;
        private Label label60;

        /// <summary>Set from a hidden string with PrefixStr.</summary>
        public static string ExtraStr;
    }
}
