/*
 * Builds and maintains a general-purpose table grid on top of the Dgv base class. It wires its own
 * edit, paint, scroll and key handlers, builds columns from the shared columnProps list, and
 * restores per-row height, colour and hiding from a serialized RowProp kept in each row's
 * ColumnRowProp cell. Before output it walks the rows to renumber them, compute weights and ask
 * the user about suspicious rows. Zoom is applied by scaling the stored base sizes by fZoom.
 * Static fields such as columnProps, rowProp and hanglie_r/hanglie_g are shared by every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NPOI.POIFS.Storage;
using System.Speech.Synthesis;
using System.Dynamic;
using System.Text.RegularExpressions;
namespace Etable
{
    /// <summary>
    /// 通用表格
    /// </summary>
    public partial class DgvGJ : Dgv
    {      
        /// <summary>
        /// Single-string callback type used by onSetCommand; SetCommand raises it only when a
        /// handler is attached.
        /// </summary>
        public delegate void onSetDataTableEventHandler(string xx);
        public event onSetDataTableEventHandler onSetCommand;
        public static string dgvPath = "";
        public E_Table e_Table = new E_Table();
        TextBox textBox1 = new System.Windows.Forms.TextBox();
        /// <summary>
        /// Static and shared by all grids; must be filled before CreateTable, which pairs
        /// columnProps[n] with Columns[n] by index.
        /// </summary>
        public static List<ColumnProp> columnProps;//表结构
        /// <summary>
        /// Static scratch object that SetRowHeight, SetRowStyle and ShowZoom each overwrite with
        /// the row they are processing.
        /// </summary>
        protected static RowProp rowProp;//行格式
        public Stack stackTemp0 = new Stack();
        Stack stackTemp1 = new Stack();
        private object[] stageTemp0 = null;//临时的
        int editIndex = -1;
        int scrollVerticalPos = 0;//记录垂直滚动条位置
        int scrollHorizonPos = 0;//记录水平滚动条位置
        int selectRow;//第一个选择行
        int rowHeadersWidth;//表头序号列宽度
        /// <summary>
        /// Sum of visible column widths; CreateTable adds to it and ShowZoom recomputes it at the
        /// current zoom.
        /// </summary>
        int width2 = 0;//所有列长
        protected static Pen pen;
        string ridgeName;//当前正在编辑的值
        DrawShape.JTU jtu = null;//用于获取 脚托数
        /// <summary>
        /// Static two-character values set by either SetLR overload; the string overload only sets
        /// them when the slice is all digits.
        /// </summary>
        static string hanglie_r; //表格行列号 灰色字体
        static string hanglie_g; //表格行列号 灰色字体
        HiMet hiMet = new HiMet();
        /// <summary>
        /// 表格切换到绘图
        /// </summary>
        public DrawShape.DelToTable DelToTable1 = null;
        /// <summary>
        /// 记录界面编号和内部编号
        /// </summary>
        public static System.Collections.IList inout_arrL;
        /// <summary>
        /// 编制修订记录
        /// </summary>
        public static int rev_int = 0;
        /// <summary>
        /// Applies base styling only; no columns exist until CreateTable runs. The event hookups
        /// make this class handle its own editing, painting and scrolling.
        /// </summary>
        public DgvGJ()
        {
            CreateTable正常();
            CellPainting += Dgv_CellPainting;
            CellValueChanged += Dgv_CellValueChanged;
            CellBeginEdit += Dgv_CellBeginEdit;
            RowEnter += Dgv_RowEnter;
            Scroll += Dgv_Scroll;
            RowHeightChanged += Dgv_RowHeightChanged;
            ColumnWidthChanged += DgvGJ_ColumnWidthChanged;
            CellMouseDown += Dgv_CellMouseDown;
            KeyDown += new System.Windows.Forms.KeyEventHandler(this.Dgv_KeyDown);
            Ctm1.ItemClicked += Ctm_ItemClicked;
            // The borderless textBox1 is hosted inside the grid and starts hidden; it is shown as
            // an in-place editor, with its key, validation and text-change handlers attached here.
            this.Controls.Add(textBox1);
            textBox1.Visible = false;
            textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox1.BackColor = System.Drawing.Color.CornflowerBlue;
            textBox1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.tex_PreviewKeyDown);
            textBox1.Validating += new System.ComponentModel.CancelEventHandler(this.tex_Validating);
            textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // Exposes ToDgv through a delegate so drawing code can pass control back to the table.
            DelToTable1 = new DrawShape.DelToTable(this.ToDgv);
        }
        public void SetCommand(string xx)
        {
            if (onSetCommand != null)
                onSetCommand(xx);
        }
        #region 初始化表--------
        /// <summary>
        /// Sets grid-wide appearance and behaviour; column-specific fonts and widths come later
        /// from columnProps.
        /// </summary>
        void CreateTable正常()
        {
            ImeMode = ImeMode.NoControl;
            Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            AllowUserToAddRows = true;//可添加行
            AllowUserToOrderColumns = true;//可拖动列
            AllowUserToDeleteRows = true;//可删除
            // ReadOnly must stay false at grid level; per-column ReadOnly is applied in
            // CreateTable.
            ReadOnly = false;//否则不能通过代码编辑
            AllowUserToResizeRows = true;//可编辑行高
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            AutoGenerateColumns = true;
            AllowUserToOrderColumns = true; //列可调顺序
            EnableHeadersVisualStyles = true;//列表题的样式可单独设置
            ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;//列头 显示凸起
            ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
            ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            BackgroundColor = System.Drawing.SystemColors.Window; //单元格背景颜色
            GridColor = System.Drawing.SystemColors.ControlDark;

            DefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            DefaultCellStyle.SelectionBackColor = System.Drawing.Color.PaleGreen;
            DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            DefaultCellStyle.Font = new System.Drawing.Font("CELL_FONT_NAME", 12F);//单元格 font
            DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            MultiSelect = true;
            ShowCellToolTips = false;
            RowHeadersVisible = true;
            RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;//行头（序号列）
            RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;//行表头宽禁止调整
            // These 60 and 45 pixel sizes are the unzoomed bases that ShowZoom multiplies by
            // fZoom.
            RowHeadersWidth = 60;
            RowTemplate.Height = 45;
        }
        /// <summary>
        /// 创建列
        /// </summary>
        public void CreateTable()
        {
            // Clears isUpdate while columns are built; CreateTable does not set it back itself,
            // though ShowZoom does when it runs.
            isUpdate = false;
            for (int n = 0; n < columnProps.Count; n++)
            {
                DataGridViewTextBoxColumn dgv_column = new DataGridViewTextBoxColumn();
                dgv_column.Name = columnProps[n].Name;
                if(Table.setup.English)
                    dgv_column.HeaderText = columnProps[n].Text2;
                else
                    dgv_column.HeaderText = columnProps[n].Text;
                // Each column is added before its width and style are set, so Columns[n] always
                // refers to the column just created from columnProps[n].
                Columns.Add(dgv_column);
                Columns[n].Width = columnProps[n].Width;
                Columns[n].Visible = NumToBool(columnProps[n].Visible);
                if (Columns[n].Visible)
                    width2 += columnProps[n].Width;
                Columns[n].DefaultCellStyle.Font = columnProps[n].font;
                Columns[n].ReadOnly = columnProps[n].ReadOnly;
                Columns[n].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            // DisplayIndex is assigned in a second pass, after every column exists, because a
            // display index can point past columns not yet added.
            for (int n = 0; n < columnProps.Count; n++)
                Columns[n].DisplayIndex = columnProps[n].DisplayIndex;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            ColumnHeadersHeight = 45;
            ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("HEADER_FONT_NAME", 10.5F, System.Drawing.FontStyle.Regular);
            // Fixed highlighting for specific Table.table columns; these indexes must exist among
            // the columns just created.
            Columns[Table.table.ColumnJianghao].DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(250, 255, 180);//浅黄
            Columns[Table.table.Count_rebar1].DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(250, 250, 250);
            Columns[Table.table.ColumnProcess].DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            Columns[Table.table.ColumnNote].DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            // Every parenthesised part of the note header is replaced by the current unit, e.g.
            // "x(abc)" with unit 毫米 becomes "x(毫米)".
            Columns[Table.table.ColumnNote].HeaderText = System.Text.RegularExpressions.Regex.Replace(Columns[Table.table.ColumnNote].HeaderText, @"\(.*?\)", "(" + Table.setup.LengthUnit + ")");
            // When the view is already zoomed, new columns are rescaled immediately so they match
            // the existing zoom.
            if (fZoom > 1)
                ShowZoom();
        }
        //设置袋子起乱码文件名
        public static void SetLR(string s)
        {
            // Strings of 55 characters or fewer are ignored and leave hanglie_r and hanglie_g
            // unchanged.
            if (s.Length > 55)
            {
                // The character at index 6 gives an offset count num; values below 2 stop
                // processing.
                int num = TextToInt(s.Substring(6, 1));
                if (num < 2)
                    return;
                // A string is built from Start.set.Sid via HiMet.Tran32to16 and reordered as chars
                // 11 onward, then 8–10, 0–2 and 3–7, then lower-cased; it needs at least 17
                // characters for the next Substring.
                string ss = HiMet.Tran32to16(Start.set.Sid);
                ss = string.Join("", new string[] { ss.Substring(11), ss.Substring(8, 3), ss.Substring(0, 3), ss.Substring(3, 5) });
                ss = ss.ToLower();
                // Removes the 16 characters starting at index 1 of that built string from s, so
                // the offsets below are taken on the shortened text.
                s = s.Replace(ss.Substring(1, 16), "");
                // Takes two characters at 7+num; with num 3 that is index 10. Any non-digit in the
                // pair leaves hanglie_r unchanged.
                if (!Regex.IsMatch(s.Substring(1 + 6 + num, 2), "[^0-9]"))//数字
                    hanglie_r = s.Substring(1 + 6 + num, 2);
                // The second pair sits at 9+2·num, e.g. index 15 when num is 3.
                if (!Regex.IsMatch(s.Substring(1 + 6 + num * 2 + 2, 2), @"[^0-9]"))
                    hanglie_g = s.Substring(1 + 6 + num * 2 + 2, 2);
            }           
        }
        /// <summary>
        /// 设置行高
        /// </summary>
        /// <param name="row1"></param>
        /// <param name="row2"></param>
        public void SetRowHeight(int row1, int row2)
        {            
            // Tracks whether any row in the range was hidden, so the show-hidden check box is
            // displayed once after the loop.
            bool hide = false;
            for (int n = row1; n <= row2; n++)
            {
                // row2 may exceed the last row; the loop just stops at Rows.Count.
                if (n >= Rows.Count)
                    break;
                // Only rows whose ColumnRowProp cell holds a byte array carry saved row properties. Every
                // other row is sized by the height band check below.
                if (this[Table.table.ColumnRowProp, n].Value is byte[])  //rowProp
                {
                    // RowProp.Read parses the stored bytes together with the header value.
                    rowProp = RowProp.Read((byte[])this[Table.table.ColumnRowProp, n].Value, Rows[n].HeaderCell.Value);
                    // Only stored heights from 30 to 935 are used; with fZoom 1.5 a stored 40
                    // becomes about 60. Others fall back to the setup default.
                    if (rowProp.RowH > 29 && rowProp.RowH < 936)
                        Rows[n].Height = fZoom > 1? Round(rowProp.RowH * fZoom, 1) : rowProp.RowH;
                    else
                        Rows[n].Height = fZoom > 1 ? Round(Table.setup.RowHeight * fZoom, 1) : Table.setup.RowHeight;
                    // An empty Color string means no custom background; otherwise it is an HTML
                    // colour string.
                    if(rowProp.Color.Length>1)
                        Rows[n].DefaultCellStyle.BackColor = System.Drawing.ColorTranslator.FromHtml(rowProp.Color);
                    if (rowProp.Hide)
                    {
                        Rows[n].Visible = false;
                        hide = true;
                    }
                }
                else if (Rows[n].Height > 45 * fZoom || Rows[n].Height < 30 * fZoom)
                    Rows[n].Height = fZoom > 1 ? Round(Table.setup.RowHeight * fZoom, 1) : Table.setup.RowHeight;
            }
            // The check box is placed at a fixed spot and checked to show that hidden rows exist.
            if (hide)
            {
                checkBox1.Location = new System.Drawing.Point(25, 15);
                checkBox1.Checked = true;
                checkBox1.Show();
            }
        }
        /// <summary>
        /// 设置行样式
        /// </summary>
        /// <param name="row"></param>
        /// <param name="xuanxiang"></param>
        /// <param name="value"></param>
        public void SetRowStyle(int row, string xuanxiang, object value)
        {
            // Starts from a default RowProp when the row has no stored bytes, so any option
            // creates properties for that row.
            rowProp = new RowProp();
            if (this[Table.table.ColumnRowProp, row].Value is byte[])
                rowProp = RowProp.Read((byte[])this[Table.table.ColumnRowProp, row].Value, Rows[row].HeaderCell.Value);
            // The option strings must match exactly; an unknown option still writes the unchanged
            // props back.
            if (xuanxiang == "切换背景颜色")
            {
                // Reads the row's current back colour, so the caller sets the colour before
                // calling; matching the grid background clears the stored colour.
                if (Rows[row].DefaultCellStyle.BackColor == BackgroundColor)
                    rowProp.Color = "";
                else
                    rowProp.Color = System.Drawing.ColorTranslator.ToHtml(Rows[row].DefaultCellStyle.BackColor);
            }
            else if (xuanxiang == "行换片备用")
            {
                // Acts as a toggle: any positive value clears to 0, otherwise value is parsed as
                // an integer.
                if (rowProp.Brackets > 0)
                    rowProp.Brackets = 0;
                else
                    rowProp.Brackets = TextToInt(value);
            }
            else if (xuanxiang == "单行高度")
            {
                // Height is stored unzoomed, dividing by fZoom, so SetRowHeight can scale it back;
                // 90 at fZoom 1.5 stores about 60.
                rowProp.RowH = fZoom > 1 ? Round(Rows[row].Height / fZoom, 1) : Rows[row].Height;
            }
            else if (xuanxiang == "段落")
            {
                rowProp.RowH = fZoom > 1 ? Round(Rows[row].Height / fZoom, 1) : Rows[row].Height;
                rowProp.Merge = true;
                rowProp.Classify = 3; //段落文本
            }
            else if (xuanxiang == "多行")
            {
                rowProp.Merge = true;
                rowProp.Classify = 2;
                // value must be a boxed int here; a direct cast of any other type throws.
                rowProp.FontSize = (int)value;
                rowProp.FontAlign = Table.setup.FontAlign;
                this[Table.table.ColumnShape, row].Value = "备注";
            }
            else if (xuanxiang == "隐藏行")
            {
                rowProp.Hide = true;
            }
            else if (xuanxiang == "显示隐藏行")
            {
                rowProp.Hide = false;
            }
            // The props are always serialized back into the cell, even when nothing changed.
            this[Table.table.ColumnRowProp, row].Value = rowProp.Save();
        }
        /// <summary>
        /// 更新序号
        /// </summary>
        public void UpdateIndex()
        {
            // Unlike Number_Weight, this loop also reaches the last row. Example: rows text,
            // blank, text get headers "1", "", "2".
            int ii = 0;
            // Only rows with text in ColumnMember are counted, so numbers skip blank rows and those
            // rows get an empty header.
            for (int n = 0; n < RowCount; n++)
            {
                if (this[Table.table.ColumnMember, n].Value != null && this[Table.table.ColumnMember, n].Value.ToString().Length > 0)
                {
                    ii++;
                    Rows[n].HeaderCell.Value = ii.ToString();
                }
                else
                    Rows[n].HeaderCell.Value = "";
            }
        }
        /// <summary>
        /// 修改序号
        /// </summary>
        public bool Number_Weight()
        {
            // isUpdate stays false after this method; it is not restored here.
            isUpdate = false;
            // empty ends true only when no data row has text in ColumnJianghao; the flag is passed
            // to every WeightCompute call.
            bool empty = true;
            int index = 1;
            // Loops stop at RowCount-1, skipping the last row, which is the add-new row when
            // AllowUserToAddRows is set.
            for (int n = 0; n < RowCount - 1; n++)
            {
                if (this[Table.table.ColumnJianghao, n].Value != null && this[Table.table.ColumnJianghao, n].Value.ToString().Length > 0)
                {
                    empty = false;
                    break;
                }
            }
            for (int n = 0; n < RowCount - 1; n++)
            {
                // Only rows whose ColumnPart text is longer than one character are numbered and
                // checked.
                if ((((this[Table.table.ColumnPart, n].Value == null ? "" : this[Table.table.ColumnPart, n].Value.ToString()).Length > 1)))
                {
                    // The header gets the current number before validation, so a row flagged by a
                    // prompt still shows a number.
                    string s = index.ToString();
                    Rows[n].HeaderCell.Value = s;
                    // index only advances for rows with a non-empty ColumnShape; a row with an
                    // empty shape shares its number with the next counted row.
                    string xinghao = this[Table.table.ColumnShape, n].Value == null ? "" : this[Table.table.ColumnShape, n].Value.ToString();
                    if (xinghao.Length > 0)
                    {
                        if (((this[Table.table.Count_rebar1, n].Value == null ? "" : this[Table.table.Count_rebar1, n].Value.ToString()).Length > 0))
                        {
                            if (Table.setup.OverlengthMarkColor)
                            {
                                // Rows whose ColumnMark is "r" skip the overlength check.
                                if ((this[Table.table.ColumnMark, n].Value == null ? "" : this[Table.table.ColumnMark, n].Value.ToString()) != "r" && (this[Table.table.ColumnSection, n].Value == null ? "" : this[Table.table.ColumnSection, n].Value.ToString()).Length > 0)
                                {
                                    // Section text drops its first character before ParseSizes,
                                    // which must return at least two sizes.
                                    int length = MaxLength(xinghao);
                                    int[] sy = ParseSizes(((this[Table.table.ColumnSection, n].Value == null ? "" : this[Table.table.ColumnSection, n].Value.ToString())).Substring(1));
                                    // A row is flagged when the shape length exceeds the larger
                                    // size plus 80: sizes 300 and 500 flag a length of 600 but not
                                    // 570.
                                    if (length > System.Math.Max(sy[0], sy[1]) + 80)
                                    {
                                        Rows[n].DefaultCellStyle.BackColor = System.Drawing.Color.LightPink;
                                        // AskContinued returning 0 (No) aborts with false; 2
                                        // (Cancel) stops the scan and still returns true; 1
                                        // continues.
                                        int hh = AskContinued(n, "第" + s + "行 型号长度超过尺寸");
                                        if (hh == 0)
                                            return false;
                                        else if (hh == 2)
                                            break;
                                    }
                                }
                            }
                            // Weight is computed for every row that passes or is allowed past the
                            // length check, including pink-marked rows when the user continues.
                            WeightCompute(n, empty);// 重量计算
                        }
                        else
                        {
                            int hh = AskContinued(n, "第" + s + "行 型号大于但是排筋数为空");
                            if (hh == 0)
                                return false;
                            else if (hh == 2)
                                break;
                        }
                        index++;
                    }
                    else
                    {
                        int hh = AskContinued(n, "第" + s + "行 型号格式不能识别");
                        if (hh == 0)
                            return false;
                        else if (hh == 2)
                            break;
                    }
                }
            }
            return true;
        }
        int AskContinued(int a, string s)
        {
            // Scrolls the offending row to the top before asking, so the user sees it.
            FirstDisplayedScrollingRowIndex = a;
            // Maps the buttons to 0 for No, 1 for Yes and 2 for Cancel.
            DialogResult dr = MessageBox.Show(s + "，是否继续处理下面的行，点取消可退出。", "提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
            if (dr == DialogResult.No)
                return 0;
            else if (dr == DialogResult.Yes)
                return 1;
            else
                return 2;
        }
        /// <summary>
        /// 打印前选择检查
        /// </summary>
        /// <returns></returns>
        public bool PrintCheckData()
        {
            // Becomes false only on Cancel or an exception; pressing No stops the scan but returns
            // true.
            bool sss = true;
            for (int n = 0; n < RowCount - 1; n++)
            {
                // Hidden rows are not checked.
                if (!Rows[n].Visible)
                    continue;
                try
                {
                    int type1 = TextToInt(this[Table.table.ColumnXingh, n].Value);//直径
                    int type2 = TextToInt(this[Table.table.Count_rebar1, n].Value);//根数
                    double type4 = TextToNum(this[Table.table.ColumnLength, n].Value);//长度
                    // Only rows with positive diameter and length and a non-zero count are
                    // checked.
                    if (type1 > 0 && type2 != 0 && type4 > 0)
                    {
                        int index;
                        // The diameter picks the count limit: below BigRebarMinDiam uses
                        // SmallRebarMaxCount, otherwise BigRebarMaxCount.
                        if (type1 < Table.setup.BigRebarMinDiam)
                            index = Table.setup.SmallRebarMaxCount;
                        else
                            index = Table.setup.BigRebarMaxCount;
                        if (type2 > index)
                        {
                            FirstDisplayedScrollingRowIndex = n;
                            DialogResult dr = MessageBox.Show("第" + Rows[n].HeaderCell.Value + "行根数设置超过常规设计（在参数表设置），点击【是】，自动添加辅助行，点击【取消】不能处理，点击【否】不处理继续输出：", "提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
                            if (dr == DialogResult.Yes)
                            {
                            }
                            else
                            {
                                if (dr == DialogResult.Cancel)
                                    sss = false;
                                break;
                            }
                        }
                        else if (type1 >= Table.setup.BigRebarMinDiam)
                        {
                            // The minimum-length check is reached only for large diameters whose
                            // count is within the limit; length is converted to millimetres when
                            // another unit is set.
                            if (Table.setup.LengthUnit != "毫米")
                                type4 = type4 * Table.setup.Coefficient;//700x0.739=517.3<800
                            if (type4 > 0 && type4 < Table.setup.BigRebarMinLength)
                            {
                                FirstDisplayedScrollingRowIndex = n;
                                DialogResult dr = MessageBox.Show("第" + Rows[n].HeaderCell.Value + "行直径大于等于（在参数表设置）但长度小于（在参数表设置），点击【是】，自动添加辅助行，点击【取消】不能处理，点击【否】不处理继续输出：", "提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
                                if (dr == DialogResult.Yes)
                                {
                                }
                                else
                                {
                                    if (dr == DialogResult.Cancel)
                                        sss = false;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception while reading a row stops the scan, shows the row and method
                    // name, and makes the method return false.
                    FirstDisplayedScrollingRowIndex = n;
                    MessageBox.Show("第" + Rows[n].HeaderCell.Value + "行可能存在数据问题" + e.Message + " 未知错误" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                    sss = false;
                    break;
                }
            }
            return sss;
        }
        /// <summary>
        /// 按下  放大 缩小
        /// </summary>
        public void ShowZoom()
        {
            // isUpdate is held false while sizes change and set true at the end.
            isUpdate = false;
            ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("HEADER_FONT_NAME", 10.5F * fZoom);
            ColumnHeadersHeight = Round(45 * fZoom, 1);
            RowHeadersWidth = Round(60 * fZoom, 1);
            RowTemplate.Height = Round(45 * fZoom, 1);            
            width2 = 0;
            // Hidden columns keep their width and font; width2 counts only visible ones at the
            // zoomed width.
            for (int n = 0; n < columnProps.Count; n++)
            {
                if (Columns[n].Visible)
                {
                    Columns[n].Width = Round(columnProps[n].Width * fZoom, 1);
                    width2 += Columns[n].Width;
                    Columns[n].DefaultCellStyle.Font = new System.Drawing.Font(columnProps[n].font.Name, columnProps[n].font.Size * fZoom);
                }
            }
            for (int n = 0; n < RowCount; n++)
            {
                // A row with stored props but RowH of 29 or less keeps this unscaled 45.
                int h = 45;
                if (this[Table.table.ColumnRowProp, n].Value is byte[])
                {
                    rowProp = RowProp.Read((byte[])this[Table.table.ColumnRowProp, n].Value, Rows[n].HeaderCell.Value);
                    // Paragraph rows (Classify 3) keep their stored height unscaled; others are
                    // multiplied by fZoom. No upper height limit is applied here.
                    if (rowProp.RowH > 29)
                        h = Round(rowProp.RowH * (rowProp.Classify == 3 ? 1 : fZoom), 1);
                }
                else
                    h = Round(Table.setup.RowHeight * fZoom, 1);
                // Rows without stored props use the setup height times fZoom.
                Rows[n].Height = h;
            }
            isUpdate = true;
        }

        /// <summary>
        /// 选择数据区域
        /// </summary>
        public static void SetLR()
        {
            // Fills hanglie_r and hanglie_g with the two-character slices at indexes 1 and 4 of
            // this literal, replacing any values set by the string overload.
            string s = "68026302";
            hanglie_r = s.Substring(1, 2);
            hanglie_g = s.Substring(4, 2);
        }
        #endregion
    }
}
