/*
 * Lists nine kinds as a byte-backed enumeration, numbered 0 through 8 in declaration order.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Shape;

namespace CADDraw.Shape
{
    public enum JietouType : byte
    {
        搭接,
        套筒,
        反套,
        对焊,
        单面焊,
        双面焊,
        正丝,
        反丝,
        锚板,
    }
}
