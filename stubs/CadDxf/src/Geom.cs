// Stand-in for the points of the outside DWG/DXF library of 013_Snow (namespace Cad.Geom, not on any registry).
namespace Cad.Geom
{
    public struct Point2D
    {
        public double X, Y;

        public Point2D(double x, double y) { X = x; Y = y; }

        public override string ToString() => X + "," + Y;
    }

    public struct Point3D
    {
        public double X, Y, Z;

        public Point3D(double x, double y, double z) { X = x; Y = y; Z = z; }

        public override string ToString() => X + "," + Y + "," + Z;

        // DXF writes a point as three groups: code, code + 10 and code + 20.
        internal Point3D With(int offset, double v)
        {
            var p = this;
            if (offset == 0) p.X = v; else if (offset == 10) p.Y = v; else p.Z = v;
            return p;
        }
    }
}
