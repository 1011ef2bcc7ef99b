/*
 * Collects contours for a polygon with holes, turning each added 2D point path into a contour and
 * keeping only paths that conversion accepts.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Snow.Poly
{
    /// <summary>
    /// polygon having hole
    /// </summary>
    public class ComplexPolygon
    {
        List<PolygonContours.Contour> polyVers;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddPath(IList<Grand.Point2d> pts)
        {
            var pp = PolygonContours.Contour.MakePolygon(pts);
            // A null contour is dropped without error, so the path adds nothing.
            if (pp != null) polyVers.Add(pp);
            return;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ComplexPolygon()
        {
            polyVers = new List<PolygonContours.Contour>();
        }
    }
}
