/*
 * A grip panel that sits collapsed as a 7 by 7 marker and, on mouse enter, grows into a 100 by 210
 * menu of seven 30-unit rows, each showing a label and a small sketch of a joint style. Mouse
 * moves record the row under the cursor in currSelectedIndex, and Draw highlights that row. A
 * click applies the row to the connection whose index is the panel's Data. Row 0 removes that
 * connection, and rows 1 to 6 set its joint type and recompute its length. Expanded or collapsed
 * is known only from Width, so SetSelectState and IsSelected must agree, and each edit is wrapped
 * in StartEdit and EndEdit and then followed by Invalidate.
 */
using System;
using System.Collections.Generic;

using Grand;
using Snow;
using System.Drawing;
using UtilityBeam;
using BeamSettings;

namespace BeamGripPanels
{
    /// <summary>
    /// 梁自动计算的方式编辑面板
    /// </summary>
    class SymbolPickerPanel : GripPanel
    {
        /// <summary>
        /// 记录更新之前的选中行
        /// </summary>
        int currSelectedIndex;
        /// <summary>
        /// 画布行高
        /// </summary>
        int gripHeight;

        /// <summary>
        /// 判断面板是否选中
        /// </summary>
        bool IsSelected
        {
            get
            {
                // Expanded width is 100 and collapsed width is 7, so any width over 20 means
                // expanded; this threshold must stay between the two widths set in SetSelectState.
                return this.Width > 20;
            }
        }

        /// <param name="selected">true=选中，false=没选中</param>
        private void SetSelectState(bool selected)
        {
            // 210 is seven rows times the 30-unit gripHeight set in the constructor, so the
            // expanded menu fits exactly the seven rows drawn in Draw.
            this.Height = selected ? 210 : 7;
            this.Width = selected ? 100 : 7;
        }

        public SymbolPickerPanel(Point2d o, int data)
            : base(o, 7, 7, data)
        {
            // -1 matches no row, so nothing is highlighted until the first mouse move.
            currSelectedIndex = -1;
            gripHeight = 30;

            this.Alignment = 1;
        }

        protected override void Draw(Geometry g)
        {
            if (!IsSelected)
                base.Draw(g);
            else
            {
                g.SetColor(Color.Teal);
                // The negative height fills downward from the origin; row i then spans y from
                // -30*i to -30*(i+1).
                g.FillRectangle(new Point2d(), this.Width, -this.Height);

                for (int i = 0; i < 7; i++)
                {
                    //绘制当前行
                    if (i == currSelectedIndex)
                    {
                        g.SetColor(Color.Sienna);
                        g.FillRectangle(new Point2d(0, -this.gripHeight * i), this.Width, -this.gripHeight);
                    }

                    //绘制边的横线
                    g.SetColor(Color.Lime);
                    g.DrawLine(new Point2d(0, -this.gripHeight * i), new Point2d(this.Width, -this.gripHeight * i));

                    //绘制梁转折图形
                    g.SetColor(Color.White);
                    // This is the vertical centre of row i; for i = 2 it is -60 - 15 = -75.
                    int y = -this.gripHeight * i - this.gripHeight / 2;

                    string txt = "";

                    switch (i)
                    {
                        case 0:
                            txt = "甩筋";
                            g.DrawPolyline(new List<Point2d>() { new Point2d(12, y), new Point2d(98, y) }, 2, false);
                            g.DrawPolyline(new List<Point2d>() { new Point2d(40, y), new Point2d(70, y) }, 6, false);
                            g.SetColor(Color.Red);
                            g.DrawPolyline(new List<Point2d>() { new Point2d(30, y + 8), new Point2d(80, y - 8) }, 2, false);
                            g.DrawPolyline(new List<Point2d>() { new Point2d(30, y - 8), new Point2d(80, y + 8) }, 2, false);
                            break;
                        case 1:
                            txt = "30度";
                            g.DrawPolyline(new List<Point2d>() { new Point2d(12, y), new Point2d(33, y), new Point2d(38, y + 3), new Point2d(72, y + 3) }, 2, false);
                            g.DrawPolyline(new List<Point2d>() { new Point2d(98, y), new Point2d(77, y), new Point2d(72, y - 3), new Point2d(38, y - 3) }, 2, false);
                            g.DrawPolyline(new List<Point2d>() { new Point2d(40, y + 6), new Point2d(40, y - 6) }, 2, false);
                            g.DrawPolyline(new List<Point2d>() { new Point2d(55, y + 6), new Point2d(55, y - 6) }, 2, false);
                            g.DrawPolyline(new List<Point2d>() { new Point2d(70, y + 6), new Point2d(70, y - 6) }, 2, false);
                            break;
                        case 2:
                            txt = "折线转交点";
                            g.DrawPolyline(new List<Point2d>() { new Point2d(12, y), new Point2d(98, y) }, 2, false);
                            g.FillCircle(new Point3d(55, y, 0), 6);
                            break;
                        case 3:
                            txt = "连续下";
                            g.DrawPolyline(new List<Point2d>() { new Point2d(12, y), new Point2d(98, y) }, 2, false);
                            g.DrawPolyline(new List<Point2d>() { new Point2d(40, y), new Point2d(70, y) }, 6, false);
                            break;
                        case 4:
                            txt = "连续上";
                            g.DrawPolyline(new List<Point2d>() { new Point2d(12, y), new Point2d(98, y) }, 2, false);
                            g.DrawPolyline(new List<Point2d>() { new Point2d(40, y), new Point2d(70, y) }, 6, false);
                            g.DrawPolyline(new List<Point2d>() { new Point2d(40, y - 9), new Point2d(70, y + 9) }, 3, false);
                            break;
                        case 5:
                            txt = "不连续下";
                            g.DrawPolyline(new List<Point2d>() { new Point2d(12, y), new Point2d(38, y), new Point2d(72, y + 5) }, 3, false);
                            g.DrawPolyline(new List<Point2d>() { new Point2d(98, y), new Point2d(72, y), new Point2d(38, y - 5) }, 3, false);
                            break;
                        case 6:
                            txt = "不连续上";
                            g.DrawPolyline(new List<Point2d>() { new Point2d(12, y), new Point2d(38, y), new Point2d(72, y + 5) }, 3, false);
                            g.DrawPolyline(new List<Point2d>() { new Point2d(98, y), new Point2d(72, y), new Point2d(38, y - 5) }, 3, false);
                            g.SetColor(Color.Red);
                            g.DrawPolyline(new List<Point2d>() { new Point2d(72, y + 3), new Point2d(38, y - 3) }, 3, false);
                            break;
                    }

                    // The colour is reset because cases 0 and 6 leave red active, and the label
                    // must be white.
                    g.SetColor(Color.White);
                    //写入形状_选择状态_说明文字
                    g.DrawString(txt, new Point3d(0, -this.gripHeight * i - 5, 0), 20, 0, 0.6, 8);
                }

                //绘制外边框
                g.SetColor(Color.Lime);
                g.DrawPolyline(new Point2d[] {
                    new Point2d(),
                    new Point2d(this.Width, 0),
                    new Point2d(this.Width, -this.Height),
                    new Point2d(0, -this.Height)
                }, 1, true);
            }
        }

        protected override bool OnMouseMove(int x, int y)
        {
            // Integer division maps the cursor y to a row; y = 65 gives 65 / 30 = 2.
            int index = y / this.gripHeight;

            // It returns true only when the hovered row changes, and false when the cursor stays
            // within the same row.
            if (currSelectedIndex == index)
                return false;

            currSelectedIndex = index;

            return true;
        }

        protected override bool OnMouseEnter()
        {
            this.SetSelectState(true);

            return true;
        }

        protected override bool OnMouseLeave()
        {
            this.SetSelectState(false);

            return true;
        }

        protected override bool OnMouseDown(int x, int y)
        {
            //如果面板是隐藏状态，则无效
            if (!IsSelected) return false;
            // Data holds the index of the entity connection that this panel edits.
            int index = (int)Data;

            PingGangJinView entity = (PingGangJinView)Entity;
            // Row 0 removes the connection rather than setting a joint type.
            if (currSelectedIndex == 0)
            {
                StartEdit();
                entity.RemoveConnection(index);
                EndEdit();
                this.Invalidate();
                return true;
            }

            ConnPoint cp = entity.connections[index];
            // Rows 1 to 6 map to joint type values 0 to 5; for example, row 3 gives type 2.
            int jointType = currSelectedIndex - 1;

            // Clicking the row that matches the current joint type returns false before StartEdit,
            // so no edit is opened.
            if ((byte)cp.GetJointType() == jointType || index == -1)
                return false;

            StartEdit();
            cp.SetJointType((BeamJieTouEnum)(byte)jointType);
            bool isWaistBar = entity.GetBarKind() == BeamGangJinType.左腰筋;
            // The length is recomputed after SetJointType because it is looked up from the new
            // joint type; the fourth argument is true only for a 左腰筋 bar whose sizeType.Tier is 1.
            cp.Length = (UInt16)GeometryHelpers.Setup.GetJointLength(
                cp.GetJointType(),
                GarvoriaZheForm.CurrentView.BeamType,
                isWaistBar,
                isWaistBar && entity.sizeType.Tier == 1,
                cp.ResolveFitting(entity.BarSize));
            // The modified cp is stored back into connections at the same index, so the change
            // reaches the entity even if ConnPoint is a value type.
            entity.connections[index] = cp;
            EndEdit();
            this.Invalidate();
            return true;
        }
    }
}
