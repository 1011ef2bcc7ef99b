using Autodesk.AutoCAD.DatabaseServices;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    /// <summary>Base of the shapes kept in an entity's XData (plates, stirrups, wall bars ...).</summary>
    public class ShapeBase
    {
        /// <summary>Registers the XData application name in the working drawing when it is not there yet.</summary>
        public static void Register(string appName)
        {
            using (Transaction tr = Tools.WorkingTransaction())
            {
                RegAppTable table = (RegAppTable)tr.GetObject(Tools.WorkingDatabase.RegAppTableId, OpenMode.ForRead);
                if (!table.Has(appName))
                {
                    RegAppTableRecord record = new RegAppTableRecord { Name = appName };
                    table.UpgradeOpen();
                    table.Add(record);
                    tr.AddNewlyCreatedDBObject(record, true);
                }
                tr.Commit();
            }
        }
    }
}
