/*
 * Defines a drawing entity for beam numbers: a label string and a count, drawn side by side inside
 * a two-cell rectangular frame. The label, count, text height, width factor, angle and insertion
 * point are exposed in the property grid, and the setters silently ignore out-of-range input. Draw
 * tags each string with its cell index so edited text returns to ReceiveInput. Transform hands the
 * geometry to a temporary DbText. WriteFiele and ReadFiele persist the fields in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Grand;
using Snow;
using System.Windows.Forms;

// 梁编号图块
namespace UtilityBeam
{
    public class BeamNumber : Entity, IText
    {
        private string biaoHao;
        [DisplayName("编号")]
        [Category("梁编号")]
        public string BianHao
        {
            get { return biaoHao; }
            set
            {
                // Blank or whitespace input keeps the previous label; otherwise the value is
                // stored trimmed.
                if (string.IsNullOrWhiteSpace(value))
                    return;

                biaoHao = value.Trim();
            }
        }

        private int sl = 1;
        [DisplayName("数量")]
        [Category("梁编号")]
        public int Quantity
        {
            get { return sl; }
            set 
            {
                // A count below 1 is ignored, so the count stays at least 1.
                if (value < 1) return;

                sl = value;
            }
        }


        private double height = 200;
        [EntityAttribute(Matching = true)]
        [Category("梁编号"),DisplayName("字高")]
        public double Height
        {
            get { return height; }
            set 
            {
                // Heights below 50 are rejected and the old height is kept.
                if (value < 50) return;
                height = value; 
            }
        }

        private double xscale = 0.50;
        [DisplayName("字宽")]
        [Category("梁编号")]
        public double Xscale
        {
            get { return xscale; }
            set 
            {
                // Only width factors from 0.1 to 1.0 inclusive are accepted.
                if (value < 0.1) return;
                if (value > 1.0) return;

                xscale = value; 
            }
        }

        private double angle = 0;
        [Category("梁编号")]
        [DisplayName("角度")]
        [EntityAttribute(Matching = true)]
        public double AngleDegrees
        {
            // The angle is stored in radians; this view converts to degrees rounded to a tenth,
            // and the setter converts back.
            get { return BeamSettings.GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(angle));}
            set { angle = StaticDebugClass.ToRadians(value); }
        }

        [Browsable(false)]
        public double Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        private Point2d point;
        [Category("梁编号")]
        [DisplayName("插入点")]
        public Point3d Point
        {
            get { return point.To3d(); }
            set { point = value.To2d(); }
        }

        private int alignment = 0;
        [Browsable(false)]
        public int Alignment
        {
            get => alignment;
            set => alignment = value;
        }


        [Browsable(false)]
        public string Text
        {
            get { return biaoHao + StringResources.StringTable.GetString2(22728); }
            set { }
        }

        public override string ToString()
        {
            return biaoHao + StringResources.StringTable.GetString2(22738) + sl.ToString() + StringResources.StringTable.GetString2(22744);
        }

        public BeamNumber()
        {
            biaoHao = StringResources.StringTable.GetString2(22750);
            sl = 1;
            xscale = 0.50;
            height = 200;
            angle = 0;
        }
        /// <summary>
        /// Defaults are set first, then the arguments go through the property setters, so a blank
        /// label or an invalid height keeps the default. int.Parse throws when the count text is
        /// not an integer. The angle is stored as given, in radians, without checks.
        /// </summary>
        public BeamNumber(Point2d IPt,string bh,string sl,double zg,double ang)
        {
            biaoHao = StringResources.StringTable.GetString2(22758);
            this.sl = 1;
            xscale = 0.50;
            height = 200;
            angle = 0;

            point = IPt;
            BianHao = bh;
            Quantity = int.Parse(sl);
            Height = zg;
            angle = ang;
        }

        public Point2d MidPoint()
        {
            // Unit vector along the text direction.
            Vector2d v = new Vector2d(Math.Cos(Angle), Math.Sin(Angle));

            double w1 = Geometry.GetStringWidth(BianHao, Height, Xscale);
            double w2 = Geometry.GetStringWidth(Quantity.ToString(), Height, Xscale);

            Point2d midP;
            // Moves from the insertion point half the combined text width along the direction and
            // half the height perpendicular to it.
            midP = point + v * (w1 + w2) * 0.5 + v.Rotate90() * Height * 0.5;
            return midP;
        }

        public override void Transform(Matrax3d m)
        {
            // A temporary text with the same point, height, angle and width factor applies the
            // matrix. Its results are read back, so a scaled height below 50 leaves the height
            // unchanged.
            DbText db = new DbText(Point, StringResources.StringTable.GetString2(22766), Height,0,angle,Xscale);
            db.Transform(m);

            Point = db.Point;
            angle = db.Angle;
            Height = db.Height;

        }

        public override void Draw(Geometry g)
        {

            double wBianhao = Geometry.GetStringWidth(BianHao, Height, Xscale);
            double wMentnum = Geometry.GetStringWidth(Quantity.ToString(), Height, Xscale);
            // Padding is 0.3 of the height. With height 200, d is 60, the frame is 320 high, and
            // the divider sits at label width + 120.
            double d = 0.3 * Height;
            double x1 = 0;
            double x2 = wBianhao + d * 2;

            double x3 = x2 + d * 2 + wMentnum;

            double y1 = 0;
            double y2 = Height + d * 2;

            // Text anchors are inset by d from each cell's lower-left corner.
            Point2d pt_BianHao = new Point2d(x1 + d, y1 + d);
            Point2d pt_MenNum = new Point2d(x2 + d, y1 + d);
            g.PushMatrix();
            g.Translated(Point);


            Point2d p1 = new Point2d(x1, y1);
            Point2d p2 = new Point2d(x3, y1);
            Point2d p3 = new Point2d(x3, y2);
            Point2d p4 = new Point2d(x1, y2);

            Point2d p5 = new Point2d(x2, y1);
            Point2d p6 = new Point2d(x2, y2);

            // Corners are rotated about the local origin, which is already translated to the
            // insertion point, so the frame turns about that point.
            if (angle != 0)
            {
                Matrax3d m = Matrax3d.CreateRotate(Vector3d.ZAxis, angle);
                p1 = m * p1;
                p2 = m * p2;
                p3 = m * p3;
                p4 = m * p4;
                p5 = m * p5;
                p6 = m * p6;

                pt_BianHao = m * pt_BianHao;
                pt_MenNum = m * pt_MenNum;
            }

            // The tag {this, 0} or {this, 1} is what ReceiveInput receives as data to tell which
            // string was edited.
            g.EditText(new object[] { this, 0 });
            g.DrawString(BianHao, pt_BianHao.To3d(), Height, angle,Xscale,0);

            g.EditText(new object[] { this, 1 });
            g.DrawString(Quantity.ToString(), pt_MenNum.To3d(), Height, angle, Xscale, 0);


            g.DrawLine(p1, p2);
            g.DrawLine(p2, p3);
            g.DrawLine(p3, p4);
            g.DrawLine(p4, p1);
            // Vertical divider between the label cell and the count cell.
            g.DrawLine(p5, p6);

            g.PopMatrix();

        }

        public override bool ReceiveInput(string txt, object data)
        {
            object[] o2 = (object[])data;

            int m = (int)o2[1];
            if (m == 0)
                BianHao = txt;

            if (m == 1)
                Quantity = (int)Exp.Eval(txt, false);

            return true;
        }


        public override void GetGripPoints(List<Grip> grips)
        {
            grips.Add(new Grip(Point, StringResources.StringTable.GetString2(22772)));
        }

        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            if (g.Data is string)
                if (((string)g.Data) == StringResources.StringTable.GetString2(22778))
                {
                    point = point + offset.To2d();
                }
        }


        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // Format marker written as 0 before the fields; ReadFiele reads it back in the same
            // position.
            f.WriteInt16(0);

            f.WriteText(biaoHao, VerClass.TextEncoding);
            f.WriteInt32(sl);
            f.WritePoint2d(point);
            f.WriteDouble(height);
            // The angle is saved in radians.
            f.WriteDouble(angle);
            f.WriteDouble(xscale);
        }

        public override void ReadFiele(SnowFile f)
        {
            // Fields must be read in exactly the order WriteFiele wrote them. Values go straight
            // into the fields, so the setter range checks are not applied.
            base.ReadFiele(f);
            int m = f.ReadInt16();

            biaoHao = f.ReadText(VerClass.TextEncoding);
            sl = f.ReadInt32();
            point = f.ReadPoint2d();
            height = f.ReadDouble();
            angle = f.ReadDouble();
            xscale = f.ReadDouble();
        }
    }
}
