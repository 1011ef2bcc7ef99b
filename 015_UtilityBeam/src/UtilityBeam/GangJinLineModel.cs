/*
 * Models a bar segment between two 3D points, with a stored unit direction (mNormal) from which
 * its 2D direction and perpendicular are derived. The constructor, SetNorml and Read keep mNormal
 * pointing from StartPoint to EndPoint, and Extend relies on this to lengthen the segment
 * symmetrically. The other methods compare this segment with points or other segments using fixed
 * tolerances of 2, 5 and 100. Write stores only the two points, and Read recomputes the direction
 * from them.
 */
using BeamSettings;
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UtilityBeam
{
    public class GangJinLineModel : IFileObject
    {
        public Point3d StartPoint;
        public Point3d EndPoint;
        /// <summary>
        /// Unit vector from StartPoint to EndPoint; the parameterless constructor leaves it unset
        /// until it is assigned directly, as Copy does.
        /// </summary>
        public Vector3d mNormal;

        /// <summary>
        /// 起点和终点中点,是用于管筋外套的定位点
        /// </summary>
        public Point2d MinPt
        {
            get
            {
                return StartPoint.To2d().Mid(EndPoint.To2d());
            }
        }

        /// <summary>
        /// 起点和终点的长度
        /// </summary>
        public int Length
        {
            get
            {
                return GeometryHelpers.RoundToTenth((StartPoint - EndPoint).Length());
            }
        }

        /// <summary>
        /// 起点和终点生成的法向量
        /// </summary>
        public Vector2d vNormal
        {
            get
            {
                return mNormal.To2d().Normal();
            }
        }

        /// <summary>
        /// 起点和终点生成的法向量旋转90度
        /// </summary>
        public Vector2d vRoate90
        {
            get
            {
                return vNormal.Rotate90();
            }
        }

        /// <summary>
        /// 生成Bound3d
        /// </summary>
        internal Bound3d GetBounds()
        {
            return new Bound3d(StartPoint, EndPoint);
        }

        /// <summary>
        /// 判断另一线终点到本线起点的向量在垂直方向上的距离是否不超过100
        /// </summary>
        public bool PtSame(GangJinLineModel line)
        {
            // Dot product with the perpendicular gives the offset of the other line's end across
            // this line's direction; any gap along the line is ignored. An 80 offset passes and a
            // 120 offset fails.
            double len = Math.Abs(vRoate90 * (line.EndPoint.To2d() - StartPoint.To2d()));
            return len <= 100;
        }

        public GangJinLineModel()
        {
        }

        internal GangJinLineModel(Point3d s, Point3d e)
        {
            StartPoint = s;
            EndPoint = e;
            SetNorml();
        }

        /// <summary>
        /// 设置法向量
        /// </summary>
        private void SetNorml()
        {
            mNormal = EndPoint - StartPoint;
            mNormal = mNormal.Normal();
        }

        /// <summary>
        /// 对调起点终点
        /// </summary>
        internal void Reverse()
        {
            var v = StartPoint;
            StartPoint = EndPoint;
            EndPoint = v;
            mNormal = mNormal.R();
        }

        /// <summary>
        /// 设置起终点到管筋外缘
        /// </summary>
        /// <param name="目标长度">目标长度</param>
        internal void Extend(int 目标长度)
        {
            // Half the shortfall moves each end outward along mNormal, so the midpoint stays put:
            // with Length 1000 and a target of 1200, each end moves 100. A target below Length
            // shrinks the segment instead.
            int len = 目标长度 - Length;
            var num = len * 0.5;
            EndPoint += mNormal * num;
            StartPoint -= mNormal * num;
        }

        /// <summary>
        /// 获取中心线
        /// </summary>
        internal List<Point3d> GetOffsetPoints(TelosModel tA, TelosModel tB)
        {
            var pts = new List<Point3d>();
            // A leading or trailing point is added only when that end's model exists and has
            // positive WgLen, so the result holds 2 to 4 points in path order.
            if (tA != null && tA.WgLen > 0) pts.Add(StartPoint + tA.MoveVec);
            pts.Add(StartPoint);
            pts.Add(EndPoint);
            if (tB != null && tB.WgLen > 0) pts.Add(EndPoint + tB.MoveVec);
            return pts;
        }

        /// <summary>
        /// 返回两点与起始点的关系
        /// </summary>
        internal int ClassifyRelation(Point2d pt_A, Point2d pt_B)
        {
            Point2d pt_S = StartPoint.To2d();
            Point2d pt_E = EndPoint.To2d();
            // Returns 0 when both ends match the pair in either order, within 2 units. Otherwise
            // it returns 1 if only the start matches, -1 if only the end matches, and -2 if
            // neither does.
            if (GeometryHelpers.IsNear2d(pt_S, pt_A, 2) && GeometryHelpers.IsNear2d(pt_E, pt_B, 2)) return 0;
            else if (GeometryHelpers.IsNear2d(pt_E, pt_A, 2) && GeometryHelpers.IsNear2d(pt_S, pt_B, 2)) return 0;
            else if (GeometryHelpers.IsNear2d(pt_S, pt_A, 2) || GeometryHelpers.IsNear2d(pt_S, pt_B, 2)) return 1;
            else if (GeometryHelpers.IsNear2d(pt_E, pt_A, 2) || GeometryHelpers.IsNear2d(pt_E, pt_B, 2)) return -1;
            else return -2;
        }

        /// <summary>
        /// 复制起点终点
        /// </summary>
        internal GangJinLineModel Copy()
        {
            return new GangJinLineModel()
            {
                EndPoint = EndPoint,
                StartPoint = StartPoint,
                mNormal = mNormal
            };
        }

        /// <summary>
        /// 判断两个管筋是否能打锁长,并给出最近的系数
        /// </summary>
        public bool IsOverlapping(GangJinLineModel line, int JianJu, Vector3d moveVec, ref double len)
        {
            // Segments whose lengths differ by less than 5 are rejected here, before any spacing
            // is measured.
            if (Math.Abs(Length - line.Length) < 5) return false;
            // Projects the start-to-start offset onto moveVec. This value is written to len even
            // when the spacing test that follows fails.
            len = moveVec * (line.StartPoint - StartPoint);
            if (Math.Abs(Math.Abs(len) - JianJu) > 5) return false;
            var nor = vNormal;
            var sp = StartPoint.To2d();
            // Positions of the other line's ends, measured along this line from its start, and
            // treating the other start as the lower end.
            var dis_1 = (line.StartPoint.To2d() - sp) * nor;
            var dis_2 = (line.EndPoint.To2d() - sp) * nor;
            var dis_max = Math.Min(Length, dis_2);
            var dis_min = Math.Max(0, dis_1);
            // Clips that range to [0, Length]. With Length 1000, dis_1 300 and dis_2 1500, the
            // result is [300, 1000], which is non-empty, so the method returns true.
            return dis_max >= dis_min;
        }

        internal void TransformBy(Matrax3d matrix)
        {
            StartPoint = StartPoint.Transform(matrix);
            EndPoint = EndPoint.Transform(matrix);
            mNormal = mNormal.Transform(matrix);
        }

        public void Read(IReadObject f)
        {
            // Skips the leading byte that Write emits, so fields must be read in the same order
            // they are written.
            f.ReadByte();
            // f must be a SnowFile, because the point reads are called on the cast result.
            var file = f as Snow.SnowFile;
            StartPoint = file.ReadPoint3d();
            EndPoint = file.ReadPoint3d();
            // The direction is not stored, so it is rebuilt from the points just read.
            SetNorml();
        }

        public void Write(IWriteObject f)
        {
            f.WriteByte((byte)0);
            SnowFile file = f as Snow.SnowFile;
            file.WritePoint3d(StartPoint);
            file.WritePoint3d(EndPoint);
        }
    }
}
