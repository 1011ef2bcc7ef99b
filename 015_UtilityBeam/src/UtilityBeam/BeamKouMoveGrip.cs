/*
 * Provides a grip that stores two indices and, when selected, draws a marker at its point, a
 * circle at Point + V and a line between them. FindTxt searches a 100-unit square around Point + V
 * for the first text entity. It returns that entity's normalized text only when an SL_JB_ZJ value
 * can be extracted from it.
 */
using Snow;
using Grand;

namespace UtilityBeam
{
    public class BeamKouMoveGrip : Grip
    {
        public int RidgeP = -1, P = -1;

        public BeamKouMoveGrip(Point3d pt, int p, int k) : base(pt, null)
        {
            RidgeP = p;
            P = k;
        }

        public override void Draw(Geometry g, double z)
        {
            base.Draw(g, z);
        }

        public override void SelectDraw(Geometry g, double z)
        {
            g.PushMatrix();
            g.Translated(Point);
            // The zoom factor scales only this 12-unit marker; the circle and line drawn after
            // PopMatrix use model coordinates.
            g.Scaled(z, z, 1);
            g.SetColor(VerClass.RedLine);
            g.DrawCircle(default(Point3d), 12); // 中心を小さく表示
            g.PopMatrix();
            var pt = Point + V;
            var pt2 = pt.To2d();
            g.DrawCircle(pt2.To3d(), 20);
            g.DrawPolyline(new Point2d[] {Point.To2d() , pt2}, 2, false);
        }

        private IText FindTextEntity(SnowDraw doc, Point3d pt)
        {
            IText ent = null;
            bool codeFind(Entity a)
            {
                // The ent == null check keeps the first text found and rejects later matches.
                if(ent == null && (a is IText || a is DbMText)) {
                    ent = (IText)a;
                    return true;
                }
                return false;
            }

            doc.GetEditor().FindEntityAll(
                pt+new Vector3d(-50, -50, 0), pt + new Vector3d(50, 50, 0), 
                false, codeFind);
            return ent;
        }

        public string FindTxt()
        {
            var res = ReadNearText();
            // Both a missing text and text with no extractable value come back as null.
            if(string.IsNullOrEmpty(res)) return null;
            return res;
        }

        private string ReadNearText()
        {
            var doc2 = entity.Doc();
            var pt = Point + V;
            var txt1 = FindTextEntity(doc2, pt);
            if(txt1 == null) return null;
            var txt = JB.Replace(txt1.Text, true);
            if(!SL_JB_ZJ.Extract(ref txt, false).HasValue) return "";
            return txt;
        }
    }
}
