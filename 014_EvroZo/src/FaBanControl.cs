/*
 * Provides the tabbed panel that collects rebar drawing parameters, keeps them in
 * Grand.ConfigKeeper between sessions, and launches drawing commands in a Snow editor. Each action
 * button asks Snow.SnowAttribute.Command for a SnowDraw, returns quietly if that gives null, and
 * otherwise passes a CommandVoid delegate to draw.Command, which later runs it with a Snow.Editor.
 * Some buttons first load static settings into a tool class (DanDaDianTool, XieDaDianTool,
 * FaBanLine), so that setup must come before draw.Command. Validating handlers rewrite text box
 * contents into a normalized form, and several save the result back to ConfigKeeper, where the
 * constructor reads it to restore the last inputs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Grand;
using Snow;

namespace EvroZo
{
    [Snow.Snow(ControlName = "筏板计算", ImageName = "")]
    public partial class FaBanControl : UserControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FaBanControl()
        {
            // InitializeComponent must run first because every later line reads or writes controls
            // it creates.
            InitializeComponent();
            // Index 3 is raftTabPage, the fourth page added to mainTabControl in
            // InitializeComponent. Its controls and their click handlers still exist and stay
            // wired, but the page is not displayed.
            mainTabControl.TabPages.RemoveAt(3);
            // Both selectors start at -1 in InitializeComponent. Index 0 selects the first list
            // entry, which button7_Click handles separately from GetEnd().
            startEndControl.SelectedIndex = 0;
            finishEndControl.SelectedIndex = 0;
            // The saved end type and length are restored before SelectedIndexChanged is
            // subscribed, so the restore cannot trigger StraightEndControl_SelectedIndexChanged
            // and write the same values straight back.
            straightEndControl.SelectedIndex = Grand.ConfigKeeper.GetValue<int>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39656), 0);
            straightEndControl.Lenght = Grand.ConfigKeeper.GetValue<string>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39676), "");
            straightEndControl.SelectedIndexChanged += StraightEndControl_SelectedIndexChanged;
            // The same restore-then-subscribe order as the straight selector, using the slant
            // selector's own pair of keys.
            slantEndControl.SelectedIndex = Grand.ConfigKeeper.GetValue<int>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39698), 0);
            slantEndControl.Lenght = Grand.ConfigKeeper.GetValue<string>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39720), "");
            slantEndControl.SelectedIndexChanged += SlantEndControl_SelectedIndexChanged;
            // Index 0 maps to JointType.Daje in button7_Click, which is one of the joint types
            // that require a joint length of at least 50.
            jointTypeComboBox.SelectedIndex = 0;
            jointLengthTextBox.Text = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39744);
            // This handler is attached here rather than in InitializeComponent, so it only runs
            // once the constructor has finished.
            lengthTextBox.Validating += LengthTextBox_Validating;
            lapTextBox.Text = Grand.ConfigKeeper.GetValue<string>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39754), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39774));
            autoSplitTextBox.Text = ConfigKeeper.GetValue<string>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39792), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39812));
            // Both boxes share one handler, which tells them apart by comparing sender against
            // each field.
            this.lapTextBox.Validating += this.LapTextBox_Validating;
            this.autoSplitTextBox.Validating += this.LapTextBox_Validating;

            countTextBox.Text = Grand.ConfigKeeper.GetValue<string>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39830), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39850));

            // CountTextBox_Validating is also attached in InitializeComponent, so it runs twice
            // per validation. The second run sees already clamped text and gives the same result,
            // for example "-150" becomes "100" and then stays "100".
            countTextBox.Validating += CountTextBox_Validating;
            angleTextBox.Text = Grand.ConfigKeeper.GetValue<string>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39858), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39878));

            // DD, DC, DT, B-direction and cover are restored from saved strings, each with its own
            // fallback.
            ddTextBox.Text = Grand.ConfigKeeper.GetValue<string>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39884), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39904));
            dcTextBox.Text = Grand.ConfigKeeper.GetValue<string>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39916), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39936));
            dtTextBox.Text = Grand.ConfigKeeper.GetValue<string>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39946), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39966));
            bDirectionTextBox.Text = Grand.ConfigKeeper.GetValue<string>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39978), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39998));
            coverTextBox.Text = Grand.ConfigKeeper.GetValue<string>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40008), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40028));
            // ddTextBox already gets PositiveInteger_Validating from InitializeComponent.
            // dtTextBox gets a separate handler because it also accepts text matching a pattern.
            dcTextBox.Validating += PositiveInteger_Validating;
            coverTextBox.Validating += PositiveInteger_Validating;
            chamferTextBox.Validating += PositiveInteger_Validating;
            dtTextBox.Validating += DtTextBox_Validating;
        }

        /// <summary>
        /// Attached to Load in InitializeComponent. It has no body.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnControlLoad(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Centres the tab control horizontally when there is room. Example: with a Width of 351
        /// and a tab width of 245, 351 &gt; 248, so Left = (351 - 245) / 2 = 53. With a Width of
        /// 248 the test fails and Left is pinned at 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (this.Width > this.mainTabControl.Width + 3)
            {
                this.mainTabControl.Left = (this.Width - this.mainTabControl.Width) / 2;

            }
            else
            {
                this.mainTabControl.Left = 3;
            }
        }

        /// <summary>
        /// Subscribed only to straightEndControl in the constructor, so sender is that control. It
        /// saves both the selected type and the length text so the next constructor call can
        /// restore them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StraightEndControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            var endControl = sender as EndControl;
            Grand.ConfigKeeper.SetValue(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40038), endControl.SelectedType);
            Grand.ConfigKeeper.SetValue(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40058), endControl.Lenght);
        }

        /// <summary>
        /// Uses the straight-tab inputs: two JB_2ZJ_JJ values are built from the lap and auto-split
        /// texts, and the straight end is used for both ends. The count is Val truncated to int,
        /// which CountTextBox_Validating has already clamped to the range 0 to 100.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button1_Click(object sender, EventArgs e)
        {
            SnowDraw draw = Snow.SnowAttribute.Command(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40080), null) as SnowDraw;
            if (draw == null)
            {
                return;
            }
            JB_2ZJ_JJ jb = new JB_2ZJ_JJ(this.lapTextBox.Text);
            JB_2ZJ_JJ jf = new JB_2ZJ_JJ(this.autoSplitTextBox.Text);
            SteelEnd steelEnd = GetSteelEnd(true);
            Grand.Text.Val(countTextBox.Text);
            // DanDaDianTool keeps these settings statically, so SetUp must run before LayLines is
            // queued on the next line.
            DanDaDianTool.SetUp(jb, jf, steelEnd, steelEnd, (int)Grand.Text.Val(countTextBox.Text));
            draw.Command(new SnowDraw.CommandVoid(DanDaDianTool.LayLines), true);
        }

        /// <summary>
        /// Normalizes the count without ever cancelling focus: Val, truncate, absolute value, then
        /// cap at 100. Example: "-150" gives -150, then 150, then 100. The clamped value is saved
        /// as an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CountTextBox_Validating(object sender, CancelEventArgs e)
        {
            TextBox x = sender as TextBox;
            int y = Math.Abs((int)Grand.Text.Val(x.Text));
            if (y > 100)
            {
                y = 100;
            }
            x.Text = y.ToString();
            Grand.ConfigKeeper.SetValue(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40106), y);
        }

        /// <summary>
        /// Right-pivot variant of the slant command: it loads the slant end and the trimmed angle
        /// text into XieDaDianTool, then queues TurnAboutRightEnd.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button4_Click(object sender, EventArgs e)
        {
            SnowDraw draw = Snow.SnowAttribute.Command(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40126), null) as SnowDraw;
            if (draw == null)
            {
                return;
            }
            XieDaDianTool.SetUp(GetSteelEnd(false), angleTextBox.Text.Trim());
            draw.Command(new SnowDraw.CommandVoid(XieDaDianTool.TurnAboutRightEnd), true);
        }

        /// <summary>
        /// Same setup as button4_Click, but queues TurnAboutLeftEnd.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button3_Click(object sender, EventArgs e)
        {
            SnowDraw draw = Snow.SnowAttribute.Command(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40152), null) as SnowDraw;
            if (draw == null)
            {
                return;
            }
            XieDaDianTool.SetUp(GetSteelEnd(false), angleTextBox.Text.Trim());
            draw.Command(new SnowDraw.CommandVoid(XieDaDianTool.TurnAboutLeftEnd), true);
        }

        /// <summary>
        /// Same setup as button4_Click, but queues TurnAboutMiddle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button2_Click(object sender, EventArgs e)
        {
            SnowDraw draw = Snow.SnowAttribute.Command(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40178), null) as SnowDraw;
            if (draw == null)
            {
                return;
            }
            XieDaDianTool.SetUp(GetSteelEnd(false), angleTextBox.Text.Trim());
            draw.Command(new SnowDraw.CommandVoid(XieDaDianTool.TurnAboutMiddle), true);
        }

        /// <summary>
        /// Queues DaDianTool.CutAtPoint directly. No values from this panel are passed to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button5_Click(object sender, EventArgs e)
        {
            SnowDraw draw = Snow.SnowAttribute.Command(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40204), null) as SnowDraw;
            if (draw == null)
            {
                return;
            }
            draw.Command(new SnowDraw.CommandVoid(DaDianTool.CutAtPoint), true);
        }

        /// <summary>
        /// Mirrors StraightEndControl_SelectedIndexChanged for the slant selector, under separate
        /// keys, so the two tabs remember their choices independently.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SlantEndControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            var endControl = sender as EndControl;
            Grand.ConfigKeeper.SetValue(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40230), endControl.SelectedType);
            Grand.ConfigKeeper.SetValue(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40252), endControl.Lenght);
        }

        /// <summary>
        /// Chooses which tab's end selector supplies the SteelEnd: true gives straight, false gives
        /// slant.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private SteelEnd GetSteelEnd(bool straight)
        {
            if (straight)
            {
                return straightEndControl.GetEnd();
            }
            return slantEndControl.GetEnd();
        }


        /// <summary>
        /// Validates the joint and stock length, loads FaBanLine's static settings, and queues
        /// FaBanLine.__Create.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button7_Click(object sender, EventArgs e)
        {

            // Indices 0, 3 and 4 need a joint length. The text is evaluated as an expression and
            // must reach at least 50. Empty or blank text leaves y at 0, so the check fails and
            // the method stops after the message.
            if (jointTypeComboBox.SelectedIndex == 0 || jointTypeComboBox.SelectedIndex == 3 || jointTypeComboBox.SelectedIndex == 4)
            {
                string x = jointLengthTextBox.Text;
                double y = 0;
                if (!string.IsNullOrWhiteSpace(x))
                {
                    y = Grand.Exp.Eval(x, false, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40276), 10);
                }
                if (y < 50)
                {
                    MessageBox.Show(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40282), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40304));
                    return;
                }
            }
            // Index 5, the last list entry, and index -1 fall through the switch and keep
            // JointType.Nothing.
            JointType jointType = JointType.Nothing;
            switch (jointTypeComboBox.SelectedIndex)
            {
                case 0:
                    jointType = JointType.Daje;
                    break;
                case 1:
                    jointType = JointType.Taotong;
                    break;
                case 2:
                    jointType = JointType.Duihan;
                    break;
                case 3:
                    jointType = JointType.Danmian;
                    break;
                case 4:
                    jointType = JointType.Shuangmian;
                    break;
            }
            int length = 0;
            // If parsing fails, length stays 0 and is then rejected by the 3000 minimum below.
            // Example: "6000" passes, while "abc" and "2500" both stop with a message.
            int.TryParse(lengthTextBox.Text, out length);
            if (length < 3000)
            {
                MessageBox.Show(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40312), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40334));
                return;
            }

            Snow.SnowDraw draw = Snow.SnowAttribute.Command(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40342), null) as Snow.SnowDraw;

            if (draw == null)
            {
                return;
            }
            // FaBanLine is configured through static members, so every assignment here must come
            // before __Create runs.
            FaBanLine.JoinType = jointType;
            FaBanLine.JoinLibName = jointLengthTextBox.Text;
            FaBanLine.Material = length;
            FaBanLine.UseFaBanLine = showDimensionCheckBox.Checked;
            // Index 0 is the first list entry. For it a fixed string is stored instead of the
            // control's GetEnd() result, and the finish selector is handled the same way.
            if (startEndControl.SelectedIndex == 0)
            {
                FaBanLine.LEndSet = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40368);
            }
            else
            {
                FaBanLine.LEndSet = startEndControl.GetEnd();
            }
            if (finishEndControl.SelectedIndex == 0)
            {
                FaBanLine.REndSet = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40376);
            }
            else
            {
                FaBanLine.REndSet = finishEndControl.GetEnd();
            }
            draw.Command(new SnowDraw.CommandVoid(FaBanLine.__Create), true);

        }

        /// <summary>
        /// Rewrites the length box into a value from 3000 to 30000, or into a fixed default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LengthTextBox_Validating(object sender, CancelEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            string text = textBox.Text;
            // The pattern test and range check below use the text captured before this assignment,
            // so for empty input the later branches decide the final contents.
            if (string.IsNullOrEmpty(text))
            {
                textBox.Text = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40384);
            }
            string pattern = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40396);
            if (System.Text.RegularExpressions.Regex.IsMatch(text, pattern))
            {
                var match = System.Text.RegularExpressions.Regex.Match(text, pattern);
                int value = 0;
                // Only the first regex match is parsed. If the match is not a valid int, value
                // stays 0 and falls into the out-of-range branch. Example: a match of "12000" is
                // written back as "12000", and "40000" is replaced by the default.
                int.TryParse(match.Value, out value);
                if (value < 3000 || value > 30000)
                {
                    textBox.Text = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40436);
                    return;
                }
                textBox.Text = value.ToString();
            }
            else
            {
                textBox.Text = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40448);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button6_Click(object sender, EventArgs e)
        {
            // DD, DC and DT are saved as truncated ints before the command is queued, so they are
            // kept even if the user cancels the drawing.
            Grand.ConfigKeeper.SetValue<int>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40460), (int)Grand.Text.Val(ddTextBox.Text));
            Grand.ConfigKeeper.SetValue<int>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40480), (int)Grand.Text.Val(dcTextBox.Text));
            Grand.ConfigKeeper.SetValue<int>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40500), (int)Grand.Text.Val(dtTextBox.Text));
            SnowDraw draw = Snow.SnowAttribute.Command(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40520), null) as SnowDraw;
            if (draw == null)
            {
                return;
            }
            draw.Command(new SnowDraw.CommandVoid(DrawPuddle), true);
        }

        /// <summary>
        /// Queues MergePuddles, which combines the selected Puddle and PuddleSolid entities.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button8_Click(object sender, EventArgs e)
        {
            SnowDraw draw = Snow.SnowAttribute.Command(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40546), null) as SnowDraw;
            if (draw == null)
            {
                return;
            }
            draw.Command(new SnowDraw.CommandVoid(MergePuddles), true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button9_Click(object sender, EventArgs e)
        {
            // All five opening-bar inputs are saved first, so they persist even when the checks
            // below end the method early.
            Grand.ConfigKeeper.SetValue(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40572), openingHeightTextBox.Text);
            Grand.ConfigKeeper.SetValue(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40592), openingLengthTextBox.Text);
            Grand.ConfigKeeper.SetValue(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40612), bDirectionTextBox.Text);
            Grand.ConfigKeeper.SetValue(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40632), coverTextBox.Text);
            Grand.ConfigKeeper.SetValue(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40652), chamferTextBox.Text);
            // An empty B-direction text, or one equal to the fixed string, triggers a message box.
            // Whether the method continues is decided by the evaluation that follows.
            if (bDirectionTextBox.Text.Trim() == O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40672) || bDirectionTextBox.Text.Trim() == "")
            {
                MessageBox.Show(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40678), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40698));
            }
            double l = Grand.Exp.Eval(bDirectionTextBox.Text, false, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40710), 1);
            // A zero evaluation ends the method without a message, while a negative one shows a
            // message before returning.
            if (l == 0)
            {
                return;
            }
            if (l < 0)
            {
                MessageBox.Show(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40716), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40738));
                return;
            }
            SnowDraw draw = Snow.SnowAttribute.Command(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40750), null) as SnowDraw;
            if (draw == null)
            {
                return;
            }
            draw.Command(new SnowDraw.CommandVoid(AddOpeningBars), true);
        }

        /// <summary>
        /// Queues CutPuddles, which trims PuddleSolid entities by a picked rectangle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button10_Click(object sender, EventArgs e)
        {
            SnowDraw draw = Snow.SnowAttribute.Command(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40776), null) as SnowDraw;
            if (draw == null)
            {
                return;
            }
            draw.Command(new SnowDraw.CommandVoid(CutPuddles), true);
        }

        /// <summary>
        /// Asks for two corner points, showing a rectangle jig anchored at the first point, and
        /// adds one Puddle sized to that rectangle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawPuddle(Snow.Editor editor)
        {

            var x1 = editor.GetPoint(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40802));
            if (x1.Status != Snow.PromptStatus.OK)
            {
                return;
            }

            Grand.Point2d x2 = x1.Value.To2d();

            var x3 = editor.GetPoint(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40814), new Snow.Rectang2DJig(x2, Color.Red, 2));
            if (x3.Status != Snow.PromptStatus.OK)
            {
                return;
            }
            Grand.Bound2d x = new Grand.Bound2d(x2, x3.Value.To2d());
            // Rectangles narrower or shorter than 100 are dropped without creating an entity.
            // Example: corners (0,0) and (150,80) fail on height.
            if (x.X2 - x.X1 < 100 || x.Y2 - x.Y1 < 100)
            {
                return;
            }

            // The origin is (X1, Y1), and the width and height are rounded to int before the
            // Puddle is built.
            var x4 = new Puddle(new Grand.Point2d(x.X1, x.Y1), (int)Math.Round(x.X2 - x.X1), (int)Math.Round(x.Y2 - x.Y1));
            // The DD text goes in raw, while DC and DT are each prefixed with a fixed string. The
            // second argument selects a different slot for each input.
            x4.ReceiveInput(ddTextBox.Text, 8);
            x4.ReceiveInput(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40828) + dcTextBox.Text, 1);
            x4.ReceiveInput(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40834) + dtTextBox.Text, 3);
            // StartRecord and EndRecord bracket the single AddEntity call so the editor records it
            // as one step.
            editor.StartRecord();
            editor.AddEntity(x4, true);
            editor.EndRecord();
        }

        /// <summary>
        /// Converts every selected Puddle to a PuddleSolid, removes the originals, and merges the
        /// solids pairwise before adding the results back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MergePuddles(Snow.Editor editor)
        {
            double tolerance = Grand.Point3d.TOL;
            // Point3d.TOL is a shared static value. It is set to 2 for the duration of the merge
            // and restored to the saved value before each return shown.
            Grand.Point3d.TOL = 2;
            var x = editor.SelectEntityS(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40840), (Snow.Entity entity) => (entity is Puddle || entity is PuddleSolid));
            if (x.Status != Snow.PromptStatus.OK)
            {
                Grand.Point3d.TOL = tolerance;
                return;
            }
            editor.StartRecord();
            List<PuddleSolid> x2 = new List<PuddleSolid>();
            for (int j = 0; j < x.Value.Length; j++)
            {
                PuddleSolid x3 = null;
                if (x.Value[j] is Puddle)
                {
                    x3 = (x.Value[j] as Puddle).ToSolid();
                }
                else
                {
                    x3 = x.Value[j] as PuddleSolid;
                }

                x2.Add(x3);
                editor.Remove(x.Value[j]);
            }
            if (x2.Count == 0)
            {
                Grand.Point3d.TOL = tolerance;
                return;
            }
            // An entry at i absorbs each later entry j whose Merge returns true, and that j is
            // nulled so it is skipped afterwards. Example: for A, B, C, if A absorbs B, then C is
            // tested against the enlarged A. If C is not absorbed, it later becomes an i and is
            // added on its own.
            for (int i = 0; i < x2.Count; i++)
            {
                if (x2[i] != null)
                {
                    for (int j = i + 1; j < x2.Count; j++)
                    {
                        if (x2[j] != null)
                        {
                            if (x2[i].Merge(x2[j]))
                            {
                                x2[j] = null;
                            }
                        }
                    }
                    editor.AddEntity(x2[i], true);
                }
            }
            editor.EndRecord();
            Grand.Point3d.TOL = tolerance;
        }

        /// <summary>
        /// For each selected PuddleSolid, copies the opening-group inputs onto it and adds every
        /// entity returned by BuZhiJin.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddOpeningBars(Snow.Editor editor)
        {
            var x = editor.SelectEntityS(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40854), (Snow.Entity entity) => (entity is PuddleSolid));
            if (x.Status != Snow.PromptStatus.OK)
            {
                return;
            }
            editor.StartRecord();
            for (int i = 0; i < x.Value.Length; i++)
            {
                PuddleSolid x2 = (PuddleSolid)x.Value[i];
                x2.XJJ = openingHeightTextBox.Text;
                x2.YJJ = openingLengthTextBox.Text;
                x2.MaoLong = bDirectionTextBox.Text;
                // The chamfer and cover boxes are kept as non-negative integers by
                // PositiveInteger_Validating, so the truncated Val result fits the uint cast in
                // normal use.
                x2.BF = (uint)Grand.Text.Val(chamferTextBox.Text);
                x2.MaoHeight = (uint)Grand.Text.Val(coverTextBox.Text);
                var x3 = x2.BuZhiJin();
                for (int j = 0; j < x3.Count; j++)
                {
                    editor.AddEntity(x3[j], false);
                }
            }
            editor.EndRecord();
        }

        /// <summary>
        /// Picks a rectangle the same way DrawPuddle does, but with a smaller minimum size of 50.
        /// Every PuddleSolid found between its corners is passed to Qiege.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CutPuddles(Snow.Editor editor)
        {
            var x1 = editor.GetPoint(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40872));
            if (x1.Status != Snow.PromptStatus.OK)
            {
                return;
            }

            Grand.Point2d x2 = x1.Value.To2d();

            var x3 = editor.GetPoint(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40884), new Snow.Rectang2DJig(x2, Color.Red, 1));
            if (x3.Status != Snow.PromptStatus.OK)
            {
                return;
            }
            Grand.Bound2d x = new Grand.Bound2d(x2, x3.Value.To2d());
            if (x.X2 - x.X1 < 50 || x.Y2 - x.Y1 < 50)
            {
                return;
            }
            var x4 = editor.FindEntityAll(new Grand.Point3d(x.X1, x.Y1, 0), new Grand.Point3d(x.X2, x.Y2, 0), false, (Snow.Entity entity) => (entity is PuddleSolid));
            if (x4.Count > 0)
            {
                for (int i = 0; i < x4.Count; i++)
                {
                    PuddleSolid x5 = (PuddleSolid)x4[i];
                    // Update is called only on solids for which Qiege reports a change.
                    if (x5.Qiege(x))
                    {
                        x5.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the text with the absolute value of its truncated number. Example: "-5" becomes
        /// "5" and "12.7" becomes "12". The result can be 0, and e is never cancelled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PositiveInteger_Validating(object sender, CancelEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            int y = Math.Abs((int)Grand.Text.Val(textBox.Text));
            textBox.Text = y.ToString();
        }

        /// <summary>
        /// Text matching the first pattern is replaced by the uppercased first match of a second
        /// pattern. Any other text falls back to the same absolute-integer rule as
        /// PositiveInteger_Validating.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DtTextBox_Validating(object sender, CancelEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            string x = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40898);
            if (System.Text.RegularExpressions.Regex.IsMatch(textBox.Text, x))
            {
                var z = System.Text.RegularExpressions.Regex.Match(textBox.Text, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40934));
                textBox.Text = z.Value.ToUpper();
            }
            else
            {
                int y = Math.Abs((int)Grand.Text.Val(textBox.Text));
                textBox.Text = y.ToString();
            }
        }

        /// <summary>
        /// Shared by lapTextBox and autoSplitTextBox. Extract works on a local copy of the text, so
        /// the box changes only through the assignments below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LapTextBox_Validating(object sender, CancelEventArgs e)
        {
            TextBox a1 = sender as TextBox;
            string a2 = a1.Text;
            JB_2ZJ_JJ? x1 = JB_2ZJ_JJ.Extract(ref a2, false);
            // When parsing fails, each box gets back its own last saved value rather than keeping
            // the invalid text.
            if (!x1.HasValue)
            {
                if (lapTextBox == a1)
                {
                    a1.Text = Grand.ConfigKeeper.GetValue<string>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40970), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(40990));
                    return;
                }
                if (autoSplitTextBox == a1)
                {
                    a1.Text = Grand.ConfigKeeper.GetValue<string>(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(41008), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(41028));
                    return;
                }
                a1.Text = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(41046);
                return;
            }

            // On success the box shows the parsed value's ToString() form, and that value is saved
            // under the key for whichever box sent the event.
            a1.Text = x1.Value.ToString();

            if (lapTextBox == a1)
            {
                Grand.ConfigKeeper.SetValue(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(41064), x1.Value);
                return;
            }

            if (autoSplitTextBox == a1)
            {
                Grand.ConfigKeeper.SetValue(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(41084), x1.Value);
                return;
            }

            return;
        }

        /// <summary>
        /// Runs after validation succeeds. The evaluated angle is truncated to int, and a result of
        /// 0 clears the box and saves an empty string. Example: an evaluation of 0.7 truncates to 0
        /// and clears the box, while 45 keeps the trimmed text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AngleTextBox_Validated(object sender, EventArgs e)
        {
            string x = angleTextBox.Text.Trim();
            // Eval receives the untrimmed text, while the value saved and shown is the trimmed
            // copy held in x.
            if ((int)Grand.Exp.Eval(angleTextBox.Text, false, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(41104), 10) == 0)
            {
                x = "";
            }
            Grand.ConfigKeeper.SetValue(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(41110), x);
            angleTextBox.Text = x;
        }
    }
}
