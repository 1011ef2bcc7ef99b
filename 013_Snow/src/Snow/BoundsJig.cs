/*
 * Draws a selection-box preview between the stored start point and the cursor. It fills a
 * translucent quad through immediate-mode calls, then draws a white outline through the Geometry
 * object. A leftward drag (start X greater than cursor X) gets a green fill and has capability
 * 2852u enabled while the outline is drawn. Any other drag gets a blue fill.
 */
using System.Windows.Forms;
using System.Drawing; 
using Grand;
using AcGe =Grand;

namespace Snow
{
	/// <summary>
	/// 矩形后面填充的方
	/// </summary>
	public class BoundsJig : DrawJig
	{
    public Point3d Point;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public BoundsJig(Point3d pt) 
    {
      Point = pt;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void WorldDraw(Point3d pt, Geometry g)
    {
      // The fill quad and the outline both use this box's X1/X2 and Y1/Y2, so they cover the same
      // rectangle whichever way the cursor moved.
      Bound2d box=new Bound2d(Point.To2d(),pt.To2d());
      
      GlApi.GlImmediate.Enable(GlApi.GlImmediate.Blend);
      
      if(this.Point.X > pt.X)
      {
       GlApi.GlImmediate.Color4d(0,255,0,.3);
      }
      else
      {
        GlApi.GlImmediate.Color4d(0,0,255,0.3);
      }
      GlApi.GlImmediate.Begin(GlApi.GlImmediate.Quads);
      GlApi.GlImmediate.Vertex2d(box.X1,box.Y1);
      GlApi.GlImmediate.Vertex2d(box.X2,box.Y1);
      GlApi.GlImmediate.Vertex2d(box.X2,box.Y2);
      GlApi.GlImmediate.Vertex2d(box.X1,box.Y2);
      GlApi.GlImmediate.End();
      
      GlApi.GlImmediate.Disable(GlApi.GlImmediate.Blend);
      
      if(this.Point.X > pt.X)
      { 
        GlApi.GlImmediate.Enable(2852u);
      }
      
      g.SetColor(System.Drawing.Color.White);
      g.DrawLine(box.X1,box.Y1,box.X2,box.Y1);
      g.DrawLine(box.X2,box.Y1,box.X2,box.Y2);
      g.DrawLine(box.X2,box.Y2,box.X1,box.Y2);
      g.DrawLine(box.X1,box.Y2,box.X1,box.Y1);

      if(this.Point.X > pt.X)
      {
       GlApi.GlImmediate.Disable(2852u);
      }
    }
	}
}
