using System.Drawing;
using Grand;

namespace Snow
{
    /// <summary>
    /// A small mouse-driven widget the canvas shows beside a selected entity (GetGripPanels). It
    /// draws in pixels from its top-left corner at Location, downwards as negative y; mouse
    /// coordinates come in pixels from that corner, downwards as positive y.
    /// </summary>
    public abstract class GripPanel
    {
        public Point2d Location;
        public int Width;
        public int Height;
        /// <summary>Where the panel sits against Location, in DrawString's alignment codes.</summary>
        public int Alignment;
        public object Data;
        /// <summary>The entity whose panel this is; set by the canvas.</summary>
        public Entity Entity;

        RevokeModify revoke;

        protected GripPanel(Point2d location, int width, int height, object data)
        {
            Location = location;
            Width = width;
            Height = height;
            Data = data;
        }

        /// <summary>Draws the panel; the base draws it collapsed, a filled and framed box.</summary>
        protected virtual void Draw(Geometry g)
        {
            g.SetColor(Color.Teal);
            g.FillRectangle(new Point2d(0, 0), Width, -Height);
            g.SetColor(Color.Lime);
            g.DrawPolyline(new Point2d[] { new Point2d(0, 0), new Point2d(Width, 0), new Point2d(Width, -Height), new Point2d(0, -Height) }, 1, true);
        }

        /// <summary>The handlers return true when the panel needs redrawing.</summary>
        protected virtual bool OnMouseDown(int x, int y) { return false; }
        protected virtual bool OnMouseMove(int x, int y) { return false; }
        protected virtual bool OnMouseEnter() { return false; }
        protected virtual bool OnMouseLeave() { return false; }

        /// <summary>Snapshots the entity before the panel changes it.</summary>
        protected void StartEdit()
        {
            revoke = new RevokeModify(Entity);
        }

        /// <summary>Finishes the change: the entity is rebuilt and the snapshot becomes one undo step.</summary>
        protected void EndEdit()
        {
            if (revoke == null)
                return;
            Entity.Created();
            SnowDraw doc = Entity.Doc();
            if (doc != null)
            {
                doc.StartRecord();
                doc.AddRecord(revoke);
                doc.EndRecord();
            }
            revoke = null;
        }

        protected void Invalidate()
        {
            SnowDraw doc = Entity == null ? null : Entity.Doc();
            if (doc != null)
                doc.Draw();
        }

        // Entry points for the canvas.
        internal void Paint(Geometry g) { Draw(g); }
        internal bool Contains(int x, int y) { return x >= 0 && y >= 0 && x <= Width && y <= Height; }
        internal bool MouseDown(int x, int y) { return OnMouseDown(x, y); }
        internal bool MouseMove(int x, int y) { return OnMouseMove(x, y); }
        internal bool MouseEnter() { return OnMouseEnter(); }
        internal bool MouseLeave() { return OnMouseLeave(); }
    }
}
