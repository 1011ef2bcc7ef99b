/*
 * Holds the drawing entities of one beam (rebar and ring views, lines, text and dimensions), saves
 * and loads them through a SnowFile stream, compares the rebars of two beams and writes a beam's
 * rebar rows into a BookOutput. Entities come in through AddEntity, AddEntities, SetEntities or
 * ReadFrom, and every query and book method reads that same list, while BeamView supplies the
 * pillars, ridges, naming and quantity. BuildBeamBooks puts a set of beams in order and hands each
 * one to BuildNormalBook, BuildZheBook or BuildRooBook according to its BeamType. Each build
 * method sends the book only when it created the book itself. Static helpers search an Editor for
 * views of one kind or at a point, and BuildExtraData and ParseGarvoria pack a beam into a
 * compressed string and rebuild it from one. The nested grouper and sorter classes merge equal
 * bars into groups and put them in order before each group is written.
 */
namespace BeamRebarDrawing
{
	using Grand;
	using Snow;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using UtilityBeam;
	using BookLayout;
	using BeamProfiles;
	using BeamSettings;
	
	/// <summary>
	/// An instance is bound to one BeamView when it is constructed. BuildBeamBooks reaches it
	/// through a RooGarvoria's editor field and may point BeamView at a copy of that beam.
	/// </summary>
	internal class BeamDrawing2
	{
		// Fields
		internal static readonly string DefaultBookName;
		
		/// <summary>
		/// Supplies the beam number, name, quantity (GarvoriaSL), length text and the ridge and
		/// pillar entities that every book method uses. BuildBeamBooks may point it at a copied
		/// RooGarvoria.
		/// </summary>
		internal UtilityViewBase BeamView;
		
		/// <summary>
		/// Stays null unless ReadFrom finds its flag set or another caller assigns it. When it is
		/// set, WriteTo saves it after the entities, BuildExtraData packs it instead of BeamView,
		/// and BuildBeamBooks builds the normal book from it.
		/// </summary>
		internal UtilityViewBase SplitBeam;
		
		/// <summary>
		/// May stay null until AddEntity, AddEntities, SetEntities or ReadFrom runs. GetEntities
		/// hides the null by returning a fresh empty list.
		/// </summary>
		private List<Entity> entities;
		
		/// <summary>
		/// Chooses which book BuildBeamBooks writes, and WriteTo saves it as a uint32. The value
		/// 未知, the constructor default, means no book is written.
		/// </summary>
		internal IGarvoriaType BeamType;

		/// <summary>
		/// The index of a type in this array is the one-byte code that WriteTo stores before each
		/// entity and that ReadFrom uses to create it. Reordering or removing entries therefore
		/// changes how saved streams are read, and types not listed here are left out on save.
		/// </summary>
		internal static readonly Type[] EntityTypes;
		
		// Methods
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		static BeamDrawing2()
		{
			// Looked up once from the string table and used as the book name whenever a build
			// method has to create its own BookOutput.
			DefaultBookName = StringResources.StringTable.GetString2(40166);
			EntityTypes = new Type[]
			{
				typeof(ChangGangJinView),
				typeof(RingJinView),
				typeof(BaseGangJinView),
				typeof(ReferenceLine),
				typeof(UtilityBeam.PartitionLine),
				typeof(PingRingJinView),
				typeof(PingGangJinView),
				typeof(RooGangJinGroupView),
				typeof(RooRingJinView),
				typeof(DbMText),
				typeof(XieLaEntity),
				typeof(AcDimLinear),
				typeof(AcDimAligned)
			};
		}
		
		/// <summary>
		/// Returns the first FocusEntityA in list order, or null when the list is null, empty or
		/// holds none.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal FocusEntityA GetFocusEntity()
		{
			if ((this.entities == null) || (this.entities.Count == 0))
            {
				return null;
            }

			List<Entity> list = (from F in this.entities
				where F is FocusEntityA
				select F).ToList();
			if (list.Count != 0)
            {
				return (FocusEntityA)list[0];
            }

			return null;
		}
		
		/// <summary>
		/// Leaves BeamType at 未知, so BuildBeamBooks writes no book for this drawing until BeamType
		/// is set or read from a stream.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal BeamDrawing2(UtilityViewBase a)
		{
			BeamView = null;
			SplitBeam = null;
			entities = null;
			BeamType = IGarvoriaType.未知;
			BeamView = a;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal BeamDrawing2(UtilityViewBase a, IGarvoriaType b)
		{
			BeamView = null;
			SplitBeam = null;
			entities = null;
			BeamType = IGarvoriaType.未知;
			BeamView = a;
			BeamType = b;
		}
		
		/// <summary>
		/// When the list is null or empty, a new empty list is returned, so adding to it does not
		/// change this drawing. Otherwise the live list is returned, and changes to it do change
		/// the drawing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal List<Entity> GetEntities()
		{
			if ((this.entities == null) || (this.entities.Count == 0))
            {
				return new List<Entity>();
            }
			return this.entities;
		}
		
		/// <summary>
		/// Stores the caller's list itself, so later changes made through either reference are
		/// shared. A null value is accepted and reads as empty.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetEntities(List<Entity> value)
		{
			this.entities = value;
		}
		
		/// <summary>
		/// Only 水平折梁 and 屋面折梁 gather bounds, and any other type returns a default RooBound2d. In
		/// the 水平折梁 case, every ZhePillarView and ZheRidgeView widens one shared bound.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal RooBound2d ComputeBound(IGarvoriaType a)
		{
			if (a == IGarvoriaType.水平折梁)
			{
				var boundArray = new RooBound2d();
				foreach (var item in this.GetEntities())
				{
					if (item is ZhePillarView)
                    {
						((ZhePillarView)item).ExpandBoundary(ref boundArray);
                    }
					else if (item is ZheRidgeView)
                    {
						((ZheRidgeView)item).MergeBounds(ref boundArray);
                    }
				}
				return boundArray;
			}
			if (a == IGarvoriaType.屋面折梁)
			{
				// In the 屋面折梁 case, RooRidgeView.MergeBounds fills two bounds. The Y range of the
				// first becomes the result's X range and the Y range of the second becomes its Y
				// range. A bound still flagged IsError leaves that axis of the result at its
				// default.
				var boundArray2 = new RooBound2d[]
				{
					new RooBound2d(),
					new RooBound2d()
				};
				foreach (var item2 in this.GetEntities())
				{
					if (item2 is RooRidgeView)
                    {
						(item2 as RooRidgeView).MergeBounds(boundArray2);
                    }
				}
				RooBound2d result = new RooBound2d();
				if (!boundArray2[0].IsError)
				{
					result.MaxX = boundArray2[0].MaxY;
					result.MinX = boundArray2[0].MinY;
				}
				if (!boundArray2[1].IsError)
				{
					result.MaxY = boundArray2[1].MaxY;
					result.MinY = boundArray2[1].MinY;
				}
				return result;
			}
			return new RooBound2d();
		}
		
		/// <summary>
		/// Creates the list on first use, so this works on a drawing whose list is still null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void AddEntity(Entity a)
		{
			if (this.entities == null)
            {
				this.entities = new List<Entity>();
            }
			this.entities.Add(a);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void AddEntities(List<Entity> data)
		{
			if (this.entities == null)
            {
				this.entities = new List<Entity>();
            }
			this.entities.AddRange(data);
		}
		
		/// <summary>
		/// Reads the layout WriteTo produces: a leading byte that is discarded, the beam type as
		/// uint32, an entity count, then a type code byte and the entity's own data for each
		/// entity, and finally a flag for the split beam. The existing list is replaced, not
		/// appended to.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ReadFrom(SnowFile a)
		{
			a.ReadByte();
			this.BeamType = (IGarvoriaType)a.ReadUInt32();
			int num2 = a.ReadInt32();
			this.entities = new List<Entity>();
			while (num2 > 0)
			{
				num2--;
				int num3 = a.ReadByte();
				// The code byte indexes EntityTypes, so a code outside the array throws. Each
				// listed type must also have a public parameterless constructor for Activator to
				// use.
				Entity entity = (Entity)Activator.CreateInstance(EntityTypes[num3]);
				entity.ReadFiele(a);
				this.entities.Add(entity);
				// The sub-entities of a group are added right after it and are not read from the
				// stream; they are rebuilt from the group on every load.
				if (entity is RooGangJinGroupView)
				{
					this.entities.AddRange((entity as RooGangJinGroupView).CreateSubEntities());
				}
			}
			// When the flag is set, a new RooGarvoria is created and reads itself from the rest of
			// the stream.
			if (a.ReadBool())
			{
				this.SplitBeam = new RooGarvoria();
				this.SplitBeam.ReadFiele(a);
			}
		}
		
		/// <summary>
		/// Writes the layout ReadFrom expects. The entity count is not known in advance because
		/// unlisted types are skipped, so a placeholder count is written first and corrected
		/// afterwards.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void WriteTo(SnowFile a)
		{
			a.WriteByte(0);
			a.WriteUInt32((uint)BeamType);
			// Remembers where the count sits so it can be overwritten once the loop has counted
			// the entities actually written.
			long position = a.Position;
			int num = (this.entities == null) ? 0 : this.entities.Count;
			a.WriteInt32(num);
			int num2 = 0;
			for (int i = 0; i < num; i++)
			{
				// Matching uses the exact runtime type, so an entity whose type is not in
				// EntityTypes, including a subclass of a listed type, gets -1 and is left out of
				// the stream. Example: five entities with one unlisted type give a placeholder of
				// 5 that is corrected to 4.
				int num3 = Array.IndexOf(EntityTypes, this.entities[i].GetType());
				if (num3 >= 0)
				{
					num2++;
					a.WriteByte((byte)num3);
					this.entities[i].WriteFiele(a);
				}
			}
			// Seeks back, writes the real count, then returns to the end so that the split-beam
			// flag follows the last entity.
			long position2 = a.Position;
			a.Position = position;
			a.WriteInt32(num2);
			a.Position = position2;
			bool flag = this.SplitBeam != null;
			a.WriteBool(flag);
			if (flag)
            {
				this.SplitBeam.WriteFiele(a);
            }
		}
		
		/// <summary>
		/// Sets needsUpdate to false on the data of every PillarView and RidgeView in the list.
		/// Nothing happens when the list is null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ClearSelectionFlags()
		{
			if (this.entities == null)
            {
				return;
            }
			(from F in this.entities
			where F is PillarView || F is RidgeView
			select F).ToList<Entity>().ForEach(delegate(Entity F)
			{
				if (F is PillarView)
				{
					(F as PillarView).PillarData.needsUpdate = false;
				}
				else if (F is RidgeView)
				{
					(F as RidgeView).ridge.needsUpdate = false;
				}
			});
		}
		
		/// <summary>
		/// Returns, in list order, the RooGangJinView entries whose Group equals the given group.
		/// The entity list must not be null here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal List<RooGangJinView> FindGangJinsOf(RooGangJinGroupView a)
		{
			List<RooGangJinView> list = new List<RooGangJinView>();
			foreach (Entity entity in this.entities)
			{
				if (entity is RooGangJinView)
				{
					RooGangJinView rooGangJinView = (RooGangJinView)entity;
					if (rooGangJinView.Group.Equals(a))
					{
						list.Add(rooGangJinView);
					}
				}
			}
			return list;
		}
		
		/// <summary>
		/// Visits every entity the editor walks and keeps the RingJinView ones in visit order. The
		/// other Collect helpers below follow the same pattern for other view types.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static List<RingJinView> CollectRingJins(Editor a)
		{
			List<RingJinView> ringList = new List<RingJinView>();
			a.ForEach(delegate(Entity F)
			{
				if (F is RingJinView)
				{
					ringList.Add(F as RingJinView);
				}
			});
			return ringList;
		}
		
		/// <summary>
		/// Two drawings match when they hold the same number of ChangGangJinView bars, none of them
		/// typed 未知, the same rings counted with repeats, and the same bars counted with repeats
		/// for each of the four bar types. The first failed check returns false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool SameRebarsAs(BeamDrawing2 a)
		{
			List<ChangGangJinView> list = (from F in this.GetEntities()
			where F is ChangGangJinView
			select F).Cast<ChangGangJinView>().ToList<ChangGangJinView>();
			List<ChangGangJinView> list2 = (from F in a.GetEntities()
			where F is ChangGangJinView
			select F).Cast<ChangGangJinView>().ToList<ChangGangJinView>();
			if (list.Count != list2.Count)
            {
				return false;
            }
			if ((from F in list
			where F.barType == BeamGangJinType.未知
			select F).Count<ChangGangJinView>() > 0)
            {
				return false;
            }
			if ((from F in list2
			where F.barType == BeamGangJinType.未知
			select F).Count<ChangGangJinView>() > 0)
            {
				return false;
            }
			List<RingJinView> list3 = (from F in this.GetEntities()
			where F is RingJinView
			select F).Cast<RingJinView>().ToList<RingJinView>();
			List<RingJinView> list4 = (from F in a.GetEntities()
			where F is RingJinView
			select F).Cast<RingJinView>().ToList<RingJinView>();
			if (list3.Count != list4.Count)
            {
				return false;
            }
			// Each ring here must find an equal ring in the other list that has not been used yet,
			// and the match is removed from both lists. The i-- keeps i at 0, so the loop ends
			// when this list is empty. Example: rings A,A against A,B: the first A takes A, the
			// second A finds only B, and the method returns false.
			for (int i = 0; i < list3.Count; i++)
			{
				bool flag = false;
				for (int j = 0; j < list4.Count; j++)
				{
					flag = list3[i].RingData.IsSameAs(list4[j].RingData);
					if (flag)
					{
						list4.RemoveAt(j);
						break;
					}
				}
				if (flag)
				{
					list3.RemoveAt(i--);
				}
				else
				{
					return false;
				}
			}
			// The four bar types are compared one at a time. SameBars empties the lists it is
			// given, so a fresh pair of lists is built for each type.
			List<ChangGangJinView> left = (from F in list
			where F.barType == BeamGangJinType.上部筋
			select F).ToList<ChangGangJinView>();
			List<ChangGangJinView> right = (from F in list2
			where F.barType == BeamGangJinType.上部筋
			select F).ToList<ChangGangJinView>();
			if (!this.SameBars(left, right))
            {
				return false;
            }
			left = (from F in list
			where F.barType == BeamGangJinType.下部筋
			select F).ToList<ChangGangJinView>();
			right = (from F in list2
			where F.barType == BeamGangJinType.下部筋
			select F).ToList<ChangGangJinView>();
			if (!this.SameBars(left, right))
            {
				return false;
            }
			left = (from F in list
			where F.barType == BeamGangJinType.左腰筋
			select F).ToList<ChangGangJinView>();
			right = (from F in list2
			where F.barType == BeamGangJinType.左腰筋
			select F).ToList<ChangGangJinView>();
			if (!this.SameBars(left, right))
            {
				return false;
            }
			left = (from F in list
			where F.barType == BeamGangJinType.右腰筋
			select F).ToList<ChangGangJinView>();
			right = (from F in list2
			where F.barType == BeamGangJinType.右腰筋
			select F).ToList<ChangGangJinView>();
			return this.SameBars(left, right);
		}
		
		/// <summary>
		/// Compares two bar lists with IsSameBar, counting repeats: each left bar removes the first
		/// unused equal bar from the right list, and a left bar with no partner returns false. Both
		/// lists are emptied on a full match, so the final count check then compares 0 with 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool SameBars(List<ChangGangJinView> left, List<ChangGangJinView> right)
		{
			if (left.Count != right.Count)
            {
				return false;
            }
			for (int i = 0; i < left.Count; i++)
			{
				bool flag = false;
				for (int j = 0; j < right.Count; j++)
				{
					flag = left[i].IsSameBar(right[j]);
					if (flag)
					{
						right.RemoveAt(j);
						break;
					}
				}
				if (flag)
				{
					left.RemoveAt(i--);
				}
				else
				{
					return false;
				}
			}
			return right.Count == left.Count;
		}
		
		/// <summary>
		/// Keeps the first FocusEntity the editor visits, since later ones fail the null check, and
		/// returns its View, or null when there is none.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static UtilityViewBase FindFocus(Editor a)
		{
			FocusEntity focus = null;
			a.ForEach(delegate(Entity F)
			{
				if (focus == null && F is FocusEntity)
				{
					focus = (F as FocusEntity);
				}
			});
			if (focus == null)
			{
				return null;
			}
			return focus.View;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static List<RidgeView> CollectRidges(Editor a)
		{
			List<RidgeView> datas = new List<RidgeView>();
			a.ForEach(delegate(Entity F)
			{
				if (F is RidgeView)
				{
					datas.Add(F as RidgeView);
				}
			});
			return datas;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static List<PillarView> CollectPillars(Editor a)
		{
			List<PillarView> datas = new List<PillarView>();
			a.ForEach(delegate(Entity F)
			{
				if (F is PillarView)
				{
					datas.Add(F as PillarView);
				}
			});
			return datas;
		}
		
		/// <summary>
		/// Returns the first ZheRidgeView whose outline holds the point. The outline walks the
		/// first point array forward and the second backward, which closes the two edges into one
		/// polygon. Any non-zero PointInPolygon result counts as a hit.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ZheRidgeView FindZheRidgeAt(Editor a, Point2d b)
		{
			ZheRidgeView data = null;
			a.ForEach(delegate(Entity F)
			{
				if (F is ZheRidgeView && data == null)
				{
					ZheRidgeView zheRidgeView = F as ZheRidgeView;
					List<Point2d[]> list = zheRidgeView.Points();
					List<Point2d> list2 = list[0].ToList<Point2d>();
					List<Point2d> list3 = list[1].ToList<Point2d>();
					list3.Reverse();
					list2.AddRange(list3);
					if (new Snow.Polygon(list2).PointInPolygon(b) != 0)
					{
						data = zheRidgeView;
					}
				}
			});
			return data;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static List<RooRidgeView> CollectRooRidges(Editor a)
		{
			List<RooRidgeView> datas = new List<RooRidgeView>();
			a.ForEach(delegate(Entity F)
			{
				if (F is RooRidgeView)
				{
					datas.Add(F as RooRidgeView);
				}
			});
			return datas;
		}
		
		/// <summary>
		/// Returns the RidgeEdge profile of the first RooRidgeView whose outline bounds hold the
		/// point within a tolerance of 5.0, or null if none does. The entity list must not be null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal BeamProfile HitTestRidgeAnchor(Point2d a)
		{
			foreach (Entity entity in this.entities)
			{
				if (entity is RooRidgeView)
				{
					RooRidgeView rooRidgeView = (RooRidgeView)entity;
					if (rooRidgeView.GetOutlineBounds().InSide(new double[]
					{
						a.X,
						a.Y
					}, 5.0))
					{
						return rooRidgeView.beamData.beamModel.RidgeEdge;
					}
				}
			}
			return null;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static List<RooPillarView> CollectRooPillars(Editor a)
		{
			List<RooPillarView> datas = new List<RooPillarView>();
			a.ForEach(delegate(Entity F)
			{
				if (F is RooPillarView)
				{
					datas.Add(F as RooPillarView);
				}
			});
			return datas;
		}
		
		/// <summary>
		/// Uses the same polygon test as FindZheRidgeAt, with the outline taken from BuildOutline.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RooRidgeView FindRooRidgeAt(Editor a, Point2d b)
		{
			RooRidgeView data = null;
			a.ForEach(delegate(Entity F)
			{
				if (F is RooRidgeView && data == null)
				{
					RooRidgeView rooRidgeView = F as RooRidgeView;
					List<Point2d[]> list = rooRidgeView.BuildOutline();
					List<Point2d> list2 = list[0].ToList<Point2d>();
					List<Point2d> list3 = list[1].ToList<Point2d>();
					list3.Reverse();
					list2.AddRange(list3);
					if (new Snow.Polygon(list2).PointInPolygon(b) != 0)
					{
						data = rooRidgeView;
					}
				}
			});
			return data;
		}
		
		/// <summary>
		/// Returns the Ridge data of each RidgeView in list order, or a new empty list when there
		/// are no entities.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal List<UtilityBeam.Ridge> GetRidges()
		{
			if ((this.entities == null) || (this.entities.Count == 0))
            {
				return new List<UtilityBeam.Ridge>();
            }
			return (from F in this.entities
			where F is RidgeView
			select F).Cast<RidgeView>().Select((RidgeView F) => F.ridge).ToList<UtilityBeam.Ridge>();
		}
		
		/// <summary>
		/// Writes the 屋面折梁 book. It sets a title naming the end pillars, exports each merged rebar
		/// group in the order the settings give for bar types, then adds the ring rows. The ridges
		/// from BeamView are sorted by position, and both ridges[0] and the last ridge are read, so
		/// the view must hold at least one RooRidgeView.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void BuildRooBook(BookOutput a = null)
		{
			List<Entity> garvoriaDataEntity = this.BeamView.GetGarvoriaDataEntity(IGarvoriaType.屋面折梁);
			List<RooGangJinGroupView> list = (from F in this.GetEntities()
			where F is RooGangJinGroupView
			select F).Cast<RooGangJinGroupView>().ToList<RooGangJinGroupView>();
			// The rings are copied before export, so exporting does not change the drawing's own
			// ring entities.
			List<RooRingJinView> list2 = (from F in this.GetEntities()
			where F is RooRingJinView
			select (RooRingJinView)F.Copy()).ToList<RooRingJinView>();
			string[] array = GeometryHelpers.Setup.GetBookBarOrder();
			List<RooPillarView> pillars = (from F in garvoriaDataEntity
			where F is RooPillarView
			select (RooPillarView)F into F
			orderby F.pillarData.Position
			select F).ToList<RooPillarView>();
			List<RooRidgeView> ridges = (from F in garvoriaDataEntity
			where F is RooRidgeView
			select (RooRidgeView)F into F
			orderby F.beamData.Position
			select F).ToList<RooRidgeView>();
			BookOutput bookOut = ((a != null) ? a : new BookOutput(BeamDrawing2.DefaultBookName));
			string text = "";
			UtilityBeam.Pillar pillar = null;
			// The title starts at the leftmost element of the first ridge, or at that element's
			// RightPillar when the element is a ridge. The end mirrors this using FindRightmost
			// and LeftPillar.
			UtilityBeam.RooBase rooBase = ridges[0].beamData.FindLeftmost();
			if (rooBase is UtilityBeam.Pillar)
			{
				pillar = (UtilityBeam.Pillar)rooBase;
			}
			else
			{
				pillar = (rooBase as UtilityBeam.Ridge).RightPillar;
			}
			text += pillar.ZhouHao;
			rooBase = ridges[ridges.Count - 1].beamData.FindRightmost();
			if (rooBase is UtilityBeam.Pillar)
			{
				pillar = (UtilityBeam.Pillar)rooBase;
			}
			else
			{
				pillar = (rooBase as UtilityBeam.Ridge).LeftPillar;
			}
			text = text + "   至   " + pillar.ZhouHao;
			bookOut.Name = this.BeamView.BianHao + this.BeamView.GarvoriaName + "（屋面折梁：" + text + "）";
			// ExtraData is the beam packed by BuildExtraData, with BeamView's length text built in
			// mode 1.
			bookOut.ExtraData = this.BuildExtraData(this.BeamView.FormatLengthText(null, 1));
			// Writes one group. A group whose first member is typed 未知 is labelled ●. Otherwise
			// the labels of members that return both parts are joined: the first such member gives
			// parts 0 and 1, and each later one a comma and part 1. A remark on the first member
			// follows a semicolon, and the count is the members' summed BarCount.
			Action<List<RooGangJinGroupView>> writeGroup = delegate(List<RooGangJinGroupView> F)
			{
				string str = "●";
				if (F[0].rebarType != BeamGangJinType.未知)
				{
					str = null;
					for (int j = 0; j < F.Count; j++)
					{
						string[] labels = F[j].BuildLabels(pillars, ridges);
						if (labels != null && labels[1] != null && labels[0] != null)
						{
							if (str == null)
                            {
								str = labels[0];
                            }
							else
                            {
								str += "，";
                            }
							str += labels[1];
						}
					}
				}
				str += ((!string.IsNullOrEmpty(F[0].BeiZhu)) ? ("；" + F[0].BeiZhu) : "");
				F[0].ExportToBook(bookOut, F.Count, str, F.Sum((RooGangJinGroupView L) => L.BarCount), this.BeamView.GarvoriaSL);
			};
			// Each entry of the bar order selects the groups of one base type. An entry that
			// matches none of the four names leaves the list empty and writes nothing. The grouper
			// merges equal groups before they are written.
			for (int i = 0; i < array.Length; i++)
			{
				List<RooGangJinGroupView> list3 = new List<RooGangJinGroupView>();
				string a2;
				if ((a2 = array[i]) != null)
				{
					if (!(a2 == "上部筋"))
					{
						if (!(a2 == "下部筋"))
						{
							if (!(a2 == "左腰筋"))
							{
								if (a2 == "右腰筋")
								{
									list3 = (from F in list
									where F.GetBaseType() == BeamGangJinType.未知
									select F).ToList<RooGangJinGroupView>();
								}
							}
							else
							{
								list3 = (from F in list
								where F.GetBaseType() == BeamGangJinType.左腰筋
								select F).ToList<RooGangJinGroupView>();
							}
						}
						else
						{
							list3 = (from F in list
							where F.GetBaseType() == BeamGangJinType.下部筋
							select F).ToList<RooGangJinGroupView>();
						}
					}
					else
					{
						list3 = (from F in list
						where F.GetBaseType() == BeamGangJinType.上部筋
						select F).ToList<RooGangJinGroupView>();
					}
				}
				RooGangJinGrouper grouper = new RooGangJinGrouper();
				list3.ForEach(grouper.AddGroup);
				grouper.Groups.ForEach(writeGroup);
			}
			BookLayoutWriter writer = new BookLayoutWriter();
			list2.ForEach(delegate(RooRingJinView F)
			{
				F.ExportToBook(writer, ridges, this.BeamView.GarvoriaSL);
			});
			// The ring rows are gathered in the writer first and added to the book in one call.
			writer.WriteTextItems(bookOut);
			// A book passed in by the caller is left open for more beams; only a book created here
			// is sent out.
			if (a == null)
			{
				bookOut.SendOut();
			}
		}
		
		/// <summary>
		/// Follows the same steps as BuildRooBook for a 水平折梁 beam. It uses PingGangJinView bars,
		/// PingRingJinView rings, ZhePillarView and ZheRidgeView, and builds the length text in
		/// mode 0 instead of 1. At least one ZheRidgeView must exist.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void BuildZheBook(BookOutput a = null)
		{
			List<Entity> garvoriaDataEntity = this.BeamView.GetGarvoriaDataEntity(IGarvoriaType.水平折梁);
			List<PingGangJinView> list = (from F in this.GetEntities()
			where F is PingGangJinView
			select F).Cast<PingGangJinView>().ToList<PingGangJinView>();
			List<PingRingJinView> list2 = (from F in this.GetEntities()
			where F is PingRingJinView
			select (PingRingJinView)F.Copy()).ToList<PingRingJinView>();
			string[] array = GeometryHelpers.Setup.GetBookBarOrder();
			List<ZhePillarView> pillars = (from F in garvoriaDataEntity
			where F is ZhePillarView
			select (ZhePillarView)F into F
			orderby F.PillarData.Position
			select F).ToList<ZhePillarView>();
			List<ZheRidgeView> ridges = (from F in garvoriaDataEntity
			where F is ZheRidgeView
			select (ZheRidgeView)F into F
			orderby F.beam.Position
			select F).ToList<ZheRidgeView>();
			BookOutput bookOut = ((a != null) ? a : new BookOutput(BeamDrawing2.DefaultBookName));
			string text = "";
			UtilityBeam.Pillar pillar = null;
			UtilityBeam.RooBase rooBase = ridges[0].beam.FindLeftmost();
			if (rooBase is UtilityBeam.Pillar)
			{
				pillar = (UtilityBeam.Pillar)rooBase;
			}
			else
			{
				pillar = (rooBase as UtilityBeam.Ridge).RightPillar;
			}
			text += pillar.ZhouHao;
			rooBase = ridges[ridges.Count - 1].beam.FindRightmost();
			if (rooBase is UtilityBeam.Pillar)
			{
				pillar = (UtilityBeam.Pillar)rooBase;
			}
			else
			{
				pillar = (rooBase as UtilityBeam.Ridge).LeftPillar;
			}
			text = text + "   至   " + pillar.ZhouHao;
			bookOut.Name = this.BeamView.BianHao + this.BeamView.GarvoriaName + "（水平折梁：" + text + "）";
			bookOut.ExtraData = this.BuildExtraData(this.BeamView.FormatLengthText(null, 0));
			// Builds the group label the same way as in BuildRooBook, using GetLabels and Remark.
			Action<List<PingGangJinView>> writeGroup = delegate(List<PingGangJinView> F)
			{
				string str = "●";
				if (F[0].barType != BeamGangJinType.未知)
				{
					str = null;
					for (int j = 0; j < F.Count; j++)
					{
						string[] labels = F[j].GetLabels(pillars, ridges);
						if (labels != null && labels[1] != null && labels[0] != null)
						{
							if (str == null)
                            {
								str = labels[0];
                            }
							else
                            {
								str += "，";
                            }
							str += labels[1];
						}
					}
				}
				str += ((!string.IsNullOrEmpty(F[0].Remark)) ? ("；" + F[0].Remark) : "");
				F[0].Export(bookOut, F.Count, str, F.Sum((PingGangJinView L) => L.BarCount), this.BeamView.GarvoriaSL);
			};
			for (int i = 0; i < array.Length; i++)
			{
				List<PingGangJinView> list3 = new List<PingGangJinView>();
				string a2;
				if ((a2 = array[i]) != null)
				{
					if (!(a2 == "上部筋"))
					{
						if (!(a2 == "下部筋"))
						{
							if (!(a2 == "左腰筋"))
							{
								if (a2 == "右腰筋")
								{
									list3 = (from F in list
									where F.GetBarKind() == BeamGangJinType.未知
									select F).ToList<PingGangJinView>();
								}
							}
							else
							{
								list3 = (from F in list
								where F.GetBarKind() == BeamGangJinType.左腰筋
								select F).ToList<PingGangJinView>();
							}
						}
						else
						{
							list3 = (from F in list
							where F.GetBarKind() == BeamGangJinType.下部筋
							select F).ToList<PingGangJinView>();
						}
					}
					else
					{
						list3 = (from F in list
						where F.GetBarKind() == BeamGangJinType.上部筋
						select F).ToList<PingGangJinView>();
					}
				}
				ZheGangJinGrouper grouper = new ZheGangJinGrouper();
				list3.ForEach(grouper.AddGroup);
				grouper.Groups.ForEach(writeGroup);
			}
			BookLayoutWriter writer = new BookLayoutWriter();
			list2.ForEach(delegate(PingRingJinView F)
			{
				F.BuildRingLabels(writer, ridges, this.BeamView.GarvoriaSL);
			});
			writer.WriteTextItems(bookOut);
			if (a == null)
			{
				bookOut.SendOut();
			}
		}
		
		/// <summary>
		/// Writes a 常规梁 book, either for the whole beam (b = -1) or for segment b between partition
		/// lines. Bars with zero or negative TotalLength are dropped, and if no bar is left, no
		/// book is created or sent. Bars and rings are copies, so trimming them at segment bounds
		/// leaves the drawing unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void BuildNormalBook(BookOutput a, int b = -1)
		{
			UtilityBeam.PartitionLine[] array = null;
			List<BaseGangJinView> list = (from F in this.GetEntities()
			where F is BaseGangJinView && (F as BaseGangJinView).TotalLength > 0
			select F).Cast<BaseGangJinView>().Select((BaseGangJinView F) => (BaseGangJinView)F.Copy()).ToList<BaseGangJinView>();
			List<RingJinView> list2 = (from F in this.GetEntities()
			where F is RingJinView
			select F).Cast<RingJinView>().Select((RingJinView F) => (RingJinView)F.Copy()).ToList<RingJinView>();
			if (list.Count == 0)
            {
				return;
            }
			string text = "";
			List<RidgeView> ridges = (from F in this.GetEntities()
			where F is RidgeView
			select F).Cast<RidgeView>().ToList<RidgeView>();
			int[] array2 = null;
			string text2 = "";
			// Holds the segment bound X values passed to the ring reports; int.MinValue marks a
			// side with no partition line.
			int[] fenDuanXS = new int[]
			{
				int.MinValue,
				int.MinValue
			};
			// XieLa entities are gathered only for the whole beam and for segments 0 and 1. For
			// later segments the list is null, and WriteNormalBook writes the 上部筋 bars instead.
			List<XieLaEntity> list3 = (b < 2) ? (from F in this.GetEntities()
			where F is XieLaEntity
			select F).Cast<XieLaEntity>().ToList<XieLaEntity>() : null;
			if (b != -1)
			{
				// array2 starts as the range from the first ridge's start to the last ridge's end,
				// and the ring cuts below narrow it.
				array2 = new int[]
				{
					ridges[0].GetSpanRange()[0],
					ridges[ridges.Count - 1].GetSpanRange()[1]
				};
				// Segment labels count from 1, so b = 0 is shown as 1.
				text = (b + 1).ToString() + StringResources.StringTable.GetString2(39870);
				List<UtilityBeam.PartitionLine> list4 = (from F in this.GetEntities()
				where F is UtilityBeam.PartitionLine
				select F).Cast<UtilityBeam.PartitionLine>().OrderBy((UtilityBeam.PartitionLine F) => F.GetPoint(0).X).ToList<UtilityBeam.PartitionLine>();
				// Partition lines are sorted by X, and segment b lies between line b-1 and line b.
				// Example with two lines: b = 0 gives [null, line0], b = 1 gives [line0, line1], b
				// = 2 gives [line1, null]. A null side is open.
				if (b == 0)
				{
					array = new UtilityBeam.PartitionLine[]
					{
						null,
						list4[0]
					};
				}
				else if (b == list4.Count)
				{
					array = new UtilityBeam.PartitionLine[]
					{
						list4.Last<UtilityBeam.PartitionLine>(),
						null
					};
				}
				else
				{
					array = new UtilityBeam.PartitionLine[]
					{
						list4[b - 1],
						list4[b]
					};
				}
				// Index 0 is the left bound and index 1 the right. For each bound present, bars
				// for which BookPartBreak returns true are dropped, and rings whose FindCutX
				// returns int.MinValue are dropped. Any other result except int.MaxValue becomes
				// the new start (left bound) or end (right bound) of array2.
				for (int i = 0; i < 2; i++)
				{
					if (array[i] != null)
					{
						bool flag = i == 0;
						fenDuanXS[i] = GeometryHelpers.RoundToTenth(array[i].Points[0].X);
						for (int j = 0; j < list.Count; j++)
						{
							if (list[j].BookPartBreak(array[i], flag))
							{
								list.RemoveAt(j--);
							}
						}
						for (int k = 0; k < list2.Count; k++)
						{
							// The left bound passes double.MaxValue. The right bound passes the
							// start of array2, which the left bound may already have narrowed.
							int num = list2[k].RingData.FindCutX(array[i], list2[k].Origin, flag, flag ? double.MaxValue : array2[0]);
							if (num == int.MinValue)
							{
								list2.RemoveAt(k--);
							}
							else if (num != int.MaxValue)
							{
								array2[flag ? 0 : 1] = num;
							}
						}
					}
				}
				// xs is the segment's X range rounded by RoundToTenth, with open sides set to
				// int.MinValue and int.MaxValue. Only pillars that FitsWithin this range name the
				// segment.
				int[] xs = new int[]
				{
					(array[0] == null) ? int.MinValue : GeometryHelpers.RoundToTenth(array[0].Points[0].X),
					(array[1] == null) ? int.MaxValue : GeometryHelpers.RoundToTenth(array[1].Points[0].X)
				};
				List<PillarView> list5 = (from F in this.GetEntities()
				where F is PillarView && (F as PillarView).FitsWithin(xs)
				select (PillarView)F).OrderBy((PillarView F) => F.PillarData.Position).ToList<PillarView>();
				// One pillar gives a single name, and two or more give the first and last joined
				// by 至. With no pillar the name stays empty.
				if (list5.Count > 0)
				{
					UtilityBeam.Pillar firstPillar = list5[0].PillarData;
					UtilityBeam.Pillar lastPillar = list5.Last<PillarView>().PillarData;
					text2 = firstPillar.ZhouHao;
					if (!firstPillar.Equals(lastPillar))
					{
						text2 = text2 + "   至   " + lastPillar.ZhouHao;
					}
				}
			}
			else
			{
				// For the whole beam, the name comes from the outer pillars of the first and last
				// ridges, as in BuildRooBook, but they are joined by spaces only.
				UtilityBeam.Pillar pillar = null;
				UtilityBeam.RooBase rooBase = ridges[0].ridge.FindLeftmost();
				if (rooBase is UtilityBeam.Pillar)
				{
					pillar = (UtilityBeam.Pillar)rooBase;
				}
				else
				{
					pillar = (rooBase as UtilityBeam.Ridge).RightPillar;
				}
				text2 += pillar.ZhouHao;
				rooBase = ridges[ridges.Count - 1].ridge.FindRightmost();
				if (rooBase is UtilityBeam.Pillar)
				{
					pillar = (UtilityBeam.Pillar)rooBase;
				}
				else
				{
					pillar = (rooBase as UtilityBeam.Ridge).LeftPillar;
				}
				text2 = text2 + "      " + pillar.ZhouHao;
			}
			BookOutput bookOut = (a != null) ? a : new BookOutput(BeamDrawing2.DefaultBookName);
			string text3 = "尺寸：" + text2 + StringResources.StringTable.GetString2(39894) + text;
			// The last argument makes WriteNormalBook add the ring rows and the BuildDianTieTable
			// rows itself only for the whole beam. For a segment they are written below using the
			// segment bounds.
			this.WriteNormalBook(bookOut, text3, IGarvoriaType.常规梁, this.BuildExtraData(this.BeamView.FormatLengthText(array2, 0)), list3, list, array == null);
			if (array != null)
			{
				BookLayoutWriter writer = new BookLayoutWriter();
				list2.ForEach(delegate(RingJinView F)
				{
					F.BuildReport(writer, ridges, this.BeamView.GarvoriaSL, fenDuanXS);
				});
				writer.WriteTextItems(bookOut);
				this.BuildDianTieTable(bookOut, ridges, array2);
			}
			if (a == null)
			{
				bookOut.SendOut();
			}
		}
		
		/// <summary>
		/// Sets the book name and ExtraData, then writes the bar groups in the settings' bar order.
		/// When e is true, it also writes the ring rows and BuildDianTieTable for the whole ridge
		/// range. With no bar list given, it uses every BaseGangJinView in the drawing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteNormalBook(BookOutput a, string b, IGarvoriaType c, string d, List<XieLaEntity> XieLa, List<BaseGangJinView> GangJinData = null, bool e = true)
		{
			a.Name = this.BeamView.BianHao + this.BeamView.GarvoriaName + " （常规梁：" + b;
			a.ExtraData = d;
			if (GangJinData == null)
            {
				GangJinData = (from F in this.GetEntities()
				where F is BaseGangJinView
				select F).Cast<BaseGangJinView>().ToList<BaseGangJinView>();
            }
			string[] array = GeometryHelpers.Setup.GetBookBarOrder();
			List<Entity> ridgeAndPillar = this.BeamView.GetGarvoriaDataEntity(c);
			// Spans come from BeamView's pillar and ridge entities, and any other entity gives
			// {0,0}. Zero-width spans are removed and the rest are sorted by start; GangJinSorter
			// uses them to order groups along the beam.
			List<int[]> list = ridgeAndPillar.Select(delegate(Entity F)
			{
				int[] result = new int[2];
				if (F is PillarView)
				{
					result = (F as PillarView).GetSpanRange();
				}
				else if (F is RidgeView)
				{
					result = (F as RidgeView).GetSpanRange();
				}
				return result;
			}).ToList<int[]>();
			list.RemoveAll((int[] F) => F[0] == F[1]);
			list.Sort((int[] x, int[] y) => x[0].CompareTo(y[0]));
			// Builds the label as in the other books, from GetBeiZhu. When the group has more than
			// one member, each member's SL is appended after its part. The quantity written is the
			// summed SL.
			Action<List<BaseGangJinView>> writeGroup = delegate(List<BaseGangJinView> F)
			{
				string str = "●";
				if (F[0].barType != BeamGangJinType.未知)
				{
					str = null;
					for (int j = 0; j < F.Count; j++)
					{
						string[] beiZhu = F[j].GetBeiZhu(ridgeAndPillar, j);
						if (beiZhu != null && beiZhu[1] != null && beiZhu[0] != null)
						{
							if (str == null)
                            {
								str = beiZhu[0];
                            }
							else
                            {
								str += "，";
                            }
							str += beiZhu[1];
							if (F.Count > 1)
                            {
								str += F[j].SL.ToString();
                            }
						}
					}
				}
				str += ((!string.IsNullOrEmpty(F[0].BeiZhu)) ? ("；" + F[0].BeiZhu) : "");
				F[0].BookTable(a, F.Sum((BaseGangJinView L) => L.SL), str, this.BeamView.GarvoriaSL);
			};
			for (int i = 0; i < array.Length; i++)
			{
				// When XieLa entities are given, they replace the 上部筋 bars in the book: each one
				// is exported, and the bar groups of that type are not written.
				if (array[i] == "上部筋" && XieLa != null && XieLa.Count > 0)
				{
					XieLa.ForEach(delegate(XieLaEntity F)
					{
						F.ExportToBook(a, "", this.BeamView.GarvoriaSL);
					});
					continue;
				}
				List<BaseGangJinView> list2 = new List<BaseGangJinView>();
				string a2;
				if ((a2 = array[i]) != null)
				{
					if (a2 == "上部筋")
					{
						list2 = (from F in GangJinData
						where F.GetCategory() == BeamGangJinType.上部筋
						select F).ToList<BaseGangJinView>();
					}
					else if (a2 == "下部筋")
					{
						list2 = (from F in GangJinData
						where F.GetCategory() == BeamGangJinType.下部筋
						select F).ToList<BaseGangJinView>();
					}
					else if (a2 == "左腰筋")
					{
						list2 = (from F in GangJinData
						where F.GetCategory() == BeamGangJinType.左腰筋
						select F).ToList<BaseGangJinView>();
					}
					else if (a2 == "右腰筋")
					{
						list2 = (from F in GangJinData
						where F.GetCategory() == BeamGangJinType.未知
						select F).ToList<BaseGangJinView>();
					}
				}
				// The entry named by that resource uses the packing that also takes groups lying
				// wholly inside a span. Every other entry uses SortAndPack.
				GangJinSorter sorter = new GangJinSorter(list);
				list2.ForEach(sorter.AddGroup);
				if (array[i] == StringResources.StringTable.GetString2(39938))
				{
					sorter.SortAndPackDescending();
				}
				else
				{
					sorter.SortAndPack();
				}
				sorter.Groups.ForEach(writeGroup);
			}
			if (e)
			{
				List<RidgeView> ridges = (from F in this.GetEntities()
				where F is RidgeView
				select F).Cast<RidgeView>().ToList<RidgeView>();
				BookLayoutWriter writer = new BookLayoutWriter();
				List<RingJinView> list3 = (from F in this.GetEntities()
				where F is RingJinView
				select F).Cast<RingJinView>().ToList<RingJinView>();
				list3.ForEach(delegate(RingJinView F)
				{
					F.BuildReport(writer, ridges, this.BeamView.GarvoriaSL, new int[] { int.MinValue, int.MinValue });
				});
				writer.WriteTextItems(a);
				this.BuildDianTieTable(a, ridges, null);
			}
		}
		
		/// <summary>
		/// Does nothing unless QT_IsCalDiantie is on. It counts pieces for the 上部筋 rows first and
		/// the 下部筋 rows second within the X range b, which defaults to the first ridge's start
		/// through the last ridge's end. It collects [length, count] pairs for each run of
		/// equal-width ridges, merges pairs of equal length and writes one book row per pair.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void BuildDianTieTable(BookOutput a, List<RidgeView> Ridge, int[] b)
		{
			if (!GeometryHelpers.Setup.QT_IsCalDiantie)
            {
				return;
            }
			if (b == null)
            {
				b = new int[]
				{
					Ridge[0].GetSpanRange()[0],
					Ridge[Ridge.Count - 1].GetSpanRange()[1]
				};
            }
			int num = GeometryHelpers.Setup.QT_DianTie_SLen1;
			int num2 = GeometryHelpers.Setup.QT_DianTie_SLen2;
			// Bars are read from BeamView's editor, not from this drawing's list, and are split by
			// their GJTYPE text.
			List<BaseGangJinView> list = this.BeamView.editor.GetEntities().Where((Entity F) => F is BaseGangJinView).OfType<BaseGangJinView>().ToList<BaseGangJinView>();
			List<BaseGangJinView> list2 = (from u in list
			where u.GJTYPE == "上部筋"
			select u).ToList<BaseGangJinView>();
			// With no 上部筋 bars the whole table is skipped, including the 下部筋 pass.
			if (list2.Count == 0)
            {
				return;
            }
			// num3 is one more than the highest Pai. The row loop below runs layer = 2..num3, so
			// it visits bars with Pai from 1 up to the maximum and never Pai 0.
			int num3 = list2.Max((BaseGangJinView F) => F.Pai) + 1;
			JB_ZJ jb_ZJ = (JB_ZJ)StringResources.StringTable.GetString2(39944);
			string qt_DianTie_GuiGe = GeometryHelpers.Setup.QT_DianTie_GuiGe;
			// A fixed setting longer than one character is converted into grade and diameter;
			// otherwise the resource default stays. In automatic mode, the largest junction and
			// section ids among the 上部筋 bars are used, with the section raised to at least 25.
			if (qt_DianTie_GuiGe != "按主筋自动计算")
			{
				if (qt_DianTie_GuiGe.Length > 1)
                {
					jb_ZJ = (JB_ZJ)qt_DianTie_GuiGe;
                }
			}
			else
			{
				int jb = list2.Max((BaseGangJinView u) => u.layerKey.JunctionId.ToByte());
				int zj = list2.Max((BaseGangJinView u) => u.layerKey.SectionId.ToInt32());
				if (zj < 25)
                {
					zj = 25;
                }
				jb_ZJ = new JB_ZJ((JB)jb, (ZJ)zj);
			}
			List<double[]> list3 = new List<double[]>();
			// Pass 0 uses the S lengths and the 上部筋 bars, and pass 1 switches to the 下部筋 bars and
			// the D lengths. A pass is skipped when it has no bars or when either length is zero.
			for (int i = 0; i < 2; i++)
			{
				if (i == 1)
				{
					list2 = (from u in list
					where u.GJTYPE == "下部筋"
					select u).ToList<BaseGangJinView>();
					num3 = ((list2.Count == 0) ? 0 : (list2.Max((BaseGangJinView F) => F.Pai) + 1));
					num = GeometryHelpers.Setup.QT_DianTie_DLen1;
					num2 = GeometryHelpers.Setup.QT_DianTie_DLen2;
				}
				if (list2.Count != 0 && num != 0 && num2 != 0)
				{
					int num4 = 0;
					int j = 0;
					while (j < Ridge.Count)
					{
						int[] array = Ridge[j].GetSpanRange();
						double x1 = array[0];
						double x2 = array[1];
						double kua = Ridge[j].ridge.Length;
						// The piece length comes from evaluating the QT_DianTie_Len setting with
						// the name B paired with the ridge width.
						double num5 = Exp.Eval(GeometryHelpers.Setup.QT_DianTie_Len, false, new object[]
						{
							"B",
							Ridge[j].ridge.Width
						});
						// A ridge wholly outside b ends the current run: any count so far is
						// stored with the length computed for this ridge, and the count is reset.
						if (x2 <= b[0] || b[1] <= x1)
						{
							if (num4 != 0)
							{
								list3.Add(new double[]
								{
									num5,
									num4
								});
							}
							num4 = 0;
						}
						else
						{
							// flag is set when the ridge lies only partly inside b; its counts are
							// then scaled by OverlapRatio.
							bool flag = b[0] > x1 || x2 > b[1];
							// Rows are examined from Pai 1 upward, and the loop stops at the first
							// row with no qualifying bars.
							for (int layer = 2; layer <= num3; layer++)
							{
								List<BaseGangJinView> list4 = (from u in list2
								where u.Pai == layer - 1
								select u).ToList<BaseGangJinView>();
								// list5 holds bars that start no more than 300 after x1 and end no
								// more than 300 before x2. list6 holds bars that start the same
								// way and end between a sixth and a half of the span from x1.
								// list7 is the mirror case measured from x2.
								List<BaseGangJinView> list5 = (from u in list4
								where u.StartPoint.X <= x1 + 300.0 && u.EndPoint.X >= x2 - 300.0
								select u).ToList<BaseGangJinView>();
								List<BaseGangJinView> list6 = (from u in list4
								where u.StartPoint.X <= x1 + 300.0 && u.EndPoint.X >= x1 + kua / 6.0 && u.EndPoint.X < x1 + kua / 2.0
								select u).ToList<BaseGangJinView>();
								List<BaseGangJinView> list7 = (from u in list4
								where u.StartPoint.X > x1 + kua / 2.0 && u.StartPoint.X <= x2 - kua / 6.0 && u.EndPoint.X >= x2 - 300.0
								select u).ToList<BaseGangJinView>();
								if (list5.Count == 0 && list6.Count == 0 && list7.Count == 0)
                                {
									break;
                                }
								// For a full-length bar, one piece is counted when the ridge is
								// longer than 50 plus the first length, plus one piece per second
								// length over the rest. The remainder rounds up when GenShu is 0
								// and rounds half up otherwise. Example: length 6000, first 100,
								// second 200: (6000 - 150) / 200 = 29.25, giving 31 with GenShu 0
								// and 30 otherwise.
								if (list5.Count > 0)
								{
									int num6 = 0;
									if (Ridge[j].ridge.Length > 50.0 + num)
                                    {
										num6++;
                                    }
									double num7 = (Ridge[j].ridge.Length - 50.0 - num) / num2;
									num6 += (int)num7;
									if (GeometryHelpers.Setup.QT_DianTie_GenShu == 0 && num7 % 1.0 > 0.0)
                                    {
										num6++;
                                    }
									else if (GeometryHelpers.Setup.QT_DianTie_GenShu != 0 && num7 % 1.0 >= 0.5)
                                    {
										num6++;
                                    }
									if (flag)
                                    {
										num6 = (int)(num6 * this.OverlapRatio(x1, x2, b));
                                    }
									num4 += num6;
								}
								else if (list6.Count > 0 || list7.Count > 0)
								{
									// For bars from one end, the longest reach of that end's bars
									// into the ridge is counted with the same rule as a full
									// ridge. The count is then scaled by how much of the reached
									// part overlaps b.
									for (int k = 0; k < 2; k++)
									{
										List<BaseGangJinView> list8 = (k == 0) ? list6 : list7;
										double num8 = 0.0;
										for (int l = 0; l < list8.Count; l++)
										{
											double num9 = (k == 0) ? (list8[l].EndPoint.X - x1) : (x2 - list8[l].StartPoint.X);
											if (num9 > num8)
											{
												num8 = num9;
											}
										}
										if (num8 > 0.0)
										{
											int num10 = 0;
											if (num8 > 50.0 + num)
                                            {
												num10++;
                                            }
											double num11 = (num8 - 50.0 - num) / num2;
											num10 += (int)num11;
											if (GeometryHelpers.Setup.QT_DianTie_GenShu == 0 && num11 % 1.0 > 0.0)
                                            {
												num10++;
                                            }
											else if (GeometryHelpers.Setup.QT_DianTie_GenShu != 0 && num11 % 1.0 >= 0.5)
                                            {
												num10++;
                                            }
											if (flag)
											{
												double num12 = 1.0;
												if (k == 0)
                                                {
													num12 = this.OverlapRatio(x1, x1 + num8, b);
                                                }
												else
                                                {
													num12 = this.OverlapRatio(x2 - num8, x2, b);
                                                }
												num10 = (int)(num10 * num12);
											}
											num4 += num10;
										}
									}
								}
							}
							// A run ends at a width change to the next ridge or at the last ridge,
							// and the run's count is stored with the current ridge's length.
							if ((j < Ridge.Count - 1 && Ridge[j].ridge.Width != Ridge[j + 1].ridge.Width) || j == Ridge.Count - 1)
							{
								if (num4 != 0)
								{
									list3.Add(new double[]
									{
										num5,
										num4
									});
								}
								num4 = 0;
							}
						}
						j++;
					}
				}
			}
			// Pairs are sorted by length, and equal lengths are merged from the end backwards by
			// adding counts into the earlier pair. Example: [400,3],[400,5],[500,2] becomes
			// [400,8],[500,2].
			list3 = (from F in list3
			orderby F[0]
			select F).ToList<double[]>();
			for (int m = list3.Count - 1; m > 0; m--)
			{
				double[] array2 = list3[m];
				double[] array3 = list3[m - 1];
				if (array2[0] == array3[0])
				{
					array3[1] += array2[1];
					list3.RemoveAt(m);
				}
			}
			// Each row uses the beam's GarvoriaSL as quantity, the pair's count with the grade and
			// diameter from jb_ZJ, and the pair's length rounded with RoundToTenth.
			for (int n = 0; n < list3.Count; n++)
			{
				a.Start();
				a.JSL = this.BeamView.GarvoriaSL;
				double[] array4 = list3[n];
				a.SLJBZJ = new SL_JB_ZJ((int)array4[1], jb_ZJ.JB, jb_ZJ.ZJ);
				a.BeiZhu = "拉筋";
				a.AddBH("辅助筋");
				a.AddLength(GeometryHelpers.RoundToTenth(array4[0]), 0);
				a.End();
			}
		}
		
		/// <summary>
		/// Returns the share of [a, b] that lies inside [c[0], c[1]]. Disjoint ranges give 0, a
		/// share strictly between 0 and 1 is returned as is, and any other share gives 1. Example:
		/// a = 0, b = 1000, c = [400, 2000] overlap on 400..1000, so the ratio is 0.6. Ranges that
		/// only touch give a share of 0 and therefore return 1.0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private double OverlapRatio(double a, double b, int[] c)
		{
			double num = Math.Max(a, c[0]);
			double num2 = Math.Min(b, c[1]);
			if (num2 < num)
            {
				return 0.0;
            }
			double num3 = Math.Abs(num2 - num) / (b - a);
			if (num3 > 0.0 && num3 < 1.0)
            {
				return num3;
            }
			return 1.0;
		}
		
		/// <summary>
		/// Writes the books for a set of beams into one BookOutput, creating and sending it itself
		/// when none is passed. Beams with a BianHao come first in SortText order, followed by
		/// those without one, ordered by their focus sort key.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void BuildBeamBooks(List<RooGarvoria> garvoriaData, BookOutput a)
		{
			bool flag = a == null;
			if (flag)
            {
				a = new BookOutput(StringResources.StringTable.GetString2(39992));
            }
			List<RooGarvoria> tempGarvoria = (from F in garvoriaData
			where !string.IsNullOrEmpty(F.BianHao)
			select F).ToList<RooGarvoria>();
			if (tempGarvoria.Count > 1)
            {
				tempGarvoria.Sort((RooGarvoria x, RooGarvoria y) => Grand.Text.SortText(x.BianHao, y.BianHao));
            }
			List<RooGarvoria> collection = (from F in garvoriaData
			where string.IsNullOrEmpty(F.BianHao)
			select F).ToList<RooGarvoria>();
			if (collection.Count > 1)
            {
				collection = (from F in collection
				orderby F.beamFocus.GetSortKey()
				select F).ToList<RooGarvoria>();
            }
			tempGarvoria.AddRange(collection);
			int num = 0;
			while (num < tempGarvoria.Count)
			{
				RooGarvoria rooGarvoria = tempGarvoria[num];
				// A beam without an editor is skipped. A beam whose drawing has a split beam
				// writes the split beam's normal book, whatever its own type is.
				if (rooGarvoria.editor == null)
                {
                }
				else if (rooGarvoria.editor.SplitBeam != null)
                {
					rooGarvoria.editor.SplitBeam.GetEditEntitys(IGarvoriaType.常规梁);
					rooGarvoria.editor.SplitBeam.editor.BuildNormalBook(a, -1);
                }
				else
				{
					IGarvoriaType beamType = rooGarvoria.editor.BeamType;
					// Entities for the type are loaded into the editor before its book is built;
					// beams typed 未知 are skipped.
					if (beamType != IGarvoriaType.未知)
					{
						rooGarvoria.GetEditEntitys(beamType);
						switch (beamType)
						{
						case IGarvoriaType.常规梁:
						{
							List<RooGarvoria> list = rooGarvoria.FindConnectedBeams(tempGarvoria);
							if (list != null && list.Count > 0)
							{
								// A beam with connected beams is copied so its quantity can hold
								// the sum. The shared drawing's BeamView is pointed at the copy,
								// so the book reads the summed GarvoriaSL. The connected beams are
								// removed so they are not written again.
								BeamDrawing2 up = rooGarvoria.editor;
								rooGarvoria = (RooGarvoria)rooGarvoria.Copy();
								rooGarvoria.editor = up;
								rooGarvoria.editor.BeamView = rooGarvoria;
								rooGarvoria.GarvoriaSL += list.Sum((RooGarvoria F) => F.GarvoriaSL);
								list.ForEach(delegate(RooGarvoria F)
								{
									tempGarvoria.Remove(F);
								});
							}
							rooGarvoria.editor.BuildNormalBook(a, -1);
							break;
						}
						case IGarvoriaType.水平折梁:
							rooGarvoria.editor.BuildZheBook(a);
							break;
						case IGarvoriaType.屋面折梁:
							rooGarvoria.editor.BuildRooBook(a);
							break;
						}
					}
				}
				num++;
			}
			if (flag)
            {
				a.SendOut();
            }
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string BuildExtraData(string a)
		{
			SnowFile snowFile = new SnowFile();
			// DrawOffset is written first, and ParseGarvoria reads it back first. The body is the
			// split beam if present, otherwise the beam view.
			snowFile.WriteDouble(BeamProfile.DrawOffset);
			if (this.SplitBeam != null)
			{
				this.SplitBeam.WriteFiele(snowFile);
			}
			else
			{
				this.BeamView.WriteBody(snowFile, true);
			}
			string str = snowFile.DataString();
			str = GeometryHelpers.CompressToBase64(str);
			return "@VV1." + a + str;
		}
		
		/// <summary>
		/// Reads the two characters at offset 8 as a format number and rejects numbers above 3 with
		/// a message and a null result. The first 10 characters are then dropped.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RooGarvoria ParseGarvoria(string a)
		{
			int num = int.Parse(a.Substring(8, 2));
			if (num > 3)
			{
				MessageBox.Show("该软件版本比较低，不能打开该文件！");
				return null;
			}
			a = a.Substring(10, a.Length - 10);
			// Removes a leading @, together with an optional pc or PC followed by four digits and
			// a bar, once before decompressing.
			Regex regex = new Regex("^@(((pc)|(PC))\\d{4}\\|)?");
			a = regex.Replace(a, "", 1);
			a = GeometryHelpers.DecompressFromBase64(a);
			SnowFile snowFile = SnowFile.StringData(a);
			// This sets the static DrawOffset shared by every BeamProfile, not a value of the
			// returned beam.
			BeamProfile.DrawOffset = snowFile.ReadDouble();
			// Format 2 carries a flag and four texts before the body; they are read and discarded.
			if (num == 2)
			{
				snowFile.ReadBool();
				snowFile.ReadText(VerClass.TextEncoding);
				snowFile.ReadText(VerClass.TextEncoding);
				snowFile.ReadText(VerClass.TextEncoding);
				snowFile.ReadText(VerClass.TextEncoding);
			}
			RooGarvoria rooGarvoria = new RooGarvoria();
			rooGarvoria.ReadBody(snowFile);
			return rooGarvoria;
		}
		
		// Nested Types
		private class RooGangJinGrouper
		{
			// Fields
			internal List<List<RooGangJinGroupView>> Groups;
			
			// Methods
			
			[MethodImpl(MethodImplOptions.NoInlining)]
			public RooGangJinGrouper()
			{
				this.Groups = new List<List<RooGangJinGroupView>>();
			}
			
			/// <summary>
			/// With merging on (QT_IsHebing) and a known rebar type, the group joins the first
			/// existing list whose first member IsSameAs it; otherwise it starts a new list. Lists
			/// keep the order in which they were added.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void AddGroup(RooGangJinGroupView a)
			{
				if (GeometryHelpers.Setup.QT_IsHebing && a.rebarType != BeamGangJinType.未知)
				{
					foreach (List<RooGangJinGroupView> list in this.Groups)
					{
						if (list[0].IsSameAs(a, false))
						{
							list.Add(a);
							return;
						}
					}
				}
				this.Groups.Add(new List<RooGangJinGroupView>
				{
					a
				});
			}
		}
		
		/// <summary>
		/// Uses the same merge rule as RooGangJinGrouper, applied to PingGangJinView bars.
		/// </summary>
		private class ZheGangJinGrouper
		{
			// Fields
			internal List<List<PingGangJinView>> Groups;
			
			// Methods
			
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ZheGangJinGrouper()
			{
				this.Groups = new List<List<PingGangJinView>>();
			}
			
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void AddGroup(PingGangJinView a)
			{
				if (GeometryHelpers.Setup.QT_IsHebing && a.barType != BeamGangJinType.未知)
				{
					foreach (List<PingGangJinView> list in this.Groups)
					{
						if (list[0].IsSameAs(a))
						{
							list.Add(a);
							return;
						}
					}
				}
				this.Groups.Add(new List<PingGangJinView>
				{
					a
				});
			}
		}
		
		/// <summary>
		/// Merges equal bars like the groupers above, then reorders the groups along the beam using
		/// spans, the sorted X ranges of the beam's pillars and ridges.
		/// </summary>
		private class GangJinSorter
		{
			// Fields
			private List<int[]> spans;
			internal List<List<BaseGangJinView>> Groups;
			
			// Methods
			
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal GangJinSorter(List<int[]> vs)
			{
				this.spans = null;
				this.Groups = new List<List<BaseGangJinView>>();
				this.spans = vs;
			}
			
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void AddGroup(BaseGangJinView a)
			{
				// Merging compares the bar with each list's first bar using BookSame.
				if (GeometryHelpers.Setup.QT_IsHebing && a.barType != BeamGangJinType.未知)
				{
					foreach (List<BaseGangJinView> list in this.Groups)
					{
						if (list[0].BookSame(a))
						{
							list.Add(a);
							return;
						}
					}
				}
				this.Groups.Add(new List<BaseGangJinView>
				{
					a
				});
			}
			
			/// <summary>
			/// For each span in order, takes the groups whose first bar crosses the span's end or
			/// lies inside the span, provided more than a tenth of the span lies between the bar's
			/// start and the span's end. Each batch is ordered longest first. Groups not taken stay
			/// at the front, and the taken ones follow span by span.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void SortAndPackDescending()
			{
				if (this.Groups.Count < 2)
                {
					return;
                }
				List<List<BaseGangJinView>> list = new List<List<BaseGangJinView>>();
				for (int i = 0; i < this.spans.Count; i++)
				{
					double num = this.spans[i][1] - this.spans[i][0];
					List<List<BaseGangJinView>> list2 = new List<List<BaseGangJinView>>();
					for (int j = 0; j < this.Groups.Count; j++)
					{
						List<BaseGangJinView> list3 = this.Groups[j];
						int x = list3[0].StartPoint.X;
						int x2 = list3[0].EndPoint.X;
						if ((x <= this.spans[i][1] && x2 >= this.spans[i][1]) || (x >= this.spans[i][0] && x2 <= this.spans[i][1]))
						{
							if (this.spans[i][1] - x > num * 0.1)
							{
								list2.Add(list3);
								this.Groups.RemoveAt(j--);
							}
						}
					}
					if (list2.Count > 1)
					{
						list2 = (from F in list2
						orderby F[0].EndPoint.X - F[0].StartPoint.X descending
						select F).ToList<List<BaseGangJinView>>();
					}
					list.AddRange(list2);
				}
				this.Groups.AddRange(list);
			}
			
			/// <summary>
			/// First sorts each group by start X and moves groups of barType 0 or category 左腰筋 to a
			/// tail list. The rest are taken span by span when they cross the span's end with more
			/// than a tenth of the span before it, longest first within a span. The leftovers
			/// follow, longest first, and the tail comes last, sorted by start X.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void SortAndPack()
			{
				if (this.Groups.Count < 2)
                {
					return;
                }
				List<List<BaseGangJinView>> list = new List<List<BaseGangJinView>>();
				for (int i = 0; i < this.Groups.Count; i++)
				{
					List<BaseGangJinView> list2 = this.Groups[i];
					list2.Sort((BaseGangJinView a, BaseGangJinView b) => a.StartPoint.X.CompareTo(b.StartPoint.X));
					if (list2[0].barType == 0 || list2[0].GetCategory() == BeamGangJinType.左腰筋)
					{
						this.Groups.RemoveAt(i--);
						list.Add(list2);
					}
				}
				List<List<BaseGangJinView>> list3 = new List<List<BaseGangJinView>>();
				for (int j = 0; j < this.spans.Count; j++)
				{
					double num = this.spans[j][1] - this.spans[j][0];
					List<List<BaseGangJinView>> list4 = new List<List<BaseGangJinView>>();
					for (int k = 0; k < this.Groups.Count; k++)
					{
						List<BaseGangJinView> list5 = this.Groups[k];
						int x = list5[0].StartPoint.X;
						int x2 = list5[0].EndPoint.X;
						// Example: for span [0, 6000] a bar needs more than 600 before 6000. A bar
						// from 5500 to 9000 crosses the end but has only 500, so it waits for a
						// later span or the leftovers.
						if (x <= this.spans[j][1] && x2 >= this.spans[j][1])
						{
							if (this.spans[j][1] - x > num * 0.1)
							{
								list4.Add(list5);
								this.Groups.RemoveAt(k--);
							}
						}
					}
					if (list4.Count > 1)
					{
						list4 = (from F in list4
						orderby F[0].EndPoint.X - F[0].StartPoint.X descending
						select F).ToList<List<BaseGangJinView>>();
					}
					list3.AddRange(list4);
				}
				if (this.Groups.Count > 1 && this.Groups[0][0].barType != 0)
				{
					this.Groups = (from F in this.Groups
					orderby F[0].EndPoint.X - F[0].StartPoint.X descending
					select F).ToList<List<BaseGangJinView>>();
				}
				if (this.Groups.Count > 0)
                {
					list3.AddRange(this.Groups);
                }
				this.Groups = list3;
				if (list.Count > 0)
				{
					if (list.Count > 1)
                    {
						list.Sort((List<BaseGangJinView> a, List<BaseGangJinView> b) => a[0].StartPoint.X.CompareTo(b[0].StartPoint.X));
                    }
					this.Groups.AddRange(list);
				}
			}
		}
	}
}
