/*
 * Draws a figure held in a LiJinJJMiddle body: two filled end nodes with dots between them spaced
 * by the style's JJ. Unless printing, it also draws a line between the body's endpoints and an
 * editable label. Grips move either node or the body's first endpoint, and every move reapplies
 * the body's offset and orientation. Persistence writes a marker byte, then the body.
 * MatchesGeometry compares two figures by nodes, style and flip.
 */
using System.Collections.Generic;
using Forming;
using Grand;
using Markers;
using GeometryUtils;
using DrawingDefaults;

namespace ZhuangGouJian
{

    public class LiJinJJFigure : Figure, IFileObject
    {
        internal CiviFigureList Constraints;
        internal LiJinJJMiddle Body;
        /// <summary>
        /// Steps from StartNode toward EndNode by JJ while more than 1.35 steps remain, so the last
        /// gap is between 0.35 and 1.35 steps. For a span of 1000 and JJ 200 the dots fall at 200,
        /// 400, 600 and 800, leaving 200. A span of 270 or less gets no dots.
        /// </summary>
        internal List<Pointf> ComputeTickPoints()
        {
            List<Pointf> ppfs = new List<Pointf>();
            int len = Body.Style.JJ;
            if (len <= 0) return ppfs;
            Pointf pf = Body.StartNode.ToPointf();
            Vectorf v = (Body.EndNode.ToPointf() - pf).Normal();
            // Projecting the span onto its own unit direction gives its length.
            double dis = v * (Body.EndNode.ToPointf() - pf);
            v *= len;
            while (dis > len * 1.35)
            {
                pf += v;
                ppfs.Add(pf);
                dis -= len;
            }
            return ppfs;
        }
        /// <summary>
        /// Body stays null here; ReadFile assigns it.
        /// </summary>
        public LiJinJJFigure() { Color = DrawingSettings.DimGray; }
        public LiJinJJFigure(Pointf s, Pointf e, string text = null)
        {
            Body = new LiJinJJMiddle(s, e);
            if (!string.IsNullOrEmpty(text)) Body.SetLabelText(text);
            Color = DrawingSettings.DimGray;
            Body.UpdateOrientation(true);
        }

        #region ===============【虚方法实现】=====================================
        protected override void Draw(Monitor g)
        {
            g.SetColor(Color);
            List<Pointf> Cts = ComputeTickPoints();
            for (int i = 0; i < Cts.Count; i++) g.FillCircle(Cts[i], 5);

            g.FillCircle(Body.StartNode.ToPointf(), 11);
            g.FillCircle(Body.EndNode.ToPointf(), 11);

            // With IsPrint set, only the dots and end nodes are drawn; the dimension line and label
            // are skipped. A null Constraints draws everything.
            if (Constraints != null && Constraints.IsPrint) return;

            g.SetColor(DrawingSettings.GridColor);
            Point2d[] lse = Body.GetEndpoints();
            g.DrawLine(GeometryHelpers.ToPointf(lse[0]), GeometryHelpers.ToPointf(lse[1]));
            Pointf mid = GeometryHelpers.ToPointf(lse[0].Mid(lse[1]));
            g.SetColor(DrawingSettings.WarningColor);
            g.SetEdit(Body.GetStyleName());
            g.DrawText(Body.GetLabelText(), mid + Vectorf.YAxis * 30, (float)DrawingSettings.DefaultTextHeight);
        }
        protected override void GetGrips(List<Grip> gs)
        {
            // Grip data is {figure, kind, index}. Kind 0 is a node, with index 0 for the start and
            // 1 for the end. Kind 1 is the body's first endpoint.
            gs.Add(new Grip(Body.StartNode.ToPointf(), new object[] { this, 0, 0 }));
            gs.Add(new Grip(Body.EndNode.ToPointf(), new object[] { this, 0, 1 }));
            gs.Add(new Grip(GeometryHelpers.ToPointf(Body.GetEndpoints()[0]), new object[] { this, 1 }));
        }
        protected override void MoveGrip(Grip gp, Vectorf v)
        {
            Pointf pt = gp.Point + v;
            object[] dt = (object[])gp.Data;
            // Defaults to the current first endpoint, so dragging a node keeps that endpoint in
            // place when the offset is reapplied.
            Pointf mid = GeometryHelpers.ToPointf(Body.GetEndpoints()[0]);
            switch ((int)dt[1])
            {
                case 0:
                    int idc = (int)dt[2];
                    if (idc == 0) Body.StartNode = (AnnotatedPoint)pt;
                    else Body.EndNode = (AnnotatedPoint)pt;
                    break;
                case 1:
                    mid = pt;
                    break;
            }
            Body.SetOffsetTo(mid.X, mid.Y);
            Body.UpdateOrientation(false);
        }
        protected override bool ReceiveInput(string edit, string value)
        {
            // The edit name is ignored, and any value becomes the label text.
            Body.SetLabelText(value);
            Body.UpdateOrientation(false);
            return true;
        }
        #endregion

        #region =============【方法】==============
        internal void DrawLin(Monitor a)
        {
            // IsFlipped picks the body endpoint that both lines start from: index 0 when set,
            // otherwise 1.
            Pointf c = GeometryHelpers.ToPointf(Body.GetEndpoints()[Body.IsFlipped ? 0 : 1]);
            a.DrawLine(c, Body.StartNode.ToPointf());
            a.DrawLine(c, Body.EndNode.ToPointf());
        }
        internal void CollectVertices(List<AnnotatedPoint> VertexS)
        {
            VertexS.Add(Body.StartNode);
            VertexS.Add(Body.EndNode);
        }

        #endregion

        #region =========【读写文件】================
        public override void WriteFile(FStream f)
        {
            // Only the marker byte and Body are written; Constraints is not persisted.
            f.WriteByte(0);
            Body.Write(f);
        }
        public override void ReadFile(FStream f)
        {
            f.ReadByte();
            Body = new LiJinJJMiddle();
            Body.Read(f);
        }
        public void Read(IReadObject f)
        {
            ReadFile((FStream)f);
        }

        public void Write(IWriteObject f)
        {
            WriteFile((FStream)f);
        }
        #endregion

        /// <summary>
        /// Checks stop at the first difference among the start node, end node, style and flip.
        /// </summary>
        internal bool MatchesGeometry(LiJinJJFigure a)
        {
            if (!Body.StartNode.HasSameEntries(a.Body.StartNode)) return false;
            if (!Body.EndNode.HasSameEntries(a.Body.EndNode)) return false;
            if (Body.Style != a.Body.Style) return false;
            if (Body.IsFlipped != a.Body.IsFlipped) return false;
            return true;
        }
    }

}
