/*
 * Records which named objects actually draw something. A caller brackets each object's drawing
 * with StartName and EndName, and every draw override here forwards to GraphicsBase only while a
 * name is active, then calls CommitPending. CommitPending looks at the base class's HitCounts,
 * appends the active name to CapturedObjects when slot 1 or 2 is positive, and clears all three
 * counters so each draw call is judged on its own. Because a committed name is cleared at once,
 * one StartName adds its object at most once and later primitives of that object are skipped.
 * CapturedObjects is never created here, so the caller must assign it before drawing.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Snow;
using Grand;

namespace PlotCapture
{
	//按对象收集实际绘制了内容的对象
	internal class NamedEntityCollector : GraphicsBase
	{
		//当前对象
		public object CurrentName;

		//已收集的对象列表
		public List<object> CapturedObjects;

		//函数: 起始一个物体
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void StartName(object name)
		{
			// Replaces any name still active, so a previous object that drew nothing is dropped
			// without being recorded.
			CurrentName = name;
		}
		//函数: 结束一个物体
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void EndName()
		{
			// After a commit this has no further effect, since CommitPending already set
			// CurrentName to null.
			CurrentName = null;
		}
		//有绘制内容时记录当前对象 然后清零计数
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void CommitPending()
		{
			// Only slots 1 and 2 decide a capture, and slot 0 is reset below but never tested.
			// Example: HitCounts {5, 0, 0} records nothing, while {0, 0, 1} records the current
			// name.
			if (HitCounts[1] > 0 || HitCounts[2] > 0)
			{
				//有当前对象
				if (CurrentName != null)
				{
					// There is no duplicate check, so the same object can appear twice if
					// StartName is called again with it and it draws again.
					CapturedObjects.Add(CurrentName);
					// Clearing here makes every following draw call for this object return early
					// at its CurrentName check, so the object is added once per StartName.
					CurrentName = null;
				}
			}
			// All three counters are zeroed whether or not anything was recorded, so counts from
			// one primitive never carry into the next.
			HitCounts[2] = 0;
			HitCounts[1] = 0;
			HitCounts[0] = 0;
		}
		//绘制直线
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawLine(Point2d start, Point2d end, double width, double style)
		{
			// Without an active name nothing reaches the base class, so the counters are not
			// touched by unnamed drawing.
			if (CurrentName != null)
			{
				base.DrawLine(start, end, width, style);
				// Committing right after each primitive ties the counters read by CommitPending to
				// this single call.
				CommitPending();
			}
		}
		/// <summary>
		/// The remaining draw overloads use the same gate: forward only while a name is active,
		/// then commit.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawLine(Point2d start, Point2d end)
		{
			if (CurrentName != null)
			{
				base.DrawLine(start, end);
				CommitPending();
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawLine(Point3d start, Point3d end)
		{
			if (CurrentName != null)
			{
				base.DrawLine(start, end);
				CommitPending();
			}
		}
		//绘制直线 参数 起点X 起点Y 终点X 终点Y
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawLine(double x1, double y1, double x2, double y2)
		{
			if (CurrentName != null)
			{
				base.DrawLine(x1, y1, x2, y2);
				CommitPending();
			}
		}
		//绘制字符串 参数 字信 位置 缩放比例 旋转角度 固定尺寸模式
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawString(string s, Point3d position, double scale, double angle, double size, int mode)
		{
			if (CurrentName != null)
			{
				base.DrawString(s, position, scale, angle, size, mode);
				CommitPending();
			}
		}
		//绘制多个固定尺寸字符串 参数 字信 位置 缩放比例 旋转角度 固定尺寸模式
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawMString(string s, Point3d position, double scale, double angle, double size, int mode)
		{
			if (CurrentName != null)
			{
				base.DrawMString(s, position, scale, angle, size, mode);
				CommitPending();
			}
		}
		//绘制折线 参数 折线 线宽度 是否封闭
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawPolyline(IList<Point2d> points, double width, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool closed)
		{
			// A null point list returns before the name check, so it never reaches the base class
			// or commits.
			if (points == null)
			{ return; }
			if (CurrentName != null)
			{
				base.DrawPolyline(points, width, closed);
				CommitPending();
			}
		}
		/// <summary>
		/// Each polyline overload repeats the null check and the name gate of the one above.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawPolyline(IList<Point2d> points, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool closed)
		{
			if (points == null)
			{ return; }
			if (CurrentName != null)
			{
				base.DrawPolyline(points, closed);
				CommitPending();
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawPolyline(IList<PolyPoint> points, double width, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool closed)
		{
			if (points == null)
			{ return; }
			if (CurrentName != null)
			{
				base.DrawPolyline(points, width, closed);
				CommitPending();
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawPolyline(IList<Point3d> points, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool closed)
		{
			if (points == null)
			{ return; }
			if (CurrentName != null)
			{
				base.DrawPolyline(points, closed);
				CommitPending();
			}
		}
		//填充多边形 参数 点集合
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FillPolyline(IList<Point2d> points)
		{
			if (points == null)
			{ return; }
			if (CurrentName != null)
			{
				base.FillPolyline(points);
				CommitPending();
			}
		}
		//填充多边形 不处理
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FillPolyline(IList<Point2d> points, int mode, double value)
		{ }
		//绘制圆 参数 圆心 半径
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawCircle(Point3d center, double radius)
		{
			// Circles with a radius below 1 are never forwarded, so an object that draws only such
			// circles is not captured. Example: radius 0.5 returns here even while a name is
			// active.
			if (radius >= 1)
			{
				if (CurrentName != null)
				{
					base.DrawCircle(center, radius);
					CommitPending();
				}
			}
		}
		//绘制实心圆 参数 圆心 半径
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FillCircle(Point3d center, double radius)
		{
			if (CurrentName != null)
			{
				base.FillCircle(center, radius);
				CommitPending();
			}
		}
		//绘制圆弧 参数 起点 终点 半径
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawArc(Point2d from, Point2d to, double radius, double value)
		{
			if (CurrentName != null)
			{
				base.DrawArc(from, to, radius, value);
				CommitPending();
			}
		}
		//绘制圆弧 参数 圆心 半径 开始角度 角度范围
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawArc(Point3d center, double radius, double startAngle, double sweepAngle, double factor = 1)
		{
			if (CurrentName != null)
			{
				// The factor argument is replaced by 1 when forwarding, so the base class always
				// receives a factor of 1.
				base.DrawArc(center, radius, startAngle, sweepAngle, 1);
				CommitPending();
			}
		}
		//绘制圆弧 参数 起点 终点 半径
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawArc(Point2d from, Point2d to, double radius)
		{
			if (CurrentName != null)
			{
				base.DrawArc(from, to, radius);
				CommitPending();
			}
		}
		//绘制圆柱 参数 圆心下 圆心上 半径 角度
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawCylinder(Point3d bottom, Point3d top, double radius, double angle)
		{ }
		//绘制多边形List 轮廓
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawPolygonList(PolygonList polygons, int mode)
		{ }
		//绘制多边形
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DrawPolygon(Polygon polygon, int mode)
		{ }
	}
}
