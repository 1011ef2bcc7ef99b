/*
 * Comparison methods for sorting Text_Join items by their text position, and Point2d values along
 * one wall line; WallPointSorter reads its qiangL2ds and i fields, so both must be set before
 * ComparePoints is used.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Shape;

namespace CADDraw.Control
{
	public partial class DwgTool : System.Windows.Forms.UserControl
	{
		private sealed partial class TextJoinSorter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal int CompareByX(Text_Join a, Text_Join b)
			{
				return a.Text.Position.X.CompareTo(b.Text.Position.X);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal int CompareByY(Text_Join a, Text_Join b)
			{
				return a.Text.Position.Y.CompareTo(b.Text.Position.Y);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal int CompareByYDescending(Text_Join a, Text_Join b)
			{
				// Arguments are swapped so larger Y sorts first, e.g. Y values 1, 5, 3 sort as 5,
				// 3, 1.
				return b.Text.Position.Y.CompareTo(a.Text.Position.Y);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal int CompareByXAscending(Text_Join a, Text_Join b)
			{
				// Gives the same ordering as CompareByX.
				return a.Text.Position.X.CompareTo(b.Text.Position.X);
			}
		}

		private sealed class WallPointSorter
		{
			public List<LineS2d_Q> qiangL2ds;

			public int i;

			public Comparison<Point2d> pointComparison;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public WallPointSorter()
			{
				LZdSPFhYISbVawCoQw.x2hTUDyALLNkCW3PoI.J3t2Eniz0nCPw();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal int ComparePoints(Point2d a, Point2d b)
			{
				int result;
				// A false flag on line i orders points by Y, otherwise by X; i must index
				// qiangL2ds.
				if (!qiangL2ds[i].vDL5l0Nvfp)
				{
					result = a.Y.CompareTo(b.Y);
				}
				else
				{
					Point2d point2d = a;
					double x = point2d.X;
					point2d = b;
					result = x.CompareTo(point2d.X);
				}
				return result;
			}
		}
	}
}
