using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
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
    /// <summary>011's outputs: the rebar schedule, a region's print preview, the DWG export.</summary>
    public class OutputTests : IClassFixture<MainWindow>, IDisposable
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        readonly MainWindow window;
        readonly SnowDraw sd;
        readonly int version = PillarForm.CreateVersion;

        public OutputTests(MainWindow window)
        {
            this.window = window;
            sd = window.Get<SnowDraw>("sd");
            ShapeWare.ShapeWareSet = new ShapeWare();
            // A new project's: the joints come from the building's own list (none: 斜直), not from the table
            // an earlier project's connection window left in SearchJieTou.
            PillarForm.CreateVersion = 1;
        }

        public void Dispose() { PillarForm.CreateVersion = version; }

        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 3000 && !done(); i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.True(done());
        }

        /// <summary>Opens a floor (0-3000) holding a column of each detail given, 5000 apart, and the plan's entities.</summary>
        PillarFloor Floor(Shape[] details, params Entity[] plan)
        {
            sd.LoadEntityS(new List<Entity>());
            FloorGridView b = PillarForm.FloorGridView = new FloorGridView();
            PillarFloor f = new PillarFloor("1") { Building = b };
            b.AddFloor(f);
            foreach (Shape d in details)
            {
                StickEntity st = new StickEntity { Floor = f, Point = new Point2d(f.Ents.Count * 5000, 0), Name = d.Name };   // as placing names it
                st.Shape = new StickShape(st, d);
                f.Ents.Add(st);
            }
            f.Ents.AddRange(plan);
            typeof(PillarForm).GetMethod("_DoubleClickFloor", Any).Invoke(window.Form, new object[] { f });
            return f;
        }

        static Shape[] KZ1KZ2()
        {
            Shape kz1 = PlacementTests.Detail("KZ1"), kz2 = PlacementTests.Detail("KZ2");
            kz2.Verts = new[] { new PillarVert(new Pointf(100, 100), (JB_ZJ)"C25") };
            return new[] { kz1, kz2 };
        }

        /// <summary>Runs run while the schedule's choice is answered with answer; returns the group heads and bar rows
        /// (cells joined by |) of the book written (read while the box showing its path is up) and its picture count.</summary>
        internal static Tuple<string[], int> Schedule(DialogResult answer, Action run)
        {
            string book = null;
            using (PatternFormTests.Answer(f =>
            {
                if (f is PrintTableForm) { f.DialogResult = answer; return; }
                string path = (string)f.GetType().GetField("msgbox_text", Any)?.GetValue(f);
                book = File.Exists(path) ? File.ReadAllText(path) : "" + path;
                f.Close();
            }))
            {
                run();
                Until(() => book != null);
            }
            string[] rows = Regex.Matches(book, "<tr><(?:th colspan=\"9\"|td)>(.*?)</t[dh]></tr>").Cast<Match>().Where(m => !m.Value.Contains("<img"))
                .Select(m => Regex.Replace(m.Groups[1].Value, "</t[dh]><t[dh]>", "|")).ToArray();
            return Tuple.Create(rows, Regex.Matches(book, "<tr><td colspan=\"9\"><img").Count);
        }

        [Fact]
        public void ScheduleOfTheFloorMergesEqualColumnsAndListsTheirBars()
        {
            Shape[] d = KZ1KZ2();
            Floor(new[] { d[0], d[1], d[0] });
            var book = Schedule(DialogResult.Yes, () => window.Get<ToolStripButton>("toolStripButton17").PerformClick());
            // Two groups, each opened by its picture; the merged one counts 2 pieces: grade/diameter, ends and length, count, pieces, total.
            Assert.Equal(2, book.Item2);
            Assert.Equal(new[] { "KZ1*2共", "|C20|虚线|斜直 3000 定 490|1|2|2|կ1|", "KZ2", "|C25|虚线|斜直 3000 定 490|1|1|1|կ1|" }, book.Item1);
        }

        [Fact]
        public void ExtraStirrupsSpreadOverTheGroupsAddUpToTheTypedChange()
        {
            Assert.Equal(new[] { 3, 3, 2 }, new GuJinNumChangeForm.RowData { mNumChange = 8 }.GetNumChange(3));
            Assert.Equal(new[] { -3, -2, -2 }, new GuJinNumChangeForm.RowData { mNumChange = -7 }.GetNumChange(3));
        }

        [Fact]
        public void PickingLabelsAndColumnsSchedulesOnlyTheColumns()
        {
            PillarFloor f = Floor(KZ1KZ2());
            AcText label = new AcText("KZ2", new Point3d(5000, 1000, 0), 200);
            f.Ents.Add(label);
            var book = Schedule(DialogResult.OK, () =>
            {
                window.Get<ToolStripButton>("toolStripButton17").PerformClick();
                Until(() => typeof(SnowDraw).GetField("tool", Any).GetValue(sd).GetType().Name != "IdleTool");
                sd.AddSelection(new List<Entity> { f.Ents.GetStickEnts()[0], label }, false);
                typeof(SnowDraw).GetMethod("OnMouseDown", Any).Invoke(sd, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
            });
            Assert.Equal(new[] { "KZ1", "|C20|虚线|斜直 3000 定 490|1|1|1|կ1|" }, book.Item1);
        }

        /// <summary>插筋一次到顶 on the column picked, then the schedule of the open floor.</summary>
        string[] ChaJinDaoDingSchedule(StickEntity picked)
        {
            window.Get<ToolStripMenuItem>("插筋一次到顶ToolStripMenuItem").PerformClick();
            Until(() => typeof(SnowDraw).GetField("tool", Any).GetValue(sd).GetType().Name != "IdleTool");
            sd.AddSelection(new List<Entity> { picked }, false);
            typeof(SnowDraw).GetMethod("OnMouseDown", Any).Invoke(sd, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
            CommandEnded();
            return FloorSchedule();
        }

        void CommandEnded() { Until(() => !((Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(sd)).IsAlive); }

        /// <summary>The schedule of the open floor (its button, answered Yes).</summary>
        string[] FloorSchedule() { return Schedule(DialogResult.Yes, () => window.Get<ToolStripButton>("toolStripButton17").PerformClick()).Item1; }

        [Fact]
        public void AfterChaJinDaoDingALoneColumnsBarIsStillOnTheScheduleUndoGivesBackItsJointRedoTakesItAgain()
        {
            PillarFloor f = Floor(new[] { PlacementTests.Detail("KZ1") });
            VertSteel bar = f.Ents.GetStickEnts()[0].Shape.mVerts[0];
            int[] joint = { bar.JieType, bar.JieLength };
            // With nothing below, its bar (now splice type 6, shown with no bottom mark) is listed on its own floor.
            Assert.Equal(new[] { "KZ1", "|C20|虚线|3000 定 490|1|1|1|կ1|" }, ChaJinDaoDingSchedule(f.Ents.GetStickEnts()[0]));
            window.Get<ToolStripButton>("toolStripButton15").PerformClick();   // undo
            CommandEnded();
            Assert.Equal(joint, new[] { bar.JieType, bar.JieLength });
            Assert.Equal(new[] { "KZ1", "|C20|虚线|斜直 3000 定 490|1|1|1|կ1|" }, FloorSchedule());
            window.Get<ToolStripButton>("toolStripButton16").PerformClick();   // redo
            CommandEnded();
            Assert.Equal(new[] { 6, 0 }, new[] { bar.JieType, bar.JieLength });
        }

        [Fact]
        public void AfterChaJinDaoDingABarStillAStarterOverTheColumnBelowIsListedOnceWithTheBarBelow()
        {
            PillarFloor f1 = Floor(new[] { PlacementTests.Detail("KZ1") }), f2 = new PillarFloor("2") { Building = f1.Building };
            f1.Building.AddFloor(f2);
            f1.Ents.GetStickEnts()[0].Shape.mVerts[0].SetWanGouLen(0, true);   // below a floor, as placed: no top hook
            // Floor 2's column over it, as one placed before it: its bar is still a starter (not joined to the bar below).
            StickEntity up = new StickEntity { Floor = f2, Point = new Point2d(0, 0), Name = "KZ1" };
            up.Shape = new StickShape(up, ShapeWare.ShapeWareSet[0]);
            up.Shape.mVerts[0].SetChaLen(f2, 800);
            f2.Ents.Add(up);
            typeof(PillarForm).GetMethod("_DoubleClickFloor", Any).Invoke(window.Form, new object[] { f2 });
            // The bar below finds it and adds its length, so floor 2 lists no bar of it.
            Assert.Equal(new[] { "KZ1" }, ChaJinDaoDingSchedule(up));
            typeof(PillarForm).GetMethod("_DoubleClickFloor", Any).Invoke(window.Form, new object[] { f1 });
            Assert.Equal(new[] { "KZ1", "|C20|虚线|斜直 6000 定 490|1|1|1|կ1|" }, FloorSchedule());
        }

        [Fact]
        public void ScheduleRowPictureDrawsTheBarRightOfItsTextsWidth()
        {
            PillarFloor f = Floor(new[] { PlacementTests.Detail("KZ1") });
            OutBook.Pillar p = new OutBook.Pillar(f.Ents.GetStickEnts()[0], new OutBook());
            p.ToTable(null, 1);
            EImage image = new EImage();
            p.DrawSteelBook(image, 0, new Pointf());
            // "1⑴1C20，", then 10 on the bar's 30 long line; the bar's end lengths and length follow.
            double text = Rain.TextStyle.DrawString(new EImage(), "1⑴1" + ((JB_ZJ)"C20").RepString + "，", new Pointf(), 15f, 0, 0.7f, 4);
            Assert.InRange(image.Width, text + 40, text + 80);
        }

        /// <summary>Answers the canvas's next prompt with a click at the drawing point (x, y).</summary>
        void Click(double x, double y)
        {
            Until(() => typeof(SnowDraw).GetField("tool", Any).GetValue(sd).GetType().Name != "IdleTool");
            System.Drawing.Point p = sd.FormPoint(new Point3d(x, y, 0));
            typeof(SnowDraw).GetMethod("OnMouseMove", Any).Invoke(sd, new object[] { new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0) });
            typeof(SnowDraw).GetMethod("OnMouseDown", Any).Invoke(sd, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
        }

        [Fact]
        public void PrintingARegionPreviewsTheEntitiesInIt()
        {
            AcLine2D inside = new AcLine2D(new Point2d(0, 0), new Point2d(1000, 0)), outside = new AcLine2D(new Point2d(0, 5000), new Point2d(1000, 5000));
            Floor(new Shape[0], inside, outside);
            List<Entity> shown = null;
            using (PatternFormTests.Answer(m =>
            {
                if (m is PrintForm && shown == null) shown = (List<Entity>)typeof(PrintForm).GetField("mEnts", Any).GetValue(m);
                m.BeginInvoke(new Action(m.Close));
            }))
            {
                window.Get<ToolStripButton>("toolStripButton43").PerformClick();
                Click(-500, -500);
                Click(2000, 1000);
                Until(() => shown != null);
            }
            Assert.Equal(new Entity[] { inside }, shown);
        }

        /// <summary>The file name the last export's save dialog offered.</summary>
        string offered;

        /// <summary>Whether the file dialog's listing thread still runs (two at once can spin in Mono's shared icon tables, and
        /// one that ends after its dialog closed fails).</summary>
        internal static bool Listing(ListView files)
        {
            object vfs = files.GetType().GetField("vfs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(files);
            Thread worker = (Thread)vfs.GetType().GetField("worker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(vfs);
            return worker != null && worker.IsAlive;
        }

        /// <summary>另存为DWG with 去掉构件 as given. The save dialog opens in the program's folder; once that listing is done, it is
        /// moved (as a pick of a folder does: Mono's save dialog takes a typed folder for the file) to a folder of our own that
        /// stays, and once that one is listed, given the file there, its click posted. So the dialog records a small folder that
        /// stays as its last one: a later dialog starting in the program's 172 files overlapped its listings and hung.
        /// Returns the drawing read back.</summary>
        List<Entity> ExportDwg(bool plain)
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pillar_dwg_export")).FullName, path = Path.Combine(dir, "plan.dxf");
            File.WriteAllText(Path.Combine(dir, "listed"), "");
            File.Delete(path);                                                  // (an existing file is asked about first)
            int ticks = 0;
            using (PatternFormTests.Answer(m =>
            {
                if (m is PrintTableForm) { m.Controls[0].Controls.OfType<RadioButton>().Single().Checked = plain; m.DialogResult = DialogResult.OK; return; }
                ComboBox name = m.Controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                if (name == null || ++ticks > 200) { m.BeginInvoke(new Action(m.Close)); return; }   // a message box, or no listing: the export fails
                ListView files = m.Controls.OfType<ListView>().Single();
                if (ticks < 4 || name.Text == path || files.Items.Count == 0 || Listing(files)) return;   // (acting on a dialog just shown hung at times)
                if (offered == null)
                {
                    offered = name.Text;
                    MethodInfo move = files.GetType().GetMethod("ChangeDirectory", new[] { typeof(object), typeof(string) });
                    m.BeginInvoke(new Action(() => move.Invoke(files, new object[] { null, dir })));
                }
                else if (files.Items.Cast<ListViewItem>().Any(i => i.Text == "listed"))
                {
                    name.Text = path;
                    m.BeginInvoke(new Action(((Button)m.AcceptButton).PerformClick));
                }
            }))
                typeof(PillarForm).GetMethod("另存为DWGToolStripMenuItem_Click", Any).Invoke(window.Form, new object[] { null, EventArgs.Empty });
            using (SnowDraw read = new SnowDraw())
            {
                Assert.True(read.OpenDwg(path));
                List<Entity> ents = new List<Entity>();
                read.ForEach(ents.Add);
                return ents;
            }
        }

        [Fact]
        public void DwgExportHoldsThePlanAndAScheduleFigurePerColumnOrPlainColumns()
        {
            Shape kz1 = PlacementTests.Detail("KZ1");
            Floor(new[] { kz1, kz1 }, new AcLine2D(new Point2d(-1000, -1000), new Point2d(9000, -1000)));
            List<Entity> figures = ExportDwg(false);
            Assert.Equal("剖面图" + PillarForm.FloorGridView.Name + "-1", offered);
            offered = null;
            List<Entity> plain = ExportDwg(true);
            Assert.Equal(0, StickEntity.DwgMode);
            Func<List<Entity>, string, int> texts = (d, t) => d.OfType<IText>().Count(x => x.Text == t);
            // The plan line in both; a schedule figure per column (its bar's lengths 3000 and 490), or the columns as drawn on the floor (标高:).
            Assert.Single(figures.OfType<AcLine2D>());
            Assert.Single(plain.OfType<AcLine2D>());
            Assert.Equal(new[] { 2, 2, 0 }, new[] { texts(figures, "3000"), texts(figures, "490"), texts(figures, "标高:") });
            Assert.Equal(new[] { 0, 0, 2 }, new[] { texts(plain, "3000"), texts(plain, "490"), texts(plain, "标高:") });
        }
    }
}
