using System.Collections.Generic;
using Grand;

namespace EvroZo
{
    /// <summary>A vertex of a Solid3d mesh and where it lies against the other solid of a boolean operation.</summary>
    public class FacePoint
    {
        /// <summary>Points closer than this (mm) are one vertex.</summary>
        public const double TOL = 1e-6;

        public Point3d Point;
        public PointStatus Status;

        public FacePoint(Point3d point, PointStatus status)
        {
            Point = point;
            Status = status;
        }

        public double X { get { return Point.X; } }
        public double Y { get { return Point.Y; } }
        public double Z { get { return Point.Z; } }

        public static Vector3d operator -(FacePoint a, FacePoint b) { return a.Point - b.Point; }

        /// <summary>Same place, within TOL on each axis.</summary>
        public bool equals(FacePoint p)
        {
            return System.Math.Abs(Point.X - p.Point.X) <= TOL && System.Math.Abs(Point.Y - p.Point.Y) <= TOL
                && System.Math.Abs(Point.Z - p.Point.Z) <= TOL;
        }
    }

    /// <summary>The vertices of a mesh; faces refer to them by index. A point added where one already is gives that one's index.</summary>
    public class FacePointList
    {
        readonly List<FacePoint> points = new List<FacePoint>();

        public FacePointList() { }

        /// <summary>A copy whose vertices can be moved without touching the source.</summary>
        public FacePointList(FacePointList source)
        {
            foreach (FacePoint p in source.points) points.Add(new FacePoint(p.Point, p.Status));
        }

        public int Count { get { return points.Count; } }

        public FacePoint this[int i] { get { return points[i]; } }

        /// <summary>The index of the vertex at pt: an existing one there, else a new one with status.</summary>
        public int Add(Point3d pt, PointStatus status = PointStatus.UNKNOWN)
        {
            FacePoint np = new FacePoint(pt, status);
            for (int i = 0; i < points.Count; i++)
                if (points[i].equals(np)) return i;
            points.Add(np);
            return points.Count - 1;
        }

        public Bound3d Bound()
        {
            return new Bound3d(points.ConvertAll(p => p.Point));
        }
    }
}
