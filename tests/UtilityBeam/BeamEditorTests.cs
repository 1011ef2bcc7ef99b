/*
 * Checks typed edits on the beam editor's model: a bar's start hook takes a typed length or angle,
 * and a typed zero drops it. It also checks that only 井字梁 counts as a grid beam, that a roof group
 * left with no paths round-trips through a file, and that a drawing picks out one group's bars.
 */
using System.Collections.Generic;
using BeamRebarDrawing;
using Grand;
using Snow;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    public class BeamEditorTests
    {
        [Fact]
        public void TypingTheRemovalTextOnAStartHookRemovesItAndALengthChangesIt()
        {
            var bar = new ChangGangJinView(new List<Point2d> { new Point2d(0, 0), new Point2d(3000, 0) }, "2C20");
            bar.startHook = new HookModel { Segments = new[] { new HMStruct(90, 200) } };
            // The same address is used for every edit below, and the results show it reaches the
            // start hook's first segment.
            var startHookSegment = new object[] { 2, 0, -1 };
            bar.ApplyEdit("300", startHookSegment, IGarvoriaType.常规梁);
            Assert.Equal(300, bar.startHook.Segments[0].Length);
            // A typed 0 on this address drops the whole hook rather than leaving a zero-length
            // segment.
            bar.ApplyEdit("0", startHookSegment, IGarvoriaType.常规梁);
            Assert.Null(bar.startHook);
        }

        [Fact]
        public void OnlyTheGridBeamTypeIsAGridBeam()
        {
            Assert.True(VerClass.IsGridBeamType(BeamType.井字梁));
            Assert.False(VerClass.IsGridBeamType(BeamType.框架梁));
        }

        [Fact]
        public void ARoofGroupLeftWithoutPathsReadsBack()
        {
            var group = new RooGangJinGroupView(new[] { new GangJinPoint(0, 0), new GangJinPoint(3000, 0) }, 0, BeamGangJinType.上部筋, new LayerKey(3, 20, 0), 0);
            group.paths[0] = new GangJinPoint[0];
            // The only path is now empty, so the group is left with none and the write and read
            // must cope with zero paths.
            group.RemoveEmptyPaths();
            var f = new SnowFile();
            group.WriteFiele(f);
            // Writing leaves the position at the end of what was written, so it is rewound before
            // reading.
            f.Position = 0;
            var back = new RooGangJinGroupView();
            back.ReadFiele(f);
            Assert.Empty(back.paths);
        }

        [Fact]
        public void ARoofGroupsBarsAreFoundAmongTheEditorsEntities()
        {
            var group = new RooGangJinGroupView();
            var other = new RooGangJinGroupView();
            var first = new RooGangJinView(group, 0);
            var second = new RooGangJinView(group, 1);
            var drawing = new BeamDrawing2(null);
            drawing.SetEntities(new List<Entity> { first, new RooGangJinView(other, 0), group, second });
            // The other group's bar and the group entity itself are skipped, and the two bars come
            // back in entity order.
            Assert.Equal(new[] { first, second }, drawing.FindGangJinsOf(group));
        }

        [Fact]
        public void TypingAPlusJAngleOnAHookSegmentTurnsIt()
        {
            var bar = new ChangGangJinView(new List<Point2d> { new Point2d(0, 0), new Point2d(3000, 0) }, "2C20");
            bar.startHook = new HookModel { Segments = new[] { new HMStruct(90, 200) } };
            bar.ApplyEdit("+J45", new object[] { 2, 0, -1 }, IGarvoriaType.常规梁);
            Assert.Equal(45, bar.startHook.Segments[0].Angle);
            // The +J form changes only the angle, so the 200 length is kept.
            Assert.Equal(200, bar.startHook.Segments[0].Length);
        }
    }
}
