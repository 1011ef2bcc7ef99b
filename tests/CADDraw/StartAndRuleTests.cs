/*
 * Tests that load AutoDraw into the host and check what its start leaves behind: the layers, the
 * XData app names and a visible palette set. They also run the layer-unlock and LuanMaChuLi text
 * commands on a drawing, evaluate anchorage-length settings, and drive the explode and grip
 * overrules on bars and texts built in memory. AddBar commits a bar's line to model space before
 * an overrule works on it. The class sits in a shared xUnit collection, so its tests never run in
 * parallel with others that touch the same static settings and palette.
 */
using System.Linq;
using AcadHost;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw;
using CADDraw.Attributes;
using CADDraw.Control;
using CADDraw.DrawRule;
using CADDraw.Shape;
using CADDraw.Tool;
using Xunit;

namespace CADDrawTests
{
    /// <summary>AutoDraw's start through the host, the layer and text clean-up commands, and the rules the bar display rests on.</summary>
    [Collection("AutoCAD stand-in")]
    public class StartAndRuleTests
    {
        /// <summary>
        /// Builds the bar's line with GetLine(true, true), appends it to model space on layer "0"
        /// and commits it in its own transaction. It returns that same line, now in the drawing,
        /// for the overrule tests to explode or drag.
        /// </summary>
        static Line AddBar(Host host, SteelShape s)
        {
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                var line = s.GetLine(true, true);
                Tools.AddEntity(tr, line, "0");
                tr.Commit();
                return line;
            }
        }

        [Fact]
        public void LoadMakesTheLayersAndAppsAndShowsThePaletteOnceIdle()
        {
            // The set is hidden first, so the assertion below can only pass if Load shows it
            // again.
            var set = Palettes.Show();
            set.Visible = false;
            var host = new Host();
            // Load runs AutoDraw's start against this host's database.
            host.Load(typeof(AutoDraw).Assembly);
            Assert.True(set.Visible);
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                var lt = (LayerTable)tr.GetObject(host.Database.LayerTableId, OpenMode.ForRead);
                // All four of AutoDraw's layer names must exist after the start.
                Assert.All(new[] { AutoDraw.LayerName, AutoDraw.LayerName_DiJin, AutoDraw.LayerName_BanBorder, AutoDraw.LayerName_3d }, n => Assert.True(lt.Has(n)));
                var apps = (RegAppTable)tr.GetObject(host.Database.RegAppTableId, OpenMode.ForRead);
                Assert.True(apps.Has(AutoDraw.AppName) && apps.Has(AutoDraw.FaBanAppName));
            }
            // Hidden again, so later tests start from a hidden palette set.
            set.Visible = false;
        }

        [Fact]
        public void UnlockLayerUnlocksEveryLayer()
        {
            var host = new Host();
            // The lt[n] lookup below relies on Draw having put these two lines on layers A and B.
            host.Draw(new[] { "LINE 0,0 10,0 layer=A", "LINE 0,0 0,10 layer=B" });
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                var lt = (LayerTable)tr.GetObject(host.Database.LayerTableId, OpenMode.ForRead);
                // Both layers are locked before the assembly loads, so UnlockLayer has something
                // to undo.
                foreach (var n in new[] { "A", "B" }) ((LayerTableRecord)tr.GetObject(lt[n], OpenMode.ForWrite)).IsLocked = true;
                tr.Commit();
            }
            host.Load(typeof(AutoDraw).Assembly);
            Assert.True(host.Run("UnlockLayer"));
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                var lt = (LayerTable)tr.GetObject(host.Database.LayerTableId, OpenMode.ForRead);
                // Every record in the table is checked, layer "0" included, not just A and B.
                Assert.All(lt.Cast<ObjectId>(), id => Assert.False(((LayerTableRecord)tr.GetObject(id, OpenMode.ForRead)).IsLocked));
            }
        }

        [Fact]
        public void LuanMaChuLiTurnsAttributeTagsIntoTextsAndReplacesBarSymbols()
        {
            var host = new Host();
            host.Load(typeof(AutoDraw).Assembly);
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                var style = ((TextStyleTable)tr.GetObject(host.Database.TextStyleTableId, OpenMode.ForRead))["Standard"];
                // An attribute definition whose tag is KZ1, with an empty prompt and an empty
                // default value.
                Tools.AddEntity(tr, new AttributeDefinition(new Point3d(0, 0, 0), "", "KZ1", "", style) { Height = 100 }, "0");
                // The width factor is 1.2 here, so the 0.7 asserted below shows the command
                // rewrote it.
                Tools.AddEntity(tr, new DBText { TextString = "%%1328@200", Position = new Point3d(0, 500, 0), Height = 100, WidthFactor = 1.2, TextStyleId = style }, "0");
                tr.Commit();
            }
            // Answers the command's selection prompt with every object.
            host.Answer("all");
            // The mapping goes into a shared static table and is removed in finally, so other
            // tests see the table as it was. With it, "%%1328@200" becomes "C8@200".
            DwgTool.Replace_GJFH["%%132"] = "C";
            try { Assert.True(host.Run("LuanMaChuLi")); }
            finally { DwgTool.Replace_GJFH.Remove("%%132"); }
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(host.Database), OpenMode.ForRead);
                var texts = ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<DBText>().ToList();
                // AttributeDefinition derives from DBText, so OfType<DBText> would still list it;
                // this checks it was swapped for a plain text.
                Assert.DoesNotContain(texts, t => t is AttributeDefinition);
                // Ordering by length puts "KZ1" (3 characters) before "C8@200" (6 characters).
                Assert.Equal(new[] { "KZ1", "C8@200" }, texts.Select(t => t.TextString).OrderBy(s => s.Length));
                Assert.Equal(0.7, texts.Single(t => t.TextString == "C8@200").WidthFactor, 6);
            }
        }

        [Fact]
        public void AnchorageSettingIsALengthOrAFormulaOfTheSupportWidthOrTheDiameter()
        {
            // EBan.Current is shared by every test, so the setting is restored in finally.
            string saved = EBan.Current.MRZZ_DJ;
            try
            {
                // With a support width of "300" and a diameter of "10": "200" stays 200, "-50"
                // keeps its sign, "W/2+25" gives 300/2+25 = 175, and "12*d" gives 12×10 = 120.
                var cases = new[] { ("200", 200), ("-50", -50), ("W/2+25", 175), ("12*d", 120) };
                foreach (var (setting, length) in cases)
                {
                    EBan.Current.MRZZ_DJ = setting;
                    Assert.Equal(length, DiJin.GetMRZZCD("300", "10"));
                }
            }
            finally { EBan.Current.MRZZ_DJ = saved; }
        }

        [Fact]
        public void TaggedBarExplodesIntoItsLineBendAndJoint()
        {
            var host = new Host();
            var s = new SteelShape(new Point3d(0, 0, 0), new Point3d(6000, 0, 0)) { JbZj = new GangJinS("C12@150") };
            // The start gets "200", which yields the 200-long line among the exploded parts. The
            // end is set with empty strings and adds no line.
            s.SetJieTou("200", "", true);
            s.SetJieTou("", "", false);
            // A 套筒 joint of length 0, placed 4000 from the bar's start.
            s.JieTous.Add(new Jietou(JietouType.套筒, 0, 4000));
            var line = AddBar(host, s);
            var parts = new DBObjectCollection();
            // The overrule explodes the line straight into parts, with no transaction and no
            // database write.
            new ExplodeOverRule().Explode(line, parts);
            var lines = parts.OfType<Line>().ToList();
            // The order matters: first the 6000 bar, then the 200 leg.
            Assert.Equal(new[] { 6000.0, 200 }, lines.Select(l => l.Length));
            var joint = parts.OfType<Polyline>().Single();     // the coupler's outline round x = 4000 - 200
            Assert.Equal(3800, Tools.Centre(joint.GeometricExtents).X, 6);
        }

        [Fact]
        public void DistributionTextExplodesIntoItsTextAndFrame()
        {
            var host = new Host();
            var text = new DBText { TextString = "1分3000[20*C8@200", Position = new Point3d(0, 0, 0), Height = 100 };
            // The XData tags the text with AutoDraw.AppName, followed by the shorts 15 and 3 and
            // the string "1". Through this tag the overrule explodes it as a distribution text.
            text.XData = new ResultBuffer(new TypedValue(1001, AutoDraw.AppName), new TypedValue(1070, (short)15), new TypedValue(1070, (short)3), new TypedValue(1000, "1"));
            var parts = new DBObjectCollection();
            new ExplodeOverRule().Explode(text, parts);
            Assert.Equal("1分3000[20*C8@200", parts.OfType<DBText>().Single().TextString);
            var frame = parts.OfType<Polyline>().Single();              // 文字框: 25 (a quarter of the height) round the text
            // Only the left edge is compared, to 6 decimal places.
            Assert.Equal(text.GeometricExtents.MinPoint.X - 25, frame.GeometricExtents.MinPoint.X, 6);
        }

        [Fact]
        public void DraggingAJointGripSlidesTheJointAndSavesTheBar()
        {
            var host = new Host();
            var s = new SteelShape(new Point3d(0, 0, 0), new Point3d(6000, 0, 0)) { Zwz = "", JbZj = new GangJinS("C12@150") };
            s.SetJieTou("", "", true);
            s.JieTous.Add(new Jietou(JietouType.套筒, 0, 4000));
            var line = AddBar(host, s);
            var rule = new DrawRuleGrip();
            var grips = new GripDataCollection();
            // Of the grips collected, only one is an EGrip, and it sits at the joint's distance
            // along the bar.
            rule.GetGripPoints(line, grips, 1, 1, Vector3d.ZAxis, default(GetGripPointsFlags));
            var joint = grips.OfType<EGrip>().Single();
            Assert.Equal(new Point3d(4000, 0, 0), joint.GripPoint);
            // The drag vector (500, 30) moves the joint 500 along the bar. The 30 across it is
            // dropped, so the joint lands at 4500.
            rule.MoveGripPointsAt(line, new GripDataCollection { joint }, new Vector3d(500, 30, 0), default(MoveGripPointsFlags));
            // The bar is read back from the line's XData, which shows the move was saved and not
            // only drawn.
            var moved = new SteelShape(line, line.XData.AsArray());
            Assert.Equal(4500, moved.JointPositions().Single(), 6);
            // The line's end stays put: only the joint moves.
            Assert.Equal(new Point3d(6000, 0, 0), line.EndPoint);
        }
    }
}
