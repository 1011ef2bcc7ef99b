/*
 * Runs the panels' button handlers through reflection, then feeds a Canvas subclass synthetic
 * mouse and key input on the test thread and checks the entities each command leaves. Press swaps
 * SnowAttribute.Command so that the handler is handed the test's canvas, and Dispose puts back the
 * value saved when the test instance was made. Each input method first waits in Until for
 * TakesInput, and Idle waits for the private command thread to end, so the assertions run only
 * after the command is over. The last two tests expect a SettingsPropertyNotFoundException, which
 * reflection wraps, so they check InnerException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DrawCommands;
using Grand;
using Snow;
using Xunit;
using ZhuangGouJian;

namespace Tests.ZhuangGouJian
{
    /// <summary>The 承台 and 其它 panels' buttons, run on the host's canvas with synthetic input.</summary>
    public class PanelTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test and disposes it afterwards, so a replacement of
        /// SnowAttribute.Command made in one test is undone before the next.
        /// </summary>
        readonly CommandHandler host = SnowAttribute.Command;
        public void Dispose() { SnowAttribute.Command = host; }

        /// <summary>
        /// The host's canvas, named as 014's JCForm names it; pixel (x, y) shows drawing point (10x, 2000 - 10y).
        /// With its window made, commands reach it on this thread, as on screen, while the test waits.
        /// </summary>
        class Canvas : SnowDraw
        {
            // A failing command reports in a modal box on this thread: it is closed, so that the test fails instead of hanging.
            readonly System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 2000, Enabled = true };

            public Canvas()
            {
                // Every two seconds, each modal form that OpenWindows.All lists is closed; ToList
                // takes a snapshot first, so closing forms does not change the sequence being
                // walked.
                closer.Tick += (s, e) => { foreach (Form f in OpenWindows.All().Where(f => f.Modal).ToList()) f.Close(); };
                // Gives the control a window handle without showing it, which is what lets
                // commands reach it on this thread.
                CreateHandle();
                Name = "snowDraw";
                Size = new Size(200, 200);
                double z;
                // Fits the 2000 by 2000 drawing square into 200 by 200 pixels, which is the 10
                // units per pixel mapping the summary relies on.
                SetShowMatrax(ScreenGeometry.FitView(new Bound2d(new Point2d(0, 0), new Point2d(2000, 2000)), 200, 200, out z));
            }
            /// <summary>Moves there and paints, so that a jig follows the cursor as on screen.</summary>
            public void Move(int x, int y)
            {
                // A move carries no button, so it only updates the cursor position.
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
                // Rendering into a throwaway bitmap runs the paint path without any visible
                // surface.
                using (var b = new Bitmap(200, 200))
                using (var g = Graphics.FromImage(b)) Render(g);
            }
            public void Click(int x, int y, MouseButtons b = MouseButtons.Left)
            {
                // The click is sent only once the canvas reports TakesInput; Until fails the test
                // if that never happens.
                Until(() => TakesInput);
                Move(x, y);
                // Moving first puts the cursor and any jig on the point before the press lands
                // there.
                OnMouseDown(new MouseEventArgs(b, 1, x, y, 0));
            }
            /// <summary>Window-selects the box, then ends the selection with a right click.</summary>
            public void Select(int x1, int y1, int x2, int y2) { Click(x1, y1); Click(x2, y2); Click(x2, y2, MouseButtons.Right); }
            /// <summary>
            /// The added carriage return ends the text as Enter would; each character goes in as
            /// its own key press.
            /// </summary>
            public void Type(string s) { Until(() => TakesInput); foreach (char c in s + "\r") OnKeyPress(new KeyPressEventArgs(c)); }
            public void Escape() { Until(() => TakesInput); OnKeyDown(new KeyEventArgs(Keys.Escape)); }
            /// <summary>
            /// Disposing the timer stops its ticks once the canvas is gone.
            /// </summary>
            protected override void Dispose(bool disposing) { closer.Dispose(); base.Dispose(disposing); }
            /// <summary>Waits until the running command has ended.</summary>
            public void Idle() { var t = (Thread)typeof(SnowDraw).GetField("commandThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this); Until(() => !t.IsAlive); }
        }

        static void Until(Func<bool> f)
        {
            // Polls up to 3000 times with 10 ms sleeps, about 30 seconds, and pumps messages with
            // DoEvents so that the timer and anything sent to this thread can run.
            for (int i = 0; i < 3000 && !f(); i++) { Application.DoEvents(); Thread.Sleep(10); }
            // Checks once more, so a timeout fails the test instead of passing silently.
            Assert.True(f());
        }

        /// <summary>Clicks a panel button while the host hands out canvas d.</summary>
        static void Press(Control panel, string handler, Canvas d)
        {
            // Every request to the host, whatever its key and value, returns d.
            SnowAttribute.Command = (k, v) => d;
            // The private handler is called with a null sender; an exception it throws arrives
            // wrapped in a TargetInvocationException.
            panel.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Compares each coordinate to three decimal places.
        /// </summary>
        static void Near(double x, double y, Point2d p) { Assert.Equal(x, p.X, 3); Assert.Equal(y, p.Y, 3); }

        /// <summary>Lines through the points, closed.</summary>
        static Entity[] Outline(params double[] xy)
        {
            int n = xy.Length / 2;
            // Joins point i to point i+1; the modulo wraps the last point back to the first. With
            // four points, i = 3 reads xy[8 % 8] = xy[0].
            return Enumerable.Range(0, n).Select(i => (Entity)new DbLine(new Point3d(xy[2 * i], xy[2 * i + 1], 0),
                new Point3d(xy[(2 * i + 2) % (2 * n)], xy[(2 * i + 3) % (2 * n)], 0))).ToArray();
        }

        /// <summary>The corners as "x,y", the ring turned to start at the first of them.</summary>
        static string[] Ring(IEnumerable<Point2d> ps, string first)
        {
            var s = ps.Select(p => p.X + "," + p.Y).ToList();
            // If first is missing, IndexOf gives -1: Skip(-1) keeps everything and Take(-1) keeps
            // nothing, so the list comes back unturned.
            int i = s.IndexOf(first);
            return s.Skip(i).Concat(s.Take(i)).ToArray();
        }

        static T Private<T>(object o, string field)
        {
            // Looks only at fields of the object's runtime type, so a private field declared in a
            // base class is not found.
            return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(o);
        }

        [Fact]
        public void ChengTai_TwoCornersMakeOneRectangularCapThatUndoRemoves()
        {
            using (var panel = new ChengTai())
            using (var d = new Canvas())
            {
                Press(panel, "btnChengTai_Click", d);
                d.Type("拾取线(L)");   // the line-picking mode,
                d.Type("快速输入(Q)");   // and from it the two-corner mode
                // Pixels (10, 190) and (60, 160) are drawing points (100, 100) and (600, 400).
                d.Click(10, 190);
                d.Click(60, 160);
                d.Escape();
                d.Idle();
                var cap = (RectangleEntiy)d.Single();
                // From the two corners: 600 - 100 = 500 wide and 400 - 100 = 300 high, with the
                // origin at the lower left corner.
                Assert.Equal(new[] { 500, 300 }, new[] { cap.XLen, cap.YLen });
                Near(100, 100, cap.Origin);
                // After PushRecord, which the test uses as undo, the canvas should hold no entity.
                d.PushRecord();
                Assert.Empty(d);
            }
        }

        [Fact]
        public void ChengTai_LinesOfAnLOutlineMakeOneOddShapedCap()
        {
            using (var panel = new ChengTai())
            using (var d = new Canvas())
            {
                // The L's lines are on the canvas before the command starts, so that they can be
                // picked.
                d.AddEntityS(Outline(100, 100, 900, 100, 900, 400, 500, 400, 500, 800, 100, 800));
                Press(panel, "btnChengTai_Click", d);
                d.Type("快速输入(Q)");   // the two-corner mode,
                d.Type("拾取线(L)");   // and from it the line-picking mode
                // Pixels (2, 198) to (98, 100) are drawing points (20, 20) to (980, 1000), a box
                // that holds every line of the L.
                d.Select(2, 198, 98, 100);
                d.Escape();
                d.Idle();
                var cap = d.OfType<HeteroEntity>().Single();
                // Ring turns the corners to start at (100, 100), so the check does not depend on
                // the corner the cap lists first.
                Assert.Equal(new[] { "100,100", "900,100", "900,400", "500,400", "500,800", "100,800" }, Ring(cap.Corners, "100,100"));
            }
        }

        [Fact]
        public void QuDiAndTiJiao_OneClickPlacesOneCapThere()
        {
            using (var panel = new ChengTai())
            using (var d1 = new Canvas())
            using (var d2 = new Canvas())
            {
                Press(panel, "btnQuDi_Click", d1);
                // Pixel (50, 150) is drawing point (500, 500).
                d1.Click(50, 150);
                Press(panel, "btnTiJiao_Click", d2);
                d2.Click(50, 150);
                // Both commands run before either is waited for, each on its own canvas.
                d1.Idle();
                d2.Idle();
                Near(500, 500, ((ObservatoryEntity)d1.Single()).Origin);
                Near(500, 500, ((DoublePileEntity)d2.Single()).Origin);
            }
        }

        [Fact]
        public void JieChengTai_PickedLinesMakeTheirOutlineACap()
        {
            using (var panel = new ChengTai())
            using (var d = new Canvas())
            {
                // A 500 by 300 rectangle that lies inside the same selection box as the L test.
                d.AddEntityS(Outline(100, 100, 600, 100, 600, 400, 100, 400));
                Press(panel, "btnJeiChengTai_Click", d);
                d.Select(2, 198, 98, 100);
                d.Idle();
                Assert.Equal(new[] { "100,100", "600,100", "600,400", "100,400" }, Ring(d.OfType<HeteroEntity>().Single().Corners, "100,100"));
            }
        }

        [Fact]
        public void TwoPileCap_TextsDefaultHoopsAndDoubleClickHandsItsSolid()
        {
            var cap = new DoublePileEntity();
            Assert.Equal(new[] { "A8@200", "A6@200" }, new[] { cap.StirrupSpec, cap.TieHookSpec });
            cap.InnerHoopLayout = TypeConverter.StandardValues[1];
            Assert.Equal("WGCircle", cap.InnerHoopLayout);
            var handed = new List<object>();
            // Records the key and value handed to the host and returns no canvas.
            SnowAttribute.Command = (k, v) => { handed.Add(k); handed.Add(v); return null; };
            cap.DoubleClickEdit(null);
            // The form is disposed once the comparison is done.
            using (Form solid = DrawingDefaults.DrawingSettings.Solid)
                Assert.Equal(new object[] { "CmdCAPTriPileEdit", solid }, handed);
        }

        [Fact]
        public void MaDeng_TwoCornersPlaceOneHookWithTheTiePointsOfItsSpacing()
        {
            // The pull types are loaded from the dialog into the static field before the command
            // runs.
            using (var dialog = new shouPull())
                typeof(DrawingToolsPanel).GetField("pullTypes", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, dialog.GetValues());
            using (var d = new Canvas())
            {
                // Runs the private static DrawPullHooks directly as a canvas command.
                d.Command((SnowDraw.CommandVoid)Delegate.CreateDelegate(typeof(SnowDraw.CommandVoid),
                    typeof(DrawingToolsPanel).GetMethod("DrawPullHooks", BindingFlags.NonPublic | BindingFlags.Static)), true);
                d.Click(10, 190);
                d.Click(190, 70);   // 1800 x 1200; spacing 600 both ways, starting at half of it
                d.Escape();
                d.Idle();
                // The corners are (100, 100) and (1900, 1300). Starting half a spacing, 300, in
                // from the corner gives x at 400, 1000 and 1600, and y at 400 and 1000.
                Assert.Equal(new[] { "400,400", "400,1000", "1000,400", "1000,1000", "1600,400", "1600,1000" },
                    Private<List<Point2d>>(d.Single(), "Dians").Select(p => p.X + "," + p.Y));
            }
        }

        [Fact]
        public void ShuRu_TalliesTheWordsHoldingTheComboTextAtThePickedPoint()
        {
            using (var panel = new DrawingToolsPanel())
            using (var d = new Canvas())
            {
                // The combo text is the word that the tally looks for.
                Private<ComboBox>(panel, "comboBoxAssistCase").Text = "支撑";
                // Three texts contain words with 支撑: 支撑A twice and 支撑B once. The last text has
                // none of them and is left out of the tally.
                d.AddEntityS(new Entity[] { new DbText(new Point3d(200, 1800, 0), "钢筋 支撑A", 50), new DbText(new Point3d(200, 1600, 0), "支撑A", 50),
                    new DbText(new Point3d(200, 1400, 0), "支撑B 其它", 50), new DbText(new Point3d(200, 1200, 0), "其它", 50) });
                Press(panel, "btnEnter_Click", d);
                // Pixels (2, 2) to (98, 98) are drawing points (20, 1980) to (980, 1020), which
                // covers all four texts at x 200.
                d.Select(2, 2, 98, 98);
                // Pixel (150, 150) is drawing point (1500, 500), where the tally is placed.
                d.Click(150, 150);
                d.Idle();
                var tally = d.OfType<TotalEntity>().Single();
                Assert.Equal(new[] { "支撑A 2", "支撑B 1" }, Private<TextCounts.TextCount[]>(tally, "Datas").Select(c => c.Text + " " + c.Count));
                Near(1500, 500, tally.Origin.To2d());
            }
        }

        [Fact]
        public void ZiDong_PointsFartherThan30FromTheLastMakeOneBarMark()
        {
            using (var panel = new DrawingToolsPanel())
            using (var d = new Canvas())
            {
                Press(panel, "btnFree_Click", d);
                d.Click(10, 190);
                d.Click(12, 190);   // 20 from the start: not added
                // The first two clicks are drawing points (100, 100) and (120, 100); this one is
                // (600, 100).
                d.Click(60, 190);
                d.Escape();
                d.Idle();
                Assert.Equal(new[] { "100,100", "600,100" },
                    Private<MPT[]>(d.Single(), "points").Select(p => p.Point.X + "," + p.Point.Y));
            }
        }

        [Fact]
        public void ChuangKou_HandsTheProjectorToTheHostThenStopsAtTheSettings()
        {
            // The line shape's figure list, made without its constructor, which reads a setting.
            var shape = (CiviFigureList)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(CiviFigureList));
            // The fields a figure list needs are filled in by hand, with a 300 by 300 outline that
            // has a cover of 15.
            shape.Id = "L1";
            shape.liJins = new List<LiJinFigure>();
            shape.guJins = new List<GuJinFigure>();
            shape.liJinJJs = new List<LiJinJJFigure>();
            shape.KuangFigure = new KuangFigure { Geometry = new PolygonOffset.OutlinePolygon
                { Points = new[] { new Pointf(0, 0), new Pointf(0, 300), new Pointf(300, 300), new Pointf(300, 0) }.Select(p => new KPoint(p, 15)).ToArray() } };
            var line = new ProLineEntity(new[] { new Point2d(0, 0), new Point2d(1000, 0) }, shape);
            var handed = new List<object>();
            SnowAttribute.Command = (k, v) => { handed.Add(k); handed.Add(v); return null; };
            // The private static method is called with the line and a null second argument; its
            // exception is recorded, not thrown.
            var ex = Record.Exception(() => typeof(DrawingToolsPanel).GetMethod("ShowProjector", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new Entity[] { line }, null }));
            using (Form projector = DrawingDefaults.DrawingSettings.Projector)
                Assert.Equal(new object[] { "Projection", projector }, handed);
            // Loading copies the line, and a copy's figure list reads ScaleDivisions (see README).
            Assert.IsType<System.Configuration.SettingsPropertyNotFoundException>(ex.InnerException);
        }

        [Fact]
        public void MoXing_EditorConstructsAndItsLoadStopsAtTheSettings()
        {
            using (var editor = new AirNode())
            {
                // Calls the Load handler as the form would; the exception it raises is recorded
                // for the check below.
                var ex = Record.Exception(() => typeof(AirNode).GetMethod("AirNode_Load", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(editor, new object[] { null, EventArgs.Empty }));
                Assert.IsType<System.Configuration.SettingsPropertyNotFoundException>(ex.InnerException);
            }
        }
    }
}
