using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CADDraw.Shape
{
    /// <summary>
    /// A grip a shape adds of its own: Tag names its kind, Tag2 the bar it belongs to (a block
    /// line's XData item 18); the grip overrule takes these out before the standard move.
    /// </summary>
    public class EGrip : GripData
    {
        public string Tag = "";
        public string Tag2 = "";
        public int index;
        public Vector3d Direction;
        public Point3dCollection pts;
    }
}
