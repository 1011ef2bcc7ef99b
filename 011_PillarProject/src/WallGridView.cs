/*
 * Shows a floor's wall shapes in a five-column grid, edits them there, and writes them back to the
 * floor. RefreshForm fills the rows from the floor's mWallShapes. Whenever a cell edit ends, the
 * new text is passed through the matching WallGridRow property setter, which clamps the value or
 * clears it. SaveToFloor rebuilds the floor's dictionary from every row whose cells are all
 * filled, keyed by upper-cased name. RemoveRow deletes the selected row and its dictionary entry.
 * mFloor is the shared state: RefreshForm replaces it, and RemoveRow and SaveToFloor write into
 * it.
 */
using System;
using System.Collections.Generic;
using Snowe;
using Grand;
using Snow;
using System.Windows.Forms;
using System.Drawing;

namespace PillarProject
{
    class WallGridView : DataGridView
    {
        internal WallGridView(PillarFloor floor)
        {
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            RowTemplate.Height = 30;
            MultiSelect = false;
            AllowUserToResizeRows = false;
            AllowUserToResizeColumns = false;
            BackgroundColor = SystemColors.ButtonHighlight;
            BorderStyle = BorderStyle.None;
            Dock = DockStyle.Fill;

            ColumnHeadersHeight = 30;

            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            RowsDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            RowHeadersDefaultCellStyle.Padding = new Padding(RowHeadersWidth);

            AllowUserToDeleteRows = false;

            RowHeadersVisible = false;

            string[] names = new string[] { "名称", "厚度", "横向节点", "竖向节点", "腊沟" };
            int[] widths = new int[] { 30, 30, 60, 60, 60 };

            ColumnCount = 5;

            for (int i = 0; i < ColumnCount; ++i)
            {
                DataGridViewColumn col = Columns[i];
                col.HeaderText = names[i];
                col.Width = widths[i];
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            mFloor = floor;

            // Setting the template to WallGridRow makes every row the grid creates a WallGridRow,
            // which the casts throughout this class depend on.
            RowTemplate = new WallGridRow();
        }

        /// <summary>
        /// Linear scan comparing the name cell exactly, with case counting. Returns null if no row
        /// matches.
        /// </summary>
        internal WallGridRow this[String name]
        {
            get
            {
                for (int i = 0; i < Rows.Count; ++i)
                {
                    String name2 = ((WallGridRow)Rows[i]).Name;
                    if (name2 == name)
                    {
                        return (WallGridRow)Rows[i];
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Row order follows the enumeration order of the dictionary's values.
        /// </summary>
        internal void RefreshForm(PillarFloor floor)
        {
            mFloor = floor;
            Rows.Clear();
            foreach (WallListData sp in floor.mWallShapes.Values)
            {
                this.AddRow(sp);
            }
        }
        /// <summary>
        /// AllowUserToAddRows keeps its default, so the grid's empty new-row line stays last. The
        /// row just added is therefore at Count - 2.
        /// </summary>
        internal void AddRow(WallListData sp)
        {
            Rows.Add();
            WallGridRow row = (WallGridRow)Rows[Rows.Count - 2];
            row.SetShape(sp);
        }
        /// <summary>
        /// The row is read before it is removed so its name is still available. Because MultiSelect
        /// is off, at most one row is selected.
        /// </summary>
        internal void RemoveRow()
        {
            if (SelectedRows.Count == 0)
            {
                return;
            }
            WallGridRow row = (WallGridRow)SelectedRows[0];
            Rows.Remove(SelectedRows[0]);
            // Removed by upper-cased name, matching the keys SaveToFloor writes; Shape is only set
            // by SetShape, so a row typed in by hand has none and its name cell is used instead.
            mFloor.mWallShapes.Remove((row.Shape != null ? row.Shape.Name : row.Name).ToUpper());
        }
        internal PillarFloor mFloor;
        internal class WallGridRow : DataGridViewRow
        {
            private WallListData mShape;
            public WallGridRow()
            {
                Height = 30;
            }
            internal WallGridRow(WallListData sp)
            {
                Height = 30;
                SetShape(sp);
            }
            internal void SetShape(WallListData sp)
            {
                mShape = sp;
                Cells[0].Value = sp.Name;
                Cells[1].Value = sp.Width;
                Cells[2].Value = sp.HorString;
                Cells[3].Value = sp.VertString;
                Cells[4].Value = sp.LaGouString;
            }
            /// <summary>
            /// Any empty cell makes the row count as incomplete, and it returns null. The indexer
            /// maps a null cell value to "", so an untouched new row gives null and SaveToFloor
            /// skips it.
            /// </summary>
            internal WallListData GetData()
            {
                for (int i = 0; i < Cells.Count; ++i)
                {
                    if (this[i] == String.Empty)
                    {
                        return null;
                    }
                }
                return new WallListData(Name, WallWidth, HorJb, VertJb, LaGou);
            }
            internal WallListData Shape
            {
                get
                {
                    return mShape;
                }
            }
            /// <summary>
            /// String.Concat turns a null cell value into an empty string instead of throwing.
            /// </summary>
            internal String this[int i]
            {
                get
                {
                    return String.Concat(Cells[i].Value);
                }
                set
                {
                    Cells[i].Value = value;
                }
            }
            internal String Name
            {
                get
                {
                    return this[0];
                }
                set
                {
                    // Setting a valid unique name leaves the cell as it was; the setter only
                    // clears the cell when another row already has the same trimmed name, ignoring case.
                    value = value.Trim();
                    for (int i = 0; i < this.DataGridView.Rows.Count; ++i)
                    {
                        if (i != this.Index)
                        {
                            if (String.Equals(value, (this.DataGridView.Rows[i] as WallGridRow).Name, StringComparison.CurrentCultureIgnoreCase))
                            {
                                this[0] = "";
                                return;
                            }
                        }
                    }
                    
                }
            }
            /// <summary>
            /// The getter truncates the parsed number to an int. The setter takes the absolute
            /// value, clamps it to 50..2000 and writes it back. For example, -30 becomes 30 and
            /// then 50, and 2500 becomes 2000. Negating Int32.MinValue stays negative, so that
            /// value also ends as 50.
            /// </summary>
            internal Int32 WallWidth
            {
                get
                {
                    return (int)Grand.Text.Val(Cells[1].Value.ToString());
                }
                set
                {
                    if (value < 0)
                    {
                        value = -value;
                    }
                    if (value < 50)
                    {
                        value = 50;
                    }
                    if (value > 2000)
                    {
                        value = 2000;
                    }
                    this[1] = value.ToString();
                }
            }
            /// <summary>
            /// The setter only checks the text and never writes a value. If Extract finds nothing,
            /// the cell is cleared; otherwise the cell keeps what the user typed, even if Extract
            /// changed value through ref.
            /// </summary>
            internal String HorJb
            {
                get
                {
                    return this[2].ToString();
                }
                set
                {
                    if (!JB_2ZJ_JJ.Extract(ref value, false).HasValue)
                    {
                        this[2] = "";
                    }
                }
            }
            internal String VertJb
            {
                get
                {
                    return this[3].ToString();
                }
                set
                {
                    if (!JB_2ZJ_JJ.Extract(ref value, false).HasValue)
                    {
                        this[3] = "";
                    }
                }
            }
            internal String LaGou
            {
                get
                {
                    return this[4].ToString();
                }
                set
                {
                    if (!WallLaGou.Extract(ref value, false).HasValue)
                    {
                        this[4] = "";
                    }
                }
            }
            /// <summary>
            /// Passes the cell's current text back into the property for that column, so each edit
            /// is checked or cleared. Column indexes outside 0 to 4 are ignored.
            /// </summary>
            internal void ChangeCellValue(int index)
            {
                if (index == 0)
                {
                    this.Name = this[0];
                    return;
                }
                if (index == 1)
                {
                    WallWidth = (int)Grand.Text.Val(this[1]);
                    return;
                }
                if (index == 2)
                {
                    HorJb = this[2];
                    return;
                }
                if (index == 3)
                {
                    VertJb = this[3];
                    return;
                }
                if (index == 4)
                {
                    LaGou = this[4];
                    return;
                }
            }
        }
        /// <summary>
        /// A row index of -1 belongs to the column header, which has no WallGridRow to update.
        /// </summary>
        protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
            {
                return;
            }
            WallGridRow row = (WallGridRow)Rows[e.RowIndex];
            row.ChangeCellValue(e.ColumnIndex);
        }

        /// <summary>
        /// Rows are collected before the dictionary is cleared. If mFloor is null, the floor is
        /// left unchanged.
        /// </summary>
        internal void SaveToFloor()
        {
            List<WallListData> sps = new List<WallListData>();
            for (int i = 0; i < Rows.Count; ++i)
            {
                WallGridRow row = Rows[i] as WallGridRow;
                if (row != null)
                {
                    WallListData cell = row.GetData();
                    if (cell != null)
                    {
                        sps.Add(cell);
                    }
                }
            }
            if (mFloor != null)
            {
                mFloor.mWallShapes.Clear();
                for (int i = 0; i < sps.Count; ++i)
                {
                    // The Name setter refuses names that differ only in case, so the upper-cased
                    // keys are unique.
                    mFloor.mWallShapes.Add(sps[i].Name.ToUpper(), sps[i]);
                }
            }
        }
    
    }
}
