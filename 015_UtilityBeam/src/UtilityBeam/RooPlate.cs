/*
 * Models a roof slab entity that holds a 3D outline, a bar direction angle, a panel number, a
 * start offset, cover, thickness and four reinforcement specs (top X/Y, bottom X/Y), shows them as
 * property-grid strings and draws the outline. The area constructor takes its defaults from the
 * static RooBuJinData settings. Reinforcement is built in two steps: BuildRebarLines returns four
 * bar arrays in the order top X, top Y, bottom X, bottom Y. ApplyRebarToBeams takes that same
 * list, trims the bars against neighbouring areas and then lengthens their ends and adds caps
 * through ExtendRebarEnds. WriteFiele and ReadFiele keep one fixed field order behind a leading
 * format byte.
 */
using BeamSettings;
using Grand;
using PlateTrimming;
using RoofPlanning.Commands;
using SectionCutting;
using Snow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
namespace UtilityBeam
{
	public class RooPlate :Entity
	{
		/// <summary>
		/// Outline and plane of the slab; the bar layers are built on offsets of this area rather
		/// than on the area itself.
		/// </summary>
		internal RooArea3D slabArea;

		/// <summary>
		/// Each of the four specs is set by casting text to JointBond and shown again through
		/// ToString; BuildRebarLines reads Amount, First and Second from each.
		/// </summary>
		internal JointBond topXBar;

		internal JointBond topYBar;

		internal JointBond bottomXBar;

		internal JointBond bottomYBar;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double angle;

		internal double Angle()
		{
			return this.angle;
		}

		internal void SetAngle(double value)
		{
			this.angle = value;
		}

		/// <summary>
		/// Unit plan vector of the bar direction, e.g. angle 0 gives (1, 0) and π/2 gives (0, 1).
		/// </summary>
		internal Vector2d GetDirectionVector()
		{
			return new Vector2d(Math.Cos(this.Angle()), Math.Sin(this.Angle()));
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string number;
		[System.ComponentModel.DisplayName("编号")]
		[System.ComponentModel.Category("屋面板")]
		[System.ComponentModel.DefaultValue("1#")]
		public string BianHao
		{
			get
			{
				return number;
			}
			set
			{
				number = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ushort startDistance;
		[System.ComponentModel.DisplayName("起步距")]
		[System.ComponentModel.DefaultValue(50)]
		[System.ComponentModel.Category("屋面板")]
		public ushort StartDistance
		{
			get
			{
				return startDistance;
			}
			set
			{
				startDistance = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ushort cover;

		[System.ComponentModel.DisplayName("保护层")]
		[System.ComponentModel.Category("屋面板")]
		[System.ComponentModel.DefaultValue(25)]
		public ushort Cover
		{
			get
			{
				return cover;
			}
			set
			{
				cover = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ushort thickness;

		[System.ComponentModel.Category("屋面板")]
		[System.ComponentModel.DisplayName("板厚")]
		[System.ComponentModel.DefaultValue(150)]
		public ushort Thickness
		{
			get
			{
				return thickness;
			}
			set
			{
				thickness = value;
			}
		}

		[System.ComponentModel.DisplayName("板面积")]
		[System.ComponentModel.Category("屋面板")]
		public double AreaMianJi
		{
			get
			{
				return this.slabArea.GetArea();
			}
		}

		[System.ComponentModel.DisplayName("X向规格直径间距")]
		[System.ComponentModel.Category("屋面板面筋")]
		[Snow.Entity(Matching=true)]
		public string MianJinX
		{
			get
			{
				return this.topXBar.ToString();
			}
			set
			{
				this.topXBar = (JointBond)value;
			}
		}

		[System.ComponentModel.Category("屋面板面筋")]
		[System.ComponentModel.DisplayName("Y向规格直径间距")]
		[Snow.Entity(Matching=true)]
		public string MianJinY
		{
			get
			{
				return this.topYBar.ToString();
			}
			set
			{
				this.topYBar = (JointBond)value;
			}
		}

		[Snow.Entity(Matching=true)]
		[System.ComponentModel.Category("屋面板底筋")]
		[System.ComponentModel.DisplayName("X向规格直径间距")]
		public string BottomXRebar
		{
			get
			{
				return this.bottomXBar.ToString();
			}
			set
			{
				this.bottomXBar = (JointBond)value;
			}
		}

		[System.ComponentModel.Category("屋面板底筋")]
		[Snow.Entity(Matching=true)]
		[System.ComponentModel.DisplayName("Y向规格直径间距")]
		public string BottomYRebar
		{
			get
			{
				return this.bottomYBar.ToString();
			}
			set
			{
				this.bottomYBar = (JointBond)value;
			}
		}

		/// <summary>
		/// Sets only the colour, layer, an empty area and the four default specs; StartDistance,
		/// Cover and Thickness stay 0 and BianHao stays null until they are assigned or read from a
		/// file.
		/// </summary>
		public RooPlate()
		{
			this.slabArea = new RooArea3D();
			this.topXBar = (JointBond)"ø12@150";
			this.topYBar = (JointBond)"ø12@150";
			this.bottomXBar = (JointBond)"ø12@150";
			this.bottomYBar = (JointBond)"ø12@150";
			base.Color = Color.White;
			this.Layer = "0_结构";
		}

		/// <summary>
		/// The first spec extracted from the setting becomes X, and a second one, if present,
		/// becomes Y. With one spec, Y copies X. With none, both keep their current values.
		/// </summary>
		internal void LoadTopRebar()
		{
			string text = RooBuJinData.BanMianJin;
			JointBond? jointBond = JointBond.Extract(ref text);
			if (jointBond.HasValue)
			{
				this.topXBar = jointBond.Value;
				JointBond? jointBond2 = JointBond.Extract(ref text);
				if (jointBond2.HasValue)
				{
					this.topYBar = jointBond2.Value;
					return;
				}
				this.topYBar = this.topXBar;
			}
		}

		/// <summary>
		/// Same rule as LoadTopRebar, applied to the bottom pair and the bottom setting text.
		/// </summary>
		internal void LoadBottomRebar()
		{
			string text = RooBuJinData.SlabBottomCover;
			JointBond? jointBond = JointBond.Extract(ref text);
			if (jointBond.HasValue)
			{
				this.bottomXBar = jointBond.Value;
				JointBond? jointBond2 = JointBond.Extract(ref text);
				if (jointBond2.HasValue)
				{
					this.bottomYBar = jointBond2.Value;
					return;
				}
				this.bottomYBar = this.bottomXBar;
			}
		}

		public RooPlate(RooArea3D area)
		{
			this.slabArea = new RooArea3D();
			this.topXBar = (JointBond)"ø12@150";
			this.topYBar = (JointBond)"ø12@150";
			this.bottomXBar = (JointBond)"ø12@150";
			this.bottomYBar = (JointBond)"ø12@150";
			base.Color = Color.White;
			this.Layer = "0_结构";
			// ushort.Parse throws if the setting is not an integer in 0..65535.
			this.StartDistance = ushort.Parse(RooBuJinData.SlabStartOffset);
			this.Cover = (ushort)RooBuJinData.GetSectionGap();
			this.LoadTopRebar();
			this.LoadBottomRebar();
			this.Thickness = (ushort)RooBuJinData.SlabThickness;
			this.BianHao = RooBuJinData.TakePanelNumber();
			// The slab keeps a clone of the given area, not the caller's instance.
			this.slabArea = area.Clone();
			// The orientation vector is projected to plan and normalised, and its angle to the X
			// axis becomes the bar direction.
			Vector3d vector3d = this.slabArea.GetOrientationVector();
			Vector2d vector2d = vector3d.To2d();
			vector2d = vector2d.Normal();
			this.SetAngle(vector2d.Angle(Vector2d.XAxis));
		}

		public override void Draw(Geometry g)
		{
			g.SetColor(base.Color);
			g.DrawPolyline(this.slabArea.GetBoundary(), 2.0, true);
		}

		/// <summary>
		/// The direction vector is taken from the old angle before SetAngle, so a rotation in m
		/// turns the bar direction together with the outline.
		/// </summary>
		public override void Transform(Matrax3d m)
		{
			this.slabArea.Transform(m);
			Vector2d vector2d = this.GetDirectionVector().Transform(m);
			this.SetAngle(vector2d.Angle());
		}

		/// <summary>
		/// a picks top (true) or bottom (false), and b picks X (true) or Y (false); for example
		/// (false, false) returns bottomYBar.EffectiveAmount.
		/// </summary>
		internal int GetSpecIndex(bool a, bool b = true)
		{
			if (a)
			{
				if (b)
				{
					return this.topXBar.EffectiveAmount;
				}
				return this.topYBar.EffectiveAmount;
			}
			else
			{
				if (b)
				{
					return this.bottomXBar.EffectiveAmount;
				}
				return this.bottomYBar.EffectiveAmount;
			}
		}

		/// <summary>
		/// a is an output array with at least two slots and receives the unit vectors of the first
		/// two bounding segments. The result always has four entries in the fixed order top X, top
		/// Y, bottom X, bottom Y. Layers that c excludes stay as empty arrays, so the indices never
		/// shift.
		/// </summary>
		internal List<TempRooPlateGangJin[]> BuildRebarLines(Vector3d[] a, RooBeam[] b, BanCalcEnum c)
		{
			TempRooPlateGangJin[] array = new TempRooPlateGangJin[0];
			TempRooPlateGangJin[] array2 = new TempRooPlateGangJin[0];
			TempRooPlateGangJin[] array3 = new TempRooPlateGangJin[0];
			TempRooPlateGangJin[] array4 = new TempRooPlateGangJin[0];
			// The top layer is laid out on the outline offset by Cover. With Thickness 150 and
			// Cover 25, the top bars sit at offset 25 and the bottom bars at 125.
			RooArea3D[] array5 = new RooArea3D[]
			{
				this.slabArea.Offset(this.Cover)
			};
			SegmentLine3d[] array6 = this.slabArea.ComputeBoundingSegments(array5, this.GetDirectionVector());
			a[0] = array6[0].Vector().Normal();
			a[1] = array6[1].Vector().Normal();
			RooBuJinData rooBuJinData = new RooBuJinData(array6, array5[0]);
			Bound2d box = this.slabArea.GetBoundary().Bound;
			// Only beams whose bounds overlap the slab bounds, with a tolerance of 5, are passed
			// on for layout.
			rooBuJinData.Beams = (from F in b
			where GeometryHelpers.BoundsOverlap(F.GetBounds(), box, 5.0)
			select F).ToArray<RooBeam>();
			// The top X settings are loaded before the branch. In a Bottom-only run they are
			// overwritten before any bars are built.
			rooBuJinData.Offset = this.StartDistance;
			rooBuJinData.Amount = this.topXBar.Amount;
			rooBuJinData.PrimaryType = this.topXBar.First;
			rooBuJinData.SecondaryType = this.topXBar.Second;
			if (c == BanCalcEnum.All || c == BanCalcEnum.Mian)
			{
				array = rooBuJinData.BuildFirstLinePlates();
				rooBuJinData.Amount = this.topYBar.Amount;
				rooBuJinData.PrimaryType = this.topYBar.First;
				rooBuJinData.SecondaryType = this.topYBar.Second;
				array2 = rooBuJinData.BuildSecondLinePlates();
			}
			if (c == BanCalcEnum.All || c == BanCalcEnum.Bottom)
			{
				// The bottom layer swaps in a section cutter at Thickness − Cover and reuses the
				// same bounding segments and beams.
				rooBuJinData.RooData = new PlateSectionCutter(this.slabArea.Offset(this.Thickness - this.Cover));
				rooBuJinData.Amount = this.bottomXBar.Amount;
				rooBuJinData.PrimaryType = this.bottomXBar.First;
				rooBuJinData.SecondaryType = this.bottomXBar.Second;
				array3 = rooBuJinData.BuildFirstLinePlates();
				rooBuJinData.Amount = this.bottomYBar.Amount;
				rooBuJinData.PrimaryType = this.bottomYBar.First;
				rooBuJinData.SecondaryType = this.bottomYBar.Second;
				array4 = rooBuJinData.BuildSecondLinePlates();
			}
			return new List<TempRooPlateGangJin[]>
			{
				array,
				array2,
				array3,
				array4
			};
		}

		/// <summary>
		/// GangJin must hold the four arrays in the order returned by BuildRebarLines, and a lists
		/// the candidate neighbouring areas. If no neighbour is left after filtering, nothing is
		/// trimmed or extended.
		/// </summary>
		internal void ApplyRebarToBeams(List<TempRooPlateGangJin[]> GangJin, RooArea3D[] a)
		{
			Bound2d box = GeometryHelpers.Inflate(this.slabArea.GetBoundary().Bound, 5.0);
			// Candidates are first filtered by overlap with the slab bounds, inflated by 5.
			List<RooArea3D> list = (from F in a
			where GeometryHelpers.BoundsOverlap(F.GetBoundary().Bound, box, 5.0)
			select F).ToList<RooArea3D>();
			// A candidate is dropped when the count of slab vertices matching its vertices within
			// 5 equals its vertex count. For example, a 4-vertex copy of this slab's outline gives
			// 4 = 4 and is removed. The i-- keeps the loop on the element that slides into the
			// freed index.
			for (int i = 0; i < list.Count; i++)
			{
				Polygon polygon = list[i].GetBoundary();
				List<Point2d> list2 = new List<Point2d>();
				int num = 0;
				for (int j = 0; j < this.slabArea.GetBoundary().Count; j++)
				{
					if (GeometryHelpers.ContainsPoint(polygon.Bound, this.slabArea.GetBoundary()[j], 5.0))
					{
						if (polygon.Count<Point2d>((Point2d F) => GeometryHelpers.IsNear2d(F, this.slabArea.GetBoundary()[j], 5.0)) > 0)
						{
							num++;
						}
						else
						{
							list2.Add(this.slabArea.GetBoundary()[j]);
						}
					}
				}
				if (num == polygon.Count)
				{
					list.RemoveAt(i--);
				}
			}
			if (list.Count == 0)
			{
				return;
			}
			// The neighbours are offset to the top (StartDistance) and bottom (Thickness −
			// StartDistance) layer depths before they are handed to the trimmers.
			RooArea3D[] a2 = (from F in list
			select F.Offset(this.StartDistance)).ToArray<RooArea3D>();
			RooArea3D[] b = (from F in list
			select F.Offset(this.Thickness - this.StartDistance)).ToArray<RooArea3D>();
			List<PlateTrimmer> list3 = PlateTrimmer.CreateTrimmers(StaticDebugClass.PointsToSegmentLines(this.slabArea.GetBoundary(), true, 0.0), this.slabArea.normal, a2, b);
			// Each trimmer starts with empty candidate lists. It takes the top arrays as positive
			// candidates and the bottom arrays as negative candidates, then trims both sides.
			foreach (PlateTrimmer plateTrimmer in list3)
			{
				plateTrimmer.PositiveCandidates = new List<PlateTrimmer.TrimCandidate>();
				plateTrimmer.NegativeCandidates = new List<PlateTrimmer.TrimCandidate>();
				plateTrimmer.AddCandidates(GangJin[0], true);
				plateTrimmer.AddCandidates(GangJin[1], true);
				plateTrimmer.AddCandidates(GangJin[2], false);
				plateTrimmer.AddCandidates(GangJin[3], false);
				plateTrimmer.TrimBothSides();
			}
			// a4 is the top-layer plane and a3 the bottom-layer plane. ExtendRebarEnds uses them
			// to lift shifted Kong ends back into 3D.
			RooArea3D a3 = this.slabArea.Offset(this.Thickness - this.StartDistance);
			RooArea3D a4 = this.slabArea.Offset(this.StartDistance);
			this.ExtendRebarEnds(GangJin[0], a4, a3, true);
			this.ExtendRebarEnds(GangJin[1], a4, a3, true);
			this.ExtendRebarEnds(GangJin[2], a4, a3, false);
			this.ExtendRebarEnds(GangJin[3], a4, a3, false);
		}

		/// <summary>
		/// Bars that already have both caps are left alone. End states other than Kong move the
		/// end outward along mNormal. Top bars (d true) get a cap pointing in -Z; bottom bars are
		/// only lengthened. A Kong end is shifted by Cover along vNormal, forward at the start
		/// and backward at the end.
		/// </summary>
		internal void ExtendRebarEnds(TempRooPlateGangJin[] a, RooArea3D b, RooArea3D c, bool d)
		{
			if (a == null || a.Length == 0)
			{
				return;
			}
			// Non-Kong ends are lifted onto this plane: StartDistance deep for top bars, Thickness
			// − StartDistance for bottom bars.
			RooArea3D rooArea3D = d ? this.slabArea.Offset(this.StartDistance) : this.slabArea.Offset(this.Thickness - this.StartDistance);
			foreach (TempRooPlateGangJin tempRooPlateGangJin in a)
			{
				if (tempRooPlateGangJin.startCap == null || tempRooPlateGangJin.endCap == null)
				{
					Vector2d vector = tempRooPlateGangJin.line.vNormal;
					if (tempRooPlateGangJin.startState != BanGanJinDuan.Kong)
					{
						if (d)
						{
							// The end moves by the end width less DuanBuBHC. If startWidth were
							// 200 and DuanBuBHC 20, the start would move 180 along −mNormal.
							tempRooPlateGangJin.line.StartPoint = rooArea3D.LiftToPlane(tempRooPlateGangJin.line.StartPoint.To2d() - tempRooPlateGangJin.line.mNormal.To2d() * (tempRooPlateGangJin.startWidth - RooBuJinData.DuanBuBHC));
							// The cap length is the FabricationNote formula evaluated for the
							// bar's layer and the end width.
							int d2 = RooBuJinData.EvaluateFormula(RooBuJinData.FabricationNote, tempRooPlateGangJin.Layer, tempRooPlateGangJin.startWidth);
							tempRooPlateGangJin.startCap = new TelosModel(new Vector3d(0.0, 0.0, -1.0), d2);
						}
						else
						{
							// For bottom bars the extension length itself comes from the
							// BottomReinforcement formula, and no cap is added.
							int d3 = RooBuJinData.EvaluateFormula(RooBuJinData.BottomReinforcement, tempRooPlateGangJin.Layer, tempRooPlateGangJin.startWidth);
							tempRooPlateGangJin.line.StartPoint = rooArea3D.LiftToPlane(tempRooPlateGangJin.line.StartPoint.To2d() - tempRooPlateGangJin.line.mNormal.To2d() * d3);
						}
					}
					else if (tempRooPlateGangJin.startCap == null)
					{
						// The shift of a Kong end uses vNormal, unlike non-Kong ends, and the
						// point is lifted onto b for top bars and onto c for bottom bars.
						tempRooPlateGangJin.line.StartPoint = (d ? b : c).LiftToPlane(tempRooPlateGangJin.line.StartPoint.To2d() + vector * this.Cover);
						if (d)
						{
							// A top Kong end gets a cap whose length comes from the BanZhongWG
							// formula.
							int d4 = RooBuJinData.EvaluateFormula(RooBuJinData.BanZhongWG, tempRooPlateGangJin.Layer, tempRooPlateGangJin.endWidth);
							tempRooPlateGangJin.startCap = new TelosModel(new Vector3d(0.0, 0.0, -1.0), d4);
						}
					}
					if (tempRooPlateGangJin.endState != BanGanJinDuan.Kong)
					{
						if (d)
						{
							tempRooPlateGangJin.line.EndPoint = rooArea3D.LiftToPlane(tempRooPlateGangJin.line.EndPoint.To2d() + tempRooPlateGangJin.line.mNormal.To2d() * (tempRooPlateGangJin.endWidth - RooBuJinData.DuanBuBHC));
							int d5 = RooBuJinData.EvaluateFormula(RooBuJinData.FabricationNote, tempRooPlateGangJin.Layer, tempRooPlateGangJin.endWidth);
							tempRooPlateGangJin.endCap = new TelosModel(new Vector3d(0.0, 0.0, -1.0), d5);
						}
						else
						{
							int d6 = RooBuJinData.EvaluateFormula(RooBuJinData.BottomReinforcement, tempRooPlateGangJin.Layer, tempRooPlateGangJin.endWidth);
							tempRooPlateGangJin.line.EndPoint = rooArea3D.LiftToPlane(tempRooPlateGangJin.line.EndPoint.To2d() + tempRooPlateGangJin.line.mNormal.To2d() * d6);
						}
					}
					else if (tempRooPlateGangJin.endCap == null)
					{
						tempRooPlateGangJin.line.EndPoint = (d ? b : c).LiftToPlane(tempRooPlateGangJin.line.EndPoint.To2d() - vector * this.Cover);
						if (d)
						{
							int d7 = RooBuJinData.EvaluateFormula(RooBuJinData.BanZhongWG, tempRooPlateGangJin.Layer, tempRooPlateGangJin.endWidth);
							tempRooPlateGangJin.endCap = new TelosModel(new Vector3d(0.0, 0.0, -1.0), d7);
						}
					}
				}
			}
		}

		/// <summary>
		/// a holds six running extremes: minX, maxX, minY, maxY, minZ, maxZ. Values only widen, so
		/// the caller should seed a with opposite extremes such as +∞/−∞ before calling this for
		/// each plate.
		/// </summary>
		internal void ExpandBounds(double[] a)
		{
			Bound2d bound2d = this.slabArea.GetBounds();
			if (bound2d.X1 < a[0])
			{
				a[0] = bound2d.X1;
			}
			if (bound2d.X2 > a[1])
			{
				a[1] = bound2d.X2;
			}
			if (bound2d.Y1 < a[2])
			{
				a[2] = bound2d.Y1;
			}
			if (bound2d.Y2 > a[3])
			{
				a[3] = bound2d.Y2;
			}
			// Z limits come from the world vertices, because the plan bounds carry no height.
			List<Point3d> list = this.slabArea.GetWorldVertices();
			foreach (Point3d point3d in list)
			{
				if (point3d.Z < a[4])
				{
					a[4] = point3d.Z;
				}
				if (point3d.Z > a[5])
				{
					a[5] = point3d.Z;
				}
			}
		}

		/// <summary>
		/// One shared form is reused and rebuilt only when it is null or disposed. It is shown
		/// before this plate is loaded, and returning true reports the double-click as handled.
		/// </summary>
		public override bool DoubleClickEdit(DoubleClickEntity e)
		{
			if (PlateCommands.PlateForm == null || PlateCommands.PlateForm.IsDisposed)
			{
				PlateCommands.PlateForm = new RooPlateForm();
			}
			SnowAttribute.Command("ShowForm", PlateCommands.PlateForm);
			PlateCommands.PlateForm.LoadPlates(new Entity[]
			{
				this
			}, false);
			return true;
		}

		public override void ReadFiele(SnowFile f)
		{
			base.ReadFiele(f);
			// Format byte: StartDistance and Cover are read only when it is above 0; otherwise
			// they keep their current values.
			int num = f.ReadByte();
			this.slabArea = new RooArea3D();
			this.slabArea.Load(f);
			this.SetAngle(f.ReadDouble());
			this.BianHao = f.ReadText(VerClass.TextEncoding);
			this.topXBar = f.ReadObject<JointBond>();
			this.topYBar = f.ReadObject<JointBond>();
			this.bottomXBar = f.ReadObject<JointBond>();
			this.bottomYBar = f.ReadObject<JointBond>();
			if (num > 0)
			{
				this.StartDistance = f.ReadUInt16();
				this.Cover = f.ReadUInt16();
			}
		}

		public override void WriteFiele(SnowFile f)
		{
			base.WriteFiele(f);
			// Always writes format 1, so the fields below must stay in the same order that
			// ReadFiele reads them.
			f.WriteByte(1);
			this.slabArea.Save(f);
			f.WriteDouble(this.Angle());
			f.WriteText(this.BianHao, VerClass.TextEncoding);
			f.WriteObject<JointBond>(this.topXBar);
			f.WriteObject<JointBond>(this.topYBar);
			f.WriteObject<JointBond>(this.bottomXBar);
			f.WriteObject<JointBond>(this.bottomYBar);
			f.WriteUInt16(this.StartDistance);
			f.WriteUInt16(this.Cover);
		}
	}
}
