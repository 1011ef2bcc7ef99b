/*
 * Previews a copy of a reference line whose XLen follows the cursor's X, rounded to a tenth on
 * each redraw; the passed entity is not changed.
 */
using BeamSettings;
using Grand;
using Snow;

namespace ReferenceJigs
{
    class ReferenceLineJig : DrawJig
    {
        internal UtilityBeam.ReferenceLine Line;

        public ReferenceLineJig(Entity entity)
        {
            Line = null;
            Line = (UtilityBeam.ReferenceLine)entity.Copy();
        }

        public override void WorldDraw(Point3d point, Geometry geometry)
        {
            Line.XLen = GeometryHelpers.RoundToTenth(point.X);

            Line.Draw(geometry);
        }
    }
}
