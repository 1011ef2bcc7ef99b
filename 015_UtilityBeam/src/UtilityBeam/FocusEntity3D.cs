/*
 * Builds a 3D wireframe or solid view of a beam run from ridge and pillar outlines, and overlays
 * its rebar: longitudinal bars, diagonal and zigzag bars, and ring hoops. It is filled either by
 * the RooGarvoria constructor, which sets single-span mode (IsDanKua), or by ApplyView, which
 * pulls everything from a view editor and centres the model on its bounding box. Draw then stacks
 * transforms: Origin2, plus the first ridge's start point and rotation in single-span mode, then
 * the base Origin. Within them it draws ridge bodies and rebar, and it draws pillars after popping
 * back out. Which parts appear is decided by indexed BarFlags entries. SyncRingRidges keeps
 * ridgeViewRings index-aligned with ringJinDatas, which DrawRingBars relies on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Text.RegularExpressions;
using Grand;
using System.Runtime.CompilerServices;

namespace UtilityBeam
{
    /// <summary>
    /// 绘制焦点的图形
    /// </summary>
    public class FocusEntity3D : BaseFocusEntity3D
    {
        /// <summary>
        /// 中心点坐标
        /// </summary>
        internal Point3d Origin2;
        /// <summary>
        /// 墙身集合
        /// </summary>
        List<RidgeView> Ridges = null;
        /// <summary>
        /// 柱集合
        /// </summary>
        List<PillarView> Pillars = null;
        /// <summary>
        /// 常规筋集合
        /// </summary>
        List<ChangGangJinView> ChangGangJins = null;
        /// <summary>
        /// 腰筋拉筋
        /// </summary>
        List<XieLaEntity> xieLaEntities = null;
        /// <summary>
        /// 墙身环筋
        /// </summary>
        List<RingJinData> ringJinDatas = null;
        /// <summary>
        /// 环筋关联的墙身
        /// </summary>
        List<RidgeView> ridgeViewRings = new List<RidgeView>();
        /// <summary>
        /// 是否单跨
        /// </summary>
        bool IsDanKua = false;

        /// <summary>
        /// 开始标高点
        /// </summary>
        Point3d StartLevelPoint;

        /// <summary>
        /// 绕Z轴旋转角度
        /// </summary>
        double RotationZ;

        /// <summary>
        /// Leaves the entity empty: Ridges stays null, so ApplyView must run before GetMaxAndMin or
        /// Draw, because both iterate Ridges without a null check.
        /// </summary>
        public FocusEntity3D()
            : base()
        {
            Origin2 = new Point3d();
            Ridges = null;
            Pillars = null;
            ChangGangJins = null;
            xieLaEntities = null;
            ringJinDatas = null;
            ridgeViewRings = new List<RidgeView>();
            IsDanKua = false;
            StartLevelPoint = new Point3d();
            RotationZ = 0;

        }

        /// <summary>
        /// Sets up single-span mode from one RooGarvoria. The beam type is fixed to 常规梁, and ridges
        /// come from the owner's entity data, not from the editor. xieLaEntities stays null here,
        /// so no diagonal bars are drawn in this mode.
        /// </summary>
        public FocusEntity3D(RooGarvoria Garvoria, Point3d point, bool isAddPillar)
            : base()
        {
            Origin2 = new Point3d();
            Ridges = null;
            Pillars = null;
            ChangGangJins = null;
            xieLaEntities = null;
            ringJinDatas = null;
            ridgeViewRings = new List<RidgeView>();
            IsDanKua = false;
            StartLevelPoint = new Point3d();
            RotationZ = 0;

            Owner = Garvoria;
            BeamType = IGarvoriaType.常规梁;
            //获取图形数组
            List<Snow.Entity> data = Garvoria.GetGarvoriaDataEntity(BeamType);

            //取里面的暗梁
            Ridges = data.Where(F => F is RidgeView).Select(F => (RidgeView)F).ToList();
            // Pillars are kept only when asked for; otherwise the field stays null, and
            // GetMaxAndMin and Draw skip pillars.
            if (isAddPillar)
                Pillars = data.Where(F => F is PillarView).Select(F => (PillarView)F).ToList();

            Origin2 = point;

            // Without an editor, ChangGangJins and ringJinDatas stay null, and the bar drawing
            // methods then return early.
            if (Garvoria.editor != null)
            {
                ChangGangJins = Garvoria.editor.GetEntities().Where(F => F is ChangGangJinView).Select(F => (ChangGangJinView)F).ToList();
                ringJinDatas = Garvoria.editor.GetEntities().Where(F => F is RingJinView).Select(F => ((RingJinView)F).RingData).ToList();
            }
            //校正环筋数组
            SyncRingRidges();

            // Single-span mode turns off the pillar and label options in Draw and changes which
            // BarFlags gate the rebar; Ridges[0] below needs at least one RidgeView, and indexing
            // throws if there is none.
            IsDanKua = true;
            //取一个点
            Ridge rx = Ridges[0].ridge.FindRidge();
            // The whole model is later rotated about Z by the angle of the first ridge's normal
            // and moved to its start point, so that ridge sets the local frame.
            RotationZ = rx.GetNormal().Angle();
            Point2d x0 = rx.Start;
            StartLevelPoint = x0.To3d();
        }

        /// <summary>
        /// 校正环筋对应的墙数组
        /// </summary>
        private void SyncRingRidges()
        {
            // Rebuilt from scratch on each call, so repeated ApplyView calls don't pile up stale
            // entries.
            ridgeViewRings.Clear();
            if (ringJinDatas == null)
                return;

            // One entry is added per ring data, null when no ridge overlaps, so index i here
            // always matches ringJinDatas[i].
            foreach (var T in ringJinDatas)
            {
                RidgeView ru = null;
                int t1 = T.GetBaseOffset();
                int t2 = T.TotalLength;
                foreach (var rx in Ridges)
                {
                    int[] x = rx.GetSpanRange();
                    // Overlap test of the ring range [t1, t2] against the ridge span [x[0], x[1]];
                    // the first overlapping ridge wins. Example: ring 1000..4000 and span
                    // 3500..7000 give 3500 <= 4000, a match; ranges that only touch (iof == ide)
                    // also match.
                    int iof = Math.Max(t1, x[0]);
                    int ide = Math.Min(t2, x[1]);
                    if (iof > ide)
                        continue;

                    ru = rx;
                    break;
                }
                ridgeViewRings.Add(ru);
            }
        }

        /// <summary>
        /// 获取最大最小值
        /// </summary>
        internal override double[] GetMaxAndMin()
        {
            // Bounds are laid out as three minima followed by three maxima; minima start at
            // Double.MaxValue and maxima at Double.MinValue, so the first ExpandBounds call
            // replaces them. With nothing to expand, the extremes are returned unchanged.
            double[] actual = new double[] { Double.MaxValue, Double.MaxValue, Double.MaxValue, Double.MinValue, Double.MinValue, Double.MinValue };
            // Ridges is used without a null check, so it must already be set by the RooGarvoria
            // constructor or ApplyView.
            Ridges.ForEach(F => F.ExpandBounds(actual));
            if(Pillars!=null)
                Pillars.ForEach(F => F.ExpandBounds(actual));
            return actual;
        }

        /// <summary>
        /// 把图形拆成数组
        /// </summary>
        internal void ApplyView(UtilityViewBase a, List<GangJinFuShi> FuShiGangJin)
        {
            //取图形
            List<Snow.Entity> data = new List<Snow.Entity>();
            // Longitudinal bars are reset on every call, but with a null editor Ridges and Pillars
            // keep their earlier values.
            ChangGangJins = new List<ChangGangJinView>();
            if (a.editor != null)
            {
                data = a.editor.GetEntities();
                //取里面的暗梁
                Ridges = data.Where(F => F is RidgeView).Select(F => (RidgeView)F).ToList();
                Pillars = data.Where(F => F is PillarView).Select(F => (PillarView)F).ToList();

                ChangGangJins = data.Where(F => F is ChangGangJinView).Select(F => (ChangGangJinView)F).ToList();
                ringJinDatas = data.Where(F => F is RingJinView).Select(F => ((RingJinView)F).RingData).ToList();
                xieLaEntities = data.Where(F => F is XieLaEntity).Select(F => (XieLaEntity)F).ToList();
            }
            // Extra bars from FuShiGangJin are appended only if their view is not already in the
            // list, so a bar present in both sources is drawn once.
            if (FuShiGangJin != null && FuShiGangJin.Count > 0)
            {
                foreach (var T in FuShiGangJin)
                {
                    if (ChangGangJins.IndexOf(T.View) == -1)
                        ChangGangJins.Add(T.View);
                }
            }
            ChangGangJins.ForEach(F =>
            {
                // Only bars with a reversed start or end hook are reordered; the others keep the
                // order the editor returned.
                if ((F.startHook != null && F.startHook.IsReversed) || (F.endHook != null && F.endHook.IsReversed))
                {
                    //根据第一点坐标排序
                    Vector2d baseP = (F.bars[0][0] - F.bars[0][1]).Normal().To2d().Rotate90();
                    GangJinPoint basePoint = F.bars[0][0];
                    F.bars = F.bars.OrderBy(FF => (FF[0] - basePoint).To2d() * baseP).ToArray();
                }
            });
            //校正环筋数组
            SyncRingRidges();
            //计算最大最小值
            double[] mm = GetMaxAndMin();

            // Origin2 is the negated centre of the bounding box, so the translation in Draw
            // centres the model at zero. Example: x from 0 to 1000 gives -(0 + 500) = -500.
            Origin2 = new Point3d(-(mm[0] + (mm[3] - mm[0]) * 0.5), -(mm[1] + (mm[4] - mm[1]) * 0.5), -(mm[2] + (mm[5] - mm[2]) * 0.5));
            // Extents holds the top level (max Z + 300) and the bottom level (min Z - 1000), and
            // ToUpperLevelPoint and ToLowerLevelPoint read it for pillar boxes. Example: Z from
            // 2400 to 3000 gives 3300 and 1400.
            Extents = new double[] { mm[5] + 300, mm[2] - 1000 };
        }

        /// <summary>
        /// 绘制图形
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Snow.Geometry g)
        {
            // Pillar labels and pillar boxes are only possible outside single-span mode; in that
            // mode both flags stay false and the pillar block is skipped.
            bool show_daxiaojin = false; //挪出去显示
            bool show_chigu = false;
            if (!IsDanKua)
            {
                show_daxiaojin = BarFlags[0];
                show_chigu = BarFlags[14];
            }
            // The outer matrix holds the centring and single-span placement and is popped at the
            // very end; the pillars are drawn inside it but outside the inner Origin translation.
            g.PushMatrix();
            //中心点移出去
            g.Translated(Origin2);
            // In single-span mode the start point is translated first and the Z rotation applied
            // after it, so the rotation turns the model about that start point.
            if (IsDanKua)
            {
                //移动到首座标点
                g.Translated(StartLevelPoint);
                //绕Z轴旋转
                g.Rotated(Vector3d.ZAxis, RotationZ);
            }
            // The inner matrix adds the base Origin for ridges and rebar only, and it is popped
            // before the pillars are drawn.
            g.PushMatrix();
            //移动到百宝坐标系
            g.Translated(Origin);
            g.SetColor(IsReady ? VerClass.AquaLine : VerClass.LimeLine);
            //绘制墙身
            bool firstLeft = true;
            foreach (var r in Ridges)
            {
                double biaoGao = r.ridge.BiaoGao;
                BeamSize size = r.ridge.JieMian;
                var rr = r.GetLoftOutlines();
                // Top outline at the ridge level biaoGao; points2 is the same outline dropped by
                // the full section height MaxHeight.
                var points = rr[0].Select(F => BeamSettings.GeometryHelpers.ToPoint3d(F, biaoGao)).ToList();
                var points2 = rr[0].Select(F => BeamSettings.GeometryHelpers.ToPoint3d(F, biaoGao - size.MaxHeight)).ToList();
                if (BarFlags[0])
                {
                    g.DrawPolyline(points, false);
                    List<Point3d> rr2Points = null;
                    // The bottom outline depends on the pillars: with no left pillar, corners 0
                    // and 3 drop only Height1 and corners 1 and 2 drop MaxHeight; with no right
                    // pillar it is the other way round. When both are missing, the left case
                    // applies, and only with both present is the bottom flat.
                    if (r.ridge.LeftPillar == null)
                    {
                        rr2Points = new List<Point3d>() { BeamSettings.GeometryHelpers.ToPoint3d(rr[0][0], biaoGao - size.Height1), BeamSettings.GeometryHelpers.ToPoint3d(rr[0][1], biaoGao - size.MaxHeight), BeamSettings.GeometryHelpers.ToPoint3d(rr[0][2], biaoGao - size.MaxHeight), BeamSettings.GeometryHelpers.ToPoint3d(rr[0][3], biaoGao - size.Height1) };
                    }
                    else if (r.ridge.RightPillar == null)
                    {
                        rr2Points = new List<Point3d>() { BeamSettings.GeometryHelpers.ToPoint3d(rr[0][0], biaoGao - size.MaxHeight), BeamSettings.GeometryHelpers.ToPoint3d(rr[0][1], biaoGao - size.Height1), BeamSettings.GeometryHelpers.ToPoint3d(rr[0][2], biaoGao - size.Height1), BeamSettings.GeometryHelpers.ToPoint3d(rr[0][3], biaoGao - size.MaxHeight) };
                    }
                    else
                    {
                        // The first two branches build exactly four points from rr[0][0..3], so
                        // the corner loop that follows expects the outline to have four points.
                        rr2Points = points2.ToList();
                    }
                    g.DrawPolyline(rr2Points, false);

                    //画4个角线
                    for (int nn = 0; nn < points.Count; nn++)
                        g.DrawPolyline(new Point3d[] { points[nn], rr2Points[nn] }, false);

                    // The polylines are drawn open, so these two segments close the top and bottom
                    // outlines.
                    g.DrawPolyline(new Point3d[] { points[0], points.Last() }, false);
                    g.DrawPolyline(new Point3d[] { rr2Points[0], rr2Points.Last() }, false);

                    // Labels are drawn only outside single-span mode.
                    if (!IsDanKua && BarFlags[1])
                    {
                        //输出下面的门牌号----------------------------------------------------
                        g.PushMatrix();
                        // Rotating about X by a quarter turn lays the text in the vertical XZ
                        // plane, which is why the Z values are passed as the text Y.
                        g.Rotated(Vector3d.XAxis, Math.PI / 2);

                        // xd is half the ridge length, so xx + xd centres a label on the span and
                        // xx + xd * 2 is its right end.
                        double xd = r.ridge.Length / 2;
                        double xx = points[0].X;
                        double y2 = points2[0].Z;
                        double y = points[0].Z;
                        // The owner's tag is printed once, over the first ridge that has a left
                        // pillar. Example: two tag lines start at y + 700 + 320 = y + 1020, and
                        // the next line goes at y + 860.
                        if (firstLeft && r.ridge.LeftPillar != null)
                        {
                            //输出名称
                            List<string> tagLines = System.Text.RegularExpressions.Regex.Split(Owner.FouceTag, StringResources.StringTable.GetString2(30394)).ToList();
                            double textY = y + 700 + tagLines.Count * 160;
                            double textX = xx + xd * 0.5;
                            foreach (var tagLine in tagLines)
                            {
                                if (!string.IsNullOrEmpty(tagLine))
                                {
                                    g.DrawString(tagLine, new Point3d(textX, textY, 0), 150, 0, 0.7, 0);
                                    textY -= 160;
                                }
                            }
                            firstLeft = false;
                        }
                        // The two branches swap which texts go above and below the ridge and where
                        // the pillar side texts sit, relative to the top or bottom Z.
                        if (!Owner.IsFoundationBeam)
                        {
                            //墙下梁
                            DrawTextLines(g, r.BottomText, xx + xd, y2 - 170);
                            //墙梁
                            DrawTextLines(g, r.ridge.GetBeiZhu(true) + StringResources.StringTable.GetString2(30400) + r.UpText, xx + xd, y + 330, true);

                            //左右
                            Pillar p = r.ridge.LeftPillar;
                            if (p != null && !string.IsNullOrEmpty(p.RightTxt))
                            {
                                g.DrawString(p.RightTxt, new Point3d(xx + 60, y + 100, 0), 150, 0, 0.7, 0);
                            }
                            p = r.ridge.RightPillar;
                            if (p != null && !string.IsNullOrEmpty(p.LeftTxt))
                            {
                                g.DrawString(p.LeftTxt, new Point3d(xx + xd * 2 - 60, y + 100, 0), 150, 0, 0.7, 2);
                            }
                        }
                        else
                        {
                            DrawTextLines(g, r.ridge.GetBeiZhu(true) + StringResources.StringTable.GetString2(30406) + r.BottomText, xx + xd, y + 130, true);
                            DrawTextLines(g, r.UpText, xx + xd, y2 - 400);
                            //左右
                            Pillar p = r.ridge.LeftPillar;
                            if (p != null && !string.IsNullOrEmpty(p.RightTxt))
                            {
                                g.DrawString(p.RightTxt, new Point3d(xx + 60, y2 - 100, 0), 150, 0, 0.7, 8);
                            }
                            p = r.ridge.RightPillar;
                            if (p != null && !string.IsNullOrEmpty(p.LeftTxt))
                            {
                                g.DrawString(p.LeftTxt, new Point3d(xx + xd * 2 - 60, y2 - 100, 0), 150, 0, 0.7, 10);
                            }
                        }
                        g.PopMatrix();
                    }
                }
                else if (IsDanKua)
                {
                    // Solid mode in single span: the top face, the bottom face reversed, one quad
                    // per outline edge, and a closing quad.
                    g.SetMode(Snow.GMode.Wire);
                    g.FillPolyline(points);
                    var points2rev = points2.ToList(); points2rev.Reverse();
                    g.FillPolyline(points2rev);
                    // The closing quad from the last point back to the first is emitted in the
                    // final pass, so it needs at least two outline points.
                    for (int nn = 0; nn < points.Count - 1; nn++)
                    {
                        g.FillPolyline(new Point3d[] {
                            points[nn],
                            points2[nn],
                            points2[nn + 1],
                            points[nn + 1]
                            });
                        if (nn == points.Count - 2)
                            g.FillPolyline(new Point3d[] { points.Last(), points2.Last(), points2[0], points[0] });
                    }
                    g.SetMode(Snow.GMode.Wire);
                }

            }
            //绘制墙身梁筋、斜筋
            DrawLongitudinalBars(g); DrawDiagonalBars(g);
            //绘制环筋
            DrawRingBars(g);
            //复原
            g.PopMatrix();

            //倾斜柱信息
            if (Pillars != null)
            {
                if (show_daxiaojin || show_chigu)
                {
                    g.SetColor(Color.White);
                    //绘制斜柱4个点
                    foreach (var p in Pillars)
                    {
                        List<Point2d[]> pss = p.ComputeOutline();
                        List<Point3d> ss2 = pss[2].Select(ToUpperLevelPoint).ToList();
                        List<Point3d> ss3 = pss[2].Select(ToLowerLevelPoint).ToList();
                        if (show_chigu)
                        {
                            g.PushMatrix();
                            g.Rotated(Vector3d.XAxis, Math.PI / 2);
                            //输出下面的门牌号
                            g.DrawString(p.PillarData.GetBeiZhu(true), new Point3d(ss2[0].X + p.PillarData.Length * 0.5, ss2[0].Z + 100, 0), 150, 0, 0.7, 0x01);
                            g.PopMatrix();
                        }
                        if (!show_daxiaojin)
                            continue;

                        //绘制斜柱
                        g.DrawPolyline(ss2, true);
                        g.DrawPolyline(ss3, true);
                        for (int nn = 0; nn < ss2.Count; nn++)
                            g.DrawPolyline(new Point3d[] { ss2[nn], ss3[nn] }, false);
                    }
                }
            }
            //绘制
            g.PopMatrix();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void DrawTextLines(Snow.Geometry g, string Txt, double xx, double y, bool IsUp = false)
        {
            // A null or empty text draws nothing.
            if (string.IsNullOrEmpty(Txt))
                return;

            // The text is split on a separator pattern from the string table, and each non-empty
            // piece is drawn 160 units below the one before.
            List<string> lines = System.Text.RegularExpressions.Regex.Split(Txt, StringResources.StringTable.GetString2(30412)).ToList();
            if (IsUp)
            {
                // IsUp moves the start up by one step per split line, so the block grows upward
                // from y. Example: three lines at y = 330 start at 810 and fall through 650 and
                // 490. Empty pieces count in this shift but don't use a step.
                y += lines.Count * 160;
            }
            foreach (var line in lines)
            {
                if (!string.IsNullOrEmpty(line))
                {
                    g.DrawString(line, new Point3d(xx, y, 0), 150, 0, 0.7, 0x01);
                    y -= 160;
                }
            }
        }
        /// <summary>
        /// 绘制对角斜筋和折线筋
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void DrawDiagonalBars(Snow.Geometry g)
        {
            //如果不显示钢筋
            if (IsDanKua || (!BarFlags[14] && !BarFlags[15]))
                return;
            // xieLaEntities is filled only by ApplyView, so it is null after the RooGarvoria
            // constructor.
            if (xieLaEntities == null || xieLaEntities.Count == 0)
                return;

            if (!BarFlags[1])
                g.SetMode(Snow.GMode.WireOnShaded);//只看钢筋
            //放大钢筋
            foreach (var xie in xieLaEntities)
            {
                // The diagonal outlines are 2D; each point (X, Y) becomes (X, y2, Y), so the 2D Y
                // is used as Z and y2 sets the position across the beam.
                var t1 = xie.BuildDiagonalPolylines();
                //腰筋拉筋
                if (xie.DiagonalRebars != null && BarFlags[14])
                {
                    g.SetColor(VerClass.GetRebarColor(BeamGangJinType.对角斜筋, !BarFlags[1], HasBarType(BeamGangJinType.对角斜筋), 0));
                    // DiagonalRebarIds is read with the index of DiagonalRebars, so the two must
                    // have the same length.
                    for (int i5 = 0, in5 = xie.DiagonalRebars.Length; i5 < in5; i5++)
                    {
                        List<int> y = xie.DiagonalRebarIds[i5];
                        for (int n = 0; n < y.Count;)
                        {
                            int y2 = y[n];
                            // Both diagonal polylines from the first build are drawn at each id in
                            // the list.
                            List<Point3d> ff2 = t1[0].Select(F => new Point3d(F.X, y2, F.Y)).ToList();
                            Snow.Geometry.DrawCylinderPolyline(g, ff2, 10, 40);
                            ff2 = t1[1].Select(F => new Point3d(F.X, y2, F.Y)).ToList();
                            Snow.Geometry.DrawCylinderPolyline(g, ff2, 10, 40);
                            n++;
                        }
                    }
                }
                if (xie.ZigzagRebar != null && BarFlags[15])
                {
                    // t1 is replaced by the zigzag build, which must return at least four
                    // polylines, since all four are drawn at every ZigzagIds position.
                    t1 = xie.BuildZigzagPolylines();
                    //折线筋
                    g.SetColor(VerClass.GetRebarColor(BeamGangJinType.折线筋, !BarFlags[1], HasBarType(BeamGangJinType.折线筋), 0));
                    for (int n = 0; n < xie.ZigzagIds.Count; n++)
                    {
                        double y2 = xie.ZigzagIds[n];
                        List<Point3d> ff2 = t1[0].Select(F => new Point3d(F.X, y2, F.Y)).ToList();
                        Snow.Geometry.DrawCylinderPolyline(g, ff2, 10, 40);
                        ff2 = t1[1].Select(F => new Point3d(F.X, y2, F.Y)).ToList();
                        Snow.Geometry.DrawCylinderPolyline(g, ff2, 10, 40);
                        ff2 = t1[2].Select(F => new Point3d(F.X, y2, F.Y)).ToList();
                        Snow.Geometry.DrawCylinderPolyline(g, ff2, 10, 40);
                        ff2 = t1[3].Select(F => new Point3d(F.X, y2, F.Y)).ToList();
                        Snow.Geometry.DrawCylinderPolyline(g, ff2, 10, 40);
                    }
                }
            }
            if (!BarFlags[1])
                g.SetMode(Snow.GMode.WireOnShaded);//只看钢筋
        }
        /// <summary>
        /// 绘制墙身梁筋
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void DrawLongitudinalBars(Snow.Geometry g)
        {
            //如果不显示钢筋
            if ((IsDanKua && !BarFlags[0]) || ChangGangJins == null || ChangGangJins.Count == 0)
                return;
            if (!BarFlags[1])
                g.SetMode(Snow.GMode.WireOnShaded);//只看钢筋
            //放大钢筋
            foreach (var f in ChangGangJins)
            {
                var pw = f.GetCategory();
                // Outside single span, rows with Pai above zero are hidden unless BarFlags[2] is
                // set, except 左腰筋, which passes this check; the category flags 3 to 5 are checked
                // after it.
                if (!IsDanKua && pw != BeamGangJinType.左腰筋 && f.Pai > 0 && !BarFlags[2])
                    continue;
                //需要跳过此排筋
                if (!BarFlags[3] && pw == BeamGangJinType.上部筋) continue;
                if (!BarFlags[4] && pw == BeamGangJinType.左腰筋) continue;
                if (!BarFlags[5] && pw == BeamGangJinType.下部筋) continue;

                // The colour depends on the category and on the row, passed as Pai + 1.
                g.SetColor(VerClass.GetRebarColor(pw, !BarFlags[1], HasBarType(pw), f.Pai + 1));
                int uy2 = 0;
                while (uy2 < f.bars.Length)
                {
                    // Empty bar rows and point lists with fewer than two points are skipped,
                    // because a cylinder polyline needs a segment.
                    if (f.bars[uy2].Length != 0)
                    {
                        var h1 = f.GetPoints3d(uy2);
                        if (h1 != null && h1.Count > 1)
                        {
                            // 左腰筋 bars are drawn thinner than the other categories.
                            Snow.Geometry.DrawCylinderPolyline(g, h1, (pw == BeamGangJinType.左腰筋 ? 7 : 11), 40);
                        }
                    }
                    uy2++;
                }
            }
            if (!BarFlags[1])
                g.SetMode(Snow.GMode.WireOnShaded);//只看钢筋
        }
        /// <summary>
        /// 绘制环筋
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void DrawRingBars(Snow.Geometry g)
        {
            //如果不显示钢筋
            if ((IsDanKua && !BarFlags[0]) || !BarFlags[6] || ringJinDatas == null || ringJinDatas.Count == 0)
                return;

            if (!BarFlags[1])
                g.SetMode(Snow.GMode.WireOnShaded);//只看钢筋

            g.SetColor(VerClass.GetRebarColor(BeamGangJinType.箍筋, !BarFlags[1], HasBarType(BeamGangJinType.箍筋), 0));

            //放大钢筋
            for (int uy2 = 0; uy2 < ringJinDatas.Count; uy2++)
            {
                var f = ringJinDatas[uy2];
                // ringJinDatas and ridgeViewRings share an index, so each ring gets the ridge that
                // SyncRingRidges matched to it, or null.
                double x = f.GetBaseOffset();
                //变截面数组
                var n6 = f.First;
                bool ww = false;
                //计算箍筋锚入墙里面距离
                int[] gzhd = new int[] { 25, 25 };
                GangJinPoint point = default(GangJinPoint);
                var r11 = ridgeViewRings[uy2];
                if (r11 != null)
                {
                    gzhd = BeamSettings.GeometryHelpers.UserSettings.GetGuJinCover(r11.ridge.JieMian.Width, r11.ridge.JieMian.MaxHeight);
                    point = r11.ridge.StartPoint;
                }
                while (true)
                {
                    // Walks the linked segments of the ring from First through Next until a null
                    // node; each segment gives its own outer and inner sizes and hoop positions.
                    var r3 = n6.Value;
                    var size = r3.OuterSize;
                    // Outer hoop side lines sit at half the outer width on either side of the
                    // ridge start Y.
                    var PP1 = point.Y + size.Width / 2;
                    var PP2 = point.Y - size.Width / 2;
                    double changdu = 0;
                    double qidian = -size.Height1;
                    if (size.Height2 != 0 && r3.Positions.Count > 1)
                    {
                        // For a tapered section the hoop depth changes by an equal step per
                        // position, and hoop n drops to qidian - changdu * n. Example: Height1
                        // 600, Height2 800 and five positions give a step of 50 and depths -600,
                        // -650, ... -800.
                        changdu = (size.Height2 - size.Height1) / (r3.Positions.Count - 1);

                        //判断是不是向下
                        if (r11.ridge.RightPillar == null)
                        {
                            // With no right pillar the taper runs the other way, starting from
                            // Height2 raised by MainStepSize and rising 50 per hoop in the same
                            // example.
                            changdu = -changdu;
                            qidian = -size.Height2 + BeamSettings.GeometryHelpers.UserSettings.MainStepSize;
                        }
                    }
                    // The hoop top is the ridge Z lowered by the cover and raised by MainStepSize.
                    double zzz = point.Z - gzhd[1] + BeamSettings.GeometryHelpers.UserSettings.MainStepSize;
                    var size2 = r3.InnerSize;
                    bool hasInt2 = size2.Width > 0;
                    double PP12 = hasInt2 ? point.Y + size2.Width / 2 : 0;
                    double PP22 = hasInt2 ? point.Y - size2.Width / 2 : 0;
                    // A segment with any outer or inner dimension under 50 is skipped entirely;
                    // the walk still moves on to the next segment.
                    bool tooSmall = size.Width < 50 || size.Height1 < 50 || (hasInt2 && (size2.Width < 50 || size2.Height1 < 50));

                    if (!tooSmall && r3.Positions != null)
                    {
                        //尽量往墙里面多锚
                        int noAnchoer = BeamSettings.GeometryHelpers.UserSettings.GuJinZJ_ZjBj;
                        // The usable width leaves the anchor distance on both sides.
                        var max = r3.OuterSize.Width - 2 * noAnchoer;
                        // The equal gap between inner hoops and the edges. Example: outer width
                        // 1000 and anchor 50 give max 900; two inner hoops of 200 give (900 - 400)
                        // / 3 = 166.67.
                        double LimitWidth2 = (max - size2.Width * r3.InnerCount) / (r3.InnerCount + 1);
                        // The count InnerCount is truncated to int for the array length, but the
                        // loop compares the double directly, so both agree only when it holds a
                        // whole number.
                        double[] poss = new double[(int)r3.InnerCount];
                        for (int dd = 0; dd < r3.InnerCount; dd++)
                        {
                            // Start of inner hoop dd, measured from zero and truncated to int.
                            // Continuing the example: 450 - 166.67 = 283 and 450 - 333.33 - 200 =
                            // -83, so the hoops span 283..83 and -83..-283, symmetric about zero.
                            double x32 = max / 2.0 - (dd + 1)*LimitWidth2- dd * size2.Width;
                            poss[dd] = (int)x32;
                        }

                        for (int n = 0; n < r3.Positions.Count; n++)
                        {
                            // The start side of the outer hoop alternates with ww: odd passes
                            // start at PP1 and run -width, even passes start at PP2 and run
                            // +width, so both cover the same span.
                            if (ww)
                                Snow.Geometry.DrawGuJing(g, new Point3d(r3.Positions[n], PP1, zzz), new Vector3d(0, -size.Width, 0), new Vector3d(0, 0, qidian - changdu * n), 80, 5, 15);
                            else
                                Snow.Geometry.DrawGuJing(g, new Point3d(r3.Positions[n], PP2, zzz), new Vector3d(0, size.Width, 0), new Vector3d(0, 0, qidian - changdu * n), 80, 5, 15);

                            // Inner hoops are drawn 5 units behind each outer hoop along X and
                            // alternate their start side the opposite way to the outer hoop.
                            if (hasInt2)
                            {
                                for (int lm = 0; lm < poss.Length; lm++)
                                {
                                    if (!ww)
                                        Snow.Geometry.DrawGuJing(g, new Point3d(r3.Positions[n] - 5, poss[lm], zzz), new Vector3d(0, -size2.Width, 0), new Vector3d(0, 0, qidian - changdu * n), 80, 5, 15);
                                    else
                                        Snow.Geometry.DrawGuJing(g, new Point3d(r3.Positions[n] - 5, poss[lm] - size2.Width, zzz), new Vector3d(0, size2.Width, 0), new Vector3d(0, 0, qidian - changdu * n), 80, 5, 15);
                                }
                            }
                            // ww is not reset between segments or positions, so the alternation
                            // runs on across the whole ring.
                            ww = !ww;
                        }
                    }
                    // A null Next ends this ring; First is read without a check, so each ring must
                    // have at least one segment.
                    n6 = n6.Next;
                    if (n6 == null)
                        break;
                }
            }
            if (!BarFlags[1])
                g.SetMode(Snow.GMode.WireOnShaded);//只看钢筋
        }

        /// <summary>
        /// 转换到上部标高的坐标
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Point3d ToUpperLevelPoint(Point2d p) => BeamSettings.GeometryHelpers.ToPoint3d(p, Extents[0]);

        /// <summary>
        /// 转换到下部标高的坐标
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Point3d ToLowerLevelPoint(Point2d p) => BeamSettings.GeometryHelpers.ToPoint3d(p, Extents[1]);
    }
}
