/*
 * Preview jig that draws its fixed points plus the cursor as an open magenta polyline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Snow;

namespace ZhuangGouJian
{
    /// <summary>
    /// 动态绘制点
    /// </summary>
    public class ToolJig : DrawJig
    {
        public System.Collections.Generic.List<Grand.Point2d> List;
        /// <summary>
        /// Excludes the trailing cursor slot, so it equals the number of points passed in.
        /// </summary>
        public int Count { get {return this.List.Count-1; } }
        /// <summary>A copy of the fixed points plus one slot for the cursor.</summary>
        public ToolJig(System.Collections.Generic.List<Grand.Point2d> list)
        {
            // Copies the caller's list and appends a duplicate of its last point as the cursor
            // slot. An empty list throws here.
            this.List = new System.Collections.Generic.List<Grand.Point2d>(list);
            this.List.Add(list[list.Count - 1]);
        }
        public override void WorldDraw(Grand.Point3d pt, Geometry e)
        {
            if (this.Count < 1) return;
            e.SetColor(System.Drawing.Color.Magenta);
            // Each redraw overwrites the cursor slot with the current cursor position.
            this.List[this.List.Count - 1] = pt.To2d();
            e.DrawPolyline(this.List, 1, false);
        }
    }
}
