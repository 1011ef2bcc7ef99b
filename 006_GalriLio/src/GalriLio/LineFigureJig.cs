/*
 * A rubber-band polyline jig. The last vertex floats with the cursor: AddVertex fixes it in place
 * and adds a new floating one, and WorldDraw moves it and draws the line in red. Both snap the
 * point to horizontal or vertical when it is within 10 units of the last fixed vertex.
 */
using System;
using System.Collections.Generic;
using Forming;
using Snow;
using Grand;

namespace GalriLio
{
	public class LineFigureJig:Forming.DrawJig
	{
		public VertexF[] Vertices;
		public LineFigureJig(Pointf pt):base()
		{
			// Starts as two copies of the start point: one fixed vertex and one floating vertex.
			Vertices=new VertexF[2]{new VertexF(pt, 0.0f), new VertexF(pt, 0.0f)};
		}
		
		internal void AddVertex(Pointf a)
		{
			// A click within 10 units of a fixed vertex is ignored. The first vertex is the
			// exception once there are more than two vertices, so the figure can return to its
			// start.
			for (int i=0; i<this.Vertices.Length-1;i++) {
				if (Vertices[i].Point.Equals(a, 10d)) {
					if (Vertices.Length > 2 && i == 0)
						continue;
					return;
				}
			}
			var v1=this.Vertices[Vertices.Length-2];
			if (Math.Abs(v1.X-a.X)<10.0f)
				a.X=v1.X;
			if (Math.Abs(v1.Y-a.Y)<10.0f)
				a.Y=v1.Y;
			this.Vertices[Vertices.Length-1]=new VertexF(a, 0.0f);
			
			// Adds a copy of the point, which becomes the new floating vertex.
			var p=new List<VertexF>(this.Vertices);
			p.Add(new VertexF(a, 0.0f));
			this.Vertices=p.ToArray();
		}
		
		public override void WorldDraw(Pointf pt, Monitor g)
		{
			var vtmp=this.Vertices[Vertices.Length-2];
			if (Math.Abs(vtmp.X-pt.X)<10.0f)
				pt.X=vtmp.X;
			if (Math.Abs(vtmp.Y-pt.Y)<10.0f)
				pt.Y=vtmp.Y;
			// Each draw overwrites only the floating vertex, and the polyline is drawn open.
			Vertices[Vertices.Length-1]=new VertexF(pt, 0.0f);
			g.SetColor(VerClass.PrimaryRed);
			g.DrawPolyline(this.Vertices, 1.0f, false);
		}
	}
}
