using System.Collections.Generic;
using System.Windows.Forms;
using CADDraw.Control;

namespace CADDraw.Tool
{
    public static partial class Palettes
    {
        /// <summary>The property tree; the other panels refresh it (Set_Select) when a setting changes. Null until the set is made.</summary>
        public static ETreeView main_ETreeView;

        static partial void AddPanels(List<UserControl> panels)
        {
            panels.Add(main_ETreeView = new ETreeView());
            panels.Add(new ToolCenter());
            panels.Add(new MuBanTool());
            panels.Add(new QiangJiSuan());
            panels.Add(new FaBanChengTai());
        }
    }
}
