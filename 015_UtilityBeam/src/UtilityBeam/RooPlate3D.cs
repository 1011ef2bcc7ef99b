/*
 * Models a slab as two closed vertex rings: the top face from an area's world vertices and the
 * bottom face from that area offset by the thickness. It draws them as a white wireframe and moves
 * them with a matrix.
 */
using System.Linq;

using Snow;
using Grand;
using System.Drawing;

namespace UtilityBeam
{
    /// <summary>
    /// 板楼面层 两道边线
    /// </summary>
    public class RooPlate3D:Entity
    {
        Point3d[] boundarySurft;//上表面
        Point3d[] boundaryBottm;//下表面

        public RooPlate3D()
        {
            boundarySurft = null;
            boundaryBottm = null;
        }

        public RooPlate3D(RooPlate plate)
        {
            boundarySurft = null;
            boundaryBottm = null;

            boundarySurft = plate.slabArea.GetWorldVertices().ToArray();
            // Both rings come from the same area, so vertex i on each ring is taken to correspond.
            boundaryBottm = plate.slabArea.Offset(plate.Thickness).GetWorldVertices().ToArray();
              
        }

        public RooPlate3D(RooArea3D rooArea,int banhou)
        {
            boundarySurft = null;
            boundaryBottm = null;

            boundarySurft = rooArea.GetWorldVertices().ToArray();
            boundaryBottm = rooArea.Offset(banhou).GetWorldVertices().ToArray();

        }

        public override void Draw(Snow.Geometry g)
        {
            g.SetColor(Color.White);
            g.DrawPolyline(boundarySurft, true);
            g.DrawPolyline(boundaryBottm, true);

            for (int i = 0; i < boundaryBottm.Length; i++)
            {
                // Joins matching top and bottom vertices, giving the slab's side edges.
                g.DrawLine(boundaryBottm[i], boundarySurft[i]);
            }
        }

        public override void Transform(Matrax3d m)
        {
            // Indexes both rings with the top ring's length, so their counts must match.
            for (int i = 0; i < boundarySurft.Length; i++)
            {
                boundaryBottm[i] = boundaryBottm[i].Transform(m);
                boundarySurft[i] = boundarySurft[i].Transform(m);
            }
        }

    }
}
