/*
 * A ribbon panel whose buttons either hand a drawing routine to the picked SnowDraw or open a
 * form. Most handlers call EditorCommands.PickSnowDraw, return quietly when it yields null, and
 * otherwise wrap one EditorCommands routine in a SnowDraw.CommandVoid delegate for SD.Command,
 * always passing true. The others open NewListForm, the setup dialog or the table for
 * VerClass.ActiveState. NewListForm is opened only after UserSettings.Current.EnsureNoNewListOpen
 * allows it.
 */
using System;
using System.Windows.Forms;
using Grand;
using Forming;
using Microsoft.Win32;
using Snow;
using CadCommands;
using Settings;
using TableData;
namespace GalriLio
{
    [RibbonPanel("人防", "人防模板", 10)]
    public partial class AirControl : UserControl
    {
        public AirControl()
        {
            InitializeComponent();
            // User settings load each time a control is built, after the designer creates the
            // buttons, so they are loaded before any click handler can run.
            UserSettings.Load();
        }

        private void Button_VertList_Click(object sender, EventArgs e)
        {

            Snow.SnowDraw SD = EditorCommands.PickSnowDraw();
            if (SD == null)
            {
                return;
            }
            // SD.Command receives the routine as a delegate rather than running it here; the
            // handlers below repeat this pattern with other routines.
            SD.Command(new SnowDraw.CommandVoid(EditorCommands.CollectTextGroups), true);

        }

        private void Button_RibVertList_Click(object sender, EventArgs e)
        {
            Table2.ShowTable(VerClass.ActiveState, null);
        }

        private void Help_MouseClick(object sender, EventArgs e)
        {
            // A keyboard-activated click passes plain EventArgs, so the cast yields null and that
            // path opens the list form just as a left click does.
            MouseEventArgs me = e as MouseEventArgs;
            if (me != null && me.Button == MouseButtons.Right)
            {
                // The button's Tag text is the key for the help video.
                ProcessEx.PlayHelpVideo(Button_use.Tag.ToString());
            }
            else
            {
                // If this check returns false, no form is opened.
                if (!UserSettings.Current.EnsureNoNewListOpen())
                {
                    return;
                }
                NewListForm f = new NewListForm();
                f.Show();
            }
        }
        private void Button_PointCalc_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw SD = EditorCommands.PickSnowDraw();
            if (SD == null)
            {
            }
        }

        private void Button_RecoverVert_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw SD = EditorCommands.PickSnowDraw();
            if (SD == null)
            {
                return;
            }
            SD.Command(new SnowDraw.CommandVoid(EditorCommands.EditEntityText), true);
        }

        private void Button_x3_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw SD = EditorCommands.PickSnowDraw();
            if (SD == null)
            {
                return;
            }
            SD.Command(new SnowDraw.CommandVoid(EditorCommands.MoveDefenceEntity), true);
        }

        private void Button_v_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw SD = EditorCommands.PickSnowDraw();
            if (SD == null)
            {
                return;
            }
            SD.Command(new SnowDraw.CommandVoid(EditorCommands.ApplyPickedNames), true);
        }

        private void ClearCalc1_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw SD = EditorCommands.PickSnowDraw();
            if (SD == null)
            {
                return;
            }
            SD.Command(new SnowDraw.CommandVoid(EditorCommands.ModifyWithRevoke), true);
        }

        private void Button_RibVert_Click(object sender, EventArgs e)
        {
            if (!UserSettings.Current.EnsureNoNewListOpen())
            {
                return;
            }
            DirectionDialog tip = new DirectionDialog();
            if (tip.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Both a Cancel and an UnKnown direction end here, so NewListForm only ever gets a
            // known direction, unlike the parameterless form in Help_MouseClick.
            if (tip.SelectedDirection == MenKanType.UnKnown)
            {
                return;
            }
            NewListForm f = new NewListForm(tip.SelectedDirection);
            f.Show();
        }

        private void RebarCalc_Click(object sender, EventArgs e)
        {
            // This handler is wired to the RebarSet button; the dialog is modal with this control
            // as owner.
            SetupForm f = new SetupForm();
            f.ShowDialog(this);
        }

        private void RibClear_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw SD = EditorCommands.PickSnowDraw();
            if (SD == null)
            {
                return;
            }
            // This handler is wired to the RibClear button and turns the flag on; RebarFill_Click,
            // wired to FillBlank, turns it off.
            SD.Command(new SnowDraw.CommandVoid(EditorCommands.SetEntityFlagOn), true);
        }

        private void RebarFill_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw SD = EditorCommands.PickSnowDraw();
            if (SD == null)
            {
                return;
            }
            SD.Command(new SnowDraw.CommandVoid(EditorCommands.SetEntityFlagOff), true);
        }
    }
}
