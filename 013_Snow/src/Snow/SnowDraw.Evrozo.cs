using System;
using System.Collections.Generic;
using Grand;

namespace Snow
{
    /// <summary>Outside drawing passes, as 014_EvroZo (CADForm, DrawCADTool) and 008 call them.</summary>
    public partial class SnowDraw
    {
        /// <summary>Draws what the StartDraw handlers add into another geometry (an export).</summary>
        public void DrawStart(Geometry g) { if (StartDraw != null) StartDraw(g); }

        /// <summary>The names e draws inside the drawing box b (as PickName does around a point).</summary>
        internal List<object> PickName(Entity e, Bound2d b)
        {
            System.Drawing.Point p1 = FormPoint(b.Start.To3d()), p2 = FormPoint(b.End.To3d());
            var c = new PlotCapture.NamedEntityCollector { CapturedObjects = new List<object>() };
            c.PickWindow = new Bound2d(new Point2d(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y)), new Point2d(Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y)));
            c.Translated(new Point3d(view.V12, view.V13, view.V14));
            c.Scaled(view.V0, view.V5, 1);
            e.Draw(c);
            c.CommitPending();
            return c.CapturedObjects;
        }

    }
}
