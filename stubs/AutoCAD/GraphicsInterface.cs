// Stand-in for AutoCAD's Autodesk.AutoCAD.GraphicsInterface (acdbmgd): drawing calls are recorded, not shown.
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public abstract class Drawable : Autodesk.AutoCAD.Runtime.RXObject { }

    /// <summary>Records what is drawn: entities (copies) and world lines (as Line entities).</summary>
    public class Geometry
    {
        internal readonly List<object> Drawn = new List<object>();
        public bool Draw(Drawable d) { Drawn.Add(d is DBObject o ? o.Clone() : d); return true; }
        public bool WorldLine(Point3d a, Point3d b) { Drawn.Add(new Line(a, b)); return true; }
        public bool Circle(Point3d center, double radius, Vector3d normal) { Drawn.Add(new Circle(center, normal, radius)); return true; }
        public bool Polyline(Point3dCollection pts, Vector3d normal, System.IntPtr subEntityMarker)
        {
            for (int i = 0; i + 1 < pts.Count; i++) Drawn.Add(new Line(pts[i], pts[i + 1]));
            return true;
        }
        public bool Polyline(Autodesk.AutoCAD.DatabaseServices.Polyline p, int fromIndex, int segments) { Drawn.Add(p.Clone()); return true; }
        /// <summary>Recorded as a DBText in the traits' colour, its height and width factor from the style.</summary>
        public bool Text(Point3d position, Vector3d normal, Vector3d direction, string message, bool raw, TextStyle style)
        {
            Drawn.Add(new DBText
            {
                Position = position, Normal = normal, TextString = message, Height = style.TextSize, WidthFactor = style.XScale,
                Rotation = System.Math.Atan2(direction.Y, direction.X), ColorIndex = Traits.Color,
            });
            return true;
        }
        internal SubEntityTraits Traits;
    }

    /// <summary>Colour of what is drawn next.</summary>
    public class SubEntityTraits
    {
        public short Color { get; set; } = 256;
    }

    public class CommonDraw
    {
        public CommonDraw() { Geometry.Traits = SubEntityTraits; }
        public Geometry Geometry { get; } = new Geometry();
        public SubEntityTraits SubEntityTraits { get; } = new SubEntityTraits();
    }

    public class WorldDraw : CommonDraw
    {
        internal List<object> Drawn => Geometry.Drawn;
    }
}
