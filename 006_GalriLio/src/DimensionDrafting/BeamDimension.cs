/*
 * Holds a beam dimension made of two endpoints, a parsed model, a label offset and grip state, and
 * keeps its derived layout in step with them. UpdateLayout recomputes IsReversed from where the
 * label sits, so it must run after the endpoints or offset change; ApplyTransform calls it itself.
 * ReadFrom writes a version byte and the fields to a stream, and WriteTo reads them back in the
 * same order; Clone uses this pair to copy the object. BuildTicks fills Segments, and Collect
 * exposes both endpoints as editable grips.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GalriLio;
using SnapGeometry;
using App.Geometry.Extensions;
using Persistence;
using Shapes;
namespace DimensionDrafting
{
	partial class BeamDimension : IPointCollector, IStreamSerializer
	{
		internal StructModel Model;
		internal Grand.Pointf StartPoint;
		internal Grand.Pointf EndPoint;
		internal App.Editing.Persistence.GripState Grip;
		/// <summary>
		/// Stays null until BuildTicks runs, and Clear resets it to null.
		/// </summary>
		internal WallSegments.WallSegment[] Segments;
		internal bool IsReversed;
		/// <summary>
		/// Offset from the bounds' MPoint to the label's first corner. SetLabelOffset sets it, and
		/// it is stored in the stream.
		/// </summary>
		private Grand.Vector2d LabelOffset;

        [MethodImpl(MethodImplOptions.NoInlining)]
		public BeamDimension()
		{
            this.Model = new StructModel();
			this.Grip = App.Editing.Persistence.
				GripState.Empty;
			this.Segments = null;
			this.IsReversed = false;
			this.LabelOffset = new Grand.Vector2d();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		internal BeamDimension(Grand.Pointf pt0,
			Grand.Pointf pt1, StructModel strObj)
		{
            this.Model = new StructModel();
			this.Grip = App.Editing.Persistence.
				GripState.Empty;
			this.Segments = null;
			this.IsReversed = false;
			this.LabelOffset = new Grand.Vector2d();
			this.StartPoint = pt0;
			this.EndPoint = pt1;
			// Replaces the fresh model assigned above with the result of strObj.Copy().
			this.Model = (StructModel)strObj.Copy();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		internal void UpdateLayout(bool adj = false)
		{
			Grand.Bound2d bnd = GetBounds();
			// With adj set, the label is re-anchored relative to the bounds' X2/Y2 corner before
			// the reversal test.
			if(adj)
				SetLabelOffset(bnd.X2 + 165.9588, bnd.Y2 + 255.27105712890625);

			Grand.Point2d[] p = GetDimensionPoints();
			Grand.Point2d pt = bnd.MPoint, p2 = p[0].Mid(p[1]);
			// True when the label's midpoint lies right of the bounds' MPoint; GetArrowPoints then
			// anchors the arrow at the label's left end.
			this.IsReversed = p2.X > pt.X;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetLabelOffset(double pX, double pY)
		{
			// The offset is kept relative to the bounds' MPoint, so moving the endpoints carries
			// the label with them.
			this.LabelOffset = new Grand.Point2d(pX, pY) - GetBounds().MPoint;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteTo(Grand.FStream fs)
		{
			int vsn = fs.ReadByte();
			this.Model = fs.ReadObject<StructModel>();
			this.StartPoint = fs.ReadPointf();
			this.EndPoint = fs.ReadPointf();
			this.IsReversed = fs.ReadBool();
			this.LabelOffset = fs.ReadVector2d();
			this.Grip = App.Editing.Persistence.
				GripState.Empty;
			// Grip data is read only for version 1 or versions above 2, and any other version
			// keeps the Empty grip. ReadFrom always writes version 3, so its own output is read
			// with grip data.
			if (vsn == 1 || vsn > 2)
			{
				Grip.Load(fs);
				// A stored index of 0xFFFF is mapped to -1.
				if(Grip.Index == 0xFFFF)
					Grip.Index = -1;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public void ReadFrom(Grand.FStream fs)
		{
			fs.WriteByte(3);
            fs.WriteObject<StructModel>(this.Model);
			fs.WritePointf(this.StartPoint);
			fs.WritePointf(this.EndPoint);
			fs.WriteBool(this.IsReversed);
			fs.WriteVector2d(this.LabelOffset);
			this.Grip.Save(fs);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public void Clear()
		{
            this.Model = null;
			this.Segments = null;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		internal BeamDimension Clone()
		{
			var fs = new Snow.SnowFile();
			// Serializes into the file, rewinds it and deserializes into a new instance, so the
			// clone gets only persisted fields and its Segments stays null.
			ReadFrom(fs);
			fs.Position = 0;
			var s = new BeamDimension();
			s.WriteTo(fs);
			fs.Close();
			return s;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public void ApplyTransform(Grand.Pointf rp, Grand.Vectorf del)
		{
			StartPoint = StartPoint.ReflectAcrossLine(rp, del);
			EndPoint = EndPoint.ReflectAcrossLine(rp, del);
			// Passing true re-anchors the label at the new bounds' corner and re-evaluates
			// IsReversed.
			UpdateLayout(true);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		internal Grand.Bound2d GetExtents()
		{
			var bnd = new Grand.Bound2d(GetDimensionPoints());
			bnd.Add(StartPoint.ToPoint2dExact());
			bnd.Add(EndPoint.ToPoint2dExact());
			return bnd;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		internal void BuildTicks(int[] path,
			List<SnapLine> nLines, int dimMode)
		{
			// Make it a multi-seg thing
			this.Segments = new WallSegments.WallSegment[0];
			// Modes below 3 use ToPoint3dWithZ and set an extension direction from the snap lines.
			// Other modes use ToPoint3dRotated and leave the direction unset.
			bool tdimMode = (dimMode < 3);
			int n3 = Model.Rank;
			// A non-positive Rank leaves Segments as an empty array, with no fallback spacing.
			if(n3 > 0)
			{
				Grand.Point2d org = StartPoint.ToPoint2dExact();
				var vect = (EndPoint.ToPoint2dExact() - org).Normal();
				double l2 = vect * (EndPoint.ToPoint2dExact() - org);
				vect *= n3;
				// Each pass advances org by one spacing and consumes n3 of the projected length
				// l2, stopping once l2 is no longer above n3. With l2 = 350 and n3 = 100, the loop
				// runs at 350, 250 and 150, which makes three segments.
				while(l2 > n3)
				{
					org += vect;
					var pt0 = (tdimMode ? org.ToPoint3dWithZ(path[0]) :
						org.ToPoint3dRotated(path[0]));
					var pt1 = (tdimMode ? org.ToPoint3dWithZ(path[1]) :
						org.ToPoint3dRotated(path[1]));
					var seg = new WallSegments.WallSegment(pt0,
						pt1, this.Model.ToKey());
					if(tdimMode)
					{
						Grand.Vector2d rVec = SnapLine.SnapDirectionOrDefault(
							nLines, org, (dimMode == 1) ? 1 : -1);
						seg.ExtensionDirection = rVec.To3d();
					}
					GeometryHelpers.AppendItem(ref Segments, seg);
					l2 -= n3;
				}
			}
		}
		
		private class EndPointGrip : Points.OffsetPointSolver
		{
            private BeamDimension owner;
			private int index;
			
			// Constructor
            [MethodImpl(MethodImplOptions.NoInlining)]
			internal EndPointGrip(BeamDimension pObj, int idx)
			{
				owner = pObj;
				index = idx;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
			internal override Grand.Pointf ComputeTargetDistance()
			{
				// Index 0 maps to StartPoint, and any other index maps to EndPoint.
				return (index == 0) ? owner.StartPoint :
					owner.EndPoint;
			}
			
            [MethodImpl(MethodImplOptions.NoInlining)]
			internal override void OnPointPlaced(Grand.Pointf op)
			{
				if(index == 0)
					owner.StartPoint = op;
				else
					owner.EndPoint = op;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public void Collect(List<Points.OffsetPointSolver>
			points)
		{
            // Grips are added start first, then end, matching the indexes EndPointGrip tests.
            points.Add(new EndPointGrip(this, 0));
			points.Add(new EndPointGrip(this, 1));
		}
	}
}
