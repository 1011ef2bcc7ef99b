/*
 * Previews a view moved from a base point by the cursor: the constructor keeps a copy of the
 * entity, and WorldDraw draws the copy that BuildDisplacedView makes from it, shifted whole when
 * IsCopyOrZiYouHua holds and otherwise moved only in Offset's Y.
 */
namespace Drafting.Displacement
{
    using Grand;
    using Snow;

    class DisplacedViewJig : DrawJig
    {
        internal UtilityBeam.ChangGangJinView SourceView;
        Point3d basePoint;
        internal DisplacedViewJig(Entity entity, Point3d basePoint)
        {
            this.SourceView = null;
            this.basePoint = default(Point3d);
            this.SourceView = (UtilityBeam.ChangGangJinView)entity.Copy();
            this.basePoint = basePoint;
        }
        internal UtilityBeam.ChangGangJinView BuildDisplacedView(Point3d cursor)
        {
            UtilityBeam.ChangGangJinView view = (UtilityBeam.ChangGangJinView)SourceView.Copy();
            var displacement = this.basePoint - cursor;
            var offset = SourceView.Offset;
            if (SourceView.IsCopyOrZiYouHua()) view.ShiftBy(displacement);
            else
            {
                // Base (0,0) and cursor (5,30) give displacement (-5,-30), so Offset.Y grows by 30
                // and X stays the same.
                offset.Y -= displacement.Y;
                view.Offset = offset;
            }
            
            return view;
        }
        public override void WorldDraw(Point3d cursor, Geometry geometry)
        {
            var copy = BuildDisplacedView(cursor);

            copy.Draw(geometry);
        }
    }
}
