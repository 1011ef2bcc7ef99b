/*
 * Previews a polyline in one of two modes. In mode 0, each WorldDraw replaces Vertices with a
 * closed five-vertex rectangle spanning the anchor and the passed point. Other modes keep a
 * growing list whose last vertex follows the passed point, snapped to the previous vertex's X or Y
 * when within 10 units. A LineWidth of 1 is drawn with DrawPolyline; any other width uses Around.
 */
using System;
using System.Windows.Forms;
using Snowe;
using Etable;
using Forming;
using Grand;
using GalriLio;
using App.Geometry.Extensions;
using System.Drawing;

namespace PolylineJigs
{
	class PolylineJig : DrawJig
	{
		public VertexF[] Vertices;

		/// <summary>
		/// Begins with two copies of the point: a fixed first vertex and a movable last vertex.
		/// </summary>
		public PolylineJig(Pointf point, int mode)
		{
			this.Vertices = new VertexF[]
			{
				new VertexF(point, 0f),
				new VertexF(point, 0f)
			};
			this.Mode = mode;
			this.anchorPoint = point;
		}

		internal void AddVertex(Pointf point)
		{
			for (int i = 0; i < this.Vertices.Length - 1; i++)
			{
				// Rejects a point within 10 of any fixed vertex. The exception is the first vertex
				// once three or more vertices exist, which lets the path return to its start.
				if (this.Vertices[i].Point.Equals(point, 10.0))
				{
					if (this.Vertices.Length <= 2 || i != 0)
					{
						return;
					}
				}
			}
			VertexF vertexF = this.Vertices[this.Vertices.Length - 2];
			if (Math.Abs(vertexF.X - point.X) < 10f)
			{
				point.X = vertexF.X;
			}
			if (Math.Abs(vertexF.Y - point.Y) < 10f)
			{
				point.Y = vertexF.Y;
			}
			// Pins the movable vertex at the new point, then appends a fresh copy that becomes the
			// next movable vertex.
			this.Vertices[this.Vertices.Length - 1] = new VertexF(point, 0f);
			GeometryHelpers.AppendItem<VertexF>(ref this.Vertices, new VertexF(point, 0f));
		}

		public override void WorldDraw(Pointf pointf, Monitor monitor)
		{
			if (this.Mode == 0)
			{
				Pointf anchor = this.anchorPoint;
				double num = anchor.X;
				Pointf pointf2 = pointf;
				double x = pointf2.X;
				Pointf anchor2 = this.anchorPoint;
				double num2 = anchor2.Y;
				Pointf pointf3 = pointf;
				double y = pointf3.Y;
				// Orders the values so that num and num2 hold the minimum X and Y, and x and y
				// hold the maximum.
				if (num > x)
				{
					x = num;
					num = pointf2.X;
				}
				if (num2 > y)
				{
					y = num2;
					num2 = pointf3.Y;
				}
				this.Vertices = new VertexF[]
				{
					new VertexF(num, y),
					new VertexF(num, num2),
					new VertexF(x, num2),
					new VertexF(x, y),
					new VertexF(num, y)
				};
			}
			else
			{
				VertexF vertexF = this.Vertices[this.Vertices.Length - 2];
				if (Math.Abs(vertexF.X - pointf.X) < 10f)
				{
					pointf.X = vertexF.X;
				}
				if (Math.Abs(vertexF.Y - pointf.Y) < 10f)
				{
					pointf.Y = vertexF.Y;
				}
				this.Vertices[this.Vertices.Length - 1] = new VertexF(pointf, 0f);
			}
			monitor.SetColor(VerClass.PrimaryRed);
			if (this.LineWidth == 1)
			{
				monitor.DrawPolyline(this.Vertices, (float)this.LineWidth, false);
			}
			else
			{
				monitor.Around(this.Vertices, 3, 3, 5f, 8f);
			}
		}

		internal int LineWidth = 5;

		internal int Mode = 0;

		private Pointf anchorPoint;
	}
}
