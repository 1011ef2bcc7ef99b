/*
 * Holds wall data as a polyline with an integer width. GetPoints joins the start point, the stored
 * points and the next segment's start, and the boundary and offset-line methods build on that
 * list. ReadFile must read fields in the same order WriteFile writes them: base data, one reserved
 * byte, then the width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snow;
using Grand;
using System.Xml.Serialization;
namespace PillarProject
{
    /// <summary>
    /// 墙
    /// </summary>
    class WallPointData : PointData
    {
        internal int mWidth;
        public WallPointData()
        {
            // The default wall is one straight run of length 1000 along the x axis.
            mPoints = new PolyPoint[] { new PolyPoint(0, 0), new PolyPoint(1000, 0) };
        }
        internal WallPointData(PolyPoint st, PolyPoint[] pts, int width)
            : base(st, pts)
        {
            mWidth = width;
        }
        internal override int PointType
        {
            get
            {
                return 2;
            }
        }
        internal override void WriteFile(SnowFile f)
        {
            base.WriteFile(f);
            f.WriteByte(0);//保留作为trapName 的开头
            f.WriteInt32(mWidth);
        }

        internal override void ReadFile(SnowFile f)
        {
            base.ReadFile(f);
            // The reserved byte is read and discarded so that the width is read from the right
            // position.
            f.ReadByte();
            mWidth = f.ReadInt32();
        }

        internal override List<PolyPoint> GetPoints()
        {
            List<PolyPoint> pts = new List<PolyPoint>();
            pts.Add(mStart);
            if (mPoints != null)
            {
                pts.AddRange(mPoints);
            }
            // Adding the next segment's start makes joined walls meet, while the last segment ends
            // at its own last point.
            if (Next != null)
            {
                pts.Add(Next.mStart);
            }
            return pts;
        }
        internal override List<PolyPoint> GetBoundryPoints()
        {
            List<PolyPoint> pts = GetPoints();

            OffsetPoints op = new OffsetPoints(pts);
            // Half the width is truncated, so a width of 5 gives 2 on each side.
            int w = (int)(mWidth * 0.5);
            var p1 = op.GetInSidePoints(w);

            var p2 = op.GetInSidePoints(-w);
            // Reversing the second side lets both offset sides join into one closed outline, going
            // out along one side and back along the other.
            p2.Reverse();
            p1.AddRange(p2);
            return p1;
        }

        internal List<List<Point2d>> GetVertLinePoints(int[] offs)
        {
            List<PolyPoint> pts = GetPoints();
            List<List<Point2d>> re = new List<List<Point2d>>();
            for (int i = 0; i < offs.Length; i++)
            {
                // One line is built for each offset, in the order the offsets are given.
                List<Point2d> line = GetSingleVertLinePoints(pts, offs[i]);
                re.Add(line);
            }

            return re;
        }
        List<Point2d> GetSingleVertLinePoints(List<PolyPoint> polyPoints, int offset)
        {
            return Utilty.GetOffsetPoints(polyPoints.Select(p => p.Point()).ToArray(), offset);
        }
    }
}
