/*
 * Provides the end grip of a pillar chain. When selected, it draws a line from FirstAnchor through
 * the dragged handle to SecondAnchor. Once the handle passes the anchor at its Direction end by
 * more than 50, it draws a length dimension instead. SelectDraw records in IsLabelShown whether
 * that dimension was drawn, and InsertSegment, set as the InputString handler, reads the flag, so
 * typed input only acts after a frame that showed the length. A typed length then adds a Pillar at
 * the head or tail of the view's linked chain inside one record.
 */
using System.Text.RegularExpressions;
using Snow;
using Grand;
using UtilityBeam;

namespace PillarGrips
{
    internal class PillarGrip : Grip
    {
        /// <summary>
        /// -1 measures past FirstAnchor and inserts at the head, 1 measures past SecondAnchor and
        /// appends after the rightmost object, and 0 never shows a length or inserts.
        /// </summary>
        internal int Direction;
        internal Point2d FirstAnchor;
        internal Point2d SecondAnchor;
        private Vector2d firstDirection;
        private Vector2d secondDirection;
        /// <summary>
        /// Distance from FirstAnchor to the grip point; the Direction 1 test uses this same
        /// threshold against SecondAnchor.
        /// </summary>
        private double originalLength;
        internal bool IsLabelShown;

        /// <summary>
        /// A grip at point (the middle of the end segment first..second) carrying data. Dragging
        /// it more than 50 past the anchor at its end shows the length, which InsertSegment
        /// takes when typed.
        /// </summary>
        internal PillarGrip(Point2d point, object data, int direction, Point2d first, Point2d second) : base(point, data)
        {
            Direction = direction;
            FirstAnchor = first;
            SecondAnchor = second;
            firstDirection = (first - second).Normal();
            secondDirection = (second - first).Normal();
            originalLength = (first - point).Length();
            InputString = InsertSegment;
        }

        public override void Draw(Geometry geometry, double scale)
        {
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

            // The handle is the grip point moved by base.V.
            Point2d handle = (Point + base.V).To2d();
            Vector2d side, offset;
            if (Direction == -1)
            {
                // Example with FirstAnchor (0,0), SecondAnchor (200,0) and point (100,0):
                // firstDirection is (-1,0) and originalLength is 100. Dragging by (-160,0)
                // projects to 160 > 150, so the label shows, with handle at (-60,0) and length 60.
                double projection = firstDirection * base.V.To2d();
                if (projection > originalLength + 50d)
                {
                    geometry.SetColor(VerClass.GreenLine);
                    side = firstDirection.Rotate90();
                    geometry.DrawLine(FirstAnchor + side * 150d, FirstAnchor - side * 150d);
                    geometry.DrawLine(handle, FirstAnchor);
                    offset = handle - FirstAnchor;
                    offset = offset.Normal();
                    side = offset.Rotate90();
                    geometry.DrawLine(handle + side * 150d, handle - side * 150d);
                    string prefix = StringResources.StringTable.GetString2(52354);
                    offset = handle - FirstAnchor;
                    Geometry.DrawLineString(geometry, prefix + BeamSettings.GeometryHelpers.RoundToTenth(offset.Length()).ToString(), handle, FirstAnchor, 150d, 20d, 0.7);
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
                    string prefix = StringResources.StringTable.GetString2(52366);
                    offset = handle - SecondAnchor;
                    Geometry.DrawLineString(geometry, prefix + BeamSettings.GeometryHelpers.RoundToTenth(offset.Length()).ToString(), handle, SecondAnchor, 150d, 20d, 0.7);
                    IsLabelShown = true;
                    return;
                }
            }
            // This point is reached when Direction is not ±1 or the drag is no more than 50 past
            // the end; clearing the flag makes later typed input do nothing.
            IsLabelShown = false;
            geometry.DrawPolyline(new Point2d[] { FirstAnchor, handle, SecondAnchor }, 2d, false);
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
            // IsLabelShown comes from the latest SelectDraw, so input is taken only if that frame
            // drew the length.
            if (Direction == 0 || !IsLabelShown)
                return false;
            // The pattern comes from the string table; its first match must parse as an int, which
            // becomes the new segment length.
            Regex number = new Regex(StringResources.StringTable.GetString2(52378));
            if (!number.IsMatch(input))
                return false;
            int length = int.Parse(number.Match(input).Value);
            UtilityViewBase view = (UtilityViewBase)entity;
            SnowDraw draw = entity.Doc();
            // The record is opened and the entity added with RevokeModify before any link changes,
            // and closed after RefreshPositions, so the whole insertion is one record.
            draw.StartRecord();
            draw.AddRecord(new RevokeModify(entity));
            if (Direction == -1)
            {
                // The new pillar sits length units from FirstAnchor toward target and becomes the
                // head, linked to the left of the old head.
                Vector2d offset = (target.To2d() - FirstAnchor).Normal() * length;
                RooBase first = view.head;
                Pillar pillar = new Pillar(FirstAnchor + offset, view);
                pillar.RightObject = first;
                first.LeftObject = pillar;
                view.head = pillar;
            }
            else
            {
                Vector2d offset = (target.To2d() - SecondAnchor).Normal() * length;
                RooBase last = view.head.FindRightmost();
                // At the tail, the new pillar sits on SecondAnchor after the rightmost object, and
                // a BasePoint length units toward target ends the chain on its right.
                Pillar pillar = new Pillar(SecondAnchor, view);
                pillar.RightObject = new BasePoint(SecondAnchor + offset);
                last.RightObject = pillar;
                pillar.LeftObject = last;
            }
            view.head.RefreshPositions();
            draw.EndRecord();
            // False is returned on every path, including after an insertion.
            return false;
        }
    }
}
