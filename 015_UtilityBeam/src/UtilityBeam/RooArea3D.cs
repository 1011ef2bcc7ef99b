/*
 * Models a planar polygon in 3D space. The first vertex is kept as a world-space origin, the
 * others as 2D coordinates in a rotated local frame of the plane, and a separate polygon holds the
 * XY projection of the world vertices. Construction, Load and Transform set the normal and rebuild
 * both rotation matrices before local points are produced, and each vertex edit ends by
 * re-projecting the XY boundary. Points given in XY are lifted straight up or down onto the plane,
 * and snapping, inside tests, offsets and bounding segments all build on that. A static helper
 * groups areas by plane angle and ranks the groups by summed area.
 */
using System;
using Grand;
using Snow;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;

using BeamSettings;


namespace UtilityBeam {

	public
	class RooArea3D
	{ internal Point3d
		origin;

	  /// <summary>
	  /// Unit normal of the plane, from the cross product of the directions from the first vertex
	  /// to the second and to the last vertex.
	  /// </summary>
	  internal Vector3d
		normal;

	  /// <summary>
	  /// Vertices after the first, in the plane's local 2D frame; the first vertex is the origin
	  /// itself, implicitly at local (0, 0), so it is never stored here.
	  /// </summary>
	  internal List<Point2d>
	    _contour;

	  internal double
	    AngleToXAxis()
		{ double a = 0;
		  // The dot product with the unit normal is a cosine, so the result is the normal's angle
		  // to X in radians, from 0 to pi.
		  a = Math.Acos(Vector3d.XAxis * normal);
		  return a;}

	  // Private fields. ----------------------------------------//
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private
    Polygon _boundary;
	  /// <summary>
	  /// World-to-local rotation used by ToLocal2d.
	  /// </summary>
	  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	  private
	Matrax3d _m;
	  /// <summary>
	  /// Local-to-world rotation used by GetWorldVertices.
	  /// </summary>
	  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	  private
	Matrax3d _mi;
	  // ---------------------------------------- Private fields //

	  internal Polygon
	  GetBoundary()
	  { return _boundary; }

	  internal void
	  SetBoundary(Polygon value)
	  { _boundary = value; }

	  /// <summary>
	  /// One more than the stored contour because the origin counts as vertex 0.
	  /// </summary>
	  internal int
	  GetVertexCount()
	  { return _contour.Count + 1; }

	  internal Matrax3d
	  GetToLocalMatrix()
	  { return _m; }

	  internal void
	  SetToLocalMatrix(Matrax3d value)
	  { _m = value; }

	  internal Matrax3d
	  GetToWorldMatrix()
	  { return _mi; }

	  internal void
	  SetToWorldMatrix(Matrax3d value)
	  { _mi = value; }

	  internal
	  RooArea3D()
	{ }

	  internal
	  RooArea3D
		(IList<
		Point3d>
		pts
		)
	{
	  // Set up.------------------------//
	  SetPoints(pts);}

	  private void
	  SetPoints(IList<Point3d> pts	)
	  { _boundary = new Polygon(pts.Select(F=>F.To2d()).ToList());
			// Plane POS (Origin of contour).
		origin = pts[0];
			// Plane Vector.
		Vector3d p1 = (pts[1]-origin).Normal();
		Vector3d p2 = (pts.Last()-origin).Normal();
		normal = ((p1%p2).Normal());
			// Contour (3D to 2D).
		_contour = new List<Point2d>();
		// SetRotation must run before ToLocal2d below, which reads _m.
		SetRotation();
			// Pass all Vertex_2D with transform.
		for (int i=1; i<pts.Count; i++) _contour.Add(ToLocal2d(pts[i]));  }

	  // Convert 3D-point to 2D.
	  private Point2d
	  ToLocal2d(Point3d a)
	  { Vector3d po = _m * (a-origin);
		return new Point2d(po.X, po.Y); }
		
	  // Project the 3D-points of the vertex on the 2D-space.
	  private void
	  UpdateBoundary()
	  { _boundary = new Polygon(GetWorldVertices().Select(F=>F.To2d()).ToList());}

	  // Remove vertex.
	  internal void
	  RemoveVertex(int a)
	  { if (a>0)
		{ _contour.RemoveAt(a-1);
		} else {
			// If the removed vertex is number 0.
			// Re-calculate plan using the next vertex.
		  List<Point3d> ppp = GetWorldVertices();
		  // The origin moves to the next vertex while normal and rotation stay, because the plane
		  // is unchanged. Example: removing vertex 0 of A, B, C, D leaves B as origin and C, D in
		  // the contour.
		  ppp.RemoveAt(0);
		  origin = ppp[0];
		  _contour = new List<Point2d>();
		  for (int i=1; i<ppp.Count; i++) { 
			_contour.Add(ToLocal2d(ppp[i]));
		  }
		}
		// Update boundary polygon.
		UpdateBoundary();}

	  // Move point.
	  internal void
	  SetVertex(
		int a,
		Point2d b )
	  { Point3d c = LiftToPlane(b);
		// Vertex 0 goes through SetPoints because moving the origin shifts every local coordinate;
		// other vertices are replaced in place.
		if (a==0) {
		  List<Point3d> e = GetWorldVertices();
		  e[0] = c;
		  SetPoints(e);
		}else{
		  _contour[a-1] = ToLocal2d(c); }
			// Update boundary polygon.
		UpdateBoundary();}

	  // Get 3D point cloud of the room area.
	  internal List<Point3d>
	  GetWorldVertices()
	  { if (_contour==null || _contour.Count==0) return null;
		else {
		  // Each local point is rotated back with _mi at zero height and added to the origin,
		  // giving the origin followed by the contour in world space.
		  List<Point3d> o = new List<Point3d>();
		  o.Add(origin);
		  for (int i=0; i<_contour.Count; i++)
		  { Vector3d _3d = _mi * new Vector3d(_contour[i].X, _contour[i].Y, 0);
			o.Add(origin+_3d);}
		  return o;	}}

	  // Snap the point to a vertex (within 10) or to an edge (within 3)
	  // of the area, lifting it onto the plane.
	  internal bool
	  TrySnap(ref Point3d point)
	  { List <Point3d> pts = GetWorldVertices();
		Point2d p2d = point.To2d();
		// Vertices are tried before edges, so a point near a corner takes the exact vertex;
		// distances are compared in XY only.
		foreach (Point3d p in pts) {
		  if (GeometryHelpers.IsNear2d(p.To2d(), p2d, 10))
		  { point = p;
			return true;}}
			
		int n = pts.Count;
		for (int i=0; i<n; i++)
		{ // Remove last segment, if the room only has two segments.
		  // With two vertices the closing edge would repeat edge 0 backwards, so it is skipped.
		  if (n==2
		  &&  i==1) return false;
		  Point2d p1 = pts[i].To2d();
		  Point2d p2 = i==n-1
					 ? pts[0].To2d()
					 : pts[i+1].To2d();
		  SegmentLine2d s = new SegmentLine2d(p1, p2);
		  if (GeometryHelpers.IsOnSegment(s, p2d, 3))
		  { point = LiftToPlane(p2d);
			return true;} }
		return false;}

		// Get a 2d_point to 3d_point on the plane.
		internal Point3d
		LiftToPlane(Point2d a)
		{	double _d_plano	= -(normal*(a.To3d()-origin)/(normal*Vector3d.ZAxis));
			return new Point3d(a.X, a.Y, _d_plano); }
		// Get point only if is inside.
		internal Point3d?
		ProjectIfInside(Point2d a)
		{ Point3d pto = LiftToPlane(a);
		  // Get 2d_point.
		  a = ToLocal2d(pto);
		  // Return if point is inside a polygon.
		  List<Point2d> _local = _contour.ToList();
		  // The origin is inserted at local (0, 0) so the test polygon has every vertex; a
		  // PointInPolygon result of 0 is treated as outside.
		  _local.Insert(0, new Point2d());
		  Polygon _polygon = new Polygon(_local);
		  if (_polygon.PointInPolygon(a)==0) return null;
		  return pto;	}

		internal Bound2d
		GetBounds()
		{ return _boundary.Bound; }

		internal double
		GetArea()
		{ List<Point2d> p = _contour.ToList();
		  // Measured in local plane coordinates, so a sloped area reports its true size, not its
		  // XY footprint.
		  p.Add(new Point2d());
		  return Math.Abs(new Polygon(p).Area()); }

		internal SegmentLine3d
		FindBaseEdge(
		List <Point3d> pts,
		ref Vector3d depth,
		ref Vector3d space )
		{ SegmentLine3d seg_0 = new SegmentLine3d();
		  SegmentLine3d seg_1 = new SegmentLine3d();
		  SegmentLine3d seg_2 = new SegmentLine3d();

		  double min_z = pts.Min(F=>F.Z);

		  for (int i=0; i<pts.Count; i++) {
			Point3d p0 = pts[i];
			Point3d p1 = i==pts.Count-1?pts[0]:pts[i+1];
			SegmentLine3d seg = new SegmentLine3d(p0, p1);
			double lengSq = seg.Vector().LengthSqrd();

			if (lengSq > seg_1.Vector().LengthSqrd()) seg_1 = seg;

			double z0 = Math.Abs(p0.Z-min_z),
				   z1 = Math.Abs(p1.Z-min_z);

			// seg_0 is the longest edge with one end within 1 of the lowest height and the other
			// more than 1 above it; seg_2 is the longest with both ends low; seg_1 is the longest
			// of all.
			System.Boolean b_i0 = (z0 < 1 || z1 < 1)
						  && (z0 > 1 || z1 > 1)
						  && lengSq>seg_0.Vector().LengthSqrd();
	
			if (b_i0)
			  seg_0 = seg;

			if (z0 < 1
			&&  z1 < 1
			&&  lengSq>seg_2.Vector().LengthSqrd()) seg_2 = seg;}

		  Vector3d result_space = seg_0.Vector();

		  // Example: a roof with its eave at z 0 and its ridge at z 300 gives the eave as seg_2.
		  // Space then runs along the eave, depth is space turned a quarter turn about the normal,
		  // and a rising side edge is returned.
		  if (seg_2.Vector().Length()>1) space = seg_2.Vector().Normal();
		  else space = seg_1.Vector().Normal();

		  depth = space.Rotate(normal, Math.PI / 2);

		  if (result_space.Length()>0) return seg_0;
		  else return seg_1;}

		internal Vector3d
		GetOrientationVector()
		{ // Loop room points.
		  SegmentLine3d seg_space = new SegmentLine3d();	
		  SegmentLine3d seg_maxLen = new SegmentLine3d();
		  SegmentLine3d seg_spaceH = new SegmentLine3d();
		  SegmentLine3d seg_spaceH_Hor = new SegmentLine3d();

		  List <Point3d> pts = GetWorldVertices();
		  double min_z = pts.Min(F=>F.Z);

		  for (int i=0; i<pts.Count; i++) 
		  {	Point3d p0 = pts[i];
			Point3d p1 = i==pts.Count-1?pts[0]:pts[i+1];
			SegmentLine3d seg = new SegmentLine3d(p0, p1);
			double lengSq = seg.Vector().LengthSqrd();

			if (lengSq > seg_maxLen.Vector().LengthSqrd())
			  seg_maxLen = seg;

			double z00 = Math.Abs(p0.Z-min_z),
				   z11 = Math.Abs(p1.Z-min_z);

			if ((z00 < 1 || z11 < 1)
			&&  (z00 > 1 || z11 > 1)
			&& lengSq > seg_space.Vector().LengthSqrd())
			  seg_space = seg;

			if (z00 < 1
			&&  z11 < 1
			&& lengSq > seg_spaceH.Vector().LengthSqrd() ) seg_spaceH = seg;

			// Edges whose XY direction lies within about 4.4 degrees of the X axis (cosine above
			// 0.997) are tracked as a fallback.
			if (Math.Abs(seg.Vector().To2d().Normal()*Vector2d.XAxis)>0.997)
			{ if (seg_spaceH_Hor.Vector().LengthSqrd()==0
				||  seg_spaceH_Hor.Vector().LengthSqrd() < lengSq)
				  seg_spaceH_Hor = seg;}
			}

			Vector3d result_space = new Vector3d();

			// Priority: longest low edge, then longest near-X edge, then longest edge overall.
			if (seg_spaceH.Vector().Length()>1) result_space = seg_spaceH.Vector().Normal();
			else if (seg_spaceH_Hor.Vector().Length()>1) result_space = seg_spaceH_Hor.Vector().Normal();
			else result_space = seg_maxLen.Vector().Normal();

			Vector2d _result2d = result_space.To2d().Normal();
			if (_result2d.X<0) _result2d = _result2d.R();
			return _result2d.Rotate90().To3d(); }

		internal
		SegmentLine3d[]
		ComputeBoundingSegments(
		RooArea3D[] zone_rooms,
		Vector2d vec1 )
		{ Vector2d vec2 = vec1.Rotate90();
		  // Projections are measured from this area's first boundary point, so the segments are
		  // anchored to this area while spanning every room in zone_rooms.
		  Point2d pRef = ((List<Point2d>)_boundary)[0];
		  double vec1_min = Double.MaxValue, vec1_max = Double.MinValue;
		  double vec2_min = Double.MaxValue, vec2_max = Double.MinValue;

		  foreach (RooArea3D area in zone_rooms)
		  {	List<Point2d> area_2d = area.GetBoundary();
			for (int i=0; i<area_2d.Count; i++)
			{ Vector2d desp = area_2d[i]-pRef;
			  // With a unit vec1, dot1 is a signed distance. Example: pRef (0,0), vec1 (1,0) and
			  // points with X from -5 to 20 give a first segment from (-5,0) to (20,0), lifted
			  // onto this plane.
			  double dot1 = vec1*desp;
			  if (dot1 < vec1_min) vec1_min = dot1;
			  if (dot1 > vec1_max) vec1_max = dot1;

			  double dot2 = vec2*desp;
			  if (dot2 < vec2_min) vec2_min = dot2;
			  if (dot2 > vec2_max) vec2_max = dot2;
			} }
		  SegmentLine3d[] _seg = new SegmentLine3d[2];
		  Point3d p0 = LiftToPlane(pRef+vec1*vec1_min);
		  Point3d p1 = LiftToPlane(pRef+vec1*vec1_max);
		  _seg[0] = new SegmentLine3d(p0, p1);
		  p0 = LiftToPlane(pRef+vec2*vec2_min);
		  p1 = LiftToPlane(pRef+vec2*vec2_max);
		  _seg[1] = new SegmentLine3d(p0, p1);
		  return _seg;}

		internal static
		List <Tuple<double, double , List<RooArea3D>>>
		GroupByArea(RooArea3D[] rooms)
		{ List <Tuple<double, double , List<RooArea3D>>> rs = new List <Tuple<double, double , List<RooArea3D>>>();

		  // Check all rooms.
		  foreach (RooArea3D area in rooms)
		  { double angle_plane_x = area.AngleToXAxis();
			// Get contour polygon.
			List<Point2d> p = area._contour.ToList();
			p.Add(new Point2d());
			Polygon poly  = new Polygon(p);
			double total_area = Math.Abs(poly.Area());
			int i = 0;

			// Check others result list areas.
			for (i=0; i<rs.Count; i++)
			{ // Get tuple value.
			  Tuple <double, double , List<RooArea3D>> tu = rs[i];
			  // Only the angle to X is compared, within 0.001 radians, so planes with different
			  // normals that share that angle are grouped together.
			  if (Math.Abs(tu.Item1-angle_plane_x)<0.001)
			  {	tu.Item3.Add(area);
				// The group's angle becomes the newest member's. Example: 0.5 with area 10, then
				// 0.5005 with area 4, gives one group with angle 0.5005 and area 14.
				rs[i] = new Tuple<double, double , List<RooArea3D>>(angle_plane_x, tu.Item2+total_area , tu.Item3);
				// The sentinel marks the room as placed, so the add below is skipped.
				i = Int32.MaxValue;
				// Forze break.
				break;}}
				// If this layer is new, add to collection.
			if (i != Int32.MaxValue) rs.Add(new Tuple<double, double , List<RooArea3D>>(angle_plane_x, total_area , new List <RooArea3D>(){area})); }
		  rs.Sort((a, b) => b.Item2.CompareTo(a.Item2));
		  return rs;}


		internal RooArea3D
		Offset(int f)
		{ if (_boundary.Area() < 0) f *= -1;
		  List<Point3d>	orig = GetWorldVertices();
		  Vector3d v = normal * f * -1;
		  Point3d[] pts = new Point3d[orig.Count];
		  for (int i=0; i<orig.Count; i++) {
			pts[i] = orig[i] + v; }
		  // Shifting along the normal also moves a sloped area's vertices in XY, so the shifted
		  // area only supplies the new plane, and the original XY positions are lifted onto it.
		  // Example: a flat area with an upward normal and f of 5 drops every vertex by 5.
		  RooArea3D new_area = new RooArea3D(pts.ToArray());
		  for (int i=0; i<orig.Count; i++){
			pts[i] = new_area.LiftToPlane(orig[i].To2d());}
		  return new RooArea3D(pts);}

		  // Create a horizontal Vector from 2D Vector, using
		  // vector paralel to plane.
		  internal Vector3d
		  ToWorldDirection(Vector2d vec)
		  { Point3d a = LiftToPlane(new Point2d());
			Point3d b = LiftToPlane(new Point2d()+vec*1000);
			return (b-a).Normal();}

		  internal Point3d?
		  IntersectSegment(Point3d pa, Point3d pb)
		  { double _pa = normal*(pa-origin);
			double _pb = normal*(pb-origin);
			int resPa = GeometryHelpers.SignWithTolerance(_pa, 1);
			int resPb = GeometryHelpers.SignWithTolerance(_pb, 1);
			// Points not on opposite sides of the plane. Return null.
			if (resPa + resPb != 0 || (resPa == 0 && resPb == 0)) return null;
			// Calculate point.
			double comble = _pa-_pb;
			// The fraction from pa where the signed distance reaches zero. Example: distances 4
			// and -6 give 4/10 = 0.4, so the point lies 40% of the way from pa.
			double triang = _pa/comble;
			Vector3d direction = (pb-pa);
			Vector3d vu = direction.Normal();
			return pa +  vu * direction.Length() * triang;}

		  // Project a point onto the plane.
		  internal Point3d
		  ProjectOntoPlane(
		  Point3d a)
		  { Vector3d vs = a-origin;
			// Removing the component along the unit normal drops the point onto the plane.
			Vector3d vn = normal * (normal * vs);
			return origin + (vs - vn); }
			
		  internal void
		  Save(SnowFile temp)
		  { /*__infos__
		  Serializa esta sala para un archivo generico
		  */
			
		  temp.WritePoint3d(origin);
		  // The write order must match Load's read order.
		  temp.WritePoint2dArray(_contour);
		  temp.WriteVector3d(normal); }

		  internal void
		  Load(SnowFile c)
		  { /*__infos__
		  Lee esta sala desde un archivo generico
		  */
			origin = c.ReadPoint3d();
			_contour = c.ReadPoint2dArray().ToList();
			normal = c.ReadVector3d();
			// The matrices and boundary are not stored, so they are rebuilt here; SetRotation
			// comes first because UpdateBoundary reads _mi.
			SetRotation();
			UpdateBoundary();}

		  // Rotate plane.
		  private void
		  SetRotation()
		  { Vector3d ax   = normal % Vector3d.ZAxis;
			// The rotation is about normal × Z by the angle between them; when the normal is
			// parallel to Z, that axis is the zero vector.
			double angle  = Math.Acos(normal * Vector3d.ZAxis);
			_m = Matrax3d.CreateRotate(ax, angle);
			_mi = Matrax3d.CreateRotate(ax, -angle);}


		  internal void
		  Transform(Matrax3d mat)
		  { List<Point3d> w = GetWorldVertices();
			normal = normal.Transform(mat);
			origin = origin.Transform(mat);
			SetRotation();
			if (w != null) _contour = w.Skip(1).Select(F=>ToLocal2d(F.Transform(mat))).ToList();
			UpdateBoundary();}

		  internal RooArea3D
		  Clone()
		  {	SnowFile s_mem = new SnowFile();	
			Save(s_mem);
			RooArea3D new_room = new RooArea3D();
			// Rewinding lets Load read back what Save just wrote.
			s_mem.Position = 0;
			new_room.Load(s_mem);
			s_mem.Close();
			return new_room;}
  
	}
}
