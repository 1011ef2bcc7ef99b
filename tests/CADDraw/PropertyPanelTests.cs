/*
 * Tests drive the property panel ETreeView's commands through Host on the drawing: SDraw, Spolyg,
 * LineToGJ, CopyMove, sendm, and the end, joint and label-height edits. They also build the table
 * rows of the bar classes directly. Helpers add entities to model space in committed transactions,
 * read entities back by type, and rebuild SteelShape from a line's XData. TableRows reads and
 * closes the ToEJTable window that sendm opens. Static ETreeView fields a test sets are reset in
 * finally so the next test starts from empty settings.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AcadHost;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw;
using CADDraw.Control;
using CADDraw.Shape;
using Xunit;

namespace CADDrawTests
{
    /// <summary>The property panel ETreeView's bar commands, run through the host on the stand-in drawing.</summary>
    [Collection("AutoCAD stand-in")]
    public class PropertyPanelTests
    {
        internal static Host Start(params string[] drawing)
        {
            var host = new Host();
            host.Draw(drawing);
            host.Load(typeof(ETreeView).Assembly);
            return host;
        }

        /// <summary>
        /// Commits its own transaction, so a command run afterwards finds the entity in model
        /// space.
        /// </summary>
        internal static void Add(Host host, Entity e)
        {
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(host.Database), OpenMode.ForWrite);
                ms.AppendEntity(e);
                tr.AddNewlyCreatedDBObject(e, true);
                tr.Commit();
            }
        }

        /// <summary>
        /// Entities come back in model-space order, which later tests index into, e.g.
        /// All&lt;Line&gt;(host)[1].
        /// </summary>
        internal static T[] All<T>(Host host) where T : Entity
        {
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(host.Database), OpenMode.ForRead);
                return ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().ToArray();
            }
        }

        /// <summary>The row key of a hidden-string lookup id: the lookup stand-in's token.</summary>
        internal static string Key(int id) => "#" + id;

        /// <summary>
        /// Rebuilds a bar from its line and the XData stored under AutoDraw.AppName, so asserts see
        /// what was written to the drawing.
        /// </summary>
        static SteelShape Read(Line l) => new SteelShape(l, l.GetXDataForApplication(AutoDraw.AppName).AsArray());

        /// <summary>A bar from (0,0) to (length,0) in the drawing, made with the current settings.</summary>
        static void Bar(Host host, double length, double y = 0) =>
            Add(host, new SteelShape(new Point3d(0, y, 0), new Point3d(length, y, 0)).GetLine(true));

        /// <summary>The rows of the table window ToEJTable showed (column header → cell), the window closed.</summary>
        internal static string[][] TableRows(out string[] columns)
        {
            // The last window named ToEJTable is taken, and using disposes it after Close; each
            // cell value is cast to string, with empty cells as null.
            using (var form = OpenWindows.All().Last(f => f.Name == "ToEJTable"))
            {
                var grid = (DataGridView)form.Controls["rows"];
                columns = grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray();
                var rows = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray()).ToArray();
                form.Close();
                return rows;
            }
        }

        [Fact]
        public void ThePanelOpensInThePaletteSetWithItsGridOnTheSettings()
        {
            // StartTool opens the palette set, whose grid must show EMenu.Current; the palette is
            // hidden again in finally.
            CADDraw.Tool.Tools.StartTool();
            try { Assert.Same(CADDraw.Attributes.EMenu.Current, CADDraw.Tool.Palettes.main_ETreeView.propertyGrid1.SelectedObject); }
            finally { CADDraw.Tool.Palettes.Show().Visible = false; }
        }

        [Fact]
        public void SDrawAddsABarWithItsXDataAndACancelledFirstPointAddsNothing()
        {
            var host = Start();
            // With no queued answers the first point is cancelled, and the command still returns
            // true while adding nothing.
            Assert.True(host.Run("SDraw"));
            Assert.Empty(All<Entity>(host));
            host.Answer("0,0", "3000,0");
            Assert.True(host.Run("SDraw"));
            var bar = All<Line>(host).Single();
            // With current settings a 3000 bar lands on layer AI_板材 with spec C8@200.
            Assert.Equal(("AI_板材", 3000.0, "C8@200"), (bar.Layer, Read(bar).Length, Read(bar).JbZj.ToString()));
        }

        [Fact]
        public void SpolygTurnsTheSegmentAfterTheArcKeywordIntoATangentArc()
        {
            var host = Start();
            // A straight segment from 0,0 to 1000,0; after isArcSeg the segment to 2000,1000
            // becomes an arc, and isUndoing ends the input.
            host.Answer("0,0", "1000,0", "isArcSeg", "2000,1000", "isUndoing");
            Assert.True(host.Run("Spolyg"));
            var pl = All<Polyline>(host).Single();
            Assert.Equal(3, pl.NumberOfVertices);
            Assert.Equal(0.0, pl.GetBulgeAt(0));
            // The arc leaves along +X and ends at 2000,1000, a 90° sweep of radius 1000, so its
            // bulge is tan(90°/4) = tan(π/8).
            Assert.Equal(Math.Tan(Math.PI / 8), pl.GetBulgeAt(1), 9);
            Assert.NotNull(pl.GetXDataForApplication(AutoDraw.AppName));
        }

        [Fact]
        public void LineToGJConvertsALineAndAnArcIntoBars()
        {
            var host = Start("LINE 0,0 3000,0");
            host.Answer("all");
            Assert.True(host.Run("LineToGJ"));
            var bar = All<Line>(host).Single();
            Assert.Equal((3000.0, 1), (Read(bar).Length, Read(bar).SL));

            host = Start();
            // A half circle of radius 1000 from 0 to π is replaced by a polyline whose bulge is
            // tan(180°/4) = 1.
            Add(host, new Arc(Point3d.Origin, 1000, 0, Math.PI));
            host.Answer("all");
            Assert.True(host.Run("LineToGJ"));
            Assert.Empty(All<Arc>(host));
            Assert.Equal(1, All<Polyline>(host).Single().GetBulgeAt(0), 9);
        }

        [Fact]
        public void LineToGJKeepsATwoPointPolylineItDidNotTakeIntoTheBar()
        {
            // The line becomes a bar, while the two-point polyline stays as it was, still 3000
            // long.
            var host = Start("LINE 0,0 3000,0", "PLINE 0,500 0,3500");
            host.Answer("all");
            Assert.True(host.Run("LineToGJ"));
            Assert.Equal(3000.0, Read(All<Line>(host).Single()).Length);
            Assert.Equal(3000.0, All<Polyline>(host).Single().Length);
        }

        [Fact]
        public void CopyMoveMakesTheCopiesItsSpacingGivesOnThePickedSide()
        {
            var host = Start("LINE 0,0 3000,0");
            // The bar is picked at 1500,0 with a spacing of 200, and 1500,650 gives the side; 650
            // / 200 leaves room for copies at 200, 400 and 600.
            host.Answer("1500,0", "200", "1500,650");
            // False: the autobz it queues at the end is defined nowhere.
            Assert.False(host.Run("CopyMove"));
            Assert.Equal(new[] { 0.0, 200, 400, 600 }, All<Line>(host).Select(l => Math.Round(l.StartPoint.Y, 6)));
        }

        [Fact]
        public void SendmMergesEqualBarsAndWritesTheNumberOncePerGroup()
        {
            var host = Start();
            Bar(host, 3000);
            Bar(host, 3000, 500);
            // Two 3000 bars can merge, while the 4000 bar is different.
            Bar(host, 4000, 1000);
            host.Answer("all");
            // False: the AddEh it queues at the end is defined nowhere.
            Assert.False(host.Run("sendm"));
            var rows = TableRows(out string[] columns);
            // The number and count columns are found by their header keys; null cells are compared
            // as empty strings.
            int bh = Array.IndexOf(columns, Key(8)), sl = Array.IndexOf(columns, Key(10));
            Assert.Equal(new[] { ("1", "1"), ("", "1_2") }, rows.Select(r => (r[bh] ?? "", r[sl])));
        }

        [Fact]
        public void LocatingBarRowsListAnEmptyDataAsTheBarAndALetteredPartAsItsTwoGradeRow()
        {
            var host = Start();
            // Each GuJin adds its line to the drawing; the first has empty Data, the second the
            // lettered part L0210_10d+4C8.
            new GuJin(new Point3d(0, 0, 0), new Point3d(3000, 0, 0), "1", "C8@200", "", "", "");
            new GuJin(new Point3d(0, 500, 0), new Point3d(3000, 500, 0), "2", "C8@200", "", "", "L0210_10d+4C8");
            var bars = All<Line>(host).Select(l => new GuJin(l, l.GetXDataForApplication(AutoDraw.AppName).AsArray())).ToArray();
            var rows = new System.Collections.ArrayList();
            // As sendm lists them: the default empty Data is the bar itself with its count; "L0210" is a 10d hook, the
            // 3000 line less 100 and the other leg 15d.
            foreach (var bar in bars)
                bar.GetEngineeringQuantity(rows);
            // Only the first five columns are compared; the first row's count is whatever SL the
            // first bar holds.
            Assert.Equal(new[] { "1|||C8|" + bars[0].SL, "2|L0210|80¢2900급120|C8|4" }, rows.Cast<string[]>().Select(r => string.Join("|", r.Take(5))));
        }

        [Fact]
        public void EndEditsRenameTheEndsInTheWindowAndAtThePick()
        {
            var host = Start();
            // A plain line (no XData) inside the window is passed over.
            Add(host, new Line(new Point3d(-50, 50, 0), new Point3d(50, 50, 0)));
            Bar(host, 3000);
            try
            {
                // Option 1 with DBwz 90 300 renames the ends inside the window from -100,-100 to
                // 100,100, which holds the bar's start at 0,0.
                ETreeView.changeOption = 1;
                ETreeView.DBwz = "90 300";
                host.Answer("-100,-100", "100,100");
                Assert.True(host.Run("XGDBWG"));
                // Index 1 is the bar, since the plain line was added first; the left end takes 90
                // 300 and the right keeps 200.
                Assert.Equal(("90 300", "200"), (Read(All<Line>(host)[1]).Zwz, Read(All<Line>(host)[1]).Ywz));

                ETreeView.changeOption = 2;
                ETreeView.JTWG = "90";
                // Option 2 with JTWG 90 changes the joint end picked near 2800,0; the expected
                // ends are Z on the left and 90 on the right.
                host.Answer("2800,0");
                Assert.True(host.Run("ModifyDBJT"));
                Assert.Equal(("Z", "90"), (Read(All<Line>(host)[1]).LDbJT, Read(All<Line>(host)[1]).RDbJT));
            }
            finally
            {
                ETreeView.changeOption = 0;
                ETreeView.DBwz = ETreeView.JTWG = "";
            }
        }

        [Fact]
        public void ModifyJTtypeChangesTheJointAtThePickAndModifySteelZGTheLabelHeights()
        {
            var host = Start();
            var s = new SteelShape(Point3d.Origin, new Point3d(5000, 0, 0));
            // A 5000 bar with a lap joint at 2000; the pick at 2100 finds that joint and sets its
            // type to 套筒.
            s.Set("搭接", new Point3d(2000, 0, 0));
            Add(host, s.GetLine(true));
            try
            {
                ETreeView.JTType = "套筒";
                ETreeView.ZG = "400,300,200";
                host.Answer("2100,0");
                Assert.True(host.Run("ModifyJTtype"));
                // ModifySteelZG on every bar writes ETreeView.ZG as the bar's label heights.
                host.Answer("all");
                Assert.True(host.Run("ModifySteelZG"));
                var bar = Read(All<Line>(host).Single());
                Assert.Equal((JietouType.套筒, "400,300,200"), (bar.JieTous.Single().Type, bar.ZG));
            }
            finally
            {
                ETreeView.JTType = ETreeView.ZG = "";
            }
        }

        [Fact]
        public void DistributionTextReadsItsCountSpecAndNameAndWritesItsRow()
        {
            var text = new DBText { TextString = "1200-800分3000-12-C8@200" };
            // The XData holds the app name, the shorts 15 and 3, and the string 7, which is read
            // back as YS 7.
            var xd = new[] { new TypedValue(1001, AutoDraw.AppName), new TypedValue(1070, (short)15), new TypedValue(1070, (short)3), new TypedValue(1000, "7") };
            var fbj = new Ban_FenBuJin(text, xd, '分') { SameCount = 2 };
            // The text before 分 is the name, 12 the quantity, and C8@200 gives the spec and its
            // spacing 200.
            Assert.Equal(("1200-800", 12, 200, "C8@200", 7L), (fbj.Name, fbj.Quantity, fbj.Jj, fbj.Gjs.ToString(), fbj.YS));
            var rows = new System.Collections.ArrayList();
            fbj.ToTable(rows, '分');
            var row = (System.Collections.Hashtable)rows[0];
            // SameCount 2 makes the row's count 12_2; the divider character 分 is written to its
            // own column.
            Assert.Equal(("12_2", "分"), ((string)row[Key(10)], (string)row[Key(37)]));
        }
    }
}
