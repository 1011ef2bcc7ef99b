using System.Collections.Generic;
using Snow;
using System.Runtime.CompilerServices;

namespace PillarProject
{
	/// <summary>
	/// 基础剪力墙类
	/// </summary>
	class WallIronSteelBase
	{
		/// <summary>
		/// 定位点集合
		/// </summary>
		Snow.PolyPoint[] mPts;

		/// <summary>
		/// 构造函数
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal WallIronSteelBase()
		{
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal WallIronSteelBase(List<PolyPoint> pts)
		{
			// The points are copied into an array, so later edits to the list do not change the
			// outline.
			mPts = pts.ToArray();
		}

		/// <summary>
		/// 绘制方法
		/// </summary>
		/// <param name="g"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Draw(Snow.Geometry g)
		{
			// mPts stays null when the parameterless constructor was used.
			g.DrawPolyline(mPts, 1, false);
		}

	}
}
