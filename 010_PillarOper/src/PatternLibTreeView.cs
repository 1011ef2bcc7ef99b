/*
 * Draws a tree view whose selected row shows a small image button at its right end, and turns a
 * left click on that button into DelNodeEvent instead of a selection. OnDrawNode paints every row
 * itself. GetTestInfo works out the same button square for the selected node at a mouse point,
 * reading the row rectangle through reflection. OnMouseMove uses GetTestInfo to paint a hover
 * image once per node. It keeps the hovered button in move_TreeNode so that area can be
 * invalidated when the pointer leaves.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace PillarOper
{
    /// <summary>
    /// 面板类
    /// </summary>
    public class PatternLibTreeView : TreeView
    {
        /// <summary>
        /// 附属结构图形选中时
        /// </summary>
        /// <param name="shape"></param>
        public delegate void DelNode(TreeNode shape);
        /// <summary>
        /// 图形选中事件
        /// </summary>
        public event DelNode DelNodeEvent;

        /// <summary>
        /// Button under the pointer, or null; it lets the hover image be drawn once per node and
        /// its square be repainted when the pointer moves away.
        /// </summary>
        private MTestInfo move_TreeNode;

        public PatternLibTreeView()
        {
            // OwnerDrawAll sends every row through OnDrawNode, so the default text, lines and
            // selection highlight are not painted.
            DrawMode = TreeViewDrawMode.OwnerDrawAll;
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            //备用GDI+画图对象
            Graphics g = e.Graphics;
            //刷子
            Brush brush = new SolidBrush(Color.FromArgb(0xC7, 0xDF, 0xFD));
            //笔
            Pen pen = new Pen(Color.FromArgb(165, 165, 165));

            Rectangle rect = e.Bounds;
            // An empty rectangle means there is nothing visible to paint for this node.
            if (rect.IsEmpty)
                return;

            //调整一下矩形的大小
            rect.Inflate(-1, 0);
            // The background area is inset one pixel from the top and left of the row bounds,
            // while rect is narrowed by one pixel on each side for the border and text.
            Rectangle rect1 = e.Bounds;
            rect1.Y += 1;
            rect1.X += 1;
            rect1.Height -= 1;
            rect1.Width -= 1;

            if (e.Node.IsSelected)
            {
                //如果结点是选中状态,用自定义颜色填充背景区域
                g.FillRectangle(brush, rect1);
            }
            else
            {
                //结点不是选中状态就使用白色刷子填充背景
                g.FillRectangle(Brushes.White, rect1);
            }

            //绘制结点边界-矩形边框
            g.DrawRectangle(pen, rect);

            //绘制文本框
            TextRenderer.DrawText(g, e.Node.Text, this.Font, rect, this.ForeColor, TextFormatFlags.VerticalCenter);

            //绘制图片
            if (e.Node.IsSelected)
            {
                // The button is a square as tall as the row at its right end. For a 20-pixel row
                // the border is (20-16)/2 = 2, so the image fills a centred 16x16 square, while
                // rows of 16 pixels or less use the whole square.
                Rectangle m_bound = new Rectangle(rect.Right - rect.Height, rect.Y, rect.Height, rect.Height);
                int border = 1;
                if (m_bound.Width <= 16)
                    border = 0;
                else
                    border = (m_bound.Width - 16) / 2;

                m_bound.Inflate(-border, -border);
                g.DrawImage(Properties.Resources.DELA, m_bound);
            }

            //释放GDI+对象
            pen.Dispose();
            brush.Dispose();

            return;
        }

        /// <summary>
        /// Paints the hover state of the button: it refills the square with the selected or white
        /// background, then draws DELB over it, where a normal repaint by OnDrawNode draws DELA.
        /// </summary>
        void _DrawNode(Graphics g, MTestInfo e)
        {
            Brush brush = new SolidBrush(Color.FromArgb(0xC7, 0xDF, 0xFD));

            if (e.Node.IsSelected)
            {
                //如果结点是选中状态,用自定义颜色填充背景区域
                g.FillRectangle(brush, e.Bound);
            }
            else
            {
                //结点不是选中状态就使用白色刷子填充背景
                g.FillRectangle(Brushes.White, e.Bound);
            }

            g.DrawImage(Properties.Resources.DELB, e.Bound);
            brush.Dispose();
        }

        /// <summary>
        /// Pairs a node with the square of its button, as found by GetTestInfo.
        /// </summary>
        class MTestInfo
        {
            public TreeNode Node;
            public Rectangle Bound;
            public MTestInfo(TreeNode n, Rectangle r)
            {
                this.Node = n;
                this.Bound = r;
            }
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // A null result means the click missed the button of the selected node, so the
                // click just selects the clicked node.
                MTestInfo info1 = this.GetTestInfo(e.Location);
                if (info1 == null)
                {
                    SelectedNode = e.Node;
                    return;
                }

                // A click on the button passes the node to the DelNodeEvent handlers and leaves
                // the selection as it is.
                if (DelNodeEvent != null)
                    DelNodeEvent(e.Node);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            MTestInfo m_info = this.GetTestInfo(e.Location);  //判断鼠标位置   

            if (m_info == null)
            {
                if (move_TreeNode != null)
                {
                    // Invalidating the old button square makes OnDrawNode repaint it, which
                    // replaces the hover image with the normal one.
                    this.Invalidate(move_TreeNode.Bound, true);
                    move_TreeNode = null;
                }
                return;
            }

            // Still over the same node's button, so the hover image is already there.
            if (move_TreeNode != null && move_TreeNode.Node.Equals(m_info.Node))
                return;

            move_TreeNode = m_info;
            // Draws straight onto the window handle outside a paint cycle, so the hover image
            // stays until that area is invalidated.
            Graphics g = Graphics.FromHwnd(Handle);
            _DrawNode(g, m_info);
            g.Dispose();
            base.OnMouseMove(e);
        }

        /// <summary>
        /// @笔记 使用反射的方法找到结点绘制的矩形范围
        /// <para>
        /// 构造一个TreeNode类型，通过TreeNode类型获得结点的RowBounds属性，RowBounds是非公开的属性，获取这个属性先得到这个属性的
        /// 
        /// PropertyInfo，通过属性名称得到PropertyInfo，属性的GetValue()方法会返回一个object类型值，可以把它显示的转换为
        /// 其它类型，获得Bounds属性时使用的方法应该是类型安全的方式
        /// </para>
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        Rectangle GetRowBounds(TreeNode n)
        {
            // The whole-row rectangle (RowBounds) is not public on TreeNode, so it is read through
            // reflection. If the property cannot be found the result is Rectangle.Empty.
            Type t = typeof(TreeNode);
            PropertyInfo prop = t.GetProperty("RowBounds", BindingFlags.NonPublic | BindingFlags.Instance);
            if (prop != null)
            {
                return (Rectangle)prop.GetValue(n, null);
            }
            return Rectangle.Empty;
        }

        protected override void OnNodeMouseHover(TreeNodeMouseHoverEventArgs e)
        {
            base.OnNodeMouseHover(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary>
        /// 按钮的区域
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        private MTestInfo GetTestInfo(Point pt)
        {
            TreeViewHitTestInfo hti = HitTest(pt);
            // Only the selected node shows a button, so points on other rows never hit.
            if (hti.Node == null || hti.Node.IsSelected == false)
                return null;

            Rectangle rect = GetRowBounds(hti.Node);
            // Same square and 16-pixel centring as in OnDrawNode, but built from the reflected row
            // bounds and placed one pixel further left.
            Rectangle m_bound = new Rectangle(rect.Right - rect.Height - 1, rect.Y, rect.Height, rect.Height);
            int border = 1;
            if (m_bound.Width <= 16)
                border = 0;
            else
                border = (m_bound.Width - 16) / 2;

            m_bound.Inflate(-border, -border);
            // A node is returned only when the point lies inside the centred image square, not
            // anywhere else in the row.
            if (m_bound.Contains(pt))
                return new MTestInfo(hti.Node, m_bound);
            return null;
        }

    }

}
