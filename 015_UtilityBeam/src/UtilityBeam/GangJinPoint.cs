/*
 * Integer 3D points with a Bulge value, used to store, compare and edit point paths. Each
 * constructor that takes doubles turns coordinates into ints with RoundToTenth, and so do the +
 * and - operators, so results always land back on the integer grid. Points and lists of paths go
 * through a Snow.SnowFile as count-prefixed records, and ReadList/ReadPathList must mirror
 * WriteList/WritePathList. The path helpers simplify, measure, project onto and trim point arrays
 * using the fixed 5-unit snap tolerance, and the == operator uses the shared static Tolerance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BeamSettings;
using Grand;
using Snow;

namespace UtilityBeam
{
    public struct GangJinPoint
    {
        public int X, Y, Z;

        /// <summary>
        /// Bulge is kept by the (Point2d, z, c) constructor and by serialization; the other
        /// constructors and the +, - and Transform results set it to 0.
        /// </summary>
        public double Bulge;

        internal int[] ToIntArray()
        {
            return new int[] { X, Y, Z };
        }

        public GangJinPoint(Grand.Point2d pt)
        {
            this.X = pt.X.RoundToTenth();
            this.Y = pt.Y.RoundToTenth();
            this.Z = 0;
            this.Bulge = 0;
        }

        public GangJinPoint(Grand.Point3d pt)
        {
            this.X = pt.X.RoundToTenth();
            this.Y = pt.Y.RoundToTenth();
            this.Z = pt.Z.RoundToTenth();
            this.Bulge = 0;
        }

        public GangJinPoint(Grand.Point2d pt, double z, double c)
        {
            this.X = pt.X.RoundToTenth();
            this.Y = pt.Y.RoundToTenth();
            this.Z = z.RoundToTenth();
            this.Bulge = c;
        }
        public GangJinPoint(int x, int y)
        {
            this.X = x;
            this.Y = y;
            this.Z = 0;
            this.Bulge = 0;
        }
        public GangJinPoint(double[] array)
        {
            this.X = array[0].RoundToTenth();
            this.Y = array[1].RoundToTenth();
            this.Z = array[2].RoundToTenth();
            this.Bulge = 0;
        }

        public GangJinPoint(double x, double y, double z)
        {
            this.X = x.RoundToTenth();
            this.Y = y.RoundToTenth();
            this.Z = z.RoundToTenth();
            this.Bulge = 0;
        }
        /// <summary>
        /// The vector length is passed through RoundToTenth, so the distance comes back as an int.
        /// </summary>
        public int Distance(GangJinPoint pt)
        {
            return (pt - this).Length().RoundToTenth();
        }

        /// <summary>
        /// Goes through Point3d and back, so the result is rounded again and its Bulge is 0.
        /// </summary>
        public GangJinPoint Transform(Grand.Matrax3d m)
        {
            Grand.Point3d Pt = this.To3d();
            Pt = m * Pt;
            return new GangJinPoint(Pt);
        }

        /// <summary>
        /// Field order X, Y, Z (Int32) then Bulge (double) must match LoadData exactly, or every
        /// later record in the stream is misread.
        /// </summary>
        private void SaveData(Snow.SnowFile f)
        {
            f.WriteInt32(this.X);
            f.WriteInt32(this.Y);
            f.WriteInt32(this.Z);
            f.WriteDouble(this.Bulge);
        }
        private static GangJinPoint LoadData(Snow.SnowFile f)
        {
            GangJinPoint R = new GangJinPoint();
            R.X = f.ReadInt32();
            R.Y = f.ReadInt32();
            R.Z = f.ReadInt32();
            R.Bulge = f.ReadDouble();
            return R;
        }
        /// <summary>
        /// A null list is written as count 0, so it reads back as an empty list, not null.
        /// </summary>
        internal static void WriteList(Snow.SnowFile f, IList<GangJinPoint> List)
        {
            Int32 Count = List == null ? 0 : List.Count;
            f.WriteInt32(Count);
            for (int k = 0; k < Count; k++)
            {
                List[k].SaveData(f);
            }
        }
        /// <summary>
        /// A zero or negative count yields an empty list.
        /// </summary>
        internal static IList<GangJinPoint> ReadList(Snow.SnowFile f)
        {
            List<GangJinPoint> R = new List<GangJinPoint>();
            var Count = f.ReadInt32();
            while (Count > 0)
            {
                R.Add(LoadData(f));
                Count--;
            }
            return R;
        }
        internal static void WritePathList(Snow.SnowFile f, IList<GangJinPoint[]> List)
        {
            Int32 Count = List == null ? 0 : List.Count;
            f.WriteInt32(Count);
            for (int k = 0; k < Count; k++)
            {
                WriteList(f, List[k]);
            }
        }
        internal static List<GangJinPoint[]> ReadPathList(Snow.SnowFile f)
        {

            List<GangJinPoint[]> R = new List<GangJinPoint[]>();
            var Count = f.ReadInt32();
            while (Count > 0)
            {
                R.Add(ReadList(f).ToArray());
                Count--;
            }
            return R;
        }
        /// <summary>
        /// Position must be reset to 0 after writing, or the read would start at the end of the
        /// data. Null rows come back as empty arrays.
        /// </summary>
        internal static GangJinPoint[][] CloneViaStream(GangJinPoint[][] mData)
        {
            Snow.SnowFile file = new Snow.SnowFile();
            WritePathList(file, mData);
            file.Position = 0L;
            var Data = ReadPathList(file).ToArray();
            file.Close();
            return Data;
        }

        /// <summary>
        /// Lists that are null or shorter than 3 are returned as a copy (or empty) with no
        /// filtering. When OrderData is set, points are sorted by distance from the first point.
        /// OrderBy is stable and that point's distance is 0, so it stays first.
        /// </summary>
        static internal List<GangJinPoint> SimplifyPoints(IList<GangJinPoint> mData, bool OrderData = true)
        {
            if (mData == null || mData.Count < 3) return mData == null ? new List<GangJinPoint>() : mData.ToList();
            GangJinPoint Origin = mData[0];
            if (OrderData)
                mData = mData.OrderBy(F => (F - Origin).Length()).ToList();
            else
                mData = mData.ToList();
            var OldIndex = 1; //第一个点保存
            // Drops each point that lies within 5 units on every axis (operator &) of the point
            // kept before it. The index steps back after a removal so the new neighbour is checked
            // too.
            for (; OldIndex < mData.Count; OldIndex++)
            {
                var p1 = mData[OldIndex - 1];
                var p2 = mData[OldIndex];
                if (p1 & p2)
                {
                    mData.RemoveAt(OldIndex--);
                    continue;
                }
            }
            {
                int I = 1;
                // Removes middle points that add nothing to a straight run. The point and both
                // neighbours must share Z, and a point with Bulge in (0, MaxValue) is kept.
                while (I < mData.Count - 1)
                {
                    GangJinPoint P0T1 = mData[I - 1];
                    GangJinPoint PT1 = mData[I];
                    GangJinPoint PT1T2 = mData[I + 1];
                    if (P0T1.Z != PT1.Z)
                    { I++; continue; }
                    if (PT1T2.Z != PT1.Z)
                    { I++; continue; }
                    if (PT1.Bulge > 0 && PT1.Bulge < double.MaxValue)
                    { I++; continue; }
                    Grand.Vector2d v1, v2;
                    {
                        Grand.Vector3d V = PT1 - P0T1;
                        V = V.Normal();
                        v1 = V.To2d();
                        V = PT1T2 - PT1;
                        V = V.Normal();
                        v2 = V.To2d();
                    }
                    // |dot| > 0.99 treats both same and reversed directions as collinear. The
                    // rotated v1 then measures how far the next point sits from the incoming line.
                    // Example: (0,0),(10,0),(20,1) gives v1=(1,0), dot about 0.995, offset |1| <
                    // 3, so (10,0) is removed.
                    if (Math.Abs(v1 * v2) > 0.99) //共线数据
                    {
                        v1 = v1.Rotate90();
                        Grand.Vector3d V;
                        if (Math.Abs(v1 * (V = PT1T2 - PT1).To2d()) < 3)
                        {
                            mData.RemoveAt(I--);
                        }
                    }
                    I++;
                }
            }
            return mData.ToList();
        }
        public Grand.Point2d To2dXZ()
        {
            return new Grand.Point2d(this.X, this.Z);
        }
        public Grand.Point2d To2dYZ()
        {
            return new Grand.Point2d(this.Y, this.Z);
        }
        public Grand.Point2d To2d()
        {
            return new Grand.Point2d(this.X, this.Y);
        }
        public GangJinPoint2D ToGangJin2D()
        {
            return new GangJinPoint2D(X, Y);
        }
        public GangJinPoint2D ToGangJinXZ2D()
        {
            return new GangJinPoint2D(X, Z);
        }
        public Grand.Point3d To3d()
        {
            return new Grand.Point3d(this.X, this.Y, this.Z);
        }
        /// <summary>
        /// Shared, mutable and static: changing it alters == and Equals for every point. At 1,
        /// integer coordinates must match exactly on each axis.
        /// </summary>
        public static double Tolerance = 1;
        /// <summary>
        /// Indices needs at least 2 slots. Indices[0] receives the segment index and Indices[1] the
        /// rounded distance from Point to its projection. Segments are chosen by X alone, assuming
        /// LinePts rises in X. If Point.X is past the last point, the default point is returned and
        /// Indices is left untouched.
        /// </summary>
        internal static GangJinPoint ProjectOntoPolyline(GangJinPoint[] LinePts, GangJinPoint Point, int[] Indices)
        {
            GangJinPoint lateyPt = new GangJinPoint();
            // Projects onto the infinite line through sp and ep, so the result can fall outside
            // the segment. A point left of the start is extended from the first segment.
            Action<GangJinPoint, GangJinPoint> ProjectOntoSegment = (sp, ep) =>
            {
                Grand.Vector3d v1 = (ep - sp).Normal();
                Grand.Vector3d v2 = Point - sp;
                double dotV = v1 * v2;
                Grand.Vector3d vResult = v1 * dotV;
                var PT = sp + vResult;
                Indices[1] = (PT - Point).Length().RoundToTenth();
                lateyPt = PT;
            };
            if (Point.X <= LinePts[0].X)
            {
                ProjectOntoSegment(LinePts[0], LinePts[1]);
                Indices[0] = 0;
                return lateyPt;
            }
            for (int k = 0; k < LinePts.Length - 1; k++)
            {
                GangJinPoint p1 = LinePts[k];
                GangJinPoint p2 = LinePts[k + 1];
                if (Point.X > p1.X && Point.X <= p2.X)
                {
                    ProjectOntoSegment(p1, p2);
                    Indices[0] = k;
                    break;
                }
            }
            return lateyPt;
        }

        public static GangJinPoint operator +(GangJinPoint p, Vector3d v)
        {
            return (new GangJinPoint(p.X + v.X, p.Y + v.Y, p.Z + v.Z));
        }

        public static Vector3d operator -(GangJinPoint p1, GangJinPoint p2)
        {
            return new Grand.Vector3d(p1.X - p2.X, p1.Y - p2.Y, p1.Z - p2.Z);
        }

        public static GangJinPoint operator -(GangJinPoint p, Vector3d v)
        {
            return new GangJinPoint(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        }

        public static GangJinPoint Point3D(Grand.Point2d pt, Int32 Z)
        {
            return new GangJinPoint(pt) { Z = Z };
        }

        /// <summary>
        /// Shortens the path by Len from the start. Whole leading segments are dropped while Len
        /// covers them or is within 5 of them. The remainder then moves the head along the last
        /// segment seen. Example: (0,0),(10,0),(30,0) with Len 15 drops (0,0), leaving 5, so the
        /// head becomes (15,0).
        /// </summary>
        internal static GangJinPoint[] TrimHead(GangJinPoint[] Datas, double Len)
        {
            if (Datas.Length < 2 || Math.Abs(Len) < 5) return Datas;
            GangJinPoint P1 = Datas[0], P2 = Datas[1];
            while (Len > 0 && Datas.Length > 1)
            {
                P1 = Datas[0]; P2 = Datas[1];
                var L = (P1 - P2).Length();
                // A snap within 5 can leave Len slightly negative; the move below then pulls the
                // new head back toward the removed point.
                if ((Len - L) >= 0 || Math.Abs(Len - L) < 5)
                {
                    Grand.Overt.ArrayRemoveAt(ref Datas, 0);
                    Len -= L;
                }
                else
                    break;
            }
            {
                var V = (P2 - P1).Normal() * Len;
                Datas[0] += V;
            }
            return Datas;
        }
        /// <summary>
        /// Mirror of TrimHead for the end of the path, moving the last point toward its
        /// predecessor.
        /// </summary>
        internal static GangJinPoint[] TrimTail(GangJinPoint[] Datas, double Len)
        {
            if (Datas.Length < 2 || Math.Abs(Len) < 5) return Datas;
            Int32 ECount = Datas.Length;
            while (Len > 0 && Datas.Length > 1)
            {
                ECount = Datas.Length;
                {
                    GangJinPoint P1 = Datas[ECount - 1];
                    GangJinPoint P2 = Datas[ECount - 2];
                    var L = (P1 - P2).Length();
                    if ((Len - L) >= 0 || Math.Abs(Len - L) < 5)
                    {
                        Grand.Overt.ArrayRemoveAt(ref Datas, ECount - 1);
                        Len -= L;
                    }
                    else
                        break;
                }
            }
            // This return also covers a final loop pass that removed a point, because Len is then
            // within 5 of zero or a single point is left. That keeps ECount indexing the current
            // last point.
            if (Datas.Length < 2 || Math.Abs(Len) <= 5) return Datas;
            {
                GangJinPoint P1 = Datas[ECount - 1], P2 = Datas[ECount - 2];
                var V = (P2 - P1).Normal() * Len;
                Datas[ECount - 1] += V;
            }
            return Datas;
        }

        /// <summary>
        /// Like TrimHead, but segment length is only the X difference and the head moves along +X.
        /// Z and Bulge of the moved point are kept.
        /// </summary>
        internal static void TrimHeadInPlace(ref GangJinPoint[] Datas, int Len)
        {
            while (Len > 0 && Datas.Length > 1)
            {
                GangJinPoint P1 = Datas[0], P2 = Datas[1];
                var L = P2.X - P1.X;
                if ((Len - L) >= 0 || Math.Abs(Len - L) < 5)
                {
                    Grand.Overt.ArrayRemoveAt(ref Datas, 0);
                    Len -= L;
                }
                else
                    break;
            }
            if (Datas.Length < 2 || Math.Abs(Len) < 5) return;
            {
                GangJinPoint P1 = Datas[0];
                Point2d P = P1.To2d() + Grand.Vector2d.XAxis * Len;
                P1.X = P.X.RoundToTenth();
                P1.Y = P.Y.RoundToTenth();
                Datas[0] = P1;
            }
        }
        /// <summary>
        /// Tail counterpart of TrimHeadInPlace: it measures by X difference and moves the last
        /// point along -X.
        /// </summary>
        internal static void TrimTailInPlace(ref GangJinPoint[] Datas, int Len)
        {
            Int32 ECount = Datas.Length;
            while (Len > 0 && Datas.Length > 1)
            {
                ECount = Datas.Length;
                {
                    GangJinPoint P1 = Datas[ECount - 1];
                    GangJinPoint P2 = Datas[ECount - 2];
                    var L = P1.X - P2.X;
                    if ((Len - L) >= 0 || Math.Abs(Len - L) < 5)
                    {
                        Grand.Overt.ArrayRemoveAt(ref Datas, ECount - 1);
                        Len -= L;
                    }
                    else
                        break;
                }
            }
            if (Datas.Length < 2 || Math.Abs(Len) <= 5) return;
            {
                GangJinPoint P1 = Datas[ECount - 1];
                Grand.Point2d P = P1.To2d() + new Grand.Vector2d(-1, 0) * (Len);
                P1.X = P.X.RoundToTenth();
                P1.Y = P.Y.RoundToTenth();
                Datas[ECount - 1] = P1;
            }
        }
        /// <summary>
        /// Sum of segment lengths; an empty or single-point list gives 0. PolylineLength computes
        /// the same sum.
        /// </summary>
        internal static double PathLength(IList<GangJinPoint> Datas)
        {
            Double T = 0;
            for (int k = 1; k < Datas.Count; k++)
            {
                T += (Datas[k] - Datas[k - 1]).Length();
            }
            return T;
        }

        public static bool operator ==(GangJinPoint p, GangJinPoint v)
        {
            return Math.Abs(p.X - v.X) < Tolerance && Math.Abs(p.Y - v.Y) < Tolerance && Math.Abs(p.Z - v.Z) < Tolerance;
        }
        /// <summary>
        /// Snap test with a fixed 5-unit box per axis, independent of Tolerance; SimplifyPoints
        /// uses it to merge near duplicates.
        /// </summary>
        public static bool operator &(GangJinPoint p, GangJinPoint v)
        {
            if (Math.Abs(p.X - v.X) < 5 && Math.Abs(p.Y - v.Y) < 5 && Math.Abs(p.Z - v.Z) < 5)
                return true;
            return false;
        }

        public static bool operator !=(GangJinPoint p, GangJinPoint v)
        {
            return !(p == v);
        }
        internal bool IsNear(GangJinPoint E, int Len)
        {
            return Math.Abs(E.X - this.X) < Len && Math.Abs(E.Y - this.Y) < Len && Math.Abs(E.Z - this.Z) < Len;
        }


        internal static double PolylineLength(IList<GangJinPoint> Datas)
        {
            Double T = 0;
            for (int k = 0; k < Datas.Count - 1; k++)
            {
                T += (Datas[k] - Datas[k + 1]).Length();
            }
            return T;
        }

        /// <summary>
        /// Moves CXPoint by MoveLen along the direction from BasePoint to CXPoint; a negative
        /// MoveLen moves toward BasePoint. Components are first scaled by the largest absolute one,
        /// and each step is truncated to int. Example: CX (3,4,0), base origin, MoveLen 10: Q=4,
        /// G=1.25, giving (9,12,0). Coincident points return CXPoint unchanged.
        /// </summary>
        public static GangJinPoint MovePoint(GangJinPoint CXPoint, GangJinPoint BasePoint, Int32 MoveLen)
        {
            GangJinPoint CanYuDian = new GangJinPoint(CXPoint.X - BasePoint.X, CXPoint.Y - BasePoint.Y, CXPoint.Z - BasePoint.Z);
            Double Q = 0;
            if (Math.Abs(CanYuDian.X) > Q)
            {
                Q = Math.Abs(CanYuDian.X);
            }
            if (Math.Abs(CanYuDian.Y) > Q)
            {
                Q = Math.Abs(CanYuDian.Y);
            }
            if (Math.Abs(CanYuDian.Z) > Q)
            {
                Q = Math.Abs(CanYuDian.Z);
            }
            if (Q == 0)
                return CXPoint;
            Double X1 = CanYuDian.X / Q;
            Double Y1 = CanYuDian.Y / Q;
            Double Z1 = CanYuDian.Z / Q;
            Double G = Math.Sqrt(X1 * X1 + Y1 * Y1 + Z1 * Z1);
            if (G == 0)
                return CXPoint;
            var GG = 1.0 / G;

            CXPoint.X += (Int32)(X1 * GG * MoveLen);
            CXPoint.Y += (Int32)(Y1 * GG * MoveLen);
            CXPoint.Z += (Int32)(Z1 * GG * MoveLen);
            return CXPoint;
        }
        public override string ToString()
        {
            return $"({X},{Y},{Z} {Bulge})";
        }
        /// <summary>
        /// Uses the tolerance-based == operator, so it follows the current Tolerance.
        /// </summary>
        public override bool Equals(object o)
        {
            return o is GangJinPoint && this == (GangJinPoint)o;
        }

        /// <summary>
        /// Every point hashes to 0, so hashed collections put all points in one bucket and rely on
        /// Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
