/*
 * Grip that previews and places a reference line. When selected, it draws a horizontal arrow from
 * the grip point to the x of the end point Point + V, then a vertical line at that x. Typed text
 * is read as a distance. A nonzero distance adds a UtilityBeam.ReferenceLine that many units from
 * the grip, toward the end's side, inside one recorded document change.
 */
using Grand;
using Snow;

namespace ReferenceGrips
{
    class ReferenceLineGrip : Snow.Grip
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ReferenceLineGrip(Point3d offsetPoint, Snow.Entity entity) : base(offsetPoint, entity)
        {
            this.entity = entity;
            // Typed text on this grip is routed to OnInputString.
            this.InputString = OnInputString;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SelectDraw(Geometry geometry, double scale)
        {
            var endPoint = (Point + this.V).To2d();

            // dirX is +1 when the end is right of or level with the grip, so the barbs point back
            // toward the grip. dirY is +1 when the end is below or level.
            var dirX = Point.X <= endPoint.X ? 1 : -1;
            var dirY = endPoint.Y <= Point.Y ? 1 : -1;


            geometry.SetColor(UtilityBeam.VerClass.GreenLine);
            geometry.DrawLine(Point, new Point3d(endPoint.X, Point.Y, 0));
            // Each barb runs 100 units back along x and 70 units up or down from the arrow tip.
            geometry.DrawLine(endPoint.X, Point.Y, endPoint.X - 100 * dirX, Point.Y + 70);
            geometry.DrawLine(endPoint.X, Point.Y, endPoint.X - 100 * dirX, Point.Y - 70);

            // The vertical line starts 200 units past the grip's y on the side away from the end,
            // and runs to the end's y.
            geometry.DrawLine(endPoint.X, Point.Y + 200 * dirY, endPoint.X, endPoint.Y);
        }

        //文字列入力
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool OnInputString(Entity entity, Snow.Grip grip, string text, Point3d point3d)
        {
            var distance = BeamSettings.GeometryHelpers.ParseFirstInt(text);

            // A zero distance adds nothing.
            if (distance == 0) return false;

            var endPoint = (Point + this.V).To2d();
            var toRight = Point.X <= endPoint.X;
            // For example, with distance 500 and the end to the left, x is the rounded grip x
            // minus 500.
            var x = BeamSettings.GeometryHelpers.RoundToTenth(Point.X) + (toRight ? 1 : -1) * distance;
            // The line's y is the passed grip's rounded y plus 200, which matches the preview's
            // vertical offset.
            var line = new UtilityBeam.ReferenceLine(x, (short)(BeamSettings.GeometryHelpers.RoundToTenth(grip.Point.Y) + 200), toRight);
            var doc = grip.entity.Doc();
            // Bracketing the addition records it as a single change.
            doc.StartRecord();
            doc.AddEntity(line);
            doc.EndRecord();

            return false;
        }
    }
}
