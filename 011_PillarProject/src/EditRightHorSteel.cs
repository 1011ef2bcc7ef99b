/*
 * Draws a horizontal bar in the right view as a thick Thistle polyline. The points come from
 * EditHorSteel.GetHorPoints for the start point and are shifted vertically so the second point
 * sits at the given y.
 */
using System.Collections.Generic;
using System.Linq;
using Forming;
using Grand;
using PillarOper;

namespace PillarProject
{
    class EditRightHorSteel:Figure
    {
        internal EditHorSteel mHorSteel;
        internal List<Pointf> mPoints = new List<Pointf>();
        private int mJianJu;
        private Pointf mStartPoint;
        private int mY;

        internal EditRightHorSteel(EditHorSteel steel, int y, int jj, Pointf stPoint)
        {
            mHorSteel = steel;
            mY = y;
            mStartPoint = stPoint;
            mPoints = steel.GetHorPoints(mStartPoint);
            mJianJu = jj;
        }

        protected override void Draw(Forming.Monitor g)
        {
            // Shifts by y minus the second point's Y, e.g. mY 200 and mPoints[1].Y 150 give 50.
            // Fewer than two points makes the index throw.
            Vectorf vf = new Vectorf(0,mY-mPoints[1].Y);
            Draw(g, mPoints, vf);
        }

        private void Draw(Forming.Monitor g, List<Pointf> pts, Vectorf vf)
        {
            // Select builds a shifted copy, so mPoints keeps its unshifted coordinates between
            // repaints.
            pts = pts.Select(p => p + vf).ToList();
            g.SetColor(System.Drawing.Color.Thistle);
            g.DrawPolyline(pts, 12f, false);
        }
    }
}
