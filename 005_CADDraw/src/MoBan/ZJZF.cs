/*
 * Declares a two-valued enumeration in the MoBan namespace, where 长压短 is the default zero value
 * and 循环 is one.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using CADDraw.Shape;

namespace CADDraw.MoBan
{
    public enum ZJZF
    {
        长压短,
        循环
    }
}
