/*
 * Checks the bar models against a host session. A straight bar and a polyline bar are written to
 * an entity's XData and rebuilt from it. The rebuilt polyline's drawn entities are inspected, a
 * schedule row is collected, panel ends are moved by a cover setting, and lap joints are computed
 * from a stock length. The last two tests change settings held on EBan.Current and EMenu.Current,
 * saving them first and restoring them in a finally block so later tests see the old values.
 */
using System.Linq;
using AcadHost;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Attributes;
using CADDraw.Shape;
using Xunit;

namespace CADDrawTests
{
    /// <summary>The bar model: a bar kept in a line's XData, and where its joints fall.</summary>
    [Collection("AutoCAD stand-in")]
    public class SteelShapeTests
    {
        [Fact]
        public void BarReadsBackFromItsLineXData()
        {
            // The Host is created before any shape is built; the variable is not read afterwards.
            var host = new Host();
            var s = new SteelShape(new Point3d(0, 0, 0), new Point3d(6000, 0, 0))
            {
                BH = "3", JbZj = new GangJinS("C12@150"), Zwz = "90 200", LDbJT = "", SL = 7, CD = "1200~800", Bjfw_s = new Point3d(0, 100, 0),
            };
            // Two joints of different kinds; the read-back below expects them in this order, with
            // type, length and distance unchanged.
            s.JieTous.Add(new Jietou(JietouType.套筒, 0, 4000));
            s.JieTous.Add(new Jietou(JietouType.搭接, 600, 3000));
            var line = s.GetLine(true, true);

            // Rebuilding from the line and its XData array is the round trip under test, so every
            // field asserted next must survive it.
            var r = new SteelShape(line, line.XData.AsArray());
            Assert.Equal(("3", "C12@150", "90 200", 7, "1200~800"), (r.BH, r.JbZj.ToString(), r.Zwz, r.SL, r.CD));
            Assert.Equal(new Point3d(0, 100, 0), r.Bjfw_s);
            Assert.Equal(new[] { (JietouType.套筒, 0, 4000), (JietouType.搭接, 600, 3000) }, r.JieTous.Select(j => (j.Type, j.Length, j.Distance)));
            // Zwz "90 200" is parsed on read-back into LDbType 2, angle 90 and a single hook
            // length of 200, whereas the polyline test's Zwz "200" gives type 1 with the same
            // angle.
            Assert.Equal((2, 90, 200), (r.LDbType, r.LDbAngle, r.LDb.Single()));
            // Length is the 6000 span between the two end points, compared to six decimal places.
            Assert.Equal(6000, r.Length, 6);
        }

        [Fact]
        public void PolylineBarReadsBackAndDrawsItsHookAndLabels()
        {
            var host = new Host();
            var pts = new Point3dCollection { new Point3d(0, 0, 0), new Point3d(3000, 0, 0), new Point3d(3000, 2000, 0) };
            var p = new PolyLineShape(pts, new System.Collections.Generic.List<double> { 0, 0, 0 }) { BH = "2", JbZj = new GangJinS("C10@200"), SL = 4 };
            // After the round trip this call is expected to leave Zwz as "200", read back as one
            // 200 hook at 90 degrees.
            p.SetJieTou("200", "", true);
            var pl = (Polyline)p.getEntity(true, true);

            var r = new PolyLineShape(pl, pl.XData.AsArray());
            Assert.Equal(("2", "C10@200", "200", 4, 17), (r.BH, r.JbZj.ToString(), r.Zwz, r.SL, (int)r.ShapeType));
            Assert.Equal((1, 90, 200), (r.LDbType, r.LDbAngle, r.LDb.Single()));
            // One vector per input point, three here.
            Assert.Equal(3, r.vectors.Count);

            var drawn = new DBObjectCollection();
            r.CreateEnt(drawn);
            var bar = drawn.OfType<Polyline>().First();
            Assert.Equal(4, bar.NumberOfVertices);                    // the 200 hook before the start
            // The added first vertex lies 200 from the original start (0,0), which is the hook
            // length.
            Assert.Equal(200, bar.GetPoint3dAt(0).DistanceTo(new Point3d(0, 0, 0)), 6);
            var texts = drawn.OfType<DBText>().Select(t => t.TextString).ToArray();
            Assert.Contains("3000", texts);
            Assert.Contains("2000", texts);
            Assert.Contains("2", texts);
            // The label starts with the count SL 4 and ends with the @200 spacing taken from
            // C10@200.
            Assert.Contains("4%%13210@200", texts);
        }

        [Fact]
        public void ScheduleRowRangesEachVaryingSegmentOnce()
        {
            var host = new Host();
            var pts = new Point3dCollection { new Point3d(0, 0, 0), new Point3d(3000, 0, 0), new Point3d(3000, 2000, 0) };
            var p = new PolyLineShape(pts, new System.Collections.Generic.List<double> { 0, 0, 0 }) { JbZj = new GangJinS("C10@200"), SL = 1 };
            p.SetSuoChi(new System.Collections.Generic.List<int> { 0, 50, 50 });    // the last vertex carries one too, as read from XData
            var a = new System.Collections.ArrayList();
            p.CollectData(a);
            // The row's hashtable holds string arrays; the one whose first entry is the fixed 3000
            // leg is the lengths column.
            var lengths = ((System.Collections.Hashtable)a[0]).Values.OfType<string[]>().Single(v => v.FirstOrDefault() == "3000");
            // With 50 at both vertices of the 2000 leg, the leg ranges from 2000-50 to 2000+50,
            // giving one extra entry instead of one per vertex.
            Assert.Equal(2, lengths.Length);
            Assert.Matches("^1950.+2050$", lengths[1]);                              // the second leg as a range, once
        }

        [Fact]
        public void PanelEndsMoveByTheCoverOrItsMultipleOfTheDiameter()
        {
            // Both settings are shared state, saved here and restored in finally so a failing
            // assert does not leave them changed.
            var saved = (EBan.Current.BH_PB, EBan.Current.BHC_DJ);
            try
            {
                EBan.Current.BH_PB = "1";
                // A plain setting is the cover itself (30), while "10L" means 10 times the bar
                // diameter, which for C10 is 100.
                foreach (var (setting, cover) in new[] { ("30", 30), ("10L", 100) })
                {
                    EBan.Current.BHC_DJ = setting;
                    // a half circle of radius 1000: each end moves along the arc by a chord of the cover
                    var pts = new Point3dCollection { new Point3d(0, 0, 0), new Point3d(2000, 0, 0) };
                    var p = new PolyLineShape(pts, new System.Collections.Generic.List<double> { 1, 0 }) { JbZj = new GangJinS("C10@200") };
                    // Both ends are checked by straight-line distance from their original points,
                    // and that distance equals the cover because each end moves by a chord.
                    p.AdjustEnds(3000);
                    Assert.Equal(cover, p.vectors[0].Pt.DistanceTo(new Point3d(0, 0, 0)), 6);
                    Assert.Equal(cover, p.vectors[1].Pt.DistanceTo(new Point3d(2000, 0, 0)), 6);
                }
            }
            finally { (EBan.Current.BH_PB, EBan.Current.BHC_DJ) = saved; }
        }

        [Fact]
        public void JointsFollowTheStockLengthLessTheLap()
        {
            var m = EMenu.Current;
            var saved = (m.Jtcd, m.Jtlx, m.Yccd);
            try
            {
                m.Jtcd = "500";
                m.Jtlx = "搭接";
                m.Yccd = 9000;
                // yccds is emptied here and again in finally, so the joints come from Yccd 9000
                // alone and the list is left empty.
                m.yccds.Clear();
                var s = new SteelShape(new Point3d(0, 0, 0), new Point3d(20000, 0, 0)) { Zwz = "", JbZj = new GangJinS("C12@150") };
                Jietou.ComputeJt(s);
                // 9000 stock bars lapped 500: joints at 9000 and 9000 + 9000 - 250 from the start.
                Assert.Equal(new[] { 9000.0, 17750 }, s.JointPositions());
                // Every joint takes the type from Jtlx and the length from Jtcd.
                Assert.All(s.JieTous, j => Assert.Equal((JietouType.搭接, 500), (j.Type, j.Length)));
            }
            finally
            {
                (m.Jtcd, m.Jtlx, m.Yccd) = saved;
                m.yccds.Clear();
            }
        }
    }
}
