/*
 * Tests run on the AutoCAD host from AcadHost: pile cap blocks that read back from a block or its
 * XData, and the formwork command EJMBHZGJ for each GJOption. Host.Draw seeds the drawing from
 * command-like strings. Answer queues replies to prompts, and Run runs a command by name,
 * returning true when it stopped before its end. EJMBHZGJ reads the static MuBan.Current, which
 * each test replaces and restores in finally. All and Kind read results back from the working
 * block and from the XData of each solid.
 */
using System;
using System.Linq;
using AcadHost;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw;
using CADDraw.Control;
using CADDraw.MoBan;
using CADDraw.Shape;
using CADDraw.Tool;
using Xunit;

namespace CADDrawTests
{
    /// <summary>The pile cap block (JC_ChengTai) and the formwork page's command EJMBHZGJ.</summary>
    [Collection("AutoCAD stand-in")]
    public class PileCapAndFormworkTests
    {
        /// <summary>
        /// A 3000-long bar along X with spec C25@150 and a count of 4; left and right become its
        /// two end texts Zwz and Ywz.
        /// </summary>
        static SteelShape Bar(string left, string right) =>
            new SteelShape(new Point3d(0, 0, 0), new Point3d(3000, 0, 0)) { JbZj = new GangJinS("C25@150"), Zwz = left, Ywz = right, SL = 4 };

        /// <summary>A cap made as ZhaKai makes one (bars and a mark text to a block), read back from its block.</summary>
        static JC_ChengTai Cap(SteelShape bar)
        {
            // The bar's line and a mark text placed at the same point that is passed as the cap's
            // mark position.
            var ents = new System.Collections.Generic.List<Entity> { bar.GetLine(true, true), new DBText { TextString = "A-12=", Position = new Point3d(0, 800, 0) } };
            var made = new JC_ChengTai(ents, new Point3d(0, 800, 0), "A-12=") { Specification = "350,300,250" };
            made.InsertCTBlock();
            // The cap is read back through a new transaction from the reference InsertBlock
            // returns, so the assertions see what the block stores, not the object built here.
            ObjectId id = made.InsertBlock();
            using (var tr = Tools.WorkingTransaction())
                return new JC_ChengTai(tr, (BlockReference)tr.GetObject(id, OpenMode.ForRead));
        }

        [Fact]
        public void CapReadsBackFromItsBlockAndMatchesAReversedCopyButNotAnotherJoint()
        {
            new Host().Load(typeof(JC_ChengTai).Assembly);
            var cap = Cap(Bar("200", ""));
            // 12 comes from the mark A-12=, 25 and 150 from C25@150, 3000 is the single bar's
            // length, and 200 its left end text.
            Assert.Equal(("A-12=", 12, 25, 150, 3000.0, "200"), (cap.Mark, cap.MarkNumber, cap.MainBarSize, cap.Spacing, cap.cd_sum, cap.steels.Single().Zwz));
            var xd = cap.BlockRef.GetXDataForApplication(AutoDraw.AppName).AsArray();
            // The XData constructor alone recovers Specification and Mark, with no transaction.
            Assert.Equal(("350,300,250", "A-12="), (new JC_ChengTai(cap.BlockRef, xd).Specification, new JC_ChengTai(cap.BlockRef, xd).Mark));

            // The same bar with its end text on the other end still counts as the same cap; a 600
            // lap joint at 1500 makes it differ.
            Assert.True(cap.IsSameAs(Cap(Bar("", "200"))));
            var joined = Bar("200", "");
            joined.JieTous.Add(new Jietou(JietouType.搭接, 600, 1500));
            Assert.False(cap.IsSameAs(Cap(joined)));
        }

        static Host Start(params string[] drawing)
        {
            var host = new Host();
            host.Draw(drawing);
            host.Load(typeof(MuBanTool).Assembly);
            return host;
        }

        /// <summary>Runs EJMBHZGJ with the option; false when it ran to its end (the mrbz it queues is defined nowhere).</summary>
        static bool Run(Host host, GJOption option, string number = "")
        {
            var saved = MuBan.Current;
            MuBan.Current = new MuBan { HZGJXX = option, BH = number };
            // The settings are restored in finally even when Run throws, so other tests see the
            // earlier MuBan.
            try { return host.Run("EJMBHZGJ"); }
            finally { MuBan.Current = saved; }
        }

        static T[] All<T>(Host host) where T : Entity
        {
            using (var tr = host.Database.TransactionManager.StartTransaction())
                return BlockTools.WorkingBlockTableRecord(tr).Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().ToArray();
        }

        /// <summary>
        /// The third XData value as a short: the tests expect 6 for a ramp, 5 for a wall and 3 for
        /// an opening's cutter.
        /// </summary>
        static short Kind(Solid3d s) => (short)s.XData.AsArray()[2].Value;

        [Fact]
        public void RampIsLoftedBetweenItsEdgesThickenedAndLabelledWithAreaAndVolume()
        {
            // Two edges 3000 apart, with elevation texts 10 and 11 below each end; all answers the
            // selection prompt.
            var host = Start("PLINE 0,0 10000,0", "PLINE 0,3000 10000,3000", "TEXT 0,-500 300 10", "TEXT 10000,-500 300 11");
            host.Answer("all");
            Assert.False(Run(host, GJOption.坡道));
            var ramp = All<Solid3d>(host).Single();
            var xd = ramp.XData.AsArray();
            // Rising 1 m over 10 m: 3 m × √101 m ≈ 30.15 m²; 200 thick.
            Assert.Equal(("PM_C25坡道", CommandEnum.三维管廊, 6, "坡道", "C25 坡道30.15（板厚：6.03m³）"), (ramp.Layer, (int)(short)xd[1].Value, Kind(ramp), (string)xd[3].Value, (string)xd[8].Value));
            // The volume is in mm³, so dividing by 1e9 gives m³: 30.15 m² × 0.2 m ≈ 6.03.
            Assert.Equal(6.03, Math.Round(ramp.MassProperties.Volume / 1e9, 2));
        }

        [Fact]
        public void RampReadsSignedDecimalElevationTexts()
        {
            var host = Start("PLINE 0,0 10000,0", "PLINE 0,3000 10000,3000", "TEXT 0,-500 300 -1.5", "TEXT 10000,-500 300 2");
            host.Answer("all");
            Assert.False(Run(host, GJOption.坡道));
            // From -1.5 m to 2 m: rising 3.5 m over 10 m, 3 m × √112.25 m ≈ 31.78 m².
            Assert.Equal("C25 坡道31.78（板厚：6.356m³）", (string)All<Solid3d>(host).Single().XData.AsArray()[8].Value);
        }

        [Fact]
        public void RampWithOneEdgeStopsAndAddsNothing()
        {
            // With only one polyline the ramp lacks its second edge; the third text changes
            // nothing.
            var host = Start("PLINE 0,0 10000,0", "TEXT 0,-500 300 10", "TEXT 10000,-500 300 11", "TEXT 0,3500 300 12");
            host.Answer("all");
            Assert.True(Run(host, GJOption.坡道));                    // returned before its commit: nothing queued
            Assert.Empty(All<Solid3d>(host));
        }

        [Fact]
        public void WallOutlineIsDrawnWithItsNumberAndTheNextNumberIsKept()
        {
            var host = Start();
            // The two corners make a 5000 × 200 outline, so its area is 1e6.
            host.Answer("0,0", "5000,200");
            var saved = MuBan.Current;
            MuBan.Current = new MuBan { HZGJXX = GJOption.墙, BH = "Q1" };
            try
            {
                Assert.False(host.Run("EJMBHZGJ"));
                // The command moves BH on from Q1 to Q2 for the next wall.
                Assert.Equal("Q2", MuBan.Current.BH);
            }
            finally { MuBan.Current = saved; }
            var wall = All<Polyline>(host).Single();
            var xd = wall.XData.AsArray();
            Assert.Equal(("原-墙体材料线1", CommandEnum.板平台面图1, 2, "Q1", 1e6), (wall.Layer, (int)(short)xd[1].Value, (int)(short)xd[3].Value, (string)xd[5].Value, Math.Abs(wall.Area)));
        }

        [Fact]
        public void SecondaryBeamTakesTheNumberOfItsLAndDigitLabel()
        {
            // The text L3 lies near the beam; the label expected is 3-1 followed by the section
            // L_JM.
            var host = Start("TEXT 0,500 300 L3");
            host.Answer("all", "0,0", "5000,0");
            var saved = MuBan.Current;
            MuBan.Current = new MuBan { HZGJXX = GJOption.次梁, BH = "9", L_JM = "250*400" };
            try { Assert.False(host.Run("EJMBHZGJ")); }
            finally { MuBan.Current = saved; }
            var beam = All<Polyline>(host).Single();
            Assert.Equal(("原-次梁平面图", "3-1 250*400"), (beam.Layer, (string)beam.XData.AsArray()[5].Value));
        }

        [Fact]
        public void OpeningIsCutOutOfTheWallSolidAndStaysAsItsCutter()
        {
            var host = Start();
            // The first two points are the wall's corners, the last two the opening's: 1000 long
            // and 400 deep, wider than the 200 wall.
            host.Answer("0,0", "5000,200", "1000,-100", "2000,300");
            Assert.False(Run(host, GJOption.墙));
            Assert.False(Run(host, GJOption.洞口));
            var solids = All<Solid3d>(host);
            var wall = solids.Single(s => Kind(s) == 5);
            var cutter = solids.Single(s => Kind(s) == 3);
            // The wall 5000×200 through the storey height 3000, less the 1000×200 it shares with the 1200 high opening.
            Assert.Equal(5000.0 * 200 * 3000 - 1000 * 200 * 1200, wall.MassProperties.Volume, 3);
            // The cutter keeps its full 1000 × 400 × 1200 volume, colour 6 and layer 0.
            Assert.Equal((1000.0 * 400 * 1200, 6, "0"), (cutter.MassProperties.Volume, cutter.ColorIndex, cutter.Layer));
        }
    }
}
