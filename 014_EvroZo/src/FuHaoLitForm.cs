using System.Drawing;
using System.Windows.Forms;

namespace EvroZo
{
    /// <summary>
    /// Edits a bar-number conversion list (number → new bar) in a two-column table; a row with an empty bar drops its
    /// number. isGai picks the top-bar (盖筋) list's title, otherwise the bottom-bar (底筋) one.
    /// </summary>
    public class FuHaoLitForm : Form
    {
        readonly DataGridView grid = new DataGridView();

        /// <summary>The list as edited; read it after the dialog returns OK.</summary>
        public FuHaoList FuHaoList { get; private set; }

        public FuHaoLitForm(bool isGai, FuHaoList list)
        {
            Text = isGai ? "盖筋编号转换" : "底筋编号转换";
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(320, 300);
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            FuHaoList = list ?? new FuHaoList();

            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = true;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.Columns.Add("k", "编号");
            grid.Columns.Add("v", "钢筋");
            for (int i = 0; i < FuHaoList.Count; i++) grid.Rows.Add(FuHaoList[i].Key, FuHaoList[i].Value);

            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel bar = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            bar.Controls.Add(ok);
            bar.Controls.Add(cancel);
            Controls.Add(grid);
            Controls.Add(bar);
            AcceptButton = ok;
            CancelButton = cancel;
            FormClosing += (s, e) => { if (DialogResult == DialogResult.OK) FuHaoList = ReadList(); };
        }

        FuHaoList ReadList()
        {
            grid.EndEdit();
            FuHaoList l = new FuHaoList();
            foreach (DataGridViewRow r in grid.Rows)
            {
                if (r.IsNewRow) continue;
                l.AddNode(r.Cells[0].Value as string, r.Cells[1].Value as string);
            }
            return l;
        }
    }
}
