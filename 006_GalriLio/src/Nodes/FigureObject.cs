/*
 * Holds one side-oriented figure: an outline plus lists of posts, beams, members, brackets and
 * arcs placed relative to Origin. It renders, edits, serializes and measures that figure.
 * RebuildDimensions derives the cached ticks, labels, frame and segment lines, Offset and snap
 * positions from the outline; DrawFigure, DrawPreview and BuildGrips read those caches, so it must
 * run again after the outline changes. Edits come back as small integer tag arrays that DrawFigure
 * and BuildGrips attach to text and grips, where the second entry picks the item list and the
 * third the index; ApplyEdit and ApplyGripEdit route them. SplitDimension and ResizeDimension move
 * boundary points and carry attached items with them. Another group of methods builds 3D regions,
 * clips segments and figures against them, and sends the results to the takeoff writer.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grand;
using Forming;
using GalriLio;
using App.Editing.Persistence;
using App.Geometry.Extensions;
using DimensionDrafting;
using FigureLayouts;
using Grips.Labels;
using Markers;
using MaterialTakeoff;
using PlanarRegions;
using PlateProfiles;
using PolygonLayout;
using PolylineModel;
using PositionedModels;
using Resources;
using RowData;
using Settings;
using Shapes;
using SnapGeometry;
using StraightSkeleton;
using StructuralMembers;
using StructureLines;
using TextMarkers;
using WallSegments;

namespace Nodes
{
    internal class FigureObject : IFileObject
    {
        /// <summary>
        /// Mode values passed to SetMode in DrawSolids: HighlightMode around the green profile
        /// fill, and PaintMode around the solid cylinders when painting is on.
        /// </summary>
        private const Snow.GMode HighlightMode = (Snow.GMode)16;
        private const Snow.GMode PaintMode = (Snow.GMode)64;

        /// <summary>
        /// 横线基准坐标
        /// </summary>
        private List<Int32> tickPositions;
        /// <summary>
        /// 横线标注文字
        /// </summary>
        private List<FileRecord> tickLabels;
        /// <summary>
        /// ShowMark is the checkbox state that is drawn and offered as a grip in the horizontal
        /// layout. It is persisted only from format version 2 on, and TrimIntervals does nothing
        /// while it is false.
        /// </summary>
        internal Boolean ShowMark = false;
        /// <summary>
        /// Drawing, grips, snap values and absolute ticks add Origin, and in most cases Offset as
        /// well, to the outline's local coordinates.
        /// </summary>
        internal Point3d Origin;
        /// <summary>
        /// 方向类型
        /// </summary>
        internal MenKanType Side;
        /// <summary>
        /// RebuildDimensions, DrawFigure and UpdateItemsForSide address boundary points 0 to 4
        /// directly, so the outline needs at least five points for those calls.
        /// </summary>
        internal OutlineShape Outline;
        /// <summary>
        /// WriteCore persists the item lists in a fixed order: Brackets, Posts, Beams, Arcs,
        /// Stretches. An item's position in its list is the index carried in its edit tags, so
        /// reordering a list between drawing and editing sends later edits to a different item.
        /// </summary>
        internal List<PointChain> Posts;
        internal List<BeamDimension> Beams;
        internal List<StructuralMember> Stretches;
        internal List<PlateProfile> Brackets;
        internal List<StructureLine> Arcs;
        /// <summary>
        /// This class only draws Profiles (in DrawSolids) and clears them (in ClearMarkers);
        /// WriteCore does not store them.
        /// </summary>
        internal List<PlanarRegion> Profiles;
        /// <summary>
        /// 绘制左指引线用
        /// </summary>
        internal List<Point3d[]> Guides;
        /// <summary>
        /// Holds three open polylines built by RebuildDimensions: the outline from point 4 round
        /// through points 0 and 1, then break lines over edges 3→4 and 1→2. It stays null until
        /// RebuildDimensions runs, and DrawFigure and DrawPreview index it directly.
        /// </summary>
        private List<Point2d[]> frameLines;
        /// <summary>
        /// 抬头偏转位置
        /// </summary>
        internal Point3d Offset;
        /// <summary>
        /// Holds one two-point line per segment from Outline.GetSegments. It stays null until
        /// RebuildDimensions has run.
        /// </summary>
        private List<Point2d[]> segmentLines;
        /// <summary>
        /// Holds at most one Marker, which is added first and spans the extreme arc and bracket
        /// vertices, followed by plain PositionedBase points from posts and beam ticks. DrawFigure
        /// tells the two kinds apart by type.
        /// </summary>
        private List<PositionedBase> positions;
        /// <summary>
        /// 类型属于门
        /// </summary>
        private Boolean IsDoor()
        {
            // Compares the raw byte of Side with 2. Values above 2 select the layout whose ticks
            // run along X (the true axis of BuildTicks) with horizontal text, and many methods
            // below swap axes on this result.
            return (byte)Side > 2;
        }
        /// <summary>
        /// The tick caches, frameLines and segmentLines start null, so DrawFigure's null check on
        /// tickPositions triggers RebuildDimensions on the first draw. Every item list starts
        /// empty.
        /// </summary>
        public FigureObject()
        {
            tickPositions = null;
            tickLabels = null;
            ShowMark = false;
            Origin = new Point3d();
            Side = MenKanType.UnKnown;
            Outline = new OutlineShape();
            Posts = new List<PointChain>();
            Beams = new List<BeamDimension>();
            Stretches = new List<StructuralMember>();
            Brackets = new List<PlateProfile>();
            Arcs = new List<StructureLine>();
            Profiles = new List<PlanarRegion>();
            Guides = new List<Point3d[]>();
            frameLines = null;
            Offset = new Point3d();
            segmentLines = null;
            positions = new List<PositionedBase>();
        }
        /// <summary>
        /// 绘制
        /// </summary>
        internal void DrawFigure(Snow.Geometry image, Int32[] ints, Int32 from, Int32 toValue)
        {
            // tickPositions also serves as the "derived data built" flag: the other caches are
            // filled in the same RebuildDimensions call, so this one check covers them.
            if (tickPositions == null)
            {
                RebuildDimensions();
            }
            image.PushMatrix();
            // The position lines are shifted along one axis only: by Origin.Y + Offset.Y in the
            // horizontal layout, otherwise by Origin.X + Offset.X. The other coordinate comes from
            // the from/toValue or ints arguments rather than from the figure.
            image.Translated(new Point3d(IsDoor() ? 0 : Origin.X + Offset.X, IsDoor() ? Origin.Y + Offset.Y : 0, 0));
            for (Int32 i = 0; i < positions.Count; ++i)
            {
                if (positions[i] is Marker)
                {
                    image.SetColor(Color.Red);
                    Marker scatter = (Marker)positions[i];
                    Vector2d norm = IsDoor() ? Vector2d.XAxis : Vector2d.YAxis;
                    Point2d s = new Point2d(IsDoor() ? from : scatter.Position.X, IsDoor() ? scatter.Position.Y : from);
                    Point2d e = new Point2d(IsDoor() ? from : scatter.Anchor.X, IsDoor() ? scatter.Anchor.Y : from);
                    // Lines are spaced RowIndex apart starting at from. count is total / RowIndex
                    // + 1, plus one when the leftover is at least half a step, and the last line
                    // goes at toValue. Example: from 0, toValue 1000, RowIndex 300 gives leftover
                    // 100 < 150, count 4, lines at 0, 300, 600, 1000. With toValue 1160 the
                    // leftover is 260, so count is 5 and lines fall at 0, 300, 600, 900, 1160.
                    Int32 total = toValue - from;
                    Int32 count = total / scatter.RowIndex + 1;
                    if (total % scatter.RowIndex >= scatter.RowIndex * 0.5)
                    {
                        ++count;
                    }
                    for (Int32 j = 0; j < count; ++j)
                    {
                        Vector2d v = norm * (j == count - 1 ? total : j * scatter.RowIndex);
                        Snow.Geometry.DrawPolylineCha(image, new Snow.PolyPoint[]
                        {
                            new Snow.PolyPoint(s + v),
                            new Snow.PolyPoint(e + v),
                        }, 10, 7, false, 21);
                    }
                }
                else
                {
                    // Every other position becomes a magenta line from ints[0] to ints[1] across
                    // the figure at the point's own coordinate, so ints needs at least two
                    // entries.
                    image.SetColor(Color.Magenta);
                    PositionedBase scatter = positions[i];
                    if (IsDoor())
                    {
                        Snow.Geometry.DrawPolylineCha(image, new Snow.PolyPoint[]
                        {
                            new Snow.PolyPoint(ints[0], scatter.Position.Y),
                            new Snow.PolyPoint(ints[1], scatter.Position.Y),
                        }, 10, 7, false, 21);
                    }
                    else
                    {
                        Snow.Geometry.DrawPolylineCha(image, new Snow.PolyPoint[]
                        {
                            new Snow.PolyPoint(scatter.Position.X, ints[0]),
                            new Snow.PolyPoint(scatter.Position.X, ints[1]),
                        }, 10, 7, false, 21);
                    }
                }
            }
            image.PopMatrix();
            // Everything up to EndName is tagged with Side and drawn with Origin and then Offset
            // applied, so item coordinates are local to the outline.
            image.StartName(Side);
            image.PushMatrix();
            image.Translated(Origin);
            image.PushMatrix();
            image.Translated(Offset);
            image.SetColor(Color.Gold);
            // Edge 2→3 is drawn as a plain line. Edges 3→4 and 1→2 come from the break lines in
            // frameLines, and the rest of the outline is frameLines[0].
            image.DrawLine(GeometryHelpers.ToPoint2dExact(Outline.BoundaryPoints[2].Position), GeometryHelpers.ToPoint2dExact(Outline.BoundaryPoints[3].Position));
            image.DrawPolyline(frameLines[0], 1, false);
            image.DrawPolyline(frameLines[1], 1, false);
            image.DrawPolyline(frameLines[2], 1, false);

            image.SetColor(Color.Green);
            for (Int32 i = 0; i < segmentLines.Count; ++i)
            {
                image.DrawPolyline(segmentLines[i], 1, false);
            }

            Boolean isH = IsDoor();
            if (isH)   //组合门
            {
                image.SetColor(Color.FromArgb(0, 127, 255));
                // The title sits centred over the tick span at a fixed height: 510 for Top, -550
                // otherwise. Example: ticks 0 to 1800 put it at X 900. BuildGrips places the
                // matching checkbox grip 100 units left of that point at the same height.
                Point3d textleft = new Point3d(tickPositions[0] + (tickPositions.Last() - tickPositions[0]) / 2, (Side == MenKanType.Top ? 510 : -550), 0);
                image.DrawString(StringTable.nLo2e2GlSd(8312), textleft, 100, 0, 0.7, 0);
                image.PushMatrix();
                image.Translated(new Point3d(textleft.X - 75, textleft.Y + 15, 0));
                // The 50-unit square is the checkbox. When ShowMark is set, the three-point open
                // polyline inside it draws the tick.
                image.DrawPolyline(new Point2d[] { new Point2d(0, 0), new Point2d(50, 0), new Point2d(50, 50), new Point2d(0, 50) }, 5, true);
                if (ShowMark)
                {
                    image.DrawPolyline(new Point2d[] { new Point2d(0, 38), new Point2d(27.5, 10), new Point2d(69.3, 59.95) }, 15, false);
                }
                image.PopMatrix();
            }

            Vector2d n = isH ? Vector2d.XAxis : Vector2d.YAxis;
            Vector2d nL = isH ? Vector2d.YAxis : Vector2d.XAxis;
            // sign times 300 along nL pushes the dimension text to the outer side: -1 for Left and
            // Bottom, 1 for every other side.
            Int32 sign = (Side == MenKanType.Left || Side == MenKanType.Bottom ? -1 : 1);
            for (Int32 i = 0; i < tickPositions.Count - 1; ++i)
            {
                image.SetColor(Color.White);
                // One dimension is drawn per gap between consecutive ticks, and leg is the gap
                // length. Example: ticks 0, 600, 1500 give legs 600 at i = 0 and 900 at i = 1.
                Int32 leg = tickPositions[i + 1] - tickPositions[i];
                Point2d start = isH ? new Point2d(tickPositions[i], 0) : new Point2d(0, tickPositions[i]);
                Vector2d e = n * leg;
                Point2d text = start + e * 0.5 + nL * 300 * sign;
                // This tag reaches ApplyEdit as type 4 with info[3] = 0, where a typed number is
                // compared with leg and, if it differs, goes to SplitDimension. The second tag,
                // with info[3] = 1, edits the label through SetDimensionText.
                image.EditText(new Int32[] { (byte)Side, 4, i, 0, leg });
                // 1.57079 is about π/2, which turns the dimension and its label upright in the
                // vertical layout.
                Snow.Geometry.DrawRotatedDim(image, GeometryHelpers.DefaultDimension, start, start + e, text, leg.ToString(), isH ? 0 : 1.57079);
                // Labels whose record is not flagged are drawn red. The colour returns to white at
                // the start of the next iteration.
                if (!tickLabels[i].IsFlagged)
                {
                    image.SetColor(Color.Red);
                }
                image.EditText(new Int32[] { (byte)Side, 4, i, 1, leg });
                // The label sits 80 units beyond the dimension text along nL. In the horizontal
                // layout it goes the other way.
                image.DrawString(tickLabels[i].Text, (text + nL * 80 * (IsDoor() ? -1 : 1)).To3d(), 100, isH ? 0 : 1.57079, 0.7, 5);
            }
            // Each item group below draws its shape, a grey leader from the item to the near end
            // of its label line, and its text 30 units above that line's midpoint. The tag's
            // second entry is the type that ApplyEdit and ApplyGripEdit switch on: 7 for brackets,
            // 0 arcs, 2 beams, 3 members, 1 posts.
            image.SetColor(VerClass.PrimaryRed);
            for (Int32 i = 0; i < Brackets.Count; ++i)
            {
                PlateProfile juan = Brackets[i];
                Snow.Geometry.DrawPolylineCha(image, juan.OutlinePoints, 7, 7, false, 1);
                Point2d[] l = juan.GetLeaderLine();
                image.SetColor(VerClass.NeutralGray);
                image.DrawLine(l[0], l[1]);
                image.DrawLine(juan.GetLabelAnchor(), juan.FacesRight ? l[0] : l[1]);
                image.SetColor(VerClass.WarningRed);
                image.EditText(new Int32[] { (byte)Side, 7, i });
                image.DrawString(juan.GetLabelText(), (l[0].Mid(l[1]) + Vector2d.YAxis * 30).To3d(), VerClass.DefaultTextSize, 0, 0.7, 1);
            }
            for (Int32 i = 0; i < Arcs.Count; ++i)
            {
                StructureLine huo = Arcs[i];
                image.SetColor(VerClass.PrimaryRed);
                Snow.Geometry.DrawAround(image, huo.Vertices.Select(p => new Snow.PolyPoint(p.X, p.Y)).ToList(), (Int32)huo.StartKind, (Int32)huo.EndKind, 15, 6);
                Point2d[] l = huo.LeaderPoints;
                image.SetColor(VerClass.NeutralGray);
                image.DrawLine(l[0], l[1]);
                image.DrawLine(huo.TextLocation, huo.IsForward ? l[0] : l[1]);
                image.SetColor(VerClass.WarningRed);
                image.EditText(new Int32[] { (byte)Side, 0, i });
                image.DrawString(huo.Label, (l[0].Mid(l[1]) + Vector2d.YAxis * 30).To3d(), VerClass.DefaultTextSize, 0, 0.7, 1);
            }
            for (Int32 i = 0; i < Beams.Count; ++i)
            {
                BeamDimension gang = Beams[i];
                image.SetColor(VerClass.MagentaHighlight);
                GripState suo = gang.Grip;
                // Dots are placed every Rank units from StartPoint towards EndPoint, stopping
                // short of the end. Example: a length of 1000 with Rank 300 gives dots at 300, 600
                // and 900. A Rank of 0 or less draws no dots. BuildPositions and DrawPreview step
                // the same way.
                int boff = gang.Model.Rank;
                if (boff > 0)
                {
                    Point2d currP = GeometryHelpers.ToPoint2dFromPointf(gang.StartPoint);
                    Vector2d v = (GeometryHelpers.ToPoint2dFromPointf(gang.EndPoint) - currP).Normal();
                    Double len = v * (GeometryHelpers.ToPoint2dFromPointf(gang.EndPoint) - currP);
                    Boolean isFirst = true;
                    v = v * boff;
                    while (len > boff)
                    {
                        currP += v;
                        // The X and Y grip letters are drawn once, beside the first dot, and only
                        // when the beam's grip has an index. Their type 9 tags use the fourth
                        // entry to pick X (0) or Y (1) in ApplyEdit.
                        if (isFirst && suo.Index != -1)
                        {
                            image.SetColor(VerClass.MagentaHighlight);
                            image.EditText(new Int32[] { (byte)Side, 9, i, 0 });
                            image.DrawString(suo.IsFixedX ? StringTable.nLo2e2GlSd(8328) : StringTable.nLo2e2GlSd(8322), new Point3d(currP.X - 10, currP.Y, 0), 30, 0, 0.7, 6);
                            image.EditText(new Int32[] { (byte)Side, 9, i, 1 });
                            image.DrawString(suo.IsFixedY ? StringTable.nLo2e2GlSd(8340) : StringTable.nLo2e2GlSd(8334), new Point3d(currP.X + 10, currP.Y, 0), 30, 0, 0.7, 4);
                            isFirst = false;
                        }
                        image.SetColor(VerClass.MagentaHighlight);
                        image.FillCircle(currP.To3d(), 5);
                        len -= boff;
                    }
                }
                image.SetColor(VerClass.WarningRed);
                image.EditText(new Int32[] { (byte)Side, 2, i });
                Point2d[] posP = gang.GetArrowPoints();
                image.DrawString(gang.GetLabelText(), (posP[0].Mid(posP[1]) + Vector2d.YAxis * 30).To3d(), VerClass.DefaultTextSize, 0, 0.7, 1);
                image.SetColor(VerClass.NeutralGray);
                image.DrawLine(posP[0], posP[1]);
                // IsReversed picks which label-line end the grey lines to the beam's start and end
                // points leave from.
                Point2d anotherP = posP[gang.IsReversed ? 0 : 1];
                image.DrawLine(anotherP, GeometryHelpers.ToPoint2dFromPointf(gang.StartPoint));
                image.DrawLine(anotherP, GeometryHelpers.ToPoint2dFromPointf(gang.EndPoint));
            }
            for (Int32 i = 0; i < Stretches.Count; ++i)
            {
                StructuralMember huikou = Stretches[i];
                image.SetColor(VerClass.PrimaryRed);
                Snow.Geometry.DrawAround(image, new Snow.PolyPoint[] { new Snow.PolyPoint(huikou.StartPoint.X, huikou.StartPoint.Y, 0), new Snow.PolyPoint(huikou.EndPoint.X, huikou.EndPoint.Y, 0) }, (Int32)huikou.StartConnection, (Int32)huikou.EndConnection, 15, 6);
                Point2d[] posP = huikou.GetLabelSegment();
                image.EditText(new Int32[] { (byte)Side, 3, i });
                image.DrawString(huikou.LabelText(), (posP[0].Mid(posP[1]) + Vector2d.YAxis * 30).To3d(), VerClass.DefaultTextSize, 0, 0.7, 1);
                image.SetColor(VerClass.NeutralGray);
                image.DrawLine(posP[0], posP[1]);
                // A member's leader runs only to StartPoint, from the label-line end chosen by
                // LabelOnRight.
                image.DrawLine(posP[huikou.LabelOnRight ? 0 : 1], GeometryHelpers.ToPoint2dExact(huikou.StartPoint));
            }
            for (Int32 i = 0; i < Posts.Count; ++i)
            {
                PointChain huang = Posts[i];
                image.SetColor(VerClass.MagentaHighlight);
                for (Int32 j = 0; j < huang.Points.Length; ++j)
                {
                    Pointf ps = huang.Points[j];
                    image.FillCircle(GeometryHelpers.ToPoint2dExact(ps).To3d(), 12);
                    // Each post point with a stored label gets X and Y letters. Their type 8 tags
                    // hold the point index j and a 0/1 axis selector, which ApplyEdit's case 8
                    // reads.
                    GripState suo = huang.FindLabel(j);
                    if (suo.Index != -1)
                    {
                        image.EditText(new Int32[] { (byte)Side, 8, i, j, 0 });
                        image.DrawString(suo.IsFixedX ? StringTable.nLo2e2GlSd(8352) : StringTable.nLo2e2GlSd(8346), new Point3d(ps.X - 10f, ps.Y, 0), 30, 0, 0.7, 6);
                        image.EditText(new Int32[] { (byte)Side, 8, i, j, 1 });
                        image.DrawString(suo.IsFixedY ? StringTable.nLo2e2GlSd(8364) : StringTable.nLo2e2GlSd(8358), new Point3d(ps.X + 10f, ps.Y, 0), 30, 0, 0.7, 4);
                    }
                }
                image.SetColor(VerClass.WarningRed);
                Point2d[] posP = huang.GetArrowPoints();
                image.EditText(new Int32[] { (byte)Side, 1, i });
                image.DrawString(huang.BuildLabel(), (posP[0].Mid(posP[1]) + Vector2d.YAxis * 30).To3d(), VerClass.DefaultTextSize, 0, 0.7, 1);
                image.SetColor(VerClass.NeutralGray);
                image.DrawLine(posP[0], posP[1]);
                Point2d anotherP = posP[huang.IsForward ? 0 : 1];
                // SelectedIndex is cast to an index into Points to choose which post point the
                // leader runs to.
                image.DrawLine(anotherP, GeometryHelpers.ToPoint2dExact(huang.Points[(Int32)huang.SelectedIndex]));
            }
            // The two pops undo the Origin and Offset translations pushed after StartName.
            image.PopMatrix();
            image.PopMatrix();
            image.EndName();
        }
        /// <summary>
        /// 风向绘制
        /// </summary>
        internal void DrawSolids(Snow.Geometry image, Boolean[] reverseArray)
        {
            // reverseArray is read at fixed indices: 0 chooses outlined or filled profiles;
            // (byte)Side + 1 enables this side's guides and solids; 1 turns paint mode off; 6, 7
            // and 8 enable the post/beam, arc and bracket groups; 9, 10 and 11 mark those groups
            // as selected. It needs at least twelve entries, and more if the Side byte is above
            // 10.
            Int32 offsetIndex = (Byte)Side + 1;
            // When reverseArray[0] is false, only the profiles are drawn, filled green, and the
            // method returns after them.
            Boolean isOnlyWind = !reverseArray[0];
            if (isOnlyWind)
            {
                image.SetMode(HighlightMode);
                image.SetColor(Color.Green);
            }
            else
                image.SetColor(Color.White);
            for (Int32 i = 0; i < Profiles.Count; ++i)
            {
                PlanarRegion po = Profiles[i];
                List<Point3d> path = po.GetWorldPoints();
                if (!isOnlyWind)
                    image.DrawPolyline(path, true);
                if (isOnlyWind)
                    image.FillPolyline(path);
            }
            if (isOnlyWind)
                image.SetMode(HighlightMode);
            // The method stops here if this side's flag is false or if this was the profile-only
            // pass. Guides and solids therefore draw only when both reverseArray[0] and the side
            // flag are set.
            if (!reverseArray[offsetIndex])
                return;
            if (isOnlyWind)
                return;
            for (Int32 i = 0; i < Guides.Count; ++i)
            {
                image.DrawPolyline(Guides[i], false);
            }
            // Paint mode is on when reverseArray[1] is false; GetSolidColor then gives each group
            // its own colour instead of white.
            Boolean isPaint = !reverseArray[1];
            if (isPaint)
                image.SetMode(PaintMode);
            if (reverseArray[6])
            {
                // Every wall segment of every post and beam is drawn as a cylinder polyline with
                // the 15/30 arguments; arcs and brackets below use 10/20.
                image.SetColor(GetSolidColor(0, isPaint, reverseArray[9]));
                for (Int32 i = 0; i < Posts.Count; ++i)
                {
                    PointChain huang = Posts[i];
                    if (huang.Segments != null)
                    {
                        for (Int32 j = 0; j < huang.Segments.Length; ++j)
                        {
                            Snow.Geometry.DrawCylinderPolyline(image, huang.Segments[j].GetPoints(), 15, 30);
                        }
                    }
                }
                for (Int32 i = 0; i < Beams.Count; ++i)
                {
                    BeamDimension gang = Beams[i];
                    if (gang.Segments != null)
                    {
                        for (Int32 j = 0; j < gang.Segments.Length; ++j)
                        {
                            Snow.Geometry.DrawCylinderPolyline(image, gang.Segments[j].GetPoints(), 15, 30);
                        }
                    }
                }
            }
            if (reverseArray[7])
            {
                image.SetColor(GetSolidColor(1, isPaint, reverseArray[10]));
                for (Int32 i = 0; i < Arcs.Count; ++i)
                {
                    StructureLine huo = Arcs[i];
                    // Arc outlines are split into groups, and groups with fewer than two points
                    // are skipped. Each Dimensions entry of a group draws one copy of the
                    // polyline, lifted into 3D by ToPoint3dArray at that value.
                    List<FigureModel> fc90List = huo.Outline.SplitByGroups();
                    if (fc90List == null)
                        continue;
                    foreach (FigureModel fc90 in fc90List)
                    {
                        if (fc90.Points.Count < 2)
                            continue;
                        foreach (Int32 v in fc90.Dimensions)
                        {
                            Snow.Geometry.DrawCylinderPolyline(image, ToPoint3dArray(fc90.Points.ToArray(), fc90.IsHorizontal, v), 10, 20);
                        }
                    }
                }
            }
            if (reverseArray[8])
            {
                image.SetColor(GetSolidColor(2, isPaint, reverseArray[11]));
                for (Int32 i = 0; i < Brackets.Count; ++i)
                {
                    PlateProfile juan = Brackets[i];
                    FigureModel Fc = juan.Section;
                    if (Fc == null)
                        continue;
                    for (Int32 j = 0; j < Fc.Dimensions.Count; ++j)
                    {
                        Int32 v = Fc.Dimensions[j];
                        Snow.Geometry.DrawCylinderPolyline(image, ToPoint3dArray(Fc.Points.ToArray(), Fc.IsHorizontal, v), 10, 20);
                    }
                }
            }
            if (isPaint)
                image.SetMode(PaintMode);
        }
        /// <summary>
        /// 返回风向线颜色
        /// </summary>
        private Color GetSolidColor(Int32 index, Boolean isPaint, Boolean paintSelected)
        {
            // Neither painting nor selected gives white. Selected gives red whether or not
            // painting is on. Otherwise the group index picks magenta (0), gold (1), cyan (2) or
            // blue (3), and any other index falls back to magenta.
            if (!paintSelected && !isPaint)
            {
                return Color.White;
            }
            else if (paintSelected)
            {
                return Color.Red;
            }
            else
            {
                switch (index)
                {
                    case 0:
                        return Color.Magenta;
                    case 1:
                        return Color.Gold;
                    case 2:
                        return Color.Cyan;
                    case 3:
                        return Color.Blue;
                }
            }
            return Color.Magenta;
        }
        /// <summary>
        /// 编辑回调
        /// </summary>
        internal void ApplyEdit(String text, Int32[] info, Action<int> FF)
        {
            // 边那个约束y或者x
            GripState RIR = default(GripState);
            if (String.IsNullOrEmpty(text))
                return;
            // The text is normalised by Grand.JB.Replace before any case runs. Type and index come
            // from tags built in DrawFigure or BuildGrips, so info needs at least three entries,
            // or five for types 4 and 8.
            text = Grand.JB.Replace(text, true);
            Int32 type = info[1];
            Int32 index = info[2];
            switch (type)
            {
                case 8:
                    {
                        Int32 subIndex = info[3];
                        // Case 8 sets one post point's X or Y flag. Four table strings map to one
                        // op value and two others to a second; any other text leaves the label
                        // unchanged. info[4] chooses X (0) or Y (1), and the flag becomes true
                        // only when op equals the entry it is compared with.
                        RIR = Posts[index].FindLabel(subIndex);
                        text = text.ToLower();
                        String op = "";
                        if (text == StringTable.nLo2e2GlSd(8370) || text == StringTable.nLo2e2GlSd(8376) || text == StringTable.nLo2e2GlSd(8384) || text == StringTable.nLo2e2GlSd(8390))
                            op = StringTable.nLo2e2GlSd(8410);
                        else if (text == StringTable.nLo2e2GlSd(8398) || text == StringTable.nLo2e2GlSd(8404))
                            op = StringTable.nLo2e2GlSd(8416);
                        if (String.IsNullOrEmpty(op))
                            return;
                        if (info[4] == 0)
                            RIR.IsFixedX = (op == StringTable.nLo2e2GlSd(8422));
                        else
                            RIR.IsFixedY = (op == StringTable.nLo2e2GlSd(8428));
                        // The edited label is then stored on the post through AddOrReplaceLabel.
                        Posts[index].AddOrReplaceLabel(RIR);
                    }
                    break;
                case 9:
                    {
                        GripState beamState = Beams[index].Grip;
                        text = text.ToLower();
                        String op = "";
                        if (text == StringTable.nLo2e2GlSd(8434) || text == StringTable.nLo2e2GlSd(8440) || text == StringTable.nLo2e2GlSd(8448) || text == StringTable.nLo2e2GlSd(8454))
                            op = StringTable.nLo2e2GlSd(8474);
                        else if (text == StringTable.nLo2e2GlSd(8462) || text == StringTable.nLo2e2GlSd(8468))
                            op = StringTable.nLo2e2GlSd(8480);
                        if (String.IsNullOrEmpty(op))
                            return;
                        if (info[3] == 0)
                            beamState.IsFixedX = (op == StringTable.nLo2e2GlSd(8486));
                        else
                            beamState.IsFixedY = (op == StringTable.nLo2e2GlSd(8492));
                        // The beam's grip state is assigned back after the change. This follows
                        // case 8, except that info[3] is the axis selector here.
                        Beams[index].Grip = beamState;
                    }
                    break;
                case 7:
                    Brackets[index].SetModelText(text);
                    break;
                case 0:
                    Arcs[index].Label = text;
                    break;
                case 1:
                    Posts[index].ParseSpec(text);
                    break;
                case 2:
                    Beams[index].LoadModel(text);
                    break;
                case 3:
                    Stretches[index].SetSectionName(text);
                    break;
                case 4:
                    {
                        // With info[3] = 1 the text becomes the label record for gap index.
                        // Otherwise the first integer in the text is the new gap length; no
                        // number, or a value equal to the current leg in info[4], leaves the
                        // outline untouched.
                        if (info[3] == 1)
                        {
                            SetDimensionText(index, text, IsDoor());
                            break;
                        }
                        List<Int32> intList = Grand.Text.ToIntS(text);
                        if (intList == null || intList.Count == 0)
                            return;
                        if (info[4] == intList[0])
                            return;
                        // The current tick array is passed so SplitDimension can see both ends of
                        // the gap, and IsDoor() supplies the axis choice.
                        SplitDimension(tickPositions.ToArray(), index, intList[0], IsDoor());
                    }
                    break;
                case 6:
                    {
                        // Type 6 comes from the edge grips built by BuildGrips. The first integer
                        // must lie in 0–255. One prefix hands it to the FF callback, another
                        // applies it to every boundary point (index -1), and any other text
                        // applies it to the edge at index; SetDimensionValue then clamps it to
                        // 0–100.
                        List<Int32> intList = Grand.Text.ToIntS(text);
                        if (intList == null || intList.Count == 0 || intList[0] < 0 || intList[0] > 255)
                            return;
                        if (text.StartsWith(StringTable.nLo2e2GlSd(8498)))
                        {
                            FF(intList[0]);
                        }
                        else
                        {
                            if (text.StartsWith(StringTable.nLo2e2GlSd(8506)))
                            {
                                index = -1;
                            }
                            SetDimensionValue(index, intList[0]);
                        }
                    }
                    break;
                default:
                    break;

            }
        }
        /// <summary>
        /// 添加夹点
        /// </summary>
        internal void BuildGrips(List<Snow.Grip> grips, Vector3d offset)
        {
            // offset first gets this figure's Offset. 偏移坐标 (Origin plus that offset) is handed to
            // the edge grips, while the text grips below add Origin into offset and are placed
            // directly in drawing coordinates.
            offset = new Vector3d(offset.X + Offset.X, offset.Y + Offset.Y, 0);
            Point3d 偏移坐标 = Origin + offset;
            Int32 type = (byte)Side;
            if (IsDoor())   //组合门
            {
                // The checkbox grip sits 100 units left of the title centre drawn by DrawFigure,
                // at the same 510 / -550 height, and carries ShowMark as its state.
                Point2d p = new Point2d(tickPositions[0] + (tickPositions.Last() - tickPositions[0]) / 2 + 偏移坐标.X - 100, (Side == MenKanType.Top ? 510 : -550) + 偏移坐标.Y);
                CheckBoxCiviGrip Grip = new CheckBoxCiviGrip(p, StringTable.nLo2e2GlSd(8512), 100, ShowMark, new Int32[] { 6, 3, type }, 0, false);
                grips.Add(Grip);
            }
            // dates is reused for every edge, so each grip gets its own ToArray copy holding
            // {side, 6, edge index, start point Width}. ApplyEdit later reads the edge index as
            // info[2].
            Int32[] dates = new Int32[] { type, 6, -1, -1 };
            for (Int32 i = 1; i < Outline.BoundaryPoints.Length; ++i)
            {
                //每个点位
                BPoint pre = Outline.BoundaryPoints[i - 1];
                BPoint last = Outline.BoundaryPoints[i];
                Point2d p = GeometryHelpers.ToPoint2dExact(pre.Position.Middle(last.Position));
                dates[2] = i - 1;
                dates[3] = pre.Width;
                grips.Add(new ValueLabelGrip(p, dates.ToArray(), 偏移坐标));
                // When the loop reaches the last point it also adds the closing edge from that
                // point back to point 0. A five-point outline therefore yields five edge grips
                // indexed 0 to 4, and fewer than two points yield none.
                if (i == Outline.BoundaryPoints.Length - 1)
                {
                    pre = Outline.BoundaryPoints.Last();
                    last = Outline.BoundaryPoints[0];
                    p = GeometryHelpers.ToPoint2dExact(pre.Position.Middle(last.Position));
                    dates[2] = i;
                    dates[3] = pre.Width;
                    grips.Add(new ValueLabelGrip(p, dates.ToArray(), 偏移坐标));
                }
            }
            offset.X += Origin.X;
            offset.Y += Origin.Y;
            // Text grips sit at the midpoint of each item's label line and carry {side, type,
            // index} tags. The types match those DrawFigure writes, so ApplyGripEdit can route the
            // edits.
            for (Int32 i = 0; i < Arcs.Count; ++i)
            {
                StructureLine huo = Arcs[i];
                Point2d[] dian = huo.LeaderPoints;
                grips.Add(new TextGrip(dian[0].Mid(dian[1]).To3d() + offset, new Int32[] { type, 0, i }));
            }
            for (Int32 i = 0; i < Posts.Count; ++i)
            {
                PointChain hunag = Posts[i];
                Point2d[] dian = hunag.GetArrowPoints();
                grips.Add(new TextGrip(dian[0].Mid(dian[1]).To3d() + offset, new Int32[] { type, 1, i }));
            }
            for (Int32 i = 0; i < Beams.Count; ++i)
            {
                BeamDimension gang = Beams[i];
                Point2d[] dian = gang.GetArrowPoints();
                grips.Add(new TextGrip(dian[0].Mid(dian[1]).To3d() + offset, new Int32[] { type, 2, i }));
            }
            for (Int32 i = 0; i < Stretches.Count; ++i)
            {
                StructuralMember huikou = Stretches[i];
                Point2d[] dian = huikou.GetLabelSegment();
                grips.Add(new TextGrip(dian[0].Mid(dian[1]).To3d() + offset, new Int32[] { type, 3, i }));
            }
            for (Int32 i = 0; i < Brackets.Count; ++i)
            {
                PlateProfile juan = Brackets[i];
                Point2d[] dian = juan.GetLeaderLine();
                grips.Add(new TextGrip(dian[0].Mid(dian[1]).To3d() + offset, new Int32[] { type, 7, i }));
            }
        }
        /// <summary>
        /// 处理编辑
        /// </summary>
        public void ApplyGripEdit(Snow.Grip a)
        {
            // The grip is cast to TextGrip, and the text found near it goes by type to the same
            // setters as ApplyEdit, without ApplyEdit's normalisation. Empty text changes nothing.
            String text = ((TextGrip)a).FindNearbyText();
            if (String.IsNullOrEmpty(text))
                return;
            Int32[] info = (Int32[])a.Data;
            Int32 type = info[1];
            Int32 index = info[2];
            switch (type)
            {
                case 0:
                    Arcs[index].Label = text;
                    break;
                case 1:
                    Posts[index].ParseSpec(text);
                    break;
                case 2:
                    Beams[index].LoadModel(text);
                    break;
                case 3:
                    Stretches[index].SetSectionName(text);
                    break;
                case 7:
                    Brackets[index].SetModelText(text);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The reader is cast to FStream. ReadCore and WriteCore must keep the same field order.
        /// </summary>
        public void Read(IReadObject r)
        {
            ReadCore((FStream)r);
        }
        private void ReadCore(FStream r)
        {
            // The first byte is the format version. ShowMark is stored only from version 2 on, so
            // older data leaves ShowMark at its current value.
            Int32 ver = ((ArrayStream)r).ReadByte();
            Origin = r.ReadPoint3d();
            Side = (MenKanType)(Byte)((ArrayStream)r).ReadByte();
            Outline = r.ReadObject<OutlineShape>();
            Brackets = GeometryHelpers.ReadStreamObjects<PlateProfile>(r).ToList();
            Posts = GeometryHelpers.ReadStreamObjects<PointChain>(r).ToList();
            Beams = GeometryHelpers.ReadStreamObjects<BeamDimension>(r).ToList();
            Arcs = GeometryHelpers.ReadStreamObjects<StructureLine>(r).ToList();
            Stretches = GeometryHelpers.ReadStreamObjects<StructuralMember>(r).ToList();
            if (ver > 1)
                ShowMark = r.ReadBool();
            // Brackets with zero-width, zero-height bounds are dropped after reading; i-- keeps
            // the loop on the element that slides into the freed slot.
            if (Brackets.Count > 0)
            {
                for (Int32 i = 0; i < Brackets.Count; ++i)
                {
                    PlateProfile juan = Brackets[i];
                    if (juan.GetBounds().Width == 0 && juan.GetBounds().Height == 0)
                    {
                        Brackets.RemoveAt(i--);//宽高为0，说明从回风口初始化 - 为了配合历史文件，将数据支持可以均为0
                    }
                }
            }
        }
        public void Write(IWriteObject w)
        {
            WriteCore((FStream)w);
        }
        /// <summary>
        /// Writes version 2, then Origin, the Side byte, the outline, the five item lists and
        /// ShowMark. Offset, Profiles, Guides and the tick and line caches are not stored; Offset
        /// and the caches come back from RebuildDimensions.
        /// </summary>
        private void WriteCore(FStream w)
        {
            ((ArrayStream)w).WriteByte(2);
            w.WritePoint3d(Origin);
            ((ArrayStream)w).WriteByte((Byte)Side);
            w.WriteObject<OutlineShape>(Outline);
            GeometryHelpers.WriteStreamObjects(w, Brackets.Select<PlateProfile, IStreamSerializer>(i => i).ToList());
            GeometryHelpers.WriteStreamObjects(w, Posts.Select<PointChain, IStreamSerializer>(i => i).ToList());
            GeometryHelpers.WriteStreamObjects(w, Beams.Select<BeamDimension, IStreamSerializer>(i => i).ToList());
            GeometryHelpers.WriteStreamObjects(w, Arcs.Select<StructureLine, IStreamSerializer>(i => i).ToList());
            GeometryHelpers.WriteStreamObjects(w, Stretches.Select<StructuralMember, IStreamSerializer>(i => i).ToList());
            w.WriteBool(ShowMark);
        }
        /// <summary>
        /// 刷新数据结构
        /// </summary>
        internal void ClearMarkers()
        {
            // segmentLines is null until RebuildDimensions has run, so this requires a prior
            // rebuild.
            segmentLines.Clear();
            positions.Clear();
            if (Profiles != null)
                Profiles.Clear();
        }
        /// <summary>
        /// 结构体数据转化为 id数组
        /// </summary>
        internal void RebuildDimensions()
        {
            // 获取结构
            Outline.SimplifyOutline();
            // Ticks are built for both axes: the true call gives X ticks with their label records
            // in StrA, the false call Y ticks in StrB. The layout keeps the set along its own
            // axis, and both sets feed the Offset below.
            List<FileRecord> StrA = new List<FileRecord>();
            List<Int32> a = Outline.BuildTicks(StrA, true, Side);
            List<FileRecord> StrB = new List<FileRecord>();
            List<Int32> b = Outline.BuildTicks(StrB, false, Side);

            if (IsDoor())
            {
                tickPositions = a.ToList();
                tickLabels = StrA.ToList();
            }
            else
            {
                tickPositions = b.ToList();
                tickLabels = StrB.ToList();
            }

            // 六边形位置偏移
            if (Side == MenKanType.Left)
                Offset = new Point3d(-Math.Abs(a[0] - a.Last()), 0, 0);
            // Together with the Left case above, Offset pushes the drawing out by the full tick
            // span: Left and Right use the X span, Bottom and Top the Y span, each with the side's
            // sign. Example: X ticks 0, 600, 1500 give Offset (-1500, 0) for Left and (1500, 0)
            // for Right. A side of neither kind keeps its previous Offset.
            if (Side == MenKanType.Right)
                Offset = new Point3d(Math.Abs(a[0] - a.Last()), 0, 0);
            if (Side == MenKanType.Bottom)
                Offset = new Point3d(0, -Math.Abs(b[0] - b.Last()), 0);
            if (Side == MenKanType.Top)
                Offset = new Point3d(0, Math.Abs(b[0] - b.Last()), 0);
            frameLines = new List<Point2d[]>();
            //方形
            List<Point2d> lefts = new List<Point2d>();
            // frameLines[0] runs from point 4 to the last point and on to points 0 and 1. That
            // leaves edges 1→2, 2→3 and 3→4 to the two break lines and the plain gold line drawn
            // in DrawFigure.
            for (Int32 i = 4; i < Outline.BoundaryPoints.Length; ++i)
            {
                lefts.Add(GeometryHelpers.ToPoint2dExact(Outline.BoundaryPoints[i].Position));
            }
            lefts.Add(GeometryHelpers.ToPoint2dExact(Outline.BoundaryPoints[0].Position));
            lefts.Add(GeometryHelpers.ToPoint2dExact(Outline.BoundaryPoints[1].Position));
            frameLines.Add(lefts.ToArray());
            frameLines.Add(BuildBreakLine(GeometryHelpers.ToPoint2dExact(Outline.BoundaryPoints[3].Position), GeometryHelpers.ToPoint2dExact(Outline.BoundaryPoints[4].Position)).ToArray());
            frameLines.Add(BuildBreakLine(GeometryHelpers.ToPoint2dExact(Outline.BoundaryPoints[1].Position), GeometryHelpers.ToPoint2dExact(Outline.BoundaryPoints[2].Position)).ToArray());
            //六边形
            Segment[] segments = Outline.GetSegments();
            segmentLines = segments.Select(i => new Point2d[] { GeometryHelpers.ToPoint2dExact(i.Start), GeometryHelpers.ToPoint2dExact(i.End) }).ToList();
            // Once the outline is refreshed, every item recomputes its own layout with false.
            // BuildPositions runs last because it reads arc vertices, bracket corners, post points
            // and beam ends.
            foreach (PlateProfile juan in Brackets)
            {
                juan.AlignLabel(false);
                juan.BuildOutline();
            }
            foreach (PointChain l in Posts)
                l.Refresh(false);
            foreach (BeamDimension l in Beams)
                l.UpdateLayout(false);
            foreach (StructureLine l in Arcs)
                l.SetTruss(false);
            foreach (StructuralMember l in Stretches)
                l.UpdateLabelPlacement(false);
            BuildPositions();
        }
        /// <summary>
        /// 构造整体端口面
        /// </summary>
        private void BuildPositions()
        {
            positions = new List<PositionedBase>();
            // dV is the axis along which extremes are sought: X in the vertical layout, Y in the
            // horizontal one. A zero-length end vector means no extreme has been found yet, so the
            // first arc vertex or bracket corner seeds both start and end.
            Vector2d dV = Vector2d.XAxis;
            if (IsDoor())
                dV = Vector2d.YAxis;
            Vector2d end = new Vector2d();
            Vector2d start = new Vector2d();
            for (Int32 i = 0; i < Arcs.Count; ++i)
            {
                StructureLine frk = Arcs[i];
                if (end.Length() == 0)
                {
                    end = GeometryHelpers.ToPoint2dExact(frk.Vertices[0]) - new Point2d();
                    start = end;
                }
                for (Int32 j = 0; j < frk.Vertices.Length; ++j)
                {
                    Vector2d fe = GeometryHelpers.ToPoint2dExact(frk.Vertices[j]) - new Point2d();
                    Double p = fe * dV;
                    // end keeps the vertex with the largest projection on dV and start the
                    // smallest. Example: in the vertical layout, arc vertices at X 200, 900 and 50
                    // give end at X 900 and start at X 50.
                    if (p > end * dV)
                        end = fe;
                    if (p < start * dV)
                        start = fe;
                }
            }
            for (Int32 i = 0; i < Brackets.Count; ++i)
            {
                PlateProfile juan = Brackets[i];
                if (end.Length() == 0)
                {
                    end = GeometryHelpers.ToPoint2dExact(juan.Corners()[0]) - new Point2d();
                    start = end;
                }
                for (Int32 j = 0; j < juan.Corners().Length; ++j)
                {
                    Vector2d fe = GeometryHelpers.ToPoint2dExact(juan.Corners()[j]) - new Point2d();
                    Double p = fe * dV;
                    if (p > end * dV)
                        end = fe;
                    if (p < start * dV)
                        start = fe;
                }
            }
            // The single Marker takes its step from the first arc's Rank, or from the first
            // bracket's when there are no arcs, and spans start to end. DrawFigure repeats it
            // every RowIndex units.
            if (end.Length() > 0)
                positions.Add(new Marker { RowIndex = Arcs.Count > 0 ? Arcs[0].Structure.Rank : Brackets[0].Model.Rank, Position = end.ToPoint(), Anchor = start.ToPoint() });

            // Later points are compared only with entries added after the Marker. A post point or
            // beam tick within 5 units of an earlier plain point is skipped, but one near the
            // Marker is still added.
            Int32 offset = positions.Count;
            for (Int32 i = 0; i < Posts.Count; ++i)
            {
                PointChain huang = Posts[i];
                for (Int32 j = 0; j < huang.Points.Length; ++j)
                {
                    Point2d dian = GeometryHelpers.ToPoint2dExact(huang.Points[j]);
                    Boolean isSuccess = true;
                    for (Int32 k = offset; k < positions.Count; ++k)
                    {
                        if (GeometryHelpers.IsNearlyEqual2d(positions[k].Position, dian, 5))
                        {
                            isSuccess = false;
                            break;
                        }
                    }
                    if (isSuccess)
                        positions.Add(new PositionedBase { Position = dian });
                }
            }
            for (Int32 i = 0; i < Beams.Count; ++i)
            {
                BeamDimension gang = Beams[i];
                int boff = gang.Model.Rank;
                if (boff > 0)
                {
                    // Beam ticks step exactly like DrawFigure's dots: every Rank units from
                    // StartPoint, stopping before EndPoint.
                    Point2d currP = GeometryHelpers.ToPoint2dFromPointf(gang.StartPoint);
                    Vector2d v = (GeometryHelpers.ToPoint2dFromPointf(gang.EndPoint) - currP).Normal();
                    Double len = v * (GeometryHelpers.ToPoint2dFromPointf(gang.EndPoint) - currP);
                    v = v * boff;
                    while (len > boff)
                    {
                        currP += v;
                        Boolean isSuccess = true;
                        for (Int32 k = offset; k < positions.Count; ++k)
                        {
                            if (GeometryHelpers.IsNearlyEqual2d(positions[k].Position, currP, 5))
                            {
                                isSuccess = false;
                                break;
                            }
                        }
                        if (isSuccess)
                            positions.Add(new PositionedBase { Position = currP });
                        len -= boff;
                    }
                }
            }
        }
        /// <summary>
        /// start:开始点 - end 结束点
        /// </summary>
        private List<Point2d> BuildBreakLine(Point2d start, Point2d end)
        {
            // line is the unit vector from end towards start, so the first point lies 100 units
            // beyond start and the last 100 units beyond end. A zig-zag is cut into the middle:
            // points at 45% and 55% of the length sit on the line, and points at 48% and 52% are
            // pushed 40 units to opposite sides. Example: start (0,0), end (1000,0) gives X values
            // -100, 450, 480, 520, 550, 1100, with 480 and 520 offset by ±40 in Y.
            Vector2d line = start - end;
            Double lineL = line.Length();
            line = line.Normal();
            List<Point2d> list = new List<Point2d>() { start + line * 100 };
            list.Add(start - line * (lineL * 0.44999998807907104));
            list.Add(start - line * (lineL * 0.47999998927116394) + line.Rotate90() * 40);
            list.Add(start - line * (lineL * 0.5199999809265137) - line.Rotate90() * 40);
            list.Add(start - line * (lineL * 0.550000011920929));
            list.Add(end - line * 100);
            return list;
        }
        /// <summary>
        /// 返回结构
        /// </summary>
        internal Point3d[] ToPoint3dArray(Point2d[] lines, Boolean isX, Int32 data)
        {
            // isX chooses between ToPoint3dWithZ and ToPoint3dRotated to lift the 2D points into
            // 3D using data. DrawSolids calls this once per Dimensions entry.
            if (isX)
                return lines.Select(i => GeometryHelpers.ToPoint3dWithZ(i, data)).ToArray();
            return lines.Select(i => GeometryHelpers.ToPoint3dRotated(i, data)).ToArray();
        }
        /// <summary>
        /// 拉伸线
        /// </summary>
        internal Point3d[] BuildSegmentPoints(Point2d linePoint, Boolean isX, Int32 start, Int32 end)
        {
            // Builds the two ends of a line through one 2D point, the first at start and the
            // second at end minus 90, using the same axis choice as ToPoint3dArray.
            Point3d[] result = new Point3d[2];
            if (!isX)
            {
                result[0] = GeometryHelpers.ToPoint3dRotated(linePoint, start);
                result[1] = GeometryHelpers.ToPoint3dRotated(linePoint, end - 90);
            }
            else
            {
                result[0] = GeometryHelpers.ToPoint3dWithZ(linePoint, start);
                result[1] = GeometryHelpers.ToPoint3dWithZ(linePoint, end - 90);
            }
            return result;
        }
        /// <summary>
        /// 设置 isShow
        /// </summary>
        internal void SetShow(Boolean value)
        {
            // Sets HasNote on the model of every item in all five lists, skipping lists that are
            // null or empty.
            if (Beams != null && Beams.Count > 0)
                Beams.ForEach(i => i.Model.HasNote = value);
            if (Posts != null && Posts.Count > 0)
                Posts.ForEach(i => i.Struct.HasNote = value);
            if (Arcs != null && Arcs.Count > 0)
                Arcs.ForEach(i => i.Structure.HasNote = value);
            if (Stretches != null && Stretches.Count > 0)
                Stretches.ForEach(i => i.Section.HasNote = value);
            if (Brackets != null && Brackets.Count > 0)
                Brackets.ForEach(i => i.Model.HasNote = value);
        }
        /// <summary>
        /// 克隆
        /// </summary>
        internal FigureObject Clone()
        {
            // Copies by writing this object to a stream and reading it back. The copy keeps only
            // what WriteCore stores; Offset, Guides, Profiles and the cached tick and line data
            // are not carried over.
            FStream w = new FStream();
            w.WriteObject(this);
            ((ArrayStream)w).Position = 0;
            FigureObject result = w.ReadObject<FigureObject>();
            ((ArrayStream)w).Close();
            return result;
        }
        /// <summary>
        /// 取出边界
        /// </summary>
        internal Bound2d GetBounds()
        {
            // Merges the non-empty bounds of the outline and every item, then shifts the box so X1
            // and Y1 become 0, leaving only its size. Example: a merged box from (100, 200) to
            // (700, 500) becomes (0, 0) to (600, 300).
            Bound2d res = Bound2d.Infinity;
            Bound2d bounder = Outline.GetBounds();
            if (!bounder.IsEmpty) // 获取框边界信息
                res.Merge(bounder);
            for (Int32 i = 0; i < Posts.Count; ++i)
            {
                bounder = Posts[i].ComputeBounds();
                if (!bounder.IsEmpty)
                    res.Merge(bounder);
            }
            for (Int32 i = 0; i < Beams.Count; ++i)
            {
                bounder = Beams[i].GetExtents();
                if (!bounder.IsEmpty)
                    res.Merge(bounder);
            }
            for (Int32 i = 0; i < Stretches.Count; ++i)
            {
                bounder = Stretches[i].GetSelectionBounds();
                if (!bounder.IsEmpty)
                    res.Merge(bounder);
            }
            for (Int32 i = 0; i < Brackets.Count; ++i)
            {
                bounder = Brackets[i].GetBoundsWithLabel();
                if (!bounder.IsEmpty)
                    res.Merge(bounder);
            }
            for (Int32 i = 0; i < Arcs.Count; ++i)
            {
                bounder = Arcs[i].ComputeBounds();
                if (!bounder.IsEmpty)
                    res.Merge(bounder);
            }
            //减法
            if (!res.IsEmpty)
            {
                Double p1x = res.X1;
                Double p1y = res.Y1;
                res.X1 -= p1x;
                res.X2 -= p1x;
                res.Y1 -= p1y;
                res.Y2 -= p1y;
            }
            return res;
        }
        internal void DrawPreview(EImage image)
        {
            // Draws a black preview of the outline and items onto an EImage in local coordinates,
            // with no Origin or Offset and no edit tags. It reads frameLines, so RebuildDimensions
            // must have run first.
            image.SetColor(Color.Black);
            image.DrawLine(Outline.BoundaryPoints[2].Position.X, Outline.BoundaryPoints[2].Position.Y, Outline.BoundaryPoints[3].Position.X, Outline.BoundaryPoints[3].Position.Y);
            image.DrawLines(frameLines[0].Select(i => new Pointf((float)i.X, (float)i.Y)).ToList(), frameLines[0].Select(i => (float)0).ToList(), false);
            image.DrawLines(frameLines[1].Select(i => new Pointf((float)i.X, (float)i.Y)).ToList(), frameLines[1].Select(i => (float)0).ToList(), false);
            image.DrawLines(frameLines[2].Select(i => new Pointf((float)i.X, (float)i.Y)).ToList(), frameLines[2].Select(i => (float)0).ToList(), false);
            for (Int32 i = 0; i < Brackets.Count; ++i)
            {
                PlateProfile juan = Brackets[i];
                VertexF[] ff = juan.OutlinePoints.Select(fe => new VertexF(fe.X, fe.Y)).ToArray();
                // Each shape goes through Around2 with the item's start and end kinds (0 for
                // brackets) and 9 as the last argument. A null path is skipped, and each path is
                // disposed after drawing.
                Around2 bufferPath = new Around2(ff, 0, 0, 9);
                GraphicsPath path = bufferPath.GetPath();
                image.LineWidth(2);
                if (path != null)
                {
                    image.DrawPath(path);
                    path.Dispose();
                }
                Point2d[] l = juan.GetLeaderLine();
                image.LineWidth(1);
                image.DrawLine((float)l[0].X, (float)l[0].Y, (float)l[1].X, (float)l[1].Y);
                Point2d nest = (juan.FacesRight ? l[0] : l[1]);
                image.DrawLine((float)juan.GetLabelAnchor().X, (float)juan.GetLabelAnchor().Y, (float)nest.X, (float)nest.Y);
                nest = l[0].Mid(l[1]);
                Rain.TextStyle.DrawString(image, juan.GetLabelText(), new Pointf(nest.X, nest.Y + 20), (float)VerClass.DefaultTextSize, 0, 0.7f, 1);
            }
            for (Int32 i = 0; i < Arcs.Count; ++i)
            {
                StructureLine huo = Arcs[i];
                VertexF[] ff = huo.Vertices.Select(y => new VertexF(y.X, y.Y)).ToArray();
                Around2 bufferPath = new Around2(ff, (Int32)huo.StartKind, (Int32)huo.EndKind, 9);
                GraphicsPath path = bufferPath.GetPath();
                image.LineWidth(2);
                if (path != null)
                {
                    image.DrawPath(path);
                    path.Dispose();
                }
                image.LineWidth(1);
                Point2d[] l = huo.LeaderPoints;
                image.DrawLine((float)l[0].X, (float)l[0].Y, (float)l[1].X, (float)l[1].Y);
                Point2d nest = (huo.IsForward ? l[0] : l[1]);
                image.DrawLine((float)huo.TextLocation.X, (float)huo.TextLocation.Y, (float)nest.X, (float)nest.Y);
                nest = l[0].Mid(l[1]);
                Rain.TextStyle.DrawString(image, huo.Label, new Pointf(nest.X, nest.Y + 10), (float)VerClass.DefaultTextSize, 0, 0.7f, 1);
            }
            for (Int32 i = 0; i < Posts.Count; ++i)
            {
                PointChain l = Posts[i];
                for (Int32 j = 0; j < l.Points.Length; ++j)
                {
                    Pointf ps = l.Points[j];
                    image.FillCircle(new Pointf(ps.X, ps.Y), 12);
                }
                Point2d[] l2 = l.GetArrowPoints();
                image.DrawLine((float)l2[0].X, (float)l2[0].Y, (float)l2[1].X, (float)l2[1].Y);
                Point2d nest = (l.IsForward ? l2[0] : l2[1]);
                image.DrawLine(l.Points[(Int32)l.SelectedIndex].X, l.Points[(Int32)l.SelectedIndex].Y, (float)nest.X, (float)nest.Y);
                nest = l2[0].Mid(l2[1]);
                Rain.TextStyle.DrawString(image, l.BuildLabel(), new Pointf(nest.X, nest.Y + 20), (float)VerClass.DefaultTextSize, 0, 0.7f, 1);
            }
            for (Int32 i = 0; i < Beams.Count; ++i)
            {
                BeamDimension gang = Beams[i];
                int boff = gang.Model.Rank;
                if (boff > 0)
                {
                    Point2d currP = GeometryHelpers.ToPoint2dFromPointf(gang.StartPoint);
                    Vector2d v = (GeometryHelpers.ToPoint2dFromPointf(gang.EndPoint) - currP).Normal();
                    Double len = v * (GeometryHelpers.ToPoint2dFromPointf(gang.EndPoint) - currP);
                    v = v * boff;
                    // Beam dots use the same Rank stepping as DrawFigure, with radius 8 instead of
                    // 5.
                    while (len > boff)
                    {
                        currP += v;
                        image.FillCircle(new Pointf((Single)currP.X, (Single)currP.Y), 8);
                        len -= boff;
                    }
                }
                Point2d[] posP = gang.GetArrowPoints();
                image.DrawLine((float)posP[0].X, (float)posP[0].Y, (float)posP[1].X, (float)posP[1].Y);
                Point2d anotherP = posP[gang.IsReversed ? 0 : 1];
                image.DrawLine(gang.StartPoint.X, gang.StartPoint.Y, (float)anotherP.X, (float)anotherP.Y);
                anotherP = posP[0].Mid(posP[1]);
                Rain.TextStyle.DrawString(image, gang.GetLabelText(), new Pointf(anotherP.X, anotherP.Y + 20), (float)VerClass.DefaultTextSize, 0, 0.7f, 1);
            }
            for (Int32 i = 0; i < Stretches.Count; ++i)
            {
                StructuralMember huikou = Stretches[i];
                VertexF[] ps = new VertexF[] { new VertexF(huikou.StartPoint.X, huikou.StartPoint.Y), new VertexF(huikou.EndPoint.X, huikou.EndPoint.Y) };
                Around2 bufferPath = new Around2(ps, (Int32)huikou.StartConnection, (Int32)huikou.EndConnection, 9);
                GraphicsPath path = bufferPath.GetPath();
                image.LineWidth(2);
                if (path != null)
                {
                    image.DrawPath(path);
                    path.Dispose();
                }
                image.LineWidth(1);
                Point2d[] posP = huikou.GetLabelSegment();
                image.DrawLine((float)posP[0].X, (float)posP[0].Y, (float)posP[1].X, (float)posP[1].Y);
                Point2d anotherP = posP[huikou.LabelOnRight ? 0 : 1];
                image.DrawLine(huikou.StartPoint.X, huikou.StartPoint.Y, (float)anotherP.X, (float)anotherP.Y);
                anotherP = posP[0].Mid(posP[1]);
                Rain.TextStyle.DrawString(image, huikou.LabelText(), new Pointf(anotherP.X, anotherP.Y + 20), (float)VerClass.DefaultTextSize, 0, 0.7f, 1);
            }
        }
        /// <summary>
        /// 返回图形列表
        /// </summary>
        internal FigureList CreateFigureList()
        {
            // Items are added through Clone, or Duplicate for arcs, while the outline figure gets
            // this object's own Outline reference.
            FigureList cv = new FigureList();
            cv.Side = this.Side;
            cv.Add(new KuangFigure { Color = VerClass.ExtensionGreen, Outline = this.Outline });
            this.Beams.ForEach(i => cv.Add(new GangJinJJGDI { Color = VerClass.MagentaHighlight, dimensionData = i.Clone() }));
            this.Posts.ForEach(i => cv.Add(new GangJinGDI { Color = VerClass.MagentaHighlight, Model = i.Clone() }));
            this.Arcs.ForEach(i => cv.Add(new PolylineFigure { Color = VerClass.PrimaryRed, polylineData = i.Duplicate() }));
            this.Stretches.ForEach(i => cv.Add(new StructuredLineFigure { Color = VerClass.PrimaryRed, Model = i.Clone() }));
            this.Brackets.ForEach(i => cv.Add(new BeamFigure { Color = VerClass.PrimaryRed, Beam = i.Clone() }));
            return cv;
        }
        internal void ClearItemPoints()
        {
            // Calls Clear on each item's model in all five lists, skipping lists that are null.
            if (Posts != null)
                Posts.ForEach(i => i.Struct.Clear());
            if (Beams != null)
                Beams.ForEach(i => i.Model.Clear());
            if (Arcs != null)
                Arcs.ForEach(i => i.Structure.Clear());
            if (Stretches != null)
                Stretches.ForEach(i => i.Section.Clear());
            if (Brackets != null)
                Brackets.ForEach(i => i.Model.Clear());
        }
        internal Int32[] GetDimensionValues(Boolean aa, List<FileRecord> Str, Boolean b = true)
        {
            // If Str is given, BuildTicks fills it with the tick label records. aa picks the axis:
            // true for X.
            List<Int32> BHC = new List<Int32>();
            BHC = Outline.BuildTicks(Str, aa, Side);
            Int32 v = 0;
            if (b)
            {
                // With b set, the ticks are made absolute. Origin is added on the chosen axis,
                // plus the side offset when it lies on that axis: Offset.Y for Top and Bottom, Offset.X for Left and Right.
                // ApplyAirRows passes false to work in local ticks.
                v = aa ? GeometryHelpers.RoundToTenth(Origin.X) : GeometryHelpers.RoundToTenth(Origin.Y);
                if (!aa && (Side == MenKanType.Bottom || Side == MenKanType.Top))
                    v = v + GeometryHelpers.RoundToTenth(Offset.Y);
                if (aa && (Side == MenKanType.Left || Side == MenKanType.Right))
                    v = v + GeometryHelpers.RoundToTenth(Offset.X); //六边形位置偏移
            }
            BHC = BHC.Select(i => i + v).ToList();
            return BHC.ToArray();
        }
        /// <summary>
        /// 编辑单个尺寸
        /// </summary>
        internal void SplitDimension(Int32[] s, Int32 id, Int32 value, Boolean isX)
        {
            // isLee is true when the edited axis runs across the side: X for Bottom and Top, Y for
            // Left and Right. In that case a gap spanning zero is split at 0, and the new length
            // is shared out in proportion to the parts on each side of zero.
            Boolean isLee = false;
            if (isX)
                isLee = (Side == MenKanType.Bottom || Side == MenKanType.Top);
            else if (!isX)
                isLee = (Side == MenKanType.Left || Side == MenKanType.Right);
            if (isLee && s[id] <= 0 && s[id + 1] >= 0)
            {
                // Example: gap -300 to 700 set to 2000. abs is 1000, so the ratios are -0.3 and
                // 0.7. A 0 is inserted, giving -300, 0, 700, and the two parts are resized to
                // |2000 × -0.3| = 600 and |2000 × 0.7| = 1400 before RoundToTenth. Both calls use
                // the same array with the inserted 0.
                List<Int32> hhs = s.ToList();
                Int32 start = hhs[id];
                Int32 end = hhs[id + 1];
                hhs.Insert(id + 1, 0);
                Double abs = Math.Abs(end - start);
                Double a = start / abs;
                Double b = end / abs;
                ResizeDimension(hhs.ToArray(), id, GeometryHelpers.RoundToTenth(Math.Abs(value * a)), isX);
                ResizeDimension(hhs.ToArray(), id + 1, GeometryHelpers.RoundToTenth(Math.Abs(value * b)), isX);
            }
            else
            {
                ResizeDimension(s, id, value, isX);
            }
        }
        /// <summary>
        /// 编辑单个尺寸
        /// </summary>
        private void ResizeDimension(Int32[] s, Int32 id, Int32 value, Boolean isX)
        {
            // The edit helper is built from the skeleton edges before the outline moves and is
            // handed every item. After the boundary shift it attaches them to nearby segments and
            // moves them with the changed span.
            EditBiaoChiClass editBiao = new EditBiaoChiClass(new SkeletonBuilder(Outline.BoundaryPoints).CollectSkeletonEdges());
            this.Beams.ForEach(i => editBiao.Accept(i));
            this.Posts.ForEach(i => editBiao.Accept(i));
            this.Arcs.ForEach(i => editBiao.Accept(i));
            this.Stretches.ForEach(i => editBiao.Accept(i));
            this.Brackets.ForEach(i => editBiao.Accept(i));
            if (isX)
            {
                // The outermost gap at the side's own end is held to at least 100: the last gap
                // for Right or Top, the first for Left or Bottom.
                if (Side == MenKanType.Right && value < 100 && id == s.Length - 2)
                    value = 100;
                else if (id == 0 && Side == MenKanType.Left && value < 100)
                    value = 100;
            }
            else
            {
                if (Side == MenKanType.Bottom && id == 0 && value < 100)
                    value = 100;
                else if (id == s.Length - 2 && Side == MenKanType.Top && value < 100)
                    value = 100;
            }
            // The end coordinate moves by the length change along the axis. A pair with both ends
            // non-negative and start above end flips the direction; an increasing pair with a
            // negative end is swapped and flipped. Example: 0 to 600 set to 800 moves 600 to 800,
            // while -600 to 0 set to 800 becomes start 0, end -600 and moves -600 to -800, leaving
            // the end at zero in place.
            Int32 start = s[id];
            Int32 end = s[id + 1];
            Vectorf re = isX ? Vectorf.XAxis : Vectorf.YAxis;
            if (start > end && start >= 0 && end >= 0)
                re = -re;
            if (start < end && (start < 0 || end < 0))
            {
                re = -re;
                start = s[id + 1];
                end = s[id];
            }
            // re carries value − |start − end|, which is negative when shrinking, and End is the
            // new coordinate of the moving end.
            re = re * (Single)(value - Math.Abs(start - end));
            Int32 End = end + (Int32)(isX ? re.X : re.Y);
            // The outline is shifted first. The helper then attaches items and moves their nodes
            // from end to End, and finally the items are updated from offset corners recomputed
            // from the moved boundary.
            Outline.ShiftBoundaryPoints(start, end, isX, re);
            editBiao.AttachNearestSegments();
            editBiao.ShiftNodesAlongAxis(start, end, End, isX);
            Pointf[] points = SkeletonBuilder.ComputeOffsetCorners(Outline.BoundaryPoints);
            editBiao.UpdateFromPoints(points);
        }
        /// <summary>
        /// 跨度与高度相互切换
        /// </summary>
        internal void SelectDimension(Int32 a, Int32 b, String text, Boolean IsX)
        {
            // Finds the gap whose absolute ticks are exactly a and b on the chosen axis and sets
            // its label. If no gap matches, the tags are unchanged.
            if (this.Outline == null)
                return;
            Int32[] ss = GetDimensionValues(IsX, null);
            for (Int32 i = 0; i < ss.Length - 1; ++i)
            {
                if (ss[i] == a && ss[i + 1] == b)
                {
                    SetDimensionText(i, text, IsX);
                    break;
                }
            }
        }
        /// <summary>
        /// 用来修改跨度高度
        /// </summary>
        private void SetDimensionText(Int32 p, String text, Boolean b)
        {
            // Tags are keyed by gap index in Code, on XTags or YTags. The first record with that
            // code is overwritten; if there is none, a new record is appended through AppendItem.
            FileRecord[] StrList = b ? this.Outline.XTags : this.Outline.YTags;
            if (StrList.Count(m => m.Code == p) > 0)
            {
                FileRecord[] result = StrList.Where(m => m.Code == p).ToArray();
                result[0].Text = text;
            }
            else
            {
                if (b)
                    GeometryHelpers.AppendItem(ref this.Outline.XTags, new FileRecord() { Code = p, Text = text });
                else
                    GeometryHelpers.AppendItem(ref this.Outline.YTags, new FileRecord() { Code = p, Text = text });
            }
        }
        internal Int32[] GetSnapValues(Int32 a, Int32 b, Boolean IsX)
        {
            if (this.Outline == null)
                return null;
            // Unlike GetDimensionValues, the base here always includes Offset on the chosen axis.
            // If (a, b) is a consecutive pair of absolute ticks, the local ticks are returned; b
            // beyond the last tick, or no matching pair, gives null. Example: base 1000 and local
            // ticks 0, 600, 1500 match a = 1000, b = 1600 and return 0, 600, 1500.
            Int32 baseData = (IsX ? GeometryHelpers.RoundToTenth(this.Origin.X + this.Offset.X) : GeometryHelpers.RoundToTenth(this.Origin.Y + this.Offset.Y));
            List<Int32> BHC = this.Outline.BuildTicks(null, IsX, this.Side).Select(m => m + baseData).ToList();
            if (b > BHC.Last())
                return null;
            for (Int32 i = 0; i < BHC.Count - 1; ++i)
            {
                if (BHC[i] == a && BHC[i + 1] == b)
                    return BHC.Select(m => m - baseData).ToArray();
            }
            return null;
        }
        internal void SetDimensionValue(int index, int value)
        {
            // value is clamped to 0–100. Index -1 writes it to every boundary point's Width, and
            // any other index to that point only. The helper is attached before the widths change
            // so the items can follow the recomputed offset corners.
            if (value < 0)
                value = 0;
            if (value > 100)
                value = 100;
            SkeletonBuilder old = new SkeletonBuilder(Outline.BoundaryPoints);
            EditBiaoChiClass editBiao = new EditBiaoChiClass(old.CollectSkeletonEdges());
            this.Beams.ForEach(i => editBiao.Accept(i));
            this.Posts.ForEach(i => editBiao.Accept(i));
            this.Arcs.ForEach(i => editBiao.Accept(i));
            this.Stretches.ForEach(i => editBiao.Accept(i));
            this.Brackets.ForEach(i => editBiao.Accept(i));
            editBiao.AttachNearestSegments();
            if (index == -1)
            {
                for (Int32 i = 0; i < Outline.BoundaryPoints.Length; ++i)
                {
                    BPoint bPoint = Outline.BoundaryPoints[i];
                    bPoint.Width = value;
                    Outline.BoundaryPoints[i] = bPoint;
                }
            }
            else
            {
                BPoint bPoint = Outline.BoundaryPoints[index];
                bPoint.Width = value;
                Outline.BoundaryPoints[index] = bPoint;
            }
            Pointf[] points = SkeletonBuilder.ComputeOffsetCorners(Outline.BoundaryPoints);
            editBiao.UpdateFromPoints(points);
        }
        /// <summary>
        /// 完成编辑
        /// </summary>
        internal void ApplyAirRows(TableRow airRow)
        {
            // Items whose model IsZero take their text from the row value named by the model's
            // Note, through the same setters used for text edits.
            Posts.ForEach(i =>
            {
                if (i.Struct.IsZero())
                    i.ParseSpec(airRow.FindValueByName(i.Struct.Note));
            }
                );
            Beams.ForEach(i =>
            {
                if (i.Model.IsZero())
                    i.LoadModel(airRow.FindValueByName(i.Model.Note));
            }
                );
            Arcs.ForEach(i =>
            {
                if (i.Structure.IsZero())
                    i.Label = airRow.FindValueByName(i.Structure.Note);
            }
                );
            Stretches.ForEach(i =>
            {
                if (i.Section.IsZero())
                    i.SetSectionName(airRow.FindValueByName(i.Section.Note));
            }
                );
            Brackets.ForEach(i =>
            {
                if (i.Model.IsZero())
                    i.SetModelText(airRow.FindValueByName(i.Model.Note));
            }
                );
            // Ticks are read in local coordinates, and each label record looks up a row value. A
            // single integer that differs from the current gap triggers SplitDimension; ticks and
            // records are then re-read, because a split can insert a tick and move the others.
            // Values equal to one table string are ignored.
            List<FileRecord> StrA = new List<FileRecord>();
            Int32[] sA = GetDimensionValues(true, StrA, false);
            for (Int32 i = 0; i < StrA.Count; ++i)
            {
                String tA = airRow.FindValueByKey(StrA[i]);
                if (tA != null && tA != StringTable.nLo2e2GlSd(8522) && i < sA.Length - 1)
                {
                    List<Int32> v = Grand.Text.ToIntS(tA);
                    Int32 start = sA[i];
                    Int32 end = sA[i + 1];
                    if (v != null && v.Count == 1 && end - start != v[0])
                    {
                        this.SplitDimension(sA, i, v[0], true);
                        StrA = new List<FileRecord>();
                        sA = GetDimensionValues(true, StrA, false);
                    }
                }
            }
            List<FileRecord> StrB = new List<FileRecord>();
            Int32[] sB = GetDimensionValues(false, StrB, false);
            for (Int32 i = 0; i < StrB.Count; ++i)
            {
                String tB = airRow.FindValueByKey(StrB[i]);
                if (tB != null && tB != StringTable.nLo2e2GlSd(8528) && i < sB.Length - 1)
                {
                    List<Int32> v = Grand.Text.ToIntS(tB);
                    Int32 start = sB[i];
                    Int32 end = sB[i + 1];
                    if (v != null && v.Count == 1 && end - start != v[0])
                    {
                        this.SplitDimension(sB, i, v[0], false);
                        StrB = new List<FileRecord>();
                        sB = GetDimensionValues(false, StrB, false);
                    }
                }
            }
            // The caches are refreshed once, after both axes are done.
            RebuildDimensions();
        }
        /// <summary>
        /// 返回切片
        /// </summary>
        private List<SnapLine> GetSnapLines()
        {
            // Makes one SnapLine per outline edge, from point i to i+1 with the last edge closing
            // back to point 0, each carrying the Width of its start point. A five-point outline
            // gives five lines, with index 2 being the edge from point 2 to 3.
            List<SnapLine> re = new List<SnapLine>();
            Point2d[] ps = Outline.BoundaryPoints.Select(i => GeometryHelpers.ToPoint2dExact(i.Position)).ToArray();
            for (Int32 i = 0; i < ps.Length; ++i)
            {
                Point2d s = ps[i];
                Point2d e = i == ps.Length - 1 ? ps[0] : ps[i + 1];
                re.Add(new SnapLine(s, e, Outline.BoundaryPoints[i].Width));
            }
            return re;
        }
        /// <summary>
        /// 返回报建用面域
        /// </summary>
        internal List<PlanarRegion> BuildNfpPolygons(Int32 a, Int32 b, Boolean bu = false)
        {
            // Builds a four-point region between levels a and b for every edge, each carrying that
            // edge's Width. The vertical layout maps points through ToPoint3dWithZ. The horizontal
            // layout first shifts each snap line sideways, maps through ToPoint3dRotated, and
            // keeps the edge's a-to-b side as a guide.
            Int32 sData = a;
            Int32 eData = b;
            // Guides are cleared on each call, so after a vertical-layout call they stay empty.
            Guides.Clear();
            Boolean isX = !this.IsDoor();
            List<PlanarRegion> reg = new List<PlanarRegion>();
            List<SnapLine> cuts = this.GetSnapLines();
            for (Int32 i = 0; i < cuts.Count; ++i)
            {
                List<Point3d> p = null;
                SnapLine cut = cuts[i];
                if (isX)
                    p = new List<Point3d>() { GeometryHelpers.ToPoint3dWithZ(cut.Start, sData), GeometryHelpers.ToPoint3dWithZ(cut.End, sData), GeometryHelpers.ToPoint3dWithZ(cut.End, eData), GeometryHelpers.ToPoint3dWithZ(cut.Start, eData) };
                else
                {
                    //六边形
                    cut.ShiftSideways();
                    cuts[i] = cut;
                    p = new List<Point3d>() { GeometryHelpers.ToPoint3dRotated(cut.Start, sData), GeometryHelpers.ToPoint3dRotated(cut.End, sData), GeometryHelpers.ToPoint3dRotated(cut.End, eData), GeometryHelpers.ToPoint3dRotated(cut.Start, eData) };
                    Guides.Add(new Point3d[] { p[0], p[3] });
                }
                reg.Add(new PlanarRegion(p, Outline.BoundaryPoints[i].Width));
            }
            // With bu set, two more regions of width 0 cap the ends: the whole outline at level a
            // and again at level b.
            if (bu)
            {
                List<Point2d> EOj = Outline.BoundaryPoints.Select(i => GeometryHelpers.ToPoint2dExact(i.Position)).ToList();
                reg.Add(new PlanarRegion(EOj.Select(i => isX ? GeometryHelpers.ToPoint3dWithZ(i, sData) : GeometryHelpers.ToPoint3dRotated(i, sData)).ToList(), 0));
                reg.Add(new PlanarRegion(EOj.Select(i => isX ? GeometryHelpers.ToPoint3dWithZ(i, eData) : GeometryHelpers.ToPoint3dRotated(i, eData)).ToList(), 0));
            }
            return reg;
        }
        /// <summary>
        /// 阵列 - 用圆柱连接 - 对圆柱左边端点修整
        /// </summary>
        internal void ClipToRegions(List<PlanarRegion> lReg, List<PlanarRegion> rReg, Vector3d s, Vector3d e)
        {
            // Moves each guide's ends onto the regions it crosses. Hits are measured along the
            // guide from p0; left hits sort ascending and right hits descending, so Last() gives
            // the lReg hit farthest along for the start and the rReg hit nearest p0 for the end.
            // An end with no hits stays where it is.
            if (Guides == null || Guides.Count == 0)
                return;
            Vector3d linshi = new Vector3d();
            // For Top, the guide is tested with Z raised by Offset.Y and the result lowered again,
            // so the stored guide stays in the unshifted frame.
            if (Side == MenKanType.Top)
                linshi = new Vector3d(0, 0, Offset.Y);
            for (Int32 i = 0; i < Guides.Count; ++i)
            {
                Point3d[] ps = Guides[i];
                Point3d p0 = ps[0] + linshi;
                Point3d p1 = ps[1] + linshi;
                Vector3d v = (p1 - p0).Normal();
                List<Tuple<Point3d, Double>> leftL = new List<Tuple<Point3d, Double>>();
                List<Tuple<Point3d, Double>> rghtL = new List<Tuple<Point3d, Double>>();
                for (Int32 j = 0; j < lReg.Count; ++j)
                {
                    Point3d? l = lReg[j].IntersectLine(p0, p1, s);
                    if (!l.HasValue)
                        continue;
                    Double d = (l.Value - p0) * v;
                    leftL.Add(new Tuple<Point3d, Double>(l.Value, d));
                }
                for (Int32 j = 0; j < rReg.Count; ++j)
                {
                    Point3d? rer = rReg[j].IntersectLine(p0, p1, e);
                    if (!rer.HasValue)
                        continue;
                    Double d = (rer.Value - p0) * v;
                    rghtL.Add(new Tuple<Point3d, Double>(rer.Value, d));
                }
                if (leftL.Count > 1)
                    leftL.Sort((a, b) => a.Item2.CompareTo(b.Item2));
                if (rghtL.Count > 1)
                    rghtL.Sort((a, b) => b.Item2.CompareTo(a.Item2));
                // Guides[i] is an array, so writing into ps updates the stored guide in place.
                if (leftL.Count > 0)
                    ps[0] = leftL.Last().Item1 - linshi;
                if (rghtL.Count > 0)
                    ps[1] = rghtL.Last().Item1 - linshi;
            }
        }
        /// <summary>
        /// 增加风向线
        /// </summary>
        internal void UpdateItemsForSide(Int32[] array)
        {
            // In the vertical layout, posts and beams get the snap lines without edge 2→3; the
            // horizontal layout passes null. Every item builds its render data from array, with a
            // flag that is true for the vertical layout.
            List<SnapLine> cuts = null;
            if (!IsDoor())
            {
                cuts = GetSnapLines();
                cuts.RemoveAt(2);
            }
            Int32 type = (byte)Side;
            for (Int32 i = 0; i < Posts.Count; ++i)
            {
                PointChain huang = Posts[i];
                huang.BuildSegments(array, cuts, type);
            }
            for (Int32 i = 0; i < Beams.Count; ++i)
            {
                BeamDimension gang = Beams[i];
                gang.BuildTicks(array, cuts, type);
            }
            for (Int32 i = 0; i < Arcs.Count; ++i)
            {
                StructureLine huo = Arcs[i];
                huo.GetRenderData(array, !IsDoor());
            }
            for (Int32 i = 0; i < Stretches.Count; ++i)
            {
                StructuralMember huikou = Stretches[i];
                huikou.BuildPanels(array, !IsDoor());
            }
            // Brackets also get the line from point 4 to point 1, and s: the first edge length
            // minus the Width of point 2.
            Line2d l = new Line2d(GeometryHelpers.ToPoint2dExact(Outline.BoundaryPoints[4].Position), GeometryHelpers.ToPoint2dExact(Outline.BoundaryPoints[1].Position));
            Int32 s = Outline.GetFirstEdgeLength() - Outline.BoundaryPoints[2].Width;
            for (Int32 i = 0; i < Brackets.Count; ++i)
            {
                PlateProfile juan = Brackets[i];
                juan.UpdateSection(array, !IsDoor(), l, s);
            }
        }

        internal void LayoutItemTexts(List<PlanarRegion> sReg, List<PlanarRegion> eReg, String a, String b, Int32 s, Int32 e, Boolean isWind)
        {
            // cuts raises segment points by Origin.Y + Offset.Y in Z before they meet the regions,
            // and ClipSegments removes it again. With isWind set, posts and beams are clipped
            // against no regions, so only the length rules apply; arcs, members and brackets are
            // clipped against sReg and eReg either way.
            Vector3d cuts = new Vector3d(0, 0, Origin.Y + Offset.Y);
            Int32 p = 0;
            // The label lookup closes over p, which is set to the current post before each call,
            // so Action(i) reads the label of point i on that post. The beam lookup ignores i and
            // returns the beam's single grip.
            Func<Int32, GripState> Action = i => this.Posts[p].FindLabel(i);
            for (Int32 i = 0; i < Posts.Count; ++i)
            {
                WallSegment[] cgs = Posts[i].Segments;
                if (cgs == null || cgs.Length == 0)
                    continue;
                p = i;
                if (isWind)
                {
                    this.ClipSegments(cgs, cuts, null, null, a, b, s, e, Action);
                }
                else
                {
                    this.ClipSegments(cgs, cuts, sReg, eReg, a, b, s, e, Action);
                }
            }
            Func<Int32, GripState> ActionB = i => this.Beams[p].Grip;
            for (Int32 i = 0; i < Beams.Count; ++i)
            {
                WallSegment[] cgs = Beams[i].Segments;
                if (cgs == null || cgs.Length == 0)
                    continue;
                p = i;
                if (isWind)
                {
                    this.ClipSegments(cgs, cuts, null, null, a, b, s, e, ActionB);
                }
                else
                {
                    this.ClipSegments(cgs, cuts, sReg, eReg, a, b, s, e, ActionB);
                }
            }
            for (Int32 i = 0; i < Arcs.Count; ++i)
            {
                FigureModel Fc = Arcs[i].Outline;
                if (Fc == null)
                    continue;
                this.ClipFigure(Fc, sReg, eReg, cuts, Arcs[i].Structure.Rank);
            }
            for (Int32 i = 0; i < Stretches.Count; ++i)
            {
                FigureModel[] fcs = Stretches[i].panels;
                if (fcs == null || fcs.Length == 0)
                    continue;
                for (Int32 j = 0; j < fcs.Length; ++j)
                {
                    this.ClipFigure(fcs[j], sReg, eReg, cuts, Stretches[i].Section.Rank);
                }
            }
            for (Int32 i = 0; i < Brackets.Count; ++i)
            {
                FigureModel fc = Brackets[i].Section;
                if (fc == null)
                    continue;
                this.ClipFigure(fc, sReg, eReg, cuts, Brackets[i].Model.Rank);
            }
        }
        /// <summary>
        /// 防火卷帘阵列
        /// </summary>
        private void ClipFigure(FigureModel fc, List<PlanarRegion> sReg, List<PlanarRegion> eReg, Vector3d cuts, Int32 index)
        {
            // For each point, a line runs along X from LowerBound to UpperBound at that point's
            // rotated Y and Z, with Z negated unless Side is Top. Only the first hit per region is
            // kept. After sorting by distance from the LowerBound end, the nearest start-region
            // hit sets LowerBound and the farthest end-region hit sets UpperBound; Dimensions are
            // then refilled from the start using index as the step.
            List<Tuple<PlanarRegion, Point3d, Point3d, Int32>> leftL = new List<Tuple<PlanarRegion, Point3d, Point3d, Int32>>();
            List<Tuple<PlanarRegion, Point3d, Point3d, Int32>> rghtL = new List<Tuple<PlanarRegion, Point3d, Point3d, Int32>>();
            Int32 sign = Side == MenKanType.Top ? 1 : -1;
            for (Int32 i = 0; i < fc.Points.Count; ++i)
            {
                Point3d s1e1 = GeometryHelpers.ToPoint3dRotated(fc.Points[i], fc.LowerBound);
                Point3d s1 = new Point3d(fc.LowerBound, s1e1.Y, s1e1.Z * sign) + cuts;
                Point3d e1 = new Point3d(fc.UpperBound, s1e1.Y, s1e1.Z * sign) + cuts;
                List<Tuple<PlanarRegion, Point3d, Point3d, Int32>> left = this.Intersect(sReg, s1, e1);
                List<Tuple<PlanarRegion, Point3d, Point3d, Int32>> rght = this.Intersect(eReg, s1, e1);
                for (Int32 j = 0; j < left.Count; ++j)
                {
                    if (leftL.Count(m => m.Item1.Equals(left[j].Item1)) > 0)
                        continue;
                    leftL.Add(left[j]);
                }
                for (Int32 j = 0; j < rght.Count; ++j)
                {
                    if (rghtL.Count(m => m.Item1.Equals(rght[j].Item1)) > 0)
                        continue;
                    rghtL.Add(rght[j]);
                }
            }
            if (leftL.Count > 1)
                leftL.Sort((a, b) => a.Item4.CompareTo(b.Item4));
            if (rghtL.Count > 1)
                rghtL.Sort((a, b) => a.Item4.CompareTo(b.Item4));
            if (leftL.Count > 0)
                fc.LowerBound = (GeometryHelpers.RoundToTenth(leftL[0].Item2.X));
            if (rghtL.Count > 0)
                fc.UpperBound = (GeometryHelpers.RoundToTenth(rghtL.Last().Item2.X));
            fc.FillDimensionsFromStart(index);
        }
        /// <summary>
        /// 轮廓修整
        /// </summary>
        internal void TrimIntervals(Snow.Polygon cs, Snow.Polygon bs)
        {
            // Runs only when ShowMark is set, and only for arcs with at least four vertices.
            // Dimension values between cs's right edge and bs's left edge are kept. A value
            // outside that band has its outline points mapped to (X, point.X) and tested against
            // that polygon; if AddPointGroup accepts the resulting indices, the value is removed,
            // and j-- keeps the loop on the next entry.
            if (!ShowMark)
                return;
            for (Int32 i = 0; i < Arcs.Count; ++i)
            {
                StructureLine w5 = Arcs[i];
                if (w5.Vertices.Length < 4)
                    continue;
                FigureModel e = w5.Outline;
                if (e == null)
                    continue;
                for (Int32 j = 0; j < e.Dimensions.Count; ++j)
                {
                    var X = e.Dimensions[j];
                    if (X >= cs.Bound.X2 && X <= bs.Bound.X1)
                        continue;
                    Point2d[] l = e.Points.Select(s => new Point2d(X, s.X)).ToArray();
                    if (X < cs.Bound.X2 && e.AddPointGroup(GetOutsideIndices(cs, l), X))
                        e.Dimensions.RemoveAt(j--);
                    else if (X > bs.Bound.X1 && e.AddPointGroup(GetOutsideIndices(bs, l), X))
                        e.Dimensions.RemoveAt(j--);
                }
            }
        }
        private List<Int32> GetOutsideIndices(Snow.Polygon cs, Point2d[] pons)
        {
            // A point counts as inside when PointInPolygon returns non-zero; if no point is
            // inside, the result is null. Otherwise consecutive pairs are walked: outside-outside
            // and outside-inside add the first index; inside-outside adds it, plus the second once
            // two indices are held; the first inside-inside pair ends the walk. Example: out, out,
            // in, in gives 0, 1, 2, and in, out, out gives 0, 1.
            List<Tuple<Int32, Boolean>> lists = new List<Tuple<Int32, Boolean>>();
            for (Int32 i = 0; i < pons.Length; ++i)
            {
                Boolean isIn = cs.PointInPolygon(pons[i]) != 0;
                lists.Add(new Tuple<Int32, Boolean>(i, isIn));
            }
            if (lists.Count(i => i.Item2) == 0)
                return null;
            List<Int32> result = new List<Int32>();
            for (Int32 i = 1; i < lists.Count; ++i)
            {
                Tuple<Int32, Boolean> pre = lists[i - 1];
                Tuple<Int32, Boolean> last = lists[i];
                if (!pre.Item2 && !last.Item2)
                    result.Add(pre.Item1);
                else if (pre.Item2 && last.Item2)
                {
                    if (result.Count > 0)
                        result.Add(pre.Item1);
                    break;
                }
                else if (last.Item2)
                    result.Add(pre.Item1);
                else if (pre.Item2 && !last.Item2)
                {
                    result.Add(pre.Item1);
                    if (result.Count > 1)
                        result.Add(last.Item1);
                }
            }
            return result;
        }
        /// <summary>
        /// 切割
        /// </summary>
        private void ClipSegments(WallSegment[] cgs, Vector3d cuts, List<PlanarRegion> sReg, List<PlanarRegion> eReg, String a, String b, Int32 s, Int32 e, Func<Int32, GripState> Action)
        {
            // Each segment is moved into the cut frame by cuts, both ends are extended or clipped,
            // and the points are stored back relative again. ExtensionDirection ends as -Z for Top
            // and +Z otherwise.
            Vector3d oldNormal = (Side == MenKanType.Top) ? new Vector3d(0, 0, -1) : Vector3d.ZAxis;
            for (Int32 i = 0; i < cgs.Length; ++i)
            {
                GripState gripState = Action(i);
                WallSegment cg = cgs[i];
                Point3d leftP = cg.StartPoint + cuts;
                Point3d rghtP = cg.EndPoint + cuts;
                // length is the base extension for the segment's category under setting a, and v
                // is that length along the segment direction.
                Int32 length = UserSettings.EvaluateBaseLength(a, cg.Category);
                //计算左边的点
                Vector3d v = cg.Orientation() * length;
                List<Tuple<PlanarRegion, Point3d, Point3d, Int32>> leftL = null;
                // A labelled point skips intersection. Its start moves back by length when X is
                // flagged, or by s with StartExtension recomputed when it is not.
                if (gripState.Index != -1)
                {
                    Int32 hods = length;
                    if (!gripState.IsFixedX)
                    {
                        cg.StartExtension = UserSettings.EvaluateMinimumLength(b, a, cg.Category, s);
                        hods = s;
                    }
                    leftP -= cg.Orientation() * hods;
                }
                else
                {
                    // Without a label, the start comes from sReg crossed along start→end. With
                    // hits, the start backs off by v from the farthest hit and is tested again;
                    // two or more new hits move it to the first hit's second point and set
                    // StartExtension from the span between first and last hits, and otherwise it
                    // stays at the backed-off point. With no hit, the start backs off by length,
                    // capped at s with StartExtension recomputed: length 300 and s 200 move it
                    // back 200.
                    leftL = (sReg == null ? new List<Tuple<PlanarRegion, Point3d, Point3d, Int32>>() : this.Intersect(sReg, leftP, rghtP));
                    if (leftL.Count > 0)
                    {
                        leftP = leftL[0].Item3;
                        if (gripState.Index != -1 && gripState.IsFixedX)
                        {
                            leftP -= v;
                        }
                        else
                        {
                            leftP = leftL.Last().Item2 - v;
                            leftL = this.Intersect(sReg, leftP, rghtP);
                            if (leftL.Count > 1)
                            {
                                Int32 offsetValue = GeometryHelpers.RoundToTenth((leftL.Last().Item3 - leftL[0].Item3).Length());
                                leftP = leftL[0].Item3;
                                cg.StartExtension = UserSettings.EvaluateMinimumLength(b, a, cg.Category, offsetValue);
                            }
                        }
                    }
                    else
                    {
                        Int32 hods = length;
                        if (length > s)
                        {
                            cg.StartExtension = UserSettings.EvaluateMinimumLength(b, a, cg.Category, s);
                            hods = s;
                        }
                        leftP -= cg.Orientation() * hods;
                    }
                }
                //计算右边的点
                if (gripState.Index != -1)
                {
                    Int32 hods = length;
                    if (!gripState.IsFixedY)
                    {
                        cg.EndExtension = UserSettings.EvaluateMinimumLength(b, a, cg.Category, e);
                        hods = e;
                    }
                    rghtP += cg.Orientation() * hods;
                }
                else
                {
                    // The end mirrors the start: eReg is crossed from the end back towards the new
                    // start, IsFixedY and e stand in for IsFixedX and s, and EndExtension is set.
                    var rghtL = (eReg == null ? new List<Tuple<PlanarRegion, Point3d, Point3d, Int32>>() : this.Intersect(eReg, rghtP, leftP));
                    if (rghtL.Count > 0)
                    {
                        rghtP = rghtL.Last().Item3;
                        if (gripState.Index != -1 && gripState.IsFixedY)
                        {
                            rghtP += v;
                        }
                        else
                        {
                            rghtP = rghtL.Last().Item2 + v;
                            rghtL = this.Intersect(eReg, rghtP, leftP);
                            if (rghtL.Count > 1)
                            {
                                rghtP = rghtL[0].Item3;
                                Int32 offsetValue = GeometryHelpers.RoundToTenth((rghtL.Last().Item3 - rghtL[0].Item3).Length());
                                cg.EndExtension = (UserSettings.EvaluateMinimumLength(b, a, cg.Category, offsetValue));
                            }
                        }
                    }
                    else
                    {
                        Int32 hods = length;
                        if (length > e)
                        {
                            cg.EndExtension = UserSettings.EvaluateMinimumLength(b, a, cg.Category, e);
                            hods = e;
                        }
                        rghtP += cg.Orientation() * hods;
                    }
                }
                // The frame shift is removed again before the points are stored.
                cg.StartPoint = leftP - cuts;
                cg.EndPoint = rghtP - cuts;
                cg.ExtensionDirection = oldNormal;
            }
        }
        /// <summary>
        /// 返回reg的交点，及坐标处理后数据
        /// </summary>
        private List<Tuple<PlanarRegion, Point3d, Point3d, Int32>> Intersect(List<PlanarRegion> reg, Point3d a, Point3d b)
        {
            // Returns the hits of segment a→b with each region as (region, hit point, second point
            // reported through big, distance from a along a→b after RoundToTenth), sorted nearest
            // first. Regions without a hit are left out.
            Vector3d v = (b - a).Normal();
            List<Tuple<PlanarRegion, Point3d, Point3d, Int32>> result = new List<Tuple<PlanarRegion, Point3d, Point3d, Int32>>();
            foreach (var item in reg)
            {
                Point3d big;
                big = new Point3d();
                var rer = item.IntersectSegment(a, b, ref big);
                if (!rer.HasValue)
                    continue;
                Int32 d = GeometryHelpers.RoundToTenth((rer.Value - a) * v);
                result.Add(new Tuple<PlanarRegion, Point3d, Point3d, Int32>(item, rer.Value, big, d));
            }
            if (result.Count > 1)
                result.Sort((x1, x2) => x1.Item4.CompareTo(x2.Item4));
            return result;
        }
        /// <summary>
        /// 转化尺寸
        /// </summary>
        internal void UpdateDimensionStrings(String a, String b, String c, String d, Int32[] l, List<Int32> BHC)
        {
            // n is BHC's first entry and m its second, or the first again when there is only one;
            // ConfirmOnExit replaces d with a table string. Posts and beams extend their segments,
            // while arcs, members and brackets refill Dimensions from the end using their rank
            // step and n.
            Int32 n = BHC[0];
            Int32 m = BHC.Count > 1 ? BHC[1] : BHC[0];
            if (UserSettings.Current.ConfirmOnExit)
                d = StringTable.nLo2e2GlSd(8534);
            for (Int32 i = 0; i < Posts.Count; ++i)
            {
                WallSegment[] fds = Posts[i].Segments;
                if (fds == null || fds.Length == 0)
                    continue;
                this.ExtendSegments(fds, c, d, a, b, l, n, m);
            }
            for (Int32 i = 0; i < Beams.Count; ++i)
            {
                WallSegment[] fds = Beams[i].Segments;
                if (fds == null || fds.Length == 0)
                    continue;
                this.ExtendSegments(fds, c, d, a, b, l, n, m);
            }
            for (Int32 i = 0; i < Arcs.Count; ++i)
            {
                FigureModel js = Arcs[i].Outline;
                if (js == null)
                    continue;
                js.FillDimensionsFromEnd(Arcs[i].Structure.Rank, n);
            }
            for (Int32 i = 0; i < Stretches.Count; ++i)
            {
                FigureModel[] fcs = Stretches[i].panels;
                if (fcs == null || fcs.Length == 0)
                    continue;
                for (Int32 j = 0; j < fcs.Length; ++j)
                {
                    fcs[j].FillDimensionsFromEnd(Stretches[i].Section.Rank, n);
                }
            }
            for (Int32 i = 0; i < Brackets.Count; ++i)
            {
                FigureModel js = Brackets[i].Section;
                if (js == null)
                    continue;
                js.FillDimensionsFromEnd(Brackets[i].Model.Rank, n);
            }
        }

        private void ExtendSegments(WallSegment[] cgs, String c, String d, String a, String b, Int32[] l, Int32 n, Int32 m)
        {
            // wind is l[1] − n and door is l[0] − m. Each segment's start moves back by door and
            // its end forward by wind, and the extensions come from the length settings for those
            // amounts. Example: l = {3000, 2800}, n = 2500 and m = 2900 give wind 300 and door
            // 100.
            Int32 wind = l[1] - n;
            Int32 door = l[0] - m;
            for (Int32 i = 0; i < cgs.Length; ++i)
            {
                WallSegment HADOOP1 = cgs[i];
                Int32 value1 = UserSettings.EvaluateLength(d, c, HADOOP1.Category, wind);
                Int32 value2 = UserSettings.EvaluateLength(b, a, HADOOP1.Category, door);
                HADOOP1.StartPoint -= HADOOP1.Orientation() * door;
                HADOOP1.EndPoint += HADOOP1.Orientation() * wind;
                HADOOP1.StartExtension = value2;
                HADOOP1.EndExtension = value1;
            }
        }
        /// <summary>
        /// 统一风口位置或大小
        /// </summary>
        internal void ApplyOutType(OutType type, Int32 BanHou)
        {
            // Each post and beam segment is adjusted by AdjustForOutType with type and BanHou and
            // then written as an opening. Beams pass their rank as text, posts an empty string.
            Posts.ForEach(i => i.Segments.ToList().ForEach(j => TakeoffWriter.Instance.AddOpening(j.AdjustForOutType(type, BanHou), this.Side, "", i.Struct.Note)));
            Beams.ForEach(i => i.Segments.ToList().ForEach(j => TakeoffWriter.Instance.AddOpening(j.AdjustForOutType(type, BanHou), this.Side, i.Model.Rank.ToString(), i.Model.Note)));
            // offset is set only for Left and Right: 1 for 上部 and 门柱, -1 for 下部, otherwise 0. It
            // decides each group's count: the number of Dimensions entries (0), UserSettings
            // Precision (-1), or the entries plus UserSettings Offset (1). Counts below 1 are
            // skipped.
            Int32 offset = 0;
            if (Side == MenKanType.Left || Side == MenKanType.Right)
            {
                if (type == OutType.上部 || type == OutType.门柱)
                    offset = 1;
                else if (type == OutType.下部)
                    offset = -1;
            }
            for (Int32 i = 0; i < Arcs.Count; ++i)
            {
                if (Arcs[i].Outline == null)
                    continue;
                List<FigureModel> da = Arcs[i].Outline.SplitByGroups();
                if (da == null || da.Count == 0)
                    continue;
                for (Int32 j = 0; j < da.Count; ++j)
                {
                    FigureModel Fc = da[j];
                    if (Fc.Dimensions.Count == 0)
                        continue;
                    Int32 offsetValue = Fc.Dimensions.Count;
                    if (offset == -1)
                        offsetValue = UserSettings.Current.Precision;
                    if (offset == 1)
                        offsetValue += UserSettings.Current.Offset;
                    if (offsetValue < 1)
                        continue;
                    // When offset is 0 or 1, the model count is non-zero and more than one piece
                    // remains, half (rounded down) is written as a clone styled with the model key
                    // and the rest as the original. Example: 5 gives 2 and 3.
                    if ((offset == 0 || offset == 1) && Arcs[i].Structure.Count != 0 && offsetValue > 1)
                    {
                        FigureModel hk = Fc.Clone();
                        hk.Style = Arcs[i].Structure.BuildKey();
                        Int32 mi = offsetValue / 2;
                        offsetValue -= mi;
                        TakeoffWriter.Instance.AddLine(0, hk, mi, Arcs[i].Structure.Rank, this.Side, Arcs[i].Structure.Note);
                    }
                    TakeoffWriter.Instance.AddLine(0, Fc, offsetValue, Arcs[i].Structure.Rank, this.Side, Arcs[i].Structure.Note);
                }
            }
            for (Int32 i = 0; i < Stretches.Count; ++i)
            {
                FigureModel[] fcs = Stretches[i].panels;
                if (fcs == null)
                    continue;
                // Members are written with kind 1 under the same count rules, using the section
                // rank as the id.
                Int32 id = Stretches[i].Section.Rank;
                for (Int32 j = 0; j < fcs.Length; ++j)
                {
                    FigureModel Fc = fcs[j];
                    Int32 offsetValue = Fc.Dimensions.Count;
                    if (offset == -1)
                        offsetValue = UserSettings.Current.Precision;
                    if (offset == 1)
                        offsetValue += UserSettings.Current.Offset;
                    if (offsetValue < 1)
                        continue;
                    if ((offset == 0 || offset == 1) && Stretches[i].Section.Count != 0 && offsetValue > 1)
                    {
                        FigureModel hk = Fc.Clone();
                        hk.Style = Stretches[i].Section.BuildKey();
                        Int32 mi = offsetValue / 2;
                        offsetValue -= mi;
                        TakeoffWriter.Instance.AddLine(1, hk, mi, Stretches[i].Section.Rank, this.Side, Stretches[i].Section.Note);
                    }
                    TakeoffWriter.Instance.AddLine(1, Fc, offsetValue, id, this.Side, Stretches[i].Section.Note);
                }
            }
            for (Int32 i = 0; i < Brackets.Count; ++i)
            {
                FigureModel yai = Brackets[i].Section;
                if (yai == null || yai.Dimensions.Count == 0)
                    continue;
                Int32 offsetValue = yai.Dimensions.Count;
                if (offset == -1)
                    offsetValue = UserSettings.Current.Precision;
                if (offset == 1)
                    offsetValue += UserSettings.Current.Offset;
                if (offsetValue < 1)
                    continue;
                // Brackets split into a styled clone only when offset is 1; with offset 0 the full
                // count stays on the original.
                if (offset == 1 && Brackets[i].Model.Count != 0 && offsetValue > 1)
                {
                    FigureModel hk = yai.Clone();
                    hk.Style = Brackets[i].Model.BuildKey();
                    Int32 mi = offsetValue / 2;
                    offsetValue -= mi;
                    TakeoffWriter.Instance.AddLine(2, hk, mi, Brackets[i].Model.Rank, this.Side, Brackets[i].Model.Note);
                }
                TakeoffWriter.Instance.AddLine(2, yai, offsetValue, Brackets[i].Model.Rank, this.Side, Brackets[i].Model.Note);
            }
        }
        /// <summary>
        /// 设置不可见
        /// </summary>
        internal void ResetCurves()
        {
            // Replaces post and beam segments with empty arrays, so the loops that skip empty
            // segments do nothing for them.
            if (Posts != null)
                Posts.ForEach(i => i.Segments = new WallSegment[0]);
            if (Beams != null)
                Beams.ForEach(i => i.Segments = new WallSegment[0]);
        }
        /// <summary>
        /// 设置不可见
        /// </summary>
        internal void ResetRegions()
        {
            // Members get empty panels, and brackets and arcs lose their section and outline;
            // LayoutItemTexts, UpdateDimensionStrings, ApplyOutType and TrimIntervals skip these
            // as null.
            if (Stretches != null)
                Stretches.ForEach(p => p.panels = new FigureModel[0]);
            if (Brackets != null)
                Brackets.ForEach(p => p.Section = null);
            if (Arcs != null)
                Arcs.ForEach(p => p.Outline = null);
        }
        /// <summary>
        /// 右键勾选
        /// </summary>
        internal void ToggleHits(Bound2d leftD, Vector2d PointArray, Boolean rightC)
        {
            // Does nothing for Left and Right. PointArray is first moved by Origin + Offset so
            // local item points can be tested against leftD with a tolerance of 5. Posts whose
            // join options equal one table entry are skipped.
            if (this.Side == MenKanType.Left || this.Side == MenKanType.Right)
                return;
            PointArray.X += Origin.X + Offset.X;
            PointArray.Y += Origin.Y + Offset.Y;
            for (Int32 i = 0; i < Posts.Count; ++i)
            {
                PointChain huang = Posts[i];
                if (huang.GetStructOptions() == (JoinOptions)StringTable.nLo2e2GlSd(8540))
                    continue;
                Int32 ps = huang.Points.Length;
                for (Int32 j = 0; j < ps; ++j)
                {
                    Point2d point = GeometryHelpers.ToPoint2dExact(huang.Points[j]) + PointArray;
                    if (GeometryHelpers.Bound2dContainsPoint(leftD, point, 5))
                    {
                        // A point with no label has one flag toggled and the other set from its
                        // segment. Right-click toggles X and sets Y when the segment's
                        // EndExtension is 0; otherwise Y is toggled and X set when StartExtension
                        // is 0. A labelled point toggles only the chosen flag. Either way the
                        // label takes index j and is stored.
                        GripState Zdg = huang.FindLabel(j);
                        if (Zdg.Index == -1)
                        {
                            if (rightC)
                            {
                                Zdg.IsFixedX = !Zdg.IsFixedX;
                                Zdg.IsFixedY = huang.Segments[j].EndExtension == 0;
                            }
                            else
                            {
                                Zdg.IsFixedY = !Zdg.IsFixedY;
                                Zdg.IsFixedX = huang.Segments[j].StartExtension == 0;
                            }
                        }
                        else
                        {
                            if (rightC)
                                Zdg.IsFixedX = !Zdg.IsFixedX;
                            else
                                Zdg.IsFixedY = !Zdg.IsFixedY;
                        }
                        Zdg.Index = j;
                        huang.AddOrReplaceLabel(Zdg);
                    }
                }
            }
            for (Int32 i = 0; i < Beams.Count; ++i)
            {
                BeamDimension gang = Beams[i];
                Point2d qszPoint = GeometryHelpers.ToPoint2dExact(gang.StartPoint) + PointArray;
                Point2d boszPoint = GeometryHelpers.ToPoint2dExact(gang.EndPoint) + PointArray;
                // A beam is toggled only when both of its ends fall inside leftD, and its grip
                // index becomes the beam's list index.
                if (GeometryHelpers.Bound2dContainsPoint(leftD, qszPoint, 5) && GeometryHelpers.Bound2dContainsPoint(leftD, boszPoint, 5))
                {
                    if (rightC)
                        Beams[i].Grip.IsFixedX = !Beams[i].Grip.IsFixedX;
                    else
                        Beams[i].Grip.IsFixedY = !Beams[i].Grip.IsFixedY;
                    Beams[i].Grip.Index = i;
                }
            }
        }
    }
}
