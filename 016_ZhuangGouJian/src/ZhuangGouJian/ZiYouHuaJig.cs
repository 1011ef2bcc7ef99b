/*
 * Previews a polyline being placed point by point. List holds the placed points plus a final slot
 * that follows the snapped cursor, and each segment is labelled with its length rounded to one
 * decimal.
 */
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;
namespace ZhuangGouJian
{
    /// <summary>
    /// 真正的捕捉,会依次选取绘制的点
    /// </summary>
    public class ZiYouHuaJig : DrawJig
    {
        public List<Point3d> List;
        /// <summary>
        /// Placed points only, excluding the cursor slot.
        /// </summary>
        public int Count { get { return List.Count - 1; } }
        public int FZType;
        /// <summary>A copy of the placed points plus the cursor slot, starting at cursor.</summary>
        public ZiYouHuaJig(List<Point3d> points, Point3d cursor)
        {
            List = new List<Point3d>(points);
            List.Add(cursor);
        }
        public List<Point2d> GetPoints()
        {
            // Takes the cursor slot out of List itself, so this is meant to be called once, after
            // placing ends.
            List.RemoveAt(Count);
            return List.Select(F => new Point2d(F.X, F.Y)).ToList();
        }
        public int GarvoriaWidth;

        public override void WorldDraw(Point3d pt, Geometry e)
        {
            // Needs at least one placed point, because IsAdd reads the second-to-last entry.
            if ( Count < 1 )
                return;
            e.SetColor(System.Drawing.Color.Magenta);
            // With tolerance 1, a cursor on the last placed point gives null and the preview stays
            // unchanged.
            Point3d? j = IsAdd(pt, 1);
            if ( j == null )
                return;
            List[List.Count - 1] = j.Value;
            e.DrawPolyline(List.Select(F => new Point2d(F.X, F.Y)).ToList(), 10, false);
            for ( int i = 1; i < List.Count; i++ )
            {
                Geometry.DrawLineString(e, GeometryExtensions.GeometryHelpers.RoundToOneDecimal((List[i - 1] - List[i]).Length()) + "", List[i - 1].To2d(), List[i].To2d(), 200, 30);
            }
        }

        public Point3d? IsAdd(Point3d P, int wc = 30)
        {
            if ( GeometryExtensions.GeometryHelpers.IsCloseTo2d(List[List.Count - 2].To2d(), P.To2d(), wc) )
                return null;
            Point3d A = List[List.Count - 2];
            Vector2d v = (P - A).To2d();
            // Projects the cursor offset onto v2, rounds it to an integer and steps that far along
            // v2 from the last placed point, so segment lengths snap to whole units.
            Vector2d v2 = v.Normal();
            int j = GeometryUtils.GeometryHelpers.ToRoundedInt(v * v2);
            return A + v2.To3d() * j;
        }
    }
}
