/*
 * Drags one grip of an entity. On start, the grip's point becomes the base point, and typed input
 * is accepted only when the grip has an InputString handler. Mouse moves preview the drag with
 * MoveBy(v, false). A left click commits through Decompose, which calls MoveBy(v, true) and adds
 * an undo record if the entity changed. Typed text goes to the grip's handler instead. Both the
 * click and the typed text end by switching to no tool, and DraggedGrip is shared through Doc with
 * whatever set it before this tool started.
 */
using System;
using Snow;
using Grand;
using System.Windows.Forms;
using System.Drawing;

namespace MoveTools
{
    class MoveEntityTool : ToolBase
    {
        /// <summary>
        /// Move,rotate,scale,mirror,
        /// </summary>
        Matrax3d transform;
        /// <summary>
        ///  jig data
        /// </summary>
        Double jigData = 1;
        /// <summary>
        /// move tool
        /// </summary>
        /// <param name="move"></param>
        /// <param name="jigValue"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MoveEntityTool(Matrax3d move, double jigValue)
        {
            transform = move;
            jigData = jigValue;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool Initialization()
        {
            Doc.SetCursorMode(1);
            Doc.BasePoint = Doc.DraggedGrip.Point;
            // TakesInput is true only when the grip has an InputString handler, so only then does
            // InputString below get text.
            Doc.TakesInput = Doc.DraggedGrip.InputString != null;
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void LMouseDown(Point pt)
        {
            Point3d pd = Doc.FindPoint();
            // The commit happens at the current found point rather than at the raw click position
            // pt.
            Decompose(pd);
            // The value of ResetOnToolEnd is switched only around SwitchTool, then set back to
            // 0xFFFFFFFF.
            Doc.ResetOnToolEnd = 0xFFFFFFFC;
            Doc.SwitchTool(null);
            Doc.ResetOnToolEnd = 0xFFFFFFFF;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RMouseDown(Point pt)
        {
            // A right click ends the tool without calling Decompose, so no MoveBy with true and no
            // undo record are made.
            Doc.SwitchTool(null);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void MouseUp(MouseButtons bt, System.Drawing.Point pt)
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void MouseMove(Point pt)
        {
            if (Doc.DraggedGrip == null)
                return;
            // The vector runs from the grip's current point to the cursor, so each move applies
            // only the change since the previous one.
            Vector3d v = Doc.FindPoint() - Doc.DraggedGrip.Point;
            Doc.DraggedGrip.MoveBy(v, false);
            Doc.Redraw();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void MouseDoubleClick(MouseEventArgs e)
        {
            base.MouseDoubleClick(e);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override void OnStateChanged(Int32 a)
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void LoseFocus()
        {
            Doc.SetCursorMode(3);
            Doc.UpdateGrips();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Decompose(Point3d pt)
        {
            if (Doc.DraggedGrip == null)
                return;
            Vector3d v = (pt - Doc.DraggedGrip.Point);
            // Moves of 2 or less in both X and Y are dropped: an offset of (1.5, 1) commits
            // nothing, while (3, 0) commits.
            if (Math.Abs(v.X) > 2 || Math.Abs(v.Y) > 2)
            {
                // RevokeModify is created before MoveBy, the same order the editor commands use.
                RevokeModify rm = new RevokeModify(Doc.DraggedGrip.entity);
                Doc.DraggedGrip.MoveBy(v, true);
                // A record is added only when the grip reports a change.
                if (!Doc.DraggedGrip.Unchanged)
                {
                    Doc.StartRecord();
                    Doc.AddRecord(rm);
                    Doc.EndRecord();
                    Doc.DraggedGrip.entity.Created();
                }
            }
            // The grip is cleared whenever this point is reached, including after moves too small
            // to commit.
            Doc.DraggedGrip = null;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void InputString(String s)
        {
            // This dereferences DraggedGrip without a null check, unlike MouseMove and Decompose.
            if (Doc.DraggedGrip.InputString == null)
                return;
            Point3d pd = Doc.FindPoint();
            RevokeModify rm = new RevokeModify(Doc.DraggedGrip.entity);
            // The handler gets the entity, the grip, the text and the cursor point; a true result
            // means the entity changed and is recorded.
            if (Doc.DraggedGrip.InputString(Doc.DraggedGrip.entity, Doc.DraggedGrip, s, pd))
            {
                Doc.StartRecord();
                Doc.AddRecord(rm);
                Doc.EndRecord();
                Doc.DraggedGrip.entity.Created();
            }
            // The input is cleared and the tool ends whether or not the handler accepted the text.
            Doc.ClearInput();
            Doc.SwitchTool(null);
        }
    }
}
