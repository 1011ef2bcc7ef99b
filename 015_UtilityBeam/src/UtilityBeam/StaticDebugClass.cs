/*
 * Provides extension helpers for 2D and 3D geometry: debug strings for points, vectors, segments,
 * lines and polygons, degree and radian conversion, midpoints, building segments from a point
 * list, and point-on-segment tests. Point formatters round coordinates with
 * BeamSettings.GeometryHelpers.RoundToTenth, but vector formatters print components unrounded. The
 * composite formatters reuse PtToStr and VecToStr. PointsToSegmentLines calls ExtendSegment when
 * given a nonzero extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Grand;
using Snow;

namespace UtilityBeam
{
    public static class StaticDebugClass
    {
        /// <summary>
        /// Coordinates are separated by a comma and space, and nothing follows Y, so concatenated
        /// points run together.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string PtToStr(this Point2d P)=>BeamSettings.GeometryHelpers.RoundToTenth(P.X).ToString() + @", " + BeamSettings.GeometryHelpers.RoundToTenth(P.Y).ToString();
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Pt3dToStr(this Point3d P) => BeamSettings.GeometryHelpers.RoundToTenth(P.X).ToString() + @", " + BeamSettings.GeometryHelpers.RoundToTenth(P.Y).ToString()+@", "+BeamSettings.GeometryHelpers.RoundToTenth(P.Z).ToString();
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string VecToStr(this Vector2d Vec) => Vec.X + @", " + Vec.Y;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string VecToStr(this Vector3d Vec) => Vec.X + @", " + Vec.Y+@", "+Vec.Z;
        /// <summary>
        /// The two point strings are joined with no separator, so the end X directly follows the
        /// start Y.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SLToStr(this SegmentLine2d L) => PtToStr(L.StartPoint)  + PtToStr(L.EndPoint);
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string LineToStr(this Line2d L) => PtToStr(L.Point) + VecToStr(L.Vector);
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DbLineToStr(this ISegment2D L) => PtToStr(L.Start) + PtToStr(L.End);
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Point2d MidPoint(this Point2d p1, Point2d p2) => new Point2d(p1.X + (p2.X - p1.X) * 0.5, p1.Y + (p2.Y - p1.Y) * 0.5);
        /// <summary>
        /// 角度转化为弧度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double ToRadians(this double degrees)
        {
            // Example: 180 degrees gives π·180/180 = π, about 3.14159.
            double _h = (Math.PI * degrees) / 180.0;
            return _h;
        }
        /// <summary>
        /// 弧度转换为角度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double ToDegrees(this double radians) => 180.0 * radians / Math.PI;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string PolToStr(this Polygon pol) 
        {
            string str = "";
            // Each vertex string is appended in enumeration order with no separator, and an empty
            // polygon yields an empty string.
            pol.ForEach(F => str += PtToStr(F));
            return str;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SegmentLine2d> PointsToSegmentLines(this IList<Point2d> pts, bool isClose,double yanshen =0)
        {
            // Fewer than two points cannot form a segment, so null, empty and single-point input
            // all give an empty list.
            if (pts == null || pts.Count < 2) return new List<SegmentLine2d>();
            Point2d pt_before = pts[0];
            List<SegmentLine2d> SL = new List<SegmentLine2d>();
            // Each segment runs from the previous point to the current one, so n points give n-1
            // segments before any closing segment.
            for (int i = 1; i < pts.Count; i++)
            {
                SegmentLine2d s = new SegmentLine2d(pt_before, pts[i]);
                if (yanshen != 0)
                    s = s.ExtendSegment(yanshen);
                SL.Add(s);
                pt_before = pts[i];
            }
            if (isClose)
            {
                // The closing segment runs from the first point to the last, the reverse of the
                // path direction, and is added at the end of the list.
                SegmentLine2d s = new SegmentLine2d(pts[0], pts[pts.Count - 1]);
                if (yanshen != 0)
                    s = s.ExtendSegment(yanshen);
                SL.Add(s);
            }
            return SL;
        }
        /// <summary>
        /// 判断点是否在线段上
        /// </summary>
        /// <param name="c">考虑误差</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsWithinSegmentBounds(this SegmentLine2d a, Point2d b, int c = 2)
        {
            // Tests only the segment's axis-aligned bounding box, widened by c on every side, so a
            // point need not lie on the segment's line to pass.
            double X_s;
            if (a.StartPoint.X < a.EndPoint.X)
                X_s = a.StartPoint.X;
            else
                X_s = a.EndPoint.X;
            
            if (b.X >= X_s - c)
            {
                double X_e;
                if (a.StartPoint.X > a.EndPoint.X)
                    X_e = a.StartPoint.X;
                else
                    X_e = a.EndPoint.X;
                if (b.X <= X_e + c)
                {
                    double Y_s;
                    if (a.StartPoint.Y < a.EndPoint.Y)
                        Y_s = a.StartPoint.Y;
                    else
                        Y_s = a.EndPoint.Y;
                    if (b.Y >= Y_s - c)
                    {                    
                        double Y_e;
                        if (a.StartPoint.Y > a.EndPoint.Y)
                            Y_e = a.StartPoint.Y;
                        else
                            Y_e = a.EndPoint.Y;
                        if (b.Y <= Y_e + c)
                            return true;
                    }
                }
            }
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Contain(this SegmentLine2d SL, Point2d pf, int WC = 2)
        {
            var p1 = SL.StartPoint;
            var p2 = SL.EndPoint;
            // r is the dot product of the segment vector and the vector from start to pf, so r/d
            // locates pf's projection along the segment: 0 at the start, 1 at the end.
            double r = (p2.X - p1.X) * (pf.X - p1.X) + (p2.Y - p1.Y) * (pf.Y - p1.Y);

            // A projection at or before the start is rejected, including the start point itself
            // and any zero-length segment (where r and d are both 0).
            if (r <= 0)
            {
                return false;
            }

            double d = (p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y);

            // A projection at or past the end, including the end point, is rejected, so only
            // strictly interior projections continue and d is never zero below.
            if (r >= d)
            {
                return false;
            }

            double rate = r / d;

            double px = p1.X + (p2.X - p1.X) * rate;
            double py = p1.Y + (p2.Y - p1.Y) * rate;

            // Example: segment (0,0)-(10,0) and pf (5,1) give r 50, d 100, rate 0.5, foot (5,0)
            // and distance 1, which is within the default 2.
            return Math.Sqrt((pf.X - px) * (pf.X - px) + (py - pf.Y) * (py - pf.Y)) <= WC;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetPointIsInLine(Point2d pf, Point2d p1, Point2d p2, double range = 2)
        {
            // Same projection test as Contain, but with three explicit points and a double
            // tolerance; the endpoints themselves still return false.
            double r = (p2.X - p1.X) * (pf.X - p1.X) + (p2.Y - p1.Y) * (pf.Y - p1.Y);

            if (r <= 0)
            {
                return false;
            }

            double d = (p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y);

            if (r >= d)
            {
                return false;
            }

            double rate = r / d;

            double px = p1.X + (p2.X - p1.X) * rate;
            double py = p1.Y + (p2.Y - p1.Y) * rate;

            return Math.Sqrt((pf.X - px) * (pf.X - px) + (py - pf.Y) * (py - pf.Y)) <= range;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SegmentLine2d ExtendSegment(this SegmentLine2d l, double Len) 
        {
            // The start moves back and the end moves forward by Len times the vector from
            // Vector().Normal(), so both ends shift by the same amount.
            var V = l.Vector().Normal();
            return new SegmentLine2d(l.StartPoint - V * Len, l.EndPoint + V * Len);
        }
    }
}
