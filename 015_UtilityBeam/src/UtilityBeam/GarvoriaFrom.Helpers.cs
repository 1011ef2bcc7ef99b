/*
 * Nested helpers for the GarvoriaFrom form. Small holder classes keep a geometry target, lists and
 * positions, and expose methods meant to be passed as callbacks: type tests and casts over Entity
 * subclasses, ridge and pillar drawing, pillar span lookups, and dimension drawing for rebar
 * entities. DrawEntityDimensions reads bar diameters and end coordinates from each bar kind and
 * sends them through the DimensionAction delegate. That delegate's signature matches
 * DrawDimensions. DrawDimensions snaps against the Pillars list, so the snap lookups only see
 * pillars that CollectPillar has already added.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Logging.Buffers;
using BeamRebarLayout;
using BeamSettings;
using Grand;
using Snow;
using UtilityBeam.Properties;

namespace UtilityBeam
{
	public partial class GarvoriaFrom : Form, IShow
	{
		/// <summary>
		/// Holds type tests, casts and Y accessors for rebar and pillar entities. The static
		/// constructor sets only Instance. Nothing in this class assigns the Func fields, so they
		/// stay null until code outside the class sets them to these instance methods.
		/// </summary>
		[Serializable]
		private sealed class BeamLambdaCache
		{
			public static readonly BeamLambdaCache Instance;

			public static Func<Entity, bool> IsRingOrChangGangEntity;

			public static Func<Entity, bool> IsPartitionEntityA;

			public static Func<Entity, bool> IsGangJinEntityA;

			public static Func<Entity, GangJinFuShi> AsGangJinEntityA;

			public static Func<Entity, bool> IsChangGangEntityA;

			public static Func<Entity, ChangGangJinView> AsChangGangEntityA;

			public static Func<ChangGangJinView, bool> IsTopBarView;

			public static Func<ChangGangJinView, double> GetTopBarY;

			public static Func<ChangGangJinView, bool> IsWaistBarView;

			public static Func<ChangGangJinView, double> GetWaistBarY;

			public static Func<ChangGangJinView, bool> IsBottomBarView;

			public static Func<ChangGangJinView, double> GetBottomBarY;

			public static Func<Entity, bool> IsDiagonalEntityA;

			public static Func<Entity, XieLaEntity> AsDiagonalEntityA;

			public static Func<XieLaEntity, double> GetDiagonalY;

			public static Func<Entity, bool> IsStirrupEntityA;

			public static Func<Entity, RingJinView> AsStirrupEntityA;

			public static Func<RingJinView, double> GetStirrupY;

			public static Func<Entity, bool> IsRingEntityA;

			public static Func<Entity, bool> IsRingEntityB;

			public static Func<Entity, bool> IsRingEntityC;

			public static Func<Entity, RingJinView> AsRingEntityA;

			public static Func<Entity, bool> IsPillarEntityA;

			public static Func<Entity, PillarView> AsPillarEntityA;

			/// <summary>
			/// Pairs with IsAtLeastFifty2, which uses an inclusive bound: 50 gives true and 49
			/// gives false.
			/// </summary>
			public static Func<int, bool> IsAtLeastFifty;

			public static Func<Entity, bool> IsPillarEntityB;

			public static Func<Entity, PillarView> AsPillarEntityB;

			[MethodImpl(MethodImplOptions.NoInlining)]
			static BeamLambdaCache()
			{
				Instance = new BeamLambdaCache();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsRingOrChangGangView(Entity F)
			{
				// Because `is` is false for null, a null entity gives false here and in every
				// other type test in this class.
				return F is RingJinView || F is ChangGangJinView;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsPartitionLineEntity(Entity F)
			{
				return F is PartitionLine;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsGangJinEntity(Entity F)
			{
				return F is GangJinFuShi;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal GangJinFuShi AsGangJinEntity(Entity F)
			{
				// An entity that is not a GangJinFuShi throws InvalidCastException, so call this
				// only after IsGangJinEntity returns true. The same pairing applies to every As…
				// method in this class.
				return (GangJinFuShi)F;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsChangGangEntity(Entity F)
			{
				return F is ChangGangJinView;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal ChangGangJinView AsChangGangEntity(Entity F)
			{
				return (ChangGangJinView)F;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsTopBarEntity(ChangGangJinView F)
			{
				// Selects top bars by category, not by CLR type. The waist and bottom tests below
				// differ only in the enum value they compare against.
				return F.GetCategory() == BeamGangJinType.上部筋;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal double GetTopBarOffset(ChangGangJinView f)
			{
				// Reads the Y of Offset, which is the bar's vertical placement. Diagonals and
				// stirrups below use Origin.Y instead.
				return f.Offset.Y;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsWaistBarEntity(ChangGangJinView F)
			{
				return F.GetCategory() == BeamGangJinType.左腰筋;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal double GetWaistBarOffset(ChangGangJinView f)
			{
				return f.Offset.Y;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsBottomBarEntity(ChangGangJinView F)
			{
				return F.GetCategory() == BeamGangJinType.下部筋;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal double GetBottomBarOffset(ChangGangJinView f)
			{
				return f.Offset.Y;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsDiagonalEntity(Entity F)
			{
				return F is XieLaEntity;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal XieLaEntity AsDiagonalEntity(Entity F)
			{
				return (XieLaEntity)F;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal double GetDiagonalOffset(XieLaEntity f)
			{
				return f.Origin.Y;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsStirrupEntity(Entity F)
			{
				return F is RingJinView;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal RingJinView AsStirrupEntity(Entity F)
			{
				return (RingJinView)F;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal double GetStirrupOffset(RingJinView f)
			{
				return f.Origin.Y;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsRingOrChangGangEntity2(Entity F)
			{
				return F is RingJinView || F is ChangGangJinView;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsPartitionEntity(Entity F)
			{
				return F is PartitionLine;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsRingEntity(Entity F)
			{
				return F is RingJinView;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal RingJinView AsRingEntity(Entity F)
			{
				return (RingJinView)F;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsPillarEntity(Entity F)
			{
				return F is PillarView;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal PillarView AsPillarEntity(Entity F)
			{
				return (PillarView)F;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsAtLeastFifty2(int u)
			{
				return u >= 50;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsPillarViewEntity(Entity F)
			{
				return F is PillarView;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal PillarView AsPillarViewEntity(Entity F)
			{
				return (PillarView)F;
			}
		}

		private sealed class GeometryDrawContext
		{
			public Geometry Geometry;

			public List<RidgeView> listRidge;

			/// <summary>
			/// Only ridges on non-printing geometry get their pillar lines drawn. While
			/// BeamRebarArranger.IsReady is false, each such ridge is also appended to listRidge,
			/// so duplicates accumulate if the same ridge is drawn twice. Pillar leaders are drawn
			/// on any geometry, printing included.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void DrawEntity(Entity F)
			{
				if (F is RidgeView && !(Geometry is PrintingGeometry))
				{
					RidgeView ridgeView = (RidgeView)F;
					if (!BeamRebarArranger.IsReady)
					{
						listRidge.Add(ridgeView);
					}
					ridgeView.DrawPillarLines(Geometry);
				}
				else if (F is PillarView)
				{
					((PillarView)F).DrawLeaders(Geometry);
				}
			}
		}

		/// <summary>
		/// Gives RidgeDrawContext access to both the rebar list and the shared geometry, through
		/// Parent.DrawContext.
		/// </summary>
		private sealed class GangJinCollector
		{
			public List<GangJinFuShi> gangjinList;

			public GeometryDrawContext DrawContext;
		}

		private sealed class RidgeDrawContext
		{
			public int Index;

			public GangJinCollector Parent;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void DrawRidge(RidgeView F)
			{
				// Parent and Parent.DrawContext must be set before the call, or the chain throws
				// NullReferenceException.
				F.DrawSectionWithRebars(Parent.DrawContext.Geometry, Index, Parent.gangjinList);
			}
		}

		/// <summary>
		/// GetStartDistance returns the absolute gap between a pillar's span start and StartX. For
		/// example, a span start of 1200 with StartX 1000 gives 200. MatchesStartDistance compares
		/// that int gap with Tolerance by exact equality, so it matches only when Tolerance is
		/// 200.0.
		/// </summary>
		private sealed class PillarSnapContext
		{
			public int StartX;

			public double Tolerance;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal int GetStartDistance(PillarView t)
			{
				return Math.Abs(t.GetSpanRange()[0] - StartX);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool MatchesStartDistance(PillarView t)
			{
				return Math.Abs(t.GetSpanRange()[0] - StartX) == Tolerance;
			}
		}

		/// <summary>
		/// Mirrors PillarSnapContext but measures against EndX. Both methods still read element 0
		/// of the span range, which is the pillar's span start.
		/// </summary>
		private sealed class EndPillarFilter
		{
			public int EndX;

			public double Tolerance;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal int GetEndDistance(PillarView t)
			{
				return Math.Abs(t.GetSpanRange()[0] - EndX);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool MatchesEndDistance(PillarView t)
			{
				return Math.Abs(t.GetSpanRange()[0] - EndX) == Tolerance;
			}
		}

		private sealed class DimensionDrawer
		{
			public List<PillarView> Pillars;

			public Geometry Geometry;

			public Action<int, int, ConnPointArray, int, int, int> DimensionAction;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void CollectPillar(Entity F)
			{
				if (F is PillarView)
				{
					Pillars.Add((PillarView)F);
				}
			}

			/// <summary>
			/// First draws a gray marker for each joint, then a left dimension from Sx to a pillar
			/// snap position and a right one from Ex to another snap position. szj and ejz set the
			/// joint marker width and divide the dimension lengths. A zero divisor throws
			/// DivideByZeroException.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void DrawDimensions(int szj, int ejz, ConnPointArray Cpoints, int Sx, int Ex, int Y)
			{
				// num holds the left snap X, num2 the dimension length (reused for both sides),
				// and num3 the right snap X.
				int num;
				int num2;
				int num3;
				if (Cpoints != null && Cpoints.Count > 0)
				{
					// Joint positions are found by walking left from Ex, subtracting each joint's
					// Span in turn. With Ex 6000 and spans 1000 and 1500, markers centre at 5000
					// and then 3500.
					double num4 = Ex;
					for (int i = 0; i < Cpoints.Count; i++)
					{
						ConnPoint connPoint = Cpoints[i];
						num4 -= connPoint.Span;
						double num3d = Y - 100;
						// The marker half-width is never below 150. A Length of 200 gives 150 and
						// a Length of 400 gives 200.
						double num6 = Math.Max(150.0, connPoint.Length * 0.5);
						Geometry.SetColor(Color.Gray);
						Geometry.DrawPolyline(new Point2d[2]
						{
							new Point2d(num4 - num6, num3d),
							new Point2d(num4 + num6, num3d)
						}, szj * 4, false);
					}
				}
				Geometry.SetColor(Color.SlateBlue);
				num = GarvoriaFrom.FindRidgeSnapX(Pillars, Sx, szj);
				// Each dimension is a line at Y-250 with ticks from Y-200 to Y-275. Its length
				// text sits at Y-240, and the length divided by the diameter sits at Y-400.
				Geometry.DrawLine(num, Y - 250, Sx, Y - 250);
				Geometry.DrawLine(Sx, Y - 200, Sx, Y - 275);
				Geometry.DrawLine(num, Y - 200, num, Y - 275);
				num2 = Math.Abs(Sx - num);
				// The text is shifted by -150 when the snap position is not left of Sx. For
				// example, Sx 1000 with a snap of 700 gives length 300 and offset 0.
				Geometry.DrawLineString(Geometry, num2.ToString(), new Point2d(num, Y - 240), new Point2d(Sx, Y - 240), 150.0, (Sx > num) ? 0 : -150, 0.8);
				Geometry.DrawLineString(Geometry, GeometryHelpers.ToRoundedString(num2 / szj), new Point2d(num, Y - 400), new Point2d(Sx, Y - 400), 150.0, (Sx > num) ? 0 : -150, 0.8);
				num3 = GarvoriaFrom.FindRightRidgeSnapX(Pillars, Ex, ejz);
				Geometry.DrawLine(Ex, Y - 250, num3, Y - 250);
				Geometry.DrawLine(Ex, Y - 200, Ex, Y - 275);
				Geometry.DrawLine(num3, Y - 200, num3, Y - 275);
				num2 = Math.Abs(Ex - num3);
				// Mirrors the left side. The shift is -150 when the snap lies left of Ex.
				Geometry.DrawLineString(Geometry, num2.ToString(), new Point2d(Ex, Y - 240), new Point2d(num3, Y - 240), 150.0, (num3 < Ex) ? -150 : 0, 0.8);
				Geometry.DrawLineString(Geometry, GeometryHelpers.ToRoundedString(num2 / ejz), new Point2d(Ex, Y - 400), new Point2d(num3, Y - 400), 150.0, (num3 < Ex) ? -150 : 0, 0.8);
			}

			/// <summary>
			/// Handles three entity kinds. Straight bars and attached bars go through
			/// DimensionAction with their start and main diameters. Ring bars draw their own chain
			/// of spacing dimensions 300 above their origin.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void DrawEntityDimensions(Entity F)
			{
				ChangGangJinView changGangJinView;
				int y;
				JB_ZJ spec;
				if (F is ChangGangJinView)
				{
					changGangJinView = (ChangGangJinView)F;
					y = GeometryHelpers.RoundToTenth(changGangJinView.Offset.Y);
					Action<int, int, ConnPointArray, int, int, int> ceShi = DimensionAction;
					// The same spec variable first takes the start spec's diameter (szj) and then
					// the main spec's diameter (ejz).
					spec = changGangJinView.GetStartSpec();
					int zJ = spec.ZJ.ToInt32();
					spec = changGangJinView.GetSpec();
					ceShi(zJ, spec.ZJ.ToInt32(), changGangJinView.joints, changGangJinView.StartPoint.X, changGangJinView.EndPoint.X, y);
				}
				else if (F is RingJinView)
				{
					RingJinView ringJinView = (RingJinView)F;
					double y2 = ringJinView.Origin.Y;
					Geometry.SetColor(Color.DarkSlateBlue);
					LinkedListNode<RingJinStruct> linkedListNode = ringJinView.RingData.First;
					// Segments chain from the base offset. With base 100 and spacings 150 and 200,
					// the segments run 100–250 and 250–450 and are labelled 150 and 200. The (int)
					// cast truncates fractional spacings.
					int startX = ringJinView.RingData.GetBaseOffset();
					while (linkedListNode != null)
					{
						int num = startX + (int)linkedListNode.Value.Spacing;
						Geometry.DrawLine(startX, y2 + 300.0, num, y2 + 300.0);
						Geometry.DrawLine(startX, y2 + 220.0, startX, y2 + 350.0);
						Geometry.DrawLine(num, y2 + 220.0, num, y2 + 350.0);
						Geometry.DrawLineString(Geometry, $"{num - startX}", new Point2d(startX, y2 + 300.0), new Point2d(num, y2 + 300.0), 150.0, 0.0, VerClass.EffectiveScale());
						startX = num;
						linkedListNode = linkedListNode.Next;
					}
				}
				else if (F is GangJinFuShi)
				{
					GangJinFuShi gangJinFuShi = (GangJinFuShi)F;
					// The layer offset Y plus the first point's Y, scaled by QT_FuShiFangDa, is
					// rounded by RoundToTenth and reused for both the dimensions and DrawSelect.
					// points must be non-empty, because points[0] and Last() are both read.
					int y3 = GeometryHelpers.RoundToTenth(BeamRebarArranger.ComputeLayerOffset(gangJinFuShi.YOffset).Y + 
						gangJinFuShi.points[0].Y * GeometryHelpers.Setup.QT_FuShiFangDa);
					Action<int, int, ConnPointArray, int, int, int> ceShi2 = DimensionAction;
					spec = gangJinFuShi.GetSpecWithConnector();
					int zJ2 = spec.ZJ.ToInt32();
					spec = gangJinFuShi.GetBaseSpec();
					ceShi2(zJ2, spec.ZJ.ToInt32(), gangJinFuShi.Connectors, gangJinFuShi.points[0].X, ((IEnumerable<GangJinPoint>)gangJinFuShi.points).Last().X, y3);
					gangJinFuShi.DrawSelect(Geometry, y3);
				}
			}
		}

		private sealed class BeamPickState
		{
			public int[] Bounds;

			public Point3d Point;

			/// <summary>
			/// Each call overwrites Bounds with the tested pillar's span. After a search, Bounds
			/// therefore holds the span of the last pillar tested, which is the match when the
			/// search stops at the first hit.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool ContainsPoint(PillarView F)
			{
				Bounds = F.GetSpanRange();
				// The bounds are strict. With span [1000, 3000], X 1000 gives false and X 1500
				// gives true.
				return Point.X > Bounds[0] && Point.X < Bounds[1];
			}
		}

		internal delegate void BeamStateHolder(LogBuffer logArr);

		internal delegate void FocusChangedHandler();
	}
}
