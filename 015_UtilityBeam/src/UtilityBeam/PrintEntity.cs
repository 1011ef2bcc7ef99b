/*
 * Draws a block of gold text with a vertical rule to its left, placed 1500 units right of the
 * start point and hanging downward from the end point's height.
 */
using System.Linq;
using Snow;
using Grand;

namespace UtilityBeam
{
   public class PrintEntity :Entity
    {
        double _startX;
        double _y;
        double _length;
        string _text;
        public PrintEntity()
        { }
        public PrintEntity(Point2d sp,Point2d ep,string foucsTag)
        {
            _text = foucsTag;
            // The text's line count plus one spare line sets the drawn height: two newlines give
            // LineNum 4, so _length is 1200.
            int LineNum = _text.Sum(t => t == '\n' ? 1 : 0) + 2;
            _y = ep.Y;
            _length = 300 * LineNum;
            _startX = sp.X+1500;
        }
        public override void Draw(Geometry g)
        {
            g.SetColor(System.Drawing.Color.Gold);
            Point3d pt1 = new Point3d(_startX , _y - _length + 100, 0);
            g.DrawMString(_text, pt1, 250,0,VerClass.EffectiveScale(), 0);
            // The rule runs from 100 below _y down to the bottom of the text block.
            g.DrawLine(_startX - 60, _y - 100, _startX - 60, _y - _length);
        }
    }
}
