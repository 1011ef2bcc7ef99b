/*
 * Interactive drafting commands for beam reinforcement drawings: the commands take a Snow.Editor,
 * prompt in a loop for entities, points or typed text, and edit rebar, ridge, pillar and ring
 * entities until a prompt ends the loop. Most loop passes become one undo step: the changed
 * entities are wrapped in StartRecord, RevokeModify records and EndRecord or FinishRecord. Several
 * commands split into a GangJinFuShi path and a ChangGangJinView path on
 * BeamRebarArranger.IsReady; whichever comes first loops until it returns, so only one of them
 * runs per call. Anchorage, lap and hook lengths come from GeometryHelpers.Setup, and typed values
 * are stored there, saved and shown again in later prompts. The static fields JointMode,
 * HookTextMode and ExpressionRegex carry state from one call to the next.
 */
namespace BeamRebarDrafting {
    using Grand;
    using UtilityBeam;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Text.RegularExpressions;
    using BeamSettings;
    using BeamRebarDrawing;
    using BeamRebarLayout;
    using ReferenceJigs;
    using PartitionJigs;
    using Drafting.Displacement;
    using Drafting.Polyline;
    using EntityLayout;

    /// <summary>
    /// Holds the commands as static methods. Between calls they keep no state of their own beyond
    /// the three mutable static fields and what they write into GeometryHelpers.Setup.
    /// </summary>
    internal static class BeamRebarCommands {
        /// <summary>
        /// Read once at the start of DragRebarEnds and remapped there: 0 becomes 6, 7 stays 7, and
        /// any other value drops by one. So the default 6 acts as joint kind 5.
        /// </summary>
        internal static int JointMode = 6;

        /// <summary>
        /// Matches a run of digits right after MarkedText.Exp plus one whitespace character,
        /// anywhere in the text. The lookbehind keeps the prefix out of Match.Value, and
        /// Regex.Replace with this pattern removes only the digits. MarkedText.Exp is spliced in as
        /// pattern text, so any regex characters in it act as pattern syntax.
        /// </summary>
        internal static readonly string ExpressionPattern = "(?<=" + MarkedText.Exp + @"\s)\d+";

        /// <summary>
        /// Same as ExpressionPattern, but anchored to the start of the input with the digits in
        /// group 1. TrimRebarEnds uses it to read a leading Exp-prefixed number.
        /// </summary>
        internal static readonly string ValuePattern = "(?<=^" + MarkedText.Exp + @"\s)(\d+)";
        /// <summary>
        /// Built lazily from ExpressionPattern by whichever of SetRebarLengthText or
        /// SetGangJinLengthText runs first, then reused.
        /// </summary>
        internal static Regex ExpressionRegex = null;
        /// <summary>
        /// -1 makes ApplyHookNoteText and ApplyHookNoteTextToBeams return at once. Values up to 8
        /// make them build formula text. Larger values write a label: the switch names 9 to 15, and
        /// any other keeps the first default.
        /// </summary>
        internal static int HookTextMode = -1;

        /// <summary>
        /// Closes an undo record with EndRecord. C# prefers an instance method over an extension of
        /// the same name, so editor.FinishRecord() reaches this only if Snow.Editor has no
        /// FinishRecord of its own.
        /// </summary>
        internal static void FinishRecord(this Snow.Editor editor) {
            editor.EndRecord();
        }

        /// <summary>
        /// Adds joints to picked bars at the picked X, or removes them in mode 7. With IsReady it
        /// works on ChangGangJinView, and each of its loops leaves only by return, so the
        /// GangJinFuShi loops below are never reached. Without IsReady it goes straight to those
        /// loops.
        /// </summary>
        internal static void DragRebarEnds(Snow.Editor editor) {
            // A focused view is required; its BeamType feeds GetJointLength.
            UtilityViewBase view = BeamDrawing2.FindFocus(editor);
            if (view == null) {
                editor.MsgBox("暂无布置说明");
                return;
            }
            // Example: JointMode 3 gives jointMode 2, which is later cast to BeamJieTouEnum.
            // JointMode 0 gives 6, which lets GetJointTypeByPosition choose per bar. 7 switches to
            // the removal loops.
            int jointMode = JointMode;
            if (jointMode == 0) jointMode = 6;
            else if (jointMode != 7) jointMode--;
            // Reset on every pick. A pick whose joint resolves to 无 is skipped before any record
            // opens.
            BeamJieTouEnum joint = BeamJieTouEnum.无;
            BeamType beamType = view.BeamType;
            if (BeamRebarArranger.IsReady) {
                // Mode 7 removes the connection point found at the picked X instead of adding a
                // joint. A miss (-1) just asks again.
                if (jointMode == 7) {
                    while (true) {
                        var selection = editor.SelectEntity("选择梁筋["
                            , F => (F is ChangGangJinView));
                        // Any status other than OK ends the command.
                        if (selection.Status != Snow.PromptStatus.OK) return;
                        ChangGangJinView rebar = (ChangGangJinView)selection.Value;
                        int connIndex = rebar.FindConnIndexAt(selection.Point.X);
                        if (connIndex == -1) continue;
                        // Each removal is its own undo step; the bar is recorded before
                        // RemoveConnPoint changes it.
                        editor.StartRecord();
                        editor.AddRecord(new Snow.RevokeModify(rebar));
                        rebar.RemoveConnPoint(connIndex);
                        editor.EndRecord();
                    }
                }
                while (true) {
                    var selection = editor.SelectEntity("选择梁筋["
                        , F => (F is ChangGangJinView));
                    if (selection.Status != Snow.PromptStatus.OK) return;
                    ChangGangJinView rebar = (ChangGangJinView)selection.Value;
                    // Bars of unknown type are skipped, since no joint kind can be chosen for
                    // them.
                    if (rebar.GetRebarType() == BeamGangJinType.未知) continue;
                    int specIndex = -1;
                    // specIndex comes back by ref and is passed to AddJoint together with the
                    // spec it belongs to.
                    JB_ZJ spec = rebar.GetSpecAt(GeometryHelpers.RoundToTenth(selection.Point.X), ref specIndex);

                    // In mode 6 the joint kind comes from the bar type and the ZJ value of the
                    // spec under the pick. Any other mode casts jointMode straight to
                    // BeamJieTouEnum.
                    if (jointMode == 6) joint = GeometryHelpers.Setup.GetJointTypeByPosition(rebar.GetRebarType(), spec.ZJ.ToInt32());
                    else joint = (BeamJieTouEnum)jointMode;

                    if (joint == BeamJieTouEnum.无) continue;
                    int angle = 0;
                    // 计算角度
                    bool isWaist = rebar.GetRebarType() == BeamGangJinType.左腰筋;
                    // Only the 左腰筋 type sets the waist flag, and layer tier 1 sets the twist flag
                    // passed to GetJointLength.
                    bool isTwist = rebar.layerKey.Tier == 1;
                    // The value called angle is what GetJointLength returns for this joint kind,
                    // beam type, the two flags and the spec. It is handed to AddJoint together
                    // with the spec and its index.
                    angle = GeometryHelpers.Setup.GetJointLength(joint, beamType, isWaist, isTwist, spec);

                    // The bar's RevokeModify goes in before AddJoint, so the joint and any ring
                    // changes below are undone as one step.
                    editor.StartRecord();
                    Snow.RevokeModify revokeModify = new Snow.RevokeModify(rebar);
                    editor.AddRecord(revokeModify);
                    // A null result skips the ring step. An array result is the range handed to
                    // HitTestRange on each ring after its second entry is replaced.
                    int[] res = rebar.AddJoint(joint, spec, angle, specIndex
                        , selection.Point);
                    //修改箍筋间距
                    if (res != null) {
                        // Nothing is done to rings when none are found in the drawing.
                        List<RingJinView> existinglist = BeamDrawing2.CollectRingJins(editor);
                        if (existinglist != null && existinglist.Count > 0) {
                            // Slot 1 is overwritten with Setup.RebarSpacing. This is the same
                            // layout EditRingSpacing builds: start offset, spacing, length.
                            res[1] = GeometryHelpers.Setup.RebarSpacing;
                            foreach (var r in existinglist) {
                                // The RevokeModify is built before HitTestRange is called and
                                // added only when that call returns true, so rings outside the
                                // range add nothing to the record.
                                Snow.RevokeModify revokeModify2 = new Snow.RevokeModify(r);
                                if (r.HitTestRange(res)) editor.AddRecord(revokeModify2);
                            }
                        }
                    }
                    editor.FinishRecord();
                }
            }
            // Reached only without IsReady. These GangJinFuShi loops mirror the two above: mode 7
            // removes a connector at the picked X, and other modes insert one.
            if (jointMode == 7) {
                while (true) {
                    var selection = editor.SelectEntity("选择腰筋["
                        , F => (F is GangJinFuShi));
                    if (selection.Status != Snow.PromptStatus.OK) return;
                    GangJinFuShi fuShi = (GangJinFuShi)selection.Value;
                    // FindConnectorIndex gives -1 when no connector is at the picked X; the pick
                    // is then ignored.
                    int connIndex = fuShi.FindConnectorIndex(selection.Point.X);
                    if (connIndex == -1) continue;
                    editor.StartRecord();
                    editor.AddRecord(new Snow.RevokeModify(fuShi));
                    fuShi.RemoveConnector(connIndex);
                    editor.EndRecord();
                }
            }
            while (true) {
                var selection = editor.SelectEntity("选择腰筋["
                    , F => (F is GangJinFuShi));
                if (selection.Status != Snow.PromptStatus.OK) return;
                GangJinFuShi fuShi = (GangJinFuShi)selection.Value;
                // Kinds reported as 未知 are skipped.
                if (fuShi.GetRebarKind() == BeamGangJinType.未知) continue;
                int specIndex = -1;
                // The spec at the rounded pick X and its index come back together; the index is
                // passed on to InsertConnector.
                JB_ZJ spec = fuShi.GetSpecAtPosition(GeometryHelpers.RoundToTenth(selection.Point.X), ref specIndex);

                if (jointMode == 6) joint = GeometryHelpers.Setup.GetJointTypeByPosition(fuShi.GetRebarKind(), spec.ZJ.ToInt32());
                else joint = (BeamJieTouEnum)jointMode;

                if (joint == BeamJieTouEnum.无) continue;
                int angle = 0;
                // 计算角度
                angle = GeometryHelpers.Setup.GetJointLength(joint, beamType, false, false, spec);

                // The connector goes in at the picked point with the spec, its index and the
                // length from GetJointLength.
                fuShi.InsertConnector(joint, spec, angle, specIndex
                    , selection.Point);
            }
        }
        /// <summary>
        /// Splits a picked bar at the spans of the ridges it crosses. Every ridge is offered one
        /// shared list through AddSpanRange with the bar's X range, and nothing changes when the
        /// list stays empty.
        /// </summary>
        internal static void SplitRebarAlongRidges(Snow.Editor editor) {
            UtilityViewBase view = BeamDrawing2.FindFocus(editor);
            if (view == null) {
                editor.MsgBox("暂无布置说明");
                return;
            }
            // At least one ridge is required, since the ridges are the only source of split
            // ranges.
            List<RidgeView> ridgeViews = BeamDrawing2.CollectRidges(editor);  //当前所有的梁
            if (ridgeViews.Count == 0) {
                editor.MsgBox("当前图中无梁,无法布置通长筋");
                return;
            }
            if (!BeamRebarArranger.IsReady) {
                editor.ClearSeleEntityS();
                while (true) {
                    // The prompt also shows the last text stored in Main_DiJinBuShenRu, when one
                    // exists.
                    var selection = editor.SelectEntity("选择腰筋代表筋"
                    + (GeometryHelpers.Setup.Main_DiJinBuShenRu == null ? "" : "\n(上次选择:" + GeometryHelpers.Setup.Main_DiJinBuShenRu + ")")
                    , F => (F is GangJinFuShi));
                    // Cancel or None ends the command.
                    if (selection.Status == Snow.PromptStatus.Cancel || selection.Status == Snow.PromptStatus.None) return;
                    // Non-empty typed text is stored uppercased, saved at once and the prompt
                    // repeats. Empty typed text falls through to the pick handling.
                    if (selection.Status == Snow.PromptStatus.StringResult
                        && selection.StringResult != "") {
                        GeometryHelpers.Setup.Main_DiJinBuShenRu = selection.StringResult.ToUpper();
                        GeometryHelpers.Setup.Save();
                        continue;
                    }
                    Snow.Entity entity = selection.Value;
                    GangJinFuShi representative = (GangJinFuShi)entity;
                    List<Tuple<int, int, int, bool, bool>> wanggou_Params = new List<Tuple<int, int, int, bool, bool>>();
                    // The bar's X range runs from its first to its last point.
                    int checkSX = representative.points[0].X, checkEX = representative.points.Last().X;
                    foreach (RidgeView rv in ridgeViews) {
                        // Every ridge receives the same list, so a bar crossing several ridges can
                        // gather ranges from each of them.
                        rv.AddSpanRange(wanggou_Params, checkSX, checkEX);
                    }
                    // One undo step per split: the picked bar is recorded, SplitRebar edits it,
                    // and any pieces it returns are added to the drawing.
                    if (wanggou_Params.Count != 0) {
                        editor.StartRecord();
                        Snow.RevokeModify revokeModify = new Snow.RevokeModify(entity);
                        editor.AddRecord(revokeModify);
                        // SplitRebar receives the focused view's BeamType and the collected
                        // ranges; a null result adds nothing.
                        var els = representative.SplitRebar(view.BeamType, wanggou_Params);
                        if (els != null) editor.AddEntitys(els);
                        editor.EndRecord();
                    }
                    // The selection is cleared after every pass, whether or not the bar was split.
                    editor.ClearSeleEntityS();
                }
            }
            else {
                // With IsReady any BaseGangJinView of known category is handled. Here the picked
                // entity is removed from the drawing before BuShenRu's pieces are added, so the
                // pieces replace it.
                editor.ClearSeleEntityS();
                while (true) {
                    var selection = editor.SelectEntity("选择基础构件(墙/梁)"
                    + (GeometryHelpers.Setup.Main_DiJinBuShenRu == null ? "" : "\n(上次选择:" + GeometryHelpers.Setup.Main_DiJinBuShenRu + ")")
                    , F => (F is BaseGangJinView));
                    if (selection.Status == Snow.PromptStatus.Cancel || selection.Status == Snow.PromptStatus.None) return;
                    if (selection.Status == Snow.PromptStatus.StringResult
                        && selection.StringResult != "") {
                        GeometryHelpers.Setup.Main_DiJinBuShenRu = selection.StringResult.ToUpper();
                        GeometryHelpers.Setup.Save();
                        continue;
                    }
                    Snow.Entity entity = selection.Value;
                    BaseGangJinView baseRebar = (BaseGangJinView)entity;
                    // Bars of unknown category are left as they are.
                    if (baseRebar.GetCategory() != BeamGangJinType.未知) {
                        List<Tuple<int, int, int, bool, bool>> wanggou_Params = new List<Tuple<int, int, int, bool, bool>>();
                        // StartPoint and EndPoint X play the role the first and last points play
                        // in the other path.
                        int checkSX = baseRebar.StartPoint.X, checkEX = baseRebar.EndPoint.X;
                        foreach (RidgeView rv in ridgeViews) {
                            rv.AddSpanRange(wanggou_Params, checkSX, checkEX);
                        }
                        if (wanggou_Params.Count != 0) {
                            editor.StartRecord();
                            Snow.RevokeModify revokeModify = new Snow.RevokeModify(baseRebar);
                            editor.AddRecord(revokeModify);
                            editor.Remove(entity);
                            var els = baseRebar.BuShenRu(view.BeamType, wanggou_Params);
                            if (els != null) editor.AddEntitys(els);
                            editor.FinishRecord();
                        }
                    }
                    editor.ClearSeleEntityS();
                }
            }
        }
        /// <summary>
        /// Copies the picked entity in a way chosen by its kind, then asks for another source. The
        /// reference line and partition line cases leave the whole command when placement ends. The
        /// ridge and pillar text cases return to the source prompt.
        /// </summary>
        internal static void CopyEntityWithJig(Snow.Editor editor) {
            editor.ClearSeleEntityS();
            while (true) {
                // Picks are limited to bars, ridges, pillars, reference lines and partition lines.
                var selection = editor.SelectEntity("选择编辑对象"
                    , F => (F is BaseGangJinView || F is RidgeView || F is PillarView || F is ReferenceLine || F is PartitionLine));
                if (selection.Status != Snow.PromptStatus.OK) return;
                Snow.Entity entity = selection.Value;
                // One record spans all placements, so every copy made in this run is undone
                // together. Each pass builds a fresh jig over a new copy of the source line.
                if (entity is ReferenceLine) {
                    editor.StartRecord();
                    while (true) {
                        ReferenceLineJig lineJig = new ReferenceLineJig(entity.Copy());
                        var point = editor.GetPoint("束筋间距点", lineJig);
                        // Any status other than OK closes the record and ends the whole command,
                        // not just this placement loop.
                        if (point.Status != Snow.PromptStatus.OK) {
                            editor.FinishRecord();
                            return;
                        }
                        // The jig's Line is what gets added; the source line stays as it was.
                        editor.AddEntity(lineJig.Line, true);
                    }
                }
                if (entity is PartitionLine) {
                    editor.StartRecord();
                    while (true) {
                        // The jig gets the original pick point. CreateTranslatedCopy builds the
                        // added line from the chosen point.
                        PartitionLineJig partitionJig = new PartitionLineJig(entity.Copy(), selection.Point, true);
                        var point = editor.GetPoint("箍筋分配线点", partitionJig);
                        if (point.Status != Snow.PromptStatus.OK) {
                            editor.FinishRecord();
                            return;
                        }
                        editor.AddEntity(partitionJig.CreateTranslatedCopy(point.Value), true);
                    }
                }
                if (entity is BaseGangJinView) {
                    // Only ChangGangJinView bars are copied here; other BaseGangJinView kinds pass
                    // with no change. A single placement is made.
                    if (entity is ChangGangJinView) {
                        // The jig works on CloneWithCleanup of a copy, so the picked bar itself is
                        // never handed to the jig.
                        DisplacedViewJig viewJig = new DisplacedViewJig(((ChangGangJinView)entity.Copy()).CloneWithCleanup()
                            , selection.Point);
                        var od = editor.GetPoint("长钢筋箍筋间距点", viewJig);
                        // A non-OK status here ends the command before any record opens.
                        if (od.Status != Snow.PromptStatus.OK) return;
                        editor.StartRecord();
                        // BuildDisplacedView turns the chosen point into the displaced copy that
                        // is added.
                        editor.AddEntity(viewJig.BuildDisplacedView(od.Value), true);
                        editor.FinishRecord();
                    }
                }
                else {
                    if (entity is RidgeView) {
                        Point3d pickPoint = selection.Point;
                        RidgeView sourceRidge = (RidgeView)entity;
                        // A null from GetSpanTextAt ends the command. Otherwise item 0 is read as
                        // the label string, with 梁 used when it is empty.
                        object[] spanText = sourceRidge.GetSpanTextAt(pickPoint);
                        if (spanText == null) return;
                        string label = String.IsNullOrEmpty((string)spanText[0]) ? "梁" : (string)spanText[0];
                        // One record covers every target. Each target is recorded before
                        // SetSpanText, and Draw and Commit show each change at once. A non-OK pick
                        // closes the record and returns to the source prompt.
                        editor.StartRecord();
                        while (true) {
                            var target = editor.SelectEntity("选择与原构件集中标注相同的构件:" + label
                                , F => (F is RidgeView));
                            if (target.Status != Snow.PromptStatus.OK) {
                                editor.FinishRecord();
                                break;
                            }
                            RidgeView ridgeView = (RidgeView)target.Value;
                            editor.AddRecord(new Snow.RevokeModify(ridgeView));
                            Point3d targetPoint = target.Point;
                            // Example: picking the source ridge again gives Z 1, and any other
                            // ridge gives Z 0; SetSpanText receives this through the point.
                            targetPoint.Z = ridgeView.Equals(entity) ? 1 : 0;//Z不为零连接
                            ridgeView.SetSpanText(spanText, targetPoint);
                            editor.Draw();
                            editor.Commit();
                        }
                    }
                    // Same flow as for ridges, using GetTextAt and SetTextAt on pillars and 柱 as
                    // the fallback label.
                    if (entity is PillarView) {
                        //编辑当前柱子
                        Point3d pickPoint = selection.Point;
                        PillarView sourcePillar = (PillarView)entity;
                        object[] spanText = sourcePillar.GetTextAt(pickPoint);
                        if (spanText == null) return;
                        string label = String.IsNullOrEmpty((string)spanText[0]) ? "柱" : (string)spanText[0];
                        editor.StartRecord();
                        while (true) {
                            var target = editor.SelectEntity("选择与原构件集中标注相同的构件:" + label
                                , F => (F is PillarView));
                            if (target.Status != Snow.PromptStatus.OK) {
                                editor.FinishRecord();
                                break;
                            }
                            PillarView pillarView = (PillarView)target.Value;
                            editor.AddRecord(new Snow.RevokeModify(pillarView));
                            Point3d targetPoint = target.Point;
                            targetPoint.Z = pillarView.Equals(entity) ? 1 : 0;//Z不为零连接
                            pillarView.SetTextAt(spanText, targetPoint);
                            editor.Draw();
                            editor.Commit();
                        }
                    }
                }
                // After any case that does not end the command, the selection is cleared and the
                // view redrawn before the next source prompt.
                editor.ClearSeleEntityS();
                editor.Draw();
                editor.Commit();
            }
        }

        /// <summary>
        /// Cuts a picked bar at a support into two pieces: the original keeps the part before the
        /// cut and a copy keeps the part after it. The cut is at a pillar when the pick lies in
        /// one, otherwise at the ridge under the pick. For 上部筋 on a ridge held by pillars at both
        /// ends, the cut can move to the third points of the span.
        /// </summary>
        internal static void AdjustRebarOnSupports(Snow.Editor editor) {
            UtilityViewBase view = BeamDrawing2.FindFocus(editor);
            if (view == null) {
                editor.MsgBox("暂无布置说明");
                return;
            }
            List<RidgeView> ridgeViews = BeamDrawing2.CollectRidges(editor);  //当前所有的梁
            List<PillarView> pillarViews = BeamDrawing2.CollectPillars(editor);    //柱
            BeamType beamType = view.BeamType;
            // A local toggle that is set by typing text containing qb. No input turns it off again
            // during this run. It changes the prompt and adds a middle piece at third-point cuts.
            bool garvoriaAllCopy = false;
            if (!BeamRebarArranger.IsReady) {
                while (true) {
                    editor.ClearSeleEntityS();
                    // Typed text is only searched for qb. Pick handling runs for statuses other
                    // than Cancel, None and StringResult.
                    var selection = !garvoriaAllCopy ? editor.SelectEntity("选择上下铰筋”上”位置"
                        , F => (F is GangJinFuShi)) : editor.SelectEntity("选择梁:"
                        , F => (F is GangJinFuShi));
                    // Cancel or None ends the command.
                    if (selection.Status == Snow.PromptStatus.Cancel || selection.Status == Snow.PromptStatus.None) return;
                    if (selection.Status == Snow.PromptStatus.StringResult) {
                        Regex sRegex = new Regex(
                            @"qb");
                        var newText = Regex.Match(selection.StringResult, sRegex.ToString());
                        if (newText.Success) {
                            garvoriaAllCopy = newText.Value == "qb";
                        }
                        continue;
                    }
                    Point3d point1 = selection.Point;
                    PillarView pillar = null;   //围梁所在的柱
                    RidgeView ridge = null; // 围梁所在的梁
                    // Pillars are checked first. A ridge is looked up only when no pillar contains
                    // the pick, and a pick over neither is ignored.
                    foreach (PillarView p in pillarViews) {
                        if (p.IsWithinSpan(point1)) {
                            pillar = p;
                            break;
                        }
                    }
                    if (pillar == null) {
                        foreach (RidgeView v in ridgeViews) {
                            if (v.ContainsPoint(point1)) {
                                ridge = v;
                                break;
                            }
                        }
                    }
                    if (ridge == null && pillar == null) {
                        continue;
                    }
                    // The record holds the picked piece's prior state; the copy added later goes
                    // into the same record.
                    GangJinFuShi fuGangJin = (GangJinFuShi)selection.Value;
                    // The type is read from the piece's View. Only 上部筋 on a ridge can use
                    // third-point cuts.
                    BeamGangJinType type = fuGangJin.View.GetRebarType();
                    editor.StartRecord();
                    Snow.RevokeModify revokeModify = new Snow.RevokeModify(selection.Value);
                    editor.AddRecord(revokeModify);

                    // The copy shares the original's View and takes the other of the two colors,
                    // so the pieces are shown in different colors.
                    GangJinFuShi fushi = (GangJinFuShi)fuGangJin.Copy();
                    fushi.View = fuGangJin.View;
                    fushi.Color = fuGangJin.Color == VerClass.GangJin_Color ? VerClass.OrangeLine : VerClass.GangJin_Color;

                    if (pillar != null) {
                        // Example with pillar range [1000,1600]: an original starting at 500 (more
                        // than 50 before 1000) is cut at 1000 and then given TrimTailInPlace with
                        // minus the Lae length. An original starting at 980 is removed instead.
                        int[] start_End = pillar.GetSpanRange();
                        if (fuGangJin.points[0].X < start_End[0] - 50) {
                            fuGangJin.TrimTo(start_End[0], false);
                            // The Lae length uses GarvoriaFrom.CurrentView's BeamType and the
                            // piece's base spec, not the local beamType.
                            int len = GeometryHelpers.Setup.GetLae(GarvoriaFrom.CurrentView.BeamType
                                , fuGangJin.GetBaseSpec(), false, true, false);
                            GangJinPoint.TrimTailInPlace(ref fuGangJin.points, -len);
                        } else editor.Remove(fuGangJin);
                        // The copy is kept only when it runs more than 50 past the pillar's end.
                        // It is then cut at that end, given minus the Lae length at its head, and
                        // its first connector's Span is raised by the same length.
                        if (fushi.points.Last().X > start_End[1] + 50) {
                            fushi.TrimTo(start_End[1], true);
                            int len = GeometryHelpers.Setup.GetLae(GarvoriaFrom.CurrentView.BeamType
                                , fushi.GetSpecWithConnector(), false, true, false);
                            GangJinPoint.TrimHeadInPlace(ref fushi.points, -len);
                            if (fushi.Connectors != null && fushi.Connectors.Count > 0) {
                                // ConnPoint is a struct, as the ConnPoint? with HasValue below
                                // shows. So the element is read, changed and written back;
                                // changing cpn alone would not touch the list.
                                ConnPoint cpn = fushi.Connectors[0];
                                cpn.Span += (uint)len;
                                fushi.Connectors[0] = cpn;
                            }
                            editor.AddEntity(fushi, true);
                        }
                    }
                    else {  //梁
                        // The pick X after RoundToTenth serves as both cut points when no
                        // third-point rule applies.
                        int x = GeometryHelpers.RoundToTenth(point1.X);
                        // zhixing(BSX, BEX) trims the original at BSX when it starts more than 50
                        // before BSX, else removes it. It trims and adds the copy at BEX when the
                        // copy runs more than 50 past BEX. Example, original [0,8000] with
                        // zhixing(3000,3000): 3000 > 50 and 5000 > 50, so both pieces are kept.
                        Action<int, int> zhixing = delegate (int BSX, int BEX) {
                            if (BSX - fuGangJin.points[0].X > 50) fuGangJin.TrimTo(BSX, false);
                            else editor.Remove(fuGangJin);
                            if (fushi.points.Last().X - BEX > 50) {
                                fushi.TrimTo(BEX, true);
                                editor.AddEntity(fushi, true);
                            }
                        };
                        if (type == BeamGangJinType.上部筋) {
                            int[] wPoints = ridge.GetSpanRange();
                            int fushiSX = fuGangJin.points[0].X, fushiEX = fuGangJin.points.Last().X;
                            // wSX and wEX are the overlap of the ridge span with the piece.
                            int wSX = Math.Max(wPoints[0], fushiSX), wEX = Math.Min(wPoints[1], fushiEX);
                            // A third-point cut needs an overlap of at least a third of ILength
                            // plus one, an overlap reaching a ridge end within 1, and pillars at
                            // both ends. Example: span [1000,7000], ILength 6000, piece [0,4000]:
                            // the overlap [1000,4000] is 3000 ≥ 2001 and starts at the span start,
                            // so the cuts become 3000 and 5000.
                            if (wEX - wSX >= ridge.ridge.ILength / 3 + 1 &&   //需要超过1/3的净跨长度
                               (wSX <= wPoints[0] + 1 || wEX >= wPoints[1] - 1)
                               && ridge.ridge.LeftPillar != null && ridge.ridge.RightPillar != null) { //梁两侧必须有柱支撑
                                wSX = wPoints[0] + ridge.ridge.ILength / 3; //三等分点
                                wEX = wPoints[1] - ridge.ridge.ILength / 3;
                                // With qb on, a middle piece is added and the original turns
                                // OrangeLine. Otherwise the after-piece is set back to
                                // GangJin_Color.
                                if (garvoriaAllCopy) {
                                    // The middle piece is copied before zhixing trims the
                                    // original, so it still covers the stretch between the two
                                    // cuts.
                                    GangJinFuShi editorGangjin2 = (GangJinFuShi)fuGangJin.Copy();
                                    editorGangjin2.View = fuGangJin.View;
                                    if (editorGangjin2.points[0].X < wSX) editorGangjin2
                                        .TrimTo(wSX, true);
                                    if (editorGangjin2.points.Last().X > wEX) editorGangjin2
                                        .TrimTo(wEX, false);
                                    editor.AddEntity(editorGangjin2, true);

                                    fuGangJin.Color = VerClass.OrangeLine;
                                }
                                else { fushi.Color = VerClass.GangJin_Color; }
                                zhixing(wSX, wEX);
                            }
                            else zhixing(x, x);
                        }
                        else zhixing(x, x);
                    }
                    // The record is closed here even when zhixing removed the original.
                    editor.EndRecord();
                }//while
            }

            // Reached only with IsReady, since the loop above leaves only by return. The cutting
            // rules are the same for ChangGangJinView, but anchorage at pillars comes from CalcLae
            // and hooks at the cut ends are cleared.
            while (true) {
                editor.ClearSeleEntityS();
                var selection = !garvoriaAllCopy ? editor.SelectEntity("选择梁上桩上的腰筋:"
                    , F => (F is ChangGangJinView)) : editor.SelectEntity("选择梁:"
                    , F => (F is ChangGangJinView));
                if (selection.Status == Snow.PromptStatus.Cancel || selection.Status == Snow.PromptStatus.None) return;
                if (selection.Status == Snow.PromptStatus.StringResult) {
                    Regex sRegex = new Regex(
                        @"qb");
                    // As in the first loop, typed text can only turn qb on.
                    var newText = Regex.Match(selection.StringResult, sRegex.ToString());
                    if (newText.Success) {
                        garvoriaAllCopy = newText.Value == "qb";
                    }
                    continue;
                }
                ChangGangJinView gangJin = (ChangGangJinView)selection.Value;
                BeamGangJinType type = gangJin.GetRebarType();

                // 垂直加腋筋 or 未知 ends the whole command, not just this pick.
                if (type == BeamGangJinType.垂直加腋筋 || type ==
                    BeamGangJinType.未知) return;
                Point3d point1 = selection.Point;
                PillarView pillar = null;   //围梁所在的柱
                RidgeView ridge = null; // 围梁所在的梁
                foreach (PillarView p in pillarViews) {
                    if (p.IsWithinSpan(point1)) {
                        pillar = p;
                        break;
                    }
                }
                if (pillar == null) {
                    foreach (RidgeView v in ridgeViews) {
                        if (v.ContainsPoint(point1)) {
                            ridge = v;
                            break;
                        }
                    }
                }
                if (ridge == null && pillar == null) {
                    continue;
                }
                editor.StartRecord();
                Snow.RevokeModify revokeModify = new Snow.RevokeModify(selection.Value);
                editor.AddRecord(revokeModify);

                // The copy is made before any trimming, so it still spans the whole original bar.
                ChangGangJinView fushi = (ChangGangJinView)gangJin.Copy();
                if (pillar != null) {
                    // start_end holds the pillar's span: the original is anchored from its first
                    // edge and the copy from its second.
                    int[] start_end = pillar.GetSpanRange();
                    JB_ZJ jb_ZJ = gangJin.Spec;
                    if (gangJin.JointCount > 0) { //梁为变截面取 标注位置
                        int i = -1;
                        jb_ZJ = gangJin.GetSpecAt(start_end[0], ref i);
                    }
                    int changdu = 0;
                    // garvoriaRZ here is 0 with no right ridge, 1 when the right ridge has no
                    // pillar past it, else 2. The twist flag comes from the left ridge, or from
                    // the right one when there is no left ridge.
                    int garvoriaRZ = 2;
                    if (pillar.PillarData.RightRidge == null)//右为0
                        garvoriaRZ = 0;
                    else if (pillar.PillarData.RightRidge.RightPillar == null)//右为1
                        garvoriaRZ = 1;
                    int[] laeValues = GeometryHelpers.Setup.CalcLae(type
                                            , jb_ZJ, 0, pillar.PillarData.Length, beamType
                                            , garvoriaRZ, (pillar.PillarData.LeftRidge == null ? pillar.PillarData.RightRidge : pillar.PillarData.LeftRidge).Twist.IsN, true);
                    // CalcLae returns at least two lengths. The second is used when it is below
                    // the pillar length minus 25, else the first. Example: pillar 600 with {500,
                    // 560} takes 560 since 560 < 575; with {500, 590} it takes 500.
                    if (laeValues[1] < pillar.PillarData.Length - 25) changdu = laeValues[1];
                    else changdu = laeValues[0];
                    // The trim amount is the distance from the current end to start_end[0] +
                    // changdu. Trailing joints are then dropped, connection points rebuilt from
                    // joints, and the end hook cleared.
                    gangJin.TrimTail(gangJin.EndPoint.X - start_end[0] - changdu);
                    gangJin.TrimTrailingJoints();
                    gangJin.SetConnPointArray(gangJin.joints);
                    gangJin.endHook = null;

                    int LI = -1;
                    // The copy's spec is read at the pillar's second edge; the index returned with
                    // it is not used afterward.
                    jb_ZJ = fushi.GetSpecAt(start_end[1], ref LI);
                    garvoriaRZ = 2;
                    // Mirrored for the copy: 0 with no left ridge, 1 when the left ridge has no
                    // pillar past it, else 2. The twist flag prefers the right ridge.
                    if (pillar.PillarData.LeftRidge == null)//左为0
                        garvoriaRZ = 0;
                    else if (pillar.PillarData.LeftRidge.LeftPillar == null)//左为1
                        garvoriaRZ = 1;
                    laeValues = GeometryHelpers.Setup.CalcLae(type
                                            , jb_ZJ, 0, pillar.PillarData.Length, beamType
                                            , garvoriaRZ, (pillar.PillarData.RightRidge == null ? pillar.PillarData.LeftRidge : pillar.PillarData.RightRidge).Twist.IsN, true);
                    if (laeValues[1] < pillar.PillarData.Length - 25) changdu = laeValues[1];
                    else changdu = laeValues[0];
                    // For the copy the connection points are rebuilt before TrimHead. The head
                    // amount is the distance from its start to start_end[1] - changdu.
                    fushi.SetConnPointArray(fushi.joints);
                    fushi.TrimHead(start_end[1] - fushi.StartPoint.X - changdu, true);
                    fushi.startHook = null;
                    // The copy is lowered by twice its LineWidth so it is not drawn over the
                    // original where their anchorages overlap inside the pillar.
                    fushi.Offset.Y -= fushi.LineWidth * 2;
                    editor.AddEntity(fushi, true);
                }
                else {  //梁
                    int x = GeometryHelpers.RoundToTenth(point1.X);
                    // For a ridge cut, the original ends at BSX without trailing joints or end
                    // hook, and the copy starts at BEX without its start hook. The copy is lowered
                    // only for a single cut point. The original is removed when bars is null or
                    // empty, or its first entry has fewer than two elements.
                    Action<int, int> zhixing = delegate (int BSX, int BEX) {
                        gangJin.TrimTail(gangJin.EndPoint.X - BSX);
                        gangJin.TrimTrailingJoints();
                        gangJin.SetConnPointArray(gangJin.joints);
                        gangJin.endHook = null;
                        int specIndex = -1;
                        fushi.GetSpecAt(BEX, ref specIndex);
                        fushi.TrimHead(BEX - fushi.StartPoint.X, true);
                        fushi.startHook = null;
                        if (BSX == BEX) fushi.Offset.Y -= fushi.LineWidth * 2;
                        fushi.SetConnPointArray(fushi.joints);
                        editor.AddEntity(fushi, true);
                        if (gangJin.bars == null || gangJin.bars.Length == 0 || gangJin.bars[0].Length < 2) editor.Remove(gangJin);
                    };
                    if (type == BeamGangJinType.上部筋) {
                        int[] wPoints = ridge.GetSpanRange();
                        int gjSX = gangJin.StartPoint.X, gjEX = gangJin.EndPoint.X;
                        int wSX = Math.Max(wPoints[0], gjSX), wEX = Math.Min(wPoints[1], gjEX);
                        // Here a third of ILength is ILength * 0.333 and the cut points are
                        // rounded with RoundToTenth, unlike the integer division in the piece
                        // path. Example: ILength 6000 needs an overlap of at least 1999 and cuts
                        // 1998 in from each end before rounding.
                        if (wEX - wSX >= ridge.ridge.ILength * 0.333 + 1 &&   //需要超过1/3的净跨长度
                           (wSX <= wPoints[0] + 1 || wEX >= wPoints[1] - 1)
                           && ridge.ridge.LeftPillar != null && ridge.ridge.RightPillar != null) { //梁两侧必须有柱支撑
                            wSX = wPoints[0] + GeometryHelpers.RoundToTenth(ridge.ridge.ILength * 0.333); //三等分点
                            wEX = wPoints[1] - GeometryHelpers.RoundToTenth(ridge.ridge.ILength * 0.333);
                            if (garvoriaAllCopy) {
                                // Copied before zhixing trims gangJin, so the middle piece still
                                // covers the stretch between wSX and wEX. It loses both hooks and
                                // is raised by twice LineWidth, the opposite shift to the
                                // single-cut copy.
                                ChangGangJinView editorGangjin2 = (ChangGangJinView)gangJin.Copy();
                                if (gangJin.EndPoint.X > wEX) {
                                    editorGangjin2.TrimTail(gangJin.EndPoint.X - wEX);
                                    editorGangjin2.TrimTrailingJoints();
                                }
                                if (gangJin.StartPoint.X < wSX) {
                                    int lenM = -1;
                                    editorGangjin2.GetSpecAt(wSX, ref lenM);
                                    editorGangjin2.TrimHead(wSX - editorGangjin2.StartPoint.X, true);
                                }
                                editorGangjin2.startHook = null;
                                editorGangjin2.endHook = null;
                                editorGangjin2.Offset.Y += editorGangjin2.LineWidth * 2;
                                editorGangjin2.SetConnPointArray(editorGangjin2.joints);
                                editor.AddEntity(editorGangjin2, true);
                            }
                            zhixing(wSX, wEX);
                        }
                        else zhixing(x, x);
                    }
                    else zhixing(x, x);
                }
                editor.FinishRecord();
            }//while
        }

        /// <summary>
        /// Joins two picked bars. When one bar's X range contains the other's, the contained one is
        /// removed; otherwise the two are ordered by end and combined. Example: [0,6000] and
        /// [1000,4000] removes the second; [0,3000] and [2000,5000] are joined.
        /// </summary>
        internal static void MergeOverlappingRebars(Snow.Editor editor) {
            UtilityViewBase view = BeamDrawing2.FindFocus(editor);
            // Without a focused view the beam type stays 未知 and is still passed to CopyAlignedTo.
            BeamType beamType = BeamType.未知;
            if (view != null) beamType = view.BeamType;

            if (!BeamRebarArranger.IsReady) {
                while (true) {
                    var first = editor.SelectEntity("第一个横切腰筋",
                        F => (F is GangJinFuShi));
                    if (first.Status != Snow.PromptStatus.OK) return;
                    var second = editor.SelectEntity("第二个横切腰筋",
                        F => (F is GangJinFuShi));
                    if (second.Status != Snow.PromptStatus.OK) return;
                    GangJinFuShi left = (GangJinFuShi)first.Value;
                    GangJinFuShi right = (GangJinFuShi)second.Value;
                    // Pieces at different YOffset are never joined; both prompts start again.
                    if (left.YOffset != right.YOffset) continue;

                    editor.StartRecord();
                    editor.AddRecord(new Snow.RevokeModify(left));
                    editor.AddRecord(new Snow.RevokeModify(right));
                    int above1_StartX = left.points[0].X, above1_EndX = left.points.Last().X, above2_StartX = right.points[0].X, above2_EndX = right.points.Last().X;
                    if (above1_StartX <= above2_StartX && above1_EndX >= above2_EndX) editor.Remove(right);
                    else if (above2_StartX <= above1_StartX && above2_EndX >= above1_EndX) editor.Remove(left);
                    else {
                        // The swap makes left the piece that ends first, so JoinWith is always
                        // called on the earlier-ending piece.
                        if (above1_EndX > above2_EndX) {
                            GangJinFuShi mm = left;
                            left = right;
                            right = mm;
                        }
                        left.JoinWith(right);
                        // The right piece's slot in its view's bars array is set to null before it
                        // is removed. Left is also removed when the joined result spans less than
                        // 50.
                        right.View.bars[right.Posintion] = null;
                        if (left.points.Last().X - left.points[0].X < 50) editor.Remove(left);
                        editor.Remove(right);
                    }
                    editor.EndRecord();
                }
            }

            // Reached only with IsReady.
            while (true) {
                var first = editor.SelectEntity("第一个横切通长筋",
                    F => (F is ChangGangJinView));
                if (first.Status != Snow.PromptStatus.OK) return;
                var second = editor.SelectEntity("第二个横切通长筋",
                    F => (F is ChangGangJinView));
                if (second.Status != Snow.PromptStatus.OK) return;
                ChangGangJinView leftRebar = (ChangGangJinView)first.Value;
                ChangGangJinView rightRebar = (ChangGangJinView)second.Value;
                BeamGangJinType leftType = leftRebar.GetRebarType();
                BeamGangJinType rightType = rightRebar.GetRebarType();

                // Both bars must share one known type other than 垂直加腋筋.
                if (leftType == BeamGangJinType.未知 || leftType != rightType ||
                    leftType == BeamGangJinType.垂直加腋筋 || rightType == BeamGangJinType.垂直加腋筋) continue;
                // IsCopyOrZiYouHua must agree for both bars; the left value is also passed on to
                // CopyAlignedTo.
                bool leftIsCopy = leftRebar.IsCopyOrZiYouHua();
                bool rightIsCopy = rightRebar.IsCopyOrZiYouHua();
                if (leftIsCopy != rightIsCopy) continue; //同为自由或附加方为可进行
                editor.StartRecord();
                editor.AddRecord(new Snow.RevokeModify(leftRebar));
                editor.AddRecord(new Snow.RevokeModify(rightRebar));

                int left_StartX = leftRebar.StartPoint.X, left_EndX = leftRebar.EndPoint.X, right_StartX = rightRebar.StartPoint.X, right_EndX = rightRebar.EndPoint.X;
                if (left_StartX <= right_StartX && left_EndX >= right_EndX) editor.Remove(rightRebar);
                else if (right_StartX <= left_StartX && right_EndX >= left_EndX) editor.Remove(leftRebar);
                else {
                    if (left_EndX > right_EndX) {
                        ChangGangJinView swap = leftRebar;
                        leftRebar = rightRebar;
                        rightRebar = swap;
                    }
                    // CopyAlignedTo builds the merged bar from the earlier-ending bar toward the
                    // later one. The later bar is removed only when IsTooShort says so afterward,
                    // and the earlier bar stays in the drawing.
                    BaseGangJinView merged = leftRebar.CopyAlignedTo(rightRebar, beamType, leftIsCopy);
                    if (rightRebar.IsTooShort()) editor.Remove(rightRebar);
                    if (merged != null) editor.AddEntity(merged, true);
                }
                editor.FinishRecord();
            }
        }

        /// <summary>
        /// Runs once: picks a bar, places it with a jig, and adds the piece ExplodeAt returns at
        /// the new offset. If Shift is down when the key check runs, bars and rings at or under the
        /// placement that overlap it in X are also moved down by Setup.QT_CeShiJianJun.
        /// </summary>
        internal static void CopyRebarToNewPosition(Snow.Editor editor) {
            var selection = editor.SelectEntity("选择长钢筋",
               F => (F is ChangGangJinView));
            if (selection.Status != Snow.PromptStatus.OK) return;
            ChangGangJinView gangJin = (ChangGangJinView)selection.Value;
            // Bars whose SL is below 2 are left alone.
            if (gangJin.SL < 2) return;
            DisplacedViewJig viewJig = new DisplacedViewJig(gangJin
                , selection.Point);
            var p = editor.GetPoint("鼠标位置调整标注", viewJig);
            // Typed text sets offsetAutoFix through ParseFirstInt. Only Cancel and RightClick stop
            // the command, so other statuses still go on with p.Value.
            int offsetAutoFix = 0;
            if (p.Status == Snow.PromptStatus.StringResult)
                offsetAutoFix = GeometryHelpers.ParseFirstInt(p.StringResult);
            if (p.Status == Snow.PromptStatus.Cancel || p.Status == Snow.PromptStatus.RightClick) return;
            editor.StartRecord();
            editor.AddRecord(new Snow.RevokeModify(gangJin));
            // Only the Offset of the displaced view is kept; it tells ExplodeAt where the new
            // piece goes.
            Point3d dam = viewJig.BuildDisplacedView(p.Value).Offset;
            var newSelect = gangJin.ExplodeAt(offsetAutoFix, dam);
            // A null from ExplodeAt leaves an empty record.
            if (newSelect != null) {
                // The key state is read after ExplodeAt, not when the point was picked. The test
                // of bit 0x8000 follows the Win32 GetAsyncKeyState convention for a key held down.
                bool shiftDown = (Grand.API.GetAsyncKeyState(0x10) & 0x8000) != 0;//Shift

                editor.AddEntity(newSelect, false);
                if (shiftDown) {
                    // y lies 2 below the higher of the new offset and the source offset; only
                    // entities whose Y is at or under it qualify.
                    double y = Math.Max(dam.Y, viewJig.SourceView.Offset.Y) - 2;
                    double sx = newSelect.StartPoint.X, ex = newSelect.EndPoint.X;
                    // Entities qualify when their X range meets [sx, ex], with touching ends
                    // included. Example: a bar over [0,3000] and a piece over [2500,6000] share
                    // [2500,3000] and qualify. A ring's range is GetBaseOffset to TotalLength.
                    var fushijins = editor.Doc.Where(F => (F is ChangGangJinView) || F is RingJinView).ToList().Where(F => {
                        if (F is ChangGangJinView) {
                            ChangGangJinView gj = (ChangGangJinView)F;
                            if (gj.Offset.Y > y) return false; //附加的上侧
                            double sx1 = Math.Max(gj.StartPoint.X, sx), ex1 = Math.Min(gj.EndPoint.X, ex);
                            if (ex1 < sx1) return false;
                            return true;
                        } else {
                            RingJinView gj = (RingJinView)F;
                            if (gj.Origin.Y > y) return false; //附加的上侧
                            double sx1 = Math.Max(gj.RingData.GetBaseOffset(), sx), ex1 = Math.Min(gj.RingData.TotalLength, ex);
                            if (ex1 < sx1) return false;
                            return true;
                        }
                    }).ToList();
                    if (fushijins.Count > 0) {
                        // Each qualifying entity is recorded and then shifted by minus
                        // QT_CeShiJianJun in Y, a bar through Offset and a ring through Origin; X
                        // and Z stay the same.
                        double mainM = -GeometryHelpers.Setup.QT_CeShiJianJun;
                        foreach (var entity in fushijins) {
                            editor.AddRecord(new Snow.RevokeModify(entity));
                            if (entity is ChangGangJinView) {
                                ChangGangJinView changGang = (ChangGangJinView)entity;
                                changGang.Offset = new Point3d(changGang.Offset.X, changGang.Offset.Y + mainM
                                  , changGang.Offset.Z);
                            } else {
                                RingJinView ring = (RingJinView)entity;
                                ring.Origin = new Point3d(ring.Origin.X, ring.Origin.Y + mainM
                                    , ring.Origin.Z);
                            }
                        }
                    }
                }
            }
            editor.FinishRecord();
        }
        /// <summary>
        /// Moves picked bars and rings only vertically, by the Y difference between a base point
        /// and a target point chosen with a jig. Example: base (100,500) and target (900,200) shift
        /// every entity by -300 in Y; the X change is dropped.
        /// </summary>
        internal static void MoveEntitiesByVector(Snow.Editor editor) {
            List<Snow.Entity> entities = new List<Snow.Entity>();
            var selection = editor.SelectEntityS("选择通长钢筋列表或集中标注"
                , F => (F is ChangGangJinView || F is RingJinView));
            if (selection.Status != Snow.PromptStatus.OK) return;
            entities.AddRange(selection.Value);
            // An empty selection ends the command too.
            if (entities.Count == 0) return;
            // The base point is taken without a jig; the jig is only used for the target.
            var basePoint = editor.GetPoint("比对原位置");
            if (basePoint.Status != Snow.PromptStatus.OK) return;
            EntityMoveJig moveJig = new EntityMoveJig(entities, basePoint.Value);
            var targetPoint = editor.GetPoint("鼠标取新位置", moveJig);
            if (targetPoint.Status != Snow.PromptStatus.OK) return;
            editor.StartRecord();
            // Every entity is recorded before OffsetEntitiesY changes any of them.
            entities.ForEach(F => editor.AddRecord(new Snow.RevokeModify(F)));
            moveJig.OffsetEntitiesY(entities, targetPoint.Value.Y - basePoint.Value.Y);
            editor.FinishRecord();
        }

        /// <summary>
        /// Sets the anchorage at one end of a ChangGangJinView that sits in a pillar. A remainder
        /// starting with r, or no number together with no existing hook, adds a hook and moves an
        /// unhooked end. Otherwise the end is set from the CalcLae length, or from the typed
        /// number, and the hook is cleared.
        /// </summary>
        internal static void SetRebarLengthText(Snow.Editor editor) {
            // The leading-digit Regex is rebuilt on every call; the Exp pattern is built once and
            // cached in ExpressionRegex.
            if (ExpressionRegex == null) ExpressionRegex = new Regex(ExpressionPattern);
            Regex regex = new Regex(@"^(\d+)");

            List<PillarView> pillarViews = BeamDrawing2.CollectPillars(editor);    //柱
            // Without pillars there is nothing to anchor into, so the command stops.
            if (pillarViews.Count == 0) {
                editor.MsgBox("请选择柱模型");
                return;
            }
            UtilityViewBase view = BeamDrawing2.FindFocus(editor);
            BeamType beamType = BeamType.未知;
            if (view != null) beamType = view.BeamType;
            while (true) {
                // oldZj is read again on each pass, so a value saved earlier in this run is shown
                // and used.
                string oldZj = GeometryHelpers.Setup.Main_ResetLae;
                string rz = "";
                var endpoint = editor.SelectEntity("选择腰筋"
                    + (String.IsNullOrEmpty(oldZj) ? "" : "\n(上次值[回车]恢复默认:" + oldZj + ")")
                    , F => (F is BaseGangJinView));
                if (endpoint.Status == Snow.PromptStatus.Cancel || endpoint.Status == Snow.PromptStatus.None) return;
                Point3d pickPoint;
                Snow.Entity selected;
                bool resetFlag;
                // Both a typed answer and a pick go through parsing. A pick replaces the text with
                // the saved oldZj, so the saved value applies to every pick until changed.
                if (endpoint.Status == Snow.PromptStatus.StringResult || endpoint.Status == Snow.PromptStatus.OK) {
                    pickPoint = endpoint.Point;
                    selected = endpoint.Value;
                    // ?? turns a null StringResult into empty text before Trim.
                    string zD = (endpoint.StringResult ?? "").Trim();
                    if (endpoint.Status == Snow.PromptStatus.OK) zD = oldZj;
                    zD = zD.ToLower();
                    // Parsing order: off or empty clears rz, an Exp-prefixed number wins over
                    // plain leading digits, and whatever text is left sets resetFlag when it
                    // starts with r. Example: typed 120r gives rz 120, leaves r, sets resetFlag,
                    // and saves r120.
                    if (zD == "off" || string.IsNullOrEmpty(zD)) rz = "";
                    else if (ExpressionRegex.IsMatch(zD)) {
                        var m3 = ExpressionRegex.Match(zD);
                        rz = m3.Value;
                        zD = Regex.Replace(zD, ExpressionPattern, "");
                    }
                    else if (regex.IsMatch(zD)) {
                        var m3 = regex.Match(zD);
                        rz = m3.Value;
                        zD = regex.Replace(zD, "");
                    }
                    resetFlag = zD.StartsWith("r");
                    // Only the r flag and the digits are saved; any other text is dropped.
                    GeometryHelpers.Setup.Main_ResetLae = (resetFlag ? "r" : "") + rz;
                    GeometryHelpers.Setup.Save();//保持后面的代数 并重新保存
                    // Typed text without a picked entity only updates the setting and asks again.
                    if (selected == null) continue;
                }
                else continue;

                PillarView pillar = null;
                foreach (PillarView pp in pillarViews) {
                    if (pp.IsWithinSpan(pickPoint)) {
                        pillar = pp;
                        break;
                    }
                }
                // An end that is not inside a pillar is skipped.
                if (pillar == null) continue;

                // The selection filter lets any BaseGangJinView through, but only ChangGangJinView
                // is handled; others are skipped.
                ChangGangJinView rebar = selected as ChangGangJinView;
                if (rebar == null) continue;
                // A pick closer to the start point acts on the start; a tie goes to the end.
                bool IsStart = (Math.Abs(pickPoint.X - rebar.StartPoint.X) < Math.Abs(pickPoint.X - rebar.EndPoint.X));//是不是在起始处判断
                JB_ZJ size = new JB_ZJ();
                // CanConnectAt fills size by ref, and that spec drives every length below; its
                // return value is kept as hasHook.
                bool hasHook = rebar.CanConnectAt(IsStart, ref size);
                // && binds tighter than ||, so resetFlag is also forced on when no number was
                // given and hasHook is false.
                resetFlag = resetFlag || rz == "" && !hasHook;

                BeamGangJinType type = rebar.GetRebarType();
                BeamSize beam = new BeamSize();
                int garvoriaZ = 0;
                Ridge rightRidge = pillar.PillarData.RightRidge, leftRidge = pillar.PillarData.LeftRidge;
                // garvoriaZ is 1 when the ridge on the anchored side has no pillar beyond it, and the
                // section comes from that ridge. It is 2 when a ridge exists on the other side.
                // Otherwise it stays 0 and the section is taken from the anchored-side ridge.
                if (IsStart) {  //起始端
                    if (rightRidge != null && rightRidge.RightPillar == null) {
                        beam = rightRidge.JieMian;//腰筋在此梁高计算
                        garvoriaZ = 1;
                    }
                    else if (leftRidge != null) garvoriaZ = 2;
                    else beam = rightRidge.JieMian;//腰筋在此梁高计算
                }
                else {
                    if (leftRidge != null && leftRidge.LeftPillar == null) {
                        beam = leftRidge.JieMian;//腰筋在此梁高计算
                        garvoriaZ = 1;
                    }
                    else if (rightRidge != null) garvoriaZ = 2;
                    else beam = leftRidge.JieMian;//腰筋在此梁高计算
                }
                editor.StartRecord();
                editor.AddRecord(new Snow.RevokeModify(rebar));
                // zz holds the pillar span: zz[0] its first X, zz[1] its second.
                int[] zz = pillar.GetSpanRange();
                if (resetFlag) {
                    //附加钩子
                    int mj = GeometryHelpers.Setup.GetLae(beamType, size, false, true, false);
                    int five = 0;
                    int sfbn = 0;
                    // sfbn is the elevation step between the two ridges. It is set only for 框架梁
                    // with no typed number, ridges on both sides and the anchored-side ridge
                    // higher. Example: IsStart with right BiaoGao 300 and left 0 gives 300; right
                    // 0 and left 300 leaves 0.
                    if (beamType == BeamType.框架梁 && rz == "" && resetFlag && garvoriaZ == 2
                        && leftRidge != null && rightRidge != null) {
                        if (IsStart && rightRidge.BiaoGao > leftRidge.BiaoGao)
                            sfbn = rightRidge.BiaoGao - leftRidge.BiaoGao;
                        else if (!IsStart && rightRidge.BiaoGao < leftRidge.BiaoGao)
                            sfbn = leftRidge.BiaoGao - rightRidge.BiaoGao;
                    }
                    // Without a typed number the hook length comes from CalcWanGou. With one,
                    // Exp.Eval gets d as size's ZJ and lae as mj, and RoundDoubledHalf rounds the
                    // result. A result of 0 or less writes no hook.
                    if (String.IsNullOrEmpty(rz)) five = GeometryHelpers.Setup.CalcWanGou(type
                                           , beamType, size, rebar.Pai, mj
                                           , beam.Width, beam.MaxHeight, pillar.PillarData.Length, garvoriaZ, sfbn, false);
                    else five = GeometryHelpers.RoundDoubledHalf(Exp.Eval(rz, false, "d", size.ZJ.ToInt32(), "lae", mj));
                    // l adds Pai times ContractionAllowance for 上部筋 or Pai times ZoomStep for
                    // other types; 左腰筋 adds nothing. Example: Pai 2 and ZoomStep 25 give 50.
                    int l = type == BeamGangJinType.左腰筋 ? 0 : rebar.Pai
                        * (type == BeamGangJinType.上部筋 ? GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
                    // The hook value is 90, or 135 for 下部筋 in a 非框架梁 or 外伸梁 pillar view when
                    // BottomBar135Hook is set.
                    int wg = 90;
                    if (type == BeamGangJinType.下部筋 &&
                        (pillar.PillarData.view.BeamType == BeamType.非框架梁 || pillar.PillarData.view.BeamType == BeamType.外伸梁)
                        && GeometryHelpers.Setup.BottomBar135Hook) wg = 135;
                    if (IsStart) {
                        // Hook text is the signed value, two slashes, then the length. With a
                        // direction sign of -1, wg 90 and five 300 it reads -90//300.
                        if (five > 0) rebar.StartHook = (HookModel.GetDirectionSign(rebar.GetCategory()) * wg).ToString() + "//" + five.ToString();
                        // Only an end that had no hook is moved. The head is trimmed by the
                        // distance from the start to the pillar start, plus the anchor cover
                        // length and l. Example: zz[0] 1000, start 800, cover 30, l 50 gives 280.
                        if (!hasHook) { //更正起点位置
                            int changdu = zz[0] - rebar.StartPoint.X
                                + GeometryHelpers.Setup.GetAnchorCoverLength(pillar.PillarData.Length, type)
                        + l;
                            rebar.TrimHead(changdu, true);
                        }
                    }
                    else {
                        if (five > 0) rebar.EndHook = (HookModel.GetDirectionSign(rebar.GetCategory()) * wg).ToString() + "//" + five.ToString();
                        if (!hasHook) {    //更正终点位置
                            // Mirrors the start case from the pillar's second X: EndPoint.X -
                            // zz[1] + cover + l.
                            int changdu = rebar.EndPoint.X - zz[1]
                                         + GeometryHelpers.Setup.GetAnchorCoverLength(pillar.PillarData.Length, type)
                        + l;
                            rebar.TrimTail(changdu);
                        }
                    }
                }
                else {
                    int changdu = 0;
                    // The layer tier is only the fallback; the twist of the ridge on the anchored
                    // side replaces it when that ridge exists.
                    bool wz = rebar.layerKey.Tier == 1;//是否扭转
                    if (pillar.PillarData != null) {
                        if (IsStart) {
                            if (pillar.PillarData.RightRidge != null) wz = pillar.PillarData.RightRidge.Twist.IsN;
                        }
                        else {
                            if (pillar.PillarData.LeftRidge != null) wz = pillar.PillarData.LeftRidge.Twist.IsN;
                        }
                    }
                    // Only the second CalcLae value is used.
                    int wg = GeometryHelpers.Setup.CalcLae(type
                            , size, 0, pillar.PillarData.Length, beamType
                            , garvoriaZ, wz, true)[1];
                    // rz is only ever a run of digits, since the parsing above keeps nothing else,
                    // so Exp.Eval here works on a plain number.
                    if (String.IsNullOrEmpty(rz)) changdu = wg;
                    else changdu = GeometryHelpers.RoundToTenth(Exp.Eval(rz, false, "d", size.ZJ.ToInt32(), "lae", wg));
                    // The start hook is cleared and the head trimmed by the distance from the
                    // start to zz[1] - changdu. Example: zz [1000,1600], start 700, changdu 500
                    // gives 400, the gap between 700 and 1100.
                    if (IsStart) {
                        rebar.StartHook = "";
                        changdu = zz[1] - rebar.StartPoint.X - changdu;
                        rebar.TrimHead(changdu, true);
                    }
                    else {
                        // At the end the tail amount is the distance from the end to zz[0] +
                        // changdu.
                        rebar.EndHook = "";
                        changdu = rebar.EndPoint.X - zz[0] - changdu;
                        rebar.TrimTail(changdu);
                    }
                }
                // One record per pick covers both the hook change and the trim.
                editor.FinishRecord();
            }
        }

        /// <summary>
        /// The same anchorage command for GangJinFuShi pieces. It reads Pai and the layer from the
        /// owning View, moves ends with TrimHeadInPlace and TrimTailInPlace on the point array, and
        /// always uses 90 as the hook value.
        /// </summary>
        internal static void SetGangJinLengthText(Snow.Editor editor) {
            if (ExpressionRegex == null) ExpressionRegex = new Regex(ExpressionPattern);
            Regex regex = new Regex(@"^(\d+)");

            List<PillarView> pillarViews = BeamDrawing2.CollectPillars(editor);    //柱
            if (pillarViews.Count == 0) {
                editor.MsgBox("请选择柱模型");
                return;
            }
            UtilityViewBase view = BeamDrawing2.FindFocus(editor);
            BeamType beamType = BeamType.未知;
            if (view != null) beamType = view.BeamType;
            while (true) {
                // Main_ResetLae is shared with SetRebarLengthText, so a value typed in either
                // command shows up and applies in the other.
                string oldZj = GeometryHelpers.Setup.Main_ResetLae;
                string rz = "";
                var endpoint = editor.SelectEntity("选择绞筋"
                    + (String.IsNullOrEmpty(oldZj) ? "" : "\n(上次值[回车]恢复默认:" + oldZj + ")")
                    , F => (F is GangJinFuShi));
                if (endpoint.Status == Snow.PromptStatus.Cancel || endpoint.Status == Snow.PromptStatus.None) return;
                Point3d pickPoint;
                Snow.Entity selected;
                bool resetFlag;
                if (endpoint.Status == Snow.PromptStatus.StringResult || endpoint.Status == Snow.PromptStatus.OK) {
                    pickPoint = endpoint.Point;
                    selected = endpoint.Value;
                    string zD = (endpoint.StringResult ?? "").Trim();
                    if (endpoint.Status == Snow.PromptStatus.OK) zD = oldZj;
                    zD = zD.ToLower();
                    if (zD == "off" || string.IsNullOrEmpty(zD)) rz = "";
                    else if (ExpressionRegex.IsMatch(zD)) {
                        var m3 = ExpressionRegex.Match(zD);
                        rz = m3.Value;
                        zD = Regex.Replace(zD, ExpressionPattern, "");
                    }
                    else if (regex.IsMatch(zD)) {
                        var m3 = regex.Match(zD);
                        rz = m3.Value;
                        zD = regex.Replace(zD, "");
                    }
                    resetFlag = zD.StartsWith("r");
                    GeometryHelpers.Setup.Main_ResetLae = (resetFlag ? "r" : "") + rz;
                    GeometryHelpers.Setup.Save();//保持后面的代数 并重新保存
                    if (selected == null) continue;
                }
                else continue;

                PillarView pillar = null;
                foreach (PillarView pp in pillarViews) {
                    if (pp.IsWithinSpan(pickPoint)) {
                        pillar = pp;
                        break;
                    }
                }
                if (pillar == null) continue;

                // The selection filter only admits GangJinFuShi, so this cast matches every pick.
                GangJinFuShi gangFuJ = (GangJinFuShi)selected;
                // Start or end is chosen by the nearer of the first and last points; ties go to
                // the end.
                bool IsStart = (Math.Abs(pickPoint.X - gangFuJ.FirstPoint().X)
                    < Math.Abs(pickPoint.X - gangFuJ.LastPoint().X));//是不是在起始处判断
                JB_ZJ size = new JB_ZJ();
                // HasHook plays the role CanConnectAt plays for bars: it fills size and gives
                // hasHook.
                bool hasHook = gangFuJ.HasHook(IsStart, ref size);
                resetFlag = resetFlag || rz == "" && !hasHook;
                BeamGangJinType type = gangFuJ.GetRebarKind();
                BeamSize beam = new BeamSize();
                int garvoriaZ = 0;
                // The section and garvoriaZ are chosen exactly as in SetRebarLengthText.
                Ridge rightRidge = pillar.PillarData.RightRidge, leftRidge = pillar.PillarData.LeftRidge;

                if (IsStart) {  //起始端
                    if (rightRidge != null && rightRidge.RightPillar == null) {
                        beam = rightRidge.JieMian;//绞筋在此梁高计算
                        garvoriaZ = 1;
                    }
                    else if (leftRidge != null) garvoriaZ = 2;
                    else beam = rightRidge.JieMian;//绞筋在此梁高计算
                }
                else {
                    if (leftRidge != null && leftRidge.LeftPillar == null) {
                        beam = leftRidge.JieMian;//绞筋在此梁高计算
                        garvoriaZ = 1;
                    }
                    else if (rightRidge != null) garvoriaZ = 2;
                    else beam = leftRidge.JieMian;//绞筋在此梁高计算
                }
                editor.StartRecord();
                editor.AddRecord(new Snow.RevokeModify(gangFuJ));
                int[] zz = pillar.GetSpanRange();
                if (resetFlag) {
                    //附加钩子
                    int mj = GeometryHelpers.Setup.GetLae(beamType, size, false, true, false);
                    int five = 0;
                    int sfbn = 0;
                    if (beamType == BeamType.框架梁 && rz == "" && resetFlag && garvoriaZ == 2
                        && leftRidge != null && rightRidge != null) {
                        if (IsStart && rightRidge.BiaoGao > leftRidge.BiaoGao)
                            sfbn = rightRidge.BiaoGao - leftRidge.BiaoGao;
                        else if (!IsStart && rightRidge.BiaoGao < leftRidge.BiaoGao)
                            sfbn = leftRidge.BiaoGao - rightRidge.BiaoGao;
                    }
                    if (String.IsNullOrEmpty(rz)) five = GeometryHelpers.Setup.CalcWanGou(type
                                           , beamType, size, gangFuJ.View.Pai, mj
                                           , beam.Width, beam.MaxHeight, pillar.PillarData.Length, garvoriaZ, sfbn, false);
                    else five = GeometryHelpers.RoundDoubledHalf(Exp.Eval(rz, false, "d", size.ZJ.ToInt32(), "lae", mj));
                    // Pai here is the owning View's.
                    int l = type == BeamGangJinType.左腰筋 ? 0 : gangFuJ.View.Pai
                    * (type == BeamGangJinType.上部筋 ? GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
                    if (IsStart) {
                        // The hook value for pieces is always 90, with no 135 case.
                        if (five > 0) gangFuJ.StartHook = (HookModel.GetDirectionSign(gangFuJ.View.GetCategory()) * 90).ToString() + "//" + five.ToString();
                        if (!hasHook) { //更正起点位置
                            int changdu = zz[0] - gangFuJ.FirstPoint().X
                                + GeometryHelpers.Setup.GetAnchorCoverLength(pillar.PillarData.Length, type)
                        + l;
                            // The point array is passed by ref, so the trim acts on the piece's
                            // own field.
                            GangJinPoint.TrimHeadInPlace(ref gangFuJ.points, changdu);
                        }
                    }
                    else {
                        if (five > 0) gangFuJ.EndHook = (HookModel.GetDirectionSign(gangFuJ.View.GetCategory()) * 90).ToString() + "//" + five.ToString();
                        if (!hasHook) {    //更正终点位置
                            int changdu = gangFuJ.LastPoint().X - zz[1]
                                         + GeometryHelpers.Setup.GetAnchorCoverLength(pillar.PillarData.Length, type)
                        + l;
                            GangJinPoint.TrimTailInPlace(ref gangFuJ.points, changdu);
                        }
                    }
                }
                else {
                    int changdu = 0;
                    // Falls back to the owning View's layer tier when no ridge on the anchored
                    // side gives a twist flag.
                    bool wz = gangFuJ.View.layerKey.Tier == 1;//是否扭转
                    if (pillar.PillarData != null) {
                        if (IsStart) {
                            if (pillar.PillarData.RightRidge != null) wz = pillar.PillarData.RightRidge.Twist.IsN;
                        }
                        else {
                            if (pillar.PillarData.LeftRidge != null) wz = pillar.PillarData.LeftRidge.Twist.IsN;
                        }
                    }
                    int wg = GeometryHelpers.Setup.CalcLae(type
                            , size, 0, pillar.PillarData.Length, beamType
                            , garvoriaZ, wz, true)[1];
                    if (String.IsNullOrEmpty(rz)) changdu = wg;
                    else changdu = GeometryHelpers.RoundToTenth(Exp.Eval(rz, false, "d", size.ZJ.ToInt32(), "lae", wg));
                    if (IsStart) {
                        gangFuJ.StartHook = "";
                        changdu = zz[1] - gangFuJ.FirstPoint().X - changdu;
                        GangJinPoint.TrimHeadInPlace(ref gangFuJ.points, changdu);
                    }
                    else {
                        gangFuJ.EndHook = "";
                        changdu = gangFuJ.LastPoint().X - zz[0] - changdu;
                        GangJinPoint.TrimTailInPlace(ref gangFuJ.points, changdu);
                    }
                }

                editor.FinishRecord();
            }
        }

        /// <summary>
        /// Moves one end of a picked bar to a computed anchor position, or by a typed amount.
        /// ChongTu is the signed amount passed to the head or tail trim, and zero means no change.
        /// The last typed value lives in the local oldJG and lasts only for this run of the
        /// command.
        /// </summary>
        internal static void TrimRebarEnds(Snow.Editor editor) {
            string oldJG = "";
            // regexJG is anchored at the start, so the Exp prefix must lead the text.
            Regex regexJG = new Regex(ValuePattern);
            // Matches only whole strings made of digits, operators, parentheses, dots, whitespace
            // and the letters d, l, a and e. The class matches letters one at a time, not the word
            // lae.
            Regex regex = new Regex(@"^[\(\)\+\-\*\/\%0-9\.d lae\s]+$");
            List<RidgeView> ridgeViews = BeamDrawing2.CollectRidges(editor);  //当前所有的梁
            List<PillarView> pillarViews = BeamDrawing2.CollectPillars(editor);    //柱

            UtilityViewBase view = BeamDrawing2.FindFocus(editor);
            BeamType beamType = BeamType.未知;
            if (view != null) beamType = view.BeamType;
            // Support beam types swap 上部筋 and 下部筋 before a rule is chosen.
            bool isSupportBeam = VerClass.IsSupportBeamType(beamType);
            if (!BeamRebarArranger.IsReady) {
                while (true) {
                    var selection = editor.SelectEntity("放标注的梁筋"
                    + (String.IsNullOrEmpty(oldJG) ? "" : "\n(上次值[回车]恢复默认[调整值加上-]:" + oldJG + ")")
                    , F => (F is GangJinFuShi));

                    GangJinFuShi fuShi = null;
                    if (selection.Status == Snow.PromptStatus.Cancel || selection.Status == Snow.PromptStatus.None) return;
                    if (selection.Status == Snow.PromptStatus.StringResult || selection.Status == Snow.PromptStatus.OK) {
                        // A pick reuses the last oldJG. Typed text is lowercased and stored as the
                        // Exp-prefixed digits, or as the whole text when it uses only allowed
                        // characters, or cleared otherwise.
                        string value = (selection.StringResult ?? "").Trim().ToLower();
                        if (selection.Status == Snow.PromptStatus.OK) value = oldJG;
                        fuShi = (GangJinFuShi)selection.Value;
                        if (value == "off" || string.IsNullOrEmpty(value)) oldJG = "";
                        else if (regexJG.IsMatch(value)) {
                            var m3 = regexJG.Match(value);
                            oldJG = m3.Value;
                        }
                        else if (regex.IsMatch(value)) {
                            var m3 = regex.Match(value);
                            oldJG = m3.Value;
                        }
                        else oldJG = "";
                        if (fuShi == null) continue;
                    }

                    //查看指向为左右钢筋
                    var youzuo = fuShi.GetPositionZone(selection.Point);
                    if (youzuo == ToolWeiZhiEnum.中间) continue;
                    bool isStartX = (youzuo == ToolWeiZhiEnum.开始);
                    JB_ZJ spec = isStartX ? fuShi.GetSpecWithConnector() : fuShi.GetBaseSpec();
                    int ChongTu = 0;
                    // With no stored value the new end comes from the supports; with one, from the
                    // typed amount below.
                    if (oldJG == "") {
                        // The type is the owning View's.
                        var fsType = fuShi.View.GetRebarType();
                        if (isSupportBeam) //反转筋类型
                        {
                            if (fsType == BeamGangJinType.上部筋) fsType = BeamGangJinType.下部筋;
                            else if (fsType == BeamGangJinType.下部筋) fsType = BeamGangJinType.上部筋;
                        }
                        RidgeView ridgeV = null;
                        PillarView pillarV = null;
                        // The support is looked up at the bar's end point, not at the pick: pillar
                        // first, then ridge. An end over neither is skipped.
                        Point3d p3d = (isStartX ? fuShi.points[0] : fuShi.points.Last()).To3d();
                        foreach (PillarView p in pillarViews) {
                            if (p.IsWithinSpan(p3d)) {
                                pillarV = p;
                                break;
                            }
                        }
                        if (pillarV == null) {
                            foreach (RidgeView v in ridgeViews) {
                                if (v.ContainsPoint(p3d)) {
                                    ridgeV = v;
                                    break;
                                }
                            }
                        }
                        if (ridgeV == null && pillarV == null) {
                            continue;
                        }

                        // A start end in a pillar with no left ridge, or an end end with no right
                        // ridge, is skipped.
                        if (pillarV != null && (isStartX && pillarV.PillarData.LeftRidge == null ||
                        !isStartX && pillarV.PillarData.RightRidge == null)) {
                            continue;
                        }

                        // pillarIsBZM is true when the end lies on a ridge with no pillar on that
                        // side. ChongTu is then the distance from the end to the span edge plus
                        // CY_XTLBaoHuCeng. Example: span start 1000, start X 900, cover 25 gives
                        // 125.
                        bool pillarIsBZM = false;
                        if (ridgeV != null) {
                            pillarIsBZM = isStartX && ridgeV.ridge.LeftPillar == null
                                || !isStartX && ridgeV.ridge.RightPillar == null;
                        }
                        int baoHu = pillarIsBZM && ridgeV != null ? GeometryHelpers.Setup.CY_XTLBaoHuCeng : 0;
                        // pointX is the first point's X at the start and the last point's X at the
                        // end.
                        int pointX = isStartX ? fuShi.points[0].X : fuShi.points.Last().X;
                        int[] start_End = ridgeV != null ? ridgeV.GetSpanRange() : pillarV.GetSpanRange();
                        // Pillar_Span is the ridge length on a ridge, else the pillar length; it
                        // scales the third-point rules below.
                        int Pillar_Span = ridgeV != null ? ridgeV.ridge.Length : pillarV.PillarData.Length;

                        if (pillarIsBZM) {
                            ChongTu = isStartX ? start_End[0] - pointX + baoHu
                                : pointX - start_End[1] + baoHu;
                        }
                        else {
                            // ChongTu is always target minus X at a start and X minus target at an
                            // end, so its sign means the same at either end.
                            switch (fsType) {
                                case BeamGangJinType.上部筋:
                                    if (ridgeV != null) {
                                        // On a ridge, the 上部筋 rules depend on the zone
                                        // GetPositionZone reports for the end X.
                                        ToolWeiZhiEnum zone = ridgeV.GetPositionZone(pointX);
                                        switch (zone) {
                                            case ToolWeiZhiEnum.开始: {
                                                    if (isStartX) {
                                                        int input1 = GeometryHelpers.Setup.GetLae(beamType, spec, false, true, false);
                                                        // A start end in the 开始 zone targets Lae before the
                                                        // span start. Example: span start 1000, Lae 700, X
                                                        // 200 gives 300 - 200 = 100.
                                                        int value = start_End[0] - input1;
                                                        ChongTu = value - pointX;
                                                    }
                                                    else {
                                                        int valueRu = GeometryHelpers.Setup.GetDaJieLen(beamType, GeometryHelpers.Setup.CY_JiaLiJin_TChang, spec, false);
                                                        // An end end in the 开始 zone targets two thirds of
                                                        // Pillar_Span past the span start plus the
                                                        // GetDaJieLen length. Example: start 1000, span
                                                        // 6000, lap 500 gives 1000 + 3999.96 + 500 before
                                                        // RoundToTenth.
                                                        int input1 = GeometryHelpers.RoundToTenth(start_End[0] + Pillar_Span * 0.66666 + valueRu);
                                                        ChongTu = pointX - input1;
                                                    }
                                                    break;
                                                }
                                            case ToolWeiZhiEnum.中间: {
                                                    // In the 中间 zone both ends target Lae beyond their
                                                    // span edge.
                                                    int input3 = GeometryHelpers.Setup.GetLae(beamType, spec, false, true, false);
                                                    if (isStartX) {
                                                        int value = start_End[0] - input3;
                                                        ChongTu = value - pointX;
                                                    }
                                                    else {
                                                        int value = start_End[1] + input3;
                                                        ChongTu = pointX - value;
                                                    }
                                                    break;
                                                }
                                            case ToolWeiZhiEnum.结束: {
                                                    if (isStartX) {
                                                        int daJie = GeometryHelpers.Setup.GetDaJieLen(beamType, GeometryHelpers.Setup.CY_JiaLiJin_TChang, spec, false);
                                                        // A start end in the 结束 zone targets a third of
                                                        // Pillar_Span before the span end, less the
                                                        // GetDaJieLen length.
                                                        int value = GeometryHelpers.RoundToTenth(start_End[1] - Pillar_Span * 0.33333333 - daJie);
                                                        ChongTu = value - pointX;
                                                    }
                                                    else {
                                                        // An end end in the 结束 zone targets Lae past the
                                                        // span end.
                                                        int lae = GeometryHelpers.Setup.GetLae(beamType, spec, false, true, false);
                                                        int valueE = start_End[1] + lae;
                                                        ChongTu = pointX - valueE;
                                                    }
                                                    break;
                                                }
                                        }
                                    }//梁上钢筋
                                    else {
                                        // Ridge lengths default to 0 when a side has no ridge, and
                                        // the section stays an empty BeamSize when the bar's own
                                        // side has none.
                                        int l = 0, r = 0;
                                        BeamSize beam = new BeamSize();
                                        if (pillarV.PillarData.LeftRidge != null) {
                                            l = pillarV.PillarData.LeftRidge.Length;
                                            if (isStartX) beam = pillarV.PillarData.LeftRidge.JieMian;
                                        }
                                        if (pillarV.PillarData.RightRidge != null) {
                                            r = pillarV.PillarData.RightRidge.Length;
                                            if (!isStartX) beam = pillarV.PillarData.RightRidge.JieMian;
                                        }
                                        // Inside a pillar, the extension comes from
                                        // GetGarvoriaYanShenChangDu, using the layer count plus one
                                        // and the near and far ridge lengths. The section is that
                                        // of the ridge on the side the bar ends.
                                        int input1 = GeometryHelpers.Setup.GetGarvoriaYanShenChangDu(fuShi.View.Pai + 1, (isStartX ? l : r)
                                            , (isStartX ? r : l), beam.Width, beam.MaxHeight, spec);
                                        if (isStartX) {
                                            int v = start_End[0] - input1;
                                            ChongTu = v - pointX;
                                        }
                                        else {
                                            int v = start_End[1] + input1;
                                            ChongTu = pointX - v;
                                        }
                                    }
                                    break;
                                case BeamGangJinType.下部筋:
                                    // 下部筋 anchors into a pillar range: the pillar's own span or,
                                    // on a ridge, the span of the pillar at that end, built from
                                    // the ridge edge and that pillar's Length.
                                    int[] start_end = null;
                                    if (pillarV != null)
                                        start_end = pillarV.GetSpanRange();
                                    else {
                                        start_end = ridgeV.GetSpanRange();
                                        if (isStartX) {
                                            start_end[1] = start_end[0];
                                            // Not being pillarIsBZM guarantees a pillar on this
                                            // side of the ridge, so LeftPillar here and
                                            // RightPillar below are set.
                                            start_end[0] -= ridgeV.ridge.LeftPillar.Length;
                                        }
                                        else {
                                            start_end[0] = start_end[1];
                                            start_end[1] += ridgeV.ridge.RightPillar.Length;
                                        }
                                    }
                                    int mms = GeometryHelpers.Setup.GetLae(beamType, spec, false, true, false);
                                    if (isStartX) {
                                        // A start end targets Lae short of the range's second
                                        // edge. Example: range [400,1000], Lae 700, X 500 gives
                                        // 300 - 500 = -200.
                                        int va = start_end[1] - mms;
                                        ChongTu = va - pointX;
                                    }
                                    else {
                                        int va = start_end[0] + mms;
                                        ChongTu = pointX - va;
                                    }
                                    break;
                            }
                        }
                    }
                    else {
                        // Typed values use GetLae with its fourth flag false, unlike the true used
                        // above, and the result is negated, so a typed 100 becomes ChongTu -100.
                        int laeLength = GeometryHelpers.Setup.GetLae(beamType, spec, false, false, false);
                        ChongTu = GeometryHelpers.RoundToTenth(Exp.Eval(oldJG, false, "d", spec.ZJ.ToInt32(), "lae", laeLength));
                        ChongTu *= -1;
                    }

                    //修改
                    if (ChongTu == 0) continue;
                    editor.StartRecord();
                    editor.AddRecord(new Snow.RevokeModify(fuShi));
                    // At the start, the first connector's Span also drops by ChongTu, and the
                    // connector is removed when that would go below zero. Example: Span 300 with
                    // ChongTu 120 leaves 180; ChongTu 400 removes it; a negative ChongTu raises
                    // Span.
                    if (isStartX) {
                        GangJinPoint.TrimHeadInPlace(ref fuShi.points, ChongTu);
                        if (fuShi.Connectors != null && fuShi.Connectors.Count > 0) {
                            ConnPoint cpn = fuShi.Connectors[0];
                            int newV = (int)cpn.Span - ChongTu;
                            if (newV < 0) fuShi.Connectors.RemoveAt(0);
                            else {
                                cpn.Span = (uint)newV;
                                fuShi.Connectors[0] = cpn;
                            }
                        }
                    }
                    else {
                        GangJinPoint.TrimTailInPlace(ref fuShi.points, ChongTu);
                    }
                    // A piece spanning less than 50 after trimming is removed within the same
                    // record.
                    if (fuShi.points.Last().X - fuShi.points[0].X < 50) editor.Remove(fuShi);
                    editor.EndRecord();
                }
            }
            // Reached only with IsReady. The rules are the same for ChangGangJinView, but 未知 bars
            // are skipped, 左腰筋 is handled with 下部筋, and trimming uses TrimHead, TrimTail and
            // IsTooShort.
            while (true) {
                var selection = editor.SelectEntity("放标注的梁筋"
                + (String.IsNullOrEmpty(oldJG) ? "" : "\n(上次值[回车]恢复默认[调整值加上-]:" + oldJG + ")")
                , F => (F is ChangGangJinView));

                ChangGangJinView rebar = null;
                if (selection.Status == Snow.PromptStatus.Cancel || selection.Status == Snow.PromptStatus.None) return;
                if (selection.Status == Snow.PromptStatus.StringResult || selection.Status == Snow.PromptStatus.OK) {
                    string value = (selection.StringResult ?? "").Trim().ToLower();
                    if (selection.Status == Snow.PromptStatus.OK) value = oldJG;
                    rebar = (ChangGangJinView)selection.Value;
                    if (value == "off" || string.IsNullOrEmpty(value)) oldJG = "";
                    else if (regexJG.IsMatch(value)) {
                        var m3 = regexJG.Match(value);
                        oldJG = m3.Value;
                    }
                    else if (regex.IsMatch(value)) {
                        var m3 = regex.Match(value);
                        oldJG = m3.Value;
                    }
                    else oldJG = "";
                    if (rebar == null) continue;
                }

                //查看指向为左右钢筋
                var youzuo = rebar.GetPosition(selection.Point);
                if (youzuo == ToolWeiZhiEnum.中间) continue;
                bool isStartX = (youzuo == ToolWeiZhiEnum.开始);
                // GetStartSpec applies at the start and GetSpec at the end.
                JB_ZJ spec = isStartX ? rebar.GetStartSpec() : rebar.GetSpec();
                int ChongTu = 0;
                if (oldJG == "") {
                    var fsType = rebar.GetRebarType();
                    if (fsType == BeamGangJinType.未知)
                        continue;
                    if (isSupportBeam) //反转筋类型
                    {
                        if (fsType == BeamGangJinType.上部筋) fsType = BeamGangJinType.下部筋;
                        else if (fsType == BeamGangJinType.下部筋) fsType = BeamGangJinType.上部筋;
                    }
                    RidgeView ridgeV = null;
                    PillarView pillarV = null;
                    // The support is found at the bar's StartPoint or EndPoint.
                    Point3d p3d = (isStartX ? rebar.StartPoint : rebar.EndPoint).To3d();
                    foreach (PillarView p in pillarViews) {
                        if (p.IsWithinSpan(p3d)) {
                            pillarV = p;
                            break;
                        }
                    }
                    if (pillarV == null) {
                        foreach (RidgeView v in ridgeViews) {
                            if (v.ContainsPoint(p3d)) {
                                ridgeV = v;
                                break;
                            }
                        }
                    }
                    if (ridgeV == null && pillarV == null) {
                        continue;
                    }

                    if (pillarV != null && (isStartX && pillarV.PillarData.LeftRidge == null ||
                    !isStartX && pillarV.PillarData.RightRidge == null)) {
                        continue;
                    }

                    bool pillarIsBZM = false;
                    if (ridgeV != null) {
                        pillarIsBZM = isStartX && ridgeV.ridge.LeftPillar == null
                            || !isStartX && ridgeV.ridge.RightPillar == null;
                    }
                    int baoHu = pillarIsBZM && ridgeV != null ? GeometryHelpers.Setup.CY_XTLBaoHuCeng : 0;
                    int pointX = isStartX ? rebar.StartPoint.X : rebar.EndPoint.X;
                    int[] start_End = ridgeV != null ? ridgeV.GetSpanRange() : pillarV.GetSpanRange();
                    int Pillar_Span = ridgeV != null ? ridgeV.ridge.Length : pillarV.PillarData.Length;

                    if (pillarIsBZM) {
                        ChongTu = isStartX ? start_End[0] - pointX + baoHu
                            : pointX - start_End[1] + baoHu;
                    }
                    else {
                        switch (fsType) {
                            case BeamGangJinType.上部筋:
                                if (ridgeV != null) {
                                    ToolWeiZhiEnum zone = ridgeV.GetPositionZone(pointX);
                                    switch (zone) {
                                        case ToolWeiZhiEnum.开始: {
                                                if (isStartX) {
                                                    var input1 = GeometryHelpers.Setup.GetLae(beamType, spec, false, true, false);
                                                    var value = start_End[0] - input1;
                                                    ChongTu = value - pointX;
                                                }
                                                else {
                                                    var valueRu = GeometryHelpers.Setup.GetDaJieLen(beamType, GeometryHelpers.Setup.CY_JiaLiJin_TChang, spec, false);
                                                    var input1 = GeometryHelpers.RoundToTenth(start_End[0] + Pillar_Span * 0.66666 + valueRu);
                                                    ChongTu = pointX - input1;
                                                }
                                                break;
                                            }
                                        case ToolWeiZhiEnum.中间: {
                                                var input3 = GeometryHelpers.Setup.GetLae(beamType, spec, false, true, false);
                                                if (isStartX) {
                                                    var value = start_End[0] - input3;
                                                    ChongTu = value - pointX;
                                                }
                                                else {
                                                    var value = start_End[1] + input3;
                                                    ChongTu = pointX - value;
                                                }
                                                break;
                                            }
                                        case ToolWeiZhiEnum.结束: {
                                                if (isStartX) {
                                                    var daJie = GeometryHelpers.Setup.GetDaJieLen(beamType, GeometryHelpers.Setup.CY_JiaLiJin_TChang, spec, false);
                                                    var value = GeometryHelpers.RoundToTenth(start_End[1] - Pillar_Span * 0.33333333 - daJie);
                                                    ChongTu = value - pointX;
                                                }
                                                else {
                                                    var lae = GeometryHelpers.Setup.GetLae(beamType, spec, false, true, false);
                                                    var valueE = start_End[1] + lae;
                                                    ChongTu = pointX - valueE;
                                                }
                                                break;
                                            }
                                    }
                                }//梁上钢筋
                                else {
                                    int l = 0, r = 0;
                                    BeamSize beam = new BeamSize();
                                    if (pillarV.PillarData.LeftRidge != null) {
                                        l = pillarV.PillarData.LeftRidge.Length;
                                        if (isStartX) beam = pillarV.PillarData.LeftRidge.JieMian;
                                    }
                                    if (pillarV.PillarData.RightRidge != null) {
                                        r = pillarV.PillarData.RightRidge.Length;
                                        if (!isStartX) beam = pillarV.PillarData.RightRidge.JieMian;
                                    }
                                    var input1 = GeometryHelpers.Setup.GetGarvoriaYanShenChangDu(rebar.Pai + 1, (isStartX ? l : r)
                                        , (isStartX ? r : l), beam.Width, beam.MaxHeight, spec);
                                    if (isStartX) {
                                        var v = start_End[0] - input1;
                                        ChongTu = v - pointX;
                                    }
                                    else {
                                        var v = start_End[1] + input1;
                                        ChongTu = pointX - v;
                                    }
                                }
                                break;
                            case BeamGangJinType.下部筋:
                            case BeamGangJinType.左腰筋:
                                int[] start_end = null;
                                if (pillarV != null)
                                    start_end = pillarV.GetSpanRange();
                                else {
                                    start_end = ridgeV.GetSpanRange();
                                    if (isStartX) {
                                        start_end[1] = start_end[0];
                                        start_end[0] -= ridgeV.ridge.LeftPillar.Length;
                                    }
                                    else {
                                        start_end[0] = start_end[1];
                                        start_end[1] += ridgeV.ridge.RightPillar.Length;
                                    }
                                }
                                int mms = 0;
                                if (fsType == BeamGangJinType.左腰筋) {
                                    // 左腰筋 takes its length from the first CalcLae value with
                                    // pillar length 0 and garvoriaRZ 2. Other bottom bars use GetLae.
                                    int[] laeValues = GeometryHelpers.Setup.CalcLae(fsType, spec, 0, 0, beamType, 2, rebar.layerKey.Tier == 1, true);
                                    mms = laeValues[0];
                                }
                                else mms = GeometryHelpers.Setup.GetLae(beamType, spec, false, true, false);
                                if (isStartX) {
                                    var va = start_end[1] - mms;
                                    ChongTu = va - pointX;
                                }
                                else {
                                    var va = start_end[0] + mms;
                                    ChongTu = pointX - va;
                                }
                                break;
                        }
                    }
                }
                else {
                    int laeLength = GeometryHelpers.Setup.GetLae(beamType, spec, false, false, false);
                    ChongTu = GeometryHelpers.RoundToTenth(Exp.Eval(oldJG, false, "d", spec.ZJ.ToInt32(), "lae", laeLength));
                    ChongTu *= -1;
                }

                //修改
                if (ChongTu == 0) continue;
                editor.StartRecord();
                editor.AddRecord(new Snow.RevokeModify(rebar));
                if (isStartX) rebar.TrimHead(ChongTu, true); else rebar.TrimTail(ChongTu);
                // IsTooShort here takes the place of the 50-unit test in the piece path.
                if (rebar.IsTooShort()) editor.Remove(rebar);
                editor.FinishRecord();
            }
        }

        /// <summary>
        /// Draws a new bar as a polyline of picked points, using the spec held in
        /// Setup.Main_SL_JB_ZJ. Typed text at the first prompt replaces that spec and is saved.
        /// </summary>
        internal static void DrawRebarLayout(Snow.Editor editor) {
            Point3d ptStart = new Point3d();

            while (true) {
                var p = editor.GetPoint("位置点(按Enter输入标注):" + GeometryHelpers.Setup.Main_SL_JB_ZJ.ToString() + ":");
                if (p.Status == Snow.PromptStatus.StringResult) {
                    // The (SL_JB_ZJ) cast on a string uses that type's explicit conversion
                    // operator, so the accepted forms are whatever that operator takes.
                    GeometryHelpers.Setup.Main_SL_JB_ZJ = (SL_JB_ZJ)p.StringResult;
                    GeometryHelpers.Setup.Save();//保持后面的代数 并重新保存
                    continue;
                }
                // Statuses other than OK and StringResult end the command before anything is
                // drawn.
                if (p.Status != Snow.PromptStatus.OK) return;
                ptStart = p.Value;
                break;
            }
            List<Point2d> pts = new List<Point2d>() { ptStart.To2d(), ptStart.To2d() };
            PolylineJig polylineJig = new PolylineJig(pts, GeometryHelpers.Setup.Main_SL_JB_ZJ);
            while (true) {
                var p = editor.GetPoint("终点(按Enter输入标注):" + GeometryHelpers.Setup.Main_SL_JB_ZJ.ToString() + ":", polylineJig);
                // Cancel and RightClick discard the bar. Any other non-OK status ends point input
                // and builds the bar.
                if (p.Status == Snow.PromptStatus.Cancel) return;
                if (p.Status == Snow.PromptStatus.RightClick) return;
                if (p.Status != Snow.PromptStatus.OK) {
                    break;
                }
                polylineJig.SetLastPoint(p.Value);
                // A new jig is built after each point with the current Setup spec.
                polylineJig = new PolylineJig(pts, GeometryHelpers.Setup.Main_SL_JB_ZJ);
            }
            // RemoveLastPointView gives the bar, or null, in which case nothing is added.
            ChangGangJinView rebar = polylineJig.RemoveLastPointView();
            if (rebar == null) return;
            editor.StartRecord();
            editor.AddEntity(rebar, true);
            editor.FinishRecord();
        }

        /// <summary>
        /// Draws a PartitionLine through picked points. The list always ends with a spare copy of
        /// the last point, dropped when input ends.
        /// </summary>
        internal static void DrawPartitionLine(Snow.Editor editor) {
            var startPoint = editor.GetPoint("起点");
            if (startPoint.Status != Snow.PromptStatus.OK) return;
            List<Point2d> pts = new List<Point2d>() { startPoint.Value.To2d(), startPoint.Value.To2d() };
            // rotP is the last chosen point, handed to each new jig.
            Point3d rotP = startPoint.Value;
            while (true) {
                var p = editor.GetPoint("中间点", new PartitionLineJig(pts, rotP));
                if (p.Status != Snow.PromptStatus.OK) {
                    break;
                }
                rotP = p.Value;
                // Example: start A, then pick B, turns [A,A] into [A,B,B]. Ending then leaves
                // three entries, and dropping the last gives [A,B].
                pts[pts.Count - 1] = rotP.To2d();//顶替上次
                pts.Add(rotP.To2d());
            }
            // With no point beyond the start the list has two entries and nothing is drawn.
            if (pts.Count < 3) return;
            pts.RemoveAt(pts.Count - 1);//增加后弹出
            PartitionLine partitionLine = new PartitionLine(pts);
            // When IsDel returns true nothing is added.
            if (partitionLine.IsDel()) return;
            editor.StartRecord();
            editor.AddEntity(partitionLine, true);
            editor.FinishRecord();
        }

        /// <summary>
        /// Draws a plain 2D polyline through picked points on layer 自创线. A point for which
        /// IsAdd(point, 10) returns true is not added.
        /// </summary>
        internal static void DrawFreePolyline(Snow.Editor editor) {
            var startPoint = editor.GetPoint("起点");
            if (startPoint.Status != Snow.PromptStatus.OK) return;
            SelLineJig lineJig = new SelLineJig(startPoint.Value);
            lineJig.IsDrawLine = true;
            while (true) {
                var p = editor.GetPoint("中间点", lineJig);
                if (p.Status != Snow.PromptStatus.OK) {
                    break;
                }
                if (lineJig.IsAdd(p.Value, 10)) continue;
                lineJig.Add(p.Value);
                // After each added point a new jig is built from a copy of the point list.
                lineJig = new SelLineJig(lineJig.List.ToList());
            }
            if (lineJig.Count < 1) return;
            editor.StartRecord();
            // The layer is set after AddEntity, still inside the same record.
            Snow.AcPolyline2D poly = new Snow.AcPolyline2D(lineJig.GetPoints(), 1, false);
            editor.AddEntity(poly, true);
            poly.Layer = "自创线";
            editor.FinishRecord();
        }

        /// <summary>
        /// Adds a BeamKou to a picked ridge at the pick point. Typed numbers set the width kept in
        /// Setup.Main_GarvoriaKouWidth, which goes into the BeamKou's Id.
        /// </summary>
        internal static void SetBeamOpeningWidth(Snow.Editor editor) {
            while (true) {
                RidgeView rdg = null;
                var selection = editor.SelectEntity("选择梁，输入其支座宽，当前默认" + GeometryHelpers.Setup.Main_GarvoriaKouWidth.ToString() +
                                                    "\n箍筋加密时，柱子与梁的交接处将无箍筋"
                                                    , F => (F is RidgeView));
                if (selection.Status == Snow.PromptStatus.Cancel || selection.Status == Snow.PromptStatus.None) return;
                // A typed number below 50 becomes 200, so 30 gives 200 and 300 stays 300. A result
                // whose StringResult is empty also enters here and only reads the ridge.
                if (selection.Status == Snow.PromptStatus.StringResult || selection.StringResult == "") {
                    if (selection.StringResult != "") {
                        var d = GeometryHelpers.ParseFirstInt(selection.StringResult);
                        if (d < 50) d = 200;
                        GeometryHelpers.Setup.Main_GarvoriaKouWidth = d;
                        GeometryHelpers.Setup.Save();
                    }
                    rdg = (RidgeView)selection.Value;
                    if (rdg == null) continue;
                }

                List<RingJinView> existinglist = BeamDrawing2.CollectRingJins(editor);
                RingJinStruct? existinSt = RingJinView.FindRingStruct(existinglist
                    , GeometryHelpers.RoundToTenth(selection.Point.X));
                BeamKou beamKou = new BeamKou();
                // Length comes from Setup.ConfigurationText through the SL_JB_ZJ conversion, and
                // restraint is on for this command.
                beamKou.Length = (SL_JB_ZJ)GeometryHelpers.Setup.ConfigurationText;
                beamKou.SetRestraint(true);
                beamKou.Tesuri = 0;
                GuJinData Ring_Data = rdg.ridge.Ring;
                int HH = Math.Max(Ring_Data.JJ1, Ring_Data.JJ2);
                if (existinSt.HasValue) HH = existinSt.Value.Spacing;
                // GetRingSpec turns the spacing into an SL_JB_ZJ whose SL, JB and ZJ fill Tesuri
                // and Repellent.
                SL_JB_ZJ jbzj = GeometryHelpers.Setup.GetRingSpec(HH);
                beamKou.Tesuri = jbzj.SL;
                beamKou.Repellent = new JB_ZJ(jbzj.JB, jbzj.ZJ);

                // Id is the width plus 100, so 200 gives 300. The ushort cast is unchecked by
                // default, so widths above 65435 wrap around.
                beamKou.Id = (ushort)(GeometryHelpers.Setup.Main_GarvoriaKouWidth + 100);
                editor.StartRecord();
                editor.AddRecord(new Snow.RevokeModify(rdg));
                rdg.AddHanger(beamKou, selection.Point);
                editor.FinishRecord();
            }
        }

        /// <summary>
        /// Picking a ridge adds a BeamKou as in SetBeamOpeningWidth. Picking a bar updates the ring
        /// that owns the pick X over a range taken from a joint on the bar, or from its overlap
        /// with a second picked bar.
        /// </summary>
        internal static void EditRingSpacing(Snow.Editor editor) {
            // The ring list is collected once for the whole command, before the loop.
            List<RingJinView> existinglist = BeamDrawing2.CollectRingJins(editor);
            while (true) {
                Snow.Entity selected = null;
                var selection = editor.SelectEntity("选择梁或箍筋，输入其支座宽，当前默认" + GeometryHelpers.Setup.Main_GarvoriaKouWidth.ToString()
                                                + "\n箍筋加密时，柱子与梁的交接处将无箍筋"
                                                , F => (F is BaseGangJinView || F is RidgeView));
                if (selection.Status == Snow.PromptStatus.Cancel || selection.Status == Snow.PromptStatus.None) return;
                if (selection.Status == Snow.PromptStatus.StringResult || selection.StringResult == "") {
                    if (selection.StringResult != "") {
                        var d = GeometryHelpers.ParseFirstInt(selection.StringResult);
                        if (d < 50) d = 200;
                        GeometryHelpers.Setup.Main_GarvoriaKouWidth = d;
                        GeometryHelpers.Setup.Save();
                    }
                    selected = selection.Value;
                    if (selected == null) continue;
                }
                if (selected is RidgeView) {
                    RidgeView ridgeView = (RidgeView)selected;

                    editor.StartRecord();
                    editor.AddRecord(new Snow.RevokeModify(ridgeView));
                    RingJinStruct? existinSt = RingJinView.FindRingStruct(existinglist
                                                   , GeometryHelpers.RoundToTenth(selection.Point.X));
                    BeamKou beamKou = new BeamKou();
                    // Restraint is off here and no Length is set, unlike SetBeamOpeningWidth.
                    beamKou.SetRestraint(false);
                    beamKou.Tesuri = 0;
                    GuJinData Ring_Data = ridgeView.ridge.Ring;
                    int HH = Math.Max(Ring_Data.JJ1, Ring_Data.JJ2);
                    if (existinSt.HasValue) HH = existinSt.Value.Spacing;
                    SL_JB_ZJ jbzj = GeometryHelpers.Setup.GetRingSpec(HH);
                    beamKou.Tesuri = jbzj.SL;
                    beamKou.Repellent = new JB_ZJ(jbzj.JB, jbzj.ZJ);
                    beamKou.Id = (ushort)(GeometryHelpers.Setup.Main_GarvoriaKouWidth + 100);
                    ridgeView.AddHanger(beamKou, selection.Point);
                    editor.FinishRecord();
                    continue;
                }
                // Bar picks need rings. A pick with no owning ring at the rounded X is ignored.
                if (existinglist == null || existinglist.Count == 0) continue;
                RingJinView ring = RingJinView.FindOwnerView(existinglist,
                    GeometryHelpers.RoundToTenth(selection.Point.X));
                if (ring == null) continue;
                int[] dlist_AN = null;
                BaseGangJinView newadd = (BaseGangJinView)selected;
                if (newadd.GetRebarType() != BeamGangJinType.左腰筋) {
                    Point3d hitPoint = selection.Point;
                    // FindJoint can move hitPoint through ref, and the range is centred on the
                    // returned point. Example: hit X 5000 and joint Length 800 give [4600,
                    // RebarSpacing, 800].
                    ConnPoint? conn = newadd.FindJoint(ref hitPoint, true);
                    if (conn.HasValue) {
                        int n = conn.Value.Length;
                        dlist_AN = new int[3] {
                            GeometryHelpers.RoundToTenth(hitPoint.X - n * 0.5),
                            GeometryHelpers.Setup.RebarSpacing, n
                        };//起点偏移 间距 疏密部分长度
                    }
                }
                // For 左腰筋, or when no joint is found, the range is the overlap of the picked bar
                // with a neighbour picked next. A non-OK pick or a null overlap skips.
                if (dlist_AN == null) {
                    var ss = editor.SelectEntity("选择毗邻腰筋",
                        F => (F is BaseGangJinView));
                    if (ss.Status != Snow.PromptStatus.OK) continue;
                    BaseGangJinView neighbor = (BaseGangJinView)ss.Value;
                    dlist_AN = neighbor.GetOverlap(newadd);
                    if (dlist_AN == null) continue;
                    // The overlap's spacing slot is replaced with RebarSpacing, as in the joint
                    // case.
                    dlist_AN[1] = GeometryHelpers.Setup.RebarSpacing;
                }
                // Ranges shorter than one spacing are skipped; with spacing 100, a length of 80 is
                // skipped.
                if (dlist_AN[2] < GeometryHelpers.Setup.RebarSpacing)
                    continue;

                Snow.RevokeModify rewriteRm = new Snow.RevokeModify(ring);
                editor.StartRecord();
                // The ring is recorded only when HitTestRange returns true; the record is opened
                // and closed either way.
                if (ring.HitTestRange(dlist_AN)) editor.AddRecord(rewriteRm);
                editor.FinishRecord();
            }
        }

        /// <summary>
        /// Aligns bars in the folded-beam editor: the first bar picked is the reference, and each
        /// bar picked after it takes the reference's height (MovePoint Y), one undo step each.
        /// </summary>
        internal static void AlignRebars(Snow.Editor editor) {
            var first = editor.SelectEntity("AlignRebars", F => F is PingGangJinView);
            if (first.Status != Snow.PromptStatus.OK) return;
            PingGangJinView reference = (PingGangJinView)first.Value;
            while (true) {
                // The reference itself is filtered out of the later picks.
                var selection = editor.SelectEntity("AlignRebars", F => F is PingGangJinView && F != reference);
                if (selection.Status != Snow.PromptStatus.OK) return;
                PingGangJinView bar = (PingGangJinView)selection.Value;
                editor.StartRecord();
                editor.AddRecord(new Snow.RevokeModify(bar));
                // Only Y changes, to the reference's MovePoint Y; X is kept and Z is set to 0.
                bar.SetMovePoint(new Vector3d(bar.MovePoint.X, reference.MovePoint.Y, 0));
                // Created is called on the changed bar inside the record.
                editor.Created(bar);
                editor.FinishRecord();
            }
        }

        /// <summary>
        /// Calls HasRingAt on the picked ring at the rounded pick X and records the ring only when
        /// it returns true, with one record per pick.
        /// </summary>
        internal static void TrimRingJin(Snow.Editor editor) {
            while (true) {
                var selection = editor.SelectEntity("选择桩体"
                                    , F => (F is RingJinView));
                if (selection.Status != Snow.PromptStatus.OK) return;
                Snow.RevokeModify revokeModify = new Snow.RevokeModify(selection.Value);
                RingJinView ring = (RingJinView)selection.Value;
                editor.StartRecord();
                if (ring.HasRingAt(GeometryHelpers.RoundToTenth(selection.Point.X))) editor.AddRecord(revokeModify);
                editor.FinishRecord();
            }
        }

        /// <summary>
        /// Copies from one source to many targets. Without IsReady, a GangJinFuShi source is copied
        /// onto each later GangJinFuShi target, and that loop leaves only by return. With IsReady,
        /// a BaseGangJinView source of known category is copied with ToolCopyGangJinType.不伸入支座.
        /// </summary>
        internal static void CopyRebarProperties(Snow.Editor editor) {
            if (!BeamRebarArranger.IsReady) {
                var source = editor.SelectEntity("选择锚入直钢筋",
                   F => (F is GangJinFuShi));
                if (source.Status != Snow.PromptStatus.OK) return;
                GangJinFuShi sourceRebar = (GangJinFuShi)source.Value;
                while (true) {
                    var target = editor.SelectEntity("选择已注钢筋",
                        F => (F is GangJinFuShi));
                    if (target.Status != Snow.PromptStatus.OK) return;
                    GangJinFuShi targetRebar = (GangJinFuShi)target.Value;
                    editor.StartRecord();
                    editor.AddRecord(new Snow.RevokeModify(targetRebar));
                    targetRebar.CopyFrom(sourceRebar);
                    editor.EndRecord();
                }
            }
            BaseGangJinView sourceView = null;
            while (true) {
                var source = editor.SelectEntity("选择已注钢筋",
                    F => (F is BaseGangJinView));
                if (source.Status != Snow.PromptStatus.OK) return;
                sourceView = (BaseGangJinView)source.Value;
                // Sources of unknown category are refused and the prompt repeats.
                if (sourceView.GetCategory() == BeamGangJinType.未知) continue;
                break;
            }
            while (true) {
                var target = editor.SelectEntity("选择变注钢筋",
                    F => (F is BaseGangJinView));
                if (target.Status != Snow.PromptStatus.OK) return;
                BaseGangJinView targetView = (BaseGangJinView)target.Value;
                // Targets of unknown category are skipped without a record.
                if (targetView.GetCategory() == BeamGangJinType.未知) continue;
                editor.StartRecord();
                editor.AddRecord(new Snow.RevokeModify(targetView));
                targetView.CopyFrom(sourceView, ToolCopyGangJinType.不伸入支座);
                editor.EndRecord();
            }
        }
        /// <summary>
        /// Merges several picked bars into the first one kept. Bars where IsCopyOrZiYouHua is true
        /// are skipped, and later bars join only when IsSameAs the first kept one. At least two
        /// must remain for anything to happen.
        /// </summary>
        internal static void MergeRebars(Snow.Editor editor) {
            List<BaseGangJinView> mergeList = new List<BaseGangJinView>();
            var selection = editor.SelectEntityS("选择钢筋列表",
                 F => (F is BaseGangJinView));
            if (selection.Status != Snow.PromptStatus.OK) return;
            foreach (Snow.Entity entity in selection.Value) {
                // The filter admits only BaseGangJinView, so the as-cast yields the bar.
                BaseGangJinView rebar = entity as BaseGangJinView;
                if (rebar.IsCopyOrZiYouHua()) continue;
                bool sameKind = mergeList.Count == 0 || mergeList[0].IsSameAs(rebar, false);
                if (sameKind) mergeList.Add(rebar);
            }
            if (mergeList.Count > 1) {
                editor.StartRecord();
                BaseGangJinView target = mergeList[0];
                // Only the target gets a RevokeModify; the absorbed bars are removed with
                // editor.Remove inside the same record.
                editor.AddRecord(new Snow.RevokeModify(target));
                mergeList.RemoveAt(0);
                // AbsorbBars runs before the bars leave the drawing; the loop then empties the
                // list.
                target.AbsorbBars(mergeList);
                while (mergeList.Count > 0) {
                    editor.Remove(mergeList[0]);
                    mergeList.RemoveAt(0);
                }
                editor.FinishRecord();
            }
        }
        /// <summary>
        /// Shifts a picked ridge sideways by margin along its normal rotated by Rotate90. Typed
        /// digits set margin for later picks, and the default is 50.
        /// </summary>
        internal static void OffsetRidgeElevation(Snow.Editor editor) {
            int margin = 50;
            while (true) {
                var ss = editor.SelectEntity("选择梁，加宽钢筋范围" + margin.ToString() + "\n(按空格使用右键加宽)",
                     F => (F is RidgeView));
                if (ss.Status == Snow.PromptStatus.Cancel || ss.Status == Snow.PromptStatus.None) return;
                if (ss.Status == Snow.PromptStatus.StringResult || ss.StringResult == "") {
                    if (ss.StringResult != "") {
                        var sRegex = new Regex(
                            @"\d+");
                        var newText = Regex.Match(ss.StringResult, sRegex.ToString());
                        // Only the first run of digits is used. int.Parse throws OverflowException
                        // for a run beyond the int range.
                        if (newText.Success) margin = int.Parse(newText.Value);
                    }
                    if (ss.Value == null) continue;
                    UtilityBeam.Ridge ridge7 = ((RidgeView)ss.Value).ridge;
                    Vector2d vector = ridge7.GetNormal().Rotate90() * margin;
                    BasePoint ppoint = ridge7.startPoint;
                    ppoint.Point += vector;
                    ridge7.startPoint = ppoint;
                    // The start point is moved by the vector, then OffsetNode applies the same
                    // vector and margin through the ridge's view.
                    ridge7.view.OffsetNode(ridge7, vector, margin);
                    ridge7.view.editor.ClearSelectionFlags();
                }
            }
        }

        /// <summary>
        /// Returns the ridge with a span edge nearest to startX or endX among ridges overlapping
        /// [startX, endX]. The list is edited in place, so callers pass a copy made with ToList. A
        /// single-entry list is returned without the overlap test, and no overlap gives null.
        /// </summary>
        internal static UtilityBeam.Ridge FindNearestRidge(List<RidgeView> ridgeList, int startX, int endX, bool fromStart) {
            if (ridgeList == null || ridgeList.Count == 0) return null;
            if (ridgeList.Count == 1) {
                return ridgeList[0].ridge;
            }

            // Walking backwards keeps RemoveAt from shifting entries not yet checked.
            for (int i = ridgeList.Count - 1; i >= 0; i--) {
                var rv = ridgeList[i];
                int[] xPoints = rv.GetSpanRange();
                int overlapStart = Math.Max(xPoints[0], startX);
                int overlapEnd = Math.Min(xPoints[1], endX);
                if (overlapStart > overlapEnd) ridgeList.RemoveAt(i);
            }
            if (ridgeList.Count == 0) return null;
            // The reference is startX when fromStart is set, else endX.
            int reference = fromStart ? startX : endX;
            // Example: reference 5000 with spans [0,4000] and [4500,9000] gives distances 1000 and
            // 500, so the second wins. OrderBy keeps list order on ties.
            ridgeList = ridgeList.OrderBy(F => {
                int[] points = F.GetSpanRange();
                int sx = Math.Abs(points[0] - reference);
                int ex = Math.Abs(points[1] - reference);
                return Math.Min(sx, ex);
            }).ToList();
            return ridgeList[0].ridge;
        }
        /// <summary>
        /// Places one red DbMText with fixed text on layer CJZJJ at a picked point in one record,
        /// then redraws and commits.
        /// </summary>
        internal static void InsertNoteText(Snow.Editor editor) {
            editor.ClearSeleEntityS();
            var insertPoint = editor.GetPoint("输入绞筋范围,首点后尽量在C、X或B、Y层放置非构件线范围，以便未来调整或者冲突。连击跟随鼠标创建");
            if (insertPoint.Status != Snow.PromptStatus.OK) return;
            editor.StartRecord();
            Snow.DbMText mtext = new Snow.DbMText(insertPoint.Value, "绞筋直径", 350, 8, 0, 0.7);
            mtext.Color = Color.Red;
            mtext.Layer = "CJZJJ";
            editor.AddEntity(mtext, true);
            editor.EndRecord();
            editor.Created(null);
            editor.Draw();
            editor.Commit();
        }
        /// <summary>
        /// Writes hook text on one end of picked ChangGangJinView bars. Values above 8 write a
        /// fixed label. Modes up to 8 build text from the nearest ridge's section, the bar's Pai
        /// and spec, and Setup values, with HJ in front for 上部筋.
        /// </summary>
        internal static void ApplyHookNoteText(Snow.Editor editor) {
            if (HookTextMode == -1) return;
            UtilityViewBase view = BeamDrawing2.FindFocus(editor);
            if (view == null) {
                editor.MsgBox("暂无布置说明");
                return;
            }
            BeamType beamType = view.BeamType;
            // Modes not listed keep this label. Modes 1 to 8 replace it in the switch below, and
            // any mode of 8 or less still gets HJ for 上部筋.
            string defaultText = "变注腰筋(4)";
            switch (HookTextMode) {
                case 9: defaultText = "变注腰筋(4-11)"; break;
                case 10: defaultText = "变注上部钢筋(1-14)"; break;
                case 11: defaultText = "梁支座筋(9)"; break;
                case 12: defaultText = "中间支座筋(10)"; break;
                case 13: defaultText = "梁上部加腋钢筋(12)"; break;
                case 14: defaultText = "梁下部加腋钢筋(13)"; break;
                case 15: defaultText = "下筋锚入伸长(16)"; break;
            }

            // Ridges are collected once per run and copied for each FindNearestRidge call.
            List<RidgeView> ridgeViews = BeamDrawing2.CollectRidges(editor);  //当前所有的梁
            while (true) {
                var selection = editor.SelectEntity("选择梁钢筋"
                      , F => (F is ChangGangJinView));
                if (selection.Status != Snow.PromptStatus.OK) return;
                ChangGangJinView gangJin = (ChangGangJinView)selection.Value;
                var type = gangJin.GetRebarType();
                // 未知 and 垂直加腋筋 bars are skipped.
                if (type == BeamGangJinType.未知 || type == BeamGangJinType.垂直加腋筋) continue;
                var youzuo = gangJin.GetPosition(selection.Point);
                // A pick in the middle zone is ignored; otherwise the zone picks which end's hook
                // is written.
                if (youzuo == ToolWeiZhiEnum.中间) continue;
                bool isStartX = (youzuo == ToolWeiZhiEnum.开始);
                string hookStr = defaultText;
                editor.StartRecord();
                editor.AddRecord(new Snow.RevokeModify(gangJin));
                if (HookTextMode <= 8) {
                    // The spec at the chosen end feeds CalcWanGou and the 20-times-ZJ arguments.
                    JB_ZJ size = isStartX ? gangJin.GetStartSpec() : gangJin.GetSpec();
                    // FindNearestRidge removes entries, hence the copy. Without a ridge the
                    // section is an empty BeamSize.
                    Ridge ridgef = FindNearestRidge(ridgeViews.ToList(), gangJin.StartPoint.X, gangJin.EndPoint.X, isStartX);
                    BeamSize beam = ridgef != null ? ridgef.JieMian : new BeamSize();
                    // mohu is empty for 上部筋 and 1 for other types; modes 2 to 8 put it at the
                    // front of the text.
                    string mohu = type == BeamGangJinType.上部筋 ? "" : "1";
                    // weiHeight starts at MaxHeight. In modes 2 to 8 a nonzero Height2 lowers it
                    // to the smaller of Height1 and Height2, and above 800 gjLJ rises from 45 to
                    // 60. Example: heights 900 and 700 give 700, so gjLJ stays 45.
                    int weiHeight = beam.MaxHeight;
                    int gjLJ = 45;
                    switch (HookTextMode) {
                        case 1:
                            hookStr = "d=auto;lae;c=90";
                            // pipeijue is 1 with no pillar on that side of the ridge, 0 when that
                            // pillar has no ridge beyond it, else 2. Only 上部筋 with a ridge is
                            // checked, and only pipeijue 1 lowers weiHeight.
                            int pipeijue = 2;
                            if (type == BeamGangJinType.上部筋 && ridgef != null) {
                                if (isStartX) {
                                    if (ridgef.LeftPillar == null) pipeijue = 1;
                                    else if (ridgef.LeftPillar.LeftRidge == null) pipeijue = 0;
                                }
                                else {
                                    if (ridgef.RightPillar == null) pipeijue = 1;
                                    else if (ridgef.RightPillar.RightRidge == null) pipeijue = 0;
                                }
                                if (pipeijue == 1 && beam.Height2 != 0)
                                    weiHeight = Math.Min(beam.Height1, beam.Height2);
                            }
                            // CalcWanGou receives the section width, weiHeight, pipeijue and the
                            // ridge's twist flag, with zeros for the other lengths.
                            hookStr = string.Format(hookStr, GeometryHelpers.Setup.CalcWanGou(
                                type, beamType, size, gangJin.Pai,
                                0, beam.Width, weiHeight
                                    , 0, pipeijue, 0, ridgef != null && ridgef.Twist.IsN));
                            break;
                        case 2:
                            int CRH_cr = 200;
                            if (type == BeamGangJinType.上部筋) {
                                if (beam.Height2 != 0)
                                    weiHeight = Math.Min(beam.Height1, beam.Height2);
                                if (weiHeight > 800) gjLJ = 60;
                                // ComputeSpan of weiHeight and gjLJ replaces the 200 default only
                                // for 上部筋.
                                CRH_cr = GeometryHelpers.Setup.ComputeSpan(weiHeight, gjLJ);
                            }
                            hookStr = string.Format(mohu + gjLJ + ";a=200;r=();c=80;code=r", CRH_cr);
                            break;
                        case 3:
                            int XTLw = 200;
                            if (type == BeamGangJinType.上部筋) {
                                if (beam.Height2 != 0) weiHeight = Math.Min(beam.Height1,
                                    beam.Height2);
                                if (weiHeight > 800) gjLJ = 60;
                                XTLw = GeometryHelpers.Setup.ComputeSpan(weiHeight, gjLJ);
                            }
                            hookStr = mohu + gjLJ + ";* 0.5代;d=r="
                                + gjLJ + ";a=200;code=r,;* 0.5代;d=r-" + GeometryHelpers.Setup.MJ_0_Height_Bottom;
                            hookStr = string.Format(hookStr, XTLw);
                            break;
                        case 4:
                            int shenR4 = 200;
                            // For 左腰筋 the value is the section width less 50, or 200 with no
                            // width, so width 300 gives 250. Other types take ComputeSpan with its
                            // third flag set, less Pai times ContractionAllowance for 上部筋 or
                            // ZoomStep otherwise.
                            if (type == BeamGangJinType.左腰筋) shenR4 = beam.Width != 0 ? beam.Width - 50 : 200;
                            else {
                                if (beam.Height2 != 0) weiHeight = Math.Min(beam.Height1, beam.Height2);
                                if (weiHeight > 800) gjLJ = 60;
                                shenR4 = GeometryHelpers.Setup.ComputeSpan(weiHeight, gjLJ, true)
                                    - gangJin.Pai
                                    * (type == BeamGangJinType.上部筋 ?
                                    GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
                            }
                            hookStr = mohu + ";a=0.4i;* 0.5代;code=r,a=;代;code=r-" + GeometryHelpers.Setup.MJ_0_Height_Bottom;
                            hookStr = string.Format(hookStr, shenR4);
                            break;
                        case 5:
                            int shenR5 = 200;
                            if (type == BeamGangJinType.左腰筋) {
                                shenR5 = beam.Width != 0 ? beam.Width - 50 : 200;
                            }
                            else {
                                if (beam.Height2 != 0) weiHeight = Math.Min(beam.Height1, beam.Height2);
                                if (weiHeight > 800) gjLJ = 60;
                                shenR5 = GeometryHelpers.Setup.ComputeSpan(weiHeight, gjLJ, true)
                                    - gangJin.Pai
                                    * (type == BeamGangJinType.上部筋 ?
                                    GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
                            }
                            hookStr = mohu + ";a=0.4i;* 0.5代;code=r,a=;代;code=r" + GeometryHelpers.Setup.MJ_0_Height_Bottom;
                            hookStr = string.Format(hookStr, shenR5);
                            break;
                        case 6:
                            int shenR6 = 200;
                            if (type == BeamGangJinType.左腰筋) {
                                shenR6 = beam.Width != 0 ? beam.Width - 50 : 200;
                            }
                            else {
                                if (beam.Height2 != 0) weiHeight = Math.Min(beam.Height1, beam.Height2);
                                if (weiHeight > 800) gjLJ = 60;
                                shenR6 = GeometryHelpers.Setup.ComputeSpan(weiHeight, gjLJ, true)
                                    - gangJin.Pai
                                    * (type == BeamGangJinType.上部筋 ?
                                    GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
                            }
                            hookStr = mohu + ";1/3;96;code=r,a=" + GeometryHelpers.Setup.MJ_0_Height_Bottom + ";代;code=r";
                            // Mode 6 also passes the value less 70 as a second format argument.
                            hookStr = string.Format(hookStr, shenR6, shenR6 - 70);
                            break;
                        case 7:
                            int shenR7 = 200;
                            if (type == BeamGangJinType.左腰筋) shenR7 = beam.Width != 0 ? beam.Width - 50 : 200;
                            else {
                                if (beam.Height2 != 0) weiHeight = Math.Min(beam.Height1, beam.Height2);
                                if (weiHeight > 800) gjLJ = 60;
                                shenR7 = GeometryHelpers.Setup.ComputeSpan(weiHeight, gjLJ, true)
                                    - gangJin.Pai
                                    * (type == BeamGangJinType.上部筋 ?
                                    GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
                            }
                            hookStr = mohu + ";0.25a;7.5d;39d+175d;* 0.5代;code=r,a=;代;code=r-" + GeometryHelpers.Setup.MJ_0_Height_Bottom +
                             ";min{{39d,300}}+max{{cm,175}}+,300}};";
                            // Mode 7 passes the value, the value less 70, and 20 times size's ZJ.
                            hookStr = string.Format(hookStr, shenR7, shenR7 - 70, 20 * size.ZJ.ToInt32());
                            break;
                        case 8:
                            int jiA3 = 200;
                            if (type == BeamGangJinType.左腰筋) jiA3 = beam.Width != 0 ? beam.Width - 50 : 200;
                            else {
                                if (beam.Height2 != 0) weiHeight = Math.Min(beam.Height1, beam.Height2);
                                if (weiHeight > 800) gjLJ = 60;
                                jiA3 = GeometryHelpers.Setup.ComputeSpan(weiHeight, gjLJ, true)
                                    - gangJin.Pai
                                    * (type == BeamGangJinType.上部筋 ?
                                    GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
                            }
                            hookStr = mohu + "15d+10d+" + GeometryHelpers.Setup.MJ_0_Height_Bottom + "锚入"
                                + gjLJ + ";"
                                + gjLJ + ";250a心高拉筋";
                            // Mode 8 passes its value, ComputeSpan of that value with gjLJ, and 20
                            // times ZJ.
                            int xgLJ = GeometryHelpers.Setup.ComputeSpan(jiA3, gjLJ);
                            hookStr = string.Format(hookStr, jiA3, xgLJ
                                , 20 * size.ZJ.ToInt32());
                            break;
                    }
                    if (type == BeamGangJinType.上部筋 && HookTextMode < 9)
                        hookStr = "HJ" + hookStr;
                }
                // The text replaces the hook at the chosen end, one record per pick.
                if (isStartX) gangJin.StartHook = hookStr;
                else gangJin.EndHook = hookStr;
                editor.FinishRecord();
            }
        }
        /// <summary>
        /// The same hook text command for GangJinFuShi picks. Type, position, spec and Pai come
        /// from the owning View, the labels carry no numbers, and several formula texts differ from
        /// ApplyHookNoteText.
        /// </summary>
        internal static void ApplyHookNoteTextToBeams(Snow.Editor editor) {
            if (HookTextMode == -1) return;
            UtilityViewBase view = BeamDrawing2.FindFocus(editor);
            if (view == null) {
                editor.MsgBox("暂无布置说明");
                return;
            }
            BeamType beamType = view.BeamType;
            string defaultText = "变注腰筋";
            switch (HookTextMode) {
                case 9: defaultText = "变注腰筋"; break;
                case 10: defaultText = "变注上部钢筋"; break;
                case 11: defaultText = "梁支座筋"; break;
                case 12: defaultText = "中间支座筋"; break;
                case 13: defaultText = "梁上部加腋钢筋"; break;
                case 14: defaultText = "梁下部加腋钢筋"; break;
                case 15: defaultText = "下筋锚入伸长"; break;
            }

            List<RidgeView> ridgeViews = BeamDrawing2.CollectRidges(editor);  //当前所有的梁
            while (true) {
                var selection = editor.SelectEntity("选择箍筋设置"
                      , F => (F is GangJinFuShi));
                if (selection.Status != Snow.PromptStatus.OK) return;
                // The View is recorded, while the text is written on the picked GangJinFuShi.
                GangJinFuShi fs = (GangJinFuShi)selection.Value;
                ChangGangJinView gangJin = fs.View;
                var type = gangJin.GetRebarType();
                if (type == BeamGangJinType.未知 || type == BeamGangJinType.垂直加腋筋) continue;
                var youzuo = gangJin.GetPosition(selection.Point);
                if (youzuo == ToolWeiZhiEnum.中间) continue;

                bool isStartX = (youzuo == ToolWeiZhiEnum.开始);
                string hookStr = defaultText;
                editor.StartRecord();
                editor.AddRecord(new Snow.RevokeModify(gangJin));
                if (HookTextMode <= 8) {
                    JB_ZJ size = isStartX ? gangJin.GetStartSpec() : gangJin.GetSpec();
                    Ridge ridgef = FindNearestRidge(ridgeViews.ToList(), gangJin.StartPoint.X, gangJin.EndPoint.X, isStartX);
                    BeamSize beam = ridgef != null ? ridgef.JieMian : new BeamSize();
                    string mohu = type == BeamGangJinType.上部筋 ? "" : "1";
                    int weiHeight = beam.MaxHeight;
                    int gjLJ = 45;
                    switch (HookTextMode) {
                        case 1:
                            // Mode 1 here separates its parts with slashes where ApplyHookNoteText
                            // uses semicolons.
                            hookStr = "/d=auto/lae/c=90";
                            int pipeijue = 2;
                            if (type == BeamGangJinType.上部筋 && ridgef != null) {
                                if (isStartX) {
                                    if (ridgef.LeftPillar == null) pipeijue = 1;
                                    else if (ridgef.LeftPillar.LeftRidge == null) pipeijue = 0;
                                }
                                else {
                                    if (ridgef.RightPillar == null) pipeijue = 1;
                                    else if (ridgef.RightPillar.RightRidge == null) pipeijue = 0;
                                }
                                if (pipeijue == 1 && beam.Height2 != 0)
                                    weiHeight = Math.Min(beam.Height1, beam.Height2);
                            }
                            hookStr = string.Format(hookStr, GeometryHelpers.Setup.CalcWanGou(
                                type, beamType, size, gangJin.Pai,
                                0, beam.Width, weiHeight
                                    , 0, pipeijue, 0, ridgef != null && ridgef.Twist.IsN));
                            break;
                        case 2:
                            int CRH_cr = 200;
                            if (type == BeamGangJinType.上部筋) {
                                if (beam.Height2 != 0)
                                    weiHeight = Math.Min(beam.Height1, beam.Height2);
                                if (weiHeight > 800) gjLJ = 60;
                                CRH_cr = GeometryHelpers.Setup.ComputeSpan(weiHeight, gjLJ);
                            }
                            hookStr = string.Format(mohu + gjLJ + ";a=200;r=();c=80;code=r", CRH_cr);
                            break;
                        case 3:
                            int XTLw = 200;
                            if (type == BeamGangJinType.上部筋) {
                                if (beam.Height2 != 0) weiHeight = Math.Min(beam.Height1,
                                    beam.Height2);
                                if (weiHeight > 800) gjLJ = 60;
                                XTLw = GeometryHelpers.Setup.ComputeSpan(weiHeight, gjLJ);
                            }
                            hookStr = mohu + gjLJ + @";*\\0.5代;d=r="
                                + gjLJ + @";a=200;code=r,;*\\0.5代;d=r-" + GeometryHelpers.Setup.MJ_0_Height_Bottom;
                            hookStr = string.Format(hookStr, XTLw);
                            break;
                        case 4:
                            int shenR4 = 200;
                            if (type == BeamGangJinType.左腰筋) shenR4 = beam.Width != 0 ? beam.Width - 50 : 200;
                            else {
                                if (beam.Height2 != 0) weiHeight = Math.Min(beam.Height1, beam.Height2);
                                if (weiHeight > 800) gjLJ = 60;
                                shenR4 = GeometryHelpers.Setup.ComputeSpan(weiHeight, gjLJ, true)
                                    - gangJin.Pai
                                    * (type == BeamGangJinType.上部筋 ?
                                    GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
                            }
                            hookStr = mohu + @";0.4i;*\\0.5代;code=r,a=;代;code=r-" + GeometryHelpers.Setup.MJ_0_Height_Bottom;
                            hookStr = string.Format(hookStr, shenR4);
                            break;
                        case 5:
                            int shenR5 = 200;
                            if (type == BeamGangJinType.左腰筋) {
                                shenR5 = beam.Width != 0 ? beam.Width - 50 : 200;
                            }
                            else {
                                if (beam.Height2 != 0) weiHeight = Math.Min(beam.Height1, beam.Height2);
                                if (weiHeight > 800) gjLJ = 60;
                                shenR5 = GeometryHelpers.Setup.ComputeSpan(weiHeight, gjLJ, true)
                                    - gangJin.Pai
                                    * (type == BeamGangJinType.上部筋 ?
                                    GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
                            }
                            hookStr = mohu + @";0.4i;*\\0.5代;code=a,;代;code=r" + GeometryHelpers.Setup.MJ_0_Height_Bottom;
                            hookStr = string.Format(hookStr, shenR5);
                            break;
                        case 6:
                            int shenR6 = 200;
                            if (type == BeamGangJinType.左腰筋) {
                                shenR6 = beam.Width != 0 ? beam.Width - 50 : 200;
                            }
                            else {
                                if (beam.Height2 != 0) weiHeight = Math.Min(beam.Height1, beam.Height2);
                                if (weiHeight > 800) gjLJ = 60;
                                shenR6 = GeometryHelpers.Setup.ComputeSpan(weiHeight, gjLJ, true)
                                    - gangJin.Pai
                                    * (type == BeamGangJinType.上部筋 ?
                                    GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
                            }
                            hookStr = mohu + @";1/3;96;code=r,a=" + GeometryHelpers.Setup.MJ_0_Height_Bottom + ";代;code=r";
                            hookStr = string.Format(hookStr, shenR6, shenR6 - 70);
                            break;
                        case 7:
                            int shenR7 = 200;
                            if (type == BeamGangJinType.左腰筋) shenR7 = beam.Width != 0 ? beam.Width - 50 : 200;
                            else {
                                if (beam.Height2 != 0) weiHeight = Math.Min(beam.Height1, beam.Height2);
                                if (weiHeight > 800) gjLJ = 60;
                                shenR7 = GeometryHelpers.Setup.ComputeSpan(weiHeight, gjLJ, true)
                                    - gangJin.Pai
                                    * (type == BeamGangJinType.上部筋 ?
                                    GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
                            }
                            hookStr = mohu + @";0.25a;7.5d;39d+175d;*\\0.5代;code=r,a=;代;code=r-" + GeometryHelpers.Setup.MJ_0_Height_Bottom +
                             ";min{{39d,300}}+max{{cm,175}}+,300}};";
                            hookStr = string.Format(hookStr, shenR7, shenR7 - 70, 20 * size.ZJ.ToInt32());
                            break;
                        case 8:
                            int jiA3 = 200;
                            if (type == BeamGangJinType.左腰筋) jiA3 = beam.Width != 0 ? beam.Width - 50 : 200;
                            else {
                                if (beam.Height2 != 0) weiHeight = Math.Min(beam.Height1, beam.Height2);
                                if (weiHeight > 800) gjLJ = 60;
                                jiA3 = GeometryHelpers.Setup.ComputeSpan(weiHeight, gjLJ, true)
                                    - gangJin.Pai
                                    * (type == BeamGangJinType.上部筋 ?
                                    GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
                            }
                            // Mode 8 here ends with a different tail text than in
                            // ApplyHookNoteText.
                            hookStr = mohu + "15d+10d+" + GeometryHelpers.Setup.MJ_0_Height_Bottom + @"锚入"
                                + gjLJ + ";"
                                + gjLJ + @";Max(Max(s/2-10d,75+d),50)";
                            int xgLJ = GeometryHelpers.Setup.ComputeSpan(jiA3, gjLJ);
                            hookStr = string.Format(hookStr, jiA3, xgLJ
                                , 20 * size.ZJ.ToInt32());
                            break;
                    }
                    if (type == BeamGangJinType.上部筋 && HookTextMode < 9)
                        hookStr = "HJ" + hookStr;
                }
                // StartHook and EndHook are set on fs, the picked piece, not on its View.
                if (isStartX) fs.StartHook = hookStr;
                else fs.EndHook = hookStr;
                editor.FinishRecord();
            }
        }

    }
}
