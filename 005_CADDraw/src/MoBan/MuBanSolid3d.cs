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

        /// <summary>
        /// Extrudes a copy of the closed outline from the elevation up (down when downward) through the height
        /// into the solid CreatSolid, of the colour; null when the outline makes no solid (open, too few points).
        /// </summary>
        public Solid3d CreateExtrudedSolid(Polyline outline, double elevation, double height, int colorIndex, bool downward)
        {
            var profile = (Polyline)outline.Clone();
            profile.Elevation = elevation;
            var solid = new Solid3d();
            try
            {
                solid.CreateExtrudedSolid(profile, new Vector3d(0, 0, downward ? -height : height), new SweepOptions());
            }
            catch (Autodesk.AutoCAD.Runtime.Exception)
            {
                return null;
            }
            solid.ColorIndex = colorIndex;
            return CreatSolid = solid;
        }

        /// <summary>Makes the solid CreatSolid and writes its XData in the layout above, the label offset zero.</summary>
        public void SetXData(Solid3d solid, int kind, string name, int n1, int n2, int n3, Vector3d normal, string text, int color)
        {
            CreatSolid = solid;
            data = new[]
            {
                new TypedValue((int)DxfCode.ExtendedDataRegAppName, AutoDraw.AppName),
                new TypedValue((int)DxfCode.ExtendedDataInteger16, (short)CommandEnum.三维管廊),
                new TypedValue((int)DxfCode.ExtendedDataInteger16, (short)kind),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, name ?? ""),
                new TypedValue((int)DxfCode.ExtendedDataInteger32, n1),
                new TypedValue((int)DxfCode.ExtendedDataInteger32, n2),
                new TypedValue((int)DxfCode.ExtendedDataInteger32, n3),
                new TypedValue((int)DxfCode.ExtendedDataXCoordinate, Point3d.Origin + normal),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, text ?? ""),
                new TypedValue((int)DxfCode.ExtendedDataInteger16, (short)color),
                new TypedValue((int)DxfCode.ExtendedDataXCoordinate, Point3d.Origin),
            };
            solid.XData = new ResultBuffer(data);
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
