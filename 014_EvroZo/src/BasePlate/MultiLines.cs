/*
 * Models a polyline entity as an array of vertices, each able to carry an override length
 * (jiaojuan) and a position-sorted list of Joint markers on the straight segment that starts at
 * it. Draw, GetGripPoints and SendOut all pass through Draw1 and Draw9, which walk the segments
 * once and branch on the target object: a Geometry gets lines and length labels, a List<Grip> gets
 * editable grips, and a BookOutput gets points, end codes and lengths. Edits come back through
 * MoveGripPoints and ReceiveInput, which change vertices, joints, labels or paraEx. WriteFiele and
 * ReadFiele must keep the same field order, including the UInt16 values written only when an end
 * type is 9.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Grand;
using Snow;
using EvroZo;


namespace BasePlate
{
	public class MultiLines : Entity
	{
		/// <summary>
		/// Wraps one Snow.PolyPoint with per-segment data for the segment from this vertex to the
		/// next; a nonzero P.C makes that segment an arc built by Arc2d.CreatorArc.
		/// </summary>
		internal class PolyPoint
		{
			public Snow.PolyPoint P;
			public SLength jiaojuan;
			/// <summary>
			/// Joints kept in ascending Position order (Arrange sorts them); null when there are
			/// none, and RemoveInsert sets it back to null once the last one goes.
			/// </summary>
			public List<Joint> insertData;
			public PolyPoint(Snow.PolyPoint pp)
			{
				this.P = pp;
				this.jiaojuan = SLength.ZERO;
			}

			public static implicit operator PolyPoint(Snow.PolyPoint pp)
			{
				return new PolyPoint(pp);
			}


			public static explicit operator Snow.PolyPoint(PolyPoint ppt)
			{
				return ppt.P;
			}

			public static explicit operator Point2d(PolyPoint ppt)
			{
				return ppt.P.Point();
			}

			public void TransForm(Matrax3d mat)
			{
				// Transforms only X and Y through a Point2d, so P.C is kept as it is.
				Point2d pt = P.Point().Transform(mat);
				P.X = pt.X;
				P.Y = pt.Y;
			}

			public void write(SnowFile f)
			{
				f.WritePolyPoint(P);
				jiaojuan.Write(f);
				if (insertData == null || insertData.Count == 0)
				{
					f.WriteByte(0);
				}
				else
				{
					// At most 255 joints fit the count byte; only that many are written, so the
					// constructor that reads a SnowFile gets back the same capped list.
					byte bytes = insertData.Count > 255 ? (byte)255 : (byte)insertData.Count;
					f.WriteByte(bytes);
					for (int i = 0; i < bytes; i++)
					{
						insertData[i].Write(f);
					}
				}
			}

			/// <summary>
			/// Reads in the exact order write() uses: vertex, jiaojuan, count byte, then that many
			/// joints.
			/// </summary>
			public PolyPoint(SnowFile f)
			{
				P = f.ReadPolyPoint();
				jiaojuan = f.ReadObject<SLength>();
				int ss = f.ReadByte();
				if (ss == 0) insertData = null; else
				{
					insertData = new List<Joint>(ss);
					for (int i = 0; i < ss; i++)
					{
						insertData.Add(new Joint(f));
					}
				}
			}

			/// <summary>
			/// Mirrors every position (p becomes 1-p) and reverses the list so it stays in
			/// ascending order; ReceiveInput flips, edits joint 0, and flips back to edit the tail
			/// label.
			/// </summary>
			public void Flip()
			{
				if (insertData == null) return;
				for (int i = 0; i < insertData.Count; i++)
				{
					insertData[i] = insertData[i].WithPosition(1-insertData[i].Position);
				}
				insertData.Reverse();
			}

			public void RemoveInsert(int i)
			{
				if (insertData == null || i >= insertData.Count) return;
				insertData.RemoveAt(i);
				if (insertData.Count == 0) insertData = null;
			}

			/// <summary>
			/// Sorts joints by Position, then checks each from the last down, so a removal does not
			/// shift the indices still to be checked; fanwei is the segment length the positions
			/// are scaled by.
			/// </summary>
			public void Arrange(double fanwei)
			{
				if (insertData == null) return;
				if (insertData.Count == 0)
				{
					insertData = null;return;
				}
				insertData.Sort(delegate(Joint a, Joint b)
				{
					return a.Position.CompareTo(b.Position);
				});
				for (int i = insertData.Count - 1; i >= 0; i--)
				{
					OnPolyPointChange(i, fanwei);
				}
			}

			public void OnPolyPointChange(int i, double line1Length)
			{
				if (i == -1)
				{
					Flip();
					IsChanged(0, 0, line1Length);
					Flip();
				}
				// Drops a joint that falls outside the open range 0 to 1, that lies within 100 of
				// either segment end once its half width is added, or that comes within 100 of a
				// neighbour's edge. Example: on a 3000 segment a joint of width 200 at 0.02 sits
				// at 60, and 60 - 100 < 100, so it is removed.
				if (insertData[i].Position <= 0.0f || insertData[i].Position >= 1.0f)
				{
					RemoveInsert(i); return;
				}
				double p = line1Length * insertData[i].Position;
				if (p - insertData[i].HalfWidth() < 100 || p + insertData[i].HalfWidth() > line1Length - 100)
				{
					RemoveInsert(i); return;
				}
				if (i > 0)
				{
					if (p - insertData[i].HalfWidth() < insertData[i - 1].Position * line1Length + insertData[i - 1].HalfWidth() + 100)
					{
						RemoveInsert(i); return;
					}
				}
				if (i < insertData.Count - 1)
				{
					if (p + insertData[i].HalfWidth() > insertData[i + 1].Position * line1Length - insertData[i + 1].HalfWidth() - 100)
					{
						RemoveInsert(i);
					}
				}
			}

			/// <summary>
			/// Moves joint i to fraction p, then runs the same checks, which may remove it.
			/// </summary>
			public void IsChanged(int i, double p, double line1Length)
			{
				insertData[i] = insertData[i].WithPosition(p);
				OnPolyPointChange(i, line1Length);
			}

			public void Offset(double dx, double dy)
			{
				P.X += dx;
				P.Y += dy;
			}

		}

		/// <summary>
		/// Sums piece lengths and turn angles between successive straight directions; Calculate
		/// adds, for each angle, ZJ.Koujian(angle) times the diameter, rounded once over the total.
		/// </summary>
		class LengthCounter
		{
			int diameter;
			List<SLength> lengths;
			List<int> angles;
			Vector2d? lastNormal;
			public MultiLineJointGrip grip;

			public LengthCounter(int diameter)
			{
				this.diameter = diameter;
				lastNormal=null;
			}

			public void Add1(SLength dLen)
			{
				if (lengths == null)
				{
					lengths = new List<SLength>(6);
				}
				lengths.Add(dLen);
			}

			public void Add2(Vector2d normal)
			{
				if (lastNormal == null)
				{
					lastNormal = normal; return;
				}
				// The directions come from Normal() and * between vectors is the dot product used
				// elsewhere for projected length, so Acos gives the turn angle; for perpendicular
				// directions acos(0) = π/2, which rounds to 90 degrees.
				double d1 = Math.Acos(normal * lastNormal.Value);
				lastNormal = normal;
				int angle = (int)Math.Round(d1 / Math.PI * 180);
				if (angles == null)
				{
					angles = new List<int>(4);
				}
				angles.Add(angle);
			}

			/// <summary>
			/// Clears only the last direction so no angle is measured across an arc; lengths and
			/// angles stay until Calculate.
			/// </summary>
			public void Reset()
			{
				lastNormal = null;
			}

			public SLength Calculate()
			{
				if(lengths==null)
				{
					return (SLength)0;
				}
				SLength l0 = (SLength)0;
				foreach (var d in lengths) l0 += d;
				if (angles != null)
				{
					double du = 0;
					foreach (int d in angles) du += ZJ.Koujian(d) * diameter;

					int dd = (int)Math.Round(du);
					l0 += dd;

				}
				// Clears the lists so the next Calculate counts only what was added afterwards;
				// lastNormal is kept, so a turn is still measured across a joint.
				lengths = null;
				angles = null;
				return l0;
			}
		}

		/// <summary>
		/// End-type codes indexed by the value stored in each nibble of l_r_end; ShuruLR searches
		/// from index 1 and the getters of L_End and R_End index it directly.
		/// </summary>
		static string[] backCompatibility = new string[] { "", "0", "1",
			"3", "6", "9", "12", "15",
			"16", "19", "22",
			"25", "0" };

		/// <summary>
		/// Static, so setting Danwei changes the unit used to format lengths for every MultiLines
		/// instance.
		/// </summary>
		public static UNTI UNTI = UNTI.mm;

		internal PolyPoint[] points;
		internal SL_JB_ZJ paraEx;
		internal string bianHao;
		internal string beiZhu;
		internal Point2d cdPoint;
		internal Point2d actPoint;
		internal byte lineWidth = 50;
		/// <summary>
		/// Packs three 10-bit text heights: bits 20-29 for nameTextH, bits 10-19 for zhiJinH, bits
		/// 0-9 for lengthH; the default puts 200 in each.
		/// </summary>
		internal int TextHs = 200 << 20 | 200 << 10 | 200;
		/// <summary>
		/// Low nibble is the start end type (L_End), high nibble the finish end type (R_End).
		/// </summary>
		internal byte l_r_end;
		internal ushort jentou_h;
		internal ushort jentou_e;

		public MultiLines()
		{
			this.paraEx = (SL_JB_ZJ)"D1";
			this.bianHao = "M1";
			this.beiZhu = "";
			this.lineWidth = 50;
		}

		/// <summary>
		/// Copies the polyline's vertices and places the label anchor cdPoint just inside the
		/// bounding box: top centre when wider than tall, otherwise right centre.
		/// </summary>
		public MultiLines(DbPolyline pl)
		{
			this.paraEx = (SL_JB_ZJ)"D1";
			this.bianHao = "M1";
			this.beiZhu = "";
			this.lineWidth = 50;
			pl.Collinear();
			this.points = new PolyPoint[pl.PointCount];
			Point2d cdPoint = pl.GetVertex(0).Point();
			Bound2d bd2d = new Bound2d(cdPoint, cdPoint);
			for (int i = 0; i < pl.PointCount; i++)
			{
				this.points[i] = (PolyPoint)pl.GetVertex(i);
				bd2d.Add((Point2d)points[i]);
			}
			if (bd2d.X2 - bd2d.X1 > bd2d.Y2 - bd2d.Y1)
			{
				cdPoint = new Point2d(bd2d.X1 + (bd2d.X2 - bd2d.X1) * 0.5 - 1, bd2d.Y2 - 1);
			}
			else
			{
				cdPoint = new Point2d(bd2d.X2 - 1, bd2d.Y1 + (bd2d.Y2 - bd2d.Y1) * 0.5 - 1);
			}
			this.Point = cdPoint;
			// After the Point setter has set actPoint on the polyline, the label is pushed 500
			// away from it along v, with v replaced by v.R() when either component is negative.
			Vector2d v = this.cdPoint - this.actPoint;
			if(v.Y<0||v.X<0)
			{
				v = v.R();
			}
			this.cdPoint = this.actPoint + v.Normal() * 500;
		}


		[DisplayName("编号")]
		[Category("钢筋")]
		public string BianHao
		{
			get { return this.bianHao; }
			set { this.bianHao = value.Trim(); }
		}

		[DisplayName("线宽")]
		[Category("钢筋")]
		public byte LineWidth
		{
			get
			{
				return this.lineWidth;
			}
			set
			{
				// Clamped so the width is never 0.
				this.lineWidth = Math.Max((byte)1, value);
			}
		}

		[DisplayName("字高(编号)")]
		[Category("钢筋")]
		public int nameTextH
		{
			get
			{
				return (this.TextHs >> 20 & 1023);
			}
			set
			{
				// The value is made non-negative and capped at 1023 so it fits its 10-bit field;
				// the mask keeps the other two heights.
				if (value < 0) value = -value;
				if (value > 1023) value = 1023;
				this.TextHs = (this.TextHs & 0xFFFFF) | (value << 20);
			}
		}

		[DisplayName("字高(直径)")]
		[Category("钢筋")]
		public int zhiJinH
		{
			get
			{
				return (this.TextHs >> 10 & 1023);
			}
			set
			{
				if (value < 0) value = -value;
				if (value > 1023) value = 1023;
				this.TextHs = (this.TextHs & 0x3FF003FF) | (value << 10);
			}
		}

		[Category("钢筋")]
		[DisplayName("字高(长度)")]
		public int lengthH
		{
			get { return this.TextHs & 1023; }
			set
			{
				// Unlike the other two heights this one has a floor of 10, so a length label never
				// disappears.
				if (value < 10) value = 10;
				if (value > 1023) value = 1023;
				this.TextHs = (this.TextHs & 0x3FFFFC00) | value;
			}
		}

		[Category("钢筋")]
		[DisplayName("单位")]
		public UNTI Danwei
		{
			get { return UNTI; }
			set { UNTI = value; }
		}

		[Category("钢筋")]
		[DisplayName("起端")]
		public string L_End
		{
			get
			{
				var idx = l_r_end & 15;
				// For end type 9 a nonzero jentou_h is appended to the code text so it round-trips
				// through ShuruLR.
				return backCompatibility[idx] + ((idx == 9) && (jentou_h != 0) ? jentou_h.ToString() : "");
			}
			set
			{
				// An input ShuruLR cannot match returns -1 and leaves the nibble unchanged; an
				// empty input returns 0, clearing the end type.
				int idx = ShuruLR(value, out jentou_h);
				if (idx != -1)
				{
					l_r_end = (byte)((l_r_end & 0xF0) | idx);
				}
			}
		}

		[DisplayName("止端")]
		[Category("钢筋")]
		public string R_End
		{
			get
			{
				var idx = l_r_end >> 4;
				return backCompatibility[idx] + ((idx == 9) && (jentou_e != 0) ? jentou_e.ToString() : "");
			}
			set
			{
				int idx = ShuruLR(value, out jentou_e);
				if (idx != -1)
				{
					l_r_end = (byte)((l_r_end & 0x0F) | (idx << 4));
				}
			}
		}

		[DisplayName("备注")]
		[Category("钢筋")]
		public string BeiZhu
		{
			get
			{
				return this.beiZhu;
			}
			set
			{
				this.beiZhu = value.Trim();
			}
		}

		/// <summary>
		/// Uppercases the input and takes the first backCompatibility entry from index 1 onward
		/// that is a prefix of it; indices above 9 are shifted down by 3, so stored values stay in
		/// 0 to 9.
		/// </summary>
		int ShuruLR(string a, out ushort kk)
		{
			kk = 0;
			a = a.Trim().ToUpper();
			if (a == "") return 0;
			int idx = -1;
			for (int i = 1; i < backCompatibility.Length; i++)
			{
				if (a.StartsWith(backCompatibility[i]))
				{
					idx = i;
					break;
				}
			}
			if (idx == -1) return idx;
			if (idx > 9) idx -= 3;
			if (idx > 6)
			{
				a = a.Replace("≥", "≥=");
				a = a.Replace("＞", "＞=");
				a = a.Replace("^", "≥=");
			}
			// For type 9 the first run of up to five digits after D, optionally preceded by ≥
			// and/or =, goes into kk; kk stays 0 when the pattern is absent.
			if (idx == 9)
			{
				string pt = @"D\s*≥?=?\s*(\d{1,5})";
				if (Regex.IsMatch(a, pt))
				{
					Match m = Regex.Match(a, pt);
					kk = (ushort)Text.Val(m.Groups[1].Value);
				}
			}
			return idx;
		}

		/// <summary>
		/// Builds one polyline: DrawBeiGan adds the start vertex with any end shape, interior
		/// vertices are copied as they are, and DrawBeiGanEnd adds the last vertex with its shape;
		/// this needs at least two points.
		/// </summary>
		public override void Draw(Geometry g)
		{
			List<Snow.PolyPoint> pts = new List<Snow.PolyPoint>(points.Length + 6);
			DrawBeiGan(g, pts);
			for (int i = 1; i < points.Length - 1; i++)
			{
				pts.Add(points[i].P);
			}
			DrawBeiGanEnd(g, pts);
			g.DrawPolyline(pts, lineWidth, false);
			Draw1(g);

			Draw9(g);
		}

		public void Draw9(object g)
		{
			int h1 = zhiJinH;
			int h2 = nameTextH;
			// With both heights 0 neither the leader nor any text is drawn and no text grips are
			// made.
			if (h1 == 0 && h2 == 0) return;
			if (g is Geometry)
			{
				((Geometry)g).DrawPolyline(new Point2d[] { actPoint, cdPoint, cdPoint + new Vector2d(600, 0) }, 1, false);
			}
			// Spec text goes below the leader when a name label is shown above it, otherwise above
			// the leader, clear of the text height.
			Point3d pt = (cdPoint + (bianHao != "" && nameTextH > 0 ? new Vector2d(50, -30) : new Vector2d(50, h1 + 30))).To3d();
			if (g is Geometry)
			{
				string str = paraEx.RepString + (beiZhu == "" ? "" : ":" + beiZhu);
				((Geometry)g).EditText("1");
				((Geometry)g).DrawString(str, pt, h1, 0, 0.7, 8);
			}
			else if (g is List<Grip>)
			{
				((List<Grip>)g).Add(new MultiLineTextGrip(this, pt + new Vector3d(h1 / 2, -h1 / 2, 0), "p"));
			}
			if (bianHao != "" && nameTextH > 0)
			{
				if (g is Geometry)
				{
					(g as Geometry).EditText("2");
					(g as Geometry).DrawString(bianHao, (cdPoint + new Vector2d(50, 30)).To3d(), h2, 0, 0.7, 0);
				}
				else if (g is List<Grip>)
				{
					// Places the name grip at the centre of the name text, half its height right
					// and up from where it is drawn.
					int h2_2 = h2 >> 1;
					(g as List<Grip>).Add(new MultiLineTextGrip(this, (cdPoint + new Vector2d(h2_2 + 50, h2_2 + 30)).To3d(), "x"));
				}
			}
		}

		public void Draw1(object g)
		{
			// Length counting only happens when collecting grips, so the null checks on jentou
			// elsewhere skip it for drawing and book output.
			LengthCounter jentou = g is List<Grip> ? new LengthCounter((int)paraEx.ZJ) : null;
			PolyPoint ppt0 = null;
			PolyPoint ppt1 = null;
			int i = 0;
			for (; i < points.Length - 1; i++)
			{
				ppt0 = points[i];
				ppt1 = points[i + 1];
				if (g is List<Grip>)
				{
					((List<Grip>)g).Add(new Grip(this, ppt0.P.To3d(), (object)i));
				}
				else if (g is BookOutput)
				{
					((BookOutput)g).AddPoint(ppt0.P.X, ppt0.P.Y, ppt0.P.C);
					((BookOutput)g).AddJentou(i == 0 ? L_End : "", 0);
				}
				// Straight segments go through DrawInsertData; arc segments never carry joints and
				// are labelled with their arc length or jiaojuan.
				if (ppt0.P.C == 0)
				{
					DrawInsertData(g, ppt0, ppt1, i, jentou);
					if (g is List<Grip>)
					{
						AddJentou(ppt0.P.Point(), ppt1.P.Point(), lengthH / 2 + 30, i, g);
					}
				}
				else
				{
					// Resetting here keeps the turn into or out of an arc out of the angle count.
					if (jentou != null) jentou.Reset();
					if (g is Geometry)
					{
						((Geometry)g).EditText(i);
					}
					Object obj = Arc2d.CreatorArc(ppt0.P.Point(), ppt1.P.Point(), ppt0.P.C);
					if (obj != null)
					{
						Arc2d arc = (Arc2d)obj;
						int len2 = (int)Math.Round(arc.Length());
						if (ppt0.jiaojuan != SLength.ZERO)
						{
							len2 = (int)ppt0.jiaojuan;
						}
						if (g is Geometry)
						{
							Geometry.DrawLineString(g as Geometry, Text.ToUnitString(len2.ToString(), (int)UNTI), ppt0.P.Point(), ppt1.P.Point(), this.lengthH, ppt0.P.C < 0, arc.Height() + 30, 0.7);
						}
						else if (g is BookOutput)
						{
							((BookOutput)g).AddLength((SLength)len2);
						}
						else if (g is List<Grip>)
						{
							AddJentou(ppt0.P.Point(), ppt1.P.Point(), arc.Height() + lengthH / 2 + 30, i, g);
						}
						if (jentou != null) jentou.Add1((SLength)len2);
					}
					else
					{
						SLength len2 = (SLength)Math.Round((ppt0.P.Point() - ppt1.P.Point()).Length());
						if (ppt0.jiaojuan != SLength.ZERO)
						{
							len2 = ppt0.jiaojuan;
						}
						if (g is Geometry)
						{
							Geometry.DrawLineString(g as Geometry, len2.ToString((int)UNTI), ppt0.P.Point(), ppt1.P.Point(), this.lengthH, 30, 0.7);
						}
						else if (g is BookOutput)
						{
							((BookOutput)g).AddLength(len2);
						}
						else if (g is List<Grip>)
						{
							AddJentou(ppt0.P.Point(), ppt1.P.Point(), lengthH / 2 + 30, i, g);
						}
						if (jentou != null) jentou.Add1(len2);
					}
				}
			}
			// After the loop i equals points.Length - 1, so the last vertex grip carries the last
			// vertex index.
			if (g is List<Grip>)
			{
				((List<Grip>)g).Add(new Grip(this, ppt1.P.To3d(), (object)i));
			}
			else if (g is BookOutput)
			{
				((BookOutput)g).AddPoint(ppt1.P.X, ppt1.P.Y, ppt1.P.C);
				((BookOutput)g).AddJentou(R_End, 0);
			}
			// Overwrites the Length of the most recently created joint grip with everything added
			// after it, up to the end of the polyline.
			if (jentou != null && jentou.grip != null) jentou.grip.Length = jentou.Calculate();
		}

		/// <summary>
		/// Puts a segment text grip at the segment midpoint, moved sideways by offset, so it lands
		/// on the length label drawn there; the grip data is the segment index.
		/// </summary>
		void AddJentou(Point2d p0, Point2d p1, double offset, int idx, object g)
		{
			SegmentLine2d seg = new SegmentLine2d(p0, p1);
			Point2d center = seg.MidPoint;
			Vector2d normal = seg.Vector().Normal();
			normal *= Geometry.Reading(normal);
			normal = normal.Rotate90();
			center += normal * offset;
			((List<Grip>)g).Add(new MultiLineTextGrip(this, center.To3d(), (object)idx));
		}

		void DrawInsertData(object g, PolyPoint ppt0, PolyPoint ppt1, int i, LengthCounter jentou)
		{
			Point2d p0 = (Point2d)ppt0;
			Point2d p1 = (Point2d)ppt1;
			// No joints but an override length: the label shows jiaojuan instead of the measured
			// length.
			if (ppt0.insertData == null && ppt0.jiaojuan != SLength.ZERO)
			{
				if (g is Geometry)
				{
					((Geometry)g).EditText(i);
					Geometry.DrawLineString(g as Geometry, ppt0.jiaojuan.ToString((int)UNTI), p0, p1, this.lengthH, 30, 0.7);
				}
				else if (g is BookOutput)
				{
					((BookOutput)g).AddLength(ppt0.jiaojuan);
				}
				if (jentou != null) jentou.Add1(ppt0.jiaojuan);
				if (jentou != null) jentou.Add2((p1 - p0).Normal());
			}
			else
			{
				Vector2d normal = (p1 - p0).Normal();
				// Projected length of the segment onto its own direction, i.e. its straight
				// length.
				double oldLen = normal * (p1 - p0);
				if (jentou != null) jentou.Add2(normal);
				if (ppt0.insertData == null)
				{
					int len2 = (int)Math.Round(oldLen);
					if (g is Geometry)
					{
						((Geometry)g).EditText(i);
						Geometry.DrawLineString(g as Geometry, Text.ToUnitString(len2.ToString(), (int)UNTI), p0, p1, this.lengthH, 30, 0.7);
					}
					else if (g is BookOutput)
					{
						((BookOutput)g).AddLength((SLength)len2);
					}
					if (jentou != null) jentou.Add1((SLength)len2);
					return;
				}

				double oldLen2 = 0;
				Point2d prePoint = p0;
				int preLen = 0;
				for (int j = 0; j < ppt0.insertData.Count; j++)
				{
					// Each piece runs from the previous joint to this one, scaled by jiaojuan.Min
					// when set, otherwise by the geometric length.
					double dLen = oldLen * ppt0.insertData[j].Position;
					double dLen1 = 0;
					if (ppt0.jiaojuan != SLength.ZERO)
					{
						dLen1 = (double)ppt0.jiaojuan.Min * ppt0.insertData[j].Position;
						double dd = dLen1;
						dLen1 -= oldLen2;
						oldLen2 = dd;
					}
					else
					{
						dLen1 = dLen - oldLen2;
						oldLen2 = dLen;
					}
					Point2d pt = p0 + normal * dLen;
					int wwwww = ppt0.insertData[j].Width >> 1;
					// A zero-width joint still gets a visible tick of half length 80, but adds
					// nothing to the labelled lengths.
					int wwwwww = wwwww == 0 ? 80 : wwwww;
					// Each label counts the half widths of the joints on both sides. Example: a
					// 3000 segment with one joint at 0.5 and width 200 gives 1500 + 0 + 100 = 1600
					// before it and round(3000 - 1500) + 100 = 1600 after it.
					int curlen1 = (int)Math.Round(dLen1) + preLen + wwwww;
					if (g is Geometry)
					{
						((Geometry)g).DrawPolyline(new Point2d[] { pt - normal * wwwwww, pt + normal * wwwwww }, 100, false);
						((Geometry)g).EditText(Tuple.Create(i, j));
						Geometry.DrawLineString(g as Geometry, Text.ToUnitString(curlen1.ToString(), (int)UNTI), prePoint, pt + normal * wwwww, this.lengthH, 30, 0.7);
					}
					else if (g is List<Grip>)
					{
						// jentou is never null here, because Draw1 creates it exactly when g is a
						// grip list; each joint grip takes the length counted since the previous
						// joint or since the last Calculate.
						jentou.Add1((SLength)curlen1);
						jentou.grip = new MultiLineJointGrip(this, pt.To3d(), normal, i, j, jentou.Calculate());
						((List<Grip>)g).Add(jentou.grip);
					}
					else if (g is BookOutput)
					{
						((BookOutput)g).AddPoint(pt.X, pt.Y, 0);
						((BookOutput)g).AddJentou("扣", 0);
						((BookOutput)g).AddLength((SLength)curlen1);
					}
					prePoint = pt - normal * wwwww;
					preLen = wwwww;
				}
				SLength dd1 = (SLength)0;
				if (ppt0.jiaojuan != SLength.ZERO)
				{
					// Tail piece from the last joint to the segment end, plus the last joint's
					// half width.
					SLength curlen2 = ppt0.jiaojuan - (int)Math.Round(oldLen2);
					curlen2 += preLen;
					dd1 = curlen2;
				}
				else
				{
					dd1 = (SLength)((int)Math.Round(oldLen - oldLen2) + preLen);
				}
				if (jentou != null) jentou.Add1(dd1);
				if (g is Geometry)
				{
					((Geometry)g).EditText(Tuple.Create(i, -1));
					Geometry.DrawLineString(g as Geometry, dd1.ToString((int)UNTI), prePoint, p1, this.lengthH, 30, 0.7);
				}
				else if (g is BookOutput)
				{
					((BookOutput)g).AddLength(dd1);
				}
			}
		}

		void DrawDuoJing(Geometry g, Point2d pt0, Vector2d normal)
		{
			g.DrawPolyline(new Point2d[] { pt0, pt0 + normal * 150 }, 100, false);
		}

		/// <summary>
		/// Three short crossbars, 70 apart, starting at the end point and running along normal.
		/// </summary>
		void DrawRA30Jing(Geometry g, Point2d pt0, Vector2d normal)
		{
			Vector2d nnn = normal.Rotate90();
			for (int i = 0; i < 3; i++)
			{
				g.DrawLine(pt0 + nnn * 70, pt0 - nnn * 70);
				pt0 += normal * 70;
			}
		}

		/// <summary>
		/// Three parallel strokes along normal + Rotate90, 70 apart, starting 30 in from the end.
		/// </summary>
		void DrawD30Jing(Geometry g, Point2d pt0, Vector2d normal)
		{
			pt0 += normal * 30;
			Vector2d nnn = normal.Rotate90() + normal;
			Point2d pt1 = pt0 + nnn * 70;
			Point2d pt2 = pt0 - nnn * 70;
			for (int i = 0; i < 3; i++)
			{
				g.DrawLine(pt1, pt2);
				pt1 += normal * 70;
				pt2 += normal * 70;
			}
		}

		/// <summary>
		/// Adds the start vertices to pts according to the low nibble of l_r_end; normal is the
		/// direction into the polyline at its first vertex, from the chord or, for an arc, Rotate90
		/// of the radius direction, reversed when C is positive.
		/// </summary>
		void DrawBeiGan(Geometry g, List<Snow.PolyPoint> pts)
		{
			int tp = l_r_end & 15;
			if (tp == 0)
			{
				pts.Add(points[0].P);
				return;
			}
			Vector2d normal = Vector2d.ZERO;
			Point2d pt0 = points[0].P.Point();
			if (points[0].P.C == 0)
			{
				Vector2d v = (points[1].P.Point() - pt0);
				normal = v.Normal();
			}
			else
			{
				Object obj = Arc2d.CreatorArc(pt0, points[1].P.Point(), points[0].P.C);
				if (obj != null)
				{
					Arc2d arc = (Arc2d)obj;
					Vector2d v = arc.Circle - pt0;
					Vector2d nn = v.Normal();
					normal = nn.Rotate90();
					if (points[0].P.C > 0) normal = normal.R();
				}
				else
				{
					normal = (points[1].P.Point() - pt0).Normal();
				}
			}
			// Types 7 to 9 keep the plain start vertex and draw separate marks at it.
			if (tp > 6)
			{
				pts.Add(points[0].P);
				if (tp == 7)
				{
					DrawRA30Jing(g, pt0, normal);
				}
				else if (tp == 8)
				{
					DrawD30Jing(g, pt0, normal);
				}
				else if (tp == 9)
				{
					DrawDuoJing(g, pt0, normal);
				}
				return;
			}
			Vector2d other = normal.Rotate90();
			int sign = 1;
			// Types 4 to 6 are types 1 to 3 mirrored: other is replaced by other.R() and the arc
			// sign is negated.
			if (tp > 3)
			{
				other = other.R();
				tp -= 3;
				sign = -1;
			}
			// On a straight first segment every shape except type 1 starts 70 in from the vertex.
			pt0 = points[0].P.C == 0 && tp != 1 ? pt0 + normal * 70 : pt0;
			switch (tp)
			{
				case 1:
					pts.Add(new Snow.PolyPoint(pt0 + other * 150));
					pts.Add(points[0].P);
					break;
				case 2:
					pts.Add(new Snow.PolyPoint(pt0 + normal * 30 + other * 200));
					pts.Add(new Snow.PolyPoint(pt0 - normal * 50 + other * 120, 0.6745 * sign));
					// Carries the first segment's C onto the new start point so an arc to
					// points[1] is kept.
					pts.Add(new Snow.PolyPoint(pt0, points[0].P.C));
					break;
				case 3:
					pts.Add(new Snow.PolyPoint(pt0 + normal * 70 + other * 140));
					pts.Add(new Snow.PolyPoint(pt0 + other * 140, sign));
					pts.Add(new Snow.PolyPoint(pt0, points[0].P.C));
					break;
				default:
					pts.Add(points[0].P);
					break;
			}
		}

		/// <summary>
		/// Same as DrawBeiGan for the high nibble, but normal points from the last vertex back
		/// toward the one before it, and the points are added in reverse order so the shape follows
		/// the last vertex.
		/// </summary>
		void DrawBeiGanEnd(Geometry g, List<Snow.PolyPoint> pts)
		{
			int tp = l_r_end >> 4;
			if (tp == 0)
			{
				pts.Add(points[points.Length - 1].P);
				return;
			}
			Vector2d normal = Vector2d.ZERO;
			Snow.PolyPoint ppt0 = points[points.Length - 1].P;
			Snow.PolyPoint ppt1 = points[points.Length - 2].P;
			Point2d pt0 = ppt0.Point();
			int sign = 1;
			if (ppt1.C == 0)
			{
				Vector2d v = (ppt1.Point() - pt0);
				normal = v.Normal();
			}
			else
			{
				Object obj = Arc2d.CreatorArc(ppt1.Point(), pt0, ppt1.C);
				if (obj != null)
				{
					Arc2d arc = (Arc2d)obj;
					Vector2d v = arc.Circle - pt0;
					Vector2d nn = v.Normal();
					normal = nn.Rotate90();
					if (ppt1.C > 0) normal = normal.R();
					// For an arc end, the marks of types 7 to 9 are drawn along the negated
					// normal.
					sign = -1;
				}
				else
				{
					normal = (ppt1.Point() - pt0).Normal();
				}
			}
			if (tp > 6)
			{
				pts.Add(points[points.Length-1].P);
				if (tp == 7)
				{
					DrawRA30Jing(g, pt0, normal * sign);
				}
				else if (tp == 8)
				{
					DrawD30Jing(g, pt0, normal * sign);
				}
				else if (tp == 9)
				{
					DrawDuoJing(g, pt0, normal * sign);
				}
				return;
			}
			Vector2d other = normal.Rotate90();
			int sign1 = 1;
			if (tp > 3)
			{
				other = other.R();
				tp -= 3;
				sign1 = -1;
			}
			pt0 = ppt1.C == 0 && tp != 1 ? pt0 + normal * 70 : pt0;
			switch (tp)
			{
				case 1:
					pts.Add(ppt0);
					pts.Add(new Snow.PolyPoint(pt0 - other * 150));
					break;
				case 2:
					pts.Add(new Snow.PolyPoint(pt0, 0.6745 * sign1));
					pts.Add(new Snow.PolyPoint(pt0 - normal * 50 - other * 120));
					pts.Add(new Snow.PolyPoint(pt0 + normal * 30 - other * 200));
					break;
				case 3:
					pts.Add(new Snow.PolyPoint(pt0, sign1));
					pts.Add(new Snow.PolyPoint(pt0 - other * 140));
					pts.Add(new Snow.PolyPoint(pt0 + normal * 70 - other * 140));
					break;
				default:
					pts.Add(ppt0);
					break;
			}
		}

		/// <summary>
		/// Rounded length of segment idx: chord for straight, arc length when Arc2d.CreatorArc
		/// builds an arc, chord again if it returns null.
		/// </summary>
		int line1Length(int idx)
		{
			PolyPoint ppt0 = points[idx];
			PolyPoint ppt1 = points[idx + 1];
			if (ppt0.P.C == 0)
			{
				Vector2d v = (ppt0.P.Point() - ppt1.P.Point());
				return (int)Math.Round(v.Length());
			}
			else
			{
				Object obj = Arc2d.CreatorArc(ppt0.P.Point(), ppt1.P.Point(), ppt0.P.C);
				if (obj != null)
				{
					Arc2d arc = (Arc2d)obj;
					return (int)Math.Round(arc.Length());
				}
				else
				{
					return (int)Math.Round((ppt0.P.Point() - ppt1.P.Point()).Length());
				}
			}
		}

		/// <summary>
		/// Write-only: setting the label point also sets actPoint from the polyline, so the leader
		/// stays attached.
		/// </summary>
		public Point2d Point
		{
			set
			{
				cdPoint = value;
				UpdateActPoint();
			}
		}

		void UpdateActPoint()
		{
			DbPolyline pl = ToDbPolyline();
			actPoint = pl.Lately(cdPoint);
		}

		public DbPolyline ToDbPolyline()
		{
			Snow.PolyPoint[] arr = points.Select(p => p.P).ToArray();
			DbPolyline pl = new DbPolyline(arr, 1, false);
			return pl;
		}

		/// <summary>
		/// Writes a format byte 1; ReadFiele reads the two strings without UTF-8 when that byte is
		/// below 1.
		/// </summary>
		public override void WriteFiele(SnowFile f)
		{
			base.WriteFiele(f);
			f.WriteByte(1);
			if (points == null || points.Length == 0)
			{
				f.WriteInt32(0);
			}
			else
			{
				f.WriteInt32(points.Length);
				for (int i = 0; i < points.Length; i++)
				{
					points[i].write(f);
				}
			}
			this.paraEx.Write(f);
			f.WriteText(this.bianHao, Encoding.UTF8);
			f.WriteText(this.beiZhu, Encoding.UTF8);
			f.WritePoint2d(this.cdPoint);
			f.WritePoint2d(this.actPoint);
			f.WriteByte(this.l_r_end);
			f.WriteByte(this.lineWidth);
			f.WriteInt32(this.TextHs);
			// Present only for type 9, mirroring the conditional reads in ReadFiele.
			if ((l_r_end & 15) == 9) f.WriteUInt16(jentou_h);
			if ((l_r_end >> 4) == 9) f.WriteUInt16(jentou_e);
		}

		public override void ReadFiele(SnowFile f)
		{
			base.ReadFiele(f);
			int ss = f.ReadByte();
			// A zero count leaves points null, which Draw and the other methods that index points
			// do not handle.
			int count = f.ReadInt32();
			if (count == 0)
			{
				points = null;
			}
			else
			{
				points = new PolyPoint[count];
				for (int i = 0; i < count; i++)
				{
					points[i] = new PolyPoint(f);
				}
			}
			this.paraEx = f.ReadObject<SL_JB_ZJ>();
			this.bianHao = ss < 1 ? f.ReadText() : f.ReadText(Encoding.UTF8);
			this.beiZhu = ss < 1 ? f.ReadText() : f.ReadText(Encoding.UTF8);
			this.cdPoint = f.ReadPoint2d();
			this.actPoint = f.ReadPoint2d();
			this.l_r_end = f.ReadByte();
			this.lineWidth = f.ReadByte();
			this.TextHs = f.ReadInt32();
			if ((l_r_end & 15) == 9) jentou_h = f.ReadUInt16();
			if ((l_r_end >> 4) == 9) jentou_e = f.ReadUInt16();
		}

		public override void GetGripPoints(List<Grip> grips)
		{
			// The label-move grip uses data "c", which MoveGripPoints turns into a change of
			// Point.
			if (zhiJinH > 0 && nameTextH > 0) grips.Add(new Grip(this, cdPoint.To3d(), (object)"c"));
			Draw1(grips);
			Draw9(grips);
		}

		public override void MoveGripPoints(Grip g, Vector3d offset)
		{
			// A dragged joint is removed and re-added at the drop point, which may land on another
			// segment or be rejected there.
			if (g is MultiLineJointGrip)
			{
				MultiLineJointGrip gg = (MultiLineJointGrip)g;
				var ppt0 = points[gg.Index];
				ppt0.RemoveInsert(gg.Joint);
				Point3d pt = g.Point + offset;
				AddJeTou(pt.To2d());
			}
			else if (g is MultiLineTextGrip)
			{
				if (!g.entity.Equals(this)) return;
				// Text grips are edited by dropping them on another text entity; that entity's
				// text becomes the input.
				string txt = PickText(g.Point + offset);

				// String-keyed grips accept any picked text; segment and joint grips need it to
				// parse to a value above 10.
				if (txt != null && (g.Data is string || Text.Val(txt) > 10))
				{
					if (g.Data is string)
					{
						if ((string)g.Data == "p")
						{
							txt = JB.Replace(txt, true);
							SL_JB_ZJ? zZj = SL_JB_ZJ.Extract(ref txt, false);
							if (zZj != null) this.paraEx = zZj.Value;
							else this.beiZhu = txt.Trim();
						}
						else ReceiveInput(txt, g.Data);
						this.Created();
					}
					else
					{
						if (ReceiveInput(txt, g.Data)) this.Created();
					}
				}
			}
			else
			{
				// Plain grips: "c" moves the label anchor and refreshes actPoint; an int moves
				// that vertex by the offset.
				if (g.Data is string)
				{
					string pos = (string)g.Data;
					if (pos == "c") this.Point = cdPoint + offset;
				}
				else if (g.Data is int)
				{
					var idx = (int)g.Data;
					points[idx].Offset(offset.X, offset.Y);
				}
			}
		}

		/// <summary>
		/// Returns the text of the first IText entity found at pt, or null if there is no document
		/// or no such entity.
		/// </summary>
		string PickText(Point3d pt)
		{
			if (Doc() == null) return null;
			SnowDraw doc = Doc();
			string txt = null;
			doc.SeleEntityFun(doc.FormPoint(pt), (et) =>
			{
				if (txt == null && et is IText)
				{
					txt = ((IText)et).Text;
					return true;
				}
				return false;
			});
			return txt;
		}

		public override void Transform(Matrax3d m)
		{
			for (int i = 0; i < points.Length; i++)
			{
				points[i].TransForm(m);
			}
			this.cdPoint = this.cdPoint.Transform(m);
			this.actPoint = this.actPoint.Transform(m);
		}

		/// <summary>
		/// Applies typed text to the part named by data and returns true only if something changed,
		/// so callers call Created only on a real change.
		/// </summary>
		public override bool ReceiveInput(string txt, object data)
		{
			if (data is string)
			{
				string s = (string)data;
				string bian = "";
				if (s == "c")
				{
					bool shouldSetBianHao = false;
					// With no name yet, a first word followed by a space is taken as the candidate
					// name, applied only if the rest parses as a spec.
					if (this.bianHao == "")
					{
						int idx = txt.IndexOf(' ');
						if (idx > 0)
						{
							string a0 = txt.Substring(0, idx).Trim();
							if (a0 != this.bianHao)
							{
								bian = a0;
								shouldSetBianHao = true;
							}
							txt = txt.Substring(idx + 1);
						}
					}
					txt = JB.Replace(txt, true);
					SL_JB_ZJ? zZj = SL_JB_ZJ.Extract(ref txt, true);
					if (shouldSetBianHao && zZj != null) this.bianHao = bian;
					if (zZj != null)
					{
						// Whatever is on the second line of the remaining text becomes beiZhu.
						string[] strs = txt.Split('\n');
						string nn = strs != null && strs.Length > 1 ? strs[1].Trim() : "";
						if (beiZhu != nn)
						{
							beiZhu = nn;
							shouldSetBianHao = true;
						}
					}
					if (zZj != null && zZj.Value != this.paraEx)
					{
						this.paraEx = zZj.Value;
						shouldSetBianHao = true;
					}
					return shouldSetBianHao;
				}
				else if (s == "x")
				{
					txt = txt.Trim();
					if (txt != this.bianHao)
					{
						this.bianHao = txt;
						return true;
					}
				}
			}
			else if (data is int)
			{
				int i = (int)data;
				SLength? zLs = SLength.Extract(ref txt, (int)UNTI, false);
				SLength zL = zLs == null ? SLength.ZERO : zLs.Value;
				PolyPoint ppt = points[i];
				bool b = false;
				// A zero or unparsable length clears the segment override.
				if (zL == SLength.ZERO)
				{
					if (ppt.jiaojuan != SLength.ZERO)
					{
						ppt.jiaojuan = (SLength)0;
						b = true;
					}
				}
				else if (zL != (SLength)line1Length(i) && zL.Min > 10)
				{
					if (ppt.jiaojuan != zL)
					{
						ppt.jiaojuan = zL;
						b = true;
					}
				}
				points[i] = ppt;
				return b;
			}
			else if (data is Tuple<int, int>)
			{
				Tuple<int, int> tu = (Tuple<int, int>)data;
				double dLen = 0;
				if (points[tu.Item1].jiaojuan == SLength.ZERO)
				{
					dLen = ((Point2d)points[tu.Item1 + 1] - (Point2d)points[tu.Item1]).Length();
				}
				else
				{
					dLen = points[tu.Item1].jiaojuan.Min;
				}
				var idx = tu.Item2;
				// A negative Item2 is the tail label after the last joint; flipping makes that
				// tail the first piece, so joint 0 can be edited the same way.
				bool reverse = tu.Item2 < 0;
				if (reverse)
				{
					points[tu.Item1].Flip();
					idx = 0;
				}
				SLength? zLs = SLength.Extract(ref txt, (int)UNTI, false);
				SLength zL = zLs == null ? SLength.ZERO : zLs.Value;
				// Turns the typed label back into a position by subtracting the half widths that
				// Draw added. Example: segment 3000, joint 0 of width 200, typed 1200: 1200 - 100
				// = 1100, position 1100/3000 ≈ 0.367.
				double water = zL.Min - points[tu.Item1].insertData[idx].HalfWidth();
				if (idx > 0)
				{
					water -= points[tu.Item1].insertData[idx - 1].HalfWidth();
				}
				double drop = idx == 0 ? 0 : points[tu.Item1].insertData[idx - 1].Position * dLen;
				drop = drop + water;
				points[tu.Item1].IsChanged(idx, drop / dLen, dLen);
				if (reverse)
				{
					points[tu.Item1].Flip();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Fills the book header, then lets Draw1 emit points, end codes and lengths between Start
		/// and End.
		/// </summary>
		public void SendOut(BookOutput bk)
		{
			bk.Start();
			bk.SLJBZJ = paraEx;
			bk.Name = bianHao;
			bk.BeiZhu = beiZhu;
			Draw1(bk);
			bk.End();
		}

		/// <summary>
		/// Adds the joint unsorted, then Arrange sorts the list and drops any joint that breaks the
		/// spacing rules.
		/// </summary>
		bool OnPtChange(int idx, Joint insertData0, double dLen)
		{
			PolyPoint ppt = points[idx];
			if (ppt.insertData == null) ppt.insertData = new List<Joint>(1);
			ppt.insertData.Add(insertData0);
			ppt.Arrange(dLen);
			return true;
		}

		public bool AddJeTou(Point2d pf)
		{
			var pl = this.ToDbPolyline();
			int segIdx = 0;
			var nearest = pl.Lately(pf, ref segIdx);
			PolyPoint ppt0 = points[segIdx];
			PolyPoint ppt1 = points[segIdx + 1];
			// Joints go only on straight segments.
			if (ppt0.P.C != 0) return false;
			Vector2d normal = (ppt1.P.Point() - ppt0.P.Point()).Normal();
			double dLen = normal * (ppt1.P.Point() - ppt0.P.Point());
			double pa = normal * (nearest - ppt0.P.Point());
			// A joint is not placed within 100 of either end; new joints have width 0 and are
			// scaled by jiaojuan.Min when the segment has an override.
			if (pa < 100 || pa > dLen - 100) return false;
			Joint c = new Joint(pa / dLen, (byte)1, 0);
			return OnPtChange(segIdx, c, points[segIdx].jiaojuan == SLength.ZERO ? dLen : points[segIdx].jiaojuan.Min);
		}

		/// <summary>
		/// A marker on a segment at fraction Position of its length; Width is the full width, half
		/// of it counts on each side.
		/// </summary>
		internal struct Joint
		{
			public float Position;
			public byte Kind;
			public ushort Width;
			public Joint(double position, byte kind, int width)
			{
				this.Position = (float)position;
				this.Kind = kind;
				this.Width = (ushort)width;
			}

			public int HalfWidth()
			{
				return Width >> 1;
			}

			public Joint WithPosition(double position)
			{
				return new Joint(position, Kind, Width);
			}

			/// <summary>
			/// Serialised as float, byte, ushort; the constructor that reads a SnowFile reads the
			/// same order.
			/// </summary>
			public void Write(SnowFile f)
			{
				f.WriteFloat(Position);
				f.WriteByte(Kind);
				f.WriteUInt16(Width);
			}

			public Joint(SnowFile f)
			{
				this.Position = f.ReadFloat();
				this.Kind = f.ReadByte();
				this.Width = f.ReadUInt16();
			}
		}


	}
}
