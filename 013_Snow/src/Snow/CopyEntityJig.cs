/*
 * Previews copies of a set of entities following the cursor from a base point. Type 0 moves them
 * by the drag vector, and type 1 mirrors them across a line through the base point along the drag
 * direction. Each redraw transforms copies from Entity.Copy, then adds a white line from the base
 * point to the cursor.
 */
using System.Windows.Forms;
using System.Drawing; 
using Grand;

namespace Snow {
	/// <summary>
	/// 复制实体的方式，有平移和镜像两种方式复制图形
	/// </summary>
	public class CopyEntityJig : DrawJig {
		internal Entity[] Entities;
		private Point3d basePoint;
		private int type;

		/// <summary>Copies of entities following the cursor from basePoint: type 0 moved, 1 mirrored.</summary>
		public CopyEntityJig(Point3d basePoint, Entity[] entities, int type) {
			this.basePoint = basePoint;
			Entities = entities;
			this.type = type;
			BasePoint = basePoint;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void WorldDraw(Point3d pt,Geometry g) {
		  // The drag length is divided by the view zoom, and below 12 nothing is drawn; e.g. a
		  // 30-unit drag at zoom 5 gives 6 and is skipped.
		  double len=(pt-basePoint).To2d().Length()/g.Context.Zoom;
		   if(len<12) {
		    return;
		   }
		    foreach(Entity ent in Entities) {
		   	  g.SetColor(ent.Color);
		      Entity cp=ent.Copy();
		      Matrax3d matrix = Matrax3d.Normal;
		    
		      // Any type other than 0 or 1 leaves the copy under Matrax3d.Normal.
		      if(type==0)
		        matrix=Matrax3d.CreateTranslated(pt-basePoint);
		       else if(type==1)
		       	matrix=Mirror(pt);
		      cp.Transform(matrix);
		  
		      cp.Draw(g);
		  }
		  
		  g.SetColor(System.Drawing.Color.White);
		  g.DrawLine(basePoint,pt);
		}

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public Matrax3d Mirror(Point3d pt)
    {
      Vector3d vec=pt-basePoint;
      vec.Z=0;
      // For a horizontal drag (Y zero), the cross product with the X axis would be a zero vector,
      // so the Z axis is used instead.
      Vector3d axis=vec.Y==0?new Vector3d(0,0,1):(new Vector3d(1,0,0)%vec).Normal();
      double angle=vec.To2d().Angle(new Vector2d(1,0));
      
      Matrax3d matrix=Matrax3d.CreateTranslated(new Vector3d(basePoint.X,basePoint.Y,0))*
      	Matrax3d.CreateRotate(axis,angle)*
        Matrax3d.CreateScaled(1,-1,1)*
        Matrax3d.CreateRotate(axis,-angle)*
        Matrax3d.CreateTranslated(new Vector3d(-basePoint.X,-basePoint.Y,0));
    
        return matrix;
    }

	}

}
