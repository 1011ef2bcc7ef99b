/*
 * Lists beam bars and stirrups from a supplied entity list in an always-on-top grid, lets the user
 * edit hook lengths and bar or stirrup sizes, and writes accepted edits back to the entities.
 * SetEntities stores the entities; LoadRows with non-null pillars sorts them into per-category
 * lists, and LoadRows with null (from the combo box) reuses those lists and only changes which
 * groups are shown. Typed edits, paste and fill all end in celss_ValueChanged, which applies or
 * reverts the value and redraws the canvas. Clicking a row moves the canvas view offset toward
 * that entity in ten steps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Grand;
using Snow;
using System.Threading;
using BeamSettings;

namespace UtilityBeam.A常规梁
{
    public partial class RebarSizeColl : Form
    {
        /// <summary>
        /// Entities set by SetEntities; LoadRows with pillars iterates them, so they must be set
        /// before that call.
        /// </summary>
        List<Entity> ents;
        /// <summary>
        /// Redrawn after edits and shifted on row click, so it must be assigned before the user
        /// interacts with the grid.
        /// </summary>
        internal SnowDraw canvas;

        /// <summary>
        /// 筛选后重新布置的上筋
        /// </summary>
        List<ChangGangJinView> jins_up;
        /// <summary>
        /// Top-category bars whose barType is 架立筋; kept apart from jins_up so they are listed
        /// first, ordered by start X.
        /// </summary>
        List<ChangGangJinView> jins_architect;
        /// <summary>
        /// 筛选后重新布置的下筋
        /// </summary>
        List<ChangGangJinView> jins_down;
        /// <summary>
        /// Bars whose category is 左腰筋, ordered by start X.
        /// </summary>
        List<ChangGangJinView> jins_waist;
        /// <summary>
        /// 筛选后重新布置的梁身
        /// </summary>
        List<RingItem> rings;
        /// <summary>
        /// Pairs a stirrup with the size label shown in column 3; text holds the last accepted
        /// value, so a rejected edit can restore it.
        /// </summary>
        internal class RingItem
        {
            internal RingJinView ring;
            internal string text;
        }
        /// <summary>
        /// Cell under the last right-click; only the copy command reads it, while paste and fill
        /// use the selection.
        /// </summary>
        int menuRowIndex;
        int menuColumnIndex;

        public RebarSizeColl()
        {
            InitializeComponent();
        }

        #region 界面

        /// <summary>
        /// 设置要显示的实体
        /// </summary>
        /// <param name="ents"></param>
        internal void SetEntities(List<Entity> ents)
        {
            // Only stores the list; nothing is shown until LoadRows is called with pillars.
            this.ents = ents;
        }
        /// <summary>
        /// 刷新表格数据
        /// </summary>
        /// <param name="a">0显示全部 1上部筋 2左腰筋 3下部筋 4箍筋</param>
        internal void LoadRows(int a, List<PillarView> pillars)
        {
            // The grid is emptied in both modes, so every call rebuilds all visible rows.
            dgvRebars.Rows.Clear();
            // Non-null pillars rebuilds every list; null reuses the lists from the previous call,
            // so the first call must pass pillars.
            if (pillars != null)
            {
                jins_up = new List<ChangGangJinView>();
                jins_architect = new List<ChangGangJinView>();
                jins_down = new List<ChangGangJinView>();
                jins_waist = new List<ChangGangJinView>();
                rings = new List<RingItem>();
                foreach (var e in ents)
                {
                    if (e is ChangGangJinView)
                    {
                        var s = (ChangGangJinView)e;
                        // Bars that fail the pillar check are dropped; categories other than the
                        // three below are ignored.
                        if (!s.FitsPillars(pillars)) continue;
                        switch (s.GetCategory())
                        {
                            case BeamGangJinType.上部筋:
                                if (s.barType == BeamGangJinType.架立筋)
                                    jins_architect.Add(s);
                                else
                                    jins_up.Add(s);
                                break;
                            case BeamGangJinType.下部筋:
                                jins_down.Add(s);
                                break;
                            case BeamGangJinType.左腰筋:
                                jins_waist.Add(s);
                                break;
                        }
                    }
                    else if (e is RingJinView)
                    {
                        var s = (RingJinView)e;
                        var str = s.RingData.First().GetInnerLabel();
                        // Stirrups with a blank label get no row at all.
                        if (!string.IsNullOrWhiteSpace(str))
                            rings.Add(new RingItem() { ring = s, text = str });
                    }
                }
                if (jins_architect.Count > 1)
                    jins_architect = jins_architect.OrderBy(K => K.StartPoint.X).ToList();
                if (jins_waist.Count > 1)
                    jins_waist = jins_waist.OrderBy(K => K.StartPoint.X).ToList();
                // Top bars ascend by Pai, bottom bars descend, both then by start X; for example
                // bottom bars with Pai 1 and 2 list the Pai 2 bar first.
                if (jins_up.Count > 1)
                    jins_up = jins_up.OrderBy(K => K.Pai).ThenBy(K => K.StartPoint.X).ToList();
                if (jins_down.Count > 1)
                    jins_down = jins_down.OrderByDescending(K => K.Pai).ThenBy(K => K.StartPoint.X).ToList();
                // The handler is detached while the index is reset to 0 so the change does not
                // re-enter LoadRows with null pillars.
                cmbShowType.SelectedValueChanged -= cmbShowType_SelectedValueChanged;
                cmbShowType.SelectedIndex = 0;
                cmbShowType.SelectedValueChanged += cmbShowType_SelectedValueChanged;
            }
            // Numbering runs across all shown groups: with 2 erection bars and 3 top bars, the
            // first waist bar is row 6; filtering renumbers.
            int rowCounter = 1;
            Action<List<ChangGangJinView>> c = data =>
            {
                foreach (var d in data)
                {
                    DataGridViewRow w = new DataGridViewRow();
                    w.CreateCells(dgvRebars);
                    var h = d.GetCategory();
                    // Label is the row number, a string-table text, the first character of the bar
                    // type's description and "筋".
                    w.Cells[0].Value = rowCounter++ + StringResources.StringTable.GetString2(86918) + EnumHelper.GetDescription(d.barType)[0].ToString() + "筋";
                    w.Cells[1].Value = d.JBZJ;
                    // Columns 2 and 4 are start and end hook lengths (empty without a hook),
                    // column 3 the length; celss_ValueChanged relies on these positions.
                    w.Cells[2].Value = d.startHook == null ? "" : d.startHook.GetHookLength().ToString() ?? "";
                    w.Cells[3].Value = d.GetLength(false).ToString() ?? "";
                    w.Cells[4].Value = d.endHook == null ? "" : d.endHook.GetHookLength().ToString() ?? "";
                    w.Tag = d;
                    dgvRebars.Rows.Add(w);
                    // The row's text colour matches the bar's drawing colour.
                    w.DefaultCellStyle.ForeColor = d.Color;
                }
            };
            // a follows the combo box order: 0 all, 1 top (erection bars then others), 2 waist, 3
            // bottom, 4 stirrups.
            if (a == 0 || a == 1)
            {
                c(jins_architect);
                c(jins_up);
            }
            if (a == 0 || a == 2)
                c(jins_waist);
            if (a == 0 || a == 3)
                c(jins_down);
            if (a == 0 || a == 4)
                foreach (var d in rings)
                {
                    DataGridViewRow w = new DataGridViewRow();
                    w.CreateCells(dgvRebars);
                    var bz = d.ring.RingData.First().Spec;
                    w.Cells[0].Value = rowCounter++ + "号箍筋";
                    // Hook columns are left empty so paste and fill, which skip blank cells, never
                    // write into them.
                    w.Cells[1].Value = bz.JB.ToString() + bz.ToString();
                    w.Cells[2].Value = "";
                    w.Cells[3].Value = d.text;
                    w.Cells[4].Value = "";
                    w.Tag = d;
                    dgvRebars.Rows.Add(w);
                }
        }
        void cmbShowType_SelectedValueChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected; no reload then.
            if (cmbShowType.SelectedIndex == -1) return;
            LoadRows(cmbShowType.SelectedIndex, null);
        }

        /// <summary>
        /// Groups selected non-blank cells of columns 2 to 4 by column, orders each group by row,
        /// and copies the first cell's value to the rest, applying each. Example: rows 3, 5, 7 of
        /// column 3 holding 1200, 1500, 1800; ascending sets rows 5 and 7 to 1200, descending sets
        /// rows 5 and 3 to 1800.
        /// </summary>
        void FillSelectedCells(DataGridViewSelectedCellCollection cells, bool asc)
        {
            var celss = new List<List<DataGridViewCell>>();
            for (int l = 0; l < cells.Count; l++)
            {
                var cell = cells[l];
                // Blank cells are skipped, so missing hooks and stirrup hook columns are never
                // filled.
                if (cell.RowIndex < 0 || cell.ColumnIndex < 2 || cell.ColumnIndex > 4
                    || string.IsNullOrWhiteSpace(cell.Value.ToString()))
                    continue;
                bool isNewColumn = true;
                for (int i = 0; i < celss.Count; i++)
                {
                    if (celss[i][0].ColumnIndex == cell.ColumnIndex)
                    {
                        celss[i].Add(cell);
                        isNewColumn = false;
                        break;
                    }
                }
                if (isNewColumn)
                    celss.Add(new List<DataGridViewCell>() { cell });
            }
            for (int i = 0; i < celss.Count; i++)
            {
                if (asc)
                    celss[i].Sort((a, b) => a.RowIndex < b.RowIndex ? -1 : 1);
                else
                    celss[i].Sort((a, b) => a.RowIndex < b.RowIndex ? 1 : -1);
                // The value kept is that of the first cell after sorting: the topmost row when
                // ascending, the bottom row when descending.
                string hj = celss[i][0].Value.ToString();
                for (int l = 1; l < celss[i].Count; l++)
                {
                    celss[i][l].Value = hj;
                    celss_ValueChanged(celss[i][l]);
                }
            }
        }
        void menuCell_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            menuCell.Close();
            var itex = e.ClickedItem.Text;
            switch (itex)
            {
                case "复制":
                    // Copy reads the right-clicked cell, not the whole selection.
                    var copyText = dgvRebars.Rows[menuRowIndex].Cells[menuColumnIndex].Value.ToString();
                    if (!string.IsNullOrWhiteSpace(copyText))
                        Clipboard.SetDataObject(copyText);
                    break;
                case "粘贴":
                    IDataObject iData = Clipboard.GetDataObject();
                    string str = "";
                    if (iData.GetDataPresent(DataFormats.Text))
                    {
                        str = (string)iData.GetData(DataFormats.Text);
                    }
                    // Empty clipboard text or a bare newline aborts the paste.
                    if (string.IsNullOrWhiteSpace(str) || str == "\n")
                        return;
                    // Each eligible selected cell gets the text and goes through
                    // celss_ValueChanged, which may revert it if it is not accepted.
                    for (int l = 0; l < dgvRebars.SelectedCells.Count; l++)
                    {
                        var cell = dgvRebars.SelectedCells[l];
                        if (cell.RowIndex < 0 || cell.ColumnIndex < 2 || cell.ColumnIndex > 4
                            || string.IsNullOrWhiteSpace(cell.Value.ToString()))
                            continue;
                        cell.Value = str;
                        celss_ValueChanged(cell);
                    }
                    break;
                case "美化（升序）":
                    FillSelectedCells(dgvRebars.SelectedCells, true);
                    break;
                case "美化（降序）":
                    FillSelectedCells(dgvRebars.SelectedCells, false);
                    break;
            }
        }
        /// <summary>
        /// Applies one cell's edit to the row's entity or restores the cell. For bars the text must
        /// parse as an integer; length edits pass { 1, -1, old length }, hook edits { 2, 0, side,
        /// old hook } with side -1 for start and 1 for end. Stirrup rows accept only column 3.
        /// </summary>
        void celss_ValueChanged(DataGridViewCell cell)
        {
            var row = dgvRebars.Rows[cell.RowIndex];
            var str = row.Cells[cell.ColumnIndex].Value.ToString();
            if (row.Tag is ChangGangJinView)
            {
                //改的都是钢筋
                int i = 0;
                var jin = (ChangGangJinView)row.Tag;
                var e = int.TryParse(str, out i);
                if (e)
                {
                    if (cell.ColumnIndex == 3)
                    {
                        // An unchanged value is treated as rejected so no edit is applied and the
                        // cell is simply rewritten.
                        if ((jin.GetLength(false).ToString() ?? "") == str)
                            e = false;
                        else
                        {
                            var argd = new object[] { 1, -1, jin.GetLength(false) };
                            jin.ApplyEdit(str, argd, IGarvoriaType.常规梁);
                        }
                    }
                    else if (cell.ColumnIndex == 2)
                    {
                        var vslast = jin.startHook != null ? jin.startHook.GetHookLength() : 0;
                        // A missing hook reads as 0 and blocks the edit, so a hook cannot be
                        // created from this grid.
                        if (vslast == 0 || (vslast.ToString() ?? "") == str)
                            e = false;
                        else
                        {
                            var argd = new object[] { 2, 0, -1, vslast };
                            jin.ApplyEdit(str, argd, IGarvoriaType.常规梁);
                        }
                    }
                    else if (cell.ColumnIndex == 4)
                    {
                        var vslast = jin.endHook != null ? jin.endHook.GetHookLength() : 0;
                        if (vslast == 0 || (vslast.ToString() ?? "") == str)
                            e = false;
                        else
                        {
                            var argd = new object[] { 2, 0, 1, vslast };
                            jin.ApplyEdit(str, argd, IGarvoriaType.常规梁);
                        }
                    }
                }
                if (!e)
                {
                    int vs = 0;
                    if (cell.ColumnIndex == 3)
                        vs = jin.GetLength(false);
                    else if (cell.ColumnIndex == 2)
                        vs = jin.startHook != null ? jin.startHook.GetHookLength() : 0;
                    else if (cell.ColumnIndex == 4)
                        vs = jin.endHook != null ? jin.endHook.GetHookLength() : 0;
                    // Restores the entity's current value, blank when 0; typing "abc" over a 3600
                    // length shows 3600 again.
                    row.Cells[cell.ColumnIndex].Value = vs != 0 ? vs.ToString() ?? "" : "";
                }
            }
            else if (row.Tag is RingItem)
            {
                var so = (RingItem)row.Tag;
                // Stirrup rows have nothing to edit outside column 3, so those cells are cleared.
                if (cell.ColumnIndex != 3)
                {
                    row.Cells[cell.ColumnIndex].Value = "";
                    return;
                }
                // A blank, unchanged or refused size restores the stored text without redrawing.
                if (string.IsNullOrWhiteSpace(str) || str == so.text
                    || !so.ring.RingData.ApplySizeToAll(str))
                {
                    row.Cells[cell.ColumnIndex].Value = so.text;
                    return;
                }
                // Stored so later rejections revert to this accepted value.
                so.text = str;
            }
            // Bar rows reach this redraw whether the edit was applied or reverted.
            canvas.Draw();
        }
        void celss_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // The label column 0 and header edits are ignored.
            if (e.ColumnIndex < 1 || e.RowIndex < 0)
                return;
            var cell = dgvRebars.Rows[e.RowIndex].Cells[e.ColumnIndex];
            celss_ValueChanged(cell);
        }
        void celss_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
        }
        void celss_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            // Infinity is only a placeholder; rows without a bar or stirrup tag return before it
            // is used.
            Bound2d bd = Bound2d.Infinity;
            var row = dgvRebars.Rows[e.RowIndex];
            var str = row.Cells[e.ColumnIndex].Value.ToString();
            if (row.Tag is ChangGangJinView)
            {
                var jin = (ChangGangJinView)row.Tag;
                bd = GeometryHelpers.ToBound2d(jin.BoundingBox());
            }
            else if (row.Tag is RingItem)
            {
                var so = (RingItem)row.Tag;
                bd = GeometryHelpers.ToBound2d(so.ring.BoundingBox());
            }
            else return;
            // V12 and V13 of the show matrix are moved toward the negated bounding-box centre in
            // ten equal steps. Example: offset (0,0), centre (100,50) gives target (-100,-50) and
            // steps of (-10,-5).
            var matrax = canvas.GetShowMatrax();
            var v1 = new Point2d(matrax.V12, matrax.V13);
            var v2 = bd.MPoint;
            var s2 = new Point2d(-v2.X, -v2.Y) - v1;
            var p2 = s2.Length() / 10;
            s2 = s2.Normal();
            for (int i = 0; i < 10; i++)
            {
                v1 += s2 * p2;
                matrax.V12 = v1.X;
                matrax.V13 = v1.Y;
                canvas.SetShowMatrax(matrax);
                // Each step updates the canvas and sleeps 1 ms on the UI thread, so the grid
                // blocks during the ten steps.
                Thread.Sleep(1);
            }
        }
        void celss_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only right-clicks on the length columns 2 to 4 open the menu.
            if (e.Button != MouseButtons.Right)
                return;
            if (e.ColumnIndex < 2 || e.RowIndex < 0)
                return;
            menuRowIndex = e.RowIndex;
            menuColumnIndex = e.ColumnIndex;
            // The menu is rebuilt each time so the fill entries reflect the current selection.
            menuCell.Items.Clear();
            menuCell.Items.Add("复制");
            menuCell.Items.Add("粘贴");
            // Fill needs at least two selected cells to copy between.
            if (dgvRebars.SelectedCells.Count > 1)
            {
                menuCell.Items.Add("美化（升序）");
                menuCell.Items.Add("美化（降序）");
            }
            if (menuCell.Items.Count > 0)
                menuCell.Show(MousePosition.X, MousePosition.Y);
        }
        #endregion
    }
}
