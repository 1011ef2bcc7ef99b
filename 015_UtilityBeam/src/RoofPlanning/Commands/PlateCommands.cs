/*
 * These are editor command handlers for roof slab plates, plate areas and their rebar entities.
 * Most follow one pattern: prompt for a selection, points or a typed option, change or build
 * entities, then put additions, removals and RevokeModify snapshots between StartRecord and
 * EndRecord. Several commands loop until a prompt is cancelled. Static fields carry settings
 * between runs and from the UI: the calculation and side modes, the current model name, the tag
 * box and the cached plate form. The nested RoofGroupBuilder clusters roof faces whose vertices
 * touch, subtracts each cluster from a picked window and reshapes the leftover holes into
 * plate-area polygons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using App.LineGroups;
using BeamSettings;
using Grand;
using Snow;
using StringResources;
using UtilityBeam;

namespace RoofPlanning.Commands
{
	internal class PlateCommands
	{
		/// <summary>
		/// Cached form instance that ShowPlateForm reuses across calls and recreates only when it
		/// is null or disposed.
		/// </summary>
		internal static  RooPlateForm PlateForm;
		/// <summary>
		/// Its Tag is passed to Grand.Overt.SetProperty with the current RooBuJinData.BanBianHao
		/// after the numbering, area and cover-bar commands, so it must be set before those
		/// commands run; a null box would throw at that access.
		/// </summary>
		internal static  System.Windows.Forms.TextBox TagBox;
		/// <summary>
		/// Mode handed to RooPlateArea.CalcData and RooPlate.BuildRebarLines by GenerateRebar.
		/// </summary>
		internal static  BanCalcEnum CalcMode;
		/// <summary>
		/// For each selected RooPlate this calls LoadTopRebar, and for each RooPlateArea it calls
		/// ParseMianJin. A cancelled or empty selection ends the command with no change, and no
		/// record or RevokeModify wraps these calls.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RunPlateAction(Snow.Editor editor)
		{
			// The filter admits only the two types, so every element reaching the loop matches one
			// of its branches.
			var selection = editor.SelectEntityS(StringTable.GetString2(19420),
				F => F is RooPlate || F is RooPlateArea
			);
			if (selection.Status != PromptStatus.OK)
			{
				return;
			}
			if (selection.Value.Length == 0)
			{
				return;
			}
			foreach (var entity in selection.Value)
			{
				if (entity is RooPlate)
					((RooPlate)entity).LoadTopRebar();
				else if (entity is RooPlateArea)
					((RooPlateArea)entity).ParseMianJin();
			}
		}
		/// <summary>
		/// Mirrors RunPlateAction for the other layer: LoadBottomRebar on plates and ParseDiJin on
		/// plate areas, again without an undo record.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RunPlateAltAction(Snow.Editor editor)
		{
			var selection = editor.SelectEntityS(StringTable.GetString2(19436),
				F => F is RooPlate || F is RooPlateArea
			);
			if (selection.Status != PromptStatus.OK)
			{
				return;
			}
			if (selection.Value.Length == 0)
			{
				return;
			}
			foreach (var entity in selection.Value)
			{
				if (entity is RooPlate)
					((RooPlate)entity).LoadBottomRebar();
				else if (entity is RooPlateArea)
					((RooPlateArea)entity).ParseDiJin();
			}
		}
		/// <summary>
		/// Builds a new RooPlate from the KongJianMian of each selected roof, sets its Thickness
		/// from a matching text inside its boundary and adds a total-area label. All of this
		/// replaces the RooPlates in the same selection within one record.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CreatePlateAreaReport(Snow.Editor editor)
		{
			var selection = editor.SelectEntityS(StringTable.GetString2(19452),
				F => F is UtilityRooFing || F is RooPlate
			);
			if (selection.Status != PromptStatus.OK)
			{
				return;
			}
			if (selection.Value == null || selection.Value.Length == 0)
			{
				return;
			}
			// Only roofs produce new plates; RooPlates in the selection are gathered again at 117
			// purely so they can be removed.
			var entities = selection.Value
				.Where(F => F is UtilityRooFing)
				.Select(F => (Entity)new RooPlate(((UtilityRooFing) F).KongJianMian))
				.ToList();
			// A selection holding only RooPlates returns here, before the old plates are removed,
			// so the drawing is left unchanged.
			if (entities.Count == 0) return;
			Grand.Overt.SetProperty(PlateCommands.TagBox.Tag, StringTable.GetString2(19476), RooBuJinData.BanBianHao);
			// The pattern must define the named group read at 106, or the parsed value comes from
			// an empty group.
			Regex thicknessPattern = new Regex(StringTable.GetString2(19502));
			// A point prompt that does not return OK simply asks again, so the command only moves
			// on once a point is given.
			while(true)
			{
				var point = editor.GetPoint(StringTable.GetString2(19552));
				if (point.Status == PromptStatus.OK)
				{
					double total = 0;
					foreach (RooPlate plate in entities)
					{
						total += plate.AreaMianJi;
						var boundary = plate.slabArea.GetBoundary();
						// This is a crossing search (window: false) over the boundary's bounding
						// box, so it also finds texts outside the polygon; the PointInPolygon(...)
						// == 1 test below keeps only texts whose insertion point lies inside.
						var texts = editor.FindEntityAll(boundary.Bound.Start.To3d(),boundary.Bound.End.To3d(),window: false,filter:F=>F is IText);
						if (texts != null && texts.Count > 0)
						{
							foreach (var found in texts)
							{
								IText text = (IText) found;
								if (thicknessPattern.IsMatch(text.Text) && boundary.PointInPolygon(text.Point.To2d()) == 1)
								{
									var match = thicknessPattern.Match(text.Text);
									// The first matching text wins. ushort.Parse throws on a
									// captured value outside 0..65535, and nothing in this method
									// catches it.
									plate.Thickness = ushort.Parse(match.Groups[StringTable.GetString2(19586)].Value);
									break;
								}
							}
						}
					}
					// The label is appended only after the foreach, because that loop casts every
					// element of entities to RooPlate and an AcText in the list would fail the
					// cast. The total is scaled by 0.000001 and rounded to three places, so
					// 2,345,678 becomes 2.346.
					entities.Add(new AcText(StringTable.GetString2(19592) + Math.Round(total*0.000001,3).ToString()+ StringTable.GetString2(19606), point.Value, 200));
					break;
				}
			}
			// Removing the old plates and adding the new plates and label share one record.
			editor.StartRecord();
			var oldPlates = selection.Value.Where(F => F is RooPlate).ToList();
			editor.Remove(oldPlates);
			editor.AddEntitys(entities);
			editor.EndRecord();
			
		}

		/// <summary>
		/// Takes two window corners, finds the roofs fully inside, and builds one RooPlateArea per
		/// polygon from RoofGroupBuilder, each with an area label. Existing plate areas and GangJin
		/// areas inside the same window are replaced.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CreatePlateAreasFromRoofs(Snow.Editor editor)
		{
			// Collects both picked corners; NPt and MPt then serve as the search corners
			// regardless of the order in which they were picked.
			RooBound2d bound = new RooBound2d();
			editor.ClearSeleEntityS();
			var point = editor.GetPoint(StringTable.GetString2(19616));
			if (point.Status != PromptStatus.OK)
			{
				return;
			}
			bound.Add(point.Value.To2d());
			// The jig is anchored at the first corner while the second one is being picked.
			var jig = new BoundsJig(point.Value);
			point = editor.GetPoint(StringTable.GetString2(19638), jig);
			if (point.Status != PromptStatus.OK)
			{
				return;
			}
			bound.Add(point.Value.To2d());
			// window: true keeps only roofs lying wholly inside the rectangle.
			var roofs = editor.FindEntityAll(bound.NPt.To3d(), bound.MPt.To3d(),window: true,filter:F=>F is UtilityRooFing);
			if (roofs == null || roofs.Count == 0)
			{
				editor.MsgBox(StringTable.GetString2(19660));
				return;
			}
			// The old areas are found before anything is added, so the new areas created below are
			// not among those removed at 181.
			var oldAreas = editor.FindEntityAll(bound.NPt.To3d(), bound.MPt.To3d(),window: true,filter:F=>F is RooPlateArea || F is RooPlateGangJinArea);
			// The builder reads pending[0] in its constructor, so it depends on the non-empty
			// check at 143.
			var builder = new RoofGroupBuilder(
				roofs.Select(F => (UtilityRooFing) F).ToList(),
				bound);
			var polygons = builder.BuildPolygons();
			if (polygons == null || polygons.Count == 0)
			{
				return;
			}
			Point3d textPoint = new Point3d();
			// The loop re-prompts until a point is given; cancelling does not leave the command
			// here.
			while (true)
			{
				point = editor.GetPoint(StringTable.GetString2(19676));
				if (point.Status != PromptStatus.OK)
				{
					continue;
				}
				textPoint = point.Value;
				break;
			}
			var newEntities = new List<Entity>();
			foreach (Polygon polygon in polygons)
			{
				var area = new RooPlateArea(polygon,builder.Roofs);
				newEntities.Add(area);
				// Uses the same 0.000001 scale and three-place rounding as the other area labels.
				newEntities.Add(new AcText(StringTable.GetString2(19710)+Math.Round(area.AreaMianJi*0.000001,3).ToString()+ StringTable.GetString2(19724), textPoint, 200));
				// Each label sits 280 units below the previous one, so a third label is placed at
				// the picked y minus 560.
				textPoint += new Vector3d(0, -280, 0);
			}
			Grand.Overt.SetProperty(PlateCommands.TagBox.Tag, StringTable.GetString2(19734), RooBuJinData.BanBianHao);
			editor.StartRecord();
			editor.AddEntitys(newEntities);
			// The old areas are removed in the same record that adds the new ones.
			if (oldAreas != null && oldAreas.Count > 0)
			{
				editor.Remove(oldAreas);
			}
			editor.EndRecord();
		}
		/// <summary>
		/// Applies SideMode to selected rebar entities. RooPlateArea gets barFlags 1 for Mian, 2
		/// for Bottom and 0 otherwise, but a value of 4 is left untouched. The two GangJin types
		/// get DrawLine true when Mian meets a code below 2 or Bottom meets a code above 1. No
		/// RevokeModify is recorded for these changes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBeamDrawLines(Snow.Editor editor)
		{
			var selection = editor.SelectEntityS(StringTable.GetString2(19760),
				F => F is RooPlateGangJin || F is RooPlateArea || F is RooPlateGangJinArea
			);
			if (selection.Status != PromptStatus.OK)
			{
				return;
			}
			if (selection.Value == null || selection.Value.Length == 0)
			{
				return;
			}
			foreach (var entity in selection.Value)
			{
				if (entity is RooPlateArea)
				{
					var plateArea = (RooPlateArea) entity;
					if (plateArea.barFlags == 4)
					{
						continue;
					}
					if (PlateCommands.SideMode == BanCalcEnum.Mian)
						plateArea.barFlags = 1;
					else if (PlateCommands.SideMode == BanCalcEnum.Bottom)
						plateArea.barFlags = 2;
					else plateArea.barFlags = 0;
				}
				else if (entity is RooPlateGangJinArea)
				{
					var F = (RooPlateGangJinArea) entity;
					// Codes raised by 4 in GroupAndNumberEntities land in the upper branch. A
					// numbered entity with code 5 therefore draws under Bottom and not under Mian.
					if (PlateCommands.SideMode == BanCalcEnum.Mian && F.GetBaseCode() < 2)
						F.DrawLine = true;
					else if (PlateCommands.SideMode == BanCalcEnum.Bottom&& F.GetBaseCode()>1)
						F.DrawLine = true;
					else F.DrawLine = false;
				}
				else
				{
					var F = (RooPlateGangJin) entity;
					if (PlateCommands.SideMode == BanCalcEnum.Mian && F.GetLayoutIndex() < 2)
						F.DrawLine = true;
					else if (PlateCommands.SideMode == BanCalcEnum.Bottom&& F.GetLayoutIndex()>1)
						F.DrawLine = true;
					else F.DrawLine = false;
				}
			}
			editor.Created(null);
		}

		/// <summary>
		/// Repeats until a pick or name lookup fails. The picked rebar is split at the line index
		/// named under the cursor, the new part is added and a snapshot of the old state is
		/// recorded. A pick with no matching name, or a split that returns null, just prompts
		/// again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EditGangJinByName(Snow.Editor editor)
		{
			while (true)
			{
				var picked = editor.SelectEntity(StringTable.GetString2(19780),
					F => F is RooPlateGangJin || F is RooPlateGangJinArea
				);
				if (picked.Status != PromptStatus.OK || picked.Value == null)
				{
					break;
				}
				var names = editor.PickName(picked.Value, picked.Point);
				if (names == null || names.Count == 0)
				{
					break;
				}
				int lineIndex = -1;
				foreach (var name in names)
				{
					// Only names with the prefix are considered; the one exact name at 258 is
					// skipped, and the index comes from the rest of the first other match.
					if (name is string && ((string) name).StartsWith(StringTable.GetString2(19808)))
					{
						if ((string) name == StringTable.GetString2(19820))
						{
							continue;
						}
						// int.Parse throws if the text left after the replacement is not an
						// integer, and that is not caught here.
						lineIndex = int.Parse(((string) name).Replace(StringTable.GetString2(19832), ""));
						break;
					}
				}
				if (lineIndex == -1)
				{
				}
				else
				{
					// The snapshot is taken before SplitAt, so the record holds the entity as it
					// was before the split.
					var revoke = new Snow.RevokeModify(picked.Value);
					Entity splitPart = null;
					if (picked.Value is RooPlateGangJin)
					{
						var gangJin = (RooPlateGangJin) picked.Value;
						splitPart = gangJin.SplitAt(lineIndex);
					}
					else
					{
						var gangJinArea = (RooPlateGangJinArea) picked.Value;
						splitPart = gangJinArea.SplitAt(lineIndex);
					}
					if (splitPart == null)
					{
						continue;
					}
					editor.StartRecord();
					editor.AddEntity(splitPart);
					editor.AddRecord(revoke);
					editor.EndRecord();
				}
			}
		}
		/// <summary>
		/// Repeats: pick a view, select rebar entities, turn the view's ridge tuples into beams,
		/// and let every beam cut every selected entity. The pieces are added in one record,
		/// together with snapshots of all the originals.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RebuildRoofBeams(Snow.Editor editor)
		{
			while (true)
			{
				var picked = editor.SelectEntity(StringTable.GetString2(19844),
					F => F is UtilityViewBase
				);
				if (picked.Status != PromptStatus.OK)
				{
					break;
				}
				var selection = editor.SelectEntityS(StringTable.GetString2(19860),
					F => F is RooPlateGangJin || F is RooPlateGangJinArea
				);
				if (selection.Status != PromptStatus.OK || selection.Value == null ||
				    selection.Value.Length == 0)
				{
					break;
				}
				var ridges = ((UtilityViewBase) picked.Value).CollectRidgeTuples();
				var beams = ridges.Select(K => new RooBeam(K.Item1[0], K.Item1[1], K.Item2)).ToList();
				// A view without spans has no beams to cut with, so the command ends as on an empty pick.
				if (beams.Count == 0) break;
				// Each beam is merged into the last kept beam when TryMergeWith accepts it. With
				// beams A, B and C, if A absorbs B then B is removed, i steps back, and C is next
				// tried against A.
				var current = beams[0];
				for (int i = 1; i < beams.Count; i++)
				{
					if (current.TryMergeWith(beams[i]))
						beams.RemoveAt(i--);
					else current = beams[i];
				}
				var revokes = selection.Value.Select(F => new Snow.RevokeModify(F)).ToList();
				var gangJins = selection.Value.Where(F => F is RooPlateGangJin).ToList();
				var gangJinAreas = selection.Value.Where(F => F is RooPlateGangJinArea).ToList();
				// A later beam also cuts the pieces appended by earlier beams, because the lists
				// grow as they are split.
				for (int beamIndex = 0; beamIndex < beams.Count; beamIndex++)
				{
					// count is taken before this beam's pass, and the break at the last original
					// index stops the loop before the pieces this beam appended, so a beam does
					// not re-cut its own output.
					int count = gangJins.Count;
					for (int i = 0; i < gangJins.Count; i++)
					{
						var gangJin = (RooPlateGangJin) gangJins[i];
						if (gangJin.Lines == null)
						{
							continue;
						}
						var parts = beams[beamIndex].SplitPlate(gangJin);
						if(parts!=null&&parts.Count>0)gangJins.AddRange(parts);
						if (i == count - 1) break;
					}
					count = gangJinAreas.Count;
					for (int i = 0; i < gangJinAreas.Count; i++)
					{
						var gangJinArea = (RooPlateGangJinArea) gangJinAreas[i];
						if (gangJinArea.Lines == null)
						{
							continue;
						}
						var parts = beams[beamIndex].SplitArea(gangJinArea);
						if(parts!=null&&parts.Count>0)gangJinAreas.AddRange(parts);
						if (i == count - 1) break;
					}
					// The beam's sides are cleared once it has cut both lists.
					beams[beamIndex].sides = null;
				}
				// Entries whose Lines ended up null are dropped so they are not added back.
				gangJins.RemoveAll(F => ((RooPlateGangJin) F).Lines == null);
				gangJinAreas.RemoveAll(F => ((RooPlateGangJinArea) F).Lines == null);
				editor.StartRecord();
				if (gangJins.Count > 0) editor.AddEntitys(gangJins);
				if (gangJinAreas.Count > 0) editor.AddEntitys(gangJinAreas);
				revokes.ForEach(F => editor.AddRecord(F));
				var removed = new List<Entity>();
				// Every selected GangJin area is removed, but a selected RooPlateGangJin is
				// removed only when its Lines is null.
				foreach (var entity in selection.Value)
				{
					if (entity is RooPlateGangJinArea) removed.Add(entity);
 					else if (((RooPlateGangJin) entity).Lines == null) editor.Remove(entity);
				}
				editor.Remove(removed);
				editor.EndRecord();

			}
		}
		/// <summary>
		/// Repeats: for each BianHao and each code 0..3, it sorts that group's entities across
		/// their direction and merges neighbours with TryMerge. It then removes the whole selection
		/// and re-adds the survivors with rebuilt axis and cache data, all in one record with the
		/// snapshots taken first.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RebuildGangJins(Snow.Editor editor)
		{
			while (true)
			{
				editor.ClearSeleEntityS();
				var selection = editor.SelectEntityS(StringTable.GetString2(19890),
					F => F is RooPlateGangJin || F is RooPlateGangJinArea
				);
				if (selection.Status != PromptStatus.OK || selection.Value == null ||
				    selection.Value.Length == 0)
				{
					break;
				}
				var revokes = selection.Value.Select(F => new Snow.RevokeModify(F)).ToList();
				var gangJins = selection.Value.Where(F => F is RooPlateGangJin)
					.Select(F => ((RooPlateGangJin) F))
					.ToList();
				var gangJinAreas = selection.Value.Where(F => F is RooPlateGangJinArea)
					.Select(F => ((RooPlateGangJinArea) F))
					.ToList();
				var doneNumbers = new List<string>();
				for (int i = 0; i < gangJins.Count; i++)
				{
					// Entities without Lines, or whose axisPoints were already cleared at 428, do
					// not start a group.
					if (gangJins[i].Lines == null || gangJins[i].axisPoints == null)
					{
						continue;
					}
					// Each BianHao group is handled once, by its first eligible member.
					if (doneNumbers.Contains(gangJins[i].BianHao))
						continue;
					var sameNumber = gangJins.Where(F => F.BianHao == gangJins[i].BianHao && F.Lines != null).ToList();
					// Only codes 0..3 are visited, so entities moved to 4..7 by
					// GroupAndNumberEntities are never merged here.
					for (int side = 0; side < 4; side++)
					{
						var sideItems = sameNumber.Where(F => F.GetLayoutIndex() == side && F.Lines != null).ToList();
						if (sideItems.Count < 2) continue;
						var reference = sideItems[0];
						var axis = reference.Lines[0].vRoate90;
						// The sort key is the offset of each first start point from the reference
						// start, dotted with the reference's vRoate90. With the reference start at
						// (0,0) and an axis of (0,1), starts at (5,-200) and (10,300) get keys
						// -200 and 300.
						sideItems.Sort((a, b) => (((a.Lines[0].StartPoint - reference.Lines[0].StartPoint).To2d()*axis).CompareTo((b.Lines[0].StartPoint - reference.Lines[0].StartPoint).To2d()*axis)));
						for (int j = 0; j < sideItems.Count; j++)
						{
							var target = sideItems[j];
							if (target.Lines == null)
								continue;
							for (int k = 0; k < sideItems.Count; k++)
							{
								if (j == k) continue;
								var other = sideItems[k];
								if (other.Lines == null)
									continue;
								// After a successful merge k becomes -1, so the scan restarts at
								// 0, since the grown target may now reach items it passed over
								// before.
								if (target.TryMerge(other))
								{
									k = -1;
									continue;
								}
							}
							// Cleared to mark the target as processed; RefreshAxis(true) at 475
							// rebuilds it for every survivor.
							target.axisPoints = null;
						}
						
					}
					doneNumbers.Add(gangJins[i].BianHao);
				}
				// Area numbers are tracked separately, so a BianHao already used by a
				// RooPlateGangJin still groups the areas.
				doneNumbers = new List<string>();
				for (int i = 0; i < gangJinAreas.Count; i++)
				{
					if (gangJinAreas[i].Lines == null || gangJinAreas[i].cachedPoints == null)
					{
						continue;
					}
					if (doneNumbers.Contains(gangJinAreas[i].BianHao))
						continue;
					var sameNumber = gangJinAreas.Where(F => F.BianHao == gangJinAreas[i].BianHao && F.Lines != null).ToList();
					for (int side = 0; side < 4; side++)
					{
						var sideItems = sameNumber.Where(F => F.GetBaseCode() == side && F.Lines != null).ToList();
						if (sideItems.Count < 2) continue;
						var reference = sideItems[0];
						// Even codes sort by y and odd codes by x, measured from the reference's
						// first point.
						var axis = side % 2 == 0 ? Vector2d.YAxis : Vector2d.XAxis;
						sideItems.Sort((a, b) => (((a.Lines[0][0] - reference.Lines[0][0]).To2d()*axis).CompareTo((b.Lines[0][0] - reference.Lines[0][0]).To2d()*axis)));
						for (int j = 0; j < sideItems.Count; j++)
						{
							var target = sideItems[j];
							if (target.Lines == null)
								continue;
							for (int k = 0; k < sideItems.Count; k++)
							{
								if (j == k) continue;
								var other = sideItems[k];
								if (other.Lines == null)
									continue;
								if (target.TryMerge(other))
								{
									k = -1;
									continue;
								}
							}
							target.cachedPoints = null;
						}
						
					}
					doneNumbers.Add(gangJinAreas[i].BianHao);
				}
				gangJins.RemoveAll(F => F.Lines == null);
				gangJins.ForEach(F => F.RefreshAxis(true));
				gangJinAreas.RemoveAll(F => F.Lines == null);
				gangJinAreas.ForEach(F => F.ResetCache(true));
				editor.StartRecord();
				revokes.ForEach(F => editor.AddRecord(F));
				// The survivors are the same objects that were removed, so they are re-added after
				// the removal within the same record.
				editor.Remove(selection.Value);
				editor.AddEntitys(gangJins.ToList<Entity>());
				editor.AddEntitys(gangJinAreas.ToList<Entity>());
				editor.EndRecord();
				
			}
		}
		/// <summary>
		/// Repeats in one of two modes, and typing an option switches between them. Group mode
		/// splits the selection into parallel groups, gives them a new panel number, numbers the
		/// groups consecutively and raises their codes by 4. Renumber mode renumbers each BianHao
		/// and code 0..3 from 1. Only the snapshots are recorded, because entities are changed in
		/// place.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void GroupAndNumberEntities(Snow.Editor editor)
		{
			// Starts in renumber mode. A typed string that matches the pattern sets the mode to
			// true only when it equals the one option at 507, and any non-empty typed string
			// restarts the loop without numbering.
			bool renumberOnly = true;
			while (true)
			{
				editor.ClearSeleEntityS();
				PromptEntitySResult selection = null;
				if (!renumberOnly)
					selection = editor.SelectEntityS(StringTable.GetString2(19916) + RooBuJinData.BanBianHao+StringTable.GetString2(19970),
						F => F is RooPlateGangJin || F is RooPlateGangJinArea);
				else
					selection = editor.SelectEntityS(StringTable.GetString2(19986) + RooBuJinData.BanBianHao+StringTable.GetString2(20046),
						F => F is RooPlateGangJin || F is RooPlateGangJinArea);
				if (selection.StringResult!= null && selection.StringResult != "")
				{
					Regex optionPattern = new Regex(StringTable.GetString2(20052));
					Match optionMatch = optionPattern.Match(selection.StringResult);
					if (optionMatch.Success)
					{
						renumberOnly = optionMatch.Value == StringTable.GetString2(20060);
					}
					continue;
				}
				
				if (selection.Status != PromptStatus.OK || selection.Value == null || selection.Value.Length == 0)
				{
					break;
				}
				var revokes = selection.Value.Select(F => new Snow.RevokeModify(F)).ToList();
				if (!renumberOnly)
				{
					var gangJinGroups = new List<List<RooPlateGangJin>>();
					var areaGroups = new List<List<RooPlateGangJinArea>>();
					foreach (var entity in selection.Value)
					{
						if(entity is RooPlateGangJin)
						{
							var F = (RooPlateGangJin)entity;
							bool isNewGroup = true;
							foreach (var group in gangJinGroups)
							{
								// Each entity joins the first group whose first member
								// IsParallelTo it, or starts a new group.
								if (group.Count == 0 || group[0].IsParallelTo(F))
								{
									isNewGroup = false;
									group.Add(F);
									break;
								}
							}
							if (isNewGroup)
							{
								gangJinGroups.Add(new List<RooPlateGangJin>() { F });
							}
						}
						else if(entity is RooPlateGangJinArea)
						{
							var F = (RooPlateGangJinArea)entity;
							bool isNewGroup = true;
							foreach (var group in areaGroups)
							{
								if (group.Count == 0 || group[0].IsParallelTo(F))
								{
									isNewGroup = false;
									group.Add(F);
									break;
								}
							}
							if (isNewGroup)
							{
								areaGroups.Add(new List<RooPlateGangJinArea>() { F});
							}
						}
					}
					// One new panel number is taken for the whole selection and shown through the
					// tag box.
					string BianHao = RooBuJinData.TakePanelNumber();
					Grand.Overt.SetProperty(PlateCommands.TagBox.Tag, StringTable.GetString2(20066), RooBuJinData.BanBianHao);
					int startNumber = 1;
					foreach (var group in gangJinGroups)
					{
						// Numbering runs on across groups: groups of 3 and 2 start at 1 and 4.
						// Area groups restart at 1.
						RooPlateGangJin.ArrangeGroups(group,startNumber);
						group.ForEach(F=>
						{
							F.BianHao = BianHao;
							// Adding 4 takes the code out of 0..3, so RebuildGangJins and renumber
							// mode no longer touch these entities, while SetBeamDrawLines treats
							// them as above 1.
							F.SetLayoutIndex((byte)(F.GetLayoutIndex() + 4));							
						});
						startNumber += group.Count;
					}
					startNumber = 1;
					foreach (var group in areaGroups)
					{
						RooPlateGangJinArea.AssignGroupNumbers(group, startNumber);
						group.ForEach(F =>
						{
							F.BianHao = BianHao;
							F.SetShapeCode((byte)(F.GetBaseCode() + 4));							
						});
						startNumber += group.Count;
					}
				}
				else
				{
					var gangJins = selection.Value.Where(F => F is RooPlateGangJin).Select(F => (RooPlateGangJin) F).ToList();
					var gangJinAreas = selection.Value.Where(F => F is RooPlateGangJinArea)
						.Select(F => (RooPlateGangJinArea) F).ToList();
					// Each pass removes every entity sharing the first one's BianHao, so the list
					// shrinks and the loop ends.
					while (gangJins.Count > 0)
					{
						var first = gangJins[0];
						var sameNumber = gangJins.Where(F => F.BianHao == first.BianHao).ToList();
						for (int side = 0; side < 4; side++)
						{
							RooPlateGangJin.ArrangeGroups(sameNumber
								.Where(F => F.GetLayoutIndex() == side)
								.ToList(), 1);
						}
						gangJins.RemoveAll(F => F.BianHao == first.BianHao);
					}
					while (gangJinAreas.Count > 0)
					{
						var first = gangJinAreas[0];
						var sameNumber = gangJinAreas.Where(F => F.BianHao == first.BianHao).ToList();
						for (int side = 0; side < 4; side++)
						{
							RooPlateGangJinArea.AssignGroupNumbers(sameNumber
								.Where(F => F.GetBaseCode() == side)
								.ToList(), 1);
						}
						gangJinAreas.RemoveAll(F => F.BianHao == first.BianHao);
					}
				}
				editor.StartRecord();
				revokes.ForEach(F=>editor.AddRecord(F));
				editor.EndRecord();
				
 			}
		}

		/// <summary>
		/// Repeats: a typed string becomes the model name, and a pick assigns that name to
		/// whichever end of the picked line or axis lies nearer the pick. A pick made while no name
		/// is set ends the command, and assigning a value equal to the current one also ends it
		/// without a record.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetEntityModel(Snow.Editor editor)
		{
			while (true)
			{
				var picked = editor.SelectEntity(StringTable.GetString2(20092) + modelName,
					F => F is RooPlateGangJin || F is RooPlateGangJinArea
				);
				if (!string.IsNullOrWhiteSpace(picked.StringResult))
				{
					modelName = picked.StringResult;
					continue;
				}
				else
				if (picked.Status != PromptStatus.OK || picked.Value == null)
				{
					break;
				}
				if (string.IsNullOrWhiteSpace(modelName)) break;
				var names = editor.PickName(picked.Value, picked.Point);
				if (names == null || names.Count == 0)
				{
					break;
				}
				int lineIndex = -1;
				foreach (var name in names)
				{
					if (name is string)
					{
						var text = (string)name;
						// The exact name at 652 selects the axis (lineIndex -2), while a prefixed
						// name gives a line index parsed from its remainder.
						if (text == StringTable.GetString2(20170))
							lineIndex = -2;
						else if (text.StartsWith(StringTable.GetString2(20182)))
							lineIndex = int.Parse(((string)name).Replace(StringTable.GetString2(20194), ""));
						if (lineIndex != -1)
						{
							break;
						}
					}	
				}
				if (lineIndex == -1)
				{
				}
				else
				{
					// The snapshot precedes the model assignment, so the record at 719 restores
					// the old model name.
					var revoke = new Snow.RevokeModify(picked.Value);
					if(picked.Value is RooPlateGangJin)
					{
						var gangJin = (RooPlateGangJin) picked.Value;
						Grand.SegmentLine2d segment = new SegmentLine2d();
						if (lineIndex == -2)
							segment = new SegmentLine2d(gangJin.axisPoints[0], gangJin.axisPoints[1]);
						else
							segment = new SegmentLine2d(gangJin.Lines[lineIndex].StartPoint.To2d(), gangJin.Lines[lineIndex].EndPoint.To2d());
						// Normal() is the unit direction of the segment, so each value is the
						// pick's signed distance along the segment from that end. For a segment
						// from (0,0) to (1000,0) and a pick at (200,50), these are 200 and -800,
						// so startModel is set.
						double startDistance = (picked.Point.To2d() - segment.StartPoint) * segment.Vector().Normal();
						double endDistance = (picked.Point.To2d() - segment.EndPoint) * segment.Vector().Normal();
						if (Math.Abs(startDistance) < Math.Abs(endDistance))
						{
							var previous = gangJin.startModel;
							gangJin.startModel = modelName;
							if (previous == gangJin.startModel)
								return;
						}
						else
						{
							var previous = gangJin.endModel;
							gangJin.endModel = modelName;
							if (previous == gangJin.endModel)
								return;
						}
					}
					else
					{
						var gangJinArea = (RooPlateGangJinArea) picked.Value;
						Grand.SegmentLine2d segment = new SegmentLine2d();
						if (lineIndex == -2)
							segment = new SegmentLine2d(gangJinArea.cachedPoints[0], gangJinArea.cachedPoints.Last());
						else
							segment = new SegmentLine2d(gangJinArea.Lines[lineIndex][0].To2d(), gangJinArea.Lines[lineIndex].Last().To2d());
						double startDistance = (picked.Point.To2d() - segment.StartPoint) * segment.Vector().Normal();
						double endDistance = (picked.Point.To2d() - segment.EndPoint) * segment.Vector().Normal();
						if (Math.Abs(startDistance) < Math.Abs(endDistance))
						{
							var previous = gangJinArea.startModel;
							gangJinArea.startModel = modelName;
							if (previous == gangJinArea.startModel)
								return;
						}
						else
						{
							var previous = gangJinArea.endModel;
							gangJinArea.endModel = modelName;
							if (previous == gangJinArea.endModel)
								return;
						}
					}
					editor.StartRecord();
					editor.AddRecord(revoke);
					editor.EndRecord();
				}
			}
		}
		/// <summary>
		/// The whole selection is passed, as objects, to each of the three OutBook methods in turn,
		/// and then the output is sent. Any exception is reported in a message box with this
		/// method's name.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ExportBooks(Snow.Editor editor)
		{
			editor.ClearSeleEntityS();
			var selection = editor.SelectEntityS(StringTable.GetString2(20206),
				e => e is RooPlateGangJin || e is CoverBar || e is RooPlateGangJinArea);
			if (selection.Status != PromptStatus.OK)
			{
				return;
			}
			if (selection.Value == null || selection.Value.Length == 0)
			{
				return;
			}
			try
			{
				BookOutput output = new BookOutput();
				RooPlateGangJin.OutBook(editor,output,selection.Value.Select(F=>(object)F).ToList());
				CoverBar.OutBook(editor,output,selection.Value.Select(F=>(object)F).ToList());
				RooPlateGangJinArea.OutBook(editor,output,selection.Value.Select(F=>(object)F).ToList());
				output.SendOut();
			}
			catch (Exception e)
			{
				editor.MsgBox(StringTable.GetString2(20224) + e.Message + StringTable.GetString2(20238) + MethodBase.GetCurrentMethod().Name,StringTable.GetString2(20244));
			}
			
		}
		
		/// <summary>
		/// Gathers clones of every roof surface and the beams of every view in the drawing, then
		/// builds rebar for each selected plate or plate area. All new entities and the snapshots
		/// are added in one record, which is reached only if nothing has thrown.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void GenerateRebar(Snow.Editor editor)
		{
			var selection = editor.SelectEntityS(StringTable.GetString2(20256), f => f is RooPlate || f is RooPlateArea);
			if (selection.Status != PromptStatus.OK)
			{
				return;
			}
			if (selection.Value == null || selection.Value.Length == 0)
			{
				return;
			}
			try
			{
				var rooFings = new List<RooArea3D>();
				var rooBeams = new List<RooBeam>();
				editor.ForEach(F => {
					if (F is UtilityRooFing) rooFings.Add(( (UtilityRooFing)F ).KongJianMian.Clone());
					else if(F is UtilityViewBase)
					{
						var ridges = ((UtilityViewBase) F).CollectRidgeTuples();
						// Beams are merged only within one view, in the same way as in
						// RebuildRoofBeams; beams from different views are never merged.
						var beams = ridges.Select(K => new RooBeam(K.Item1[0], K.Item1[1], K.Item2)).ToList();
						if (beams != null && beams.Count > 0)
						{
							var current = beams[0];
							for (int i = 1; i < beams.Count; i++)
							{
								if (current.TryMergeWith(beams[i]))
									beams.RemoveAt(i--);
								else current = beams[i];
							}
							rooBeams.AddRange(beams);
						}
					}
				});
				var newEntities = new List<Entity>();
				// BuildSides must run before the beams are passed to CalcData or BuildRebarLines.
				rooBeams.ForEach(F=>F.BuildSides());
				var revokes = new List<Snow.RevokeModify>();
				foreach (var entity in selection.Value)
				{
					// Every selected entity is snapshotted before CalcData or ApplyRebarToBeams
					// works on it.
					revokes.Add(new RevokeModify(entity));
					if (entity is RooPlateArea)
					{
						var plateArea = (RooPlateArea) entity;
						plateArea.CalcData(CalcMode, rooBeams.ToArray(), plateArea.CoverThickness);
						newEntities.AddRange(plateArea.CollectGangJinAreas());
					}
					else
					{
						var plate = (RooPlate)entity;
						var directions = new Grand.Vector3d[2];
						// BuildRebarLines fills the two direction slots and returns one segment
						// array per layer index.
						var rebarLines = plate.BuildRebarLines(directions,rooBeams.ToArray(),CalcMode);
						plate.ApplyRebarToBeams(rebarLines, rooFings.ToArray());
						var lineGroups = new List<LineGroup>();
						for (int i = 0; i < 4; i++)
						{
							// i maps to layers as 0 = top first, 1 = top second, 2 = bottom first
							// and 3 = bottom second; the direction slot is 0 for even i and 1 for
							// odd i.
							var isTop = i < 2;
							var isFirstDirection = i % 2 == 0;
							var specIndex = plate.GetSpecIndex(isTop , isFirstDirection );
							var layerName = string.Format(StringTable.GetString2(20280),isTop?StringTable.GetString2(20310):StringTable.GetString2(20304),isFirstDirection?StringTable.GetString2(20322): StringTable.GetString2(20316));
							var groups = BuildLineGroups(rebarLines[i], specIndex, plate.slabArea.normal, directions[isFirstDirection ? 0 : 1],layerName);
							if (groups == null || groups.Count == 0)
							{
								continue;
							}
							lineGroups.AddRange(groups);
						}
						// Reference segments are assigned across the groups of all four layers
						// together, not per layer.
						foreach (var group in lineGroups)
						{
							group.AssignReferenceSegments(lineGroups);
						}
						newEntities.AddRange(
							lineGroups.Select(F => F.BuildModel(plate.BianHao)).ToList()
						);
					}
				}
				editor.StartRecord();
				revokes.ForEach(F=>editor.AddRecord(F));
				editor.AddEntitys(newEntities);
				editor.EndRecord();
			}
			catch (Exception e)
			{
				editor.MsgBox(StringTable.GetString2(20328) + e.Message);
			}
		}

		/// <summary>
		/// Collects all roofs once, then repeats: select texts or polylines, pick two points and
		/// build a CoverBar from them. A null result prompts again, and cancelling any prompt ends
		/// the command.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CreateCoverBarFromPoints(Snow.Editor editor)
		{
			var rooFings = new List<UtilityRooFing>();
			editor.ForEach(F =>
			{
				if (F is UtilityRooFing) rooFings.Add((UtilityRooFing)F);
			});
			while (true)
			{
				editor.ClearSeleEntityS();
				var selection = editor.SelectEntityS(StringTable.GetString2(20348),
					e => e is IText || e is IPolyline2D);
				if (selection.Status != PromptStatus.OK)
				{
					return;
				}
				var points = new List<Point2d>();
				for (int i = 0; i < 2; i++)
				{
					var point = i == 0
						? editor.GetPoint(StringTable.GetString2(20390))
						: editor.GetPoint(StringTable.GetString2(20370), points.Last().To3d());
					if (point.Status != PromptStatus.OK)
					{
						return;
					}
					points.Add(point.Value.To2d());
				}
				var coverBar = CoverBar.Create(points, selection.Value.ToList(), rooFings);
				if (coverBar == null)
				{
					continue;
				}
				editor.StartRecord();
				editor.AddEntity(coverBar);
				editor.EndRecord();
				// Each accepted bar is added in its own record before the number is shown.
				Grand.Overt.SetProperty(PlateCommands.TagBox.Tag, StringTable.GetString2(20410), RooBuJinData.BanBianHao);
			}
		}

		/// <summary>
		/// Greedily groups segments: each segment goes to the first existing group whose
		/// TryAddSegment accepts it, or else starts a new group. BaseNumber is the group count at
		/// creation, so groups are numbered 0, 1, 2 in creation order. Null or empty input returns
		/// null, which the caller skips.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static List<LineGroup> BuildLineGroups(
			TempRooPlateGangJin[] segments,
			int specIndex,
			Grand.Vector3d axis,
			Grand.Vector3d direction,
			string layerName
		)
		{
			if (segments == null || segments.Length == 0) return null;
			List<LineGroup> groups = new List<LineGroup>();
			foreach (var segment in segments)
			{
				bool added = false;
				foreach (var group in groups)
				{
					added = group.TryAddSegment(segment, direction, specIndex);
					if (added)
					{
						break;
					}
				}
				if (!added)
				{
					LineGroup newGroup = new LineGroup
					{
						Segments = new List<TempRooPlateGangJin>() { segment },
						LayerName = layerName,
						Axis = axis,
						BaseNumber = groups.Count
					};
					groups.Add(newGroup);
				}
			}
			return groups;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvokeOnSelection(Snow.Editor editor)
		{
			var selection = editor.SelectEntityS(StringTable.GetString2(20436),
				F => F is RooPlate || F is RooPlateGangJin || F is RooPlateGangJinArea || F is RooPlateArea
			);
			if (selection.Status != PromptStatus.OK)
			{
				return;
			}
			if (selection.Value == null || selection.Value.Length == 0)
			{
				return;
			}
			// ShowPlateForm is run through editor.Invoke with the selection as its argument and a
			// null state.
			editor.Invoke<Entity[], object>(ShowPlateForm, selection.Value, null);

		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ShowPlateForm(Entity[] rooPlates,object state)
		{
			// Reuses the cached form unless it is null or disposed, registers it through
			// SnowAttribute.Command and loads the entities into it.
			if (PlateForm == null || PlateForm.IsDisposed) PlateForm=new RooPlateForm();
			Snow.SnowAttribute.Command(StringTable.GetString2(20458),PlateForm);
			PlateForm.LoadPlates(rooPlates,true);
		}
		/// <summary>
		/// Sums AreaMianJi over the selection and places a single total label; the point prompt
		/// repeats until a point is given. The label is added in its own record.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CreateAreaTotalText(Snow.Editor editor)
		{
			var selection = editor.SelectEntityS(StringTable.GetString2(20476),
				F=>F is RooPlate || F is RooPlateArea
			);
			if (selection.Status != PromptStatus.OK)
			{
				return;
			}
			if (selection.Value == null || selection.Value.Length == 0)
			{
				return;
			}
			Snow.Entity totalText = null;
			while (true)
			{
				var point = editor.GetPoint(StringTable.GetString2(20490));
				if (point.Status == PromptStatus.OK)
				{
					double total = 0;
					foreach (var entity in selection.Value)
					{
						if (entity is RooPlateArea) total += ((RooPlateArea) entity).AreaMianJi;
						else total += ((RooPlate) entity).AreaMianJi;
					}
					totalText = new AcText(StringTable.GetString2(20524) + Math.Round(total * 0.000001, 3).ToString() + StringTable.GetString2(20538), point.Value, 200);
					break;
				}
			}
			editor.StartRecord();
			editor.AddEntity(totalText);
			editor.EndRecord();
		}
		/// <summary>
		/// VisibilityMode All does nothing. Mian hides the plate, rebar, cover-bar, roof and view
		/// entities in a selection of any entities and shows the rest. Any other mode hides every
		/// entity in the drawing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetEntityVisibility(Snow.Editor editor)
		{
			if (PlateCommands.VisibilityMode == BanCalcEnum.All)
				return;
			if (PlateCommands.VisibilityMode == BanCalcEnum.Mian)
			{
				var selection = editor.SelectEntityS(StringTable.GetString2(20548),
					F => F != null
				);
				if (selection.Status != PromptStatus.OK)
				{
					return;
				}
				foreach(var entity in selection.Value)
				{
					if (entity is RooPlateGangJin || entity is CoverBar || entity is RooPlate || entity is UtilityRooFing ||
					    entity is UtilityViewBase || entity is RooPlateGangJinArea)
						entity.Visible = false;
					else if (entity is RooPlateArea)
						entity.Visible = false;
					else entity.Visible = true;
				}
			}
			else
			{
				editor.ForEach(F=>F.Visible = false);
			}
			editor.Created(null);
		}
		/// <summary>
		/// ViewSideMode All does nothing. Otherwise the selected views get SetFlagOne(true) for
		/// Bottom and SetFlagOne(false) for any other mode, and the prompt title is chosen to
		/// match.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetViewBottomFlag(Snow.Editor editor)
		{
			if (PlateCommands.ViewSideMode == BanCalcEnum.All)
				return;
			var Title = PlateCommands.ViewSideMode == BanCalcEnum.Bottom ? StringTable.GetString2(20572) : StringTable.GetString2(20564);
			var selection = editor.SelectEntityS(StringTable.GetString2(20580)+Title+StringTable.GetString2(20590),
				F => F is UtilityViewBase
			);
			if (selection.Status != PromptStatus.OK)
			{
				return;
			}
			foreach (var entity in selection.Value)
			{
				var view = (UtilityViewBase) entity;
				view.SetFlagOne(PlateCommands.ViewSideMode == BanCalcEnum.Bottom);

			}
			editor.Created(null);
		}

		/// <summary>
		/// Read by SetBeamDrawLines.
		/// </summary>
		internal static BanCalcEnum SideMode;
		/// <summary>
		/// Read by SetViewBottomFlag.
		/// </summary>
		internal static BanCalcEnum ViewSideMode;
		/// <summary>
		/// Read by SetEntityVisibility.
		/// </summary>
		internal static BanCalcEnum VisibilityMode;
		/// <summary>
		/// Static, so the name typed in one run of SetEntityModel is kept for the next. It starts
		/// null, so a first pick without a typed name ends the command.
		/// </summary>
		private static string modelName;

		/// <summary>
		/// Clusters roofs: two roofs share a cluster when any vertex of one lies within 5 units of
		/// a vertex of the other, either directly or through a chain of such roofs. BuildPolygons
		/// then turns each cluster into the holes it leaves in the window.
		/// </summary>
		private class RoofGroupBuilder
		{
			/// <summary>
			/// Each inner list is one cluster of (world vertices, roof) pairs.
			/// </summary>
			private List<List<Tuple<List<Point3d>, UtilityRooFing>>> groups = new List<List<Tuple<List<Point3d>, UtilityRooFing>>>();
			private RooBound2d bound = new RooBound2d();
			/// <summary>
			/// Roofs not yet placed in any cluster.
			/// </summary>
			private List<Tuple<List<Point3d>, UtilityRooFing>> pending = null;
			/// <summary>
			/// A copy of the input list, handed to each new RooPlateArea and to MergeTouching.
			/// </summary>
			internal List<UtilityRooFing> Roofs = null;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal RoofGroupBuilder(List<UtilityRooFing> roos, RooBound2d bound)
			{
				Roofs = roos.ToList();
				pending = roos.Select(F => new Tuple<List<Point3d>, UtilityRooFing>(F.KongJianMian.GetWorldVertices(), F)).ToList();
				// The first roof seeds the first cluster, which is why the constructor needs at
				// least one roof.
				groups.Add(new List<Tuple<List<Point3d>, UtilityRooFing>>() { pending[0] });
				pending.RemoveAt(0);
				this.bound = bound;
				// Each GrowGroups call either absorbs pending roofs or seeds a new cluster from
				// pending[0], so pending shrinks and the loop ends.
				while (pending.Count > 0)
				{
					GrowGroups();
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void GrowGroups()
			{
				// Both counts are re-read on every step. Roofs added to a cluster are themselves
				// expanded, and clusters seeded in this pass are grown in it. With A touching B, B
				// touching C and D isolated, A's cluster gains B and then C, and D seeds the next
				// cluster.
				for (int i = 0; i < groups.Count; i++)
				{
					var group = groups[i];
					for (int j = 0; j < group.Count; j++)
					{
						var neighbors = CollectNeighbors(group[j]);
						group.AddRange(neighbors);
						if (pending.Count == 0)
						{
							break;
						}
					}
					if (pending.Count > 0)
					{
						groups.Add(new List<Tuple<List<Point3d>, UtilityRooFing>>() { pending[0] });
						pending.RemoveAt(0);
					}
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private List<Tuple<List<Point3d>, UtilityRooFing>> CollectNeighbors(Tuple<List<Point3d>, UtilityRooFing> roo)
			{
				var result = new List<Tuple<List<Point3d>, UtilityRooFing>>();
				foreach (var point in roo.Item1)
				{
					// touching is materialized with ToList before RemovePending edits pending, and
					// moving roofs out of pending keeps each roof in exactly one cluster.
					var touching = pending
						.Where(F => F.Item1.Count(FF => GeometryHelpers.IsNear3d(FF, point, 5)) > 0)
						.ToList();
					if (touching.Count > 0)
					{
						result.AddRange(touching);
						touching.ForEach(RemovePending);
					}
				}
				return result;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal PolygonList BuildPolygons()
			{
				if (groups.Count == 0) return null;
				PolygonList result = new PolygonList();
				foreach (var group in groups)
				{
					// Each cluster starts again from the full window rectangle.
					PolygonList remaining = new PolygonList();
					remaining.Add(new Polygon(bound.GetPts()));
					foreach (var roof in group)
					{
						Polygon outline = roof.Item2.KongJianMian.GetBoundary();
						// Each roof outline is given a non-positive signed area before it is
						// subtracted. Pieces left with a positive area are dropped afterwards, so
						// only the holes the roofs leave in the window survive.
						if (outline.Area() > 0) outline.Reverse();
						remaining -= outline;
						// A null difference ends this cluster's subtraction, and the cluster
						// contributes nothing.
						if (remaining == null)
						{
							break;
						}
					}
					if (remaining == null)
					{
						continue;
					}
					remaining.RemoveAll(F => F.Area() > 0);
					// With several holes, they are sorted by vertex count, every pair gets
					// matching vertices along shared edges, and MergeTouching then joins holes
					// that touch.
					if (remaining.Count > 1)
					{
						remaining.Sort((a, b) => a.Count.CompareTo(b.Count));
						for (int i = 0; i < remaining.Count - 1; i++)
						{
							Polygon first = remaining[i];
							for (int j = i + 1; j < remaining.Count; j++)
							{
								Polygon second = remaining[j];
								SplitSharedEdges(ref first, ref second);
								remaining[j] = second;
								remaining[i] = first;
							}
						}
						remaining = MergeTouching(Roofs, remaining.ToList());
					}
					if (remaining != null && remaining.Count > 0) result.AddRange(remaining);
				}
				return result;
			}

			/// <summary>
			/// Returns the index of the first vertex within 5 units of the point, or -1 if there is
			/// none.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private int FindVertexIndex(Polygon polygon, Point2d point)
			{
				for (int i = 0; i < polygon.Count; i++)
				{
					if (GeometryHelpers.IsNear2d(polygon[i], point, 5)) return i;
				}
				return -1;
			}

			/// <summary>
			/// Inserts vertices so that two polygons share vertices along nearly collinear edges.
			/// The edges count when |cos| is at least 0.997 and the gap is at most 5. For edge
			/// (0,0)-(100,0) of a and edge (30,2)-(130,2) of b, the offsets are 30 and 130, so
			/// (30,0) is inserted into a.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void SplitSharedEdges(ref Polygon a, ref Polygon b)
			{
				var firstPoints = a.ToList();
				var secondPoints = b.ToList();
				for (int i = 0; i < firstPoints.Count; i++)
				{
					int next = i == firstPoints.Count - 1 ? 0 : i + 1;
					Point2d start = firstPoints[i];
					Point2d end = firstPoints[next];
					Vector2d edge = end - start;
					Vector2d direction = edge.Normal();
					double length = edge.Length();
					for (int j = 0; j < secondPoints.Count; j++)
					{
						int otherNext = j == secondPoints.Count - 1 ? 0 : j + 1;
						Point2d otherStart = secondPoints[j];
						Point2d otherEnd = secondPoints[otherNext];
						Vector2d otherDirection = (otherEnd - otherStart).Normal();
						if (Math.Abs(otherDirection * direction) < 0.997 || Math.Abs(otherDirection.Rotate90() * (otherStart - start)) > 5)
						{
							continue;
						}
						double startOffset = direction * (otherStart - start);
						double endOffset = direction * (otherEnd - start);
						// Edges of b lying wholly before the start or wholly past the end of a's
						// edge, beyond a 1-unit margin, are skipped.
						if (startOffset < 1 && endOffset < 1) continue;
						if (startOffset > length + 1 && endOffset > length + 1) continue;
						bool changed = false;
						if (startOffset > 1 && startOffset < length - 1)
						{
							firstPoints.Insert(next, start + direction * startOffset);
							if (endOffset > 0 && endOffset < length - 1)
							{
								// The point inserted into b is the projection of a's edge start
								// onto b's line.
								secondPoints.Insert(otherNext, otherStart + otherDirection * (start - otherStart) * otherDirection);
							}
							changed = true;
						}
						if (endOffset > 1 && endOffset < length - 1)
						{
							firstPoints.Insert(next, start + direction * endOffset);
							if (startOffset < 0)
							{
								secondPoints.Insert(otherNext, otherStart + otherDirection * (start - otherStart) * otherDirection);
							}
							changed = true;
						}
						if (changed)
						{
							// After any insertion the indices have shifted, so the scan of a
							// restarts from its first edge.
							i = -1;
							break;
						}
					}
				}
				a = new Polygon(firstPoints);
				b = new Polygon(secondPoints);
			}

			/// <summary>
			/// Joins each polygon with the first other polygon having a vertex within 2 units of
			/// one of its vertices. The run of neighbouring vertices that also lie on the other
			/// polygon (within 5 units) is replaced by the other polygon's remaining vertices, the
			/// other polygon is dropped, and the merged polygon is examined again.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private PolygonList MergeTouching(List<UtilityRooFing> roos, List<Polygon> pol)
			{
				for (int i = 0; i < pol.Count; i++)
				{
					Polygon polygon = pol[i];
					for (int j = 0; j < polygon.Count; j++)
					{
						Point2d pt = polygon[j];
						var touching = pol
							.Where(F => !F.Equals(polygon) && F.Count(FF => GeometryHelpers.IsNear2d(FF, pt, 2)) > 0)
							.ToList();
						if (touching == null || touching.Count == 0)
						{
							continue;
						}
						Polygon other = touching[0];
						int first = j;
						int last = j;
						var indices = new List<int>() { FindVertexIndex(other, pt) };
						// When the touching vertex is index 0, the run is extended backwards
						// through the polygon's last vertices.
						if (first == 0)
						{
							first = polygon.Count;
							while (true)
							{
								int previous = first - (first == 0 ? 0 : 1);
								int index = FindVertexIndex(other, polygon[previous]);
								if (index == -1 || first == 0)
								{
									break;
								}
								indices.Insert(0, index);
								first = previous;
							}
						}
						if (last < polygon.Count - 1)
						{
							last++;
							while (true)
							{
								if (last == polygon.Count)
								{
									break;
								}
								int index = FindVertexIndex(other, polygon[last]);
								if (index == -1)
								{
									break;
								}
								indices.Add(index);
								last++;
							}
						}
						int span = last - first;
						// A single shared step is not enough to merge.
						if (span == 1) continue;
						// A negative span means the run wraps past the end; the tail from first
						// onward is cut off and splicing starts at index 0.
						if (span < 0)
						{
							while (polygon.Count > first)
							{
								polygon.RemoveAt(polygon.Count - 1);
							}
							first = 0;
						}
						int insertAt = first;
						int remainingCount = indices.Count;
						while (remainingCount > 0 && first < polygon.Count)
						{
							if (first == last - 1)
							{
								break;
							}
							polygon.RemoveAt(first);
							remainingCount--;
						}
						int current = indices.Last();
						int stop = indices[0];
						// The walk moves away from indices[0] and wraps, so it goes round the far
						// side of the other polygon. With 6 vertices, current 1 and stop 4, it
						// inserts 1, 0, 5, 4, skipping 2 and 3. Every insert goes at insertAt, so
						// they end up in the order 4, 5, 0, 1.
						int step = current < stop ? -1 : 1;
						while (true)
						{
							polygon.Insert(insertAt, other[current]);
							if (current == stop)
							{
								break;
							}
							current += step;
							if (current == -1) current = other.Count - 1;
							if (current == other.Count) current = 0;
						}
						pol.Remove(other);
						// The polygon index steps back so the merged polygon is scanned again from
						// its first vertex.
						i--;
						break;
					}
				}
				var result = new PolygonList();
				pol.ForEach(F => result.Add(F));
				return result;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void RemovePending(Tuple<List<Point3d>, UtilityRooFing> F)
			{
				pending.Remove(F);
			}
		}
	}
}
