/*
 * Draws a live preview of one pile entity that moves with the point passed to each redraw call.
 */
using Snow;
using Grand;
using System.Runtime.CompilerServices;
namespace PileModel.Jigs
{
    class PileDrawJig : DrawJig
    {
        internal ZhuangGouJian.DoublePileEntity PileEntity;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal PileDrawJig()
        {
            PileEntity = new ZhuangGouJian.DoublePileEntity();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WorldDraw(Point3d np, Geometry geom)
        {
            // The same entity is reused on every call, so only its origin changes; it is set from
            // the point in 2D before drawing.
            PileEntity.Origin = np.To2d();
            PileEntity.Draw(geom);
        }
    }
}
