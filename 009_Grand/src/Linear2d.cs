namespace Grand
{
    /// <summary>
    /// A bounded 2D curve that can be cut by an infinite line: SegmentLine2d or Arc2d.
    /// </summary>
    public interface Linear2d
    {
        /// <summary>The points where line crosses the curve; null when there are none.</summary>
        Point2d[] IntersectPoint(Line2d line);
    }
}
