/*
 * Holds 2D segments with a separate Count and a vector; only the list is created, so Count starts
 * at 0.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System.Collections.Generic;

namespace CADDraw.Control
{
    public class SeleLine
    {
        public int Count;
        public List<LineSegment2d> lines;
        public Vector3d vector;
        public SeleLine() 
        {
            lines = new List<LineSegment2d>();
        }
    }
}
