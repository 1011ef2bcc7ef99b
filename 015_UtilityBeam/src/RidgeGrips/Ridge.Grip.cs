/*
 * Provides the end grip of a ridge chain, drawn as a green cross. While selected, it shows a red
 * cross, a line from FirstAnchor through the dragged handle to SecondAnchor, and a small square at
 * the handle. Dragging more than 50 past the chosen end replaces these with a length dimension and
 * sets IsLabelShown. InsertSegment, the InputString handler, checks that flag before parsing a
 * typed length, then links a new Ridge before the head or after the rightmost object and refreshes
 * positions within one record.
 */
using System.Text.RegularExpressions;
using Snow;
using Grand;
using UtilityBeam;

namespace RidgeGrips
{
    internal class RidgeGrip : Grip
    {
        internal int Direction;
        internal Point2d FirstAnchor;
        internal Point2d SecondAnchor;
        private Vector2d firstDirection;
        private Vector2d secondDirection;
        private double originalLength;
        internal bool IsLabelShown;

        /// <summary>
        /// A grip at point (the middle of the end segment first..second) carrying data. Dragging
        /// it more than 50 past the anchor at its end shows the length, which InsertSegment
        /// takes when typed.
        /// </summary>
        internal RidgeGrip(Point2d point, object data, int direction, Point2d first, Point2d second) : base(point, data)
        {
            Direction = direction;
            FirstAnchor = first;
            SecondAnchor = second;
            // These are unit vectors pointing outward past each end along the segment; the drag
            // offset is projected onto them.
            firstDirection = (first - second).Normal();
            secondDirection = (second - first).Normal();
            originalLength = (first - point).Length();
            InputString = InsertSegment;
        }

        public override void Draw(Geometry geometry, double scale)
        {
            // The cross is drawn in a frame translated to Point and scaled by scale, giving arms 8
            // times scale long; PopMatrix restores the frame.
            geometry.PushMatrix();
            geometry.Translated(Point);
            geometry.Scaled(scale, scale, 1d);
            geometry.SetColor(VerClass.GreenLine);
            geometry.DrawPolyline(new Point2d[] { new Point2d(8d, 0d), new Point2d(-8d, 0d) }, 3d, false);
            geometry.DrawPolyline(new Point2d[] { new Point2d(0d, 8d), new Point2d(0d, -8d) }, 3d, false);
            geometry.PopMatrix();
        }

        public override void SelectDraw(Geometry geometry, double scale)
        {
            geometry.PushMatrix();
            geometry.Translated(Point);
            geometry.Scaled(scale, scale, 1d);
            geometry.SetColor(VerClass.RedLine);
            geometry.DrawPolyline(new Point2d[] { new Point2d(8d, 0d), new Point2d(-8d, 0d) }, 3d, false);
            geometry.DrawPolyline(new Point2d[] { new Point2d(0d, 8d), new Point2d(0d, -8d) }, 3d, false);
            geometry.PopMatrix();

            Point2d handle = (Point + base.V).To2d();
            Vector2d side, offset;
            if (Direction == -1)
            {
                double projection = firstDirection * base.V.To2d();
                // The dot product measures how far the drag goes outward past the first end. A
                // sideways drag adds nothing, so only movement along the segment counts toward
                // originalLength + 50.
                if (projection > originalLength + 50d)
                {
                    geometry.SetColor(VerClass.GreenLine);
                    side = firstDirection.Rotate90();
                    // This draws a 300-long tick across the segment at the anchor, the line to the
                    // handle, and a tick across that line at the handle. The distance text,
                    // rounded by RoundToTenth, is drawn between them.
                    geometry.DrawLine(FirstAnchor + side * 150d, FirstAnchor - side * 150d);
                    geometry.DrawLine(handle, FirstAnchor);
                    offset = handle - FirstAnchor;
                    offset = offset.Normal();
                    side = offset.Rotate90();
                    geometry.DrawLine(handle + side * 150d, handle - side * 150d);
                    string prefix = StringResources.StringTable.GetString2(52284);
                    offset = handle - FirstAnchor;
                    Geometry.DrawLineString(geometry, prefix + BeamSettings.GeometryHelpers.RoundToTenth(offset.Length()).ToString(), handle, FirstAnchor, 150d, 20d, 0.7);
                    // Returning here skips the rubber-band drawing; the flag tells InsertSegment
                    // that a length is on screen.
                    IsLabelShown = true;
                    return;
                }
            }
            else if (Direction == 1)
            {
                double projection = secondDirection * base.V.To2d();
                if (projection > originalLength + 50d)
                {
                    geometry.SetColor(VerClass.GreenLine);
                    side = secondDirection.Rotate90();
                    geometry.DrawLine(SecondAnchor + side * 150d, SecondAnchor - side * 150d);
                    geometry.DrawLine(handle, SecondAnchor);
                    offset = handle - SecondAnchor;
                    offset = offset.Normal();
                    side = offset.Rotate90();
                    geometry.DrawLine(handle + side * 150d, handle - side * 150d);
                    string prefix = StringResources.StringTable.GetString2(52294);
                    offset = handle - SecondAnchor;
                    Geometry.DrawLineString(geometry, prefix + BeamSettings.GeometryHelpers.RoundToTenth(offset.Length()).ToString(), handle, SecondAnchor, 150d, 20d, 0.7);
                    IsLabelShown = true;
                    return;
                }
            }
            IsLabelShown = false;
            geometry.DrawPolyline(new Point2d[] { FirstAnchor, handle, SecondAnchor }, 2d, false);
            // The half-side is multiplied by scale because the square is drawn outside the scaled
            // frame.
            double half = 5d * scale;
            geometry.DrawPolyline(new Point2d[]
            {
                new Point2d(handle.X - half, handle.Y - half),
                new Point2d(handle.X - half, handle.Y + half),
                new Point2d(handle.X + half, handle.Y + half),
                new Point2d(handle.X + half, handle.Y - half)
            }, 1d, true);
        }

        private bool InsertSegment(Entity entity, Grip grip, string input, Point3d target)
        {
            if (Direction == 0 || !IsLabelShown)
                return false;
            Regex number = new Regex(StringResources.StringTable.GetString2(52304));
            if (!number.IsMatch(input))
                return false;
            // The parsed length is a whole number, so the new end lies an integer distance from
            // its anchor.
            int length = int.Parse(number.Match(input).Value);
            UtilityViewBase view = (UtilityViewBase)entity;
            SnowDraw draw = entity.Doc();
            draw.StartRecord();
            draw.AddRecord(new RevokeModify(entity));
            // For -1, the new ridge is placed length units from FirstAnchor toward target and made
            // the new head.
            if (Direction == -1)
            {
                Vector2d offset = (target.To2d() - FirstAnchor).Normal() * length;
                RooBase first = view.head;
                Ridge ridge = new Ridge(FirstAnchor + offset, view);
                ridge.RightObject = first;
                first.LeftObject = ridge;
                view.head = ridge;
            }
            else
            {
                Vector2d offset = (target.To2d() - SecondAnchor).Normal() * length;
                // FindRightmost walks from the head to the last linked object, which receives the
                // new ridge on its right.
                RooBase last = view.head.FindRightmost();
                Ridge ridge = new Ridge(SecondAnchor, view);
                ridge.RightObject = new BasePoint(SecondAnchor + offset);
                last.RightObject = ridge;
                ridge.LeftObject = last;
            }
            // Positions are recomputed from the head, which may now be the new ridge.
            view.head.RefreshPositions();
            draw.EndRecord();
            return false;
        }
    }
}
