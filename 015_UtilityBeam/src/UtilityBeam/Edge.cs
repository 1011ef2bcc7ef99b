/*
 * Holds a point-edge reference, two integer markers, and overridable endpoints returning default
 * values.
 */
namespace UtilityBeam
{
    public class Edge
    {
        public PointEdges Pt;
        public int mark;
        public int Tag;
        public virtual Grand.Point2d StartPoint => default;

        public virtual Grand.Point2d EndPoint => default;
    }
}
