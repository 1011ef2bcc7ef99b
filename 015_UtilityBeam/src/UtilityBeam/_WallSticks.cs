/*
 * Joins wall outlines drawn as separate lines and polylines into connected point chains. Add sorts
 * incoming entities into per-type collections. GetWalls turns each entity of its argument into a
 * WallChain and lets existing chains absorb it whenever their endpoints lie within a squared
 * distance of 1. A chain is marked closed once its two ends meet.
 */
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;

namespace UtilityBeam
{
    public class _WallSticks
    {
        /// <summary>
        /// An ordered run of PolyPoints, each holding a point and the bulge taken from its source.
        /// IsClosed means the last point connects back to the first, which is then not stored
        /// twice.
        /// </summary>
        class WallChain : LinkedList<PolyPoint>
        {
            public bool IsClosed;

            public WallChain()
                : base()
            {
                IsClosed = false;
            }
            public WallChain(Entity a)
            {
                IsClosed = false;

                if (a is AcLine2D)
                {
                    var line = a as AcLine2D;
                    base.AddLast(new PolyPoint(line.Start, 0));
                    base.AddLast(new PolyPoint(line.End, 0));
                }
                else
                {
                    var pline = a as AcPolyline2D;
                    for (int i = 0; i < pline.Count; i++)
                    {
                        base.AddLast(new PolyPoint(pline[i], pline.GetBulge(i)));
                    }
                    // A polyline whose end lies within distance 1 of its start counts as closed,
                    // and its repeated final vertex is dropped; otherwise the polyline's own
                    // closed flag decides.
                    if (((pline[pline.Count - 1] - pline[0]).LengthSqrd() <= 1))
                    {
                        IsClosed = true;
                        base.Remove(this.Last);
                    }
                    else if (pline.Colsed)
                        IsClosed = true;
                }
            }
            /// <summary>
            /// Absorbs chain a if one of its ends meets one of this chain's ends, trying
            /// end-to-start, end-to-end, start-to-start and start-to-end in that order; a closed
            /// chain accepts nothing.
            /// </summary>
            public bool TryMerge(WallChain a)
            {
                if (IsClosed)
                    return false;

                var aspt = a.First.Value.Point();
                var aept = a.Last.Value.Point();

                LinkedListNode<PolyPoint> last = null;

                if (((Last.Value.Point() - aspt).LengthSqrd() <= 1))
                {
                    // The shared point is stored once, with a's first PolyPoint taking the place
                    // of this chain's last.
                    Last.Value = a.First.Value;
                    for (var i = a.First.Next; i != null; i = i.Next)
                    {
                        last = base.AddLast(i.Value);
                    }
                }
                else if (((Last.Value.Point() - aept).LengthSqrd() <= 1))
                {
                    for (var i = a.Last.Previous; i != null; i = i.Previous)
                    {
                        last = base.AddLast(i.Value);
                    }
                }
                else if (((First.Value.Point() - aspt).LengthSqrd() <= 1))
                {
                    for (var i = a.First.Next; i != null; i = i.Next)
                    {
                        last = base.AddBefore(First, i.Value);
                    }
                }
                else if (((First.Value.Point() - aept).LengthSqrd() <= 1))
                {
                    // Each node is inserted before the current First, so walking a backwards
                    // leaves it in forward order: this [P,Q] with a [A,B,P] becomes [B,P,Q] and
                    // then [A,B,P,Q].
                    for (var i = a.Last.Previous; i != null; i = i.Previous)
                    {
                        last = base.AddBefore(First, i.Value);
                    }
                }

                // last stays null when no ends met, and also when a holds only the shared point.
                if (last == null)
                    return false;

                if (((First.Value - Last.Value).LengthSqrd() <= 1))
                {
                    IsClosed = true;
                    base.Remove(Last);
                }
                return true;
            }
        }

        LinkedList<AcLine2D> lines;
        List<AcPolyline2D> polylines;
        List<AcCircle2D> circles;
        LinkedList<Entity> entities;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Add(Entity e)
        {
            entities.AddLast(e);
            if (e is AcPolyline2D)
            {
                var pline = (AcPolyline2D)e;
                polylines.Add(pline);
            }
            else if (e is AcLine2D)
            {
                lines.AddLast((AcLine2D)e);
            }
            else if (e is AcCircle2D)
            {
                circles.Add((AcCircle2D)e);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<Entity> GetWalls(IList<Entity> list)
        {
            var lst = new LinkedList<WallChain>();
            foreach (var e in list)
            {
                var pl = new WallChain(e);
                var node = lst.First;
                while (node != null)
                {
                    if (node.Value.TryMerge(pl))
                    {
                        // The merged chain replaces pl and the scan restarts from the head, so the
                        // grown chain can be joined by chains it now touches.
                        pl = node.Value;
                        lst.Remove(node);
                        node = lst.First;
                    }
                    else
                        node = node.Next;
                }
                lst.AddLast(pl);
            }
            var result = new List<Entity>();
            return result;
        }
        #region Create

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public _WallSticks()
        {
            lines = new LinkedList<AcLine2D>();
            polylines = new List<AcPolyline2D>();
            circles = new List<AcCircle2D>();
            entities = new LinkedList<Entity>();
        }
        #endregion
    }

}
