/*
 * Checks stirrup layout and stirrup data. Lay runs RingJinStruct.LayoutForward at spacing 200 from
 * 0 to an end, with an optional dense zone, and asserts that the spec count matches the positions
 * laid. Other tests lay backward, edit lengths with ChangeVal, write and read RingJinData and
 * BeamKouList through a SnowFile, and feed label text to RooRingJinView and BeamKouList.ApplyEdit.
 * RingDataReadsBackWhatItWrites refreshes the setup paths first because reading recalculates from
 * the settings.
 */
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    public class StirrupTests
    {
        /// <summary>
        /// Lays positions from 0 to end with the given end mode and optional zones, and returns
        /// them.
        /// </summary>
        static List<int> Lay(int end, int endMode, RingJinDaJieArray zones = null)
        {
            var s = new RingJinStruct { Spacing = 200 };
            int last = 0;
            s.LayoutForward(0, end, zones, null, null, true, endMode, ref last);
            // After a layout, the spec's count equals the number of positions laid.
            Assert.Equal(s.Positions.Count, s.Spec.SL);
            return s.Positions;
        }

        [Fact]
        public void SpanLaidOutForEachEndModeWithAndWithoutDenseZone()
        {
            // The last step passes the end (1000 > 990): mode 0 steps back, 1 keeps it, 2 closes on the end.
            Assert.Equal(new[] { 0, 200, 400, 600, 800 }, Lay(990, 0));
            Assert.Equal(new[] { 0, 200, 400, 600, 800, 1000 }, Lay(990, 1));
            Assert.Equal(new[] { 0, 200, 400, 600, 800, 990 }, Lay(990, 2));
            // Within half a spacing of the end, the run snaps onto it.
            Assert.Equal(new[] { 0, 200, 400, 600, 800, 1050 }, Lay(1050, 0));
            // A dense zone from 400 to 800 with spacing 100.
            var zones = RingJinDaJieArray.FromData(new List<int[]> { new[] { 400, 800, 100 } });
            // Distinct drops repeated positions; the expected list steps by 100 from 400 through
            // 1000.
            Assert.Equal(new[] { 0, 200, 400, 500, 600, 700, 800, 900, 1000 }, Lay(1000, 2, zones).Distinct());
        }

        [Fact]
        public void SpanLaidOutBackwardKeepsTheStepBelowADenseZoneLikeForward()
        {
            // Below the zone 300..800 the run lands on 200, a full zone spacing below its start, and keeps it.
            var s = new RingJinStruct { Spacing = 200 };
            int first = 0;
            // A zone from 300 to 800 at spacing 100, laid backward over 0 to 1000.
            s.LayoutBackward(0, 1000, RingJinDaJieArray.FromData(new List<int[]> { new[] { 300, 800, 100 } }), true, null, ref first);
            Assert.Equal(new[] { 0, 200, 300, 400, 500, 600, 700, 800, 1000 }, s.Positions.Distinct());
            Assert.Equal(0, first);
        }

        [Fact]
        public void ALengthEditOfTheRingDataIsTakenAndReported()
        {
            var data = new RingJinData { BaseLength = 400, SegmentLengths = new ushort[] { 300, 350 } };
            data.AddLast(new RingJinStruct { Spacing = 200, LegCount = 4, Length = 3000, Spec = new SL_JB_ZJ(15, 3, 10), OuterSize = new BeamSize(300, 600, 0) });
            // Kind 2 takes as many lengths as SegmentLengths; the largest of them and BaseLength becomes BaseLength.
            Assert.True(data.ChangeVal("600 200", new object[] { 2, 0 }));
            // From 600 and 200 with BaseLength 400, BaseLength becomes 600.
            Assert.Equal(600, data.BaseLength);
            // The two segment lengths come back as 200 and 400.
            Assert.Equal(new ushort[] { 200, 400 }, data.SegmentLengths);
        }

        [Fact]
        public void RingDataReadsBackWhatItWrites()
        {
            RooFingSetup.RefreshSetupPaths(); // reading recalculates from the settings store
            var data = new RingJinData { Multiplier = 2, GroupCount = 5, BaseLength = 400, JbType = new JB_ZJ(3, 8), IsClosed = true, SegmentLengths = new ushort[] { 300, 350 } };
            // The base offset is set apart from the initializer and is read back through
            // GetBaseOffset.
            data.SetBaseOffset(100);
            data.AddLast(new RingJinStruct { Spacing = 100, LegCount = 4, Length = 1500, Spec = new SL_JB_ZJ(8, 3, 10), OuterSize = new BeamSize(300, 600, 0) });
            data.AddLast(new RingJinStruct { Spacing = 200, LegCount = 4, Length = 3000, Spec = new SL_JB_ZJ(15, 3, 10), OuterSize = new BeamSize(300, 600, 0) });
            data.Joints = RingJinDaJieArray.FromData(new List<int[]> { new[] { 2000, 2600, 100 } });
            var f = new SnowFile();
            RingJinData.WriteFile(f, data);
            f.Position = 0;
            var back = RingJinData.ReadFile(f);
            Assert.True(back.IsSameAs(data));
            Assert.Equal(100, back.GetBaseOffset());
            // 4600 matches the lengths 1500 and 3000 plus the offset of 100.
            Assert.Equal(4600, back.TotalLength);
            Assert.Equal(new ushort[] { 300, 350 }, back.SegmentLengths);
            Assert.Equal(2000, back.Joints[0].Start);
            // The spans read back in the order they were added.
            Assert.Equal(new[] { 100, 200 }, back.Select(r => (int)r.Spacing));
        }

        [Fact]
        public void ARoofStirrupsSizeLineTakesTheEndLengthsCountAndTieBarTyped()
        {
            // The end lengths (sign, G, length, C and the second length, sign, then || and the count), then a tie bar.
            var data = new RooRingJinData();
            data.AddLast(new RooRingJinStruct { Spacing = 200, gauge = 2 });
            var view = new RooRingJinView { Data = data };
            Assert.True(view.ReceiveInput("-G500C100-||2 -NC8@300", new object[] { 1, 0 }));
            RooRingJinStruct span = data.First.Value;
            // 500 and 100 are the lengths after G and C, 2 is the count after ||, and 300 is the
            // tie bar's spacing after @.
            Assert.Equal(new[] { 500, 100, 2, 300 }, new int[] { span.endLength, span.extraLength, span.style, data.stirrupLength });
        }

        [Fact]
        public void HangerBarsReadBackAndTakeTypedText()
        {
            var kou = new BeamKou { dibaTheta = 2500, Id = 300, pangId = 550, Slide = 200, Length = new SL_JB_ZJ(2, 3, 18), Tesuri = 6, Repellent = new JB_ZJ(3, 8) };
            // The two flags are set through methods and read back with the fields.
            kou.SetRestraint(true);
            kou.SetYei(true);
            var f = new SnowFile();
            f.WriteObject(new BeamKouList { kou });
            f.Position = 0;
            var back = f.ReadObject<BeamKouList>()[0];
            // AngleCor reads back as 45, though no initializer sets it.
            Assert.Equal(new object[] { 2500, 300, 550, 200, kou.Length, 6, kou.Repellent, true, 45 },
                new object[] { back.dibaTheta, (int)back.Id, (int)back.pangId, (int)back.Slide, back.Length, back.Tesuri, back.Repellent, back.IsRestraint(), back.AngleCor });

            // Field 1 of a hanger label: "1-N" sets the opening width, other text is read as count and grade.
            var list = new BeamKouList { back };
            list.ApplyEdit("1-400", new object[] { 0, -2, 1, "", 0 }, 0);
            // Both edits use field 1: the first sets the opening width, and the second sets count
            // and grade.
            list.ApplyEdit("4C10", new object[] { 0, -2, 1, "", 0 }, 0);
            // The width of 400 from the first edit stays after the second edit sets count 4 and
            // C10.
            Assert.Equal(400, (int)list[0].Id);
            Assert.Equal(4, list[0].Tesuri);
            Assert.Equal(new JB_ZJ(3, 10), list[0].Repellent);
        }
    }
}
