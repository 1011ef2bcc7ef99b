using Grand;
using Snow;

namespace EvroZo
{
    /// <summary>
    /// The start grip of a SteelLine: while it is dragged the bar is previewed as a line from its
    /// fixed end to the dragged start, so the new length and direction show before the move is committed.
    /// </summary>
    public class SteelLineEndGrip : Grip
    {
        readonly SteelLine bar;

        public SteelLineEndGrip(SteelLine bar, Point2d pt, object data) : base(bar, pt.To3d(), data)
        {
            this.bar = bar;
        }

        public override void SelectDraw(Geometry g, double scale)
        {
            base.SelectDraw(g, scale);
            g.DrawLine(bar.EndPoint, (Point + V).To2d());
        }
    }
}
