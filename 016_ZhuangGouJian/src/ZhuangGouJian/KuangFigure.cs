/*
 * Defines a closed outline figure whose vertices each carry a start and an end point, drawn as a
 * gold start outline, an end outline in the figure's colour and a small triangle at the origin.
 * Grips sit on every corner, every edge midpoint and the origin. Dragging snaps coordinates to
 * neighbouring corners within 20 units, and a midpoint drag inserts a new vertex. After a corner
 * or midpoint edit, the outline is normalised and the owning group is flagged for
 * re-initialisation. A jig builds a rectangular figure from two dragged corners. Files store the
 * base figure data, a zero byte and then the polygon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grand;
using Forming;
using System.Windows.Forms;
using DrawingDefaults;
using PolygonOffset;
using CrossGripShapes;
using AnchorGripShapes;
using WallSnapping;

namespace ZhuangGouJian
{
    public class KuangFigure : Figure, IFileObject
    {
        /// <summary>
        /// Owning list, which may be null; Draw reads its IsPrint and MoveGrip sets its NeedInit.
        /// </summary>
        internal CiviFigureList Group;
        /// <summary>
        /// Stays null after the parameterless constructor until ReadFile assigns it.
        /// </summary>
        internal OutlinePolygon Geometry;

        public KuangFigure()
        {
            this.Color = DrawingSettings.AccentColor;
        }

        public KuangFigure(Pointf[] pts)
        {
            this.Color = DrawingSettings.AccentColor;
            Geometry = new OutlinePolygon(pts);
        }

        protected override void Draw(Monitor g)
        {
            g.SetColor(System.Drawing.Color.Gold);
            g.DrawPolyline(
                this.Geometry.Points.Select(F => F.start).ToList(),
                1, true);
            // While the owning group renders its preview (IsPrint), only the start outline is drawn; the end
            // outline and origin marker are skipped.
            if (this.Group != null && this.Group.IsPrint) return;
            g.SetColor(this.Color);
            g.DrawPolyline(this.Geometry.Points.Select(F => F.end).ToList(), 1, true);

            g.SetColor(System.Drawing.Color.White);
            // Closed triangle with corners at the origin and at (+50, +50) and (-50, +50) from it.
            g.DrawPolyline(new Pointf[] { Geometry.Origin,
                new Pointf (Geometry.Origin .X + 50 ,  Geometry.Origin .Y + 50 ),
                new Pointf (Geometry.Origin .X - 50 ,  Geometry.Origin .Y + 50 ),
            },
            1, true);


        }

        protected override void GetGrips(List<Grip> gs)
        {
            // Grip data is {kind, index, this}, where kind 0 is a corner and kind 1 is the
            // midpoint of the edge from vertex i to the next one.
            for (int i = 0; i < this.Geometry.Points.Length; i++)
            {

                gs.Add(new Grip(this.Geometry.Points[i].start, new object[] { 0, i, this }, false));

                // The last edge wraps around to vertex 0, which closes the outline.
                KPoint k2 = i == this.Geometry.Points.Length - 1 ? this.Geometry.Points[0] : this.Geometry.Points[i + 1];

                // Placed at the midpoint of the start edge; the end-edge midpoint is passed along
                // as the grip's second point.
                gs.Add(new MidpointGrip(this.Geometry.Points[i].start.Middle(k2.start), new object[] { 1, i, this }
                , this.Geometry.Points[i].end.Middle(k2.end)));

            }
            // Its data is null, so MoveGrip must test for ApexGrip before casting Data.
            gs.Add(new ApexGrip(this.Geometry.Origin, null, this.Geometry.Origin));
        }

        protected override void MoveGrip(Grip gp, Vectorf v)
        {
            var p = gp.Point + v;
            // Snap tolerance in drawing units.
            int jw = 20;
            if (gp is ApexGrip)
            {
                // Each coordinate snaps to any corner's start within 20 units, and later corners
                // test the already-snapped value. For example, p=(105,200) with a corner at
                // (100,0) becomes (100,200). If there are no points, Origin is not assigned.
                for (int i = 0; i < this.Geometry.Points.Length; i++)
                {
                    var k = this.Geometry.Points[i];
                    if (Math.Abs(p.X - k.start.X) < jw) p.X = k.start.X;
                    if (Math.Abs(p.Y - k.start.Y) < jw) p.Y = k.start.Y;

                    this.Geometry.Origin = p;
                }


            }
            else
            {
                object[] ok = (object[])gp.Data;
                int jn = (int)ok[1];
                KPoint x2 = new KPoint();
                switch ((int)ok[0])
                {
                    case 0:
                        // Neighbours wrap around, so corner 0's previous corner is the last one.
                        KPoint P1 = jn > 0 ? this.Geometry.Points[jn - 1] :
                            this.Geometry.Points.Last();
                        KPoint P2 = jn < this.Geometry.Points.Length - 1 ? this.Geometry.Points[jn + 1] :
                            this.Geometry.Points[0];

                        // The previous corner wins; the next corner is tried only when the
                        // previous one is not within 20 units on that axis.
                        if (Math.Abs(p.X - P1.start.X) < jw)
                        {
                            p.X = P1.start.X;
                        }
                        else
                        if (Math.Abs(p.X - P2.start.X) < jw)
                        {
                            p.X = P2.start.X;
                        }
                        if (Math.Abs(p.Y - P1.start.Y) < jw)
                        {
                            p.Y = P1.start.Y;
                        }
                        else
                        if (Math.Abs(p.Y - P2.start.Y) < jw)
                        {
                            p.Y = P2.start.Y;
                        }
                        // Only the start point is replaced; the corner's end point is written back
                        // unchanged.
                        x2 = this.Geometry.Points[jn];
                        x2.start = p;
                        this.Geometry.Points[jn] = x2;
                        break;


                    // Snaps to the edge's two endpoints, then inserts a new vertex that takes the
                    // width of vertex jn.
                    case 1:
                        MidpointGrip x6 = (MidpointGrip)gp;
                        var x4 = this.Geometry.Points[jn];
                        KPoint x5 = jn < this.Geometry.Points.Length - 1 ? this.Geometry.Points[jn + 1] :
                              this.Geometry.Points[0];
                        if (Math.Abs(p.X - x4.start.X) < jw)
                        {
                            p.X = x4.start.X;
                        }
                        else
                        if (Math.Abs(p.X - x5.start.X) < jw)
                        {
                            p.X = x5.start.X;
                        }
                        if (Math.Abs(p.Y - x4.start.Y) < jw)
                        {
                            p.Y = x4.start.Y;
                        }
                        else
                        if (Math.Abs(p.Y - x5.start.Y) < jw)
                        {
                            p.Y = x5.start.Y;
                        }
                        x2 = new KPoint(p, (int)this.Geometry.Points[jn].width);
                        // Inserting at jn+1 puts the new vertex between jn and its successor. For
                        // the closing edge, jn+1 equals the length, so the vertex is appended,
                        // which places it between the last vertex and vertex 0.
                        GeometryExtensions.GeometryHelpers.InsertAt(ref this.Geometry.Points, jn + 1, x2);
                        break;
                }

                this.Geometry.NormalizeOutline();
                // Only corner and midpoint edits set NeedInit; origin drags leave it unchanged.
                if (this.Group != null) this.Group.NeedInit = true;
            }
        }

        internal void OffsetEdge(int a, int b, int e, bool ism, List<WallSegment> XS)
        {
            // The direction is (1,0) when ism is set and (0,1) otherwise; because x and y are each
            // 0 or 1, isx is false here.
            int x = ism ? 1 : 0;
            int y = ism ? 0 : 1;
            bool isx = y < 0 || x < 0;
            // Length is e-(b-a). For example, a=10, b=30, e=50 gives 30, so v1=(30,0) when ism is
            // set.
            var v1 = new Vectorf(x, y) * (e - (b - a));
            this.Geometry.AddFrameLines(a, b, e, ism, v1, isx, XS);
            this.Geometry.NormalizeOutline();
        }
        /// <summary>
        /// The layout is base data, a zero byte, then the polygon; ReadFile must consume them in
        /// the same order.
        /// </summary>
        public override void WriteFile(FStream f)
        {
            base.WriteFile(f);
            f.WriteByte(0);
            f.WriteObject<OutlinePolygon>(this.Geometry);
            
        }

        public override void ReadFile(FStream f)
        {
            base.ReadFile(f);
            // The byte is skipped without being checked.
            f.ReadByte();
            this.Geometry = f.ReadObject<OutlinePolygon>();

        }
        /// <summary>
        /// Both adapters cast to FStream, so a non-null object of another type throws
        /// InvalidCastException.
        /// </summary>
        public void Read(IReadObject f)
        {
            this.ReadFile((FStream)f);
        }
        public void Write(IWriteObject f)
        {
            this.WriteFile((FStream)f);
        }

        /// <summary>
        /// Compares the counts, the origins and then each vertex pair by index. The same vertices
        /// in rotated order therefore compare as different, and Group is ignored.
        /// </summary>
        internal bool IsSameAs(KuangFigure a1)
        {
            if (this.Geometry.Points.Length !=
                    a1.Geometry.Points.Length)
                return false;

            if (this.Geometry.Origin != a1.Geometry.Origin)
                return false;

            int x = this.Geometry.Points.Length;
            for (int oj = 0; oj < x; oj++)
            {
                if (this.Geometry.Points[oj] != a1.Geometry.Points[oj])
                    return false;

            }
            return true;

        }

    }

    public class KuangFigureJig : DrawJig
    {

        /// <summary>
        /// PTS is the fixed first corner; PT2 follows the cursor on each WorldDraw.
        /// </summary>
        private Pointf PTS, PT2;
        internal KuangFigure BuildFigure()
        {
            Boundf jd = new Boundf(this.PTS, PT2);
            // A side shorter than 45 yields null, and WorldDraw then draws nothing for that frame.
            if (jd.Width < 45 || jd.Height < 45)
                return null;
            // Corners run (X1,Y1), (X2,Y1), (X2,Y2), (X1,Y2) around the bounds.
            Pointf[] ptx = new Pointf[] { new Pointf (jd.X1,jd.Y1),new Pointf(jd.X2,jd.Y1),
            new Pointf(jd.X2,jd.Y2),new Pointf(jd.X1,jd.Y2)};
            return new KuangFigure(ptx);
        }
        public KuangFigureJig(Pointf pt)
        {
            this.PTS = pt;
        }

        public override void WorldDraw(Pointf pt, Monitor g)
        {
            this.PT2 = pt;
            // A new figure is built every frame; the preview shows both outlines but not the
            // origin marker.
            KuangFigure jd = this.BuildFigure();
            if (jd == null) return;

            g.SetColor(System.Drawing.Color.Gold);
            g.DrawPolyline(
                jd.Geometry.Points.Select(F => F.start).ToList(),
                1, true);

            g.SetColor(jd.Color);
            g.DrawPolyline(jd.Geometry.Points.Select(F => F.end).ToList(),
            1, true);
        }

    }
}
