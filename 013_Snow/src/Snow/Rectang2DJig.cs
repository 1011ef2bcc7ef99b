/*
 * Previews a rectangle spanned by a fixed start point and the cursor, drawn as a closed polyline
 * in the color and width (default 1) given to the constructor.
 */
using System.Windows.Forms;
using System.Drawing; 
using Grand;
using AcGe=Grand;

namespace Snow
{
	/// <summary>
	/// 绘制矩形的方式
	/// </summary>
	public class Rectang2DJig : DrawJig
	{
    private AcGe.Point2d ptStart;
    private double width;
    private System.Drawing.Color color;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public Rectang2DJig(AcGe.Point2d sp,System.Drawing.Color color,double w=1)
    	{
		    this.ptStart=sp;
		    width=w;
		    this.color=color;
		  }
 
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void WorldDraw(Point3d pt,Geometry g)
    	{
		    AcGe.Bound2d box=new AcGe.Bound2d(ptStart,pt.To2d()); 
		    g.SetColor(color);
		    // Corners run around the box in the order X1Y1, X2Y1, X2Y2, X1Y2, and the closed flag
		    // on DrawPolyline adds the edge back to the first.
		    AcGe.Point2d[] pts=new AcGe.Point2d[]
		    	{
			    new AcGe.Point2d(box.X1,box.Y1),
			    new AcGe.Point2d(box.X2,box.Y1),
			    new AcGe.Point2d(box.X2,box.Y2),
			    new AcGe.Point2d(box.X1,box.Y2)
			    };
		    g.DrawPolyline(pts,width,true);
		    }  
    }
}
