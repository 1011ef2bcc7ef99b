/*
 * Collects user picks from a drawing and stores each one as a PickBase in the shared static picks
 * list. In a running AutoCAD the picks happen at once through acadUtility. In the Snow editor they
 * happen later, through commands queued by RunSnowCommand. ApplyPicks then applies the picks to a
 * RooGarvoria in pickOrder and opens its edit form. RestoreCadWindow calls ApplyPicks in AutoCAD
 * mode; in the editor a 500 ms poll timer calls it once a callback sets pickState to 3.
 * StartCentralLabelling runs a separate chained sequence that ends in FinishCentralLabelling,
 * which adds an elevation outline, while ExtractTextTable and ExtractDimensionTable read texts and
 * lines into tables that are shown in dialogs and saved to settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Grand;
using Grand.CAD;

using Snow;

using UtilityBeam;

namespace CadDimensionTools {
    /// <summary>
    /// All state lives in static fields shared by every entry point, so a session starts from
    /// whatever the previous one left unless it resets a field itself, as StartCentralLabelling
    /// does for picks.
    /// </summary>
    internal static class CadPickCommands {
        /// <summary>
        /// One player is reused for all wav prompts; setting a new SoundLocation replaces the
        /// previous sound.
        /// </summary>
        private static System.Media.SoundPlayer soundPlayer = new System.Media.SoundPlayer();
        /// <summary>
        /// Group code 0 filters by entity type name: the picks read texts, so only texts are selected.
        /// </summary>
        private static readonly AcadTypeValue[] selectionFilter = new AcadTypeValue[] { new AcadTypeValue(0, "TEXT") };
        /// <summary>
        /// Axis pick that ApplyPicks remembers from a 拾取轴号 pick. Later measure picks append it, so
        /// a new beam gets the same axis reference. It is only assigned in ApplyPicks and is not
        /// cleared in this class.
        /// </summary>
        private static SelectionEntities.EntitySelectionPick axisPick = null;
        /// <summary>
        /// Edit mode passed to ShowEditForm; nothing in this class assigns it, so it stays 0.
        /// </summary>
        private static int editMode = 0;
        /// <summary>
        /// Order in which ApplyPicks and FinishCentralLabelling apply picks to the beam. Only the
        /// first pick of each listed type is applied, and those loops skip any type not in this
        /// list.
        /// </summary>
        private static readonly UtilityBeam.ShiQuType[] pickOrder = new UtilityBeam.ShiQuType[] { UtilityBeam.ShiQuType.集中标注
                        , UtilityBeam.ShiQuType.量取尺寸
                        , UtilityBeam.ShiQuType.支座原位
                        , UtilityBeam.ShiQuType.下部原位
                        , UtilityBeam.ShiQuType.上中原位
                        , UtilityBeam.ShiQuType.吊筋位置
                        , UtilityBeam.ShiQuType.吊筋标注
                        , UtilityBeam.ShiQuType.参照线
                        , UtilityBeam.ShiQuType.拾取轴号
                        , UtilityBeam.ShiQuType.修正为弧
                        , UtilityBeam.ShiQuType.位置偏移
        };
        /// <summary>
        /// Picks collected since the last apply. Each pick method creates the list when needed,
        /// StartCentralLabelling resets it to a new list, and it is set to null once the picks are
        /// applied.
        /// </summary>
        private static List<UtilityBeam.PickBase> picks = null;
        /// <summary>
        /// Set by ConnectCad: true when AutoCAD is the target; false sends picks through the Snow
        /// editor commands.
        /// </summary>
        private static bool isAcadMode = false;

        /// <summary>
        /// Pick type the editor callbacks are working on. SelectTextForType advances it step by
        /// step in chained mode, and AdvanceCentralLabelling does the same for central labelling.
        /// </summary>
        private static UtilityBeam.ShiQuType currentType = UtilityBeam.ShiQuType.集中标注;
        /// <summary>
        /// Editor pick state: 1 is a chained sequence started from 集中标注, 2 is a single pick, 3
        /// means picking has finished and OnPollTimerTick should apply the picks. -1 holds only
        /// before the first pick, and the timer resets the state to 2.
        /// </summary>
        private static int pickState = -1;
        /// <summary>
        /// Note texts that ApplyPicks builds in editor mode, held here until DrawMeasureEntities
        /// runs as a separate editor command.
        /// </summary>
        private static List<Snow.Entity> measureEntities = null;

        /// <summary>
        /// AutoCAD document utility for the current session. Null means there is no AutoCAD
        /// connection, which callers treat as "use the editor" unless isAcadMode is true.
        /// </summary>
        private static AcadUtility acadUtility = null;

        /// <summary>
        /// 0 until one speech call has succeeded, then 1. While it is 0, PlayPrompt retries the
        /// probe and stays silent if it fails.
        /// </summary>
        private static byte speechState = 0;

        /// <summary>
        /// Created on first use by StartPollTimer and discarded after each completed session.
        /// </summary>
        private static System.Windows.Forms.Timer pollTimer = null;

        /// <summary>
        /// Chooses whether BuildDataTable saves its result as the beam table (true) or the column
        /// table.
        /// </summary>
        private static bool isBeamTable = true;

        /// <summary>
        /// Column border x positions gathered by the table extractors, truncated to int and
        /// consumed by BuildDataTable.
        /// </summary>
        private static List<int> columnXs;
        /// <summary>
        /// Row border y positions gathered the same way; BuildDataTable sorts them from top to
        /// bottom.
        /// </summary>
        private static List<int> rowYs;

        /// <summary>
        /// Plays RunFile\Sound\&lt;a&gt;.wav under the startup folder when that file exists;
        /// otherwise it speaks the text a with the system speech synthesizer. Example: a = "line"
        /// plays line.wav after each picked point.
        /// </summary>
        private static void PlayPrompt(string a) {
            var tt = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "RunFile\\Sound\\" + a + ".wav");
            if (System.IO.File.Exists(tt)) {
                CadPickCommands.soundPlayer.SoundLocation = tt;
                // If the async load has not finished, Play loads the file before playback, so the
                // sound still plays on the first call.
                CadPickCommands.soundPlayer.LoadAsync();
                CadPickCommands.soundPlayer.Play();
            } else {
                var spVoice = new System.Speech.Synthesis.SpeechSynthesizer();
                // The empty SpeakAsync call checks whether speech works; an exception leaves
                // speechState at 0.
                if (CadPickCommands.speechState == 0) {
                    try {
                        spVoice = new System.Speech.Synthesis.SpeechSynthesizer();
                        spVoice.SpeakAsync("");
                        CadPickCommands.speechState = 1;
                    } catch {
                    }
                }
                // Without working speech the prompt is dropped silently.
                if (CadPickCommands.speechState == 0) return;
                // Cancels queued speech on this synthesizer before speaking the new prompt.
                spVoice.SpeakAsyncCancelAll();
                spVoice.SpeakAsync(a);
            }
        }

        /// <summary>
        /// Refreshes isAcadMode and, in AutoCAD mode, takes acadUtility from the active document.
        /// Every early return leaves acadUtility null, which each caller checks. In editor mode it
        /// only clears acadUtility.
        /// </summary>
        private static void ConnectCad() {
            CadPickCommands.acadUtility = null;
            CadPickCommands.isAcadMode = UtilityBeam.BeamShiBieControl.IsCadMode();
            // Drops TopMost so the CAD window can come in front of the form; RestoreCadWindow,
            // ApplyPicks and FinishCentralLabelling set it back.
            if (UtilityBeam.VerClass.ActiveForm != null) UtilityBeam.VerClass.ActiveForm.TopMost = false;
            if (CadPickCommands.isAcadMode && CadPickCommands.acadUtility == null) {
                var cad = AcadApption.Connect();
                if (cad == null) {
                    System.Windows.Forms.MessageBox.Show("未检测到CAD运行，无法匹配识别功能"
                                                         , "提示"
                                                         , MessageBoxButtons.OK
                                                         , MessageBoxIcon.Warning);
                    return;
                } else {
                    // A minimised CAD window is maximised, and so is any window while ZxhEnabled
                    // is off; in that second case RestoreCadWindow minimises it again.
                    if (cad.WindowState == AcWindowState.acMin || !BeamSettings.GeometryHelpers.Setup.ZxhEnabled)
                        cad.WindowState = AcWindowState.acMax;
                    if (cad.ActiveDocument == null) return;
                    if (cad.ActiveDocument.Utility == null) return;
                    CadPickCommands.acadUtility = cad.ActiveDocument.Utility;
                    cad.ForegroundWindow();
                }
            }
        }
        /// <summary>
        /// 量取尺寸 提取后 需要激活
        /// </summary>
        internal static void RestoreCadWindow() {
            // Only needed after picking in AutoCAD; in editor mode the poll timer calls ApplyPicks
            // instead.
            if (!CadPickCommands.isAcadMode) return;
            if (UtilityBeam.VerClass.ActiveForm != null) UtilityBeam.VerClass.ActiveForm.TopMost = true;
            var cad = AcadApption.Connect();
            if (cad == null) return;
            if (!BeamSettings.GeometryHelpers.Setup.ZxhEnabled) cad.WindowState = AcWindowState.acMin;
            // Applies any picks gathered; with no picks, ApplyPicks returns right after restoring
            // TopMost.
            CadPickCommands.ApplyPicks();
        }

        /// <summary>
        /// Builds the beam from the collected picks. It starts from the object returned by
        /// OpenBeamFormAndGetCopy, or a new RooGarvoria, and applies the first pick of each type in
        /// pickOrder. It then clears picks and opens the edit form if the beam has a head.
        /// </summary>
        private static void ApplyPicks() {
            CadPickCommands.acadUtility = null;
            if (UtilityBeam.VerClass.ActiveForm != null) UtilityBeam.VerClass.ActiveForm.TopMost = true;
            if (CadPickCommands.picks == null || CadPickCommands.picks.Count == 0) return;
            // True only when exactly one 量取尺寸 pick exists; two or more measure picks turn off note
            // drawing in both branches below.
            bool isGarvoriaQu = CadPickCommands.picks.Count(F => F.EntityType == UtilityBeam.ShiQuType.量取尺寸) == 1;

            // In the editor the notes come from a separate RooGarvoria that holds only the measure
            // pick, built before the other picks are applied. In AutoCAD they are drawn further
            // down, after all picks, from the full beam.
            if (BeamSettings.GeometryHelpers.Setup.AutoBiaoZhuKua & isGarvoriaQu && !CadPickCommands.isAcadMode) {
                var cc = new RooGarvoria();
                var li = CadPickCommands.picks.Where(F => F.EntityType == UtilityBeam.ShiQuType.量取尺寸).ToList();
                cc.ApplyPick(li[0]);
                // Kept in a field because DrawMeasureEntities runs later as its own editor command
                // and takes no data parameter.
                CadPickCommands.measureEntities = cc.BuildNoteTexts();
                if (CadPickCommands.measureEntities != null && CadPickCommands.measureEntities.Count > 0)
                    CadPickCommands.RunSnowCommand(new Snow.SnowDraw.CommandVoid(CadPickCommands.DrawMeasureEntities));
            }
            var ll = UtilityBeam.VerClass.OpenBeamFormAndGetCopy();
            if (ll == null) ll = new RooGarvoria();
            foreach (var tt in pickOrder) {
                // When several picks share a type, only li[0], the earliest added, is applied.
                var li = CadPickCommands.picks.Where(F => F.EntityType == tt).ToList();
                if (li.Count == 0) {
                    continue;
                }
                // Swapping in ll.Copy() here means the measure pick, and every type after it, is
                // applied to the object Copy returns rather than to the one obtained above.
                if (tt == UtilityBeam.ShiQuType.量取尺寸) ll = (RooGarvoria)ll.Copy();
                // Remembers the axis pick so PickPolylinePoints and PickMeasurePoints can add it
                // to a later session's picks.
                if (tt == UtilityBeam.ShiQuType.拾取轴号) CadPickCommands.axisPick = (SelectionEntities.EntitySelectionPick)li[0];
                ll.ApplyPick(li[0]);
            }
            // Cleared before the form opens, so the next session starts with no leftover picks.
            CadPickCommands.picks = null;
            if (isGarvoriaQu && CadPickCommands.isAcadMode) {
                // In AutoCAD the notes come from the full beam after all picks, and DrawTexts
                // writes them into model space.
                CadPickCommands.DrawTexts(ll.BuildNoteTexts()); //绘制文本
            }
            ll.fromText = true;
            // Without a head the picks produced no beam, and no form is shown.
            if (ll.head != null) {
                var ql = ll.CreateGarvoria(null);
                ll.ShowEditForm(ql, CadPickCommands.editMode, true);
            }

        }

        /// <summary>
        /// Picks texts for one pick type. In AutoCAD it selects TEXT entities right away and
        /// returns true once a pick is stored. In the editor it queues SelectTextForType and
        /// returns false, and the result arrives later through the poll timer. False also means
        /// AutoCAD could not be reached or nothing was selected.
        /// </summary>
        internal static bool PickEntitiesForType(UtilityBeam.ShiQuType a) {
            if (BeamSettings.GeometryHelpers.Setup.KqyyEnabled) CadPickCommands.PlayPrompt(a.GetDescription());
            ConnectCad();
            if (CadPickCommands.acadUtility == null) {
                if (isAcadMode) return false;
                // Starting with 集中标注 begins the chained sequence (state 1), which walks through
                // the following types; any other type is a single pick (state 2).
                CadPickCommands.pickState = a == UtilityBeam.ShiQuType.集中标注 ? 1 : 2;
                CadPickCommands.currentType = a;
                CadPickCommands.RunSnowCommand(new Snow.SnowDraw.CommandVoid(CadPickCommands.SelectTextForType));
                return false;
            }
            var li = CadPickCommands.acadUtility.SelectEntityS(selectionFilter);
            if (li.Count == 0) return false;
            SelectionEntities.EntitySelectionPick pp = new SelectionEntities.EntitySelectionPick(a, li);
            if (CadPickCommands.picks == null) CadPickCommands.picks = new List<UtilityBeam.PickBase>();
            CadPickCommands.picks.Add(pp);
            return true;
        }
        /// <summary>
        /// Collects an ordered point chain for 量取尺寸. Each point after the first is asked for
        /// relative to the previous one, and a right click or cancel (no value) ends the chain. At
        /// least two points are needed; three clicks, for example, give a two-segment polyline.
        /// </summary>
        internal static bool PickPolylinePoints() {
            UtilityBeam.ShiQuType a = UtilityBeam.ShiQuType.量取尺寸;
            if (BeamSettings.GeometryHelpers.Setup.KqyyEnabled) CadPickCommands.PlayPrompt(a.GetDescription());
            ConnectCad();
            if (CadPickCommands.acadUtility == null) {
                if (isAcadMode) return false;
                CadPickCommands.pickState = 2;
                CadPickCommands.RunSnowCommand(new Snow.SnowDraw.CommandVoid(CadPickCommands.PickMeasurePoints));
                return false;
            }
            List<Grand.Point3d> li = new List<Grand.Point3d>();
            while (true) {
                var pp = li.Count == 0 ? CadPickCommands.acadUtility.GetPoint("请顺序选择起止点,提取量取尺寸") :
                                 CadPickCommands.acadUtility.GetPoint(li.Last(), "请顺序选择起止点,提取量取尺寸,右击结束绘制");
                if (!pp.HasValue) break;
                CadPickCommands.PlayPrompt("line");
                li.Add(pp.Value);
            }
            if (li.Count < 2) return false;
            PickData.PolylineBuilderPick ll = new PickData.PolylineBuilderPick(a, li);
            if (CadPickCommands.picks == null) CadPickCommands.picks = new List<UtilityBeam.PickBase>();
            CadPickCommands.picks.Add(ll);
            // Adds the axis pick remembered from an earlier ApplyPicks so the measure can use it.
            if (CadPickCommands.axisPick != null) CadPickCommands.picks.Add(CadPickCommands.axisPick);

            return true;
        }

        /// <summary>
        /// Each round gathers a label position, an optional beam-line point and an optional label
        /// text, keeping li and biaoZhu aligned by index. Cancelling the first point ends the loop.
        /// Cancelling the second stores a one-point entry with a null label and starts the next
        /// round.
        /// </summary>
        internal static bool PickLabeledPoints(UtilityBeam.ShiQuType a) {
            if (BeamSettings.GeometryHelpers.Setup.KqyyEnabled) CadPickCommands.PlayPrompt(a.GetDescription());
            ConnectCad();
            if (CadPickCommands.acadUtility == null) {
                if (isAcadMode) return false;
                CadPickCommands.pickState = 2;
                CadPickCommands.RunSnowCommand(new Snow.SnowDraw.CommandVoid(CadPickCommands.PickHangerPoints));
                return false;
            }
            List<List<Grand.Point3d>> li = new List<List<Grand.Point3d>>();
            List<string> biaoZhu = new List<string>();
            while (true) {
                var pp = CadPickCommands.acadUtility.GetPoint("请拾取集中标注文字位置");
                if (!pp.HasValue) break;
                CadPickCommands.PlayPrompt("line");
                var l2 = CadPickCommands.acadUtility.GetPoint(pp.Value, "请拾取集中标注对应梁线");
                var ll = new List<Grand.Point3d>() { pp.Value };
                if (!l2.HasValue) {
                    li.Add(ll);
                    biaoZhu.Add(null);
                    continue;
                }
                CadPickCommands.PlayPrompt("line");
                ll.Add(l2.Value);
                li.Add(ll);
                // Texts are selected only after both points were given; an empty selection still
                // keeps the two-point entry, paired with null.
                var ss = CadPickCommands.acadUtility.SelectEntityS(selectionFilter);
                if (ss.Count == 0) {
                    biaoZhu.Add(null);
                    continue;
                }
                string bz = null;
                if (ss.Count > 0)
                {
                    // The first selected text that SL_JB_ZJ.Extract accepts supplies the label,
                    // and texts it rejects are skipped. Extract takes the content by ref, so it
                    // may change xx.Content.
                    for(var i = 0; i < ss.Count; i++)
                    {
                        var xx = UtilityBeam.PickBase.ExtractTextInfo(ss[i]);
                        if(xx != null)
                        {
                            var uu = Grand.SL_JB_ZJ.Extract(ref xx.Content, false);
                            if (uu != null)
                            {
                                bz = uu.Value.ToString();
                                break;
                            }
                        }
                    }
                }
                
                biaoZhu.Add(bz);
            }
            if (li.Count == 0) return false;

            PickData.PolylineBuilderPick pp242 = new PickData.PolylineBuilderPick(a, li, biaoZhu);
            if (CadPickCommands.picks == null) CadPickCommands.picks = new List<UtilityBeam.PickBase>();
            CadPickCommands.picks.Add(pp242);
            return true;
        }

        /// <summary>
        /// Collects start/end pairs as 吊筋标注 lines. Unlike PickLabeledPoints, cancelling either
        /// point ends the whole loop, so a pair missing its end point is dropped.
        /// </summary>
        internal static bool PickLinePairs() {
            ConnectCad();
            if (CadPickCommands.acadUtility == null) {
                if (isAcadMode) return false;
                CadPickCommands.pickState = 2;
                CadPickCommands.RunSnowCommand(new Snow.SnowDraw.CommandVoid(CadPickCommands.PickLinePairsInEditor));
                return false;
            }
            List<List<Grand.Point3d>> li = new List<List<Grand.Point3d>>();
            while (true) {
                var startPoint = CadPickCommands.acadUtility.GetPoint("请拾取标志线起始点");
                if (!startPoint.HasValue) break;
                CadPickCommands.PlayPrompt("line");
                var pp = CadPickCommands.acadUtility.GetPoint(startPoint.Value, "请拾取标志线结束点");
                if (!pp.HasValue) break;
                CadPickCommands.PlayPrompt("line");
                li.Add(new List<Grand.Point3d>() { startPoint.Value, pp.Value });
            }
            if (li.Count == 0) return false;
            PickData.PolylineBuilderPick ll = new PickData.PolylineBuilderPick(UtilityBeam.ShiQuType.吊筋标注, li);
            if (CadPickCommands.picks == null) CadPickCommands.picks = new List<UtilityBeam.PickBase>();
            CadPickCommands.picks.Add(ll);
            return true;
        }

        /// <summary>
        /// Collects LINE and LWPOLYLINE entities as 辅助线 outlines. The two -4 group codes wrap the
        /// type tests in an OR, so either type passes the filter.
        /// </summary>
        internal static void PickTypedLines() {
            AcadTypeValue[] lineFilter = new AcadTypeValue[] {
                        new AcadTypeValue(-4,"<OR")
                        , new AcadTypeValue(0,"LINE")
                        , new AcadTypeValue(0,"LWPOLYLINE")
                        , new AcadTypeValue(-4,"OR>")
            };
            ConnectCad();
            if (CadPickCommands.acadUtility == null) {
                if (isAcadMode) return;
                CadPickCommands.pickState = 2;
                CadPickCommands.RunSnowCommand(new Snow.SnowDraw.CommandVoid(CadPickCommands.PickOutlinesInEditor));
                return;
            }

            var li = CadPickCommands.acadUtility.SelectEntityS(lineFilter);
            if (li.Count == 0) return;
            var pp = new PickData.PolylineBuilderPick(UtilityBeam.ShiQuType.辅助线);
            for (int i = 0; i < li.Count; i++) {
                var aa = li[i];
                // Entities with a coordinate array contribute all their vertices; others
                // contribute their start and end points as a two-point list.
                if (aa.CoordinatesDoubleArray != null) pp.Polylines.Add(aa.Coordinates.ToList());
                else pp.Polylines.Add(new List<Grand.Point2d>() {
                                        aa.StartPoint,aa.EndPoint
                    });
            }
            if (CadPickCommands.picks == null) CadPickCommands.picks = new List<UtilityBeam.PickBase>();
            CadPickCommands.picks.Add(pp);
        }

        /// <summary>
        /// Writes each note text into AutoCAD model space at its position, height and rotation.
        /// Every item must be a Snow.DbText, since each one is cast directly.
        /// </summary>
        private static void DrawTexts(List<Snow.Entity> txt) {
            if (txt == null || txt.Count == 0) return;
            AcadApption cad = AcadApption.Connect();
            if (cad == null) {
                System.Windows.Forms.MessageBox.Show("未检测到CAD运行，无法匹配识别功能"
                                                    , "提示"
                                                    , MessageBoxButtons.OK
                                                    , MessageBoxIcon.Warning);
                return;
            }
            for (int i = 0; i < txt.Count; i++) {
                var nn = (Snow.DbText)txt[i];
                var ii = cad.ActiveDocument.ModelSpace.AddText(nn.Text, nn.Point.To2d(), nn.Height);
                ii.Rotation = nn.Angle;
            }
        }

        /// <summary>
        /// Runs an editor callback through the Snow drawing object.
        /// SnowAttribute.Command("UtilityBeam") reports whether the editor is available; if it is
        /// not, the user sees the same CAD warning as in AutoCAD mode.
        /// </summary>
        private static void RunSnowCommand(Snow.SnowDraw.CommandVoid a) {
            var dd = SnowAttribute.Command("UtilityBeam", null);
            if ((bool)dd) {
                var s = (Snow.SnowDraw)SnowAttribute.Command("_obj_", null);
                if (s == null) return;
                // The poll timer starts before the command runs, so it picks up the result once
                // the callback sets pickState to 3.
                if (CadPickCommands.pickState != 3) CadPickCommands.StartPollTimer();
                s.Command(a, true);
                return;
            }
            System.Windows.Forms.MessageBox.Show("未检测到CAD运行，无法匹配识别功能"
                                                    , "提示"
                                                    , MessageBoxButtons.OK
                                                    , MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Collects a free sequence of points as a 修正为弧 pick; a single point is enough here, unlike
        /// the two a measure needs.
        /// </summary>
        internal static void PickPointSequence() {
            ConnectCad();
            if (CadPickCommands.acadUtility == null) {
                if (isAcadMode) return;
                CadPickCommands.pickState = 2;
                CadPickCommands.RunSnowCommand(new Snow.SnowDraw.CommandVoid(CadPickCommands.PickPointSequenceInEditor));
                return;
            }

            List<Grand.Point3d> li = new List<Grand.Point3d>();
            while (true) {
                var pp = CadPickCommands.acadUtility.GetPoint("请连续拾取文字位置");
                if (pp == null) break;
                if (!pp.HasValue) break;
                CadPickCommands.PlayPrompt("line");
                li.Add(pp.Value);
            }
            if (li.Count == 0) return;
            if (CadPickCommands.picks == null) CadPickCommands.picks = new List<UtilityBeam.PickBase>();
            CadPickCommands.picks.Add(new PickData.PolylineBuilderPick(UtilityBeam.ShiQuType.修正为弧, li));
        }
        /// <summary>
        /// Step machine for editor text picks. In single mode (state 2) it selects texts for
        /// currentType once, then sets state 3. In chained mode (state 1) it advances currentType
        /// after each step: 集中标注, PickMeasurePoints (量取尺寸), 支座原位, 下部原位, 上中原位, PickHangerPoints
        /// (吊筋位置), then 吊筋标注, after which the state becomes 3. These methods call one another
        /// recursively until that end.
        /// </summary>
        private static void SelectTextForType(Snow.Editor a) {
            if (CadPickCommands.pickState == 3) return;
            var jbbb = false;
            var skipSelect = false;
            // In chained mode each case moves on to the next type. The setting tested in each case
            // can turn off text selection for this round, but the chain still moves on.
            switch (CadPickCommands.currentType) {
                case UtilityBeam.ShiQuType.量取尺寸:
                    if (CadPickCommands.pickState == 1) CadPickCommands.currentType = UtilityBeam.ShiQuType.支座原位;
                    if (!BeamSettings.GeometryHelpers.Setup.ZzywEnabled) skipSelect = true;
                    break;
                case UtilityBeam.ShiQuType.支座原位:
                    if (CadPickCommands.pickState == 1) CadPickCommands.currentType = UtilityBeam.ShiQuType.下部原位;
                    if (!BeamSettings.GeometryHelpers.Setup.XbywEnabled) skipSelect = true;
                    break;
                case UtilityBeam.ShiQuType.下部原位:
                    if (CadPickCommands.pickState == 1) CadPickCommands.currentType = UtilityBeam.ShiQuType.上中原位;
                    if (!BeamSettings.GeometryHelpers.Setup.SzywEnabled) skipSelect = true;
                    break;
                case UtilityBeam.ShiQuType.吊筋位置:
                    if (CadPickCommands.pickState == 1) CadPickCommands.currentType = UtilityBeam.ShiQuType.吊筋标注;
                    if (!BeamSettings.GeometryHelpers.Setup.DjbzEnabled) skipSelect = true;
                    break;
            }
            if (!skipSelect) {
                // PickEntitiesForType already played the first step's prompt, so only later
                // chained steps speak here.
                if (CadPickCommands.pickState == 1 && CadPickCommands.currentType != UtilityBeam.ShiQuType.集中标注 && BeamSettings.GeometryHelpers.Setup.KqyyEnabled)
                    CadPickCommands.PlayPrompt(CadPickCommands.currentType.GetDescription());

                Snow.PromptEntitySResult ptEs = a.SelectEntityS(CadPickCommands.currentType.GetDescription(), F => F is IText);
                // A cancelled selection adds no pick; jbbb records the cancel so one at the very
                // first step stops the chain.
                if (ptEs.Status != Snow.PromptStatus.OK) {
                    jbbb = true;
                } else {
                    // Each entity is recorded before its colour is changed to the level colour,
                    // with the whole batch between StartRecord and EndRecord.
                    a.StartRecord();
                    if (ptEs.Value != null) {
                        foreach (var ll in ptEs.Value) {
                            a.AddRecord(new Snow.RevokeModify(ll));
                            ll.Color = BeamSettings.GeometryHelpers.Setup.GetLevelColor();
                        }
                    }
                    SelectionEntities.EntitySelectionPick pp = new SelectionEntities.EntitySelectionPick(CadPickCommands.currentType, ptEs.Value);
                    a.EndRecord();
                    if (CadPickCommands.picks == null) {
                        CadPickCommands.picks = new List<UtilityBeam.PickBase>();
                    }
                    CadPickCommands.picks.Add(pp);
                }
            }


            // Single mode finishes after one selection and chained mode after 吊筋标注; otherwise the
            // type just handled decides the next step.
            if (CadPickCommands.pickState == 2 || (CadPickCommands.pickState == 1 && CadPickCommands.currentType == UtilityBeam.ShiQuType.吊筋标注)) {
                CadPickCommands.pickState = 3;
            } else if (CadPickCommands.currentType == UtilityBeam.ShiQuType.集中标注) {
                // Cancelling the 集中标注 selection ends the chain before any other step runs.
                if (jbbb) return;
                CadPickCommands.PickMeasurePoints(a);
            } else if (CadPickCommands.currentType == UtilityBeam.ShiQuType.上中原位)
                CadPickCommands.PickHangerPoints(a);
            else
                SelectTextForType(a);
        }

        /// <summary>
        /// Collects the 量取尺寸 point chain in the editor. Single mode always runs it; in chained mode
        /// it runs only when SizeCheck is on, and otherwise passes straight to the next step.
        /// </summary>
        private static void PickMeasurePoints(Snow.Editor a) {
            CadPickCommands.currentType = UtilityBeam.ShiQuType.量取尺寸;
            if (CadPickCommands.pickState != 1 //三个同时选择
                || BeamSettings.GeometryHelpers.Setup.SizeCheck) {
                if (CadPickCommands.pickState == 1 && BeamSettings.GeometryHelpers.Setup.KqyyEnabled)
                    CadPickCommands.PlayPrompt(CadPickCommands.currentType.GetDescription());
                List<Grand.Point3d> li = new List<Grand.Point3d>();
                while (true)//右键取消
                {
                    var pp = li.Count == 0 ? a.GetPoint("请顺序选择起止点") :
                                     a.GetPoint("请顺序选择起止点,右击结束绘制", li.Last());
                    if (pp.Status != Snow.PromptStatus.OK) break;
                    if (pp == null) break;
                    CadPickCommands.PlayPrompt("line");
                    li.Add(pp.Value);
                }
                // Fewer than two points ends the session: state 2 is turned into 3 below, even in
                // chained mode, so the remaining chained steps are skipped.
                if (li.Count < 2)
                    CadPickCommands.pickState = 2;
                else {
                    PickData.PolylineBuilderPick ll = new PickData.PolylineBuilderPick(CadPickCommands.currentType, li);
                    if (CadPickCommands.picks == null) CadPickCommands.picks = new List<UtilityBeam.PickBase>();
                    CadPickCommands.picks.Add(ll);
                    if (CadPickCommands.axisPick != null) CadPickCommands.picks.Add(CadPickCommands.axisPick);
                }
            }

            if (CadPickCommands.pickState == 2)
                CadPickCommands.pickState = 3;
            else
                CadPickCommands.SelectTextForType(a);
        }

        /// <summary>
        /// Editor counterpart of PickLabeledPoints for 吊筋位置. Each round takes a position, an
        /// optional second point and optional texts, keeping li and ssEntitys aligned by index. In
        /// chained mode DjwzEnabled decides whether it runs, and control then goes back to
        /// SelectTextForType.
        /// </summary>
        private static void PickHangerPoints(Snow.Editor a) {
            CadPickCommands.currentType = UtilityBeam.ShiQuType.吊筋位置;
            if (CadPickCommands.pickState != 1 //三个同时选择
                || BeamSettings.GeometryHelpers.Setup.DjwzEnabled) {
                if (CadPickCommands.pickState == 1 && BeamSettings.GeometryHelpers.Setup.KqyyEnabled)
                    CadPickCommands.PlayPrompt(CadPickCommands.currentType.GetDescription());
                List<List<Grand.Point3d>> li = new List<List<Grand.Point3d>>();
                List<Snow.Entity[]> ssEntitys = new List<Snow.Entity[]>();
                while (true)//右键取消
                {
                    var pp = a.GetPoint("请拾取标注位置");
                    if (pp.Status != Snow.PromptStatus.OK) break;
                    CadPickCommands.PlayPrompt("line");
                    var pp2 = a.GetPoint("请拾取吊筋说明文字(右击结束绘制)", pp.Value);
                    List<Grand.Point3d> ll = new List<Grand.Point3d>() { pp.Value };
                    if (pp2.Status != Snow.PromptStatus.OK) {
                        li.Add(ll);
                        ssEntitys.Add(null);
                        continue;
                    }
                    CadPickCommands.PlayPrompt("line");
                    ll.Add(pp2.Value);
                    li.Add(ll);
                    // PickEntityS accepts an empty pick. Picked texts are recoloured as in
                    // SelectTextForType and stored as an array, with a null entry standing for no
                    // text.
                    var ss = a.PickEntityS("请拾取文字或选择为空", F => F is IText);
                    if (ss.Status == PromptStatus.OK) {
                        a.StartRecord();
                        if (ss.Value != null) {
                            foreach (var ls in ss.Value) {
                                a.AddRecord(new Snow.RevokeModify(ls));
                                ls.Color = BeamSettings.GeometryHelpers.Setup.GetLevelColor();
                            }
                        }
                        a.EndRecord();
                        ssEntitys.Add(ss.Value == null ? null : ss.Value.ToArray());
                    } else ssEntitys.Add(null);
                }
                // Nothing is stored if the first point was cancelled straight away.
                if (li.Count > 0) {
                    PickData.PolylineBuilderPick pp = new PickData.PolylineBuilderPick(CadPickCommands.currentType, li, ssEntitys);
                    if (CadPickCommands.picks == null) CadPickCommands.picks = new List<UtilityBeam.PickBase>();
                    CadPickCommands.picks.Add(pp);
                }
            }
            if (CadPickCommands.pickState == 2) CadPickCommands.pickState = 3; else
                CadPickCommands.SelectTextForType(a);
        }

        /// <summary>
        /// Editor counterpart of PickLinePairs with the same rule: a cancelled start or end point
        /// ends the loop.
        /// </summary>
        private static void PickLinePairsInEditor(Snow.Editor a) {
            List<List<Grand.Point3d>> li = new List<List<Grand.Point3d>>();
            while (true)//右键取消
            {
                var pp = a.GetPoint("请拾取标志线起始点");
                if (pp.Status != Snow.PromptStatus.OK) break;
                CadPickCommands.PlayPrompt("line");
                var pp2 = a.GetPoint("请拾取标志线结束点", pp.Value);
                if (pp2.Status != Snow.PromptStatus.OK) break;
                CadPickCommands.PlayPrompt("line");
                li.Add(new List<Grand.Point3d>() { pp.Value, pp2.Value });
            }
            if (li.Count == 0) return;
            PickData.PolylineBuilderPick ll = new PickData.PolylineBuilderPick(UtilityBeam.ShiQuType.吊筋标注, li);
            if (CadPickCommands.picks == null) CadPickCommands.picks = new List<UtilityBeam.PickBase>();
            CadPickCommands.picks.Add(ll);
            CadPickCommands.pickState = 3;
        }

        /// <summary>
        /// Repeats the selection until it is cancelled. The filter leaves out entities already
        /// gathered in rr, so each line or polyline is taken once across rounds.
        /// </summary>
        private static void PickOutlinesInEditor(Snow.Editor a) {
            var pillarSet = new PickData.PolylineBuilderPick(UtilityBeam.ShiQuType.辅助线);
            var rr = new List<Snow.Entity>();
            while (true)//右键取消
            {
                Snow.PromptEntitySResult ll = a.SelectEntityS("请拾取构建绘制线，或选择为空"
                    , F => (F is Snow.ISegment2D || F is Snow.IPolyline2D) && rr.IndexOf(F) < 0);
                if (ll.Status != PromptStatus.OK) break;
                rr.AddRange(ll.Value);
            }
            rr.ForEach(F => {
                if (F is Snow.ISegment2D) {
                    var s2 = (Snow.ISegment2D)F;
                    pillarSet.Polylines.Add(new List<Grand.Point2d>() { s2.Start, s2.End });
                } else if (F is Snow.IPolyline2D) {
                    var s2 = (Snow.IPolyline2D)F;
                    var pp = new List<Grand.Point2d>();
                    // Copies every polyline vertex in index order; i holds the vertex count, read
                    // once.
                    for (int i = s2.Count, j = 0; j < i; j++)
                        pp.Add(s2[j]);
                    pillarSet.Polylines.Add(pp);
                }
            });
            if (CadPickCommands.picks == null) CadPickCommands.picks = new List<UtilityBeam.PickBase>();
            // An empty set is not stored, but state 3 is still set so the timer ends the session.
            if (pillarSet.Polylines.Count > 0) CadPickCommands.picks.Add(pillarSet);

            CadPickCommands.pickState = 3;
        }

        /// <summary>
        /// Editor counterpart of PickPointSequence; state 3 is set only after at least one point
        /// was stored.
        /// </summary>
        private static void PickPointSequenceInEditor(Snow.Editor a) {
            List<Grand.Point3d> li = new List<Grand.Point3d>();
            while (true)//右键取消
            {
                var pp = a.GetPoint("请连续拾取梁集中标注可能经过的点");
                if (pp == null) break;
                if (pp.Status != Snow.PromptStatus.OK) break;
                CadPickCommands.PlayPrompt("line");
                li.Add(pp.Value);
            }
            if (li.Count == 0) return;
            if (CadPickCommands.picks == null)
                CadPickCommands.picks = new List<UtilityBeam.PickBase>();
            CadPickCommands.picks.Add(new PickData.PolylineBuilderPick(UtilityBeam.ShiQuType.修正为弧, li));
            CadPickCommands.pickState = 3;
        }

        /// <summary>
        /// Adds the note texts built by ApplyPicks to the editor, then reports them through
        /// Created(null).
        /// </summary>
        private static void DrawMeasureEntities(Snow.Editor a) //绘制量尺的线
        {
            if (CadPickCommands.measureEntities == null || CadPickCommands.measureEntities.Count == 0) return;
            a.AddEntitys(CadPickCommands.measureEntities);
            a.Created(null);
        }

        /// <summary>
        /// Creates the 500 ms timer once and starts it again on each call. Being a WinForms timer,
        /// its ticks run on the UI thread.
        /// </summary>
        private static void StartPollTimer() {
            if (CadPickCommands.pollTimer == null) {
                CadPickCommands.pollTimer = new System.Windows.Forms.Timer();
                CadPickCommands.pollTimer.Interval = 500;
                CadPickCommands.pollTimer.Tick += new System.EventHandler(CadPickCommands.OnPollTimerTick);
            }

            CadPickCommands.pollTimer.Start();
        }

        /// <summary>
        /// Waits for the finished state. Once it sees state 3, it applies the picks, stops and
        /// drops the timer, and resets the state to 2; earlier ticks do nothing.
        /// </summary>
        private static void OnPollTimerTick(object a, System.EventArgs b) {
            if (CadPickCommands.pickState == 3) {
                CadPickCommands.ApplyPicks();
                CadPickCommands.pollTimer.Stop();
                CadPickCommands.pollTimer = null;
                CadPickCommands.pickState = 2;
            }
        }


        /// <summary>
        /// Texts whose TextSegment has a non-empty Name become table segments. All other
        /// texts become labels that BuildTableText attaches to them.
        /// </summary>
        internal static void ExtractTextTable() {
            // Reads selected texts into table segments and labels, then shows the combined table
            // for editing. In AutoCAD the selection is read here; in the editor
            // ExtractTextTableInEditor does the same through TextSegment.TryParse.
            ConnectCad();
            if (CadPickCommands.acadUtility == null) {
                if (isAcadMode) return;
                CadPickCommands.RunSnowCommand(new Snow.SnowDraw.CommandVoid(CadPickCommands.ExtractTextTableInEditor));
                return;
            }
            var li = CadPickCommands.acadUtility.SelectEntityS(selectionFilter);
            var anli = new List<TextSnapping.TextSegment>();
            var xcli = new List<Annotation.Label2>();
            if (li.Count > 0) {
                for (int i = 0; i < li.Count; i++) {
                    var qq = li[i];
                    // Any selected entity that is not AcDbText stops the whole extraction, and no
                    // dialog is shown.
                    if (qq.ObjectName != "AcDbText") return;
                    var rr = new TextSnapping.TextSegment(Grand.JB.Replace(qq.TextString));
                    if (!string.IsNullOrEmpty(rr.Name)) {
                        anli.Add(rr);
                        rr.Height = qq.Height;
                        rr.Angle = qq.Angle;
                        // Direction is the unit vector of the angle in radians; an angle of 0, for
                        // example, gives (1, 0).
                        rr.Direction = new Vector2d(Math.Cos(rr.Angle), Math.Sin(rr.Angle));
                        rr.Anchor = qq.GetBoundingBox().MPoint;
                    } else {
                        var label = new Annotation.Label2() { Content = Grand.JB.Replace(qq.TextString, true) };
                        label.Height = qq.Height;
                        label.Angle = qq.Angle;
                        label.Direction = new Vector2d(Math.Cos(label.Angle), Math.Sin(label.Angle));
                        label.Anchor = qq.GetBoundingBox().MPoint;
                        xcli.Add(label);
                    }
                }
            }
            // In AutoCAD mode this restores the form and window and calls ApplyPicks, which
            // returns at once when no picks are pending.
            CadPickCommands.RestoreCadWindow();
            // The new rows are appended to the saved LL_Table text, so the dialog shows the stored
            // table followed by the extracted one.
            CadPickCommands.ShowTableDialog(BeamSettings.GeometryHelpers.Setup.LL_Table + CadPickCommands.BuildTableText(anli, xcli));
        }

        private static void ExtractTextTableInEditor(Snow.Editor a) {
            a.ClearSeleEntityS();
            Snow.PromptEntitySResult ptEs = a.SelectEntityS("请拾取需要识别的文字，支持框选/单选", F => F is IText);
            if (ptEs.Status != Snow.PromptStatus.OK) return;
            List<TextSnapping.TextSegment> li = new List<TextSnapping.TextSegment>();
            List<Annotation.Label2> lis = new List<Annotation.Label2>();
            foreach (var ll in ptEs.Value) {
                int index = 0;
                var qq = (Snow.IText)ll;
                // TryParse returns null for texts it cannot read as a segment, and those become
                // labels.
                var rr = TextSnapping.TextSegment.TryParse(qq, ref index);
                if (rr != null) li.Add(rr);
                else lis.Add(new Annotation.Label2(qq));
            }
            a.ClearSeleEntityS();

            CadPickCommands.ShowTableDialog(BeamSettings.GeometryHelpers.Setup.LL_Table + CadPickCommands.BuildTableText(li, lis));
        }

        /// <summary>
        /// At least two segments are needed. Only segments whose MidLevel and TopLevel are
        /// both 0 are output, ordered by GetSortKey, one per line.
        /// </summary>
        private static string BuildTableText(List<TextSnapping.TextSegment> List, List<Annotation.Label2> biaoZhu) {
            if (List.Count < 2) return "";
            var uu = List.Where(F => F.MidLevel == 0 && F.TopLevel == 0).ToList();
            if (uu.Count < 1) return "";
            foreach (var ss in uu) {
                // Each label goes to at most one segment: once matched, its Status becomes -2 and
                // later segments skip it. When MatchLabel sets bbb, the label is used up without
                // being added.
                for (int j = 0; j < biaoZhu.Count; j++) {
                    if (biaoZhu[j].Status == -2) continue;
                    var bbb = false;
                    if (ss.MatchLabel(biaoZhu[j], ref bbb, true)) {
                        biaoZhu[j].Status = -2;
                        if (bbb) continue;
                        ss.AddLabel(biaoZhu[j]);
                    }
                }
            }
            uu = uu.OrderBy(F => F.GetSortKey()).ToList();
            return string.Join("\r\n", uu.Select(F => F.SortedText).ToArray());
        } //输出表格数据


        /// <summary>
        /// Shows the text table in a modal dialog, with TopMost lowered while it is open. On OK the
        /// edited text replaces LL_Table and the settings are saved; Cancel leaves them unchanged.
        /// </summary>
        internal static void ShowTableDialog(string a) {
            if (UtilityBeam.VerClass.ActiveForm != null) UtilityBeam.VerClass.ActiveForm.TopMost = false;
            var dd = new UtilityBeam.LGarvoriaShow((a ?? "").Replace("増","増"));
            var ss = dd.ShowDialog();
            if (ss == System.Windows.Forms.DialogResult.OK) {
                BeamSettings.GeometryHelpers.Setup.LL_Table = dd.Data.Replace("増", "曾");
                BeamSettings.GeometryHelpers.Setup.Save();
            }
            // Disposed here because a form shown with ShowDialog is not disposed when it closes.
            dd.Dispose();
            if (UtilityBeam.VerClass.ActiveForm != null) UtilityBeam.VerClass.ActiveForm.TopMost = true;
        } //启动提取梁数据

        /// <summary>
        /// Reads a drawn table: lines become border positions and texts become cell contents, which
        /// BuildDataTable places in a grid. The argument a chooses whether the result is saved as
        /// the beam table or the column table.
        /// </summary>
        internal static void ExtractDimensionTable(bool a = true) {
            CadPickCommands.isBeamTable = a;
            ConnectCad();
            if (CadPickCommands.acadUtility == null) {
                if (isAcadMode) return;
                CadPickCommands.RunSnowCommand(new Snow.SnowDraw.CommandVoid(CadPickCommands.ExtractDimensionTableInEditor));
                return;
            }
            AcadTypeValue[] tableFilter = new AcadTypeValue[] {
                        new AcadTypeValue(-4,"<OR")
                        , new AcadTypeValue(0,"LINE")
                        , new AcadTypeValue(0,"TEXT")
                        , new AcadTypeValue(-4,"OR>")
            };
            var li = CadPickCommands.acadUtility.SelectEntityS(tableFilter);
            var b5_Hei = 0d;
            var dpTuLi = new List<string[]>();
            var xcs = new List<int>();
            var ycs = new List<int>();
            if (li.Count > 0) {
                for (int i = 0; i < li.Count; i++) {
                    var qq = li[i];
                    if (qq.ObjectName == "AcDbText") {
                        var bb = Grand.JB.Replace(qq.TextString, true);
                        bb = bb.Replace("XX", "-XX");
                        bb = bb.Replace("IIII", "-IIII");
                        var ll = qq.GetBoundingBox();
                        // Each text is placed by its bounding box's X1, Y1 corner, written with
                        // two decimals and parsed back by BuildDataTable.
                        var mm = new double[2] { ll.X1, ll.Y1 };
                        var nn = new string[3] { bb, mm[0].ToString("F2"), mm[1].ToString("F2") };
                        dpTuLi.Add(nn);
                        // The first text's height becomes the tolerance BuildDataTable uses to
                        // merge border lines that are nearly at the same place.
                        if (b5_Hei == 0) b5_Hei = qq.Height;
                    } else {
                        var qq1 = qq.StartPoint;
                        var qqe = qq.EndPoint;
                        // A line whose y extent exceeds its x extent counts as a vertical border
                        // and gives a column x; any other line gives a row y. Only the start point
                        // is used, truncated to int.
                        if (Math.Abs(qq1.X - qqe.X) < Math.Abs(qq1.Y - qqe.Y)) xcs.Add((int)qq1.X);
                        else ycs.Add((int)qq1.Y);
                    }
                }
            }
            CadPickCommands.RestoreCadWindow();
            CadPickCommands.columnXs = xcs;
            CadPickCommands.rowYs = ycs;
            CadPickCommands.BuildDataTable(dpTuLi, b5_Hei);
        }

        /// <summary>
        /// Editor version of the table read: texts are placed by their midpoint rather than a
        /// bounding-box corner, and BuildDataTable runs through the editor's Invoke.
        /// </summary>
        private static void ExtractDimensionTableInEditor(Snow.Editor a) {
            a.ClearSeleEntityS();
            Snow.PromptEntitySResult ptEs = a.SelectEntityS("请拾取需要提取的表格，支持框选/单选", F => F is IText || F is Snow.ISegment2D);
            if (ptEs.Status != Snow.PromptStatus.OK) return;
            var b5_Hei = 0d;
            var dpTuLi = new List<string[]>();
            var xcs = new List<int>();
            var ycs = new List<int>();
            foreach (var qq in ptEs.Value) {
                if (qq is Snow.IText) {
                    var qq1 = (Snow.IText)qq;
                    var bb = Grand.JB.Replace(qq1.Text, true);
                    bb = bb.Replace("XX", "-XX");
                    bb = bb.Replace("IIII", "-IIII");
                    var ll = qq1.MidPoint();
                    var nn = new string[3] { bb, ll.X.ToString("F2"), ll.Y.ToString("F2") };
                    dpTuLi.Add(nn);
                    if (b5_Hei == 0) b5_Hei = qq1.Height;
                    continue;
                }
                var qq2 = ((Snow.ISegment2D)qq);
                var qq1a = qq2.Start;
                var qqe = qq2.End;
                if (Math.Abs(qq1a.X - qqe.X) < Math.Abs(qq1a.Y - qqe.Y)) xcs.Add((int)qq1a.X);
                else ycs.Add((int)qq1a.Y);
            }
            CadPickCommands.columnXs = xcs;
            CadPickCommands.rowYs = ycs;
            a.Invoke(new Action<List<string[]>, double>(CadPickCommands.BuildDataTable), dpTuLi, b5_Hei);
        }

        /// <summary>
        /// Turns border positions and positioned texts into a DataTable and shows it for editing.
        /// The argument a is the text height, used as the least spacing between two distinct
        /// borders. Sorting and merging change columnXs and rowYs in place.
        /// </summary>
        private static void BuildDataTable(List<string[]> ListT, double a) {
            var dt = new System.Data.DataTable();

            CadPickCommands.columnXs.Sort();
            // Walking from the end, a column whose right neighbour is closer than a is removed, so
            // the right line of a close pair survives. Example: xs 0, 3, 100, 200 with a = 5
            // become 3, 100, 200.
            for (int i = CadPickCommands.columnXs.Count - 2; i >= 0; i--)
                if (CadPickCommands.columnXs[i + 1] - CadPickCommands.columnXs[i] < a)
                    CadPickCommands.columnXs.RemoveAt(i);
            // Rows run from top to bottom, so row j spans from rowYs[j] down to rowYs[j+1]; the
            // same merge keeps the lower line of a close pair.
            CadPickCommands.rowYs.Sort((x, y) => y.CompareTo(x)); //大到小
            for (int i = CadPickCommands.rowYs.Count - 2; i >= 0; i--)
                if (CadPickCommands.rowYs[i] - CadPickCommands.rowYs[i + 1] < a)
                    CadPickCommands.rowYs.RemoveAt(i);

            // n borders give n - 1 columns, and fewer than two borders give none; rows follow the
            // same rule.
            for (var i = 0; i < CadPickCommands.columnXs.Count - 1; i++) {
                dt.Columns.Add("列" + i.ToString());
            }

            for (var i = 0; i < CadPickCommands.rowYs.Count - 1; i++) {
                var dg = dt.NewRow();
                dt.Rows.Add(dg);
            }

            for (var i = 0; i < ListT.Count; i++) {
                var aa = ListT[i][0];
                var bb = double.Parse(ListT[i][1]);
                var cc = double.Parse(ListT[i][2]);
                // Rows are tested from the bottom, and the first row whose top lies above the text
                // receives it. Example: rowYs 300, 200, 100 and y = 250: row 1 fails (250 ≥ 200),
                // so row 0 takes it. A text below the lowest border still lands in the last row.
                for (int j = CadPickCommands.rowYs.Count - 2; j >= 0; j--) {
                    if (cc < CadPickCommands.rowYs[j]) {
                        for (int k = 1; k < CadPickCommands.columnXs.Count; k++) {
                            // The column is the first one whose right border lies beyond x; a text
                            // to the right of every border is not placed.
                            if (bb < CadPickCommands.columnXs[k]) {
                                // A cell that already holds more than one character gets the new
                                // text after a comma; otherwise the new text replaces what is
                                // there.
                                if (dt.Rows[j][k - 1].ToString().Length > 1)
                                    dt.Rows[j][k - 1] = dt.Rows[j][k - 1] + "," + aa;
                                else
                                    dt.Rows[j][k - 1] = aa;
                                break;
                            }
                        }

                        break; //计算所处单元格，停止循环
                    }
                }
            }

            var tt = new UtilityBeam.TableClass(dt);
            var title = "梁表格识别结果";
            if (!CadPickCommands.isBeamTable) {
                title = "柱表格识别结果";
            }
            var dd = new UtilityBeam.TableForm(tt, title);
            var ss = dd.ShowDialog();
            // On OK the edited table is stored both as an object and as its string form, under the
            // beam or column settings chosen by isBeamTable, and the settings are saved.
            if (ss == System.Windows.Forms.DialogResult.OK) {
                if (CadPickCommands.isBeamTable) {
                    BeamSettings.GeometryHelpers.Setup.yj_Table = dd.TClass;
                    BeamSettings.GeometryHelpers.Setup.YJ_Table = BeamSettings.GeometryHelpers.Setup.yj_Table.ToString();
                } else {
                    BeamSettings.GeometryHelpers.Setup.gj_Table = dd.TClass;
                    BeamSettings.GeometryHelpers.Setup.GJ_Table = BeamSettings.GeometryHelpers.Setup.gj_Table.ToString();
                }
                BeamSettings.GeometryHelpers.Setup.Save();

            }
        }

        /// <summary>
        /// Starts the central labelling sequence from 集中标注 with a fresh picks list. AutoCAD mode
        /// runs the steps directly here, and the editor runs them as a command;
        /// AdvanceCentralLabelling chains the steps.
        /// </summary>
        internal static void StartCentralLabelling() {
            CadPickCommands.picks = new List<UtilityBeam.PickBase>();
            ConnectCad();
            CadPickCommands.currentType = UtilityBeam.ShiQuType.集中标注;
            if (CadPickCommands.isAcadMode) {
                if (CadPickCommands.acadUtility == null) return;
                CadPickCommands.PickCentralTextInCad();
            } else {
                CadPickCommands.RunSnowCommand(new Snow.SnowDraw.CommandVoid(CadPickCommands.PickCentralTextInEditor));
            }
        }

        /// <summary>
        /// Moves to the next step after each pick: 集中标注, then 量取尺寸 (four scale points), then 支座原位
        /// texts, then 拾取标高, then FinishCentralLabelling. The argument a is null in AutoCAD mode
        /// and the Snow.Editor in editor mode, and it chooses which variant of each step runs.
        /// Returning early ends the sequence.
        /// </summary>
        private static void AdvanceCentralLabelling(object a) {
            var jbbb = true;
            switch (CadPickCommands.currentType) {
                case UtilityBeam.ShiQuType.集中标注:
                    // Without a 集中标注 text the sequence stops.
                    if (CadPickCommands.picks == null || CadPickCommands.picks.Count == 0) return;
                    CadPickCommands.currentType = UtilityBeam.ShiQuType.量取尺寸;
                    jbbb = false;
                    break;
                case UtilityBeam.ShiQuType.量取尺寸:
                    if (CadPickCommands.picks == null || CadPickCommands.picks.Count < 2) return;
                    // The scale pick must be the second pick and hold exactly four points. The
                    // cast relies on the 集中标注 text being the first pick, which the fresh list from
                    // StartCentralLabelling provides.
                    if (((PickData.PolylineBuilderPick)CadPickCommands.picks[1]).Polylines[0].Count != 4) return;
                    CadPickCommands.currentType = UtilityBeam.ShiQuType.支座原位;
                    break;
                // The 支座原位 step moves on even if its selection was cancelled.
                case UtilityBeam.ShiQuType.支座原位:CadPickCommands.currentType = UtilityBeam.ShiQuType.拾取标高;
                    break;
                case UtilityBeam.ShiQuType.拾取标高:
                    // In the editor the finish runs through the editor's Invoke.
                    if (a != null) ((Snow.Editor)a).Invoke(new Action<object, object>(CadPickCommands.FinishCentralLabelling), null, null); else CadPickCommands.FinishCentralLabelling(null, null);
                    return;
            }

            if (CadPickCommands.currentType == UtilityBeam.ShiQuType.拾取标高) {
                if (a == null) CadPickCommands.PickElevationInCad(); else CadPickCommands.PickElevationInEditor((Snow.Editor)a);
            } else {
                if (BeamSettings.GeometryHelpers.Setup.KqyyEnabled) CadPickCommands.PlayPrompt(CadPickCommands.currentType.GetDescription());
                // jbbb is false only right after 集中标注, so that change of step asks for scale
                // points; the other text steps reuse the central text picker.
                if (jbbb) {
                    if (a == null) CadPickCommands.PickCentralTextInCad(); else CadPickCommands.PickCentralTextInEditor((Snow.Editor)a);
                } else {
                    if (a == null) CadPickCommands.PickScalePointsInCad(); else CadPickCommands.PickScalePointsInEditor((Snow.Editor)a);
                }
            }
        }

        /// <summary>
        /// Speaks only for the first step, since AdvanceCentralLabelling already announced the
        /// later ones. An empty selection adds no pick but still moves on.
        /// </summary>
        private static void PickCentralTextInCad() {
            if (BeamSettings.GeometryHelpers.Setup.KqyyEnabled
                       && CadPickCommands.currentType == UtilityBeam.ShiQuType.集中标注) CadPickCommands.PlayPrompt(CadPickCommands.currentType.GetDescription());
            var ss = CadPickCommands.acadUtility.SelectEntityS(selectionFilter);
            if (ss.Count > 0) {
                SelectionEntities.EntitySelectionPick pp = new SelectionEntities.EntitySelectionPick(CadPickCommands.currentType, ss);
                CadPickCommands.picks.Add(pp);
            }
            CadPickCommands.AdvanceCentralLabelling(null);
        }

        /// <summary>
        /// Builds the elevation sample list: one text first, then up to two (point, text) pairs,
        /// then one final text. Entries with an empty Point2d carry only a text. The first and last
        /// selections must each hold exactly one text, otherwise the sequence stops.
        /// </summary>
        private static void PickElevationInCad() {
            if (BeamSettings.GeometryHelpers.Setup.KqyyEnabled) CadPickCommands.PlayPrompt("轴线1");
            var cad = CadPickCommands.acadUtility.SelectEntityS(selectionFilter);
            if (cad.Count != 1) return;

            var tupTS = new List<Tuple<Grand.Point2d, Grand.CAD.AcadEntity>>();
            tupTS.Add(new Tuple<Grand.Point2d, Grand.CAD.AcadEntity>(new Grand.Point2d(), cad[0]));
            for (int i = 0; i < 2; i++) {
                if (BeamSettings.GeometryHelpers.Setup.KqyyEnabled) CadPickCommands.PlayPrompt("标注位置");
                var ld = CadPickCommands.acadUtility.GetPoint("指取2个点为当前比例标注位置");
                // Cancelling the point ends the pair rounds early; a missing text gives a pair
                // with a null entity.
                if (!ld.HasValue) break;
                if (BeamSettings.GeometryHelpers.Setup.KqyyEnabled) CadPickCommands.PlayPrompt("轴线2");
                cad = CadPickCommands.acadUtility.SelectEntityS(selectionFilter);
                tupTS.Add(new Tuple<Grand.Point2d, Grand.CAD.AcadEntity>(ld.Value.To2d(), cad == null || cad.Count == 0 ? null : cad[0]));
            }
            if (tupTS.Count == 0) return;
            if (BeamSettings.GeometryHelpers.Setup.KqyyEnabled) CadPickCommands.PlayPrompt("轴线3");
            cad = CadPickCommands.acadUtility.SelectEntityS(selectionFilter);
            if (cad.Count != 1) return;
            tupTS.Add(new Tuple<Grand.Point2d, Grand.CAD.AcadEntity>(new Grand.Point2d(), cad[0]));

            var xy002 = new ElevationProfile.ElevationProfilePick(CadPickCommands.currentType, tupTS);
            // A pick that reports NeedsInterpolation is rejected with a settings error, and the
            // sequence stops.
            if (xy002.NeedsInterpolation) {
                System.Windows.Forms.MessageBox.Show("设置检测错误，请检查设置是否符合要求");
                return;
            }
            CadPickCommands.picks.Add(xy002);
            CadPickCommands.AdvanceCentralLabelling(null);
        }

        /// <summary>
        /// Takes exactly four points: the loop stops at the fourth, and fewer than four ends the
        /// sequence.
        /// </summary>
        private static void PickScalePointsInCad() {
            List<Grand.Point3d> li = new List<Grand.Point3d>();
            while (true) {
                var pp = li.Count == 0 ? CadPickCommands.acadUtility.GetPoint("请顺序选择定比例轴线端点") :
                                 CadPickCommands.acadUtility.GetPoint(li.Last(), "请顺序选择定比例轴线端点,右击结束绘制");
                if (!pp.HasValue) break;
                CadPickCommands.PlayPrompt("line");
                li.Add(pp.Value);
                if (li.Count == 4) break;
            }
            if (li.Count != 4) return;
            PickData.PolylineBuilderPick ll = new PickData.PolylineBuilderPick(CadPickCommands.currentType, li);
            if (CadPickCommands.picks == null) CadPickCommands.picks = new List<UtilityBeam.PickBase>();
            CadPickCommands.picks.Add(ll);
            CadPickCommands.AdvanceCentralLabelling(null);
        }

        /// <summary>
        /// Editor counterpart of PickCentralTextInCad; a cancelled selection adds no pick but still
        /// moves on.
        /// </summary>
        private static void PickCentralTextInEditor(Snow.Editor a) {
            if (BeamSettings.GeometryHelpers.Setup.KqyyEnabled && CadPickCommands.currentType == UtilityBeam.ShiQuType.集中标注)
                CadPickCommands.PlayPrompt(CadPickCommands.currentType.GetDescription());
            Snow.PromptEntitySResult ptEs = a.SelectEntityS(CadPickCommands.currentType.GetDescription(), F => F is IText);
            if (ptEs.Status == Snow.PromptStatus.OK) {
                CadPickCommands.picks.Add(new SelectionEntities.EntitySelectionPick(CadPickCommands.currentType, ptEs.Value));
            }
            CadPickCommands.AdvanceCentralLabelling(a);
        }

        /// <summary>
        /// Editor counterpart of PickScalePointsInCad with the same four-point rule.
        /// </summary>
        private static void PickScalePointsInEditor(Snow.Editor a) {
            List<Grand.Point3d> li = new List<Grand.Point3d>();
            while (true) {
                var pp = li.Count == 0 ? a.GetPoint("请顺序选取两点确定比例") : a.GetPoint("请顺序选取两点确定比例,右击结束绘制", li.Last());
                if (pp.Status != Snow.PromptStatus.OK) break;
                if (pp == null) break;
                CadPickCommands.PlayPrompt("line");
                li.Add(pp.Value);
                if (li.Count == 4) break;
            }
            if (li.Count != 4) return;
            PickData.PolylineBuilderPick ll = new PickData.PolylineBuilderPick(CadPickCommands.currentType, li);
            if (CadPickCommands.picks == null) CadPickCommands.picks = new List<UtilityBeam.PickBase>();
            CadPickCommands.picks.Add(ll);
            CadPickCommands.AdvanceCentralLabelling(a);
        }

        /// <summary>
        /// Editor counterpart of PickElevationInCad with the same layout: first text, up to two
        /// (point, text) pairs, last text. Here single-entity selection takes the place of the
        /// exactly-one check.
        /// </summary>
        private static void PickElevationInEditor(Snow.Editor a) {
            if (BeamSettings.GeometryHelpers.Setup.KqyyEnabled) CadPickCommands.PlayPrompt("标高位置");

            Snow.PromptEntityResult ptEs = a.SelectEntity("拾取标高标注,限定标高位置", F => F is IText);
            if (ptEs.Status != Snow.PromptStatus.OK) return;
            var tps = new List<Tuple<Grand.Point2d, Snow.Entity>>();
            tps.Add(new Tuple<Grand.Point2d, Snow.Entity>(new Grand.Point2d(), ptEs.Value));
            for (int i = 0; i < 2; i++) {
                if (BeamSettings.GeometryHelpers.Setup.KqyyEnabled) CadPickCommands.PlayPrompt("标高文字");
                var pp = a.GetPoint("首先拾取标高,再拾取标高位置");
                if (pp.Status != Snow.PromptStatus.OK) break;
                if (BeamSettings.GeometryHelpers.Setup.KqyyEnabled) CadPickCommands.PlayPrompt("标高图块");
                ptEs = a.SelectEntity("首先拾取标高,再拾取标高图块", F => F is IText);
                tps.Add(new Tuple<Grand.Point2d, Snow.Entity>(pp.Value.To2d(), ptEs.Status == Snow.PromptStatus.OK ? ptEs.Value : null));
            }
            if (tps.Count == 0) return;
            if (BeamSettings.GeometryHelpers.Setup.KqyyEnabled) CadPickCommands.PlayPrompt("默认标高");
            ptEs = a.SelectEntity("首先拾取标高,再拾取标高图块", F => F is IText);
            if (ptEs.Status != Snow.PromptStatus.OK) return;
            tps.Add(new Tuple<Grand.Point2d, Snow.Entity>(new Grand.Point2d(), ptEs.Value));

            var ss = new ElevationProfile.ElevationProfilePick(CadPickCommands.currentType, tps);
            if (ss.NeedsInterpolation) {
                a.MsgBox("设置检测错误，请检查设置是否符合要求");
                return;
            }
            CadPickCommands.picks.Add(ss);
            CadPickCommands.AdvanceCentralLabelling(a);
        }

        /// <summary>
        /// Builds the beam from the central picks and turns the elevation samples into a 3D outline
        /// along it. It then opens the edit form with offset areas built from that outline.
        /// </summary>
        private static void FinishCentralLabelling(object a, object b) {
            CadPickCommands.acadUtility = null;
            if (UtilityBeam.VerClass.ActiveForm != null) UtilityBeam.VerClass.ActiveForm.TopMost = true;
            if (CadPickCommands.picks == null || CadPickCommands.picks.Count == 0) return;
            var ll = new RooGarvoria();
            foreach (var tt in CadPickCommands.pickOrder) {
                var li = CadPickCommands.picks.Where(F => F.EntityType == tt).ToList();
                if (li.Count == 0) {
                    continue;
                }
                ll.ApplyPick(li[0]);
            }
            // 拾取标高 is not in pickOrder, so the elevation pick is taken out separately; without
            // one, nothing is shown and picks are kept.
            var prIs = CadPickCommands.picks.Where(F => F.EntityType == UtilityBeam.ShiQuType.拾取标高).ToList();
            if (prIs.Count == 0) return;
            CadPickCommands.picks = null;
            var sz = (ElevationProfile.ElevationProfilePick)prIs[0];
            if (ll.head == null) return;
            // The axis runs from the head's coordinate end to the rightmost span's coordinate
            // start; direction becomes a unit vector after its length is stored.
            var startPoint = ll.head.GetCoordEnd();
            var endPoint = ll.head.FindRightmost().GetCoordStart();
            var direction = endPoint - startPoint;
            var length = direction.Length();
            direction = direction.Normal();
            var sorted = new List<Tuple<Grand.Point3d, double>>();
            sz.Samples.ForEach(F => {
                // Each sample is projected onto the axis with a scalar product. Only samples more
                // than 49 from the start and less than length - 50 are kept; for a length of 6000,
                // that keeps distances strictly between 49 and 5950.
                var distance = (F.To2d() - startPoint) * direction;
                if (distance > 49d && distance < length - 50d) {
                    sorted.Add(new Tuple<Grand.Point3d, double>(F, distance));
                }
            });
            // The kept samples are ordered along the axis.
            if (sorted.Count > 1) sorted = sorted.OrderBy(F => F.Item2).ToList();
            // The outline uses End and Start rather than the coordinate points used for the
            // projection.
            startPoint = ll.head.End;
            endPoint = ll.head.FindRightmost().Start;
            var outline = new List<Grand.Point3d>();
            outline.Add(BeamSettings.GeometryHelpers.ToPoint3d(startPoint, sz.StartElevation));
            // Each inner point lies at its projected distance from startPoint along the X axis, at
            // the sample's Z. These points sit between the start and end elevations.
            outline.AddRange(sorted.Select(F => BeamSettings.GeometryHelpers.ToPoint3d(startPoint + Vector2d.XAxis * F.Item2, F.Item1.Z)).ToList());
            outline.Add(BeamSettings.GeometryHelpers.ToPoint3d(endPoint, sz.EndElevation));
            // Both end offsets are head.ILength + 300, and the area width is the beam width + 300.
            var startOffset = ll.head.ILength + 300;
            var endOffset = ll.head.ILength + 300;
            if (ll.head != null) {
                var iKgg = ll.CreateGarvoria(UtilityBeam.UtilityRooFing.CreateOffsetAreas(outline, startOffset, endOffset, ll.Width + 300));
                ll.ShowEditForm(iKgg, CadPickCommands.editMode, true);
            }
        }
    }
}
