using Grand;

namespace EvroZo
{
    /// <summary>
    /// The part of the line where two face planes meet that lies on one face (Face.Intersect).
    /// Each end is a vertex of the face or a point on one of its edges; distances are measured
    /// along the line, and the ends are kept in order (StartDist &lt;= EndDist).
    /// </summary>
    public class Segment
    {
        readonly Line3d line;
        int index;

        public FacePoint StartPoint, EndPoint;
        public Point3d StartPos, EndPos;
        public double StartDist, EndDist;
        public SegmentStatus StartType, MiddleType, EndType;

        /// <param name="sign1">Side of the other face's plane each vertex of face is on: 1, -1, or 0 on it.</param>
        public Segment(Line3d line, Face face, int sign1, int sign2, int sign3)
        {
            this.line = line;
            // A vertex on the plane is an end; it is both ends when the other two vertices are
            // on the same side.
            if (sign1 == 0) { SetVertex(face.P1); if (sign2 == sign3) SetVertex(face.P1); }
            if (sign2 == 0) { SetVertex(face.P2); if (sign1 == sign3) SetVertex(face.P2); }
            if (sign3 == 0) { SetVertex(face.P3); if (sign1 == sign2) SetVertex(face.P3); }
            // An edge whose vertices lie on opposite sides gives an end where it crosses.
            if (index != 2)
            {
                if (sign1 * sign2 == -1) SetEdge(face.P1, face.P2);
                if (sign2 * sign3 == -1) SetEdge(face.P2, face.P3);
                if (sign3 * sign1 == -1) SetEdge(face.P3, face.P1);
            }
        }

        /// <summary>How many ends were found: 2 for a real cut.</summary>
        public int GetStrong() { return index; }

        /// <summary>True when the two segments overlap by more than Face.TOL.</summary>
        public bool Intersect(Segment s)
        {
            return !(EndDist < s.StartDist + Face.TOL || s.EndDist < StartDist + Face.TOL);
        }

        void SetVertex(FacePoint p)
        {
            if (index == 0)
            {
                StartPoint = p; StartType = SegmentStatus.VERTEX;
                StartPos = p.Point; StartDist = line.Distance(p.Point);
            }
            else if (index == 1)
            {
                EndPoint = p; EndType = SegmentStatus.VERTEX;
                EndPos = p.Point; EndDist = line.Distance(p.Point);
                if (StartPoint.equals(EndPoint)) MiddleType = SegmentStatus.VERTEX;
                else if (StartType == SegmentStatus.VERTEX) MiddleType = SegmentStatus.EDGE;
                if (StartDist > EndDist) SwapEnds();
            }
            else return;
            index++;
        }

        void SetEdge(FacePoint a, FacePoint b)
        {
            Point3d pos = line.Intersection(new Line3d(a.Point, b.Point));
            if (index == 0)
            {
                StartPoint = a; StartType = SegmentStatus.EDGE;
                StartPos = pos; StartDist = line.Distance(pos);
            }
            else if (index == 1)
            {
                EndPoint = a; EndType = SegmentStatus.EDGE;
                EndPos = pos; EndDist = line.Distance(pos);
            }
            else return;
            MiddleType = SegmentStatus.FACE;
            if (++index == 2 && StartDist > EndDist) SwapEnds();
        }

        void SwapEnds()
        {
            double d = StartDist; StartDist = EndDist; EndDist = d;
            SegmentStatus t = StartType; StartType = EndType; EndType = t;
            FacePoint p = StartPoint; StartPoint = EndPoint; EndPoint = p;
            Point3d q = StartPos; StartPos = EndPos; EndPos = q;
        }
    }
}
