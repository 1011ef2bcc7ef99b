using System.Collections.Generic;
using Grand;

namespace Snow
{
    /// <summary>Overloads 014_EvroZo calls: open polylines with a width.</summary>
    public abstract partial class Geometry
    {
        public void DrawPolyline(IList<Point2d> ps, double wide) { DrawPolyline(ps, wide, false); }
        public void DrawPolyline(IList<PolyPoint> ps, double wide) { DrawPolyline(ps, wide, false); }
    }
}
