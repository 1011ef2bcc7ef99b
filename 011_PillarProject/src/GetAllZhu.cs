/*
 * Turns closed outlines and text labels from a drawing into placed StickEntity objects by matching
 * each labelled outline against named Shape templates. The constructor runs a pipeline in order.
 * Each text containing 'Z' or 'z' becomes a StickText that claims its nearest LoopPoint ring, and
 * a later, closer label can take a ring from an earlier one. Each label still holding a ring
 * becomes a StickZhu with a simplified ring, and StickZhus that do not overlap existing sticks
 * search the templates for one matching up to turn, 90° swap and mirroring. GetStickEntitys must
 * run afterwards: it reads the recorded mirror signs, angle and insertion point to build and stack
 * each entity, and it reports names with no match or several matches through two caller lists.
 */
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using PillarOper;

namespace PillarProject
{
  internal class GetAllZhu
  {
    /// <summary>
    /// One vertex of a closed, doubly linked ring. Point holds X, Y and the bulge C of the edge
    /// leaving this vertex toward Next; a C of zero, or below 1e-5 in SetNext, means a straight
    /// edge.
    /// </summary>
    internal class LoopPoint
    {
      internal PolyPoint Point; 
      internal LoopPoint Prev;
      internal LoopPoint Next;

      /// <summary>
      /// Direction of the edge leaving this vertex, or the start tangent for an arc, set by
      /// SetNext. The code projects onto it to get positions along the edge, so it is treated as
      /// unit length.
      /// </summary>
      internal Vector2d N;
      /// <summary>
      /// Set by SetNext only for bulged edges whose ends are more than 0.1 apart.
      /// </summary>
      internal Arc2d Arc;

      /// <summary>
      /// Bound, Area and CenterPoint are filled only on the head node by CreateLoopPoint; every
      /// other node keeps default values.
      /// </summary>
      internal Bound2d Bound;

      internal double Area;
      internal Point2d CenterPoint;

      /// <summary>
      /// Label currently claiming this ring; SetZhu replaces it when a closer label arrives.
      /// </summary>
      internal StickText mText;

      /// <summary>
      /// Distance tolerance in drawing units for boundary tests in LoopContainPt and for point
      /// equality in EqualsP.
      /// </summary>
      static double sPrec = 1;
      
      /// <summary>
      /// Creates an unlinked node. SetNext must link it before any walk, because walks stop only
      /// when they return to the start node.
      /// </summary>
      private LoopPoint(PolyPoint pt)
      {
        Point = pt;
      }
     
      /// <summary>
      /// Copies the ring and transforms every point and direction by mat, then reverses it when
      /// fReverse is set. Bulges change sign when mat reflects.
      /// </summary>
      internal LoopPoint ReCreate(Matrax3d mat, bool fReverse)
      {
        // Copying first leaves this ring untouched. The copy's Bound, Area and CenterPoint keep
        // this ring's untransformed values.
        LoopPoint newLoop = CreateLoopPoint(this);
        LoopPoint curPt = newLoop;
        // A negative cross product of the transformed X and Y axes means mat reflects. For
        // example, CreateScaled(-1, 1, 1) maps X to (-1,0) and Y to (0,1), giving -1. A reflected
        // arc bends the other way, so its bulge is negated.
        bool fMirror = ((mat * Vector2d.XAxis) % (mat * Vector2d.YAxis)) < 0;
        do
        {
          Point2d p = mat * curPt.Point.To2d();
          curPt.Point = new PolyPoint(p.X, p.Y, fMirror ? -curPt.Point.C : curPt.Point.C);
          // N is transformed directly rather than recomputed, and Arc stays as the copy computed
          // it from the untransformed points.
          curPt.N = mat * curPt.N;
          curPt = curPt.Next;
        } while (curPt != newLoop);
        // Reversing after a single-axis mirror restores the original winding. IsEqual asks for
        // this after the X or Y flips but not after the (-1,-1) scale, which is a half turn.
        if (fReverse)
        {
          newLoop = newLoop.ReverseLoop();
        }
        return newLoop;
      }
      /// <summary>
      /// Walks the whole ring through GetPoints on each call, so it returns 0 for rings beyond
      /// GetPoints' limit.
      /// </summary>
      internal int Count()
      {
        return GetPoints().Count();
      }
      internal PolyPoint this[int index]
      {
        // Rebuilds the full point list on every access.
        get { return GetPoints()[index]; }
      }
      /// <summary>
      /// Box around the vertices only; arc bulges reaching past their end points are not included.
      /// </summary>
      internal Bound2d GetBound()
      {
        List<PolyPoint> pointList = GetPoints();
        List<Point2d> points = pointList.Select(p => p.To2d()).ToList();
        return new Bound2d(points);
      }
      private bool IsRectangle()
      {
        List<PolyPoint> pts = new List<PolyPoint>();

        if (pts.Count != 4)
        {
          return false;
        }

        if (HasArc())
        {
          return false;
        }

        double h1, h2;
        PolyPoint p1 = pts[0];
        Point2d p11 = p1.Point();
        PolyPoint p3 = pts[2];
        Vector2d vl = p11 - p3.Point();
        h1 = vl.Length();
        PolyPoint p2 = pts[1];
        vl = p2.Point() - pts[3].Point();
        h2 = vl.Length();
        if (Math.Abs(h1 - h2) > 5)
        {
          return false;
        }
        return true;
      }
      /// <summary>
      /// True when any vertex has a nonzero bulge, including bulges so small that SetNext treats
      /// the edge as straight.
      /// </summary>
      private bool HasArc()
      {
        LoopPoint curPt = this;
        do
        {
          if (Math.Abs(curPt.Point.C) != 0)
          {
            return true;
          }
          curPt = curPt.Next;
        } while (curPt != this);
        return false;
      }
      /// <summary>
      /// Center of the vertex bounding box, not the area centroid.
      /// </summary>
      internal Point2d GetCenterPoint()
      {
        Bound2d b = GetBound();
        return new Point2d((b.X1 + b.X2) * 0.5,(b.Y1 + b.Y2) * 0.5);
      }
      /// <summary>
      /// Builds a new ring by walking backward through Prev. Each new vertex takes the negated
      /// bulge of the original previous vertex, because its outgoing edge is that earlier edge run
      /// backward. For example, A(0.5)→B(0)→A gives A'(0)→B'(-0.5)→A'. The head copies this vertex,
      /// and its Bound, Area and CenterPoint are left unset.
      /// </summary>
      public LoopPoint ReverseLoop()
      {
        LoopPoint newLp = null;
        LoopPoint curLp = this;
        List<LoopPoint> newLps = new List<LoopPoint>();
        do
        {
          if (curLp.Prev.Point.C == 0)
          {
            newLp = new LoopPoint(new PolyPoint(curLp.Point.To2d(), 0));
          }
          else
          {
            newLp = new LoopPoint(new PolyPoint(curLp.Point.To2d(), -curLp.Prev.Point.C));
          }
          newLps.Add(newLp);
          curLp = curLp.Prev;
        } while (curLp != this);
        int count = newLps.Count - 1;
        newLps[count].SetNext(newLps[0]);
        for (int i = 0; i < count; ++i)
        {
          newLps[i].SetNext(newLps[i + 1]);
        }
        return newLps[0];
      }

      /// <summary>
      /// Collects vertex values from this node around the ring.
      /// </summary>
      internal List<PolyPoint> GetPoints()
      {
        List<PolyPoint> pts = new List<PolyPoint>();
        LoopPoint curPt = this;
        int count = 0;
        do
        {
          ++count;
          pts.Add(curPt.Point);
          curPt = curPt.Next;
          if (curPt != this)
          {
            // Stops a walk that does not come back. A ring of up to 101 vertices is returned
            // whole; if the 102nd step is still not the start, the list is cleared, so callers
            // such as Count see 0.
            if (count > 100)
            {
              pts.Clear();
              break;
            }
          }
        } while (curPt != this);
        return pts;
      }
      
      /// <summary>
      /// Equal within 0.1 per axis; SetNext uses it to skip arcs whose ends coincide.
      /// </summary>
      private bool TwoPointsEqual(LoopPoint e1, LoopPoint e2)
      {
        Point2d p1 = e1.Point.To2d();
        Point2d p2 = e2.Point.To2d();
        return (Math.Abs(p1.X - p2.X) < 0.1 && Math.Abs(p1.Y - p2.Y) < 0.1);
      }
      /// <summary>
      /// Links this node to pt and computes N, and Arc for bulged edges, from both points, so pt's
      /// Point must already be final.
      /// </summary>
      private void SetNext(LoopPoint pt)
      {
        pt.Prev = this;
        Next = pt;
        if (Point.C == 0 || Math.Abs(Point.C )< 0.00001)
        {
          N = (pt.Point.To2d() - Point.To2d()).Normal();
        }
        else
        {
          // An arc between coinciding points has no defined circle, so N and Arc stay at their
          // defaults.
          if (TwoPointsEqual(this, pt))
          {
            return;
          }
          Arc = Arc2d.CreatorArc(Point.To2d(), pt.Point.To2d(), Point.C).Value;
          // The radius direction turned 90° gives the tangent at the start; a negative bulge turns
          // the other way, so the tangent is flipped.
          N = ((Point.To2d() - Arc.Circle)).Normal().Rotate90();
          if (Point.C < 0)
          {
            N = -N;
          }
        }
      }
      /// <summary>
      /// Links pts in order into a ring headed by pts[0] and caches the head's Bound, Area and
      /// CenterPoint. At least one point is needed, since the last index is used.
      /// </summary>
      internal static LoopPoint CreateLoopPoint(IList<PolyPoint> pts)
      {
        int count = pts.Count - 1;
        LoopPoint[] results = new LoopPoint[pts.Count];
        for (int i = 0; i <= count; ++i)
        {
          results[i] = new LoopPoint(pts[i]);
        }
        results[count].SetNext(results[0]);

        for (int i = 0; i < count; ++i)
        {
          results[i].SetNext(results[i + 1]);
        }

        // Area is computed only after every link exists, because GetArea walks the ring through
        // Next.
        results[0].Bound = results[0].GetBound();
        results[0].Area = results[0].GetArea();
        results[0].CenterPoint = results[0].GetCenterPoint();
        return results[0];        
      }
      /// <summary>
      /// Copies loop's vertices into a fresh ring with recomputed N and Arc; Area is copied rather
      /// than recomputed.
      /// </summary>
      internal static LoopPoint CreateLoopPoint(LoopPoint loop)
      {
        List<PolyPoint> pts = loop.GetPoints();
        int count = pts.Count - 1;
        LoopPoint[] results = new LoopPoint[pts.Count];
        for (int i = 0; i <= count; ++i)
        {
          results[i] = new LoopPoint(pts[i]);
        }
        results[count].SetNext(results[0]);

        for (int i = 0; i < count; ++i)
        {
          results[i].SetNext(results[i + 1]);
        }

        results[0].Bound = loop.GetBound();
        results[0].Area = loop.Area;
        results[0].CenterPoint = loop.GetCenterPoint();
        return results[0];
      }
      /// <summary>
      /// Area whose sign IsEqual reads as the winding direction, reversing rings that come out
      /// negative.
      /// </summary>
      public double GetArea()
      {
        // A two-vertex ring is taken as a full circle with the first edge's radius; radius 10
        // gives about 314.16. The second edge's bulge is not read.
        if (Count() == 2)
        {
          LoopPoint lp = this;
          LoopPoint nextLp = lp.Next;
          Arc2d? arc = Arc2d.CreatorArc(lp.Point.To2d(),nextLp.Point.To2d(),lp.Point.C);
          if (arc != null)
          {
            double r = arc.Value.Radius;
            return Math.PI * Math.Pow(r, 2);
          }
          return 0;
        }

        LoopPoint curPt = this;

        List<Arc2d> arcs = new List<Arc2d>();
        List<Arc2d> arcs2 = new List<Arc2d>();
        // Each arc edge contributes its start vertex and midpoint, so the chords start–mid–end
        // stand in for the arc and GetArcArea adds or removes the slice between them.
        List<Point2d> pts = new List<Point2d>();
        do
        {
          if (curPt.Point.C == 0)
          {
            pts.Add(curPt.Point.To2d());
          }
          else
          {
            LoopPoint nextLp = curPt.Next;
            Arc2d? arc = Arc2d.CreatorArc(curPt.Point.To2d(), nextLp.Point.To2d(), curPt.Point.C);
            // An edge whose arc cannot be built is treated as straight.
            if (arc == null)
            {
              pts.Add(curPt.Point.To2d());
              curPt = curPt.Next;
              if (curPt != this)
              {
                // A continue in a do-while jumps to the loop condition, so the step to Next above
                // is not repeated.
                continue;
              }
              break;
            }

            Arc2d arc2d = arc.Value;
            pts.Add(curPt.Point.To2d());
            pts.Add(arc2d.MidPoint);
            // Slices of positive-bulge arcs are added and those of negative-bulge arcs subtracted.
            if (curPt.Point.C > 0)
            {
              arcs.Add(arc2d);
            }
            else
            {
              arcs2.Add(arc2d);
            }
          }
          curPt = curPt.Next;
        } while (curPt != this);
        
        Polygon p = new Polygon(pts);
        double a = p.Area();
        if (a > 0)
        {
          foreach (Arc2d arc in arcs)
          {
            a += GetArcArea(arc);
          }
          foreach (Arc2d arc in arcs2)
          {
            a -= GetArcArea(arc);
          }
        }
        else
        {
          foreach (Arc2d arc in arcs)
          {
            a += GetArcArea(arc);
          }
          foreach (Arc2d arc in arcs2)
          {
            a -= GetArcArea(arc);
          }
        }
        return a;
      }
      
      /// <summary>
      /// Area between the arc and the chords start–mid and mid–end: the sector r²θ/2 less the two
      /// equal triangles center–start–mid and center–mid–end. A half circle of radius 10 has sector
      /// 50π ≈ 157.08 and triangles of 50 each, leaving 57.08.
      /// </summary>
      private double GetArcArea(Arc2d arc)
      {
        double a = Math.PI * Math.Pow(arc.Radius, 2) * arc.TotalAngle / (2 * Math.PI);
        Vector2d v1 = arc.StartPoint - arc.Circle;
        Vector2d v2 = arc.MidPoint - arc.Circle;
        double l = Math.Abs(v1 % v2) / 2;
        return a - 2 * l;
      }
      /// <summary>
      /// Ray-casting test. Returns 0 when pt lies on the boundary within tolerance, 1 when an odd
      /// number of crossings lie at or right of pt on its horizontal line, and -1 otherwise.
      /// </summary>
      public int LoopContainPt(Point2d pt)
      {
        LoopPoint curPt = this;
        // The line runs both ways through pt; crossings left of pt are dropped at the end.
        Line2d ray = new Line2d(Vector2d.XAxis, pt);

        List<Point2d> inters = new List<Point2d>();
        do
        {
          LoopPoint nextLp = curPt.Next;
          if (curPt.Point.C == 0)
          {
            // Perpendicular distance from pt to the edge's line. Near the line, pt is on the
            // boundary only if IsInSegment agrees; otherwise this edge adds no crossing.
            double d = Math.Abs((pt - curPt.Point.To2d()) * curPt.N.Rotate90());
            if (d < sPrec)
            {
              if (IsInSegment(pt, curPt))
              {
                return 0;
              }
            }
            else if (!(
              ((curPt.Point.Y > pt.Y + sPrec) && (nextLp.Point.Y > pt.Y + sPrec))
              || ((curPt.Point.Y < pt.Y - sPrec) && (nextLp.Point.Y < pt.Y - sPrec))
              || (Math.Abs(Vector2d.XAxis * curPt.N) > 0.999999)
              )
            )
            {
              // Edges lying wholly above or below pt by more than sPrec, and horizontal edges, are
              // skipped. Here ip is where the edge's line meets the horizontal line, d1 is ip's
              // position along the edge and d2 the edge length.
              Point2d ip = ray.IntersectPoint(new Line2d(curPt.N, curPt.Point.To2d()));
              double d1 = (ip - curPt.Point.To2d()) * curPt.N;
              double d2 = (nextLp.Point.To2d() - curPt.Point.To2d()) * curPt.N;
              if (d1 < -sPrec || d1 > d2 + sPrec)
              {
                
              }else if((d1>=-sPrec && d1<=sPrec )||(d1>=d2-sPrec && d1 <= d2 + sPrec))
              {
                // Hits past either end are ignored. A hit at an end vertex counts only if both
                // ends are at or above pt.Y - 1. So a vertex joining an upward and a downward edge
                // counts once, a low point between two upward edges twice, and a peak not at all,
                // keeping the parity right.
                if(curPt.Point.Y >= pt.Y - 1 && nextLp.Point.Y >=pt.Y-1)
                {
                  inters.Add(ip);
                }
              }
              else
              {
                inters.Add(ip);
              }
            }
          }
          else
          {
            Arc2d? arc = Arc2d.CreatorArc(curPt.Point.To2d(),
              nextLp.Point.To2d(),
              curPt.Point.C
              );
            if (arc != null)
            {
              Arc2d arc2d = arc.Value;
              // Distance from pt to the arc's circle. Off the circle, the circle is intersected
              // with the horizontal line; on it, the arc's angular span decides.
              double d = (pt - arc2d.Circle).Length() - arc2d.Radius;
              if (d < -sPrec || d > sPrec)
              {
                Point2d[] result = arc2d.IntersectPoint(ray);
                if (result != null)
                {
                  if (result.Length == 2)
                  {
                    // A c flag is 0 when that hit coincides with the arc's start or end vertex. A
                    // start hit is kept only if XAxis % curPt.N is positive, and an end hit only
                    // if XAxis % -nextLp.N is; hits away from both vertices are always kept.
                    int c11 = EqualsP(curPt.Point.To2d(), result[0]) ? 0 : 1;
                    int c12 = EqualsP(nextLp.Point.To2d(), result[0]) ? 0 : 1;
                    int c21 = EqualsP(curPt.Point.To2d(), result[1]) ? 0 : 1;
                    int c22 = EqualsP(nextLp.Point.To2d(), result[1]) ? 0 : 1;
                    if (c11 == 0 || c12 == 0)
                    {
                      if (c11 == 0)
                      {
                        if (Vector2d.XAxis % curPt.N > 0)
                        {
                          inters.Add(result[0]);
                        }
                      }
                      else if (c12 == 0)
                      {
                        if (Vector2d.XAxis % -nextLp.N > 0)
                        {
                          inters.Add(result[0]);
                        }
                      }
                    }
                    if (c21 == 0 || c22 == 0)
                    {
                      if (c21 == 0)
                      {
                        if (Vector2d.XAxis % curPt.N > 0)
                        {
                          inters.Add(result[1]);
                        }
                      }
                      else if (c22 == 0)
                      {
                        if (Vector2d.XAxis % -nextLp.N > 0)
                        {
                          inters.Add(result[1]);
                        }
                      }
                    }
                    if (c11 != 0 && c12 != 0
                      && c21 != 0 && c22 != 0)
                    {
                      inters.AddRange(result);
                    }
                  }
                  else if (result.Length == 1)
                  {
                    int c1 = EqualsP(curPt.Point.To2d(), result[0]) ? 0 : 1;
                    int c2 = EqualsP(nextLp.Point.To2d(), result[0]) ? 0 : 1;
                    if (c1 == 0 || c2 == 0)
                    {
                      if (c1 == 0)
                      {
                        if (Vector2d.XAxis % curPt.N > 0)
                        {
                          inters.Add(result[0]);
                        }
                      }
                      else if (c2 == 0)
                      {
                        if (Vector2d.XAxis % -nextLp.N > 0)
                        {
                          inters.Add(result[0]);
                        }
                      }
                    }
                    else
                    {
                      inters.Add(result[0]);
                    }
                  }
                }
              }
              else if (d >= -sPrec && d <= sPrec)
              {
                // A point on the circle is on the boundary only within the arc's span.
                if (ArcHasPoint(arc2d, pt))
                {
                  return 0;
                }
              }
            }
          }
          curPt = curPt.Next;
        } while (curPt != this);

        // For a square (0,0)–(10,10) and pt (5,5), the vertical edges give hits at x=0 and x=10.
        // Only x=10 remains, so the odd count returns 1.
        inters = inters.Where(p => p.X >= pt.X).ToList();
        if (inters.Count % 2 == 1)
        {
          return 1;
        }
        else
        {
          return -1;
        }
      }
      /// <summary>
      /// True when pt's projection along the edge direction falls within the edge extended by 3
      /// units at both ends; the caller checks perpendicular distance.
      /// </summary>
      public bool IsInSegment(Point2d pt, LoopPoint p1)
      {
        double d = (pt - p1.Point.To2d()) * p1.N;
        if (d < -3 || d > ((p1.Next.Point.To2d() - p1.Point.To2d()) * p1.N) + 3)
        {
          return false;
        }
        return true;
      }
      /// <summary>
      /// True when pt is within 1 unit of either end, or when its angle around the center lies
      /// between the start and end angles.
      /// </summary>
      public bool ArcHasPoint(Arc2d arc, Point2d pt)
      {
        double t1 = (pt - arc.StartPoint).Length();
        double t2 = (pt - arc.EndPoint).Length();
        double a = (pt - arc.Circle).Angle();
        a = Arc2d.NormalizeAngle(a);
        double sa = arc.StartAngle;
        double ea = arc.EndAngle;
        // When the span wraps past zero, the bound farther from a is shifted by a full turn. With
        // start 5.5 and end 0.5, a = 6.0 moves the end to about 6.78, and a = 0.2 moves the start
        // to about -0.78; both then fall inside.
        if (sa > ea)
        {
          double sd = Math.Abs(a - sa);
          double ed = Math.Abs(a - ea);
          if (sd < ed)
          {
            ea += 2 * Math.PI;
          }
          else
          {
            sa -= 2 * Math.PI;
          }
        }

        if (t1 < 1 || t2 < 1)
        {
          return true;
        }
        return a >= sa && a <= ea;
      }

      /// <summary>
      /// Per-axis equality within sPrec.
      /// </summary>
      private bool EqualsP(Point2d p1, Point2d p2)
      {
        return Math.Abs(p1.X - p2.X) < sPrec && Math.Abs(p1.Y - p2.Y) < sPrec;
      }
      /// <summary>
      /// Unlinks this node and returns the next one. The removed node keeps its own Prev and Next,
      /// and the neighbours' N values are not recomputed.
      /// </summary>
      public LoopPoint Remove()
      {
        LoopPoint next = Next;
        Prev.Next = next;
        next.Prev = Prev;
        return next;
      }

      /// <summary>
      /// Simplifies the ring in place. It drops straight vertices whose incoming and outgoing edges
      /// are parallel or opposite (|dot| &gt; 0.999), and splices out a vertex and its next when
      /// the outer neighbours nearly coincide. Returns the possibly moved head, this unchanged for
      /// two-vertex rings, or null once only two vertices remain.
      /// </summary>
      public LoopPoint Correct()
      {
        List<PolyPoint> pList = GetPoints();
        if(pList.Count == 2)
        {
          return this;
        }
        LoopPoint curPt = this;
        LoopPoint ret = this;
        while (true)
        {
          LoopPoint ps = curPt.Prev;
          LoopPoint ne = curPt.Next;
          if (ps == ne)
          {
            return null;
          }
          if (curPt.Point.C == 0 && ps.Point.C == 0 && ne.Point.C == 0)
          {
            if (Math.Abs(ps.N * curPt.N) > 0.999)
            {
              LoopPoint tempPt = curPt.Remove();
              // Removing the head moves the head, and with it the walk's stop point, to the next
              // node.
              if (curPt == ret)
              {
                ret = tempPt;
                curPt = tempPt;
                continue;
              }
              curPt = tempPt;
              // After a removal the walk resumes at the following node without advancing again;
              // reaching the head ends the pass.
              if (curPt != ret)
              {
                continue;
              }
              break;
            }
            if(ps == ne || (ne.Point.Point() - ps.Point.Point()).LengthSqrd() < 0.1)
            {
              // Removes curPt and its next node, joining ps to the node after them.
              LoopPoint nextP = curPt.Next.Next;
              ps.Next = nextP;
              nextP.Prev = ps;
            }
          }

          curPt = curPt.Next;
          if (curPt == ret)
          {
            break;
          }
        }
        return ret;
      }

      /// <summary>
      /// Leftmost vertex, with X values within 1 unit of the current best decided by lower Y;
      /// IsEqual anchors its comparisons here.
      /// </summary>
      private LoopPoint GetMinPointX()
      {
        LoopPoint p1 = this;
        LoopPoint curPt = this;
        do
        {
          double d = curPt.Point.X - p1.Point.X;
          if (d < -1)
          {
            p1 = curPt;
          }
          else if (d >= -1 && d <= 1)
          {
            p1 = (curPt.Point.Y < p1.Point.Y) ? curPt : p1;
          }

          curPt = curPt.Next;
        } while (curPt != this);
        return p1;
      }
      /// <summary>
      /// Lowest vertex, with Y values within 1 unit decided by lower X.
      /// </summary>
      private LoopPoint GetMinPointY()
      {
        LoopPoint p1 = this;
        LoopPoint curPt = this;
        do
        {
          double d = curPt.Point.Y - p1.Point.Y;
          if (d < -1)
          {
            p1 = curPt;
          }
          else if (d >= -1 && d <= 1)
          {
            p1 = (curPt.Point.X < p1.Point.X) ? curPt : p1;
          }
          curPt = curPt.Next;
        } while (curPt != this);
        return p1;
      }
      /// <summary>
      /// Compares two rings of equal count vertex by vertex, stepping from ps and ps2 together.
      /// Ring two is shifted so ps2 lands on ps and, when the outgoing directions differ by more
      /// than 0.001 radians, also turned by that angle around ps2. Every vertex must agree within 1
      /// unit per axis and 0.1 in bulge. ang is written even when the comparison fails.
      /// </summary>
      private bool PointsEqual(LoopPoint ps,LoopPoint ps2,ref double ang)
      {
        Vector2d v1 = ps.Point.Point() - ps2.Point.Point();
        ang = ps.N.Angle() - ps2.N.Angle();
        Matrax3d? mat = null;
        if (Math.Abs(ang) > 0.001)
        {
          // m3 shifts by -ps2, m2 turns about Z by ang, and m1 shifts back by +ps2.
          Matrax3d m1 = Matrax3d.CreateTranslated(new Vector3d(ps2.Point.X, ps2.Point.Y, 0));
          Matrax3d m2 = Matrax3d.CreateRotateZ(ang);
          Matrax3d m3 = Matrax3d.CreateTranslated(new Vector3d(-ps2.Point.X, -ps2.Point.Y, 0));
          mat = m1 * m2 * m3;
        }

        LoopPoint curPt = ps;
        LoopPoint curP2 = ps2;
        do
        {
          Point2d p1 = curPt.Point.Point();
          {
            Point2d p2 = curP2.Point.Point();
            if (mat != null)
            {
              // The turned point is then moved by v1, the offset from ps2 to ps.
              p2 = mat.Value * p2 + v1;
            }
            else
            {
              p2 += v1;
            }
            if (Math.Abs(p1.X - p2.X) > 1
              || Math.Abs(p1.Y - p2.Y) > 1
              || Math.Abs(curPt.Point.C - curP2.Point.C ) > 0.1
              )
            {
              return false;
            }
          }
          curPt = curPt.Next;
          curP2 = curP2.Next;
        } while ((curPt != ps));
        return true;
      }
      /// <summary>
      /// Tests whether template sp has this ring's outline up to shift, turn, 90° swap and
      /// mirroring. On success it writes the mirror signs x and y, the turn ang and a reference
      /// point pt on this ring, and it may set fRotate along the way.
      /// </summary>
      internal bool IsEqual(Shape sp, ref int x, ref int y, ref double ang, ref Point2d pt,ref bool fRotate)
      {
        // The explicit operator gives null when the shape has no Lines.
        LoopPoint lp = (LoopPoint)sp;
        if (lp == null)
        {
          return false;
        }
        LoopPoint tp = this;
        LoopPoint op = lp.Correct();
        // Two-vertex rings are compared as circles, with radii within 5 units matching. pt becomes
        // this circle's center plus the template's first-point offset from its own center.
        if (tp.Count() == 2 && op.Count() == 2)
        {
          if (Math.Abs(tp.Arc.Radius - op.Arc.Radius) < 5)
          {
            pt = tp.Arc.Circle + (op.Point.To2d() - op.Arc.Circle);
            return true;
          }
        }
        if (tp.HasArc() != op.HasArc())
        {
          return false;
        }
        if (tp.Count() != op.Count())
        {
          return false;
        }
        // A ratio above 0.999 marks a box at least as wide as tall. When only one ring is such a
        // box, the template is turned 90° and fRotate is set; 600×400 against 400×600 gives 1.5
        // and 0.67, so it turns.
        bool fTp = (Bound.Width / Bound.Height > 0.999);
        bool fOp = (lp.Bound.Width / lp.Bound.Height > 0.999);
        if (fTp != fOp)
        {
          fRotate = true;
          Matrax3d m1 = Matrax3d.CreateRotateZ(Math.PI / 2);
          op = op.ReCreate(m1, false);
        }
        // The template's area is read from lp. Rings with negative area are reversed so both wind
        // the same way before the vertex comparison.
        double ta = tp.Area;
        double oa = lp.Area;
        if (ta < 0)
        {
          tp = tp.ReverseLoop();
          ta = -ta;
        }
        if (oa < 0)
        {
          op = op.ReverseLoop();
          oa = -oa;
        }
        if (Math.Abs(ta - oa) > 50)
        {
          return false;
        }
        // The first try aligns the leftmost vertices, the second the lowest vertices.
        LoopPoint curPt = tp.GetMinPointX();
        LoopPoint curP2 = curPt;
        LoopPoint curPt2 = op.GetMinPointX();
        if(PointsEqual(curP2,curPt2,ref ang))
        {
          pt = curP2.Point.Point();
          return true;
        }
        curP2 = tp.GetMinPointY();
        curPt2 = op.GetMinPointY();
        if (PointsEqual(curP2, curPt2, ref ang))
        {
          pt = curP2.Point.Point();
          return true;
        }

        if(IsRectangle())
        {
          return false;
        }
        // X and Y flips reverse the copy to restore winding, while flipping both axes is a half
        // turn and keeps it. Each try anchors at leftmost vertices and reports the flip in x and
        // y.
        Matrax3d mat = Matrax3d.CreateScaled(-1, 1, 1);
        LoopPoint op2 = op.ReCreate(mat, true);
        curPt2 = op2.GetMinPointX();
        curP2 = curPt;
        if (PointsEqual(curP2,curPt2,ref ang))
        {
          x = -1;
          y = 1;
          pt = curP2.Point.Point();
          return true;
        }
        mat = Matrax3d.CreateScaled(1, -1, 1);
        op2 = op.ReCreate(mat, true);
        curPt2 = op2.GetMinPointX();
        curP2 = curPt;
        if (PointsEqual(curP2, curPt2, ref ang))
        {
          x = 1;
          y = -1;
          pt = curP2.Point.Point();
          return true;
        }
        mat = Matrax3d.CreateScaled(-1, -1, 1);
        op2 = op.ReCreate(mat, false);
        curPt2 = op2.GetMinPointX();
        curP2 = curPt;
        if (PointsEqual(curP2, curPt2, ref ang))
        {
          x = -1;
          y = -1;
          pt = curP2.Point.Point();
          return true;
        }
        
        return false;
      }

      /// <summary>
      /// Flattens every SideLines of the shape, in order, into one list of vertices with bulges and
      /// links them as a ring.
      /// </summary>
      public static explicit operator LoopPoint(Shape shape)
      {
        List<PolyPoint> tempPts = new List<PolyPoint>();
        if (shape.Lines == null)
        {
          return null;
        }
        for (int i = 0; i < shape.Lines.Length; i++)
        {
          SideLines lines = shape.Lines[i];
          for (int k = 0; k < lines.Count; k++)
          {
            Point2d p1 = lines.GetPoint(k);
            double b = lines.GetBulge(k);
            tempPts.Add(new PolyPoint(p1.X, p1.Y, b));
          }
        }
        return CreateLoopPoint(tempPts);
      }
    }
    /// <summary>
    /// Chain of PolyPoints from lines and polylines. Open chains can be joined end to end, and
    /// Closed is set once the ends meet, after which the duplicate end point is dropped.
    /// </summary>
    private class Zhu : LinkedList<PolyPoint>
    {
      internal bool Closed;
      internal Zhu()
      { }
      internal Zhu(Entity ent)
      {
        if (ent is AcLine2D)
        {
          AcLine2D al = (AcLine2D)ent;
          AddLast(new PolyPoint(al.Start.X, al.Start.Y));
          AddLast(new PolyPoint(al.End.X, al.End.Y));
        }
        else if (ent is AcPolyline2D)
        {
          AcPolyline2D al = (AcPolyline2D)ent;
          for (int i = 0; i < al.Count; i++)
          {
            PolyPoint pt = new PolyPoint(al[i], al.GetBulge(i));
            AddLast(pt);
          }
          // Ends within 1 unit (squared length ≤ 1) close the chain and drop the repeated last
          // point; otherwise the polyline's own closed flag decides.
          if ((al[al.Count - 1] - al[0]).LengthSqrd() <= 1)
          {
            Closed = true;
            Remove(Last);
          }
          else
          {
            if (al.Colsed)
            {
              Closed = true;
            }
          }
        }
      }

      /// <summary>
      /// Appends or prepends w at whichever end of this chain lies within 1 unit of an end of w. It
      /// skips w's touching point and walks w backward where needed so the points stay in sequence;
      /// bulges are copied as they are. Returns false when already closed, when no ends meet, or
      /// when w adds no point.
      /// </summary>
      internal bool Add(Zhu w)
      {
        if (Closed)
        {
          return false;
        }
        Point2d fp = w.First.Value.Point();
        Point2d ap = w.Last.Value.Point();
        LinkedListNode<PolyPoint> t = null;
        if ((Last.Value.Point() - fp).LengthSqrd() <= 1)
        {
          for (LinkedListNode<PolyPoint> p = w.First.Next; p != null;
            p = p.Next)
          {
            t = AddLast(p.Value);
          }
        }
        else if ((Last.Value.Point() - ap).LengthSqrd() <= 1)
        {
          for (LinkedListNode<PolyPoint> p = w.Last.Previous;
            p != null; p = p.Previous)
          {
            t = AddLast(p.Value);
          }
        }
        else if ((First.Value.Point() - fp).LengthSqrd() <= 1)
        {
          for (LinkedListNode<PolyPoint> p = w.First.Next; p != null;
            p = p.Next)
          {
            // Each AddBefore(First) goes in front of the previous one, so w ends up reversed ahead
            // of this chain.
            t = AddBefore(First, p.Value);
          }
        }
        else if ((First.Value.Point() - ap).LengthSqrd() <= 1)
        {
          for (LinkedListNode<PolyPoint> p = w.Last.Previous; p != null;
            p = p.Previous)
          {
            // Walking w backward while prepending keeps w's forward order ahead of this chain.
            t = AddBefore(First, p.Value);
          }
        }
        else
        {
          return false;
        }
        if (t == null)
        {
          return false;
        }

        // The join closes the chain when the new ends meet.
        if ((First.Value - Last.Value).LengthSqrd() <= 1)
        {
          Closed = true;
          Remove(Last);
        }
        return true;
      }
    }
    internal class StickText
    {
      internal string mText; //名称
      internal LoopPoint mZhu;
      internal Point2d mCenterPoint;

      internal StickText()
      {
        mText = "";
      }
      internal StickText Clone()
      {
        StickText st = new StickText();
        st.mText = this.mText;
        st.mZhu = this.mZhu;
        st.mCenterPoint = this.mCenterPoint;
        return st;
      }
      /// <summary>
      /// Reads the name with Text.ExtractName and "Z", then moves the insertion point to the text
      /// center. It uses the width from Geometry.GetStringWidth and the height, both along the
      /// text's rotated axes.
      /// </summary>
      internal StickText(AcText text, IList<LoopPoint> loops)
      {
        mText = "";
        mText = text.Text;
        mText = Text.ExtractName(ref mText, "Z", false);

        double l = Geometry.GetStringWidth(text.Text, text.Height, text.Xscale);
        Vector2d xv = Vector2d.XAxis.Rotate(text.Angle);
        Vector2d yv = Vector2d.YAxis.Rotate(text.Angle);

        // Code 5 is already the center. The other codes add or subtract half the width along xv
        // and half the height along yv: code 0 adds both, code 10 subtracts both. Unlisted codes
        // leave mCenterPoint at its default.
        if (text.Alignment == 5)
        {
          mCenterPoint = text.Point.To2d();
        }
        else if (text.Alignment == 0)
        {
          mCenterPoint = text.Point.To2d() + (xv * l * 0.5) + (yv * text.Height * 0.5);
        }
        else if (text.Alignment == 1)
        {
          mCenterPoint = text.Point.To2d() + (yv * text.Height * 0.5);
        }
        else if (text.Alignment == 2)
        {
          mCenterPoint = text.Point.To2d() - (xv * l * 0.5) + (yv * text.Height * 0.5);
        }
        else if (text.Alignment == 4)
        {
          mCenterPoint = text.Point.To2d() + (xv * l * 0.5);
        }
        else if (text.Alignment == 6)
        {
          mCenterPoint = text.Point.To2d() - (xv * l * 0.5);
        }
        else if (text.Alignment == 8)
        {
          mCenterPoint = text.Point.To2d() + (xv * l * 0.5) - (yv * text.Height * 0.5);
        }
        else if (text.Alignment == 9)
        {
          mCenterPoint = text.Point.To2d() - (yv * text.Height * 0.5);
        }
        else if (text.Alignment == 10)
        {
          mCenterPoint = text.Point.To2d() - (xv * l * 0.5) - (yv * text.Height * 0.5);
        }
        SetZhu(loops);
      }

      /// <summary>
      /// Picks the ring whose CenterPoint is nearest by squared distance. A ring already claimed is
      /// taken only if this label is nearer than its current label, but it still becomes the
      /// distance to beat, so farther rings checked after it are not chosen.
      /// </summary>
      private void SetZhu(IList<LoopPoint> loops)
      {
        double d = double.MaxValue;
        for (int i = 0; i < loops.Count; i++)
        {
          if (mZhu != loops[i])
          {
            Vector2d v = loops[i].CenterPoint - mCenterPoint;
            double l = v.LengthSqrd();
            if (l < d)
            {
              d = l;
              if (loops[i].mText == null)
              {
                mZhu = loops[i];
              }
              else
              {
                double dis = (loops[i].mText.mCenterPoint - loops[i].CenterPoint).LengthSqrd();
                if (d < dis)
                {
                  mZhu = loops[i];
                }
              }
            }
          }
        }
        // Claiming detaches the previous label, which is left with no ring.
        if (mZhu != null)
        {
          if (mZhu.mText != null)
          {
            mZhu.mText.mZhu = null;
          }
          mZhu.mText = this;
        }
      }
    }
    private class StickZhu
    {
      internal LoopPoint mZhu;
      internal string mName;
      internal Shape mShape;
      internal int mX;
      internal int mY;
      internal double mAng;
      internal bool fRotate;
      internal Point2d mInsertPoint;
      internal bool fRepeatShape;

      internal Bound2d Bound
      {
        get
        {
          return mZhu.Bound;
        }
      }
      internal Point2d CenterPoint
      {
        get
        {
          return mZhu.CenterPoint;
        }
      }
      internal StickZhu(StickText sTxt)
      {
        mName = "";
        // Signs of 1 mean no mirror until SetShape's match says otherwise.
        mX = 1;
        mY = 1;
        mZhu = sTxt.mZhu;
        // Correct works on the ring in place. When it moves the head, the cached Bound, Area,
        // CenterPoint and label are copied onto the new head, since only the head carries them. A
        // null result keeps the original head.
        LoopPoint head = mZhu.Correct();
        if (head != null && head != mZhu)
        {
          head.Bound = mZhu.Bound;
          head.Area = mZhu.Area;
          head.CenterPoint = mZhu.CenterPoint;
          head.mText = mZhu.mText;
          mZhu = head;
        }
        mName = sTxt.mText;
      }

      /// <summary>
      /// True when an existing stick whose bound overlaps this ring's bound has any vertex inside
      /// or on the ring.
      /// </summary>
      internal bool IsOverlap(IList<StickEntity> sts)
      {
        for (int i = 0; i < sts.Count; i++)
        {
          Bound2d b = sts[i].Bound;
          if (!(b.X1 > Bound.X2 || b.X2 < Bound.X1 || b.Y1 > Bound.Y2 || b.Y2 < Bound.Y1))
          {
            for (int j = 0; j < sts[i].Shape.mVerts.Length; j++)
            {
              var pt = sts[i].Shape.mVerts[j].Point;
              if (mZhu.LoopContainPt(pt) != -1)
              {
                return true;
              }
            }
          }
        }
        return false;
      }
      /// <summary>
      /// Only templates whose Name equals mName are compared, and each IsEqual call writes its
      /// outputs into the fields. One match stores the shape, several set fRepeatShape and leave
      /// mShape null, and none leave both unset.
      /// </summary>
      internal void SetShape(IList<Shape> shapes)
      {
        List<Shape> pList = shapes.Where(p => mName.Contains(p.Name)).ToList();
        List<Shape> pList3 = new List<Shape>();
        for (int i = 0; i < pList.Count; i++)
        {
          if (pList[i].Name == mName)
          {
            if (mZhu.IsEqual(pList[i], ref mX, ref mY, ref mAng, ref mInsertPoint, ref fRotate))
            {
              pList3.Add(pList[i]);
            }
          }
        }
        if (pList3.Count > 1)
        {
          fRepeatShape = true;
        }
        else if (pList3.Count == 1)
        {
          mShape = pList3[0];
        }
      }
    }

    /// <summary>
    /// Labelled rings collected by the constructor and read by GetStickEntitys.
    /// </summary>
    private List<StickZhu> mZhus;

    /// <summary>
    /// Text order matters, since a later label can take a ring from an earlier one. StickZhus are
    /// therefore made only after every label has been placed.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal GetAllZhu(IList<LoopPoint> loops, List<StickEntity> sticks,
      IList<AcText> texts,IList<Shape> shapes)
    {
      mZhus = new List<StickZhu>();

      List<StickText> stexts = new List<StickText>();
      for (int i = 0; i < texts.Count; i++)
      {
        string t = texts[i].Text;
        if(t.Contains('Z') || t.Contains('z'))
        {
          StickText st = new StickText(texts[i],loops);
          stexts.Add(st);
        }
      }

      for (int i = 0; i < stexts.Count; i++)
      {
        if (stexts[i].mZhu != null)
        {
          StickZhu sz = new StickZhu(stexts[i]);
          mZhus.Add(sz);
        }
      }

      // Templates are searched only for rings that do not overlap sticks already in the list.
      for (int i = 0; i < mZhus.Count; i++)
      {
        if (!mZhus[i].IsOverlap(sticks))
        {
          mZhus[i].SetShape(shapes);
        }
      }
    }
    
    /// <summary>
    /// Builds one StickEntity per uniquely matched ring. The names of the other rings are added
    /// once each to repeatList or noShapeList.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal List<StickEntity> GetStickEntitys(PillarFloor floor,
      bool fChangeUp, bool fChang, bool fJiao, bool fOther,
      List<string> noShapeList, List<string> repeatList)
    {
      List<StickEntity> stickEntites = new List<StickEntity>();      

      for (int i = 0; i < mZhus.Count; i++)
      {
        if (mZhus[i].fRepeatShape)
        {
          if (!repeatList.Contains(mZhus[i].mName))
          {
            repeatList.Add(mZhus[i].mName);
          }
          continue;
        }

        if (mZhus[i].mShape == null)
        {
          if (!noShapeList.Contains(mZhus[i].mName))
          {
            noShapeList.Add(mZhus[i].mName);
          }
          continue;
        }
        StickEntity mStickEnt = new StickEntity();
        mStickEnt.Shape = new StickShape(mStickEnt, mZhus[i].mShape);

        // The template copy is mirrored by mX and mY, turned 90° if fRotate is set, then shifted
        // so its minimum point sits at the origin.
        Matrax3d mat = Matrax3d.CreateScaled(mZhus[i].mX, mZhus[i].mY, 1);
        if (mZhus[i].fRotate)
        {
          Matrax3d m = Matrax3d.CreateRotate(Vector3d.ZAxis, Math.PI / 2);
          mat = mat * m;
        }
        mStickEnt.Shape.TransForm(mat);
        Point2d p1 = mStickEnt.Shape.GetMinPoint();
        mat = Matrax3d.CreateTranslated(new Vector3d(-p1.X, -p1.Y, 0));
        mStickEnt.Shape.TransForm(mat);
        mStickEnt.Name = mZhus[i].mShape.Name;
        mStickEnt.Floor = floor;
        mStickEnt.Point = mZhus[i].mInsertPoint;
        mStickEnt.AngRotate = mZhus[i].mAng;
        // Default top distance from the shared sZhuGao and the floor height; it is replaced below
        // when entities lie underneath.
        mStickEnt.DisFloorTop = PillarFloor.sZhuGao - mStickEnt.Floor.Height;        
        mStickEnt.BeamHeight = mStickEnt.Floor.BeamHeight;

        if (!mStickEnt.Shape.IsLeftBotGao())
        {
          mStickEnt.Shape.ChangeLongShort();
        }

        List<StickEntity> pDownEnts = PillarForm.FloorGridView.GetDownEnts(mStickEnt);
        if (pDownEnts.Count > 0)
        {
          // Sorting puts the highest floor first, and this entity starts where that one ends.
          // Level 3000, mDisFloor 0 and Height 2800 end at 5800, so on a floor at level 6000
          // mDisFloor becomes -200.
          pDownEnts.Sort(delegate(StickEntity a, StickEntity b)
          {
            return b.Floor.Level.CompareTo(a.Floor.Level);
          });
          int lPillarEndSt = pDownEnts[0].Floor.Level + pDownEnts[0].mDisFloor + pDownEnts[0].Height;
          mStickEnt.mDisFloor = lPillarEndSt - mStickEnt.Floor.Level;
          mStickEnt.DisFloorTop = mStickEnt.mDisFloor + PillarFloor.sZhuGao - mStickEnt.Floor.Height;
        }

        mStickEnt.GetCurSteels(pDownEnts, fChangeUp, fChang, fJiao, PillarForm.FloorGridView.fQiShiChang, false, fOther, true);

        Bound2d b1 = mStickEnt.Shape.Bound(mStickEnt.AngRotate);
        // The label point sits 50 units right of the top-right corner of the rotated shape's
        // bound.
        mStickEnt.PtText = new Point2d(b1.X2 + 50, b1.Y2);
        mStickEnt.Layer = "PRO_ZHUT";
        stickEntites.Add(mStickEnt);
      }
      return stickEntites;

    }
  }
}
