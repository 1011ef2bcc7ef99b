/*
 * Static command handlers that drive a Snow.Editor through interactive prompts and add the
 * resulting entities to the drawing. Most follow one pattern: they prompt for points or a
 * selection, often with a jig previewing the result, return on a non-OK status, and then call
 * AddEntity (usually followed by Draw) between StartRecord and EndRecord. Several commands loop on
 * keyword options, such as the "(Q)", "(L)", "(D)" and "(O)" choices in their prompts, to switch
 * input modes. Two static fields carry state between calls: a combo box whose text
 * MoveTextByFilter searches for, and a pending callback that SelectTextForCallback fires once with
 * the text the user picks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Grand;
using Snow;
using ZhuangGouJian;

namespace DrawCommands
{
    /// <summary>
    ///屏幕菜单
    /// </summary> 
    static class DrawCommands2
    {
        /// <summary>
        /// MoveTextByFilter reads this box's Text directly, so the box must be assigned before that
        /// command runs or the read throws.
        /// </summary>
        internal static System.Windows.Forms.ComboBox FilterComboBox;
        /// <summary>
        /// Set elsewhere and consumed by SelectTextForCallback, which invokes it once with a picked
        /// text and then clears it.
        /// </summary>
        internal static NameEvents.NameHandler PendingTextCallback;   
        /// <summary>
        /// Asks the host through SnowAttribute.Command for its current drawing object and casts it
        /// to SnowDraw. If nothing valid comes back, it warns the user and returns null, so callers
        /// must check for null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static Snow.SnowDraw GetActiveDrawing()
        {
            var dd = (Snow.SnowDraw)Snow.SnowAttribute.Command(StringTable.ResourceStrings.phdteOv8Jp(9548), null);
            // Anything other than a canvas named "snowdraw" (in any case, as the host reads the key; its
            // canvas is "snowDraw") is treated as no running drawing, a warning is shown and null is returned.
            if ((dd == null) || ((dd != null) && !string.Equals(dd.Name, "snowdraw", StringComparison.OrdinalIgnoreCase)))
            {
                System.Windows.Forms.MessageBox.Show("软件未运行", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return null;
            }
            return dd;
        }

    
        /// <summary>
        /// Takes a single point pick while PointEntityJig previews the result. The entity that gets
        /// added is the jig's pileCapEntity, so the jig must already hold the placed state. A
        /// cancel adds nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static void DrawPointEntity(Snow.Editor editor)
        {  
            var jig = new PileCapJigs.PointEntityJig(null);          
            var data = editor.GetPoint("请选择坐标点",jig);          
            if (  data.Status != Snow.PromptStatus.OK)
            { 
                return;
            }           
            editor.StartRecord();
            editor.AddEntity(jig.pileCapEntity, true);
            editor.Draw();
            editor.EndRecord();        
        }
        /// <summary>
        /// Same flow as DrawPointEntity, but the preview uses PileDrawJig and the added entity is
        /// its PileEntity.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static void DrawSegmentEntity(Snow.Editor editor)
        { 
            var jig = new PileModel.Jigs.PileDrawJig();            
            var data = editor.GetPoint("请选择坐标点", jig);           
            if (data.Status != Snow.PromptStatus.OK)
            {
                return;
            }          
            editor.StartRecord();
            editor.AddEntity(jig.PileEntity, true);
            editor.Draw(); 
            editor.EndRecord();           
        }
        /// <summary>
        /// Loops until the user cancels and adds one rectangle per success. Mode 1 places a
        /// rectangle with a jig, mode 2 builds one from selected lines, and mode 3 takes two corner
        /// points. Option keywords switch the mode and restart the loop.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static void DrawRectangleCommand(Snow.Editor editor)
        {
           // The command always starts in jig placement mode.
           var mode = 1;
           while (true)
           {
                if (mode == 1)
                {
                    var jig = new RectangleEntiyJig(null);
                    var data1 = editor.GetPoint("请选择坐标点", jig);
                    // The keyword text picks the next mode. Any other keyword re-prompts in the
                    // same mode because of the continue.
                    if (data1.Status == Snow.PromptStatus.Option)
                    {
                        if (data1.StringResult == "快速输入(Q)")
                        {
                            mode = 3;
                        }
                        else if (data1.StringResult == "拾取线(L)")
                        {
                            mode = 2;
                        }
                        continue;
                    }
                    if (data1.Status != Snow.PromptStatus.OK)
                    {
                        return;
                    } 
                    editor.StartRecord();
                    editor.AddEntity(jig.CapEntity, true);
                    editor.Draw();
                    editor.EndRecord();
                }
                else if (mode == 2)
                {
                    // Only segments and polylines can be selected.
                    var data = editor.SelectEntityS("请选择热损断桥位置", (xo) =>
                   {
                       return xo is Snow.ISegment2D||xo is Snow.IPolyline2D;
                   });
                    var list = new List<Snow.Entity>();
                    if (data.Status == Snow.PromptStatus.Option)
                    {
                        if (data.StringResult == "快速输入(Q)")
                        {
                            mode = 3;
                        }
                        else if (data.StringResult == "拾取线(L)")
                        {
                            // In this mode "(L)" switches back to mode 1, so each keyword toggles
                            // between its own mode and the jig mode.
                            mode = 1;
                        }
                        continue;
                    }
                    if (data.Status != Snow.PromptStatus.OK)
                    {
                        return;
                    }
                    list = data.Value.ToList(); ;
                    if (list != null && list.Count > 0)
                    {
                        // If the selection forms a rectangle, XLen comes from
                        // GetAlignedSideLength(true), YLen from GetAlignedSideLength(false), and
                        // the origin from GetBoundStart. Any other outline becomes a HeteroEntity
                        // built from the builder's points.
                        var r2 = new Outline.OutlineBuilder(list);
                        if (r2.IsRectangle())
                        {
                            var rectangle = new ZhuangGouJian.RectangleEntiy();
                            rectangle.XLen = r2.GetAlignedSideLength(true);
                            rectangle.YLen = r2.GetAlignedSideLength(false);
                            rectangle.Origin = r2.GetBoundStart();
                            editor.StartRecord();
                            editor.AddEntity(rectangle, true);
                            editor.Draw();
                            editor.EndRecord();
                        }
                        else
                        {
                            editor.StartRecord();
                            editor.AddEntity(new ZhuangGouJian.HeteroEntity(r2.Points.ToList()), true);
                            editor.Draw();
                            editor.EndRecord();
                        }
                    }
                }
                else
                {
                    // No jig is used here. A cancel on either corner ends the whole command, not
                    // just this mode.
                    var data1 = editor.GetPoint("请选择第1个坐标点");
                    var list = new List<Snow.Entity>();
                    if (data1.Status == Snow.PromptStatus.Option)
                    {
                        if (data1.StringResult == "快速输入(Q)")
                        {
                            mode = 1;
                        }
                        else if (data1.StringResult == "拾取线(L)")
                        {
                            mode = 2;
                        }
                        continue;
                    }
                    if (data1.Status != Snow.PromptStatus.OK)
                    {
                        return;
                    }
                    var data2 = editor.GetPoint("请选择第2个坐标点");
                    if (data2.Status != Snow.PromptStatus.OK)
                    {
                        return;
                    }
                    // A box narrower or shorter than 100 is dropped silently and mode 3 prompts
                    // again. For example, corners (0,0) and (250,80) give a height of 80, so
                    // nothing is added. Kept sizes are rounded to one decimal, and the origin is
                    // the box's Start.
                    var re = new Grand.Bound2d(data1.Value.To2d(), data2.Value.To2d());
                    if (re.Width < 100 || re.Height < 100)
                    {
                        continue;
                    }
                    var rectangle = new ZhuangGouJian.RectangleEntiy();
                    rectangle.XLen = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(re.Width);
                    rectangle.YLen = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(re.Height);
                    rectangle.Origin = re.Start;
                    editor.StartRecord();
                    editor.AddEntity(rectangle, true);
                    editor.Draw();
                    editor.EndRecord();
                }
           }           
        }
        /// <summary>
        /// Starts in selection mode. Picking lines ends the loop and builds the outline from them.
        /// "(D)" switches to point mode, where each pick is appended, and "(O)" returns to
        /// selection mode and discards the picked points.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static void DrawHeteroOutline(Snow.Editor editor)
        {
            var list = new List<Grand.Point2d>();
            var list2 = new List<Snow.Entity>();//选择线
            var flag = false;
            while (true)
            {
                if (flag)
                {
                    // The jig is passed only after the first point exists, because ToolJig's
                    // constructor reads the last element and would throw on an empty list.
                    var data1 = editor.GetPoint("请选择坐标点", list.Count == 0 ? null : new ZhuangGouJian.ToolJig(list));
                    if (data1.Status == Snow.PromptStatus.Option)
                    {
                        if (data1.StringResult == "正交(O)")
                        {
                            flag = false;
                            list = new List<Grand.Point2d>();
                        }
                    }
                    else if (data1.Status != Snow.PromptStatus.OK)
                    {
                        // A cancel in point mode keeps the points picked so far and goes on to
                        // build the outline, whereas a cancel in selection mode returns without
                        // adding anything.
                        break;
                    }
                    else
                    {
                        list.Add(data1.Value.To2d());
                    }
                }
                else
                {
                    var data = editor.SelectEntityS("请选择闭合墙体边线(L)", (xo) =>
                    {
                        return xo is Snow.ISegment2D || xo is Snow.IPolyline2D;
                    });
                    // StringResult is tested before Status, so the "(D)" keyword switches to
                    // drawing whatever status accompanies it.
                    if (data.StringResult == "绘制(D)")
                    {
                        list2 = new List<Snow.Entity>();
                        flag = true;
                    }
                    else if (data.Status != Snow.PromptStatus.OK)
                    {
                        return;
                    }
                    else
                    {
                        list2 = data.Value.ToList();
                        break;
                    }                    
                }
            }
            // Selected lines take precedence. Without them, the drawn points are passed through
            // SimplifyCollinear.
            if (list2 != null && list2.Count > 0)
            {
                var rc1 = new Outline.OutlineBuilder(list2);
                list = rc1.Points.ToList();
            }
            else
            {
                list = GeometryExtensions.GeometryHelpers.SimplifyCollinear(list.ToArray(), true).ToList();
            }
            // Fewer than two points, or an outline whose absolute area is below 10, adds nothing.
            // For example, a right triangle with legs 2 and 4 has area 4 and is dropped.
            if (list.Count < 2) return;
            var ar = new Snow.Polygon(list);
            if (Math.Abs(ar.Area()) < 10) return;
            editor.StartRecord();
            editor.AddEntity(new ZhuangGouJian.HeteroEntity(list), true);
            editor.Draw();
            editor.EndRecord();
        }
        /// <summary>
        /// First calibrates a scale: two picked points give a distance, and a typed or selected
        /// number gives the real length. The ratio is saved to settings. It then captures an
        /// outline as DrawHeteroOutline does, moves it to the origin, scales it, and shows it in an
        /// AirNode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static void DrawScaledPolyline(Snow.Editor editor)
        {
            var v = new Vector2d();
            // The scale saved by the previous run is shown in the prompt and is used if
            // calibration is skipped.
            double length = ZhuangGouJian.Properties.Settings.Default.PMLength;
            var p = new Point2d[2];
            for (var i = 0; i < 2; i++)
            {
                var o = editor.GetPoint("请选择第" + (i + 1) + "个坐标点(默认按" + length + "像素对应1米的比例计算)");
                if (o.Status != Snow.PromptStatus.OK)
                {
                    // A cancel during calibration jumps to ppp and reuses the saved scale. If the
                    // saved scale is 0, the command ends instead.
                    if (length == 0) return;
                    goto ppp;
                }
                p[i] = o.Value.To2d();
            }
            // The picked distance is rounded to one decimal, and anything under 1 is rejected.
            var len = GeometryExtensions.GeometryHelpers.RoundToOneDecimal((p[1] - p[0]).Length());
            if (len < 1)
            {
                editor.MsgBox("请重新选择坐标点，距离过短");
                return;
            }
            var data1 = editor.SelectEntityS("请选择标注尺寸文字，长度(" + len + ")", (xo) =>
            {
                return xo is Snow.IText;
            });
            // If the user typed text instead of selecting, ToIntS extracts integers from that
            // text. Otherwise the first selected text is parsed. In either case the first integer
            // must be at least 1.
            if (!string.IsNullOrEmpty(data1.StringResult))
            {
                var nn = Grand.Text.ToIntS(data1.StringResult);
                if (nn == null || nn.Count == 0) return;
                if (nn[0] < 1) return;
                len = nn[0];
            }
            else
            {
                if (data1.Status != Snow.PromptStatus.OK) return;
                // Only the first selected entity is used. The cast holds because the filter admits
                // only IText.
                var texi = data1.Value[0] as Snow.IText;
                var nn = Grand.Text.ToIntS(texi.Text);
                if (nn == null || nn.Count == 0) return;
                if (nn[0] < 1) return;
                len = nn[0];
            }
            // The scale is the real length divided by the unrounded pick distance, rounded to two
            // decimals. For example, 1000 over 300 px gives 3.33, and 5000 over 200 px gives 25.
            length = Math.Round((len / (p[1] - p[0]).Length()), 2);
            ZhuangGouJian.Properties.Settings.Default.PMLength = length;
            ZhuangGouJian.Properties.Settings.Default.Save();
            ppp:
            var list = new List<Grand.Point2d>();
            var list2 = new List<Snow.Entity>();//选择线
            // Unlike DrawHeteroOutline, this capture starts in point mode.
            var flag = true;
            while (true)
            {
                if (flag)
                {
                    var data2 = editor.GetPoint("请选择坐标点", list.Count == 0 ? null : new ZhuangGouJian.ToolJig(list));
                    if (data2.Status == Snow.PromptStatus.Option)
                    {
                        if (data2.StringResult == "正交(O)")
                        {
                            flag = false;
                            list = new List<Grand.Point2d>();
                        }
                    }
                    else if (data2.Status != Snow.PromptStatus.OK)
                    {
                        break;
                    }
                    else
                    {
                        list.Add(data2.Value.To2d());
                    }
                }
                else
                {
                    var data = editor.SelectEntityS("请选择闭合墙体边线(L)", (xo) =>
                    {
                        return xo is Snow.ISegment2D || xo is Snow.IPolyline2D;
                    });
                    if (data.StringResult == "绘制(D)")
                    {
                        list2 = new List<Snow.Entity>();
                        flag = true;
                    }
                    else if (data.Status != Snow.PromptStatus.OK)
                    {
                        return;
                    }
                    else
                    {
                        list2 = data.Value.ToList();
                        break;
                    }
                }
            }
            if (list2 != null && list2.Count > 0)
            {
                var rc1 = new Outline.OutlineBuilder(list2);
                list = rc1.Points.ToList();
            }
            else
            {
                list = GeometryExtensions.GeometryHelpers.SimplifyCollinear(list.ToArray(), true).ToList();
            }
            if (list.Count < 2) return;
            // The outline is shifted so its minimum X and Y become 0, then each coordinate is
            // multiplied by the scale. For example, (100,50), (300,50), (300,150) at scale 25
            // become (0,0), (5000,0), (5000,2500).
            var minx = list.Min(pt => pt.X);
            var miny = list.Min(pt => pt.Y);
            v = new Vector2d(-minx, -miny);
            list = list.Select(pt => pt + v).ToList();
            for (var i=0;i<list.Count;i++)
            {
                var re1 = list[i];
                re1.X *= length;
                re1.Y *= length;
                list[i] = re1;
            }
            // Passes the scaled points to ShowAirNode through editor.Invoke. The object argument
            // is unused.
            editor.Invoke<System.Collections.Generic.IList<Grand.Point2d>, object>(ShowAirNode, list, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]private static void ShowAirNode(System.Collections.Generic.IList<Grand.Point2d> points, object a)
        {
            var kk= new AirNode(points);
            kk.Show();
        }
        /// <summary>
        /// The first pick only stores p. The next pass seeds a jig with p twice, and later picks go
        /// through AddPoint. Each pass builds a new jig from the previous jig's Points.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static void DrawPolylineCommand(Snow.Editor editor)
        {
            Grand.Point2d? p = null;
            PolylineTools.PolylineDrawJig jig = null;

            while (true)
            {
                if (p != null && jig == null) jig = new PolylineTools.PolylineDrawJig(new System.Collections.Generic.List<Grand.Point2d>() { p.Value, p.Value });
                else if (jig != null) jig = new PolylineTools.PolylineDrawJig(jig.Points);

                var data1 = editor.GetPoint("请选择坐标点", jig);
                if (data1.Status != Snow.PromptStatus.OK)
                {
                    break;
                }
                else
                {
                    if (p == null) p = data1.Value.To2d();
                    else jig.AddPoint(data1.Value);
                }
            }
            // A cancel ends picking. At least three jig points are required, and the jig is seeded
            // with two.
            if (jig == null || jig.Points.Count < 3) return;
            editor.StartRecord();
            editor.AddEntity(jig.FinishPolyline(), true);
            editor.EndRecord();
        }
        /// <summary>
        /// Selects text or multiline text whose content contains the combo box keyword, with a
        /// case-sensitive match. MatchedTextJig then previews the match, and the picked point
        /// becomes the matched entity's Origin before it is added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static void MoveTextByFilter(Snow.Editor editor)
        {
            var text = FilterComboBox.Text;
            // An empty keyword shows a message and stops before any selection prompt.
            if (string.IsNullOrEmpty(text))
            {
                editor.MsgBox(StringTable.ResourceStrings.phdteOv8Jp(10226));
                return;
            }
            var data = editor.SelectEntityS(StringTable.ResourceStrings.phdteOv8Jp(10246), (xo) =>
            {
                if (xo is Snow.IText) return ((Snow.IText)xo).Text.Contains(text);
                if (xo is Snow.DbMText) return ((Snow.DbMText)xo).text.Contains(text);
                return false;
            });
            if (data.Status != Snow.PromptStatus.OK)
            {
                return;
            }
            if (data.Value == null || data.Value.Length == 0) return;
            var jig = EntityTextSearch.MatchedTextJig.CreateForKeyword(data.Value, text);
            if (jig == null) return;
            var data1 = editor.GetPoint(StringTable.ResourceStrings.phdteOv8Jp(10270), jig);
            if (data1.Status != Snow.PromptStatus.OK)
            {
                return;
            }
            jig.matchedEntity.Origin = data1.Value;
            editor.StartRecord();
            editor.AddEntity(jig.matchedEntity, true);
            editor.EndRecord();
        }
        /// <summary>
        /// Picks a start point, then passes each further pick to jig.IsAdd with 30. A non-null
        /// result is appended and becomes the new anchor, while a null result is ignored and the
        /// prompt repeats.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static void DrawAutoPolyline(Snow.Editor editor)
        {
            var o = editor.GetPoint("“选择起点”");
            if (o.Status != Snow.PromptStatus.OK) return;
            var p = o.Value;
            var points = new List<Grand.Point3d>() { p };
            var jig = new ZhuangGouJian.ZiYouHuaJig(points,p);
            while (true)
            {
                // The jig is rebuilt on each pass so its preview starts from the current points
                // and the latest anchor.
                jig = new ZhuangGouJian.ZiYouHuaJig(points, p);
                var data1 = editor.GetPoint("“请继续选择下一个线段点”", jig);
                if (data1.Status != Snow.PromptStatus.OK)
                {
                    break;
                }
                var ass = jig.IsAdd(data1.Value, 30);
                if (ass != null)
                {
                    p = ass.Value;
                    points.Add(p);
                }
            }
            // The check uses the jig from the last pass, so its point count includes every
            // accepted point.
            if (jig.Count < 2) return;
            editor.StartRecord();
            editor.AddEntity(new ZhuangGouJian.GangJinAuto(jig.GetPoints()), true);
            editor.EndRecord();
        }
        /// <summary>
        /// Does nothing unless a callback is pending. It clears the current selection, asks for one
        /// text, and passes that text's Text to the callback. A cancel leaves the callback pending
        /// for a later call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static void SelectTextForCallback(Snow.Editor editor)
        {
            if (PendingTextCallback == null) return;
            editor.ClearSeleEntityS();
            var data1 = editor.SelectEntity("选择标注", (xo) =>
            {
                return xo is Snow.IText;
            });
            if (data1.Status != Snow.PromptStatus.OK)
            {
                return;
            }
            if (data1.Value == null) return;
            var texi = data1.Value as Snow.IText;
            // The field is cleared only after the callback returns, so a callback that throws
            // stays set.
            PendingTextCallback(texi.Text);
            PendingTextCallback = null;
        }
    }
}
