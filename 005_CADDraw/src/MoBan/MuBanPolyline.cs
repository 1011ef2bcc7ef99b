using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using CADDraw.Shape;
using CADDraw.Tool;

namespace CADDraw.MoBan
{
    /// <summary>
    /// A wall or beam outline of the formwork plan (MuBanTool): kind 1 main wall, 2 wall, 3 frame
    /// beam, 4 secondary beam; Ltype 6 for an arc wall or beam. Its number BH1 is drawn at the
    /// middle of the first edge plus TextPt. XData: 0 app, 1 code (板平台面图1 for walls,
    /// 板平台面图2 for beams), 2 version, 3 kind, 4 width, 5 BH1, 6 Ltype, 7 TextPt.
    /// </summary>
    public class MuBanPolyline
    {
        /// <summary>Area and long side of one formwork panel (模板规格, set with MuBan.MBGG).</summary>
        public static int Area0;
        public static int CC2;

        const short version = 1;
        public Polyline CreatPolyLine;
        public int Kind;
        public int Width;
        public string BH1 = "";
        public int Ltype;
        public Vector3d TextPt;

        public MuBanPolyline(Polyline pl, int width, int kind)
        {
            CreatPolyLine = pl;
            Width = width;
            Kind = kind;
        }

        public MuBanPolyline(Polyline pl, TypedValue[] xData)
        {
            CreatPolyLine = pl;
            Kind = (short)xData[3].Value;
            Width = (int)xData[4].Value;
            BH1 = (string)xData[5].Value;
            Ltype = (short)xData[6].Value;
            TextPt = ((Point3d)xData[7].Value).GetAsVector();
        }

        public int Code => Kind <= 2 ? CommandEnum.板平台面图1 : CommandEnum.板平台面图2;

        /// <summary>Where the number is drawn.</summary>
        public Point3d TextPoint => Tools.MidPoint(CreatPolyLine.GetPoint3dAt(0), CreatPolyLine.GetPoint3dAt(1 % CreatPolyLine.NumberOfVertices)) + TextPt;

        /// <summary>Writes the data to the outline's XData.</summary>
        public void SaveXData()
        {
            CreatPolyLine.XData = new ResultBuffer(
                new TypedValue((int)DxfCode.ExtendedDataRegAppName, AutoDraw.AppName),
                new TypedValue((int)DxfCode.ExtendedDataInteger16, (short)Code),
                new TypedValue((int)DxfCode.ExtendedDataInteger16, version),
                new TypedValue((int)DxfCode.ExtendedDataInteger16, (short)Kind),
                new TypedValue((int)DxfCode.ExtendedDataInteger32, Width),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, BH1 ?? ""),
                new TypedValue((int)DxfCode.ExtendedDataInteger16, (short)Ltype),
                new TypedValue((int)DxfCode.ExtendedDataXCoordinate, Point3d.Origin + TextPt));
        }

        /// <summary>Draws the outline and its number along the first edge.</summary>
        public bool WorldDraw(WorldDraw wd) => Draw(wd, null);

        /// <summary>The outline (without its XData) and its number as entities added to the set (EJFJ's conversion).</summary>
        public void XuHao(DBObjectCollection set) => Draw(null, set);

        bool Draw(WorldDraw wd, DBObjectCollection set)
        {
            if (set != null)
            {
                var copy = (Polyline)CreatPolyLine.Clone();
                copy.XData = null;
                set.Add(copy);
            }
            else
                wd.Geometry.Polyline(CreatPolyLine, 0, CreatPolyLine.NumberOfVertices);
            if (BH1 != "" && CreatPolyLine.NumberOfVertices > 1)
            {
                var dir = (CreatPolyLine.GetPoint3dAt(1) - CreatPolyLine.GetPoint3dAt(0)).GetNormal();
                var label = new LText(TextPoint, BH1, dir, TextHorizontalMode.TextMid, TextVerticalMode.TextBottom);
                if (set != null)
                    label.AddToEntities(set, Tools.ZiGao("")[0], 10);
                else
                    label.DrawText(wd, Tools.ZiGao("")[0], 10);
            }
            return true;
        }

        /// <summary>A grip of its own on the number (Tag "BZ").</summary>
        public void GetGripPoints(GripDataCollection grips)
        {
            grips.Add(new EGrip { Tag = "BZ", GripPoint = TextPoint });
        }

        /// <summary>A dragged number grip moves the number; the XData is saved.</summary>
        public void MoveGripPointsAt(GripDataCollection grips, Vector3d offset)
        {
            foreach (var g in grips)
            {
                if (g is EGrip eg && eg.Tag == "BZ")
                {
                    TextPt += offset;
                    SaveXData();
                }
            }
        }
    }
}
