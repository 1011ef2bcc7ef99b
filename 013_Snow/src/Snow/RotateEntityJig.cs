/*
 * Previews entities rotated about a base point by the signed angle between a reference vector and
 * the direction to the cursor. Each redraw transforms copies from Entity.Copy and draws them in
 * their own colors. It then adds a white line from the base point to the cursor.
 */
using System;
using System.Windows.Forms;
using System.Drawing; 
using Grand;
using AcGe=Grand;

namespace Snow
{
	/// <summary>
	/// 使用直观拖拉法旋转图形
	/// </summary>
	public class RotateEntityJig : DrawJig
	{
		internal Entity[] Entities;
		private Point3d basePoint;
		private Vector2d vector;

		/// <summary>Copies of entities turned about basePoint by the angle from vector to the cursor.</summary>
		public RotateEntityJig(Point3d basePoint, Vector2d vector, Entity[] entities)
		{
			this.basePoint = basePoint;
			this.vector = vector;
			Entities = entities;
			BasePoint = basePoint;
		}
		                         
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void WorldDraw(Point3d pt,Geometry g)
    {
      // Same zoom-scaled threshold as the copy preview, so Rotate is only reached from here when
      // the cursor is not on the base point.
      double len=(pt-basePoint).To2d().Length()/g.Context.Zoom;
		  
      if (len<12)
         return;

      foreach(Entity ent in Entities)
      {
        g.SetColor(ent.Color);
        Entity cp=ent.Copy();
        Matrax3d matrix=Rotate(pt);
        cp.Transform(matrix);
        cp.Draw(g);
      }
      g.SetColor(System.Drawing.Color.White);
      g.DrawLine(basePoint,pt);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public Matrax3d Rotate(Point3d pt)
    {
      
      Vector2d v=(pt-this.basePoint).To2d().Normal();
      // Acos of the dot product gives the angle only when vector is unit length. E.g. vector (1,0)
      // with the cursor straight above the base gives v (0,1), dot 0 and an angle of π/2. The
      // cross product is then 1, which keeps the angle positive.
      double ange=System.Math.Acos(v*vector);
      if(ange==0)
      	{
		    return Matrax3d.Normal;
		    }
      // Acos alone cannot tell clockwise from counterclockwise, so the sign of the cross product
      // decides the direction.
      if((vector%v)<0)
      	{
		    ange=-ange;
		    }
      if(System.Math.Abs(ange)<1e-7)
      	{
 		    return Matrax3d.Normal;
 		    }
     
      Matrax3d m=Matrax3d.CreateRotate(Vector3d.ZAxis,ange);
      Vector3d p=new Vector3d(this.basePoint.X,this.basePoint.Y,this.basePoint.Z);
      // Translate(p) * rotate * translate(-p) turns the entities about basePoint instead of the
      // origin.
      Matrax3d m1=Matrax3d.CreateTranslated(p)*m;
      Vector3d p1=new Vector3d(-this.basePoint.X,-this.basePoint.Y,-this.basePoint.Z);
      Matrax3d m2=Matrax3d.CreateTranslated(p1);
      m1*=m2;
      return m1;
    }
	}
}
