/*
 * A Monitor that paints nothing and instead inspects what is drawn into it to find a snap point
 * near the cursor position MPoint. Any drawn endpoint within 5 screen pixels of the cursor becomes
 * CPoint at once, and later drawing calls then return immediately. Segments and arcs that cross
 * the search box m_box are kept as CatchLine candidates. After drawing, EndFind projects the
 * cursor onto those candidates in order and takes the first point that falls inside one. Filled
 * circle centres are caught as named points, while text, paths and colour changes are ignored.
 */
using System;
using System.Collections.Generic;
using Grand;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Forming
{
    class PlotCatch : Monitor
    {
        Forming Doc;
        Point MPoint;//查找点衔接点
        internal CatchPoint CPoint;
        /// <summary>
        /// A candidate segment or arc that crosses the search box, kept until EndFind.
        /// </summary>
        class CatchLine
        {
            object m_line;
            Vectorf m_Vector;//线方向
            public CatchLine(Segment l){ m_line = l; m_Vector = l.Vector.Normal(); }
            /// <summary>
            /// The arc constructor leaves m_Vector unset; only the segment branch uses it.
            /// </summary>
            public CatchLine(Arcf l) { m_line = l; }
            public CatchPoint EndFind(Pointf mpt, Forming Doc)
            {
                //查找垂直点
                if (m_line is Segment)
                {
                    Segment line = (Segment)m_line;
                    // per_len is the dot product of m_Vector with the whole segment, and off is
                    // the same product with the cursor's offset from Start; only 0 < off < per_len
                    // counts, so a projection onto an end or outside the segment gives no point.
                    float per_len = m_Vector * line.Vector;
                    float off = m_Vector * (mpt - line.Start);
                    if (off > 0 && off < per_len)
                    {
                        Pointf spoint = line.Start + m_Vector * off;
                        // When a start point is set, its own projection onto the line is tried
                        // too; if that lands within FindBox screen pixels of the cursor's
                        // projection, a VerticalPoint at the start point's projection is returned
                        // instead of the nearest point.
                        if (Doc.StartFindPoint != null)
                        {
                            Vectorf pv = (Doc.StartFindPoint.Value - line.Start);
                            // This extra projection is skipped when Position returns 0 for the
                            // start point's offset.
                            if (m_Vector.Position(pv) != 0)
                            {
                                off = m_Vector * pv;
                                if (off > 0 && off < per_len)
                                {
                                    Pointf spoint1 = line.Start + m_Vector * off;
                                    Point p1 = Doc.Target.GetFromPoint(spoint);
                                    Point p2 = Doc.Target.GetFromPoint(spoint1);
                                    if (Math.Abs(p1.X - p2.X) < Doc.FindBox && Math.Abs(p1.Y - p2.Y) < Doc.FindBox) return new VerticalPoint(spoint1);
                                }
                            }
                        }
                        return new LatelyPoint(spoint);
                    }
                }
                else
                {
                    //弧线查找相连点
                    Arcf line = (Arcf)m_line;
                    // Angle of the cursor around the centre; the arc yields a point only when that
                    // angle lies within its sweep.
                    float off = (mpt - line.Center).Angle();
                    Pointf spoint;
                    if (line.ContainsAngle(off))
                    {
                        spoint = line.GetPointAtAngle(off);
                        return new LatelyPoint(spoint);
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Candidates in drawing order, which is also the order EndFind tries them.
        /// </summary>
        List<CatchLine> Lines = new List<CatchLine>(10);

        Boundf m_box;//查找范围

        internal PlotCatch(Forming d, Boundf box, Point mpt)
        {
            Doc = d;
            m_box = box;
            MPoint = mpt;
        }
        /// <summary>
        /// 结束绘制查找结束点
        /// </summary>
        internal void EndFind()
        {
            // An endpoint already caught takes priority over any projection onto a line.
            if (CPoint != null || Lines.Count == 0) return;
            // Converts the cursor from screen to world coordinates so it can be projected.
            Pointf mp = Doc.Target.GetPoint(MPoint);
            for (int i = 0; i < Lines.Count; i++)
            {
                CPoint = Lines[i].EndFind(mp, Doc);
                if (CPoint != null) break;
            }
        }
        public override void SetColor(Color c){}
        bool SetPoint_1(Pointf pf)
        {
            // While GetMode(3) is positive and GetMode(4) is zero, points and lines are ignored;
            // the same check guards the other line-drawing calls.
            if (GetMode(3) > 0 && GetMode(4) == 0) return false;
            Point p = Doc.Target.GetFromPoint(pf);
            // Fixed 5-pixel tolerance on each axis, compared in screen coordinates and independent
            // of FindBox.
            if (Math.Abs(p.X - MPoint.X) < 5 && Math.Abs(p.Y - MPoint.Y) < 5)
            {
                CPoint = new CatchPoint(pf);
                return true;
            }
            return false;
        }
        bool SetPoint_2(Pointf pf)
        {
            if (GetMode(3) > 0 && GetMode(4) == 0) return false;
            Point p = Doc.Target.GetFromPoint(pf);
            if (Math.Abs(p.X - MPoint.X) < 5 && Math.Abs(p.Y - MPoint.Y) < 5)
            {
                CPoint = new CatchPoint(pf);
                // The point keeps the base CatchPoint type; only its name is changed.
                CPoint.Name = "IntersPoint";//交点
                return true;
            }
            return false;
        }
        bool AddLine(Segment line)
        {
            if (GetMode(3) > 0 && GetMode(4) == 0) return false;
            Lines.Add(new CatchLine(line));
            // Returns false, so callers that test the result keep scanning after a candidate is
            // stored.
            return false;
        }
        public override void DrawLine(float x1, float y1, float x2, float y2)
        {
            if (CPoint != null) return;
            DrawLine(new Pointf(x1, y1), new Pointf(x2, y2));
        }
        public override void DrawLine(Pointf sp, Pointf ep)
        {
            if (GetMode(3) > 0 && GetMode(4) == 0) return;
            if (CPoint != null) return;
            if (SetPoint_1(sp)) return;
            if (SetPoint_1(ep)) return;
            Segment line = new Segment(sp, ep);
            // Only segments for which m_box.Intersect returns 2 become candidates.
            if (m_box.Intersect(line) == 2) AddLine(line);
        }
        public override void DrawLine(Pointf sp, Vectorf n) 
        {
            if (GetMode(3) > 0 && GetMode(4) == 0) return;
            if (CPoint != null) return;
            // An infinite line given by a point and a direction is first clipped to the view
            // bound; if it has no crossing, nothing is recorded.
            Pointf[] pts = mViewBound.Intersect(sp, n);
            if (pts != null) DrawLine(pts[0], pts[1]);
        }
        public override void SetEdit(string v)
        {
        }
        public override void DrawText(string text, Pointf pt, float size, float angle = 0, int alignment = 0, float xscale = 1)
        {
        }
        public override void DrawText2(string text, Pointf pt, float size, int alignment = 0)
        {
        }
        //一般路径勾边
        public override void DrawPath(GraphicsPath path)
        {
            
        }
        //顶点线勾边
        public override void DrawPolyline(IList<Grand.VertexF> pts, float w, bool closed)
        {
            if (CPoint != null) return;
            int l = pts.Count;
            // Every vertex is checked as an endpoint before any edge is examined, so an endpoint
            // anywhere in the polyline beats a projection.
            for (int i = 0; i < l; i++)
                if (SetPoint_1(pts[i].Point)) return;
            // Open polylines drop the closing edge; e.g. three vertices give edges 0-1 and 1-2,
            // plus 2-0 when closed.
            if (!closed) l--;
            for (int i = 0; i < l; i++)
            {
                // The last index wraps to the first vertex, which happens only when the polyline
                // is closed.
                VertexF ep = i == pts.Count - 1 ? pts[0] : pts[i + 1];
                // A zero bulge is a straight edge; any other bulge goes through DrawArc, which
                // rechecks the endpoints and keeps the arc as a candidate.
                if (pts[i].Bulge == 0)
                {
                    Segment line = new Segment(pts[i].Point, ep.Point);
                    if (m_box.Intersect(line) == 2 && AddLine(line)) return;
                }
                else
                    DrawArc(pts[i].Point, ep.Point, pts[i].Bulge);
            }
        }
        //点线勾边
        public override void DrawPolyline(IList<Pointf> pts, float w, bool closed)
        {
            if (CPoint != null) return;
            foreach (Pointf pt in pts) 
                if (SetPoint_1(pt)) return;
            // l holds the previous index. When closed it starts at the last point, so the first
            // edge runs from last to first. When open it starts at 0, so i = 0 is skipped and the
            // edges begin with 0-1.
            int l = closed ? pts.Count - 1 : 0;
            for (int i = 0; i < pts.Count; i++)
            {
                if (l != i)
                {
                    Segment line = new Segment(pts[l], pts[i]);
                    if (m_box.Intersect(line) == 2 && AddLine(line)) return;
                }
                l = i;
            }
        }
        public override void DrawArc(Pointf sp, Pointf ep, float bulge)
        {
            if (CPoint != null) return;
            if (SetPoint_1(sp)) return;
            if (SetPoint_1(ep)) return;
            Arcf arc = new Arcf(sp, ep, bulge);
            // The arc is stored when its Intersect with m_box returns 2.
            if (arc.Intersect(m_box) == 2) Lines.Add(new CatchLine(arc));
        }
        public override void DrawArc(Arcf arc)
        {
            if (CPoint != null) return;
            if (SetPoint_1(arc.StartPoint)) return;
            if (SetPoint_1(arc.EndPoint)) return;
            if (arc.Intersect(m_box) == 2) Lines.Add(new CatchLine(arc));
        }
        public override void FillCircle(Pointf pt, float r)
        {
            if (CPoint != null) return;
            // A filled circle is tested only as a point: if its centre is near the cursor, it
            // becomes a point named IntersPoint.
            SetPoint_2(pt);
        }
        public override void Around(IList<VertexF> pts, int swg, int ewg, float r, float w)
        {
            // Nothing is collected from this shape.
            if (CPoint != null) return;
        }
    }
}
