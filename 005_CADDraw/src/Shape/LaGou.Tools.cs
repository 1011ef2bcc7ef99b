using Autodesk.AutoCAD.Geometry;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    /// <summary>ReNumBer's sort keys of a hook outline.</summary>
    public partial class LaGou
    {
        /// <summary>The outline's narrower side (of its extents).</summary>
        public double Width => Tools.ShortSide(Outline.GeometricExtents);

        /// <summary>The area the outline encloses.</summary>
        public double Square => Outline.Area;

        /// <summary>The hook bar's diameter (of the spec PJ).</summary>
        public int LaGouSize => new GangJinS(PJ).zj1;

        /// <summary>The middle of the outline's extents.</summary>
        public Point3d ZhongxinSaveG() => Tools.Centre(Outline.GeometricExtents);
    }
}
