using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Grand;

namespace Snow
{
    public static class Utility
    {
        /// <summary>
        /// The number at the start of text, like Basic's Val: "12.5mm" gives 12.5, and text not
        /// starting with a number (or null) gives 0.
        /// </summary>
        public static double Val(string text)
        {
            Match m = Regex.Match(text ?? "", @"^\s*[+-]?(\d+\.?\d*|\.\d+)([eE][+-]?\d+)?");
            return m.Success ? double.Parse(m.Value, NumberStyles.Float, CultureInfo.InvariantCulture) : 0;
        }

        /// <summary>True when the file exists and another program holds it open.</summary>
        public static bool FileOccupy(string path)
        {
            if (!File.Exists(path)) return false;
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>
        /// The open polyline pts moved sideways by offset, positive to the left of the direction
        /// of travel, with mitred corners: one point per kept vertex. A vertex within tolerance of
        /// the last kept one is dropped (a zero-length segment always is), so the result can be
        /// shorter than pts. Null when fewer than 2 vertices are kept.
        /// </summary>
        public static Point2d[] OffsetPolyline(this IList<Point2d> pts, double offset, double tolerance = 0)
        {
            List<Point2d> ps = new List<Point2d>();
            foreach (Point2d p in pts)
                if (ps.Count == 0 || (p - ps[ps.Count - 1]).Length() > tolerance && p != ps[ps.Count - 1])
                    ps.Add(p);
            if (ps.Count < 2) return null;
            Vector2d[] n = new Vector2d[ps.Count - 1];
            for (int i = 0; i < n.Length; i++)
                n[i] = (ps[i + 1] - ps[i]).Normal().Rotate90();
            Point2d[] r = new Point2d[ps.Count];
            r[0] = ps[0] + n[0] * offset;
            r[ps.Count - 1] = ps[ps.Count - 1] + n[n.Length - 1] * offset;
            for (int i = 1; i < ps.Count - 1; i++)
            {
                // The two offset lines meet on the bisector, offset / cos(half the turn) away.
                double c = 1 + n[i - 1] * n[i];
                r[i] = c < 1e-9 ? ps[i] + n[i] * offset : ps[i] + (n[i - 1] + n[i]) * (offset / c);
            }
            return r;
        }
    }
}
