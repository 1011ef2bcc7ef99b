/*
 * Previews a polyline whose last corner tracks the cursor, drawn open with the stored width and
 * color.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing; 
using Grand;
using AcGe=Grand;

namespace Snow
{
	/// <summary>
	/// 绘制一般的多段线
	/// </summary>
	public class Polyline2DJig : DrawJig
	{
    private IList<AcGe.Point2d> corners;
    private double width;
    private System.Drawing.Color color;
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void WorldDraw(Point3d pt,Geometry g)
    	{
		    g.SetColor(color); 
		    // This overwrites rather than appends, so the list must already hold a slot for the
		    // moving vertex; an empty list would index at -1.
		    corners[corners.Count-1]=pt.To2d();    
		    g.DrawPolyline(corners,width,false);
		  }
	}
}
