/*
 * Keeps a rectangle as two stored corners, draws it, saves and loads it, and lets the user reshape
 * it by corner grips or a matrix transform. The four corners are always rebuilt from minPt and
 * maxPt in one order: minPt, (maxPt.X, minPt.Y), maxPt, (minPt.X, maxPt.Y). Drawing, grips,
 * dragging and transforms all share this order. Each edit passes the new points through Bound2d
 * and stores its Start and End as the new corners.
 */
using System.Collections.Generic;
using Snow;
using Grand;
using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// 根据底座的长与宽绘制角钢矩形.
    /// </summary>
    class StickRectangle : Entity
    {
        /// <summary>
        /// With maxPt this is the only stored geometry; the other two corners are derived from them
        /// each time they are needed.
        /// </summary>
        Point2d minPt;
        /// <summary>
        /// 第一个顶点.
        /// </summary>
        internal Point2d MinPoint
        {
            get { return minPt; }
            
        }
        Point2d maxPt;
        /// <summary>
        /// 第三个顶点.
        /// </summary>
        internal Point2d MaxPoint
        {
            get { return maxPt; }
            
        }
        /// <summary>
        /// 矩形的中心点.
        /// </summary>
        internal Point2d CenterPoint
        {
            // Recomputed on every call as the midpoint of the stored corners, e.g. (0,0) and (4,2)
            // give (2,1).
            get
            { return new Point2d((minPt.X + maxPt.X) * 0.5, (minPt.Y + maxPt.Y) * 0.5); }
        }
        /// <summary>
        /// 构造.
        /// </summary>
        public StickRectangle()
        {
        }
        /// <summary>
        /// 构造.
        /// </summary>
        internal StickRectangle(Point2d pt1, Point2d pt2)
        {
            // The two points go through Bound2d, and its Start and End become the stored corners,
            // the same way the grip and transform edits store theirs.
            Bound2d boundary = new Bound2d(pt1, pt2);
            minPt = boundary.Start;
            maxPt = boundary.End;
           
        }
        /// <summary>
        /// 绘制.
        /// </summary>
        public override void Draw(Geometry g)
        {
            // The closed flag joins the last corner back to minPt, so only four points are passed.
            g.DrawPolyline(new Point2d[] {minPt, new Point2d(maxPt.X, minPt.Y), maxPt, new Point2d(minPt.X, maxPt.Y)},true);
            
          
          
           
        }
        /// <summary>
        /// 写入文件.
        /// </summary>
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // A zero byte follows the base data, and ReadFiele skips one byte at the same spot.
            // Both methods must keep the order of base data, byte, minPt, maxPt.
            f.WriteByte((byte)0);
            f.WritePoint2d(minPt);
            f.WritePoint2d(maxPt);
            
        }
        /// <summary>
        /// 从文件读取.
        /// </summary>
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            f.ReadByte();
            minPt = f.ReadPoint2d();
            maxPt = f.ReadPoint2d();
           
        }
        /// <summary>
        /// 得到夹点集合.
        /// </summary>
        public override void GetGripPoints(List<Grip> grips)
        {
            // Each grip's data holds its corner index, 0 to 3, which MoveGripPoints casts back to
            // int to pick the dragged corner.
            grips.Add(new Grip(minPt, 0));
            grips.Add(new Grip(new Point2d(maxPt.X, minPt.Y), 1));
            grips.Add(new Grip(maxPt, 2));
            grips.Add(new Grip(new Point2d(minPt.X, maxPt.Y), 3));
            
         
        }
        /// <summary>
        /// 移动夹点,得到新矩形.
        /// </summary>
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            int index = (int)g.Data;
            Point2d[] pts = new Point2d[] { minPt, new Point2d(maxPt.X, minPt.Y), maxPt, new Point2d(minPt.X, maxPt.Y) };
            Point2d[] newPts = null;
            // The dragged corner moves and the diagonally opposite one, index plus two modulo
            // four, stays fixed; e.g. dragging grip 1 keeps pts[3], the corner at (minPt.X,
            // maxPt.Y).
            if (index == 0) newPts = new Point2d[]{pts[0]+offset, pts[2]};
            else if (index == 1) newPts = new Point2d[]{pts[1] + offset, pts[3]};
            else if (index == 2) newPts = new Point2d[]{pts[2] + offset, pts[0]};
            else if (index == 3) newPts = new Point2d[] { pts[3] + offset, pts[1] } ;
            // An index outside 0 to 3 leaves newPts null, so the rectangle stays unchanged.
            if (newPts != null)
            {
                Bound2d boundary = new Bound2d(newPts);
                minPt = boundary.Start;
                maxPt = boundary.End;
                
            }

        }
        /// <summary>
        /// 坐标变换
        /// </summary>
        public override void Transform(Matrax3d m)
        {
            // All four corners are transformed and normalized into min and max. The rectangle stays
            // axis-aligned, so after a rotation it becomes the box that encloses the four corners.
            Point2d[] pts = new Point2d[] { m * minPt, m * new Point2d(maxPt.X, minPt.Y), m * maxPt, m * new Point2d(minPt.X, maxPt.Y) };
            Bound2d boundary = new Bound2d(pts);
            minPt = boundary.Start;
            maxPt = boundary.End;
            
        }
    }
}
