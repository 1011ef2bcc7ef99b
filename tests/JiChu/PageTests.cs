/*
 * Drives the foundation-pit page (UserControl1) by invoking its private button handlers through
 * reflection. Every command key is pointed at a test Canvas derived from SnowDraw. The canvas
 * answers each prompt with synthetic mouse events once the command thread has left its idle tool,
 * and Done joins that thread. Tests then read the entities left on the canvas, undo with
 * PushRecord, or check ConfigKeeper values. The static command hook is swapped in the constructor
 * and restored in Dispose, so every test starts with a fresh canvas and page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Grand;
using JiChu;
using JiChu.基坑;
using Snow;
using Xunit;

namespace Tests.JiChu
{
    /// <summary>The 基坑计算 page's jobs, each from its button, on a canvas the test hands out for every key.</summary>
    public class PageTests : IDisposable
    {
        /// <summary>
        /// Lets reflection reach the private fields and handlers of the page, canvas and 3D views.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        /// <summary>1000 × 1000 pixels over the drawing (0,0)-(8000,8000), 8 mm a pixel (exact both ways); no snap.</summary>
        class Canvas : SnowDraw
        {
            public Canvas()
            {
                Size = new Size(1000, 1000);
                AllowFindPoint = false;
                double z;
                // The 8000 drawing units fit 1000 pixels, giving 8 units a pixel. The zoom factor
                // is not needed.
                SetShowMatrax(ScreenGeometry.FitView(new Bound2d(new Point2d(0, 0), new Point2d(8000, 8000)), 1000, 1000, out z));
            }
            /// <summary>Waits for the command's prompt, then clicks at the drawing point (x, y).</summary>
            public void Click(double x, double y, MouseButtons b = MouseButtons.Left)
            {
                // Clicking before the command swaps in its tool would reach an idle canvas and be
                // lost.
                Until(() => typeof(SnowDraw).GetField("tool", Any).GetValue(this).GetType().Name != "IdleTool");
                // The move comes first, so the canvas tracks the cursor at the point before the
                // button goes down.
                Point p = Move(x, y);
                OnMouseDown(new MouseEventArgs(b, 1, p.X, p.Y, 0));
            }
            Point Move(double x, double y)
            {
                Point p = FormPoint(new Point3d(x, y, 0));
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
                return p;
            }
            /// <summary>
            /// A right click ends a point sequence. Its position is not used, so the origin serves.
            /// </summary>
            public void Right() { Click(0, 0, MouseButtons.Right); }
            /// <summary>Waits for the command to end.</summary>
            public void Done() { Assert.True(((Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(this)).Join(20000)); }
            /// <summary>
            /// Does not wait for a tool, because a double click is handled while the canvas is
            /// idle.
            /// </summary>
            public void DoubleClick(double x, double y) { Point p = Move(x, y); OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0)); }
        }

        static void Until(Func<bool> f)
        {
            // Polls every 10 ms for up to 3000 tries, about 30 seconds. The final assert then
            // checks the condition once more.
            for (int i = 0; i < 3000 && !f(); i++) Thread.Sleep(10);
            Assert.True(f());
        }

        readonly Canvas d = new Canvas();
        readonly UserControl1 page;
        /// <summary>
        /// Kept so Dispose can restore the static hook, which is shared by every test in the
        /// process.
        /// </summary>
        readonly CommandHandler host = SnowAttribute.Command;

        public PageTests()
        {
            // The keeper is static and created only once a process, in a temp file with a unique
            // name.
            if (typeof(ConfigKeeper).GetField("m_Keeper", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) == null)
                ConfigKeeper.Create(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "jichu_" + Guid.NewGuid().ToString("N") + ".xml"));
            // Every command, whatever its key, draws on this test's canvas.
            SnowAttribute.Command = (k, v) => d;
            page = new UserControl1();
            // These specs are what a new pad takes for its X and Y bars.
            Box(page, "txtXJin").Text = "C12@200";
            Box(page, "txtYJin").Text = "C10@150";
        }

        public void Dispose()
        {
            SnowAttribute.Command = host;
            page.Dispose();
            d.Dispose();
        }

        static TextBox Box(UserControl1 p, string name) { return (TextBox)typeof(UserControl1).GetField(name, Any).GetValue(p); }

        /// <summary>The page's handler of a button (or a box's Validated handler).</summary>
        void Press(string handler) { typeof(UserControl1).GetMethod(handler, Any).Invoke(page, new object[] { null, EventArgs.Empty }); }

        static Frustum Pad(int x1, int y1, int x2, int y2)
        {
            // Pads get the same bar spec both ways so the rebar command has specs to lay.
            var f = new Frustum(new Point2d(x1, y1), new Point2d(x2, y2), 100, 1000, 60, 0);
            f.mXJin = f.mYJin = new JB_2ZJ_JJ("C12@200");
            return f;
        }

        /// <summary>A shed of one pit w × h from (1000,1000), 1000 deep, straight sides.</summary>
        static TestEntityNew Shed(int w = 4000, int h = 3000)
        {
            var k = new SolidKen(new Point3d(1000, 1000, 0), w, h, 0, 1000, 0);
            k.mXJin = k.mYJin = new JB_2ZJ_JJ("C12@200");
            var t = new TestEntityNew_One(new List<SolidData> { k }) { mName = "空心棚" };
            // Faces are computed once here and stored, as the page's commands read mFaces.
            t.mFaces = t.GetFaces();
            return t;
        }

        [Fact]
        public void FrustumFromTwoCornersTakesThePagesSizesAndIsOneUndoStep()
        {
            Press("BtnFrustum_Click");
            d.Click(1000, 1000);
            // Corners (1000,1000) and (4000,3000) give widths of 3000 and 2000.
            d.Click(4000, 3000);
            d.Done();
            var f = (Frustum)d.Single();
            Assert.Equal(new[] { 3000, 2000 }, new[] { f.xWidth, f.yWidth });
            // The depth comes from the config, with 1500 as the default when the key is unset.
            int h = ConfigKeeper.GetValue("JK_HD", 1500);
            // Slope "15_5" (JK_CCJ's default) reads as 15°: the run is h / tan 15°.
            Assert.Equal(new[] { ConfigKeeper.GetValue("JK_CCD", 400), h, (int)(h / Math.Tan(15 * 0.0174532925199)) }, f.mLd);
            Assert.Equal(new[] { "C12@200", "C10@150" }, new[] { f.mXJin.ToString(), f.mYJin.ToString() });
            // PushRecord takes back the last recorded step. An empty canvas shows the frustum was
            // added in one step.
            d.PushRecord();
            Assert.Empty(d);
        }

        [Fact]
        public void PolygonPadTakesClockwisePointsCounterClockwise()
        {
            Press("BtnPolygon_Click");
            // The points run up the left side, over the peak and down the right, which is
            // clockwise.
            var cw = new[] { new Point2d(2000, 2000), new Point2d(2000, 5000), new Point2d(4000, 6000), new Point2d(6000, 5000), new Point2d(6000, 2000) };
            foreach (Point2d p in cw) d.Click(p.X, p.Y);
            d.Right();
            d.Done();
            Entity e = d.Single();
            Assert.Equal("PolygonFrame", e.GetType().Name);
            // The outline is stored in the reverse order, counter-clockwise.
            Assert.Equal(Enumerable.Reverse(cw), (Point2d[])e.GetType().GetField("mOutline", Any).GetValue(e));
        }

        [Fact]
        public void PolygonPadWithASlopeLengthBelowItsDepthTakes45Degrees()
        {
            Box(page, "txtHd").Text = "1500";
            // A slope length of 1000 is under the 1500 depth, so the slope falls back to 45°. The
            // offset then equals the depth, as tan 45° is 1.
            Box(page, "txtCcj").Text = "1000";
            Press("BtnPolygon_Click");
            foreach (Point2d p in new[] { new Point2d(2000, 2000), new Point2d(6000, 2000), new Point2d(6000, 5000), new Point2d(2000, 5000) }) d.Click(p.X, p.Y);
            d.Right();
            d.Done();
            Entity e = d.Single();
            Assert.Equal(1500, (double)e.GetType().GetField("mOffset", Any).GetValue(e), 6);
        }

        [Fact]
        public void DirectionOfAPadRunsAlongTwoPoints()
        {
            Frustum f = Pad(1000, 1000, 4000, 3000);
            d.AddEntity(f);
            Press("BtnDirection_Click");
            // The first click picks the pad by its left edge, and the next two points set the
            // direction. From (5000,4000) to (8000,8000) is (3000,4000), which normalised is
            // (0.6,0.8).
            d.Click(1000, 2000);
            d.Click(5000, 4000);
            d.Click(8000, 8000);
            d.Done();
            Assert.Equal(0.6, f.vJin.X, 6);
            Assert.Equal(0.8, f.vJin.Y, 6);
        }

        [Fact]
        public void PickedTextGivesItsSpecToTheXBox()
        {
            d.AddEntity(new DbText(new Point3d(5000, 5000, 0), "C16@150", 500));
            Press("BtnPickXJin_Click");
            d.Click(5040, 5280);   // on the C
            d.Done();
            Assert.Equal("C16@150", Box(page, "txtXJin").Text);
        }

        [Fact]
        public void CombinedPadsBecomeOneShedThatUndoTakesBack()
        {
            // The pads touch along x = 4000.
            Frustum a = Pad(1000, 1000, 4000, 3000), b = Pad(4000, 1000, 7000, 3000);
            d.AddEntityS(new[] { a, b });
            Press("BtnCombine_Click");
            // One click on each pad selects both, and the right click ends the selection.
            d.Click(1000, 2000);
            d.Click(7000, 2000);
            d.Right();
            d.Done();
            var shed = (TestEntityNew)d.Single();
            Assert.Equal("空心棚", shed.mName);
            Assert.Equal(2, shed.GetDatas().Count);
            // Undoing the combine brings back both original pads in place of the shed.
            d.PushRecord();
            Assert.Equal(new HashSet<Entity> { a, b }, new HashSet<Entity>(d));
        }

        [Theory]
        [InlineData("BtnClipRect_Click")]
        [InlineData("BtnClipPolygon_Click")]
        public void ClipIsTakenOutOfTheShedItMeets(string button)
        {
            // The pit covers (1000,1000) to (5000,4000).
            TestEntityNew shed = Shed();
            d.AddEntity(shed);
            foreach (int x in new[] { 4000, 6000 })   // over the shed's corner (5000,4000), then beside it
            {
                Press(button);
                // The first pass draws a clip over (4000,3000)-(6000,5000), which overlaps the
                // pit's corner. The second, at (6000,5000)-(8000,7000), misses the pit.
                d.Click(x, x - 1000);
                // The polygon form adds a third point, making a triangle with the same bounding
                // box as the rectangle.
                if (button == "BtnClipPolygon_Click") d.Click(x + 2000, x - 1000);
                d.Click(x + 2000, x + 1000);
                if (button == "BtnClipPolygon_Click") d.Right();
                d.Done();
            }
            List<SolidData> datas = shed.GetDatas();
            // Only the overlapping clip joins the shed's data, after the pit.
            Assert.Equal(2, datas.Count);
            Bound2d b = ((SolidClip)datas[1]).mBound;
            Assert.Equal(new[] { 4000.0, 3000, 6000, 5000 }, new[] { b.X1, b.Y1, b.X2, b.Y2 });
        }

        [Fact]
        public void RebarOfAShedGoesOnBothLayersAsGrouped()
        {
            // The settings no box of the page sets: bar specs, and the anchorage and bend formulas. The pit is
            // small enough that no group holds 10 bars (a count of two digits stops in SL_2JB_2ZJ_JJ's parse).
            ConfigKeeper.SetValue("JK_B斜", (JB_2ZJ_2JJ)"C12@200");
            ConfigKeeper.SetValue("JK_F斜", (JB_2ZJ_2JJ)"C12@200");
            // These two keys are read as anchorage and bend settings, which the page has no box
            // for.
            ConfigKeeper.SetValue("AA锚杆", "300");
            ConfigKeeper.SetValue("BB锚杆", "100");
            d.AddEntity(Shed(1600, 1200));
            Press("BtnRebar_Click");
            // The click inside the 1600 × 1200 pit picks the shed, and the right click ends the
            // pick.
            d.Click(1000, 1500);
            d.Right();
            d.Done();
            var bars = d.OfType<EvroZo.SteelLine>().ToList();
            // Each of the two bar layers gets three bars.
            Assert.Equal(new[] { 3, 3 }, new[] { bars.Count(s => s.Layer == "x上下筋"), bars.Count(s => s.Layer == "x左右筋") });
            // Every bar is numbered with the shed's name.
            Assert.All(bars, s => Assert.Equal("空心棚", s.NumString));
        }

        [Fact]
        public void PadWithoutASetDirectionGetsRebarOverItsFloorAndWalls()
        {
            // The pad's bar direction (方向) is never set: it runs along X, as the solid data's own default.
            d.AddEntity(Pad(1000, 1000, 2200, 2000));
            // The lone pad is combined first, and the rebar command is then pointed at the result.
            Press("BtnCombine_Click");
            d.Click(1000, 1500);
            d.Right();
            d.Done();
            Press("BtnRebar_Click");
            d.Click(900, 1500);
            d.Right();
            d.Done();
            var bars = d.OfType<EvroZo.SteelLine>().ToList();
            Assert.Contains(bars, s => s.Layer == "x上下筋");
            Assert.Contains(bars, s => s.Layer == "x左右筋");
        }

        [Fact]
        public void ValidatedBoxIsStoredAndShownByANewPage()
        {
            Box(page, "txtXJin").Text = "C16@100";
            // The Validated handler stores the box's spec under JK_XJ in the config.
            Press("TxtXJin_Validated");
            Assert.Equal("C16@100", ConfigKeeper.GetValue("JK_XJ", default(JB_2ZJ_2JJ)).ToString());
            // A new page fills its box from the stored value, not from the other page.
            using (var next = new UserControl1())
                Assert.Equal("C16@100", Box(next, "txtXJin").Text);
        }

        [Fact]
        public void DoubleClickedPadShowsIn3D()
        {
            Frustum f = Pad(1000, 1000, 4000, 3000);
            d.AddEntity(f);
            var shown = new List<Entity>();
            EventHandler close = (s, e) =>
            {
                // Runs when the message loop goes idle after the 3D window opens. It collects the
                // entity behind each drawn item and then closes the window, so the double click
                // can return.
                foreach (Form w in OpenWindows.All().Where(w => w.GetType().Name == "Base3DForm").ToList())
                {
                    var view = w.GetType().GetField("View", Any).GetValue(w);
                    var drawn = (List<Entity>)typeof(SnowDraw3D).GetField("entities", Any).GetValue(view);
                    shown.AddRange(drawn.Select(x => (Entity)x.GetType().GetField("mFrame", Any).GetValue(x)));
                    w.Close();
                }
            };
            Application.Idle += close;
            // A double click on the pad's left edge opens the 3D view.
            try { d.DoubleClick(1000, 2000); }
            finally { Application.Idle -= close; }
            // Only the double-clicked pad is shown.
            Assert.Equal(new Entity[] { f }, shown);
        }
    }
}
