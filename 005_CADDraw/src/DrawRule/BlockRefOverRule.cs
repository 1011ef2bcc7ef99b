/*
 * Overrides deep cloning for objects that carry XData under AutoDraw.AppName. Such an object is
 * cloned as a static block unless Ctrl is held; with Ctrl held, and for every other object, the
 * base clone is returned unchanged.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using CADDraw;
using CADDraw.Control;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using System.Runtime.InteropServices;
using MyExtensionApplication;
using Autodesk.AutoCAD.Runtime;

namespace CADDraw.DrawRule
{
    public class BlockRefOverRule : ObjectOverrule
    { 

        [System.Runtime.InteropServices.DllImport("User32", EntryPoint = "GetAsyncKeyState")]
        public static extern short GetAsyncKeyState(int vKey);
        public override DBObject DeepClone(DBObject dbObject, DBObject ownerObject, IdMapping idMap, bool isPrimary)
        {
            // Virtual-key 17 is Ctrl, and its state is read once per clone.
            int temp =GetAsyncKeyState(17);
            if (dbObject.GetXDataForApplication(AutoDraw.AppName).AsArray() != null)
            {
                // The mask keeps the key-down bit (0x8000) and the pressed-since-last-query bit
                // (0x0001), so either one keeps the dynamic clone. Otherwise the clone becomes a
                // static block.
                if ((temp & 0x8001) > 0)
                {
                    DBObject dbObject1 = base.DeepClone(dbObject, ownerObject, idMap, isPrimary);
                    return dbObject1;
                }
                else
                {
                    DBObject dbObject1 = base.DeepClone(dbObject, ownerObject, idMap, isPrimary);
                    (dbObject1 as BlockReference).ConvertToStaticBlock();
                    return dbObject1;
                }
            }
            else
            {
                return base.DeepClone(dbObject, ownerObject, idMap, isPrimary);
            }            
        }
    }
}
