/*
 * Models a support whose bottom outline is a polygon and whose top outline is that polygon offset
 * sideways, and lets it be drawn, turned into faces, edited and saved. The footprint mPts is
 * offset once in the constructor and kept. GetTops offsets it again by mOff at elevation mZxis,
 * while GetBots keeps it at mZxis minus mHeight, and both feed drawing, the face indexer and
 * bounds. Map placement is a translation to mPointRotate plus a rotation by mAngRotate, built by
 * Mat for faces and bounds and pushed onto the graphics stack in Draw. WriteFiele and ReadFiele
 * must keep the same field order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Grand;
using Snow;

namespace PillarProject
{
    /// <summary>
    /// 多边形支撑
    /// </summary>
    class PolygonStum : DiXingBase
    {
        /// <summary>
        /// 底部坐标
        /// </summary>
        internal Point2d[] mPts;

        /// <summary>
        /// 基面高程
        /// </summary>
        private double mZxis;
        /// <summary>
        /// 高度
        /// </summary>
        private ushort mHeight;
        /// <summary>
        /// 上部偏移
        /// </summary>
        private double mOff;

        /// <summary>
        /// 在地图上的绘制坐标
        /// </summary>
        internal Point2d mPointRotate;
        /// <summary>
        /// 地图上绘制角度
        /// </summary>
        internal double mAngRotate;
        /// <summary>
        /// 表示在线路前后
        /// </summary> 
        internal int mBanHou;

        public PolygonStum() { }

        public PolygonStum(IList<Point2d> pts, double zxis, int height, double ang, double off, int banhou, int pianyi)
        {
            // The copy lets GetOffPoints read the given outline through mPts; its result then
            // replaces mPts, so the stored footprint is already shifted by pianyi.
            mPts = pts.ToArray();
            //绘制偏移
            mPts = GetOffPoints(pianyi);

            mZxis = zxis;
            mHeight = (ushort)height;
            // The angle is used only when no offset is given: the offset becomes the horizontal
            // run of a slope at that angle in degrees, e.g. height 10 at 45° gives 10 / tan 45° =
            // 10. With both zero, mOff is 0 and the top matches the bottom.
            if (off == 0 && ang != 0)
            {
                mOff = height / Math.Tan(ang * Math.PI / 180);
            }
            else
            {
                mOff = off;
            }

            mBanHou = banhou;
        }

        public Bound2d Bound
        {
            get
            {
                // Bounds of the stored footprint in local coordinates, without mOff or the map
                // placement; Draw centres its label on it.
                return new Bound2d(mPts);
            }
        }
        

        internal override Bound2d GetBound()
        {
            // Measures only the top outline, after mapping it through Mat into map coordinates.
            var tt = GetTops();
            var pts = tt.Select(p=>p.To2d()).ToArray();

            var mat = Mat();
            pts = pts.Select(p => mat * p).ToArray();
            return new Bound2d(pts);

        }

        /// <summary>
        /// 得到矩阵
        /// </summary>
        /// <returns></returns>
        internal Matrax3d Mat()
        {
            Vector3d vect =new Vector3d( mPointRotate.X,mPointRotate.Y,0);
            var mat0 = Matrax3d.CreateTranslated(vect);
            var mat1 = Matrax3d.CreateRotateZ(mAngRotate);
            // Translation times rotation, the same order Draw pushes with Translated then Rotated,
            // so faces and bounds land where the drawn outline does.
            mat0 *= mat1;
            return mat0;
        }

        internal override ViewFace this[int index]
        {
            get
            {
                var mat = Mat();

                var tops = GetTops();
                var bots = GetBots();

                // Index equal to the vertex count is the bottom face. Other indexes are side faces
                // from vertex index to the next one.
                if (index == tops.Length)
                {
                    return new ViewFace(bots, mat);
                }

                // The last side wraps to vertex 0: with four vertices, index 3 gives the quad
                // bots[3], bots[0], tops[0], tops[3]. No index yields the top outline.
                int nextV = ((index == tops.Length - 1) ? 0 : index + 1);
                return new ViewFace(new List<Point3d>() { bots[index], bots[nextV], tops[nextV], tops[index] }, mat);

            }
        }
        
        
        public static explicit operator SolidPolygon(PolygonStum po)
        {
            // Carries footprint, elevation, height and offset, with 0 in the fourth slot; the map
            // placement and mBanHou are not passed.
            return new SolidPolygon(po.mPts, po.mZxis, po.mHeight, 0, po.mOff);
        }

        public override void Draw(Snow.Geometry g)
        {
            // Everything drawn until PopMatrix is in local coordinates, placed by the pushed
            // translation and rotation.
            g.PushMatrix();
            g.Translated(mPointRotate.To3d());
            g.Rotated(Vector3d.ZAxis, mAngRotate);
            g.SetColor(Color.FromArgb(65, 65, 65));

            // tops holds the lower outline and bots the upper; both are drawn closed and joined
            // vertex by vertex by the loop below.
            var tops = GetBots();
            var bots = GetTops();

            g.DrawPolyline(tops, true);
            g.DrawPolyline(bots, true);

            for (int i = 0; i < mPts.Length; i++)
            {
                g.DrawLine(tops[i], bots[i]);
            }

            g.EditText(1);
            // The height label sits at the centre of the footprint bounds, in the same local
            // coordinates.
            Point2d m = new Point2d((Bound.X1 + Bound.X2) * 0.5, (Bound.Y1 + Bound.Y2) * 0.5);
            g.DrawString("高度" + mHeight, m.To3d(), 200, 0, 0.7, 5);

            g.PopMatrix();

        }

        public override bool DoubleClickEdit(DoubleClickEntity e)
        {
            
                // Opens a modal dialog on this object; true is returned whatever the dialog
                // result.
                DiXing3DForm form = new DiXing3DForm(this);
                form.ShowDialog();
           
            return true;
        }

        public override void Draw3D(Geometry g)
        {
            // Unlike Draw, no matrix is pushed, so the outlines are drawn in the coordinates of
            // the stored points.
            var tops = GetTops();
            var bots = GetBots();

            g.DrawPolyline(tops, true);
            g.DrawPolyline(bots, true);

            for (int i = 0; i < mPts.Length; i++)
            {
                g.DrawLine(tops[i], bots[i]);
            }
        }

        public override bool ReceiveInput(string txt, object data)
        {
            // data must be a boxed int, otherwise the unboxing throws; only code 1, the height, is
            // handled.
            int n = (int)(data);
            if (n == 1)
            {
                // Takes the first unsigned number in the text, so a minus sign is ignored: "高度
                // 12.6m" parses to 12.6 and rounds to 13, and "-5" becomes 5. Values rounding
                // above 65535 leave mHeight unchanged.
                Regex re = new Regex("\\d+(\\.\\d+)?");
                double h;
                if (re.IsMatch(txt) && double.TryParse(re.Match(txt).Groups[0].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out h) && Math.Round(h) <= ushort.MaxValue)
                    mHeight = (ushort)Math.Round(h);
            }
            // True is returned even when the text held no number.
            return true;
        }
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // A leading byte 0 precedes the fields; ReadFiele reads and discards it, and the field
            // order below must match there.
            f.WriteByte(0);

            // The vertex count is written as UInt16, capping it at 65535 points.
            f.WriteUInt16((ushort)mPts.Length);
            for (int i = 0; i < mPts.Length; i++)
            {
                f.WritePoint2d(mPts[i]);
            }
            f.WriteDouble(mZxis);
            f.WriteUInt16(mHeight);
            f.WriteDouble(mOff);
            f.WriteInt32(mBanHou);
        }
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            f.ReadByte();

            int number = f.ReadUInt16();
            mPts = new Point2d[number];
            for (int i = 0; i < number; i++)
            {
                mPts[i] = f.ReadPoint2d();
            }
            mZxis = f.ReadDouble();
            mHeight = f.ReadUInt16();
            mOff = f.ReadDouble();
            mBanHou = f.ReadInt32();
        }

        public void Transform(Matrax3d m, Point2d pt, double ang)
        {
            // Only the footprint is transformed; mOff, mZxis and mHeight stay as they are.
            for (int i = 0; i < mPts.Length; i++)
            {
                mPts[i] = m * mPts[i];
            }

            // Placement is replaced, not combined with the previous one.
            mPointRotate = pt;
            mAngRotate = ang;
        }

        public override void Transform(Matrax3d m)
        {
            // Unlike the overload above, the map placement is kept.
            for (int i = 0; i < mPts.Length; i++)
            {
                mPts[i] = m * mPts[i];
            }
        }

        /// <summary>
        /// 得到底部坐标
        /// </summary>
        /// <returns></returns>
        public Point3d[] GetBots()
        {
            // Bottom outline: the footprint itself, mHeight below mZxis.
            return mPts.Select(p => new Point3d(p.X, p.Y, mZxis - mHeight)).ToArray();
        }
        /// <summary>
        /// 得到上部坐标
        /// </summary>
        /// <returns></returns>
        public Point3d[] GetTops()
        {
            // Top outline: the footprint offset by mOff, lying at mZxis, so the bottom is mHeight
            // lower.
            Point2d[] pts = GetOffPoints(mOff);
            return pts.Select(p => new Point3d(p.X, p.Y, mZxis)).ToArray();
        }
        /// <summary>
        /// 得到data的顶点，先底部，在上部
        /// </summary>
        /// <returns></returns>
        private Point3d[] GetPoints()
        {
            Point2d[] pts = GetOffPoints(mOff);
            Point3d[] data =mPts.Select(p=>new Point3d(p.X, p.Y, mZxis - mHeight)).ToArray();
            Point3d[] data1 = pts.Select(p => new Point3d(p.X, p.Y, mZxis)).ToArray();
            // Top vertices fill indexes 0..n-1 and bottom vertices n..2n-1, e.g. four vertices
            // give tops at 0-3 and bottoms at 4-7.
            Point3d[] da = new Point3d[data.Length + data1.Length];
            for (int i = 0; i < data1.Length; i++)
            {
                da[i] = data1[i];
            }
            for (int i = 0; i < data.Length; i++)
            {
                da[i + data1.Length] = data[i];
            }

            return da;
        }

        /// <summary>
        /// 底部偏移上边的点
        /// </summary>
        /// <param name="off"></param>
        /// <returns></returns>
        private Point2d[] GetOffPoints(double off)
        {
            Point2d[] pts = new Point2d[mPts.Length];

            //计算各个短边的偏移线
            //偏移线的交点为各个点

            for (int i = 0; i < mPts.Length; i++)
            {
                // Neighbours wrap around, so vertex 0 pairs with the last vertex and the last
                // vertex with vertex 0.
                int lastIndex = (i == 0) ? mPts.Length - 1 : i - 1;
                int nextIndex = (i == mPts.Length - 1) ? 0 : i + 1;

                //计算上一条线偏移过的线
                Vector2d v3 = mPts[lastIndex] - mPts[i];
                // Both edge vectors point against the walk order (i to previous, next to i), so
                // rotating their unit vectors by 90° puts both offsets on the same side of the
                // outline; which side depends on the winding.
                Vector2d v1 = v3.Normal();
                Vector2d v2 = v1.Rotate90();

                Vector2d v4 = mPts[i] - mPts[nextIndex];
                Vector2d v5 = v4.Normal();
                Vector2d v6 = v5.Rotate90();

                //计算上一条边
                Point2d pt1 = mPts[lastIndex] + off * v2;
                Point2d pt2 = mPts[i] + off * v2;
                Line2d line1 = new Line2d(pt1, pt2);

                //计算下一条边
                Point2d pt3 = mPts[i] + off * v6;
                Point2d pt4 = mPts[nextIndex] + off * v6;
                Line2d line2 = new Line2d(pt3, pt4);

                //得到两条偏移线的交点
                Point2d pt6 = line1.IntersectPoint(line2);

                // Each new vertex is where the two shifted edges meet, keeping every side at
                // distance off from the original; collinear neighbouring edges give parallel lines
                // with no single crossing.
                pts[i] = pt6;
            }

            return pts;
        }
    }
}
