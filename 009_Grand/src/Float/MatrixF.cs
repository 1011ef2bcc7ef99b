using System;
using System.Drawing;

namespace Grand
{
    /// <summary>
    /// A 2D affine transform with the element layout and order of
    /// System.Drawing.Drawing2D.Matrix: a point maps to
    /// (x·M11 + y·M21 + DX, x·M12 + y·M22 + DY), and <c>a * b</c> applies a first, then b
    /// (so <c>m *= t</c> appends t). Angles are in radians, counter-clockwise.
    /// </summary>
    public struct MatrixF
    {
        public float M11, M12, M21, M22, DX, DY;

        public MatrixF(float m11, float m12, float m21, float m22, float dx, float dy)
        {
            M11 = m11; M12 = m12; M21 = m21; M22 = m22; DX = dx; DY = dy;
        }

        public static MatrixF Translation(float dx, float dy) { return new MatrixF(1, 0, 0, 1, dx, dy); }

        public static MatrixF Rotation(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            return new MatrixF(c, s, -s, c, 0, 0);
        }

        public static MatrixF Scale(float sx, float sy) { return new MatrixF(sx, 0, 0, sy, 0, 0); }

        /// <summary>Scaling that keeps point center fixed.</summary>
        public static MatrixF Scale(float sx, float sy, PointF center)
        {
            return Translation(-center.X, -center.Y) * Scale(sx, sy) * Translation(center.X, center.Y);
        }

        public static MatrixF operator *(MatrixF a, MatrixF b)
        {
            return new MatrixF(
                a.M11 * b.M11 + a.M12 * b.M21, a.M11 * b.M12 + a.M12 * b.M22,
                a.M21 * b.M11 + a.M22 * b.M21, a.M21 * b.M12 + a.M22 * b.M22,
                a.DX * b.M11 + a.DY * b.M21 + b.DX, a.DX * b.M12 + a.DY * b.M22 + b.DY);
        }

        /// <summary>The plan part of m (x, y and the XY translation; z dropped).</summary>
        public static implicit operator MatrixF(Matrax3d m)
        {
            return new MatrixF((float)m.V0, (float)m.V1, (float)m.V4, (float)m.V5, (float)m.V12, (float)m.V13);
        }

        public static Pointf operator *(MatrixF m, Pointf p)
        {
            return new Pointf(p.X * m.M11 + p.Y * m.M21 + m.DX, p.X * m.M12 + p.Y * m.M22 + m.DY);
        }
    }
}
