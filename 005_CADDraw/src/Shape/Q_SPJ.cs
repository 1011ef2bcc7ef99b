using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    /// <summary>
    /// A wall horizontal-bar block (水平筋, type code 3) in ShuiPingJin's XData layout (3 bar
    /// vector, 5 number, 6 inner bars' spec, 9 wall thickness, 10 offset, 21 label offset): the bar runs from the block's
    /// position along the vector; its bar lines in the block definition carry their tag at XData
    /// item 18.
    /// </summary>
    public partial class Q_SPJ
    {
        public BlockReference BlockRef;
        public Point3d Spt;
        public Point3d Ept;
        public int Qianghou;
        public int Pianyi;
        public Vector3d TextVec;

        public Q_SPJ(BlockReference br, TypedValue[] xData)
        {
            BlockRef = br;
            Spt = br.Position;
            Ept = Spt + ((Point3d)xData[3].Value).GetAsVector();
            Qianghou = (int)xData[9].Value;
            Pianyi = (int)xData[10].Value;
            TextVec = ((Point3d)xData[21].Value).GetAsVector();
            Data = xData;
            Number = (string)xData[5].Value;
            SpjIns = (string)xData[6].Value;
        }

        /// <summary>The label's default place: beside the bar's middle, half the wall and the offset out.</summary>
        Point3d DefaultTextPoint
        {
            get
            {
                Vector3d dir = (Ept - Spt).GetNormal();
                double a = dir.GetAngleTo(Vector3d.XAxis);
                int side = a > System.Math.PI / 2 || (a == System.Math.PI / 2 && dir.Y < 0) ? -1 : 1;
                return Tools.MidPoint(Spt, Ept) - side * dir.RotateBy(-System.Math.PI / 2, Vector3d.ZAxis) * (Qianghou / 2 + Pianyi);
            }
        }

        public Point3d TextPoint
        {
            get => DefaultTextPoint + TextVec;
            set => TextVec = value - DefaultTextPoint;
        }

        /// <summary>
        /// The label grip, and per bar line of the definition its start (left), end (right) and
        /// middle (bottom edge) grips, tagged with the line's XData item 18.
        /// </summary>
        public void GetGripPoints(GripDataCollection grips)
        {
            grips.Add(new EGrip { Tag = Tool.Tool.GetPrefix(CommandEnum.工况图块_标高), GripPoint = TextPoint });
            using (var tr = Tools.WorkingTransaction())
            {
                var btr = (BlockTableRecord)tr.GetObject(BlockTools.WorkingBlockTable(tr)[BlockRef.Name], OpenMode.ForRead);
                Vector3d shift = BlockRef.Position - btr.Origin;
                foreach (ObjectId id in btr)
                {
                    if (tr.GetObject(id, OpenMode.ForRead) is Line line && line.GetXDataForApplication(AutoDraw.AppName) is ResultBuffer rb)
                    {
                        var xd = rb.AsArray();
                        string tag2 = xd.Length > 18 ? xd[18].Value as string ?? "" : "";
                        grips.Add(new EGrip { Tag = Tool.Tool.GetPrefix(CommandEnum.工况图块_左), Tag2 = tag2, GripPoint = line.StartPoint + shift });
                        grips.Add(new EGrip { Tag = Tool.Tool.GetPrefix(CommandEnum.工况图块_右), Tag2 = tag2, GripPoint = line.EndPoint + shift });
                        grips.Add(new EGrip { Tag = Tool.Tool.GetPrefix(CommandEnum.工况图块_下), Tag2 = tag2, GripPoint = Tools.MidPoint(line.StartPoint, line.EndPoint) + shift, Direction = line.Delta.GetNormal() });
                    }
                }
                tr.Commit();
            }
        }

        /// <summary>After a grip edit of the block: keeps the label offset in the reference's XData (item 21).</summary>
        public void DrawAxis(Transaction tr)
        {
            var br = (BlockReference)tr.GetObject(BlockRef.ObjectId, OpenMode.ForWrite);
            var xd = br.GetXDataForApplication(AutoDraw.AppName).AsArray();
            xd[21] = new TypedValue((int)DxfCode.ExtendedDataXCoordinate, Point3d.Origin + TextVec);
            br.XData = new ResultBuffer(xd);
        }
    }
}
