/*
 * A 10-by-10 grip that draws a teal box with a red cross and a lime outline, and thickens the
 * cross while hovered. Clicking it removes the joint at its stored index from the owning view's
 * ring data, inside a StartEdit/EndEdit pair.
 */
using System.Drawing;
using Grand;
using Snow;
using UtilityBeam;

namespace Widgets
{
    class RingRemovePanel : GripPanel
    {
        bool isHovered;
        
        public RingRemovePanel(Point2d location, int index) : base(location, 10, 10, index)
        {
            isHovered = false;
            Alignment = 5;
        }
    
        protected override void Draw(Snow.Geometry graphics)
        {
            graphics.SetColor(Color.Teal);
            // Height is negated, so the box extends downward from the origin corner in negative y,
            // and the cross and outline use the same corners.
            graphics.FillRectangle(new Point2d(0.0, 0.0), Width, -Height);
            graphics.SetColor(Color.Red);
            graphics.DrawPolyline(new Point2d[2]
            {
                new Point2d(0.0, 0.0),
                new Point2d(Width, -Height)
            }, isHovered ? 4 : 2, false);
            
            graphics.DrawPolyline(new Point2d[2]
            {
                new Point2d(Width, 0.0),
                new Point2d(0.0, -Height)
            }, isHovered ? 4 : 2, false);
            
            graphics.SetColor(Color.Lime);
            graphics.DrawPolyline(new Point2d[4]
            {
                new Point2d(0.0, 0.0),
                new Point2d(Width, 0.0),
                new Point2d(Width, -Height),
                new Point2d(0.0, -Height)
            }, 1.0,true);
        }
        
        protected override bool OnMouseLeave()
        {
            // Mouse moves set the hover flag and leaving clears it, so the cross stays thick only
            // while the pointer is over the grip.
            isHovered = false;
            return true;
        }
        
        protected override bool OnMouseMove(int x, int y)
        {
            isHovered = true;
            return true;
        }

        protected override bool OnMouseDown(int x, int y)
        {
            var view = (RingJinView)Entity;
            var index = (int)Data;
            // An index past the last joint (for example, index 3 with 3 joints) returns false
            // before any edit starts.
            if (index > view.RingData.Joints.Count - 1) return false;
            StartEdit();
            view.RingData.Joints.RemoveAt(index);
            view.RingData.Recalculate(true);
            Invalidate();
            EndEdit();
            return true;
        }
    }
}
