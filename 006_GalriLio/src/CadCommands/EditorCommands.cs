/*
 * Command handlers for a CAD editor that prompt the user for entities, points or typed values and
 * then change defence entities, group texts into tables, or pass results to forms through
 * edit.Invoke. Three static fields carry state between commands: DrawScaledLayout does nothing
 * unless ListForm is open, and SumDimensionTexts and ReturnTextToCallback act only when other code
 * has set PendingTextEdit or PendingTextCallback, which they set back to null after a completed
 * selection. Several commands repeat their prompt until it is cancelled. Edits that are recorded
 * go between StartRecord and EndRecord, with RevokeModify created before the entity changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Grand;
using System.Text.RegularExpressions;
using App.Geometry.Extensions;
using GalriLio;

namespace CadCommands
{
    internal static class EditorCommands
    {
        /// <summary>
        /// Form that receives layout points. A null or disposed form makes DrawScaledLayout return
        /// at once and makes ShowLayoutPoints skip SetPoints.
        /// </summary>
        internal static GalriLio.NewListForm ListForm = null;
        /// <summary>
        /// Read by SumDimensionTexts as an object[] holding a string at index 0 and a BiaoChiFigure
        /// at index 1. The casts there throw if it holds anything else.
        /// </summary>
        internal static object PendingTextEdit = null;
        /// <summary>
        /// One-shot callback: ReturnTextToCallback calls it with the picked text and then sets it
        /// back to null.
        /// </summary>
        internal static NameEvents.NameChangedHandler PendingTextCallback = null;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Snow.SnowDraw PickSnowDraw()
        {
            // The host result is cast straight to SnowDraw, so a non-null result of another type
            // throws InvalidCastException here instead of reaching the check below.
            Snow.SnowDraw snowDraw = (Snow.SnowDraw)Snow.SnowAttribute.Command(Resources.StringTable.Get(8548), null);

            // Null, or a SnowDraw whose Name differs from the expected table string, produces a
            // warning box and a null return, so callers must handle null.
            if (snowDraw == null || (snowDraw != null && snowDraw.Name != Resources.StringTable.Get(8574)))
            {
                MessageBox.Show(Resources.StringTable.Get(8594), Resources.StringTable.Get(8622), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
            return snowDraw;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CollectTextGroups(Snow.Editor edit)
        {
            // Clears any earlier selection so the multi-select starts empty. The filter admits
            // only IText entities.
            edit.ClearSeleEntityS();
            Snow.PromptEntitySResult result = edit.SelectEntityS(Resources.StringTable.Get(8634), F => F is Snow.IText);

            if (result.Status != Snow.PromptStatus.OK)
            {
                return;
            }
            List<Bands.Band> txtArray = new List<Bands.Band>();
            // Greedy grouping: each annotation goes to the first existing band whose TryAdd
            // accepts it, or starts a new band. The groups therefore depend on selection order.
            // For texts A, B and C, if the band started by A rejects B, then B starts a second
            // band and C is tried on the first band and then the second.
            Action<Annotations.Annotation> atxt = t =>
            {
                foreach (Bands.Band arr in txtArray)
                {
                    if (arr.TryAdd(t))
                    {
                        return;
                    }
                }
                txtArray.Add(new Bands.Band(t));
            };

            foreach (Snow.Entity enti in result.Value)
            {
                atxt(new Annotations.Annotation((Snow.IText)enti));
            }
            // Single-text bands are dropped, and a table needs at least three bands left. For
            // example, bands of sizes 2, 2 and 1 leave two bands, so no table is shown.
            txtArray.RemoveAll(F => F.Count < 2);

            if (txtArray.Count < 3)
            {
                return;
            }
            TableData.Table2 dibiao = new TableData.Table2(txtArray);
            // The table is shown through edit.Invoke with a null second argument. Nothing is added
            // to the drawing here.
            edit.Invoke<TableData.Table2, object>(TableData.Table2.ShowTable, dibiao, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PlaceDefenceEntity(Snow.Editor edit)
        {
            // Works on the result of Copy() instead of VerClass.SelectedDefence itself. Its
            // markers are reset and the current user settings are applied before the jig previews
            // it at the cursor.
            GalriLio.DefenceEntity entity = (GalriLio.DefenceEntity)GalriLio.VerClass.SelectedDefence.Copy();
            entity.ResetMarkers();
            entity.ApplyParameters(Settings.UserSettings.Current);
            EntityJigs.EntityPositionJig TianXianXiaojig = new EntityJigs.EntityPositionJig(entity);
            Snow.PromptPointResult result = edit.GetPoint(Resources.StringTable.Get(8648), TianXianXiaojig);

            // A cancelled point prompt returns before StartRecord, so the drawing is not changed.
            if (result.Status != Snow.PromptStatus.OK)
            {
                return;
            }
            edit.StartRecord();
            // The jig's Entity is added, not the local variable, and the add and redraw are
            // grouped between StartRecord and EndRecord.
            edit.AddEntity(TianXianXiaojig.Entity, true);
            edit.Draw();
            edit.EndRecord();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyRowStyle(Snow.Editor edit)
        {
            Snow.PromptEntitySResult result = edit.SelectEntityS(Resources.StringTable.Get(8664), F => F is GalriLio.DefenceEntity);

            if (result.Status != Snow.PromptStatus.OK)
            {
                return;
            }
            // One style row, ActiveState.Rows[NoSelectionIndex], is loaded into every selected
            // entity. No record or redraw call is made here.
            RowData.TableRow mStyle = GalriLio.VerClass.ActiveState.Rows[GalriLio.VerClass.NoSelectionIndex];

            foreach (Snow.Entity entity in result.Value)
            {
                ((GalriLio.DefenceEntity)entity).LoadFromSource(mStyle);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void MoveDefenceEntity(Snow.Editor edit)
        {
            GalriLio.DefenceEntity entity = null;
            // Reuses the last selection when it is exactly one defence entity. Otherwise the user
            // may pick a defence entity directly or a text naming one.
            Snow.Entity[] ents = edit.GetLastSelectionSet();

            if (ents != null && ents.Length == 1 && ents[0] is GalriLio.DefenceEntity)
            {
                entity = (GalriLio.DefenceEntity)ents[0];
            }
            else
            {
                Snow.PromptEntityResult result = edit.SelectEntity(Resources.StringTable.Get(8684), F => F is GalriLio.DefenceEntity || F is Snow.IText);

                if (result.Status != Snow.PromptStatus.OK)
                {
                    return;
                }

                if (result.Value is GalriLio.DefenceEntity)
                {
                    entity = (GalriLio.DefenceEntity)result.Value;
                }
                else
                {
                    string strName = ((Snow.IText)result.Value).Text;

                    // An empty or null text ends the command without searching.
                    if (string.IsNullOrEmpty(strName))
                    {
                        return;
                    }
                    // ForEach visits every entity, and the entity == null check keeps the first
                    // defence entity whose Name equals the text exactly (ordinal string equality).
                    edit.ForEach(F =>
                    {
                        if (entity == null && F is GalriLio.DefenceEntity)
                        {
                            if (((GalriLio.DefenceEntity)F).Name == strName)
                            {
                                entity = (GalriLio.DefenceEntity)F;
                            }
                        }
                    });
                }
            }

            if (entity == null)
            {
                return;
            }
            // Each pass asks for two points: the first rubber band starts at the entity and the
            // second starts at the first point. After both prompts succeed, the jig's LastPoint is
            // appended to Markers. A cancel at either prompt ends the command, and markers added
            // in earlier passes stay.
            while (true)
            {
                RubberBandJigs.RubberBandLineJig TianXianXiaoJig = new RubberBandJigs.RubberBandLineJig(entity);
                Snow.PromptPointResult result2 = edit.GetPoint(Resources.StringTable.Get(8706), TianXianXiaoJig);

                if (result2.Status != Snow.PromptStatus.OK)
                {
                    return;
                }
                TianXianXiaoJig = new RubberBandJigs.RubberBandLineJig(entity, result2.Value);
                Snow.PromptPointResult result23 = edit.GetPoint(Resources.StringTable.Get(8724), TianXianXiaoJig);

                if (result23.Status != Snow.PromptStatus.OK)
                {
                    return;
                }
                // The array is passed by ref so the helper can replace the field's array with a
                // longer one.
                GeometryHelpers.AppendItem<Point3d>(ref entity.Markers, TianXianXiaoJig.LastPoint.Value);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyPickedNames(Snow.Editor edit)
        {
            // Repeats until the entity pick is cancelled or PickName returns no names.
            while (true)
            {
                Snow.PromptEntityResult result = edit.SelectEntity(Resources.StringTable.Get(8738), F => F is GalriLio.DefenceEntity);

                if (result.Status != Snow.PromptStatus.OK)
                {
                    return;
                }
                List<object> names = edit.PickName(result.Value, result.Point);

                if (names == null || names.Count == 0)
                {
                    return;
                }

                // Only the first name that starts with the prefix string is handled per pick,
                // because of the break below.
                for (int i = 0; i < names.Count; i++)
                {
                    if (((string)names[i]).StartsWith(Resources.StringTable.Get(8760)))
                    {
                        // The marker index is what remains after every occurrence of a second
                        // table string is removed. int.Parse throws if that remainder is not an
                        // integer, and RemoveAtIndex receives whatever index results.
                        int part = int.Parse(((string)names[i]).Replace(Resources.StringTable.Get(8772), ""));
                        GalriLio.DefenceEntity ent = (GalriLio.DefenceEntity)result.Value;
                        GeometryHelpers.RemoveAtIndex<Point3d>(ref ent.Markers, part);

                        // Once no markers remain, Outlines is set to null as well.
                        if (ent.IsMarkerless())
                        {
                            ent.Outlines = null;
                        }
                        break;
                    }
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ModifyWithRevoke(Snow.Editor edit)
        {
            // The RevokeModify for each entity is created before ClearSegments, so the record is
            // made from the entity's state before the change. Entities of any other type in the
            // last selection are skipped.
            List<Snow.RevokeModify> revokes = new List<Snow.RevokeModify>();
            Snow.Entity[] ents = edit.GetLastSelectionSet();

            if (ents != null && ents.Length > 0)
            {
                foreach (Snow.Entity ent in ents)
                {
                    if (ent is GalriLio.DefenceEntity)
                    {
                        revokes.Add(new Snow.RevokeModify(ent));
                        ((GalriLio.DefenceEntity)ent).ClearSegments();
                    }
                }
            }
            // The lambda captures the variable revokes, not one list. After revokes is given a new
            // list later, each call records the list from the latest pick. An empty list records
            // nothing.
            Action act = (() =>
            {
                if (revokes.Count > 0)
                {
                    edit.StartRecord();
                    revokes.ForEach(F => edit.AddRecord(F));
                    edit.EndRecord();
                }
            });
            act();

            while (true)
            {
                Snow.PromptEntitySResult result = edit.SelectEntityS(Resources.StringTable.Get(8784), F => F is GalriLio.DefenceEntity);

                if (result.Status != Snow.PromptStatus.OK)
                {
                    return;
                }
                // A fresh list each pass keeps entities from earlier passes from being recorded
                // again.
                revokes = new List<Snow.RevokeModify>();

                foreach (Snow.Entity ent in result.Value)
                {
                    if (ent is GalriLio.DefenceEntity)
                    {
                        revokes.Add(new Snow.RevokeModify(ent));
                        ((GalriLio.DefenceEntity)ent).ClearSegments();
                    }
                }
                act();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EditEntityText(Snow.Editor edit)
        {
            Snow.PromptEntityResult result = edit.SelectEntity(Resources.StringTable.Get(8806), F => F is GalriLio.DefenceEntity);

            if (result.Status != Snow.PromptStatus.OK)
            {
                return;
            }
            // ShowEntityList is run through edit.Invoke with a null string argument, which it does
            // not use.
            edit.Invoke<GalriLio.DefenceEntity, string>(ShowEntityList, (GalriLio.DefenceEntity)result.Value, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowEntityList(GalriLio.DefenceEntity entity, string unused)
        {
            // If EnsureNoNewListOpen returns false, no form is opened.
            if (!Settings.UserSettings.Current.EnsureNoNewListOpen()) return;
            // The form gets a DrawingFile built from a copy of the entity, and that file's entity
            // has its Markers set to null before the form sees it. The form is opened with Show,
            // so the command does not wait for it.
            DrawingStorage.DrawingFile tianpp = new DrawingStorage.DrawingFile((GalriLio.DefenceEntity)entity.Copy());
            tianpp.Entity.Markers = null;
            GalriLio.NewListForm f = new GalriLio.NewListForm(tianpp);
            f.Show();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawScaledLayout(Snow.Editor edit)
        {
            // PickLayoutPoints may return null, and that null is still passed on to
            // ShowLayoutPoints and from there to SetPoints.
            if (ListForm == null || ListForm.IsDisposed)
            {
                return;
            }
            List<Point2d> lPoints = PickLayoutPoints(edit);
            edit.Invoke<IList<Point2d>, object>(ShowLayoutPoints, lPoints, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<Point2d> PickLayoutPoints(Snow.Editor edit)
        {
            // Two reference points define a length in drawing units. The user then gives the real
            // length, which sets the scale factor applied to the outline.
            Point2d[] points = new Point2d[2];

            for (int i = 0; i < 2; i++)
            {
                Snow.PromptPointResult res = edit.GetPoint(Resources.StringTable.Get(8834) + (i + 1) + Resources.StringTable.Get(8844));

                if (res.Status != Snow.PromptStatus.OK)
                {
                    return null;
                }
                points[i] = res.Value.To2d();
            }
            // The int from RoundToTenth must be at least 1, otherwise a message is shown and null
            // is returned.
            int len = GeometryHelpers.RoundToTenth((points[1] - points[0]).Length());

            if (len < 1)
            {
                edit.MsgBox(Resources.StringTable.Get(8850));
                return null;
            }
            // A stored scale string, if present, multiplies the measured length to give the
            // default offered in the next prompt. double.Parse throws on text it cannot read.
            string pic_scale = (string)Snow.SnowAttribute.Command(Resources.StringTable.Get(8862), Resources.StringTable.Get(8882));

            if (!string.IsNullOrEmpty(pic_scale))
            {
                len = GeometryHelpers.RoundToTenth(len * double.Parse(pic_scale));
            }
            Snow.PromptEntityResult result = edit.SelectEntity(Resources.StringTable.Get(8902) + len + Resources.StringTable.Get(8930), F => F is Snow.IText);
            List<int> dimList;

            // Typed input or any non-OK status takes this branch: the first integer in the typed
            // text is used, or the computed len if the text holds none. A value below 1 returns
            // null.
            if (!string.IsNullOrEmpty(result.StringResult) || result.Status != Snow.PromptStatus.OK)
            {
                dimList = Grand.Text.ToIntS(result.StringResult);

                if (dimList.Count == 0)
                {
                    dimList.Add(len);
                }

                if (dimList == null || dimList.Count == 0)
                {
                    return null;
                }

                if (dimList[0] < 1)
                {
                    return null;
                }
                len = dimList[0];
            }
            else
            {
                // A picked text supplies its first integer as the real length. Text with no
                // integer, or a value below 1, returns null.
                Snow.IText t = (Snow.IText)result.Value;
                dimList = Grand.Text.ToIntS(t.Text);

                if (dimList == null || dimList.Count == 0)
                {
                    return null;
                }

                if (dimList[0] < 1)
                {
                    return null;
                }
                len = dimList[0];
            }

            // The int len divided by the double distance gives a double. For example, a typed
            // length of 1000 over points 500 apart gives scale = 2.0.
            double scale = len / (points[1] - points[0]).Length();

            // The stored scale string is rewritten only when it differs from the new scale's
            // ToString text.
            if (pic_scale != (scale.ToString() ?? ""))
            {
                Snow.SnowAttribute.Command(Resources.StringTable.Get(8936), new object[] { Resources.StringTable.Get(8956), scale.ToString() });
            }
            List<Point2d> lPoints = new List<Point2d>();
            List<Snow.Entity> pipeEntitys = new List<Snow.Entity>();
            // The saved Theme picks the starting mode: 2 draws free points with an open jig, 1
            // selects 2D segments or polylines, and any other value takes two corners of a
            // rectangle. Keywords switch modes and clear lPoints.
            int type = Settings.UserSettings.Current.Theme;

            while (true)
            {
                if (type == 2)
                {
                    Snow.PromptPointResult res2 = edit.GetPoint(Resources.StringTable.Get(8976), lPoints.Count == 0 ? null : new PolylineJigs.BoundaryDrawJig(lPoints, false));

                    // Keywords are checked before the status. In mode 2, any other non-OK status
                    // ends the loop and keeps the points already given.
                    if (res2.Status == Snow.PromptStatus.KeyWord)
                    {
                        if (res2.StringResult == Resources.StringTable.Get(9034))
                        {
                            type = 1;
                            lPoints = new List<Point2d>();
                        }
                        else if (res2.StringResult == Resources.StringTable.Get(9040))
                        {
                            type = 3;
                            lPoints = new List<Point2d>();
                        }
                    }
                    else if (res2.Status != Snow.PromptStatus.OK)
                    {
                        break;
                    }
                    else
                    {
                        lPoints.Add(res2.Value.To2d());
                    }
                }
                else if (type == 1)
                {
                    var tres = edit.SelectEntityS(Resources.StringTable.Get(9046), F => F is Snow.ISegment2D || F is Snow.IPolyline2D);

                    // In mode 1 the keyword comes back in StringResult. A cancel returns null
                    // before Theme is saved, and a successful selection keeps the entities and
                    // ends the loop.
                    if (tres.StringResult == Resources.StringTable.Get(9110))
                    {
                        pipeEntitys = new List<Snow.Entity>();
                        type = 2;
                    }
                    else if (tres.StringResult == Resources.StringTable.Get(9116))
                    {
                        type = 3;
                        lPoints = new List<Point2d>();
                    }
                    else if (tres.Status != Snow.PromptStatus.OK)
                    {
                        return null;
                    }
                    else
                    {
                        pipeEntitys = tres.Value.ToList();
                        break;
                    }
                }
                else
                {
                    Snow.PromptPointResult res = edit.GetPoint(Resources.StringTable.Get(9122), lPoints.Count == 0 ? null : new PolylineJigs.BoundaryDrawJig(lPoints, true));

                    if (res.Status == Snow.PromptStatus.KeyWord)
                    {
                        if (res.StringResult == Resources.StringTable.Get(9180))
                        {
                            type = 1;
                            lPoints = new List<Point2d>();
                        }
                        else if (res.StringResult == Resources.StringTable.Get(9186))
                        {
                            type = 2;
                            lPoints = new List<Point2d>();
                        }
                    }
                    else if (res.Status != Snow.PromptStatus.OK)
                    {
                        break;
                    }
                    else
                    {
                        lPoints.Add(res.Value.To2d());

                        // After the second corner, Bound2d turns the two clicks into four corners
                        // in the order Start, (X2,Y1), End, (X1,Y2). For a bound with X1=0, Y1=0,
                        // X2=10 and Y2=5, the middle corners are (10,0) and (0,5).
                        if (lPoints.Count == 2)
                        {
                            Bound2d bound = new Bound2d(lPoints);
                            lPoints = new List<Point2d> { bound.Start, new Point2d(bound.X2, bound.Y1), bound.End, new Point2d(bound.X1, bound.Y2) };
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
            // The mode that ended the loop is saved as Theme, so the next run starts in it.
            Settings.UserSettings.Current.Theme = (byte)type;
            Settings.UserSettings.Current.Save();

            // Selected entities are turned into an outline by OutlineBuilder. Otherwise the
            // clicked points go through StraightenPoints with true.
            if (pipeEntitys != null && pipeEntitys.Count > 0)
            {
                OutlineExtraction.OutlineBuilder picP = new OutlineExtraction.OutlineBuilder(pipeEntitys);
                lPoints = picP.Outline.ToList();
            }
            else
            {
                lPoints = GeometryHelpers.StraightenPoints(lPoints.ToArray(), true).ToList();
            }

            // Fewer than two points cannot form a layout, so null is returned.
            if (lPoints.Count <= 1)
            {
                return null;
            }
            // The points are shifted so the smallest X and Y become 0, then scaled. With scale 2,
            // the points (12,30), (52,30) and (52,80) become (0,0), (40,0) and (40,50), and then
            // (0,0), (80,0) and (80,100).
            double x = lPoints.Min(F => F.X);
            double y = lPoints.Min(F => F.Y);
            Vector2d v = new Vector2d(-x, -y);
            lPoints = lPoints.Select(F => F + v).ToList();

            // Each point is read, changed and stored back. This stays correct if Point2d is a
            // value type, because the list indexer then returns a copy.
            for (int i = 0; i < lPoints.Count; i++)
            {
                var t = lPoints[i];
                t.X *= scale;
                t.Y *= scale;
                lPoints[i] = t;
            }
            return lPoints;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowLayoutPoints(IList<Point2d> points, object state)
        {
            // Brings the form forward and passes the points to it, or does nothing if the form is
            // gone.
            if (ListForm != null && !ListForm.IsDisposed) ListForm.Show(); else return;
            ListForm.SetPoints(points);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEntityFlagOn(Snow.Editor edit)
        {
            SetEntityFlag(edit, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEntityFlagOff(Snow.Editor edit)
        {
            SetEntityFlag(edit, false);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetEntityFlag(Snow.Editor edit, bool on)
        {
            // The prompt's middle word depends on on. Each pick records every picked entity before
            // SelectWithin applies on within the picked bound, and all entities of one pick form
            // one record group. The loop ends on cancel or an empty pick.
            edit.ClearSeleEntityS();

            while (true)
            {
                Snow.PromptEntitySResult result = edit.PickEntityS(Resources.StringTable.Get(9324) + (on ? Resources.StringTable.Get(9352) : Resources.StringTable.Get(9344)) + Resources.StringTable.Get(9360), F => F is GalriLio.DefenceEntity);

                if (result.Status != Snow.PromptStatus.OK)
                {
                    return;
                }

                if (result.Value == null || result.Value.Length == 0)
                {
                    return;
                }
                edit.StartRecord();

                foreach (GalriLio.DefenceEntity ent in result.Value)
                {
                    edit.AddRecord(new Snow.RevokeModify(ent));
                    ent.SelectWithin(result.Bound, on);
                }
                edit.EndRecord();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SumDimensionTexts(Snow.Editor edit)
        {
            // Cancelled or empty selections return before PendingTextEdit is cleared, so the
            // pending edit stays set for another try.
            if (PendingTextEdit == null)
            {
                return;
            }
            edit.ClearSeleEntityS();
            Snow.PromptEntitySResult result = edit.SelectEntityS(Resources.StringTable.Get(9366), F => F is Snow.AcDimAligned || F is Snow.IText);

            if (result.Status != Snow.PromptStatus.OK)
            {
                return;
            }

            if (result.Value == null || result.Value.Length == 0)
            {
                return;
            }
            bool b = false;
            int s = 0;

            for (int i = 0; i < result.Value.Length; i++)
            {
                Snow.Entity entity = result.Value[i];
                Snow.IText text = null;

                // An aligned dimension is converted with ToText so that dimensions and plain texts
                // are read the same way.
                if (entity is Snow.IText)
                {
                    text = (Snow.IText)entity;
                }
                else
                {
                    Snow.AcDimAligned ent = (Snow.AcDimAligned)entity;
                    text = ent.ToText();
                }
                Regex reg2 = new Regex(Resources.StringTable.Get(9384));

                // Texts the table pattern does not match are skipped. For each text that matches,
                // only the first match is parsed with int.Parse and added, so matches of 120 and
                // 80 give s = 200.
                if (!reg2.IsMatch(text.Text))
                {
                    continue;
                }
                b = true;
                s += int.Parse(reg2.Match(text.Text).Value);
            }

            // The figure is edited only if at least one text matched, but PendingTextEdit is
            // cleared either way once a selection was made.
            if (b)
            {
                object[] arrays = (object[])PendingTextEdit;
                GalriLio.BiaoChiFigure biao = (GalriLio.BiaoChiFigure)arrays[1];
                biao.EditTextAndLevel((string)arrays[0], s.ToString() ?? "");
            }
            PendingTextEdit = null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReturnTextToCallback(Snow.Editor edit)
        {
            // A cancelled or empty pick leaves the callback set. The callback is copied to a local
            // and called with the text, and it is cleared only after it returns.
            if (PendingTextCallback == null)
            {
                return;
            }
            edit.ClearSeleEntityS();
            Snow.PromptEntityResult result = edit.SelectEntity(Resources.StringTable.Get(9398), F => F is Snow.IText);

            if (result.Status != Snow.PromptStatus.OK)
            {
                return;
            }

            if (result.Value == null)
            {
                return;
            }
            NameEvents.NameChangedHandler fun;
            Snow.IText text = (Snow.IText)result.Value;
            fun = PendingTextCallback;
            fun(text.Text);
            PendingTextCallback = null;
        }
    }
}
