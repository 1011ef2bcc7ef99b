using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grand;

namespace Forming
{
    /// <summary>
    /// Undo and redo of the canvas content: while EnableRevoke is on, every ContentChange (raised
    /// before a change) keeps copies of all figures; Revoke and Redo swap such copies back in.
    /// </summary>
    internal class RevokeList
    {
        private readonly Forming mForm;
        private readonly Stack<List<Figure>> mUndo = new Stack<List<Figure>>();
        private readonly Stack<List<Figure>> mRedo = new Stack<List<Figure>>();
        private bool mRestoring;

        internal RevokeList(Forming f)
        {
            mForm = f;
            f.ContentChange += (c, m, es, cause) =>
            {
                if (!mForm.EnableRevoke || mRestoring || es == null) return;
                mUndo.Push(Copy());
                mRedo.Clear();
            };
        }

        private List<Figure> Copy()
        {
            List<Figure> l = new List<Figure>();
            mForm.ForEach(e => { l.Add(e.Clone()); return false; });
            return l;
        }

        private void Restore(Stack<List<Figure>> from, Stack<List<Figure>> to)
        {
            if (from.Count == 0 || mForm.Entitys == null) return;
            to.Push(Copy());
            mRestoring = true;
            mForm.Clear();
            mForm.AddRange(from.Pop());
            mRestoring = false;
        }

        internal void Revoke() { Restore(mUndo, mRedo); }
        internal void Redo() { Restore(mRedo, mUndo); }
        internal void PopAll() { mUndo.Clear(); mRedo.Clear(); }
    }

    /// <summary>Dragging a figure with the left button, through the figure's own Drag.</summary>
    internal class EntityMoveMat
    {
        private readonly Forming mForm;
        internal Figure Entity;
        private Pointf mLast;
        private bool mMoved, mAnnounced;

        internal EntityMoveMat(Forming f) { mForm = f; }

        /// <summary>view (the transform at the click) is not needed: moves arrive in world units.</summary>
        internal void Start(Figure e, Pointf pt, MatrixF view) { Entity = e; mLast = pt; mMoved = mAnnounced = false; }

        internal void Move(Pointf pt)
        {
            if (Entity == null) return;
            Vectorf v = pt - mLast;
            // Announced once per drag, before the figure first changes.
            if (!mAnnounced) { mAnnounced = true; mForm.CallContentChange(0); }
            if (Entity.I_Drag(MatrixF.Translation(v.X, v.Y), mForm.Editor)) { mMoved = true; mLast = pt; }
        }

        /// <summary>Ends the drag; true when the figure moved (so the canvas redraws).</summary>
        internal bool End()
        {
            bool moved = mMoved;
            Entity = null;
            mMoved = mAnnounced = false;
            return moved;
        }

        /// <summary>The figure being dragged is drawn again on top of the others.</summary>
        internal void Draw(Monitor g)
        {
            if (Entity == null || !mMoved) return;
            g.SetColor(Entity.Color);
            Entity.I_Draw(g);
        }
    }

    /// <summary>In-place editing of a text that a figure draws (found by a double click).</summary>
    internal class EditTextBox
    {
        private readonly Figure mEntity;
        private readonly fText mText;
        private readonly string mEdit;
        private string mValue;
        private int mCaret, mAnchor;

        internal EditTextBox(Figure e, fText text, string edit)
        {
            mEntity = e; mText = text; mEdit = edit;
            mValue = text.Text ?? "";
            mAnchor = 0; mCaret = mValue.Length;
        }

        private Boundf Box(out MatrixF m)
        {
            Boundf b = Editor.Measure(mValue.Length == 0 ? " " : mValue, mText.Height, mText.Alignment);
            m = MatrixF.Rotation(-mText.Angle) * MatrixF.Scale(mText.Xscale, 1f) * MatrixF.Translation(mText.Point.X, mText.Point.Y);
            return b;
        }

        /// <summary>The character index nearest pt along the first row; -1 when pt is off the text.</summary>
        private int IndexAt(Pointf pt)
        {
            MatrixF m;
            Boundf b = Box(out m);
            Vectorf d = pt - (m * Pointf.Zero);
            Vectorf ax = (m * new Pointf(1, 0)) - (m * Pointf.Zero), ay = (m * new Pointf(0, 1)) - (m * Pointf.Zero);
            Pointf local = new Pointf(d * ax / ax.LengthSqrd(), d * ay / ay.LengthSqrd());
            if (!b.Expand(mText.Height, mText.Height).Contains(local)) return -1;
            float x = b.X1;
            for (int i = 0; i < mValue.Length; i++)
            {
                float w = SHX.TextType.InsideTextType.CharWidth(mValue[i], mText.Height);
                if (local.X < x + w / 2) return i;
                x += w;
            }
            return mValue.Length;
        }

        /// <summary>Places the caret; false when the click is off the text (editing then ends).</summary>
        internal bool MouseDown(Pointf pt)
        {
            int i = IndexAt(pt);
            if (i < 0) return false;
            mAnchor = mCaret = i;
            return true;
        }

        internal void MouseMove(Pointf pt)
        {
            int i = IndexAt(pt);
            if (i >= 0) mCaret = i;
        }

        /// <summary>Ends editing; with commit the figure receives the new text.</summary>
        internal void End(Forming f, bool commit)
        {
            if (!commit || mValue == mText.Text) return;
            f.CallContentChange(0);
            mEntity.I_ReceiveInput(mEdit, mValue);
        }

        private void Replace(string s)
        {
            int a = Math.Min(mAnchor, mCaret), b = Math.Max(mAnchor, mCaret);
            mValue = mValue.Substring(0, a) + s + mValue.Substring(b);
            mAnchor = mCaret = a + s.Length;
        }

        private string Selected { get { return mValue.Substring(Math.Min(mAnchor, mCaret), Math.Abs(mCaret - mAnchor)); } }

        /// <summary>Typed characters (WM_CHAR): backspace deletes, others replace the selection.</summary>
        internal bool InputText(ref Message m, Keys key)
        {
            if (m.Msg != 258) return false;
            char c = (char)(int)m.WParam;
            if (c == (char)8)
            {
                if (mAnchor == mCaret && mCaret > 0) mAnchor = mCaret - 1;
                Replace("");
            }
            else if (c == '\r') Replace("\n");
            else if (!char.IsControl(c)) Replace(c.ToString());
            else return false;
            m.Msg = 0;
            return true;
        }

        internal void KeyDown(TEXTEDIT_ACTION a)
        {
            if (a != TEXTEDIT_ACTION.PASTE && Selected.Length > 0) Clipboard.SetText(Selected);
            if (a == TEXTEDIT_ACTION.CUT) Replace("");
            else if (a == TEXTEDIT_ACTION.PASTE && Clipboard.ContainsText()) Replace(Clipboard.GetText());
        }

        /// <summary>The edited text in a frame, with the caret.</summary>
        internal void Draw(Monitor g)
        {
            MatrixF m;
            Boundf b = Box(out m);
            g.SetColor(Color.Yellow);
            g.DrawText(mValue, mText.Point, mText.Height, mText.Angle, mText.Alignment, mText.Xscale);
            g.DrawPolyline(new Pointf[] { m * new Pointf(b.X1, b.Y1), m * new Pointf(b.X2, b.Y1), m * new Pointf(b.X2, b.Y2), m * new Pointf(b.X1, b.Y2) }, 1, true);
            float x = b.X1;
            for (int i = 0; i < mCaret && i < mValue.Length && mValue[i] != '\n'; i++) x += SHX.TextType.InsideTextType.CharWidth(mValue[i], mText.Height);
            g.DrawLine(m * new Pointf(x, b.Y1), m * new Pointf(x, b.Y2));
        }
    }

    /// <summary>The drawing commands every canvas has: "pline" and "rectang", drawn as fPolyline.</summary>
    internal static class InsideTool
    {
        internal static void Load(Forming f)
        {
            f.AddCommand("pline", PLine);
            f.AddCommand("rectang", Rectang);
        }

        private static void PLine(object o)
        {
            Editor ed = (Editor)o;
            PointResult r = ed.GetPoint("指定起点:");
            if (r.Status != ResultStatus.OK) return;
            PolyLineJig jig = new PolyLineJig(r.Value);
            while ((r = ed.GetPoint("指定下一点:", jig)).Status == ResultStatus.OK) jig.Add(r.Value);
            Pointf[] pts = jig.ToArray();
            if (pts.Length < 2) return;
            ed.Add(new fPolyline(Array.ConvertAll(pts, p => new VertexF(p, 0))));
            ed.Draw();
        }

        private static void Rectang(object o)
        {
            Editor ed = (Editor)o;
            PointResult r = ed.GetPoint("指定第一个角点:");
            if (r.Status != ResultStatus.OK) return;
            Pointf a = r.Value;
            r = ed.GetPoint("指定另一个角点:", new RectangJig(a));
            if (r.Status != ResultStatus.OK) return;
            Boundf b = new Boundf(a, r.Value);
            ed.Add(new fPolyline(new VertexF[] { new VertexF(b.X1, b.Y1), new VertexF(b.X2, b.Y1), new VertexF(b.X2, b.Y2), new VertexF(b.X1, b.Y2) }) { Close = true });
            ed.Draw();
        }
    }
}
