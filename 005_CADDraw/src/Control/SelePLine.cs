/*
 * Holds pairs of a Line and an int with a separate Count; only the empty list is created.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System;
using System.Collections.Generic;

namespace CADDraw.Control
{
    public class SelePLine
    {
        public int Count;
        public List<Tuple<Line,int>> lines;
        public SelePLine() 
        {
            lines = new List<Tuple<Line, int>>();
        }
    }
}
