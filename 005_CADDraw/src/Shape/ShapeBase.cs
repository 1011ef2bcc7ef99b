using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    /// <summary>Base of the shapes kept in an entity's XData (plates, stirrups, wall bars ...).</summary>
    public class ShapeBase
    {
        /// <summary>XData item 1: the kind of shape (see EbBaoLuo).</summary>
        public short ShapeType;
        /// <summary>XData item 2: the layout version the data was written in.</summary>
        public short Version;

        /// <summary>
        /// Starts the shape's XData: the application name (item 0); the shapes add their type,
        /// version and fields after it.
        /// </summary>
        public virtual void GetBuffer(List<TypedValue> bs)
        {
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, AutoDraw.AppName));
        }

        /// <summary>Whether a pick at p selects the shape; shapes without a bar to pick are never selected.</summary>
        public virtual bool IsSelSteel(Point3d p) => false;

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

        /// <summary>
        /// Draws the shape on screen. A shape with no display of its own draws nothing and returns
        /// false, so that the object's standard viewport display follows (as AutoCAD does for a
        /// false WorldDraw).
        /// </summary>
        public virtual bool WorldDraw(WorldDraw wd) => false;
    }
}
