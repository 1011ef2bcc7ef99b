using Autodesk.AutoCAD.Geometry;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    /// <summary>ReNumBer's sort keys of a polyline bar.</summary>
    public partial class PolyLineShape
    {
        /// <summary>The narrower side of the polyline's extents.</summary>
        public double Width => Tools.ShortSide(mPoly.GeometricExtents);

        /// <summary>The area the polyline encloses.</summary>
        public double Area => mPoly.Area;

        /// <summary>The middle of the polyline's extents.</summary>
        public Point3d YCenter => Tools.Centre(mPoly.GeometricExtents);
    }
}
