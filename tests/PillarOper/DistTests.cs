/*
 * Draws one rotated dimension into a drawing, selects it with a polygon and a type filter, and
 * checks what ZDimension reads from it: Zoom from DIMLFAC, the text height scaled by DIMSCALE, and
 * the measured length.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Grand.CAD;
using PillarOper.Dist;
using Xunit;
using Ac = Autodesk.AutoCAD.Geometry;

namespace PillarOperTests
{
    /// <summary>
    /// Tests in this xUnit collection run one at a time, never in parallel with each other.
    /// </summary>
    [Collection("AutoCAD stand-in")]
    public class DistTests
    {
        [Fact]
        public void ADimensionReadFromTheDrawingGivesScaleAndShownTextHeight()
        {
            var host = new AcadHost.Host("PillarDist.dwg");
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(host.Database), OpenMode.ForWrite);
                var d = new RotatedDimension(0, new Ac.Point3d(0, 0, 0), new Ac.Point3d(300, 0, 0), new Ac.Point3d(0, -100, 0), "", ObjectId.Null)
                { Dimlfac = 2, Dimtxt = 2.5, Dimscale = 20 };
                ms.AppendEntity(d);
                tr.AddNewlyCreatedDBObject(d, true);
                // Committed so that the selection below can find the dimension.
                tr.Commit();
            }
            var box = new[] { new Grand.Point2d(-10, -200), new Grand.Point2d(400, -200), new Grand.Point2d(400, 50), new Grand.Point2d(-10, 50) };
            // Group code 0 filters on the entity type, so only dimensions are picked up.
            AcadSelectionSet ss = AcadApption.Connect().ActiveDocument.Utility.SelectByPolygon(6, box, new[] { new AcadTypeValue(0, "DIMENSION") });
            Assert.Equal(1, ss.Count);

            var z = new ZDimension(ss[0], false);
            Assert.Equal(2, z.Zoom);
            Assert.Equal(50, z.TH, 6);     // DIMTXT × DIMSCALE
            // LEN is the measured 300, not multiplied by DIMLFAC 2.
            Assert.Equal(300, z.LEN);
        }
    }
}
