using CADDraw.Shape;

namespace CADDraw.Forms
{
    /// <summary>
    /// 立筋 attribute dialog: the wall vertical bar's properties in a grid. The caller sets mlijin before showing it
    /// and rebuilds the bar (GetLiJin) when the dialog ends with OK.
    /// </summary>
    public class LJ_Attribute : GridDialog
    {
        public LJ_Attribute() : base("立筋", 300, 400)
        {
        }

        /// <summary>The bar the grid edits.</summary>
        public Q_LiJin mlijin
        {
            get => (Q_LiJin)grid.SelectedObject;
            set => grid.SelectedObject = value;
        }
    }
}
