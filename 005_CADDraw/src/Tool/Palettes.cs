using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AutoCAD.Windows;
using CADDraw.Attributes;
using CADDraw.Control;

namespace CADDraw.Tool
{
    /// <summary>
    /// The plug-in's palette set: one palette per panel, named after the panel's class. It is made on first use
    /// and kept, so a closed set comes back as it was.
    /// </summary>
    public static partial class Palettes
    {
        private static PaletteSet set;

        /// <summary>Shows the palette set, making it with its panels the first time, in EMenu's PaletteSet_Size.</summary>
        public static PaletteSet Show()
        {
            if (set == null)
            {
                var panels = new List<UserControl>();
                AddPanels(panels);
                panels.Add(new DwgTool());
                set = new PaletteSet(typeof(Palettes).Assembly.GetName().Name);
                foreach (UserControl panel in panels) set.Add(panel.GetType().Name, panel);
                set.Size = EMenu.Current.PaletteSet_Size;
            }
            set.Visible = true;
            return set;
        }

        /// <summary>The panels before the drawing tools: property tree, tool centre, template, wall and raft tools.</summary>
        static partial void AddPanels(List<UserControl> panels);
    }
}
