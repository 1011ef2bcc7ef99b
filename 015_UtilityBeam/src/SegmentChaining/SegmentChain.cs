/*
 * Builds chains of 2D segments in which each segment's end meets the next one's start within 3
 * units. A container SegmentChain, with Segments left null, is fed through AddSegment or AddChain
 * and keeps the chains built so far, each holding an ordered Segments list. A joined piece is
 * retried against the stored chains from the first one, so one insertion can merge several chains,
 * and collinear touching segments are fused into one.
 */
using System.Collections.Generic;

namespace SegmentChaining {
    using Grand;
    using SegmentModel;
    using Segment = SegmentModel.Segment;
    using BeamSettings;
    using Snow;
    using System.Drawing;

    internal class SegmentChain {
        /// <summary>
        /// Ordered segments of this chain; null on the container, where GetCount reports 0.
        /// </summary>
        internal List<Segment> Segments;

        List<SegmentChain> chains;

        internal Segment this[int index] {
            get {
                // Negative indexes count from the end, so -1 is the last segment.
                if(index < 0)
                    index += Segments.Count;
                return Segments[index];
            }

        }

        internal void SetAt( int index, Segment line) {
            if(index > GetCount() - 1)
                return;
            Segments[index] = line;
        }

        internal int GetCount() {
            if(Segments == null)
                return 0;
            return Segments.Count;
        }

        internal SegmentChain() {
            Segments = null;
            chains = new List<SegmentChain>();
        }


        internal SegmentChain(Segment a) {
            Segments = null;
            chains = new List<SegmentChain>();
            Segments = new List<Segment>() { a };
        }


        internal SegmentChain(List<Segment> list) {
            Segments = null;
            chains = new List<SegmentChain>();
            Segments = new List<Segment>(list);
        }

        internal void AddSegment( Segment line) {
            AddChain(new SegmentChain(line));
        }

        internal void AddChain( SegmentChain gline) {
            for(int i = 0; i < chains.Count; i++) {
                // A successful join leaves the result in gline.Segments, so the stored chain is
                // dropped and i returns to 0 to test the grown chain against every remaining one.
                if(chains[i].TryJoin( gline)) {
                    chains.RemoveAt(i);
                    i = -1;
                }
            }
            chains.Add(gline);
        }


        internal List<SegmentChain> GetChains() {
            return new List<SegmentChain>(chains);
        }


        /// <summary>
        /// Joins a with this chain when an end of one lies within 3 of an end of the other.
        /// Example: this holds P0→P1 and a holds Q0→Q1 with Q0 near P1; the second test matches and
        /// the list becomes P0→P1, Q0→Q1, or one merged segment when they are collinear.
        /// </summary>
        bool TryJoin( SegmentChain a) {
            if(GeometryHelpers.IsNear2d(this[0].GetStart(), a[-1].GetEnd(), 3)) {
                if(this[0].IsCollinearWith(a[-1])) {
                    // The collinear pair becomes one segment, so a's copy is removed to keep it
                    // from appearing twice.
                    this[0].MergeOverlap(a[-1]);
                    a.Segments.RemoveAt(a.GetCount() - 1);
                }
                a.Segments.AddRange(Segments);
                return true;
            } else if(GeometryHelpers.IsNear2d( this[-1].GetEnd(), a[0].GetStart(), 3)) {
                if(this[-1].IsCollinearWith(a[0])) {
                    this[-1].MergeOverlap(a[0]);
                    a.Segments.RemoveAt(0);
                }
                Segments.AddRange(a.Segments); a.Segments = Segments;
                return true;
            } else {
                // A lone segment may point against the chain, so end-to-end and start-to-start
                // contacts also count, and a reversed copy is added to keep the chain running end
                // to start.
                if(a.GetCount() == 1) {
                    if(GeometryHelpers.IsNear2d( this[-1].GetEnd(), a[0].GetEnd(), 3)) {
                        if(this[-1].IsCollinearWith(a[0]))
                            this[-1].MergeOverlap(a[0]);
                        else
                            Segments.Add(new Segment(a[0].GetEnd(), a[0].GetStart(), false));
                        a.Segments = Segments;
                        return true;
                    }
                    if(GeometryHelpers.IsNear2d(this[0].GetStart(), a[0].GetStart(), 3)) {
                        if(this[0].IsCollinearWith(a[0]))
                            this[0].MergeOverlap(a[0]);
                        else
                            Segments.Insert(0, new Segment(a[0].GetEnd(), a[0].GetStart(), false));
                        a.Segments = Segments;
                        return true;
                    }
                }
                // Same matching when this chain is the lone segment; here the result goes into a's
                // own list.
                if(GetCount() == 1) {
                    if(GeometryHelpers.IsNear2d( this[0].GetEnd(), a[-1].GetEnd(), 3)) {
                        if(this[0].IsCollinearWith(a[-1]))
                            a[-1].MergeOverlap(this[0]);
                        else
                            a.Segments.Add(new Segment(this[0].GetEnd(), this[0].GetStart(), false));
                        return true;
                    }
                    if(GeometryHelpers.IsNear2d(this[0].GetStart(), a[0].GetStart(), 3)) {
                        if(this[0].IsCollinearWith(a[0]))
                            a[0].MergeOverlap(this[0]);
                        else
                            a.Segments.Insert(0, new Segment(this[0].GetEnd(), this[0].GetStart(), false));
                        return true;
                    }
                }

                return false;

            }
        }

        public void DrawChain(Snow.SnowDraw draw) {
            // Debug drawing: each segment's index at its midpoint, a red circle of radius 30 at
            // its start and a yellow one of radius 20 at its end.
            for(int k = 0; k < Segments.Count; k++) {

                var li = Segments[k];
                draw.AddEntity(new Snow.DbText(li.GetMiddle().To3d(), k + "", 100));
                var c1 = new Snow.DbCircle(li.GetStart().To3d(), 30);
                c1.Color = System.Drawing.Color.Red;
                draw.AddEntity(c1);
                c1 = new Snow.DbCircle(li.GetEnd().To3d(), 20);
                c1.Color = System.Drawing.Color.Yellow;
                draw.AddEntity(c1);
            }
        }
    }
}
