using System.Collections.Generic;
using Grand;

namespace Snow.Poly
{
    /// <summary>The closed outlines that make up a polygon with holes (see ComplexPolygon).</summary>
    public static class PolygonContours
    {
        /// <summary>One closed outline: an outer boundary or a hole.</summary>
        public class Contour : Polygon
        {
            Contour(IList<Point2d> pts) : base(pts) { }

            /// <summary>
            /// The outline of pts without repeated vertices, or null when it encloses no area
            /// (as Polygon.Create).
            /// </summary>
            public static Contour MakePolygon(IList<Point2d> pts)
            {
                Polygon pg = Polygon.Create(pts);
                return pg == null ? null : new Contour(pg);
            }
        }
    }
}
