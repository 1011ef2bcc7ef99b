/*
 * Round-trips a project through the main window: New, floors, settings, library import, Save,
 * auto-save and Save As, then reading it back through OpenFile and the recent-files menu. Other
 * tests cover OpenFile refusing a wrong root or version, skipping a floor whose file is gone, a
 * save stopped by a repeated floor name, Helper.SaveFile leaving files alone, and the HistoryPath
 * list. Dialogs are answered through OpenWindows.Answering. Reopen empties the static building and
 * library first, so every value checked must have come from disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Grand;
using PillarOper;
using PillarProject;
using Snow;
using Xunit;

namespace PillarProjectTests
{
    public partial class MainWindowTests
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        /// <summary>
        /// Reads a private field of a form, such as a dialog's text box or button.
        /// </summary>
        static object Field(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }

        /// <summary>
        /// Invokes a PillarForm method by name on the main window's form, private methods included.
        /// </summary>
        object Call(string method, params object[] args) { return typeof(PillarForm).GetMethod(method, Any).Invoke(window.Form, args); }

        /// <summary>Runs run while a timer hands every modal window to answer and closes what it leaves open.</summary>
        static void Answering(Action<Form> answer, Action run)
        {
            // A form still visible after answer is closed, so an answer only has to fill in
            // values.
            using (OpenWindows.Answering(f => { answer(f); if (f.Visible) f.Close(); })) run();
        }

        static string NewFolder()
        {
            // The project- prefix and a fresh GUID keep runs apart, and the cleanup at the end
            // finds copies by the same prefix.
            string dir = Path.Combine(Path.GetTempPath(), "project-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static Shape Detail(string name) { return new Shape { mName = name, mJB = JB_2ZJ_2JJ_BTE.J }; }

        void Reopen(Action open)
        {
            // The old grid view leaves its parent and the static building and library are emptied,
            // so whatever open shows was read from disk.
            PillarForm.FloorGridView.Parent.Controls.Remove(PillarForm.FloorGridView);
            PillarForm.FloorGridView = null;
            ShapeWare.ShapeWareSet = new ShapeWare();
            open();
        }

        [Fact]
        public void NewProjectIsSavedSavedAsAndOpenedBackWithFloorsEntitiesSettingsAndLibrary()
        {
            // The project in each folder is named after that folder: p in root first, then q in
            // other for Save As.
            string root = NewFolder(), other = NewFolder(), p = Path.GetFileName(root), q = Path.GetFileName(other), name = p;
            FloorGridView b = null;
            // OpenFileForm (新建, 另存为) gets name and folder, SettingFormA a thickness; message boxes are confirmed.
            Answering(f =>
            {
                // OpenFileForm takes the project name and folder and is confirmed with button2.
                // While name is p it gets root, and after the switch to q it gets other.
                if (f is OpenFileForm)
                {
                    ((TextBox)Field(f, "textBox1")).Text = name;
                    ((TextBox)Field(f, "textBox2")).Text = name == p ? root : other;
                    ((Button)Field(f, "button2")).PerformClick();
                }
                else if (f is SettingFormA)
                {
                    ((SettingFloor)Field(f, "mSetting")).InLenght = 650;
                    ((Button)Field(f, "button1")).PerformClick();
                }
                else f.DialogResult = DialogResult.OK;
            }, () =>
            {
                window.Get<ToolStripMenuItem>("新建ToolStripMenuItem").PerformClick();
                b = PillarForm.FloorGridView;
                // Creates three floors with heights 4500, 3300 and 3000. The Level of each is
                // compared after reopening.
                for (int i = 0; i < 3; i++) window.Get<ToolStripMenuItem>("添加ToolStripMenuItem").PerformClick();
                b[0].Height = 4500; b[1].Height = 3300; b[2].Height = 3000;
                b[1].Ents.Add(new DbLine(new Point3d(0, 0, 0), new Point3d(1000, 0, 0)));
                // This opens SettingFormA, whose answer sets InLenght to 650. After reopening, the
                // building's mThick must be 650.
                window.Get<ToolStripMenuItem>("设置ToolStripMenuItem2").PerformClick();
                b.mJieTouString = "C-18-3<4,L-20-2";
                // The library comes in through 导入柱大样库; a detail made afterwards is kept too.
                string lib = Path.Combine(NewFolder(), "lib.wad");
                ShapeWare picked = new ShapeWare();
                picked.Add(Detail("KZ1"));
                picked.Write(lib);
                // CopyZhuDaYangFile imports the written library. KZ2 is then added straight to the
                // set, and both details must be saved.
                Call("CopyZhuDaYangFile", lib);
                ShapeWare.ShapeWareSet.Add(Detail("KZ2"));
                window.Get<ToolStripMenuItem>("保存ToolStripMenuItem").PerformClick();
                // These bars are added after the explicit save, so the first folder can only hold
                // them through the auto-save from timer1_Tick.
                b.SignalSteels.Add(new FloorGridView.JB_ZJ_X("C20", 150));
                Call("timer1_Tick", null, EventArgs.Empty); // the auto-save prompt, confirmed
                name = q;
                window.Get<ToolStripMenuItem>("另存为ToolStripMenuItem").PerformClick();
            });

            // The first folder holds exactly one library file, ShapeWare.wad.
            Assert.Equal(new[] { "ShapeWare.wad" }, Directory.GetFiles(root, "*.wad").Select(Path.GetFileName)); // the one OpenFile reads

            Action check = () =>
            {
                FloorGridView r = PillarForm.FloorGridView;
                // Joins the name, height and level of each floor into one string, in floor order.
                Func<FloorGridView, string> rows = g => string.Join(",", Enumerable.Range(0, g.Count).Select(i => g[i].Name + "/" + g[i].Height + "/" + g[i].Level));
                Assert.Equal(rows(b), rows(r));
                Assert.IsType<DbLine>(r[1].Ents.Single());
                Assert.Equal(650, r.mThick);
                Assert.Equal("C-18-3<4,L-20-2", r.mJieTouString);
                Assert.Equal("C20/150", string.Join(",", r.SignalSteels.Select(s => s.JB + "/" + s.X)));
                Assert.Equal("KZ1,KZ2", string.Join(",", Enumerable.Range(0, ShapeWare.ShapeWareSet.Count).Select(i => ShapeWare.ShapeWareSet[i].mName)));
            };
            // Save As put the project in a subfolder named q, with q.xml inside it.
            Reopen(() => Call("OpenFile", Path.Combine(other, q, q + ".xml")));
            check();
            Assert.Equal(Path.Combine(other, q), window.Form.PathString);
            // 新建 put the project on the recent list; opening it from there reads the first save.
            Reopen(() => window.Get<ToolStripMenuItem>("aaaToolStripMenuItem").DropDownItems.Cast<ToolStripItem>()
                .Single(i => i.Text == Path.Combine(root, p + ".xml")).PerformClick());
            // The same checks run on the first folder's copy, opened by its full path from the
            // recent list.
            check();
            // Opening with a library keeps a dated copy of the project folder beside the program.
            foreach (string copy in Directory.GetDirectories(Path.Combine(Application.StartupPath, "System"), "project-*"))
                Directory.Delete(copy, true);
        }

        [Fact]
        public void OpenRefusesAnotherRootOrANewerVersionAndARepeatedFloorNameStopsTheSave()
        {
            string dir = NewFolder(), file = Path.Combine(dir, "a.xml");
            // First comes a file with another root element, then one rooted at PillarBuilding with
            // a higher Version. OpenFile must throw on both.
            foreach (var root in new[] { Tuple.Create("BuildFile", 211025), Tuple.Create("PillarBuilding", 211026) })
            {
                XmlWriteNode node = new XmlWriteNode(root.Item1);
                node.Add("Version", root.Item2);
                node.SaveFile(file);
                Assert.ThrowsAny<Exception>(() => new FloorGridView().OpenFile(file));
            }
            File.Delete(file);
            PillarForm.FloorGridView = new FloorGridView { Name = "R" };
            // Adds two floors, both named 1.
            for (int i = 0; i < 2; i++) PillarForm.FloorGridView.AddFloor(new PillarFloor("1") { Building = PillarForm.FloorGridView });
            window.Form.SetBuilding(dir);
            Answering(f => { }, () => window.Get<ToolStripMenuItem>("保存ToolStripMenuItem").PerformClick());
            // The repeated name stops the save before anything is written to the folder.
            Assert.Empty(Directory.GetFileSystemEntries(dir));
        }

        [Fact]
        public void OpenSkipsOnlyAFloorWhoseFileIsMissingAndReadsTheFloorsAndSettingsAfterIt()
        {
            string dir = NewFolder(), xml = Path.Combine(dir, "b.xml"), floors = Path.Combine(dir, "b");
            FloorGridView b = PillarForm.FloorGridView = new FloorGridView { Name = "b" };
            foreach (string n in new[] { "1", "2", "3" }) b.AddFloor(new PillarFloor(n) { Building = b });
            b.mThick = 650;
            XmlWriteNode node = new XmlWriteNode("PillarBuilding");
            // WriteDire writes the building's index into the XML node. SaveFile then writes each
            // floor's own file under folder b.
            b.WriteDire(node, "");
            node.SaveFile(xml);
            Directory.CreateDirectory(floors);
            b.SaveFile(floors);
            // Deletes the file of floor 2 only, found by its name and the floor-file suffix.
            File.Delete(Directory.GetFiles(dir, "*" + PillarFileHelper.Subfix, SearchOption.AllDirectories).Single(p => p.EndsWith("2" + PillarFileHelper.Subfix)));

            FloorGridView r = new FloorGridView();
            Answering(f => { }, () => r.OpenFile(xml));                      // the missing floor's message
            // Floor 2 is skipped, but the floors after it are still read, 3 then 1 in the order
            // OpenFile lists them, and so is mThick.
            Assert.Equal("3,1", string.Join(",", Enumerable.Range(0, r.Count).Select(i => r[i].Name)));
            Assert.Equal(650, r.mThick);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void HelperSaveFileKeepsAnUnchangedFileAndTheOldFileWhenTheNewStartsWithZeros()
        {
            string file = Path.Combine(NewFolder(), "a.bin");
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            File.SetLastWriteTimeUtc(file, new DateTime(2000, 1, 1));
            // With the same bytes, SaveFile returns true and leaves the file untouched, so its old
            // write time stays.
            Assert.True(PillarProject.Helper.SaveFile(new FStream(new byte[] { 1, 2, 3 }), file));
            Assert.Equal(2000, File.GetLastWriteTimeUtc(file).Year);
            // New content of 1200 zero bytes makes it return false and keep the old bytes.
            Assert.False(PillarProject.Helper.SaveFile(new FStream(new byte[1200]), file));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(file));
        }

        [Fact]
        public void RecentListMovesAKnownPathToTheFrontKeepsTenAndDropsMissingFilesAtStart()
        {
            string dir = NewFolder();
            string[] files = Enumerable.Range(0, 11).Select(i => Path.Combine(dir, i + ".xml")).ToArray();
            foreach (string f in files) File.WriteAllText(f, "");
            // Seeds one existing path and one missing one. The missing path is dropped when the
            // list is built.
            ConfigKeeper.SetValues("HistoryPath", new[] { files[0], Path.Combine(dir, "gone.xml") });
            Type type = typeof(PillarForm).GetNestedType("HistoryPath", BindingFlags.NonPublic);
            ToolStripMenuItem menu = new ToolStripMenuItem();
            // HistoryPath is private and nested in PillarForm. It is built with the menu to fill
            // and null.
            object history = Activator.CreateInstance(type, menu, null);
            Func<string[]> shown = () => menu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
            Assert.Equal(new[] { files[0] }, shown());
            for (int i = 1; i < 11; i++) type.GetMethod("Add").Invoke(history, new object[] { files[i] });
            // Adding ten more paths makes eleven. The list keeps the ten newest, newest first, so
            // files[0] falls off.
            Assert.Equal(files.Skip(1).Reverse(), shown());
            type.GetMethod("Add").Invoke(history, new object[] { files[5] });
            // Adding a known path moves it to the front without making a second entry.
            Assert.Equal(new[] { files[5] }.Concat(files.Skip(1).Reverse().Where(f => f != files[5])), shown());
        }
    }
}
