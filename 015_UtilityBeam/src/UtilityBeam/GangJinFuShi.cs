/*
 * Represents one rebar taken from a ChangGangJinView as a drawable, editable entity. The entity
 * holds a polyline of GangJinPoint vertices, optional start and end HookModel marks, and an
 * optional ConnPointArray of joints placed along X by cumulative spans. The drawing, grip and
 * panel methods shift by the layer offset from YOffset and multiply every vertex Y by
 * QT_FuShiFangDa. They then use GetMidPoints to find the bar point or sub-polyline at joint and
 * pillar X values. Grip moves trim the bar ends, move or delete a joint, or exchange segments
 * between two bars meeting at a pillar edge. TrimTo, CombineGangjin, JoinWith, SplitRebar and
 * CopyFrom edit points, hooks and connectors together so joint spans stay measured from the
 * current first point, and WriteFiele and ReadFiele persist the fields in one matching order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Snow;
using Grand;
using Etable;
using System.Data;
using BeamRebarLayout;
using BeamSettings;
using BeamRebarDrafting;
using BeamRebar.Ui;
using BeamPanels;
using BeamHookGrips;
using RebarMatchGrips;

namespace UtilityBeam
{
	/// <summary>
	/// Entity for one bar of a ChangGangJinView. Most members index points[0] and the last point,
	/// so they expect a non-empty points array.
	/// </summary>
	public class GangJinFuShi : Entity
	{
		/// <summary>
		/// Source view; supplies Spec, the rebar type, the hook shapes and joints at construction,
		/// and is compared against in IsSameAs.
		/// </summary>
		internal ChangGangJinView View;
		/// <summary>
		/// Passed to BeamRebarArranger.ComputeLayerOffset to get the translation applied when
		/// drawing and placing grips and panels.
		/// </summary>
		internal int YOffset;
		/// <summary>
		/// Index of the bar in View.bars this entity was built from; -1 from the parameterless
		/// constructor.
		/// </summary>
		internal int Posintion;
		/// <summary>
		/// Line width taken from View.LineWidth; it is the stroke width and also sizes the joint
		/// circles, hook strokes and pillar marks.
		/// </summary>
		int width;
		/// <summary>
		/// Spec of the bar after the last joint; a joint with a fitting overrides it for the
		/// segment ending at that joint via ResolveFitting.
		/// </summary>
		internal JB_ZJ BaseSpec;
		/// <summary>
		/// Start hook length from GetStartHookLength; DrawSelect adds it to the first segment's
		/// total and MoveGripPoints adds it when sizing the first segment.
		/// </summary>
		int movY = 0;
		/// <summary>
		/// End hook length from GetEndHookLength; used like movY for the segment after the last
		/// joint.
		/// </summary>
		int EndYRMovY = 0;
		internal HookModel StartHookModel;
		internal HookModel EndHookModel;

		/// <summary>
		/// Vertices in drawing X and unscaled Y; every drawing path multiplies Y by QT_FuShiFangDa
		/// before use.
		/// </summary>
		internal GangJinPoint[] points;
		/// <summary>
		/// Null when the bar has no joints. Each Span is the X distance from the previous joint, or
		/// from the first point for index 0. Example: first point X 1000 with spans 3000 and 2000
		/// puts joints at 4000 and 6000.
		/// </summary>
		internal ConnPointArray Connectors;
		/// <summary>
		/// Write-only; parses the shape text with the view's rebar type and spec, so View must be
		/// set before assigning.
		/// </summary>
		public string StartHook
		{
			set
			{
				var jinType = View.Spec;
				StartHookModel = HookModel.ParseBarShape(value, View.BeamGangJinType, jinType, false);
			}
		}

		/// <summary>
		/// Vertex at the bar's start, with the smallest X.
		/// </summary>
		internal GangJinPoint FirstPoint()
		{
			return points[0];
		}

		internal GangJinPoint LastPoint()
		{
			return points.Last();
		}

		/// <summary>
		/// Write-only counterpart of StartHook for the end hook, parsed the same way.
		/// </summary>
		public string EndHook
		{
			set
			{
				var jinType = View.Spec;
				EndHookModel = HookModel.ParseBarShape(value, View.BeamGangJinType, jinType, false);
			}
		}

		/// <summary>
		/// Leaves View null, so the hook setters and every View-based member need View assigned
		/// first; BaseSpec gets an instance so ReadFiele can read into it.
		/// </summary>
		public GangJinFuShi()
		{
			 YOffset = 0;
			 Posintion = -1;
			 width = 0;
			 BaseSpec = new JB_ZJ();
			 EndYRMovY = 0;
			 movY = 0;
			 points = null;
			 Connectors = null;
		}

		/// <summary>
		/// Builds the entity from bar number position of the view. Points are copied to a new
		/// array, joints duplicated and hooks copied, so later edits here do not write into the
		/// view's own objects.
		/// </summary>
		public GangJinFuShi(ChangGangJinView gangjin, int position, int movey)
		{
			View = gangjin;
			points = gangjin.bars[position].ToArray();
			Posintion = position;
			if (gangjin.JointCount == 0)
			{
				Connectors = null;
			}
			else
			{
				Connectors = gangjin.joints.Duplicate();
			}
			this.YOffset = movey;
			width = gangjin.LineWidth;
			BaseSpec = View.Spec;
			movY =gangjin.GetStartHookLength();
			EndYRMovY = gangjin.GetEndHookLength();
			StartHookModel = gangjin.startHook == null ? null : gangjin.startHook.Copy();
			EndHookModel = gangjin.endHook == null ? null : gangjin.endHook.Copy();
			Color = VerClass.GangJin_Color;
			// The layer name is the rebar type name; GetGripPoints adds pillar grips only when
			// this equals "Hook".
			this.Layer = gangjin.GetBeamGangJinType().ToString() ?? "";
		}

		/// <summary>
		/// Spec of the first segment, from the start to the first joint: the first joint's fitting
		/// resolved against BaseSpec, or BaseSpec when there are no joints. Start-side sizing
		/// (hooks, anchorage length) uses this.
		/// </summary>
		internal JB_ZJ GetSpecWithConnector()
		{
			var mainjin = BaseSpec;
			if (Connectors != null && Connectors.Count > 0)
			{
				mainjin = Connectors[0].ResolveFitting(mainjin);
			}

			return mainjin;
		}

		internal JB_ZJ GetBaseSpec()
		{
			return BaseSpec;
		}

		/// <summary>
		/// Zero when Connectors is null, so callers can loop on it without a null check.
		/// </summary>
		[Browsable(false)]
		internal int ConnectorCount
		{
			get
			{
				if (Connectors == null) return 0;
				return Connectors.Count;
			}
		}

		/// <summary>
		/// Returns null for copy or ZiYouHua views; otherwise one entity per bar index 0..SL-1, all
		/// with the same layer offset.
		/// </summary>
		internal static List<GangJinFuShi> CreateCopies(ChangGangJinView NowObj, int movey)
		{
			if (NowObj.IsCopyOrZiYouHua()) return null;
			List<GangJinFuShi> Ffss = new List<GangJinFuShi>();
			for (int i = 0; i < NowObj.SL; i++)
			{
				Ffss.Add(new GangJinFuShi(NowObj, i, movey));
			}
			return Ffss;
		}

		/// <summary>
		/// Draws the bar polyline, then joint marks in cyan at X values built by adding each span
		/// to the rounded first X.
		/// </summary>
		public override void Draw(Geometry g)
		{
			g.PushMatrix();
			g.Translated(BeamRebarArranger.ComputeLayerOffset(this.YOffset));
			// Local points hides the field; these are the scaled copies used for drawing.
			var points = this.points.Select(e => new Point2d(e.X,e.Y * GeometryHelpers.Setup.QT_FuShiFangDa)).ToList();
			g.SetColor(Color);
			g.DrawPolyline(points, width, false);

			if (Connectors != null && Connectors.Count > 0)
			{
				int TmpXLen = GeometryHelpers.RoundToTenth(points[0].X);
				g.SetColor(VerClass.CyanLine);
				for (int i = 0; i < Connectors.Count; i++)
				{
					ConnPoint cp = Connectors[i];
					TmpXLen += (int)cp.Span;
					int[] jxPoints = null;
					List<Point2d> jxPointList;
					switch (cp.GetJointType())
					{
						// A 对焊 joint is a circle of radius width + 15 at the bar point at the
						// joint X.
						case BeamJieTouEnum.对焊:
							jxPoints = new int[] { TmpXLen };
							// GetMidPoints edits the list it gets, so each call takes a fresh
							// ToList copy.
							jxPointList = GetMidPoints(points.ToList(), jxPoints);
							if (jxPointList != null)
							{
								var p = jxPointList[0];
								g.DrawCircle(p.To3d(), width + 15);
							}

							break;
						default:
							// Other joint types draw a thicker piece of the bar centred on the
							// joint; a zero Length is drawn as 150. Example: joint at 4000 with
							// Length 0 gives a mark from 3925 to 4075.
							int halfLen = (cp.Length == 0 ? 150 : cp.Length) / 2;
							jxPoints = new int[] { TmpXLen - halfLen, TmpXLen + halfLen };
							jxPointList = GetMidPoints(points.ToList(), jxPoints);
							if (jxPointList != null && jxPointList.Count > 1)
							{
								g.DrawPolyline(jxPointList, width + 5, false);
							}
							break;
					}
				}
			}
			g.PopMatrix();
		}

		/// <summary>
		/// Draws a distance dimension from X x to each joint within sx of it, in blue with arrows
		/// and a red length label. Example: x 5000, joint 4000 gives ai 1, len -1000, startp X
		/// 4060, endp X 4940; the arrow tips land at 4000 and 5000 and the label reads 1000.
		/// </summary>
		internal void DrawDimensions(Geometry g, double x, int sx)
		{
			if (Connectors == null|| Connectors.Count==0 ) return;

			var pos = new Vector2d[] { new Vector2d(60, 0), new Vector2d(0, -75), new Vector2d(0, 75) };
			int TmpXLen = points[0].X;
			for (int i = 0; i < Connectors.Count; i++)
			{
				ConnPoint cp = Connectors[i];
				TmpXLen += (int)cp.Span;
				// ai flips the inset and arrow direction so the line always runs between the joint
				// and x, whichever side the joint is on.
				int ai = TmpXLen > x ? -1 : 1;
				int len = (int)(TmpXLen - x);

				if (Math.Abs(len) > sx) continue;

				// Text Y is the layer offset plus the bar's scaled Y at the joint, found below.
				double Y = BeamRebarArranger.ComputeLayerOffset(this.YOffset).Y;

				var pointys = points.Select(e => new Point2d( e.X, e.Y * GeometryHelpers.Setup.QT_FuShiFangDa)).ToList();
				pointys = GetMidPoints(pointys, new int[] { TmpXLen });

				if (pointys != null) Y += pointys[0].Y;

				var startp = new Point2d((TmpXLen + 60 * ai), Y);
				var endp = new Point2d((TmpXLen + 60 * ai - len - 120 * ai), Y);

				g.SetColor(System.Drawing.Color.Blue);
				g.DrawPolyline(new Point2d[] { endp, startp }, 80, false);
				List<Point2d> lp = new List<Point2d>() { endp + pos[0] * ai, endp + pos[1], endp + pos[2] };
				g.FillPolyline(lp);
				lp = new List<Point2d>() { startp - pos[0] * ai, startp + pos[1], startp + pos[2] };
				g.FillPolyline(lp);
				g.SetColor(System.Drawing.Color.Red);

				Geometry.DrawLineString(g, Math.Abs(len) + "", new Point2d(endp.X, endp.Y + ai * 40),
					new Point2d(startp.X, startp.Y + ai * 40), 80, 0, VerClass.EffectiveScale());

			}
		}

		/// <summary>
		/// Clips a polyline ordered by rising X. With one X it returns the single bar point at that
		/// X, snapping to a vertex within 1.5 or interpolating; with two X values it returns the
		/// sub-polyline between them. Null when the range misses the polyline. The passed list is
		/// edited in place. Example: (0,0),(1000,100),(2000,100) with {500,1500} gives
		/// (500,50),(1000,100),(1500,100).
		/// </summary>
		private static List<Point2d> GetMidPoints(List<Point2d> points, int[] jX)
		{
			if (jX.Last() < points[0].X) return null;
			if (jX[0] > points.Last().X) return null;
			// Drops head vertices until points[0] sits at jX[0], or replaces it with the crossing
			// point on the segment containing jX[0]. If jX[0] is left of the start the head stays
			// unchanged.
			while (true)
			{
				if (points[0].X >= jX[0]) break;
				if (Math.Abs(jX[0] - points[1].X) < 1.5)
				{
					if (jX.Length == 1)
						return new List<Point2d>() { points[1] };
					else
					{
						points.RemoveAt(0);
						break;
					}
				}
				else if (jX[0] > points[1].X)
				{
					points.RemoveAt(0);
				}
				else
				{
					if (Math.Abs(jX[0] - points[0].X) < 1.5)
					{
						if (jX.Length == 1)
							return new List<Point2d>() { points[1] };
						else
							break;
					}
					else if (jX[0] > points[0].X && jX[0] < points[1].X)
					{
						// Vertical line at jX[0] crossed with the current segment; jX[0] lies
						// strictly inside that segment's X range here.
						var line1 =new Line2d(new Point2d(jX[0], 0), Vector2d.YAxis);
						var line2 = new Line2d(points[0],points[1]);
						points[0] = (Point2d)line1.Intersect(line2);
						break;
					}
				}
			}

			if (jX.Length == 1) return new List<Point2d>() { points[0] };

			// Mirror of the head loop for jX[1]: drops tail vertices and replaces the last one
			// with the crossing point when jX[1] falls inside the final segment.
			while (true)
			{
				var lastIndex = points.Count - 1;
				if (Math.Abs(jX[1] - points[lastIndex - 1].X) < 1.5)
				{
					if (jX.Length == 1)
						return new List<Point2d>() { points[lastIndex - 1] };
					else
					{
						points.RemoveAt(lastIndex);
						break;
					}
				}
				else if (jX[1] < points[lastIndex - 1].X)
				{
					points.RemoveAt(lastIndex);
				}
				else
				{
					if (Math.Abs(jX[1] - points[lastIndex].X) < 1.5)
					{
						if (jX.Length == 1)
							return new List<Point2d>() { points[lastIndex - 1] };
						else
							break;
					}
					else if (jX[1] > points[lastIndex - 1].X && jX[1] < points[lastIndex].X)
					{
						var line1 = new Line2d(new Point2d(jX[1], 0), Vector2d.YAxis);
						var line2 = new Line2d(points[lastIndex], points[lastIndex - 1]);
						points[lastIndex] = (Point2d)line1.Intersect(line2);
					}
					break;
				}
			}

			return points;
		}

		/// <summary>
		/// Labels one segment: the spec text cigh is drawn along it offset by -th - 180, and its
		/// length is placed at the midpoint of the ends, moved 30 along the perpendicular of the
		/// first segment.
		/// </summary>
		private static void DrawCight(Geometry g,string cigh, int churu, int orderLen, int orderPos,int lastCongName, List<Point2d> Points,int th)
		{
			int allLen = orderLen + orderPos;
			// Segment length is the X extent rounded with DataGridHelper.Round to 5, plus churu,
			// the joint half lengths counted into this piece.
			var buzhiLen = DataGridHelper.Round(Points.Last().X - Points[0].X, 5) + churu;

			var vector = (Points[1] - Points[0]).Normal();

			Point3d tP=new Point3d();
			var p = Points[0];
			p = p.Mid(Points.Last())+vector.Rotate90()*30;
			tP = p.To3d();

			// orderLen and orderPos are hook lengths; when either adds length, the total including
			// hooks is drawn as well and the plain length switches to the other alignment flag.
			if (allLen > 0)
			{
				allLen += buzhiLen;

				g.DrawString(string.Format("{0}",allLen),tP,
					150,0,VerClass.EffectiveScale(), 0);
			}

			g.DrawString(buzhiLen+"", tP, 150, 0, VerClass.EffectiveScale(),allLen>0?2:1);

			Geometry.DrawLineString(g, cigh, Points[0], Points.Last(), 150, -th - 180, VerClass.EffectiveScale());
		}

		/// <summary>
		/// Selection overlay in orange: without joints one label for the whole bar with both hook
		/// lengths; with joints one label per segment using the spec resolved at its joint, plus
		/// one for the piece after the last joint.
		/// </summary>
		public void DrawSelect(Geometry g, int Y)
		{
			g.PushMatrix();
			g.Translated(BeamRebarArranger.ComputeLayerOffset(this.YOffset));
			var points = this.points.Select(e => new Point2d(e.X, e.Y * GeometryHelpers.Setup.QT_FuShiFangDa)).ToList();

			g.SetColor(VerClass.OrangeLine);
			if (Connectors == null || Connectors.Count == 0)
			{
				DrawCight(g, BaseSpec.RepString, 0, movY, EndYRMovY, -1, points, width);
			}
			else
			{
				//连接点
				int tmpLen = this.points[0].X;
				for (int i = 0; i < Connectors.Count; i++)
				{
					ConnPoint cp = Connectors[i];
					int tmpEndLen = tmpLen;
					tmpEndLen += (int)cp.Span;

					// Segment from the previous joint to joint i; tmpLen advances before the null
					// check so a skipped segment does not shift later ones.
					var pointys = GetMidPoints(points.ToList(), new int[] { tmpLen, tmpEndLen });
					tmpLen = tmpEndLen;
					if (pointys == null) continue;
					var mianjin = cp.ResolveFitting(this.BaseSpec);
					var cigh=mianjin.RepString;
					var mov = (i == 0) ? movY : 0;
					// Each segment counts half of its own joint and half of the previous one.
					// Example: joint lengths 400 then 600 give 200 for the first segment and 300 +
					// 200 = 500 for the second; only the first adds the start hook length.
					var maojin = cp.Length / 2 + (i == 0 ? 0 : Connectors[i - 1].Length / 2);
					DrawCight(g, cigh, maojin, mov, 0, i, pointys, width);

					// After the last joint, the tail up to the bar end is labelled with BaseSpec
					// and the end hook length.
					if (i == this.ConnectorCount-1&&points.Count>1)
					{
						pointys = GetMidPoints(points.ToList(), new int[] { tmpEndLen, this.points.Last().X });
						if (pointys == null) continue;
						mov = EndYRMovY;
						DrawCight(g, BaseSpec.RepString, Connectors[-1].Length / 2, 0, mov, -1, pointys, width);
					}
				}
			}

			g.PopMatrix();
		}

		/// <summary>
		/// Start hook mark paths in local coordinates, origin at the bar start and outward
		/// direction -X; null when there is no start hook.
		/// </summary>
		private List<List<Point2d>> CalcGouShiJiXian()
		{
			if (StartHookModel == null) return null;

			var shi = StartHookModel;
			if (shi.Kind == BeamHooKEnum.多段)
			{
				// A 多段 hook uses its own points, reversed and closed with the origin and (5,0) so
				// the path runs from the hook into the bar.
				var qpl = shi.GetHookPoints2d(new Point2d(), new Vector2d(-1, 0));
				if (qpl == null || qpl.Count == 0) return null;
				if (qpl.Count > 1)
					qpl.Reverse();
				qpl.Add(new Point2d());
				qpl.Add(new Point2d(5, 0));
				return new List<List<Point2d>>() { qpl };
			}
			else
			{
				return GouShiCoor(shi, new Vector2d(-1, 0), true);
			}
		}

		/// <summary>
		/// End hook mark paths, mirrored: outward direction +X, and the 多段 points are preceded by
		/// (-5,0) and the origin.
		/// </summary>
		internal List<List<Point2d>> BuildEndHookPaths()
		{
			if (EndHookModel == null) return null;

			var shi = EndHookModel;
			if (shi.Kind == BeamHooKEnum.多段)
			{
				var qpl = shi.GetHookPoints2d(new Point2d(), Vector2d.XAxis);
				if (qpl == null || qpl.Count == 0) return null;
				qpl.Insert(0, new Point2d());
				qpl.Insert(0, new Point2d(-5, 0));
				return new List<List<Point2d>>() { qpl };
			}
			else
			{
				return GouShiCoor(shi, Vector2d.XAxis,false);
			}
		}

		/// <summary>
		/// Builds the stroke lists for one hook mark at local origin OldStart. bvector is the
		/// outward direction; isbool is true for the start end. Kinds not handled below give an
		/// empty list.
		/// </summary>
		private List<List<Point2d>> GouShiCoor(HookModel Tmpshi,Vector2d bvector,bool isbool)
		{
			Point2d OldStart = new Point2d();
			List<List<Point2d>> ss = new List<List<Point2d>>();
			var shi = Tmpshi;
			if (shi.Kind != BeamHooKEnum._135度勾 && shi.Kind != BeamHooKEnum._180度勾)
			{
				// For these kinds the strokes are laid back into the bar, so the direction is
				// reversed.
				bvector = bvector.R();
				var vector = bvector;
				switch (shi.Kind)
				{
					// 反丝: three strokes at 45 degrees, each 2 × (width + 30) long, stepped 30
					// apart into the bar; 丝 uses the same layout with perpendicular strokes.
					case BeamHooKEnum.反丝:
						vector = vector.Rotate45();
						for (int i = 0; i < 3; i++)
						{
							var ggg = new List<Point2d>();
							ggg.Add(OldStart + vector * (width + 30));
							ggg.Add(OldStart - vector * (width + 30));
							ss.Add(ggg);
							OldStart = OldStart + bvector * 30;
						}
						break;
					case BeamHooKEnum.丝:
						var vector2 = vector.Rotate90();
						for (int i = 0; i < 3; i++)
						{
							var ggg = new List<Point2d>();
							ggg.Add(OldStart + vector2 * (width + 30));
							ggg.Add(OldStart - vector2 * (width + 30));
							ss.Add(ggg);
							OldStart = OldStart + bvector * 30;
						}
						break;
					// 套筒 and 变径套筒 draw one 60-long segment along the bar from the end.
					case BeamHooKEnum.套筒:
					case BeamHooKEnum.变径套筒:
						ss.Add(new List<Point2d>() { OldStart, OldStart + bvector * 60 });
						break;

					// 反丝套筒 draws that segment plus a copy with its ends pushed to opposite sides,
					// so the second stroke crosses the first.
					case BeamHooKEnum.反丝套筒:
						var TPL = new List<Point2d>() { OldStart, OldStart + bvector * 60 };
						ss.Add(TPL.ToList());
						var move = vector.Rotate90();
						TPL[0] = TPL[0] - move * (width + 40);
						TPL[1] = TPL[1] + move * (width + 40);
						ss.Add(TPL);

						break;
					// 机械锚固: a perpendicular stroke at the end and a shorter one 15 into the bar.
					case BeamHooKEnum.机械锚固:
						var move2 = vector.Rotate90();
						ss.Add(new List<Point2d>() { OldStart - move2 * (width + 40), OldStart + move2 * (width + 40) });
						ss.Add(new List<Point2d>() { OldStart + bvector * 15 - move2 * (width + 20), OldStart + bvector * 15 + move2 * (width + 20) });
						break;
				}
			}
			else
			{
				var vector = bvector;
				var hook = new List<Point2d>() { OldStart - vector * 10, OldStart };
				int sign = HookModel.GetDirectionSign(View.GetBeamGangJinType());
				vector = vector.Rotate90();
				// The side is flipped for the start when the type's sign is 1 and for the end when
				// it is -1, so hooks at both ends bend the same way.
				if (sign == 1 && isbool || sign == -1 && !isbool)
					vector = vector.R();
				// A 180 degree hook bends out width + 10 so its return clears the drawn bar; a 135
				// degree hook bends out 10.
				int bend = (shi.Kind == BeamHooKEnum._180度勾 ? width : 0) + 10;
				hook.Add(OldStart + vector * bend);
				double angle = shi.Segments[0].HAngle;
				if (isbool) angle = -angle;
				vector = vector.Rotate(angle);
				hook.Add(hook.Last() + vector * shi.Segments[0].Length);
				ss.Add(hook);
			}

			return ss;
		}

		/// <summary>
		/// Adds hook grips at both ends (label multiplier -1 start, 1 end, kind 多段 when there is no
		/// hook), one grip per joint, and for the "Hook" layer grips at pillar edges lying strictly
		/// inside the bar's X range.
		/// </summary>
		public override void GetGripPoints(List<Grip> grips)
		{
			var offsetY = BeamRebarArranger.ComputeLayerOffset(this.YOffset).Y;
			var spoints = points.Select(e => new Point2d(e.X,e.Y * GeometryHelpers.Setup.QT_FuShiFangDa)).ToList();
			grips.Add(new BeamHookGrip(new Point3d(spoints[0].X, spoints[0].Y + offsetY, 0), CalcGouShiJiXian(), this.StartHookModel == null ? BeamHooKEnum.多段 : StartHookModel.Kind, width, -1));
			grips.Add(new BeamHookGrip(new Point3d(spoints.Last().X, spoints.Last().Y + offsetY, 0), BuildEndHookPaths(), this.EndHookModel == null ? BeamHooKEnum.多段 : EndHookModel.Kind, width, 1));

			if (Connectors != null && Connectors.Count > 0)
			{
				// One copy serves all joints; joint X only grows, so each GetMidPoints call trims
				// further from the head and earlier trimming does not affect later results.
				List<Point2d> jxPointList = spoints.ToList();
				int tmpLen = points[0].X;
				for (int i = 0; i < Connectors.Count; i++)
				{
					int tmpStartLen = tmpLen;
					tmpLen += (int)Connectors[i].Span;
					// Grip data is {index, previous joint X, this joint X, next joint X or bar
					// end}. Example: first X 1000 with spans 3000 and 2000 gives
					// {0,1000,4000,6000} and {1,4000,6000,end}.
					int tmpEndLen = i == Connectors.Count - 1 ? points.Last().X : tmpLen + (int)Connectors[i + 1].Span;

					var Points = GetMidPoints(jxPointList, new int[] { tmpLen });
					if (Points == null)
						continue;
					var point = Points[0];

					grips.Add(new FuShiGangJinJTGrip(new Point3d(tmpLen, point.Y + offsetY, 0), new int[] { i, tmpStartLen, tmpLen, tmpEndLen },
						Connectors[i]));
				}
			}

			if (Layer != "Hook")
				return;
			var db = base.Doc();
			int sx = points[0].X;
			int ex = points.Last().X;
			var listZhu = new List<PillarView>();
			// Collects pillars whose span range has either edge strictly between the bar's start
			// and end X.
			db.ForEach(entity =>
			{
				if (entity is PillarView)
				{
					var zhu = (PillarView)entity;
					var zhuPoints = zhu.GetSpanRange();

					if (zhuPoints[0] > sx && zhuPoints[0] < ex)
						listZhu.Add(zhu);
					else if (zhuPoints[1] > sx && zhuPoints[1] < ex)
						listZhu.Add(zhu);
				}
			});

			for (int p = 0; p < listZhu.Count; p++)
			{
				var zdots = listZhu[p].GetSpanRange();
				if (zdots[0] > sx && zdots[0] < ex)
				{
					var Points = GetMidPoints(spoints, new int[] { zdots[0] });
					if (Points != null && Points.Count > 0)
					{
						var point = Points[0];
						grips.Add(new RebarMatchGrip(new Point3d(zdots[0], point.Y + offsetY, 0),
							listZhu[p], zdots, true, DrawPillarMarks));
					}
				}
				if (zdots[1] > sx && zdots[1] < ex)
				{
					var Points = GetMidPoints(spoints, new int[] { zdots[1] });
					if (Points != null && Points.Count > 0)
					{
						var point = Points[0];
						grips.Add(new RebarMatchGrip(new Point3d(zdots[1], point.Y + offsetY, 0),
							listZhu[p], zdots, false, DrawPillarMarks));
					}
				}
			}
		}

		/// <summary>
		/// Callback handed to RebarMatchGrip: for each listed bar covering graphicsX within 1,
		/// fills a red square of half-size width + 5 centred on that bar's point at graphicsX,
		/// using the first bar's layer offset.
		/// </summary>
		private void DrawPillarMarks(List<GangJinFuShi> gangjinList, double graphicsX, Geometry g, double t)
		{
			g.PushMatrix();
			g.Translated(BeamRebarArranger.ComputeLayerOffset(gangjinList[0].YOffset));
			var beamWidth = (width + 5);
			foreach (var a in gangjinList)
			{
				if (a.points[0].X - 1 <= graphicsX && a.points.Last().X + 1 > graphicsX)
				{
					List<Point2d> points = a.points.Select(e => new Point2d( e.X,e.Y * GeometryHelpers.Setup.QT_FuShiFangDa)).ToList();

					var passPoint = GetMidPoints(points, new[] { GeometryHelpers.RoundToTenth(graphicsX) });

					if (passPoint == null) continue;

					var dx1 = graphicsX-beamWidth;
					var dx2 = graphicsX + beamWidth;
					var dy1 = passPoint[0].Y-beamWidth;
					var dy2 = passPoint[0].Y+beamWidth;
					var dList =new List<Point2d>() { new Point2d(dx1, dy1), new Point2d(dx2, dy1), new Point2d(dx2, dy2), new Point2d(dx1, dy2) };

					g.SetColor(System.Drawing.Color.Red);
					g.FillPolyline(dList);
				}
			}
			g.PopMatrix();
		}

		/// <summary>
		/// Applies a grip drag according to the grip's type.
		/// </summary>
		public override void MoveGripPoints(Grip g, Vector3d offset)
		{
			if (g is BeamHookGrip)
			{
				var grip = (BeamHookGrip)g;

				// The X offset is rounded to the step. A positive head trim moves the start right
				// and a negative tail trim moves the end right, so either end follows the drag.
				grip.Offset = GeometryHelpers.Setup.RoundToStep(offset.X);
				if (grip.LabelMultiplier == -1)
				{
					GangJinPoint.TrimHeadInPlace(ref points, grip.GetOffset());
				}
				else
				{
					GangJinPoint.TrimTailInPlace(ref points, -grip.GetOffset());
				}
			}
			else if(g is FuShiGangJinJTGrip)
			{
				var grip = (FuShiGangJinJTGrip)g;

				// Grip data as built in GetGripPoints: {index, previous joint X, joint X, next
				// joint X or bar end}.
				var buzhuang = (int[])grip.Data;
				int pos = buzhuang[0];
				var move = g.Point + offset;
				int maxLen = 9000;
				// Diameter defaults to 20 when the resolved spec has none; maxLen is the stock
				// length for that diameter and caps the piece being sized.
				int sa = 20;

				var jinType = Connectors[pos].ResolveFitting(this.BaseSpec);
				if (jinType.ZJ.ToInt32() > 0) sa = jinType.ZJ.ToInt32();
				maxLen = GeometryHelpers.Setup.GetYuanCai(sa);

				int halfLen = Connectors[pos].Length / 2;

				// Dragging more than 20 above the grip sizes the piece to the right of the joint,
				// otherwise the piece to the left. Hook length and neighbouring joint half lengths
				// count in the piece length, then are removed again to place the joint.
				if (move.Y > grip.Point.Y + 20)
				{
					grip.isR = true;
					int mmvX = GeometryHelpers.Setup.RoundToStep(offset.X);
					int ddmlen = pos == Connectors.Count - 1 ? this.EndYRMovY : 0;
					int nextHalfLen = pos < Connectors.Count - 1 ? Connectors[pos + 1].Length / 2 : 0;
					int calcLen = GeometryHelpers.RoundDoubledHalf((buzhuang[3] - buzhuang[2] - mmvX + ddmlen + nextHalfLen) + halfLen);
					if (calcLen > maxLen) calcLen = maxLen;

					grip.Len = calcLen;
					grip.X = buzhuang[3] - calcLen + (ddmlen + halfLen + nextHalfLen);
				}
				else
				{
					grip.isR = false;
					int mmvX = GeometryHelpers.Setup.RoundToStep(offset.X);
					int ddmlen = pos == 0 ? this.movY : 0;
					int preLen = pos > 0 ? Connectors[pos - 1].Length / 2 : 0;
					// Example, leaving aside the RoundDoubledHalf rounding: data
					// {0,1000,4000,6000}, zero joint length, movY 200, drag +500: calcLen 3700 and
					// X = 1000 + 3700 - 200 = 4500.
					int calcLen = GeometryHelpers.RoundDoubledHalf((buzhuang[2] - buzhuang[1] + mmvX + ddmlen + halfLen) + preLen);
					if (calcLen > maxLen) calcLen = maxLen;

					grip.Len = calcLen;
					grip.X = buzhuang[1] + calcLen - (ddmlen + halfLen + preLen);
				}

				// A joint pushed past the previous joint or the next joint/bar end is deleted.
				if (grip.X < buzhuang[1] || grip.X > buzhuang[3])
					Connectors.RemoveAt(pos);
				else
				{
					var gjpoints = Connectors[pos];
					// Otherwise the joint span is rebuilt from the previous X, and the next
					// joint's span is shortened to match so its X is unchanged; in the example
					// spans become 3500 and 1500.
					gjpoints.Span = (uint)(grip.X - buzhuang[1]);
					Connectors[pos] = gjpoints;

					if (pos < Connectors.Count - 1)
					{
						gjpoints = Connectors[pos + 1];
						gjpoints.Span = (uint)(buzhuang[3] - grip.X);
						Connectors[pos + 1] = gjpoints;
					}
				}

			}
			else if (g is RebarMatchGrip)
			{
				// Only the entity owning the grip acts, and only when the drop X stays within 5 of
				// the pillar edge, so this is a vertical drag onto another bar.
				if (!g.entity.Equals(this))
					return;
				var hlg = (RebarMatchGrip)g;
				var OldPoint = hlg.Point;
				var NewPoint = hlg.Point + offset;
				var gxx = GeometryHelpers.RoundToTenth(hlg.X);
				if(Math.Abs(NewPoint.X-gxx)>5)
				  return;

				var MM = BeamRebarArranger.ComputeLayerOffset(this.YOffset);

				foreach (GangJinFuShi FS in hlg.MatchedRebars)
				{
					var FSIX = FS.points.Select(e => new Point2d(e.X,e.Y * GeometryHelpers.Setup.QT_FuShiFangDa)).ToList();
					var FSmid = GetMidPoints(FSIX, new int[] { gxx });
					if (FSmid == null)
						continue;

					// The target is the first matched bar whose scaled, offset Y at the edge is
					// within 10 of the drop point.
					if(Math.Abs((FSmid[0].Y+MM.Y)-NewPoint.Y)>10)
						  continue;

					var Db = base.Doc();
					// Both bars are recorded before any change so the whole exchange undoes as one
					// step.
					Db.StartRecord();
					var s1 = this; var s2 = FS;

					Db.AddRecord(new RevokeModify(s1));
					Db.AddRecord(new RevokeModify(s2));
					bool isLeft = OldPoint.X > NewPoint.X;
					var col = (GangJinFuShi)s1.Copy();
					var coron = (GangJinFuShi)s2.Copy();
					int c1 = GeometryHelpers.RoundToTenth(OldPoint.X);
					int c2 = GeometryHelpers.RoundToTenth(NewPoint.X);
					// The copies keep the parts on the far side of the edge from the originals;
					// parts under 500 long are emptied so they are not added.
					col.TrimTo(c2, !isLeft);
					coron.TrimTo(c1, isLeft);
					if (col.points.Last().X - col.points[0].X < 500)
						col.points = new GangJinPoint[0];
					if (coron.points.Last().X - coron.points[0].X < 500)
						coron.points = new GangJinPoint[0];

					// The originals keep this bar's part on one side and the target's part on the
					// other; for a leftward drag the roles are swapped below so s1 is the left
					// piece.
					s1.TrimTo(c1, isLeft);
					s2.TrimTo(c2, !isLeft);

					if (isLeft)
					{
						var tc = s2;
						s2 = s1;
						s1 = tc;
						tc = col;
						col = coron;
						coron = tc;
					}
					int vl;

					// Each leftover copy is lengthened past the edge by the GetLae length; the
					// first joint's span grows by the same amount so joint X positions stay put.
					vl = GeometryHelpers.Setup.GetLae(GarvoriaFrom.CurrentView.CurrentBeamType, col.GetSpecWithConnector(), false, true, false);
					GangJinPoint.TrimHeadInPlace(ref col.points, -vl);
					if (col.Connectors != null && col.Connectors.Count > 0)
					{
						ConnPoint t=col.Connectors[0];
						t.Span += (uint) vl;
						col.Connectors[0] = t;
					}

					vl = GeometryHelpers.Setup.GetLae(GarvoriaFrom.CurrentView.CurrentBeamType, coron.BaseSpec, false, true, false);
					GangJinPoint.TrimTailInPlace(ref coron.points, -vl);
					// The left and right pieces are joined into one bar, and the absorbed target
					// entity is removed from the document.
					s1.CombineGangjin(s2);

					col.View = s1.View;
					coron.View = s2.View;

					var linst = Db.ToList();
					foreach (var a in linst)
					{
						if (a.Equals(s2))
						{
							Db.GetEditor().Remove(s2);
							break;
						}
					}
					if (col.points !=null && col.points.Length>1)
						Db.AddEntity(col);
					if (coron.points!=null && coron.points.Length>1)
						Db.AddEntity(coron);
					Db.EndRecord();
					break;
				}

			}
		}

		/// <summary>
		/// Adds hook selector panels 100 above each end, each tied to the nearest ridge found for
		/// that side within the bar's X range, and a joint panel 200 above each joint. The beam
		/// type comes from the first FocusEntity, or its default when none exists.
		/// </summary>
		public override void GetGripPanels(List<GripPanel> panels)
		{
			var v = BeamRebarArranger.ComputeLayerOffset(this.YOffset);

			var pointys = points.Select(e => new Point2d(e.X,e.Y * GeometryHelpers.Setup.QT_FuShiFangDa)).ToList();

			var ridgelines = base.Doc().Where(e => e is RidgeView).Select(e => (RidgeView)e).ToList();

			var fuzhu = base.Doc().Where(e => e is FocusEntity).Select(e => (FocusEntity)e).ToList();
			var beamType = default(BeamType);
			if (fuzhu.Count > 0)
				beamType = fuzhu[0].View.CurrentBeamType;

			var line1 = BeamRebarCommands.FindNearestRidge(ridgelines.ToList(), GeometryHelpers.RoundToTenth(pointys[0].X), GeometryHelpers.RoundToTenth(pointys.Last().X), true);

			panels.Add(new HookSelectorPanel(new Point2d(pointys[0].X, pointys[0].Y + v.Y + 100), line1, beamType, -1));

			var line2 = BeamRebarCommands.FindNearestRidge(ridgelines.ToList(), GeometryHelpers.RoundToTenth(pointys[0].X), GeometryHelpers.RoundToTenth(pointys.Last().X), false);

			panels.Add(new HookSelectorPanel(new Point2d(pointys.Last().X, pointys.Last().Y + v.Y + 100), line2, beamType, 1));

			if (Connectors != null && Connectors.Count > 0)
			{
				List<Point2d> jxPointList = pointys.ToList();
				int tmpLen = points[0].X;
				for (int i = 0; i < Connectors.Count; i++)
				{
					int tmpStartLen = tmpLen;
					tmpLen += (int)Connectors[i].Span;
					int tmpEndLen = i == Connectors.Count - 1 ? points.Last().X : tmpLen + (int)Connectors[i + 1].Span;

					var Points = GetMidPoints(jxPointList, new int[] { tmpLen });
					if (Points == null)
						continue;
					var point = Points[0];

					panels.Add(new BeamConnectorPanel(new Point2d(tmpLen, point.Y + 200 + v.Y), i));
				}
			}

		}

		internal BeamGangJinType GetRebarKind()
		{
			return View.GetBeamGangJinType();
		}

		/// <summary>
		/// Returns the spec at X pos and sets xPos to the segment index: i for the segment ending
		/// at joint i, Count for the tail. It returns BaseSpec with xPos -1 when there are no
		/// joints or pos is past the end. Example: start 1000, span 3000, end 6000: pos 2000 gives
		/// joint 0's fitting with xPos 0; pos 5000 gives BaseSpec with xPos 1.
		/// </summary>
		internal JB_ZJ GetSpecAtPosition(int pos, ref int xPos)
		{
			xPos = -1;
			if (Connectors == null || Connectors.Count == 0)
				return BaseSpec;
			int tmpLen = points[0].X;
			JB_ZJ mjin = BaseSpec;
			// Positions at or before the start use the first segment's spec but leave xPos at -1.
			if (pos <= tmpLen) return Connectors[0].ResolveFitting(mjin);
			for (int i = 0; i < Connectors.Count; i++)
			{
				int tmpEndLen = tmpLen + (int)Connectors[i].Span;
				if (pos >= tmpLen && pos <= tmpEndLen)
				{
					xPos = i;
					return Connectors[i].ResolveFitting(BaseSpec);
				}
				tmpLen = tmpEndLen;
				if (i == Connectors.Count - 1)
				{
					tmpEndLen = points.Last().X;
					if (pos >= tmpLen && pos <= tmpEndLen)
					{
						xPos = i + 1;
						return BaseSpec;
					}
				}
			}

			return BaseSpec;
		}

		/// <summary>
		/// X of joint pos-1, or the first X for pos 0: the first X plus the first pos spans.
		/// Negative pos counts from the end and pos above Count gives the bar end. Example: start
		/// 1000, spans 3000 and 2000: 0 gives 1000, 1 gives 4000, 2 gives 6000, -1 gives 4000.
		/// </summary>
		private int GetXPos(int pos)
		{
			int tmpLen = points[0].X;
			if (Connectors == null || Connectors.Count == 0) return tmpLen;
			if (pos < 0) pos = pos + this.Connectors.Count;
			if (pos > Connectors.Count) return points.Last().X;
			if (pos < 0) return tmpLen;
			for (int i = 0; i < pos; i++)
			{
				tmpLen += (int)Connectors[i].Span;
			}

			return tmpLen;
		}

		/// <summary>
		/// Hit test: returns the first joint whose X is within half its length (75 when Length is
		/// 0) plus 10 of point X. The ref point is an output: its X becomes the joint X when
		/// ignoreLen is set, otherwise the joint index. With ignoreLen, bars without a lap joint
		/// return null.
		/// </summary>
		internal ConnPoint? FindConnectorAt(ref Point3d point, bool ignoreLen)
		{
			if (Connectors == null || (Connectors != null && Connectors.Count == 0))
				return null;
			if (ignoreLen && (!Connectors.HasLapJoint()))
				return null;

			var tmpLen = points[0].X;
			var d = GeometryHelpers.RoundToTenth(point.X);
			for (int i = 0; i < Connectors.Count; i++)
			{
				int tmpEndLen = tmpLen + (int)Connectors[i].Span;
				int yu = (Connectors[i].Length == 0 ? 75 : Connectors[i].Length / 2) + 10;
				if (d >= tmpEndLen - yu && d <= tmpEndLen + yu)
				{
					point.X = ignoreLen ? tmpEndLen : i;
					return Connectors[i];
				}
				tmpLen = tmpEndLen;
			}

			return null;
		}

		/// <summary>
		/// Value of the start hook's CalculateWeight for the first segment's diameter; 0 without a
		/// start hook.
		/// </summary>
		internal int GetHookExtension()
		{
			if (StartHookModel == null) return 0;

			var spec = BaseSpec;
			if (ConnectorCount > 0)
				spec = Connectors[0].ResolveFitting(spec);

			return StartHookModel.CalculateWeight(spec.ZJ.ToInt32());
		}

		/// <summary>
		/// Index of the joint whose X lies within ±GetRequiredLength of x, or -1; expects
		/// Connectors to be non-null.
		/// </summary>
		internal int FindConnectorIndex(double x)
		{
			int tmpLen = points[0].X;
			for (int i = 0; i < Connectors.Count; i++)
			{
				int halfLen = Connectors[i].GetRequiredLength();
				int tmpEndLen = tmpLen + (int)Connectors[i].Span;
				if (x >= tmpEndLen - halfLen && x < tmpEndLen + halfLen)
					return i;
				tmpLen = tmpEndLen;
			}

			return -1;
		}

		/// <summary>
		/// Deletes joint delpos. When a later joint exists, it takes over the deleted span so it
		/// stays in place, unless the merged piece would exceed stock length. Example with stock
		/// 9000, no hook and next Length 400: spans 6000 and 5000 merge to 11000, and 11000 + 200
		/// &gt; 9000 caps the span at 8800.
		/// </summary>
		internal void RemoveConnector(int delpos)
		{
			if (delpos == -1) return;
			if (delpos > ConnectorCount - 1)
				return;
			if (delpos < ConnectorCount - 1)
			{
				//下一个链接点装在这个链接点删除时候的位置
				ConnPoint tmpCp = Connectors[delpos + 1];
				tmpCp.Span += Connectors[delpos].Span;

				int yuancailen = GeometryHelpers.Setup.GetYuanCai(tmpCp.ResolveFitting(BaseSpec).ZJ.ToInt32());

				// The allowed length is reduced by half of the previous joint, or by the start
				// hook value when the first joint is removed.
				if (delpos != 0)
					yuancailen = yuancailen - Connectors[delpos - 1].Length / 2;

				if (delpos == 0) yuancailen -= GetHookExtension();

				if (tmpCp.Span + tmpCp.Length / 2 > yuancailen)
					tmpCp.Span = (uint)(yuancailen - tmpCp.Length / 2);
				Connectors[delpos + 1] = tmpCp;
			}
			Connectors.RemoveAt(delpos);
		}

		/// <summary>
		/// Adds or updates a joint at p3d.X. It returns the lap data {joint X - half length, 0,
		/// length} only for non-左腰筋 bars, type 无 and GJ_AutoDaJie; otherwise null.
		/// </summary>
		internal int[] InsertConnector(BeamJieTouEnum ctType, JB_ZJ mainjin, int leng, int index, Point3d p3d)
		{
			int[] cp = null;
			ConnPoint gjp = new ConnPoint();
			var result = FindConnectorAt(ref p3d, false);
			if (result != null)
			{
				// A joint already near the point is updated in place; FindConnectorAt wrote that
				// joint's index into p3d.X.
				index = (int)p3d.X;
				gjp = (ConnPoint)result;
				gjp.Length = (ushort)leng;
				gjp.SetJointType(ctType);
				Connectors[index] = gjp;
			}
			else
			{
				gjp.Length = (ushort)leng;
				gjp.SetHasFitting(mainjin != BaseSpec);
				gjp.SetJointType(ctType);

				// The new span is measured from the joint before index. Example: start 1000, spans
				// 3000 and 2000, insert at 5000 with index 1: span 5000 - 4000 = 1000.
				int tmpLen = GetXPos(index);
				gjp.Span = (uint)(p3d.X - tmpLen);
				if (Connectors == null) Connectors = new ConnPointArray();

				if (index == -1 || index >= ConnectorCount)
				{
					Connectors.Add(gjp);
					index = Connectors.Count - 1;
				}
				else
				{
					// Inserted before index, and the joint at index loses the same span so it
					// keeps its X; in the example the joints become 4000, 5000, 6000.
					var tcp = Connectors[index];
					tcp.Span = tcp.Span - gjp.Span;
					Connectors[index] = tcp;
					Connectors.Insert(index, gjp);
				}
			}

			if (GetRebarKind() == BeamGangJinType.左腰筋 || ctType != BeamJieTouEnum.无) return null;

			gjp = Connectors[index];
			if (!GeometryHelpers.Setup.GJ_AutoDaJie)
				return null;
			// GetXPos(index + 1) is the X of the joint just placed.
			int langth = GetXPos(index + 1);
			cp = new int[] { langth - gjp.Length / 2, 0, gjp.Length };
			return cp;
		}

		/// <summary>
		/// Appends newjin after this bar: takes newjin's end hook and end length, then its
		/// BaseSpec, its joints and its points, then simplifies the merged vertices.
		/// </summary>
		private void CombineGangjin(GangJinFuShi newjin)
		{
			//新增不删除老的连接点
			EndYRMovY = newjin.EndYRMovY;
			EndHookModel = newjin.EndHookModel;
			int l5 = points.Last().X;

			var om = GetBaseSpec();
			var nm = newjin.GetSpecWithConnector();

			ConnPointArray ArrCp = Connectors == null ? new ConnPointArray() : Connectors;

			// When this bar's base spec differs from newjin's first segment spec, a joint is added
			// at newjin's start carrying the old spec as its fitting.
			if (om != nm)
			{
				// Joints without a fitting get View.Spec as an explicit fitting before BaseSpec is
				// replaced below.
				for (int i = 0; i < ArrCp.Count; i++)
				{
					var ac = ArrCp[i];
					if (ac.HasFitting())
						continue;

					ac.SetHasFitting(true);
					ac.Fitting = View.Spec;
					ArrCp[i] = ac;
				}
				ConnPoint acp = new ConnPoint();
				var jieType = GeometryHelpers.Setup.GetJointTypeByPosition(View.GetBeamGangJinType(), om.ZJ.ToInt32());
				// Type comes from the rebar type and diameter; 无 is replaced by 套筒 so the added
				// joint is a real connection.
				if (jieType == BeamJieTouEnum.无) jieType = BeamJieTouEnum.套筒;
				acp.SetJointType(jieType);
				acp.SetHasFitting(true);
				acp.Fitting = om;

				bool iszuow = View.GetBeamGangJinType() == BeamGangJinType.左腰筋;
				bool isyoow = (iszuow && View.layerKey.Tier == 1);

				acp.Length = (ushort)GeometryHelpers.Setup.GetJointLength(jieType, GarvoriaFrom.CurrentView.CurrentBeamType, iszuow, isyoow, om);

				// Span from this bar's last joint, or its start, to newjin's first point.
				acp.Span = (uint)(newjin.FirstPoint().X - GetXPos(ConnectorCount));

				ArrCp.Add(acp);
				Connectors = ArrCp;
			}

			BaseSpec = newjin.BaseSpec;

			if (newjin.Connectors != null && newjin.Connectors.Count > 0)
			{
				var temparr = newjin.Connectors.Duplicate();

				int x = om != nm ? newjin.FirstPoint().X : newjin.GetXPos(0);

				if (temparr.Count > 0)
				{
					// newjin's first joint span is rebased onto this bar's last joint X. Example:
					// this bar starts at 0 with no joints and newjin starts at 5000 with span
					// 2000, so the new span is 7000 and the joint stays at 7000.
					l5 = ConnectorCount == 0 ? FirstPoint().X : GetXPos(ConnectorCount);
					var NewLen = x + (int)temparr[0].Span - l5;
					var nnP = temparr[0];
					nnP.Span = (uint)NewLen;
					temparr[0] = nnP;
					for (int h = 0; h < temparr.Count; h++)
						ArrCp.Add(temparr[h]);
				}
			}

			Connectors = ArrCp;

			foreach (var p in newjin.points)
			{
				Overt.ArrayLastAdd(ref points, p);
			}

			var jzd = points.ToList();
			GangJinPoint.SimplifyPoints(jzd, true);
			points =jzd.ToArray();
		}

		/// <summary>
		/// Cuts the bar at X val. With isL the part right of val is kept, the start hook is
		/// dropped, and leading joints are handled before the head moves, because that code
		/// measures from the old first X. Otherwise the part left of val is kept, the end hook is
		/// dropped, and joints past the new end are dropped after the tail moves.
		/// </summary>
		internal void TrimTo(int val, bool isL)
		{
			if (isL)
			{
				movY = 0;
				StartHookModel = null;
				this.DiaoJieTouRuSiFina(val);
				GangJinPoint.TrimHeadInPlace(ref points, val - points[0].X);
			}
			else
			{
				EndYRMovY = 0;
				EndHookModel = null;
				GangJinPoint.TrimTailInPlace(ref points, points.Last().X - val);
				DiaoGouRuSiFina();
			}
		}

		/// <summary>
		/// True for 多段, 135 and 180 degree hooks at the chosen end. GangJinZJ is set either way:
		/// the first segment spec for the start, View.Spec for the end.
		/// </summary>
		internal bool HasHook(bool IsStart, ref JB_ZJ GangJinZJ)
		{
			var shi = IsStart ? StartHookModel : EndHookModel;
			GangJinZJ = View.Spec;
			if (IsStart) GangJinZJ = GetSpecWithConnector();
			if (shi == null)
				return false;

			return (shi.Kind == BeamHooKEnum.多段 ||
				shi.Kind == BeamHooKEnum._135度勾 ||
				shi.Kind == BeamHooKEnum._180度勾);

		}

		/// <summary>
		/// Keeps the joints whose X is at or before the bar end and removes the rest from the tail;
		/// Connectors becomes null when none remain.
		/// </summary>
		private void DiaoGouRuSiFina()
		{
			if (Connectors == null || Connectors.Count == 0)
				return;

			int sx = points[0].X;
			int ex = points.Last().X;
			int i = 0;
			for (i = 0; i < Connectors.Count; i++)
			{
				sx = sx + (int)Connectors[i].Span;
				if (sx > ex)
				{
					break;
				}
			}

			for (i = Connectors.Count - i; i > 0; i--)
			{
				Connectors.RemoveAt(Connectors.Count - 1);
			}
			if (Connectors.Count == 0)
				Connectors = null;
		}

		/// <summary>
		/// Drops leading joints whose left edge (X minus half length) is left of sx. The first
		/// joint whose segment contains sx gets its span re-measured from sx, so it keeps its X
		/// once the head is trimmed to sx. Example: start 1000, span 3000, sx 2000 gives span 2000.
		/// </summary>
		private void DiaoJieTouRuSiFina(int sx)
		{
			if (Connectors == null || Connectors.Count == 0)
				return;

			int tlen = points[0].X;
			while (Connectors.Count > 0)
			{
				int t5len = tlen + (int)Connectors[0].Span;
				if (sx > t5len - Connectors[0].Length / 2)
					Connectors.RemoveAt(0);
				else if (sx >= tlen && sx <= t5len)
				{
					ConnPoint cp = Connectors[0];
					cp.Span = (uint)(t5len - sx);
					Connectors[0] = cp;
					break;
				}
				tlen = t5len;
			}

			if (Connectors.Count == 0)
				Connectors = null;
		}

		/// <summary>
		/// Splits the bar into thirds by X. Example: 0 to 3000 gives len3 1001, so X below 1001 is
		/// 开始, above 1999 is 结束, else 中间.
		/// </summary>
		internal ToolWeiZhiEnum GetPositionZone(Point3d point3d)
		{
			int x1 = FirstPoint().X;
			int x2 = LastPoint().X;
			int len3 = (x2 - x1) / 3 + 1;

			if (point3d.X < x1 + len3)
				return ToolWeiZhiEnum.开始;
			else if (point3d.X > x2 - len3)
				return ToolWeiZhiEnum.结束;

			return ToolWeiZhiEnum.中间;
		}

		/// <summary>
		/// 把就的数据指向新的数据
		/// </summary>
		internal void CopyFrom(GangJinFuShi gangjin)
		{
			// Ends are matched first by trimming head and tail by the X differences; the tail is
			// trimmed before the head.
			var diffSXPos = gangjin.points[0].X - points[0].X;
			var diffEXPos = gangjin.LastPoint().X - LastPoint().X;

			GangJinPoint.TrimTailInPlace(ref points, -diffEXPos);
			GangJinPoint.TrimHeadInPlace(ref points, diffSXPos);
			Connectors = gangjin.Connectors == null ? null : gangjin.Connectors.Duplicate();
			this.BaseSpec = gangjin.BaseSpec;
			this.movY = gangjin.movY;
			this.EndYRMovY = gangjin.EndYRMovY;
			if (gangjin.StartHookModel != null)
			{
				// Hooks are rebuilt from their text with the other bar's rebar type. The start
				// uses GetSpecWithConnector, so it must run after Connectors is copied.
				StartHookModel = HookModel.ParseBarShape(gangjin.StartHookModel.ToString(), gangjin.View.GetBeamGangJinType(), GetSpecWithConnector(), true);
			}
			else StartHookModel = null;

			if (gangjin.EndHookModel != null)
			{
				EndHookModel = HookModel.ParseBarShape(gangjin.EndHookModel.ToString(), gangjin.View.GetBeamGangJinType(), GetBaseSpec(), true);
			}
			else EndHookModel = null;
		}

		/// <summary>
		/// Turns this bar into several pieces, one per tuple: each tuple can cut the head past
		/// Item1 and the tail short of Item2 by the Main_DiJinBuShenRu length. Hooks, hook lengths
		/// and joints are cleared first.
		/// </summary>
		internal List<Entity> SplitRebar(BeamType GarvoriaType, List<Tuple<int, int, int, bool, bool>> rData)
		{
			//分割附加钢筋
			 this.StartHookModel = null;
			this.EndHookModel = null;
			 movY = 0;
			 EndYRMovY = 0;
			 Connectors = null;

			 // A cut is rejected when the computed length exceeds what remains of the bar, and a
			 // piece shorter than 50 is rejected. Example: bar 0 to 10000, tuple (3000, 7000, th,
			 // true, true), length 800: the piece runs 3800 to 6200.
			 Func<GangJinFuShi, Tuple<int, int, int, bool, bool>, bool> dele = (gangjin, tup) =>
			{

				int len = 0;
				if (tup.Item4)
				{
					var zj = GetSpecWithConnector();
					len = GeometryHelpers.RoundToTenth(Exp.Eval(GeometryHelpers.Setup.Main_DiJinBuShenRu, false, new object[] {
				 "sr", GeometryHelpers.Setup.GetLae(GarvoriaType, zj, false, false, false),
				 "Jin", zj.ZJ.ToInt32(),
				 "th", tup.Item3 }));
					if (len < gangjin.points.Last().X - tup.Item1)
					{
						var off = tup.Item1- gangjin.points[0].X  + len;
						GangJinPoint.TrimHeadInPlace(ref gangjin.points, off);
					}
					else
						return false;
				}
				if (tup.Item5)
				{
					var zj = GetBaseSpec();
					len = GeometryHelpers.RoundToTenth(Exp.Eval(GeometryHelpers.Setup.Main_DiJinBuShenRu, false, new object[] {
				 "sr", GeometryHelpers.Setup.GetLae(GarvoriaType, zj, false, false, false),
				 "Jin", zj.ZJ.ToInt32(),
				 "th", tup.Item3 }));
					if (len < tup.Item2 - gangjin.points[0].X)
					{
						var off = gangjin.points.Last().X - tup.Item2 + len;
						GangJinPoint.TrimTailInPlace(ref gangjin.points, off);
					}
					else
						return false;
				}

				return (gangjin.points.Last().X - gangjin.points[0].X) >= 50;
			};


			// jiao1 keeps the full cleared bar, because the first accepted tuple replaces this
			// bar's points below.
			var jiao1 = Copy() as GangJinFuShi;
			for (int i = 0; i < rData.Count; i++)
			{
				var jiao2 = Copy() as GangJinFuShi;
				if (dele(jiao2, rData[i]))
				{
					points = jiao2.points;
					// The tuple applied to this bar is removed from the caller's list, so the loop
					// below builds new entities only for the others.
					rData.RemoveAt(i);
					break;
				}
			}

			var vvList = new List<Entity>();
			for (int i = 0; i < rData.Count; i++)
			{
				var jiao2 = jiao1.Copy() as GangJinFuShi;
				if (dele(jiao2, rData[i]))
				{
					jiao2.View = this.View;
					vvList.Add(jiao2);
				}

			}

			return vvList;
		}

		/// <summary>
		/// Merges gangjin into this bar; gangjin is expected to start at or right of this bar's
		/// start. Its points are set to null afterwards.
		/// </summary>
		internal void JoinWith(GangJinFuShi gangjin)
		{
			if (LastPoint().X < gangjin.points[0].X)
			{
				//不相交
			}
			else
			{
				//相交
				int oldstart = points[0].X;
				int oldend = points.Last().X;
				int newstart = gangjin.points[0].X;
				int newend = gangjin.points.Last().X;
				int smin = Math.Min(oldend, newend);
				int smax = Math.Max(oldstart, newstart);
				// Overlapping bars are cut 100 on each side of the overlap midpoint. Example: this
				// 0 to 6000, other 5000 to 12000: midpoint 5500, this ends at 5400, the other
				// starts at 5600.
				smin += (smax - smin) / 2;
				TrimTo(smin - 100, false);
				gangjin.TrimTo(smin + 100, true);
			}

			CombineGangjin(gangjin);
			gangjin.points = null;
		}

		/// <summary>
		/// Field order here must match ReadFiele; each hook and the joint array is preceded by a
		/// presence flag.
		/// </summary>
		public override void WriteFiele(SnowFile f)
		{
			base.WriteFiele(f);
			f.WriteInt32(YOffset);
			f.WriteInt32(Posintion);
			f.WriteInt32(width);
			f.WriteInt32(movY);
			f.WriteInt32(EndYRMovY);
			f.WriteBool(StartHookModel != null);
			if (StartHookModel != null)
				StartHookModel.WriteFile(f);
			f.WriteBool(EndHookModel != null);
			if (EndHookModel != null)
				EndHookModel.WriteFile(f);
			BaseSpec.Write(f);
			GangJinPoint.WriteList(f, points);
			bool cc = Connectors != null;
			f.WriteBool(cc);
			if (cc)
				Connectors.Write(f);
		}

		/// <summary>
		/// 只用于构件本身数据的完整性检查
		/// </summary>
		internal bool IsSameAs()
		{
			// Bar length must match the view within 5, along with spec, both hooks, and each joint
			// with its resolved spec.
			if (View == null) return false;
			if (Math.Abs(points.Last().X - points[0].X - View.EndPoint.X + View.StartPoint.X) > 5) return false;
			if (BaseSpec != View.Spec) return false;
			if (!HookModel.AreEqual(StartHookModel, View.startHook)) return false;
			if (!HookModel.AreEqual(EndHookModel, View.endHook)) return false;
			if (ConnectorCount != View.JointCount) return false;
			if (Posintion > View.bars.Length) return false;
			for (int i = 0; i < ConnectorCount; i++)
			{
				var myc = Connectors[i];
				var yc = View.joints[i];
				if (!myc.MatchesPoint(yc)) return false;

				var myc1 = BaseSpec;
				myc1 = myc.ResolveFitting(myc1);
				var yc1=View.Spec;
				yc1 = yc.ResolveFitting(yc1);
				if (myc1 != yc1) return false;
			}

			return true;
		}

		/// <summary>
		/// Reads in the WriteFiele order; BaseSpec is read into the existing instance, which the
		/// constructors create.
		/// </summary>
		public override void ReadFiele(SnowFile f)
		{
			base.ReadFiele(f);
			YOffset = f.ReadInt32();
			Posintion = f.ReadInt32();
			width = f.ReadInt32();
			movY = f.ReadInt32();
			EndYRMovY = f.ReadInt32();
			if (f.ReadBool())
				StartHookModel = HookModel.ReadFile(f);
			if (f.ReadBool())
				EndHookModel = HookModel.ReadFile(f);
			BaseSpec.Read(f);
			points = GangJinPoint.ReadList(f).ToArray();

			bool isc = f.ReadBool();
			if (isc)
			{
				Connectors = new ConnPointArray();
				Connectors.Read(f);
			}
			else
				Connectors = null;
		}

		
	}

}
