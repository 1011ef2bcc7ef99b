/*
 * Makes copies of objects that carry this program's XData into static blocks when they are
 * deep-cloned, unless Ctrl is held down or was pressed since the last key check.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System.Runtime.InteropServices;

namespace CADDraw
{
    public class BlockRefOverRule : ObjectOverrule
    {
        [DllImport("User32")]
        public static extern short GetAsyncKeyState(int vKey);
        public override DBObject DeepClone(DBObject dbObject, DBObject ownerObject, IdMapping idMap, bool isPrimary)
        {
            // 17 is the Win32 virtual-key code for Ctrl; masking with 32769 (0x8001) keeps the
            // key-down and pressed-since-last-call bits, so a result of zero or less means neither
            // bit is set.
            int keyState = GetAsyncKeyState(17);
            if (dbObject.GetXDataForApplication(AutoDraw.AppName)?.AsArray() != null && (keyState & 32769) <= 0)
            {
                BlockReference br = base.DeepClone(dbObject, ownerObject, idMap, isPrimary) as BlockReference;
                br.ConvertToStaticBlock();
                return br;                     
            }
            else
                return base.DeepClone(dbObject, ownerObject, idMap, isPrimary);
        }
    }
}
