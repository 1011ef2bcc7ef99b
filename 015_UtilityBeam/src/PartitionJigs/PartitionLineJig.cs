/*
 * Previews partition lines under the cursor, either drawing a new polyline point by point or
 * dragging a translated copy of an existing one. While drawing, the line ends with a trailing
 * point that WorldDraw moves to the cursor and AddPoint fixes in place before appending a fresh
 * one. GetCommittedPoints and GetCoordinates read the line without that trailing point. While
 * moving, Line stays untouched and each redraw draws a new copy shifted by the cursor's distance
 * from basePoint.
 */
using Grand;
using Snow;
using System.Collections.Generic;
using System.Linq;
using UtilityBeam;

namespace PartitionJigs
{
    class PartitionLineJig : DrawJig
    {
        internal PartitionLine Line;
        /// <summary>
        /// Chooses which pair GetCoordinates reads: the first and second points, or the second and
        /// third.
        /// </summary>
        internal bool UseStartPoint;
        bool isMoving;
        Point3d basePoint;

        /// <summary>
        /// Moves a copy of a partition line: the cursor's offset from basePoint places it.
        /// </summary>
        internal PartitionLineJig(Entity line, Point3d basePoint, bool isMoving)
        {
            Line = (PartitionLine)line;
            this.basePoint = basePoint;
            this.isMoving = isMoving;
        }

        /// <summary>
        /// Draws a new partition line through points; its last point follows the cursor from
        /// lastPoint, the last point picked.
        /// </summary>
        internal PartitionLineJig(List<Point2d> points, Point3d lastPoint)
        {
            Line = new PartitionLine(points);
            basePoint = lastPoint;
            isMoving = false;
        }

        internal List<Point2d> GetCommittedPoints()
        {
            //点列を複製する
            List<Point2d> points = Line.Points.ToList();
            // Drops the trailing point that follows the cursor, so only picked points remain.
            points.RemoveAt(points.Count - 1);
            return points;
        }

        internal double[] GetCoordinates()//分解用の配列を返す
        {
            List<Point2d> pts = GetCommittedPoints();

            if (UseStartPoint)
            {
                Point2d p1 = pts[0];

                // Two points means one picked point plus the cursor point, so only one coordinate
                // pair is returned.
                if (Line.PointCount() == 2) return new double[] { p1.X, p1.Y };

                Point2d p2 = Line.GetPoint(1);

                return new double[] { p1.X, p1.Y, p2.X, p2.Y };
            }
            else
            {
                Point2d p2 = Line.GetPoint(1);

                if (Line.PointCount() == 3) return new double[] { p2.X, p2.Y };

                Point2d p3 = Line.GetPoint(2);

                return new double[] { p2.X, p2.Y, p3.X, p3.Y };
            }
        }

        internal void AddPoint(Point3d point)
        {
            // Pins the cursor point where it was picked, then appends a new trailing point for the
            // cursor to move.
            Line.SetPoint(Line.PointCount() - 1, point.To2d());
            Line.Points.Add(point.To2d());
        }

        internal PartitionLine CreateTranslatedCopy(Point3d point)
        {
            PartitionLine ret = (PartitionLine)Line.Copy();
            // Example: basePoint (10,0) and cursor (15,5) give a shift of (5,5).
            Matrax3d matrix = Grand.Matrax3d.CreateTranslated(point - basePoint);
            ret.Transform(matrix);
            return ret;
        }

        public override void WorldDraw(Point3d point, Geometry geometry)
        {
            if (isMoving)
            {
                PartitionLine copy = CreateTranslatedCopy(point);
                copy.Draw(geometry);
            }
            else
            {
                Line.SetPoint(Line.PointCount() - 1, point.To2d());
                Line.Draw(geometry);
            }
        }
    }
}
