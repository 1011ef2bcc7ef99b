/*
 * Models a tapered polygonal block as a drawable, saveable frame entity. It stores a 2D outline, a
 * level, a height and an edge offset. Two rings are built from these: the outline itself at mLevel
 * - mHeight, and the outline grown by mOffset at mLevel. Draw, Draw3D and GetAllPoints connect the
 * two rings vertex by vertex. Draw also applies the rotation point and angle that ApplyTransform
 * stores. Text input can change the height, and WriteFiele/ReadFiele save and load the fields in
 * one fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Drawing.Imaging;
using Snow;
using Grand;
using System.Windows.Forms;

namespace JiChu
{
    internal class PolygonFrame : BaseFrame
    {
        Point2d[] mOutline;
        double mLevel;
        ushort mHeight;
        double mOffset;

        public PolygonFrame()
        {
        }

        public PolygonFrame(IList<Point2d> pts, double a, int b, double thk, double kk = 0)
        {
            mOutline = pts.ToArray();
            mLevel = a;
            mHeight = (ushort)b;
            // Unless an explicit offset kk is given, the offset is the height divided by the
            // tangent of thk, which is converted from degrees to radians. For example, b = 1000
            // and thk = 45 give an offset of about 1000. When both thk and kk are 0, the offset is
            // 0.
            if (kk == 0 && thk != 0) mOffset = b / Math.Tan(thk * 0.0174532925199);
            else mOffset = kk;
        }

        public Bound2d GetBound()
        {
            return new Bound2d(mOutline);
        }
        public static explicit operator SolidPolygon(PolygonFrame a)
        {
            SolidPolygon ret = new SolidPolygon(a.mOutline, a.mLevel, a.mHeight, 0, a.mOffset);
            return ret;
        }
        public override void Draw(Geometry mGeometry)
        {
            // The matrix push and pop bracket the translate and rotate steps, so the placement
            // from ApplyTransform affects only this entity's drawing.
            mGeometry.PushMatrix();
            mGeometry.Translated(mPointRotate.To3d());
            mGeometry.Rotated(Vector3d.ZAxis, mAngRotate);
            Point3d[] top = GetBasePoints();
            Point3d[] bot = GetOffsetPoints();
            mGeometry.DrawPolyline(top, true);
            mGeometry.DrawPolyline(bot, true);
            // This works because OffsetOutline returns one vertex per outline vertex in the same
            // order, so index i in both rings is the same corner.
            for (int i = 0; i < mOutline.Length; i++) mGeometry.DrawLine(top[i], bot[i]);
            mGeometry.EditText(1);
            // The label goes at the centre of the outline's 2D bounding box and shows the height
            // value.
            Point2d p = new Point2d((GetBound().X1 + GetBound().X2) * 0.5,(GetBound().Y1 + GetBound().Y2) * 0.5);
            mGeometry.DrawString("标高" + mHeight, p.To3d(), 200, 0 , 0.7,5);
            mGeometry.PopMatrix();
        }
        public override bool DoubleClickEdit(DoubleClickEntity dc)
        {
            Base3DDraw draw = new Base3DDraw(this);
            JiChu.Base3DForm frm = new Base3DForm( new List<Entity> { draw });
            frm.ShowDialog();
            return base.DoubleClickEdit(dc);
        }
        public override void Draw3D(Geometry mGeometry)
        {
            Point3d[] bot = GetOffsetPoints();
            Point3d[] top = GetBasePoints();
            mGeometry.DrawPolyline(bot, true);
            mGeometry.DrawPolyline(top, true);
            for (int i = 0; i < mOutline.Length; i++) mGeometry.DrawLine(bot[i], top[i]);
        }
        public override bool ReceiveInput(string str, object value)
        {
            // The value must unbox to an int. Only code 1 is handled; any other code leaves the
            // entity unchanged but still reports true.
            int ccf = (int)value;
            if (ccf == 1)
            {
                // The first run of digits in the text becomes the new height. For example,
                // "H=1200mm" gives 1200. A run above 65535 makes ushort.Parse throw.
                Regex reg = new Regex("(\\d)+");
                if (reg.IsMatch(str))
                {
                    mHeight = ushort.Parse(reg.Match(str).Groups[0].ToString());
                }
            }
            return true;
        }
        /// <summary>
        /// The field order here must match ReadFiele exactly: base data, vertex count as UInt16,
        /// the points, then level, height and offset.
        /// </summary>
        public override void WriteFiele(SnowFile mFiele)
        {
            base.WriteFiele(mFiele);
            mFiele.WriteUInt16((ushort)mOutline.Length);
            for (int i = 0; i < mOutline.Length; i++)
            {
                mFiele.WritePoint2d(mOutline[i]);
            }
            mFiele.WriteDouble(mLevel);
            mFiele.WriteUInt16(mHeight);
            mFiele.WriteDouble(mOffset);
        }
        public override void ReadFiele(SnowFile mFiele)
        {
            base.ReadFiele(mFiele);
            int aasC = mFiele.ReadUInt16();
            mOutline = new Point2d[aasC];
            for (int i = 0; i < aasC; i++)
            {
                mOutline[i] = mFiele.ReadPoint2d();
            }
            mLevel = mFiele.ReadDouble();
            mHeight = mFiele.ReadUInt16();
            mOffset = mFiele.ReadDouble();
        }
        /// <summary>
        /// The matrix moves the outline points themselves. The point and angle are only stored, for
        /// Draw to apply at display time.
        /// </summary>
        public void ApplyTransform(Matrax3d matrax, Point2d pt, double ang)
        {
            for (int i = 0; i < mOutline.Length; i++)
            {
                mOutline[i] = (matrax * mOutline[i]);
            }
            mPointRotate = pt;
            mAngRotate = ang;
        }

        public Point3d[] GetBasePoints()
        {
            Point3d[] result = mOutline.Select(p => new Point3d(p.X, p.Y, mLevel - mHeight)).ToArray();
            return result;
        }
        public Point3d[] GetOffsetPoints()
        {
            Point2d[] pnts = OffsetOutline(mOffset);
            Point3d[] result = pnts.Select(p => new Point3d(p.X, p.Y, mLevel)).ToArray();
            return result;
        }


        /// <summary>
        /// Returns 2n points: the offset ring at mLevel first, then the outline ring at mLevel -
        /// mHeight, both in outline order.
        /// </summary>
        private Point3d[] GetAllPoints()
        {
            Point2d[] pnts = OffsetOutline(mOffset);
            Point3d[] x = mOutline.Select(p => new Point3d(p.X, p.Y, mLevel - mHeight)).ToArray();
            Point3d[] y = pnts.Select(p => new Point3d(p.X, p.Y, mLevel)).ToArray();
            Point3d[] ret = new Point3d[x.Length + y.Length];
            for (int i = 0; i < y.Length; i++) ret[i] = y[i];
            for (int i = 0; i < x.Length; i++) ret[i + y.Length] = x[i];
            return ret;
        }

        /// <param name="r">偏移距离</param>
        private Point2d[] OffsetOutline(double r)
        {
            // Each vertex is found by shifting its two adjacent edges sideways by r and
            // intersecting them. At a right-angled corner, r = 100 moves the vertex about 141.
            // A positive r grows the outline outward whichever way it winds: the edges move to
            // their right, which is outward for a counter-clockwise outline.
            if (new Polygon(mOutline).Area() < 0) r = -r;
            // Each result vertex j is the meeting point of the shifted edges on either side of
            // outline vertex j. Wrap-around indices make the first and last edges close the loop.
            Point2d[] pretakerge = new Point2d[mOutline.Length];
            for (int j = 0; j < mOutline.Length; j++)
            {
                //求出前置点、当前点、下一个点
                int prior = j == 0 ? mOutline.Length - 1 : j - 1;
                int next = j == mOutline.Length - 1 ? 0 : j + 1;

                //前置点与当前点形成的单位向量 左转
                Vector2d vec1 = (mOutline[prior] - mOutline[j]).Normal();
                vec1 = vec1.Rotate90();
                //当前点与后置点形成的单位向量 右转
                Vector2d vec2 = (mOutline[j] - mOutline[next]).Normal().Rotate90();
                //经过这个点的两个线段，左转r和右转r得到两个点
                Point2d linep11 = mOutline[prior] + r * vec1;
                Point2d linep12 = mOutline[j] + r * vec1;
                Line2d line1 = new Line2d(linep11, linep12);

                Point2d linep21 = mOutline[j] + r * vec2;
                Point2d linep22 = mOutline[next] + r * vec2;
                Line2d line2 = new Line2d(linep21, linep22);

                // The two shifted lines cross at the new corner. When the adjacent edges are
                // collinear, the lines are parallel and the result depends on
                // Line2d.IntersectPoint.
                Point2d pointss = line1.IntersectPoint(line2);
                pretakerge[j] = pointss;
            }
            return pretakerge;
        }
    }
}
