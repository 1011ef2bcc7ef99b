/*
 * Draws Monitor geometry into a CAD document's model space. Each coordinate is shifted by the X, Y
 * offset, and each entity gets the current Color, which starts at 7 and is changed by SetColor for
 * later entities. Bulge arcs are turned into centre, radius and angles, and FillCircle reuses the
 * bulge polyline path. Around, SetEdit and DrawPath draw nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Forming;
using Grand;
using System.Drawing;
using System.Windows.Forms;
using Grand.CAD;
using System.Drawing.Drawing2D;

namespace PillarProject
{
    class ComOutToCad : Monitor
    {
        AcadDocument Doc;
        internal double X, Y;
        int Color = 7;
        internal ComOutToCad(AcadDocument doc, double x, double y)
        {
            this.Doc = doc;
            X = x;
            Y = y;
        }
        public override void DrawLine(Pointf sp, Pointf ep)
        {
            this.DrawLine(sp.X, sp.Y, ep.X, ep.Y);
        }
        public override void DrawLine(Pointf sp, Vectorf n)
        {
            this.DrawLine(sp.X, sp.Y, sp.X + n.X, sp.Y + n.Y);
        }
        public override void DrawLine(float x1, float y1, float x2, float y2)
        {
            // The offset is added here, so callers pass coordinates relative to X, Y.
            AcadEntity entity = Doc.ModelSpace.AddLine(X + x1, Y + y1, X + x2, Y + y2);
            entity.Color = Color;
        }

        public override void Around(IList<VertexF> pts, int swg, int ewg, float r, float w)
        {
         
        }
        public override void DrawArc(Arcf arc)
        {
            Grand.Point2d p = new Grand.Point2d(X + arc.Center.X, Y + arc.Center.Y);
            AcadEntity entity = Doc.ModelSpace.AddArc(p, arc.Radius, arc.SAngle, arc.EAngle);
            entity.Color = Color;
        }
        public override void DrawArc(Pointf sp, Pointf ep, float bulge)
        {
            // T is 2b/(1-b²), the tangent of half the arc's sweep. oo is half the chord, and the
            // centre sits oo/T from the chord midpoint along its normal. For example, a bulge of
            // 0.5 on a chord of 10 gives T of 1.333 and an offset of 3.75, so the radius is
            // sqrt(25+14.06) = 6.25.
            double T = (2 * bulge) / (1 - Math.Pow(bulge, 2));
            Vectorf n = (ep - sp).Normal();
            Single oo = n * (ep - sp) * 0.5f;
            Vectorf bigZn = oo / (float)T * n.Rotate(Math.PI / 2);
            Pointf center = sp + oo * n + bigZn;
            // For a bulge of 1 with a chord of 10, T is infinite, so the offset is zero and the
            // centre is the chord midpoint with radius 5.
            double radius = Math.Sqrt(Math.Pow(oo, 2) + Math.Pow(bigZn.Length(), 2));
            double sangle = (sp - center).Angle();
            double eangle = (ep - center).Angle();
            Grand.Point2d p = new Grand.Point2d(X + center.X, Y + center.Y);
            AcadEntity entity = Doc.ModelSpace.AddArc(p, radius, sangle, eangle);
            entity.Color = Color;
        }
        public override void DrawPolyline(IList<Pointf> pts, float w, bool closed)
        {
            Grand.Point2d[] ps = pts.Select(p => new Grand.Point2d(X + p.X, Y + p.Y)).ToArray();
            AcadEntity entity = Doc.ModelSpace.AddLightWeightPolyline(ps);
            entity.Color = Color;
            entity.ConstantWidth = w;
            entity.Closed = closed;
        }
        public override void DrawPolyline(IList<VertexF> pts, float w, bool closed)
        {
            Grand.Point2d[] ps = pts.Select(p => new Grand.Point2d(X + p.X, Y + p.Y)).ToArray();
            AcadEntity entity = Doc.ModelSpace.AddLightWeightPolyline(ps);
            for (int i = 0; i < pts.Count; i++)
            {
                // Vertex i of the polyline is pts[i], because ps keeps list order. Zero bulges
                // stay straight segments.
                if (pts[i].Bulge != 0f) { entity.SetBulge(i, pts[i].Bulge); }
            }
            entity.Color = Color;
            entity.ConstantWidth = w;
            entity.Closed = closed;
        }
        public override void DrawText(string text, Pointf pt, float size, float angle = 0, int alignment = 0, float xscale = 1)
        {
            AcadEntity entity = Doc.ModelSpace.AddText(text, new Grand.Point2d(X + pt.X, Y + pt.Y), size);
            entity.Color = Color;
            entity.ScaleFactor = xscale;
            // The low two bits of alignment give the horizontal mode. Bit 4 sets vertical mode 2,
            // and otherwise bit 8 sets 3. Alignment 5, for example, gives horizontal 1 and
            // vertical 2.
            entity.HorizontalAlignment = alignment & 3;
            if ((alignment & 4) == 4) { entity.VerticalAlignment = 2; }
            else if ((alignment & 8) == 8) { entity.VerticalAlignment = 3; }
            // The alignment point is set only for non-default alignment. With 0, the insertion
            // point alone places the text.
            if (alignment != 0) { entity.TextAlignmentPoint = new Grand.Point2d(X + pt.X, Y + pt.Y); }
            // The angle is negated before it is stored as the entity's rotation.
            entity.Rotation = -angle;
        }
        public override void DrawText2(string text, Pointf pt, float size, int alignment = 0)
        {
            Grand.CAD.AcadEntity entity = Doc.ModelSpace.AddText(text, new Grand.Point2d(X + pt.X, Y + pt.Y), size);
            entity.Color = Color;
            entity.HorizontalAlignment = alignment & 3;
            // The bits map one step lower than in DrawText: 4 gives 1, 8 gives 2, and neither
            // gives 0. No scale, rotation or alignment point is set.
            if ((alignment & 4) == 4) { entity.VerticalAlignment = 1; }
            else if ((alignment & 8) == 8) { entity.VerticalAlignment = 2; }
            else { entity.VerticalAlignment = 0; }
        }
        public override void FillCircle(Pointf pt, float r)
        {
            VertexF[] vs = new VertexF[2];
            // Two half-circle vertices, each with bulge 1 and placed r/2 either side of the
            // centre, form a closed circle of radius r/2. A width of r then covers from the centre
            // out to r. For r = 4, the vertices sit at ±2 and the width of 4 fills a disc of
            // radius 4.
            vs[0] = new VertexF(new Pointf(pt.X - r * 0.5, pt.Y), 1f);
            vs[1] = new VertexF(new Pointf(pt.X + r * 0.5, pt.Y), 1f);
            DrawPolyline(vs, r, true);
        }
        public override void SetColor(Color color)
        {
            // Only entities drawn after this call take the new colour.
            this.Color = AcadUtility.GetTrueColor(color);
        }
        public override void SetEdit(string v)
        {

        }

        public override void DrawPath(GraphicsPath path)
        {
 
        }
    }
}
