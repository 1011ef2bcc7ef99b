using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using CADDraw.Shape;
using CADDraw.Tool;

namespace CADDraw.Forms
{
    /// <summary>
    /// 水平筋 attribute dialog: the wall block's properties in a grid. The caller sets mSpj (and its mspjId) before
    /// showing it; OK writes the block back: its number into the block's texts and its data onto the reference.
    /// </summary>
    public class SPJ_Attribute : GridDialog
    {
        public SPJ_Attribute() : base("水平筋", 300, 400)
        {
        }

        /// <summary>The wall block the grid edits.</summary>
        public Q_SPJ mSpj
        {
            get => (Q_SPJ)grid.SelectedObject;
            set => grid.SelectedObject = value;
        }

        /// <summary>On OK the block is rewritten, the reference found again by its id, in the caller's open transaction.</summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult != DialogResult.OK || mSpj == null)
                return;
            using (Transaction tr = Tools.WorkingTransaction())
            {
                mSpj.BlockRef = (BlockReference)tr.GetObject(mSpj.mspjId, OpenMode.ForWrite);
                mSpj.SpjNoji(mSpj.Number, tr, -1);
                mSpj.UpdateBlock(tr);
                tr.Commit();
            }
        }
    }
}
