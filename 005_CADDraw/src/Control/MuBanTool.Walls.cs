using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using CADDraw.MoBan;
using CADDraw.Tool;
using System.Collections.Generic;
using System.Linq;

namespace CADDraw.Control
{
    /// <summary>The outlines and solids EJMBHZGJ draws: slab panels, beam labels, wall solids, openings, the ramp's edges.</summary>
    public partial class MuBanTool
    {
        /// <summary>
        /// The closed outline offset by the formwork thickness (MBHD) to the side that makes it larger (outward),
        /// or smaller; null when it gives none.
        /// </summary>
        private static List<Polyline> LargerOffsetLine(Polyline pl, bool outward)
        {
            var sides = new[] { 1, -1 }.SelectMany(s => pl.GetOffsetCurves(s * MuBan.Current.MBHD).OfType<Polyline>()).ToList();
            if (sides.Count == 0) return null;
            var pick = outward ? sides.OrderByDescending(p => System.Math.Abs(p.Area)).First() : sides.OrderBy(p => System.Math.Abs(p.Area)).First();
            return new List<Polyline> { pick };
        }

        /// <summary>The slab panel (面板): its outlines on the layer 原-顶板平面图 and the current number (BH) at the point.</summary>
        private static void getMianBan(Transaction tr, List<Polyline> lines, Point3d at)
        {
            const string layer = "原-顶板平面图";
            LayerTools.CreateLayer(layer, 121);
            foreach (var line in lines)
                Tools.AddEntity(tr, line, layer);
            var text = new DBText { TextString = MuBan.Current.BH, Position = at, Height = Tools.ZiGao("")[0].TextSize };
            Tools.AddEntity(tr, text, layer);
        }

        /// <summary>
        /// 七彩云 (the XData): the beam's label, its number with the span (KL1-2) and the section and elevation texts
        /// that are not empty, saved on its outline.
        /// </summary>
        private static void QiCaiYun(MuBanPolyline beam, string number, int span, string[] texts)
        {
            beam.BH1 = string.Join(" ", new[] { number + "-" + span }.Concat(texts.Select(t => (t ?? "").Trim()).Where(t => t.Length > 0)));
            beam.SaveXData();
        }

        /// <summary>The ramp edge as a 3D polyline through its vertices at the elevations (mm), one a vertex.</summary>
        private static Polyline3d getPolyline(Polyline edge, List<int> elevations)
        {
            var pts = new Point3dCollection();
            for (int i = 0; i < edge.NumberOfVertices; i++)
                pts.Add(new Point3d(edge.GetPoint2dAt(i).X, edge.GetPoint2dAt(i).Y, elevations[i]));
            return new Polyline3d(Poly3dType.SimplePoly, pts, false);
        }

        /// <summary>The wall solids a beam opening cuts: JKWallDk's, as solids.</summary>
        private static List<Solid3d> JKWallLs(Transaction tr, ObjectId[] walls, Point3dCollection outline, int kind, Vector2d normal) =>
            JKWalls(tr, walls, outline, kind, normal).Select(w => w.CreatSolid).ToList();

        /// <summary>The wall solids an opening cuts.</summary>
        private static List<MuBanSolid3d> JKWallDk(Transaction tr, ObjectId[] walls, Point3dCollection outline, int kind) =>
            JKWalls(tr, walls, outline, kind, new Vector2d());

        /// <summary>
        /// The solids of the walls given, or else of the wall outlines (MuBanPolyline kinds 1, 2) the outline crosses,
        /// opened for write. A wall's solid is made the first time: its outline extruded from the relative elevation
        /// (XDBG, m) through the storey height (CG), of the kind, named by the outline's handle and with the normal,
        /// on the outline's layer; later it is found by that name.
        /// </summary>
        private static List<MuBanSolid3d> JKWalls(Transaction tr, ObjectId[] walls, Point3dCollection outline, int kind, Vector2d normal)
        {
            if (walls == null)
            {
                PromptSelectionResult found = Tools.WorkingEditor.SelectCrossingPolygon(outline, Tools.SelFilter("LWPOLYLINE"));
                walls = found.Status == PromptStatus.OK ? found.Value.GetObjectIds() : new ObjectId[0];
            }
            var solids = BlockTools.WorkingBlockTableRecord(tr).Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<Solid3d>()
                .Select(s => (solid: s, xd: s.GetXDataForApplication(AutoDraw.AppName)?.AsArray()))
                .Where(t => t.xd != null && (short)t.xd[1].Value == CommandEnum.三维管廊 && (short)t.xd[2].Value == kind).ToList();
            var result = new List<MuBanSolid3d>();
            foreach (ObjectId id in walls)
            {
                if (!(tr.GetObject(id, OpenMode.ForRead) is Polyline wall)) continue;
                var xd = wall.GetXDataForApplication(AutoDraw.AppName)?.AsArray();
                if (xd == null || (short)xd[1].Value != CommandEnum.板平台面图1) continue;
                string name = wall.Handle.ToString();
                var old = solids.FirstOrDefault(t => (string)t.xd[3].Value == name);
                MuBanSolid3d made;
                if (old.solid != null)
                {
                    made = new MuBanSolid3d((Solid3d)tr.GetObject(old.solid.ObjectId, OpenMode.ForWrite), old.xd);
                }
                else
                {
                    made = new MuBanSolid3d();
                    var solid = made.CreateExtrudedSolid(Tools.GetPolyline(wall, 1), MuBan.Current.XDBG * 1000, MuBan.Current.CG, wall.ColorIndex, false);
                    if (solid == null) continue;
                    made.SetXData(solid, kind, name, 0, 0, 1000, Tools.Vector2dTo3d(normal), "", wall.ColorIndex);
                    Tools.AddEntity(tr, solid, wall.Layer);
                }
                result.Add(made);
            }
            return result;
        }

        /// <summary>Cuts the cutter's space out of each solid; the cutter itself stays as it is (each cut takes a copy).</summary>
        private static void Solid3dSubtraction(List<Solid3d> solids, Solid3d cutter)
        {
            foreach (var solid in solids)
                solid.BooleanOperation(BooleanOperationType.BoolSubtract, (Solid3d)cutter.Clone());
        }

        /// <summary>Solid3dSubtraction on the walls' solids, opened for write in the transaction.</summary>
        private static void Solid3dSubtraction(Transaction tr, List<MuBanSolid3d> walls, Solid3d cutter) =>
            Solid3dSubtraction(walls.Select(w => (Solid3d)tr.GetObject(w.CreatSolid.ObjectId, OpenMode.ForWrite)).ToList(), cutter);
    }
}
