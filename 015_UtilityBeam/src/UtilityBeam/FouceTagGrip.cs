/*
 * A tag grip that draws a circle at its point plus a drag line and square at the offset point, red
 * when selected. GetYuanWeiTxt reads text near the offset point: it takes one seed text within a
 * 100-unit box, then selects all text in a wider box sized from the seed's height and width. Every
 * other text found is offered to a LabelCluster built on the seed, and the cluster's string is
 * returned.
 */
using System;
using System.Collections.Generic;
using Snow;
using Grand;
using System.Drawing;
using TextMeasure;
using Annotation;
using Layout;
namespace UtilityBeam
{
    /// <summary>
    /// 标注钩点。
    /// </summary>
    public class FouceTagGrip : Grip
    {
        public FouceTagGrip(Entity e, Grand.Point3d pt, Object obj)
            : base(pt, obj)
        {
        }

        /// <summary>
        /// The circle has radius 12*z and the filled square half-side 7*z, both sized to stay fixed
        /// on screen at zoom z.
        /// </summary>
        public override void Draw(Snow.Geometry g, double z)
        {
            base.Draw(g, z);
            g.DrawCircle(this.Point, 12 * z);

            double r = 7 * z;
            double r1 = 6.5 * z;
            double r2 = 6 * z;

            Point2d pt = (this.Point + V).To2d();

            double x = pt.X - r;
            double x2 = pt.X + r;
            double y = pt.Y - r;
            double y2 = pt.Y + r;

            g.DrawLine(this.Point.To2d(), pt);
            var pts = new List<Point2d> { new Point2d(x, y), new Point2d(x2, y), new Point2d(x2, y2), new Point2d(x, y2) };
            g.FillPolyline(pts, 2, true);
        }

        public override void SelectDraw(Snow.Geometry g, double z)
        {
            g.SetColor(Color.Red);
            g.DrawCircle(this.Point, 8 * z);


            double r = 7 * z;
            double r1 = 6.5 * z;
            double r2 = 6 * z;

            Point2d pt = (this.Point + V).To2d();

            double x = pt.X - r;
            double x2 = pt.X + r;
            double y = pt.Y - r;
            double y2 = pt.Y + r;

            g.DrawLine(this.Point.To2d(), pt);
            var pts = new List<Point2d> { new Point2d(x, y), new Point2d(x2, y), new Point2d(x2, y2), new Point2d(x, y2) };
            g.DrawPolyline(pts, 2, true);


        }


        /// <summary>
        /// Returns null both when no text is found and when the cluster yields an empty string.
        /// </summary>
        public string GetYuanWeiTxt()
        {
            string baseTxt = GetBaseTextStr();
            if (string.IsNullOrEmpty(baseTxt))
                return null;

            return baseTxt;
        }


        /// <summary>
        /// The predicate keeps the first entity that is IText or DbMText and rejects all later ones
        /// once closedText is set. That is the first match in the order FindEntityAll visits, not
        /// the nearest by distance.
        /// </summary>
        private IText FindClosedText(SnowDraw doc, Point3d pt)
        { 
            IText closedText = null;
            Func<Entity, bool> func = ent =>
            {
                if (closedText == null
                    && ((ent is IText) || (ent is DbMText))
                    )
                {
                    closedText = ent as IText;
                    return true;
                }
                else
                {
                    return false;
                }
            };

            doc.GetEditor().FindEntityAll(pt + new Vector3d(-50, -50, 0), pt + new Vector3d(50, 50, 0), false, func);
            return closedText;

        }

        private string GetBaseTextStr()
        {

            SnowDraw doc = this.entity.Doc();
            Point3d pt = this.Point + V;

            //先找标注点附近的相关第一个文本对象
            IText closedText = FindClosedText(doc, pt);

            if (closedText == null)
                return null;

            TextEntity txtHelper = new TextEntity(closedText);

            double wide = 0.0;
            double high = 0.0;

            // The 150-unit margin is then widened along the seed's direction. A horizontal seed of
            // height 10 and width 40 gives wide = (30+10)*6 = 240 and high = 20, so the box spans
            // pt.X ± 390 and pt.Y ± 170.
            double tw = 150;
            double minX = pt.X - tw;
            double maxX = pt.X + tw;
            double minY = pt.Y - tw;
            double maxY = pt.Y + tw;

            // Below 0.97 the seed is treated as not horizontal, so the long extension goes
            // vertically instead.
            if(Math.Abs(txtHelper.Direction*Grand.Vector2d.XAxis)<0.97)
            {
                high = (30 + txtHelper.Height) * 6;
                wide = txtHelper.Width * 0.5;
            }
            else
            {
                wide = (30 + txtHelper.Height) * 6;
                high = txtHelper.Width * 0.5;
            }

            List<Entity> ents = doc.SeleEntity2(new Point3d(minX - wide, minY - high, 0),
                                            new Point3d(maxX + wide, maxY + high, 0),
                                            false, 
                                            ent => (ent is IText)
                                           );

            LabelCluster txtCollection = new LabelCluster(closedText);

            foreach (Entity ent in ents)
            {
                // The seed is skipped because the cluster already starts from it; each other text
                // is offered with 6 passed to TryAddNeighbor.
                if (closedText.Equals(ent))
                    continue;

                Vector2d Ori2dEnt = txtHelper.Direction.Rotate90();

                Label2 txtBase = new Label2(ent as IText);

                txtCollection.TryAddNeighbor(txtBase, 6);
            }

            return txtCollection.ToString();
        }  
    }
}
