/*
 * Tests StickEditForm, the elevation editor, on the middle one of three stacked copies of column
 * KZ1. Stacked rebuilds the building for each test: it sets the detail's bars, places the column
 * on each floor with synthetic list and canvas clicks, and waits for each placing command to
 * finish. Editor is the form's static single instance; a column's DoubleClickEdit opens it, and
 * its right view handles bar picks. Pick waits until the right view has a command tool, then
 * clicks in drawing coordinates; Done waits for that view's command thread, so assertions run only
 * after a command ends. Tests reach private fields and handlers by reflection and close the editor
 * in finally, so the next test starts with it closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Grand;
using PillarOper;
using PillarProject;
using Snow;
using Xunit;

namespace PillarProjectTests
{
    /// <summary>The elevation editor (StickEditForm) of the middle one of three stacked columns.</summary>
    public class ElevationEditorTests : IClassFixture<MainWindow>
    {
        /// <summary>
        /// Instance members of any visibility, for reflection on private fields and protected
        /// handlers.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        readonly MainWindow window;
        readonly SnowDraw sd;
        public ElevationEditorTests(MainWindow window)
        {
            this.window = window;
            sd = window.Get<SnowDraw>("sd");
            // xUnit builds a new instance of the class for each test, so each test starts with an
            // empty detail set.
            ShapeWare.ShapeWareSet = new ShapeWare();
        }

        /// <summary>
        /// Pumps messages while polling, for up to about 30 s, and then asserts the condition.
        /// </summary>
        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 3000 && !done(); i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.True(done());
        }

        /// <summary>
        /// Invokes an instance method of any visibility on the object's runtime type.
        /// </summary>
        static object Call(object o, string method, params object[] args) { return o.GetType().GetMethod(method, Any).Invoke(o, args); }

        /// <summary>
        /// Reads an instance field of any visibility and casts it to T.
        /// </summary>
        static T Get<T>(object o, string field) { return (T)o.GetType().GetField(field, Any).GetValue(o); }

        /// <summary>Three floors of 3000 with a KZ1 (bars as given, two C20 if none) placed on each at (2000, 2000); returns the middle column.</summary>
        StickEntity Stacked(params string[] bars)
        {
            // One position per bar. The tests pass at most three bars.
            Pointf[] at = { new Pointf(100, 100), new Pointf(400, 400), new Pointf(250, 100) };
            // Each bar string is cast to JB_ZJ, and its position follows the bar's index.
            PlacementTests.Detail("KZ1", 0, 9000).Verts = (bars.Length > 0 ? bars : new[] { "C20", "C20" }).Select((z, i) => new PillarVert(at[i], (JB_ZJ)z)).ToArray();
            // Clears the main canvas before the floors are built.
            sd.LoadEntityS(new List<Entity>());
            FloorGridView b = PillarForm.FloorGridView = new FloorGridView();
            // Three floors named "1" to "3" in a new building, so earlier tests' floors are gone.
            PillarFloor[] f = Enumerable.Range(1, 3).Select(i => new PillarFloor(i.ToString()) { Building = b, mOriginLocation = true }).ToArray();
            foreach (PillarFloor x in f)
            {
                b.AddFloor(x);
                // Each floor gets the same line starting at (2000, 2000), where the column is
                // placed, so the three copies line up vertically.
                x.Ents.Add(new AcLine2D(new Point2d(2000, 2000), new Point2d(8000, 2000)));
                Call(window.Form, "_DoubleClickFloor", x);
                ListView list = window.Get<ListView>("listView1");
                System.Drawing.Rectangle r = list.Items[0].Bounds;
                // Clicks the first list item at its left edge and vertical middle, which starts
                // placing that detail on the canvas.
                Call(window.Form, "listView1_MouseClick", list, new MouseEventArgs(MouseButtons.Left, 1, r.X + 2, r.Y + r.Height / 2, 0));
                Click(2000, 2000);
                // A right click ends the placing command.
                Click(0, 0, MouseButtons.Right);
                Thread command = (Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(sd);
                // Waits for the canvas's command thread to end before the next floor is shown.
                Until(() => command == null || !command.IsAlive);
            }
            // The column on floor "2", which has one column above it and one below.
            return f[1].Ents.GetStickEnts().Single();
        }

        void Click(double x, double y, MouseButtons b = MouseButtons.Left)
        {
            // Waits until the canvas has a command tool in place of its idle tool, so the click is
            // handled as an answer.
            Until(() => typeof(SnowDraw).GetField("tool", Any).GetValue(sd).GetType().Name != "IdleTool");
            System.Drawing.Point p = sd.FormPoint(new Point3d(x, y, 0));
            Call(sd, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            Call(sd, "OnMouseDown", new MouseEventArgs(b, 1, p.X, p.Y, 0));
        }

        /// <summary>
        /// The editor's static instance, replaced each time the editor is opened.
        /// </summary>
        static StickEditForm Editor { get { return StickEditForm.stickEditForm; } }

        [Fact]
        public void DoubleClickOpensTheEditorDockedOrFloatingWithTheBarsOfThisAndTheUpperColumn()
        {
            StickEntity c = Stacked();
            try
            {
                // The setting is false, so the editor opens docked.
                ConfigKeeper.SetValue("StickEdit_float", false);
                c.DoubleClickEdit(null);
                Application.DoEvents();
                // Docked means it is parented to the main window's right split panel.
                Assert.Same(window.Get<SplitContainer>("splitContainer1").Panel2, Editor.Parent);
                Forming.Forming left = Get<Forming.Forming>(Editor, "mLeftForm");
                EditBotSteel[] bars = Enumerable.Range(0, left.Entitys.Count).Select(i => left.Entitys[i]).OfType<EditBotSteel>().ToArray();
                // Two bars from this column and two from the column above.
                Assert.Equal(4, bars.Length);
                // A click on the first bar in the left view makes that bar's steel the right
                // view's focus.
                Call(Get<RightView>(Editor, "mRightForm"), "FigureClick", left, bars[0], bars[0].mPoint);
                Assert.Same(bars[0].mEditSteel, RightView.FocusSteel);
                ConfigKeeper.SetValue("StickEdit_float", true);
                c.DoubleClickEdit(null);
                Application.DoEvents();
                // When floating, it has no parent control and is shown as its own window.
                Assert.Null(Editor.Parent);
                Assert.True(Editor.Visible);
            }
            finally { ConfigKeeper.SetValue("StickEdit_float", false); StickEditForm.ShowForm(null); }
        }
    
        /// <summary>Answers the right view's next pick with a click at (x, y).</summary>
        static void Pick(Forming.Forming c, float x, float y, MouseButtons b = MouseButtons.Left)
        {
            // Waits until the view's tool is no longer the idle "Operate" one, so a command is
            // waiting for this pick.
            Until(() => typeof(Forming.Forming).GetField("mTool", Any).GetValue(c).GetType().Name != "Operate");
            // The view's matrix maps drawing coordinates to control pixels. The result is
            // truncated to int for the mouse event.
            Pointf p = c.GetMatrix() * new Pointf(x, y);
            Call(c, "OnMouseDown", new MouseEventArgs(b, 1, (int)p.X, (int)p.Y, 0));
            Application.DoEvents();
        }

        [Fact]
        public void StarterBarsUndoRedoAndCloseWithYesSaveOrNoKeepTheColumn()
        {
            StickEntity c = Stacked();
            // Records the lower column's first bar and its starter length on its own floor, to
            // compare after closing with No.
            StickEntity lower = c.DownStickEnts()[0];
            VertSteel below = lower.Shape.mVerts[0];
            int before = below.GetChaJin(lower.Floor);
            // Runs twice: once closing without saving and once saving.
            foreach (DialogResult answer in new[] { DialogResult.No, DialogResult.Yes })
            {
                c.DoubleClickEdit(null);
                Application.DoEvents();
                RightView right = Get<RightView>(Editor, "mRightForm");
                ViewSteelBase bar = right.mList.mBotJin[0];
                int old = bar.ChaLen;
                Get<ToolStripButton>(Editor, "toolStripButton11").PerformClick();      // 插筋 on the lower column's first bar
                // Picks the middle of the bar and then ends the command with a right click.
                Pick(right, (float)bar.GetX(), (float)bar.GetY() + bar.Length / 2);
                Pick(right, 0, 0, MouseButtons.Right);
                int added = bar.ChaLen;
                Assert.NotEqual(old, added);
                // Undo and then redo must move the starter length back to old and forward to added
                // again.
                Call(Editor, "toolStripButton7_Click", null, null);
                Assert.Equal(old, bar.ChaLen);
                Call(Editor, "toolStripButton8_Click", null, null);
                Assert.Equal(added, bar.ChaLen);
                // Closing asks whether to save. Only Yes writes added back to the model bar; No
                // leaves it at before.
                using (OpenWindows.Answering(m => m.DialogResult = answer)) Editor.Close();
                Assert.Equal(answer == DialogResult.Yes ? added : before, below.GetChaJin(lower.Floor));
                // Clears the editor's static instance before the next round reopens it.
                StickEditForm.ShowForm(null);
            }
        }
    
        /// <summary>Closes the editor, answering its 是否保存 box with No.</summary>
        static void CloseEditor()
        {
            // Closing the editor raises its 是否保存 box, which is answered with No.
            using (OpenWindows.Answering(m => m.DialogResult = DialogResult.No)) StickEditForm.ShowForm(null);
        }

        /// <summary>Waits until the right view's command has ended.</summary>
        static void Done(Forming.Forming c)
        {
            // The thread is read once; Until then waits until it is absent or finished.
            Thread command = (Thread)typeof(Forming.Forming).GetField("Command_Thread", Any).GetValue(c);
            Until(() => command == null || !command.IsAlive);
            Application.DoEvents();
        }

        [Fact]
        public void TopClosureThrough1034LeavesLinkedBarsUnlessAskedAndClosesThePickedBar()
        {
            StickEntity c = Stacked();
            try
            {
                c.DoubleClickEdit(null);
                Application.DoEvents();
                RightView right = Get<RightView>(Editor, "mRightForm");
                foreach (bool noLink in new[] { true, false })
                {
                    ViewSteelBase bar = right.mList.mJins[0];
                    // Built directly rather than through the drop-down; button1_Click then starts
                    // the closure command on the right view.
                    SetBaoHuCeng d = new SetBaoHuCeng(Editor);                      // as 抱弯 (toolStripButton10) builds its drop-down
                    Get<CheckBox>(d, "checkBox1").Checked = noLink;                   // 有上层连接不封顶
                    Call(d, "button1_Click", null, null);
                    Pick(right, (float)bar.GetX(), (float)bar.GetY() + bar.Length / 2);
                    Pick(right, 0, 0, MouseButtons.Right);
                    Done(right);
                    // With the checkbox on, a bar that links to an upper bar is left open (TopGou
                    // 0) and keeps its link. With it off, the bar is closed (TopGou 1) and its
                    // upper link is gone.
                    Assert.Equal(noLink ? 0 : 1, bar.TopGou);
                    Assert.Equal(noLink, bar.GetUpSteel() != null);
                }
            }
            finally { CloseEditor(); }
        }

        /// <summary>Runs a match menu item with the dialog answered: choice, 崩构件 (fChangDuan) and diameter (fDiameter).</summary>
        static void Match(string item, int choice, bool changDuan, bool diameter)
        {
            // Calling the menu handler shows the modal match dialog. Its message loop lets this
            // timer's ticks run and fill it in.
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 20 })
            {
                t.Tick += (s, e) =>
                {
                    // ToList takes a snapshot, because accepting a dialog closes it.
                    foreach (PillarProject.柱编辑.PiPeiSteel p in OpenWindows.All().OfType<PillarProject.柱编辑.PiPeiSteel>().Where(m => m.Modal).ToList())
                    {
                        // The radio index selects the kind of match; the two checkboxes set 崩构件
                        // and diameter matching.
                        Get<RadioButton[]>(p, "mRadios")[choice].Checked = true;
                        Get<CheckBox>(p, "checkBox1").Checked = changDuan;
                        Get<CheckBox>(p, "checkBox2").Checked = diameter;
                        ((Button)p.AcceptButton).PerformClick();
                    }
                };
                t.Start();
                // Returns after the dialog has been accepted and the pick command has started.
                Call(Editor, item, null, null);
            }
        }

        [Fact]
        public void MatchBottomHookCopiesItToTheColumnsBarsOfTheSameDiameterOrTheSameIsGao()
        {
            // Bars C20, C25, C20: a is the first C20, same is the second C20 and other is the C25.
            StickEntity c = Stacked("C20", "C25", "C20");
            try
            {
                c.DoubleClickEdit(null);
                Application.DoEvents();
                RightView right = Get<RightView>(Editor, "mRightForm");
                ViewSteelBase a = right.mList.mJins.First(b => b.ZJ == 20), same = right.mList.mJins.Last(b => b.ZJ == 20), other = right.mList.mJins.Single(b => b.ZJ == 25);
                a.BotGou = 200;
                // First run matches by diameter with same having a's IsGao, so same takes the 200
                // hook. Second run matches without diameter and with same's IsGao differing, so
                // only other takes it.
                foreach (bool diameter in new[] { true, false })
                {
                    // Both targets are cleared before each run, so each run's assertion sees only
                    // that run's copies.
                    same.BotGou = other.BotGou = 0;
                    same.IsGao = diameter == a.IsGao;                               // the second run: same differs from a in IsGao
                    // No focused bar, so the match takes its source from the bar picked next.
                    RightView.FocusSteel = null;
                    Match("匹配下弯钩ToolStripMenuItem_Click", 0, !diameter, diameter);
                    Pick(right, (float)a.GetX(), (float)a.GetY() + a.Length / 2);
                    Done(right);
                    Assert.Equal(diameter ? new[] { 200, 0 } : new[] { 0, 200 }, new[] { same.BotGou, other.BotGou });
                }
            }
            finally { CloseEditor(); }
        }

        [Fact]
        public void FullMatchOnTheMainCanvasChangesThePickedColumnWithBothFlagsAndShowsTheEditorAgain()
        {
            StickEntity c = Stacked("C20", "C25", "C20");
            // Sorted by diameter, this gives C20, C20, C25. The second C20's IsGao is flipped, so
            // only the first matches a on both diameter and IsGao.
            VertSteel[] bars = c.UpStickEnts()[0].Shape.mVerts.OrderBy(v => v.JB.ZJ).ToArray();    // C20, C20 (IsGao changed), C25
            bars[1].IsGao = !bars[1].IsGao;
            int[] before = bars.Select(v => v.BotGou).ToArray();
            try
            {
                c.DoubleClickEdit(null);
                Application.DoEvents();
                RightView right = Get<RightView>(Editor, "mRightForm");
                ViewSteelBase a = right.mList.mJins.First(b => b.ZJ == 20 && b.IsGao == bars[0].IsGao);
                a.mVertSteel.BotGou = 200;
                // Match kind 3 with both checkboxes on, so a target must share a's diameter and
                // IsGao.
                Match("匹配下弯钩ToolStripMenuItem_Click", 3, true, true);
                Pick(right, (float)a.GetX(), (float)a.GetY() + a.Length / 2);
                Done(right);
                // The match hides the editor while the main canvas waits for a column to be
                // picked.
                Assert.False(Editor.Visible);
                Until(() => typeof(SnowDraw).GetField("tool", Any).GetValue(sd).GetType().Name != "IdleTool");
                sd.AddSelection(new List<Entity> { c.UpStickEnts()[0] }, false);               // the column above, picked on the main canvas
                // Selects the upper column, then a right click at (5, 5) ends the canvas pick.
                // After that the editor is shown again.
                Call(sd, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                Until(() => Editor.Visible);
                // Only the first C20, the one matching on both flags, takes the 200 hook. The
                // others keep their BotGou.
                Assert.Equal(new[] { 200, before[1], before[2] }, bars.Select(v => v.BotGou));
            }
            finally { CloseEditor(); }
        }

        [Fact]
        public void BottomAndTopBarButtonsHideTheBarsOfTheColumnsBelowAndAbove()
        {
            StickEntity c = Stacked();
            try
            {
                c.DoubleClickEdit(null);
                Application.DoEvents();
                RightView right = Get<RightView>(Editor, "mRightForm");
                // Visibility of the lower column's bars, this column's bars, then the upper
                // column's bars, two of each in order.
                Func<bool[]> shown = () => right.mList.mBotJin.Cast<ViewSteelBase>().Concat(right.mList.mJins).Concat(right.mList.mTopJin).Select(v => v.Visible).ToArray();
                Call(Editor, "toolStripButton21_Click", null, null);                          // 底筋: the lower column's bars hidden
                Done(right);
                // After 底筋, the first two (the lower column's bars) are hidden.
                Assert.Equal(new[] { false, false, true, true, true, true }, shown());
                Call(Editor, "toolStripButton22_Click", null, null);                          // 顶筋: the upper column's too
                Done(right);
                // After 顶筋, the last two (the upper column's bars) are hidden as well.
                Assert.Equal(new[] { false, false, true, true, false, false }, shown());
            }
            finally { CloseEditor(); }
        }

        /// <summary>Opens the editor of c and returns its right view.</summary>
        static RightView Open(StickEntity c)
        {
            c.DoubleClickEdit(null);
            Application.DoEvents();
            return Get<RightView>(Editor, "mRightForm");
        }

        /// <summary>Picks bar at the given share of its length (0 bottom, 1 top), ends the command and waits.</summary>
        static void PickBar(RightView right, ViewSteelBase bar, double at)
        {
            // at is a share of the bar's length: 0.5 picks the middle, 0.95 picks close to the top
            // end.
            Pick(right, (float)bar.GetX(), (float)(bar.GetY() + bar.Length * at));
            // A right click ends the command, and Done then waits for the command thread to
            // finish.
            Pick(right, 0, 0, MouseButtons.Right);
            Done(right);
        }

        [Fact]
        public void JointLengthAndMessage2002ExtendThePickedBarAtItsTopEnd()
        {
            StickEntity c = Stacked();
            try
            {
                RightView right = Open(c);
                ViewSteelBase bar = right.mList.mTopJin[0];
                int len = bar.Length;
                Get<ToolStripMenuItem>(Editor, "长度ToolStripMenuItem").PerformClick();       // 节头 > 长度: 300 more at the picked end
                // Picked near the top, so the 300 is added at the top end.
                PickBar(right, bar, 0.95);
                Assert.Equal(len + 300, bar.Length);
                // Posted message 2002 with wParam 1 restarts the same command. PickBar's Pick
                // pumps messages while it waits, so the posted message is handled before the
                // second pick.
                Grand.API.PostMessage(Editor.Handle, 2002, 1, 0);                             // 2002 with 1: the same command
                PickBar(right, bar, 0.95);
                // Two runs give len + 300 + 300.
                Assert.Equal(len + 600, bar.Length);
            }
            finally { CloseEditor(); }
        }

        [Fact]
        public void AnchorAndUpperSwapThePickedBarBetweenLongAndShortAndUndoSwapsItBack()
        {
            StickEntity c = Stacked();
            try
            {
                RightView right = Open(c);
                ViewSteelBase bar = right.mList.mJins[0];
                bool gao = bar.IsGao;
                foreach (string button in new[] { "toolStripButton14", "上部ToolStripMenuItem" })   // 锚入, then 上部
                {
                    ((ToolStripItem)Editor.GetType().GetField(button, Any).GetValue(Editor)).PerformClick();
                    PickBar(right, bar, 0.5);
                    gao = !gao;
                    Assert.Equal(gao, bar.IsGao);
                    Assert.Equal(bar.Floor().GetZhuangLength(gao, bar.JB), bar.Y);
                }
                // Undo reverts only the second swap, so the bar goes back to the state after the
                // first one.
                Call(Editor, "toolStripButton7_Click", null, null);                          // 撤销: back to the first swap
                Assert.Equal(!gao, bar.IsGao);
                Assert.Equal(bar.Floor().GetZhuangLength(!gao, bar.JB), bar.Y);
            }
            finally { CloseEditor(); }
        }

        [Fact]
        public void MarkSetsThePickedBarsJointThrough2003AndFillTakesItOff()
        {
            StickEntity c = Stacked();
            // mType and mLength are static. They are saved here and restored in finally, so later
            // tests are not affected.
            int type = SetJieTouControl.mType;
            string length = SetJieTouControl.mLength;
            try
            {
                RightView right = Open(c);
                ViewSteelBase bar = right.mList.mJins[0];
                // Built directly rather than through the drop-down; button1_Click then starts the
                // marking command.
                SetJieTouControl mark = new SetJieTouControl(0);                               // as 标注 (toolStripButton5) builds its drop-down
                Get<ComboBox>(mark, "comboBox1").SelectedIndex = 2;                            // 搭接
                // With C20 bars, "35*ZJ" evaluates to 35 × 20 = 700.
                Get<TextBox>(mark, "textBox1").Text = "35*ZJ";
                Call(mark, "button1_Click", null, null);
                PickBar(right, bar, 0.5);
                // Index 2, 搭接, is stored as JieType 3, with the length from the typed expression.
                Assert.Equal(new[] { 3, 700 }, new[] { bar.JieType, bar.JieLength });
                Get<ToolStripButton>(Editor, "toolStripButton2").PerformClick();             // 填充
                PickBar(right, bar, 0.5);
                // Fill sets the joint to type 6 and length 0.
                Assert.Equal(new[] { 6, 0 }, new[] { bar.JieType, bar.JieLength });
                mark.Dispose();
            }
            finally { SetJieTouControl.mType = type; SetJieTouControl.mLength = length; CloseEditor(); }
        }

        [Fact]
        public void ReconnectWithTheTypedDistanceJoinsTheBarsAgain()
        {
            StickEntity c = Stacked();
            try
            {
                RightView right = Open(c);
                ViewSteelMid bar = (ViewSteelMid)right.mList.mJins[0];
                ViewSteelBot below = bar.DnSteel;
                // Cuts the link to the lower bar so there is something for reconnect to restore.
                bar.DnSteel = null;
                // Reconnect distance 100, used by both the all-bars and the picked-bar commands.
                Get<ToolStripComboBox>(Editor, "toolStripComboBox1").Text = "100";             // 类型 typed
                Get<ToolStripButton>(Editor, "toolStripButton13").PerformClick();            // 重连 (all bars)
                // Read from the list again, where the first bar links back to the same lower bar.
                Assert.Same(below, ((ViewSteelMid)right.mList.mJins[0]).DnSteel);
                // The first bar is fetched again before being unlinked for the second check.
                bar = (ViewSteelMid)right.mList.mJins[0];
                bar.DnSteel = null;
                Get<ToolStripButton>(Editor, "toolStripButton6").PerformClick();             // 重连 on a picked bar, with the same distance
                PickBar(right, bar, 0.5);
                Assert.Same(below, bar.DnSteel);
            }
            finally { CloseEditor(); }
        }

        [Fact]
        public void OpeningAnotherFloorShowsTheSameColumnThere()
        {
            StickEntity c = Stacked();
            try
            {
                Open(c);
                StickEntity upper = c.UpStickEnts()[0];
                // Showing the upper column's floor switches the open editor to that floor's copy
                // of the column.
                Call(window.Form, "_DoubleClickFloor", upper.Floor);
                Assert.Same(upper, Get<StickEntity>(Editor, "mEnt"));
            }
            finally { CloseEditor(); }
        }

        [Fact]
        public void CalculateWritesTheTypedLengthsIntoTheBarsAndMarksTheEditorChanged()
        {
            StickEntity c = Stacked();
            try
            {
                RightView right = Open(c);
                // The timer answers the modal length dialog that 计算 shows, so PerformClick can
                // return.
                using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 20 })
                {
                    t.Tick += (s, e) =>
                    {
                        foreach (ZhuangLengthForm f in OpenWindows.All().OfType<ZhuangLengthForm>().Where(m => m.Modal).ToList())
                        {
                            // Space-separated lengths, one per middle bar in list order.
                            Get<TextBox>(f, "textBox1").Text = "1200 1500";
                            Call(f, "button1_Click", null, null);
                        }
                    };
                    t.Start();
                    Get<ToolStripButton>(Editor, "toolStripButton1").PerformClick();         // 计算
                }
                Assert.Equal(new[] { 1200, 1500 }, right.mList.mJins.Select(b => b.Y));
                // The editor is marked edited, so closing it asks whether to save.
                Assert.True(Get<bool>(Editor, "IsEdit"));
            }
            finally { CloseEditor(); }
        }

        [Fact]
        public void CalculateWithTheListedLengthsLeftAsTheyAreKeepsEachBarsLength()
        {
            StickEntity c = Stacked();
            try
            {
                RightView right = Open(c);
                // Lengths are set on the bars before the dialog reads them.
                right.mList.mJins[0].Y = 1200;
                right.mList.mJins[1].Y = 1500;
                // The dialog is built on this column's middle bars.
                using (ZhuangLengthForm f = new ZhuangLengthForm(right.mList.mJins))
                {
                    // Load writes each bar's length into the text box. Accepting parses the same
                    // text back, so each bar keeps its length.
                    Call(f, "ZhuangLengthForm_Load", null, null);                   // "1钢筋：1200 2钢筋：1500 "
                    Call(f, "button1_Click", null, null);
                }
                Assert.Equal(new[] { 1200, 1500 }, right.mList.mJins.Select(b => b.Y));
            }
            finally { CloseEditor(); }
        }
    }
}
