/*
 * Tracks an axis-aligned rectangle as minimum and maximum X and Y. An empty box starts with
 * inverted sentinels, max at double.MinValue and min at double.MaxValue, which IsError detects.
 * Add, AddRange, AddCoordinates and Merge widen the box point by point, and the first point added
 * replaces every sentinel. Other members test containment, overlap and near-equality with fixed
 * margins, grow or shrink the box, compute an intersection, and list the corners.
 */
using System;
using System.Collections.Generic;
using Grand;
using BeamSettings;

namespace UtilityBeam
{
    public class RooBound2d
    {

        public double MaxX;
        public double MaxY;
        public double MinX;
        public double MinY;

        public bool IsError
        {
            get
            {
                // Any remaining sentinel marks a box that has had no point added.
                if (MaxX == double.MinValue) return true;
                if (MaxY == double.MinValue) return true;
                if (MinX == double.MaxValue) return true;
                if (MinY == double.MaxValue) return true;

                return false;
            }
        }
        public Point2d MPt => new Point2d(MaxX, MaxY);
        public Point2d NPt => new Point2d(MinX, MinY);
        public RooBound2d()
        {
            MaxY = MaxX = double.MinValue;
            MinY = MinX = double.MaxValue;
        }
        public RooBound2d(IList<Point2d> ps)
        {
            // Seeds all bounds from the first point, so the list needs at least one element;
            // AddRange then adds that point again, which changes nothing.
            MaxX = ps[0].X;
            MinX = MaxX;

            MaxY = ps[0].Y;
            MinY = MaxY;


            AddRange(ps);
        }
        internal void AddRange(IList<Point2d> ps)
        {
            for (int i = 0; i < ps.Count; i++)
            {
                Point2d pt = ps[i];
                Add(pt);
            }
        }
        public void Add(Point2d pt)
        {
            if (MinX > pt.X) MinX = pt.X;
            if (MaxX < pt.X) MaxX = pt.X;

            if (MinY > pt.Y) MinY = pt.Y;
            if (MaxY < pt.Y) MaxY = pt.Y;
        }
        internal void AddCoordinates(double[] a)
        {
            // a[0] is taken as X and a[1] as Y.
            if (MinX > a[0]) MinX = a[0];
            if (MaxX < a[0]) MaxX = a[0];

            if (MinY > a[1]) MinY = a[1];
            if (MaxY < a[1]) MaxY = a[1];
        }
        public bool InSide(double[] Pt, double wc = 0)
        {
            // Bounds are inclusive and widened by wc on every side; with X from 0 to 10 and wc 1,
            // X = 10.5 is inside and 11.5 is not.
            if (Pt[0] > MaxX + wc) return false;
            if (Pt[0] < MinX - wc) return false;
            if (Pt[1] > MaxY + wc) return false;
            if (Pt[1] < MinY - wc) return false;
            return true;
        }
        public void SuoFang(double value)
        {
            // A positive value grows each side by that amount, and a negative value shrinks it.
            MaxX += value;
            MinX -= value;
            MaxY += value;
            MinY -= value;
        }
        public void SuoFang(int[] value)
        {
            // value[0] adjusts the X sides and value[1] the Y sides.
            MaxX += value[0];
            MinX -= value[0];
            MaxY += value[1];
            MinY -= value[1];
        }

        public Point2d GetModPt()
        {
            // Gives the midpoint of each axis; for example, MaxX 10 and MinX 2 give 10 + (2 − 10)
            // × 0.5 = 6.
            return new Point2d(MaxX + (MinX - MaxX) * 0.5, MaxY + (MinY - MaxY) * 0.5);
        }
        public void Merge(RooBound2d box)
        {
            // Adding the two opposite corners covers the whole other box; an empty box is skipped
            // so its sentinels stay out.
            if (box.IsError) return;
            Add(box.MPt);
            Add(box.NPt);
        }

        public RooBound2d CommonBox(RooBound2d box)
        {
            // When one side is empty, the other box object itself is returned rather than a copy,
            // so changing the result changes that box.
            if (IsError && box.IsError) return new RooBound2d();
            if (IsError) return box;
            if (box.IsError) return this;
            if (!IntersectBound(this, box)) return new RooBound2d();

            RooBound2d re = new RooBound2d();

            re.MinX = Math.Max(this.MinX, box.MinX);
            re.MinY = Math.Max(this.MinY, box.MinY);

            re.MaxX = Math.Min(this.MaxX, box.MaxX);
            re.MaxY = Math.Min(this.MaxY, box.MaxY);
            // Boxes apart by a gap that IntersectBound still counts as touching share nothing.
            if (re.MinX > re.MaxX || re.MinY > re.MaxY) return new RooBound2d();

            return re;
        }
        public bool IsSame(RooBound2d box1, RooBound2d box2)
        {
            bool b1 = IsSame(box1);
            bool b2 = IsSame(box2);
            return b1 && b2;
        }
        public bool IsSame(RooBound2d box)
        {
            // Each edge may differ by up to 2 units; the two-box overload needs this box to match
            // both.
            if (Math.Abs(MaxX - box.MaxX) > 2) return false;
            if (Math.Abs(MaxY - box.MaxY) > 2) return false;
            if (Math.Abs(MinX - box.MinX) > 2) return false;
            if (Math.Abs(MinY - box.MinY) > 2) return false;
            return true;
        }

        public List<Point2d> GetPts()
        {
            Point2d p1 = new Point2d(MaxX, MaxY);
            Point2d p2 = new Point2d(MaxX, MinY);
            Point2d p3 = new Point2d(MinX, MinY);
            Point2d p4 = new Point2d(MinX, MaxY);

            // Corners run clockwise with Y up, starting so the first edge follows the longer side;
            // a box 10 wide and 4 high starts at (MinX, MaxY) and runs along the top, and ties
            // count as wider.
            if (Math.Abs(MaxX - MinX) >= Math.Abs(MaxY - MinY)) return new List<Point2d>() { p4, p1, p2, p3 };

            return new List<Point2d>() { p3, p4, p1, p2 };
        }
        public static bool IntersectBound(RooBound2d b1, RooBound2d b2)
        {
            double nX = Math.Max(b1.MinX, b2.MinX);
            double mX = Math.Min(b1.MaxX, b2.MaxX);
            // Allows a gap of up to 5 units per axis; X ranges 0–10 and 13–20 give 13 > 15 as
            // false, so the boxes count as intersecting.
            if (nX > mX + 5) return false;
            nX = Math.Max(b1.MinY, b2.MinY);
            mX = Math.Min(b1.MaxY, b2.MaxY);
            if (nX > mX + 5) return false;
            return true;
        }
        public override string ToString()
        {
            // Each bound is rounded with RoundToTenth before display, maximum corner first.
            return "角钢金边界（" + GeometryHelpers.RoundToTenth(MaxX) + "," + GeometryHelpers.RoundToTenth(MaxY) + "）-（" + GeometryHelpers.RoundToTenth(MinX) + "," + GeometryHelpers.RoundToTenth(MinY);
        }
    }
}
