/*
 * Finds where drawn 2D geometry crosses the infinite line through a clip segment beyond either end
 * of that segment, acting as a drawing device whose lines and polylines become MoveTo/LineTo
 * steps. Each point passes through the current Transform, which PushMatrix, PopMatrix, Translated,
 * Rotated and Scaled keep on a matrix stack. Each straight step from currentPoint is tested for a
 * sign change of its distance to the clip line. The crossing nearest each end is kept in
 * startIntersection or endIntersection for the caller to read after drawing. An Arc2d clip shape
 * records nothing, and arc steps, text, fills and circles add no crossings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grand;
using Snow;

namespace Plotting
{
	//2D切割图元类
	internal class IntersectionTracer : Geometry, IDevice
	{
		//当前矩阵
		protected Matrax3d Transform;

		//矩阵堆栈
		protected Stack<Matrax3d> matrixStack;

		//是否是圆弧标志 否则为直线
		private bool isArc;

		//要剪切的圆弧
		private Arc2d clipArc;

		//要剪切的直线的起始点
		private Point2d lineStart;

		//要剪切的直线的终点
		private Point2d lineEnd;

		//要剪切的直线的单位方向
		private Vector2d lineDirection;

		//要剪切的直线的旋转90度的方向
		private Vector2d lineNormal;

		//直线的长度
		private double lineLength;

		//剪切范围的起始点
		internal Point2d? startIntersection;

		//剪切范围的终点
		internal Point2d? endIntersection;

		//起点之前的投影的最大值
		private double maxBeforeStart;

		//终点之后的投影的最小值
		private double minAfterEnd;

		//临时变量 记录当前的坐标
		private Point2d currentPoint;

		//构造函数 参数是剪切范围
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal IntersectionTracer(Linear2d clipLine)
			: base(null, null)
		{
			//初始化当前矩阵
			Transform = Matrax3d.Normal;
			//初始化堆栈
			matrixStack = new Stack<Matrax3d>();
			//初始化变量
			lineStart = Point2d.ZERO;
			lineEnd = Point2d.ZERO;
			lineDirection = Vector2d.ZERO;
			lineNormal = Vector2d.ZERO;
			// Both stay null until a crossing on that side is found, and they accumulate over
			// every draw call for the life of this tracer.
			startIntersection = null;
			endIntersection = null;
			// currentPoint starts at the origin, so a LineTo made before any MoveTo is measured
			// from the origin.
			currentPoint = Point2d.ZERO;
			// An arc clip shape only sets the flag. lineLength and the direction vectors stay zero
			// and are never used, because LineTo and RecordIntersection both skip their work when
			// isArc is set.
			if (clipLine is Arc2d)
			{
				//当前是圆弧
				//更改标志
				isArc = true;
				//拷贝
				clipArc = (Arc2d)clipLine;
			}
			else
			{
				// Any Linear2d that is neither Arc2d nor SegmentLine2d makes this cast throw
				// InvalidCastException.
				SegmentLine2d line = (SegmentLine2d)clipLine;
				//当前是直线 更改标志
				isArc = false;
				//拷贝
				lineStart = line.StartPoint;
				lineEnd = line.EndPoint;
				//计算参数
				lineDirection = (lineEnd - lineStart).Normal();
				// lineNormal is perpendicular to the direction, so its dot product with a point's
				// offset from lineStart gives that point's signed distance from the clip line,
				// which LineTo relies on.
				lineNormal = (lineDirection.Rotate90());
				// lineLength is the projection of the segment onto lineDirection, the measure
				// RecordIntersection compares against. For start (0,0), end (3,4) and unit
				// direction (0.6, 0.8) it is 0.6*3 + 0.8*4 = 5.
				lineLength = (lineDirection * (lineEnd - lineStart));
			}
		}

		//记录与剪切直线相交的点
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RecordIntersection(Point2d point)
		{
			// With an arc clip shape no crossing is ever stored.
			if (isArc)
			{ return; }
			// sum is the crossing's position along the clip line measured from lineStart: it is
			// negative before the start and above lineLength past the end.
			double sum = lineDirection * (point - lineStart);
			// Crossings with sum from 0 to lineLength lie on the segment itself and are ignored.
			if (sum < 0)
			{
				//在起点之前
				if (!startIntersection.HasValue || sum > maxBeforeStart)
				{
					// Keeping the largest negative projection keeps the crossing nearest the
					// start. Example: projections -5 then -2 leave startIntersection at the -2
					// point, and a later -7 is ignored.
					maxBeforeStart = sum;
					startIntersection = point;
				}
			}
			else
			{
				//在终点之后
				if (sum > lineLength)
				{
					// The HasValue test stores the first crossing regardless of minAfterEnd's
					// starting value. After that, the smallest projection beyond lineLength, the
					// one nearest the end, wins. Example with lineLength 10: 15 then 12 leaves the
					// 12 point.
					if (!endIntersection.HasValue || sum < minAfterEnd)
					{
						minAfterEnd = sum;
						endIntersection = point;
					}
				}
			}
		}

		//当前绘制的线的起始点是三维点
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void MoveTo2(Point3d point)
		{
			//赋值
			currentPoint = Transform * point.To2d();
		}

		//当前绘制的线的起始点
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void MoveTo(Point2d point)
		{
			//赋值
			currentPoint = Transform * point;
		}

		//当前绘制的线的下一点是三维点
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void LineTo2(Point3d point)
		{
			//三维变二维
			this.LineTo(point.To2d());
		}

		//当前绘制的线的下一点
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void LineTo(Point2d point)
		{
			//应用矩阵
			point = Transform * point;
			//求起始点和终点到剪切直线的距离
			if (!isArc)
			{
				// Both endpoints are measured as signed distances from the infinite clip line;
				// currentPoint is already in transformed coordinates from the previous move.
				double startDistance = lineNormal * (currentPoint - lineStart);
				double endDistance = lineNormal * (point - lineStart);
				// Sign treats distances within 0.01 as zero. A step that only touches the line
				// within that band still counts as a sign change when its other end is clear of
				// the line, while a step lying wholly inside the band records nothing.
				if (Sign(startDistance) != Sign(endDistance))
				{
					//符号不同 说明线段跨过剪切直线
					//计算当前直线与剪切直线相交的点
					double k = startDistance / (startDistance - endDistance);
					// k is the fraction along the step where the distance reaches zero. Example:
					// distances 2 and -1 give k = 2 / 3, so the crossing lies two thirds of the
					// way from currentPoint to point.
					Point2d pt = currentPoint + (point - currentPoint) * k;
					RecordIntersection(pt);
				}
			}
			//更新当前点
			currentPoint = point;
		}
		/// <summary>
		/// An arc step is not tested against the clip line; it only moves currentPoint so that the
		/// next straight step starts from the arc's end.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ArcTo(Point2d point, double bulge)
		{
			//单纯的取值
			currentPoint = Transform * point;
		}
		//取符号函数
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private int Sign(double value)
		{
			//绝对值小于0.01视为0
			if (-0.01 < value && value < 0.01)
			{ return 0; }
			// Example: 0.005 already returned 0 above, 0.02 gives 1, and -0.02 falls through to
			// -1.
			if (value > 0)
			{ return 1; }
			return -1;
		}
		//设置颜色
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void SetColor(Color b)
		{ }
		//设置颜色
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void SetColor(byte r, byte g, byte b, byte alpha)
		{ }
		/// <summary>
		/// Colour and blend calls are accepted but have no effect on crossings.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void SetColor(byte r, byte g, byte b)
		{ }
		//激活混合
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void EnableBlend()
		{ }
		//禁止混合
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DisableBlend()
		{ }
		//矩阵压入
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void PushMatrix()
		{ matrixStack.Push(Transform); }
		//矩阵弹出
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void PopMatrix()
		{
			// Popping an empty stack keeps the current Transform instead of throwing, so an
			// unbalanced PopMatrix leaves the last transform active.
			if (matrixStack.Count != 0)
			{
				Transform = matrixStack.Pop();
			}
		}
		//平移
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Translated(Point3d point)
		{ Transform *= Matrax3d.CreateTranslated(new Vector3d(point.X, point.Y, point.Z)); }
		//绕轴旋转
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Rotated(Vector3d axis, double angle)
		{
			// A zero angle skips the multiplication and leaves Transform unchanged.
			if (angle != 0)
			{ Transform *= Matrax3d.CreateRotate(axis, angle); }
		}
		//缩放
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Scaled(double scaleX, double scaleY, double scaleZ)
		{ Transform *= Matrax3d.CreateScaled(scaleX, scaleY, scaleZ); }
		//绘制直线
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawLine(Point2d start, Point2d end, double width, double style)
		{
			// Width and style are dropped, and the line goes through the 3D overload, which drops
			// Z again, so it is tested exactly like a plain 2D line.
			DrawLine(start.To3d(), end.To3d());
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawLine(Point2d start, Point2d end)
		{
			// MoveTo must come first so that LineTo tests the step from start, not from wherever
			// the previous drawing ended.
			MoveTo(start);
			LineTo(end);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawLine(Point3d start, Point3d end)
		{
			// MoveTo2 and LineTo2 discard Z before Transform is applied, so only X and Y of these
			// points take part.
			MoveTo2(start);
			LineTo2(end);
		}
		//绘制直线 参数 起点X 起点Y 终点X 终点Y
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawLine(double x1, double y1, double x2, double y2)
		{
			MoveTo(new Point2d(x1, y1));
			LineTo(new Point2d(x2, y2));
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual void DrawTextInternal(string s, Point3d position, double scale, double angle, double size, int mode)
		{ }
		//绘制字符串 参数 字信 位置 缩放比例 旋转角度 固定尺寸模式
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawString(string s, Point3d position, double scale, double angle, double size, int mode)
		{ }
		//绘制多个固定尺寸字符串 参数 字信 位置 缩放比例 旋转角度 固定尺寸模式
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawMString(string s, Point3d position, double scale, double angle, double size, int mode)
		{ }
		//绘制折线 参数 折线 线宽度 是否封闭
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawPolyline(IList<PolyPoint> points, double width, bool closed)
		{
			// Fewer than two points form no step, so nothing is tested.
			if (points == null || points.Count < 2)
			{ return; }
			MoveTo(points[0].To2d());
			// The C value of the previous point describes the step to point i: zero means a
			// straight step that is tested, and any other value means an arc step that only moves
			// currentPoint.
			for (int i = 1; i < points.Count; i++)
			{
				//多段线中是有弧度的
				if (points[i - 1].C == 0)
				{ LineTo(points[i].To2d()); }
				else
				{ ArcTo(points[i].To2d(), points[i - 1].C); }
			}
			if (closed)
			{
				// The closing step back to the first point is shaped by the last point's C, in the
				// same way as the steps above.
				if (points[points.Count - 1].C == 0)
				{ LineTo(points[0].To2d()); }
				else
				{ ArcTo(points[0].To2d(), points[points.Count - 1].C); }
			}
		}
		/// <summary>
		/// Width has no effect on crossings, so this only forwards to the overload below.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawPolyline(IList<Point2d> points, double width, bool closed)
		{ DrawPolyline(points, closed); }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawPolyline(IList<Point2d> points, bool closed)
		{
			if (points == null || points.Count < 2)
			{ return; }
			MoveTo(points[0]);
			for (int i = 1; i < points.Count; i++)
			{ LineTo(points[i]); }
			// A closed polyline adds the step from the last point back to the first, and that step
			// can produce a crossing of its own.
			if (closed)
			{ LineTo(points[0]); }
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawPolyline(IList<Point3d> points, bool closed)
		{
			if (points == null || points.Count < 2)
			{ return; }
			MoveTo2(points[0]);
			for (int i = 1; i < points.Count; i++)
			{ LineTo2(points[i]); }
			if (closed)
			{ LineTo2(points[0]); }
		}
		//填充多边形 参数 点集合
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FillPolyline(IList<Point2d> points)
		{ }
		//填充多边形 参数 点集合
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FillPolyline(IList<Point2d> points, int mode, double value)
		{ }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FillPolyline(IList<PolyPoint> points, int mode, double value)
		{ }
		//绘制圆 参数 圆心 半径
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawCircle(Point3d center, double radius)
		{ }
		//绘制实心圆 参数 圆心 半径
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FillCircle(Point3d center, double radius)
		{ }
		//绘制圆弧 参数 圆心 半径 开始角度 角度范围
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawArc(Point3d center, double radius, double startAngle, double sweepAngle, double factor = 1)
		{
			Arc2d arc = new Arc2d(center.To2d(), startAngle, sweepAngle, radius);
			arc.Bounds();
		}
		//绘制圆弧 参数 起点 终点 半径
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawArc(Point2d from, Point2d to, double radius, double value)
		{
			DrawArc(from, to, radius);
		}
		//绘制圆弧 参数 起点 终点 半径
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawArc(Point2d from, Point2d to, double radius)
		{
			// CreatorArc yields no value when the two points and the radius cannot form an arc.
			var arc = Arc2d.CreatorArc(from, to, radius);
			if (arc == null)
			{
				// In that case the chord from from to to is tested as a straight line, so it can
				// still record crossings.
				DrawLine(from, to);//无法构造圆弧时画直线
				return;
			}
			arc.Value.Bounds();
		}
		//绘制圆柱 参数 圆心下 圆心上 半径 角度
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawCylinder(Point3d bottom, Point3d top, double radius, double angle)
		{ }
		//绘制多边形
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawPolygon(Polygon polygon, int mode)
		{
			var bound = polygon.Bound;
		}
		//绘制多边形List 轮廓
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawPolygonList(PolygonList polygons, int mode)
		{ }
	}
}
