/*
 * Draws a defence entity's marker, its other markers and a line from a base point to the given
 * point. Once a base point is set, the marker stays there and turns toward the cursor.
 */
using Snow;
using Grand;

namespace RubberBandJigs
{
    internal class RubberBandLineJig : DrawJig
    {
        internal Point3d? LastPoint;
        internal GalriLio.DefenceEntity Entity;

        internal RubberBandLineJig(GalriLio.DefenceEntity a)
        {
            LastPoint = null;
            Entity = a;
        }

        /// <summary>With the base point already picked: the symbol stays there and turns toward the cursor.</summary>
        internal RubberBandLineJig(GalriLio.DefenceEntity a, Point3d basePoint) : this(a)
        {
            LastPoint = basePoint;
        }

        public override void WorldDraw(Point3d p, Geometry g)
        {
            Point3d basePoint = p;
            if (LastPoint.HasValue)
            {
                basePoint = LastPoint.Value;
                Vector2d direction = p.To2d() - basePoint.To2d();
                direction = direction.Normal();
                // Z holds the heading angle rather than a height. The updated point is stored back
                // so that the next redraw starts from it. For example, base (0,0) and p (0,5) give
                // the direction (0,1).
                basePoint.Z = direction.Angle();
                LastPoint = basePoint;
            }
            Entity.DrawMarker(basePoint, g);
            Entity.DrawMarkers(g);
            g.DrawLine(basePoint.To2d(), p.To2d());
        }
    }
}
