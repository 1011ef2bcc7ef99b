/*
 * Shows a small 7 by 7 grip panel that grows into a 100 by 210 menu when the mouse enters it and
 * shrinks back when it leaves. The menu has seven 30-unit rows drawn downward from the panel
 * origin, and each row has an icon and a label. `OnMouseMove` records the hovered row, `Draw`
 * highlights that row, and `OnMouseDown` acts on it. Row 0 removes the connection point whose
 * index is held in `Data` from the entity view. Rows 1 to 6 set that point's joint type and
 * recompute its length. Each change is wrapped in `StartEdit` and `EndEdit` and then followed by
 * `Invalidate`.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UtilityBeam;

namespace BeamGripPanels
{
	class TypeSelectorPanel : Snow.GripPanel
	{
		[MethodImpl(MethodImplOptions.NoInlining)] 
		bool IsExpanded()
		{
			// The expanded width is 100 and the collapsed width is 7, so any width above 20 means
			// the panel is expanded.
			return Width > 20;
		}

		[MethodImpl(MethodImplOptions.NoInlining)] 
		void SetExpanded(bool expanded)
		{
			// The expanded height of 210 is seven rows times the 30-unit `rowHeight`, and the
			// collapsed 7 by 7 size matches the size passed in the constructor.
			base.Height = expanded ? 210 : 7;
			base.Width = expanded ? 100 : 7; 
			
		}

		/// <summary>
		/// -1 matches no row index in `Draw`, so no row is highlighted until the mouse moves.
		/// </summary>
		int hoverRow = -1;
		//行高(不用设置)
		int rowHeight = 30;
		[MethodImpl(MethodImplOptions.NoInlining)] 
		public TypeSelectorPanel(Grand.Point2d position, int slot) : base(position, 7, 7, slot)
		{
			Alignment = 1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)] 
		protected override void Draw(Snow.Geometry geometry)
		{
			if (!IsExpanded())
			{
				base.Draw(geometry);
				return;
			}
			geometry.SetColor(Color.Teal);

			// The negative height fills downward from the origin, so row i spans y from -30·i to
			// -30·(i+1).
			geometry.FillRectangle(new Grand.Point2d(0, 0), Width, -Height);
			for (int i = 0; i < 7; i++)
			{
				if (i == hoverRow)
				{
					geometry.SetColor(Color.Sienna);

					// Draws the highlight before the row's divider, icon and label so they stay
					// visible on top of it.
					geometry.FillRectangle(new Grand.Point2d(0, -rowHeight * i), Width, -rowHeight);

				}
				geometry.SetColor(Color.Lime);

				geometry.DrawLine(new Grand.Point2d(0, -rowHeight * i), new Grand.Point2d(Width, -rowHeight * i));

				geometry.SetColor(Color.White);
				// This is the vertical middle of the row where the icon is drawn; for example, row
				// 2 gives -60 - 15 = -75.
				int centerY = -rowHeight * i - rowHeight / 2;
				string label = "";
				// Each case picks a label and draws an icon spanning roughly x 12 to 98; rows 0
				// and 6 add red strokes on top.
				switch (i)
				{
				case 0:
					label = StringResources.StringTable.GetString2(30338);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(12, centerY), 
							new Grand.Point2d(98, centerY)
						},
						2);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(40, centerY), 
							new Grand.Point2d(70, centerY)
						},
						6);
					// The red crossed strokes over the same bar icon used in row 3 set row 0 apart
					// as the removal row.
					geometry.SetColor(Color.Red);

					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(30, centerY+8), 
							new Grand.Point2d(80, centerY-8)
						},
						2);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(30, centerY-8), 
							new Grand.Point2d(80, centerY+8)
						},
						2);
					break;
				case 1:
					label = StringResources.StringTable.GetString2(30344);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(12, centerY), 
							new Grand.Point2d(33, centerY),
							new Grand.Point2d(38, centerY+3), 
							new Grand.Point2d(72, centerY+3)
						},
						2);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(98, centerY), 
							new Grand.Point2d(77, centerY),
							new Grand.Point2d(72, centerY-3), 
							new Grand.Point2d(38, centerY-3)
						},
						2);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(40, centerY+6), 
							new Grand.Point2d(40, centerY-6)
						},
						2);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(55, centerY+6), 
							new Grand.Point2d(55, centerY-6)
						},
						2);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(70, centerY+6), 
							new Grand.Point2d(70, centerY-6)
						},
						2);
					break;
				case 2:
					label = StringResources.StringTable.GetString2(30350);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(12, centerY), 
							new Grand.Point2d(98, centerY)
						},
						2);
					geometry.FillCircle(new Grand.Point3d(55, centerY, 0), 6);
					break;
				case 3:
					label = StringResources.StringTable.GetString2(30356);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(12, centerY), 
							new Grand.Point2d(98, centerY)
						},
						2);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(40, centerY), 
							new Grand.Point2d(70, centerY)
						},
						6);
					break;
				case 4:
					label = StringResources.StringTable.GetString2(30362);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(12, centerY), 
							new Grand.Point2d(98, centerY)
						},
						2);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(40, centerY), 
							new Grand.Point2d(70, centerY)
						},
						6);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(40, centerY-9), 
							new Grand.Point2d(70, centerY+9)
						},
						3);
					break;
				case 5:
					label = StringResources.StringTable.GetString2(30368);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(12, centerY), 
							new Grand.Point2d(38, centerY),
							new Grand.Point2d(72, centerY+5), 
						},
						3);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(98, centerY), 
							new Grand.Point2d(72, centerY),
							new Grand.Point2d(38, centerY-5), 
						},
						3);
					break;
				case 6:
					label = StringResources.StringTable.GetString2(30374);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(12, centerY), 
							new Grand.Point2d(38, centerY),
							new Grand.Point2d(72, centerY+5), 
						},
						3);
					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(98, centerY), 
							new Grand.Point2d(72, centerY),
							new Grand.Point2d(38, centerY-5), 
						},
						3);
					// Red marks the middle segment of the same icon that row 5 draws.
					geometry.SetColor(Color.Red);

					geometry.DrawPolyline(
						new List<Grand.Point2d>() {
							new Grand.Point2d(72, centerY+3), 
							new Grand.Point2d(38, centerY-3), 
						},
						3);
					break;
				}
				geometry.SetColor(Color.White);
				// The label starts at the left edge, 5 units below the row's top divider.
				geometry.DrawString(label, new Grand.Point3d(0, -rowHeight * i - 5,0), 20, 0, 0.6, 8);

			}

			//边框
			geometry.SetColor(Color.Lime);

			// The `true` argument closes the outline around the whole expanded panel.
			geometry.DrawPolyline(new Grand.Point2d[] {
				new Grand.Point2d(), 
				new Grand.Point2d(Width, 0), 
				new Grand.Point2d(Width, -Height), 
				new Grand.Point2d(0, -Height)},1,true
				);

		}

		[MethodImpl(MethodImplOptions.NoInlining)] 
		protected override bool OnMouseMove(int x, int y)
		{
			// Integer division maps y to a row; for example, y = 65 gives row 2. The method
			// returns true only when the hovered row changes.
			int index = y / rowHeight;
			if (hoverRow == index)
			{
				return false;
			}
			hoverRow = index;
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)] 
		protected override bool OnMouseEnter()
		{
			// Entering and leaving the panel switch it between the collapsed square and the full
			// menu by resizing it.
			SetExpanded(true);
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
			// Clicks on the collapsed square do nothing.
			if (!IsExpanded())
			{
				return false;
			}
			// `Data` holds this panel's index into `view.connPoints`.
			int index = (int)Data;
			RooGangJinGroupView view = (RooGangJinGroupView)Entity;

			if (hoverRow == 0)
			{
				StartEdit();
				view.RemoveConnPoint(index);
				EndEdit();
				Invalidate();
				return true;
			}
			ConnPoint connPoint = view.connPoints[index];
			// Rows 1 to 6 map to joint type values 0 to 5, so row 3 gives type 2; picking the type
			// the point already has changes nothing.
			int jointType = hoverRow - 1;
			if ((byte)connPoint.GetJointType() == jointType || index == -1)
			{
				return false;
			}
			StartEdit();
			connPoint.SetJointType((BeamJieTouEnum)(byte)jointType);
			BeamGangJinType baseType = view.GetBaseType();
			bool isLeft = baseType == BeamGangJinType.左腰筋;
			//这里的index其实是第几行，从上往下数第几个表示腰筋尺寸的节点
			connPoint.Length = (ushort)BeamSettings.GeometryHelpers.Setup.GetJointLength(
				connPoint.GetJointType(), 
				GarvoriaRooForm.CurrentData.BeamType, 
				isLeft, isLeft  && view.sizeType.Tier == 1, 
				connPoint.ResolveFitting(view.SizeInfo));

			// The updated point is written back inside the same edit bracket, so the type and the
			// length are stored together.
			view.connPoints[index] = connPoint;
			EndEdit();
			Invalidate();
			return true;
		}

	}

}
