/*
 * Draws an aligned dimension with two left clicks and stays active for the next one. The first
 * click creates a zero-length dimension at the found point and holds it as the document's dynamic
 * entity. The second click sets its end, adds it between StartRecord and EndRecord, and clears the
 * dynamic entity so the following click starts a new dimension. A right click while drawing
 * discards the unfinished dimension and installs a fresh tool; otherwise it leaves the tool.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using Snow;
using Grand;

namespace EvroZo
{
    public class DrawAlignedDimTool : ToolBase
    {

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool Initialization()
        {
            Doc.EndRecord();
            Doc.Reduction();
            Doc.OpenFindPoint(true);
            Doc.SetMouseString3("Select the first point(or input B-start C-close P-undo L-window's length Enter-end D-highlight)");
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void LMouseDown(Point pt)
        {
            //在图面点击
            if(Doc.DynamicEntity == null)
            {
                var pt2 = Doc.FindPoint().To2d();
                // Both ends start at the same point, so the dimension has zero length until End is
                // set.
                Doc.DynamicEntity = new DbAlignedDim(pt2, pt2);
                Doc.SetMouseString3("Select the last point(or input D-var)");
            }
            else
            {
                // The cast relies on the dynamic entity having been created by the first click
                // above.
                var dim = (DbAlignedDim)Doc.DynamicEntity;
                dim.End = Doc.FindPoint().To2d();
                // No record is left open once the dimension has been added.
                Doc.StartRecord();
                Doc.AddEntity(dim);
                Doc.EndRecord();
                // Clearing it returns the tool to the first-point state.
                Doc.DynamicEntity = null;
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RMouseDown(Point pt)
        {
            //如果当前在画线模式
            if (Doc.DynamicEntity != null)
            {
                Doc.DynamicEntity = null;
                // A new instance replaces the tool instead of leaving it, so drawing can restart
                // from the first point.
                Doc.setTool(new DrawAlignedDimTool());
            }
            else //如果当前不在画线模式
                Doc.setTool(null);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void MouseMove(Point pt)
        {
            // Nothing is being drawn before the first click.
            if (Doc.DynamicEntity == null) return;
            var dim = (DbAlignedDim)Doc.DynamicEntity;
        }
    }
}
