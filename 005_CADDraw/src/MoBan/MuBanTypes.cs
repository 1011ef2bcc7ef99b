using Autodesk.AutoCAD.Geometry;

namespace CADDraw.MoBan
{
    /// <summary>Yes/no switch of a template (模板) setting.</summary>
    public enum Bool { 是, 否 }

    /// <summary>绘制构件: the member the EJMBHZGJ command draws.</summary>
    public enum GJOption { 顶板, 主墙, 墙, 弧墙, 框梁, 次梁, 弧梁, 梁口, 洞口, 坡道 }

    /// <summary>One outline segment for MuBan.CreatePolyline; Mark 0 = not joined yet, -1 = taken into the polyline.</summary>
    public class MBLine
    {
        public LineSegment2d L;
        public int Mark;
    }
}
