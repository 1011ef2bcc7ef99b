using Grand;
using Plotting;

namespace Snow
{
    public partial class ExtendEntity
    {
        /// <summary>
        /// Where the line through s first meets the drawn boundaries before its start and after its
        /// end; null where it meets none.
        /// </summary>
        public void Intersect(SegmentLine2d s, ref Point2d? start, ref Point2d? end)
        {
            IntersectionTracer t = new IntersectionTracer(s);
            foreach (Entity e in Boundarys)
                e.Draw(t);
            start = t.startIntersection;
            end = t.endIntersection;
        }
    }
}
