/*
 * Gives a calling thread a blocking, command-style API over a Forming control. Edits, redraws and
 * queries are wrapped in delegates and passed to Doc.Invoke. The interactive methods (GetPoint,
 * SelectEntity, SelectEntitys, PickEntitys) build a result object around the shared
 * AutoResetEvent, install an Operate subclass holding that result as the form's tool, and block on
 * the event before returning the result. Measure is a static text-size helper that does not touch
 * the form.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
namespace Forming
{
    /// <summary>
    /// 交互处理器
    /// 基本的方法是通过Forming.Invoke调用，由程序去通知Forming判断当前状态是否可以操作，
    /// 如果可操作则使用让Forming设置当前交互的操作器，等待交互命令完成。
    /// 交互的核心通知代码是：this.Event.WaitOne()，然后通过Forming的鼠标命令来判断交互的结果。
    /// </summary>
    public class Editor
    {
        /// <summary>
        /// The form whose data, tool and view every instance member here works through.
        /// </summary>
        internal Forming Doc;
        /// <summary>
        /// Created unsignalled and handed to every result object this class creates; the
        /// interactive methods block on it with WaitOne, and as an AutoResetEvent each signal
        /// releases one waiter.
        /// </summary>
        internal System.Threading.AutoResetEvent Event;

        /// <summary>
        /// 图形数据集合
        /// </summary>
        public FigureCollection Entitys { get { return Doc.Entitys; } }




        internal Editor(Forming d)
        {
            this.Doc = d;
            this.Event = new System.Threading.AutoResetEvent(false);
        }

        #region 内部接口方法

        /// <summary>
        /// 设置当前命令
        /// </summary>
        /// <param name="t"></param>
        private void SetTool(Operate t)
        {
            // The assignment runs inside Doc.Invoke, so the tool is changed through the form's
            // Invoke rather than directly on the calling thread.
            Action<Forming, Operate> func = (d, te) =>
            {
                d.Tool = te;
            };
            Doc.Invoke(func, Doc, t);
        }

        #endregion

        #region 交互方法


        /// <summary>
        /// 交互式取点
        /// </summary>
        /// <param name="message">提示语</param>
        /// <param name="pt">交互开始点</param>
        /// <returns></returns>
        public PointResult GetPoint(string message, Grand.Pointf? pt = null, MouseInPutCall input = null)
        {
            // The result receives the same Event the caller waits on below. Because this call
            // blocks, it must not run on the thread that owns the form, or the mouse events that
            // complete the operation could never be delivered.
            PointResult res = new PointResult(this.Event);
            this.SetTool(new OperationGetPoint(res, message, pt, input));
            // Sets the reference point that OperationGetPoint uses for SHIFT-constrained picking;
            // with null there is also no rubber line, since the operator only builds one from a
            // start point.
            this.Doc.StartFindPoint = pt;//有交互动态功能。
            //等待命令过程结果。
            this.Event.WaitOne();
            return res;
        }


        /// <summary>
        /// 交互式取点(动态画线)
        /// </summary>
        /// <param name="message">提示语</param>
        /// <param name="jig">交互动态绘制</param>
        /// <returns></returns>
        public PointResult GetPoint(string message, DrawJig jig, MouseInPutCall input = null)
        {
            // Same flow as the other overload, except that the caller supplies the jig and
            // StartFindPoint is left as it is.
            PointResult res = new PointResult(this.Event);
            this.SetTool(new OperationGetPoint(res, message, jig, input));
            //等待命令过程结果。
            this.Event.WaitOne();
            return res;
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        public void Draw()
        {
            Action<Forming> func = (d) =>
            {
                d.Draw();
            };
            Doc.Invoke(func, Doc);
        }


        #endregion

        #region 编辑方法

        /// <summary>
        /// 加入图形
        /// </summary>
        /// <param name="e"></param>
        public void Add(Figure e)
        {
            Action<Forming, Figure> func = (d, s) => { d.Add(s); };
            Doc.Invoke(func, Doc, e);
        }

        /// <summary>
        /// 加入图形
        /// </summary>
        /// <param name="es"></param>
        public void AddRange(IList<Figure> es)
        {
            Action<Forming, IList<Figure>> func = (d, s) => { d.AddRange(s); };
            Doc.Invoke(func, Doc, es);
        }


        /// <summary>
        /// 删除图形
        /// </summary>
        /// <param name="e"></param>
        public void Remove(Figure e)
        {
            Action<Forming, IList<Figure>> func = (d, s) => { d.Remove(s); };
            // The single figure is wrapped in an array so both Remove overloads go through the
            // form's list-based Remove.
            Doc.Invoke(func, Doc, new Figure[] { e });
        }

        /// <summary>
        /// 删除图形
        /// </summary>
        /// <param name="es"></param>
        public void Remove(IList<Figure> es)
        {
            Action<Forming, IList<Figure>> func = (d, s) => { d.Remove(s); };
            Doc.Invoke(func, Doc, es);
        }


        /// <summary>
        /// 遍历所有图形，筛选部分数据
        /// </summary>
        /// <param name="fn"></param>
        public void ForEach(Func<Figure, bool> fn)
        {
            // fn is passed on unchanged; what its bool result does is decided by Forming.ForEach.
            Action<Forming, Func<Figure, bool>> func = (d, s) => { d.ForEach(s); };
            Doc.Invoke(func, Doc, fn);
        }

        #endregion

        #region 选择方法

        /// <summary>
        /// 交互式选择一个对象
        /// </summary>
        /// <param name="prompt"></param>
        /// <param name="func"></param>
        /// <param name="input">判断键入的字符合法性的函数，合法返回true,非法false。如果为null则字符进入结果Keyword</param>
        /// <returns></returns>
        public EntityResult SelectEntity(string prompt, Func<Figure, bool> func = null, MouseInPutCall input = null)
        {
            // On return the status is OK when a filtered figure was hit, Other when none was,
            // Cancel on right click or cancel, or Keyword when text was typed without an input
            // callback.
            EntityResult res = new EntityResult(Event);
            this.SetTool(new OperationSeleEntity(res, prompt, func, input));
            this.Event.WaitOne();
            return res;
        }

        /// <summary>
        /// 交互式选择一个或多个对象
        /// </summary>
        /// <param name="prompt"></param>
        /// <param name="func"></param>
        /// <param name="input">判断键入的字符合法性的函数，合法返回true,非法false。如果为null则字符进入结果Keyword</param>
        /// <returns></returns>
        public EntitysResult SelectEntitys(string prompt, Func<Figure, bool> func = null, MouseInPutCall input = null)
        {
            EntitysResult res = new EntitysResult(Event);
            // Differs from PickEntitys only in the last argument to OperationSeleEntitys, false
            // here and true there.
            this.SetTool(new OperationSeleEntitys(res, prompt, func, input, false));
            this.Event.WaitOne();
            return res;
        }

        /// <summary>
        /// 交互式选择一个或多个对象
        /// </summary>
        /// <param name="prompt"></param>
        /// <param name="func"></param>
        /// <param name="input">判断键入的字符合法性的函数，合法返回true,非法false。如果为null则字符进入结果Keyword</param>
        /// <returns></returns>
        public EntitysResult PickEntitys(string prompt, Func<Figure, bool> func = null, MouseInPutCall input = null)
        {
            EntitysResult res = new EntitysResult(Event);
            this.SetTool(new OperationSeleEntitys(res, prompt, func, input, true));
            this.Event.WaitOne();
            return res;
        }

        /// <summary>
        /// 用户已经选择的图对象
        /// </summary>
        public Figure[] SelectionSet
        {
            get
            {
                // Read straight from the form, without going through Invoke.
                return Doc.SelectionSet2;
            }
        }


        /// <summary>
        /// 查找指定矩形范围内的图形
        /// </summary>
        /// <param name="box">查找范围</param>
        /// <param name="isL">是否包含了边界上的图形</param>
        /// <returns></returns>
        public List<Figure> FindEntityAll(Grand.Boundf box, bool isL,Func<Figure,bool> filter)
        {
            // The query runs through Doc.Invoke, and its object return value is cast back to the
            // list that Forming.FindEntityAll produces.
            Func<Forming, Grand.Boundf, bool, Func<Figure, bool>, List<Figure>> fn = (f, b, l, fel) =>
            {
                return Forming.FindEntityAll(f, b, l, fel);
            };
            return (List<Figure>)Doc.Invoke(fn, Doc, box, isL,filter);
        }


        /// <summary>
        /// 调用该方法提示图形集合已改变
        /// </summary>
        /// <param name="cause">引起改变的原因参见Forming.xxxx</param>
        public void ContentChange(int cause)
        {
            // Unlike the edit methods, this calls the form directly on the calling thread, without
            // Invoke.
            Doc.CallContentChange(cause);

        }
        #endregion

        /// <summary>
        /// 找到一个捕捉点
        /// </summary>
        /// <param name="pt">设备基础点抓取吸盘中心点</param>
        /// <param name="box">设备基础点范围</param>
        /// <returns></returns>
        public Grand.Pointf FindPoint(Grand.Pointf pt, Grand.Boundf box, Func<Figure, bool> exclude)
        {
            // Snapping query: converts pt to a screen point, gathers the figures in box that
            // exclude does not reject, and replays their drawing into a PlotCatch until one yields
            // a catch point.
            Func<Forming, Grand.Pointf, Grand.Boundf, Func<Figure, bool>, Grand.Pointf> func = (dc, p, b, f) =>
            {
                Point s = Doc.Target.GetFromPoint(pt);
                List<Figure> es = Doc.Select(false, false, box, true, exclude);
                // With no candidate figures there is nothing to snap to, so the input point is
                // returned unchanged.
                if (es.Count == 0) return pt;
                PlotCatch plot = new PlotCatch(Doc, box, s);
                for (int k = 0; k < es.Count; k++)
                {
                    //找点接口经常使用，原本打算在I_Draw加参数，但由于经常使用参数变量会申请，
                    //在打印级别无影响，在绘图级别有影响。大量数据时，引擎执行。
                    es[k].I_Draw(plot);
                    // Stops at the first figure that produced a catch point, so figures earlier in
                    // the selection order take precedence.
                    if (plot.CPoint != null) break;
                }
                // EndFind runs whether or not the loop broke early; if no catch point was found
                // the original pt is returned.
                plot.EndFind();
                if (plot.CPoint == null) return pt;
                return plot.CPoint.Point;
            };
            object res = Doc.Invoke(func, Doc, pt, box, exclude);
            return (Grand.Pointf)res;
        }



        /// <summary>
        /// Pass-through that lets callers run any two-argument action through the form's Invoke.
        /// </summary>
        public void Invoke<T1, T2>(Action<T1, T2> method, T1 v1, T2 v2)
        {
            Doc.Invoke(method, v1, v2);
        }



        /// <summary>
        /// 计算文字的四角点
        /// </summary>
        /// <param name="text"></param>
        /// <param name="size"></param>
        /// <param name="alignment">1:垂直中线对齐,2红谢对齐,4水平中线对齐,双方向两位四位相加,8=0=高线</param>
        /// <param name="xscale">X,横向比例</param>
        /// <returns></returns>
        public static Grand.Boundf Measure(string text, float size, int alignment = 0, float xscale = 1.0f)
        {
            // Treats the glyphs as a vertical column; a null or empty glyph list gives
            // Boundf.Infinity().
            SHX.WORDROW[] ws = SHX.TextType.InsideTextType.GetWORDS(text, size);
            if (ws == null || ws.Length == 0) { return Grand.Boundf.Infinity(); }
            float x = 0.2f * size;//字间距可以通过设置.
            // Each glyph takes size in height, plus a 0.2*size gap between glyphs: three glyphs at
            // size 10 give 30 + 2*2 = 34. Bit 4 puts the top at half that, bit 8 at 0, otherwise
            // at the full height.
            float width = size * ws.Length + x * (ws.Length - 1);
            //垂直起始高度
            float height = (alignment & 4) > 0 ? width / 2 : ((alignment & 8) > 0 ? 0 : width);
            //水平偏移距离
            float ofsetx = (alignment & 1) > 0 ? (-ws[0].Width / 2) : ((alignment & 2) > 0 ? -ws[0].Width : 0);
            //水平右侧距离
            float ofsetyx = ofsetx + ws[0].Width;
            // Horizontally, bit 1 centres each glyph on x 0, bit 2 right-aligns it, otherwise it
            // starts at 0. Bit 1 wins if both are set. The loop keeps the leftmost start and
            // rightmost end: with alignment 1 and widths 8, 10, 6 the ranges are -4..4, -5..5 and
            // -3..3, giving -5..5.
            for (int i = 1; i < ws.Length; i++)
            {
                //求字最左点与基线垂直点的最左距离，或求最右距离
                float s = (alignment & 1) > 0 ? (-ws[i].Width / 2) : ((alignment & 2) > 0 ? -ws[i].Width : 0);
                //求字的右则距离
                float e = s + ws[i].Width;
                if (s < ofsetx) ofsetx = s;
                if (e > ofsetyx) ofsetyx = e;
            }

            // Only x is scaled by xscale, and the bottom is top minus the column height. For three
            // glyphs at size 10 with alignment 1 and xscale 1, the box runs from (-5, 34) to (5,
            // 0).
            return new Grand.Boundf(new Grand.Pointf(ofsetx * xscale, height), new Grand.Pointf(ofsetyx * xscale, height - width));

        }


    }
}
