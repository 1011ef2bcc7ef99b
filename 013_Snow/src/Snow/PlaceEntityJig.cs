/*
 * Previews one entity at the cursor by pushing the geometry matrix and translating to the cursor
 * point. The matrix is popped afterwards so the offset does not carry into later drawing.
 */
using System.Windows.Forms;
using System.Drawing; 
using Grand;
namespace Snow {
	/// <summary>
	/// 根据其他图元的方式，绘制实体
	/// </summary>
	public class PlaceEntityJig : DrawJig {
		internal Entity entity;

		public PlaceEntityJig(Entity e) { entity = e; }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void WorldDraw(Point3d pt,Geometry g) {
		    g.PushMatrix();
		    g.Translated(pt);

		      g.SetColor(entity.Color);
		      entity.Draw(g);

		    g.PopMatrix();
		}
	}
}
