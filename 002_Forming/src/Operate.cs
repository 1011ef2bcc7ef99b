/*
 * Default pointer behaviour of the form and the base class of every interactive operator. A left
 * click first tests the form's grips, switching to OperationMoveGrip when one is grabbed.
 * Otherwise it picks figures in a 20-pixel box and updates the selection set and grips, or creates
 * the form's MouseDownJig when nothing is hit. A right click shows the context menu or repeats the
 * last command, and a left-button drag moves the figure that entityMove started. Subclasses
 * override these virtual hooks and report through their own result objects.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
namespace Forming
{
    /// <summary>
    /// 显示输入
    /// </summary>
    /// <param name="txt">输入的字符</param>
    /// <param name="field">输入后用来替换的字符</param>
    public delegate void MouseInPutCall(string txt, ref string field);

    /// <summary>
    /// 绘图的操作基类
    /// 图形的编辑都是基于这个类型来实现的，具体的编辑动作
    /// </summary>
    internal class Operate
    {
        /// <summary>
        /// 用来绘制结果点线的一个显示的控件类型
        /// </summary>
        internal Forming mForm;

        /// <summary>
        /// 完全传递对应的数据，交由操作器自己实现橡皮绘制等动态效果
        /// </summary>
        internal DrawJig m_Jig;

        /// <summary>
        /// Leaves mForm null, so whoever creates the operator this way must set it, as MouseDown
        /// does for OperationMoveGrip.
        /// </summary>
        internal Operate() { }

        internal Operate(Forming f) { this.mForm = f; }

        /// <summary>
        /// 当设置交互对象时初始化自己的显示结果文本，默认空实现
        /// </summary>
        internal virtual void Initialization() { }

        /// <summary>
        /// 基类鼠标按下的方法
        /// </summary>
        /// <param name="e"></param>
        internal virtual void MouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            //----如果这里要处理右键单击显示一个快捷键菜单，此按键也将会在控件中
            if (e.Button == MouseButtons.Left)
            {

                //******如果点击的是是号钮并且点击的不是对象则直接返回true
                if (this.mForm.Grips.Count > 0)
                {
                    this.mForm.SeleGrip = null;
                    // Grips are scanned from last to first, so later grips in the list win where
                    // they overlap. SeleGrip was cleared just above, so a miss leaves no grip
                    // selected.
                    for (int i = mForm.Grips.Count - 1; i >= 0; i--)
                    {
                        Point pt = this.mForm.Target.GetFromPoint(this.mForm.Grips[i].Point);
                        //先处理特殊命令接口

                        if (this.mForm.Grips[i].IsClick)
                        {
                            // Clickable grips use their own hit rectangle and receive the click
                            // position relative to the grip's screen point.
                            Rectangle rect = this.mForm.Grips[i].GetRect(pt);
                            if (rect.Contains(e.Location))
                            {
                                this.mForm.Grips[i].InClick(new Point(e.X - pt.X, e.Y - pt.Y));
                                this.mForm.Draw();
                                return;
                            }
                        }

                        //常规号钮移动处理

                        if (Math.Abs(pt.X - e.X) <= 5 && Math.Abs(pt.Y - e.Y) <= 5)
                        {
                            // A grip counts as grabbed when the click is within 5 pixels of it on
                            // both axes. Grabbing stores the view transform on the grip, puts the
                            // cursor on it and hands control to OperationMoveGrip.
                            this.mForm.SeleGrip = this.mForm.Grips[i];
                            this.mForm.SeleGrip.Matrix = mForm.Target.Transform;
                            this.mForm.SetCursorPoint(pt);
                            // mTool is assigned directly, and the new operator's mForm is set by
                            // hand because its parameterless constructor leaves it null;
                            // StartFindPoint becomes the grip's LPoint.
                            this.mForm.mTool = new OperationMoveGrip();
                            this.mForm.mTool.mForm = this.mForm;
                            this.mForm.StartFindPoint = this.mForm.SeleGrip.LPoint;
                            this.mForm.Draw();
                            return;
                        }
                    }
                }

                //点击的媕对象则处理

                Grand.Pointf p1 = this.mForm.Target.GetPoint(new Point(e.X - 10, e.Y - 10));
                // The pick box extends 10 pixels on each side of the cursor and is converted to
                // drawing coordinates.
                Grand.Pointf p2 = this.mForm.Target.GetPoint(new Point(e.X + 10, e.Y + 10));
                System.Collections.Generic.List<Figure> es = this.mForm.Select(false, true, new Grand.Boundf(p1, p2), false);
                if (es.Count > 0)
                {
                    // Only es[0] is reported, at the centre of the pick box, and started for
                    // dragging.
                    this.mForm.CallFigureClickEntity(es[0], new Grand.Pointf((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2));
                    this.mForm.entityMove.Start(es[0], this.mForm.Target.GetPoint(e.Location), this.mForm.Target.Transform);
                    if (this.mForm.SelectOne)
                    {
                        // In single-select mode, es[0] is removed before SignFigure(false) so it
                        // is not unmarked with the others. The set is then cleared, bit 4 of
                        // es[0].m_mode is set, and the change event fires only if that altered
                        // IsSelect.
                        bool issl = es[0].IsSelect;
                        this.mForm.SelectionSet.Remove(es[0]);//把当前的图加到选择集
                        Forming.SignFigure(this.mForm.SelectionSet, false);
                        this.mForm.SelectionSet.Clear();
                        es[0].m_mode |= 4;
                        if (issl != es[0].IsSelect) es[0].InitiationSelectStateChange();
                        this.mForm.SelectionSet.Add(es[0]);//把当前的图加到选择集


                    }
                    else
                    {
                        // Otherwise every hit figure is marked and appended to the existing
                        // selection set.
                        Forming.SignFigure(es, true);
                        this.mForm.SelectionSet.AddRange(es);
                    }
                    this.mForm.ShowGrip(true);
                }
                else
                {
                    //如果没有捕获到图形，可能激活需要Jig的操作将会执行到这里，如果DrawJig时鼠标为参考点。

                    if (this.mForm.MouseDownJig != null)
                    {
                        // MouseDownJig is a type built through a (Forming, Pointf) constructor
                        // with the click point. It must derive from DrawJig for the cast, and the
                        // jig is kept on both the form and this operator.
                        Grand.Pointf pt = this.mForm.Target.GetPoint(e.Location);
                        object obj = Activator.CreateInstance(this.mForm.MouseDownJig, new object[] { this.mForm, pt });
                        this.mForm.m_Jig = (DrawJig)obj;
                        this.m_Jig = this.mForm.m_Jig;
                    }
                }

                this.mForm.Draw();
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                // The menu needs both a ToolStrip and an Entitys collection; without them the
                // right click repeats the last command.
                if (this.mForm.ToolStrip != null && this.mForm.Entitys != null)
                {
                    this.mForm.ToolStrip.Show(this.mForm, e.Location);
                }
                else
                {
                    this.mForm.LastCommand();//没有快接菜单则再输入一次刚才的操作。
                }
            }
        }

        /// <summary>
        ///  基类鼠标移动的方法
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        internal virtual bool MouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            // Returns true only while the left button drags a figure that entityMove has started;
            // the point is converted on every move even when unused.
            Grand.Pointf p = this.mForm.Target.GetPoint(e.Location);
            if (e.Button == MouseButtons.Left && this.mForm.entityMove.Entity != null)
            {
                this.mForm.entityMove.Move(p);
                return true;
            }
            return false;
        }

        /// <summary>
        ///  基类鼠标双击的方法
        /// </summary>
        /// <param name="e"></param>
        internal virtual void MouseDoubleClick(System.Windows.Forms.MouseEventArgs e) { }

        /// <summary>
        /// 基类失去焦点的接口
        /// </summary>
        internal virtual void LoseFocus() { }

        /// <summary>
        /// 基类键盘执行取消的接口
        /// </summary>
        internal virtual void Cancel() { }

        /// <summary>
        /// 基类处理输入文本的接口
        /// </summary>
        /// <param name="txt"></param>
        internal virtual void InPutString(string txt) { }

    }

}
