/*
 * Pairs an AutoCAD Line with an angle, a vector, two points and a distance, which the constructor
 * leaves unset for callers to fill in.
 */
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using CADDraw;
using CADDraw.Control;
namespace CADDraw.Control
{
    public class ArcBanZZ
    {
        public ArcBanZZ(Line l)
        {
            line = l;
        }

        public Line line;

        /// <summary>
        /// Until assigned, the numbers are zero and the vector and points are zero structs.
        /// </summary>
        public double Angle;

        public Vector3d Vector;

        public Point3d Pt_Max;

        public Point3d Pt_Min;

        public double Distance;
    }
}
