/*
 * Runs the drawing-utility commands in DwgTool's assembly through a Host and reads back model
 * space. Start draws the given command strings and loads the assembly; each test then queues
 * replies with Answer, runs a command by name and inspects the entities through All. Add and All
 * each open and finish their own transaction, so entities added before a run are committed when
 * the command starts. Run returns false for several commands here because they queue a follow-up
 * the host does not know, and the tests assert on that.
 */
using System;
using System.ComponentModel;
using System.Linq;
using AcadHost;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Attributes;
using CADDraw.Control;
using Xunit;

namespace CADDrawTests
{
    /// <summary>005's drawing-utility commands loaded by the host example and run on the stand-in drawing.</summary>
    [Collection("AutoCAD stand-in")]
    public class CADDrawCommandTests
    {
        static Host Start(params string[] drawing)
        {
            var host = new Host();
            host.Draw(drawing);
            host.Load(typeof(DwgTool).Assembly);
            return host;
        }

        /// <summary>
        /// Appends to model space opened for write and registers the entity with the transaction;
        /// the commit makes it visible to later transactions.
        /// </summary>
        static void Add(Host host, Entity e)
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
        /// Opens every model-space object read-only and keeps those of type T, in model-space
        /// order; nothing is changed, so the transaction ends without a commit.
        /// </summary>
        static T[] All<T>(Host host) where T : Entity
        {
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(host.Database), OpenMode.ForRead);
                return ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().ToArray();
            }
        }

        [Fact]
        public void DivisionMarksCrossTheRangeAtEqualSteps()
        {
            var host = Start();
            // The two points span 900; three equal steps put the inner marks at 300 and 600, and
            // each mark is 1000 long.
            host.Answer("0,0", "900,0");
            // False: the "_selectlast" it queues at the end is not a command of the host.
            Assert.False(host.Run("EJDFX"));
            var marks = All<Line>(host);
            // Rounding to six places absorbs floating-point error in the computed positions.
            Assert.Equal(new[] { 300.0, 600 }, marks.Select(l => Math.Round(l.StartPoint.X, 6)));
            Assert.All(marks, l => Assert.Equal(1000, l.Length, 6));
        }

        [Fact]
        public void MarginCountDrawsTheCountBetweenTwoLinesInsideTheMargins()
        {
            var host = Start("LINE 0,0 1000,0", "LINE 1000,500 0,500");
            host.Answer("100-5", "all");
            Assert.False(host.Run("EJBDJZL")); // the queued "_selectlast" is unknown here
            // Skip(2) drops the two source lines, which come first in model space.
            var drawn = All<Line>(host).Skip(2).ToArray();
            // Between lines at y 0 and 500, from 100 to 900: five vertical marks 200 apart.
            Assert.Equal(new[] { 100.0, 300, 500, 700, 900 }, drawn.Select(l => Math.Round(l.StartPoint.X, 6)));
            Assert.All(drawn, l => Assert.Equal(l.StartPoint.X, l.EndPoint.X, 6));
        }

        [Fact]
        public void ArcBecomesChordsLeftToRightOnItsLayer()
        {
            var host = Start();
            // A half arc of radius 100 from angle 0 to π, colour 3.
            Add(host, new Arc(new Point3d(0, 0, 0), 100, 0, Math.PI) { ColorIndex = 3 });
            host.Answer("all");
            Assert.True(host.Run("ArcToLine"));
            Assert.Empty(All<Arc>(host));
            var chords = All<Line>(host);
            Assert.Equal(2, chords.Length);
            Assert.All(chords, l => Assert.True(l.StartPoint.X < l.EndPoint.X && l.ColorIndex == 3));
            // Every chord starts on the arc, 100 from the centre, runs left to right and keeps
            // colour 3.
            Assert.All(chords, l => Assert.Equal(100, l.StartPoint.DistanceTo(Point3d.Origin), 6));
        }

        [Fact]
        public void CentreScaleKeepsTheCentreOfTheSelection()
        {
            // The selection spans 0 to 10 each way, centre (5, 5); a factor of 0.5 takes (0, 0) to
            // (2.5, 2.5) and (10, 10) to (7.5, 7.5).
            var host = Start("LINE 0,0 10,0", "LINE 0,10 10,10");
            host.Answer("all", "0.5");
            Assert.True(host.Run("ZhongXinShuoFang"));
            var lines = All<Line>(host);
            Assert.Equal(new Point3d(2.5, 2.5, 0), lines[0].StartPoint);
            Assert.Equal(new Point3d(7.5, 7.5, 0), lines[1].EndPoint);
        }

        [Fact]
        public void MTextBecomesOneTextPerLineWithSymbolsReplaced()
        {
            var host = Start();
            // "\P" in the contents is the MText paragraph break, so the source has two lines.
            Add(host, new MText { Contents = "%%1328@200\\PL=3000", Location = new Point3d(0, 100, 0), TextHeight = 10, Layer = "0" });
            host.Answer("all");
            // Replace_GJFH is static; the mapping added here is removed in finally so no other
            // test sees it.
            DwgTool.Replace_GJFH["%%132"] = "C";
            try { Assert.True(host.Run("MTEXT_TEXT")); }
            finally { DwgTool.Replace_GJFH.Remove("%%132"); }
            Assert.Empty(All<MText>(host));
            var texts = All<DBText>(host);
            Assert.Equal(new[] { "C8@200", "L=3000" }, texts.Select(t => t.TextString));
            // The second line is placed below the first.
            Assert.True(texts[1].Position.Y < texts[0].Position.Y);
        }

        [Fact]
        public void MTextLinesKeepTheLayerColourAndBottomCentreOfTheSource()
        {
            var host = Start("LINE 0,-500 10,-500 layer=A");
            Add(host, new MText { Contents = "KZ1\\PL=3000", Location = new Point3d(0, 100, 0), TextHeight = 10, Layer = "A", ColorIndex = 3, Attachment = AttachmentPoint.BottomCenter });
            host.Answer("all");
            Assert.True(host.Run("MTEXT_TEXT"));
            var texts = All<DBText>(host);
            Assert.Equal(2, texts.Length);
            Assert.All(texts, t => Assert.Equal(("A", 3), (t.Layer, (int)t.ColorIndex)));
            // Each text is bottom-centre aligned, with its alignment point equal to its position.
            Assert.All(texts, t => Assert.Equal((TextHorizontalMode.TextCenter, TextVerticalMode.TextBottom, t.Position), (t.HorizontalMode, t.VerticalMode, t.AlignmentPoint)));
        }

        [Fact]
        public void SettingConvertersCleanTheTextAndRejectWhatBreaksTheFormat()
        {
            // Full-width characters and runs of spaces come back as half-width upper case with
            // single spaces and no trailing space.
            Assert.Equal("C8@200 C10@200", new JBStrConverter().ConvertFrom("ｃ８＠２００  c10@200 "));
            // A dash in place of "@" gives a FormatException.
            Assert.Throws<FormatException>(() => new JBStrConverter().ConvertFrom("C8-200"));
            Assert.Equal("30*d+50", new CRCDStrConverter().ConvertFrom("30*D+50"));
            Assert.ThrowsAny<Exception>(() => new QZStrConverter().ConvertFrom("0"));
            Assert.Equal("拉筋C6@600x600梅花形", new LGconvert().ConvertFrom("c6@600*600"));
            // The converted value is not checked; the effect tested is the entry appended to
            // EQiangMenu.Current.SjList.
            new SJconvert().ConvertFrom("套3600+150");
            Assert.Equal("套3600+150", EQiangMenu.Current.SjList.Last());
        }
    }
}
