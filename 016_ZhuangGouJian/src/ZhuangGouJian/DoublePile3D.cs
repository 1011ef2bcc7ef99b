/*
 * Renders a pile cap as a 3D wireframe box, with its reinforcing bars drawn as cylinders along
 * polylines. The constructor stores the entity's brief rebar geometry and uses its cover values to
 * compute the spans _j and _k, which later set the bar spacing. Draw first outlines the box. Then,
 * for each bar group whose direction flag is set in the selection array, it draws copies by
 * translating the current matrix step by step. Each group is wrapped in PushMatrix and PopMatrix,
 * so every group starts from the same base transform.
 */
using System.Collections.Generic;
using System.Linq;
using Snow;
using System.Drawing;

using Grand;
using PileModel.Spacing;
using PileModel;
namespace ZhuangGouJian
{
    public class DoublePile3D : Entity
    {
        DoublePileEntity _general = null;
        List<PileGeometry> _pts = null;
        /// <summary>
        /// Draw indexes this array by PileGeometry.Direction, so it needs at least four entries; a
        /// false entry hides every bar of that direction.
        /// </summary>
        bool[] _selects = null;
        int _i;
        int _j;
        int _k;
        public DoublePile3D() { }
        public DoublePile3D(DoublePileEntity general, bool[] ss)
        {
            _general = general;
            _selects = ss;
            _pts = general.GetRebarItemsBrief();
            int[] deltas = general.GetCoverValues();

            _i = _general.XLen - deltas[0] * 2;
            // Cover is removed from both sides plus a further 40; for example, YLen 1000 with
            // cover 50 gives _j = 860. Direction 0 and 2 bars are spread over this span.
            _j = _general.YLen - deltas[1] * 2 - 40;
            // Cover is removed from VLen only once, together with the pile head depth and 150;
            // direction 1 bars are stacked over this height.
            _k = _general.VLen  - deltas[2] - _general.PileHeadDepth - 150;

        }
        public override void Draw(Geometry g)
        {
            // The twelve edges of the box from the origin to (XLen, YLen, VLen) are drawn before
            // any bars.
            g.SetColor(Color.White);
            g.DrawLine(Point3d.Origin, new Point3d(0, _general.YLen, 0));

            g.DrawLine(Point3d.Origin, new Point3d(0, 0, _general.VLen));

            g.DrawLine(Point3d.Origin, new Point3d(_general.XLen, 0, 0));

            g.DrawLine(new Point3d(_general.XLen, _general.YLen, _general.VLen), new Point3d(_general.XLen, 0, _general.VLen));
            g.DrawLine(new Point3d(_general.XLen, _general.YLen, _general.VLen), new Point3d(_general.XLen, _general.YLen, 0));
            g.DrawLine(new Point3d(_general.XLen, _general.YLen, _general.VLen), new Point3d(0, _general.YLen, _general.VLen));


            g.DrawLine(new Point3d(0, 0, _general.VLen), new Point3d(_general.XLen, 0, _general.VLen));
            g.DrawLine(new Point3d(_general.XLen, _general.YLen, 0), new Point3d(_general.XLen, 0, 0));
            g.DrawLine(new Point3d(0, _general.YLen, _general.VLen), new Point3d(0, _general.YLen, 0));
            g.DrawLine(new Point3d(_general.XLen, 0, 0), new Point3d(_general.XLen, 0, _general.VLen));


            g.DrawLine(new Point3d(0, 0, _general.VLen), new Point3d(0, _general.YLen, _general.VLen));
            g.DrawLine(new Point3d(0, _general.YLen, 0), new Point3d(_general.XLen, _general.YLen, 0));


            foreach (PileGeometry p in _pts)
            {
                if (p.Direction == 0 && !_selects[0])
                    continue;
                if (p.Direction == 2 && !_selects[2])
                    continue;
                if (p.Direction == 3 && !_selects[3])
                    continue;
                if (p.Direction == 1 && !_selects[1])
                    continue;

                List<Point3d> np = p.GetOutline();
                switch (p.Direction)
                {
                    case 0:
                    case 2:
                        // The step uses integer division of _j by the number of gaps; for example,
                        // _j 860 with Margin 5 gives 215. With one copy the loop never runs, so
                        // the value 1 is not used.
                        double dy = p.Margin == 1 ? 1 : _j / (p.Margin - 1);
                        g.PushMatrix();
                        // Direction 0 is shifted 20 down in Z and direction 2 is shifted 20 up,
                        // and both are moved 20 along Y.
                        g.Translated(new Point3d(0, 20, 20 * (p.Direction == 0 ? -1 : 1)));
                        Geometry.DrawCylinderPolyline(g, np, 10, 20);
                        for (int i = 1; i < p.Margin; i++)
                        {
                            g.Translated(new Point3d(0, dy, 0));
                            Geometry.DrawCylinderPolyline(g, np, 10, 20);
                        }
                        g.PopMatrix();
                        
                        break;
                    case 1:
                        // Margin counts the bars on both faces, so each face gets half, and an odd
                        // Margin drops one. For example, Margin 6 with _k 300 gives num 3, dz 150,
                        // and rows at Z -75, -225 and -375.
                        int num = p.Margin / 2;
                        g.PushMatrix();

                        double dz = num == 1 ? 1 : _k / (num - 1);


                        g.Translated(new Point3d(0, 20, -75));
                        Geometry.DrawCylinderPolyline(g, np, 10, 20);

                        for (int i = 1; i < num; i++)
                        {
                            g.Translated(new Point3d(0, 0, -dz));
                            Geometry.DrawCylinderPolyline(g, np, 10, 20);
                        }
                        g.PopMatrix();
                        g.PushMatrix();

                        // The second face starts from a fresh matrix offset by _j along Y and
                        // reuses the same Z rows.
                        g.Translated(new Point3d(0, _j + 20, -75));
                        List<Point3d> bl = np.ToList();
                        // Points 0 and 3 of the copied outline are moved back along Y by twice
                        // Depth; outlines with three or fewer points are drawn unchanged.
                        if (bl.Count > 3)
                        {
                            bl[0] = bl[0] - Vector3d.YAxis * p.Depth * 2;
                            bl[3] = bl[3] - Vector3d.YAxis * p.Depth * 2;
                        }

                        Geometry.DrawCylinderPolyline(g, bl, 10, 20);



                        for (int i = 1; i < num; i++)
                        {
                            g.Translated(new Point3d(0, 0, -dz));
                            Geometry.DrawCylinderPolyline(g, bl, 10, 20);
                        }

                        g.PopMatrix();
                     
                       
                        break;
                    case 3:
                       
                        g.PushMatrix();
                        g.Translated(new Point3d(50, 0, 0));

                        bool isTop = false;

                        // Direction 3 items must be SpacingPileGeometry, because the result of the
                        // as-cast is dereferenced directly.
                        int yy = (p as SpacingPileGeometry).StartIndex;
                        int yz = (p as SpacingPileGeometry).EndIndex;

                        Point3d newP = new Point3d(p.BasePoint.X, p.BasePoint.Y + yy, p.BasePoint.Z);

                        Geometry.DrawGuJing(g, newP, new Vector3d(0, -yy, 0), new Vector3d(0, 0, yz), 120, 10, 20);

                        // After the first piece, each step moves Depth along X and flips the
                        // orientation. Because isTop starts false, the first two pieces match; for
                        // example, Margin 4 draws newP, newP, BasePoint, newP.
                        for (int i = 0; i < p.Margin - 1; i++)
                        {
                            g.Translated(new Point3d(p.Depth, 0, 0));

                            if (isTop) Geometry.DrawGuJing(g, p.BasePoint, new Vector3d(0, yy, 0), new Vector3d(0, 0, yz), 120, 10, 20);
                            else Geometry.DrawGuJing(g, newP, new Vector3d(0, -yy, 0), new Vector3d(0, 0, yz), 120, 10, 20);
                            isTop = !isTop;
                        }
                        g.PopMatrix();



                        break;
                }
            }
        }
    }
}
