using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Forming;
using Grand;

namespace PillarProject
{
    /// <summary>
    /// Horizontal bar as seen in plan in the left view (LeftEdit), moved by the storey's view
    /// offset. PosType is the storey: 1 above, 0 this one, -1 below. The colour is left to the
    /// subclasses (OutHorSteel, InerHorSteel), which set it before the base draw.
    /// </summary>
    class EditHorSteel : Figure
    {
        internal List<Pointf> mPoints;
        private int mPosType;

        internal EditHorSteel(IList<Point2d> pts, Vectorf vf, int posType)
        {
            // As with EditLeftSteel, the view offset is baked in at construction.
            mPoints = pts.Select(p => (Pointf)p + vf).ToList();
            mPosType = posType;
        }

        internal int PosType
        {
            get { return mPosType; }
        }

        /// <summary>
        /// The bar unrolled for the elevation view (EditRightHorSteel): X runs along the bar, from
        /// where its run starts measured from stPoint along the first run, adding each run's
        /// length; the hook ends keep the X of the point they hang on and take their sideways
        /// length as Y, so they show as ticks off a bar at Y 0. A list of fewer than four points
        /// (no hooks) is unrolled as runs only.
        /// </summary>
        internal List<Pointf> GetHorPoints(Pointf stPoint)
        {
            List<Pointf> res = new List<Pointf>();
            int n = mPoints.Count;
            if (n == 0)
                return res;
            bool hooks = n >= 4;
            int first = hooks ? 1 : 0;
            int last = hooks ? n - 2 : n - 1;

            Vectorf dir = first < last ? (mPoints[first + 1] - mPoints[first]).Normal() : Vectorf.XAxis;
            float x = (mPoints[first] - stPoint) * dir;
            List<Pointf> run = new List<Pointf> { new Pointf(x, 0f) };
            for (int i = first + 1; i <= last; i++)
            {
                x += (mPoints[i] - mPoints[i - 1]).Length();
                run.Add(new Pointf(x, 0f));
            }
            if (!hooks)
                return run;

            // The hook's side is read off the run it hangs on: left of the run is +Y.
            Vectorf lastDir = (mPoints[last] - mPoints[last - 1]).Normal();
            res.Add(new Pointf(run[0].X, (mPoints[0] - mPoints[first]) * dir.R90));
            res.AddRange(run);
            res.Add(new Pointf(run[run.Count - 1].X, (mPoints[n - 1] - mPoints[last]) * lastDir.R90));
            return res;
        }

        protected override void Draw(Monitor g)
        {
            g.DrawPolyline(mPoints, 12f, false);
        }
    }

    /// <summary>
    /// Outer horizontal bar, drawn green like the outer vertical bars (OutVertEditSteelArray).
    /// </summary>
    class OutHorSteel : EditHorSteel
    {
        internal OutHorSteel(IList<Point2d> pts, Vectorf vf, int posType)
            : base(pts, vf, posType)
        {
        }

        protected override void Draw(Monitor g)
        {
            g.SetColor(Color.Green);
            base.Draw(g);
        }
    }
}
