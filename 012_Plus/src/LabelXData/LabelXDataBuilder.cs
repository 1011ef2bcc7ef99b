/*
 * Builds a block of extended data under the "PLUS-MARINE-CONTOUR" application that describes a
 * label placed between two edge segments. The constructor stores the cell range, number and text,
 * with the same size and scale defaults as the leader. BuildLabelXData combines these with segment
 * geometry: it finds where a line through lo meets both edges and rotates into a frame anchored at
 * the left meeting point. It then records that anchor, the span to the right meeting point, the
 * rotated edge directions with distances, and the offsets of lo and ro.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Plus;
using Cells;
using System;

namespace LabelXData
{
    class LabelXDataBuilder
    {
        CellRange eType;
        int number;
        String text;
        int sizeX;
        int sizeY;
        int sizeZ;
        double scale;

        /// <summary>
        /// The number is kept with its sign, and f is stored without trimming.
        /// </summary>
        internal LabelXDataBuilder(CellRange a, int c, String f)
        {
            eType = a;
            number = c;

            text = "";
            sizeX = 200;
            sizeY = 200;
            sizeZ = 200;
            scale = .5;

            text = f;
        }

        internal String Text()
        {
            return text;
        }
        internal void Text(String a)
        {
            text = a.Trim();
        }
        internal int SizeX()
        {
            return sizeX;
        }

        internal void SizeX(int a)
        {
            sizeX = Math.Abs(a);
        }

        internal int SizeY()
        {
            return sizeY;
        }

        internal void SizeY(int a)
        {
            sizeY = Math.Abs(a);
        }

        internal int SizeZ()
        {
            return sizeZ;
        }

        internal void SizeZ(int a)
        {
            sizeZ = Math.Abs(a);
        }

        internal double Scale()
        {
            return scale;
        }

        /// <summary>
        /// Limits values to 0..1, the same clamp as the leader's ratio.
        /// </summary>
        internal void Scale(double a)
        {
            if (a < 0)
                a = 0;
            if (a > 1)
                a = 1;
            scale = a;
        }

        /// <summary>
        /// Returns null when the cutting line fails to meet either edge line in exactly one point,
        /// as when it runs parallel to one of them.
        /// </summary>
        internal ResultBuffer BuildLabelXData(LineSegment2d a,
            LineSegment2d lb,
            LineSegment2d rb,
            LineSegment2d aBa,
            Point2d lo,
            Point2d ro,
            int num)
        {
            String name = "";
            
            // The name joins the number, the first cell text, the optional end-row text and the
            // span: number 2 with first cell "X" and span 4 gives "2X_Rotated_4".
            if (eType.HasDistinctEndRow())
                name = number + eType[0].ToString() + "_" + eType[1].ToString() + "_Rotated_" + eType.GetSpan().ToString();
            else
                name = number + eType[0].ToString() + "_Rotated_" + eType.GetSpan().ToString();

            Line2d rotated_left_edge = new Line2d(lb.StartPoint, lb.EndPoint);
            Line2d rotated_right_edge = new Line2d(rb.StartPoint, rb.EndPoint);

            // s1 is -1 when lo and ro lie within one unit of each other in X, otherwise 1; it
            // later sets the sign of the lo-to-ro length.
            int s1 = Math.Abs(lo.X - ro.X) < 1 ? -1 : 1;
            // The dot product with the perpendicular of the edge's unit direction gives the
            // distance of the segment start from that edge line, truncated to int; the right value
            // measures aBa against rb.
            int s2_left = (int)Math.Abs(rotated_left_edge.Direction.Perpendicular().DotProduct(a.StartPoint - lb.StartPoint));
            int s2_right = (int)Math.Abs(rotated_right_edge.Direction.Perpendicular().DotProduct(aBa.StartPoint - rb.StartPoint));

            Vector2d temp = ro - lo;
            // rotateDir is a unit vector perpendicular to lo→ro, and its angle drives the rotation
            // below.
            Vector2d rotateDir = temp.GetNormal().Perpendicular();
            double rotate_angle = rotateDir.Angle;

            // The cutter passes through lo across the lo→ro direction, pointing against rotateDir.
            Line2d cutter_line = new Line2d(lo, -rotateDir);
            Point2d[] leftIntersect = cutter_line.IntersectWith(rotated_left_edge);
            Point2d[] rightIntersect = cutter_line.IntersectWith(rotated_right_edge);

            if (leftIntersect == null || leftIntersect.Length != 1 || rightIntersect == null || rightIntersect.Length != 1)
                return null;

            Point2d intL = leftIntersect[0];
            Point2d intR = rightIntersect[0];

            // Rotating by the negative angle about intL turns rotateDir onto the +X axis, so in
            // the new frame lo→ro, being perpendicular to it, lies along Y.
            Matrix2d mtrx = Matrix2d.Rotation(-rotate_angle, intL);
            Vector2d cor_dir_left = rotated_left_edge.Direction.TransformBy(mtrx);
            Vector2d cor_dir_right = rotated_right_edge.Direction.TransformBy(mtrx);

            lo = lo.TransformBy(mtrx);
            ro = ro.TransformBy(mtrx);

            ResultBuffer resultBuffer = new ResultBuffer();
            resultBuffer.Add(new TypedValue(1001, "PLUS-MARINE-CONTOUR"));
            resultBuffer.Add(new TypedValue(1070, 11));
            resultBuffer.Add(new TypedValue(1000, name));
            resultBuffer.Add(new TypedValue(1000, Text()));

            resultBuffer.Add(new TypedValue(1010, new Point3d(0, 0, 0)));
            resultBuffer.Add(new TypedValue(1010, new Point3d(0, 0, 0)));
            resultBuffer.Add(new TypedValue(1010,
                    new Point3d(
                        sizeX,
                        sizeY,
                        sizeZ)));

            // These entries hold real 0 under the real type code, as TextLeader.ReadXData expects
            // a real at index 8.
            resultBuffer.Add(new TypedValue(1040, 0.0));
            resultBuffer.Add(new TypedValue(1040, 0.0));

            // The anchor is written under code 1011, while the other points use 1010.
            resultBuffer.Add(new TypedValue(1011, //cutter origin
                new Point3d(intL.X,
                    intL.Y,
                    0)));

            // The right meeting point is stored relative to the left one.
            resultBuffer.Add(new TypedValue(1010,
            new Point3d(intR.X - intL.X,
                intR.Y - intL.Y,
                0)));

            // Z carries the distance s2_left rather than a coordinate.
            resultBuffer.Add(new TypedValue(1010, //left_edge_Dir
            new Point3d(
                cor_dir_left.X,
                cor_dir_left.Y,
                s2_left)));

            resultBuffer.Add(new TypedValue(1010, //right_edge_Dir
            new Point3d(
                cor_dir_right.X,
                cor_dir_right.Y,
                s2_right)));
            
            // X is lo's rotated Y offset from intL, Y is the lo-to-ro length signed by s1, and Z
            // is num.
            resultBuffer.Add(new TypedValue(1010, //first point info
            new Point3d(
                lo.Y - intL.Y,
                (ro.Y - lo.Y) * s1,
                num)));
            return resultBuffer;
        }
    }
}
