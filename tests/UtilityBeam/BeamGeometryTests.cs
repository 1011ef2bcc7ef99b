/*
 * Unit tests for beam geometry. They cover cutting and merging bar segments, linking supports and
 * spans into a chain, lifting points onto sloped roof planes, editing span texts through views,
 * dragging chain vertices by their grips, box overlap, slab bar input, arc centres, layout
 * positions, elevation picks, and trimming and moving bar points. Tests share no state: each one
 * builds its own objects, mostly through the static helpers Segment, Node, Chain, Drag and Xs.
 * Expected values are hand-traced coordinates in the same units as the inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeamModels;
using Grand;
using Snow;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    public class BeamGeometryTests
    {
        /// <summary>
        /// A two-point C25 segment on y 0 from x0 to x1, with 500 as each point's third coordinate.
        /// </summary>
        static BeamSegment Segment(double x0, double x1) => new BeamSegment
        {
            Spec = "C25",
            Points = new List<GangJinPoint> { new GangJinPoint(x0, 0.0, 500.0), new GangJinPoint(x1, 0.0, 500.0) },
        };

        [Fact]
        public void BarSegmentsCutAtALineAreMergedBackIntoOneBar()
        {
            // Left runs 0-2000 and right 3000-6000; the cut line is vertical at x 2500, midway in
            // the 1000 gap.
            BeamSegment left = Segment(0, 2000), right = Segment(3000, 6000);
            right.EndPosition = ToolWeiZhiEnum.结束;
            var line = new Line2d(new Point2d(2500, 0), Vector2d.YAxis);
            // With false the left piece runs from the left segment's end, 2000, to the line; with
            // true the right piece runs from the line to the right segment's start, 3000.
            BeamSegment leftPiece = left.CutAt(line, false), rightPiece = right.CutAt(line, true);
            Assert.Equal(new[] { 2000, 2500 }, leftPiece.Points.Select(p => p.X));
            Assert.Equal(new[] { 2500, 3000 }, rightPiece.Points.Select(p => p.X));
            // Index -1 addresses the last point, so left now ends at 2500 and right starts at
            // 2500. Without this the ends would not meet for FindMatch.
            left.SetPoint(-1, leftPiece.GetPoint(-1));
            right.SetPoint(0, rightPiece.GetPoint(0));
            // FindMatch returns the list index of the segment whose end meets this one: 0 here,
            // the only entry.
            Assert.Equal(0, left.FindMatch(new List<BeamSegment> { right }));
            // After merging, the shared point 2500 is kept once: 0, 2500, 6000.
            left.MergeWith(right, false);
            Assert.Equal(new[] { 0, 2500, 6000 }, left.Points.Select(p => p.X));
            // The merged segment takes its end position from the right segment.
            Assert.Equal(ToolWeiZhiEnum.结束, left.EndPosition);
        }

        [Fact]
        public void ARidgeFindsItsSupportsAndSpansOverThreePillars()
        {
            // Pillars 400 wide at 0, 6400 and 12800, spans of 6000 between them.
            RooBase[] chain =
            {
                new Pillar(new BasePoint(new Point2d(0, 0)), null), new Ridge(new BasePoint(new Point2d(400, 0)), null),
                new Pillar(new BasePoint(new Point2d(6400, 0)), null), new Ridge(new BasePoint(new Point2d(6800, 0)), null),
                new Pillar(new BasePoint(new Point2d(12800, 0)), null),
            };
            // Each node is linked both ways to its neighbour; the searches below walk these links
            // in either direction.
            for (int i = 0; i < 4; i++)
            {
                chain[i].RightObject = chain[i + 1];
                chain[i + 1].LeftObject = chain[i];
            }
            // A bare BasePoint after the last pillar ends the chain and gives its right face at
            // 13200.
            chain[4].RightObject = new BasePoint(new Point2d(13200, 0));
            // Refreshing from the head fills in positions, lengths and each span's pillars along
            // the whole chain.
            chain[0].RefreshPositions();
            Ridge first = (Ridge)chain[1], second = (Ridge)chain[3];
            Assert.Same(chain[0], first.LeftPillar);
            Assert.Same(chain[2], first.RightPillar);
            Assert.Same(chain[2], second.LeftPillar);
            Assert.Same(chain[4], second.RightPillar);
            // Span length is the clear gap between pillar faces: 6400 - 400 = 6000. The middle
            // pillar's length is 6800 - 6400 = 400.
            Assert.Equal(new[] { 6000, 6000, 400 }, new[] { first.Length, second.Length, ((Pillar)chain[2]).Length });
            Assert.Equal(400, chain[0].ILength);
            Assert.Same(chain[4], chain[0].FindRightmost());
            // Position is the node's index counted from the head: the fifth node is at 4.
            Assert.Equal(4, chain[4].Position);
        }

        [Fact]
        public void APointLiftedOntoASlopedRoofTakesThePlaneHeight()
        {
            // Rises from 3000 at Y 0 to 5000 at Y 4000.
            var roof = new RooArea3D(new[] { new Point3d(0, 0, 3000), new Point3d(6000, 0, 3000), new Point3d(6000, 4000, 5000), new Point3d(0, 4000, 5000) });
            // The plane rises 2000 over 4000 in Y, so z = 3000 + 0.5y. At y 2000 that is 4000.
            Assert.Equal(4000, roof.LiftToPlane(new Point2d(3000, 2000)).Z, 6);
            // x -1000 lies outside the roof, yet the plane is still extended there: y 3000 gives
            // 4500.
            Assert.Equal(4500, roof.LiftToPlane(new Point2d(-1000, 3000)).Z, 6);
            List<Point3d> corners = roof.GetWorldVertices();
            Assert.Equal(4, corners.Count);
            // The third corner comes back at its input height, 5000.
            Assert.Equal(5000, corners[2].Z, 3);
            Assert.Equal(6000, roof.GetBounds().X2, 3);
        }

        [Fact]
        public void ASlopedRoofTakesPointsByItsFirstCornerMeetsNoSegmentLyingInItAndTurnsWhole()
        {
            // The same roof as the previous test: z = 3000 + 0.5y.
            var corners = new[] { new Point3d(0, 0, 3000), new Point3d(6000, 0, 3000), new Point3d(6000, 4000, 5000), new Point3d(0, 4000, 5000) };
            var roof = new RooArea3D(corners);
            // Inside the roof, near its first corner.
            Assert.NotNull(roof.ProjectIfInside(new Point2d(500, 1000)));
            // Both ends lie on the roof: no single crossing point.
            Assert.Null(roof.IntersectSegment(new Point3d(1000, 0, 3000), new Point3d(1000, 4000, 5000)));
            // A quarter turn about Z turns every corner with the roof.
            Matrax3d turn = Matrax3d.CreateRotate(Vector3d.ZAxis, Math.PI / 2);
            // Transform turns the roof in place; its vertices are read back afterwards.
            roof.Transform(turn);
            // The roof's turned corner is compared with the same rotation applied to the input
            // corner.
            Point3d turned = roof.GetWorldVertices()[2], expected = corners[2].Transform(turn);
            Assert.Equal(expected.X, turned.X, 3);
            Assert.Equal(expected.Y, turned.Y, 3);
            Assert.Equal(expected.Z, turned.Z, 3);
        }

        [Fact]
        public void BottomTextsTypedOnABeamWithOnlyTopInfoAreKept()
        {
            // Both spans carry only a top elevation. Each bottom text set below must still read
            // back unchanged.
            Ridge main = new Ridge(new BasePoint(new Point2d(400, 0)), null), size = new Ridge(new BasePoint(new Point2d(400, 0)), null);
            main.SetTopElevation(3000);
            size.SetTopElevation(3000);
            main.SetBottomMainText("4C22");
            size.SetBottomSizeText("300x600");
            Assert.Equal("4C22", main.GetBottomMainText());
            Assert.Equal("300x600", size.GetBottomSizeText());
        }

        [Fact]
        public void TheSectionOrTieTypedInASpansGridChangesOnlyThatPart()
        {
            // The four points build support, span, support; the head's right neighbour is the
            // span.
            Ridge span = (Ridge)BeamCalcTests.Beam("KL1(1) 300x600", new[] { 0, 400, 6400, 6800 }.Select(x => new Point2d(x, 0)).ToArray()).head.RightObject;
            span.SetBottomMainText("4C22");
            var view = new RidgeView(span);
            // Setting the view's size rewrites only the span's bottom size text; the bottom main
            // text stays 4C22.
            view.sSize = "300x700";
            Assert.Equal(new[] { "300x700", "4C22" }, new[] { span.GetBottomSizeText(), span.GetBottomMainText() });
            // The tie text is held by the view and leaves both bottom texts as they were.
            view.sRachel = "LA6@400";
            Assert.Equal(new[] { "LA6@400", "300x700", "4C22" }, new[] { view.sRachel, span.GetBottomSizeText(), span.GetBottomMainText() });
            // A ZheRidgeView on the same span edits the same size text.
            new ZheRidgeView(span, new Matrax3d()).sSize = "250x500";
            Assert.Equal(new[] { "250x500", "4C22" }, new[] { span.GetBottomSizeText(), span.GetBottomMainText() });
        }

        /// <summary>
        /// Builds a support or span through its (BasePoint, null) constructor, found at run time by
        /// Activator.
        /// </summary>
        static T Node<T>(double x, double y) where T : RooBase => (T)Activator.CreateInstance(typeof(T), new BasePoint(new Point2d(x, y)), null);

        /// <summary>A beam of the nodes in order, ending at end.</summary>
        static RooGarvoria Chain(Point2d end, params RooBase[] nodes)
        {
            var beam = new RooGarvoria { FouceTag = "KL1(1) 300x600" };
            // Nodes are appended left to right in argument order.
            foreach (RooBase n in nodes) beam.AppendNode(n);
            // The chain is closed by a BasePoint at end after the rightmost node; Xs stops there.
            beam.head.FindRightmost().RightObject = new BasePoint(end);
            return beam;
        }

        /// <summary>Drags vertex i of the support or span at position as its vertex grip does.</summary>
        static void Drag(RooGarvoria beam, int position, int i, Point2d from, Point2d to) =>
            beam.MoveGripPoints(new Grip(beam, from.To3d(), new object[] { position, 1, i }), (to - from).To3d());

        static IEnumerable<double> Xs(RooGarvoria beam)
        {
            // Yields each node's start X, then the last node's start and end X, so n nodes give n
            // + 1 values.
            RooBase r = beam.head;
            for (; r.RightObject is RooBase; r = (RooBase)r.RightObject) yield return r.Start.X;
            yield return r.Start.X;
            yield return r.End.X;
        }

        [Fact]
        public void AFirstVertexDraggedInLineWithTheNextSegmentDropsTheBendBetweenThem()
        {
            // A support bent at (200,0) before its span; a span bent at (1000,0) before its support.
            RooGarvoria support = Chain(new Point2d(6800, 0), Node<Pillar>(0, 200), Node<Pillar>(200, 0), Node<Ridge>(400, 0), Node<Pillar>(6400, 0));
            RooGarvoria span = Chain(new Point2d(6400, 0), Node<Ridge>(0, 200), Node<Ridge>(1000, 0), Node<Pillar>(6000, 0));
            // Moving (0,200) to (0,0) puts the first segment in line with the next along X. The
            // support from 0 to 400 is then expected to be one node.
            Drag(support, 0, 0, new Point2d(0, 200), new Point2d(0, 0));
            Drag(span, 0, 0, new Point2d(0, 200), new Point2d(0, 0));
            // Four nodes become three: 0-400, 400-6400, 6400-6800.
            Assert.Equal(new double[] { 0, 400, 6400, 6800 }, Xs(support));
            // The two spans at (0,200) and (1000,0) merge into one span 0-6000.
            Assert.Equal(new double[] { 0, 6000, 6400 }, Xs(span));
        }

        [Fact]
        public void AFirstVertexBehindANeighbourDraggedInLineKeepsItsSpansAndSupportsTexts()
        {
            // A span bent at (3000,0) behind its support; a support bent at (200,0) behind its span.
            RooGarvoria span = Chain(new Point2d(6400, 0), Node<Pillar>(0, 0), Node<Ridge>(400, -300), Node<Ridge>(3000, 0), Node<Pillar>(6000, 0));
            RooGarvoria support = Chain(new Point2d(6800, 0), Node<Ridge>(-6000, 0), Node<Pillar>(0, -300), Node<Pillar>(200, 0), Node<Ridge>(400, 0), Node<Pillar>(6400, 0));
            ((Ridge)span.head.RightObject).SetBottomMainText("4C22");
            ((Pillar)support.head.RightObject).ZhouHao = "A";
            // Vertex 0 of the span at position 1 moves from (400,-300) to (400,0), in line with
            // the span at 3000. The spans merge into 400-6000.
            Drag(span, 1, 0, new Point2d(400, -300), new Point2d(400, 0));
            // The same drag on the support at position 1 merges the supports into 0-400.
            Drag(support, 1, 0, new Point2d(0, -300), new Point2d(0, 0));
            Assert.Equal(new double[] { 0, 400, 6000, 6400 }, Xs(span));
            Assert.Equal(new double[] { -6000, 0, 400, 6400, 6800 }, Xs(support));
            // The merged span keeps the bottom main text of the span that was dragged.
            Assert.Equal("4C22", ((Ridge)span.head.RightObject).GetBottomMainText());
            // The merged support keeps the dragged support's ZhouHao.
            Assert.Equal("A", ((Pillar)support.head.RightObject).ZhouHao);
        }

        [Fact]
        public void AFreeEndDraggedOntoTheVertexBeforeItDropsTheLastSegment()
        {
            // A span bent at (3000,0) and a support bent at (400,0), each up to a free end.
            RooGarvoria span = Chain(new Point2d(6000, 1000), Node<Pillar>(0, 0), Node<Ridge>(400, 0), Node<Ridge>(3000, 0));
            RooGarvoria support = Chain(new Point2d(1000, 1000), Node<Ridge>(-6000, 0), Node<Pillar>(0, 0), Node<Pillar>(400, 0), Node<Pillar>(600, 300));
            // The free end (6000,1000) is dropped 2 units from the vertex at (3000,0). The last
            // segment goes, leaving the span to end at 3002.
            Drag(span, 1, 2, new Point2d(6000, 1000), new Point2d(3002, 0));
            // The free end of the support at position 1 lands 2 units from (600,300). The support
            // is expected to end at 602.
            Drag(support, 1, 3, new Point2d(1000, 1000), new Point2d(602, 300));
            Assert.Equal(new double[] { 0, 400, 3002 }, Xs(span));
            Assert.Equal(new double[] { -6000, 0, 400, 602 }, Xs(support));
        }

        [Fact]
        public void BoxesAFewUnitsApartShareNoBox()
        {
            // A box from (0,0) to (10,10).
            var box = new RooBound2d(new[] { new Point2d(0, 0), new Point2d(10, 10) });
            // A box starting at x 13 leaves a gap of 3, so the common box is an error.
            Assert.True(box.CommonBox(new RooBound2d(new[] { new Point2d(13, 0), new Point2d(20, 10) })).IsError);
            // Overlap with (5,5)-(20,20) is (5,5)-(10,10); NPt is its lower corner.
            Assert.Equal(new Point2d(5, 5), box.CommonBox(new RooBound2d(new[] { new Point2d(5, 5), new Point2d(20, 20) })).NPt);
        }

        [Fact]
        public void AMiddleSegmentOfASlabBarTypedShorterKeepsTheOtherSegmentsInLine()
        {
            var bar = new RooPlateGangJinArea();
            // One bar polyline whose middle segment runs 1000 along Y, from y 0 to y 1000.
            bar.Lines.Add(new[] { new Point3d(0, 0, 0), new Point3d(1000, 0, 0), new Point3d(1000, 1000, 0), new Point3d(2000, 1000, 0) });
            // Typing 800 shortens the middle segment by 200, taking 100 off each end.
            Assert.True(bar.ReceiveInput("800", 111));
            // The outer segments move with the middle one's ends, to y 100 and y 900, so they stay
            // joined.
            Assert.Equal(new[] { new Point3d(0, 100, 0), new Point3d(1000, 100, 0), new Point3d(1000, 900, 0), new Point3d(2000, 900, 0) }, bar.Lines[0]);
        }

        [Fact]
        public void AnArcSegmentsCentreComesFromItsEndsAndBulge()
        {
            // A bulge of 1 is a half circle, so the centre is the chord midpoint (500,0).
            Point2d half = new ArcGeometry.ArcSegment(new Point2d(0, 0), new Point2d(1000, 0), 1, 0).GetCenter();
            // Bulge tan(π/8) is a quarter arc. Its radius is 1000 / (2 sin 45°) ≈ 707, which puts
            // the centre 500 off the chord at (500,500).
            Point2d quarter = new ArcGeometry.ArcSegment(new Point2d(0, 0), new Point2d(1000, 0), Math.Tan(Math.PI / 8), 0).GetCenter();
            // An arc segment built from a circle is a full circle with the circle's centre.
            var circle = new ArcGeometry.ArcSegment(new Snow.AcCircle2D(new Point2d(100, 200), 50));
            Assert.True(half.Equals(new Point2d(500, 0), 1e-6));
            Assert.True(quarter.Equals(new Point2d(500, 500), 1e-6));
            Assert.True(circle.IsFullCircle());
            Assert.True(circle.GetCenter().Equals(new Point2d(100, 200), 1e-6));
        }

        [Fact]
        public void TwoFourBarLayersOfFiveAndSixSlotsTakeTheirPairedPositions()
        {
            // The pair rule lines the 6-slot layer up with the 5-slot one instead of the table's 0,2,3,5.
            Assert.Equal(new[] { 0, 1, 3, 4 }, Lattice.LayoutTable.QueryPairPositions(4, 5, 4, 6, 0, true, false));
            // With the first flag false, the 6-slot layer takes 0, 1, 4, 5.
            Assert.Equal(new[] { 0, 1, 4, 5 }, Lattice.LayoutTable.QueryPairPositions(4, 5, 4, 6, 0, false, false));
        }

        [Fact]
        public void AnUnreadableEndElevationTakesTheStartOne()
        {
            // Start 3.6, one middle sample without text, an end text with no number.
            var texts = new List<Tuple<Point2d, Snow.Entity>>
            {
                Tuple.Create(new Point2d(), (Snow.Entity)new Snow.AcText("3.6", new Point3d(), 300)),
                Tuple.Create(new Point2d(3000, 0), (Snow.Entity)null),
                Tuple.Create(new Point2d(), (Snow.Entity)new Snow.AcText("标高", new Point3d(), 300)),
            };
            // The start text 3.6 reads as 3600.
            var pick = new ElevationProfile.ElevationProfilePick(ShiQuType.拾取标高, texts);
            // The end text holds no number, so the end elevation falls back to the start's 3600.
            Assert.Equal(new[] { 3600d, 3600d }, new[] { pick.StartElevation, pick.EndElevation });
            // The middle sample has no text and gives no sample.
            Assert.Empty(pick.Samples);
        }

        [Fact]
        public void APathTrimmedAtEitherEndLosesThatLengthAlongItsSegments()
        {
            // 1000 along X, then 2000 along Y.
            var path = new[] { new GangJinPoint(0, 0), new GangJinPoint(1000, 0), new GangJinPoint(1000, 2000) };
            // Trimming 1500 from the head removes the whole 1000 X segment and 500 of the Y one,
            // so the path starts at (1000,500). Each trim gets its own copy of the path.
            GangJinPoint[] head = GangJinPoint.TrimHead((GangJinPoint[])path.Clone(), 1500);
            Assert.Equal(new[] { 1000, 1000 }, head.Select(p => p.X));
            Assert.Equal(new[] { 500, 2000 }, head.Select(p => p.Y));
            // Trimming 2500 from the tail removes the 2000 Y segment and 500 of the X one, so the
            // path ends at (500,0).
            GangJinPoint[] tail = GangJinPoint.TrimTail((GangJinPoint[])path.Clone(), 2500);
            Assert.Equal(new[] { 0, 500 }, tail.Select(p => p.X));
            Assert.Equal(new[] { 0, 0 }, tail.Select(p => p.Y));
        }

        [Fact]
        public void ABarPointMovesAlongADiagonalAndPointsAreFoundByTheirCoordinates()
        {
            // (300,400) lies 500 from (0,0) along direction (0.6,0.8). Moving it a further 500
            // along that line gives (600,800).
            GangJinPoint moved = GangJinPoint.MovePoint(new GangJinPoint(300, 400), new GangJinPoint(0, 0), 500);
            Assert.Equal(new[] { 600, 800 }, new[] { moved.X, moved.Y });
            var points = new List<GangJinPoint> { new GangJinPoint(0, 0), new GangJinPoint(1000, 0) };
            // IndexOf finds a new instance with the same coordinates, so points are matched by
            // coordinates.
            Assert.Equal(1, points.IndexOf(new GangJinPoint(1000, 0)));
            Assert.DoesNotContain(new GangJinPoint(500, 0), points);
        }
    }
}
