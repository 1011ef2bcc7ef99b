using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Tool;

namespace CADDraw.Control
{
    /// <summary>Layer names of the plate drawing found in the active drawing; cleared when another drawing is activated.</summary>
    public static class Ban
    {
        /// <summary>Plate layers.</summary>
        public static List<string> layerNames = new List<string>();

        /// <summary>Bottom-bar (底筋) layers: lines on them longer than 250 are read as bottom bars.</summary>
        public static List<string> DJlayerNames = new List<string>();

        /// <summary>Set while top bars (面筋) are laid: the bars then take the top-bar cover, hook and layer.</summary>
        public static bool IsMJ;

        /// <summary>孤岛探测: draws the outline of the region around the point (AutoCAD's BOUNDARY), to show the user where it failed.</summary>
        public static void GuDaoTangCe(Point3d pt)
        {
            Tools.WorkingDocument.SendStringToExecute("_-BOUNDARY " + pt.X + "," + pt.Y + "\n\n", true, false, false);
        }

        /// <summary>孤岛探测 as a polyline: the traced outline of the region around the point (islands detected), not in the drawing; null when none is found.</summary>
        public static Polyline GuDaoTangCeToPolyline(Point3d pt)
        {
            foreach (DBObject o in Tools.WorkingEditor.TraceBoundary(pt, true))
            {
                if (o is Polyline pl)
                    return pl;
            }
            return null;
        }
    }
}
