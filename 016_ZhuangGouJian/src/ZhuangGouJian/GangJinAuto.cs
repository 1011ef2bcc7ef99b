/*
 * Models a bar drawn as a 2D polyline whose vertices carry optional stored lengths, plus a leader
 * from BasePoint to HandlePoint that labels the spec, remark and bar number. Draw builds the
 * outline from AddStartEnd, the interior vertices and AddFinishEnd, and tags each editable text
 * with an int[] whose first element matches the grip data: 0 with a vertex index, 1 for the handle
 * or spec text, 2 for the number. Every edit that moves vertices runs MergeCollinearPoints and
 * then SetHandlePoint, so BasePoint follows the new shape. WriteFiele and ReadFiele must keep the
 * same field order, and WriteToBook exports vertices, end names and segment lengths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using GeometryExtensions;
using Grand;
using Measurements;
using Snow;
using StringTable;

namespace ZhuangGouJian
{
	public class GangJinAuto : Entity
	{
		/// <summary>
		/// Polyline vertices in drawing order. MPT is a reference type, because Transform assigns
		/// through the foreach variable, so changing an element's Point or Length changes the
		/// stored vertex.
		/// </summary>
		MPT[] points;

		internal SL_JB_ZJ RebarSpec;

		internal string BarNumber;

		internal string RemarkText;

		/// <summary>
		/// HandlePoint is the free end of the leader. BasePoint is its anchor, derived from the
		/// polyline by SetHandlePoint.
		/// </summary>
		internal Point2d HandlePoint, BasePoint;

		/// <summary>
		/// Three 10-bit fields packed into one int: bits 20–29 hold the number height, bits 10–19
		/// the diameter-text height and bits 0–9 the length-text height.
		/// </summary>
		internal int TextHeights;

		/// <summary>
		/// The low nibble is the start end type and the high nibble is the finish end type. Both
		/// index EndTypeNames, and 0 means a plain end.
		/// </summary>
		internal byte HookCodes;

		/// <summary>
		/// Numbers appended to the end names only for type 9.
		/// </summary>
		internal ushort LeftHookValue, RightHookValue;

		/// <summary>
		/// Thirteen entries, so NormalizeHookCodes accepts nibble values 0–12. Index 0 is empty so
		/// that a plain end shows no text.
		/// </summary>
		internal static readonly string[] EndTypeNames = new string[]{ "", ResourceStrings.Get(800), ResourceStrings.Get(808), ResourceStrings.Get(818), ResourceStrings.Get(828), ResourceStrings.Get(838), ResourceStrings.Get(850), ResourceStrings.Get(862), ResourceStrings.Get(868), ResourceStrings.Get(874), ResourceStrings.Get(880), ResourceStrings.Get(886), ResourceStrings.Get(892) };
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		void SetHandlePoint(Point2d value)
		{
			HandlePoint = value;
			// Builds the axis from the current vertices, so this must run after any vertex change
			// or BasePoint goes stale.
			AcPolyline2D axis = new AcPolyline2D(points.Select(F => F.Point).ToList(), 1.0, false);
			BasePoint = axis.Lately(HandlePoint);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public GangJinAuto()
		{
			points = null;

			RebarSpec = (SL_JB_ZJ)ResourceStrings.Get(652);
			BarNumber = ResourceStrings.Get(664);
			RemarkText = "";
			// Unpacks through the three getters to 200 for each of the heights.
			TextHeights = 209920200;
			HookCodes = 0;
			Layer = ResourceStrings.Get(674);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public GangJinAuto(List<Point2d> pts)
		{
			points = null;

			RebarSpec = (SL_JB_ZJ)ResourceStrings.Get(686);
			BarNumber = ResourceStrings.Get(698);
			RemarkText = "";
			TextHeights = 209920200;
			HookCodes = 0;
			Layer = ResourceStrings.Get(708);
			points = new MPT[pts.Count];
			// pts[0] is read before the loop, so an empty list throws. Draw and GetSegmentLength
			// also need at least two vertices.
			Point2d p = pts[0];
			Bound2d bd = new Bound2d(new[] { p });
			for ( int i = 0; i < pts.Count; i++ )
			{
				points[i] = new MPT(pts[i]);
				bd.Add(points[i].Point);
			}
			// For a box wider than tall, the provisional handle goes near the top-middle;
			// otherwise it goes near the right-middle. The handle then sets BasePoint.
			if ( bd.X2 - bd.X1 > bd.Y2 - bd.Y1 )
				p = new Point2d(bd.X1 +(bd.X2 - bd.X1)*0.5 -1, bd.Y2 -1);
			else
				p = new Point2d(bd.X2 -1, bd.Y1 +(bd.Y2 - bd.Y1)*0.5 -1);

			SetHandlePoint(p);

			Vector2d v = HandlePoint -BasePoint;
			if ( v.Y < 0 || v.X < 0 )
				v = v.R();
			
			// Moves the handle a fixed 500 from BasePoint along the adjusted direction.
			HandlePoint = BasePoint + v.Normal()*500;
		}

		[DisplayName("编号")]
		[Category("钢筋")]
		public string BianHao
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return BarNumber;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				BarNumber = value.Trim();
			}
		}

		[DisplayName("字高(编号)")]
		[Category("钢筋")]
		public int nameTextH
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (TextHeights >>20)&0x3ff;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if ( value < 0 ) value = - value;
				if ( value > 1023 ) value = 1023;
				// Keeps the lower 20 bits and replaces bits 20–29. A value of -50 is stored as 50,
				// and 2000 is stored as 1023.
				TextHeights = (TextHeights &0xfffff)|(value <<20);
			}
		}

		[DisplayName("字高(直径)")]
		[Category("钢筋")]
		public int DiameterTextHeight
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (TextHeights >>10)&0x3ff;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if ( value < 0 ) value = - value;
				if ( value > 1023 ) value = 1023;
				// The mask keeps bits 0–9 and 20–29 and clears bits 10–19 before inserting the new
				// value.
				TextHeights = (TextHeights &0x3ff003ff)|(value <<10);
			}
		}

		[DisplayName("字高(长度)")]
		[Category("钢筋")]
		public int lengthH
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return TextHeights &0x3ff;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Unlike the other two heights, this one has a floor of 10, so 0 or a negative
				// value becomes 10.
				if ( value < 10 ) value = 10;
				if ( value > 1023 ) value = 1023;
				TextHeights = (TextHeights &0x3ffffc00)|value;
			}
		}

		[Category("钢筋")]
		[DisplayName("起端")]
		public string L_End
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				int f = HookCodes &0xf;
				// Example: with code 9 and LeftHookValue 120 this returns the ninth name followed
				// by "120". Any other code, or a value of 0, gives the bare name.
				return EndTypeNames[f] +(f != 9 || LeftHookValue == 0 ?"" :LeftHookValue.ToString());
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// LeftHookValue is written through out before k is checked, so text that is not
				// recognised still resets it to 0 while leaving the code unchanged.
				int k = ParseEndType(value, out LeftHookValue);
				if ( k == -1 ) return;
				HookCodes = (byte)((HookCodes &0xf0)|k);
			}
		}

		[Category("钢筋")]
		[DisplayName("止端")]
		public string R_End
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				int f = HookCodes >>4;
				return EndTypeNames[f] +(f != 9 || RightHookValue == 0 ?"" :RightHookValue.ToString());
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				int k = ParseEndType(value, out RightHookValue);
				if ( k == -1 ) return;
				// Replaces only the high nibble. ParseEndType never returns more than 9, so a
				// setter can only store codes 0–9.
				HookCodes = (byte)((HookCodes &0xf)|(k <<4));
			}
		}

		[Category("钢筋")]
		[DisplayName("备注")]
		public string Remark
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return RemarkText;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				RemarkText = value.Trim();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int ParseEndType(string txt, out ushort vmx)
		{
			vmx = 0;
			// The text is trimmed and upper-cased before matching. Empty input means a plain end,
			// code 0.
			txt = txt.Trim().ToUpper();
			if ( txt == "" )
				return 0;

			int result = -1;
			for ( int i = 1; i < EndTypeNames.Length; i++ )
			{
				// The first name that prefixes the text wins, so the order of EndTypeNames decides
				// between overlapping prefixes.
				if ( txt.StartsWith(EndTypeNames[i]) )
				{
					result = i;
					break;
				}
			}
			if ( result == -1 )
				return result;

			// Folds entries 10–12 onto codes 7–9. For example, a match on index 11 is stored as 8.
			if ( result > 9 )
				result -= 3;

			if ( result > 6 )
			{
				txt = txt.Replace(ResourceStrings.Get(720), ResourceStrings.Get(726));
				txt = txt.Replace(ResourceStrings.Get(732), ResourceStrings.Get(738));
				txt = txt.Replace(ResourceStrings.Get(744), ResourceStrings.Get(750));
			}
			if ( result == 9 )
			{
				string s = ResourceStrings.Get(756);
				// Only for code 9, the regex from the string table pulls a named group out of the
				// text and stores it as the numeric suffix.
				if ( Regex.IsMatch(txt, s) )
				{
					Match m = Regex.Match(txt, s);
					vmx = (ushort)Grand.Text.Val(m.Groups[ResourceStrings.Get(788)].Value);
				}
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		FeetInches GetSegmentLength(int i)
		{
			MPT p0 = points[i];
			MPT p1 = points[i+1];
			FeetInches v3d = FeetInches.Empty;
			// The drawn length is rounded by RoundToOneDecimal. A nonzero stored Length on the
			// first vertex makes a two-part value pairing drawn and stored lengths.
			int v0 = GeometryHelpers.RoundToOneDecimal((p0.Point -p1.Point).Length());
			if ( p0.Length != 0 )
				v3d = new FeetInches(v0, (int)p0.Length);
			else
				v3d = new FeetInches(v0);

			return v3d;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void DrawStraightEnd(Geometry g, Point2d p, Vector2d v)
		{
			g.DrawPolyline(new Point2d[]{p, p +v*150}, 100, false);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void DrawPerpendicularTicks(Geometry g, Point2d p, Vector2d v)
		{
			Vector2d n = v.Rotate90();
			for ( int i = 0; i < 3; i++ )
			{
				// Three ticks 70 apart along the bar, each extending 70 either side.
				g.DrawLine(p +n*70, p -n*70);
				p += v*70;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void DrawSlantedTicks(Geometry g, Point2d p, Vector2d v)
		{
			p += v*30;
			// The tick direction adds v to the perpendicular, which slants the three ticks. They
			// start 30 in from the end.
			Vector2d n = v.Rotate90() +v;
			Point2d p0 = p +n*70, p1 = p -n*70;
			for ( int i = 0; i < 3; i++ )
			{
				g.DrawLine(p0, p1);
				p0 += v*70;
				p1 += v*70;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Draw(Geometry g)
		{
			// Capacity covers the vertices plus the extra hook points that AddStartEnd and
			// AddFinishEnd add.
			List<PolyPoint> pts = new List<PolyPoint>(points.Length +6);
			AddStartEnd(g, pts);
			for ( int i = 1; i < points.Length -1; i++ )
				pts.Add(new PolyPoint(points[i].Point));

			AddFinishEnd(g, pts);
			for ( int i = 0; i < points.Length -1; i++ )
			{
				MPT p0 = points[i], p1 = points[i+1];
				FeetInches length = GetSegmentLength(i);
				// The tag {0, i} matches the vertex grip data, so an edit of this length text
				// reaches ReceiveInput case 0 for segment i.
				g.EditText(new int[]{0, i});
				Snow.Geometry.DrawLineString(g, length.ToString(), p0.Point, p1.Point, lengthH, 30, 0.7);
			}
			g.DrawPolyline(pts, 30, false);

			int zhijH = DiameterTextHeight, nameH = nameTextH;
			g.DrawPolyline(new Point2d[]{BasePoint, HandlePoint, HandlePoint +new Vector2d(600, 0)}, 1, false);
			// The spec text sits below the leader shelf when a number is shown above it; otherwise
			// it is raised by the diameter height plus 30.
			Point3d t = (HandlePoint +(BarNumber != "" && nameTextH > 0 ?new Vector2d(50, -30) :new Vector2d(50, zhijH +30))).To3d();
			if ( g != null )
			{
				string ms = RebarSpec.RepString +(RemarkText == "" ?"" :ResourceStrings.Get(794) +RemarkText);
				g.EditText(new int[]{1});
				g.DrawString(ms, t, zhijH, 0, 0.7, 8);
			}
			if ( BarNumber != "" && nameTextH > 0 )
			{
				if ( g != null )
				{
					g.EditText(new int[]{2});
					g.DrawString(BarNumber, (HandlePoint +new Vector2d(50, 30)).To3d(), nameH, 0, 0.7, 0);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void AddStartEnd(Geometry g, List<PolyPoint> pts)
		{
			// Codes 7–9 keep the plain vertex and draw extra marks. Codes 1–6 replace the first
			// vertex with hook points.
			int ti = HookCodes &0xf;
			if ( ti == 0 )
			{
				pts.Add(new PolyPoint(points[0].Point));
				return;
			}

			Point2d p = points[0].Point;
			Vector2d v = (points[1].Point -p).Normal();
			if ( ti > 6 )
			{
				pts.Add(new PolyPoint(points[0].Point));
				if ( ti == 7 )
					DrawPerpendicularTicks(g, p, v);
				else if ( ti == 8 )
					DrawSlantedTicks(g, p, v);
				else if ( ti == 9 )
					DrawStraightEnd(g, p, v);
				return;
			}

			Vector2d v1 = v.Rotate90();
			int dnxl = 1;
			// Codes 4–6 reuse the shapes of 1–3, with v1 passed through R() and dnxl negated in
			// the PolyPoint second argument.
			if ( ti > 3 )
			{
				v1 = v1.R();
				ti -= 3;
				dnxl = -1;
			}
			// Shapes 2 and 3 start 70 along the bar, so points[0] itself is not in the outline for
			// those codes.
			p = ti == 1 ?p :p +v*70;

			switch ( ti )
			{
			case 1:
				// The hook points are added from the free tip toward the bar, so the outline runs
				// continuously into the interior vertices.
				pts.Add(new PolyPoint(p +v1*150));
				pts.Add(new PolyPoint(points[0].Point));
				return;

			case 2:
				pts.Add(new PolyPoint(p +v*30 +v1*200));
				pts.Add(new PolyPoint(p -v*50 +v1*120, 0.6745 *dnxl));
				pts.Add(new PolyPoint(p));
				return;

			case 3:
				pts.Add(new PolyPoint(p +v*70 +v1*140));
				pts.Add(new PolyPoint(p +v1*140, dnxl));
				pts.Add(new PolyPoint(p));
				return;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void AddFinishEnd(Geometry g, List<PolyPoint> pts)
		{
			int ti = HookCodes >>4;
			if ( ti == 0 )
			{
				pts.Add(new PolyPoint(points[points.Length -1].Point));
				return;
			}

			PolyPoint p0 = new PolyPoint(points[points.Length -1].Point);
			PolyPoint p1 = new PolyPoint(points[points.Length -2].Point);
			Point2d p = p0.Point();
			// v points from the last vertex back toward the previous one, so the finish hooks
			// mirror the start hooks.
			Vector2d v = (p1.Point() -p).Normal();
			if ( ti > 6 )
			{
				pts.Add(new PolyPoint(points[points.Length -1].Point));
				if ( ti == 7 )
					DrawPerpendicularTicks(g, p, v);
				else if ( ti == 8 )
					DrawSlantedTicks(g, p, v);
				else if ( ti == 9 )
					DrawStraightEnd(g, p, v);
				return;
			}

			Vector2d v1 = v.Rotate90();
			int dnxl = 1;
			if ( ti > 3 )
			{
				v1 = v1.R();
				ti -= 3;
				dnxl = -1;
			}
			// Shifts the join point 70 inward only for shapes 2 and 3 and only when p1.C is 0.
			p = p1.C == 0 &&ti != 1 ?p +v*70 :p;

			switch ( ti )
			{
			case 1:
				// Points are added from the bar outward, the reverse of AddStartEnd, so the
				// outline keeps one direction.
				pts.Add(p0);
				pts.Add(new PolyPoint(p -v1*150));
				return;

			case 2:
				pts.Add(new PolyPoint(p, 0.6745 *dnxl));
				pts.Add(new PolyPoint(p -v*50 -v1*120));
				pts.Add(new PolyPoint(p +v*30 -v1*200));
				return;

			case 3:
				pts.Add(new PolyPoint(p, dnxl));
				pts.Add(new PolyPoint(p -v1*140));
				pts.Add(new PolyPoint(p +v*70 -v1*140));
				return;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void GetGripPoints(List<Grip> grips)
		{
			for ( int i = 0; i < points.Length; i++ )
				grips.Add(new Grip(points[i].Point, new int[]{0, i}));

			grips.Add(new Grip(HandlePoint, new int[]{1}));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void MoveGripPoints(Grip g, Vector3d offset)
		{
			int[] vs = (int[])g.Data;
			switch ( vs[0] )
			{
			case 0:
				Point2d p = g.Point.To2d() +offset.To2d();
				// The first vertex has no predecessor, so its neighbour points[1] is used. Both
				// snap tests then compare against the same vertex.
				Point2d p0 = (vs[1] == 0 ?points[1] :points[vs[1] -1]).Point;
				if ( vs[1] < points.Length -1 )
				{
					Point2d p1 = points[vs[1] +1].Point;
					// A coordinate within 30 of a neighbour snaps to it. The previous-vertex test
					// runs last, so it wins when both neighbours are close.
					if ( Math.Abs(p1.X - p.X) <= 30 )
						p.X = p1.X;

					if ( Math.Abs(p1.Y - p.Y) <= 30 )
						p.Y = p1.Y;
				}

				if ( Math.Abs(p0.X - p.X) <= 30 )
					p.X = p0.X;

				if ( Math.Abs(p0.Y - p.Y) <= 30 )
					p.Y = p0.Y;

				points[vs[1]].Point = p;
				MergeCollinearPoints();
				SetHandlePoint(HandlePoint);
				break;

			case 1:
				SetHandlePoint(HandlePoint +offset);
				break;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool ReceiveInput(string txt, object data)
		{
			int[] vs = (int[])data;
			switch ( vs[0] )
			{
			case 0:
				FeetInches? vm = FeetInches.Parse(txt, 0);
				if ( vm == null ) return false;
				FeetInches vm0 = GetSegmentLength(vs[1]);
				// An unchanged value returns false, so no edit is reported.
				if ( vm == vm0 ) return false;
				int f = 0;
				// A single value clears the stored length and becomes the target drawn length. A
				// pair stores the larger part and draws the smaller.
				if ( vm.Value.IsSingleValued() )
				{
					points[vs[1]].Length = 0;
					f = vm.Value.GetPart(0);
				}
				else
				{
					points[vs[1]].Length = (uint)vm.Value.Larger();
					f = vm.Value.Smaller();
				}
				Vector2d v = points[vs[1] + 1].Point - points[vs[1]].Point;
				int n = GeometryHelpers.RoundToOneDecimal(v.Length());
				// Example: a segment drawn at 1000 that is set to 1200 gives a 200 shift along the
				// segment, applied rigidly to every later vertex.
				v = v.Normal() *(f - n);
				OffsetPointsFrom(vs[1] +1, v);
				SetHandlePoint(HandlePoint);
				break;

			case 1:
				txt = JB.Replace(txt, true);
				SL_JB_ZJ? jb = SL_JB_ZJ.Extract(ref txt, false);
				if ( jb == null ) return false;
				RebarSpec = jb.Value;
				break;

			case 2:
				BarNumber = txt;
				break;
			}

			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Transform(Matrax3d m)
		{
			foreach ( MPT p in points )
                p.Point = p.Point.Transform(m);

			HandlePoint = HandlePoint.Transform(m);
			BasePoint = BasePoint.Transform(m);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void WriteFiele(SnowFile f)
		{
			base.WriteFiele(f);

			// A leading 0 byte that ReadFiele reads and discards. Both methods must keep this
			// field order.
			f.WriteByte(0);
			f.WriteObject<SL_JB_ZJ>(RebarSpec);
			f.WriteText(BarNumber, Encoding.UTF8);
			f.WriteText(RemarkText, Encoding.UTF8);
			f.WritePoint2d(HandlePoint);
			f.WritePoint2d(BasePoint);
			f.WriteInt32(TextHeights);
			f.WriteByte(HookCodes);
			f.WriteUInt16(LeftHookValue);
			f.WriteUInt16(RightHookValue);
			int num = points == null ?0 :points.Length;
			f.WriteInt32(num);
			if ( num == 0 )
				return;

			for ( int i = 0; i < num; i++ )
				points[i].Write(f);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ReadFiele(SnowFile f)
		{
			base.ReadFiele(f);

			f.ReadByte();
			RebarSpec = f.ReadObject<SL_JB_ZJ>();
			BarNumber = f.ReadText(Encoding.UTF8);
			RemarkText = f.ReadText(Encoding.UTF8);
			HandlePoint = f.ReadPoint2d();
			BasePoint = f.ReadPoint2d();
			TextHeights = f.ReadInt32();
			// Corrupt nibbles are forced to 0 so the getters and WriteToBook never index past
			// EndTypeNames.
			HookCodes = NormalizeHookCodes(f.ReadByte());
			LeftHookValue = f.ReadUInt16();
			RightHookValue = f.ReadUInt16();
			int count = f.ReadInt32();
			// A negative count is rejected before any list is built.
			if ( count < 0 )
				throw new InvalidDataException();

			List<MPT> list = new List<MPT>();
			for ( int i = 0; i < count; i++ )
				list.Add(f.ReadObject<MPT>());

			points = list.ToArray();
		}

		static byte NormalizeHookCodes(byte codes)
		{
			int l = codes &0xf, r = codes >>4;
			// Example: 0xE3 gives l = 3 and r = 14. Since 14 is not below 13, r becomes 0 and the
			// result is 0x03.
			if ( l >= EndTypeNames.Length ) l = 0;
			if ( r >= EndTypeNames.Length ) r = 0;
			return (byte)(l |(r <<4));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void OffsetPointsFrom(int i, Vector2d v)
		{
			for ( int ii = i; ii < points.Length; ii++ )
				points[ii].Point += v;

			MergeCollinearPoints();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void MergeCollinearPoints()
		{
			if ( points.Length == 2 )
				return;

			List<MPT> list = points.ToList();
			int i = 1;
			// The first and last vertices are never removed. Only interior vertex i is tested
			// against its neighbours.
			while ( i < list.Count -1 )
			{
				MPT p0 = list[i -1];
				MPT p1 = list[i];
				Vector2d v = p1.Point -p0.Point;
				// Vertex i merges if it lies within 5 of its predecessor.
				bool merge = GeometryHelpers.IsCloseTo2d(p0.Point, p1.Point, 5);
				if ( !merge )
				{
					MPT p2 = list[i +1];
					Vector2d v1 = (p2.Point -p1.Point).Normal();
					// Otherwise it merges when the segments into and out of it are nearly parallel
					// (absolute dot product at least 0.997, so a reversal counts) and the outgoing
					// segment strays no more than 5 sideways.
					merge = Math.Abs(v.Normal() *v1) >= 0.997 && Math.Abs((p2.Point -p1.Point) *v.Normal().Rotate90()) <= 5;
				}
				if ( merge )
				{
					// When either merged segment has a stored length, the predecessor stores their
					// sum, each side using its stored value or else its drawn length.
					if ( p0.Length != 0 || p1.Length != 0 )
						p0.Length = (uint)GeometryHelpers.RoundToOneDecimal((p0.Length != 0 ? p0.Length : v.Length()) + (p1.Length != 0 ? p1.Length : (list[i +1].Point -p1.Point).Length()));

					// The post-decrement cancels the i++ below, so the vertex that slides into
					// slot i is tested next.
					list.RemoveAt(i--);
				}
				i++;
			}
			points = list.ToArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void WriteToBook(BookOutput fj)
		{
			fj.Start();
			fj.SLJBZJ = RebarSpec;
			fj.Name = BarNumber;
			fj.BeiZhu = RemarkText;
			{
				int i = 0;
				for ( i = 0; i < points.Length; i++ )
				{
					bool isLast = i == points.Length -1;
					MPT p = points[i];
					fj.AddPoint(p.Point.X, p.Point.Y, 0);
					if ( i == 0 )
					{
						// Only the first and last vertices get end names, without the type-9
						// number. Interior vertices get an empty end.
						if ( (HookCodes &0xf) > 0 )
							fj.AddJentou(EndTypeNames[HookCodes &0xf], 0);
						else
							fj.AddJentou("", 0);
					}
					else if ( isLast )
					{
						if ( (HookCodes >>4) > 0 )
							fj.AddJentou(EndTypeNames[HookCodes >>4], 0);
						else
							fj.AddJentou("", 0);
					}
					else
					{
						fj.AddJentou("", 0);
					}
					if ( i > 0 )
					{
						// Each vertex after the first adds the two parts of the segment that ends
						// at it.
						FeetInches length = GetSegmentLength(i -1);
						fj.AddLength(length.GetPart(0), length.GetPart(1));
					}
				}
			}
			fj.End();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void OutBook(Editor t, BookOutput book, List<object> es)
		{
			for ( int i = 0; i < es.Count; i++ )
			{
				if ( es[i] is GangJinAuto )
				{
					((GangJinAuto)es[i]).WriteToBook(book);
					// Exported bars are taken out of es, and i-- keeps the index on the next
					// element, so other objects stay in the list.
					es.RemoveAt(i--);
				}
			}
		}
	}
}
