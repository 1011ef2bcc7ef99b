using Snow;
using System;
using System.Collections.Generic;
using Snow.Bounds;

namespace TextTools
{
    internal class TextEditTool : ToolBase
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override Boolean Initialization()
        {
            Doc.vfaWUXl72F(2);
            Doc.SetMouseString3(StringTable.StringLookup.kKFohySiAA(5702));
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void LMouseDown(System.Drawing.Point pt)
        {
            Doc.duJWjOnSQT(null);
            // Builds a pick square centred on the click, reaching WycTYDByWm pixels in each
            // direction.
            System.Drawing.Point p1 = new System.Drawing.Point(pt.X - Doc.WycTYDByWm, pt.Y - Doc.WycTYDByWm);
            System.Drawing.Point p2 = new System.Drawing.Point(pt.X + Doc.WycTYDByWm, pt.Y + Doc.WycTYDByWm);
            // Only the entities under that square are passed on, so a click away from any text
            // does nothing.
            List<Entity> ltse = Doc.qjRWqsusV8(false, true, new IntRectangle(p1, p2), null, false);
            if (ltse.Count > 0)
            {
                FindTextBox(ltse, pt);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RMouseDown(System.Drawing.Point pt)
        {
            Doc.duJWjOnSQT(null);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void LoseFocus()
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void MouseDoubleClick(System.Windows.Forms.MouseEventArgs arg)
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void InputString(String str)
        {
        }
    }
}
