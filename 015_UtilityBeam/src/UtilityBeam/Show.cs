/*
 * Holds a window layout (a flag, a width and a height) that round-trips through a three-field
 * pipe-separated string and is applied to a WinForms form. A width and height of both zero mean
 * the form is maximized instead of resized.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace UtilityBeam
{
    public class Show
    {
        internal bool IsLandscape;
        internal int Width; 
        internal int Height;

        bool IsFullScreen()
        {
            return Width == 0 && Height == 0;
        }

        internal string GetOrientationName()
        {
            return (IsLandscape ? ":s" : "-s");
        }
        internal Image GetIconImage()
        {
            return (IsLandscape ? Properties.Resources.pic : Properties.Resources.pic2);
        }
        internal Show() { IsLandscape = true; Width = 0; Height = 0; }
        /// <summary>
        /// Reads the "flag|width|height" text that ToString writes. Any other field count keeps the
        /// defaults, and only the exact marker ToString writes for true sets IsLandscape.
        /// </summary>
        internal Show(string S)
        {
            IsLandscape = true; Width = 0;
            Height = 0;
            string[] ss = S.Split('|');
            if (ss.Length != 3) return;
            IsLandscape = ss[0] == "自动";
            Width = int.Parse(ss[1]);
            Height = int.Parse(ss[2]);
        }
        internal void ApplyToForm(Form f)
        {
            if (f == null) return;
            // A 0×0 size maximizes the form; any other size is set on the form directly.
            if (IsFullScreen()) f.WindowState = FormWindowState.Maximized;
            else
            {
                f.Width = Width;
                f.Height = Height;
            }
            f.StartPosition = FormStartPosition.CenterScreen;
            f.ShowInTaskbar = true;
            f.ShowIcon = false;
            f.TopMost = true;
            
            f.Show();
           
        }
        public override string ToString()
        {
            return (IsLandscape ? "自动" : "手动") + "|" + Width + "|" + Height;
        }
    }
}
