/*
 * Tests door frames of DefenceEntity, partly through a live window. Canvas fills a 500-pixel form
 * with a SnowDraw and feeds it synthetic mouse and key events. It pumps window messages until the
 * running command shows its next prompt or ends. Private state, such as SnowDraw's tool and an
 * entity's parts, is read by reflection, so these tests depend on those field names. A command is
 * started with Run, driven with Click or Key, then awaited with Wait.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CadCommands;
using DrawingStorage;
using GalriLio;
using Grand;
using Nodes;
using Snow;
using Xunit;

namespace Tests.GalriLio
{
    /// <summary>
    /// A canvas in a shown window (its jigs draw as the cursor moves), showing (-1000, -2000)-(9000, 8000)
    /// at 20 units a pixel, taking synthetic input as tests/Snow does.
    /// </summary>
    class Canvas : SnowDraw
    {
        public static Canvas On(Form f)
        {
            if (Settings.UserSettings.Current == null) Settings.UserSettings.Load();
            // The client area must be 500 by 500 to match the size passed to FitView below. Shown,
            // the control gets a handle and can take events.
            f.ClientSize = new Size(500, 500);
            var c = new Canvas { Dock = DockStyle.Fill };
            f.Controls.Add(c);
            f.Show();
            // A failing command reports through a modal message box on this thread: closing it lets the test fail, not hang.
            var t = new System.Windows.Forms.Timer { Interval = 1000, Enabled = true };
            // Ticks only while Until pumps messages. ToList copies the window list before any
            // Close can change it.
            t.Tick += (s, e) => { foreach (Form m in OpenWindows.All().Where(m => m.GetType().Name == "MessageBoxForm").ToList()) m.Close(); };
            // Disposing the timer with the form keeps it from ticking into later tests.
            f.Disposed += (s, e) => t.Dispose();
            double z;
            // 10000 drawing units across 500 pixels gives the 20 units a pixel that the click
            // coordinates rely on.
            c.SetShowMatrax(ScreenGeometry.FitView(new Bound2d(new Point2d(-1000, -2000), new Point2d(9000, 8000)), 500, 500, out z));
            return c;
        }
        /// <summary>
        /// The tool active at the last Click. WaitPrompt waits until a different, non-idle tool
        /// replaces it.
        /// </summary>
        object clicked;
        object Tool { get { return typeof(SnowDraw).GetField("tool", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this); } }

        /// <summary>
        /// The move goes out first, so the tool sees the pointer at the point before the press.
        /// </summary>
        public void Click(double x, double y, MouseButtons b = MouseButtons.Left)
        {
            clicked = Tool;
            Point p = FormPoint(new Point3d(x, y, 0));
            OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            OnMouseDown(new MouseEventArgs(b, 1, p.X, p.Y, 0));
        }
        public void Right() { Click(0, 0, MouseButtons.Right); }
        public void Key(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
        /// <summary>
        /// Only the double-click event is sent after the move, with no separate mouse-down.
        /// </summary>
        public void DoubleClick(double x, double y)
        {
            Point p = FormPoint(new Point3d(x, y, 0));
            OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0));
        }
        /// <summary>Waits until the running command's next prompt is up.</summary>
        public void WaitPrompt() { Until(() => Tool != clicked && Tool.GetType().Name != "IdleTool"); }
        /// <summary>Runs the command as its button does after PickSnowDraw; the event is set when it ends.</summary>
        public ManualResetEvent Run(CommandVoid c)
        {
            var done = new ManualResetEvent(false);
            Command(ed => { c(ed); done.Set(); }, true);
            // Waiting here means the first Click reaches the command's tool rather than the idle
            // one.
            WaitPrompt();
            return done;
        }
        /// <summary>Pumps the window's messages until the command ends.</summary>
        public static void Wait(ManualResetEvent done) { Until(() => done.WaitOne(0)); }
        public static void Until(Func<bool> f)
        {
            // Polls at most 3000 times, sleeping 10 ms each, which is roughly 30 seconds. Messages
            // are processed on every round.
            for (int i = 0; i < 3000 && !f(); i++) { Application.DoEvents(); Thread.Sleep(10); }
            // Checked once more, so a timeout fails the test instead of passing silently.
            Assert.True(f());
        }
        /// <summary>
        /// Looks the field up on the runtime type only. A private field declared on a base class is
        /// not found, so GetValue is then called on null and throws.
        /// </summary>
        public static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }
    }

    public class DoorFrameTests
    {
        [Fact]
        public void DoorEntity_TakesTheFourTemplates_AtTheirOrigins_FramingTheOpening()
        {
            if (Settings.UserSettings.Current == null) Settings.UserSettings.Load();
            DefenceEntity d = DefenceEntity.CreateDoorEntity(new Point2d(500, 0));
            FigureObject[] parts = new[] { "topBeam", "sill", "leftColumn", "rightColumn" }.Select(n => (FigureObject)Canvas.Field(d, n)).ToArray();
            Assert.Equal(new[] { MenKanType.Top, MenKanType.Bottom, MenKanType.Left, MenKanType.Right }, parts.Select(p => p.Side).ToArray());
            // Only the coordinate facing the opening is checked: Y for beam and sill, X for the
            // columns. The opening is 3000 − 1100 = 1900 wide and 4900 − 2100 = 2800 high. None of
            // these is offset by the entity's origin of 500.
            Assert.Equal(new[] { 4900.0, 2100, 1100, 3000 }, new[] { parts[0].Origin.Y, parts[1].Origin.Y, parts[2].Origin.X, parts[3].Origin.X });
            Assert.Equal(new Point3d(500, 0, 0), d.Origin);
            // The inner faces: beam underside, sill top and the two column faces meet at the opening's corners.
            Assert.Equal(new[] { new Point2d(1100, 4900), new Point2d(3000, 4900), new Point2d(3000, 2100), new Point2d(1100, 2100) },
                (List<Point2d>)Canvas.Field(d, "cornerPoints"));
        }

        [Fact]
        public void EditedLabelsOfTheClearOpening_StayOnceTheFrameIsRebuilt()
        {
            if (Settings.UserSettings.Current == null) Settings.UserSettings.Load();
            DefenceEntity d = DefenceEntity.CreateDoorEntity(new Point2d());
            // Code 14 edits the width span between the columns (record -1), 13 the height span between sill and beam (record -2).
            foreach (var e in new[] { Tuple.Create(14, -1, "x", "门洞宽"), Tuple.Create(13, -2, "y", "门洞高") })
            {
                var records = (List<FileRecord>)Canvas.Field(d, e.Item3 + "Records");
                var stops = (List<int>)Canvas.Field(d, e.Item3 + "Stops");
                // stops[j] and stops[j + 1] bound record j's span, so the third input is that
                // span's length.
                int j = records.FindIndex(r => r.Code == e.Item2);
                Assert.True(d.ReceiveInput(e.Item4, new[] { e.Item1, j, stops[j + 1] - stops[j] }));
                records = (List<FileRecord>)Canvas.Field(d, e.Item3 + "Records");   // rebuilt by the edit
                // Single also requires that exactly one record with that code remains.
                Assert.Equal(e.Item4, records.Single(r => r.Code == e.Item2).Text);
            }
        }

        [Fact]
        public void PlaceDefenceEntity_OneClickPlacesACopyThere_UndoRemovesIt()
        {
            using (var f = new Form())
            {
                Canvas c = Canvas.On(f);
                VerClass.SelectedDefence = DefenceEntity.CreateDoorEntity(new Point2d());
                ManualResetEvent done = c.Run(EditorCommands.PlaceDefenceEntity);
                c.Click(2000, 1000);
                Canvas.Wait(done);
                // Single requires that the canvas now holds just the placed entity.
                DefenceEntity placed = (DefenceEntity)c.Single();
                Assert.NotSame(VerClass.SelectedDefence, placed);
                Assert.Equal(new Point3d(2000, 1000, 0), placed.Origin);
                c.PushRecord();
                Assert.Empty(c);
            }
        }

        [Fact]
        public void DoorList_ListsNoneFirst_AndAFrameSavedIntoTheDiagramFolder()
        {
            if (Settings.UserSettings.Current == null) Settings.UserSettings.Load();
            var file = new DrawingFile(DefenceEntity.CreateDoorEntity(new Point2d()));
            file.Save("测试防撞墙示意图.qkdat");
            try
            {
                using (var f = new NewListForm())
                {
                    f.Show();
                    ListView list = f.Controls.OfType<ListView>().Single();
                    // The first item is checked exactly. The saved file is checked only by
                    // membership, since other diagrams may be listed too.
                    Assert.Equal("无", list.Items[0].Text);
                    Assert.Contains("测试防撞墙示意图", list.Items.Cast<ListViewItem>().Select(i => i.Text));
                }
            }
            finally { File.Delete(file.FilePath); }
        }
    }
}
