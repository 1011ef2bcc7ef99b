/*
 * Holds one user-drawn pillar: its name, stirrup settings, start and end elevations (stored as the
 * entered value times 1000), outline lines, corner vertices, stirrups, lead wires and any other
 * loose figures. Add, AddRange and Remove sort incoming figures by type into the typed arrays.
 * After vertex changes they re-run PillarMath.HighLow, and after stirrup changes they rebuild the
 * GuJinView labels with CreatorView. Count and the indexer expose everything as one flat sequence
 * for the canvas, including dimension and label views built on demand. Write and Read serialize
 * the fields in a fixed order behind a version byte, and Open must call CreatorView after Read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Grand;
using Forming;
using PillarOper;
using static PillarOper.ShapeWare;
using System.Runtime.CompilerServices;
using System.Drawing;

namespace PillarOper
{
    /// <summary>
    /// 表示一个用户绘制的柱子
    /// </summary>
    public class Shape : FigureCollection
    {
        public string mName;
        /// <summary>
        /// Pillar-wide stirrup setting; GetErrString treats a ZJ1 of 0 as missing, and SetValue in
        /// modify mode only overwrites it when the source's ZJ1 is non-zero.
        /// </summary>
        public JB_2ZJ_2JJ_BTE mJB;
        /// <summary>
        /// Optional second setting; null whenever GuJinText2 is given text that does not parse, and
        /// written to file behind a presence flag.
        /// </summary>
        public JB_ZJ_JJ? mJB2;
        /// <summary>
        /// mStart and mEnd hold elevations scaled by 1000 and rounded by _Round, so the text "3.6"
        /// is stored as 3600.
        /// </summary>
        public int mStart;
        public int mEnd;
        /// <summary>
        /// Each typed array is null rather than empty when it has no items; AddArray and
        /// RemoveArray create and drop them, and the *Count properties map null to 0.
        /// </summary>
        public SideLines[] Lines;
        public PillarVert[] Verts;
        public Arounds[] Aros;
        public LeadWire[] Wires;
        //编辑柱子时使用GuJinViews布局Aro的箍筋显示和编辑
        List<GuJinView> GuJinViews;
        /// <summary>
        /// 保存一个多段线
        /// </summary>
        public List<Figure> Figures;

        //参数设置
        public Func<int> G_BF = () => ShapeWareSet.G_BF;
        /// <summary>
        /// These are delegates, so each call reads the current ShapeWareSet value instead of one
        /// captured when the Shape was built.
        /// </summary>
        public Func<int> L_BF = () => ShapeWareSet.L_BF;

        public Shape()
        {
            // Figures starts as an empty list while the typed arrays stay null, so Count and the
            // indexer can read Figures.Count without a null check.
            Figures = new List<Figure>();
        }

        /// <summary>
        /// With modify false every field shown is copied; with modify true the own name is kept,
        /// mJB is kept unless the source's ZJ1 is non-zero, and the elevations are kept unless the
        /// source has mStart &lt; mEnd. The arrays are assigned by reference, and Wires and mJB2
        /// are left as they are.
        /// </summary>
        internal void SetValue(Shape sp, bool modify)
        {
            if (!modify)
                mName = sp.mName;

            if (!modify || sp.mJB.ZJ1 != 0)
                mJB = sp.mJB;

            if (!modify || sp.mStart < sp.mEnd)
            {
                mStart = sp.mStart;
                mEnd = sp.mEnd;
            }

            Lines = sp.Lines;
            Verts = sp.Verts;
            Aros = sp.Aros;
            Figures = sp.Figures;

            // The stirrup array was just replaced, so the labels are rebuilt to match it.
            CreatorView();
        }

        /// <summary>
        /// Appends one entry for this pillar, of the form name(start - end) followed by the
        /// messages, only when mJB.ZJ1 is 0 or any vertex has a ZJ of 0; a newline separates it
        /// from text already in sb.
        /// </summary>
        internal void GetErrString(StringBuilder sb)
        {
            bool flag1 = mJB.ZJ1 == 0;

            bool flag2 = false;
            if (Verts != null)
            {
                foreach (PillarVert vert in Verts)
                    if (vert.JB.ZJ == 0)
                    {
                        flag2 = true;
                        break;
                    }
            }

            if (flag1 || flag2)
            {
                if (sb.Length > 0) sb.Append('\n');
                sb.Append(this.mName);
                sb.Append('(');
                sb.Append(GaoText);
                sb.Append(')');
                if (flag1) sb.Append("缺主箍筋");
                if (flag1 && flag2) sb.Append("，有一个或多个角筋没指定");
                if (flag2) sb.Append("有一个或多个角筋没指定");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int LineCount
        {
            get
            {
                if (Lines == null) return 0;
                return Lines.Length;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int VertCount
        {
            get
            {
                if (this.Verts == null) return 0;
                return this.Verts.Length;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int AroCount
        {
            get
            {
                if (Aros == null)
                    return 0;
                return Aros.Length;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int WireCount
        {
            get
            {
                if (Wires == null)
                    return 0;
                return Wires.Length;
            }
        }

        /// <summary>
        /// 获取角筋的最大直径
        /// </summary>
        public int GetMaxZJ()
        {
            // With no vertices the result is 20; otherwise it is the largest vertex ZJ but never
            // below 10, so vertices of 8 and 8 give 10 while 25 and 18 give 25.
            if (VertCount == 0) return 20;

            int maxZJ = 10;
            for (int i = 0; i < VertCount; i++)
            {
                if (Verts[i].JB.ZJ.ToInt32() > maxZJ)
                    maxZJ = Verts[i].JB.ZJ.ToInt32();
            }

            return maxZJ;
        }

        /// <summary>
        /// Routes a figure by its runtime type; anything not one of the four typed kinds goes to
        /// Figures.
        /// </summary>
        public void Add(Figure e)
        {
            if (e is SideLines)
                AddArray<SideLines>(ref Lines, e as SideLines);
            else if (e is PillarVert)
            {
                // A vertex is only stored when CatchVert accepts its position against the outline.
                if (CatchVert(e as PillarVert))
                {
                    AddArray<PillarVert>(ref Verts, e as PillarVert);
                    // HighLow is re-run over all lines and vertices after each vertex is added.
                    PillarMath.HighLow(Lines, Verts, true);
                }
            }
            else if (e is Arounds)
            {
                AddArray<Arounds>(ref Aros, e as Arounds);
                // Every stirrup change rebuilds the whole label column so positions and texts stay
                // in step with Aros.
                CreatorView();
            }
            else if (e is LeadWire)
                AddArray<LeadWire>(ref Wires, e as LeadWire);
            else
                Figures.Add(e);
        }

        /// <summary>
        /// Gathers each kind into its own list first, so every array is resized once and HighLow
        /// and CreatorView run at most once per call. Unlike Add, vertices here are not passed
        /// through CatchVert, and items keep their order within each kind.
        /// </summary>
        public void AddRange(IList<Figure> es)
        {
            List<SideLines> line = new List<SideLines>();
            List<PillarVert> vert = new List<PillarVert>();
            List<Arounds> aro = new List<Arounds>();
            List<LeadWire> wire = new List<LeadWire>();

            for (int i = 0; i < es.Count; i++)
            {
                if (es[i] is SideLines)
                    line.Add(es[i] as SideLines);
                else if (es[i] is PillarVert)
                    vert.Add(es[i] as PillarVert);
                else if (es[i] is Arounds)
                    aro.Add(es[i] as Arounds);
                else if (es[i] is LeadWire)
                    wire.Add(es[i] as LeadWire);
                // The outline dimensions and stirrup labels are views the shape builds from its lines
                // and stirrups (the canvas's undo hands back copies of them): they are not kept as figures.
                else if (!(es[i] is PillarMath.SideLineDimX || es[i] is PillarMath.SideLineDimY || es[i] is GuJinView))
                    Figures.Add(es[i]);
            }

            if (line.Count > 0)
                AddRangeArray<SideLines>(ref Lines, line);
            if (vert.Count > 0)
            {
                AddRangeArray<PillarVert>(ref Verts, vert);
                PillarMath.HighLow(Lines, Verts, true);
            }
            if (aro.Count > 0)
            {
                AddRangeArray<Arounds>(ref Aros, aro);
                CreatorView();
            }
            if (wire.Count > 0)
                AddRangeArray<LeadWire>(ref Wires, wire);
        }

        /// <summary>
        /// Removes a figure from the array or list that holds it; a figure that is not found leaves
        /// everything unchanged.
        /// </summary>
        public void Remove(Figure e)
        {
            if (e is SideLines)
            {
                // Removing a line is refused while only one line is left, so an outline never
                // loses its last line through this method.
                if (Lines != null && Lines.Length < 2) return;

                RemoveArray<SideLines>(ref Lines, e as SideLines);
                return;
            }

            if (e is PillarVert)
            {
                RemoveArray<PillarVert>(ref Verts, e as PillarVert);
                return;
            }

            if (e is Arounds)
            {
                RemoveArray<Arounds>(ref Aros, e as Arounds);
                // The labels are rebuilt so a removed stirrup's label disappears with it.
                CreatorView();

                return;
            }

            if (e is LeadWire)
            {
                RemoveArray<LeadWire>(ref Wires, e as LeadWire);
                return;
            }

            // Dimension and label views are never stored in Figures, so for them this finds
            // nothing and has no effect.
            Figures.Remove(e);
        }

        /// <summary>
        /// Returns the shape to its just-constructed state, label views included, while name,
        /// settings and elevations stay.
        /// </summary>
        public void Clear()
        {
            Lines = null;
            Verts = null;
            Aros = null;
            Wires = null;
            GuJinViews = null;
            Figures = new List<Figure>();
        }

        /// <summary>
        /// Deep-copies each array element with its own Clone, but no label views are built, so the
        /// copy shows none until CreatorView or CreatorView2 is called on it. When Figures is empty
        /// the copy keeps its own new empty list.
        /// </summary>
        public Shape Clone()
        {
            Shape sp = new Shape();
            sp.mName = mName;
            sp.mJB = mJB;
            if (mJB2 != null) sp.mJB2 = mJB2.Value;
            sp.mStart = mStart;
            sp.mEnd = mEnd;

            if (Lines != null)
                sp.Lines = Lines.Select(p => (SideLines)p.Clone()).ToArray();
            if (Verts != null)
                sp.Verts = Verts.Select(p => (PillarVert)p.Clone()).ToArray();
            if (Aros != null)
                sp.Aros = Aros.Select(p => (Arounds)p.Clone()).ToArray();
            if (Wires != null)
                sp.Wires = Wires.Select(p => (LeadWire)p.Clone()).ToArray();
            if (Figures.Count > 0)
                sp.Figures = Figures.Select(p => p.Clone()).ToList();

            return sp;
        }

        /// <summary>
        /// Same rule as GetMaxZJ: 20 with no vertices, otherwise the largest ZJ with a floor of 10.
        /// </summary>
        internal int GetBigZj()
        {
            if (Verts == null || Verts.Length == 0) return 20;

            int bigZj = 10;
            for (int i = 0; i < Verts.Length; i++)
                if (Verts[i].JB.ZJ > bigZj) bigZj = (int)Verts[i].JB.ZJ;

            return bigZj;
        }

        /// <summary>
        /// 剪切轮廓线和角筋和箍筋,保留柱子的名称和开始结束标高
        /// </summary>
        internal void Reduction(Shape shape)
        {
            if (shape.Lines != null)
                this.Lines = shape.Lines.Select(p => (SideLines)p.Clone()).ToArray();
            else
                this.Lines = null;

            if (shape.Verts != null)
                this.Verts = shape.Verts.Select(p => (PillarVert)p.Clone()).ToArray();
            else
                this.Verts = null;

            if (shape.Aros != null)
                this.Aros = shape.Aros.Select(p => (Arounds)p.Clone()).ToArray();
            else
                this.Aros = null;

            if (shape.Wires != null)
                this.Wires = shape.Wires.Select(p => (LeadWire)p.Clone()).ToArray();
            else
                this.Wires = null;

            this.Figures = shape.Figures.Select(p => p.Clone()).ToList();

            CreatorView();
        }

        /// <summary>
        /// 设置Jao(翘筋属性)
        /// </summary>
        public void SetJao()
        {
            // Horn points from every line's mData are pooled first, so each vertex is tested
            // against all lines at once.
            List<Pointf> horns = new List<Pointf>();
            for (int i = 0; i < LineCount; i++)
                this.Lines[i].mData.GetHornPoints(horns);

            for (int i = 0; i < VertCount; i++)
            {
                PillarVert vert = this.Verts[i];
                // The flag is reset first so a vertex that no longer sits at a horn loses it.
                vert.IsJao = false;
                for (int j = 0; j < horns.Count; j++)
                {
                    // Squared distance within 100 means within 10 units: a horn at (6, 8) from the
                    // vertex gives 36 + 64 = 100 and counts, while (6, 9) gives 117 and does not.
                    if ((horns[j] - vert.Point).LengthSqrd() <= 100)
                    {
                        vert.IsJao = true;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 枚举所有的Figure
        /// </summary>
        public void ForEach(Func<Figure, bool> f)
        {
            for (int i = 0; i < Count; i++)
                if (f(this[i])) break;
        }

        [System.ComponentModel.Browsable(false)]
        public int Count
        {
            get
            {
                // Each line is counted three times, once for itself and once for each of its X and
                // Y dimension views; 4 lines, 6 vertices, 2 stirrups, 0 wires, 2 labels and 1
                // figure give 12 + 6 + 2 + 0 + 2 + 1 = 23.
                int i = LineCount * 3 + VertCount + AroCount + WireCount;
                if (GuJinViews != null) i += GuJinViews.Count;
                i += Figures.Count;
                return i;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public Figure this[int i]
        {
            // The flat order is lines, their X dimensions, their Y dimensions, vertices, stirrups,
            // wires, labels, then loose figures; each block subtracts its size from i before the
            // next is tested, and an index past the end returns null.
            get
            {
                if (i < LineCount)
                    return Lines[i];
                i -= LineCount;

                if (i < LineCount)
                {
                    SideLines line = Lines[i];
                    // Dimension views are created on first access and cached on the line, so later
                    // reads return the same object.
                    if (line.DimX == null)
                        line.DimX = new PillarMath.SideLineDimX(line);
                    return line.DimX;
                }
                i -= LineCount;

                if (i < LineCount)
                {
                    SideLines line = Lines[i];
                    if (line.DimY == null)
                        line.DimY = new PillarMath.SideLineDimY(line);
                    return line.DimY;
                }
                i -= LineCount;

                if (i < VertCount)
                    return Verts[i];
                i -= VertCount;

                if (i < AroCount)
                    return Aros[i];
                i -= AroCount;

                if (i < WireCount)
                    return Wires[i];
                i -= WireCount;

                if (GuJinViews != null)
                {
                    if (i < GuJinViews.Count)
                        return GuJinViews[i];
                    i -= GuJinViews.Count;
                }

                if (i < Figures.Count)
                    return Figures[i];

                return null;
            }
        }

        /// <summary>
        /// Grows the array by one slot and appends; a null array becomes a one-element array.
        /// </summary>
        void AddArray<T>(ref T[] ts, T t)
        {
            if (ts == null)
            {
                ts = new T[] { t };
                return;
            }

            int length = ts.Length;
            Array.Resize<T>(ref ts, length + 1);
            ts[length] = t;
        }

        /// <summary>
        /// Appends all of es in order after the existing items; an empty or null es leaves ts
        /// untouched.
        /// </summary>
        void AddRangeArray<T>(ref T[] ts, IList<T> es)
        {
            if (es == null || es.Count == 0) return;

            if (ts == null)
            {
                ts = es.ToArray();
                return;
            }

            int i1 = ts.Length;
            int i2 = 0;
            Array.Resize<T>(ref ts, i1 + es.Count);
            for (; i1 < ts.Length; i1++)
                ts[i1] = es[i2++];
        }

        /// <summary>
        /// Removes only the first element that Equals t, shifting later items down and shrinking by
        /// one; with no match nothing changes. An empty array, or removing the sole element, turns
        /// the array into null, matching how the *Count properties read null.
        /// </summary>
        void RemoveArray<T>(ref T[] ts, T t)
        {
            if (ts == null) return;
            if (ts.Length == 0) { ts = null; return; }
            if (ts.Length == 1)
            {
                if (ts[0].Equals(t))
                    ts = null;
                return;
            }

            for (int i = 0; i < ts.Length; i++)
            {
                if (ts[i].Equals(t))
                {
                    for (int j = i + 1; j < ts.Length; j++)
                        ts[j - 1] = ts[j];
                    Array.Resize<T>(ref ts, ts.Length - 1);
                    break;
                }
            }
        }

        [System.ComponentModel.Category("柱")]
        [System.ComponentModel.DisplayName("名称")]
        public string Name
        {
            // A null name reads as ""; assigning trims the text and ignores a blank result, so the
            // name cannot be cleared through this property.
            get { return (mName == null) ? "" : mName; }
            set
            {
                string name = value.Trim();
                if (name == "") return;
                mName = name;
            }
        }

        [System.ComponentModel.DisplayName("箍筋")]
        [System.ComponentModel.Category("柱")]
        public string GuJinText
        {
            get { return mJB.ToString(); }
            set
            {
                // Text that does not parse leaves mJB as it was.
                JB_2ZJ_2JJ_BTE? j = JB_2ZJ_2JJ_BTE.Extract(ref value);
                if (j != null) mJB = j.Value;
            }
        }

        [System.ComponentModel.DisplayName("核心箍")]
        [System.ComponentModel.Category("柱")]
        public string GuJinText2
        {
            get
            {
                if (mJB2 != null)
                    return mJB2.Value.ToString();
                return "";
            }
            set
            {
                // Unlike GuJinText, text that does not parse, including empty text, clears mJB2.
                JB_ZJ_JJ? j = JB_ZJ_JJ.Extract(ref value);
                if (j != null)
                    mJB2 = j.Value;
                else
                    mJB2 = null;
            }
        }

        /// <summary>
        /// Rounds half away from zero with a small bias: 3600.4 becomes 3600, 3600.5 becomes 3601
        /// and -2.5 becomes -3; 0 goes to the second branch and still gives 0.
        /// </summary>
        int _Round(double v)
        {
            if (v > 0) return (int)(v + 0.501);
            return (int)(v - 0.501);
        }

        [System.ComponentModel.DisplayName("止标高")]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [System.ComponentModel.TypeConverter(typeof(BiaoGaoConverter))]
        [System.ComponentModel.Category("柱")]
        public string EndText
        {
            get
            {
                // Shows the stored value divided by 1000, with a zero value shown as "定位" and a
                // whole number given a ".0", so 3600 shows "3.6" and 3000 shows "3.0".
                string t = (mEnd / 1000.0).ToString();
                if (t == "0")
                    t = "定位";
                else if (!t.Contains('.'))
                    t += ".0";
                return t;
            }
            set
            {
                double t = Grand.Text.Val(value);
                // Parsed values above 632 are ignored; otherwise "3.6" is stored as 3600.
                if (t > 632) return;
                mEnd = _Round(t * 1000);
            }
        }

        [System.ComponentModel.DisplayName("起标高")]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [System.ComponentModel.TypeConverter(typeof(BiaoGaoConverter))]
        [System.ComponentModel.Category("柱")]
        public string StartText
        {
            get
            {
                // Same display rule as EndText, applied to mStart.
                string t = (mStart / 1000.0).ToString();
                if (t == "0")
                    t = "定位";
                else if (!t.Contains('.'))
                    t += ".0";
                return t;
            }
            set
            {
                double t = Grand.Text.Val(value);
                // Same limit and scaling as EndText, applied to mStart.
                if (t > 632) return;
                mStart = _Round(t * 1000);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string NameAndGaoText
        {
            get { return Name + "(" + StartText + " - " + EndText; }
        }

        [System.ComponentModel.Browsable(false)]
        public string GaoText
        {
            // Start and end text joined by " - "; GetErrString puts this inside the parentheses
            // after the name.
            get { return StartText + " - " + EndText; }
        }
        //角筋
        internal List<SL_JB_ZJ> GangJinTexts()
        {
            if (VertCount == 0) return null;

            // Works on a copy of the vertex JB_ZJ values, so sorting does not reorder Verts.
            JB_ZJ[] gijs = new JB_ZJ[VertCount];
            for (int i = 0; i < VertCount; i++)
                gijs[i] = Verts[i].JB;

            // Sorts by JB byte ascending, then ZJ descending, so equal settings end up adjacent.
            Array.Sort<JB_ZJ>(gijs, (a, b) =>
            {
                if (a.JB != b.JB)
                    return a.JB.ToByte().CompareTo(b.JB.ToByte());
                return -(a.ZJ.ToInt32().CompareTo(b.ZJ.ToInt32()));
            });

            List<SL_JB_ZJ> list = new List<SL_JB_ZJ>();
            // Run-length merges adjacent equal entries into one SL_JB_ZJ whose SL is the count;
            // the inner loop advances i past the merged items. With four vertices of the same JB
            // and ZJ 25, 25, 20, 20 the result is two entries, each with SL 2.
            for (int i = 0; i < VertCount; i++)
            {
                SL_JB_ZJ gj = (SL_JB_ZJ)gijs[i];
                gj.SL = 1;
                for (int j = i + 1; j < VertCount; j++)
                {
                    if (gijs[i] != gijs[j]) break;
                    gj.SL++;
                    i++;
                }
                list.Add(gj);
            }
            return list;
        }
        //角筋
        internal string GangJinText()
        {
            // GangJinTexts returns null when there are no vertices, which becomes an empty string
            // here.
            List<SL_JB_ZJ> gjs = GangJinTexts();
            if (gjs == null) return "";

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < gjs.Count; i++)
            {
                // The grouped entries are joined with '+' in the sorted order.
                if (i > 0) sb.Append('+');
                sb.Append(gjs[i].RepString);
            }
            return sb.ToString();
        }

        //此柱子的范围
        internal Boundf LinesBound()
        {
            if (LineCount == 0) return new Boundf();

            // The first non-empty line bound is taken as is and later ones are merged with Update,
            // so the default Boundf never takes part; with no lines, or only empty bounds, an
            // empty Boundf is returned.
            Boundf bound = new Boundf();
            bool flag = true;
            for (int i = 0; i < LineCount; i++)
            {
                Boundf b = Lines[i].LinesBound();
                if (!b.IsEmpty)
                {
                    if (flag) { bound = b; flag = false; }
                    else bound.Update(b);
                }
            }
            return bound;
        }
        //箍筋属性1-2
        static internal string getJBZJtext(JB_2ZJ_2JJ g)
        {
            // Four cases: neither part set gives "无", only JJ1 gives the JJ text, only ZJ1 gives
            // the JBZJ text, and both give JBZJ followed by JJ.
            if (g.ZJ1 == 0 && g.JJ1 == 0) return "无";
            if (g.ZJ1 == 0) return g.JJString();
            if (g.JJ1 == 0) return g.JBZJString(false);
            return g.JBZJString(false) + g.JJString();
        }

        internal void CreatorView2()
        {
            // Builds labels only when none exist, keeping existing label objects and their state
            // otherwise.
            if (GuJinViews == null)
                CreatorView();
        }

        /// <summary>
        /// Discards old labels and lays out one per stirrup in a column 150 units right of the
        /// outline's X2, stepping 90 down in Y per label. h centres the column on the outline
        /// height: a height of 600 with 2 stirrups gives h = (600 - 180) / 2 = 210, so labels sit
        /// at Y2 - 300 and Y2 - 390.
        /// </summary>
        internal void CreatorView()
        {
            if (AroCount == 0)
            {
                GuJinViews = null;
                return;
            }

            GuJinViews = new List<GuJinView>();

            Boundf bound = LinesBound();
            float h = bound.Height - AroCount * 90;
            h *= 0.5f;

            Pointf pt = new Pointf(bound.X2 + 150, bound.Y2 - h - 90);
            for (int i = 0; i < AroCount; i++)
            {
                GuJinViews.Add(new GuJinView(this,
                    Aros[i], pt,
                    getJBZJtext(Aros[i].mJB), Aros[i].GetText(this)));
                pt.Y -= 90;
            }
        }

        /// <summary>
        /// Refreshes the texts of the existing label for aro, matched by Equals, without redoing
        /// the layout; it does nothing when no labels exist.
        /// </summary>
        internal void CreatorView(Arounds aro)
        {
            if (GuJinViews == null || GuJinViews.Count == 0)
                return;

            foreach (GuJinView view in GuJinViews)
                if (view.Aro.Equals(aro))
                {
                    view.jbzjText = getJBZJtext(view.Aro.mJB);
                    view.sizeText = view.Aro.GetText(this);
                    // IsYiXin is set exactly when the stirrup yields no size text.
                    view.Aro.IsYiXin = view.sizeText == "";
                    break;
                }
        }

        /// <summary>
        /// Canvas figure showing one stirrup's setting and size text beside the outline; its edit
        /// keys A to D are routed through ReceiveInput to change that stirrup. Built with the
        /// parameterless constructor it has no stirrup, and Draw returns at once.
        /// </summary>
        class GuJinView : Figure
        {
            internal Shape mShape;
            internal Arounds Aro;
            Pointf Point;
            internal string jbzjText;
            internal string sizeText;

            public GuJinView()
            { }

            public GuJinView(Shape s, Arounds a, Pointf pt, string jb, string size)
            {
                mShape = s;
                Aro = a;
                // The stirrup is linked back to its label, and the selection handler makes
                // selecting the label set the stirrup's Focus.
                a.View = this;
                Point = pt;
                jbzjText = jb;
                sizeText = size;
                SelectStateChange += SelectChange;
            }

            void DrawJBZJtext(Monitor g)
            {
                // Only when both ZJ1 and JJ1 are set are the two parts drawn as separately
                // editable texts under keys B and C; the JBZJ-only and JJ-only cases draw a single
                // text, and with neither set a marker under key BD is drawn.
                if (Aro.mJB.ZJ1 != 0 && Aro.mJB.JJ1 != 0)
                {
                    g.SetEdit("B");
                    g.DrawText(Aro.mJB.JBZJString(false), new Pointf(Point.X, Point.Y + 40), 30, 0, 2, 0.9f);

                    g.SetEdit("C");
                    g.DrawText(Aro.mJB.JJString(), new Pointf(Point.X, Point.Y + 40), 30, 0, 10, 0.6f);
                    return;
                }

                if (Aro.mJB.ZJ1 != 0)
                {
                    g.DrawText(Aro.mJB.JBZJString(false), new Pointf(Point.X, Point.Y), 40, 0, 2, 0.7f);
                    return;
                }

                if (Aro.mJB.JJ1 != 0)
                {
                    g.DrawText(Aro.mJB.JJString(), new Pointf(Point.X, Point.Y), 40, 0, 2, 0.5f);
                    return;
                }

                g.SetEdit("BD");
                g.DrawText("无!", Point, 80, 0, 2, 0.7f);
            }

            protected override void Draw(Monitor g)
            {
                if (Aro == null || mShape == null) return;

                // The label turns red while its stirrup is selected.
                g.SetColor(Aro.IsSelect ? Color.Red : Color.White);
                DrawJBZJtext(g);

                g.SetEdit("D");
                // Size text priority: the user's own text with its prefix, then the computed size
                // text, then an edit prompt.
                if (Aro.UserString != "")
                    g.DrawText("注写:" + Aro.UserString, new Pointf(Point.X + 20, Point.Y), 80, 0, 0, 0.7f);
                else if (sizeText != "")
                    g.DrawText(sizeText, new Pointf(Point.X + 20, Point.Y), 80, 0, 0, 0.7f);
                else
                    g.DrawText("可双击编辑", new Pointf(Point.X + 20, Point.Y), 80, 0, 0, 0.7f);
            }

            void SelectChange(Figure e, bool sele)
            {
                Aro.Focus = sele;
            }

            /// <summary>
            /// CommitEdit的辅助方法,编辑及修改成功返回true
            /// </summary>
            protected override bool ReceiveInput(string edit, string value)
            {
                // For key A, text that starts with the "注写:" prefix becomes the user string,
                // returning true only when it differs from the current one; any other text clears
                // the user string and returns false.
                if (edit == "A")
                {
                    value = value.TrimStart();
                    if (value.StartsWith("注写:"))
                    {
                        value = value.Substring("注写:".Length).Trim();
                        if (value != Aro.UserString)
                        {
                            Aro.UserString = value;
                            return true;
                        }
                        return false;
                    }

                    Aro.UserString = "";
                    return false;
                }
                else if (edit == "B") return SetInputB(value);
                else if (edit == "C") return SetInputC(value);
                else if (edit == "D") return SetInputD(value);

                return false;
            }

            //编辑B
            bool SetInputB(string value)
            {
                // After JB.Replace, a full setting is parsed; it is stored on the stirrup and true
                // is returned only when it differs from the pillar's mJB, and otherwise nothing
                // changes.
                value = JB.Replace(value, true);
                JB_2ZJ_2JJ_BTE? gj = JB_2ZJ_2JJ_BTE.Extract(ref value);//箍筋属性对象

                if (gj != null)
                {
                    if (mShape.mJB != gj.Value)
                    {
                        Aro.mJB = gj.Value;
                        return true;
                    }
                }

                return false;
            }

            //编辑C
            bool SetInputC(string value)
            {
                value = JB.Replace(value, true);

                JB_2ZJ? g = JB_2ZJ.Extract(ref value);

                // When the input does not parse, the pillar's own JBZJ text is parsed instead, so
                // the stirrup falls back to the pillar's setting.
                if(g == null)
                {
                    value = mShape.mJB.JBZJString(true);
                    g = JB_2ZJ.Extract(ref value);
                }

                if (g != null)
                {
                    bool flag = false;
                    // The parsed part is combined with the stirrup's current JJ text, so editing
                    // this part keeps the stirrup's JJ part.
                    JB_2ZJ_2JJ_BTE gij = (JB_2ZJ_2JJ_BTE)(g.ToString() + Aro.mJB.JJString());

                    if (mShape.mJB != gij)
                    {
                        flag = Aro.mJB != gij;
                        Aro.mJB = gij;
                    }
                    else
                    {
                        // A combined setting equal to the pillar's is stored as a
                        // default-constructed value instead, and the method still reports a
                        // change.
                        Aro.mJB = (JB_2ZJ_2JJ)new JB_2ZJ_2JJ_BTE();
                        flag=true;
                    }

                    return flag;
                }
                return false;
            }

            //编辑D
            bool SetInputD(string value)
            {
                // Matches the literal prefix FLT, captures a letter A–F with a digit 1–9 in group
                // 1, and an optional @ number whose digits land in group 3; with repeats, groups 2
                // and 3 hold the last one.
                string jjs = @"FLT([A-F][1-9])(@(\d+))*";
                GroupCollection gs = Grand.Text.GetGroups(ref value, jjs);
                if (gs == null)
                {
                    // Input that does not match falls back to the pillar's own JJ text.
                    value = mShape.mJB.JJString();
                    gs = Grand.Text.GetGroups(ref value, jjs);
                }

                if (gs != null)
                {
                    // Keeps the stirrup's JBZJ part and replaces only the JJ part, so a captured
                    // B2 with @100 gives the stirrup's JBZJ text followed by "B2@100".
                    string t = Aro.mJB.JBZJString(true) +
                        gs[1].Value +
                        ((gs[2].Value != "") ? "@" + gs[3].Value : "");

                    JB_2ZJ_2JJ_BTE gij = (JB_2ZJ_2JJ_BTE)t;
                    bool flag = false;
                    // Same rule as SetInputC: differing from the pillar stores the new setting,
                    // and equalling it stores the default value and reports a change.
                    if ((JB_2ZJ_2JJ)mShape.mJB != gij)
                    {
                        flag = Aro.mJB != gij;
                        Aro.mJB = gij;
                    }
                    else
                    {
                        Aro.mJB = (JB_2ZJ_2JJ)new JB_2ZJ_2JJ_BTE();
                        flag = true;
                    }

                    return flag;
                }

                return false;
            }
        }

        internal void SaveFile(string path)
        {
            FStream f = new FStream();
            // A fixed tag text comes before the body, and Open rejects any file whose tag differs.
            f.WriteText("YPZ003", Encoding.UTF8);

            this.Write(f);

            f.SaveFile(path);
        }

        internal static Shape Open(string path)
        {
            FStream f = FStream.OpenFile(path);
            string tag = f.ReadText(Encoding.UTF8);
            // Returns null for a file with a different tag rather than throwing.
            if (tag != "YPZ003") return null;

            Shape sp = new Shape();
            sp.Read(f);
            // Read does not build labels, so they are created here once the stirrups are loaded.
            sp.CreatorView();

            return sp;
        }

        internal void Write(FStream f)
        {
            // Field order here must match Read exactly; version 3 tells Read that a figures block
            // follows.
            f.WriteByte((byte)3);
            f.WriteText(Name, Encoding.UTF8);

            // Read takes exactly 5 bytes back for this setting, so GetBytes must produce that
            // length.
            byte[] bs = mJB.GetBytes();
            f.Write(bs, 0, bs.Length);

            // The bool tells Read whether an mJB2 object follows.
            f.WriteBool(mJB2 != null);
            if (mJB2 != null)
                f.WriteObject<JB_ZJ_JJ>(mJB2.Value);

            f.WriteInt32(mStart);
            f.WriteInt32(mEnd);

            // Each typed array is written as a count followed by its items, so null arrays are
            // written as a count of 0.
            f.WriteInt32(LineCount);
            for (int i = 0; i < LineCount; i++)
                Lines[i].WriteFile(f);
            f.WriteInt32(VertCount);
            for (int i = 0; i < VertCount; i++)
                Verts[i].WriteFile(f);
            f.WriteInt32(AroCount);
            for (int i = 0; i < AroCount; i++)
                Aros[i].WriteFile(f);
            f.WriteInt32(WireCount);
            for (int i = 0; i < WireCount; i++)
                Wires[i].WriteFile(f);

            WriteFigures(f, Figures);
        }

        internal void Read(FStream f)
        {
            int v = f.ReadByte();
            // Versions below 2 stored the name in the system default encoding. The name goes
            // through the Name setter, so a blank stored name leaves mName null.
            Name = f.ReadText(v >= 2 ? Encoding.UTF8 : Encoding.Default);
            byte[] bs = new byte[5];
            f.Read(bs, 0, 5);
            mJB = new JB_2ZJ_2JJ_BTE(bs);

            mJB2 = null;
            bool b = f.ReadBool();
            if (b)
                mJB2 = f.ReadObject<JB_ZJ_JJ>();

            mStart = f.ReadInt32();
            mEnd = f.ReadInt32();

            // A count of zero leaves the field as it was, which on a new Shape means null.
            int i = f.ReadInt32();
            if (i > 0)
            {
                Lines = new SideLines[i];
                for (int k = 0; k < i; k++)
                {
                    Lines[k] = new SideLines();
                    Lines[k].ReadFile(f);
                }
            }
            i = f.ReadInt32();
            if (i > 0)
            {
                Verts = new PillarVert[i];
                for (int k = 0; k < i; k++)
                {
                    Verts[k] = new PillarVert();
                    Verts[k].ReadFile(f);
                }
            }
            i = f.ReadInt32();
            if (i > 0)
            {
                Aros = new Arounds[i];
                for (int k = 0; k < i; k++)
                {
                    Aros[k] = new Arounds();
                    Aros[k].ReadFile(f);
                }
            }
            i = f.ReadInt32();
            if (i > 0)
            {
                Wires = new LeadWire[i];
                for (int k = 0; k < i; k++)
                {
                    Wires[k] = new LeadWire();
                    Wires[k].ReadFile(f);
                }
            }

            // Loose figures are only present from version 3 on; older files end up with an empty
            // list.
            Figures.Clear();
            if (v > 2)
                Figures = ReadFigures(f);
        }

        public static void WriteFigures(FStream f, IList<Figure> figures)
        {
            // Only fLine and fPolyline figures are saved; the count is taken first so the reader
            // knows how many records follow, and other figure types are dropped.
            int fnum = 0;
            if (figures != null)
                for (int i = 0; i < figures.Count; i++)
                    if (figures[i] is fLine || figures[i] is fPolyline) fnum++;

            f.WriteInt32(fnum);
            if (fnum == 0) return;

            for (int i = 0; i < figures.Count; i++)
            {
                if (figures[i] is fLine)
                {
                    fLine line = figures[i] as fLine;
                    f.WriteByte((byte)1);//线类型为1
                    f.WritePointf(line.Start);
                    f.WritePointf(line.End);
                }
                else if (figures[i] is fPolyline)
                {
                    fPolyline pl = figures[i] as fPolyline;
                    // Polylines with bulges are written as type 3 with full vertices; those
                    // without are written as type 2 with bare points, which ReadFigures turns back
                    // into vertices with bulge 0.
                    if (pl.IsBulge())//线类型为3或2
                    {
                        f.WriteByte((byte)3);//线类型
                        f.WriteBool(pl.Close);//是否封闭
                        f.WriteUInt16((ushort)pl.Count);
                        for (int i1 = 0; i1 < pl.Count; i1++)
                            f.WriteVertexF(pl[i1]);
                    }
                    else
                    {
                        f.WriteByte((byte)2);
                        f.WriteBool(pl.Close);
                        f.WriteUInt16((ushort)pl.Count);
                        for (int i1 = 0; i1 < pl.Count; i1++)//VertexF转成为Pointf
                            f.WritePointf(pl[i1].Point);
                    }
                }
            }
        }

        public static List<Figure> ReadFigures(FStream f)
        {
            List<Figure> figures = new List<Figure>();
            int fnum = f.ReadInt32();
            if (fnum == 0) return figures;

            for (int i = 0; i < fnum; i++)
            {
                // The type byte picks the record layout written by WriteFigures: 1 for a line's
                // two points, 2 for polyline points and 3 for polyline vertices.
                int type = f.ReadByte();
                if (type == 1)
                {
                    Pointf p1 = f.ReadPointf();
                    Pointf p2 = f.ReadPointf();
                    fLine line = new fLine(p1, p2);
                    // Loaded figures are all given this fixed colour rather than a stored one.
                    line.Color = Color.FromArgb(255, 113, 150, 6);
                    figures.Add(line);
                }
                else if (type == 2 || type == 3)
                {
                    bool close = f.ReadBool();
                    int n = f.ReadUInt16();
                    VertexF[] vs = new VertexF[n];
                    for (int j = 0; j < n; j++)
                    {
                        if (type == 2)
                            vs[j] = new VertexF(f.ReadPointf(), 0f);
                        else
                            vs[j] = f.ReadVertexF();
                    }
                    fPolyline pl = new fPolyline(vs);
                    pl.Close = close;
                    pl.Color = Color.FromArgb(255, 113, 150, 6);
                    figures.Add(pl);
                }
            }

            return figures;
        }

        internal bool CatchVert(PillarVert vert)
        {
            // A vertex is accepted outright when there are no lines, when no line's bound contains
            // it, or when the containing line has no mData.
            if (LineCount == 0) return true;

            SideLines line = null;
            foreach (SideLines sl in Lines)
            {
                if (sl.LinesBound().Contains(vert.Point))
                {
                    line = sl;
                    break;
                }
            }

            if (line == null) return true;
            if (line.mData == null) return true;

            // Otherwise the first line whose bound contains the point decides, given the vertices
            // already stored.
            return line.mData.CatchVert(vert, this.Verts, null);
        }

        public void LongShort()
        {
            if (LineCount == 0) return;
            // Same HighLow pass that Add runs after adding a vertex, but with false as its last
            // argument.
            PillarMath.HighLow(Lines, Verts, false);
        }

        public static bool[] ArosInOut(IList<SideLines> lines, IList<Arounds> aros)
        {
            // Returns one InOut result per stirrup, in Aros order, or null when there are no
            // stirrups.
            if (aros == null || aros.Count == 0) return null;

            bool[] ins = new bool[aros.Count];
            for (int i = 0; i < aros.Count; i++)
                ins[i] = aros[i].InOut(lines);
            return ins;
        }

        //移动角筋
        internal bool MovePillarVert(PillarVert vert, Pointf pt)
        {
            // Moving to the same point changes nothing and reports no stirrup change.
            if (vert.Point == pt) return false;

            bool b = false;

            for (int i = 0; i < AroCount; i++)
            {
                Arounds aro = Aros[i];
                for (int j = 0; j < aro.Count; j++)
                {
                    Vectorf vector = aro[j] - vert.Point;
                    // Stirrup points within 10 units of the vertex's old position (squared
                    // distance below 100) are moved with it.
                    if (vector.LengthSqrd() < 100)
                    {
                        // An interior point is left in place when both its neighbours lie within
                        // 30 units of the new position; with neighbours 20 and 25 away it is
                        // skipped. The first and last points are always moved.
                        if (j != 0)
                        {
                            Vectorf vector0 = aro[j - 1] - pt;
                            if (vector0.LengthSqrd() <= 30 * 30 && j != aro.Count - 1)
                                if ((aro[j + 1] - pt).LengthSqrd() <= 30 * 30)
                                    continue;
                        }
                        aro[j] = pt;
                        b = true;
                    }
                }
            }

            // The vertex itself always moves; the return value only reports whether any stirrup
            // point moved.
            vert.Point = pt;
            return b;
        }

        internal bool IsInside(Pointf pt1, Pointf pt2)
        {
            // Only the first line's mData is asked; with no lines the answer is false.
            if (LineCount == 0) return false;

            SideLines line = Lines[0];
            return line.mData.IsInside(pt1, pt2);
        }
    }
}
