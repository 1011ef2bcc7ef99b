/*
 * A grip that draws, on top of the base grip drawing, an outline made of the given points plus one
 * extra point set 70 units off the midpoint of the first two points, perpendicular to them, on the
 * side chosen by flip.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Snow;
using Grand;

namespace Grips
{
    class RidgeGrip: Snow.Grip
    {
        /// <summary>
        /// Stays null only if construction fails; once set it holds every point of rts followed by
        /// the offset point.
        /// </summary>
        List<Grand.Point2d> outline;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RidgeGrip(Entity owner, Grand.Point3d position, object tag ,Point2d[] rts ,bool flip)
            :base(position, tag)
        {
            outline = null;
            entity = owner;
            Grand.Vector2d moveVec;
            // Uses only rts[0] and rts[1] for the direction, so rts needs at least two points.
            Vector2d direction = rts[1] - rts[0];
            direction = direction.Normal();
            // For rts (0,0) and (100,0) the offset point is (50,0) moved 70 units perpendicular to
            // the x axis, and flip puts it on the opposite side.
            moveVec = direction.Rotate90() * (flip ? -70 : 70);
            outline = rts.ToList();
            outline.Add(rts[0].Mid(rts[1]) + moveVec);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Snow.Geometry geometry, double scale)
        {
            base.Draw(geometry, scale);
            // With no outline, only the base grip is drawn.
            if (outline == null)
                return;
            geometry.DrawPolyline(outline, 3, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SelectDraw(Snow.Geometry geometry, double scale)
        {
            base.SelectDraw(geometry, scale);
            if (outline == null)
                return;
            geometry.DrawPolyline(outline, 3, true);
        }
    }
}
