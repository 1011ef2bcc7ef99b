/*
 * Draws a grip marker as a plus-shaped cross at the grip point: green when idle, red when
 * selected. The selected form also marks the offset end, Point + V, with a square and joins it to
 * the grip point with a line.
 */
using Grand;
using Snow;

namespace CrossGrips
{
    class CrossGrip : Snow.Grip
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CrossGrip(Point3d offsetPoint, object entity) : base(offsetPoint, entity)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Draw(Geometry gm, double scl)
        {
            // push matrix
            gm.PushMatrix();
            // translate
            gm.Translated(this.Point);
            // scale
            gm.Scaled(scl, scl, 1.0);
            // color
            gm.SetColor(UtilityBeam.VerClass.GreenLine);
            // draw
            gm.DrawPolyline(new Point2d[] { new Point2d(8, 0), new Point2d(-8, 0) }, 4, false);
            gm.DrawPolyline(new Point2d[] { new Point2d(0, 8), new Point2d(0, -8) }, 4, false);

            // pop matrix
            gm.PopMatrix();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SelectDraw(Geometry gm, double scl)
        {
            // Translating and then scaling keeps the ±8 arms the same size relative to the view
            // scale. PopMatrix below restores the matrix before the end marker is drawn.
            gm.PushMatrix();
            gm.Translated(this.Point);
            gm.Scaled(scl, scl, 1.0);
            gm.SetColor(UtilityBeam.VerClass.RedLine);
            gm.DrawPolyline(new Point2d[] { new Point2d(8, 0), new Point2d(-8, 0) }, 4, false);
            gm.DrawPolyline(new Point2d[] { new Point2d(0, 8), new Point2d(0, -8) }, 4, false);
            gm.PopMatrix();

            // This runs after PopMatrix, so the end point and the square are in untransformed
            // coordinates.
            var V = this.Point + this.V;

            // The half-width matches the scaled cross arms. For example, scl 2 gives a square 32
            // units wide.
            var size = 8d * scl;
            // These are the four corners of a closed polyline of width 1 around the end point.
            gm.DrawPolyline(new[] { new Point2d(V.X - size, V.Y - size), new Point2d(V.X - size, V.Y + size), new Point2d(V.X + size, V.Y + size), new Point2d(V.X + size, V.Y - size) }, 1.0, true);

            gm.DrawLine(this.Point, V);
        }
    }
}
