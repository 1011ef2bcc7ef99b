/*
 * Models an arc or circle as a segment between two points plus two coefficients: both set to 1
 * marks a full circle, and otherwise a nonzero one is read as a bulge. The factories turn Snow
 * arcs and circles into segments, GetCenter, GetCircle and GetBounds read the fields back, and
 * TryMerge joins two matching partial segments into a full circle.
 */
using System;
using System.Runtime.CompilerServices;
using Grand;

namespace ArcGeometry
{
	internal partial class ArcSegment : SegmentModel.Segment
	{
		// Fields
		internal double StartCoefficient;
		internal double EndCoefficient;
		internal double Radius;
		internal Point2d Center;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override Bound2d GetBounds()
		{
			Bound2d bounds = base.GetBounds();
			double halfLength = Length2 * 0.5;
			// Widens the base box by the points half of Length2 either side of the middle along
			// Perpendicular.
			bounds.Add(GetMiddle() + Perpendicular * halfLength);
			bounds.Add(GetMiddle() - Perpendicular * halfLength);
			return bounds;
		}

		/// <summary>
		/// Both coefficients must exceed 0.99 in magnitude, so one zeroed coefficient makes the
		/// segment partial.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool IsFullCircle() { return Math.Abs(StartCoefficient) > 0.99 && Math.Abs(EndCoefficient) > 0.99; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Circle2d? GetCircle()
		{
			if (!IsFullCircle()) return null;
			return new Circle2d(GetMiddle(), Length2 * 0.5);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ArcSegment CreateFromArc(Snow.AcArc2D arc)
		{
			double startAngle = arc.StartAngle;
			double endAngle = arc.EndAngle;
			ArcSegment segment = new ArcSegment(new Snow.AcCircle2D(arc.Center, arc.Radius));
			// Equal angles keep both coefficients 1, a full circle; e.g. start 0, end 1.5 gives
			// StartCoefficient 0 and EndCoefficient 1.
			if (startAngle > endAngle) segment.EndCoefficient = 0;
			if (endAngle > startAngle) segment.StartCoefficient = 0;
			return segment;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ArcSegment CreateWithBulge(Snow.AcArc2D arc)
		{
			double fullTurn = 6.2831852;
			Point2d end = arc.EndPoint;
			Point2d start = arc.StartPoint;
			Point2d mid = arc.MidPoint;
			double totalAngle = arc.TotalAngle;
			double bulge = 0;
			// E.g. when the else branch is taken, totalAngle π gives bulge tan(π/4) = 1.
			if ((end - start) % (mid - start) > 0)
				bulge = -Math.Tan((fullTurn - totalAngle) * 0.25);
			else
				bulge = Math.Tan(totalAngle * 0.25);

			ArcSegment segment = new ArcSegment(start, end, bulge, 0);
			// The four-argument constructor sets Center and Radius only when both coefficients are
			// 1, so they are copied from the arc here.
			segment.Center = arc.Center;
			segment.Radius = arc.Radius;
			return segment;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal ArcSegment(Point2d start, Point2d end, double startCoefficient, double endCoefficient) : base(start, end, false)
		{
			StartCoefficient = 0;
			EndCoefficient = 0;
			Radius = 0;
			Center = default(Point2d);
			StartCoefficient = startCoefficient;
			EndCoefficient = endCoefficient;
			// Exact equality: any other pair leaves Center default and Radius 0.
			if (startCoefficient == 1 && endCoefficient == 1)
			{
				Center = start.Mid(end);
				Radius = (start - Center).Length();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal ArcSegment(Point2d start, Point2d end, bool fullCircle) : base(start, end, false)
		{
			StartCoefficient = 0;
			EndCoefficient = 0;
			Radius = 0;
			Center = default(Point2d);
			if (fullCircle) StartCoefficient = EndCoefficient = 1;
			// Center and Radius come from the chord whether or not fullCircle is set.
			Center = start.Mid(end);
			Radius = (start - Center).Length();
		}

		/// <summary>
		/// A circle, as the full-circle segment across its horizontal diameter.
		/// </summary>
		internal ArcSegment(Snow.AcCircle2D circle) : this(circle.Center - Vector2d.XAxis * circle.Radius, circle.Center + Vector2d.XAxis * circle.Radius, true)
		{
		}

		/// <summary>
		/// The centre of the arc through the segment's ends with the bulge StartCoefficient (or
		/// EndCoefficient when the start has none), e.g. bulge 1 from (0,0) to (1000,0) gives
		/// (500,0). Without a bulge it is the centre the segment was built with.
		/// </summary>
		internal Point2d GetCenter()
		{
			double bulge = StartCoefficient != 0 ? StartCoefficient : EndCoefficient;
			if (bulge == 0) return Center;
			Arc2d? arc = Arc2d.CreatorArc(GetStart(), GetEnd(), bulge);
			// Falls back to the stored Center when CreatorArc yields no arc.
			return arc.HasValue ? arc.Value.Circle : Center;
		}

		/// <summary>
		/// The halves (0,1) and (1,0) made by CreateFromArc pass the coefficient checks; only this
		/// segment becomes full, and its Center and Radius and the other segment stay unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool TryMerge(ArcSegment other)
		{
			if (!BeamSettings.GeometryHelpers.IsNear2d(GetMiddle(), other.GetMiddle(), 10)) return false;
			if (Math.Abs(other.Radius - Radius) > 50) return false;
			if (StartCoefficient == other.StartCoefficient) return false;
			if (EndCoefficient == other.EndCoefficient) return false;
			StartCoefficient = EndCoefficient = 1;
			return true;
		}
	}
}
