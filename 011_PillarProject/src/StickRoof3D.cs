/*
 * Draws a closed polygon, shifted by a stored offset, as a blended blue fill under a white
 * outline.
 */
using Grand;
using Snow;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PillarProject
{
    class StickRoof3D : Entity
    {
        private Point3d[] mPts;
        private Point3d mMovePoint;

        internal StickRoof3D(IList<Point3d> pts, Point3d pt)
        {
            this.mPts = pts.ToArray();
            this.mMovePoint = pt;
        }

        public override void Draw(Snow.Geometry g)
        {
            // The push/pop pair keeps the translation local to this entity, so later drawing is
            // not shifted.
            g.PushMatrix();
            g.Translated(this.mMovePoint);
            g.SetMode(Snow.GMode.kEdgeLine);
            g.SetColor(Color.Blue);
            // Blending is on only for the fill; the outline is drawn after it is off.
            g.EnableBlend();
            g.FillPolyline(this.mPts);
            g.DisableBlend();
            g.SetColor(Color.White);
            g.DrawPolyline(this.mPts, true);
            g.SetMode(Snow.GMode.kEdgeLine);
            g.PopMatrix();
        }
    }
}
