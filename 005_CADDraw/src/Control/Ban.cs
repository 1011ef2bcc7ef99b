using System.Collections.Generic;

namespace CADDraw.Control
{
    /// <summary>Layer names of the plate drawing found in the active drawing; cleared when another drawing is activated.</summary>
    public static class Ban
    {
        /// <summary>Plate layers.</summary>
        public static List<string> layerNames = new List<string>();

        /// <summary>Bottom-bar (底筋) layers: lines on them longer than 250 are read as bottom bars.</summary>
        public static List<string> DJlayerNames = new List<string>();
    }
}
