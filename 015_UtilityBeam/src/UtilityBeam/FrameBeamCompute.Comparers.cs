/*
 * Nested helpers for FrameBeamCompute that supply the comparisons and predicates used to sort,
 * filter and pair bars in a BarGroup, a List of BeamBar. State such as a pivot, a row or matching
 * limits is held in fields that callers set before passing the instance method as a delegate.
 * GangJinMatcher pairs a bar with the nearest free bar in rset, removes that bar from the set and
 * merges the two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;

namespace UtilityBeam
{
	public partial class FrameBeamCompute : BeamComputeBase
	{
		private partial class BarGroup : List<BeamBar>
		{
			internal sealed partial class SortComparers
			{
				internal BeamSide GetFirstKind(BarGroup F)
				{
					return F[0].EndLayer;
				}

				/// <summary>
				/// Orders by LastY despite the name; CompareByEndX below orders by FirstY.
				/// </summary>
				internal int CompareByStartX(BeamBar a, BeamBar b)
				{
					return a.LastY().CompareTo(b.LastY());
				}

				internal int CompareByEndX(BeamBar a, BeamBar b)
				{
					return a.FirstY().CompareTo(b.FirstY());
				}

				internal bool IsNotTypeOne(BeamBar F)
				{
					return F.Kind != 1;
				}

				internal int CompareFirstIndex(BarGroup a, BarGroup b)
				{
					return a[0].Anchor.SectionId.CompareTo(b[0].Anchor.SectionId);
				}

				internal bool IsZeroAndKindTwo(BeamBar F)
				{
					return F.RightSide == 0 && F.EndLayer == BeamSide.通长或左支座U形钢筋;
				}

				internal bool IsFirstFlagZero(BarGroup F)
				{
					return F[0].LeftIndex == 0;
				}

				internal bool IsFirstFlagClear(BarGroup F)
				{
					return F[0].LeftIndex == 0;
				}

				internal BeamSide GetRootKind(BarGroup F)
				{
					return F.LeftSide;
				}

				internal BeamSide GetRootKindAlt(BarGroup F)
				{
					return F.LeftSide;
				}
			}

			internal sealed class DistanceComparer
			{
				public double Pivot;

				/// <summary>
				/// Ascending distance of the first point's Z from Pivot, so the closest bar sorts
				/// first.
				/// </summary>
				internal int CompareByDistance(BeamBar a, BeamBar b)
				{
					return Math.Abs(a.Points[0].Z - Pivot).CompareTo(Math.Abs(b.Points[0].Z - Pivot));
				}
			}

			internal sealed class NearestComparer
			{
				public double Pivot;

				/// <summary>
				/// Arguments are swapped, so groups sort by descending distance of FirstZ from
				/// Pivot and the farthest comes first.
				/// </summary>
				internal int CompareNearestPivot(BarGroup a, BarGroup b)
				{
					return Math.Abs(b[0].FirstZ() - Pivot).CompareTo(Math.Abs(a[0].FirstZ() - Pivot));
				}
			}

			internal sealed class BeamSorter
			{
				public bool IsZhuLeft;

				/// <summary>
				/// The comparison delegates are cached in the static fields adc and ade on first
				/// use and reused afterwards.
				/// </summary>
				internal void SortByDirection(BarGroup F)
				{
					if (F.Count <= 1) return;
					if (IsZhuLeft)
					{
						F.Sort(SortComparers.adc ?? (SortComparers.adc = new Comparison<BeamBar>(SortComparers.acs.CompareByStartX)));
					}
					else
					{
						F.Sort(SortComparers.ade ?? (SortComparers.ade = new Comparison<BeamBar>(SortComparers.acs.CompareByEndX)));
					}
				}
			}

			internal sealed class PaiFilter
			{
				public int Row;

				/// <summary>
				/// True for bars not yet closed that sit in the frame row given by Row.
				/// </summary>
				internal bool IsFreeInRow(BeamBar F)
				{
					return !F.IsClosed && F.FrameIndex == Row;
				}
			}

			internal sealed class GangJinMatcher
			{
				public BeamGangJinType gjType;
				public bool isJiaoHuan;
				public BarGroup rset;
				public int MinZJuLi;
				public int MinJuLi;

				/// <summary>
				/// Rejects bottom bars flagged 2 (Kind when isJiaoHuan, otherwise EndFlag). It then
				/// takes the candidate whose Y end lies closest to this bar's end. With isJiaoHuan
				/// the roles swap, so the matched bar absorbs gangjin. The absorbed bar is marked
				/// closed, so later IsFreeInRow checks skip it.
				/// </summary>
				internal bool TryMatchGangJin(BeamBar gangjin)
				{
					MatchContext context = new MatchContext();
					context.Owner = this;
					context.gangjin = gangjin;
					if (gjType == BeamGangJinType.下部筋 && (isJiaoHuan ? context.gangjin.Kind == 2 : context.gangjin.EndFlag == 2))
					{
						return false;
					}
					List<BeamBar> candidates = rset.Where(context.IsCandidate).ToList();
					if (candidates.Count == 0)
					{
						return false;
					}
					if (candidates.Count > 1)
					{
						candidates.Sort(context.CompareByOffset);
					}
					BeamBar match = candidates[0];
					rset.Remove(candidates[0]);
					if (isJiaoHuan)
					{
						BeamBar swap = context.gangjin;
						context.gangjin = match;
						match = swap;
					}
					match.IsClosed = true;
					context.gangjin.MergeFrom(match);
					match.ParentNode.FilterCandidate(context.gangjin, match, gjType);
					return true;
				}
			}

			/// <summary>
			/// Holds the bar being matched and its matcher, so IsCandidate and CompareByOffset can
			/// be passed as one-argument delegates.
			/// </summary>
			internal sealed class MatchContext
			{
				public BeamBar gangjin;
				public GangJinMatcher Owner;

				internal bool IsCandidate(BeamBar F)
				{
					if (Owner.isJiaoHuan)
					{
						if (F.EndFlag == 2) return false;
						// In swapped mode the band test is made from gangjin against the
						// candidate's last point; otherwise it is made from the candidate against
						// gangjin's last point.
						return gangjin.IsWithinBand(F.Points.Last(), Owner.MinZJuLi, Owner.MinJuLi);
					}
					if (F.Kind == 2) return false;
					return F.IsWithinBand(gangjin.Points.Last(), Owner.MinZJuLi, Owner.MinJuLi);
				}

				internal int CompareByOffset(BeamBar a, BeamBar b)
				{
					if (Owner.isJiaoHuan)
					{
						return Math.Abs(a.LastY() - gangjin.FirstY()).CompareTo(Math.Abs(b.LastY() - gangjin.FirstY()));
					}
					return Math.Abs(a.FirstY() - gangjin.LastY()).CompareTo(Math.Abs(b.FirstY() - gangjin.LastY()));
				}
			}
		}

		[Serializable]
		private sealed class IndexPicker
		{
			public static readonly IndexPicker Instance = new IndexPicker();
			public static Func<int[], int> FirstSelector;

			/// <summary>
			/// Returns the first element of the array.
			/// </summary>
			internal int SelectFirst(int[] F)
			{
				return F[0];
			}
		}
	}
}
