/*
 * Checks entity kinds one by one: each writes and reads its own bytes, a polyline's bulges turn
 * when mirrored, a text moves by its grip, a polyline explodes into line and arc, and a dimension
 * shows either its scaled measurement or an override. Bytes is the shared write step, so a round
 * trip holds when writing the read-back entity gives the same bytes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grand;
using Snow;
using Xunit;

namespace Tests.Snow
{
    public class EntityKindsTests
    {
        static byte[] Bytes(Entity e)
        {
            SnowFile f = new SnowFile();
            e.WriteFiele(f);
            return f.ToArray();
        }

        static DbPolyline Bulged()
        {
            // A straight piece (0,0)-(100,0), then a clockwise half circle up to (100,100), through (50,50).
            return new DbPolyline(new[] { new PolyPoint(0, 0), new PolyPoint(100, 0, -1), new PolyPoint(100, 100) }, 0, false);
        }

        [Fact]
        public void EveryKindReadsBackWhatItWrote()
        {
            var p = new Point2d(10, 20);
            var p3 = new Point3d(1, 2, 3);
            var kinds = new List<Entity>
            {
                new AcLine2D(p, new Point2d(30, 40)),
                new AcCircle2D(p, 5),
                new AcArc2D(p, 5, 0.5, 2),
                new AcText("A", p3, 200) { Angle = 1, Alignment = 5, Xscale = 0.7 },
                new AcPolyline2D(new[] { p, new Point2d(0, 1) }, 2, true),
                new AcDimAligned { Start = p, End = new Point2d(50, 20), Position = new Point2d(0, 60), Text = "X", Proportion = 2, DimTypeName = "D" },
                new AcDimLinear { Start = p, End = new Point2d(50, 70), Angle = 0.3 },
                new DbText(p3, "B", 100, 4, 0.5, 0.8),
                new DbMText(p3, "a\\Pb", 350, 8, 0.2, 0.7),
                new DbLine(p3, new Point3d(4, 5, 6)),
                new DbCircle(p3, 7),
                new DbArc(p3, 7, 1, 3),
                Bulged(),
                new DbAlignedDim(p, new Point2d(9, 9)) { Text = "T" },
                new DbRotatedDim { End = p, Angle = 1 },
                new UnknownEntity("Gone.Type", new byte[] { 1, 2, 3 }),
            };
            foreach (Entity e in kinds)
            {
                // Colour and layer are set first, so the base data is part of every comparison.
                e.Color = Color.Red;
                e.Layer = "L";
                byte[] written = Bytes(e);
                // Each kind must have a public parameterless constructor for this to work.
                Entity back = (Entity)Activator.CreateInstance(e.GetType());
                back.ReadFiele(new SnowFile(written));
                // Comparing bytes catches any value that is written but not read back, or read in
                // a different order.
                Assert.Equal(written, Bytes(back));
            }
        }

        [Fact]
        public void MirrorMovesPolylinePointsAndTurnsBulges()
        {
            DbPolyline pl = Bulged();
            pl.Transform(Matrax3d.CreateScaled(-1, 1, 1));
            Assert.Equal(new Point2d(-100, 0), pl.Point(1));
            // Mirroring in x moves (100,0) to (−100,0) and reverses the turn, so the bulge changes
            // from −1 to 1.
            Assert.Equal(1, pl.GetBulge(1));
            pl.Transform(Matrax3d.CreateTranslated(new Vector3d(100, 0, 0)));
            Assert.Equal(new Point2d(0, 100), pl.Point(2));
            // A move leaves the bulge as it is, and (−100,100) + (100,0) gives (0,100).
            Assert.Equal(1, pl.GetBulge(1));
        }

        [Fact]
        public void TextGripMovesText()
        {
            var t = new DbText(new Point3d(10, 10, 0), "A", 100);
            var grips = new List<Grip>();
            t.GetGripPoints(grips);
            t.MoveGripPoints(grips.Single(), new Vector3d(5, -5, 0));
            // The text has one grip, and (10,10) moved by (5,−5) gives (15,5).
            Assert.Equal(new Point3d(15, 5, 0), t.Point);
        }

        [Fact]
        public void PolylineExplodesIntoLinesAndArcs()
        {
            List<Entity> parts = Bulged().Explode();
            var line = Assert.IsType<AcLine2D>(parts[0]);
            var arc = Assert.IsType<AcArc2D>(parts[1]);
            Assert.Equal(new Point2d(100, 0), line.End);
            // The half circle over the 100 long chord has radius 50, and its middle lies at x =
            // 50.
            Assert.Equal(50, arc.Radius, 6);
            Assert.Equal(50, arc.MidPoint.X, 6);
        }

        [Fact]
        public void DimensionTextShowsScaledMeasurementOrOverride()
        {
            var d = new AcDimLinear { Start = new Point2d(0, 0), End = new Point2d(300, 40), Position = new Point2d(0, -100), Proportion = 2 };
            // Start and End are 300 apart in x; times Proportion 2 this shows "600".
            Assert.Equal("600", d.ToText().Text);
            d.Text = "S";
            Assert.Equal("S", d.ToText().Text);
        }
    }
}
