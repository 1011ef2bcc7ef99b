using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;

namespace EvroZo {
    /// <summary>
    /// 治具端选择
    /// 从间隔块类型选择开始 
    /// </summary>
    public class SteelEndControl : UserControl {
        /// <summary>
        /// The value being edited, shared by the list, grid, preview and the nested cell helper. It
        /// is replaced with a new instance when a different type is chosen and set to null for
        /// index 0, so the reference passed to the constructor may no longer be the one held here.
        /// </summary>
        public SteelEnd SEnd;

        /// <summary>
        /// Editor service from the second constructor, used only to close the drop-down; it stays
        /// null when the designer constructor is used.
        /// </summary>
        private IWindowsFormsEditorService _edit;
        private IContainer _components;
        /// <summary>
        /// Column 0 shows read-only labels and column 1 shows the editable values of SEnd.
        /// </summary>
        private DataGridView _dataGridView;
        private DataGridViewTextBoxColumn _Column1;
        private DataGridViewTextBoxColumn _Column2;
        private ListBox _listBox;
        private Panel _panel;
        internal TableLayoutPanel _tPanel;
        internal Button _btnOK;
        internal Button _btnCancel;

        private DialogResult _dialog;

        /// <summary>
        /// Set only by the OK and Close handlers, so it stays at the enum default None until one of
        /// them is clicked.
        /// </summary>
        public DialogResult DialogResult { get { return _dialog; } private set { _dialog = value; } }

        /// <summary>
        /// 这个构造仅用于 Visual Studio 设计器
        /// </summary>
        public SteelEndControl() {
            InitializeComponent();
            // Paints everything in WM_PAINT and skips background erasing, which reduces flicker
            // together with the buffered drawing below.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// 这个构造才被实际使用
        /// </summary>
        public SteelEndControl(SteelEnd e, IWindowsFormsEditorService edit) {
            InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // SEnd must be set before SelectedIndex is assigned below, because the change handler
            // reads it to decide whether to keep or replace it and to carry over isUP.
            SEnd = e;
            _edit = edit;

            // 开启未选定项目的枚举后，必须设定ItemHeight
            _listBox.DrawMode = DrawMode.OwnerDrawVariable;
            _listBox.DrawItem += _listBox_DrawItem;
            // Hooked before SelectedIndex is set, so the assignment below fires the handler that
            // builds the grid rows and draws the first preview.
            _listBox.SelectedIndexChanged += _listBox_SelectedIndexChanged;

            // Maps the incoming value's runtime type to its list position; the handler then keeps
            // the same instance because its type already matches.
            if (SEnd is SteelEnd_1) {
                _listBox.SelectedIndex = 1;
            }
            else if (SEnd is SteelEnd_2) {
                _listBox.SelectedIndex = 2;
            }
            else if (SEnd is SteelEnd_3) {
                _listBox.SelectedIndex = 3;
            }
            else if (SEnd is SteelEnd_4) {
                _listBox.SelectedIndex = 4;
            }
            else if (SEnd is SteelEnd_5) {
                _listBox.SelectedIndex = 5;
            }
            else if (SEnd is SteelEnd_6) {
                _listBox.SelectedIndex = 6;
            }
            else if (SEnd is SteelEnd_7) {
                _listBox.SelectedIndex = 7;
            }
            else if (SEnd is SteelEnd_8) {
                _listBox.SelectedIndex = 8;
            }
            else if (SEnd is SteelEnd_9) {
                _listBox.SelectedIndex = 9;
            }
            else if (SEnd is SteelEnd_10) {
                _listBox.SelectedIndex = 10;
            }
            else {
                // Null, or any type not matched above, falls to index 0, which the handler turns
                // into SEnd = null.
                _listBox.SelectedIndex = 0;//没有参数会run出错
            }

            // The remaining handlers are attached only after the initial selection; the first
            // preview comes from the direct Panel_Paint call inside the selection handler.
            _panel.Paint += _panel_Paint;
            _dataGridView.CellEndEdit += _dataGridView_CellEndEdit;
            _panel.MouseDown += _panel_MouseDown;
            _dataGridView.CellPainting += _dataGridView_CellPainting;
            _dataGridView.CellMouseDown += _dataGridView_CellMouseDown;
        }

        private void _listBox_SelectedIndexChanged(object sender, EventArgs e) {
            _dataGridView.RowCount = 0;

            //保留延长标志
            bool isUP = SEnd != null ? SEnd.isUP : false;
            // Each case reuses SEnd when its type already matches, so values entered earlier
            // survive reselecting the same item; otherwise a default instance is created. Types V
            // to X get no rows and so have no editable parameters here.
            switch (_listBox.SelectedIndex) {
                case 0://无端
                    SEnd = null;
                    _dataGridView.RowCount = 0;
                    break;
                case 1:
                    if (!(SEnd is SteelEnd_1))
                        SEnd = new SteelEnd_1();
                    _dataGridView.RowCount = 3;
                    _dataGridView[1, 2].ReadOnly = true;
                    _dataGridView[1, 2].Tag = new SteelEndContent(this);
                    // The label is set here because the label loop below skips read-only rows.
                    _dataGridView[0, 2].Value = "端面类型";
                    break;
                case 2:
                    if (!(SEnd is SteelEnd_2))
                        SEnd = new SteelEnd_2();
                    _dataGridView.RowCount = 3;
                    break;
                case 3:
                    if (!(SEnd is SteelEnd_3))
                        SEnd = new SteelEnd_3();
                    _dataGridView.RowCount = 3;
                    break;
                case 4:
                    if (!(SEnd is SteelEnd_4))
                        SEnd = new SteelEnd_4();
                    _dataGridView.RowCount = 4;
                    break;
                case 5:
                    if (!(SEnd is SteelEnd_5))
                        SEnd = new SteelEnd_5();
                    _dataGridView.RowCount = 0;
                    break;
                case 6:
                    if (!(SEnd is SteelEnd_6))
                        SEnd = new SteelEnd_6();
                    _dataGridView.RowCount = 0;
                    break;
                case 7:
                    if (!(SEnd is SteelEnd_7))
                        SEnd = new SteelEnd_7();
                    _dataGridView.RowCount = 0;
                    break;
                case 8:
                    if (!(SEnd is SteelEnd_8))
                        SEnd = new SteelEnd_8();
                    _dataGridView.RowCount = 0;
                    break;
                case 9:
                    if (!(SEnd is SteelEnd_9))
                        SEnd = new SteelEnd_9();
                    _dataGridView.RowCount = 0;
                    break;
                case 10:
                    if (!(SEnd is SteelEnd_10))
                        SEnd = new SteelEnd_10();
                    _dataGridView.RowCount = 0;
                    break;
            }

            // Copies the flag read before the switch onto the kept or new instance; index 0 leaves
            // SEnd null, so the flag is dropped.
            if(SEnd != null)
                SEnd.isUP = isUP;

            // Labels by row position; at most four rows are ever created, so only the first four
            // entries are used.
            string[] text = new string[] { "R角1", "R角2", "支座高度", "圆轮半径", "厚度",  "支点距离", "总高度"};
            for(int i = 0; i < _dataGridView.RowCount; ++i){
                // Read-only rows are skipped, so type I's custom row 2 keeps its own label and
                // gets no value. SEnd is non-null whenever RowCount is above zero, because index 0
                // is the only case that nulls it and that case creates no rows.
                if (!_dataGridView[1, i].ReadOnly) {
                    _dataGridView[0, i].Value = text[i];
                    _dataGridView[1, i].Value = SEnd.GetValue(i);
                }
            }

            // Redraws the preview for the new type and the carried-over flag.
            Panel_Paint();
        }

        /// <summary>
        /// Draws each list item as a small red sketch of its end shape instead of text. The sketch
        /// goes into an off-screen buffer the size of the item, which is then copied to the list
        /// box.
        /// </summary>
        private void _listBox_DrawItem(object sender, DrawItemEventArgs e) {
            Rectangle rect = new Rectangle(3, e.Bounds.Y, e.Bounds.Width - 5, e.Bounds.Height - 2);

            BufferedGraphicsContext currentContext = BufferedGraphicsManager.Current;
            BufferedGraphics bufferedGraphics = currentContext.Allocate(e.Graphics,e.Bounds);
            Graphics graphics = bufferedGraphics.Graphics;
            graphics.FillRectangle(new SolidBrush(Color.FromArgb(255, 255, 255)), e.Bounds);
            // The highlight is chosen by counting the comma-separated flag names in the state's
            // text: more than three names paints the item amber, otherwise it stays white.
            string[] states = e.State.ToString().Split(',');
            if (states.Length > 3) {
                graphics.FillRectangle(new SolidBrush(Color.FromArgb(229, 195, 101)), e.Bounds);
            }

            int y = e.Bounds.Y;
            int height = e.Bounds.Height;
            Pen pen;
            Font font;
            switch (e.Index) {
                case 0:
                    graphics.DrawLine(Pens.Red, 4, (int)(y + height * .5),
                                                50, (int)(y + height * .5));
                    break;
                case 1:
                    graphics.DrawLine(Pens.Red, 10, y + 4, 10, y + height - 4);
                    graphics.DrawLine(Pens.Red, 10, y + height - 4, 50, y + height - 4);
                    break;
                case 2:
                    graphics.DrawLine(Pens.Red, 4, y + 4, 10, y + 4);
                    graphics.DrawLine(Pens.Red, 10, y + 4, 10, y + height - 4);
                    graphics.DrawLine(Pens.Red, 10, y + height - 4, 50, y + height - 4);
                    break;
                case 3:
                    // The diagonal's run is half the item height minus 4. For a 19-pixel item,
                    // half = 9 and deltaY = 5, so the diagonal goes from (10, y+9) to (15, y+15).
                    int half = height / 2;
                    int deltaY = half - 4;
                    graphics.DrawLine(Pens.Red, 10, y + 1, 10, y + half);
                    graphics.DrawLine(Pens.Red, 10, y + half, 10 + deltaY, y + height - 4);
                    graphics.DrawLine(Pens.Red, 10 + deltaY, y + height - 4, 50, y + height - 4);
                    break;
                case 4:
                    half = height / 2;
                    deltaY = half - 4;
                    graphics.DrawLine(Pens.Red, 4, y + 1, 10, y + 1);
                    graphics.DrawLine(Pens.Red, 10, y + 1, 10, y + half);
                    graphics.DrawLine(Pens.Red, 10, y + half, 10 + deltaY, y + height - 4);
                    graphics.DrawLine(Pens.Red, 10 + deltaY, y + height - 4, 50, y + height - 4);
                    break;
                case 5:
                    graphics.DrawLine(Pens.Red, 4, (int)(y + height * .5),
                                        50, (int)(y + height * .5));
                    graphics.DrawLine(new Pen(Color.Red, 5), 4, (int)(y + height * .5),
                        10, (int)(y + height * .5));
                    break;
                case 6:
                    graphics.DrawLine(Pens.Red, 4, (int)(y + height * .5),
                                        50, (int)(y + height * .5));
                    graphics.DrawLine(Pens.Red, 5, (int)(y + height * .5) + 3, 5, (int)(y + height * .5)-3);
                    graphics.DrawLine(Pens.Red, 8, (int)(y + height * .5) + 3, 8, (int)(y + height * .5) - 3);
                    graphics.DrawLine(Pens.Red, 11, (int)(y + height * .5) + 3, 11, (int)(y + height * .5) - 3);
                    break;
                case 7:
                    graphics.DrawLine(Pens.Red, 4, (int)(y + height * .5),
                                        50, (int)(y + height * .5));
                    graphics.DrawLine(Pens.Red, 2, (int)(y + height * .5) + 3, 8, (int)(y + height * .5)-3);
                    graphics.DrawLine(Pens.Red, 5, (int)(y + height * .5) + 3, 11, (int)(y + height * .5)-3);
                    graphics.DrawLine(Pens.Red, 8, (int)(y + height * .5) + 3, 14, (int)(y + height * .5)-3);
                    break;
                case 8:
                    pen = new Pen(Color.Red, 5);
                    font = new Font("宋体", 9);
                    graphics.DrawLine(Pens.Red, 4, (int)(y + height * .5),
                                        15, (int)(y + height * .5));
                    graphics.DrawLine(pen, 4, (int)(y + height * .5),
                                        10, (int)(y + height * .5));
                    graphics.DrawString("F=1MPa", font, Brushes.Black, 15,y+3);
                    pen.Dispose();
                    font.Dispose();
                    break;
                case 9:
                    pen = new Pen(Color.Red, 2);
                    // The 6×6 arc box is centered at (10, y+12.5). Starting at 90 degrees, the arc
                    // begins at the bottom point (10, y+15.5) where the first line ends. After 135
                    // degrees it ends near (7.86, y+10.4), where the closing diagonal starts.
                    GraphicsPath path = new GraphicsPath();
                    path.AddLine(60, 15.5f + y, 10, 15.5f + y);
                    path.AddArc(new RectangleF(7, 9.5f + y, 6, 6), 90, 135);
                    path.AddLine(7.856f, 10.401f + y, 14.300f, 3.95f + y);
                    // Anti-aliasing is switched on only for the curved paths and reset right after
                    // drawing.
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    graphics.DrawPath(pen, path);
                    graphics.SmoothingMode = SmoothingMode.Default;
                    pen.Dispose();
                    path.Dispose();
                    break;
                case 10:
                    pen = new Pen(Color.Red, 2);
                    // The 10×10 arc runs 180 degrees from the bottom point (10, y+14.5) round the
                    // left side to the top point (10, y+4.5), joining the long bottom line to the
                    // short top leg.
                    path = new GraphicsPath();
                    path.AddLine(60, 14.5f + y, 10, 14.5f + y);
                    path.AddArc(new RectangleF(5, 4.5f + y, 10, 10), 90, 180);
                    path.AddLine(20, 4.5f + y, 10, 4.5f + y);
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    graphics.DrawPath(pen, path);
                    graphics.SmoothingMode = SmoothingMode.Default;
                    pen.Dispose();
                    path.Dispose();
                    break;
            }

            // Copies the finished buffer to the list box in one step, then releases it.
            bufferedGraphics.Render(e.Graphics);
            bufferedGraphics.Dispose();

        }

        /// <summary>
        /// Paint events share one drawing routine with the selection, edit and click handlers.
        /// </summary>
        private void _panel_Paint(object sender, PaintEventArgs e) {
            Panel_Paint();
        }

        /// <summary>
        /// 用BufferedGraphics重绘，否则会有抖动
        /// </summary>
        private void Panel_Paint() {
            // Draws through CreateGraphics instead of a PaintEventArgs, so it can be called right
            // after any state change and not only from a paint event.
            Graphics graphics = _panel.CreateGraphics();

            Rectangle rect = _panel.ClientRectangle;
            
            BufferedGraphicsContext currentContext = BufferedGraphicsManager.Current;
            // Everything is drawn into a buffer the size of the client area and shown by one
            // Render call at the end.
            BufferedGraphics bufferedGraphics = currentContext.Allocate(graphics, _panel.ClientRectangle);
            Graphics g = bufferedGraphics.Graphics;

            g.FillRectangle(new SolidBrush(Color.FromArgb(255, 255, 255)), _panel.ClientRectangle);

            // With no end, the preview is a plain red line from x 100 to x 50 at y 50.
            if (SEnd == null) {
                g.DrawLine(new Pen(Color.Red, 2), new Point(100, 50), new Point(50, 50));
            }
            else if (SEnd is SteelEnd_1) {
                if (((SteelEnd_1)SEnd).Angle == 90) {
                    if (SEnd.isUP)
                        g.DrawImage(Properties.Resources._11, _panel.ClientRectangle);
                    else
                        g.DrawImage(Properties.Resources._12, _panel.ClientRectangle);
                }
                else {
                    if (SEnd.isUP)
                        g.DrawImage(Properties.Resources._13, _panel.ClientRectangle);
                    else
                        g.DrawImage(Properties.Resources._14, _panel.ClientRectangle);
                }

            }
            else if (SEnd is SteelEnd_2) {
                if (((SteelEnd_2)SEnd).Angle == 90) {
                    if (SEnd.isUP) {
                        if (((SteelEnd_2)SEnd).isFan)
                            g.DrawImage(Properties.Resources._21, _panel.ClientRectangle);
                        else
                            g.DrawImage(Properties.Resources._22, _panel.ClientRectangle);
                    }
                    else {
                        if (((SteelEnd_2)SEnd).isFan)
                            g.DrawImage(Properties.Resources._23, _panel.ClientRectangle);
                        else
                            g.DrawImage(Properties.Resources._24, _panel.ClientRectangle);
                    }
                }
                else {
                    if (SEnd.isUP)
                        g.DrawImage(Properties.Resources._25, _panel.ClientRectangle);
                    else
                        g.DrawImage(Properties.Resources._26, _panel.ClientRectangle);
                }
            }
            else if (SEnd is SteelEnd_3) {
                if (SEnd.isUP)
                    g.DrawImage(Properties.Resources._31, _panel.ClientRectangle);
                else
                    g.DrawImage(Properties.Resources._32, _panel.ClientRectangle);
            }
            else if (SEnd is SteelEnd_4) {
                if (SEnd.isUP) {
                    if (((SteelEnd_4)SEnd).isFan)
                        g.DrawImage(Properties.Resources._41, _panel.ClientRectangle);
                    else
                        g.DrawImage(Properties.Resources._42, _panel.ClientRectangle);
                }
                else {
                    if (((SteelEnd_4)SEnd).isFan)
                        g.DrawImage(Properties.Resources._43, _panel.ClientRectangle);
                    else
                        g.DrawImage(Properties.Resources._44, _panel.ClientRectangle);
                }
            }
            else if (SEnd is SteelEnd_5) {
                // Types V to VIII use fixed coordinates, so these sketches do not follow the panel
                // size.
                g.DrawLine(new Pen(Color.Red, 2), new Point(100, 50), new Point(50, 50));
                g.DrawLine(new Pen(Color.Red, 10), new Point(60, 50), new Point(50, 50));
            }
            else if (SEnd is SteelEnd_6) {
                g.DrawLine(new Pen(Color.Red, 2), new Point(100, 50), new Point(50, 50));
                g.DrawLine(new Pen(Color.Red, 2), new Point(52, 45), new Point(52, 55));
                g.DrawLine(new Pen(Color.Red, 2), new Point(57, 45), new Point(57, 55));
                g.DrawLine(new Pen(Color.Red, 2), new Point(62, 45), new Point(62, 55));
            }
            else if (SEnd is SteelEnd_7) {
                g.DrawLine(new Pen(Color.Red, 2), new Point(100, 50), new Point(50, 50));
                g.DrawLine(new Pen(Color.Red, 2), new Point(59, 45), new Point(49, 55));
                g.DrawLine(new Pen(Color.Red, 2), new Point(64, 45), new Point(54, 55));
                g.DrawLine(new Pen(Color.Red, 2), new Point(69, 45), new Point(59, 55));
            }
            else if (SEnd is SteelEnd_8) {
                g.DrawLine(new Pen(Color.Red, 2), new Point(100, 50), new Point(50, 50));
                g.DrawLine(new Pen(Color.Red, 10), new Point(60, 50), new Point(50, 50));
                g.DrawString("F=1MPa", new Font("宋体", 9), Brushes.Black, new PointF(40, 60));
            }
            else if (SEnd is SteelEnd_9) {
                // Integer division sets the path offset: an 80-pixel panel gives y = 30, putting
                // the path midline y+9.5 near the panel middle. The down variant mirrors the up
                // one about y+9.5; for example, the diagonal tip at y+3.95 becomes y+15.05 and the
                // line at y+15.5 becomes y+3.5.
                float y = (_panel.Height / 2) - 10;
                Pen pen = new Pen(Color.Red, 2);
                GraphicsPath path = new GraphicsPath();
                if (SEnd.isUP) {
                    path.AddLine(60, 15.5f + y, 10, 15.5f + y);
                    path.AddArc(new RectangleF(7, 9.5f + y, 6, 6), 90, 135);
                    path.AddLine(7.856f, 10.401f + y, 14.300f, 3.95f + y); 
                }
                else {
                    path.AddLine(14.300f, 15.05f + y, 7.856f, 8.599f + y);
                    path.AddArc(new RectangleF(7, 3.5f + y, 6, 6), 135, 135);
                    path.AddLine(10, 3.5f + y, 60, 3.5f + y);
                }
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.DrawPath(pen, path);
                g.SmoothingMode = SmoothingMode.Default;
                pen.Dispose();
                path.Dispose();
            }
            else if (SEnd is SteelEnd_10) {
                // Same offset as type IX. The down variant keeps the arc unchanged and swaps the
                // legs: the short leg moves to the bottom and the long one to the top.
                float y = (_panel.Height / 2) - 10;
                Pen pen = new Pen(Color.Red, 2);
                GraphicsPath path = new GraphicsPath();
                if (SEnd.isUP) {
                    path.AddLine(60, 14.5f + y, 10, 14.5f + y);
                    path.AddArc(new RectangleF(5, 4.5f + y, 10, 10), 90, 180);
                    path.AddLine(20, 4.5f + y, 10, 4.5f + y);
                }
                else {
                    path.AddLine(10, 14.5f + y, 20, 14.5f + y);
                    path.AddArc(new RectangleF(5, 4.5f + y, 10, 10), 90, 180);
                    path.AddLine(10, 4.5f + y, 60, 4.5f + y);
                }
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.DrawPath(pen, path);
                g.SmoothingMode = SmoothingMode.Default;
                pen.Dispose();
                path.Dispose();
            }

            bufferedGraphics.Render(graphics);
            bufferedGraphics.Dispose();
        }

        /// <summary>
        /// Sends an edited value to SEnd and replaces the cell text with what SEnd reports back.
        /// Rows 0 and 1 both reach ReceiveInput with index 0 and are told apart by an extra H: row
        /// 0 sends "dH" plus the text and row 1 sends "d" plus the text. Row 2 uses index 1 and row
        /// 3 uses index 2.
        /// </summary>
        private void _dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            //修改第1列，即数据列。第0列是文本列，不作响应。
            if (e.ColumnIndex == 0) return;
            if (_dataGridView[e.ColumnIndex, e.RowIndex].Value is DBNull) return;//Run时调试出错，供初始化空参数用
            // Edited cells hold strings, and this cast relies on that.
            string text = (string)_dataGridView[e.ColumnIndex, e.RowIndex].Value;

            // row is only the index passed to ReceiveInput; the write-back below still uses
            // e.RowIndex, the same index the selection handler passed to GetValue.
            int row = e.RowIndex;
            if (e.RowIndex == 0) {
                text = "H" + text;//厚度
                row = 1;//改为1
            }
            //这块文件里表明的行坐标1开始， datagridview是从0开始
            SEnd.ReceiveInput("d" + text, row - 1);
            //重新设置筛选过的数据
            _dataGridView[e.ColumnIndex, e.RowIndex].Value = SEnd.GetValue(e.RowIndex);

            // Redraws the preview after the value changes.
            Panel_Paint();
        }

        /// <summary>
        /// Any click on the preview flips SEnd.isUP and redraws; with no end selected, the click
        /// only moves focus to the panel.
        /// </summary>
        private void _panel_MouseDown(object sender, MouseEventArgs e) {
            _panel.Focus();
            if (SEnd != null) {
                SEnd.isUP = !SEnd.isUP;
                Panel_Paint();
            }
        }

        /// <summary>
        /// Records OK and closes the drop-down through the editor service; the result stays
        /// readable through DialogResult afterwards.
        /// </summary>
        private void _btnOK_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.OK;
            _edit.CloseDropDown();
        }

        /// <summary>
        /// Close records Cancel in the same way.
        /// </summary>
        private void _btnCancel_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
            _edit.CloseDropDown();
        }

        /// <summary>
        /// Only the value column can be owner-drawn: a cell whose Tag implements IDataGridViewPaint
        /// draws itself, and all other cells use default painting.
        /// </summary>
        private void _dataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e) {
            if (e.ColumnIndex != 1)
                return;
            var cell = _dataGridView[e.ColumnIndex, e.RowIndex];
            if (cell.Tag != null && cell.Tag is IDataGridViewPaint) {
                (cell.Tag as IDataGridViewPaint).Paint(sender, e);
            }
        }

        private void _dataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e) {
            var cell = _dataGridView[e.ColumnIndex, e.RowIndex];
            if (cell.Tag != null && cell.Tag is IDataGridViewPaint) {
                (cell.Tag as IDataGridViewPaint).MouseDown(sender, e);
            }
        }

        private class SteelEndContent : IDataGridViewPaint {
            private SteelEndControl _SteelEndControl;

            public SteelEndContent(SteelEndControl owner) {
                _SteelEndControl = owner;
            }

            public void Paint(object sender, DataGridViewCellPaintingEventArgs arg) {
                SteelEnd_1 se1 = (SteelEnd_1)_SteelEndControl.SEnd;
                Rectangle r = arg.CellBounds;
                // Example: a 121-pixel cell gives step 30, so the slots start at 0, 30, 60 and 90,
                // and the last one is 31 wide.
                int step = r.Width / 4;

                //背景画白色
                arg.Graphics.FillRectangle(Brushes.White, arg.CellBounds);

                // Half-transparent blue laid over the slot whose position equals EndType.
                Brush bg = new SolidBrush(Color.FromArgb(100, Color.Blue));
                using (Pen pen = new Pen((sender as DataGridView).GridColor)) {
                    int x = r.X;
                    Rectangle r2 = new Rectangle(x, r.Y, step, r.Height);
                    using (StringFormat format = new StringFormat()) {
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Center;
                        // Slot 0 has no image; drawing an empty string leaves it blank, and that
                        // slot stands for EndType 0.
                        arg.Graphics.DrawString("", (sender as DataGridView).DefaultCellStyle.Font, Brushes.Black, r2, format);
                    }
                    if (se1.EndType == 0) {
                        arg.Graphics.FillRectangle(bg, r2);
                    }

                    x += step;
                    var r3 = new Rectangle(x, r.Y, step, r.Height);
                    // Slots 1 to 3 each take a 23×23 piece of one strip image: slot 1 the piece at
                    // x 23, slot 2 the piece at x 46, slot 3 the piece at x 0.
                    arg.Graphics.DrawImage(Properties.Resources._1_01, r3,
                                            new Rectangle(23, 0, 23, 23), GraphicsUnit.Pixel);
                    if (se1.EndType == 1) {
                        arg.Graphics.FillRectangle(bg, r3);
                    }
                    // Separator between slots, drawn after the image so the image cannot cover it.
                    arg.Graphics.DrawLine(pen, x, r.Top, x, r.Bottom - 1);

                    x += step;
                    var r4 = new Rectangle(x, r.Y, step, r.Height);
                    arg.Graphics.DrawImage(Properties.Resources._1_01, r4,
                                            new Rectangle(46, 0, 23, 23), GraphicsUnit.Pixel);
                    if (se1.EndType == 2) {
                        arg.Graphics.FillRectangle(bg, r4);
                    }
                    arg.Graphics.DrawLine(pen, x, r.Top, x, r.Bottom - 1);

                    x += step;
                    var r5 = new Rectangle(x, r.Y, r.Width - 3 * step, r.Height);
                    arg.Graphics.DrawImage(Properties.Resources._1_01, r5,
                                            new Rectangle(0, 0, 23, 23), GraphicsUnit.Pixel);
                    if (se1.EndType == 3) {
                        arg.Graphics.FillRectangle(bg, r5);
                    }

                    //再次绘制边线，图片要是跨越格的话，需要再次绘制
                    arg.Graphics.DrawLine(pen, x, r.Top, x, r.Bottom - 1);

                    //再次绘制下边线
                    arg.Graphics.DrawLine(pen, arg.CellBounds.Left, arg.CellBounds.Bottom - 1,
                                                arg.CellBounds.Right - 1, arg.CellBounds.Bottom - 1);
                    //再次绘制右边线
                    arg.Graphics.DrawLine(pen, arg.CellBounds.Right - 1, arg.CellBounds.Top,
                        arg.CellBounds.Right - 1, arg.CellBounds.Bottom - 1);

                }
                bg.Dispose();
                // Marks the cell as painted so the grid skips its own drawing of it.
                arg.Handled = true;
            }

            /// <summary>
            /// Left clicks set EndType from the slot under the pointer. e.Location is relative to
            /// the cell, so the slots start at x 0 here rather than at the cell's X as in Paint.
            /// </summary>
            public void MouseDown(object sender, DataGridViewCellMouseEventArgs e) {
                DataGridView dgv = (DataGridView)sender;
                SteelEnd_1 se1 = (SteelEnd_1)_SteelEndControl.SEnd;

                if (e.Button == MouseButtons.Left) {
                    Rectangle rect = dgv.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                    int step = rect.Width / 4;
                    int x = 0;
                    Rectangle r1 = new Rectangle(x, 0, step, rect.Height);
                    if (r1.Contains(e.Location)) {
                        se1.EndType = 0;
                        return;
                    }
                    x += step;
                    Rectangle r2 = new Rectangle(x, 0, step, rect.Height);
                    if (r2.Contains(e.Location)) {
                        se1.EndType = 1;
                        return;
                    }
                    x += step;
                    Rectangle r3 = new Rectangle(x, 0, step, rect.Height);
                    if (r3.Contains(e.Location)) {
                        se1.EndType = 2;
                        return;
                    }
                    x += step;
                    Rectangle r4 = new Rectangle(x, 0, rect.Width - 3 * step, rect.Height);
                    if (r4.Contains(e.Location)) {
                        se1.EndType = 3;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Contract for cell Tags that draw their own cell and handle clicks on it.
        /// </summary>
        private interface IDataGridViewPaint {
            void Paint(object sender, DataGridViewCellPaintingEventArgs arg);
            void MouseDown(object sender, DataGridViewCellMouseEventArgs e);
        }

        #region IDispose
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            // Only the designer components in _components are released here; child controls are
            // disposed by the base class.
            if (disposing && (_components != null)) {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout: the 80×80 preview at the top left, the type list to its right, and the
        /// two-column grid below with the read-only label column at 20 percent width. OK and Close
        /// sit in a two-column table at the bottom.
        /// </summary>
        private void InitializeComponent() {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this._dataGridView = new System.Windows.Forms.DataGridView();
            this._Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._listBox = new System.Windows.Forms.ListBox();
            this._panel = new System.Windows.Forms.Panel();
            this._tPanel = new System.Windows.Forms.TableLayoutPanel();
            this._btnOK = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).BeginInit();
            this._tPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _dataGridView
            // 
            this._dataGridView.AllowUserToAddRows = false;
            this._dataGridView.AllowUserToDeleteRows = false;
            this._dataGridView.AllowUserToResizeColumns = false;
            this._dataGridView.AllowUserToResizeRows = false;
            this._dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._dataGridView.BackgroundColor = System.Drawing.Color.White;
            this._dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGridView.ColumnHeadersVisible = false;
            this._dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._Column1,
            this._Column2});
            this._dataGridView.Location = new System.Drawing.Point(0, 83);
            this._dataGridView.MultiSelect = false;
            this._dataGridView.Name = "_dataGridView";
            this._dataGridView.RowHeadersVisible = false;
            this._dataGridView.RowTemplate.Height = 23;
            this._dataGridView.ShowCellToolTips = false;
            this._dataGridView.Size = new System.Drawing.Size(151, 101);
            this._dataGridView.TabIndex = 7;
            // 
            // _Column1
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this._Column1.DefaultCellStyle = dataGridViewCellStyle1;
            this._Column1.FillWeight = 20F;
            this._Column1.HeaderText = "Column1";
            this._Column1.MaxInputLength = 4;
            this._Column1.Name = "_Column1";
            this._Column1.ReadOnly = true;
            this._Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _Column2
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this._Column2.DefaultCellStyle = dataGridViewCellStyle2;
            this._Column2.FillWeight = 80F;
            this._Column2.HeaderText = "Column2";
            this._Column2.Name = "_Column2";
            this._Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _listBox
            // 
            this._listBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this._listBox.FormattingEnabled = true;
            this._listBox.ItemHeight = 19;
            this._listBox.Items.AddRange(new object[] {
            "无端",
            "端型Ⅰ",
            "端型Ⅱ",
            "端型Ⅲ",
            "端型Ⅳ",
            "端型Ⅴ",
            "端型Ⅵ",
            "端型Ⅶ",
            "端型Ⅷ",
            "端型Ⅸ",
            "端型Ⅹ"});
            this._listBox.Location = new System.Drawing.Point(84, 1);
            this._listBox.Name = "_listBox";
            this._listBox.Size = new System.Drawing.Size(67, 80);
            this._listBox.TabIndex = 6;
            // 
            // _panel
            // 
            this._panel.BackColor = System.Drawing.Color.White;
            this._panel.Location = new System.Drawing.Point(1, 1);
            this._panel.Name = "_panel";
            this._panel.Size = new System.Drawing.Size(80, 80);
            this._panel.TabIndex = 5;
            // 
            // _tPanel
            // 
            this._tPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._tPanel.ColumnCount = 2;
            this._tPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tPanel.Controls.Add(this._btnOK, 0, 0);
            this._tPanel.Controls.Add(this._btnCancel, 1, 0);
            this._tPanel.Location = new System.Drawing.Point(3, 190);
            this._tPanel.Name = "_tPanel";
            this._tPanel.RowCount = 1;
            this._tPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tPanel.Size = new System.Drawing.Size(146, 27);
            this._tPanel.TabIndex = 8;
            // 
            // _btnOK
            // 
            this._btnOK.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._btnOK.Location = new System.Drawing.Point(3, 3);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(67, 21);
            this._btnOK.TabIndex = 0;
            this._btnOK.Text = "确定";
            this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(76, 3);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(67, 21);
            this._btnCancel.TabIndex = 1;
            this._btnCancel.Text = "关闭";
            this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
            // 
            // SteelEndControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tPanel);
            this.Controls.Add(this._dataGridView);
            this.Controls.Add(this._listBox);
            this.Controls.Add(this._panel);
            this.Name = "SteelEndControl";
            this.Size = new System.Drawing.Size(152, 222);
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).EndInit();
            this._tPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
