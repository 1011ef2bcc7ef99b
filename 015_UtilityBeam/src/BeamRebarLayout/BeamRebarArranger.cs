/*
 * Splits beam long-bar views into per-row copies laid out in stacked bands, and can fold them
 * back. ArrangeBars groups each ChangGangJinView into upper or lower row groups by alignment,
 * replaces grouped views with GangJinFuShi copies indexed by group, and reloads the drawing.
 * ComputeLayerOffset places each group index using bounds that ArrangeBars records from the ridge
 * outline. RebuildBeamRebar turns the copies back into long-bar views and builds a new editor,
 * adding the otherEntities that ArrangeBars set aside and then setting that list to null.
 * ArrangeBars must therefore run before RebuildBeamRebar.
 */
using Grand;
using BeamRebarDrawing;
using BeamSettings;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using UtilityBeam;

namespace BeamRebarLayout
{
	internal class BeamRebarArranger
	{
		internal static bool IsReady = true;
		private static List<Entity> otherEntities = new List<Entity>();
		internal static int RowGroupCount = 0;
		private static int boundsHeight = 0;
		private static int boundsTop = 0;
		internal List<GangJinFuShi> SupplementaryBars = new List<GangJinFuShi>();
		private List<List<ChangGangJinView>> upperGroups = new List<List<ChangGangJinView>>();
		private List<List<ChangGangJinView>> lowerGroups = new List<List<ChangGangJinView>>();

		/// <summary>
		/// Returns a Y-only offset for group index a: a base of -1200 plus SecondaryLoadValue,
		/// minus the scaled bounds top, stepped down a times by the scaled bounds height plus
		/// QT_FuShiJianJun. Example with SecondaryLoadValue 0, factor 1, top 500, height 600, gap
		/// 100, a 2: -1700 minus 1400 gives Y -3100.
		/// </summary>
		internal static Point3d ComputeLayerOffset(int a)
		{
			double num = (double)(-1200 + VerClass.SecondaryLoadValue);
			num -= (double)boundsTop * GeometryHelpers.Setup.QT_FuShiFangDa;
			double num2 = (GeometryHelpers.Setup.QT_FuShiFangDa * (double)boundsHeight + GeometryHelpers.Setup.QT_FuShiJianJun) * (double)a;
			Point3d result = default(Point3d);
			result.X = 0.0;
			result.Y = num - num2;
			result.Z = 0.0;
			return result;
		}

		internal void ArrangeBars(SnowDraw Draw, UtilityViewBase View)
		{
			int i;
			// The list is static, so it is reset here to drop entities left from an earlier call.
			otherEntities = new List<Entity>();
			Bound2d box = Bound2d.Infinity;
			List<Entity> ents = new List<Entity>();
			Draw.ForEach(delegate(Entity F)
			{
				if (F is ChangGangJinView)
				{
					AddToBarGroup((ChangGangJinView)F);
				}
				else if (F is RidgeView)
				{
					// The four outline corners of each ridge grow the box whose height and top
					// later drive ComputeLayerOffset.
					Point2d[] points = ((RidgeView)F).GetOutlinePoints();
					box.Add(points[0]);
					box.Add(points[1]);
					box.Add(points[2]);
					box.Add(points[3]);
					ents.Add(F);
				}
				else if (F is FocusEntityA)
				{
					ents.Add(F);
				}
				else if (F is RingJinView || F is PartitionLine || F is DbMText || F is XieLaEntity || F is AcDimLinear || F is AcDimAligned)
				{
					otherEntities.Add(F);
				}
				else if (F is PillarView || F is ReferenceLine)
				{
					ents.Add(F);
				}
			});
			boundsHeight = GeometryHelpers.RoundToTenth(box.Y2 - box.Y1);
			boundsTop = GeometryHelpers.RoundToTenth(box.Y2);
			List<Entity> list2 = new List<Entity>();
			// The upper count is taken here so lower groups get indices after it and are placed in
			// bands below all upper groups.
			int count = upperGroups.Count;
			BeamDrawing2 drawing = View.editor;
			// Upper groups run from the highest Z of their first bar point down, and lower groups
			// from the lowest up.
			upperGroups = (from w in upperGroups
			orderby w[0].bars[0][0].Z descending
			select w).ToList();
			for (int j = 0; j < count; j++)
			{
				foreach (ChangGangJinView item in upperGroups[j])
				{
					List<GangJinFuShi> list3 = GangJinFuShi.CreateCopies(item, j);
					// With no copies, the original view stays on screen and is also kept aside for
					// a later rebuild.
					if (list3 == null)
					{
						list2.Add(item);
						otherEntities.Add(item);
						continue;
					}
					drawing.GetEntities().Remove(item);
					list2.AddRange(list3);
				}
			}
			lowerGroups = (from w in lowerGroups
			orderby w[0].bars[0][0].Z
			select w).ToList();
			for (i = 0; i < lowerGroups.Count; i++)
			{
				foreach (ChangGangJinView item2 in lowerGroups[i])
				{
					List<GangJinFuShi> list4 = GangJinFuShi.CreateCopies(item2, i + count);
					// A lower view with no copies is neither removed from the editor nor added to
					// the loaded list.
					if (list4 == null)
					{
						continue;
					}
					drawing.GetEntities().Remove(item2);
					list2.AddRange(list4);
				}
			}
			RowGroupCount = count + lowerGroups.Count;
			if (ents != null && ents.Count > 0)
			{
				list2.AddRange(ents);
			}
			Draw.LoadEntityS(list2);
			Draw.ShowAll();
		}

		private void AddToBarGroup(ChangGangJinView View)
		{
			BeamGangJinType bGangJinType = View.GetCategory();
			// Unknown, 垂直加腋筋, 左腰筋 and copied or IsCopyOrZiYouHua views are never grouped and only
			// kept aside.
			bool isOther = bGangJinType == BeamGangJinType.未知 || bGangJinType == BeamGangJinType.垂直加腋筋 || View.IsCopyOrZiYouHua() || bGangJinType == BeamGangJinType.左腰筋;
			if (!isOther)
			{
				if (bGangJinType == BeamGangJinType.上部筋)
				{
					foreach (List<ChangGangJinView> current in upperGroups)
					{
						foreach (ChangGangJinView Top in current)
						{
							// A view joins the first group holding any member aligned with it
							// within the tolerance, otherwise it starts a new group; lower bars
							// use ZoomStep instead of ContractionAllowance.
							if (Top.IsAlignedWith(View, GeometryHelpers.Setup.ContractionAllowance))
							{
								current.Add(View);
								return;
							}
						}
					}
					List<ChangGangJinView> list = new List<ChangGangJinView>();
					list.Add(View);
					upperGroups.Add(list);
				}
				else
				{
					// Categories other than upper and lower bars are dropped, neither grouped nor
					// kept aside.
					if (bGangJinType != BeamGangJinType.下部筋)
					{
						return;
					}
					foreach (List<ChangGangJinView> current2 in lowerGroups)
					{
						foreach (ChangGangJinView Bottom in current2)
						{
							if (Bottom.IsAlignedWith(View, GeometryHelpers.Setup.ZoomStep))
							{
								current2.Add(View);
								return;
							}
						}
					}
					List<ChangGangJinView> list2 = new List<ChangGangJinView>();
					list2.Add(View);
					lowerGroups.Add(list2);
				}
			}
			else
			{
				otherEntities.Add(View);
			}
		}

		internal void RebuildBeamRebar(SnowDraw Draw, UtilityViewBase View)
		{
			List<GangJinFuShi> FuShiGangJin = new List<GangJinFuShi>();
			List<Entity> ents = new List<Entity>();
			Draw.ForEach(delegate(Entity F)
			{
				if (F is GangJinFuShi)
				{
					FuShiGangJin.Add((GangJinFuShi)F);
				}
				else if (F is ReferenceLine || F is RidgeView || F is PillarView || F is FocusEntityA)
				{
					ents.Add(F);
				}
			});
			List<ChangGangJinView> list = new List<ChangGangJinView>();
			foreach (GangJinFuShi current in FuShiGangJin)
			{
				// A copy matching its source keeps the source view, added once however many copies
				// share it.
				if (current.IsSameAs())
				{
					if (list.IndexOf(current.View) < 0)
					{
						list.Add(current.View);
					}
					continue;
				}
				// An edited copy clears its row in the source view and becomes a new single-row
				// view with its own spec, hooks and connectors.
				current.View.bars[current.Posintion] = null;
				ChangGangJinView changGangJinView = (ChangGangJinView)current.View.Copy();
				changGangJinView.Spec = current.GetBaseSpec();
				GangJinPoint[][] array = new GangJinPoint[1][] { current.points };
				changGangJinView.bars = array;
				changGangJinView.startHook = current.StartHookModel;
				changGangJinView.endHook = current.EndHookModel;
				changGangJinView.SetConnPointArray(current.Connectors);
				changGangJinView.UpdateProjection();
				list.Add(changGangJinView);
			}
			list.ForEach(delegate(ChangGangJinView F)
			{
				for (int i2 = 0; i2 < F.bars.Length; i2++)
				{
					// The index steps back after removal so the row shifted into this slot is
					// checked too.
					if (F.bars[i2] == null || F.bars[i2].Length == 0)
					{
						Overt.ArrayRemoveAt(ref F.bars, i2--);
					}
				}
			});
			View.editor = new BeamDrawing2(View, IGarvoriaType.常规梁);
			if (ents.Count > 0)
			{
				View.editor.AddEntities(ents);
			}
			if (list != null)
			{
				View.editor.AddEntities(list.ToList<Entity>());
			}
			// otherEntities comes from ArrangeBars and is cleared afterward, so a second rebuild
			// without a new arrange has nothing to add.
			View.editor.AddEntities(otherEntities);
			Draw.LoadEntityS(View.editor.GetEntities());
			Draw.ShowAll();
			otherEntities = null;
		}
	}
}
