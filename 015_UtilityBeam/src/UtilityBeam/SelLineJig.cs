/*
 * A rubber-band drawing jig for picking a chain of points, where the last entry of List always
 * follows the cursor and Count gives the number of fixed points before it. Callers seed it with
 * ReSet or a constructor and grow it with Add or SetPoint, and finish with GetPoints. WorldDraw
 * redraws on each cursor move. When FZType is 0, it draws the plain polyline with circles at the
 * vertices. Otherwise it draws bands offset by GarvoriaWidth, on the side set by FZType, with
 * startOnLeft choosing which segments are drawn as bands.
 */
using BeamSettings;
using Grand;
using Snow;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace UtilityBeam
{
    public class SelLineJig : DrawJig
    {
        public List<Point3d> List;

        public bool IsClose;

        public bool IsDrawLine;

        public int FZType;

        public int GarvoriaWidth;

        public int Count
        {
            get
            {
                // Excludes the trailing cursor entry, so a list seeded by ReSet (two copies of P)
                // gives 1.
                return this.List.Count - 1;
            }
        }

        public List<Point2d> GetPoints()
        {
            // Drops the cursor entry from List itself, so the jig keeps only the fixed points
            // afterwards.
            this.List.RemoveAt(this.Count);
            return this.List.Select((F) => new Point2d(F.X, F.Y)).ToList();
        }

        public SelLineJig(int lw)
        {
            this.List = new List<Point3d>();
            this.IsClose = false;
            this.IsDrawLine = false;
            this.FZType = 0;
            this.GarvoriaWidth = 0;
            // Alternation starts on the first segment drawn as a connector; UpdateStartFlag can
            // change this.
            this.startOnLeft = true;
            this.GarvoriaWidth = lw;
        }

        /// <summary>A jig started at P (as ReSet), for a width of 0.</summary>
        public SelLineJig(Point3d P) : this(0) { ReSet(P); }

        /// <summary>A jig over the given points, the last one being the cursor.</summary>
        public SelLineJig(List<Point3d> list) : this(0) { this.List = list; }

        public override void WorldDraw(Point3d pt, Geometry e)
        {
            Point2d point3;
            if (this.Count >= 1)
            {
                e.SetColor(Color.Magenta);
                // The cursor entry is overwritten before any geometry is built, so every preview
                // includes the live position.
                this.List[this.List.Count - 1] = pt;
                if (this.FZType != 0)
                {
                    List<Point2d> point2s = (
                        from F in this.List
                        select new Point2d(F.X, F.Y)).ToList<Point2d>();
                    if (point2s.Count >= 2)
                    {
                        // Nothing is drawn until the first fixed point and the cursor are more
                        // than 5 apart, which avoids a zero-length direction.
                        if (!GeometryHelpers.IsNear2d(point2s[0], point2s[1], 5))
                        {
                            int FZType = this.FZType;
                            int garvoriaWidth = this.GarvoriaWidth;
                            if (FZType == 1)
                            {
                                // FZType 1 flips the offset to the opposite side; FZType 2 keeps
                                // the width as given.
                                garvoriaWidth = -garvoriaWidth;
                            }

                            if (this.Count < 3)
                            {
                                // With two or three points, the offset copy is reversed and
                                // appended, so the outline runs out along the path and back along
                                // the offset as one closed shape.
                                List<Point2d> point2s1 = Utility.OffsetPolyline(point2s, garvoriaWidth, 0).ToList<Point2d>();
                                point2s1.Reverse();
                                point2s.AddRange(point2s1);
                                e.DrawPolyline(point2s, 2, true);
                            }
                            else
                            {
                                // Segments alternate: when close is false, the segment is drawn as
                                // a closed band; when true, it is only a connector whose end
                                // midpoint is joined by a line.
                                bool close = this.startOnLeft;
                                point3 = default(Point2d);
                                for (int i = 0; i < point2s.Count - 1; i++)
                                {
                                    List<Point2d> point2ds = new List<Point2d>()
                                    {
                                        point2s[i],
                                        point2s[i + 1]
                                    };
                                    Vector2d vector2d = (point2ds[1] - point2ds[0]).Normal().Rotate90() * garvoriaWidth;
                                    List<Point2d> point2s2 = new List<Point2d>()
                                    {
                                        point2ds[1] + vector2d,
                                        point2ds[0] + vector2d
                                    };
                                    if (!close)
                                    {
                                        point2ds.AddRange(point2s2);
                                        e.DrawPolyline(point2ds, 2, true);
                                        // From the third segment on, the previous connector's
                                        // midpoint is joined to this band's start edge.
                                        if (i > 1)
                                        {
                                            e.DrawLine(point3, point2ds[0].Mid(point2s2[1]), 2, 2);
                                        }

                                        if (i == 1)
                                        {
                                            e.DrawLine(point3, point2ds[0].Mid(point2s2[1]), 5, 5);
                                            // Recomputes the offset of the very first segment to
                                            // draw its start cap at point2s[0].
                                            vector2d = (point2s[1] - point2s[0]).Normal().Rotate90() * garvoriaWidth;
                                            e.DrawLine(point2s[0], point2s[0] + vector2d, 2, 2);
                                        }

                                        // Remembers the midpoint of this band's end edge for the
                                        // next connector line.
                                        point3 = point2ds[1].Mid(point2s2[0]);
                                    }
                                    else
                                    {
                                        // On the last segment, when it falls on a connector, its
                                        // end midpoint and end cap are drawn here, since no band
                                        // follows.
                                        if (i == point2s.Count - 2)
                                        {
                                            e.DrawLine(point3, point2ds[1].Mid(point2s2[0]), 5, 5);
                                            e.DrawLine(point2ds[1], point2s2[0], 2, 2);
                                        }

                                        if (i == 0)
                                        {
                                            point3 = point2ds[0].Mid(point2s2[1]);
                                        }
                                    }

                                    close = !close;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Width argument 1 when IsDrawLine is set, otherwise 10; IsClose decides
                    // whether the last point joins the first.
                    e.DrawPolyline((
                        from F in this.List
                        select new Point2d(F.X, F.Y)).ToList<Point2d>(), this.IsDrawLine ? 1 : 10, this.IsClose);
                    if (!this.IsDrawLine)
                    {
                        for (int j = 0; j < this.List.Count; j++)
                        {
                            // Each marker is placed at z = 0, whatever the point's own Z.
                            e.DrawCircle(new Point3d(this.List[j].X, this.List[j].Y, 0), 15);
                        }
                    }
                }
            }
        }

        public Bound2d GetBound(double LWidth)
        {
            Bound2d bound2d = new Bound2d((
                from F in this.List
                select new Point2d(F.X, F.Y)).ToList<Point2d>());
            // X1/Y1 are reduced and X2/Y2 raised by LWidth; with points (0,0),(100,50) and LWidth
            // 10, the box becomes -10,-10 to 110,60.
            bound2d.X1 = bound2d.X1 - LWidth;
            bound2d.Y1 = bound2d.Y1 - LWidth;
            bound2d.X2 = bound2d.X2 + LWidth;
            bound2d.Y2 = bound2d.Y2 + LWidth;
            return bound2d;
        }

        public bool IsAdd(Point3d P, int wc = 30)
        {
            bool flag;
            Point2d point2d = P.To2d();
            int i = 0;
            // Only fixed points are checked; the cursor entry is skipped. The result is true as
            // soon as P lies within wc of one of them.
            while (i < this.List.Count - 1)
            {
                if (!GeometryHelpers.IsNear2d(this.List[i].To2d(), point2d, wc))
                {
                    i++;
                }
                else
                {
                    flag = true;
                    return flag;
                }
            }
            flag = false;
            return flag;
        }

        public void Add(Point3d P)
        {
            // Fixes P in place of the cursor, then appends a copy that becomes the new cursor, so
            // Count grows by one.
            this.List[this.List.Count - 1] = P;
            this.List.Add(P);
        }

        public void SetPoint(Point3d P)
        {
            this.List[this.List.Count - 1] = P;
        }

        public void ReSet(Point3d P)
        {
            // One fixed point plus the cursor entry; a zero FZType is switched to 1, so a reset
            // jig starts in offset mode.
            this.List = new List<Point3d>()
            {
                P,
                P
            };
            if (this.FZType == 0)
            {
                this.FZType = 1;
            }
        }

        internal bool startOnLeft;

        internal void UpdateStartFlag()
        {
            // Reads List[0..2], so it needs at least three entries. If the first segment is longer
            // than the second by more than 50 (e.g. 300 vs 200), the alternation starts with a
            // band instead.
            if (this.Count == 2)
            {
                this.startOnLeft = true;
            }
            else if ((this.List[1] - this.List[0]).Length() - (this.List[1] - this.List[2]).Length() > 50)
            {
                this.startOnLeft = false;
            }
            else
            {
                this.startOnLeft = true;
            }
        }

        public void SetFZ()
        {
            // Cycles the mode: 0 goes to 1, 1 goes to 2, and 2 or any other value goes back to 1.
            if (this.FZType == 0)
            {
                this.FZType = 1;
                return;
            }
            if (this.FZType != 1)
            {
                this.FZType = 1;
                return;
            }
            this.FZType = 2;
        }
    }
}
