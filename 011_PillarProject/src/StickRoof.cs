using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Forming;
using Grand;
using Snow;

namespace PillarProject
{
    /// <summary>
    /// A sloped roof slab drawn by DrawRoof: its corners carry their heights (Z), and the first
    /// three corners fix the roof plane. Columns under it are raised to it (SetToRoof) and the
    /// elevation views show it.
    /// </summary>
    class StickRoof : Entity
    {
        private Point3d[] mPts;

        private StickRoof()
        {
            mPts = new Point3d[0];
        }

        internal StickRoof(IList<Point3d> pts)
        {
            mPts = pts.ToArray();
        }

        internal IEnumerable<Point3d> Pts { get { return mPts; } }

        internal Bound2d Bound { get { return new Bound2d(mPts.Select(p => p.To2d())); } }

        public override void Draw(Snow.Geometry g)
        {
            g.SetColor(Color);
            g.DrawPolyline(mPts.Select(p => p.To2d()).ToList(), true);
        }

        /// <summary>Draws the roof in a column's 3D view, relative to the column point pm.</summary>
        internal void Draw3D(Snow.Geometry g, Point2d pm)
        {
            g.SetColor(Color.Blue);
            g.DrawPolyline(mPts.Select(p => new Point3d(p.X - pm.X, p.Y - pm.Y, p.Z)).ToList(), true);
        }

        /// <summary>Draws the outline into an elevation view, like the terrain (TestEntityNew).</summary>
        internal void DrawMonitor(Monitor g)
        {
            g.SetColor(System.Drawing.Color.FromArgb(65, 65, 65));
            g.DrawPolyline(mPts.Select(p => new Pointf((float)p.X, (float)p.Y)).ToArray(), 1f, true);
        }

        /// <summary>
        /// The roof point above pt, or null when pt lies outside the outline (or the roof has
        /// fewer than three corners or stands vertical in plan).
        /// </summary>
        internal Point3d? GetPointAt(Point2d pt)
        {
            if (mPts.Length < 3 || !Inside(pt))
                return null;
            Vector3d n = (mPts[2] - mPts[0]) % (mPts[1] - mPts[0]);
            if (System.Math.Abs(n.Z) < 1e-9)
                return null;
            double z = (-(pt.X - mPts[0].X) * n.X - (pt.Y - mPts[0].Y) * n.Y) / n.Z + mPts[0].Z;
            return new Point3d(pt.X, pt.Y, z);
        }

        private bool Inside(Point2d pt)
        {
            bool inside = false;
            for (int i = 0, j = mPts.Length - 1; i < mPts.Length; j = i++)
            {
                Point3d a = mPts[i], b = mPts[j];
                if ((a.Y > pt.Y) != (b.Y > pt.Y) && pt.X < (b.X - a.X) * (pt.Y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside;
        }

        public override void Transform(Matrax3d m)
        {
            for (int i = 0; i < mPts.Length; i++)
                mPts[i] = m * mPts[i];
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WriteInt32(mPts.Length);
            for (int i = 0; i < mPts.Length; i++)
                f.WritePoint3d(mPts[i]);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            mPts = new Point3d[f.ReadInt32()];
            for (int i = 0; i < mPts.Length; i++)
                mPts[i] = f.ReadPoint3d();
        }
    }
}
