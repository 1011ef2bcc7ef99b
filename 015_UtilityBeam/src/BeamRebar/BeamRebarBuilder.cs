/*
 * Sorts bar entities into row groups by bar category and hands them back either in place or
 * stacked downward one group at a time. AddEntity sends each bar, by its barType, to the top,
 * side, haunch or bottom list and then into the first group whose first bar shares its Row. Rings
 * go to a separate list. CollectEntities returns only bars, in the order top, haunch, side,
 * bottom. CollectMovedEntities shifts each group by a running offset, so the constructor must
 * first set MoveDistance and VerClass.TertiaryLoadValue.
 */
using System.Collections.Generic;
using Grand;
using Snow;
using UtilityBeam;
using static System.Math;
namespace BeamRebar
{
	class BeamRebarBuilder
	{
		RebarCollection collection;
		/// <summary>
		/// Static, so every builder and every CollectMovedEntities call reads and advances the same
		/// offset.
		/// </summary>
		internal static double MoveDistance;
		RooBound2d bound;
		internal BeamRebarBuilder(RooBound2d roomBound)
		{
collection = null;
bound = new RooBound2d();
bound = roomBound;
collection = new RebarCollection();
// Start offset is the distance of the bound's MinY from 800, e.g. MinY 300 gives 500.
MoveDistance = Abs(bound.MinY - 800);
// Step added after each group: 1200 for an error bound, otherwise the bound's height, e.g. MinY
// 300 and MaxY 900 give 600.
VerClass.TertiaryLoadValue =  bound.IsError ? 1200 : Abs(bound.MaxY - bound.MinY);
		}
		internal void AddEntity(Entity entity)
		{
collection.AddEntity(entity);
		}
		internal List<Entity> GetEntities()
		{
return collection.CollectEntities();
		}
		internal List<Entity> GetMovedEntities()
		{
return collection.CollectMovedEntities();
		}
		class RebarCollection
		{
			List<RebarGroup> topGroups;
			List<RebarGroup> sideGroups;
			List<RebarGroup> haunchGroups;
			List<RebarGroup> bottomGroups;
			List<PingRingJinView> rings;
			/// <summary>
			/// Creates the matching list on first use; a type not listed here yields null.
			/// </summary>
			List<RebarGroup> GetGroupList(BeamGangJinType type)
			{
List<RebarGroup> result = null;
switch (type) {
								case BeamGangJinType.架立筋:
case BeamGangJinType.上部筋:
								{
if (topGroups == null) topGroups = new List<RebarGroup>();
result = topGroups;
break;
}
								case BeamGangJinType.左腰筋:
case BeamGangJinType.右腰筋:
								{
if (sideGroups == null) sideGroups = new List<RebarGroup>();
result = sideGroups;
break;
}
								case BeamGangJinType.上加腋筋:
case BeamGangJinType.下加腋筋:
case BeamGangJinType.垂直加腋筋:
								{
if (haunchGroups == null) haunchGroups = new List<RebarGroup>();
result = haunchGroups;
break;
}
								case BeamGangJinType.下部筋:
								{
if (bottomGroups == null) bottomGroups = new List<RebarGroup>();
result = bottomGroups;
break;
}
				}
return result;
			}
			internal void AddRing(PingRingJinView ring)
			{
if ((object)ring == null) return;
if (rings == null) rings = new List<PingRingJinView>();
rings.Add(ring);
			}
			internal void AddEntity(Entity entity)
			{
if (entity is PingGangJinView)
{
PingGangJinView bar = (PingGangJinView)entity;
List<RebarGroup> groups = GetGroupList(bar.barType);
foreach (RebarGroup group in groups)
{
// The first group whose row matches takes the bar; otherwise a new group starts below.
if (group.TryAddBar(bar)) return;
}
groups.Add(new RebarGroup(bar));
}
else if (entity is PingRingJinView)
{
if (rings == null) rings = new List<PingRingJinView>();
rings.Add(entity as PingRingJinView);
}
			}
			internal List<Entity> CollectEntities()
			{
List<Entity> calcEnts = new List<Entity>();
System.Action<List<RebarGroup>> collect = (dataList) =>
{
foreach (var item in dataList)
{
calcEnts.AddRange(item.Bars);
}
};
if (topGroups != null) collect(topGroups);
if (haunchGroups != null) collect(haunchGroups);
if (sideGroups != null) collect(sideGroups);
if (bottomGroups != null) collect(bottomGroups);
return calcEnts;
			}
			internal List<Entity> CollectMovedEntities()
			{
Vector3d moveVec = new Vector3d(0, -1, 0);
List<Entity> calcEnts = new List<Entity>();
System.Action<List<RebarGroup>> collect = (dataList) =>
{
foreach (var item in dataList)
{
item.MoveBy(moveVec * BeamRebarBuilder.MoveDistance);
// With start 500 and step 600, the first group moves down 500 and the second 1100.
BeamRebarBuilder.MoveDistance += VerClass.TertiaryLoadValue;
calcEnts.AddRange(item.Bars);
}
};
if (topGroups != null) collect(topGroups);
if (haunchGroups != null) collect(haunchGroups);
if (sideGroups != null) collect(sideGroups);
if (bottomGroups != null) collect(bottomGroups);
if (rings != null)
{
foreach (PingRingJinView ring in rings)
{
// Every ring gets the same offset, the one reached after all groups, measured from the origin.
ring.MovePoint = default(Point3d) + moveVec * BeamRebarBuilder.MoveDistance;
calcEnts.Add(ring);
}
}
return calcEnts;
			}
		}
		class RebarGroup
		{
			internal List<PingGangJinView> Bars;
			internal RebarGroup(PingGangJinView bar)
			{
Bars = new List<PingGangJinView>();
Bars.Add(bar);
			}
			internal bool TryAddBar(PingGangJinView bar)
			{
int count = Bars.Count;
if (count == 0 || count > 0 && Bars[0].Row == bar.Row)
{
Bars.Add(bar);
return true;
}
else return false;
			}
			internal void MoveBy(Vector3d moveVec)
			{
Bars.ForEach(F => F.SetMovePoint(moveVec));
			}
		}
	}
}
