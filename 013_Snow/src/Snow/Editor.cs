using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Grand;
using EntityPickingTools;
using EntitySelectionTools;
using PointPickingTools;
using TextInputTools;

namespace Snow
{
    /// <summary>
    /// A command's handle on its canvas. The command runs on a worker thread: each prompt sets
    /// the tool that answers it (on the canvas's thread) and blocks until the tool ends; edits
    /// run on the canvas's thread too.
    /// </summary>
    public class Editor
    {
        readonly SnowDraw doc;
        readonly AutoResetEvent wait = new AutoResetEvent(false);

        internal Editor(SnowDraw d) { doc = d; }

        public SnowDraw Doc { get { return doc; } }

        /// <summary>Sets t on the canvas and waits until it ends; t answers into r.</summary>
        T Prompt<T>(T r, ToolBase t) where T : PromptResult
        {
            doc.Run(new Action(() => doc.SwitchTool(t)));
            wait.WaitOne();
            return r;
        }

        public PromptPointResult GetPoint(string prompt)
        {
            var r = new PromptPointResult(wait);
            return Prompt(r, new PointPickTool(r, prompt));
        }

        /// <summary>A point, with a rubber line from basePoint.</summary>
        public PromptPointResult GetPoint(string prompt, Point3d basePoint)
        {
            var r = new PromptPointResult(wait);
            return Prompt(r, new PointPickTool(r, prompt, (Point3d?)basePoint));
        }

        public PromptPointResult GetPoint(string prompt, DrawJig jig)
        {
            var r = new PromptPointResult(wait);
            return Prompt(r, new PointPickTool(r, prompt, jig));
        }

        /// <summary>A point; on each cursor move action fits e to the cursor and e is drawn as the preview.</summary>
        public PromptPointResult GetPoint(string prompt, Entity e, Action<Entity, Point3d> action)
        {
            return GetPoint(prompt, new EntityActionJig(e, action));
        }

        public PromptEntityResult SelectEntity(string prompt, Func<Entity, bool> filter = null)
        {
            var r = new PromptEntityResult(wait);
            return Prompt(r, new EntityPickTool(r, prompt, filter));
        }

        /// <summary>Entities picked by clicks and boxes until a right click.</summary>
        public PromptEntitySResult SelectEntityS(string prompt, Func<Entity, bool> filter = null)
        {
            var r = new PromptEntitySResult(wait);
            return Prompt(r, new EntitySelectTool(r, prompt, filter));
        }

        /// <summary>The entities in one box of two clicks (Bound gives the box); a right click ends with RightClick. Value is null when no box was picked.</summary>
        public PromptEntitySResult PickEntityS(string prompt, Func<Entity, bool> filter = null)
        {
            var r = new PromptEntitySResult(wait) { entities = null };
            PromptPointResult p1 = GetPoint(prompt);
            if (p1.Status != PromptStatus.OK)
            {
                r.status = p1.Status == PromptStatus.None ? PromptStatus.RightClick : p1.Status;
                r.typedText = p1.StringResult;
                return r;
            }
            PromptPointResult p2 = GetPoint(prompt, new BoundsJig(p1.Value));
            if (p2.Status != PromptStatus.OK) { r.status = p2.Status; return r; }
            r.Box = new Bound2d(p1.Value.To2d(), p2.Value.To2d());
            r.entities = FindEntityAll(p1.Value, p2.Value, p1.Value.X < p2.Value.X, filter).ToArray();
            r.status = PromptStatus.OK;
            return r;
        }

        /// <summary>Picks entities one at a time until the prompt ends; each goes to picked with its box at once.</summary>
        public void SelectEntitysInEvent(string prompt, Action<Entity, Bound3d> picked)
        {
            for (PromptEntityResult r = SelectEntity(prompt); r.Status == PromptStatus.OK; r = SelectEntity(prompt))
            {
                picked(r.Value, r.Value.BoundingBox());
                Draw();
            }
        }

        public PromptInputString InputString(string prompt)
        {
            var r = new PromptInputString(wait);
            return Prompt(r, new TextInputTool(r, prompt));
        }

        /// <summary>Text typed in place: it shows at pt, h high, while it is typed.</summary>
        internal PromptResult InputInPlace(Point3d pt, double h)
        {
            doc.Run(new Action(() => doc.ShowInPlace(pt, h)));
            PromptInputString r = InputString("");
            doc.Run(new Action(() => doc.ShowInPlace(null, 0)));
            return r;
        }

        #region edits (on the canvas's thread)

        public void StartRecord() { doc.Run(new Action(doc.StartRecord)); }
        public void EndRecord() { doc.Run(new Action(doc.EndRecord)); }
        public void AddRecord(RevokeModify r) { doc.Run(new Action<RevokeModify>(doc.AddRecord), r); }

        /// <summary>Adds e; created true rebuilds it first (Entity.Created).</summary>
        public void AddEntity(Entity e, bool created)
        {
            if (created) e.CreatedEvent();
            doc.Run(new Action<Entity>(doc.AddEntity), e);
        }

        public void AddEntity(Entity e) { AddEntity(e, false); }

        public void AddEntitys(IEnumerable<Entity> es) { doc.Run(new Action<IEnumerable<Entity>>(doc.AddEntityS), es); }

        public void Remove(Entity e) { doc.Run(new Func<Entity, bool>(doc.Remove), e); }

        public void Remove(IEnumerable<Entity> es)
        {
            doc.Run(new Action(() => { foreach (Entity e in new List<Entity>(es)) doc.Remove(e); }));
        }

        public void ForEach(Action<Entity> f) { doc.Run(new Action<Action<Entity>>(doc.ForEach), f); }

        /// <summary>Selects es (replacing the selection).</summary>
        public void AddSelection(List<Entity> es) { doc.Run(new Action<List<Entity>, bool>(doc.AddSelection), es, false); }

        public void ClearSeleEntityS() { doc.Run(new Action(doc.ClearSeleEntityS)); }

        /// <summary>The selection there was when the command started; null for none.</summary>
        public Entity[] GetLastSelectionSet() { return doc.GetLastSelectionSet(); }

        /// <summary>e was changed (null: several were): it is rebuilt, the grips follow and the drawing is marked changed.</summary>
        public void Created(Entity e) { doc.Run(new Action<Entity>(doc.Created), e); }

        /// <summary>The entities selected now on the canvas.</summary>
        public Entity[] PresentSele() { return (Entity[])doc.Run(new Func<Entity[]>(doc.PresentSele)); }

        /// <summary>Marks the drawing changed and shows the changes now.</summary>
        public void Commit()
        {
            doc.IsChange = true;
            doc.Draw();
        }

        public void Draw() { doc.Draw(); }

        public int EntitySHashCode { get { return doc.EntitySHashCode; } }

        public List<Entity> FindEntityAll(Point3d p1, Point3d p2, bool window, Func<Entity, bool> filter)
        {
            return (List<Entity>)doc.Run(new Func<Point3d, Point3d, bool, Func<Entity, bool>, List<Entity>>(doc.SeleEntity2), p1, p2, window, filter);
        }

        public List<object> PickName(Entity e, Point3d pt)
        {
            return (List<object>)doc.Run(new Func<Entity, Point3d, List<object>>(doc.PickName), e, pt);
        }

        public void SetUcsRotate(double a) { doc.Run(new Action<double>(doc.SetUcsRotate), a); }

        /// <summary>Frames every entity (SnowDraw.ShowAll, on the canvas's thread).</summary>
        public void ShowAll() { doc.Run(new Action(doc.ShowAll)); }

        public void Invoke<T1, T2>(Action<T1, T2> f, T1 a, T2 b) { doc.Run(f, a, b); }

        public DialogResult MsgBox(string text, string caption = "")
        {
            return (DialogResult)doc.Run(new Func<DialogResult>(() => MessageBox.Show(doc, text, caption)));
        }

        public DialogResult ShowDialog(Form f)
        {
            return (DialogResult)doc.Run(new Func<DialogResult>(() => f.ShowDialog(doc)));
        }

        #endregion
    }
}
