using System.Collections.Generic;
using System.Text;
using Grand;

namespace Snow
{
    /// <summary>
    /// A single-line text (see IText). Its grip is the insertion point; typing over the drawn
    /// text (EditText 0) replaces it.
    /// </summary>
    public abstract class TextEntityBase : Entity, IText
    {
        public string Text { get; set; }
        public Point3d Point { get; set; }
        public double Height { get; set; }
        public double Angle { get; set; }
        public double Xscale { get; set; }
        public int Alignment { get; set; }

        protected TextEntityBase()
        {
            Text = "";
            Height = 100;
            Xscale = 1;
        }

        protected TextEntityBase(Point3d pt, string text, double h, int align, double angle, double xscale)
        {
            Point = pt;
            Text = text ?? "";
            Height = h;
            Alignment = align;
            Angle = angle;
            Xscale = xscale;
        }

        public Point2d MidPoint()
        {
            double w = Geometry.GetStringWidth(Text, Height, Xscale);
            // Alignment bits 0-1 put the point at the left, centre or right of the box, bits 2-3
            // at its bottom, middle or top.
            Vector2d fromPoint = new Vector2d(w * (0.5 - (Alignment & 3) * 0.5), Height * (0.5 - ((Alignment >> 2) & 3) * 0.5));
            return Point.To2d() + fromPoint.Rotate(Angle);
        }

        public override void Draw(Geometry g)
        {
            g.EditText(0);
            g.DrawString(Text, Point, Height, Angle, Xscale, Alignment);
        }

        /// <summary>Keeps the text upright on its transformed baseline: mirrored text still reads left to right.</summary>
        public override void Transform(Matrax3d m)
        {
            Vector2d up = m * new Vector2d(Angle).Rotate90();
            Point = m * Point;
            Height *= up.Length();
            Angle = up.Rotate(-System.Math.PI / 2).Angle();
        }

        public override void GetGripPoints(List<Grip> grips)
        {
            grips.Add(new Grip(this, Point, 0));
        }

        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            Point = Point + offset;
        }

        public override bool ReceiveInput(string txt, object data)
        {
            Text = txt ?? "";
            return true;
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WriteText(Text, Encoding.UTF8);
            f.WritePoint3d(Point);
            f.WriteDouble(Height);
            f.WriteDouble(Angle);
            f.WriteDouble(Xscale);
            f.WriteInt32(Alignment);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            Text = f.ReadText(Encoding.UTF8);
            Point = f.ReadPoint3d();
            Height = f.ReadDouble();
            Angle = f.ReadDouble();
            Xscale = f.ReadDouble();
            Alignment = f.ReadInt32();
        }
    }

    /// <summary>A text from a DWG (TEXT).</summary>
    public class AcText : TextEntityBase
    {
        public AcText() { }

        public AcText(string text, Point3d pt, double h) : base(pt, text, h, 0, 0, 1) { }
    }

    /// <summary>A native single-line text.</summary>
    public class DbText : TextEntityBase
    {
        public DbText() { }

        public DbText(Point3d pt, string text, double h) : base(pt, text, h, 0, 0, 1) { }

        public DbText(Point3d pt, string text, double h, int align, double angle, double xscale)
            : base(pt, text, h, align, angle, xscale) { }

        public double XScale
        {
            get { return Xscale; }
            set { Xscale = value; }
        }
    }

    /// <summary>
    /// A multi-line text. text may hold MText paragraph breaks (\P); oblique is the rotation
    /// (radians) and alignment uses DrawString's codes for the whole block.
    /// </summary>
    public class DbMText : Entity
    {
        public Point3d Pt;
        public string text;
        public double height;
        public int alignment;
        public double oblique;
        public double xscale;

        public DbMText()
        {
            text = "";
            height = 100;
            xscale = 1;
        }

        public DbMText(Point3d pt, string text, double height, int alignment, double oblique, double xscale)
        {
            Pt = pt;
            this.text = text ?? "";
            this.height = height;
            this.alignment = alignment;
            this.oblique = oblique;
            this.xscale = xscale;
        }

        /// <summary>The text with its paragraph breaks as line breaks.</summary>
        public string GetText()
        {
            return text.Replace("\\P", "\n");
        }

        public override void Draw(Geometry g)
        {
            g.EditText(0);
            g.DrawMString(GetText(), Pt, height, oblique, xscale, alignment);
        }

        public override void Transform(Matrax3d m)
        {
            Vector2d up = m * new Vector2d(oblique).Rotate90();
            Pt = m * Pt;
            height *= up.Length();
            oblique = up.Rotate(-System.Math.PI / 2).Angle();
        }

        public override void GetGripPoints(List<Grip> grips)
        {
            grips.Add(new Grip(this, Pt, 0));
        }

        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            Pt = Pt + offset;
        }

        public override bool ReceiveInput(string txt, object data)
        {
            text = txt ?? "";
            return true;
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WritePoint3d(Pt);
            f.WriteText(text, Encoding.UTF8);
            f.WriteDouble(height);
            f.WriteInt32(alignment);
            f.WriteDouble(oblique);
            f.WriteDouble(xscale);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            Pt = f.ReadPoint3d();
            text = f.ReadText(Encoding.UTF8);
            height = f.ReadDouble();
            alignment = f.ReadInt32();
            oblique = f.ReadDouble();
            xscale = f.ReadDouble();
        }
    }

    /// <summary>
    /// The saved data of an entity whose type could not be made (a type of a missing plug-in, or
    /// renamed): FullName is that type and ByteS its WriteFiele data, kept so a later save
    /// writes them again. It has no geometry to draw, transform or grip.
    /// </summary>
    public class UnknownEntity : Entity
    {
        public string FullName;
        public byte[] ByteS;

        public UnknownEntity()
        {
            FullName = "";
            ByteS = new byte[0];
        }

        public UnknownEntity(string fullName, byte[] bs)
        {
            FullName = fullName;
            ByteS = bs;
        }

        public override void Draw(Geometry g)
        {
            // Unknown data: nothing can be drawn for it.
        }

        /// <summary>Gives the kept data to e, an entity of the type FullName names (or its successor).</summary>
        public void Write(Entity e)
        {
            e.ReadFiele(new SnowFile(ByteS));
            e.Created();
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WriteText(FullName, Encoding.UTF8);
            f.WriteInt32(ByteS.Length);
            f.Write(ByteS);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            FullName = f.ReadText(Encoding.UTF8);
            ByteS = new byte[f.ReadInt32()];
            f.Read(ByteS, ByteS.Length);
        }
    }
}
