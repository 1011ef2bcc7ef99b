/*
 * Grip for a reference line that changes the line's XLen from typed input. Direction is +1 or -1
 * from the boolean tag and sets the sign of every change, while Offset shifts the selected-state
 * preview along X. Typed text with a number either edits the line in place or, when it starts with
 * C, adds an edited copy to the document.
 */
using Grand;
using Snow;
using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using UtilityBeam;

namespace ReferenceGrips2
{
    class ReferenceLineGrip : Grip
    {
        internal int Direction;
        internal int Offset;

        public ReferenceLineGrip(Point3d point, object tag) : base(point, tag)
        {
            Direction = -1;
            Offset = 0;
            // Tag true gives +1 and false gives -1; a tag that is not a bool makes this cast
            // throw.
            Direction = (bool)tag ? 1 : -1;
            InputString += OnInputString;
        }

        public override void Draw(Geometry geometry, double scale)
        {
            DrawMarker(geometry, scale, Color.DarkRed, Point);
        }

        void DrawMarker(Geometry geometry, double scale, Color color, Point3d position)
        {
            geometry.PushMatrix();
            geometry.SetColor(color);
            geometry.Translated(position);
            geometry.Scaled(scale, scale, 1.0);
            // A 12-unit square centered on position, multiplied by scale in X and Y.
            geometry.FillRectangle(new Point2d(-6.0, -6.0), 12.0, 12.0);
            geometry.PopMatrix();
        }

        public override void SelectDraw(Geometry geometry, double scale)
        {
            Point3d moved = new Point3d(Point.X + Offset, Point.Y, 0.0);

            DrawMarker(geometry, scale, VerClass.GreenLine, moved);

            geometry.DrawLine(moved.X, Point.Y - 30.0, moved.X, Point.Y + 30.0);
            geometry.DrawLine(Point.X, Point.Y, moved.X, Point.Y);
            geometry.DrawLine(Point.X, Point.Y - 30.0, Point.X, Point.Y + 30.0);

            // The label's end points go in ascending X order, so a negative Offset starts from the
            // moved marker.
            if (Offset < 0)
                Geometry.DrawLineString(geometry, (Offset * Direction).ToString(), new Point2d(moved.X, Point.Y), Point.To2d(), 150.0, 20.0, 0.7);
            else
                Geometry.DrawLineString(geometry, (Offset * Direction).ToString(), Point.To2d(), new Point2d(moved.X, Point.Y), 150.0, 20.0, 0.7);
        }

        bool OnInputString(Entity entity, Grip grip, string input, Point3d point)
        {
            Regex numberPattern = new Regex("[-+]?[0-9]*\\.?[0-9]+");

            if (!numberPattern.IsMatch(input)) return false;

            // Only the first number counts and is rounded to an integer: "C12.6" gives 13, so with
            // Direction -1 the copy's XLen drops by 13.
            int value = (int)Math.Round(double.Parse(numberPattern.Match(input).Value, CultureInfo.InvariantCulture));

            if (input.ToUpper().StartsWith("C"))
            {
                ReferenceLine copy = (ReferenceLine)entity.Copy();
                SnowDraw doc = grip.entity.Doc();
                copy.XLen += value * Direction;
                // Adding the copy between StartRecord and EndRecord groups it as one recorded
                // change.
                doc.StartRecord();
                doc.AddEntity(copy);
                doc.EndRecord();
            }
            else
            {
                ReferenceLine line = (ReferenceLine)entity;
                line.XLen += value * Direction;
            }

            return true;
        }
    }
}
