/*
 * Holds a 2D segment plus a point and a distance for callers.
 */
using Autodesk.AutoCAD.Geometry;

namespace CADDraw.Shape
{
    public class EBanLine
    {
        public EBanLine(LineSegment2d LS2D)
        {
            this.Segment = LS2D;
            this.IPoint = LS2D.StartPoint;
        }

        public LineSegment2d Segment;

        public Point2d IPoint;

        /// <summary>
        /// Left at zero by the constructor.
        /// </summary>
        public double Distance;
    }
}
