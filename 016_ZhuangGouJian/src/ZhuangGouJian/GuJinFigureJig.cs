/*
 * Rubber-bands a polyline while it is drawn: the last vertex follows the cursor and every earlier
 * one is fixed. PushVertex fixes the moving end and appends a new one.
 */
using Forming;
using Grand;
using System;
using System.Linq;

namespace ZhuangGouJian
{
    public class GuJinFigureJig : DrawJig
    {
        public VertexF[] Vertices;
        internal int LineWidth = 5;

        public GuJinFigureJig(Pointf pt)
        {
            Vertices = new VertexF[] { new VertexF(pt, 0f), new VertexF(pt, 0f) };
        }

        internal void PushVertex(Pointf a)
        {
            int i=0;
            while (i < Vertices.Length - 1)
            {
                // A point within 10 of a fixed vertex is ignored. The exception is vertex 0 once
                // there are more than two vertices, which lets the line close on its start.
                if (Vertices[i].Point.Equals(a, 10) && (Vertices.Length <= 2 || i != 0))
                    return;
                i++;
            }
            var pre = Vertices[Vertices.Length - 2];
            if (Math.Abs(pre.X - a.X) < 10)
                a.X = pre.X;
            if (Math.Abs(pre.Y - a.Y) < 10)
                a.Y = pre.Y;
            Vertices[Vertices.Length - 1] = new VertexF(a, 0f);
            // Starting from [(0,0),(0,0)], pushing (105,4) snaps Y and gives
            // [(0,0),(105,0),(105,0)].
            GeometryExtensions.GeometryHelpers.Append(ref Vertices, new VertexF(a, 0f));
        }

        public override void WorldDraw(Pointf pt, Monitor g)
        {
            var pre = Vertices[Vertices.Length - 2];
            if (Math.Abs(pre.X - pt.X) < 10)
                pt.X = pre.X;
            if (Math.Abs(pre.Y - pt.Y) < 10)
                pt.Y = pre.Y;
            Vertices[Vertices.Length - 1] = new VertexF(pt, 0f);
            g.SetColor(DrawingDefaults.DrawingSettings.ErrorColor);
            g.DrawPolyline(Vertices, LineWidth, false);
        }
    }
}
