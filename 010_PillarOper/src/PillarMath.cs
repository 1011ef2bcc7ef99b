/*
 * Models a closed outline whose vertices each carry a Bulge that turns the segment to the next
 * vertex into an arc. From that outline it derives an offset contour (JaiXian), sorted distinct X
 * and Y stops, editing grips and a compact byte encoding. Edits from MoveGrip, GripA input and
 * To_Arc rewrite Points, then JianCa or ToUpdate rebuilds Xs, Ys and JaiXian. SideLineDimX and
 * SideLineDimY read Xs and Ys through SideLines.mData to draw chained dimensions. AddPillarVert
 * binds nearby points to offset lines so MoveX and MoveY can drag them, and HighLow orders
 * PillarVert objects along outlines and alternates their IsGao flag.
 */
using Forming;
using Grand;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PillarOper
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    class PillarMath
    {
        /// <summary>
        /// Owning outline, used by JianCa to rebuild its dimension figures and by GripC to reach
        /// the document's shape.
        /// </summary>
        internal SideLines Side;
        /// <summary>
        /// Closed ring: the last vertex joins back to the first, and the Bulge of vertex i
        /// describes the segment from i to i+1, with zero meaning straight.
        /// </summary>
        internal SideLines.VERTEX[] Points;
        /// <summary>
        /// Offset pieces built by GetJai: BOUN_L for lines and BOUN_A for arcs. Entries appended by
        /// GetJai's extension pass have isBan set.
        /// </summary>
        internal BOUN[] JaiXian;
        /// <summary>
        /// Sorted, distinct X stops. For a circle these are only the left and right extents.
        /// </summary>
        internal float[] Xs;
        internal float[] Ys;
        /// <summary>
        /// Set to true by the constructors and to false by ToUpdate.
        /// </summary>
        internal bool isUpdate;
        /// <summary>
        /// Points stays null for a null or empty list. Neither constructor builds Xs, Ys or
        /// JaiXian; that happens in ToUpdate, or lazily in GetHornPoints and IsInside.
        /// </summary>
        internal PillarMath(IList<SideLines.VERTEX> pts, SideLines side)
        {
            isUpdate = true;
            this.Side = side;
            if (pts != null && pts.Count > 0)
                Points = pts.ToArray();
        }
        /// <summary>
        /// Narrows each double coordinate to float and leaves Bulge at the value the two-argument
        /// VERTEX constructor gives it.
        /// </summary>
        internal PillarMath(IList<Arith.Point2d> pts, SideLines side)
        {
            isUpdate = true;
            this.Side = side;
            if (pts != null && pts.Count > 0)
                Points = pts.Select(p => new SideLines.VERTEX((float)p.X, (float)p.Y)).ToArray();
        }
        internal int Count
        {
            get
            {
                if (Points != null)
                    return Points.Length;
                else
                    return 0;
            }
        }
        internal SideLines.VERTEX this[int i]
        {
            get { return Points[i]; }
            set { Points[i] = value; }
        }
        /// <summary>
        /// Only shrinks the array. Xs, Ys and JaiXian are not rebuilt until ToUpdate or JianCa
        /// runs.
        /// </summary>
        internal void RemoveAt(int i)
        {
            Overt.ArrayRemoveAt(ref Points, i);
        }
        /// <summary>
        /// Collects the endpoints of the straight offset pieces into pts and skips arc pieces. A
        /// point is skipped when it lies within 20 units of any point already in the list,
        /// including points the caller put there before the call.
        /// </summary>
        internal void GetHornPoints(List<Pointf> pts)
        {
            if (JaiXian == null)
                JaiXian = GetJai(40);
            if (JaiXian == null)
                return;

            Action<Pointf> act = (pt) =>
                {
                    for (int i = 0; i < pts.Count; i++)
                    {
                        // Compares squared lengths against 20 squared, so no square root is
                        // needed.
                        if ((pts[i] - pt).LengthSqrd() < 20 * 20)
                            return;
                    }
                    pts.Add(pt);
                };
            for (int i = 0; i < JaiXian.Length; i++)
            {
                if (JaiXian[i] is BOUN_L)
                {
                    BOUN_L bl = JaiXian[i] as BOUN_L;
                    act(bl.Start);
                    act(bl.End);
                }
            }
        }
        
        
        /// <summary>
        /// True only for exactly two vertices whose bulges are both within 1e-6 of +1 or both
        /// within 1e-6 of -1; mixed signs give false. Circle and ToUpdate then treat the two points
        /// as the ends of a diameter.
        /// </summary>
        internal bool IsCirc
        {
            get
            {
                if (Points.Length != 2)
                    return false;

                float Alf = 0.000001f;
                return (1 - Alf < Points[0].Bulge && Points[0].Bulge < 1 + Alf &&
                    1 - Alf < Points[1].Bulge && Points[1].Bulge < 1 + Alf) ||
                    (-1- Alf < Points[0].Bulge && Points[0].Bulge < -1 + Alf &&
                    -1- Alf < Points[1].Bulge && Points[1].Bulge < -1 + Alf);
            }
        }

        /// <summary>
        /// Replaces the single vertex that falls inside bound with an arc through its two
        /// neighbours, stored as the Bulge of the previous vertex. Returns false with Points
        /// unchanged when there are fewer than 3 vertices, when no vertex or more than one vertex
        /// lies inside, or when no circle passes through the three points.
        /// </summary>
        internal bool To_Arc(Boundf bound)
        {
            if (Points.Length < 3)
                return false;

            int id = -1;
            for (int i = 0; i < Points.Length; i++)
            {
                if (bound.Contains(Points[i].Point))
                {
                    if (id != -1)
                        return false;
                    id = i;
                }
            }
            if (id == -1)
                return false;

            // Neighbour indices wrap around the ring: for id 0, id0 is the last vertex, and for
            // the last id, id2 is 0.
            int id0 = id == 0 ? Points.Length - 1 : id - 1;
            int id2 = id == Points.Length - 1 ? 0 : id + 1;

            Point2d p0 = new Point2d(Points[id0].X, Points[id0].Y);
            Point2d p1 = new Point2d(Points[id].X, Points[id].Y);
            Point2d p2 = new Point2d(Points[id2].X, Points[id2].Y);

            var cir = Circle2d.CreatorCircle(p0, p1, p2);
            if (cir.HasValue == false)
                return false;

            // _l is half the chord p0-p2, and _l0 is the distance from the chord's midpoint to the
            // centre.
            Point2d mm = p0.Mid(p2);
            double _l, _l0, _l1;
            _l = (mm - p0).Length();
            _l0 = (mm - cir.Value.Circle).Length();

            // Bulge magnitude is sagitta divided by half-chord. The sagitta is the radius plus _l0
            // when the side tests put p1 and the centre on the same side of the chord, and the
            // radius minus _l0 otherwise. For p0 (0,0), p2 (2,0), p1 (1,0.5): the centre is
            // (1,-0.75), the radius 1.25 and _l0 0.75, so the magnitude is (1.25-0.75)/1 = 0.5.
            // With p1 (1,1) it is (1+0)/1 = 1.
            _l1 = (cir.Value.Radius + (((p2 - p0) % (p1 - p0)) * ((p2 - p0) % (cir.Value.Circle - p0)) > 0 ? _l0 : -_l0)) / _l;
            // Sets the sign from the side of chord p0-p2 on which p1 lies.
            if ((p2 - p0) % (p1 - p0) > 0)
            {
                _l1 = -_l1;
            }

            // Removing index 0 shifts every vertex down by one. id0, which was the old last index,
            // then equals the new Length and is clamped back onto that same vertex; for any other
            // id, id0 is below the removed index and is unaffected.
            Overt.ArrayRemoveAt(ref Points, id);
            if (id0 == Points.Length)
                id0 = Points.Length - 1;

            Points[id0].Bulge = (float)_l1;
            ToUpdate();

            return true;
        }
        /// <summary>
        /// Rebuilds all derived data. It clears Xs, Ys and JaiXian, leaves them null below two
        /// vertices, and otherwise fills them again. For a circle the stops are centre ± radius;
        /// for a polygon they are the vertex coordinates, without arc bulge extents.
        /// </summary>
        internal void ToUpdate()
        {
            isUpdate = false;
            JaiXian = null;
            Xs = null;
            Ys = null;
            if (Points == null || Points.Length < 2)
                return;

            List<float> ls = new List<float>();
            List<float> ys = new List<float>();
            if (IsCirc)
            {
                var v = (Points[1].Point - Points[0].Point) * 0.5f;
                float r = v.Length();
                Pointf c = Points[0].Point + v;
                ls.Add(c.X - r);
                ls.Add(c.X + r);

                ys.Add(c.Y - r);
                ys.Add(c.Y + r);
            }
            else
            {
                for (int i = 0; i < Points.Length; i++)
                {
                    ls.Add(Points[i].X);
                    ys.Add(Points[i].Y);
                }
            }
            // Distinct runs before the sort so that shared coordinates give one stop. For example,
            // the rectangle (0,0),(100,0),(100,50),(0,50) yields Xs {0,100} and Ys {0,50}, which
            // the dimension figures turn into one span each.
            Xs = ls.Distinct().ToArray();
            Ys = ys.Distinct().ToArray();
            Array.Sort(Xs);
            Array.Sort(Ys);
            // Offset distance 40. GetJai flips the side according to Fang.
            JaiXian = GetJai(40);
        }

        /// <summary>
        /// Draws the offset contour in translucent teal and skips null entries. Lines go through
        /// DrawLine and arc pieces through DrawArc.
        /// </summary>
        internal void Draw(Monitor g)
        {
            if (JaiXian != null)
            {
                g.SetMode(4);
                g.SetColor(Color.FromArgb(100, Color.Teal));
                for (int i = 0; i < JaiXian.Length; i++)
                {
                    if (JaiXian[i] != null)
                    {
                        if (JaiXian[i] is BOUN_L)
                        {
                            BOUN_L bl = (BOUN_L)JaiXian[i];
                            g.DrawLine(bl.Start, bl.End);
                        }
                        else
                        {
                            BOUN_A ba = (BOUN_A)JaiXian[i];
                            g.DrawArc(ba.Arc);
                        }
                    }
                }
                g.SetMode(4);
            }
        }
        /// <summary>
        /// Snaps pt onto the offset contour. Without a contour it returns pt unchanged. A line
        /// endpoint within r is returned at once, in JaiXian order rather than as the nearest one.
        /// Otherwise it returns the closest perpendicular foot on a line, or the arc point at pt's
        /// angle, within r, and null when nothing qualifies.
        /// </summary>
        internal Pointf? FindPoint(Pointf pt, float r)
        {
            if (JaiXian == null)
                return pt;

            float rr = r * r;
            float d = float.MaxValue;
            Pointf? res = null;
            for (int i = 0; i < JaiXian.Length; i++)
            {
                if (JaiXian[i] != null)
                {
                    if (JaiXian[i] is BOUN_L)
                    {
                        BOUN_L bl = ((BOUN_L)JaiXian[i]);
                        Vectorf v = bl.Start - pt;
                        if (v.LengthSqrd() <= rr)
                            return bl.Start;

                        Vectorf v2 = bl.End - pt;
                        if (v2.LengthSqrd() <= rr)
                            return bl.End;


                        Vectorf vbl = bl.End - bl.Start;
                        Vectorf norm = vbl.Normal();

                        // Projection of pt onto the line's direction. Only feet strictly between
                        // the ends count, so a point beyond an end never snaps to that piece's
                        // line.
                        float len = norm * (pt - bl.Start);
                        if (len > 0 && len < norm * (bl.End - bl.Start))
                        {
                            // Perpendicular distance from the line, measured along the R90
                            // direction.
                            float _d = Math.Abs(norm.R90 * (pt - bl.Start));
                            if (_d < d && _d <= r)
                            {
                                res = bl.Start + norm * len;
                                d = _d;
                            }
                        }
                    }
                    else
                    {
                        BOUN_A ba = (BOUN_A)JaiXian[i];
                        // Only arcs whose angular span contains pt's angle around the centre are
                        // tried, and the candidate is the arc point on that ray.
                        Vectorf v = pt - ba.Arc.Center;
                        float a = v.Angle();
                        if (ba.Arc.ContainsAngle(a))
                        {
                            var pf = ba.Arc.GetPointAtAngle(a);
                            a = (pf - pt).Length();
                            if (a < d && a <= r)
                            {
                                res = pf;
                                d = a;
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// True when both points lie within 10 units of the same straight offset line, measured
        /// perpendicular to it, and both project strictly between its ends. Arc pieces never match,
        /// and a contour that cannot be built gives false.
        /// </summary>
        internal bool IsInside(Pointf spt, Pointf ept)
        {
            if (JaiXian == null)
                JaiXian = GetJai(40);

            if (JaiXian == null)
                return false;

            for (int i = 0; i < JaiXian.Length; i++)
            {
                if (JaiXian[i] != null)
                {
                    if (JaiXian[i] is BOUN_L)
                    {
                        BOUN_L bl = ((BOUN_L)JaiXian[i]);
                        Vectorf vbl = bl.End - bl.Start;
                        Vectorf norm = vbl.Normal();
                        double l = norm * vbl;
                        if (Math.Abs(norm.R90 * (spt - bl.Start)) <= 10 &&
                            Math.Abs(norm.R90 * (ept - bl.Start)) <= 10)
                        {
                            double len = norm * (spt - bl.Start);
                            double len2 = norm * (ept - bl.Start);
                            if ((0 < len) &&
                                (len < l) &&
                                (0 < len2) &&
                                (len2 < l))
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A circle gets a single GripC on its rightmost point, centre plus (radius, 0). Otherwise
        /// each vertex gets a plain Grip whose Data is its index, plus one midpoint grip for the
        /// segment arriving at it: GripA on a straight segment, GripB at the arc's midpoint. Both
        /// carry the segment's start index.
        /// </summary>
        internal void GetGrips(List<Grip> gs)
        {
            if (IsCirc)
            {
                Vectorf v = (Points[1].Point - Points[0].Point) * 0.5f;
                Pointf c = Points[0].Point + v;
                gs.Add(new GripC(this, c + new Vectorf(v.Length(), 0)));
            }
            else
            {
                // Starting with pre at the last index makes the first midpoint grip belong to the
                // closing segment from the last vertex back to vertex 0.
                int pre = Points.Length - 1;
                for (int i = 0; i < Points.Length; i++)
                {
                    gs.Add(new Grip(Points[i].Point, i, false));
                    if (Points[pre].Bulge == 0)
                    {
                        Pointf pf = Points[pre].Point + (Points[i].Point - Points[pre].Point) * 0.5f;
                        gs.Add(new GripA(pf, pre, this));
                    }
                    else
                    {
                        Pointf pf = new Arcf(Points[pre].Point, Points[i].Point, Points[pre].Bulge).MidPoint;
                        gs.Add(new GripB(pf, pre));
                    }
                    pre = i;
                }
            }
        }



        /// <summary>
        /// The Data of every grip type here is a vertex index. Dragging a GripA inserts a straight
        /// vertex after that index at the dropped point, and dragging a GripB reshapes that
        /// segment's bulge. A vertex grip moves its vertex, but not when fewer than 3 vertices
        /// remain.
        /// </summary>
        internal void MoveGrip(Grip gp, Vectorf v)
        {
            int index = (int)gp.Data;
            if (gp is GripA)
            {
                index++;
                Overt.ArrayInsertAdd(ref Points, index, new SideLines.VERTEX(gp.Point + v,0));
                // Passes the new vertex's index, so only that vertex is snapped to its neighbours'
                // axes.
                JianCa(index);
            }
            else if (gp is GripB)
            {
                // Turns the dragged point into a bulge. c is the chord's midpoint, l is half the
                // chord, and r is the dropped point's signed offset from the chord. For a chord
                // (0,0)-(200,0) dragged to (100,50): l is 100 and |r| is 50, so |bulge| is 0.5. An
                // offset under 20 straightens the segment back to a bulge of 0.
                int id = index == Points.Length - 1 ? 0 : index + 1;
                Vectorf v1 = Points[id].Point - Points[index].Point;
                Vectorf normal = v1.Normal();

                float l = normal * v1 * 0.5f;
                Pointf c = Points[index].Point + normal * l;
                float r = normal.R90 * (gp.Point + v - c);
                var vt = Points[index];
                vt.Bulge = Math.Abs(r) < 20 ? 0 : -r / l;

                Points[index] = vt;

                // -1 matches no index, so no vertex is snapped. Collinear cleanup and the rebuild
                // still run.
                JianCa(-1);
            }
            else
            {
                if (Points.Length < 3)
                    return;
                Pointf pf = Points[index].Point + v;
                Points[index] = new SideLines.VERTEX(pf, Points[index].Bulge);
                JianCa(index);
            }
        }
        /// <summary>
        /// Tidies Points after an edit. Vertex f takes a neighbour's X or Y when it is within 10
        /// units of it. Repeated vertices are dropped, and so is the middle vertex of any run whose
        /// directions are parallel or opposite within |cos| 0.999. The pass then rebuilds the
        /// derived data and any existing dimension figures.
        /// </summary>
        internal void JianCa(int f)
        {
            if (Points.Length < 2)
                return;

            List<SideLines.VERTEX> vs = new List<SideLines.VERTEX>();
            SideLines.VERTEX start = Points[0];
            Vectorf N = new Vectorf();

            // Adds v unless it equals the last kept vertex. When the direction from the last kept
            // vertex to v is parallel to the previous direction N, the last kept vertex is removed
            // first. For (0,0),(50,0),(100,0), the vertex (50,0) is dropped. Bulges are not
            // considered.
            Action<SideLines.VERTEX> act = (v) =>
                {
                    if (vs.Count > 0)
                    {
                        if (start == v)
                            return;

                        Vectorf vt = new Vectorf(v.X - start.X, v.Y - start.Y).Normal();
                        if (vs.Count > 1 && Math.Abs(N * vt) > 0.999)
                        {
                            vs.RemoveAt(vs.Count - 1);
                        }
                        N = vt;
                    }
                    start = v;
                    vs.Add(v);
                };

            int pre = f == 0 ? Points.Length - 1 : f - 1;
            int next = f == Points.Length - 1 ? 0 : f + 1;

            for (int i = 0; i < Points.Length; i++)
            {
                SideLines.VERTEX v = Points[i];
                if (i == f)
                {
                    // Checks the previous neighbour first, then the next one, so when both are
                    // within 10 units the next neighbour's coordinate wins.
                    if (Math.Abs(Points[pre].X - v.X) < 10)
                        v.X = Points[pre].X;
                    if (Math.Abs(Points[pre].Y - v.Y) < 10)
                        v.Y = Points[pre].Y;
                    if (Math.Abs(Points[next].X - v.X) < 10)
                        v.X = Points[next].X;
                    if (Math.Abs(Points[next].Y - v.Y) < 10)
                        v.Y = Points[next].Y;
                }
                act(v);
            }


            // Closing check, made only when more than 3 vertices are kept. The last kept vertex is
            // dropped when the edge from it back to vertex 0 runs parallel to the edge that led
            // into it.
            if (vs.Count > 3)
            {
                Vectorf vn = new Vectorf(start.X - Points[0].X, start.Y - Points[0].Y).Normal();
                if (Math.Abs(N * vn) > 0.999)
                {
                    vs.RemoveAt(vs.Count - 1);
                }
            }

            Points = vs.ToArray();
            ToUpdate();
            // Dimension figures are recreated only if they already exist, so they pick up their
            // default positions from the rebuilt data.
            if (Side != null)
            {
                if (Side.DimX != null)
                    Side.DimX = new SideLineDimX(Side);
                if (Side.DimY != null)
                    Side.DimY = new SideLineDimY(Side);
            }
        }

        /// <summary>
        /// Sign of the winding, from the sum of (xj+xi)(yj−yi) over the edges. A positive sum gives
        /// -1, and a negative or zero sum gives 1; fewer than 3 vertices give 0. For the square
        /// (0,0),(1,0),(1,1),(0,1) the sum is -2, so the result is 1.
        /// </summary>
        internal int Fang()
        {
            if (Points == null || Points.Length < 3)
                return 0;
            double a = 0.0;
            for (int i = 0, j = Points.Length - 1; i < Points.Length; j = i++)
            {
                a +=
                    (Points[j].X + Points[i].X) *
                        (Points[j].Y - Points[i].Y);
            }
            if (a > 0)
                return -1;
            else
                return 1;
        }

        /// <summary>
        /// Builds the offset contour at distance off. Each segment is offset to a side set by Fang.
        /// Neighbouring offsets are trimmed to meet, including last with first, and every LINE is
        /// extended backwards and forwards to where its line meets another segment. Returns null
        /// for fewer than two vertices or when every segment is too short.
        /// </summary>
        BOUN[] GetJai(float off)
        {
            if (Points.Length < 2)
                return null;

            // Two vertices form a circle, and their arc offsets need no winding sign.
            if (Points.Length > 2)
                off *= Fang();

            List<LINEAR> jts = new List<LINEAR>();
            int pre = Points.Length - 1;
            for (int i = 0; i < Points.Length; i++)
            {
                // Segments whose ends lie within 30 units in both X and Y are skipped. pre still
                // advances, so the next segment starts at the skipped segment's end.
                if (Math.Abs(Points[pre].X - Points[i].X) < 30 &&
                    Math.Abs(Points[pre].Y - Points[i].Y) < 30)
                {
                    pre = i;
                    continue;
                }
                if (Points[pre].Bulge == 0)
                    jts.Add(new LINE((VertexF)Points[pre], (VertexF)Points[i], off));
                else
                {
                    ARC _arc = new ARC((VertexF)Points[pre], (VertexF)Points[i], off);
                    jts.Add(_arc);
                }
                pre = i;
            }
            if (jts.Count == 0)
                return null;

            // Joins each offset to the next and finally closes the ring. An arc followed by an arc
            // is left unjoined by the pair overload.
            for (int i = 0; i < jts.Count - 1; i++)
            {
                GetJai(jts[i], jts[i + 1]);
            }
            GetJai(jts[jts.Count - 1], jts[0]);

            List<BOUN> Lines = new List<BOUN>();
            for (int i = 0; i < jts.Count; i++)
            {
                if (jts[i] is LINE)
                {
                    LINE l = (LINE)jts[i];
                    Lines.Add(new BOUN_L(l.Start, l.End));
                }
                else
                {
                    ARC l = (ARC)jts[i];
                    Lines.Add(new BOUN_A(l.Arc2));
                }
            }

            // Splits at pf any straight piece that pf lies on, within 1 unit sideways and more
            // than 1 unit inside each end. The piece is cut into Start→foot and pf→End.
            // Lines.Count is read once at entry, so pieces appended during the call are not
            // examined again.
            Action<Pointf> act = (pf) =>
                {
                    for (int i = Lines.Count, j = 0; j < i; j++)
                    {
                        if (Lines[j] is BOUN_L)
                        {
                            BOUN_L bl = Lines[j] as BOUN_L;
                            Vectorf v = bl.End - bl.Start;
                            Vectorf norm = v.Normal();

                            float len = norm * v;


                            float len2 = norm * (pf - bl.Start);
                            if (len2 > 1 && len2 < len - 1)
                            {
                                float _d = norm.R90 * (pf - bl.Start);

                                if (_d > -1 && _d < 1)
                                {
                                    Lines.Add(new BOUN_L(pf, bl.End));
                                    bl.End = bl.Start + norm * len2;
                                }

                            }
                        }
                    }
                };
            // Extension pass over each offset LINE. Every other segment reports, as JAO records,
            // where the LINE's infinite line crosses it. D holds the signed distance from l.Start.
            List<BOUN> LS = new List<BOUN>();
            for (int i = 0; i < jts.Count; i++)
            {
                if (jts[i] is LINE)
                {
                    LINE l = (LINE)jts[i];

                    List<JAO> outlist = new List<JAO>();
                    for (int j = 0; j < jts.Count; j++)
                        if (i != j)
                            jts[j].JAO(l, outlist);

                    // Orders candidates by D through Overt.Sort. The two picks below rely on that
                    // order to find the crossings just behind the start and just past the end.
                    Overt.Sort(outlist, (a, b) =>
                        {
                            return b.D < a.D;
                        });
                    // The start-side crossing must lie more than 1 unit behind l.Start. Records
                    // with a null Linear mark crossings with an un-offset line or arc, and they
                    // add no extension.
                    JAO jao = outlist.LastOrDefault((a) =>
                        {
                            return a.D < -1;
                        });
                    if (jao != null && jao.Linear != null)
                    {
                        act(l.Start);
                        act(jao.Pt);
                        BOUN_L bl = new BOUN_L(l.Start, jao.Pt);
                        bl.isBan = true;
                        LS.Add(bl);
                    }

                    // len is the line's own length plus 1 unit, so only crossings beyond the end
                    // qualify.
                    float len = l.V * (l.End - l.Start) + 1;
                    jao = outlist.FirstOrDefault((a) =>
                        {
                            return a.D > len;
                        });
                    if (jao != null && jao.Linear != null)
                    {
                        act(l.End);
                        act(jao.Pt);
                        BOUN_L bl = new BOUN_L(l.End, jao.Pt);
                        bl.isBan = true;
                        LS.Add(bl);
                    }
                }
            }
            // Extension pieces go after the base pieces, so base pieces keep the same indices as
            // jts.
            Lines.AddRange(LS);
            return Lines.ToArray();
        }

        /// <summary>
        /// Trims two consecutive offset segments to a shared point and returns it. Two lines meet
        /// where Vectorf.RadialInter puts them. A line and an arc meet at one of the circle-line
        /// hits, chosen by a side test. Returns null, leaving both ends untouched, for parallel
        /// lines, for no circle hit, or for an arc followed by an arc.
        /// </summary>
        Pointf? GetJai(LINEAR l, LINEAR r)
        {
            if (l is LINE)
            {
                LINE l1 = (LINE)l;
                if (r is LINE)
                {
                    LINE l2 = (LINE)r;
                    Pointf? pt = Vectorf.RadialInter(l1.Start, l1.V, l2.Start, l2.V);
                    if (pt.HasValue)
                    {
                        l1.End = pt.Value;
                        l2.Start = pt.Value;
                        return pt.Value;
                    }
                }
                else
                {
                    ARC arc = (ARC)r;
                    Pointf c = arc.Arc2.Center;
                    Pointf[] pts = new Circlef(c, arc.Arc2.Radius).IntersectPoint(l1.Start, l1.V);
                    if (pts != null)
                    {
                        Pointf pt = pts[0];
                        // With two hits, the side of the arc's original start relative to the
                        // line's perpendicular picks which hit becomes the joint.
                        if (pts.Length > 1 && l1.V.R90 % (c - arc.Point) > 0)
                            pt = pts[1];
                        l1.End = pt;
                        arc.SetStart(pt);
                        return pt;
                    }
                }
            }
            else
            {
                ARC arc = (ARC)l;
                if (r is LINE)
                {
                    LINE l2 = (LINE)r;
                    Pointf c = arc.Arc2.Center;
                    Pointf[] pts = new Circlef(c, arc.Arc2.Radius).IntersectPoint(l2.Start, l2.V);
                    if (pts != null)
                    {
                        Pointf pt = pts[0];
                        // Same choice as for a line followed by an arc, made here with the next
                        // line's original start point and the opposite perpendicular.
                        if (pts.Length > 1 && -l2.V.R90 % (c - l2.Point) < 0)
                            pt = pts[1];
                        l2.Start = pt;
                        arc.SetEnd(pt);
                        return pt;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Bounding box of the outline, arcs included. Straight segments add their end vertex; arcs
        /// add their full bound, and the closing segment is checked separately. Returns a default
        /// Boundf for fewer than two vertices.
        /// </summary>
        internal Boundf LinesBound()
        {
            if (Points == null || Points.Length < 2)
                return new Boundf();

            Boundf bound = new Boundf(new Pointf(Points[0].X, Points[0].Y));
            int i = 1;
            for (; i < Points.Length; i++)
            {
                if (Points[i - 1].Bulge == 0)
                    bound.Add(new Pointf(Points[i].X, Points[i].Y));
                else
                {
                    Arcf arc = new Arcf(Points[i - 1].Point, Points[i].Point, Points[i - 1].Bulge);
                    bound.Update(arc.GetBound());
                }
            }
            if (Points[i - 1].Bulge != 0)
            {
                Arcf arc = new Arcf(Points[i - 1].Point, Points[0].Point, Points[i - 1].Bulge);
                bound.Update(arc.GetBound());
            }
            return bound;
        }

        /// <summary>
        /// Wraps each PillarVert as a VERT and each Arounds point as a GUJI. Each offset piece in
        /// turn claims the wrappers near it. BOUN_L.Add nulls out the entries it takes, so a point
        /// binds to the first accepting piece in JaiXian order. Does nothing until JaiXian exists.
        /// </summary>
        internal void AddPillarVert(List<Figure> es)
        {
            if (JaiXian == null)
                return;

            List<MVERT> vs = new List<MVERT>();
            foreach (Figure f in es)
            {
                if (f is PillarVert)
                    vs.Add(new VERT(f as PillarVert));
                else if (f is Arounds)
                {
                    Arounds a = f as Arounds;
                    for (int i = 0; i < a.Count; i++)
                        vs.Add(new GUJI(a, i));
                }
            }
            for (int i = 0; i < JaiXian.Length; i++)
            {
                if (JaiXian[i] != null)
                    JaiXian[i].Add(vs);
            }
        }

        /// <summary>
        /// Forwards a move to every offset piece; x is the coordinate that splits fixed points from
        /// moving ones.
        /// </summary>
        internal void MoveX(int x, Vectorf v)
        {
            if (JaiXian == null)
                return;
            for (int i = 0; i < JaiXian.Length; i++)
            {
                if (JaiXian[i] != null)
                    JaiXian[i].MoveX(x, v);
            }
        }

        internal void MoveY(int x, Vectorf v)
        {
            if (JaiXian == null)
                return;
            for (int i = 0; i < JaiXian.Length; i++)
            {
                if (JaiXian[i] != null)
                    JaiXian[i].MoveY(x, v);
            }
        }

        /// <summary>
        /// Encoding: one flag byte (1 when any vertex has a bulge), one count byte capped at 255,
        /// then for each vertex X and Y as Int16 and, only when flagged, Bulge as a float. A
        /// straight rectangle therefore takes 2 + 4×4 = 18 bytes. Open reads this layout back.
        /// </summary>
        internal byte[] GetBitData()
        {
            FStream f = new FStream();
            bool b = false;
            foreach (SideLines.VERTEX v in Points)
            {
                if (v.Bulge != 0)
                {
                    b = true;
                    break;
                }
            }
            int len = Points.Length;
            if (len > 255)
                len = 255;
            f.WriteByte(b ? (byte)1 : (byte)0);//1
            f.WriteByte((byte)len);//1
            for (int i = 0; i < len; i++)
            {
                // The cast to short drops the fraction, so coordinates read back through Open are
                // whole numbers.
                f.WriteInt16((short)Points[i].X);//2
                f.WriteInt16((short)Points[i].Y);//2
                if (b)
                    f.WriteFloat(Points[i].Bulge);//4
            }
            return f.ToArray();
        }

        /// <summary>
        /// °¼Ëº
        /// </summary>
        class JAO
        {
            /// <summary>
            /// Linear is the offset segment that was crossed, or null for a crossing with an
            /// un-offset line or arc. T is the fraction along that segment, D the signed distance
            /// along the probing line from its Start, and Pt the crossing point.
            /// </summary>
            public LINEAR Linear;
            public float T;
            public float D;
            public Pointf Pt;
            public JAO(LINEAR l, float t, float d, Pointf pt)
            {
                Linear = l;
                T = t;
                D = d;
                Pt = pt;
            }
        }
        class LINEAR
        {
            /// <summary>
            /// Start point of the un-offset vertex pair that the segment came from.
            /// </summary>
            public Pointf Point;
            public List<float> Jps;

            /// <summary>
            /// Base version reports no crossings.
            /// </summary>
            public virtual void JAO(LINE l, List<JAO> outlist)
            {

            }

            public LINEAR()
            {
                Jps = new List<float>(1);
            }
        }
        class LINE : LINEAR
        {
            /// <summary>
            /// Offset ends, moved off the original segment by V.R90 times off, and later trimmed by
            /// the pair overload of GetJai.
            /// </summary>
            public Pointf Start;
            public Pointf End;
            public Vectorf V;
            public LINE(VertexF sp, VertexF ep, float off)
            {
                Point = sp.Point;
                V = (ep.Point - sp.Point).Normal();
                Vectorf R90 = V.R90 * off;
                this.Start = sp.Point + R90;
                this.End = ep.Point + R90;
            }

            /// <summary>
            /// a1 and a2 are the signed distances of this segment's ends from l. A crossing counts
            /// only when one end is at least 10 units on each side. For a1 = -20 and a2 = 30, d is
            /// 0.4, so the crossing sits 40% of the way from Start. A second record, with a null
            /// Linear, gives where l meets this segment's un-offset line.
            /// </summary>
            public override void JAO(LINE l, List<JAO> outlist)
            {
                Pointf? pt = Vectorf.RadialInter(l.Start, l.V, Point, V);
                if (pt.HasValue == false)
                    return;
                float a1 = l.V.R90 * (this.Start - l.Start);
                float a2 = l.V.R90 * (this.End - l.Start);
                if ((a1 > -10 && a2 > -10) || (a1 < 10 && a2 < 10))
                    return;

                if (a1 > -10 && a1 < 10 && a2 > -10 && a2 < 10)
                    return;


                float d = a1 / (a1 - a2);
                Pointf pt2 = this.Start + (this.End - this.Start) * d;
                float t = l.V * (pt2 - l.Start);

                // Crossings within 1 unit of l's own ends are the joints made by the pair overload
                // of GetJai, and are ignored.
                if (pt2.Equals(l.Start, 1) || pt2.Equals(l.End, 1))
                    return;

                outlist.Add(new JAO(this, d, t, pt2));

                t = l.V * (pt.Value - l.Start);
                outlist.Add(new JAO(null, 0, t, pt.Value));
            }
        }
        class ARC : LINEAR
        {
            /// <summary>
            /// Arc1 is the original arc and Arc2 the concentric offset. Its radius grows by off for
            /// a negative bulge and shrinks by off otherwise, keeping the same angles until a join
            /// trims them.
            /// </summary>
            public Arcf Arc1;
            public Arcf Arc2;
            public bool Fan;
            public ARC(VertexF sp, VertexF ep, float off)
            {
                Point = sp.Point;
                Arc1 = new Arcf(sp.Point, ep.Point, sp.Bulge);

                Fan = sp.Bulge < 0;
                if (Fan == false)
                    off = -off;

               Arc2 = new Arcf(Arc1.Center, Arc1.Radius + off, Arc1.SAngle, Arc1.EAngle);
            }

            /// <summary>
            /// For a negative bulge (Fan), the segment's start corresponds to Arc2.EAngle, so the
            /// two setters swap which angle they trim.
            /// </summary>
            public void SetStart(Pointf pt)
            {
               float a = (pt - Arc2.Center).Angle();
                if (Fan)
                    Arc2.EAngle = a;
                else
                    Arc2.SAngle = a;
            }
            public void SetEnd(Pointf pt)
            {
               float a = (pt - Arc2.Center).Angle();
                if (Fan)
                    Arc2.SAngle = a;
                else
                    Arc2.EAngle = a;
            }
            /// <summary>
            /// Reports both where l's line crosses the original arc (null Linear) and where it
            /// crosses the offset arc (Linear set). Nothing is reported unless both arcs return
            /// intersections, and hits within 1 unit of l's ends are skipped.
            /// </summary>
            public override void JAO(LINE l, List<JAO> outlist)
            {
                var pts = Arc1.Intersections(l.Start, l.V);
               if (pts == null)
                    return;

                var pts2 = Arc2.Intersections(l.Start, l.V);
                if (pts2 == null)
                    return;

                for (int i = 0; i < pts.Length; i++)
                {
                    if (pts[i].Equals(l.Start, 1) || pts[i].Equals(l.End, 1))
                        continue;
                   float t = l.V * (pts[i] - l.Start);
                    outlist.Add(new JAO(null, 0, t, pts[i]));
                }
                for (int i = 0; i < pts2.Length; i++)
                {
                    if (pts2[i].Equals(l.Start, 1) || pts2[i].Equals(l.End, 1))
                        continue;
                   float t =l.V * (pts2[i] - l.Start);
                    outlist.Add(new JAO(this, 0, t, pts2[i]));
                }
            }
        }
        /// <summary>
        /// Adapter that lets BOUN_L move a PillarVert. Point forwards to the vertex, and X and Y
        /// hold the binding made by BOUN_L.Add.
        /// </summary>
        internal class VERT : MVERT
        {
            PillarVert Vert;
            float mX;
            float mY;
            public VERT(PillarVert p)
            {
                Vert = p;
                mX = 0; mY = 0;
            }
            public Pointf Point { get { return Vert.Point; } set { Vert.Point = value; } }
            public float X { get { return mX; } set { mX = value; } }
            public float Y { get { return mY; } set { mY = value; } }
        }
        /// <summary>
        /// Same adapter for point Id of an Arounds outline.
        /// </summary>
        internal class GUJI : MVERT
        {
            Arounds Ads;
            int Id;
            float mX;
            float mY;
            public GUJI(Arounds a, int id)
            {
                Ads = a;
                Id = id;
                mX = 0; mY = 0;
            }
            public Pointf Point { get { return Ads[Id]; } set { Ads[Id] = value; } }
            public float X { get { return mX; } set { mX = value; } }
            public float Y { get { return mY; } set { mY = value; } }
        }
        internal class BOUN_L : BOUN
        {
            /// <summary>
            /// Points bound by Add, each with its fraction along the line in X and its sideways
            /// offset in Y.
            /// </summary>
            List<MVERT> JJS;
            public Pointf Start;
            public Pointf End;

            bool cx;
            public bool isBan { get { return cx; } set { cx = value; } }

            public BOUN_L(Pointf sp, Pointf ep)
            {
                Start = sp; End = ep;
            }
            /// <summary>
            /// Points bound to a line with both ends past x are translated by v. When only End is
            /// past x, each point is placed at its stored fraction along the line with End moved by
            /// v, and the same applies when only Start is past x. The sideways offset is not
            /// reapplied. For Start (0,0), End (100,0), a fraction of 0.25, x 50 and v (20,0), the
            /// point lands at (30,0).
            /// </summary>
            public void MoveX(int x, Vectorf v)
            {
                if (JJS == null || JJS.Count == 0)
                    return;
                if (Start.X > x && End.X > x)
                {
                    for (int i = 0; i < JJS.Count; i++)
                    {
                        JJS[i].Point += v;
                    }
                }
                else if (End.X > x)
                {
                    for (int i = 0; i < JJS.Count; i++)
                    {
                        JJS[i].Point = Start + (End + v - Start) * JJS[i].X;
                    }
                }
                else if (Start.X > x)
                {
                    for (int i = 0; i < JJS.Count; i++)
                    {
                        // The fraction was measured from Start, so it is turned into 1 - X when
                        // measuring from End.
                        JJS[i].Point = End + (Start + v - End) * (1 - JJS[i].X);
                    }
                }
            }
            public void MoveY(int y, Vectorf v)
            {
                if (JJS == null || JJS.Count == 0)
                    return;
                if (Start.Y > y && End.Y > y)
                {
                    for (int i = 0; i < JJS.Count; i++)
                    {
                        JJS[i].Point += v;
                    }
                }
                else if (End.Y > y)
                {
                    for (int i = 0; i < JJS.Count; i++)
                    {
                        JJS[i].Point = Start + (End + v - Start) * JJS[i].X;
                    }
                }
                else if (Start.Y > y)
                {
                    for (int i = 0; i < JJS.Count; i++)
                    {
                        JJS[i].Point = End + (Start + v - End) * (1 - JJS[i].X);
                    }
                }
            }

            /// <summary>
            /// Rebuilds the binding list. A point binds when it lies within 10 units of the line
            /// sideways and no more than 10 units beyond either end. Points within 10 units of an
            /// end snap to a fraction of exactly 0 or 1, so for (0,0)-(100,0) the point (95,4) gets
            /// X = 1 and Y = ±4. Bound entries are set to null in vs, so later pieces skip them.
            /// </summary>
            public void Add(List<MVERT> vs)
            {
                JJS = new List<MVERT>();
                Vectorf be = End - Start;
                Vectorf N = be.Normal();
                float dd = N * be;
                for (int i = 0; i < vs.Count; i++)
                {
                    if (vs[i] == null)
                        continue;
                    Vectorf v = vs[i].Point - Start;
                    float alf = N.R90 * v;
                    if (Math.Abs(alf) > 10) continue;
                    float _l = N * v;
                    if (_l < -10 || _l > dd + 10)
                        continue;
                    if (Math.Abs(_l) < 10)
                        _l = 0;
                    if (Math.Abs(_l - dd) < 10)
                        _l = dd;
                    vs[i].X = _l / dd;
                    vs[i].Y = alf;
                    JJS.Add(vs[i]);
                    vs[i] = null;
                }
            }
        }
        /// <summary>
        /// Arc pieces take part in drawing and snapping, but their Add binds no points and their
        /// moves change nothing.
        /// </summary>
        internal class BOUN_A : BOUN
        {
            List<PillarVert> JJS;
            public Arcf Arc;

            bool cy;
            public bool isBan { get { return cy; } set { cy = value; } }

            public BOUN_A(Arcf arc)
            {
                Arc = arc;
            }
            public void MoveX(int x, Vectorf v)
            {
                if (JJS == null)
                    return;
            }
            public void MoveY(int y, Vectorf v)
            {
                if (JJS == null)
                    return;
            }
            /// <summary>
            /// Leaves every entry in vs, so points near an arc stay available to later pieces.
            /// </summary>
            public void Add(List<MVERT> vs)
            {
            }
        }
        /// <summary>
        /// Figure that draws chained horizontal dimensions between consecutive Xs of the outline's
        /// data at height Y. It is redrawn from the data each time, and dragging it only shifts Y.
        /// </summary>
        internal class SideLineDimX : Figure
        {
            SideLines Side;
            float Y;
            public SideLineDimX()
            {
            }
            public SideLineDimX(SideLines s)
            {
                Side = s;
                SetY();
            }
            SideLineDimX(SideLines s, float y)
            {
                Side = s;
                Y = y;
            }

            internal void SetY()
            {
                Y = 0;
                if (Side.mData == null || Side.mData.Xs == null ||
                    Side.mData.Ys == null || Side.mData.Xs.Length < 2 ||
                    Side.mData.Ys.Length < 2)
                    return;
                Y = Side.mData.Ys[0] - 200;
            }

            protected override void Draw(Monitor g)
            {
                if (Side.mData == null || Side.mData.Xs == null ||
                    Side.mData.Ys == null || Side.mData.Xs.Length < 2 ||
                    Side.mData.Ys.Length < 2)
                    return;
                DimensionStyle ds = Side.DimStyle();

                for (int i = 1; i < Side.mData.Xs.Length; i++)
                {
                    // Each span's edit id, eELeft plus the span index, reaches I_ReceiveInput
                    // through ReceiveInput, so typed values are routed by span.
                    g.SetEdit(EEditData.eELeft + i);
                    Monitor.DimRotated(g, ds, new Vectorf(1, 0),
                        new Pointf(Side.mData.Xs[i - 1], Y + 50),
                        new Pointf(Side.mData.Xs[i], Y + 50),
                        new Pointf(Side.mData.Xs[i], Y),
                        (Side.mData.Xs[i] - Side.mData.Xs[i - 1]).ToString());
                }
            }
            protected override bool ReceiveInput(string edit, string value)
            {
                return Side.I_ReceiveInput(edit, value);
            }
            public override Figure Clone()
            {
                return new SideLineDimX(Side, Y);
            }
            protected override bool Drag(MatrixF m, Editor e)
            {
                Transform(m);
                return true;
            }
            public override void Transform(MatrixF m)
            {
                // Only the translation reaches Y: the origin is mapped through m, so a move by
                // (0,30) raises Y by 30 and rotation or scale is ignored.
                Pointf pt = m * new Pointf(0, 0);
                Y += pt.Y;
            }
        }
        /// <summary>
        /// Vertical counterpart of SideLineDimX, with chained dimensions between consecutive Ys at
        /// X.
        /// </summary>
        internal class SideLineDimY : Figure
        {
            SideLines Side;
            float X;
            public SideLineDimY()
            {
            }
            public SideLineDimY(SideLines s)
            {
                Side = s;
                SetX();
            }
            SideLineDimY(SideLines s, float x)
            {
                Side = s;
                X = x;
            }

            internal void SetX()
            {
                X = 0;
                if (Side.mData == null || Side.mData.Xs == null ||
                    Side.mData.Ys == null || Side.mData.Xs.Length < 2 ||
                    Side.mData.Ys.Length < 2)
                    return;
                X = Side.mData.Xs[0] - 200;
            }

            protected override void Draw(Monitor g)
            {
                if (Side.mData == null || Side.mData.Xs == null ||
                    Side.mData.Ys == null || Side.mData.Xs.Length < 2 ||
                    Side.mData.Ys.Length < 2)
                    return;
                DimensionStyle ds = Side.DimStyle();
             
                for (int i = 1; i < Side.mData.Ys.Length; i++)
                {
                    // Span edit ids start from eETop, which keeps them apart from the horizontal
                    // figure's ids.
                    g.SetEdit(EEditData.eETop + i);
                    Monitor.DimRotated(g, ds, new Vectorf(0, 1),
                        new Pointf(X + 50, Side.mData.Ys[i - 1]),
                        new Pointf(X + 50, Side.mData.Ys[i]),
                        new Pointf(X, Side.mData.Ys[i]),
                        (Side.mData.Ys[i] - Side.mData.Ys[i - 1]).ToString());
                }
            }
            protected override bool ReceiveInput(string edit, string value)
            {
                return Side.I_ReceiveInput(edit, value);
            }
            public override Figure Clone()
            {
                return new SideLineDimY(Side, X);
            }
            protected override bool Drag(MatrixF m, Editor e)
            {
                Transform(m);
                return true;
            }
            public override void Transform(MatrixF m)
            {
                Pointf pt = m * new Pointf(0, 0);
                X += pt.X;
            }
        }
        /// <summary>
        /// µãÒÆ¶¯
        /// </summary>
        class VertMove2
        {
            /// <summary>
            /// Handle to one point of an Arounds outline, so CatchVert can move it together with a
            /// vertex.
            /// </summary>
            Arounds Arou;
            int I;
            public VertMove2(Arounds a, int i)
            {
                Arou = a;
                I = i;
            }
            public void SetPoint(Pointf pt)
            {
                Arou[I] = pt;
            }
        }
        /// <summary>
        /// Couples a PillarVert with every Arounds point within 2 units of it, so SetPoint moves
        /// them together. A is the vertex's angle around the centre it was built with, and
        /// CatchVert sorts by it.
        /// </summary>
        class VertMove
        {
            PillarVert Vart;
            List<VertMove2> Arous;
            public double A;
            public VertMove(Pointf cp, PillarVert v,Arounds[] Aros)
            {
                Arous = new List<VertMove2>();
                A = (v.Point - cp).Angle();
                Vart = v;
                if (Aros != null)
                {
                    for (int i = 0; i < Aros.Length; i++)
                    {
                        for (int j = 0; j < Aros[i].Count; j++)
                        {
                            if ((v.Point - Aros[i][j]).LengthSqrd() < 2 * 2)
                                Arous.Add(new VertMove2(Aros[i], j));
                        }
                    }
                }

            }
            public void SetPoint(Pointf pt)
            {
                Vart.Point = pt;
                foreach (var item in Arous)
                {
                    item.SetPoint(pt);
                }
            }
        }
        /// <summary>
        /// Ordering record for HighLow. ID1 is the outline index and ID2 the segment index, while
        /// D1 and D2 come from the line test or the arc angle in degrees. CompareTo orders by these
        /// four fields in turn and is called directly from the sort lambda.
        /// </summary>
        class PILE
        {
            public PillarVert Vret;
            public int ID1;
            public int ID2;
            public int D1;
            public int D2;
            public PILE(PillarVert v, int id1, int id2, int d1, int d2)
            {
                Vret = v;
                ID1 = id1;
                ID2 = id2;
                D1 = d1;
                D2 = d2;
            }
            public int CompareTo(PILE p)
            {
                int res = ID1.CompareTo(p.ID1);
                if (res != 0)
                    return res;

                res = ID2.CompareTo(p.ID2);
                if (res != 0)
                    return res;

                res = D1.CompareTo(p.D1);
                if (res != 0)
                    return res;

                res = D2.CompareTo(p.D2);
                if (res != 0)
                    return res;

                return 0;
            }
        }
        /// <summary>
        /// Edge-midpoint grip. Typing a distance moves the whole straight edge parallel to itself.
        /// </summary>
        class GripA : Grip
        {
            PillarMath Pillar;
            public GripA(Pointf pf, object dt, PillarMath p)
                : base(pf, dt, false)
            {
                Pillar = p;
            }
            public override void WorldDraw(Grap g)
            {
                g.FillCircle(Color.Lime, new System.Drawing.Point(), 4);
            }

            protected override bool InPutString(string txt, Pointf pt)
            {
                // Accepts values from 1 to 8999 only, and the grip must carry an int index and a
                // pillar.
                if (Data == null || Data is int == false || Pillar == null)
                    return false;

                int v = (int)Text.Val(txt);
                if (v <= 0 || v >= 9000)
                    return false;

                int id = (int)Data;
                int next = id == Pillar.Points.Length - 1 ? 0 : id + 1;
                Pointf p1 = Pillar.Points[id].Point;
                Pointf p2 = Pillar.Points[next].Point;
                // vn is perpendicular to the edge, and the sign of d tells which side pt is on.
                // The edge moves v units toward that side; pt within 10 units of the edge's line
                // is rejected. For the edge (0,0)-(100,0) and an input of 50, both ends move 50
                // units.
                Vectorf vn = (p2 - p1).Normal().R90;
                float d = vn * (pt - p1);
                if (Math.Abs(d) < 10)
                    return false;

                if (d > 0)
                {
                    p1 += vn * v;
                    p2 += vn * v;
                }
                else if (d < 0)
                {
                    p1 -= vn * v;
                    p2 -= vn * v;
                }
                // ContentChange runs before Points is modified, and JianCa afterwards snaps the
                // moved vertex and rebuilds.
                ContentChange();
                Pillar.Points[id] = new SideLines.VERTEX(p1, Pillar.Points[id].Bulge);
                Pillar.Points[next] = new SideLines.VERTEX(p2, Pillar.Points[next].Bulge);
                Pillar.JianCa(id);

                return true;
            }
        }
        class GripB : Grip
        {
            public GripB(Pointf pf, object dt)
                : base(pf, dt, false)
            {
            }
            public override void WorldDraw(Grap g)
            {
                g.FillCircle(Color.Violet, new System.Drawing.Point(), 4);
            }
        }
        /// <summary>
        /// The circle's single grip. A click swaps the two diameter points and then redistributes
        /// the pillar vertices on the ring.
        /// </summary>
        class GripC : Grip
        {
            PillarMath Pillar;
            public GripC(PillarMath pillar, Pointf pf)
                : base(pf, 12, 12, 4)
            {
                Pillar = pillar;
            }

            public override void WorldDraw(Grap g)
            {
                int a = 12;
                System.Drawing.Point[] ps = new System.Drawing.Point[]{
                    new System.Drawing.Point(0,0),
                    new System.Drawing.Point(a,0),
                    new System.Drawing.Point(a,a),
                    new System.Drawing.Point(0,a)
                    };
                g.FillPolygon(Color.FromArgb(134, 170, 66), ps);
                g.DrawPolygon(Color.FromArgb(91, 91, 91), 1, ps);
            }

            protected override void Click(System.Drawing.Point location)
            {
                ContentChange();
                SideLines.VERTEX v = Pillar.Points[0];
                Pillar.Points[0] = Pillar.Points[1];
                Pillar.Points[1] = v;

                // The swap flips the Points[0]-Points[1] comparison in CatchVert, which switches
                // its start angle between zero and the spread-based one.
                if (Pillar.Side.Doc != null && Pillar.Side.Doc.Entitys is Shape)
                {
                    Shape s = Pillar.Side.Doc.Entitys as Shape;
                    Pillar.CatchVert(null, s.Verts, s.Aros);
                }
            }
        }

        /// <summary>
        /// Reads the layout written by GetBitData. A zero count returns null, and the bulge is read
        /// only when the flag byte is non-zero.
        /// </summary>
        internal static SideLines Open(FStream f)
        {
            int b = f.ReadByte();//1
            int len = f.ReadByte();//1
            if (len == 0)
                return null;

            SideLines.VERTEX[] vs = new SideLines.VERTEX[len];
            for (int i = 0; i < len; i++)
            {
                SideLines.VERTEX v = new SideLines.VERTEX();
                v.X = f.ReadInt16();//2
                v.Y = f.ReadInt16();//2
                if (b > 0)
                    v.Bulge = f.ReadFloat();//4
                vs[i] = v;
            }
            return new SideLines(vs);
        }

        /// <summary>
        /// Circles only; for other outlines it returns true and does nothing. If vert lies within
        /// 50 units of the ring at radius minus 40, it is snapped onto the ring; otherwise the call
        /// returns early. The verts lying on that ring, plus vert, are then spaced evenly by angle,
        /// and Arounds points within 2 units of each vertex are carried along.
        /// </summary>
        internal bool CatchVert(PillarVert vert, PillarVert[] verts, Arounds[] Aros)
        {
            if (IsCirc)
            {
                var cir = Circle;
                if (vert != null)
                {
                    Vectorf v = vert.Point - cir.Center;
                    float r = v.Length() - (cir.Radius - 40);
                    if (Math.Abs(r) > 50)
                        return true;

                    vert.Point = cir.Center + v.Normal() * (cir.Radius - 40);
                }

                List<PillarVert> vs = new List<PillarVert>();
                if (verts != null)
                {
                    for (int i = 0; i < verts.Length; i++)
                    {
                        // Only vertices already on the inner ring, within 1 unit, are
                        // redistributed.
                        float l = (verts[i].Point - cir.Center).Length() - (cir.Radius - 40);
                        if (Math.Abs(l) < 1)
                            vs.Add(verts[i]);
                    }
                }

                // vert joins the spread only when other vertices already sit on the ring; alone,
                // it just keeps its snapped position.
                if (vs.Count > 0)
                {
                    if (vert != null)
                        vs.Add(vert);
                    VertMove[] vms = new VertMove[vs.Count];
                    for (int i = 0; i < vs.Count; i++)
                    {
                        vms[i] = new VertMove(cir.Center, vs[i],Aros);
                    }
                    Array.Sort(vms, (e1, e2) =>
                        {
                            return e1.A.CompareTo(e2.A);
                        });

                    // With step s = 2π/n, the first angle is π/2 − s for odd n and s/2 for even n.
                    // For n = 4 that gives 45°, 135°, 225° and 315°; for n = 3 it gives −30°, 90°
                    // and 210°.
                    double s = (Math.PI * 2) / vs.Count;
                    double z = vs.Count % 2 == 1 ? Math.PI / 2 - s : s / 2;
                    // When point 0 lies above or to the right of point 1, spacing starts at angle
                    // 0 instead.
                    if (Points[0].Y > Points[1].Y || Points[0].X > Points[1].X)
                    {
                        z = 0;
                    }
                    for (int i = 0; i < vs.Count; i++)
                    {
                        // Assignment follows the previous angular order, so each vertex takes the
                        // slot matching its rank around the centre.
                        vms[i].SetPoint(cir.Center + new Vectorf(Math.Cos(z), Math.Sin(z)) * (cir.Radius - 40));
                        z += s;
                    }
                }
                return true;
            }
            else
                return true;
        }

        /// <summary>
        /// Centre at the midpoint of the two points and radius half their distance. Returns a
        /// default Circlef when the outline is not a circle.
        /// </summary>
        internal Circlef Circle
        {
            get
            {
                Circlef c = new Circlef();
                if (IsCirc)
                {
                    Vectorf v = (Points[1].Point - Points[0].Point) * 0.5f;
                    c.Center = Points[0].Point + v;
                    c.Radius = v.Length();
                }
                return c;
            }
        }
        /// <summary>
        /// Éî¶È
        /// </summary>
        SideLines.VERTEX[] RankPoints()
        {
            // Copies the ring, reverses it when Fang gives -1, then rotates it to start at the
            // vertex that compares smallest under VERTEX.CompareTo. On ties the earliest vertex is
            // kept. Returns null for an empty outline.
            if (Points == null || Points.Length == 0)
                return null;

            SideLines.VERTEX[] ps = Points.ToArray();

            int fang = Fang();
            if (fang == -1)
                Array.Reverse(ps);

            int id = 0;
            var p = ps[0];
            for (int i = 1; i < ps.Length; i++)
            {
                if (p.CompareTo(ps[i]) == 1)
                {
                    id = i;
                    p = ps[i];
                }
            }
            SideLines.VERTEX[] vs = new SideLines.VERTEX[ps.Length];
            int id2 = 0;
            for (int i = id; i < ps.Length; i++)
            {
                vs[id2++] = ps[i];
            }
            for (int i = 0; i < id; i++)
            {
                vs[id2++] = ps[i];
            }
            return vs;
        }

        /// <summary>
        /// Reorders verts in place so that vertices lying on outline segments come first, in PILE
        /// order, and the rest follow by rows. IsGao alternates from true across that combined
        /// order, and only when setGao is set. With three vertices on outlines and two off them,
        /// the flags are true, false, true, false, true.
        /// </summary>
        internal static void HighLow(SideLines[] lines, PillarVert[] verts, bool setGao)
        {
            Action<SideLines.VERTEX, SideLines.VERTEX, int, int> act;

            if (verts == null || verts.Length == 0)
                return;

            if (lines == null || lines.Length == 0)
                return;

            var vs = new List<PillarVert>(verts);
            var piles = new List<PILE>(verts.Length);
            // Tolerance passed to the line test. Vertices on arcs must instead sit within 2 units
            // of the arc radius minus 40.
            int jai = 50;

            act = (p1, p2, id1, id2) =>
                {
                    if (p1.Bulge == 0)
                    {

                        Grand.OLine olin = new OLine(p1.Point, p2.Point);
                        // Walks backwards so RemoveAt does not skip entries. Each vertex is
                        // claimed by the first segment that accepts it.
                        for (int i = vs.Count - 1; i >= 0; i--)
                        {

                            var Ins = olin.Contains(vs[i].Point, jai, jai, jai, 0);
                            if (Ins.HasValue)
                            {
                                piles.Add(new PILE(vs[i], id1, id2, (int)Ins.Value.X, (int)Ins.Value.Y));
                                vs.RemoveAt(i);
                            }
                        }
                    }
                    else
                    {
                        Grand.Arcf arc = new Arcf(p1.Point, p2.Point, p1.Bulge);
                        for (int j = vs.Count - 1; j >= 0; j--)
                        {
                            Grand.Vectorf cr = arc.Center - vs[j].Point;
                            if (Math.Abs(cr.Length() + 40 - arc.Radius) < 2)
                            {
                                float alf = (vs[j].Point - arc.Center).Angle();
                                if (arc.ContainsAngle(alf))
                                {
                                    // Raises the angle past SAngle in whole turns, then measures
                                    // degrees from the arc's start. For SAngle 5.5 and an angle of
                                    // 0.2 radians, the angle becomes about 6.483 and D1 becomes
                                    // 56.
                                    for (; alf < arc.SAngle; alf += (float)(Math.PI * 2)) { }
                                    int d = (int)((alf - arc.SAngle) / Math.PI * 180);
                                    piles.Add(new PILE(vs[j], id1, id2, d, 0));
                                    vs.RemoveAt(j);
                                }
                            }
                        }
                    }
                };
            for (int i = 0; i < lines.Length; i++)
            {
                // Segments are visited in ranked order, so segment indices start at each outline's
                // lowest vertex.
                SideLines.VERTEX[] p = lines[i].mData.RankPoints();
                if (p != null)
                {
                    for (int j = 0; j < p.Length; j++)
                    {
                        int j1 = j < p.Length - 1 ? j + 1 : 0;
                        act(p[j], p[j1], i, j);
                    }
                }
            }
            // The alternation carries on from the piles into the unplaced vertices, so it does not
            // restart at true.
            bool isGao = true;
            if (piles.Count > 0)
            {
                piles.Sort((a, b) =>
                    {
                        return a.CompareTo(b);
                    });
                for (int i = 0; i < piles.Count; i++)
                {
                    if (setGao)
                        piles[i].Vret.IsGao = isGao;
                    isGao = !isGao;
                    // Slots are rewritten from the front; piles fill the first piles.Count
                    // positions.
                    verts[i] = piles[i].Vret;
                }
            }
            if (vs.Count > 0)
            {
                vs.Sort((a, b) =>
                {
                    // Vertices whose Y values differ by at most 40 count as one row and are
                    // ordered by X; otherwise lower Y comes first.
                    if (Math.Abs(a.Point.Y - b.Point.Y) <= 40)
                        return a.Point.X.CompareTo(b.Point.X);
                    else
                        return a.Point.Y.CompareTo(b.Point.Y);
                });
                for (int i = 0; i < vs.Count; i++)
                {
                    if (setGao)
                        vs[i].IsGao = isGao;
                    isGao = !isGao;
                    verts[piles.Count + i] = vs[i];
                }
            }
        }

        /// <summary>
        /// Common surface of straight and arc offset pieces: binding nearby points and moving them.
        /// </summary>
        internal interface BOUN
        {
            void Add(List<PillarMath.MVERT> vs);
            void MoveX(int x, Vectorf v);
            void MoveY(int y, Vectorf v);
            bool isBan { get; set; }
        }

        /// <summary>
        /// Movable point with two binding values, the fraction along a line (X) and the sideways
        /// offset (Y).
        /// </summary>
        internal interface MVERT
        {
            Pointf Point { get; set; }
            float X { get; set; }
            float Y { get; set; }
        }
    }
}
