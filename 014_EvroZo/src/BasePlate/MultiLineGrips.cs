using Grand;
using Snow;

namespace BasePlate
{
    /// <summary>
    /// A joint of a MultiLines bar: Index is the polyline point the joint belongs to, Joint its number
    /// there. Dragged, it shows the joint tick across the bar and the bar length up to this joint.
    /// </summary>
    public class MultiLineJointGrip : Grip
    {
        public readonly int Index, Joint;
        readonly Vector2d normal;
        public SLength Length;

        public MultiLineJointGrip(Entity e, Point3d pt, Vector2d normal, int index, int joint, SLength length) : base(e, pt, null)
        {
            this.normal = normal;
            Index = index;
            Joint = joint;
            Length = length;
        }

        public override void SelectDraw(Geometry g, double scale)
        {
            base.SelectDraw(g, scale);
            Point2d p = (Point + V).To2d();
            g.DrawLine(p - normal * (10 * scale), p + normal * (10 * scale));
            g.DrawString(Length.ToString(), (p + normal * (15 * scale)).To3d(), 12 * scale, 0, 0.7);
        }
    }

    /// <summary>
    /// A label grip of a MultiLines bar ("p" spec, "x" number, or a segment index): dropped on a text,
    /// the entity takes that text. Drawn as a diamond so it reads apart from the move grips.
    /// </summary>
    public class MultiLineTextGrip : Grip
    {
        public MultiLineTextGrip(Entity e, Point3d pt, object data) : base(e, pt, data) { }

        public override void Draw(Geometry g, double scale)
        {
            g.SetColor(System.Drawing.Color.Green);
            double s = 6 * scale;
            Point2d p = Point.To2d();
            g.DrawPolyline(new[] { p + new Vector2d(-s, 0), p + new Vector2d(0, -s), p + new Vector2d(s, 0), p + new Vector2d(0, s) }, true);
        }
    }
}
