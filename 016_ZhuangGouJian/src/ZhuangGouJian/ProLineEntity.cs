/*
 * Models a polyline drawing entity that carries a figure list. From that list it derives offset
 * polylines to draw, and section and path data for reports. The constructor or ReadData sets the
 * vertices, the label position and the figure list. RebuildOffsets turns the figure list into mark
 * points and one offset polyline per mark, and Draw and BuildSegments both rely on those two
 * arrays. BuildRebarData trims the entity's edges by the non-highlighted marks, then fills
 * hatchItems and rebarRows. OutBook sorts entities, groups those with equal figure lists and feeds
 * each group's data to ReportWriter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Routing;
using PointBuffers;
using Annotations;
using Markers;
using Reports;
using StringTable;
using DrawingDefaults;

namespace ZhuangGouJian
{
	public class ProLineEntity : Entity
	{
		private string name;
		private bool drawProjection;
		/// <summary>
		/// X and Y hold the text origin. Z stores the value exposed as Angle, so SetOrigin2d moves
		/// the text without changing its angle.
		/// </summary>
		private Point3d labelPosition;
		internal Point2d[] Points;
		internal CiviFigureList figureList;
		/// <summary>
		/// markPoints and offsetLines are parallel arrays: offsetLines[i] is Points offset by
		/// markPoints[i].Offset. A null offsetLines means both need rebuilding before use.
		/// </summary>
		private MarkPoint[] markPoints;
		private Point2d[][] offsetLines;
		/// <summary>
		/// hatchItems and rebarRows are null until BuildRebarData refills them, so report
		/// collection must call it first.
		/// </summary>
		internal List<PipeRun> hatchItems;
		internal List<PipeLabel> rebarRows;
		[EntityAttribute(Matching = true), Category("线条造型"), DisplayName("名称")]
		/// <summary>
		/// 线条名称
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			// Null, empty or whitespace-only input is ignored and the old name stays; other input
			// is stored trimmed.
			set
			{
				if (value != null)
					value = value.Trim();
				if (string.IsNullOrEmpty(value))
					return;
				name = value;
			}
		}
		[EntityAttribute(Matching = true), Category("线条造型"), DisplayName("数量")]
		/// <summary>
		/// 线条数量
		/// </summary>
		public int RebarCount
		{
			// ReportWriter receives this value with every takeoff and schedule item the entity
			// contributes.
			get;
			set;
		}
		[EntityAttribute(Matching = true), Category("线条造型"), DisplayName("锚固")]
		/// <summary>
		/// 线条锚固信息
		/// </summary>
		public string Anchorage
		{
			// Stored on figureList, so it needs a figure list assigned. BuildRebarData reads it as
			// "start,end" expressions.
			get
			{
				return figureList.Anchorage;
			}
			set
			{
				figureList.Anchorage = value;
			}
		}
		/// <summary>
		/// 绘制钢筋投影
		/// </summary>
		private bool GetDrawProjection()
		{
			return drawProjection;
		}
		/// <summary>
		/// 绘制钢筋投影
		/// </summary>
		private void SetDrawProjection(bool value)
		{
			drawProjection = value;
		}
		/// <summary>
		/// 绘制钢筋投影
		/// </summary>
		[EntityAttribute(Matching = true), Category("线条造型"), DisplayName("绘制钢筋投影"), TypeConverter(typeof(DrawConverter))]
		public string RebarOutlineOption
		{
			// Returns one of two resource strings, chosen by the projection flag.
			get
			{
				if (GetDrawProjection())
					return ResourceStrings.phdteOv8Jp(4540);
				return ResourceStrings.phdteOv8Jp(4548);
			}
			set
			{
				if (value != null)
					value = value.Trim();
				// Only the first standard value of DrawConverter turns projection on; any other
				// text, including null, turns it off.
				SetDrawProjection(value == DrawConverter.StandardValues[0]);
			}
		}
		internal Point2d GetOrigin2d()
		{
			return labelPosition.To2d();
		}
		internal void SetOrigin2d(Point2d value)
		{
			labelPosition.X = value.X;
			labelPosition.Y = value.Y;
		}
		[EntityAttribute(Matching = true), Category("线条造型"), DisplayName("字体角度")]
		public int Angle
		{
			get
			{
				// Reads Z back through RoundToOneDecimal, which returns an int here.
				return GeometryExtensions.GeometryHelpers.RoundToOneDecimal(labelPosition.Z);
			}
			set
			{
				labelPosition.Z = value;
			}
		}
		/// <summary>
		/// 无参构造
		/// </summary>
		public ProLineEntity()
		{
			name = ResourceStrings.phdteOv8Jp(4558);
			RebarCount = 1;
			drawProjection = true;
			labelPosition = default(Point3d);
			Points = null;
			figureList = null;
			markPoints = null;
			offsetLines = null;
			hatchItems = null;
			rebarRows = null;
			base.Color = System.Drawing.Color.Red;
			Layer = ResourceStrings.phdteOv8Jp(4568);
		}
		/// <summary>
		/// Needs at least two points, because the first segment sets the text angle and the label
		/// position. The name is cdata.Id with DrawingSettings.DefaultLabel removed.
		/// </summary>
		public ProLineEntity(System.Collections.Generic.IList<Point2d> pts, CiviFigureList cdata)
		{
			name = ResourceStrings.phdteOv8Jp(4580);
			RebarCount = 1;
			drawProjection = true;
			labelPosition = default(Point3d);
			Points = null;
			figureList = null;
			markPoints = null;
			offsetLines = null;
			hatchItems = null;
			rebarRows = null;
			base.Color = System.Drawing.Color.Red;
			Layer = ResourceStrings.phdteOv8Jp(4590);
			Points = pts.ToArray();
			name = cdata.Id.Replace(DrawingSettings.DefaultLabel, "");
			figureList = cdata;
			// For points (0,0) and (100,0) the unit vector is (1,0), and the label origin becomes
			// the midpoint (50,0).
			Vector2d vector = Points[1] - Points[0];
			vector = vector.Normal();
			Angle = (int)Overt.TODU((float)vector.Angle());
			SetOrigin2d(Points[1].Mid(Points[0]));
			RebuildOffsets(true);
		}

		/// <summary>
		/// With flag true, mark points are recomputed from figureList. With false the existing
		/// marks are kept and only their offset polylines are rebuilt from the current Points, as
		/// after a grip move.
		/// </summary>
		private void RebuildOffsets(bool flag = true)
		{
			if (flag)
				markPoints = MarkPoint.FromFigures(figureList);
			// Cleared so that Append starts a fresh array holding one polyline per mark, in mark
			// order.
			offsetLines = null;
			MarkPoint[] array = markPoints;
			for (int i = 0; i < array.Length; i++)
			{
				MarkPoint mark = array[i];
				Point2d[] value = Utility.OffsetPolyline(Points, mark.Offset, 1.0);
				GeometryExtensions.GeometryHelpers.Append(ref offsetLines, value);
			}
		}
		/// <summary>
		/// Rebuilds offsets lazily. The loop indexes offsetLines by mark index, so both arrays must
		/// come from the same rebuild.
		/// </summary>
		public override void Draw(Geometry g)
		{
			if (offsetLines == null)
				RebuildOffsets(true);
			for (int i = 0; i < markPoints.Length; i++)
			{
				// When projection drawing is off, highlighted marks are hidden and only the plain
				// ones are drawn.
				if (!GetDrawProjection() && markPoints[i].IsHighlighted)
					continue;
				g.SetColor(markPoints[i].GetColor());

				g.DrawPolyline(offsetLines[i], markPoints[i].GetWidth(), false);
			}
			g.SetColor(base.Color);
			// The outline itself is drawn in the entity colour at width 3, over the offset lines.
			g.DrawPolyline(Points, 3, false);//绘制轮廓
			g.EditText(new object[] { name });
			g.DrawString(name, GetOrigin2d().To3d(), 200, Overt.TOHU((float)Angle), 0.7, 1);
		}
		public override void GetGripPoints(List<Grip> grips)
		{
			// Grip data -1 marks the text origin. Every other grip carries the index of its vertex
			// in Points.
			grips.Add(new Grip(labelPosition.To2d(), -1));//编辑文字的点

			for (int i = 0; i < Points.Length; i++)
			{
				grips.Add(new Grip(Points[i], i));
			}
		}
		//编辑线段角点，文字点
		public override void MoveGripPoints(Grip g, Vector3d offset)
		{
			// A -1 grip only moves the label. Otherwise the vertex is replaced and the polyline is
			// simplified.
			Point2d point = (g.Point + offset).To2d();
			int num = (int)g.Data;
			if (num == -1)
			{
				SetOrigin2d(point);
				return;
			}

			Points[num] = point;
			// Removing collinear vertices can shorten the array, so vertex indices held by earlier
			// grips may no longer match.
			Points = GeometryExtensions.GeometryHelpers.SimplifyCollinear(Points, true);
			if (g.entity.Equals(this))
				RebuildOffsets(false);
		}

		/// <summary>
		/// Goes through the Name setter, so blank text keeps the old name while still reporting the
		/// input as handled.
		/// </summary>
		public override bool ReceiveInput(string txt, object data)
		{
			Name = txt;
			return true;
		}
		public override bool DoubleClickEdit(DoubleClickEntity e)
		{
			// The dialog edits a copy. Only OK replaces figureList, again with a copy, and
			// recomputes the marks; cancel leaves the entity unchanged.
			AirNode airNode = new AirNode(figureList.CopyFigure());
			if (airNode.ShowDialog() == DialogResult.OK)
			{
				figureList = airNode.CurrentFigureSet.CopyFigure();
				RebuildOffsets(true);
			}
			return true;
		}
		/// <summary>
		/// Transforms every vertex and the label position, then recomputes marks and offsets from
		/// the figure list.
		/// </summary>
		public override void Transform(Matrax3d m)
		{
			for (int i = 0; i < Points.Length; i++)
			{
				Points[i] = Points[i].Transform(m);
			}
			this.labelPosition = this.labelPosition.Transform(m);
			this.RebuildOffsets(true);
		}

		/// <summary>
		/// The base entity data is written first; ReadFiele reads in the same order.
		/// </summary>
		public override void WriteFiele(SnowFile f)
		{
			base.WriteFiele(f);
			WriteData(f);
		}
		public override void ReadFiele(SnowFile f)
		{
			base.ReadFiele(f);
			ReadData(f);
		}
		/// <summary>
		/// Sort key for OutBook: the regex comes from a resource string and the number from its
		/// named group. A name that does not match returns int.MaxValue, so it sorts last.
		/// </summary>
		internal int GetSortNumber()
		{
			Regex regex = new Regex(ResourceStrings.phdteOv8Jp(4602));
			if (!regex.IsMatch(Name))
				return 2147483647;
			Match match = regex.Match(Name);
			return int.Parse(match.Groups[ResourceStrings.phdteOv8Jp(4628)].Value);
		}

		/// <summary>
		/// The leading format byte is 2. ReadData uses it to decide which trailing fields exist, so
		/// new fields must be appended and the byte raised.
		/// </summary>
		private void WriteData(FStream a)
		{
			((ArrayStream)a).WriteByte((byte)2);
			figureList.WriteFile(a);
			a.WritePoint2dArray(Points);
			a.WriteText(name, DrawingSettings.TextEncoding);
			a.WriteBool(GetDrawProjection());
			a.WritePoint3d(labelPosition);
			a.WriteInt32(RebarCount);
		}

		/// <summary>
		/// Format 0 has no stored label position. Format 1 adds it, and format 2 also adds the
		/// count.
		/// </summary>
		private void ReadData(FStream a)
		{
			int num = ((ArrayStream)a).ReadByte();
			figureList = new CiviFigureList(null);
			figureList.ReadFile(a);
			Points = a.ReadPoint2dArray();
			name = a.ReadText(DrawingSettings.TextEncoding);
			SetDrawProjection(a.ReadBool());
			// Keeps the figure list's Id in step with the stored name.
			figureList.Id = name;
			if (num > 0)
				labelPosition = a.ReadPoint3d();
			// Older files keep the default of 1.
			if (num > 1)
				RebarCount = a.ReadInt32();
			// For format 0 the angle and label origin are derived from the first segment, just as
			// the constructor does.
			if (num == 0)
			{
				Vector2d vector = Points[1] - Points[0];
				vector = vector.Normal();
				Angle = (int)Overt.TODU((float)vector.Angle());
				SetOrigin2d(Points[1].Mid(Points[0]));
			}
		}
		/// <summary>
		/// Moves the polyline so its first vertex sits at the origin and makes one segment per
		/// edge. Each segment is then trimmed to the span of every non-highlighted mark's offset
		/// edge that is parallel to it.
		/// </summary>
		private List<OffsetSegment> BuildSegments()
		{
			Vector2d shift = new Vector2d(-Points[0].X, -Points[0].Y);
			List<Point2d> local = Points.Select(p => p + shift).ToList();
			List<OffsetSegment> segments = new List<OffsetSegment>();
			if (offsetLines == null)
				RebuildOffsets(true);
			for (int i = 0; i < local.Count - 1; i++)
			{
				segments.Add(new OffsetSegment(local[i], local[i + 1]));
			}
			for (int m = 0; m < markPoints.Length; m++)
			{
				if (markPoints[m].IsHighlighted)
					continue;
				Point2d[] offset = Utility.OffsetPolyline(local, markPoints[m].Offset, 1.0);
				OffsetSegment first = new OffsetSegment(offset[0], offset[1]);
				// If the first offset edge is not parallel to the first segment, offset edges are
				// paired with segment k through index k-1, and segment 0 is left untrimmed.
				int skip = first.IsParallelTo(segments[0]) ? 0 : 1;
				for (int k = skip; k < segments.Count; k++)
				{
					// Example: segment (0,0)-(100,0) and offset edge (20,5)-(80,5) give from 20
					// and to 80, so the segment becomes (20,0)-(80,0) with length 60.
					segments[k].TrimTo(offset[k - skip], offset[k + 1 - skip]);
				}
			}
			return segments;
		}

		/// <summary>
		/// Rebuilds both output lists from scratch. Point X and Y values from the figures are taken
		/// relative to the rounded origin of KuangFigure.
		/// </summary>
		internal void BuildRebarData(bool firstOnly)
		{
			if (figureList == null)
				return;
			hatchItems = new List<PipeRun>();
			rebarRows = new List<PipeLabel>();
			Point2d origin = GeometryUtils.GeometryHelpers.ToPoint2dPrecise(figureList.KuangFigure.Geometry.Origin);
			int baseX = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(figureList.KuangFigure.Geometry.Origin.X);
			int baseY = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(figureList.KuangFigure.Geometry.Origin.Y);
			List<OffsetSegment> segments = BuildSegments();
			if (figureList.guJins.Count > 0)
			{
				foreach (OffsetSegment segment in segments)
				{
					Point3d start = new Point3d(segment.Start.X, segment.Start.Y + origin.X, 0.0);
					Point3d end = new Point3d(segment.End.X, segment.End.Y + origin.X, 0.0);
					for (int v = 0; v < figureList.guJins.Count; v++)
					{
						double remaining = segment.SegLength;
						GuJinMiddle middle = figureList.guJins[v].Polyline;
						// A run is created the first time index v is seen and reused for later
						// segments. hatchItems[v] therefore matches guJins[v] and collects one
						// piece per segment.
						if (v > hatchItems.Count - 1)
						{
							PipeRun run = new PipeRun();
							run.Basis = middle.Style;
							run.StartKind = middle.StartMarker;
							run.EndKind = middle.EndMarker;
							run.Vertices = middle.Nodes.Select(node => new Point2d(node.X, node.Y)).ToList();
							hatchItems.Add(run);
						}
						PipeRun current = hatchItems[v];
						PipeSegment piece = new PipeSegment();
						List<Point3d> section = new List<Point3d>();
						// For each section point, its X offset from baseX moves it against the
						// segment's Normal3, and its Y offset from baseY becomes Z.
						foreach (Pointf point in middle.BuildPoints())
						{
							AnnotatedPoint marker = (AnnotatedPoint)point;
							int dx = marker.X - baseX;
							int dz = marker.Y - baseY;
							Point2d shifted = segment.Start - segment.Normal3 * (double)dx;
							section.Add(GeometryUtils.GeometryHelpers.AddZ(shifted, dz));
						}
						piece.Path = section.ToArray();
						Vector3d direction = (end - start).Normal();
						List<Point3d> steps = new List<Point3d>();
						// The first step is half of Style.JJ (integer division), and later steps
						// are the full value. Example with JJ 100 and length 350: steps 50, 100,
						// 100 and 100, then the loop stops once less than 200 remains.
						int step = middle.Style.JJ / 2;
						while (remaining > 0.0)
						{
							if (remaining <= step)
							{
								// A segment no longer than the first step still gets one step; a
								// zero-length segment gets none.
								if (steps.Count == 0)
									steps.Add(GeometryExtensions.GeometryHelpers.ToPoint3d(direction * (double)step));
								break;
							}
							steps.Add(GeometryExtensions.GeometryHelpers.ToPoint3d(direction * (double)step));
							remaining -= step;
							step = middle.Style.JJ;
							if (remaining < 2 * step)
							{
								steps.Add(GeometryExtensions.GeometryHelpers.ToPoint3d(direction * (double)step));
								// When more than one and a half steps remain after the last full
								// step, a shorter closing step of the excess is added.
								if (remaining > 1.5 * step)
									steps.Add(GeometryExtensions.GeometryHelpers.ToPoint3d(direction * (remaining - step * 1.5)));
								break;
							}
						}
						piece.Offsets = steps.ToArray();
						current.Add(piece);
					}
				}
			}
			if (figureList.liJins.Count > 0)
			{
				Vector2d shift = new Vector2d(-Points[0].X, -Points[0].Y);
				List<Point2d> local = Points.Select(p => p + shift).ToList();
				string[] anchors = new string[2];
				// An empty Anchorage uses two resource defaults. "a,b" gives start a and end b;
				// "a" or "a," uses a for both ends.
				if (string.IsNullOrEmpty(Anchorage))
				{
					anchors[0] = ResourceStrings.phdteOv8Jp(4634);
					anchors[1] = ResourceStrings.phdteOv8Jp(4640);
				}
				else
				{
					string[] parts = Anchorage.Split(new char[] { ',' });
					anchors[0] = parts[0];
					anchors[1] = parts.Length > 1 && !string.IsNullOrEmpty(parts[1]) ? parts[1] : parts[0];
				}
				foreach (LiJinFigure figure in figureList.liJins)
				{
					PipeLabel label = new PipeLabel();
					label.Anchor = figure.Model.Section;
					label.Index = figure.Model.GetCount();
					label.Paths = new List<Point3d[]>();
					rebarRows.Add(label);
					// Each anchor text is evaluated by Exp.Eval with label.Anchor.ZJ bound under a
					// resource-named variable. The result is the distance each clipped path is
					// extended at that end.
					double startExtension = Exp.Eval(anchors[0], false, new object[] { ResourceStrings.phdteOv8Jp(4646), label.Anchor.ZJ });
					double endExtension = Exp.Eval(anchors[1], false, new object[] { ResourceStrings.phdteOv8Jp(4652), label.Anchor.ZJ });
					bool done = false;
					foreach (AnnotatedPoint point in figure.Model.Points)
					{
						// With firstOnly set, only the first point of each figure produces paths.
						// The label is still added.
						if (firstOnly && done)
							break;
						if (firstOnly)
							done = true;
						double dx = point.X - baseX;
						double dz = point.Y - baseY;
						// The point's X offset from baseX offsets the local polyline, and its Y
						// offset becomes the Z of both path ends.
						Point2d[] offset = Utility.OffsetPolyline(local, dx, 1.0);
						OffsetSegment first = new OffsetSegment(offset[0], offset[1]);
						int skip = first.IsParallelTo(segments[0]) ? 0 : 1;
						for (int k = skip; k < segments.Count; k++)
						{
							// Segments whose paired offset edge is not parallel return null from
							// ClipTo and add no path.
							OffsetSegment clipped = segments[k].ClipTo(offset[k - skip], offset[k + 1 - skip])?.Extend(startExtension, endExtension);
							if (clipped == null)
								continue;
							label.Paths.Add(new Point3d[] { GeometryUtils.GeometryHelpers.AddZ(clipped.Start, dz), GeometryUtils.GeometryHelpers.AddZ(clipped.End, dz) });
						}
					}
				}
			}
			// Same procedure as the previous block, but the points are the figure's tick points
			// plus its body start and end nodes.
			if (figureList.liJinJJs.Count > 0)
			{
				Vector2d shift = new Vector2d(-Points[0].X, -Points[0].Y);
				List<Point2d> local = Points.Select(p => p + shift).ToList();
				string[] anchors = new string[2];
				if (string.IsNullOrEmpty(Anchorage))
				{
					anchors[0] = ResourceStrings.phdteOv8Jp(4658);
					anchors[1] = ResourceStrings.phdteOv8Jp(4664);
				}
				else
				{
					string[] parts = Anchorage.Split(new char[] { ',' });
					anchors[0] = parts[0];
					anchors[1] = parts.Length > 1 && !string.IsNullOrEmpty(parts[1]) ? parts[1] : parts[0];
				}
				foreach (LiJinJJFigure figure in figureList.liJinJJs)
				{
					List<Pointf> ticks = figure.ComputeTickPoints();
					ticks.Add(figure.Body.StartNode.ToPointf());
					ticks.Add(figure.Body.EndNode.ToPointf());
					PipeLabel label = new PipeLabel();
					label.Anchor = figure.Body.Style.JBZJ;
					// Index counts every tick, including the two end nodes, even when firstOnly
					// limits the paths to the first one.
					label.Index = ticks.Count;
					label.Note = ResourceStrings.phdteOv8Jp(4670) + figure.Body.Style.JJ.ToString();
					label.Paths = new List<Point3d[]>();
					rebarRows.Add(label);
					double startExtension = Exp.Eval(anchors[0], false, new object[] { ResourceStrings.phdteOv8Jp(4676), label.Anchor.ZJ });
					double endExtension = Exp.Eval(anchors[1], false, new object[] { ResourceStrings.phdteOv8Jp(4682), label.Anchor.ZJ });
					bool done = false;
					foreach (Pointf point in ticks)
					{
						if (firstOnly && done)
							break;
						if (firstOnly)
							done = true;
						double dx = point.X - baseX;
						double dz = point.Y - baseY;
						Point2d[] offset = Utility.OffsetPolyline(local, dx, 1.0);
						OffsetSegment first = new OffsetSegment(offset[0], offset[1]);
						int skip = first.IsParallelTo(segments[0]) ? 0 : 1;
						for (int k = skip; k < segments.Count; k++)
						{
							OffsetSegment clipped = segments[k].ClipTo(offset[k - skip], offset[k + 1 - skip])?.Extend(startExtension, endExtension);
							if (clipped == null)
								continue;
							label.Paths.Add(new Point3d[] { GeometryUtils.GeometryHelpers.AddZ(clipped.Start, dz), GeometryUtils.GeometryHelpers.AddZ(clipped.End, dz) });
						}
					}
				}
			}
		}
		/// <summary>
		/// The caption is drawn first, and the figure list is drawn 150 units to the right of the
		/// canvas width reached so far. The whole canvas is scaled to 200 units of height, with a
		/// minimum scale of 0.17. Example: height 400 gives 0.5, and height 2000 gives 0.1, which
		/// is raised to 0.17.
		/// </summary>
		private EImage CreatePreviewImage()
		{
			EImage canvas = new EImage();
			canvas.Scale(1f, -1f);
			EImage caption = new EImage();
			caption.SetColor(System.Drawing.Color.Black);
			Rain.TextStyle.DrawString(caption, ResourceStrings.phdteOv8Jp(4688), new Pointf(0f, 0f), 120f, 0f, 0.7f, 0);
			Rain.TextStyle.DrawString(caption, Name, new Pointf(10f, -140f), 120f, 0f, 0.7f, 0);
			caption.Draw(canvas);
			canvas.PushMatrix();
			canvas.Translate(canvas.Width + 150f, 0f);
			figureList.SaveData(canvas);
			canvas.PopMatrix();
			EImage result = new EImage();
			float scale = 200f / canvas.Height;
			if (scale < 0.17)
				scale = 0.17f;
			result.Scale(scale, scale);
			canvas.Draw(result);
			return result;
		}
		/// <summary>
		/// Builds the data with firstOnly set, then sends each row and run to ReportWriter together
		/// with RebarCount.
		/// </summary>
		private void CollectReportData()
		{
			BuildRebarData(true);
			this.rebarRows.ForEach(AddTakeoff);
			this.hatchItems.ForEach(AddSchedule);
		}
		/// <summary>
		/// OrderBy is stable, so equal sort numbers keep their input order and each group stays
		/// sorted. A line joins the first group whose first member's figure list IsSame as its own.
		/// </summary>
		public static void OutBook(Editor t, BookOutput book, List<object> es)
		{
			List<ProLineEntity> lines = es.Select(o => o as ProLineEntity).ToList();
			lines = lines.OrderBy(line => line.GetSortNumber()).ToList();
			List<List<ProLineEntity>> groups = new List<List<ProLineEntity>>();
			foreach (ProLineEntity line in lines)
			{
				bool isNew = true;
				for (int i = 0; i < groups.Count; i++)
				{
					if (groups[i][0].figureList.IsSame(line.figureList))
					{
						groups[i].Add(line);
						isNew = false;
						break;
					}
				}
				if (isNew)
					groups.Add(new List<ProLineEntity> { line });
			}
			foreach (List<ProLineEntity> group in groups)
			{
				// Per group: reset the writer, add the preview and name of the first member,
				// collect the data of every member, then write one report.
				ReportWriter.ResetGroups();
				book.Start();
				book.AddImage(group[0].CreatePreviewImage());
				book.End();
				book.Name = group[0].Name;
				foreach (ProLineEntity line in group)
				{
					line.CollectReportData();
				}
				ReportWriter.WriteReport(book);
			}
		}
		private void AddTakeoff(PipeLabel a)
		{
			ReportWriter.AddTakeoffItem(a, this.RebarCount);
		}
		private void AddSchedule(PipeRun a)
		{
			ReportWriter.AddScheduleItem(a, this.RebarCount);
		}
		/// <summary>
		/// Offset is a position along the section relative to the rounded origin X. Highlighted
		/// marks come from GetLjList, and plain ones from the frame points.
		/// </summary>
		private struct MarkPoint
		{
			public int Offset;
			public bool IsHighlighted;

			public System.Drawing.Color GetColor()
			{
				return IsHighlighted ? System.Drawing.Color.Magenta : System.Drawing.Color.White;
			}
			public int GetWidth()
			{
				return IsHighlighted ? 2 : 1;
			}
			private MarkPoint(int a, bool b)
			{
				this.Offset = a;
				this.IsHighlighted = b;
			}
			/// <summary>
			/// Marks of different kinds are never near. Example: offsets 100 and 109 are near,
			/// while 100 and 110 are not, because the test is strict.
			/// </summary>
			private bool IsNear(MarkPoint a)
			{
				if (a.IsHighlighted != this.IsHighlighted)
				{
					return false;
				}

				return Math.Abs(a.Offset - this.Offset) < 10;
			}
			/// <summary>
			/// Highlighted marks are collected first, then plain ones. Within each kind the first
			/// mark of a cluster wins. Example with base 0 and positions 100, 105, 112: 105 is
			/// dropped and 112 is kept.
			/// </summary>
			internal static MarkPoint[] FromFigures(CiviFigureList a)
			{
				List<MarkPoint> marks = new List<MarkPoint>();
				List<int> positions = a.GetLjList();
				int baseX = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(a.KuangFigure.Geometry.Origin.X);
				foreach (int i in positions)
				{
					MarkPoint mark = new MarkPoint(i - baseX, true);
					bool unique = true;
					foreach (MarkPoint existing in marks)
					{
						if (mark.IsNear(existing))
						{
							unique = false;
							break;
						}
					}
					if (unique)
						marks.Add(mark);
				}

				foreach (KPoint i in a.KuangFigure.Geometry.Points)
				{
					MarkPoint mark = new MarkPoint(GeometryExtensions.GeometryHelpers.RoundToOneDecimal(i.start.X) - baseX, false);
					bool unique = true;
					foreach (MarkPoint existing in marks)
					{
						if (mark.IsNear(existing))
						{
							unique = false;
							break;
						}
					}
					if (unique)
						marks.Add(mark);
				}

				return marks.ToArray();
			}

		}
		/// <summary>
		/// SegLength is rounded to an int. Normal3 comes from Direction through R().Rotate90().
		/// </summary>
		private class OffsetSegment
		{
			internal Point2d Start;
			internal Point2d End;
			internal int SegLength;
			internal Vector2d Direction;
			internal Vector2d Normal3;

			public OffsetSegment()
			{
			}
			public OffsetSegment(Point2d a, Point2d b)
			{
				Start = a;
				End = b;
				Vector2d delta = b - a;
				SegLength = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(delta.Length());
				Direction = delta.Normal();
				Normal3 = Direction.R().Rotate90();
			}
			/// <summary>
			/// Only same-direction edges count: a negative dot product fails at once, and the
			/// threshold 0.997 allows an angle of about 4.4 degrees.
			/// </summary>
			public bool IsParallelTo(OffsetSegment a)
			{
				double dot = a.Direction * Direction;
				if (dot < 0.0)
				{
					return false;
				}

				return dot > 0.997;
			}
			/// <summary>
			/// The segment is cut to the part of [0, SegLength] covered by the projection of a..b.
			/// A non-parallel edge or an empty overlap leaves it unchanged.
			/// </summary>
			public void TrimTo(Point2d a, Point2d b)
			{
				OffsetSegment other = new OffsetSegment(a, b);
				if (!IsParallelTo(other))
				{
					return;
				}

				double from = (a - Start) * Direction;
				double to = (b - Start) * Direction;
				double lower = Math.Max(0.0, from);
				double upper = Math.Min(to, (double)SegLength);
				if (lower >= upper)
					return;
				End = Start + upper * Direction;
				Start += lower * Direction;
				SegLength = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(upper - lower);
			}
			/// <summary>
			/// Returns a moved copy and leaves this segment unchanged. Start goes back by a, End
			/// goes forward by b, and the length grows by the rounded a+b.
			/// </summary>
			internal OffsetSegment Extend(double a, double b)
			{
				OffsetSegment copy = new OffsetSegment() { Start = Start, End = End, SegLength = SegLength, Direction = Direction, Normal3 = Normal3 };
				copy.Start -= Direction * a;
				copy.End += Direction * b;
				copy.SegLength += GeometryExtensions.GeometryHelpers.RoundToOneDecimal(b + a);
				return copy;
			}
			/// <summary>
			/// Projects this segment's ends onto the line through a and b. Example: (20,0)-(80,0)
			/// against (0,5)-(100,5) gives (20,5)-(80,5).
			/// </summary>
			public OffsetSegment ClipTo(Point2d a, Point2d b)
			{
				OffsetSegment other = new OffsetSegment(a, b);
				if (!IsParallelTo(other))
				{
					return null;
				}

				double from = (Start - a) * Direction;
				double to = (End - a) * Direction;
				other.End = other.Start + to * Direction;
				other.Start = other.Start + from * Direction;
				return other;
			}
		}

	}
}
