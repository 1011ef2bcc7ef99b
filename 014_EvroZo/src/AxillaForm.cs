/*
 * Lets the user set haunched-slab bar options in a property grid, then turns selected plan lines
 * and texts into SteelMLine bars, or merges existing pairs of those bars. The settings live in one
 * static CSttData that every form instance shares; each setter writes its value through
 * ConfigKeeper, and Read loads those values back when a form is built. The add button checks the
 * settings, then runs AddCommand, which groups the picked segments into two perpendicular sets of
 * six parallel lines and measures their gaps. AxillaPrmit.Build turns those gaps into bars, which
 * are numbered on the form's thread and added in one recorded batch. The other two buttons set the
 * static add flag and run MergeCommand, where BarMerge pairs opposite-facing bars and replaces
 * each pair with one bar.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace EvroZo
{
    [Snow.Snow(ControlName ="加腋板底钢筋计算", ImageName = "")]
    public partial class AxillaForm : UserControl
    {
        /// <summary>
        /// A single settings object for all instances. It is static, so the static command
        /// callbacks AddCommand, AxillaPrmit and BarMerge can read it without a form reference.
        /// </summary>
        static CSttData config = new CSttData();
        /// <summary>
        /// Each constructor sets this to the newest form, and NextNumber uses it to reach the
        /// form's thread. A form must therefore exist before any bar is numbered; until then This
        /// is null.
        /// </summary>
        private static AxillaForm This;
        /// <summary>
        /// The object shown in propertyGrid1; its attributes supply the grid captions and category.
        /// Every setter except Thickness saves its new value under an alrenex_ key, and Read
        /// restores the same keys.
        /// </summary>
        internal class CSttData
        {
            /// <summary>
            /// The value is trimmed and saved on every set. AddAxilla and RaiseNumber also assign
            /// it, so the name they read or advance gets stored as well.
            /// </summary>
            [System.ComponentModel.DisplayName("编号")]
            [System.ComponentModel.Category("加腋板")]
            public string Name
            {
                get { return name; }
                set
                {
                    name = value.Trim();
                    ConfigKeeper.SetValue("alrenex_加腋板编码", name);
                }
            }
            /// <summary>
            /// This default matches the fallback that Read uses when the key is absent.
            /// </summary>
            private string name = "1JYB";
            /// <summary>
            /// Hidden from the grid and never saved, so it stays at 300 unless code sets it;
            /// AddAxilla uses it as the starting thickness. A negative input is stored as its
            /// absolute value, and Math.Abs throws OverflowException for int.MinValue.
            /// </summary>
            [System.ComponentModel.DisplayName("板厚")]
            [System.ComponentModel.Category("加腋板")]
            [System.ComponentModel.Browsable(false)]
            public int Thickness
            {
                get { return d; }
                set
                {
                    d = Math.Abs(value);
                }
            }
            private int d = 300;

            /// <summary>
            /// Stored as an absolute value and saved. Check rejects values under 50, and every bar
            /// builder in AxillaPrmit uses it as the rise of the haunch slope.
            /// </summary>
            [System.ComponentModel.Category("加腋板")]
            [System.ComponentModel.DisplayName("腋高")]
            public int Height { 
                get { return h; } 
                set
                {
                    h = Math.Abs(value);
                    ConfigKeeper.SetValue("alrenex_加腋板腋高", h);
                }
            }
            private int h = 250;

            /// <summary>
            /// One bar shows as its own text and two bars show joined by '/'. Setting the property
            /// reparses the text through resetMainbars and saves the result.
            /// </summary>
            [System.ComponentModel.Category("加腋板")]
            [System.ComponentModel.DisplayName("主筋")]
            public string MainBars
            {
                get
                {
                    if (m_bars != null && m_bars.Length > 0)
                    {
                        if (m_bars.Length == 2)
                        {
                            return m_bars[0] + "/" + m_bars[1];
                        }
                        return m_bars[0].ToString();
                    }
                    return "";
                }
                set
                {
                    resetMainbars(value, true);
                }
            }
            /// <summary>
            /// Reloads every saved setting, using the same defaults as the field initializers. Main
            /// bars go through resetMainbars with saving off, so loading does not rewrite the
            /// stored value. Whatever Extract returns for the stored haunch text is assigned; a
            /// null result makes FirstAxillaBar and SecondAxillaBar fall back to the main bars.
            /// </summary>
            internal void Read()
            {
                name = ConfigKeeper.GetValue<string>("alrenex_加腋板编码", "1JYB");
                h = ConfigKeeper.GetValue<int>("alrenex_加腋板腋高", 250);
                resetMainbars(ConfigKeeper.GetValue<string>("alrenex_加腋板主筋", "14"), false);
                string i = ConfigKeeper.GetValue<string>("alrenex_加腋板加腋筋","");
                m_xBar = JB_ZJ_JJ.Extract(ref i, false);
                m_anchorAx = ConfigKeeper.GetValue<string>("alrenex_加腋板支座锚固","la-h+15d");
                m_AnchorInPlat = ConfigKeeper.GetValue<string>("alrenex_加腋板板中锚固","15d");
            }
            /// <summary>
            /// Parses up to two bars from s. Extract with true reads the first; Extract with false
            /// reads a second from s as the first call leaves it (s is passed by ref). With no
            /// first bar, m_bars becomes null. A missing second bar, or one equal to the first,
            /// gives a one-element array; otherwise the array has two elements. With saveConfig on,
            /// the normalized text is stored with two bars joined by '-', and Read later feeds that
            /// stored text back through this method.
            /// </summary>
            private void resetMainbars(string s, bool saveConfig)
            {
                JB_ZJ_JJ? bar = JB_ZJ_JJ.Extract(ref s, true);
                if (bar == null)
                {
                    m_bars = null;
                    if (saveConfig)
                    {
                        ConfigKeeper.SetValue("alrenex_加腋板主筋", "");
                    }
                    return;
                }
                JB_ZJ_JJ? bar2 = JB_ZJ_JJ.Extract(ref s, false);
                if (bar2 == null || bar.Value == bar2.Value)
                {
                    m_bars = new JB_ZJ_JJ[] { bar.Value };
                    if (saveConfig)
                    {
                        ConfigKeeper.SetValue("alrenex_加腋板主筋", bar.Value.ToString());
                    }
                    return;
                }
                m_bars = new JB_ZJ_JJ[] { bar.Value, bar2.Value };
                if (saveConfig)
                {
                    ConfigKeeper.SetValue("alrenex_加腋板主筋", bar.Value.ToString() + "-" + bar2.Value.ToString());
                }
            }

            /// <summary>
            /// Null means no haunch bar is set, and the getter then returns "". AxillaPrmit tests
            /// for that empty string to decide whether bars parsed from drawing text replace the
            /// haunch bars too.
            /// </summary>
            [System.ComponentModel.Category("加腋板")]
            [System.ComponentModel.DisplayName("加腋筋")]
            public string AxillaBar
            {
                get
                {
                    if (m_xBar != null)
                    {
                        return m_xBar.ToString();
                    }
                    return "";
                }
                set
                {
                    m_xBar = JB_ZJ_JJ.Extract(ref value, false);
                    ConfigKeeper.SetValue("alrenex_加腋板加腋筋", m_xBar == null ? "" : m_xBar.ToString());
                }
            }
            /// <summary>
            /// Expression text, kept trimmed. Check test-evaluates it first, then each AxillaPrmit
            /// builder evaluates it with Exp.Eval, binding deta, d, h and la.
            /// </summary>
            [System.ComponentModel.Category("加腋板")]
            [System.ComponentModel.DisplayName("支座锚固")]
            public string SupportAnchor
            {
                get { return m_anchorAx; }
                set
                {
                    m_anchorAx = value.Trim();
                    ConfigKeeper.SetValue("alrenex_加腋板支座锚固", m_anchorAx);
                }
            }
            /// <summary>
            /// An expression in d only. It is evaluated per bar for the straight anchorage into the
            /// slab, and doubled for the short bars.
            /// </summary>
            [System.ComponentModel.Category("加腋板")]
            [System.ComponentModel.DisplayName("板中锚固")]
            public string AnchorInPlat
            {
                get { return m_AnchorInPlat; }
                set
                {
                    m_AnchorInPlat = value.Trim();
                    ConfigKeeper.SetValue("alrenex_加腋板板中锚固", m_AnchorInPlat);
                }
            }
            /// <summary>
            /// Returns the message of the first failing rule, or "" when all pass; buttonAdd_Click
            /// shows a non-empty message and stops. The rules run in this order: some bar must be
            /// set (main bars or a haunch bar), thickness and haunch height must each be at least
            /// 50, and both anchor expressions must evaluate to at least 10.
            /// </summary>
            internal string Check()
            {
                if ((m_bars == null || m_bars.Length == 0) && m_xBar == null)
                {
                    return "未设置主筋和加腋板筋";
                }
                if (d < 50)
                {
                    return "板厚小于50";
                }
                if (h < 50)
                {
                    return "腋高小于50mm";
                }
                // The bindings here are fixed samples (h=300, d=10, la=350), not config.Height or
                // a real bar, so the test only screens the expression itself.
                double anchorLength = Exp.Eval(m_anchorAx, false, "h", 300, "d", 10, "la", 350);
                if (anchorLength < 10)
                {
                    return "支座锚固长度小于10d";
                }
                anchorLength = Exp.Eval(m_AnchorInPlat, false, "d", 10);
                if (anchorLength < 10)
                {
                    return "板中锚固长度小于10d";
                }
                return "";
            }

            internal bool HasMainBars()
            {
                return m_bars != null && m_bars.Length > 0;
            }
            /// <summary>
            /// Requires HasMainBars to be true. m_bars is null after resetMainbars finds no bar,
            /// and indexing it then throws.
            /// </summary>
            internal JB_ZJ_JJ FirstMainBar()
            {
                return  m_bars[0];
            }
            /// <summary>
            /// With a single main bar, both directions use it.
            /// </summary>
            internal JB_ZJ_JJ SecondMainBar()
            {
                if (m_bars.Length <= 1)
                {
                    return m_bars[0];
                }
                return m_bars[1];
            }

            /// <summary>
            /// A configured haunch bar serves both directions; without one, the main bars are used.
            /// Check rejects the case where neither is set before Add can run.
            /// </summary>
            internal JB_ZJ_JJ FirstAxillaBar()
            {
                if (m_xBar==null)
                {
                    return FirstMainBar();
                }
                return m_xBar.Value;
            }
            internal JB_ZJ_JJ SecondAxillaBar()
            {
                if (m_xBar == null)
                {
                    return SecondMainBar();
                }
                return m_xBar.Value;
            }


            private string m_anchorAx = "la-h+15d";
            /// <summary>
            /// The default is one bar, made by an explicit conversion from the string "14"; the
            /// constructor's call to Read replaces it.
            /// </summary>
            private JB_ZJ_JJ[] m_bars = new JB_ZJ_JJ[] { (JB_ZJ_JJ)"14" };
            private JB_ZJ_JJ? m_xBar;
            private string m_AnchorInPlat = "15d";
            /// <summary>
            /// The edge distance to the first bar. It is used by count, by the side-bar counts and
            /// by the fixed-length ranges in AxillaPrmit.
            /// </summary>
            internal int BarOffset = 50;
        }

        /// <summary>
        /// Binds the shared config to the grid, records this form in This, then loads the saved
        /// values into config.
        /// </summary>
        public AxillaForm()
        {
            InitializeComponent();
            propertyGrid1.SelectedObject = config;
            This = this;
            config.Read();
        }

        /// <summary>
        /// Validation comes first, so no drawing command starts with bad settings. If the Snow
        /// command lookup does not give a SnowDraw, nothing runs; otherwise AddCommand receives the
        /// editor.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            string error = config.Check();
            if (error != "")
            {
                MessageBox.Show(error);
                return;
            }
            SnowDraw snow = SnowAttribute.Command("加腋板添加", null) as SnowDraw;
            if (snow == null)
            {
                return;
            }
            snow.Command(AddCommand, true);

        }

        /// <summary>
        /// Picks the shape of the bar MergeCommand produces. True joins the two sloped legs at
        /// their intersection (three points); false keeps a straight middle segment (four points).
        /// The two buttons set it just before starting the command.
        /// </summary>
        static bool add = false;
        /// <summary>
        /// Uses the same command name as buttonClear; only the add flag differs.
        /// </summary>
        private void buttonText_Click(object sender, EventArgs e)
        {
            SnowDraw snow = SnowAttribute.Command("加腋板编辑", null) as SnowDraw;
            if (snow == null)
            {
                return;
            }
            add = true;
            snow.Command(MergeCommand, true);
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            SnowDraw snow = SnowAttribute.Command("加腋板编辑", null) as SnowDraw;
            if (snow == null)
            {
                return;
            }
            add = false;
            snow.Command(MergeCommand, true);
        }

        /// <summary>
        /// Each OK selection is built as one haunched slab; any other status ends the loop.
        /// </summary>
        static void AddCommand(Snow.Editor edit)
        {
            PromptEntitySResult line1 = edit.SelectEntityS("选择加腋板平面线", IsSegmentOrText);
            while (line1.Status == PromptStatus.OK)
            {
                AddAxilla(edit, line1.Value);
                line1 = edit.SelectEntityS("选择加腋板平面线", IsSegmentOrText);
            }
        }
        /// <summary>
        /// A selection filter that lets the user pick only 2D segments and texts.
        /// </summary>
        private static bool IsSegmentOrText(Entity a)
        {
            return a is ISegment2D || a is IText;
        }
        /// <summary>
        /// Sorts the selection: segments are grouped into sets of parallel lines by the local
        /// function lines, and texts become aText. Only the first two-bar text (Type 2) is kept as
        /// main, one-bar texts (Type 1) collect in align, and Type 0 texts, which nothing could
        /// parse, are ignored. If the geometry does not yield two perpendicular six-line sets, the
        /// method returns without drawing.
        /// </summary>
        static void AddAxilla(Editor a, Entity[] es)
        {
            int thickness = config.Thickness;
            List<line> ls = new List<line>();
            List<aText> align = new List<aText>();
            aText main = null;
            foreach (Entity e in es)
            {
                if (e is ISegment2D)
                {
                    lines(e as ISegment2D);
                    continue;
                }
                if (e is IText)
                {
                    aText t = new aText(e as IText);
                    if (t.Type == -1)
                    {
                        thickness = (int)t.Value;
                        continue;
                    }
                    if (t.Type == 1)//加腋筋
                    {
                        align.Add(t);
                        continue;
                    }
                    if (t.Type == 2)//板内筋
                    {
                        if (main == null)
                        {
                            main = t;
                        }
                        continue;
                    }
                }
            }
            // Adds the segment to the first group that accepts it, or else starts a new group, so
            // the group a segment lands in depends on selection order.
            void lines(ISegment2D l)
            {
                foreach (line item in ls)
                {
                    if (item.TryAppend(l))
                    {
                        return;
                    }
                }
                ls.Add(new line(l));
            }
            //一条中心辅助线加一条主线
            for (int i = ls.Count - 1; i >= 0; i--)
            {
                // Only groups with exactly six distinct parallel lines survive, which gives five
                // gaps per direction for ds and ns. The loop runs backwards so that RemoveAt does
                // not skip entries.
                if (ls[i].Count != 6)
                {
                    ls.RemoveAt(i);
                }
            }
            // There must also be exactly two groups, and their directions must be perpendicular to
            // within 0.01 in the dot product; otherwise nothing is drawn.
            if (ls.Count != 2 || Math.Abs(ls[0].normal * ls[1].normal) > 0.01)
            {
                //值不是两条正交线
                return;
            }
            // The group whose direction lies within about 45 degrees of the X axis (|cos| > 0.7)
            // is moved to ls[0] and flipped to point toward +X. ls[1] then gets an exact quarter
            // turn of it, so x and y are orthogonal with a fixed handedness however the segments
            // were drawn.
            double bbb = Vector2d.XAxis * ls[1].normal;
            if (Math.Abs(bbb) > 0.7)//大致与x轴平行
            {
                if (bbb < 0)
                {
                    ls[1].normal = new Vector2d(-ls[1].normal.X, -ls[1].normal.Y);
                }
                line temp = ls[1];
                ls[1] = ls[0];
                ls[0] = temp;
            }
            else
            {
                // In this branch ls[0] is flipped only if it is near the X axis; a diagonal pair
                // keeps the direction it was drawn in.
                bbb = Vector2d.XAxis * ls[0].normal;
                if (Math.Abs(bbb) > 0.7 && bbb < 0)
                {
                    ls[0].normal = new Vector2d(-ls[0].normal.X, -ls[0].normal.Y);
                }
            }
            ls[1].normal = ls[0].normal.Rotate90();
            // Sorts each group's points across its lines, so consecutive differences measured
            // along the same vector in GetLineCount are non-negative gaps.
            ls[0].Sort(ls[1].normal);
            ls[1].Sort(ls[0].normal);
            // Assigning the name back runs the setter, which stores it through ConfigKeeper.
            string name = config.Name;
            config.Name = name;
            JB_ZJ_JJ[] m = null;
            // Bars from drawing text: a two-bar text wins. Otherwise one-bar texts are matched to
            // a direction by their text angle, parallel or antiparallel to within 0.9999 in the
            // dot product. Texts parsed by the regex keep a zero Normal, so their dot product is 0
            // and they are never matched here.
            if (main != null)
            {
                m = (JB_ZJ_JJ[])main.Value;
            }
            else if (align.Count > 0)
            {
                JB_ZJ_JJ? left = null;
                JB_ZJ_JJ? right = null;
                for (int i = 0; i < align.Count; i++)
                {
                    if (left == null && Math.Abs(align[i].Normal * ls[0].normal) > 0.9999)
                    {
                        left = (JB_ZJ_JJ)align[i].Value;
                    }
                    else if (right == null && Math.Abs(align[i].Normal * ls[1].normal) > 0.9999)
                    {
                        right = (JB_ZJ_JJ)align[i].Value;
                    }
                }
                // If only one direction got a text, its bar is used for both; for example, left
                // alone gives {left, left}.
                if (left != null || right != null)
                {
                    m = new JB_ZJ_JJ[] { left ?? right.Value, right ?? left.Value };
                }
            }
            // m stays null when no usable text was found, and AxillaPrmit then falls back to
            // config.
            AxillaPrmit ap = new AxillaPrmit(ls[0], ls[1], thickness, config.Height, name, m);
            List<Entity> es1 = new List<Entity>();
            ap.Build(es1);
            // A number is used up only when something was built. All bars of this slab share that
            // number and the s-speceldist layer, and they are added inside one
            // StartRecord/EndRecord block. Build adds only SteelMLine entities, so the cast holds.
            if (es1.Count > 0)
            {
                string num = NextNumber();
                foreach (Entity e1 in es1)
                {
                    e1.Layer = "s-speceldist";
                    (e1 as SteelMLine).NumString = num;
                }
                a.StartRecord();
                a.AddEntitys(es1);
                a.EndRecord();
            }
        }
        /// <summary>
        /// Counts bars over length c at spacing w with edge distance d at both ends. The result is
        /// zero if c is shorter than 2d, one if the remainder is at most d, and two if it is at
        /// most w; otherwise it is (int)(c/w + 0.7) + 1. Example with c=3200, w=200, d=50: the
        /// remainder is 3100, 3100/200 = 15.5, plus 0.7 gives 16.2, truncated to 16, plus 1 gives
        /// 17.
        /// </summary>
        static int count(double c, int w, int d)
        {
            c -= d * 2;
            if (c < 0)
            {
                return 0;
            }
            if (c <= d)
            {
                return 1;
            }
            if (c <= w)
            {
                return 2;
            }
            double rCount = c / w + 0.7;
            return (int)rCount + 1;
        }
        /// <summary>
        /// One set of parallel plan lines. normal holds the unit direction along the first segment,
        /// and the list holds one point per distinct line.
        /// </summary>
        class line : List<Point2d>
        {
            public Vector2d normal;

            public line(ISegment2D l)
            {
                normal = (l.End - l.Start).Normal();
                Add(l.Start);
            }
            /// <summary>
            /// Accepts a segment whose two endpoints sit at nearly the same offset from this[0]
            /// (under 2 units apart), measured across the group's direction; that means a parallel
            /// or antiparallel segment. It is recorded as a new line only if that offset is at
            /// least 50; closer segments are absorbed as the same line. Offsets are measured from
            /// this[0] only, so two segments each 300 away from it both add a point.
            /// </summary>
            public bool TryAppend(ISegment2D l)
            {
                Vector2d n = normal.Rotate90();
                double d1 = n * (l.Start - this[0]);
                double d2 = n * (l.End - this[0]);
                if (Math.Abs(d1 - d2) < 2)
                {
                    if (Math.Abs(d1) >= 50)
                    {
                        Add(l.Start);
                    }
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Orders the points by their projection on vt, measured from the current first point;
            /// the resulting order is the same as projecting from any fixed origin.
            /// </summary>
            public void Sort(Vector2d vt)
            {
                if (this.Count == 0)
                {
                    return;
                }
                Point2d origin = this[0];
                base.Sort((p1, p2) => (vt * (p1 - origin)).CompareTo(vt * (p2 - origin)));
            }
            /// <summary>
            /// Returns the gap between line index and line index+1 along vt, nudged by 0.1 before
            /// truncation, so 299.95 becomes 300. index must be at most Count-2; AxillaPrmit uses 0
            /// to 4 on six points.
            /// </summary>
            public int GetLineCount(Vector2d vt, int index)
            {
                return Math.Abs((int)(vt * (this[index + 1] - this[index]) + 0.1));
            }
        }
        /// <summary>
        /// Sorts one text into a type. Type 1 with an int Value when the regex finds digits before
        /// x or X. Type 2 with a two-element bar array when two bars parse. Type 1 with a single
        /// bar, plus a direction from the text angle, when one bar parses. Otherwise Type stays 0
        /// and Value stays null.
        /// </summary>
        class aText
        {
            public object Value;//值
            public Vector2d Normal;//方向
            public int Type;//类型 1加腋筋;2板内筋
            public aText(IText t)
            {
                // JB.Replace runs before any matching, so the pattern and Extract see its output
                // rather than the raw text.
                string s = JB.Replace(t.Text, true);
                Regex rr = new Regex(@"(?<height>\d+)[xX]");
                if (rr.IsMatch(s))
                {
                    Match m1 = rr.Match(s);
                    Value = int.Parse(m1.Groups["height"].Value);
                    Type = 1;
                    return;
                }
                JB_ZJ_JJ? bar = JB_ZJ_JJ.Extract(ref s, true);
                if (bar != null)
                {
                    JB_ZJ_JJ? bar2 = JB_ZJ_JJ.Extract(ref s, false);
                    if (bar2 != null)
                    {
                        Type = 2;
                        Value = new JB_ZJ_JJ[] {bar.Value, bar2.Value };
                        return;
                    }
                    Type = 1;
                    Value = bar.Value;
                    // Math.Cos and Math.Sin take the angle in radians.
                    Normal = new Vector2d(Math.Cos(t.Angle), Math.Sin(t.Angle));
                }
            }
        }

        /// <summary>
        /// Lays out one haunched slab in local axes x (from ls[0]) and y (from ls[1]), measured
        /// from pt. ds holds the five gaps along x between the six lines of the y-running set, and
        /// ns the five gaps along y. Indexes 1 and 3 are the runs paired with the haunch height in
        /// the slope lengths, and 2 is the middle span. bs and bxs hold bar counts for the three
        /// segments in each direction.
        /// </summary>
        class AxillaPrmit
        {
            int[] ds;//主筋中心线到板外缘距离
            int[] ns;
            int[] bs;//三段主筋根数
            int[] bxs;//三段加腋筋根数
            JB_ZJ_JJ xAxillaBar;
            JB_ZJ_JJ xPlatBar;
            JB_ZJ_JJ yAxillaBar;
            JB_ZJ_JJ yPlatBar;
            Point2d pt;
            Vector2d x;
            Vector2d y;
            int thickness;
            int height;
            string name;

            /// <summary>
            /// Choosing bars: the haunch bars start from config (the haunch bar, else the main
            /// bars). Text bars m replace all four when no haunch bar is configured, or only the
            /// plate bars when one is. Without text, configured main bars set the plate bars.
            /// </summary>
            public AxillaPrmit(line a, line b, int thickness, int height, string name, JB_ZJ_JJ[] m)
            {
                ds = new int[5];
                ns = new int[5];
                bs = new int[3];//三段主筋根数
                bxs = new int[3];//三段加腋筋根数

                this.thickness = thickness;
                this.height = height;
                this.name = name;
                xAxillaBar = xPlatBar = config.FirstAxillaBar();
                yAxillaBar = yPlatBar = config.SecondAxillaBar();
                if (m != null)
                {
                    if (config.AxillaBar == "")
                    {
                        xAxillaBar = xPlatBar = m[0];
                        yAxillaBar = yPlatBar = m[1];
                    }
                    else
                    {
                        xPlatBar = m[0];
                        yPlatBar = m[1];
                    }
                }
                else
                {
                    if (config.HasMainBars())
                    {
                        xPlatBar = config.FirstMainBar();
                        yPlatBar = config.SecondMainBar();
                    }
                }
                x = a.normal;
                y = b.normal;
                // GetLineCount with i from 0 to 4 needs six points per group, which AddAxilla
                // guarantees.
                for (int i = 0; i < 5; i++)
                {
                    ds[i] = b.GetLineCount(a.normal, i);
                    ns[i] = a.GetLineCount(b.normal, i);
                }
                // bs[1] first counts bars across all three y segments using count; then the two
                // side-segment counts are subtracted, leaving the middle. Example with
                // ns[1]=ns[3]=600, ns[2]=2000, JJ=200: the total is 17, each side is
                // (int)(550/200)+1 = 3, and the middle is 17-6 = 11.
                bs[1] = count(ns[1] + ns[2] + ns[3], xAxillaBar.JJ, config.BarOffset);
                bs[0] = (int)((ns[1] - config.BarOffset) / (double)xAxillaBar.JJ) + 1;
                bs[2] = (int)((ns[3] - config.BarOffset) / (double)xAxillaBar.JJ) + 1;
                bxs[1] = count(ds[1] + ds[2] + ds[3], yAxillaBar.JJ, config.BarOffset);
                bxs[0] = (int)((ds[1] - config.BarOffset) / (double)yAxillaBar.JJ) + 1;
                bxs[2] = (int)((ds[3] - config.BarOffset) / (double)yAxillaBar.JJ) + 1;
                bs[1] -= bs[0] + bs[2];
                bxs[1] -= bxs[0] + bxs[2];
                //交叉点
                pt = a[1] + a.normal * (a.normal * (b[1] - a[1]));
            }
            /// <summary>
            /// Adds bars in a fixed order: x bars at both supports, y bars at both supports, then
            /// the middle plate bars. Each method appends SteelMLine entities to es.
            /// </summary>
            public void Build(List<Entity> es)
            {
                AddXBarsAtStart(es);
                AddXBarsAtEnd(es);
                AddYBarsAtStart(es);
                AddYBarsAtEnd(es);
                AddPlatBars(es);
            }
            /// <summary>
            /// At the start support in x this builds one bar for the middle y segment (count bs[1])
            /// and two for the side y segments (bs[0], bs[2]) with length ranges. It then builds
            /// the short bars (bxs[0]), which run along y across the x haunch. slopeLength is the
            /// sloped length over run ds[1] and rise Height; for example, 600 and 250 give 650.
            /// </summary>
            void AddXBarsAtStart(List<Entity> es)
            {
                Point2d ptA = pt + y * (ns[1] + ns[2] / 2);
                Vector2d? dirB;
                dirB = null;
                double slopeLength = Math.Sqrt(ds[1] * ds[1] + config.Height * config.Height);
                // headLength scales the outer gap ds[0] by the slope ratio. If it exceeds the
                // anchorage from SupportAnchor, it is cut down to it. If it falls short, it is
                // recomputed from ds[0]-30, and any shortfall over 40 becomes a hook dirB. The
                // hook's length equals the shortfall, because its components are
                // shortfall/slopeLength times (Height, ds[1]).
                double headLength = ds[0] / (double)ds[1] * slopeLength;
                double anchorLength = Exp.Eval(config.SupportAnchor, false, "deta", ds[0], "d", xAxillaBar.ZJ, "h", config.Height, "la", 35 * xAxillaBar.ZJ);
                if (headLength > anchorLength)
                {
                    headLength = anchorLength;
                }
                else if (headLength < anchorLength)
                {
                    headLength = (ds[0] - 30) / (double)ds[1] * slopeLength;
                    anchorLength -= headLength;//还缺这么多
                    if (anchorLength > 40)
                    {
                        double bili = anchorLength / slopeLength;
                        dirB = new Vector2d(bili * config.Height, bili * ds[1]);
                    }
                }
                // anchorLength is reused from here on as the straight anchorage into the slab at
                // the bar's far end.
                anchorLength = Exp.Eval(config.AnchorInPlat, false, "d", xAxillaBar.ZJ);
                Point2d ptH = ptA - x * headLength;//起始点
                Point2d ptE = ptA + x * (slopeLength + anchorLength);//锚固结束点
                SteelMLine a = null;
                if (dirB == null)
                {
                    a = new SteelMLine((SL_JB_2ZJ)(bs[1] + xAxillaBar.ToString()), ptH, ptE);
                }
                else
                {
                    // The hook goes back along -x and sideways along a quarter turn of x, which
                    // makes a three-point bar.
                    Point2d ptHead = ptH;//头点要向外偏移
                    ptHead -= x * dirB.Value.X;
                    ptHead -= x.Rotate90() * dirB.Value.Y;
                    a = new SteelMLine((SL_JB_2ZJ)(bs[1] + xAxillaBar.ToString()), ptHead, ptH, ptE);
                    a.TextPot = 1;
                }
                a.BZstring = "ZJ1" + xAxillaBar.JJ;
                // BarMerge parses this string later. After the fixed 22-character prefix come
                // ds[0], ds[1], Height and the total length; four fields mark a single-length bar.
                a.SetExpString(0, $"(ln/5)+50;ln;la-h+15d;{ds[0]};{ds[1]};{config.Height};{(int)(slopeLength + anchorLength)}");
                es.Add(a);
                //两边加腋筋
                double k = slopeLength / ns[1];//按比例换算板内端两侧距离
                // k turns a position across side segment ns[1] into extra length along the slope;
                // the first and last bars sit at BarOffset and at BarOffset+(bs[0]-1)·JJ. Example
                // with slope 650, ns[1]=600, 3 bars at 200: k≈1.083, first ≈54, last ≈488.
                double firstLength = k * config.BarOffset;
                double lastLength = k * (config.BarOffset + (bs[0] - 1) * xAxillaBar.JJ);
                // ns[1] / 2 is integer division, so an odd width drops half a unit.
                ptA = pt + y * (ns[1] / 2);
                ptH = ptA - x * headLength;
                ptE = ptA + x * (k * (ns[1] / 2) + anchorLength);
                if (dirB == null)
                {
                    a = new SteelMLine((SL_JB_2ZJ)(bs[0] + xAxillaBar.ToString()), ptH, ptE);
                    // The range goes on segment 0 here and on segment 1 in the hook form; either
                    // way it sits on the straight run after any hook.
                    a.SetFixedLength(0, (int)(firstLength + headLength + anchorLength), (int)(lastLength + headLength + anchorLength));
                }
                else
                {
                    Point2d ptHead = ptH;
                    ptHead -= x * dirB.Value.X;
                    ptHead -= x.Rotate90() * dirB.Value.Y;
                    a = new SteelMLine((SL_JB_2ZJ)(bs[0] + xAxillaBar.ToString()), ptHead, ptH, ptE);
                    a.TextPot = 1;
                    a.SetFixedLength(1, (int)(firstLength + headLength + anchorLength), (int)(lastLength + headLength + anchorLength));
                }
                a.BZstring = "ZJ2" + xAxillaBar.JJ;
                // Five fields after the prefix, the last two being a range, mark this as a ranged
                // bar for BarMerge.
                a.SetExpString(0, $"(ln/5)+50;ln;la-h+15d;{ds[0]};{ds[1]};{config.Height};{(int)(firstLength + anchorLength)};{(int)(lastLength + anchorLength)}");
                es.Add(a);

                // The same steps repeat for the far side segment ns[3], with count bs[2].
                k = slopeLength / ns[3];
                firstLength = k * config.BarOffset;
                lastLength = k * (config.BarOffset + (bs[2] - 1) * xAxillaBar.JJ);
                ptA = pt + y * (ns[1] + ns[2] + ns[3] / 2);
                ptH = ptA - x * headLength;
                ptE = ptA + x * (k * (ns[3] / 2) + anchorLength);
                if (dirB == null)
                {
                    a = new SteelMLine((SL_JB_2ZJ)(bs[2] + xAxillaBar.ToString()), ptH, ptE);
                    a.SetFixedLength(0, (int)(firstLength + headLength + anchorLength), (int)(lastLength + headLength + anchorLength));
                }
                else
                {
                    Point2d ptHead = ptH;
                    ptHead -= x * dirB.Value.X;
                    ptHead -= x.Rotate90() * dirB.Value.Y;
                    a = new SteelMLine((SL_JB_2ZJ)(bs[2] + xAxillaBar.ToString()), ptHead, ptH, ptE);
                    a.TextPot = 1;
                    a.SetFixedLength(1, (int)(firstLength + headLength + anchorLength), (int)(lastLength + headLength + anchorLength));
                }
                a.BZstring = "ZJ3" + xAxillaBar.JJ;
                a.SetExpString(0, $"(ln/5)+50;ln;la-h+15d;{ds[0]};{ds[1]};{config.Height};{(int)(firstLength + anchorLength)};{(int)(lastLength + anchorLength)}");
                es.Add(a);

                //短加筋
                anchorLength = Exp.Eval(config.AnchorInPlat, false, "d", yAxillaBar.ZJ) * 2;
                // For the short bars, anchorLength is now twice the slab anchorage of the y bar.
                // cvK and cvK3 relate the y side widths to ds[1]. s0 and s50 are the lengths of
                // the first bar, at BarOffset, and of the last bar, at BarOffset+(bxs[0]-1)·JJ.
                // Example with ns[1]=ns[3]=ds[1]=600 and ns[2]=2000: s0 = 2000 + (int)(2·550 +
                // anchorLength).
                double cvK = ns[1] / (double)ds[1];
                double cvK3 = ns[3] / (double)ds[1];
                int s0 = ns[2] + (int)((cvK + cvK3) * (ds[1] - config.BarOffset) + anchorLength);
                int s50 = ns[2] + (int)((cvK + cvK3) * (ds[1] - (config.BarOffset + (bxs[0] - 1) * yAxillaBar.JJ)) + anchorLength);
                // The drawn bar sits 0.8·ds[1] along x and starts at the y side edge. Its drawn
                // ends are set in by 50 and scaled by 0.2·ds[1], while the real lengths come from
                // SetFixedLength.
                ptA = pt + x * (0.8 * ds[1]);
                ptA += y * ns[1];
                ptH = ptA - y * (cvK * (0.2 * ds[1]) - 50);
                ptE = ptA + y * (ns[2] + cvK3 * (0.2 * ds[1]) - 50);
                a = new SteelMLine((SL_JB_2ZJ)(bxs[0] + yAxillaBar.ToString()), ptH, ptE);
                a.SetFixedLength(0, s0, s50);
                a.SetTextPot(0, 0.5);
                a.BZstring = "JYJ" + yAxillaBar.JJ;
                es.Add(a);
            }
            /// <summary>
            /// Mirrors AddXBarsAtStart for the far support. The origin shifts by ds[1]+ds[2]+ds[3]
            /// along x, directions are reversed, and ds[3], ds[4] replace ds[1], ds[0]. The short
            /// bars use bxs[2] and sit 0.2·ds[3] into the far haunch.
            /// </summary>
            void AddXBarsAtEnd(List<Entity> es)
            {
                Point2d ptA = pt + y * (ns[1] + ns[2] / 2);
                ptA += x * (ds[1] + ds[2] + ds[3]);
                Vector2d? dirB;
                dirB = null;
                double slopeLength = Math.Sqrt(ds[3] * ds[3] + config.Height * config.Height);
                double headLength = ds[4] / (double)ds[3] * slopeLength;
                double anchorLength = Exp.Eval(config.SupportAnchor, false, "deta", ds[4], "d", xAxillaBar.ZJ, "h", config.Height, "la", 35 * xAxillaBar.ZJ);
                if (headLength > anchorLength)
                {
                    headLength = anchorLength;
                }
                else if (headLength < anchorLength)
                {
                    headLength = (ds[4] - 30) / (double)ds[3] * slopeLength;
                    anchorLength -= headLength;//还缺这么多
                    if (anchorLength > 40)
                    {
                        double bili = anchorLength / slopeLength;
                        dirB = new Vector2d(bili * config.Height, bili * ds[3]);
                    }
                }
                anchorLength = Exp.Eval(config.AnchorInPlat, false, "d", xAxillaBar.ZJ);
                Point2d ptH = ptA + x * headLength;//起始点
                Point2d ptE = ptA - x * (slopeLength + anchorLength);//锚固结束点
                SteelMLine a = null;
                if (dirB == null)
                {
                    a = new SteelMLine((SL_JB_2ZJ)(bs[1] + xAxillaBar.ToString()), ptH, ptE);
                }
                else
                {
                    Point2d ptHead = ptH;//头点要向外偏移
                    // With x reversed the hook now goes toward +x, while its sideways offset keeps
                    // the same sign as at the start.
                    ptHead += x * dirB.Value.X;
                    ptHead -= x.Rotate90() * dirB.Value.Y;
                    a = new SteelMLine((SL_JB_2ZJ)(bs[1] + xAxillaBar.ToString()), ptHead, ptH, ptE);
                    a.TextPot = 1;
                }
                a.BZstring = "ZJ1" + xAxillaBar.JJ;
                // BarMerge compares the first and third fields and the field count, so pairing
                // this bar with the start-side bar needs ds[4] equal to ds[0].
                a.SetExpString(0, $"(ln/5)+50;ln;la-h+15d;{ds[4]};{ds[3]};{config.Height};{(int)(slopeLength + anchorLength)}");
                es.Add(a);
                //两边加腋筋
                double k = slopeLength / ns[1];//按比例换算板内端两侧距离
                double firstLength = k * config.BarOffset;
                double lastLength = k * (config.BarOffset + (bs[0] - 1) * xAxillaBar.JJ);
                ptA = pt + y * (ns[1] / 2) + x * (ds[1] + ds[2] + ds[3]);
                ptH = ptA + x * headLength;
                ptE = ptA - x * (k * (ns[1] / 2) + anchorLength);
                if (dirB == null)
                {
                    a = new SteelMLine((SL_JB_2ZJ)(bs[0] + xAxillaBar.ToString()), ptH, ptE);
                    a.SetFixedLength(0, (int)(firstLength + headLength + anchorLength), (int)(lastLength + headLength + anchorLength));
                }
                else
                {
                    Point2d ptHead = ptH;
                    ptHead += x * dirB.Value.X;
                    ptHead -= x.Rotate90() * dirB.Value.Y;
                    a = new SteelMLine((SL_JB_2ZJ)(bs[0] + xAxillaBar.ToString()), ptHead, ptH, ptE);
                    a.TextPot = 1;
                    a.SetFixedLength(1, (int)(firstLength + headLength + anchorLength), (int)(lastLength + headLength + anchorLength));
                }
                a.BZstring = "ZJ2" + xAxillaBar.JJ;
                a.SetExpString(0, $"(ln/5)+50;ln;la-h+15d;{ds[4]};{ds[3]};{config.Height};{(int)(firstLength + anchorLength)};{(int)(lastLength + anchorLength)}");
                es.Add(a);

                k = slopeLength / ns[3];
                firstLength = k * config.BarOffset;
                lastLength = k * (config.BarOffset + (bs[2] - 1) * xAxillaBar.JJ);
                ptA = pt + y * (ns[1] + ns[2] + ns[3] / 2) + x * (ds[1] + ds[2] + ds[3]);
                ptH = ptA + x * headLength;
                ptE = ptA - x * (k * (ns[3] / 2) + anchorLength);
                if (dirB == null)
                {
                    a = new SteelMLine((SL_JB_2ZJ)(bs[2] + xAxillaBar.ToString()), ptH, ptE);
                    a.SetFixedLength(0, (int)(firstLength + headLength + anchorLength), (int)(lastLength + headLength + anchorLength));
                }
                else
                {
                    Point2d ptHead = ptH;
                    ptHead += x * dirB.Value.X;
                    ptHead -= x.Rotate90() * dirB.Value.Y;
                    a = new SteelMLine((SL_JB_2ZJ)(bs[2] + xAxillaBar.ToString()), ptHead, ptH, ptE);
                    a.TextPot = 1;
                    a.SetFixedLength(1, (int)(firstLength + headLength + anchorLength), (int)(lastLength + headLength + anchorLength));
                }
                a.BZstring = "ZJ3" + xAxillaBar.JJ;
                a.SetExpString(0, $"(ln/5)+50;ln;la-h+15d;{ds[4]};{ds[3]};{config.Height};{(int)(firstLength + anchorLength)};{(int)(lastLength + anchorLength)}");
                es.Add(a);

                //短加筋
                anchorLength = Exp.Eval(config.AnchorInPlat, false, "d", yAxillaBar.ZJ) * 2;
                double cvK = ns[1] / (double)ds[3];
                double cvK3 = ns[3] / (double)ds[3];
                int s0 = ns[2] + (int)((cvK + cvK3) * (ds[3] - config.BarOffset) + anchorLength);
                int s50 = ns[2] + (int)((cvK + cvK3) * (ds[3] - (config.BarOffset + (bxs[2] - 1) * yAxillaBar.JJ)) + anchorLength);
                ptA = pt + x * (ds[1] + ds[2] + 0.2 * ds[3]);
                ptA += y * ns[1];
                ptH = ptA - y * (cvK * (0.2 * ds[1]) - 50);
                ptE = ptA + y * (ns[2] + cvK3 * (0.2 * ds[1]) - 50);
                a = new SteelMLine((SL_JB_2ZJ)(bxs[2] + yAxillaBar.ToString()), ptH, ptE);
                a.SetFixedLength(0, s0, s50);
                a.SetTextPot(0, 0.5);
                a.BZstring = "JYJ" + yAxillaBar.JJ;
                es.Add(a);
            }
            /// <summary>
            /// Same construction as the x start with the roles swapped: y for x, ns for ds, bxs for
            /// bs and yAxillaBar for xAxillaBar. Its short bars run along x with xAxillaBar and
            /// count bs[0], and their text position is -0.5 instead of 0.5.
            /// </summary>
            void AddYBarsAtStart(List<Entity> es)
            {
                Point2d ptA = pt + x * (ds[1] + ds[2] / 2);
                Vector2d? dirB;
                dirB = null;
                double slopeLength = Math.Sqrt(ns[1] * ns[1] + config.Height * config.Height);
                double headLength = ns[0] / (double)ns[1] * slopeLength;
                double anchorLength = Exp.Eval(config.SupportAnchor, false, "deta", ns[0], "d", yAxillaBar.ZJ, "h", config.Height, "la", 35 * yAxillaBar.ZJ);
                if (headLength > anchorLength)
                {
                    headLength = anchorLength;
                }
                else if (headLength < anchorLength)
                {
                    headLength = (ns[0] - 30) / (double)ns[1] * slopeLength;
                    anchorLength -= headLength;//还缺这么多
                    if (anchorLength > 40)
                    {
                        double bili = anchorLength / slopeLength;
                        dirB = new Vector2d(bili * config.Height, bili * ns[1]);
                    }
                }
                anchorLength = Exp.Eval(config.AnchorInPlat, false, "d", yAxillaBar.ZJ);
                Point2d ptH = ptA - y * headLength;//起始点
                Point2d ptE = ptA + y * (slopeLength + anchorLength);//锚固结束点
                SteelMLine a = null;
                if (dirB == null)
                {
                    a = new SteelMLine((SL_JB_2ZJ)(bxs[1] + yAxillaBar.ToString()), ptH, ptE);
                }
                else
                {
                    Point2d ptHead = ptH;//头点要向外偏移
                    ptHead -= y * dirB.Value.X;
                    // The hook offset uses y and a quarter turn of y, matching the x case.
                    ptHead -= y.Rotate90() * dirB.Value.Y;
                    a = new SteelMLine((SL_JB_2ZJ)(bxs[1] + yAxillaBar.ToString()), ptHead, ptH, ptE);
                    a.TextPot = 1;
                }
                a.BZstring = "ZJ1" + yAxillaBar.JJ;
                a.SetExpString(0, $"(ln/5)+50;ln;la-h+15d;{ns[0]};{ns[1]};{config.Height};{(int)(slopeLength + anchorLength)}");
                es.Add(a);

                //两边加腋筋
                double k = slopeLength / ds[1];//按比例换算板内端两侧距离
                double firstLength = k * config.BarOffset;
                double lastLength = k * (config.BarOffset + (bxs[0] - 1) * yAxillaBar.JJ);
                ptA = pt + x * (ds[1] / 2);
                ptH = ptA - y * headLength;
                ptE = ptA + y * (k * (ds[1] / 2) + anchorLength);
                if (dirB == null)
                {
                    a = new SteelMLine((SL_JB_2ZJ)(bxs[0] + yAxillaBar.ToString()), ptH, ptE);
                    a.SetFixedLength(0, (int)(firstLength + headLength + anchorLength), (int)(lastLength + headLength + anchorLength));
                }
                else
                {
                    Point2d ptHead = ptH;
                    ptHead -= y * dirB.Value.X;
                    ptHead -= y.Rotate90() * dirB.Value.Y;
                    a = new SteelMLine((SL_JB_2ZJ)(bxs[0] + yAxillaBar.ToString()), ptHead, ptH, ptE);
                    a.TextPot = 1;
                    a.SetFixedLength(1, (int)(firstLength + headLength + anchorLength), (int)(lastLength + headLength + anchorLength));
                }
                a.BZstring = "ZJ2" + yAxillaBar.JJ;
                a.SetExpString(0, $"(ln/5)+50;ln;la-h+15d;{ns[0]};{ns[1]};{config.Height};{(int)(firstLength + anchorLength)};{(int)(lastLength + anchorLength)}");
                es.Add(a);

                k = slopeLength / ds[3];
                firstLength = k * config.BarOffset;
                lastLength = k * (config.BarOffset + (bxs[2] - 1) * yAxillaBar.JJ);
                ptA = pt + x * (ds[1] + ds[2] + ds[3] / 2);
                ptH = ptA - y * headLength;
                ptE = ptA + y * (k * (ds[3] / 2) + anchorLength);
                if (dirB == null)
                {
                    a = new SteelMLine((SL_JB_2ZJ)(bxs[2] + yAxillaBar.ToString()), ptH, ptE);
                    a.SetFixedLength(0, (int)(firstLength + headLength + anchorLength), (int)(lastLength + headLength + anchorLength));
                }
                else
                {
                    Point2d ptHead = ptH;
                    ptHead -= y * dirB.Value.X;
                    ptHead -= y.Rotate90() * dirB.Value.Y;
                    a = new SteelMLine((SL_JB_2ZJ)(bxs[2] + yAxillaBar.ToString()), ptHead, ptH, ptE);
                    a.TextPot = 1;
                    a.SetFixedLength(1, (int)(firstLength + headLength + anchorLength), (int)(lastLength + headLength + anchorLength));
                }
                a.BZstring = "ZJ3" + yAxillaBar.JJ;
                a.SetExpString(0, $"(ln/5)+50;ln;la-h+15d;{ns[0]};{ns[1]};{config.Height};{(int)(firstLength + anchorLength)};{(int)(lastLength + anchorLength)}");
                es.Add(a);

                //短加筋
                anchorLength = Exp.Eval(config.AnchorInPlat, false, "d", xAxillaBar.ZJ) * 2;
                double cvK = ds[1] / (double)ns[1];
                double cvK3 = ds[3] / (double)ns[1];
                int s0 = ds[2] + (int)((cvK + cvK3) * (ns[1] - config.BarOffset) + anchorLength);
                int s50 = ds[2] + (int)((cvK + cvK3) * (ns[1] - (config.BarOffset + (bs[0] - 1) * xAxillaBar.JJ)) + anchorLength);
                ptA = pt + y * (0.8 * ns[1]);
                ptA += x * ds[1];
                ptH = ptA - x * (cvK * (0.2 * ns[1]) - 50);
                ptE = ptA + x * (ds[2] + cvK3 * (0.2 * ns[1]) - 50);
                a = new SteelMLine((SL_JB_2ZJ)(bs[0] + xAxillaBar.ToString()), ptH, ptE);
                a.SetFixedLength(0, s0, s50);
                a.SetTextPot(0, -0.5);
                a.BZstring = "JYJ" + xAxillaBar.JJ;
                es.Add(a);
            }
            /// <summary>
            /// Mirrors AddYBarsAtStart at the far y support. The origin shifts by ns[1]+ns[2]+ns[3]
            /// along y, ns[3] and ns[4] replace ns[1] and ns[0], and the short bars are counted by
            /// bs[2].
            /// </summary>
            void AddYBarsAtEnd(List<Entity> es)
            {
                Point2d ptA = pt + x * (ds[1] + ds[2] / 2) + y * (ns[1] + ns[2] + ns[3]);
                Vector2d? dirB;
                dirB = null;
                double slopeLength = Math.Sqrt(ns[3] * ns[3] + config.Height * config.Height);
                double headLength = ns[4] / (double)ns[3] * slopeLength;
                double anchorLength = Exp.Eval(config.SupportAnchor, false, "deta", ns[4], "d", yAxillaBar.ZJ, "h", config.Height, "la", 35 * yAxillaBar.ZJ);
                if (headLength > anchorLength)
                {
                    headLength = anchorLength;
                }
                else if (headLength < anchorLength)
                {
                    headLength = (ns[4] - 30) / (double)ns[3] * slopeLength;
                    anchorLength -= headLength;//还缺这么多
                    if (anchorLength > 40)
                    {
                        double bili = anchorLength / slopeLength;
                        dirB = new Vector2d(bili * config.Height, bili * ns[3]);
                    }
                }
                anchorLength = Exp.Eval(config.AnchorInPlat, false, "d", yAxillaBar.ZJ);
                Point2d ptH = ptA + y * headLength;//起始点
                Point2d ptE = ptA - y * (slopeLength + anchorLength);//锚固结束点
                SteelMLine a = null;
                if (dirB == null)
                {
                    a = new SteelMLine((SL_JB_2ZJ)(bxs[1] + yAxillaBar.ToString()), ptH, ptE);
                }
                else
                {
                    Point2d ptHead = ptH;//头点要向外偏移
                    ptHead += y * dirB.Value.X;
                    ptHead -= y.Rotate90() * dirB.Value.Y;
                    a = new SteelMLine((SL_JB_2ZJ)(bxs[1] + yAxillaBar.ToString()), ptHead, ptH, ptE);
                    a.TextPot = 1;
                }
                a.BZstring = "ZJ1" + yAxillaBar.JJ;
                a.SetExpString(0, $"(ln/5)+50;ln;la-h+15d;{ns[4]};{ns[3]};{config.Height};{(int)(slopeLength + anchorLength)}");
                es.Add(a);
                //两边加腋筋
                double k = slopeLength / ds[1];//按比例换算板内端两侧距离
                double firstLength = k * config.BarOffset;
                double lastLength = k * (config.BarOffset + (bxs[0] - 1) * yAxillaBar.JJ);
                ptA = pt + x * (ds[1] / 2) + y * (ns[1] + ns[2] + ns[3]);
                ptH = ptA + y * headLength;
                ptE = ptA - y * (k * (ds[1] / 2) + anchorLength);
                if (dirB == null)
                {
                    a = new SteelMLine((SL_JB_2ZJ)(bxs[0] + yAxillaBar.ToString()), ptH, ptE);
                    a.SetFixedLength(0, (int)(firstLength + headLength + anchorLength), (int)(lastLength + headLength + anchorLength));
                }
                else
                {
                    Point2d ptHead = ptH;
                    ptHead += y * dirB.Value.X;
                    ptHead -= y.Rotate90() * dirB.Value.Y;
                    a = new SteelMLine((SL_JB_2ZJ)(bxs[0] + yAxillaBar.ToString()), ptHead, ptH, ptE);
                    a.TextPot = 1;
                    a.SetFixedLength(1, (int)(firstLength + headLength + anchorLength), (int)(lastLength + headLength + anchorLength));
                }
                a.BZstring = "ZJ2" + yAxillaBar.JJ;
                a.SetExpString(0, $"(ln/5)+50;ln;la-h+15d;{ns[4]};{ns[3]};{config.Height};{(int)(firstLength + anchorLength)};{(int)(lastLength + anchorLength)}");
                es.Add(a);

                k = slopeLength / ds[3];
                firstLength = k * config.BarOffset;
                lastLength = k * (config.BarOffset + (bxs[2] - 1) * yAxillaBar.JJ);
                ptA = pt + x * (ds[1] + ds[2] + ds[3] / 2) + y * (ns[1] + ns[2] + ns[3]);
                ptH = ptA + y * headLength;
                ptE = ptA - y * (k * (ds[3] / 2) + anchorLength);
                if (dirB == null)
                {
                    a = new SteelMLine((SL_JB_2ZJ)(bxs[2] + yAxillaBar.ToString()), ptH, ptE);
                    a.SetFixedLength(0, (int)(firstLength + headLength + anchorLength), (int)(lastLength + headLength + anchorLength));
                }
                else
                {
                    Point2d ptHead = ptH;
                    ptHead += y * dirB.Value.X;
                    ptHead -= y.Rotate90() * dirB.Value.Y;
                    a = new SteelMLine((SL_JB_2ZJ)(bxs[2] + yAxillaBar.ToString()), ptHead, ptH, ptE);
                    a.TextPot = 1;
                    a.SetFixedLength(1, (int)(firstLength + headLength + anchorLength), (int)(lastLength + headLength + anchorLength));
                }
                a.BZstring = "ZJ3" + yAxillaBar.JJ;
                a.SetExpString(0, $"(ln/5)+50;ln;la-h+15d;{ns[4]};{ns[3]};{config.Height};{(int)(firstLength + anchorLength)};{(int)(lastLength + anchorLength)}");
                es.Add(a);

                //短加筋
                anchorLength = Exp.Eval(config.AnchorInPlat, false, "d", xAxillaBar.ZJ) * 2;
                double cvK = ds[1] / (double)ns[3];
                double cvK3 = ds[3] / (double)ns[3];
                int s0 = ds[2] + (int)((cvK + cvK3) * (ns[3] - config.BarOffset) + anchorLength);
                int s50 = ds[2] + (int)((cvK + cvK3) * (ns[3] - (config.BarOffset + (bs[2] - 1) * xAxillaBar.JJ)) + anchorLength);
                ptA = pt + y * (ns[1] + ns[2] + 0.2 * ns[3]);
                ptA += x * ds[1];
                ptH = ptA - x * (cvK * (0.2 * ns[1]) - 50);
                ptE = ptA + x * (ds[2] + cvK3 * (0.2 * ns[1]) - 50);
                a = new SteelMLine((SL_JB_2ZJ)(bs[2] + xAxillaBar.ToString()), ptH, ptE);
                a.SetFixedLength(0, s0, s50);
                a.SetTextPot(0, -0.5);
                a.BZstring = "JYJ" + xAxillaBar.JJ;
                es.Add(a);
            }
            /// <summary>
            /// Draws straight bars across the middle span in each direction, extended by the slab
            /// anchorage at both ends. Only config.HasMainBars is checked, so with no configured
            /// main bars nothing is drawn here even when text supplied plate bars.
            /// </summary>
            void AddPlatBars(List<Entity> es)
            {
                if (!config.HasMainBars())
                {
                    return;
                }
                double anchorLength1 = Exp.Eval(config.AnchorInPlat, false,"d", xPlatBar.ZJ);
                double anchorLength2 = Exp.Eval(config.AnchorInPlat, false,"d", yPlatBar.ZJ);

                //交点 + s0*X + s1*Y
                Point2d ptA = pt + x * ds[1] + y * (ns[1] + 0.25 * ns[2]);
                // The x bar is placed a quarter of ns[2] into the middle span, and the y bar below
                // it three quarters of ds[2]. Both use the middle counts, bs[1] and bxs[1].
                Point2d ptH = ptA - x * anchorLength1;
                Point2d ptE = ptA + x * (ds[2] + anchorLength1);
                SteelMLine l0 = new SteelMLine((SL_JB_2ZJ)(bs[1] + xPlatBar.ToString()), ptH, ptE);
                l0.BZstring = "JYJ" + xPlatBar.JJ;
                l0.SetTextPot(0, -0.5);
                es.Add(l0);

                ptA = pt + y * ns[1] + x * (ds[1] + ds[2] * 0.75);
                ptH = ptA - y * anchorLength2;
                ptE = ptA + y * (ns[2] + anchorLength2);
                SteelMLine l1 = new SteelMLine((SL_JB_2ZJ)(bxs[1] + yPlatBar.ToString()), ptH, ptE);
                l1.BZstring = "JYJ" + yPlatBar.JJ;
                l1.SetTextPot(0, 0.5);
                es.Add(l1);
            }
        }


        /// <summary>
        /// Advances the slab number with Grand.Text.RaiseNO, which updates name through ref and
        /// returns the number to use. The new name is stored through the setter, and the grid is
        /// rebound so it shows the new name. Because it touches the grid, it must run on the form's
        /// thread.
        /// </summary>
        string RaiseNumber()
        {
            string name = config.Name;
            string r = Grand.Text.RaiseNO(ref name);
            config.Name = name;
            propertyGrid1.SelectedObject = config;
            return r;
        }
        /// <summary>
        /// Runs RaiseNumber through Control.Invoke on This. Invoke executes it on the thread that
        /// owns the form's handle and blocks until it returns.
        /// </summary>
        static string NextNumber()
        {
            Func<string> f = () => This.RaiseNumber();
            return (string)This.Invoke(f);
        }

        /// <summary>
        /// Repeats until a selection is not OK. Each round parses every picked bar into a BarMerge,
        /// pairs them with addBar, and replaces each merged pair with one bar in a single recorded
        /// edit. Pairings do not carry over, because merges is cleared every round.
        /// </summary>
        static void MergeCommand(Editor eidt)
        {
            List<BarMerge> merges = new List<BarMerge>();
            // A new item is offered to each earlier item in order, and the first that accepts it
            // takes it as partner; an accepted item is not listed itself. Otherwise it waits in
            // the list for a later partner.
            void addBar(SteelMLine bar)
            {
                BarMerge item = new BarMerge(bar);
                for (int i = 0; i < merges.Count; i++)
                {
                    if (merges[i].TryMerge(item))
                    {
                        return;
                    }
                }
                merges.Add(item);
            }
            while (true)
            {
                PromptEntitySResult line1 = eidt.SelectEntityS("选择加腋板文字、平面线", IsSingleExpBar);
                if (line1.Status != PromptStatus.OK)
                {
                    return;
                }
                for (int i = 0; i < line1.Value.Length; i++)
                {
                    addBar((SteelMLine)line1.Value[i]);
                }
                List<Entity> removed = new List<Entity>();
                List<Entity> added = new List<Entity>();
                for (int i = 0; i < merges.Count; i++)
                {
                    merges[i].Collect(removed, added);
                }
                merges.Clear();
                // Nothing is edited if no pair formed; removed holds both source bars of each
                // pair.
                if (added.Count > 0)
                {
                    eidt.StartRecord();
                    eidt.Remove(removed);
                    eidt.AddEntitys(added);
                    eidt.EndRecord();
                }
            }
        }
        /// <summary>
        /// Selection filter: only SteelMLine bars with exactly one expression can be picked.
        /// </summary>
        static bool IsSingleExpBar(Entity a)
        {
            return a is SteelMLine && (a as SteelMLine).ExpCount == 1;
        }

        /// <summary>
        /// Holds one bar's straight run (start, end, dir) and the fields parsed from its expression
        /// string. source stays null unless parsing succeeds, and TryMerge then refuses the item.
        /// merged and partner are set only on the item that accepted a partner.
        /// </summary>
        class BarMerge
        {
            SteelMLine source;
            SteelMLine merged;
            Point2d start;
            Point2d end;
            Vector2d dir;
            BarMerge partner;
            int length;
            int anchor;
            int rise;
            int[] fixedLengths;

            public BarMerge(SteelMLine bar)
            {
                // A three-point bar starts with a hook, so its straight run is points 1 to 2; any
                // other point count uses points 0 and 1.
                int first = 0;
                if (bar.Count == 3)
                {
                    first = 1;
                }
                start = bar.GetPoint(first);
                end = bar.GetPoint(first + 1);
                dir = (end - start).Normal();
                try
                {
                    string exp = bar.GetExpString(0);
                    // Bars whose first expression lacks the prefix written by AxillaPrmit are
                    // skipped, and any exception while parsing is swallowed with the same effect.
                    if (!exp.StartsWith("(ln/5)+50;ln;la-h+15d;"))
                    {
                        return;
                    }
                    // 22 is the length of the prefix. The fields are read as length, anchor and
                    // rise, then one fixed length (exactly four fields) or a min/max range
                    // (otherwise, which needs at least five). For bars built here, these are the
                    // outer gap, haunch run, Height and lengths. Fewer than four fields throw an
                    // index exception, which is caught below.
                    string[] parts = exp.Substring(22).Split(';');
                    bool single = parts.Length == 4;
                    length = (int)Grand.Text.Val(parts[0]);
                    anchor = (int)Grand.Text.Val(parts[1]);
                    rise = (int)Grand.Text.Val(parts[2]);
                    if (single)
                    {
                        fixedLengths = new int[] { (int)Grand.Text.Val(parts[3]) };
                    }
                    else
                    {
                        string[] range = { parts[3], parts[4] };
                        fixedLengths = new int[] { (int)Grand.Text.Val(range[0]), (int)Grand.Text.Val(range[1]) };
                    }
                    source = bar;
                }
                catch
                {
                }
            }

            /// <summary>
            /// Only an item that accepted a partner contributes: its merged bar is added and both
            /// original bars are removed.
            /// </summary>
            public void Collect(List<Entity> removed, List<Entity> added)
            {
                if (merged != null)
                {
                    added.Add(merged);
                    removed.Add(source);
                    removed.Add(partner.source);
                }
            }

            /// <summary>
            /// Pairs this bar with other only if all of these hold: both parsed, this has no
            /// partner yet, they share GetJB, length, rise and fixed-length count, they point in
            /// opposite directions (dot at most -0.999), and other's start lies within 1 unit of
            /// this bar's line.
            /// </summary>
            public bool TryMerge(BarMerge other)
            {
                if (source != null && other.source != null && partner == null)
                {
                    if (source.GetJB() != other.source.GetJB())
                    {
                        return false;
                    }
                    if (length != other.length || rise != other.rise || fixedLengths.Length != other.fixedLengths.Length)
                    {
                        return false;
                    }
                    if (dir * other.dir > -0.999)
                    {
                        return false;
                    }
                    if (Math.Abs(dir.Rotate90() * (other.start - start)) > 1)
                    {
                        return false;
                    }
                    // other must start ahead of this bar's start along dir and end behind it;
                    // otherwise there is no merge.
                    double d1 = dir * (other.start - start);
                    double d2 = dir * (other.end - start);
                    if (d1 > 0 && d2 < 0)
                    {
                        // The merged straight part has the shared length and is centred halfway
                        // between the two starts. head and tail step back by each bar's anchor
                        // along the run and sideways by its rise, with the side multiplied by
                        // Vector2d.Reading(dir).
                        Point2d mid = start + dir * (d1 / 2);
                        Point2d p1 = mid - dir * (length / 2);
                        Point2d p2 = p1 + dir * length;
                        int reading = Vector2d.Reading(dir);
                        Point2d head = p1 - dir * other.anchor;
                        head += dir.Rotate90() * other.rise * reading;
                        Point2d tail = p2 + dir * anchor;
                        tail += dir.Rotate90() * rise * reading;
                        if (fixedLengths.Length == 1)
                        {
                            // With single lengths, each leg is rescaled to its own bar's fixed
                            // length. With add set, the legs are joined at their intersection
                            // (three points); otherwise p1 and p2 stay as a flat middle (four
                            // points).
                            Vector2d headDir = (head - p1).Normal() * other.fixedLengths[0];
                            Vector2d tailDir = (tail - p2).Normal() * fixedLengths[0];
                            head = p1 + headDir;
                            tail = p2 + tailDir;
                            if (add)
                            {
                                p1 = new Line2d(p1, head).IntersectPoint(new Line2d(p2, tail));
                                merged = new SteelMLine(source.GetJB(), head, p1, tail);
                            }
                            else
                            {
                                merged = new SteelMLine(source.GetJB(), head, p1, p2, tail);
                            }
                            merged.NumString = source.NumString;
                            merged.BZstring = source.BZstring;
                            merged.TextPot = 1;
                        }
                        else
                        {
                            // With ranged lengths, each leg is cut to the projection of that bar's
                            // far end onto the leg's direction.
                            Vector2d headDir = (head - p1).Normal();
                            Vector2d tailDir = (tail - p2).Normal();
                            headDir *= headDir * (other.end - p1);
                            tailDir *= tailDir * (end - p2);
                            head = p1 + headDir;
                            tail = p2 + tailDir;
                            if (add)
                            {
                                p1 = new Line2d(p1, head).IntersectPoint(new Line2d(p2, tail));
                                merged = new SteelMLine(source.GetJB(), head, p1, tail);
                                // middle is the distance from the new apex to p2, and it is added
                                // to both ends of each leg's range on segments 0 and 1. For
                                // example, 500–900 with a middle of 300 becomes 800–1200.
                                int middle = (int)(p1 - p2).Length();
                                merged.SetFixedLength(0, other.fixedLengths[0] + middle, other.fixedLengths[1] + middle);
                                merged.SetFixedLength(1, fixedLengths[0] + middle, fixedLengths[1] + middle);
                            }
                            else
                            {
                                merged = new SteelMLine(source.GetJB(), head, p1, p2, tail);
                                // In the four-point form the ranges go on the two legs, segments 0
                                // and 2; the middle segment 1 gets none.
                                merged.SetFixedLength(0, other.fixedLengths[0], other.fixedLengths[1]);
                                merged.SetFixedLength(2, fixedLengths[0], fixedLengths[1]);
                            }
                            merged.NumString = source.NumString;
                            merged.BZstring = source.BZstring;
                            merged.TextPot = 1;
                        }
                        // Only this item records the pair. other is not marked, but addBar never
                        // lists an accepted item, so it cannot pair again in this round.
                        partner = other;
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
