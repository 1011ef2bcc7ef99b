/*
 * Exercises the two MDI host windows, EForm and MForm, without running their full constructors.
 * Window allocates an instance with no constructor run, runs only Form's parameterless constructor
 * and InitializeComponent, then injects a shared FileCatalog and an empty title by reflection. Set
 * and Call reach private fields and methods by name, so renaming those members breaks these tests
 * at run time rather than at compile time. Each test drives a private handler (Undo/Redo,
 * SaveFile2/myOpenFile2, Button_File_Click) and checks the drawing, tree or project it leaves,
 * deleting any temporary folders it made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using BasePlate;
using EControls;
using EvroZo;
using Grand;
using Snow;
using Xunit;

namespace BasePlateTests
{
    public class HostEditTests
    {
        /// <summary>
        /// Covers private and public instance members, since the fields and handlers reached are
        /// not all public; static members fall outside it, hence the separate flags for m_Keeper.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        /// <summary>
        /// Shared by every test in the process: the first Window call creates it and later calls
        /// reuse it.
        /// </summary>
        static FileCatalog catalog;

        // The windows' constructors stop at the licence check: a window gets only its base Form and its designer controls.
        static T Window<T>() where T : Form
        {
            // Create runs only while the static m_Keeper is still null, so the first window in the
            // process writes its config to a temp file and later windows reuse that keeper.
            if (typeof(Grand.ConfigKeeper).GetField("m_Keeper", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) == null)
                Grand.ConfigKeeper.Create(Path.Combine(Path.GetTempPath(), "baseplate_test_config.xml"));
            // GetUninitializedObject leaves every field at its default and runs no constructor, so
            // T's own constructor is skipped.
            var f = (T)FormatterServices.GetUninitializedObject(typeof(T));
            // Running Form's constructor on the existing instance builds the base Form state that
            // InitializeComponent needs before it adds the designer controls.
            typeof(Form).GetConstructor(Type.EmptyTypes).Invoke(f, null);
            typeof(T).GetMethod("InitializeComponent", Any).Invoke(f, null);
            // FileCatalog allows one instance per process.
            Set(f, "FileCatalog", catalog = catalog ?? new FileCatalog(new EFormMDI(), null));
            // Without a constructor run, title would still be null; it gets an empty string
            // instead.
            Set(f, "title", "");
            return f;
        }

        /// <summary>
        /// A misspelt field or method name yields a null FieldInfo or MethodInfo and so a
        /// NullReferenceException; exceptions thrown inside Call's target arrive wrapped in
        /// TargetInvocationException.
        /// </summary>
        static void Set(object o, string field, object v) { o.GetType().GetField(field, Any).SetValue(o, v); }
        static object Call(object o, string method, params object[] args) { return o.GetType().GetMethod(method, Any).Invoke(o, args); }
        /// <summary>
        /// The "N" format gives a GUID without hyphens, so each call gets a fresh folder that no
        /// other test shares.
        /// </summary>
        static string TempDir() { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName; }
        /// <summary>
        /// The end X differs per drawing (100 or 200), which lets the scheme test tell reopened
        /// drawings apart.
        /// </summary>
        static List<Entity> Line(double x) { return new List<Entity> { new AcLine2D(new Point2d(0, 0), new Point2d(x, 100)) }; }

        [Fact]
        public void UndoRedo_OfBothHosts_ReachCurrentDrawingWindow()
        {
            // Both hosts go through the same steps; using disposes each window before the next.
            foreach (Form host in new Form[] { Window<EForm>(), Window<MForm>() })
                using (host)
                {
                    // Adding the JCForm to the host's eFormMDI1 container makes it the drawing
                    // window the host's Undo and Redo act on.
                    var jc = new JCForm(new EvroZo.Drawing(null));
                    ((EFormMDI)host.GetType().GetField("eFormMDI1", Any).GetValue(host)).AddForm(jc);
                    SnowDraw d = jc.GetSnowDraw;
                    // StartRecord and EndRecord bracket the AddEntity as one step, so one Undo
                    // empties the draw and one Redo brings back exactly one entity.
                    d.StartRecord();
                    d.AddEntity(Line(100)[0]);
                    d.EndRecord();
                    Call(host, "Undo");
                    Assert.Empty(d);
                    Call(host, "Redo");
                    Assert.Single(d);
                }
        }

        [Fact]
        public void Scheme_SavedBySaveFile2_ReopensBothDrawingsWithEntities()
        {
            string dir = TempDir(), path = Path.Combine(dir, "scheme.mywpf");
            using (var host = Window<EForm>())
            {
                var project = new EProject(false);
                // GetCurrent is pointed at the same project the host holds, so both routes see one
                // object.
                EProject.GetCurrent = () => project;
                Set(host, "project", project);
                Set(host, "savePath", path);
                project.AddDrawing("A", Line(100));
                project.AddDrawing("B", Line(200));
                Call(host, "SaveFile2", true);

                // Reopening the saved file fills the catalog's private entityTreeView with one
                // node per drawing, in the order they were added.
                Call(host, "myOpenFile2", path);
                var nodes = ((TreeView)typeof(FileCatalog).GetField("entityTreeView", Any).GetValue(catalog)).Nodes.Cast<TreeNode>().ToList();
                Assert.Equal(new[] { "A", "B" }, nodes.Select(n => n.Text));
                // SetAndReShow per node returns that drawing; Show gives its window, whose single
                // line ends at X 100 for A and 200 for B.
                var drawings = nodes.Select(n => (EvroZo.Drawing)Call(catalog, "SetAndReShow", n)).ToList();
                Assert.Equal(new[] { 100.0, 200.0 }, drawings.Select(g => ((AcLine2D)g.Show().GetSnowDraw.Single()).End.X));
                // The catalog outlives this test, so the shown window is closed here.
                catalog.CloseForm();
            }
            // myOpenFile2 keeps a copy of the scheme folder beside the program (here the test host).
            foreach (string copy in Directory.GetDirectories(Path.Combine(Application.StartupPath, "打开文件缓存"), Path.GetFileName(dir) + "*"))
                Directory.Delete(copy, true);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void MForm_RecentFileClick_OpensRecordedProject()
        {
            string path = Path.Combine(TempDir(), "plan.eb");
            var saved = new EProject(true);
            saved.AddDrawing("A", Line(100));
            saved.SaveFile(path);
            using (var host = Window<MForm>())
            {
                // The host starts with a different, empty project, so the assertions pass only if
                // the click replaced it with the file's.
                Set(host, "project", new EProject(true));
                // The ribbon button's Text carries the file path and the button itself is passed
                // as sender.
                Call(host, "Button_File_Click", new OfficeToolStrip.RibbonButton { Text = path }, EventArgs.Empty);
                EProject opened = (EProject)host.GetType().GetField("project", Any).GetValue(host);
                Assert.Equal("A", opened.DrawingS.Single().Name);
                Assert.Single(opened.DrawingS[0].EntityS);
            }
            Directory.Delete(Path.GetDirectoryName(path), true);
        }
    }
}
