/*
 * Models a straight structural member between two points, with a cross-section, end-connection
 * types, two signed perpendicular offsets and a text label with a leader. The offsets are stored
 * as shorts measured along the member's turned unit direction, and editing handles from Collect
 * read and write the endpoints and offset midpoints through EndpointHandle. BuildPanels spaces
 * FigureModel panels along the line between the two offset midpoints at Section.Rank intervals.
 * Label placement derives LabelOffset from leaderOffset through UpdateLabelPlacement and
 * FindNearestPoint. ReadFrom and WriteTo write and read the same field sequence, which Clone
 * relies on to copy through a stream.
 */
using Grand;
using App.Geometry.Extensions;
using System;
using System.Collections.Generic;

namespace StructuralMembers
{
    internal class StructuralMember : Persistence.IPointCollector, Shapes.IStreamSerializer
    {
		internal GalriLio.StructModel Section;
		internal GalriLio.NDuanType StartConnection;
		internal GalriLio.NDuanType EndConnection;
		internal Pointf StartPoint;
		internal Pointf EndPoint;
		/// <summary>
		/// Set by SetStartOffset to zero or more; SetEndOffset keeps endOffset at zero or less, and
		/// Mirror preserves both signs.
		/// </summary>
		private short startOffset;
		private short endOffset;
		/// <summary>
		/// Filled only by BuildPanels, and not written by ReadFrom, so a Clone copy starts with
		/// null panels.
		/// </summary>
		internal FigureLayouts.FigureModel[] panels;
		/// <summary>
		/// Relative to the bounds midpoint, recomputed by UpdateLabelPlacement as the nearest point
		/// on the member minus that midpoint.
		/// </summary>
		internal Vector2d LabelOffset;
		/// <summary>
		/// Also relative to the bounds midpoint; it fixes where the leader starts in
		/// GetLeaderPoints.
		/// </summary>
		private Vector2d leaderOffset;
		internal bool LabelOnRight;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
		internal Pointf StartOffsetMidpoint()
		{
			// Midpoint of the member moved sideways by startOffset along the turned unit
			// direction, so an offset of 0 gives the plain midpoint.
			Vectorf direction = EndPoint - StartPoint;
			Pointf middle = StartPoint + direction * 0.5f;
			return middle + direction.Normal().R90 * (float)startOffset;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
		internal void SetStartOffset(Pointf point)
		{
			Vectorf normal;
			double distance;
			Vectorf direction = EndPoint - StartPoint;
			direction = direction.Normal();
			normal = direction.R90;
			// The dot product with the unit normal is the signed perpendicular distance; measuring
			// from StartPoint equals measuring from the midpoint, since both lie on the member
			// line. This keeps the stored offset consistent with StartOffsetMidpoint.
			distance = (point - StartPoint) * normal;
			// Points on the negative side clamp to zero, so the start offset never goes negative
			// through this path.
			if (distance < 0d)
				startOffset = 0;
			else
				startOffset = (short)GeometryHelpers.RoundToTenth(distance);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
		internal Pointf EndOffsetMidpoint()
		{
			Vectorf direction = EndPoint - StartPoint;
			Pointf middle = StartPoint + direction * 0.5f;
			return middle + direction.Normal().R90 * (float)endOffset;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
		internal void SetEndOffset(Pointf point)
		{
			Vectorf normal;
			double distance;
			Vectorf direction = EndPoint - StartPoint;
			direction = direction.Normal();
			normal = direction.R90;
			distance = (point - StartPoint) * normal;
			// Mirror image of SetStartOffset: points on the positive side clamp to zero, keeping
			// endOffset at zero or below.
			if (distance > 0d)
				endOffset = 0;
			else
				endOffset = (short)GeometryHelpers.RoundToTenth(distance);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
		internal string LabelText()
		{
			return Section.RepString;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
		internal void SetSectionName(string name)
		{
			// Reparses the full name but carries over the current Note, so Section must not be
			// null here.
			Section = GalriLio.StructModel.ParseFull(name, Section.Note);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal Bound2d GetBounds()
        {
            // Bounds span only the two endpoints; their midpoint is the reference point for both
            // label offsets.
            return new Bound2d(GeometryHelpers.ToPoint2dExact(StartPoint), GeometryHelpers.ToPoint2dExact(EndPoint));
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal VertexF[] GetEndpointVertices()
        {
            return new VertexF[]
            {
                new VertexF(StartPoint.X, StartPoint.Y),
                new VertexF(EndPoint.X, EndPoint.Y)
            };
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
		internal Point2d GetLabelAnchor()
		{
			return GetBounds().MPoint + LabelOffset;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
		internal Point2d[] GetLeaderPoints()
		{
			// The leader is horizontal: it starts at the bounds midpoint plus leaderOffset and
			// runs right by label length times DefaultTextSize, so a 4-character label gives a
			// leader 4 × DefaultTextSize long.
			Point2d? center = new Point2d?(GetBounds().MPoint);
			Point2d leaderStart = center.Value + leaderOffset;
			Point2d leaderEnd = leaderStart + Vector2d.XAxis * (double)LabelText().Length * (double)GalriLio.VerClass.DefaultTextSize;
			return new Point2d[]
			{
				leaderStart,
				leaderEnd
			};
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
		internal Point2d[] GetLabelSegment()
		{
			Point2d[] leader = GetLeaderPoints();
			// The label grows away from the member: rightward from the leader's left end, or
			// leftward from its right end.
			Vector2d direction = LabelOnRight ? Vector2d.XAxis : new Vector2d(-1d, 0d);
			Point2d origin = leader[LabelOnRight ? 0 : 1];
			// Length is 40 units per character, so a 5-character label gives a 200-unit segment.
			double length = 40 * LabelText().Length;
			Point2d target = origin + direction * length;
			// Both branches return the points in left-to-right order.
			if (LabelOnRight)
				return new Point2d[]
				{
					origin,
					target
				};
			else
				return new Point2d[]
				{
					target,
					origin
				};
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public StructuralMember()
        {
            // Defaults to 135-degree connections at both ends, zero offsets, no panels and the
            // label on the right.
            Section = new GalriLio.StructModel();
            StartConnection = GalriLio.NDuanType.Degrees135;
            EndConnection = GalriLio.NDuanType.Degrees135;
            startOffset = 0;
            endOffset = 0;
			panels = null;
			LabelOffset = default(Vector2d);
			leaderOffset = default(Vector2d);
			LabelOnRight = true;
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal StructuralMember(Pointf start, Pointf end, short offsetAtStart, short offsetAtEnd, GalriLio.StructModel section)
        {
            Section = new GalriLio.StructModel();
            StartConnection = GalriLio.NDuanType.Degrees135;
            EndConnection = GalriLio.NDuanType.Degrees135;
            startOffset = 0;
            endOffset = 0;
			panels = null;
			LabelOffset = default(Vector2d);
			leaderOffset = default(Vector2d);
			LabelOnRight = true;
			StartPoint = start;
			EndPoint = end;
			startOffset = offsetAtStart;
			endOffset = offsetAtEnd;
			// Stores the result of section.Copy() rather than the passed instance.
			Section = (GalriLio.StructModel)section.Copy();
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void UpdateLabelPlacement(bool resetLeader = false)
        {
            Bound2d bounds = GetBounds();
            // Skipped while both endpoints give an empty bound, leaving the label fields as they
            // were.
            if (bounds.IsEmpty)
                return;
            if (resetLeader)
                SetLabelPosition(bounds.X2 + 165.9588, bounds.Y2 + 255.27105712890625);
            Point2d[] leader = GetLeaderPoints();
            Point2d center = bounds.MPoint;
            Point2d leaderPoint = leader[0].Mid(leader[1]);
            // The side depends on whether the leader's midpoint is right of the member's midpoint;
            // the leader end nearer the member then becomes the target.
            LabelOnRight = leaderPoint.X > center.X;
            leaderPoint = LabelOnRight ? leader[0] : leader[1];
            Point2d nearest = FindNearestPoint(GeometryHelpers.ToPointf(center), GeometryHelpers.ToPointf(leaderPoint));
            // Uses the point on the member nearest the chosen leader end, or the default point if
            // no segment produced a candidate.
            LabelOffset = nearest - center;
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Point2d FindNearestPoint(Pointf from, Pointf to)
        {
            NearestPointSearch search = new NearestPointSearch();
            search.Origin = to;
            // Normal5 is perpendicular to the line from the leader point toward the centre, so
            // ProcessSegment measures signed distance from that line.
            Vectorf direction = (from - search.Origin).Normal();
            search.Normal5 = direction.R90;
            search.latPt = default(Pointf);
            // -1 marks that no candidate has been recorded yet.
            search.latLen = -1d;
            Action<Pointf, Pointf> segmentHandler = new Action<Pointf, Pointf>(search.ProcessSegment);
            Forming.Around around = new Forming.Around((IList<Grand.VertexF>)GetEndpointVertices(), 0, 0, segmentHandler);
            // Every segment passed to the handler goes through ProcessSegment, which keeps the
            // candidate closest to Origin in latPt.
            around.Draw(4f);
            return GeometryHelpers.ToPoint2dExact(search.latPt);
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetLabelPosition(double x, double y)
        {
            // Stores the position relative to the current bounds midpoint, so the leader moves
            // with the member when its endpoints change.
            leaderOffset = new Point2d(x, y) - GetBounds().MPoint;
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WriteTo(FStream stream)
        {
            // Reads fields in exactly the order ReadFrom writes them; the leading byte is read and
            // discarded.
            stream.ReadByte();
            this.Section = stream.ReadObject<GalriLio.StructModel>();
            this.StartConnection = (GalriLio.NDuanType)stream.ReadByte();
            this.EndConnection = (GalriLio.NDuanType)stream.ReadByte();
            this.StartPoint = stream.ReadPointf();
            this.EndPoint = stream.ReadPointf();
            this.startOffset = stream.ReadInt16();
            this.endOffset = stream.ReadInt16();
            this.LabelOnRight = stream.ReadBool();
            this.leaderOffset = stream.ReadVector2d();
            this.LabelOffset = stream.ReadVector2d();
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReadFrom(FStream stream)
        {
            // Writes a leading zero byte, then Section and the remaining fields in the sequence
            // WriteTo reads back; connections are narrowed to one byte each.
            stream.WriteByte(0);
            stream.WriteObject<GalriLio.StructModel>(Section);
            stream.WriteByte((byte)StartConnection);
            stream.WriteByte((byte)EndConnection);
            stream.WritePointf(StartPoint);
            stream.WritePointf(EndPoint);
            stream.WriteInt16(startOffset);
            stream.WriteInt16(endOffset);
            stream.WriteBool(LabelOnRight);
            stream.WriteVector2d(leaderOffset);
            stream.WriteVector2d(LabelOffset);
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal StructuralMember Clone()
        {
			// Copies by serialising into a stream, rewinding to position 0, and reading into a
			// fresh instance, so any field left out of the stream sequence, such as panels, is not
			// copied.
			Snow.SnowFile stream = new Snow.SnowFile();
            ReadFrom(stream);
			stream.Position = 0L;
			StructuralMember copy = new StructuralMember();
            copy.WriteTo(stream);
            stream.Close();
            return copy;
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Clear()
		{
			// Afterwards, methods that read Section, such as LabelText, SetSectionName and
			// BuildPanels, need Section assigned again.
			Section = null;
			panels = null;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Bound2d GetSelectionBounds()
        {
            // Selection covers the leader as well as the member, so clicks on the label leader
            // also select it.
            Bound2d bounds = new Bound2d((IList<Point2d>)GetLeaderPoints());
            bounds.Add(GeometryHelpers.ToPoint2dExact(StartPoint));
            bounds.Add(GeometryHelpers.ToPoint2dExact(EndPoint));
            return bounds;
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Mirror(Pointf origin, Vectorf axis)
        {
            StartPoint = GeometryHelpers.ReflectAcrossLine(StartPoint, origin, axis);
            EndPoint = GeometryHelpers.ReflectAcrossLine(EndPoint, origin, axis);
            // Offsets are swapped and negated together, so startOffset stays zero or more and
            // endOffset zero or less, matching the setter clamps.
            short previousStart = (short)(-startOffset);
            startOffset = (short)(-endOffset);
            endOffset = previousStart;
            // Label placement is reset, since the old leader offset no longer matches the
            // reflected member.
            UpdateLabelPlacement(true);
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void BuildPanels(int[] codes, bool option)
        {
            int firstCode = codes[0];
            int secondCode = codes[1];
            // With four codes the last two are used; otherwise the first two, so codes needs at
            // least two entries.
            if (codes.Length == 4)
            {
                firstCode = codes[2];
                secondCode = codes[3];
            }
			Vectorf direction = EndOffsetMidpoint() - StartOffsetMidpoint();
			double length = direction.Length();
			// Length is truncated to int before dividing, and a remainder above half a Rank adds
			// one panel. For Rank 100, length 250 gives 2 panels and 260 gives 3; a length under
			// 50 gives none and leaves an empty array.
			int count = (int)length / Section.Rank;
			if ((length % Section.Rank) > Section.Rank * 0.5)
				count++;
			direction = direction.Normal();
			Vectorf member = EndPoint - StartPoint;
			// Each panel is a segment across the run, as long as the member itself and centred on
			// the run line.
			Pointf sideA = StartOffsetMidpoint() + direction.R90 * member.Length() * 0.5f;
			Pointf sideB = StartOffsetMidpoint() - direction.R90 * member.Length() * 0.5f;
            panels = new FigureLayouts.FigureModel[0];
			for (int index = 0; index < count; index++)
			{
				// Panels sit at whole multiples of Rank except the last, which is pinned to the
				// far end. For length 260 and Rank 100 the shifts are 0, 100 and 260.
				Vectorf shift = direction * (float)(index == count - 1 ? length : index * Section.Rank);
				FigureLayouts.FigureModel panel = new FigureLayouts.FigureModel(new Point2d[]
				{
					GeometryHelpers.ToPoint2dExact(sideA + shift),
					GeometryHelpers.ToPoint2dExact(sideB + shift)
				}, Section.ToKey(), option, firstCode, secondCode, (int)StartConnection, (int)EndConnection);
				GeometryHelpers.AppendItem(ref panels, panel);
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static StructuralMember TryCreate(Pointf start, Pointf end, Pointf startSide, Pointf endSide, string sectionName)
        {
            Vectorf direction = end - start;
            // Members shorter than 30 units are rejected.
            if (direction.Length() < 30f)
                return null;
            direction = direction.Normal();
            Vectorf normal = direction.R90;
            Vectorf toStartSide = startSide - start;
            Vectorf toEndSide = endSide - start;
            int offsetA = GeometryHelpers.RoundToTenth(toStartSide * normal);
            int offsetB = GeometryHelpers.RoundToTenth(toEndSide * normal);
            // Zero counts as positive, so a side point exactly on the line behaves like one on the
            // positive side.
            int signA = ((offsetA >= 0) ? 1 : (-1));
            int signB = ((offsetB >= 0) ? 1 : (-1));
            // The two side points must lie on opposite sides of the member line, otherwise nothing
            // is created.
            if (signA == signB || signA == signB && signA == 0)
                return null;
            // After the swap offsetA is the non-negative value, matching the sign rule for
            // startOffset. For example, distances -20 and 35 give signs -1 and 1, so startOffset
            // takes the rounded 35 side.
            if (signB > signA)
            {
                int swap = offsetA;
                offsetA = offsetB;
                offsetB = swap;
            }
            return new StructuralMember
            {
                StartPoint = start,
                EndPoint = end,
                startOffset = (short)offsetA,
                endOffset = (short)offsetB,
                Section = GalriLio.StructModel.ParseSimple(sectionName)
            };
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Collect(List<Points.OffsetPointSolver> points)
        {
            points.Add(new EndpointHandle(this, 0));
            points.Add(new EndpointHandle(this, 1));
            points.Add(new EndpointHandle(this, 2));
            points.Add(new EndpointHandle(this, 3));
        }
		private class EndpointHandle : Points.OffsetPointSolver
        {
			private StructuralMember owner;
			private int index;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal EndpointHandle(StructuralMember member, int handleIndex)
            {
                owner = null;
                index = 0;
                owner = member;
                index = handleIndex;
            }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal override Pointf ComputeTargetDistance()
            {
                if (index == 0)
                    return owner.StartPoint;
                else if (index == 1)
                    return owner.EndPoint;
                else if (index == 2)
                    return owner.StartOffsetMidpoint();
                else
                    return owner.EndOffsetMidpoint();
            }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal override void OnPointPlaced(Pointf point)
            {
                if (index == 0)
                    owner.StartPoint = point;
                else if (index == 1)
                    owner.EndPoint = point;
                else if (index == 2)
                    owner.SetStartOffset(point);
                else
                    owner.SetEndOffset(point);
            }
        }
		/// <summary>
		/// Holds the state for one FindNearestPoint call: Origin and Normal5 define the reference
		/// line, and latLen/latPt hold the best candidate found so far.
		/// </summary>
		private sealed class NearestPointSearch
		{
			public Vectorf Normal5;
			public Pointf Origin;
			public double latLen;
			public Pointf latPt;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public NearestPointSearch()
            {
            }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal void ProcessSegment(Pointf sv, Pointf ev)
			{
				// Signed distances of both segment ends from the line through Origin.
				float startSide = Normal5 * (sv - Origin);
				float endSide = Normal5 * (ev - Origin);
				// Equal distances mean the segment is parallel to the line, so it is skipped.
				if (startSide == endSide)
					return;
				// A ratio between 0 and 1 means the segment crosses the line at that fraction;
				// distances 2 and -6 give 0.25, a quarter of the way from sv.
				float ratio = startSide / (startSide - endSide);
				Pointf candidate = ev;
				if (ratio >= 0f && ratio <= 1f)
					candidate = sv + (ev - sv) * ratio;
				else if (ratio < 0f)
					candidate = sv;
				double distance = (candidate - Origin).Length();
                // Keeps the candidate closest to Origin; the first candidate is always accepted
                // because latLen starts at -1.
                if (latLen == -1d || latLen > distance)
                {
                    latLen = distance;
                    latPt = candidate;
                }
			}
		}
	}
}
