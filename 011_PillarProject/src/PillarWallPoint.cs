/*
 * Models a chain of point segments that are linked both ways and written to and read from a
 * SnowFile. PointData holds a start PolyPoint and optional following points, and PointType marks
 * each subclass with a number. StickPointData adds a left and right distance and offsets its
 * segment into a boundary outline. Its segment runs from its own start, through its own points, to
 * the next node's start. StartPointData and EndPointData carry only a start point. Of these two,
 * only EndPointData overrides GetPoints and GetBoundryPoints, and it returns empty lists.
 */
using System;
using System.Collections.Generic;
using Snowe;
using Snow;
using Grand;

namespace PillarProject
{
    /// <summary>
    /// One node of the chain. mPoints may be null, and the writing and listing code treats null as
    /// no points.
    /// </summary>
    class PointData
    {
        internal PolyPoint mStart;
        internal PolyPoint[] mPoints;

        internal PointData Next;
        internal PointData Prev;

        public PointData()
        {
        }
        internal PointData(PolyPoint st, PolyPoint[] pts)
        {
            mStart = st;
            mPoints = pts;
        }
        /// <summary>
        /// Walks forward through Next from this node, adding each node's start and then its points.
        /// For example, A(start a, points [p, q]) followed by B(start b, null) gives [a, p, q, b];
        /// nodes before this one are not included.
        /// </summary>
        internal List<PolyPoint> GetPointsList()
        {
            PointData pd = this;
            List<PolyPoint> ps = new List<PolyPoint>();
            while (pd != null)
            {
                ps.Add(pd.mStart);
                if (pd.mPoints != null)
                {
                    ps.AddRange(pd.mPoints);
                }
                pd = pd.Next;
            }
            return ps;
        }
        /// <summary>
        /// Sets both links, so pd must not be null.
        /// </summary>
        internal void SetNext(PointData pd)
        {
            this.Next = pd;
            pd.Prev = this;
        }
        /// <summary>
        /// Links each element to the one after it and returns the first. The list must hold at
        /// least one item because datas[0] is read. The last node's Next is left as it was.
        /// </summary>
        static internal PointData CreateLoop(IList<PointData> datas)
        {
            for (int i = 0; i < datas.Count - 1; ++i)
            {
                datas[i].SetNext(datas[i + 1]);
            }
            return datas[0];
        }
        /// <summary>
        /// Record layout: a zero byte, the start point and its C, a point count, then a point and C
        /// for each point. A null mPoints is written as a count of 0.
        /// </summary>
        virtual internal void WriteFile(SnowFile f)
        {
            f.WriteByte((byte)0);
            f.WritePoint2d(mStart.Point());
            f.WriteDouble(mStart.C);
            int len = mPoints != null ? mPoints.Length : 0;
            f.WriteInt32(len);
            for (int i = 0; i < len; ++i)
            {
                f.WritePoint2d(mPoints[i].Point());
                f.WriteDouble(mPoints[i].C);
            }
        }
        /// <summary>
        /// Reads fields in the same order WriteFile writes them and discards the leading byte.
        /// mPoints always comes back as an array, so a null written earlier returns as an empty
        /// array.
        /// </summary>
        virtual internal void ReadFile(SnowFile f)
        {
            f.ReadByte();
            Point2d pt = f.ReadPoint2d();
            double c = f.ReadDouble();

            mStart = new PolyPoint(pt, c);

            int plen = f.ReadInt32();
            mPoints = new PolyPoint[plen];
            for (int i = 0; i < plen; ++i)
            {
                pt = f.ReadPoint2d();
                c = f.ReadDouble();
                mPoints[i] = new PolyPoint(pt, c);
            }
        }

        /// <summary>
        /// Subclass tag: 0 for the base, 1 for StickPointData, -1 for EndPointData and -2 for
        /// StartPointData.
        /// </summary>
        virtual internal int PointType { get { return 0; } }

        virtual internal List<PolyPoint> GetPoints()
        {
            throw new NotSupportedException();
        }
        virtual internal List<PolyPoint> GetBoundryPoints()
        {
            throw new NotSupportedException();
        }
    }
    /// <summary>
    /// Adds two distances, used as the offsets on either side of the segment.
    /// </summary>
    class StickPointData : PointData
    {
        internal Int32 mLeftDis;
        internal Int32 mRightDis;

        public StickPointData()
        {
        }
        internal StickPointData(PolyPoint st, PolyPoint[] pts, Int32 leftDis, Int32 rightDis)
            : base(st, pts)
        {
            mLeftDis = leftDis;
            mRightDis = rightDis;
        }

        internal override int PointType { get { return 1; } }

        /// <summary>
        /// Writes the base record first and then its own zero byte and the two distances. ReadFile
        /// must consume them in exactly this order.
        /// </summary>
        internal override void WriteFile(SnowFile f)
        {
            base.WriteFile(f);
            f.WriteByte((byte)0);
            f.WriteInt32(mLeftDis);
            f.WriteInt32(mRightDis);
        }
        internal override void ReadFile(SnowFile f)
        {
            base.ReadFile(f);
            f.ReadByte();
            mLeftDis = f.ReadInt32();
            mRightDis = f.ReadInt32();
        }

        /// <summary>
        /// The next node's start is added last, so the segment ends where the next one begins.
        /// </summary>
        internal override List<PolyPoint> GetPoints()
        {
            List<PolyPoint> pts = new List<PolyPoint>();
            pts.Add(mStart);
            if (mPoints != null)
            {
                pts.AddRange(mPoints);
            }
            if (Next != null)
            {
                pts.Add(Next.mStart);
            }
            return pts;
        }

        /// <summary>
        /// Returns null when the segment has fewer than two points, for example a node with no
        /// points and no Next. The two offset lines use distances of opposite sign. The second line
        /// is reversed before it is appended, so the result runs out along one side and back along
        /// the other.
        /// </summary>
        internal override List<PolyPoint> GetBoundryPoints()
        {
            List<PolyPoint> pts = GetPoints();
            if (pts.Count < 2)
            {
                return null;
            }

            OffsetPoints op = new OffsetPoints(pts);
            List<PolyPoint> ptsLeft = op.GetInSidePoints(mLeftDis);
            List<PolyPoint> ptsRight = op.GetInSidePoints((-mRightDis));
            ptsRight.Reverse();
            ptsLeft.AddRange(ptsRight);

            return ptsLeft;
        }
    }
    /// <summary>
    /// Does not override GetPoints, so calling it reaches the base version and throws.
    /// </summary>
    class StartPointData : PointData
    {
        public StartPointData()
        {
        }
        internal override int PointType { get { return -2; } }
        internal StartPointData(PolyPoint st)
            : base(st, null)
        {
        }
    }
    class EndPointData : PointData
    {
        public EndPointData()
        {
        }
        internal EndPointData(PolyPoint st)
            : base(st, null)
        {
        }
        internal override int PointType { get { return -1; } }
        internal override List<PolyPoint> GetPoints()
        {
            return new List<PolyPoint>();
        }

        internal override List<PolyPoint> GetBoundryPoints()
        {
            return new List<PolyPoint>();
        }
    }
}
