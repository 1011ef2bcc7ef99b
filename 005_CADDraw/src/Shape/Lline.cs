/*
 * Pairs a 2D line segment with a width value.
 */
using Autodesk.AutoCAD.Geometry;

namespace CADDraw.Shape
{
    public class Lline
    {
        public Lline(LineSegment2d l, double w)
        {
            this.line = new LineSegment2d();
            // Keeps the passed segment, replacing the one created above.
            this.line = l;
            this.width = w;
        }

        public LineSegment2d line;

        public double width;
    }
}
