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
    /// <summary>Rebar operations on selected columns (改标高, 改顶标高, 下箍筋, 测量表), on two floors with columns one on the other.</summary>
    public class RebarOperationTests : IClassFixture<MainWindow>
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        readonly MainWindow window;
        readonly SnowDraw sd;
        readonly PillarFloor[] f;

        /// <summary>Floors 1 (0-3000) and 2 (3000-6000), with a detail of one C20 bar in the library; floor 2 is opened.</summary>
        public RebarOperationTests(MainWindow window)
        {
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
        StickEntity Column(PillarFloor floor, double x, double y = 0)
        {
            StickEntity st = new StickEntity { Floor = floor, Point = new Point2d(x, y) };
            st.Shape = new StickShape(st, ShapeWare.ShapeWareSet[0]);
            floor.Ents.Add(st);
            Call(window.Form, "_DoubleClickFloor", f[1]);
            return st;
        }

        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.True(done());
        }

        static object Call(object o, string method, params object[] args) { return o.GetType().GetMethod(method, Any).Invoke(o, args); }

        void Prompt() { Until(() => typeof(SnowDraw).GetField("tool", Any).GetValue(sd).GetType().Name != "IdleTool"); }

        /// <summary>Runs start, types the value at the selection prompt, selects the columns and ends the selection; waits for the command to end.</summary>
        void Run(Action start, string value, params StickEntity[] picked)
        {
            start();
            if (value != null)
            {
                Prompt();
                foreach (char c in value + "\r") Call(sd, "OnKeyPress", new KeyPressEventArgs(c));
            }
            Prompt();
            sd.AddSelection(picked.Cast<Entity>().ToList(), false);
            Call(sd, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
            Thread command = (Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(sd);
            Until(() => command == null || !command.IsAlive);
            Application.DoEvents();
        }

        /// <summary>Runs run with a timer that closes every modal window, and gives the message boxes' texts.</summary>
        static List<string> Answering(Action run)
        {
            List<string> boxes = new List<string>();
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 20 })
            {
                t.Tick += (s, e) =>
                {
                    foreach (Form m in Application.OpenForms.Cast<Form>().Where(m => m.Modal).ToList())
                    {
                        boxes.Add((string)m.GetType().GetField("msgbox_text", Any)?.GetValue(m));
                        m.Close();
                    }
                };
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
            StickEntity low = Column(f[0], 0), up = Column(f[1], 0), locked = Column(f[1], 5000);
            locked.mLock = true;
            Run(() => Confirm(true), "300", up, locked);
            Assert.Equal(new[] { 300, 300, 0 }, new[] { up.mDisFloor, low.DisFloorTop, locked.mDisFloor });
            Run(() => Confirm(true), "1700", up);                        // more than half the (now 3300) column below: skipped
            Assert.Equal(300, up.mDisFloor);
            Run(() => Confirm(true), "0", up);                           // 0 resets
            Assert.Equal(new[] { 0, 0 }, new[] { up.mDisFloor, low.DisFloorTop });
            Run(() => Confirm(false), "200", low);
            Assert.Equal(new[] { 200, 200 }, new[] { low.DisFloorTop, up.mDisFloor });
        }

        [Fact]
        public void LowerStirrupHeightReplacesTheLowHalfAndANegativeValueChangesNothing()
        {
            StickEntity st = Column(f[1], 0);
            st.mGuJinDis = 0x00030064;
            ToolStripMenuItem item = window.Get<ToolStripMenuItem>("修改下箍筋高度或数量ToolStripMenuItem1");
            Run(() => item.PerformClick(), "-5", st);
            Assert.Equal(0x00030064u, st.mGuJinDis);
            Run(() => item.PerformClick(), "150", st);
            Assert.Equal(0x00030096u, st.mGuJinDis);
        }

        [Fact]
        public void MeasurementTableRefusesUnmarkedOrRepeatedMarksAndAMeasuredFileMovesABarBottom()
        {
            StickEntity a = Column(f[1], 0), b = Column(f[1], 5000);
            foreach (string[] marks in new[] { new[] { "KZ1", "" }, new[] { "KZ1", "KZ1" } })
            {
                a.BianHao = marks[0];
                b.BianHao = marks[1];
                MeasureTable.Sticks.AddRange(new[] { a, b });
                List<string> boxes = Answering(() => MeasureTable.WriteTable(f[1], window.Form));
                Assert.Contains(marks[1] == "" ? "没有编号" : "重复", boxes.Single());
                Assert.Empty(MeasureTable.Sticks);
            }
            b.BianHao = "KZ2";
            VertSteel v = b.Shape.mVerts[0];
            int bottom = v.DisBot;
            Func<string, int, string> doc = (mark, n) => "{\"DocName\" : \"2\",\"data\" : [{\"No\" : \"" + mark + "\",\"Name\" : \"KZ1\",\"JinSu\" : ["
                + string.Join(",", Enumerable.Repeat("{\"ZhenJin\" : \"C20\",\"Height\" : 100,\"Length\" : 0}", n)) + "]}]}";
            foreach (string bad in new[] { doc("KZ9", 1), doc("KZ2", 2) })
                Assert.Contains("\n", Answering(() => MeasureTable.Read(f[1], bad)).Single());
            Assert.Equal(bottom, v.DisBot);
            Answering(() => MeasureTable.Read(f[1], doc("KZ2", 1)));
            Assert.Equal(100, v.DisBot);
        }
    }
}
