/*
 * Shows one GuJinMiddle polyline with a label line and editable text, and lets the user reshape it
 * through grips. Draw outlines the polyline and, unless the parent list is printing, adds the
 * label line and the text at its midpoint. The text is registered as an edit; ReceiveInput stores
 * what is typed and repositions the label. GetGrips and MoveGrip share a data convention: {0,
 * index} for a node grip and {1} for the label grip. The figure is saved as a leading byte
 * followed by the polyline and read back in that order.
 */
using Forming;
using Grand;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZhuangGouJian
{
    public class GuJinFigure : Figure, IFileObject
    {
        internal CiviFigureList ParentList;
        internal GuJinMiddle Polyline;

        /// <summary>
        /// Polyline stays null here until ReadFile assigns it.
        /// </summary>
        public GuJinFigure()
        {
            Polyline = null;
            Color = DrawingDefaults.DrawingSettings.ErrorColor;
        }

        public GuJinFigure(Pointf[] pts, string bh = null)
        {
            Polyline = null;
            Polyline = new GuJinMiddle(pts);
            if (!string.IsNullOrEmpty(bh))
                Polyline.SetText(bh);
            Color = DrawingDefaults.DrawingSettings.ErrorColor;
        }

        protected override void Draw(Monitor g)
        {
            g.SetColor(Color);
            g.DrawPolyline(Polyline.BuildPoints(), 5f, false);

            // With IsPrint set on the owning list, only the outline is drawn, without the
            // label line or text.
            if (ParentList != null && ParentList.IsPrint)
                return;

            Point2d[] p2ds1 = Polyline.GetLabelEnds();
            g.SetColor(DrawingDefaults.DrawingSettings.GridColor);
            g.DrawLine(GeometryUtils.GeometryHelpers.ToPointf(p2ds1[0]), GeometryUtils.GeometryHelpers.ToPointf(p2ds1[1]));
            Pointf pLine = GeometryUtils.GeometryHelpers.ToPointf(p2ds1[0].Mid(p2ds1[1]));
            g.SetColor(DrawingDefaults.DrawingSettings.WarningColor);
            g.SetEdit(Polyline.GetText());
            g.DrawText(Polyline.GetText(), pLine + Vectorf.YAxis * 15, 
                (float)DrawingDefaults.DrawingSettings.DefaultTextHeight, 0, 1, 1);
            return;
        }

        protected override bool ReceiveInput(string edit, string value)
        {
            Polyline.SetText(value);
            Polyline.Reposition(false);
            return true;
        }

        protected override void GetGrips(List<Grip> gs)
        {
            for (int i = 0; i < Polyline.Nodes.Length; i++)
            {
                // Each node grip carries the positions of the previous and next nodes, left null
                // at the two ends of the polyline.
                object[] objs = new object[2];
                if (i > 0)
                    objs[0] = Polyline.Nodes[i - 1].ToPointf();
                if (i < Polyline.Nodes.Length - 1)
                    objs[1] = Polyline.Nodes[i + 1].ToPointf();
                gs.Add(new StringInputGripShapes.TextGrip(Polyline.Nodes[i].ToPointf(), objs, new object[] { 0, i }));
            }
            Point2d[] p2ds1 = Polyline.GetLabelEnds();
            // The single label grip sits on the first label end.
            gs.Add(new BareGripShapes.Point3DGrip(GeometryUtils.GeometryHelpers.ToPointf(p2ds1[0]), new object[] { 1 }));
            return;
        }
        protected override void MoveGrip(Grip gp, Vectorf v)
        {
            Pointf p = gp.Point + v;
            object[] objs = (object[])gp.Data;
            // pp starts at the current label end. SetLabelOffset below runs for both grip kinds,
            // so moving a node leaves the label where it is.
            Pointf pp = GeometryUtils.GeometryHelpers.ToPointf(Polyline.GetLabelEnds()[0]);
            switch (objs[0] as int?)
            {
                case 0:
                    int j = (int)objs[1];
                    // Node 0 has no predecessor, so it snaps to node 1 instead. Each axis snaps
                    // separately when within 15 units of that node.
                    Markers.AnnotatedPoint g = j > 0 ? Polyline.Nodes[j - 1] : Polyline.Nodes[1];
                    if (Math.Abs(p.X - g.X) < 15)
                        p.X = g.X;
                    if (Math.Abs(p.Y - g.Y) < 15)
                        p.Y = g.Y;
                    Polyline.Nodes[j] = new Markers.AnnotatedPoint(p.X, p.Y);
                    break;
                case 1:
                    pp=p;
                    break;
            }
            Polyline.SetLabelOffset(pp.X, pp.Y);
            Polyline.Reposition(false);
        }

        internal void DrawClosingLine(Monitor g)
        {
            Point2d[] ends = Polyline.GetLabelEnds();
            Pointf anchor = GeometryUtils.GeometryHelpers.ToPointf(Polyline.GetAnchor());
            // The line runs from the anchor to the first label end when LabelOnRight is set,
            // otherwise to the second.
            g.DrawLine(anchor, Polyline.LabelOnRight ? GeometryUtils.GeometryHelpers.ToPointf(ends[0]) : GeometryUtils.GeometryHelpers.ToPointf(ends[1]));
        }

        internal void CollectVertices(List<Markers.AnnotatedPoint> vertices)
        {
            vertices.AddRange(Polyline.Nodes);
        }

        public override void WriteFile(FStream f)
        {
            // ReadFile skips this byte before reading the polyline, so both methods must keep the
            // same order.
            f.WriteByte(0);
            f.WriteObject<GuJinMiddle>(Polyline);
        }

        public override void ReadFile(FStream f)
        {
            f.ReadByte();
            Polyline = f.ReadObject<GuJinMiddle>();
        }

        public void Read(IReadObject f)
        {
            // Read and Write assume the passed object is an FStream; casting any other object
            // throws.
            ReadFile((FStream)f);
        }

        public void Write(IWriteObject f)
        {
            WriteFile((FStream)f);
        }

        internal void InsertVertex(Pointf p, int index)
        {
            Polyline.InsertNode(p.X, p.Y, index);
        }

        internal bool IsSameShape(GuJinFigure other)
        {
            // The style fields and node count are compared before the loop, so indexing the other
            // node array stays in range. The label text is not compared.
            if (Polyline.LabelOnRight != other.Polyline.LabelOnRight)
                return false;
            if (Polyline.Style != other.Polyline.Style)
                return false;
            if (Polyline.Nodes.Length != other.Polyline.Nodes.Length)
                return false;
            if (Polyline.StartMarker != other.Polyline.StartMarker)
                return false;
            if (Polyline.EndMarker != other.Polyline.EndMarker)
                return false;
            if (Polyline.Offset != other.Polyline.Offset)
                return false;
            int count = Polyline.Nodes.Length;
            for (int i = 0; i < count; i++)
            {
                if (!Polyline.Nodes[i].HasSameEntries(other.Polyline.Nodes[i]))
                    return false;
            }
            return true;
        }
    }
}
