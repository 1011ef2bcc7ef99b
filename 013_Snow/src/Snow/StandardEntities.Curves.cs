/*
 * Line, circle and arc entities in two forms: plan ones built on Point2d and native ones built on
 * Point3d. Each entity draws itself, follows a transform, offers grips and writes and reads its
 * fields. PlanTransform turns a matrix into what the curved entities need: whether it mirrors, its
 * scale for radii, and end angles that keep an arc counter-clockwise. Each arc derives from its
 * circle and calls the circle's methods for the centre and radius, so file writes and reads put
 * base fields first and must keep one order on both sides.
 */
using System.Collections.Generic;
using Grand;

namespace Snow
{
    /// <summary>What a transform does to plan geometry (entities assume it keeps shapes: no shear, one scale).</summary>
    internal static class PlanTransform
    {
        /// <summary>True when m mirrors (turns counter-clockwise into clockwise).</summary>
        public static bool Mirrors(Matrax3d m)
        {
            // Takes the % product of the images of the X and Y unit vectors; a negative result is
            // read as a mirror.
            return (m * Vector2d.XAxis) % (m * Vector2d.YAxis) < 0;
        }

        /// <summary>
        /// Radius factor for circles and arcs: the length of the X unit vector after m. This is the
        /// one scale only when m keeps shapes, as the class summary requires; a matrix that doubles
        /// sizes turns a radius of 3 into 6.
        /// </summary>
        public static double Scale(Matrax3d m)
        {
            return (m * Vector2d.XAxis).Length();
        }

        /// <summary>The counter-clockwise arc sa → ea after m: mirrored arcs swap their ends.</summary>
        public static void Angles(Matrax3d m, ref double sa, ref double ea)
        {
            // Both ends are mapped with TAngle first. A mirror reverses the direction of travel,
            // so taking the mapped end as the new start keeps the stored arc counter-clockwise
            // over the same points.
            double s = m.TAngle(sa), e = m.TAngle(ea);
            bool mirror = Mirrors(m);
            sa = mirror ? e : s;
            ea = mirror ? s : e;
        }
    }

    /// <summary>A plan line (DWG LINE). Grips: start (0), end (1), middle (moves the line).</summary>
    public class AcLine2D : Entity, ISegment2D
    {
        public Point2d Start { get; set; }
        public Point2d End { get; set; }

        public AcLine2D() { }

        public AcLine2D(Point2d start, Point2d end)
        {
            Start = start;
            End = end;
        }

        public override void Draw(Geometry g) { g.DrawLine(Start, End); }

        /// <summary>
        /// Mapping both ends is enough for a line, since it has no radius or direction to fix.
        /// </summary>
        public override void Transform(Matrax3d m)
        {
            Start = m * Start;
            End = m * End;
        }

        public override void GetGripPoints(List<Grip> grips)
        {
            grips.Add(new Grip(this, Start.To3d(), 0));
            grips.Add(new Grip(this, End.To3d(), 1));
            // The middle grip is placed at the current midpoint each time grips are asked for.
            grips.Add(new Grip(this, Start.Mid(End).To3d(), 2));
        }

        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            // Data is compared by value through object.Equals. The middle grip (2) and any other
            // value go to Entity.MoveGripPoints.
            if (Equals(g.Data, 0)) Start = Start + offset;
            else if (Equals(g.Data, 1)) End = End + offset;
            else base.MoveGripPoints(g, offset);
        }

        public override void WriteFiele(SnowFile f)
        {
            // Base fields come first, then Start and End, and ReadFiele reads them back in the
            // same order.
            base.WriteFiele(f);
            f.WritePoint2d(Start);
            f.WritePoint2d(End);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            Start = f.ReadPoint2d();
            End = f.ReadPoint2d();
        }
    }

    /// <summary>A native line, possibly out of plan. Grips: start (0), end (1).</summary>
    public class DbLine : Entity, ISegment2D
    {
        Point3d sp, ep;

        public DbLine() { }

        public DbLine(Point3d start, Point3d end)
        {
            sp = start;
            ep = end;
        }

        public Point3d StartPoint() { return sp; }
        public void StartPoint(Point3d pt) { sp = pt; }
        public Point3d EndPoint() { return ep; }
        public void EndPoint(Point3d pt) { ep = pt; }

        /// <summary>
        /// The ISegment2D view drops Z from both ends, so plan code sees the line's projection.
        /// </summary>
        Point2d ISegment2D.Start { get { return sp.To2d(); } }
        Point2d ISegment2D.End { get { return ep.To2d(); } }

        public override void Draw(Geometry g) { g.DrawLine(sp, ep); }

        public override void Transform(Matrax3d m)
        {
            sp = m * sp;
            ep = m * ep;
        }

        public override void GetGripPoints(List<Grip> grips)
        {
            grips.Add(new Grip(this, sp, 0));
            grips.Add(new Grip(this, ep, 1));
        }

        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            // Unlike AcLine2D, nothing goes to the base class: every grip other than 0 moves the
            // end point.
            if (Equals(g.Data, 0)) sp = sp + offset;
            else ep = ep + offset;
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WritePoint3d(sp);
            f.WritePoint3d(ep);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            sp = f.ReadPoint3d();
            ep = f.ReadPoint3d();
        }
    }

    /// <summary>A plan circle (DWG CIRCLE). Grips: centre (0, moves it), radius (1, on the right).</summary>
    public class AcCircle2D : Entity
    {
        public Point2d Center { get; set; }
        public double Radius { get; set; }

        public AcCircle2D() { }

        public AcCircle2D(Point2d center, double radius)
        {
            Center = center;
            Radius = radius;
        }

        public override void Draw(Geometry g) { g.DrawCircle(Center.To3d(), Radius); }

        public override void Transform(Matrax3d m)
        {
            Center = m * Center;
            // A rotation or mirror leaves the radius alone; only the scale of m changes it.
            Radius *= PlanTransform.Scale(m);
        }

        public override void GetGripPoints(List<Grip> grips)
        {
            grips.Add(new Grip(this, Center.To3d(), 0));
            // The radius grip lies Radius to the +X side of the centre.
            grips.Add(new Grip(this, (Center + Vector2d.XAxis * Radius).To3d(), 1));
        }

        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            // The new radius is the plan distance from the centre to the dragged grip. For
            // example, with centre (0,0) and radius 5, grip (5,0) moved by (0,12) lands at (5,12),
            // giving radius 13. Grip 0 goes to the base class.
            if (Equals(g.Data, 1)) Radius = ((g.Point + offset).To2d() - Center).Length();
            else base.MoveGripPoints(g, offset);
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WritePoint2d(Center);
            f.WriteDouble(Radius);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            Center = f.ReadPoint2d();
            Radius = f.ReadDouble();
        }
    }

    /// <summary>
    /// A plan arc (DWG ARC), counter-clockwise from StartAngle to EndAngle (radians). Grips:
    /// centre (0), middle (1, radius), start (2) and end (3, their angles).
    /// </summary>
    public class AcArc2D : AcCircle2D
    {
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }

        public AcArc2D() { }

        public AcArc2D(Point2d center, double radius, double startAngle, double endAngle) : base(center, radius)
        {
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        /// <summary>
        /// Built afresh on each use from the current centre, angles and radius, so the derived
        /// points below always follow edits.
        /// </summary>
        Arc2d Arc { get { return new Arc2d(Center, StartAngle, EndAngle, Radius); } }
        public Point2d StartPoint { get { return Arc.StartPoint; } }
        public Point2d EndPoint { get { return Arc.EndPoint; } }
        public Point2d MidPoint { get { return Arc.MidPoint; } }
        public double TotalAngle { get { return Arc.TotalAngle; } }

        public override void Draw(Geometry g) { g.DrawArc(Center.To3d(), Radius, StartAngle, EndAngle); }

        public override void Transform(Matrax3d m)
        {
            // Properties can't be passed by ref, so the angles go through locals; base.Transform
            // then maps the centre and scales the radius.
            double sa = StartAngle, ea = EndAngle;
            PlanTransform.Angles(m, ref sa, ref ea);
            StartAngle = sa;
            EndAngle = ea;
            base.Transform(m);
        }

        public override void GetGripPoints(List<Grip> grips)
        {
            grips.Add(new Grip(this, Center.To3d(), 0));
            // The middle grip carries Data 1, the circle's radius grip number. Dragging it
            // therefore reaches AcCircle2D.MoveGripPoints and resizes the arc about its centre.
            grips.Add(new Grip(this, MidPoint.To3d(), 1));
            grips.Add(new Grip(this, StartPoint.To3d(), 2));
            grips.Add(new Grip(this, EndPoint.To3d(), 3));
        }

        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            // Angle of the dragged point seen from the centre. Only grips 2 and 3 use it, and the
            // radius stays as it is.
            double a = ((g.Point + offset).To2d() - Center).Angle();
            if (Equals(g.Data, 2)) StartAngle = a;
            else if (Equals(g.Data, 3)) EndAngle = a;
            else base.MoveGripPoints(g, offset);
        }

        public override void WriteFiele(SnowFile f)
        {
            // Stream order is Entity fields, then centre and radius from AcCircle2D, then the two
            // angles.
            base.WriteFiele(f);
            f.WriteDouble(StartAngle);
            f.WriteDouble(EndAngle);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            StartAngle = f.ReadDouble();
            EndAngle = f.ReadDouble();
        }
    }

    /// <summary>A native circle about Circle. Grips: centre (0), radius (1).</summary>
    public class DbCircle : Entity
    {
        public Point3d Circle;
        public double Radius;

        public DbCircle() { }

        public DbCircle(Point3d center, double radius)
        {
            Circle = center;
            Radius = radius;
        }

        public override void Draw(Geometry g) { g.DrawCircle(Circle, Radius); }

        public override void Transform(Matrax3d m)
        {
            Circle = m * Circle;
            Radius *= PlanTransform.Scale(m);
        }

        public override void GetGripPoints(List<Grip> grips)
        {
            grips.Add(new Grip(this, Circle, 0));
            grips.Add(new Grip(this, Circle + new Vector3d(Radius, 0, 0), 1));
        }

        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            // Only the plan distance counts: Z is dropped, so a vertical drag leaves the radius
            // unchanged.
            if (Equals(g.Data, 1)) Radius = ((g.Point + offset).To2d() - Circle.To2d()).Length();
            else base.MoveGripPoints(g, offset);
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WritePoint3d(Circle);
            f.WriteDouble(Radius);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            Circle = f.ReadPoint3d();
            Radius = f.ReadDouble();
        }
    }

    /// <summary>A native arc, counter-clockwise from StartAngle to EndAngle. Grips: centre (0), start (2), end (3).</summary>
    public class DbArc : DbCircle
    {
        public double StartAngle;
        public double EndAngle;

        public DbArc() { }

        public DbArc(Point3d center, double radius, double startAngle, double endAngle) : base(center, radius)
        {
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        public override void Draw(Geometry g) { g.DrawArc(Circle, Radius, StartAngle, EndAngle); }

        public override void Transform(Matrax3d m)
        {
            // Public fields can go by ref directly; base.Transform then maps the centre and scales
            // the radius.
            PlanTransform.Angles(m, ref StartAngle, ref EndAngle);
            base.Transform(m);
        }

        public override void GetGripPoints(List<Grip> grips)
        {
            grips.Add(new Grip(this, Circle, 0));
            // End grips lie Radius along each end angle's direction from the centre. No grip with
            // Data 1 is made, so the radius has no grip of its own here.
            grips.Add(new Grip(this, Circle + new Vector2d(StartAngle).To3d() * Radius, 2));
            grips.Add(new Grip(this, Circle + new Vector2d(EndAngle).To3d() * Radius, 3));
        }

        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            // The plan angle of the dragged point from the centre replaces the chosen end; grip 0
            // goes on through DbCircle to the base.
            double a = ((g.Point + offset).To2d() - Circle.To2d()).Angle();
            if (Equals(g.Data, 2)) StartAngle = a;
            else if (Equals(g.Data, 3)) EndAngle = a;
            else base.MoveGripPoints(g, offset);
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WriteDouble(StartAngle);
            f.WriteDouble(EndAngle);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            StartAngle = f.ReadDouble();
            EndAngle = f.ReadDouble();
        }
    }
}
