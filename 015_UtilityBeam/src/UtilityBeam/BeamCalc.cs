/*
 * Recomputes beam reinforcement for the current view and rebuilds its drawing entities: a full
 * recalculation for ordinary frame beams, horizontal fold beams and roof fold beams, and a
 * recalculation of a single bar type. Each full recalculation backs up text entities from the
 * editor (frame beams also back up reference lines) and runs its calculation passes. It then
 * replaces curView.editor with a new BeamDrawing2 and adds back the generated entities and the
 * backup, all between CurrentSelection.StartBuffer and CommitBuffer. For frame beams with
 * automatic segmentation, GetAutoSegmentLines pairs reference lines with ridges, and MakeAsixLine
 * draws partition lines that weave through the bar layout. The single-type recalculation removes
 * the chosen bars, computes them again, and shifts the bars and stirrups below through the static
 * BeamRebarPlanner.ZOffset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BeamModels;
using BeamRebar;
using BeamRebarDrawing;
using BeamRebarLayout;
using BeamRouting;
using BeamSettings;
using Grand;
using Snow;

namespace UtilityBeam
{
    /// <summary>
    /// 框架梁计算以及出图: 包括常规梁:上部筋、腰筋、下部筋、腰筋、箍筋、吊筋
    /// 水平折梁
    /// 屋面折梁
    /// </summary>
    public static class BeamCalc
    {
        /// <summary>
        /// 框架梁计算梁配筋
        /// </summary>
        /// <param name="curView"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RecalculateBeamGangJin(UtilityViewBase curView)
        {
            // With no FristRoo there is nothing to compute, so the method returns before the
            // selection buffer is opened and leaves the view unchanged.
            if (curView.FristRoo == null)
            {
                return;
            }

            // The buffer opened here is committed at the end; after this point the method has no
            // other return.
            VerClass.CurrentSelection.StartBuffer(curView);
            VerClass.PrimaryLoadValue = 0D;              // 一些变量赋初值
            // ---------- 求箍筋 、 吊筋 先求箍筋、边支座、吊筋（为了 箍筋根数靠边支座大2根） ----------
            List<Entity> SWInfoList = (from F in curView.editor.GetEntities() where F is ReferenceLine || F is DbMText select F).ToList();  // 先备份梁SW信息
            // The reference lines and texts captured just above come from the editor that is
            // replaced further down, and they are added back at the end so they survive the
            // rebuild.
            curView.Color = VerClass.BrightGreenLine;
            // The same fixed arguments go to Prepare in CalculateGangJinLayout; the shared Setup
            // prepared here supplies Main_ZiDongFenDuan and the other settings read below.
            GeometryHelpers.Setup.Prepare(51 ,51 , curView.IsFoundationBeam);

            // Type 未知 runs the calculation for every bar kind, not just one. StartCalc passes each
            // produced beam view and extra entity to the planner through the two callbacks; the
            // single-type recalculation passes true as the last argument instead of false.
            FrameBeamCompute beamCompute = new FrameBeamCompute(GeometryHelpers.Setup, BeamGangJinType.未知, curView.BeamType, curView.FristRoo);
            BeamRebarPlanner fangzhu3d = new BeamRebarPlanner();
            beamCompute.StartCalc(fangzhu3d.AddBeamView, fangzhu3d.AddExtraEntity, false);
            // The list starts empty, so BuildConnections gets an empty list when automatic
            // segmentation is off; when it is on, the result of GetAutoSegmentLines, which may be
            // null, replaces it.
            List<Tuple<ReferenceLine, Ridge>> listLineRidge = new List<Tuple<ReferenceLine, Ridge>>();     // 只有 自动分段 时，才能自动归并
            List<ReferenceLine> autoLineList = null;
            if (GeometryHelpers.Setup.Main_ZiDongFenDuan)
            {
                // This runs while curView.editor is still the old editor, so the reference lines
                // matched are the ones present before the rebuild.
                listLineRidge = GetAutoSegmentLines(curView);
                if (listLineRidge != null && listLineRidge.Count > 0)
                    autoLineList = listLineRidge.Select(F => F.Item1).ToList();
            }

            // BuildConnections receives the compute object's CalcJieTou as a callback together
            // with the line and ridge pairs.
            fangzhu3d.BuildConnections(beamCompute.CalcJieTou, listLineRidge);
            List<Entity> AddEntityList = fangzhu3d.GetEntities();
            // The new editor is created only after every read of the old one (the backup, the
            // segment lines and the planner output) is done.
            curView.editor = new BeamDrawing2(curView, IGarvoriaType.常规梁);   // 实体元素初始化
            curView.GetEditEntitys(IGarvoriaType.常规梁);
            // 画轴线
            if (autoLineList != null && autoLineList.Count > 0)
            {
                // MakeAsixLine appends one PartitionLine per segment line to AddEntityList, so the
                // lines are added in the same AddEntities call as the bars; it needs at least one
                // ChangGangJinView in the list, because Enumerable.Max and Min throw on an empty
                // sequence.
                MakeAsixLine(AddEntityList, autoLineList);
            }

            curView.editor.AddEntities(AddEntityList);

            // Stirrups and hanging bars are computed after the bar entities are in the editor, and
            // the planner's SpacingRecords serve as the lap data.
            beamCompute.CalcGuJinDaJie(fangzhu3d.AddRing, fangzhu3d.SpacingRecords); // 加腋时 吊筋 表格显示的高度
            // 吊筋实线求出，显示对应关系的虚线
            curView.editor.AddEntities(fangzhu3d.GetSecondaryEntities());

            // 添加原来的边支座通长筋
            if (SWInfoList.Count > 0) curView.editor.AddEntities(SWInfoList);
            VerClass.CurrentSelection.CommitBuffer();
        }

        /// <summary>
        /// 水平折梁的计算方法
        /// </summary>
        /// <param name="curView"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RecalculateHorizontalFoldBeam(UtilityViewBase curView)
        {
            // Only DbMText entities are backed up here, and this happens before the selection
            // buffer is opened.
            List<Entity> SWInfoList = (from F in curView.editor.GetEntities() where F is DbMText select F).ToList();  // 先备份梁SW信息

            VerClass.CurrentSelection.StartBuffer(curView);
            curView.editor = new BeamDrawing2(curView, IGarvoriaType.水平折梁);
            curView.GetEditEntitys(IGarvoriaType.水平折梁);
            // The builder's bound comes from the freshly created editor after GetEditEntitys, not
            // from the editor that existed on entry.
            BeamRebarBuilder builder = new BeamRebarBuilder(curView.editor.ComputeBound(IGarvoriaType.水平折梁));

            curView.Color = VerClass.BrightGreenLine;

            // The stages run as separate loops, so each stage finishes for every ZheRidgeView
            // before the next stage starts; bar breaks and end hooks are applied only after all
            // layers are assigned.
            foreach (Entity thisObject4 in curView.editor.GetEntities())
            {
                if (thisObject4 is ZheRidgeView)
                    ((ZheRidgeView) thisObject4).AssignBarLayers(BeamGangJinType.未知);
            }

            foreach (Entity thisObject5 in curView.editor.GetEntities())
            {
                if (thisObject5 is ZheRidgeView)
                {
                    ((ZheRidgeView) thisObject5).ApplyBarBreaks(BeamGangJinType.未知);
                    ((ZheRidgeView) thisObject5).LayoutEndHooks();
                }
            }

            // Each pillar receives the whole entity list after every ridge has its breaks and
            // hooks.
            foreach (Entity thisObject6 in curView.editor.GetEntities())
            {
                if (thisObject6 is ZhePillarView)
                    ((ZhePillarView) thisObject6).ApplyRebars(curView.editor.GetEntities(), BeamGangJinType.未知);
            }

            // list2 is shared by all ridges in the loop below, so segments collected for one ridge
            // are visible when the next ridge adds its bar views.
            List<BeamSegment> list2 = new List<BeamSegment>();
            foreach (Entity thisObject7 in curView.editor.GetEntities())
            {
                if (thisObject7 is ZheRidgeView)
                    ((ZheRidgeView) thisObject7).AddBarViewsByType(builder.AddEntity, list2, BeamGangJinType.未知);
            }

            // The bar entities go into the editor before the stirrup pass, so the next loop also
            // walks them; only ZheRidgeView entries act on them.
            curView.editor.AddEntities(builder.GetEntities());
            foreach (Entity thisObject8 in curView.editor.GetEntities())
            {
                if (thisObject8 is ZheRidgeView)
                    ((ZheRidgeView) thisObject8).AddStirrupView(builder.AddEntity, BeamGangJinType.未知);
            }

            // This is a second rebuild of the editor; after it, only the builder's moved entities
            // and the backed-up texts are added.
            curView.editor = new BeamDrawing2(curView, IGarvoriaType.水平折梁);
            curView.GetEditEntitys(IGarvoriaType.水平折梁);
            // 添加原来的边支座通长筋
            curView.editor.AddEntities(builder.GetMovedEntities());
            if (SWInfoList.Count > 0) curView.editor.AddEntities(SWInfoList);
            VerClass.CurrentSelection.CommitBuffer();
        }

        /// <summary>
        /// 屋面折梁的计算方法
        /// </summary>
        /// <param name="curView"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RecalculateRoofFoldBeam(UtilityViewBase curView)
        {
            List<Entity> SWInfoList = (from F in curView.editor.GetEntities() where F is DbMText select F).ToList();  // 先备份梁SW信息

            // The steps match the horizontal fold beam with roof types: the editor is rebuilt,
            // rebars are calculated per ridge, pillars lay out bars, groups are collected, then
            // ring groups are collected.
            VerClass.CurrentSelection.StartBuffer(curView);
            curView.editor = new BeamDrawing2(curView, IGarvoriaType.屋面折梁);
            curView.GetEditEntitys(IGarvoriaType.屋面折梁);

            RebarGangPlanner planner = new RebarGangPlanner(curView.editor.ComputeBound(IGarvoriaType.屋面折梁));

            curView.Color = VerClass.BrightGreenLine;

            // Rebars are calculated for every RooRidgeView before any pillar lays out beam bars.
            foreach (Entity thisObject5 in curView.editor.GetEntities())
            {
                if (thisObject5 is RooRidgeView)
                    ((RooRidgeView) thisObject5).CalcRebars(BeamGangJinType.未知);
            } // 获取计算配筋

            foreach (Entity thisObject6 in curView.editor.GetEntities())
            {
                if (thisObject6 is RooPillarView)
                    ((RooPillarView) thisObject6).LayoutBeamBars(curView.editor.GetEntities(), BeamGangJinType.未知);
            }

            // list2 is shared by every CollectGroups call, so each ridge sees the strands gathered
            // by the ridges before it.
            List<BeamStrand> list2 = new List<BeamStrand>();
            foreach (Entity thisObject7 in curView.editor.GetEntities())
            {
                if (thisObject7 is RooRidgeView)
                    ((RooRidgeView) thisObject7).CollectGroups(planner.AddGroupView, list2, BeamGangJinType.未知);
            }

            // The group entities are added before the ring pass, so the following loop also
            // iterates over them.
            curView.editor.AddEntities(planner.GetGangEntities());
            foreach (Entity thisObject in curView.editor.GetEntities())
            {
                if (thisObject is RooRidgeView)
                    ((RooRidgeView) thisObject).CollectRingGroup(planner.AddRingView, BeamGangJinType.未知);
            }

            // The editor is rebuilt a second time; only the ring entities and the backup go into
            // it.
            curView.editor = new BeamDrawing2(curView, IGarvoriaType.屋面折梁);
            curView.GetEditEntitys(IGarvoriaType.屋面折梁);
            // 添加原来的边支座通长筋
            curView.editor.AddEntities(planner.GetRingEntities());
            if (SWInfoList.Count > 0) curView.editor.AddEntities(SWInfoList);
            VerClass.CurrentSelection.CommitBuffer();
        }

        /// <summary>
        /// 自动分段的方法
        /// </summary>
        /// <param name="curView"></param>
        /// <returns>梁 和 跨范围 的集合</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<Tuple<ReferenceLine, Ridge>> GetAutoSegmentLines(UtilityViewBase curView)
        {
            List<Tuple<ReferenceLine, Ridge>> listData = new List<Tuple<ReferenceLine, Ridge>>();
            // Returns null, not an empty list, when automatic segmentation is off, when the editor
            // has no ReferenceLine, or when no line falls in any span.
            if (!GeometryHelpers.Setup.Main_ZiDongFenDuan)
            {
                return null;
            }

            // The reference lines are read once, and every RidgeView below is matched against this
            // snapshot.
            List<ReferenceLine> listLine = (from F in curView.editor.GetEntities() where F is ReferenceLine select (ReferenceLine)F).ToList();
            if (listLine.Count == 0)
            {
                return null;
            }

            foreach (Entity thisObject in curView.editor.GetEntities())
            {
                if (thisObject is RidgeView)
                {
                    // A line matches a span when XLen lies in XS[0]..XS[1], both ends inclusive.
                    // With spans [0, 6000] and [6000, 12000], a line at 6000 is paired with both
                    // ridges and so appears twice in the result.
                    int[] XS = ((RidgeView) thisObject).GetSpanRange();
                    Ridge ridge = ((RidgeView) thisObject).ridge;
                    List<ReferenceLine> list2 = (from F in listLine where F.XLen >= XS[0] && F.XLen <= XS[1] select F).ToList();
                    if (list2.Count > 0)
                    {
                        list2.ForEach(F => listData.Add(new Tuple<ReferenceLine, Ridge>(F, ridge)));
                    }
                }
            }

            if (listData.Count == 0)
            {
                return null;
            }

            // The pairs are sorted by XLen ascending, so lines reach BuildConnections and
            // MakeAsixLine from left to right.
            return (from F in listData orderby F.Item1.XLen select F).ToList();
        }

        /// <summary>
        /// 局部标注梁配筋线
        /// </summary>
        /// <param name="curView"></param>
        /// <param name="calcType"></param>
        /// <param name="SkypeDraw"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CalculateGangJinLayout(UtilityViewBase curView, BeamGangJinType calcType, SnowDraw SkypeDraw)
        {
            // A locked view is not recalculated: a message is shown, the current selection is
            // cleared, and nothing is removed or drawn.
            if (GarvoriaFrom.CurrentView.IsLocked())
            {
                MessageBox.Show(StringResources.StringTable.GetString2(8394));
                VerClass.CurrentSelection = null;
                return;
            }

            List<ChangGangJinView> otherGangJin = new List<ChangGangJinView>();
            // 选择的梁配筋信息
            List<RingJinView> otherRingJin = new List<RingJinView>();
            // 上部筋排除：传入 垂直加腋筋；下部筋排除：左腰筋
            BeamGangJinType cType1 = calcType == BeamGangJinType.上部筋 ? BeamGangJinType.垂直加腋筋 : BeamGangJinType.未知;
            // cType1 names a second bar type that is removed along with calcType. Ordinary beam:
            // 上部筋 also removes 垂直加腋筋, and any other type removes nothing extra. Foundation beam
            // (not 左腰筋): 上部筋 also removes 下部筋, and 下部筋 also removes 上部筋.
            if (curView.IsFoundationBeam && calcType != BeamGangJinType.左腰筋)
                cType1 = calcType == BeamGangJinType.上部筋 ? BeamGangJinType.下部筋 : BeamGangJinType.上部筋;

            VerClass.PrimaryLoadValue = 0D; // 一些变量赋初值
            // -------------------- 求箍筋 --------------------
            curView.editor.GetEntities().RemoveAll(delegate(Entity F)
            {
                // This runs as RemoveAll over the list returned by GetEntities. For 箍筋 every
                // RingJinView is removed and every ChangGangJinView is kept and recorded. For any
                // other type the rings are kept and recorded, bars of calcType or cType1 are
                // removed, and the remaining bars are recorded. Entities of other kinds are always
                // kept.
                if (calcType == BeamGangJinType.箍筋)
                {
                    if (F is RingJinView) return true; // 箍筋要放回原处，同时增加新的箍筋信息
                    if (F is ChangGangJinView)
                        otherGangJin.Add((ChangGangJinView)F);
                    return false;
                }

                if (F is RingJinView)
                {
                    otherRingJin.Add((RingJinView)F);
                    return false;
                }

                if (F is ChangGangJinView)
                {
                    BeamGangJinType JinLeiX = ((ChangGangJinView)F).GetGangJinType();
                    if (calcType == JinLeiX) return true;
                    // 下部筋排除了左腰筋时，需要一并删除左腰筋
                    if (cType1 != BeamGangJinType.未知 && JinLeiX == cType1) return true;
                    otherGangJin.Add((ChangGangJinView)F);
                }

                return false;
            });

            // 修改后的计算过程（按名字段名计算）
            GeometryHelpers.Setup.Prepare(51, 51, curView.IsFoundationBeam);

            // Unlike the full recalculation, only calcType is computed, and StartCalc gets true as
            // its last argument.
            FrameBeamCompute beamCompute = new FrameBeamCompute(GeometryHelpers.Setup, calcType, curView.BeamType, curView.FristRoo);
            BeamRebarPlanner fangzhu3d = new BeamRebarPlanner();
            beamCompute.StartCalc(fangzhu3d.AddBeamView, fangzhu3d.AddExtraEntity, true);

            if (calcType == BeamGangJinType.箍筋)
            {
                // 自动搭接以及归并：上部筋、左腰筋、下部筋 的情况下
                List<int[]> DaJieData = null;
                // Lap-joint data is collected only when GJ_AutoDaJie is set; otherwise
                // CalcGuJinDaJie receives null.
                if (GeometryHelpers.Setup.GJ_AutoDaJie)
                {
                    DaJieData = new List<int[]>();
                    otherGangJin.ForEach(F => F.CollectLapJoints(DaJieData));
                }

                // Stirrups are placed one spacing below the lowest remaining bar. For example, a
                // lowest offset of -800 with spacing 300 gives ZOffset 1100. With no bar left in
                // otherGangJin, the lowest offset is taken as 0.
                BeamRebarPlanner.ZOffset = GeometryHelpers.RoundToTenth(-otherGangJin.Select(F => F.Offset.Y).DefaultIfEmpty(0).Min() + GeometryHelpers.Setup.QT_CeShiJianJun);
                beamCompute.CalcGuJinDaJie(fangzhu3d.AddRing, DaJieData); // 加腋时 吊筋 表格显示的高度
            }
            else
            {
                // The new bars are placed one spacing below the lowest relevant remaining bar. 左腰筋
                // looks at 上部筋 and 垂直加腋筋; 下部筋 also looks at 左腰筋. Example: top bars at -400 and
                // -700, a 左腰筋 at -1000, spacing 300: 下部筋 gives ZOffset 1300 and 左腰筋 gives 1000.
                // Because minCurrentY starts at 0, bars above zero never lower it. If this block
                // is skipped, the static ZOffset keeps whatever value it already held.
                if (otherGangJin.Count > 0 && calcType != BeamGangJinType.上部筋)
                {
                    // 与已有GJ_S类型筋间距300
                    double minCurrentY = 0;
                    foreach (var T in otherGangJin)
                    {
                        BeamGangJinType JinLeiX = T.GetGangJinType();
                        switch (calcType)
                        {
                            case BeamGangJinType.左腰筋:
                                if (JinLeiX == BeamGangJinType.上部筋 || JinLeiX == BeamGangJinType.垂直加腋筋)
                                    minCurrentY = Math.Min(minCurrentY, T.Offset.Y);
                                break;
                            case BeamGangJinType.下部筋:
                                if (JinLeiX == BeamGangJinType.左腰筋) minCurrentY = Math.Min(minCurrentY, T.Offset.Y);
                                if (JinLeiX == BeamGangJinType.上部筋 || JinLeiX == BeamGangJinType.垂直加腋筋)
                                    minCurrentY = Math.Min(minCurrentY, T.Offset.Y);
                                break;
                        }
                    }

                    BeamRebarPlanner.ZOffset = GeometryHelpers.RoundToTenth(-minCurrentY + GeometryHelpers.Setup.QT_CeShiJianJun);
                }

                List<Tuple<ReferenceLine, Ridge>> listLineRidge =
                    new List<Tuple<ReferenceLine, Ridge>>();     // 只有 自动分段 时，才能自动归并
                // With automatic segmentation off, BuildConnections gets an empty list; when it is
                // on, it gets whatever GetAutoSegmentLines returns, null included.
                if (GeometryHelpers.Setup.Main_ZiDongFenDuan)
                    listLineRidge = GetAutoSegmentLines(curView);
                fangzhu3d.BuildConnections(beamCompute.CalcJieTou, listLineRidge);
            }

            List<Entity> AddEntityList = new List<Entity>();
            AddEntityList.AddRange(fangzhu3d.GetEntities());

            // 复制、或计算线型修改，minY，维护可能会出现的问题
            if (calcType != BeamGangJinType.箍筋)
            {
                // int.MaxValue marks "no reference found", and in that case nothing is shifted.
                // 上部筋 uses the highest remaining bar of any type. 左腰筋 uses the highest 下部筋 and
                // falls back to the highest ring origin. 下部筋 uses the highest ring origin.
                double minY = int.MaxValue;
                switch (calcType)
                {
                    case BeamGangJinType.上部筋:   // 在非垂直加腋筋上都会加施工图的筋
                        minY = otherGangJin.Select(F => F.Offset.Y).DefaultIfEmpty(int.MaxValue).Max();
                        break;
                    case BeamGangJinType.左腰筋:  // 找下部筋最大值
                        minY = otherGangJin.Where(F => F.GetGangJinType() == BeamGangJinType.下部筋).Select(F => F.Offset.Y).DefaultIfEmpty(int.MaxValue).Max();
                        if (minY == int.MaxValue) minY = otherRingJin.Select(F => F.Origin.Y).DefaultIfEmpty(int.MaxValue).Max();
                        break;
                    case BeamGangJinType.下部筋:   // 箍筋脱出
                        minY = otherRingJin.Select(F => F.Origin.Y).DefaultIfEmpty(int.MaxValue).Max();
                        break;
                }

                if (minY != int.MaxValue)
                {
                    // Subtracting MoveY moves the reference element to -ZOffset. Example: ZOffset
                    // 1000 and minY -900 give MoveY 100, and a bar at -900 moves to -1000. Shifts
                    // of 5 or less are ignored.
                    double MoveY = BeamRebarPlanner.ZOffset + minY;
                    if (Math.Abs(MoveY) > 5)
                    {
                        // For 上部筋 the remaining 左腰筋 and 下部筋 bars move; for 左腰筋 only the 下部筋 bars
                        // move; for 下部筋 no bar moves. In every case all remaining rings move.
                        otherGangJin.ForEach(F =>
                        {
                            if (calcType == BeamGangJinType.上部筋)
                            {
                                BeamGangJinType type = F.GetGangJinType();
                                if (type == BeamGangJinType.左腰筋 || type == BeamGangJinType.下部筋)
                                {
                                    F.Offset.Y -= MoveY;
                                }
                            }

                            if (calcType == BeamGangJinType.左腰筋)
                            {
                                BeamGangJinType type = F.GetGangJinType();
                                if (type == BeamGangJinType.下部筋)
                                {
                                    F.Offset.Y -= MoveY;
                                }
                            }
                        });

                        otherRingJin.ForEach(F => F.Origin.Y -= MoveY);
                    }
                }
            }

            curView.editor.AddEntities(AddEntityList);
            // The drawing is reloaded from the editor's whole entity list, which includes the kept
            // entities and the new ones.
            SkypeDraw.LoadEntityS(curView.editor.GetEntities());
            SkypeDraw.ShowAll();
        }

        /// <summary>
        /// 轴线看作一个完整的分区标志 GJ_S.区域标志添加分区轴线
        /// </summary>
        /// <param name="GangJinList">生成配筋构件列表</param>
        /// <param name="lineList">分段轴线列表</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void MakeAsixLine(List<Entity> GangJinList, List<ReferenceLine> lineList)
        {
            List<ChangGangJinView> gJgjList = (from F in GangJinList
                where F is ChangGangJinView
                select (ChangGangJinView)F).ToList();
            // The top and bottom bar offsets bound every partition line: each line starts 500
            // above the highest bar and ends two spacings below the lowest.
            double maxValue = gJgjList.Max(F => F.Offset.Y);
            double minValue = gJgjList.Min(F => F.Offset.Y);
            // Bar clearances use half a spacing; with spacing 300, each jog runs 150 above the bar
            // it passes.
            double minOffset = GeometryHelpers.Setup.QT_CeShiJianJun * 0.5;

            foreach (ReferenceLine reference in lineList)
            {
                // 左右搭接长度
                int[] XZD = GeometryHelpers.Setup.GetHouJiaoDai(reference.FangXiang);
                // The line starts at the outer end of the lap zone. With XLen 6000 and XZD [-500,
                // 300], FangXiang true gives Xfirst 5500 and false gives 6300.
                int Xfirst = reference.FangXiang ? Math.Min(reference.XLen + XZD[0], reference.XLen + XZD[1]) : Math.Max(reference.XLen + XZD[0], reference.XLen + XZD[1]);
                List<Point2d> list = new List<Point2d> { new Point2d(Xfirst, maxValue + 500) };
                int oldX = Xfirst;
                double UpY = maxValue;
                List<ChangGangJinView> gangJinList = new List<ChangGangJinView>();
                // iii is the wider lap length, signed by direction; with the example above it is
                // 500 for FangXiang true and -500 for false.
                int iii = Math.Max(Math.Abs(XZD[0]), Math.Abs(XZD[1])) * (reference.FangXiang ? 1 : -1);

                // Walks down through the bars, adding jogs around each one. Every pass adds a bar
                // to gangJinList, which excludes it from later searches, so the loop ends after at
                // most as many passes as there are bars.
                while (true)
                {
                    int minX = Math.Min(reference.XLen, oldX);
                    int maxX = Math.Max(reference.XLen, oldX);
                    // A candidate is not above UpY, has not been visited yet, and overlaps the x
                    // range between XLen and the current x; candidates are taken from the top
                    // down.
                    List<ChangGangJinView> findList = (from F in gJgjList
                        where
                            !(F.Offset.Y > UpY)
                            && gangJinList.IndexOf(F) <= -1
                            && Math.Max(F.StartPoint.X, minX) <= Math.Min(F.EndPoint.X, maxX)

                        orderby F.Offset.Y descending
                        select F).ToList();
                    // With no bar left, the line returns to Xfirst half a spacing below the lowest
                    // bar if it had moved, then drops to its end point.
                    if (findList.Count == 0)
                    {
                        // 最后终点需要修改
                        if (Xfirst != oldX)
                        {
                            list.Add(new Point2d(oldX, minValue - minOffset));
                            list.Add(new Point2d(Xfirst, minValue - minOffset));
                        }

                        // 延长一个箍筋的高度
                        list.Add(new Point2d(Xfirst, minValue - GeometryHelpers.Setup.QT_CeShiJianJun * 2));
                        break;
                    }

                    // 有冲突，不能把线进行夹角处理 修改当前方向的线从绘制点Y坐标为 下一个筋的Y
                    ChangGangJinView FInfo = findList[0];
                    // UpY is lowered below this bar only when the next candidate lies more than 10
                    // lower; bars at nearly the same height stay eligible in the next pass.
                    gangJinList.Add(FInfo); // 加入冲突区域内

                    // 防止原点与X线夹角过小
                    if (findList.Count == 0 || findList.Count > 1 && Math.Abs(FInfo.Offset.Y - findList[1].Offset.Y) > 10)
                        UpY = FInfo.Offset.Y - minOffset;

                    if (reference.FangXiang)
                    {
                        // 梁不在构件位置的情况
                        if (FInfo.StartPoint.X > reference.XLen)
                        {
                            // The bar lies wholly past XLen on the inner side, so the line steps
                            // across just short of its start, allowing for line width plus 10,
                            // above the bar.
                            list.Add(new Point2d(oldX, FInfo.Offset.Y + minOffset));
                            oldX = FInfo.StartPoint.X - FInfo.LineWidth - 10;
                            list.Add(new Point2d(oldX, FInfo.Offset.Y + minOffset));
                            continue;
                        }

                        // A bar that ends before the current x does not cross the line; it is only
                        // marked as visited.
                        if (FInfo.EndPoint.X < oldX)
                        {
                            continue;
                        }
                    }
                    else if (!reference.FangXiang)
                    {
                        if (FInfo.EndPoint.X < reference.XLen)
                        {
                            // This mirrors the case above for the other direction: the line steps
                            // to just past the bar's end.
                            list.Add(new Point2d(oldX, FInfo.Offset.Y + minOffset));
                            oldX = FInfo.EndPoint.X + FInfo.LineWidth + 10;
                            list.Add(new Point2d(oldX, FInfo.Offset.Y + minOffset));
                            continue;
                        }

                        if (FInfo.StartPoint.X > oldX)
                        {
                            continue;
                        }
                    }

                    // 冲突
                    int newMaxX = Math.Max(oldX + iii, reference.XLen) + 100;
                    // The break search spans from XLen to the current x shifted by iii, widened by
                    // 100 on each side.
                    int newMinX = Math.Min(oldX + iii, reference.XLen) - 100;
                    int findX = FInfo.FindBreakX(reference.FangXiang, newMaxX, newMinX);
                    // When the break point is within 5 of the current x, no jog is added.
                    if (Math.Abs(oldX - findX) < 5)
                    {
                        continue;
                    }

                    list.Add(new Point2d(oldX, FInfo.Offset.Y + minOffset));
                    oldX = findX;
                    list.Add(new Point2d(oldX, FInfo.Offset.Y + minOffset));
                }

                // Each segment line yields one PartitionLine, appended to the list the bars were
                // read from; gJgjList was taken beforehand, so the new lines are never searched.
                GangJinList.Add(new PartitionLine(list));
            }
        }

        /// <summary>
        /// 生成坐标轴的方式：从下往上，水平方向距梁构件最近
        /// </summary>
        /// <param name="GangJinList">生成配筋构件列表</param>
        /// <param name="lineList">梁配筋构件列表</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void MakeAxisLineByLayer(List<Entity> GangJinList, List<ReferenceLine> lineList)
        {
            List<ChangGangJinView> gJgjList = (from F in GangJinList
                where F is ChangGangJinView
                select (ChangGangJinView)F).ToList();
            // The vertical extent is the same as in MakeAsixLine: 500 above the top bar and two
            // spacings below the bottom bar.
            double maxValue = gJgjList.Max(F => F.Offset.Y) + 500;
            double minValue = gJgjList.Min(F => F.Offset.Y) - GeometryHelpers.Setup.QT_CeShiJianJun * 2;

            foreach (ReferenceLine reference in lineList)
            {
                // 左右搭接长度
                int[] XZD = GeometryHelpers.Setup.GetHouJiaoDai(reference.FangXiang);
                // 找出当前区间的 配筋构件
                List<ChangGangJinView> findList = (from F in gJgjList
                    where F.StartPoint.X < reference.XLen && F.EndPoint.X > reference.XLen
                    orderby F.Offset.Y descending
                    select F).ToList();
                // Only bars that strictly cross XLen are considered, and a line with none is
                // skipped and gets no PartitionLine.
                if (findList.Count == 0)        // 目标中没有在梁的 轴线附近的配筋线
                    continue;

                int Xfirst = reference.FangXiang ? Math.Min(reference.XLen + XZD[0], reference.XLen + XZD[1]) : Math.Max(reference.XLen + XZD[0], reference.XLen + XZD[1]);
                // 起始
                List<Point2d> list = new List<Point2d> { new Point2d(Xfirst, maxValue), new Point2d(Xfirst, minValue) };

                int iii = Math.Max(Math.Abs(XZD[0]), Math.Abs(XZD[1])) * (reference.FangXiang ? 1 : -1);
                // The polyline starts with its top and bottom points at Xfirst; every later point
                // is inserted before the last one, so the bottom point always stays at the end.
                int oldX = reference.XLen;

                // 区间内每一个线，挨着创建分区线
                int newMaxX = Math.Max(oldX + iii, reference.XLen) + 100;
                // oldX still equals XLen here, so the search range is fixed for all bars: with
                // XLen 6000 and iii 500 it is 5900 to 6600.
                int newMinX = Math.Min(oldX + iii, reference.XLen) - 100;
                for (int I = 0; I < findList.Count; ++I)
                {
                    var thisInfo = findList[I];
                    int findX = thisInfo.FindBreakX(reference.FangXiang, newMaxX, newMinX); // 修改X
                    // 添加改变偏移量
                    int startX = thisInfo.StartPoint.X, endX = thisInfo.EndPoint.X;
                    // 梁靠左边支座
                    if (reference.FangXiang && startX > reference.XLen)
                        findX = (reference.XLen + (startX - reference.XLen) / 2);
                    else if (!reference.FangXiang && endX < reference.XLen)
                        findX = (reference.XLen + (endX - reference.XLen) / 2);

                    // A break point that moves more than 5 from the current x gets its own
                    // vertical run, from Y1 down to half a spacing below this bar. The first bar's
                    // run starts 300 above it; later runs start half a spacing below the previous
                    // bar.
                    if (Math.Abs(findX - oldX) > 5)          // X 有明显的变化 则插入一个Y段线 并假设一个Y段线
                    {

                        double Y1 = I == 0 ? thisInfo.Offset.Y + 300 : findList[I - 1].Offset.Y - GeometryHelpers.Setup.QT_CeShiJianJun * 0.5;
                        double Y2 = thisInfo.Offset.Y - GeometryHelpers.Setup.QT_CeShiJianJun * 0.5;

                        // 寻找是否有冲突的内容
                        var FindData = (from F in gJgjList where !F.Equals(thisInfo) && F.Offset.Y < Y1 && F.Offset.Y > Y2 && F.StartPoint.X < findX && F.EndPoint.X > findX select F).ToList();
                        // Other bars lying in that height band and crossing findX are passed on
                        // their nearer end, 5 units outside it; Y1 then ends half a spacing below
                        // the last of them.
                        int newX = findX; // 冲突时新的X坐标值

                        for (int ss = 0; ss < FindData.Count; ss++)
                        {
                            var dataInfo = FindData[ss];
                            newX = dataInfo.StartPoint.X - 5;
                            if (dataInfo.EndPoint.X - findX < findX - dataInfo.StartPoint.X) newX = dataInfo.EndPoint.X + 5;
                            if (ss == 0)
                            {
                                Y1 = dataInfo.Offset.Y + GeometryHelpers.Setup.QT_CeShiJianJun * 0.5;
                                list.Insert(list.Count - 1, new Point2d(newX, Y1));
                            }

                            Y1 = dataInfo.Offset.Y - GeometryHelpers.Setup.QT_CeShiJianJun * 0.5;
                            list.Insert(list.Count - 1, new Point2d(newX, Y1));
                        }

                        // The vertical run at findX is added, and findX becomes the current x for
                        // the next bar.
                        Point2d temp = new Point2d(findX, Y1);
                        list.Insert(list.Count - 1, temp);
                        temp = new Point2d(findX, Y2);
                        list.Insert(list.Count - 1, temp);
                        oldX = findX;
                    }
                    else
                    {
                        // 求得Y值
                        double newY;
                        // When x does not change, a single point is placed half a spacing above
                        // the next bar, or half a spacing below the last bar; after the first bar
                        // it replaces the previous such point instead of adding another.
                        if (I == findList.Count - 1)
                            newY = thisInfo.Offset.Y - GeometryHelpers.Setup.QT_CeShiJianJun * 0.5;
                        else
                            newY = findList[I + 1].Offset.Y + GeometryHelpers.Setup.QT_CeShiJianJun * 0.5;

                        Point2d temp = new Point2d(findX, newY);
                        if (I > 0) // 更改最后一条边的数据
                        {
                            list[list.Count - 2] = temp;
                        }
                        else
                            list.Insert(list.Count - 1, temp);
                    }

                    // After the last bar, if the line is away from XLen, a point at Xfirst half a
                    // spacing below that bar brings it back before the bottom point.
                    if (I == findList.Count - 1 && Math.Abs(findX - reference.XLen) > 5)
                    {
                        double Y1 = findList[I].Offset.Y - GeometryHelpers.Setup.QT_CeShiJianJun * 0.5;
                        Point2d temp = new Point2d(Xfirst, Y1);
                        list.Insert(list.Count - 1, temp);
                    }
                }

                // One PartitionLine per segment line that has crossing bars is appended to
                // GangJinList.
                GangJinList.Add(new PartitionLine(list));
            }
        }
    }
}
