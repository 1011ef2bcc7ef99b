/*
 * Hosts a SnowDraw drawing canvas under a toolbar and connects the toolbar to that canvas and to
 * the Drawing object passed to the constructor. Most buttons pass a command string to
 * snowDraw.Command. A few pass a method that receives an Editor, such as setting the origin,
 * finding text or sorting text into layers by angle. The Drawing's Orthogonal and AllowFindPoint
 * flags are copied into the canvas at construction and on load, and written back whenever their
 * check boxes change. After each redraw, ShowSign reads OriginPoint and Elevation to mark the
 * origin. Extra toolbar controls are inserted at run time next to designer items: the check boxes
 * in the constructor, the layer box in LoadEntities and the color box at the end of the strip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grand;
using Snow;

namespace EvroZo
{

    /// <summary>
    /// 绘图窗体
    /// </summary>
    public class JCForm : Form
    {
        /// <summary>
        /// 绘图对象
        /// </summary>
        Drawing drawing;

        /// <summary>
        /// 绘图所在层
        /// </summary>
        ComboBox layerComboBox;

        /// <summary>
        /// 颜色名称表
        /// </summary>
        Dictionary<string, string> colorNames;

        /// <summary>
        /// Raised only while ColorComboBox_SelectedIndexChanged resets the combo to
        /// Entity.DefaultColor, so the SelectedIndexChanged raised by that reset returns at once
        /// instead of recoloring the selection with the default.
        /// </summary>
        bool suppressColorChange = false;

        private IContainer components;
        /// <summary>
        /// The canvas that receives every command from this form; created in InitializeComponent
        /// and docked to fill the client area.
        /// </summary>
        private SnowDraw snowDraw;
        /// <summary>
        /// Holds the designer buttons plus hosts inserted at run time, whose positions are computed
        /// from layerButton and separator4, so those two items must stay in the strip.
        /// </summary>
        private ToolStrip toolStrip;
        private ToolStripButton moveButton;
        private ToolStripButton copyButton;
        private ToolStripButton propertyButton;
        private ToolStripButton showAllButton;
        private ToolStripButton deleteButton;
        private ToolStripSeparator separator1;
        private ToolStripButton pageSetupButton;
        private ToolStripSeparator separator2;
        private ToolStripButton newButton;
        private ToolStripButton saveButton;
        private ToolStripButton openButton;
        private ToolStripSeparator separator3;
        private ToolStripButton layerButton;
        private ToolStripButton printButton;
        private ToolStripButton printPreviewButton;
        private ToolStripButton hideAllButton;
        private ToolStripSeparator separator4;
        private ToolStripButton switchLayerButton;
        private ToolStripButton limitRangeButton;
        private ToolStripButton fullScreenButton;
        private ToolStripButton findTextButton;
        private ToolStripButton exportButton;
        private ToolStripButton continueDrawButton;
        private ToolStripButton replaceTextButton;
        private ToolStripButton windowZoomButton;
        private ToolStripButton originButton;
        /// <summary>
        /// Shown only when the last entry of the color combo is chosen.
        /// </summary>
        private ColorDialog colorDialog;
        private ToolStripButton textLayerButton;

        /// <summary>
        /// 传入绘图模块文件
        /// </summary>
        /// <param name="doc"></param>
        public JCForm(Drawing doc)
        {
            // Must come first: the lines below and AddOrthogonalCheckBox/AddColorComboBox use
            // snowDraw and toolStrip, which are created here.
            InitializeComponent();

            // doc must be non-null, because its flags are read on the next lines.
            drawing = doc;
            snowDraw.Orthogonal = drawing.Orthogonal;
            snowDraw.AllowFindPoint = drawing.AllowFindPoint;

            //增加正交
            AddOrthogonalCheckBox();

            //增加颜色控件
            AddColorComboBox();
        }

        /// <summary>
        /// Reports whether the canvas was modified since the previous call and clears the flag, so
        /// after one edit two calls in a row return true then false.
        /// </summary>
        internal bool CheckAndResetChanged()
        {
            bool isChange = this.snowDraw.IsChange;
            this.snowDraw.IsChange = false;
            return isChange;
        }

        private void JCForm_Load(object sender, EventArgs e)
        {
            //绘图窗体加载时

            snowDraw.ShowAll();

            // The flags are copied again here; they match the constructor's values unless the
            // Drawing was changed in between.
            snowDraw.Orthogonal = drawing.Orthogonal;
            snowDraw.AllowFindPoint = drawing.AllowFindPoint;
            //增加快捷命令
            snowDraw.AddCommand("单击选择", Command1);
            // Registers named shortcut commands on the canvas, each bound to a static method that
            // receives an Editor.
            snowDraw.AddCommand("重绘", Command2);
            // ShowSign runs at the end of every canvas draw, so the origin marker and elevation
            // are repainted over each frame.
            snowDraw.EndDraw += this.ShowSign;


        }

        /// <summary>
        /// 绘图对象控件
        /// </summary>
        public SnowDraw GetSnowDraw
        {
            get { return snowDraw; }
        }

        /// <summary>
        /// 绘图对象文件
        /// </summary>
        public Drawing GetDrawing
        {
            get
            {
                return drawing;
            }
        }


        /// <summary>
        /// 点击 工具栏 --> 移动
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void 工具栏_命令(object a, EventArgs b)
        {
            //工具栏上点击移动时调用命令
            snowDraw.Command("移动");
        }

        /// <summary>
        /// 点击 工具栏 --> 复制
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void 工具栏_复制(object a, EventArgs b)
        {
            //工具栏上点击复制时调用命令
            snowDraw.Command("复制");
        }

        /// <summary>
        /// 点击 工具栏 --> 删除
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void 工具栏_删除(object a, EventArgs b)
        {
            //工具栏上点击删除时调用命令
            snowDraw.Command("删除");
        }

        /// <summary>
        /// 点击 工具栏 --> 属性
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void 工具栏_属性(object a, EventArgs b)
        {
            //工具栏上点击属性时调用命令
            snowDraw.Command("属性");
        }

        /// <summary>
        /// 点击 工具栏 --> 全显
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void 工具栏_所有(object a, EventArgs b)
        {
            //工具栏上点击全显时调用命令
            snowDraw.Command("全显");
        }

        /// <summary>
        /// 点击 工具栏 --> 框选窗口
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void 工具栏_框选窗口(object a, EventArgs b)
        {
            //工具栏上点击框选时调用命令
            snowDraw.Command("框选窗口");
        }

        /// <summary>
        /// 显示基准点标记
        /// </summary>
        /// <param name="draw"></param>
        private void ShowSign(Geometry draw)
        {
            //绘图结束后绘制基准点和标高

            if (drawing == null)
                return;

            // vx is read even when only the elevation is drawn, so the elevation text is placed
            // relative to the origin, 200 units below it; with the origin at zero that is
            // (0,-200).
            Grand.Vector3d vx = drawing.OriginPoint;

            // The marker is skipped while the origin is still ZERO. For an origin of (1000,500) it
            // draws a horizontal line from x 900 to 1100 at y 500, a vertical line from y 400 to
            // 600, and a circle of radius 50 around the point.
            if (drawing.OriginPoint != Grand.Vector3d.ZERO)
            {
                draw.SetColor(Color.Red);
                draw.DrawLine(vx.X - 100, vx.Y, vx.X + 100, vx.Y);
                draw.DrawLine(vx.X, vx.Y - 100, vx.X, vx.Y + 100);
                draw.DrawCircle(new Point3d(vx.X, vx.Y, 0), 50);
            }
            if (drawing.Elevation != 0)
            {
                draw.SetColor(Color.Red);
                draw.DrawString(drawing.Elevation.ToString(), new Point3d(vx.X, vx.Y - 200, 0), 100, 0, 0.7, 1);
            }
        }

        /// <summary>
        /// 窗体关闭时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JCForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            //关闭窗体时释放资源
            this.snowDraw.Dispose();
        }

        /// <summary>
        /// 加载文件时刷新控件内容
        /// </summary>
        /// <param name="es"></param>
        /// <param name="dimTypeS"></param>
        internal void LoadEntities(List<Entity> es, Dictionary<string, DimType> dimTypeS)
        {
            // Entities go into the canvas first, because AddLayerComboBox reads their layers back
            // from snowDraw.ToList().
            snowDraw.SetEntityS(es, dimTypeS);

            // Each call creates a new combo box and inserts another host after layerButton; the
            // layerComboBox field then refers to the newest box.
            AddLayerComboBox();

            snowDraw.ShowAll();
        }

        #region 菜单命令

        //新建
        private void NewFile_Click(object sender, EventArgs e)
        {
            // The command strings, including their leading # marks, are passed exactly as written;
            // the canvas decides what they do.
            snowDraw.Command("#新建文件");
        }

        //打开
        private void OpenFile_Click(object sender, EventArgs e)
        {
            snowDraw.Command("#打开文件");
        }
        
        //保存
        private void SaveFile_Click(object sender, EventArgs e)
        {
            snowDraw.Command("#保存文件");
        }

        #region 图层

        /// <summary>
        /// 增加绘制图层
        /// </summary>
        private void AddLayerComboBox()
        {
            layerComboBox = new ComboBox();
            List<Entity> es = this.snowDraw.ToList();
            // Distinct layer names of all loaded entities, in first-seen order.
            string[] lays = es.Select(u => u.Layer).Distinct().ToArray();
            
            //添加图层
            layerComboBox.Items.Add("当前图层<0");
            foreach (string item in lays)
            {
                // Null, empty and "0" names are skipped because entry 0 already stands for them;
                // layers {"0","Road","","Road","Text"} give the items label, "Road", "Text".
                if (item == null || item == "" || item == "0")
                    continue;

                layerComboBox.Items.Add(item);
            }
            // The index is set before the handler is attached, so building the list does not
            // change DefaultLayer.
            layerComboBox.SelectedIndex = 0;
            layerComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            layerComboBox.SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);

            //增加
            ToolStripControlHost item1 = new ToolStripControlHost(layerComboBox);
            {
                // Inserted directly after layerButton; IndexOf returns -1 if layerButton is not in
                // the strip, which puts the box at position 0.
                int index = (toolStrip.Items.IndexOf(layerButton));
                toolStrip.Items.Insert(index + 1, item1);
            }
        }

        /// <summary>
        /// 绘制图层改变
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void ComboBox_SelectedIndexChanged(object a, EventArgs b)
        {
            ComboBox box = (ComboBox)a;
            // Index 0 is the fixed label, so new drawing goes to the default (empty) layer rather
            // than a layer named after the label text.
            if (box.SelectedIndex == 0)
            {
                snowDraw.DefaultLayer = "";
            }
            else
            {
                snowDraw.DefaultLayer = (string)box.Items[box.SelectedIndex];
            }
        }

        /// <summary>
        /// 图层增加
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void LayerManager_Click(object a, EventArgs b)
        {
            // Lets the user type or pick a layer name; the result is merged into the layer combo.
            图层管理器 dlg = new 图层管理器();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string str = dlg.Layer;
                // An empty name leaves the combo untouched.
                if (str == "")
                    return;
                // Choosing the fixed label just reselects entry 0, which resets DefaultLayer to
                // "".
                if (str == "当前图层<0")
                {
                    layerComboBox.SelectedIndex = 0;
                    return;
                }
                int i = 0;
                // Linear search for an existing entry with the same name; i ends at Count when
                // none matches.
                for (; i < layerComboBox.Items.Count; i++)
                {
                    if (str == (string)layerComboBox.Items[i])
                        break;
                }
                // Only a new name is appended and selected, which raises
                // ComboBox_SelectedIndexChanged and makes it the DefaultLayer; an existing name
                // leaves the current selection as it was.
                if (i == layerComboBox.Items.Count)
                {
                    layerComboBox.Items.Add(str);
                    layerComboBox.SelectedIndex = i;
                }
            }
        }
        #endregion

        /// <summary>
        /// 页面设置 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PageSetup_Click(object sender, EventArgs e)
        {
            snowDraw.Command("页面设置");
        }

        /// <summary>
        /// 打印 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Print_Click(object sender, EventArgs e)
        {
            snowDraw.Command("##打印");
        }

        /// <summary>
        /// 打印预览
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintPreview_Click(object sender, EventArgs e)
        {
            snowDraw.Command("#打印预览");
        }

        /// <summary>
        /// 隐藏所有图元
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HideAll_Click(object sender, EventArgs e)
        {
            // Hides every entity and then repaints; Command1 and Command2 are the shown ways to
            // make entities visible again.
            snowDraw.ForEach(r => r.Visible = false);
            snowDraw.Draw();
        }

        /// <summary>
        /// 设置基准点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetOrigin_Click(object sender, EventArgs e)
        {
            if (this.drawing == null)
                return;

            // Runs GetOriginPoint with an Editor supplied by the canvas.
            snowDraw.Command(this.GetOriginPoint, true);
        }

        /// <summary>
        /// 设置基准点
        /// </summary>
        /// <param name="a"></param>
        private void GetOriginPoint(Editor a)
        {
            // If the prompt is cancelled or fails, OriginPoint keeps its old value.
            PromptPointResult res = a.GetPoint("输入基准点[X,Y]");

            if (res.Status != PromptStatus.OK)
                return;

            // Only X and Y are kept; Z is forced to 0. ShowSign draws the new origin on the next
            // redraw.
            Grand.Vector3d v = new Grand.Vector3d(res.Value.X, res.Value.Y, 0);
            this.drawing.OriginPoint = v;
        }

        #endregion

        #region 正交 找点 颜色命令

        //添加正交命令
        private void AddOrthogonalCheckBox()
        {
            CheckBox checkbox = new CheckBox();
            checkbox.Text = " 正交";
            // The handler is attached before Checked is assigned, so a true value raises it at
            // once, and it writes the same value back to both the canvas and the Drawing.
            checkbox.CheckedChanged += new System.EventHandler(ortho_CheckedChanged);
            // Chained assignment: the Drawing's flag is copied into the canvas and the result
            // becomes the box state.
            checkbox.Checked = snowDraw.Orthogonal = drawing.Orthogonal;

            ToolStripControlHost item = new ToolStripControlHost(checkbox);
            // Both boxes are inserted right after separator4, so the find-point box, inserted
            // second, ends up before this one: separator4, 找点, 正交, then findTextButton.
            int index = toolStrip.Items.IndexOf(separator4);
            toolStrip.Items.Insert(index + 1, item);
            CheckBox box1 = new CheckBox();
            box1.Text = " 找点";
            box1.CheckedChanged += new EventHandler(Otracking_CheckedChanged);
            box1.Checked = snowDraw.AllowFindPoint = drawing.AllowFindPoint;

            ToolStripControlHost item1 = new ToolStripControlHost(box1);
            int index1 = toolStrip.Items.IndexOf(separator4);
            toolStrip.Items.Insert(index1 + 1, item1);
        }
        //正交点击事件
        void ortho_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox box = (CheckBox)sender;
            // Keeps the canvas and the Drawing in step, so the Drawing carries the last state the
            // user chose.
            snowDraw.Orthogonal = drawing.Orthogonal = box.Checked;
        }
        
        /// <summary>
        /// 找点状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Otracking_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox box = (CheckBox)sender;
            // Same two-way sync as ortho_CheckedChanged, for the find-point flag.
            snowDraw.AllowFindPoint = drawing.AllowFindPoint = box.Checked;
        }

        /// <summary>
        /// 开始记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StartRecord_Click(object sender, EventArgs e)
        {
            snowDraw.PushRecord();
        }

        /// <summary>
        /// 结束记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EndRecord_Click(object sender, EventArgs e)
        {
            snowDraw.PopRecord();
        }

        /// <summary>
        /// 开始记录
        /// </summary>
        public void PushRecord()
        {
            // Forwards to the canvas so code holding only the form can call it.
            snowDraw.PushRecord();
        }

        /// <summary>
        /// 结束记录
        /// </summary>
        public void PopRecord()
        {
            snowDraw.PopRecord();
        }

        private void SwitchLayer_Click(object sender, EventArgs e)
        {
            snowDraw.Command("切换同层图元");
        }

        private void LimitRange_Click(object sender, EventArgs e)
        {
            snowDraw.Command("是否可限制范围");
        }
        #endregion

        private void Export_Click(object sender, EventArgs e)
        {
            snowDraw.Command("##导出");
        }

        private void FullScreen_Click(object sender, EventArgs e)
        {
            snowDraw.Command("##全屏");
        }

        private void ContinueDraw_Click(object sender, EventArgs e)
        {
            snowDraw.Command("##继续绘制");
        }

        private void ReplaceText_Click(object sender, EventArgs e)
        {
            snowDraw.Command("##替换文本");
        }

        private void FindText_Click(object sender, EventArgs e)
        {
            // Runs FindText with an Editor supplied by the canvas.
            snowDraw.Command(FindText, true);
        }

        /// <summary>
        /// 查找文字
        /// </summary>
        /// <param name="a"></param>
        static void FindText(Editor a)
        {
            // The whole dialog loop is bracketed by StartRecord and EndRecord, so every selection
            // made in the loop falls between one pair of calls.
            a.StartRecord();

            FindTextForm form = new FindTextForm(a);
            // The same FindTextForm is shown again after each OK; any other result ends the loop.
            while (true)
            {
                DialogResult res = a.ShowDialog(form);

                if (res != DialogResult.OK)
                    break;

                // After each OK, the user is prompted to select entities, limited to those
                // implementing IText.
                a.SelectEntityS("选集", u => u is IText);
            }

            a.EndRecord();
        }






        private void ContinuousDraw_Click(object sender, EventArgs e)
        {
            snowDraw.Command("连续绘制Snow2D");
        }

        #region 自定义命令

        /// <summary>
        /// 单击选择
        /// </summary>
        /// <param name="a"></param>
        static void Command1(Editor a)
        {
            // The callback receives each picked entity and makes visible every entity on that
            // entity's layer. After HideAll, clicking an entity reveals its whole layer.
            a.SelectEntitysInEvent("选择要素", delegate(Entity e, Grand.Bound3d b)
            {
                a.ForEach(u =>
                {
                    if (u.Layer == e.Layer)
                    {
                        u.Visible = true;
                    }
                });
            });
        }

        /// <summary>
        /// 重绘
        /// </summary>
        /// <param name="a"></param>
        static void Command2(Editor a)
        {
            // If the selection is cancelled, visibility stays as it was.
            PromptEntitySResult res = a.SelectEntityS("请选择绘图要素");

            if (res.Status != PromptStatus.OK)
                return;

            // Collects the distinct layers of the selected entities.
            List<string> ls = new List<string>();

            foreach (Entity e in res.Value)
            {
                if (!ls.Contains(e.Layer))
                {
                    ls.Add(e.Layer);
                }
            }

            // Makes visible every entity whose layer is not among the selected layers. Picking
            // entities on layer A shows everything on B and C and leaves A's visibility unchanged.
            a.ForEach(delegate(Entity u)
            {
                if (!ls.Contains(u.Layer))
                {
                    u.Visible = true;
                }
            });
        }

        /// <summary>
        /// 文字旋转
        /// </summary>
        static void Command3(Editor a)
        {
            var res = a.SelectEntityS("选择文字", u => u is IText);

            if (res.Status != PromptStatus.OK)
                return;

            foreach (var t in res.Value)
            {
                IText te = (IText)t;
                // Radians become whole degrees, truncated toward zero by the int cast; -0.5 rad
                // gives -28.6, then -28, which the loops below turn into 332.
                int ang = (int)(te.Angle * (180 / Math.PI));

                // 0 - 360
                while (ang < 0)
                    ang += 360;
                while (ang > 360)
                    ang -= 360;

                // Angles within 10 degrees of 0 or 180 snap to 0, and those within 10 of 90 or 270
                // snap to 90. The bounds are exclusive, so exactly 10 is not snapped.
                if (ang > 350 || ang < 10)
                    ang = 0;

                if (ang > 170 && ang < 190)
                    ang = 0;

                if (ang > 80 && ang < 100)
                    ang = 90;

                if (ang > 260 && ang < 280)
                    ang = 90;

                // 180 - 360
                while (ang > 180)
                    ang -= 180;

                // Integer division rounds down to a multiple of 10, after angles over 180 have
                // been folded into 0..180. Tracing 332: it folds to 152 and rounds down to 150.
                int jj = ang / 10;
                ang = jj * 10;

                // Snapped horizontal and vertical text get fixed layer names; every other angle
                // gets a name built from the rounded value.
                if (ang == 0)
                {
                    t.Layer = "RoadText0";
                    continue;
                }
                if (ang == 90)
                {
                    t.Layer = "RoadText90";
                    continue;
                }
                // ang is appended after the literal "RoadText1", so 150 gives "RoadText1150" and
                // 10 gives "RoadText110".
                t.Layer = "RoadText1" + ang + "";
            }
        }

        #endregion


        #region 颜色设置

        /// <summary>
        /// 增加颜色设置
        /// </summary>
        void AddColorComboBox()
        {
            ComboBox box = new ComboBox();
            // Seven colors plus a final string entry that opens the color dialog. Custom colors
            // are inserted before that entry, so it always stays last.
            box.Items.AddRange(new object[] {
                Color.Red,
                Color.Yellow, 
                Color.Lime, 
                Color.Cyan, 
                Color.Blue,  
                Color.Magenta,
                Color.White,
                "选择颜色.."});

            // Index 6 is White. It is set before SelectedIndexChanged is attached, so no color is
            // applied while the box is built.
            box.SelectedIndex = 6;
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.DrawMode = DrawMode.OwnerDrawFixed;
            box.DrawItem += new DrawItemEventHandler(ComboBox_DrawItem);
            box.SelectedIndexChanged += ColorComboBox_SelectedIndexChanged;

            ToolStripControlHost item = new ToolStripControlHost(box);
            toolStrip.Items.Add(item);

            // ComboBox_DrawItem looks up the English color names in this table to show the Chinese
            // labels.
            colorNames = new Dictionary<string, string>();
            colorNames.Add("Red", "红色");
            colorNames.Add("Yellow", "黄色");
            colorNames.Add("Lime", "青柠色");
            colorNames.Add("Cyan", "青色");
            colorNames.Add("Blue", "蓝色");
            colorNames.Add("Magenta", "品红");
            colorNames.Add("White", "白色");
        }

        /// <summary>
        /// 设置颜色提示
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void ComboBox_DrawItem(object a, DrawItemEventArgs b)
        {
            // Index is -1 when there is no item to paint, for example with an empty selection
            // area.
            if (b.Index == -1)
                return;
            ComboBox box = (ComboBox)a;
            b.DrawBackground();

            Graphics c = b.Graphics;
            Rectangle rect;
            string res = "";
            // Square swatch inset 2 px with side Height-4; for a 16 px row that is 12x12 at (X+2,
            // Y+2).
            rect = new Rectangle(b.Bounds.X + 2, b.Bounds.Y + 2, b.Bounds.Height - 4, b.Bounds.Height - 4);
            c.DrawRectangle(Pens.Black, rect);

            // The last entry gets a four-quadrant swatch. With w = 6 the rectangle moves
            // clockwise: red top-left, yellow top-right, green bottom-right, cyan bottom-left.
            if (b.Index == box.Items.Count - 1)
            {
                using (SolidBrush brush = new SolidBrush(Color.Red))
                {
                    int w = rect.Width / 2;
                    rect.Width = rect.Height = w;
                    c.FillRectangle(brush, rect);

                    brush.Color = Color.Yellow;
                    rect.X += w;
                    c.FillRectangle(brush, rect);

                    brush.Color = Color.Green;
                    rect.Y += w;
                    c.FillRectangle(brush, rect);

                    brush.Color = Color.Cyan;
                    rect.X -= w;
                    c.FillRectangle(brush, rect);
                }

                res = "新颜色..";
            }
            else
            {
                // Every entry except the last is a Color. Named colors use their Name; others show
                // as RGB text, for example RGB(12,34,56).
                Color color = (Color)box.Items[b.Index];
                using (Brush brush = new SolidBrush(color))
                {
                    c.FillRectangle(brush, rect);
                }

                if (color.IsNamedColor)
                {
                    res = color.Name;
                }
                else
                {
                    res = string.Format("RGB({0},{1},{2})", color.R, color.G, color.B);
                }

                // English names found in colorNames are replaced by their Chinese label; any other
                // name is shown as is.
                if ((colorNames.Keys).Contains(res))
                {
                    res = colorNames[res];
                }
            }

            // The text area starts one row height to the right, past the swatch.
            rect = new Rectangle(b.Bounds.X + b.Bounds.Height, b.Bounds.Y, b.Bounds.Width - b.Bounds.Height, b.Bounds.Height);
            using (Brush brush = new SolidBrush(b.ForeColor))
            {
                b.Graphics.DrawString(res, b.Font, brush, rect, StringFormat.GenericDefault);
            }
        }

        /// <summary>
        /// 改变颜色下拉框时
        /// </summary>
        void ColorComboBox_SelectedIndexChanged(object a, EventArgs b)
        {
            if (suppressColorChange)
                return;
            ComboBox box = (ComboBox)a;
            // Starts as the current default, so cancelling the color dialog ends up with the
            // existing default color.
            Color col = Entity.DefaultColor;
            
            
            if (box.SelectedIndex == box.Items.Count - 1)
            {
                //自定义颜色
                if (colorDialog.ShowDialog() == DialogResult.OK)
                {
                    col = colorDialog.Color;
                }
                int i = 0;
                // Looks for the color among the Color entries only, skipping the last picker
                // entry. With 7 colors plus the picker, a new color is inserted at index 7 and the
                // picker moves to 8.
                for (; i < box.Items.Count - 1; i++)
                {
                    if (col == (Color)box.Items[i])
                        break;
                }
                if (i == box.Items.Count - 1)
                {
                    box.Items.Insert(box.Items.Count - 1, col);
                }
                // Moves the selection off the picker entry so it can be chosen again. If the index
                // changes, this handler runs again and takes the else branch with the chosen
                // color.
                box.SelectedIndex = i;
            }
            else
            {
                col = (Color)box.Items[box.SelectedIndex];
            }
            // Asks SnowAttribute for the canvas registered under "选集", which need not be this
            // form's snowDraw.
            SnowDraw activeDraw = (SnowDraw)SnowAttribute.Command("选集", null);
            // With a non-empty selection only the selected entities are recolored and the default
            // is kept; otherwise the chosen color becomes Entity.DefaultColor for new entities.
            if (activeDraw != null && activeDraw.SeleEntityS.Count > 0)
            {
                foreach (Entity entity in activeDraw.SeleEntityS)
                {
                    entity.Color = col;
                }
                // The combo is put back to the default color with the flag raised, so this reset
                // does not recolor the selection just changed.
                suppressColorChange = true;
                box.SelectedItem = Entity.DefaultColor;
                suppressColorChange = false;
            }
            else
            {
                Entity.DefaultColor = col;
            }
        }

        private void TextLayer_Click(object sender, EventArgs e)
        {
            // Runs Command3 with an Editor supplied by the canvas; it moves selected texts to
            // layers by angle.
            snowDraw.Command(Command3, true);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // components is disposed only when it is non-null.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the toolbar in a fixed order; the run-time inserts depend on layerButton and
        /// separator4 being in it. snowDraw is added to Controls before toolStrip, so the
        /// top-docked strip is laid out first and the fill-docked canvas takes the area below it.
        /// Load and FormClosed are also wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(JCForm));
            this.toolStrip = new ToolStrip();
            this.moveButton = new ToolStripButton();
            this.copyButton = new ToolStripButton();
            this.deleteButton = new ToolStripButton();
            this.propertyButton = new ToolStripButton();
            this.showAllButton = new ToolStripButton();
            this.windowZoomButton = new ToolStripButton();
            this.separator1 = new ToolStripSeparator();
            this.pageSetupButton = new ToolStripButton();
            this.separator2 = new ToolStripSeparator();
            this.newButton = new ToolStripButton();
            this.switchLayerButton = new ToolStripButton();
            this.fullScreenButton = new ToolStripButton();
            this.openButton = new ToolStripButton();
            this.limitRangeButton = new ToolStripButton();
            this.exportButton = new ToolStripButton();
            this.continueDrawButton = new ToolStripButton();
            this.replaceTextButton = new ToolStripButton();
            this.saveButton = new ToolStripButton();
            this.separator3 = new ToolStripSeparator();
            this.layerButton = new ToolStripButton();
            this.printButton = new ToolStripButton();
            this.printPreviewButton = new ToolStripButton();
            this.hideAllButton = new ToolStripButton();
            this.textLayerButton = new ToolStripButton();
            this.separator4 = new ToolStripSeparator();
            this.findTextButton = new ToolStripButton();
            this.originButton = new ToolStripButton();
            this.colorDialog = new ColorDialog();
            this.snowDraw = new SnowDraw();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.BackColor = Color.Snow;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
                this.moveButton,
                this.copyButton,
                this.deleteButton,
                this.propertyButton,
                this.showAllButton,
                this.windowZoomButton,
                this.separator1,
                this.pageSetupButton,
                this.separator2,
                this.newButton,
                this.switchLayerButton,
                this.fullScreenButton,
                this.openButton,
                this.limitRangeButton,
                this.exportButton,
                this.continueDrawButton,
                this.replaceTextButton,
                this.saveButton,
                this.separator3,
                this.layerButton,
                this.printButton,
                this.printPreviewButton,
                this.hideAllButton,
                this.textLayerButton,
                this.separator4,
                this.findTextButton,
                this.originButton});
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size(1043, 25);
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip";
            // 
            // moveButton
            // 
            this.moveButton.BackColor = Color.White;
            this.moveButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.moveButton.Image = (Image)resources.GetObject("moveButton.Image");
            this.moveButton.ImageTransparentColor = Color.Magenta;
            this.moveButton.Name = "moveButton";
            this.moveButton.Size = new Size(23, 22);
            this.moveButton.Text = "移动";
            this.moveButton.Click += new EventHandler(this.工具栏_命令);
            // 
            // copyButton
            // 
            this.copyButton.BackColor = Color.White;
            this.copyButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.copyButton.Image = (Image)resources.GetObject("copyButton.Image");
            this.copyButton.ImageTransparentColor = Color.Magenta;
            this.copyButton.Name = "copyButton";
            this.copyButton.Size = new Size(23, 22);
            this.copyButton.Text = "复制";
            this.copyButton.Click += new EventHandler(this.工具栏_复制);
            // 
            // deleteButton
            // 
            this.deleteButton.BackColor = Color.White;
            this.deleteButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.deleteButton.Image = (Image)resources.GetObject("deleteButton.Image");
            this.deleteButton.ImageTransparentColor = Color.Magenta;
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new Size(23, 22);
            this.deleteButton.Text = "删除";
            this.deleteButton.Click += new EventHandler(this.工具栏_删除);
            // 
            // propertyButton
            // 
            this.propertyButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.propertyButton.Image = (Image)resources.GetObject("propertyButton.Image");
            this.propertyButton.ImageTransparentColor = Color.Magenta;
            this.propertyButton.Name = "propertyButton";
            this.propertyButton.Size = new Size(23, 22);
            this.propertyButton.Text = "属性";
            this.propertyButton.Click += new EventHandler(this.工具栏_属性);
            // 
            // showAllButton
            // 
            this.showAllButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.showAllButton.Image = (Image)resources.GetObject("showAllButton.Image");
            this.showAllButton.ImageTransparentColor = Color.Magenta;
            this.showAllButton.Name = "showAllButton";
            this.showAllButton.Size = new Size(23, 22);
            this.showAllButton.Text = "全显";
            this.showAllButton.Click += new EventHandler(this.工具栏_所有);
            // 
            // windowZoomButton
            // 
            this.windowZoomButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.windowZoomButton.Image = (Image)resources.GetObject("windowZoomButton.Image");
            this.windowZoomButton.ImageTransparentColor = Color.Magenta;
            this.windowZoomButton.Name = "windowZoomButton";
            this.windowZoomButton.Size = new Size(23, 22);
            this.windowZoomButton.Text = "框选窗口";
            this.windowZoomButton.Click += new EventHandler(this.工具栏_框选窗口);
            // 
            // separator1
            // 
            this.separator1.Name = "separator1";
            this.separator1.Size = new Size(6, 25);
            // 
            // pageSetupButton
            // 
            this.pageSetupButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.pageSetupButton.Image = (Image)resources.GetObject("pageSetupButton.Image");
            this.pageSetupButton.ImageTransparentColor = Color.Magenta;
            this.pageSetupButton.Name = "pageSetupButton";
            this.pageSetupButton.Size = new Size(23, 22);
            this.pageSetupButton.Text = "页面设置";
            this.pageSetupButton.Click += new EventHandler(this.PageSetup_Click);
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            this.separator2.Size = new Size(6, 25);
            // 
            // newButton
            // 
            this.newButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.newButton.Image = (Image)resources.GetObject("newButton.Image");
            this.newButton.ImageTransparentColor = Color.Magenta;
            this.newButton.Name = "newButton";
            this.newButton.Size = new Size(23, 22);
            this.newButton.Text = "新建";
            this.newButton.Click += new EventHandler(this.NewFile_Click);
            // 
            // switchLayerButton
            // 
            this.switchLayerButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.switchLayerButton.Image = (Image)resources.GetObject("switchLayerButton.Image");
            this.switchLayerButton.ImageTransparentColor = Color.Magenta;
            this.switchLayerButton.Name = "switchLayerButton";
            this.switchLayerButton.Size = new Size(23, 22);
            this.switchLayerButton.Text = "切换同层图元";
            this.switchLayerButton.Click += new EventHandler(this.SwitchLayer_Click);
            // 
            // fullScreenButton
            // 
            this.fullScreenButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.fullScreenButton.Image = (Image)resources.GetObject("fullScreenButton.Image");
            this.fullScreenButton.ImageTransparentColor = Color.Magenta;
            this.fullScreenButton.Name = "fullScreenButton";
            this.fullScreenButton.Size = new Size(23, 22);
            this.fullScreenButton.Text = "全屏";
            this.fullScreenButton.Click += new EventHandler(this.FullScreen_Click);
            // 
            // openButton
            // 
            this.openButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.openButton.Image = (Image)resources.GetObject("openButton.Image");
            this.openButton.ImageTransparentColor = Color.Magenta;
            this.openButton.Name = "openButton";
            this.openButton.Size = new Size(23, 22);
            this.openButton.Text = "打开";
            this.openButton.Click += new EventHandler(this.OpenFile_Click);
            // 
            // limitRangeButton
            // 
            this.limitRangeButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.limitRangeButton.Image = (Image)resources.GetObject("limitRangeButton.Image");
            this.limitRangeButton.ImageTransparentColor = Color.Magenta;
            this.limitRangeButton.Name = "limitRangeButton";
            this.limitRangeButton.Size = new Size(23, 22);
            this.limitRangeButton.Text = "限制范围";
            this.limitRangeButton.Click += new EventHandler(this.LimitRange_Click);
            // 
            // exportButton
            // 
            this.exportButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.exportButton.Image = (Image)resources.GetObject("exportButton.Image");
            this.exportButton.ImageTransparentColor = Color.Magenta;
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new Size(23, 22);
            this.exportButton.Text = "导出";
            this.exportButton.Click += new EventHandler(this.Export_Click);
            // 
            // continueDrawButton
            // 
            this.continueDrawButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.continueDrawButton.Image = (Image)resources.GetObject("continueDrawButton.Image");
            this.continueDrawButton.ImageTransparentColor = Color.Magenta;
            this.continueDrawButton.Name = "continueDrawButton";
            this.continueDrawButton.Size = new Size(23, 22);
            this.continueDrawButton.Text = "继续绘制";
            this.continueDrawButton.Click += new EventHandler(this.ContinueDraw_Click);
            // 
            // replaceTextButton
            // 
            this.replaceTextButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.replaceTextButton.Image = (Image)resources.GetObject("replaceTextButton.Image");
            this.replaceTextButton.ImageTransparentColor = Color.Magenta;
            this.replaceTextButton.Name = "replaceTextButton";
            this.replaceTextButton.Size = new Size(23, 22);
            this.replaceTextButton.Text = "替换文本";
            this.replaceTextButton.Click += new EventHandler(this.ReplaceText_Click);
            // 
            // saveButton
            // 
            this.saveButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.saveButton.Image = (Image)resources.GetObject("saveButton.Image");
            this.saveButton.ImageTransparentColor = Color.Magenta;
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new Size(23, 22);
            this.saveButton.Text = "保存";
            this.saveButton.Click += new EventHandler(this.SaveFile_Click);
            // 
            // separator3
            // 
            this.separator3.Name = "separator3";
            this.separator3.Size = new Size(6, 25);
            // 
            // layerButton
            // 
            this.layerButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.layerButton.Image = (Image)resources.GetObject("layerButton.Image");
            this.layerButton.ImageTransparentColor = Color.Magenta;
            this.layerButton.Name = "layerButton";
            this.layerButton.Size = new Size(23, 22);
            this.layerButton.Text = "图层管理";
            this.layerButton.Click += new EventHandler(this.LayerManager_Click);
            // 
            // printButton
            // 
            this.printButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.printButton.Image = (Image)resources.GetObject("printButton.Image");
            this.printButton.ImageTransparentColor = Color.Magenta;
            this.printButton.Name = "printButton";
            this.printButton.Size = new Size(23, 22);
            this.printButton.Text = "打印";
            this.printButton.Click += new EventHandler(this.Print_Click);
            // 
            // printPreviewButton
            // 
            this.printPreviewButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.printPreviewButton.Image = (Image)resources.GetObject("printPreviewButton.Image");
            this.printPreviewButton.ImageTransparentColor = Color.Magenta;
            this.printPreviewButton.Name = "printPreviewButton";
            this.printPreviewButton.Size = new Size(23, 22);
            this.printPreviewButton.Text = "打印预览";
            this.printPreviewButton.Click += new EventHandler(this.PrintPreview_Click);
            // 
            // hideAllButton
            // 
            this.hideAllButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.hideAllButton.Image = (Image)resources.GetObject("hideAllButton.Image");
            this.hideAllButton.ImageTransparentColor = Color.Magenta;
            this.hideAllButton.Name = "hideAllButton";
            this.hideAllButton.Size = new Size(23, 22);
            this.hideAllButton.Text = "隐藏全部";
            this.hideAllButton.Click += new EventHandler(this.HideAll_Click);
            // 
            // textLayerButton
            // 
            this.textLayerButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.textLayerButton.Image = (Image)resources.GetObject("textLayerButton.Image");
            this.textLayerButton.ImageTransparentColor = Color.Magenta;
            this.textLayerButton.Name = "textLayerButton";
            this.textLayerButton.Size = new Size(23, 22);
            this.textLayerButton.Text = "文字分层";
            this.textLayerButton.Click += new EventHandler(this.TextLayer_Click);
            // 
            // separator4
            // 
            this.separator4.Name = "separator4";
            this.separator4.Size = new Size(6, 25);
            // 
            // findTextButton
            // 
            this.findTextButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.findTextButton.Image = (Image)resources.GetObject("findTextButton.Image");
            this.findTextButton.ImageTransparentColor = Color.Magenta;
            this.findTextButton.Name = "findTextButton";
            this.findTextButton.Size = new Size(23, 22);
            this.findTextButton.Text = "查找文字";
            this.findTextButton.Click += new EventHandler(this.FindText_Click);
            // 
            // originButton
            // 
            this.originButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.originButton.Image = (Image)resources.GetObject("originButton.Image");
            this.originButton.ImageTransparentColor = Color.Magenta;
            this.originButton.Name = "originButton";
            this.originButton.Size = new Size(23, 22);
            this.originButton.Text = "基准点";
            this.originButton.Click += new EventHandler(this.SetOrigin_Click);
            // 
            // snowDraw
            // 
            this.snowDraw.BackColor = Color.Black;
            this.snowDraw.Dock = DockStyle.Fill;
            this.snowDraw.Location = new Point(0, 25);
            this.snowDraw.Name = "snowDraw";
            this.snowDraw.Size = new Size(1043, 563);
            this.snowDraw.TabIndex = 3;
            // 
            // JCForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1043, 588);
            this.Controls.Add(this.snowDraw);
            this.Controls.Add(this.toolStrip);
            this.Name = "JCForm";
            this.Text = "绘图";
            this.FormClosed += new FormClosedEventHandler(this.JCForm_FormClosed);
            this.Load += new EventHandler(this.JCForm_Load);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
