/*
 * Models a straight edge between two points, implementing Edge by returning the points passed to
 * the constructor from StartPoint and EndPoint.
 */
using Grand;
using Snow;

namespace UtilityBeam
{
    public class LineEdge : Edge
    {
        /// <summary>
        /// These are set only in the constructor; no member shown here changes them afterwards, so
        /// each edge keeps its endpoints for its whole life.
        /// </summary>
        Point2d start;
        Point2d end;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LineEdge(Point2d sp, Point2d ep)
        {
            start = sp;
            end = ep;
        }

        public override Point2d StartPoint
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return start;
            }
        }

        public override Point2d EndPoint
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return end;
            }
        }
    }
}
