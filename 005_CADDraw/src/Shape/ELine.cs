using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CADDraw.Shape
{
    /// <summary>
    /// A support line seen from a point inside a slab: its foot and distance from the point and the
    /// side it lies on (1 right, 2 above, 3 left, 4 below; 0 through the point).
    /// </summary>
    public class ELine
    {
        public LineSegment2d Segment;
        public double Distance;
        public int Side;
        /// <summary>1 on the border edge nearest the point.</summary>
        public int NearFlag;
        /// <summary>Width to the parallel line found beside the edge (see DiJin.CollectEdgeLines).</summary>
        public double Height;
        public LineSegment2d TargetLine;

        public ELine(Point2d start, Point2d end)
        {
            Segment = new LineSegment2d(start, end);
        }

        public ELine(Line line, Point3d foot, double distance, Point3d from)
            : this(new Point2d(line.StartPoint.X, line.StartPoint.Y), new Point2d(line.EndPoint.X, line.EndPoint.Y))
        {
            Distance = distance;
            Vector3d v = foot - from;
            if (v.Length >= 1)
            {
                double a = Math.Atan2(v.Y, v.X) * 180 / Math.PI;
                a = (a + 360 + 45) % 360;
                Side = (int)(a / 90) + 1;
            }
        }
    }
}
