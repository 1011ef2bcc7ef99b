/*
 * Previews moving a RooGangJinGroupView: the constructor stores a copy and a base point, and each
 * WorldDraw draws a new copy shifted vertically by the cursor's distance from that point.
 */
namespace JigTools
{
    using Grand;
    using Snow;
    using System.Runtime.CompilerServices;
    using UtilityBeam;

    internal class EntityMoveJig : DrawJig
    {
        internal RooGangJinGroupView ClonedEntity;
        private Point3d basePoint;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal EntityMoveJig(Entity entity, Point3d basePoint)
        {
            this.ClonedEntity = null;
            this.basePoint = new Point3d();
            this.ClonedEntity = (RooGangJinGroupView) entity.Copy();
            this.basePoint = basePoint;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal RooGangJinGroupView GetMovedEntity(Point3d currentPoint)
        {
            // Working on a fresh copy keeps ClonedEntity's origin fixed, so shifts never pile up
            // across frames.
            RooGangJinGroupView view = (RooGangJinGroupView) this.ClonedEntity.Copy();
            Vector3d offset = this.basePoint - currentPoint;
            Point3d origin = this.ClonedEntity.Origin;
            // Only Y moves: with base Y 10 and cursor Y 15, the offset is -5, so origin Y 100
            // becomes 105.
            origin.Y -= offset.Y;
            view.Origin = origin;
            return view;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WorldDraw(Point3d point, Snow.Geometry geometry)
        {
            RooGangJinGroupView view = this.GetMovedEntity(point);
            view.Draw(geometry);
        }
    }
}
