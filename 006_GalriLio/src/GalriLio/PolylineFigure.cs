/*
 * Draws a polyline figure whose geometry lives in a StructureLine, with a gray ruler line and an
 * editable red label, and lets the user reshape it through grips. GetGrips tags each grip with
 * data that MoveGrip later reads back: {0, i} for vertex i, {1} for the first end point. Vertex
 * drags snap to a neighbour and are undone if they would make the shape too small. Every move ends
 * by re-anchoring the StructureLine.
 */
using System;
using System.Collections.Generic;
using Grand;
using Forming;
using System.Linq;
using StructureLines;
using App.Geometry.Extensions;
using App.Editing.Constraints;
using Grips;

namespace GalriLio
{
    public class PolylineFigure : Figure, IFileObject
    {
        internal StructureLine polylineData;

        VertexF[] GetVertexs()
        {
            return polylineData.Vertices.Select(F => new VertexF(F.X, F.Y)).ToArray();
        }

        internal FigureList GetEntityList()
        {
            // A figure not yet attached to a document has no entity list, so Draw skips the ruler
            // and label.
            if (Doc == null)
                return null;
            return (FigureList)Doc.Entitys;
        }

        public PolylineFigure()
        {
            polylineData = null;
            Color = VerClass.PrimaryRed;
        }

        public PolylineFigure(Pointf[] pts, StructModel baseStruct)
        {
            polylineData = null;
            polylineData = new StructureLine(pts, baseStruct);
            Color = VerClass.PrimaryRed;
            polylineData.SetTruss(true);
        }

        protected override void Draw(Monitor g)
        {
            g.SetColor(Color);
            // The vertices are copied into a new VertexF array on every draw.
            g.Around(GetVertexs(), (int)polylineData.StartKind, (int)polylineData.EndKind, 5f, 8f);

            //标尺线
            if (GetEntityList() != null && !GetEntityList().IsExporting)
            {
                var rd = polylineData.EndPoints;

                g.SetColor(VerClass.NeutralGray);
                g.DrawLine(GeometryHelpers.ToPointf(rd[0]), GeometryHelpers.ToPointf(rd[1]));

                var mp = GeometryHelpers.ToPointf(polylineData.TextLocation);
                // The leader runs from the text location to the first end point when IsForward is
                // set, otherwise to the second.
                var dis = polylineData.IsForward ? GeometryHelpers.ToPointf(rd[0]) : GeometryHelpers.ToPointf(rd[1]);
                g.DrawLine(mp, dis);

                g.SetColor(VerClass.WarningRed);
                g.SetEdit(polylineData.Label);
                // The label sits 30 units along the Y axis from the midpoint of the two end
                // points.
                g.DrawText(polylineData.Label, GeometryHelpers.ToPointf(rd[0].Mid(rd[1])) + Vectorf.YAxis * 30f,
                    (float)VerClass.MaxTextHeight, 0f, 1, 1f);
            }
        }

        protected override bool ReceiveInput(string edit, string value)
        {
            // The edit name is ignored; any input replaces the label.
            polylineData.Label = value;
            polylineData.SetTruss(false);
            return true;
        }

        protected override void GetGrips(List<Grip> gs)
        {
            for (int i = 0; i < polylineData.Vertices.Length; i++)
            {
                object[] obs = new object[2];
                if (i > 0)
                    obs[0] = polylineData.Vertices[i - 1];
                if (i < polylineData.Vertices.Length - 1)
                    obs[1] = polylineData.Vertices[i + 1];
                // The neighbour slots stay null at the two ends of the polyline.
                gs.Add(new ConstrainedGrip(polylineData.Vertices[i], obs, new object[] { 0, i }));
            }

            var rd = polylineData.EndPoints;
            gs.Add(new PointGrip(GeometryHelpers.ToPointf(rd[0]), new object[] { 1 }));
        }

        protected override void MoveGrip(Grip gp, Vectorf v)
        {
            Pointf pt = gp.Point + v;
            object[] obs = (object[])gp.Data;
            // Read before any vertex changes, so a vertex drag re-anchors at the current first end
            // point.
            Pointf rd = GeometryHelpers.ToPointf(polylineData.EndPoints[0]);

            switch ((int)obs[0])
            {
                case 0:
                    int index = (int)obs[1];
                    // Vertex 0 snaps against vertex 1, which needs at least two vertices. Example:
                    // a drag to X=103 next to a neighbour at X=110 differs by 7, under 15, so X
                    // becomes 110.
                    Pointf lpt = index > 0 ? polylineData.Vertices[index - 1] : polylineData.Vertices[1];
                    if (Math.Abs(pt.X - lpt.X) < 15)
                        pt.X = lpt.X;
                    if (Math.Abs(pt.Y - lpt.Y) < 15)
                        pt.Y = lpt.Y;
                    Pointf pt2 = polylineData.Vertices[index];

                    polylineData.Vertices[index] = pt;
                    // If the move would make the bounds narrower or shorter than 10, the old point
                    // is restored and the method returns before re-anchoring.
                    if (polylineData.Bounds.Width < 10 || polylineData.Bounds.Height < 10)
                    {
                        polylineData.Vertices[index] = pt2;
                        return;
                    }
                    break;
                case 1:
                    // The end-point grip moves only the anchor, not the vertices.
                    rd = pt;
                    break;
            }

            polylineData.SetAnchor(rd.X, rd.Y);
            // The polygon is rebuilt only when the drag ends (the final move reaches gp.Entity itself,
            // the intermediate ones a preview clone).
            if (gp.Entity == this)
                polylineData.SetTruss(false);
        }

        internal void DrawNothing(Monitor a)
        {
        }

        public override void WriteFile(FStream f)
        {
            base.WriteFile(f);
            // The single byte written here is the one ReadFile skips.
            f.WriteByte(0);
            polylineData.ReadFrom(f);
        }

        public override void ReadFile(FStream f)
        {
            base.ReadFile(f);
            f.ReadByte();
            polylineData = new StructureLine();
            polylineData.WriteTo(f);
        }

        public void Read(IReadObject f)
        {
            // The cast throws InvalidCastException for any reader that is not an FStream.
            ReadFile((FStream)f);
        }

        public void Write(IWriteObject f)
        {
            WriteFile((FStream)f);
        }
    }
}
