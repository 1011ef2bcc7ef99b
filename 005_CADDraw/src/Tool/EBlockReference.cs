/*
 * Block reference subclass that stores its insertion point and block definition id so that Clone
 * can build a fresh reference from them.
 */
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace CADDraw.Tool
{
	public class EBlockReference : BlockReference
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EBlockReference(Point3d p, ObjectId bid) : base(p, bid)
		{
			this.position = p;
			this.blockId = bid;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object Clone()
		{
			// The copy is a plain BlockReference made from the stored point and id, so properties
			// changed after construction are not carried over.
			return new BlockReference(this.position, this.blockId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void CopyFrom(RXObject source)
		{
			base.CopyFrom(source);
		}

		private Point3d position;

		private ObjectId blockId;
	}
}
