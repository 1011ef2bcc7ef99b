/*
 * Keeps a closed outline as KPoint vertices, each holding an outline vertex (start), the corner of
 * the outline offset by a width (end) and a width value. The outline is turned into wall segment
 * lists, vertical 3D segment pairs and sorted coordinate lists. NormalizeOutline is the core step:
 * the array constructor, SetPointFlag and Read all end in it, and it removes duplicate and
 * collinear vertices, makes the signed area non-negative and recomputes the end corners.
 * BuildSplitEdgeLines and OffsetLines build one segment per edge, with the last edge wrapping to
 * vertex 0. At corners that are not skipped, they then split or trim segments where a
 * perpendicular through a segment's start crosses another segment. Read and Write use one fixed
 * field order through an FStream.
 */
using GeometryUtils;
using Grand;
using GeometryExtensions;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using ZhuangGouJian;

namespace PolygonOffset
{
    internal class OutlinePolygon :IFileObject
    {
        /// <summary>
        /// Both bounds are built from the start points only; the offset end corners do not widen
        /// them.
        /// </summary>
        private Bound2d Bounds2d => new Bound2d(Points.Select(F => F.start.ToPoint2dPrecise()).ToList());
        internal Boundf Bounds => new Boundf(Points.Select(F => F.start).ToList());
        internal KPoint[] Points;
        internal Pointf Origin;
        /// <summary>
        /// NormalizeOutline sets this to null and BuildSplitEdgeLines sets it to a new list.
        /// InsertSplitLine adds a pair for every candidate crossing, not only for the one it uses.
        /// </summary>
        internal List<Pointf[]> CutSegments;
        internal BiaoChi[] FirstMarkers;
        internal BiaoChi[] SecondMarkers;
        /// <summary>
        /// Leaves every field null, so Points must be assigned, for example by Read, before any
        /// member that loops over Points is called.
        /// </summary>
        public OutlinePolygon() {
            Points = null;
            Origin = default(Pointf);
            CutSegments =null;
            FirstMarkers=null;
            SecondMarkers=null;
        }
        internal OutlinePolygon(Pointf[] points) {
            Points =null;
            Origin=default(Pointf);
            CutSegments=null;
            FirstMarkers=null;
            SecondMarkers=null;
            Polygon polygon=new Polygon(points.Select(F=>F.ToPoint2dPrecise()).ToList());
            // Reverses a clockwise input so the signed area is not negative before the KPoints are
            // built.
            if(polygon.Area() < 0) points=Enumerable.Reverse(points).ToArray();
            Points=points.Select(F=>new KPoint(F,ZhuangGouJian.Properties.Settings.Default.ScaleDivisions)).ToArray();
            CollectUniqueIndices(0,new List<int>(),true);
            CollectUniqueIndices(0,new List<int>(),false);
            NormalizeOutline();
        }
        internal List<WallSnapping.WallSegment>BuildSplitEdgeLines()
        {
            CutSegments=new List<Pointf[]>();
            List<WallSnapping.WallSegment>lines=new List<WallSnapping.WallSegment>();
            for(int i=0; i<Points.Length; i++) {
                var current = Points[i];
                var next= Points[i==(Points.Length-1)?0:(i+1)];
                // Edge i runs from vertex i to vertex i+1, and the last edge wraps to 0. The end
                // corners are passed before the start points, and the width comes from the edge's
                // first vertex.
                lines.Add(new WallSnapping.WallSegment(current.end,next.end,current.start,next.start,(int)current.width));
            }
            // Count is read again on each pass, so pieces inserted by InsertSplitLine are also
            // visited.
            for(int i=0; i<lines.Count; i++) {
                WallSnapping.WallSegment line = lines[i];
                WallSnapping.WallSegment line2=lines[i==(lines.Count-1)?0:(i+1)];
                // A dot product above 0.9997 means the two directions are within about 1.4 degrees
                // of each other, so the corner is treated as straight.
                if(Math.Abs(line.Direction * line2.Direction) > 0.9997) {
                    continue;
                }
                // Corners whose % product is positive are skipped; only the other turn sign gets
                // split lines.
                if(line.Direction % line2.Direction > 0) continue;
                InsertSplitLine(line,lines,false);
                InsertSplitLine(line2,lines,true);
            }
            return lines;
        }
        private void InsertSplitLine(WallSnapping.WallSegment segment,List<WallSnapping.WallSegment> lines,bool atStart)
        {
            // Each tuple holds a sort key, the index of the crossed line, the crossing point and
            // the matching crossing on the limit coordinates.
            List<Tuple<double,int,Pointf,Pointf>>candidates=new List<Tuple<double,int,Pointf,Pointf>>();
            for(int k = 0; k < lines.Count; k++) {
                WallSnapping.WallSegment line = lines[k];
                if(Math.Abs(segment.Direction * line.Direction) > 0.9997) {
                    continue;
                }
                var crossing = GeometryUtils.GeometryHelpers.FindCrossingPoint(segment.Start,segment.Direction.R90,line.Start,line.End);
                if(!crossing.HasValue)
                    continue;
                // The limit crossing is taken from StartLimit and the limit ends, and its Value is
                // read below without a HasValue check.
                var limitCrossing = GeometryUtils.GeometryHelpers.FindCrossingPoint(segment.StartLimit,segment.Direction.R90,line.StartLimit,line.EndLimit);
                double distance = (crossing.Value - line.Start) * line.Direction;
                // Only crossings at least 1 unit inside the crossed line are kept; for a line of
                // length 50, distances from 1 to 49 pass.
                if(distance > line.Length - 1||distance<1)
                    continue;
                distance = (crossing.Value - segment.Start) * segment.Direction;
                if(!atStart) {
                    if(distance<segment.Length -1) continue;
                    CutSegments.Add(new Pointf[] { segment.End,crossing.Value });
                    // For the end case, the key is how far the crossing lies beyond the segment's
                    // length.
                    candidates.Add(new Tuple<double,int,Pointf,Pointf> (distance - segment.Length,k,crossing.Value,limitCrossing.Value));
                }else {
                    // For the start case, only crossings whose projection from segment.Start is at
                    // most 1 are kept, and the key is its absolute value.
                    if(distance> 1) continue;
                }
                if(atStart) {               
                    CutSegments.Add(new Pointf[] { segment.Start,crossing.Value });
                    candidates.Add(new Tuple<double,int,Pointf,Pointf> (Math.Abs(distance),k,crossing.Value,limitCrossing.Value));
                }
            }
            if(candidates.Count==0)
                return;
            // The sort is ascending, so with keys 3.2 and 0.5 the crossing with key 0.5 is used.
            if(candidates.Count > 1)
                candidates.Sort((x,y)=>x.Item1.CompareTo(y.Item1));
            Tuple<double,int,Pointf,Pointf> first = candidates[0];
            // The piece returned by Split is inserted right after the crossed line, which keeps
            // the list in edge order.
            lines.Insert(first.Item2+1,lines[first.Item2].Split(first.Item3,first.Item4));
        }
        /// <summary>
        /// The offset is added to the start points and used for all four coordinates, so the end
        /// corners play no part here.
        /// </summary>
        internal List<WallSnapping.WallSegment> OffsetLines(Vector2d offset,bool trim=true) {
            List<WallSnapping.WallSegment>lines=new List<WallSnapping.WallSegment>();
            for(int i = 0; i < Points.Length; i++) {
                KPoint current=Points[i];
                KPoint next=Points[i==(Points.Length-1)?0:(i+1)];
                lines.Add(new WallSnapping.WallSegment(current.start + (Vectorf)offset,next.start + (Vectorf)offset,current.start + (Vectorf)offset,next.start + (Vectorf)offset,(int)current.width));
            }
            if(!trim) return lines;
            for(int a0 = 0; a0 < lines.Count; a0++) {
                WallSnapping.WallSegment line = lines[a0];
                WallSnapping.WallSegment line2=lines[a0==(lines.Count-1)?0:(a0+1)];
                if(Math.Abs(line.Direction * line2.Direction) > 0.9997) {
                    continue;
                }
                if(line.Direction % line2.Direction > 0) continue;
                TrimToNeighbours(line,lines,false);
                TrimToNeighbours(line2,lines,true);
            }
            return lines;
        }
        internal List<WallSnapping.WallSegment>BuildRawEdgeLines()
        {
            List<WallSnapping.WallSegment>lines=new List<WallSnapping.WallSegment>();
            for(int k = 0; k < Points.Length; k++) {
                KPoint current=Points[k];
                KPoint next=Points[k==(Points.Length-1)?0:(k+1)];
                lines.Add(new WallSnapping.WallSegment(current.end,next.end,current.end,next.end,(int)current.width));
            }
            return lines;
        }
        /// <summary>
        /// Assigns to the passed segment. In the end case it takes the first qualifying crossing
        /// and stops. In the start case there is no break, so the last qualifying line in list
        /// order sets Start and StartLimit.
        /// </summary>
        private void TrimToNeighbours(WallSnapping.WallSegment segment,List<WallSnapping.WallSegment> lines,bool atStart) {
            for(int k = 0; k < lines.Count; k++) {
                WallSnapping.WallSegment line = lines[k];
                if(Math.Abs(segment.Direction * line.Direction) > 0.9997) {
                    continue;
                }
                var tt = GeometryUtils.GeometryHelpers.FindCrossingPoint(segment.Start,segment.Direction.R90,line.Start,line.End);
                if(!tt.HasValue)
                    continue;
                double diss = (tt.Value - line.Start) * line.Direction;
                if(diss > line.Length - 1||diss<1)
                    continue;
                diss = (tt.Value - segment.Start) * segment.Direction;
                if(!atStart) {
                    if(diss<segment.Length-1) continue;
                    segment.End=tt.Value;
                    segment.EndLimit=tt.Value;
                    break;
                }else {
                    if(diss> 1) continue;
                }
                if(atStart) {              
                    segment.Start=tt.Value;
                    segment.StartLimit=tt.Value;
                }
            }
        }
        internal List<List<Point3d>> BuildWallSegments3d(int first,int second,int lift,bool vertical=true)
        {
            List<List<Point3d>>segments=new List<List<Point3d>>();
            for(int i = 0; i < Points.Length; i++) {
                Point2d point=Points[i].start.ToPoint2dPrecise();
                // In vertical mode, the outline X becomes the negated Y, the outline Y plus lift
                // becomes Z, and first and second become X. Otherwise the point keeps its X and Y,
                // first and second become Z, and lift is ignored.
                Point3d bottom = vertical ? new Point3d(first,-point.X,point.Y + lift) : point.AddZ(first);
                Point3d top = vertical ? new Point3d(second,-point.X,point.Y + lift) : point.AddZ(second);
                segments.Add(new List<Point3d> { bottom,top });
            }
            return segments;
        }
        internal void CollectUniqueIndices(int offset,List<int>IntS,bool useX)
        {
            List<int>values=new List<int>();
            foreach(var point in Points) {
                int value = 0;
                if(useX)
                    value=GeometryExtensions.GeometryHelpers.RoundToOneDecimal(point.start.X)+offset;
                else
                    value=GeometryExtensions.GeometryHelpers.RoundToOneDecimal(point.start.Y)+offset;
                // A value is kept only if it differs by 3 or more from every value already kept;
                // the first one seen wins. For example, 100, 102 and 105 give 100 and 105.
                if(values.Count(x=>Math.Abs(x-value)<3)==0)
                    values.Add(value);
            }
            values.Sort((a0,b0)=>a0.CompareTo(b0));
            IntS.AddRange(values);
        }
        internal void AddFrameLines(int start,int end,int count,bool alongX,Vectorf shift,bool fromEnd,List<WallSnapping.WallSegment> kuangLines)
        {
            // A triangle with count zero adds no lines and is not shifted.
            if(count==0&&Points.Length==3) return;
            // The edge lines are built before the shift, so they describe the unshifted outline;
            // this also replaces CutSegments.
            kuangLines.AddRange(BuildSplitEdgeLines());
            for(int k = 0; k < Points.Length; k++) {
                if(!fromEnd) {
                    // Shifts both start and end of every vertex whose X (or Y when alongX is
                    // false) lies more than 1 unit past start. The fromEnd branch instead shifts
                    // vertices lying more than 1 unit below end.
                    if(Points[k].start.X - start>1&&alongX  || Points[k].start.Y - start>1&&!alongX) {
                        Points[k].start+=shift;
                        Points[k].end+=shift;
                    }
                } else {
                    if(end-Points[k].start.X>1&&alongX || end-Points[k].start.Y>1&&!alongX) {
                        Points[k].start+=shift;
                        Points[k].end+=shift;
                    }
                }
            }
        }
        internal void NormalizeOutline()
        {
            // All end corners are offset by the first vertex's width, whatever the other vertices
            // hold.
            int width=Points[0].width;
            CutSegments=null;
            //移除相同点
            for(int i = 0; i < Points.Length; i++) {
                var current = Points[i];
                for(int j = i + 1; j < Points.Length; j++) {
                    // Start points closer than 5 units count as equal. The later duplicate is
                    // removed, and j steps back so the shifted element is checked too.
                    if(current.start.Equals(Points[j].start,5d)) {
                        GeometryExtensions.GeometryHelpers.RemoveAt(ref Points,j);
                        j--;
                    }
                }
                int index=i+1;
                if(i== Points.Length-1)index=0;
                KPoint next0=Points[index];
                // next1 is the vertex after next0, wrapping past the array end.
                KPoint next1=Points[index==0? 1: (i<Points.Length-2?i+2:0)];
                //如果挨着的点是相同的，也移除
                if(next0.start.Equals(next1.start,5d)) {
                    GeometryExtensions.GeometryHelpers.RemoveAt(ref Points,index);
                    i--;
                    continue;
                }
                var vec = (next0.start- current.start ).Normal();
                var vec1 = (next1.start  - next0.start).Normal();
                // A near-collinear next0 is removed only while more than three vertices remain, so
                // a triangle never loses a vertex this way.
                if(Points.Length>3&& Math.Abs(vec * vec1) > 0.9996) {
                    GeometryExtensions.GeometryHelpers.RemoveAt(ref Points,index);
                    i--;
                    continue;
                }
                Vectorf vec2 = vec.R90;
                Vectorf vec3=vec1.R90;
                // p0 lies on the offset line of edge current→next0, while p1 and p2 lie on the
                // offset line of edge next0→next1.
                Pointf p0 = current.start + vec2 * width;
                Pointf p1 = next0.start + vec3 * width;
                Pointf p2=next1.start+vec3 * width;
                //因为平行，精度不够,多取了一次vec2
                float depth1= vec2 * (p1 - p0);
                float depth2=vec2 *(p2 - p0);
                if(depth1==depth2) next0.end=next0.start;
                else {
                    //按比值计算交点坐标
                    float fp=(depth1) / (depth1 - depth2 );
                    next0.end=p1 + (p2 - p1) * fp;
                }
                Points[index]=next0;
            }
            var polygon = new Polygon(Points.Select(G => G.start.ToPoint2dPrecise()).ToList());
            // If the cleanup left a negative area, the array is reversed and every corner is
            // computed again.
            if(polygon.Area() < 0) { Array.Reverse(Points); NormalizeOutline(); }
        }
        internal void SetPointFlag(int index,int flag)
        {
            // The flag is cast to a byte, so 300 becomes 44. An index of -1 applies the value to
            // every vertex.
            byte value=(byte)flag;
            if(index!=-1)
                Points[index].width=value;
            else
                foreach(var G in Points)
                    G.width=value;
            // The corners are recomputed because the width changed.
            NormalizeOutline();
        }

        public void Read(IReadObject reader)
        {
            ReadFrom((FStream)reader);
        }

        private void ReadFrom(FStream stream)
        {
            // The read order must match WriteTo exactly: points, origin, then the two marker
            // lists.
            Points=stream.ReadObjectList<KPoint>().ToArray();
            Origin=stream.ReadPointf();
            FirstMarkers=stream.ReadObjectList<BiaoChi>().ToArray();
            SecondMarkers=stream.ReadObjectList<BiaoChi>().ToArray();
            // The end corners are rebuilt from the read points, and CutSegments is left null
            // because it is never written.
            NormalizeOutline();
        }

        public void Write(IWriteObject writer)
        {
            WriteTo((FStream)writer);
        }

        private void WriteTo(FStream stream)
        {
            stream.WriteObjectList(Points);
            stream.WritePointf(Origin);
            stream.WriteObjectList(FirstMarkers);
            stream.WriteObjectList(SecondMarkers);
        }
    }
}
