using System.Drawing;
using Grand;
using Snow;
using UtilityBeam;

namespace RoofSlabGripPanels
{
    /// <summary>
    /// The 10 by 10 box beside a roof-slab bar's label (RooPlateGangJin or RooPlateGangJinArea).
    /// A click turns the drawing of the single bar lines (DrawLine) on or off; a line across the
    /// box shows that they are drawn.
    /// </summary>
    class RoofSlabGripPanel : GripPanel
    {
        bool isHovered;

        public RoofSlabGripPanel(Point2d location, Entity slabBar) : base(location, 10, 10, slabBar)
        {
            isHovered = false;
            Alignment = Snowf.TextAlign.MiddleCenter;
        }

        bool IsDrawingLines()
        {
            if (Data is RooPlateGangJin)
                return ((RooPlateGangJin)Data).DrawLine;
            return ((RooPlateGangJinArea)Data).DrawLine;
        }

        protected override void Draw(Snow.Geometry graphics)
        {
            base.Draw(graphics);
            if (!IsDrawingLines())
                return;
            graphics.SetColor(Color.White);
            graphics.DrawPolyline(new Point2d[]
            {
                new Point2d(0.0, -Height * 0.5),
                new Point2d(Width, -Height * 0.5)
            }, isHovered ? 4 : 2, false);
        }

        protected override bool OnMouseMove(int x, int y)
        {
            if (isHovered)
                return false;
            isHovered = true;
            return true;
        }

        protected override bool OnMouseLeave()
        {
            isHovered = false;
            return true;
        }

        protected override bool OnMouseDown(int x, int y)
        {
            // The switch sits between StartEdit and EndEdit so it undoes as one edit.
            StartEdit();
            if (Data is RooPlateGangJin)
            {
                RooPlateGangJin bar = (RooPlateGangJin)Data;
                bar.DrawLine = !bar.DrawLine;
            }
            else
            {
                RooPlateGangJinArea area = (RooPlateGangJinArea)Data;
                area.DrawLine = !area.DrawLine;
            }
            EndEdit();
            Invalidate();
            return true;
        }
    }
}
