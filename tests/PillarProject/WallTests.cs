/*
 * Drives the pillar program's wall features through the shared main window and through their own
 * types. Covered are wall rows typed into the wall grid, the wall setting dialog, saving and
 * reopening a project, the wall editor's bar figures, parsing of typed wall text, and offsetting a
 * curved outline. Private PillarForm handlers are reached by reflection through Call, and dialog
 * controls through Get. Building swaps in a fresh static floor grid for each test while the window
 * stays the same one. Modal dialogs are answered on a timer through Answering, so a test can drive
 * them without blocking.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Forming;
using Grand;
using PillarProject;
using Snow;
using Xunit;

namespace PillarProjectTests
{
    /// <summary>The wall data every project carries, and the hidden wall tools tried directly.</summary>
    public class WallTests : IClassFixture<MainWindow>
    {
        /// <summary>
        /// Lets GetMethod and GetField find private and public instance members alike; static
        /// members are not matched.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        readonly MainWindow window;
        /// <summary>
        /// xUnit hands every test in this class the same MainWindow through the class fixture, so
        /// tests share its form and its static grids.
        /// </summary>
        public WallTests(MainWindow window)
        {
            this.window = window;
            // The wall grid is static, made once per process as the program's one main window is; disposing an
            // earlier fixture's window disposed it with its tab.
            if (PillarForm.mWallGridView.IsDisposed) PillarForm.mWallGridView = new WallGridView(null);
        }

        /// <summary>
        /// Looks the method up on PillarForm and invokes it on the window's form; an exception
        /// thrown inside it reaches the test wrapped in TargetInvocationException.
        /// </summary>
        void Call(string method, params object[] args) { typeof(PillarForm).GetMethod(method, Any).Invoke(window.Form, args); }

        /// <summary>
        /// Uses the runtime type of o, so a dialog's designer fields such as numericUpDown1 or
        /// button1 can be read by name.
        /// </summary>
        static T Get<T>(object o, string field) { return (T)o.GetType().GetField(field, Any).GetValue(o); }

        /// <summary>
        /// Replaces the static PillarForm.FloorGridView with a building named "W" holding one floor
        /// per name, in the order given; the save test later opens W.xml from that name.
        /// </summary>
        static FloorGridView Building(params string[] floors)
        {
            PillarForm.FloorGridView = new FloorGridView { Name = "W" };
            foreach (string f in floors) PillarForm.FloorGridView.AddFloor(new PillarFloor(f) { Building = PillarForm.FloorGridView });
            // Called only after every floor has been added, so it sees the full list.
            PillarForm.FloorGridView.SetUpDown();
            return PillarForm.FloorGridView;
        }

        /// <summary>Runs run while a timer hands every modal window to answer, closing what it leaves open.</summary>
        static void Answering(Action<Form> answer, Action run)
        {
            // A dialog the answer leaves visible is closed, so run is never left waiting on it;
            // disposing the helper ends the answering once run returns.
            using (OpenWindows.Answering(f => { answer(f); if (f.Visible) f.Close(); })) run();
        }

        /// <summary>
        /// One "key=width/horizontal/vertical/tie" entry per wall shape, joined by commas in
        /// dictionary order, e.g. "Q1=200/C10@200/C12@150/A6@600*400".
        /// </summary>
        static string Walls(PillarFloor f) { return string.Join(",", f.mWallShapes.Select(p => p.Key + "=" + p.Value.Width + "/" + p.Value.HorString + "/" + p.Value.VertString + "/" + p.Value.LaGouString)); }

        static void Type(params string[] row)
        {
            WallGridView grid = PillarForm.mWallGridView;
            grid.Rows.Add(row);
            // The row just added sits second from the end, ahead of the grid's empty new row.
            WallGridView.WallGridRow r = (WallGridView.WallGridRow)grid.Rows[grid.Rows.Count - 2];
            // Columns 1 to 4 hold width, horizontal, vertical and tie; column 0, the name, gets no
            // call here.
            for (int i = 1; i < 5; i++) r.ChangeCellValue(i);                   // as each cell's end of edit
        }

        [Fact]
        public void WallSettingEditedInItsFormAndTheFloorsWallShapesComeBackFromSaveAndOpen()
        {
            FloorGridView b = Building("1");
            string dir = Path.Combine(Path.GetTempPath(), "walls-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Points the project at a fresh temp folder, so saving writes W.xml there.
            window.Form.SetBuilding(dir);
            Call("_DoubleClickFloor", b[0]);
            // The name is typed in lower case; the saved key reads "Q1".
            Type("q1", "200", "C10@200", "C12@150", "A6@600*400");
            Answering(f =>
            {
                // Odd i gives 100·i and even i gives −100·i, so the four boxes get 100, −200, 300,
                // −400, which must land in the four setting fields in the order checked below.
                for (int i = 1; i <= 4; i++) Get<NumericUpDown>(f, "numericUpDown" + i).Value = i % 2 == 0 ? -100 * i : 100 * i;
                Get<Button>(f, "button1").PerformClick();
            }, () => Call("button5_Click", null, EventArgs.Empty));             // the hidden 墙柱插筋设置
            WallSetting s = b.mWallSetting;
            Assert.Equal(new[] { 100, -200, 300, -400 }, new[] { s.mGaoZhuang, s.mDiZhuang, s.mTopGou, s.mBotGou });
            window.Get<ToolStripMenuItem>("保存ToolStripMenuItem").PerformClick();
            // Read after saving, so it also shows that saving left the floor's walls as they were.
            string saved = Walls(b[0]);
            Assert.Equal("Q1=200/C10@200/C12@150/A6@600*400", saved);
            // Copied now because s is replaced by the reopened building's setting.
            int[] values = { s.mGaoZhuang, s.mDiZhuang, s.mTopGou, s.mBotGou };

            // Reopened over the open project; a project file without the node then keeps the defaults.
            string file = Path.Combine(dir, "W.xml");
            // OpenFile replaces PillarForm.FloorGridView, so r and its setting come from the file
            // rather than from b.
            Call("OpenFile", file);
            FloorGridView r = PillarForm.FloorGridView;
            s = r.mWallSetting;
            Assert.Equal(values, new[] { s.mGaoZhuang, s.mDiZhuang, s.mTopGou, s.mBotGou });
            Assert.Equal(saved, Walls(r[0]));
            // Overwrites W.xml with a root that holds only Version; after reopening, all four
            // settings read as zero.
            XmlWriteNode node = new XmlWriteNode("PillarBuilding");
            node.Add("Version", 211025);
            node.SaveFile(file);
            Call("OpenFile", file);
            s = PillarForm.FloorGridView.mWallSetting;
            Assert.Equal(new int[4], new[] { s.mGaoZhuang, s.mDiZhuang, s.mTopGou, s.mBotGou });
            Directory.Delete(dir, true);
        }

        [Fact]
        public void SwitchingFloorsKeepsEachFloorsWallsAndTheGridRefusesABadTieSpec()
        {
            FloorGridView b = Building("1", "2");
            // Floor "2" gets Q1; its tie "A6@600x600" uses x and is kept as typed.
            Call("_DoubleClickFloor", b[1]);
            Type("Q1", "200", "C10@200", "C12@150", "A6@600x600");
            Call("_DoubleClickFloor", b[0]);
            Type("Q2", "300", "C12@200", "C14@150", "A8@400*400");
            Type("Q3", "300", "C12@200", "C14@150", "A8@400");              // the tie cell is cleared, the row left out
            // Switching back stores floor "1"'s rows and loads floor "2"'s, so each floor must
            // hold only the walls typed while it was open.
            Call("_DoubleClickFloor", b[1]);
            Assert.Equal("Q1=200/C10@200/C12@150/A6@600x600", Walls(b[1]));
            Assert.Equal("Q2=300/C12@200/C14@150/A8@400*400", Walls(b[0]));
            // Rows with an empty name, such as the grid's new row, are skipped; only Q1 is left.
            Assert.Equal(new[] { "Q1" }, PillarForm.mWallGridView.Rows.OfType<WallGridView.WallGridRow>().Select(r => r.Name).Where(n => n != "").ToArray());
        }

        [Fact]
        public void TieSpecIsCutOutOnlyWhenAskedAndBadTextGivesNull()
        {
            string text = "2 A6@600*400 z";
            // With false the spec is only found, and text keeps its full content.
            Assert.Equal("A6@600*400", WallLaGou.Extract(ref text, false).ToString());
            Assert.Equal("2 A6@600*400 z", text);
            Assert.Equal("A6@600*400", WallLaGou.Extract(ref text, true).ToString());
            // With true only the spec is cut out; the spaces on both sides stay, giving two spaces
            // between "2" and "z".
            Assert.Equal("2  z", text);
            text = "A6@600";
            // A tie with a single spacing, as in the Q3 row above, gives null.
            Assert.Null(WallLaGou.Extract(ref text, true));
        }

        [Fact]
        public void WallEditorOpensWithOneOuterAndInnerBarPerHorizontalLine()
        {
            FloorGridView b = Building("1", "2", "3");
            ComplexWallType wall = null;
            for (int f = 0; f < 3; f++)                                         // on each floor two 500 × 500 columns, a wall between
            {
                foreach (int x in new[] { 0, 3000 })
                {
                    StickEntity stick = new StickEntity { Floor = b[f] };
                    stick.Shape = new StickShape(stick, new PillarOper.ShapeWare().Add(""));
                    stick.Transform(Matrax3d.CreateTranslated(new Vector3d(x, 0, 0)));
                    b[f].AddEntity(stick);
                }
                // as the hidden 绘制墙 (HuiZhiQiang2) makes it, with bar specs (its "200" reads as spacing 0)
                PointData pd = new GetWalls(new List<Point2d> { new Point2d(250, 250), new Point2d(3250, 250) }, b[f], 200).GetPointData();
                // The one net is used for both entries of the wall's net list.
                WallNet net = new WallNet("C10@200", "C12@200");
                b[f].Ents.Add(wall = new ComplexWallType(new ComplexWallData(new List<WallNet> { net, net }, 200, 0, 3000, "200_200"), 0, 3000, b[f], pd, b.mWallSetting));
            }
            wall = (ComplexWallType)b[1].Ents.Walls.Single();                   // the middle floor's: the one above is shown too
            // Opening the editor sets the static WallEditForm.wallEditForm read next.
            Assert.True(wall.DoubleClickEdit(null));
            WallEditForm editor = WallEditForm.wallEditForm;
            try
            {
                // Lets the window's pending messages run before the editor's layout and figures
                // are checked.
                Application.DoEvents();
                LeftEdit left = Get<LeftEdit>(editor, "mLeftForm");
                // The editor sits in the right panel of the main window's split container, with
                // its left and right parts placed inside its own split container.
                Assert.Same(window.Get<SplitContainer>("splitContainer1").Panel2, editor.Parent);
                Assert.Same(left.Parent, Get<SplitContainer>(editor, "splitContainer1").Panel1);
                Assert.NotNull(Get<RightEdit>(editor, "mRightForm").Parent);
                int lines = wall.GetOutHorSteels().Count;
                Figure[] figures = Enumerable.Range(0, left.Entitys.Count).Select(i => left.Entitys[i]).ToArray();
                Assert.True(lines > 0);
                // Each bar count is doubled against this wall's own: with 3 horizontal lines, 6
                // outer and 6 inner bars are expected, and twice as many vertical arrays as the
                // wall holds.
                Assert.Equal(2 * lines, figures.OfType<OutHorSteel>().Count());
                Assert.Equal(2 * lines, figures.OfType<InerHorSteel>().Count());
                Assert.Equal(2 * wall.mVertSteelArray.Count, figures.OfType<EditVertSteelArray>().Count());
            }
            finally { WallEditForm.ShowForm(null); }
        }
    
        [Fact]
        public void WallNotationWithALayerCountKeepsItThroughTheFileAndWhenItsShownTextIsTypedBack()
        {
            WallShapeData sp = new WallShapeData();
            string bar = sp.JbArray[0];
            // Appends the layer count to the first bar spec, which PaiCount must then read as 4.
            sp.JbArray = new[] { bar + "(4排)" };                          // one shared row and two middle copies
            Assert.Equal(4, sp.PaiCount());
            SnowFile w = new SnowFile();
            sp.WriteFile(w);
            WallShapeData read = new WallShapeData();
            // The written bytes are read into a new object, so JbArray and the count must come
            // from the file alone.
            read.ReadFile(new SnowFile(w.ToArray()), null);
            Assert.Equal(new[] { bar + "(4排)" }, read.JbArray);
            // Assigning the read text to itself runs the setter, as typing the shown text back
            // would.
            read.JbArray = read.JbArray;
            Assert.Equal(4, read.PaiCount());
        }

        [Fact]
        public void JuniorWallWritesARowPerBarOfItsTypedText()
        {
            WallPoint[] pts = { new WallPoint(new PolyPoint(new Point2d(0, 0)), 2), new WallPoint(new PolyPoint(new Point2d(3000, 0)), 1) };
            WallIronSteel[] steels = { new WallIronSteel(new Point2d(0, 80), new Point2d(2900, 80)), new WallIronSteel(new Point2d(0, -80), new Point2d(2900, -80)) };
            JuniorWall wall = new JuniorWall(pts, "Q1", "", null, new WallShapeData(), 0, 3000, steels);
            // The length and bar list are typed per row; "2C12@200" with length 2900 becomes the
            // row C12|2900|4.
            wall.ReceiveInput("水平筋:2900 2C12@200\n立筋:3000 2C14@150\n", 0);   // the text as typed on the canvas
            BookOutputF book = new BookOutputF();
            wall.ToTable(book);
            // A one-cell row is the wall's name; other rows are shown as bar, length and count
            // (cells 1, 3 and 4).
            Assert.Equal(new[] { "Q1", "C12|2900|4", "C14|3000|4" }, book.ToList().Cast<string[]>().Select(r => r.Length == 1 ? r[0] : r[1] + "|" + r[3] + "|" + r[4]));
        }

        [Fact]
        public void WallLabelsTakeTypedRowsEndingOnADigitLeavingOutATieCountOrHoldingNoBars()
        {
            WallPoint[] pts = { new WallPoint(new PolyPoint(new Point2d(0, 0)), 2), new WallPoint(new PolyPoint(new Point2d(3000, 0)), 1) };
            WallIronSteel[] steels = { new WallIronSteel(new Point2d(0, 80), new Point2d(2900, 80)), new WallIronSteel(new Point2d(0, -80), new Point2d(2900, -80)) };
            JuniorWall wall = new JuniorWall(pts, "Q1", "", null, new WallShapeData(), 0, 3000, steels);
            // Feeds one typed text to the same wall and returns its table in the shortened form
            // used above.
            Func<string, string[]> table = text =>
            {
                wall.ReceiveInput(text, 0);
                BookOutputF book = new BookOutputF();
                wall.ToTable(book);
                return book.ToList().Cast<string[]>().Select(r => r.Length == 1 ? r[0] : r[1] + "|" + r[3] + "|" + r[4]).ToArray();
            };
            // The text ends on a digit: a count after the last bar, or the tie count.
            Assert.Equal(new[] { "Q1", "C12|2900|4", "C14|3000|4" }, table("水平筋:2900 2C12@200\n立筋:3000 2C14@150 2"));
            // A tie row holding only a count adds no row either.
            Assert.Equal(new[] { "Q1", "C12|2900|4", "C14|3000|4" }, table("水平筋:2900 2C12@200\n立筋:3000 2C14@150\n拉筋:2"));
            // A row typed without bars lists none of its own.
            Assert.Equal(new[] { "Q1", "C14|3000|4" }, table("水平筋:2900 none\n立筋:3000 2C14@150\n"));
            Assert.Equal(new[] { "Q1", "C12|2900|4" }, table("水平筋:2900 2C12@200\n立筋:3000 none\n"));

            // The first wall type's label: the tie count left out and a last row that is a bare number.
            FirstWallTypeData first = new FirstWallTypeData();
            // Expected: a horizontal count of 2 from "2C12@200", and a tie count of 20 though no
            // count is typed for the tie.
            first.ReceiveInput("水平:外 2C12@200\n拉: C8@400\n立:内 200", 0);
            Assert.Equal(2, Get<int>(first, "mHorCount"));
            Assert.Equal(20, Get<int>(first, "mLaGouCount"));
        }

        [Fact]
        public void ACurvedOutlinesOffsetKeepsEveryPointOnTheOffsetArc()
        {
            // A half circle of radius 1000 round (0, 0), drawn as two quarter arcs, offset 350 to its inside.
            double b = Math.Tan(Math.PI / 8);
            List<PolyPoint> row = new OffsetPoints(new List<PolyPoint> { new PolyPoint(new Point2d(1000, 0), b), new PolyPoint(new Point2d(0, 1000), b), new PolyPoint(new Point2d(-1000, 0)) }).GetInSidePoints(350);
            // Every point lies 1000 − 350 = 650 from the centre.
            Assert.Equal(new[] { 650.0, 650, 650 }, row.Select(p => Math.Round((p.Point() - new Point2d(0, 0)).Length(), 6)));
            // An offset arc keeps its sweep, so both bulges stay tan(π/8); the end vertex keeps 0.
            Assert.Equal(new[] { Math.Round(b, 6), Math.Round(b, 6), 0 }, row.Select(p => Math.Round(p.C, 6)));
        }
    }
}
