/*
 * Draws and edits a closed outline figure held in an OutlineShape, and finds where a line between
 * two points meets its segments. The constructor or Rebuild simplifies the outline and computes
 * the segments. Draw lazily caches the outline polyline and an axis end point. Grip moves edit or
 * insert boundary points and refresh the owning list once the drag ends. ClearCache must follow
 * any outline change so those caches are rebuilt; Rebuild does this before recomputing segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Forming;
using Grand;
using Snowe;
using PolygonLayout;
using CrosshairOverlays;
using App.Geometry.Extensions;

namespace GalriLio
{
	public class KuangFigure : Figure, IFileObject
	{
		/// <summary>
		/// Returns null when the figure is not attached to a document; callers such as Draw check
		/// for this.
		/// </summary>
		internal FigureList GetEntityList()
		{
			return Doc == null ? null : (FigureList)Doc.Entitys;
		}

		public KuangFigure()
		{
			segments = null;
			outlinePoints = null;
			axisEnd = null;
			base.Color = VerClass.ExtensionGreen;
		}


		public KuangFigure(Pointf[] pts, MenKanType mkType)
		{
			segments = null;
			outlinePoints = null;
			axisEnd = null;
			base.Color = VerClass.ExtensionGreen;

			// Rebuild runs right away, so segments are ready before the first Draw.
			Outline = new OutlineShape(pts, mkType, 300, 250);
			Rebuild();
		}

		protected override void Draw(Monitor g)
		{
			FigureList fl = GetEntityList();
			if (fl != null && !fl.IsExporting)
			{
				// The axis runs from the origin to the farthest boundary coordinate. Side values
				// up to Right use X and the others use Y. Right and Top flip it negative, so a
				// point at |X|=800 gives (-800,0) for Right.
				if (axisEnd == null)
				{
					int sign = 1;
					if (fl.Side <= MenKanType.Right)
					{
						if (fl.Side == MenKanType.Right)
							sign = -1;
						axisEnd = new Pointf(sign * Outline.BoundaryPoints.Max(p => Math.Abs(p.Position.X)), 0);
					}
					else
					{
						if (fl.Side == MenKanType.Top)
							sign = -1;
						axisEnd = new Pointf(0, sign * Outline.BoundaryPoints.Max(p => Math.Abs(p.Position.Y)));
					}
				}
				g.SetColor(VerClass.ShadowColor);
				g.DrawLine(new Pointf(0, 0), axisEnd.Value);
			}

			g.SetColor(Color.Gold);
			g.DrawLine(Outline.BoundaryPoints[2].Position, Outline.BoundaryPoints[3].Position);

			// The cached polyline runs from point 4 to the end and then wraps to points 0 and 1.
			// It leaves open the 1–2 and 3–4 gaps, which get break lines, and the 2–3 edge, which
			// is drawn in gold.
			if (outlinePoints == null)
			{
				outlinePoints = new List<Pointf>();
				for (int k = 4; k < Outline.BoundaryPoints.Length; k++)
				{
					outlinePoints.Add(Outline.BoundaryPoints[k].Position);
				}
				outlinePoints.Add(Outline.BoundaryPoints[0].Position);
				outlinePoints.Add(Outline.BoundaryPoints[1].Position);
			}

			g.DrawPolyline(outlinePoints, 1, false);
			g.DrawPolyline(BuildBreakLine(Outline.BoundaryPoints[3].Position, Outline.BoundaryPoints[4].Position), 1, false);
			g.DrawPolyline(BuildBreakLine(Outline.BoundaryPoints[1].Position, Outline.BoundaryPoints[2].Position), 1, false);

			// Segments are only shown on screen, never while exporting, and only when Rebuild has
			// filled them.
			if (segments == null || segments.Length==0)
				return;

			if (fl != null && fl.IsExporting)
				return;

			g.SetColor(Color.Green);
			for (int i = 0; i < segments.Length; i++)
			{
				g.DrawLine(segments[i].Start, segments[i].End);
			}
		}

		/// <summary>
		/// For a=(0,0), b=(1000,0), v=(-1,0) and the points run (-100,0), (450,0), then a ±40
		/// zigzag at 480 and 520, then (550,0), (1100,0). The line overshoots each end by 100.
		/// </summary>
		List<Pointf> BuildBreakLine(Pointf a, Pointf b)
		{
			Vectorf v = a - b;
			float len = v.Length();
			v = v.Normal();

			List<Pointf> ps = new List<Pointf>();
			ps.Add(a + v * 100);
			ps.Add(a - v * len * 0.45f);
			ps.Add(a - v * len * 0.48f + v.R90 * 40);
			ps.Add(a - v * len * 0.52f - v.R90 * 40);
			ps.Add(a - v * len * 0.55f);
			ps.Add(b - v * 100);
			return ps;
		}

		protected override void GetGrips(List<Grip> gs)
		{
			// Points before index 6 get no grips. Grip data is {kind, index, figure}: kind 0 moves
			// vertex i, and kind 1 at the midpoint of edge i-1→i inserts a point at i.
			for (int i = 6; i < Outline.PointCount(); i++)
			{
				gs.Add(new Grip(Outline.BoundaryPoints[i].Position, new object[] { 0, i, this }, false));
				gs.Add(new CrosshairOverlay(Outline.BoundaryPoints[i - 1].Position.Middle(Outline.BoundaryPoints[i].Position),
					new object[] { 1, i, this }));
			}

			// The closing edge from the last point back to 0 uses index PointCount, which MoveGrip
			// treats as an append.
			gs.Add(new CrosshairOverlay(Outline.BoundaryPoints[0].Position.Middle(Outline.BoundaryPoints.Last().Position), new object[] { 1, Outline.PointCount(), this }));
		}

		protected override void MoveGrip(Grip gp, Vectorf v)
		{
			Pointf p = gp.Point + v;
			object[] pp = (object[])(gp.Data);
			int index = (int)pp[1];
			int mX = 10;
			BPoint pre = Outline.BoundaryPoints[index - 1];
			// A move compares against both neighbours of the vertex. An insert compares against
			// the edge's own endpoints, and the index wraps to 0 past the end.
			int afterIndex = (int)pp[0] == 1 ? index : index + 1;
			BPoint after = Outline.BoundaryPoints[afterIndex >= Outline.PointCount() ? 0 : afterIndex];
			// Each coordinate within 10 units of a neighbour's coordinate snaps to it, giving
			// horizontal and vertical alignment.
			if (Math.Abs(p.X - pre.Position.X) < mX)
				p.X = pre.Position.X;
			if (Math.Abs(p.Y - pre.Position.Y) < mX)
				p.Y = pre.Position.Y;
			if (Math.Abs(p.X - after.Position.X) < mX)
				p.X = after.Position.X;
			if (Math.Abs(p.Y - after.Position.Y) < mX)
				p.Y = after.Position.Y;

			Vectorf v2 = (after.Position - pre.Position).Normal();
			Vectorf v3 = p - pre.Position;
			// A point within 10 units of the pre→after line is projected onto it, so the new
			// vertex lies on that line.
			if (Math.Abs(v3*v2.R90) < mX)
			{
				p = pre.Position + v2 * (v2 * v3);
			}

			switch ((int)pp[0])
			{
				case 0:
					BPoint bb = Outline.BoundaryPoints[index];
					bb.Position = p;
					Outline.BoundaryPoints[index] = bb;
					break;
				case 1:
					BPoint aa = new BPoint(p, 45);
					if (index == Outline.PointCount())
						GeometryHelpers.AppendItem(ref Outline.BoundaryPoints, aa);
					else
						GeometryHelpers.InsertAtIndex(ref Outline.BoundaryPoints, index, aa);
					break;
			}

			// The figure list is refreshed only when the drag ends (the final move reaches gp.Entity
			// itself, the intermediate ones a preview clone).
			if (gp.Entity == this)
			{
				GetEntityList().RefreshFigures(false);
			}
		}

		internal void Rebuild()
		{
			if (Outline == null)
				return;

			Outline.SimplifyOutline();
			ClearCache();

			segments = Outline.GetSegments();
		}

		Segment[] segments;

		/// <summary>
		/// Returns the first segment that is not nearly parallel to v and has point a within 2
		/// units of its line. The point must also lie more than 1 unit inside either end.
		/// </summary>
		Segment? FindSegmentAt(Pointf a, Vectorf v)
		{
			for (int i = 0; i < segments.Length; i++)
			{
				Segment s = segments[i];
				Vectorf v1 = s.End - s.Start;
				Vectorf v2 = v1.Normal();

				if (Math.Abs(v2 * v) > 0.9997)
					continue;
				Vectorf v3 = a - s.Start;
				if (Math.Abs(v2.R90 * v3) > 2)
					continue;
				double dis = v3 * v2;
				if (dis < 1)
					continue;
				if (dis > v1.Length() - 1)
					continue;

				return s;
			}
			return null;
		}

		/// <summary>
		/// Finds the segments under a and b and projects the second onto the first. It returns the
		/// overlap clamped to the first segment, or null when the overlap is under 10 units.
		/// Example: s1 (0,0)→(100,0) and s2 (30,50)→(150,50) give (30,0),(100,0).
		/// </summary>
		internal Pointf[] TrimToGap(Pointf a, Pointf b)
		{
			if (segments == null)
				Rebuild();

			Vectorf v = (b - a).Normal();
			Segment? s1 = FindSegmentAt(a, v);
			if (s1 == null)
				return null;

			Segment? s2 = FindSegmentAt(b, v);
			if (s2 == null)
				return null;

			Pointf aa = s2.Value.Start;
			Pointf bb = s2.Value.End;

			Pointf o = s1.Value.Start;
			v = s1.Value.End - o;
			Vectorf va = bb - aa;
			Vectorf vaR = v.Normal();
			// The second segment is reversed when it points against the first, so daA ≤ daB is the
			// normal case.
			if (vaR * va.Normal() < 0)
			{
				aa = s2.Value.End;
				bb = s2.Value.Start;
			}

			float len = vaR * v;
			float daA = vaR * (aa - o);
			float daB = vaR * (bb - o);
			if (daA > len - 10)
				return null;

			if (daB < 10)
				return null;

			daA = Math.Max(0, daA);
			daB = Math.Min(len, daB);
			return new Pointf[] { 
				o + vaR * daA,
				o + vaR * daB };
		}

		/// <summary>
		/// Draw rebuilds the outline and axis caches lazily, but segments come back only through
		/// Rebuild or TrimToGap.
		/// </summary>
		internal void ClearCache()
		{
			segments = null;
			outlinePoints = null;
			axisEnd = null;
		}

		List<Pointf> outlinePoints;
		Pointf? axisEnd;

		#region Stream
		public override void WriteFile(FStream f)
		{
			base.WriteFile(f);
			((ArrayStream)f).WriteByte(0);
			f.WriteObject(Outline);
		}

		public override void ReadFile(FStream f)
		{
			base.ReadFile(f);
			((ArrayStream)f).ReadByte();
			Outline = f.ReadObject<OutlineShape>();
		}

		public void Read(IReadObject f)
		{
			this.ReadFile((FStream)f);
		}

		public void Write(IWriteObject f)
		{
			this.WriteFile((FStream)f);
		}

		internal OutlineShape Outline;
		#endregion
	}
}
