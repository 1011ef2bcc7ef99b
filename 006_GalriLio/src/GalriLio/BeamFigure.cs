/*
 * Wraps a PlateProfile as a document figure that can be drawn and edited. UpdateVertices caches
 * the profile outline as vertices, which Draw strokes and GetGrips reads. Each grip carries an
 * object[] {kind, index} tag, and MoveGrip switches on it to move a corner, the dimension anchor
 * or a bend state. MoveGrip then rebuilds the vertices and reapplies the label shift. ReceiveInput
 * sends edited text back into the profile, and WriteFile and ReadFile pass the figure through an
 * FStream.
 */
using System.Collections.Generic;
using Forming;
using Grand;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.Geometry.Extensions;
using PlateProfiles;

namespace GalriLio
{
    public class BeamFigure : Figure, IFileObject
    {
        /// <summary>
        /// Profile that holds the geometry, bends and label texts; ReadFile replaces it with a
        /// fresh instance.
        /// </summary>
        internal PlateProfile Beam;

        /// <summary>
        /// Cached outline from ComputeProfilePoints; it goes stale after a profile change until
        /// UpdateVertices runs again.
        /// </summary>
        private VertexF[] vertices;

        /// <summary>
        /// Null while the figure has no document, and Draw then skips the dimension line and texts.
        /// </summary>
        internal FigureList DocumentEntities() { return Doc == null ? null : (FigureList)Doc.Entitys; }

        public BeamFigure() { Beam = null; vertices = null; Color = VerClass.PrimaryRed; }

        internal BeamFigure(PlateProfile data)
        {
            Beam = null;
            vertices = null;
            Beam = data;
            Color = VerClass.PrimaryRed;
            UpdateVertices();
        }

        protected override void Draw(Monitor g)
        {
            g.SetColor(Color);
            if (vertices != null)
                g.Around(vertices, 0, 0, 5f, 8f);

            // The dimension line and texts are drawn only inside a document and not while
            // exporting, so export output carries just the outline.
            if (DocumentEntities() != null && !DocumentEntities().IsExporting)
            {
                Point2d[] a = Beam.GetDimensionLine();
                g.SetColor(VerClass.NeutralGray);
                g.DrawLine(GeometryHelpers.ToPointf(a[0]), GeometryHelpers.ToPointf(a[1]));
                g.SetColor(VerClass.WarningRed);

                // Each SetEdit comes before the text it tags; the model text sits 30 units along Y
                // from the dimension midpoint, and the label sits 120 units along Y at 60 below
                // MaxTextHeight.
                g.SetEdit(Beam.GetLabelText());
                Pointf e = GeometryHelpers.ToPointf(a[0].Mid(a[1]));
                g.DrawText(Beam.GetLabelText(), e + Vectorf.YAxis * 30f, (float)VerClass.MaxTextHeight, 0f, 1, 1f);
                g.SetEdit(Beam.Label);
                g.DrawText(Beam.Label, e + Vectorf.YAxis * 120f, (float)(VerClass.MaxTextHeight - 60), 0f, 1, 1f);
            }
        }

        protected override bool ReceiveInput(string edit, string value)
        {
            // An edit key equal to the current label means the label was edited; any other key is
            // taken as model text, and the label is then realigned.
            if (edit == Beam.Label)
            {
                Beam.Label = value;
                return true;
            }
            else
            {
                Beam.SetModelText(value);
                Beam.AlignLabel(false);
                return true;
            }
        }

        protected override void GetGrips(List<Grip> gs)
        {
            VertexF b;
            Vectorf a;
            // Grip tags are {kind, index}: kind 0 for the four corners, 2 for the start and end
            // bend circles, and 1 for the dimension anchor, matching the cases in MoveGrip.
            for (int f = 0; f < 4; f++)
            {
                gs.Add(new Grip(Beam.GetCorner(f), new object[] { 0, f }, false));
            }

            // Unit perpendicular of the start edge; when the bend is 0, the circle grip is pushed
            // 30 units along it away from the first vertex.
            var e = Beam.GetCorner(0) - Beam.GetCorner(1);
            e = e.Normal();
            a = e.R90;
            // Reads vertices directly, so UpdateVertices must have run first.
            b = vertices[0];
            if (Beam.GetStartBend() == 0)
            {
                b += a * 30f;
            }

            gs.Add(new CircleGrips.CircleGrip(new Pointf(b.X, b.Y), Beam.GetCorner(0), a, new object[] { 2, 0 }));

            b = vertices.Last();
            e = Beam.GetCorner(2) - Beam.GetCorner(3);
            e = e.Normal();
            a = e.R90;
            if (Beam.GetEndBend() == 0)
            {
                b += a * 30f;
            }

            gs.Add(new CircleGrips.CircleGrip(new Pointf(b.X, b.Y), Beam.GetCorner(3), a, new object[] { 2, 1 }));


            Point2d[] c = Beam.GetDimensionLine();
            gs.Add(new Grips.PointGrip(GeometryHelpers.ToPointf(c[0]), new object[] { 1, 0 }));
        }

        protected override void MoveGrip(Grip gp, Vectorf v)
        {
            Pointf a = gp.Point + v;
            object[] b = (object[])gp.Data;
            int e = (int)b[1];
            // Defaults to the current dimension start, so only kind 1 changes the label shift
            // applied at the end.
            Pointf f = GeometryHelpers.ToPointf(Beam.GetDimensionLine()[0]);

            switch ((int)b[0])
            {
                case 0:
                    var g = Beam.GetCorner(e);
                    Beam.MoveCorner(e, a);
                    // A move that shrinks either side of the bounds below 10 is undone and returns
                    // before the vertices are rebuilt.
                    if (Beam.GetBounds().Width < 10 || Beam.GetBounds().Height < 10)
                    {
                        Beam.MoveCorner(e, g);
                        return;
                    }
                    break;
                case 1:
                    f = a;
                    break;
                case 2:
                    var i = (CircleGrips.CircleGrip)gp;
                    // Projects the drag onto the grip direction: beyond ±20 it picks bend -1 or 1,
                    // so m = 25 gives 1 and m = -5 gives 0.
                    double m = (a - i.Anchor) * i.Direction;
                    int o = 0;
                    if (m < -20)
                        o = -1;
                    else if (m > 20)
                        o = 1;

                    if (e == 0)
                        Beam.SetStartBend(o);
                    else
                        Beam.SetEndBend(o);
                    break;
            }
            // Passes false to AlignLabel, while the data constructor passes true.
            UpdateVertices(false);
            Beam.SetLabelShift(f.X, f.Y);
        }

        internal void DrawGuide(Monitor a)
        {
            Point2d[] b = Beam.GetDimensionLine();

            // The guide runs from the label anchor to the dimension start when FacesRight is set,
            // otherwise to its end.
            Pointf e = GeometryHelpers.ToPointf(Beam.GetLabelAnchor());
            a.DrawLine(e, Beam.FacesRight ? GeometryHelpers.ToPointf(b[0]) : GeometryHelpers.ToPointf(b[1]));
        }

        internal void UpdateVertices(bool a = true)
        {
            var b = Beam.ComputeProfilePoints(null);
            vertices = b.Select(c => new VertexF(c.X, c.Y)).ToArray();
            Beam.AlignLabel(a);
        }

        public override void WriteFile(FStream f)
        {
            base.WriteFile(f);
            ((ArrayStream)f).WriteByte((byte)0);
            Beam.ReadFrom(f);
        }

        public override void ReadFile(FStream f)
        {
            base.ReadFile(f);
            ((ArrayStream)f).ReadByte();
            Beam = new PlateProfile();
            Beam.WriteTo(f);
        }

        /// <summary>
        /// Read and Write serve the IFileObject interface by casting to FStream; any other stream
        /// type throws InvalidCastException.
        /// </summary>
        public void Read(IReadObject f)
        {
            ReadFile((FStream)f);
        }

        public void Write(IWriteObject f)
        {
            WriteFile((FStream)f);
        }
    }
}
