namespace Grand
{
    /// <summary>
    /// A polyline vertex: a point and the bulge of the piece that starts at it. The bulge is the
    /// tangent of a quarter of the arc's included angle; positive turns counter-clockwise, 0 is a
    /// straight piece (see <see cref="Arcf(Pointf, Pointf, float)"/>).
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(VertexFConverter))]
    public struct VertexF
    {
        public Pointf Point;
        public float Bulge;

        public VertexF(Pointf point, float bulge) { Point = point; Bulge = bulge; }
        public VertexF(double x, double y) : this(new Pointf(x, y), 0f) { }
        public VertexF(double x, double y, double bulge) : this(new Pointf(x, y), (float)bulge) { }

        public float X { get { return Point.X; } set { Point.X = value; } }
        public float Y { get { return Point.Y; } set { Point.Y = value; } }

        /// <summary>A copy at point p with the same bulge.</summary>
        public VertexF SetPoint(Pointf p) { return new VertexF(p, Bulge); }

        public static VertexF operator +(VertexF v, Vectorf d) { return new VertexF(v.Point + d, v.Bulge); }

        public static implicit operator Pointf(VertexF v) { return v.Point; }
        public static explicit operator Point2d(VertexF v) { return new Point2d(v.Point.X, v.Point.Y); }

        public override string ToString() { return Point + "," + Bulge; }
    }

    /// <summary>A read-only run of polyline vertices (outlines, side lines).</summary>
    public interface IVertexFArray
    {
        int Length { get; }
        VertexF GetAt(int i);
    }
}
