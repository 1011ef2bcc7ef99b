/*
 * Builds the diagonal reinforcement for a roof-type beam span that has neighbouring Parent and
 * Child spans. CheckChain derives the inner cover box from settings, then creates an XieLaEntity
 * holding two rebar groups: two crossing diagonals per left-support layer, and four bent bars
 * meeting at mid-span for the bottom diagonal layers. Any bar end that would pass into a
 * neighbouring span within 25 of its outer face is cut back to a plane at that span's fabrication
 * bend distance. Each cut also records a hook angle and length on the entity. Both helper methods
 * intersect a bar with that vertical plane in the XZ plane, and return the crossing point and the
 * angle to the vertical.
 */
using BeamSettings;
using Grand;
using System;
using System.Collections.Generic;
using System.Linq;
namespace UtilityBeam
{
	public partial class FrameBeamCompute : BeamComputeBase
	{
		private partial class BeamFrameBarCalc : BeamLayoutBase
		{
			/// <summary>
			/// Starts every layer set and bar list empty, with no extra entity and both gaps at
			/// zero, so CheckChain's Count tests see empty sets until layers are added.
			/// </summary>
			public BeamFrameBarCalc()
			{
				SizeTemplate = default(BeamYeSize);
				TopLayers = new BeamLayerSet();
				BottomLayers = new BeamLayerSet();
				LeftSupportLayers = new BeamLayerSet();
				BottomDiagonalLayers = new BeamLayerSet();
				PendingBeams = new List<BeamBar>();
				MidSpans = new List<BeamBar>();
				BottomBars = new List<BeamBar>();
				ExtraEntity = null;
				lagouGap = 0;
				extraHeight = 0;
			}

			internal override void CheckChain()
			{
				// Runs only for roof beam types, with both neighbouring spans present and at least
				// one diagonal layer set filled; base.CheckChain is called only inside this
				// branch.
				if (VerClass.IsRoofBeamType(Owner.BeamType) && Parent != null && Child != null && (LeftSupportLayers.Count != 0 || BottomDiagonalLayers.Count != 0))
				{
					// cover[0] is the side cover, taken off both sides of Width; cover[1] is taken
					// from the top and from the bottom of the section.
					int[] cover = Owner.Settin.GetBendingCount(Width, SectionHeight);
					int innerWidth = Width - cover[0] * 2;
					double centerY = StartPoint.Y + innerWidth * 0.5;
					double startX = StartPoint.X;
					double endX = StartPoint.X + Length;
					int topZ = -cover[1] + BaseZ;
					// Example: SectionHeight 600, cover[1] 40, BaseZ 0 gives topZ -40 and bottomZ
					// -560.
					int bottomZ = -SectionHeight + cover[1] + BaseZ;
					// leftCorner is the top of the span start and rightCorner the bottom of the
					// span end; the bottom-diagonal probes below use them.
					Point3d leftCorner = new Point3d(startX, centerY, topZ);
					Point3d rightCorner = new Point3d(endX, centerY, bottomZ);
					JB_ZJ JBZJ = default(JB_ZJ);
					JB_ZJ JBZJ2 = default(JB_ZJ);
					// The bar spec comes from the first bar of the first layer, and stays the
					// default when that set is empty.
					if (LeftSupportLayers.Count != 0)
					{
						JBZJ = LeftSupportLayers[0][0].Key.Pair;
					}
					if (BottomDiagonalLayers.Count != 0)
					{
						JBZJ2 = BottomDiagonalLayers[0][0].Key.Pair;
					}
					ExtraEntity = new XieLaEntity(JBZJ, JBZJ2);
					// duiZheLa is the extension length added past each bar end; it is reassigned
					// later from the bottom-diagonal spec.
					int duiZheLa = Owner.Settin.GetDuiZheLa(JBZJ);
					// Cut planes sit zhiZuoBHC inside the Parent start and zhiZuoBHC2 inside the
					// Child far end.
					int zhiZuoBHC = Owner.Settin.GetFabricationBendingCount(Parent.Length, BeamGangJinType.上部筋);
					int zhiZuoBHC2 = Owner.Settin.GetFabricationBendingCount(Child.Length, BeamGangJinType.上部筋);
					for (int i = 0; i < LeftSupportLayers.Count; i++)
					{
						BeamLayer beamLayer = LeftSupportLayers[i];
						// A layer with fewer than 2 bars uses a divisor of 1, which avoids
						// dividing by zero.
						double barSpacing = innerWidth / ((beamLayer.Count < 2) ? 1 : (beamLayer.Count - 1));
						// The falling bar runs from top-left to bottom-right and the rising bar
						// from bottom-left to top-right, both on the span centre line.
						List<GangJinPoint> fallingBar = new List<GangJinPoint>
						{
							new GangJinPoint(startX, centerY, topZ),
							new GangJinPoint(endX, centerY, bottomZ)
						};
						List<GangJinPoint> risingBar = new List<GangJinPoint>
						{
							new GangJinPoint(startX, centerY, bottomZ),
							new GangJinPoint(endX, centerY, topZ)
						};
						Vector3d fallingExt = (fallingBar[1] - fallingBar[0]).Normal() * duiZheLa;
						Vector3d risingExt = (risingBar[1] - risingBar[0]).Normal() * duiZheLa;
						// With the GJ_DingCengLL setting, the top ends get a separate horizontal
						// leg of duiZheLa, which adds a third point; otherwise they are extended
						// along the diagonal.
						if (GeometryHelpers.Setup.GJ_DingCengLL)
						{
							fallingBar.Insert(0, fallingBar[0] + new Vector3d(-duiZheLa, 0.0, 0.0));
							risingBar.Add(risingBar[1] + new Vector3d(duiZheLa, 0.0, 0.0));
						}
						else
						{
							fallingBar[0] -= fallingExt;
							risingBar[1] += risingExt;
						}
						// The bottom ends are always extended along the diagonal, whichever
						// setting is used.
						fallingBar[fallingBar.Count - 1] += fallingExt;
						risingBar[0] -= risingExt;
						double fallingLeftAngle = 0.0;
						double risingLeftAngle = 0.0;
						double fallingRightAngle = 0.0;
						double risingRightAngle = 0.0;
						// An end that reaches to within 25 of the Parent start is moved to the cut
						// plane. The Y of the returned point holds the angle, so the bar keeps its
						// own Y.
						if (fallingBar[0].X < Parent.StartPoint.X + 25.0)
						{
							Point3d leftCut = IntersectAtElevation(fallingBar[0].To3d(), fallingBar[1].To3d(), Parent.StartPoint.X + (double)zhiZuoBHC);
							fallingLeftAngle = leftCut.Y;
							fallingBar[0] = new GangJinPoint(leftCut.X, fallingBar[0].Y, leftCut.Z);
						}
						if (Child.StartPoint.X + Child.Length - 25.0 < fallingBar.Last().X)
						{
							int lastIndex = fallingBar.Count - 1;
							// The segment is given end-first, so the cut uses the last two points
							// even when a horizontal leg was inserted at the start.
							Point3d rightCut = IntersectAtElevation(fallingBar[lastIndex].To3d(), fallingBar[lastIndex - 1].To3d(), Child.StartPoint.X + Child.Length - (double)zhiZuoBHC2);
							fallingRightAngle = rightCut.Y;
							fallingBar[lastIndex] = new GangJinPoint(rightCut.X, fallingBar[lastIndex].Y, rightCut.Z);
						}
						if (risingBar[0].X < Parent.StartPoint.X + 25.0)
						{
							Point3d leftCut2 = IntersectAtElevation(risingBar[0].To3d(), risingBar[1].To3d(), Parent.StartPoint.X + (double)zhiZuoBHC);
							risingLeftAngle = leftCut2.Y;
							risingBar[0] = new GangJinPoint(leftCut2.X, risingBar[0].Y, leftCut2.Z);
						}
						if (Child.StartPoint.X + Child.Length - 25.0 < risingBar.Last().X)
						{
							int lastIndex2 = risingBar.Count - 1;
							Point3d rightCut2 = IntersectAtElevation(risingBar[lastIndex2].To3d(), risingBar[lastIndex2 - 1].To3d(), Child.StartPoint.X + Child.Length - (double)zhiZuoBHC2);
							risingRightAngle = rightCut2.Y;
							risingBar[lastIndex2] = new GangJinPoint(rightCut2.X, risingBar[lastIndex2].Y, rightCut2.Z);
						}
						List<GangJinPoint[]> bars = new List<GangJinPoint[]>
						{
							(from F in fallingBar
							select F).ToArray(),
							(from F in risingBar
							select F).ToArray()
						};
						// Example: centerY 300 with 3 bars and spacing 100 gives Ys of 300, 200
						// and 100 before rounding.
						List<int> barYs = new List<int>();
						for (int j = 0; j < beamLayer.Count; j++)
						{
							barYs.Add(GeometryHelpers.RoundToTenth(centerY - j * barSpacing));
						}
						ExtraEntity.AddRebarGroup(bars, barYs, BeamGangJinType.对角斜筋);
						// A nonzero angle means that end was cut. The falling-left and
						// rising-right hooks use π minus the angle, because those bars meet their
						// planes from the other side. Each layer assigns a new HookModel.
						if (fallingLeftAngle != 0.0)
						{
							ExtraEntity.LeftUpHook = new HookModel();
							int leftUpLen = Owner.Settin.Bend(Owner.BeamType, JBZJ, 0, duiZheLa, Width, SectionHeight, Parent.Length, 0, 0);
							ExtraEntity.LeftUpHook.Add(GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(3.1415926535897931 - fallingLeftAngle)), leftUpLen);
						}
						if (risingLeftAngle != 0.0)
						{
							ExtraEntity.LeftBoHook = new HookModel();
							int leftBoLen = Owner.Settin.Bend(Owner.BeamType, JBZJ, 0, duiZheLa, Width, SectionHeight, Parent.Length, 0, 0);
							ExtraEntity.LeftBoHook.Add(GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(risingLeftAngle)), leftBoLen);
						}
						if (fallingRightAngle != 0.0)
						{
							ExtraEntity.RightBoHook = new HookModel();
							int rightBoLen = Owner.Settin.Bend(Owner.BeamType, JBZJ, 0, duiZheLa, Width, SectionHeight, Child.Length, 0, 0);
							ExtraEntity.RightBoHook.Add(GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(fallingRightAngle)), rightBoLen);
						}
						if (risingRightAngle != 0.0)
						{
							ExtraEntity.RightUpHook = new HookModel();
							int rightUpLen = Owner.Settin.Bend(Owner.BeamType, JBZJ, 0, duiZheLa, Width, SectionHeight, Child.Length, 0, 0);
							ExtraEntity.RightUpHook.Add(GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(3.1415926535897931 - risingRightAngle)), rightUpLen);
						}
					}
					if (BottomDiagonalLayers.Count > 0)
					{
						// The two bend points are 50 apart and centred on mid-span; midZ is
						// halfway between topZ and bottomZ.
						double bendLeftX = StartPoint.X + Length * 0.5 - 25.0;
						double bendRightX = bendLeftX + 50.0;
						double midZ = topZ + (bottomZ - (double)topZ) * 0.5;
						// The bar count and spacing come from the first bottom-diagonal layer
						// only.
						int barCount = BottomDiagonalLayers[0].Count;
						double bentSpacing = innerWidth / ((barCount < 2) ? 1 : (barCount - 1));
						duiZheLa = Owner.Settin.GetDuiZheLa(JBZJ2);
						Vector3d leftShift = new Vector3d(-duiZheLa, 0.0, 0.0);
						Vector3d rightShift = new Vector3d(duiZheLa, 0.0, 0.0);
						// By default the straight ends stick out horizontally by duiZheLa.
						// ProjectToSupportFace replaces that with the offset to the cut plane when
						// the probe end reaches the neighbouring span.
						Vector3d leftStraight = new Vector3d(-duiZheLa, 0.0, 0.0);
						Vector3d rightStraight = new Vector3d(duiZheLa, 0.0, 0.0);
						double leftStraightAngle = 0.0;
						double rightStraightAngle = 0.0;
						double leftSlantAngle = 0.0;
						double rightSlantAngle = 0.0;
						Point3d probe = leftCorner + leftShift;
						if (probe.X < Parent.StartPoint.X + 25.0)
						{
							leftStraight = ProjectToSupportFace(probe, leftCorner, Parent.StartPoint.X + (double)zhiZuoBHC, ref leftStraightAngle);
						}
						probe = rightCorner + rightShift;
						if (Child.StartPoint.X + Child.Length - 25.0 < probe.X)
						{
							rightStraight = ProjectToSupportFace(probe, rightCorner, Child.StartPoint.X + Child.Length - (double)zhiZuoBHC2, ref rightStraightAngle);
						}
						// The slant extensions follow the mid-span-to-end slope. The upper-slant
						// bars reuse these vectors with Z negated instead of computing their own.
						Vector3d leftSlantDir = (new GangJinPoint(startX, centerY, midZ) - new GangJinPoint(bendRightX, centerY, topZ)).Normal() * duiZheLa;
						Vector3d rightSlantDir = (new GangJinPoint(endX, centerY, midZ) - new GangJinPoint(bendLeftX, centerY, bottomZ)).Normal() * duiZheLa;
						Vector3d leftSlant = leftSlantDir;
						Vector3d rightSlant = rightSlantDir;
						probe = leftCorner + leftSlantDir;
						if (probe.X < Parent.StartPoint.X + 25.0)
						{
							leftSlant = ProjectToSupportFace(probe, leftCorner, Parent.StartPoint.X + (double)zhiZuoBHC, ref leftSlantAngle);
						}
						probe = rightCorner + rightSlantDir;
						if (Child.StartPoint.X + Child.Length - 25.0 < probe.X)
						{
							rightSlant = ProjectToSupportFace(probe, rightCorner, Child.StartPoint.X + Child.Length - (double)zhiZuoBHC2, ref rightSlantAngle);
						}
						List<GangJinPoint[]> bentBars = new List<GangJinPoint[]>();
						List<int> bentYs = new List<int>();
						// The bar is horizontal at the top as far as bendLeftX, then slopes down
						// to midZ at the end. Its extension mirrors rightSlant in Z so it keeps
						// going downward.
						bentBars.Add(new GangJinPoint[3]
						{
							new GangJinPoint(startX, centerY, topZ) + leftStraight,
							new GangJinPoint(bendLeftX, centerY, topZ),
							new GangJinPoint(endX, centerY, midZ) + new Vector3d(rightSlant.X, 0.0, 0.0 - rightSlant.Z)
						});
						// The bar rises from midZ at the start to the top at bendRightX, then runs
						// horizontally to the end.
						bentBars.Add(new GangJinPoint[3]
						{
							new GangJinPoint(startX, centerY, midZ) + leftSlant,
							new GangJinPoint(bendRightX, centerY, topZ),
							new GangJinPoint(endX, centerY, topZ) + rightStraight
						});
						// This bar is the bottom mirror of the first one: horizontal at the
						// bottom, then rising to midZ at the end.
						bentBars.Add(new GangJinPoint[3]
						{
							new GangJinPoint(startX, centerY, bottomZ) + leftStraight,
							new GangJinPoint(bendLeftX, centerY, bottomZ),
							new GangJinPoint(endX, centerY, midZ) + rightSlant
						});
						// This bar falls from midZ at the start to the bottom at bendRightX, then
						// runs horizontally to the end.
						bentBars.Add(new GangJinPoint[3]
						{
							new GangJinPoint(startX, centerY, midZ) + new Vector3d(leftSlant.X, 0.0, 0.0 - leftSlant.Z),
							new GangJinPoint(bendRightX, centerY, bottomZ),
							new GangJinPoint(endX, centerY, bottomZ) + rightStraight
						});
						for (int k = 0; k < barCount; k++)
						{
							bentYs.Add(GeometryHelpers.RoundToTenth(centerY - k * bentSpacing));
						}
						ExtraEntity.AddRebarGroup(bentBars, bentYs, BeamGangJinType.折线筋);
						// The straight ends are cut along a horizontal line against a vertical
						// plane, so their hooks are recorded at a fixed 90 degrees.
						if (leftStraightAngle != 0.0)
						{
							ExtraEntity.LeftStraightHook = new HookModel();
							int leftStraightLen = Owner.Settin.Bend(Owner.BeamType, JBZJ2, 0, duiZheLa, Width, SectionHeight, Parent.Length, 0, 0);
							ExtraEntity.LeftStraightHook.Add(90, leftStraightLen);
						}
						if (rightStraightAngle != 0.0)
						{
							ExtraEntity.RightStraightHook = new HookModel();
							int rightStraightLen = Owner.Settin.Bend(Owner.BeamType, JBZJ2, 0, duiZheLa, Width, SectionHeight, Child.Length, 0, 0);
							ExtraEntity.RightStraightHook.Add(90, rightStraightLen);
						}
						if (leftSlantAngle != 0.0)
						{
							ExtraEntity.LeftSlantHook = new HookModel();
							int leftSlantLen = Owner.Settin.Bend(Owner.BeamType, JBZJ2, 0, duiZheLa, Width, SectionHeight, Parent.Length, 0, 0);
							ExtraEntity.LeftSlantHook.Add(GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(leftSlantAngle)), leftSlantLen);
						}
						// As in the left-support loop, only the right slant hook uses π minus the
						// angle.
						if (rightSlantAngle != 0.0)
						{
							ExtraEntity.RightSlantHook = new HookModel();
							int rightSlantLen = Owner.Settin.Bend(Owner.BeamType, JBZJ2, 0, duiZheLa, Width, SectionHeight, Child.Length, 0, 0);
							ExtraEntity.RightSlantHook.Add(GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(3.1415926535897931 - rightSlantAngle)), rightSlantLen);
						}
					}
					base.CheckChain();
				}
			}

			/// <summary>
			/// Works in the XZ plane, with X along the span and Z as height. It intersects the bar
			/// line with the vertical line X = faceX.
			/// </summary>
			private Point3d IntersectAtElevation(Point3d start, Point3d end, double faceX)
			{
				Line2d line = new Line2d(GeometryHelpers.ProjectToXZ(start), GeometryHelpers.ProjectToXZ(end));
				Line2d face = new Line2d(new Point2d(faceX, 0.0), Vector2d.YAxis);
				Point2d hit = line.IntersectPoint(face);
				// Returns the crossing as (X, angle, Z). The angle between the bar and the
				// vertical is carried in Y, in radians, and callers read it from there.
				return new Point3d(hit.X, line.Vector.Angle(face.Vector), hit.Y);
			}

			/// <summary>
			/// Uses the same XZ intersection as IntersectAtElevation, but returns the offset from
			/// basePoint to the crossing with Y set to zero, and passes the angle out through the
			/// ref parameter.
			/// </summary>
			private Vector3d ProjectToSupportFace(Point3d tip, Point3d basePoint, double faceX, ref double angle)
			{
				Line2d line = new Line2d(GeometryHelpers.ProjectToXZ(tip), GeometryHelpers.ProjectToXZ(basePoint));
				Line2d face = new Line2d(new Point2d(faceX, 0.0), Vector2d.YAxis);
				Point2d hit = line.IntersectPoint(face);
				angle = line.Vector.Angle(face.Vector);
				// Example: basePoint X 1000, Z -40, and a horizontal line cut at faceX 800 give an
				// offset of (-200, 0, 0) and an angle of π/2.
				return new Point3d(hit.X, 0.0, hit.Y) - new Point3d(basePoint.X, 0.0, basePoint.Z);
			}
		}
	}
}
