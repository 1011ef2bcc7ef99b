using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CADDraw.Tool
{
    /// <summary>Extension forms of the Tools helpers.</summary>
    public static class MyExtensionMethods
    {
        /// <summary>Rounds up to a multiple of step, as Tools.ceiling.</summary>
        public static int ceiling(this double value, int step) => Tools.ceiling(value, step);

        /// <summary>The point halfway to the other, as Tools.MidPoint.</summary>
        public static Point3d MidPoint(this Point3d p1, Point3d p2) => Tools.MidPoint(p1, p2);

        /// <summary>Whether the point lies within the tolerance of the segment a–b, as Tools.IsPointOnLine.</summary>
        public static bool IsOnLine(this Point3d p, Point3d a, Point3d b, double tolerance) => Tools.IsPointOnLine(p, a, b, tolerance);

        /// <summary>The plan point at Z 0.</summary>
        public static Point3d Xy2Xyz(this Point2d p) => Tools.ToPoint3d(p);

        /// <summary>The value of a 16-bit XData item (a type code, a version).</summary>
        public static short ShortValue(this TypedValue v) => (short)v.Value;

        /// <summary>The value of a text XData item (the application name, a string field).</summary>
        public static string StrValue(this TypedValue v) => (string)v.Value;
    }
}
