/*
 * Shows a small grip that grows into a 16-row menu of hook shapes and writes the chosen hook text
 * onto a bar-view entity. Entering the panel expands it and leaving collapses it; mouse moves
 * track the hovered row, Draw paints every row's glyph and highlights that row, and a click turns
 * the hovered row into a hook string. The hook text comes from string-table templates filled with
 * lengths derived from the ridge's section size and the user settings. Data equal to -1 makes the
 * click write the start hook and read the start spec; any other value writes the end hook.
 */
using System;
using System.Drawing;
using Grand;
using Snow;

namespace BeamRebar.Ui
{
	/// <summary>
	/// 钢筋面板内部Panel的，下拉列表框
	/// </summary>
	internal class HookSelectorPanel : GripPanel
	{
		/// <summary>
		/// Beam type passed through to CalcWanGou when row 1 is clicked.
		/// </summary>
		private Grand.BeamType _BeamType;
		/// <summary>
		/// Owning ridge; may be null, in which case an empty BeamSize is used and the support and
		/// twist checks are skipped.
		/// </summary>
		private UtilityBeam.Ridge _Ridge = null;
		/// <summary>
		/// Row under the pointer, or -1 when none has been seen; with -1 no row is highlighted and
		/// a click keeps the default template.
		/// </summary>
		private int _HoverIndex = -1;
		/// <summary>
		/// Height of each menu row in panel units; 16 rows × 25 = 400, the expanded height.
		/// </summary>
		private int m_dHeight = 25;

		/// <summary>
		/// Expansion is read from the width, so the 7-wide collapsed grip and the 75-wide menu are
		/// the only states this panel sets.
		/// </summary>
		private bool IsExpanded
		{
			get { return base.Width > 20; }
			set
			{
				// Expanded size 75×400 fits all 16 rows; collapsed size 7×7 matches the size given
				// to the base constructor.
				base.Height = value ? 400 : 7;
				base.Width = value ? 75 : 7;
			}
		}

		/// <summary>
		/// Starts collapsed at 7×7, so IsExpanded is false until the mouse enters.
		/// </summary>
		public HookSelectorPanel(Grand.Point2d leftTop, UtilityBeam.Ridge ridge, Grand.BeamType beamType, int data)
			: base(leftTop, 7, 7, data)
		{
			_Ridge = ridge;
			this.Alignment = 1;
			_BeamType = beamType;
		}

		/// <summary>
		/// Collapsed, the base grip drawing is used; expanded, rows are drawn downward from y = 0
		/// with negative y, row i spanning -25·i to -25·(i+1).
		/// </summary>
		protected override void Draw(Snow.Geometry gs3)
		{
			if (!IsExpanded)
			{
				base.Draw(gs3);
				return;
			}

			gs3.SetColor(System.Drawing.Color.Teal);
			gs3.FillRectangle(new Point2d(0, 0), base.Width, -base.Height);
			// Sixteen rows are drawn, one per selectable index 0–15 handled in OnMouseDown.
			for (int i = 0; i < 16; ++i)
			{
				// The hover highlight is filled before the separator and glyph so they stay
				// visible on top of it.
				if(i == _HoverIndex)
				{
					gs3.SetColor(System.Drawing.Color.Sienna);
					gs3.FillRectangle(new Point2d(0, - m_dHeight * i), base.Width, -m_dHeight);
				}
				gs3.SetColor(System.Drawing.Color.Lime);
				gs3.DrawLine(new Point2d(0, -m_dHeight * i), new Point2d(base.Width, -m_dHeight * i));
				gs3.SetColor(System.Drawing.Color.White);
				// Vertical centre of row i; for i = 2 it is -50 - 12 = -62 (25/2 truncates to 12).
				int baseY = (-m_dHeight * i) - m_dHeight/2;
				// Each case draws a fixed glyph in white at widths 2, 4 or 6, with x between 5 and
				// 70 to stay inside the 75-wide panel.
				switch (i)
				{
					case 0:
						gs3.DrawPolyline(new[] { new Point2d(5, baseY), new Point2d(70, baseY) }, 2, false);
						break;
					case 1:
						gs3.DrawPolyline(new[] { new Point2d(5, baseY + 8), new Point2d(69, baseY + 8),
							new Point2d(69, baseY - 9) }, 2, false);
						break;
					case 2:
						gs3.DrawPolyline(new[] { new Point2d(5, baseY + 8), new Point2d(45, baseY + 8),
							new Point2d(70, baseY - 9) }, 2, false);
						break;
					case 3:
						gs3.DrawPolyline(new[] { new Point2d(5, baseY + 8), new Point2d(40, baseY + 8),
							new Point2d(60, baseY - 9), new Point2d(70, baseY - 9) }, 2, false);
						break;
					case 4:
						gs3.DrawPolyline(new[] { new Point2d(5, baseY + 8), new Point2d(69, baseY + 8),
							new Point2d(69, baseY - 9), new Point2d(55, baseY - 9) }, 2, false);
						break;
					case 5:
						gs3.DrawPolyline(new[] { new Point2d(5, baseY + 8), new Point2d(55, baseY + 8),
							new Point2d(55, baseY - 9), new Point2d(70, baseY - 9) }, 2, false);
						break;
					case 6:
						gs3.DrawPolyline(new[] { new Point2d(5, baseY + 8), new Point2d(69, baseY + 8),
							new Point2d(69, baseY - 9), new Point2d(55, baseY - 9), new Point2d(55, baseY + 4) }, 2, false);
						break;
					case 7:
						gs3.DrawPolyline(new[] { new Point2d(5, baseY + 8), new Point2d(69, baseY + 8),
							new Point2d(69, baseY - 9), new Point2d(55, baseY - 9), new Point2d(55, baseY + 4),
							new Point2d(40, baseY + 4) }, 2, false);
						break;
					case 8:
						gs3.DrawPolyline(new[] { new Point2d(5, baseY + 8), new Point2d(69, baseY + 8),
							new Point2d(69, baseY - 9), new Point2d(60, baseY - 9), new Point2d(50, baseY + 4),
							new Point2d(35, baseY + 4) }, 2, false);
						break;
					case 9:
						gs3.DrawPolyline(new[] { new Point2d(5, baseY - 6), new Point2d(69, baseY - 6),
							new Point2d(69, baseY), new Point2d(55, baseY + 6) }, 2, false);
						break;
					case 10:
						gs3.DrawPolyline(new[] { new Point2d(5, baseY - 6), new Point2d(69, baseY - 6),
							new Point2d(69, baseY + 2), new Point2d(55, baseY + 2) }, 2, false);
						break;
					case 11:
						gs3.DrawPolyline(new[] { new Point2d(5, baseY), new Point2d(50, baseY) }, 2, false);
						gs3.DrawPolyline(new[] { new Point2d(50, baseY), new Point2d(70, baseY) }, 6, false);
						break;
					case 12:
						gs3.DrawPolyline(new[] { new Point2d(5, baseY), new Point2d(50, baseY) }, 2, false);
						gs3.DrawPolyline(new[] { new Point2d(50, baseY), new Point2d(70, baseY) }, 6, false);
						gs3.DrawPolyline(new[] { new Point2d(50, baseY - 9), new Point2d(70, baseY + 9) }, 2, false);
						break;
					case 13:
						gs3.DrawPolyline(new[] { new Point2d(5, baseY), new Point2d(70, baseY) }, 2, false);
						gs3.DrawPolyline(new[] { new Point2d(69, baseY + 9), new Point2d(69, baseY - 9) }, 2, false);
						gs3.DrawPolyline(new[] { new Point2d(60, baseY + 9), new Point2d(60, baseY - 9) }, 2, false);
						gs3.DrawPolyline(new[] { new Point2d(51, baseY + 9), new Point2d(51, baseY - 9) }, 2, false);
						break;
					case 14:
						gs3.DrawPolyline(new[] { new Point2d(5, baseY), new Point2d(70, baseY) }, 2, false);
						gs3.DrawPolyline(new[] { new Point2d(69, baseY + 9), new Point2d(60, baseY - 9) }, 2, false);
						gs3.DrawPolyline(new[] { new Point2d(60, baseY + 9), new Point2d(51, baseY - 9) }, 2, false);
						gs3.DrawPolyline(new[] { new Point2d(51, baseY + 9), new Point2d(41, baseY - 9) }, 2, false);
						break;
					case 15:
						gs3.DrawPolyline(new[] { new Point2d(5, baseY), new Point2d(70, baseY) }, 2, false);
						gs3.DrawPolyline(new[] { new Point2d(69, baseY + 9), new Point2d(69, baseY - 9) }, 2, false);
						gs3.DrawPolyline(new[] { new Point2d(66, baseY + 5), new Point2d(66, baseY - 5) }, 4, false);
						break;
				}
			}

			// Closed outline around the whole expanded panel, drawn last so it sits on top of the
			// row fills.
			gs3.SetColor(System.Drawing.Color.Lime);
			gs3.DrawPolyline(new[] { new Point2d(0, 0),
				new Point2d(base.Width, 0),
				new Point2d(base.Width, -base.Height),
				new Point2d(0, -base.Height) }, 1, true);
		}

		/// <summary>
		/// Mouse y is taken as a positive distance from the top, so y = 60 gives row 60 / 25 = 2.
		/// </summary>
		protected override bool OnMouseMove(int x, int y)
		{
			int index = y / m_dHeight;
			// Returns false when the hovered row is unchanged and true only when it moves to a new
			// row.
			if(_HoverIndex == index) return false;
			_HoverIndex = index;
			return true;
		}

		/// <summary>
		/// Expanding on enter and collapsing on leave means the menu stays open only while the
		/// pointer is over it.
		/// </summary>
		protected override bool OnMouseEnter()
		{
			IsExpanded = true;
			return true;
		}

		protected override bool OnMouseLeave()
		{
			IsExpanded = false;
			return true;
		}

		/// <summary>
		/// Builds the hook string for the hovered row and stores it as the start or end hook of the
		/// entity's view; ignored while collapsed.
		/// </summary>
		protected override bool OnMouseDown(int x, int y)
		{
			if (!IsExpanded)
			{
				return false;
			}

			// Data -1 selects the start end: GetStartSpec and StartHook instead of GetSpec and
			// EndHook.
			bool isStart = (int) Data == -1;
			UtilityBeam.ChangGangJinView changGangJinView = null;
			// The view comes either from the entity itself or, for a GangJinFuShi, from its View
			// property.
			if(Entity is UtilityBeam.ChangGangJinView)
			{
				changGangJinView = (UtilityBeam.ChangGangJinView) Entity;
			}
			else if(Entity is UtilityBeam.GangJinFuShi)
			{
				changGangJinView = ((UtilityBeam.GangJinFuShi) Entity).View;
			}

			UtilityBeam.BeamGangJinType gangJinType = changGangJinView.GetGangJinType();
			Grand.JB_ZJ beam = isStart ? changGangJinView.GetStartSpec() : changGangJinView.GetSpec();
			// Without a ridge a default BeamSize is used, so widths and heights come from its
			// default values.
			Grand.BeamSize beamSize = _Ridge != null ? _Ridge.JieMian : new Grand.BeamSize();
			// Prefix added to templates in rows 2–8; empty for 上部筋 bars, a string-table text
			// otherwise.
			string huanPai = gangJinType == UtilityBeam.BeamGangJinType.上部筋 ? "" : StringResources.StringTable.GetString2(34724);
			int height = beamSize.MaxHeight;
			// Default anchor multiplier; rows 2–8 raise it to 60 when the working height exceeds
			// 800.
			int anchorRatio = 45;
			// Default template, kept for row 0 and for any index outside 1–15, such as -1.
			string hook = StringResources.StringTable.GetString2(34730);
			switch (_HoverIndex)
			{
				case 1:
					hook = StringResources.StringTable.GetString2(34736);
					// Support state defaults to 2; for 上部筋 with a ridge it becomes 1 when the side
					// has no pillar, and 0 when the pillar has no ridge beyond it.
					int supportState = 2;
					if (gangJinType == UtilityBeam.BeamGangJinType.上部筋 && _Ridge != null)
					{
						if (isStart)
						{
							if (_Ridge.LeftPillar == null) supportState = 1;
							else if (_Ridge.LeftPillar.LeftRidge == null) supportState = 0;
						}
						else
						{
							if (_Ridge.RightPillar == null) supportState = 1;
							else if (_Ridge.RightPillar.RightRidge == null) supportState = 0;
						}

						// Only with no pillar on that side does a two-height section use the
						// smaller of Height1 and Height2.
						if (supportState == 1 && beamSize.Height2 != 0)
						{
							height = System.Math.Min(beamSize.Height1, beamSize.Height2);
						}
					}

					// The value returned by CalcWanGou is passed as the format argument of row 1's
					// template.
					hook = string.Format(hook,
						BeamSettings.GeometryHelpers.UserSettings.CalcWanGou(gangJinType, _BeamType, beam, changGangJinView.Pai, 0, beamSize.Width, height, 0,
							supportState, 0, _Ridge != null && _Ridge.Twist.IsN));
					break;
				// Rows 2 and 3 keep length 200 unless the bar is 上部筋, in which case ComputeSpan
				// gives it.
				case 2:
					int length2 = 200;
					if (gangJinType == UtilityBeam.BeamGangJinType.上部筋)
					{
						// With a second height the smaller one is used; e.g. 600 and 900 give 600,
						// which keeps the ratio at 45.
						if (beamSize.Height2 != 0)
						{
							height = System.Math.Min(beamSize.Height1, beamSize.Height2);
						}

						if (height > 800) anchorRatio = 60;
						length2 =
							BeamSettings.GeometryHelpers.UserSettings.ComputeSpan(height, anchorRatio);
					}

					// The anchor ratio is written into the format string itself, and only the
					// length is a format argument.
					hook = string.Format(
						huanPai + anchorRatio +
						StringResources.StringTable.GetString2(34752), length2);
					break;
				case 3:
					int length3 = 200;
					if (gangJinType == UtilityBeam.BeamGangJinType.上部筋)
					{
						if (beamSize.Height2 != 0)
						{
							height = System.Math.Min(beamSize.Height1, beamSize.Height2);
						}

						if (height > 800) anchorRatio = 60;
						length3 =
							BeamSettings.GeometryHelpers.UserSettings.ComputeSpan(height, anchorRatio);
					}

					// Same length as row 2, with the MJ_0_Height_Bottom setting appended to the
					// template.
					hook = huanPai + anchorRatio +
					       StringResources.StringTable.GetString2(34764) + anchorRatio +
					       StringResources.StringTable.GetString2(34780) + BeamSettings.GeometryHelpers.UserSettings.MJ_0_Height_Bottom;
					hook = string.Format(hook, length3);
					break;
				// Rows 4–8 share one length rule: 左腰筋 bars use Width - 50 (300 gives 250), or 200
				// when Width is 0.
				case 4:
					int length4 = 200;
					if (gangJinType == UtilityBeam.BeamGangJinType.左腰筋)
					{
						length4 = beamSize.Width != 0 ? beamSize.Width - 50 : 200;
					}
					else
					{
						if (beamSize.Height2 != 0)
						{
							height = System.Math.Min(beamSize.Height1, beamSize.Height2);
						}

						if (height > 800) anchorRatio = 60;
						// Other bars use ComputeSpan with the third argument true, less Pai times
						// ContractionAllowance for 上部筋 or ZoomStep for any other type.
						length4 = BeamSettings.GeometryHelpers.UserSettings.ComputeSpan(height, anchorRatio,
							          true) -
						          changGangJinView.Pai * (gangJinType == UtilityBeam.BeamGangJinType.上部筋
							          ? BeamSettings.GeometryHelpers.UserSettings.ContractionAllowance
							          : BeamSettings.GeometryHelpers.UserSettings.ZoomStep);
					}

					hook = huanPai + StringResources.StringTable.GetString2(34786) + BeamSettings.GeometryHelpers.UserSettings.MJ_0_Height_Bottom;
					hook = string.Format(hook, length4);
					break;
				case 5:
					int length5 = 200;
					if (gangJinType == UtilityBeam.BeamGangJinType.左腰筋)
					{
						length5 = beamSize.Width != 0 ? beamSize.Width - 50 : 200;
					}
					else
					{
						if (beamSize.Height2 != 0)
						{
							height = System.Math.Min(beamSize.Height1, beamSize.Height2);
						}

						if (height > 800) anchorRatio = 60;
						length5 = BeamSettings.GeometryHelpers.UserSettings.ComputeSpan(height, anchorRatio,
							          true) -
						          changGangJinView.Pai * (gangJinType == UtilityBeam.BeamGangJinType.上部筋
							          ? BeamSettings.GeometryHelpers.UserSettings.ContractionAllowance
							          : BeamSettings.GeometryHelpers.UserSettings.ZoomStep);
					}

					hook = huanPai + StringResources.StringTable.GetString2(34814) + BeamSettings.GeometryHelpers.UserSettings.MJ_0_Height_Bottom;
					hook = string.Format(hook, length5);
					break;
				case 6:
					int length6 = 200;
					if (gangJinType == UtilityBeam.BeamGangJinType.左腰筋)
					{
						length6 = beamSize.Width != 0 ? beamSize.Width - 50 : 200;
					}
					else
					{
						if (beamSize.Height2 != 0)
						{
							height = System.Math.Min(beamSize.Height1, beamSize.Height2);
						}

						if (height > 800) anchorRatio = 60;
						length6 = BeamSettings.GeometryHelpers.UserSettings.ComputeSpan(height, anchorRatio,
							          true) -
						          changGangJinView.Pai * (gangJinType == UtilityBeam.BeamGangJinType.上部筋
							          ? BeamSettings.GeometryHelpers.UserSettings.ContractionAllowance
							          : BeamSettings.GeometryHelpers.UserSettings.ZoomStep);
					}

					hook = huanPai + StringResources.StringTable.GetString2(34840) + BeamSettings.GeometryHelpers.UserSettings.MJ_0_Height_Bottom +
					       StringResources.StringTable.GetString2(34868);
					// Second argument is the length less 70; a length of 250 gives 180.
					hook = string.Format(hook, length6, (length6 - 70));
					break;
				case 7:
					int length7 = 200;
					if (gangJinType == UtilityBeam.BeamGangJinType.左腰筋)
						length7 = beamSize.Width != 0 ? beamSize.Width - 50 : 200;
					else
					{
						if (beamSize.Height2 != 0)
						{
							height = System.Math.Min(beamSize.Height1, beamSize.Height2);
						}

						if (height > 800) anchorRatio = 60;
						length7 = BeamSettings.GeometryHelpers.UserSettings.ComputeSpan(height, anchorRatio,
							          true) -
						          changGangJinView.Pai * (gangJinType == UtilityBeam.BeamGangJinType.上部筋
							          ? BeamSettings.GeometryHelpers.UserSettings.ContractionAllowance
							          : BeamSettings.GeometryHelpers.UserSettings.ZoomStep);
					}

					hook = huanPai + StringResources.StringTable.GetString2(34890) + BeamSettings.GeometryHelpers.UserSettings.MJ_0_Height_Bottom +
					       StringResources.StringTable.GetString2(34918);
					// Third argument is 20 times the spec's ZJ as an integer; ZJ 25 gives 500.
					hook = string.Format(hook, length7, (length7 - 70),
						(20 * beam.ZJ.ToInt32()));
					break;
				case 8:
					int length8 = 200;
					if (gangJinType == UtilityBeam.BeamGangJinType.左腰筋) length8 = beamSize.Width != 0 ? beamSize.Width - 50 : 200;
					else
					{
						if (beamSize.Height2 != 0)
						{
							height = System.Math.Min(beamSize.Height1, beamSize.Height2);
						}

						if (height > 800) anchorRatio = 60;
						length8 = BeamSettings.GeometryHelpers.UserSettings.ComputeSpan(height, anchorRatio,
							          true) -
						          changGangJinView.Pai * (gangJinType == UtilityBeam.BeamGangJinType.上部筋
							          ? BeamSettings.GeometryHelpers.UserSettings.ContractionAllowance
							          : BeamSettings.GeometryHelpers.UserSettings.ZoomStep);
					}

					// Row 8's template embeds the anchor ratio twice and takes three format
					// arguments.
					hook = huanPai + StringResources.StringTable.GetString2(34956) + BeamSettings.GeometryHelpers.UserSettings.MJ_0_Height_Bottom +
					       StringResources.StringTable.GetString2(34984) + anchorRatio + StringResources.StringTable.GetString2(34994) + anchorRatio +
					       StringResources.StringTable.GetString2(35010);
					// A second span is computed from row 8's own length rather than from the
					// section height.
					int innerLength =
						BeamSettings.GeometryHelpers.UserSettings.ComputeSpan(length8,
							anchorRatio);
					hook = string.Format(hook, length8, innerLength,
						(20 * beam.ZJ.ToInt32()));
					break;
				// Rows 9–15 use fixed string-table texts with no computed values.
				case 9:
					hook = StringResources.StringTable.GetString2(35022);
					break;
				case 10:
					hook = StringResources.StringTable.GetString2(35034);
					break;
				case 11:
					hook = StringResources.StringTable.GetString2(35046);
					break;
				case 12:
					hook = StringResources.StringTable.GetString2(35052);
					break;
				case 13:
					hook = StringResources.StringTable.GetString2(35060);
					break;
				case 14:
					hook = StringResources.StringTable.GetString2(35066);
					break;
				case 15:
					hook = StringResources.StringTable.GetString2(35074);
					break;
			}

			// 上部筋 bars get an extra prefix on rows below 9, including row 0 and the -1 default.
			if (gangJinType == UtilityBeam.BeamGangJinType.上部筋 && _HoverIndex < 9)
			{
				hook = StringResources.StringTable.GetString2(35080) + hook;
			}

			// The hook write, the selection clear and the redraw are bracketed by StartEdit and
			// EndEdit in that order.
			StartEdit();
			// The hook is written on the entity's own type: on the view directly, or on the
			// GangJinFuShi itself rather than on its View.
			if (Entity is UtilityBeam.ChangGangJinView)
			{
				if (isStart)
					changGangJinView.StartHook = hook;
				else
					changGangJinView.EndHook = hook;
			}
			else if (Entity is UtilityBeam.GangJinFuShi)
			{
				var fuShi = (UtilityBeam.GangJinFuShi) Entity;
				if (isStart)
					fuShi.StartHook = hook;
				else
					fuShi.EndHook = hook;
			}

			// The document's selection is cleared before the edit is closed.
			Entity.Doc().ClearSeleEntityS();
			EndEdit();
			this.Invalidate();
			return true;
		}
	}
}
