/*
 * Collects the edges that leave one point of a drawing and picks which of them to follow next.
 * GetPointEdges scans a list of line and arc entities, turns each one that touches pt into an edge
 * starting at pt, and stores it in mEdges unless its far end repeats pt or the end of an edge
 * already stored. Given the edge just walked, GetNextEdges then chooses one unused edge from
 * mEdges by comparing directions, and flags it with mMa so later calls skip it. GetPointEdges must
 * run before GetNextEdges, and the mark and mMa flags on the shared Edge objects carry state
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grand;
using Snow;

namespace PillarProject
{
    public class PointEdges
    {
        /// <summary>
        /// The point every stored edge begins at, and the reference for the matching tolerance.
        /// </summary>
        public Point2d pt;
        /// <summary>
        /// Edges leaving pt, filled by GetPointEdges and consumed one at a time by GetNextEdges.
        /// </summary>
        public List<Edge> mEdges;
        public PointEdges(Point2d p)
        {
            mEdges = new List<Edge>();
            pt = p;
        }

        /// <summary>
        /// True when pt lies within EqulPoint's tolerance of this.pt or of any stored edge's end,
        /// so zero-length and duplicate edges are refused.
        /// </summary>
        private bool IsHas(Point2d pt)
        {
            if(EqulPoint(this.pt,pt))
                return true;
            foreach (Edge e in mEdges)
            {
                if (EqulPoint(e.Ept, pt))
                    return true;
            }
            return false;
        }

        //获得下一个边
        //找一个法线与当前边法线最接近的边，射线法反方向找与当前边法线接近反向的边
        public Edge GetNextEdges(Edge wE)
        {
            //以Start点为线头
            Vector2d nor = wE.Ept - wE.Spt;
            Vector2d nor1 = nor.Normal();
            double maxl = 2;
            double maxl1 = 2;
            Edge wZE = null;
            Edge wFE = null;
            for (int i = 0; i < mEdges.Count; i++)
            {
                
                Edge e = mEdges[i];
                // Edges flagged by mark, or already handed out by an earlier call through mMa, are
                // never candidates.
                if (e.mark == 1 || e.mMa == 1)
                    continue;
                Vector2d nor2 = (e.Ept - e.Spt).Normal();

                #region 排除共边
                if (e is LineEdge)
                {
                    // A straight edge whose direction cancels wE's (their sum is shorter than
                    // 0.01) runs back along wE and is skipped, so the walk does not retrace it.
                    Vector2d h1 = nor1 + nor2;
                    if (h1.Length() < 0.01) //h1=0
                        continue;
                }
                else if (e is ArcEdge && wE is ArcEdge && (e as ArcEdge).Arc.StartAngle == (wE as ArcEdge).Arc.StartAngle && (e as ArcEdge).Arc.EndAngle ==(wE as ArcEdge).Arc.EndAngle)
                {
                    continue;
                }
                #endregion

                #region 射线法找边
                double nXnor = 0;
                if (e is LineEdge)
                    nXnor = nor1 % nor2;
                else if (e is ArcEdge)
                {
                    ArcEdge eA = e as ArcEdge;
                    // For arcs, the side test uses the vector from StartPoint to Circle rotated by
                    // -π/2 rather than the chord direction nor2.
                    nXnor = nor1 % ((eA.Arc.Circle - eA.Arc.StartPoint).Rotate(-Math.PI/2.0).Normal());
                }
                // Candidates with nXnor above -0.0001, including nearly parallel ones, go to the
                // first side and the rest to the second. Each side keeps the edge with the
                // smallest nor1 * nor2 it has seen, and maxl and maxl1 both start at 2.
                if (nXnor > -0.0001)
                {
                    double ang = nor1 * nor2;
                    if (ang < maxl)
                    {
                        maxl = ang;
                        wZE = e;
                    }
                }
                else
                {
                    double ang1 = nor1 * nor2;
                    if (ang1 < maxl1)
                    {
                        maxl1 = ang1;
                        wFE = e;
                    }
                }
                #endregion
            }
            // The first side wins whenever it has any candidate. The second side is only a
            // fallback, and null comes back when every edge was skipped.
            Edge nextE = wZE == null ? wFE : wZE;
            if(nextE != null) //标记为正在用
                nextE.mMa = 1;
            return nextE;
        }


        private void GetInter2(AcLine2D acL1, AcArc2D acR1, List<Entity> list)
        {
            Line2d ln = new Line2d(acL1.Start, acL1.End);
            Arc2d arc = new Arc2d(acR1.Center, acR1.StartAngle, acR1.EndAngle, acR1.Radius);
            Point2d[] p = arc.IntersectPoint(ln);

            if (p == null)
                return;
            Bound2d bd = new Bound2d(acL1.Start, acL1.End);
            List<Point2d> v = new List<Point2d>();
            for (int i = 0; i < p.Length; i++)
            {
                if (bd.Contain(p[i]))
                    v.Add(p[i]);
            }

            if (v.Count == 0)
                return;

        }

        bool EqulPoint(Point2d p1, Point2d p2)
        {
            // Points match when both coordinates differ by less than 5, e.g. (0,0) and (4.9,-4.9)
            // match but (5,0) and (0,0) do not.
            if (Math.Abs(p1.X - p2.X) < 5 && Math.Abs(p1.Y - p2.Y) < 5)
                return true;
            return false;
        }

        /// <summary>
        /// A line touching pt at its start or end becomes a LineEdge from pt to its other end. Null
        /// entries and other entity types are ignored.
        /// </summary>
        public void GetPointEdges(List<Entity> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                
                if (list[i] == null)
                    continue;
                if (list[i] is AcLine2D) //直线
                {
                    if (EqulPoint((list[i] as AcLine2D).Start, pt))
                    {
                        LineEdge l = new LineEdge(pt, (list[i] as AcLine2D).End);
                        if (!IsHas(l.Ept))
                            mEdges.Add(l);
                    }
                    else if (EqulPoint((list[i] as AcLine2D).End, pt))
                    {
                        LineEdge l = new LineEdge(pt, (list[i] as AcLine2D).Start);
                        if (!IsHas(l.Ept))
                            mEdges.Add(l);
                    }

                }
                else if (list[i] is AcArc2D) //弧
                {
                    // Arcs need an exact == match of StartPoint or EndPoint with pt, unlike lines,
                    // which use EqulPoint's tolerance.
                    if ((list[i] as AcArc2D).StartPoint == pt)
                    {
                        Arc2d arc2 = new Arc2d((list[i] as AcArc2D).Center, (list[i] as AcArc2D).StartAngle, (list[i] as AcArc2D).EndAngle, (list[i] as AcArc2D).Radius);
                        ArcEdge a = new ArcEdge(arc2);
                        if (!IsHas(a.Ept))
                            mEdges.Add(a);
                    }
                    else if ((list[i] as AcArc2D).EndPoint == pt)
                    {
                        // When the arc ends at pt, its start and end angles are swapped before
                        // building the edge, and clock is set to 1 to record the flip.
                        Arc2d arc2 = new Arc2d((list[i] as AcArc2D).Center, (list[i] as AcArc2D).EndAngle, (list[i] as AcArc2D).StartAngle, (list[i] as AcArc2D).Radius);
                        ArcEdge a = new ArcEdge(arc2);
                        a.clock = 1;
                        if (!IsHas(a.Ept))
                            mEdges.Add(a);
                    }
                }
            }
        }
    }
}
