/*
 * Draws a clickable check box grip: a square outline, a text label to its right and, when checked,
 * a three-point tick, all placed at the grip's point and optionally scaled by the zoom factor.
 * Pick tests a point against the box-and-label rectangle, which moves to the negative y side when
 * an angle is set, and MouseDown flips Checked and hands the grip to the owning entity through
 * MoveGripPoints.
 */
using Snow;
using Grand;



namespace GalriLio
{
    public class CheckBoxCiviGrip : Snow.Grip
    {
        public string Text;
        public bool Checked;
        double height;
        double width;
        bool isScale;
        double rotateAngle = 0;
        public CheckBoxCiviGrip(Point2d pt, string text, int height, bool check, object dat, double angle, bool scal=true) :
                base(pt, dat)
        {
            
            this.rotateAngle = 0;
            this.Text = text;
            this.height = height;
            this.Checked = check;
            // The hit width is the label width plus one height for the box, truncated to an int; a
            // label measuring 300 at height 100 gives a width of 400.
            this.width = (int)Geometry.GetStringWidth(this.Text, this.height, 0.7) + this.height;
            isButton = true;
            isScale = scal;
            rotateAngle = angle;
        }
        public override void Draw(Geometry g, double z)
        {
            g.SetColor(0, 127, 255);
            g.PushMatrix();
            g.Translated(Point);
            // With isScale the whole drawing grows with zoom z and the pen widths stay fixed at 2
            // and 5; without it, the pen widths follow the box size instead.
            if (isScale)
            {
                g.Scaled(z, z, 1);
            }
            // This is the side length of the box; at height 100 the box runs from (25,15) to
            // (75,65), or from (25,-25) to (75,-75) when an angle is set.
            double len = height - 50;
            Point2d[] pp;
            if (rotateAngle == 0)
            {
                pp = new Point2d[] { new Point2d(25, 15),
                new Point2d(len+25, 15),
                new Point2d(len+25, 15+len),
                new Point2d(25,15+len),
                };
            }
            else
            {
                pp = new Point2d[] { 
                    new Point2d(25,-25),
                new Point2d(len+25, -25),
                new Point2d(len+25 , -len-25),
                new Point2d(25 , -len-25),
                };
            }
            g.DrawPolyline(pp, isScale ? 2 : len * 0.1, true);
            g.DrawString(Text, new Point3d(height, 0, 0), height, rotateAngle, -0.70, 0);
            if (Checked)
            {
                Point2d[] line2 = null;
                if (rotateAngle == 0)
                {
                    line2 = new Point2d[]
                {
                     new Point2d(25, 53),
                     new Point2d(52.5, 25),
                     new Point2d(44.5+len, 75),
                };
                }
                else
                {
                    line2 = new Point2d[]
                {
                     new Point2d(25, -len*0.25-25),
                     new Point2d(25+len*0.53,-len*2+35),
                     new Point2d(25+len*1.39,-15),
                };
                }
                g.DrawPolyline(line2, isScale ? 5 : len * 0.3, false);
            }
            g.PopMatrix();
        }
        public override bool Pick(int x, int y, double z)
        {
            int w= (int)width;
            int h=(int)height;
            // Without scaling, the hit bounds are divided by the zoom factor z.
            if (!isScale)
            {
                w = (int)(width / z);
                h = (int)(height / z);
            }
            int y2=0;
            if (rotateAngle != 0)
            {
                int temp=w;
                w=h; h=temp;
                // For the rotated hit area, w and h swap, then y runs from minus the original
                // height up to the original width minus the original height; for width 400 and
                // height 100 that gives x 0..100 and y -100..300.
                y2=0-w;h=h+y2;
            }
            return x >= 0 && y >= y2 && x <= w  && y <= h;
        }

        public override bool MouseDown(int x, int y)
        {
            Checked = !Checked;
            // A zero offset passes the toggled state to the owning entity through its grip-move
            // call.
            entity.MoveGripPoints(this, Vector3d.ZERO);
            return true;
        }
    }
}
