/*
 * Finds a snap point near a screen position on a background thread and hands it back to the form.
 * Find records the cursor point and replaces any running search thread with a new one that runs
 * Paint. Paint turns a square of FindBox pixels around that point into world bounds. It then draws
 * the form's StartDraw callback, the selected figures and the EndDraw callback into a PlotCatch
 * collector, stopping as soon as one of them yields a point. Finally it completes the collector's
 * search and marshals the result to Send on the form's thread, which stores it and redraws.
 * CatchPoint and its subclasses hold a found point and draw its marker.
 */
using System.Collections.Generic;
using Grand;
using System.Threading;
using System.Drawing;

namespace Forming
{
    class CatchMaster
    {
        /// <summary>
        /// Signature used to marshal the result through mForm.Invoke onto the form's thread.
        /// </summary>
        delegate void Message(CatchPoint pt);
        Forming mForm;
        /// <summary>
        /// The thread created in the constructor is never started; only threads created by Find run
        /// Paint, so End has an effect only after a Find.
        /// </summary>
        Thread mThread;
        /// <summary>
        /// Screen position from the latest Find, read by Paint on the worker thread.
        /// </summary>
        Point mPint;
        internal CatchMaster(Forming s)
        {
            mForm = s;
            mThread = new Thread(new ThreadStart(Paint));
            mThread.IsBackground = true;
        }
        internal void End()
        {
            if (mThread.IsAlive) mThread.Abort();
        }
        internal void Find(Point pt)
        {
            // The point is stored before the old thread is stopped and the new one started, so the
            // new Paint reads this value.
            mPint = pt;
            if (mThread.IsAlive) mThread.Abort();
            mThread = new Thread(new ThreadStart(Paint));
            mThread.Start();
        }

        private void Paint()
        {
            Message send = new Message(Send);
            // The corners are the cursor offset by FindBox pixels each way, then converted to
            // world coordinates; e.g. cursor (100,50) with FindBox 4 spans screen points (96,46)
            // to (104,54).
            Pointf mpt1 = mForm.Target.GetPoint(new System.Drawing.Point(mPint.X - mForm.FindBox, mPint.Y - mForm.FindBox));
            Pointf mpt2 = mForm.Target.GetPoint(new System.Drawing.Point(mPint.X + mForm.FindBox, mPint.Y + mForm.FindBox));
            List<Figure> es = mForm.Select(false, false, new Boundf(mpt1, mpt2), true);
            PlotCatch cp = new PlotCatch(mForm, new Boundf(mpt1, mpt2), mPint);
            // Gives the collector the visible area, which it uses to clip infinite lines in
            // DrawLine(Pointf, Vectorf).
            cp.mViewBound = mForm.ViewBound;
            if (mForm.StartDraw != null)
            {
                cp.SetMode(1);
                // StartDraw runs on the form's thread through Invoke and draws the document's
                // entities into the collector before any selected figure is tried.
                mForm.Invoke(mForm.StartDraw, mForm.Entitys, cp);//镜像宏图变化
                cp.SetMode(1);
            }
            if (cp.CPoint == null)
            {
                // Figures are tried in selection order, and the first one that yields a point ends
                // the loop.
                for (int i = 0; i < es.Count; i++)
                {
                    es[i].I_Draw(cp);
                    if (cp.CPoint != null) break;
                }
                if (cp.CPoint == null && mForm.EndDraw != null)
                {
                    cp.SetMode(1);
                    mForm.Invoke(mForm.EndDraw, mForm.Entitys, cp);//宏图模式图变化
                    cp.SetMode(1);
                }
            }
            // Projects the cursor onto the stored segment and arc candidates if no endpoint was
            // caught; does nothing if one was.
            cp.EndFind();
            // The result, possibly null, goes to Send on the form's thread, so a search that finds
            // nothing sets the form's CatchPoint to null.
            mForm.Invoke(send, cp.CPoint);
        }
        void Send(CatchPoint pt)
        {
            mForm.CatchPoint = pt;
            mForm.Draw();
        }
    }
    /// <summary>
    /// A caught point in world coordinates plus a type name; the base class is used for endpoints.
    /// </summary>
    internal class CatchPoint
    {
        public Pointf Point;
        public string Name;
        internal CatchPoint(Pointf pt, string name)
        {
            Point = pt;
            Name = name;
        }
        public CatchPoint(Pointf pt)
        {
            Point = pt;
            Name = "PloyPoint"; //端点位置
        }
        public virtual void WorldDraw(Grap g)
        {
            int box = 5;//半径
            // Marker offsets in pixels around the origin; the +1 on the far sides makes the square
            // 11 pixels wide for box 5.
            Point[] pts = new Point[]{new Point(-box,-box),
                                             new Point(box+1,-box),
                                             new Point(box+1,box+1),
                                             new Point(-box,box+1)};
            g.DrawPolygon(Color.FromArgb(255, 127, 0), 2, pts);
        }
    }
    class IntersPoint : CatchPoint
    {
        public IntersPoint(Pointf pt) : base(pt) { }
        /// <summary>
        /// Draws an X along the two diagonals of roughly the same square.
        /// </summary>
        public override void WorldDraw(Grap g)
        {
            int box = 5;//半径
            Point[] pts = new Point[]{new Point(-box,-box),
                                             new Point(box + 1,-box),
                                             new Point(box,box),
                                             new Point(-box,box + 1)};
            g.DrawLine(Color.FromArgb(255, 127, 0), 2, pts[0], pts[2]);
            g.DrawLine(Color.FromArgb(255, 127, 0), 2, pts[1], pts[3]);
        }
    }
    class LatelyPoint : CatchPoint
    {
        public LatelyPoint(Pointf pt) : base(pt) { }
        public override void WorldDraw(Grap g)
        {
            int box = 5;//半径
            // Joining these corners in order crosses two of the sides, giving an hourglass
            // outline.
            Point[] pts = new Point[]{new Point(-box, -box),
                                             new Point(box+1,box+1),
                                             new Point(-box-1,box+1),
                                             new Point(box,-box)};
            g.DrawPolygon(Color.FromArgb(255, 127, 0), 2, pts);
        }
    }
    class VerticalPoint : CatchPoint
    {
        public VerticalPoint(Pointf pt) : base(pt) { }
        public override void WorldDraw(Grap g)
        {
            int box = 8;//半径
            // A right-angle mark: an 8-pixel L drawn at width 2, then a smaller inner corner drawn
            // at width 1.
            Point[] pts = new Point[]{new Point(-box,-box),
                                             new Point(-box,box),
                                             new Point(box,box)};
            g.DrawLines(Color.FromArgb(255, 127, 0), 2, pts);
            pts = new Point[]{new Point(-box,0),
                                             new Point(0,0),
                                             new Point(0,box)};
            g.DrawLines(Color.FromArgb(255, 127, 0), 1, pts);
        }
    }
}
