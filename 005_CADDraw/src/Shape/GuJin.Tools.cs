using System.Text.RegularExpressions;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    /// <summary>ReNumBer's sort keys of a stirrup line.</summary>
    public partial class GuJin
    {
        /// <summary>The line's length.</summary>
        public double GujinL => len;

        /// <summary>The section's area, from the first "b×h" (x, X, ×, *) of the section text; 0 when it holds none.</summary>
        public int Area
        {
            get
            {
                Match m = Regex.Match(JieM ?? "", @"(\d+)\s*[xX×*]\s*(\d+)");
                return m.Success ? int.Parse(m.Groups[1].Value) * int.Parse(m.Groups[2].Value) : 0;
            }
        }

        /// <summary>The middle of the line.</summary>
        public Point3d Center => Tools.MidPoint(pt_intStart, pt_intEnd);
    }
}
