/*
 * Holds selected arcs with a separate Count and a vector; the constructor only creates the empty
 * list.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System.Collections.Generic;

namespace CADDraw.Control
{
    public class SeleArc
    {
        public int Count;
        public List<Arc> Arcs;
        public Vector3d vector;
        public SeleArc()
        {
            Arcs = new List<Arc>();
        }
    }

}
