using System;

namespace Grand
{
    /// <summary>
    /// A 4x4 transform on column vectors: m * p applies m to p, so A * B applies B first. The
    /// elements V0..V15 are stored column by column as OpenGL takes them (V[4 * col + row]):
    /// V12, V13, V14 are the translation and V15 the homogeneous w (a view divides by it).
    /// </summary>
    public struct Matrax3d
    {
        public double V0, V1, V2, V3, V4, V5, V6, V7, V8, V9, V10, V11, V12, V13, V14, V15;

        /// <summary>The identity.</summary>
        public Matrax3d()
        {
            V1 = V2 = V3 = V4 = V6 = V7 = V8 = V9 = V11 = V12 = V13 = V14 = 0;
            V0 = V5 = V10 = V15 = 1;
        }

        /// <summary>The identity.</summary>
        public static Matrax3d Normal { get { return new Matrax3d(); } }

        public static Matrax3d CreateTranslated(Vector3d v)
        {
            var m = new Matrax3d();
            m.V12 = v.X; m.V13 = v.Y; m.V14 = v.Z;
            return m;
        }

        public static Matrax3d CreateScaled(double x, double y, double z)
        {
            var m = new Matrax3d();
            m.V0 = x; m.V5 = y; m.V10 = z;
            return m;
        }

        /// <summary>Rotation by angle (radians) about axis, counter-clockwise seen from the axis tip.</summary>
        public static Matrax3d CreateRotate(Vector3d axis, double angle)
        {
            Vector3d n = axis.Normal();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            var m = new Matrax3d();
            m.V0 = t * n.X * n.X + c; m.V4 = t * n.X * n.Y - s * n.Z; m.V8 = t * n.X * n.Z + s * n.Y;
            m.V1 = t * n.X * n.Y + s * n.Z; m.V5 = t * n.Y * n.Y + c; m.V9 = t * n.Y * n.Z - s * n.X;
            m.V2 = t * n.X * n.Z - s * n.Y; m.V6 = t * n.Y * n.Z + s * n.X; m.V10 = t * n.Z * n.Z + c;
            return m;
        }

        public static Matrax3d CreateRotateZ(double angle) { return CreateRotate(Vector3d.ZAxis, angle); }

        public static Matrax3d CreateRotateX(double angle) { return CreateRotate(Vector3d.XAxis, angle); }

        /// <summary>V0..V15 in storage order.</summary>
        public double[] ToArray()
        {
            return new[] { V0, V1, V2, V3, V4, V5, V6, V7, V8, V9, V10, V11, V12, V13, V14, V15 };
        }

        /// <summary>The plan angle (radians) that a direction at angle a has after this transform.</summary>
        public double TAngle(double a) { return (this * new Vector2d(a)).Angle(); }

        public static Matrax3d operator *(Matrax3d a, Matrax3d b)
        {
            double[] x = a.ToArray(), y = b.ToArray(), r = new double[16];
            for (int c = 0; c < 4; c++)
                for (int w = 0; w < 4; w++)
                    r[4 * c + w] = x[w] * y[4 * c] + x[4 + w] * y[4 * c + 1] + x[8 + w] * y[4 * c + 2] + x[12 + w] * y[4 * c + 3];
            return new Matrax3d
            {
                V0 = r[0], V1 = r[1], V2 = r[2], V3 = r[3], V4 = r[4], V5 = r[5], V6 = r[6], V7 = r[7],
                V8 = r[8], V9 = r[9], V10 = r[10], V11 = r[11], V12 = r[12], V13 = r[13], V14 = r[14], V15 = r[15]
            };
        }

        public static Point3d operator *(Matrax3d m, Point3d p)
        {
            double w = m.V3 * p.X + m.V7 * p.Y + m.V11 * p.Z + m.V15;
            if (w == 0) w = 1;
            return new Point3d((m.V0 * p.X + m.V4 * p.Y + m.V8 * p.Z + m.V12) / w,
                               (m.V1 * p.X + m.V5 * p.Y + m.V9 * p.Z + m.V13) / w,
                               (m.V2 * p.X + m.V6 * p.Y + m.V10 * p.Z + m.V14) / w);
        }

        /// <summary>Directions take no translation.</summary>
        public static Vector3d operator *(Matrax3d m, Vector3d v)
        {
            return new Vector3d(m.V0 * v.X + m.V4 * v.Y + m.V8 * v.Z,
                                m.V1 * v.X + m.V5 * v.Y + m.V9 * v.Z,
                                m.V2 * v.X + m.V6 * v.Y + m.V10 * v.Z);
        }

        public static Point2d operator *(Matrax3d m, Point2d p) { return (m * p.To3d()).To2d(); }

        public static Vector2d operator *(Matrax3d m, Vector2d v) { return (m * v.To3d()).To2d(); }
    }
}
