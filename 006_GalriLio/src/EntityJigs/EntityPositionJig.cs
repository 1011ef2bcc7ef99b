/*
 * Previews a defence entity while a position is chosen: each redraw moves the entity's origin to
 * the given point and draws it.
 */
using Snow;
using Grand;

namespace EntityJigs
{
    class EntityPositionJig : DrawJig
    {
        internal GalriLio.DefenceEntity Entity = null;

        internal EntityPositionJig(GalriLio.DefenceEntity a = null)
        {
            // Without an entity, a door entity built at new Point2d() is used, so Entity is always
            // set.
            if (a != null)
                Entity = a;
            else
                Entity = GalriLio.DefenceEntity.CreateDoorEntity(new Point2d());
        }

        public override void WorldDraw(Point3d p, Geometry g)
        {
            Entity.Origin = p;
            Entity.Draw(g);
        }

    }
}
