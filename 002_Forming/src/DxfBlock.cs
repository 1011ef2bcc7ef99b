/*
 * Hit-tests drawn figures against a selection box and supplies shared angle and bitmap helpers.
 * MonitorPick receives the same draw calls a figure makes for rendering, but instead of painting
 * it sorts each primitive against its box by the index its Intersect call returns and counts the
 * results in Val; isPick turns the tally into a yes/no answer and clears it. fText is a text
 * figure whose Draw calls SetEdit("text") before DrawText, which lets MonitorPick in method 2
 * capture a copy of a hit text in Text. MathUtil holds angle constants, degree/radian conversion,
 * angle normalization and a text-to-bitmap helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Grand;
using Forming.SHX;

namespace Forming
{
    public static class MathUtil
    {
        /// <summary>
        /// Full turn in radians, stored as float; the normalization methods wrap angles by this
        /// value, so results carry float rounding.
        /// </summary>
        public static readonly float PI2;
        public static readonly float PI90;
        public static readonly float PI270;
        /// <summary>
        /// Tiny epsilon set in the static constructor.
        /// </summary>
        public static readonly float ZERO;
        /// <summary>
        /// Win32 input method manager imports.
        /// </summary>
        [DllImport("Imm32.dll")]
        internal static extern IntPtr ImmGetContext(IntPtr hWnd);
        [DllImport("Imm32.dll")]
        internal static extern IntPtr ImmAssociateContext(IntPtr hWnd, IntPtr hIMC);
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float TODU(float angle) { return angle * 57.29578f; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float TOHU(float angle) { return angle * 0.017453292f; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double NormalizeAngle(double angle)
        {
            while (angle < 0)
            {
                angle += PI2;
            }
            while (angle > PI2)
            {
                angle -= PI2;
            }
            return angle;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double NormalizeAngleTwoPi(double angle)
        {
            // NaN would never pass the comparisons below, so it is mapped to 0 explicitly.
            if (double.IsNaN(angle)) return 0;

            double result = angle;

            if (result < 0)
            {
                // Removes whole turns in one step using Math.Floor: for -1, Floor(-1/6.283) is -1,
                // so the result is -1 + 6.283 = 5.283; for 7, Floor is 1, giving 0.717. Exactly
                // PI2 is left as is.
                result -= PI2 * Math.Floor(result / PI2);
            }
            else if (result > PI2)
            {
                result -= PI2 * Math.Floor(result / PI2);
            }
            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Swap<T>(ref T a, ref T b)
        {
            T x = a; a = b; b = x;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Bitmap GetBitmap(string txt)
        {
            Font font = new Font("宋体", 10);
            SizeF size = TextRenderer.MeasureText(txt, font);
            Bitmap bitmap = new Bitmap((int)size.Width, (int)size.Height + 4);
            Graphics g = Graphics.FromImage(bitmap);
            SolidBrush brus = new SolidBrush(Color.FromArgb(191 + 8, 191 + 8, 191 + 29));
            g.FillRectangle(brus, 0, 0, bitmap.Width, bitmap.Height);
            // The (2,3) offset leaves a margin inside the extra height added above.
            g.DrawString(txt, font, new SolidBrush(Color.Blue), 2, 3);
            g.Dispose();
            font.Dispose();
            brus.Dispose();
            return bitmap;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static MathUtil()
        {
            PI2 = (float)(2 * Math.PI);
            PI90 = (float)(Math.PI / 2);
            PI270 = (float)(Math.PI * 3 / 2);
            ZERO = 0.00000000000001f;
        }
    }
    internal class MonitorPick : Monitor
    {
        /// <summary>
        /// Tally indexed by the box intersection result; index 0 counts primitives outside the box,
        /// 1 those inside, 2 those crossing it.
        /// </summary>
        uint[] Val = new uint[3]; // 0外 1面 2都
        /// <summary>
        /// Pick mode: 0 needs everything inside the box, 1 accepts any touch, 2 picks only text
        /// (all non-text draw calls return early when it is above 1).
        /// </summary>
        int method;
        Boundf m_box;
        internal string Edit;
        internal fText Text;
        internal bool SeleHide;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MonitorPick(Boundf b, int met, bool hide) { m_box = b; method = met; Edit = ""; SeleHide = hide; }
        /// <summary>
        /// True when the monitor's modes say primitives should not be counted; under mode 4 hidden
        /// items still count if SeleHide was passed as true.
        /// </summary>
        bool isProhibit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (GetMode(2) > 0) return true;
                if (GetMode(4) > 0)
                {
                    if (SeleHide) return false;
                    return true;
                }
                if (GetMode(1) > 0) return true;
                return false;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool isPick()
        {
            // Nothing counted means no geometry was tested, so the figure is not picked.
            if (Val[0] == 0 && Val[1] == 0 && Val[2] == 0) return false;
            bool cond;
            // Mode 0 is a window pick: at least one primitive inside, none outside and none
            // crossing. Other modes accept any primitive inside or crossing.
            if (method == 0) cond = Val[0] == 0 && Val[1] > 0 && Val[2] == 0;
            else cond = Val[1] > 0 || Val[2] != 0;
            // The tally is cleared here, so isPick must be called once per figure after drawing it
            // and before the next figure is drawn.
            Val[0] = 0; Val[1] = 0; Val[2] = 0;
            return cond;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetEdit(string v)
        {
            // Records the edit key only while in text mode and before a text has been captured;
            // fText.Draw passes "text" here just before its DrawText call.
            if (method == 2 && Text == null && v != null && v.Length > 0) 
                Edit = v;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetColor(Color color)
        {
            mColor = color;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawLine(float x1, float y1, float x2, float y2)
        {
            if (isProhibit || method > 1) return;
            Val[m_box.Intersect(new Segment(x1, y1, x2, y2))]++;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawLine(Pointf sp, Pointf ep)
        {
            if (isProhibit || method > 1) return;
            Val[m_box.Intersect(new Segment(sp, ep))]++;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawLine(Pointf sp, Vectorf n)
        {
            // An infinite line is first clipped to the view bound; if it misses the view nothing
            // is counted, otherwise the resulting segment is tested like any other.
            Pointf[] pts = mViewBound.Intersect(sp, n);
            if (pts != null) DrawLine(pts[0], pts[1]);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawPath(GraphicsPath path)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawText(string text, Pointf pt, float size, float angle=0, int alignment=0, float xscale=1f)
        {
            if (isProhibit) return;
            // In text mode a text is only tested when SetEdit armed Edit and no text has been
            // captured yet, so the first hit text wins.
            if (method == 2 && (Text != null || Edit == "")) return;
            WORDROW[] d = TextType.InsideTextType.GetWORDS(text, size);
            if (d != null && d.Length > 0) 
            {
                float padding = 0.2f * size;
                // Rows are size tall with 0.2·size gaps: 3 rows of size 10 give 30 + 2·2 = 34.
                float tall = size * d.Length + padding * (d.Length - 1);
                float wide = d.Max(u => u.Width);
                // Shared static value, overwritten by every text tested here.
                Monitor.TextWidth = wide * xscale;
                // Alignment bits: 4 centres vertically, 8 puts the block below the insertion
                // point, 1 centres horizontally, 2 right-aligns; with neither bit the block
                // extends up and right from the point.
                float wy = (alignment & 4) > 0 ? -tall / 2 : (alignment & 8) > 0 ? -tall : 0;
                float wx = (alignment & 1) > 0 ? -wide / 2 : (alignment & 2) > 0 ? -wide : 0;
                MatrixF m = MatrixF.Rotation(-angle);
                m *= MatrixF.Scale(xscale, 1f); m *= MatrixF.Translation(pt.X, pt.Y);
                // Corners of the whole text block, rotated, x-scaled and moved to the insertion
                // point, give a bounding box for a quick first test.
                Pointf[] q = new Pointf[4] { m * new Pointf(wx, wy), m * new Pointf(wx, wy + tall), m*new Pointf(wx + wide, wy + tall), m*new Pointf(wx + wide, wy) };
                int n = m_box.Intersect(new Boundf(q));
                if (n == 0) Val[0]++;
                else if (n == 1) Val[1]++;
                else
                {
                    // When the block's box crosses the selection, each row is tested on its own;
                    // wy starts at the top row's base (e.g. tall - size when unaligned) and steps
                    // down by size + padding per row.
                    wx = 0; wy = (alignment & 4) > 0 ? tall / 2 - size : (alignment & 8) > 0 ? -size : tall - size;
                    m = MatrixF.Rotation(-angle);
                    m *= MatrixF.Scale(xscale, 1f); m *= MatrixF.Translation(pt.X, pt.Y);
                    for (int i = 0; i < d.Length; i++)
                        {
                        // Each row is offset by its own width, so short rows in a centred or
                        // right-aligned block are tested where they are actually placed.
                        wx = (alignment & 1) > 0 ? -d[i].Width / 2 : (alignment & 2) > 0 ? -d[i].Width : 0;
                        Val[d[i].IntersectsWith(m_box, wx, wy, m)]++;
                        wy -= size + padding;
                    }
                }
            }
            // On a hit in text mode, a new fText with the drawn parameters is stored for the
            // caller; on a miss Edit is cleared so the next text needs its own SetEdit.
            if (method == 2 && (Val[1] > 0 || Val[2] > 0))
            {
                Text = new fText(pt, text, size); Text.Color = mColor; // 隐藏的属性 颜色
                Text.Angle = angle; Text.Alignment = alignment; Text.Xscale = xscale;
            }
            else if(method == 2) Edit = "";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawText2(string text, Pointf pt, float size, int alignment=0)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<VertexF> pts, float w, bool closed)
        {
            if (isProhibit || method > 1) return;
            // An open polyline has one segment fewer than its vertices; a closed one adds the
            // last-to-first segment via the wrap in p2. An open empty list gives count -1 and
            // loops zero times.
            int count = pts.Count;
            if (!closed) count--;
            for (int i = 0; i < count; i++)
            {
                // A non-zero bulge on the start vertex makes the segment an arc.
                VertexF p2 = (i == pts.Count - 1) ? pts[0] : pts[i + 1];
                // 检测是否圆弧线段
                if (pts[i].Bulge == 0) DrawLine(pts[i].Point, p2.Point);
                else DrawArc(pts[i].Point, p2.Point, pts[i].Bulge);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<Pointf> pts, float w, bool closed)
        {
            if (isProhibit || method > 1) return;
            int count = pts.Count;
            if (!closed) count--;
            for (int i = 0; i < count; i++)
            {
                Pointf p2 = (i == pts.Count - 1) ? pts[0] : pts[i + 1];
                DrawLine(pts[i], p2);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawArc(Arcf arc)
        {
            if (isProhibit || method > 1) return;
            Val[m_box.Intersect(arc)]++;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawArc(Pointf sp, Pointf ep, float bulge)
        {
            if (isProhibit || method > 1) return;
            // The bulge form is turned into an Arcf and tested from the arc's side.
            Arcf arc = new Arcf(sp, ep, bulge);
            Val[arc.Intersect(m_box)]++;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FillCircle(Pointf pt, float r)
        {
            if (isProhibit || method > 1) return;
            Val[m_box.IntersectDisc(pt, r)]++;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Around(IList<VertexF> pts, int swg, int ewg, float r, float w)
        {
            if (isProhibit || method > 1) return;
            // The outline built from the vertices, the two ints and the radius is tested as one
            // shape; the width w is not used in the test.
            Around2 ar = new Around2(pts, swg, ewg, r);
            Val[ar.Intersect(m_box)]++;
        }
    }
    /// <summary>
    /// Single-line or multi-row text figure placed at an insertion point with height, rotation
    /// angle, alignment bits and horizontal scale.
    /// </summary>
    public class fText : Figure
    {
        Pointf mPoint;
        string mText;
        float mHeight;
        float mAngle;
        byte mAlignment;
        float mXscale;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public fText() { mXscale = 1; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public fText(Pointf pt, string txt, float h) { mXscale = 1; mPoint = pt; mText = txt; mHeight = h; }
        public Pointf Point
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mPoint; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mPoint = value; }
        }
        public string Text
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mText; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mText = value; }
        }
        public float Height
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mHeight; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mHeight = value; }
        }
        public float Angle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mAngle; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mAngle = value; }
        }
        /// <summary>
        /// Stored as a byte, so the setter keeps only the low 8 bits of the value passed.
        /// </summary>
        public int Alignment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mAlignment; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mAlignment = (byte)value; }
        }
        public float Xscale
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mXscale; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mXscale = value; }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Draw(Monitor g)
        {
            // The SetEdit call must come first: a text-mode MonitorPick only tests text after it
            // has been armed.
            g.SetEdit("text");
            g.DrawText(mText, mPoint, mHeight, mAngle, mAlignment, mXscale);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void GetGrips(List<Grip> gs)
        {
            // The single grip is the insertion point.
            gs.Add(new Grip(mPoint, 0, false));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void MoveGrip(Grip gp, Vectorf v)
        {
            // The grip's original point plus the drag vector becomes the new insertion point.
            mPoint = gp.Point + v;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool ReceiveInput(string edit, string value)
        {
            // Null or empty input is rejected and leaves the text unchanged.
            if (String.IsNullOrEmpty(value) || value == "") return false;
            mText = value;
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Transform(MatrixF m)
        {
            // Only the insertion point is transformed; height, angle and scale stay as they were.
            mPoint = m * mPoint;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteFile(FStream f)
        {
            // Field order written here must match ReadFile exactly; the alignment byte needs the
            // stream to be an ArrayStream, or the cast throws.
            base.WriteFile(f);
            f.WritePointf(mPoint);
            f.WriteText(mText, Encoding.Default);
            f.WriteFloat(mHeight);
            f.WriteFloat(mAngle);
            f.WriteFloat(mXscale);
            ((ArrayStream)f).WriteByte(mAlignment);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ReadFile(FStream f)
        {
            // Reads back in the same order WriteFile wrote, using the same default encoding for
            // the string.
            base.ReadFile(f);
            mPoint = f.ReadPointf();
            mText = f.ReadText(Encoding.Default);
            mHeight = f.ReadFloat();
            mAngle = f.ReadFloat();
            mXscale = f.ReadFloat();
            mAlignment = (byte)((ArrayStream)f).ReadByte();
        }
    }
}
