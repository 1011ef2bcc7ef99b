using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Etable
{
    /// <summary>
    /// 通用表格: event handlers, the overlay note editor, splice input and the row arithmetic.
    /// </summary>
    public partial class DgvGJ
    {
        /// <summary>
        /// Writes a splice item chosen on the drawing into the splice cell of row
        /// <paramref name="index"/>, adding rows when the index is past the last one.
        /// </summary>
        public void ToDgv(DrawShape.JTU jt, int index)
        {
            if (index < 0 || Columns.Count == 0)
                return;
            while (index >= RowCount - (AllowUserToAddRows ? 1 : 0))
                Rows.Add();
            jtu = jt;
            this[Table.table.ColumnProcess, index].Value = jt.ToString();
        }

        /// <summary>
        /// The longest piece of a shape text: its largest number ("300+1500+300" gives 1500).
        /// </summary>
        static int MaxLength(string xinghao)
        {
            int max = 0;
            foreach (Match m in Regex.Matches(xinghao, @"\d+"))
                max = Math.Max(max, int.Parse(m.Value));
            return max;
        }

        /// <summary>
        /// The two sizes of a section text such as "300x500" or "300*500"; a missing one is 0.
        /// </summary>
        static int[] ParseSizes(string s)
        {
            int[] sy = new int[2];
            MatchCollection mc = Regex.Matches(s, @"\d+");
            for (int i = 0; i < 2 && i < mc.Count; i++)
                sy[i] = int.Parse(mc[i].Value);
            return sy;
        }

        /// <summary>
        /// 重量: count × length (m) × weight per metre of the diameter, in kg to 0.01. When no row
        /// has a bar mark (<paramref name="empty"/>) the row's number becomes its mark.
        /// </summary>
        void WeightCompute(int n, bool empty)
        {
            if (empty)
                this[Table.table.ColumnJianghao, n].Value = Rows[n].HeaderCell.Value;
            double len = TextToNum(this[Table.table.ColumnLength, n].Value);
            if (Table.setup.LengthUnit != "毫米")
                len *= Table.setup.Coefficient;
            double kgm = 0;
            string d = TextToInt(this[Table.table.ColumnXingh, n].Value).ToString();
            foreach (System.Data.DataRow r in Table.setup.WeightTable.Rows)
                if (r["HRB"].ToString() == d)
                    kgm = TextToNum(r["kg/m"]);
            double w = TextToNum(this[Table.table.Count_rebar1, n].Value) * len / 1000 * kgm;
            this[Table.table.ColumnWeight, n].Value = Math.Round(w, 2).ToString("0.00");
        }

        void Dgv_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Row numbers are drawn in the grey of the row/column labels.
            if (e.ColumnIndex != -1 || e.RowIndex < 0)
                return;
            e.PaintBackground(e.CellBounds, true);
            int r = hanglie_r == null ? 128 : 100 + TextToInt(hanglie_r);
            int g = hanglie_g == null ? 128 : 100 + TextToInt(hanglie_g);
            using (SolidBrush b = new SolidBrush(Color.FromArgb(r, g, g)))
            using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                e.Graphics.DrawString(Convert.ToString(e.Value), RowHeadersDefaultCellStyle.Font ?? Font, b, e.CellBounds, sf);
            e.Handled = true;
        }

        void Dgv_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // The row as it was goes on the undo stack; a new edit clears redo.
            editIndex = e.RowIndex;
            stageTemp0 = RowValues(e.RowIndex);
            stackTemp0.Push(new object[] { e.RowIndex, stageTemp0 });
            stackTemp1.Clear();
        }

        void Dgv_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!isUpdate || e.RowIndex < 0)
                return;
            e_Table.Modified = true;
            if (e.ColumnIndex == Table.table.ColumnMember)
                UpdateIndex();
        }

        object[] RowValues(int row)
        {
            object[] v = new object[Columns.Count];
            for (int i = 0; i < v.Length; i++)
                v[i] = this[i, row].Value;
            return v;
        }

        /// <summary>
        /// Puts back the row state on top of <paramref name="from"/>, keeping the current one on
        /// <paramref name="to"/> (undo: from stackTemp0 to stackTemp1, redo the other way).
        /// </summary>
        void Restore(System.Collections.Stack from, System.Collections.Stack to)
        {
            if (from.Count == 0)
                return;
            object[] st = (object[])from.Pop();
            int row = (int)st[0];
            if (row >= RowCount)
                return;
            to.Push(new object[] { row, RowValues(row) });
            object[] v = (object[])st[1];
            for (int i = 0; i < v.Length && i < Columns.Count; i++)
                this[i, row].Value = v[i];
        }

        void Dgv_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.Z)
                Restore(stackTemp0, stackTemp1);
            else if (e.Control && e.KeyCode == Keys.Y)
                Restore(stackTemp1, stackTemp0);
            else if (e.KeyCode == Keys.Delete && !IsCurrentCellInEditMode)
            {
                foreach (DataGridViewCell c in SelectedCells)
                    if (!c.ReadOnly && !c.OwningRow.IsNewRow && c.ColumnIndex != Table.table.ColumnRowProp)
                    {
                        stackTemp0.Push(new object[] { c.RowIndex, RowValues(c.RowIndex) });
                        c.Value = null;
                    }
            }
            else
                return;
            e.Handled = true;
        }

        void Dgv_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            selectRow = e.RowIndex;
        }

        void Dgv_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
                scrollVerticalPos = e.NewValue;
            else
                scrollHorizonPos = e.NewValue;
            textBox1.Visible = false;
        }

        void Dgv_RowHeightChanged(object sender, DataGridViewRowEventArgs e)
        {
            // A height the user drags is kept, unzoomed, in the row's format.
            if (isUpdate && !e.Row.IsNewRow && e.Row.Index >= 0 && Columns.Count > Table.table.ColumnRowProp)
                SetRowStyle(e.Row.Index, "单行高度", null);
        }

        void DgvGJ_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (!isUpdate || columnProps == null || e.Column.Index >= columnProps.Count)
                return;
            columnProps[e.Column.Index].Width = Round(e.Column.Width / fZoom, 1);
            width2 = 0;
            foreach (DataGridViewColumn c in Columns)
                if (c.Visible)
                    width2 += c.Width;
        }

        void Dgv_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            if (e.Button == MouseButtons.Right)
            {
                if (!Rows[e.RowIndex].Selected)
                {
                    ClearSelection();
                    Rows[e.RowIndex].Selected = true;
                }
                Ctm1.Show(this, PointToClient(Control.MousePosition));
            }
            else if (e.Button == MouseButtons.Left && e.Clicks == 2 && e.ColumnIndex == Table.table.ColumnNote && !Rows[e.RowIndex].IsNewRow)
            {
                // Notes are edited in the overlay box, which takes several lines.
                editIndex = e.RowIndex;
                Rectangle rc = GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                textBox1.Multiline = true;
                textBox1.Bounds = rc;
                textBox1.Text = Convert.ToString(this[e.ColumnIndex, e.RowIndex].Value);
                textBox1.Visible = true;
                textBox1.Focus();
            }
        }

        void Ctm_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string s = e.ClickedItem.Text;
            if (Array.IndexOf(new[] { "切换背景颜色", "单行高度", "段落", "多行", "行换片备用", "隐藏行", "显示隐藏行" }, s) < 0)
            {
                SetCommand(s);
                return;
            }
            foreach (DataGridViewRow r in SelectedRows)
            {
                if (r.IsNewRow)
                    continue;
                if (s == "切换背景颜色")
                    r.DefaultCellStyle.BackColor = r.DefaultCellStyle.BackColor == Color.LightYellow ? BackgroundColor : Color.LightYellow;
                SetRowStyle(r.Index, s, s == "多行" ? (object)(int)DefaultCellStyle.Font.Size : 1);
                if (s == "显示隐藏行")
                    r.Visible = true;
                SetRowHeight(r.Index, r.Index);
            }
        }

        void CommitNote()
        {
            if (!textBox1.Visible || editIndex < 0 || editIndex >= RowCount)
                return;
            textBox1.Visible = false;
            stackTemp0.Push(new object[] { editIndex, RowValues(editIndex) });
            this[Table.table.ColumnNote, editIndex].Value = ridgeName;
        }

        void tex_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter ends the note (Shift+Enter is a new line in it), Esc drops the edit.
            if (e.KeyCode == Keys.Enter && !e.Shift)
                CommitNote();
            else if (e.KeyCode == Keys.Escape)
                textBox1.Visible = false;
        }

        void tex_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CommitNote();
        }

        void textBox1_TextChanged(object sender, EventArgs e)
        {
            ridgeName = textBox1.Text.TrimEnd('\r', '\n');
        }
    }
}
