/*
 * Fills a closed plate outline with two families of straight lines: one set parallel to the
 * outline's own X direction, stepped along its Y direction, and one set parallel to its Y
 * direction, stepped along X. A constructor first fixes an orthonormal axis pair and the outline's
 * extreme points along both axes. LoadAttributes then overwrites the default spacings and edge
 * margins with values from the current attribute set. MakeFaBan uses all of this to cast scan
 * lines across the boundary, inset each inside span by the margins, and add the resulting entities
 * to the transaction.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CADDraw.Bases;
using CADDraw.Attributes;
using CADDraw.Tool;
using Strings;
using PlateAttributes = CADDraw.Attributes.EFaBan;

namespace CADDraw.Shape
{
	public class PlateShape : ShapeBase
	{
		/// <summary>
		/// Set by LoadAttributes; its Repeats is the step between lines that run along axisX, and
		/// its FirstValue is substituted into margin formulas.
		/// </summary>
		public PartSpec JointX;

		public PartSpec JointY;

		/// <summary>
		/// Offset along axisY from minYPoint to the first axisX-parallel line, and from maxYPoint
		/// to the optional last one; defaults to 70.
		/// </summary>
		public int SpacingX;

		public int SpacingY;

		public int MarginXStart;

		/// <summary>
		/// Margins are cut from each end of every inside span: the X pair on lines along axisX, the
		/// Y pair on lines along axisY.
		/// </summary>
		public int MarginXEnd;

		public int MarginYStart;

		public int MarginYEnd;

		public string ZGroove;

		public string YGroove;

		/// <summary>
		/// After construction, axisX and axisY are unit vectors at right angles, and axisX is the
		/// one within 45 degrees of world X.
		/// </summary>
		private Vector2d axisX;

		private Vector2d axisY;

		/// <summary>
		/// Vertex positions of the plate; for a circle, the four points at the ends of its
		/// horizontal and vertical diameters.
		/// </summary>
		private Point2dCollection outline;

		/// <summary>
		/// Closed entity that every scan line in MakeFaBan is intersected with.
		/// </summary>
		private Entity boundary;

		/// <summary>
		/// The outline points with the largest and smallest projection onto axisX and axisY;
		/// MakeFaBan starts and stops stepping at them and sizes scan lines from their distances.
		/// </summary>
		private Point2d maxXPoint;

		private Point2d maxYPoint;

		private Point2d minXPoint;

		private Point2d minYPoint;

		/// <summary>
		/// Needs at least two points, because the first edge defines axisX; the points are taken in
		/// order as a closed outline.
		/// </summary>
		public PlateShape(Point3dCollection pts)
		{
			this.SpacingX = 70;
			this.SpacingY = 70;
			this.MarginXStart = 50;
			this.MarginXEnd = 50;
			this.MarginYStart = 50;
			this.MarginYEnd = 50;
			this.ZGroove = "";
			this.YGroove = "";
			this.axisX = Vector2d.XAxis;
			this.axisY = Vector2d.YAxis;
			this.outline = new Point2dCollection();
			this.ShapeType = EbBaoLuo.Fa_Ban;
			for (int i = 0; i < pts.Count; i++)
			{
				this.outline.Add(pts[i].ToPoint2d());
			}
			this.axisX = (this.outline[1] - this.outline[0]).GetNormal();
			int num = 1;
			// With a second edge, its direction gives the turning side; with only two points axisY
			// stays world Y.
			if (this.outline.Count > 2)
			{
				this.axisY = (this.outline[2] - this.outline[1]).GetNormal();
			}
			// The sign of the 2D cross product tells whether the second edge turns left (positive)
			// or right (negative) of the first.
			if (this.axisX.X * this.axisY.Y - this.axisY.X * this.axisX.Y < 0.0)
			{
				num = -1;
			}
			// axisY is rebuilt as an exact 90-degree rotation of axisX toward that side, so the
			// pair is orthonormal even when the outline's corners are not square.
			this.axisY = this.axisX.RotateBy(1.5707963267948966 * (double)num);
			double angleTo = this.axisX.GetAngleTo(Vector2d.XAxis);
			// GetAngleTo gives an unsigned angle, so 45 to 135 degrees means axisX runs closer to
			// vertical; e.g. a first edge along (0,1) gives 90 degrees and the axes are swapped,
			// leaving axisX the more horizontal one.
			if (angleTo > 0.7853981633974483 && angleTo < 2.356194490192345)
			{
				Vector2d vector2d = this.axisY;
				this.axisY = this.axisX;
				this.axisX = vector2d;
			}
			// Projections (dot products) of the first vertex start the running maximum and minimum
			// on each axis: num2/num3 for axisX, num4/num5 for axisY.
			double num2 = this.outline[0].X * this.axisX.X + this.outline[0].Y * this.axisX.Y;
			double num3 = this.outline[0].X * this.axisX.X + this.outline[0].Y * this.axisX.Y;
			double num4 = this.outline[0].X * this.axisY.X + this.outline[0].Y * this.axisY.Y;
			double num5 = this.outline[0].X * this.axisY.X + this.outline[0].Y * this.axisY.Y;
			this.minYPoint = this.outline[0];
			this.maxYPoint = this.outline[0];
			this.minXPoint = this.outline[0];
			this.maxXPoint = this.outline[0];
			for (int j = 1; j < this.outline.Count; j++)
			{
				double num6 = this.outline[j].X * this.axisX.X + this.outline[j].Y * this.axisX.Y;
				double num7 = this.outline[j].X * this.axisY.X + this.outline[j].Y * this.axisY.Y;
				// The else-if is enough: a projection above the running maximum can never also be
				// below the running minimum.
				if (num6 > num2)
				{
					this.maxXPoint = this.outline[j];
					num2 = num6;
				}
				else if (num6 < num3)
				{
					this.minXPoint = this.outline[j];
					num3 = num6;
				}
				if (num7 > num4)
				{
					this.maxYPoint = this.outline[j];
					num4 = num7;
				}
				else if (num7 < num5)
				{
					this.minYPoint = this.outline[j];
					num5 = num7;
				}
			}
			// The boundary is closed here, so IntersectWith also sees the segment from the last
			// point back to the first.
			Polyline polyline = new Polyline();
			for (int k = 0; k < this.outline.Count; k++)
			{
				polyline.AddVertexAt(k, this.outline[k], 0.0, 1.0, 1.0);
			}
			polyline.Closed = true;
			this.boundary = polyline;
		}

		/// <summary>
		/// Uses the edge from vertex index to index+1 as the X direction, so index+1 must be a
		/// valid vertex of p; pt picks which way along that edge axisX points.
		/// </summary>
		public PlateShape(Polyline p, int index, Point2d pt)
		{
			this.SpacingX = 70;
			this.SpacingY = 70;
			this.MarginXStart = 50;
			this.MarginXEnd = 50;
			this.MarginYStart = 50;
			this.MarginYEnd = 50;
			this.ZGroove = "";
			this.YGroove = "";
			this.axisX = Vector2d.XAxis;
			this.axisY = Vector2d.YAxis;
			this.outline = new Point2dCollection();
			this.ShapeType = EbBaoLuo.Fa_Ban;
			Polyline polyline = new Polyline();
			// Only vertex positions are copied into a new closed polyline, with zero bulge and
			// widths; p itself is never intersected.
			for (int i = 0; i < p.NumberOfVertices; i++)
			{
				this.outline.Add(p.GetPoint2dAt(i));
				polyline.AddVertexAt(i, p.GetPoint2dAt(i), 0.0, 0.0, 0.0);
			}
			polyline.Closed = true;
			this.boundary = polyline;
			// axisX points from the edge end nearer pt toward the farther one; e.g. with pt beside
			// vertex index, the distance to index is smaller, so axisX = outline[index+1] -
			// outline[index].
			if (pt.GetDistanceTo(this.outline[index]) > pt.GetDistanceTo(this.outline[index + 1]))
			{
				this.axisX = (this.outline[index] - this.outline[index + 1]).GetNormal();
			}
			else
			{
				this.axisX = (this.outline[index + 1] - this.outline[index]).GetNormal();
			}
			int num = 1;
			// The next edge, if it exists, only decides the side axisY is rotated to; otherwise
			// axisY stays world Y before that rotation.
			if (this.outline.Count > index + 2)
			{
				this.axisY = (this.outline[index + 2] - this.outline[index + 1]).GetNormal();
			}
			if (this.axisX.X * this.axisY.Y - this.axisY.X * this.axisX.Y < 0.0)
			{
				num = -1;
			}
			this.axisY = this.axisX.RotateBy(1.5707963267948966 * (double)num);
			double angleTo = this.axisX.GetAngleTo(Vector2d.XAxis);
			if (angleTo > 0.7853981633974483 && angleTo < 2.356194490192345)
			{
				Vector2d vector2d = this.axisY;
				this.axisY = this.axisX;
				this.axisX = vector2d;
			}
			double num2 = this.outline[0].X * this.axisX.X + this.outline[0].Y * this.axisX.Y;
			double num3 = this.outline[0].X * this.axisX.X + this.outline[0].Y * this.axisX.Y;
			double num4 = this.outline[0].X * this.axisY.X + this.outline[0].Y * this.axisY.Y;
			double num5 = this.outline[0].X * this.axisY.X + this.outline[0].Y * this.axisY.Y;
			this.minYPoint = this.outline[0];
			this.maxYPoint = this.outline[0];
			this.minXPoint = this.outline[0];
			this.maxXPoint = this.outline[0];
			for (int j = 0; j < polyline.NumberOfVertices; j++)
			{
				double num6 = polyline.GetPoint2dAt(j).X * this.axisX.X + polyline.GetPoint2dAt(j).Y * this.axisX.Y;
				double num7 = polyline.GetPoint2dAt(j).X * this.axisY.X + polyline.GetPoint2dAt(j).Y * this.axisY.Y;
				if (num6 > num2)
				{
					this.maxXPoint = polyline.GetPoint2dAt(j);
					num2 = num6;
				}
				else if (num6 < num3)
				{
					this.minXPoint = polyline.GetPoint2dAt(j);
					num3 = num6;
				}
				if (num7 > num4)
				{
					this.maxYPoint = polyline.GetPoint2dAt(j);
					num4 = num7;
				}
				else if (num7 < num5)
				{
					this.minYPoint = polyline.GetPoint2dAt(j);
					num5 = num7;
				}
				if (polyline.GetBulgeAt(j) != 0.0)
				{
					Point2d point2d = Tools.MidArcPoint(polyline.GetPoint3dAt(j), polyline.GetPoint3dAt((j + 1) % polyline.NumberOfVertices), polyline.GetBulgeAt(j)).ToPoint2d();
					num6 = point2d.X * this.axisX.X + point2d.Y * this.axisX.Y;
					num7 = point2d.X * this.axisY.X + point2d.Y * this.axisY.Y;
					if (num6 > num2)
					{
						this.maxXPoint = point2d;
						num2 = num6;
					}
					else if (num6 < num3)
					{
						this.minXPoint = point2d;
						num3 = num6;
					}
					if (num7 > num4)
					{
						this.maxYPoint = point2d;
						num4 = num7;
					}
					else if (num7 < num5)
					{
						this.minYPoint = point2d;
						num5 = num7;
					}
				}
			}
		}

		/// <summary>
		/// A circle keeps the world axes; its extremes are the ends of the horizontal and vertical
		/// diameters, and the circle itself is the boundary.
		/// </summary>
		public PlateShape(Circle p)
		{
			this.SpacingX = 70;
			this.SpacingY = 70;
			this.MarginXStart = 50;
			this.MarginXEnd = 50;
			this.MarginYStart = 50;
			this.MarginYEnd = 50;
			this.ZGroove = "";
			this.YGroove = "";
			this.axisX = Vector2d.XAxis;
			this.axisY = Vector2d.YAxis;
			this.outline = new Point2dCollection();
			this.ShapeType = EbBaoLuo.Fa_Ban;
			this.boundary = p;
			this.axisX = Vector2d.XAxis;
			this.axisY = Vector2d.YAxis;
			// Order is +X, -X, +Y, -Y; the loop below makes these maxX, minX, maxY and minY,
			// because every other point ties with the center on the axis being compared.
			this.outline.Add((p.Center + this.axisX.ToVector3d() * p.Radius).ToPoint2d());
			this.outline.Add((p.Center + -this.axisX.ToVector3d() * p.Radius).ToPoint2d());
			this.outline.Add((p.Center + this.axisY.ToVector3d() * p.Radius).ToPoint2d());
			this.outline.Add((p.Center + -this.axisY.ToVector3d() * p.Radius).ToPoint2d());
			double num = this.outline[0].X * this.axisX.X + this.outline[0].Y * this.axisX.Y;
			double num2 = this.outline[0].X * this.axisX.X + this.outline[0].Y * this.axisX.Y;
			double num3 = this.outline[0].X * this.axisY.X + this.outline[0].Y * this.axisY.Y;
			double num4 = this.outline[0].X * this.axisY.X + this.outline[0].Y * this.axisY.Y;
			this.minYPoint = this.outline[0];
			this.maxYPoint = this.outline[0];
			this.minXPoint = this.outline[0];
			this.maxXPoint = this.outline[0];
			for (int i = 1; i < this.outline.Count; i++)
			{
				double num5 = this.outline[i].X * this.axisX.X + this.outline[i].Y * this.axisX.Y;
				double num6 = this.outline[i].X * this.axisY.X + this.outline[i].Y * this.axisY.Y;
				if (num5 > num)
				{
					this.maxXPoint = this.outline[i];
					num = num5;
				}
				else if (num5 < num2)
				{
					this.minXPoint = this.outline[i];
					num2 = num5;
				}
				if (num6 > num3)
				{
					this.maxYPoint = this.outline[i];
					num3 = num6;
				}
				else if (num6 < num4)
				{
					this.minYPoint = this.outline[i];
					num4 = num6;
				}
			}
		}

		/// <summary>
		/// Overwrites the joint specs, spacings, margins and grooves from PlateAttributes.Current,
		/// leaving each default in place when its text is empty or matches no pattern. Must run
		/// before MakeFaBan so the joint specs it steps by are set.
		/// </summary>
		internal void LoadAttributes()
		{
			// A joint spec is taken only when the text is non-empty and contains the marker
			// string; otherwise JointX keeps its previous value.
			if (PlateAttributes.Current.JBZJ_FB_X != "" && PlateAttributes.Current.JBZJ_FB_X.Contains(StringTable.Get(9606)))
			{
				this.JointX = (PartSpec)PlateAttributes.Current.JBZJ_FB_X;
			}
			if (PlateAttributes.Current.JBZJ_FB_Y != "" && PlateAttributes.Current.JBZJ_FB_Y.Contains(StringTable.Get(9612)))
			{
				this.JointY = (PartSpec)PlateAttributes.Current.JBZJ_FB_Y;
			}
			// Two pattern cases: the first parses one integer used for both spacings; the second
			// replaces a token with each direction's joint Repeats and evaluates the text with
			// Tools.CalcByJs, truncating the result to int.
			if (Regex.IsMatch(PlateAttributes.Current.QBJ_FB, StringTable.Get(9618)))
			{
				this.SpacingX = int.Parse(PlateAttributes.Current.QBJ_FB);
				this.SpacingY = int.Parse(PlateAttributes.Current.QBJ_FB);
			}
			else if (Regex.IsMatch(PlateAttributes.Current.QBJ_FB, StringTable.Get(9632)))
			{
				// This branch reads JointX and JointY, so both must already hold values; that is
				// why the joint specs are loaded first.
				this.SpacingX = (int)Tools.CalcByJs(Regex.Replace(PlateAttributes.Current.QBJ_FB, StringTable.Get(9666), string.Concat(this.JointX.Repeats)));
				this.SpacingY = (int)Tools.CalcByJs(Regex.Replace(PlateAttributes.Current.QBJ_FB, StringTable.Get(9682), string.Concat(this.JointY.Repeats)));
			}
			if (PlateAttributes.Current.BHC_FB != "")
			{
				if (Regex.IsMatch(PlateAttributes.Current.BHC_FB, StringTable.Get(9698)))
				{
					// A single value sets all four margins at once.
					this.MarginXStart = (this.MarginXEnd = (this.MarginYStart = (this.MarginYEnd = int.Parse(PlateAttributes.Current.BHC_FB))));
				}
				else if (Regex.IsMatch(PlateAttributes.Current.BHC_FB, StringTable.Get(9718)))
				{
					// Comma form: the part before the comma gives both start margins, the part
					// after gives both end margins, each evaluated once with JointX.FirstValue and
					// once with JointY.FirstValue substituted.
					string[] array = PlateAttributes.Current.BHC_FB.Split(new char[]
					{
						','
					});
					this.MarginXStart = (int)Tools.CalcByJs(array[0].Replace(StringTable.Get(9772), string.Concat(this.JointX.FirstValue)));
					this.MarginXEnd = (int)Tools.CalcByJs(array[1].Replace(StringTable.Get(9778), string.Concat(this.JointX.FirstValue)));
					this.MarginYStart = (int)Tools.CalcByJs(array[0].Replace(StringTable.Get(9784), string.Concat(this.JointY.FirstValue)));
					this.MarginYEnd = (int)Tools.CalcByJs(array[1].Replace(StringTable.Get(9790), string.Concat(this.JointY.FirstValue)));
				}
				else if (Regex.IsMatch(PlateAttributes.Current.BHC_FB, StringTable.Get(9796)))
				{
					// Formula without a comma: one expression gives the start and end margins,
					// evaluated per direction with that direction's FirstValue.
					this.MarginXStart = (this.MarginXEnd = (int)Tools.CalcByJs(PlateAttributes.Current.BHC_FB.Replace(StringTable.Get(9820), string.Concat(this.JointX.FirstValue))));
					this.MarginYStart = (this.MarginYEnd = (int)Tools.CalcByJs(PlateAttributes.Current.BHC_FB.Replace(StringTable.Get(9826), string.Concat(this.JointY.FirstValue))));
				}
			}
			if (PlateAttributes.Current.ZWG_FB != "")
			{
				this.ZGroove = PlateAttributes.Current.ZWG_FB;
			}
			if (PlateAttributes.Current.YWG_FB != "")
			{
				this.YGroove = PlateAttributes.Current.YWG_FB;
			}
		}

		/// <summary>
		/// Draws the axisX-parallel lines first, then the axisY-parallel ones, adding each through
		/// tr. Both passes repeat one scheme: start SpacingX (or SpacingY) in from the minimum
		/// extreme, step by the joint's Repeats while more than Repeats plus spacing remains before
		/// the maximum extreme, then handle the remaining gap. Example: extremes at 0 and 1000 on
		/// axisY, SpacingX 70, Repeats 200 puts lines at 70, 270, 470, 670; at 870 the gap is 130,
		/// so one more line goes there, and with Gssr at 0.25 (70 + 50 &lt; 130) a last line goes
		/// at 930.
		/// </summary>
		public void MakeFaBan(Transaction tr)
		{
			Point2d point2d = this.minYPoint;
			Point2d point2d2 = this.maxYPoint;
			point2d += this.axisY * (double)this.SpacingX;
			// num is the signed distance along axisY from the current position to maxYPoint; it
			// stays negative while the position is short of the far extreme.
			double num = (point2d - point2d2).X * this.axisY.X + (point2d - point2d2).Y * this.axisY.Y;
			// Termination relies on Repeats being positive; each step adds Repeats, and the
			// condition leaves num below -SpacingX afterwards, so the position never passes
			// maxYPoint inside the loop.
			while (Math.Abs(num) > (double)(this.JointX.Repeats + this.SpacingX))
			{
				// The scan line runs through the current position along axisX, reaching twice the
				// distance between the X extremes each way, so it spans the whole outline.
				Line line = new Line((point2d + this.axisX * (this.maxXPoint - this.minXPoint).Length * 2.0).ToPoint3d(), (point2d + -this.axisX * (this.maxXPoint - this.minXPoint).Length * 2.0).ToPoint3d());
				Point3dCollection point3dCollection = new Point3dCollection();
				this.boundary.IntersectWith(line, Intersect.ExtendBoth, point3dCollection, new IntPtr(0), new IntPtr(0));
				// Only an even count above one is used, since points then pair up as entering and
				// leaving the outline; a line that just touches a corner or gives an odd count is
				// skipped.
				if (point3dCollection.Count > 1 && point3dCollection.Count % 2 == 0)
				{
					if (point3dCollection.Count > 2)
					{
						// This pairwise swap puts the point farthest back along axisX first each
						// round, so the points end up ordered along axisX and neighbours (k, k+1)
						// bound spans inside the outline.
						for (int i = 0; i < point3dCollection.Count; i++)
						{
							for (int j = i + 1; j < point3dCollection.Count; j++)
							{
								if ((point3dCollection[j] - point3dCollection[i]).GetNormal().GetAngleTo(this.axisX.ToVector3d()) > 1.5707963267948966)
								{
									Point3d point3d = point3dCollection[i];
									point3dCollection[i] = point3dCollection[j];
									point3dCollection[j] = point3d;
								}
							}
						}
					}
					for (int k = 0; k < point3dCollection.Count; k += 2)
					{
						// vector3d points from the later point back to the earlier one, so moving
						// by its negative advances point k inward by MarginXStart and moving by it
						// pulls point k+1 inward by MarginXEnd; spans shorter than both margins
						// together are dropped.
						Vector3d vector3d = point3dCollection[k] - point3dCollection[k + 1];
						if (vector3d.Length >= (double)(this.MarginXEnd + this.MarginXStart))
						{
							Line line2 = new Line(point3dCollection[k].Add(-vector3d.GetNormal() * (double)this.MarginXStart), point3dCollection[k + 1].Add(vector3d.GetNormal() * (double)this.MarginXEnd));
							// Endpoints are reordered so the start has the smaller world X,
							// whatever the axis direction.
							if (line2.StartPoint.X > line2.EndPoint.X)
							{
								Point3d startPoint = line2.StartPoint;
								line2.StartPoint = line2.EndPoint;
								line2.EndPoint = startPoint;
							}
							line2.Color = Autodesk.AutoCAD.Colors.Color.FromColor(System.Drawing.Color.Red);
							FaBan_Line faBan_Line = new FaBan_Line(line2);
							// Direction flag 0 marks a line along axisX; only a non-null result of
							// SaveToLine is added, on the X layer.
							faBan_Line.LoadFromPlate(this, 0);
							if (faBan_Line.SaveToLine() != null)
							{
								Tools.AddEntity(tr, faBan_Line.SaveToLine(), AutoDraw.LayerName_FB_X);
							}
							line2.Dispose();
						}
					}
				}
				// Advances one joint Repeats along axisY and recomputes the remaining signed
				// distance.
				point2d += this.axisY * (double)this.JointX.Repeats;
				num = (point2d - point2d2).X * this.axisY.X + (point2d - point2d2).Y * this.axisY.Y;
				line.Dispose();
			}
			// A leftover gap of at least SpacingX gets one more line at the current position.
			if (Math.Abs(num) >= (double)this.SpacingX)
			{
				Line line3 = new Line((point2d + this.axisX * (this.maxXPoint - this.minXPoint).Length * 2.0).ToPoint3d(), (point2d + -this.axisX * (this.maxXPoint - this.minXPoint).Length * 2.0).ToPoint3d());
				Point3dCollection point3dCollection2 = new Point3dCollection();
				this.boundary.IntersectWith(line3, Intersect.ExtendBoth, point3dCollection2, new IntPtr(0), new IntPtr(0));
				if (point3dCollection2.Count > 1 && point3dCollection2.Count % 2 == 0)
				{
					if (point3dCollection2.Count > 2)
					{
						for (int l = 0; l < point3dCollection2.Count; l++)
						{
							for (int m = l + 1; m < point3dCollection2.Count; m++)
							{
								if ((point3dCollection2[m] - point3dCollection2[l]).GetNormal().GetAngleTo(this.axisX.ToVector3d()) > 1.5707963267948966)
								{
									Point3d point3d2 = point3dCollection2[l];
									point3dCollection2[l] = point3dCollection2[m];
									point3dCollection2[m] = point3d2;
								}
							}
						}
					}
					for (int n = 0; n < point3dCollection2.Count; n += 2)
					{
						Vector3d vector3d2 = point3dCollection2[n] - point3dCollection2[n + 1];
						if (vector3d2.Length >= (double)(this.MarginXEnd + this.MarginXStart))
						{
							Line line4 = new Line(point3dCollection2[n].Add(-vector3d2.GetNormal() * (double)this.MarginXStart), point3dCollection2[n + 1].Add(vector3d2.GetNormal() * (double)this.MarginXEnd));
							if (line4.StartPoint.X > line4.EndPoint.X)
							{
								Point3d startPoint = line4.StartPoint;
								line4.StartPoint = line4.EndPoint;
								line4.EndPoint = startPoint;
							}
							line4.Color = Autodesk.AutoCAD.Colors.Color.FromColor(System.Drawing.Color.Red);
							FaBan_Line faBan_Line2 = new FaBan_Line(line4);
							faBan_Line2.LoadFromPlate(this, 0);
							if (faBan_Line2.SaveToLine() != null)
							{
								Tools.AddEntity(tr, faBan_Line2.SaveToLine(), AutoDraw.LayerName_FB_X);
							}
							line4.Dispose();
						}
					}
				}
				// If the gap still exceeds SpacingX plus Gssr times Repeats, a last line is also
				// placed SpacingX short of maxYPoint, mirroring the starting offset.
				if (Math.Abs(num) > (double)this.SpacingX + EMenu.Current.Gssr * (double)this.JointX.Repeats)
				{
					point2d = point2d2 + -this.axisY * (double)this.SpacingX;
					line3 = new Line((point2d + this.axisX * (this.maxXPoint - this.minXPoint).Length * 2.0).ToPoint3d(), (point2d + -this.axisX * (this.maxXPoint - this.minXPoint).Length * 2.0).ToPoint3d());
					point3dCollection2 = new Point3dCollection();
					this.boundary.IntersectWith(line3, Intersect.ExtendBoth, point3dCollection2, new IntPtr(0), new IntPtr(0));
					if (point3dCollection2.Count > 1 && point3dCollection2.Count % 2 == 0)
					{
						if (point3dCollection2.Count > 2)
						{
							for (int num2 = 0; num2 < point3dCollection2.Count; num2++)
							{
								for (int num3 = num2 + 1; num3 < point3dCollection2.Count; num3++)
								{
									if ((point3dCollection2[num3] - point3dCollection2[num2]).GetNormal().GetAngleTo(this.axisX.ToVector3d()) > 1.5707963267948966)
									{
										Point3d point3d3 = point3dCollection2[num2];
										point3dCollection2[num2] = point3dCollection2[num3];
										point3dCollection2[num3] = point3d3;
									}
								}
							}
						}
						int num4 = 0;
						while (num4 < point3dCollection2.Count)
						{
							Vector3d vector3d3 = point3dCollection2[num4] - point3dCollection2[num4 + 1];
							if (vector3d3.Length >= (double)(this.MarginXEnd + this.MarginXStart))
							{
								vector3d3 = vector3d3.GetNormal();
								Line line5 = new Line(point3dCollection2[num4].Add(-vector3d3 * (double)this.MarginXStart), point3dCollection2[num4 + 1].Add(vector3d3 * (double)this.MarginXEnd));
								if (line5.StartPoint.X > line5.EndPoint.X)
								{
									Point3d startPoint = line5.StartPoint;
									line5.StartPoint = line5.EndPoint;
									line5.EndPoint = startPoint;
								}
								line5.Color = Autodesk.AutoCAD.Colors.Color.FromColor(System.Drawing.Color.Red);
								FaBan_Line faBan_Line3 = new FaBan_Line(line5);
								faBan_Line3.LoadFromPlate(this, 0);
								if (faBan_Line3.SaveToLine() != null)
								{
									Tools.AddEntity(tr, faBan_Line3.SaveToLine(), AutoDraw.LayerName_FB_X);
								}
								line5.Dispose();
							}
							num4 += 2;
						}
					}
				}
				line3.Dispose();
			}
			// The second pass swaps roles: it steps along axisX from minXPoint toward maxXPoint by
			// JointY.Repeats and SpacingY, casting lines along axisY.
			point2d = this.minXPoint;
			point2d2 = this.maxXPoint;
			point2d += this.axisX * (double)this.SpacingY;
			num = (point2d - point2d2).X * this.axisX.X + (point2d - point2d2).Y * this.axisX.Y;
			while (Math.Abs(num) > (double)(this.JointY.Repeats + this.SpacingY))
			{
				// Scan lines here reach twice the distance between the Y extremes each way along
				// axisY.
				Line line6 = new Line((point2d + this.axisY * (this.maxYPoint - this.minYPoint).Length * 2.0).ToPoint3d(), (point2d + -this.axisY * (this.maxYPoint - this.minYPoint).Length * 2.0).ToPoint3d());
				Point3dCollection point3dCollection3 = new Point3dCollection();
				this.boundary.IntersectWith(line6, Intersect.ExtendBoth, point3dCollection3, new IntPtr(0), new IntPtr(0));
				if (point3dCollection3.Count > 1 && point3dCollection3.Count % 2 == 0)
				{
					if (point3dCollection3.Count > 2)
					{
						for (int num5 = 0; num5 < point3dCollection3.Count; num5++)
						{
							for (int num6 = num5 + 1; num6 < point3dCollection3.Count; num6++)
							{
								// Intersection points are ordered along axisY, so each pair again
								// bounds an inside span.
								if ((point3dCollection3[num6] - point3dCollection3[num5]).GetNormal().GetAngleTo(this.axisY.ToVector3d()) > 1.5707963267948966)
								{
									Point3d point3d4 = point3dCollection3[num5];
									point3dCollection3[num5] = point3dCollection3[num6];
									point3dCollection3[num6] = point3d4;
								}
							}
						}
					}
					for (int num7 = 0; num7 < point3dCollection3.Count; num7 += 2)
					{
						Vector3d vector3d4 = point3dCollection3[num7] - point3dCollection3[num7 + 1];
						// Spans are inset by the Y margins and dropped when shorter than both
						// together.
						if (vector3d4.Length >= (double)(this.MarginYStart + this.MarginYEnd))
						{
							vector3d4 = vector3d4.GetNormal();
							Line line7 = new Line(point3dCollection3[num7].Add(-vector3d4 * (double)this.MarginYStart), point3dCollection3[num7 + 1].Add(vector3d4 * (double)this.MarginYEnd));
							// These lines are ordered by world Y instead of X.
							if (line7.StartPoint.Y > line7.EndPoint.Y)
							{
								Point3d startPoint = line7.StartPoint;
								line7.StartPoint = line7.EndPoint;
								line7.EndPoint = startPoint;
							}
							line7.Color = Autodesk.AutoCAD.Colors.Color.FromColor(System.Drawing.Color.Red);
							FaBan_Line faBan_Line4 = new FaBan_Line(line7);
							// Direction flag 1 marks a line along axisY; results go to the Y
							// layer.
							faBan_Line4.LoadFromPlate(this, 1);
							if (faBan_Line4.SaveToLine() != null)
							{
								Tools.AddEntity(tr, faBan_Line4.SaveToLine(), AutoDraw.LayerName_FB_Y);
							}
							line7.Dispose();
						}
					}
				}
				// Advances one JointY.Repeats along axisX; the same positive-Repeats rule keeps
				// this loop finite.
				point2d += this.axisX * (double)this.JointY.Repeats;
				num = (point2d - point2d2).X * this.axisX.X + (point2d - point2d2).Y * this.axisX.Y;
				line6.Dispose();
			}
			// Same leftover handling as the first pass, using SpacingY.
			if (Math.Abs(num) >= (double)this.SpacingY)
			{
				Line line8 = new Line((point2d + this.axisY * (this.maxYPoint - this.minYPoint).Length * 2.0).ToPoint3d(), (point2d + -this.axisY * (this.maxYPoint - this.minYPoint).Length * 2.0).ToPoint3d());
				Point3dCollection point3dCollection4 = new Point3dCollection();
				this.boundary.IntersectWith(line8, Intersect.ExtendBoth, point3dCollection4, new IntPtr(0), new IntPtr(0));
				if (point3dCollection4.Count > 1 && point3dCollection4.Count % 2 == 0)
				{
					if (point3dCollection4.Count > 2)
					{
						for (int num8 = 0; num8 < point3dCollection4.Count; num8++)
						{
							for (int num9 = num8 + 1; num9 < point3dCollection4.Count; num9++)
							{
								if ((point3dCollection4[num9] - point3dCollection4[num8]).GetNormal().GetAngleTo(this.axisY.ToVector3d()) > 1.5707963267948966)
								{
									Point3d point3d5 = point3dCollection4[num8];
									point3dCollection4[num8] = point3dCollection4[num9];
									point3dCollection4[num9] = point3d5;
								}
							}
						}
					}
					for (int num10 = 0; num10 < point3dCollection4.Count; num10 += 2)
					{
						Vector3d vector3d5 = point3dCollection4[num10] - point3dCollection4[num10 + 1];
						if (vector3d5.Length >= (double)(this.MarginYStart + this.MarginYEnd))
						{
							vector3d5 = vector3d5.GetNormal();
							Line line9 = new Line(point3dCollection4[num10].Add(-vector3d5 * (double)this.MarginYStart), point3dCollection4[num10 + 1].Add(vector3d5 * (double)this.MarginYEnd));
							if (line9.StartPoint.Y > line9.EndPoint.Y)
							{
								Point3d startPoint = line9.StartPoint;
								line9.StartPoint = line9.EndPoint;
								line9.EndPoint = startPoint;
							}
							line9.Color = Autodesk.AutoCAD.Colors.Color.FromColor(System.Drawing.Color.Red);
							FaBan_Line faBan_Line5 = new FaBan_Line(line9);
							faBan_Line5.LoadFromPlate(this, 1);
							if (faBan_Line5.SaveToLine() != null)
							{
								Tools.AddEntity(tr, faBan_Line5.SaveToLine(), AutoDraw.LayerName_FB_Y);
							}
							line9.Dispose();
						}
					}
				}
				// The optional closing line sits SpacingY short of maxXPoint when the gap exceeds
				// SpacingY plus Gssr times JointY.Repeats.
				if (Math.Abs(num) > (double)this.SpacingY + EMenu.Current.Gssr * (double)this.JointY.Repeats)
				{
					point2d = point2d2 + -this.axisX * (double)this.SpacingY;
					line8 = new Line((point2d + this.axisY * (this.maxYPoint - this.minYPoint).Length * 2.0).ToPoint3d(), (point2d + -this.axisY * (this.maxYPoint - this.minYPoint).Length * 2.0).ToPoint3d());
					point3dCollection4 = new Point3dCollection();
					this.boundary.IntersectWith(line8, Intersect.ExtendBoth, point3dCollection4, new IntPtr(0), new IntPtr(0));
					if (point3dCollection4.Count > 1 && point3dCollection4.Count % 2 == 0)
					{
						if (point3dCollection4.Count > 2)
						{
							for (int num11 = 0; num11 < point3dCollection4.Count; num11++)
							{
								for (int num12 = num11 + 1; num12 < point3dCollection4.Count; num12++)
								{
									if ((point3dCollection4[num12] - point3dCollection4[num11]).GetNormal().GetAngleTo(this.axisY.ToVector3d()) > 1.5707963267948966)
									{
										Point3d point3d6 = point3dCollection4[num11];
										point3dCollection4[num11] = point3dCollection4[num12];
										point3dCollection4[num12] = point3d6;
									}
								}
							}
						}
						int num13 = 0;
						while (num13 < point3dCollection4.Count)
						{
							Vector3d vector3d6 = point3dCollection4[num13] - point3dCollection4[num13 + 1];
							if (vector3d6.Length >= (double)(this.MarginYStart + this.MarginYEnd))
							{
								vector3d6 = vector3d6.GetNormal();
								Line line10 = new Line(point3dCollection4[num13].Add(-vector3d6 * (double)this.MarginYStart), point3dCollection4[num13 + 1].Add(vector3d6 * (double)this.MarginYEnd));
								if (line10.StartPoint.Y > line10.EndPoint.Y)
								{
									Point3d startPoint = line10.StartPoint;
									line10.StartPoint = line10.EndPoint;
									line10.EndPoint = startPoint;
								}
								line10.Color = Autodesk.AutoCAD.Colors.Color.FromColor(System.Drawing.Color.Red);
								FaBan_Line faBan_Line6 = new FaBan_Line(line10);
								faBan_Line6.LoadFromPlate(this, 1);
								if (faBan_Line6.SaveToLine() != null)
								{
									Tools.AddEntity(tr, faBan_Line6.SaveToLine(), AutoDraw.LayerName_FB_Y);
								}
								line10.Dispose();
							}
							num13 += 2;
						}
					}
				}
				line8.Dispose();
			}
		}
	}
}
