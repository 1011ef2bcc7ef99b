/*
 * Models a group of parallel rebar polylines that is drawn and edited as one entity. Each bar's 3D
 * points are stored in paths. RefreshGeometry derives a simplified representative polyline,
 * points, from the first path, and most length, labelling, drawing and grip code reads points.
 * Joints are kept in connPoints as spans measured in order from the bar's start, and GetSegments,
 * GetGroupPoints, DrawBody and the grip methods each cut points into pieces by walking those
 * spans. Text edits round-trip through EditText arrays whose first element picks the branch in
 * ReceiveInput. Origin is a local offset: drawing translates by it, and incoming positions
 * subtract it.
 */
#pragma warning disable 1591

namespace UtilityBeam
{
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using System.ComponentModel;
	using Grand;
	using Snow;
	using BeamSettings;
	using GripMarkers;

	/// <summary>
	/// 多排钢筋组
	/// </summary>
	public class RooGangJinGroupView : Entity, IDrag
	{
		/// <summary>
		/// Offset of the whole group. Draw translates by it, and grip, split and tool positions
		/// subtract its X and Y before they are compared with points.
		/// </summary>
		internal Point3d Origin;
		/// <summary>
		/// One point array per bar in the group. RefreshGeometry derives points from paths[0], and
		/// OffsetFrom, OffsetTo and the grip moves index paths with the same indexes they use for
		/// points.
		/// </summary>
		internal GangJinPoint[][] paths;
		/// <summary>
		/// Representative polyline taken from paths[0], shifted so its first Z is 0 and stripped of
		/// near-duplicate and collinear interior points. It must hold at least one point for
		/// GetBasePoint3d, and most methods need at least two.
		/// </summary>
		internal GangJinPoint[] points;
		/// <summary>
		/// Ordered joints; each Span is the length from the previous joint (or the bar start) to
		/// this one. A null array or a count of zero both mean a single uncut bar (see ConnCount).
		/// </summary>
		internal ConnPointArray connPoints;
		internal BeamGangJinType rebarType;
		internal HookModel startHookModel;
		/// <summary>
		/// Bit 0x80 marks the start hook as drawn bent into the bar polyline, and bit 0x40 does the
		/// same for the end hook. The byte is written to file unchanged.
		/// </summary>
		private byte hookFlags;
		internal HookModel endHookModel;
		private ushort rowIndex;
		/// <summary>
		/// Explicit bar count. Zero means BarCount falls back to the number of paths.
		/// </summary>
		private ushort barCount;
		internal LayerKey sizeType;
		private string note;
		private ushort lineWidth;
		private ushort jointTextHeight;
		private ushort countTextHeight;
		private ushort lengthTextHeight;
		private ushort hookTextHeight;

		/// <summary>
		/// Default values lie inside the ranges the matching property setters clamp to (1..100 for
		/// line width, 50..1500 for text heights).
		/// </summary>
		public RooGangJinGroupView()
		{
			Origin = new Point3d();
			paths = null;
			rebarType = BeamGangJinType.未知;
			hookFlags = 0;
			rowIndex = 0;
			barCount = 0;
			note = "";

			lineWidth = 15;
			jointTextHeight = 50;
			countTextHeight = 150;
			lengthTextHeight = 150;
			hookTextHeight = 70;
		}
		/// <summary>
		/// Builds a one-bar group from Data, with row Pai, rebar type, size key and raw hook flag
		/// byte. The field defaults mirror the parameterless constructor before the arguments are
		/// applied.
		/// </summary>
		public RooGangJinGroupView(GangJinPoint[] Data, int Pai, BeamGangJinType gjtype, LayerKey jbt, byte hkType)
		{
			Origin = new Point3d();
			paths = null;
			rebarType = BeamGangJinType.未知;
			hookFlags = 0;
			rowIndex = 0;
			barCount = 0;
			note = "";

			lineWidth = 15;
			jointTextHeight = 50;
			countTextHeight = 150;
			lengthTextHeight = 150;
			hookTextHeight = 70;

			// Data is copied with ToArray, so later edits to paths do not touch the caller's
			// array.
			paths = new GangJinPoint[][] { Data.ToArray() };
			this.RowIndex = (ushort)Pai;
			rebarType = gjtype;
			sizeType = jbt;
			hookFlags = hkType;
			sizeType = jbt;
			// Needed before any other member is used: it fills points and sets the type colour.
			RefreshGeometry();
		}

		/// <summary>
		/// Index wraps negative values once from the end, then clamps into range: with 3 paths, -1
		/// gives 2, -5 becomes -2 and clamps to 0, and 7 clamps to 2. At least one path is
		/// expected.
		/// </summary>
		internal GangJinPoint[] this[int p]
		{
			get
			{
				if (p < 0) p += paths.Length;
				if (p < 0) p = 0;
				if (p >= paths.Length) p = paths.Length - 1;

				return paths[p];
			}
			set
			{
				if (p < 0) p += paths.Length;
				if (p < 0) p = 0;
				if (p >= paths.Length) p = paths.Length - 1;

				paths[p] = value;
			}
		}

		/// <summary>
		/// Rebuilds points from paths[0] and resets base.Color from the rebar type and row. If
		/// paths is empty, or its first entry is empty, points keeps its previous value and only
		/// the colour is updated.
		/// </summary>
		internal void RefreshGeometry()
		{
			if (paths.Length == 0 || paths[0].Length == 0) { }
			else
			{
				// Subtracts the first point's Z from every point, so points[0].Z becomes 0 and all
				// other heights are relative to it.
				var sv = new Vector3d(0, 0, -paths[0][0].Z);
				points = paths[0].Select(F => F + sv).ToArray();

				if (points.Length > 2)
				{
					List<Point2d> p3s = new List<Point2d>();
					// p3s is projected from the unshifted paths[0], so its indexes line up
					// one-to-one with points. Each removal below deletes from both lists to keep
					// them aligned.
					GeometryHelpers.AddProjectedPoints(p3s, paths[0].Select(F => F.To3d()).ToList(), GetBasePoint3d());
					// Distance tolerance passed to IsNear2d. A value of 0 would turn off the two
					// near-point tests.
					int fIndex = 5;
					// Only interior points are tested, so the first and last points always
					// survive. After a removal, i-- re-tests the point that moved into slot i.
					for (int i = 1; i < p3s.Count - 1; i++)
					{
						Point2d point = p3s[i - 1];
						Point2d point2 = p3s[i];

						if (fIndex != 0 && GeometryHelpers.IsNear2d(point2, point, fIndex))
						{
							Overt.ArrayRemoveAt(ref points, i);
							p3s.RemoveAt(i--);
							continue;
						}

						Point2d point3 = p3s[i + 1];

						if (fIndex != 0 && GeometryHelpers.IsNear2d(point2, point3, fIndex))
						{
							Overt.ArrayRemoveAt(ref points, i);
							p3s.RemoveAt(i--);
							continue;
						}

						Vector2d vector = (point2 - point).Normal();
						Vector2d vector2 = (point3 - point2).Normal();
						// Drops the middle point when both neighbouring directions are parallel,
						// either straight on or reversed, because of Math.Abs. For
						// (0,0),(500,0),(1000,0) both directions are (1,0), the dot product is 1 >
						// 0.9999, and (500,0) is removed.
						if (Math.Abs(vector * vector2) > 0.9999)
						{
							Overt.ArrayRemoveAt(ref points, i);
							p3s.RemoveAt(i--);
						}
					}
				}
			}

			//钢筋颜色
			switch (rebarType)
			{
				// Top bars alternate colour by row parity, so row 0 is Magenta and row 1 is
				// OrangeRed. Bottom bars do the same with pink and OrangeRed.
				case BeamGangJinType.上部筋:
					base.Color = RowIndex % 2 == 0 ? System.Drawing.Color.Magenta : System.Drawing.Color.OrangeRed;
					break;
				case BeamGangJinType.架立筋:
					base.Color = System.Drawing.Color.FromArgb(238, 121, 159);
					break;
				case BeamGangJinType.左腰筋:
				case BeamGangJinType.右腰筋:
					base.Color = System.Drawing.Color.RoyalBlue;
					break;
				case BeamGangJinType.上加腋筋:
				case BeamGangJinType.下加腋筋:
				case BeamGangJinType.垂直加腋筋:
					base.Color = System.Drawing.Color.Green;
					break;
				case BeamGangJinType.下部筋:
					base.Color = rowIndex % 2 == 0 ? System.Drawing.Color.FromArgb(255, 128, 192) : System.Drawing.Color.OrangeRed;
					break;
				default:
					base.Color = VerClass.WhiteHighlight;
					break;
			}
		}

		/// <summary>
		/// First point of points lifted to 3D. Every AddProjectedPoints call in this class uses it
		/// as the projection base, so it needs a non-empty points.
		/// </summary>
		internal Point3d GetBasePoint3d()
		{
			return points[0].To3d();
		}

		/// <summary>
		/// Creates one RooGangJinView per path index with the group's current colour. Call
		/// RefreshGeometry first if the colour must reflect a type or row change.
		/// </summary>
		internal List<Entity> CreateSubEntities()
		{
			List<Entity> list = new List<Entity>();
			for (int i = 0; i < paths.Length; i++)
			{
				RooGangJinView view = new RooGangJinView(this, i);
				view.Color = base.Color;
				list.Add(view);
			}
			return list;
		}

		/// <summary>
		/// Removes null or zero-length entries from paths. The i-- re-checks the slot that shifted
		/// down after a removal.
		/// </summary>
		internal void RemoveEmptyPaths()
		{
			for (int i = 0; i < paths.Length; i++)
			{
				if (paths[i] == null || paths[i].Length == 0)
				{
					Overt.ArrayRemoveAt(ref paths, i);
					i--;
				}
			}
		}

		/// <summary>
		/// Sums the plan (X,Y) length of each segment of points, then rounds with RoundToTenth to
		/// an int.
		/// </summary>
		private int GetRebarLength()
		{
			double total = 0;
			for (int i = 1; i < points.Length; i++)
			{
				GangJinPoint pnt1 = points[i - 1];
				GangJinPoint pnt2 = points[i];
				// A start point whose Bulge is double.MaxValue counts only its component along a
				// neighbouring segment: the next one for the first segment, otherwise the one
				// before. With A(0,0) marked, B(100,50) and C(100,1000), v is (0,-1) and the first
				// segment adds 50 instead of about 111.8.
				if (pnt1.Bulge == double.MaxValue)
				{
					Vector2d v = (i == 1 ? pnt2 - points[i + 1] : pnt1 - points[i - 2]).To2d().Normal();
					total += v * (pnt1 - pnt2).To2d();
				}
				else
					total += (pnt1 - pnt2).To2d().Length();
			}
			return GeometryHelpers.RoundToTenth(total);
		}

		/// <summary>
		/// 类型
		/// </summary>
		[DisplayName("类型"), Category("钢筋")]
		public string RebarTypeName
		{
			get
			{
				// Waist bars get one of two bracketed suffixes, chosen by whether sizeType.Tier is
				// 1.
				string ss = EnumHelper.GetDescription(rebarType);
				if (rebarType == BeamGangJinType.右腰筋 || rebarType == BeamGangJinType.左腰筋)
					ss += sizeType.Tier == 1 ? "（拉筋）" : "（吊筋）";
				return ss;
			}
		}

		/// <summary>
		/// 起端部
		/// </summary>
		[DisplayName("起端部"), Category("钢筋"), Entity(Matching = true), TypeConverter(typeof(HookModelConverter))]
		public string StartHook
		{
			get
			{
				// A null hook reads as the fixed straight-end text.
				if (startHookModel == null) return "直";
				else return startHookModel.ToString();
			}
			// The start hook is parsed with the size of the first piece, which is the first
			// joint's fitting when joints exist, and with the direction of the first segment. The
			// setter needs at least two points.
			set
			{
				JB_ZJ gjzj = SizeInfo;
				if (ConnCount > 0) gjzj = connPoints[0].ResolveFitting(gjzj);
				startHookModel = HookModel.ParseBarShapeWithPoints(value, rebarType, gjzj, points[0].To3d(), points[1].To3d(), true);
			}
		}

		/// <summary>
		/// 止端部
		/// </summary>
		[TypeConverter(typeof(HookModelConverter)), Entity(Matching = true), DisplayName("止端部"), Category("钢筋")]
		public string EndHook
		{
			get
			{
				if (endHookModel == null) return "直";
				else return endHookModel.ToString();
			}
			set
			{
				// The end hook is parsed with the base size only, using the direction of the last
				// two points.
				JB_ZJ gjzj = SizeInfo;

				int ct = points.Length;
				endHookModel = HookModel.ParseBarShapeWithPoints(value, rebarType, gjzj, points[ct - 2].To3d(), points[ct - 1].To3d(), false);
			}
		}

		/// <summary>
		/// 起端部弯折
		/// </summary>
		internal bool IsStartBendFlag()
		{
			// Reads bit 0x80 of hookFlags. The end bit is 0x40.
			return (hookFlags & (byte)0x80) == 0x80;
		}

		internal void SetStartBendFlag(bool value)
		{
			// Clears only bit 0x80 and leaves every other bit as it was.
			hookFlags &= 0x7F;
			if (value) hookFlags |= 0x80;
		}

		/// <summary>
		/// 端头弯折
		/// </summary>
		internal bool IsEndBendFlag()
		{
			return (hookFlags & 0x40) == 0x40;
		}

		internal void SetEndBendFlag(bool value)
		{
			// Masking with 0x80 keeps only the start bit and clears every lower bit, including any
			// bit other than 0x40. For flags 0xC1 and value false the result is 0x80.
			hookFlags &= 0x80;
			if (value) hookFlags |= 0x40;
		}

		/// <summary>
		/// 起端部长度
		/// </summary>
		[DisplayName("起端部长度"), Category("钢筋")]
		public int StartHookLen { get { return GetStartHookLength(); } }

		/// <summary>
		/// 止端部长度
		/// </summary>
		[DisplayName("止端部长度"), Category("钢筋")]
		public int EndHookLen { get { return GetEndHookLength(); } }

		/// <summary>
		/// 排数
		/// </summary>
		[DisplayName("排数"), Category("钢筋")]
		public string RowText
		{
			get
			{
				// Rows are stored zero-based and shown one-based.
				return (RowIndex + 1).ToString();
			}
		}

		/// <summary>
		/// 排数
		/// </summary>
		[Browsable(false)]
		public int RowIndex
		{
			get
			{
				return rowIndex;
			}
			set
			{
				rowIndex = (ushort)value;
			}
		}

		/// <summary>
		/// 钢筋数量
		/// </summary>
		[DisplayName("钢筋数量"), Category("钢筋")]
		public int BarCount
		{
			get
			{
				// A stored barCount wins. When it is zero, the count is the number of paths, or 0
				// if paths is null. With barCount 0 and 4 paths this gives 4.
				return barCount == 0 ? paths == null ? 0 : paths.Length : barCount;
			}
			set
			{
				// Changes the count only after a non-zero count has been stored, and only for
				// values 1..65535. From the zero state the count keeps following paths.Length.
				if (value > 0 && value <= 0xFFFF && barCount > 0) barCount = (ushort)value;
			}
		}

		/// <summary>
		/// 钢筋长度
		/// </summary>
		[DisplayName("钢筋长度"), Category("钢筋")]
		public int GjLen
		{
			get
			{
				return GetRebarLength();
			}
		}

		[Browsable(false)]
		internal JB_ZJ SizeInfo
		{
			// Size pair carried inside the layer key. The setter copies its JB and ZJ parts into
			// JunctionId and SectionId.
			get
			{
				return sizeType.Pair;
			}
			set
			{
				sizeType.JunctionId = value.JB;
				sizeType.SectionId = value.ZJ;
			}
		}

		/// <summary>
		/// 钢筋直径级别
		/// </summary>
		[DisplayName("直径级别"), Category("钢筋"), Entity(Matching = true)]
		public string SizeGrade
		{
			get
			{
				return SizeInfo.ToString();
			}
			set
			{
				// Unparsable text is ignored and leaves the size unchanged.
				string bz = value;
				JB_ZJ? jbzj = JB_ZJ.Extract(ref bz, false);
				if (jbzj != null) SizeInfo = jbzj.Value;
			}
		}

		/// <summary>
		/// 接头数量
		/// </summary>
		[Browsable(false)]
		internal int ConnCount { get { return connPoints == null ? 0 : connPoints.Count; } }

		[Browsable(false)]
		public string POINTS
		{
			get
			{
				// Appends '<' after every point's text, including the last one.
				string ss = "";
				foreach (var a in points)
				{
					ss += a.ToString() + '<';
				}
				return ss;
			}
		}

		/// <summary>
		/// 备注
		/// </summary>
		[DisplayName("备注"), Category("钢筋"), Entity(Matching = true)]
		public string BeiZhu
		{
			get
			{
				return note;
			}
			set
			{
				note = value;
			}
		}

		/// <summary>
		/// 线宽
		/// </summary>
		[DisplayName("线宽"), Category("外观"), Entity(Matching = true)]
		public int LineWidth
		{
			get
			{
				return lineWidth;
			}
			set
			{
				// Clamped to 1..100 before narrowing to ushort, so the cast cannot wrap.
				if (value < 1) value = 1;
				if (value > 100) value = 100;
				lineWidth = (ushort)value;
			}
		}

		/// <summary>
		/// 接头字高
		/// </summary>
		[DisplayName("接头长度字高"), Category("外观"), Entity(Matching = true)]
		public int JTHeight
		{
			get
			{
				return jointTextHeight;
			}
			set
			{
				// This and the three text-height setters below clamp to 50..1500 before narrowing
				// to ushort.
				if (value < 50) value = 50;
				if (value > 1500) value = 1500;
				jointTextHeight = (ushort)value;
			}
		}

		[DisplayName("数量级别直径字高"), Category("外观"), Entity(Matching = true)]
		public int SJZHeight
		{
			get
			{
				return countTextHeight;
			}
			set
			{
				if (value < 50) value = 50;
				if (value > 1500) value = 1500;
				countTextHeight = (ushort)value;
			}
		}

		[DisplayName("长度字高"), Category("外观"), Entity(Matching = true)]
		public int LengthHeight
		{
			get
			{
				return lengthTextHeight;
			}
			set
			{
				if (value < 50) value = 50;
				if (value > 1500) value = 1500;
				lengthTextHeight = (ushort)value;
			}
		}

		[DisplayName("弯钩字高"), Category("外观"), Entity(Matching = true)]
		public int HookHeight
		{
			get
			{
				return hookTextHeight;
			}
			set
			{
				if (value < 50) value = 50;
				if (value > 1500) value = 1500;
				hookTextHeight = (ushort)value;
			}
		}

		/// <summary>
		/// 获取水平段点在拉通射线上的数
		/// </summary>
		/// <param name="points">折线点</param>
		/// <param name="l">射线</param>
		/// <returns>x前距离,x后距离</returns>
		static double[] MeasureAlong(GangJinPoint[] points, Line2d l)
		{
			// Walks the polyline until a segment crosses line l within tolerance 2. It returns the
			// length before the crossing and the length after it, or null if nothing is crossed.
			// For (0,0)-(1000,0)-(1000,500) and the vertical line x=300 it returns {300, 1200}.
			bool found = false;
			double before = 0;
			int i = 1;
			for (i = 1; i < points.Length; i++)
			{
				GangJinPoint p0 = points[i - 1];
				GangJinPoint p1 = points[i];
				Line2d line = new Line2d(p0.To2d(), p1.To2d());
				if (line.isIntersect(l))
				{
					Point2d p = line.IntersectPoint(l);
					SegmentLine2d s = new SegmentLine2d(p0.To2d(), p1.To2d());
					// If the infinite line through the segment meets l outside the segment, the
					// whole segment counts toward the length before the crossing and the walk
					// continues.
					if (!StaticDebugClass.IsWithinSegmentBounds(s, p, 2))
					{
						before += s.Length();
					}
					else
					{
						before += (p - p0.To2d()).Length();
						// Inserts the crossing as a point at index i, so the loop below starts its
						// after-sum exactly from the crossing.
						Overt.ArrayInsertAdd(ref points, i, new GangJinPoint(p, 0, 0));
						found = true;
						break;
					}
				}
				else before += new SegmentLine2d(p0.To2d(), p1.To2d()).Length();
			}
			if (!found) return null;

			double after = 0;
			while (i < points.Length - 1)
			{
				after += (points[i].To2d() - points[i + 1].To2d()).Length();
				i++;
			}

			return new double[] { before, after };
		}

		/// <summary>
		/// True only when the first segment of points crosses bf's left edge and the last segment
		/// crosses b's right edge, meaning the bar runs through both outer ridges.
		/// </summary>
		bool SpansRidges(RooRidgeView bf, RooRidgeView b)
		{
			SegmentLine2d c = bf.LeftSegment();
			SegmentLine2d d = new SegmentLine2d(points[0].To2d(), points[1].To2d());//线段
			if (c.isIntersect(d) == 0) return false;

			c = b.RightSegment();
			d = new SegmentLine2d(points[points.Length - 2].To2d(), points[points.Length - 1].To2d());
			if (c.isIntersect(d) == 0) return false;
			return true;
		}

		internal string[] BuildLabels(List<RooPillarView> Pillar, List<RooRidgeView> Ridge)
		{
			// Slot 0 gets the row or type name. Slot 1 gets a placement description, which stays
			// null when no branch below sets it.
			BeamGangJinType Gjtype = GetBaseType();
			string[] Lsa = new string[2];
			bool IsSB = false;
			if (Gjtype == BeamGangJinType.上部筋)
			{
				if (rebarType == BeamGangJinType.架立筋) Lsa[0] = rebarType.ToString();
				else Lsa[0] = "上排" + (RowIndex + 1);

				IsSB = true;
			}
			else if (Gjtype == BeamGangJinType.下部筋)
				Lsa[0] = "下排" + (RowIndex + 1);
			else
				Lsa[0] = EnumHelper.GetDescription(Gjtype);

			// A bar spanning the first ridge's left edge to the last ridge's right edge gets the
			// fixed no-placement text and skips every support test.
			if (SpansRidges(Ridge[0], Ridge.Last()))
			{
				Lsa[1] = "不布筋";
			}
			else
			{
				RooBound2d Bf = GetBound();
				//梁腹板范围内的梁刚性点
				List<RooRidgeView> BjRidge = Ridge.Where(C => RooBound2d.IntersectBound(C.GetOutlineBounds(), Bf)).OrderBy(c => c.beamData.Position).ToList();

				if (IsSB)
				{
					//梁腹板范围内的柱
					List<RooPillarView> VseColu = Pillar.Where(C => RooBound2d.IntersectBound(C.GetBounds(), Bf)).OrderBy(c => c.pillarData.Position).ToList();

					// With no columns and zero or several ridges, slot 1 stays null.
					if (VseColu.Count == 0 && BjRidge.Count != 1) { }
					//左右无支座
					else if (VseColu.Count == 0 && BjRidge.Count == 1)
					{
						Lsa[1] = $"距{BjRidge[0].beamData.GetBeiZhu(true).Replace("@", "")}支座边伸至净跨1/3";
					}
					else
					{
						//左右支座
						if (VseColu.Count == 1)
						{
							// d and e are the crossings of the single column's start and end
							// lines. Whether d is null decides between the middle-support and
							// edge-support suffix when only one ridge is involved.
							double[] d = MeasureAlong(points, VseColu[0].StartLine());
							double[] e = MeasureAlong(points, VseColu[0].EndLine());
							string str = "";
							if (BjRidge.Count == 1)
							{
								if (d != null) str = "且伸至中间支座边";
								else str = "且伸至边支座边";
							}
							else if (BjRidge.Count == 2 && d != null && e != null)
							{
								// With two ridges, the suffix depends on how much bar lies before
								// the column (d[0]) and after it (e[1]), each compared with 20% of
								// its ridge's total length. When neither case matches, the suffix
								// stays empty.
								double bh = BjRidge[0].beamData.GetTotalLength() * 0.2;
								double bh2 = BjRidge[1].beamData.GetTotalLength() * 0.2;
								if (d[0] < bh && e[1] > bh2) str = "且伸至边支座边";
								else if (d[0] > bh && e[1] < bh2) str = "且伸至中间支座边";
							}

							Lsa[1] = $"距{VseColu[0].pillarData.GetBeiZhu(true) + str}支座边伸至净跨1/3";

						}
						else
						{
							// With several columns, the text runs from the first column to the
							// last, and each end gets the middle-support suffix when a ridge lies
							// beyond it and at least 20% of that ridge's length of bar passes its
							// inner edge.
							bool rs = BjRidge.Count > 0 && VseColu[0].pillarData.Position > BjRidge[0].beamData.Position;
							string rs1 = VseColu[0].pillarData.GetBeiZhu(true);
							if (rs)
							{
								double[] w = MeasureAlong(points, new Line2d(BjRidge[0].RightSegment()));
								if (w != null && w[0] >= BjRidge[0].beamData.GetTotalLength() * 0.2) rs1 += "且伸至中间支座边";
							}
							rs = BjRidge.Count > 0 && VseColu.Last().pillarData.Position < BjRidge.Last().beamData.Position;
							rs1 += $"~{VseColu.Last().pillarData.GetBeiZhu(true)}";
							if (rs)
							{
								//超过中柱1/3
								double[] w = MeasureAlong(points, new Line2d(BjRidge.Last().LeftSegment()));
								if (w != null && w[1] >= BjRidge.Last().beamData.GetTotalLength() * 0.2) rs1 += "且伸至中间支座边";
							}

							Lsa[1] = $"WV{rs1}";
						}
					}
				}
				else
				{
					// Leading ridges are dropped until one whose right edge the bar crosses, and
					// that ridge is also dropped when less than 0.333 of its length lies before
					// the crossing. The trailing loop does the same from the end using left edges
					// and the length after the crossing.
					if (BjRidge.Count > 1)
					{
						while (BjRidge.Count > 0)
						{
							double[] d = MeasureAlong(points, new Line2d(BjRidge[0].RightSegment()));
							if (d == null) BjRidge.RemoveAt(0);
							else
							{
								if (d[0] < BjRidge[0].beamData.GetTotalLength() * 0.333) BjRidge.RemoveAt(0);
								break;
							}
						}
						while (BjRidge.Count > 0)
						{
							double[] e = MeasureAlong(points, new Line2d(BjRidge.Last().LeftSegment()));
							if (e == null) BjRidge.RemoveAt(BjRidge.Count - 1);
							else
							{
								if (e[1] < BjRidge.Last().beamData.GetTotalLength() * 0.333) BjRidge.RemoveAt(BjRidge.Count - 1);
								break;
							}
						}
					}
					if (BjRidge.Count == 0) { }
					else if (BjRidge.Count == 1) Lsa[1] = $"{BjRidge[0].beamData.GetBeiZhu(true).Replace("@", "")}端支座边伸至净跨1/3";
					else Lsa[1] = $"{BjRidge[0].beamData.GetBeiZhu(true).Replace("@", "")}端支座边伸至净跨1/3且伸至{BjRidge.Last().beamData.GetBeiZhu(true).Replace("@", "")}端支座边";
				}
			}

			return Lsa;
		}


		/// <summary>
		/// Writes the bar into fg as one or more records, each opened with Start and closed with
		/// End, holding points, per-point end texts (AddJentou), segment lengths and a remark. A
		/// new record starts where a joint changes the bar size.
		/// </summary>
		internal void ExportToBook(BookOutput fg, int JBZJ, string remark, int Sl, int jsl)
		{
			fg.Start();
			fg.JSL = jsl;
			fg.SLJBZJ = (SL_JB_ZJ)(Sl.ToString() + SizeInfo.ToString());

			bool pendingStartLength = false;
			int startLastLength = 0;
			int hookMode = 0;
			string startHookText = null;
			string endHookText = null;
			// True when the end hook is a real hook whose Kind is non-zero. It suppresses the
			// blank end text on the bar's very last point.
			bool isLeft = endHookModel != null && endHookModel.HasHook() && endHookModel.Kind != 0;

			string beizhu = "";
			// Hook point lists are projected into P3up (start) and P3up2 (end) against the same
			// base point as the bar, so all three share one plane.
			var pnts = GetHookPoints();
			List<Point2d> P3up = new List<Point2d>();
			List<Point2d> P3up2 = new List<Point2d>();
			GeometryHelpers.AddProjectedPoints(P3up, pnts[0], GetBasePoint3d());
			GeometryHelpers.AddProjectedPoints(P3up2, pnts[1], GetBasePoint3d());
			var gjtype = GetBaseType();

			// Tier-1 waist bars get a fixed prefix on the remark.
			if ((rebarType == BeamGangJinType.左腰筋 || rebarType == BeamGangJinType.右腰筋) && sizeType.Tier == 1)
			{
				remark = "拉筋" + remark;
			}

			// Each item is a piece between joints: its points, the index of the joint at its start
			// (-1 at the bar start) and the index of the joint at its end (-1 at the bar end).
			var sgPoints = GetSegments();
			for (int i = 0; i < sgPoints.Count; i++)
			{
				if (i == 0 && startHookModel != null && startHookModel.HasHook())
				{
					if (startHookModel.Kind == BeamHooKEnum.多段)
					{
						var L = startHookModel.GetLengths();
						// Lengths are reversed to match the order of the start hook's points. The
						// last length is held back so it can be written once the first bar point
						// is reached.
						if (L.Count > 0) L.Reverse();
						pendingStartLength = true;
						startLastLength = L.Last();
						for (int j = 0; j < P3up.Count; j++)
						{
							var k = P3up[j];
							fg.AddPoint(k.X, k.Y, 0);

							fg.AddJentou("", 0);

							if (j > 0) fg.AddLength(L[j - 1], 0);
						}
						if (!IsStartBendFlag())
						{
							startHookText = startHookModel.GetHookText(true, GetBaseType() == BeamGangJinType.上部筋);
						}
						// hookMode 2 means a multi-segment start hook whose points are already
						// written. Mode 1 means a single dimension text was written, and it
						// becomes 3 after the first bar point. Mode 0 means no start hook.
						hookMode = 2;
					}
					else
					{
						string text = startHookModel.GetDimensionText(gjtype);

						hookMode = 1;
						fg.AddJentou(text, 0);
					}
				}

				var sgp = sgPoints[i];

				List<Point2d> p3ups = new List<Point2d>();
				GeometryHelpers.AddProjectedPoints(p3ups, sgp.Item1.ToList(), GetBasePoint3d());

				// now is the size leaving the start joint's fitting, and end is the size resolved
				// through the end joint. Equal sizes keep the piece in the current record.
				JB_ZJ now = sgp.Item2 == -1 ? SizeInfo : connPoints[sgp.Item2].ResolveFitting(SizeInfo);
				JB_ZJ end = SizeInfo;
				if (sgp.Item3 != -1) end = connPoints[sgp.Item3].ResolveFitting(end);

				bool jt = now == end;
				for (int j = 0; j < sgp.Item1.Count; j++)
				{
					var p3up = p3ups[j];
					// Runs once, at the first bar point: writes the held-back hook length and,
					// when the hook meets the bar at anything other than 90 degrees, adds the
					// angle to the remark.
					if (i == 0 && j == 0 && pendingStartLength)
					{
						pendingStartLength = false;
						fg.AddLength(startLastLength, 0);
						if (P3up != null && P3up.Count > 0)
						{
							var vec0 = (P3up.Last() - p3ups[0]).Normal();
							var vec1 = (p3ups[0] - p3ups[1]).Normal();
							int be = GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(vec0.Angle(vec1)));
							if (be != 90) beizhu += be + "内折,";
						}

					}
					//截头
					if (sgp.Item2 != -1 && j == 0)
					{
						// A piece starting at a joint of unchanged size writes the joint's text. A
						// size change instead closes the current record with size now and its
						// remark, then opens a new record at this point with size end.
						if (jt) fg.AddJentou(connPoints[sgp.Item2].ToString(), 0);
						else
						{
							if (connPoints[sgp.Item2].GetJointType() == BeamJieTouEnum.套筒) fg.AddJentou("套筒", 0);
							fg.SLJBZJ = (SL_JB_ZJ)(Sl.ToString() + now.ToString());
							fg.JSL = jsl;
							if (i > 0 && i < sgPoints.Count) fg.BeiZhu = beizhu + remark + (startHookText == null ? "" : ",右弯钩" + startHookText);
							startHookText = null;
							beizhu = "";
							fg.End();
							fg.Start();
							fg.AddPoint(p3up.X, p3up.Y, 0);
							fg.SLJBZJ = (SL_JB_ZJ)(Sl.ToString() + end.ToString());
							fg.JSL = jsl;
							if (connPoints[sgp.Item2].GetJointType() == BeamJieTouEnum.套筒) fg.AddJentou(now.ZJ.ToInt32() + "套筒", 0);
							jt = false;
						}
					}
					else
					{
						fg.AddPoint(p3up.X, p3up.Y, 0);
						// In modes 2, 3 and 0 every point except a piece's last gets a blank end
						// text. A last point gets one only when the piece ends at the bar end, and
						// not on the final piece when isLeft holds. Mode 1 writes none for the
						// point right after the dimension text.
						if (hookMode == 2)
						{
							if (j == sgp.Item1.Count - 1 && sgp.Item3 == -1 && !isLeft) fg.AddJentou("", 0);
							else if (j < sgp.Item1.Count - 1) fg.AddJentou("", 0);
						}
						else if (hookMode != 1)
						{
							if (j == sgp.Item1.Count - 1 && sgp.Item3 == -1 || j < sgp.Item1.Count - 1)
							{
								if (i == sgPoints.Count - 1 & isLeft && j == sgp.Item1.Count - 1) { }
								else fg.AddJentou("", 0);
							}
						}
					}
					// Leaves mode 1 after its first point unless that point was a same-size joint
					// start.
					if (hookMode == 1 && !(sgp.Item2 != -1 && j == 0 && jt)) hookMode = 3;

					if (j != 0)
					{
						var p2 = p3ups[j - 1];
						// Each segment's 3D length, plus half the joint length on the first
						// segment after a joint and on the last segment before one. A 1000 segment
						// following a joint of Length 600 is written as 1300.
						double len1 = (sgp.Item1[j] - sgp.Item1[j - 1]).Length();
						if (sgp.Item2 != -1 && j == 1) len1 += connPoints[sgp.Item2].Length / 2;
						if (sgp.Item3 != -1 && j == sgp.Item1.Count - 1) len1 += connPoints[sgp.Item3].Length / 2;

						fg.AddLength(GeometryHelpers.RoundToTenth(len1), 0);
						if (j < p3ups.Count - 1)
						{
							var p3 = p3ups[j + 1];
							var vec0 = (p2 - p3up).Normal();
							var vec1 = (p3up - p3).Normal();
							double aag = StaticDebugClass.ToDegrees(vec0.Angle(vec1));

							// Each interior bend angle, rounded, is appended to the remark.
							beizhu += GeometryHelpers.RoundToTenth(aag).ToString() + "弯,";
						}
					}
				}

				if (i == sgPoints.Count - 1 && endHookModel != null && endHookModel.HasHook())
				{
					// A multi-segment end hook writes each hook point with its length. A non-right
					// angle where the hook meets the bar is added to the remark. The hook text is
					// kept for the remark unless the end bend flag is set.
					if (endHookModel.Kind == BeamHooKEnum.多段)
					{
						var L = endHookModel.GetLengths();
						for (int fy = 0; fy < P3up2.Count; fy++)
						{
							var k = P3up2[fy];
							fg.AddPoint(k.X, k.Y, 0);
							fg.AddJentou("", 0);

							fg.AddLength(L[fy], 0);
						}

						var vec0 = (p3ups[p3ups.Count - 1] - p3ups[p3ups.Count - 2]).Normal();
						var vec1 = (P3up2[0] - p3ups[p3ups.Count - 1]).Normal();
						int be = GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(vec0.Angle(vec1)));
						if (be != 90) beizhu += be + "内折,";

						if (!IsEndBendFlag()) endHookText = endHookModel.GetHookText(false, GetBaseType() == BeamGangJinType.上部筋);
					}
					else
					{
						string text = endHookModel.GetDimensionText(gjtype);
						fg.AddJentou(text, 0);
					}
				}
			}

			// The final record's remark joins the bend and angle notes, the caller's remark and
			// the start and end hook texts.
			fg.BeiZhu = beizhu + remark + (startHookText == null ? "" : ",左弯钩" + startHookText) + (endHookText == null ? "" : ",右弯钩" + endHookText);
			fg.End();
		}

		List<Tuple<List<Point3d>, int, int>> GetSegments()
		{
			// Works on a copy of points, so the walk below can cut and consume it freely.
			List<GangJinPoint> sgPoints = new List<GangJinPoint>(points.ToList());
			List<Tuple<List<Point3d>, int, int>> vals = new List<Tuple<List<Point3d>, int, int>>();
			for (int i = 0; i < ConnCount; i++)
			{
				List<Point3d> pnts = new List<Point3d>();
				ConnPoint connPoint = connPoints[i];
				double connLen = connPoint.Span;
				// Consumes Span along the polyline. Whole segments are taken while they are more
				// than 1 shorter than what remains, and the segment that reaches the span is split
				// at the exact span point, which becomes the new first point. Span 1200 over
				// (0,0,0),(1000,0,0),(1000,0,600) yields a piece ending at (1000,0,200).
				while (connLen > 0)
				{
					GangJinPoint pnt1 = sgPoints[0];
					GangJinPoint pnt2 = sgPoints[1];

					Vector3d v = pnt2 - pnt1;
					double len = v.Length();

					pnts.Add(pnt1.To3d());

					if (len >= connLen - 1)
					{
						GangJinPoint pnt = pnt1 + v.Normal() * connLen;
						pnts.Add(pnt.To3d());
						sgPoints[0] = pnt;
						break;
					}
					else
					{
						sgPoints.RemoveAt(0);
						connLen -= len;
					}
				}

				// Piece i starts at joint i-1, or at the bar start for i = 0, and ends at joint i.
				vals.Add(new Tuple<List<Point3d>, int, int>(pnts, i == 0 ? -1 : i - 1, i));
			}

			// The tail after the last joint is added only if it still has a segment.
			if (sgPoints.Count > 1)
			{
				vals.Add(new Tuple<List<Point3d>, int, int>(sgPoints.Select(F => F.To3d()).ToList(), ConnCount > 0 ? ConnCount - 1 : -1, -1));
			}
			return vals;
		}

		internal bool AddJoint(BeamJieTouEnum type, Point2d sp, BeamType beamType)
		{
			// Falls back to the default joint type for this bar family and section when none is
			// given. With no joint type found, nothing is added.
			BeamGangJinType BeamGJType = GetBaseType();
			if (type == BeamJieTouEnum.无) type = GeometryHelpers.Setup.GetJointTypeByPosition(BeamGJType, (int)sizeType.SectionId);
			if (type == BeamJieTouEnum.无) return false;

			int NavAdd = GeometryHelpers.Setup.GetJointLength(type, beamType, BeamGJType == BeamGangJinType.左腰筋, sizeType.Tier == 1, sizeType.Pair);

			List<List<Point3d>> GroupPoints = GetGroupPoints();
			// If sp lies in the zone of an existing joint, that joint's type and length are
			// changed instead. A joint already of this type returns false.
			if (GroupPoints.Count > 1)
			{
				int gpIndex = FindGroupIndex(sp, GroupPoints);
				if (gpIndex != -1)
				{
					var conn = connPoints[gpIndex];
					if (conn.GetJointType() == type) return false;

					conn.SetJointType(type);
					conn.Length = (ushort)(NavAdd);
					connPoints[gpIndex] = conn;
					return true;
				}
			}

			// From here sp is in local coordinates. FindGroupIndex above subtracts Origin itself.
			sp = new Point2d(sp.X - Origin.X, sp.Y - Origin.Y);
			int PtIndex = -1;
			int lnIndex = -1;
			GangJinPoint splitPoint = new GangJinPoint();
			// Finds the first group and segment with sp within 2 of it, and interpolates the 3D
			// cut point on that segment.
			for (int i = 0; i < GroupPoints.Count; i++)
			{
				lnIndex = -1;
				List<Point2d> p2s = new List<Point2d>();
				GeometryHelpers.AddProjectedPoints(p2s, GroupPoints[i], GetBasePoint3d());
				for (int j = 0; j < p2s.Count - 1; j++)
				{
					SegmentLine2d seg = new SegmentLine2d(p2s[j], p2s[j + 1]);
					Point2d p = seg.LatelyPoint(sp);
					if (StaticDebugClass.IsWithinSegmentBounds(seg, p, 2))
					{
						lnIndex = j;
						splitPoint = Interpolate(p2s, GroupPoints[i].Select(F => new GangJinPoint(F)).ToList(), p, j);
						break;
					}
				}

				if (lnIndex != -1)
				{
					PtIndex = i;
					break;
				}
			}

			if (lnIndex != -1)
			{
				var ln = GroupPoints[PtIndex];
				var linepoints = new List<Point3d>();
				// Moves the group's points up to and including the segment's start into
				// linepoints. The cut point then ends linepoints and starts ln, splitting the
				// group in two at sp.
				while (lnIndex > -1)
				{
					linepoints.Add(ln[0]);
					ln.RemoveAt(0);
					if (lnIndex == 0)
					{
						linepoints.Add(splitPoint.To3d());
						ln.Insert(0, splitPoint.To3d());
						break;
					}
					lnIndex--;
				}

				Func<List<Point3d>, int> pathLength = list =>
				{
					double sum = 0;
					for (int k = 0; k < list.Count - 1; k++)
						sum += (list[k + 1] - list[k]).Length();
					return GeometryHelpers.RoundToTenth(sum);
				};
				int melen = pathLength(linepoints);
				int melen1 = pathLength(ln);

				// In the last group there is no joint after the cut, so both sides only need twice
				// their length plus 100 to reach the joint length. For 6000 cut at 2000 with joint
				// length 500 this passes, and a joint with Span 2000 is appended.
				if (PtIndex == GroupPoints.Count - 1)
				{
					if (melen * 2 + 100 < NavAdd || melen1 * 2 + 100 < NavAdd) return false;

					if (ConnCount == 0) connPoints = new ConnPointArray();
					connPoints.Add(new ConnPoint(type, (ushort)(NavAdd), (uint)(melen)));
				}
				else
				{
					// Inside a group that ends at a joint, each side must exceed the half lengths
					// of the neighbouring joints plus 50.
					if (PtIndex > 0 && melen < connPoints[PtIndex - 1].Length / 2 + NavAdd / 2 + 50) return false;
					if (melen1 < connPoints[PtIndex].Length / 2 + NavAdd / 2 + 50) return false;

					var conn = connPoints[PtIndex];

					// The existing joint keeps the part after the cut. The new joint, carrying the
					// part before the cut, the new type and length, is inserted in front of it, so
					// span order is preserved.
					conn.Span = (uint)melen1;
					connPoints[PtIndex] = conn;
					conn.Span = (uint)melen;
					conn.SetJointType(type);
					conn.Length = (ushort)(NavAdd);
					connPoints.Insert(PtIndex, conn);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Splits points into ConnCount + 1 point lists using the same span walk as GetSegments.
		/// Unlike GetSegments, the tail list is always added, even if it holds a single point.
		/// </summary>
		List<List<Point3d>> GetGroupPoints()
		{
			List<List<Point3d>> GroupPoints = new List<List<Point3d>>();
			List<GangJinPoint> sgPoints = new List<GangJinPoint>(points.ToList());
			for (int i = 0; i < ConnCount; i++)
			{
				List<Point3d> Pnts = new List<Point3d>();
				var connConnPoint = connPoints[i];
				double connLen = connConnPoint.Span;
				while (connLen > 0)
				{
					var pnt1 = sgPoints[0];
					var pnt2 = sgPoints[1];

					Vector3d v = pnt2 - pnt1;
					double len = v.Length();

					Pnts.Add(pnt1.To3d());

					if (len >= connLen - 1)
					{
						GangJinPoint pnt = pnt1 + v.Normal() * connLen;
						Pnts.Add(pnt.To3d());
						sgPoints[0] = pnt;
						break;
					}
					else
					{
						sgPoints.RemoveAt(0);
						connLen -= len;
					}
				}

				GroupPoints.Add(Pnts);
			}
			GroupPoints.Add(sgPoints.Select(F => F.To3d()).ToList());
			return GroupPoints;
		}

		/// <summary>
		/// 获取截头索引
		/// </summary>
		internal int FindGroupIndex(Point2d Point, List<List<Point3d>> points = null)
		{
			// Returns the joint whose zone contains Point, or -1. The zone is the last
			// GetRequiredLength of the group before the joint joined to the first
			// GetRequiredLength of the group after it.
			List<List<Point3d>> GroupPoints = points == null ? GetGroupPoints() : points;
			Point -= new Vector2d(Origin.X, Origin.Y);
			if (GroupPoints.Count == 1) return -1;

			for (int i = 0; i < connPoints.Count; i++)
			{
				var conn = connPoints[i];

				//弯折钢筋
				var a = GroupPoints[i].ToList();
				var b = GroupPoints[i + 1].ToList();

				// The group before the joint is reversed so TakeLength measures backward from the
				// joint. Bb is reversed again afterwards so that the zone polyline runs in bar
				// order.
				a.Reverse();
				var pnt3d1 = TakeLength(a, conn.GetRequiredLength());
				var pnt3d2 = TakeLength(b, conn.GetRequiredLength());

				List<Point2d> Bb = new List<Point2d>();
				GeometryHelpers.AddProjectedPoints(Bb, pnt3d1, GetBasePoint3d());

				List<Point2d> Bf = new List<Point2d>();
				GeometryHelpers.AddProjectedPoints(Bf, pnt3d2, GetBasePoint3d());

				Bb.Reverse();
				Bb.AddRange(Bf);

				for (int k = 0; k < Bb.Count - 1; k++)
				{
					// Zero-length steps at the join are skipped, so no degenerate segment is
					// tested.
					if (GeometryHelpers.IsNear2d(Bb[k], Bb[k + 1], 1)) continue;
					SegmentLine2d SegmentLine2D = new SegmentLine2d(Bb[k], Bb[k + 1]);
					Point2d LatelyPoint2D = SegmentLine2D.LatelyPoint(Point);
					if (StaticDebugClass.IsWithinSegmentBounds(SegmentLine2D, LatelyPoint2D, 2))
					{
						return i;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Maps p's position on a 2D segment onto the matching 3D segment. On a 1000-long segment,
		/// a p at 250 gives pD1 + 0.25·(pD2 − pD1). A p beyond the segment extrapolates past pD2.
		/// </summary>
		private GangJinPoint Interpolate(List<Point2d> points, IList<GangJinPoint> PDatas, Point2d p, int point1Index)
		{
			GangJinPoint pD1 = PDatas[point1Index];
			GangJinPoint pD2 = PDatas[point1Index + 1];

			Point2d point1 = points[point1Index];
			Point2d point2 = points[point1Index + 1];

			var len = (p - point1).Length() / (point2 - point1).Length();

			return pD1 + (pD2 - pD1) * len;
		}

		/// <summary>
		/// 矩形边界上的点转到全局坐标
		/// </summary>
		private Point2d ToGlobal2d(GangJinPoint a) => new Point2d(a.X + Origin.X, a.Y + Origin.Y);

		/// <summary>
		/// Adds only Origin's X and Y.
		/// </summary>
		private Point2d OffsetToGlobal(Point2d a) => a + new Vector2d(Origin.X, Origin.Y);

		/// <summary>
		/// 合并钢筋
		/// </summary>
		internal RooGangJinGroupView MergeWith(RooGangJinGroupView rb)
		{
			// Joins this group's bars end-to-end with rb's. The result is a copy holding the
			// joined paths, with rb's end hook and end bend flag. Matched paths are set to null in
			// both this.paths and rb.paths.
			var vGang = (RooGangJinGroupView)Copy();

			List<Tuple<int[], int>> matches = MatchPaths(null, null, paths, rb.paths);
			var minCount = Math.Min(this.paths.Length, rb.paths.Length);
			// A second, looser matching pass runs over the bars left unmatched by the first.
			if (matches.Count < minCount)
			{
				List<int> firstIndexes = matches.Select(a => a.Item1[0]).ToList();
				List<int> secondIndexes = matches.Select(a => a.Item1[1]).ToList();

				List<Tuple<int[], int>> moreMatches = MatchPaths(firstIndexes, secondIndexes, this.paths, rb.paths);
				matches.AddRange(moreMatches);
			}

			if (matches == null) return null;

			// MatchPaths pairs indexes as {smaller set, larger set}, so above picks which slot
			// belongs to this group.
			bool above = paths.Length > rb.paths.Length;

			var newPPP = matches.Select(a =>
			{
				List<GangJinPoint> p1s = paths[above ? a.Item1[1] : a.Item1[0]].ToList();
				List<GangJinPoint> p2s = rb.paths[above ? a.Item1[0] : a.Item1[1]].ToList();
				// Kind 0 removes this bar's last point and rb's first point before concatenating.
				if (a.Item2 == 0)
				{
					p2s.RemoveAt(0);
					p1s.RemoveAt(p1s.Count - 1);
					p1s.AddRange(p2s);
				}
				else if (a.Item2 == 1)
				{

					// Kind 1 handles overlapping collinear ends. Each side moves back by half the
					// overlap plus 50. With the last segment running 0→1000, rb starting at 800
					// and next at 3000, the overlap is 200, so the shift is 150: this end moves to
					// 850 and rb's start to 950.
					Vector3d vec = p1s[p1s.Count - 1] - p1s[p1s.Count - 2];
					Vector3d nvec = vec.Normal();
					double len = vec.Length();

					double d8 = nvec * (p2s[0] - p1s[p1s.Count - 2]);
					double d1 = nvec * (p2s[1] - p1s[p1s.Count - 2]);

					double yingsuo = (Math.Min(d1, len) - Math.Max(0, d8)) * 0.5;
					yingsuo += 50 * (yingsuo > 0 ? 1 : -1);
					p1s[p1s.Count - 1] = p1s[p1s.Count - 1] - nvec * yingsuo;
					p2s[0] = p2s[0] + nvec * yingsuo;
					p1s.AddRange(p2s);
				}
				else
				{
					// Kind 2 replaces this bar's last point with the intersection of the two end
					// lines and drops rb's first point.
					Line3d l1 = new Line3d(p1s[p1s.Count - 2].To3d(), p1s[p1s.Count - 1].To3d());
					Line3d l2 = new Line3d(p2s[1].To3d(), p2s[0].To3d());
					p2s.RemoveAt(0);
					p1s[p1s.Count - 1] = new GangJinPoint(l1.Intersection(l2));
					p1s.AddRange(p2s);
				}

				paths[above ? a.Item1[1] : a.Item1[0]] = null;
				rb.paths[above ? a.Item1[0] : a.Item1[1]] = null;

				return p1s.ToArray();
			}).ToList();
			if (newPPP.Count == 0) return null;

			vGang.paths = newPPP.ToArray();
			vGang.EndHook = rb.EndHook;
			vGang.SetEndBendFlag(rb.IsEndBendFlag());
			vGang.RefreshGeometry();
			return vGang;
		}

		/// <summary>
		/// For each bar of the smaller set, finds a bar of the larger set whose start continues the
		/// first bar's end. Direction vectors must be parallel within 0.9996, and the closest
		/// perpendicular offset wins. Each result is {i, j} with join kind 0, 1 or 2. Indexes
		/// listed in sFindData or eFindData are skipped.
		/// </summary>
		private List<Tuple<int[], int>> MatchPaths(List<int> sFindData, List<int> eFindData, GangJinPoint[][] a, GangJinPoint[][] b)
		{
			bool above = a.Length > b.Length;
			GangJinPoint[][] up = above ? b : a;
			GangJinPoint[][] down = above ? a : b;

			List<Tuple<int[], int>> rtValue = new List<Tuple<int[], int>>();
			List<int> findedB = new List<int>();
			for (int i = 0; i < up.Length; i++)
			{
				GangJinPoint[] upp = up[i];
				if (upp == null) continue;
				if (sFindData != null && sFindData.Contains(i)) continue;

				double closely = double.MaxValue;//距离
				double closely1 = double.MaxValue;//角度
				int ptfindD = -1;
				bool _0_1 = false;//01==true,02==false

				for (int j = 0; j < down.Length; j++)
				{
					GangJinPoint[] downp = down[j];
					if (downp == null) continue;
					if (eFindData != null && eFindData.Contains(j)) continue;
					if (findedB.Contains(j)) continue;

					// p3s is always the bar from a and downp the bar from b, whichever of the two
					// sets is larger.
					var p3s = above ? down[j] : upp;
					downp = above ? upp : down[j];

					GangJinPoint deep = p3s[p3s.Length - 2];
					Vector3d start = (p3s[p3s.Length - 1] - deep).Normal();
					Vector3d end = (downp[0] - downp[1]).Normal();

					if (Math.Abs(start.To2d().Normal() * end.To2d().Normal()) < 0.9996) continue;
					Vector3d connVec = downp[0] - deep;
					// value is the plan offset of b's start from the line of a's last segment.
					double value = Math.Abs(connVec.To2d() * start.To2d().Rotate90());
					if (value < closely)
					{
						//无折转
						closely = value;
						Vector3d dd = (downp[0] - downp[1]).Normal();
						// When the 3D directions are parallel too, the offset across that line
						// inside the plane of the two bars is measured. Plan-parallel bars with
						// different slopes and a plan offset under 1 are taken as kind 2.
						if (Math.Abs(dd * start) > 0.9996)
						{
							Vector3d cjtf = downp[0] - deep;
							Vector3d rou = (start % cjtf.Normal()).Normal();

							Vector3d tongSu = start.Rotate(rou, 1.5707963);

							double abvb = Math.Abs(tongSu * connVec);
							if (closely1 > abvb)
							{
								closely1 = abvb;
								ptfindD = j;
								_0_1 = true;
							}
						}
						else if (value < 1)
						{
							closely1 = 0;
							ptfindD = j;
							_0_1 = false;
						}
					}

					// In the first pass, a candidate within 1 on both measures ends the search
					// early.
					if (closely < 1 && closely1 < 1 && sFindData == null)
					{
						break;
					}
				}


				if (ptfindD == -1) continue;
				int kind = 0;
				// A first-pass match within 1 becomes kind 0 (parallel) or 2. Any other match
				// becomes kind 1 (parallel) or 2.
				if (closely1 < 1 && sFindData == null) kind = _0_1 ? 0 : 2;
				else kind = _0_1 ? 1 : 2;

				rtValue.Add(new Tuple<int[], int>(new[] { i, ptfindD }, kind));
			}

			return rtValue;
		}

		/// <summary>
		/// 图形边界
		/// </summary>
		/// <param name="isSubOriginal">是否加上Origin转为全局坐标，如果否就返回原始坐标</param>
		internal RooBound2d GetBound(bool isSubOriginal = false)
		{
			// Bounds of points, in local coordinates unless isSubOriginal adds Origin.
			if (isSubOriginal)
				return new RooBound2d(points.Select(ToGlobal2d).ToList());
			else
				return new RooBound2d(points.Select(F => F.To2d()).ToList());
		}

		/// <summary>
		/// 相等性比较
		/// </summary>
		internal bool IsSameAs(RooGangJinGroupView vs, bool IsJG)
		{
			// Tests whether vs describes the same bar: note, size, family, row (ignored for waist
			// bars), hook flags and models, end X within 5, matching joints and joint sizes, point
			// count, total length within 3, and each segment's length within 3 with parallel
			// direction. Heights within 3 are also required except for waist bars.
			if (note != vs.note) return false;
			if (SizeInfo != vs.SizeInfo) return false;
			var gjtype = GetBaseType();
			if (gjtype != vs.GetBaseType()) return false;
			if (rowIndex != vs.rowIndex && gjtype != BeamGangJinType.左腰筋) return false;
			if (hookFlags != vs.hookFlags) return false;
			if (!HookModel.AreEqual(startHookModel, vs.startHookModel)) return false;
			if (!HookModel.AreEqual(endHookModel, vs.endHookModel)) return false;
			if (Math.Abs(points[0].X - vs.points[0].X) > 5) return false;
			if (Math.Abs(points.Last().X - vs.points.Last().X) > 5) return false;
			if (ConnCount != vs.ConnCount) return false;
			for (int i = 0; i < ConnCount; i++)
			{
				var Connpoint1 = connPoints[i];
				var Connpoint2 = vs.connPoints[i];
				if (!Connpoint1.MatchesPoint(Connpoint2)) return false;

				JB_ZJ A = SizeInfo;
				A = Connpoint1.ResolveFitting(A);
				JB_ZJ B = vs.SizeInfo;
				B = Connpoint2.ResolveFitting(B);
				if (A != B) return false;
			}

			if (vs.points.Length != points.Length) return false;
			if (Math.Abs(GetRebarLength() - vs.GetRebarLength()) > 3) return false;
			for (int i = 1; i < points.Length; i++)
			{
				var P1a = points[i - 1];
				var P1b = points[i];

				var P2a = vs.points[i - 1];
				var P2b = vs.points[i];

				Vector3d v1 = P1b - P1a;
				// v2 runs the opposite way to v1. The Math.Abs on the dot product below makes that
				// irrelevant.
				Vector3d v2 = P2a - P2b;

				if (Math.Abs(v2.Length() - v1.Length()) > 3) return false;

				v1 = v1.Normal();
				v2 = v2.Normal();
				if (Math.Abs(v1 * v2) < 0.9996) return false;
				if (gjtype == BeamGangJinType.左腰筋)
				{
				}
				else
				{
					if (Math.Abs(P1a.Z - P2a.Z) > 3) return false;
					if (Math.Abs(P1b.Z - P2b.Z) > 3) return false;
				}

			}
			// When IsJG is set and the bars match, vs's first path is appended to this group as an
			// extra bar.
			if (IsJG) Overt.ArrayLastAdd(ref paths, vs.paths[0]);
			return true;

		}

		internal bool OverlapsWith(RooGangJinGroupView AA)
		{
			// True as soon as any pair of near-parallel segments (|cos| ≥ 0.997) have overlapping
			// projections along this group's segment, allowing 10 of tolerance. Only that
			// projection is compared. A segment 0→1000 and one 990→2000 give 990 ≤ 1010, so they
			// overlap.
			for (int i = 1; i < points.Length; i++)
			{
				var P1a = points[i - 1];
				var P1b = points[i];

				Vector3d v1 = P1b - P1a;
				Vector3d nv1 = v1.Normal();
				double len = v1.Length();

				for (int j = 1; j < AA.points.Length; j++)
				{
					var P2a = AA.points[j - 1];
					var P2b = AA.points[j];
					Vector3d v2 = P2b - P2a;
					Vector3d nv2 = v2.Normal();

					if (Math.Abs(nv1 * nv2) < 0.997) continue;

					Vector3d s1 = P2a - P1a;
					Vector3d e1 = P2b - P1a;
					double p1len = nv1 * s1;
					double p2len = nv1 * e1;

					p1len = Math.Max(0, p1len);
					p2len = Math.Min(p2len, len);

					if (p1len <= p2len + 10)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 删除钢筋点
		/// </summary>
		internal void RemoveConnPoint(int index)
		{
			// Removes joint index, and the next joint absorbs its span. The merged span is capped
			// at the raw material length for its size, less half the previous joint's length or,
			// for the first joint, the start hook length, and less half its own length.
			// Out-of-range indexes and -1 do nothing.
			if (index == -1 || index > ConnCount - 1) return;
			if (index < ConnCount - 1)
			{
				var connPoint = connPoints[index + 1];
				connPoint.Span += connPoints[index].Span;
				var red = GeometryHelpers.Setup;
				int rawLength = red.GetYuanCai((int)connPoint.ResolveFitting(SizeInfo).ZJ);
				if (index != 0)
					rawLength -= connPoints[index - 1].Length / 2;
				if (index == 0)
					rawLength -= StartHookLen;

				if (connPoint.Span + connPoint.Length / 2 > rawLength)
				{
					connPoint.Span =
					(uint)(rawLength - connPoint.Length / 2);
				}

				connPoints[index + 1] = connPoint;
			}
			connPoints.RemoveAt(index);
		}

		/// <summary>
		/// 钢筋类型
		/// </summary>
		internal BeamGangJinType GetBaseType()
		{
			// Collapses each rebar type into one of four families: top, waist, haunch and bottom.
			// BuildLabels, ExportToBook and LayoutConnPoints use these families.
			switch (rebarType)
			{
				case BeamGangJinType.架立筋:
				case BeamGangJinType.上部筋:
					return BeamGangJinType.上部筋;
				case BeamGangJinType.左腰筋:
				case BeamGangJinType.右腰筋:
					return BeamGangJinType.左腰筋;
				case BeamGangJinType.上加腋筋:
				case BeamGangJinType.下加腋筋:
				case BeamGangJinType.垂直加腋筋:
					return BeamGangJinType.垂直加腋筋;
				case BeamGangJinType.下部筋:
					return BeamGangJinType.下部筋;
				default:
					return BeamGangJinType.未知;
			}
		}

		/// <summary>
		/// 点的位置是在线段的开始、中间、结束阶段
		/// </summary>
		internal ToolWeiZhiEnum GetPositionTool(Point2d a)
		{
			// Classifies point a by how far along the bar (in global plan coordinates) its nearest
			// point on the first segment within 5 lies. With a total of 3000, a hit at 800 gives
			// start, 1500 gives middle and 2100 gives end. No hit gives middle.
			List<Point2d> projected = GetProjectedPoints().Select(OffsetToGlobal).ToList();
			double xx = 0;
			for (int i = 0; i < projected.Count - 1; i++)
			{
				xx += (projected[i] - projected[i + 1]).Length();
			}
			double len1 = 0;
			for (int i = 0; i < projected.Count - 1; i++)
			{
				SegmentLine2d seg = new SegmentLine2d(projected[i], projected[i + 1]);
				Point2d p = seg.LatelyPoint(a);
				if (StaticDebugClass.IsWithinSegmentBounds(seg, p, 5))
				{
					len1 += seg.Vector().Normal() * (p - seg.StartPoint);
					if (len1 <= xx * 0.3334)
					{
						return ToolWeiZhiEnum.开始;
					}
					else if (len1 >= xx * 0.6667)
					{
						return ToolWeiZhiEnum.结束;
					}
					else return ToolWeiZhiEnum.中间;
				}
				len1 += seg.Length();
			}

			return ToolWeiZhiEnum.中间;
		}

		/// <summary>
		/// 整根钢筋平分
		/// </summary>
		/// <param name="count">总平分数量</param>
		/// <param name="nowPT">参考点</param>
		internal RooGangJinGroupView SplitGroups(int count, Point3d nowPT)
		{
			// Moves count bars out of this group into a copy placed at nowPT. One bar, two bars
			// with count above 2, or count equal to BarCount return null. A count of 0 means half.
			if (BarCount == 1) return null;
			if (BarCount == 2 && count > 2) return null;
			if (count == BarCount) return null;

			if (count == 0) count = BarCount / 2;

			List<GangJinPoint[]> groupPaths = new List<GangJinPoint[]>();
			List<int> indexes = new List<int>();
			// Takes every step-th path. With 6 bars and count 0 → 3, step 2 moves paths 0, 2 and
			// 4, and this group keeps 1, 3 and 5.
			int step = BarCount / count;

			for (int i = 0; i < count; i++)
			{
				int gPoint = i * step;
				indexes.Add(gPoint);
				groupPaths.Add(paths[gPoint]);
			}

			// Removal runs from the highest index down, so earlier indexes stay valid.
			while (indexes.Count > 0)
			{
				Overt.ArrayRemoveAt(ref paths, indexes.Last());
				indexes.RemoveAt(indexes.Count - 1);
			}

			var copy = (RooGangJinGroupView)Copy();
			copy.paths = groupPaths.ToArray();
			copy.Origin = nowPT;
			return copy;
		}

		/// <summary>
		/// 端部是否为弯钩
		/// bool isStart:是否是起端部 true:起端部,false:止端部
		/// </summary>
		internal bool HasBentHook(bool isStart, ref JB_ZJ zj)
		{
			// zj is always filled, with the first piece's size for the start and the base size for
			// the end. The result is true only for the 90, 135 and 180 degree hook kinds.
			HookModel hook = isStart ? startHookModel : endHookModel;
			zj = SizeInfo;
			if (isStart) zj = GetStartSize();

			if (hook == null) return false;

			if (hook.Kind == BeamHooKEnum._90度勾 || hook.Kind == BeamHooKEnum._135度勾 || hook.Kind == BeamHooKEnum._180度勾)
				return true;


			return false;
		}

		/// <summary>
		/// 与影响线无交点，则没有影响
		/// </summary>
		internal bool TouchesRidge(RooRidgeView bf)
		{

			// True when the ridge's start or end line crosses the bar anywhere.
			double[] t1 = MeasureAlong(points, bf.GetStartLine());
			double[] t2 = MeasureAlong(points, bf.GetEndLine());

			if (t1 == null && t2 == null) return false;

			return true;
		}

		/// <summary>
		/// 按原材料长度布置接头
		/// </summary>
		internal void LayoutConnPoints()
		{
			// Rebuilds connPoints by cutting the bar into raw-material lengths. It returns early,
			// leaving existing joints untouched, when there is no raw-length entry, when bar plus
			// hooks fit in one length, or when the family has no joint type.
			RooFingSetup setup = GeometryHelpers.Setup;
			var aaa = setup.GetYuanCaiLen((int)SizeInfo.ZJ);
			if (aaa == null) return;

			int GangLen = GetRebarLength();
			int startLen = GetStartHookLength();
			int endLen = GetEndHookLength();

			if (startLen + GangLen + endLen <= aaa.Item1) return;

			BeamJieTouEnum jointType = BeamJieTouEnum.无;

			BeamGangJinType baseType = GetBaseType();
			switch (baseType)
			{
				case BeamGangJinType.上部筋:
					jointType = aaa.Item2[0];
					break;
				case BeamGangJinType.左腰筋:
					jointType = aaa.Item2[1];
					break;
				case BeamGangJinType.下部筋:
					jointType = aaa.Item2[2];
					break;
			}

			if (jointType == BeamJieTouEnum.无) return;

			ushort e1 = (ushort)setup.GetJointLength(jointType, GarvoriaRooForm.CurrentData.BeamType, baseType == BeamGangJinType.左腰筋, sizeType.Tier == 1, SizeInfo);
			// The first piece carries the start hook and half a joint. Later pieces carry half a
			// joint at each end, so they get raw − e1.
			int navGangLen = aaa.Item1 - startLen - e1 / 2;

			connPoints = new ConnPointArray();
			double carried = 0;
			for (int i = 1; i < points.Length; i++)
			{
				var pnt1 = points[i - 1];
				var pnt2 = points[i];

				double vektorLen = 0;
				if (pnt1.Bulge == double.MaxValue)
				{
					var v = (i == 1 ? (pnt2 - points[i + 1]) : (pnt1 - points[i - 2])).To2d().Normal();
					vektorLen = v * (pnt1 - pnt2).To2d();
				}
				else
					vektorLen = (pnt1 - pnt2).To2d().Length();
				double bendLoss = 0;//弯折时的长度损失
				// From the second segment on, the bend deduction for the angle between this and
				// the previous segment in the XZ plane is added with a negative sign.
				if (i > 1 && pnt2.Bulge != double.MaxValue)
				{
					Vector2d dir = (pnt2.To2dXZ() - pnt1.To2dXZ()).Normal();
					bendLoss = HMStruct.ComputeKoujian((short)StaticDebugClass.ToDegrees((pnt1.To2dXZ() - points[i - 2].To2dXZ()).Normal().Angle(dir)), (int)SizeInfo.ZJ, 10) * -1;
				}

				// Cuts as many joints as the accumulated length allows. Raw 9000, e1 600, no hooks
				// and a straight 20000 bar give spans 8700 and 8400, leaving 2900 after the last
				// joint.
				while (carried + vektorLen + bendLoss > navGangLen && navGangLen > 0)
				{
					uint span = (uint)(navGangLen + bendLoss);
					connPoints.Add(new ConnPoint(jointType, e1, span));
					vektorLen = (carried + vektorLen) - navGangLen;
					bendLoss = 0;
					carried = 0;

					navGangLen = aaa.Item1 - e1;
					startLen = 0;
				}

				carried += vektorLen;
			}
		}

		/// <summary>
		/// 获取起端钢筋直径
		/// </summary>
		internal JB_ZJ GetStartSize()
		{
			// Size of the first piece: the first joint's fitting when joints exist, otherwise the
			// base size.
			JB_ZJ gjzj = SizeInfo;
			if (ConnCount > 0) gjzj = connPoints[0].ResolveFitting(gjzj);
			return gjzj;
		}

		/// <summary>
		/// 获取钢筋直径
		/// </summary>
		internal JB_ZJ GetSize()
		{
			return SizeInfo;
		}

		internal int GetStartHookLength()
		{
			if (startHookModel == null) return 0;
			JB_ZJ size = SizeInfo;
			if (ConnCount > 0) size = connPoints[0].ResolveFitting(size);
			// The start hook length from CalculateWeight uses the first piece's diameter. The end
			// hook below uses the base diameter.
			return startHookModel.CalculateWeight(size.ZJ.ToInt32());
		}

		internal int GetEndHookLength()
		{
			if (endHookModel == null) return 0;
			JB_ZJ size = SizeInfo;
			return endHookModel.CalculateWeight(size.ZJ.ToInt32());
		}

		public void Drag(Vector3d v)
		{
			// Dragging moves the group only along Y.
			Origin.Y += v.Y;
		}

		internal void SetOriginXY(Vector3d v)
		{
			// Z of Origin is kept.
			Origin.X = v.X;
			Origin.Y = v.Y;
		}

		/// <summary>
		/// 减少起端钢筋长度（仅限钢筋直接）
		/// </summary>
		internal void ShortenStart(double len)
		{
			// Trims len off the start of points and of every path. A trim that would leave a
			// single point returns before anything changes.
			if (len == 0) return;

			var pData = points.ToArray();
			var copy = pData.ToArray();
			var trimmed = GangJinPoint.TrimHead(copy, len);
			//点集合为空
			if (trimmed.Length == 1) return;
			points = trimmed;

			for (int i = 0; i < paths.Length; i++)
			{
				var path = paths[i];
				paths[i] = GangJinPoint.TrimHead(path, len);
			}

			if (ConnCount > 0)
			{
				var npoint = connPoints[0];
				// If the trim reaches past the first joint's span less half its length plus 50,
				// that joint is dropped and the remainder goes to the next joint. Otherwise its
				// span shrinks. With Span 3000 and Length 600 the threshold is 2750: a len of 1000
				// leaves 2000, while 2800 drops the joint and adds 200 to the next.
				if (len > npoint.Span - npoint.Length / 2 + 50)//把前段删了
				{
					if (ConnCount > 1)
					{
						var next = connPoints[1];
						next.Span = (uint)(next.Span + npoint.Span - len);
						connPoints[1] = next;
					}
					connPoints.RemoveAt(0);
				}
				else
				{
					npoint.Span = (uint)(npoint.Span - len);
					connPoints[0] = npoint;//修改长度
				}
			}
		}

		/// <summary>
		/// 减少止端钢筋长度（仅限钢筋直接）
		/// </summary>
		internal void OffsetPaths(double len)
		{
			// Trims len off the end of points and of every path, with the same single-point guard.
			// Joint spans are left as they are.
			if (len == 0) return;

			var pData = points.ToArray();
			var copy = pData.ToArray();
			var trimmed = GangJinPoint.TrimTail(copy, len);
			//点集合为空
			if (trimmed.Length == 1) return;
			points = trimmed;

			for (int i = 0; i < paths.Length; i++)
			{
				var path = paths[i];
				paths[i] = GangJinPoint.TrimTail(path, len);
			}
		}

		/// <summary>
		/// 获取钢筋图形形状元素集合
		/// </summary>
		internal List<Point3d>[] GetHookPoints(GangJinPoint[] tempPoints = null)
		{
			// Returns {start hook points or null, end hook points or null, bar points}. The hook
			// direction always points away from the bar at that end.
			var GangGroupPoints = tempPoints == null ? points.ToList() : tempPoints.ToList();
			List<Point3d>[] vals = new List<Point3d>[] { null, null, GangGroupPoints.Select(F => F.To3d()).ToList() };
			//起始段
			if (startHookModel != null)
			{
				var startDir = (GangGroupPoints[0] - GangGroupPoints[1]).Normal();
				vals[0] = startHookModel.GetPoints(GangGroupPoints[0].To3d(), startDir, true);
			}

			//结束段
			if (endHookModel != null)
			{
				var endDir = (GangGroupPoints[GangGroupPoints.Count - 1] - GangGroupPoints[GangGroupPoints.Count - 2]).Normal();
				endDir = endDir;
				vals[1] = endHookModel.GetPoints(GangGroupPoints.Last().To3d(), endDir, false);
			}
			return vals;
		}

		/// <summary>
		/// With no start hook, adds a short tick of length 20 + lineWidth at the start, at a fixed
		/// rotation from the reversed first direction. Hooks of non-zero Kind add nothing here. A
		/// kind-0 hook is either merged into Points, when the start bend flag is set, or drawn
		/// separately with width 1 from 30 units back along the bar.
		/// </summary>
		internal void ExtendStartHookPoints(List<Point2d> Points, Geometry a, bool IsStart)
		{
			var vReverse = points[0] - points[1];
			vReverse = vReverse.Normal();
			var xyReverseVector = vReverse.To2d();

			if (startHookModel == null)
			{
				Points.Insert(0, Points[0] + xyReverseVector.Rotate(3.752) * (20 + lineWidth));
			}
			else
			{
				var hook = startHookModel;
				if (hook.Kind != 0) return;

				var Points1 = hook.GetHookPoints2d(Points[0], xyReverseVector);
				if (Points1 != null && Points1.Count > 0)
				{
					if (IsStartBendFlag())
					{
						// Each point is inserted at index 0, so the hook points end up in front of
						// the bar in reverse order.
						foreach (var a1 in Points1)
							Points.Insert(0, new Point2d(a1.X, a1.Y));
					}
					else
					{
						Points1.Insert(0, points[0].To2d());
						Points1.Insert(0, points[0].To2d() - xyReverseVector * 30);
						a.DrawPolyline(Points1, 1);
					}
				}
			}
		}

		/// <summary>
		/// Mirror of the start case for the end, using the last two points and its own tick
		/// rotation. Merged hook points are appended in their own order.
		/// </summary>
		internal void ExtendEndHookPoints(List<Point2d> Points, Geometry a, bool IsStart)
		{
			int count = points.Length;

			var vReverse = points[count - 1] - points[count - 2];
			vReverse = vReverse.Normal();
			var xyReverseVector = vReverse.To2d();

			if (endHookModel == null)
			{
				Points.Add(Points.Last() + xyReverseVector.Rotate(2.531) * (20 + lineWidth));
			}
			else
			{
				var hook = endHookModel;
				if (hook.Kind != 0) return;

				var Points1 = hook.GetHookPoints2d(Points.Last(), xyReverseVector);
				if (Points1 != null && Points1.Count > 0)
				{
					if (IsEndBendFlag())
						Points.AddRange(Points1);
					else
					{
						Points1.Insert(0, points[count - 1].To2d());
						Points1.Insert(0, points[count - 1].To2d() - xyReverseVector * 30);
						a.DrawPolyline(Points1, 1);
					}
				}
			}
		}

		/// <summary>
		/// 绘制弯折
		/// </summary>
		internal void ExtendHookPoints(List<Point2d> Points, Geometry a, bool IsStart)
		{
			// IsStart is passed on, but neither callee reads it.
			ExtendStartHookPoints(Points, a, IsStart);
			ExtendEndHookPoints(Points, a, IsStart);
		}

		public override void Draw(Geometry g)
		{
			// This call's result is discarded. DrawBody computes the hook points again.
			GetHookPoints();
			g.PushMatrix();
			g.Translated(Origin);
			DrawBody(g);
			g.PopMatrix();
		}
		/// <summary>
		/// Draws the full outline as start hook points, projected bar and end hook points, then
		/// each hook's end annotation, then per-piece length and label texts and joint markers. It
		/// works in local coordinates because Draw has already translated by Origin.
		/// </summary>
		void DrawBody(Geometry a)
		{
			var tempPoints = GetHookPoints(points.ToArray());

			List<Point2d> Points1 = new List<Point2d>();
			List<Point2d> Points2 = new List<Point2d>();
			List<Point2d> Points = new List<Point2d>();
			Points.AddRange(GetProjectedPoints());

			GeometryHelpers.AddProjectedPoints(Points1, tempPoints[0], GetBasePoint3d());
			GeometryHelpers.AddProjectedPoints(Points2, tempPoints[1], GetBasePoint3d());

			var Points3 = Points.ToList();
			if (Points1.Count > 0)
			{
				for (int i = Points1.Count - 1; i > -1; i--)
					Points3.Insert(0, Points1[i]);
			}
			if (Points2.Count > 0)
				Points3.AddRange(Points2);

			a.SetColor(base.Color);
			a.DrawPolyline(Points3, lineWidth);

			JB_ZJ size = SizeInfo;

			if (startHookModel != null)
				startHookModel.DrawHookEnd(a, (int)size.ZJ, rebarType, lineWidth, hookTextHeight, Points1, Points, true);

			if (endHookModel != null)
				endHookModel.DrawHookEnd(a, (int)size.ZJ, rebarType, lineWidth, hookTextHeight, Points2, Points, false);

			if (connPoints == null || connPoints.Count == 0)//单根无截头
			{
				// An uncut bar gets one label of count plus size, with both hook lengths and index
				// -1.
				DrawSegmentInfo(a, BarCount + JB.Replace(SizeGrade, false), new int[] { 0, 0 }, new int[] { GetStartHookLength(), GetEndHookLength() }, points.Select(F => F.To3d()).ToList(), GetBasePoint3d(), -1);
			}
			else
			{
				List<List<Point3d>> GroupPoints = new List<List<Point3d>>();
				List<GangJinPoint> sgPoints = new List<GangJinPoint>(points.ToList());
				// Uses the same span walk as GetGroupPoints, so each piece's texts carry its joint
				// index.
				for (int i = 0; i < connPoints.Count; i++)
				{
					List<Point3d> p3 = new List<Point3d>();
					var connConnPoint = connPoints[i];
					double connLen = connConnPoint.Span;
					while (connLen > 0)
					{
						var pnt1 = sgPoints[0];
						var pnt2 = sgPoints[1];

						Vector3d v = pnt2 - pnt1;
						double len = v.Length();

						p3.Add(pnt1.To3d());

						if (len >= connLen - 1)
						{
							GangJinPoint pnt = pnt1 + v.Normal() * connLen;
							p3.Add(pnt.To3d());
							sgPoints[0] = pnt;
							break;
						}
						else
						{
							sgPoints.RemoveAt(0);
							connLen -= len;
						}
					}

					Points = new List<Point2d>();

					// vs adds half of the neighbouring joints' lengths to a piece's end segments,
					// and vs1 adds the start hook length only on the first piece.
					int[] vs = new int[] { i > 0 ? connPoints[i - 1].Length / 2 : 0, connConnPoint.Length / 2 };
					int[] vs1 = new int[] { i == 0 ? GetStartHookLength() : 0, 0 };
					a.DrawPolyline(Points, lineWidth);
					// Pieces ending at a joint are labelled with that joint's resolved fitting
					// size.
					DrawSegmentInfo(a, BarCount + connConnPoint.ResolveFitting(SizeInfo).RepString, vs, vs1, p3, GetBasePoint3d(), i);

					GroupPoints.Add(p3);

					if (i == connPoints.Count - 1)
					{
						// The tail after the last joint carries the end hook length and the base
						// size label, and uses index -1.
						GroupPoints.Add(sgPoints.Select(F => F.To3d()).ToList());
						vs = new int[] { connConnPoint.Length / 2, 0 };
						vs1 = new int[] { 0, GetEndHookLength() };
						DrawSegmentInfo(a, BarCount + JB.Replace(SizeGrade, false), vs, vs1, GroupPoints.Last(), GetBasePoint3d(), -1);
					}
				}

				DrawConnPoints(a, GroupPoints, GetBasePoint3d());
			}
		}

		/// <summary>
		/// 绘制直线段信息
		/// </summary>
		void DrawSegmentInfo(Geometry a, string text, int[] vs, int[] vs1, List<Point3d> Points, Point3d View, int index)
		{
			// Writes each segment's length text and one label at the middle of the longest plan
			// segment. Each EditText array registered here is what ReceiveInput gets back: {1,
			// hookFlag, shownValue, midpoint, joint index, hookLen} for lengths and {0, index,
			// text} for the label.
			List<Point2d> vala = new List<Point2d>();
			GeometryHelpers.AddProjectedPoints(vala, Points, View);

			double length = double.MinValue;
			Vector2d v2 = new Vector2d();
			Point2d labelPoint = new Point2d();
			for (int i = 1; i < vala.Count; i++)
			{
				int hookLen = 0;
				// The length is measured in 3D, while text placement uses the projected points.
				int segLen = GeometryHelpers.RoundToTenth((Points[i] - Points[i - 1]).Length());//原图线长度(连原图线弯折分开算)
				if (i == 1)
				{
					hookLen += vs1[0];//起端弯钩长度
					segLen += vs[0];
				}
				if (i == vala.Count - 1)
				{
					hookLen += vs1[1];//止端弯钩长度
					segLen += vs[1];
				}

				var v = (vala[i - 1]).Mid(vala[i]);
				Vector2d vec1 = vala[i] - vala[i - 1];
				if (vec1.Length() > length)
				{
					labelPoint = v;
					v2 = vec1.Normal();
					length = vec1.Length();
				}

				// A segment carrying a hook shows two values at one point with different
				// alignments: hook plus segment, and segment alone. Both are editable.
				if (hookLen > 0)
				{
					vec1 = vec1.Normal();
					double left = vec1.Angle();
					Point3d p0 = (v + vec1.Rotate90() * 30).To3d();

					a.EditText(new object[] { 1, 1, hookLen + segLen, v, index, hookLen });
					a.DrawString(string.Format("{0}", (hookLen + segLen)), p0, lengthTextHeight, left, VerClass.EffectiveScale(), 0);
					a.EditText(new object[] { 1, 0, segLen, v, index });
					a.DrawString(segLen + "", p0, lengthTextHeight, left, VerClass.EffectiveScale(), 2);
				}
				else
				{
					a.EditText(new object[] { 1, 0, segLen, v, index });
					Geometry.DrawLineString(a, segLen + "", vala[i - 1], vala[i], LengthHeight, 20, VerClass.EffectiveScale());
				}
			}
			a.EditText(new object[] { 0, index, text });
			a.DrawString(text, (labelPoint - v2.Rotate90() * 30).To3d(), SJZHeight, v2.Angle(), VerClass.EffectiveScale(), 9);
		}

		/// <summary>
		/// 绘制连接点参数
		/// </summary>
		void DrawConnPoints(Geometry a, List<List<Point3d>> GroupPoints, Point3d View)
		{
			// For each joint, draws the joint zone, its length text, its type text and the
			// piece-length text. The editable arrays are {5, Span, i, in2b, bendLoss}, {3, i,
			// Length} and {4, i, type text}.
			for (int i = 0; i < connPoints.Count; i++)
			{
				var pnteee = connPoints[i];
				List<Point3d> pnt3d1 = GroupPoints[i].ToList();
				List<Point3d> pnt3d2 = GroupPoints[i + 1].ToList();

				pnt3d1.Reverse();
				var pnt3d = TakeLength(pnt3d1, pnteee.GetRequiredLength());
				var pnt3d_2 = TakeLength(pnt3d2, pnteee.GetRequiredLength());

				// Skipped when either side of the joint yields only one point, leaving no segment
				// to draw.
				if (pnt3d.Count == 1 || pnt3d_2.Count == 1) continue;

				List<Point2d> List2d1 = new List<Point2d>();
				List<Point2d> List2d2 = new List<Point2d>();
				GeometryHelpers.AddProjectedPoints(List2d1, pnt3d, View);
				GeometryHelpers.AddProjectedPoints(List2d2, pnt3d_2, View);

				var Points1 = List2d1[0].To3d();


				var myVec = (List2d1[0] - List2d1[1]).Normal();

				a.SetColor(this.Color);

				int in2b = pnteee.Length;
				if (i > 0) in2b += connPoints[i - 1].Length;

				// in2b is half of this and the previous joint's lengths, plus the start hook
				// length on the first joint. For Span 4000, Length 600 and start hook 300 the text
				// shows 4600.
				in2b = (in2b / 2);

				if (i == 0) in2b += GetStartHookLength();

				int bendLoss = CalcBendLoss(pnt3d1, pnteee.ResolveFitting(SizeInfo).ZJ);

				a.EditText(new object[] { 5, pnteee.Span, i, in2b, bendLoss });
				a.DrawString("长度<" + (pnteee.Span + in2b + bendLoss) + ">", Points1 - (myVec.Rotate90() * jointTextHeight).To3d(), lengthTextHeight, myVec.Angle(), VerClass.EffectiveScale(), 9);


				List2d1.Reverse();
				List2d1.AddRange(List2d2);
				a.SetColor(VerClass.CyanLine);
				a.DrawPolyline(List2d1, lineWidth + 20);

				a.SetColor(VerClass.DarkGrayLine);
				int align = 10;
				// Three joint types with Length 0 show no length text and shift the type text's
				// alignment.
				if (pnteee.GetJointType() == BeamJieTouEnum.套筒 || pnteee.GetJointType() == BeamJieTouEnum.反丝套筒 || pnteee.GetJointType() == BeamJieTouEnum.对焊)
				{
					if (pnteee.Length == 0)
						align = 9;
					else
						a.DrawString(pnteee.Length + "", Points1, jointTextHeight, myVec.Angle(), VerClass.EffectiveScale(), 8);
				}
				else
				{
					a.EditText(new object[] { 3, i, pnteee.Length });
					a.DrawString(pnteee.Length + "", Points1, jointTextHeight, myVec.Angle(), VerClass.EffectiveScale(), 8);
				}

				string JTType = EnumHelper.GetDescription(pnteee.GetJointType());
				a.EditText(new object[] { 4, i, JTType });
				a.DrawString(JTType, Points1, jointTextHeight, myVec.Angle(), VerClass.EffectiveScale(), align);
			}
		}

		/// <summary>
		/// Sums the bend deduction for every interior vertex of the polyline, using angles in the
		/// XZ plane. Fewer than three points give 0.
		/// </summary>
		int CalcBendLoss(List<Point3d> points, ZJ a)
		{
			if (points.Count < 3) return 0;
			else
			{
				int sum = 0;
				for (int i = 1; i < points.Count - 1; i++)
				{
					var vec = (GeometryHelpers.ProjectToXZ(points[i - 1]) - GeometryHelpers.ProjectToXZ(points[i])).Normal();
					var vec1 = (GeometryHelpers.ProjectToXZ(points[i]) - GeometryHelpers.ProjectToXZ(points[i + 1])).Normal();

					sum += HMStruct.ComputeKoujian((short)StaticDebugClass.ToDegrees(vec.Angle(vec1)), (int)a, 10);
				}
				return sum;
			}
		}

		/// <summary>
		/// Consumes connLen from the front of sgPoints, which it changes in place, and returns the
		/// consumed points ending at the exact cut. It stops early if the list runs out. Callers
		/// pass copies.
		/// </summary>
		List<Point3d> TakeLength(List<Point3d> sgPoints, double connLen)
		{
			var taken = new List<Point3d>();
			while (connLen > 0 && sgPoints.Count > 1)
			{
				var pnt1 = sgPoints[0];
				var pnt2 = sgPoints[1];

				Vector3d v = pnt2 - pnt1;
				double len = v.Length();

				taken.Add(pnt1);

				if (len >= connLen - 1)
				{
					Point3d pnt = pnt1 + v.Normal() * connLen;
					taken.Add(pnt);
					sgPoints[0] = pnt;
					break;
				}
				else
				{
					sgPoints.RemoveAt(0);
					connLen -= len;
				}
			}
			return taken;
		}

		/// <summary>
		/// Applies a new size. boo2 clears every joint fitting and sets the base size. Index -1
		/// first pins the old base size as fitting on every joint without one, then changes the
		/// base size, so only the tail changes. Any other index sets that joint's fitting and flags
		/// it only when it differs from the base.
		/// </summary>
		void ApplySize(int index, JB_ZJ gjzj, bool boo2)
		{
			if (boo2)
			{
				for (int i = 0; i < ConnCount; i++)
				{
					ConnPoint p1 = connPoints[i];
					p1.SetHasFitting(false);
					connPoints[i] = p1;
				}
				SizeInfo = gjzj;
			}
			else
			{
				if (index == -1)
				{
					for (int i = 0; i < ConnCount; i++)
					{
						ConnPoint p1 = connPoints[i];
						if (p1.HasFitting())
							continue;
						p1.SetHasFitting(true);
						p1.Fitting = SizeInfo;
						connPoints[i] = p1;
					}
					SizeInfo = gjzj;
				}
				else
				{
					ConnPoint p1 = connPoints[index];
					p1.Fitting = gjzj;
					p1.SetHasFitting(gjzj != SizeInfo);
					connPoints[index] = p1;
				}
			}
		}

		/// <summary>
		/// Plan projection of points against its own first point, in local coordinates. Grip, split
		/// and edit code all search this list.
		/// </summary>
		List<Point2d> GetProjectedPoints()
		{
			List<Point2d> Points2 = new List<Point2d>();
			GeometryHelpers.AddProjectedPoints(Points2, points.Select(F => F.To3d()).ToList(), GetBasePoint3d());
			return Points2;
		}

		/// <summary>
		/// Applies a text edit whose args array was registered by DrawSegmentInfo or
		/// DrawConnPoints, where args[0] picks the case. A false result rejects the edit.
		/// </summary>
		public override bool ReceiveInput(string txt, object data)
		{
			object[] args = (object[])data;
			switch ((int)args[0])
			{
				case 0:
					{
						txt = JB.Replace(txt, true);
						JB_ZJ? size = JB_ZJ.Extract(ref txt, true);
						if (!size.HasValue) return false;
						txt = txt.ToUpper().TrimStart();
						// A resource text anywhere in the rest of the input switches to whole-bar
						// sizing. args[1] is the label's joint index.
						ApplySize((int)args[1], size.Value, txt.Contains(StringResources.StringTable.GetString2(27816)));
					}
					break;
				case 1:
					{
						int newLen = GeometryHelpers.ParseFirstInt(txt);
						if (newLen == (int)args[2] || newLen < 50) return false;
						// For a value that includes a hook, the bar part left after subtracting
						// the hook length must also be at least 50.
						if ((int)args[1] == 1 && newLen - (int)args[5] < 50) return false;
						Point2d p = (Point2d)args[3];
						int segIndex = FindSegment(ref p, null);
						if (segIndex == -1) return false;
						segIndex++;
						// FindSegment snaps the stored midpoint onto its segment. Every point
						// after that segment then moves along it by the difference. Typing 2500
						// over a shown 2000 moves the rest of the bar 500 further, and the piece's
						// joint span grows by 500.
						Vector3d v = (points[segIndex] - points[segIndex - 1]).Normal() * (newLen - (int)args[2]);
						OffsetFrom(v, segIndex);
						int connIndex = (int)args[4];
						if (connIndex == -1) return true;
						ConnPoint conn = connPoints[connIndex];
						int span = (int)conn.Span - (int)args[2] + newLen;
						if (span < 0) return false;
						conn.Span = (uint)span;
						connPoints[connIndex] = conn;
						TrimConnPoints();
					}
					break;
				case 2:
					{
						// args[2] is -1 for the start hook and 1 for the end hook. A matching
						// resource text removes the hook, and anything else is passed to
						// TryUpdateSegment with segment index args[1].
						int side = (int)args[2];
						if (side == -1)
						{
							if (txt == StringResources.StringTable.GetString2(27822)) startHookModel = null;
							else startHookModel.TryUpdateSegment(txt, (int)args[1]);
						}
						else if (side == 1)
						{
							if (txt == StringResources.StringTable.GetString2(27828)) endHookModel = null;
							else endHookModel.TryUpdateSegment(txt, (int)args[1]);
						}
					}
					break;
				case 3:
					{
						int connIndex = (int)args[1];
						ConnPoint conn = connPoints[connIndex];
						int len = GeometryHelpers.ParseFirstInt(txt);
						if (len < 0) return false;
						conn.Length = (ushort)len;
						connPoints[connIndex] = conn;
					}
					break;
				case 4:
					{
						BeamJieTouEnum jointType = ConnPoint.ParseJointType(txt);
						if (jointType == BeamJieTouEnum.无) return false;
						int connIndex = (int)args[1];
						ConnPoint conn = connPoints[connIndex];
						conn.SetJointType(jointType);
						connPoints[connIndex] = conn;
					}
					break;
				case 5:
					{
						// Subtracting the bend deduction and in2b from the typed value recovers
						// the span. For the 4600 shown above, typing 5000 sets Span to 4400.
						// Values below in2b + 50 are rejected.
						int total = GeometryHelpers.ParseFirstInt(txt) - (int)args[4];
						if (total == (int)args[2] || total < (int)args[3] + 50) return false;
						int connIndex = (int)args[2];
						ConnPoint conn = connPoints[connIndex];
						conn.Span = (uint)(total - (int)args[3]);
						connPoints[connIndex] = conn;
						TrimConnPoints();
					}
					break;
			}
			return true;
		}

		/// <summary>
		/// Adds v to points and to every path from index st to the end. Each path needs at least as
		/// many points as points.
		/// </summary>
		void OffsetFrom(Vector3d v, int st)
		{
			for (int i = st; i < points.Length; i++)
			{
				points[i] += v;
				foreach (var Data in paths)
					Data[i] += v;
			}
		}

		/// <summary>
		/// Adds v to indexes st down to 0 in points and every path.
		/// </summary>
		void OffsetTo(Vector3d v, int st)
		{
			for (int i = st; i > -1; i--)
			{
				points[i] += v;
				foreach (var Data in paths)
					Data[i] += v;
			}
		}

		/// <summary>
		/// Moves the end to p. Off the bar, p is projected onto the line of the last segment, and
		/// only a point beyond the current end moves the last point. On the bar, everything after
		/// the hit segment is cut and the hit point becomes the new end, with each path shifted by
		/// the same offset.
		/// </summary>
		void MoveEndGrip(Point2d p)
		{
			var projected = GetProjectedPoints();

			int segIndex = FindSegment(ref p, projected);
			if (segIndex == -1)
			{
				int Count = projected.Count;
				Line2d l = new Line2d(projected[Count - 2], projected[Count - 1]);
				Point2d p1 = l.LatelyPoint(p);
				var v = projected.Last() - projected[Count - 2];
				double length = v.Length();
				v = v.Normal();
				var v2 = v * (p1 - projected[Count - 2]);
				if (v2 < length) return;

				GangJinPoint pd = Interpolate(projected, points, p1, projected.Count - 2);
				var v1 = pd - points.Last();
				OffsetFrom(v1, Count - 1);
			}
			else
			{
				var jt = Interpolate(projected, points, p, segIndex);
				var o = jt - points[segIndex];
				if (segIndex == 0)
				{
					var vv = ((points[1] - points[0]).Normal());
					// Cutting back into the first segment needs at least 49 of bar left from the
					// start.
					if (vv * o < 49) return;
				}
				while (points.Length - 1 > segIndex)
				{
					int index = points.Length;
					Overt.ArrayRemoveAt(ref points, index - 1);
					for (int i = 0; i < paths.Length; i++)
					{
						var path = paths[i];
						Overt.ArrayRemoveAt(ref path, index - 1);
						paths[i] = path;
					}
				}

				Overt.ArrayLastAdd(ref points, jt);
				for (int i = 0; i < paths.Length; i++)
				{
					var path = paths[i];
					Overt.ArrayLastAdd(ref path, path.Last() + o);
					paths[i] = path;
				}
			}
		}

		/// <summary>
		/// Moves the start to p. Off the bar, only a projection beyond the current start changes
		/// anything, and then only index 0 of each path moves. On the bar, everything before the
		/// hit segment is dropped and the hit point becomes the new start.
		/// </summary>
		void MoveStartGrip(Point2d p)
		{
			var projected = GetProjectedPoints();
			int segIndex = FindSegment(ref p, projected);

			if (segIndex == -1)
			{
				Line2d l = new Line2d(projected[0], projected[1]);
				Point2d p1 = l.LatelyPoint(p);
				var v = projected[0] - projected[1];
				double length = v.Length();
				v = v.Normal();
				var v2 = v * (p1 - projected[1]);
				if (v2 < length) return;

				GangJinPoint pd = Interpolate(projected, points, p1, 0);
				OffsetTo(points[0] - pd, 0);
			}
			else
			{
				var jt = Interpolate(projected, points, p, segIndex);
				var o = jt - points[segIndex + 1];
				if (segIndex == projected.Count - 2)
				{
					var vv = ((points[segIndex] - points[segIndex + 1]).Normal());
					// Cutting into the last segment needs at least 49 of bar left before the end.
					if (vv * o < 49) return;
				}

				while (segIndex > -1)
				{
					Overt.ArrayRemoveAt(ref points, 0);
					for (int i = 0; i < paths.Length; i++)
					{
						var path = paths[i];
						Overt.ArrayRemoveAt(ref path, 0);
						paths[i] = path;
					}
					segIndex--;
				}

				Overt.ArrayInsertAdd(ref points, 0, jt);
				for (int i = 0; i < paths.Length; i++)
				{
					var path = paths[i];
					Overt.ArrayInsertAdd(ref path, 0, path[0] + o);
					paths[i] = path;
				}
			}
		}

		/// <summary>
		/// Returns the first segment of the projected points within 2 of a, and snaps a onto it, or
		/// returns -1 and leaves a unchanged.
		/// </summary>
		int FindSegment(ref Point2d a, List<Point2d> touYingPoint = null)
		{
			var bjlist1 = touYingPoint == null ? GetProjectedPoints() : touYingPoint.ToList();
			Point2d retPoint = new Point2d();
			for (int i = 0; i < bjlist1.Count - 1; i++)
			{
				SegmentLine2d l1 = new SegmentLine2d(bjlist1[i], bjlist1[i + 1]);
				retPoint = l1.LatelyPoint(a);
				if (StaticDebugClass.IsWithinSegmentBounds(new SegmentLine2d(bjlist1[i], bjlist1[i + 1]), retPoint, 2))
				{
					a = retPoint;
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Moves joint sIndex to p. len is the cumulative span up to and including this joint, as
		/// stored in its grip. newLen is the bar length from the start to p.
		/// </summary>
		private void MoveJointGrip(int sIndex, int len, Point2d p)
		{
			var conn = connPoints[sIndex];
			bool hasNext = sIndex < connPoints.Count - 1;
			var next = hasNext ? connPoints[sIndex + 1] : new ConnPoint();
			//截头时点交点

			List<Point2d> projected = GetProjectedPoints();
			int index = FindSegment(ref p);
			if (index == -1) return;

			GangJinPoint SgJt = Interpolate(projected, points, p, index);
			List<GangJinPoint> headPoints = new List<GangJinPoint>();
			for (int i = 0; i <= index; i++) headPoints.Add(points[i]);
			headPoints.Add(SgJt);

			int newLen = GeometryHelpers.RoundToTenth(GangJinPoint.PathLength(headPoints));

			//不在两端合理范围
			bool invalid = false;
			// A position past the bar end, inside the first half joint, or before the previous
			// joint removes this joint, and the next joint absorbs its span.
			if (newLen > GetRebarLength() - conn.Length / 2)//判断新长度是否错误
				invalid = true;
			else if (newLen < conn.Length / 2)//判断新长度是否错误
				invalid = true;
			else if (newLen < len - conn.Span - conn.Length / 2 && sIndex > 0)//判断新长度是否错误
				invalid = true;

			if (invalid)
			{
				if (hasNext)
				{
					//连接钢筋
					next.Span += conn.Span;
					connPoints[sIndex + 1] = next;
				}

				connPoints.RemoveAt(sIndex);
			}
			else
			{
				newLen -= len;

				//修改
				int red = (int)conn.Span + newLen;

				var pr = sIndex > 0 ? connPoints[sIndex - 1] : new ConnPoint();

				// The clearance is half of this joint's length and the length of the neighbour it
				// moves toward, plus 50. Spans 4000/3000 with lengths 600, dragged from 4000 to
				// 4500, give a clearance of 650, new spans 4500 and 2500.
				int minGap = (conn.Length + (newLen > 0 ? next.Length : pr.Length)) / 2 + 50;

				if (red - minGap <= 0)
				{
					if (hasNext)
					{
						//连接钢筋
						next.Span += conn.Span;
						connPoints[sIndex + 1] = next;
					}

					connPoints.RemoveAt(sIndex);
					return;
				}

				// 与下一个钢筋直径长度不足
				if (sIndex < connPoints.Count - 1 && newLen >= next.Span - minGap)
				{
					//连接钢筋
					next.Span += conn.Span;
					connPoints[sIndex + 1] = next;
					connPoints.RemoveAt(sIndex);
				}
				else
				{
					conn.Span = (uint)red;
					connPoints[sIndex] = conn;
					if (hasNext)
					{
						next.Span = (uint)(next.Span - newLen);
						connPoints[sIndex + 1] = next;
					}
				}
			}
		}

		/// <summary>
		/// Walks spans against the bar length and removes the first joint whose remaining length,
		/// less half its joint length, is at most 1, together with every joint after it. For a 6000
		/// bar with spans 4000 and 2500, the second joint is removed.
		/// </summary>
		private void TrimConnPoints()
		{
			if (ConnCount == 0) return;
			int remain = GetRebarLength();
			for (int i = 0; i < connPoints.Count; i++)
			{
				remain -= (int)connPoints[i].Span;
				if (remain <= 0 || remain - connPoints[i].Length / 2 <= 1)
				{
					while (ConnCount > i) connPoints.RemoveAt(ConnCount - 1);
					return;
				}
			}
		}

		/// <summary>
		/// An uncut bar gets start (-1) and end (1) marker grips. A cut bar also gets one joint
		/// grip per joint, carrying {index, projected joint point, cumulative span through it},
		/// which MoveJointGrip reads as len.
		/// </summary>
		public override void GetGripPoints(List<Grip> grips)
		{
			List<GangJinPoint> vals = new List<GangJinPoint>();
			vals.AddRange(points);
			var sv = new Vector3d(Origin.X, Origin.Y, 0);
			if (ConnCount == 0)
			{
				var Points2 = GetProjectedPoints();
				grips.Add(new MarkerGrip(Points2[0].To3d() + sv, -1));
				grips.Add(new MarkerGrip(Points2.Last().To3d() + sv, 1));
				return;
			}

			int len = 0;
			for (int i = 0; i < ConnCount; i++)
			{
				List<Point3d> P3up = new List<Point3d>();
				var connpoint = connPoints[i];
				double remaining = connpoint.Span;

				while (remaining > 0)
				{
					var pnt1 = vals[0];
					var pnt2 = vals[1];

					Vector3d v = pnt2 - pnt1;
					double len1 = v.Length();

					P3up.Add(pnt1.To3d());

					if (len1 >= remaining - 1)
					{
						GangJinPoint pnt3d = pnt1 + v.Normal() * remaining;
						P3up.Add(pnt3d.To3d());
						vals[0] = pnt3d;
						break;
					}
					vals.RemoveAt(0);
					remaining -= len1;
				}
				List<Point2d> Points2 = new List<Point2d>();
				GeometryHelpers.AddProjectedPoints(Points2, P3up, GetBasePoint3d());
				if (i == 0) grips.Add(new MarkerGrip(Points2[0].To3d() + sv, -1));
				grips.Add(new RooGangJinJTGrip(Points2.Last().To3d() + sv, new object[] { i, Points2.Last(), len + (int)connpoint.Span }));
				if (i == connPoints.Count - 1)
				{
					Points2 = new List<Point2d>();
					GeometryHelpers.AddProjectedPoints(Points2, vals.Select(F => F.To3d()).ToList(), GetBasePoint3d());
					grips.Add(new MarkerGrip(Points2.Last().To3d() + sv, 1));
				}
				len += (int)connpoint.Span;
			}
		}

		public override void MoveGripPoints(Grip g, Vector3d offset)
		{
			// Converts the grip's new position into local coordinates before the move helpers use
			// it.
			var pppp = g.Point + offset - new Vector3d(Origin.X, Origin.Y, 0);
			if (g is MarkerGrip)
			{
				MarkerGrip marker = (MarkerGrip)g;
				if (marker.slotIndex == -1) MoveStartGrip(pppp.To2d());
				else MoveEndGrip(pppp.To2d());
				// If the bar is under 50 long after the move, joints are left untouched. Otherwise
				// TrimConnPoints drops joints now beyond the end.
				if (GetRebarLength() < 50) return;
				TrimConnPoints();
			}
			else if (g is RooGangJinJTGrip)
			{
				var eld = (object[])g.Data;
				int gripIndex = (int)eld[0];
				MoveJointGrip(gripIndex, (int)eld[2], pppp.To2d());
			}
		}

		public override void GetGripPanels(List<GripPanel> panels)
		{
			// Places one joint-type selector per joint, offset sideways from the joint by
			// lineWidth + 50, in global coordinates.
			if (ConnCount == 0) return;
			List<GangJinPoint> vals = new List<GangJinPoint>();
			vals.AddRange(points);
			var sv = new Vector3d(Origin.X, Origin.Y, 0);
			int len = 0;
			for (int i = 0; i < ConnCount; i++)
			{
				List<Point3d> P3up = new List<Point3d>();
				var connpoint = connPoints[i];
				double remaining = connpoint.Span;

				while (remaining > 0)
				{
					var pnt1 = vals[0];
					var pnt2 = vals[1];

					Vector3d v = pnt2 - pnt1;
					double len1 = v.Length();

					P3up.Add(pnt1.To3d());

					if (len1 >= remaining - 1)
					{
						GangJinPoint pnt = pnt1 + v.Normal() * remaining;
						P3up.Add(pnt.To3d());
						vals[0] = pnt;
						break;
					}
					vals.RemoveAt(0);
					remaining -= len1;
				}
				List<Point2d> Points2 = new List<Point2d>();
				GeometryHelpers.AddProjectedPoints(Points2, P3up, GetBasePoint3d());
				var v1 = Points2.Last();
				var v2 = Points2.Last() - Points2[Points2.Count - 2];
				v2 = v2.Normal();
				v2 = v2.Rotate90() * (lineWidth + 50);
				panels.Add(new BeamGripPanels.TypeSelectorPanel(new Point2d(v1.X + Origin.X + v2.X, v1.Y + Origin.Y + v2.Y), i));

				len += (int)connpoint.Span;
			}
		}

		public override bool DoubleClickEdit(DoubleClickEntity e)
		{
			NoteDialog dialog = new NoteDialog(note);
			// Clears TopMost on the active form so the modal dialog can appear above it. The note
			// changes only on OK, and the method always returns false.
			if (VerClass.ActiveForm != null)
				VerClass.ActiveForm.TopMost = false;
			var result = dialog.ShowDialog();
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				note = dialog.BText;
			}

			return false;
		}

		/// <summary>
		/// 写文件
		/// </summary>
		public override void WriteFiele(SnowFile a)
		{
			// Layout: version byte 1, origin, type, hook flags, six ushort settings, size key, bar
			// count, then a presence byte (bit 0 start hook, 1 end hook, 2 joints, 3 paths)
			// followed by each present block in bit order, then colour and note. ReadFiele reads
			// the same order.
			a.WriteByte(1);
			a.WritePoint3d(Origin);

			a.WriteByte((byte)rebarType);
			a.WriteByte(hookFlags);

			a.WriteUInt16(rowIndex);
			a.WriteUInt16(lineWidth);
			a.WriteUInt16(jointTextHeight);
			a.WriteUInt16(countTextHeight);
			a.WriteUInt16(lengthTextHeight);
			a.WriteUInt16(hookTextHeight);
			a.WriteObject(sizeType);
			a.WriteUInt16(barCount);

			byte flags = 0;
			if (startHookModel != null) flags |= 1;
			if (endHookModel != null) flags |= 1 << 1;
			if (connPoints != null && connPoints.Count > 0) flags |= 1 << 2;
			if (paths != null && paths.Length != 0) flags |= 1 << 3;
			a.WriteByte(flags);

			if ((flags & 1) == 1) startHookModel.WriteFile(a);
			if ((flags & (1 << 1)) == (1 << 1)) endHookModel.WriteFile(a);
			if ((flags & (1 << 2)) == (1 << 2)) a.WriteObject(connPoints);
			if ((flags & (1 << 3)) == (1 << 3)) GangJinPoint.WritePathList(a, paths);

			a.WriteColor(Color);
			a.WriteText(note, VerClass.TextEncoding);
		}

		/// <summary>
		/// 读文件
		/// </summary>
		public override void ReadFiele(SnowFile a)
		{
			// Reads the layout written by WriteFiele. The note exists only for version above 0.
			int version = a.ReadByte();
			Origin = a.ReadPoint3d();

			rebarType = (BeamGangJinType)a.ReadByte();
			hookFlags = a.ReadByte();

			rowIndex = a.ReadUInt16();
			lineWidth = a.ReadUInt16();
			jointTextHeight = a.ReadUInt16();
			countTextHeight = a.ReadUInt16();
			lengthTextHeight = a.ReadUInt16();
			hookTextHeight = a.ReadUInt16();
			sizeType = a.ReadObject<LayerKey>();
			barCount = a.ReadUInt16();

			int flags = a.ReadByte();
			// An absent block clears its field: undo reads a snapshot back into the live group.
			startHookModel = (flags & 1) == 1 ? HookModel.ReadFile(a) : null;
			endHookModel = (flags & (1 << 1)) == (1 << 1) ? HookModel.ReadFile(a) : null;
			connPoints = (flags & (1 << 2)) == (1 << 2) ? a.ReadObject<ConnPointArray>() : null;
			// Missing paths become an empty array, which leaves points unchanged in
			// RefreshGeometry.
			if ((flags & (1 << 3)) == (1 << 3)) paths = GangJinPoint.ReadPathList(a).ToArray();
			else paths = new GangJinPoint[0][];

			// RefreshGeometry sets the type colour, so the stored colour is read after it and
			// overrides that colour.
			RefreshGeometry();
			Color = a.ReadColor();
			if (version > 0)
				note = a.ReadText(VerClass.TextEncoding);
		}

		/// <summary>
		/// Splits the bar at pt. The part before the cut returns as a new group with the start hook
		/// and the earlier joints, and this group keeps the rest with the end hook. Returns null if
		/// pt is not on the bar or the head would be under 51 long.
		/// </summary>
		internal RooGangJinGroupView SplitAt(Point3d pt)
		{
			Point2d local = new Point2d(pt.X - Origin.X, pt.Y - Origin.Y);
			List<Point2d> projected = GetProjectedPoints();
			int segIndex = -1;
			GangJinPoint splitPoint = new GangJinPoint();
			Point2d nearest = new Point2d();
			for (int i = 0; i < projected.Count - 1; i++)
			{
				if (GeometryHelpers.IsNear2d(projected[i], projected[i + 1], 1)) continue;
				SegmentLine2d seg = new SegmentLine2d(projected[i], projected[i + 1]);
				nearest = seg.LatelyPoint(local);
				if (StaticDebugClass.IsWithinSegmentBounds(seg, nearest, 2))
				{
					segIndex = i;
					splitPoint = Interpolate(projected, points, nearest, i);
					break;
				}
			}
			if (segIndex == -1) return null;

			int groupIndex = -1;
			int groupSeg = -1;
			List<List<Point3d>> groups = null;
			// Finds which joint piece, and which segment of it, holds the cut, so the joints can
			// be divided.
			if (ConnCount != 0)
			{
				groups = GetGroupPoints();
				for (int i = 0; i < groups.Count; i++)
				{
					groupSeg = -1;
					List<Point2d> gp = new List<Point2d>();
					GeometryHelpers.AddProjectedPoints(gp, groups[i], GetBasePoint3d());
					for (int j = 0; j < gp.Count - 1; j++)
					{
						SegmentLine2d seg = new SegmentLine2d(gp[j], gp[j + 1]);
						if (StaticDebugClass.IsWithinSegmentBounds(seg, nearest, 2))
						{
							groupSeg = j;
							break;
						}
					}
					if (groupSeg != -1)
					{
						groupIndex = i;
						break;
					}
				}
			}

			List<List<GangJinPoint>> headPaths = new List<List<GangJinPoint>>();
			while (segIndex > -1)
			{
				// Each step moves the front point of every path into the head. On the final step,
				// each path's cut point is its own front point plus the shift that takes points[0]
				// to the split point, and it ends the head and starts the tail.
				bool last = segIndex == 0;
				Vector3d shift = last ? splitPoint - points[0] : new Vector3d();
				bool first = headPaths.Count == 0;
				for (int i = 0; i < paths.Length; i++)
				{
					GangJinPoint[] path = paths[i];
					if (first) headPaths.Add(new List<GangJinPoint>() { path[0] });
					else headPaths[i].Add(path[0]);
					Overt.ArrayRemoveAt(ref path, 0);
					if (last)
					{
						GangJinPoint cut = headPaths[i].Last() + shift;
						headPaths[i].Add(cut);
						Overt.ArrayInsertAdd(ref path, 0, cut);
					}
					paths[i] = path;
				}
				if (last) points[0] = splitPoint;
				else Overt.ArrayRemoveAt(ref points, 0);
				segIndex--;
			}

			ConnPointArray headConns = new ConnPointArray();
			if (groupSeg != -1)
			{
				double cutLen = double.MaxValue;
				// cutLen is the distance from the hit piece's start to the cut, measured only when
				// that piece ends at a joint.
				if (groupIndex < ConnCount)
				{
					List<Point2d> gp = new List<Point2d>();
					GeometryHelpers.AddProjectedPoints(gp, groups[groupIndex], GetBasePoint3d());
					GangJinPoint cutPoint = Interpolate(gp, groups[groupIndex].Select(F => new GangJinPoint(F)).ToArray(), nearest, groupSeg);
					cutLen = 0;
					for (int i = 0; i < groupSeg + 1; i++)
					{
						Point3d from = groups[groupIndex][i];
						Point3d to = i == groupSeg ? cutPoint.To3d() : groups[groupIndex][i + 1];
						cutLen += (from - to).Length();
					}
				}
				// Joints before the hit piece move to the head in order.
				while (groupIndex > 0)
				{
					headConns.Add(connPoints[0]);
					connPoints.RemoveAt(0);
					groupIndex--;
				}
				// The first remaining joint keeps only its span past the cut, and is dropped when
				// that span less half its length is under 51. With Span 3000, a cut 1000 in and
				// Length 600, 1700 remains and the span becomes 2000.
				if (ConnCount > 0 && cutLen != double.MaxValue)
				{
					ConnPoint firstConn = connPoints[0];
					cutLen = firstConn.Span - cutLen;
					if (cutLen - firstConn.Length / 2 < 51) connPoints.RemoveAt(0);
					else
					{
						firstConn.Span = (uint)GeometryHelpers.RoundToTenth(cutLen);
						connPoints[0] = firstConn;
					}
				}
			}

			// The copy is taken while this group still has its start hook, so the head keeps it
			// and this group drops it afterwards.
			RooGangJinGroupView head = (RooGangJinGroupView)Copy();
			head.connPoints = headConns.Count == 0 ? null : headConns;
			head.paths = headPaths.Select(F => F.ToArray()).ToArray();
			head.endHookModel = null;
			head.TrimConnPoints();
			head.RefreshGeometry();
			if (ConnCount == 0) connPoints = null;
			startHookModel = null;
			return head.GetRebarLength() < 51 ? null : head;
		}
	}
}
