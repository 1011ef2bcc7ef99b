/*
 * Edits text in entities in two steps. On a left click, TextEditTool picks entities in a small
 * square around the click and asks the document for an edit key at that point. The first entity
 * that yields a key gets a ReceiveTool. ReceiveTool shows the key as the mouse string, turns on
 * text input, and passes the typed text with the key's string to the entity's ReceiveInput. An
 * undo record is made only when that call returns true.
 */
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
            Doc.SetCursorMode(2);
            Doc.SetMouseString3(StringTable.StringLookup.kKFohySiAA(5702));
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void LMouseDown(System.Drawing.Point pt)
        {
            // This tool ends before picking, so a click that finds nothing editable simply leaves
            // it.
            Doc.SwitchTool(null);
            // Builds a pick square centred on the click, reaching PickBoxHalfSide pixels in each
            // direction.
            System.Drawing.Point p1 = new System.Drawing.Point(pt.X - Doc.PickBoxHalfSide, pt.Y - Doc.PickBoxHalfSide);
            System.Drawing.Point p2 = new System.Drawing.Point(pt.X + Doc.PickBoxHalfSide, pt.Y + Doc.PickBoxHalfSide);
            List<Entity> hit = Doc.PickEntities(false, true, new IntRectangle(p1, p2), null, false);
            if (hit.Count > 0)
            {
                FindTextBox(hit, pt);
            }
        }
        /// <summary>Starts editing the first text under pt that its entity marked with Geometry.EditText.</summary>
        void FindTextBox(List<Entity> es, System.Drawing.Point pt)
        {
            // Entities are tried in the order PickEntities returned them, and the first non-null
            // key wins.
            foreach (Entity e in es)
            {
                object key = Doc.EditTextAt(e, pt);
                if (key != null) { Doc.SwitchTool(new ReceiveTool(e, key)); return; }
            }
        }

        /// <summary>Takes the typed text into the entity's ReceiveInput as one undo step.</summary>
        internal class ReceiveTool : ToolBase
        {
            readonly Entity entity;
            readonly object key;
            public ReceiveTool(Entity e, object key) { entity = e; this.key = key; }
            public override bool Initialization()
            {
                // The key's ToString is both the prompt shown here and the name later passed to
                // ReceiveInput.
                Doc.SetMouseString3(key.ToString());
                Doc.TakesInput = true;
                return true;
            }
            public override void LMouseDown(System.Drawing.Point pt) { Doc.SwitchTool(null); }
            public override void InputString(string text)
            {
                // RevokeModify is created before ReceiveInput changes the entity.
                RevokeModify rm = new RevokeModify(entity);
                if (entity.ReceiveInput(key.ToString(), text))
                {
                    Doc.StartRecord();
                    Doc.AddRecord(rm);
                    Doc.EndRecord();
                    entity.Created();
                }
                // The tool ends whether or not the entity accepted the text.
                Doc.SwitchTool(null);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RMouseDown(System.Drawing.Point pt)
        {
            Doc.SwitchTool(null);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void LoseFocus()
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void MouseDoubleClick(System.Windows.Forms.MouseEventArgs arg)
        {
        }
        /// <summary>
        /// Typed text is ignored in this first step; only ReceiveTool takes input.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void InputString(String str)
        {
        }
    }
}
