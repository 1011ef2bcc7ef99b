/*
 * Runs ToolCenter's commands through the host. Each test loads the assembly, swaps in a fresh
 * EMenu, draws bars, wall blocks, caps or texts, and queues answers for the prompts. It then
 * checks what the command left in model space or inside block definitions. Helpers add entities
 * and return the "h:"-handle form that answers use to pick them, read bars back from line XData,
 * and build a wall block with its XData. OnDialog acts on a modal dialog from a timer while the
 * command blocks. xUnit creates the class once per test and calls Dispose afterwards, which puts
 * back the shared EMenu and ETreeView.recOption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AcadHost;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw;
using CADDraw.Attributes;
using CADDraw.Control;
using CADDraw.Forms;
using CADDraw.Shape;
using CADDraw.Tool;
using Xunit;

namespace CADDrawTests
{
    /// <summary>The tool centre's commands (ToolCenter) run through the host on bars, wall blocks and caps drawn here.</summary>
    [Collection("AutoCAD stand-in")]
    public class ToolCenterTests : IDisposable
    {
        /// <summary>
        /// Binding flags that also reach non-public instance members, used to invoke a private
        /// click handler by reflection.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        // The settings Start replaces (the panel keeps the ones it was built on) and the panel's joint option.
        readonly EMenu menu = EMenu.Current;
        readonly int option = ETreeView.recOption;

        /// <summary>
        /// Runs after each test and restores the two shared statics captured when the instance was
        /// built.
        /// </summary>
        public void Dispose()
        {
            EMenu.Current = menu;
            ETreeView.recOption = option;
        }

        /// <summary>
        /// The fresh EMenu is set after Load, so the test runs on a menu with Jtlx 搭接 and defaults
        /// otherwise.
        /// </summary>
        static Host Start()
        {
            var host = new Host();
            host.Load(typeof(ToolCenter).Assembly);
            EMenu.Current = new EMenu { Jtlx = "搭接" };
            return host;
        }

        /// <summary>
        /// Commits the entity to model space on the given layer. It returns "h:" plus its handle,
        /// the form a queued answer uses to pick that entity.
        /// </summary>
        static string Add(Host host, Entity e, string layer = "0")
        {
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                e.Layer = layer;
                ((BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(host.Database), OpenMode.ForWrite)).AppendEntity(e);
                tr.AddNewlyCreatedDBObject(e, true);
                tr.Commit();
            }
            return "h:" + e.Handle;
        }

        /// <summary>
        /// A bar of 4 at C12@200 numbered bh, returned as a line with its XData but not yet in the
        /// drawing.
        /// </summary>
        static Line Bar(double x1, double y1, double x2, double y2, string bh = "K1") =>
            new SteelShape(new Point3d(x1, y1, 0), new Point3d(x2, y2, 0)) { JbZj = new GangJinS("C12@200"), SL = 4, BH = bh }.GetLine(true, true);

        /// <summary>
        /// Only lines that carry XData are read as bars, so plain lines are skipped.
        /// </summary>
        static SteelShape[] Bars(Host host) => All<Line>(host).Where(l => l.XData != null).Select(l => new SteelShape(l, l.XData.AsArray())).ToArray();

        /// <summary>
        /// Reads the entities of model space, or of the named block definition, in a transaction
        /// that is never committed.
        /// </summary>
        static T[] All<T>(Host host, string block = BlockTableRecord.ModelSpace) where T : Entity
        {
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(host.Database.BlockTableId, OpenMode.ForRead);
                return ((BlockTableRecord)tr.GetObject(bt[block], OpenMode.ForRead)).Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().ToArray();
            }
        }

        /// <summary>A wall block (code 3, ShuiPingJin's XData layout) of one bar from 0,0 to 3000,0 and its number text.</summary>
        static string Wall(Host host, string number, Point3d textAt = default, double textHeight = 2.5)
        {
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                var def = BlockTools.AddBlockTableRecord(host.Database, tr, new List<Entity> { Bar(0, 0, 3000, 0), new DBText { TextString = number, Position = textAt, Height = textHeight } });
                // The number lands at index 5 of the XData array, once the app name is counted at
                // index 0. The later asserts read the changed number back from there.
                object[] v = { (short)3, (short)2, new Point3d(3000, 0, 0), 50, number, "2C12", "", "", 200, 25, 15, (short)2, 3000, "", (short)1, "", "", 0, "", "", Point3d.Origin, 15, "300" };
                // Each value's type code follows its CLR type: short gives 1070, int gives 1071,
                // string gives 1000, and anything else, here the points, gives 1010.
                var xd = new ResultBuffer(new[] { new TypedValue(1001, AutoDraw.AppName) }.Concat(v.Select(o => new TypedValue(o is short ? 1070 : o is int ? 1071 : o is string ? 1000 : 1010, o))).ToArray());
                var id = BlockTools.InsertBlockReference(SymbolUtilityServices.GetBlockModelSpaceId(host.Database), tr, "0", def, Point3d.Origin, xd, null);
                tr.Commit();
                return "h:" + id.Handle;
            }
        }

        /// <summary>Does the action on the first modal dialog that opens while the command runs.</summary>
        static void OnDialog(Host host, string command, Action<Form> action)
        {
            // A Windows Forms timer ticks on the UI message loop, so it keeps firing while the
            // modal dialog's own loop runs inside host.Run.
            using (var t = new Timer { Interval = 100 })
            {
                // The timer stops before the action, so the action runs on one dialog only.
                t.Tick += (s, e) => { var f = OpenWindows.All().FirstOrDefault(x => x.Modal); if (f != null) { t.Stop(); action(f); } };
                t.Start();
                Assert.True(host.Run(command));
            }
        }

        [Fact]
        public void SXSavesTheBarAndTheWallBlockOnOKAndOpensNothingForAnUntaggedLine()
        {
            var host = Start();
            // An untagged line, used to check that the command's filter rejects it.
            string plain = Add(host, new Line(Point3d.Origin, new Point3d(0, 900, 0)));
            string bar = Add(host, Bar(0, 500, 3000, 500));
            host.Answer(plain);
            Assert.True(host.Run("SX"));                                    // nothing passes the filter, no dialog
            host.Answer(bar);
            // Types K7 into textBox4 and invokes button1_Click through the LaGouAndRaftTests
            // helpers. The bar read back must carry K7.
            OnDialog(host, "SX", f => { ((TextBox)LaGouAndRaftTests.Field(f, "textBox4")).Text = "K7"; LaGouAndRaftTests.Call(f, "button1_Click"); });
            Assert.Equal("K7", Bars(host).Single().BH);

            string wall = Wall(host, "Q1");
            host.Answer(wall);
            // The wall block opens SPJ_Attribute; its number is changed and the dialog closed with
            // OK.
            OnDialog(host, "SX", f => { ((SPJ_Attribute)f).mSpj.Number = "Q9"; f.DialogResult = DialogResult.OK; });
            var br = All<BlockReference>(host).Single();
            Assert.Equal("Q9", br.XData.AsArray()[5].Value);
            // The new number reaches both the reference's XData and the text inside the block
            // definition.
            Assert.Equal("Q9", All<DBText>(host, br.Name).Single().TextString);
        }

        [Fact]
        public void SXTakesALengthRangeAsTheBarsSpread()
        {
            var host = Start();
            string bar = Add(host, Bar(0, 500, 3000, 500));
            host.Answer(bar);
            OnDialog(host, "SX", f => { ((TextBox)LaGouAndRaftTests.Field(f, "textBox5")).Text = "2900~3100"; LaGouAndRaftTests.Call(f, "button1_Click"); });
            // The range 2900~3100 gives an EndLength of 200, the gap between its two ends.
            Assert.Equal(200, Bars(host).Single().EndLength);
        }

        [Fact]
        public void DistributionTextDialogConfirmsAfterANonNumberTypedInTheOutletCount()
        {
            var host = Start();
            var text = new DBText { TextString = "3000" };
            // Short 15, short 1, "3000", "C8@200", then the ints 2 and 3.
            text.XData = new ResultBuffer(new TypedValue(1001, AutoDraw.AppName), new TypedValue(1070, (short)15), new TypedValue(1070, (short)1), new TypedValue(1000, "3000"), new TypedValue(1000, "C8@200"), new TypedValue(1071, 2), new TypedValue(1071, 3));
            Add(host, text);
            using (var f = new FenBuJin_Attribute(text))
            {
                f.Show();
                ((TextBox)LaGouAndRaftTests.Field(f, "txt上风口数量")).Text = "x";
                // "x" goes through the validate handler before OK is pressed, and the dialog still
                // ends with OK.
                LaGouAndRaftTests.Call(f, "txtOutletCount_Validated");
                LaGouAndRaftTests.Call(f, "buttonOk_Click");
                Assert.Equal(DialogResult.OK, f.DialogResult);
            }
        }

        [Fact]
        public void SPJYSExtendsTheBarAfterAnUntaggedPickAndAPickOffItsHeight()
        {
            var host = Start();
            string plain = Add(host, new Line(new Point3d(-1000, 0, 0), new Point3d(-1000, 900, 0)));
            Add(host, Bar(0, 0, 3000, 0));
            // The command keeps the typed length in EQiangMenu, so the old value is put back in
            // finally.
            int saved = EQiangMenu.Current.SPJ_YSCD;
            // The answers are: length 200, the untagged line, a point off the bar's height (z =
            // 5), a point on the bar, and Enter. The bar's end goes from 3000 to 3000 + 200 =
            // 3200.
            host.Answer("200", plain, "2900,0,5", "2900,0", "");
            try { Assert.True(host.Run("SPJYS")); }
            finally { EQiangMenu.Current.SPJ_YSCD = saved; }
            Assert.Equal(new Point3d(3200, 0, 0), All<Line>(host).Single(l => l.XData != null).EndPoint);
        }

        [Fact]
        public void ReNumBerLabelsThePickedBarsAndOffersTheLabelAgainAndPrefixSuffixOptionsEditTheirNumbers()
        {
            var host = Start();
            Add(host, Bar(0, 0, 3000, 0));
            Add(host, Bar(0, 500, 3000, 500));
            // First the number, then every object.
            host.Answer("K5", "all");
            Assert.True(host.Run("ReNumBer"));
            Assert.All(Bars(host), b => Assert.Equal("K5", b.BH));
            host.Answer("", "all");                                         // Enter takes the last number
            Assert.True(host.Run("ReNumBer"));
            Assert.All(Bars(host), b => Assert.Equal("K5", b.BH));

            var panel = new ToolCenter();
            // Three strings applied in turn to every bar.
            foreach (string fix in new[] { "-a", "Z", "/K" })
            {
                host.Answer("all");
                panel.AddPrefixSuffix(fix);
            }
            // Together the three calls turn K5 into Z5a: "a" ends up after the number, "Z" before
            // it, and the K is gone.
            Assert.All(Bars(host), b => Assert.Equal("Z5a", b.BH));
        }

        [Fact]
        public void ReNumBerCancelledEndsQuietlyAndLeavesTheBars()
        {
            var host = Start();
            Add(host, Bar(0, 0, 3000, 0));
            // The first prompt is cancelled, yet Run still reports success.
            host.Answer("<cancel>");
            Assert.True(host.Run("ReNumBer"));
            Assert.Equal("K1", Bars(host).Single().BH);
        }

        [Fact]
        public void GaiJianJuTypedAsItsRuleSaysChangesTheBarsAtTheOldSpacing()
        {
            var host = Start();
            string bar = Add(host, Bar(0, 0, 3000, 0));                     // at 200
            Add(host, Bar(0, 500, 3000, 500));
            var shown = new System.IO.StringWriter();
            var was = Console.Out;
            // Console output is captured to read the rule the command prints. Console.Out is
            // restored in finally.
            Console.SetOut(shown);
            try { host.Run("GaiJianJu"); } finally { Console.SetOut(was); } // the rule, then a cancelled prompt
            // The regex finds the two bracketed placeholders joined by a hyphen, and they are
            // filled with 200 and 150 to make "200-150".
            string typed = System.Text.RegularExpressions.Regex.Match(shown.ToString(), @"\[.间距\]-\[.间距\]").Value.Replace("[旧间距]", "200").Replace("[新间距]", "150");
            host.Answer(typed, bar);
            Assert.True(host.Run("GaiJianJu"));
            // Only the picked bar changes; the order follows model space.
            Assert.Equal(new[] { 150, 200 }, Bars(host).Select(b => b.JbZj.jj1));   // a pick changes one
            // The window from -10,-10 to 3010,510 takes in both bars.
            host.Answer(typed, "w -10,-10 3010,510");
            Assert.True(host.Run("GaiJianJu"));
            Assert.All(Bars(host), b => Assert.Equal(150, b.JbZj.jj1));          // a window all it holds
        }

        [Fact]
        public void ZhaKaiSplitsTheCapBarAndDragsTheCopyInTheRebuiltCap()
        {
            var host = Start();
            // A cap made of one bar and its "A-1=" label text at 0,800.
            var cap = new JC_ChengTai(new List<Entity> { Bar(0, 0, 3000, 0), new DBText { TextString = "A-1=", Position = new Point3d(0, 800, 0) } }, new Point3d(0, 800, 0), "A-1=");
            cap.InsertCTBlock();
            cap.InsertBlock();
            // The first point picks the bar at its middle, the second drags the copy 400 up.
            host.Answer("1500,0", "1500,400");
            Assert.True(host.Run("ZhaKai"));
            var br = All<BlockReference>(host).Single();
            var bars = All<Line>(host, br.Name).Select(l => new SteelShape(l, l.XData.AsArray())).OrderBy(b => b.B1.Y).ToArray();
            // The 4 bars are split into 2 and 2, and the copy sits 400 above.
            Assert.Equal(new[] { 2, 2 }, bars.Select(b => b.SL));
            Assert.Equal(400, bars[1].B1.Y - bars[0].B1.Y, 6);
        }

        [Fact]
        public void ZhaKaiCancelledAtTheDragKeepsTheCapBarWithItsQuantity()
        {
            var host = Start();
            var cap = new JC_ChengTai(new List<Entity> { Bar(0, 0, 3000, 0), new DBText { TextString = "A-1=", Position = new Point3d(0, 800, 0) } }, new Point3d(0, 800, 0), "A-1=");
            cap.InsertCTBlock();
            cap.InsertBlock();
            // Cancelling at the drag leaves one bar that still has all 4.
            host.Answer("1500,0", "<cancel>");
            Assert.True(host.Run("ZhaKai"));
            var br = All<BlockReference>(host).Single();
            Assert.Equal(4, All<Line>(host, br.Name).Select(l => new SteelShape(l, l.XData.AsArray()).SL).Single());
        }

        [Fact]
        public void CutSteelAwayFromEveryBarLeavesTheWallBlockAsItWas()
        {
            var host = Start();
            Wall(host, "Q1", new Point3d(1000, 300, 0), 100);
            host.Answer("1000,340");                                        // the window meets the text, the bar is 340 away
            Assert.False(host.Run("CutSteel"));                             // the queued RefreshP is defined nowhere
            var br = All<BlockReference>(host).Single();
            // The bar keeps its 3000 length and the number text stays inside the block definition.
            Assert.Equal(3000, All<Line>(host, br.Name).Single().Length, 6);
            Assert.Equal("Q1", All<DBText>(host, br.Name).Single().TextString);
        }

        [Fact]
        public void CutSteelRebuildsTheWallBlockWithTheTwoPieces()
        {
            var host = Start();
            Wall(host, "Q1");
            // A cut at x = 1000 splits the 3000 bar into 1000 and 2000, and the block keeps Q1 in
            // its XData.
            host.Answer("1000,0");
            Assert.False(host.Run("CutSteel"));
            var br = All<BlockReference>(host).Single();
            Assert.Equal("Q1", br.XData.AsArray()[5].Value);
            Assert.Equal(new[] { 1000.0, 2000 }, All<Line>(host, br.Name).Select(l => Math.Round(l.Length, 6)).OrderBy(x => x));
        }

        [Fact]
        public void ThePageIsInThePaletteSetAndItsGirderButtonOpensTheWindow()
        {
            var set = Palettes.Show();
            Assert.Contains("ToolCenter", Enumerable.Range(0, set.Count).Select(i => set[i].Name));
            // Hidden again so later tests start from a hidden set.
            set.Visible = false;
            using (var panel = new ToolCenter())
            {
                panel.GetType().GetMethod("GirderNumber_Click", Any).Invoke(panel, new object[] { panel, EventArgs.Empty });
                // The window opened by the handler is closed, so no form is left open for later
                // tests.
                OpenWindows.All().OfType<GirderNumber>().Single().Close();
            }
        }

        [Fact]
        public void CountTableStopsAtItsHiddenSelectionFilter()
        {
            var host = Start();
            Add(host, new DBText { TextString = "K1 2C12" });
            host.Answer("K", "all");
            Assert.True(host.Run("ShuGarvoriaTongJi"));
            // No table text is added, so the original text is the only one left.
            Assert.Single(All<DBText>(host));
        }

        [Fact]
        public void MergeCutAndJoinBars()
        {
            var host = Start();
            Add(host, Bar(0, 0, 3000, 0));
            Add(host, Bar(0, 200, 3000, 200));
            host.Answer("all");
            Assert.False(host.Run("HeBing_FB"));                            // the queued RefreshP is defined nowhere
            // Two bars of 4, at y = 0 and y = 200, merge into one bar of 8.
            Assert.Equal(8, Bars(host).Single().SL);

            host.Answer("1000,0");
            Assert.False(host.Run("CutSteel"));
            var cut = Bars(host).OrderBy(b => b.B1.X).ToArray();
            // The cut at x = 1000 leaves the "-" mark on both sides of the cut.
            Assert.Equal((new Point3d(1000, 0, 0), "-", new Point3d(1000, 200, 0), "-"), (cut[0].Start, cut[0].Ywz, cut[1].B1, cut[1].Zwz));

            string first = Add(host, Bar(4000, 0, 5000, 0, "J"));
            Add(host, Bar(5200, 0, 7000, 0, "J"));
            host.Answer(first);
            // A pick of a single bar joins nothing, so the two cut pieces and the two J bars make
            // four.
            Assert.True(host.Run("JoinSteel"));                             // one bar: nothing joined
            Assert.Equal(4, Bars(host).Length);
            host.Answer("c 3900,-10 7100,10");
            Assert.False(host.Run("JoinSteel"));                            // the queued Select is no command here
            var joined = Bars(host).Single(b => b.BH == "J");
            // The crossing window takes in both J bars, and the joined bar runs from 4000 to 7000
            // across the 200 gap.
            Assert.Equal((4000.0, 7000.0), (joined.B1.X, joined.Start.X));
        }

        [Fact]
        public void JointsAreAddedAtAPickAndRecomputedFromTheTypedLengths()
        {
            var host = Start();
            Add(host, Bar(0, 0, 3000, 0));
            host.Answer("1500,0");
            Assert.True(host.Run("AddJT"));
            Assert.Single(Bars(host)[0].JieTous);

            // The shared option changes here and is put back by Dispose.
            ETreeView.recOption = 1;
            host.Answer("15a0");
            Assert.False(host.Run("ComputeJTCD"));                          // refused: only the queued Select runs
            Assert.Single(Bars(host)[0].JieTous);
            // With "1500+3000", the one joint is placed 1500 from the start.
            host.Answer("1500+3000", "all");
            Assert.False(host.Run("ComputeJTCD"));                          // the queued Regen is no command here
            Assert.Equal(1500, Bars(host)[0].JieTous.Single().Distance);
        }

        [Fact]
        public void LayersAreHiddenIsolatedAndAllShownAgain()
        {
            var host = Start();
            LayerTools.CreateLayer("A", 0);
            LayerTools.CreateLayer("B", 0);
            string a = Add(host, new Line(Point3d.Origin, new Point3d(10, 0, 0)), "A");
            string b = Add(host, new Line(Point3d.Origin, new Point3d(0, 10, 0)), "B");
            bool[] Off() { using (var tr = host.Database.TransactionManager.StartTransaction()) return new[] { "0", "A", "B" }.Select(n => ((LayerTableRecord)tr.GetObject(((LayerTable)tr.GetObject(host.Database.LayerTableId, OpenMode.ForRead))[n], OpenMode.ForRead)).IsOff).ToArray(); }
            host.Answer(a);
            // YC turns off the picked entity's layer, A.
            Assert.True(host.Run("YC"));
            Assert.Equal(new[] { false, true, false }, Off());
            // QX turns every layer back on.
            Assert.True(host.Run("QX"));
            Assert.Equal(new[] { false, false, false }, Off());
            host.Answer(b);
            // XS keeps only the picked entity's layer, B, on and turns off 0 and A.
            Assert.True(host.Run("XS"));
            Assert.Equal(new[] { true, true, false }, Off());
        }

        [Fact]
        public void QuantitySpecSpacingAndLabelPositionChangeTheBars()
        {
            var host = Start();
            string bar = Add(host, Bar(0, 0, 3000, 0));
            string wall = Wall(host, "Q1");
            // "F150" sets the spacing to 150 on both the loose bar and the bar inside the wall
            // block.
            EMenu.Current.GSLZJ = "F150";
            host.Answer(bar, wall);
            Assert.True(host.Run("ModifySLZJ"));
            Assert.Equal(150, Bars(host).Single().JbZj.jj1);
            Assert.Equal(150, All<Line>(host, All<BlockReference>(host).Single().Name).Select(l => new SteelShape(l, l.XData.AsArray()).JbZj.jj1).Single());

            host.Answer("100", bar);
            Assert.True(host.Run("GaiJianJu"));
            // The spread held by 4 bars at 150 is 600, which gives 6 bars at 100.
            Assert.Equal((100, 6), (Bars(host).Single().JbZj.jj1, Bars(host).Single().SL));

            host.Answer("2000,0", "300", bar);
            Assert.True(host.Run("YDWZ1"));                                 // it queues "ydwz": YDWZ moves the label on by 300
            Assert.Equal(800, Bars(host).Single().Position);
        }

        [Fact]
        public void DistributionTextTakesTheQuantitySpecAPrefixAndANumber()
        {
            var host = Start();
            var text = new DBText { TextString = "H1分3000-12-C8@200" };
            text.XData = new ResultBuffer(new TypedValue(1001, AutoDraw.AppName), new TypedValue(1070, (short)15), new TypedValue(1070, (short)3), new TypedValue(1000, "7"));
            string t = Add(host, text);
            EMenu.Current.GSLZJ = "F150";
            host.Answer(t);
            Assert.True(host.Run("ModifySLZJ"));
            host.Answer("all");
            new ToolCenter().AddPrefixSuffix("Z");
            // The spacing edit turns C8@200 into C8@150, and the prefix Z goes in front of the
            // whole text.
            Assert.Equal("ZH1分3000-12-C8@150", All<DBText>(host).Single().TextString);
            host.Answer("K5", "all");
            Assert.True(host.Run("ReNumBer"));                              // the kind mark it writes is a hidden string
            // ReNumBer replaces the text's leading part, while XData index 3 keeps "7".
            Assert.Equal(("K5#85060" + "3000-12-C8@150", "7"), (All<DBText>(host).Single().TextString, All<DBText>(host).Single().XData.AsArray()[3].Value));
        }

        [Fact]
        public void EJFJConvertsTheBarToPlainLinesAndGaiBJFWRecountsOverANewRange()
        {
            var host = Start();
            string bar = Add(host, Bar(0, 0, 3000, 0));
            host.Answer(bar, "0,0", "0,2000");
            Assert.False(host.Run("GaiBJFW"));                              // the queued EssentialFunction is defined nowhere
            // Over the 2000 range at spacing 200 the count becomes 11, which is 2000/200 + 1.
            Assert.Equal((11, new Point3d(0, 2000, 0)), (Bars(host).Single().SL, Bars(host).Single().Bjfw_e));

            host.Answer("all");
            Assert.False(host.Run("EJFJ"));
            Assert.Empty(Bars(host));
            // Once EJFJ runs, no bar XData remains, and a plain line keeps the bar's two ends.
            Assert.Contains(All<Line>(host), l => l.StartPoint == Point3d.Origin && l.EndPoint == new Point3d(3000, 0, 0));
        }
    }
}
