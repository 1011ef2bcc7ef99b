/*
 * Models a rectangular pier outline with an optional sloped flange band ("wing") around it. The
 * class derives horizontal bar counts, lengths and end shapes, draws the plan and section with
 * dimensions, takes edits back through numbered text ids and checkbox grips, exports schedule
 * rows, and saves itself in a versioned binary layout. Every edit path (ReceiveInput,
 * MoveGripPoints, BF2) ends in Calculate, which refills _SideCount, _JB2Data, _JB3Data, _EndA and
 * _EndB. Draw and WriteSheet only read those results. Dimension edits keep EndLevel constant, and
 * ReadFiele must read fields in the order WriteFiele writes them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Grand;
using Snow;
using System.Drawing;

namespace EvroZo
{
	/// <summary>
	/// Edit ids that Draw assigns with EditText come back as the int data of ReceiveInput, so the
	/// numbers used in both methods must stay in step.
	/// </summary>
	public class ColumnPier_1:Entity
	{
		/// <summary>
		/// Set through edit id 2; ReceiveInput rejects values under 50.
		/// </summary>
		int _Width=2000;//宽度

		int _Height=2000;//高度

		/// <summary>
		/// Index 0 is the flat band height in the section (edit id 5); index 1 is the sloped band
		/// rise (edit id 4). The rise pairs with _Wing to give the slope direction used everywhere.
		/// </summary>
		int[] _BF=new int[]{200,400};

		/// <summary>
		/// Drives the mode: above 50 the bars follow the slope (IsCalculate); at 0 no flange is
		/// drawn and straight L-shaped ends are used.
		/// </summary>
		int _Wing=400;//翼缘宽

		/// <summary>
		/// Set when the pier is placed; only Transform moves it afterwards.
		/// </summary>
		Point2d _Origin;

		/// <summary>
		/// Cover distance along the slope normal, shown under 单筋数 with edit id 8; input is accepted
		/// only from 10 to 70.
		/// </summary>
		int _T1=40;

		/// <summary>
		/// Accepted only from 0 to 50 through BF2, and subtracted from the clear lengths in the
		/// flat-end branches of Calculate.
		/// </summary>
		int _BF2Add;//直角水平筋再扣除

		/// <summary>
		/// Toggled by grip data 1; replaces the computed ends with fixed shapes and adds tie bars
		/// in Draw and WriteSheet.
		/// </summary>
		bool _HasTie;

		/// <summary>
		/// 0, 1 or 2, set by grips 2 and 4. It is written to the file as a single byte.
		/// </summary>
		int _Side=0;

		/// <summary>
		/// Toggled by grip 3. When set, bars are spread evenly over the slope; when clear, they
		/// start at the first margin and use the fixed spacing.
		/// </summary>
		bool _IsDrawslash;

		int _DrawsSuo=300;  //拉筋弯钩大小

		/// <summary>
		/// Index 0 receives the projected slope angle from Calculate, and index 1 is the sloped leg
		/// length that EndLevel reads and writes.
		/// </summary>
		SteelEnd _SteelEnd = SteelEnd.NewEnd("ZL(315°190)");

		/// <summary>
		/// Both ends are overwritten by every Calculate, so edits made to them directly last only
		/// until the next recompute.
		/// </summary>
		SteelEnd _EndA = SteelEnd.NewEnd("ZL(315°90)");

		SteelEnd _EndB = SteelEnd.NewEnd("L(0°135)");

		/// <summary>
		/// Flange bar spec (label 翼缘水平筋, edit id 9), built from text by explicit conversion. _JB3
		/// is the web spec (腹板水平筋, edit id 10).
		/// </summary>
		JB_2ZJ_JJ _JB2=(JB_2ZJ_JJ)"3@2180/2620";

		JB_2ZJ_JJ _JB3=(JB_2ZJ_JJ)"3@2180/2620";

		/// <summary>
		/// Override specs set through edit ids 30/31. They are reset to null whenever they equal
		/// the base spec, so non-null always means a real difference.
		/// </summary>
		JB_2ZJ_JJ? _FOJB2;

		JB_2ZJ_JJ? _FOJB3;

		//0 根数 1 长度 2 另一长度
		int[] _JB2Data=new int[]{3,2180,2620};

		/// <summary>
		/// Same layout as _JB2Data. A count of -1 marks "no web bars", set by Calculate in flat
		/// mode with _Side 0 and checked by WriteSheet.
		/// </summary>
		int[] _JB3Data=new int[]{3,2180,2620};

		/// <summary>
		/// Index 0 counts bars along the height and index 1 along the width; both come from GetSL
		/// in Calculate.
		/// </summary>
		int[] _SideCount=new int[]{14,14};

		/// <summary>
		/// Drawing number (edit id 6); blank input is rejected. WriteSheet puts it into column 0 of
		/// the first row.
		/// </summary>
		string _Rack="E3";//图号

		/// <summary>
		/// Piece count (edit id 7, must be at least 1). Schedule quantities get a "·n" suffix when
		/// it exceeds 1.
		/// </summary>
		int _Number=1;

		/// <summary>
		/// Index 0 is the first bar offset (0 means use the bar spacing) and index 1 is the end
		/// clearance. Edit ids 20/21 accept values above 30 and cap them at 200.
		/// </summary>
		ushort[] _Margins=new ushort[]{0,50};

		/// <summary>
		/// Runs Calculate so the derived arrays match the default dimensions before the first Draw.
		/// </summary>
		public ColumnPier_1()
		{
			Calculate();
		}

		/// <summary>
		/// Wings of 50 or less use the flat-bar layout instead of sloped bars.
		/// </summary>
		bool IsCalculate()
		{
			return _Wing > 50;
		}

		[DisplayName("直角水平筋再扣除")]
		[Category("水平筋")]
		[EntityAttribute(Matching=true)]
		public int BF2
		{
			get
			{
				return _BF2Add;
			}
			set
			{
				// Out-of-range or unchanged values are ignored silently, which avoids an unneeded
				// recompute.
				if(value >= 0&& value <= 50 && value != _BF2Add)
				{
					_BF2Add = value;
					Calculate();
				}
			}
		}

		/// <summary>
		/// 计算所有部分的数据
		/// </summary>
		void Calculate()
		{
			// k is the unit direction up the slope (run _Wing, rise _BF[1]). With the defaults
			// (400, 400), k ≈ (0.707, 0.707) and the stored angle rounds to 45.
			Vector2d k = new Vector2d(_Wing, _BF[1]).Normal();
			_SteelEnd[0] = (int)System.Math.Round(k.Angle() / System.Math.PI * 180);		//得到钢筋在底面上的投影的角度

			// Cover offset scaled by _T1. Its X part is added on both sides of each overall
			// dimension below.
			Vector2d Home = Vector2d.OffSet(new Vector2d(-1, 0), k) * _T1;

			// Side bar counts use the width or height grown by the cover on both sides, with the
			// spec spacing and a 0.3 tolerance.
			_SideCount[0] = UtilityB.GetSL((int)(_Height + Home.X * 2), _JB2.JJ, 0.3);
			_SideCount[1] = UtilityB.GetSL((int)(_Width + Home.X * 2), _JB3.JJ, 0.3);

			Point2d p = new Point2d(Home.X, Home.Y);
			// TempL is where the cover line along the slope reaches y = _BF[1], the top of the
			// sloped band.
			var TempL = new Line2d(p, k).IntersectPoint(new Line2d(new Point2d(0, _BF[1]), Vector2d.XAxis));
			double spacing = _JB3.JJ;
			double tempJ = _Margins[0] == 0 ? spacing : _Margins[0];
			// J is the length along the slope from the cover point to the top, less the end
			// clearance. In fixed-spacing mode the first offset is also taken out.
			double J = k * (TempL - p) - _Margins[1];
			if (!_IsDrawslash)
			{
				J = J - tempJ;
			}
			var tempJ1 = J;
			// In even mode the usable length is projected onto X, reduced by one spacing, and
			// clamped at 0 so GetFrozenNumberA never sees a negative size.
			if (_IsDrawslash)
			{
				tempJ1 = k.X * J;
				tempJ1 = tempJ1 - spacing;
				if (tempJ1 < 0)
				{
					tempJ1 = 0;
				}
			}
			// An override spec, when present, supplies the flange spacing. The value written back
			// into spacing2 is not read later.
			JB_2ZJ_JJ jb2 = _FOJB2 == null ? _JB2 : _FOJB2.Value;
			double spacing2 = jb2.JJ;
			var tempN = GetFrozenNumberA(tempJ1, k, ref spacing2);
			// In even mode the first offset becomes an equal share: J split into tempN + 1 parts.
			if (_IsDrawslash)
			{
				tempJ = J / (tempN + 1);
			}

			// The extra bars plus the first one.
			_JB2Data[0] = tempN + 1;	//为水平钢筋根数
			// First bar length: the dimension plus cover on both sides plus twice the horizontal
			// reach of the first offset, rounded to the nearest 10 (for example 2123.4 becomes
			// 2120).
			_JB2Data[1] = _JB2Data[2] = (int)System.Math.Round((Home.X * 2 + _Width + (k * tempJ).X * 2) / 10) * 10;
			if (tempN > 0)
			{
				// With more than one bar, the second length is measured to the last bar at the top
				// of the slope, less the clearance.
				_JB2Data[2] = (int)System.Math.Round((Home.X * 2 + _Width + (TempL.X - p.X - (k * _Margins[1]).X) * 2) / 10) * 10;
			}
			// Lengths within 20 of each other count as one length; a 0 in index 2 means "single
			// length" to Draw and WriteSheet.
			if (System.Math.Abs(_JB2Data[2] - _JB2Data[1]) < 20)
			{
				_JB2Data[2] = 0;
			}

			// Flat mode builds fixed end shapes instead of deriving them from the slope; a _Side
			// above 0 picks the longer hook.
			if (!IsCalculate())
			{
				_EndB = null;
				_EndA = SteelEnd.NewEnd("ZL(315°90)");
				if (_Side > 0)
				{
					_EndA = SteelEnd.NewEnd("ZL(315°270)");
				}

				if (_Wing == 0)
				{
					// Clear length is the height less 2·_T1, twice the larger ZJ1 of the two
					// specs, and _BF2Add. With the defaults this is 2000 − 80 − 2·ZJ1.
					_EndB = SteelEnd.NewEnd(string.Format("L({0}°90)", _Height - _T1 * 2 - System.Math.Max(_JB2.ZJ1, _JB3.ZJ1) * 2f - _BF2Add));
					_JB2Data[1] = (int)(_Width - _T1 * 2 - System.Math.Max(_JB2.ZJ1, _JB3.ZJ1) * 2f - _BF2Add);
					_JB2Data[2] = 0;
				}
				else
				{
					// The height–width difference turns the width-based lengths into the leg
					// lengths along the other side.
					int hg = _Height - _Width;
					_EndB = SteelEnd.NewEnd(string.Format("L({0}°{1}°90)", _JB2Data[1] + hg, _JB2Data[2] == 0 ? 0 : _JB2Data[2] + hg));
				}

				if (_Side > 0)
				{
					_EndB = SteelEnd.NewEnd("L(0°135)");
				}
			}
			else
			{
				// Sloped mode copies _SteelEnd. Index 1 is shortened by the first offset and index
				// 2 by the distance to the last bar; a single bar clears index 2.
				_EndA = SteelEnd.Copy(_SteelEnd);
				int hg = _EndA[1];
				_EndA[1] = hg - (int)tempJ;			//上调长度
				_EndA[2] = hg - (int)(_IsDrawslash ? J : tempJ + J);
				if (_JB2Data[0] < 2)
				{
					_EndA[2] = 0;
				}
			}

			JB_2ZJ_JJ jb3 = _FOJB3 == null ? _JB3 : _FOJB3.Value;
			double spacing3 = jb3.JJ;
			// tempJ1 is recomputed only when the web spacing differs; otherwise the flange value
			// from the even-mode block is reused.
			if (_IsDrawslash && spacing3 != spacing)
			{
				tempJ1 = k.X * J;
				tempJ1 = tempJ1 - spacing3;
				if (tempJ1 < 0)
				{
					tempJ1 = 0;
				}
			}
			var tempN3 = GetFrozenNumberA(tempJ1, k, ref spacing3);
			if (_IsDrawslash)
			{
				tempJ = J / (tempN3 + 1);
			}
			_JB3Data[0] = tempN3 + 1;
			// Same length rule as the flange, but based on the height.
			_JB3Data[1] = _JB3Data[2] = (int)System.Math.Round((Home.X * 2 + _Height + (k * tempJ).X * 2) / 10) * 10;				//得到水平钢筋长度
			if (tempN3 > 0)
			{
				_JB3Data[2] = (int)System.Math.Round((Home.X * 2 + _Height + (TempL.X - p.X - (k * _Margins[1]).X) * 2) / 10) * 10;
			}
			if (System.Math.Abs(_JB3Data[2] - _JB3Data[1]) < 20)
			{
				_JB3Data[2] = 0;
			}

			// In flat mode with a side option and a single length, the web length uses the same
			// clear-length formula as the flange.
			if (_JB3Data[2] == 0 && _Side != 0 && !IsCalculate())
			{
				_JB3Data[1] = (int)(_Height - _T1 * 2 - System.Math.Max(_JB2.ZJ1, _JB3.ZJ1) * 2f - _BF2Add);
			}
			// Flat mode stops here, keeping _EndB from the earlier block. With _Side 0 the web
			// arrays are zeroed and flagged with -1.
			if (!IsCalculate())
			{
				if (_Side == 0)
				{
					_JB3Data[1] = _JB3Data[2] = 0;
					_JB3Data[0] = -1;
				}
				return;
			}

			// Sloped mode: the web end comes from the same copy-and-shorten rule as _EndA.
			_EndB = SteelEnd.Copy(_SteelEnd);
			int hg3 = _EndB[1];
			_EndB[1] = hg3 - (int)tempJ;
			_EndB[2] = hg3 - (int)(_IsDrawslash ? J : tempJ + J);
			if (_JB3Data[0] < 2)
			{
				_EndB[2] = 0;
			}

			// Ties replace both computed ends with fixed shapes; _EndB carries the web lengths in
			// its text.
			if (_HasTie)
			{
				_EndA = SteelEnd.NewEnd("L(315°100)");
				_EndB = SteelEnd.NewEnd(string.Format("L({0}°{1}°90)", _JB3Data[1], _JB3Data[2]));
				if (_Side > 0)
				{
					_EndA = SteelEnd.NewEnd("L(315°145°90°20°20)");
					_EndB = SteelEnd.NewEnd("L(0°135)");
				}
			}
		}

		/// <summary>
		/// Draws everything relative to _Origin: plan outline and flange, editable dimensions, the
		/// section, text fields, then the bars in red. Overridden specs are drawn in OrangeRed.
		/// Each EditText id ties the next text to a ReceiveInput branch.
		/// </summary>
		public override void Draw(Geometry g)
		{
			double a = _Width / 2;
			//绘制立面
			g.PushMatrix();
			g.Translated(_Origin.To3d());

			// Inner rectangle spans x from −a to a and y from 0 to _Height.
			g.DrawLine(-a, 0, a, 0);
			g.DrawLine(a, 0, a, _Height);
			g.DrawLine(a, _Height, -a, _Height);
			g.DrawLine(-a, _Height, -a, 0);

			//绘制翼缘
			if (_Wing > 0)
			{
				// Outer rectangle grows by _Wing on every side, and the four diagonals join outer
				// corners to inner corners.
				g.DrawLine(-a - _Wing, -_Wing, a + _Wing, -_Wing);
				g.DrawLine(a + _Wing, -_Wing, a + _Wing, _Height + _Wing);
				g.DrawLine(a + _Wing, _Height + _Wing, -a - _Wing, _Height + _Wing);
				g.DrawLine(-a - _Wing, _Height + _Wing, -a - _Wing, -_Wing);

				g.DrawLine(-a - _Wing, -_Wing, -a, 0);
				g.DrawLine(a + _Wing, -_Wing, a, 0);
				g.DrawLine(a + _Wing, _Height + _Wing, a, _Height);
				g.DrawLine(-a - _Wing, _Height + _Wing, -a, _Height);
			}

			DimType _DimType = new DimType();
			_DimType.ArrowType = DimArrowType.OpenArrow;
			_DimType.TextHeight = 100;
			_DimType.ArrowSize = 50;

			// hg1 is the 90° rotation for vertical dimensions. The dimension baseline sits 200
			// below the outline, plus the wing when present.
			double hg1 = System.Math.PI / 2;
			double hg2 = -200;
			//标注
			if (_Wing > 0)
			{
				hg2 -= _Wing;
			}

			// Ids 1, 2 and 3 edit wing, width and height.
			g.EditText(1);
			Geometry.DrawRotatedDim(g, _DimType, new Point2d(-a - _Wing, hg2), new Point2d(-a, hg2), new Point2d(-a, hg2 - 300), null, 0);
			g.EditText(2);
			Geometry.DrawRotatedDim(g, _DimType, new Point2d(-a, hg2), new Point2d(a, hg2), new Point2d(a, hg2 - 300), null, 0);
			g.EditText(1);
			Geometry.DrawRotatedDim(g, _DimType, new Point2d(a, hg2), new Point2d(a + _Wing, hg2), new Point2d(a + _Wing, hg2 - 300), null, 0);

			var hg2_1 = -a - _Wing - 200;
			g.EditText(1);
			Geometry.DrawRotatedDim(g, _DimType, new Point2d(hg2_1, -_Wing), new Point2d(hg2_1, 0), new Point2d(hg2_1 - 300, 0), null, hg1);
			g.EditText(3);
			Geometry.DrawRotatedDim(g, _DimType, new Point2d(hg2_1, 0), new Point2d(hg2_1, _Height), new Point2d(hg2_1 - 300, _Height), null, hg1);

			g.EditText(1);
			Geometry.DrawRotatedDim(g, _DimType, new Point2d(hg2_1, _Height), new Point2d(hg2_1, _Height + _Wing), new Point2d(hg2_1 - 300, _Height + _Wing), null, hg1);

			// The section is drawn 1000 further down: a top line, the flat band of depth _BF[0],
			// then sloped faces of depth _BF[1] down to the inner width.
			hg2 -= 1000;

			var hg2_2 = hg2 - _BF[0];
			var hg2_3 = hg2_2 - _BF[1];
			g.DrawLine(-a - _Wing - _BF[1], hg2, a + _Wing + _BF[1], hg2);
			g.DrawLine(-a - _Wing - _BF[1], hg2_2, -a - _Wing, hg2_2);
			g.DrawLine(a + _Wing + _BF[1], hg2_2, a + _Wing, hg2_2);

			g.DrawLine(-a - _Wing, hg2_2, -a, hg2_3);
			g.DrawLine(a + _Wing, hg2_2, a, hg2_3);
			g.DrawLine(-a, hg2_3, a, hg2_3);

			// Id 4 edits _BF[1] and id 5 edits _BF[0].
			g.EditText(4);
			Geometry.DrawRotatedDim(g, _DimType, new Point2d(hg2_1, hg2_3), new Point2d(hg2_1, hg2_2), new Point2d(hg2_1 - 300, hg2_2), null, hg1);

			g.EditText(5);
			Geometry.DrawRotatedDim(g, _DimType, new Point2d(hg2_1, hg2_2), new Point2d(hg2_1, hg2), new Point2d(hg2_1 - 300, hg2), null, hg1);

			hg2 += 300;
			g.EditText(6);
			g.DrawString(_Rack, (new Point3d(0, hg2, 0)), (300.0), (0.0), (0.7), (1));

			hg2 -= 200;
			g.DrawString(("件数"), (new Point3d(-200, hg2, 0.0)), (100.0), (0.0), (0.7), (2));
			g.EditText(7);
			g.DrawString(_Number.ToString(), (new Point3d(-200, hg2, 0.0)), (100.0), (0.0), (0.7), (0));

			g.DrawString(("单筋数"), (new Point3d(300, hg2, 0.0)), (100.0), (0.0), (0.7), (2));
			g.EditText(8);
			g.DrawString((_T1.ToString()), (new Point3d(300, hg2, 0.0)), (100.0), (0.0), (0.7), (0));

			hg2 -= 250;
			g.DrawString(("翼缘水平筋"), (new Point3d(0, hg2, 0.0)), (100.0), (0.0), (0.7), (2));
			g.EditText(9);
			g.DrawString(_JB2.RepString, (new Point3d(0, hg2, 0.0)), (100.0), (0.0), (0.7), (0));

			hg2 -= 130;
			g.DrawString(("腹板水平筋"), (new Point3d(0, hg2, 0.0)), (100.0), (0.0), (0.7), (2));
			g.EditText(10);
			g.DrawString(_JB3.RepString, (new Point3d(0, hg2, 0.0)), (100.0), (0.0), (0.7), (0));

			g.SetColor(Color.Red);

			// Direction used to inset bar ends by _T1 from the section corners.
			var slope = Vector2d.OffSet(new Vector2d(-_Wing, _BF[1]).Normal(), Vector2d.XAxis);
			//水平钢筋绘制
			var hg2_4 = new Point2d(-a, hg2_3) + slope * _T1;
			var hg2_5 = new Point2d(-hg2_4.X, hg2_4.Y);
			DrawBar(g, _SteelEnd, _SteelEnd, hg2_4, hg2_5, 0, "", "", null);

			// dir runs up the left sloped face. hcub is the distance along it that reaches y =
			// hg2_2, so hg2_8 is where the slope meets the flat band.
			Vector2d dir = new Vector2d(-_Wing, _BF[1]).Normal();
			Point2d hg2_8 = new Point2d(0, hg2_2);
			double hcub = (hg2_2 - hg2_4.Y) / dir.Y;
			hg2_8.X = hg2_4.X + dir.X * hcub;
			// Flat mode takes the spacing from _FOJB2 or _JB3, and sloped mode from _FOJB3 or
			// _JB3.
			double spacing = !IsCalculate() ? (_FOJB2 == null ? _JB3.JJ : _FOJB2.Value.JJ) : (_FOJB3 == null ? _JB3.JJ : _FOJB3.Value.JJ);
			double first = _Margins[0] == 0 ? spacing : _Margins[0];
			double length = dir * (hg2_8 - hg2_4) - _Margins[1];
			if (!_IsDrawslash)
				length -= first;
			var ky = length;
			// dir points left here, so −dir.X gives the positive horizontal projection, matching
			// k.X in Calculate.
			if (_IsDrawslash)
			{
				ky = -dir.X * length;
				ky -= first;
				if (ky < 0)
				{
					ky = 0;
				}
			}
			// count + 1 bar dots are drawn. In fixed mode they step by the spacing that
			// GetFrozenNumberA writes back.
			int count = GetFrozenNumberA(ky, dir, ref spacing);
			if (_IsDrawslash)
			{
				spacing = length / (count + 1);
			}
			Point2d hg2_10, pos;
			if (!_IsDrawslash)
			{
				// Fixed mode puts the first dot at the first offset, then dimensions the first
				// offset (id 20) and the end clearance (id 21).
				hg2_10 = hg2_4 + dir * first;
				pos = hg2_10;
				g.FillCircle((pos - dir.Rotate90() * 25).To3d(), 15);
				for (int idx = 0; idx < count; idx++)
				{
					pos = pos + dir * spacing;
					g.FillCircle((pos - dir.Rotate90() * 25).To3d(), 15);
				}

				g.EditText(20);
				Geometry.DrawRotatedDim(g, _DimType, hg2_4, hg2_10, hg2_4 - dir.Rotate90() * 200, (_Margins[0] == 0 ? _JB3.JJ : _Margins[0]).ToString(), dir.Angle());

				g.EditText(21);
				Geometry.DrawRotatedDim(g, _DimType, pos, hg2_8, pos - dir.Rotate90() * 200, _Margins[1].ToString(), dir.Angle());
			}
			else
			{
				// Even mode starts one equal step up the slope, and only the end clearance is
				// editable.
				hg2_10 = hg2_4 + dir * spacing;
				pos = hg2_10;
				g.FillCircle((pos - dir.Rotate90() * 25).To3d(), 15);
				for (int idx = 0; idx < count; idx++)
				{
					pos = pos + dir * spacing;
					g.FillCircle((pos - dir.Rotate90() * 25).To3d(), 15);
				}

				g.EditText(21);
				Geometry.DrawRotatedDim(g, _DimType, pos, hg2_8, pos - dir.Rotate90() * 200, _Margins[1].ToString(), dir.Angle());
			}

			JB_2ZJ_JJ jb = _FOJB2 == null ? _JB2 : _FOJB2.Value;

			if (_FOJB2 != null)
			{
				g.SetColor(Color.OrangeRed);
			}

			// Flat mode or ties: the flange bar is drawn above the plan, with length _JB2Data[1]
			// pulled back from the right. The count is doubled when _Side is 0 in flat mode.
			if (!IsCalculate() || _HasTie)
			{
				if (_FOJB2 == null)
				{
					jb = _JB2.ZJ1 >= _JB3.ZJ1 ? _JB2 : _JB3;
				}
				hg2_5 = new Point2d(a, _Height + _EndA[1] + 200 + _Wing);
				if (_Side == 0)
				{
					hg2_5.X = hg2_5.X + (400 + _Wing);
				}
				hg2_4 = new Point2d(hg2_5.X - _JB2Data[1], hg2_5.Y);

				if (_Side > 0)
				{
					hg2_5.Y = hg2_5.Y + 200;
					hg2_4 = new Point2d(hg2_5.X - _Width, hg2_5.Y);
				}
				if (_Side > 0 && _FOJB2 == null)
				{
					jb = _JB2;
				}
				// Label shows count + spec, and the length as "L1xL2" only when two different
				// lengths exist. Id 30 edits the flange override.
				DrawBar(g, _EndA, _EndB, hg2_4, hg2_5, 1, (_JB2Data[0] * ((_Side > 0 || IsCalculate()) ? 1 : 2)) + jb.RepString, _JB2Data[1].ToString() + ((_JB2Data[0] == 1 || _JB2Data[2] == 0) ? "" : "x" + _JB2Data[2]), 30);

				if (_Side > 0)
				{
					// With a side option, a vertical web bar is added to the right of the plan (id
					// 31).
					hg2_5 = new Point2d(a + 600 + _Wing, _Height);
					hg2_4 = new Point2d(hg2_5.X, hg2_5.Y - _Height);
					JB_2ZJ_JJ jb3 = _FOJB3 == null ? _JB3 : _FOJB3.Value;
					DrawBar(g, _EndA, _EndB, hg2_5, hg2_4, 1, _JB3Data[0] + jb3.RepString, _JB3Data[1].ToString() + ((_JB3Data[0] == 1 || _JB3Data[2] == 0) ? "" : "x" + _JB3Data[2]), 31);
				}
			}
			else
			{
				// Sloped mode without ties draws the flange bar across the upper part of the plan,
				// using _EndA at both ends.
				hg2_4 = new Point2d(-a, _Height - Math.Max(300, _Height * 0.1)) + slope * _T1;
				hg2_5 = new Point2d(-hg2_4.X, hg2_4.Y);

				DrawBar(g, _EndA, _EndA, hg2_4, hg2_5, null, _JB2Data[0] + jb.RepString, _JB2Data[1].ToString() + ((_JB2Data[0] == 1 || _JB2Data[2] == 0) ? "" : "x" + _JB2Data[2]), 30);
			}

			g.SetColor(Color.Red);
			// Side bars sit at max(300, 10% of the dimension): for a height of 2000 that is 300,
			// since 200 is smaller.
			hg2_4 = new Point2d(-a, _Height - Math.Max(300, _Height * 0.1)) + slope * _T1;
			hg2_5 = new Point2d(-hg2_4.X, hg2_4.Y);
			hg2_4.Y = hg2_5.Y = Math.Max(300, _Height * 0.1);

			// The length label is the drawn length itself, not a value from Calculate.
			DrawBar(g, _SteelEnd, _SteelEnd, hg2_4, hg2_5, null, _SideCount[0] + _JB2.RepString, ((int)(hg2_5.X - hg2_4.X)).ToString(), null);

			JB_2ZJ_JJ jb3b = _FOJB3 == null ? _JB3 : _FOJB3.Value;
			hg2_4 = new Point2d(a - Math.Max(300, _Width * 0.1), 0) + slope.Rotate90() * _T1;
			hg2_5 = new Point2d(hg2_4.X, _Height - hg2_4.Y);
			DrawBar(g, _SteelEnd, _SteelEnd, hg2_4, hg2_5, null, _SideCount[1] + _JB3.RepString, ((int)(hg2_5.Y - hg2_4.Y)).ToString(), null);

			// The web sloped bar reuses the vertical position, moved to the left side, and is
			// drawn only in sloped mode without ties.
			hg2_4.X = hg2_5.X = -a + Math.Max(300, _Width * 0.1);
			if (_FOJB3 != null)
			{
				g.SetColor(Color.OrangeRed);
			}
			if (IsCalculate() && !_HasTie)
			{
				DrawBar(g, _EndB, _EndB, hg2_4, hg2_5, null, _JB3Data[0] + jb3b.RepString, _JB3Data[1].ToString() + (_JB3Data[2] == 0 ? "" : "x" + _JB3Data[2]), 31);
			}

			//拉筋
			if (_HasTie && _Wing > 50)
			{
				// Tie bars are traced in 3D from z = _T1 at the inner corner up to z = _BF[1] on
				// the outer flange, then projected into the plan.
				slope = new Vector2d(_Wing, _BF[1]).Normal();
				Vector2d offset = Vector2d.OffSet(new Vector2d(-1, 0), slope) * _T1;
				double rise = slope.Y * _SteelEnd[1];
				hcub = _T1 / slope.Y;
				double shift = slope.X * hcub - offset.X;
				int step = Math.Max(_JB2.JJ, _JB3.JJ);
				Point3d bottom = new Point3d(-a + Math.Abs(offset.X), _Height - Math.Abs(offset.X), _T1);
				Point3d top = new Point3d(-a - _Wing + shift, _Height + _Wing - shift, _BF[1]);
				Vector3d way = (top - bottom).Normal();
				// hcub scales the unit direction so the bar climbs exactly the vertical rise of
				// the sloped leg.
				hcub = rise / way.Z;
				Point2d[] line = new Point2d[3];
				line[1] = bottom.To2d();
				line[2] = (bottom + way * hcub).To2d();
				// 0.7071 ≈ cos 45°, so the hook runs at 45° down-right with length _DrawsSuo.
				double hook = 0.7071 * _DrawsSuo;
				line[0] = line[1] + new Vector2d(hook, -hook);
				g.DrawPolyline(line, 1, false);
				// number = (wing − shift) / step, truncated. Each round moves the top by one
				// spacing and the bottom by 40, then draws the bar and its mirror about the corner
				// diagonal.
				int number = (int)((_Wing - shift) / step);
				double topX = top.X;
				double bottomX = bottom.X;
				for (int idx = 0; idx < number; idx++)
				{
					topX += step;
					bottomX += 40;
					bottom = new Point3d(bottomX, bottom.Y, _T1);
					top = new Point3d(topX, top.Y, _BF[1]);
					way = (top - bottom).Normal();
					hcub = rise / way.Z;
					line[1] = bottom.To2d();
					line[2] = (bottom + way * hcub).To2d();
					line[0] = line[1] + new Vector2d(hook, -hook);
					g.DrawPolyline(line, 1, false);
					line[1] = MirrorCorner(new Point2d(-a, _Height), line[1]);
					line[2] = MirrorCorner(new Point2d(-a, _Height), line[2]);
					line[0] = line[1] + new Vector2d(hook, -hook);
					g.DrawPolyline(line, 1, false);
				}
				g.SetColor(Color.White);
				g.EditText(11);
				// Id 11 edits the hook size; the text is rotated −45° to match the hook.
				g.DrawString(_DrawsSuo.ToString(), new Point3d(-a + 200, _Height - 200, 0), 100, -System.Math.PI / 4, 0.7, 5);
			}
			// Matches the PushMatrix at the start of Draw.
			g.PopMatrix();
		}

		/// <summary>
		/// Reflects across the line through corner with slope −1. For corner (0,0), the point
		/// (10,3) becomes (−3,−10).
		/// </summary>
		Point2d MirrorCorner(Point2d corner, Point2d point)
		{
			double dx = point.X - corner.X;
			double dy = point.Y - corner.Y;
			return new Point2d(corner.X - dy, corner.Y - dx);
		}

		#region 方法--绘制水平筋

		/// <summary>
		/// Builds one polyline: start-end hook points, the two bar ends, then end-end hook points,
		/// drawn at width 20. text2 goes above the bar and text 120 below. The edit id is set only
		/// when one is given, so plain labels stay non-editable.
		/// </summary>
		void DrawBar(Geometry geometry, SteelEnd startEnd, SteelEnd endEnd, Point2d start, Point2d end, object data, string text, string text2 = "", object editId = null)
		{
			List<PolyPoint> points = new List<PolyPoint>();
			Vector2d dir;
			Vector2d span = end - start;
			dir = span.Normal();

			startEnd.GetLine(start, dir, dir.Rotate90().R(), points, true, 20);
			points.Add(new PolyPoint(start));
			points.Add(new PolyPoint(end));
			endEnd.GetLine(end, dir, dir.Rotate90().R(), points, false, 20);
			geometry.DrawPolyline(points, 20, false);
			startEnd.DrawWg(geometry, start, dir, dir.Rotate90().R(), true, 20, data);
			endEnd.DrawWg(geometry, end, dir, dir.Rotate90().R(), false, 20, data);
			if (text2 != "")
			{
				Geometry.DrawLineString(geometry, text2, start, end, 100, 20, 0.7);
			}
			if (text != "")
			{
				if (editId != null)
				{
					geometry.EditText(editId);
				}
				Geometry.DrawLineString(geometry, text, start, end, 100, -120, 0.7);
			}
		}
		#endregion

		/// <summary>
		/// Counts whole spacings in size and rounds up when the remainder exceeds 0.3. Example: 500
		/// / 150 = 3.33, so 4; a size under 0.3·spacing gives 0. The ref spacing is overwritten
		/// with size / count + 1.
		/// </summary>
		int GetFrozenNumberA(double size, Vector2d k, ref double spacing)
		{
			int hg1_1 = 0;
			if (size >= spacing * 0.3)
			{
				var tempR = size / spacing;
				var hcub = System.Math.Truncate(tempR);

				tempR -= hcub;
				if (tempR > 0.3)
				{
					hcub++;
				}

				hg1_1 = (int)hcub;
			}

			spacing = size / hg1_1 + 1;
			return hg1_1;
		}

		/// <summary>
		/// Get returns the vertical gap between the band top (_BF[0] + _BF[1]) and the tip of the
		/// sloped leg reached from Home. Set solves for the leg length that produces a given gap.
		/// </summary>
		double EndLevel
		{
			get
			{
				Vector2d dir = new Vector2d(_Wing, _BF[1]).Normal();
				Vector2d Home = Vector2d.OffSet(new Vector2d(-1, 0), dir) * _T1;
				double d1 = _BF[0] + _BF[1] - (Home.Y + (dir * _SteelEnd[1]).Y);
				return d1;
			}
			set
			{
				Vector2d dir = new Vector2d(_Wing, _BF[1]).Normal();
				Vector2d Home = Vector2d.OffSet(new Vector2d(-1, 0), dir) * _T1;
				double d1 = _BF[0] + _BF[1] - Home.Y - value;
				_SteelEnd[1] = (int)(d1 / dir.Y);
			}
		}

		/// <summary>
		/// int data comes from the Draw edit ids. Tuple data comes from hook edits, where Item1
		/// picks the end (2 = _EndA, 3 = _EndB), Item2 the sub-field, and Item3 the target.
		/// </summary>
		public override bool ReceiveInput(string txt, object data)
		{
			if (data is int)
			{
				int id = (int)data;

				if (id == 6)
				{
					if (string.IsNullOrWhiteSpace(txt))
					{
						return false;
					}
					_Rack = txt;

					return true;
				}
				if (id == 9 || id == 10)
				{
					// The spec text is normalised and parsed. An override equal to the new base is
					// dropped, so it no longer shows as different.
					txt = JB.Replace(txt, true);
					JB_2ZJ_JJ? jb = JB_2ZJ_JJ.Extract(ref txt, false);
					if (jb == null)
					{
						return false;
					}
					if (id == 9)
					{
						this._JB2 = jb.Value;
						if (_FOJB2 != null)
						{
							var x = _FOJB2.Value;
							if (x.ToString() == this._JB2.ToString())
							{
								_FOJB2 = null;
							}
						}
					}
					else
					{
						_JB3 = jb.Value;
						if (_FOJB3 != null)
						{
							if (_FOJB3.Value.ToString() == _JB3.ToString())
							{
								_FOJB3 = null;
							}
						}
					}
					Calculate();
					return true;
				}
				if (id == 11)
				{
					// The expression may use the variable "_JB2", bound to the larger ZJ1, and
					// falls back to the plain number. Only positive results are kept. No return
					// follows, so the value also runs through the size checks below: under 50
					// gives false, otherwise a recompute and true.
					var bigger = (_JB2.ZJ1 >= _JB3.ZJ1 ? _JB2 : _JB3);
					var len = (int)Exp.Eval(txt, false, "_JB2", bigger.ZJ1);
					if (len == 0)
					{
						len = (int)Text.Val(txt);
					}

					if (len > 0)
					{
						_DrawsSuo = len;
					}
				}

				// The sign is dropped, so "-300" acts as 300.
				int val = (int)System.Math.Abs(Text.Val(txt));

				if (id == 20 || id == 21)
				{
					// Ids 20/21 become margin indexes 0/1. For example, 250 is stored as 200, and
					// 30 or less is rejected.
					id -= 20;
					if (val > 30)
					{
						if (val > 200)
						{
							val = 200;
						}
						_Margins[id] = (ushort)val;
						Calculate();
						return true;
					}
					return false;
				}

				if (id == 30 || id == 31)
				{
					string spec = JB.Replace(txt, true);
					JB_2ZJ_JJ? jb = JB_2ZJ_JJ.Extract(ref spec, false);
					if (jb == null)
					{
						return false;
					}

					if (id == 30)
					{
						if (jb.Value.ToString() == this._JB2.ToString())
						{
							_FOJB2 = null;
						}
						else
						{
							// The override is stored as a copy rebuilt from its text.
							_FOJB2 = (JB_2ZJ_JJ)jb.Value.ToString();
						}
					}
					else
					{
						if (jb.Value.ToString() == _JB3.ToString())
						{
							_FOJB3 = null;
						}
						else
						{
							_FOJB3 = (JB_2ZJ_JJ)jb.Value.ToString();
						}
					}
					Calculate();
					return true;
				}

				// The gap is captured before the dimension changes, then restored at the end, so
				// the sloped leg tip stays the same distance below the band top.
				var d2 = EndLevel;
				if (id == 1)
				{
					// The wing accepts any value, including 0, which switches to the no-flange
					// layout.
					_Wing = val;
				}
				else
				{
					if (id == 7)
					{
						if (val < 1)
						{
							return false;
						}
						_Number = val;
						// The piece count does not affect the geometry, so no recompute is done.
						return true;
					}
					else if (id == 8)
					{
						if (val < 10 || val > 70)
						{
							return false;
						}
						_T1 = val;
					}
					else
					{
						// Width, height and both band depths must be at least 50. Values of 50 or
						// more for an unmatched id still reach the recompute.
						if (val < 50)
						{
							return false;
						}
						if (id == 2)
						{
							_Width = val;
						}
						else if (id == 3)
						{
							_Height = val;
						}
						else if (id == 4)
						{
							_BF[1] = val;
						}
						else if (id == 5)
						{
							_BF[0] = val;
						}
					}
				}
				EndLevel = d2;
				Calculate();

				return true;
			}

			if (data is Tuple<int, int, object>)
			{
				var input = (Tuple<int, int, object>)data;
				if (input.Item3 == null)
				{
					return false;
				}

				if (input.Item3 is String)
				{
					return false;
				}
				int id = (int)input.Item3;
				if (id == 0)
				{
					// len is the expression result, and raw is the plain number. When they differ
					// on sub-field 0, the leg is rebuilt from its rise instead of being passed
					// through.
					var len = (int)Exp.Eval(txt, false, "_JB2", _JB2.ZJ1);
					if (len < 0)
					{
						return false;
					}
					int raw = (int)Text.Val(txt);
					if (len != raw && input.Item2 == 0)
					{
						Vector2d dir = new Vector2d(_Wing, _BF[1]).Normal();
						if (len == 0)
						{
							return false;
						}
						double rise = dir.Y * len;
						// A rise past _BF[0] − 70 gives a two-part end. With dir 0.707 and _BF[0]
						// 200, len 300 has rise 212, so len1 = 141, len2 = 159, and then len1
						// becomes 460 / 0.707 ≈ 650.
						if (rise > _BF[0] - 70)
						{
							int len1 = (int)((_BF[0] - 100) / dir.Y);
							int len2 = len - len1;
							if (len2 < 50)
							{
								len2 = 50;
							}
							len1 = (int)((_BF[0] + _BF[1] - 100 - _T1) / dir.Y);
							_SteelEnd = new SteelEnd_2(len1, len2, _SteelEnd.GetAngle(), true);
							Calculate();
						}
						else
						{
							// Short rise: the leg is extended to also cover _BF[1] − _T1. For len
							// 100 the rise is 70.7, giving (70.7 + 360) / 0.707 ≈ 609.
							len = (int)((rise + _BF[1] - _T1) / dir.Y);
							_SteelEnd = new SteelEnd_1(len, _SteelEnd.GetAngle(), true, 0);
							Calculate();
						}

					}
					else
					{
						// A direct first leg must be longer than the sloped rise _BF[1].
						if (input.Item2 == 0 && len <= _BF[1])
						{
							return false;
						}
						SteelEnd end = _SteelEnd.ReceiveInput(len.ToString(), input.Item2);
						if (end == null)
						{
							return false;
						}
						_SteelEnd = end;
						Calculate();
					}

				}
				else if (id == 1)
				{
					if (input.Item1 == 2)
					{
						var jb = (_FOJB2 == null ? _JB2 : _FOJB2.Value);
						var len = (int)Exp.Eval(txt, false, "_JB2", jb.ZJ1);
						txt = len.ToString();
						SteelEnd end = _EndA.ReceiveInput(txt, input.Item2);
						if (end == null)
						{
							// A rejected hook fails only when _Side is 0. Otherwise index 1 is
							// zeroed, and WriteSheet then treats that end as absent.
							if (_Side == 0)
							{
								return false;
							}
							_EndA[1] = 0;
						}
						else
						{
							_EndA = end;
						}
					}
					else if (input.Item1 == 3)
					{
						var jb = (_FOJB2 == null ? _JB2 : _FOJB2.Value);
						var len = (int)Exp.Eval(txt, false, "_JB2", jb.ZJ1);
						SteelEnd end = _EndB.ReceiveInput(len.ToString(), input.Item2);
						if (end == null)
						{
							if (_Side == 0)
							{
								return false;
							}
							_EndB[1] = 0;
						}
						else
						{
							_EndB = end;
						}
					}

				}

				// Other tuple targets are accepted without any change.
				return true;
			}

			return false;
		}

		#region Grip

		/// <summary>
		/// Tie and even-spacing boxes appear only with a wing; side boxes appear with ties or no
		/// wing. The Data numbers (1–4) are the cases in MoveGripPoints.
		/// </summary>
		public override void GetGripPoints(List<Grip> grips)
		{
			if (_Wing > 0)
			{
				CheckBoxGrip g = new CheckBoxGrip(_Origin - new Vector2d(-700, _Wing + 800), "______r999457Q4SuTvHfUl1Cd", 100, _HasTie, 1, false);
				grips.Add(g);

				g = new CheckBoxGrip(_Origin - new Vector2d(-700, _Wing + 1000), "______Snyg2w__8Jp", 100, _IsDrawslash, 3, false);
				grips.Add(g);
			}

			if (_HasTie || _Wing == 0)
			{
				CheckBoxGrip g = new CheckBoxGrip(_Origin - new Vector2d((-(_Wing == 0 ? 700 : 1300)), _Wing + 800), "______s4MdBazNJdWglI6GY1", 100, _Side == 1, 2, false);
				grips.Add(g);
				g = new CheckBoxGrip(_Origin - new Vector2d((-(_Wing == 0 ? 1300 : 1900)), _Wing + 800), "______sUkuIe810e", 100, _Side == 2, 4, false);
				grips.Add(g);
			}
		}

		/// <summary>
		/// Clearing either side box resets _Side to 0, so sides 1 and 2 cannot be on together.
		/// </summary>
		public override void MoveGripPoints(Grip g, Vector3d offset)
		{
			if (g is CheckBoxGrip)
			{
				var d1 = g as CheckBoxGrip;
				if ((int)d1.Data == 1)
				{
					_HasTie = d1.Checked;
					Calculate();
				}
				if ((int)d1.Data == 2)
				{
					_Side = d1.Checked ? 1 : 0;
					Calculate();
				}
				if ((int)d1.Data == 4)
				{
					_Side = d1.Checked ? 2 : 0;
					Calculate();
				}
				if ((int)d1.Data == 3)
				{
					_IsDrawslash = d1.Checked;
					Calculate();
				}
			}
		}

		#endregion

		/// <summary>
		/// Returns rows of seven strings in the column order of the comment below. Two side-bar
		/// rows come first, then horizontal bar rows for the current mode, then tie rows.
		/// </summary>
		public List<object> WriteSheet()
		{
			Vector2d dir = new Vector2d(_Wing, _BF[1]).Normal();
			Vector2d Home = Vector2d.OffSet(new Vector2d(-1, 0), dir) * _T1;
			List<object> list = new List<object>();
			//0层数 1标记 2常规长度 3钢筋等级 4斜向长度 5斜向距离 6备注
			string nh = "";
			string angleText = "";
			// Angles under 88 add a note with the vertical rise sin(angle) × leg; for 45° and a
			// 500 leg this is 353.
			if (_SteelEnd.GetAngle() < 88)
			{
				int rise = (int)(System.Math.Sin(_SteelEnd.GetAngle() / 180d * System.Math.PI) * _SteelEnd[1]);
				nh = string.Format("油表蘸{0}成刺化丰{1}", _SteelEnd.GetAngle(), rise);
				angleText = string.Format("Σ{0}", _SteelEnd.GetAngle());
			}

			string mark = "";
			string format = SteelEnd.ToLaoString(_SteelEnd, _SteelEnd, ref mark);
			// Side bar lengths match the widened dimensions used for the counts in Calculate.
			int lengthW = (int)(_Width + Home.X * 2);
			list.Add(new string[] { "", mark, String.Format(format, lengthW), _JB2.JB2ZJ.ToString(), _SideCount[0] + ((_Number > 1) ? ("·" + _Number) : ""), nh + "距" + _JB2.JJ, "" });
			int lengthH = (int)(_Height + Home.X * 2);
			list.Add(new string[] { "", mark, String.Format(format, lengthH), _JB3.JB2ZJ.ToString(), _SideCount[1] + ((_Number > 1) ? ("·" + _Number) : ""), nh + "距" + _JB3.JJ, "" });

			JB_2ZJ_JJ jb2 = _FOJB2 == null ? _JB2 : _FOJB2.Value;
			JB_2ZJ_JJ jb3 = _FOJB3 == null ? _JB3 : _FOJB3.Value;

			if (!IsCalculate() || _HasTie)
			{
				if (_FOJB2 == null)
				{
					jb2 = _JB2.ZJ1 >= _JB3.ZJ1 ? _JB2 : _JB3;
				}
				//标注水平钢筋具体
				string endMark = "";
				// An end with a zero first leg goes in as null, so it is left out of the shape
				// text.
				string endFormat = SteelEnd.ToLaoString(_EndA[1] == 0 ? null : _EndA, _EndB[1] == 0 ? null : _EndB, ref endMark);
				if (_Side == 0)
				{
					if (endMark == "乍")
					{
						endMark = "潞槛";
					}

					// Flat mode doubles the count; sloped mode writes "n×".
					string quantity = (!IsCalculate() ? "" + (_JB2Data[0] * 2) : _JB2Data[0] + "×") + (_Number > 1 ? "·" + _Number : "");
					list.Add(new string[] { "", endMark, String.Format(endFormat, _JB2Data[1] + (_JB2Data[2] == 0 ? "" : "x" + _JB2Data[2])), jb2.JBZJ1.ToString(), quantity, "家晾", "" });
				}
				else
				{
					JB_2ZJ_JJ outer2 = (_FOJB2 == null ? _JB2 : _FOJB2.Value);
					JB_2ZJ_JJ outer3 = (_FOJB3 == null ? _JB3 : _FOJB3.Value);
					string length2 = "" + _JB2Data[1] + (_JB2Data[2] == 0 ? "" : "x" + _JB2Data[2]);
					string length3 = "" + _JB3Data[1] + (_JB3Data[2] == 0 ? "" : "x" + _JB3Data[2]);
					if (_Side == 1)
					{
						// Matching flange and web data give one row; otherwise a second web row is
						// added.
						if (outer2.ZJ1 == outer3.ZJ1 && _JB2Data[1] == _JB3Data[1] && _JB2Data[2] == _JB3Data[2] && _JB2Data[0] == _JB3Data[0])
						{
							list.Add(new string[] { "", endMark, String.Format(endFormat, length2), outer2.JBZJ1.ToString(), "" + _JB2Data[0] + (_Number > 1 ? "·" + _Number : ""), "", "" });
						}
						else
						{
							list.Add(new string[] { "", endMark, String.Format(endFormat, length2), outer2.JBZJ1.ToString(), "" + _JB2Data[0] + (_Number > 1 ? "·" + _Number : ""), "", "" });
							list.Add(new string[] { "", endMark, String.Format(endFormat, length3), outer3.JBZJ1.ToString(), "" + _JB3Data[0] + (_Number > 1 ? "·" + _Number : ""), "", "" });
						}
					}
					else
					{
						JB_2ZJ_JJ larger = outer2;
						if (outer3.ZJ1 > outer2.ZJ1)
						{
							larger = outer3;
						}
						// Side 2 merges both lengths into one "L2+L3" row with the larger
						// diameter.
						list.Add(new string[] { "", "水平筋", String.Format("{0}+{1}", length2, length3), larger.JBZJ1.ToString(), "" + _JB2Data[0] + (_Number > 1 ? "·" + _Number : ""), "", "" });
					}
				}
			}
			else
			{
				format = SteelEnd.ToLaoString(_EndA, _EndA, ref mark);
				string length2 = _JB2Data[1] + (_JB2Data[2] == 0 ? "" : "x" + _JB2Data[2]);
				// Two-diameter specs give one row per diameter; otherwise one row with the count
				// times 2 (or 2n).
				if (jb2.is2ZJ)
				{
					list.Add(new string[] { "", mark, String.Format(format, length2), jb2.JBZJ1.ToString(), _JB2Data[0] + ((_Number > 1) ? ("·" + _Number) : ""), angleText + "距" + jb2.JJ, "" });
					list.Add(new string[] { "", mark, String.Format(format, length2), jb2.JBZJ2.ToString(), _JB2Data[0] + ((_Number > 1) ? ("·" + _Number) : ""), angleText + "距" + jb2.JJ, "" });
				}
				else
				{
					list.Add(new string[] { "", mark, String.Format(format, length2), jb2.JBZJ1.ToString(), _JB2Data[0] + "·" + (_Number > 1 ? _Number * 2 : 2), angleText + "距" + jb2.JJ, "" });
				}

				format = SteelEnd.ToLaoString(_EndB, _EndB, ref mark);
				string length3 = _JB3Data[1] + (_JB3Data[2] == 0 ? "" : "x" + _JB3Data[2]);
				if (jb3.is2ZJ)
				{
					list.Add(new string[] { "", mark, String.Format(format, length3), jb3.JBZJ1.ToString(), _JB3Data[0] + ((_Number > 1) ? ("·" + _Number) : ""), angleText + "距" + jb3.JJ, "" });
					list.Add(new string[] { "", mark, String.Format(format, length3), jb3.JBZJ2.ToString(), _JB3Data[0] + ((_Number > 1) ? ("·" + _Number) : ""), angleText + "距" + jb3.JJ, "" });
				}
				else
				{
					list.Add(new string[] { "", mark, String.Format(format, length3), jb3.JBZJ1.ToString(), _JB3Data[0] + "·" + (_Number > 1 ? _Number * 2 : 2), angleText + "距" + jb3.JJ, "" });
				}
			}

			//拉筋
			if (_JB3Data[0] != -1 && _HasTie)
			{
				dir = new Vector2d(_Wing, _BF[1]).Normal();
				Vector2d offset = Vector2d.OffSet(new Vector2d(-1, 0), dir) * _T1;
				double rise = dir.Y * _SteelEnd[1];
				double hcub = _T1 / dir.Y;
				double shift = dir.X * hcub - offset.X;
				int step = Math.Max(_JB2.JJ, _JB3.JJ);
				// The first tie runs from the origin to the far flange corner at height _BF[1] −
				// _T1. Its length is scaled so it climbs the sloped leg rise.
				Point3d top = new Point3d(_Wing - shift + Math.Abs(offset.X), _Wing - shift + Math.Abs(offset.X), _BF[1] - _T1);
				Vector3d way = (top - Point3d.ZERO).Normal();
				hcub = rise / way.Z;
				jb2 = _JB2.ZJ1 >= _JB3.ZJ1 ? _JB2 : _JB3;

				if (_SteelEnd is SteelEnd_1)
				{
					list.Add(new string[] { "", "㎡#筋", String.Format("{0}x{1}", (int)hcub, _DrawsSuo), jb2.JBZJ1.ToString(), "1" + (_Number > 1 ? "·" + _Number : ""), "升莉", "" });
				}
				else
				{
					list.Add(new string[] { "", "㎡#筋", String.Format("{0}°{1}x{2}", _SteelEnd[3], (int)hcub, _DrawsSuo), jb2.JBZJ1.ToString(), "1" + (_Number > 1 ? "·" + _Number : ""), "SS", "" });
				}

				int number = (int)((_Wing - shift) / step);

				Point3d from = new Point3d(-40, 0, 0);
				// The remaining ties move by step at the top and 40 at the bottom, so the row
				// gives the first-to-last length range as "a→b".
				Point3d to = new Point3d(top.X - step, top.Y, top.Z);
				way = (to - from).Normal();
				hcub = rise / way.Z;

				from = new Point3d(-40 * number, 0, 0);
				to = new Point3d(top.X - step * number, top.Y, top.Z);
				way = (to - from).Normal();
				Double e = rise / way.Z;
				string str = (int)hcub + "→" + (int)e;

				if (_SteelEnd is SteelEnd_1)
				{
					list.Add(new string[] { "", "㎡#筋", String.Format("{0}x{1}", str, _DrawsSuo), jb2.JBZJ1.ToString(), number + (_Number > 1 ? "·" + _Number : ""), "", "" });
				}
				else
				{
					list.Add(new string[] { "", "㎡#筋", String.Format("{0}°{1}x{2}", _SteelEnd[3], str, _DrawsSuo), jb2.JBZJ1.ToString(), number + (_Number > 1 ? "·" + _Number : ""), "", "" });
				}
			}
			if (list.Count == 0)
			{
				return null;
			}
			((string[])list[0])[0] = this._Rack + (_Number > 1 ? "" + _Number + "" : "");
			return list;
		}

		/// <summary>
		/// Format version 7. Every later field is written after the older ones, and ReadFiele
		/// depends on this exact order.
		/// </summary>
		public override void WriteFiele(SnowFile f)
		{
			base.WriteFiele(f);
			f.WriteInt16((short)7);
			f.WriteString(_Rack);
			f.WritePoint2d(_Origin);
			f.WriteInt32(_Number);
			f.WriteInt32(_T1);
			f.WriteInt32(_Width);
			f.WriteInt32(_Height);
			f.WriteInt32(_Wing);
			f.WriteInt32(_BF[0]);
			f.WriteInt32(_BF[1]);
			f.WriteInt32(_JB2Data[0]);
			f.WriteInt32(_JB2Data[1]);
			f.WriteInt32(_JB2Data[2]);
			f.WriteInt32(_JB3Data[0]);
			f.WriteInt32(_JB3Data[1]);
			f.WriteInt32(_JB3Data[2]);
			f.WriteInt32(_SideCount[0]);
			f.WriteInt32(_SideCount[1]);
			_JB2.Write(f);
			_JB3.Write(f);
			_SteelEnd.WriteFiele(f);
			_EndA.WriteFiele(f);
			_EndB.WriteFiele(f);
			f.WriteUInt16(_Margins[0]);
			f.WriteUInt16(_Margins[1]);
			if (_FOJB2 != null)
			{
				f.WriteBool(true);
				_FOJB2.Value.Write(f);
			}
			else
			{
				f.WriteBool(false);
			}
			if (_FOJB3 != null)
			{
				f.WriteBool(true);
				_FOJB3.Value.Write(f);
			}
			else
			{
				f.WriteBool(false);
			}
			f.WriteInt32(_BF2Add);
			f.WriteBool(_HasTie);
			((ArrayStream)f).WriteByte((byte)_Side);
			f.WriteBool(_IsDrawslash);
			f.WriteInt32(_DrawsSuo);
		}

		public override void ReadFiele(SnowFile f)
		{
			base.ReadFiele(f);
			// Newer files are refused. Each version above 0 adds the fields read under its check;
			// fields missing from older files keep their current values, except _BF2Add, which is
			// reset to 0.
			int version = f.ReadInt16();
			if (version > 7)
			{
				throw new Exception("版本不支持");
			}
			_Rack = f.ReadString();
			_Origin = f.ReadPoint2d();
			_Number = f.ReadInt32();
			_T1 = f.ReadInt32();
			_Width = f.ReadInt32();
			_Height = f.ReadInt32();
			_Wing = f.ReadInt32();
			_BF[0] = f.ReadInt32();
			_BF[1] = f.ReadInt32();
			// Derived arrays are read back as stored and not recomputed here.
			_JB2Data[0] = f.ReadInt32();
			_JB2Data[1] = f.ReadInt32();
			_JB2Data[2] = f.ReadInt32();
			_JB3Data[0] = f.ReadInt32();
			_JB3Data[1] = f.ReadInt32();
			_JB3Data[2] = f.ReadInt32();
			_SideCount[0] = f.ReadInt32();
			_SideCount[1] = f.ReadInt32();
			_JB2 = JB_2ZJ_JJ.Read(f);
			_JB3 = JB_2ZJ_JJ.Read(f);
			_SteelEnd = SteelEnd.InFiele(f);
			_EndA = SteelEnd.InFiele(f);
			_EndB = SteelEnd.InFiele(f);
			if (version > 0)
			{
				_Margins[0] = f.ReadUInt16();
				_Margins[1] = f.ReadUInt16();
			}
			if (version > 1)
			{
				bool has = f.ReadBool();
				if (has)
				{
					_FOJB2 = JB_2ZJ_JJ.Read(f);
				}
				else
				{
					_FOJB2 = null;
				}
				has = f.ReadBool();
				if (has)
				{
					_FOJB3 = JB_2ZJ_JJ.Read(f);
				}
				else
				{
					_FOJB3 = null;
				}
			}
			_BF2Add = 0;
			if (version > 2)
			{
				_BF2Add = f.ReadInt32();
			}
			if (version > 3)
			{
				_HasTie = f.ReadBool();
			}
			if (version > 4)
			{
				_Side = ((ArrayStream)f).ReadByte();
			}
			if (version > 5)
			{
				_IsDrawslash = f.ReadBool();
			}
			if (version > 6)
			{
				_DrawsSuo = f.ReadInt32();
			}
		}

		/// <summary>
		/// Only the origin moves; sizes and bars are relative to it.
		/// </summary>
		public override void Transform(Matrax3d m)
		{
			_Origin = _Origin.Transform(m);
		}

		static void PlaceOrigin(Entity ent, Point3d point)
		{
			ColumnPier_1 pier = (ColumnPier_1)ent;
			// Places a pier by setting its origin from a 3D point, dropping Z.
			pier._Origin = point.To2d();
		}

		public static void __DrawColumnPier_1(Editor e)
		{
			ColumnPier_1 n1 = new ColumnPier_1();
			// The placement prompt ends without adding anything unless it returns OK.
			PromptPointResult j = e.GetPoint("", new PlaceEntityJig(n1));
			if (j.Status != PromptStatus.OK)
				return;
			n1._Origin = j.Value.To2d();

			// Adds the entity between StartRecord and EndRecord.
			e.StartRecord();
			e.AddEntity(n1, true);
			e.EndRecord();
		}
	}
}
