using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Grand;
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
            typeof(ConfigKeeper).GetField("m_Keeper", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Form = new PillarForm();
            Form.Show();
            Application.DoEvents();
        }

        internal T Get<T>(string field)
        {
            return (T)typeof(PillarForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Dispose()
        {
            Form.Dispose();
            PillarForm.FloorGridView = null;
        }
    }

    public partial class MainWindowTests : IClassFixture<MainWindow>
    {
        readonly MainWindow window;
        public MainWindowTests(MainWindow window) { this.window = window; }

        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.True(done());
        }

        [Fact]
        public void OpensWithItsPicturesAndACanvasFillingTheRightPanel()
        {
            Assert.Equal(window.Form.Handle, PillarForm.Hwnd);
            Assert.Equal(4, window.Get<ImageList>("imageList1").Images.Count);
            SnowDraw sd = window.Get<SnowDraw>("sd");
            Assert.Equal(sd.Parent.ClientSize.Height, sd.Bottom);
        }

        [Fact]
        public void WithFormAsDialogTheOpenPatternWindowGivesWayWhileADialogIsOpen()
        {
            PillarForm.FloorGridView = new FloorGridView();
            ConfigKeeper.SetValue("FormAsDialog", true);
            window.Get<ToolStripMenuItem>("柱大样ToolStripMenuItem1").PerformClick();
            using (PillarOper.PatternForm pattern = window.Get<PillarOper.PatternForm>("patternForm"))
            using (Form dialog = new Form())
            {
                pattern.TopMost = true; // as its own 保持窗口在顶端 box sets it
                bool? whileOpen = null;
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
            stick.Shape.mVerts = new[] { new VertSteel { Stick = stick, JB = "C20" } };
            SnowDraw sd = window.Get<SnowDraw>("sd");
            sd.Tag = floor;
            int? columns = null;
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 20 })
            {
                // Whatever modal window opens is closed; the link window's drawing is counted first.
                closer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        LinkDisplayForm link = f as LinkDisplayForm;
                        if (link != null)
                            columns = ((Forming.Forming)typeof(LinkDisplayForm).GetField("mForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(link)).Entitys.Count;
                        f.Close();
                    }
                };
                closer.Start();
                window.Get<ToolStripButton>("toolStripButton6").PerformClick();
                Until(() => sd.j3lTkoCuEl);
                sd.AddSelection(new List<Entity> { stick }, false);
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(sd, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0) });
                Until(() => columns != null);
            }
            Assert.Equal(1, columns);
        }
    }
}
