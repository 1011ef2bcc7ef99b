/*
 * Builds an outline offset by Radius + w from a polyline whose vertices may carry bulges, and
 * hands that outline, piece by piece, to two swappable delegates, AddArc and AddLine. The
 * constructor simplifies the input into kept vertices m_pts, per-segment directions m_vs and turn
 * flags m_fs. Fwn then walks the segments: Fwn_1 emits the start cap and the first side, the loop
 * emits the middle segments joined by round corners or crossovers, and Fwn_2 emits the last
 * segment and the end cap. GetPath, GetBound and Intersect each rebind the two delegates before
 * the walk, so the same geometry becomes a GraphicsPath, a bounding box or an intersection
 * verdict. A two-point input with both bulges equal to 1 skips the walk and is handled as a
 * circle.
 */
namespace Forming
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public class Around
    {
        /// <summary>
        /// Vertices kept after simplification; fewer than two means there is nothing to outline.
        /// </summary>
        private List<Grand.VertexF> m_pts;
        /// <summary>
        /// m_vs[k] is the direction from m_pts[k] to m_pts[k+1], so it always has one entry fewer
        /// than m_pts once m_pts is non-empty.
        /// </summary>
        private List<Grand.Vectorf> m_vs;
        /// <summary>
        /// m_fs[k] is the value Position gives for the turn from m_vs[k] to m_vs[k+1], which is the
        /// flag at vertex m_pts[k+1]; the outline code compares, tests the sign of and negates it
        /// to pick the offset side and arc direction.
        /// </summary>
        private List<int> m_fs;
        /// <summary>
        /// Start and end cap values for AddWg; the sign and size choose the cap's sweep in steps of
        /// a quarter of pi.
        /// </summary>
        private int m_swg;
        private int m_ewg;
        /// <summary>
        /// Outline sinks; the int passed with an arc is a side flag, and a negative flag makes
        /// GetPath sweep from the end angle backwards.
        /// </summary>
        private Action<Grand.Arcf, int> AddArc;
        private Action<Grand.Pointf, Grand.Pointf> AddLine;
        /// <summary>
        /// Serves both as the smallest step AddPoint keeps and as the base offset that w is added
        /// to.
        /// </summary>
        private static float Radius = 10f;

        public Around(IList<Grand.VertexF> pts, int swg, int ewg)
        {
            this.m_swg = 3;
            this.m_ewg = 3;
            this.m_pts = new List<Grand.VertexF>(pts.Count);
            this.m_vs = new List<Grand.Vectorf>(pts.Count);
            this.m_fs = new List<int>(pts.Count);
            // Each point goes through AddPoint, which may drop it, keep it, or merge it with the
            // previous segment.
            for (int i = 0; i < pts.Count; i++)
            {
                this.AddPoint(pts[i]);
            }
            this.m_swg = swg;
            this.m_ewg = ewg;
        }

        public Around(IList<Grand.VertexF> pts, int swg, int ewg, Action<Grand.Pointf, Grand.Pointf> addLine) : this(pts, swg, ewg)
        {
            this.AddLine = addLine;
            this.AddArc = delegate (Grand.Arcf a, int c) {
            };
        }

        /// <summary>
        /// Appends pt unless it is within Radius of the last kept point on both axes. A step of (5,
        /// 8) from the last point is dropped, while (12, 0) is kept. When pt would continue a
        /// straight run, the middle vertex is removed and pt is re-added, so the direction is
        /// recomputed from the earlier point.
        /// </summary>
        private void AddPoint(Grand.VertexF pt)
        {
            if (this.m_pts.Count == 0)
            {
                this.m_pts.Add(pt);
            }
            else
            {
                Grand.Vectorf vector = pt.Point - this.m_pts[this.m_pts.Count - 1].Point;
                if ((Math.Abs(vector.X) >= Radius) || (Math.Abs(vector.Y) >= Radius))
                {
                    vector = vector.Normal();
                    if (this.m_vs.Count > 0)
                    {
                        // A new turn flag is recorded only if the dot product of the two
                        // directions is at most 0.9998 in absolute value or any of the three
                        // vertices involved has a bulge; otherwise the segments are merged.
                        if ((((Math.Abs((float) (this.m_vs[this.m_vs.Count - 1] * vector)) <= 0.9998f) || (this.m_pts[this.m_pts.Count - 1].Bulge != 0f)) || (pt.Bulge != 0f)) || (this.m_pts[this.m_pts.Count - 2].Bulge != 0f))
                        {
                            this.m_fs.Add(this.m_vs[this.m_vs.Count - 1].Position(vector));
                        }
                        else
                        {
                            // Merging: the shared vertex, its direction and its turn flag are
                            // removed. For (0,0), (20,0), (40,0) this leaves (0,0), (40,0) with
                            // one direction and no flags.
                            this.m_pts.RemoveAt(this.m_pts.Count - 1);
                            this.m_vs.RemoveAt(this.m_vs.Count - 1);
                            if (this.m_fs.Count > 0)
                            {
                                this.m_fs.RemoveAt(this.m_fs.Count - 1);
                            }
                            this.AddPoint(pt);
                            return;
                        }
                    }
                    this.m_pts.Add(pt);
                    this.m_vs.Add(vector);
                }
            }
        }

        /// <summary>
        /// Emits an arc around center from spt to ept unless the two points are less than 1 unit
        /// apart on both axes. For a negative f the points are swapped first, so the angles follow
        /// the arc's own direction.
        /// </summary>
        private void AddArc1(Grand.Pointf center, float r, Grand.Pointf spt, Grand.Pointf ept, int f)
        {
            if ((Math.Abs((float) (spt.X - ept.X)) >= 1f) || (Math.Abs((float) (spt.Y - ept.Y)) >= 1f))
            {
                if (f < 0)
                {
                    MathUtil.Swap<Grand.Pointf>(ref spt, ref ept);
                }
                Grand.Vectorf startVector = spt - center;
                Grand.Vectorf endVector = ept - center;
                this.AddArc(new Grand.Arcf(center, r, startVector.Angle(), endVector.Angle()), f);
            }
        }

        /// <summary>
        /// Sign of b: -2 gives -1, 0 gives 0, 0.5 gives 1.
        /// </summary>
        private int ThreeState(float b) => 
            ((b <= 0f) ? ((b >= 0f) ? 0 : -1) : 1);

        /// <summary>
        /// Emits a cap that turns the point pt around center by wg quarters of pi, plus a short
        /// line along the perpendicular at the turned point. A negative wg marks an end cap and
        /// reverses the order so the path stays continuous: an end cap starts at pt, while a start
        /// cap ends at pt where the side begins.
        /// </summary>
        private void AddWg(int wg, float r, Grand.Pointf center, Grand.Pointf pt, int f)
        {
            bool reverse = false;
            if (wg < 0)
            {
                reverse = true;
                wg = -wg;
            }
            if (wg != 0)
            {
                Grand.Vectorf vector = pt - center;
                // For wg = 3 this is 0.75 pi, and for wg = 2 it is 0.5 pi; f == 1 turns the other
                // way.
                double radian = 3.1415926535897931 * (((float) wg) / 4f);
                if (f == 1)
                {
                    radian = -radian;
                }
                vector = vector.Rotate(radian);
                Grand.Vectorf normal = vector.R90;
                if (f == 1)
                {
                    normal = -normal;
                }
                Grand.Pointf end = center + vector;
                if (reverse)
                {
                    this.AddArc1(center, r, pt, end, -f);
                    this.AddLine(end, end + (normal * 3f));
                }
                else
                {
                    this.AddLine(end + (normal * 3f), end);
                    this.AddArc1(center, r, end, pt, f);
                }
            }
        }

        /// <summary>
        /// Emits the start cap and the offset of the first segment and returns its end in last. A
        /// straight segment is shifted by r along the perpendicular of m_vs[0], on the side m_fs[0]
        /// picks. A bulged segment has its arc radius grown by r.
        /// </summary>
        private void Fwn_1(float r, out Grand.Pointf last)
        {
            Grand.VertexF first = this.m_pts[0];
            Grand.VertexF second = this.m_pts[1];
            int state = -1;
            if (first.Bulge == 0f)
            {
                Grand.Vectorf vector = this.m_vs[0].R90 * r;
                if ((this.m_fs.Count > 0) && (this.m_fs[0] > 0))
                {
                    vector = -vector;
                }
                this.AddWg(this.m_swg, r, first.Point, first.Point + vector, (this.m_fs.Count <= 0) ? -1 : this.m_fs[0]);
                this.AddLine(first.Point + vector, second.Point + vector);
                last = second.Point + vector;
            }
            else
            {
                state = this.ThreeState(first.Bulge);
                Grand.Arcf arc = new Grand.Arcf(first.Point, second.Point, first.Bulge);
                arc.Radius = arc.Radius + r;
                this.AddWg(this.m_swg, r, first.Point, (first.Bulge <= 0f) ? arc.EndPoint : arc.StartPoint, this.ThreeState(first.Bulge));
                this.AddArc(arc, (this.m_fs.Count <= 0) ? state : this.m_fs[0]);
                last = (first.Bulge <= 0f) ? arc.StartPoint : arc.EndPoint;
            }
            // With only two vertices there is no Fwn_2 call, so the end cap is added here, using
            // the opposite of state.
            if (this.m_pts.Count == 2)
            {
                this.AddWg(-this.m_ewg, r, second.Point, last, -state);
            }
        }

        /// <summary>
        /// Emits the last segment and the end cap. The join from start is first emitted as an arc
        /// around the shared vertex, so the previous side and this one meet with a round corner of
        /// radius r.
        /// </summary>
        private void Fwn_2(float r, Grand.Pointf start)
        {
            Grand.VertexF first = this.m_pts[this.m_pts.Count - 2];
            Grand.VertexF second = this.m_pts[this.m_pts.Count - 1];
            int f = this.m_fs[this.m_fs.Count - 1];
            if (first.Bulge != 0f)
            {
                Grand.Arcf arc = new Grand.Arcf(first.Point, second.Point, first.Bulge);
                arc.Radius = arc.Radius + r;
                Grand.Pointf ept = (first.Bulge <= 0f) ? arc.EndPoint : arc.StartPoint;
                Grand.Pointf spt = (first.Bulge <= 0f) ? arc.StartPoint : arc.EndPoint;
                this.AddArc1(first.Point, r, start, ept, f);
                this.AddArc(arc, f);
                start = spt;
            }
            else
            {
                Grand.Vectorf vector = this.m_vs[this.m_vs.Count - 1].R90 * r;
                if (this.m_fs[this.m_fs.Count - 1] > 0)
                {
                    vector = -vector;
                }
                Grand.Segment segment = new Grand.Segment(first.Point + vector, second.Point + vector);
                this.AddArc1(first.Point, r, start, segment.Start, f);
                this.AddLine(segment.Start, segment.End);
                start = segment.End;
            }
            this.AddWg(-this.m_ewg, r, second.Point, start, -f);
        }

        /// <summary>
        /// Emits through whichever delegates are assigned at the time; the four-argument
        /// constructor sets a line sink and an empty arc sink.
        /// </summary>
        public void Draw(float w)
        {
            this.Fwn(w);
        }

        /// <summary>
        /// Needs at least two vertices, otherwise it emits nothing. Segment 0 goes to Fwn_1, the
        /// last segment goes to Fwn_2, and the loop covers segments 1 to Count-3, threading start
        /// from one piece to the next.
        /// </summary>
        private void Fwn(float w)
        {
            Grand.Pointf start;
            if (this.m_pts.Count >= 2)
            {
                float r = Radius + w;
                this.Fwn_1(r, out start);
                if (this.m_pts.Count != 2)
                {
                    for (int i = 1; i < (this.m_pts.Count - 2); i++)
                    {
                        Grand.VertexF vertex = this.m_pts[i];
                        // The turn flags at both ends of the segment match, so the offset stays on
                        // one side. The piece is joined to start by a corner arc around the vertex
                        // and then emitted as an offset arc or line.
                        if ((vertex.Bulge != 0f) && (this.m_fs[i - 1] == this.m_fs[i]))
                        {
                            Grand.Arcf arc = new Grand.Arcf(vertex.Point, this.m_pts[i + 1].Point, vertex.Bulge);
                            arc.Radius = arc.Radius + r;
                            Grand.Pointf spt = arc.StartPoint;
                            Grand.Pointf ept = arc.EndPoint;
                            if (vertex.Bulge < 0f)
                            {
                                MathUtil.Swap<Grand.Pointf>(ref spt, ref ept);
                            }
                            this.AddArc1(vertex.Point, r, start, spt, this.m_fs[i - 1]);
                            this.AddArc(arc, this.m_fs[i - 1]);
                            start = ept;
                        }
                        else if (this.m_fs[i - 1] == this.m_fs[i])
                        {
                            Grand.Vectorf vector = this.m_vs[i].R90 * r;
                            if (this.m_fs[i - 1] > 0)
                            {
                                vector = -vector;
                            }
                            Grand.Pointf lineStart = vertex.Point + vector;
                            Grand.Pointf lineEnd = this.m_pts[i + 1].Point + vector;
                            this.AddArc1(vertex.Point, r, start, lineStart, this.m_fs[i - 1]);
                            this.AddLine(lineStart, lineEnd);
                            start = lineEnd;
                        }
                        else
                        {
                            // At an inflection the side changes. Circle cb has the
                            // vertex-to-midpoint span as its diameter, so at a crossing with the
                            // radius-r circle ca the angle vertex-crossing-midpoint is right, and
                            // the line from the crossing through the midpoint is tangent to ca.
                            Grand.Pointf next = this.m_pts[i + 1].Point;
                            Grand.Vectorf quarter = (next - vertex.Point) / 4f;
                            float length = quarter.Length();
                            Grand.Circlef ca = new Grand.Circlef(vertex.Point, r);
                            Grand.Circlef cb = new Grand.Circlef(vertex.Point + quarter, length);
                            Grand.Pointf[] crossings = cb.Intersections(ca);
                            // With no crossing, or with a single touching point, the corner arc
                            // runs straight to the segment midpoint.
                            if ((crossings == null) || (crossings.Length == 1))
                            {
                                next = vertex.Point + (quarter * 2f);
                                this.AddArc1(vertex.Point, r, start, next, this.m_fs[i - 1]);
                                start = next;
                            }
                            else
                            {
                                quarter = this.m_vs[i];
                                // Takes the crossing whose Position against the segment direction
                                // differs from the incoming flag, and pt is that crossing
                                // reflected through the segment midpoint, on the opposite side
                                // next to the next vertex.
                                Grand.Pointf crossing = (quarter.Position(crossings[0] - vertex.Point) != this.m_fs[i - 1]) ? crossings[0] : crossings[1];
                                Grand.Pointf pt = next - (crossing - vertex.Point);
                                this.AddArc1(vertex.Point, r, start, crossing, this.m_fs[i - 1]);
                                this.AddLine(crossing, pt);
                                start = pt;
                            }
                        }
                    }
                    this.Fwn_2(r, start);
                }
            }
        }

        /// <summary>
        /// Returns a copy of the kept vertices, or null when there are fewer than two.
        /// </summary>
        public Grand.VertexF[] GetPoints() => 
            ((this.m_pts.Count >= 2) ? this.m_pts.ToArray() : null);

        public bool isError =>
            (this.m_pts.Count < 2);

        /// <summary>
        /// Two vertices that both have bulge 1 are drawn as a circle whose diameter joins them, as
        /// CirclePath and CircleArcs do.
        /// </summary>
        private bool isCirc =>
            (((this.m_pts.Count == 2) && (this.m_pts[0].Bulge == 1f)) && (this.m_pts[1].Bulge == 1f));

        /// <summary>
        /// Arcs go into the path through their bounding square and TODU-converted angles; a
        /// negative flag starts at EAngle with a negative sweep. An outline that adds no points
        /// yields null.
        /// </summary>
        public GraphicsPath GetPath(float w)
        {
            if (this.isCirc)
            {
                return this.CirclePath(w);
            }
            GraphicsPath path = new GraphicsPath();
            this.AddArc = delegate (Grand.Arcf arc, int f) {
                float size = arc.Radius * 2f;
                path.AddArc(new RectangleF(arc.Center.X - arc.Radius, arc.Center.Y - arc.Radius, size, size), MathUtil.TODU((f < 0) ? arc.EAngle : arc.SAngle), MathUtil.TODU((f < 0) ? -arc.TotalAngle : arc.TotalAngle));
            };
            this.AddLine = delegate (Grand.Pointf sp, Grand.Pointf ep) {
                path.AddLine((PointF) sp, (PointF) ep);
            };
            this.Fwn(w);
            return ((path.PointCount == 0) ? null : path);
        }

        /// <summary>
        /// For (0,0), (40,0) with w = 5: w becomes 15, the centre is (20,0), half is 20, and the
        /// ellipse box starts at (-15,-35) with size 70, a radius of 35.
        /// </summary>
        private GraphicsPath CirclePath(float w)
        {
            w += Radius;
            Grand.Vectorf vector = (this.m_pts[1].Point - this.m_pts[0].Point) * 0.5f;
            Grand.Pointf center = this.m_pts[0].Point + vector;
            float half = vector.Length();
            GraphicsPath path = new GraphicsPath();
            this.AddArc = delegate (Grand.Arcf arc, int f) {
                float size = arc.Radius * 2f;
                path.AddArc(new RectangleF(arc.Center.X - arc.Radius, arc.Center.Y - arc.Radius, size, size), MathUtil.TODU((f < 0) ? arc.EAngle : arc.SAngle), MathUtil.TODU((f < 0) ? -arc.TotalAngle : arc.TotalAngle));
            };
            this.AddLine = delegate (Grand.Pointf sp, Grand.Pointf ep) {
                path.AddLine((PointF) sp, (PointF) ep);
            };
            path.StartFigure();
            path.AddEllipse((center.X - half) - w, (center.Y - half) - w, (half + w) * 2f, (half + w) * 2f);
            return path;
        }

        /// <summary>
        /// Builds the two halves as bulge-1 arcs in opposite directions, each with its radius grown
        /// by r.
        /// </summary>
        private void CircleArcs(float r)
        {
            Grand.Arcf front = new Grand.Arcf(this.m_pts[0].Point, this.m_pts[1].Point, 1f);
            front.Radius = front.Radius + r;
            Grand.Arcf back = new Grand.Arcf(this.m_pts[1].Point, this.m_pts[0].Point, 1f);
            back.Radius = back.Radius + r;
            this.AddArc(front, 1);
            this.AddArc(back, 1);
        }

        /// <summary>
        /// The box starts from the first vertex, so that point is always inside it, and an empty
        /// vertex list throws on m_pts[0]. Lines add both ends and arcs merge their own bounds.
        /// </summary>
        public Grand.Boundf GetBound(float w)
        {
            Grand.Boundf inInfo = new Grand.Boundf(this.m_pts[0].Point);
            this.AddArc = delegate (Grand.Arcf arc, int f) {
                inInfo.Update(arc.GetBound());
            };
            this.AddLine = delegate (Grand.Pointf sp, Grand.Pointf ep) {
                inInfo.Add(sp);
                inInfo.Add(ep);
            };
            if (this.isCirc)
            {
                this.CircleArcs(Radius + w);
                return inInfo;
            }
            this.Fwn(w);
            return inInfo;
        }

        public int Intersect(Grand.Boundf box, float w)
        {
            // Counts the pieces by the index 0, 1 or 2 that Intersect returns for each arc or
            // line.
            int[] vals = new int[3];
            this.AddArc = delegate (Grand.Arcf arc, int f) {
                int index = arc.Intersect(box);
                vals[index]++;
            };
            this.AddLine = delegate (Grand.Pointf sp, Grand.Pointf ep) {
                int index = box.Intersect(new Grand.Segment(sp, ep));
                vals[index]++;
            };
            if (this.isCirc)
            {
                w += Radius;
                Grand.Vectorf vector = (this.m_pts[1].Point - this.m_pts[0].Point) * 0.5f;
                Grand.Pointf center = this.m_pts[0].Point + vector;
                float half = vector.Length();
                Grand.Circlef bc = new Grand.Circlef(center, half + w);
                this.CircleArcs(w);
            }
            else
            {
                this.Fwn(w);
            }
            // The result is 0 when no piece falls in category 1 or 2, 1 when every piece is in
            // category 1, and 2 otherwise. For example, {3,0,0} gives 0, {0,4,0} gives 1 and
            // {2,1,0} gives 2.
            return ((vals[1] == 0) && (vals[2] == 0) ? 0 : (((vals[0] == 0) && ((vals[1] > 0) && (vals[2] == 0))) ? 1 : 2));
        }
    }
}
