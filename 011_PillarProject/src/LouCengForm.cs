/*
 * Provides a dialog for editing a table of four text columns, filled from horizontal text picked
 * in a CAD drawing and returned to a caller through the onMaxForm event. Either static _ReadTable
 * overload groups the picked texts into ROW lists by vertical overlap, picks a title row, maps
 * every other row onto the title's columns by horizontal overlap, and stores the result in the
 * static DataRows list. The constructor copies DataRows into the grid, so a read has to come
 * before the form is built. Every cell edit reruns CheckBGAO, which fixes up and colours the
 * cells. Pressing the OK button closes the form only when that check passes, and closing then
 * raises onMaxForm with the grid and both combo box choices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PillarProject
{
    public class LouCengForm : Form
    {
        /// <summary>
        /// Signature of the onMaxForm event, which receives the finished grid and two strings taken
        /// from the combo boxes.
        /// </summary>
        public delegate void onMaxFormEventHandler(DataGridView dgv1, string[] kzt);

        public delegate void DwgDataEventHandler(DataGridView dgv1);
        /// <summary>
        /// Filled by the static _ReadTable methods and read by the constructor. Each entry holds
        /// one text per title column, and its index 1 is the sort key.
        /// </summary>
        private static List<string[]> DataRows = new List<string[]>();
        /// <summary>
        /// Supplies the default for column 3 when a stored row has no text there.
        /// </summary>
        private ReadDwg mDwgForm;

        private LouCengForm.onMaxFormEventHandler maxFormHandler;

        private LouCengForm.DwgDataEventHandler dwgDataHandler;

        /// <summary>
        /// Guard for CheckBGAO. It is cleared while that method writes cells, so the
        /// CellValueChanged events those writes raise return at once instead of running the check
        /// again.
        /// </summary>
        private bool check = true;

        /// <summary>
        /// Set only by a successful OK click. FormClosing treats a non-null value as the sign that
        /// onMaxForm should be raised.
        /// </summary>
        private DataGridView dgv0;

        private IContainer components;

        private Button buttonYes;

        internal Label Label56;

        internal Label Label58;

        internal ComboBox ComboBox_tong;

        internal ComboBox ComboBox_kz;

        /// <summary>
        /// True while the pointer is close enough to the selected cell's lower right corner to
        /// start a drag-fill.
        /// </summary>
        private bool isFill = false;

        private ContextMenuStrip contextMenuStrip1;

        private ToolStripMenuItem 插入行ToolStripMenuItem;

        private ToolStripMenuItem 删除行ToolStripMenuItem;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;

        /// <summary>
        /// Both accessors retry Delegate.Combine or Delegate.Remove with
        /// Interlocked.CompareExchange until no other thread has replaced the handler field between
        /// the read and the write.
        /// </summary>
        public event LouCengForm.onMaxFormEventHandler onMaxForm
        {
            add
            {
                LouCengForm.onMaxFormEventHandler onMaxFormEventHandler = this.maxFormHandler;
                LouCengForm.onMaxFormEventHandler onMaxFormEventHandler2;
                do
                {
                    onMaxFormEventHandler2 = onMaxFormEventHandler;
                    LouCengForm.onMaxFormEventHandler value2 = (LouCengForm.onMaxFormEventHandler)Delegate.Combine(onMaxFormEventHandler2, value);
                    onMaxFormEventHandler = System.Threading.Interlocked.CompareExchange<LouCengForm.onMaxFormEventHandler>(ref this.maxFormHandler, value2, onMaxFormEventHandler2);
                }
                while (onMaxFormEventHandler != onMaxFormEventHandler2);
            }
            remove
            {
                LouCengForm.onMaxFormEventHandler onMaxFormEventHandler = this.maxFormHandler;
                LouCengForm.onMaxFormEventHandler onMaxFormEventHandler2;
                do
                {
                    onMaxFormEventHandler2 = onMaxFormEventHandler;
                    LouCengForm.onMaxFormEventHandler value2 = (LouCengForm.onMaxFormEventHandler)Delegate.Remove(onMaxFormEventHandler2, value);
                    onMaxFormEventHandler = System.Threading.Interlocked.CompareExchange<LouCengForm.onMaxFormEventHandler>(ref this.maxFormHandler, value2, onMaxFormEventHandler2);
                }
                while (onMaxFormEventHandler != onMaxFormEventHandler2);
            }
        }

        public event LouCengForm.DwgDataEventHandler readDwg
        {
            add
            {
                LouCengForm.DwgDataEventHandler dwgDataEventHandler = this.dwgDataHandler;
                LouCengForm.DwgDataEventHandler dwgDataEventHandler2;
                do
                {
                    dwgDataEventHandler2 = dwgDataEventHandler;
                    LouCengForm.DwgDataEventHandler value2 = (LouCengForm.DwgDataEventHandler)Delegate.Combine(dwgDataEventHandler2, value);
                    dwgDataEventHandler = System.Threading.Interlocked.CompareExchange<LouCengForm.DwgDataEventHandler>(ref this.dwgDataHandler, value2, dwgDataEventHandler2);
                }
                while (dwgDataEventHandler != dwgDataEventHandler2);
            }
            remove
            {
                LouCengForm.DwgDataEventHandler dwgDataEventHandler = this.dwgDataHandler;
                LouCengForm.DwgDataEventHandler dwgDataEventHandler2;
                do
                {
                    dwgDataEventHandler2 = dwgDataEventHandler;
                    LouCengForm.DwgDataEventHandler value2 = (LouCengForm.DwgDataEventHandler)Delegate.Remove(dwgDataEventHandler2, value);
                    dwgDataEventHandler = System.Threading.Interlocked.CompareExchange<LouCengForm.DwgDataEventHandler>(ref this.dwgDataHandler, value2, dwgDataEventHandler2);
                }
                while (dwgDataEventHandler != dwgDataEventHandler2);
            }
        }

        /// <summary>
        /// Refills the grid from DataRows and copies columns 0 to 2 as they are. Column 3 is taken
        /// from the entry only when it exists and is not empty, and otherwise from ConcreteString.
        /// Both combo boxes start at their first item.
        /// </summary>
        public LouCengForm(ReadDwg dwgForm)
        {
            this.check = true;
            this.InitializeComponent();
            this.mDwgForm = dwgForm;
            this.ComboBox_kz.SelectedIndex = 0;
            this.ComboBox_tong.SelectedIndex = 0;
            this.dataGridView1.MouseMove += new MouseEventHandler(this.dgvTY2_MouseMove);
            this.dataGridView1.MouseUp += new MouseEventHandler(this.dgvTY2_MouseUp);
            this.dataGridView1.Rows.Clear();
            if (LouCengForm.DataRows.Count > 0)
            {
                // Adds every row in one call so the loop below can write into cells by index.
                this.dataGridView1.Rows.Add(LouCengForm.DataRows.Count);
            }
            for (int i = 0; i < LouCengForm.DataRows.Count; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    this.dataGridView1[j, i].Value = LouCengForm.DataRows[i][j];
                }
                if (LouCengForm.DataRows[i].Length > 3 && LouCengForm.DataRows[i][3] != "")
                {
                    this.dataGridView1[3, i].Value = LouCengForm.DataRows[i][3];
                }
                else
                {
                    this.dataGridView1[3, i].Value = this.mDwgForm.gridView.ConcreteString;
                }
            }
        }

        /// <summary>
        /// Drag-fill detection. It applies only when exactly one cell in column 2 or later is
        /// selected and the pointer is less than 10 px across and 7 px down from that cell's lower
        /// right corner. For example, with the corner at (200, 46), a pointer at (195, 41) arms the
        /// fill and one at (188, 41) does not.
        /// </summary>
        private void dgvTY2_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.dataGridView1.SelectedCells.Count == 1)
            {
                int rowIndex = this.dataGridView1.SelectedCells[0].RowIndex;
                int columnIndex = this.dataGridView1.SelectedCells[0].ColumnIndex;
                if (columnIndex >= 2)
                {
                    Rectangle cellDisplayRectangle = this.dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false);
                    int num = cellDisplayRectangle.X + cellDisplayRectangle.Width;
                    int num2 = cellDisplayRectangle.Y + cellDisplayRectangle.Height;
                    if (Math.Abs(e.X - num) < 10 && Math.Abs(e.Y - num2) < 7)
                    {
                        this.dataGridView1.Cursor = Cursors.Cross;
                        this.isFill = true;
                    }
                    else
                    {
                        this.dataGridView1.Cursor = Cursors.Default;
                        this.isFill = false;
                    }
                }
            }
        }

        /// <summary>
        /// Completes a drag-fill by copying the value of the cell at the end of SelectedCells into
        /// every other selected cell. A single selected cell just resets the cursor.
        /// </summary>
        private void dgvTY2_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.isFill)
            {
                if (this.dataGridView1.SelectedCells.Count > 1)
                {
                    int count = this.dataGridView1.SelectedCells.Count;
                    for (int i = 0; i < count - 1; i++)
                    {
                        this.dataGridView1.SelectedCells[i].Value = this.dataGridView1.SelectedCells[count - 1].Value;
                    }
                }
                this.dataGridView1.Cursor = Cursors.Default;
                this.isFill = false;
            }
        }

        /// <summary>
        /// An s of 1 minimizes the CAD window, -1 maximizes it, and any other value leaves it
        /// alone. Errors from the CAD call are ignored.
        /// </summary>
        public void SetWindow(Grand.CAD.AcadApption app, int s)
        {
            try
            {
                if (s == 1)
                {
                    app.WindowState = Grand.CAD.AcWindowState.acMin;
                }
                else
                {
                    if (s == -1)
                    {
                        app.WindowState = Grand.CAD.AcWindowState.acMax;
                    }
                }
            }
            catch
            {
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
        }

        /// <summary>
        /// Returns true if any cell failed to parse, and false when every cell passed. With the
        /// guard cleared it returns true, and with no rows it returns false. The rows are walked
        /// from the last row up to the first.
        /// </summary>
        private bool CheckBGAO()
        {
            bool flag = !this.check;
            bool result;
            if (flag)
            {
                result = true;
            }
            else
            {
                if (this.dataGridView1.RowCount == 0)
                {
                    result = false;
                }
                else
                {
                    this.check = false;
                    float out_ = 0f;
                    bool flag3 = false;
                    bool result2 = false;
                    // Column 1 is worked out bottom-up. The first parsable column 1 value becomes
                    // the base in out_, and every row above it is overwritten with the running
                    // total. Each row's column 2 then adds num times num2. For example, if the
                    // base is 0.5 and column 2 parses to 3.3 and 2, the next row up shows 7.1.
                    for (int i = this.dataGridView1.RowCount - 1; i >= 0; i--)
                    {
                        if (Convert.ToString(this.dataGridView1[0, i].Value).Trim() == "")
                        {
                            this.dataGridView1[0, i].Value = "CONCRETE";
                        }
                        string text = Convert.ToString(this.dataGridView1[3, i].Value).Trim().ToUpper();
                        // Column 3 keeps only text that contains POUR, stored in upper case.
                        // Anything else is cleared.
                        if (text.Contains("POUR"))
                        {
                            this.dataGridView1[3, i].Value = text;
                        }
                        else
                        {
                            this.dataGridView1[3, i].Value = "";
                        }
                        if (!flag3)
                        {
                            // Until a base is found, a row whose column 1 is null is skipped
                            // without being marked. A row that fails to parse is shaded MistyRose
                            // and the next row up is tried.
                            if (this.dataGridView1[1, i].Value != null)
                            {
                                string value = Convert.ToString(this.dataGridView1[1, i].Value);
                                bool setBG = Engineering.GetSetBG(ref value, ref out_);
                                if (setBG)
                                {
                                    this.dataGridView1[1, i].Value = value;
                                    flag3 = true;
                                    this.dataGridView1[1, i].Style.BackColor = Color.GreenYellow;
                                }
                                else
                                {
                                    this.dataGridView1[1, i].Style.BackColor = Color.MistyRose;
                                    result2 = true;
                                }
                            }
                        }
                        else
                        {
                            this.dataGridView1[1, i].Value = out_.ToString();
                            this.dataGridView1[1, i].Style.BackColor = Color.White;
                        }
                        // These are the defaults handed to GetSetCG through ref.
                        float num = 3f;
                        float num2 = 1f;
                        string value2 = Convert.ToString(this.dataGridView1[2, i].Value);
                        bool setCG = Engineering.GetSetCG(ref value2, ref num, ref num2);
                        if (setCG)
                        {
                            this.dataGridView1[2, i].Style.BackColor = Color.White;
                            this.dataGridView1[2, i].Value = value2;
                        }
                        else
                        {
                            this.dataGridView1[2, i].Style.BackColor = Color.MistyRose;
                            result2 = true;
                        }
                        out_ += num * num2;
                        // Rounding to two decimals after each step stops float drift from building
                        // up across many rows.
                        out_ = (float)Math.Round((double)out_, 2);
                    }
                    this.check = true;
                    result = result2;
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the same check as dataGridView1_CellValueChanged.
        /// </summary>
        private void dgv1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            this.CheckBGAO();
        }

        /// <summary>
        /// Checks run in order: the grid must have rows, both combo boxes must have a selection,
        /// and CheckBGAO must report no failed cell. Only then is dgv0 set and the form closed with
        /// OK, and each failure shows its own message.
        /// </summary>
        private void buttonYes_Click(object sender, EventArgs e)
        {
            if (this.dataGridView1.Rows.Count == 0)
            {
                MessageBox.Show(ProtectedStrings.StringTable.Get(15292));
            }
            else
            {
                if (this.ComboBox_kz.SelectedIndex == -1 || this.ComboBox_tong.SelectedIndex == -1)
                {
                    MessageBox.Show(ProtectedStrings.StringTable.Get(15310));
                }
                else
                {
                    if (!this.CheckBGAO())
                    {
                        this.dgv0 = this.dataGridView1;
                        this.DialogResult = DialogResult.OK;
                        base.Close();
                    }
                    else
                    {
                        MessageBox.Show(ProtectedStrings.StringTable.Get(15340));
                    }
                }
            }
        }

        /// <summary>
        /// Raises onMaxForm only after a successful OK click. kzt[0] is the one-based ComboBox_kz
        /// index as text, so index 2 gives "3", and kzt[1] is the text of the ComboBox_tong item.
        /// </summary>
        private void Form楼层表_FormClosing(object sender, FormClosingEventArgs e)
        {
            string[] kzt = new string[]
			{
				"",
				""
			};
            if (this.dgv0 != null)
            {
                kzt[0] = Convert.ToString(this.ComboBox_kz.SelectedIndex + 1);
                kzt[1] = this.ComboBox_tong.SelectedItem.ToString();
            }
            if (this.dgv0 != null)
            {
                this.maxFormHandler.Invoke(this.dgv0, kzt);
            }
        }

        private void dgv1_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.contextMenuStrip1.Show(Control.MousePosition);
            }
        }

        /// <summary>
        /// Inserts as many blank rows as there are selected rows, placed at the topmost selected
        /// index. For example, with rows 4 and 6 selected, two rows go in at index 4 and push the
        /// old row 4 down to 6.
        /// </summary>
        private void 插入行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<int> list = new List<int>();
            for (int i = 0; i < this.dataGridView1.SelectedRows.Count; i++)
            {
                list.Add(this.dataGridView1.SelectedRows[i].Index);
            }
            list.Sort();
            if (list.Count > 0)
            {
                this.dataGridView1.Rows.Insert(list[0], this.dataGridView1.SelectedRows.Count);
            }
            list.Clear();
        }

        /// <summary>
        /// Removes each selected row. Any exception raised during removal is shown as a message
        /// box.
        /// </summary>
        private void 删除行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (DataGridViewRow dataGridViewRow in this.dataGridView1.SelectedRows)
                {
                    this.dataGridView1.Rows.Remove(dataGridViewRow);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            this.CheckBGAO();
        }

        /// <summary>
        /// A right click on a row header opens the insert and delete menu at the pointer.
        /// </summary>
        private void dataGridView1_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.contextMenuStrip1.Show(Control.MousePosition);
            }
        }

        /// <summary>
        /// Reads a table through the Snow editor. DataRows is cleared first, so a cancelled pick
        /// leaves it empty. The message to the ReadDwg form is posted only when the pick succeeds
        /// and either returns nothing or yields at least one data row.
        /// </summary>
        internal static void _ReadTable(Snow.Editor e)
        {
            List<LouCengForm.ROW> ts = new List<LouCengForm.ROW>();
            // Puts a text into the first existing ROW that accepts it, and otherwise starts a new
            // ROW with it.
            Action<LouCengForm.TEXT> action = delegate(LouCengForm.TEXT tt)
            {
                foreach (LouCengForm.ROW current in ts)
                {
                    bool pushed = current.Push(tt);
                    if (pushed)
                    {
                        return;
                    }
                }
                ts.Add(new LouCengForm.ROW(tt));
            };
            LouCengForm.DataRows.Clear();
            Snow.PromptEntitySResult promptEntitySResult = e.SelectEntityS(ProtectedStrings.StringTable.Get(15378), (Snow.Entity p) => p as Snow.IText != null);
            bool isok = promptEntitySResult.Status == Snow.PromptStatus.OK;
            if (!isok)
            {
                return;
            }
            if (promptEntitySResult.Value.Length > 0)
            {
                Player.Play(ProtectedStrings.StringTable.Get(15392));
                for (int i = 0; i < promptEntitySResult.Value.Length; i++)
                {
                    Snow.IText iText = promptEntitySResult.Value[i] as Snow.IText;
                    // Only texts with an angle under 0.01 are used, so rotated labels never join a
                    // row.
                    if (Math.Abs(iText.Angle) < 0.01)
                    {
                        action(new LouCengForm.TEXT(iText));
                    }
                }
                // Rows are sorted by ascending Y. Scanning from the end therefore selects the
                // title row with the largest Y.
                ts.Sort((LouCengForm.ROW a, LouCengForm.ROW b) => a.Y.CompareTo(b.Y));
                LouCengForm.ROW row = null;
                for (int j = ts.Count - 1; j >= 0; j--)
                {
                    if (ts[j].IsTitle())
                    {
                        row = ts[j];
                        break;
                    }
                }
                if (row == null)
                {
                    return;
                }
                // After DealTitle the title must still have three columns, because the constructor
                // reads indices 0 to 2 of every entry.
                row.DealTitle();
                if (row.Count < 3)
                {
                    return;
                }
                for (int k = 0; k < ts.Count; k++)
                {
                    // Other title rows and rows with fewer than three texts are skipped.
                    if (ts[k] != row && ts[k].Count >= 3 && !ts[k].IsTitle())
                    {
                        string[] duiYingString = row.GetDuiYingString(ts[k]);
                        LouCengForm.DataRows.Add(duiYingString);
                    }
                }
                if (LouCengForm.DataRows.Count < 1)
                {
                    return;
                }
                // Sorts the rows by the numeric value of column 1, largest first.
                LouCengForm.DataRows.Sort((string[] a, string[] b) => Grand.Text.Val(b[1]).CompareTo(Grand.Text.Val(a[1])));
            }
            Grand.API.PostMessage(ReadDwg.ReadDwgForm.Handle, 1025, 1, 0);
        }

        /// <summary>
        /// Reads a table from a CAD application reached through Connect. It always returns an empty
        /// string, and results go only into DataRows.
        /// </summary>
        internal static string _ReadTable(IntPtr Handle)
        {
            LouCengForm.DataRows.Clear();
            string text = "";
            Grand.CAD.AcadApption acadApption = Grand.CAD.AcadApption.Connect();
            bool flag = acadApption == null;
            string result;
            if (flag)
            {
                result = text;
            }
            else
            {
                Grand.CAD.AcadDocument activeDocument = acadApption.ActiveDocument;
                if (activeDocument == null)
                {
                    result = text;
                }
                else
                {
                    Grand.CAD.AcadUtility utility = activeDocument.Utility;
                    if (utility == null)
                    {
                        result = text;
                    }
                    else
                    {
                        // The CAD window is brought forward for the pick, then the window behind
                        // Handle is brought back.
                        acadApption.ForegroundWindow();
                        Grand.CAD.AcadSelectionSet acadSelectionSet = LouCengForm.mySelectionSets(utility, "");
                        Grand.API.SetForegroundWindow(Handle.ToInt32());
                        if (acadSelectionSet.Count > 0)
                        {
                            Player.Play(ProtectedStrings.StringTable.Get(15404));
                            List<LouCengForm.ROW> ts = new List<LouCengForm.ROW>();
                            Action<LouCengForm.TEXT> action = delegate(LouCengForm.TEXT tt)
                            {
                                foreach (LouCengForm.ROW current in ts)
                                {
                                    bool pushed = current.Push(tt);
                                    if (pushed)
                                    {
                                        return;
                                    }
                                }
                                ts.Add(new LouCengForm.ROW(tt));
                            };
                            for (int i = 0; i < acadSelectionSet.Count; i++)
                            {
                                Grand.CAD.AcadEntity acadEntity = acadSelectionSet[i];
                                // Only texts whose rotation is exactly zero are used.
                                if (acadEntity.Rotation == 0.0)
                                {
                                    action(new LouCengForm.TEXT(acadEntity));
                                }
                            }
                            ts.Sort((LouCengForm.ROW a, LouCengForm.ROW b) => a.Y.CompareTo(b.Y));
                            LouCengForm.ROW row = null;
                            // This loop does not stop early, so it ends holding the title row with
                            // the smallest Y. No DealTitle is applied, and other title rows with
                            // three or more texts are mapped like data rows.
                            for (int j = ts.Count - 1; j >= 0; j--)
                            {
                                if (ts[j].IsTitle())
                                {
                                    row = ts[j];
                                }
                            }
                            int k = 0;
                            while (k < ts.Count)
                            {
                                if (row != null && ts[k] != row)
                                {
                                    if (ts[k].Count >= 3)
                                    {
                                        string[] duiYingString = row.GetDuiYingString(ts[k]);
                                        LouCengForm.DataRows.Add(duiYingString);
                                    }
                                }
                                k++;
                            }
                            LouCengForm.DataRows.Sort((string[] a, string[] b) => Grand.Text.Val(b[1]).CompareTo(Grand.Text.Val(a[1])));
                        }
                        result = text;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The filter keeps only entities whose type code 0 equals TEXT.
        /// </summary>
        private static Grand.CAD.AcadSelectionSet mySelectionSets(Grand.CAD.AcadUtility utility, string layer)
        {
            return utility.SelectEntityS(new Grand.CAD.AcadTypeValue[]
			{
				new Grand.CAD.AcadTypeValue(0, "TEXT")
			});
        }

        private void buttonCAD_Click(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the dialog's controls. AllowUserToAddRows is false, so Rows.Count counts only
        /// real rows. The columns are NotSortable, which keeps the row order that CheckBGAO's
        /// bottom-up totals depend on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(LouCengForm));
            DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            this.buttonYes = new Button();
            this.Label56 = new Label();
            this.Label58 = new Label();
            this.ComboBox_tong = new ComboBox();
            this.ComboBox_kz = new ComboBox();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.插入行ToolStripMenuItem = new ToolStripMenuItem();
            this.删除行ToolStripMenuItem = new ToolStripMenuItem();
            this.dataGridView1 = new DataGridView();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.Column3 = new DataGridViewTextBoxColumn();
            this.Column4 = new DataGridViewTextBoxColumn();
            this.contextMenuStrip1.SuspendLayout();
            ((ISupportInitialize)this.dataGridView1).BeginInit();
            base.SuspendLayout();
            this.buttonYes.BackColor = Color.White;
            this.buttonYes.Location = new Point(318, 485);
            this.buttonYes.Name = ProtectedStrings.StringTable.Get(15452);
            this.buttonYes.Size = new Size(68, 30);
            this.buttonYes.TabIndex = 4;
            this.buttonYes.Text = ProtectedStrings.StringTable.Get(15474);
            this.buttonYes.UseVisualStyleBackColor = false;
            this.buttonYes.Click += new EventHandler(this.buttonYes_Click);
            this.Label56.AutoSize = true;
            this.Label56.ForeColor = Color.Blue;
            this.Label56.Location = new Point(129, 21);
            this.Label56.Name = ProtectedStrings.StringTable.Get(15484);
            this.Label56.Size = new Size(17, 12);
            this.Label56.TabIndex = 9;
            this.Label56.Text = ProtectedStrings.StringTable.Get(15502);
            this.Label58.AutoSize = true;
            this.Label58.ForeColor = Color.MediumBlue;
            this.Label58.Location = new Point(36, 21);
            this.Label58.Name = ProtectedStrings.StringTable.Get(15508);
            this.Label58.Size = new Size(29, 12);
            this.Label58.TabIndex = 8;
            this.Label58.Text = ProtectedStrings.StringTable.Get(15526);
            this.ComboBox_tong.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ComboBox_tong.FormattingEnabled = true;
            this.ComboBox_tong.Items.AddRange(new object[]
			{
				ProtectedStrings.StringTable.Get(15534),
				ProtectedStrings.StringTable.Get(15544),
				ProtectedStrings.StringTable.Get(15554),
				ProtectedStrings.StringTable.Get(15564),
				ProtectedStrings.StringTable.Get(15574),
				ProtectedStrings.StringTable.Get(15584),
				ProtectedStrings.StringTable.Get(15594),
				ProtectedStrings.StringTable.Get(15604),
				ProtectedStrings.StringTable.Get(15614)
			});
            this.ComboBox_tong.Location = new Point(146, 18);
            this.ComboBox_tong.Name = ProtectedStrings.StringTable.Get(15626);
            this.ComboBox_tong.Size = new Size(55, 20);
            this.ComboBox_tong.TabIndex = 7;
            this.ComboBox_kz.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ComboBox_kz.FormattingEnabled = true;
            this.ComboBox_kz.Items.AddRange(new object[]
			{
				ProtectedStrings.StringTable.Get(15656),
				ProtectedStrings.StringTable.Get(15664),
				ProtectedStrings.StringTable.Get(15672),
				ProtectedStrings.StringTable.Get(15680)
			});
            this.ComboBox_kz.Location = new Point(65, 18);
            this.ComboBox_kz.Name = ProtectedStrings.StringTable.Get(15688);
            this.ComboBox_kz.Size = new Size(55, 20);
            this.ComboBox_kz.TabIndex = 6;
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[]
			{
				this.插入行ToolStripMenuItem,
				this.删除行ToolStripMenuItem
			});
            this.contextMenuStrip1.Name = ProtectedStrings.StringTable.Get(15714);
            this.contextMenuStrip1.Size = new Size(113, 48);
            this.插入行ToolStripMenuItem.Image = (Image)componentResourceManager.GetObject(ProtectedStrings.StringTable.Get(15752));
            this.插入行ToolStripMenuItem.Name = ProtectedStrings.StringTable.Get(15808);
            this.插入行ToolStripMenuItem.Size = new Size(112, 22);
            this.插入行ToolStripMenuItem.Text = ProtectedStrings.StringTable.Get(15852);
            this.插入行ToolStripMenuItem.Click += new EventHandler(this.插入行ToolStripMenuItem_Click);
            this.删除行ToolStripMenuItem.Image = (Image)componentResourceManager.GetObject(ProtectedStrings.StringTable.Get(15862));
            this.删除行ToolStripMenuItem.Name = ProtectedStrings.StringTable.Get(15918);
            this.删除行ToolStripMenuItem.Size = new Size(112, 22);
            this.删除行ToolStripMenuItem.Text = ProtectedStrings.StringTable.Get(15962);
            this.删除行ToolStripMenuItem.Click += new EventHandler(this.删除行ToolStripMenuItem_Click);
            this.dataGridView1.AllowUserToAddRows = false;
            dataGridViewCellStyle.BackColor = Color.White;
            this.dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = Color.WhiteSmoke;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font(ProtectedStrings.StringTable.Get(15972), 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[]
			{
				this.Column1,
				this.Column2,
				this.Column3,
				this.Column4
			});
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = SystemColors.Window;
            dataGridViewCellStyle3.Font = new Font(ProtectedStrings.StringTable.Get(15980), 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.Location = new Point(12, 67);
            this.dataGridView1.Name = ProtectedStrings.StringTable.Get(15988);
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView1.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new Size(374, 412);
            this.dataGridView1.TabIndex = 13;
            this.dataGridView1.CellValueChanged += new DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.RowHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dataGridView1_RowHeaderMouseClick);
            this.Column1.HeaderText = ProtectedStrings.StringTable.Get(16018);
            this.Column1.Name = ProtectedStrings.StringTable.Get(16028);
            this.Column1.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column2.HeaderText = ProtectedStrings.StringTable.Get(16046);
            this.Column2.Name = ProtectedStrings.StringTable.Get(16054);
            this.Column2.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column3.HeaderText = ProtectedStrings.StringTable.Get(16072);
            this.Column3.Name = ProtectedStrings.StringTable.Get(16080);
            this.Column3.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column4.HeaderText = ProtectedStrings.StringTable.Get(16098);
            this.Column4.Name = ProtectedStrings.StringTable.Get(16108);
            this.Column4.SortMode = DataGridViewColumnSortMode.NotSortable;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            base.ClientSize = new Size(398, 527);
            base.Controls.Add(this.dataGridView1);
            base.Controls.Add(this.Label56);
            base.Controls.Add(this.Label58);
            base.Controls.Add(this.ComboBox_tong);
            base.Controls.Add(this.ComboBox_kz);
            base.Controls.Add(this.buttonYes);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = ProtectedStrings.StringTable.Get(16126);
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = ProtectedStrings.StringTable.Get(16152);
            base.FormClosing += new FormClosingEventHandler(this.Form楼层表_FormClosing);
            this.contextMenuStrip1.ResumeLayout(false);
            ((ISupportInitialize)this.dataGridView1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// One text taken from the drawing, holding its string, the MPoint of its bounding box, and
        /// half the box's width and height.
        /// </summary>
        internal struct TEXT
        {
            public string Text;

            public Grand.Point2d Pt;

            public double W;

            public double H;

            public TEXT(Grand.CAD.AcadEntity e)
            {
                this.Text = e.TextString;
                Grand.Bound2d boundingBox = e.GetBoundingBox();
                this.Pt = boundingBox.MPoint;
                this.W = boundingBox.Width / 2.0;
                this.H = boundingBox.Height / 2.0;
            }

            public TEXT(Snow.IText e)
            {
                this.Text = e.Text;
                // The 3D box is reduced to its X and Y extents so both kinds of text measure the
                // same way.
                Grand.Bound3d bound3d = ((Snow.Entity)e).BoundingBox();
                Grand.Bound2d bound2d = default(Grand.Bound2d);
                bound2d.X1 = bound3d.X1;
                bound2d.Y1 = bound3d.Y1;
                bound2d.X2 = bound3d.X2;
                bound2d.Y2 = bound3d.Y2;
                Grand.Bound2d bound2d2 = bound2d;
                this.Pt = bound2d2.MPoint;
                this.W = bound2d2.Width / 2.0;
                this.H = bound2d2.Height / 2.0;
            }

            /// <summary>
            /// A strict vertical overlap test, so boxes that only touch do not count. For example,
            /// a box at Y 10 with H 2 spans 8 to 12, and a box at Y 13.5 with H 1.5 spans 12 to 15,
            /// so the two do not overlap.
            /// </summary>
            public bool Overlap(LouCengForm.TEXT t)
            {
                return t.Pt.Y - t.H < this.Pt.Y + this.H && t.Pt.Y + t.H > this.Pt.Y - this.H;
            }

            /// <summary>
            /// The same strict test as Overlap, applied to the horizontal extents.
            /// </summary>
            public bool DuiYing(LouCengForm.TEXT t)
            {
                return t.Pt.X - t.W < this.Pt.X + this.W && t.Pt.X + t.W > this.Pt.X - this.W;
            }
        }

        /// <summary>
        /// A list of texts on one line, kept in ascending X order by Push.
        /// </summary>
        internal class ROW : List<LouCengForm.TEXT>
        {
            /// <summary>
            /// The Y of the first text, which is the leftmost one. It needs at least one element.
            /// </summary>
            public double Y
            {
                get
                {
                    return base[0].Pt.Y;
                }
            }

            public ROW()
            {
            }

            public ROW(LouCengForm.TEXT t)
            {
                this.Add(t);
            }

            /// <summary>
            /// A text is accepted when it vertically overlaps the current first element, and it is
            /// inserted before the first text with a larger X. Equal X values go after the existing
            /// ones.
            /// </summary>
            public bool Push(LouCengForm.TEXT t)
            {
                bool result = base[0].Overlap(t);
                bool result2;
                if (result)
                {
                    for (int i = 0; i < base.Count; i++)
                    {
                        if (base[i].Pt.X > t.Pt.X)
                        {
                            base.Insert(i, t);
                            return true;
                        }
                    }
                    base.Add(t);
                    result2 = true;
                }
                else
                {
                    result2 = false;
                }
                return result2;
            }

            /// <summary>
            /// A row counts as a title only if it has at least three texts. Texts are checked left
            /// to right, and one containing 首层 or 底层 makes the row a title at once. Otherwise every
            /// text must be non-empty, must start with a character code of 127 or more, and must
            /// contain a code above 127 or a letter. A failing text returns false before any later
            /// text is looked at.
            /// </summary>
            public bool IsTitle()
            {
                bool flag = base.Count < 3;
                bool result;
                if (flag)
                {
                    result = false;
                }
                else
                {
                    for (int i = 0; i < base.Count; i++)
                    {
                        bool flag2 = false;
                        string text = base[i].Text.Trim();
                        if (text.Contains("首层") || text.Contains("底层"))
                        {
                            result = true;
                            return result;
                        }
                        if (text.Length == 0 || (int)text[0] < 127)
                        {
                            result = false;
                            return result;
                        }
                        for (int j = 0; j < text.Length; j++)
                        {
                            if ((int)text[j] > 127 || char.IsLetter(text[j]))
                            {
                                flag2 = true;
                                break;
                            }
                        }
                        if (!flag2)
                        {
                            result = false;
                            return result;
                        }
                    }
                    result = true;
                }
                return result;
            }

            /// <summary>
            /// Keeps only title texts that have a character with a code above 127 that is not
            /// punctuation. The texts to drop are collected first and removed afterwards, so the
            /// list is not changed while it is being walked.
            /// </summary>
            public void DealTitle()
            {
                LouCengForm.ROW rOW = new LouCengForm.ROW();
                for (int i = 0; i < base.Count; i++)
                {
                    bool flag = false;
                    for (int j = 0; j < base[i].Text.Length; j++)
                    {
                        if ((int)base[i].Text[j] > 127 && !char.IsPunctuation(base[i].Text[j]))
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        rOW.Add(base[i]);
                    }
                }
                for (int k = 0; k < rOW.Count; k++)
                {
                    this.Remove(rOW[k]);
                }
            }

            /// <summary>
            /// Builds an array with one slot per title text. Each slot receives the text of the row
            /// whose horizontal extent overlaps that title column. When several overlap the last
            /// one wins, and when none overlap the slot is empty.
            /// </summary>
            public string[] GetDuiYingString(LouCengForm.ROW r)
            {
                string[] array = new string[base.Count];
                for (int i = 0; i < base.Count; i++)
                {
                    bool flag = false;
                    for (int j = 0; j < r.Count; j++)
                    {
                        if (base[i].DuiYing(r[j]))
                        {
                            array[i] = r[j].Text;
                            flag = true;
                        }
                    }
                    if (!flag)
                    {
                        array[i] = "";
                    }
                }
                return array;
            }
        }
    }
}
