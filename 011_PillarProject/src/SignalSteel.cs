using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Forming;
using Grand;

namespace PillarProject
{
    /// <summary>
    /// One bar size of the connection diagram (SignalForm) over the floor ruler, floors stacked from y 0
    /// upward in FloorGridView.GetFloor order. As LinkViewSteelTwo does for the old diagram, it shows two
    /// bars, mGap apart: the one spliced at each floor's low joint height and the one spliced at its high
    /// joint height. mDatas holds the joint data of each floor (by floor position), the data that
    /// PillarFloor.LinkDatas keeps under ID; SaveTo writes it there.
    /// </summary>
    internal class SignalSteel : Figure
    {
        private const int mGap = 500;

        internal JB_ZJ mJB;
        /// <summary>The positioning type picked on the toolbar (1 立面定位, 2 放射, 3 宽向); kept with the bar.</summary>
        internal int mType;
        internal float X;
        internal LinkData[] mDatas;
        /// <summary>
        /// The splices as last drawn: floor position (the id SetJeTou takes), bar (0 low, 1 high), lap length
        /// (0 for a point joint), x, and y of the splice point (a lap runs from y - length up to y).
        /// </summary>
        internal List<Tuple<int, int, int, float, float>> JETOUS = new List<Tuple<int, int, int, float, float>>();

        internal SignalSteel(JB_ZJ jb) : this(jb, 0) { }

        /// <summary>The joint data of each floor starts as a copy of what the floor keeps under ID.</summary>
        internal SignalSteel(JB_ZJ jb, int type)
        {
            mJB = jb;
            mType = type;
            Color = Color.Green;
            FloorGridView grid = PillarForm.FloorGridView;
            mDatas = new LinkData[grid.Count];
            for (int k = 0; k < mDatas.Length; k++)
            {
                LinkData data;
                mDatas[k] = grid.GetFloor(k).LinkDatas.TryGetValue(ID, out data) ? data.Clone() : new LinkData(ID);
            }
        }

        /// <summary>The key of this bar size's joint data in PillarFloor.LinkDatas (as FloorGridView.Find keys it).</summary>
        internal byte ID
        {
            get { return (byte)mJB.GetHashCode(); }
        }

        /// <summary>Sets the joint type and length expression of the floor at position id.</summary>
        internal void SetJeTou(int id, int type, string length)
        {
            if (id < 0 || id >= mDatas.Length) return;
            if (mDatas[id] == null) mDatas[id] = new LinkData(ID);
            if (mDatas[id].JtType == type && mDatas[id].JLenght == length) return;
            // Announced before the change, as canvas edits are (undo copy, the form's unsaved flag).
            if (Doc != null) Doc.Editor.ContentChange(0);
            // The type is set first: setting it clears the length.
            mDatas[id].JtType = type;
            mDatas[id].JLenght = length;
        }

        /// <summary>Puts a copy of each floor's joint data into that floor's LinkDatas under ID.</summary>
        internal void SaveTo()
        {
            FloorGridView grid = PillarForm.FloorGridView;
            for (int k = 0; k < mDatas.Length && k < grid.Count; k++)
            {
                if (mDatas[k] != null) grid.GetFloor(k).LinkDatas[ID] = mDatas[k].Clone();
            }
        }

        protected override void Draw(Monitor g)
        {
            Draw2(g);
        }

        /// <summary>
        /// Both bars from y 0 to 50 below the top floor's top (as the old diagram's top bars end), their
        /// splices (type 1 a dot, 2 a stroke, 3 to 5 the lap beside the bar with its length) and the bar size
        /// below; JETOUS is filled on the way.
        /// </summary>
        internal void Draw2(Monitor g)
        {
            JETOUS.Clear();
            FloorGridView grid = PillarForm.FloorGridView;
            float top = 0;
            for (int k = 0; k < grid.Count; k++) top += grid.GetFloor(k).Height;
            for (int b = 0; b < 2; b++)
            {
                float x = X + b * mGap;
                g.SetColor(Color);
                if (top > 50) g.DrawPolyline(new Pointf[] { new Pointf(x, 0), new Pointf(x, top - 50) }, 30);
                float y0 = 0;
                for (int k = 0; k < grid.Count && k < mDatas.Length; k++)
                {
                    PillarFloor floor = grid.GetFloor(k);
                    LinkData data = mDatas[k] ?? new LinkData(ID);
                    // Unset heights and type fall back as FloorGridView.GetJieTou does.
                    int h = b == 0 ? (data.LLenght > 0 ? data.LLenght : grid.mDuanZhuang) : (data.HLenght > 0 ? data.HLenght : grid.mChangZhuang);
                    int type = data.JtType > 0 ? data.JtType : 1;
                    int len = type > 2 ? new FloorJieTou(null, type, data.JLenght).GetJieTouLen((int)mJB.ZJ, floor.GetMaoGuLength(mJB), floor.GetLaLength(mJB)) : 0;
                    Pointf pt = new Pointf(x, y0 + h);
                    JETOUS.Add(Tuple.Create(k, b, len, pt.X, pt.Y));
                    g.SetColor(Color.Red);
                    if (type == 1) g.FillCircle(pt, 30);
                    else if (type == 2) g.DrawPolyline(new Pointf[] { pt + Vectorf.YAxis * 40, pt - Vectorf.YAxis * 40 }, 40);
                    else if (len > 0)
                    {
                        g.DrawPolyline(new Pointf[] { new Pointf(x - 40, pt.Y - len), new Pointf(x - 40, pt.Y) }, 30);
                        g.DrawText(len.ToString(), new Pointf(x - 70, pt.Y - len * 0.5f), 50, MathUtil.PI270, 1, 0.7f);
                    }
                    y0 += floor.Height;
                }
            }
            g.SetColor(Color.Red);
            g.DrawText(mJB.RepString, new Pointf(X + mGap / 2, -300), 300, 0, 5, 0.7f);
        }

        public override Figure Clone()
        {
            SignalSteel s = new SignalSteel(mJB, mType) { X = X, Color = Color };
            for (int k = 0; k < mDatas.Length && k < s.mDatas.Length; k++) s.mDatas[k] = mDatas[k] == null ? null : mDatas[k].Clone();
            return s;
        }

        /// <summary>Puts the canvas's SignalSteels in order of X (left to right), after its other figures.</summary>
        internal static void SortX(Editor e)
        {
            e.Invoke<FigureCollection, List<SignalSteel>>((fs, steels) =>
            {
                for (int i = 0; i < fs.Count; i++) if (fs[i] is SignalSteel) steels.Add((SignalSteel)fs[i]);
                foreach (SignalSteel s in steels) fs.Remove(s);
                foreach (SignalSteel s in steels.OrderBy(t => t.X)) fs.Add(s);
            }, e.Entitys, new List<SignalSteel>());
        }
    }
}
