/*
 * Drives the 筏板计算 page against a live drawing window to test raft plate lines, pits, and the
 * solids and bar groups built from them. RaftPage hosts the page beside a JCForm, fixes the view
 * scale, and points SnowAttribute.Command at that canvas so that tools started from the page draw
 * into it; Dispose puts the old handler back. A test presses a page button, gives points through
 * Click or Window, which wait for a running tool before each click, and calls Done before checking
 * entities. The last tests call PuddleSolid, LineGroup and Solid3d directly, with no window.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EvroZo;
using Grand;
using Snow;
using Xunit;

namespace EvroZoTests
{
    /// <summary>
    /// The page 筏板计算 beside a drawing window, as a new user sees them (the host stops at its licence
    /// check): the host answers a tool's key with the drawing's canvas, 1 px = 50 units.
    /// </summary>
    sealed class RaftPage : IDisposable
    {
        public readonly Form Host = new Form { Size = new Size(900, 500) };
        public readonly FaBanControl Page;
        public readonly SnowDraw D;
        /// <summary>
        /// The handler is saved at construction so Dispose can restore the one other tests see.
        /// </summary>
        readonly CommandHandler old = SnowAttribute.Command;

        public RaftPage()
        {
            // ConfigKeeper holds one static instance. A new one is created on a temp file only
            // when none exists, so every test in a run shares whichever keeper came first.
            if (typeof(ConfigKeeper).GetField("m_Keeper", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) == null)
                ConfigKeeper.Create(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evrozo_test_config.xml"));
            Page = new FaBanControl { Dock = DockStyle.Left };
            // Orthogonal and AllowFindPoint are off, and the asserts expect clicked points to
            // arrive at exactly the given coordinates.
            var jc = new JCForm(new EvroZo.Drawing(new EProject(false)) { Orthogonal = false, AllowFindPoint = false }) { TopLevel = false, Dock = DockStyle.Fill, Visible = true };
            Host.Controls.Add(jc);
            Host.Controls.Add(Page);
            Host.Show();
            Application.DoEvents();
            D = jc.GetSnowDraw;
            // The negative Y factor flips the axis, so a larger drawing Y is drawn higher on
            // screen.
            D.SetShowMatrax(Matrax3d.CreateTranslated(new Vector3d(0, 400, 0)) * Matrax3d.CreateScaled(0.02, -0.02, 1));
            SnowAttribute.Command = (k, v) => D;
        }

        /// <summary>
        /// Reads a private SnowDraw field by name; the tests use it for the running tool and for
        /// the command thread.
        /// </summary>
        object F(string n) { return typeof(SnowDraw).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(D); }

        void Raise(string m, MouseButtons b, Point p)
        {
            // Calls the protected mouse handler directly, as if Windows had sent the event, with
            // one click and no wheel delta.
            typeof(Control).GetMethod(m, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(D, new object[] { new MouseEventArgs(b, 1, p.X, p.Y, 0) });
        }

        public static void Until(Func<bool> f)
        {
            // Polls up to 3000 times at 10 ms, about 30 s, and pumps the UI queue between tries.
            // The final assert fails the test if the condition never came true.
            for (int i = 0; i < 3000 && !f(); i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.True(f());
        }

        /// <summary>Waits for the running command's prompt, then clicks drawing point (x, y).</summary>
        public void Click(double x, double y, MouseButtons b = MouseButtons.Left)
        {
            // The click is sent only once the command thread has put a tool other than IdleTool in
            // place.
            Until(() => !(F("tool") is IdleTool));
            Point p = D.FormPoint(new Point3d(x, y, 0));
            // A move comes before the press, so the tool sees the pointer at p before the button
            // goes down, as with a real mouse.
            Raise("OnMouseMove", MouseButtons.None, p);
            Raise("OnMouseDown", b, p);
        }

        /// <summary>Two corners of a window, then the right click that ends the selection.</summary>
        public void Window(double x1, double y1, double x2, double y2)
        {
            Click(x1, y1);
            Click(x2, y2);
            Click(x2, y2, MouseButtons.Right);
        }

        /// <summary>A control of the page, by its designer name.</summary>
        public T C<T>(string name) { return (T)typeof(FaBanControl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Page); }

        /// <summary>Waits until the running command has ended.</summary>
        public void Done() { Until(() => !((Thread)F("commandThread")).IsAlive); }

        public void Dispose()
        {
            // The handler is restored before disposing, so a later test is not answered with this
            // disposed canvas.
            SnowAttribute.Command = old;
            Host.Dispose();
        }
    }

    public class FaBanTests
    {
        /// <summary>
        /// Rounding to whole units keeps the comparisons free of floating-point error.
        /// </summary>
        static double[] R(Point3d p) { return new[] { Math.Round(p.X), Math.Round(p.Y), Math.Round(p.Z) }; }

        static double Len(FaBanLine l) { return Math.Round((l.EndPoint() - l.StartPoint()).Length()); }

        static FaBanLine Line(double x1, double y1, double x2, double y2, string jb = "C12")
        {
            return new FaBanLine(new Point2d(x1, y1), new Point2d(x2, y2), "L", jb, null, null);
        }

        static PuddleLine PL(double len, int n, string jb = "C12")
        {
            return new PuddleLine(new PuddleLineData(new Point3d(0, n * 200, 0), new Point3d(len, n * 200, 0), jb, n, 0, true, "X方向"));
        }

        [Fact]
        public void SinglePad_LaysCountLinesOfLapSpecWithEnds()
        {
            using (var p = new RaftPage())
            {
                p.C<TextBox>("lapTextBox").Text = "C12@200";
                p.C<TextBox>("countTextBox").Text = "3";
                var end = p.C<EndControl>("straightEndControl");
                // End type index 1 with length 100 leaves a SteelEnd_1 at both ends of every line.
                end.SelectedIndex = 1;
                end.Lenght = "100";
                // The button only starts the command; the two clicks below give the start and end
                // points.
                p.Page.button1_Click(null, EventArgs.Empty);
                p.Click(2000, 2000);
                p.Click(8000, 2000);
                p.Done();
                var ls = p.D.OfType<FaBanLine>().OrderBy(l => l.StartPoint().Y).ToArray();
                Assert.Equal(new[] { 2000.0, 2200, 2400 }, ls.Select(l => Math.Round(l.StartPoint().Y)));
                // Every length equals the click span, 8000 − 2000 = 6000, so the end length does
                // not change the line itself.
                Assert.All(ls, l => Assert.Equal(6000.0, Len(l)));
                Assert.All(ls, l => Assert.Equal("C12", l.JB.ToString()));
                Assert.All(ls, l => Assert.True(l.LEnd is SteelEnd_1 && l.REnd is SteelEnd_1));
            }
        }

        [Fact]
        public void EndTypes_ValidatedLengthsGiveTheirEnds()
        {
            using (var p = new RaftPage())
            {
                var end = p.C<EndControl>("straightEndControl");
                // Runs the private validating handler of the left plate box, as leaving that box
                // would.
                Action validate = () => typeof(EndControl).GetMethod("PlateLeft_Validating", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(end, new object[] { typeof(EndControl).GetField("tbPlateLeft", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(end), EventArgs.Empty });
                // EOP_D and EOP_45DD take two lengths, as GetEnd reads them.
                end.SelectedIndex = 7;
                end.Lenght = "80|120";
                validate();
                // 80|120 already holds two lengths, so validation keeps it as it is.
                Assert.Equal("80|120", end.Lenght);
                Assert.True(end.GetEnd() is SteelEnd_2);
                // After switching to index 10, validating replaces 80|120 with 50|300.
                end.SelectedIndex = 10;
                validate();
                Assert.Equal("50|300", end.Lenght);
                Assert.True(end.GetEnd() is SteelEnd_2);
                // Plate_D with its length box emptied gives no end.
                end.SelectedIndex = 1;
                end.Lenght = "";
                Assert.Null(end.GetEnd());
            }
        }

        [Fact]
        public void SlantButtons_TurnPickedLineAboutRightLeftMiddle()
        {
            using (var p = new RaftPage())
            {
                p.D.AddEntity(Line(2000, 2000, 6000, 2000));
                p.C<TextBox>("angleTextBox").Text = "30";
                Func<FaBanLine, Point3d> mid = l => l.StartPoint() + (l.EndPoint() - l.StartPoint()) * 0.5;
                // turn presses a button, clicks the line at its current middle to pick it, waits
                // for the command to end, then checks the angle and where the pivot point now
                // lies.
                Action<EventHandler, Func<FaBanLine, Point3d>, double, double[]> turn = (b, pivot, deg, at) =>
                {
                    Point3d m = mid(p.D.OfType<FaBanLine>().Single());
                    b(null, EventArgs.Empty);
                    p.Click(m.X, m.Y);
                    p.Done();
                    var l = p.D.OfType<FaBanLine>().Single();
                    // The angle runs from start to end in whole degrees, and the turns add up, so
                    // the checks read 30, 60 and 90.
                    Assert.Equal(deg, Math.Round((l.EndPoint() - l.StartPoint()).To2d().Angle() * 180 / Math.PI));
                    Assert.Equal(at, R(pivot(l)));
                };
                // 右 turns about the right end, 左 about the left end, 中 about the middle, 30° each.
                turn(p.Page.button4_Click, l => l.EndPoint(), 30, new double[] { 6000, 2000, 0 });
                // After the first turn the start sits 4000 back from (6000, 2000) at 30°, at 6000
                // − 3464 = 2536 and 2000 − 2000 = 0. Turning about the start keeps it there.
                turn(p.Page.button3_Click, l => l.StartPoint(), 60, new double[] { 2536, 0, 0 });
                // The middle of the 60° line from (2536, 0) is (2536 + 1000, 0 + 1732) = (3536,
                // 1732). A turn about the middle leaves that point fixed.
                turn(p.Page.button2_Click, mid, 90, new double[] { 3536, 1732, 0 });
            }
        }

        [Fact]
        public void MarkPoint_CutsPlateLineAtClick()
        {
            using (var p = new RaftPage())
            {
                p.D.AddEntity(Line(2000, 2000, 6000, 2000));
                p.Page.button5_Click(null, EventArgs.Empty);
                p.Click(3000, 2000);
                p.Done();
                // Cutting the 4000-long line at X 3000 leaves 1000 on the left and 3000 on the
                // right.
                Assert.Equal(new[] { 1000.0, 3000 }, p.D.OfType<FaBanLine>().Select(Len).OrderBy(x => x));
            }
        }

        [Fact]
        public void GenerateBars_GroupsBySpecWithStockLengthAndJoints()
        {
            using (var p = new RaftPage())
            {
                for (int i = 0; i < 3; i++) p.D.AddEntity(Line(2000, 2000 + i * 200, 12000, 2000 + i * 200));
                p.D.AddEntity(Line(2000, 3000, 12000, 3000, "C14"));
                p.C<TextBox>("lengthTextBox").Text = "6000";
                // The assert below expects JointType.Taotong from joint type index 1.
                p.C<ComboBox>("jointTypeComboBox").SelectedIndex = 1;
                p.Page.button7_Click(null, EventArgs.Empty);
                p.Window(1000, 1000, 13000, 4000);
                p.Done();
                var bars = p.D.OfType<SteelLine>().OrderBy(b => b.SL).ToArray();
                // Lines are grouped by spec: the three C12 lines make one bar of count 3, and the
                // C14 line makes one bar of count 1.
                Assert.Equal(new[] { 1, 3 }, bars.Select(b => b.SL));
                // Each bar takes the 6000 typed as its stock length. The 10000 runs are longer
                // than that, so each bar has a joint to check.
                Assert.All(bars, b => Assert.Equal(6000, b.YuanCai));
                Assert.All(bars, b => Assert.Equal(JointType.Taotong, b.GetJeTou(0).JointType));
            }
        }

        [Fact]
        public void CountBox_ClampsTo100()
        {
            using (var p = new RaftPage())
            {
                var box = p.C<TextBox>("countTextBox");
                box.Text = "150";
                // Calls the private validating handler with a new CancelEventArgs, as leaving the
                // box would. A count over 100 is rewritten to 100.
                typeof(FaBanControl).GetMethod("CountTextBox_Validating", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(p.Page, new object[] { box, new System.ComponentModel.CancelEventArgs() });
                Assert.Equal("100", box.Text);
            }
        }

        [Fact]
        public void Pit_DrawnOnPickedRectangle_LoopsFollowSizesAndEdits()
        {
            using (var p = new RaftPage())
            {
                // button6 starts a pit, and the two clicks are opposite corners of its rectangle.
                p.Page.button6_Click(null, EventArgs.Empty);
                p.Click(2000, 2000);
                p.Click(5000, 4000);
                p.Done();
                Puddle pit = p.D.OfType<Puddle>().Single();
                var grips = new System.Collections.Generic.List<Grip>();
                pit.GetGripPoints(grips);
                // The grips run round the rectangle from the first corner: (2000, 2000), (5000,
                // 2000), (5000, 4000), (2000, 4000).
                Assert.Equal(new[] { 2000.0, 5000, 5000, 2000 }, grips.Select(g => Math.Round(g.Point.X)));
                Assert.Equal(new[] { 2000.0, 2000, 4000, 4000 }, grips.Select(g => Math.Round(g.Point.Y)));
                // The page's DC and DT boxes reach the pit behind a hidden prefix, so 水池宽度1 and
                // 底部长度 are read as 0; the other sizes keep the pit's defaults.
                Func<int, double[]> pt = i => R(pit.ToSolid().Solid.Points[i].Point);
                Assert.Equal(new double[] { 2000, 1500, -1000 }, pt(0));
                Assert.Equal(new double[] { 5500, 4500, -1000 }, pt(2));
                Assert.Equal(new double[] { 1000, 500, 0 }, pt(4));
                Assert.Equal(new double[] { 5500, 5500, 0 }, pt(6));
                // Input 700 at index 1 moves the low-X side of bottom and top by the same 700,
                // 2000 to 1300 and 1000 to 300, while their Y stays.
                Assert.True(pit.ReceiveInput("700", 1));
                Assert.Equal(new double[] { 1300, 1500, -1000 }, pt(0));
                Assert.Equal(new double[] { 300, 500, 0 }, pt(4));
                Assert.False(pit.ReceiveInput("40", 8));
            }
        }

        [Fact]
        public void MergeButton_JoinsOverlappingPitsIntoOneSolid()
        {
            using (var p = new RaftPage())
            {
                // Two 3000 × 2000 pits, at X 3000 and 5000, whose rectangles overlap from X 5000
                // to 6000.
                foreach (var x in new[] { 3000, 5000 })
                {
                    p.Page.button6_Click(null, EventArgs.Empty);
                    p.Click(x, 2000);
                    p.Click(x + 3000, 4000);
                    p.Done();
                }
                p.Page.button8_Click(null, EventArgs.Empty);
                p.Window(200, 200, 15000, 7000);
                p.Done();
                // After the merge the drawing holds a single entity, the merged solid.
                Assert.Single(p.D);
                // The bound takes the lowest X, Y and Z over both pits, all from the pit at 3000:
                // 3000 − 1000, 2000 − 1500, and the depth −1000.
                Assert.Equal(new double[] { 2000, 500, -1000 }, R(((PuddleSolid)p.D.Single()).Bound.LBPoint));
                // These solids span about −1000 to 3500 and 8000 to 12500 in X, so they do not
                // touch and Merge returns false.
                Assert.False(new Puddle(new Point2d(0, 0), 3000, 2000).ToSolid().Merge(new Puddle(new Point2d(9000, 0), 3000, 2000).ToSolid()));
            }
        }

        [Fact]
        public void EraseButton_CutsSolidUnderWindowOnly()
        {
            using (var p = new RaftPage())
            {
                // Two solids 10000 apart in X; the window from X 3000 to 4000 crosses only the
                // first.
                PuddleSolid a = new Puddle(new Point2d(2000, 2000), 3000, 2000).ToSolid(), b = new Puddle(new Point2d(12000, 2000), 3000, 2000).ToSolid();
                Solid3d sa = a.Solid, sb = b.Solid;
                p.D.AddEntityS(new Entity[] { a, b });
                p.Page.button10_Click(null, EventArgs.Empty);
                p.Click(3000, 500);
                p.Click(4000, 6000);
                p.Done();
                // Same and NotSame test identity: a cut gives the first pit a new, non-null
                // Solid3d, and the second keeps its very instance.
                Assert.NotSame(sa, a.Solid);
                Assert.NotNull(a.Solid);
                Assert.Same(sb, b.Solid);
            }
        }

        [Fact]
        public void Union_KeepsTheTopOfASolidStackedOverAnother()
        {
            // B (2000 x 2000, z 500..1500) overlaps A (z 0..1000) in x 1000..2000: B's whole top stays on the union.
            Solid3d u = Solid3d.Union(Solid3d.CreateCube(new Point3d(0, 0, 0), 2000, 2000, 1000), Solid3d.CreateCube(new Point3d(1000, 0, 500), 2000, 2000, 1000));
            // Upward faces at Z 1500 are summed as triangles, each counted as half the length of
            // the % product of two of its edges.
            double top = u.Faces.Where(f => f.Normal.Z > 0.999 && Math.Abs(f.P1.Point.Z - 1500) < 1)
                .Sum(f => ((f.P2.Point - f.P1.Point) % (f.P3.Point - f.P1.Point)).Length() / 2);
            // 2000 × 2000 = 4,000,000, which is B's whole top.
            Assert.Equal(4000000, Math.Round(top));
        }

        [Fact]
        public void BoxSolid_LaysBarsPerPlaneAtSpecSpacing()
        {
            // 3000 x 2000 x 1000 at cover 50 and B16@200: top and bottom 10 bars across X and 15
            // across Y (10 in from the edges), each side 4 lines over the 900 between the covers
            // (a rest from 0.7 spacing up adds one).
            var s = new PuddleSolid(Solid3d.CreateCube(new Point3d(0, 0, -1000), 3000, 2000, 1000));
            // A new solid starts with spec B16@200.
            Assert.Equal("B16@200", s.XJJ);
            var bars = s.BuZhiJin();
            Assert.Equal(new[] { 4, 4, 4, 4, 10, 10, 15, 15 }, bars.Select(b => b.SL).OrderBy(x => x));
            Assert.Equal(6, s.Groups.Count);
        }

        [Fact]
        public void LineGroup_JoinsSteadyLinesAndSplitsAtBrokenTrend()
        {
            var bars = new System.Collections.Generic.List<SteelLine>();
            // Each finished group is handed to bars.Add as one SteelLine.
            var g = new LineGroup(bars.Add);
            Assert.True(g.Add(PL(1000, 0)) && g.Add(PL(1000, 1)) && g.Add(PL(1000, 2)));
            // A line of another spec does not join. Add returns false, and the group so far stays
            // open until NewSteel.
            Assert.False(g.Add(PL(1000, 3, "C14")));
            // NewSteel closes the open group into one bar whose count is the number of its lines.
            g.NewSteel();
            Assert.Equal(3, bars.Single().SL);
            bars.Clear();
            g = new LineGroup(bars.Add);
            // Steps of 100 then 5: the third line is within 10 of the second, so the group splits there.
            Assert.True(g.Add(PL(1000, 0)) && g.Add(PL(1100, 1)) && g.Add(PL(1105, 2)));
            Assert.False(g.Add(PL(2000, 3)));
            g.NewSteel();
            // The first line stands alone and the two close lines stay together, giving counts 1
            // and 2. The refused 2000 line is in neither.
            Assert.Equal(new[] { 1, 2 }, bars.Select(b => b.SL));
        }

        [Fact]
        public void Solid_WithGroups_RoundTripsThroughSnowFile()
        {
            var s = new PuddleSolid(Solid3d.CreateCube(new Point3d(0, 0, -1000), 3000, 2000, 1000)) { MaoLong = "35d" };
            // Bars are laid before saving, so the groups are written and read as well.
            s.BuZhiJin();
            var f = new SnowFile();
            s.WriteFiele(f);
            f.Position = 0;
            var t = new PuddleSolid();
            t.ReadFiele(f);
            Assert.Equal("35d", t.MaoLong);
            Assert.Equal(s.Solid.Faces.Count, t.Solid.Faces.Count);
            Assert.Equal(s.Groups.Select(x => x.Count), t.Groups.Select(x => x.Count));
            // One line from the third group is compared by its points, lengths, end type and spec.
            PuddleLine a = s.Groups[2][1], b = t.Groups[2][1];
            Assert.Equal(R(a.SPt).Concat(R(a.EPt)), R(b.SPt).Concat(R(b.EPt)));
            Assert.Equal(a.Lens(), b.Lens());
            Assert.Equal(a.LWgType, b.LWgType);
            Assert.Equal(a.JB, b.JB);
        }
    }
}
