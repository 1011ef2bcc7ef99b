/*
 * Holds a polyline plus a list of CrossType records, saves and loads them through SnowFile, and
 * draws extra parallel copies of the polyline. ReadFiele must read fields in exactly the order
 * WriteFiele writes them. Creator builds an object from a separate file layout, and keeps only
 * records whose GetEntity is non-null. Draw computes the copy distances once from type-3 frame
 * points and caches them in offsets. _DrawCrossObject lets the user pick the polyline's points by
 * copying the static template CrossObjectDrawObject.
 */
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EvroZo
{
    /// <summary>端对象</summary>
    public class CrossObject : Entity
    {
        /// <summary>
        /// Reference point; Draw and LiaoBao measure other points' X values relative to it.
        /// </summary>
        public Grand.Point2d inPoint;


        public int[] Xdim, Ydim;


        /// <summary>
        /// Never null after construction or ReadFiele, so Draw and the tracking delegate can index
        /// it directly.
        /// </summary>
        public List<Grand.Point2d> Points;


        public List<CrossType> Data;

        /// <summary>
        /// Filled by the first Draw call, and null both before that and when no offsets were found,
        /// so an object with none recomputes on every Draw; AddData and ReadFiele leave it as it
        /// is.
        /// </summary>
        private int[] offsets;

        /// <summary>构造</summary>
        public CrossObject()
        {
            Points = new List<Grand.Point2d>();
            Data = new List<CrossType>();
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);

            // A fixed 16-bit zero after the base fields; ReadFiele skips the matching value, so
            // the two must change together.
            f.WriteInt16(0);
            f.WriteInt32Array(Xdim);
            f.WriteInt32Array(Ydim);
            f.WritePoint2d(inPoint);
            f.WritePoint2dArray(Points);
            // The record count goes before the records so ReadFiele knows how many CrossType reads
            // to make.
            f.WriteInt32(Data.Count);
            foreach (CrossType item in Data)
            {
                item.WriteFiele(f);
            }
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);

            f.ReadInt16();
            Xdim = f.ReadInt32Array();
            Ydim = f.ReadInt32Array();
            inPoint = f.ReadPoint2d();
            // A null array read back leaves Points empty rather than null.
            Grand.Point2d[] points = f.ReadPoint2dArray();
            Points = new List<Grand.Point2d>();

            if (points != null)
            {
                Points.AddRange(points);
            }

            int count = f.ReadInt32();
            Data = new List<CrossType>();
            for (int i = 0; i < count; i++)
            {
                // Each CrossType constructor consumes one record from the stream, so the loop
                // depends on count matching what was written.
                Data.Add(new CrossType(f));
            }
        }

        #region 常用方法

        /// <summary>
        /// Returns null unless the first string is "CrossObject". It then skips three 16-bit values
        /// and reads Xdim, Ydim and inPoint but no point array, so Points stays empty. It also
        /// returns null when no record yields an entity.
        /// </summary>
        public static CrossObject Creator(string pth)
        {
            SnowFile file = SnowFile.OpenFile(pth);
            pth = file.ReadString();

            if (pth != "CrossObject")
            {
                return null;
            }
            file.ReadInt16();
            file.ReadInt16();
            file.ReadInt16();
            CrossObject obj = new CrossObject();
            obj.Xdim = file.ReadInt32Array();
            obj.Ydim = file.ReadInt32Array();
            obj.inPoint = file.ReadPoint2d();
            int count = file.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                CrossType type = new CrossType(file);
                Entity entity = type.GetEntity();

                if (entity != null)
                {
                    obj.Data.Add(type);
                }
            }

            if (obj.Data.Count == 0)
            {
                return null;
            }
            return obj;
        }

        public void AddData(CrossType dt)
        {
            Data.Add(dt);
        }

        #endregion

        public override void Draw(Geometry g)
        {
            g.DrawPolyline(Points, 20, false);
            if (this.offsets == null)
            {
                List<int> list = new List<int>();
                foreach (CrossType type in Data)
                {
                    // Records with Name 3 are cast to CrossFrame, and that cast throws if
                    // GetEntity returns another entity type.
                    if (type.Name == 3)
                    {
                        CrossFrame frame = (CrossFrame)type.GetEntity();
                        if (frame != null)
                        {
                            foreach (Grand.Point2d p in frame.Points)
                            {
                                int dx = (int)(p.X - this.inPoint.X);
                                // Ignores points within 10 units of inPoint horizontally: with
                                // inPoint.X = 100, X = 105 gives dx = 5 and is skipped, while X =
                                // 130 gives 30 and is kept.
                                if (Math.Abs(dx) > 10)
                                {
                                    list.Add(dx);
                                }
                            }
                        }
                    }
                }
                // The comparer treats values less than 10 apart as equal, so 30 and 35 match, but
                // 30 and 45 do not.
                this.offsets = Grand.Overt.Distinct(list, (int x2, int y2) => Math.Abs(x2 - y2) < 10).ToArray();
                // An empty result becomes null so that later code only has to test for null.
                if (this.offsets != null && this.offsets.Length == 0)
                {
                    this.offsets = null;
                }
            }
            if (this.offsets == null)
            {
                return;
            }
            foreach (int offset in this.offsets)
            {
                // Each cached offset gives one parallel polyline, and results with fewer than two
                // points are not drawn.
                Grand.Point2d[] points = Utility.OffsetPolyline(this.Points, offset, 1);
                if (points != null && points.Length > 1)
                {
                    g.DrawPolyline(points, false);
                }
            }
        }

        private List<Span> GetSpans(int minLength)
        {
            if (this.offsets == null)
            {
                return null;
            }
            int min = this.offsets.Min();
            int max = this.offsets.Max();
            // Uses the largest offset when all are positive and the smallest otherwise: {20, 50}
            // gives 50, and {-30, 40} gives -30.
            int offset = min > 0 && max > 0 ? max : min;
            Grand.Point2d[] offsetPoints = Utility.OffsetPolyline(this.Points, offset, 1);
            // Segments are paired by index, so this needs the offset polyline to have the same
            // point count as Points.
            if (offsetPoints.Length != this.Points.Count)
            {
                return null;
            }
            for (int i = 1; i < offsetPoints.Length; i++)
            {
                Grand.SegmentLine2d segment = new Grand.SegmentLine2d(this.Points[i - 1], this.Points[i]);
                Grand.SegmentLine2d offsetSegment = new Grand.SegmentLine2d(offsetPoints[i - 1], offsetPoints[i]);
                int length = (int)segment.Length();
                if (!(length < minLength || !(offsetSegment.Length() >= minLength)))
                {
                    Grand.Vector2d normal = segment.Vector().Normal();
                    int startOffset = (int)(normal * (offsetPoints[i - 1] - this.Points[i - 1]));
                    int endOffset = (int)(normal * (offsetPoints[i] - this.Points[i - 1]));
                    Math.Min(startOffset, 0);
                    Math.Max(endOffset, length);
                    new List<int>();
                }
            }
            return null;
        }

        public void LiaoBao(CrossSteel j)
        {
            // Fewer than two points returns early, before any offsets are taken.
            if (j.PointCount < 2)
            {
                return;
            }
            int[] xs = new int[j.PointCount];
            for (int i = 0; i < j.PointCount; i++)
            {
                xs[i] = (int)(j[i].X - this.inPoint.X);
            }
            Array.Sort(xs);
            int first = xs[0];
            int last = xs.Last<int>();
        }

        /// <summary>
        /// Template that _DrawCrossObject copies; while it is null the command does nothing.
        /// </summary>
        public static CrossObject CrossObjectDrawObject;

        /// <summary>
        /// dc must be an Editor, or the cast throws.
        /// </summary>
        public static void _DrawCrossObject(object dc)
        {
            if (CrossObject.CrossObjectDrawObject != null)
            {
                Editor editor = (Editor)dc;
                editor.ClearSeleEntityS();
                PromptPointResult point = editor.GetPoint("画断点：");
                if (point.Status == PromptStatus.OK)
                {
                    point.Value.To2d();
                    CrossObject cross = (CrossObject)CrossObject.CrossObjectDrawObject.Copy();
                    // Starts with two copies of the picked point; the last entry is the one the
                    // tracking delegate moves to the cursor.
                    cross.Points = new List<Grand.Point2d>
                    {
                        point.Value.To2d(),
                        point.Value.To2d()
                    };
                    // StartRecord and EndRecord bracket the whole picking loop, whether or not an
                    // entity gets added.
                    editor.StartRecord();
                    for (;;)
                    {
                        PromptPointResult pointResult = editor.GetPoint("请指定断面下一点：", cross, delegate(Entity entity, Grand.Point3d cursor)
                        {
                            CrossObject tracked = (CrossObject)entity;
                            int count = tracked.Points.Count;
                            tracked.Points[count - 1] = cursor.To2d();
                        });
                        // Any non-OK result ends the loop and drops the trailing cursor point; the
                        // polyline is added and committed only if at least two picked points
                        // remain.
                        if (pointResult.Status != PromptStatus.OK)
                        {
                            cross.Points.RemoveAt(cross.Points.Count - 1);
                            if (cross.Points.Count > 1)
                            {
                                editor.AddEntity(cross, true);
                                editor.Commit();
                            }
                            break;
                        }
                        // The old trailing entry stays at the accepted position, and this new
                        // entry becomes the one the delegate moves.
                        cross.Points.Add(pointResult.Value.To2d());
                    }
                    editor.EndRecord();
                    editor.Draw();
                }
            }
        }

        /// <summary>
        /// Start and end point pair; GetSpans names it in its return type.
        /// </summary>
        private struct Span {
            public Grand.Point2d Start;
            public Grand.Point2d End;
            public Span(Grand.Point2d start, Grand.Point2d end) {
                Start = start;
                End = end;
            }
        }
    }
}
