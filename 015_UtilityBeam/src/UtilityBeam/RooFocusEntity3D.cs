/*
 * Draws a 3D preview of roof ridge beams, their longitudinal bars and their hoops, all under one
 * shared transform. The Garvoria constructor or ReadFromView fills the three view lists;
 * ReadFromView also uses GetMaxAndMin to centre the model through Offset and to set Extents. Draw
 * pushes a matrix and applies Offset, plus a ridge-based translation and Z rotation in
 * MultiplyMode. It then draws each ridge beam as white outlines or filled faces and finishes with
 * DrawGangJin for bars and DrawLingJin for hoops. DrawLingJin walks each hoop view's linked list
 * of nodes and hands every node to DrawRingLine, which places the individual hoops along its
 * segments.
 */
namespace UtilityBeam
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    using Grand;

    using Snow;


    public class RooFocusEntity3D : BaseFocusEntity3D
    {
        /// <summary>
        /// Applied first in Draw. The Garvoria constructor sets it to the supplied point, and
        /// ReadFromView replaces it with the negated bounding-box centre.
        /// </summary>
        internal Point3d Offset;

        /// <summary>
        /// Ridge beam views iterated by Draw and GetMaxAndMin; the Garvoria constructor also reads
        /// element 0 of this list.
        /// </summary>
        private List<RooRidgeView> MyView;

        /// <summary>
        /// Stays null when the Garvoria constructor sees no editor; DrawGangJin checks for null
        /// before drawing.
        /// </summary>
        private List<RooGangJinGroupView> HengxiangView;

        private List<RooRingJinView> RingView;

        /// <summary>
        /// Set true only by the Garvoria constructor. When true, Draw adds the ridge transform and
        /// fills the faces, and bars and hoops show only if BarFlags[0] is set.
        /// </summary>
        private bool MultiplyMode;

        private Point3d MultiplyModePoint;

        private double MultiplyModeAngle;

        /// <summary>
        /// Leaves every list null and MultiplyMode false, so ReadFromView has to fill the views
        /// before Draw or GetMaxAndMin iterate MyView.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public RooFocusEntity3D()

        {

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RooFocusEntity3D(RooGarvoria Garvoria, Point3d point)
        {
            this.Owner = Garvoria;
            this.BeamType = IGarvoriaType.屋面折梁;

            // Ridge views are picked by runtime type from the entities registered for the 屋面折梁
            // beam type.
            var list = Garvoria.GetGarvoriaDataEntity(BeamType);

            MyView = list.Where(F => F is RooRidgeView).Select(F => (RooRidgeView)F).ToList();

            // Both entries stay zero until ReadFromView computes real bounds.
            this.Extents = new double[2];
            
            this.Offset = point;

            // Without an editor the bar and hoop lists stay null, so the bar and hoop passes draw
            // nothing.
            if (Garvoria.editor != null)
            {
                HengxiangView = Garvoria.editor.GetEntities().Where(F => F is RooGangJinGroupView).Select(F => (RooGangJinGroupView)F).ToList();
                RingView = Garvoria.editor.GetEntities().Where(F => F is RooRingJinView).Select(F => (RooRingJinView)F).ToList();
            }

            this.MultiplyMode = true;

            // Needs at least one ridge view; the first view's ridge supplies the MultiplyMode
            // placement.
            var ridge = MyView[0].beamData.FindRidge();

            // This angle drives the rotation about the Z axis in Draw, and the ridge start becomes
            // the translation applied before it.
            this.MultiplyModeAngle = ridge.GetNormal().Angle();

            var start = ridge.Start;

            MultiplyModePoint = start.To3d();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override double[] GetMaxAndMin()
        {
            // Indices 0–2 start at the largest double so any value lowers them, and 3–5 start at
            // the most negative so any value raises them. ReadFromView reads 0/3, 1/4 and 2/5 as
            // the x, y and z ranges. With no views the seeds come back unchanged.
            var datas = new double[] { double.MaxValue, double.MaxValue, double.MaxValue, double.MinValue, double.MinValue, double.MinValue };

            MyView.ForEach(F =>
            {
                F.ApplyAreaOffsets(datas);
            });

            return datas;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ReadFromView(UtilityViewBase source)
        {

            List<Snow.Entity> view = new List<Snow.Entity>();
            if (source.editor != null)
            {
                view = source.editor.GetEntities();
                MyView = view.Where(F => F is RooRidgeView).Select(F => (RooRidgeView)F).ToList();
                HengxiangView = view.Where(F => F is RooGangJinGroupView).Select(F => (RooGangJinGroupView)F).ToList();
                RingView = view.Where(F => F is RooRingJinView).Select(F => (RooRingJinView)F).ToList();
            }

            var datas = GetMaxAndMin();

            // Negated midpoint of each range. For example, x from 1000 to 3000 gives 1000 + 2000 ×
            // 0.5 = 2000, so Offset.X is −2000 and the model sits centred on the origin.
            Offset = new Point3d(-(datas[0] + (datas[3] - datas[0]) * 0.5), -(datas[1] + (datas[4] - datas[1]) * 0.5), -(datas[2] + (datas[5] - datas[2]) * 0.5));

            // Upper value is the top z plus 300, lower value is the bottom z minus 1000. For
            // example, z from 0 to 600 gives {900, −1000}.
            Extents = new double[] { datas[5] + 300, datas[2] - 1000 };


        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Draw(Geometry g)
        {
            // Paired with the PopMatrix at the end, so none of these transforms reach anything
            // drawn after this entity.
            g.PushMatrix();
            g.Translated(Offset);

            if (MultiplyMode)
            {
                g.Translated(MultiplyModePoint);
                g.Rotated(Vector3d.ZAxis, MultiplyModeAngle);
            }

            foreach (var data in MyView)
            {
                var size = data.beamData.JieMian;
                // The first area of groups 3 and 2 serves as the two end faces; they are outlined
                // in one branch and filled in the other.
                var areas = data.beamData.beamModel.RidgeEdge.BuildEndAreas(size);
                var top_point = areas[3][0].Points;
                var bottom_point = areas[2][0].Points;

                // With BarFlags[0] set, each beam is drawn only as white closed outlines, and
                // continue skips the fill branch. Bars and hoops are still drawn afterwards.
                if (BarFlags[0])
                {
                    g.SetColor(Color.White);
                    g.DrawPolyline(top_point, true);
                    g.DrawPolyline(bottom_point, true);

                    var side_points1 = data.beamData.beamModel.RidgeEdge.GetSideAreas(size.Width, size.MaxHeight, false);
                    foreach (var p in side_points1) g.DrawPolyline(p.Points, true);
                    var side_points2 = data.beamData.beamModel.RidgeEdge.GetSideAreas(size.Width, size.MaxHeight, true);
                    foreach (var p in side_points2) g.DrawPolyline(p.Points, true);
                    continue;
                }

                // Fill colour is aqua when IsReady is set and lime otherwise.
                if (MultiplyMode)
                {
                    g.SetMode(GMode.Fill);
                    var color = new Color();
                    if (IsReady)
                    {
                        color = VerClass.AquaLine;
                    }
                    else
                    {
                        color = VerClass.LimeLine;
                    }
                    g.SetColor(color);

                    g.FillPolyline(top_point);
                    g.FillPolyline(bottom_point);

                    var side_points1 = data.beamData.beamModel.RidgeEdge.GetSideAreas(size.Width, size.MaxHeight, false);
                    var side_points2 = data.beamData.beamModel.RidgeEdge.GetSideAreas(size.Width, size.MaxHeight, true);
                    // Both side sets are indexed together, so they must have the same number of
                    // areas and points per area. Each pair t, t+1 fills a quad between the two
                    // sides. At the last t, an extra quad joins the last point back to the first,
                    // closing the section. With 4 points this gives 3 quads plus 1 closing quad.
                    for (int i = 0; i < side_points1.Count; i++)
                    {
                        g.FillPolyline(side_points1[i].Points);
                        g.FillPolyline(side_points2[i].Points);

                        for (int t = 0; t < side_points1[i].Points.Length - 1; t++)
                        {
                            g.FillPolyline(new Point3d[] { side_points1[i].Points[t], side_points2[i].Points[t], side_points2[i].Points[t + 1], side_points1[i].Points[t + 1] });
                            if (t == side_points1[i].Points.Length - 2)
                                g.FillPolyline(new Point3d[] { side_points1[i].Points.Last(), side_points2[i].Points.Last(), side_points2[i].Points[0], side_points1[i].Points[0] });
                        }
                    }

                    g.SetMode(GMode.Fill);
                }
            }

            // Bars and hoops are drawn inside the same pushed matrix, so they share the beam's
            // transform.
            DrawGangJin(g);
            DrawLingJin(g);

            g.PopMatrix();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawGangJin(Geometry Geo)
        {
            // Longitudinal bars are drawn only outside MultiplyMode or when BarFlags[0] is set.
            if ((!MultiplyMode || BarFlags[0]) && HengxiangView != null && HengxiangView.Count > 0)
            {
                // BarFlags[1] selects solid or wire drawing, and its negation is also passed to
                // GetRebarColor.
                if (!BarFlags[1]) Geo.SetMode(GMode.Wire);
                foreach (var view in HengxiangView)
                {
                    var type = view.GetBaseType();

                    // Outside MultiplyMode, rows after the first are hidden unless BarFlags[2]
                    // is set, except for 左腰筋.
                    if (!MultiplyMode && type != BeamGangJinType.左腰筋 && view.RowIndex > 0 && !BarFlags[2])
                        continue;

                    // BarFlags[3], [4] and [5] show or hide 上部筋, 左腰筋 and 下部筋 respectively.
                    if (!BarFlags[3] && type == BeamGangJinType.上部筋)
                    {
                        continue;
                    }

                    if (!BarFlags[4] && type == BeamGangJinType.左腰筋)
                    {
                        continue;
                    }

                    if (!BarFlags[5] && type == BeamGangJinType.下部筋)
                    {
                        continue;
                    }

                    // The colour depends on bar type, wire mode, whether the type is present and
                    // the 1-based row.
                    Geo.SetColor(VerClass.GetRebarColor(type, !BarFlags[1], HasBarType(type), view.RowIndex + 1));
                    foreach (var data in view.paths)
                    {
                        // The three returned lists are joined as [0] + [2] + [1], so [2] is the
                        // main run with [0] before it and [1] after it. The join appends in place
                        // to the list it starts from, either [0] or [2].
                        var datas = view.GetHookPoints(data.ToArray());

                        var path = new List<Point3d>();
                        if (datas[0] != null && datas[0].Count > 0)
                        {
                            path = datas[0];
                            path.AddRange(datas[2]);
                        }
                        else path = datas[2];

                        if (datas[1] != null && datas[1].Count > 0)
                        {
                            path.AddRange(datas[1]);
                        }

                        // At least two points are needed for a polyline. 左腰筋 is passed 7 and other
                        // types 11, each together with 40.
                        if (path != null && path.Count > 1)
                            Geometry.DrawCylinderPolyline(Geo, path, type == BeamGangJinType.左腰筋 ? 7 : 11, 40);
                    }
                }
                if (!BarFlags[1]) Geo.SetMode(GMode.Wire);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawLingJin(Geometry Geo)
        {
            // Hoops also require BarFlags[6], in addition to the conditions used for bars.
            if ((!MultiplyMode || BarFlags[0]) && BarFlags[6] && RingView != null && RingView.Count > 0)
            {
                // One colour, with row 0, is set for every hoop view.
                Geo.SetColor(VerClass.GetRebarColor(BeamGangJinType.箍筋, !BarFlags[1], HasBarType(BeamGangJinType.箍筋), 0));
                if (!BarFlags[1]) Geo.SetMode(GMode.Wire);
                for (int o = 0; o < RingView.Count; o++)
                {
                    var view = RingView[o];

                    // Segment set 0 serves the first node, 1 the middle nodes and 2 the last node.
                    var nodes = view.Data.First;
                    var isFirst = true;

                    var firstOffset = 0d;
                    var lastOffset = 0d;
                    while (true)
                    {
                        var startOffset = 0d;
                        var endOffset = 0d;

                        var current = nodes.Value;
                        var vectorIndex = 0;

                        // A lone node is trimmed 50 at both ends. The first of several nodes is
                        // trimmed 50 at its start. The last node breaks here because it was
                        // already drawn while its predecessor was current.
                        if (nodes.Previous == null && nodes.Next == null)
                        {
                            startOffset = 50;
                            endOffset = 50;
                        }
                        else if (nodes.Previous == null)
                        {
                            startOffset = 50;
                        }
                        else if (nodes.Next == null)
                        {
                            break;
                        }

                        // When current is next-to-last, the last node is drawn first with an end
                        // trim of 50, and its used offset goes into lastOffset for current's end
                        // trim. For nodes A, B, C: A is drawn with (50, 0); in B's turn C is drawn
                        // with (0, 50), then B with (firstOffset, lastOffset); C then breaks.
                        if (nodes.Next != null && nodes.Next.Next == null)
                        {
                            var nextData = nodes.Next.Value;
                            var data = nextData.ComputeNodes(0, 50, view.Data.segments[2], ref lastOffset);

                            DrawRingLine(view, nextData, data, 2, Geo);
                        }

                        // Every middle node starts after the first node's used offset,
                        // firstOffset, not after its immediate predecessor's.
                        if (!isFirst)
                        {
                            startOffset += firstOffset;
                            endOffset += lastOffset;
                        }

                        var usedOffset = 0d;
                        vectorIndex = isFirst ? 0 : 1;
                        var data1 = current.ComputeNodes(startOffset, endOffset, view.Data.segments[vectorIndex], ref usedOffset);
                        DrawRingLine(view, current, data1, vectorIndex, Geo);

                        if (isFirst)
                        {
                            firstOffset = usedOffset;
                        }

                        // A single node leaves nodes null here, which ends the loop.
                        nodes = nodes.Next;
                        isFirst = false;

                        if (nodes == null)
                        {
                            break;
                        }
                    }
                }
                if (!BarFlags[1]) Geo.SetMode(GMode.Wire);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawRingLine(RooRingJinView view, RooRingJinStruct data, List<List<Vector3d>> datas, int mode, Geometry Geo)
        {
            // Starts at the computed offset for this segment set and advances one vector per
            // segment.
            var basePoint = view.Data.ComputeOffset(mode);
            var vector = view.Data.segments[mode];

            var isReset = false;
            var isHasLayWire = data.secondarySize.Width > 0;

            for (int i = 0; i < vector.Count; i++)
            {
                var lastPoint = basePoint;
                var nextPoint = basePoint + vector[i];

                // Builds a local frame for each segment: the segment direction, a horizontal
                // perpendicular from the 2D rotation, and forceVector derived from those two.
                var normalVector = vector[i].Normal();

                var direction2d = normalVector.To2d();

                direction2d = direction2d.Normal();

                direction2d = direction2d.Rotate90();

                var xVector = direction2d.To3d();

                var forceVector = (normalVector % xVector).Normal();

                // A zero forceVector skips the segment, and basePoint is not advanced for it.
                if (forceVector == Vector3d.ZERO)
                {
                    continue;
                }

                // Hoop width runs along these two directions, which are the segment direction
                // turned ±90° about forceVector.
                var leftDirection = normalVector.Rotate(forceVector, Math.PI / 2);
                var rightDirection = normalVector.Rotate(forceVector, -Math.PI / 2);

                var hoopBase = data.mainSize;
                var hoopLay = data.secondarySize;

                var defaultPointBase = lastPoint;
                for (int t = 0; t < datas[i].Count; t++)
                {
                    // isReset is declared outside the segment loop, so it alternates on every hoop
                    // across all segments. Consecutive hoops therefore start from opposite sides:
                    // one spans left-to-right, the next right-to-left.
                    if (isReset)
                    {
                        var cPoint = defaultPointBase + datas[i][t] - leftDirection * (double)hoopBase.Width / 2;
                        Geometry.DrawGuJing(Geo, cPoint, leftDirection * hoopBase.Width, forceVector * -hoopBase.Height1, 80, 5, 15);
                    }
                    else
                    {
                        var cPoint = defaultPointBase + datas[i][t] + leftDirection * (double)hoopBase.Width / 2;
                        Geometry.DrawGuJing(Geo, cPoint, rightDirection * hoopBase.Width, forceVector * -hoopBase.Height1, 80, 5, 15);
                    }

                    // A secondary hoop is drawn only when secondarySize has positive width. It
                    // sits 5 units back along the node vector, runs opposite to the main hoop and
                    // uses the main hoop's Height1.
                    if (isHasLayWire)
                    {
                        var tPoint = defaultPointBase + datas[i][t] - datas[i][t].Normal() * 5;

                        if (!isReset)
                        {
                            tPoint -= leftDirection * (double)hoopLay.Width / 2;
                            Geometry.DrawGuJing(Geo, tPoint, leftDirection * hoopLay.Width, forceVector * -hoopBase.Height1, 80, 5, 15);
                        }
                        else
                        {
                            tPoint += leftDirection * (double)hoopLay.Width / 2;
                            Geometry.DrawGuJing(Geo, tPoint, rightDirection * hoopLay.Width, forceVector * -hoopBase.Height1, 80, 5, 15);
                        }
                    }

                    isReset = !isReset;
                }

                basePoint = nextPoint;
            }
        }
    }
}
