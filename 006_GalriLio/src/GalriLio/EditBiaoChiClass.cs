/*
 * Keeps a list of offset point solvers and a list of polylines, and links and moves the solvers
 * against those polylines. Accept lets a collector fill the solver list. AttachNearestSegments
 * then ties each solver to the polylines its target point lies on. ShiftNodesAlongAxis moves
 * detached points along one axis, and UpdateFromPoints rewrites every polyline and re-solves every
 * solver.
 */
using Grand;
using System.Collections.Generic;
using System;
using PolylineGeometry;
using Points;
using Persistence;
using App.Geometry.Extensions;

namespace GalriLio
{
	public class EditBiaoChiClass
	{
		#region 构造本体
		List<OffsetPointSolver> pts=new List<OffsetPointSolver>();
		IList<IPolyline> dps=new List<IPolyline>();
		/// <summary>
		/// The given list is stored by reference, not copied.
		/// </summary>
		internal EditBiaoChiClass(IList<IPolyline> ls)
		{
			dps=ls;
		}
		
		internal void Accept(IPointCollector a)
		{
			a.Collect(pts);
		}
		
		/// <summary>
		/// A polyline with MulLine result 0 is added; a result of 1 replaces the collected set with
		/// that single polyline and stops the scan.
		/// </summary>
		internal void AttachNearestSegments()
		{
			foreach(var pt in pts)
			{
				var sl=new List<IPolyline>();
				foreach(var d in dps)
				{
					var index=MulLine(d,pt.ComputeTargetDistance());
					if(index==-1) continue;
					if(index==1){sl=new List<IPolyline>{d};break;}
					sl.Add(d);
				}
				pt.SetLines(sl);
			}
		}
		
		/// <summary>
		/// Returns -1 if the point lies outside the padded bounds, sits more than 5 off the line,
		/// or projects past either end. Returns 1 if it is within 2 of an endpoint, otherwise 0.
		/// </summary>
		int MulLine(IPolyline l,Pointf pt)
		{
			var br=new Boundf(l.GetStartPoint(),l.GetEndPoint());
			if(!GeometryHelpers.BoundfContainsPointInt(br,pt,5))
				return -1;
			if(pt.Equals(l.GetEndPoint(),2d))
				return 1;
			if(pt.Equals(l.GetStartPoint(),2d))
				return 1;
			var _direction=pt-l.GetStartPoint();
			var _normal=l.GetDirection();
			if(Math.Abs(_normal.R90*_direction)>5)
				return -1;
			var mul=_direction*_normal;
			if(mul<0 || mul>(l.GetEndPoint()-l.GetStartPoint()).Length())
				return -1;
			return 0;
		}
		
		/// <summary>
		/// Applies the same tests as MulLine but has no endpoint case.
		/// </summary>
		bool IsInDividePoly(IPolyline l,Pointf pt)
		{
			var br=new Boundf(l.GetStartPoint(),l.GetEndPoint());
			if(!GeometryHelpers.BoundfContainsPointInt(br,pt,5))
				return false;
			var _direction=pt-l.GetStartPoint();
			var _normal=l.GetDirection();
			if(Math.Abs(_normal.R90*_direction)>5)
				return false;
			var mul=_direction*_normal;
			if(mul<0 || mul>(l.GetEndPoint()-l.GetStartPoint()).Length())
				return false;
			return true;
		}
		
		/// <summary>
		/// Points beyond b move the full d-b. Points between a and b are scaled linearly, so a=0,
		/// b=10, d=20 moves 5 to 10.
		/// </summary>
		internal void ShiftNodesAlongAxis(float a,float b,float d,bool horizontal)
		{
			bool _inverse=b>a;
			var ds=d-b;
			var dirct=horizontal?new Vectorf(ds,0):new Vectorf(0,ds);
			var normal=dirct.Normal().R90;
			foreach(var pt in pts)
			{
				if(!pt.IsDetached()) continue;
				var pos=pt.ComputeTargetDistance();
				ds=horizontal?pt.ComputeTargetDistance().X:pt.ComputeTargetDistance().Y;
				bool found=false;
				foreach(var dp in dps)
				{
					// Only segments parallel to the movement axis, within 0.997, can capture a
					// point.
					if(Math.Abs(dp.GetDirection()*normal)<0.997)
						continue;
					var dirct2=pos-dp.GetStartPoint();
					if(Math.Abs(dp.GetDirection().R90*dirct2)>5){
						continue;
					}
					// A point on a matching segment moves by d-b only when strictly past a toward
					// b or beyond.
					if((_inverse && ds>a) || (!_inverse && ds<a)){
						pos+=dirct;
					}
					found=true;
					break;
				}
				if(!found)
				{
					if(_inverse){
						if(ds<a){
							continue;
						}
						else if(ds>=b){
							pos+=dirct;
						}
						else {
							var d1=Math.Abs(ds-a);
							var d2=Math.Abs(b-a);
							var newpos=a+(d-a)*(d1/d2);
							if(horizontal) pos.X=newpos; else pos.Y=newpos;
						}
					}else{
						if(ds>a){
							continue;
						}
						else if(ds<=b){
							pos+=dirct;
						}
						else {
							var d1=Math.Abs(ds-a);
							var d2=Math.Abs(b-a);
							var newpos=a+(d-a)*(d1/d2);
							if(horizontal) pos.X=newpos; else pos.Y=newpos;
						}
					}
				}
				pt.OnPointPlaced(pos);
			}
		}
		
		/// <summary>
		/// The parameter shadows the field, so every polyline receives the same list.
		/// </summary>
		internal void UpdateFromPoints(IList<Pointf> pts)
		{
			for(int i=0;i<dps.Count;i++)
				dps[i].SetPoints(pts);
			for(int i=0;i<this.pts.Count;i++)
				this.pts[i].Solve();
		}
		#endregion
	}
}
