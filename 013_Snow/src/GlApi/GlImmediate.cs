using System.Collections.Generic;
using Grand;

// Stand-in for the OpenGL immediate mode the screen renderer used: the same calls, drawn through
// the current screen Geometry (GDI+) instead of GL. Only the calls 013 makes are here.
namespace GlApi
{
    public static class GlImmediate
    {
        public const uint Triangles = 4, GL_TRIANGLES = 4, Quads = 7;
        public const uint Blend = 3042;

        /// <summary>The Geometry the vertices are drawn into (set by ScreenGeometry).</summary>
        [System.ThreadStatic] public static Snow.Geometry Target;
        [System.ThreadStatic] static List<Point3d> vertices;
        [System.ThreadStatic] static uint mode;

        public static void Enable(uint cap) { if (cap == Blend && Target != null) Target.EnableBlend(); }
        public static void Disable(uint cap) { if (cap == Blend && Target != null) Target.DisableBlend(); }
        public static void Color4d(double r, double g, double b, double a)
        {
            if (Target != null) Target.SetColor((byte)r, (byte)g, (byte)b, (byte)(a * 255));
        }
        public static void Begin(uint m) { mode = m; vertices = new List<Point3d>(); }
        public static void Vertex2d(double x, double y) { Vertex3d(x, y, 0); }
        public static void Vertex3d(double x, double y, double z) { if (vertices != null) vertices.Add(new Point3d(x, y, z)); }
        /// <summary>Kept as GL state; the flat GDI+ drawing does not shade by it.</summary>
        public static void Normal3d(double x, double y, double z) { CurrentNormal = new Vector3d(x, y, z); }
        [System.ThreadStatic] public static Vector3d CurrentNormal;

        /// <summary>Fills every complete triangle (or quad) given since Begin.</summary>
        public static void End()
        {
            int n = mode == Quads ? 4 : mode == Triangles ? 3 : 0;
            if (Target != null && n > 0)
                for (int i = 0; i + n <= vertices.Count; i += n) Target.FillPolyline(vertices.GetRange(i, n));
            vertices = null;
        }
    }
}
