/*
 * Interactive drawing commands for a Forming.Editor. Each static method runs a prompt loop through
 * GetPoint, SelectEntity or PickEntitys, shows a jig as a live preview, and on success adds a new
 * figure to the editor and calls Draw. Several commands start by parsing their static model field
 * from a user setting. When the user types keyword text, the model is re-parsed, its FullTxt is
 * written back to that setting and Save is called, so the choice carries into later runs.
 * PendingKind and VertexIndex are set from outside and read here, while lineOffset and
 * parallelOffset keep the last typed distance between calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using GalriLio;
using Forming;
using Grand;
using RectangleJigs;
using PlateProfiles;
using PointMarkerJigs;
using PolylineJigs;
using PolyPathJigs;
using SpacingJigs;
using App.Geometry.Extensions;

namespace Figures
{
    class FigureCommands
    {
		/// <summary>
		/// Kind passed to PlateProfile.FromFourPoints for every rectangle built by
		/// DrawLineSegments; it starts as UnKnown until something else assigns it.
		/// </summary>
		internal static GalriLio.MenKanType PendingKind = GalriLio.MenKanType.UnKnown;
		/// <summary>
		/// Each model field holds the last parsed model for one command; its DefaultValue is passed
		/// as the fallback on every later Parse or ParseStruct call, so the string-table text stays
		/// the base even after reassignment.
		/// </summary>
		private static GalriLio.BaseStruct polylineModel = new GalriLio.StructModel(){DefaultValue=Resources.StringTable.GetString(2272)};
		private static GalriLio.BaseStruct segmentModel = new GalriLio.StructModel(){DefaultValue=Resources.StringTable.GetString(2278)};
		private static GalriLio.BaseStruct arcModel = new GalriLio.StructModel(){DefaultValue=Resources.StringTable.GetString(2284)};
		private static GalriLio.BaseStruct splineModel = new GalriLio.BaseStruct(){DefaultValue=Resources.StringTable.GetString(2290)};
		private static GalriLio.BaseStruct doubleLineModel = new GalriLio.StructModel(){DefaultValue=Resources.StringTable.GetString(2296)};
		/// <summary>
		/// Index of the vertex that EditPolylineVertex moves; while it is -1 that command returns
		/// at once.
		/// </summary>
		internal static int VertexIndex = -1;
		/// <summary>
		/// Last distance typed in DrawLineFigure, shown in its prompt; only a single integer above
		/// 9 replaces it.
		/// </summary>
		private static int lineOffset = 200;
		/// <summary>
		/// Last offset typed in DrawOffsetLine, shown in both of its prompts; only a single integer
		/// above 9 replaces it.
		/// </summary>
		private static int parallelOffset = 200;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawLineSegments( Forming.Editor editor)
        {
            // The model is reloaded from the saved Category setting on every run, so a model
            // chosen in an earlier run is used again.
            segmentModel = GalriLio.StructModel.Parse(Settings.UserSettings.Current.Category, segmentModel.DefaultValue);

            while ( true)
            {
                Forming.PointResult pt = editor.GetPoint( Resources.StringTable.GetString(1782) + segmentModel.FullTxt + Resources.StringTable.GetString(1798));

                if ((Forming.ResultStatus.Keyword == ((Forming.Result)pt).Status))
                {
                    // Keyword text is taken as a new model spec: it is parsed, stored and saved,
                    // and the loop prompts again for a first corner.
                    segmentModel = GalriLio.StructModel.Parse(((Forming.Result)pt).InPutText, segmentModel.DefaultValue);

                    Settings.UserSettings.Current.Category = segmentModel.FullTxt;
                    Settings.UserSettings.Current.Save( );
                }
                else if ((Forming.ResultStatus.OK == ((Forming.Result)pt).Status))
                {
                    // The first corner anchors the rectangle jig, which previews the rectangle
                    // while the second corner is chosen.
                    RectangleJig rectJiggle = new RectangleJig(pt.Value);

                    Forming.PointResult ptorNext = editor.GetPoint( Resources.StringTable.GetString(1804), rectJiggle);

                    // Cancelling the second corner ends the whole command, not only the current
                    // rectangle.
                    if ((Forming.ResultStatus.OK != ((Forming.Result)ptorNext).Status)) break;

                    // A second corner within tolerance 30 of the first is treated as no rectangle
                    // and also ends the command.
                    if (ptorNext.Value.Equals(pt.Value, 30)) break;

                    Pointf[] pts = rectJiggle.GetCorners(ptorNext.Value);

                    // If FromFourPoints returns null, the command ends without adding a figure.
                    PlateProfile temp = PlateProfile.FromFourPoints(pts, PendingKind);
                    if (temp == null)
                        break;
                    // The profile receives a copy of the current model rather than the shared
                    // static instance.
                    temp.Model = (GalriLio.StructModel)segmentModel.Copy();//设置型材面板
                    // After the figure is added and drawn, the loop asks for the next rectangle's
                    // first corner.
                    editor.Add(new GalriLio.BeamFigure(temp));
                    editor.Draw();
                }
                else
                    break;
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawPolylineWithOptions(Editor editor)
        {
            // Declared outside the loop so that the OK point from the first loop becomes the start
            // of the jig.
            Forming.PointResult pt = null;

            polylineModel = GalriLio.StructModel.Parse(Settings.UserSettings.Current.Subtitle, polylineModel.DefaultValue);

            // m is the mode: in mode 0 the next OK point finishes the polyline, and in mode 1
            // points are added until the user cancels.
            int m = Settings.UserSettings.Current.Mode;

            while ( true)
            {
                pt = editor.GetPoint( Resources.StringTable.GetString(1818) + polylineModel.FullTxt + Resources.StringTable.GetString(1832) + (m == 0 ? Resources.StringTable.GetString(1856) : "") + Resources.StringTable.GetString(1866) + (m == 0 ? "" : Resources.StringTable.GetString(1882)));//根据有无新框架 提示不同信息

                if ((Forming.ResultStatus.Keyword == ((Forming.Result)pt).Status))
                {
                    // The two mode keywords change only m; any other text is parsed as a model and
                    // saved, and the prompt repeats.
                    if (((Forming.Result)pt).InPutText.Trim().ToLower() == Resources.StringTable.GetString(1892))
                        m = 0;
                    else if (((Forming.Result)pt).InPutText.Trim().ToLower() == Resources.StringTable.GetString(1898))
                        m = 1;
                    else
                    {
                        polylineModel = GalriLio.StructModel.Parse(((Forming.Result)pt).InPutText, polylineModel.DefaultValue);

                        Settings.UserSettings.Current.Subtitle = polylineModel.FullTxt;
                        Settings.UserSettings.Current.Save( );
                    }
                }
                else if ((Forming.ResultStatus.OK == ((Forming.Result)pt).Status))
                    break;
                else
                    return;
            }

            // The jig starts at the first point in the chosen mode; the mode is assigned to the
            // settings object here, but Save is not called.
            PolylineJig jiaoGouJiggle = new PolylineJig(pt.Value, m);
            Settings.UserSettings.Current.Mode = m;
            while (true)
            {
                string shw = m == 0 ? Resources.StringTable.GetString(1916) : Resources.StringTable.GetString(1904);

                pt = editor.GetPoint(shw, jiaoGouJiggle);

                if (m == 1 && (Forming.ResultStatus.Keyword == ((Forming.Result)pt).Status))
                {
                    // In mode 1, a typed integer places a vertex at that distance from vertex
                    // dnum-2 toward vertex dnum-1. For example, with (0,0) and (3,4) as those
                    // vertices, typing 10 adds (6,8); text that is not a number, or fewer than two
                    // vertices, adds nothing.
                    int dnum = jiaoGouJiggle.Vertices.Length;
                    if (jiaoGouJiggle.Vertices.Length > 1)
                    {
                        int llth = 0;
                        if (int.TryParse(((Forming.Result)pt).InPutText, out llth))
                        {
                            Vectorf vf = (jiaoGouJiggle.Vertices[dnum - 1].Point - jiaoGouJiggle.Vertices[dnum - 2].Point).Normal() * llth;
                            jiaoGouJiggle.AddVertex(jiaoGouJiggle.Vertices[dnum - 2].Point + vf);
                        }
                    }
                    continue;
                }
                else if ((Forming.ResultStatus.OK != ((Forming.Result)pt).Status))
                {
                    // On a non-OK result, nothing is added in mode 0 or when there are exactly two
                    // vertices; otherwise the last vertex is dropped and the figure is built from
                    // the remaining points.
                    if (jiaoGouJiggle.Vertices.Length == 2 || m == 0)
                        return;
                    GeometryHelpers.RemoveAtIndex( ref jiaoGouJiggle.Vertices, jiaoGouJiggle.Vertices.Length - 1);
                    editor.Add(new GalriLio.PolylineFigure( jiaoGouJiggle.Vertices.Select(F =>F.Point).ToArray(), (GalriLio.StructModel)polylineModel.Copy()));
                    editor.Draw();
                    return;
                }
                else if ((Forming.ResultStatus.OK == ((Forming.Result)pt).Status))
                {
                    // In mode 0 the first OK point after the start completes the figure; in mode 1
                    // each OK point is added to the jig.
                    if (m == 0)
                    {
                        editor.Add(new GalriLio.PolylineFigure(jiaoGouJiggle.Vertices.Select(F => F.Point).ToArray(), (GalriLio.StructModel)polylineModel.Copy()));
                        editor.Draw();
                        return;
                    }
                    else
                        jiaoGouJiggle.AddVertex(pt.Value);
                    continue;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawArc(Editor editor)
        {
            PolyPathJig laGouJiggle = null;

            Forming.PointResult pt1 = null;

            // The arc model is restored from the saved Label setting, in the same way as the other
            // commands.
            arcModel = GalriLio.StructModel.Parse(Settings.UserSettings.Current.Label, arcModel.DefaultValue);

            while ( true)
            {
                pt1 = editor.GetPoint( Resources.StringTable.GetString(1930) + arcModel.FullTxt + Resources.StringTable.GetString(1946));

                if ((Forming.ResultStatus.Keyword == ((Forming.Result)pt1).Status))
                {
                    arcModel = GalriLio.StructModel.Parse(((Forming.Result)pt1).InPutText, arcModel.DefaultValue);

                    Settings.UserSettings.Current.Label = arcModel.FullTxt;
                    Settings.UserSettings.Current.Save( );
                }
                else if ((Forming.ResultStatus.OK == ((Forming.Result)pt1).Status))
                    break;
                else
                    return;
            }

            // The jig collects up to four points: the first comes from the loop above, and the
            // second from the next prompt.
            laGouJiggle = new PolyPathJig(pt1.Value);

            Forming.PointResult pt10 = editor.GetPoint( Resources.StringTable.GetString(1954), laGouJiggle);

            if ((Forming.ResultStatus.Keyword == ((Forming.Result)pt10).Status))//提示输入
            {
                int llth = 0;
                // A typed integer places the second point at that distance from the first, toward
                // the jig's cursor point; other text adds no point and goes straight on to the
                // loop below.
                if (int.TryParse(((Forming.Result)pt10).InPutText, out llth))
                {
                    Vectorf vf = (laGouJiggle.CursorPoint - laGouJiggle.FirstPoint.Value).Normal() * llth;
                    laGouJiggle.AddPoint(laGouJiggle.FirstPoint.Value + vf);
                }
            }
            else if ((Forming.ResultStatus.OK == ((Forming.Result)pt10).Status))//鼠标选择pt10.Value
            {
                laGouJiggle.AddPoint(pt10.Value);
            }
            else
                return;
            // The loop keeps prompting until both the third and fourth points exist, and the
            // prompt changes once the third point is set.
            while (!laGouJiggle.ThirdPoint.HasValue || !laGouJiggle.FourthPoint.HasValue)
            {
                string shw = !laGouJiggle.ThirdPoint.HasValue ? Resources.StringTable.GetString(1986) : Resources.StringTable.GetString(1968);

                pt10 = editor.GetPoint(shw, laGouJiggle);

                if ((Forming.ResultStatus.OK != ((Forming.Result)pt10).Status))
                {
                    // Cancelling before the third point treats entity 2 of the editor's FigureList
                    // as a KuangFigure. TrimToGap is called with the first and second points, and
                    // its two returned points become the third and fourth points; a null result
                    // ends the command.
                    if (!laGouJiggle.ThirdPoint.HasValue)
                    {
                        FigureList list = (FigureList)editor.Entitys;
                        KuangFigure kuangFigure2 = (KuangFigure)list[2];
                        Pointf[] pfs = kuangFigure2.TrimToGap(laGouJiggle.FirstPoint.Value, laGouJiggle.SecondPoint.Value);
                        if (pfs == null)
                            return;
                        laGouJiggle.AddPoint(pfs[0]);
                        laGouJiggle.AddPoint(pfs[1]);
                        break;
                    }
                    else
                        return;
                }

                // Each OK point is added in turn, and the loop exits as soon as a fourth point
                // exists.
                laGouJiggle.AddPoint(pt10.Value);
                if (laGouJiggle.FourthPoint.HasValue)
                    break;
            }

            // If ToStructModel returns null, the command ends without adding anything.
            GalriLio.StructuredLineFigure temp = laGouJiggle.ToStructModel((GalriLio.StructModel)arcModel.Copy());//匹配型材
            if (temp == null)
                return;


            editor.Add(temp);
            editor.Draw();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawSpline(Editor editor)
        {
            // The jig stays null until the first OK point, so the first prompt is shown with no
            // preview.
            PointCollectJig jiggle = null;

            // The spline model is restored from the Comment setting through ParseStruct with
            // false; DrawDoubleLine passes true to the same method.
            splineModel = GalriLio.StructModel.ParseStruct(Settings.UserSettings.Current.Comment, splineModel.DefaultValue, false);

            while ( true)
            {
                Forming.PointResult pt = editor.GetPoint( Resources.StringTable.GetString(2026) + splineModel.FullTxt + Resources.StringTable.GetString(2042), jiggle);

                if ((Forming.ResultStatus.Keyword == ((Forming.Result)pt).Status))//输入
                {
                    splineModel = GalriLio.StructModel.ParseStruct(((Forming.Result)pt).InPutText, splineModel.DefaultValue, false);

                    Settings.UserSettings.Current.Comment = splineModel.FullTxt;
                    Settings.UserSettings.Current.Save( );
                    continue;
                }

                // The first OK point creates the jig, and every later OK point is passed to
                // AddPointIfFar.
                if ((Forming.ResultStatus.OK == ((Forming.Result)pt).Status))
                {
                    //新建
                    if (jiggle == null)
                        jiggle = new PointCollectJig(pt.Value);
                    else 
                        jiggle.AddPointIfFar(pt.Value);

                    continue;
                }

                // Any result other than a keyword or OK ends point collection; a figure is built
                // only if at least one point was picked.
                break;
            }

            GalriLio.GangJinGDI temp;
            if (jiggle != null)
            {
                temp = new GalriLio.GangJinGDI((IList<Pointf>)jiggle.Points, splineModel.Copy());
                editor.Add(temp);
                editor.Draw();
                // AlignPoints is called on the figure after it has been added and drawn.
                temp.AlignPoints();
            }
            else
                return;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawDoubleLine(Editor editor)
        {
            // The model is restored from the Tag setting through ParseStruct with true.
            doubleLineModel = GalriLio.StructModel.ParseStruct(Settings.UserSettings.Current.Tag, doubleLineModel.DefaultValue, true);

            while ( true)
            {
                Forming.PointResult pt = editor.GetPoint( Resources.StringTable.GetString(2048) + doubleLineModel.FullTxt + Resources.StringTable.GetString(2064));

                if ((Forming.ResultStatus.Keyword == ((Forming.Result)pt).Status))
                {
                    doubleLineModel = GalriLio.StructModel.ParseStruct(((Forming.Result)pt).InPutText, doubleLineModel.DefaultValue, true);

                    Settings.UserSettings.Current.Tag = doubleLineModel.FullTxt;
                    Settings.UserSettings.Current.Save( );
                }
                else if ((Forming.ResultStatus.OK == ((Forming.Result)pt).Status))
                {
                    // Each OK start point creates a new SpacingJig holding a copy of the model,
                    // and the next prompt shows the model's RepString.
                    SpacingJig jiggle = new SpacingJig(pt.Value, (GalriLio.StructModel)doubleLineModel.Copy());

                    Forming.PointResult bpt = editor.GetPoint( Resources.StringTable.GetString(2070) + doubleLineModel.RepString + Resources.StringTable.GetString(2086), jiggle);

                    // Any non-OK result for the second point, including a keyword, ends the
                    // command.
                    if ((Forming.ResultStatus.OK != ((Forming.Result)bpt).Status))
                    {
                        return;
                    }
                    // The jig's Result is added, and the loop asks for the next start point.
                    editor.Add(jiggle.Result());
                    editor.Draw();

                }
                else
                    return;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EditPolylineVertex(Editor editor)
        {
            // VertexIndex must be set before this command runs.
            if (VertexIndex == -1)
                return;

            while ( true)
            {
                // Only PolylineFigure entities pass the selection filter.
                Forming.EntityResult entityResult = editor.SelectEntity( Resources.StringTable.GetString(2092), F => F is PolylineFigure);

                if ((Forming.ResultStatus.OK == ((Forming.Result)entityResult).Status))
                {
                    PolylineFigure play = entityResult.Value as PolylineFigure;
                    // Only a picked polyline (status OK) moves the vertex; the loop lets several
                    // polylines be edited in turn.
                    play.polylineData.MoveVertex(entityResult.Point, VertexIndex);
                    editor.Draw();
                    continue;
                }
                // Any non-OK selection ends the command.
                break;
            }
        }

        /// <summary>
        /// 标尺工具
        /// </summary>
        /// <param name="editor"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawSegmentedFigure(Editor editor)
        {
            // Three points are needed: a start point, an end point that is picked or given by a
            // typed number, and a third point.
            Forming.PointResult pt = editor.GetPoint(Resources.StringTable.GetString(2110));
            if (pt.Status != Forming.ResultStatus.OK)
                return;
            BiaoChiDrawJig jiggle = new BiaoChiDrawJig(pt.Value);
            Forming.PointResult pt1 = editor.GetPoint(Resources.StringTable.GetString(2126), jiggle);
            Forming.PointResult pt2;
            if (pt1.Status == Forming.ResultStatus.Keyword)
            {
                // 其它输入转换
                List<int> ep = pt1.InPutText.ParseIntMatches();
                // Keyword text must contain an integer whose first value is not zero; otherwise
                // the command ends, and if it passes, SetEp receives that value.
                if (ep == null || ep.Count == 0 || ep[0] == 0)
                    return;
                jiggle.SetEp(ep[0]);
            }
            else if (pt1.Status != Forming.ResultStatus.OK)
                return;
            // Statu is set after either branch, before the third prompt.
            jiggle.Statu = true;
            pt2 = editor.GetPoint(Resources.StringTable.GetString(2140), jiggle);
            if (pt2.Status != Forming.ResultStatus.OK)
                return;
            // The end point is read from the jig rather than from pt1, because a keyword result
            // carries typed text and not a picked point.
            BiaoChiDrawFigure temp = new BiaoChiDrawFigure(pt.Value, jiggle.EndPoint, pt2.Value);
            editor.Add(temp);
            editor.Draw();
        }

        /// <summary>
        /// 直线工具
        /// </summary>
        /// <param name="editor"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawLineFigure(Editor editor)
        {
            Forming.PointResult pt = editor.GetPoint(Resources.StringTable.GetString(2156));
            if (pt.Status != Forming.ResultStatus.OK)
                return;
            LineFigureJig lineFigureJig = new LineFigureJig(pt.Value);
            // The prompt shows the current lineOffset.
            pt = editor.GetPoint(string.Format(Resources.StringTable.GetString(2168), lineOffset), lineFigureJig);
            if (pt.Status == Forming.ResultStatus.OK)
                lineFigureJig.AddVertex(pt.Value);
            // 其它输入转换
            if (pt.Status == Forming.ResultStatus.Keyword)
            {
                // Exactly one integer greater than 9 is accepted. It becomes the new lineOffset
                // and places a vertex that far from the second-to-last vertex, toward the last
                // one; for example, with (0,0) and (0,5) and a typed 100, the new vertex is
                // (0,100).
                List<int> ep = pt.InPutText.ParseIntMatches();
                if (ep != null && ep.Count == 1 && ep[0] > 9)
                {
                    lineOffset = ep[0];
                    Vectorf vf = (lineFigureJig.Vertices.Last().Point - lineFigureJig.Vertices[lineFigureJig.Vertices.Length - 2].Point).Normal() * ep[0];
                    lineFigureJig.AddVertex(lineFigureJig.Vertices[lineFigureJig.Vertices.Length - 2].Point + vf);
                }
            }
            // A figure is created only when the jig holds exactly three vertices; any other count
            // adds nothing.
            if (lineFigureJig.Vertices.Length == 3)
            {
                LineFigure temp = new LineFigure(lineFigureJig.Vertices);
                editor.Add(temp);
                editor.Draw();
            }
        }
        /// <summary>
        /// 平行线
        /// </summary>
        /// <param name="editor"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawOffsetLine(Editor editor)
        {
            // Only LineFigure entities can be picked, and only the first picked one is offset.
            EntitysResult selectResult = editor.PickEntitys( Resources.StringTable.GetString(2200), F =>F is LineFigure);

            if ((Forming.ResultStatus.OK != ((Forming.Result)selectResult).Status))
                return;


            Forming.PointResult pt;
            pt = editor.GetPoint( string.Format(Resources.StringTable.GetString(2218), parallelOffset));

            // A keyword may replace parallelOffset, and an OK point is accepted but its position
            // is not used; in both cases the command goes on to the side prompt.
            if ((Forming.ResultStatus.Keyword == ((Forming.Result)pt).Status))
            {
                List<int> ep = ((Forming.Result)pt).InPutText.ParseIntMatches();
                if (ep != null && ep.Count == 1 && ep[0] > 9)
                {
                    parallelOffset = ep[0];
                }
            }
            else if ((Forming.ResultStatus.OK != ((Forming.Result)pt).Status))
                return;

            // This second point only chooses which side of the line the copy is placed on.
            Forming.PointResult pt2 = editor.GetPoint( string.Format(Resources.StringTable.GetString(2242), parallelOffset));

            if ((Forming.ResultStatus.OK != ((Forming.Result)pt2).Status))
                return;

            LineFigure line = (LineFigure)selectResult.Value[0];
            // For example, if the perpendicular is (0,1) and pt2 lies at (5,-3) from StartPoint,
            // the projection is (0,-3), which normalises to (0,-1) and scales to (0,-200) with the
            // default offset.
            Vectorf vi = line.GetPerpendicular();
            // The cursor offset is projected onto the line's normal before normalising, then
            // scaled to parallelOffset, so the new line is shifted by that distance.
            vi = ((pt2.Value - line.StartPoint) * vi * vi).Normal() * parallelOffset;//计算移动量

            // Both endpoints move by the same vector, so the new line is parallel to the picked
            // line, which stays in place.
            LineFigure cur = new LineFigure()
            {
                StartPoint = line.StartPoint + vi,
                EndPoint = line.EndPoint + vi
            };

            editor.Add(cur);
            editor.Draw();
        }
    }
}
