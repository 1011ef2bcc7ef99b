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
    }

    public class CommonDraw
    {
        public Geometry Geometry { get; } = new Geometry();
    }

    public class WorldDraw : CommonDraw
    {
        internal List<object> Drawn => Geometry.Drawn;
    }
}
