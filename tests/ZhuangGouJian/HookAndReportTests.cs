using System.Collections.Generic;
using System.Linq;
using Grand;
using PointProximity;
using Reports;
using Xunit;
using ZhuangGouJian;

namespace Tests.ZhuangGouJian
{
    public class HookAndReportTests
    {
        [Fact]
        public void HookClickSetsTheNearerEndAndAddsItsLegs()
        {
            // The 材质分配 command (SetOffsetOnFigures) puts the picked hook kind on the end clicked.
            var bar = new GuJinMiddle(new[] { new Pointf(0, 0), new Pointf(1000, 0) });
            bar.SetMarkerAt(500, 200, 2);   // 200 off the bar: ignored
            Assert.Equal(0, bar.StartMarker + bar.EndMarker);
            bar.SetMarkerAt(100, -10, 2);   // first half: start, 90°
            bar.SetMarkerAt(900, 10, 4);    // second half: end, 180°
            Assert.Equal(2, bar.StartMarker);
            Assert.Equal(4, bar.EndMarker);
            // 90° adds one leg point, 180° an offset point and a leg point.
            Assert.Equal(5, bar.BuildPoints().Length);
        }

        [Fact]
        public void SectionsOfTheSameOrSwappedSizeShareOneScheduleRow()
        {
            ReportWriter.ResetGroups();
            ReportWriter.AddSection(new PointLabel { Position = new Point2d(2000, 1500), Ordinal = 6, Style = "C12", Mode = 0, Suffix = "X" });
            ReportWriter.AddSection(new PointLabel { Position = new Point2d(1502, 1998), Ordinal = 4, Style = "C14", Mode = 1, Suffix = "Y" });
            ReportWriter.AddSection(new PointLabel { Position = new Point2d(900, 900), Ordinal = 5, Style = "C10", Mode = 2, Suffix = "H" });
            var book = new BookOutputF();
            ReportWriter.WriteSections(book, 2);
            var rows = book.ToList().Cast<string[]>().ToList();

            Assert.Equal(2, rows.Count);
            // Counts add up; spec and lengths come from the first section of the group.
            string[] r = rows[0];
            Assert.Equal(new[] { "C12", "2000 1500", "10", "2", "20", "点到边(距离：X、单立柱柱心到边(距离：Y、" }, new[] { r[1], r[3], r[4], r[5], r[6], r[7] });
            Assert.Equal(new[] { "C10", "900 900", "5" }, new[] { rows[1][1], rows[1][3], rows[1][4] });
        }

        [Fact]
        public void ASingleCapWithHorizontalBarsInsideKeepsItsXBarsAtTheCover()
        {
            var cap = new ObservatoryEntity { RebarHorizontal = "C12@150" };
            cap.HorizontalBarInside = "在内";
            var book = new BookOutputF();
            ObservatoryEntity.OutBook(null, book, new List<object> { cap });
            var rows = book.ToList().OfType<string[]>().Where(r => r.Length > 1).ToList();
            // 1000 less the 40 cover at each end; the horizontal bars go inside the X and Y ones.
            Assert.Equal("920 860", rows[0][3]);
        }

        [Fact]
        public void ARectangularCapWithoutShorteningHasOneFullLengthRowEachWay()
        {
            var cap = new RectangleEntiy();
            cap.SuoJian = "PNG";
            var book = new BookOutputF();
            RectangleEntiy.OutBook(null, book, new List<object> { cap });
            var rows = book.ToList().OfType<string[]>().Where(r => r.Length > 1).ToList();
            // 3000 less the 50 cover at each end, 15 bars each way.
            Assert.Equal(new[] { "2900", "2900" }, rows.Select(r => r[3]));
        }

        [Fact]
        public void ACapsHookTakesTheUppercaseDItShowsByDefault()
        {
            var cap = new HeteroEntity();
            Assert.Equal("10D", cap.Hook);
            cap.Hook = "15D";
            Assert.Equal("15D", cap.Hook);
        }

        [Fact]
        public void ABarWhoseOffsetReversesTheShortSideOfAULineProfileSkipsThatSide()
        {
            // The figure list made without its constructor, which reads a setting; one bar 200 in.
            var list = (CiviFigureList)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(CiviFigureList));
            list.Id = "U";
            list.liJins = new List<LiJinFigure> { new LiJinFigure(new[] { new Pointf(200, 50) }) };
            list.guJins = new List<GuJinFigure>();
            list.liJinJJs = new List<LiJinJJFigure>();
            list.KuangFigure = new KuangFigure { Geometry = new PolygonOffset.OutlinePolygon { Points = new KPoint[0] } };
            // A U 1000 long and 100 wide: 200 in, the short side's offset runs backwards.
            var line = new ProLineEntity(new[] { new Point2d(0, 0), new Point2d(1000, 0), new Point2d(1000, 100), new Point2d(0, 100) }, list);
            var book = new BookOutputF();
            ProLineEntity.OutBook(null, book, new List<object> { line });
            var rows = book.ToList().OfType<string[]>().Where(r => r.Length > 1).ToList();
            // Only the two long sides are laid: one row of two bars 1000 long.
            Assert.Equal(new[] { "1000", "2" }, new[] { rows.Single()[3], rows.Single()[4] });
        }

        [Fact]
        public void AClockwiseOutlineIsTurnedAndItsCoverCornersLieInside()
        {
            var outline = new PolygonOffset.OutlinePolygon
                { Points = new[] { new Pointf(0, 0), new Pointf(0, 300), new Pointf(300, 300), new Pointf(300, 0) }.Select(p => new KPoint(p, 15)).ToArray() };
            outline.NormalizeOutline();
            Assert.Equal(new[] { "300,0", "300,300", "0,300", "0,0" }, outline.Points.Select(p => p.start.X + "," + p.start.Y));
            Assert.Equal(new[] { "285,15", "285,285", "15,285", "15,15" }, outline.Points.Select(p => p.end.X + "," + p.end.Y));
        }
    }
}
