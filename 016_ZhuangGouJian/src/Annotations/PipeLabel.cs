/*
 * Holds one labelled group of locator paths and turns it into book output. CloneForEachPath splits
 * a multi-path label into one label per path, and each clone measures its own first edge.
 * TryAbsorb folds a matching label's note into this one, and WriteLabel emits the entry. Paths
 * must be assigned before cloning or drawing, because the constructor leaves it null.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;

using Grand;
using Snow;
namespace Annotations {
	/// <summary>
	///  单实体类
	/// </summary>
	internal class PipeLabel {
		/// <summary>
		/// 定位线四点
		/// </summary>
		internal List<Point3d[]> Paths;
		/// <summary>
		/// 书签归类
		/// </summary>
		internal PileSettings Anchor;
		/// <summary>
		/// 定位线线长
		/// </summary>
		internal int Distance;
		/// <summary>
		/// 备注信息
		/// </summary>
		internal string Note = "";
		/// <summary>
		/// 临时备注信息
		/// </summary>
		private string TempNote = "";
		/// <summary>
		/// 首个图元ID
		/// </summary>
		internal int Index = 0;
		/// <summary>
		/// Each clone shares Anchor, Index and Note but not Paths. Its Distance is the length of
		/// that path's first edge, F[0]-F[1], rounded by RoundToOneDecimal.
		/// </summary>
		internal List<PipeLabel> CloneForEachPath()
		{
			List<PipeLabel> data = new List<PipeLabel>();
			this.Paths.ForEach(delegate(Point3d[] F)
			{
				PipeLabel label = new PipeLabel();
				label.Anchor = this.Anchor;
				label.Index = this.Index;
				label.TempNote = this.Index.ToString();
				label.Note = this.Note;
				label.Distance = GeometryExtensions.GeometryHelpers.RoundToOneDecimal((F[0] - F[1]).Length());
				data.Add(label);
			});
			return data;
		}
		internal void WriteLabel(BookOutput a)
		{
			int JJ = 0;
			a.Start();
			a.JSL = JJ;
			a.SLJBZJ = new SL_JB_ZJ(Index,Anchor.JB, Anchor.ZJ);
			// Leading '+' characters are stripped from the note before it is written.
			a.BeiZhu = this.Note.TrimStart(new char[] { '+' });
			a.AddBH(StringTable.ResourceStrings.phdteOv8Jp(4492));
			a.AddLength((SLength)GeometryExtensions.GeometryHelpers.RoundIntFiveDecimals(Distance));
			a.End();
		}
		/// <summary>
		/// Two labels merge only when their Anchor is equal and their Distances are within 3: 120
		/// and 123 merge, but 120 and 124 do not. A non-empty note is appended after a separator,
		/// and an empty one leaves Note unchanged.
		/// </summary>
		internal bool TryAbsorb(PipeLabel a)
		{
			if ( this.Anchor != a.Anchor ) return false;
			if ( Math.Abs(this.Distance - a.Distance) > 3  ) return false;
			if ( !string.IsNullOrEmpty(a.Note) ) this.Note = this.Note + StringTable.ResourceStrings.phdteOv8Jp(4506) + a.Note;
			return true;
		}
		internal void DrawPaths(Geometry a)
		{
            this.Paths.ForEach(delegate (Point3d[] F)
            {
                Geometry.DrawCylinderPolyline(a, (IList<Point3d>)F, 5, 15);
            });
		}
		public PipeLabel()
		{
			this.Paths = null;
			this.Anchor = (PileSettings)(StringTable.ResourceStrings.phdteOv8Jp(4512));
			// -1 marks a distance that has not been measured yet.
			this.Distance = -1;
			this.Note = "";
			this.TempNote = "";
			this.Index = 0;
		}
    }

}
