/*
 * Exercises the bar connection diagram of a three-floor building. SignalForm is opened on its
 * canvas (Forming.Forming), bars are inserted, joints set by a window pick, and the result is
 * saved with the project and in a joint file. The diagram is also drawn through ComOutToCad into
 * an AcadHost.Host, whose Listing is searched for the drawn entities. Building installs a fresh
 * FloorGridView with floors 1 to 3 and the stored bars. Open shows the form with a fixed view
 * matrix, and Click drives the canvas by reflection once its tool is no longer Operate. Modal
 * windows are answered by OpenWindows.Answering around each step.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Grand;
using PillarProject;
using PillarProject.竖向视图.连接示意图新;
using Xunit;

namespace PillarProjectTests
{
    /// <summary>The connection diagrams (SignalForm, 连接示意Form) on a three-floor building, and their drawing into the AutoCAD stand-in.</summary>
    [Collection("AutoCAD stand-in")]
    public class ConnectionTests : IClassFixture<MainWindow>
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        readonly MainWindow window;
        public ConnectionTests(MainWindow window) { this.window = window; }

        /// <summary>
        /// Reads a field by name, public or not, and casts it; a wrong name makes GetField return
        /// null and the call throw.
        /// </summary>
        static T Get<T>(object o, string field) { return (T)o.GetType().GetField(field, Any).GetValue(o); }

        /// <summary>
        /// Pumps the message loop every 10 ms for up to about 30 seconds until done holds, then
        /// asserts it.
        /// </summary>
        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 3000 && !done(); i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.True(done());
        }

        /// <summary>Runs run while a timer answers every modal window with answer (message boxes: Yes/OK).</summary>
        static void Answering(Action<Form> answer, Action run)
        {
            using (OpenWindows.Answering(answer, 30)) run();
        }

        static FloorGridView Building(params FloorGridView.JB_ZJ_X[] stored)
        {
            // The grid becomes PillarForm's static building named P; the save test later finds the
            // project as P.xml.
            FloorGridView b = PillarForm.FloorGridView = new FloorGridView { Name = "P" };
            // Floors are named 1 to 3 and added bottom up. SetUpDown runs once all three exist,
            // before the stored bars, each a bar name with an X position, are added.
            for (int i = 1; i <= 3; i++) b.AddFloor(new PillarFloor(i.ToString()) { Building = b });
            b.SetUpDown();
            b.SignalSteels.AddRange(stored);
            return b;
        }

        /// <summary>A click at world (x, y) on the canvas once its command waits for input.</summary>
        static void Click(Forming.Forming c, float x, float y, MouseButtons b = MouseButtons.Left)
        {
            // Operate is the canvas tool when no command waits, so the click is held back until a
            // command asks for a point.
            Until(() => Get<object>(c, "mTool").GetType().Name != "Operate");
            // The world point goes through the canvas matrix and is truncated to whole pixels
            // before Control.OnMouseDown is called by reflection.
            Pointf p = c.GetMatrix() * new Pointf(x, y);
            typeof(Control).GetMethod("OnMouseDown", Any).Invoke(c, new object[] { new MouseEventArgs(b, 1, (int)p.X, (int)p.Y, 0) });
            Application.DoEvents();
        }

        SignalForm Open(out Forming.Forming canvas)
        {
            SignalForm f = new SignalForm(window.Form);
            f.Show();
            Application.DoEvents();
            canvas = Get<Forming.Forming>(f, "mForm");
            // The view is fixed so a world point always maps to the same pixel, whatever zoom the
            // form opened with; the y scale is negative, so world y grows upwards on screen.
            canvas.SetMatrix(MatrixF.Scale(0.1f, -0.1f) * MatrixF.Translation(100, 1000));
            return f;
        }

        /// <summary>
        /// Walks Entitys by index and keeps only the SignalSteel entries, the bars, in drawing
        /// order.
        /// </summary>
        static SignalSteel[] Steels(Forming.Forming c) { return Enumerable.Range(0, c.Entitys.Count).Select(i => c.Entitys[i]).OfType<SignalSteel>().ToArray(); }

        /// <summary>
        /// Gives one text per bar as name@X, for example C20@4000,C25@0 for the two stored bars of
        /// the next test.
        /// </summary>
        static string Bars(Forming.Forming c) { return string.Join(",", Steels(c).Select(s => s.mJB + "@" + s.X)); }

        [Fact]
        public void ConnectionButtonOpensTheDiagramWithTheStoredBarsOrTheOldDiagramForAVersion0Project()
        {
            Building(new FloorGridView.JB_ZJ_X("C20", 4000), new FloorGridView.JB_ZJ_X("C25", 0));
            string shown = null;
            Type old = null;
            Answering(f =>
            {
                // Whichever diagram opens is recorded and then closed; any other modal form is
                // answered No.
                if (f is SignalForm) shown = Bars(Get<Forming.Forming>(f, "mForm"));
                else if (f is 连接示意Form) old = f.GetType();
                else { f.DialogResult = DialogResult.No; return; }
                f.BeginInvoke(new Action(f.Close));                            // its closing prompt must not open inside the Tick
            }, () =>
            {
                // With CreateVersion 1, toolStripButton42 opens SignalForm with the stored bars;
                // with 0 it opens the older 连接示意Form.
                PillarForm.CreateVersion = 1;
                window.Get<ToolStripButton>("toolStripButton42").PerformClick();
                PillarForm.CreateVersion = 0;
                window.Get<ToolStripButton>("toolStripButton42").PerformClick();
            });
            // CreateVersion is set back to 1 for the tests that follow.
            PillarForm.CreateVersion = 1;
            Assert.Equal("C20@4000,C25@0", shown);
            Assert.Equal(typeof(连接示意Form), old);
        }

        [Fact]
        public void BarPutAndJointChangedByWindowAreSavedByXWithEachFloorsJointsAndReadBackWithTheProject()
        {
            FloorGridView b = Building(new FloorGridView.JB_ZJ_X("C20", 4000));
            string dir = Path.Combine(Path.GetTempPath(), "p49_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Forming.Forming c;
            SignalForm f = Open(out c);
            try
            {
                // C25 is chosen in the combo box, so the insert command places a C25 bar at world
                // (1000, 0); two entities mean the stored C20 and the new bar are both on the
                // canvas.
                Get<ToolStripComboBox>(f, "toolStripComboBox1").Text = "C25";
                Get<ToolStripButton>(f, "toolStripButton1").PerformClick();         // 插入钢筋
                Click(c, 1000, 0);
                Until(() => c.Entitys.Count == 2);
                // 设接头: 搭接 with length 600 through the drop-down's 确定, then a window (dragged leftwards) round floor 2's low splice.
                SetJieTouControl set = new SetJieTouControl(2);
                // Combo index 2 with length 600 is confirmed on the drop-down; the window pick
                // below then applies that joint.
                Get<ComboBox>(set, "comboBox1").SelectedIndex = 2;
                Get<TextBox>(set, "textBox1").Text = "600";
                Get<Button>(set, "button1").PerformClick();
                // The corners go right to left, from (1240, 4350) to (400, 3150): 3000 + 750 ± 600
                // puts the window round the height 3750, and x from 400 to 1240 holds the C25 at
                // 1000 but not the C20 at 4000.
                Click(c, 1240, 3000 + 750 + 600);
                Click(c, 400, 3000 + 750 - 600);
                Click(c, 0, 0, MouseButtons.Right);
                Until(() => Get<object>(c, "mTool").GetType().Name == "Operate");
                Answering(m => m.DialogResult = DialogResult.Yes, f.Close);      // 是否保存 after an edit: yes
            }
            finally { f.Dispose(); }
            // The stored list now has C25 first. X is rounded to the nearest ten in integer
            // arithmetic: 997 gives (997 + 5) / 10 * 10 = 1000.
            Assert.Equal(new[] { "C25/1000", "C20/4000" }, b.SignalSteels.Select(s => s.JB + "/" + (s.X + 5) / 10 * 10));   // (a pixel off)
            // SetBuilding points the project at the temporary folder, and the save menu item
            // writes it there.
            window.Form.SetBuilding(dir);
            window.Get<ToolStripMenuItem>("保存ToolStripMenuItem").PerformClick();
            FloorGridView r = new FloorGridView();
            r.OpenFile(Path.Combine(dir, "P.xml"));
            // Joint data on each floor are keyed by the byte of the bar's JB_ZJ hash code.
            byte c25 = (byte)((JB_ZJ)"C25").GetHashCode(), c20 = (byte)((JB_ZJ)"C20").GetHashCode();
            Func<int, byte, string> joint = (k, id) => { LinkData d = r.GetFloor(k).LinkDatas[id]; return d.JtType + "/" + d.JLenght; };
            // Only floor index 1, the second floor, has the C25 joint, stored as type 3 with
            // length 600 (combo index 2 becomes type 3); every other entry keeps type 1 with no
            // length.
            Assert.Equal(new[] { "1/", "3/600", "1/" }, Enumerable.Range(0, 3).Select(k => joint(k, c25)));
            Assert.Equal(new[] { "1/", "1/", "1/" }, Enumerable.Range(0, 3).Select(k => joint(k, c20)));
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Each joint datum of a bar as JtType/JLenght/LLenght, comma separated, so bars can be
        /// compared as text before and after the file round trip.
        /// </summary>
        static string Joints(SignalSteel s) { return string.Join(",", s.mDatas.Select(d => d.JtType + "/" + d.JLenght + "/" + d.LLenght)); }

        [Fact]
        public void JointFileSavedUnderTheProjectFolderReadsBackTheSameBarsAndJoints()
        {
            FloorGridView b = Building(new FloorGridView.JB_ZJ_X("C20", 0), new FloorGridView.JB_ZJ_X("C25", 2000));
            // Joint data are set on the second floor for C25 and the third for C20 before the
            // diagram opens, so they come in with the bars.
            b.GetFloor(1).LinkDatas[(byte)((JB_ZJ)"C25").GetHashCode()] = new LinkData((byte)((JB_ZJ)"C25").GetHashCode()) { JtType = 3, JLenght = "600" };
            b.GetFloor(2).LinkDatas[(byte)((JB_ZJ)"C20").GetHashCode()] = new LinkData((byte)((JB_ZJ)"C20").GetHashCode()) { LLenght = 900 };
            string dir = Path.Combine(Path.GetTempPath(), "p49_" + Guid.NewGuid().ToString("N")), file = Path.Combine(dir, "节点形状图.xml");
            Directory.CreateDirectory(dir);
            // mPathString is set directly, so the save button writes the joint file into dir.
            typeof(PillarForm).GetField("mPathString", Any).SetValue(window.Form, dir);
            Forming.Forming c;
            using (SignalForm f = Open(out c))
            {
                // The bars and joints as shown before saving; the same text must come back after
                // reading.
                string saved = string.Join(";", Steels(c).Select(s => s.mJB + ":" + Joints(s)));
                Answering(m => m.DialogResult = DialogResult.OK, Get<ToolStripButton>(f, "toolStripButton2").PerformClick);   // 保存 (then 保存成功)
                Assert.True(File.Exists(file));
                // Clearing the canvas makes sure the bars seen after reading come from the file.
                c.Clear();
                bool inFolder = false;
                // 读取 through the file dialog: the folder first, then the file once it is listed (Mono's listing thread).
                Answering(m =>
                {
                    // The file dialog is told apart by its editable name box; any other modal,
                    // such as a message box, gets OK. The first pass types the folder, later
                    // passes wait until the file is listed and then type its full path.
                    ComboBox name = m.Controls.OfType<ComboBox>().FirstOrDefault(x => x.DropDownStyle == ComboBoxStyle.DropDown);
                    if (name == null) { m.DialogResult = DialogResult.OK; return; }
                    if (inFolder && !m.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Any(i => i.Text == Path.GetFileName(file))) return;
                    name.Text = inFolder ? file : dir;
                    inFolder = true;
                    ((Button)m.AcceptButton).PerformClick();
                }, Get<ToolStripButton>(f, "toolStripButton3").PerformClick);
                Assert.Equal(saved, string.Join(";", Steels(c).Select(s => s.mJB + ":" + Joints(s))));
                Assert.Equal(new float[] { 0, 2000 }, Steels(c).Select(s => s.X));
            }
            Directory.Delete(dir, true);
            // A node that sets nothing is no joint datum; a missing joint type reads as 1.
            XmlWriteNode node = new XmlWriteNode("n");
            node.Add("ID", 7);
            // GetTempFileName creates a new file, which both writes then overwrite.
            File.WriteAllBytes(file = Path.GetTempFileName(), node.GetBytes());
            Assert.Null(LinkData.ReadFile(XmlReadNode.OpenFile(file)));
            node.Add("LEN", 900);
            File.WriteAllBytes(file, node.GetBytes());
            Assert.Equal(1, LinkData.ReadFile(XmlReadNode.OpenFile(file)).JtType);
            File.Delete(file);
        }

        [Fact]
        public void DrawnToCadTheFloorLevelsSpanTheBarsAndTheLeftmostBarStandsAtThePickedPoint()
        {
            // C25 stands at 3000 and C20 at 1000; host.Answer supplies 10000,20000 as the point
            // picked in the drawing.
            Building(new FloorGridView.JB_ZJ_X("C25", 3000), new FloorGridView.JB_ZJ_X("C20", 1000));
            AcadHost.Host host = new AcadHost.Host("p49.dwg");
            host.Answer("10000,20000");
            Forming.Forming c;
            using (SignalForm f = Open(out c))
                Get<ToolStripButton>(f, "toolStripButton5").PerformClick();            // 生成到CAD
            string drawn = host.Listing();
            // The levels 0 … 9000 run from 2000 left of the picked point to 1000 past the rightmost bar.
            for (int y = 20000; y <= 29000; y += 3000)
                Assert.Contains("(8000," + y + ",0)-(13000," + y + ",0)", drawn);
            // With the leftmost bar, X 1000, at x 10000, a world X maps to X + 9000, so the levels
            // run from 8000 to 3000 + 9000 + 1000 = 13000. Four lines start at 8000, one per level
            // 0, 3000, 6000 and 9000.
            Assert.Equal(4, drawn.Split('\n').Count(l => l.Contains("(8000,")));
            // The leftmost bar is drawn on layer 0 as a polyline up from the picked point to
            // 28950, 50 below the top level.
            Assert.Contains("Polyline layer=0 (10000,20000,0) (10000,28950,0)", drawn);
        }

        [Fact]
        public void ArcsDrawnToCadHaveTheirCentreOnTheBulgesSide()
        {
            AcadHost.Host host = new AcadHost.Host("arcs.dwg");
            // ComOutToCad is given an offset of (100, 200), which moves the chord from (0, 0)–(10,
            // 0) to (100, 200)–(110, 200).
            ComOutToCad c = new ComOutToCad(Grand.CAD.AcadApption.Connect().ActiveDocument, 100, 200);
            c.DrawArc(new Pointf(0, 0), new Pointf(10, 0), 0.2f);                 // 45°, sagging below the chord
            c.DrawArc(new Pointf(0, 0), new Pointf(10, 0), 1f);                   // a half circle
            string[] arcs = host.Listing().Split('\n').Where(l => l.Contains("] Arc ")).ToArray();
            Assert.Equal(2, arcs.Length);
            // A bulge b spans 4·atan b: 0.2 gives 0.790 rad. On a chord of 10 the radius is 5 /
            // sin 0.395 ≈ 13, the centre sits 13 · cos 0.395 ≈ 12 from the chord midpoint (105,
            // 200), and the angles 4.318 to 5.107 differ by that 0.790.
            Assert.Contains("(105,212,0) r=13 4.318..5.107", arcs[0]);
            // A bulge of 1 is a half circle: radius 5 with its centre on the chord midpoint and a
            // start angle of π.
            Assert.Contains("(105,200,0) r=5 3.142..", arcs[1]);
        }
    }
}
