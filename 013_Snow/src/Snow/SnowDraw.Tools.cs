using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Grand;
using Snow.Bounds;

namespace Snow
{
    /// <summary>The canvas's tools, commands, typed input and mouse handling.</summary>
    public partial class SnowDraw
    {
        ToolBase tool;
        /// <summary>Cursor look set by the tools: 0 box drag, 1 cross hair (point), 2 pick box, 3 idle.</summary>
        int cursorMode = 3;
        Point mouse, downAt;
        string prompt = "";
        readonly StringBuilder input = new StringBuilder();
        /// <summary>Where text typed in place shows (Editor.InputInPlace), and its height.</summary>
        Point3d? inPlace;
        double inPlaceHeight;
        Entity[] lastSelection;
        readonly Dictionary<string, CommandVoid> commands = new Dictionary<string, CommandVoid>();
        Thread commandThread;

        /// <summary>The base point of the prompt under way (orthogonal lock, rubber line); null for none.</summary>
        internal Point3d? BasePoint;
        /// <summary>True while the tool takes typed text.</summary>
        internal bool TakesInput;
        /// <summary>Half the side of the pick box, in pixels.</summary>
        internal int PickBoxHalfSide = 5;
        /// <summary>The key that handed the typed text on (Enter or Space; none for a right click).</summary>
        internal Keys InputKey;
        /// <summary>
        /// What ending a tool resets (bits as in Reduction: 1 grips, 2 selection, 4 text typed in
        /// place, 8 prompt text, 16 snap). The grip tool keeps grips and selection.
        /// </summary>
        internal uint ResetOnToolEnd = 0xFFFFFFFF;

        internal void SetCursorMode(int mode) { cursorMode = mode; }

        /// <summary>Overlay redraw (jig, cursor, prompt).</summary>
        internal void Redraw() { Draw(); }

        /// <summary>Clears the typed text.</summary>
        internal void ClearInput() { input.Length = 0; }

        /// <summary>
        /// Sets the tool (null: back to the idle tool). The old tool loses focus first (a prompt
        /// tool then releases its waiting command); then the canvas state in ResetOnToolEnd is reset.
        /// </summary>
        internal void SwitchTool(ToolBase t)
        {
            lock (gate) SetTool(t);
        }

        void SetTool(ToolBase t)
        {
            ToolBase old = tool;
            tool = new IdleTool { Doc = this };
            old.LoseFocus();
            uint keep = CommandState.KeepSelection ? ~2u : 0xFFFFFFFF;
            Reduction(ResetOnToolEnd & keep);
            if (t != null)
            {
                t.Doc = this;
                tool = t;
                if (!t.Initialization()) { tool = new IdleTool { Doc = this }; t.LoseFocus(); }
            }
            Draw();
        }

        /// <summary>Sets a modeless tool (null ends the current one).</summary>
        public void setTool(ToolBase t) { SwitchTool(t); }

        /// <summary>The same as setTool (014's find-and-replace tool ends itself with it).</summary>
        public void setTool2(ToolBase t) { SwitchTool(t); }

        /// <summary>Resets the canvas state the bits of mask name (see ResetOnToolEnd).</summary>
        internal void Reduction(uint mask)
        {
            if ((mask & 1) != 0) { grips.Clear(); DraggedGrip = null; }
            if ((mask & 2) != 0) ClearSeleEntityS();
            if ((mask & 4) != 0) inPlace = null;
            if ((mask & 8) != 0) { prompt = ""; input.Length = 0; TakesInput = false; }
            if ((mask & 16) != 0) snapped = null;
        }

        /// <summary>Clears selection, grips, snap and prompt (a tool calls it when it starts).</summary>
        public void Reduction() { Reduction(0xFFFFFFFF); }

        /// <summary>Turns object snap on or off for the tool under way.</summary>
        public void OpenFindPoint(bool open) { AllowFindPoint = open; }

        /// <summary>The prompt shown beside the cursor.</summary>
        public void SetMouseString3(string text) { prompt = text ?? ""; Draw(); }

        internal void ShowInPlace(Point3d? pt, double h) { inPlace = pt; inPlaceHeight = h; }

        #region commands

        public Editor GetEditor() { return new Editor(this); }

        public void AddCommand(string name, CommandVoid c) { commands[name.Trim().ToLower()] = c; }

        /// <summary>Runs a command added by AddCommand; false for an unknown name.</summary>
        public bool Command(string name)
        {
            CommandVoid c;
            if (!commands.TryGetValue((name ?? "").Trim().ToLower(), out c)) return false;
            Command(c, true);
            return true;
        }

        /// <summary>
        /// Runs c with a new Editor, on a worker thread when thread is true (its prompts wait
        /// for the canvas's tools), else at once on the caller's thread. A running command is
        /// ended first: its prompt is cancelled.
        /// </summary>
        public void Command(CommandVoid c, bool thread = true)
        {
            lastSelection = SeleEntityS.Count > 0 ? SeleEntityS.ToArray() : null;
            if (commandThread != null && commandThread.IsAlive) { SwitchTool(null); commandThread.Join(1000); }
            Editor ed = new Editor(this);
            if (!thread) { c(ed); Draw(); return; }
            commandThread = new Thread(() =>
            {
                try { c(ed); }
                catch (Exception ex) when (!(ex is ThreadAbortException))
                {
                    // A failing command must not take the host down with its worker thread.
                    Run(new Action(() => MessageBox.Show(this, ex.Message, ex.GetType().Name)));
                }
                finally
                {
                    CommandState.KeepSelection = false;
                    if (recordDepth > 0) Run(new Action(EndRecordAll));
                    Draw();
                }
            }) { IsBackground = true };
            commandThread.SetApartmentState(ApartmentState.STA);
            commandThread.Start();
        }

        /// <summary>
        /// Runs c as Command(c) does, then end with the same Editor on the canvas's thread once c
        /// has returned, however it ended (done, cancelled, or ended by the next command).
        /// </summary>
        public void Command(CommandVoid c, CommandVoid end)
        {
            Command(ed =>
            {
                try { c(ed); }
                finally { Run(new Action(() => end(ed))); }
            });
        }

        /// <summary>The selection there was when the running command started (null: none).</summary>
        internal Entity[] GetLastSelectionSet() { return lastSelection; }

        void EndRecordAll() { while (recordDepth > 0) EndRecord(); }

        /// <summary>
        /// Without a window a command's edits run at once on its own thread; this gate keeps them from
        /// interleaving with a tool change under way on another thread (whose prompt release wakes the command).
        /// </summary>
        readonly object gate = new object();

        /// <summary>Runs d on the canvas's thread and waits for it (at once when already there or without a window).</summary>
        internal object Run(Delegate d, params object[] args)
        {
            if (InvokeRequired) return Invoke(d, args);
            lock (gate) return d.DynamicInvoke(args);
        }

        #endregion

        #region mouse and keys

        protected override bool IsInputKey(Keys k)
        {
            return k == Keys.Escape || k == Keys.Enter || k == Keys.Space || base.IsInputKey(k);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            mouse = downAt = e.Location;
            if (e.Button == MouseButtons.Left) tool.LMouseDown(e.Location);
            else if (e.Button == MouseButtons.Right)
            {
                if (input.Length > 0) SubmitInput(Keys.None);
                else tool.RMouseDown(e.Location);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Point last = mouse;
            mouse = e.Location;
            if (e.Button == MouseButtons.Middle) Pan(e.X - last.X, e.Y - last.Y);
            else
            {
                tool.MouseMove(e.Location);
                Draw();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            mouse = e.Location;
            tool.MouseUp(e.Button, e.Location);
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            ZoomAt(e.Delta > 0 ? 1.25 : 0.8, e.Location);
            base.OnMouseWheel(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle) ShowAll();
            else if (e.Button == MouseButtons.Left) tool.MouseDoubleClick(e);
            base.OnMouseDoubleClick(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape && input.Length > 0) { input.Length = 0; Draw(); }
            else if (e.KeyCode == Keys.Escape || e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F12 || e.KeyCode >= Keys.PageUp && e.KeyCode <= Keys.Down)
                tool.OnKeyDown(e.KeyCode);
            else if (e.KeyCode == Keys.Delete && tool is IdleTool && SeleEntityS.Count > 0)
            {
                StartRecord();
                foreach (Entity x in SeleEntityS.ToArray()) Remove(x);
                EndRecord();
                ClearSeleEntityS();
                Draw();
            }
            base.OnKeyDown(e);
        }

        /// <summary>Typed characters gather in the input; Enter or Space hands them to the tool.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            if (c == '\r' || (c == ' ' && inPlace == null)) SubmitInput(c == ' ' ? Keys.Space : Keys.Enter);
            else if (c == '\b') { if (input.Length > 0) input.Length--; }
            else if (!char.IsControl(c)) input.Append(c);
            e.Handled = true;
            Draw();
            base.OnKeyPress(e);
        }

        void SubmitInput(Keys key)
        {
            InputKey = key;
            string t = input.ToString().Trim();
            input.Length = 0;
            tool.InputString(t);
            Draw();
        }

        #endregion
    }
}
