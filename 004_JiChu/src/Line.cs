/*
 * Two rubber-band previews built on Snow.DrawJig, whose WorldDraw gets the cursor point and a
 * geometry target: LineJig outlines the closed rectangle spanned by its base point and the cursor,
 * and PointJig draws an open red polyline whose last vertex follows the cursor.
 */
using Grand;
using Snowf;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace JiChu
{
    public class LineJig : Snow.DrawJig
    {
        Point2d ptBase;
        public LineJig(Point2d pt)
        {
            ptBase = pt;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WorldDraw(Point3d pt, Snow.Geometry g)
        {
            Bound2d nBnd = new Bound2d(ptBase, pt.To2d());
            Point2d[] pts = new Point2d[]
            { new Point2d(nBnd.X1,nBnd.Y1),
            new Point2d(nBnd.X2,nBnd.Y1),
            new Point2d(nBnd.X2,nBnd.Y2),
            new Point2d(nBnd.X1,nBnd.Y2)};
            g.DrawPolyline(pts, true);
        }
    }
    public class PointJig : Snow.DrawJig
    {
        public List<Point2d> mPts;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PointJig(Point2d pt)
        {
            mPts = new List<Point2d>();
            // The seed point appears twice so that the second copy can serve as the moving vertex
            // that WorldDraw overwrites.
            mPts = new List<Point2d>() { pt, pt };
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WorldDraw(Point3d pt, Snow.Geometry g)
        {
            mPts[mPts.Count - 1] = pt.To2d();
            g.SetColor(Color.Red);
            g.DrawPolyline(mPts, false);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(Point2d pt)
        {
            // Pins the moving vertex at pt and appends a new moving vertex, e.g. [A,A] becomes
            // [A,B,B].
            mPts[mPts.Count - 1] = pt;
            mPts.Add(pt);
        }
    }
}
