/*
 * Transforms a face's points by a matrix and lifts 2D points onto the face's plane: the
 * constructor builds Normal from the first three points, and GetPointAtFace returns null outside
 * the flattened bounding box.
 */
using Grand;
using System.Collections.Generic;
using System.Linq;

namespace PillarProject
{
    class ViewFace
    {
        internal Point3d[] mPts;
        internal Vector3d Normal;

        internal ViewFace(IList<Point3d> pts, Matrax3d mat)
        {
            mPts = pts.Select(p => mat * p).ToArray();
            Vector3d n1 = mPts[1] - mPts[0];
            Vector3d n0 = n1.Normal();
            Vector3d n2 = (mPts[2] - mPts[1]).Normal();
            Normal = n0 % n2;
        }
        internal Point3d? GetPointAtFace(Point2d pt)
        {
            List<Point2d> l = mPts.Select(p => p.To2d()).ToList();
            Bound2d b = new Bound2d(l);
            if (!b.Contain(pt)) return null;
            // Solves the plane through the first point for z, using Normal.
            double z = mPts[0].Z
                - ((pt.X - mPts[0].X) * Normal.X
                + (pt.Y - mPts[0].Y) * Normal.Y) / Normal.Z;
            return new Point3d(pt.X, pt.Y, z);
        }
    }
}
