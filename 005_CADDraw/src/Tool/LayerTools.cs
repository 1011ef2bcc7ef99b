using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;

namespace CADDraw.Tool
{
    /// <summary>Layer helpers of the working drawing.</summary>
    public static class LayerTools
    {
        /// <summary>
        /// Creates the layer when the working drawing does not have it yet and returns its id. A colour
        /// index of 1 to 255 colours a new layer; 0 (no colour) leaves the default. An existing layer is
        /// left as it is.
        /// </summary>
        public static ObjectId CreateLayer(string name, short colorIndex)
        {
            using (Transaction tr = Tools.WorkingTransaction())
            {
                LayerTable lt = (LayerTable)tr.GetObject(Tools.WorkingDatabase.LayerTableId, OpenMode.ForRead);
                ObjectId id;
                if (lt.Has(name))
                    id = lt[name];
                else
                {
                    LayerTableRecord ltr = new LayerTableRecord { Name = name };
                    if (colorIndex > 0 && colorIndex < 256) ltr.Color = Color.FromColorIndex(ColorMethod.ByAci, colorIndex);
                    lt.UpgradeOpen();
                    id = lt.Add(ltr);
                    tr.AddNewlyCreatedDBObject(ltr, true);
                }
                tr.Commit();
                return id;
            }
        }

        /// <summary>Turns the layer off, hiding what lies on it.</summary>
        public static void HiddenLayer(ObjectId layerId)
        {
            using (Transaction tr = Tools.WorkingTransaction())
            {
                ((LayerTableRecord)tr.GetObject(layerId, OpenMode.ForWrite)).IsOff = true;
                tr.Commit();
            }
        }
    }
}
