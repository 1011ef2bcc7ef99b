/*
 * Event handlers of the main form for roofs, walls, wall tables, measurement tables, saving and
 * DWG export. Most handlers first ask GetCurFloor for the current floor and do nothing without
 * one, then pass an Editor callback to sd.Command so the picking runs inside the drawing editor.
 * Roof drawing reads and updates the shared _RoofLevel string and appends each finished roof's
 * corners to ptList, where later roofs look up snap levels. Drawing walls by clicks relies on
 * InitDrawWall having put a FirstWallTypeData into propertyGrid2, because button1_Click and
 * HuiZhiQiang cast that object. Wall recognition splits chosen drawing lines into segments, finds
 * loops and subtracts pillar outlines before wall entities are created.
 */
namespace PillarProject
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using Grand;
    using Snow;
    using System.Runtime.CompilerServices;

    public partial class PillarForm : Form
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton46_Click(object sender, EventArgs e)
        {
            PillarFloor curFloor = this.GetCurFloor();
            // Without a current floor the click is ignored; the same guard opens most handlers
            // below.
            if (curFloor == null)
            {
            }
            else
            {
                // Only while _RoofLevel still equals "-0.03" is it replaced by the top of the
                // current floor in metres, e.g. Level 3000 plus Height 3000 gives "6".
                if (this._RoofLevel == "-0.03")
                {
                    this._RoofLevel = ((curFloor.Level + curFloor.Height) / 1000.0).ToString();
                }
                // DrawRoof runs as an editor command and uses the _RoofLevel set here as the first
                // corner's level.
                this.sd.Command(new SnowDraw.CommandVoid(this.DrawRoof), true);
            }
        }

        /// <summary>
        /// Collects roof corners by clicks. The first three take their Z from the current roof
        /// level in metres times 1000, and every later click takes its Z from the plane through
        /// those three, so all corners lie on one plane. After the third corner the command keeps
        /// asking for further corners until that prompt is cancelled, then builds a StickRoof from
        /// them all. Cancelling before the third corner, or a failed text pick, ends the command
        /// with nothing drawn.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawRoof(Editor e)
        {
            Editor editor = e;
            if (tv == null)
            {
                // Each delegate field is created on first use and reused on later calls.
                tv = new Action<Entity>(CollectRoofPoints);
            }
            // CollectRoofPoints is handed to the editor's ForEach before any prompt, so that pass
            // is complete before the first corner is picked.
            editor.ForEach(tv);
            // num counts corners placed at the roof level. item is the preview jig and stays null
            // until the first corner exists. flag turns false after a typed level, so the next
            // click keeps that level instead of snapping.
            int num = 0;
            PointJig item = null;
            List<Point3d> list = new List<Point3d>();
            bool flag = true;
            while (true)
            {
                if (num < 3)
                {
                    // The prompt shows the level that the next corner will receive.
                    PromptPointResult result = e.GetPoint("屋檐标高:" + this._RoofLevel, item);
                    switch (result.Status)
                    {
                        // Other carries typed input. Any text except "S" is stored unchanged as
                        // the new level, and the loop asks again for the same corner.
                        case PromptStatus.Other:
                            {
                                flag = false;
                                if (result.StringResult != "S")
                                {
                                    this._RoofLevel = result.StringResult;
                                    continue;
                                }
                                // With "S" the level is read from a picked text entity instead.
                                Editor editor2 = e;
                                string prompt = "选取标注屋檐标高文字:";
                                if (tw == null)
                                {
                                    tw = new Func<Entity, bool>(IsAcText2);
                                }
                                PromptEntityResult result2 = editor2.SelectEntity(prompt, tw);
                                if (result2.Status != PromptStatus.OK)
                                {
                                    // A cancelled pick breaks out of the switch and reaches the
                                    // return below, which abandons the whole roof.
                                    break;
                                }
                                // Captures the number after "H=", with an optional minus sign,
                                // decimals and a trailing 米; e.g. "H=-1.25米" yields "-1.25".
                                Regex regex = new Regex("H=(-?\\d*\\.?\\d+)米?");
                                string text = (result2.Value as AcText).Text;
                                if (!regex.IsMatch(text))
                                {
                                    // Text that holds no H= value also abandons the roof.
                                    break;
                                }
                                Match match = regex.Match(text);
                                this._RoofLevel = match.Groups[1].ToString();
                                continue;
                            }
                        case PromptStatus.OK:
                            {
                                // Unless a level was just typed, a click within 10 units in both X
                                // and Y of a stored roof corner takes that corner's Z in metres,
                                // rounded to 3 places. The break stops the scan at the first
                                // match.
                                if (flag)
                                {
                                    foreach (Point3d point in ptList)
                                    {
                                        if (Math.Abs(result.Value.To2d().X - point.X) < 10.0)
                                        {
                                            if (Math.Abs(result.Value.To2d().Y - point.Y) < 10.0)
                                            {
                                                this._RoofLevel = Math.Round(point.Z / 1000.0, 3).ToString();
                                                break;
                                            }
                                        }
                                    }
                                }
                                // Turns snapping back on for the next click.
                                flag = true;
                                // Z is the parsed level times 1000, so level "3.5" becomes 3500.
                                list.Add(new Point3d(result.Value.To2d().X, result.Value.To2d().Y, Grand.Text.Val(this._RoofLevel) * 1000.0));
                                // A fresh jig anchored at the newest corner receives the plan
                                // outline of every corner so far, to draw the preview.
                                item = new PointJig(list[list.Count - 1].To2d());
                                PointJig jig = item;
                                List<Point3d> points = list;
                                if (tx == null)
                                {
                                    tx = new Func<Point3d, Point2d>(ToPoint2d);
                                }
                                jig.AddRange(Enumerable.ToList<Point2d>(Enumerable.Select<Point3d, Point2d>(points, tx)));
                                // After the third corner the else branch takes over.
                                num++;
                                continue;
                            }
                    }
                    // Any other status, such as a cancel, leaves without drawing.
                    return;
                }
                else
                {
                    // Each OK click adds one more corner. Cancelling ends the loop and builds the
                    // roof from the corners collected, which number at least three.
                    PromptPointResult result3 = e.GetPoint("最后一角", item);
                    if (result3.Status != PromptStatus.OK)
                    {
                        break;
                    }
                    // Only the first three corners define the plane, so every extra corner lies on
                    // it in whatever order it was clicked.
                    double level = this.GetLevel(list[0], list[1], list[2], result3.Value.To2d());
                    list.Add(new Point3d(result3.Value.To2d().X, result3.Value.To2d().Y, level));
                    item = new PointJig(list[list.Count - 1].To2d());
                    PointJig jig = item;
                    List<Point3d> points = list;
                    if (ty == null)
                    {
                        ty = new Func<Point3d, Point2d>(ToPoint2d2);
                    }
                    jig.AddRange(Enumerable.ToList<Point2d>(Enumerable.Select<Point3d, Point2d>(points, ty)));
                }
            }
            // The roof is added inside one StartRecord/EndRecord pair, and ptList receives its
            // corners so later roofs can snap to them.
            StickRoof roof = new StickRoof((IList<Point3d>) list);
            roof.Layer = "结构-雨蓬";
            ptList.AddRange(list);
            e.StartRecord();
            e.AddEntity(roof, true);
            e.EndRecord();
        }

        /// <summary>
        /// Returns the Z at plan point pt on the plane through p1, p2 and p3. It treats the %
        /// result as the plane normal n and solves n·(P − p1) = 0 for Z. Example: p1 (0,0,3000), p2
        /// (1000,0,3000) and p3 (0,1000,4000) give n proportional to (0,1,−1), and pt (500,500)
        /// then gives 500 + 3000 = 3500. The three points must not be collinear in plan, because
        /// n.Z is the divisor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetLevel(Point3d p1, Point3d p2, Point3d p3, Point2d pt)
        {
            Vector3d vectord = ((p3 - p1) % (p2 - p1)).Normal();
            return (((-(pt.X - p1.X) * vectord.X) - ((pt.Y - p1.Y) * vectord.Y)) / vectord.Z) + p1.Z;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void button1_Click(object sender, EventArgs e)
        {
            PillarFloor curFloor = this.GetCurFloor();
            if (curFloor == null)
            {
            }
            else
            {
                // The wall type and the selected shape data are kept in fields because HuiZhiQiang
                // reads them when the command runs. The cast requires propertyGrid2 to hold a
                // FirstWallTypeData.
                this._DrawWallType = 1;
                this._SelShape = ((FirstWallTypeData) this.propertyGrid2.SelectedObject).mData;
                this.sd.Command(new SnowDraw.CommandVoid(this.HuiZhiQiang), true);
            }
        }

        /// <summary>
        /// Collects a wall path by clicks. The first non-OK bend prompt ends picking, and the
        /// points become walls through GetQiangs, numbered from textBox1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HuiZhiQiang(Editor e)
        {
            List<Point2d> item = new List<Point2d>();
            PromptPointResult result = e.GetPoint("起点");
            // Cancelling the start point ends the command with nothing drawn.
            if (result.Status != PromptStatus.OK)
            {
            }
            else
            {
                item.Add(result.Value.To2d());
                PointJig2 tig = new PointJig2(result.Value.To2d());
                while (true)
                {
                    result = e.GetPoint("弯点", tig);
                    if (result.Status != PromptStatus.OK)
                    {
                        // When the jig holds more than two points its last one is removed before
                        // the walls are built. With two or fewer, all are kept.
                        if (tig.mPts.Count > 2)
                        {
                            tig.mPts.RemoveAt(tig.mPts.Count - 1);
                        }
                        PillarFloor curFloor = this.GetCurFloor();
                        List<Entity> dwgEnts = curFloor.Ents.GetDwgEnts();
                        // Only lines, polylines and arcs among the floor's drawing entities are
                        // passed to the wall builder as reference geometry.
                        List<Entity> list2 = new List<Entity>();
                        for (int i = 0; i < dwgEnts.Count; i++)
                        {
                            if (((dwgEnts[i] is AcLine2D) || (dwgEnts[i] is AcPolyline2D)) || (dwgEnts[i] is AcArc2D))
                            {
                                list2.Add(dwgEnts[i]);
                            }
                        }
                        int width = this._SelShape.Width;
                        WallListData data = this._SelShape;
                        string vertSteelString = ((FirstWallTypeData) this.propertyGrid2.SelectedObject).VertSteelString;
                        string chaSteelString = ((FirstWallTypeData) this.propertyGrid2.SelectedObject).ChaSteelString;
                        // 150 is passed as wangou. Width, type and shape come from the fields set
                        // in button1_Click.
                        List<WallTypeBase> qiangs = this.GetQiangs(tig.mPts, list2, width, 150, this._DrawWallType, data);
                        // RaiseNO advances bianHao by reference, giving each wall the next number.
                        // The final value is written back to textBox1 so the next run continues
                        // the sequence.
                        string bianHao = this.textBox1.Text;
                        for (int j = 0; j < qiangs.Count; j++)
                        {
                            qiangs[j].mBianHao = Grand.Text.RaiseNO(ref bianHao);
                            // Only FirstWallTypeData walls receive the steel strings read from the
                            // grid before the build.
                            if (qiangs[j] is FirstWallTypeData)
                            {
                                (qiangs[j] as FirstWallTypeData).VertSteelString = vertSteelString;
                                (qiangs[j] as FirstWallTypeData).ChaSteelString = chaSteelString;
                            }
                        }
                        this.textBox1.Text = bianHao;
                        // Nothing is added when no wall was produced.
                        if ((qiangs != null) && (qiangs.Count > 0))
                        {
                            e.AddEntitys(qiangs.ToArray());
                        }
                        return;
                    }
                    tig.Add(result.Value.To2d());
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<WallTypeBase> GetQiangs(List<Point2d> pts, List<Entity> dwgEnts, int width, int wangou, int tp, WallListData sp)
        {
            // Builds a GetWallStickLine with the current floor and returns whatever its GetWalls
            // produces.
            return new GetWallStickLine(pts, this.GetCurFloor(), dwgEnts, width, wangou, tp, sp).GetWalls();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 识别墙ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor curFloor = this.GetCurFloor();
            if (curFloor == null)
            {
            }
            else
            {
                this.sd.Command(new SnowDraw.CommandVoid(this.PutWall), true);
            }
        }

        /// <summary>
        /// Recognises walls from drawing lines. The user first selects a pool of entities, then
        /// picks sample entities whose layers mark the wall lines. A cancel on that second prompt
        /// starts the build from the lines gathered so far.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PutWall(Editor e)
        {
            List<Entity> list = new List<Entity>();
            PillarFloor curFloor = this.GetCurFloor();
            Editor editor = e;
            string prompt = "选择墙线预选区:";
            if (tz == null)
            {
                tz = new Func<Entity, bool>(IsNotNull2);
            }
            PromptEntitySResult result = editor.SelectEntityS(prompt, tz);
            // A failed first selection ends the command with nothing drawn.
            if (result.Status != PromptStatus.OK)
            {
            }
            else
            {
                // list2 is the candidate pool, and list gathers the entities on the layers picked.
                List<Entity> list2 = result.Value.ToList<Entity>();
                while (true)
                {
                    Editor editor2 = e;
                    string str = "选择墙线预选区图层:";
                    if (ua == null)
                    {
                        ua = new Func<Entity, bool>(IsLineOrPolylineOrArc);
                    }
                    PromptEntityResult result2 = editor2.SelectEntity(str, ua);
                    if (result2.Status != PromptStatus.OK)
                    {
                        // On cancel every candidate is passed to HideEntity3, then the chosen
                        // entities are split into separate line and arc pieces.
                        List<Entity> list3 = list2;
                        if (ub == null)
                        {
                            ub = new Action<Entity>(HideEntity3);
                        }
                        list3.ForEach(ub);
                        List<Entity> list4 = new List<Entity>();
                        List<Entity> list5 = new List<Entity>();
                        foreach (Entity entity in list)
                        {
                            if (!(entity is AcLine2D))
                            {
                                if (entity is AcPolyline2D)
                                {
                                    AcPolyline2D arc = (AcPolyline2D) entity;
                                    int num = 0;
                                    // A closed polyline has as many segments as vertices, the last
                                    // one wrapping to vertex 0. An open one has one fewer, so 4
                                    // vertices give 4 or 3 segments.
                                    if (arc.Colsed)
                                    {
                                        num = arc.Count;
                                    }
                                    else
                                    {
                                        num = arc.Count - 1;
                                    }
                                    for (int i = 0; i < num; i++)
                                    {
                                        // index is the segment's end vertex. It wraps to 0 only
                                        // for the segment that starts at the last vertex.
                                        int index = (i != (arc.Count - 1)) ? (i + 1) : 0;
                                        PolyPoint point = new PolyPoint(arc[i], arc.GetBulge(i));
                                        // A nonzero bulge makes the segment an arc on the
                                        // polyline's layer. If CreatorArc yields no arc, the
                                        // segment is skipped.
                                        if (!point.C.IsEqualZero())
                                        {
                                            Arc2d? arc2d = Arc2d.CreatorArc(point.Point(), arc[index], point.C);
                                            if (arc2d.HasValue)
                                            {
                                                AcArc2D arcEntity = new AcArc2D(arc2d.Value.Circle, arc2d.Value.Radius, arc2d.Value.StartAngle, arc2d.Value.EndAngle) {
                                                    Layer = arc.Layer
                                                };
                                                list5.Add(arcEntity);
                                            }
                                            continue;
                                        }
                                        // A straight segment becomes a line on the polyline's
                                        // layer.
                                        AcLine2D line = new AcLine2D(point.Point(), arc[index]);
                                        line.Layer = arc.Layer;
                                        list4.Add(line);
                                    }
                                    continue;
                                }
                                if (entity is AcArc2D)
                                {
                                    list5.Add((AcArc2D) entity);
                                }
                                continue;
                            }
                            list4.Add((AcLine2D) entity);
                        }
                        List<Entity> edges = list4;
                        if (uc == null)
                        {
                            uc = new Comparison<Entity>(CompareLineStartX);
                        }
                        // Only the lines are sorted by CompareLineStartX. Arcs are appended after
                        // the sort in their gathered order.
                        edges.Sort(uc);
                        list4.AddRange(list5);
                        MyWall wall = new MyWall();
                        // MyWall takes the edges first, and GetWall then returns the loops it
                        // finds among them.
                        wall.GetPointEdges(list4);
                        List<GetAllZhu.LoopPoint> loops = wall.GetWall();
                        // Pillar outlines are cut out of the loops. Nothing is recorded when no
                        // wall remains.
                        List<MultiWallStick> walls = this.GetWalls(loops, curFloor);
                        if ((walls == null) || (walls.Count == 0))
                        {
                        }
                        else
                        {
                            // All recognised walls go into a single record.
                            e.StartRecord();
                            e.AddEntitys(walls.ToArray());
                            e.EndRecord();
                        }
                        break;
                    }
                    // Every candidate on the picked entity's layer joins list and is made visible.
                    // Picking another layer adds its entities too, and picking the same layer
                    // again appends them a second time.
                    for (int j = 0; j < list2.Count; j++)
                    {
                        if (result2.Value.Layer == list2[j].Layer)
                        {
                            list.Add(list2[j]);
                            list2[j].Visible = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns each loop into wall pieces by subtracting the pillars on the floor. Each EPoint of
        /// each pillar polygon is taken away from the loop region in turn, and each non-null part
        /// left over becomes a MultiWallStick that also receives the pillar list. A loop whose
        /// region ends null or empty yields nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<MultiWallStick> GetWalls(List<GetAllZhu.LoopPoint> loops, PillarFloor floor)
        {
            List<StickEntity> stickEnts = floor.Ents.GetStickEnts();
            List<RegionH> list2 = new List<RegionH>();
            for (int i = 0; i < stickEnts.Count; i++)
            {
                list2.Add(stickEnts[i].GetPolygon());
            }
            List<MultiWallStick> list3 = new List<MultiWallStick>();
            for (int j = 0; j < loops.Count; j++)
            {
                List<PolyPoint> points = loops[j].GetPoints();
                RegionH region = new RegionH(points);
                for (int k = 0; k < list2.Count; k++)
                {
                    foreach (RegionH.EPoint point2 in list2[k].EPS)
                    {
                        region = RegionH.GetDiffE(region, point2);
                    }
                }
                if ((region != null) && (region.EPS.Count != 0))
                {
                    for (int m = 0; m < region.EPS.Count; m++)
                    {
                        if (region.EPS[m] == null)
                            continue;
                        List<PolyPoint> list5 = region.EPS[m].GetPoints();
                        MultiWallStick item = new MultiWallStick(list5, "", 0, 0xbb8, stickEnts);
                        list3.Add(item);
                    }
                }
            }
            return list3;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton49_Click(object sender, EventArgs e)
        {
            PillarFloor curFloor = this.GetCurFloor();
            if (curFloor == null)
            {
            }
            else
            {
                // Prepares the wall grid and property grid for the current floor.
                this.InitDrawWall(curFloor);
            }
        }

        /// <summary>
        /// Refreshes the wall grid for the floor and puts a new FirstWallTypeData into
        /// propertyGrid2. button1_Click and HuiZhiQiang cast that object, so this must run before
        /// walls are drawn by clicks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitDrawWall(PillarFloor floor)
        {
            mWallGridView.RefreshForm(floor);
            FirstWallTypeData data = new FirstWallTypeData();
            this.propertyGrid2.SelectedObject = data;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 删除ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            PillarFloor curFloor = this.GetCurFloor();
            if (curFloor == null)
            {
            }
            else
            {
                // Removes a row from the wall grid.
                mWallGridView.RemoveRow();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton47_Click(object sender, EventArgs e)
        {
            PillarFloor curFloor = this.GetCurFloor();
            if (curFloor == null)
            {
            }
            else
            {
                // toolStripButton47_Click and toolStripButton52_Click both run WallToTable.
                this.sd.Command(new SnowDraw.CommandVoid(this.WallToTable), true);
            }
        }

        /// <summary>
        /// Each selected entity passes IsWallType and is cast to WallTypeBase. All of them write
        /// into one BookOutput, which is sent once after the loop, so a single output covers the
        /// whole selection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WallToTable(Editor e)
        {
            Editor editor = e;
            string prompt = "选择轴网或者柱:";
            if (ud == null)
            {
                ud = new Func<Entity, bool>(IsWallType);
            }
            PromptEntitySResult result = editor.SelectEntityS(prompt, ud);
            // A failed selection sends nothing.
            if (result.Status != PromptStatus.OK)
            {
            }
            else
            {
                BookOutput output = new BookOutput();
                for (int i = 0; i < result.Value.Length; i++)
                {
                    WallTypeBase wall = (WallTypeBase) result.Value[i];
                    wall.ToTable(output);
                }
                output.SendOut();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 增加ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor curFloor = this.GetCurFloor();
            if (curFloor == null)
            {
            }
            else
            {
                // The data editor opens as a modal dialog for the current floor.
                Helper.ShowDialog2(new EditDataForm(curFloor), this);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 说明ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The explanation form opens modeless, owned by this form.
            new ExplainForm().Show(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton52_Click(object sender, EventArgs e)
        {
            PillarFloor curFloor = this.GetCurFloor();
            if (curFloor == null)
            {
            }
            else
            {
                this.sd.Command(new SnowDraw.CommandVoid(this.WallToTable), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton47_Click_1(object sender, EventArgs e)
        {
            PropertyForm.ShowForm(this, null, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void button4_Click(object sender, EventArgs e)
        {
            new WallShapeForm().Show(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void button3_Click(object sender, EventArgs e)
        {
            PillarFloor curFloor = this.GetCurFloor();
            if (curFloor == null)
            {
            }
            else
            {
                this.sd.Command(new SnowDraw.CommandVoid(this.HuiZhiQiang2), true);
            }
        }

        /// <summary>
        /// Uses the same click collection as HuiZhiQiang, but the points become one ComplexWallType
        /// with fixed sizes instead of numbered walls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HuiZhiQiang2(Editor e)
        {
            List<Point2d> item = new List<Point2d>();
            PromptPointResult result = e.GetPoint("起点");
            if (result.Status != PromptStatus.OK)
            {
            }
            else
            {
                item.Add(result.Value.To2d());
                PointJig2 tig = new PointJig2(result.Value.To2d());
                while (true)
                {
                    result = e.GetPoint("弯点", tig);
                    if (result.Status != PromptStatus.OK)
                    {
                        // As in HuiZhiQiang, the last jig point is removed only when more than two
                        // are held.
                        if (tig.mPts.Count > 2)
                        {
                            tig.mPts.RemoveAt(tig.mPts.Count - 1);
                        }
                        PillarFloor curFloor = this.GetCurFloor();
                        // GetWalls here is the type created with new, not this form's GetWalls
                        // method. It receives the points, the floor and 200.
                        GetWalls walls = new GetWalls(tig.mPts, curFloor, 200);
                        PointData pointData = walls.GetPointData();
                        // The same WallNet instance fills both entries of the list.
                        WallNet wallNet = new WallNet("200", "200");
                        List<WallNet> list2 = new List<WallNet>();
                        list2.Add(wallNet);
                        list2.Add(wallNet);
                        ComplexWallData data2 = new ComplexWallData(list2, 200, 0, 0xbb8, "200_200");
                        // FloorGridView.mWallSetting is the same setting object that button5_Click
                        // hands to WallSettingForm. The wall is added in its own record.
                        ComplexWallType type = new ComplexWallType(data2, 0, 0xbb8, curFloor, pointData, FloorGridView.mWallSetting);
                        e.StartRecord();
                        e.AddEntity(type, true);
                        e.EndRecord();
                        return;
                    }
                    tig.Add(result.Value.To2d());
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void button5_Click(object sender, EventArgs e)
        {
            // The settings form edits FloorGridView.mWallSetting for the current floor.
            Helper.ShowDialog2(new WallSettingForm(FloorGridView.mWallSetting, this.GetCurFloor()), this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void panel3_Paint(object sender, PaintEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 另存为ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Without a loaded FloorGridView the menu item does nothing.
            if (FloorGridView == null)
            {
            }
            else
            {
                OpenFileForm form = new OpenFileForm(this, false);
                if (Helper.ShowDialog2(form, this) == DialogResult.OK)
                {
                    // A null result from GetAll means nothing is saved.
                    string[] all = form.GetAll();
                    if (all != null)
                    {
                        this.SaveFile(all);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton54_Click(object sender, EventArgs e)
        {
            PillarFloor curFloor = this.GetCurFloor();
            if (curFloor == null)
            {
            }
            else
            {
                // Runs StickEntityName.Execute as an editor command.
                this.sd.Command(new SnowDraw.CommandVoid(StickEntityName.Execute), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 打开工程文件夹ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Starts Explorer with PathString as its argument.
            Process.Start("Explorer.exe", this.PathString);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 导出测量表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor curFloor = this.GetCurFloor();
            if (curFloor == null)
            {
            }
            else
            {
                // Sticks is emptied before the selection command runs, so the export starts from
                // an empty collection.
                MeasureTable.Sticks.Clear();
                this.sd.Command(new SnowDraw.CommandVoid(MeasureTable.SelectEntity), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 导入测量表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor curFloor = this.GetCurFloor();
            if (curFloor == null)
            {
            }
            else
            {
                OpenFileDialog dialog = new OpenFileDialog {
                    InitialDirectory = Application.StartupPath,
                    Filter = "Excel文件(*.xls)| *.xls",
                    RestoreDirectory = true
                };
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The whole chosen file is read as UTF-8 text, and that text is what
                    // MeasureTable.Read receives.
                    using (StreamReader reader = new StreamReader(dialog.FileName, Encoding.UTF8))
                    {
                        string excelAddress = reader.ReadToEnd();
                        try
                        {
                            MeasureTable.Read(curFloor, excelAddress);
                        }
                        catch (Exception exception)
                        {
                            // An exception with a non-empty message shows a format error box. One
                            // with an empty message is caught with no notice.
                            if (exception.Message != "")
                            {
                                MessageBox.Show("表格格式不正确，无法读取数据。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 导出插筋布置图ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor pillarFloor = this.GetCurFloor();
            // Export needs a current floor with at least one entity.
            if ((pillarFloor == null) || (pillarFloor.Ents.Count == 0))
            {
            }
            else
            {
                SaveFileDialog dialog = new SaveFileDialog();
                // The default file name joins the project name and the floor name.
                dialog.FileName = "Dwg图纸--" + FloorGridView.Name + "--" + pillarFloor.Name;
                dialog.Filter = "Autocad文件(*.dwg)|*.dwg";
                dialog.InitialDirectory = Application.StartupPath;
                if (Helper.ShowDialog2(dialog, this) == DialogResult.OK)
                {
                    Geometry geometry = Geometry.Get_DWG_Geometry();
                    // DwgMode is 1 only while the floor is drawn into the DWG geometry, and it is
                    // set back to 0 before saving.
                    StickEntity.DwgMode = 1;
                    List<OutBook.Pillar> list = new List<OutBook.Pillar>();
                    OutBook outBook = new OutBook();
                    // Non-pillar entities are drawn at once. StickEntity pillars are wrapped in
                    // OutBook.Pillar objects that share one OutBook, and they are drawn after all
                    // the others.
                    for (int i = 0; i < pillarFloor.Ents.Count; ++i)
                        if (pillarFloor.Ents[i] is StickEntity)
                        {
                            var pillar = new OutBook.Pillar((StickEntity)pillarFloor.Ents[i], outBook);
                            list.Add(pillar);
                        }
                        else
                        {
                            Geometry.Draw_DWG_Entity(geometry, pillarFloor.Ents[i]);
                        }
                    for (int i = 0; i < list.Count; ++i)
                        Geometry.Draw_DWG_Entity(geometry, list[i]);
                    StickEntity.DwgMode = 0;
                    Geometry.Save_DWG_Geometry(geometry, dialog.FileName);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 修改桩高ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor curFloor = this.GetCurFloor();
            if (curFloor == null)
            {
            }
            else
            {
                // Runs ModifyZhuangForm.Modify as an editor command.
                this.sd.Command(new SnowDraw.CommandVoid(ModifyZhuangForm.Modify), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 修改插筋下断长度ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor curFloor = this.GetCurFloor();
            if (curFloor == null)
            {
            }
            else
            {
                // Runs the form's own modify method as an editor command.
                this.sd.Command(new SnowDraw.CommandVoid(this.修改插筋下断长度ToolStripMenuItem_Modify), true);
            }
        }
    }
}
