/*
 * Gathers segments from drawing entities and fuses collinear pieces that overlap or lie within 10
 * of each other, so each stored segment covers a whole run along a shared line. Each inner
 * SegmentCollector wraps one segment, and the outer one keeps the list of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Grand;
using Snow;

namespace SegmentCollection {
    using SegmentModel;
    using BeamSettings;

    class SegmentCollector {
        Segment segment;
        List<SegmentCollector> collectors;

        internal SegmentCollector() {
            segment = null;
            collectors = new List<SegmentCollector>();
        }

        SegmentCollector(Segment line) {
            segment = null;
            collectors = new List<SegmentCollector>();

            segment = line;
        }

        internal void AddSegment( Segment line) {
            for(int i = 0; i < collectors.Count; i++) {
                // When the incoming line absorbs a stored one, that entry is removed and the scan
                // restarts at 0, since the longer line may now reach others; MergeWith grows the
                // incoming line, not the stored one.
                if( collectors[i].segment.IsCollinearWith( line)) {
                    if(line.MergeWith(collectors[i].segment)) {
                        collectors.RemoveAt(i);
                        i = -1;
                    }
                }
            }
            collectors.Add(new SegmentCollector( line));
        }

        internal List<Segment> GetSegments() {
            List<Segment> lines = new List<Segment>();
            // The list is new, but the Segment objects are the stored ones.
            collectors.ForEach(F => lines.Add(F.segment));
            return lines;
        }

        internal void AddEntities(List<Entity> ents, List<string> layers) {
            if(ents == null || ents.Count == 0)
                return;
            for(int i = 0; i < ents.Count; i++) {
                // A null layer list accepts entities on every layer.
                if( layers == null || layers.Contains( ents[i].Layer)) {
                    var ent = ents[i];
                    if(ent is ISegment2D) {
                        AddSegment( new Segment((ISegment2D)ent));
                    } else if(ent is IPolyline2D) {
                        var pl = (IPolyline2D)ent;
                        int count = pl.Count;
                        for(int l = 0; l < count - 1; l++) {
                            AddSegment(new Segment(pl[l], pl[l + 1]));
                        }
                        // An open polyline whose last vertex lies within 5 of the first also gets
                        // a closing segment.
                        if( pl.Colsed || (!pl.Colsed && GeometryHelpers.IsNear2d( pl[count-1], pl[0], 5)))
                            AddSegment(new Segment(pl[count - 1], pl[0]));
                    }
                }
            }
        }
    }
}
