/*
 * Holds one editable drawing made of a frame outline, two rulers and several typed lists of
 * figures, and gives them a single index order for iteration. Add and Remove route each figure
 * into its list by runtime type, while editing methods such as AdjustSegment and ShiftSegment move
 * the frame outline, carry the attached figure models along through an EditBiaoChiClass, then call
 * RefreshFigures to rebuild and prune degenerate figures. SaveToFile and ReadContents share one
 * binary layout: header text, two bytes, a length-prefixed BMP preview, the frame, then five
 * figure lists in a fixed order. The static loaders rebuild instances from files, folders or byte
 * arrays, and ToSnapshot and FlipSide derive other forms of the same content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Grand;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Forming;
using StraightSkeleton;
using PolylineModel;
using StructureLines;
using StructuralMembers;
using App.Geometry.Extensions;
using PlateProfiles;
using DimensionDrafting;
using Settings;
using Resources;
using Nodes;
namespace GalriLio
{
    /// <summary>
    /// Iteration order is fixed: horizontal ruler, vertical ruler, Frame, then line, rebar,
    /// polyline, dimension, ruler-draw, structured-line and beam figures.
    /// </summary>
    public class FigureList : FigureCollection
    {
        private BiaoChiFigure _horizontalRuler;
        private BiaoChiFigure _verticalRuler;
        internal KuangFigure Frame;
        private List<BeamFigure> _beams;
        private List<PolylineFigure> _polylines;
        private List<StructuredLineFigure> _structuredLines;
        private List<GangJinJJGDI> _dimensionFigures;
        private List<GangJinGDI> _rebarFigures;
        private List<BiaoChiDrawFigure> _rulerDrawFigures;
        private List<LineFigure> _lineFigures;
        /// <summary>
        /// Set by every editing method and by RefreshFigures; while it is false, GetSegmentIndices
        /// returns the indices it is given instead of recomputing them.
        /// </summary>
        internal bool NeedsRefresh;
        internal string FilePath;
        internal string FileName;
        /// <summary>
        /// SaveToFile writes this bitmap, so it must be set before saving; ReadContents fills it
        /// from the stored BMP bytes.
        /// </summary>
        internal Bitmap Preview;
        /// <summary>
        /// True only while CreateThumbnail is rendering, which lets figures tell a thumbnail render
        /// from normal drawing.
        /// </summary>
        internal bool IsExporting;
        /// <summary>
        /// Side selects the ruler split in RefreshFigures, the minimum-size rules in AdjustSegment
        /// and the mirror mapping in FlipSide.
        /// </summary>
        internal MenKanType Side;
        /// <summary>
        /// Creates an empty drawing with side UnKnown, a default frame and both rulers;
        /// LoadFromFile and LoadFromBytes start from this and let ReadContents overwrite the lists.
        /// </summary>
        public FigureList()
        {
            _horizontalRuler = null;
            _verticalRuler = null;
            Frame = new KuangFigure();
            _beams = new List<BeamFigure>();
            _polylines = new List<PolylineFigure>();
            _structuredLines = new List<StructuredLineFigure>();
            _dimensionFigures = new List<GangJinJJGDI>();
            _rebarFigures = new List<GangJinGDI>();
            _rulerDrawFigures = new List<BiaoChiDrawFigure>();
            _lineFigures = new List<LineFigure>();
            NeedsRefresh = false;
            Preview = null;
            IsExporting = false;
            Side = MenKanType.UnKnown;
            _horizontalRuler = new BiaoChiFigure(true);
            _verticalRuler = new BiaoChiFigure(false);
        }
        /// <summary>
        /// After the same setup as the default constructor, replaces the frame through Add with a
        /// 300 by 300 square and adds one beam built from the frame's boundary points for the given
        /// side.
        /// </summary>
        internal FigureList(MenKanType mtype)
        {
            _horizontalRuler = null;
            _verticalRuler = null;
            Frame = new KuangFigure();
            _beams = new List<BeamFigure>();
            _polylines = new List<PolylineFigure>();
            _structuredLines = new List<StructuredLineFigure>();
            _dimensionFigures = new List<GangJinJJGDI>();
            _rebarFigures = new List<GangJinGDI>();
            _rulerDrawFigures = new List<BiaoChiDrawFigure>();
            _lineFigures = new List<LineFigure>();
            NeedsRefresh = false;
            Preview = null;
            IsExporting = false;
            Side = MenKanType.UnKnown;
            _horizontalRuler = new BiaoChiFigure(true);
            _verticalRuler = new BiaoChiFigure(false);
            // Side is assigned before the frame is created because both KuangFigure and
            // PlateProfile.FromSixPoints take it as input.
            this.Side = mtype;
            Pointf[] pt = new Pointf[] { new Pointf(0, 0), new Pointf(0, -300), new Pointf(300, -300), new Pointf(300, 0) };
            Add(new KuangFigure(pt, this.Side));
            var er = PlateProfile.FromSixPoints(Frame.Outline.BoundaryPoints, Side);
            // FromSixPoints can return null, in which case the drawing starts with no beam.
            if (er != null)
                Add(new BeamFigure(er));
        }
        /// <summary>
        /// Maps a flat index onto the lists by subtracting each list's count in turn. Example: with
        /// 2 line figures and 3 rebar figures, index 6 becomes 3 after the fixed slots, 3 is not
        /// below 2 so it becomes 1, which selects _rebarFigures[1].
        /// </summary>
        public Figure this[int i]
        {
            get
            {
                if (i == 0)
                    return this._horizontalRuler;
                else if (i == 1)
                    return this._verticalRuler;
                else if (i == 2)
                    return this.Frame;
                else
                {
                    i = i - 3;
                    if (i < _lineFigures.Count)
                        return _lineFigures[i];
                    else
                    {
                        i = i - _lineFigures.Count;
                        if (i < _rebarFigures.Count)
                            return _rebarFigures[i];
                        else
                        {
                            i = i - _rebarFigures.Count;
                            if (i < _polylines.Count)
                                return _polylines[i];
                            else
                            {
                                i = i - _polylines.Count;
                                if (i < _dimensionFigures.Count)
                                    return _dimensionFigures[i];
                                else
                                {
                                    i = i - _dimensionFigures.Count;
                                    if (i < _rulerDrawFigures.Count)
                                        return _rulerDrawFigures[i];
                                    else
                                    {
                                        i = i - _rulerDrawFigures.Count;
                                        if (i < _structuredLines.Count)
                                            return _structuredLines[i];
                                        else
                                        {
                                            i = i - _structuredLines.Count;
                                            if (i < _beams.Count)
                                                return _beams[i];
                                            else
                                                throw new Exception(StringTable.GetString(1568));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Two rulers, plus one for the frame when present, plus the size of every list, matching
        /// the ranges the indexer walks.
        /// </summary>
        public int Count
        {
            get
            {
                return 2 + (Frame == null ? 0 : 1) + _rebarFigures.Count + _polylines.Count + _dimensionFigures.Count + _rulerDrawFigures.Count + _lineFigures.Count + _beams.Count + _structuredLines.Count;
            }
        }
        /// <summary>
        /// The first matching type test decides the list, so a figure that passes several tests is
        /// stored only in the earliest one; a KuangFigure replaces Frame rather than being
        /// appended.
        /// </summary>
        public void Add(Figure e)
        {
            if (e is BiaoChiDrawFigure)
            {
                var t = (BiaoChiDrawFigure)e;
                _rulerDrawFigures.Add(t);
            }
            else if (e is KuangFigure)
            {
                var k = (KuangFigure)e;
                Frame = k;
            }
            else if (e is StructuredLineFigure)
            {
                var t = (StructuredLineFigure)e;
                _structuredLines.Add(t);
            }
            else if (e is BeamFigure)
            {
                var k = (BeamFigure)e;
                _beams.Add(k);
            }
            else if (e is PolylineFigure)
            {
                var t = (PolylineFigure)e;
                _polylines.Add(t);
            }
            else if (e is GangJinGDI)
            {
                var t = (GangJinGDI)e;
                _rebarFigures.Add(t);
            }
            else if (e is GangJinJJGDI)
            {
                var t = (GangJinJJGDI)e;
                _dimensionFigures.Add(t);
            }
            else if (e is LineFigure)
            {
                var t = (LineFigure)e;
                _lineFigures.Add(t);
            }
            else
            {
                var cs = Count;
                if (cs == Count)
                    throw new Exception(StringTable.GetString(1584));
            }
        }
        /// <summary>
        /// Adds each element in order through Add, so any element of an unsupported type stops the
        /// loop there, leaving earlier elements added.
        /// </summary>
        public void AddRange(IList<Figure> es)
        {
            foreach (var e in es)
                Add(e);
        }
        /// <summary>
        /// Keeps the frame and both rulers as objects, only clearing the frame cache and ruler
        /// positions, while every figure list is emptied.
        /// </summary>
        public void Clear()
        {
            Frame.ClearCache();
            _rebarFigures.Clear();
            _beams.Clear();
            _polylines.Clear();
            _dimensionFigures.Clear();
            _rulerDrawFigures.Clear();
            _horizontalRuler.ResetPositions();
            _verticalRuler.ResetPositions();
            _lineFigures.Clear();
            _structuredLines.Clear();
        }
        /// <summary>
        /// Count is read once before the loop, and the boolean returned by f is ignored, so every
        /// figure is visited and the callback cannot stop early.
        /// </summary>
        public void ForEach(Func<Figure, bool> f)
        {
            var cnt = Count;
            for (int i = 0; i < cnt; i++)
            {
                f(this[i]);
            }
        }
        /// <summary>
        /// The frame is never removed and the two rulers are silently ignored; any other type not
        /// covered by the tests raises an exception. Removing a figure not in its list has no
        /// effect.
        /// </summary>
        public void Remove(Figure e)
        {
            if (e is KuangFigure)
            {
                return;
            }
            if (e is BiaoChiDrawFigure)
            {
                this._rulerDrawFigures.Remove((BiaoChiDrawFigure)e);
            }
            else if (e is StructuredLineFigure)
            {
                this._structuredLines.Remove((StructuredLineFigure)e);
            }
            else if (e is PolylineFigure)
            {
                this._polylines.Remove((PolylineFigure)e);
            }
            else if (e is GangJinGDI)
            {
                this._rebarFigures.Remove((GangJinGDI)e);
            }
            else if (e is GangJinJJGDI)
            {
                this._dimensionFigures.Remove((GangJinJJGDI)e);
            }
            else if (e is LineFigure)
            {
                this._lineFigures.Remove((LineFigure)e);
            }
            else if (e is BeamFigure)
            {
                this._beams.Remove((BeamFigure)e);
            }
            else
            {
                if (e is BiaoChiFigure)
                    return;
                throw new Exception(StringTable.GetString(1602));
            }
        }
        /// <summary>
        /// Returns pts unchanged when it exists and no edit has happened since; returns null when
        /// only the two rulers are counted. Otherwise it rebuilds tick indices from the frame
        /// outline, replacing t_cstcs with a new record list and writing the opposite-axis edge
        /// coordinate into ed.
        /// </summary>
        internal int[] GetSegmentIndices(int[] pts, bool HorV, ref List<FileRecord> t_cstcs, ref int ed)
        {
            if (pts != null && !NeedsRefresh)
                return pts;
            else if (Count == 2)
                return null;
            else
            {
                List<int> n = new List<int>();
                t_cstcs = new List<FileRecord>();
                n = Frame.Outline.BuildTicks(t_cstcs, HorV, Side);
                ed = Frame.Outline.GetEdgeCoordinate(!HorV, Side);
                return n.ToArray();
            }
        }
        /// <summary>
        /// Resizes the segment between pts[starti] and pts[starti + 1] to length size along X when
        /// HorV is true, or Y otherwise, moving the outline and every attached figure model with
        /// it, then refreshes with pruning enabled.
        /// </summary>
        internal void AdjustSegment(int[] pts, int starti, int size, bool HorV)
        {
            if (Frame == null)
                return;
            NeedsRefresh = true;
            // The skeleton is built from the outline before it moves, so figure models are matched
            // against the old geometry.
            var vll = new SkeletonBuilder(Frame.Outline.BoundaryPoints);
            var editBiao = new EditBiaoChiClass(vll.CollectSkeletonEdges());
            // Hands every figure model to editBiao first; after the outline shifts,
            // AttachNearestSegments and ShiftNodesAlongAxis use these to move the models with the
            // segment.
            ForEach((fig) =>
            {
                if (fig is PolylineFigure)
                    editBiao.Accept(((PolylineFigure)fig).polylineData);
                else if (fig is StructuredLineFigure)
                    editBiao.Accept(((StructuredLineFigure)fig).Model);
                if (fig is GangJinGDI)
                    editBiao.Accept(((GangJinGDI)fig).Model);
                if (fig is GangJinJJGDI)
                    editBiao.Accept(((GangJinJJGDI)fig).dimensionData);
                if (fig is BeamFigure)
                    editBiao.Accept(((BeamFigure)fig).Beam);
                return false;
            });
            // The first or last segment on the side named by Side is kept at least 100 long, so a
            // smaller requested size there is raised to 100.
            if (HorV)
            {
                if (Side == MenKanType.Right && size < 100 && starti == pts.Length - 2)
                    size = 100;
                else if (starti == 0 && Side == MenKanType.Left)
                    if (size < 100)
                        size = 100;
            }
            else
            {
                if (Side == MenKanType.Bottom && starti == 0 && size < 100)
                    size = 100;
                else if (starti == pts.Length - 2 && Side == MenKanType.Top && size < 100)
                    size = 100;
            }
            var startp = pts[starti];
            var endp = pts[starti + 1];
            // The direction starts on the positive axis and is negated when the segment runs
            // backwards. Example: pts 200 then 0 gives startp greater than endp, both
            // non-negative, so the direction becomes negative X.
            var vt = HorV ? Vectorf.XAxis : Vectorf.YAxis;
            if (startp > endp && startp >= 0 && endp >= 0)
                vt = -vt;
            // For a rising pair with a negative end, the ends are swapped and the direction
            // negated. Example: -200 then -50 becomes startp -50, endp -200, direction negative X.
            if (startp < endp && (startp < 0 || endp < 0))
            {
                vt = -vt;
                startp = pts[starti + 1];
                endp = pts[starti];
            }
            // The shift is the difference between the wanted and current length. Example: 0 to 200
            // with size 300 gives +100 on X and at = 300; the swapped -50, -200 case with size 300
            // gives -150 and at = -350.
            vt = vt * (size - Math.Abs(startp - endp));
            int at = endp + (int)(HorV ? vt.X : vt.Y);
            Frame.Outline.ShiftBoundaryPoints(startp, endp, HorV, vt);
            editBiao.AttachNearestSegments();
            editBiao.ShiftNodesAlongAxis(startp, endp, at, HorV);
            var tp = SkeletonBuilder.ComputeOffsetCorners(Frame.Outline.BoundaryPoints);
            editBiao.UpdateFromPoints(tp);
            // Passing true makes RefreshFigures also drop structured lines, polylines, dimensions
            // and rebar left degenerate by the move.
            RefreshFigures(true);
        }
        /// <summary>
        /// Translates the whole outline by vt instead of resizing one segment, then moves the
        /// attached models through ShiftNodesAlongAxis with starti, endi, size and lr, using the
        /// same collect, attach, shift and refresh sequence as AdjustSegment.
        /// </summary>
        internal void ShiftSegment(bool lr, Vectorf vt, int starti, int endi, int size)
        {
            if (Frame == null)
                return;
            NeedsRefresh = true;
            var vll = new SkeletonBuilder(Frame.Outline.BoundaryPoints);
            var editBiao = new EditBiaoChiClass(vll.CollectSkeletonEdges());
            ForEach((fig) =>
            {
                if (fig is PolylineFigure)
                    editBiao.Accept(((PolylineFigure)fig).polylineData);
                else if (fig is StructuredLineFigure)
                    editBiao.Accept(((StructuredLineFigure)fig).Model);
                if (fig is GangJinGDI)
                    editBiao.Accept(((GangJinGDI)fig).Model);
                if (fig is GangJinJJGDI)
                    editBiao.Accept(((GangJinJJGDI)fig).dimensionData);
                if (fig is BeamFigure)
                    editBiao.Accept(((BeamFigure)fig).Beam);
                return false;
            });
            Frame.Outline.TranslatePoints(vt);
            editBiao.AttachNearestSegments();
            editBiao.ShiftNodesAlongAxis(starti, endi, size, lr);
            var tp = SkeletonBuilder.ComputeOffsetCorners(Frame.Outline.BoundaryPoints);
            editBiao.UpdateFromPoints(tp);
            RefreshFigures(true);
        }
        /// <summary>
        /// Sets the label text for code starti in the X tags when f is true, or the Y tags
        /// otherwise.
        /// </summary>
        internal void SetPointLabel(int starti, string str, bool f)
        {
            if (Frame == null)
                return;
            var e = f ? Frame.Outline.XTags : Frame.Outline.YTags;
            // When any tag already carries this code, every tag with that code gets the new text
            // and no record is added.
            if (e != null && e.Count(F => F.Code == starti) > 0)
            {
                for (int i = 0; i < e.Length; i++)
                {
                    if (e[i].Code == starti)
                        e[i].Text = str;
                }
            }
            else
            {
                // AppendItem works on the local array through ref, so the result has to be stored
                // back into XTags or YTags for the outline to see it.
                GeometryHelpers.AppendItem(ref e, new FileRecord(starti, str));
                if (f)
                    Frame.Outline.XTags = e;
                else
                    Frame.Outline.YTags = e;
            }
        }
        /// <summary>
        /// Draws only the auxiliary marks of each figure list, all in one neutral gray set once at
        /// the start; rulers, frame, line figures and ruler-draw figures are not drawn here.
        /// </summary>
        internal void DrawContents(Forming.Monitor g)
        {
            g.SetColor(VerClass.NeutralGray);
            foreach (var fv in _rebarFigures)
                fv.DrawDragLine(g);
            foreach (var fv in _dimensionFigures)
                fv.DrawReferenceLines(g);
            foreach (var fv in _polylines)
                fv.DrawNothing(g);
            foreach (var fv in _structuredLines)
                fv.DrawExtension(g);
            foreach (var fv in _beams)
                fv.DrawGuide(g);
        }
        /// <summary>
        /// Always rebuilds the frame and rulers and prunes beams; the other lists are pruned and
        /// relaid out only when enableJudgeXY is true.
        /// </summary>
        internal void RefreshFigures(bool enableJudgeXY = false)
        {
            NeedsRefresh = true;
            Frame.Rebuild();
            _horizontalRuler.RebuildPositions();
            _verticalRuler.RebuildPositions();
            // The horizontal ruler splits at zero for top and bottom sides, the vertical ruler for
            // left and right sides.
            _horizontalRuler.SplitAtZero = this.Side == MenKanType.Bottom || this.Side == MenKanType.Top;
            _verticalRuler.SplitAtZero = this.Side == MenKanType.Left || this.Side == MenKanType.Right;
            for (int i = 0; i < _beams.Count; i++)
            {
                var s = _beams[i];
                // A beam whose bounds have zero width or zero height is removed; RemoveAt(i--)
                // keeps i on the slot that now holds the next beam.
                if (s.Beam.GetBounds().Width == 0 || s.Beam.GetBounds().Height == 0)
                {
                    _beams.RemoveAt(i--);
                }
                else
                    s.UpdateVertices(true);
            }
            if (!enableJudgeXY)
                return;
            for (int i = 0; i < _structuredLines.Count; i++)
            {
                var s = _structuredLines[i];
                if (s.Model.GetBounds().Width == 0 || s.Model.GetBounds().Height == 0)
                {
                    _structuredLines.RemoveAt(i--);
                }
                else
                    s.Model.UpdateLabelPlacement(false);
            }
            for (int i = 0; i < _polylines.Count; i++)
            {
                var s = _polylines[i];
                if (s.polylineData.Bounds.Width == 0 || s.polylineData.Bounds.Height == 0)
                {
                    _polylines.RemoveAt(i--);
                }
                else
                    s.polylineData.SetTruss(false);
            }
            for (int i = 0; i < _dimensionFigures.Count; i++)
            {
                var s = _dimensionFigures[i];
                // A dimension is dropped when its ends coincide or any end coordinate is NaN.
                if ((s.dimensionData.StartPoint == s.dimensionData.EndPoint ||
                    float.IsNaN(s.dimensionData.StartPoint.X) || float.IsNaN(s.dimensionData.StartPoint.Y) ||
                    float.IsNaN(s.dimensionData.EndPoint.X) || float.IsNaN(s.dimensionData.EndPoint.Y)))
                {
                    _dimensionFigures.RemoveAt(i--);
                }
                else
                    s.dimensionData.UpdateLayout(false);
            }
            for (int i = 0; i < _rebarFigures.Count; i++)
            {
                var s = _rebarFigures[i];
                // NaN points are removed from a copy; a rebar figure with no valid point left is
                // deleted, and Points is replaced only when something was removed.
                var ls = s.Model.Points.ToList();
                for (int j = 0; j < ls.Count; j++)
                {
                    if (float.IsNaN(ls[j].X) || float.IsNaN(ls[j].Y))
                    {
                        ls.RemoveAt(j--);
                    }
                }
                if (ls.Count == 0)
                {
                    _rebarFigures.RemoveAt(i--);
                }
                else
                {
                    if (ls.Count != s.Model.Points.Length)
                    {
                        s.Model.Points = ls.ToArray();
                    }
                    s.Model.Refresh(false);
                }
            }
        }
        /// <summary>
        /// Evenly respaces rebar points lying near the segment sp to ep. A point qualifies when the
        /// product of f.R90 with its offset from sp is under 15 in magnitude and len1 lies in [0,
        /// len).
        /// </summary>
        internal void AlignPointsAlongLine(Pointf sp, Pointf ep)
        {
            if (_rebarFigures == null || _rebarFigures.Count == 0)
                return;
            Vectorf f = ep - sp;
            double len = f.Length();
            f = f.Normal();
            List<Tuple<GangJinGDI, int, Pointf>> tts = new List<Tuple<GangJinGDI, int, Pointf>>();
            foreach (var fig in _rebarFigures)
            {
                for (int i = 0; i < fig.Model.Points.Length; i++)
                {
                    var pt = fig.Model.Points[i];
                    var vt = pt - sp;
                    double len1 = f * vt;
                    if (Math.Abs(f.R90 * vt) < 15 && (len1 >= 0 && len1 < len))
                    {
                        tts.Add(new Tuple<GangJinGDI, int, Pointf>(fig, i, pt));
                    }
                }
            }
            // Fewer than three qualifying points leave every point unchanged.
            if (tts.Count < 3)
                return;
            // Points are ordered by straight distance from sp, so the nearest and farthest become
            // the fixed ends of the new spacing.
            tts.Sort((a, b) =>
              {
                  Vectorf v = a.Item3 - sp;
                  var lenv = v.Length();
                  return lenv.CompareTo((b.Item3 - sp).Length());
              });
            var s0 = tts[0].Item3;
            var s1 = tts.Last().Item3;
            f = (s1 - s0).Normal();
            // The step is the end-to-end distance divided by the number of gaps. Example: points
            // at distances 0, 40 and 100 along the line give a step of 50, so the middle point
            // moves to 50.
            Vectorf vi = (s1 - s0).Length() / (tts.Count - 1) * f;
            for (int i = 0; i < tts.Count; i++)
            {
                var fi = tts[i];
                // Points are written straight into each model's Points array; no refresh is
                // triggered here.
                fi.Item1.Model.Points[fi.Item2] = s0 + vi * i;
            }
        }
        /// <summary>
        /// Renders the frame and the content lists, without rulers, line figures or ruler-draw
        /// figures, into a bitmap of the given size, with IsExporting raised only for the
        /// Photograph call.
        /// </summary>
        internal Bitmap CreateThumbnail(int width = 100, int height = 100)
        {
            List<Figure> ss = new List<Figure>();
            ss.Add(Frame);
            ss.AddRange(_rebarFigures);
            ss.AddRange(_dimensionFigures);
            ss.AddRange(_structuredLines);
            ss.AddRange(_polylines);
            ss.AddRange(_beams);
            IsExporting = true;
            var re = Forming.Monitor.Photograph(ss, width, height);
            IsExporting = false;
            return re;
        }
        /// <summary>
        /// Writes the layout that ReadContents expects: header text, the byte 1, the side byte, the
        /// preview BMP length and bytes, the frame, then rebar, dimension, polyline,
        /// structured-line and beam lists. Line figures and ruler-draw figures are not stored.
        /// </summary>
        internal void SaveToFile(string path)
        {
            FStream fs = new FStream();
            fs.WriteText(StringTable.GetString(1620), VerClass.TextEncoding);
            fs.WriteByte((byte)1);
            fs.WriteByte((byte)Side);
            using (var re = new MemoryStream())
            {
                Preview.Save(re, System.Drawing.Imaging.ImageFormat.Bmp);
                var bs = re.ToArray();
                fs.WriteInt32(bs.Length);
                fs.Write(bs);
            }
            Frame.WriteFile(fs);
            GeometryHelpers.WriteFileObjects(fs, _rebarFigures.AsEnumerable().Select(F => F as IFileObject).ToList());
            GeometryHelpers.WriteFileObjects(fs, _dimensionFigures.AsEnumerable().Select(F => F as IFileObject).ToList());
            GeometryHelpers.WriteFileObjects(fs, _polylines.AsEnumerable().Select(F => F as IFileObject).ToList());
            GeometryHelpers.WriteFileObjects(fs, _structuredLines.AsEnumerable().Select(F => F as IFileObject).ToList());
            GeometryHelpers.WriteFileObjects(fs, _beams.AsEnumerable().Select(F => F as IFileObject).ToList());
            fs.SaveFile(path);
        }
        /// <summary>
        /// Returns null when the header text does not match the expected string; otherwise reads
        /// the rest into a fresh instance.
        /// </summary>
        internal static FigureList LoadFromFile(string path)
        {
            FStream fs = FStream.OpenFile(path);
            FigureList re = new FigureList();
            if (fs.ReadText(VerClass.TextEncoding) != StringTable.GetString(1654))
                return null;
            re.ReadContents(fs);
            return re;
        }
        /// <summary>
        /// Parses a drawing from memory the same way, then returns it as a snapshot whose Origin is
        /// set to vp.
        /// </summary>
        internal static FigureObject LoadFromBytes(byte[] bytes, Point3d vp)
        {
            FStream fs = new FStream(bytes);
            FigureList re = new FigureList();
            if (fs.ReadText(VerClass.TextEncoding) != StringTable.GetString(1688))
                return null;
            re.ReadContents(fs);
            fs.Close();
            FigureObject wu = re.ToSnapshot();
            wu.Origin = vp;
            return wu;
        }
        /// <summary>
        /// Reads fields in exactly the order SaveToFile writes them, replacing the lists created by
        /// the constructor.
        /// </summary>
        private void ReadContents(FStream fs)
        {
            int yearb = fs.ReadByte();
            Side = (MenKanType)fs.ReadByte();
            int len = fs.ReadInt32();
            byte[] bs = new byte[len];
            fs.Read(bs, len);
            using (var ms = new MemoryStream(bs))
            {
                // The preview is copied into a new Bitmap because a GDI+ bitmap built from a
                // stream needs that stream for its whole lifetime, and this stream is disposed
                // right after.
                using (var tmp = new Bitmap(ms))
                    Preview = new Bitmap(tmp);
            }
            Frame = fs.ReadObject<KuangFigure>();
            _rebarFigures = GeometryHelpers.ReadFileObjects<GangJinGDI>(fs).ToList();
            _dimensionFigures = GeometryHelpers.ReadFileObjects<GangJinJJGDI>(fs).ToList();
            _polylines = GeometryHelpers.ReadFileObjects<PolylineFigure>(fs).ToList();
            _structuredLines = GeometryHelpers.ReadFileObjects<StructuredLineFigure>(fs).ToList();
            _beams = GeometryHelpers.ReadFileObjects<BeamFigure>(fs).ToList();
        }
        /// <summary>
        /// Loads every matching drawing file for the side from its folder under the startup folder,
        /// creating the folder when missing. Files are read newest first by last write time, and
        /// those whose header fails are skipped.
        /// </summary>
        internal static List<FigureList> LoadAllFromFolder(MenKanType mtype)
        {
            var path = VerClass.StartupFolder + StringTable.GetString(1722) + mtype.GetDescription();
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            DirectoryInfo di = new DirectoryInfo(path);
            List<FigureList> fl = new List<FigureList>();
            foreach (FileInfo fi in di.GetFiles(StringTable.GetString(1728) + mtype.GetFileExp()).OrderByDescending(F => F.LastWriteTime).ToList())
            {
                var btfj = LoadFromFile(fi.FullName);
                if (btfj != null)
                {
                    btfj.FilePath = fi.FullName;
                    btfj.FileName = fi.Name;
                    fl.Add(btfj);
                }
            }
            return fl;
        }
        /// <summary>
        /// Copies each figure model into a FigureObject through Clone or Duplicate; Outline is
        /// assigned directly. Lists that are null leave the matching snapshot property unset.
        /// </summary>
        internal FigureObject ToSnapshot()
        {
            FigureObject TBa = new FigureObject();
            TBa.Side = Side;
            if (_rebarFigures != null)
                TBa.Posts = this._rebarFigures.Select(F => F.Model.Clone()).ToList();
            if (_dimensionFigures != null)
                TBa.Beams = this._dimensionFigures.Select(F => F.dimensionData.Clone()).ToList();
            if (_polylines != null)
                TBa.Arcs = this._polylines.Select(F => F.polylineData.Duplicate()).ToList();
            if (_structuredLines != null)
                TBa.Stretches = this._structuredLines.Select(F => F.Model.Clone()).ToList();
            if (_beams != null)
                TBa.Brackets = this._beams.Select(F => F.Beam.Clone()).ToList();
            if (Frame != null)
                TBa.Outline = Frame.Outline;
            return TBa;
        }
        /// <summary>
        /// Switches Left with Right and Top with Bottom, transforming the outline and every model
        /// with the origin point and the axis chosen for the old side. For UnKnown the side stays
        /// UnKnown with a zero vector.
        /// </summary>
        internal void FlipSide()
        {
            Pointf vt = new Pointf();
            Vectorf v = Vectorf.Zero;
            MenKanType nm = MenKanType.UnKnown;
            switch (this.Side)
            {
                case MenKanType.Left:
                    v = new Vectorf(0, -1);
                    nm = MenKanType.Right;
                    break;
                case MenKanType.Right:
                    v = Vectorf.YAxis;
                    nm = MenKanType.Left;
                    break;
                case MenKanType.Top:
                    v = Vectorf.XAxis;
                    nm = MenKanType.Bottom;
                    break;
                case MenKanType.Bottom:
                    v = Vectorf.XAxis;
                    nm = MenKanType.Top;
                    break;
            }
            this.Side = nm;
            // Ruler-draw figures are discarded and ruler positions reset, so rulers are rebuilt
            // for the new side instead of keeping old placements.
            _rulerDrawFigures = new List<BiaoChiDrawFigure>();
            NeedsRefresh = false;
            _horizontalRuler.ResetPositions();
            _verticalRuler.ResetPositions();
            Frame.Outline.TransformPoints(vt, v);
            if (_rebarFigures != null)
                _rebarFigures.ForEach(F => F.Model.Transform(vt, v));
            if (_dimensionFigures != null)
                _dimensionFigures.ForEach(F => F.dimensionData.ApplyTransform(vt, v));
            if (_polylines != null)
                _polylines.ForEach(F => F.polylineData.Transform(vt, v));
            if (_structuredLines != null)
                _structuredLines.ForEach(F => F.Model.Mirror(vt, v));
            if (_beams != null)
                _beams.ForEach(F => F.Beam.FlipAcross(vt, v));
            // Called without enableJudgeXY, so only beams are pruned after the flip.
            RefreshFigures();
        }
        /// <summary>
        /// Copies each path with the side's file extension into the folder path, provided it loads
        /// as a valid drawing. The file name is appended directly, so path must end with a
        /// directory separator.
        /// </summary>
        internal static void CopyFilesToFolder(string[] paths, string path, MenKanType mtype)
        {
            var met = mtype.GetFileExp();
            for (int i = 0; i < paths.Length; i++)
            {
                FileInfo fi = new FileInfo(paths[i]);
                if (fi.Extension != met)
                    continue;
                if (FigureList.LoadFromFile(paths[i]) == null)
                    continue;
                var nPath = path + fi.Name;
                // An existing target is overwritten only when the user answers Yes; No skips that
                // file and continues with the next.
                if (File.Exists(nPath))
                {
                    if (MessageBox.Show(UserSettings.Current.FindNewListForm(), StringTable.GetString(1734) + fi.Name + StringTable.GetString(1740), StringTable.GetString(1766), MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        continue;
                    }
                }
                fi.CopyTo(nPath, true);
            }
        }
    }
}
