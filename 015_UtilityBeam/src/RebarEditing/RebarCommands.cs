/*
 * Interactive commands for editing beam rebar entities in a drawing. Each command loops on an
 * entity prompt until the user cancels, and each edit is wrapped in an editor record: StartRecord,
 * then any RevokeModify snapshots, then BeamRebarCommands.FinishRecord, or EndRecord in one path.
 * Snapshots are always built before the bar is mutated, so the record holds the bar's state from
 * before the edit. Two static fields, set from outside, choose what two of the commands do:
 * sideMode picks the joint kind for EditRebarSide, and rebarStyle picks the hook text format for
 * SetRebarHookText.
 */
namespace RebarEditing
{
    using BeamRebarDrafting;
    using BeamRebarDrawing;
    using BeamSettings;
    using Drafting.Displacement;
    using Grand;
    using Snow;
    using StringResources;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using UtilityBeam;
    using ViewMoving;

    internal static class RebarCommands
    {
        /// <summary>
        /// Joint selector read by EditRebarSide. 7 switches that command to removing joints. 0 is
        /// mapped to 6, and any other value is lowered by one before the cast to BeamJieTouEnum, so
        /// the default 6 gives joint kind 5.
        /// </summary>
        internal static int sideMode;
        /// <summary>
        /// Hook text style read by SetRebarHookText. -1, the default, makes that command return at
        /// once. 1 to 8 build the text from beam geometry, and 9 to 15 store a fixed template.
        /// </summary>
        internal static int rebarStyle;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EditRebarSide(Editor editor)
        {
            // A missing focus view means beam data has not been set up, so the command only shows
            // a message and does nothing else.
            UtilityViewBase focus = BeamDrawing2.FindFocus(editor);
            if (focus == null)
            {
                editor.MsgBox("梁数据未初始化，请先『梁配置』->『初始配筋』,或者重新生成钢筋。");
            }
            else
            {
                // Works on a local copy, so the mapping below never changes the shared sideMode.
                int side = sideMode;
                // Removal mode. This loop only exits by returning on a cancelled prompt, so code
                // after it never runs with side 7.
                if (side == 7)
                {
                    while (true)
                    {
                        PromptEntityResult result = editor.SelectEntity("选择上(下)部筋:", delegate (Snow.Entity F) {
                            return F is PingGangJinView;
                        });
                        if (result.Status != PromptStatus.OK)
                        {
                            return;
                        }
                        PingGangJinView bar = (PingGangJinView) result.Value;
                        // -1 means the pick point is not on any connection. The bar is left alone
                        // and no record is opened.
                        int index = bar.GetConnectionIndexAt(result.Point.To2d());
                        if (index != -1)
                        {
                            // The snapshot is added before RemoveConnection runs so the record
                            // holds the bar with the joint still present. This path closes with
                            // EndRecord rather than FinishRecord.
                            editor.StartRecord();
                            editor.AddRecord(new RevokeModify(bar));
                            bar.RemoveConnection(index);
                            editor.EndRecord();
                        }
                    }
                }
                // Maps the stored mode onto the enum: 0 becomes 6, and 1 to 6 become 0 to 5. For
                // example, sideMode 3 adds joints of kind 2.
                if (side == 0)
                {
                    side = 6;
                }
                else
                {
                    side--;
                }
                while (true)
                {
                    PromptEntityResult picked = editor.SelectEntity("选择上下部筋:", delegate (Snow.Entity F) {
                        return F is PingGangJinView;
                    });
                    if (picked.Status != PromptStatus.OK)
                    {
                        return;
                    }
                    Point2d point = picked.Point.To2d();
                    PingGangJinView pickedBar = (PingGangJinView) picked.Value;
                    // Bars whose kind is unknown are ignored and the prompt repeats.
                    if (pickedBar.GetBarKind() != BeamGangJinType.未知)
                    {
                        // Taken before TryAddConnection so it reflects the unmodified bar. If no
                        // connection is added, it is discarded and nothing is recorded.
                        RevokeModify modify = new RevokeModify(pickedBar);
                        bool added = pickedBar.TryAddConnection((BeamJieTouEnum) side, picked.Point.To2d(), focus.BeamType);
                        if (!added)
                        {
                            continue;
                        }
                        editor.StartRecord();
                        editor.AddRecord(modify);
                        BeamRebarCommands.FinishRecord(editor);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CopyRebarToPoint(Editor editor)
        {
            // Starts with an empty selection, and the loop clears it again after every copy.
            editor.ClearSeleEntityS();
            while (true)
            {
                PromptEntityResult result = editor.SelectEntity("选择需要移动的筋:", delegate (Snow.Entity F) {
                    return ((F is BaseGangJinView) || (F is PingGangJinView));
                });
                if (result.Status != PromptStatus.OK)
                {
                    return;
                }
                Snow.Entity entity = result.Value;
                // Among BaseGangJinView entities only ChangGangJinView is copied. Other subclasses
                // drop through to the redraw at the end of the loop with nothing added.
                if (entity is BaseGangJinView)
                {
                    if (entity is ChangGangJinView)
                    {
                        // The selected entity is copied, and the jig gets a further
                        // CloneWithCleanup of that copy. The pick point serves as the base for the
                        // displacement preview.
                        ChangGangJinView longBar = (ChangGangJinView) entity.Copy();
                        DisplacedViewJig jig = new DisplacedViewJig(longBar.CloneWithCleanup(), result.Point);
                        // The jig previews the bar while the user picks. Cancelling here ends the
                        // whole command, not just this copy.
                        PromptPointResult target = editor.GetPoint("请指定目标点:", jig);
                        if (target.Status != PromptStatus.OK)
                        {
                            return;
                        }
                        // No snapshot is added. The record only covers the new entity built by the
                        // jig at the chosen target point.
                        editor.StartRecord();
                        editor.AddEntity(jig.BuildDisplacedView(target.Value), true);
                        BeamRebarCommands.FinishRecord(editor);
                    }
                }
                else if (entity is PingGangJinView)
                {
                    // Flat bars use ViewMoveJig instead, which shifts the copy from the pick point
                    // to the target.
                    PingGangJinView flatBar = (PingGangJinView) entity.Copy();
                    ViewMoveJig moveJig = new ViewMoveJig(flatBar, result.Point);
                    PromptPointResult moveTarget = editor.GetPoint("请指定目标点:", moveJig);
                    if (moveTarget.Status != PromptStatus.OK)
                    {
                        return;
                    }
                    editor.StartRecord();
                    editor.AddEntity(moveJig.GetShiftedView(moveTarget.Value), true);
                    BeamRebarCommands.FinishRecord(editor);
                }
                // Runs after each pass, including one where nothing was copied, so selection is
                // cleared and the drawing is redrawn and committed every time.
                editor.ClearSeleEntityS();
                editor.Draw();
                editor.Commit();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SplitRebarAtPoint(Editor editor)
        {
            UtilityViewBase focus = BeamDrawing2.FindFocus(editor);
            if (focus == null)
            {
                // Same guard as the other commands, but the message comes from the string table.
                editor.MsgBox(StringTable.GetString2(37088));
                return;
            }
            List<RidgeView> ridges = BeamDrawing2.CollectRidges(editor);
            List<PillarView> pillars = BeamDrawing2.CollectPillars(editor);
            BeamType beamType = focus.BeamType;
            while (true)
            {
                // Selection is cleared at the start of each pass so the previous pick does not
                // carry over.
                editor.ClearSeleEntityS();
                PromptEntityResult result = editor.SelectEntity("选择需修改的箍筋:", delegate (Snow.Entity F) {
                    return F is PingGangJinView;
                });
                if (result.Status != PromptStatus.OK)
                {
                    return;
                }
                PingGangJinView bar = (PingGangJinView) result.Value;
                BeamGangJinType barKind = bar.GetBarKind();
                // Vertical haunch bars and unknown bars end the command outright rather than
                // re-prompting.
                if ((barKind == BeamGangJinType.垂直加腋筋) || (barKind == BeamGangJinType.未知))
                {
                    return;
                }
                Point3d splitPoint = result.Point;
                // Snapshot of the bar before SplitAt shortens it at the picked point.
                RevokeModify original = new RevokeModify(bar);
                PingGangJinView splitOff = bar.SplitAt(splitPoint);
                // A null result means no split happened, and the command ends without opening a
                // record.
                if (splitOff == null)
                {
                    return;
                }
                editor.StartRecord();
                editor.AddRecord(original);
                // The original bar stays in place, now modified, and the piece split off is added
                // as a new entity in the same record.
                editor.AddEntity(splitOff, true);
                BeamRebarCommands.FinishRecord(editor);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void MergeRebarPair(Editor editor)
        {
            UtilityViewBase focus = BeamDrawing2.FindFocus(editor);
            // Falls back to single-span when no focus view exists, so this command still runs
            // without beam data.
            BeamType beamType = BeamType.单跨;
            if (focus != null)
            {
                beamType = focus.BeamType;
            }
            while (true)
            {
                // Two picks per pass: first the bar to keep, then the bar to absorb. Cancelling
                // either prompt ends the command.
                PromptEntityResult sourceResult = editor.SelectEntity("选择需修改的筋:", delegate (Snow.Entity F) {
                    return F is PingGangJinView;
                });
                if (sourceResult.Status != PromptStatus.OK)
                {
                    return;
                }
                PromptEntityResult targetResult = editor.SelectEntity("选择目标筋:", delegate (Snow.Entity F) {
                    return F is PingGangJinView;
                });
                if (targetResult.Status != PromptStatus.OK)
                {
                    return;
                }
                PingGangJinView source = (PingGangJinView) sourceResult.Value;
                PingGangJinView target = (PingGangJinView) targetResult.Value;
                BeamGangJinType sourceKind = source.GetBarKind();
                BeamGangJinType targetKind = target.GetBarKind();
                // Pairs are only merged when both bars have the same known kind, the kind is not
                // vertical haunch, both are in the same Row, and the source's end size equals the
                // target's start size. Any other pair restarts the two prompts without a message.
                if ((sourceKind == BeamGangJinType.未知) || (sourceKind != targetKind))
                {
                    continue;
                }
                if ((sourceKind == BeamGangJinType.垂直加腋筋) || (targetKind == BeamGangJinType.垂直加腋筋))
                {
                    continue;
                }
                if (source.Row != target.Row)
                {
                    continue;
                }
                // GetSize and GetFirstSize match the end and start sizes that SetRebarHookText
                // reads, so this compares the source's end with the target's start.
                if (source.GetSize() != target.GetFirstSize())
                {
                    continue;
                }
                // Both bars are snapshotted before TryJoin, because the join changes the source
                // and the target is then removed.
                RevokeModify sourceRecord = new RevokeModify(source);
                RevokeModify targetRecord = new RevokeModify(target);
                // A failed join ends the command with no record opened.
                if (!source.TryJoin(target))
                {
                    return;
                }
                editor.StartRecord();
                editor.AddRecord(sourceRecord);
                editor.AddRecord(targetRecord);
                // The target is removed after its snapshot is recorded, so it is part of the same
                // record as the changed source.
                editor.Remove(target);
                BeamRebarCommands.FinishRecord(editor);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ToggleRingRebar(Editor editor)
        {
            while (true)
            {
                PromptEntityResult result = editor.SelectEntity("选择需修改的筋:", delegate (Snow.Entity F) {
                    return F is RingJinView;
                });
                if (result.Status != PromptStatus.OK)
                {
                    return;
                }
                // Snapshot of the ring bar, taken before HasRingAt is called.
                RevokeModify record = new RevokeModify(result.Value);
                RingJinView ring = (RingJinView) result.Value;
                editor.StartRecord();
                // The pick's X is passed through RoundToTenth before the lookup. The snapshot is
                // recorded only when HasRingAt returns true, but FinishRecord still closes the
                // record when it returns false.
                if (ring.HasRingAt(GeometryHelpers.RoundToTenth(result.Point.X)))
                {
                    editor.AddRecord(record);
                }
                BeamRebarCommands.FinishRecord(editor);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRebarHookText(Editor editor)
        {
            // The command does nothing until rebarStyle has been set away from its default -1.
            if (rebarStyle == -1)
            {
                return;
            }
            UtilityViewBase focus = BeamDrawing2.FindFocus(editor);
            if (focus == null)
            {
                editor.MsgBox("梁数据未初始化，请先『梁配置』->『初始配筋』,或者重新生成钢筋。");
                return;
            }
            BeamType beamType = focus.BeamType;
            // Styles 9 to 15 pick a fixed template. That template is stored as the hook text
            // exactly as it stands, braces included, because string.Format is only applied for
            // styles up to 8. Any style not listed keeps "{0}".
            string template = "{0}";
            switch (rebarStyle)
            {
                case 9:
                    template = "{0}B-";
                    break;

                case 10:
                    template = "B-{0}/{1}B-";
                    break;

                case 11:
                    template = "{0}B-{1}/{2}";
                    break;

                case 12:
                    template = "{0}B-{1}/";
                    break;

                case 13:
                    template = "{0}";
                    break;

                case 14:
                    template = "{0}B-";
                    break;

                case 15:
                    template = "{0}Ｂ-{1}/{2}";
                    break;
            }
            List<RidgeView> ridges = BeamDrawing2.CollectRidges(editor);
            while (true)
            {
                PromptEntityResult result = editor.SelectEntity("选择修改的筋:", delegate (Snow.Entity F) {
                    return F is PingGangJinView;
                });
                if (result.Status != PromptStatus.OK)
                {
                    return;
                }
                PingGangJinView bar = (PingGangJinView) result.Value;
                BeamGangJinType barKind = bar.GetBarKind();
                // Unknown and vertical haunch bars are skipped, and the prompt repeats.
                if ((barKind == BeamGangJinType.未知) || (barKind == BeamGangJinType.垂直加腋筋))
                {
                    continue;
                }
                // Only a pick near the start or the end of the bar sets a hook. A pick in the
                // middle re-prompts.
                ToolWeiZhiEnum position = bar.GetToolPosition(result.Point);
                if (position == ToolWeiZhiEnum.中间)
                {
                    continue;
                }
                // Pick position relative to the bar's MovePoint, used to find the folded ridge
                // under it. For example, a pick at (1500, 300) with MovePoint (1000, 0) gives
                // (500, 300).
                Point2d localPoint = new Point2d(result.Point.X - bar.MovePoint.X, result.Point.Y - bar.MovePoint.Y);
                bool atStart = position == ToolWeiZhiEnum.开始;
                string format = template;
                // The record is opened and the bar is snapshotted before either hook is touched.
                editor.StartRecord();
                editor.AddRecord(new RevokeModify(bar));
                if (rebarStyle <= 8)
                {
                    // The start hook uses the bar's first size and the end hook uses its last
                    // size.
                    JB_ZJ spec = atStart ? bar.GetFirstSize() : bar.GetSize();
                    ZheRidgeView zheRidge = BeamDrawing2.FindZheRidgeAt(editor, localPoint);
                    // Section size comes from the beam of the folded ridge at the pick, or from
                    // the focus view when none is found.
                    BeamSize size = (zheRidge == null) ? focus.Size : zheRidge.beam.JieMian;
                    string prefix = (barKind == BeamGangJinType.上部筋) ? "Ｖ" : "";
                    // Defaults for styles 1 to 8: the tallest section height and a step of 45.
                    // Several cases change these below.
                    int height = size.MaxHeight;
                    int step = 45;
                    switch (rebarStyle)
                    {
                        case 1:
                            {
                                // Anchor kind defaults to 2. For a top bar over a folded ridge, it
                                // becomes 1 when there is no pillar at that end, or 0 when that
                                // pillar has no ridge beyond it. Start checks the left side and
                                // end checks the right.
                                int anchorKind = 2;
                                if ((barKind == BeamGangJinType.上部筋) && (zheRidge != null))
                                {
                                    if (atStart)
                                    {
                                        if (zheRidge.beam.LeftPillar == null)
                                        {
                                            anchorKind = 1;
                                        }
                                        else if (zheRidge.beam.LeftPillar.LeftRidge == null)
                                        {
                                            anchorKind = 0;
                                        }
                                    }
                                    else if (zheRidge.beam.RightPillar == null)
                                    {
                                        anchorKind = 1;
                                    }
                                    else if (zheRidge.beam.RightPillar.RightRidge == null)
                                    {
                                        anchorKind = 0;
                                    }
                                    // With anchor kind 1 on a section that has a second height,
                                    // the lower of the two heights is used. For example, heights
                                    // 600 and 500 give 500.
                                    if ((anchorKind == 1) && (size.Height2 != 0))
                                    {
                                        height = Math.Min(size.Height1, size.Height2);
                                    }
                                }
                                // Waist bars override the prefix set above: right waist bars get
                                // none, and left waist bars get "Ｈ".
                                if (bar.barType == BeamGangJinType.右腰筋)
                                {
                                    prefix = "";
                                }
                                else if (bar.barType == BeamGangJinType.左腰筋)
                                {
                                    prefix = "Ｈ";
                                }
                                format = prefix + "N{6}@{5}(+{3}+{4})";
                                // The format reads indices 3 to 6, so whatever CalcWanGou returns
                                // must yield at least seven format arguments, or string.Format
                                // throws FormatException. Twist.IsN is only read when a folded
                                // ridge exists.
                                format = string.Format(format, GeometryHelpers.Setup.CalcWanGou(barKind, beamType, spec, bar.Row, 0, size.Width, height, 0, anchorKind, 0, (zheRidge != null) && zheRidge.beam.Twist.IsN));
                                break;
                            }
                        case 2:
                            {
                                // Non-top bars keep spacing 200 and step 45, giving "45@200". A
                                // top bar uses the lower height when a second height exists and
                                // switches to step 60 above 800. For example, height 900 gives
                                // "Ｖ60@" followed by ComputeSpan(900, 60).
                                int spacing = 200;
                                if (barKind == BeamGangJinType.上部筋)
                                {
                                    if (size.Height2 != 0)
                                    {
                                        height = Math.Min(size.Height1, size.Height2);
                                    }
                                    if (height > 800)
                                    {
                                        step = 60;
                                    }
                                    spacing = GeometryHelpers.Setup.ComputeSpan(height, step);
                                }
                                format = string.Format(prefix + step.ToString() + "@{0}", spacing);
                                break;
                            }
                        case 3:
                            {
                                int spacing = 200;
                                if (barKind == BeamGangJinType.上部筋)
                                {
                                    if (size.Height2 != 0)
                                    {
                                        height = Math.Min(size.Height1, size.Height2);
                                    }
                                    if (height > 800)
                                    {
                                        step = 60;
                                    }
                                    spacing = GeometryHelpers.Setup.ComputeSpan(height, step);
                                }
                                // Same spacing rule as style 2, followed by a second segment of
                                // the step at the setup's MJ_0_Height_Bottom value.
                                format = prefix + step.ToString() + "@{0}/" + step.ToString() + "@" + GeometryHelpers.Setup.MJ_0_Height_Bottom;
                                format = string.Format(format, spacing);
                                break;
                            }
                        case 4:
                            {
                                // Left waist bars take the section width minus 50, or 200 when the
                                // width is 0; for example, width 300 gives 250. Other bars use
                                // ComputeSpan with its third argument true, minus Row times
                                // ContractionAllowance for top bars or ZoomStep for the rest, so
                                // Row 0 subtracts nothing.
                                int length = 200;
                                if (barKind == BeamGangJinType.左腰筋)
                                {
                                    length = (size.Width != 0) ? (size.Width - 50) : 200;
                                }
                                else
                                {
                                    if (size.Height2 != 0)
                                    {
                                        height = Math.Min(size.Height1, size.Height2);
                                    }
                                    if (height > 800)
                                    {
                                        step = 60;
                                    }
                                    length = GeometryHelpers.Setup.ComputeSpan(height, step, true) - (bar.Row * ((barKind == BeamGangJinType.上部筋) ? GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep));
                                }
                                // Style 4 labels both segments with N. Styles 5 to 8 use A with
                                // the same length rule.
                                format = prefix + "N@{0}/N@" + GeometryHelpers.Setup.MJ_0_Height_Bottom;
                                format = string.Format(format, length);
                                break;
                            }
                        case 5:
                            {
                                int length = 200;
                                if (barKind == BeamGangJinType.左腰筋)
                                {
                                    length = (size.Width != 0) ? (size.Width - 50) : 200;
                                }
                                else
                                {
                                    if (size.Height2 != 0)
                                    {
                                        height = Math.Min(size.Height1, size.Height2);
                                    }
                                    if (height > 800)
                                    {
                                        step = 60;
                                    }
                                    length = GeometryHelpers.Setup.ComputeSpan(height, step, true) - (bar.Row * ((barKind == BeamGangJinType.上部筋) ? GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep));
                                }
                                format = prefix + "A@{0}/A@" + GeometryHelpers.Setup.MJ_0_Height_Bottom;
                                format = string.Format(format, length);
                                break;
                            }
                        case 6:
                            {
                                int length = 200;
                                if (barKind == BeamGangJinType.左腰筋)
                                {
                                    length = (size.Width != 0) ? (size.Width - 50) : 200;
                                }
                                else
                                {
                                    if (size.Height2 != 0)
                                    {
                                        height = Math.Min(size.Height1, size.Height2);
                                    }
                                    if (height > 800)
                                    {
                                        step = 60;
                                    }
                                    length = GeometryHelpers.Setup.ComputeSpan(height, step, true) - (bar.Row * ((barKind == BeamGangJinType.上部筋) ? GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep));
                                }
                                format = prefix + "A@{0}/A@" + GeometryHelpers.Setup.MJ_0_Height_Bottom + "/H@{1}";
                                // Adds an H segment 70 shorter than the length. For example, 250
                                // gives "/H@180".
                                format = string.Format(format, length, length - 70);
                                break;
                            }
                        case 7:
                            {
                                int length = 200;
                                if (barKind == BeamGangJinType.左腰筋)
                                {
                                    length = (size.Width != 0) ? (size.Width - 50) : 200;
                                }
                                else
                                {
                                    if (size.Height2 != 0)
                                    {
                                        height = Math.Min(size.Height1, size.Height2);
                                    }
                                    if (height > 800)
                                    {
                                        step = 60;
                                    }
                                    length = GeometryHelpers.Setup.ComputeSpan(height, step, true) - (bar.Row * ((barKind == BeamGangJinType.上部筋) ? GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep));
                                }
                                format = prefix + "A@{0}/A@" + GeometryHelpers.Setup.MJ_0_Height_Bottom + "/H@{1}加强筋H@{2}";
                                // The reinforcement part is 20 times the bar spec's ZJ as an
                                // integer. For example, a ZJ of 25 gives 500.
                                format = string.Format(format, length, length - 70, 20 * spec.ZJ.ToInt32());
                                break;
                            }
                        case 8:
                            {
                                int length = 200;
                                if (barKind == BeamGangJinType.左腰筋)
                                {
                                    length = (size.Width != 0) ? (size.Width - 50) : 200;
                                }
                                else
                                {
                                    if (size.Height2 != 0)
                                    {
                                        height = Math.Min(size.Height1, size.Height2);
                                    }
                                    if (height > 800)
                                    {
                                        step = 60;
                                    }
                                    length = GeometryHelpers.Setup.ComputeSpan(height, step, true) - (bar.Row * ((barKind == BeamGangJinType.上部筋) ? GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep));
                                }
                                format = prefix + "A@{0}/A@" + GeometryHelpers.Setup.MJ_0_Height_Bottom + "/" + step.ToString() + "D" + step.ToString() + StringTable.GetString2(37590);
                                // The count and the 20×ZJ value only appear if the string-table
                                // text appended above contains {1} or {2}. Otherwise string.Format
                                // ignores the extra arguments.
                                int count = GeometryHelpers.Setup.ComputeSpan(length, step);
                                format = string.Format(format, length, count, 20 * spec.ZJ.ToInt32());
                                break;
                            }
                    }
                    // Top bars in the computed styles get the reinforcement word in front of
                    // whatever text was built.
                    if ((barKind == BeamGangJinType.上部筋) && (rebarStyle < 9))
                    {
                        format = "加强筋" + format;
                    }
                }
                // Whichever end was picked gets the text, and its IsPing flag is cleared.
                if (atStart)
                {
                    bar.SHookIsPing = false;
                    bar.StartHook = format;
                }
                else
                {
                    bar.EHookIsPing = false;
                    bar.EndHook = format;
                }
                // For left waist bars the IsPing flag is set back to true when a hook model
                // already exists at that end.
                if (barKind == BeamGangJinType.左腰筋)
                {
                    if (atStart && (bar.startHookModel != null))
                    {
                        bar.SHookIsPing = true;
                    }
                    else if (!atStart && (bar.endHookModel != null))
                    {
                        bar.EHookIsPing = true;
                    }
                }
                BeamRebarCommands.FinishRecord(editor);
            }
        }

        /// <summary>
        /// Defaults: sideMode 6 makes EditRebarSide add joints of kind 5, and rebarStyle -1 keeps
        /// SetRebarHookText inactive until a style is chosen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static RebarCommands()
        {
            sideMode = 6;
            rebarStyle = -1;
        }
    }
}
