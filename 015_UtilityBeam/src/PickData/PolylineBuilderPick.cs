/*
 * Holds picked polylines as lists of 2D points, dropping Z through To2d, together with an optional
 * list of texts. The constructors differ only in how Texts is filled: left empty, copied from a
 * given list, or built from entity arrays by extracting the first SL_JB_ZJ value in each array.
 * SortPolylinesByProjection reorders each polyline's points in place, and BuildProfileSegments
 * turns a single polyline into segments.
 */
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;

using Grand;
using UtilityBeam;
using Annotation;
using SegmentModel;
using Segment = SegmentModel.Segment;

namespace PickData
{
    /// <summary>
    /// 梁信息拾取结果，包括地梁和梁
    /// </summary>
    class PolylineBuilderPick: PickBase
    {
        /// <summary>
        /// One entry per point list passed in, kept in the same order.
        /// </summary>
        internal List<List<Point2d>> Polylines = new List<List<Point2d>>();

        internal List<String> Texts;

        internal List<Point2d> this[int index] { get { return Polylines[index]; } }

        internal PolylineBuilderPick(ShiQuType type):base(type)
        {
            this.Texts = new List<string>();
        }

        internal PolylineBuilderPick(ShiQuType type,List<Point3d> points) : base(type)
        {
            this.Texts = new List<string>();

            this.AddSegments(points);
        }

        internal PolylineBuilderPick(ShiQuType type,List<List<Point3d>> points,List<Entity[]> ents):base(type)
        {
            this.Texts = new List<string>();

            points.ForEach(F => this.AddSegments(F));

            // One text is added per entity array, so Texts lines up with ents by index, not
            // necessarily with Polylines.
            foreach(Entity[] a in ents)
            {
                // Stays null when the array is null or empty, or when no entity in it yields an
                // SL_JB_ZJ value.
                String txt = null;

                if (a != null && a.Length != 0)
                {
                    foreach(Entity e in a)
                    {
                        Label2 b = new Label2((IText)e);

                        SL_JB_ZJ? s = SL_JB_ZJ.Extract(ref b.Content, false);

                        if (s.HasValue)
                        {
                            txt = s.Value.ToString();
                            // Only the first matching entity in an array counts.
                            break;
                        }
                    }
                }

                this.Texts.Add(txt);
            }
        }

        internal PolylineBuilderPick(ShiQuType type, List<List<Point3d>> points,List<String> text) : base(type)
        {
            this.Texts = new List<string>();

            points.ForEach(F => this.AddSegments(F));

            // Replaces the empty list with a copy, so later changes to the caller's list do not
            // show here.
            this.Texts = text.ToList();
        }

        internal PolylineBuilderPick(ShiQuType type,List<List<Point3d>> points) : base(type)
        {
            this.Texts = new List<string>();

            points.ForEach(F => this.AddSegments(F));
        }

        private void AddSegments(List<Point3d> points)
        {
            Polylines.Add(points.Select(F => F.To2d()).ToList());
        }

        /// <summary>
        /// Each polyline with at least two points is re-sorted by the key (F - A) * vn, largest
        /// first; shorter polylines are left as they are.
        /// </summary>
        internal void SortPolylinesByProjection(Point2d A,Vector2d vn)
        {
            if (Polylines.Count == 0) return;

            int index = 0;

            while (index < Polylines.Count)
            {
                var l = Polylines[index];

                if (l.Count >= 2)
                {
                    Polylines[index] = l.OrderByDescending(F => (F - A) * vn).ToList();
                }

                index++;
            }
        }

        internal List<Segment> BuildProfileSegments()
        {
            // Returns null unless there is exactly one polyline and it has at least two points.
            if (Polylines.Count != 1) return null;

            if (Polylines[0].Count < 2) return null;

            return Segment.FromPoints(Polylines[0]);
        }
    }
}
