/*
 * Edits a list of FloorJieTou joint entries as a grid with one row per entry and five columns:
 * type, diameters, length, high length and low length. The constructor that takes a list builds
 * the columns and the right-click menu through Init, then fills one LinkSetRow per entry through
 * SetValue. GetData reads the rows back through GetValue and drops rows that lack a type or
 * diameters. The context menu adds rows with preset values for five joint kinds, or removes the
 * selected row. OnCellEndEdit normalises a cell after each edit: diameters already used by other
 * rows are removed, and length texts are checked or evaluated through Grand.Exp.Eval.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PillarProject
{

    class LinkSetGridView : DataGridView
    {
        #region 成员变量

        /// <summary>
        /// Used only as the column-header style, assigned to ColumnHeadersDefaultCellStyle in Init.
        /// </summary>
        private DataGridViewCellStyle dataGridViewCellStyle;

        /// <summary>
        /// Added in this order in Init, so their indices are 0 to 4; OnCellEndEdit and LinkSetRow
        /// address cells by these indices, not by column name.
        /// </summary>
        private DataGridViewTextBoxColumn 类型;
        private DataGridViewTextBoxColumn 直径;
        private DataGridViewTextBoxColumn 长度;
        private DataGridViewTextBoxColumn 高桩;
        private DataGridViewTextBoxColumn 低桩;

        #endregion

        #region 右键菜单相应
        /// <summary>
        /// Built in InitContextMenu and attached to the grid at the end of Init.
        /// </summary>
        private ContextMenuStrip mRightMenu;
        private ToolStripMenuItem 添加接头ToolStripMenuItem;
        private ToolStripMenuItem 搭接ToolStripMenuItem;
        private ToolStripMenuItem 套筒ToolStripMenuItem;
        private ToolStripMenuItem 对焊ToolStripMenuItem;
        private ToolStripMenuItem 单面焊ToolStripMenuItem;
        private ToolStripMenuItem 双面焊ToolStripMenuItem;
        private ToolStripMenuItem 删除连接ToolStripMenuItem;


        #endregion

        /// <summary>
        /// Handler for the menu's Opening event; it never sets e.Cancel, so the menu opens on every
        /// right-click.
        /// </summary>
        private void RightMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var drt = mRightMenu.SourceControl.Location;
        }

        /// <summary>
        /// Precondition: every ToolStripMenuItem field must already exist, because AddRange stores
        /// the field values; both constructors create them first. The container passed to the
        /// ContextMenuStrip constructor is the one that will own and dispose the menu.
        /// </summary>
        private void InitContextMenu(System.ComponentModel.IContainer container)
        {
            this.mRightMenu = new System.Windows.Forms.ContextMenuStrip(container);
            this.mRightMenu.Opening += new System.ComponentModel.CancelEventHandler(this.RightMenuOpening);
            // The top level holds only two entries; the five joint kinds sit in the submenu under
            // 添加接头.
            this.mRightMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { 添加接头ToolStripMenuItem, 删除连接ToolStripMenuItem });
            this.mRightMenu.Name = "mRightMenu";
            this.mRightMenu.Size = new System.Drawing.Size(125, 48);

            this.添加接头ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { 搭接ToolStripMenuItem, 套筒ToolStripMenuItem, 对焊ToolStripMenuItem, 单面焊ToolStripMenuItem, 双面焊ToolStripMenuItem });
            this.添加接头ToolStripMenuItem.Name = "添加接头ToolStripMenuItem";
            this.添加接头ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.添加接头ToolStripMenuItem.Text = "添加接头";
            // 
            // 搭接ToolStripMenuItem
            // 
            this.搭接ToolStripMenuItem.Name = "搭接ToolStripMenuItem";
            this.搭接ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.搭接ToolStripMenuItem.Text = "搭接";
            // Each of the five joint-kind Click handlers appends one preset row; see the handlers
            // below.
            this.搭接ToolStripMenuItem.Click += new System.EventHandler(this.搭接ToolStripMenuItem_Click);
            // 
            // 套筒ToolStripMenuItem
            // 
            this.套筒ToolStripMenuItem.Name = "套筒ToolStripMenuItem";
            this.套筒ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.套筒ToolStripMenuItem.Text = "套筒";
            this.套筒ToolStripMenuItem.Click += new System.EventHandler(this.套筒ToolStripMenuItem_Click);
            // 
            // 对焊ToolStripMenuItem
            // 
            this.对焊ToolStripMenuItem.Name = "对焊ToolStripMenuItem";
            this.对焊ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.对焊ToolStripMenuItem.Text = "对焊";
            this.对焊ToolStripMenuItem.Click += new System.EventHandler(this.对焊ToolStripMenuItem_Click);
            // 
            // 单面焊ToolStripMenuItem
            // 
            this.单面焊ToolStripMenuItem.Name = "单面焊ToolStripMenuItem";
            this.单面焊ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.单面焊ToolStripMenuItem.Text = "单面焊";
            this.单面焊ToolStripMenuItem.Click += new System.EventHandler(this.单面焊ToolStripMenuItem_Click);
            // 
            // 双面焊ToolStripMenuItem
            // 
            this.双面焊ToolStripMenuItem.Name = "双面焊ToolStripMenuItem";
            this.双面焊ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.双面焊ToolStripMenuItem.Text = "双面焊";
            this.双面焊ToolStripMenuItem.Click += new System.EventHandler(this.双面焊ToolStripMenuItem_Click);
            // 
            // 删除连接ToolStripMenuItem
            // 
            this.删除连接ToolStripMenuItem.Name = "删除连接ToolStripMenuItem";
            this.删除连接ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.删除连接ToolStripMenuItem.Text = "删除连接";
            this.删除连接ToolStripMenuItem.Click += new System.EventHandler(this.删除连接ToolStripMenuItem_Click);

        }

        /// <summary>
        /// Builds the header style, the five columns and the grid settings, then the context menu.
        /// It must run before any row is created, because it installs the LinkSetRow template.
        /// </summary>
        private void Init(System.ComponentModel.IContainer container)
        {

            this.dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            dataGridViewCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;

            this.类型 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.直径 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.长度 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.高桩 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.低桩 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            // 
            // 低桩
            // 
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            // The same style instance is assigned to all five columns, so all their cells are
            // centred.
            this.低桩.DefaultCellStyle = dataGridViewCellStyle5;
            this.低桩.HeaderText = "低桩";
            this.低桩.Name = "低桩";
            this.低桩.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.低桩.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // The column widths add up to 50+140+70+50+50 = 360 pixels, which fits inside the
            // 383-pixel grid width set below.
            this.低桩.Width = 50;
            // 
            // 高桩
            // 
            this.高桩.DefaultCellStyle = dataGridViewCellStyle5;
            this.高桩.HeaderText = "高桩";
            this.高桩.Name = "高桩";
            this.高桩.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.高桩.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.高桩.Width = 50;
            // 
            // 长度
            // 
            this.长度.DefaultCellStyle = dataGridViewCellStyle5;
            this.长度.HeaderText = "长度";
            this.长度.Name = "长度";
            this.长度.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.长度.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.长度.Width = 70;
            // 
            // 直径
            // 
            this.直径.DefaultCellStyle = dataGridViewCellStyle5;
            this.直径.HeaderText = "直径";
            this.直径.Name = "直径";
            this.直径.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.直径.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.直径.Width = 140;
            // 
            // 类型
            // 
            this.类型.DefaultCellStyle = dataGridViewCellStyle5;
            this.类型.HeaderText = "接头类型";
            this.类型.Name = "类型";
            this.类型.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.类型.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.类型.Width = 50;
            // 
            // LinkSetGridView
            // 
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeColumns = false;
            this.AllowUserToResizeRows = false;
            this.BackgroundColor = System.Drawing.SystemColors.Control;
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ColumnHeadersDefaultCellStyle = this.dataGridViewCellStyle;
            this.ColumnHeadersHeight = 30;
            this.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // The array order fixes the column indices: 0 type, 1 diameters, 2 length, 3 high, 4
            // low.
            this.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.类型,
            this.直径,
            this.长度,
            this.高桩,
            this.低桩});
            this.Location = new System.Drawing.Point(6, 20);
            this.MultiSelect = false;
            this.Name = "LinkSetGridView";
            this.RowHeadersVisible = false;
            this.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            // New rows, whether from RowCount or Rows.Add, are cloned from this template, so the
            // casts to LinkSetRow elsewhere depend on it; the height is set after the template is
            // replaced so that it applies to the new template.
            this.RowTemplate = new LinkSetRow();
            this.RowTemplate.Height = 32;
            this.Size = new System.Drawing.Size(383, 194);
            this.TabIndex = 6;


            this.AllowUserToResizeRows = false;
            this.AllowUserToResizeColumns = false;

            InitContextMenu(container);
            // Right-clicking anywhere on the grid now shows mRightMenu.
            this.ContextMenuStrip = this.mRightMenu;

        }

        /// <summary>
        /// Creates only the menu items and never calls Init, so a grid built this way has no
        /// columns, no LinkSetRow template and no context menu.
        /// </summary>
        internal LinkSetGridView()
            : base()
        {
            this.添加接头ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.搭接ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.套筒ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.对焊ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.单面焊ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.双面焊ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除连接ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        }

        /// <summary>
        /// The menu items are created before Init because InitContextMenu wires them into the menu;
        /// Init must in turn run before RowCount is set, so that the rows are LinkSetRow instances.
        /// </summary>
        internal LinkSetGridView(FloorJieTou.List jts, System.ComponentModel.IContainer container)
            : base()
        {
            this.添加接头ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.搭接ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.套筒ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.对焊ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.单面焊ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.双面焊ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除连接ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            Init(container);


            // Creates one template row per entry, then fills each row from the entry at the same
            // index; an empty list gives an empty grid.
            this.RowCount = jts.Count;
            for (int i = 0; i < this.RowCount; ++i)
                (this.Rows[i] as LinkSetRow).SetValue(jts[i]);
        }


        /// <summary>
        /// Clears the caller's list, then appends one entry per row in grid order. Rows whose
        /// GetValue returns null, because they have no type or no parsable diameter, are skipped,
        /// so the list can be shorter than the row count.
        /// </summary>
        internal void GetData(FloorJieTou.List js)
        {
            js.Clear();
            for (int i = 0; i < this.Rows.Count; i++)
            {
                var jt = (this.Rows[i] as LinkSetRow).GetValue();
                if (jt != null)
                    js.Add(jt);
            }
        }

        /// <summary>
        /// Extracts positive integers from free text; any non-digit is a separator. It returns null
        /// for blank text or when no number is found. Digit runs are cut into pieces of at most two
        /// digits: "12,25" gives [12,25], "123" gives [12,3], "1005" gives [10,5], and zero-valued
        /// pieces are dropped, so "100" gives [10]. Leading zeros are skipped ("012" gives 12), and
        /// duplicates are kept. Callers pass Value + "", so str is never null here.
        /// </summary>
        internal static int[] GetDiameters(string str)
        {
            if (str.Trim() == "")
                return null;

            List<int> ls = new List<int>();
            // -1 means "not inside a number"; a value of 0 or more is the piece being accumulated.
            int v = -1;
            // The loop runs one step past the end, and that extra step counts as a separator, so
            // the last number is flushed.
            for (int i = 0; i <= str.Length; ++i)
            {
                if (i < str.Length && Char.IsDigit(str[i]))
                {
                    if (v < 0)
                    {
                        v = str[i] - '0';
                        if (v == 0)
                            v = -1;
                    }
                    else
                    {
                        // A value above 9 already has two digits, so it is emitted and a fresh
                        // piece starts with this digit.
                        if (v > 9)
                        {
                            ls.Add(v);
                            v = 0;
                        }
                        v = v * 10 + (str[i] - '0');
                    }
                }
                else if (v != -1)
                {
                    if (v > 0)
                        ls.Add(v);
                    v = -1;
                }
            }
            if (ls.Count == 0)
                return null;
            return ls.ToArray();
        }
        /// <summary>
        /// Post-processes the edited cell by column index after the base handling; the other
        /// columns are left as typed.
        /// </summary>
        protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
        {
            base.OnCellEndEdit(e);

            // Diameters column: an emptied cell clears the row's diameters. Text with no numbers
            // is left as typed. Otherwise the parsed list is reduced to the values not present in
            // any other row and written back space-separated.
            if (e.ColumnIndex == 1 && !this.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly)
            {
                String diastr = this.Rows[e.RowIndex].Cells[e.ColumnIndex].Value + "";
                if (diastr == "")
                {
                    ((LinkSetRow)this.Rows[e.RowIndex]).Diameters = null;
                    return;
                }

                var ds = LinkSetGridView.GetDiameters(diastr);
                if (ds == null)
                    return;
                var cs = ds.ToList();

                // Example: row 0 holds "12 14" and the user types "14,16" in row 1; 14 is removed
                // and the cell becomes "16". If every value is taken the cell is blanked, and the
                // scan stops early once nothing is left.
                for (int i = 0; i < this.Rows.Count; i++)
                {
                    if (i == e.RowIndex)
                        continue;
                    var xs = LinkSetGridView.GetDiameters(this[1, i].Value + "");

                    if (xs == null)
                        continue;
                    for (int x = cs.Count - 1; x >= 0; x--)
                        for (int s = 0; s < xs.Length; ++s)
                            if (cs[x] == xs[s])
                            {
                                cs.RemoveAt(x);
                                break;
                            }
                    if (cs.Count == 0)
                        break;
                }
                if (cs.Count == 0)
                    this[e.ColumnIndex, e.RowIndex].Value = "";
                else
                    this[e.ColumnIndex, e.RowIndex].Value = String.Join<int>(" ", cs);

            }
            else if (e.ColumnIndex == 2 && !this.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly)
            {
                String diastr = this.Rows[e.RowIndex].Cells[e.ColumnIndex].Value + "";
                // Length column: the text is evaluated with the names lap and weld supplied
                // alongside 18 and 50. Only a zero result blanks it; otherwise the original text
                // is kept, not the number. The LenTxt setter forces "0" and read-only for rows
                // whose Type is below 3.
                int v = (int)Grand.Exp.Eval(diastr, false, "lap", 18, "weld", 50);
                if (v == 0)
                    diastr = "";
                (this.Rows[e.RowIndex] as LinkSetRow).LenTxt = diastr;
            }
            else if (e.ColumnIndex == 3)
            {
                // High and low columns do not check ReadOnly. The text is replaced by the
                // evaluated whole number, or emptied when it evaluates to 0, so a preset formula
                // such as "lap/2" becomes a plain number once it is edited.
                var drt = this.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();

                int v = (int)Grand.Exp.Eval(drt, false, "lap", 18, "weld", 50);
                if (v == 0)
                    drt = "";
                else
                    drt = v.ToString();
                (this.Rows[e.RowIndex] as LinkSetRow).HighLength = drt;
            }
            else if (e.ColumnIndex == 4)
            {
                var drt = this.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();

                int v = (int)Grand.Exp.Eval(drt, false, "lap", 18, "weld", 50);
                if (v == 0)
                    drt = "";
                else
                    drt = v.ToString();
                (this.Rows[e.RowIndex] as LinkSetRow).LowLength = drt;
            }
        }
        #region 右键菜单响应
        private void 搭接ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Lap joint: type 3 keeps the length cell editable and presets both high and low to
            // "lap/2". Preset texts stay unevaluated until the user edits those cells.
            int x = this.Rows.Add();
            var r = (this.Rows[x] as LinkSetRow);
            r.Cells[0].ReadOnly = true;
            r.Type = 3;
            r.Cells[3].Value = "lap/2";
            r.Cells[4].Value = "lap/2";
        }

        private void 套筒ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int x = this.Rows.Add();
            var r = (this.Rows[x] as LinkSetRow);
            r.Cells[0].ReadOnly = true;
            // Type 2 is below 3, so the "T" shown in the read-only length cell is display only;
            // LenTxt returns "" for this row.
            r.Type = 2;
            r.Cells[2].Value = "T";
            r.Cells[2].ReadOnly = true;
            r.Cells[3].Value = "25";
            r.Cells[4].Value = "25";
        }

        private void 对焊ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int x = this.Rows.Add();
            var r = (this.Rows[x] as LinkSetRow);
            r.Cells[0].ReadOnly = true;
            // Type 1 behaves like type 2: "D" is display text only, and the 50 preset values are
            // stored as entered.
            r.Type = 1;
            r.Cells[2].Value = "D";
            r.Cells[2].ReadOnly = true;
            r.Cells[3].Value = "50";
            r.Cells[4].Value = "50";
        }

        private void 单面焊ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int x = this.Rows.Add();
            var r = (this.Rows[x] as LinkSetRow);
            r.Cells[0].ReadOnly = true;
            // Types 4 and 5 keep the length cell editable, like type 3, and preset the high and
            // low cells from the weld name.
            r.Type = 4;
            r.Cells[3].Value = "weld";
            r.Cells[4].Value = "weld";
        }

        private void 双面焊ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int x = this.Rows.Add();
            var r = (this.Rows[x] as LinkSetRow);
            r.Cells[0].ReadOnly = true;
            r.Type = 5;
            r.Cells[3].Value = "weld*2";
            r.Cells[4].Value = "weld*2";
        }

        private void 删除连接ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With MultiSelect off, at most one cell is selected, and its row is removed; nothing
            // happens when no cell is selected.
            if (this.SelectedCells.Count == 0)
                return;
            this.Rows.RemoveAt(this.SelectedCells[0].RowIndex);
        }
        #endregion

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // LinkSetGridView
            // 
            this.RowTemplate.Height = 23;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Gives typed access to the five cells of a row; every value lives in the cell text, so
        /// what the user sees and what GetValue returns come from the same place.
        /// </summary>
        internal class LinkSetRow : DataGridViewRow
        {
            internal int Type
            {
                get
                {
                    // Returns the 1-based position of the cell text in FloorJieTou.TYPES, or 0
                    // when the text is empty or not listed; the first match wins.
                    string x = this.Cells[0].Value + "";
                    for (int i = 0; i < FloorJieTou.TYPES.Length; ++i)
                        if (FloorJieTou.TYPES[i] == x)
                            return i + 1;
                    return 0;
                }
                set
                {
                    // 0 clears the cell. Any other value indexes TYPES[value - 1], so a negative
                    // value or one larger than TYPES.Length throws. For example, Type = 3 writes
                    // TYPES[2], which reads back as 3.
                    if (value == 0)
                    {
                        this.Cells[0].Value = "";
                        return;
                    }
                    this.Cells[0].Value = FloorJieTou.TYPES[value - 1];
                }
            }

            internal int[] Diameters
            {
                get
                {
                    return LinkSetGridView.GetDiameters(this.Cells[1].Value + "");
                }
                set
                {
                    // Null and empty arrays both blank the cell; otherwise {12, 25} is written as
                    // "12 25", which GetDiameters parses back to the same values.
                    if (value == null || value.Length == 0)
                    {
                        this.Cells[1].Value = "";
                        return;
                    }

                    this.Cells[1].Value = String.Join(" ", value);

                }
            }
            internal string LenTxt
            {
                get
                {
                    // Types below 3 (none, 1 and 2) carry no length text: the getter reports ""
                    // and the setter writes "0" and locks the cell, whatever value is passed.
                    if (Type < 3)
                        return "";
                    return this.Cells[2].Value + "";
                }
                set
                {
                    if (Type < 3)
                    {
                        this.Cells[2].Value = "0";
                        this.Cells[2].ReadOnly = true;
                        return;
                    }

                    this.Cells[2].Value = value;
                }
            }
            internal string HighLength
            {
                get
                {
                    return this.Cells[3].Value + "";
                }

                set
                {
                    this.Cells[3].Value = value;
                }
            }
            internal string LowLength
            {
                get
                {
                    return this.Cells[4].Value + "";
                }
                set
                {
                    this.Cells[4].Value = value;
                }
            }

            /// <summary>
            /// Type must be assigned before LenTxt, because the LenTxt setter branches on the
            /// current Type.
            /// </summary>
            internal void SetValue(FloorJieTou jietou)
            {
                this.Cells[0].ReadOnly = true;
                this.Type = jietou.Type;
                this.LenTxt = jietou.mLenTxt;
                this.Diameters = jietou.mDiameters;
                this.HighLength = jietou.mHighLength;
                this.LowLength = jietou.mLowLength;
            }
            internal FloorJieTou GetValue()
            {
                // The entry is filled from the cell texts through the properties above; Type fits
                // in a byte because it is a 1-based TYPES index.
                FloorJieTou jietou = new FloorJieTou();
                jietou.Type = (byte)this.Type;
                jietou.mLenTxt = this.LenTxt;
                jietou.mDiameters = this.Diameters;
                jietou.mHighLength = this.HighLength;
                jietou.mLowLength = this.LowLength;

                // A row without a type or without at least one parsable diameter yields null,
                // which GetData drops; freshly added preset rows stay in this state until
                // diameters are entered.
                if (jietou.Type == 0 || jietou.mDiameters == null)
                    return null;

                return jietou;
            }
        }
    }
}
