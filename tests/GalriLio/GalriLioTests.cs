/*
 * Checks four helpers: a table saved to a file and loaded back, then read by row name and header
 * text; section text parsed into a structure model and copied; outline points moved when they lie
 * past a given X; and a polygon's points thinned. Each test builds its input inline and checks it
 * through the public calls alone, so the tests share no state.
 */
using System.Data;
using System.IO;
using System.Linq;
using Grand;
using GalriLio;
using PolygonLayout;
using TableData;
using Xunit;

namespace Tests.GalriLio
{
    public class GalriLioTests
    {
        [Fact]
        public void AirTableSurvivesItsFileAndIsReadByRowNameAndHeader()
        {
            var data = new DataTable();
            data.Columns.Add("a"); data.Columns.Add("b"); data.Columns.Add("c");
            // The first row holds the headers, and the first column holds the row names that
            // FindValue matches.
            data.Rows.Add("构件名", "门洞宽", "门洞高");
            data.Rows.Add("M1", "1500", "2100");
            // An empty cell is kept as a cell, so M2 still has three values after the round trip.
            data.Rows.Add("M2", "1200", "");
            string path = Path.GetTempFileName();
            try
            {
                new Table2(data).Save(path);
                Table2 t = Table2.Load(path);
                // The header row is counted as a row, which gives three rows.
                Assert.Equal(3, t.Rows.Count);
                Assert.Equal("2100", t.FindValue("M1", "门洞高"));
                Assert.Equal("1200", t.FindValue("M2", "门洞宽"));
                Assert.Equal("", t.FindValue("M3", "门洞宽"));   // no such row
                Assert.Equal("", t.FindValue("M1", "厚度"));     // no such header
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void SectionTextIsReadWithItsSecondIntervalAndCountAndCopiedWhole()
        {
            // In the simple form, the number after the space is read into Rank.
            StructModel simple = StructModel.ParseSimple("C12 150");
            Assert.Equal(150, simple.Rank);
            StructModel full = StructModel.ParseFull("C12-B10 150", "");
            // "C12-B10 150" splits into prefix C and amount 12, then suffix B and count 10, with
            // 150 as Rank.
            Assert.Equal(new object[] { "C", 12f, "B", 10f, (ushort)150 }, new object[] { full.Prefix.ToString(), (float)full.Amount, full.Suffix.ToString(), (float)full.Count, full.Rank });
            // The copy must print the same representation string as its source.
            Assert.Equal(full.RepString, full.Copy().RepString);
        }

        [Fact]
        public void DraggedOutlineEdgeMovesOnlyThePointsBeyondIt()
        {
            // Points 0 to 5 are the opening (notch) between x = 200 and 400; 6 to 9 the outer frame.
            float[,] xy = { { 200, 0 }, { 200, 50 }, { 300, 50 }, { 300, 80 }, { 400, 80 }, { 400, 0 },
                            { 1000, 0 }, { 1000, 500 }, { 0, 500 }, { 0, 0 } };
            var shape = new OutlineShape { BoundaryPoints = new BPoint[10] };
            for (int i = 0; i < 10; i++) shape.BoundaryPoints[i] = new BPoint(xy[i, 0], xy[i, 1]);

            // Only points 6 and 7 lie past x = 800, so they move from 1000 to 1100, while the
            // opening's 200 and 400 and the frame's 0 stay put.
            shape.ShiftBoundaryPoints(800, 900, true, new Vectorf(100, 0));   // right edge from 800 out
            Assert.Equal(new float[] { 200, 400, 1100, 1100, 0 }, new[] { 0, 5, 6, 7, 8 }.Select(i => shape.BoundaryPoints[i].Position.X));

            // Points 0 and 1 (x = 200) and point 8 (x = 0) lie left of 300 and move by −50. Point
            // 2 sits exactly at 300 and does not move, and neither does point 5 at 400.
            shape.ShiftBoundaryPoints(300, 100, true, new Vectorf(-50, 0));   // left of 300: opening overlaps
            Assert.Equal(new float[] { 150, 150, 300, 400, -50 }, new[] { 0, 1, 2, 5, 8 }.Select(i => shape.BoundaryPoints[i].Position.X));
        }

        [Fact]
        public void SimplifyPolygonHandsBackTheOutlineWithoutItsStraightAndNearPoints()
        {
            // (2,3) lies within 5 of the first corner and (500,0) on a straight edge.
            var pts = new[] { new Point2d(0, 0), new Point2d(2, 3), new Point2d(500, 0), new Point2d(1000, 0), new Point2d(1000, 1000), new Point2d(0, 1000) };
            // The array is passed by ref and comes back replaced, holding only the four corners.
            App.Geometry.Extensions.GeometryHelpers.SimplifyPolygon(ref pts);
            Assert.Equal(new[] { "0,0", "1000,0", "1000,1000", "0,1000" }, pts.Select(p => p.X + "," + p.Y));
        }
    }
}
