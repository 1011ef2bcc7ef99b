/*
 * Grip that marks a text position offset by V from its point: SelectDraw shows a yellow leader
 * from Point to Point+V with a box at its end, and FindNearbyText reads the text found near that
 * end.
 */
using Grand;
using Snow;
using System.Collections.Generic;
using System.Drawing;

namespace TextMarkers
{
    /// <summary>
    /// 一点处的标记
    /// </summary>
    internal class TextGrip : Grip
    {
        public TextGrip(Point3d pt, int[] Cc)
            : base(pt, Cc)
        {
        }
        public override void SelectDraw(Geometry geometry, double scale)
        {
            geometry.SetColor(Color.Yellow);
            // Half-size of the box around Point+V; scale multiplies every size. H and E are not
            // used below.
            double D = 7 * scale;
            double H = 6.5 * scale;
            double E = 6 * scale;

            Point2d P2 = (Point + V).To2d();

            double x11 = P2.X - D;
            double x12 = P2.X + D;

            double y11 = P2.Y - D;
            double y12 = P2.Y + D;

            geometry.DrawLine(Point.To2d(), P2);

            List<Point2d> pts = new List<Point2d>
            {
                new Point2d(x11, y11), new Point2d(x12, y11), new Point2d(x12, y12), new Point2d(x11, y12)
            };
            geometry.DrawPolyline(pts, 2, true);
        }

        internal string FindNearbyText()
        {
            IText txt = null;
            // Keeps only the first IText or DbMText found and rejects every later entity, so at
            // most one text is captured.
            bool Accepts(Entity ent)
            {
                if (txt == null && (ent is IText || ent is DbMText))
                {
                    txt = (IText)ent;
                    return true;
                }
                else return false;
            }
            SnowDraw T = entity.Doc();
            Point3d P = Point + V;

            // Searches a 100 by 100 square centred on Point+V; returns null when no text entity
            // lies in it.
            T.GetEditor().FindEntityAll(P + new Vector3d(-50, -50, 0), P + new Vector3d(50, 50, 0), false, Accepts);
            if (txt == null) return null;
            else return txt.Text;
        }
    }
}
