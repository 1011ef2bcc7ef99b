/*
 * Drives the column rebar commands of the main window the way a user would. Each test places
 * StickEntity columns on a two-floor building and starts a command through a menu item, a toolbar
 * handler or a confirmed level dialog. It types the prompt's value into the SnowDraw canvas,
 * selects columns and ends the selection with a right click. It then waits for the canvas's
 * command thread and checks levels, bars, marks and undo. Modal dialogs and message boxes are
 * answered by a Windows Forms timer, which only ticks while the test pumps messages;
 * MeasureTable.Sticks and the settings fields of the dialog classes are static and shared between
 * tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
    /// <summary>Rebar operations on selected columns (改标高, 改顶标高, 下箍筋, 测量表), on two floors with columns one on the other.</summary>
    public class RebarOperationTests : IClassFixture<MainWindow>
    {
        /// <summary>
        /// Flags for reaching private and public instance members, which the helpers use to call
        /// handlers and read fields the forms keep private.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        readonly MainWindow window;
        readonly SnowDraw sd;
        readonly PillarFloor[] f;

        /// <summary>Floors 1 (0-3000) and 2 (3000-6000), with a detail of one C20 bar in the library; floor 2 is opened.</summary>
        public RebarOperationTests(MainWindow window)
        {
            // xUnit makes a new instance for each test while the MainWindow fixture is shared by
            // the class, so this reset runs before every test; the new FloorGridView replaces the
            // static PillarForm.FloorGridView before the floors are added to it.
            this.window = window;
            sd = window.Get<SnowDraw>("sd");
            ShapeWare.ShapeWareSet = new ShapeWare();
            PlacementTests.Detail("KZ1");
            sd.LoadEntityS(new List<Entity>());
            FloorGridView b = PillarForm.FloorGridView = new FloorGridView();
            f = new[] { new PillarFloor("1") { Building = b }, new PillarFloor("2") { Building = b } };
            b.AddFloor(f[0]);
            b.AddFloor(f[1]);
        }

        /// <summary>A column of the detail on floor at (x, y); floor 2 is then (re)opened.</summary>
        StickEntity Column(PillarFloor floor, double x, double y = 0, params string[] bars)
        {
            StickEntity st = new StickEntity { Floor = floor, Point = new Point2d(x, y) };
            st.Shape = new StickShape(st, ShapeWare.ShapeWareSet[0]);
            // Without bars the column keeps the detail's own bars; with them, each string is
            // converted to JB_ZJ and becomes one vertical bar, 300 apart from (100, 100), e.g. two
            // bars at x 100 and 400.
            if (bars.Length > 0) st.Shape.mVerts = bars.Select((zj, i) => new VertSteel(st, new PillarVert(new Pointf(100 + 300 * i, 100), (JB_ZJ)zj))).ToArray();
            floor.Ents.Add(st);
            // Floor 2 is reopened after every add, so the canvas shows its columns, including one
            // just made, before a command selects them; columns on floor 1 are reached only
            // through the model.
            Call(window.Form, "_DoubleClickFloor", f[1]);
            return st;
        }

        /// <summary>
        /// Pumps messages every 10 ms for up to 3000 rounds (about 30 s) until done holds, so
        /// timers, posted messages and the command thread's UI calls can progress; the last Assert
        /// fails the test on time-out.
        /// </summary>
        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 3000 && !done(); i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.True(done());
        }

        /// <summary>
        /// A name that is not found gives a null MethodInfo and so a NullReferenceException;
        /// exceptions thrown by the target arrive wrapped in TargetInvocationException.
        /// </summary>
        static object Call(object o, string method, params object[] args) { return o.GetType().GetMethod(method, Any).Invoke(o, args); }

        /// <summary>
        /// Returns once the canvas's private tool is no longer an IdleTool, that is once a command
        /// has put up a prompt that takes keys or clicks.
        /// </summary>
        void Prompt() { Until(() => typeof(SnowDraw).GetField("tool", Any).GetValue(sd).GetType().Name != "IdleTool"); }

        /// <summary>Runs start, types the value at the selection prompt, selects the columns and ends the selection; waits for the command to end.</summary>
        void Run(Action start, string value, params StickEntity[] picked)
        {
            start();
            // A null value skips typing, for commands that go straight to selection.
            if (value != null)
            {
                Prompt();
                // Each character goes through the canvas's key handler and \r ends the entry, e.g.
                // "300" is sent as '3', '0', '0', '\r'.
                foreach (char c in value + "\r") Call(sd, "OnKeyPress", new KeyPressEventArgs(c));
            }
            // A second wait, as after a typed value the command moves on to its selection prompt.
            Prompt();
            sd.AddSelection(picked.Cast<Entity>().ToList(), false);
            // A right button press at (5, 5) ends the selection so the command runs on the picked
            // columns.
            Call(sd, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
            // The thread is read only after the right click; the wait accepts a null field as well
            // as a finished thread.
            Thread command = (Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(sd);
            Until(() => command == null || !command.IsAlive);
            // One more pump lets work the thread posted back to the UI finish before the test
            // asserts.
            Application.DoEvents();
        }

        /// <summary>Runs run with a timer that confirms every modal dialog through its method ok, else closes it, and gives the message boxes' texts.</summary>
        static List<string> Answering(Action run, string ok = "button1_Click")
        {
            List<string> boxes = new List<string>();
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 20 })
            {
                t.Tick += (s, e) =>
                {
                    // Only modal forms are handled, taken with ToList before any of them is
                    // closed.
                    foreach (Form m in OpenWindows.All().Where(m => m.Modal).ToList())
                    {
                        MethodInfo confirm = m.GetType().GetMethod(ok, Any);
                        // Dialogs from the PillarForm assembly that have the ok method are
                        // confirmed by calling it as a click handler; any other modal form has its
                        // msgbox_text recorded (null when it has no such field) and is closed.
                        if (confirm != null && m.GetType().Assembly == typeof(PillarForm).Assembly) confirm.Invoke(m, new object[] { null, EventArgs.Empty });
                        else { boxes.Add((string)m.GetType().GetField("msgbox_text", Any)?.GetValue(m)); m.Close(); }
                    }
                };
                // The timer starts before run and ticks only while run pumps messages, e.g. inside
                // Until or a modal loop.
                t.Start();
                run();
            }
            return boxes;
        }

        /// <summary>The drop-down's 确定, which posts 1034 (bottom) or 1035 (top) to the main window.</summary>
        static void Confirm(bool bottom) { Call(new ChangeLevelForm(bottom), "button1_Click", null, EventArgs.Empty); }

        [Fact]
        public void ChangeLevelThrough1034MovesBottomAndLowerTopAnd1035MovesTopAndUpperBottom()
        {
            // The low column stands under up at x 0; locked, at 5000, has nothing below.
            StickEntity low = Column(f[0], 0), up = Column(f[1], 0), locked = Column(f[1], 5000);
            locked.mLock = true;
            // With 1034 and 300, up's bottom rises 300 and low's top follows by the same amount,
            // while the locked column keeps 0.
            Run(() => Confirm(true), "300", up, locked);
            Assert.Equal(new[] { 300, 300, 0 }, new[] { up.mDisFloor, low.DisFloorTop, locked.mDisFloor });
            Run(() => Confirm(true), "1700", up);                        // more than half the (now 3300) column below: skipped
            Assert.Equal(300, up.mDisFloor);
            Run(() => Confirm(true), "0", up);                           // 0 resets
            Assert.Equal(new[] { 0, 0 }, new[] { up.mDisFloor, low.DisFloorTop });
            // Through 1035 on the lower column the link works from the other side: its top rises
            // 200 and the column above starts 200 higher.
            Run(() => Confirm(false), "200", low);
            Assert.Equal(new[] { 200, 200 }, new[] { low.DisFloorTop, up.mDisFloor });
        }

        [Fact]
        public void LowerStirrupHeightReplacesTheLowHalfAndANegativeValueChangesNothing()
        {
            StickEntity st = Column(f[1], 0);
            // The low 16 bits, 0x0064 (100), hold the lower stirrup height; the high half, 0x0003,
            // must survive every change.
            st.mGuJinDis = 0x00030064;
            ToolStripMenuItem item = window.Get<ToolStripMenuItem>("修改下箍筋高度或数量ToolStripMenuItem1");
            // -5 leaves the whole value as it was.
            Run(() => item.PerformClick(), "-5", st);
            Assert.Equal(0x00030064u, st.mGuJinDis);
            // 150 becomes 0x0096 in the low half with the high half kept, giving 0x00030096.
            Run(() => item.PerformClick(), "150", st);
            Assert.Equal(0x00030096u, st.mGuJinDis);
        }

        [Fact]
        public void MeasurementTableRefusesUnmarkedOrRepeatedMarksAndAMeasuredFileMovesABarBottom()
        {
            StickEntity a = Column(f[1], 0), b = Column(f[1], 5000);
            // Two refusals: one column without a mark, then both marked KZ1; the expected text
            // differs by case.
            foreach (string[] marks in new[] { new[] { "KZ1", "" }, new[] { "KZ1", "KZ1" } })
            {
                a.BianHao = marks[0];
                b.BianHao = marks[1];
                // WriteTable works on the static MeasureTable.Sticks, which must be empty again
                // after a refusal.
                MeasureTable.Sticks.AddRange(new[] { a, b });
                List<string> boxes = Answering(() => MeasureTable.WriteTable(f[1], window.Form));
                // Single also requires exactly one box for each refusal.
                Assert.Contains(marks[1] == "" ? "没有编号" : "重复", boxes.Single());
                Assert.Empty(MeasureTable.Sticks);
            }
            // From here on the marks differ, so only b's entry, KZ2, can match a file.
            b.BianHao = "KZ2";
            VertSteel v = b.Shape.mVerts[0];
            int bottom = v.DisBot;
            // doc builds a table for floor 2 with one column entry of the given mark holding n C20
            // bars at height 100.
            Func<string, int, string> doc = (mark, n) => "{\"DocName\" : \"2\",\"data\" : [{\"No\" : \"" + mark + "\",\"Name\" : \"KZ1\",\"JinSu\" : ["
                + string.Join(",", Enumerable.Repeat("{\"ZhenJin\" : \"C20\",\"Height\" : 100,\"Length\" : 0}", n)) + "]}]}";
            // An unknown mark, KZ9, and a count of 2 bars against b's single bar each give one box
            // whose text spans lines, and neither may move the bar.
            foreach (string bad in new[] { doc("KZ9", 1), doc("KZ2", 2) })
                Assert.Contains("\n", Answering(() => MeasureTable.Read(f[1], bad)).Single());
            Assert.Equal(bottom, v.DisBot);
            // The matching table sets the bar's bottom to the file's height, 100.
            Answering(() => MeasureTable.Read(f[1], doc("KZ2", 1)));
            Assert.Equal(100, v.DisBot);
        }

        /// <summary>
        /// Menu items are found by their text followed by ToolStripMenuItem.
        /// </summary>
        ToolStripItem Item(string name) { return window.Get<ToolStripItem>(name + "ToolStripMenuItem"); }

        [Fact]
        public void AMeasurementTableExportedFromTheFloorImportsAndMovesTheBarBottomsItHolds()
        {
            StickEntity st = Column(f[1], 0);
            st.BianHao = "KZ1";
            VertSteel v = st.Shape.mVerts[0];
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "measure_table")).FullName, file = Path.Combine(dir, "measure_table.txt");
            // Deleted first, so the File.Exists wait below can only be met by this export's file.
            File.Delete(file);
            // Both dialogs open in the program's folder, whose 006 folder Config.png starts a thumbnail thread once the listing
            // is in (acting before it ends can deadlock), so each takes the file a while after its listing; message boxes close.
            int ticks = 0;
            using (OpenWindows.Answering(m =>
            {
                ListView files = m.Controls.OfType<ListView>().SingleOrDefault();
                ComboBox name = m.Controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                // Windows without a ListView, such as message boxes, are closed; while the listing
                // is filling, ticks restart at 0, and only after more than 10 quiet ticks is the
                // path typed and the accept button pressed.
                if (files == null) m.Close();
                else if (OutputTests.Listing(files)) ticks = 0;
                else if (name.Text != file && ++ticks > 10)
                {
                    // Back to 0 so the next dialog, the import's, waits its own 10 ticks.
                    ticks = 0;
                    name.Text = file;
                    // Posted with BeginInvoke so the click runs after this handler returns, not
                    // inside the tick.
                    m.BeginInvoke(new Action(((Button)m.AcceptButton).PerformClick));
                }
            }))
            {
                // The export takes the column by selection, with no typed value.
                Run(() => Item("导出测量表").PerformClick(), null, st);
                Until(() => File.Exists(file));
                // The bar's current bottom, written as "Height" : n, becomes 777 so the import has
                // a visible change to make.
                File.WriteAllText(file, File.ReadAllText(file).Replace("\"Height\" : " + v.DisBot + ",", "\"Height\" : 777,"));
                // The import runs inside the using, so its open dialog is answered the same way.
                Item("导入测量表").PerformClick();
            }
            // The open dialog records the folder it started in (RestoreDirectory), the program's: later dialogs open in ours.
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, new object[] { "FileDialog", "LastFolder", dir });
            Assert.Equal(777, v.DisBot);
            File.Delete(file);
            MeasureTable.Sticks.Clear();                                    // (a finished export keeps its columns until the next one)
        }

        /// <summary>
        /// Clicks the undo handler, then waits for the command thread; the field must hold a thread
        /// after the click, as IsAlive is read without a null check.
        /// </summary>
        void Undo() { Call(window.Form, "toolStripButton15_Click", null, EventArgs.Empty); Until(() => !((Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(sd)).IsAlive); }

        [Fact]
        public void HorizontalNumberingRunsLeftToRightPastALockedColumnOneUndoRestoresAndUnlockedColumnsTakeMarks()
        {
            // Made right to left, so neither making nor picking order matches plan order.
            StickEntity right = Column(f[1], 5000), left = Column(f[1], 0), mid = Column(f[1], 2500);
            mid.BianHao = "L";
            // mid is locked through the 锁定 command, with its mark L already set.
            Run(() => Item("锁定").PerformClick(), null, mid);
            // _BianHao holds the mark numbering starts from; it is set again before the second
            // numbering.
            window.Form.GetType().GetField("_BianHao", Any).SetValue(window.Form, "KZ1");
            // Picked right, mid, left; marks follow x, the locked mid keeping L and taking no
            // number, and no message box may open.
            Assert.Empty(Answering(() => Run(() => Item("自动编号水平").PerformClick(), null, right, mid, left)));
            Assert.Equal(new[] { "KZ1", "L", "KZ2" }, new[] { left.BianHao, mid.BianHao, right.BianHao });
            Undo();
            // One undo clears both new marks.
            Assert.Equal(new[] { "", "L", "" }, new[] { left.BianHao, mid.BianHao, right.BianHao });
            Run(() => Item("解锁").PerformClick(), null, mid);
            Assert.False(mid.mLock);
            window.Form.GetType().GetField("_BianHao", Any).SetValue(window.Form, "KZ1");
            Run(() => Item("自动编号").PerformClick(), null, left, mid);          // 自动编号 keeps no plan order
            // Sorted, since only the set of marks is fixed.
            Assert.Equal(new[] { "KZ1", "KZ2" }, new[] { left.BianHao, mid.BianHao }.OrderBy(m => m));
            Item("说明").PerformClick();
            // Disposing the help window after the check keeps it from staying open for later
            // tests.
            using (Form help = OpenWindows.All().OfType<ExplainForm>().Single()) Assert.True(help.Visible);
        }

        [Fact]
        public void FengDingGivesTheDialogsValuesToUnlockedColumnsInOneUndoStep()
        {
            // low, on floor 1, stands under up at x 5000; top and locked have nothing below.
            StickEntity top = Column(f[1], 0), low = Column(f[0], 5000), up = Column(f[1], 5000), locked = Column(f[1], 10000);
            locked.mLock = true;
            VertSteel[] v = new[] { top, low, locked }.Select(st => st.Shape.mVerts[0]).ToArray();
            v[1].SetWanGouLen(0, true);                                 // without a hook the bar links on to the one above
            int[] before = v.Select(b => b.DisTop).ToArray();
            // Static settings read by 封顶: hook text 200 and cover 40.
            SetBaoHuCeng.mZhiFengNoLink = true; SetBaoHuCeng.mNeiBuZhiMao = SetBaoHuCeng.mFeiJiaoZhiMao = false;
            SetBaoHuCeng.mWanGou = "200"; SetBaoHuCeng.mBaoHu = 40;
            Answering(() => Run(() => Item("封顶").PerformClick(), null, top, low, locked));
            // top's bar ends 40 under the column top, the cover; low's bar, linked on to up's, and
            // the locked one keep their tops.
            Assert.Equal(new[] { -40, before[1], before[2] }, v.Select(b => b.DisTop));
            Assert.Equal(200, v[0].GetWanGouLen(f[1], true));
            Undo();
            // One undo restores every bar top.
            Assert.Equal(before, v.Select(b => b.DisTop));
        }

        [Fact]
        public void ChongSuanJoinsBarsBelowChaJinDaoDingSkipsABarOverAThickerOneAndChangeChaLenSetsOnlyStartersWithoutALowerBar()
        {
            // up stands over a C20 column, upOnThick over a C25 one, alone over nothing.
            StickEntity up = Column(f[1], 0), upOnThick = Column(f[1], 5000), alone = Column(f[1], 10000);
            Column(f[0], 0); Column(f[0], 5000, 0, "C25");
            VertSteel a = up.Shape.mVerts[0], b = upOnThick.Shape.mVerts[0], c = alone.Shape.mVerts[0];
            a.SetChaLen(f[1], 800);                                     // a starter, until 重算 joins it to the bar below
            Run(() => Item("重算").PerformClick(), null, up, upOnThick);
            // After 重算, a is joined to the bar below, so its starter length reads 0.
            Assert.Equal(0, a.GetChaJin(f[1]));
            int kept = b.mJieTou.mType;
            Run(() => Item("插筋一次到顶").PerformClick(), null, up, upOnThick);
            // a's joint type becomes 6 while b's, over a thicker bar, stays as it was.
            Assert.Equal(new[] { 6, kept }, new[] { (int)a.mJieTou.mType, (int)b.mJieTou.mType });
            int[] cha = new[] { a.GetChaJin(f[1]), c.GetChaJin(f[1]) };
            // Static settings of the length dialog: a formula text with both flags off.
            ChangeChaJinLen.mChaRuLength = "MaoGuLength+100";
            ChangeChaJinLen.fWanGouChangDu = ChangeChaJinLen.fFeiJiaoZhiMao = false;
            // This dialog is confirmed through ok_Click.
            Answering(() => Run(() => Item("改插入长度").PerformClick(), null, up, alone), "ok_Click");
            // a, joined below, keeps its length; c gets DisBot + the floor's MaoGuLength for its
            // grade + 100, as the formula reads.
            Assert.Equal(new[] { cha[0], c.DisBot + f[1].GetMaoGuLength(c.JB) + 100 }, new[] { a.GetChaJin(f[1]), c.GetChaJin(f[1]) });
        }

        [Fact]
        public void ZhuJinGenShuMarksThinnerThickerAndMixedLowerBarsDealDiaChangeTakesTheLowerDiameterAndClearBiaoJiClears()
        {
            // up[2] has two C20 bars over a C16 and a C25 bar.
            StickEntity[] up = { Column(f[1], 0), Column(f[1], 5000), Column(f[1], 10000, 0, "C20", "C20") };
            Column(f[0], 0, 0, "C16"); Column(f[0], 5000, 0, "C25"); Column(f[0], 10000, 0, "C16", "C25");
            Run(() => Item("重算").PerformClick(), null, up);
            Run(() => Item("查询柱筋根数直径变化").PerformClick(), null, up);
            // -1, 1 and -2 for thinner, thicker and mixed bars below.
            Assert.Equal(new[] { -1, 1, -2 }, up.Select(st => st.fDiameterChange));
            Answering(() => Run(() => Item("变径处理").PerformClick(), null, up[1]), "ok_Click");
            // Applied to the column over C25, the change gives the bar a JB2 diameter of 25.
            Assert.Equal(25, (int)up[1].Shape.mVerts[0].JB2.ZJ);
            Run(() => Item("清除标记").PerformClick(), null, up);
            Assert.All(up, st => Assert.Equal(0, st.fDiameterChange));
        }

        [Fact]
        public void ChongLianJoinsAStarterToTheBarBelowAndALockedOneStaysAStarter()
        {
            StickEntity up = Column(f[1], 0), locked = Column(f[1], 5000);
            Column(f[0], 0); Column(f[0], 5000);
            locked.mLock = true;
            // Both bars get an 800 starter before 重连 runs with 500 typed.
            foreach (StickEntity st in new[] { up, locked }) st.Shape.mVerts[0].SetChaLen(f[1], 800);
            Run(() => Item("重连").PerformClick(), "500", up, locked);
            // up's starter is gone (0) while the locked column's stays 800.
            Assert.Equal(new[] { 0, 800 }, new[] { up, locked }.Select(st => st.Shape.mVerts[0].GetChaJin(f[1])));
        }

        [Fact]
        public void BeamHeightWaterstopAndFoundationTopChangeUnlockedColumnsAndUndoRestoresTheBeam()
        {
            StickEntity st = Column(f[1], 0), onLow = Column(f[1], 5000), locked = Column(f[1], 10000);
            Column(f[0], 5000);
            locked.mLock = true;
            Run(() => Item("改梁高").PerformClick(), "700", st, locked);
            // locked keeps the 500 every column starts with.
            Assert.Equal(new[] { 700, 500 }, new[] { st.BeamHeight, locked.BeamHeight });
            Undo();
            Assert.Equal(500, st.BeamHeight);
            Run(() => Item("止水板高度").PerformClick(), "300", st);
            // The waterstop height lands in the high 16 bits of mGuJinDis.
            Assert.Equal(300u, st.mGuJinDis >> 16);
            st.Shape.mVerts[0].DisBot = 120;
            onLow.Shape.mVerts[0].DisBot = 120;
            Run(() => Item("修改基顶标高").PerformClick(), "50", st, onLow);   // only a column with none below moves
            // st's bottom rises 50 and its bar bottom goes from 120 to 70, keeping the bar's level
            // at 50 + 70 = 120; onLow, with a column below, keeps 0 and 120.
            Assert.Equal(new[] { 50, 70, 0, 120 }, new[] { st.mDisFloor, st.Shape.mVerts[0].DisBot, onLow.mDisFloor, onLow.Shape.mVerts[0].DisBot });
        }

        [Fact]
        public void StubHeightThrough1036AndStarterLowerLengthMoveAStartersBottomTheLatterInOneUndoStep()
        {
            StickEntity st = Column(f[1], 0);
            VertSteel v = st.Shape.mVerts[0];
            PillarForm.FloorGridView.mDuanZhuang = 600;
            // The wait keeps run open until ModifyZhuangForm.Sticks is empty, so the timer can
            // confirm the dialog first.
            Answering(() => { Run(() => Item("修改桩高").PerformClick(), null, st); Until(() => ModifyZhuangForm.Sticks.Count == 0); }, "ok_Click");
            // The bar bottom takes the floor grid's mDuanZhuang of 600.
            Assert.Equal(600, v.DisBot);
            v.SetWanGouLen(0, false);                                   // no bottom hook: the typed length is the starter's
            // rest is the span from bar bottom to starter end, which the change keeps: a starter
            // of 2500 puts the bottom at 2500 - rest.
            int rest = v.GetChaJin(f[1]) - v.DisBot;
            // A beam change first, so two undo steps are on the stack.
            Run(() => Item("改梁高").PerformClick(), "700", st);
            // The second column is made while the arguments are evaluated, before the command
            // starts; "2500,2600" is typed as one value.
            Run(() => Item("修改插筋下断长度").PerformClick(), "2500,2600", st, Column(f[1], 5000));
            Assert.Equal(new[] { 2500, 2500 - rest }, new[] { v.GetChaJin(f[1]), v.DisBot });
            Undo();
            Undo();                                                     // the two columns' change is one step: this takes the beam back
            Assert.Equal(500, st.BeamHeight);
        }

        [Fact]
        public void FeiJiaoZhiMaoGivesANonCornerStarterOnTheLowestFloorTheBaseStarterLengthWithoutHook()
        {
            StickEntity st = Column(f[0], 0);
            VertSteel v = st.Shape.mVerts[0];
            // On floor 1, the lowest, the starter becomes DisBot + the floor's GetJiChaJin for the
            // grade, and the bottom hook 0.
            Run(() => window.Get<ToolStripItem>("插筋非角直锚ToolStripMenuItem1").PerformClick(), null, st);
            Assert.Equal(new[] { v.DisBot + f[0].GetJiChaJin(v.JB), 0 }, new[] { v.GetChaJin(f[0]), v.GetWanGouLen(f[0], false) });
        }

        [Fact]
        public void AStarterLapSetBelowZeroStaysTheFixedValue()
        {
            VertSteel v = Column(f[1], 0).Shape.mVerts[0];
            v.SetChaLen(f[1], -100);                                    // lowered past the bar's bottom
            Assert.Equal(-100, v.GetChaJin(f[1]));
        }

        [Fact]
        public void LongestOutlineEdgeOfARoundedColumnIsItsArcLength()
        {
            StickEntity st = new StickEntity { Floor = f[1] };              // not on the floor: its outline is not drawn
            st.Shape = new StickShape(st, ShapeWare.ShapeWareSet[0]);
            // A half circle of diameter 1000 (bulge 1) between two straight edges.
            st.Shape.mLines = new[] { new SideLine2 { Points = new[] { new VertexF(0, 0, 0), new VertexF(100, 0, 1), new VertexF(100, 1000, 0) } } };
            // The arc is π · 500 ≈ 1570.8, longer than the 100 edge and the closing edge of about
            // 1005; the expected 1570 is its whole part.
            Assert.Equal(1570, st.GetLongLength());
        }
    }
}
