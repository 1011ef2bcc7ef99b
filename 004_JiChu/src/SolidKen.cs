/*
 * Models an axis-aligned pit solid: an inner rectangle at mPoint with widths xWidth and yWidth,
 * whose four sides each hold an outward offset in slot 0, a depth in slot 1 and a horizontal slope
 * run in slot 2. getPoints2d builds the offset rectangle and getPoints2dBigger widens it by the
 * runs. ToSolid, GetTops, GetBots and mFaces turn these into a closed solid: the wide rectangle
 * forms the top at mPoint.Z and the offset rectangle, lowered by the depths, forms the bottom.
 * GetBaoHuModel derives a smaller copy with the same side slopes, and WriteFile and ReadFile store
 * the fields in one fixed order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;

using Grand;
using Snow;

namespace JiChu
{
	/// <summary>
	/// Description of SolidKen.
	/// </summary>
	public class SolidKen : SolidData
	{
		// 只能轴对齐，即俯视图边缘必须平行（垂直）于DWG坐标系的坐标轴

		/// <summary>
		/// 局部坐标系原点
		/// </summary>
		public Point3d mPoint;


		/// <summary>
		/// 参考点坐标原点的偏移负量
		/// </summary>
		public int xWidth,yWidth;//使用此宽度作为编辑区域，平剖图基线


		/// <summary>
		/// - - - - - - - - - - - mTop。。。。。。。利用UI上的参数
		///  \                 .
		///   \                .
		///    \               .
		/// mBottom
		/// </summary>
		int[] mTop = new int[3] { 0, 0, 0 },
			mRight = new int[3] { 0, 0, 0 },
			mBottom = new int[3] { 0, 0, 0 },
			mLeft = new int[3] { 0, 0, 0 };

		/// <summary>
		/// Reports only the left side's depth; the constructors that fill every side from one h
		/// make it the depth of the whole solid.
		/// </summary>
		public int Height { get{return mLeft[1];} }

		/// <summary>
		/// Layout of the widths that ReadFile expects. The stream holds no mark of its own, and WriteFile writes
		/// the Int32 widths of version 1, so that is the one read; version 0 (UInt16 widths) marks older data.
		/// </summary>
		int mVersion = 1;


		/// <summary>
		/// Leaves all side arrays at zero, ready for ReadFile to fill them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SolidKen()
		{
		}


		/// <param name="p1">大梯形背面右边的角点</param>
		/// <param name="p2">反斜面Ken的左下角点</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SolidKen(Point2d p1, Point2d p2, double zLevel,int off,int h,int angle)
		{
			Bound2d b = new Bound2d(p1,p2);
			// The solid's origin is the bound's first corner, with the bound's size truncated to
			// whole widths.
			mPoint = new Point3d(b[0].X,b[0].Y,zLevel);
			xWidth = (int) b.Width;
			yWidth = (int) b.Height;

			mLeft[0] = mBottom[0] = mRight[0] = mTop[0] =  off;
			mLeft[1] = mBottom[1] = mRight[1] = mTop[1] = h;
			// The angle is in degrees and 0.0174532925199 converts it to radians, so slot 2 is the
			// horizontal run of a slope rising h over that angle; for example h = 100 and angle =
			// 60 give 100 / 1.732 = 57.7, stored as 57.
			mLeft[2] = mBottom[2] = mRight[2] = mTop[2] = (int) (h / System.Math.Tan(angle * 0.0174532925199));
			Opr = 1;
		}
		/// <summary>
		/// 用位移来确定的构造函数
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SolidKen(Point3d pt, int x, int y, int[] ml, int[] mr, int[] mb, int[] mt)
		{
			mPoint = pt;
			xWidth = x;
			yWidth = y;
			// The arrays are stored as given, not copied, and each needs at least three entries
			// because every reader indexes up to slot 2.
			mTop = mt;
			mRight = mr;
			mBottom = mb;
			mLeft = ml;

			Opr = 1;
		}
		/// <summary>
		/// Point3d p1 aluminum basement left boottom corner
		/// </summary>
		/// <param name="p1">p1是二楼传下来的梯形(顶部正方体)背面右下角点，在Z方向上有偏移</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SolidKen(Point3d p1, int x,int y, int off,int h,int angle)
		{
			mPoint = p1;
			xWidth =x;
			yWidth = y;

			mLeft[0] = mBottom[0] = mRight[0] = mTop[0] =  off;
            mLeft[1] = mBottom[1] = mRight[1] = mTop[1] = h;
			// Here angle goes straight into slot 2, which the geometry methods read as the
			// horizontal run, with no degree conversion.
			mLeft[2] = mBottom[2] = mRight[2] = mTop[2] = angle;
			Opr = 1;
		}



        /// <summary>
        /// The display bound covers the widest outline, the top rectangle including slope runs.
        /// </summary>
        public override Bound2d mBound { get { return new Bound2d(getPoints2dBigger()); } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteFile(SnowFile f)
        {
            // The field order written here must match ReadFile exactly: point, two Int32 widths,
            // then three Int32 values each for left, right, bottom and top.
            base.WriteFile(f);
            f.WritePoint3d(mPoint);
            f.WriteInt32(xWidth);
            f.WriteInt32(yWidth);
            for (int i = 0; i < 3; ++i) f.WriteInt32(mLeft[i]);
            for (int i = 0; i < 3; ++i) f.WriteInt32(mRight[i]);
            for (int i = 0; i < 3; ++i) f.WriteInt32(mBottom[i]);
            for (int i = 0; i < 3; ++i) f.WriteInt32(mTop[i]);
        }

        /// <summary>
        /// 八叶版本号
        /// </summary>
        /// <param name="f"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ReadFile(SnowFile f)
        {
            base.ReadFile(f);
            mPoint = f.ReadPoint3d();
            // Version 0 reads the widths as UInt16 and version 1 as Int32; the side arrays are
            // Int32 in both.
            if (mVersion == 0)
            {
                this.xWidth = f.ReadUInt16();
                this.yWidth = f.ReadUInt16();
            }
            else if (mVersion == 1)
            {
                this.xWidth = f.ReadInt32();
                this.yWidth = f.ReadInt32();
            }

            // Values are read into the existing arrays, so arrays handed to the displacement
            // constructor are overwritten in place.
            for (int i = 0; i < 3; ++i) mLeft[i] = f.ReadInt32();
            for (int i = 0; i < 3; ++i) mRight[i] = f.ReadInt32();
            for (int i = 0; i < 3; ++i) mBottom[i] = f.ReadInt32();
            for (int i = 0; i < 3; ++i) mTop[i] = f.ReadInt32();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Transform(Matrax3d m,Point2d pt,double ang)
        {
            // Only mPoint is moved by the matrix; pt and ang are stored in mPointRotate and
            // mAngRotate, while GetTops and GetBots rotate with mPointRo and mAngRo.
            mPoint = m * mPoint;
            mPointRotate = pt;
            mAngRotate = ang;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        Point2d[] getPoints2d()
        {
            // Corners run lower-left, lower-right, upper-right, upper-left; with mPoint (0,0),
            // widths 1000 by 500 and every offset 100 they are (-100,-100), (1100,-100),
            // (1100,600), (-100,600).
            Point2d [] pss = new Point2d[4];
            pss[0] = new Point2d(mPoint.X - mLeft[0], mPoint.Y - mBottom[0]);
            pss[1] = new Point2d(mPoint.X + this.xWidth + mRight[0], pss[0].Y);
            pss[2] = new Point2d(pss[1].X, mPoint.Y + this.yWidth + mTop[0]);
            pss[3] = new Point2d(pss[0].X, pss[2].Y);
			return pss;
        }



		[MethodImpl(MethodImplOptions.NoInlining)]
		Point2d [] getPoints2dBigger()
		{//供查找显示范围用
			
			// Each edge is pushed out by its side's run, keeping the corner order; runs of 57 turn
			// the example above into (-157,-157), (1157,-157), (1157,657), (-157,657).
			Point2d [] pss = getPoints2d();
			
			// 所要包括的范围为小梯形加上大梯形
			pss[0].X -= this.mLeft[2] ;
			pss[3].X -= this.mLeft[2] ;
			
			pss[1].X += this.mRight[2] ;
			pss[2].X += this.mRight[2] ;
			
			pss[0].Y -= this.mBottom[2] ;
			pss[1].Y -= this.mBottom[2] ;
			
			pss[2].Y += this.mTop[2] ;
			pss[3].Y += this.mTop[2] ;		
			
			
			return pss;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ToSolid(ref Point3d[] pss, ref AddSolid.Face[] faces)
        {
            // Points 0-3 are the wide top rectangle at mPoint.Z and points 4-7 the offset
            // rectangle below, so index i and i+4 are the two ends of one slope edge.
            Point3d[] pssTop = getPoints2dBigger().Select(a => new Point3d(a.X, a.Y, mPoint.Z)).ToArray();
            Point3d[] pssBot = getPoints2d().Select(a => new Point3d(a.X, a.Y, mPoint.Z)).ToArray();
			// Each bottom corner is lowered by one side's depth in the order left, bottom, right,
			// top; when all depths are equal the bottom stays flat.
			pssBot[0].Z -= mLeft[1];
			pssBot[1].Z -= mBottom[1];
			pssBot[2].Z -= mRight[1];
			pssBot[3].Z -= mTop[1];

            pss = new Point3d[8];
            for (int i = 0; i < 4; ++i) pss[i] = pssTop[i];
            for (int i = 0; i < 4; ++i) pss[i + 4] = pssBot[i];

            // Triangles 0-7 split the four side quads, 8-9 cover the top and 10-11 the bottom,
            // whose winding is reversed so it faces the other way.
            uint[][] index = new uint[12][];
            index[0]  = new uint[] { 0, 4, 5 };
            index[1]  = new uint[] { 5, 1, 0 };
            index[2]  = new uint[] { 1, 5, 2 };
            index[3]  = new uint[] { 5, 6, 2 };
            index[4]  = new uint[] { 2, 6, 3 };
            index[5]  = new uint[] { 6, 7, 3 };
            index[6]  = new uint[] { 3, 7, 4 };
            index[7]  = new uint[] { 4, 0, 3 };
            index[8]  = new uint[] { 0, 1, 2 };
            index[9]  = new uint[] { 2, 3, 0 };
            index[10] = new uint[] { 7, 6, 5 };
            index[11] = new uint[] { 5, 4, 7 };

            faces = new AddSolid.Face[12];
            for (int i = 0; i < 12; ++i)
            {
                faces[i] = new AddSolid.Face( index[i], 0, 0 );
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Grand.Point3d[] GetTops()
		{
			Point3d [] pss = getPoints2dBigger().Select(a => new Point3d(a.X, a.Y, mPoint.Z)).ToArray(); // 大体位置信息
        
			// Both GetTops and GetBots build this same transform from mPointRo and mAngRo, so tops
			// and bottoms stay in one placement.
			Matrax3d m = Matrax3d.CreateTranslated(new Vector3d(mPointRo.X, mPointRo.Y, 0));
			m *= Matrax3d.CreateRotate(Vector3d.ZAxis, mAngRo);
			
			for (int i = 0; i < pss.Length; ++i)
			{
				pss[i] = m * pss[i]; // 转换位置信息
			}
			
			return pss;
		}

		[MethodImpl ( MethodImplOptions.NoInlining )]
		public override Grand.Point3d[] GetBots ()
		{
			// The bottom depths match those in ToSolid, so GetTops and GetBots pair corner for
			// corner.
			Point3d[] pss = getPoints2d().Select(a => new Point3d(a.X, a.Y, mPoint.Z)).ToArray();
			pss[0].Z -= mLeft[1];
			pss[1].Z -= mBottom[1];
			pss[2].Z -= mRight[1];
			pss[3].Z -= mTop[1];
			
			Matrax3d m = Matrax3d.CreateTranslated(new Vector3d(mPointRo.X, mPointRo.Y, 0));
			m *= Matrax3d.CreateRotate(Vector3d.ZAxis, mAngRo);
			for (int i = 0; i < pss.Length; ++i)
			{
				pss[i] =  m * pss[i];
			}
			return pss;
		}



        [MethodImpl(MethodImplOptions.NoInlining)]
        double [] GetBaoHuOffsets( int a )
        {
            // Each offset is a times the tangent of half the side's slope angle, with a used as is
            // for a vertical side (run 0); for depth 100, run 100 and a = 50 the angle is 45°, tan
            // 22.5° is 0.414, giving 20.7.
            return new double []{
                this.mLeft[2] == 0 ? a : System.Math.Tan ( System.Math.Atan ( ( double ) this.mLeft[1] / ( double ) this.mLeft[2] ) / 2 ) * a,
                this.mRight[2] == 0 ? a : System.Math.Tan ( System.Math.Atan ( ( double ) this.mRight[1] / ( double ) this.mRight[2] ) / 2 ) * a,
                this.mBottom[2] == 0 ? a : System.Math.Tan ( System.Math.Atan ( ( double ) this.mBottom[1] / ( double ) this.mBottom[2] ) / 2 ) * a,
                this.mTop[2] == 0 ? a : System.Math.Tan ( System.Math.Atan ( ( double ) this.mTop[1] / ( double ) this.mTop[2] ) / 2 ) * a
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SolidKen GetBaoHuModel(int BaoHuCeng)
        {
            double[] arr = GetBaoHuOffsets(BaoHuCeng);
            
            Point3d pt = this.mPoint;
            double xWidth = this.xWidth;
            double yWidth = this.yWidth;
            // The local mTop holds the four reduced offsets in left, right, bottom, top order
            // plus, at index 4, the new depth taken from the left side.
            int[] mTop = new int[] {
                (int) (this.mLeft[0] - arr[0]),
                (int) (this.mRight[0] - arr[1]),
                (int) (this.mBottom[0] - arr[2]),
                (int) (this.mTop[0] - arr[3]),
                (ushort) (this.mLeft[1] - BaoHuCeng)
            };
            int[] mBottom = new int[4];
            // Each ratio is a side's slope, so dividing the new depth by it keeps the slope: depth
            // 100, run 100 and BaoHuCeng 50 give new depth 50 and run 50; a run of 0 gives an
            // infinite ratio and so a new run of 0.
            double rLeft = (double) this.mLeft[1] / (double) this.mLeft[2];
            double rRight = (double) this.mRight[1] / (double) this.mRight[2];
            double rBottom = (double) this.mBottom[1] / (double) this.mBottom[2];
            double rTop = (double) this.mTop[1] / (double) this.mTop[2];
            mBottom[0] = (int) (mTop[4] / rLeft);
            mBottom[1] = (int) (mTop[4] / rRight);
            mBottom[2] = (int) (mTop[4] / rBottom);
            mBottom[3] = (int) (mTop[4] / rTop);

            // The new solid keeps the same origin and widths; only the side arrays, built fresh
            // here, differ.
            SolidKen ss = new SolidKen(pt,(int) xWidth,(int) yWidth,
                                       new int[] { mTop[0], mTop[4], mBottom[0] },
                                       new int[] { mTop[1], mTop[4], mBottom[1] },
                                       new int[] { mTop[2], mTop[4], mBottom[2] },
                                       new int[] { mTop[3], mTop[4], mBottom[3] } );

            // Rotation and the other inherited settings are carried over so the derived model is
            // placed and treated like this one.
            ss.mPointRotate = this.mPointRotate;
            ss.mAngRotate = this.mAngRotate;
            ss.mPointRo = this.mPointRo;
            ss.mAngRo = this.mAngRo;
            ss.vJ = this.vJ;
            ss.mXJin = this.mXJin;
            ss.mYJin = this.mYJin;
            ss.mMaoGu = this.mMaoGu;
            ss.mMaoGu2 = this.mMaoGu2;
            ss.mMaoGu3 = this.mMaoGu3;
            ss.mMaoGu4 = this.mMaoGu4;
            ss.mShuiPingZhe = this.mShuiPingZhe;
            ss.mShuiPingZhe2 = this.mShuiPingZhe2;
            ss.mShuiPingZhe3 = this.mShuiPingZhe3;
            ss.mShuiPingZhe4 = this.mShuiPingZhe4;

            return ss;
        }

        [MethodImpl ( MethodImplOptions.NoInlining )]
        public static explicit operator Frustum (SolidKen sk)
        {
            // The four side arrays are passed to Frustum as they are, in left, right, bottom, top
            // order.
            return new Frustum (sk.mPoint,sk.xWidth,sk.yWidth,
                                   sk.mLeft, sk.mRight,
                                   sk.mBottom,   sk.mTop);
        }


        public override List<Face> mFaces
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get{
                List<Face> mFaces = new List<Face>();
                List<Point3d[]> bps = new List<Point3d[]>();
                Point3d[] tops = GetTops();
                Point3d[] bots = GetBots();
                // side
                for (int i = 0; i < tops.Length; i++)
                {
                    Point3d[] ps = new Point3d[4];
                    // m wraps the last side back to corner 0 so the fourth quad closes the ring.
                    int m = i == tops.Length - 1 ? 0 : i + 1;

                    ps[0] = bots[i];
                    ps[1] = bots[m];
                    ps[2] = tops[m];
                    ps[3] = tops[i];
                    bps.Add(ps);
                }
                // top
                bps.Add(tops);
                // bot
                Array.Reverse(bots);
                // bots was reversed just above, so the bottom loop winds opposite to the top and
                // its normal points the other way.
                bps.Add(bots);
                for (int i = 0; i < bps.Count; i++)
                {
                    // Each face is a single loop whose normal comes from its first three points.
                    Loop loop = new Loop(bps[i], NormalGenertae(bps[i]));
                    mFaces.Add(new Face(new Loop[] { loop }));
                }
                return mFaces;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        Vector3d NormalGenertae(Point3d[] p)
        {
            // The normal is the % product of the first two edges, normalised, so it depends only
            // on p[0] to p[2] and on their winding.
            Vector3d V1 = p[1] - p[0];
            Vector3d V2 = p[2] - p[1];
            Vector3d N = V1 % V2;
            return N.Normal();
        }



	}
}
