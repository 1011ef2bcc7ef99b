/*
 * Holds a 2D point plus a bulge value, rounding the bulge to six decimals on construction and on
 * every set, and converts explicitly to Point2d or Pointf by dropping the bulge.
 */
using System;
using PillarOper;
using Grand;
namespace PillarProject
{
    internal struct Float3
    {
        internal float X;
        internal float Y;
        float Bulge;
        internal float B
        {
            get
            {
                return Bulge;
            }
            set
            {
                // Rounding keeps six decimals, e.g. 0.41421356 is stored as 0.414214.
                Bulge = (float)Math.Round(value, 6);
            }
        }
        internal Float3(Grand.Pointf pt,float b=0)
        {
            X = pt.X;
            Y = pt.Y;
            Bulge = (float)Math.Round(b, 6);
        }
        internal Float3(float x, float y, float b=0)
        {
            X = x;
            Y = y;
            Bulge = (float)Math.Round(b, 6);
        }
        public static explicit operator Point2d(Float3 pt)
        {
            return new Point2d(pt.X, pt.Y);
        }
        public static explicit operator Pointf(Float3 pt)
        {
            return new Pointf(pt.X, pt.Y);
        }
        /// <summary>
        /// Returns a new value with pt's coordinates and this bulge; the instance itself is left
        /// unchanged.
        /// </summary>
        internal Float3 SetPoint(Pointf pt)
        {
            return new Float3(pt.X, pt.Y,Bulge);
        }
    }
}
