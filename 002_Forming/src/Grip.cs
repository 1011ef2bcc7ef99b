using System;
using System.Drawing;
using System.Windows.Forms;
using Grand;

namespace Forming
{
    /// <summary>
    /// An edit point of a figure. Dragging it moves a clone (Entity2) as a preview; the drop, an
    /// arrow key or typed text moves the figure itself through its MoveGrip. A click grip (made
    /// with a box size) is instead a small button beside its point that runs Click.
    /// </summary>
    public class Grip
    {
        public Pointf Point;
        /// <summary>What the figure needs to know which point this is (an index, an array...).</summary>
        public object Data;
        public Figure Entity;
        /// <summary>The preview copy while the grip is dragged.</summary>
        public Figure Entity2;
        /// <summary>The view transform when the grip was picked.</summary>
        public MatrixF Matrix;
        public readonly bool IsClick;
        /// <summary>Whether typed text moves the grip (see InPutString).</summary>
        public readonly bool InputMove;
        /// <summary>Flipped by each click of a click grip that has no Click of its own.</summary>
        public bool Checked;
        private readonly int mWidth, mHeight, mGap;
        /// <summary>For an end grip, the neighbouring point its segment runs from.</summary>
        private readonly Pointf? mNeighbour;

        public Grip(Pointf pt, object data) : this(pt, data, false) { }
        public Grip(Pointf pt, object data, bool inputMove) { Point = pt; Data = data; InputMove = inputMove; }
        /// <summary>An end grip: typed lengths and the Shift lock go from neighbour, along the end segment.</summary>
        public Grip(Pointf pt, object data, Pointf neighbour) : this(pt, data, true) { mNeighbour = neighbour; }
        /// <summary>A click grip: a width × height pixel box, gap pixels right of the point.</summary>
        public Grip(Pointf pt, int width, int height, int gap) { Point = pt; IsClick = true; mWidth = width; mHeight = height; mGap = gap; }

        /// <summary>True while the figure's MoveGrip takes the final move (the drop, an arrow key, typed text), false for the drag preview.</summary>
        public bool IsEnd { get; private set; }

        /// <summary>Where typed lengths and the Shift lock are measured from.</summary>
        public Pointf LPoint { get { return mNeighbour ?? Point; } }

        /// <summary>The pixel box of a click grip drawn for screen point pt.</summary>
        public Rectangle GetRect(Point pt) { return new Rectangle(pt.X + mGap, pt.Y - mHeight / 2, mWidth, mHeight); }

        /// <summary>A click inside GetRect, at p from the grip's point.</summary>
        internal void InClick(Point p) { Click(p); }

        protected virtual void Click(Point location)
        {
            ContentChange();
            Checked = !Checked;
        }

        /// <summary>Tells the canvas (undo, listeners) that the figure is about to change.</summary>
        protected void ContentChange(int cause = 0)
        {
            if (Entity != null && Entity.Doc != null) Entity.Doc.CallContentChange(cause);
        }

        /// <summary>Draws the grip in pixels around (0,0) (for a click grip, its box from (0,0)).</summary>
        public virtual void WorldDraw(Grap g)
        {
            Point[] box = IsClick
                ? new Point[] { new Point(0, 0), new Point(mWidth, 0), new Point(mWidth, mHeight), new Point(0, mHeight) }
                : new Point[] { new Point(-4, -4), new Point(4, -4), new Point(4, 4), new Point(-4, 4) };
            if (!IsClick || Checked) g.FillPolygon(Color.Blue, box);
            g.DrawPolygon(Color.White, 1, box);
        }

        /// <summary>Moves the grip to pt: a preview on the clone, or (final) the figure itself.</summary>
        public void Move(Forming f, bool final, Pointf pt)
        {
            Vectorf v = pt - Point;
            IsEnd = final;
            if (!final)
            {
                Entity2 = Entity.Clone();
                Entity2.I_MoveGrip(this, v);
                return;
            }
            Entity2 = null;
            f.CallContentChange(0);
            Entity.I_MoveGrip(this, v);
        }

        internal void I_KeyDown(KeyEventArgs e) { KeyDown(e); }

        /// <summary>A key went down while this grip is held; an arrow key nudges it by one pixel of the view it was picked in.</summary>
        protected virtual void KeyDown(KeyEventArgs e)
        {
            float px = 1f / (float)Math.Sqrt(Math.Abs(Matrix.M11 * Matrix.M22 - Matrix.M12 * Matrix.M21));
            if (float.IsInfinity(px) || Entity == null || Entity.Doc == null) return;
            Vectorf v = e.KeyCode == Keys.Left ? new Vectorf(-px, 0) : e.KeyCode == Keys.Right ? new Vectorf(px, 0)
                : e.KeyCode == Keys.Up ? new Vectorf(0, px) : e.KeyCode == Keys.Down ? new Vectorf(0, -px) : Vectorf.Zero;
            if (v == Vectorf.Zero) return;
            Move(Entity.Doc, true, Point + v);
            Point = Point + v;
            Entity.Doc.Draw();
        }

        internal bool I_InPutString(string txt, Pointf pt) { return InPutString(txt, pt); }

        /// <summary>
        /// Typed input while the grip is held (InputMove grips): "dx,dy" moves it by that offset, a
        /// single number puts it that far from LPoint towards pt (for an end grip, the end segment's
        /// length). True when the figure was moved.
        /// </summary>
        protected virtual bool InPutString(string txt, Pointf pt)
        {
            if (!InputMove) return false;
            string[] parts = txt.Split(',');
            float a, b;
            Vectorf v;
            if (parts.Length == 2 && float.TryParse(parts[0], out a) && float.TryParse(parts[1], out b)) v = new Vectorf(a, b);
            else if (parts.Length == 1 && float.TryParse(parts[0], out a) && (pt - LPoint).LengthSqrd() > 0) v = LPoint + (pt - LPoint).Normal() * a - Point;
            else return false;
            if (Entity == null || Entity.Doc == null) return false;
            Move(Entity.Doc, true, Point + v);
            return true;
        }
    }

    /// <summary>Pixel drawing of grips and snap marks; State 2 (the held grip) draws everything red.</summary>
    public class Grap
    {
        private readonly Graphics mGraphics;
        public int State;

        public Grap(Graphics g) { mGraphics = g; }

        private Color Tint(Color c) { return State == 2 ? Color.Red : c; }

        public void DrawLine(Color c, float width, Point a, Point b)
        {
            using (Pen p = new Pen(Tint(c), width)) mGraphics.DrawLine(p, a, b);
        }

        public void DrawLines(Color c, float width, Point[] pts)
        {
            using (Pen p = new Pen(Tint(c), width)) mGraphics.DrawLines(p, pts);
        }

        public void DrawPolygon(Color c, float width, Point[] pts)
        {
            using (Pen p = new Pen(Tint(c), width)) mGraphics.DrawPolygon(p, pts);
        }

        public void FillPolygon(Color c, Point[] pts)
        {
            using (SolidBrush b = new SolidBrush(Tint(c))) mGraphics.FillPolygon(b, pts);
        }

        public void FillCircle(Color c, Point center, int r)
        {
            using (SolidBrush b = new SolidBrush(Tint(c))) mGraphics.FillEllipse(b, center.X - r, center.Y - r, r * 2, r * 2);
        }
    }
}
