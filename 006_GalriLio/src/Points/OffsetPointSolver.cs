/*
 * Places one point, either where two lines intersect or at a stored fraction along a single edge,
 * and hands it to OnPointPlaced. SetLines picks the mode from the list size. Solve then computes
 * the point from the stored state, and the two-line mode wins if both are set.
 */
using GalriLio;
using Grand;
using System;
using System.Collections.Generic;

namespace Points
{

    internal abstract class OffsetPointSolver
    {
        protected PolylineGeometry.IPolyline Edge;
        protected PolylineGeometry.IPolyline[] Lines;
        protected float Ratio;

        internal bool IsDetached()
        {
            return this.Edge == null;
        }

        internal virtual void OnPointPlaced(Pointf point)
        {
        }

        /// <summary>
        /// The base version always throws. SetEdge calls it, so any subclass that is given a single
        /// edge must override it to supply the point to project.
        /// </summary>
        internal virtual Pointf ComputeTargetDistance()
        {
            throw new Exception(Resources.StringTable.nLo2e2GlSd(1530));
        }

        internal void Solve()
        {
            if (this.Lines != null)
            {
                Line2d firstLine = new Line2d(App.Geometry.Extensions.GeometryHelpers.ToPoint2dExact(this.Lines[0].GetStartPoint()), App.Geometry.Extensions.GeometryHelpers.ToPoint2dExact(this.Lines[0].GetEndPoint()));
                Line2d secondLine = new Line2d(App.Geometry.Extensions.GeometryHelpers.ToPoint2dExact(this.Lines[1].GetStartPoint()), App.Geometry.Extensions.GeometryHelpers.ToPoint2dExact(this.Lines[1].GetEndPoint()));
                Point2d intersection = firstLine.IntersectPoint(secondLine);
                this.OnPointPlaced(new Pointf(intersection.X, intersection.Y));
                return;
            }
            if (this.Edge != null)
            {
                this.OnPointPlaced(this.Edge.GetStartPoint() + (this.Edge.GetEndPoint() - this.Edge.GetStartPoint()) * this.Ratio);
            }
        }

        /// <summary>
        /// Lists of more than two items leave the solver unchanged, as null or empty lists do.
        /// </summary>
        internal void SetLines(List<PolylineGeometry.IPolyline> lines)
        {
            if (lines == null || lines.Count == 0)
                return;
            if (lines.Count == 1)
                this.SetEdge(lines[0]);
            else if (lines.Count == 2)
                this.Lines = lines.ToArray();
        }

        void SetEdge(PolylineGeometry.IPolyline edge)
        {
            this.Edge = edge;
            // Projects the target onto the edge and divides by the edge length. For example, edge
            // (0,0)-(10,0) with direction (1,0) and target (4,3) gives 4/10, so Ratio is 0.4,
            // which Solve turns back into (4,0).
            float projection = this.Edge.GetDirection() * (this.ComputeTargetDistance() - this.Edge.GetStartPoint());
            this.Ratio = projection / (this.Edge.GetEndPoint() - this.Edge.GetStartPoint()).Length();
        }

        protected OffsetPointSolver()
        {
            this.Edge = null;
            this.Lines = null;
            this.Ratio = 0f;
        }
    }
}
