using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Grand;

namespace Snow
{
    /// <summary>
    /// What a prompt gave back. An Editor prompt builds one, sets the tool that answers it and
    /// waits until the tool ends (LoseFocus calls EndPrompt, which releases the wait).
    /// The answering tool sets status and, for typed text, typedText.
    /// </summary>
    public class PromptResult
    {
        internal PromptStatus status = PromptStatus.None;
        internal string typedText = "";
        readonly EventWaitHandle wait;
        bool stopped;

        internal PromptResult(EventWaitHandle wait) { this.wait = wait; }

        public PromptStatus Status { get { return status; } }
        /// <summary>The text typed instead of an answer (Status Keyword).</summary>
        public string StringResult { get { return typedText; } }

        /// <summary>Ends the prompt: the waiting command goes on (once, however often it is called).</summary>
        internal void EndPrompt()
        {
            if (stopped) return;
            stopped = true;
            wait.Set();
        }
    }

    public class PromptPointResult : PromptResult
    {
        /// <summary>The point (snapped), the pixel clicked and the key that ended the prompt.</summary>
        internal Point3d point;
        internal Point pixel;
        internal Keys endKey;

        internal PromptPointResult(EventWaitHandle wait) : base(wait) { }

        public Point3d Value { get { return point; } }
        public Keys KeyCode { get { return endKey; } }
    }

    public class PromptEntityResult : PromptResult
    {
        /// <summary>The entity, the drawing point and the pixel it was picked at.</summary>
        internal Entity entity;
        internal Point3d point;
        internal Point pixel;

        internal PromptEntityResult(EventWaitHandle wait) : base(wait) { }

        public Entity Value { get { return entity; } }
        public Point3d Point { get { return point; } }
    }

    public class PromptEntitySResult : PromptResult
    {
        internal Entity[] entities = new Entity[0];
        /// <summary>The box a PickEntityS dragged; null for other prompts.</summary>
        internal Bound2d? Box;

        internal PromptEntitySResult(EventWaitHandle wait) : base(wait) { }

        public Entity[] Value { get { return entities; } }
        /// <summary>The box dragged (PickEntityS), else the plan box of the picked entities.</summary>
        public Bound2d Bound { get { return Box ?? Entity.GetListBoundingBox(entities); } }
    }

    public class PromptInputString : PromptResult
    {
        internal PromptInputString(EventWaitHandle wait) : base(wait) { }

        public string Value { get { return typedText; } }
    }

    /// <summary>
    /// Live drawing that follows the cursor while a point is asked for. BasePoint is the base
    /// point the prompt measures from (the orthogonal lock and the rubber line use it).
    /// </summary>
    public abstract class DrawJig
    {
        internal Point3d? BasePoint;

        public abstract void WorldDraw(Point3d pt, Geometry g);
    }

    /// <summary>A line from the base point to the cursor.</summary>
    public class RubberLineJig : DrawJig
    {
        readonly Point3d start;

        public RubberLineJig(Point3d? basePoint, Point3d start)
        {
            BasePoint = basePoint;
            this.start = start;
        }

        public override void WorldDraw(Point3d pt, Geometry g)
        {
            g.SetColor(Color.White);
            g.DrawLine(start, pt);
        }
    }

    /// <summary>An entity that an action fits to the cursor before it is drawn.</summary>
    class EntityActionJig : DrawJig
    {
        readonly Entity entity;
        readonly System.Action<Entity, Point3d> action;

        public EntityActionJig(Entity e, System.Action<Entity, Point3d> action)
        {
            entity = e;
            this.action = action;
        }

        public override void WorldDraw(Point3d pt, Geometry g)
        {
            action(entity, pt);
            g.SetColor(entity.Color);
            entity.Draw(g);
        }
    }

    /// <summary>
    /// An interaction tool of the canvas: it gets the mouse and typed text while it is set
    /// (SnowDraw.SwitchTool) and ends itself by setting null; LoseFocus is its last call.
    /// CursorJig is the jig drawn at the cursor while the tool is set. The base handles the
    /// idle canvas: clicks select and grips drag.
    /// </summary>
    public abstract class ToolBase
    {
        public SnowDraw Doc;
        internal DrawJig CursorJig;

        /// <summary>Called when the tool is set; false refuses it (the idle tool stays).</summary>
        public virtual bool Initialization() { return true; }
        public virtual void LMouseDown(Point pt) { Doc.IdleClick(pt); }
        public virtual void RMouseDown(Point pt) { Doc.SwitchTool(null); }
        public virtual void MouseMove(Point pt) { Doc.IdleMove(pt); }
        public virtual void MouseUp(MouseButtons bt, Point pt) { }
        public virtual void MouseDoubleClick(MouseEventArgs e) { Doc.IdleDoubleClick(e.Location); }
        public virtual void LoseFocus() { }
        public virtual void InputString(string text) { Doc.Command(text); }

        /// <summary>Escape ends the tool with status Cancel; other keys are left to the canvas.</summary>
        internal virtual void OnKeyDown(Keys key)
        {
            if (key != Keys.Escape) return;
            SetPromptStatus((int)PromptStatus.Cancel);
            Doc.SwitchTool(null);
        }

        internal virtual void SetPromptStatus(int status) { }
        internal virtual void OnStateChanged(int state) { }
    }

    /// <summary>The tool of a canvas with no command running.</summary>
    sealed class IdleTool : ToolBase
    {
        public override void LoseFocus() { Doc.SetCursorMode(3); }
    }

    /// <summary>
    /// State of the running command. A prompt whose text starts with the keep marker asks that
    /// the selection it makes stays selected when the prompt ends (SetKeepSelection(true)); the
    /// canvas clears the flag when the command ends.
    /// </summary>
    static class CommandState
    {
        internal static volatile bool KeepSelection;

        internal static void SetKeepSelection(bool keep) { KeepSelection = keep; }
    }
}
