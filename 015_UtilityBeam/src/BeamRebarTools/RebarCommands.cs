/*
 * Interactive editing commands for beam rebar group views, each run against an Editor. Most
 * commands loop on entity picks until the user stops. Each change is wrapped in an undo record:
 * StartRecord, then a RevokeModify snapshot taken before the entity changes, then
 * BeamRebarCommands.FinishRecord. Two static fields carry state between calls: Mode drives
 * CycleJointType and ActiveSizeIndex drives ApplyRebarSizeLabel. Rule values come from
 * GeometryHelpers.Setup, whose Main_ResetLae default AdjustHookLength reads and saves back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using global::Grand;
using global::Snow;
using global::UtilityBeam;
using BeamRebarDrafting;
using BeamSettings;
using JigTools;
using Math = System.Math;

namespace BeamRebarTools
{
	internal static class RebarCommands
	{
		/// <summary>
		/// Read by CycleJointType: 7 selects the restore loop, and any other value is stepped down
		/// by one (0 wraps to 6) before the cast to BeamJieTouEnum, so the default 6 applies joint
		/// type 5.
		/// </summary>
		internal static int Mode = 6;

		/// <summary>
		/// Template index for ApplyRebarSizeLabel, where -1 makes that command return at once; 9 to
		/// 15 choose a fixed hook string, 1 to 8 build one from the beam size, and any other value
		/// leaves the text "H".
		/// </summary>
		internal static int ActiveSizeIndex = -1;

		/// <summary>
		/// Repeatedly picks a rebar group end over a pillar and resets it, either to a bent hook of
		/// computed length or to a straight bar cut to an anchorage length. A typed keyword or the
		/// stored Main_ResetLae default decides which, and the loop ends on Error, None or Cancel.
		/// </summary>
		internal static void AdjustHookLength(Editor a)
		{
			// The shared expression regex is built on first use and then reused by later calls.
			if (BeamRebarCommands.ExpressionRegex == null)
			{
				BeamRebarCommands.ExpressionRegex = new Regex(BeamRebarCommands.ExpressionPattern);
			}
			// Matches a plain optionally signed integer, tried only when the expression pattern
			// does not match.
			Regex regex = new Regex("^[-]?\\d+$");
			// Pillars are gathered once; a pick acts only when its point falls inside one of them.
			List<RooPillarView> list = BeamRebarDrawing.BeamDrawing2.CollectRooPillars(a);
			if (list.Count == 0)
			{
				a.MsgBox("没有柱子记载无法进行操作！");
				return;
			}
			UtilityViewBase utilityViewBase = BeamRebarDrawing.BeamDrawing2.FindFocus(a);
			BeamType beamType = BeamType.RF;
			if (utilityViewBase != null)
			{
				beamType = utilityViewBase.CurrentBeamType;
			}
			for (;;)
			{
				string resetLae = GeometryHelpers.Setup.Main_ResetLae;
				string exp = "";
				// The stored default is shown in angle brackets, so a plain pick reuses it.
				PromptEntityResult promptEntityResult = a.SelectEntity("选择梁钢筋" + ((!string.IsNullOrEmpty(resetLae)) ? (" <" + resetLae + ">") : ""), (Entity F) => F is RooGangJinGroupView);
				
				if (promptEntityResult.Status == PromptStatus.Error || promptEntityResult.Status == PromptStatus.None || promptEntityResult.Status == PromptStatus.Cancel)
				{
					break;
				}
				if (promptEntityResult.Status == PromptStatus.Keyword || promptEntityResult.Status == PromptStatus.OK)
				{
					Point3d point3d = promptEntityResult.Point;
					Entity value = promptEntityResult.Value;
					string s = (promptEntityResult.StringResult == null) ? "" : promptEntityResult.StringResult.Trim();
					// A plain pick (OK) ignores typed text and takes the stored default; only a
					// Keyword result uses what was typed.
					if (promptEntityResult.Status == PromptStatus.OK)
					{
						s = resetLae;
					}
					s = s.ToLower();
					// "ignore" or empty input clears exp, so the lengths below come from the
					// settings rather than from an expression.
					if (s == "ignore" || string.IsNullOrEmpty(s))
					{
						exp = "";
					}
					else if (BeamRebarCommands.ExpressionRegex.IsMatch(s))
					{
						Match match = BeamRebarCommands.ExpressionRegex.Match(s);
						exp = match.Value;
						s = Regex.Replace(s, BeamRebarCommands.ExpressionPattern, "");
					}
					else if (regex.IsMatch(s))
					{
						Match match2 = regex.Match(s);
						exp = match2.Value;
						s = Regex.Replace(s, BeamRebarCommands.ExpressionPattern, "");
					}
					// A leading "*" forces the bent-hook branch. The choice is saved back as the
					// star plus exp, so the next prompt offers it again. A keyword typed with no
					// entity picked only updates this default.
					bool flag = s.StartsWith("*");
					GeometryHelpers.Setup.Main_ResetLae = (flag ? "*" : "") + exp;
					GeometryHelpers.Setup.Save();
					if (value != null)
					{
						RooGangJinGroupView roo = (RooGangJinGroupView)value;
						// Only picks at the start or end of the group act; middle picks are
						// ignored.
						ToolWeiZhiEnum tool = roo.GetPositionTool(point3d.To2d());
						if (tool == ToolWeiZhiEnum.结束 || tool == ToolWeiZhiEnum.开始)
						{
							RooPillarView roo2 = null;
							// The first pillar whose bounds contain the pick is used.
							foreach (RooPillarView qr in list)
							{
								if (qr.IsInsideBounds(point3d.To2d()))
								{
									roo2 = qr;
									break;
								}
							}
							if (roo2 != null)
							{
								JB_ZJ zj = default(JB_ZJ);
								// yes is true for the start end; it selects the pillar's right
								// ridge, while the end selects the left ridge.
								bool yes = tool == ToolWeiZhiEnum.开始;
								bool flag2 = roo.HasBentHook(yes, ref zj);
								// With no value given, a bare pick toggles the end. A straight end
								// gets a hook, and an end that already has a bent hook becomes
								// straight unless "*" was typed.
								flag = (flag || (exp == "" && !flag2));
								BeamGangJinType beamGangJinType = roo.GetBaseType();
								int num = 0;
								Ridge roo3 = yes ? roo2.pillarData.RightRidge : roo2.pillarData.LeftRidge;
								if (roo3 != null)
								{
									BeamSize beamSize = roo3.JieMian;
									int num2 = 0;
									Ridge rightRidge = roo2.pillarData.RightRidge;
									Ridge leftRidge = roo2.pillarData.LeftRidge;
									// num is 1 when the ridge on the picked side has no
									// RightPillar. It is 2 when that does not hold and the other
									// ridge exists, and otherwise stays 0. It is passed on to
									// CalcWanGou and CalcLae.
									if (yes)
									{
										if (rightRidge != null && rightRidge.RightPillar == null)
										{
											num = 1;
										}
										else if (leftRidge != null)
										{
											num = 2;
										}
									}
									else if (leftRidge != null && leftRidge.RightPillar == null)
									{
										num = 1;
									}
									else if (rightRidge != null)
									{
										num = 2;
									}
									// Checked before StartRecord, so returning here ends the
									// command without an open record.
									if (roo3.beamModel == null || roo3.beamModel.RidgeEdge == null)
									{
										return;
									}
									a.StartRecord();
									a.AddRecord(new RevokeModify(roo));
									if (flag)
									{
										// With no value given, the hook length comes from
										// CalcWanGou using the section and pillar length.
										// Otherwise the expression is evaluated with D bound to
										// zj.ZJ and Lae to lae, then rounded by RoundDoubledHalf.
										int lae = GeometryHelpers.Setup.GetLae(beamType, zj, false, true, false);
										int num3 = 0;
										if (string.IsNullOrEmpty(exp))
										{
											num3 = GeometryHelpers.Setup.CalcWanGou(beamGangJinType, beamType, zj, roo.RowIndex, lae, beamSize.Width, beamSize.MaxHeight, roo2.pillarData.Length, num, 0, roo3.Twist.IsN);
										}
										else
										{
											num3 = GeometryHelpers.RoundDoubledHalf(Exp.Eval(exp, false, new object[]
											{
												"D",
												zj.ZJ.ToInt32(),
												"Lae",
												lae
											}));
										}
										if (yes)
										{
											// The hook text is the direction sign times 90, then
											// "H", then the length; for example, sign -1 and
											// length 180 give "-90H180".
											roo.StartHook = HookModel.GetDirectionSign(roo.rebarType) * 90 + "H" + num3;
										}
										else
										{
											roo.EndHook = HookModel.GetDirectionSign(roo.rebarType) * 90 + "H" + num3;
										}
									}
									else
									{
										int num5 = 0;
										// The first element of CalcLae is the default anchorage
										// length. An expression is instead evaluated with L and
										// Lae bound, then rounded by RoundToTenth.
										int num6 = GeometryHelpers.Setup.CalcLae(beamGangJinType, zj, num2, roo2.pillarData.Length, beamType, num, roo.sizeType.Tier == 1, true)[0];
										if (string.IsNullOrEmpty(exp))
										{
											num5 = num6;
										}
										else
										{
											num5 = GeometryHelpers.RoundToTenth(Exp.Eval(exp, false, new object[]
											{
												"L",
												zj.ZJ.ToInt32(),
												"Lae",
												num6
											}));
										}
										// The end moves by the bar's overlap with the ridge minus
										// the wanted length; for example, overlap 600 and length
										// 450 give 150. After clearing the hook text, the start is
										// shortened or the end is offset by that amount.
										double num7 = roo3.MeasureBarOverlap(roo.points, yes) - num5;
										if (yes)
										{
											roo.StartHook = "";
											roo.ShortenStart(num7);
										}
										else
										{
											roo.EndHook = "";
											roo.OffsetPaths(num7);
										}
									}
									BeamRebarDrafting.BeamRebarCommands.FinishRecord(a);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// In mode 7 each pick removes the connection point at the picked group index. Otherwise
		/// each pick adds a joint of type Mode−1, with 0 wrapping to 6. Any pick that is not OK
		/// ends either loop.
		/// </summary>
		internal static void CycleJointType(Editor a)
		{
			UtilityViewBase utilityViewBase = BeamRebarDrawing.BeamDrawing2.FindFocus(a);
			if (utilityViewBase == null)
			{
				a.MsgBox("未知梁无法设置！");
				return;
			}
			int jointType = Mode;
			if (jointType == 7)
			{
				for (;;)
				{
					// This loop exits only through return, so mode 7 never reaches the joint code
					// below.
					PromptEntityResult promptEntityResult = a.SelectEntity("选择钢筋以还原桩编号和顶底改变", (Entity F) => F is RooGangJinGroupView);
					if (promptEntityResult.Status != PromptStatus.OK)
					{
						return;
					}
					RooGangJinGroupView roo = (RooGangJinGroupView)promptEntityResult.Value;
					// A result of -1 means the pick hit no group index, and nothing is recorded.
					int num = roo.FindGroupIndex(promptEntityResult.Point.To2d(), null);
					if (num != -1)
					{
						a.StartRecord();
						a.AddRecord(new RevokeModify(roo));
						roo.RemoveConnPoint(num);
						a.EndRecord();
					}
				}
			}
			if (jointType == 0)
			{
				jointType = 6;
			}
			else
			{
				jointType--;
			}
			for (;;)
			{
				PromptEntityResult promptEntityResult2 = a.SelectEntity("选择钢筋桩编号和顶底改变", (Entity F) => F is RooGangJinGroupView);
				if (promptEntityResult2.Status != PromptStatus.OK)
				{
					return;
				}
				RooGangJinGroupView roo2 = (RooGangJinGroupView)promptEntityResult2.Value;
				if (roo2.GetBaseType() != BeamGangJinType.未知)
				{
					// Snapshot taken before AddJoint. A record is opened only when it reports
					// a change, so a pick with no effect leaves no undo step.
					RevokeModify revokeModify = new RevokeModify(roo2);
					if (roo2.AddJoint((BeamJieTouEnum)jointType, promptEntityResult2.Point.To2d(), utilityViewBase.CurrentBeamType))
					{
						a.StartRecord();
						a.AddRecord(revokeModify);
						BeamRebarDrafting.BeamRebarCommands.FinishRecord(a);
					}
				}
			}
		}

		/// <summary>
		/// Writes hook text chosen by ActiveSizeIndex onto the picked end of each rebar group until
		/// a pick is not OK.
		/// </summary>
		internal static void ApplyRebarSizeLabel(Editor a)
		{
			if (ActiveSizeIndex == -1)
			{
				return;
			}
			UtilityViewBase utilityViewBase = BeamRebarDrawing.BeamDrawing2.FindFocus(a);
			if (utilityViewBase == null)
			{
				a.MsgBox("未知梁无法设置！");
				return;
			}
			BeamType beamType = utilityViewBase.CurrentBeamType;
			string exp = "H";
			// Indices 9 to 15 give fixed strings used unchanged; indices up to 8 are rebuilt per
			// pick below.
			switch (ActiveSizeIndex)
			{
			case 9:
				exp = "2B$";
				break;
			case 10:
				exp = "2B$+B$";
				break;
			case 11:
				exp = "2B$+4B4";
				break;
			case 12:
				exp = "4B40";
				break;
			case 13:
				exp = "4B50";
				break;
			case 14:
				exp = "4B55";
				break;
			case 15:
				exp = "4B60";
				break;
			}
			List<RooRidgeView> list = BeamRebarDrawing.BeamDrawing2.CollectRooRidges(a);
			for (;;)
			{
				PromptEntityResult promptEntityResult = a.SelectEntity("选择肋式支座加腋筋起点", (Entity F) => F is RooGangJinGroupView);
				if (promptEntityResult.Status == PromptStatus.OK)
				{
					RooGangJinGroupView roo = (RooGangJinGroupView)promptEntityResult.Value;
					BeamGangJinType beamGangJinType = roo.GetBaseType();
					// 未知 and 垂直加腋筋 groups are skipped, as are picks in the middle of a group, and
					// the prompt repeats.
					if (beamGangJinType != BeamGangJinType.未知 && beamGangJinType != BeamGangJinType.垂直加腋筋)
					{
						ToolWeiZhiEnum toolWeiZhiEnum = roo.GetPositionTool(promptEntityResult.Point.To2d());
						if (toolWeiZhiEnum != ToolWeiZhiEnum.中间)
						{
							// The pick is made relative to the group origin before the ridge
							// lookup; with no ridge found, the view's own Size is used.
							Point2d point2d = new Point2d(promptEntityResult.Point.X - roo.Origin.X, promptEntityResult.Point.Y - roo.Origin.Y);
							bool flag = toolWeiZhiEnum == ToolWeiZhiEnum.开始;
							string text = exp;
							a.StartRecord();
							a.AddRecord(new RevokeModify(roo));
							if (ActiveSizeIndex <= 8)
							{
								// A start pick uses the start size, and an end pick uses the group
								// size.
								JB_ZJ jb_ZJ = flag ? roo.GetStartSize() : roo.GetSize();
								RooRidgeView roo2 = BeamRebarDrawing.BeamDrawing2.FindRooRidgeAt(a, point2d);
								BeamSize beamSize = (roo2 == null) ? utilityViewBase.Size : roo2.beamData.JieMian;
								// Top-bar groups get a "(1/" prefix.
								string text2 = (beamGangJinType == BeamGangJinType.上部筋) ? "(1/" : "";
								// num starts at MaxHeight and num2 at 45. Most cases below lower
								// num to the smaller of Height1 and Height2 when Height2 is
								// non-zero, and raise num2 to 60 above 800; for example, 900 and
								// 700 give num 700 with num2 still 45.
								int num = beamSize.MaxHeight;
								int num2 = 45;
								switch (ActiveSizeIndex)
								{
								case 1:
								{
									// num3 defaults to 2. For a top bar on a known ridge, it
									// becomes 1 with no pillar on the picked side and 0 when that
									// pillar has no ridge beyond it. Only 1 switches num to the
									// smaller height.
									int num3 = 2;
									if (beamGangJinType == BeamGangJinType.上部筋 && roo2 != null)
									{
										if (flag)
										{
											if (roo2.beamData.LeftPillar == null)
											{
												num3 = 1;
											}
											else if (roo2.beamData.LeftPillar.LeftRidge == null)
											{
												num3 = 0;
											}
										}
										else if (roo2.beamData.RightPillar == null)
										{
											num3 = 1;
										}
										else if (roo2.beamData.RightPillar.RightRidge == null)
										{
											num3 = 0;
										}
										if (num3 == 1 && beamSize.Height2 != 0)
										{
											num = Math.Min(beamSize.Height1, beamSize.Height2);
										}
									}
									if (beamGangJinType == BeamGangJinType.左腰筋)
									{
										text2 = "(1/";
									}
									text = text2 + "3x.x";
									bool flag2 = roo2 != null && roo2.beamData.Twist.IsN;
									text = string.Format(text, GeometryHelpers.Setup.CalcWanGou(beamGangJinType, beamType, jb_ZJ, roo.RowIndex, 0, beamSize.Width, num, 0, num3, 0, flag2));
									break;
								}
								case 2:
								{
									// Non-top bars keep 200; top bars take ComputeSpan of the
									// reduced height.
									int num4 = 200;
									if (beamGangJinType == BeamGangJinType.上部筋)
									{
										if (beamSize.Height2 != 0)
										{
											num = Math.Min(beamSize.Height1, beamSize.Height2);
										}
										if (num > 800)
										{
											num2 = 60;
										}
										num4 = GeometryHelpers.Setup.ComputeSpan(num, num2);
									}
									text = string.Format(text2 + num2.ToString() + "4 }x.x+200)+15d,{0})", num4);
									break;
								}
								case 3:
								{
									int num5 = 200;
									if (beamGangJinType == BeamGangJinType.上部筋)
									{
										if (beamSize.Height2 != 0)
										{
											num = Math.Min(beamSize.Height1, beamSize.Height2);
										}
										if (num > 800)
										{
											num2 = 60;
										}
										num5 = GeometryHelpers.Setup.ComputeSpan(num, num2);
									}
									text = text2 + num2.ToString() + "4 }x.xx+" + num2.ToString() + "*d(h_c/-2d+" + GeometryHelpers.Setup.MJ_0_Height_Bottom.ToString();
									text = string.Format(text, num5);
									break;
								}
								case 4:
								{
									if (beamSize.Height2 != 0)
									{
										num = Math.Min(beamSize.Height1, beamSize.Height2);
									}
									if (num > 800)
									{
										num2 = 60;
									}
									// The span is reduced by RowIndex times ContractionAllowance
									// for top bars or ZoomStep for others; for example, span 520,
									// row 2 and step 25 give 470.
									int num6 = GeometryHelpers.Setup.ComputeSpan(num, num2, true) - roo.RowIndex * ((beamGangJinType == BeamGangJinType.上部筋) ? GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
									text = text2 + "3x.xx+" + GeometryHelpers.Setup.MJ_0_Height_Bottom.ToString();
									text = string.Format(text, num6);
									break;
								}
								case 5:
								{
									if (beamSize.Height2 != 0)
									{
										num = Math.Min(beamSize.Height1, beamSize.Height2);
									}
									if (num > 800)
									{
										num2 = 60;
									}
									int num7 = GeometryHelpers.Setup.ComputeSpan(num, num2, true) - roo.RowIndex * ((beamGangJinType == BeamGangJinType.上部筋) ? GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
									text = text2 + "3x.xx+" + GeometryHelpers.Setup.MJ_0_Height_Bottom.ToString();
									text = string.Format(text, num7);
									break;
								}
								case 6:
								{
									if (beamSize.Height2 != 0)
									{
										num = Math.Min(beamSize.Height1, beamSize.Height2);
									}
									if (num > 800)
									{
										num2 = 60;
									}
									int num8 = GeometryHelpers.Setup.ComputeSpan(num, num2, true) - roo.RowIndex * ((beamGangJinType == BeamGangJinType.上部筋) ? GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
									text = text2 + "3x.xx+" + GeometryHelpers.Setup.MJ_0_Height_Bottom.ToString() + "+200),{0}),{1})";
									// The second value is 70 below the first; for example, 470
									// gives 400.
									text = string.Format(text, num8, num8 - 70);
									break;
								}
								case 7:
								{
									if (beamSize.Height2 != 0)
									{
										num = Math.Min(beamSize.Height1, beamSize.Height2);
									}
									if (num > 800)
									{
										num2 = 60;
									}
									int num9 = GeometryHelpers.Setup.ComputeSpan(num, num2, true) - roo.RowIndex * ((beamGangJinType == BeamGangJinType.上部筋) ? GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
									text = text2 + "3x.xx+" + GeometryHelpers.Setup.MJ_0_Height_Bottom.ToString() + "+200),{0}),{1}),{2})";
									// The third value is 20 times zj.ZJ as an integer; for
									// example, 20 gives 400.
									text = string.Format(text, new object[]
									{
										num9,
										num9 - 70,
										20 * jb_ZJ.ZJ.ToInt32()
									});
									break;
								}
								case 8:
								{
									if (beamSize.Height2 != 0)
									{
										num = Math.Min(beamSize.Height1, beamSize.Height2);
									}
									if (num > 800)
									{
										num2 = 60;
									}
									int num10 = GeometryHelpers.Setup.ComputeSpan(num, num2, true) - roo.RowIndex * ((beamGangJinType == BeamGangJinType.上部筋) ? GeometryHelpers.Setup.ContractionAllowance : GeometryHelpers.Setup.ZoomStep);
									text = text2 + "3x.xx+" + GeometryHelpers.Setup.MJ_0_Height_Bottom.ToString() + "+200),{0}),{1},{0}+10*d+6*(h_c/-2d+" + num2.ToString() + "*d+200),{1}+10*d+" + num2.ToString() + "*d+400),{2})";
									// num11 passes the reduced span back through ComputeSpan with
									// num2.
									int num11 = GeometryHelpers.Setup.ComputeSpan(num10, num2);
									text = string.Format(text, new object[]
									{
										num10,
										num11,
										20 * jb_ZJ.ZJ.ToInt32()
									});
									break;
								}
								}
								// Computed texts for top bars and 左腰筋 get a "<<<<<<" prefix; the
								// fixed strings of indices 9 to 15 never do.
								if ((beamGangJinType == BeamGangJinType.上部筋 || beamGangJinType == BeamGangJinType.左腰筋) && ActiveSizeIndex < 9)
								{
									text = "<<<<<<" + text;
								}
							}
							// A start pick writes the start hook, and any other pick writes the
							// end hook.
							if (flag)
							{
								roo.StartHook = text;
							}
							else
							{
								roo.EndHook = text;
							}
							// For 左腰筋, the bend flag is set on that end only when its hook model
							// is non-null.
							if (beamGangJinType == BeamGangJinType.左腰筋)
							{
								if (flag && roo.startHookModel != null)
								{
									roo.SetStartBendFlag(true);
								}
								else if (!flag && roo.endHookModel != null)
								{
									roo.SetEndBendFlag(true);
								}
							}
							BeamRebarDrafting.BeamRebarCommands.FinishRecord(a);
							continue;
						}
						continue;
					}
					continue;
				}
				return;
			}
		}

		/// <summary>
		/// Splits each picked rebar group at the pick point and adds the new group with its
		/// sub-entities. The loop stops on a pick that is not OK, on a 垂直加腋筋 or 未知 group, or when
		/// SplitAt returns null.
		/// </summary>
		internal static void SplitRebarGroup(Editor a)
		{
			UtilityViewBase utilityViewBase = BeamRebarDrawing.BeamDrawing2.FindFocus(a);
			if (utilityViewBase == null)
			{
				a.MsgBox("未知梁无法设置！");
				return;
			}
			List<RooRidgeView> list = BeamRebarDrawing.BeamDrawing2.CollectRooRidges(a);
			List<RooPillarView> list2 = BeamRebarDrawing.BeamDrawing2.CollectRooPillars(a);
			for (;;)
			{
				// The previous selection is cleared before each pick.
				a.ClearSeleEntityS();
				PromptEntityResult promptEntityResult = a.SelectEntity("选择钢筋用以起点位置加腋", (Entity F) => F is RooGangJinGroupView);
				if (promptEntityResult.Status == PromptStatus.OK)
				{
					RooGangJinGroupView roo = (RooGangJinGroupView)promptEntityResult.Value;
					BeamGangJinType beamGangJinType = roo.GetBaseType();
					if (beamGangJinType == BeamGangJinType.垂直加腋筋 || beamGangJinType == BeamGangJinType.未知)
					{
						break;
					}
					Point3d point3d = promptEntityResult.Point;
					// The snapshot is taken before SplitAt changes the group, so undo restores the
					// unsplit group. The null return happens before StartRecord.
					RevokeModify entity = new RevokeModify(roo);
					RooGangJinGroupView roo2 = roo.SplitAt(point3d);
					if (roo2 == null)
					{
						return;
					}
					a.StartRecord();
					a.AddRecord(entity);
					List<Entity> list3 = roo2.CreateSubEntities();
					list3.Add(roo2);
					a.AddEntitys(list3);
					BeamRebarDrafting.BeamRebarCommands.FinishRecord(a);
				}
				else
				{
					break;
				}
			}
		}

		/// <summary>
		/// Joins two picked groups into a new one. A pair is accepted only when both have the same
		/// known base type other than 垂直加腋筋, the same RowIndex, and the first's GetSize equals the
		/// second's GetStartSize. Other pairs are ignored and picking resumes. A pick that is not
		/// OK, or a null merge, ends the command.
		/// </summary>
		internal static void MergeRebarGroups(Editor a)
		{
			UtilityViewBase utilityViewBase = BeamRebarDrawing.BeamDrawing2.FindFocus(a);
			if (utilityViewBase == null)
			{
				a.MsgBox("未知梁无法设置！");
				return;
			}
			for (;;)
			{
				PromptEntityResult promptEntityResult = a.SelectEntity("选择钢筋1", (Entity F) => F is RooGangJinGroupView);
				if (promptEntityResult.Status == PromptStatus.OK)
				{
					PromptEntityResult promptEntityResult2 = a.SelectEntity("选择钢筋2", (Entity F) => F is RooGangJinGroupView);
					if (promptEntityResult2.Status == PromptStatus.OK)
					{
						RooGangJinGroupView roo = (RooGangJinGroupView)promptEntityResult.Value;
						RooGangJinGroupView roo2 = (RooGangJinGroupView)promptEntityResult2.Value;
						BeamGangJinType beamGangJinType = roo.GetBaseType();
						BeamGangJinType beamGangJinType2 = roo2.GetBaseType();
						if (beamGangJinType != BeamGangJinType.未知 && beamGangJinType == beamGangJinType2 && beamGangJinType != BeamGangJinType.垂直加腋筋 && beamGangJinType2 != BeamGangJinType.垂直加腋筋)
						{
							if (roo.RowIndex == roo2.RowIndex)
							{
								if (roo.GetSize() == roo2.GetStartSize())
								{
									// Both snapshots are taken before MergeWith, so undo restores
									// both source groups.
									RevokeModify entity = new RevokeModify(roo);
									RevokeModify entity2 = new RevokeModify(roo2);
									RooGangJinGroupView roo3 = roo.MergeWith(roo2);
									if (roo3 == null)
									{
										break;
									}
									a.StartRecord();
									// The bar views of both source groups are removed so they can
									// be regenerated from the new state.
									List<RooGangJinView> list = utilityViewBase.editor.FindGangJinsOf(roo);
									list.AddRange(utilityViewBase.editor.FindGangJinsOf(roo2));
									foreach (RooGangJinView entity3 in list)
									{
										a.Remove(entity3);
									}
									List<Entity> list2 = roo3.CreateSubEntities();
									a.AddRecord(entity);
									a.AddRecord(entity2);
									// After empty paths are dropped, a source group with no paths
									// left is removed. Otherwise its sub-entities are rebuilt and
									// added alongside the merged group.
									roo.RemoveEmptyPaths();
									roo2.RemoveEmptyPaths();
									if (roo.paths.Length == 0)
									{
										a.Remove(roo);
									}
									else
									{
										list2.AddRange(roo.CreateSubEntities());
									}
									if (roo2.paths.Length == 0)
									{
										a.Remove(roo2);
									}
									else
									{
										list2.AddRange(roo2.CreateSubEntities());
									}
									list2.Add(roo3);
									a.AddEntitys(list2);
									BeamRebarDrafting.BeamRebarCommands.FinishRecord(a);
								}
							}
						}
						continue;
					}
				}
				break;
			}
		}

		/// <summary>
		/// Each picked ring-bar view opens a record. The snapshot is added only when HasRingAt
		/// finds a ring at the pick's X, rounded by RoundToTenth; other picks finish an empty
		/// record.
		/// </summary>
		internal static void RemoveRingRebar(Editor a)
		{
			for (;;)
			{
				PromptEntityResult promptEntityResult = a.SelectEntity("选择圆环筋，按伸缩后长度修改", (Entity F) => F is RingJinView);
				if (promptEntityResult.Status != PromptStatus.OK)
				{
					return;
				}
				RevokeModify entity = new RevokeModify(promptEntityResult.Value);
				RingJinView ringJinView = (RingJinView)promptEntityResult.Value;
				a.StartRecord();
				if (ringJinView.HasRingAt(GeometryHelpers.RoundToTenth(promptEntityResult.Point.X)))
				{
					a.AddRecord(entity);
				}
				BeamRebarDrafting.BeamRebarCommands.FinishRecord(a);
			}
		}

		internal static void DrawPolylinePath(Editor a)
		{
			// Collects corner points through a rubber-band jig and adds them as one polyline on
			// layer "支座区域0.3". Any point result that is not OK ends collection.
			PromptPointResult promptPointResult = a.GetPoint("第一个角点");
			if (promptPointResult.Status != PromptStatus.OK)
			{
				return;
			}
			SelLineJig selLineJig = new SelLineJig(promptPointResult.Value);
			selLineJig.IsDrawLine = true;
			for (;;)
			{
				PromptPointResult promptPointResult2 = a.GetPoint("下一个角点", selLineJig);
				if (promptPointResult2.Status != PromptStatus.OK)
				{
					break;
				}
				// A point for which IsAdd reports true with tolerance 10 is skipped. Otherwise it
				// is added, and the jig is rebuilt from a copy of its points.
				if (!selLineJig.IsAdd(promptPointResult2.Value, 10))
				{
					selLineJig.Add(promptPointResult2.Value);
					selLineJig = new SelLineJig(selLineJig.List.ToList<Point3d>());
				}
			}
			// With no points collected, nothing is drawn and no record is opened.
			if (selLineJig.Count < 1)
			{
				return;
			}
			a.StartRecord();
			AcPolyline2D acPolyline2D = new AcPolyline2D(selLineJig.GetPoints(), 1.0, false);
			a.AddEntity(acPolyline2D, true);
			acPolyline2D.Layer = "支座区域0.3";
			BeamRebarDrafting.BeamRebarCommands.FinishRecord(a);
		}

		internal static void DoNothing(Editor a)
		{
		}

		/// <summary>
		/// Splits a group of at least two bars by dragging. The dragged copy's origin and an
		/// optional typed count are passed to SplitGroups.
		/// </summary>
		internal static void ExtendRebarGroup(Editor a)
		{
			UtilityViewBase utilityViewBase = BeamRebarDrawing.BeamDrawing2.FindFocus(a);
			if (utilityViewBase == null)
			{
				a.MsgBox("未知梁无法设置！");
				return;
			}
			PromptEntityResult promptEntityResult = a.SelectEntity("选择钢筋删开", (Entity F) => F is RooGangJinGroupView);
			if (promptEntityResult.Status != PromptStatus.OK)
			{
				return;
			}
			RooGangJinGroupView roo = (RooGangJinGroupView)promptEntityResult.Value;
			if (roo.BarCount < 2)
			{
				return;
			}
			EntityMoveJig jig = new EntityMoveJig(roo, promptEntityResult.Point);
			PromptPointResult promptPointResult = a.GetPoint("指定删开位置或输入删开位置", jig);
			// Stays 0 unless a keyword is typed, in which case the first integer in the keyword is
			// used.
			int status = 0;
			if (promptPointResult.Status == PromptStatus.Keyword)
			{
				status = BeamSettings.GeometryHelpers.ParseFirstInt(promptPointResult.StringResult);
			}
			// Only Error, Cancel and Other abort; OK, Keyword and None go on to the split.
			if (promptPointResult.Status == PromptStatus.Error || promptPointResult.Status == PromptStatus.Cancel || promptPointResult.Status == PromptStatus.Other)
			{
				return;
			}
			a.StartRecord();
			a.AddRecord(new RevokeModify(roo));
			List<RooGangJinView> list = utilityViewBase.editor.FindGangJinsOf(roo);
			// Each bar view is snapshotted, marked IsRemoving and removed before the split; both
			// groups then get fresh sub-entities.
			foreach (RooGangJinView entity in list)
			{
				a.AddRecord(new RevokeModify(entity));
				entity.IsRemoving = true;
				a.Remove(entity);
			}
			Point3d origin = jig.GetMovedEntity(promptPointResult.Value).Origin;
			RooGangJinGroupView roo2 = roo.SplitGroups(status, origin);
			List<Entity> list2 = roo2.CreateSubEntities();
			list2.AddRange(roo.CreateSubEntities());
			list2.Add(roo2);
			a.AddEntitys(list2);
			BeamRebarDrafting.BeamRebarCommands.FinishRecord(a);
		}

		/// <summary>
		/// Returns at once for a null view. Otherwise it feeds every rebar group view in the view's
		/// editor to a RebarGangPlanner, then calls Created(null) and ShowAll on the draw object.
		/// </summary>
		internal static void ShowRebarSummary(UtilityViewBase a, SnowDraw b)
		{
			if (a == null)
			{
				return;
			}
			List<RooGangJinGroupView> listJinGroup = (from F in a.editor.GetEntities()
											   where F is RooGangJinGroupView
											   select F into F
											   select (RooGangJinGroupView)F).ToList<RooGangJinGroupView>();
			BeamRebar.RebarGangPlanner planner = new BeamRebar.RebarGangPlanner();
			planner.AddGroupViews(listJinGroup);
			planner.GetRingEntities();
			b.Created(null);
			b.ShowAll();
		}
	}
}
