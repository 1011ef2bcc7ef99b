using CADDraw.Shape;

namespace CADDraw.Tool
{
    /// <summary>
    /// Orders parallel bars across their direction (HeBing_FB): bars running along X are ordered by the Y of their
    /// middle (UseYAxis), the others by its X.
    /// </summary>
    public class PointAxisSelector
    {
        public bool UseYAxis;

        public double SelectOrdinate(SteelShape bar) => UseYAxis ? bar.MidPt.Y : bar.MidPt.X;
    }
}
