using System.Windows.Forms;

namespace Etable
{
    /// <summary>
    /// A free editable table (columns made by NewTable): Delete empties the selected cells.
    /// </summary>
    public class TableGrid : DataGridHelper
    {
        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && !IsCurrentCellInEditMode)
            {
                foreach (DataGridViewCell c in SelectedCells)
                    if (!c.ReadOnly && !c.OwningRow.IsNewRow)
                        c.Value = "";
                return true;
            }
            return base.ProcessDataGridViewKey(e);
        }
    }
}
