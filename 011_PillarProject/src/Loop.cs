/*
 * Holds a polygon of 3D points with a normal. It gives the plane offset, 2D and 3D bounds and
 * indexed access, and it lifts a 2D point inside the polygon onto the polygon's plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;

namespace PillarProject
{
    public class Loop : SolidBase
    {
        public List<Point3d> mPoints;
        public Vector3d N;

        public Loop(IList<Point3d> pts, Vector3d normal)
        {

            mPoints = pts.ToList();
            this.N = normal;
        }

        public bool HasPoint(Point3d pt)
        {
            for (int i = 0; i < mPoints.Count; ++i)
            {
                // Points match when every coordinate differs by less than 1.0, which tests a
                // tolerance cube rather than exact equality.
                if (Math.Abs(mPoints[i].X - pt.X) < 1.0 && Math.Abs(mPoints[i].Y - pt.Y) < 1.0 && Math.Abs(mPoints[i].Z - pt.Z) < 1.0)
                {
                    return true;
                }
            }
            return false;
        }

        public double D
        {
            get
            {
                // Chosen so that N·p + D = 0 on the plane through the first point, which must
                // exist; for example, N=(0,0,1) with the first point at z=5 gives D=-5.
                return -(N.X * mPoints[0].X + N.Y * mPoints[0].Y + N.Z * mPoints[0].Z);
            }
        }

        internal Bound2d Bound2d
        {
            get
            {
                return new Bound2d(mPoints.Select(p => p.To2d()).ToArray());
            }
        }

        public override int Count
        {
            get { return mPoints.Count; }
        }

        public Point3d this[int index]
        {
            get
            {
                return mPoints[index];
            }
        }

        public Bound3d Bound
        {
            get { return new Bound3d(mPoints); }
        }

        public Point3d? GetPoint(Point2d pt, Vector3d Normal)
        {
            List<Point2d[]> ppts = new List<Point2d[]>() { mPoints.Select(p => p.To2d()).ToArray() };

            // A PointInPolygon result of -1 yields null.
            if (Utilty.PointInPolygon(pt, ppts) == -1) return null;

            // A point within distance 1 of the first point's projection returns that stored point
            // unchanged.
            if ((pt - mPoints[0].To2d()).LengthSqrd() < 1.0)
            {
                return mPoints[0];
            }

            // When Normal.Z is near zero the plane cannot be solved for z, so the first point's
            // height is used.
            if (Math.Abs(Normal.Z) < 0.0001)
            {
                return new Point3d(pt.X, pt.Y, mPoints[0].Z);
            }

            // Solves Normal·(p − first point) = 0 for z; for example, Normal=(0,1,1) with the
            // first point at the origin and pt.Y=2 gives z=-2.
            double z = -((pt.X - mPoints[0].X) * Normal.X + (pt.Y - mPoints[0].Y) * Normal.Y) / (Normal.Z) + mPoints[0].Z;
            return new Point3d(pt.X, pt.Y, z);
        }
    }
}
