/*
 * Builds a 3D outline from a ProLineEntity. Its plan polyline is moved so the first point sits at
 * the origin, then offset once for each frame-figure point. Each offset uses that point's X
 * distance from the figure origin as the plan offset and its Y distance as the height. The first
 * and last points of these contours are joined into two end loops. Draw renders everything
 * translated back to the first plan point.
 */
using System.Collections.Generic;
using System.Linq;
using Snow;
using Grand;

namespace ZhuangGouJian
{
    public class ProLineEntity3D : Entity
    {
        ProLineEntity ent;
        Point3d basePoint = new Point3d();
        List<List<Point3d>> contours = new List<List<Point3d>>();
        public ProLineEntity3D(Entity ent)
        {
            this.ent = (ProLineEntity)ent;
            basePoint = this.ent.Points[0].To3d();
            this.ent.BuildRebarData(false);
            CalcPoints();
        }

        void CalcPoints()
        {
            List<Point3d> ps0 = new List<Point3d>();
            List<Point3d> ps1 = new List<Point3d>();

            int dx = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(ent.figureList.KuangFigure.Geometry.Origin.X);
            int dy = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(ent.figureList.KuangFigure.Geometry.Origin.Y);

            // Example: a first point of (100,50) gives v=(-100,-50), mapping it to (0,0). Draw's
            // translation by basePoint restores the position.
            Vector2d v = new Vector2d(-ent.Points[0].X, -ent.Points[0].Y);
            var ps_02d = ent.Points.Select(F => F + v).ToList();
            foreach (var kp in ent.figureList.KuangFigure.Geometry.Points)
            {
                int offsetXY = GeometryExtensions.GeometryHelpers.RoundToOneDecimal((double)kp.start.X - dx);
                int offsetZ = GeometryExtensions.GeometryHelpers.RoundToOneDecimal((double)kp.start.Y - dy);
                var ps1_2d = Utility.OffsetPolyline(ps_02d, offsetXY, 1).ToList();
                var ps1_3d = ps1_2d.Select(F => GeometryUtils.GeometryHelpers.AddZ(F, offsetZ)).ToList();
                contours.Add(ps1_3d);

                ps0.Add(ps1_3d[0]);
                ps1.Add(ps1_3d.Last());
            }
            // With no frame points, no end loops are added and contours stays empty.
            if (ps0.Count == 0)
                return;
            // Appending the first point again closes each end loop.
            ps0.Add(ps0[0]);
            ps1.Add(ps1[0]);

            contours.Add(ps0);
            contours.Add(ps1);
        }

        public override void Draw(Geometry g)
        {
            // PushMatrix and PopMatrix bracket the translation so it does not carry into later
            // drawing on g.
            g.PushMatrix();
            g.Translated(basePoint);
            foreach (var contour in contours)
            {
                g.DrawPolyline(contour, false);
            }
            foreach (var v in ent.rebarRows)
            {
                v.DrawPaths(g);
            }
            foreach (var v in ent.hatchItems)
            {
                v.DrawSegments(g);
            }
            g.PopMatrix();
        }
    }
}
