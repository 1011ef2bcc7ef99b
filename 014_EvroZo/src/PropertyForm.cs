using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace EvroZo
{
    /// <summary>
    /// Batch-edit dialog of EntityPropertyControl. Each row is one matching property (display name,
    /// property name, type, value of the selected entity): 修改 sets the typed new value on every picked
    /// entity, 匹配 keeps only entities whose value equals the current one.
    /// </summary>
    public class PropertyForm : Form
    {
        readonly List<Tuple<string, string, Type, object>> items;
        readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false };
        readonly CheckBox range = new CheckBox { Text = "只修改同类对象", Dock = DockStyle.Bottom, Checked = true };

        public PropertyForm(List<Tuple<string, string, Type, object>> vs)
        {
            items = vs;
            Text = "批量修改属性";
            Size = new System.Drawing.Size(460, 400);
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "属性", ReadOnly = true });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "修改" });
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "新值" });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "匹配" });
            foreach (var v in vs) grid.Rows.Add(v.Item1, false, Convert.ToString(v.Item4), false);
            var ok = new Button { Text = "确定", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(grid); Controls.Add(range); Controls.Add(ok);
            AcceptButton = ok;
        }

        /// <summary>xs: rows to set, with the new value converted to the property type; ys: rows to match.</summary>
        public void GetValues(List<Tuple<string, string, Type, object>> xs, List<Tuple<string, string, Type, object>> ys)
        {
            for (int i = 0; i < items.Count; i++)
            {
                var v = items[i];
                var row = grid.Rows[i];
                if (true.Equals(row.Cells[3].Value)) ys.Add(v);
                if (!true.Equals(row.Cells[1].Value)) continue;
                TypeConverter c = TypeDescriptor.GetConverter(v.Item3);
                string s = Convert.ToString(row.Cells[2].Value);
                // A value the type cannot be read from leaves that property unchanged.
                if (s == Convert.ToString(v.Item4)) xs.Add(v);
                else if (c.CanConvertFrom(typeof(string)))
                {
                    try { xs.Add(Tuple.Create(v.Item1, v.Item2, v.Item3, c.ConvertFromString(s))); }
                    catch (Exception) { }
                }
            }
        }

        public bool RangeChecked() { return range.Checked; }
    }
}
