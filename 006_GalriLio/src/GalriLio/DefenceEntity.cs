/*
 * Models a door opening as four FigureObject parts (left and right columns, top beam, sill), drawn
 * as a dimensioned elevation with editable labels, grips, optional rotated markers and 3D solids,
 * and written out as takeoff output. Rebuild is the hub: it recomputes each part's dimensions,
 * concatenates their stop values into xStops and yStops with matching records, repositions the
 * parts and derives corner points and segments. Draw, the grip methods, the span setters and
 * LayoutForOutput all index into those lists, so Rebuild must run after parts change and before
 * they are read. Edits come back as int[] codes, tagged in Draw and GetGripPoints, and are
 * dispatched in ReceiveInput and MoveGripPoints. WriteFiele and ReadFiele share one fixed field
 * order headed by a version byte.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Rain;
using GalriLio.Properties;
using MaterialTakeoff;
using Nodes;
using SegmentSplitting;
using DrawingStorage;
using NodeEvents;
using ModelEvents;
using NodeActions;
using Grips.Crosshair;
using Grips.Arrows;
using TextMarkers;
using PlanarRegions;
using App.Geometry.Extensions;
using Settings;
using WallSegments;
using RowData;

namespace GalriLio
{
	/// <summary>
	/// State splits into persisted settings (names, bar texts, flags, markers, parts) and derived
	/// layout lists that Rebuild regenerates from the parts and that are never saved.
	/// </summary>
	public class DefenceEntity : Entity
	{
		/// <summary>
		/// Translation applied before the elevation is drawn; grip positions add it back to get
		/// world coordinates, and the crosshair grip and Transform move it.
		/// </summary>
		internal Point3d Origin;

		/// <summary>
		/// When both this and EditCallback are set, DoubleClickEdit hands part edits to
		/// EditCallback instead of opening a form, and no name TextGrip is produced.
		/// </summary>
		internal DrawingFile EditHandler;

		internal NodeConfirmHandler EditCallback;

		internal ModelChangedHandler Source;

		private FigureObject leftColumn;

		private FigureObject rightColumn;

		private FigureObject topBeam;

		private FigureObject sill;

		/// <summary>
		/// Horizontal stop positions: the left column's dimension values followed by the right
		/// column's, as appended by Rebuild; Draw dimensions each consecutive pair.
		/// </summary>
		private List<int> xStops;

		/// <summary>
		/// Vertical stop positions: the sill's dimension values followed by the top beam's, in the
		/// order Rebuild appends them.
		/// </summary>
		private List<int> yStops;

		/// <summary>
		/// Labels for the horizontal spans, filled by the left column, then the opening-width
		/// record with Code -1, then the right column; Draw reads xRecords[j] for the span from
		/// xStops[j] to xStops[j+1].
		/// </summary>
		private List<FileRecord> xRecords;

		/// <summary>
		/// Labels for the vertical spans, built like xRecords from the sill, the opening-height
		/// record with Code -2, then the top beam.
		/// </summary>
		private List<FileRecord> yRecords;

		/// <summary>
		/// Null until the first Rebuild; Draw checks it to trigger the first Rebuild.
		/// </summary>
		private List<SplitSegment> segments;

		/// <summary>
		/// Index of the last left-column stop, so xStops[xSplitIndex] to xStops[xSplitIndex + 1] is
		/// the gap between the columns; left values {0, 200, 1100} give 2.
		/// </summary>
		private int xSplitIndex;

		/// <summary>
		/// Index of the last sill stop, so yStops[ySplitIndex] to yStops[ySplitIndex + 1] is the
		/// gap between sill and top beam.
		/// </summary>
		private int ySplitIndex;

		/// <summary>
		/// Four points built by Rebuild from the inner extremes of the parts, in the order (left
		/// max, top min), (right min, top min), (right min, sill max), (left max, sill max).
		/// </summary>
		private List<Point2d> cornerPoints;

		/// <summary>
		/// Each marker keeps its position in X and Y and a rotation angle in radians in Z; an empty
		/// array means the entity is markerless.
		/// </summary>
		internal Point3d[] Markers;

		/// <summary>
		/// Cached column outlines for marker drawing; null until DrawMarker first needs them, and
		/// Rebuild refreshes them only once they hold entries.
		/// </summary>
		internal List<Point2d[]> Outlines;

		/// <summary>
		/// Stored count, used only while there are no markers.
		/// </summary>
		private int count;

		private string name;

		private bool showNumbers;

		private bool stirrupsOverHeight;

		private bool anchorBySideWall;

		/// <summary>
		/// Parsed from text by SlotJoinOptions.Extract; its RepString is drawn and its JB, ZJ and
		/// SL feed the takeoff output.
		/// </summary>
		private SlotJoinOptions cornerBars;

		private ushort cornerBarLength;

		private string topHook;

		private string bottomHook;

		private string bottomAnchor;

		private string topAnchor;

		private string beamAnchor;

		private string beamHook;

		/// <summary>
		/// Fallback text for the opening-width record (Code -1) when xRecords holds no single such
		/// record; saved with the file so it survives Rebuild recreating the lists.
		/// </summary>
		private string firstXText;

		private string firstYText;

		/// <summary>
		/// Treats a null array and an empty one alike; Count, DrawMarkers and GetGripPoints branch
		/// on it.
		/// </summary>
		internal bool IsMarkerless()
		{
			return this.Markers == null || this.Markers.Length == 0;
		}

		[Snow.Entity(Matching = true)]
		[DisplayName("构件名")]
		[Category("E筋人防")]
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// With markers present the value is the marker count; the setter ignores negatives and
		/// ignores every value while markers exist, so with 3 markers assigning 5 still reads back
		/// 3.
		/// </summary>
		[Category("E筋人防")]
		[Snow.Entity(Matching = true)]
		[DisplayName("构件数量")]
		public int Count
		{
			get
			{
				if (this.IsMarkerless())
				{
					return this.count;
				}
				return this.Markers.Length;
			}
			set
			{
				if (value < 0)
				{
					return;
				}
				if (this.IsMarkerless())
				{
					this.count = value;
				}
			}
		}

		/// <summary>
		/// Maps showNumbers to StandardValueNames[0] for true and [1] for false; any other string
		/// counts as false.
		/// </summary>
		[DisplayName("显示编号")]
		[TypeConverter(typeof(TypeConverter))]
		[Snow.Entity(Matching = true)]
		[Category("E筋人防")]
		public string ShowGangJin
		{
			get
			{
				if (this.showNumbers)
				{
					return TypeConverter.StandardValueNames[0];
				}
				return TypeConverter.StandardValueNames[1];
			}
			set
			{
				// The setter also pushes the flag to all four parts, so assigning the current
				// value, as LoadFromSource does, re-syncs replaced parts.
				this.showNumbers = (TypeConverter.StandardValueNames[0] == value);
				this.leftColumn.SetShow(this.showNumbers);
				this.rightColumn.SetShow(this.showNumbers);
				this.topBeam.SetShow(this.showNumbers);
				this.sill.SetShow(this.showNumbers);
			}
		}

		/// <summary>
		/// Same two-name mapping for stirrupsOverHeight; unlike the check box path in
		/// MoveGripPoints, this setter does not rebuild part dimensions.
		/// </summary>
		[DisplayName("门洞高度设置箍筋")]
		[TypeConverter(typeof(GJTypeConverter))]
		[Snow.Entity(Matching = true)]
		[Category("E筋人防")]
		public string GuJinType
		{
			get
			{
				if (this.stirrupsOverHeight)
				{
					return GJTypeConverter.StandardValueNames[0];
				}
				return GJTypeConverter.StandardValueNames[1];
			}
			set
			{
				this.stirrupsOverHeight = (GJTypeConverter.StandardValueNames[0] == value);
			}
		}

		/// <summary>
		/// Same two-name mapping for anchorBySideWall.
		/// </summary>
		[DisplayName("以侧墙计算锚固")]
		[TypeConverter(typeof(BeamTypeConverter))]
		[Snow.Entity(Matching = true)]
		[Category("E筋人防")]
		public string BeamJinType
		{
			get
			{
				if (this.anchorBySideWall)
				{
					return BeamTypeConverter.StandardValueNames[0];
				}
				return BeamTypeConverter.StandardValueNames[1];
			}
			set
			{
				this.anchorBySideWall = (BeamTypeConverter.StandardValueNames[0] == value);
			}
		}

		[DisplayName("配筋")]
		[Category("角筋")]
		[Snow.Entity(Matching = true)]
		public string JiaoJin
		{
			get
			{
				return this.cornerBars.ToString();
			}
			set
			{
				// Extract takes the text by ref, so a local copy keeps value untouched; text it
				// cannot parse leaves cornerBars unchanged.
				string str = value;
				SlotJoinOptions? nullable = SlotJoinOptions.Extract(ref str, false);
				if (nullable.HasValue)
				{
					this.cornerBars = nullable.Value;
				}
			}
		}

		[DisplayName("长度")]
		[Category("角筋")]
		[Snow.Entity(Matching = true)]
		public int JiaoJinLen
		{
			get
			{
				return (int)this.cornerBarLength;
			}
			set
			{
				// Values outside 0..65535 are dropped silently so the ushort cast cannot wrap.
				if ((value < 0 ? true : value > 65535))
				{
					return;
				}
				this.cornerBarLength = (ushort)value;
			}
		}

		/// <summary>
		/// Read-only, derived from the top beam outline's first edge, so it follows whatever part
		/// is loaded.
		/// </summary>
		[DisplayName("顶板厚")]
		[Snow.Entity(Matching = true)]
		[Category("板厚")]
		public int BanHouTop
		{
			get
			{
				return this.topBeam.Outline.GetFirstEdgeLength();
			}
		}

		/// <summary>
		/// Read-only, derived from the sill outline's first edge.
		/// </summary>
		[DisplayName("基础厚度")]
		[Snow.Entity(Matching = true)]
		[Category("板厚")]
		public int BanHou
		{
			get
			{
				return this.sill.Outline.GetFirstEdgeLength();
			}
		}

		[DisplayName("上弯钩")]
		[Snow.Entity(Matching = true)]
		[Category("柱筋")]
		public string TWG
		{
			get
			{
				return this.topHook;
			}
			set
			{
				this.topHook = value;
			}
		}

		[DisplayName("下弯钩")]
		[Snow.Entity(Matching = true)]
		[Category("柱筋")]
		public string BWG
		{
			get
			{
				return this.bottomHook;
			}
			set
			{
				this.bottomHook = value;
			}
		}

		[DisplayName("下锚固")]
		[Snow.Entity(Matching = true)]
		[Category("柱筋")]
		public string BottomLaf
		{
			get
			{
				return this.bottomAnchor;
			}
			set
			{
				this.bottomAnchor = value;
			}
		}

		[DisplayName("上锚固")]
		[Snow.Entity(Matching = true)]
		[Category("柱筋")]
		public string TopLaf
		{
			get
			{
				return this.topAnchor;
			}
			set
			{
				this.topAnchor = value;
			}
		}

		[DisplayName("锚固")]
		[Category("梁槛")]
		[Snow.Entity(Matching = true)]
		public string LaeF
		{
			get
			{
				return this.beamAnchor;
			}
			set
			{
				this.beamAnchor = value;
			}
		}

		[Snow.Entity(Matching = true)]
		[DisplayName("弯钩")]
		[Category("梁槛")]
		public string LWG
		{
			get
			{
				return this.beamHook;
			}
			set
			{
				// When FindLetters yields a result it replaces the input; otherwise the raw text
				// is kept.
				string str = SetupText.FindLetters(value);
				if (str != null)
				{
					value = str;
				}
				this.beamHook = value;
			}
		}

		/// <summary>
		/// Returns the one record with Code -1 in xRecords; with none or several it builds a fresh
		/// record from firstXText, which is not attached to the list.
		/// </summary>
		internal FileRecord FirstXNode()
		{
			if (this.xRecords != null)
			{
				List<FileRecord> list =
					(from F in this.xRecords
					 where F.Code == -1
					 select F).ToList<FileRecord>();
				if (list.Count == 1)
				{
					return list[0];
				}
			}
			return new FileRecord()
			{
				Text = this.firstXText,
				Code = -1
			};
		}

		/// <summary>
		/// Updates the list record when exactly one exists and always stores the text in
		/// firstXText, so the change survives Rebuild and saving.
		/// </summary>
		internal void SetFirstXNode(FileRecord value)
		{
			if (this.xRecords != null)
			{
				List<FileRecord> list =
					(from F in this.xRecords
					 where F.Code == -1
					 select F).ToList<FileRecord>();
				if (list.Count == 1)
				{
					list[0].Text = value.Text;
				}
			}
			this.firstXText = value.Text;
		}

		/// <summary>
		/// Same lookup as FirstXNode for the opening-height record, Code -2, falling back to
		/// firstYText.
		/// </summary>
		internal FileRecord FirstYNode()
		{
			if (this.yRecords != null)
			{
				List<FileRecord> list =
					(from F in this.yRecords
					 where F.Code == -2
					 select F).ToList<FileRecord>();
				if (list.Count == 1)
				{
					return list[0];
				}
			}
			return new FileRecord()
			{
				Text = this.firstYText,
				Code = -2
			};
		}

		/// <summary>
		/// Same dual update as SetFirstXNode for the opening-height record.
		/// </summary>
		internal void SetFirstYNode(FileRecord value)
		{
			if (this.yRecords != null)
			{
				List<FileRecord> list =
					(from F in this.yRecords
					 where F.Code == -2
					 select F).ToList<FileRecord>();
				if (list.Count == 1)
				{
					list[0].Text = value.Text;
				}
			}
			this.firstYText = value.Text;
		}

		/// <summary>
		/// Sets defaults with empty parts and empty stop lists; segments stays null so Draw
		/// rebuilds before first use, and CreateDoorEntity swaps in loaded parts.
		/// </summary>
		public DefenceEntity()
		{
			this.Origin = new Point3d();
			this.EditHandler = null;
			this.EditCallback = null;
			this.Source = null;
			this.leftColumn = new FigureObject();
			this.rightColumn = new FigureObject();
			this.topBeam = new FigureObject();
			this.sill = new FigureObject();
			this.xStops = new List<int>();
			this.yStops = new List<int>();
			this.xRecords = new List<FileRecord>();
			this.yRecords = new List<FileRecord>();
			this.segments = null;
			this.xSplitIndex = 0;
			this.ySplitIndex = 0;
			this.cornerPoints = null;
			this.Markers = new Point3d[0];
			this.Outlines = null;
			this.count = 1;
			this.name = "200墙";
			this.showNumbers = true;
			this.stirrupsOverHeight = false;
			this.anchorBySideWall = false;
			this.cornerBars = (SlotJoinOptions)"прямой6";
			this.cornerBarLength = 1000;
			this.topHook = "15d";
			this.bottomHook = "15d";
			this.bottomAnchor = "35d";
			this.topAnchor = "35d";
			this.beamAnchor = "35d";
			this.beamHook = "35d";
			this.firstXText = "20400";
			this.firstYText = "3200";
			base.Layer = "剪力墙";
		}

		/// <summary>
		/// Same defaults as the parameterless constructor, then places the entity at pt lifted to Z
		/// 0.
		/// </summary>
		internal DefenceEntity(Point2d pt)
		{
			this.Origin = new Point3d();
			this.EditHandler = null;
			this.EditCallback = null;
			this.Source = null;
			this.leftColumn = new FigureObject();
			this.rightColumn = new FigureObject();
			this.topBeam = new FigureObject();
			this.sill = new FigureObject();
			this.xStops = new List<int>();
			this.yStops = new List<int>();
			this.xRecords = new List<FileRecord>();
			this.yRecords = new List<FileRecord>();
			this.segments = null;
			this.xSplitIndex = 0;
			this.ySplitIndex = 0;
			this.cornerPoints = null;
			this.Markers = new Point3d[0];
			this.Outlines = null;
			this.count = 1;
			this.name = "200墙";
			this.showNumbers = true;
			this.stirrupsOverHeight = false;
			this.anchorBySideWall = false;
			this.cornerBars = (SlotJoinOptions)"прямой6";
			this.cornerBarLength = 1000;
			this.topHook = "15d";
			this.bottomHook = "15d";
			this.bottomAnchor = "35d";
			this.topAnchor = "35d";
			this.beamAnchor = "35d";
			this.beamHook = "35d";
			this.firstXText = "20400";
			this.firstYText = "3200";
			base.Layer = "剪力墙";
			this.Origin = pt.To3d();
		}

		/// <summary>
		/// Draws the parts, dimension chains, legends and corner bars in the entity's local frame,
		/// then the markers in world coordinates.
		/// </summary>
		public override void Draw(Geometry g)
		{
			g.PushMatrix();
			g.Translated(this.Origin);
			// Lazy first rebuild, so the stop lists and corner points below are filled.
			if (this.segments == null)
			{
				this.Rebuild();
			}
			// Outer horizontal extent pulled in by 50 at each end, passed with the opening span
			// between the columns.
			int[] numArray = new int[] { this.xStops[0] + 50, this.xStops.Last<int>() - 50 };
			this.topBeam.DrawFigure(g, numArray, this.xStops[this.xSplitIndex], this.xStops[this.xSplitIndex + 1]);
			this.sill.DrawFigure(g, numArray, this.xStops[this.xSplitIndex], this.xStops[this.xSplitIndex + 1]);
			numArray = new int[] { this.yStops[0] + 50, this.yStops.Last<int>() - 50 };
			// With stirrupsOverHeight the columns get the opening height span; otherwise the span
			// from the second stop to the second-to-last.
			if (this.stirrupsOverHeight)
			{
				this.leftColumn.DrawFigure(g, numArray, this.yStops[this.ySplitIndex], this.yStops[this.ySplitIndex + 1]);
				this.rightColumn.DrawFigure(g, numArray, this.yStops[this.ySplitIndex], this.yStops[this.ySplitIndex + 1]);
			}
			else
			{
				this.leftColumn.DrawFigure(g, numArray, this.yStops[1], this.yStops[this.yStops.Count - 2]);
				this.rightColumn.DrawFigure(g, numArray, this.yStops[1], this.yStops[this.yStops.Count - 2]);
			}
			g.SetColor(VerClass.ExtensionGreen);
			this.segments.ForEach((F) => g.DrawLine(F.Start, F.End));
			g.SetColor(System.Drawing.Color.White);
			// Frame bounds: 500 left of the first x stop, 2400 right of the last, 3000 below the
			// first y stop and 700 above the last.
			int num = this.xStops[0] - 500;
			int num1 = this.xStops.Last<int>() + 2400;
			int item = this.yStops[0] - 3000;
			int num2 = this.yStops.Last<int>() + 700;
			g.DrawLine((double)num, (double)item, (double)num, (double)num2);
			g.DrawLine((double)num1, (double)item, (double)num1, (double)num2);
			g.DrawLine((double)num, (double)item, (double)num1, (double)item);
			g.DrawLine((double)num, (double)num2, (double)num1, (double)num2);
			Point2d point2d = new Point2d((double)(this.xStops[0] + (this.xStops.Last<int>() - this.xStops[0]) / 2), (double)(item + 400));
			g.DrawString("门窗尺寸", new Point3d(point2d.X, point2d.Y + 350, 0), 200, 0, 0.7, 9);
			g.DrawString("-基础底标高+1.1m", new Point3d((double)(num1 - 300), (double)(this.yStops[0] + (this.yStops.Last<int>() - this.yStops[0]) / 2), 0), 200, 1.57, 0.7, 9);
			// EditText tags the next string with a code that ReceiveInput later receives; 7
			// selects the name.
			g.EditText(new int[] { 7 });
			g.DrawString(this.name, (point2d - Vector2d.YAxis * 70).To3d(), 200, 0, 0.7, 1);
			// Only a markerless entity tags the count text with code 8, since Count ignores
			// assignments while markers exist.
			if (this.IsMarkerless())
			{
				g.EditText(new int[] { 8 });
			}
			g.DrawString("墙洞个数是" + this.Count.ToString(), (point2d - Vector2d.YAxis * 150).To3d(), 200, 0, 0.7, 9);
			Vector2d xAxis = Vector2d.XAxis;
			// One vertical dimension per span, placed 400 right of the last x stop; yStops {0,
			// 300, 2400} give spans 300 and 2100. Codes 5 and 13 carry the span index and current
			// length.
			for (int i = 0; i < this.yStops.Count - 1; i++)
			{
				g.SetColor(System.Drawing.Color.White);
				point2d = new Point2d((double)this.xStops.Last<int>(), (double)this.yStops[i]);
				int num3 = this.yStops[i + 1] - this.yStops[i];
				xAxis = new Vector2d(0, (double)num3);
				Point2d point2d1 = point2d + xAxis * 0.5 + Vector2d.XAxis * 400;
				g.EditText(new int[] { 5, i, num3 });
				Geometry.DrawRotatedDim(g, GeometryHelpers.DefaultDimension, point2d, point2d + xAxis, point2d1, num3.ToString(), 1.5707963267948966);
				// Records that are not flagged are drawn in red.
				if (!this.yRecords[i].IsFlagged)
				{
					g.SetColor(System.Drawing.Color.Red);
				}
				g.EditText(new int[] { 13, i, num3 });
				g.DrawString(this.yRecords[i].Text, (point2d1 + Vector2d.XAxis * 120).To3d(), 100, 1.57079, 0.7, 1);
			}
			g.SetColor(System.Drawing.Color.FromArgb(0, 127, 255));
			// point2d still holds the last loop position, so its X is the last x stop; the label
			// is centred on the overall height.
			Point3d point3d = new Point3d(point2d.X + 120, (double)(this.yStops[0] + this.yStops.Last<int>()) * 0.5 + 25, 0);
			g.DrawString("基础梁顶面", point3d, 100, 1.5709, 0.7, 1);
			g.PushMatrix();
			g.Translated(new Point3d(point3d.X - 75, point3d.Y - 348, 0));
			g.DrawPolyline(new Point2d[]
			{
				new Point2d(),
				new Point2d(50, 0),
				new Point2d(50, 50),
				new Point2d(0, 50)
			}, 5, true);
			// The tick inside the box is drawn only when stirrupsOverHeight is on.
			if (this.stirrupsOverHeight)
			{
				Point2d[] point2dArray = new Point2d[] { new Point2d(0, 38), new Point2d(27.5, 10), new Point2d(69.30, 59.95) };
				g.DrawPolyline(point2dArray, 15, false);
			}
			g.PopMatrix();
			point3d = new Point3d(this.xStops[0] + (this.xStops.Last<int>() - this.xStops[0]) / 2, this.yStops.Last<int>() + 25, 0);
			g.DrawString("基础梁底面", point3d, 100, 0, 0.7, 0);
			g.PushMatrix();
			g.Translated(new Point3d(point3d.X - 75, point3d.Y + 15, 0));
			g.DrawPolyline(new Point2d[]
			{
				new Point2d(),
				new Point2d(50, 0),
				new Point2d(50, 50),
				new Point2d(0, 50)
			}, 5, true);
			// Tick for anchorBySideWall in the lower legend box.
			if (this.anchorBySideWall)
			{
				Point2d[] point2dArray1 = new Point2d[] { new Point2d(0, 38), new Point2d(27.5, 10), new Point2d(69.30, 59.95) };
				g.DrawPolyline(point2dArray1, 15, false);
			}
			g.PopMatrix();
			// Horizontal chain placed 400 below the first y stop, tagged with codes 6 and 14
			// carrying the span index and length.
			for (int j = 0; j < this.xStops.Count - 1; j++)
			{
				g.SetColor(System.Drawing.Color.White);
				point2d = new Point2d((double)this.xStops[j], (double)this.yStops[0]);
				int num4 = this.xStops[j + 1] - this.xStops[j];
				xAxis = new Vector2d((double)num4, 0);
				Point2d point2d2 = point2d + xAxis * 0.5 - Vector2d.YAxis * 400;
				g.EditText(new int[] { 6, j, num4 });
				Geometry.DrawRotatedDim(g, GeometryHelpers.DefaultDimension, point2d, point2d + xAxis, point2d2, num4.ToString(), 0);
				if (!this.xRecords[j].IsFlagged)
				{
					g.SetColor(System.Drawing.Color.Red);
				}
				g.EditText(new int[] { 14, j, num4 });
				g.DrawString(this.xRecords[j].Text, (point2d2 - Vector2d.YAxis * 120).To3d(), 100, 0, 0.7, 1);
			}
			// Each corner bar is a diagonal of length cornerBarLength centred on its corner,
			// 0.7071 being a 45° unit vector; length 1000 gives ends about ±353.55 in X and Y.
			// Directions alternate between corners.
			Vector2d vector2d = new Vector2d(0.7071, 0.7071);
			g.SetColor(VerClass.PrimaryRed);
			Geometry.DrawPolylineCha(g, new PolyPoint[]
			{
				new PolyPoint(this.cornerPoints[0] - vector2d * (double)this.cornerBarLength * 0.5),
				new PolyPoint(this.cornerPoints[0] + vector2d * (double)this.cornerBarLength * 0.5)
			}, 10, 7, false, 1);
			vector2d = new Vector2d(-0.7071, 0.7071);
			Geometry.DrawPolylineCha(g, new PolyPoint[]
			{
				new PolyPoint(this.cornerPoints[1] - vector2d * (double)this.cornerBarLength * 0.5),
				new PolyPoint(this.cornerPoints[1] + vector2d * (double)this.cornerBarLength * 0.5)
			}, 10, 7, false, 1);
			vector2d = new Vector2d(0.7071, 0.7071);
			Geometry.DrawPolylineCha(g, new PolyPoint[]
			{
				new PolyPoint(this.cornerPoints[2] - vector2d * (double)this.cornerBarLength * 0.5),
				new PolyPoint(this.cornerPoints[2] + vector2d * (double)this.cornerBarLength * 0.5)
			}, 10, 7, false, 1);
			vector2d = new Vector2d(-0.7071, 0.7071);
			Geometry.DrawPolylineCha(g, new PolyPoint[]
			{
				new PolyPoint(this.cornerPoints[3] - vector2d * (double)this.cornerBarLength * 0.5),
				new PolyPoint(this.cornerPoints[3] + vector2d * (double)this.cornerBarLength * 0.5)
			}, 10, 7, false, 1);
			// Leader from the fourth corner up by (300, 100), then lengthened by each label's text
			// width plus 50.
			List<Point2d> point2ds = new List<Point2d>()
			{
				this.cornerPoints[3],
				this.cornerPoints[3] + new Vector2d(300, 100)
			};
			g.SetColor(System.Drawing.Color.White);
			point2ds.Add(point2ds[1] + Vector2d.XAxis * (double)((GeometryHelpers.GetTextWidth(this.JiaoJin, 0, 100) + 50)));
			// Codes 16,0 and 16,1 let ReceiveInput edit the bar spec and the bar length.
			g.EditText(new int[] { 16, 0 });
			g.DrawString(this.cornerBars.RepString, new Point3d(point2ds[1].X + 30, point2ds[1].Y + 30, 0), 100, 0, 0.7, 0);
			point2ds.Add(point2ds[2] + Vector2d.XAxis * (double)((GeometryHelpers.GetTextWidth(this.JiaoJinLen.ToString(), 0, 100) + 50)));
			g.EditText(new int[] { 16, 1 });
			g.DrawString(this.JiaoJinLen.ToString(), new Point3d(point2ds[2].X + 5, point2ds[2].Y + 30, 0), 100, 0, 0.7, 0);
			g.DrawPolyline(point2ds, 1, false);
			// The pop drops the Origin shift before the markers, whose stored positions are world
			// coordinates.
			g.PopMatrix();
			this.DrawMarkers(g);
		}

		internal void DrawMarkers(Geometry geo)
		{
			if (this.IsMarkerless())
			{
				return;
			}
			for (int i = 0; i < this.Markers.Length; i++)
			{
				// Each marker is drawn inside its own named group whose name ends with the marker
				// index.
				geo.StartName("翻转组" + i.ToString());
				Point3d point3d = this.Markers[i];
				this.DrawMarker(point3d, geo);
				geo.EndName();
			}
		}

		/// <summary>
		/// Draws both column outlines filled and outlined in red, shifted so leftColumn boundary
		/// point 5 lands on the marker and rotated by the marker's Z angle.
		/// </summary>
		internal void DrawMarker(Point3d pt, Geometry geo)
		{
			if (this.Outlines == null)
			{
				this.BuildOutlines();
			}
			geo.PushMatrix();
			// Needs at least six boundary points on the left column outline.
			geo.Translated(new Point3d(pt.X - this.leftColumn.Outline.BoundaryPoints[5].Position.X, pt.Y - this.leftColumn.Outline.BoundaryPoints[5].Position.Y, 0));
			geo.Rotated(Vector3d.ZAxis, pt.Z);
			geo.SetColor(System.Drawing.Color.Red);
			foreach (Point2d[] outline in this.Outlines)
			{
				geo.SetMode(GMode.Fill);
				geo.FillPolyline(outline, 1, 20);
				geo.SetMode(GMode.Normal);
				geo.DrawPolyline(outline, 1, true);
			}
			geo.PopMatrix();
		}

		/// <summary>
		/// Builds the 3D view of the opening: left column at Origin, sill shifted back by the first
		/// x stop, top beam raised by the total height, and the right column moved to its own
		/// origin plus offset.
		/// </summary>
		internal void DrawSides(Geometry g, bool[] state)
		{
			g.PushMatrix();
			g.Translated(this.Origin);
			this.leftColumn.DrawSolids(g, state);
			g.PushMatrix();
			g.Translated(new Point3d(-this.xStops[0], 0, 0));
			this.sill.DrawSolids(g, state);
			// The raise equals the overall height, first y stop to last, so the top beam sits
			// above the sill.
			g.Translated(new Point3d(0, 0, this.yStops.Last<int>() - this.yStops[0]));
			g.PushMatrix();
			// Rotating about X by 90° stands the name text up in the plane of the wall.
			g.Rotated(Vector3d.XAxis, 1.5707963267948966);
			g.DrawString(this.Name, new Point3d((this.xStops.Last<int>() - this.xStops[0]) * 0.5, 200, 0), 300, 0, 0.7, 1);
			g.PopMatrix();
			this.topBeam.DrawSolids(g, state);
			g.PopMatrix();
			g.Translated(new Point3d(this.rightColumn.Origin.X + this.rightColumn.Offset.X - this.xStops[0], 0, 0));
			this.rightColumn.DrawSolids(g, state);
			g.PopMatrix();
		}

		/// <summary>
		/// Data is the int[] code attached by EditText; element 0 selects the action, and for span
		/// edits element 1 is the span index and element 2 its current length. Returns false to
		/// reject; every accepted edit ends with Rebuild.
		/// </summary>
		public override bool ReceiveInput(string txt, object data)
		{
			int[] numArray = (int[])data;
			FigureObject part = null;
			switch (numArray[0])
			{
				case 1:
					{
						part = this.leftColumn;
						break;
					}
				case 2:
					{
						part = this.rightColumn;
						break;
					}
				case 3:
					{
						part = this.topBeam;
						break;
					}
				case 4:
					{
						part = this.sill;
						break;
					}
				case 5:
					{
						// A leading '?' lets the text be looked up in the active state instead of
						// being used directly.
						txt = this.ResolveInput(txt);
						List<int> ints = GeometryHelpers.ParseIntMatches(txt);
						// Accepts exactly one integer that differs from the current span and is at
						// least 50; on a 2000 span, "2100" passes, "2000" and "30" are rejected.
						if (!(ints != null && ints.Count == 1 && ints[0] != numArray[2]) || ints[0] < 50)
						{
							return false;
						}
						this.SetHeightSpan(numArray[1], ints[0]);
						break;
					}
				case 6:
					{
						txt = this.ResolveInput(txt);
						List<int> ints1 = GeometryHelpers.ParseIntMatches(txt);
						if (!(ints1 != null && ints1.Count == 1 && ints1[0] != numArray[2]) || ints1[0] < 50)
						{
							return false;
						}
						this.SetWidthSpan(numArray[1], ints1[0]);
						break;
					}
				case 7:
					{
						this.Name = txt;
						break;
					}
				case 8:
					{
						// A negative value still returns true here but is then dropped by the
						// Count setter.
						List<int> ints2 = GeometryHelpers.ParseIntMatches(txt);
						if (ints2 == null || ints2.Count != 1)
						{
							return false;
						}
						this.Count = ints2[0];
						break;
					}
				case 10:
					{
						this.LaeF = txt;
						break;
					}
				case 11:
					{
						this.TWG = txt;
						break;
					}
				case 12:
					{
						this.BWG = txt;
						break;
					}
				case 13:
					{
						// Unchanged text is rejected so no rebuild happens.
						if (this.yRecords[numArray[1]].Text == txt)
						{
							return false;
						}
						int item = this.yStops[numArray[1]];
						int num3 = item + numArray[2];
						// The span exactly from sill origin to top beam origin is the opening
						// height and is stored through SetFirstYNode; spans ending at or below the
						// sill origin belong to the sill, all others to the top beam.
						if (item == this.sill.Origin.Y && num3 == this.topBeam.Origin.Y)
						{
							this.SetFirstYNode(new FileRecord() { Text = txt, Code = -2 });
						}
						else if (num3 <= this.sill.Origin.Y)
						{
							this.sill.SelectDimension(item, num3, txt, false);
						}
						else
						{
							this.topBeam.SelectDimension(item, num3, txt, false);
						}
						break;
					}
				case 14:
					{
						if (this.xRecords[numArray[1]].Text == txt)
						{
							return false;
						}
						int item2 = this.xStops[numArray[1]];
						int num4 = item2 + numArray[2];
						// Same routing across the columns: the span between the column origins is
						// the opening width, spans ending at or before the left origin go to the
						// left column, the rest to the right.
						if (item2 == this.leftColumn.Origin.X && num4 == this.rightColumn.Origin.X)
						{
							this.SetFirstXNode(new FileRecord() { Text = txt, Code = -1 });
						}
						else if (num4 <= this.leftColumn.Origin.X)
						{
							this.leftColumn.SelectDimension(item2, num4, txt, true);
						}
						else
						{
							this.rightColumn.SelectDimension(item2, num4, txt, true);
						}
						break;
					}
				case 16:
					{
						if (numArray[1] == 0)
						{
							this.JiaoJin = JB.Replace(txt, true);
						}
						else if (numArray[1] == 1)
						{
							// The first integer found is used; below 100 is rejected, while above
							// 65535 still returns true but the setter keeps the old length.
							List<int> lengths = Text.ToIntS(txt);
							if (lengths.Count == 0)
							{
								return false;
							}
							if (lengths[0] < 100)
							{
								return false;
							}
							this.JiaoJinLen = lengths[0];
						}
						break;
					}
			}
			if (part != null)
			{
				// The callback pushes the index it receives to all four parts through
				// SetDimensionValue(-1, i), keeping their shared dimension state in step.
				part.ApplyEdit(txt, numArray, (int i) => {
					this.leftColumn.SetDimensionValue(-1, i);
					this.rightColumn.SetDimensionValue(-1, i);
					this.sill.SetDimensionValue(-1, i);
					this.topBeam.SetDimensionValue(-1, i);
				});
			}
			this.Rebuild();
			return true;
		}

		/// <summary>
		/// With no picked names, opens the shared 3D view on this entity unless it is embedded. A
		/// picked part opens an editor on a clone; a name containing "-翻转" toggles that part's
		/// mark.
		/// </summary>
		public override bool DoubleClickEdit(DoubleClickEntity e)
		{
			if ((e.Names == null ? true : e.Names.Length == 0))
			{
				// Embedded use returns false without opening a view.
				if (this.EditHandler != null && this.EditCallback != null)
				{
					return false;
				}
				// Reuses the shared view and recreates it only when missing or disposed.
				if (VerClass.MainView == null || VerClass.MainView.IsDisposed)
				{
					VerClass.MainView = new View3D();
				}
				SnowAttribute.Command("View3D", VerClass.MainView);
				VerClass.MainView.ShowEntity(this);
			}
			else if (!(e.Names[0] is MenKanType))
			{
				if (e.Names[0].ToString().Contains("-翻转"))
				{
					// The text before the first '-' is parsed as a byte and cast to MenKanType, so
					// "2-翻转" selects the part mapped to 2.
					FigureObject flipped = this.GetPart((MenKanType)byte.Parse(e.Names[0].ToString().Split(new char[] { '-' })[0]));
					if (flipped != null)
					{
						flipped.ShowMark = !flipped.ShowMark;
					}
				}
			}
			else
			{
				FigureObject node = this.GetPart((MenKanType)e.Names[0]);
				if (node != null)
				{
					NewListForm newListForm = null;
					// A clone with numbers shown is edited, so the live part changes only when the
					// handler receives the result.
					FigureObject copy = node.Clone();
					copy.SetShow(true);
					// A null result only closes the form. Otherwise the new part takes the current
					// part's origin, replaces it by side, and the entity rebuilds and redraws.
					NodeHandler nodeHandler = new NodeHandler((FigureObject newNode) => {
						if (newNode != null)
						{
							node = this.GetPart(newNode.Side);
							node.SetShow(this.showNumbers);
							newNode.Origin = node.Origin;
							switch (newNode.Side)
							{
								case MenKanType.Top:
									{
										this.topBeam = newNode;
										break;
									}
								case MenKanType.Bottom:
									{
										this.sill = newNode;
										break;
									}
								case MenKanType.Left:
									{
										this.leftColumn = newNode;
										break;
									}
								case MenKanType.Right:
									{
										this.rightColumn = newNode;
										break;
									}
							}
							this.Rebuild();
							this.Created();
							this.Doc().Draw();
						}
						// newListForm is captured by the lambda and assigned after it is created,
						// so the handler sees the opened form.
						if (newListForm != null)
						{
							newListForm.Dispose();
							newListForm.Close();
							newListForm = null;
						}
					});
					if ((this.EditHandler == null ? true : this.EditCallback == null))
					{
						// A form opens only when EnsureNoNewListOpen returns true.
						if (UserSettings.Current.EnsureNoNewListOpen())
						{
							newListForm = new NewListForm(copy, nodeHandler);
							newListForm.Show(this.Doc());
						}
					}
					else
					{
						this.EditCallback(copy, nodeHandler);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Only Origin is transformed; marker positions are left as they are.
		/// </summary>
		public override void Transform(Matrax3d m)
		{
			this.Origin = this.Origin.Transform(m);
		}

		/// <summary>
		/// Clears the markers and each part's item points and sets the show flag back to true
		/// without pushing it to the parts.
		/// </summary>
		internal void ResetMarkers()
		{
			this.Markers = new Point3d[0];
			this.leftColumn.ClearItemPoints();
			this.rightColumn.ClearItemPoints();
			this.topBeam.ClearItemPoints();
			this.sill.ClearItemPoints();
			this.showNumbers = true;
		}

		/// <summary>
		/// i indexes xStops. If span i is the gap between the column origins, the right column, top
		/// beam and sill all move by the change; widening 1900 to 2100 shifts them +200. Otherwise
		/// the column whose snap values cover the span is split.
		/// </summary>
		private void SetWidthSpan(int i, int dis)
		{
			int item = this.xStops[i];
			int num = this.xStops[i + 1];
			if (item == this.leftColumn.Origin.X && num == this.rightColumn.Origin.X)
			{
				Vector3d vector3d = Vector3d.XAxis * (double)(dis - (num - item));
				this.rightColumn.Origin += vector3d;
				this.topBeam.Origin += vector3d;
				this.sill.Origin += vector3d;
			}
			else
			{
				int[] numArray = this.leftColumn.GetSnapValues(this.xStops[i], this.xStops[i + 1], true);
				if (numArray != null)
				{
					this.leftColumn.SplitDimension(numArray, i, dis, true);
				}
				else
				{
					numArray = this.rightColumn.GetSnapValues(this.xStops[i], this.xStops[i + 1], true);
					if (numArray != null)
					{
						// Converts i to the right column's own index by subtracting the stops left
						// of its origin.
						i -= this.xStops.Count<int>((int a) => a < this.rightColumn.Origin.X);
						this.rightColumn.SplitDimension(numArray, i, dis, true);
					}
				}
			}
			this.Rebuild();
		}

		/// <summary>
		/// For the opening height only the top beam moves by the change; otherwise the sill and
		/// then the top beam are each asked for snap values and split where found.
		/// </summary>
		private void SetHeightSpan(int i, int dis)
		{
			int item = this.yStops[i];
			int num = this.yStops[i + 1];
			if (item == this.sill.Origin.Y && num == this.topBeam.Origin.Y)
			{
				Vector3d vector3d = Vector3d.YAxis * (double)(dis - (num - item));
				this.topBeam.Origin += vector3d;
			}
			else
			{
				int[] numArray = this.sill.GetSnapValues(this.yStops[i], this.yStops[i + 1], false);
				if (numArray != null)
				{
					this.sill.SplitDimension(numArray, i, dis, false);
				}
				numArray = this.topBeam.GetSnapValues(this.yStops[i], this.yStops[i + 1], false);
				if (numArray != null)
				{
					// Converts i to the top beam's own index by subtracting the stops below its
					// origin.
					i -= this.yStops.Count<int>((int a) => a < this.topBeam.Origin.Y);
					this.topBeam.SplitDimension(numArray, i, dis, false);
				}
			}
			this.Rebuild();
		}

		/// <summary>
		/// Maps a side to its part; any other value yields null, which callers check.
		/// </summary>
		private FigureObject GetPart(MenKanType mt)
		{
			FigureObject part = null;
			switch (mt)
			{
				case MenKanType.Top:
					{
						part = this.topBeam;
						break;
					}
				case MenKanType.Bottom:
					{
						part = this.sill;
						break;
					}
				case MenKanType.Left:
					{
						part = this.leftColumn;
						break;
					}
				case MenKanType.Right:
					{
						part = this.rightColumn;
						break;
					}
			}
			return part;
		}

		/// <summary>
		/// Text not starting with '?' or with no active state comes back unchanged; otherwise every
		/// leading '?' is stripped and the rest is looked up together with Name.
		/// </summary>
		private string ResolveInput(string txt)
		{
			if (!txt.StartsWith("?"))
			{
				return txt;
			}
			if (VerClass.ActiveState == null)
			{
				return txt;
			}
			return VerClass.ActiveState.FindValue(this.Name, txt.TrimStart(new char[] { '?' }));
		}

		/// <summary>
		/// All positions include Origin because grips live in world coordinates.
		/// </summary>
		public override void GetGripPoints(List<Grip> grips)
		{
			// Crosshair sits 2800 below the first y stop, centred on the overall width.
			int item = this.yStops[0] - 2800;
			int num = this.yStops.Last<int>() + 400;
			Point2d point2d = new Point2d((double)(this.xStops[0] + (this.xStops.Last<int>() - this.xStops[0]) / 2 + this.Origin.X), (double)(item + this.Origin.Y));
			grips.Add(new CrosshairGrip(point2d));
			// The name TextGrip, code 5,0, exists only when the entity is not embedded.
			if ((this.EditHandler == null ? true : this.EditCallback == null))
			{
				grips.Add(new TextGrip(point2d.To3d() + new Vector3d(0, 200, 0), new int[] { 5, 0 }));
			}
			Vector3d vector3d = new Vector3d(this.Origin.X, this.Origin.Y, 0);
			this.leftColumn.BuildGrips(grips, vector3d);
			this.rightColumn.BuildGrips(grips, vector3d);
			this.topBeam.BuildGrips(grips, vector3d);
			this.sill.BuildGrips(grips, vector3d);
			point2d = new Point2d((double)(this.xStops[0] + (this.xStops.Last<int>() - this.xStops[0]) / 2 + this.Origin.X), (double)(num + this.Origin.Y));
			// Check box grips carry codes 6,k; MoveGripPoints switches on k: 0 numbers, 1
			// stirrups, 2 side-wall anchoring.
			CheckBoxGrip checkBoxGrip = new CheckBoxGrip(point2d, "门洞编号", 200, this.showNumbers, new int[] { 6, 0 }, false);
			grips.Add(checkBoxGrip);
			point2d = new Point2d((double)this.xStops.Last<int>() + 20 + this.Origin.X, (double)(this.yStops[0] + this.yStops.Last<int>()) * 0.5 - 248 + this.Origin.Y);
			CheckBoxCiviGrip checkBoxCiviGrip = new CheckBoxCiviGrip(point2d, "门洞两侧开角筋", 100, this.stirrupsOverHeight, new int[] { 6, 1 }, 1.5708, false);
			grips.Add(checkBoxCiviGrip);
			point2d = new Point2d((double)(this.xStops[0] + (this.xStops.Last<int>() - this.xStops[0]) / 2 + this.Origin.X - 100), (double)(this.yStops.Last<int>() + 25 + this.Origin.Y));
			CheckBoxCiviGrip checkBoxCiviGrip1 = new CheckBoxCiviGrip(point2d, "门洞门槛开暗梁", 100, this.anchorBySideWall, new int[] { 6, 2 }, 0, false);
			grips.Add(checkBoxCiviGrip1);
			if (this.IsMarkerless())
			{
				return;
			}
			// Each marker gets an ArrowGrip at its position and a plain Grip at the overall width
			// along its angle; a 4000 width at angle 0 puts it 4000 to the right.
			int item1 = this.xStops.Last<int>() - this.xStops[0];
			for (int i = 0; i < this.Markers.Length; i++)
			{
				Point3d point3d = this.Markers[i];
				grips.Add(new ArrowGrip(point3d, i));
				Vector2d vector2d = new Vector2d(Math.Cos(point3d.Z), Math.Sin(point3d.Z));
				grips.Add(new Grip(point3d.To2d() + vector2d * (double)item1, i));
			}
		}

		/// <summary>
		/// Check box grips set flags; all others move by offset, with target being the dragged grip
		/// position in 2D.
		/// </summary>
		public override void MoveGripPoints(Grip g, Vector3d offset)
		{
			if ((g is CheckBoxGrip ? false : !(g is CheckBoxCiviGrip)))
			{
				Point2d target = (g.Point + offset).To2d();
				if (g is CrosshairGrip)
				{
					this.Origin = this.Origin + offset;
				}
				else if (g is ArrowGrip)
				{
					ArrowGrip arrowGrip = (ArrowGrip)g;
					// Moving the arrow changes X and Y and keeps the marker's angle.
					Point3d item = this.Markers[arrowGrip.Counter];
					item.X = target.X;
					item.Y = target.Y;
					this.Markers[arrowGrip.Counter] = item;
				}
				else if (!(g is TextGrip))
				{
					// A plain grip's Data is the marker index, and dragging it sets the angle from
					// the marker toward the target.
					int data = (int)g.Data;
					Point3d item1 = this.Markers[data];
					item1.Z = (target - item1.To2d()).Angle();
					this.Markers[data] = item1;
				}
				else
				{
					// Text grips belonging to another entity are ignored.
					if (!g.entity.Equals(this))
					{
						return;
					}
					int[] data1 = (int[])g.Data;
					FigureObject part = null;
					switch (data1[0])
					{
						case 1:
							{
								part = this.leftColumn;
								break;
							}
						case 2:
							{
								part = this.rightColumn;
								break;
							}
						case 3:
							{
								part = this.topBeam;
								break;
							}
						case 4:
							{
								part = this.sill;
								break;
							}
						case 5:
							{
								// The name is taken from text found near the grip; nothing changes
								// when none is found.
								string str = ((TextGrip)g).FindNearbyText();
								if (string.IsNullOrEmpty(str))
								{
									return;
								}
								this.Name = str;
								break;
							}
					}
					if (part != null)
					{
						part.ApplyGripEdit(g);
					}
				}
			}
			else
			{
				// flags[1] picks the setting; case 3 uses flags[2] equal to 4 to choose the sill
				// over the top beam.
				CheckBoxGrip checkBoxGrip = g as CheckBoxGrip;
				int[] flags = (int[])g.Data;
				switch (flags[1])
				{
					case 0:
						{
							if (checkBoxGrip.Checked)
							{
								this.ShowGangJin = TypeConverter.StandardValueNames[0];
							}
							else
							{
								this.ShowGangJin = TypeConverter.StandardValueNames[1];
							}
							break;
						}
					case 1:
						{
							// Part dimensions are rebuilt because the column span drawn depends on
							// this flag.
							this.stirrupsOverHeight = ((CheckBoxCiviGrip)g).Checked;
							this.leftColumn.RebuildDimensions();
							this.rightColumn.RebuildDimensions();
							this.topBeam.RebuildDimensions();
							this.sill.RebuildDimensions();
							break;
						}
					case 2:
						{
							this.anchorBySideWall = ((CheckBoxCiviGrip)g).Checked;
							break;
						}
					case 3:
						{
							FigureObject marked = this.topBeam;
							if (flags[2] == 4)
							{
								marked = this.sill;
							}
							marked.ShowMark = ((CheckBoxCiviGrip)g).Checked;
							break;
						}
				}
			}
		}

		/// <summary>
		/// Writes a version byte and then every persisted field in a fixed order that ReadFiele
		/// must mirror; derived lists are not written.
		/// </summary>
		public override void WriteFiele(SnowFile f)
		{
			base.WriteFiele(f);
			// Version 2 marks the presence of both trailing flags; ReadFiele reads
			// stirrupsOverHeight only when the byte is above 0 and anchorBySideWall only above 1.
			f.WriteByte((byte)2);
			f.WriteText(this.name, VerClass.TextEncoding);
			f.WriteInt32(this.count);
			f.WriteUInt16(this.cornerBarLength);
			f.WriteObject<SlotJoinOptions>(this.cornerBars);
			f.WriteText(this.beamAnchor, VerClass.TextEncoding);
			f.WriteText(this.topHook, VerClass.TextEncoding);
			f.WriteText(this.bottomHook, VerClass.TextEncoding);
			f.WriteText(this.beamHook, VerClass.TextEncoding);
			f.WriteText(this.firstXText, VerClass.TextEncoding);
			f.WriteText(this.firstYText, VerClass.TextEncoding);
			f.WritePoint3dArray(this.Markers);
			f.WritePoint3d(this.Origin);
			f.WriteObject<FigureObject>(this.leftColumn);
			f.WriteObject<FigureObject>(this.rightColumn);
			f.WriteObject<FigureObject>(this.topBeam);
			f.WriteObject<FigureObject>(this.sill);
			f.WriteText(this.topAnchor, VerClass.TextEncoding);
			f.WriteText(this.bottomAnchor, VerClass.TextEncoding);
			f.WriteBool(this.showNumbers);
			f.WriteBool(this.stirrupsOverHeight);
			f.WriteBool(this.anchorBySideWall);
		}

		/// <summary>
		/// Reads fields in WriteFiele order; the stop lists and corners come from a later Rebuild.
		/// </summary>
		public override void ReadFiele(SnowFile f)
		{
			base.ReadFiele(f);
			int num = f.ReadByte();
			this.name = f.ReadText(VerClass.TextEncoding);
			this.count = f.ReadInt32();
			this.cornerBarLength = f.ReadUInt16();
			this.cornerBars = f.ReadObject<SlotJoinOptions>();
			this.beamAnchor = f.ReadText(VerClass.TextEncoding);
			this.topHook = f.ReadText(VerClass.TextEncoding);
			this.bottomHook = f.ReadText(VerClass.TextEncoding);
			this.beamHook = f.ReadText(VerClass.TextEncoding);
			this.firstXText = f.ReadText(VerClass.TextEncoding);
			this.firstYText = f.ReadText(VerClass.TextEncoding);
			// A null marker array leaves the current markers in place.
			Point3d[] pointArray = f.ReadPoint3dArray();
			if (pointArray != null)
			{
				this.Markers = pointArray.ToArray<Point3d>();
			}
			this.Origin = f.ReadPoint3d();
			this.leftColumn = f.ReadObject<FigureObject>();
			this.rightColumn = f.ReadObject<FigureObject>();
			this.topBeam = f.ReadObject<FigureObject>();
			this.sill = f.ReadObject<FigureObject>();
			this.topAnchor = f.ReadText(VerClass.TextEncoding);
			this.bottomAnchor = f.ReadText(VerClass.TextEncoding);
			this.showNumbers = f.ReadBool();
			if (num > 0)
			{
				this.stirrupsOverHeight = f.ReadBool();
			}
			if (num > 1)
			{
				this.anchorBySideWall = f.ReadBool();
			}
		}

		/// <summary>
		/// Recomputes part dimensions, rebuilds stops and records, repositions parts and derives
		/// corners and segments; the stop order must stay sill, opening, top beam and left,
		/// opening, right, because split indices and record indices rely on it.
		/// </summary>
		internal void Rebuild()
		{
			this.leftColumn.RebuildDimensions();
			this.rightColumn.RebuildDimensions();
			this.topBeam.RebuildDimensions();
			this.sill.RebuildDimensions();
			// Fresh lists each time; references taken earlier are not updated.
			this.xStops = new List<int>();
			this.yStops = new List<int>();
			this.xRecords = new List<FileRecord>();
			this.yRecords = new List<FileRecord>();
			List<int> nums = this.sill.GetDimensionValues(false, this.yRecords, true).ToList<int>();
			this.yStops.AddRange(nums.ToList<int>());
			// With sill values {0, 250, 2100} and top values {4900, 5200}, yStops becomes {0, 250,
			// 2100, 4900, 5200} and ySplitIndex 2, so the opening span is 2100 to 4900.
			this.ySplitIndex = nums.Count - 1;
			// The opening record goes between the sill's and the top beam's records, matching the
			// span that ySplitIndex points to.
			this.yRecords.Add(this.FirstYNode());
			List<int> nums1 = this.topBeam.GetDimensionValues(false, this.yRecords, true).ToList<int>();
			this.yStops.AddRange(nums1.ToList<int>());
			List<int> nums2 = this.leftColumn.GetDimensionValues(true, this.xRecords, true).ToList<int>();
			this.xStops.AddRange(nums2.ToList<int>());
			this.xSplitIndex = nums2.Count - 1;
			this.xRecords.Add(this.FirstXNode());
			List<int> nums3 = this.rightColumn.GetDimensionValues(true, this.xRecords, true).ToList<int>();
			this.xStops.AddRange(nums3.ToList<int>());
			// Beam origins are parked 1500 right of the last x stop and column origins 1500 below
			// the first y stop; columns keep their X and beams their Y.
			this.topBeam.Origin = new Point3d(this.xStops.Last<int>() + 1500, this.topBeam.Origin.Y, 0);
			this.sill.Origin = new Point3d(this.xStops.Last<int>() + 1500, this.sill.Origin.Y, 0);
			this.leftColumn.Origin = new Point3d(this.leftColumn.Origin.X, this.yStops[0] - 1500, 0);
			this.rightColumn.Origin = new Point3d(this.rightColumn.Origin.X, this.yStops[0] - 1500, 0);
			// Left max 1100, right min 3000, top min 4900 and sill max 2100 give corners
			// (1100,4900), (3000,4900), (3000,2100), (1100,2100).
			int num = nums2.Max();
			int num1 = nums3.Min();
			int num2 = nums1.Min();
			int num3 = nums.Max();
			this.cornerPoints = new List<Point2d>()
			{
				new Point2d((double)num, (double)num2),
				new Point2d((double)num1, (double)num2),
				new Point2d((double)num1, (double)num3),
				new Point2d((double)num, (double)num3)
			};
			this.segments = SplitSegment.SplitAll(nums2, nums3, nums1, nums);
			// Outlines are rebuilt only when already built and non-empty; otherwise DrawMarker
			// builds them lazily.
			if ((this.Outlines == null ? false : this.Outlines.Count != 0))
			{
				this.BuildOutlines();
			}
		}

		/// <summary>
		/// Snow calls this after the saved data is read back (Copy, undo), so the stops and
		/// corners that ApplyParameters, Draw and the grips index into are rebuilt from it.
		/// </summary>
		public override void CreatedEvent()
		{
			this.Rebuild();
		}

		/// <summary>
		/// Columns get profiles over 0 to the total height; beams over the outer x extent.
		/// </summary>
		internal void RefreshSideSegments()
		{
			int height = this.yStops.Last<int>() - this.yStops[0];
			this.leftColumn.Profiles = this.leftColumn.BuildNfpPolygons(0, height, true);
			this.rightColumn.Profiles = this.rightColumn.BuildNfpPolygons(0, height, true);
			this.topBeam.Profiles = this.topBeam.BuildNfpPolygons(this.xStops[0], this.xStops.Last<int>(), true);
			this.sill.Profiles = this.sill.BuildNfpPolygons(this.xStops[0], this.xStops.Last<int>(), true);
		}

		internal void ClearSegments()
		{
			this.leftColumn.Profiles.Clear();
			this.rightColumn.Profiles.Clear();
			this.topBeam.Profiles.Clear();
			this.sill.Profiles.Clear();
			this.topBeam.Guides.Clear();
			this.sill.Guides.Clear();
		}

		/// <summary>
		/// Takes the name from the first cell, looks up new opening width and height by the texts
		/// of the Code -1 and Code -2 records, applies them, then lets each part read the row.
		/// </summary>
		internal void LoadFromSource(TableRow row)
		{
			this.Name = row[0].text;
			// Rebuild always appends a Code -1 record, so this lookup has at least one after a
			// rebuild.
			string value = row.FindValueByName(this.xRecords.Where((FileRecord F) => F.Code == -1).ToArray<FileRecord>()[0].Text);
			if (value != null)
			{
				List<int> widths = Text.ToIntS(value);
				if (widths != null && widths.Count == 1)
				{
					// The count of stops at or before the left column origin, minus one, is that
					// origin's index, which starts the opening-width span.
					this.SetWidthSpan(this.xStops.Count<int>((int a) => a <= this.leftColumn.Origin.X) - 1, widths[0]);
				}
			}
			value = row.FindValueByName(this.yRecords.Where((FileRecord F) => F.Code == -2).ToArray<FileRecord>()[0].Text);
			if (value != null)
			{
				List<int> heights = Text.ToIntS(value);
				if (heights != null && heights.Count == 1)
				{
					// With yStops {0, 250, 2100, 4900, 5200} and top origin 4900, the count is 4,
					// minus 2 gives index 2, the span 2100 to 4900.
					this.SetHeightSpan(this.yStops.Count<int>((int a) => a <= this.topBeam.Origin.Y) - 2, heights[0]);
				}
			}
			this.sill.ApplyAirRows(row);
			this.leftColumn.ApplyAirRows(row);
			this.topBeam.ApplyAirRows(row);
			this.rightColumn.ApplyAirRows(row);
			this.Rebuild();
			// Reassigning the flag pushes visibility onto the parts just updated.
			this.ShowGangJin = this.ShowGangJin;
		}

		internal void SelectWithin(Bound2d bound, bool select)
		{
			// A full layout runs first so beam hit areas match the current geometry before
			// toggling.
			this.LayoutForOutput(OutType.全部);
			Vector2d move = new Vector2d(this.Origin.X, this.Origin.Y);
			this.topBeam.ToggleHits(bound, move, select);
			this.sill.ToggleHits(bound, move, select);
		}

		/// <summary>
		/// Prepares the parts' output items for one output kind: side extents for the columns,
		/// curve and region resets by kind, beam items within the inner column faces,
		/// cover-adjusted regions for anchorage texts and column dimension strings.
		/// </summary>
		internal void LayoutForOutput(OutType type = OutType.全部)
		{
			int left = this.xStops[0];
			int right = this.xStops.Last<int>();
			int height = this.yStops.Last<int>() - this.yStops[0];
			// Column sides: height minus top thickness, sill thickness, repeated; with
			// stirrupsOverHeight the last two become the opening top and bottom measured from the
			// first y stop.
			int[] sides = new int[] { height - this.BanHouTop, this.BanHou, height - this.BanHouTop, this.BanHou };
			if (this.stirrupsOverHeight)
			{
				sides = new int[] { sides[0], sides[1], this.yStops[this.ySplitIndex + 1] - this.yStops[0], this.yStops[this.ySplitIndex] - this.yStops[0] };
			}
			int leftWidth = this.leftColumn.Outline.GetFirstEdgeLength();
			int rightWidth = this.rightColumn.Outline.GetFirstEdgeLength();
			// SideToggle is a static set before each column update and cleared before the beams,
			// so the order matters.
			WallSegment.SideToggle = 1;
			this.leftColumn.UpdateItemsForSide(sides);
			WallSegment.SideToggle = 1;
			this.rightColumn.UpdateItemsForSide(sides);
			// OutType.门梁 always resets column curves; OutType.上部 and OutType.门柱 do so only when
			// IsLimitDisabled returns true.
			bool resetColumns;
			if (type == OutType.门梁)
			{
				resetColumns = true;
			}
			else if (type == OutType.上部 || type == OutType.门柱)
			{
				resetColumns = UserSettings.Current.IsLimitDisabled();
			}
			else
			{
				resetColumns = false;
			}
			if (resetColumns)
			{
				this.leftColumn.ResetCurves();
				this.rightColumn.ResetCurves();
			}
			WallSegment.SideToggle = 0;
			// Beam items are bounded by the inner column faces: left stop plus left width and
			// right stop minus right width.
			sides = new int[] { left + leftWidth, right - rightWidth };
			this.topBeam.ResetRegions();
			this.topBeam.ResetCurves();
			this.sill.ResetRegions();
			this.sill.ResetCurves();
			if (type == OutType.门梁)
			{
				this.leftColumn.ResetRegions();
				this.rightColumn.ResetRegions();
			}
			if (type == OutType.门梁 || type == OutType.上部 || type == OutType.全部)
			{
				this.topBeam.UpdateItemsForSide(sides);
			}
			if (type == OutType.下部 || type == OutType.全部)
			{
				this.sill.UpdateItemsForSide(sides);
			}
			// Integers parsed from Notes; the first sets the left clone's boundary point 2 width
			// and the second, or the first when there is one, the right clone's. An empty list
			// makes the covers[0] access throw.
			List<int> covers = Text.ToIntS(UserSettings.Current.Notes);
			FigureObject column = this.leftColumn.Clone();
			for (int i = 0; i < column.Outline.BoundaryPoints.Length; i++)
			{
				BPoint point = column.Outline.BoundaryPoints[i];
				if (i == 2)
				{
					point.Width = covers[0];
				}
				else
				{
					point.Width = 0;
				}
				column.Outline.BoundaryPoints[i] = point;
			}
			// Regions are built on clones so the live columns keep their boundary widths, then
			// shifted to the first and last x stops.
			List<PlanarRegion> leftRegions = column.BuildNfpPolygons(0, this.yStops.Last<int>(), false);
			Vector3d move = new Vector3d((double)left, 0, 0);
			for (int i = 0; i < leftRegions.Count; i++)
			{
				List<Point3d> points = leftRegions[i].GetWorldPoints().Select((Point3d F) => F + move).ToList<Point3d>();
				leftRegions[i] = new PlanarRegion(points, leftRegions[i].Thickness);
			}
			column = this.rightColumn.Clone();
			for (int i = 0; i < column.Outline.BoundaryPoints.Length; i++)
			{
				BPoint point = column.Outline.BoundaryPoints[i];
				if (i == 2)
				{
					point.Width = covers.Count > 1 ? covers[1] : covers[0];
				}
				else
				{
					point.Width = 0;
				}
				column.Outline.BoundaryPoints[i] = point;
			}
			List<PlanarRegion> rightRegions = column.BuildNfpPolygons(0, this.yStops.Last<int>(), false);
			move = new Vector3d((double)right, 0, 0);
			for (int i = 0; i < rightRegions.Count; i++)
			{
				List<Point3d> points = rightRegions[i].GetWorldPoints().Select((Point3d F) => F + move).ToList<Point3d>();
				rightRegions[i] = new PlanarRegion(points, rightRegions[i].Thickness);
			}
			// Column widths are reduced by the same values before being passed for anchorage
			// layout.
			leftWidth -= covers[0];
			rightWidth -= covers.Count > 1 ? covers[1] : covers[0];
			this.topBeam.LayoutItemTexts(leftRegions, rightRegions, this.LaeF, this.LWG, leftWidth, rightWidth, this.anchorBySideWall);
			this.sill.LayoutItemTexts(leftRegions, rightRegions, this.LaeF, this.LWG, leftWidth, rightWidth, this.anchorBySideWall);
			// When either beam shows its mark, beam intervals are trimmed against the column
			// outlines shifted by origin plus offset.
			if (this.topBeam.ShowMark || this.sill.ShowMark)
			{
				Vector2d lmove = new Vector2d(this.leftColumn.Origin.X + this.leftColumn.Offset.X, 0);
				Vector2d rmove = new Vector2d(this.rightColumn.Origin.X + this.rightColumn.Offset.X, 0);
				Snow.Polygon leftPolygon = new Snow.Polygon(this.leftColumn.Outline.BoundaryPoints.Select((BPoint F) => GeometryHelpers.ToPoint2dExact(F.Position) + lmove).ToList<Point2d>());
				Snow.Polygon rightPolygon = new Snow.Polygon(this.rightColumn.Outline.BoundaryPoints.Select((BPoint F) => GeometryHelpers.ToPoint2dExact(F.Position) + rmove).ToList<Point2d>());
				this.topBeam.TrimIntervals(leftPolygon, rightPolygon);
				this.sill.TrimIntervals(leftPolygon, rightPolygon);
			}
			// A second integer list, parsed from ProjectName, goes to the column dimension strings
			// with both thicknesses.
			covers = Text.ToIntS(UserSettings.Current.ProjectName);
			int[] thicknesses = new int[] { this.BanHouTop, this.BanHou };
			this.leftColumn.UpdateDimensionStrings(this.TopLaf, this.TWG, this.BottomLaf, this.BWG, thicknesses, covers);
			this.rightColumn.UpdateDimensionStrings(this.TopLaf, this.TWG, this.BottomLaf, this.BWG, thicknesses, covers);
		}

		/// <summary>
		/// Builds the two column outlines in one frame: the left one shifted by its dimension
		/// extent plus offset X, the right one by its first value minus the left's first value plus
		/// offset X.
		/// </summary>
		private void BuildOutlines()
		{
			this.Outlines = new List<Point2d[]>();
			int[] numArray = this.leftColumn.GetDimensionValues(true, null, true);
			Vector2d vector2d = new Vector2d((double)(numArray.Last<int>() - numArray[0] + this.leftColumn.Offset.X), 0);
			this.Outlines.Add(
				this.leftColumn.Outline.BoundaryPoints.Select<BPoint, Point2d>((BPoint F) => GeometryHelpers.ToPoint2dExact(F.Position) + vector2d).ToArray<Point2d>());
			int[] numArray1 = this.rightColumn.GetDimensionValues(true, null, true);
			vector2d = new Vector2d((double)(numArray1[0] - numArray[0] + this.rightColumn.Offset.X), 0);
			this.Outlines.Add(
				this.rightColumn.Outline.BoundaryPoints.Select<BPoint, Point2d>((BPoint F) => GeometryHelpers.ToPoint2dExact(F.Position) + vector2d).ToArray<Point2d>());
		}

		/// <summary>
		/// Null settings are ignored; otherwise the first vertical span and six bar texts are
		/// copied from settings properties, LWG passing through its letter filter.
		/// </summary>
		internal void ApplyParameters(UserSettings o)
		{
			if (o == null)
			{
				return;
			}
			// Index 0 is the first vertical span, and the value goes through SetHeightSpan's
			// routing and its own rebuild.
			this.SetHeightSpan(0, (int)o.MaxRecords);
			this.TWG = o.ContactEmail;
			this.TopLaf = o.BackupPath;
			this.BWG = o.ContactPhone;
			this.BottomLaf = o.LogPath;
			this.LaeF = o.UserName;
			this.LWG = o.ServerAddress;
		}

		/// <summary>
		/// Builds a side-by-side preview: for OutType.上部 a text block plus both columns, for other
		/// kinds both beams.
		/// </summary>
		private EImage CreatePreview(OutType dt)
		{
			EImage eImage = new EImage();
			EImage eImage1 = new EImage();
			// Both images are flipped in Y.
			eImage.Scale(1f, -1f);
			eImage1.Scale(1f, -1f);
			if (dt == OutType.上部)
			{
				EImage eImage2 = new EImage();
				eImage2.SetColor(System.Drawing.Color.Black);
				Rain.TextStyle.DrawString(eImage2, "构件名" + this.Name, new Grand.Pointf(), 120f, 0f, 0.7f, 0);
				// Texts report the name, the column span, the sill height less its first edge, and
				// the gaps between column and beam stops.
				Rain.TextStyle.DrawString(eImage2, "门洞宽度" + Math.Abs(this.yStops[1] - this.yStops[this.yStops.Count - 1]).ToString(), new Grand.Pointf(0f, -140f), 120f, 0f, 0.7f, 0);
				Rain.TextStyle.DrawString(eImage2, "门洞高度" + (GeometryHelpers.RoundToTenth(this.sill.Outline.GetBounds().Height) - this.sill.Outline.GetFirstEdgeLength()).ToString(), new Grand.Pointf(0f, -280f), 120f, 0f, 0.7f, 0);
				List<int> nums = this.sill.GetDimensionValues(false, new List<FileRecord>(), true).ToList<int>();
				List<int> nums1 = this.topBeam.GetDimensionValues(false, new List<FileRecord>(), true).ToList<int>();
				List<int> nums2 = this.leftColumn.GetDimensionValues(true, new List<FileRecord>(), true).ToList<int>();
				List<int> nums3 = this.rightColumn.GetDimensionValues(true, new List<FileRecord>(), true).ToList<int>();
				Rain.TextStyle.DrawString(eImage2, "底标高", new Grand.Pointf(0f, -420f), 120f, 0f, 0.7f, 0);
				Rain.TextStyle.DrawString(eImage2, string.Concat((nums3[0] - nums2.Last<int>()).ToString(), " ", Math.Abs(nums.Last<int>() - nums1[0]).ToString()), new Grand.Pointf(10f, -560f), 120f, 0f, 0.7f, 0);
				eImage2.Draw(eImage);
				eImage.PushMatrix();
				eImage.Translate(eImage.Width + 150f, 0f);
				this.leftColumn.DrawPreview(eImage);
				eImage.PopMatrix();
				this.rightColumn.DrawPreview(eImage1);
			}
			else
			{
				this.topBeam.DrawPreview(eImage);
				this.sill.DrawPreview(eImage1);
			}
			EImage eImage3 = new EImage();
			// Scale fits the taller image to 200 with a floor of 0.17; height 1500 gives 0.133,
			// raised to 0.17, while 800 gives 0.25.
			float num = 200f / Math.Max(eImage.Height, eImage1.Height);
			if (num < 0.17)
			{
				num = 0.17f;
			}
			eImage3.Scale(num, num);
			eImage.Draw(eImage3);
			eImage3.PushMatrix();
			// The second image is placed the first image's width plus 200 further right.
			eImage3.Translate(eImage.Width + 200f, 0f);
			eImage1.Draw(eImage3);
			eImage3.PopMatrix();
			return eImage3;
		}

		/// <summary>
		/// Lays out the parts for the requested kind and writes their takeoff output plus a corner
		/// bar row through a writer stored in TakeoffWriter.Instance.
		/// </summary>
		private void WriteBook(BookOutput a, OutType dt)
		{
			TakeoffWriter.Instance = new TakeoffWriter(a);
			// Per kind: lay out, apply the kind to the beams with 0 and to the columns with the
			// sill thickness minus the second ProjectName integer, or the first when only one
			// exists.
			Action<OutType> action = (OutType FT) => {
				this.LayoutForOutput(FT);
				this.sill.ApplyOutType(FT, 0);
				this.topBeam.ApplyOutType(FT, 0);
				List<int> ints = Text.ToIntS(UserSettings.Current.ProjectName);
				int num = this.BanHou - (ints.Count > 1 ? ints[1] : ints[0]);
				this.leftColumn.ApplyOutType(FT, num);
				this.rightColumn.ApplyOutType(FT, num);
			};
			// OutType.未知 lays out the lower then upper kinds under the entity name and continues
			// as OutType.全部.
			if (dt == OutType.未知)
			{
				a.Name = this.Name;
				dt = OutType.全部;
				action(OutType.下部);
				action(OutType.上部);
			}
			else
			{
				// Combined kinds first write OutType.下部 through a recursive call, then continue
				// with their upper kind.
				if (dt == OutType.全部)
				{
					this.WriteBook(a, OutType.下部);
					dt = OutType.上部;
				}
				else if (dt == OutType.门柱下部)
				{
					this.WriteBook(a, OutType.下部);
					dt = OutType.门柱;
				}
				else if (dt == OutType.门梁下部)
				{
					this.WriteBook(a, OutType.下部);
					dt = OutType.门梁;
				}
				a.Name = string.Concat(this.Name, "底翻转组", dt.ToString(), "底筋");
				action(dt);
			}
			Action<BookOutput> action1 = (BookOutput outf) => {
				// The corner bar row is written only for OutType.上部, 下部, 门梁 and 全部.
				if (!(dt != OutType.上部 && dt != OutType.下部 && dt != OutType.门梁) || dt == OutType.全部)
				{
					outf.Start();
					outf.JSL = this.Count;
					outf.BeiZhu = "全跨";
					outf.AddBH("Vlf2tX6aaZ");
					outf.AddLength((SLength)this.JiaoJinLen);
					outf.JBZJ = new JB_2ZJ(this.cornerBars.JB, this.cornerBars.ZJ);
					// OutType.全部 writes four times the bar count and other kinds twice.
					outf.SL = this.cornerBars.SL * (dt == OutType.全部 ? 4 : 2);
					outf.End();
				}
			};
			TakeoffWriter.Instance.WriteOutput(this.Count, action1);
		}

		/// <summary>
		/// Yes writes every kind as OutType.未知, OK uses the kind chosen in the form, and any other
		/// result writes nothing; every item in es must be a DefenceEntity.
		/// </summary>
		public static void OutBook(Editor t, BookOutput book, List<object> es)
		{
			OutBook form = new OutBook();
			DialogResult dialogResult = t.ShowDialog(form);
			if (!(dialogResult == DialogResult.Yes ? false : dialogResult != DialogResult.OK))
			{
				OutType outType = form.GetOutputKind();
				if (dialogResult == DialogResult.Yes)
				{
					outType = OutType.未知;
				}
				for (int i = 0; i < es.Count; i++)
				{
					DefenceEntity defenceEntity = (DefenceEntity)es[i];
					// Previews are added only when EnableLogging is on: the upper one unless
					// OutType.门梁, the lower one unless OutType.门柱 or 门柱下部.
					if (UserSettings.Current.EnableLogging)
					{
						if (outType != OutType.门梁)
						{
							book.Start();
							book.AddImage(defenceEntity.CreatePreview(OutType.上部));
							book.End();
						}
						if ((outType == OutType.门柱 ? false : outType != OutType.门柱下部))
						{
							book.Start();
							book.AddImage(defenceEntity.CreatePreview(OutType.下部));
							book.End();
						}
					}
					defenceEntity.WriteBook(book, outType);
				}
			}
		}

		/// <summary>
		/// Creates a door opening at pt from four embedded part resources, top beam at Y 4900, sill
		/// at Y 2100, left column at X 1100, right at X 3000.
		/// </summary>
		internal static DefenceEntity CreateDoorEntity(Point2d pt)
		{
			DefenceEntity defenceEntity = new DefenceEntity(pt);
			defenceEntity.topBeam = FigureList.LoadFromBytes(GalriLio.Properties.Resources.门梁, new Point3d(0, 4900, 0));
			defenceEntity.sill = FigureList.LoadFromBytes(GalriLio.Properties.Resources.门槛, new Point3d(0, 2100, 0));
			defenceEntity.leftColumn = FigureList.LoadFromBytes(GalriLio.Properties.Resources.左门柱, new Point3d(1100, 0, 0));
			defenceEntity.rightColumn = FigureList.LoadFromBytes(GalriLio.Properties.Resources.右门柱, new Point3d(3000, 0, 0));
			// Rebuild fills the stops and corners before any Draw or grip call indexes them.
			defenceEntity.Rebuild();
			return defenceEntity;
		}
	}
}
