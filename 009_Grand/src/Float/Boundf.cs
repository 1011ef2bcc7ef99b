using System;
using System.Collections.Generic;

namespace Grand
{
    /// <summary>
    /// An axis-aligned box in float coordinates (X1 ≤ X2, Y1 ≤ Y2). <see cref="Infinity"/> is the
    /// empty box that every Add or Update grows from. The Intersect tests answer 0 (outside),
    /// 1 (inside the box) or 2 (crossing its edge).
    /// </summary>
    public struct Boundf
    {
        public float X1;
        public float Y1;
        public float X2;
        public float Y2;

        public static Boundf Infinity()
        {
            return new Boundf { X1 = float.MaxValue, Y1 = float.MaxValue, X2 = float.MinValue, Y2 = float.MinValue };
        }

        public Boundf(Pointf p) { X1 = X2 = p.X; Y1 = Y2 = p.Y; }

        /// <summary>The square of half-size r around c (a pick box, or a circle's box).</summary>
        public Boundf(Pointf c, float r) { X1 = c.X - r; X2 = c.X + r; Y1 = c.Y - r; Y2 = c.Y + r; }

        public Boundf(Pointf a, Pointf b)
        {
            X1 = Math.Min(a.X, b.X); X2 = Math.Max(a.X, b.X);
            Y1 = Math.Min(a.Y, b.Y); Y2 = Math.Max(a.Y, b.Y);
        }

        public Boundf(IEnumerable<Pointf> pts) : this()
        {
            this = Infinity();
            foreach (Pointf p in pts) Add(p);
        }

        public float Width { get { return X2 - X1; } }
        public float Height { get { return Y2 - Y1; } }
        public bool IsEmpty { get { return X1 > X2 || Y1 > Y2; } }
        public Pointf CorePoint { get { return new Pointf((X1 + X2) / 2f, (Y1 + Y2) / 2f); } }

        public void Add(Pointf p)
        {
            if (p.X < X1) X1 = p.X;
            if (p.X > X2) X2 = p.X;
            if (p.Y < Y1) Y1 = p.Y;
            if (p.Y > Y2) Y2 = p.Y;
        }

        /// <summary>Grows this box to take in b; an empty b changes nothing.</summary>
        public void Update(Boundf b)
        {
            if (b.IsEmpty) return;
            Add(new Pointf(b.X1, b.Y1));
            Add(new Pointf(b.X2, b.Y2));
        }

        /// <summary>A box grown by dx in width and dy in height, half on each side.</summary>
        public Boundf Expand(float dx, float dy)
        {
            return new Boundf { X1 = X1 - dx / 2f, X2 = X2 + dx / 2f, Y1 = Y1 - dy / 2f, Y2 = Y2 + dy / 2f };
        }

        public bool Contains(Pointf p) { return p.X >= X1 && p.X <= X2 && p.Y >= Y1 && p.Y <= Y2; }

        public int Intersect(Boundf b)
        {
            if (b.X2 < X1 || b.X1 > X2 || b.Y2 < Y1 || b.Y1 > Y2) return 0;
            return (b.X1 >= X1 && b.X2 <= X2 && b.Y1 >= Y1 && b.Y2 <= Y2) ? 1 : 2;
        }

        public int Intersect(Arcf arc) { return arc.Intersect(this); }

        public int Intersect(Segment s)
        {
            bool a = Contains(s.Start), b = Contains(s.End);
            if (a && b) return 1;
            if (a || b) return 2;
            // Both ends outside: the segment crosses when its clipped line part overlaps it.
            Pointf[] pts = Intersect(s.Start, s.Vector);
            if (pts == null) return 0;
            float len = s.Vector.LengthSqrd();
            foreach (Pointf p in pts)
            {
                float t = (p - s.Start) * s.Vector;
                if (t >= 0 && t <= len) return 2;
            }
            return 0;
        }

        /// <summary>0 when the disc misses the box, 1 when it lies inside, 2 when it crosses an edge.</summary>
        public int IntersectDisc(Pointf c, float r)
        {
            float dx = Math.Max(Math.Max(X1 - c.X, 0f), c.X - X2);
            float dy = Math.Max(Math.Max(Y1 - c.Y, 0f), c.Y - Y2);
            if (dx * dx + dy * dy > r * r) return 0;
            return (c.X - r >= X1 && c.X + r <= X2 && c.Y - r >= Y1 && c.Y + r <= Y2) ? 1 : 2;
        }

        /// <summary>
        /// The two points where the unbounded line through p along v enters and leaves the box,
        /// in the direction of v; null when the line misses it.
        /// </summary>
        public Pointf[] Intersect(Pointf p, Vectorf v)
        {
            double t0 = double.NegativeInfinity, t1 = double.PositiveInfinity;
            if (!Clip(p.X, v.X, X1, X2, ref t0, ref t1) || !Clip(p.Y, v.Y, Y1, Y2, ref t0, ref t1)) return null;
            return new Pointf[] { p + v * (float)t0, p + v * (float)t1 };
        }

        static bool Clip(float p, float v, float lo, float hi, ref double t0, ref double t1)
        {
            if (v == 0f) return p >= lo && p <= hi;
            double a = (lo - p) / (double)v, b = (hi - p) / (double)v;
            if (a > b) { double t = a; a = b; b = t; }
            t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
            return t0 <= t1;
        }
    }

    /// <summary>A straight piece from Start to End in float coordinates.</summary>
    public struct Segment
    {
        public Pointf Start;
        public Pointf End;

        public Segment(Pointf start, Pointf end) { Start = start; End = end; }
        public Segment(float x1, float y1, float x2, float y2) : this(new Pointf(x1, y1), new Pointf(x2, y2)) { }

        public Vectorf Vector { get { return End - Start; } }

        /// <summary>The crossing point of the two segments (ends included); null when they do not meet or are parallel.</summary>
        public Pointf? IntersectsWith(Segment s)
        {
            Vectorf v = Vector, u = s.Vector;
            float d = v % u;
            if (d == 0f) return null;
            Vectorf w = s.Start - Start;
            float t = (w % u) / d, k = (w % v) / d;
            if (t < 0f || t > 1f || k < 0f || k > 1f) return null;
            return Start + v * t;
        }
    }
}
