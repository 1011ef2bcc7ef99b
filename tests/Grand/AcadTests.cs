/*
 * Opens a host on a drawing file and adds two texts and a line to the active document's model
 * space. A polygon selection filtered to TEXT must find only the text inside the square. An answer
 * queued with Answer is then read back by GetPoint as the point 3,4.
 */
using Grand;
using Grand.CAD;
using Xunit;

namespace GrandTests
{
    [Collection("AutoCAD stand-in")]   // one process-wide active drawing: not in parallel with other host tests
    public class AcadTests
    {
        [Fact]
        public void DrawsIntoTheOpenDrawingAndSelectsByTypeAndPolygon()
        {
            var host = new AcadHost.Host("GrandCad.dwg");
            AcadDocument doc = AcadApption.Connect().ActiveDocument;
            doc.ModelSpace.AddText("C20", new Point2d(10, 10), 5);
            doc.ModelSpace.AddLine(0, 0, 50, 0);
            doc.ModelSpace.AddText("far", new Point2d(500, 500), 5);

            var square = new[] { new Point2d(-5, -5), new Point2d(60, -5), new Point2d(60, 60), new Point2d(-5, 60) };
            AcadSelectionSet texts = doc.Utility.SelectByPolygon(6, square, new[] { new AcadTypeValue(0, "TEXT") });
            Assert.Equal(1, texts.Count);
            Assert.Equal("AcDbText", texts[0].ObjectName);
            Assert.Equal("C20", texts[0].TextString);

            host.Answer("3,4");
            Point3d? p = doc.Utility.GetPoint("pick");
            Assert.Equal(4, p.Value.Y);
        }
    }
}
