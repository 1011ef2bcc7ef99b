/*
 * Represents a planar face built from one or more closed point loops, with a normal N, a plane
 * constant D and a bounding box that is the union of the loop boxes. Its main job is to lay
 * parallel lines across the face. A GetJinLines* method picks an in-plane stepping direction and
 * finds the extreme loop points along it. A GetJinLine* helper then returns evenly spaced infinite
 * lines, and a Convert2GJray* method clips each line against every loop edge into GJLine pieces
 * wrapped in GJRay objects. GetInterPoints instead clips the first segment of an existing GJRay
 * against the face and appends the pieces to a caller's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using JiChu;

namespace JiChu
{
    public class Face : SolidBase
    {

        //-1是展开xz线，1是顶底面,0是xy平面的展开线，2是展开yz线
        //	-1
        //     -2	    3     面类型说明-3的时候展开面是垂直的yz平面线
        //
        public int mType = 0;
        /// <summary>
        /// Face normal, taken from the first loop in the constructor; AddLoop replaces it only when
        /// an added loop's box strictly encloses the current face box.
        /// </summary>
        public Vector3d N;
        /// <summary>
        /// First point of the first loop passed to the constructor; AddLoop does not update it.
        /// </summary>
        public Point3d mBasePoint;
        /// <summary>
        /// Union of all loop bounding boxes; AddLoop widens it in place, so it never shrinks.
        /// </summary>
        public Bound3d Bound;
        /// <summary>
        /// Loops in insertion order; the first point of loops[0] is the reference point for D and
        /// for the GetJinLines* scans.
        /// </summary>
        List<Loop> loops = new List<Loop>();

        /// <summary>
        /// Needs at least one loop with at least one point, because loops[0].mPoints[0] is read
        /// first. The box starts as the first loop's box and grows with each later loop; nIndex
        /// only records that first loop, so N comes from loops[0].
        /// </summary>
        public Face(IList<Loop> loops)
        {
            mBasePoint = loops[0].mPoints[0];

            this.loops = loops.ToList();

            int nIndex = -1;
            Bound = Bound3d.Infinity;
            for (int i = 0; i < loops.Count; i++)
            {
                if (nIndex == -1)
                {
                    nIndex = i;
                    Bound = loops[i].Bound;
                }
                else
                {
                    Bound.X1 = Math.Min(loops[i].Bound.X1, Bound.X1);
                    Bound.Y1 = Math.Min(loops[i].Bound.Y1, Bound.Y1);
                    Bound.Z1 = Math.Min(loops[i].Bound.Z1, Bound.Z1);
                    Bound.X2 = Math.Max(loops[i].Bound.X2, Bound.X2);
                    Bound.Y2 = Math.Max(loops[i].Bound.Y2, Bound.Y2);
                    Bound.Z2 = Math.Max(loops[i].Bound.Z2, Bound.Z2);
                }
            }
            this.N = loops[nIndex].N;

        }

        /// <summary>
        /// True only when a strictly encloses b on all three axes: every minimum of a is below b's
        /// and every maximum is above b's, and equal edges fail. AddLoop uses it so that a loop
        /// whose box surrounds the whole face supplies the normal.
        /// </summary>
        private bool IsAInB(Bound3d a, Bound3d b)
        {
            return a.X1 < b.X1 && a.Y1 < b.Y1 && a.Z1 < b.Z1
                && a.X2 > b.X2 && a.Y2 > b.Y2 && a.Z2 > b.Z2;
        }

        /// <summary>
        /// The boxes count as coincident when IsIntersect finds overlap, or when a grown by 2 units
        /// on every side contains b. The second test catches a b that sits inside a, which
        /// IsIntersect misses because it only tests the ends of a against b.
        /// </summary>
        private bool IsCoincide(Bound3d a, Bound3d b)
        {
            bool fPoint = IsIntersect(a, b);

            bool fBigger = a.X1 - 2 <= b.X1 && a.X2 + 2 >= b.X2
                && a.Y1 - 2 <= b.Y1 && a.Y2 + 2 >= b.Y2
                && a.Z1 - 2 <= b.Z1 && a.Z2 + 2 >= b.Z2;

            return fPoint || fBigger;
        }

        /// <summary>
        /// On each axis the test passes when either end of a falls within b widened by 1 unit, and
        /// all three axes must pass. Example on X: a = [0,10] against b = [9,20] passes because 10
        /// lies in [8,21]; a = [0,30] against the same b fails because neither 0 nor 30 does.
        /// </summary>
        private bool IsIntersect(Bound3d a, Bound3d b)
        {
            bool fx = (a.X1 >= b.X1 - 1 && a.X1 <= b.X2 + 1)
                || (a.X2 >= b.X1 - 1 && a.X2 <= b.X2 + 1);

            bool fy = (a.Y1 >= b.Y1 - 1 && a.Y1 <= b.Y2 + 1)
                || (a.Y2 >= b.Y1 - 1 && a.Y2 <= b.Y2 + 1);

            bool fz = (a.Z1 >= b.Z1 - 1 && a.Z1 <= b.Z2 + 1)
                || (a.Z2 >= b.Z1 - 1 && a.Z2 <= b.Z2 + 1);

            return fx && fy != false && fz;
        }


        /// <summary>
        /// Only same-facing parallel normals pass, since the dot product must reach 0.999;
        /// opposite-facing faces on the same plane are rejected. The plane constants must agree
        /// within 1 unit before the box test runs.
        /// </summary>
        public bool FaceCoincide(Face face)
        {
            if (N * face.N < 0.999 || Math.Abs(D - face.D) > 1)
                return false;
            if (!IsCoincide(Bound,face.Bound))
                return false;

            return true;
        }

        /// <summary>
        /// On an empty face the first loop is accepted with no checks and leaves N and Bound
        /// untouched. A later loop must be parallel to N in either orientation (|dot| of at least
        /// 0.99) and have a plane constant within 0.1 of D. Otherwise the method returns false and
        /// nothing changes.
        /// </summary>
        public bool AddLoop(Loop loop)
        {
            if (loops.Count == 0)
            {
                loops.Add(loop);
                return true;
            }

            if (Math.Abs(N * loop.N) < 0.99)
                return false;
            if (Math.Abs(D - loop.D) > 0.1)
                return false;

            loops.Add(loop);

            // This test runs before the box is widened, so the new loop is compared with the face
            // as it was without it.
            if (IsAInB(loop.Bound, this.Bound))
            {
                N = loop.N;
            }

            Bound.X1 = Math.Min(loop.Bound.X1, Bound.X1);
            Bound.Y1 = Math.Min(loop.Bound.Y1, Bound.Y1);
            Bound.Z1 = Math.Min(loop.Bound.Z1, Bound.Z1);

            Bound.X2 = Math.Max(loop.Bound.X2, Bound.X2);
            Bound.Y2 = Math.Max(loop.Bound.Y2, Bound.Y2);
            Bound.Z2 = Math.Max(loop.Bound.Z2, Bound.Z2);

            return true;
        }

        /// <summary>
        /// Plane constant chosen so that N·p + D = 0 for the first point of the first loop.
        /// Example: N = (0,0,1) with that point at z = 100 gives D = -100. An empty face returns 0.
        /// </summary>
        public double D
        {
            get
            {
                if (loops.Count == 0)
                    return 0;
                return -(N.X * this[0].mPoints[0].X + N.Y * this[0].mPoints[0].Y + N.Z * this[0].mPoints[0].Z);
            }
        }


        public override int Count
        {
            get { return loops.Count; }
        }

        public Loop this[int index]
        {
            get
            {
                return loops[index];
            }
        }


        // 判断点是否在面内部
        public bool Contains(Point3d pt)
        {
            // 检查点是否在包围盒内
            if (!Bound.Contain(pt))
                return false;

            // The axis N × Z and the angle between N and Z define a rotation that turns the face
            // normal onto Z, so every loop point lands at one common height and can be dropped to
            // 2D.
            Vector3d axis = N % Vector3d.ZAxis;
            double angle = N.Angle(Vector3d.ZAxis);

            // 旋转到xy平面的转换矩阵
            Matrax3d mat = Matrax3d.CreateRotate(axis, angle);

            // 分类创建多边形
            var polygons = new List<Point2d[]>();

            // 从边界转换为点序列
            for (int i = 0; i < Count; i++)
            {
                var loop = this[i];
                var pts = loop.mPoints.Select(p => (mat * p).To2d()).ToArray();
                polygons.Add(pts);
            }
            // The query point gets the same rotation as the loops, and every loop goes in as a
            // polygon, holes included. A PointInPolygon result of -1 counts as outside; any other
            // value counts as inside.
            Point2d ptTo = (mat * pt).To2d();
            return JiChu.基坑.Tools.PointInPolygon(ptTo, polygons) != -1;

        }


        /// <summary>
        /// Classifies the face by its normal against Z and the two caller axes. A horizontal face
        /// gives -1 when N·Z is below -0.999 and 1 when it is above 0.999. A vertical face (|N·Z|
        /// &lt; 0.001) gives -3 when N is perpendicular to vy within 0.005, and 3 otherwise. A
        /// sloped face gives -2 when N is perpendicular to vy, 2 when it is perpendicular to vx,
        /// and 0 when neither holds.
        /// </summary>
        public int GetFaceType(Vector3d vx, Vector3d vy)
        {
            if (N * Vector3d.ZAxis < -0.999)
                return -1;
            if (N * Vector3d.ZAxis > 0.999)
                return 1;
            if (Math.Abs(N * Vector3d.ZAxis) < 0.001)
            {
                if (Math.Abs(N * vy) < 0.005)
                    return -3;
                else
                    return 3;
            }

            if (Math.Abs(N * vy) < 0.001)
            {
                return -2;
            }
            else if (Math.Abs(N * vx) < 0.001)
            {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Lays lines parallel to vJ across the face, spaced JianJu apart along vec, the in-plane
        /// direction perpendicular to vJ. Unlike GetJinLines, GetJinLineA measures the spacing from
        /// the caller's ptMin rather than from the face's own lowest point.
        /// </summary>
        public List<GJRay> GetJinLinesA(Point3d ptMin, Vector2d vJ, int JianJu, int nDirection)
        {
            List<GJRay> jinLines = new List<GJRay>();

            Point3d max = this[0].mPoints[0];
            Point3d ptmin = this[0].mPoints[0];
            Point3d basePoint = this[0].mPoints[0];
            Vector3d vec = new Vector3d();
            // For nDirection 3 the caller's vJ is discarded. The normal turned -90° about Z gives
            // a horizontal in-plane direction, which becomes vJ, and vec is that direction turned
            // 90° about N.
            if (nDirection != 3)
                vec = vJ.To3d().Rotate(-N, Math.PI / 2);
            else
            {
                Vector3d vv = N.Rotate(Vector3d.ZAxis, -Math.PI / 2);
                vJ = vv.To2d();
                vec = vJ.To3d().Rotate(N, Math.PI / 2);
            }
            // vec is flipped to point upward, so the scan below runs from the low side of the face
            // to the high side.
            if (vec * Vector3d.ZAxis < -0.001)
                vec = -vec;
            // Scans every point of every loop, projected onto vec relative to the first point;
            // ptmin and max end as the points with the smallest and largest projection. Max starts
            // at -1, but the first point itself projects to 0, so Max is always replaced.
            double min = double.MaxValue;
            double Max = -1;
            for (int i = 0; i < Count; i++)
            {
                Loop loop = this[i];
                for (int j = 0; j < loop.Count; j++)
                {
                    double val = (loop.mPoints[j] - basePoint) * vec;
                    if (val < min)
                    {
                        min = val;
                        ptmin = loop.mPoints[j];
                    }
                    if (val > Max)
                    {
                        Max = val;
                        max = loop.mPoints[j];
                    }
                }
            }

            //得到所有的直线
            List<Line3d> lines = GetJinLineA(ptMin, ptmin, max, vec, vJ, nDirection, JianJu);

            //转换为GJRay
            jinLines = Convert2GJray(lines, vJ, N);


			// The ray type follows nDirection: 0 gives 0, 1 or 2 gives 1, and 3 gives 2. Any other
			// value leaves the types as Convert2GJray set them.
			if (nDirection == 0)
				jinLines.ForEach((a) => a.SetType(0));
			else if (nDirection == 1 || nDirection == 2)
				jinLines.ForEach((a) => a.SetType(1));
			else if (nDirection == 3)
				jinLines.ForEach((a) => a.SetType(2));

			return jinLines;
        }



        private List<Line3d> GetJinLineA(Point3d ptMin, Point3d basePoint, Point3d max, Vector3d vec, Vector2d vJ, int n, int JianJu)
        {
            List<Line3d> jinLines = new List<Line3d>();
            // basePoint here is the face's lowest point along vec; it is pushed 5 units inward
            // before any line is placed.
            basePoint += vec * 5;
            if (n == 0)  //这个是横向边的展开，x,y分量不变只能改变z变化量
            {
                // Only ptMin's Z moves to the start's height, so the distances below are measured
                // along vec from a reference on the caller's grid. Despite the names, distMax is
                // the near bound (the distance to the shifted start) and distMin is the far bound
                // (the distance to the highest point).
                ptMin.Z = basePoint.Z;
				double distMax = (basePoint  - ptMin) *  vec;
				double distMin = (max - ptMin) * vec ;
				// nFu picks the stepping direction: forward when the start lies ahead of ptMin,
				// backward otherwise.
				int nFu = distMax > 0? 1 : -1;

                // Forward example with distMax = 20, distMin = 950 and JianJu = 200: dist 0 is
                // skipped because it is below 15, lines go at 200, 400, 600 and 800, and dist 1000
                // breaks the loop with num = 6. num is incremented before each test, so after the
                // loop it is one past the breaking step.
                int num = 0;
                while (true)
                {
					double dist = num * JianJu;
					if (nFu == 1) {
						num++;
						if (dist < distMax - 5)
							continue;
						else if (dist > distMin)
							break;
					}
					else {
						num--;
						if (dist > distMin)
							continue;
						else if (dist < distMax)
							break;
					}
                    Point3d pt =  ptMin + vec * dist;
                    Line3d line = new Line3d(pt, vJ.To3d());
                    jinLines.Add(line);
                }
                // With the trace above, len = 950 - 5·200 = -50, so the ratio test fails and only
                // one closing line at distMin (950) is added. The two-line branch needs len above
                // 0.3·JianJu.
                double len = distMin - (num - 1) * JianJu;
                if (len / JianJu > 0.3)  //如果有超过 0.3则可以分 两段，不然的话分一段就行
                {
                    Point3d pp = ptMin + vec * num * JianJu;
                    Line3d l2 = new Line3d(pp, vJ.To3d());
                    jinLines.Add(l2);
					Point3d pt1 = ptMin + vec * distMin;
                    Line3d l1 = new Line3d(pt1, vJ.To3d());
                    jinLines.Add(l1);
                }
                else
                {
					Point3d pt1 = ptMin + vec * distMin;
                    Line3d l1 = new Line3d(pt1, vJ.To3d());
                    jinLines.Add(l1);
                }
            }
            else //这个是竖边的展开
            {
                // Moves ptMin onto the face at its own height. It keeps basePoint's X and solves
                // for Y from basePoint using the Y and Z parts of N; when N.Y is 0 it keeps Y and
                // solves for X instead.
                if (N.Y != 0)
                {
                    double y = (basePoint.Z - ptMin.Z) * N.Z / N.Y + basePoint.Y;
                    ptMin = new Point3d(basePoint.X, y, ptMin.Z);
                }
                else
                {
                    double x = (basePoint.Z - ptMin.Z) * N.Z / N.X + basePoint.X;
                    ptMin = new Point3d(x, basePoint.Y, ptMin.Z);
                }
				double distMax = (basePoint - ptMin) *vec;
				double distMin = (max - ptMin) * vec;
				
				// Lines fall on multiples of JianJu from ptMin between the two bounds. num is
				// incremented first, so the first candidate is JianJu itself, never ptMin, and
				// this branch adds no closing line.
				int num = 0;
                while (true)
                {
                    num++;
					double dist = num * JianJu;
					if (dist < distMax)
						continue;
					else if (dist > distMin)
						break;
					
					Point3d pt = ptMin + vec * dist;
					Line3d line = new Line3d(pt, vJ.To3d());
					jinLines.Add(line);
                }
            }

            return jinLines;
        }
            

        /// <summary>
        /// Uses the same direction choice and extreme-point scan as GetJinLinesA, but the lines
        /// start at the face's own lowest point ptmin and cover the span len = Max - min, with no
        /// start offset passed to GetJinLine.
        /// </summary>
        public List<GJRay> GetJinLines(Vector2d vJ, int JianJu, int nDirection)
        {
            List<GJRay> jinLines = new List<GJRay>();

            Point3d max = this[0].mPoints[0];
            Point3d ptmin = this[0].mPoints[0];
            Point3d basePoint = this[0].mPoints[0];
            Vector3d vec = new Vector3d();
            if (nDirection != 3)
                vec = vJ.To3d().Rotate(-N, Math.PI / 2);
            else
            {
                Vector3d vv = N.Rotate(Vector3d.ZAxis, -Math.PI / 2);
                vJ = vv.To2d();
                vec = vJ.To3d().Rotate(N, Math.PI / 2);
            }
            if (vec * Vector3d.ZAxis < -0.001)
                vec = -vec;
            double min = double.MaxValue;
            double Max = -1;
            for (int i = 0; i < Count; i++)
            {
                Loop loop = this[i];
                for (int j = 0; j < loop.Count; j++)
                {
                    double val = (loop.mPoints[j] - basePoint) * vec;
                    if (val < min)
                    {
                        min = val;
                        ptmin = loop.mPoints[j];
                    }
                    if (val > Max)
                    {
                        Max = val;
                        max = loop.mPoints[j];
                    }
                }
            }
            double len = Max - min;

            //得到所有的直线
            List<Line3d> lines = GetJinLine(ptmin, vec, vJ, len, nDirection, JianJu);

            //转换为GJRay
            jinLines = Convert2GJray(lines, vJ, N);


			if (nDirection == 0)
				jinLines.ForEach((a) => a.SetType(0));
			else if (nDirection == 1 || nDirection == 2)
				jinLines.ForEach((a) => a.SetType(1));
			else if (nDirection == 3)
				jinLines.ForEach((a) => a.SetType(2));

			return jinLines;
        }



		/// <summary>
		/// A variant of GetJinLines that can rescale the spacing, takes a start offset QiBuJu, and
		/// stamps extra properties on every resulting GJLine.
		/// </summary>
		public List<GJRay> GetJinLinesB(Vector2d vJ, bool fProjection, int JianJu, int nDirection, int QiBuJu,
            JB_2ZJ_JJ xjin, JB_2ZJ_JJ yjin, bool fXAxis,
             int maogu, int maogu2, int shuipingzhe, int shuipingzhe2)
		{
			List<GJRay> jinLines = new List<GJRay>();

			Point3d max = this[0].mPoints[0];
			Point3d ptmin = this[0].mPoints[0];
			Point3d basePoint = this[0].mPoints[0];
			Vector3d vec = new Vector3d();
			if (nDirection != 3)
			{
				vec = vJ.To3d().Rotate(-N, Math.PI / 2);
				// With fProjection, n becomes sqrt(1 - |horizontal part of N|²), which is |N.Z|
				// for a unit normal, and the spacing is divided by it so that a spacing meant in
				// plan stretches along the slope. Example: N.Z = 0.8 turns 200 into 250. A
				// near-vertical face (n < 0.001) keeps its spacing, and the cast truncates
				// fractions.
				if (fProjection)
				{
					double n = N.To2d().Length();
					n = Math.Sqrt(1 - Math.Pow(n, 2));
					if (n < 0.001)
						n = 1;
					JianJu = (int) (JianJu / n);
				}
			}
			else
			{
				Vector3d vv = N.Rotate(Vector3d.ZAxis, -Math.PI / 2);
				vJ = vv.To2d();
				vec = vJ.To3d().Rotate(N, Math.PI / 2);
			}
			if (vec * Vector3d.ZAxis < -0.001)
				vec = -vec;
			double min = double.MaxValue;
			double Max = -1;
			for (int i = 0; i < Count; i++)
			{
				Loop loop = this[i];
				for (int j = 0; j < loop.Count; j++)
				{
					double val = (loop.mPoints[j] - basePoint) * vec;
					if (val < min)
					{
						min = val;
						ptmin = loop.mPoints[j];
					}
					if (val > Max)
					{
						Max = val;
						max = loop.mPoints[j];
					}
				}
			}
			double len = Max - min;

			//得到所有的直线
			List<Line3d> lines = GetJinLine(ptmin, vec, vJ, len, nDirection, JianJu, QiBuJu);

			//转换为GJRay
			jinLines = Convert2GJray(lines, vJ, N);

			if (nDirection == 0)
				jinLines.ForEach((a) => a.SetType(0));
			else if (nDirection == 1 || nDirection == 2)
				jinLines.ForEach((a) => a.SetType(1));
			else if (nDirection == 3)
				jinLines.ForEach((a) => a.SetType(2));

            // Once the types are set, every segment of every ray gets the xjin or yjin setting
            // chosen by fXAxis, plus the four integer values.
            jinLines.ForEach(p => {
                foreach(var line in p.lines)
                {
                    line.mJin = fXAxis ? xjin : yjin;
                    line.mMaoGu = maogu;
                    line.mMaoGu2 = maogu2;
                    line.mShuiPingZhe = shuipingzhe;
                    line.mShuiPingZhe2 = shuipingzhe2;
                }
            });

			return jinLines;
		}


		//vJ 筋的方向
		//nDirection 筋的方向 
		//JianJu 筋的间距
		public List<GJRay> GetJinLinesB2(Vector3d vJ, int JianJu, int nDirection)
		{
			// Works like GetJinLines but keeps vJ three-dimensional. For nDirection 3 the
			// replacement vJ is the full 3D rotated normal, and only vec is built from its plan
			// projection.
			List<GJRay> jinLines = new List<GJRay>();

			Point3d max = this[0].mPoints[0];
			Point3d ptmin = this[0].mPoints[0];
			Point3d basePoint = this[0].mPoints[0];
			Vector3d vec = new Vector3d();
			if (nDirection != 3)
				vec = vJ.Rotate(-N, Math.PI / 2);
			else
			{
				Vector3d vv = N.Rotate(Vector3d.ZAxis, -Math.PI / 2);
				vJ = vv;
				vec = vJ.To2d().To3d().Rotate(N, Math.PI / 2);
			}
			if (vec * Vector3d.ZAxis < -0.001)
				vec = -vec;
			double min = double.MaxValue;
			double Max = -1;
			for (int i = 0; i < Count; i++)
			{
				Loop loop = this[i];
				for (int j = 0; j < loop.Count; j++)
				{
					double val = (loop.mPoints[j] - basePoint) * vec;
					if (val < min)
					{
						min = val;
						ptmin = loop.mPoints[j];
					}
					if (val > Max)
					{
						Max = val;
						max = loop.mPoints[j];
					}
				}
			}
			double len = Max - min;

			//得到所有的直线
			List<Line3d> lines = GetJinLine2(ptmin, vec, vJ, len, nDirection, JianJu);

			//转换为GJRay
			jinLines = Convert2GJray2(lines, vJ, N);

			if (nDirection == 0)
				jinLines.ForEach((a) => a.SetType(0));
			else if (nDirection == 1 || nDirection == 2)
				jinLines.ForEach((a) => a.SetType(1));
			else if (nDirection == 3)
				jinLines.ForEach((a) => a.SetType(2));

			return jinLines;
		}



		/// <summary>
		/// Builds infinite lines along vJ, stepping from mPoint along vec; the first and last 5
		/// units of the span are trimmed off before any spacing.
		/// </summary>
		private List<Line3d> GetJinLine(Point3d mPoint, Vector3d vec, Vector2d vJ, double len, int n, int JianJu, int i=0)
        {
            List<Line3d> jinLines = new List<Line3d>();
            mPoint +=vec*5;
            len -= 10;

            //竖直钢筋不分段
            if (n == 0)
            {
                // When n is 0, lines go at whole multiples of JianJu and the leftover decides the
                // tail. Example with JianJu 300: a trimmed len of 960 gives lines at 0, 300 and
                // 600, and the leftover 60 (ratio 0.2) adds only a closing line at 960. With len
                // 1000 the leftover 100 (ratio 0.33) adds lines at 900 and 1000.
                int num = (int)(len / JianJu);

                for (int q = 0; q < num; q++)
                {
                    Point3d pt = mPoint + vec * q * JianJu;
                    Line3d line = new Line3d(pt, vJ.To3d());
                    jinLines.Add(line);
                }
                double len1 = len - JianJu * num;
                if (len1 / JianJu > 0.3)  //如果有超过 0.3则可以分 两段，不然的话分一段就行
                {
                    Point3d pp = mPoint + vec * num * JianJu;
                    Line3d l2 = new Line3d(pp, vJ.To3d());
                    jinLines.Add(l2);
                    Point3d pt1 = mPoint + vec * len;
                    Line3d l1 = new Line3d(pt1, vJ.To3d());
                    jinLines.Add(l1);
                }
                else
                {
                    Point3d pt1 = mPoint + vec * len;
                    Line3d l1 = new Line3d(pt1, vJ.To3d());
                    jinLines.Add(l1);
                }
            }
            //横向钢筋分段
            else
            {
                // Otherwise the spacing is recomputed so the lines spread evenly. One spacing is
                // taken off, the count is rounded up when its fraction exceeds 0.3, and the
                // spacing becomes the shortened length over that count, cast to int. Example: len
                // 1000 with JianJu 200 gives 800, four gaps of 200 and six lines from 0 to 1000.
                // len 1070 gives 870, five gaps, a spacing of 174 and seven lines ending at 1044.
                len = len - JianJu;
                double num = len / JianJu;   //重新计算如果不分开的应该是几个
                int num1 = (int)num;             //num1 代表被分阿的钢筋会是几个钢筋
                if ((num - num1) > 0.3)
                    num1 = num1 + 1;       //如果剩余的大于0.3则自动 生成多一根钢筋
                // The start offset i moves every line by the same amount; the spacing is not
                // shortened to make up for it.
                mPoint += vec * i;         //加上起步距离
                // When the count rounds to 0, the spacing becomes the full trimmed length, giving
                // one line at the start and one at the end.
                if (num1 > 0)
                    JianJu = (int)(len / num1);
                else
                    JianJu = (int)(len + JianJu);
                num1 = num1 + 1;               //钢筋的数目
                jinLines.Add(new Line3d(mPoint, vJ.To3d()));
                for (int q = 1; q <= num1; q++)
                {
                    Point3d pt = mPoint + vec * q * JianJu;
                    Line3d line = new Line3d(pt, vJ.To3d());
                    jinLines.Add(line);
                }
            }

            return jinLines;
        }

		/// <summary>
		/// Same as GetJinLine but with a 3D line direction. The spread branch starts one original
		/// spacing in from the trimmed start, and it keeps the original spacing when the count
		/// rounds to 0.
		/// </summary>
		private List<Line3d> GetJinLine2(Point3d mPoint, Vector3d vec, Vector3d vJ, double len, int n, int JianJu)
		{
			List<Line3d> jinLines = new List<Line3d>();
			mPoint += vec * 5;
			len -= 10;

			//竖直钢筋不分段
			if (n == 0)
			{
				int num = (int)(len / JianJu);

				for (int q = 0; q < num; q++)
				{
					Point3d pt = mPoint + vec * q * JianJu;
					Line3d line = new Line3d(pt, vJ);
					jinLines.Add(line);
				}
				double len1 = len - JianJu * num;
				if (len1 / JianJu > 0.3)  //如果有超过 0.3则可以分 两段，不然的话分一段就行
				{
					Point3d pp = mPoint + vec * num * JianJu;
					Line3d l2 = new Line3d(pp, vJ);
					jinLines.Add(l2);
					Point3d pt1 = mPoint + vec * len;
					Line3d l1 = new Line3d(pt1, vJ);
					jinLines.Add(l1);
				}
				else
				{
					Point3d pt1 = mPoint + vec * len;
					Line3d l1 = new Line3d(pt1, vJ);
					jinLines.Add(l1);
				}
			}
			//横向钢筋分段
			else
			{
				len = len - JianJu;
				double num = len / JianJu;   //重新计算如果不分开的应该是几个
				int num1 = (int)num;             //num1 代表被分阿的钢筋会是几个钢筋
				if ((num - num1) > 0.3)
					num1 = num1 + 1;       //如果剩余的大于0.3则自动 生成多一根钢筋
				mPoint += vec * 1 * JianJu;         //这里硬性从一条钢筋开始
				if (num1 > 0)
					JianJu = (int)(len / num1);
				num1 = num1 + 1;               //钢筋的数目
				jinLines.Add(new Line3d(mPoint, vJ));
				for (int q = 1; q <= num1; q++)
				{
					Point3d pt = mPoint + vec * q * JianJu;
					Line3d line = new Line3d(pt, vJ);
					jinLines.Add(line);
				}
			}

			return jinLines;
		}

		private Point3d? GetIntersect(Line3d l, Point3d outP0, Point3d outPv)
		{
			// Intersects line l with the segment outP0→outPv. vcn is perpendicular to both, so a
			// near-zero vcn means they are nearly parallel, there is no single crossing, and the
			// method returns null.
			Vector3d outNormal = (outPv - outP0).Normal();
			Vector3d vcn = l.Vector % outNormal;
			if (vcn.LengthSqrd() < 0.00001)
			{
				return null;
			}
			// Projecting the segment ends onto vcn measures, scaled by |vcn|, how far each end
			// sits from the plane through l that contains both directions. More than 5 at either
			// end means the two do not meet.
			double d0 = (outP0 - l.Point) * vcn;
			double d1 = (outPv - l.Point) * vcn;

			if (Math.Abs(d0) > 5 || Math.Abs(d1) > 5)
				return null;

			Point3d pt1 = l.Intersection(new Line3d(outNormal, outP0));
			// The crossing must fall within the segment extended by 1 unit at each end, measured
			// along the segment's unit direction; v1 is the segment length.
			double v0 = (pt1 - outP0) * outNormal;
			double v1 = (outPv - outP0) * outNormal;
			if (v0 < -1 || v0 > (v1 + 1))
				return null;

			return pt1;
		}

		/// <summary>
		/// For each line, every edge of every loop is intersected, including the closing edge from
		/// the last point to the first. The hits are sorted along vJ and consecutive hits are
		/// paired into inside segments. A line with no segments produces no ray, and each ray keeps
		/// a reference to this face.
		/// </summary>
		private List<GJRay> Convert2GJray(List<Line3d> lines, Vector2d vJ, Vector3d Normal)
		{
			List<GJRay> jinLines = new List<GJRay>();
			for (int i = 0; i < lines.Count; i++)
			{
				List<Point3d> pts = new List<Point3d>();
				for (int p = 0; p < Count; p++)
				{
					Loop loop = this[p];
					for (int j = 0; j < loop.Count; j++)
					{

						int nj = j == loop.Count - 1 ? 0 : j + 1;
						Point3d? pt11 = GetIntersect(lines[i], loop.mPoints[j], loop.mPoints[nj]);

						if (pt11 != null)
							pts.Add(pt11.Value);
					}
				}
				List<GJLine> jj = new List<GJLine>();
				// An odd hit count leaves one hit unpaired. When HasPoint reports both ends of a
				// pair on a loop, j -= 1 followed by the loop's += 2 advances by one, so the first
				// point is dropped and pairing resumes from the next. Example: hits A, B and C,
				// with A and B both reported on a loop, pair as B–C; a trailing lone hit is
				// dropped.
				if (pts.Count % 2 != 0)
				{
					pts.Sort((a, b) => ((a - pts[0]) * vJ.To3d()).CompareTo((b - pts[0]) * vJ.To3d()));
					for (int j = 0; j < pts.Count; j += 2)
					{
						if (j == pts.Count - 1)
							break;
						bool f = false;
						bool f1 = false;
						for (int k = 0; k < Count; k++)
						{
							Loop loop = this[k];
							if (!f && loop.HasPoint(pts[j])) f = true;
							if (!f1 && loop.HasPoint(pts[j + 1]))f1 = true;
						}
						if (f && f1) {
							j -= 1;			//如果两点都在边界上则跳过前一个点
							continue;
						}

						GJLine line = new GJLine(pts[j], pts[j + 1], N);
						jj.Add(line);
					}
				}
				else
				{
					// With an even count, the sorted hits are taken in pairs 0–1, 2–3 and so on.
					pts.Sort((a, b) => ((a - pts[0]) * vJ.To3d()).CompareTo((b - pts[0]) * vJ.To3d()));
					for (int j = 0; j < pts.Count; j += 2)
					{
						GJLine line = new GJLine(pts[j], pts[j + 1], N);
						jj.Add(line);
					}
				}

				if (jj.Count < 1)
				{
					continue;
				}
				GJRay gJRay = new GJRay(jj, this);
				jinLines.Add(gJRay);
			}

			return jinLines;
		}

		/// <summary>
		/// Same clipping as Convert2GJray, but the hits are sorted along the 3D direction vJ.
		/// </summary>
		private List<GJRay> Convert2GJray2(List<Line3d> lines, Vector3d vJ, Vector3d Normal)
		{
			List<GJRay> jinLines = new List<GJRay>();
			for (int i = 0; i < lines.Count; i++)
			{
				List<Point3d> pts = new List<Point3d>();
				for (int p = 0; p < Count; p++)
				{
					Loop loop = this[p];
					for (int j = 0; j < loop.Count; j++)
					{

						int nj = j == loop.Count - 1 ? 0 : j + 1;
						Point3d? pt11 = GetIntersect(lines[i], loop.mPoints[j], loop.mPoints[nj]);

						if (pt11 != null)
							pts.Add(pt11.Value);
					}
				}
				List<GJLine> jj = new List<GJLine>();
				if (pts.Count % 2 != 0)
				{
					pts.Sort((a, b) => ((a - pts[0]) * vJ).CompareTo((b - pts[0]) * vJ));
					for (int j = 0; j < pts.Count; j += 2)
					{
						if (j == pts.Count - 1)
							break;
						bool f = false;
						bool f1 = false;
						for (int k = 0; k < Count; k++)
						{
							Loop loop = this[k];
							if (!f && loop.HasPoint(pts[j])) f = true;
							if (!f1 && loop.HasPoint(pts[j + 1])) f1 = true;
						}
						if (f && f1)
						{
							j -= 1;         //如果两点都在边界上则跳过前一个点
							continue;
						}

						GJLine line = new GJLine(pts[j], pts[j + 1], N);
						jj.Add(line);
					}
				}
				else
				{
					pts.Sort((a, b) => ((a - pts[0]) * vJ).CompareTo((b - pts[0]) * vJ));
					for (int j = 0; j < pts.Count; j += 2)
					{
						GJLine line = new GJLine(pts[j], pts[j + 1], N);
						jj.Add(line);
					}
				}

				if (jj.Count < 1)
				{
					continue;
				}
				GJRay gJRay = new GJRay(jj, this);
				jinLines.Add(gJRay);
			}

			return jinLines;
		}


		private bool IsSame(Point3d a, Point3d b)
		{
            // Two points match when each coordinate differs by less than 1 unit.
            return Math.Abs(a.X - b.X) < 1 && Math.Abs(a.Y - b.Y) < 1 && Math.Abs(a.Z - b.Z) < 1;
		}

		//获得直线与面的交点数组
		public void GetInterPoints(GJRay gline, Vector3d normal, List<GJLine> gps)
		{
			// Clips the first segment of gline against the face in plan: its ends are dropped to
			// XY and intersected with the plan projection of each loop edge.
			Point2d Pt0 = gline[0].St.Point.To2d();
			Point2d Pt1 = gline[0].Ed.Point.To2d();
			var mLine = new Line2d(Pt0, Pt1);

			List<Point3d> pss = new List<Point3d>();
			for (int p = 0; p < Count; p++)
			{
				Loop loop = this[p];
				for (int j = 0; j < loop.Count; j++)
				{
					int nj = j == loop.Count - 1 ? 0 : j + 1;
					var mLineb = new Line2d(loop.mPoints[j].To2d(), loop.mPoints[nj].To2d());
					// Edges nearly parallel to the line in plan are skipped, and a crossing must
					// lie within the edge extended by a 1-unit margin measured along the edge
					// vector.
					if (Math.Abs(mLine.Vector % mLineb.Vector) < 0.01)
						continue;

					var ptt = mLine.Intersect(mLineb);
					if (!ptt.HasValue)
						continue;

					double v0 = (ptt.Value - loop.mPoints[j].To2d()) * mLineb.Vector;
					double v1 = (loop.mPoints[nj].To2d() - loop.mPoints[j].To2d()) * mLineb.Vector;
					if (v0 < -1 || v0 > (v1 + 1))
						continue;

					// A crossing within 0.5 in X and Y of one already kept counts as the same
					// point, which removes the double hit where two edges share a corner.
					bool fa = false;
					for(int i = 0; i < pss.Count; i++) {
						if (Math.Abs(ptt.Value.X - pss[i].X) < 0.5 && Math.Abs(ptt.Value.Y - pss[i].Y) < 0.5)
							fa = true;
					} 
					if (fa)
						continue;

                    // Each plan crossing is lifted back to 3D by the first loop's GetPoint, using
                    // the supplied normal.
                    var ptp3d = this[0].GetPoint(ptt.Value, normal);
					pss.Add(ptp3d);
				}
			}
            if (pss.Count == 0) return;
			//处理发生的线段与z轴平行的情况
            //通过计算相交的平面的交线带的三维坐标点来处理
			if(Math.Abs(Vector3d.ZAxis * normal) < 0.01) {
				// When the supplied normal is nearly horizontal, the plan crossings are replaced.
				// A vertical line through the first crossing is intersected in 3D with every edge
				// through GetIntersect, and a hit within 1 unit on every axis of an earlier one is
				// dropped.
				List<Point3d> pss1 = new List<Point3d>();
				Line3d mline = new Line3d(Vector3d.ZAxis, new Point3d(pss[0].X, pss[0].Y, 0));
				for (int p = 0; p < Count; p++)
				{
					Loop loop = this[p];
					for (int j = 0; j < loop.Count; j++)
					{
						int nj = j == loop.Count - 1 ? 0 : j + 1;
						var mlineb = new Line3d(loop.mPoints[j], loop.mPoints[nj]);
						var ptt = GetIntersect(mline, loop.mPoints[j], loop.mPoints[nj]);

						if (ptt == null)
							continue;

						bool fa = false;
						for (int i = 0; i < pss1.Count; i++)
						{
							if (Math.Abs(ptt.Value.X - pss1[i].X) < 1 && Math.Abs(ptt.Value.Y - pss1[i].Y) < 1
							    && Math.Abs(ptt.Value.Z - pss1[i].Z) < 1)
								fa = true;
						}
						if (fa)
							continue;
						pss1.Add(ptt.Value);
					}
				}
				pss = pss1;
			}

            // Only an even, non-empty set of points is paired; otherwise gps is left unchanged.
            if (pss.Count % 2 != 0 || pss.Count == 0)
                return;

			// Points are ordered by their plan projection on the segment direction, relative to
			// the first point. Points within 1 unit of each other along it, such as two at one
			// plan position but different heights, are ordered by Z: ascending when the plan
			// direction leans with normal, descending otherwise.
			pss.Sort((a, b) =>
			 {
				 //一般情况是内外两条线   根据线的方向  两个点投影后是一前一后 直接判断投影之后的
				 //长度最长的为最外部的线 比如说主动区的最小值需要取z小的，被动区的最大值需要取到z大的
				 double df1 = (a.To2d() - pss[0].To2d()) * mLine.Vector;
				 double df2 = (b.To2d() - pss[0].To2d()) * mLine.Vector;
				 if (Math.Abs(df1 - df2) < 1)
				 {
                     double vx = mLine.Vector.To3d() * normal;
					 if (vx > 0)
						 return a.Z.CompareTo(b.Z);
					 else
						 return b.Z.CompareTo(a.Z);
				 }
				 else return df1.CompareTo(df2);
			 });

			// Consecutive sorted points become segments carrying this face's normal N and are
			// appended to the caller's gps.
			for (int i = 0; i < pss.Count; i += 2)
			{
				GJLine line = new GJLine(pss[i], pss[i + 1], N);
				gps.Add(line);
			}
		}
    }
}
