/*
 * Models a flat polygonal region in 3D. The constructor takes a plane normal from the input points
 * and builds a pair of opposite rotations that carry offsets from the first point into plane
 * coordinates and back. It also stores the projected outline as a 2D polygon. ProjectToPlane and
 * GetWorldPoints move points between the two frames. The intersection methods use signed distances
 * along the normal to find where a segment crosses the plane, then test that crossing against the
 * outline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;
using GalriLio;
using App.Geometry.Extensions;

namespace PlanarRegions
{
    class PlanarRegion
    {
        /// <summary>
        /// First input point; all plane coordinates are measured from it, so its own projection is
        /// the zero point.
        /// </summary>
        private Point3d orgPoint;

        /// <summary>
        /// Plane normal: the normalized % of the edges to the second and last input points; signed
        /// distances below are dot products with it.
        /// </summary>
        private Vector3d wDir;

        /// <summary>
        /// Plane coordinates of input points 1 onward; orgPoint itself is not stored here.
        /// </summary>
        private Point2d[] subPoints;

        private Matrax3d movematrax;

        private Matrax3d delmatrax;

        /// <summary>
        /// Distance that IntersectSegment moves the plane against wDir when computing defPt.
        /// </summary>
        internal int Thickness;

        internal Polygon Outline;

        internal Matrax3d LocalMatrix
        {
            get
            {
                return movematrax;
            }
            set
            {
                movematrax = value;
            }
        }

        internal Matrax3d WorldMatrix
        {
            get
            {
                return delmatrax;
            }
            set
            {
                delmatrax = value;
            }
        }

        internal PlanarRegion(IList<Point3d> pts, int N)
        {
            orgPoint = pts[0];
            Vector3d vector = (pts[1] - orgPoint).Normal();
            Vector3d vector2 = (pts.Last() - orgPoint).Normal();
            wDir = (vector % vector2).Normal();
            Thickness = N;
            // The axis is wDir % Z and the angle is the arccos of wDir · Z; LocalMatrix rotates by
            // that angle and WorldMatrix by its negative, so each undoes the other.
            Vector3d vector3 = wDir % Vector3d.ZAxis;
            double num = System.Math.Acos(wDir * Vector3d.ZAxis);
            LocalMatrix = Matrax3d.CreateRotate(vector3, num);
            WorldMatrix = Matrax3d.CreateRotate(vector3, 0.0 - num);
            subPoints = new Point2d[pts.Count - 1];
            for (int i = 1; i < pts.Count; i++)
            {
                subPoints[i - 1] = ProjectToPlane(pts[i]);
            }
            List<Point2d> list = subPoints.ToList();
            // Appending the zero point, where orgPoint projects, closes the outline with the first
            // input point after the last.
            list.Add(default(Point2d));
            Outline = new Polygon(list);
        }

        internal Point2d ProjectToPlane(Point3d a)
        {
            // Only X and Y of the rotated offset are kept; the remaining component is dropped.
            Vector3d vetPoint = LocalMatrix * (a - orgPoint);
            return new Point2d(vetPoint.X, vetPoint.Y);
        }

        internal List<Point3d> GetWorldPoints()
        {
            // orgPoint comes first, followed by each stored point rotated back with WorldMatrix,
            // which restores the constructor's input order.
            if (subPoints == null || subPoints.Length == 0) return null;
            List<Point3d> ptList = new List<Point3d>();
            ptList.Add(orgPoint);
            for (int i = 0; i < subPoints.Length; i++)
            {
                Vector3d v = this.WorldMatrix * new Vector3d(subPoints[i].X, subPoints[i].Y, 0);
                ptList.Add(orgPoint + v);
            }
            return ptList;
        }

        internal static List<PlanarRegion> SelectNearestRegion(List<PlanarRegion> regions, bool bLeft)
        {
            Vector3d zAxis = bLeft ? Vector3d.XAxis : new Vector3d(-1, 0, 0);
            // Keeps regions whose normal has a cosine above 0.997 with +X when bLeft is true, or
            // with -X otherwise.
            List<PlanarRegion> rs = regions.Where(F => F.wDir * zAxis > 0.997).ToList();
            if (rs == null || rs.Count == 0) return null;
            if (rs.Count > 1)
                rs.Sort((a, b) =>
                {
                    // Sorts ascending by orgPoint's coordinate along the chosen axis, so the
                    // single returned region is the lowest along it; null means no region faced
                    // that way.
                    double dbD1 = (a.orgPoint - default(Point3d)) * zAxis;
                    double dbDw = (b.orgPoint - default(Point3d)) * zAxis;
                    return dbD1.CompareTo(dbDw);
                });
            return new List<PlanarRegion>() { rs[0] };
        }

        internal Point3d? IntersectLine(Point3d a, Point3d b, Vector3d d)
        {
            // The plane is tested at orgPoint shifted by d, while ProjectToPlane below still
            // measures from the unshifted field.
            Point3d orgPoint = this.orgPoint + d;
            double dz = this.wDir * (a - orgPoint);
            double dw = this.wDir * (b - orgPoint);
            int num = GeometryHelpers.SignWithTolerance(dz, 5);
            int num2 = GeometryHelpers.SignWithTolerance(dw, 5);
            // The code continues only when num is nonzero and num plus num2 is zero, that is, when
            // the two ends get opposite signs; ends on one side or both within tolerance give
            // null.
            if (num + num2 != 0) return null;
            if (num + num2 == 0 && num == 0) return null;
            double d2 = dz - dw;
            // num3 is the crossing fraction from a to b: dz = 3 and dw = -1 give 3 / 4 = 0.75.
            double num3 = dz / d2;
            Vector3d va = b - a;
            Point3d ptInside = a + va * num3;
            Point2d p = ProjectToPlane(ptInside);
            // A crossing for which PointInPolygon returns 0 is rejected.
            if (Outline.PointInPolygon(p) == 0) return null;
            return ptInside;
        }

        internal Point3d? IntersectSegment(Point3d a, Point3d b, ref Point3d defPt)
        {
            double dz = wDir * (a - orgPoint);
            double dw = wDir * (b - orgPoint);
            int num = GeometryHelpers.SignWithTolerance(dz, 5);
            int num2 = GeometryHelpers.SignWithTolerance(dw, 5);
            // Same straddle test as IntersectLine, against the unshifted plane.
            if (num + num2 != 0 || num == 0) return null;
            double d = dz - dw;
            double num3 = dz / d;
            Vector3d va = b - a;
            Point3d ptInside = a + va * num3;
            // defPt is the crossing with a copy of the plane moved Thickness units against wDir;
            // it is written whenever the ends straddle the plane, even when null is returned
            // below.
            Point3d offsetOrigin = this.orgPoint - this.wDir * Thickness;
            dz = wDir * (a - offsetOrigin);
            dw = wDir * (b - offsetOrigin);
            d = dz - dw;
            num3 = dz / d;
            va = b - a;
            Vector3d n = va.Normal();
            // n times Length() rebuilds va, so this equals a + va * num3.
            defPt = a + n * va.Length() * num3;
            // A crossing landing exactly on an end point is returned without the outline test.
            if (ptInside == a || ptInside == b) return ptInside;
            Point2d p = ProjectToPlane(ptInside);
            if (Outline.PointInPolygon(p) == 0) return null;
            return ptInside;
        }
    }
}
