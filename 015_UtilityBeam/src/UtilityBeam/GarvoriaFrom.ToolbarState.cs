/*
 * Keeps a beam-rebar drawing form's toolbar in step with its option fields and sends toolbar
 * clicks to the drawing canvas. Toggle handlers flip a Main_ field, repaint its button through
 * SetButtonState and save UserSettings, while RefreshToggleButtons repaints every button from the
 * current values. The static BeamRebarArranger.IsReady flag, written through SetToolbarEnabled,
 * marks which of two modes is active. OnViewClick switches it on, enables the edit buttons and
 * rebuilds the rebar of CurrentView; OnCloseViewClick switches it off, disables them and arranges
 * the bars. The other handlers start a BeamRebarCommands method on drawCanvas, build the parts
 * book through the view's editor, or run a BeamCalc layout for the current view.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Snow;
using BeamRebarDrafting;
using static BeamSettings.GeometryHelpers;
namespace UtilityBeam
{
    public partial class GarvoriaFrom
	{
        /// <summary>
        /// Repaints every option button from the current field values, passing false to
        /// SetButtonState so nothing is saved; the click handlers below instead flip a field and
        /// then save.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RefreshToggleButtons()
        {
            // With no current view the bottom-through button keeps its previous text; otherwise
            // the arrow order in its label follows IsFoundationBeam.
            if (CurrentView != null)
            {
                if (CurrentView.IsFoundationBeam)
                    bottomThroughButton.Text = "地加筋↓↑";
                else
                    bottomThroughButton.Text = "地加筋↑↓";
            }
            SetButtonState(autoSplitButton, Main_ZiDongFenDuan, false);
            SetButtonState(jointSplitButton, Main_JieTouFenQu, false);
            SetButtonState(linkPart4Button, Main_Lien_Part4_1, false);
            SetButtonState(leftToRightButton, Main_LeftToRight, false);
            SetButtonState(scaleButton, Main_YaoJinTongChang, false);
            SetButtonState(bottomThroughButton, Main_DiJinTongChang, false);
            SetButtonState(hideStirrupButton, Main_HideGuJin, false);
            // The label runs opposite to the stored value: 2 shows "1", 1 shows "2", and 0 (or any
            // other value) shows "0", while the button is drawn as on for every nonzero value.
            gridButton.Text = Main_IsBuChang100 == 2 ? "1" : Main_IsBuChang100 == 1 ? "2" : "0";
            SetButtonState(gridButton, Main_IsBuChang100 != 0, false);
            SetButtonState(dimensionButton, Main_FeiZhengJiao, false);
            // Only the values 1, 2 and 3 change the button. All three use image _3, so the text
            // alone tells them apart, and any other value leaves both text and image as they were.
            switch (Main_ZiDongShiBie)
            {
                case 3:
                    autoRecognizeButton.Text = "洗为主";
                    autoRecognizeButton.Image = UtilityBeam.Properties.Resources._3;
                    break;

                case 1:
                    autoRecognizeButton.Image = UtilityBeam.Properties.Resources._3;
                    autoRecognizeButton.Text = "表为主";
                    break;

                case 2:
                    autoRecognizeButton.Image = UtilityBeam.Properties.Resources._3;
                    autoRecognizeButton.Text = "板为主";
                    break;
            }
        }
        /// <summary>
        /// When IsReady is already true the click only calls ShowAll on the canvas. Otherwise
        /// SetToolbarEnabled(true) clears the canvas record, sets IsReady and enables the edit
        /// buttons before a new arranger rebuilds the rebar of CurrentView, so a repeated click
        /// does not rebuild again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnViewClick(object a, EventArgs b)
        {
            if (BeamRebarLayout.BeamRebarArranger.IsReady)
            {
                drawCanvas.ShowAll();
                return;
            }
            SetToolbarEnabled(
                    true);

            BeamRebarLayout.BeamRebarArranger UvBase = new BeamRebarLayout.BeamRebarArranger();
            UvBase.RebuildBeamRebar(drawCanvas, CurrentView);
        }
        /// <summary>
        /// Mirror of OnViewClick: it acts only while IsReady is true, closes rebarSizeForm if one
        /// is open, then resets IsReady and disables the edit buttons before a new arranger calls
        /// ArrangeBars on the canvas.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnCloseViewClick(object a, EventArgs b)
        {
            if (!BeamRebarLayout.BeamRebarArranger.IsReady)
            {
                drawCanvas.ShowAll();
                return;
            }
            if (rebarSizeForm != null)
                rebarSizeForm.Close();
            SetToolbarEnabled(
                        false);
            BeamRebarLayout.BeamRebarArranger UvBase = new BeamRebarLayout.BeamRebarArranger();
            UvBase.ArrangeBars(drawCanvas, CurrentView);
        }
        /// <summary>
        /// The only writer of the static IsReady flag in this file, so the flag and the Enabled
        /// state of these nine buttons always change together; OnSelectModeClick relies on that by
        /// reading directionButton.Enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetToolbarEnabled(bool a)
        {
            // The canvas record is cleared on every mode switch, in either direction.
            drawCanvas.ClearRecord();
            BeamRebarLayout.BeamRebarArranger.IsReady = a;
            directionButton.Enabled = a;
            moveButton.Enabled = a;
            redoButton.Enabled = a;
            deleteButton.Enabled = a;
            redoButton2.Enabled = a;
            copyButton.Enabled = a;
            drawingToggleButton.Enabled = a;
            drawMenuButton.Enabled = a;
            simpleToolButton.Enabled = a;
        }

        /// <summary>
        /// Returns without any message when there is no view or editor, or when no entity matches
        /// IsRingOrChangGangView.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnPartsClick(object a, EventArgs b)
        {
            if (CurrentView == null) return;
            if (CurrentView.editor == null) return;
            if (CurrentView.editor.GetEntities().Count(BeamLambdaCache.Instance.IsRingOrChangGangView) == 0) return;
            int partitionCount =
                CurrentView.editor.GetEntities().Count(BeamLambdaCache.Instance.IsPartitionLineEntity);
            // With no partition lines the book is built at once with part -1. With, say, three, a
            // PartForm(3) dialog asks for the part, and only OK builds the book, using the chosen
            // Part; any other dialog result builds nothing.
            if (partitionCount == 0)
            {
                CurrentView.editor.BuildNormalBook(null, -1);
                return;
            }
            PartForm UvPartForm = new PartForm(partitionCount);
            if (UvPartForm.ShowDialog() == DialogResult.OK)
                CurrentView.editor.BuildNormalBook(null, UvPartForm.Part);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnNoopClick(object a, EventArgs b)
        {
        }
        /// <summary>
        /// Each of these drawing-tool handlers wraps one BeamRebarCommands method in a
        /// SnowDraw.CommandVoid and starts it on the canvas with true as the second argument; they
        /// differ only in the method passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDrawTool1Click(object a, EventArgs b)
        {
            drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.SplitRebarAlongRidges), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDrawTool2Click(object a, EventArgs b)
        {
            drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.CopyEntityWithJig), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDrawTool3Click(object a, EventArgs b)
        {
            drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.AdjustRebarOnSupports), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDrawTool4Click(object a, EventArgs b)
        {
            drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.MergeOverlappingRebars), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDrawTool5Click(object a, EventArgs b)
        {
            drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.CopyRebarToNewPosition), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDrawTool6Click(object a, EventArgs b)
        {
            drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.MoveEntitiesByVector), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnSelectModeClick(object a, EventArgs b)
        {
            // directionButton is enabled exactly while IsReady is true, so this chooses
            // SetRebarLengthText in that mode and SetGangJinLengthText otherwise.
            if (directionButton.Enabled)
                drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.SetRebarLengthText), true);
            else
                drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.SetGangJinLengthText), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDrawTool7Click(object a, EventArgs b)
        {
            drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.TrimRebarEnds), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDrawTool8Click(object a, EventArgs b)
        {
            drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.DrawPartitionLine), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDrawTool9Click(object a, EventArgs b)
        {
            drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.SetBeamOpeningWidth), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDrawTool10Click(object a, EventArgs b)
        {
            drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.EditRingSpacing), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDrawTool11Click(object a, EventArgs b)
        {
            drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.TrimRingJin), true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDrawSetupClick(object a, EventArgs b)
        {
            // Unlike the tool handlers, this draws at once through a new BeamRebarPlanner instead
            // of starting a canvas command, and then shows the whole canvas.
            BeamRebarLayout.BeamRebarPlanner 脱离对话框
                = new BeamRebarLayout.BeamRebarPlanner();
            脱离对话框.DrawEntities(drawCanvas);
            drawCanvas.ShowAll();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDrawTool12Click(object a, EventArgs b)
        {
            drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.CopyRebarProperties), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDrawTool13Click(object a, EventArgs b)
        {
            drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.DrawRebarLayout), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDrawTool14Click(object a, EventArgs b)
        {
            drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.MergeRebars), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnCustomDimensionClick(object a, EventArgs b)
        {
            // Starts a canvas command by its name string rather than through a delegate.
            drawCanvas.Command("自定义标注");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDrawTool16Click(object a, EventArgs b)
        {
            drawCanvas.Command(new SnowDraw.CommandVoid(BeamRebarCommands.OffsetRidgeElevation), true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnTopBarCalcClick(object a, EventArgs b)
        {
            // Each of the four calc handlers stops with a message box when no view is selected;
            // they otherwise differ only in the BeamGangJinType passed to CalculateGangJinLayout.
            if (CurrentView == null)
            {
                MessageBox.Show("请重选图名");
                return;
            }
            BeamCalc.CalculateGangJinLayout(CurrentView, BeamGangJinType.上部筋, drawCanvas);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnLeftWaistCalcClick(object a, EventArgs b)
        {
            if (CurrentView == null)
            {
                MessageBox.Show("请重选图名");
                return;
            }
            BeamCalc.CalculateGangJinLayout(CurrentView, BeamGangJinType.左腰筋, drawCanvas);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnBottomBarCalcClick(object a, EventArgs b)
        {
            if (CurrentView == null)
            {
                MessageBox.Show("请重选图名");
                return;
            }
            BeamCalc.CalculateGangJinLayout(CurrentView, BeamGangJinType.下部筋, drawCanvas);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnStirrupCalcClick(object a, EventArgs b)
        {
            if (CurrentView == null)
            {
                MessageBox.Show("请重选图名");
                return;
            }
            BeamCalc.CalculateGangJinLayout(CurrentView, BeamGangJinType.箍筋, drawCanvas);
        }

        /// <summary>
        /// b chooses the on image _3 or the off image _2; c set to true saves UserSettings right
        /// after the change, which the click handlers use and RefreshToggleButtons does not.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetButtonState(ToolStripButton a, bool b, bool c)
        {
            if (b) a.Image = UtilityBeam.Properties.Resources._3;
            else a.Image = UtilityBeam.Properties.Resources._2;
            if (c) UserSettings.Save();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnToggleNonRegularClick(object a, EventArgs b)
        {
            // Each toggle handler follows the same order: flip the field, repaint its button, then
            // save.
            Main_FeiZhengJiao = !Main_FeiZhengJiao;
            SetButtonState(dimensionButton, Main_FeiZhengJiao, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnCycleAutoRecognizeClick(object a, EventArgs b)
        {
            // Cycles 1 → 2 → 3 → 1, setting for each new value the same label RefreshToggleButtons
            // shows for it; any other value is left unchanged, yet the settings are still saved.
            switch (Main_ZiDongShiBie)
            {
                case 1:
                    autoRecognizeButton.Text = "板为主";
                    autoRecognizeButton.Image = UtilityBeam.Properties.Resources._3;
                    Main_ZiDongShiBie = 2;
                    break;

                case 2:
                    autoRecognizeButton.Image = UtilityBeam.Properties.Resources._3;
                    autoRecognizeButton.Text = "洗为主";
                    Main_ZiDongShiBie = 3;
                    break;

                case 3:
                    autoRecognizeButton.Image = UtilityBeam.Properties.Resources._3;
                    autoRecognizeButton.Text = "表为主";
                    Main_ZiDongShiBie = 1;
                    break;
            }
            UserSettings.Save();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnToggleAutoSplitClick(object a, EventArgs b)
        {
            Main_ZiDongFenDuan = !Main_ZiDongFenDuan;
            SetButtonState(autoSplitButton, Main_ZiDongFenDuan, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnToggleJointSplitClick(object a, EventArgs b)
        {
            Main_JieTouFenQu = !Main_JieTouFenQu;
            SetButtonState(jointSplitButton, Main_JieTouFenQu, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnToggleLinkPart4Click(object a, EventArgs b)
        {
            Main_Lien_Part4_1 = !Main_Lien_Part4_1;
            SetButtonState(linkPart4Button, Main_Lien_Part4_1, true);
            // Unlike most toggles, this one and the hide-stirrup toggle also redraw the canvas
            // right after saving.
            drawCanvas.Draw();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnToggleLeftToRightClick(object a, EventArgs b)
        {
            Main_LeftToRight = !Main_LeftToRight;
            SetButtonState(leftToRightButton, Main_LeftToRight, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnToggleWaistThroughClick(object a, EventArgs b)
        {
            Main_YaoJinTongChang = !Main_YaoJinTongChang;
            SetButtonState(scaleButton, Main_YaoJinTongChang, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnToggleBottomThroughClick(object a, EventArgs b)
        {
            Main_DiJinTongChang = !Main_DiJinTongChang;
            SetButtonState(bottomThroughButton, Main_DiJinTongChang, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnCycleSupplementClick(object a, EventArgs b)
        {
            // The stored value steps down 0 → 2 → 1 → 0, so with the reversed labels the button
            // reads "0", "1", "2", "0" in turn. A value above 2 only counts down, e.g. 4 → 3,
            // which shows "0" but is drawn as on.
            if (Main_IsBuChang100 == 0)
                Main_IsBuChang100 = 2;
            else
                Main_IsBuChang100--;

            gridButton.Text = Main_IsBuChang100 == 2 ? "1"
                 : Main_IsBuChang100 == 1 ? "2" : "0";
            SetButtonState(gridButton, Main_IsBuChang100 != 0, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnToggleHideStirrupClick(object a, EventArgs b)
        {
            Main_HideGuJin = !Main_HideGuJin;
            SetButtonState(hideStirrupButton, Main_HideGuJin, true);
            drawCanvas.Draw();
        }	
	}
}
