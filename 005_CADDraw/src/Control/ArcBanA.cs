/*
 * Pairs an AutoCAD Arc with a Distance value; the constructor stores only the arc, so Distance
 * stays zero until a caller sets it.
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
    public class ArcBanA
    {
        public ArcBanA(Arc a)
        {
            arc = a;
        }

        public Arc arc;

        public double Distance;
    }
}
