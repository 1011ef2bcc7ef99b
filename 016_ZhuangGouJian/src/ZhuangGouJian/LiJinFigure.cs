/*
 * Defines a figure that wraps a LiJinMiddle model holding a list of annotated points. Each point
 * is drawn as a filled circle with a cross; outside preview, a label is also drawn at the middle
 * of the model's anchor line, together with that line. Grips cover every point, the anchor line's
 * first end (which moves the label offset) and an extra grip 30 units away from that end. Dragging
 * the extra grip appends a point, or when it is dropped back on the anchor end, spaces nearly
 * collinear points evenly. Text input is parsed into the model, which is then re-laid out. A jig
 * collects vertices by clicking, with a trailing vertex that follows the cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grand;
using Forming;
using System.Windows.Forms;
using DrawingDefaults;
using Markers;
using PlainGripShapes;

namespace ZhuangGouJian
{
    public class LiJinFigure : Figure, IFileObject
    {
        internal CiviFigureList Group;
        /// <summary>
        /// Stays null after the parameterless constructor until ReadFile assigns it.
        /// </summary>
        internal LiJinMiddle Model;

        #region Constructor
        public LiJinFigure()
        {
            this.Color = DrawingSettings.TextColor;
        }

        public LiJinFigure(Pointf[] p1, string text = null)
        {

            Model = new LiJinMiddle();
            this.Model.Points = p1.Select(F => new AnnotatedPoint(F.X, F.Y)).ToArray();

            // The spec is parsed only for non-empty text; the first layout passes true, whereas
            // later edits pass false.
            if (!string.IsNullOrEmpty(text))
                this.Model.ParseSpec(text);
            this.Color = DrawingSettings.TextColor;

            this.Model.RefreshLayout(true);

        }





        #endregion


        protected override void Draw(Monitor g)
        {
            foreach (var o0 in this.Model.Points)
            {
                g.SetColor(this.Color);
                // Circles have radius 11 and the cross arms extend 15 units each way.
                g.FillCircle(o0.ToPointf(), 11);
                g.SetColor(DrawingSettings.LightTextColor);
                g.DrawLine(o0.ToPointf() + Vectorf.XAxis * 15,
                            o0.ToPointf() - Vectorf.XAxis * 15);
                g.DrawLine(o0.ToPointf() + Vectorf.YAxis * 15,
                            o0.ToPointf() - Vectorf.YAxis * 15);
            }

            // While the preview is rendered (IsPrint), only the markers are drawn; the label and anchor line are skipped.
            if (this.Group != null
            && this.Group.IsPrint)
                return;
            var jo = this.Model.GetAnchorLine();
            var jx = GeometryUtils.GeometryHelpers.ToPointf(jo[0].Mid(jo[1]));
            g.SetColor(DrawingSettings.WarningColor);
            g.SetEdit(this.Model.GetLabelText());
            g.DrawText(this.Model.GetRepLabel(), jx + Vectorf.YAxis * 15, (float)DrawingSettings.DefaultTextHeight, 0, 1, 1);
            g.SetColor(DrawingSettings.GridColor);
            g.DrawLine(GeometryUtils.GeometryHelpers.ToPointf(jo[0]), GeometryUtils.GeometryHelpers.ToPointf(jo[1]));
        }




        protected override void GetGrips(List<Grip> gs)
        {
            for (int i = 0; i < this.Model.Points.Length; i++)
            {
                // Grip data is {this, kind, index}, with kind 0 for a point, 1 for the anchor end
                // and 2 for the add grip; the order differs from KuangFigure's.
                gs.Add(new Grip(this.Model.Points[i].ToPointf(), new object[] { this, 0, i }, false));
            }
            var jo = this.Model.GetAnchorLine();


            var jx = GeometryUtils.GeometryHelpers.ToPointf(jo[0]);


            gs.Add(new Grip(jx, new object[] { this, 1 }, false));

            gs.Add(new PointGrip(jx + Vectorf.YAxis * 30, new object[] { this, 2 }));
        }

        protected override void MoveGrip(Grip gp, Vectorf v)
        {
            var p = gp.Point + v;
            var vs = (object[])gp.Data;
            // Starts at the current anchor end, so point and add edits write the same label offset
            // back.
            var midd = GeometryUtils.GeometryHelpers.ToPointf(this.Model.GetAnchorLine()[0]);
            switch ((int)vs[1])
            {
                case 0:
                    int jk = (int)vs[2];
                    this.Model.Points[jk] = (AnnotatedPoint)p;
                    break;
                case 1:
                    midd = p;
                    break;
                case 2:
                    // Dropped within 5 units of the anchor end with more than two points, the grip
                    // redistributes the points; otherwise it appends p.
                    if (p.Equals(midd, 5) && this.Model.Points.Length > 2)
                    {
                        var v0 = this.Model.Points[0].ToPointf();

                        // Axis vy runs from point 0 to point 1 and vx is perpendicular to it; any
                        // point more than 5 units off the axis resets b and e and aborts.
                        var vy = (this.Model.Points[1].ToPointf() - v0).Normal();
                        var vx = vy.R90;

                        double b = 0.0, e = 0.0;
                        int c = this.Model.Points.Length;
                        for (int i = 1; i < c; i++)
                        {
                            Vectorf o10 = this.Model.Points[i].ToPointf() - v0;
                            if (Math.Abs(vx * o10) > 5) { b = 0; e = 0; break; }
                            double x5 = vy * o10;
                            // e tracks the largest and b the smallest projection relative to point
                            // 0, so b <= 0 <= e.
                            if (x5 > e) e = x5;
                            if (x5 < b) b = x5;
                        }
                        if (e != 0 || b != 0)
                        {
                            // For example, four points projecting to 0, 10, 40 and 30 give b=0,
                            // e=40 and spacing 40/3; they land at 0, 13.3, 26.7 and 40 by index,
                            // not sorted by projection.
                            var xde = (float)(e - b) / (c - 1);
                            this.Model.Points[0] = (AnnotatedPoint)(v0 + vy * (float)b);
                            this.Model.Points[c - 1] = (AnnotatedPoint)(v0 + vy * (float)e);

                            vy = (this.Model.Points[c - 1].ToPointf() - this.Model.Points[0].ToPointf()).Normal();
                            for (int i = 1; i < c - 1; i++)
                            {
                                this.Model.Points[i] = (AnnotatedPoint)(this.Model.Points[0].ToPointf() + vy * xde * i);
                            }

                            // This break leaves the switch, so the offset and layout are
                            // refreshed; the return below skips both and changes nothing.
                            break;
                        }

                        return;

                    }
                    else
                        GeometryExtensions.GeometryHelpers.Append(ref this.Model.Points, (AnnotatedPoint)p);

                    break;
            }
            this.Model.SetLabelOffset(midd.X, midd.Y);

            this.Model.RefreshLayout(false);
        }

        /// <summary>
        /// The edit name is ignored; the trimmed value replaces the spec and the method always
        /// reports success.
        /// </summary>
        protected override bool ReceiveInput(string edit, string value)
        {

            this.Model.ParseSpec(value.Trim());
            this.Model.RefreshLayout(false);
            return true;
        }
        /// <summary>
        /// Appends to the caller's list without clearing it.
        /// </summary>
        internal void CopyVerticesTo(List<AnnotatedPoint> VertexS)
        {
            VertexS.AddRange(this.Model.Points);
        }

        internal void DrawSpokes(Forming.Monitor o0)
        {
            var o2 = this.Model.GetAnchorLine();
            // Spokes start from the first anchor end when m_IsLeft is set and from the second
            // otherwise; the colour is left to the caller.
            var o1 = GeometryUtils.GeometryHelpers.ToPointf(o2[this.Model.m_IsLeft ? 0 : 1]);
            foreach (var p in this.Model.Points)
            {
                o0.DrawLine(o1, p.ToPointf());
            }
        }
        /// <summary>
        /// The layout is a zero byte then the model; base figure data is not written, and ReadFile
        /// mirrors this.
        /// </summary>
        public override void WriteFile(FStream f)
        {

            f.WriteByte(0);
            f.WriteObject(this.Model);
        }

        public override void ReadFile(FStream f)
        {

            f.ReadByte();
            this.Model = f.ReadObject<LiJinMiddle>();
        }
        public void Read(IReadObject f)
        {
            this.ReadFile((FStream)f);
        }
        public void Write(IWriteObject f)
        {
            this.WriteFile((FStream)f);
        }

        /// <summary>
        /// Equality needs matching GetCount, Section, point count and HasSameEntries for each point
        /// pair by index.
        /// </summary>
        internal bool IsSameAs(LiJinFigure a1)
        {
            if (this.Model.GetCount() != a1.Model.GetCount())
                return false;

            if (this.Model.Section != a1.Model.Section)
                return false;

            if (this.Model.Points.Length != a1.Model.Points.Length)
                return false;

            int x = this.Model.Points.Length;
            for (int i = 0; i < x; i++)
            {
                if (!this.Model.Points[i].HasSameEntries(a1.Model.Points[i]))
                    return false;
            }
            return true;

        }
    }

    public class LiJinFigureJig : DrawJig
    {
        /// <summary>
        /// The last element is the live cursor vertex; the ones before it are committed.
        /// Construction starts with two copies of the first click.
        /// </summary>
        public Pointf[] Vertices;

        public LiJinFigureJig(Pointf pt)
        {
            this.Vertices = new[] { pt, pt };
        }

        internal void AddVertex(Pointf x)
        {
            int i = 0;
            // A click within 10 units of a committed vertex is ignored, except for vertex 0 once
            // there are more than two entries. For example, [A, cursor] rejects a click near A,
            // but [A, B, cursor] accepts it.
            while (i < this.Vertices.Length - 1)
            {
                if (this.Vertices[i].Equals(x, 10))
                {
                    if (!(this.Vertices.Length > 2 && i == 0))
                        return;
                }
                i++;
            }

            var x3 = this.Vertices[this.Vertices.Length - 2];


            // Axes snap to the last committed vertex within 10 units. The snapped point fills the
            // cursor slot, and a copy is appended as the new cursor.
            if (Math.Abs(x3.X - x.X) < 10) x.X = x3.X;
            if (Math.Abs(x3.Y - x.Y) < 10) x.Y = x3.Y;
            this.Vertices[this.Vertices.Length - 1] = x;

            GeometryExtensions.GeometryHelpers.Append(ref this.Vertices, x);
        }
        public override void WorldDraw(Pointf pt, Monitor g)
        {
            // The same snapping moves the cursor vertex. Every vertex, including the cursor, is
            // drawn as a radius-5 circle with no connecting lines.
            var x3 = this.Vertices[this.Vertices.Length - 2];


            if (Math.Abs(x3.X - pt.X) < 10) pt.X = x3.X;
            if (Math.Abs(x3.Y - pt.Y) < 10) pt.Y = x3.Y;
            this.Vertices[this.Vertices.Length - 1] = pt;

            g.SetColor(DrawingSettings.ErrorColor);
            for (int i = 0; i < this.Vertices.Length; i++)
                g.FillCircle(this.Vertices[i], 5);


        }

    }
}
