/*
 * Turns selected CAD marks into stick entities, places several kinds of base shapes from prompted
 * points, mirrors entities, toggles layer visibility, and routes toolbar buttons to editor
 * commands. Most button handlers first require a current floor and then call sd.Command, either
 * with a command name or with one of the Editor-taking methods here. Those methods prompt through
 * the Editor and wrap every addition in StartRecord/EndRecord so it can be undone as one step.
 * mDiXingForm is shared state: a dialog handler creates and confirms it, and HuiZhiDiXing later
 * reads its values, so that dialog must run first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Snow;
using Grand;
using PillarOper;
using Etable;

namespace PillarProject
{
    public partial class PillarForm : Form
    {
        /// <summary>
        ///自动生成柱子 
        /// </summary>
        /// <param name="e"></param>
        void PutZhu(Editor e)
        {
            // Despite its name, this list holds the picked marks whose layer matches a layer
            // picked in the loop below, not layer names; only these feed the edge building.
            var layers = new List<Entity>();
            var floor = GetCurFloor();
            var shapes = GetFloorShapes(floor);
            // Only column marks can be picked here: the plan's outlines (lines, polylines, arcs)
            // and label texts. Everything below draws its edges and labels from this selection,
            // not from the whole drawing.
            var sg = e.SelectEntityS("选择生成柱的标识", etx => etx is ISegment2D || etx is IPolyline2D || etx is AcArc2D || etx is AcText);
            // Cancelling the mark selection leaves the drawing untouched.
            if (sg.Status != PromptStatus.OK) return;

            var sgs = sg.Value.ToList();
            PromptEntityResult pe;
            // Each pick may be any entity; only its Layer is compared with the marks. The loop
            // ends on the first non-OK result, such as pressing Enter.
            while ((pe = e.SelectEntity("选择柱所在CAD图层(可以加选多个层)，回车结束选择", etx => true)).Status == PromptStatus.OK)
            {
                for (int i = 0; i < sgs.Count; i++)
                {
                    if (pe.Value.Layer == sgs[i].Layer)
                    {
                        layers.Add(sgs[i]);
                        sgs[i].Visible = true;
                    }
                }
            }
            // Every selected mark is hidden here, including those just set visible inside the
            // loop.
            sgs.ForEach(etx => etx.Visible = false);

            List<Entity> Edges = new List<Entity>();
            List<Entity> arcs = new List<Entity>();

            foreach (var etx in layers)
            {
                if (etx is ISegment2D)
                {
                    Edges.Add(etx);
                }
                else if (etx is IPolyline2D) //如果是多段线
                {
                    var pl = (IPolyline2D)etx;
                    int count = 0;
                    // A closed polyline yields as many segments as vertices, the last joining back
                    // to vertex 0; an open one yields one fewer. With 4 vertices: closed gives 4
                    // segments, open gives 3.
                    if (pl.Colsed) count = pl.Count;
                    else count = pl.Count - 1;

                    for (int i = 0; i < count; i++)
                    {
                        // j wraps to 0 only for i == Count - 1, which the loop reaches only when
                        // the polyline is closed.
                        int j = i == pl.Count - 1 ? 0 : i + 1;
                        var pp = new PolyPoint(pl[i], pl.GetBulge(i));
                        // A zero bulge makes a straight AcLine2D; otherwise an arc is rebuilt from
                        // the two ends and the bulge. If CreatorArc returns no value, that segment
                        // is dropped.
                        if (pp.C == 0)
                        {
                            AcLine2D seg = new AcLine2D(pp.Point(), pl[j]);
                            seg.Layer = etx.Layer;
                            Edges.Add(seg);
                        }
                        else
                        {
                            // Both the new line and the new arc keep the polyline's layer.
                            var arc2d = Arc2d.CreatorArc(pp.Point(), pl[j], pp.C);
                            if (arc2d.HasValue)
                            {
                                var arc = new AcArc2D(arc2d.Value.Circle, arc2d.Value.Radius, arc2d.Value.StartAngle, arc2d.Value.EndAngle);
                                arc.Layer = etx.Layer;
                                arcs.Add(arc);
                            }
                        }
                    }
                }
                else if (etx is AcArc2D)
                {
                    arcs.Add((AcArc2D)etx);
                }
            }
            // Arcs are appended only after this sort, so every arc ends up after every straight
            // edge in the list handed to MyWall.
            Edges.Sort((a, b) =>
            {
                if (a is AcLine2D && b is AcLine2D) return 0;
                else if (a is AcLine2D && b is AcArc2D) return -1;
                else return 1;
            });
            Edges.AddRange(arcs);

            var wall = new MyWall();
            // The combined edge list goes to GetPointEdges first; GetWall is then called and its
            // result, not the raw segments, is what GetAllZhu receives.
            wall.GetPointEdges(Edges);
            var edges = wall.GetWall();
            // Label texts come from the whole mark selection, not only from marks on the matched
            // layers.
            var texts = sgs.Where(etx => etx is AcText).Select(etx => (AcText)etx).ToList();
            // The floor's existing stick entities are passed along with the new edges, texts and
            // floor shapes.
            var sticks = floor.Ents.GetStickEnts();
            GetAllZhu gzz = new GetAllZhu(edges, sticks, texts, shapes);

            var repeatNames = new List<string>();
            var noShapeNames = new List<string>();
            // The long/short option is passed negated. GetStickEntitys fills noShapeNames (outlines
            // with no single shape, overlaps included) and repeatNames (several matching shapes).
            var newSticks = gzz.GetStickEntitys(floor, mLinkCheckBox.Checked, !mChangDuanBox.Checked, mJiaoMaoBox.Checked, mOtherBox.Checked, noShapeNames, repeatNames);
            var warning = "";
            if (repeatNames.Count > 0)
            {
                warning += "自动生成柱时，检测到以下柱标识拼的柱子在墙内的面积为0。生成柱时阿明检测过程中仅检测柱子轮廓线的中心点是否在墙内，有可能会有误判，请确认最终生成结果是否存在问题！\n";
                // At most six names are listed: after appending name i, once i exceeds 4 the
                // ellipsis is added and the loop stops. With 10 names, names 0 to 5 appear and
                // then "等...".
                for (int i = 0; i < repeatNames.Count; i++)
                {
                    warning += repeatNames[i] + ";";
                    if (i > 4)
                    {
                        warning += "等...";
                        break;
                    }
                }
            }
            if (noShapeNames.Count > 0)
            {
                warning += "\n以下编号的柱生成时可能与其它柱重合: \n";
                for (int i = 0; i < noShapeNames.Count; i++)
                {
                    // These names are separated by ':' rather than the ';' used in the first list.
                    warning += noShapeNames[i] + ":";
                    if (i > 4)
                    {
                        warning += "等...";
                        break;
                    }
                }
            }
            // The message box appears before the empty-result check, so warnings show even when
            // nothing is added.
            if (warning != "")
            {
                e.MsgBox(warning, "柱生成过程中可能出现的问题");

            }
            // A null or empty result returns without opening a record; otherwise all new sticks
            // are added in one undo record and a beep signals success.
            if (newSticks == null || newSticks.Count == 0) return;
            e.StartRecord();
            e.AddEntitys(newSticks.ToArray());
            e.EndRecord();
            System.Console.Beep();
        }

        void AddDiXing(Object sender, EventArgs e)
        {
            // A new dialog replaces the previous one each time, so HuiZhiDiXing always reads the
            // values just confirmed.
            mDiXingForm = new 楼层相关.DiXingForm();
            if (mDiXingForm.ShowDialog2(this) == DialogResult.OK)
            {
                sd.Command(HuiZhiDiXing, true);//就是往图中添加

            }  
        }

        /// <summary>
        ///添加底形
        /// </summary>
        /// <param name="e"></param>
        void HuiZhiDiXing(Editor e)
        {
            ViewFrustrum view = null;

            // The base height given to every shape is the level minus mFruBanHou; for example a
            // level of 3000 and 200 gives 2800.
            var hei = mDiXingForm.mFruLevel - mDiXingForm.mFruBanHou;//要先通过这个设定底部高度
            // fFrustrum is read from the dialog instance, while fPolygonStum below is a static
            // member of the dialog type.
            if (mDiXingForm.fFrustrum)//通过窗口匹配，窗口的左下角匹配窗口的右上角,默认是梯形,
            {
                var pr = e.GetPoint("选取梯形左下方起始点,或移动光标来确定左下角位置-tx");
                if (pr.Status != PromptStatus.OK) return;
                // The jig draws a rubber line from the first point while the second corner is
                // chosen.
                var jig = new LineJig(pr.Value.To2d());
                var end = e.GetPoint("选取梯形右上方结束点,或移动光标来确定顶部的大小（确定右上角位置）-tx", jig);
                if (end.Status != PromptStatus.OK) return;
                view = new ViewFrustrum(pr.Value.To2d(), end.Value.To2d(), 
                    mDiXingForm.mFruOff, 
                    mDiXingForm.mFruHei, 
                    mDiXingForm.mFruAng, 
                    hei,
                    mDiXingForm.mFruBanHou);
            }
            else //多边形底形，点到点
            {
                if (楼层相关.DiXingForm.fPolygonStum) //绘制多边形，利用六边形截断多边形
                {
                    var start = e.GetPoint("选择多边形的第一个点-tx"); //获取第一个点
                    if (start.Status != PromptStatus.OK)
                        return;
                    // Points are collected into the jig until a prompt returns anything but OK.
                    var jig = new PointJig2(start.Value.To2d());
                    while ((start = e.GetPoint("选择重定义截面的点，按回车结束-tx", jig)).Status == PromptStatus.OK)//选择其余的点，
                    {
                        jig.Add(start.Value.To2d());//选择后添加到jig里面去
                    }

                    // When more than 3 points were collected, the last one is dropped; 5 points
                    // become 4, while 3 or fewer stay unchanged.
                    if (jig.mPts.Count > 3)//删除多的点
                    {
                        jig.mPts.RemoveAt(jig.mPts.Count - 1);
                    }

                    var mHei = mDiXingForm.mFruHei;//梯形的高度
                    var mAng = mDiXingForm.mFruAng;//斜边长度
                    var mW = 0.0;//长度

                    // When mAng exceeds 90 it is taken as the slope length and mW as its
                    // horizontal run: mAng 500 and mHei 300 give sqrt(250000 - 90000) = 400. If
                    // mAng is below mHei the root is NaN, which is not 0, so the second
                    // constructor form is still used.
                    if (mAng > 90)
                    {
                        mW = Math.Sqrt(Math.Pow(mAng, 2) - Math.Pow(mHei, 2));//用勾股定理求出长度
                    }

                    // Reversing the point order flips the sign of the signed area, so the points
                    // passed on never give a negative Area.
                    if (new Polygon(jig.mPts).Area() < 0)//面积小于0
                    {
                        var lp = new List<Point2d>();//等于反过来生成新的点
                        for (int i = jig.mPts.Count - 1; i >= 0;i--)
                        {
                            lp.Add(jig.mPts[i]);
                        }
                        jig.mPts = lp;
                    }

                    // After any reversal, a last point within 1 unit of the first in both X and Y
                    // is treated as a closing repeat and removed.
                    var lp0 = jig.mPts[jig.mPts.Count - 1];//如果最后一个点和第一个点相同，删除集合的最后一个点
                        var lp1 = jig.mPts[0];
                        if (Math.Abs(lp0.X - lp1.X) < 1 && Math.Abs(lp0.Y - lp1.Y) < 1)
                        {
                            jig.mPts.RemoveAt(jig.mPts.Count - 1);
                        }
                    PolygonStum polygon = null;
                    // With mW of 0, mAng is passed as the angle and the width is 0; otherwise the
                    // angle is 0 and mW is passed.
                    if (mW == 0) polygon = new PolygonStum(jig.mPts, hei, mHei, mAng, 0, mDiXingForm.mFruBanHou, mDiXingForm.mFruOff);
                    else polygon = new PolygonStum(jig.mPts, hei, mHei, 0, mW, mDiXingForm.mFruBanHou, mDiXingForm.mFruOff);
                    e.StartRecord();
                    e.AddEntity(polygon, true);
                    e.EndRecord();
                    // This branch adds its own entity and returns, so the shared add at the end of
                    // the method is only reached by the other two branches.
                    return;
                }
                else
                {
                    var pr = e.GetPoint("选取平台起始点-tx");
                    if (pr.Status != PromptStatus.OK) return;
                    var pr1 = e.GetPoint("请选择平台的另一个角点,或移动光标确定另一个角点-tx", pr.Value);
                    if (pr1.Status != PromptStatus.OK) return;

                    // The FruJig previews the platform between the two corners while the cursor
                    // sets its direction.
                    var jig = new FruJig(pr.Value.To2d(), pr1.Value.To2d(), mDiXingForm.mFruOff, mDiXingForm.mFruHei, mDiXingForm.mFruAng);
                    var ret = e.GetPoint("移动鼠标确定底形平面方向，点击后生成底形", jig);
                    if (ret.Status != PromptStatus.OK) return;
                    // ang is the angle of the jig's Vy vector and becomes the rotation applied
                    // about the first picked point.
                    var ang = jig.Vy.Angle();//为向量y的角度
                    Point2d m_endPont = pr.Value.To2d() + Vector2d.XAxis * jig.L2 + Vector2d.YAxis * jig.L1;
                    // The far corner lies L2 along X and L1 along Y from the start; when jig.Vx %
                    // jig.Vy is positive, L1 is subtracted instead. Start (0,0), L2 1000 and L1
                    // 500 give (1000,500) or (1000,-500).
                    if (jig.Vx % jig.Vy > 0)
                        m_endPont = pr.Value.To2d() + Vector2d.XAxis * jig.L2 - Vector2d.YAxis * jig.L1;
                    view = new ViewShuiGou(pr.Value.To2d(), m_endPont,
                        mDiXingForm.mFruOff, mDiXingForm.mFruHei, mDiXingForm.mFruAng, hei, mDiXingForm.mFruBanHou);
                    var z = new Vector3d(pr.Value.X, pr.Value.Y, pr.Value.Z);
                    var mo = Matrax3d.CreateTranslated(z);
                    var ro = Matrax3d.CreateRotateZ(ang);
                    var no = Matrax3d.CreateTranslated(-z);
                    // The product combines a translation to the first point, the rotation by ang
                    // and the translation back, so the rotation is taken about that point rather
                    // than the origin.
                    mo = mo * ro * no;

                    // The rotated base point is the image of the origin under mo, and the stored
                    // angle is that of the X axis after mo.
                    view.mPointRotate = mo * new Point2d();//基点旋转矩阵 以及 法线旋转矩阵

                    view.mAngRotate = (mo * Vector2d.XAxis).Angle();
                }
            }

            // Both remaining branches return earlier on any cancelled prompt, so view has been
            // assigned when this record is written.
            e.StartRecord();
            e.AddEntity(view, true);
            e.EndRecord();
        }

        void toolStripButton18_Click(object sender, EventArgs e)//添加梯形
        {
            // Unlike AddDiXing, this handler does nothing while FloorGridView is null.
            if (FloorGridView == null) return;
            mDiXingForm = new 楼层相关.DiXingForm();
            if (mDiXingForm.ShowDialog2(this) == DialogResult.OK)
            {
                sd.Command(HuiZhiDiXing, true);

            }  
        }
        void toolStripButton22_Click(object sender, EventArgs e)//添加斜面
        {
            // The slope button reuses the trapezoid handler, so both open the same dialog and run
            // the same placement command.
            toolStripButton18_Click(null, null);
        }

        void toolStripButton21_Click(object sender, EventArgs e)//拉伸板
        {
            toolStripButton6_Click(null, null);
        }

        private void toolStripButton49_Click_1(object sender, EventArgs e)//改标高
        {
            改标高ToolStripMenuItem_Click(null, null);
        }

        void toolStripButton51_Click(object sender, EventArgs e)//改顶标高
        {
            改顶标高ToolStripMenuItem_Click(null, null);
        }

        void toolStripButton53_Click(object sender, EventArgs e)//清楚标记
        {
            清除标记ToolStripMenuItem_Click(null, null);
        }

        void toolStripButton20_Click(object sender, EventArgs e)//删除
        {
            toolStripButton7_Click(null, null);
        }

        /// <summary>
        /// 添加房间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void toolStripButton7_Click_1(object sender, EventArgs e)
        {
            // Commands given by name are only started while a current floor exists.
            var floor = GetCurFloor();
            if (floor == null) return;
            sd.Command("添加房间");
        }

        void toolStripButton19_Click(object sender, EventArgs e)//画弧线
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            sd.Command("画弧线");//画弧线
        }

        void toolStripButton23_Click(object sender, EventArgs e)//墙门标记
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            sd.Command("墙门标记");
        }

        void toolStripButton24_Click(object sender, EventArgs e)//添加视图
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            sd.Command("添加视图");
        }

        void toolStripButton25_Click(object sender, EventArgs e)//视图设置
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            sd.Command("视图设置");
        }

        void toolStripButton26_Click(object sender, EventArgs e)//画长方形
        {
             var floor = GetCurFloor();
             if (floor == null) return;
             // This button passes a method rather than a command name, like the mirror and
             // visibility buttons below.
             sd.Command(DrawRectangle, true);
        }

        void toolStripButton27_Click(object sender, EventArgs e)//调整尺寸
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            sd.Command("调整墙的位置");
        }

        void toolStripButton28_Click(object sender, EventArgs e)//镜像
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            // Tag alternates between null and 1: a click with Tag null shows the menu under the
            // button and sets Tag, and the next click only clears it. The menu therefore opens on
            // every other click.
            if (contextMenuStrip1.Tag == null)
            {
                Rectangle rect = toolStripButton28.Bounds;
                Point pt = toolStrip5.PointToScreen(new Point(rect.Left, rect.Bottom));
                contextMenuStrip1.Tag = 1;
                contextMenuStrip1.Show(pt);
                return;
            }
            contextMenuStrip1.Tag = null;

        }
        void 柱镜像ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            sd.Command(MirrorEntity, true);
        }

        void 图纸镜像ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            sd.Command(MirrorEntity2, true);
        }
        /// <summary>
        /// A previous selection set is reused when present; otherwise only StickEntity objects can
        /// be picked. The record starts before the axis is completed, so a cancelled second point
        /// closes it with nothing recorded.
        /// </summary>
        internal static void MirrorEntity(Editor t)
        {
            var ss = t.GetLastSelectionSet();
            if (ss == null)
            {
                var se = t.SelectEntityS("请选择要镜像的实体", etx => etx is StickEntity);
                if (se.Status != PromptStatus.OK) return;
                ss = se.Value;
            }

            PromptPointResult pr = t.GetPoint("选取镜像轴的第一个点"); //选择变化绕着哪个点来变
            if (pr.Status != PromptStatus.OK) return;
            t.StartRecord();
            // The jig previews copies around the first axis point, and Mirror turns the second
            // point into the reflection matrix for the axis through both points.
            var jig = new CopyEntityJig(pr.Value, ss, 1);
            PromptPointResult re = t.GetPoint("选取镜像轴的第二个点", jig); //旋转之后获取一个点改变的点
            if (re.Status != PromptStatus.OK)
            {
                t.EndRecord();
                return;
            }

            var matrax = jig.Mirror(re.Value);

            // ToArray runs the lambda at once, so every original is recorded and moved before the
            // copies are added, all inside the same record.
            var entis = ss.Select(etx =>
            {
                // The copy is taken and the original recorded (for undo) before it changes. The
                // original is then mirrored in place, and the red copy is added where it was.
                var c = etx.Copy();
                t.AddRecord(new RevokeModify(etx));
                etx.Transform(matrax);
                c.Color = Color.FromArgb(255, 0, 0);
                return c;
            }).ToArray();//对选择的东西进行克隆

            t.AddEntitys(entis);//吧克隆的entis加入到文档里

            t.EndRecord();
        }

        /// <summary>
        /// Mirrors into red copies and leaves the selected drawing entities where they are, in one
        /// undo record.
        /// </summary>
        internal static void MirrorEntity2(Editor t)
        {
            var ss = t.GetLastSelectionSet();
            if (ss == null)
            {
                // Unlike MirrorEntity, the plan's own entities are picked here.
                var se = t.SelectEntityS("请选择要镜像的实体", FloorEntitys.IsDwg);
                if (se.Status != PromptStatus.OK) return;
                ss = se.Value;
            }

            PromptPointResult pr = t.GetPoint("选取镜像轴的第一个点"); //选择变化绕着哪个点来变
            if (pr.Status != PromptStatus.OK) return;
            t.StartRecord();
            var jig = new CopyEntityJig(pr.Value, ss, 1);
            PromptPointResult re = t.GetPoint("选取镜像轴的第二个点", jig); //旋转之后获取一个点改变的点
            if (re.Status != PromptStatus.OK)
            {
                t.EndRecord();
                return;
            }

            var matrax = jig.Mirror(re.Value);

            // No RevokeModify is recorded here, since no existing entity is changed; only the
            // added copies go into the record.
            var entis = ss.Select(etx =>
            {
                var c = etx.Copy();
                // Here the original stays and only the red copy is mirrored.
                c.Transform(matrax);
                c.Color = Color.FromArgb(255, 0, 0);
                return c;
            }).ToArray();//对选择的东西进行克隆

            t.AddEntitys(entis);//吧克隆的entis加入到文档里

            t.EndRecord();
        }

        void toolStripButton29_Click(object sender, EventArgs e)//绘制车位
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            sd.Command("车位");
        }

        void toolStripButton30_Click(object sender, EventArgs e)//编辑文字
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            sd.Command("编辑文字样式");
        }

        void toolStripButton32_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            sd.Command("特殊功能");
        }

        void toolStripButton31_Click(object sender, EventArgs e)//坐标系
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            sd.Command("绘制坐标系");
        }


        void toolStripButton33_Click(object sender, EventArgs e)//单行编辑
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            sd.Command("文字内容编辑");
        }


        void toolStripButton35_Click(object sender, EventArgs e)
        {
            设置ToolStripMenuItem2_Click(null, null);
        }

        void toolStripButton34_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            sd.Command("局部移动楼层房间");
        }

        void toolStripButton48_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            sd.Command("梯子区域下标高");
            
        }
       

        void toolStripButton37_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            // Hide and the two methods after it change Visible directly on sd's entities and
            // record nothing for undo.
            sd.Command(Hide, true);
           
        }
        /// <summary>
        /// Keeps asking for picks until one is not OK. Each pick hides every entity in sd on the
        /// picked entity's layer, the picked one included, and redraws before the next prompt.
        /// </summary>
        void Hide(Editor e)
        {
            while(true)
            {
                var per = e.SelectEntity("选择要隐藏的对象");
                if (per.Status != PromptStatus.OK)
                    return;
                sd.ForEach(etx => { if (etx.Layer == per.Value.Layer) etx.Visible = false; });
                e.Draw();
            }
        }

        void toolStripButton38_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(Show, true);
        }
        void Show(Editor e)
        {
            var pers = e.SelectEntityS("选择要显示的对象");
            if (pers.Status != PromptStatus.OK)
                return;
            // Each distinct layer among the picked entities is stored once; picking three entities
            // on two layers gives two entries.
            var strs = new List<string>();
            for (int i = 0; i < pers.Value.Length; i++)
            {
                if (!strs.Contains(pers.Value[i].Layer)) strs.Add(pers.Value[i].Layer);
            }
            // Every entity in sd on any stored layer becomes visible; break stops at the first
            // matching layer.
            sd.ForEach(etx =>
            {
                foreach (var str in strs)
                {
                    if (etx.Layer == str) { etx.Visible = true; break; }
                }
            });
            e.Draw();
        }

        void toolStripButton39_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(AllShow, true);
        }
        /// <summary>
        /// Makes every entity in sd visible, whatever its layer, without asking for a selection.
        /// </summary>
        void AllShow(Editor e)
        {
            sd.ForEach(etx => etx.Visible = true);
            e.Draw();
        }
    }
}
