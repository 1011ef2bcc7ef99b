/*
 * Data holders for bars: a point with radius and a Kong flag, a pair of them, and a growing set of
 * them.
 */
using System;
using System.Linq;
using Grand;

namespace PillarOper
{
    public class Tendon
    {
        public Point2d Point;
        public double Radius;
        public bool Kong;

        public Tendon(Point2d pt, double r)
        {
            Point = pt;
            Radius = r;
        }
    }

    public class Lagou
    {
        Tendon Tendon1;
        Tendon Tendon2;

        public Lagou(Tendon t1, Tendon t2)
        {
            Tendon1 = t1;
            Tendon2 = t2;
        }
    }

    public class GuJin
    {
        Tendon[] Tendons;

        /// <summary>
        /// Appends the tendon unless the array already holds it. Tendon does not override Equals,
        /// so Contains refuses the same instance but accepts an equal-valued copy. The array is
        /// resized by one for each new item.
        /// </summary>
        public void Add(Tendon z)
        {
            if (Tendons == null)
            {
                Tendons = new Tendon[] { z };
                return;
            }
            if (!Tendons.Contains(z))
            {
                Array.Resize(ref Tendons, Tendons.Length + 1);
                Tendons[Tendons.Length - 1] = z;
            }
        }
    }
}
