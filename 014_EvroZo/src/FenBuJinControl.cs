/*
 * Keeps the settings for distribution bars in a Windows Forms ribbon panel and draws labelled bar
 * groups from geometry that the user picks. The constructor loads every setting from ConfigKeeper
 * into the controls, and each Validated or SelectedIndexChanged handler cleans the input and
 * writes it back. The two buttons start looping commands. DrawByPoints reads picked points and
 * DrawBySelection reads selected steel lines; both reduce the geometry to Span lists along two
 * perpendicular axes and read a start number from nearby texts. CollectBars then turns those spans
 * into merged BarGroup totals using FindLengthSpec and FindCountSpec, and PlaceLabels replaces
 * them with SteelFenBu entities. Shared static state is the cached rule lists, which the table
 * setters clear, and the last built instance, which PlaceLabels uses to refresh the mapping boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


using System.Drawing;
using EControls;

using Snow;
using System.Text.RegularExpressions;
using Grand;

namespace EvroZo
{
    /// <summary>
    /// The attribute registers this control as a ribbon panel; the control fields and its layout
    /// come from InitializeComponent further down.
    /// </summary>
    [RibbonPanel("分布筋", "分布筋", 4)]
    public class FenBuJinControl : UserControl
    {
        /// <summary>
        /// Fills every control from the stored settings before any handler is attached. Setting
        /// SelectedIndex on the spec combos therefore does not fire SelectedIndexChanged, which
        /// would otherwise open a table dialog at startup.
        /// </summary>
        public FenBuJinControl()
        {
            InitializeComponent();

            // PlaceLabels and the other static drawing code reach the visible panel only through
            // this field.
            instance = this;

            textMapping1.Text = GetMapping1();
            textMapping2.Text = GetMapping2();

            textUpperInfo.Text = GetUpperInfo();
            textLowerInfo.Text = GetLowerInfo();

            textBarOffset.Text = GetBarOffset().ToString();
            textEdgeDistance.Text = GetEdgeDistance().ToString();
            textTextHeight.Text = GetTextHeight().ToString();
            textMinSpacing.Text = GetMinSpacing().ToString();

            // The Tag on these combos holds an alignment value; nothing else in this class reads
            // it.
            comboLengthSpec.Tag = HorizontalAlignment.Center;
            comboCountSpec.Tag = HorizontalAlignment.Center;
            comboRounding.Tag = HorizontalAlignment.Center;

            comboRounding.Text = GetRounding().ToString();

            // Item 0 of each spec combo shows the current single-spec text. Items 1 and 2 stand
            // for the table modes, so SelectedIndex doubles as the stored mode number.
            comboLengthSpec.Items[0] = GetLengthSpec().ToString();
            comboCountSpec.Items[0] = GetCountSpec().ToString();
            comboLengthSpec.SelectedIndex = GetLengthMode();
            comboCountSpec.SelectedIndex = GetCountMode();

            // Handlers are attached only after the controls are filled, so loading the values does
            // not write them back or trigger any dialogs.
            textMapping1.Validated += Mapping_Validated;
            textMapping2.Validated += Mapping_Validated;

            textUpperInfo.Validated += Info_Validated;
            textLowerInfo.Validated += Info_Validated;

            textBarOffset.Validated += textBarOffset_Validated;
            textEdgeDistance.Validated += textEdgeDistance_Validated;
            textTextHeight.Validated += textTextHeight_Validated;
            textMinSpacing.Validated += textMinSpacing_Validated;

            comboLengthSpec.Validated += comboLengthSpec_Validated;
            comboCountSpec.Validated += comboCountSpec_Validated;


            comboLengthSpec.SelectedIndexChanged += comboLengthSpec_SelectedIndexChanged;
            comboCountSpec.SelectedIndexChanged += comboCountSpec_SelectedIndexChanged;
            comboRounding.SelectedIndexChanged += comboRounding_SelectedIndexChanged;
        }

        /// <summary>
        /// Serves both mapping boxes. It trims the text and saves it under the key that belongs to
        /// the sender.
        /// </summary>
        private void Mapping_Validated(object a, EventArgs b)
        {
            TextBox e = (TextBox)a;
            e.Text = e.Text.Trim();
            if (a.Equals(textMapping1))
            {
                SetMapping1(e.Text);
            }
            if (a.Equals(textMapping2))
            {
                SetMapping2(e.Text);
            }

        }

        /// <summary>
        /// When a table mode (1 or 2) is active, the combo text is reset to that mode's item label.
        /// SelectedIndexChanged is detached around that change so that setting Text does not reopen
        /// the table dialog. In mode 0 the typed text is parsed as a spec.
        /// </summary>
        private void comboLengthSpec_Validated(object a, EventArgs b)
        {
            if (GetLengthMode() == 1 || GetLengthMode() == 2)
            {
                comboLengthSpec.SelectedIndexChanged -= comboLengthSpec_SelectedIndexChanged;
                comboLengthSpec.Text = comboLengthSpec.Items[GetLengthMode()].ToString();
                comboLengthSpec.SelectedIndexChanged += comboLengthSpec_SelectedIndexChanged;
                return;
            }

            var e = comboLengthSpec.Text;
            // Extract returns null when the text cannot be read as a spec. In that case the box
            // reverts to the saved spec and nothing is stored.
            var d = JB_ZJ_JJ.Extract(ref e, false);
            if (d == null)
            {
                comboLengthSpec.Text = GetLengthSpec().ToString();
                return;
            }
            // The parsed value's own ToString is written back, so the box, item 0 and the stored
            // setting all show the same normalised form.
            comboLengthSpec.Text = d.Value.ToString();
            comboLengthSpec.Items[0] = d.Value.ToString();
            SetLengthSpec((JB_ZJ_JJ)d.Value.ToString());
        }
        /// <summary>
        /// Works like the length handler, except that only mode 1 (the table) exists for counts.
        /// </summary>
        private void comboCountSpec_Validated(object a, EventArgs b)
        {
            if (GetCountMode() == 1)
            {
                comboCountSpec.SelectedIndexChanged -= comboCountSpec_SelectedIndexChanged;
                comboCountSpec.Text = comboCountSpec.Items[GetCountMode()].ToString();
                comboCountSpec.SelectedIndexChanged += comboCountSpec_SelectedIndexChanged;
                return;
            }

            var e = comboCountSpec.Text;
            var d = JB_ZJ_JJ.Extract(ref e, false);
            if (d == null)
            {
                comboCountSpec.Text = GetCountSpec().ToString();
                return;
            }
            comboCountSpec.Text = d.Value.ToString();
            comboCountSpec.Items[0] = d.Value.ToString();
            SetCountSpec((JB_ZJ_JJ)d.Value.ToString());
        }
        /// <summary>
        /// Evaluates the trimmed expression with n set to a sample value of 8 only to test it. The
        /// text turns red when Exp.Eval writes anything into det and black otherwise. The text is
        /// saved either way, so a red value is still used when drawing.
        /// </summary>
        private void Info_Validated(object a, EventArgs b)
        {
            TextBox e = (TextBox)a;
            var s = e.Text.Trim();
            string det = "";
            Exp.Eval(s, ref det, true, "n", 8);
            if (det == "")
            {
                e.ForeColor = Color.Black;
            }
            else
            {
                e.ForeColor = Color.Red;
            }
            e.Text = s;

            if (e.Equals(textUpperInfo))
            {
                SetUpperInfo(s);
            }
            if (e.Equals(textLowerInfo))
            {
                SetLowerInfo(s);
            }

        }
        /// <summary>
        /// Parses the value with Grand.Text.Val and truncates it to an int. Values are capped at
        /// 200 but not floored, so a negative number is kept as typed.
        /// </summary>
        private void textEdgeDistance_Validated(object a, EventArgs b)
        {
            TextBox e = (TextBox)a;
            int v = (int)Grand.Text.Val(e.Text);
            if (v > 200)
            {
                v = 200;
            }
            SetEdgeDistance(v);
            e.Text = v.ToString();
        }
        /// <summary>
        /// Makes the value non-negative by flipping its sign, e.g. -300 becomes 300. CollectBars
        /// compares this value against the smaller side of the region to decide whether cross bars
        /// are added.
        /// </summary>
        private void textMinSpacing_Validated(object a, EventArgs b)
        {
            TextBox e = (TextBox)a;
            int v = (int)Grand.Text.Val(e.Text);
            if (v < 0)
            {
                v = -v;
            }
            SetMinSpacing(v);
            e.Text = v.ToString();
        }
        /// <summary>
        /// Clamps the value to the range 0..1 and rounds it to one decimal. For example, "-0.34"
        /// becomes 0.34 and then 0.3, and "1.7" becomes 1.
        /// </summary>
        private void textBarOffset_Validated(object a, EventArgs b)
        {
            TextBox e = (TextBox)a;
            var c = e.Text.Trim();
            float v = (float)Grand.Text.Val(c);
            if (v < 0)
            {
                v = -v;
            }
            if (v > 1)
            {
                v = 1;
            }
            v = (float)Math.Round((double)v, 1);
            SetBarOffset(v);
            e.Text = v.ToString();
        }

        /// <summary>
        /// Clamps the value to 50..600. The result sets the label text height and, multiplied by
        /// 1.35, the line step in PlaceLabels.
        /// </summary>
        private void textTextHeight_Validated(object a, EventArgs b)
        {
            TextBox e = (TextBox)a;
            int v = (int)Grand.Text.Val(e.Text);
            if (v < 50)
            {
                v = 50;
            }
            if (v > 600)
            {
                v = 600;
            }
            SetTextHeight(v);
            e.Text = v.ToString();
        }


        /// <summary>
        /// Stores the chosen index as the length mode. Index 1 opens the table editor keyed by
        /// expression, and index 2 opens the one keyed by main-bar number. If the table is empty
        /// after the dialog closes, the combo falls back to index 0. That re-enters this handler
        /// with mode 0, which stores 0 and does nothing else.
        /// </summary>
        private void comboLengthSpec_SelectedIndexChanged(object a, EventArgs b)
        {
            SetLengthMode(comboLengthSpec.SelectedIndex);
            if (GetLengthMode() == 1)
            {
                ScopeForm f = new ScopeForm("分布筋长度变量表",
                                    "将变量名或表达值填入左边\r自动在右边返回匹配值。",
                                    "输入支持的变量名或表达式",
                                    System.Windows.Forms.Cursor.Position,
                                    GetLengthTable(),
                                    ScopeForm.FunA0,
                                    ScopeForm.FunB0);
                f.ShowDialog();
                if (f.IsEdit)
                {
                    // Saving through SetLengthTable also clears the cached lengthRules, so the
                    // next FindLengthSpec rebuilds its rules from the edited lines.
                    SetLengthTable(f.DataString());
                }
                if (GetLengthTable().Length == 0)
                {
                    comboLengthSpec.SelectedIndex = 0;
                }
            }
            else if (GetLengthMode() == 2)
            {
                ScopeForm f = new ScopeForm("主筋位置分布筋长度变量表",
                                    "按筋的主筋编号填入左边。\r自动在右边返回匹配值。",
                                    "主筋编号范围 1 2 3 或 2-3 或 1,2,3",
                                    System.Windows.Forms.Cursor.Position,
                                    GetBarLengthTable(),
                                    ScopeForm.FunA0,
                                    ScopeForm.FunB0);
                f.ShowDialog();
                if (f.IsEdit)
                {
                    SetBarLengthTable(f.DataString());
                }
                if (GetBarLengthTable().Length == 0)
                {
                    comboLengthSpec.SelectedIndex = 0;
                }
            }
        }
        /// <summary>
        /// Same flow as the length combo, with a single table mode whose rules are matched against
        /// the start number.
        /// </summary>
        private void comboCountSpec_SelectedIndexChanged(object a, EventArgs b)
        {
            SetCountMode(comboCountSpec.SelectedIndex);
            if (GetCountMode() == 1)
            {
                ScopeForm f = new ScopeForm("分布筋根数变量表",
                                    "将变量名或表达值填入左边\r自动在右边返回匹配值。",
                                    "输入支持的变量名或表达式",
                                    System.Windows.Forms.Cursor.Position,
                                    GetCountTable(),
                                    ScopeForm.FunA0,
                                    ScopeForm.FunB0);
                f.ShowDialog();
                if (f.IsEdit)
                {
                    SetCountTable(f.DataString());
                }
                if (GetCountTable().Length == 0)
                {
                    comboCountSpec.SelectedIndex = 0;
                }
            }
        }
        /// <summary>
        /// Converts the selected item text to an int, so the rounding step is always one of the
        /// listed values 0, 5, 10, 50 or 100.
        /// </summary>
        private void comboRounding_SelectedIndexChanged(object a, EventArgs b)
        {
            SetRounding(int.Parse(comboRounding.Items[comboRounding.SelectedIndex].ToString()));
        }

        /// <summary>
        /// Each Get/Set pair below reads or writes one ConfigKeeper key. A getter returns its
        /// literal default when the key is absent. The mode values are the combo indices: 0 means a
        /// single spec, 1 an expression table, 2 a bar-number table.
        /// </summary>
        static int GetLengthMode()
        {
            return ConfigKeeper.GetValue("分布长根段", 0);
        }
        static void SetLengthMode(int value)
        {
            ConfigKeeper.SetValue("分布长根段", value);
        }

        static int GetCountMode()
        {
            return ConfigKeeper.GetValue("分布根数根段", 0);
        }
        static void SetCountMode(int value)
        {
            ConfigKeeper.SetValue("分布根数根段", value);
        }

        /// <summary>
        /// The default is built from the literal spec text through JB_ZJ_JJ's string conversion.
        /// </summary>
        static JB_ZJ_JJ GetLengthSpec()
        {
            return ConfigKeeper.GetValue("分布长根段1", (JB_ZJ_JJ)"A10@100");
        }
        static void SetLengthSpec(JB_ZJ_JJ value)
        {
            ConfigKeeper.SetValue("分布长根段1", value);
        }

        static JB_ZJ_JJ GetCountSpec()
        {
            return ConfigKeeper.GetValue("分布根数根段1", (JB_ZJ_JJ)"A8@200");
        }
        static void SetCountSpec(JB_ZJ_JJ value)
        {
            ConfigKeeper.SetValue("分布根数根段1", value);
        }
        /// <summary>
        /// Table lines come back as a string array, or an empty array when nothing is stored. An
        /// empty table makes the selection handlers drop back to mode 0.
        /// </summary>
        static string[] GetLengthTable()
        {
            return ConfigKeeper.GetValues("分布长根段2", new string[] { });
        }
        /// <summary>
        /// Setting a table also nulls its cached rule list, so cached rules never outlive the lines
        /// they were parsed from.
        /// </summary>
        static void SetLengthTable(string[] value)
        {
            ConfigKeeper.SetValues("分布长根段2", value);
            lengthRules = null;
        }

        static string[] GetBarLengthTable()
        {
            return ConfigKeeper.GetValues("分布长根段3", new string[] { });
        }
        static void SetBarLengthTable(string[] value)
        {
            ConfigKeeper.SetValues("分布长根段3", value);
            barLengthRules = null;
        }


        static string[] GetCountTable()
        {
            return ConfigKeeper.GetValues("分布根数根段2", new string[] { });
        }
        static void SetCountTable(string[] value)
        {
            ConfigKeeper.SetValues("分布根数根段2", value);
            countRules = null;
        }


        /// <summary>
        /// The info expressions are evaluated in CollectBars. Twice the result is added to every
        /// bar length; the lower one is used when cross bars are drawn and the upper one otherwise.
        /// </summary>
        static string GetUpperInfo()//上信息
        {
            return ConfigKeeper.GetValue("分布筋上信息", "分布上筋 %H");
        }
        static void SetUpperInfo(string value)//上信息
        {
            ConfigKeeper.SetValue("分布筋上信息", value);
        }
        static string GetLowerInfo()//下信息
        {
            return ConfigKeeper.GetValue("分布筋下信息", "分布下筋 %H");
        }
        static void SetLowerInfo(string value)//下信息
        {
            ConfigKeeper.SetValue("分布筋下信息", value);
        }
        static int GetEdgeDistance()//上信息距离
        {
            return ConfigKeeper.GetValue("分布筋上信息距离", 50);
        }
        static void SetEdgeDistance(int value)//上信息距离
        {
            ConfigKeeper.SetValue("分布筋上信息距离", value);
        }
        /// <summary>
        /// The default minimum is 42000, taken unchanged from the literal.
        /// </summary>
        static int GetMinSpacing()
        {
            return ConfigKeeper.GetValue("分布筋最小间距", 42 * 1000);
        }
        static void SetMinSpacing(int value)
        {
            ConfigKeeper.SetValue("分布筋最小间距", value);
        }
        /// <summary>
        /// The default offset is 0.3. The Validated handler keeps stored values within 0..1 at one
        /// decimal.
        /// </summary>
        static float GetBarOffset()
        {
            return ConfigKeeper.GetValue("分布筋离主筋", 0.3f);
        }
        static void SetBarOffset(float value)
        {
            ConfigKeeper.SetValue("分布筋离主筋", value);
        }
        static int GetRounding()
        {
            return ConfigKeeper.GetValue("分布筋尾数", 0);
        }
        static void SetRounding(int value)
        {
            ConfigKeeper.SetValue("分布筋尾数", value);
        }
        static string GetMapping1()//输入映射
        {
            return ConfigKeeper.GetValue("分布筋输入映射1", "");
        }
        static void SetMapping1(string value)//输入映射
        {
            ConfigKeeper.SetValue("分布筋输入映射1", value);
        }
        static string GetMapping2()//输入映射
        {
            return ConfigKeeper.GetValue("分布筋输入映射2", "");
        }
        static void SetMapping2(string value)//输入映射
        {
            ConfigKeeper.SetValue("分布筋输入映射2", value);
        }
        /// <summary>
        /// Despite its key, this value is used as the label text height; the Validated handler
        /// clamps it to 50..600 and the default is 200.
        /// </summary>
        static int GetTextHeight()
        {
            return ConfigKeeper.GetValue("分布筋映射偏移", 200);
        }
        static void SetTextHeight(int value)
        {
            ConfigKeeper.SetValue("分布筋映射偏移", value);
        }

        /// <summary>
        /// Returns the spec for a side, where a is that side's bar number and b is the start number
        /// read from texts. Mode 0 returns the single spec. Mode 1 matches b against the
        /// expression-table rules, and mode 2 matches a against the bar-number rules. The first
        /// rule in table order that hits wins, and a miss falls back to the single spec.
        /// </summary>
        static JB_ZJ_JJ FindLengthSpec(int a, int b)
        {
            if (GetLengthMode() == 0)
                return GetLengthSpec();

            JB_ZJ_JJ? j = null;

            if (GetLengthMode() == 1)
            {
                // Rules are parsed once and cached in the static list until SetLengthTable clears
                // it. A line that fails to parse keeps Mode -1 and simply never matches.
                if (lengthRules == null)
                {
                    lengthRules = new List<SpecRule>();

                    string[] ss = GetLengthTable();
                    for (int i = 0; i < ss.Length; i++)
                    {
                        lengthRules.Add(new SpecRule(ss[i]));
                    }
                }

                for (int i = 0; i < lengthRules.Count; i++)
                {
                    SpecRule c = lengthRules[i];
                    j = c.Lookup(b);
                    if (j != null)
                    {
                        return j.Value;
                    }
                }
                return GetLengthSpec();
            }
            if (GetLengthMode() == 2)
            {
                if (barLengthRules == null)
                {
                    barLengthRules = new List<SpecRule>();

                    string[] ss = GetBarLengthTable();
                    for (int i = 0; i < ss.Length; i++)
                    {
                        barLengthRules.Add(new SpecRule(ss[i]));
                    }
                }

                for (int i = 0; i < barLengthRules.Count; i++)
                {
                    SpecRule c = barLengthRules[i];
                    j = c.Lookup(a);
                    if (j != null)
                    {
                        return j.Value;
                    }
                }
                return GetLengthSpec();
            }
            return GetLengthSpec();

        }
        /// <summary>
        /// Works like FindLengthSpec, but has only the expression-table mode and matches rules
        /// against the start number a.
        /// </summary>
        static JB_ZJ_JJ FindCountSpec(int a)
        {
            if (GetCountMode() == 0)
                return GetCountSpec();

            JB_ZJ_JJ? j = null;

            if (GetCountMode() == 1)
            {
                if (countRules == null)
                {
                    countRules = new List<SpecRule>();

                    string[] ss = GetCountTable();
                    for (int i = 0; i < ss.Length; i++)
                    {
                        countRules.Add(new SpecRule(ss[i]));
                    }
                }

                for (int i = 0; i < countRules.Count; i++)
                {
                    SpecRule c = countRules[i];
                    j = c.Lookup(a);
                    if (j != null)
                    {
                        return j.Value;
                    }
                }
                return GetCountSpec();
            }
            return GetCountSpec();
        }


        /// <summary>
        /// Set by the constructor and read by PlaceLabels; it stays null until a panel has been
        /// built.
        /// </summary>
        static FenBuJinControl instance;
        /// <summary>
        /// Lazy caches of parsed table rules, built on first lookup and set back to null whenever
        /// the matching table is saved.
        /// </summary>
        static List<SpecRule> lengthRules;
        static List<SpecRule> barLengthRules;
        static List<SpecRule> countRules;


        /// <summary>
        /// Runs DrawByPointsLoop through the Snow command wrapper. If no command object is
        /// returned, nothing happens.
        /// </summary>
        private void buttonDrawByPoints_Click(object a, EventArgs b)
        {
            var e = (SnowDraw)Snow.SnowAttribute.Command("分布筋", null);
            if (e == null) return;
            e.Command(DrawByPointsLoop, true);
        }

        private void buttonDrawBySelection_Click(object a, EventArgs b)
        {
            var e = (SnowDraw)Snow.SnowAttribute.Command("分布筋", null);
            if (e == null) return;
            e.Command(DrawBySelectionLoop, true);
        }
        /// <summary>
        /// Repeats drawing until DrawByPoints returns false, which happens only when a prompt is
        /// not answered with OK. Invalid picks return true, so the user is simply asked again.
        /// </summary>
        static void DrawByPointsLoop(Editor e)
        {
            while (DrawByPoints(e)) ;
        }
        static void DrawBySelectionLoop(Editor e)
        {
            while (DrawBySelection(e)) ;
        }

        /// <summary>
        /// Reloads both mapping boxes from storage after PlaceLabels has changed them. When a box's
        /// Tag is set, Overt.SetProperty also writes the value into that Tag object's Text1
        /// property.
        /// </summary>
        void RefreshMapping()
        {
            textMapping1.Text = GetMapping1();
            textMapping2.Text = GetMapping2();
            if (textMapping1.Tag != null)
            {
                Overt.SetProperty(textMapping1.Tag, "Text1", GetMapping1());
            }
            if (textMapping2.Tag != null)
            {
                Overt.SetProperty(textMapping2.Tag, "Text1", GetMapping2());
            }

        }

        /// <summary>
        /// Builds the label entities for the groups in js and centres them on point a along
        /// direction v. The start point moves forward by half the total height: with 3 groups and
        /// text height 200 the step is 270, so a moves by 270. Each group after the first moves one
        /// step back. A group whose label number matches the current label is appended as a new
        /// description line. A different number starts a new label after an extra step, which
        /// leaves an empty line between labels.
        /// </summary>
        static void PlaceLabels(Editor e, List<BarGroup> js, List<Snow.Entity> dels, Point2d a, Vector2d v, double ang)
        {
            if (js.Count == 0) return;

            double line_space = 1.35 * GetTextHeight();

            a += v * ((js.Count - 1) * line_space / 2);

            var s1 = GetMapping1();
            var ss2 = GetMapping2();
            string[] ss = new string[2];
            // RaiseNO takes the mapping string by reference and returns the label number. The
            // updated string is stored again, so the next drawing continues from it.
            ss[0] = Grand.Text.RaiseNO(ref s1);
            // A second number is used only when the second mapping is not blank and the last group
            // has Kind 1. Otherwise both kinds share the first number, and all groups fold into
            // one label.
            ss[1] = (ss2 == "" || js[js.Count - 1].Kind == 0) ? ss[0] : Grand.Text.RaiseNO(ref ss2);
            SetMapping1(s1);
            if (ss2 != "")
            {
                SetMapping2(ss2);
            }

            if (instance != null)
            {
                instance.RefreshMapping();
            }

            List<Snow.Entity> ens = new List<Snow.Entity>();

            SteelFenBu e1 = CreateLabel(js[0], ss[js[0].Kind], a, ang);
            a -= v * line_space;
            ens.Add(e1);
            for (int i = 1; i < js.Count; i++)
            {
                if (ss[js[i].Kind] == e1.NumString)
                {
                    e1.DescriptionText += "\n" + js[i].Length + "#" + js[i].Steel + "X" + js[i].Count;
                }
                else
                {
                    a -= v * line_space;
                    e1 = CreateLabel(js[i], ss[js[i].Kind], a, ang);
                    ens.Add(e1);
                }
                a -= v * line_space;
            }

            // Removes the entities listed in dels before adding the new labels; the result goes
            // through the editor in a single batch.
            e.Remove(dels);
            e.AddEntitys(ens);
        }
        /// <summary>
        /// The description line has the form length#steel X count, and labels for Kind 0 go on a
        /// different layer from labels for Kind 1.
        /// </summary>
        static SteelFenBu CreateLabel(BarGroup a, string num, Point2d p, double ang)
        {
            string t2 = a.Length + "#" + a.Steel + "X" + a.Count,
                str = num;
            SteelFenBu e = new SteelFenBu(p, ang, str, t2);
            e.TextHeight1 = GetTextHeight();
            e.Layer = a.Kind == 0 ? "钢筋" : "钢筋辅助线";
            return e;
        }

        /// <summary>
        /// Turns the region spans into merged bar groups. Xout holds spans along the main direction
        /// and Yout spans across it. Mode a = 1 means a frame with two spans on each axis, 2 means
        /// one Yout span, and 3 means one Xout span. b is the smaller overall extent, and startN is
        /// passed to expressions and rule lookups.
        /// </summary>
        static List<BarGroup> CollectBars(int a, int b, List<Span> Xout, List<Span> Yout, int startN)
        {
            List<BarGroup> js = new List<BarGroup>();
            // Cross bars are added only in mode 1 and only when the smaller side is at least the
            // stored minimum spacing. The same test selects which info expression lengthens the
            // bars.
            bool withCross = (a == 1 && b >= GetMinSpacing());
            string infoExpr = withCross ? GetLowerInfo() : GetUpperInfo();
            // Adds sl bars of spec j and rounded length len under kind tp. A group with the same
            // kind, steel and length absorbs the count, so two sides that give 10 and 12 bars of
            // equal length become one group of 22. A count of zero or less adds nothing.
            Action<Grand.JB_ZJ_JJ, int, int, int> addBars = delegate (Grand.JB_ZJ_JJ j, int sl, int len, int tp)
            {
                if (sl > 0)
                {
                    JB_ZJ oz = (JB_ZJ)j;
                    len = ToLenght(len);
                    for (int i = 0; i < js.Count; i++)
                    {
                        if (js[i].Kind == tp && js[i].Steel == oz && js[i].Length == len)
                        {
                            js[i] = new BarGroup(tp, oz, len, js[i].Count + sl);
                            return;
                        }
                    }
                    js.Add(new BarGroup(tp, oz, len, sl));
                }
            };

            if (a == 1)
            {
                // Bars along one side span the gap between the two spans on the other axis,
                // lengthened by twice the info expression. Their count comes from JB.GetSL, using
                // the length of the side's own span, the spec spacing, the edge distance and the
                // offset.
                int wd1 = (int)(Xout[1].Start - Xout[0].End);

                Grand.JB_ZJ_JJ jl1 = FindLengthSpec(Yout[0].Bar, startN);
                wd1 += (int)Exp.Eval(infoExpr, true, "n", jl1.ZJ.ToInt32(), "startN", startN) * 2;
                int sl1 = Grand.JB.GetSL((int)(Yout[0].End - Yout[0].Start), jl1.JJ, GetEdgeDistance(), GetBarOffset());

                addBars(jl1, sl1, wd1, 0);

                int wd2 = (int)(Xout[1].Start - Xout[0].End);

                Grand.JB_ZJ_JJ jl2 = FindLengthSpec(Yout[1].Bar, startN);
                wd2 += (int)Exp.Eval(infoExpr, true, "n", jl2.ZJ.ToInt32(), "startN", startN) * 2;
                int sl2 = Grand.JB.GetSL((int)(Yout[1].End - Yout[1].Start), jl2.JJ, GetEdgeDistance(), GetBarOffset());

                addBars(jl2, sl2, wd2, 0);

                int wd3 = (int)(Yout[1].Start - Yout[0].End);

                Grand.JB_ZJ_JJ j3 = FindLengthSpec(Xout[0].Bar, startN);
                wd3 += (int)Exp.Eval(infoExpr, true, "n", j3.ZJ.ToInt32(), "startN", startN) * 2;
                int sl3 = Grand.JB.GetSL((int)(Xout[0].End - Xout[0].Start), j3.JJ, GetEdgeDistance(), GetBarOffset());

                addBars(j3, sl3, wd3, 0);


                int wd4 = (int)(Yout[1].Start - Yout[0].End);

                Grand.JB_ZJ_JJ j4 = FindLengthSpec(Xout[1].Bar, startN);
                wd4 += (int)Exp.Eval(infoExpr, true, "n", j4.ZJ.ToInt32(), "startN", startN) * 2;
                int sl4 = Grand.JB.GetSL((int)(Xout[1].End - Xout[1].Start), j4.JJ, GetEdgeDistance(), GetBarOffset());

                addBars(j4, sl4, wd4, 0);

                // Cross bars use the count spec and span the inner gaps, with no edge distance.
                // Two bars are taken off each count, and the kind is 1 only when a second mapping
                // exists.
                if (withCross)
                {
                    int a5 = GetMapping2() == "" ? 0 : 1;

                    Grand.JB_ZJ_JJ j5 = FindCountSpec(startN);
                    int _WD3 = (int)Exp.Eval(infoExpr, true, "n", j5.ZJ.ToInt32(), "startN", startN) * 2;

                    wd1 = (int)(Xout[1].Start - Xout[0].End) + _WD3;
                    sl1 = Grand.JB.GetSL((int)(Yout[1].Start - Yout[0].End), j5.JJ, 0, GetBarOffset());

                    addBars(j5, sl1 - 2, wd1, a5);

                    wd2 = (int)(Yout[1].Start - Yout[0].End) + _WD3;
                    sl2 = Grand.JB.GetSL((int)(Xout[1].Start - Xout[0].End), j5.JJ, 0, GetBarOffset());

                    addBars(j5, sl2 - 2, wd2, a5);
                }

            }
            // With a single Yout span, only that strip gets bars. Their length is the gap between
            // the two Xout spans, and the edge distance is applied twice.
            if (a == 2)
            {
                int wd1 = (int)(Xout[1].Start - Xout[0].End);

                Grand.JB_ZJ_JJ jl1 = FindLengthSpec(Yout[0].Bar, startN);
                wd1 += (int)Exp.Eval(infoExpr, true, "n", jl1.ZJ.ToInt32(), "startN", startN) * 2;
                int sl1 = Grand.JB.GetSL((int)(Yout[0].End - Yout[0].Start), jl1.JJ, GetEdgeDistance() * 2, GetBarOffset());

                addBars(jl1, sl1, wd1, 0);
            }
            // Mirrors the previous branch for a single Xout span, with length taken from the gap
            // between the two Yout spans.
            if (a == 3)
            {
                int wd1 = (int)(Yout[1].Start - Yout[0].End);

                Grand.JB_ZJ_JJ jl1 = FindLengthSpec(Xout[0].Bar, startN);
                wd1 += (int)Exp.Eval(infoExpr, true, "n", jl1.ZJ.ToInt32(), "startN", startN) * 2;
                int sl1 = Grand.JB.GetSL((int)(Xout[0].End - Xout[0].Start), jl1.JJ, GetEdgeDistance() * 2, GetBarOffset());

                addBars(jl1, sl1, wd1, 0);
            }

            return js;
        }
        /// <summary>
        /// Rounds len to the nearest multiple of the rounding step, with halves going up; a step of
        /// 0 leaves it unchanged. With step 50, 1237 has remainder 37, and 74 &gt;= 50, so the
        /// result is 1250. With step 10, 1234 has remainder 4, and 8 &lt; 10, so the result is
        /// 1230.
        /// </summary>
        static public int ToLenght(int len)
        {
            int me = GetRounding();

            if (me == 0)
            {
                return len;
            }

            int a = len % me;
            len -= a;

            if (a * 2 >= me)
            {
                len += me;
            }
            return len;
        }

        /// <summary>
        /// Asks for up to eight points. Points 1 and 2 give the origin p1 and the main direction
        /// v1, and points 1 to 4 are projected on v1 to form the two Xout spans. Points 5 to 8 are
        /// projected on the perpendicular vv1 to form one or two Yout spans. It returns false only
        /// when a prompt is cancelled, and true after drawing or after rejecting the picks.
        /// </summary>
        static bool DrawByPoints(Editor e)
        {
            PromptPointResult s1 = e.GetPoint("选择线的起点1  或  直接选择一个断面 当切分起点。");
            if (s1.Status != PromptStatus.OK)
                return false;

            PromptPointResult s2 = e.GetPoint("选择线的终点1", s1.Value);
            if (s2.Status != PromptStatus.OK)
                return false;


            PromptPointResult s3 = e.GetPoint("选择线的起点2  或直接选择一个断面当起点", s2.Value);
            if (s3.Status != PromptStatus.OK)
                return false;

            PromptPointResult s4 = e.GetPoint("选择线的终点2", s3.Value);
            if (s4.Status != PromptStatus.OK)
                return false;


            PromptPointResult s5 = e.GetPoint("选择线的起点3  或直接选择一个断面当起点");
            if (s5.Status != PromptStatus.OK)
                return false;

            PromptPointResult s6 = e.GetPoint("选择线的终点3 或直接选择一个断面当终点", s5.Value);
            if (s6.Status != PromptStatus.OK)
                return false;

            // Declining the seventh point is allowed and gives one Yout span, which selects mode
            // 2. Once the seventh point is given, the eighth is required.
            PromptPointResult s7 = e.GetPoint("选择线的起点4  或直接选择一个断面当起点", s6.Value);
            PromptPointResult s8 = null;
            if (s7.Status == PromptStatus.OK)
            {
                s8 = e.GetPoint("选择线的终点4 或直接选择一个断面当终点", s7.Value);
                if (s8.Status != PromptStatus.OK)
                    return false;
            }


            Point2d p1 = s1.Value.To2d();
            Vector2d v1 = (s2.Value.To2d() - s1.Value.To2d()).Normal();

            Vector2d vv1 = v1.Rotate90();

            // These are distances along v1 from p1. Point 2 always gives the first value, so
            // Xout[0] runs from 0 to it.
            double[] ss1 = new double[] { v1 * (s2.Value.To2d() - p1), v1 * (s3.Value.To2d() - p1), v1 * (s4.Value.To2d() - p1) };

            double[] ss2 = new double[(s8 == null ? 2 : 4)];

            ss2[0] = (vv1 * (s5.Value.To2d() - p1));
            ss2[1] = (vv1 * (s6.Value.To2d() - p1));
            if (ss2.Length > 2)
                ss2[2] = (vv1 * (s7.Value.To2d() - p1));
            if (ss2.Length > 2)
                ss2[3] = (vv1 * (s8.Value.To2d() - p1));


            // The first four picks must advance along v1. Otherwise nothing is drawn, and
            // returning true restarts the prompts.
            if (ss1[0] > ss1[1] || ss1[1] > ss1[2])
            {
                return true;
            }

            // Sorting makes the cross-direction picks independent of pick order. The first and
            // last values then bound the region.
            Array.Sort(ss2);


            List<Snow.Entity> dels = new List<Snow.Entity>();

            List<Span> Xout = new List<Span>(), Yout = new List<Span>();


            int zsd = 0;
            Xout.Add(new Span() { Start = 0, End = ss1[0], });
            Xout.Add(new Span() { Start = ss1[1], End = ss1[2], });
            Yout.Add(new Span() { Start = ss2[0], End = ss2[1], });
            if (ss2.Length > 2)
                Yout.Add(new Span() { Start = ss2[2], End = ss2[3], });

            // The corners of the whole region feed Bound2d, which gives the search box for nearby
            // steel lines and texts.
            Point2d[] xx = new Point2d[4];
            xx[0] = p1 + vv1 * ss2[0];
            xx[3] = p1 + vv1 * ss2[ss2.Length - 1];
            xx[1] = xx[0] + v1 * (ss1[2]);
            xx[2] = xx[3] + v1 * (ss1[2]);


            var b = new Bound2d(xx);


            List<Snow.Entity> ei = e.FindEntityAll(new Point3d(b.X1, b.Y1, 0), new Point3d(b.X2, b.Y2, 0), false, delegate (Snow.Entity a)
            {
                return a is SteelLine || a is SteelFenBu || a is Snow.IText;
            });


            if (ei.Count > 0)
            {
                Regex x = new Regex(@"^\s*\d-(\d+)\s*$");

                foreach (var q in ei)
                {
                    if (q is SteelLine)
                    {
                        var aa = q as SteelLine;
                        int jb = (int)aa.JBZJ.ZJ1;
                        Vector2d vv3 = (aa.EndPoint - aa.StartPoint).Normal();
                        // A steel line counts as parallel when the cosine between directions is
                        // above 0.9998, which is about 1.1 degrees. Parallel lines update the Bar
                        // of the Xout span they overlap, keeping the larger number, but only when
                        // there are two Yout spans.
                        if (Math.Abs(v1 * vv3) > 0.9998)
                        {
                            if (ss2.Length > 2)
                            {
                                double c1 = v1 * (aa.StartPoint - p1);
                                double c2 = v1 * (aa.EndPoint - p1);
                                if (c1 > c2)
                                {
                                    Overt.Swap(ref c1, ref c2);
                                }
                                if (c1 < ss1[0] && c2 > 0)
                                {
                                    Xout[0] = new Span() { Start = Xout[0].Start, End = Xout[0].End, Bar = Math.Max(Xout[0].Bar, jb) };
                                }
                                else if (c1 < ss1[2] && c2 > ss1[1])
                                {
                                    Xout[1] = new Span() { Start = Xout[1].Start, End = Xout[1].End, Bar = Math.Max(Xout[1].Bar, jb) };
                                }
                            }

                        }
                        else if (Math.Abs(vv1 * vv3) > 0.9998)
                        {
                            double c1 = vv1 * (aa.StartPoint - p1);
                            double c2 = vv1 * (aa.EndPoint - p1);
                            if (c1 > c2)
                            {
                                Overt.Swap(ref c1, ref c2);
                            }
                            if (c1 < ss2[1] && c2 > ss2[0])
                            {
                                Yout[0] = new Span() { Start = Yout[0].Start, End = Yout[0].End, Bar = Math.Max(Yout[0].Bar, jb) };
                            }
                            else if (ss2.Length > 2 && c1 < ss2[3] && c2 > ss2[2])
                            {
                                Yout[1] = new Span() { Start = Yout[1].Start, End = Yout[1].End, Bar = Math.Max(Yout[1].Bar, jb) };
                            }
                        }
                    }
                    else if (q is SteelFenBu)
                    {
                        continue;
                    }
                    else if (q is Snow.IText)
                    {
                        var text1 = q as Snow.IText;

                        if (x.IsMatch(text1.Text))
                        {
                            Match m1 = x.Match(text1.Text);
                            // A text such as "3-12" matches the pattern and sets the start number
                            // to 12. When several texts match, the last one seen wins.
                            zsd = int.Parse(m1.Groups["1"].Value);
                        }
                    }
                }
            }

            // Two Yout spans give mode 1 and one gives mode 2. The labels are centred on the
            // middle of the region.
            int ld1 = ss2.Length > 2 ? 1 : 2;
            Point2d re1 = p1 + vv1 * ((ss2[0] + (ss2[ss2.Length - 1] - ss2[0]) / 2));
            re1 += v1 * ss1[2] / 2;

            var xm = CollectBars(ld1, (int)Math.Min(ss1[2], ss2[ss2.Length - 1] - ss2[0]), Xout, Yout, zsd);

            PlaceLabels(e, xm, dels, re1, vv1, v1.Angle());

            return true;
        }


        /// <summary>
        /// Builds the spans from selected steel lines instead of picked points. It returns false
        /// only when the selection does not complete, so the loop ends. Too few lines, an unusable
        /// layout or a failed border trim return true without drawing.
        /// </summary>
        static bool DrawBySelection(Editor e)
        {
            PromptEntitySResult cf = e.SelectEntityS("", delegate (Snow.Entity a)
            {
                return a is SteelLine;
            });

            if (cf.Status == PromptStatus.OK)
            {
                List<BarLine> q1 = new List<BarLine>();
                foreach (Snow.Entity q2 in cf.Value)
                {
                    SteelLine q3 = (SteelLine)q2;
                    q1.Add(new BarLine() { Bar = (int)q3.JBZJ.ZJ1, Start = q3.StartPoint, End = q3.EndPoint });
                }

                if (q1.Count < 3) return true;

                Vector2d v1 = Vector2d.XAxis;

                // The X axis is kept when the first line is within 2 units of horizontal or
                // vertical; otherwise the first line's own direction is used.
                if (!(Math.Abs(q1[0].Start.X - q1[0].End.X) < 2 || Math.Abs(q1[0].Start.Y - q1[0].End.Y) < 2))
                {
                    v1 = (q1[0].End - q1[0].Start).Normal();
                }

                Vector2d vv1 = v1.Rotate90();
                Point2d p1 = q1[0].Start;


                List<Snow.Entity> ds = new List<Snow.Entity>();

                List<Span> Xout = new List<Span>(), Yout = new List<Span>();

                // Merges the range a1..a2 into every span it touches and keeps the largest bar
                // number. For example, [0,100] with bar 2 merged with a new line over [80,150]
                // with bar 3 becomes [0,150] with bar 3. Spans are scanned backwards so that
                // RemoveAt does not skip entries.
                Action<List<Span>, int, double, double> qfw = delegate (List<Span> ss, int id, double a1, double a2)
                {
                    if (a1 > a2)
                    {
                        Overt.Swap(ref a1, ref a2);
                    }

                    for (int i = ss.Count - 1; i >= 0; i--)
                    {
                        var ss3 = ss[i];
                        if (ss3.Start <= a2 && ss3.End >= a1)
                        {
                            a1 = Math.Min(a1, ss3.Start);
                            a2 = Math.Max(a2, ss3.End);
                            id = Math.Max(id, ss3.Bar);
                            ss.RemoveAt(i);
                        }
                    }

                    ss.Add(new Span() { Start = a1, End = a2, Bar = id, });
                };

                double[] djf1 = null, djf2 = null;

                for (int i = 0; i < q1.Count; i++)
                {
                    double a1 = v1 * (q1[i].Start - p1);
                    double a2 = v1 * (q1[i].End - p1);
                    double b1 = vv1 * (q1[i].Start - p1);
                    double b2 = vv1 * (q1[i].End - p1);
                    // A line whose v1 extent is under 2 runs across v1, so its vv1 range joins
                    // Xout and its v1 position widens djf1. A line flat in vv1 does the reverse
                    // with Yout and djf2. Lines that match neither are ignored.
                    if (Math.Abs(a1 - a2) < 2)
                    {
                        qfw(Xout, q1[i].Bar, b1, b2);

                        if (djf1 == null)
                        {
                            djf1 = new double[] { a1, a1 };
                        }
                        else
                        {
                            djf1[0] = Math.Min(djf1[0], a1);
                            djf1[1] = Math.Max(djf1[1], a1);
                        }
                    }
                    else if (Math.Abs(b1 - b2) < 2)
                    {
                        qfw(Yout, q1[i].Bar, a1, a2);

                        if (djf2 == null)
                        {
                            djf2 = new double[] { b1, b1 };
                        }
                        else
                        {
                            djf2[0] = Math.Min(djf2[0], b1);
                            djf2[1] = Math.Max(djf2[1], b1);
                        }
                    }
                }

                Yout.Sort(delegate (Span a, Span b)
                {
                    return a.Start.CompareTo(b.Start);
                });
                Xout.Sort(delegate (Span a, Span b)
                {
                    return a.Start.CompareTo(b.Start);
                });



                // Only 2x2, 1x2 or 2x1 span layouts continue. Every accepted layout has at least
                // one line of each kind, so djf1 and djf2 are set when they are used below.
                if (!((Yout.Count == 2 && Xout.Count == 2) || (Yout.Count == 1 && Xout.Count == 2) || (Yout.Count == 2 && Xout.Count == 1)))
                {
                    return true;
                }

                Point2d[] xx = new Point2d[4];
                xx[0] = p1 + v1 * (Yout[0].Start);
                xx[3] = xx[0];
                xx[0] += vv1 * (Xout[0].Start);
                xx[3] += vv1 * (Xout[Xout.Count - 1].End);
                xx[1] = xx[0] + v1 * (Yout[Yout.Count - 1].End - Yout[0].Start);
                xx[2] = xx[3] + v1 * (Yout[Yout.Count - 1].End - Yout[0].Start);

                int toi = 0;

                // The lists are passed swapped, so inside TrimByBorders "Xout" is the list of
                // spans along v1. The midpoints of djf1 and djf2 are the mean positions of the two
                // line groups that borders must cross.
                if (!TrimByBorders(e, xx, p1, v1, vv1, Yout, Xout, djf1[0] / 2 + djf1[1] / 2, djf2[0] / 2 + djf2[1] / 2, ds, out toi))
                {
                    return true;
                }

                // The mode numbers follow CollectBars, which receives the lists in the same
                // swapped order: one Yout here means one span across v1 there, which is mode 3.
                // The label angle switches to vv1 in that case.
                int n1 = 1;
                double aaaa = v1.Angle();

                if (Yout.Count == 1)
                {
                    n1 = 3;
                    aaaa = vv1.Angle();
                }

                if (Xout.Count == 1)
                {
                    n1 = 2;
                }

                Point2d re1 = p1 + v1 * (((Yout[Yout.Count - 1].End) / 2 + (Yout[0].Start) / 2));
                re1 += vv1 * ((Xout[Xout.Count - 1].End) / 2 + (Xout[0].Start) / 2);

                var xm = CollectBars(n1, (int)Math.Min(Yout[Yout.Count - 1].End - Yout[0].Start, Xout[Xout.Count - 1].End - Xout[0].Start), Yout, Xout, toi);
                PlaceLabels(e, xm, ds, re1, vv1, aaaa);

                if (Yout.Count == 2 && Xout.Count == 2)
                {
                    xx[0] = p1 + v1 * (Yout[0].End);
                    xx[3] = xx[0];
                    xx[0] += vv1 * (Xout[0].End);
                    xx[3] += vv1 * (Xout[Xout.Count - 1].Start);
                    xx[1] = xx[0] + v1 * (Yout[Yout.Count - 1].Start - Yout[0].End);
                    xx[2] = xx[3] + v1 * (Yout[Yout.Count - 1].Start - Yout[0].End);
                }

                return true;

            }
            return false;
        }

        /// <summary>
        /// Searches the region for segments and uses them to shorten the spans. A segment nearly
        /// perpendicular to v1 that crosses the line at vv2 cuts the v1 span containing it: the
        /// first span's start or the second span's end moves to the crossing. With a single span,
        /// the side of v2 the crossing lies on decides whether the start or the end moves. The v1
        /// span [0,1000] cut at 50 becomes [50,1000]. The same happens on the other axis.
        /// </summary>
        static bool TrimByBorders(Editor e, Point2d[] xx, Point2d p1, Vector2d v1, Vector2d vv1, List<Span> Xout, List<Span> Yout, double v2, double vv2, List<Snow.Entity> dels, out int startn)
        {
            startn = 0;
            Bound2d b = new Bound2d(xx);
            List<Snow.Entity> ei = e.FindEntityAll(new Point3d(b.X1, b.Y1, 0), new Point3d(b.X2, b.Y2, 0), false, delegate (Snow.Entity a)
            {
                return a is Snow.ISegment2D;
            });

            int cz = 0;
            int dz = 0;
            if (ei.Count > 0)
            {
                foreach (var q in ei)
                {
                    var aa = q as Snow.ISegment2D;
                    if (Math.Abs(v1 * (aa.End - aa.Start)) < 2)
                    {
                        double cc1, cc2;
                        cc1 = vv1 * (aa.Start - p1);
                        cc2 = vv1 * (aa.End - p1);
                        if ((cc1 <= vv2 && vv2 <= cc2) || (cc2 <= vv2 && vv2 <= cc1))
                        {
                            double cc3 = v1 * (aa.Start - p1);
                            if (Xout.Count == 2)
                            {
                                if (Xout[0].Start < cc3 && cc3 < Xout[0].End)
                                {
                                    Xout[0] = new Span() { Start = cc3, End = Xout[0].End, Bar = Xout[0].Bar };
                                    cz++;
                                }
                                else if (Xout[1].Start < cc3 && cc3 < Xout[1].End)
                                {
                                    Xout[1] = new Span() { Start = Xout[1].Start, End = cc3, Bar = Xout[1].Bar };
                                    cz++;
                                }
                            }
                            else
                            {
                                if (Xout[0].Start < cc3 && cc3 < Xout[0].End)
                                {
                                    if (cc3 < v2)
                                    {
                                        Xout[0] = new Span() { Start = cc3, End = Xout[0].End, Bar = Xout[0].Bar };
                                        cz++;
                                    }
                                    else if (cc3 > v2)
                                    {
                                        Xout[0] = new Span() { Start = Xout[0].Start, End = cc3, Bar = Xout[0].Bar };
                                        cz++;
                                    }
                                }
                            }

                        }

                    }
                    else if (Math.Abs(vv1 * (aa.End - aa.Start)) < 2)
                    {
                        double cc1, cc2;
                        cc1 = v1 * (aa.Start - p1);
                        cc2 = v1 * (aa.End - p1);
                        if ((cc1 <= v2 && v2 <= cc2) || (cc2 <= v2 && v2 <= cc1))
                        {
                            double cc3 = vv1 * (aa.Start - p1);
                            if (Yout.Count == 2)
                            {
                                if (Yout[0].Start < cc3 && cc3 < Yout[0].End)
                                {
                                    Yout[0] = new Span() { Start = cc3, End = Yout[0].End, Bar = Yout[0].Bar };
                                    dz++;
                                }
                                else if (Yout[1].Start < cc3 && cc3 < Yout[1].End)
                                {
                                    Yout[1] = new Span() { Start = Yout[1].Start, End = cc3, Bar = Yout[1].Bar };
                                    dz++;
                                }
                            }
                            else
                            {
                                if (Yout[0].Start < cc3 && cc3 < Yout[0].End)
                                {
                                    if (cc3 < vv2)
                                    {
                                        Yout[0] = new Span() { Start = cc3, End = Yout[0].End, Bar = Yout[0].Bar };
                                        dz++;
                                    }
                                    else if (cc3 > vv2)
                                    {
                                        Yout[0] = new Span() { Start = Yout[0].Start, End = cc3, Bar = Yout[0].Bar };
                                        dz++;
                                    }
                                }
                            }

                        }

                    }
                }

            }

            // Trimming succeeds only when more than one cut was made on each axis. The box is then
            // rebuilt from the trimmed spans and searched again for a start-number text.
            if (cz > 1 && dz > 1)
            {
                xx[0] = p1 + v1 * (Xout[0].Start);
                xx[3] = xx[0];
                xx[0] += vv1 * (Yout[0].Start);
                xx[3] += vv1 * (Yout[Yout.Count - 1].End);
                xx[1] = xx[0] + v1 * (Xout[Xout.Count - 1].End - Xout[0].Start);
                xx[2] = xx[3] + v1 * (Xout[Xout.Count - 1].End - Xout[0].Start);

                b = new Bound2d(xx);
                ei = e.FindEntityAll(b[0].To3d(), b[2].To3d(), false, delegate (Snow.Entity a)
                {
                    return a is SteelFenBu || a is Snow.IText;
                });

                if (ei.Count > 0)
                {
                    Regex x = new Regex(@"^\s*\d-(\d+)\s*$");
                    foreach (var q in ei)
                    {
                        if (q is SteelFenBu)
                        {
                            continue;
                        }
                        else
                        {
                            var text1 = q as Snow.IText;

                            if (x.IsMatch(text1.Text))
                            {
                                Match m1 = x.Match(text1.Text);
                                // Works as in DrawByPoints: the digits after the dash set startn,
                                // and the last matching text wins.
                                startn = int.Parse(m1.Groups["1"].Value);
                            }
                        }
                    }
                }
            }

            return cz > 1 && dz > 1;
        }

        /// <summary>
        /// Releases the designer components container when disposing and then lets UserControl
        /// finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the child controls. comboLengthSpec gets three items and
        /// comboCountSpec two, matching their mode indices, and comboRounding lists the allowed
        /// rounding steps. The two buttons are wired to their click handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FenBuJinControl));
            this.groupLayout = new System.Windows.Forms.GroupBox();
            this.textBarOffset = new System.Windows.Forms.TextBox();
            this.labelBarOffset = new System.Windows.Forms.Label();
            this.comboRounding = new System.Windows.Forms.ComboBox();
            this.labelRounding = new System.Windows.Forms.Label();
            this.textTextHeight = new System.Windows.Forms.TextBox();
            this.labelEdgeDistance = new System.Windows.Forms.Label();
            this.labelTextHeight = new System.Windows.Forms.Label();
            this.textEdgeDistance = new System.Windows.Forms.TextBox();
            this.labelMinSpacing = new System.Windows.Forms.Label();
            this.textMinSpacing = new System.Windows.Forms.TextBox();
            this.comboLengthSpec = new System.Windows.Forms.ComboBox();
            this.textUpperInfo = new System.Windows.Forms.TextBox();
            this.textMapping1 = new System.Windows.Forms.TextBox();
            this.labelUpperInfo = new System.Windows.Forms.Label();
            this.labelMapping1 = new System.Windows.Forms.Label();
            this.labelLengthSpec = new System.Windows.Forms.Label();
            this.textMapping2 = new System.Windows.Forms.TextBox();
            this.labelMapping2 = new System.Windows.Forms.Label();
            this.comboCountSpec = new System.Windows.Forms.ComboBox();
            this.textLowerInfo = new System.Windows.Forms.TextBox();
            this.labelLowerInfo = new System.Windows.Forms.Label();
            this.labelCountSpec = new System.Windows.Forms.Label();
            this.buttonDrawByPoints = new System.Windows.Forms.Button();
            this.buttonDrawBySelection = new System.Windows.Forms.Button();
            this.groupMapping = new System.Windows.Forms.GroupBox();
            this.groupSpec = new System.Windows.Forms.GroupBox();
            this.groupInfo = new System.Windows.Forms.GroupBox();
            this.groupText = new System.Windows.Forms.GroupBox();
            this.groupSpacing = new System.Windows.Forms.GroupBox();
            this.groupLayout.SuspendLayout();
            this.groupMapping.SuspendLayout();
            this.groupSpec.SuspendLayout();
            this.groupInfo.SuspendLayout();
            this.groupText.SuspendLayout();
            this.groupSpacing.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupLayout
            // 
            this.groupLayout.Controls.Add(this.textBarOffset);
            this.groupLayout.Controls.Add(this.labelBarOffset);
            this.groupLayout.Controls.Add(this.comboRounding);
            this.groupLayout.Controls.Add(this.labelRounding);
            this.groupLayout.Location = new System.Drawing.Point(444, 3);
            this.groupLayout.Name = "groupLayout";
            this.groupLayout.Size = new System.Drawing.Size(122, 69);
            this.groupLayout.TabIndex = 6;
            this.groupLayout.TabStop = false;
            // 
            // textBarOffset
            // 
            this.textBarOffset.Font = new System.Drawing.Font("", 10F);
            this.textBarOffset.Location = new System.Drawing.Point(62, 12);
            this.textBarOffset.Name = "textBarOffset";
            this.textBarOffset.Size = new System.Drawing.Size(52, 23);
            this.textBarOffset.TabIndex = 20;
            this.textBarOffset.Text = "";
            this.textBarOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelBarOffset
            // 
            this.labelBarOffset.AutoSize = true;
            this.labelBarOffset.Location = new System.Drawing.Point(6, 17);
            this.labelBarOffset.Name = "labelBarOffset";
            this.labelBarOffset.Size = new System.Drawing.Size(53, 12);
            this.labelBarOffset.TabIndex = 12;
            this.labelBarOffset.Text = "";
            // 
            // comboRounding
            // 
            this.comboRounding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboRounding.Font = new System.Drawing.Font("", 10F);
            this.comboRounding.FormattingEnabled = true;
            this.comboRounding.Items.AddRange(new object[] {
            "0",
            "5",
            "10",
            "50",
            "100"});
            this.comboRounding.Location = new System.Drawing.Point(62, 38);
            this.comboRounding.Name = "comboRounding";
            this.comboRounding.Size = new System.Drawing.Size(52, 21);
            this.comboRounding.TabIndex = 19;
            // 
            // labelRounding
            // 
            this.labelRounding.AutoSize = true;
            this.labelRounding.Location = new System.Drawing.Point(6, 46);
            this.labelRounding.Name = "labelRounding";
            this.labelRounding.Size = new System.Drawing.Size(53, 12);
            this.labelRounding.TabIndex = 14;
            this.labelRounding.Text = "";
            // 
            // textTextHeight
            // 
            this.textTextHeight.Font = new System.Drawing.Font("", 10F);
            this.textTextHeight.Location = new System.Drawing.Point(50, 42);
            this.textTextHeight.Name = "textTextHeight";
            this.textTextHeight.Size = new System.Drawing.Size(37, 23);
            this.textTextHeight.TabIndex = 22;
            this.textTextHeight.Text = "";
            this.textTextHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelEdgeDistance
            // 
            this.labelEdgeDistance.AutoSize = true;
            this.labelEdgeDistance.Location = new System.Drawing.Point(5, 20);
            this.labelEdgeDistance.Name = "labelEdgeDistance";
            this.labelEdgeDistance.Size = new System.Drawing.Size(41, 12);
            this.labelEdgeDistance.TabIndex = 7;
            this.labelEdgeDistance.Text = "";
            // 
            // labelTextHeight
            // 
            this.labelTextHeight.AutoSize = true;
            this.labelTextHeight.Location = new System.Drawing.Point(5, 47);
            this.labelTextHeight.Name = "labelTextHeight";
            this.labelTextHeight.Size = new System.Drawing.Size(41, 12);
            this.labelTextHeight.TabIndex = 21;
            this.labelTextHeight.Text = "";
            // 
            // textEdgeDistance
            // 
            this.textEdgeDistance.Font = new System.Drawing.Font("", 10F);
            this.textEdgeDistance.Location = new System.Drawing.Point(50, 16);
            this.textEdgeDistance.Name = "textEdgeDistance";
            this.textEdgeDistance.Size = new System.Drawing.Size(37, 23);
            this.textEdgeDistance.TabIndex = 8;
            this.textEdgeDistance.Text = "";
            this.textEdgeDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelMinSpacing
            // 
            this.labelMinSpacing.AutoSize = true;
            this.labelMinSpacing.Location = new System.Drawing.Point(5, 25);
            this.labelMinSpacing.Name = "labelMinSpacing";
            this.labelMinSpacing.Size = new System.Drawing.Size(65, 12);
            this.labelMinSpacing.TabIndex = 4;
            this.labelMinSpacing.Text = "";
            // 
            // textMinSpacing
            // 
            this.textMinSpacing.Font = new System.Drawing.Font("", 10F);
            this.textMinSpacing.Location = new System.Drawing.Point(65, 21);
            this.textMinSpacing.Name = "textMinSpacing";
            this.textMinSpacing.Size = new System.Drawing.Size(52, 23);
            this.textMinSpacing.TabIndex = 10;
            this.textMinSpacing.Text = "";
            this.textMinSpacing.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // comboLengthSpec
            // 
            this.comboLengthSpec.FormattingEnabled = true;
            this.comboLengthSpec.Items.AddRange(new object[] {
            "",
            "",
            ""});
            this.comboLengthSpec.Location = new System.Drawing.Point(71, 14);
            this.comboLengthSpec.Name = "comboLengthSpec";
            this.comboLengthSpec.Size = new System.Drawing.Size(82, 20);
            this.comboLengthSpec.TabIndex = 9;
            // 
            // textUpperInfo
            // 
            this.textUpperInfo.Font = new System.Drawing.Font("", 10F);
            this.textUpperInfo.Location = new System.Drawing.Point(74, 13);
            this.textUpperInfo.Name = "textUpperInfo";
            this.textUpperInfo.Size = new System.Drawing.Size(52, 23);
            this.textUpperInfo.TabIndex = 3;
            this.textUpperInfo.Text = "";
            this.textUpperInfo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textMapping1
            // 
            this.textMapping1.Font = new System.Drawing.Font("", 10F);
            this.textMapping1.Location = new System.Drawing.Point(72, 13);
            this.textMapping1.Name = "textMapping1";
            this.textMapping1.Size = new System.Drawing.Size(52, 23);
            this.textMapping1.TabIndex = 17;
            this.textMapping1.Text = "";
            this.textMapping1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelUpperInfo
            // 
            this.labelUpperInfo.AutoSize = true;
            this.labelUpperInfo.Location = new System.Drawing.Point(5, 17);
            this.labelUpperInfo.Name = "labelUpperInfo";
            this.labelUpperInfo.Size = new System.Drawing.Size(65, 12);
            this.labelUpperInfo.TabIndex = 1;
            this.labelUpperInfo.Text = "";
            // 
            // labelMapping1
            // 
            this.labelMapping1.AutoSize = true;
            this.labelMapping1.Location = new System.Drawing.Point(5, 17);
            this.labelMapping1.Name = "labelMapping1";
            this.labelMapping1.Size = new System.Drawing.Size(65, 12);
            this.labelMapping1.TabIndex = 16;
            this.labelMapping1.Text = "";
            // 
            // labelLengthSpec
            // 
            this.labelLengthSpec.AutoSize = true;
            this.labelLengthSpec.Location = new System.Drawing.Point(5, 17);
            this.labelLengthSpec.Name = "labelLengthSpec";
            this.labelLengthSpec.Size = new System.Drawing.Size(65, 12);
            this.labelLengthSpec.TabIndex = 0;
            this.labelLengthSpec.Text = "";
            // 
            // textMapping2
            // 
            this.textMapping2.Font = new System.Drawing.Font("", 10F);
            this.textMapping2.Location = new System.Drawing.Point(72, 39);
            this.textMapping2.Name = "textMapping2";
            this.textMapping2.Size = new System.Drawing.Size(52, 23);
            this.textMapping2.TabIndex = 19;
            this.textMapping2.Text = "";
            this.textMapping2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelMapping2
            // 
            this.labelMapping2.AutoSize = true;
            this.labelMapping2.Location = new System.Drawing.Point(5, 44);
            this.labelMapping2.Name = "labelMapping2";
            this.labelMapping2.Size = new System.Drawing.Size(65, 12);
            this.labelMapping2.TabIndex = 18;
            this.labelMapping2.Text = "";
            // 
            // comboCountSpec
            // 
            this.comboCountSpec.FormattingEnabled = true;
            this.comboCountSpec.Items.AddRange(new object[] {
            "",
            ""});
            this.comboCountSpec.Location = new System.Drawing.Point(71, 42);
            this.comboCountSpec.Name = "comboCountSpec";
            this.comboCountSpec.Size = new System.Drawing.Size(82, 20);
            this.comboCountSpec.TabIndex = 11;
            // 
            // textLowerInfo
            // 
            this.textLowerInfo.Font = new System.Drawing.Font("", 10F);
            this.textLowerInfo.Location = new System.Drawing.Point(74, 39);
            this.textLowerInfo.Name = "textLowerInfo";
            this.textLowerInfo.Size = new System.Drawing.Size(52, 23);
            this.textLowerInfo.TabIndex = 3;
            this.textLowerInfo.Text = "";
            this.textLowerInfo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelLowerInfo
            // 
            this.labelLowerInfo.AutoSize = true;
            this.labelLowerInfo.Location = new System.Drawing.Point(5, 42);
            this.labelLowerInfo.Name = "labelLowerInfo";
            this.labelLowerInfo.Size = new System.Drawing.Size(65, 12);
            this.labelLowerInfo.TabIndex = 1;
            this.labelLowerInfo.Text = "";
            // 
            // labelCountSpec
            // 
            this.labelCountSpec.AutoSize = true;
            this.labelCountSpec.Location = new System.Drawing.Point(5, 44);
            this.labelCountSpec.Name = "labelCountSpec";
            this.labelCountSpec.Size = new System.Drawing.Size(65, 12);
            this.labelCountSpec.TabIndex = 0;
            this.labelCountSpec.Text = "";
            // 
            // buttonDrawByPoints
            // 
            this.buttonDrawByPoints.Image = ((System.Drawing.Image)(resources.GetObject("")));
            this.buttonDrawByPoints.Location = new System.Drawing.Point(808, 10);
            this.buttonDrawByPoints.Name = "buttonDrawByPoints";
            this.buttonDrawByPoints.Size = new System.Drawing.Size(59, 61);
            this.buttonDrawByPoints.TabIndex = 10;
            this.buttonDrawByPoints.Text = "";
            this.buttonDrawByPoints.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonDrawByPoints.UseVisualStyleBackColor = true;
            this.buttonDrawByPoints.Click += new System.EventHandler(this.buttonDrawByPoints_Click);
            // 
            // buttonDrawBySelection
            // 
            this.buttonDrawBySelection.Image = ((System.Drawing.Image)(resources.GetObject("")));
            this.buttonDrawBySelection.Location = new System.Drawing.Point(873, 10);
            this.buttonDrawBySelection.Name = "buttonDrawBySelection";
            this.buttonDrawBySelection.Size = new System.Drawing.Size(57, 61);
            this.buttonDrawBySelection.TabIndex = 11;
            this.buttonDrawBySelection.Text = "";
            this.buttonDrawBySelection.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonDrawBySelection.UseVisualStyleBackColor = true;
            this.buttonDrawBySelection.Click += new System.EventHandler(this.buttonDrawBySelection_Click);
            // 
            // groupMapping
            // 
            this.groupMapping.Controls.Add(this.labelMapping1);
            this.groupMapping.Controls.Add(this.textMapping1);
            this.groupMapping.Controls.Add(this.labelMapping2);
            this.groupMapping.Controls.Add(this.textMapping2);
            this.groupMapping.Location = new System.Drawing.Point(2, 7);
            this.groupMapping.Margin = new System.Windows.Forms.Padding(2);
            this.groupMapping.Name = "groupMapping";
            this.groupMapping.Padding = new System.Windows.Forms.Padding(2);
            this.groupMapping.Size = new System.Drawing.Size(134, 68);
            this.groupMapping.TabIndex = 20;
            this.groupMapping.TabStop = false;
            // 
            // groupSpec
            // 
            this.groupSpec.Controls.Add(this.labelLengthSpec);
            this.groupSpec.Controls.Add(this.labelCountSpec);
            this.groupSpec.Controls.Add(this.comboCountSpec);
            this.groupSpec.Controls.Add(this.comboLengthSpec);
            this.groupSpec.Location = new System.Drawing.Point(140, 7);
            this.groupSpec.Margin = new System.Windows.Forms.Padding(2);
            this.groupSpec.Name = "groupSpec";
            this.groupSpec.Padding = new System.Windows.Forms.Padding(2);
            this.groupSpec.Size = new System.Drawing.Size(159, 68);
            this.groupSpec.TabIndex = 21;
            this.groupSpec.TabStop = false;
            // 
            // groupInfo
            // 
            this.groupInfo.Controls.Add(this.labelUpperInfo);
            this.groupInfo.Controls.Add(this.labelLowerInfo);
            this.groupInfo.Controls.Add(this.textLowerInfo);
            this.groupInfo.Controls.Add(this.textUpperInfo);
            this.groupInfo.Location = new System.Drawing.Point(304, 7);
            this.groupInfo.Margin = new System.Windows.Forms.Padding(2);
            this.groupInfo.Name = "groupInfo";
            this.groupInfo.Padding = new System.Windows.Forms.Padding(2);
            this.groupInfo.Size = new System.Drawing.Size(135, 68);
            this.groupInfo.TabIndex = 22;
            this.groupInfo.TabStop = false;
            // 
            // groupText
            // 
            this.groupText.Controls.Add(this.labelEdgeDistance);
            this.groupText.Controls.Add(this.textTextHeight);
            this.groupText.Controls.Add(this.textEdgeDistance);
            this.groupText.Controls.Add(this.labelTextHeight);
            this.groupText.Location = new System.Drawing.Point(572, 0);
            this.groupText.Margin = new System.Windows.Forms.Padding(2);
            this.groupText.Name = "groupText";
            this.groupText.Padding = new System.Windows.Forms.Padding(2);
            this.groupText.Size = new System.Drawing.Size(91, 71);
            this.groupText.TabIndex = 23;
            this.groupText.TabStop = false;
            // 
            // groupSpacing
            // 
            this.groupSpacing.Controls.Add(this.labelMinSpacing);
            this.groupSpacing.Controls.Add(this.textMinSpacing);
            this.groupSpacing.Location = new System.Drawing.Point(670, 0);
            this.groupSpacing.Margin = new System.Windows.Forms.Padding(2);
            this.groupSpacing.Name = "groupSpacing";
            this.groupSpacing.Padding = new System.Windows.Forms.Padding(2);
            this.groupSpacing.Size = new System.Drawing.Size(133, 71);
            this.groupSpacing.TabIndex = 24;
            this.groupSpacing.TabStop = false;
            // 
            // FenBuJinControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupSpacing);
            this.Controls.Add(this.groupText);
            this.Controls.Add(this.groupInfo);
            this.Controls.Add(this.groupSpec);
            this.Controls.Add(this.groupMapping);
            this.Controls.Add(this.buttonDrawBySelection);
            this.Controls.Add(this.buttonDrawByPoints);
            this.Controls.Add(this.groupLayout);
            this.Name = "FenBuJinControl";
            this.Size = new System.Drawing.Size(1026, 207);
            this.groupLayout.ResumeLayout(false);
            this.groupLayout.PerformLayout();
            this.groupMapping.ResumeLayout(false);
            this.groupMapping.PerformLayout();
            this.groupSpec.ResumeLayout(false);
            this.groupSpec.PerformLayout();
            this.groupInfo.ResumeLayout(false);
            this.groupInfo.PerformLayout();
            this.groupText.ResumeLayout(false);
            this.groupText.PerformLayout();
            this.groupSpacing.ResumeLayout(false);
            this.groupSpacing.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupLayout;
        private System.Windows.Forms.ComboBox comboLengthSpec;
        private System.Windows.Forms.Label labelEdgeDistance;
        private System.Windows.Forms.TextBox textEdgeDistance;
        private System.Windows.Forms.TextBox textUpperInfo;
        private System.Windows.Forms.TextBox textMapping1;
        private System.Windows.Forms.Label labelUpperInfo;
        private System.Windows.Forms.Label labelMapping1;
        private System.Windows.Forms.Label labelLengthSpec;
        private System.Windows.Forms.TextBox textMapping2;
        private System.Windows.Forms.Label labelMapping2;
        private System.Windows.Forms.ComboBox comboCountSpec;
        private System.Windows.Forms.TextBox textMinSpacing;
        private System.Windows.Forms.Label labelMinSpacing;
        private System.Windows.Forms.TextBox textLowerInfo;
        private System.Windows.Forms.Label labelLowerInfo;
        private System.Windows.Forms.Label labelCountSpec;
        private System.Windows.Forms.TextBox textTextHeight;
        private System.Windows.Forms.Label labelTextHeight;
        private System.Windows.Forms.TextBox textBarOffset;
        private System.Windows.Forms.ComboBox comboRounding;
        private System.Windows.Forms.Label labelRounding;
        private System.Windows.Forms.Label labelBarOffset;
        private System.Windows.Forms.Button buttonDrawByPoints;
        private System.Windows.Forms.Button buttonDrawBySelection;
        private System.Windows.Forms.GroupBox groupMapping;
        private System.Windows.Forms.GroupBox groupSpec;
        private System.Windows.Forms.GroupBox groupInfo;
        private System.Windows.Forms.GroupBox groupText;
        private System.Windows.Forms.GroupBox groupSpacing;

        /// <summary>
        /// One parsed line of a spec table: a tab-separated key and spec, with Mode choosing how
        /// Lookup compares a value against From and To.
        /// </summary>
        private struct SpecRule
        {
            public int Mode;
            public int From;
            public int To;
            public Grand.JB_ZJ_JJ Spec;

            /// <summary>
            /// Starts with Mode -1, so any line that does not yield exactly two tab-separated parts
            /// or a readable spec is kept but never matches.
            /// </summary>
            public SpecRule(string line)
            {
                Mode = -1;
                From = 0;
                To = 0;
                Spec = default(Grand.JB_ZJ_JJ);

                string[] parts = line.Split(new char[] { '\t' });
                if (parts.Length != 2)
                {
                    return;
                }

                string text = parts[1];
                Grand.JB_ZJ_JJ? spec = Grand.JB_ZJ_JJ.Extract(ref text, false);
                if (spec == null)
                {
                    return;
                }
                Spec = spec.Value;

                text = parts[0];
                string pattern = "";
                if (!Regex.IsMatch(text, pattern))
                {
                    return;
                }

                System.Text.RegularExpressions.Match m = Regex.Match(text, pattern);
                if (m.Groups[""].Value != "")
                {
                    string op = m.Groups[""].Value;
                    if (op != null)
                    {
                        if (op == "")
                        {
                            Mode = 1;
                        }
                        else if (op == "")
                        {
                            Mode = 2;
                        }
                        else if (op == "")
                        {
                            Mode = 3;
                        }
                        else if (op == "")
                        {
                            Mode = 4;
                        }
                        else if (op == "")
                        {
                            Mode = 5;
                        }
                    }
                    From = int.Parse(m.Groups[""].Value);
                    return;
                }
                if (m.Groups[""].Value != "")
                {
                    int from = int.Parse(m.Groups[""].Value);
                    int to = int.Parse(m.Groups[""].Value);
                    Mode = 0;
                    From = from;
                    To = to;
                    return;
                }
                if (m.Groups[""].Value != "")
                {
                    Mode = 1;
                    From = int.Parse(m.Groups[""].Value);
                }
            }

            /// <summary>
            /// Mode 0 is an inclusive range, so From 3 and To 5 hit for 4 but not for 6. Modes 1 to
            /// 5 compare against From with ==, &gt;, &lt;, &gt;= and &lt;=. Any other mode,
            /// including -1, returns null.
            /// </summary>
            public Grand.JB_ZJ_JJ? Lookup(int value)
            {
                bool hit = false;
                switch (Mode)
                {
                    case 0:
                        hit = From <= value && value <= To;
                        break;
                    case 1:
                        hit = value == From;
                        break;
                    case 2:
                        hit = value > From;
                        break;
                    case 3:
                        hit = value < From;
                        break;
                    case 4:
                        hit = value >= From;
                        break;
                    case 5:
                        hit = value <= From;
                        break;
                }
                if (hit)
                {
                    return Spec;
                }
                return null;
            }
        }

        /// <summary>
        /// A range of positions along one axis with the largest bar number found for it; Start and
        /// End are distances from the drawing's origin point.
        /// </summary>
        private struct Span
        {
            public double Start;
            public double End;
            public int Bar;

            public Span(double start, double end, int bar)
            {
                Start = start;
                End = end;
                Bar = bar;
            }
        }

        /// <summary>
        /// A merged count of bars with the same kind, steel and rounded length. Kind indexes the
        /// two label numbers in PlaceLabels and picks the layer in CreateLabel.
        /// </summary>
        private struct BarGroup
        {
            public Grand.JB_ZJ Steel;
            public int Length;
            public int Count;
            public int Kind;

            public BarGroup(int kind, Grand.JB_ZJ steel, int length, int count)
            {
                Steel = steel;
                Length = length;
                Count = count;
                Kind = kind;
            }
        }

        /// <summary>
        /// A selected steel line reduced to its bar number and end points before projection.
        /// </summary>
        private struct BarLine
        {
            public int Bar;
            public Grand.Point2d Start;
            public Grand.Point2d End;

            public BarLine(int bar, Grand.Point2d start, Grand.Point2d end)
            {
                Bar = bar;
                Start = start;
                End = end;
            }
        }
    }
}
