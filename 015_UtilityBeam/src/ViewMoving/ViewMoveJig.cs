/*
 * Previews dragging a PingGangJinView vertically: each WorldDraw draws a new copy shifted by the
 * cursor's Y offset from the stored base point.
 */
using Snow;
using System.Speech.AudioFormat;
using Etable;
using Grand;
using System.Windows.Forms;

namespace ViewMoving
{
    class ViewMoveJig : DrawJig
    {
        internal UtilityBeam.PingGangJinView SourceView = null;
        Point3d basePoint;

        internal ViewMoveJig(Entity entity, Point3d point)
        {
            SourceView = (UtilityBeam.PingGangJinView)entity.Copy();
            basePoint = point;
        }

        internal UtilityBeam.PingGangJinView GetShiftedView(Point3d point)
        {
            var block = (UtilityBeam.PingGangJinView)SourceView.Copy();
            Vector3d vector = basePoint - point;
            var 插入点 = SourceView.MovePoint;
            // Only Y changes, by cursor minus base: base Y 10, cursor Y 15 gives vector.Y -5, so Y
            // rises by 5.
            插入点.Y = 插入点.Y - vector.Y;
            block.MovePoint = 插入点;
            return block;
        }

        public override void WorldDraw(Point3d point, Geometry g)
        {
            var block = GetShiftedView(point);
            block.Draw(g);
        }
    }

}
