/*
 * Tests for cross-section objects stored in the SnowFile format. A section with one frame part is
 * written, read back and drawn, and CrossObject.Creator is given hand-built files to see which
 * ones it accepts. Lines records every polyline a draw call emits, so the drawn offsets can be
 * compared. Part writes the nested layout both tests depend on: a code, the byte length of the
 * part, then the part's bytes, so a part can be stepped over by its length.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvroZo;
using Grand;
using Rendering.Recorder;
using Snow;
using Xunit;

namespace EvroZoTests
{
    public class CrossObjectTests
    {
        /// <summary>Keeps the polylines drawn.</summary>
        class Lines : EntityRecorder
        {
            public readonly List<Point2d[]> Drawn = new List<Point2d[]>();
            public Lines() : base(new Dictionary<string, DimType>()) { }
            /// <summary>
            /// Both overloads store a copy of the points, so later changes to the caller's list do
            /// not reach the record.
            /// </summary>
            public override void DrawPolyline(IList<Point2d> ps, bool close) { Drawn.Add(ps.ToArray()); }
            public override void DrawPolyline(IList<Point2d> ps, double wide, bool close) { Drawn.Add(ps.ToArray()); }
        }

        /// <summary>A part's record: its code, the byte count and the part's own record.</summary>
        static void Part(SnowFile f, int code, Action<SnowFile> write)
        {
            var p = new SnowFile();
            write(p);
            f.WriteInt32(code);
            // The length is taken after write has filled p, so it counts exactly the part's bytes.
            f.WriteInt32((int)p.Length);
            f.Write(p.ToArray());
        }

        /// <summary>
        /// The X values 100, 105, 250 and 5 are the offsets the draw test counts; the Y values are
        /// not compared.
        /// </summary>
        static readonly CrossFrame Frame = new CrossFrame(new[] { new Point2d(100, 0), new Point2d(105, 50), new Point2d(250, 0), new Point2d(5, 0) });

        [Fact]
        public void SavedSectionReadsBack_DrawsEachFrameOffsetOnce()
        {
            var parts = new SnowFile();
            // Code 3 is the frame part's code, and Creator below finds the frame under the same
            // code.
            Part(parts, 3, Frame.WriteFiele2);
            parts.Position = 0;
            var cross = new CrossObject { Points = { new Point2d(0, 0), new Point2d(1000, 0) } };
            cross.AddData(new CrossType(parts));

            var f = new SnowFile();
            cross.WriteFiele(f);
            f.Position = 0;
            var back = new CrossObject();
            back.ReadFiele(f);

            Assert.Equal(cross.Points, back.Points);
            // The frame comes back through the saved CrossType with the same four points.
            Assert.Equal(Frame.Points, ((CrossFrame)back.Data.Single().GetEntity()).Points);
            var g = new Lines();
            back.Draw(g);
            // The section, then one line at 100 (105 is within 10 of it) and one at 250; 5 is at the section.
            Assert.Equal(new[] { 0.0, 100, 250 }, g.Drawn.Select(l => Math.Abs(l[0].Y)).OrderBy(y => y));
        }

        [Fact]
        public void Creator_SkipsUnknownParts_NullForOtherTagOrNoKnownPart()
        {
            string path = Path.GetTempFileName();
            // make writes the header that Creator reads: a tag string, three Int16 zeros, two
            // one-element Int32 arrays and a point, then the part count and the parts.
            Func<string, bool, CrossObject> make = (tag, withFrame) =>
            {
                var f = new SnowFile();
                f.WriteString(tag);
                f.WriteInt16(0); f.WriteInt16(0); f.WriteInt16(0);
                f.WriteInt32Array(new[] { 1 }); f.WriteInt32Array(new[] { 2 });
                f.WritePoint2d(new Point2d(0, 0));
                // The count includes the unknown part 9, so the file with a frame holds two parts.
                f.WriteInt32(withFrame ? 2 : 1);
                Part(f, 9, p => p.WriteInt32(7));
                if (withFrame) Part(f, 3, Frame.WriteFiele2);
                File.WriteAllBytes(path, f.ToArray());
                return CrossObject.Creator(path);
            };
            Assert.IsType<CrossFrame>(make("CrossObject", true).Data.Single().GetEntity());
            // Once part 9 is stepped over, no known part is left, and that alone makes the result
            // null.
            Assert.Null(make("CrossObject", false));
            Assert.Null(make("CrossFrame", true));
            File.Delete(path);
        }
    }
}
