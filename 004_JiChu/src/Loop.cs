/*
 * Holds a closed ring of 3D points with a plane normal, and answers queries about it: bounding
 * box, loose point matching, the plane constant and lifting a 2D point onto the plane. D and
 * GetPoint use the first point as the plane's anchor, so they need a non-empty ring.
 */
using Grand;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JiChu
{
    public class Loop : SolidBase
    {
        public List<Point3d> mPoints = null;
        public Vector3d N;
        public override int Count
        {
            get
            {
                return mPoints.Count;
            }
        }
        public Point3d this[int index]
        {
            get
            {
                return mPoints[index];
            }
        }
        public Bound3d Bound { get { return new Bound3d(mPoints); } }
        public Loop(IList<Point3d> pts, Vector3d normal)
        {
            mPoints = pts.ToList();
            N = normal;
        }
        public bool HasPoint(Point3d pt)
        {
            for (int i = 0; i < mPoints.Count; i++)
            {
                // A point matches when each coordinate differs by less than 1 unit. This is a
                // per-axis box, not a distance.
                if (Math.Abs(mPoints[i].X - pt.X) < 1 && Math.Abs(mPoints[i].Y - pt.Y) < 1 && Math.Abs(mPoints[i].Z - pt.Z) < 1) return true;

            }

            return false;

        }

        /// <summary>
        /// ax+by+cz+d=0
        /// </summary>
        public double D
        {
            get
            {
                double d = -(N.X * mPoints[0].X + N.Y * mPoints[0].Y + N.Z * mPoints[0].Z);
                return d;
            }
        }

        public Point3d GetPoint(Point2d pt, Vector3d Normal)
        {
            if ((pt - mPoints[0].To2d()).LengthSqrd() < 1) return mPoints[0];
            if (Math.Abs(Normal.Z) < 0.0001) return new Point3d(pt.X, pt.Y, mPoints[0].Z);
            // Solves Nx(x-x0)+Ny(y-y0)+Nz(z-z0)=0 for z. For example, with normal (1,0,1), first
            // point (0,0,10) and pt (5,0), z = 10 - 5 = 5.
            double d = -((pt.X - mPoints[0].X) * Normal.X + (pt.Y - mPoints[0].Y) * Normal.Y) / Normal.Z + mPoints[0].Z;
            return new Point3d(pt.X, pt.Y, d);
        }
    }
}
