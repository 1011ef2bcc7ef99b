/*
 * Opens door-frame editing from a drawn door entity and checks the host's 3D view, the part editor
 * and the settings forms. The part and double-line tests drive the Forming editor by reflection,
 * calling its protected mouse and key handlers. OpenList returns the editor window only after its
 * screen position has read the same five times in a row, because Press places the pointer by
 * screen position. Press stores the editor's current tool in pressed before clicking, and
 * WaitPoint then waits for a different tool that is a point prompt, so each click comes after the
 * next prompt. Tests that write the settings file delete it and reload the settings in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Figures;
using GalriLio;
using Grand;
using Nodes;
using Settings;
using Snow;
using Xunit;

namespace Tests.GalriLio
{
    /// <summary>Double-click on a door frame (3D view, part editor), 墙体信息 and 增强剪力墙's mirror.</summary>
    public class FrameEditingTests
    {
        /// <summary>The editor window once it stands still on the screen (Press puts the pointer by screen position).</summary>
        static NewListForm OpenList()
        {
            Canvas.Until(() => OpenWindows.All().OfType<NewListForm>().Any(f => f.Visible));
            NewListForm list = OpenWindows.All().OfType<NewListForm>().Single();
            System.Drawing.Point last = System.Drawing.Point.Empty;
            int same = 0;
            // same counts polls in a row with an unchanged screen origin; any move sets it back to
            // 0, so the wait ends after five equal readings.
            Canvas.Until(() => { var now = list.PointToScreen(System.Drawing.Point.Empty); same = now == last ? same + 1 : 0; last = now; return same >= 5; });
            return list;
        }

        /// <summary>
        /// The form's single FlowLayoutPanel holds the buttons; Single throws if no button, or more
        /// than one, has the given text.
        /// </summary>
        static Button Button(Form f, string text) { return f.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == text); }

        /// <summary>
        /// A click at drawing point (x, y) of the editor as it shows now (the window may still settle its size);
        /// the pointer is put there too, as Forming's jigs follow Cursor.Position.
        /// </summary>
        static void Press(Forming.Forming c, float x, float y)
        {
            // GetMatrix maps drawing units to client pixels; at the scale of 0.5 set in the part
            // editor test, the 200 units between the two picked x values are 100 pixels.
            Pointf p = c.GetMatrix() * new Pointf(x, y);
            var at = new System.Drawing.Point((int)Math.Round(p.X), (int)Math.Round(p.Y));
            Cursor.Position = c.PointToScreen(at);
            // The tool is stored before the click, so WaitPoint can tell the next prompt's tool
            // from the one that this click answers.
            pressed = tool.GetValue(c);
            // The move is sent first with no button, then the press with the left button, both at
            // the same client point.
            foreach (string m in new[] { "OnMouseMove", "OnMouseDown" })
                typeof(Control).GetMethod(m, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new MouseEventArgs(m == "OnMouseMove" ? MouseButtons.None : MouseButtons.Left, 1, at.X, at.Y, 0) });
        }

        /// <summary>
        /// The editor's private running operation; pressed is static and shared by every test in
        /// the class.
        /// </summary>
        static readonly FieldInfo tool = typeof(Forming.Forming).GetField("mTool", BindingFlags.NonPublic | BindingFlags.Instance);
        static object pressed;

        /// <summary>Waits for the editor's next point prompt.</summary>
        static void WaitPoint(Forming.Forming c)
        {
            // Both conditions must hold: the tool has changed since the last press, and the new
            // one is a point prompt.
            Canvas.Until(() => tool.GetValue(c) != pressed && tool.GetValue(c).GetType().Name == "OperationGetPoint");
        }

        [Fact]
        public void DoubleClickOffTheParts_HandsTheFramesView3DToTheHost()
        {
            // The global command handler is kept here so that finally restores it even when an
            // assert fails.
            CommandHandler old = SnowAttribute.Command;
            using (var f = new Form())
            using (var mdi = new EControls.EFormMDI())
            {
                SnowAttribute.Command = BasePlateTests.HostTests.HostCommand(mdi);
                try
                {
                    Canvas c = Canvas.On(f);
                    DefenceEntity d = DefenceEntity.CreateDoorEntity(new Point2d());
                    c.AddEntity(d);
                    c.DoubleClick(50, 3000);   // the frame's left border
                    // The double click makes VerClass.MainView the host's current form, and its
                    // _DefNode field holds the clicked entity.
                    Assert.Same(VerClass.MainView, mdi.CurrentForm);
                    Assert.Same(d, Canvas.Field(VerClass.MainView, "_DefNode"));
                }
                finally { SnowAttribute.Command = old; }
            }
        }

        [Fact]
        public void View3D_ShowsOneCopyOfTheFrameAtEachMarker()
        {
            if (UserSettings.Current == null) UserSettings.Load();
            DefenceEntity d = DefenceEntity.CreateDoorEntity(new Point2d());
            // With three markers, the view's frame is expected to hold three entities, one copy of
            // the frame at each marker.
            d.Markers = new[] { new Point3d(0, 0, 0), new Point3d(7000, 0, 0), new Point3d(0, 7000, 0) };
            using (var v = new View3D())
            {
                v.ShowEntity(d);
                Assert.Equal(3, ((System.Collections.IList)Canvas.Field(Canvas.Field(v, "snowFrame1"), "entities")).Count);
            }
        }

        [Fact]
        public void PartEditor_OkHandsThePartWithTheDrawnBar_CancelHandsNull()
        {
            using (var f = new Form())
            {
                Canvas c = Canvas.On(f);
                DefenceEntity d = DefenceEntity.CreateDoorEntity(new Point2d());
                c.AddEntity(d);
                // The sill part is read before editing so that its identity can be compared after
                // OK and after Cancel.
                object sill = Canvas.Field(d, "sill");
                c.DoubleClick(5050, 2100);   // the top edge of the sill's section
                FigureObject part;
                using (NewListForm list = OpenList())
                {
                    Forming.Forming editor = list.Controls.OfType<Forming.Forming>().Single();
                    editor.SetMatrix(MatrixF.Scale(0.5f, -0.5f) * MatrixF.Translation(200, 300));   // 2 units a pixel
                    editor.Command(FigureCommands.DrawPolylineWithOptions);
                    WaitPoint(editor); Press(editor, -100, 300);
                    WaitPoint(editor); Press(editor, 100, 500);
                    // The wait ends when the drawn polyline becomes the fourth figure, which is
                    // then read at index 3.
                    Canvas.Until(() => ((FigureList)editor.Entitys).Count == 4);
                    StructureLines.StructureLine bar = ((PolylineFigure)((FigureList)editor.Entitys)[3]).polylineData;
                    // Mode 0 draws the stirrup as the closed rectangle between the two points.
                    Assert.Equal(new[] { new Pointf(-100, 500), new Pointf(-100, 300), new Pointf(100, 300), new Pointf(100, 500), new Pointf(-100, 500) }, bar.Vertices);
                    Button(list, "确定").PerformClick();
                    Assert.True(list.IsDisposed);
                    part = (FigureObject)Canvas.Field(d, "sill");
                    // OK puts a new part in place of the sill, carrying the drawn bar's vertices;
                    // Cancel later leaves that part as it was.
                    Assert.NotSame(sill, part);
                    Assert.Equal(bar.Vertices, part.Arcs.Single().Vertices);
                }
                c.DoubleClick(5050, 2100);
                using (NewListForm list = OpenList())
                {
                    Button(list, "取消").PerformClick();
                    Assert.True(list.IsDisposed);
                }
                Assert.Same(part, Canvas.Field(d, "sill"));
            }
        }

        [Fact]
        public void DoubleLine_AnEntryThatDoesNotParseStoresTheDoubleLineDefault()
        {
            if (UserSettings.Current == null) UserSettings.Load();
            string file = Path.Combine(Application.StartupPath, "Config.png", "Config.dat");
            // d is the double-line model's default, read from a private static field; after "abc"
            // fails to parse, the stored Tag must equal that default once parsed.
            string d = ((BaseStruct)typeof(FigureCommands).GetField("doubleLineModel", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).DefaultValue;
            try
            {
                using (var f = new Form())
                {
                    var editor = new Forming.Forming { Dock = DockStyle.Fill, Entitys = new FigureList(MenKanType.Left) };
                    f.Controls.Add(editor);
                    f.Show();
                    // Cleared so the first WaitPoint accepts any point prompt; it is then set to
                    // that prompt's tool, so the second wait holds until the prompt after the
                    // input.
                    pressed = null;
                    editor.Command(FigureCommands.DrawDoubleLine);
                    WaitPoint(editor);
                    pressed = tool.GetValue(editor);
                    // The text goes to the tool's private InPutString, as if it had been typed at
                    // the prompt.
                    pressed.GetType().GetMethod("InPutString", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pressed, new object[] { "abc" });
                    WaitPoint(editor);
                    Assert.Equal(StructModel.ParseStruct(d, d, true).FullTxt, UserSettings.Current.Tag);
                    // Escape ends the command before the form is disposed.
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { new KeyEventArgs(Keys.Escape) });
                }
            }
            finally { File.Delete(file); UserSettings.Load(); }
        }

        [Fact]
        public void SetupForm_OkStoresTheSettingsThatTheNextLoadReads()
        {
            if (UserSettings.Current == null) UserSettings.Load();
            string file = Path.Combine(Application.StartupPath, "Config.png", "Config.dat");
            try
            {
                using (var f = new SetupForm())
                {
                    f.Show();
                    // The value typed into the first text box is read back from ContactEmail after
                    // OK and a fresh Load, which shows that the form wrote the file the load
                    // reads.
                    f.Controls[0].Controls.OfType<TextBox>().First().Text = "12d";   // 上弯钩
                    f.Controls[0].Controls.OfType<Button>().Single(b => b.Text == "确定").PerformClick();
                }
                UserSettings.Load();
                Assert.Equal("12d", UserSettings.Current.ContactEmail);
            }
            finally { File.Delete(file); UserSettings.Load(); }
        }

        [Fact]
        public void FlipSide_MakesANewLeftTemplateTheNewRightOne()
        {
            if (UserSettings.Current == null) UserSettings.Load();
            // Lists the frame outline's boundary points rounded to whole units, so small float
            // differences do not fail the comparison.
            Func<FigureList, string> outline = t => string.Join(" ", t.Frame.Outline.BoundaryPoints.Select(p => Math.Round(p.Position.X) + "," + Math.Round(p.Position.Y)));
            var left = new FigureList(MenKanType.Left);
            // After the flip, a new left template must report the right side and match a new right
            // template's outline point for point.
            left.FlipSide();
            Assert.Equal(MenKanType.Right, left.Side);
            Assert.Equal(outline(new FigureList(MenKanType.Right)), outline(left));
        }
    }
}
