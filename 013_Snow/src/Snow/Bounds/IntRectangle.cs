/*
 * Holds an axis-aligned integer rectangle with inclusive edges and grows it point by point to
 * bound a set of points. Empty starts with its minimum above its maximum, so it counts as invalid
 * until a point is added. Relate and IntersectsSegment report how another rectangle or a line
 * segment lies against this one: 0 for apart, 1 for inside, 2 for overlapping. IntersectsSegment
 * first compares the segment's bounding box and then uses cross-product side tests on two corners.
 */
using System;
using System.Linq;
using System.Drawing;

namespace Snow.Bounds
{
    internal struct IntRectangle
    {
        private int left;
        private int top;
        private int right;
        private int bottom;

        /// <summary>
        /// Expanding Empty by one point sets all four edges to that point, because every comparison
        /// in Expand succeeds.
        /// </summary>
        public static readonly IntRectangle Empty
            = new IntRectangle(Int32.MaxValue, Int32.MinValue);

        private IntRectangle(int u, int v)
        {
            left = top = u;
            right = bottom = v;
        }

        public IntRectangle(Point v)
        {
            left = right = v.X;
            top = bottom = v.Y;
        }

        public IntRectangle(Point v, Point u)
        {
            left = right = v.X;
            top = bottom = v.Y;
            Expand(u);
        }

        public void Expand(Point v)
        {
            if (left > v.X)
                left = v.X;
            if (right < v.X)
                right = v.X;
            if (top > v.Y)
                top = v.Y;
            if (bottom < v.Y)
                bottom = v.Y;
        }

        public Point GetCenter()
        {
            // Integer division rounds toward zero: left 1, right 4 gives width 3 and centre X 1 +
            // 1 = 2.
            return new Point(left + ComputeWidth() / 2, top + ComputeHeight() / 2);
        }

        public static bool operator !=(IntRectangle v, IntRectangle y)
        {
            return (v.left != y.left || v.top != y.top
                || v.right != y.right || v.bottom != y.bottom);
        }

        public static bool operator ==(IntRectangle v, IntRectangle y)
        {
            return (v.left == y.left && v.top == y.top
                && v.right == y.right && v.bottom == y.bottom);
        }

        public int ComputeHeight()
        {
            return bottom - top;
        }

        public int ComputeWidth()
        {
            // Edges are inclusive, so a single point gives width 0, not 1.
            return right - left;
        }

        public bool IsInvalid()
        {
            return right < left || bottom < top;
        }

        public int GetLeft()
        {
            return left;
        }

        public void SetLeft(int value)
        {
            left = value;
        }

        public int GetTop()
        {
            return top;
        }

        public void SetTop(int value)
        {
            top = value;
        }

        public bool Contains(Point pt)
        {
            return pt.X >= left && pt.X <= right && pt.Y >= top && pt.Y <= bottom;
        }

        public override bool Equals(Object obj)
        {
            return obj is IntRectangle && (IntRectangle)obj == this;
        }

        public override int GetHashCode()
        {
            // Equal rectangles give equal hashes, but different edge orders can collide.
            return left ^ top ^ right ^ bottom;
        }

        public int Relate(IntRectangle v)
        {
            // Uses strict >, so rectangles that only share an edge still count as overlapping.
            if (Math.Max(left, v.left) > Math.Min(right, v.right))
                return 0;
            if (Math.Max(top, v.top) > Math.Min(bottom, v.bottom))
                return 0;
            // 1 means v lies fully inside this; 2 covers partial overlap and the case where this
            // lies inside v.
            if (v.left >= left && v.right <= right && v.top >= top && v.bottom <= bottom)
                return 1;
            return 2;
        }

        public override string ToString()
        {
            return left + "," + top + "," + right + "," + bottom;
        }

        private int KeepOrder(Point A, Point B, Point C)
        {
            double x1 = B.X - A.X, y1 = B.Y - A.Y;
            double x2 = C.X - A.X, y2 = C.Y - A.Y;
            // Sign of the cross product AB × AC: it tells on which side of line AB point C lies,
            // and 0 means C is on the line.
            double d = x1 * y2 - y1 * x2;
            return d == 0 ? 0 : (d > 0 ? 1 : -1);
        }

        public int IntersectsSegment(Point A, Point B)
        {
            IntRectangle bounds = new IntRectangle(A, B);
            int state = Relate(bounds);
            if (state != 2) return state;
            // An axis-aligned segment fills its own bounding box, so an overlapping box means the
            // segment meets the rectangle.
            if (A.X == B.X || A.Y == B.Y) return 2;
            if (A.X < B.X)
            {
                if (A.Y < B.Y)
                {
                    // Tests the two corners off the segment's direction: rect (0,0)-(10,10) and
                    // A(-5,5), B(5,15) give 0 for (0,10) and -1 for (10,0), so they differ and 2
                    // is returned.
                    if (KeepOrder(A, B, new Point(left, bottom)) != KeepOrder(A, B, new Point(right, top))) return 2;
                }
                else
                {
                    if (KeepOrder(A, B, new Point(left, top)) != KeepOrder(A, B, new Point(right, bottom))) return 2;
                }
            }
            else if(A.Y<B.Y)
            {
                if (KeepOrder(A, B, new Point(left, top)) != KeepOrder(A, B, new Point(right, bottom))) return 2;
            }
            else
            {
                if (KeepOrder(A, B, new Point(left, bottom)) != KeepOrder(A, B, new Point(right, top))) return 2;
            }
            // Both tested corners lie strictly on the same side of the line, so the segment misses
            // the rectangle.
            return 0;
        }

    }
}
