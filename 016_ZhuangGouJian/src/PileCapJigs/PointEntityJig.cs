/*
 * Previews a pile cap under the cursor while it is placed: each redraw moves the entity's Origin
 * to the cursor point, then draws it.
 */
using Snow;
using Grand;
namespace PileCapJigs
{
    using Point2d = Grand.Point2d;
    using 天文台承台F = ZhuangGouJian.ObservatoryEntity;

    internal class PointEntityJig : Snow.DrawJig
    {
        internal 天文台承台F pileCapEntity;
        /// <summary>
        /// 画鼠标下模块
        /// </summary>
        public override void WorldDraw(Grand.Point3d point, Geometry g)
        {
            pileCapEntity.Origin = point.To2d();
 
            pileCapEntity.Draw(g);
        }

        internal PointEntityJig(天文台承台F a = null)
        {
            // Without an entity given, a new one with default sizes is previewed.
            if (a != null) pileCapEntity = a;  else   pileCapEntity = new 天文台承台F();
        }
    }
}
