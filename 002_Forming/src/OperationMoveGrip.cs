/*
 * Second stage of a grip drag, installed by Operate.MouseDown once a grip is grabbed. Mouse moves
 * preview the grip at the cursor through Move with false, and a left click commits through Move
 * with true at the catch point or cursor. Typed text may also finish the move through the grip.
 * Every finish releases the grip, ends snapping and restores a base Operate.
 */
using System.Windows.Forms;
using System.Drawing;
namespace Forming
{
    /// <summary>
    /// 移动图形的基本几何点
    /// </summary>
    class OperationMoveGrip : Operate
    {
        internal override void MouseDown(MouseEventArgs e)
        {
            if (this.mForm.SeleGrip == null)
            {
                // With no selected grip there is nothing to move, so the tool is dropped.
                this.mForm.Tool = null;
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // A commit only happens when the squared displacement exceeds 2: moving by (1,1)
                // gives 2 and is skipped, but the grip is still released below.
                Grand.Pointf pt = this.mForm.CatchPoint != null ? this.mForm.CatchPoint.Point : this.mForm.Target.GetPoint(e.Location);
                //---如果捕获到对象的位移为0则忽略移动数据
                if ((pt - this.mForm.SeleGrip.Point).LengthSqrd() > 2)
                {
                    //move的y必须为正交互，交由机构处理。
                    this.mForm.SeleGrip.Move(this.mForm, true, pt);
                }
                // Teardown order: release the grip, redraw grips, end snapping, clear the catch
                // point, restore the default operator, then redraw.
                this.mForm.SeleGrip = null;
                this.mForm.ShowGrip(true);
                this.mForm.CatchMaster.End();
                this.mForm.CatchPoint = null;
                this.mForm.mTool = new Operate(mForm);
                this.mForm.Draw();
            }
        }

        internal override bool MouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.mForm.SeleGrip == null) return false;
            this.mForm.CatchMaster.Find(e.Location);
            this.mForm.SeleGrip.Move(this.mForm, false, this.mForm.Target.GetPoint(e.Location));
            return true;
        }

        internal override void MouseDoubleClick(System.Windows.Forms.MouseEventArgs e)
        {

        }

        internal override void InPutString(string txt)
        {
            if (this.mForm.SeleGrip != null)
            {
                Grand.Pointf pt = this.mForm.Target.GetPoint(this.mForm.MousePoint);
                // Text is evaluated at the last mouse position; only when the grip returns true
                // does the move finish, otherwise the drag continues.
                if (this.mForm.SeleGrip.I_InPutString(txt, pt))
                {
                    this.mForm.SeleGrip = null;
                    this.mForm.ShowGrip(true);
                    this.mForm.CatchMaster.End();
                    this.mForm.CatchPoint = null;
                    this.mForm.mTool = new Operate(mForm);
                    this.mForm.Draw();
                }
            }
        }

    }
}
