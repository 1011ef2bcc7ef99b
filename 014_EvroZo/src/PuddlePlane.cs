/*
 * Lays reinforcement-style lines over one planar face given by a SolidPlane. The constructor
 * builds matrices that move the face into a local frame where it lies flat at a fixed Z, and
 * stores the face point and boundary lines in that frame. PTrans maps world points into the local
 * frame and NTrans maps them back. Buzi sweeps evenly spaced scan lines across the local bounding
 * box, clips them against the boundary in Update, and appends the resulting spans, in world
 * coordinates, to Segments. GetFang uses the same local frame to extend a line's ends where they
 * touch this face.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using System.Runtime.CompilerServices;
using Snow;

namespace EvroZo
{
    public class PuddlePlane
    {
        /// <summary>
        /// Face normal copied from the SolidPlane; only the constructor reads it.
        /// </summary>
        public Vector3d N;

        /// <summary>
        /// Face point in the local frame; its Z is the level that Inside tests against and that
        /// scan-line spans are lifted to.
        /// </summary>
        private Point3d pointv2;

        /// <summary>
        /// Boundary lines in the local frame, or as given when the face is already horizontal.
        /// </summary>
        private SegmentLine3d[] lines;
        private Matrax3d mroat, mx, imroat, imx;
        /// <summary>
        /// Tilt of the face in whole degrees: 0 for a face within tolerance of horizontal,
        /// otherwise the X-axis rotation angle truncated. Values under 2 select two-direction
        /// layout in Buzi, and 88 to 92 mark a near-vertical face in GetFang.
        /// </summary>
        private int type;
        /// <summary>
        /// True when the normal's horizontal part points almost along X (|cos| &gt; 0.999); Buzi
        /// then uses the yj spacing for a tilted face.
        /// </summary>
        private bool xy;
        public List<PuddleLineData> Segments;

        /// <summary>
        /// A face with |N·Z| &gt; 0.9999 needs no transform: all four matrices stay Normal and type
        /// stays 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PuddlePlane(SolidPlane p)
        {
            this.xy = true;
            Segments = new List<PuddleLineData>();
            this.N = p.normal;
            if (Math.Abs(N * new Vector3d(0, 0, 1)) > 0.9999)
            {
                mroat = Matrax3d.Normal;
                mx = Matrax3d.Normal;
                imroat = Matrax3d.Normal;
                imx = Matrax3d.Normal;
                type = 0;
                this.pointv2 = p.Point;
                this.lines = p.GetLines();
                return;
            }
            SolidPlane planeclone = new SolidPlane(p);

            // The normal is scaled up by 1000 before its angles are read.
            var n = N;
            n = n * 1000.0;
            Point3d pt = planeclone.Point;
            double L = new Vector2d(n.X, n.Y).Angle();
            // L is the heading of the normal in XY. Adding π/2 and rotating by -L about Z leaves
            // the normal in the YZ plane, so a single X-axis rotation by -t can make the face
            // flat.
            xy = Math.Abs(Math.Cos(L)) > 0.999;
            L += Math.PI / 2;
            mroat = Matrax3d.CreateTranslated(pt.ToVector().R());
            mroat *= Matrax3d.CreateRotate(Vector3d.ZAxis, -L);
            n = mroat * n;
            planeclone.Transform(mroat);
            n = n * 1000.0;
            double t = new Vector2d(n.Z, -n.Y).Angle();
            Point3d pt2 = planeclone.Point;
            mx = Matrax3d.CreateTranslated(pt2.ToVector().R());
            mx *= Matrax3d.CreateRotate(Vector3d.XAxis, -t);
            planeclone.Transform(mx);
            // The inverse matrices hold the opposite rotations and the opposite translation
            // direction, so NTrans can undo PTrans.
            imroat = Matrax3d.CreateRotate(Vector3d.XAxis, t);
            imroat *= Matrax3d.CreateTranslated(pt2.ToVector());
            imx = Matrax3d.CreateRotate(Vector3d.ZAxis, L);
            imx *= Matrax3d.CreateTranslated(pt.ToVector());
            type = (int)(t * 180.0 / Math.PI);
            pointv2 = planeclone.Point;
            lines = planeclone.GetLines();
        }

        /// <summary>
        /// World to local: applies the Z-axis step (mroat), then the X-axis step (mx).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Point3d PTrans(Point3d pt)
        {
            pt = this.mroat * pt;
            return mx * pt;
        }

        /// <summary>
        /// Local to world: applies the X-axis inverse first, then the Z-axis inverse, reversing the
        /// order PTrans uses.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Point3d NTrans(Point3d pt)
        {
            pt = imroat * pt;
            return imx * pt;
        }

        /// <summary>
        /// Returns true only when pt is within 1 unit of some boundary edge, not when it lies
        /// inside the face. It first requires the Z value to be within 1 of the face level.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Inside(Point3d pt)
        {
            if (Math.Abs(this.pointv2.Z - pt.Z) > 1)
            {
                return false;
            }
            foreach (var l in lines)
            {
                Vector3d v3 = l.Vector();
                var n = v3.To2d().Normal();
                Vector2d bpt = (pt - l.StartPoint).To2d();
                // k is the position along the edge from its start. With an edge of length 500, k
                // must fall between -1 and 501, and the perpendicular offset must then be under 1.
                double k = n * bpt;
                if (k > -1)
                {
                    double maxk = n * l.Vector().To2d() + 1;
                    if (k < maxk)
                    {
                        k = n.Rotate90() * bpt;
                        if (Math.Abs(k) < 1)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void update(Point2d a, Point2d b, Action<SegmentLine2d, int> addline)
        {
            Line2d l = new Line2d(a, b);
            Update(l, addline);
        }

        /// <summary>
        /// Clips the infinite line l against the boundary by an even-odd rule. It collects
        /// crossings ahead of l.Point and merges those less than 1 apart along l. It then sorts
        /// them and pairs them 0-1, 2-3, and so on. For example, crossings at 0, 100, 300 and 500
        /// give spans [0,100] and [300,500], numbered 0 and 1. An odd last crossing is dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Update(Line2d l, Action<SegmentLine2d, int> addline)
        {
            List<Point2d> l1 = new List<Point2d>();
            foreach (var t in this.lines)
            {
                SegmentLine2d tk = new SegmentLine2d(t.StartPoint.To2d(), t.EndPoint.To2d());
                Point2d[] tt = tk.IntersectPoint(l);
                if (tt != null && (tt[0] - l.Point) * l.Vector > -1)
                {
                    l1.Add(tt[0]);
                }
            }
            if (l1.Count < 2)
            {
                return;
            }
            var l2 = Overt.Distinct<Point2d>(l1, (p1, p2) => Math.Abs((p1 - l.Point) * l.Vector - (p2 - l.Point) * l.Vector) < 1);
            if (l2.Count < 2)
            {
                return;
            }
            l2.Sort((k1, k2) => ((k1 - l.Point) * l.Vector).CompareTo((k2 - l.Point) * l.Vector));
            int hao = 0;
            for (int i = 1; i < l2.Count; i = i + 2)
            {
                addline(new SegmentLine2d(l2[i - 1], l2[i]),hao++);
            }
        }

        /// <summary>
        /// hao is passed by reference so the two sweeps of a near-horizontal face share one running
        /// number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Buzi(JB_2ZJ_JJ xj, JB_2ZJ_JJ yj)
        {
            if (lines.Length == 0)
            {
                return;
            }
            Bound2d bd = new Bound2d(lines[0].StartPoint.To2d(), lines[0].EndPoint.To2d());
            foreach (var t in lines)
            {
                bd.Add(t.StartPoint.To2d());
                bd.Add(t.EndPoint.To2d());
            }
            int hao = 0;
            if (type < 2)
            {
                bsXf(bd, xj, ref hao, "X方向");
                bsYf(bd, yj, ref hao, "Y方向");
            }
            else
            {
                if (this.xy)
                {
                    bsXf(bd, yj, ref hao, "水平方向");
                }
                else
                {
                    bsXf(bd, xj, ref hao, "垂直方向");
                }
            }
        }

        /// <summary>
        /// Sweeps lines of constant local Y. onpd and num are captured by the callback, so the
        /// JBZJ1/JBZJ2 alternation and the numbering run on across every scan line.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void bsXf(Bound2d bd, JB_2ZJ_JJ tj, ref int hao, string txt)
        {
            bool onpd = true;
            int num = hao;
            Action<SegmentLine2d, int> act = (ml, n) =>
            {
                var p1 = (ml.StartPoint).To3d();
                var p2 = (ml.EndPoint).To3d();
                // Spans shorter than 100 units (squared length under 10000) are skipped. They do
                // not toggle the alternation or consume a number.
                if ((p2 - p1).LengthSqrd() < 10000)
                {
                    return;
                }
                p1.Z = p2.Z = this.pointv2.Z;
                this.Segments.Add(new PuddleLineData(NTrans(p1), NTrans(p2), onpd ? tj.JBZJ1 : tj.JBZJ2, num, n, true, txt));
                onpd = !onpd;
                num++;
            };
            double ss;
            // For example, with Y1=0, Y2=1000 and JJ=200 on a flat face, lines fall at 10, 210,
            // 410, 610 and 810. The loop stops at 1010, and because (1010-1000)/200 = 0.05 < 0.5,
            // an extra line is added at 990.
            ss = type < 2 ? (bd.Y1 + 10) : (bd.Y1 + tj.JJ * 0.7);
            while (ss < bd.Y2 - 10)
            {
                update(new Point2d(bd.X1, ss), new Point2d(bd.X2, ss), act);
                ss += tj.JJ;
            }
            if (type < 2 && (ss - bd.Y2) / tj.JJ < 0.5)
            {
                var k = type < 2 ? 10 : 50;
                update(new Point2d(bd.X1, bd.Y2 - k), new Point2d(bd.X2, bd.Y2 - k), act);
            }
            hao = num;
        }

        /// <summary>
        /// Same sweep as bsXf, but along lines of constant local X. It always starts at X1+10,
        /// always checks for the closing line, and flags segments with false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void bsYf(Bound2d bd, JB_2ZJ_JJ tj, ref int hao, string txt)
        {
            bool onpd = true;
            int num = hao;
            Action<SegmentLine2d, int> act = (ml, n) =>
            {
                var p1 = (ml.StartPoint).To3d();
                var p2 = (ml.EndPoint).To3d();
                if ((p2 - p1).LengthSqrd() < 10000)
                {
                    return;
                }
                p1.Z = p2.Z = this.pointv2.Z;
                this.Segments.Add(new PuddleLineData(NTrans(p1), NTrans(p2), onpd ? tj.JBZJ1 : tj.JBZJ2, num, n, false, txt));
                onpd = !onpd;
                num++;
            };
            double ss;
            ss = bd.X1 + 10;
            while (ss < bd.X2 - 10)
            {
                update(new Point2d(ss, bd.Y1), new Point2d(ss, bd.Y2), act);
                ss += tj.JJ;
            }
            if ((ss - bd.X2) / tj.JJ < 0.5)
            {
                update(new Point2d(bd.X2 - 10, bd.Y1), new Point2d(bd.X2 - 10, bd.Y2), act);
            }
            hao = num;
        }

        /// <summary>
        /// Returns true only when a new end point was added from a span on this face. Every other
        /// outcome returns false, with or without changing j. When this face has type 0 it is
        /// compared in its own coordinates without transformation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetFang(PuddleLineData j, bool isStart, PuddlePlane flat, PuddleSolid solid)
        {
            bool status = isStart ? j.Sstatus : j.Estatus;
            if (status)
            {
                return false;
            }
            foreach (var t in j.Flats)
            {
                if (this.Equals(t))
                {
                    return false;
                }
            }
            SegmentLine3d line = isStart ? j.StartLine : j.EndLine;
            if (this.type != 0)
            {
                line.EndPoint = PTrans(line.EndPoint);
            }
            if (!Inside(line.EndPoint))
            {
                return false;
            }
            if (this.type != 0)
            {
                line.StartPoint = PTrans(line.StartPoint);
            }
            var vc = line.Vector();
            // An end line lying within 1 unit of the face level does not cross the face and is
            // ignored.
            if (Math.Abs(vc.Z) < 1)
            {
                return false;
            }
            if (vc.Z > 0)
            {
                j.Flats.Add(this);
                j.AddMaoGu(isStart, this.type < 3, solid.MaoLong, (int)solid.MaoHeight);
                return false;
            }
            // When the other face is near-vertical, its local Z axis is mapped to world space. The
            // end is pulled back 20 units along the line, and a point 250 units along that axis is
            // added.
            if (flat.type > 87 && flat.type < 93)
            {
                j.Flats.Add(this);
                // The line is re-read from j so the pull-back uses world coordinates rather than
                // the local ones set above.
                line = isStart ? j.StartLine : j.EndLine;
                var vv3 = flat.imroat * new Vector3d(0, 0, 1);
                vv3 = flat.imx * vv3;
                if (isStart)
                {
                    j.StartPoint = j.StartPoint - (line.Vector().Normal()) * 20;
                    j.AddStartPoint(j.StartPoint + vv3 * 250);
                    j.Sstatus = true;
                }
                else
                {
                    j.EndPoint = j.EndPoint - (line.Vector().Normal()) * 20;
                    j.AddEndPoint(j.EndPoint + vv3 * 250);
                    j.Estatus = true;
                }
                return false;
            }
            Action<Point2d> s1Act = pt =>
            {
                Point3d tk = new Point3d(pt.X, pt.Y, this.pointv2.Z);
                if (isStart)
                {
                    j.AddStartPoint(this.NTrans(tk));
                }
                else
                {
                    j.AddEndPoint(this.NTrans(tk));
                }
            };
            List<SegmentLine2d> sss = new List<SegmentLine2d>();
            Action<SegmentLine2d, int> dpAct = (u, ty) =>
            {
                if (u.StartPoint == u.EndPoint)
                {
                    return;
                }
                sss.Add(u);
            };
            j.Flats.Add(this);
            // Casts a line in local +Y through the end point and takes the far end of the first
            // clipped span. That point is lifted to the face level and mapped to world space as
            // the new end point.
            Line2d ls = new Line2d(line.EndPoint.To2d(), new Vector2d(0, 1));
            Update(ls, dpAct);
            if (sss.Count > 0)
            {
                s1Act(sss[0].EndPoint);
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Draw(Geometry g)
        {
            // Boundaries with exactly 3 or 8 lines are not drawn; any other boundary is drawn in
            // world coordinates.
            if (lines.Length == 3 || lines.Length == 8)
            {
                return;
            }
            foreach (var t in lines)
            {
                g.DrawLine(NTrans(t.StartPoint), NTrans(t.EndPoint));
            }
        }
    }
}
