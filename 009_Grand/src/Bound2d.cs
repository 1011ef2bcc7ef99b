using System;
using System.Collections.Generic;

namespace Grand
{
    /// <summary>
    /// An axis-aligned box from (X1, Y1) to (X2, Y2). Infinity is the empty box (X1 > X2) that
    /// Add and Merge grow.
    /// </summary>
    public struct Bound2d
    {
        public double X1;
        public double Y1;
        public double X2;
        public double Y2;

        /// <summary>The empty box: min at +∞, max at -∞.</summary>
        public static readonly Bound2d Infinity = new Bound2d
        {
            X1 = double.PositiveInfinity, Y1 = double.PositiveInfinity,
            X2 = double.NegativeInfinity, Y2 = double.NegativeInfinity
        };

        /// <summary>The box spanned by two corners in any order.</summary>
        public Bound2d(Point2d a, Point2d b)
        {
            X1 = Math.Min(a.X, b.X);
            Y1 = Math.Min(a.Y, b.Y);
            X2 = Math.Max(a.X, b.X);
            Y2 = Math.Max(a.Y, b.Y);
        }

        /// <summary>The box of one point (no width or height), grown by Add.</summary>
        public Bound2d(Point2d p) : this(p, p) { }

        /// <summary>The box of the points; Infinity when there are none.</summary>
        public Bound2d(IEnumerable<Point2d> pts)
        {
            this = Infinity;
            foreach (Point2d p in pts) Add(p);
        }

        public bool IsEmpty { get { return X1 > X2 || Y1 > Y2; } }

        public double Width { get { return X2 - X1; } }
        public double Height { get { return Y2 - Y1; } }

        /// <summary>The lower-left corner.</summary>
        public Point2d Start { get { return new Point2d(X1, Y1); } }
        /// <summary>The upper-right corner.</summary>
        public Point2d End { get { return new Point2d(X2, Y2); } }
        /// <summary>The centre.</summary>
        public Point2d MPoint { get { return new Point2d((X1 + X2) / 2, (Y1 + Y2) / 2); } }
        /// <summary>The centre (as MPoint).</summary>
        public Point2d Core { get { return MPoint; } }

        /// <summary>The corners counter-clockwise from Start; i is taken modulo 4, so [4] is [0] again.</summary>
        public Point2d this[int i]
        {
            get
            {
                switch (((i % 4) + 4) % 4)
                {
                    case 0: return Start;
                    case 1: return new Point2d(X2, Y1);
                    case 2: return End;
                    default: return new Point2d(X1, Y2);
                }
            }
        }

        /// <summary>Grows the box to take in p.</summary>
        public void Add(Point2d p)
        {
            X1 = Math.Min(X1, p.X);
            Y1 = Math.Min(Y1, p.Y);
            X2 = Math.Max(X2, p.X);
            Y2 = Math.Max(Y2, p.Y);
        }

        /// <summary>Grows the box to take in b; an empty b changes nothing.</summary>
        public void Merge(Bound2d b)
        {
            if (b.IsEmpty) return;
            X1 = Math.Min(X1, b.X1);
            Y1 = Math.Min(Y1, b.Y1);
            X2 = Math.Max(X2, b.X2);
            Y2 = Math.Max(Y2, b.Y2);
        }

        /// <summary>True when p lies in the box, edges included.</summary>
        public bool Contain(Point2d p) { return p.X >= X1 && p.X <= X2 && p.Y >= Y1 && p.Y <= Y2; }

        /// <summary>True when the boxes overlap or touch.</summary>
        public bool Intersect(Bound2d b)
        {
            return !IsEmpty && !b.IsEmpty && b.X1 <= X2 && b.X2 >= X1 && b.Y1 <= Y2 && b.Y2 >= Y1;
        }

        /// <summary>The box grown by dx on the left and right and dy at the bottom and top (shrunk when negative).</summary>
        public Bound2d Expand(double dx, double dy)
        {
            return new Bound2d { X1 = X1 - dx, Y1 = Y1 - dy, X2 = X2 + dx, Y2 = Y2 + dy };
        }

        public static Bound2d operator +(Bound2d b, Vector2d v) { return new Bound2d { X1 = b.X1 + v.X, Y1 = b.Y1 + v.Y, X2 = b.X2 + v.X, Y2 = b.Y2 + v.Y }; }
        public static Bound2d operator -(Bound2d b, Vector2d v) { return b + -v; }
        /// <summary>Scaled about the origin.</summary>
        public static Bound2d operator *(Bound2d b, double k) { return new Bound2d(b.Start * k, b.End * k); }
    }
}
