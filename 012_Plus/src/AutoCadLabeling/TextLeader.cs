/*
 * Models a labelled line segment whose label data travels with an AutoCAD Line as extended data
 * under the "PLUS-MARINE-CONTOUR" application. A leader is built either from explicit points and a
 * cell range, or from a Line plus an entry array that ReadXData has already checked. ToLine and
 * BuildXData write the same layout back, so the fields read at indices 2 to 8, and the points
 * after them, must stay in step with the order written there. Ratio locates a point along the
 * segment, and Reverse flips the direction while keeping that point in place.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Plus;
using LabelCore;
using Cells;
using Bounds;
using System;

namespace AutoCadLabeling
{
    class TextLeader
    {
        Point2d startPoint;
        Point2d endPoint;

        /// <summary>
        /// Parsed from the cell range text or from the stored name plus suffix; its major value is
        /// what Label2 and Label(int) read and write.
        /// </summary>
        ParsedRecord label;

        String text;

        int offsetX;
        int offsetY;
        int offsetZ;

        double ratio;
        /// <summary>
        /// Empty unless read from extended data; when it is empty, BuildXData writes "CONT"
        /// followed by the label's trailing count instead.
        /// </summary>
        String suffix;
        internal Point3d FirstPoint;
        internal Point3d SecondPoint;
        /// <summary>
        /// Points stored after index 8 of the extended data; null when there are none, and then
        /// BuildXData writes nothing past the ratio.
        /// </summary>
        Point3d[] extraPoints;

        /// <summary>
        /// The sign of c is dropped before it becomes the label's major value, so -3 and 3 give the
        /// same label; f is stored as given, without the trimming the Text setter applies.
        /// </summary>
        internal TextLeader(Point2d a, Point2d b, int c, CellRange e, String f)
        {
            startPoint = a;

            endPoint = b;

            label = new ParsedRecord(e.ToString());
            label.SetMajor(Math.Abs(c));

            text = "";
            offsetX = 200;
            offsetY = 200;
            offsetZ = 200;
            ratio = .5;
            suffix = "";
            FirstPoint = new Point3d(0, 0, 0);
            SecondPoint = new Point3d(0, 0, 0);

            text = f;
        }

        /// <summary>
        /// values is expected to come from ReadXData, which has checked the types of entries 1 to
        /// 8; the casts below throw if an array with a different layout is passed.
        /// </summary>
        internal TextLeader(Line line, TypedValue[] values)
        {
            startPoint = line.StartPoint.ToPoint2d();
            endPoint = line.EndPoint.ToPoint2d();

            text = "";
            offsetX = 200;
            offsetY = 200;
            offsetZ = 200;
            ratio = .5;
            suffix = "";
            FirstPoint = new Point3d(0, 0, 0);
            SecondPoint = new Point3d(0, 0, 0);

            // Without the short 11 marker, only the endpoints and defaults are set and label stays
            // null.
            if (
                values[1].TypeCode != 1070 ||
                (short)values[1].Value != 11)
                return;

            string appName = (string)values[2].Value;
            suffix = (string)values[3].Value;
            // The label text is rebuilt by joining the stored name and suffix, mirroring the two
            // strings BuildXData writes at indices 2 and 3.
            label = new ParsedRecord(appName + suffix);

            text = (string)values[4].Value;
            FirstPoint = (Point3d)values[5].Value;
            SecondPoint = (Point3d)values[6].Value;

            // The three offsets share one stored point; each coordinate is truncated to int, so
            // 200.9 reads back as 200.
            Point3d p = (Point3d)values[7].Value;
            offsetX = (int)p.X;
            offsetY = (int)p.Y;
            offsetZ = (int)p.Z;

            ratio = (double)values[8].Value;

            List<Point3d> pts = new List<Point3d>();
            for (int i = 9; i < values.Length; i++)
            {
                pts.Add((Point3d)values[i].Value);
            }
            if (pts.Count > 0)
                extraPoints = pts.ToArray();
        }

        /// <summary>
        /// Returns the Line's entries for this application only when at least nine are present and
        /// they match the layout BuildXData writes: the short 11 at index 1, strings at 2 to 4,
        /// points at 5 to 7 and a real at 8; otherwise it returns null. Entries after index 8 are
        /// not checked here.
        /// </summary>
        internal static TypedValue[] ReadXData(Line a)
        {
            ResultBuffer resultBuffer = a.GetXDataForApplication("PLUS-MARINE-CONTOUR");
            if (resultBuffer == null)
                return null;
            TypedValue[] values = resultBuffer.AsArray();
            if (values.Length < 9) return null;
            if (
                values[1].TypeCode != 1070 ||
                (short)values[1].Value != 11)
                return null;
            if (values[2].TypeCode != 1000)
                return null;
            if (values[3].TypeCode != 1000)
                return null;
            if (values[4].TypeCode != 1000)
                return null;
            if (values[5].TypeCode != 1010)
                return null;
            if (values[6].TypeCode != 1010)
                return null;
            if (values[7].TypeCode != 1010)
                return null;
            if (values[8].TypeCode != 1040)
                return null;
            return values;
        }

        internal int Label2()
        {
            return label.GetMajor();
        }
        internal void Label(int a)
        {
            label.SetMajor(a);
        }
        internal ParsedRecord Label()
        {
            return label;
        }
        internal void Label(ParsedRecord a)
        {
            label = a;
        }

        internal Point2d StartPoint()
        {
            return startPoint;
        }
        internal void StartPoint(Point2d a)
        {
            startPoint = a;
        }
        internal Point2d EndPoint()
        {
            return endPoint;
        }
        internal void EndPoint(Point2d a)
        {
            endPoint = a;
        }
        internal string Text()
        {
            return text;
        }
        internal void Text(string a)
        {
            // Trimmed, so "  A " is stored as "A"; a null argument throws.
            text = a.Trim();
        }
        internal int OffsetX()
        {
            return offsetX;
        }

        /// <summary>
        /// Negative offsets are stored as their absolute value, so -50 becomes 50.
        /// </summary>
        internal void OffsetX(int a)
        {
            offsetX = Math.Abs(a);
        }

        internal int OffsetY()
        {
            return offsetY;
        }

        internal void OffsetY(int a)
        {
            offsetY = Math.Abs(a);
        }

        internal int OffsetZ()
        {
            return offsetZ;
        }

        internal void OffsetZ(int a)
        {
            offsetZ = Math.Abs(a);
        }

        internal double Ratio()
        {
            return ratio;
        }

        /// <summary>
        /// Clamps into 0..1, so 1.7 is stored as 1 and -0.2 as 0; the constructor that reads
        /// extended data assigns the field directly without this clamp.
        /// </summary>
        internal void Ratio(double a)
        {
            if (a < 0)
                a = 0;
            if (a > 1)
                a = 1;
            ratio = a;
        }

        /// <summary>
        /// For a ratio within 0..1 the result is a linear interpolation: start (0,0), end (10,0)
        /// and ratio 0.5 give (5,0).
        /// </summary>
        internal Point2d GetPointOnLine()
        {
            if (0 <= ratio && ratio <= 1)
                return startPoint + (endPoint - startPoint).MultiplyBy(ratio);

            Point2d InitPoint = startPoint;
            Vector2d Dir = (endPoint - startPoint).GetNormal();
            return InitPoint + Dir.MultiplyBy(ratio);
        }

        /// <summary>
        /// Stores the distance from the start to a, divided by the segment length, ignoring
        /// direction: with start (0,0) and end (10,0), a = (4,0) gives 0.4 and a = (-4,0) also
        /// gives 0.4.
        /// </summary>
        internal void ProjectRatio(Point2d a)
        {
            ratio = (a - startPoint).Length / (endPoint - startPoint).Length;
        }

        /// <summary>
        /// The point at the current ratio is taken before the swap and projected again afterwards,
        /// so it stays in place: with ratio 0.4 on a segment of length 10, the point is 4 from the
        /// old start and 6 from the new one, giving 0.6.
        /// </summary>
        internal void Reverse()
        {
            Point2d pmid = GetPointOnLine();
            MathUtils.Swap<Point2d>(ref startPoint, ref endPoint);
            MathUtils.Swap<Point3d>(ref FirstPoint, ref SecondPoint);

            ProjectRatio(pmid);

            if (extraPoints != null && extraPoints.Length > 0)
            {
                // h1 and h2 are measured on the points after the swap, and their difference shifts
                // the X of the first trailing point.
                int h1 = MeasureLength(FirstPoint, label.GetMajorFraction());
                int h2 = MeasureLength(SecondPoint, label.GetMajorFraction());
                extraPoints[0] = new Point3d(extraPoints[0].X + h1 - h2, extraPoints[0].Y, extraPoints[0].Z);
            }
        }

        internal Line ToLine()
        {
            Line line = new Line(startPoint.ToPoint3d(), endPoint.ToPoint3d());
            line.SetDatabaseDefaults();
            line.XData = BuildXData();
            return line;
        }

        internal ResultBuffer BuildXData()
        {
            // The order of entries here is what ReadXData checks and what the Line constructor
            // reads by index.
            String t = label.FormatCompact();

            ResultBuffer a = new ResultBuffer();
            a.Add(new TypedValue(1001, "PLUS-MARINE-CONTOUR"));
            a.Add(new TypedValue(1070, 11));
            a.Add(new TypedValue(1000, t));
            // The stored suffix, or "CONT" plus the label's trailing count when no suffix was
            // read.
            a.Add(new TypedValue(1000, suffix == "" ? "CONT" + label.GetTrailingCount().ToString() : suffix));
            a.Add(new TypedValue(1000, Text()));
            a.Add(new TypedValue(1010, FirstPoint));
            a.Add(new TypedValue(1010, SecondPoint));
            a.Add(new TypedValue(1010,
                new Point3d(
                    offsetX,
                    offsetY,
                    offsetZ)));

            a.Add(new TypedValue(1040, ratio));

            if (extraPoints != null)
                for (int i = 0; i < extraPoints.Length; i++)
                    a.Add(new TypedValue(1010, extraPoints[i]));

            return a;
        }

        /// <summary>
        /// Maps which coordinates are zero to a factor: Y zero gives 0; X zero gives 2 if Z is also
        /// zero and 4 otherwise; Z alone zero gives 0.5; none zero gives 1.
        /// </summary>
        internal static double GetDirectionFactor(Point3d a)
        {
            if (a.Y == 0)
                return 0;
            if (a.X == 0)
                return a.Z == 0 ? 2 : 4;
            if (a.Z == 0)
                return 0.5;
            return 1;
        }

        /// <summary>
        /// Adds the planar length of a to its absolute Z, subtracts the direction factor times b,
        /// and returns the result truncated only when it exceeds b. For a = (3,4,0) and b = 1, the
        /// factor is 0.5 and y = 5 + 0 - 0.5 = 4.5 &gt; 1, so the result is 4. Any a with Y zero
        /// gives 0.
        /// </summary>
        internal static int MeasureLength(Point3d a, double b)
        {
            if (a.Y == 0)
                return 0;

            double y = Math.Abs(Math.Sqrt(a.X * a.X + a.Y * a.Y));
            y += Math.Abs(a.Z) - TextLeader.GetDirectionFactor(a) * b;

            if (y <= b)
                return 0;
            return (int)y;
        }
    }
}
