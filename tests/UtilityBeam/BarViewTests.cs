/*
 * Round-trip, edit and merge checks on a ChangGangJinView bar, each driven through public calls
 * and read back from the bar's fields. Bar builds a straight bar from X 0 to 6000 with optional
 * hooks and one 套筒 joint at 3000, and most tests start from it. Serialisation writes to a SnowFile
 * and reads from it again, so Position must be set back to 0 between WriteFiele and ReadFiele.
 * Typed piece lengths go through ReceiveInput, merging goes through IsSameAs and AbsorbBars, and
 * hook text goes through HookModel.ParseBarShape. The last test needs
 * RooFingSetup.RefreshSetupPaths before GangJinFuShi reads a spec.
 */
using System.Collections.Generic;
using Grand;
using Snow;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    public class BarViewTests
    {
        /// <summary>
        /// Either hook may be null and fills one of the two hook slots. The joint's Span of 3000
        /// marks the end of the first piece, which the joint tests move.
        /// </summary>
        static ChangGangJinView Bar(BeamGangJinType type, HookModel start = null, HookModel end = null)
        {
            var points = new[] { new GangJinPoint(0, 0), new GangJinPoint(6000, 0) };
            var view = new ChangGangJinView(points, new[] { start, end }, new LayerKey(3, 20, 0), type, 0);
            var joints = new ConnPointArray();
            joints.Add(new ConnPoint(BeamJieTouEnum.套筒, 0, 3000));
            view.SetConnPointArray(joints);
            return view;
        }

        /// <summary>
        /// Returns a new instance on every call, so the start and end hooks are separate objects
        /// that can only compare equal by value.
        /// </summary>
        static HookModel Bend()
        {
            var hook = new HookModel(BeamHooKEnum.多段);
            hook.Add(90, 300);
            return hook;
        }

        [Fact]
        public void BarWithHooksAndJointReadsBackEqual()
        {
            var bar = Bar(BeamGangJinType.上部筋, Bend(), Bend());
            bar.Offset = new Point3d(0, -400, 0);
            var f = new SnowFile();
            bar.WriteFiele(f);
            // Without this the read would start after the data just written.
            f.Position = 0;
            var back = new ChangGangJinView();
            back.ReadFiele(f);
            // The read-back bar must match in both comparisons, and the hook and the Y offset of
            // -400 must also survive the round trip.
            Assert.True(back.IsSameBar(bar));
            Assert.True(back.IsSameAs(bar, false));
            Assert.Equal(bar.StartHook, back.StartHook);
            Assert.Equal(-400.0, back.Offset.Y);
        }

        [Fact]
        public void TypedPieceLengthMovesTheJoint()
        {
            var bar = Bar(BeamGangJinType.上部筋);
            // Typing +2000 ends the first piece at 2000, so the joint's Span goes from 3000 to
            // 2000.
            bar.ReceiveInput("+2000", new object[] { 1, 0, 3000 });
            Assert.Equal(2000u, bar.joints[0].Span);
        }

        [Fact]
        public void TypedPieceLengthPastTheBarsEndDropsTheJoint()
        {
            var bar = Bar(BeamGangJinType.上部筋);
            // 7000 runs past the end of the 6000 bar, so the joint is removed instead of being
            // placed beyond the bar.
            bar.ReceiveInput("+7000", new object[] { 1, 0, 3000 });
            Assert.Equal(0, bar.joints.Count);
        }

        [Fact]
        public void BarsOfOneKindMergeAndOtherKindsAreRefused()
        {
            // A 下部筋 bar with the same geometry is refused. Once a has absorbed b, its SL counts
            // both bars, giving 2.
            var a = Bar(BeamGangJinType.上部筋);
            var b = Bar(BeamGangJinType.上部筋);
            Assert.False(a.IsSameAs(Bar(BeamGangJinType.下部筋), false));
            Assert.True(a.IsSameAs(b, false));
            a.AbsorbBars(new List<BaseGangJinView> { b });
            Assert.Equal(2, a.SL);
        }

        [Fact]
        public void HookTextSplitsAngleAndLengthAtJAndA135HookIsSketched()
        {
            // The text before j is the angle and the text after j is the length: -90j150 gives one
            // segment of angle -90 and length 150.
            HookModel shaped = HookModel.ParseBarShape("-90j150", BeamGangJinType.上部筋, "C20", true);
            Assert.Single(shaped.Segments);
            Assert.Equal(-90, shaped.Segments[0].Angle);
            Assert.Equal(150, shaped.Segments[0].Length);
            // A _135度勾 hook with one segment (45, 5), sketched from the origin along X, gives two
            // 2D points.
            var hook = new HookModel(BeamHooKEnum._135度勾);
            hook.Add(45, 5);
            Assert.Equal(2, hook.GetHookPoints2d(new Point2d(0, 0), Vector2d.XAxis).Count);
        }

        [Fact]
        public void JoiningTwoCopiedBarsKeepsTheExtraBarsOfEitherOne()
        {
            // Each row holds left SL, right SL, and the expected start and end X of the remainder.
            // With 4 and 2, the remainder is left's extra two bars over 0 to 5000. With 2 and 4,
            // it is right's extra two bars over 4000 to 9000.
            foreach (var counts in new[] { new[] { 4, 2, 0, 5000 }, new[] { 2, 4, 4000, 9000 } })
            {
                var left = new ChangGangJinView(new[] { new GangJinPoint(0, 0), new GangJinPoint(5000, 0) }, new HookModel[2], new LayerKey(3, 20, 0), BeamGangJinType.上部筋, 0);
                var right = new ChangGangJinView(new[] { new GangJinPoint(4000, 0), new GangJinPoint(9000, 0) }, new HookModel[2], new LayerKey(3, 20, 0), BeamGangJinType.上部筋, 0);
                left.DetachFromSupport();
                right.DetachFromSupport();
                left.SL = counts[0];
                right.SL = counts[1];
                BaseGangJinView rest = left.CopyAlignedTo(right, BeamType.未知, true);
                // Two bars run through; the two extra ones stay where they were, and the right bar is used up.
                Assert.Equal(new[] { 2, 0, 9000 }, new[] { left.SL, left.StartPoint.X, left.EndPoint.X });
                Assert.Equal(new[] { 2, counts[2], counts[3] }, new[] { rest.SL, rest.StartPoint.X, rest.EndPoint.X });
                Assert.True(right.IsTooShort());
            }
        }

        [Fact]
        public void RemovingTheFirstJointOfAHookedBarKeepsTheBarsSpec()
        {
            var bar = Bar(BeamGangJinType.上部筋, Bend());
            var joints = new ConnPointArray();
            // The first joint carries a C25 fitting with its flag set. The second joint is a plain
            // 套筒, and both sit at Span 2000.
            var reducer = new ConnPoint(BeamJieTouEnum.套筒, 0, 2000) { Fitting = "C25" };
            reducer.SetHasFitting(true);
            joints.Add(reducer);
            joints.Add(new ConnPoint(BeamJieTouEnum.套筒, 0, 2000));
            bar.SetConnPointArray(joints);
            RooFingSetup.RefreshSetupPaths(); // the stock length, from the settings store
            // The spec is read before the removal so it can be compared with the spec read
            // afterwards. Taking away the fitted joint must leave one connector and the same spec.
            var copy = new GangJinFuShi(bar, 0, 0);
            JB_ZJ spec = copy.GetBaseSpec();
            copy.RemoveConnector(0);
            Assert.Equal(1, copy.ConnectorCount);
            Assert.Equal(spec, copy.GetBaseSpec());
        }
    }
}
