using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Grand;
using Rendering.Recorder;

namespace Snow
{
    /// <summary>
    /// A linear dimension between Start and End, measured along LineAngle, its dimension line
    /// through Position, drawn with the document's style DimTypeName. Text overrides the shown
    /// value (typing over it sets it); empty shows Measurement × Proportion rounded.
    /// Grips: Start (0), End (1), Position (2).
    /// </summary>
    public abstract class DimEntity : Entity
    {
        public Point2d Start { get; set; }
        public Point2d End { get; set; }
        public Point2d Position { get; set; }
        public string Text { get; set; }
        /// <summary>The factor from measured to shown length (a drawing's scale).</summary>
        public double Proportion { get; set; }
        public string DimTypeName { get; set; }

        protected DimEntity()
        {
            Text = "";
            Proportion = 1;
            DimTypeName = "";
        }

        protected DimEntity(Point2d start, Point2d end) : this()
        {
            Start = start;
            End = end;
            Position = start;
        }

        /// <summary>The direction the distance is measured along (radians).</summary>
        protected abstract double LineAngle();

        /// <summary>The style DimTypeName names in the document; null when there is none.</summary>
        public DimType DimType
        {
            get
            {
                DimType d = null;
                if (Document != null)
                    Document.DimTypeS.TryGetValue(DimTypeName ?? "", out d);
                return d;
            }
        }

        /// <summary>The distance between Start and End along the dimension line.</summary>
        public double Measurement { get { return Math.Abs(new Vector2d(LineAngle()) * (End - Start)); } }

        /// <summary>The shown length: Measurement × Proportion.</summary>
        public double Length { get { return Measurement * Proportion; } }

        string Shown() { return string.IsNullOrEmpty(Text) ? Math.Round(Length).ToString() : Text; }

        public override void Draw(Geometry g)
        {
            DimType dt;
            g.DimTypeS.TryGetValue(DimTypeName ?? "", out dt);
            g.EditText(0);
            Geometry.DrawRotatedDim(g, dt, Start, End, Position, Shown(), LineAngle());
        }

        /// <summary>The dimension's text as drawn (value, place, angle and height).</summary>
        public IText ToText()
        {
            EntityRecorder r = new EntityRecorder(Document != null ? Document.DimTypeS : null);
            Draw(r);
            return r.Entities.OfType<IText>().FirstOrDefault();
        }

        public override void Transform(Matrax3d m)
        {
            Start = m * Start;
            End = m * End;
            Position = m * Position;
        }

        public override void GetGripPoints(List<Grip> grips)
        {
            grips.Add(new Grip(this, Start.To3d(), 0));
            grips.Add(new Grip(this, End.To3d(), 1));
            grips.Add(new Grip(this, Position.To3d(), 2));
        }

        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            if (Equals(g.Data, 0)) Start = Start + offset;
            else if (Equals(g.Data, 1)) End = End + offset;
            else Position = Position + offset;
        }

        public override bool ReceiveInput(string txt, object data)
        {
            Text = txt ?? "";
            return true;
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WritePoint2d(Start);
            f.WritePoint2d(End);
            f.WritePoint2d(Position);
            f.WriteText(Text ?? "", Encoding.UTF8);
            f.WriteDouble(Proportion);
            f.WriteText(DimTypeName ?? "", Encoding.UTF8);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            Start = f.ReadPoint2d();
            End = f.ReadPoint2d();
            Position = f.ReadPoint2d();
            Text = f.ReadText(Encoding.UTF8);
            Proportion = f.ReadDouble();
            DimTypeName = f.ReadText(Encoding.UTF8);
        }
    }

    /// <summary>A dimension measured along a fixed Angle (radians), turned with the entity.</summary>
    public abstract class RotatedDimEntity : DimEntity
    {
        public double Angle { get; set; }

        protected RotatedDimEntity() { }

        protected override double LineAngle() { return Angle; }

        public override void Transform(Matrax3d m)
        {
            base.Transform(m);
            Angle = m.TAngle(Angle);
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WriteDouble(Angle);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            Angle = f.ReadDouble();
        }
    }

    /// <summary>An aligned dimension from a DWG: measured along Start → End.</summary>
    public class AcDimAligned : DimEntity
    {
        public AcDimAligned() { }

        protected override double LineAngle() { return (End - Start).Angle(); }
    }

    /// <summary>A rotated (linear) dimension from a DWG.</summary>
    public class AcDimLinear : RotatedDimEntity
    {
    }

    /// <summary>A native aligned dimension: measured along Start → End.</summary>
    public class DbAlignedDim : DimEntity
    {
        public DbAlignedDim() { }

        public DbAlignedDim(Point2d start, Point2d end) : base(start, end) { }

        protected override double LineAngle() { return (End - Start).Angle(); }
    }

    /// <summary>A native rotated dimension.</summary>
    public class DbRotatedDim : RotatedDimEntity
    {
    }
}
