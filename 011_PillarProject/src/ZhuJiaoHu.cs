/*
 * Runs drawing-side picking commands for a pattern window. Manfunc stores the command id and
 * window handle, then starts one Editor routine with EndCommand as its finisher. Each routine
 * prompts the user and either sends chosen entities through AddEntity into PatternForm calls or
 * sends a number to the window as message 1029, with the id as first argument. ID and patternForm
 * are static and shared, so Manfunc must run before any routine; EndCommand reports completion
 * with value 0.
 */
using Grand;
using PillarOper;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PillarProject
{
    internal static class ZhuJiaoHu
    {
        private const int PatternMessage = 1029;
        static int ID = 0;
        static IntPtr patternForm;
        internal static void Manfunc(SnowDraw sd, int id, IntPtr ptr)
        {
            ID = id;
            patternForm = ptr;
            // Ids 1 and 2 share entity picking, and GetEntitys tells them apart through ID;
            // unknown ids start nothing.
            switch (id)
            {
                case 1:
                case 2:
                    sd.Command(GetEntitys, EndCommand);
                    break;
                case 3:
                    sd.Command(GetZoom, EndCommand);
                    break;
                case 4:
                    sd.Command(GetLayer, EndCommand);
                    break;
                case 5:
                    sd.Command(GetFillPolygon, EndCommand);
                    break;
                case 6:
                    sd.Command(ShiBieZhuDaYang, EndCommand);
                    break;
                case 7:
                    sd.Command(GetLayer2, EndCommand);
                    break;
                default: break;
            }
        }
        private static void GetZoom(Editor e)
        {
            PromptPointResult r1 = e.GetPoint("\n基点：");
            if (r1.Status != PromptStatus.OK) return;
            PromptPointResult r2 = e.GetPoint("\n第二点：", r1.Value);
            if (r2.Status != PromptStatus.OK) return;
            double len = (r2.Value - r1.Value).Length();
            if (len <= 1.0) return;
            InputBox ib = new InputBox("缩放比例", "请输入实际长度：", "");
            ib.TopMost = ConfigKeeper.GetValue<bool>("置顶显示", false);
            if (ib.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            double real = Text.Val(ib.Value);
            if (real <= 1.0) return;
            // Scale is actual length per drawn length times 1000, rounded: a 500-unit pick with
            // 1000 typed sends 2000. Drawn or typed lengths of 1 or less are dropped.
            int zoom = (int)Math.Round(real / len * 1000.0);
            API.SendMessage(patternForm, PatternMessage, ID, zoom);
        }
        private static void GetLayer(Editor e)
        {
            // Repeats until a pick is cancelled; each picked polyline registers its layer and
            // makes hidden entities on that layer visible, so chosen layers show.
            while(true)
            { 
                PromptEntityResult r = e.SelectEntity("\n选择对象：", p => p is IPolyline2D);
                if (r.Status != PromptStatus.OK) break;
                string ly = r.Value.Layer;
                PatternForm.AddLayer(ly);
                e.ForEach(p =>
                {
                    if (p.Visible==false) p.Visible = (p.Layer == ly) ;
                });
            }
            // Once picking ends, every entity is hidden.
            e.ForEach(p =>
            {
                p.Visible = false;
            });
        }
        private static void GetLayer2(Editor e)
        {
            // Same loop as GetLayer, but segments are accepted too and layers go to AddLayer2.
            while (true)
            {
                PromptEntityResult r = e.SelectEntity("\n选择对象：", p => p is IPolyline2D||p is ISegment2D);
                if (r.Status != PromptStatus.OK) break;
                string ly = r.Value.Layer;
                PatternForm.AddLayer2(ly);
                e.ForEach(p =>
                {
                    if (p.Visible == false) p.Visible = (p.Layer == ly);
                });
            }
            e.ForEach(p =>
            {
                p.Visible = false;
            });
        }

        private static void GetEntitys(Editor e)
        {
            // Id 1 accepts any entity; id 2 accepts only text.
            PromptEntitySResult r = e.SelectEntityS("\n选择对象：",
                ID != 1 ? (Func<Entity, bool>)(p => p is IText) : null);
            if (r.Status != PromptStatus.OK) return;
            foreach (Entity item in r.Value)
            {
                AddEntity(item);
            }
        }

        private static void ShiBieZhuDaYang(Editor e)
        {
            PromptEntitySResult r = e.SelectEntityS("\n选择图名：", p => p.Layer == Define.RectangleLayer);
            if (r.Status != PromptStatus.OK) return;
            int fail = 0;
            List<StickRectangle> rs = r.Value.Select(p=>(StickRectangle)p).ToList();
            // Reading order: centres less than 400 apart in Y form one row, sorted left to right;
            // otherwise the higher centre comes first.
            rs.Sort((a, b) =>
            {
                if (Math.Abs(a.CenterPoint.Y - b.CenterPoint.Y) < 400)
                {
                    return a.CenterPoint.X.CompareTo(b.CenterPoint.X);
                }
                return b.CenterPoint.Y.CompareTo(a.CenterPoint.Y);
            });
            for (int i = 0; i < rs.Count; i++)
            {
                StickRectangle s = rs[i];
                List<Entity> ee = e.FindEntityAll(s.MinPoint.To3d(), s.MaxPoint.To3d(), false,
                    p => p is AcLine2D || p is IPolyline2D || p is AcDimAligned
                    || p is AcDimLinear || p is IText || p is AcCircle2D || p is DbCircle);
                // Each rectangle is bracketed by message 6 with 1 before its entities and 2 after;
                // a zero reply to the second counts as a failure.
                API.SendMessage(patternForm, PatternMessage, 6, 1);
                foreach (Entity item in ee)
                {
                    AddEntity(item);
                }
                IntPtr rr = API.SendMessage(patternForm, PatternMessage, 6, 2);
                if (rr == IntPtr.Zero) fail++;
            }
        }

        private static void GetFillPolygon(Editor e)
        {
            // The text selection is checked only after the outline, so cancelling it still lets
            // the outline be drawn.
            PromptEntitySResult r = e.SelectEntityS("\n选择图名：", p => p is IText);
            PromptPointResult p1 = e.GetPoint("\n指定第一角点：");
            if (p1.Status != PromptStatus.OK) return;
            List<Point2d> lp = new List<Point2d>() { p1.Value.To2d() };
            Point3d p0 = p1.Value;
            Bound2d b = new Bound2d(p0.To2d());
            PromptPointResult p2;
            // Picking ends on cancel or when a point falls within 10 of the first vertex, closing
            // the outline; points within 30 of the previous vertex are skipped.
            while (true)
            {
                p2 = e.GetPoint("\n指定对角点：", p1.Value);
                if (p2.Status != PromptStatus.OK) break;
                var a = lp[0] - p2.Value.To2d();
                if (a.Length() < 10) break;
                var b2 = p1.Value;
                if ((b2.To2d() - p2.Value.To2d()).Length() < 30) continue;
                lp.Add(p2.Value.To2d());
                b.Add(p2.Value.To2d());
                p1 = p2;
            }
            // Fewer than four vertices, counting the first corner, abandons the command.
            if (lp.Count < 4) return;
            Polygon poly = Polygon.Create(lp);
            if (poly == null) return;
            PatternForm.SetBound(poly.ToArray());
            // Entities are gathered from the outline's bounding box, not from the polygon itself.
            var ee = e.FindEntityAll(new Point3d(b.X1, b.Y1, 0), new Point3d(b.X2, b.Y2, 0), false);
            if (r.Status == PromptStatus.OK)
            {
                for (int i = 0; i < r.Value.Length; i++)
                {
                    AddEntity(r.Value[i]);
                }
            }
            for (int i = 0; i < ee.Count; i++)
            {
                AddEntity(ee[i]);
            }
        }

        private static void EndCommand(Editor e)
        {
            API.SendMessage(patternForm, PatternMessage, ID, 0);
        }
        /// <summary>
        /// Turns one entity into the matching PatternForm call; unlisted types are ignored. Checks
        /// run in order, so an entity matching several types takes the first branch.
        /// </summary>
        internal static void AddEntity(Entity ent)
        {
            if (ent is AcLine2D)
            {
                AcLine2D temp = ent as AcLine2D;
                PatternForm.AddLine(temp.Layer, temp.Color.ToArgb(), temp.Start, temp.End);
            }
            else if (ent is AcCircle2D)
            {
                AcCircle2D temp = ent as AcCircle2D;
                PatternForm.AddCircle(temp.Center, temp.Radius);
            }
            else if (ent is DbCircle)
            {
                DbCircle temp = ent as DbCircle;
                PatternForm.AddCircle(temp.Circle.To2d(), temp.Radius);
            }
            else if (ent is IPolyline2D)
            {
                IPolyline2D temp = ent as IPolyline2D;
                // Vertices and bulges are copied index by index into parallel arrays.
                Point2d[] pts = new Point2d[temp.Count];
                double[] buls = new double[temp.Count];
                for (int i = 0; i < temp.Count; i++)
                {
                    pts[i] = temp[i];
                    buls[i] = temp.GetBulge(i);
                }
                PatternForm.AddPolyline(ent.Layer, ent.Color.ToArgb(),
                    temp.Colsed, temp.Width, pts, buls);
            }
            else if (ent is IText)
            {
                IText t = ent as IText;
                string text = JB.Replace(t.Text, true);
                Bound3d bd = ent.BoundingBox();
                // Text is sent by the centre, width and height of its flattened bounding box, plus
                // angle and alignment.
                Bound2d b = new Bound2d(new Point2d(bd.X1, bd.Y1), new Point2d(bd.X2, bd.Y2));
                PatternForm.AddText(ent.Layer, ent.Color.ToArgb(),
                    text, b.Core, t.Angle, b.Width, b.Height, t.Alignment);
            }
            else if (ent is AcDimAligned)
            {
                AcDimAligned t = ent as AcDimAligned;
                // A dimension without its own style uses the default one for text height.
                DimType p = t.DimType == null ? DimType.Default : t.DimType;
                Point2d[] pts = new Point2d[] { t.Start, t.End, t.Position };
                PatternForm.AddDim(ent.Layer, ent.Color.ToArgb(), false,
                    t.Proportion, p.TextHeight, t.Measurement,
                    t.Text, pts, 0);
            }
            else if (ent is AcDimLinear)
            {
                AcDimLinear t = ent as AcDimLinear;
                DimType p = t.DimType == null ? DimType.Default : t.DimType;
                Point2d[] pts = new Point2d[] { t.Start, t.End, t.Position };
                // True marks a linear dimension, which also passes its angle; aligned ones pass
                // false and angle 0.
                PatternForm.AddDim(ent.Layer, ent.Color.ToArgb(), true,
                    t.Proportion, p.TextHeight, t.Measurement,
                    t.Text, pts, t.Angle);
            }
        }
    }
}
