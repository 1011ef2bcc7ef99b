/*
 * Hover panel that starts as a 10 by 10 grip and expands on a click into a 70 by 60 box with two
 * 30-unit rows. Mouse moves record the row under the pointer so Draw can highlight it. A click on
 * the expanded panel stores the matching ShowConverter.StandardValues entry into a PullHook held
 * as Data, between StartEdit and EndEdit, then invalidates the panel. Leaving the panel collapses
 * it again.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using Grand;
using Snow;
using ZhuangGouJian;

namespace HoverPanels
{
	class SelectionPanel : GripPanel
	{
		/// <summary>
		/// Row under the pointer, or -1 before the first move; Draw highlights it and OnMouseDown
		/// uses it as the index into StandardValues.
		/// </summary>
		int hoverIndex;
		int rowHeight;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SelectionPanel(Point2d location, object data) :base(location,10,10,data)
		{
			hoverIndex = -1;
			rowHeight = 30;
			// GripAlignment.Right | Down (declared nowhere): the panel opens right of and below Location,
			// in Snow's codes left edge (0) | top edge (2 << 2).
			Alignment = 2 << 2;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		bool IsExpanded() { return Width > 20; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		void SetExpanded(bool expanded)
		{
			Height = expanded ? 60 : 10;
			Width = expanded ? 70 : 10;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Draw(Geometry geometry)
		{
			if (!IsExpanded())
			{
				base.Draw(geometry);
			}
			else
			{
				geometry.SetColor(Color.Teal);
				// Heights are passed as negative values, so the box and rows extend downward from
				// the origin; row r spans y from -30r to -30(r+1).
				geometry.FillRectangle(new Point2d(), Width, -Height);

				for (int row = 0; row < 2; row++)
				{
					if (row == hoverIndex)
					{
						geometry.SetColor(Color.Sienna);
						geometry.FillRectangle(new Point2d(0, -rowHeight * row), Width, -rowHeight);
					}

					geometry.SetColor(Color.Lime);
					geometry.DrawLine(new Point2d(0, -rowHeight * row), new Point2d(Width, -rowHeight * row));

					geometry.SetColor(Color.White);
					geometry.SetColor(Color.White);
					// The label sits at x 35, the middle of the 70-wide panel, and halfway down
					// its row.
					geometry.DrawString(row == 0 ? StringTable.ResourceStrings.GetString(2636) : StringTable.ResourceStrings.GetString(2626), new Point3d(35, -rowHeight * (row + 0.5), 0), 20, 0, 0.8, 1 /* AlignmentType.BC: bottom centre */);
				}

				geometry.SetColor(Color.Lime);
				geometry.DrawPolyline((IList<Point2d>)new Point2d[] { new Point2d(), new Point2d(Width, 0), new Point2d(Width, -Height), new Point2d(0, -Height) }, 1, true);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override bool OnMouseMove(int x, int y)
		{
			// Integer division maps y 0–29 to row 0 and y 30–59 to row 1. The method returns false
			// while the pointer stays in the same row and true only when the row changes.
			int row = y / rowHeight;
			if (hoverIndex == row) return false;
			hoverIndex = row;
			return true;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool OnMouseLeave()
        {
            SetExpanded(false);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		protected override bool OnMouseDown(int x, int y)
		{
			if (!IsExpanded())
			{
				SetExpanded(true);
				// The first click only expands the panel and returns false, so no value is applied
				// until a later click on a row.
				return false;
			}

			StartEdit();

			if (Data is ZhuangGouJian.PullHook)
			{
				var hook = (ZhuangGouJian.PullHook)Data;
				hook.ShowDian = ShowConverter.StandardValues[hoverIndex];
			}

			EndEdit();
			Invalidate();
			return true;
		}
	}
}
