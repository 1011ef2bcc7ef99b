/*
 * Wraps a base bar view with a translation Offset and uses it to draw, edit, schedule and cut bars
 * that are either straight runs with joints or free polylines (barType 未知). Point data stays
 * untranslated in pData and bars[0]; StartPoint, EndPoint, grips, bounds and drawing add Offset.
 * The joints list stores each connection point as a Span measured from the previous joint, or from
 * StartPoint.X for the first, so every method that needs absolute X rebuilds it by summing spans
 * in order. Schedule output goes through BookOutput in Start/End pairs, and a new pair begins
 * wherever the fitting on the two sides of a joint differs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Snow;
using Grand;
using System.Text.RegularExpressions;
using System.Drawing;
using BeamSettings;

namespace UtilityBeam
{
	public class ChangGangJinView : BaseGangJinView, IDrag
	{
		/// <summary>
		/// Translation kept apart from the stored points. It is written and read by WriteFiele and
		/// ReadFiele, and changed by Drag, SetMovePoint, ShiftBy, ExplodeAt and CopyAlignedTo.
		/// </summary>
		internal Grand.Point3d Offset;
		/// <summary>
		/// The setter goes through SetStartHook, so changing the hook text on a straight bar also
		/// moves its start and the first joint span.
		/// </summary>
		[DisplayName("起端部"), TypeConverter(typeof(HookModelConverter)), Entity(Matching = true), Category("钢筋")]
        public override string StartHook
        {
            get { return base.StartHook; }
            set {
				SetStartHook (value);
            }
        }

		/// <summary>
		/// The setter goes through SetEndHook, which moves the end to match the new hook's reach.
		/// </summary>
		[Entity(Matching = true), DisplayName("止端部"), Category("钢筋"), TypeConverter(typeof(HookModelConverter))]
        public override string EndHook
        {
            get { return base.EndHook; }
            set {
				SetEndHook (value);
            }
        }
		/// <summary>
		/// Starts from Bound2d.Infinity and adds each pData point shifted by Offset in X and Y,
		/// ignoring Z. BreakFreeShape compares this box with a partition line's box.
		/// </summary>
		internal Grand.Bound2d ComputeBounds(){
            Grand.Bound2d b = Grand.Bound2d.Infinity;
            foreach (GangJinPoint p in pData)
                b.Add(new Point2d(p.X + Offset.X, p.Y + Offset.Y));
            return b;
        }


		/// <summary>
		/// Shifts the base start by Offset rounded with RoundToTenth, in X and Y only.
		/// BookShapeTable reads base.StartPoint directly when it needs the unshifted point.
		/// </summary>
		internal override GangJinPoint StartPoint {
			get {
				GangJinPoint S = base.StartPoint;

				S.X += GeometryHelpers.RoundToTenth(Offset.X);
				S.Y += GeometryHelpers.RoundToTenth(Offset.Y);
				return S;
			}
		}
		/// <summary>
		/// Mirrors StartPoint for the end of the bar: base end plus rounded Offset X and Y.
		/// </summary>
		internal override GangJinPoint EndPoint {
			get {
				GangJinPoint S = base.EndPoint;
				S.X += GeometryHelpers.RoundToTenth(Offset.X);
				S.Y += GeometryHelpers.RoundToTenth(Offset.Y);
				return S;
			}
		}
		//////////////////////////////////////////////////////////////////////////////
		internal override int TotalLength {
			// Both hook lengths plus the bar body. For 未知 the body is the sum of all polyline
			// segment lengths; for other types it is only the X distance from first to last point.
			// Example: hooks of 100 and 150 on a bar from X 0 to X 6000 give 6250 before
			// RoundToTenth.
			get {
				double Length = GetStartHookLength() + GetEndHookLength();
				if (barType == BeamGangJinType.未知) {
					for (int i = 0; i < pData.Length - 1; i++)
						Length += (pData [i] - pData [i + 1]).Length ();
				} else {
					Length += pData.Last ().X - pData [0].X;
				}
				return GeometryHelpers.RoundToTenth(Length);
			}

		}
		//////////////////////////////////////////////////////////////////////////////
		public ChangGangJinView ()
		{
            // Every constructor starts Offset at the zero point, so a new bar draws where its data
            // says until it is dragged or shifted.
            Offset = new Point3d();
		}
		public ChangGangJinView (IList<Grand.Point2d> list, Grand.SL_JB_ZJ sjz) : base (list, sjz)
		{
            Offset = new Point3d();
		}
		public ChangGangJinView (GangJinPoint[] GJData, HookModel[] hook, LayerKey jbt, BeamGangJinType gjType, int Pai) : base(GJData,hook,jbt,gjType,Pai){
            Offset = new Point3d();
		}

		public ChangGangJinView (GangJinPoint[][] Data, int Pai, BeamGangJinType gjtype, LayerKey jbt) : base(Data,  jbt, gjtype, Pai) {
            Offset = new Point3d();
		}

		/////////////////////////////////////////////////////////////////////////////
		public override void Draw(Geometry g){
			g.PushMatrix ();
			g.Translated (Offset);
			if (barType == BeamGangJinType.未知) {
				g.SetColor (Color);
				var A1_Data = new List<Point2d> ();
				A1_Data = pData.Select (F => F.To2d ()).ToList ();
				drawLen (g, SL + Spec.RepString, 0, GetStartHookLength(), GetEndHookLength(), -1, A1_Data, LengthHeight, SJZHeight, LineWidth, true);
				// ApplyHooks gets the list before DrawPolyline, so whatever it adds to A1_Data is
				// drawn as part of the same line.
				ApplyHooks(A1_Data, g);
				g.DrawPolyline (A1_Data, LineWidth,false);
			}

			// Diagonal and bent bars draw only bars[0], projected with To2dXZ. Every other type,
			// including 未知, also goes through Draw(g, 常规梁).
			if (barType == BeamGangJinType.对角斜筋 || barType == BeamGangJinType.折线筋) {
				var A1_Data = bars [0].Select (F => F.To2dXZ ()).ToList ();
				g.DrawPolyline (A1_Data, LineWidth,false);
			} else {
				Draw (g, IGarvoriaType.常规梁);
			}
			g.PopMatrix ();
		}
		internal override void DrawLen (Geometry g, double x, int chazhi, double Y)
		{
            // The Y argument is ignored; the base call always receives Offset.Y, so length text
            // follows the bar's vertical drag.
            base.DrawLen (g, x, chazhi, Offset.Y);
		}
		public override bool ReceiveInput (string txt, object data)
		{

			// For 未知 bars, data is an object array whose first element selects the operation.
			// Operation 0 treats txt as a spec: JB.Replace rewrites it, SL_JB_ZJ.Extract parses
			// it, and SL and Spec change only when parsing succeeds. True is returned either way.
			if (barType == BeamGangJinType.未知) {
				object[] d = (object[])data;
				int Caozuo = (int)d [0];
				if (Caozuo == 0) {
					txt = JB.Replace (txt, true);
					var sjz = SL_JB_ZJ.Extract (ref txt, false);
					if (sjz.HasValue) {
                        this.SL = sjz.Value.SL;
                        Spec = new JB_ZJ(sjz.Value.JB, sjz.Value.ZJ);
					}
					return true;
				}
				// Any other operation expects a segment length, optionally prefixed by 左 or 右;
				// only the first match in the text is used.
				Regex r = new Regex (@"([左右]?)(-?\d+)");
				if (!r.IsMatch (txt))
					return false;
				Match m = r.Match (txt);
				int Mc = int.Parse (m.Groups [2].Value);
				// An empty prefix or 右 gives IsStart true; only 左 gives false.
				bool IsStart = (m.Groups [1].Value == "" ? true : m.Groups [1].Value == "左" ? false : true);
				// Requested lengths below 50, including negative ones, are raised to 50.
				if (Mc < 50)
					Mc = 50;
				object[] d2 = (object[])data;
				int PanD;
				// A three-element data array means segment 0; a longer one carries the segment
				// index in element 3.
				if (d2.Length == 3) {
					PanD = 0;
				} else {
                    PanD =(int) d2[3];
				}
				var so = Mc;
				var I = pData [PanD + 1].To2d () - pData [PanD].To2d ();
				// Mc becomes the change needed: requested length minus the current segment length
				// rounded to a tenth. Example: a segment from (0,0) to (3000,0) and input "3500"
				// give Mc 500. Changes smaller than 2 in size return false and leave the points
				// alone.
				Mc = so - GeometryHelpers.RoundToTenth (I.Length ());
				if (Math.Abs (Mc) < 2)
					return false;

				I = pData [PanD + 1].To2d () - pData [PanD].To2d ();
				I = I.Normal ();
				// The shift is the unit direction of the segment scaled by Mc, so the segment
				// changes length without turning.
				var I2 = I.To3d () * Mc;

				// With IsStart the segment's first point stays and every later point moves forward
				// along the direction. Otherwise the segment's first point and all earlier ones
				// move back by the same vector. pData and bars[0] are updated together at each
				// index.
				if (IsStart) {
					for (int i = PanD + 1; i < pData.Length; i++) {
						pData [i] += I2;
						bars [0] [i] += I2;
					}
				} else {
					while (PanD >= 0) {
						pData [PanD] -= I2;
						bars [0] [PanD] -= I2;
						--PanD;
					}
				}
				return true;

			}

            
            // Every type other than 未知 is handled by ApplyEdit with 常规梁.
            return ApplyEdit (txt, data, IGarvoriaType.常规梁);
		}

		public override void GetGripPoints (List<Snow.Grip> grips)
		{
			// Free-shape bars get one grip per vertex, with the vertex index as grip data and
			// Offset added, which MoveGripPoints later subtracts again.
			if (barType == BeamGangJinType.未知) {
				Grand.Vector3d VMoveVec = new Grand.Vector3d (Offset.X, Offset.Y, 0);
				for (int i = 0; i < pData.Length; i++) {
					var hh = pData [i];
					grips.Add (new Grip (hh.To3d () + VMoveVec, i));
				}
			} else {

                // Straight bars get end grips tagged -1 for start and 1 for end; MoveGripPoints
                // uses that direction to choose TrimHead or TrimTail.
                grips.Add(new BeamCountGrips.BeamCountGrip(StartPoint.To3d(), -1));
                grips.Add(new BeamCountGrips.BeamCountGrip(EndPoint.To3d(), 1));

                // Joint X positions are rebuilt by summing spans from StartPoint.X. Each joint
                // grip carries {index, previous joint X, this joint X, next joint X or
                // EndPoint.X}. Example: start 0, spans 3000 and 2000, end 8000 give
                // {0,0,3000,5000} and {1,3000,5000,8000}.
                if(JointCount > 0)
                {
                    int LastX = StartPoint.X;
                    for (int i = 0; i < JointCount; i++)
                    {
                        int ThisX = LastX;
                        int MidX = LastX + (int)joints[i].Span;
                        int SideX = i == JointCount - 1 ? EndPoint.X : MidX+(int)joints[i+1].Span;
                        grips.Add(new GangJinJTGrip(new Point3d(MidX, Offset.Y, 0), new int[] { i ,ThisX, MidX, SideX }, joints[i]));
                        LastX = MidX;
                    }
                }
            }
		}
		public override void GetGripPanels(List<GripPanel> panels)
        {
            // A connector panel is placed 300 above each joint, with X rebuilt from the spans the
            // same way as in GetGripPoints.
            if(JointCount > 0)
            {
                int LastX = StartPoint.X;
                for (int i = 0; i < JointCount; i++)
                {
                    int MidX = LastX + (int)joints[i].Span;
                    int SideX = i == JointCount - 1 ? EndPoint.X : MidX + (int)joints[i + 1].Span;
                    panels.Add(new BeamPanels.BeamConnectorPanel(new Point2d(MidX, Offset.Y + 300), i));
                    LastX = MidX;
                }
            }



            // The document's ridges and focus entities are collected; the beam type comes from the
            // first focus entity and defaults to 梁 when there is none.
            List<RidgeView> rData = Doc().Where(F => F is RidgeView).Select(F => (RidgeView)F).ToList();
            List<FocusEntity> fData = Doc().Where(F => F is FocusEntity).Select(F => (FocusEntity)F).ToList();
            var gLvdType = BeamType.梁;
            if (fData.Count > 0) gLvdType = fData [0].View.CurrentBeamType;
            // Each end gets a hook selector 200 above it, built from the ridge FindNearestRidge
            // returns for that end (flag true for start, false for end) and tagged -1 or 1.
            Ridge bRidge = BeamRebarDrafting.BeamRebarCommands.FindNearestRidge(rData.ToList(), StartPoint.X, EndPoint.X, true);
            panels.Add(new BeamRebar.Ui.HookSelectorPanel(new Point2d(StartPoint.X, StartPoint.Y + 200),bRidge,gLvdType, -1));
            bRidge = BeamRebarDrafting.BeamRebarCommands.FindNearestRidge(rData.ToList(), StartPoint.X, EndPoint.X, false);
            panels.Add(new BeamRebar.Ui.HookSelectorPanel(new Point2d(EndPoint.X, EndPoint.Y + 200), bRidge, gLvdType, 1));
            return;

        }
		public override void MoveGripPoints (Grip g, Grand.Vector3d offset)
		{


            // End grips: the X drag is snapped with RoundToStep and stored on the grip. The start
            // grip passes GetOffset to TrimHead, the end grip passes it negated to TrimTail.
            if (g is BeamCountGrips.BeamCountGrip)
            {
                var  g2 = (BeamCountGrips.BeamCountGrip)g;
                g2.Offset = GeometryHelpers.Setup.RoundToStep (offset.X);
                if (g2.Direction == -1)
                {
                    TrimHead(g2.GetOffset(), false);
                }
                else
                {
                    TrimTail(-g2.GetOffset());
                }
                return;
            }

            // Joint grips: the stock length limit comes from GetYuanCai with the diameter of the
            // joint's resolved fitting, or 20 when that diameter is not positive.
            if (g is GangJinJTGrip)
            {
                var Nm = (GangJinJTGrip)g;
                int[] dadta = (int[])Nm.Data;
                int Pai = dadta[0];
                Point3d P = g.Point + offset;
                int Max = 9000;

                int YunYu = 20;
                JB_ZJ JB = joints[Pai].ResolveFitting(Spec);
                if (JB.ZJ.ToInt32()>0)
                {
                    YunYu = JB.ZJ.ToInt32();
                }
                Max = GeometryHelpers.Setup.GetYuanCai(YunYu);

                var A = joints[Pai].Length / 2;
                // Dragging more than 20 above the grip measures the new piece from the joint to
                // the next joint (dadta[3]), adding half the next joint's length and, on the last
                // joint, the end hook length. Otherwise the piece is measured from the previous
                // joint (dadta[1]), adding the start hook length on the first joint.
                if (P.Y > Nm.Point.Y + 20)
                {
                    Nm.IsRight = true;
                    var K45 = GeometryHelpers.Setup.RoundToStep(offset.X);

                    var gggggggg = Pai == JointCount - 1 ? GetEndHookLength() : 0;
                    var gggggggg2 = Pai < JointCount - 1 ? joints[Pai + 1].Length / 2 : 0;

                    // The length is capped at Max, then the joint X is worked back from the capped
                    // length so a capped drag stops at the limit.
                    var GO = GeometryHelpers.RoundDoubledHalf((dadta[3] - dadta[2] - K45 + gggggggg+ gggggggg2) + A);
                    if (GO > Max) GO = Max;
                    Nm.Len = GO;
                    Nm.X = dadta[3] - GO + (gggggggg + A+gggggggg2);

                }
                else
                {
                    Nm.IsRight = false;
                    var K45 = GeometryHelpers.Setup.RoundToStep(offset.X);
                    var gggggggg = Pai == 0 ? GetStartHookLength() : 0;
                    var gggggggg2 = Pai >0 ? joints[Pai - 1].Length / 2 : 0;

                    // Example: joint 0 with data {0,0,3000,5000}, no start hook, zero joint length
                    // and a 500 drag give GO = RoundDoubledHalf(3500); if that is within Max, the
                    // joint goes to about X 3500.
                    var GO = GeometryHelpers.RoundDoubledHalf(dadta[2] - dadta[1] + K45 + gggggggg + A+gggggggg2);
                    if (GO > Max) GO = Max;
                    Nm.Len = GO;
                    Nm.X = dadta[1] + GO - (gggggggg + A +gggggggg2);

                }

                // A joint dragged closer to the previous joint than half its length (75 when its
                // length is 0), or within 50 of the next one, is removed. Its span is added to the
                // following joint so that joint keeps its absolute X.
                if (Nm.X < dadta[1] + (joints[Pai].Length == 0 ? 75 : joints[Pai].Length / 2) || Nm.X > dadta[3] - 50)
                {
                    if(Pai < JointCount  - 1)
                    {
                        var SH = joints[Pai + 1];
                        SH.Span += (uint)(dadta[2] - dadta[1]);
                        joints[Pai + 1] = SH;
                    }

                    joints.RemoveAt(Pai);
                }
                else
                {

                    // Otherwise the joint's span becomes its new distance from the previous joint,
                    // and the next joint's span is reset so the next joint stays at dadta[3].
                    var SH = joints[Pai];
                    SH.Span = (uint)(Nm.X - dadta[1]);
                    joints[Pai] = SH;

                    

                    if (Pai < JointCount - 1)
                    {
                        SH = joints[Pai + 1];
                        SH.Span = (uint)(dadta[3] - Nm.X);
                        joints[Pai + 1] = SH;
                    }
                    


                }


            

                return;
            }

            // Vertex grips: Offset is taken back out so the stored point stays untranslated.
            Point3d po = g.Point + offset - new Vector3d(Offset.X,Offset.Y,0);
            int Len = (int)g.Data;
			bars [0] [Len] = new GangJinPoint (po);
			// A vertex that lands on a neighbour is removed, so the polyline keeps no zero-length
			// segment.
			if (Len > 0 && bars [0] [Len] == bars [0] [Len - 1])
				Overt.ArrayRemoveAt (ref bars [0], Len);
			else if (Len < bars [0].Length - 1 && bars [0] [Len] == bars [0] [Len + 1])
				Overt.ArrayRemoveAt (ref bars [0], Len);
			// pData is reassigned because ArrayRemoveAt takes bars[0] by ref and may replace that
			// array.
			pData = bars [0];
		}
		//////////////////////////////////////////////
		public override void WriteFiele (SnowFile f)
		{
			// Writes base data, a byte 0, then Offset. ReadFiele must read in this same order.
			base.WriteFiele (f);
			f.WriteByte (0);
			f.WritePoint3d (Offset);
		}
		/// <summary>
		/// Reads base data, skips the byte, then restores Offset, matching the order WriteFiele
		/// writes.
		/// </summary>
		public override void ReadFiele (SnowFile f)
		{
			base.ReadFiele (f);
			f.ReadByte();
			Offset = f.ReadPoint3d ();
		}
		internal override bool IsCopyOrZiYouHua ()
        {
            // Returns the base result; Drag uses it to choose free movement or vertical movement
            // only.
            return base.IsCopyOrZiYouHua();


		}
		internal override void SetMovePoint(Vector3d MoveVec)
		{
			// Sets Offset.Y to the vector's Y rather than adding it, and leaves X alone.
			this.Offset.Y = MoveVec.Y;


		}
		public void Drag (Vector3d v)
		{
        	// When IsCopyOrZiYouHua is true the bar moves in every axis; otherwise only Y changes,
        	// so X positions tied to joints and supports stay put.
        	if(IsCopyOrZiYouHua())
				Offset += v;
			else
				Offset.Y += v.Y;
		}
		internal void CollectLapJoints(List<int[]> DaJieData)
		{
			// Only 上部筋 and 下部筋 bars with at least one joint add anything.
			BeamGangJinType zzz = GetGangJinType();
			if (zzz != BeamGangJinType.上部筋 && zzz != BeamGangJinType.下部筋)
				return;
			if (JointCount == 0)
				return;
			int LastX = StartPoint.X;
			for (int i = 0; i < JointCount; i++)
			{
				ConnPoint connP = joints[i];

				// Each joint's X is rebuilt by adding spans in order. A 搭接 joint adds {lap start,
				// lap length}, the start being the joint X minus half the length. Example: start
				// 0, span 4000, length 1200 give {3400, 1200}.
				LastX += (int)connP.Span;

				if (connP.GetJointType() == BeamJieTouEnum.搭接)
				{
					DaJieData.Add(new int[] { LastX-GeometryHelpers.RoundToTenth(connP.Length*0.5),connP.Length});
				}
			}

		}
		internal override string[] GetBeiZhu (List<Entity> ent , int P)
        {

            // Returns a pair: s[0] names the bar group and s[1] describes which ridges or pillars
            // it runs through. IsLeft is set only for 上部筋 bars and selects the pillar-based
            // wording below.
            Func<Entity, bool> GetPillar = F => F is PillarView;
            Func<Entity, PillarView> GetPillarTo = F => (PillarView)F;

            Func<Entity, bool> GetRidge = F => F is RidgeView;
            Func<Entity, RidgeView> GetRidgeTo = F => (RidgeView)F;
            var allDataEnt = ent;

            var gangjt = GetGangJinType ();
            string[] s = new string[]{ "", "" };
			bool IsLeft = false;

			if (gangjt == BeamGangJinType.上部筋) {
				if (barType == BeamGangJinType.架立筋)
					s [0] = barType.ToString ();
				else
					s [0] = string.Format ("上部筋{0}排", Pai + 1);
				IsLeft = true;
			} else if (gangjt == BeamGangJinType.下部筋)
				s [0] = string.Format ("下部筋{0}排", Pai + 1);
			else
				s [0] = EnumHelper.GetDescription (gangjt);

            // Pillars and ridges are picked from ent. gvds[0] and the last ridge are read
            // directly, so ent must hold at least one RidgeView.
            var pillars = allDataEnt.Where(GetPillar).Select(GetPillarTo).ToList();
            var gvds = allDataEnt.Where (GetRidge).Select (GetRidgeTo).ToList ();
            int SX = StartPoint.X;
            int EX = EndPoint.X;

            var t1 = gvds[0].GetSpanRange();
            var t2 = gvds[gvds.Count - 1].GetSpanRange();
            // A bar that starts before the middle of the first ridge and ends past the middle of
            // the last one gets the fixed note, but only when those are two different ridges.
            if (SX < t1[0] + gvds[0].ridge.Length / 2 && EX > t2[0] + gvds[gvds.Count - 1].ridge.Length / 2)
            {
                if (!gvds[0].Equals(gvds[gvds.Count - 1]))
                    s[1] = "（带订制架立筋）";
            }
            else
            {
                // A ridge counts when either end of its span range lies strictly inside (SX, EX),
                // or when it contains SX and does not end before EX.
                Func<RidgeView, bool> func = F =>
                {
                    var g1 = F.GetSpanRange();
                    if ((SX < g1[1] && EX > g1[1]) || (SX < g1[0] && EX > g1[0]))
                        return true;
                    return g1[0] <= SX && !(g1[1] < EX);
                };
                var LK = gvds.Where(func).ToList();

                if (IsLeft)
                {
                    // For top bars, a pillar counts only when one of its range ends lies strictly
                    // inside the bar.
                    Func<PillarView, bool> func1 = F =>
                    {
                        var g1 = F.GetSpanRange();
                        return (SX < g1[1] && EX > g1[1]) || (SX < g1[0] && EX > g1[0]);
                    };

                    var LPZ = pillars.Where(func1).ToList();
                    // With no crossed pillar and exactly one ridge, the note is that ridge's text
                    // with "梁跨架立筋" removed.
                    if (LPZ.Count == 0 && LK.Count == 1)
                    {
                        s[1] = string.Format("（连通{0}）", LK[0].ridge.GetBeiZhu(true).Replace("梁跨架立筋", ""));
                    }
                    else if (LPZ.Count > 0 || LK.Count > 0)
                    {
                        var iii = LK[0].GetSpanRange();
                        var jjj = LPZ[0].GetSpanRange();

                        // With one crossed pillar, the mark is chosen from ridge positions. For
                        // two ridges, the bar's reach into each is compared with a fifth of that
                        // ridge's length. Example: first ridge 6000 long ending at 6000 and SX
                        // 5000 give dist1 1000 under 1200, which picks 首段标注 when the end reach
                        // exceeds its fifth.
                        if (LPZ.Count == 1)
                        {
                            string TT = "";
                            if (LK.Count == 1)
                            {
                                if (SX < iii[1] && SX < jjj[0])
                                    TT = "(末端标注)";
                                else
                                    TT = "(首端标注)";
                            }
                            else if(LK.Count == 2)                        
                            {
                                var iii2 = LK[0].GetSpanRange();
                                var jjj2 = LK[1].GetSpanRange();
                                var dist1 = iii2[1] - SX;
                                var dist2 = EX - jjj2[0];
                                var tme1 = LK[0].ridge.Length / 5;
                                var tme2 = LK[1].ridge.Length / 5;
                                if (dist1 < tme1 && dist2 > tme2)
                                    TT = "(首段标注)";
                                if (dist1 > tme1 && dist2 < tme2)
                                    TT = "(末段标注)";                               
                            }
                            s[1] = string.Format("（连通{0}{1}）", LPZ[0].PillarData.GetBeiZhu(true), TT);
                        }
                        else
                        {
                            // With several pillars the note joins the first and last pillar texts
                            // with "+", adding head or tail marks when the bar reaches more than a
                            // fifth into the outer ridges.
                            var temp = LPZ[0].PillarData.GetBeiZhu(true);
                            if (iii[0] < jjj[0])
                            {
                                var TM7 = LK[0].ridge.Length / 5;
                                var TM8 = iii[1] - SX;
                                if (TM8 > TM7)
                                    temp += "(首段标注)";
                            }
                            iii = LK[LK.Count - 1].GetSpanRange();
                            jjj = LPZ[LPZ.Count - 1].GetSpanRange();
                            temp += "+" + LPZ[LPZ.Count - 1].PillarData.GetBeiZhu(true);

                            if (iii[1] > jjj[1])
                            {
                                var TM7 = LK[LK.Count - 1].ridge.Length / 5;
                                var TM8 = EX - iii[0];
                                if (TM8 > TM7)
                                    temp += "(末端标注)";
                            }

                            s[1] = string.Format("（连通{0}）", temp);
                        }
                    }
                }
                else if (LK.Count > 0)
                {
                    // For other bars, two ridges that are each covered by less than a third of
                    // their length keep only the more covered one.
                    if (LK.Count == 2) {
                        var E1 = LK [0].GetSpanRange () [1] - SX;
                        var E2 = EX - LK [1].GetSpanRange () [0];
                        if (E1 < LK [0].ridge.Length / 3 && E2 < LK [1].ridge.Length / 3) {
                            if (E1 > E2)
                                LK.RemoveAt (1);
                            else
                                LK.RemoveAt (0);
                        }
                    }

                    // A first ridge entered only in its last third, or a last ridge entered only
                    // in its first third, is dropped while more than one remains. The note lists
                    // one ridge, or the first and last joined by "+", with "首架立筋" removed.
                    if (LK.Count > 1 && SX > LK [0].GetSpanRange () [1] - LK [0].ridge.Length * 0.333)
                        LK.RemoveAt (0);


                    if (LK.Count > 1 && EX < LK [LK.Count - 1].GetSpanRange () [0] + LK [LK.Count - 1].ridge.Length * 0.333)
                        LK.RemoveAt (LK.Count - 1);
                    if (LK.Count == 1)
                        s [1] = string.Format ("（连通{0}）", LK [0].ridge.GetBeiZhu (true).Replace ("首架立筋", ""));
                    else
                        s [1] = string.Format ("（连通{0}）", LK [0].ridge.GetBeiZhu (true).Replace ("首架立筋", "") + "+" + LK [LK.Count - 1].ridge.GetBeiZhu (true).Replace ("首架立筋", ""));
                }
            }

            // For the first part (P 0) of a jointed bar, the note is prefixed with 直锚长度 and the
            // rounded length EX − SX.
            if(JointCount > 0 && P == 0)
            {
                s[1] = "直锚长度"+GeometryHelpers.RoundDoubledHalf(EX - SX).ToString()+s[1];
            }

            return s;
		}
		internal override bool BookSame (BaseGangJinView gangjin)
        {
            // Hooks are compared with AreMatching, whose flag is true only for 左腰筋 bars. Row and X
            // extent must also agree, with a tolerance of 5 on the extent.
            if (!base.BookSame (gangjin))
                return false;

            if (!HookModel.AreMatching(startHook, gangjin.startHook, GetGangJinType() == BeamGangJinType.左腰筋))
                return false;
            if (!HookModel.AreMatching(endHook, gangjin.endHook, GetGangJinType() == BeamGangJinType.左腰筋))
                return false;




            if (gangjin.Pai != Pai)
                return false;
            if (Math.Abs((gangjin.EndPoint.X - gangjin.StartPoint.X) - (EndPoint.X - StartPoint.X)) > 5)
                return false;
            return true;
        }
        internal bool IsSameBar(BaseGangJinView a)
        {
            // Stricter than BookSame: exact total length, SL, row and equal hooks. The last check
            // is base.BookSame, so this class's hook tolerance and extent check are not applied
            // here.
            if (TotalLength != a.TotalLength)
                return false;
            if (SL != a.SL)
                return false;
            if (a.Pai != Pai)
                return false;
            if (!HookModel.AreEqual(startHook, a.startHook))
                return false;
            if (!HookModel.AreEqual(endHook, a.endHook))
                return false;




            return base.BookSame(a);
        }
        private void BookShapeTable(BookOutput bookOut, int JB, string BeiZhu, int GHTJ,BeamGangJinType GangJinType)
		{
			// Writes the bar as a shape, point by point with lengths, and starts a new record
			// wherever a joint's fittings differ. Tu stays true unless the start hook is written
			// as dimension text, and then the bar's first point gets no empty Jentou.
			bookOut.Start ();
			bookOut.JSL = GHTJ;
			bookOut.SLJBZJ = (SL_JB_ZJ)(SL.ToString () + JBZJ.ToString ());
			string zhujin = "";


			List<int> LenS = null;
			bool Tu = true;

			if (startHook != null && startHook.HasHook ()) {
				// A 多段 start hook is laid out from the unshifted start, pointing away from
				// pData[1]. With more than one length, points and lengths are reversed so output
				// runs from the hook tip toward the bar.
				if (startHook.Kind == BeamHooKEnum.多段) {
					var dirVec = base.StartPoint - pData [1];
					dirVec = dirVec.Normal ();
					Vector2d dir = dirVec.To2d ();
					var nodesFead = startHook.GetHookPoints2d (base.StartPoint.To2d (), dir);
					LenS = startHook.GetLengths ();
					if (LenS.Count > 1) {
						LenS.Reverse ();
						nodesFead.Reverse ();
					}
					for (int i = 0; i < nodesFead.Count; i++) {
						Point2d node = nodesFead [i];
						bookOut.AddPoint (node.X, node.Y, 0.0);
						bookOut.AddJentou ("", 0);
						if (i > 0)
							bookOut.AddLength (LenS [i - 1], 0);
					}
				} else {
					// Any other start hook is written as its dimension text for this bar group.
					bookOut.AddJentou (startHook.GetDimensionText (GangJinType), 0);
					Tu = false;
				}
			}

			// Free shapes list every point with the rounded length from the previous one. The
			// first entry, when a 多段 hook exists, is LenS.Last() after the reversal, the hook
			// segment next to the bar.
			if (barType == BeamGangJinType.未知) {
				for (int i = 0; i < pData.Length; i++) {
					if (i == 0 && LenS != null) {
						bookOut.AddLength (LenS.Last (),0);
					}
					var hh = pData [i];
					bookOut.AddPoint (hh.X, hh.Y, 0.0);	
					bookOut.AddJentou ("", 0);


					if (i > 0) {
						var h1 = pData [i - 1];
						bookOut.AddLength (GeometryHelpers.RoundToTenth ((hh - h1).Length ()),0);
					}

				}
			} 
			else 
			{
				// Straight bars walk the joints from pData[0]. Each piece length is the span plus
				// half of this joint's length and half of the previous one's, rounded with
				// RoundIntToFive; GZL is always 0 here. Example: span 4000 with zero-length joints
				// gives 4000.
				int GZL = 0;
				Point2d MoveVec = pData [0].To2d ();

				bookOut.SLJBZJ = (SL_JB_ZJ)(JB.ToString () + Spec.ToString ());
				bookOut.JSL = GHTJ;
				if (LenS != null)
					bookOut.AddLength (GeometryHelpers.RoundIntToFive (LenS.Last ()),0);
				bookOut.AddPoint (MoveVec.X, MoveVec.Y, 0.0);

				if(Tu)
					bookOut.AddJentou ("", 0);

				List<string> bookRemark = new List<string> ();


				for (int i = 0; i < JointCount; i++) {

					int CCss = joints [i].Length / 2;
					if (i > 0)
						CCss += joints [i - 1].Length / 2;
					var MM = joints[i].ResolveFitting(Spec);
					var NN = Spec ;
					if (i < JointCount - 1)
						NN = joints [i + 1].ResolveFitting (NN);

					MoveVec += Vector2d.XAxis * joints [i].Span;
					bookOut.AddLength (GeometryHelpers.RoundIntToFive ((int)joints [i].Span + CCss + GZL),0);

					bookOut.AddPoint (MoveVec.X, MoveVec.Y, 0.0);

					// When the fitting resolved before the joint (MM) differs from the one after
					// (NN), the current record closes with MM and a new one opens at the joint
					// with NN. For 套筒 joints the closing side gets "套筒" and the new side gets the
					// diameter followed by "筒长". Equal fittings write the joint's text instead.
					if (MM != NN) {
						MoveVec += Vector2d.XAxis * GZL;
						if (joints [i].GetJointType () == BeamJieTouEnum.套筒)
							bookOut.AddJentou ("套筒",0);
						bookOut.SLJBZJ = (SL_JB_ZJ)(JB.ToString () + MM.ToString ());
						bookOut.JSL = GHTJ;
						bookOut.BeiZhu = BeiZhu + (bookRemark.Count > 0 ? "+" + string.Join ("+", bookRemark) : "");
						bookOut.End ();
						bookRemark = new List<string> ();
						bookOut.Start ();

						bookOut.AddPoint (MoveVec.X, MoveVec.Y, 0.0);
						bookOut.SLJBZJ = (SL_JB_ZJ)(JB.ToString () + NN.ToString ());
						bookOut.JSL = GHTJ;
						if (joints [i].GetJointType () == BeamJieTouEnum.套筒)
							bookOut.AddJentou (MM.ZJ.ToInt32 ().ToString()  + "筒长", 0);
					} else {
						bookOut.AddJentou (joints [i].ToString (),0);
					}

					GZL = 0;
				}

				bookOut.BeiZhu = BeiZhu + (bookRemark.Count > 0 ? "+" + string.Join ("+", bookRemark) : "");
				BeiZhu = "";
                bookOut.AddPoint(base.EndPoint.X, base.EndPoint.Y, 0.0);
                var LL = (base.EndPoint.To2d() - MoveVec).Length();

                // Without joints, the last piece is rounded to a multiple of 10, rounding up on
                // any remainder above 0.5. Example: 5991 gives 6000 and 5990.4 gives 5990.
                if (JointCount == 0)
                {
                    var LIN7 = (int)LL / 10;
                    if (LL % 10 > 0.5)
                        ++LIN7;
                    bookOut.AddLength(LIN7 * 10, 0);

                }
                else
                    bookOut.AddLength (GeometryHelpers.RoundToFiveDecimals(LL+(JointCount > 0 ? joints [-1].Length / 2 : 0) ),0);

			}

			// A 多段 end hook is laid out from the unshifted end, pointing away from the
			// second-to-last point, and is not reversed. Other hooks give dimension text, and no
			// hook gives an empty Jentou.
			if (endHook != null && endHook.HasHook ()) {
				if (endHook.Kind == BeamHooKEnum.多段) {
					bookOut.AddJentou ("",0);
					var dirVec = base.EndPoint - pData [pData.Length - 2];
					dirVec = dirVec.Normal ();
					Vector2d dir = dirVec.To2d ();
					var nodesEnd = endHook.GetHookPoints2d (base.EndPoint.To2d (), dir);
					LenS = endHook.GetLengths ();
					for (int i = 0; i < nodesEnd.Count; i++) {
						Point2d node = nodesEnd [i];
						bookOut.AddPoint (node.X, node.Y, 0.0);
						bookOut.AddJentou ("",0);
						bookOut.AddLength (LenS [i],0);
					}
				} else {
					bookOut.AddJentou (endHook.GetDimensionText (GangJinType),0);
				}
			} else
				bookOut.AddJentou ("",0);
			bookOut.BeiZhu = zhujin + BeiZhu;
			bookOut.End ();
		}

		internal override void BookTable (BookOutput bookOut, int GangJinCount, string BeiZhu, int GarvoriaSL)
        {
            var GangJinLists = new List<int>();
            var rLists = new List<int>();
            string[] fConcreteDesignInfo = null;
            string[] rConcreteDesignInfo = null;

            var gangjingt = GetGangJinType();
            // 左腰筋 and 右腰筋 bars in tier 1 get "（侧面筋）" put in front of the remark.
            if ((barType == BeamGangJinType.左腰筋 || barType == BeamGangJinType.右腰筋) && layerKey.Tier == 1)
            {
                BeiZhu = "（侧面筋）" + BeiZhu;
            }
            // Each hook fills its length list and returns labels read below by index: [0] kind,
            // [1] value, [2] detail. Start lengths are reversed when there are two or more.
            if (startHook != null && startHook.HasHook())
            {
                fConcreteDesignInfo = startHook.GetAlternateLabels(GangJinLists, gangjingt);
				if(GangJinLists != null && GangJinLists.Count > 1)
					GangJinLists.Reverse ();
            }

            if (endHook != null && endHook.HasHook())
            {
                rConcreteDesignInfo = endHook.GetAlternateLabels(rLists, gangjingt);
            }
            // A "绘制方式" label with no value at either end sends the whole bar to BookShapeTable
            // instead of the row output below.
            if ((fConcreteDesignInfo != null && fConcreteDesignInfo[0] == "绘制方式" && fConcreteDesignInfo[1] == null)
                || (rConcreteDesignInfo != null && rConcreteDesignInfo[0] == "绘制方式" && rConcreteDesignInfo[1] == null))
            {
                BookShapeTable(bookOut, GangJinCount, BeiZhu, GarvoriaSL, gangjingt);
            }
            else
            {
                // Free shapes become one record: hooks are applied to a copy of the points, and
                // any "硬度" label value is written as a Jentou at its end.
                if (barType == BeamGangJinType.未知)
                {
					bookOut.Start();
                    var p = pData.Select(F=>F.To2d()).ToList();
                    ApplyHooks(p, null);
                    bookOut.SLJBZJ = (SL_JB_ZJ)(GangJinCount.ToString() + Spec.ToString());
                    if (fConcreteDesignInfo!=null && fConcreteDesignInfo[0] == "硬度" && fConcreteDesignInfo[1] != null)
                    {
							bookOut.AddJentou(fConcreteDesignInfo[1], 0);
                    }

					for (int i = 0; i < p.Count; i++)
					{
						bookOut.AddPoint(p[i].X, p[i].Y, 0);
						if(i>0)
							bookOut.AddLength(GeometryHelpers.RoundToTenth((p[i] - p[i - 1]).Length()), 0);
					}

                    if (rConcreteDesignInfo != null && rConcreteDesignInfo[0] == "硬度" && rConcreteDesignInfo[1] != null)
                    {
                        bookOut.AddJentou(rConcreteDesignInfo[1], 0);
                    }

                    bookOut.BeiZhu = BeiZhu;
                    bookOut.JSL = GarvoriaSL;
                    bookOut.End();

                }
                else
                {
                    bookOut.Start();


                    List<string> bookRemark = new List<string>();

                    // A start label of 大箍, 小箍 or 拉结筋 with a detail and fewer than three lengths
                    // adds a text of 0.866 times the last length, or 0.7071 times it for "135°弯钩".
                    // Example: 200 gives 173.2. Details ending in 响应弯钩 go to the remark instead.
                    if (fConcreteDesignInfo != null && fConcreteDesignInfo[1] != null)
                    {
                        bookOut.SetLwg(fConcreteDesignInfo[1], GangJinLists.ToArray());
                        if((fConcreteDesignInfo[1] == "大箍"|| fConcreteDesignInfo[1] == "小箍" || fConcreteDesignInfo[1] == "拉结筋")
                            && !string.IsNullOrEmpty(fConcreteDesignInfo[2]) && GangJinLists.Count < 3)
						{
                            var A = 0.866;
                            if (fConcreteDesignInfo[2] == "135°弯钩")
                                A = 0.7071;
                            bookOut.AddText(GeometryHelpers.RoundToFiveDecimals(A * GangJinLists.Last()) + "", fConcreteDesignInfo[2] + "平直段");
                        }
                        else if (fConcreteDesignInfo[2] == "135°响应弯钩")
                            bookRemark.Add("135°弯钩/");
                        else if (fConcreteDesignInfo[2] == "180°响应弯钩")
                            bookRemark.Add("180°弯钩/");
                    }
                    int LastX = StartPoint.X;
                    bookOut.SLJBZJ = (SL_JB_ZJ)(GangJinCount.ToString() + Spec.ToString());
                    bookOut.JSL = GarvoriaSL;
                    // Joint pieces are handled as in BookShapeTable, with span plus half joint
                    // lengths. When fittings differ, 套筒 and 反丝套筒 go through SetRwg and SetLwg, and
                    // the new record carries the diameter with "筒长" or "反丝筒长".
                    for (int i = 0; i < JointCount; i++)
                    {
                        int CCss = joints[i].Length / 2;
                        if (i > 0)
                            CCss += joints[i - 1].Length / 2;


                        JB_ZJ PP = joints[i].ResolveFitting(Spec);
                        var NN = Spec;
                        if (i < JointCount - 1)
                            NN = joints[i + 1].ResolveFitting(NN);

                        bookOut.AddLength(GeometryHelpers.RoundIntToFive((int)joints[i].Span + CCss));

                        if (PP != NN)
                        {
                            if (joints[i].GetJointType() == BeamJieTouEnum.套筒)
                                bookOut.SetRwg("套筒");
                            else if (joints[i].GetJointType() == BeamJieTouEnum.反丝套筒)
                                bookOut.SetRwg("反丝套筒");
                            bookOut.SLJBZJ = (SL_JB_ZJ)(GangJinCount.ToString() + PP.ToString());
                            bookOut.JSL = GarvoriaSL;
                            bookOut.BeiZhu = BeiZhu + (bookRemark.Count > 0 ? "+" + string.Join("+", bookRemark) : "");
                            bookOut.End();
                            bookRemark = new List<string>();

                            bookOut.Start();
                            bookOut.SLJBZJ = (SL_JB_ZJ)(GangJinCount.ToString() + NN.ToString());
                            bookOut.JSL = GarvoriaSL;
                            if (joints[i].GetJointType() == BeamJieTouEnum.套筒)
                                bookOut.SetLwg(PP.ZJ.ToInt32().ToString() + "筒长");
                            else if (joints[i].GetJointType() == BeamJieTouEnum.反丝套筒)
                                bookOut.SetLwg(PP.ZJ.ToInt32().ToString() + "反丝筒长");
                        }
                        else
                        {
                            bookOut.AddJentou(joints[i].ToString());
                        }
                        LastX += (int)joints[i].Span;
                    }
                    // Without joints the single piece is rounded to 10 on the integer remainder,
                    // up above 4. Example: 5995 gives 6000 and 5994 gives 5990.
                    if (JointCount == 0)
                    {
                        var LIN0 = EndPoint.X - LastX;
                        var LIN7 = LIN0 / 10;
                        if (LIN0 % 10 > 4)
                            ++LIN7;
                        bookOut.AddLength(LIN7 * 10);

                    }
                    else
                        bookOut.AddLength(GeometryHelpers.RoundIntToFive( EndPoint.X - LastX + (JointCount > 0 ? joints[-1].Length / 2 : 0) ));

              


                    // The end label gets the same treatment as the start label, but the text uses
                    // the first length of rLists.
                    if (rConcreteDesignInfo != null && rConcreteDesignInfo[1] != null)
                    {
                        bookOut.SetRwg(rConcreteDesignInfo[1], rLists.ToArray());
                        if ((rConcreteDesignInfo[1] == "大箍" || rConcreteDesignInfo[1] == "小箍"|| rConcreteDesignInfo[1] == "拉结筋")
                            && !string.IsNullOrEmpty(rConcreteDesignInfo[2]) && rLists.Count < 3)
                        {
                            var A = 0.866;
                            if (rConcreteDesignInfo[2] == "135°弯钩")
                                A = 0.7071;
                            bookOut.AddText(GeometryHelpers.RoundToFiveDecimals(A * rLists[0]) + "", rConcreteDesignInfo[2] + "平直段");
                        }
                        else if (rConcreteDesignInfo[2] == "135°响应弯钩" && !bookRemark.Contains(rConcreteDesignInfo[2]))
                            bookRemark.Add("135°弯钩/");
                        else if (rConcreteDesignInfo[2] == "180°响应弯钩" && !bookRemark.Contains(rConcreteDesignInfo[2]))
                            bookRemark.Add("180°弯钩/");
                    }
                    bookOut.BeiZhu = BeiZhu + (bookRemark.Count > 0 ? "+" + string.Join("+", bookRemark) : "");
                    bookOut.End();
                }


            }


        }

        private bool BreakFreeShape(PartitionLine line, bool IsDelLeft)
        {
            // Tests every segment of the polyline shifted by Offset against every partition
            // segment. A crossing that lies within 2 of both segments returns IsDelLeft at once.
            var vec = new Vector3d(Offset.X, Offset.Y, 0);
            var points = pData.Select(F => F + vec).ToList();
            for (int i = 1; i < points.Count; i++)
            {
                var barLine = new Line2d(points[i - 1].To2d(), points[i].To2d());
                for (int j = 1; j < line.PointCount(); j++)
                {
                    var p1 = line.GetPoint(j - 1);
                    var p2 = line.GetPoint(j);
                    var cutLine = new Line2d(p1, p2);
                    if (!barLine.isIntersect(cutLine))
                        continue;
                    var cross = barLine.IntersectPoint(cutLine);
                    if (!StaticDebugClass.IsWithinSegmentBounds(new SegmentLine2d(p1, p2), cross, 2))
                        continue;
                    if (!StaticDebugClass.IsWithinSegmentBounds(new SegmentLine2d(points[i - 1].To2d(), points[i].To2d()), cross, 2))
                        continue;
                    return IsDelLeft;
                }
            }
            // With no crossing the bounding boxes decide: true for the left side when the bar's
            // box starts left of the line's box, or for the right side when it ends right of it.
            var lineBound = line.GetBounds();
            var bound = ComputeBounds();
            if (IsDelLeft)
                return bound.X1 < lineBound.X1;
            return bound.X2 > lineBound.X2;
        }

        internal override bool BookPartBreak(PartitionLine line , bool IsDelLeft)
        {
            // Free shapes are judged by BreakFreeShape and are not cut here.
            if (barType == BeamGangJinType.未知)
                return BreakFreeShape(line, IsDelLeft);

            var I = Offset;
            var vec = new Vector3d(I.X, I.Y, 0);

            var GangJinD = line.GetBounds();
            // A straight bar that lies wholly on the side being deleted returns true before any
            // segment is examined.
            if (IsDelLeft && pData.Last().X <= GangJinD.X1)
                return true;
            if (!IsDelLeft && pData[0].X >= GangJinD.X2)
                return true;


            var eligp = pData.Select(F => F + vec).ToList();
            for (int i = 1; i < line.PointCount(); i++)
            {
                var p1 = line.GetPoint(i - 1);
                var p2 = line.GetPoint(i);

                // Only partition segments whose Y range contains Offset.Y take part. For a
                // vertical segment the cut X is p1.X; otherwise it is where the segment meets the
                // bar from StartPoint to EndPoint.
                if (I.Y >= p1.Y && I.Y <= p2.Y || I.Y <= p1.Y && I.Y >= p2.Y)
                {
                    var Xi = p1.X;
                    if (p2.X - p1.X != 0)
                    {
                        var seg1 = new SegmentLine2d(StartPoint.To2d(), EndPoint.To2d());
                        var seg2 = new SegmentLine2d(p1, p2);
                        // When the segments do not meet, the bar's infinite line is used; the
                        // result only decides true or false and nothing is cut.
                        if (seg1.isIntersect(seg2) == 0)
                        {
                            var line1 = new Line2d(seg1);
                            var p3 = seg2.IntersectPoint(line1);

                            if (IsDelLeft && p3[0].X >= eligp.Last().X)
                                return true;
                            if (!IsDelLeft && p3[0].X <= eligp[0].X)
                                return true;
                            return false;
                        }
                        var PD = seg1.IntersectPoint(seg2);
                        Xi = PD[0].X;
                    }




                    if (IsDelLeft && Xi >= eligp.Last().X)
                        return true;
                    if (!IsDelLeft && Xi <= eligp[0].X)
                        return true;


                    // A cut inside a joint's zone cuts at the joint. The zone is 100 either side
                    // when the joint is shorter than 100, otherwise half its length either side.
                    if (JointCount > 0)
                    {
                        int LastX = StartPoint.X;
                        for (int i87 = 0; i87 < JointCount; i87++)
                        {
                            int ThisX = LastX + (int)joints[i87].Span;
                            var CS = joints[i87];
                            int CChangS = joints[i87].Length < 100 ? 100 : CS.Length / 2;
                            var nn1 = ThisX - CChangS;
                            var nn2 = ThisX + CChangS;
                            if (Xi > nn1 && Xi < nn2)
                            {
                                if (IsDelLeft)
                                {
                                    // Deleting left removes this joint and all earlier ones, gives
                                    // the new first joint the removed half length, and trims the
                                    // head to the joint's left edge. The new start hook depends on
                                    // the joint type, on Main_LeftToRight and, for 套筒, on whether
                                    // the fittings differ.
                                    while (i87 > -1)
                                    {
                                        joints.RemoveAt(0);
                                        --i87;
                                    }
                                    var vvv = ThisX - CS.Length / 2 - StartPoint.X;
                                    if (joints.Count > 0)
                                    {
                                        var SH = joints[0];
                                        SH.Span += (uint)(CS.Length / 2);
                                        joints[0] = SH;
                                    }

                                    TrimHead(vvv, false);
                                    if (GeometryHelpers.Setup.Main_LeftToRight && (CS.GetJointType() == BeamJieTouEnum.套筒 || CS.GetJointType() == BeamJieTouEnum.反丝套筒))
                                        base.StartHook = "套筒";
                                    else if (!GeometryHelpers.Setup.Main_LeftToRight)
                                    {
                                        if (CS.GetJointType() == BeamJieTouEnum.套筒)
                                        {
                                            var cTaPo = CS.ResolveFitting(Spec);
                                            var jbZJ = JointCount > 0 ? joints[0].ResolveFitting(Spec) : Spec;
                                            if (cTaPo.ZJ != jbZJ.ZJ)
                                                base.StartHook = "换径套筒" + cTaPo.ZJ.ToInt32().ToString();
                                            else
                                                base.StartHook = "套筒";
                                        }
                                        else
                                        {
                                            base.StartHook = EnumHelper.GetDescription(CS.GetJointType());
                                            if (CS.GetJointType() == BeamJieTouEnum.搭接)
                                                startHook.Add(0, CS.Length);
                                        }

                                    }
                                    else
                                    {
                                        base.StartHook = EnumHelper.GetDescription(CS.GetJointType());
                                        if (CS.GetJointType() == BeamJieTouEnum.搭接)
                                            startHook.Add(0, CS.Length);
                                    }
                                }
                                else
                                {
                                    // Deleting right removes this joint and all later ones
                                    // (JointCount − i87 of them) and trims the tail to the joint's
                                    // right edge. The end hook is set from the joint type.
                                    var cTaPo = CS.ResolveFitting(Spec);
                                    var jbZJ = i87 == JointCount - 1 ? Spec : joints[i87 + 1].ResolveFitting(Spec);

                                    i87 = JointCount - i87;

                                    while (i87 > 0)
                                    {
                                        joints.RemoveAt(JointCount - 1);
                                        --i87;
                                    }

                                    var VX = EndPoint.X - (ThisX + CS.Length / 2);
                                    TrimTail(VX);

                                    if (GeometryHelpers.Setup.Main_LeftToRight)
                                    {
                                        if (CS.GetJointType() == BeamJieTouEnum.套筒)
                                        {
                                            var S = "套筒";
                                            if (cTaPo != jbZJ)
                                                S += jbZJ.ZJ.ToString();
                                            base.EndHook = S;
                                        }
                                        else if (CS.GetJointType() == BeamJieTouEnum.反丝套筒)
                                        {
                                            base.EndHook = "反丝套筒";
                                        }
                                        else
                                            base.EndHook = EnumHelper.GetDescription(CS.GetJointType());
                                    }
                                    else if (!GeometryHelpers.Setup.Main_LeftToRight && (CS.GetJointType() == BeamJieTouEnum.套筒 || CS.GetJointType() == BeamJieTouEnum.反丝套筒))
                                    {
                                        base.EndHook = "套筒";
                                    }
                                    else
                                    {
                                        base.EndHook = EnumHelper.GetDescription(CS.GetJointType());
                                    }

                                    // If the cut joint's fitting differs from Spec, it becomes the
                                    // new Spec. Each remaining joint is re-marked with a fitting
                                    // only where its own resolved fitting differs from it.
                                    if (JointCount == 0)
                                    {
                                        Spec = cTaPo;
                                    }
                                    else
                                    {
                                        if (cTaPo != Spec)
                                        {
                                            for (int JB_TS = 0; JB_TS < JointCount; JB_TS++)
                                            {
                                                CS = joints[JB_TS];
                                                var gggggg = CS.ResolveFitting(Spec);
                                                CS.SetHasFitting(gggggg != cTaPo);

                                                if (!CS.HasFitting())
                                                {
                                                    CS.Fitting = (JB_ZJ)"";
                                                }
                                                else
                                                {
                                                    CS.Fitting = gggggg;
                                                }
                                                joints[JB_TS] = CS;
                                            }
                                            Spec = cTaPo;
                                        }

                                    }






                                }

                                return false;
                            }
                            else
                            {
                                LastX = ThisX;
                            }
                        }
                    }
                    // A cut between the bar's ends that misses every joint clears the hook on the
                    // cut side and trims to the rounded cut X. A right-side cut also calls
                    // TrimTrailingJoints.
                    if (Xi > eligp[0].X && Xi < eligp.Last().X)
                    {

                        if (IsDelLeft)
                        {
                            startHook = null;
                            TrimHead(GeometryHelpers.RoundToTenth(Xi) - StartPoint.X, true);
                        }
                        else
                        {
                            endHook = null;
                            TrimTail(EndPoint.X - GeometryHelpers.RoundToTenth(Xi));
                            TrimTrailingJoints();
                        }
                    }
                    // Only the first partition segment spanning Offset.Y is used; true below means
                    // none spanned it.
                    return false;


                }


            }

            return true;
        }
        internal int FindBreakX (bool Tg, double sto, double sts)
        {

            // Returns the X of the first joint lying within [sts − half its length, sto + half its
            // length]. With no such joint it returns EndPoint.X + 5 when Tg is true, otherwise the
            // last joint X (or StartPoint.X) minus 5.
            int LastX = StartPoint.X;
            for (int i = 0; i < JointCount; i++)
            {

                var CS = joints[i].Length / 2;
                int ThisX = LastX + (int)joints[i].Span;
                if ( ThisX >= sts - CS  &&  ThisX <= sto + CS)
                    return ThisX;
                LastX = ThisX;
            }
            if (Tg)
                LastX = EndPoint.X + 5;
            else
                LastX -= 5;
            return LastX;
        }
		internal bool IsAlignedWith (ChangGangJinView I, int GHTJ)
		{
			// Bars in the same row count as aligned when their first points, or else their last
			// points, differ by at most 20 in Z.
			if (Pai != I.Pai)
				return false;

			var PD1 = bars [0] [0];
			var PD2 = I.bars [0] [0];
			if (Math.Abs (PD1.Z - PD2.Z) <= 20)
				return true;
			PD1 = bars [0].Last ();
			PD2 = I.bars [0].Last ();
			if (Math.Abs (PD1.Z - PD2.Z) <= 20)
				return true;
			return false;

		}
		/// <summary>
		/// For straight bars it measures the leftmost X reached by a test stub after ApplyStartHook,
		/// before and after the hook change, and drags the start by the difference. The first
		/// joint's span is reduced by the same amount so it keeps its absolute X. Free shapes only
		/// store the text.
		/// </summary>
		internal void SetStartHook (string txt)
        {

            if (barType == BeamGangJinType.未知)
            {
                base.StartHook = txt;
                return;
            }

            // Example: with the stub starting at 1000, an old leftmost reach of 1000 and a new one
            // of 850 give TrimHead(150, true), and the first joint span is cut by 150.
            var X3f = StartPoint.X;
            var PF = new List<Point2d>() { new Point2d(X3f, 0), new Point2d((X3f + 100), 0) };
            ApplyStartHook(PF, null);
            var si = GeometryHelpers.RoundToTenth(PF.Min(F => F.X));
            PF = new List<Point2d>() { new Point2d(X3f, 0), new Point2d((X3f + 100), 0) };
            base.StartHook = txt;
            ApplyStartHook(PF, null);
            var ki = GeometryHelpers.RoundToTenth(PF.Min(F => F.X));
            TrimHead(si - ki, true);


            if (JointCount > 0)
            {
                var shux = joints[0];
                shux.Span -= (uint)(si - ki);
                joints[0] = shux;
            }

            return;
        }
        internal void SetEndHook (string txt)
        {
            // The mirror of SetStartHook using the rightmost X of a test stub ending at
            // EndPoint.X. No joint span changes, since spans are counted from the start.
            if (barType == BeamGangJinType.未知)
            {
                base.EndHook = txt;
                return;
            }

            var X3f = EndPoint.X;
            var PF = new List<Point2d>() { new Point2d(X3f - 100, 0), new Point2d((X3f), 0) };
            ApplyEndHook(PF, null);
            var si = GeometryHelpers.RoundToTenth(PF.Max(F => F.X));
            PF = new List<Point2d>() { new Point2d(X3f - 100, 0), new Point2d((X3f), 0) };
            base.EndHook = txt;
            ApplyEndHook(PF, null);
            var ki = GeometryHelpers.RoundToTenth(PF.Max(F => F.X));
            TrimTail(ki - si);
            return;

        }
        /// <summary>
        /// The copy keeps only bars[ggg]. This instance's bars[ggg] is set to null.
        /// </summary>
        internal ChangGangJinView CloneExceptSegment(int ggg)
        {
            var NMA = (ChangGangJinView)Copy();
            bars[ggg] = null;
            // Trailing arrays are removed first, then leading ones, so the copy's bars[0] is the
            // original bars[ggg].
            while (NMA.bars.Length - 1 > ggg)
            {
                Overt.ArrayRemoveAt(ref NMA.bars, NMA.bars.Length - 1);
            }


            while (ggg > 0)
            {
                Overt.ArrayRemoveAt(ref NMA.bars, 0);
                --ggg;
            }

            return NMA;
        }
        internal ChangGangJinView CloneWithCleanup()
        {
            // Only the copy is detached; this instance is not touched.
            var NMA = (ChangGangJinView)Copy();
            NMA.DetachFromSupport();
            return NMA;
        }
        /// <summary>
        /// Clears joints and hooks first. Clearing the hooks goes through SetStartHook and
        /// SetEndHook, which shift the ends. Each tuple gives one copy, trimmed by the length
        /// evaluated from Main_DiJinBuShenRu. Copies too short for that length, or rejected by
        /// IsTooShort, are skipped.
        /// </summary>
        internal override List<Entity> BuShenRu (BeamType GarvoriaType, List<Tuple<int, int, int, bool, bool>> rData)
        {
            var top = new List<Entity>();

            SetConnPointArray (null);
            StartHook = "";
            EndHook = "";


            foreach (var item in rData)
            {
                // Item1 and Item2 are the X limits used for the head and tail, Item3 is passed to
                // the formula as 跨宽, and Item4 and Item5 choose whether the head or the tail is
                // trimmed.
                var jiGarvoriaDataL = 0;
                var gdjl = (ChangGangJinView)Copy();

                if (item.Item4)
                {
                    var tgzz = GetStartSpec();
                    jiGarvoriaDataL = GeometryHelpers.RoundToTenth(Exp.Eval(GeometryHelpers.Setup.Main_DiJinBuShenRu, false, new object[]{"支座宽度",
                        GeometryHelpers.Setup.GetLae(GarvoriaType, tgzz,false,false,false),
                        "直锚",
                        tgzz.ZJ.ToInt32(),
                        "跨宽",
                        item.Item3}));

                    // Example: Item1 2000, copy start 1500 and a length of 300 give TrimHead(800).
                    // The copy is skipped when the length exceeds the room from Item1 to the
                    // copy's end.
                    if (jiGarvoriaDataL > gdjl.EndPoint.X - item.Item1)
                    {
                        continue;
                    }
                    var L = item.Item1 - gdjl.StartPoint.X + jiGarvoriaDataL;
                    gdjl.TrimHead(L, true);

                }
                // This instance takes the copy's data after the head trim and before any tail
                // trim.
                CopyFrom(gdjl, ToolCopyGangJinType.不伸入支座);

                if (item.Item5)
                {
                    var LDI5 = GetSpec();
                    jiGarvoriaDataL = GeometryHelpers.RoundToTenth(Exp.Eval(GeometryHelpers.Setup.Main_DiJinBuShenRu, false, new object[]{"支座宽度",

                    GeometryHelpers.Setup.GetLae(GarvoriaType, LDI5,false,false,false),
                    "直锚",
                    LDI5.ZJ.ToInt32(),
                    "跨宽",
                    item.Item3}));
                    // The tail is trimmed so the copy ends the evaluated length past Item2, and
                    // skipped when that length exceeds the room before Item2.
                    if (jiGarvoriaDataL > item.Item2 - gdjl.StartPoint.X)
                    {
                        continue;
                    }
                    var LI = gdjl.EndPoint.X - item.Item2 + jiGarvoriaDataL;

                    gdjl.TrimTail(LI);
                }

                if (gdjl.IsTooShort())
                    continue;



                top.Add(gdjl);
            }
            return top;
        }

        /// <summary>
        /// Returns null when Split finds nothing. The copy is placed by setting its Offset to
        /// Poit.
        /// </summary>
        internal ChangGangJinView ExplodeAt (int nn, Point3d Poit)
        {

            var D9fq = Split(nn);
            if (D9fq == null)
                return null;
            var copy = (ChangGangJinView)Copy();
            copy.CopyFrom(D9fq, ToolCopyGangJinType.炸开);


            copy.Offset = Poit;
            return copy;
        }
        /// <summary>
        /// Offset is subtracted. Free shapes move in both axes. Other bars move Offset.Y, and the
        /// rounded X goes to ShiftX.
        /// </summary>
        internal void ShiftBy (Vector3d X)
        {
            if (barType == BeamGangJinType.未知)
            {
                Offset -= X;
                return;
            }
            Offset.Y -= X.Y;
            ShiftX (GeometryHelpers.RoundToTenth (X.X));



        }
        internal void RemoveConnPoint (int Nn)
        {
            // Indices of -1 or past the last joint do nothing. Removing the last joint simply
            // drops it.
            if (Nn == -1 || Nn > JointCount - 1)
                return;
            if (Nn < JointCount - 1)
            {
                // The next joint takes over the removed span, so it keeps its absolute X. Its span
                // is then capped so span plus half its length fits the GetYuanCai stock length,
                // less the previous joint's half length or, for the first joint, the start hook
                // length. Example: spans 5000 and 4000 with a limit of 8000 merge to 9000 and are
                // capped to 8000, moving that joint left.
                var SH = joints[Nn + 1];
                SH.Span += joints[Nn].Span;



                var LK4 = GeometryHelpers.Setup.GetYuanCai(SH.ResolveFitting(Spec).ZJ.ToInt32());





                if (Nn != 0)
                    LK4 -= joints[Nn - 1].Length / 2;
                if (Nn == 0)
                    LK4 -= StartHookLen;

                if (SH.Span + SH.Length / 2 > LK4)
                    SH.Span = (uint)(LK4 - SH.Length / 2);




                joints[Nn + 1] = SH;
            }


            joints.RemoveAt(Nn);


        }

        internal int FindConnIndexAt (double x)
        {
            // Returns the first joint whose X lies in the half-open range of GetRequiredLength
            // either side of it, or -1.
            var LastX = StartPoint.X;
            for (int i = 0; i < joints.Count; i++)
            {
                var CS = joints[i].GetRequiredLength();

                int CheckX = LastX + (int)joints[i].Span;
                if (x >= CheckX - CS && x < CheckX + CS)
                    return i;
                LastX = CheckX;
            }
            return -1;
        }

        internal BaseGangJinView CopyAlignedTo(ChangGangJinView Other, BeamType GarvoriaType, bool IsLeft)
        {


            // Both offsets are saved before the join and restored afterwards; the joined result
            // gets the other bar's offset. IsLeft selects JoinEnd, otherwise JoinPaths.
            var ThisOffsetToPoint = Offset;
            var otherOffsetToPoint = Other.Offset;
            BaseGangJinView t = null;
            if (IsLeft)
                t = JoinEnd(Other, GarvoriaType);
            else
                t = JoinPaths(Other, GarvoriaType);
            Offset = ThisOffsetToPoint;
            if(t!=null)((ChangGangJinView)t).Offset = otherOffsetToPoint;
            return t;
        }

        internal bool FitsPillars (List<PillarView> pillars)
        {
            // Needs no joints and hooks that are absent or single right angles. Pillars count when
            // one of their range ends lies strictly inside the bar.
            if (JointCount != 0)
                return false;
            if (startHook != null && !startHook.IsSingleRightAngle ())
                return false;
            if (endHook != null && !endHook.IsSingleRightAngle ())
                return false;
            var SX = StartPoint.X;
            var EX = EndPoint.X;
            var DQ = pillars.Where(F => {
                var estw = F.GetSpanRange();
                return (SX < estw[1] && EX > estw[1]) || (SX < estw[0] && EX > estw[0]);
            }).ToList();
            if (DQ.Count == 0)
                return true;
            // Allowed crossings are 0 for 架立筋, 1 for 上部筋 and 2 for 下部筋 and 腰筋 bars; any other type
            // allows 0. Example: a 上部筋 bar crossing two pillars returns false.
            var Diaf = 0;
            switch (GetGangJinType())
            {
                case BeamGangJinType.架立筋:
                    Diaf = 0;
                    break;
                case BeamGangJinType.上部筋:
                    Diaf = 1;
                    break;
                case BeamGangJinType.下部筋:
                case BeamGangJinType.左腰筋:
                case BeamGangJinType.右腰筋:
                    Diaf = 2;
                    break;
            }

            return DQ.Count <= Diaf;
        }
    }
}
