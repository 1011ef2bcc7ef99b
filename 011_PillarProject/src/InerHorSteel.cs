/*
 * A horizontal bar variant that sets red before the base EditHorSteel drawing. Its constructor
 * passes points, offset and position type straight to the base.
 */
using System.Collections.Generic;
using Forming;
using Grand;
using System.Drawing;

namespace PillarProject
{
    class InerHorSteel:EditHorSteel
    {
        internal InerHorSteel(IList<Point2d> pts, Vectorf vf, int posType)
            : base(pts, vf, posType)
        {
        }

        protected override void Draw(Monitor g)
        {
            g.SetColor(Color.Red);
            base.Draw(g);
        }
    }
}
