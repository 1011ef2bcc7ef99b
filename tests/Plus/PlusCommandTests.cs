/*
 * Runs commands from the assembly of Plus.Utils1 inside a Host that draws the given entities,
 * queues prompt answers in order and runs a command by name. Each test then reads model space back
 * and checks the geometry. Tests in the named xUnit collection do not run in parallel with one
 * another.
 */
using System.Linq;
using System.Windows.Forms;
using AcadHost;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Xunit;

namespace PlusTests
{
    /// <summary>012's commands loaded by the host example and run on the stand-in drawing.</summary>
    [Collection("AutoCAD stand-in")]
    public class PlusCommandTests
    {
        static Host Start(params string[] drawing)
        {
            var host = new Host();
            // Draws the entities before the commands are loaded, so every test starts from the
            // drawing it lists.
            host.Draw(drawing);
            host.Load(typeof(Plus.Utils1).Assembly);
            return host;
        }

        static T[] All<T>(Host host) where T : Entity
        {
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                // Every model space entity is opened for read; OfType then keeps those of type T,
                // in model space order.
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(host.Database), OpenMode.ForRead);
                return ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().ToArray();
            }
        }

        [Fact]
        public void XScaleKeepsThePickedXAndScalesLinesAndPolylineVertices()
        {
            var host = Start("LINE 10,0 15,5", "PLINE 0,0 20,0 20,10 closed");
            // Answers, in order: select all, base point (10,0), factor 2.
            host.Answer("all", "10,0", "2");
            Assert.True(host.Run("EXScale"));
            var line = All<Line>(host).Single();
            // x' = 10 + 2(x − 10): 10 stays 10, 15 becomes 20, and y keeps 5.
            Assert.Equal(new[] { new Point3d(10, 0, 0), new Point3d(20, 5, 0) }, new[] { line.StartPoint, line.EndPoint });
            var pl = All<Polyline>(host).Single();
            // The vertex x values 0, 20, 20 become −10, 30, 30.
            Assert.Equal(new[] { -10.0, 30, 30 }, Enumerable.Range(0, 3).Select(i => pl.GetPoint2dAt(i).X));
        }

        [Fact]
        public void YScaleMovesTextAboutThePickedY()
        {
            var host = Start("TEXT 5,4 2.5 A", "CIRCLE 0,1 1");
            // y' = 2 + 3(y − 2): the text's 4 becomes 8 and the circle's 1 becomes −1, while x
            // stays.
            host.Answer("all", "0,2", "3");
            Assert.True(host.Run("EYScale"));
            Assert.Equal(new Point3d(5, 8, 0), All<DBText>(host).Single().Position);
            Assert.Equal(new Point3d(0, -1, 0), All<Circle>(host).Single().Center);
        }

        [Fact]
        public void CentreScaleScalesTheSelectionAboutItsCommonCentre()
        {
            var host = Start("LINE 0,0 10,0", "LINE 0,10 10,10");
            // Only the selection and the factor are asked; the centre is computed, not picked.
            host.Answer("all", "0.5");
            Assert.True(host.Run("ECentreScale"));
            var lines = All<Line>(host);
            // The two lines span (0,0)–(10,10), centre (5,5); at 0.5, (0,0) goes to (2.5,2.5) and
            // (10,10) to (7.5,7.5).
            Assert.Equal(new Point3d(2.5, 2.5, 0), lines[0].StartPoint);
            Assert.Equal(new Point3d(7.5, 7.5, 0), lines[1].EndPoint);
        }

        [Fact]
        public void JoinTextSelectsOnlyTheTypeNamedByItsHiddenFilterString()
        {
            // The filter's type name is a hidden string; its stand-in token names no entity type, so
            // the selection is empty and the texts stay apart.
            var host = Start("TEXT 0,0 2.5 A", "TEXT 5,0 2.5 B");
            // Both texts keep their strings, and the empty Answers queue shows both replies were
            // read.
            host.Answer("-", "all");
            Assert.True(host.Run("EJoinTextString"));
            Assert.Equal(new[] { "A", "B" }, All<DBText>(host).Select(t => t.TextString));
            Assert.Empty(host.Document.Editor.Answers);
        }

        [Fact]
        public void AddmShowsTheMenuGroupsTypeAndLeavesTheDrawing()
        {
            var host = Start("LINE 0,0 1,1");
            // A WinForms timer ticks on the UI thread while the menu window pumps messages,
            // closing every open window so Run can return.
            using (var close = new Timer { Interval = 300 })
            {
                close.Tick += (s, e) => { foreach (Form f in OpenWindows.All().ToArray()) f.Close(); };
                close.Start();
                Assert.True(host.Run("Addm"));
            }
            Assert.Single(All<Line>(host));
        }

        [Fact]
        public void CancelAtThePointPromptLeavesTheDrawingUnchanged()
        {
            var host = Start("LINE 10,0 15,5");
            // Only the selection is answered, so the point prompt gets no answer; Run still
            // returns true and the line keeps its end point.
            host.Answer("all");
            Assert.True(host.Run("EXScale"));
            var line = All<Line>(host).Single();
            Assert.Equal(new Point3d(15, 5, 0), line.EndPoint);
        }
    }
}
