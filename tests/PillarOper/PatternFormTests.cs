using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Grand;
using PillarOper;
using Xunit;

namespace PillarOperTests
{
    /// <summary>The column-detail editor (柱大样), opened directly behind the licence check; its canvas tools answered by synthetic clicks.</summary>
    public class PatternFormTests
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        internal static T Get<T>(object o, string f) { return (T)o.GetType().GetField(f, Any).GetValue(o); }
        internal static void Pump(Func<bool> done, int ms = 3000)
        {
            for (var w = Stopwatch.StartNew(); !done() && w.ElapsedMilliseconds < ms; Thread.Sleep(10)) Application.DoEvents();
        }
        internal static void Press(PatternForm f, string item) { Get<ToolStripItem>(f, item).PerformClick(); Application.DoEvents(); }

        /// <summary>A click at world (x, y) once the running command waits for input; the canvas shows 0.5 pixel a unit.</summary>
        internal static void Click(PatternForm f, float x, float y, MouseButtons b = MouseButtons.Left)
        {
            var c = Get<Forming.Forming>(f, "forming1");
            Func<string> tool = () => typeof(Forming.Forming).GetField("mTool", Any).GetValue(c).GetType().Name;
            Pump(() => tool() != "Operate");
            Pointf p = c.GetMatrix() * new Pointf(x, y);
            typeof(Control).GetMethod("OnMouseDown", Any).Invoke(c, new object[] { new MouseEventArgs(b, 1, (int)p.X, (int)p.Y, 0) });
            Pump(() => false, 30);
        }

        /// <summary>Answers every modal window (message boxes, dialogs) with answer until disposed.</summary>
        internal static IDisposable Answer(Action<Form> answer)
        {
            return OpenWindows.Answering(answer, 50);
        }

        static PatternForm Open()
        {
            if (typeof(ConfigKeeper).GetField("m_Keeper", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) == null)
                ConfigKeeper.Create(Path.Combine(Path.GetTempPath(), "pattern_test_config.xml"));
            ShapeWare.ShapeWareSet = new ShapeWare();
            var f = new PatternForm(IntPtr.Zero);
            f.Show();
            Application.DoEvents();
            return f;
        }

        /// <summary>Picks the named template from the 模板 list, which adds it to the library and shows it.</summary>
        static void Template(PatternForm f, string name)
        {
            Press(f, "toolStripButton2");
            var tree = (TempTreeView)((ToolStripControlHost)Get<ListComboBox>(f, "mListComboBox").Items[0]).Control;
            var view = Get<TreeView>(tree, "treeView1");
            Pump(() => view.IsHandleCreated);
            var r = view.Nodes.Cast<TreeNode>().First(n => n.Text == name).Bounds;
            typeof(TempTreeView).GetMethod("treeView1_MouseDown", Any).Invoke(tree, new object[] { view, new MouseEventArgs(MouseButtons.Left, 1, r.X + 2, r.Y + r.Height / 2, 0) });
            Get<Forming.Forming>(f, "forming1").SetMatrix(MatrixF.Scale(0.5f, -0.5f) * MatrixF.Translation(100, 400));
        }

        /// <summary>主筋 with the spec typed in the diameter box, over a window around the outline's corners.</summary>
        static void Corners(PatternForm f, string spec)
        {
            Get<DiamComBox>(f, "diamComBox").Text = spec;
            Press(f, "toolStripButton8");
            Click(f, -50, -50); Click(f, 550, 550); Click(f, 0, 0, MouseButtons.Right);
        }

        /// <summary>Types value into the property grid's row label, as the user does.</summary>
        static void Set(PatternForm f, string label, string value)
        {
            GridItem g = Get<PropertyGrid>(f, "propertyGrid1").SelectedGridItem;
            while (g.Parent != null) g = g.Parent;
            Func<GridItem, System.Collections.Generic.IEnumerable<GridItem>> all = null;
            all = i => new[] { i }.Concat(i.GridItems.Cast<GridItem>().SelectMany(all));
            GridItem row = all(g).First(i => i.Label == label);
            row.GetType().GetMethod("SetValue", Any).Invoke(row, new object[] { value, null });
        }

        static byte[] Bytes(Shape s) { var fs = new FStream(); s.Write(fs); return fs.ToArray(); }

        [Fact]
        public void LibraryNamesDetailsSavesThemAsTemplatesAndCopiesAndDeletesThem()
        {
            string file = Application.StartupPath + "/自定义柱大样/j48.pil";
            using (PatternForm f = Open())
            try
            {
                Template(f, "无");
                Corners(f, "C22");
                TreeView tree = Get<TreeView>(f, "ShapeTreeView");
                Set(f, "起标高", "3"); Set(f, "止标高", "6.6"); Set(f, "名称", "KZ1");
                Assert.Equal("KZ1(3.0 - 6.6", tree.SelectedNode.Text);
                Assert.Equal(new[] { 3000, 6600 }, new[] { PatternForm.Bao_Start, PatternForm.Bao_End });  // defaults for recognized details
                using (Answer(m => { m.Controls.OfType<TextBox>().First().Text = "j48"; ((Button)m.AcceptButton).PerformClick(); }))
                    Press(f, "添加柱ToolStripMenuItem");
                Assert.Equal(Bytes(f.Current), Bytes(Shape.Open(file)));
                Template(f, "j48");                                             // taken back from 模板
                Assert.Equal(2, ShapeWare.ShapeWareSet.Count);
                Assert.Equal(Bytes(ShapeWare.ShapeWareSet[0]), Bytes(f.Current));
                Press(f, "复制ToolStripMenuItem");
                Assert.Equal("KZ1_复制(3.0 - 6.6", tree.Nodes[tree.SelectedNode.Index + 1].Text);
                using (Answer(m => m.DialogResult = DialogResult.Yes))
                    Press(f, "删除ToolStripMenuItem");
                Assert.Equal(new[] { "KZ1(3.0 - 6.6", "KZ1_复制(3.0 - 6.6" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Press(f, "toolStripButton19");                                  // 按标高排列: one group, its levels set at once
                tree.SelectedNode = tree.Nodes[0];
                using (Answer(m => { m.Controls.OfType<TextBox>().Last().Text = "7.2"; ((Button)m.AcceptButton).PerformClick(); }))
                    Press(f, "设置标高ToolStripMenuItem");
                Assert.Equal("3.0 - 7.2(2)", tree.Nodes[0].Text);
                using (Answer(m => m.DialogResult = DialogResult.Yes))
                    Press(f, "删除ToolStripMenuItem1");                         // the group's 删除
                Assert.Equal(0, ShapeWare.ShapeWareSet.Count);
            }
            finally { File.Delete(file); PatternForm.Bao_Start = 1; PatternForm.Bao_End = -1; }
        }

        /// <summary>读取大样文件 of path, each equal detail answered with answer.</summary>
        static void ReadFile(PatternForm f, string path, DialogResult answer)
        {
            bool inFolder = false;
            using (Answer(m =>
            {
                ComboBox name = m.Controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                if (name == null) { m.DialogResult = answer; return; }
                // The folder first (the dialog may open in one gone since), then the file once the folder's listing is in:
                // Mono's listing thread fails on a dialog closed before it ends.
                if (inFolder && !m.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Any(i => i.Text == Path.GetFileName(path))) return;
                name.Text = inFolder ? path : Path.GetDirectoryName(path);
                inFolder = true;
                ((Button)m.AcceptButton).PerformClick();
            }))
                Press(f, "toolStripButton26");
        }

        [Fact]
        public void ReadingALibraryFileAsksBeforeReplacingAnEqualDetail()
        {
            // A folder of its own that stays: the dialog records it as its last folder for the next file dialog.
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pattern_test_library")).FullName, Path.GetRandomFileName() + ".pil");
            using (PatternForm f = Open())
            try
            {
                Template(f, "无");
                Corners(f, "C22");
                Set(f, "起标高", "3"); Set(f, "名称", "KZ1");
                Shape kz1 = f.Current, bare = kz1.Clone(), kz2 = kz1.Clone();
                bare.Verts = null;
                kz2.Name = "KZ2"; kz2.mEnd = 9000;
                var ware = new ShapeWare();
                ware.AddShape(bare); ware.AddShape(kz2);
                ware.Write(path);
                ReadFile(f, path, DialogResult.Yes);                           // KZ1 replaced in place, KZ2 added
                Assert.Same(kz1, ShapeWare.ShapeWareSet[0]);
                Assert.Equal(Bytes(bare), Bytes(kz1));
                Assert.Equal(Bytes(kz2), Bytes(ShapeWare.ShapeWareSet[1]));
                Assert.Equal(new[] { "KZ1(3.0 - 定位", "KZ2(3.0 - 9.0" }, Get<TreeView>(f, "ShapeTreeView").Nodes.Cast<TreeNode>().Select(n => n.Text));
                ReadFile(f, path, DialogResult.No);                            // both added beside their equals
                Assert.Equal(4, Get<TreeView>(f, "ShapeTreeView").Nodes.Count);
                File.WriteAllBytes(path, new byte[] { 1, 65, 0, 0, 0, 0 });     // another tag
                Assert.Null(ShapeWare.ReadShape(path));
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void ToolsDrawBarsHoopsHooksTiesAndLeadersThatUndoAndRedoStep()
        {
            using (PatternForm f = Open())
            {
                Template(f, "无");
                Shape s = f.Current;
                Corners(f, "C25");
                Assert.Equal(4, s.VertCount);
                Assert.Equal("4%%13225", s.GangJinText());                      // the canvas caption
                Press(f, "toolStripButton6");                                   // 箍筋: a closed hoop, then a tie across
                Click(f, 30, 30); Click(f, 470, 30); Click(f, 470, 470); Click(f, 30, 470); Click(f, 30, 30);
                Click(f, 0, 0, MouseButtons.Right);
                Click(f, 30, 250); Click(f, 470, 250); Click(f, 0, 0, MouseButtons.Right); Click(f, 0, 0, MouseButtons.Right);
                Assert.Equal(new[] { 5, 2 }, s.Aros.Select(a => a.Count));
                Press(f, "度钩ToolStripMenuItem1");                             // 弯钩类型4 on the hoop's start
                Click(f, 30, 30); Click(f, 0, 0, MouseButtons.Right);
                Assert.Equal(4, s.Aros[0].SHook);
                f.SetSteelText("C8@200", 1);                                    // 拉筋 with the spec picked in 快速创建
                Click(f, 250, 250); Click(f, 0, 0, MouseButtons.Right);
                Assert.Equal((JB_2ZJ_2JJ)"C8@200", s.Aros[1].JBZJ);
                Press(f, "toolStripButton9");                                   // 引线 from the hoop
                Click(f, 250, 470); Click(f, 250, 700); Click(f, 0, 0, MouseButtons.Right);
                Assert.Equal(1, s.WireCount);
                Get<DiamComBox>(f, "diamComBox").Text = "C20";
                Press(f, "toolStripButton4");                                   // 均布: one bar more
                Click(f, 250, 100); Click(f, 0, 0, MouseButtons.Right);
                Assert.Equal("4%%13225+1%%13220", f.Current.GangJinText());
                Press(f, "toolStripButton21");                                  // 撤销
                Assert.Equal("4%%13225", f.Current.GangJinText());
                Press(f, "toolStripButton22");                                  // 重做
                Assert.Equal("4%%13225+1%%13220", f.Current.GangJinText());
                Assert.Equal(2, f.Current.AroCount);
                Assert.Empty(f.Current.Figures);                                // no stale copies of the shape's own views
            }
        }
    }
}
