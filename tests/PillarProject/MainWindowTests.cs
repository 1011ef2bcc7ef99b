/*
 * Checks the main window's layout, dialogs and commands. One shared window comes from the
 * MainWindow fixture, which clears the settings store's static keeper, builds and shows a
 * PillarForm, and reads its private fields by name. When the class ends, the fixture clears the
 * static floor list and the shape library. Each test sets up a fresh floor list, presses toolbar
 * buttons and menu items, answers or closes the windows they open from timers or answer callbacks,
 * and pumps messages until the asynchronous canvas commands finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Grand;
using PillarOper;
using PillarOperTests;
using PillarProject;
using Snow;
using Xunit;

namespace PillarProjectTests
{
    /// <summary>
    /// The program makes one main window per process (its constructor opens the settings store, which opens once):
    /// the tests share one, shown behind the licence check, and dispose it (closing would ask 是否保存 in a message box).
    /// </summary>
    public class MainWindow : IDisposable
    {
        internal readonly PillarForm Form;

        public MainWindow()
        {
            // The private static m_Keeper is set to null, so the constructor starts with no keeper
            // left from before.
            typeof(ConfigKeeper).GetField("m_Keeper", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Form = new PillarForm();
            Form.Show();
            // Processes the messages Show queued before any test reads sizes or handles.
            Application.DoEvents();
        }

        internal T Get<T>(string field)
        {
            // Finds only non-public instance fields declared on PillarForm itself.
            return (T)typeof(PillarForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Dispose()
        {
            Form.Dispose();
            PillarForm.FloorGridView = null;
            // A fresh, empty ShapeWare replaces the static library.
            PillarOper.ShapeWare.ShapeWareSet = new PillarOper.ShapeWare();   // the next class starts with an empty library
        }
    }

    public partial class MainWindowTests : IClassFixture<MainWindow>
    {
        readonly MainWindow window;
        public MainWindowTests(MainWindow window) { this.window = window; }

        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 3000 && !done(); i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.True(done());
        }

        [Fact]
        public void OpensWithItsPicturesAndACanvasFillingTheRightPanel()
        {
            Assert.Equal(window.Form.Handle, PillarForm.Hwnd);
            Assert.Equal(4, window.Get<ImageList>("imageList1").Images.Count);
            SnowDraw sd = window.Get<SnowDraw>("sd");
            // The canvas's bottom edge reaches the full client height of its parent.
            Assert.Equal(sd.Parent.ClientSize.Height, sd.Bottom);
        }

        [Fact]
        public void WithFormAsDialogTheOpenPatternWindowGivesWayWhileADialogIsOpen()
        {
            PillarForm.FloorGridView = new FloorGridView();
            ConfigKeeper.SetValue("FormAsDialog", true);
            // Opens the pattern window, which the main window keeps in patternForm.
            window.Get<ToolStripMenuItem>("柱大样ToolStripMenuItem1").PerformClick();
            using (PillarOper.PatternForm pattern = window.Get<PillarOper.PatternForm>("patternForm"))
            using (Form dialog = new Form())
            {
                pattern.TopMost = true; // as its own 保持窗口在顶端 box sets it
                bool? whileOpen = null;
                // TopMost is recorded while the dialog is shown, then the dialog closes itself so
                // ShowDialog2 returns.
                dialog.Shown += (s, e) => { whileOpen = pattern.TopMost; dialog.Close(); };
                dialog.ShowDialog2(window.Form);
                Assert.False(whileOpen);
                Assert.True(pattern.TopMost);
            }
        }

        [Fact]
        public void ConnectionDiagramCommandOpensTheLinkWindowOnTheSelectedColumns()
        {
            PillarForm.FloorGridView = new FloorGridView();
            PillarFloor floor = new PillarFloor("1") { Building = PillarForm.FloorGridView };
            PillarForm.FloorGridView.AddFloor(floor);
            StickEntity stick = new StickEntity { Floor = floor };
            stick.Shape.mLines = new SideLine2[0];
            // A stick with no side lines and a single C20 bar, the one column the link window
            // should show.
            stick.Shape.mVerts = new[] { new VertSteel { Stick = stick, JB = "C20" } };
            SnowDraw sd = window.Get<SnowDraw>("sd");
            sd.Tag = floor;
            int? columns = null;
            // Every 20 ms every open modal window is closed, so neither the command's windows nor
            // a message box can block the test.
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 20 })
            {
                // Whatever modal window opens is closed; the link window's drawing is counted first.
                closer.Tick += (s, e) =>
                {
                    foreach (Form f in OpenWindows.All().Where(f => f.Modal).ToList())
                    {
                        LinkDisplayForm link = f as LinkDisplayForm;
                        if (link != null)
                            columns = ((Forming.Forming)typeof(LinkDisplayForm).GetField("mForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(link)).Entitys.Count;
                        f.Close();
                    }
                };
                closer.Start();
                window.Get<ToolStripButton>("toolStripButton6").PerformClick();
                Until(() => sd.TakesInput);
                sd.AddSelection(new List<Entity> { stick }, false);
                // A right mouse press ends the selection, and the command goes on to the link
                // window.
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(sd, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0) });
                Until(() => columns != null);
            }
            // One selected stick gives exactly one drawn column.
            Assert.Equal(1, columns);
        }

        [Fact]
        public void PatternWindowOpensOnceAndItsCodeZeroSavesTheLibrary()
        {
            PillarForm.FloorGridView = new FloorGridView();
            // A fresh temp folder, with the 数据存储 subfolders the save path expects, holds the
            // library file.
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "j48_" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(dir + "/结构电子化处理_数据存储/设计数据");
            // mPathString points the main window's data root at the temp folder.
            typeof(PillarForm).GetField("mPathString", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window.Form, dir);
            ShapeWare.ShapeWareSet = new ShapeWare();
            Shape kz1 = ShapeWare.ShapeWareSet.Add("");
            kz1.Name = "KZ1";
            kz1.mJB = JB_2ZJ_2JJ_BTE.J;                                         // (saving reports a detail without a stirrup spec in a message box)
            window.Get<ToolStripButton>("toolStripButton8").PerformClick();
            using (PatternForm pattern = window.Get<PatternForm>("patternForm"))
            {
                window.Get<ToolStripMenuItem>("柱大样ToolStripMenuItem1").PerformClick();
                // The menu item reuses the window toolStripButton8 opened, not a second one.
                Assert.Same(pattern, window.Get<PatternForm>("patternForm"));
                PatternFormTests.Press(pattern, "toolStripButton1");          // its code 0 to the main window
            }
            // Single requires exactly one file written anywhere under the folder.
            string saved = System.IO.Directory.GetFiles(dir, "*", System.IO.SearchOption.AllDirectories).Single();   // wherever the library save puts it
            Assert.Equal("KZ1", ShapeWare.ReadShape(saved).Single().Name);
            System.IO.Directory.Delete(dir, true);
        }

        [Fact]
        public void EditingAPlacedColumnsDetailChangesItsBars()
        {
            PillarForm.FloorGridView = new FloorGridView();
            PillarFloor floor = new PillarFloor("1") { Building = PillarForm.FloorGridView };
            PillarForm.FloorGridView.AddFloor(floor);
            Shape detail = new ShapeWare().Add("");                            // a 500 × 500 outline with one C20 bar, placed
            detail.Verts = new[] { new PillarVert(new Pointf(50, 50), (JB_ZJ)"C20") };
            StickEntity stick = new StickEntity { Floor = floor };
            stick.Shape = new StickShape(stick, detail);
            floor.AddEntity(stick);
            // Opens the floor on the main canvas, as a double-click on its row would.
            typeof(PillarForm).GetMethod("_DoubleClickFloor", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Form, new object[] { floor });
            SnowDraw sd = window.Get<SnowDraw>("sd");
            bool edited = false;
            // Windows other than PatternForm are closed, and edited makes only the first
            // PatternForm get edited.
            using (PatternFormTests.Answer(m =>
            {
                PatternForm edit = m as PatternForm;
                if (edit == null) m.Close();                                   // a failing command's message
                if (edit == null || edited) return;
                edited = true;
                try
                {
                    // A fixed view transform, so the clicks below land on known points of the
                    // detail whatever the window's size.
                    PatternFormTests.Get<Forming.Forming>(edit, "forming1").SetMatrix(MatrixF.Scale(0.5f, -0.5f) * MatrixF.Translation(100, 400));
                    PatternFormTests.Get<DiamComBox>(edit, "diamComBox").Text = "C25";
                    PatternFormTests.Press(edit, "toolStripButton8");         // 主筋 on the bar
                    PatternFormTests.Click(edit, 50, 50);
                    PatternFormTests.Click(edit, 0, 0, MouseButtons.Right);
                    PatternFormTests.Get<ToolStrip>(edit, "toolStrip3").Items.Cast<ToolStripItem>().Last().PerformClick();   // 完成
                }
                finally { if (edit.Visible) edit.Close(); }
            }))
            {
                // Starts the command that edits a placed column, then presses on the bar's drawing
                // point (50, 50).
                window.Get<ToolStripButton>("toolStripButton45").PerformClick();
                System.Drawing.Point p = sd.FormPoint(new Point3d(50, 50, 0));
                // The never-true condition makes this a plain wait, so the command can reach its
                // point prompt before the press.
                PatternFormTests.Pump(() => false, 300);
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(sd, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
                // Done once the edit has run and no modal window is still open.
                Until(() => edited && !OpenWindows.All().Any(f => f.Modal));
            }
            // The placed column's bar grade changed from C20 to C25.
            Assert.Equal("C25", stick.Shape.mVerts[0].JB.ToString());
        }
    }
}
