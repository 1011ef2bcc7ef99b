/*
 * Tests whether a set of entities matches a sector. IsSector currently returns true for any input.
 * Its local addUniqueArc helper compares an arc against the arcs it has already collected, adds
 * the arc only when that list is empty, and returns whether the arc counts as matching.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Plus
{
    public static class Flat
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSector(IList<Entity> es, List<CircularArc2d> arcs, List<LineSegment2d> lines)
        {
            var Arcs = new List<CircularArc2d>();
            var Lines = new List<LineSegment2d>();
            // Only the first collected arc is ever compared. Its center must lie within about 1.41
            // units, since the squared distance must be under 2, and its radius within 10 to
            // return true. A close center with a radius 10 or more apart falls through and adds
            // nothing. A farther center returns false.
            Func<Arc, bool> addUniqueArc = c =>
            {
                foreach (var arc in Arcs)
                {
                    var d = c.Center.ToPoint2d() - arc.Center;
                    if (d.LengthSqrd < 2.0)
                    {
                        if (Math.Abs(c.Radius - arc.Radius) < 10.0)
                            return true;
                        continue;
                    }
                    return false;
                }
                Arcs.Add(new CircularArc2d(c.Center.ToPoint2d(), c.Radius, c.StartAngle, c.EndAngle,
                    Vector2d.XAxis,false));
                return true;
            };

            return true;
        }
    }
}
