using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Shape;
using CADDraw.Tool;

namespace CADDraw.MoBan
{
    /// <summary>
    /// A formwork solid of MuBanTool (an opening cutter, a ramp) with its label text, drawn at the
    /// centre of the solid plus an offset. XData: 0 app, 1 code 三维管廊, 2 kind, 3 name, 4..6 the
    /// three numbers of SetXData, 7 the face normal, 8 label text, 9 colour, 10 label offset.
    /// </summary>
    public class MuBanSolid3d
    {
        public Solid3d CreatSolid;
        TypedValue[] data;

        public MuBanSolid3d()
        {
        }

        public MuBanSolid3d(Solid3d solid, TypedValue[] xData)
        {
            CreatSolid = solid;
            data = xData;
        }

        public Vector3d TextVec => data != null && data.Length > 10 ? ((Point3d)data[10].Value).GetAsVector() : new Vector3d();

        public Point3d TextPoint => Tools.Centre(CreatSolid.GeometricExtents) + TextVec;

        /// <summary>A grip of its own on the label (Tag "BZ").</summary>
        public void GetGripPoints(GripDataCollection grips)
        {
            grips.Add(new EGrip { Tag = "BZ", GripPoint = TextPoint });
        }

        /// <summary>A dragged label grip moves the label; the XData is saved.</summary>
        public void MoveGripPointsAt(GripDataCollection grips, Vector3d offset)
        {
            foreach (var g in grips)
            {
                if (g is EGrip eg && eg.Tag == "BZ" && data != null && data.Length > 10)
                {
                    data[10] = new TypedValue((int)DxfCode.ExtendedDataXCoordinate, Point3d.Origin + TextVec + offset);
                    CreatSolid.XData = new ResultBuffer(data);
                }
            }
        }
    }
}
