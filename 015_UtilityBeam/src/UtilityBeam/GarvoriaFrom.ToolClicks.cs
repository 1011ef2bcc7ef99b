/*
 * Drives the beam form's toolbar and passes most button clicks on to BeamControl or
 * CadPickCommands. SetGuDing picks between two sets of buttons by the landscape flag. The
 * concentrated-mark button starts a recognition chain: each handler, when called with a null
 * sender, runs its pick only if its setup flag is on, then calls the next handler. Clicked
 * directly, a handler runs its pick and then restores the CAD window. The lock button toggles the
 * current view's lock and copies it to the backup view, while LoadLock only shows a state that
 * already exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Grand;
using Snow;
using UtilityBeam.A常规梁;
using CadDimensionTools;
using BeamSettings;
using BeamRebarLayout;
using BeamRebarDrafting;

using System.Speech.Synthesis;
namespace UtilityBeam
{
    public partial class GarvoriaFrom : Form, IShow
    {

        #region 提供一些默认属性
        /// <summary>
        /// 提供对象的一些默认属性.
        /// </summary>
        public void SetGuDing()
        {
            // The icon and text come from the current show model, so the button always matches the
            // configured orientation.
            this.simpleToolButton.Image = GeometryHelpers.Setup.FormShowModel.GetIconImage();
            this.simpleToolButton.Text = GeometryHelpers.Setup.FormShowModel.GetOrientationName();
            this.simpleToolButton.ToolTipText =  "此功能用于检查图中是否有被识别成大写的‘KL’，或者是带有XN、CZ等参数的不同构件";

            // The landscape flag sets the strip height to 47 instead of 23 and shows two separate
            // button sets. The edit strip and eight markup buttons appear only when it is false.
            // The drawing toggle, join, explode and draw-menu buttons appear only when it is true.
            bool lMI27iLtf7QDP9aSbER = GeometryHelpers.Setup.FormShowModel.IsLandscape;
            this.mainToolStrip.Height = lMI27iLtf7QDP9aSbER ? 47 : 23;
            this.editToolStrip.Visible        = !lMI27iLtf7QDP9aSbER;
            this.sizeMarkButton.Visible       = !lMI27iLtf7QDP9aSbER;
            this.axisPickButton.Visible        = !lMI27iLtf7QDP9aSbER;
            this.sectionMarkButton.Visible        = !lMI27iLtf7QDP9aSbER;
            this.stirrupButton.Visible        = !lMI27iLtf7QDP9aSbER;
            this.gridSnapButton.Visible        = !lMI27iLtf7QDP9aSbER;
            this.beamMarkButton.Visible        = !lMI27iLtf7QDP9aSbER;
            this.originMarkButton.Visible       = !lMI27iLtf7QDP9aSbER;
            this.bottomMarkButton.Visible       = !lMI27iLtf7QDP9aSbER;
            this.drawingToggleButton.Visible        = lMI27iLtf7QDP9aSbER;
            this.joinButton.Visible       = lMI27iLtf7QDP9aSbER;
            this.explodeButton.Visible        = lMI27iLtf7QDP9aSbER;
            this.drawMenuButton.Visible      = lMI27iLtf7QDP9aSbER;
            // The combo box shows the current smart-recognition state when the form is set up.
            // Changing it calls OnSizeModeChanged, which writes the state back.
            this.modeComboBox.Text          = BeamShiBieControl.IsSmartRecognition() ? StringResources.StringTable.GetString2(642) : StringResources.StringTable.GetString2(634);
        }

        /// <summary>
        /// Gives callers the form's drawing canvas.
        /// </summary>
        public Snow.SnowDraw XuanFuName
        {
            get { return this.drawCanvas; }
        }
        #endregion


        private void OnFirstToolClicked(object a, System.EventArgs b)
        {
BeamControl.RunTableCommand();
        }

        private void OnSecondToolClicked(object a, System.EventArgs b)
        {
BeamControl.ShowSetupDialog();
        }

        private void OnThirdToolClicked(object a, System.EventArgs b)
        {
            BeamControl.ShowCalcPanel();
        }

        private void OnFourthToolClicked(object a, System.EventArgs b)
        {
            BeamControl.RunDrawTool();
        }

        private void OnBeamListClicked(object a, System.EventArgs b)
        {
            // A closed form is disposed, so the list form is created again after a close and
            // reused otherwise.
            if (beamListForm == null || beamListForm.IsDisposed)
                beamListForm = new EGarvoriaList();

            beamListForm.Show();
        }

        /// <summary>
        /// 识别
        /// </summary>
        private void OnConcentratedMarkClicked(object a, System.EventArgs b)
        {
            // The rest of the chain runs only if this pick succeeds and SizeCheck is on. Otherwise
            // the CAD window is restored and nothing else is picked.
            if (CadPickCommands.PickEntitiesForType(ShiQuType.集中标注) && GeometryHelpers.Setup.SizeCheck)
                OnMarkSequenceStart(null, null);
            else
                CadPickCommands.RestoreCadWindow();
        }

        private void OnMarkSequenceStart(object a, System.EventArgs b)
        {
            // If the sender is not null (a direct click), the polyline pick always runs. In the
            // chain (null sender), it runs only when SizeCheck is on.
            bool isChuLi = false;
            if (!(a == null && !GeometryHelpers.Setup.SizeCheck))
            isChuLi= CadPickCommands.PickPolylinePoints();
            // The chain goes on only when called with a null sender and the pick returned true. A
            // direct click always ends by restoring the window.
            if (a==null & isChuLi)
                OnSupportInSituMarkClicked(null, null);
            else
                CadPickCommands.RestoreCadWindow();
        }

        private void OnSupportInSituMarkClicked(object a, System.EventArgs b)
        {
            // In the chain this pick is skipped when ZzywEnabled is off. The chain still moves on
            // to the bottom step, whatever the pick returns.
            if (!(a == null && !GeometryHelpers.Setup.ZzywEnabled))
            CadPickCommands.PickEntitiesForType(ShiQuType.支座原位);
if(a==null)
            OnBottomInSituMarkClicked(null,null);
            else
                CadPickCommands.RestoreCadWindow();
        }
        /// <summary>
        /// 识别下部钢筋
        /// </summary>
        private void OnBottomInSituMarkClicked(object a, System.EventArgs b)
        {
            // Same pattern, gated by XbywEnabled; a null sender always goes on to the middle-top
            // step.
            if (!(a == null && !GeometryHelpers.Setup.XbywEnabled))
            CadPickCommands.PickEntitiesForType(ShiQuType.下部原位);
if(a==null)
            OnMiddleTopInSituMarkClicked(null, null);
            else
                CadPickCommands.RestoreCadWindow();
        }
        /// <summary>
        /// 识别上中部
        /// </summary>
        private void OnMiddleTopInSituMarkClicked(object a, System.EventArgs b)
        {
            // Same pattern, gated by SzywEnabled; a null sender goes on to the hanger-bar position
            // step.
            if (!(a == null && !GeometryHelpers.Setup.SzywEnabled))
            CadPickCommands.PickEntitiesForType(ShiQuType.上中原位);
if(a==null)
            OnHangerBarPositionClicked(null, null);
            else
                CadPickCommands.RestoreCadWindow();
        }
        /// <summary>
        /// 识别吊筋位置
        /// </summary>
        private void OnHangerBarPositionClicked(object a, System.EventArgs b)
        {
            // This step picks labeled points, not entities. In the chain it is gated by
            // DjwzEnabled.
            if (!(a == null && !GeometryHelpers.Setup.DjwzEnabled))
            CadPickCommands.PickLabeledPoints(ShiQuType.吊筋位置);
if(a==null)
            OnHangerBarMarkClicked(null, null);
            else
                CadPickCommands.RestoreCadWindow();
        }

        private void OnHangerBarMarkClicked(object a, System.EventArgs b)
        {
            if (!(a == null && !GeometryHelpers.Setup.DjbzEnabled))
            CadPickCommands.PickEntitiesForType(ShiQuType.吊筋标注);
            // Last step of the chain, so the CAD window is restored here whether it was clicked or
            // chained.
            CadPickCommands.RestoreCadWindow();
        }

        private void OnClearMarksClicked(object a, System.EventArgs b)
        {
            // Each single-pick handler below runs one pick and then restores the CAD window.
            CadPickCommands.PickLinePairs();
            CadPickCommands.RestoreCadWindow();
        }
        /// <summary>
        /// 识别轴号
        /// </summary>
        private void OnPickAxisNumberClicked(object a, System.EventArgs b)
        {
            CadPickCommands.PickEntitiesForType(ShiQuType.拾取轴号);
            CadPickCommands.RestoreCadWindow();
        }

        private void OnFlipStateClicked(object a, System.EventArgs b)
        {
            CadPickCommands.PickTypedLines();
            CadPickCommands.RestoreCadWindow();
        }

        private void OnSupplementClicked(object a, System.EventArgs b)
        {
            CadPickCommands.PickPointSequence();
            CadPickCommands.RestoreCadWindow();
        }

        private void OnSizeModeChanged(object a, System.EventArgs b)
        {
            // Smart recognition is turned on only when the combo text equals string 652. Any other
            // text turns it off.
            BeamShiBieControl.SetSmartRecognition(modeComboBox.Text == StringResources.StringTable.GetString2(652));
        }


        private void OnEnableDrawingClicked(object a, System.EventArgs b)
        {
            // True and false are the only difference between this handler and the next.
            CadPickCommands.ExtractDimensionTable(true);
        }

        private void OnDisableDrawingClicked(object a, System.EventArgs b)
        {
            CadPickCommands.ExtractDimensionTable(false);
        }

        private void OnRefreshDataClicked(object a, System.EventArgs b)
        {
            CadPickCommands.ExtractTextTable();
        }

        private void OnLoadTableClicked(object a, System.EventArgs b)
        {
            CadPickCommands.ShowTableDialog(GeometryHelpers.Setup.LL_Table);
        }

        private void OnResetBeamClicked(object a, System.EventArgs b)
        {
            BeamControl.RunPartDialog();
        }

        private void OnLockClicked(object a, System.EventArgs b)
        {
            // Any open rebar-size form is closed before the lock state changes.
            if (rebarSizeForm != null)
                rebarSizeForm.Close();
            // After the toggle, the backup view, if there is one, is given the current view's new
            // lock state so the two stay the same.
            LockFun(lockButton, CurrentView);
            if(BackupView!=null)
            BackupView.SetLocked(CurrentView.IsLocked());
           
        }

        /// <summary>
        /// load时用
        /// </summary>
        /// <param name="tool"></param>
        /// <param name="garvoria"></param>
        public static void LoadLock(ToolStripButton tool, UtilityViewBase garvoria)
        {
            // A null view leaves the button unchanged.
            if (garvoria == null)
                return;
            if (garvoria.IsLocked())
            {
                tool.Image = Properties.Resources.LockedIcon;
                tool.Text = StringResources.StringTable.GetString2(662);
                tool.ToolTipText = StringResources.StringTable.GetString2(670);
            }
            else
            {
                tool.Image = Properties.Resources.UnlockedIcon;
                tool.Text = StringResources.StringTable.GetString2(690);
                tool.ToolTipText = StringResources.StringTable.GetString2(698);
            }
        }

        /// <summary>
        /// 其他点击之后用.
        /// </summary>
        /// <param name="tool"></param>
        /// <param name="garvoria"></param>
        public static void LockFun(ToolStripButton tool, UtilityViewBase garvoria)
        {
            if (garvoria == null)
                return;
            // The current state is read from the button's text, not from the view. Text equal to
            // string 718 means unlock, any other text means lock. So the button text must match
            // the view, which LoadLock sets up at load time.
            if (tool.Text == StringResources.StringTable.GetString2(718))
            {
                tool.Image = Properties.Resources.UnlockedIcon;
                tool.Text = StringResources.StringTable.GetString2(726);
                tool.ToolTipText = StringResources.StringTable.GetString2(734);
                garvoria.SetLocked(false);
            }
            else
            {
                tool.Image = Properties.Resources.LockedIcon;
                tool.Text = StringResources.StringTable.GetString2(754);
                tool.ToolTipText = StringResources.StringTable.GetString2(762);
                garvoria.SetLocked(true);
            }
        }

        private void OnSnowCommandClicked(object a, System.EventArgs b)
        {
            // The canvas runs InsertNoteText as a command.
            drawCanvas.Command(new Snow.SnowDraw.CommandVoid(BeamRebarCommands.InsertNoteText), true);
        }

      
        private void OnRebarSizeClicked(object a, System.EventArgs b)
        {
            // Nothing opens until the rebar arranger is ready.
            if (!BeamRebarArranger.IsReady)
                return;
            // The rightmost position must be at least 3 past the head's. For example, a head at 0
            // with the rightmost at 2 returns early, while 3 goes on.
            if (CurrentView.head.FindRightmost().Position-CurrentView.head.Position<3)
                return;
            // The form is reused unless it was never made or has been disposed.
            if (rebarSizeForm == null || rebarSizeForm.IsDisposed)
                rebarSizeForm = new RebarSizeColl();

            rebarSizeForm.Show();
            // The canvas and editor entities are given to the form after it is shown.
            rebarSizeForm.canvas = GetSnowDraw;
            rebarSizeForm.SetEntities(CurrentView.editor.GetEntities());
          

            // Only regular-beam entities whose head is the current head are kept.
            List<Snow.Entity> beamEntities = CurrentView.GetGarvoriaDataEntity(IGarvoriaType.常规梁);
           
            // Each kept entity must be a PillarView, or the cast throws. A new PillarView is built
            // from its data rather than passing the entity itself, and the rows load starting at
            // index 0.
            rebarSizeForm.LoadRows(0,beamEntities.Where(p=>
                CurrentView.GetHeadOf(p)==CurrentView.head)
                .Select(p2=>new PillarView(((PillarView)p2).PillarData)).ToList());
                
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit dispose, while the base class always
            // gets the call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }


}
