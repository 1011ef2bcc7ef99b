/*
 * Sorts drawing entities by layer into pillar, beam, diagonal, text and curved-beam collections,
 * then fills in each label using nearby shapes, texts and reference data. LoadState must run
 * before Extract, because it supplies the four layer lists and ExtractArcs reads beamLayers on
 * every pass. Extract pulls arcs out first, and arc-shaped polylines are removed from the caller's
 * entity list so that later segment building skips them. Text collection parses labels and tracks
 * the level range in minLevel/maxLevel. MatchLabels then reads PolylineGroups, PlainTexts and
 * ReferenceLabels to complete each label.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace BeamLayerExtraction {
    class BeamExtractor {
        /// <summary>
        /// A value of 0 means no level has been recorded yet. UpdateLabelRange and the Compute
        /// methods both treat zero this way.
        /// </summary>
        private int minLevel;
        private int maxLevel;
        private List<string> beamLayers;
        private List<string> pillarLayers;
        private List<string> diagonalLayers;
        private List<string> textLayers;

        internal List<SegmentModel.Segment> PillarSegments, BeamSegments;
        internal List<ArcGeometry.ArcSegment> CurvedBeams;
        internal List<SegmentModel.Segment> SpareSegments;
        internal List<Intersections.SegmentProbe> DiagonalLines;//吊件线
        internal List<Annotation.Label2> PlainTexts;//文字 包含mtext转换后的 用于查找标注层标注的编号;
        internal List<TextSnapping.TextSegment> LabelTexts, ReferenceLabels;//洞口标注
        internal List<SegmentChaining.SegmentChain> PolylineGroups;
        internal List<Annotation.Label2> SpareTexts;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BeamExtractor() {
            minLevel = 0;
            maxLevel = 0;
            PillarSegments = new List<SegmentModel.Segment>();
            BeamSegments = new List<SegmentModel.Segment>();
            CurvedBeams = new List<ArcGeometry.ArcSegment>();
            SpareSegments = new List<SegmentModel.Segment>();
            DiagonalLines = new List<Intersections.SegmentProbe>();
            PlainTexts = new List<Annotation.Label2>();
            LabelTexts = new List<TextSnapping.TextSegment>();
            ReferenceLabels = new List<TextSnapping.TextSegment>();
            PolylineGroups = new List<SegmentChaining.SegmentChain>();
            SpareTexts = new List<Annotation.Label2>();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int ComputeMaxLevel() {
            // When no level is recorded, 200 is used: maxLevel 0 gives 251, and maxLevel 300 gives
            // 351.
            return (maxLevel == 0 ? 200 : maxLevel) + 51;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int ComputeMinLevel() {
            // Uses the same fallback of 200: minLevel 0 gives 150, and minLevel 120 gives 70.
            return (minLevel == 0 ? 200 : minLevel) - 50;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void LoadState(object[] state) {
            pillarLayers = (List<string>)state[0];
            beamLayers = (List<string>)state[1];
            diagonalLayers = (List<string>)state[2];
            textLayers = (List<string>)state[3];
            if (ReferenceLabels != null && ReferenceLabels.Count > 0) {
                // Non-positive mid levels are left out of the minimum; if none are positive,
                // DefaultIfEmpty yields 0 and the minimum stays unset. The maximum includes every
                // level.
                minLevel = ReferenceLabels.Where(label => label.MidLevel > 0).Select(label => label.MidLevel).DefaultIfEmpty().Min();
                maxLevel = ReferenceLabels.Max(label => label.MidLevel);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static List<SegmentModel.Segment> BuildBeamSegments(List<string> layers, List<Entity> ents, SegmentCollection.SegmentCollector collector = null) {
            // With no layers the entities never reach the collector, even when one was passed in.
            if (layers == null || layers.Count == 0) return new List<SegmentModel.Segment>();
            // A supplied collector may already hold pillar entities, so the beam segments are
            // built together with them.
            var segmentCollector = collector != null ? collector : new SegmentCollection.SegmentCollector();
            segmentCollector.AddEntities(ents, layers);
            return segmentCollector.GetSegments();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static List<Intersections.SegmentProbe> BuildDiagonalLines(List<string> diaoJianLayer, List<Entity> ents) {
            var result = new List<Intersections.SegmentProbe>();
            if (diaoJianLayer == null || diaoJianLayer.Count == 0)
                return result;
            for (int i = 0; i < ents.Count; i++) {
                if (diaoJianLayer.Contains(ents[i].Layer)) {
                    if (ents[i] is ISegment2D) {
                        result.Add(new Intersections.SegmentProbe((ISegment2D)ents[i]));
                    } else if (ents[i] is IPolyline2D) {
                        var polyline = (IPolyline2D)ents[i];
                        int count = polyline.Count;
                        for (int j = 0; j < count - 1; j++)
                            result.Add(new Intersections.SegmentProbe(polyline[j], polyline[j + 1]));
                        if (polyline.Colsed || (!polyline.Colsed && BeamSettings.GeometryHelpers.IsNear2d(polyline[count - 1], polyline[0], 5)))
                            result.Add(new Intersections.SegmentProbe(polyline[count - 1], polyline[0]));
                    }
                }
            }
            return result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Extract(List<Entity> allent, List<Entity> pillarEnts) {
            if (allent == null || allent.Count == 0) return;
            SegmentCollection.SegmentCollector collector = null;
            if (pillarEnts != null && pillarEnts.Count != 0) {
                collector = new SegmentCollection.SegmentCollector();
                ExtractArcs(allent, false);
                collector.AddEntities(pillarEnts, null);
            }
            ExtractArcs(allent);
            // Runs after ExtractArcs, because that method removes arc-shaped polylines from
            // allent.
            BeamSegments = BuildBeamSegments(beamLayers, allent, collector);
            PillarSegments = BuildBeamSegments(pillarLayers, allent, null);
            DiagonalLines = BuildDiagonalLines(diagonalLayers, allent);
            // Texts and polyline groups must be gathered before MatchLabels, which reads
            // LabelTexts, PlainTexts and PolylineGroups.
            CollectTexts(allent);
            CollectPolylineGroups(allent);
            MatchLabels();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void CollectTexts(List<Entity> allent) {
            if (textLayers != null && textLayers.Count > 0) {
                for (int i = 0; i < allent.Count; i++) {
                    var entity = allent[i];
                    if (textLayers.Contains(entity.Layer)) {
                        if (entity is IText || entity is DbMText) {
                            IText text = null;
                            if (entity is IText)
                                text = (IText)entity;
                            else if (entity is DbMText) {
                                var mText = (DbMText)entity;
                                text = new DbText();
                                text.Point = mText.Pt;
                                text.Text = mText.GetText();
                                text.Alignment = mText.alignment;
                                text.Angle = mText.oblique;
                            }
                            if (text != null) {
                                int level = 0;
                                var label = TextSnapping.TextSegment.TryParse(text, ref level);
                                if (label != null) LabelTexts.Add(label);
                                else {
                                    var plainText = new Annotation.Label2(text);
                                    PlainTexts.Add(plainText);
                                }
                                // A positive level widens the range whether the text became a
                                // label or a plain text.
                                if (level > 0) {
                                    UpdateLabelRange(level);
                                }
                            }
                        }
                    }
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CollectPolylineGroups(List<Entity> allent) {
            var chains = new SegmentChaining.SegmentChain();
            if (textLayers != null && textLayers.Count > 0) {
                for (int i = 0; i < allent.Count; i++) {
                    var entity = allent[i];
                    if (textLayers.Contains(entity.Layer) && (entity is ISegment2D || entity is IPolyline2D)) {
                        if (entity is ISegment2D)
                            chains.AddSegment(new SegmentModel.Segment((ISegment2D)entity, false));
                        else if (entity is IPolyline2D) {
                            var polyline = (IPolyline2D)entity;
                            int count = polyline.Count;
                            var segments = new List<SegmentModel.Segment>();
                            for (int j = 0; j < count - 1; j++)
                                segments.Add(new SegmentModel.Segment(polyline[j], polyline[j + 1], false));
                            if (polyline.Colsed || (!polyline.Colsed && BeamSettings.GeometryHelpers.IsNear2d(polyline[count - 1], polyline[0], 5)))
                                segments.Add(new SegmentModel.Segment(polyline[count - 1], polyline[0], false));
                            chains.AddChain(new SegmentChaining.SegmentChain(segments));
                        }
                    }
                }
            }
            PolylineGroups = chains.GetChains();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void UpdateLabelRange(int level) {
            // Both zero means the range is empty, so the first level sets both ends. Levels 300
            // then 150 give min 150 and max 300.
            if (minLevel == 0 && maxLevel == 0) {
                minLevel = level;
                maxLevel = level;
            } else {
                minLevel = Math.Min(minLevel, level);
                maxLevel = Math.Max(maxLevel, level);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MatchLabels() {
            // Labels with no name are skipped here but still go through ResolveFrom at the end.
            for (int a = 0; a < LabelTexts.Count;) {
                if (string.IsNullOrEmpty(LabelTexts[a].Name)) {
                    //没有编号的洞口标注先跳过最后处理
                    a++;
                    continue;
                }
                //先找形状
                LabelTexts[a].FindShape(PolylineGroups);
                LabelTexts[a].FindNumberText(PlainTexts);
                //如果有设置的尺寸信息 匹配相同编号的洞口的中标高和上标高
                Regex cleaner = new Regex(@"[\*★C@#\s]*", RegexOptions.IgnoreCase);
                string code = cleaner.Replace(LabelTexts[a].Name.ToUpper(), "");
                // Only labels with no mid level of their own, whose cleaned code matches
                // NamePattern, are looked up. The first reference whose upper-cased name equals
                // the code wins.
                if (ReferenceLabels != null && ReferenceLabels.Count > 0 && LabelTexts[a].MidLevel == 0 && TextSnapping.TextSegment.NamePattern.IsMatch(code)) {
                    foreach (var reference in ReferenceLabels) {
                        if (reference.Name.ToUpper() == code) {
                            LabelTexts[a].ApplySize(reference.Size);
                            // ApplySize may already set the mid level, so the reference levels are
                            // copied only if it is still zero.
                            if (LabelTexts[a].MidLevel == 0) {
                                LabelTexts[a].MidLevel = reference.MidLevel;
                                LabelTexts[a].TopLevel = reference.TopLevel;
                            }
                            break;
                        }
                    }
                }

                a++;
            }
            // Runs after the loop so that each label resolves against the fully updated set.
            foreach (var label in LabelTexts) label.ResolveFrom(LabelTexts);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ExtractArcs(List<Entity> ents, bool filterByLayer = true) {
            for (int i = 0; i < ents.Count; i++) {
                if (beamLayers.Contains(ents[i].Layer) || !filterByLayer) {
                    var entity = ents[i];
                    if (entity is AcPolyline2D) {
                        var polyline = (AcPolyline2D)entity;
                        //认为len=2的二维多段线是圆弧 或都是圆弧
                        if (polyline.Count == 2 && polyline.Colsed || (polyline.Count == 3 && !polyline.Colsed)) {
                            var startBulge = polyline.GetBulge(0);
                            var endBulge = polyline.GetBulge(1);
                            ArcGeometry.ArcSegment arc = null;
                            if (startBulge > 0.99 && endBulge > 0.99) arc = new ArcGeometry.ArcSegment(polyline[0], polyline[1], true);
                            else if (startBulge > 0.99) {
                                arc = new ArcGeometry.ArcSegment(polyline[0], polyline[1], false);
                                arc.StartCoefficient = 1;
                            } else if (endBulge > 0.99) {
                                arc = new ArcGeometry.ArcSegment(polyline[0], polyline[1], false);
                                arc.EndCoefficient = 1;
                            }
                            if (arc != null) {
                                AddArc(arc);
                                ents.RemoveAt(i--);
                            }
                        }
                    } else if (entity is AcArc2D)
                        AddArc(ArcGeometry.ArcSegment.CreateFromArc((AcArc2D)entity));
                    else if (entity is AcCircle2D)
                        AddArc(new ArcGeometry.ArcSegment((AcCircle2D)entity));
                }
            }
            // Any later arc whose center lies within 10 units of an earlier one is dropped. l--
            // keeps the loop from skipping the element that shifts into the freed slot.
            for (int k = 0; k < CurvedBeams.Count; k++) {
                for (int l = k + 1; l < CurvedBeams.Count; l++) {
                    if (BeamSettings.GeometryHelpers.IsNear2d(CurvedBeams[k].GetCenter(), CurvedBeams[l].GetCenter(), 10)) {
                        CurvedBeams.RemoveAt(l--);
                    }
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddArc(ArcGeometry.ArcSegment arc) {
            if (!arc.IsFullCircle()) {
                foreach (ArcGeometry.ArcSegment existing in CurvedBeams) {
                    if (existing.IsFullCircle()) continue;
                    if (existing.TryMerge(arc)) return;
                }
            }
            CurvedBeams.Add(arc);
        }
    }
}
