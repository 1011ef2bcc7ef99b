/*
 * Collects wall outline segments and arcs, then pairs parallel segments and concentric arcs that
 * lie a wall thickness apart into Wall and ArcWall records. AddWallLine and AddWallArc fill wLines
 * and wArcs, and FindWall must be called after them because it drains both lists. For straight
 * segments, GetWallLine repeatedly splits off one direction group and FindWalls pairs inside it;
 * each new Wall trims covered segments of that group through ChangLines and DealLines. Arcs are
 * grouped by common center in GetWallArc and paired in FindArcWall. FindWall then computes corner
 * points and bulges for the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snow;
using Grand;

namespace PillarProject
{
    public class SelectBeams
    {
        /// <summary>
        /// Candidate straight segments, each direction-normalised by the Line constructor;
        /// GetWallLine replaces this list with the segments it does not take, which is what ends
        /// FindWall's loop.
        /// </summary>
        private List<Line> wLines;
        /// <summary>
        /// Candidate arcs, stored with StartAngle not above EndAngle; GetWallArc shrinks this list
        /// the same way.
        /// </summary>
        private List<AcArc2D> wArcs;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SelectBeams()
        {
            wLines = new List<Line>();
            wArcs = new List<AcArc2D>();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddWallLine(AcLine2D l1)
        {
            Line l = new Line(l1.Start, l1.End);
            // Segments of length 10 or less are dropped; e.g. (0,0) to (6,8) has length 10 and is
            // not stored.
            if (l.Length > 10)
            {
                wLines.Add(l);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddWallArc(AcArc2D ac)
        {
            // An arc whose start angle exceeds its end angle crosses angle zero, so its start is
            // moved down by 2π; e.g. start 5.5, end 0.5 becomes start −0.783, end 0.5, keeping
            // start < end for the later angle tests.
            if (ac.StartAngle > ac.EndAngle)
            {
                AcArc2D tmp = new AcArc2D
                (
                    ((AcCircle2D)ac).Center,
                    ((AcCircle2D)ac).Radius,
                    ac.StartAngle - Math.PI * 2,
                    ac.EndAngle
                );

                wArcs.Add(tmp);

                return;
            }

            wArcs.Add(ac);
        }

        /// <summary>
        /// Tolerance FindArcWall uses to treat two radii as equal.
        /// </summary>
        private static double Decimal = 0.01;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void FindWall(List<Entity> eList)
        {
            // Longest segments come first; lengths within 1 of each other count as equal and fall
            // back to start X, so GetWallLine seeds each group with the longest remaining segment.
            wLines.Sort(delegate(Line a, Line b)
            {
                if (Math.Abs(b.Length - a.Length) < 1.0)
                    return a.Start.X.CompareTo(b.Start.X);
                else
                    return b.Length.CompareTo(a.Length);
            });

            List<Wall> walls = new List<Wall>();
            List<Line> lines;
            // Each pass moves one direction group out of wLines, so the loop ends when every
            // segment has been grouped.
            while (wLines.Count > 0)
            {
                lines = GetWallLine();
                FindWalls(lines, walls);
            }

            #region 
            List<ArcWall> arcWalls = new List<ArcWall>();
            List<AcArc2D> acs;
            // Each pass moves one set of concentric arcs out of wArcs.
            while (wArcs.Count > 0)
            {
                acs = GetWallArc();
                FindArcWall(acs, arcWalls);
            }
            #endregion

            int count = 1;
            for (int i = 0; i < walls.Count; i++)
            {
                if (walls[i] != null)
                {
                    Wall w = walls[i];
                    // Width holds half the gap between the wall faces, so offsetting Start by
                    // ±Width reaches both faces, and adding N * Length gives the far corners.
                    Point2d[] pts = new Point2d[4];
                    pts[0] = w.Start - w.N.Rotate90() * w.Width;
                    pts[1] = w.Start + w.N.Rotate90() * w.Width;
                    pts[2] = pts[1] + w.N * w.Length;
                    pts[3] = pts[0] + w.N * w.Length;
                }
            }

            for (int i = 0; i < arcWalls.Count; i++)
            {
                Point2d pt = arcWalls[i].mCenter;

                // Angles are put in start < end order, as in AddWallArc, before the end points are
                // derived.
                if (arcWalls[i].mS1 > arcWalls[i].mE1)
                    arcWalls[i].mS1 -= Math.PI * 2;

                if (arcWalls[i].mS2 > arcWalls[i].mE2)
                    arcWalls[i].mS2 -= Math.PI * 2;

                // ps0 and ps1 end the arc at mRadius, ps2 and ps3 end the arc mWidth further out.
                Point2d ps0 = pt + Vector2d.XAxis.Rotate(arcWalls[i].mS1) * arcWalls[i].mRadius;
                Point2d ps1 = pt + Vector2d.XAxis.Rotate(arcWalls[i].mE1) * arcWalls[i].mRadius;
                double rd = arcWalls[i].mRadius + arcWalls[i].mWidth;
                Point2d ps2 = pt + Vector2d.XAxis.Rotate(arcWalls[i].mS2) * rd;
                Point2d ps3 = pt + Vector2d.XAxis.Rotate(arcWalls[i].mE2) * rd;

                // A polyline bulge is the tangent of a quarter of the swept angle; e.g. a half
                // circle sweeping π gives tan(π/4) = 1.
                double bulge1 = Math.Tan((arcWalls[i].mE1 - arcWalls[i].mS1) / 4);
                double bulge2 = Math.Tan((arcWalls[i].mE2 - arcWalls[i].mS2) / 4);
                // The order ps0, ps1, ps3, ps2 runs along the inner arc forward and back along the
                // outer arc, which is why the outer bulge is negated.
                new PolyPoint(ps0, bulge1);
                new PolyPoint(ps1, 0);
                new PolyPoint(ps3, -bulge2);
                new PolyPoint(ps2, 0);
            }
            count++;
        }

        /// <summary>
        /// 传入第一根线，返回所有在一条直线上的线
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<Line> GetWallLine()
        {
            // FindWall only calls this while wLines is non-empty, so the null result is not
            // reached from there.
            if (wLines.Count == 0)
                return null;

            List<Line> lines = new List<Line>();
            List<Line> newLines = new List<Line>();
            Line line = null;

            // The seed is the first non-null, non-zero segment, which after FindWall's sort is the
            // longest remaining one.
            for (int i = 0; i < wLines.Count; i++)
            {
                if (wLines[i] != null && wLines[i].Length != 0.0)
                {
                    line = wLines[i];
                    lines.Add(line);
                    break;
                }
            }
            // Segments parallel to the seed in either direction (IsParrall tests the absolute
            // value) join the group; the rest form the new wLines, and null or zero-length entries
            // are dropped from both.
            for (int i = 1; i < wLines.Count; i++)
            {
                if (wLines[i] != null && wLines[i].Length != 0.0)
                {
                    if (wLines[i].IsParrall(line))
                    {
                        lines.Add(wLines[i]);
                    }
                    else if (wLines[i].Length != 0.0)
                    {
                        newLines.Add(wLines[i]);
                    }
                }
            }

            wLines = newLines;

            // Segments are ordered by their offset across the seed line, highest first, so those
            // on one supporting line sit together; offsets within 1 are ordered longer first, and
            // equal lengths (within 1) by which starts earlier along the seed.
            lines.Sort(delegate(Line a, Line b)
            {
                Vector2d vctr = line.N.Reading().Rotate90();
                double st1 = (a.Start - line.Start) * vctr;
                double st2 = (b.Start - line.Start) * vctr;

                if (Math.Abs(st1 - st2) < 1.0)
                {
                    if (Math.Abs(a.Length - b.Length) < 1.0)
                    {
                        // aa and bb take the nearer end of each segment along line.N, so the
                        // result does not depend on which end is Start.
                        double aa = Math.Min(line.N * (a.Start - line.Start), line.N * (a.End - line.Start));
                        double bb = Math.Min(line.N * (b.Start - line.Start), line.N * (b.End - line.Start));
                        return aa.CompareTo(bb);
                    }
                    else
                        return -a.Length.CompareTo(b.Length);
                }
                else
                    return st2.CompareTo(st1);
            });

            return lines;
        }

        /// <summary>
        /// 传入第一根弧线，返回所有在一个圆弧上的线
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<AcArc2D> GetWallArc()
        {
            if (wArcs.Count == 0)
                return null;

            List<AcArc2D> es = new List<AcArc2D>();
            List<AcArc2D> remains = new List<AcArc2D>();
            // The first arc seeds the group; an arc whose center lies within 1 of it in both X and
            // Y joins, the others wait for a later pass.
            AcArc2D ac = wArcs[0];
            es.Add(ac);

            for (int i = 1; i < wArcs.Count; i++)
            {
                if (Math.Abs(wArcs[i].Center.X - ac.Center.X) < 1 &&
                    Math.Abs(wArcs[i].Center.Y - ac.Center.Y) < 1)
                {
                    es.Add(wArcs[i]);
                }
                else
                {
                    remains.Add(wArcs[i]);
                }
            }

            wArcs = remains;

            // Ascending radius lets FindArcWall pair each arc with the larger concentric arcs
            // after it.
            es.Sort(delegate(AcArc2D a, AcArc2D b)
            {
                return a.Radius.CompareTo(b.Radius);
            });

            return es;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FindWalls(List<Line> ws, List<Wall> list)
        {
            // Each line l is paired with the first later line that overlaps it and lies more than
            // 50 on the negative side across it; as the group is sorted by descending offset, that
            // first match is the one next beyond 50.
            for (int i = 0; i < ws.Count; i++)
            {
                Line l = ws[i];

                if (l == null)
                    continue;
                if (l.Length == 0.0)
                    continue;

                List<Line> o = new List<Line>();
                for (int j = i + 1; j < ws.Count; j++)
                {
                    if (ws[j] == null)
                        continue;
                    if (ws[j].Length == 0.0)
                        continue;

                    // IsUnionWall needs more than 1 of overlap at each end, so segments that only
                    // touch end to end are not paired.
                    if (l.IsUnionWall(ws[j]))
                    {
                        //垂直方向投影重叠(为避免面边也做了忸怩的方向判断)
                        if ((ws[j].Start - l.Start) * l.N.Reading().Rotate90() < -50)
                        {
                            o.Add(ws[j]);
                        }
                    }
                }

                if (o.Count <= 0)
                    continue;
                // Pairs whose lengths differ by more than 1000 are skipped, as are spacings of 50
                // or less or 700 or more; e.g. faces 240 apart with lengths 3000 and 2800 form a
                // wall.
                if (Math.Abs(l.Length - o[0].Length) > 1000.0)
                    continue;

                double disp = Math.Abs(l.GetDisp(o[0].Start));
                if (disp <= 50 || disp >= 700)
                    continue;

                // ChangLines zeroes or shortens the group lines covered by the new wall's faces,
                // such as o[0], and the zero-length checks then skip them in later iterations.
                Wall w = new Wall(l, o[0]);
                w.ChangLines(ws, wLines);
                list.Add(w);
            }
        }
        
        /// <summary>
        /// 找到连接在一起的弧墙
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FindArcWall(List<AcArc2D> acList, List<ArcWall> eList)
        {
            if (acList == null || acList.Count == 0)
                return;

            // Arcs arrive in ascending radius, so each c1 is compared only with arcs of equal or
            // larger radius after it.
            for (int i = 0; i < acList.Count; i++)
            {
                if (acList[i] == null)
                    continue;

                AcArc2D c1 = acList[i];
                Arc2d a1 = new Arc2d
                (
                    c1.Center,
                    c1.StartAngle,
                    c1.EndAngle,
                    c1.Radius
                );
                List<AcArc2D> others = new List<AcArc2D>();

                for (int j = i + 1; j < acList.Count; j++)
                {
                    if (acList[j] == null)
                        continue;

                    AcArc2D c2 = acList[j];
                    Arc2d a2 = new Arc2d
                    (
                        c2.Center,
                        c2.StartAngle,
                        c2.EndAngle,
                        c2.Radius
                    );

                    double aSt1 = c1.StartAngle;
                    double aEd1 = c1.EndAngle;
                    double aSt2 = c2.StartAngle;
                    double aEd2 = c2.EndAngle;

                    int count = 0;
                    // Each endpoint is moved one degree (π/180) into its own arc before the test,
                    // so points just inside the span are tested rather than the exact ends; any
                    // one hit counts as overlap.
                    double ang = Math.PI / 180;

                    if (a1.Contain(aSt2 + ang))
                        count += 1;
                    if (a1.Contain(aEd2 - ang))
                        count += 1;
                    if (a2.Contain(aSt1 + ang))
                        count += 1;
                    if (a2.Contain(aEd1 - ang))
                        count += 1;

                    if (count == 0)
                        continue;

                    others.Add(c2);
                }

                if (others.Count > 0)
                {
                    // If the first partner's radius matches c1's within ±Decimal, c1 yields no
                    // wall at all.
                    double disp = c1.Radius - others[0].Radius;
                    if (disp > -Decimal && disp < Decimal)
                        continue;

                    // The gap is truncated to an int and must lie strictly between 50 and 500;
                    // e.g. radii 1000 and 1240 give wl 240.
                    int wl = (int)Math.Abs(c1.Radius - others[0].Radius);

                    if (wl >= 500 || wl <= 50)
                        continue;

                    // Every partner whose gap is within 2 of wl becomes an ArcWall with c1's
                    // center and radius; the first one off by more stops the loop, since later
                    // partners are larger.
                    for (int k = 0; k < others.Count; k++)
                    {
                        if (Math.Abs(wl - Math.Abs(c1.Radius - others[k].Radius)) > 2)
                            break;
                        eList.Add(new ArcWall
                        (
                            c1.Center,
                            c1.Radius,
                            c1.StartAngle,
                            c1.EndAngle,
                            others[k].StartAngle,
                            others[k].EndAngle,
                            Math.Abs(c1.Radius - others[k].Radius)
                        ));
                    }
                }
            }
        }

        #region [LineObj]
        /// <summary>
        /// A segment stored as Start, unit direction N and Length; End is derived, so changing
        /// Start, N or Length moves it.
        /// </summary>
        class LineObj
        {
            public Point2d Start;
            public Point2d End
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get { return Start + N * Length; }
            }
            public Vector2d N;
            public double Length;

            #region [构造]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public LineObj() { }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public LineObj(Point2d start, Vector2d n, double len)
            {
                Start = start;
                N = n;
                Length = len;
            }
            #endregion

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool IsParrall(LineObj obj)
            {
                double value = N * obj.N;
                Math.Abs(value);
                // True when |N * obj.N| exceeds 0.999, so opposite directions count too; for unit
                // vectors this allows about 2.6 degrees of difference.
                if (Math.Abs(value) > (0.999))
                    return true;
                else
                    return false;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public double GetDisp(Point2d pt)
            {
                // Signed distance of pt from this line's supporting line, measured along
                // N.Rotate90(); the sign tells the side.
                return N.Rotate90() * (pt - Start);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool IsUnion(LineObj obj)
            {
                // st is where obj starts along N and ed where it ends, so this tests whether [st,
                // ed] overlaps (0, Length), given that obj runs the same way as N.
                double st = N * (obj.Start - Start);
                double ed = st + obj.Length;
                if (st < Length && ed > (0.0))
                    return true;
                else
                    return false;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool IsUnionWall(LineObj obj)
            {
                // Like IsUnion with a margin of 1 at each end; e.g. with Length 100, an obj
                // spanning 99.5 to 150 fails because 99.5 is not below 99.
                double st = N * (obj.Start - Start);
                double ed = st + obj.Length;

                if (st < (Length - 1) && ed > 1)
                    return true;
                else
                    return false;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool HasOnePointEqual(LineObj obj)
            {
                // True when any end of this line lies within 1 in both X and Y of any end of obj;
                // the four checks cover the start/end pairings.
                if (Math.Abs(Start.X - obj.Start.X) < 1 &&
                    Math.Abs(Start.Y - obj.Start.Y) < 1)
                    return true;

                if (Math.Abs(Start.X - (obj.Start + obj.N * obj.Length).X) < 1 &&
                    Math.Abs(Start.Y - (obj.Start + obj.N * obj.Length).Y) < 1)
                    return true;

                if (Math.Abs((Start + Length * N).X - obj.Start.X) < 1 &&
                    Math.Abs((Start + Length * N).Y - obj.Start.Y) < 1)
                    return true;

                if (Math.Abs((Start + Length * N).X - (obj.Start + obj.N * obj.Length).X) < 1 &&
                    Math.Abs((Start + Length * N).Y - (obj.Start + obj.N * obj.Length).Y) < 1)
                    return true;

                return false;
            }
        }
        #endregion
        #region [Line]
        /// <summary>
        /// A LineObj built from two points whose direction is normalised so that parallel segments
        /// share one N.
        /// </summary>
        class Line : LineObj
        {
            public double Disp;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public Line(Point2d sp, Point2d ep)
                : base()
            {
                Start = sp;

                N = ep - sp;
                // Components under 0.1 in size are zeroed on the raw vector to snap near-axis
                // segments; then a segment running toward −X, or toward −Y when vertical, takes
                // Start = ep and N.R(), e.g. (10,5) to (0,5) with N = (−10,0).
                if (N.X > -0.1 && N.X < 0.1) N.X = 0;
                if (N.Y > -0.1 && N.Y < 0.1) N.Y = 0;
                if (N.X < (0.0) || (N.X == (0.0) && N.Y < (0.0)))
                {
                    Start = ep;
                    N = N.R();
                }

                N = N.Normal();

                // Length is measured along the snapped, normalised N, so a slightly skewed segment
                // loses its small cross component.
                Length = Math.Abs(N * (ep - sp));
                // Offset of the supporting line from the origin, measured along N.Rotate90().
                Disp = N.Rotate90() * new Vector2d(Start.X, Start.Y);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool IsInLine(Point2d? pt)
            {
                if (!pt.HasValue)
                    return false;

                // The product of the vectors from pt to both ends is not above zero when pt lies
                // on the circle whose diameter is this segment or inside it, which includes every
                // point between the ends; a null pt gives false.
                double? value = (pt - Start) * (pt - (Start + Length * N));
                return value <= 0;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void DealLines(List<Line> list)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] == null)
                        continue;

                    // Only entries parallel to this line, within 5 of it across, and overlapping
                    // by more than 1 at each end are changed.
                    if (!IsParrall(list[i]) || Math.Abs(GetDisp(list[i].Start)) > 5 || !IsUnionWall(list[i]))
                        continue;

                    //方向相反
                    if (list[i].N * N < (0.0))
                    {
                        // Start moves to the old End so the flipped entry covers the same stretch.
                        list[i].Start = list[i].End;
                        list[i].N = -list[i].N;
                    }

                    double st = (list[i].Start - Start) * N;
                    double ed = (list[i].End - Start) * N;

                    #region [完全位于当前边内的线则删除]
                    //因为之前排序先取的都是长线，所以这条线肯定都是比较小的可以完全删除
                    if (st >= -1 && ed <= Length + 1)
                    {
                        list[i].Length = 0;
                    }
                    #endregion

                    #region [有冲突情况]
                    // An entry starting inside but running past End keeps only its part beyond
                    // End; e.g. with Length 100, an entry spanning 40 to 160 becomes Start at End
                    // with Length 60.
                    if (st >= (-1) && ed > Length + 1)
                    {
                        Point2d pt = list[i].Start;
                        list[i].Start = End;
                        list[i].Length -= (list[i].Start - pt) * list[i].N;
                    }
                    #endregion

                }
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void DealLines2(List<Line> list)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] == null)
                        continue;

                    if (!IsParrall(list[i]) || Math.Abs(GetDisp(list[i].Start)) > 5 || !IsUnionWall(list[i]))
                        continue;

                    //方向相反
                    if (list[i].N * N < (0.0))
                    {
                        list[i].Start = list[i].End;
                        list[i].N = -list[i].N;
                    }

                    double st = (list[i].Start - Start) * N;
                    double ed = (list[i].End - Start) * N;

                    #region [只处理位于边内的]
                    if (st >= -1 && ed <= Length + 1)
                    {
                        list[i].Length = 0;
                    }
                    #endregion
                }
            }
        }
        #endregion
        #region [ArcWall]
        /// <summary>
        /// Holds the inner arc (mRadius, mS1 to mE1), the angles of its partner arc (mS2 to mE2)
        /// and the radial gap mWidth; FindWall draws the outer arc at mRadius + mWidth.
        /// </summary>
        class ArcWall
        {
            public Point2d mCenter;
            public double mRadius;
            public double mWidth;

            public double mS1;
            public double mE1;
            public double mS2;
            public double mE2;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ArcWall(Point2d pt, double r1, double s1, double e1, double s2, double e2,double w)
            {
                mCenter = pt;
                mRadius = r1;
                mS1 = s1;
                mE1 = e1;
                mS2 = s2;
                mE2 = e2;
                mWidth = w;
            }

            /// <summary>
            /// 求取两弧墙的并集
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Union(ArcWall arc)
            {
                // Both spans are put in start < end order first; then each of the four bounds is
                // taken from arc when the % of the two vectors built from those angles has the
                // tested sign.
                if (mS1 > mE1)
                    mS1 -= Math.PI * 2;
                if (mS2 > mE2)
                    mS2 -= Math.PI * 2;

                Vector2d v1 = new Vector2d(mS1);
                Vector2d v2 = new Vector2d(arc.mS1);

                if (v1 % v2 < 0)
                    mS1 = arc.mS1;

                Vector2d v3 = new Vector2d(mE1);
                Vector2d v4 = new Vector2d(arc.mE1);

                if (v3 % v4 > 0)
                    mE1 = arc.mE1;

                v1 = new Vector2d(mS2);
                v2 = new Vector2d(arc.mS2);

                if (v1 % v2 < 0)
                    mS2 = arc.mS2;

                v3 = new Vector2d(mE2);
                v4 = new Vector2d(arc.mE2);

                if (v3 % v4 > 0)
                    mE2 = arc.mE2;
            }

            /// <summary>
            /// 找出与圆弧相交的所有墙上的弧
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public List<ArcWall> FindInCir(List<ArcWall> list)
            {
                List<ArcWall> walls = new List<ArcWall>();

                foreach (ArcWall aw in list)
                {
                    //这里小于5是因为圆弧的精度经常很低，和直墙分割时有别
                    if (Math.Abs(mRadius - aw.mRadius) < 5 &&
                        Math.Abs(mWidth - aw.mWidth) < 5)
                    {
                        walls.Add(aw);
                    }
                }

                return walls;
            }
        }
        #endregion

        /// <summary>
        /// 涉及到各条墙线的内容，包括墙上线，删除时需要修改的数据等
        /// </summary>
        #region [Wall]
        class Wall : LineObj
        {
            /// <summary>
            /// Half the spacing between the two faces, as set in the constructor.
            /// </summary>
            private double mWidth;
            public double Width
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get { return mWidth; }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set { mWidth = value; }
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public Wall(Line la, Line lb)
            {
                // lb is projected onto la's direction and the wall spans from the smaller start to
                // the larger end; e.g. la over 0..3000 and lb over 200..3200 give Start at 0 and
                // Length 3200.
                double st = la.N * (lb.Start - la.Start);
                double ed = st + lb.Length;
                double stmin = Math.Min(0, st);
                double edmax = Math.Max(la.Length, ed);
                Start = la.Start + la.N * stmin;
                N = la.N;
                // Width is half the perpendicular gap; moving Start by Width against N.Rotate90()
                // puts it midway between the faces when lb lies on that side.
                Width = Math.Abs(N.Rotate90() * (lb.Start - la.Start)) * 0.5;
                Start -= N.Rotate90() * Width;
                Length = edmax - stmin;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void ChangLines(List<Line> list1, List<Line> list2)
            {
                Point2d[] pts = new Point2d[4];
                // The two face lines are rebuilt at ±Width from Start over the full wall length,
                // and each trims the segments it covers in list1.
                pts[0] = Start + N.Rotate90() * Width;
                pts[1] = Start - N.Rotate90() * Width;
                pts[2] = pts[1] + N * Length;
                pts[3] = pts[0] + N * Length;
                Line l1 = new Line(pts[0], pts[3]);
                Line l2 = new Line(pts[1], pts[2]);

                l1.DealLines(list1);
                l2.DealLines(list1);
            }
        }
        #endregion
    }
}
