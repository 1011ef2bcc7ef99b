// Stand-in for AutoCAD's palette set (Autodesk.AutoCAD.Windows.PaletteSet, acmgd): the set is a plain WinForms tool
// window with one tab page per palette; hiding it keeps its palettes, as in AutoCAD.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>One palette of a set: a named page holding a control.</summary>
    public class Palette
    {
        internal Palette(string name) { Name = name; }
        public string Name { get; }
    }

    public class PaletteSet
    {
        private readonly Form window;
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly List<Palette> palettes = new List<Palette>();

        public PaletteSet(string name)
        {
            Name = name;
            window = new Form { Text = name, FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual };
            window.Controls.Add(tabs);
            // Closing the window hides the set, as AutoCAD's close button does.
            window.FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; window.Hide(); } };
        }

        public string Name { get; }
        public int Count => palettes.Count;
        public Palette this[int index] => palettes[index];
        public bool Visible { get => window.Visible; set => window.Visible = value; }
        public Size Size { get => window.Size; set => window.Size = value; }
        public Size MinimumSize { get => window.MinimumSize; set => window.MinimumSize = value; }

        /// <summary>Adds a palette page showing the control; the control fills the page.</summary>
        public Palette Add(string name, System.Windows.Forms.Control control)
        {
            var page = new TabPage(name);
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            tabs.TabPages.Add(page);
            var p = new Palette(name);
            palettes.Add(p);
            return p;
        }
    }
}
