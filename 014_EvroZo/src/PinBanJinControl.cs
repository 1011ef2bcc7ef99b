/*
 * A ribbon panel that shows a set of stored drawing settings and starts drawing or compute
 * commands. Every setting is a static property backed by ConfigKeeper under a fixed key, so all
 * instances share the values. The constructor copies each value into its control and only then
 * attaches handlers. After that, each edit, selection or validation writes a trimmed or clamped
 * value back. The buttons ask Snow.SnowAttribute.Command for a SnowDraw, set static inputs on
 * AddDraw07 or FloorComputeToolA, and pass a callback to its Command method. The static Instance
 * lets other code rename through RaiseNameD and RaiseNameG.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grand;

namespace EvroZo
{
    [RibbonPanel("平板筋", "平板筋", 4)]
    public class PinBanJinControl : UserControl
    {
        /// <summary>
        /// Order matters here. The stored values go into the controls before any handler is
        /// attached. Because of that, the initial SelectedIndex and Checked assignments neither
        /// open the ScopeForm dialog nor write the same values straight back to ConfigKeeper.
        /// </summary>
        public PinBanJinControl()
        {
            InitializeComponent();

            // Each construction overwrites the static Instance, so RaiseNameD and RaiseNameG act
            // on the most recently built control.
            Instance = this;
            #region 语法糖
            cb_pattern.Tag = HorizontalAlignment.Center;
            cb_pattern2.Tag = HorizontalAlignment.Center;
            cmb_len.Tag = HorizontalAlignment.Center;
            #endregion
            // Item 0 of each pattern box shows the stored spec text. The handlers treat index 1 as
            // the list mode, whose entries are kept in DList or GList.
            cb_pattern.Items[0] = DSpec;
            cb_pattern2.Items[0] = GSpec;



            // WinForms throws ArgumentOutOfRangeException when a stored index is outside the items
            // created in InitializeComponent: two for each pattern box and for cmb_leixing2, three
            // for cmb_leixing.
            cb_pattern.SelectedIndex = Pattern;
            cb_pattern2.SelectedIndex = Pattern2;
            cmb_leixing.SelectedIndex = OutType;
            cmb_leixing2.SelectedIndex = MidType;
            // LEN holds the number parsed from the chosen item, not an index, so it is restored
            // through Text instead of SelectedIndex.
            cmb_len.Text = LEN.ToString();

            txt_nameD.Text = NAMED;
            txt_nameG.Text = NAMEG;
            txt_fanwei.Text = Lae;
            txt_fanwei2.Text = BWg;
            txt_fanwei3.Text = CWg;
            txt_fanwei4.Text = LLae;
            num_gap.Text = NUM.ToString();
            txt_startD.Text = StartD;
            num_bao.Text = Bao.ToString();
            num_yuan.Text = Yuan.ToString();
            num_height.Text = TextH.ToString();

            // SelectedIndexChanged reacts to a choice from the list, while Validated fires when
            // focus leaves after free typing. The two handlers together cover both ways of
            // editing.
            cb_pattern.SelectedIndexChanged += new EventHandler(cb_pattern_SelectedIndexChanged);
            cb_pattern.Validated += new EventHandler(cb_pattern_Validated);
            cb_pattern2.SelectedIndexChanged += new EventHandler(cb_pattern2_SelectedIndexChanged);
            cb_pattern2.Validated += new EventHandler(cb_pattern2_Validated);

            // The three combo boxes share one handler, which tells them apart by sender.
            cmb_leixing.SelectedIndexChanged += new EventHandler(cmb_leixing_SelectedIndexChanged);
            cmb_leixing2.SelectedIndexChanged += new EventHandler(cmb_leixing_SelectedIndexChanged);
            cmb_len.SelectedIndexChanged += new EventHandler(cmb_leixing_SelectedIndexChanged);
            // All free-text boxes share txt_yuan_Validated, which trims the text and stores it
            // verbatim under the matching property.
            txt_nameD.Validated += new EventHandler(txt_yuan_Validated);
            txt_nameG.Validated += new EventHandler(txt_yuan_Validated);

            txt_fanwei.Validated += new EventHandler(txt_yuan_Validated);
            txt_fanwei2.Validated += new EventHandler(txt_yuan_Validated);
            txt_fanwei3.Validated += new EventHandler(txt_yuan_Validated);
            txt_fanwei4.Validated += new EventHandler(txt_yuan_Validated);

            txt_startD.Validated += new EventHandler(txt_yuan_Validated);
            // These text boxes hold numbers. num_height_Validated parses them, clamps them and
            // writes the corrected value back into the box.
            num_gap.Validated += new EventHandler(num_height_Validated);
            num_bao.Validated += new EventHandler(num_height_Validated);
            num_height.Validated += new EventHandler(num_height_Validated);
            num_yuan.Validated += new EventHandler(num_height_Validated);

            // Checked is assigned before the handler is attached, so loading the control does not
            // re-save DelText.
            chb_deltext.Checked = DelText;
            chb_deltext.CheckedChanged += new EventHandler(chb_deltext_CheckedChanged);
        }        


        #region ___静态变量로___
        static internal PinBanJinControl Instance;
        /// <summary>
        /// Passes the stored NAMED to Grand.Text.RaiseNO by ref, then writes the updated text to
        /// config and to the text box, and returns RaiseNO's status. When an object is attached to
        /// txt_nameD.Tag, its "nameD" property also receives the new text through
        /// Overt.SetProperty.
        /// </summary>
        internal string RaiseNameD()
        {
            string text = NAMED;
            var status = Grand.Text.RaiseNO(ref text);
            NAMED = text;
            txt_nameD.Text = NAMED;
            if (txt_nameD.Tag != null)
            {
                Overt.SetProperty(txt_nameD.Tag, "nameD", text);
            }
            return status;
        }
        /// <summary>
        /// Same sequence as RaiseNameD, for NAMEG, txt_nameG and the "nameG" property.
        /// </summary>
        internal string RaiseNameG()
        {
            string text = NAMEG;
            var status = Grand.Text.RaiseNO(ref text);
            NAMEG = text;
            txt_nameG.Text = NAMEG;
            if (txt_nameG.Tag != null)
            {
                Overt.SetProperty(txt_nameG.Tag, "nameG", text);
            }
            return status;
        }
        /// <summary>
        /// Each static property reads ConfigKeeper with a fixed key and falls back to the given
        /// default when no value is stored. Pattern 1 selects the list mode handled in
        /// cb_pattern_SelectedIndexChanged.
        /// </summary>
        public static int Pattern
        {
            get { return ConfigKeeper.GetValue("G12TE40527", 0); }
            set { ConfigKeeper.SetValue("G12TE40527", value); }
        }
        public static int Pattern2
        {
            get { return ConfigKeeper.GetValue("gcvbdqwerasfc", 0); }
            set { ConfigKeeper.SetValue("gcvbdqwerasfc", value); }
        }        
        /// <summary>
        /// Entries edited in ScopeForm for pattern mode 1. The default is an empty array, and an
        /// empty list sends cb_pattern back to index 0.
        /// </summary>
        public static string[] DList
        {
            get { return ConfigKeeper.GetValues("G12TE6200", new string[] { }); }
            set { ConfigKeeper.SetValues("G12TE6200", value); }
        }
        public static string[] GList
        {
            get { return ConfigKeeper.GetValues("G12TE62ewtgsaddf00", new string[] { }); }
            set { ConfigKeeper.SetValues("G12TE62ewtgsaddf00", value); }
        }
        /// <summary>
        /// Free-text spec shown as cb_pattern item 0. It is normalised by ScopeForm.FunB2 on
        /// validation and parsed by button36_Click into one or two JB_2ZJ_JJ values.
        /// </summary>
        public static string DSpec
        {
            get { return ConfigKeeper.GetValue("G12TE6200ttt", "C10@150"); }
            set { ConfigKeeper.SetValue("G12TE6200ttt", value); }
        }
        /// <summary>
        /// Typed counterpart of DSpec. It is displayed through ToString and re-parsed with
        /// JB_2ZJ_JJ.Extract.
        /// </summary>
        public static JB_2ZJ_JJ GSpec
        {
            get { return ConfigKeeper.GetValue("G12TE62ewtgsaddf00ttt", JB_2ZJ_JJ.B4); }
            set { ConfigKeeper.SetValue("G12TE62ewtgsaddf00ttt", value); }
        }
        public static string NAMED
        {
            get { return ConfigKeeper.GetValue("NAMED", ""); }
            set { ConfigKeeper.SetValue("NAMED", value); }
        }
        public static string NAMEG
        {
            get { return ConfigKeeper.GetValue("NAMEG", ""); }
            set { ConfigKeeper.SetValue("NAMEG", value); }
        }
        /// <summary>
        /// The four range strings and StartD are stored exactly as typed, after trimming.
        /// </summary>
        public static string Lae
        {
            get { return ConfigKeeper.GetValue("PinBanJinControl.Lae", "+,-,1"); }
            set { ConfigKeeper.SetValue("PinBanJinControl.Lae", value); }
        }
        public static string BWg
        {
            get { return ConfigKeeper.GetValue("PinBanJinControl.BWg", "+,-,1"); }
            set { ConfigKeeper.SetValue("PinBanJinControl.BWg", value); }
        }
        public static string CWg
        {
            get { return ConfigKeeper.GetValue("PinBanJinControl.CWg", "+,-,1"); }
            set { ConfigKeeper.SetValue("PinBanJinControl.CWg", value); }
        }
        public static string LLae
        {
            get { return ConfigKeeper.GetValue("PinBanJinControl.LLae", "+,-,1"); }
            set { ConfigKeeper.SetValue("PinBanJinControl.LLae", value); }
        }
        /// <summary>
        /// After validation this lies between 0 and 1 in steps of 0.1.
        /// </summary>
        public static float NUM
        {
            get { return ConfigKeeper.GetValue("PinBanJinControl.NUM", 0.3f); }
            set { ConfigKeeper.SetValue("PinBanJinControl.NUM", value); }
        }
        public static int LEN
        {
            get { return ConfigKeeper.GetValue("PinBanJinControl.LEN", 0); }
            set { ConfigKeeper.SetValue("PinBanJinControl.LEN", value); }
        }
        public static string StartD
        {
            get { return ConfigKeeper.GetValue("PinBanJinControl.StartD", "+,-,1"); }
            set { ConfigKeeper.SetValue("PinBanJinControl.StartD", value); }
        }
        /// <summary>
        /// num_height_Validated caps this at 100, TextH to 100..1000 and Yuan to 6000..18000.
        /// </summary>
        public static int Bao
        {
            get { return ConfigKeeper.GetValue("PinBanJinControl.Bao", 50); }
            set { ConfigKeeper.SetValue("PinBanJinControl.Bao", value); }
        }
        public static int TextH
        {
            get { return ConfigKeeper.GetValue("PinBanJinControl.TextH", 200); }
            set { ConfigKeeper.SetValue("PinBanJinControl.TextH", value); }
        }
        public static int Yuan
        {
            get { return ConfigKeeper.GetValue("PinBanJinControl.Yuan", 9000); }
            set { ConfigKeeper.SetValue("PinBanJinControl.Yuan", value); }
        }

        /// <summary>
        /// OutType indexes cmb_leixing's three items, and MidType indexes cmb_leixing2's two items.
        /// </summary>
        public static int OutType
        {
            get { return ConfigKeeper.GetValue("PinBanJinControl.OutType", 0); }
            set { ConfigKeeper.SetValue("PinBanJinControl.OutType", value); }
        }
        public static int MidType
        {
            get { return ConfigKeeper.GetValue("PinBanJinControl.MidType", 0); }
            set { ConfigKeeper.SetValue("PinBanJinControl.MidType", value); }
        }
        public static bool DelText
        {
            get { return ConfigKeeper.GetValue("PinBanJinControl.DelText", true); }
            set { ConfigKeeper.SetValue("PinBanJinControl.DelText", value); }
        }

        #endregion

        #region  回调>>>
        private void chb_deltext_CheckedChanged(object sender, EventArgs e)
        {
            DelText = chb_deltext.Checked;
        }

        /// <summary>
        /// 盘
        /// </summary>
        private void cb_pattern_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is stored first. Choosing index 1 then opens a modal ScopeForm seeded with
            // DList, and its data replaces DList only when the form reports IsEdit.
            Pattern = cb_pattern.SelectedIndex;
            if (Pattern == 1)
            {
                ScopeForm form = new ScopeForm("G12TE6200", "iii Options", "图纸信息,下拉选择,匹配范围", Cursor.Position, DList, ScopeForm.FunA1, ScopeForm.FunB2);
                form.ShowDialog();
                if (form.IsEdit) { DList = form.DataString(); }
                // If the list is still empty, the box falls back to index 0. That re-enters this
                // handler and stores Pattern 0.
                if (DList.Length == 0) { cb_pattern.SelectedIndex = 0; }
            }
        }
        private void cb_pattern_Validated(object sender, EventArgs e)
        {
            if (Pattern == 1)
            {
                // In list mode the box text is reset to item 1's caption. The handler is detached
                // meanwhile so that any resulting selection change cannot reopen the dialog.
                cb_pattern.SelectedIndexChanged -= cb_pattern_SelectedIndexChanged;
                cb_pattern.Text = cb_pattern.Items[1].ToString();
                cb_pattern.SelectedIndexChanged += cb_pattern_SelectedIndexChanged;
                return;
            }
            // When FunB2 returns an empty string, the input is rejected and the box reverts to the
            // stored DSpec. Any other result becomes the box text, item 0 and DSpec all at once.
            string text2 = ScopeForm.FunB2(cb_pattern.Text);

            if (text2 == "") { cb_pattern.Text = DSpec.ToString(); }
            else
            { cb_pattern.Text = text2; cb_pattern.Items[0] = text2; DSpec = text2; }
        }
        private void cb_pattern2_SelectedIndexChanged(object sender, EventArgs e)
        {
            Pattern2 = cb_pattern2.SelectedIndex;
            if (Pattern2 == 1)
            {
                // Same flow as cb_pattern, but with GList and ScopeForm.FunB1 as the second
                // function.
                ScopeForm form = new ScopeForm("gcvbdqwerasfc", "vvv Options", "图纸信息,下拉选择,匹配范围", Cursor.Position, GList, ScopeForm.FunA1, ScopeForm.FunB1);
                form.ShowDialog();
                if (form.IsEdit) { GList = form.DataString(); }
                if (GList.Length == 0) { cb_pattern2.SelectedIndex = 0; }
            }
        }
        private void cb_pattern2_Validated(object sender, EventArgs e)
        {
            if (Pattern2 == 1)
            {
                cb_pattern2.SelectedIndexChanged -= cb_pattern2_SelectedIndexChanged;
                cb_pattern2.Text = cb_pattern2.Items[1].ToString();
                cb_pattern2.SelectedIndexChanged += cb_pattern2_SelectedIndexChanged;
                return;
            }
            string text = cb_pattern2.Text;
            // A null result rejects the typed text, and the box reverts to GSpec. Otherwise the
            // parsed value's ToString is shown and stored.
            JB_2ZJ_JJ? jbmbda2 = JB_2ZJ_JJ.Extract(ref text, false);
            if (jbmbda2 == null)
            { cb_pattern2.Text = GSpec.ToString(); }
            else
            {
                cb_pattern2.Text = jbmbda2.Value.ToString();
                cb_pattern2.Items[0] = jbmbda2.Value.ToString();
                GSpec = jbmbda2.Value;
            }
        }

        /// <summary>
        /// 其他配置
        /// </summary>
        private void cmb_leixing_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each branch returns as soon as its sender matches, so at most one setting changes
            // per event.
            ComboBox cb = sender as ComboBox;
            if (sender.Equals(cmb_leixing))
            {
                OutType = cb.SelectedIndex; return;
            }
            if (sender.Equals(cmb_leixing2))
            {
                MidType = cb.SelectedIndex; return;
            }
            if (sender.Equals(cmb_len))
            {
                // The item text is parsed by Grand.Text.Val and truncated toward zero by the int
                // cast; for example, 12.7 would store 12.
                LEN = (int)Grand.Text.Val(cb.Items[cb.SelectedIndex].ToString());
            }
        }
        private void txt_yuan_Validated(object sender, EventArgs e)
        {
            // The trimmed text is also written back to the box, so the displayed text matches what
            // is stored.
            TextBox text = sender as TextBox; text.Text = text.Text.Trim();
            if (sender.Equals(txt_nameD))
            { NAMED = text.Text; return; }
            if (sender.Equals(txt_nameG))
            { NAMEG = text.Text; return; }


            if (sender.Equals(txt_fanwei))
            { Lae = text.Text; return; }
            if (sender.Equals(txt_fanwei2))
            { BWg = text.Text; return; }
            if (sender.Equals(txt_fanwei3))
            { CWg = text.Text; return; }
            if (sender.Equals(txt_fanwei4))
            { LLae = text.Text; return; }

            if (sender.Equals(txt_startD))
            { StartD = text.Text; return; }
        }
        /// <summary>
        /// 其他数值
        /// </summary>
        private void num_height_Validated(object sender, EventArgs e)
        {
            TextBox box = sender as TextBox;
            // Math.Abs turns negative input positive before clamping; for example, "-250" becomes
            // 250.
            double val = Math.Abs(Grand.Text.Val(box.Text));
            if (sender.Equals(num_gap))
            {
                // The gap is rounded to tenths and capped at 1. For example, 0.34 → 3.4 → 3 → 0.3,
                // and 2.5 → 25 → capped at 10 → 1. Math.Round rounds halves to even, so 0.25 gives
                // 0.2.
                double val10 = Math.Round(val * 10); if (val10 > 10) { val10 = 10; }
                NUM = (float)(val10 / 10);
                num_gap.Text = NUM.ToString();
                return;
            }
            if (sender.Equals(num_bao))
            {
                // The value is truncated, then capped at 100 with no minimum beyond the zero from
                // Abs; "49.9" gives 49 and "130" gives 100.
                Bao = Math.Min(100, (int)val);
                num_bao.Text = Bao.ToString();
                return;
            }
            if (sender.Equals(num_height))
            {
                // For example, 50 becomes 100 and 2000 becomes 1000.
                TextH = Math.Max(100, Math.Min(1000, (int)val));
                num_height.Text = TextH.ToString();
                return;
            }
            if (sender.Equals(num_yuan))
            {
                // For example, 5000 becomes 6000 and 20000 becomes 18000.
                Yuan = Math.Max(6000, Math.Min(18000, (int)val));
                num_yuan.Text = Yuan.ToString();
                return;
            }
        }
        #endregion

        #region   选择>>>
        /// <summary>
        /// 选择D类
        /// </summary>
        private void button36_Click(object sender, EventArgs e)
        {
            // A null result from Invoke ends the click without doing anything.
            var box5bbc = (Snow.SnowDraw)Snow.SnowAttribute.Command.Invoke("G12TE620002", null);
            if (box5bbc == null) { return; }

            string text = DSpec;
            // text is passed by ref, so the second Extract sees whatever the first call left in
            // it. Without a second value, DList22 keeps the first one.
            JB_2ZJ_JJ? jbmbdaA = JB_2ZJ_JJ.Extract(ref text, true);
            if (jbmbdaA == null) { return; }
            JB_2ZJ_JJ? jbmbdaB = JB_2ZJ_JJ.Extract(ref text, false);
            AddDraw07.DList2 = jbmbdaA.Value;
            AddDraw07.DList22 = jbmbdaA.Value;
            if (jbmbdaB != null) { AddDraw07.DList22 = jbmbdaB.Value; }
            // The static fields on AddDraw07 must be set before Command runs, because CommandDZJ
            // is handed over as a callback rather than given arguments.
            box5bbc.Command(AddDraw07.CommandDZJ, true);
        }
        /// <summary>
        /// 选择G纵筋
        /// </summary>
        private void btn_selectjj_Click(object sender, EventArgs e)
        {
            var box5bbc = (Snow.SnowDraw)Snow.SnowAttribute.Command.Invoke("G12TE62010", null);
            if (box5bbc == null) { return; }

            // GSpec goes through its string form and back, and a null Extract result cancels the
            // command.
            string text = GSpec.ToString();
            JB_2ZJ_JJ? jbmbdaA = JB_2ZJ_JJ.Extract(ref text, true);
            if (jbmbdaA == null) { return; }
            AddDraw07.GList2 = jbmbdaA.Value;
            box5bbc.Command(AddDraw07.CommandGZJ, true);
        }

        private void button77_Click(object sender, EventArgs e)
        {
            var box5bbc = (Snow.SnowDraw)Snow.SnowAttribute.Command.Invoke("G12TE620202", null);
            if (box5bbc == null) { return; }

            // This button and button8 differ only in their invocation key and in the IsLianXu
            // value set before Compute is handed to the command.
            FloorComputeToolA.IsLianXu = false;

            box5bbc.Command(FloorComputeToolA.Compute, true);
        }

        private void button8_Click(object sender, EventArgs e)
        {
            var box5bbc = (Snow.SnowDraw)Snow.SnowAttribute.Command.Invoke("G12TE62033", null);
            if (box5bbc == null) { return; }

            FloorComputeToolA.IsLianXu = true;

            box5bbc.Command(FloorComputeToolA.Compute, true);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            var box5bbc = (Snow.SnowDraw)Snow.SnowAttribute.Command.Invoke("G12TE62033344", null);
            if (box5bbc == null) { return; }
            // Passes OpenExcel.Change2 to the command object returned for this key.
            box5bbc.Command(OpenExcel.Change2, true);
        }

        private void button9_Click(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Nothing in this class assigns components, so Dispose's first branch only runs if
        /// something else adds a container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox1;
        private TextBox txt_nameD;
        private Label lbl_fanwei;
        private Label lbl_nameD;
        private Button btn_selectjj;
        private Button button36;
        private TextBox txt_fanwei;
        private GroupBox groupBox2;
        private GroupBox groupBox_fanwei2;
        private TextBox txt_fanwei3;
        private Label lbl_fanwei3;
        private TextBox txt_fanwei2;
        private Label lbl_fanwei2;
        private GroupBox groupBox_leixing;
        private Label lbl_leixing2;
        private Label lbl_leixing;
        private ComboBox cmb_leixing2;
        private ComboBox cmb_leixing;
        private Button button3;
        private Button button8;
        private Button button77;
        private GroupBox groupBox_G;
        private Label lbl_pattern2;
        private TextBox txt_nameG;
        private Label lbl_nameG;
        private GroupBox groupBox3;
        private GroupBox groupBox_fanwei;
        private GroupBox groupBox_D;
        private Label lbl_pattern;
        private ComboBox cb_pattern;
        private ComboBox cb_pattern2;
        private GroupBox groupBox_bao;
        private Label lbl_startD;
        private TextBox num_height;
        private TextBox txt_startD;
        private Label lbl_height;
        private GroupBox groupBox_text;
        private Label lbl_yuan;
        private TextBox num_yuan;
        private GroupBox groupBox_gap;
        private TextBox num_gap;
        private Label lbl_gap;
        private ComboBox cmb_len;
        private Label lbl_len;
        private GroupBox groupBox_yuan;
        private TextBox txt_fanwei4;
        private Label lbl_fanwei4;
        private Label lbl_bao;
        private TextBox num_bao;
        private CheckBox chb_deltext;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and decides how many items each combo box has, which sets the valid
        /// range for the stored indexes. Button images come from the control's resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PinBanJinControl));
            groupBox1 = new GroupBox();
            groupBox_fanwei = new GroupBox();
            lbl_fanwei = new Label();
            txt_fanwei = new TextBox();
            groupBox_D = new GroupBox();
            cb_pattern = new ComboBox();
            lbl_pattern = new Label();
            lbl_nameD = new Label();
            txt_nameD = new TextBox();
            btn_selectjj = new Button();
            button36 = new Button();
            groupBox2 = new GroupBox();
            button3 = new Button();
            button8 = new Button();
            button77 = new Button();
            groupBox_G = new GroupBox();
            lbl_pattern2 = new Label();
            cb_pattern2 = new ComboBox();
            txt_nameG = new TextBox();
            lbl_nameG = new Label();
            groupBox_leixing = new GroupBox();
            lbl_leixing2 = new Label();
            lbl_leixing = new Label();
            cmb_leixing2 = new ComboBox();
            cmb_leixing = new ComboBox();
            groupBox_fanwei2 = new GroupBox();
            txt_fanwei3 = new TextBox();
            lbl_fanwei3 = new Label();
            txt_fanwei2 = new TextBox();
            lbl_fanwei2 = new Label();
            groupBox3 = new GroupBox();
            groupBox_text = new GroupBox();
            chb_deltext = new CheckBox();
            num_height = new TextBox();
            lbl_height = new Label();
            groupBox_gap = new GroupBox();
            num_gap = new TextBox();
            lbl_gap = new Label();
            cmb_len = new ComboBox();
            lbl_len = new Label();
            groupBox_yuan = new GroupBox();
            lbl_yuan = new Label();
            num_yuan = new TextBox();
            txt_fanwei4 = new TextBox();
            lbl_fanwei4 = new Label();
            groupBox_bao = new GroupBox();
            lbl_bao = new Label();
            lbl_startD = new Label();
            num_bao = new TextBox();
            txt_startD = new TextBox();
            groupBox1.SuspendLayout();
            groupBox_fanwei.SuspendLayout();
            groupBox_D.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox_G.SuspendLayout();
            groupBox_leixing.SuspendLayout();
            groupBox_fanwei2.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox_text.SuspendLayout();
            groupBox_gap.SuspendLayout();
            groupBox_yuan.SuspendLayout();
            groupBox_bao.SuspendLayout();
            SuspendLayout();
            // groupBox1
            groupBox1.Controls.Add(groupBox_fanwei);
            groupBox1.Controls.Add(groupBox_D);
            groupBox1.Controls.Add(btn_selectjj);
            groupBox1.Controls.Add(button36);
            groupBox1.Location = new System.Drawing.Point(9, 0);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(412, 115);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "";
            // groupBox_fanwei
            groupBox_fanwei.Controls.Add(lbl_fanwei);
            groupBox_fanwei.Controls.Add(txt_fanwei);
            groupBox_fanwei.Location = new System.Drawing.Point(193, 13);
            groupBox_fanwei.Name = "groupBox_fanwei";
            groupBox_fanwei.Size = new System.Drawing.Size(101, 77);
            groupBox_fanwei.TabIndex = 25;
            groupBox_fanwei.TabStop = false;
            // lbl_fanwei
            lbl_fanwei.AutoSize = true;
            lbl_fanwei.Location = new System.Drawing.Point(6, 17);
            lbl_fanwei.Name = "lbl_fanwei";
            lbl_fanwei.Size = new System.Drawing.Size(29, 12);
            lbl_fanwei.TabIndex = 4;
            lbl_fanwei.Text = "";
            // txt_fanwei
            txt_fanwei.Font = new System.Drawing.Font("", 10f);
            txt_fanwei.Location = new System.Drawing.Point(39, 13);
            txt_fanwei.Name = "txt_fanwei";
            txt_fanwei.Size = new System.Drawing.Size(52, 23);
            txt_fanwei.TabIndex = 23;
            txt_fanwei.Text = "";
            txt_fanwei.TextAlign = HorizontalAlignment.Center;
            // groupBox_D
            groupBox_D.Controls.Add(cb_pattern);
            groupBox_D.Controls.Add(lbl_pattern);
            groupBox_D.Controls.Add(lbl_nameD);
            groupBox_D.Controls.Add(txt_nameD);
            groupBox_D.Location = new System.Drawing.Point(6, 13);
            groupBox_D.Name = "groupBox_D";
            groupBox_D.Size = new System.Drawing.Size(167, 75);
            groupBox_D.TabIndex = 24;
            groupBox_D.TabStop = false;
            // cb_pattern
            cb_pattern.FormattingEnabled = true;
            cb_pattern.Items.AddRange(new object[] { "", "" });
            cb_pattern.Location = new System.Drawing.Point(39, 14);
            cb_pattern.Name = "cb_pattern";
            cb_pattern.Size = new System.Drawing.Size(112, 20);
            cb_pattern.TabIndex = 23;
            // lbl_pattern
            lbl_pattern.AutoSize = true;
            lbl_pattern.Location = new System.Drawing.Point(6, 17);
            lbl_pattern.Name = "lbl_pattern";
            lbl_pattern.Size = new System.Drawing.Size(29, 12);
            lbl_pattern.TabIndex = 8;
            lbl_pattern.Text = "";
            // lbl_nameD
            lbl_nameD.AutoSize = true;
            lbl_nameD.Location = new System.Drawing.Point(6, 44);
            lbl_nameD.Name = "lbl_nameD";
            lbl_nameD.Size = new System.Drawing.Size(29, 12);
            lbl_nameD.TabIndex = 6;
            lbl_nameD.Text = "";
            // txt_nameD
            txt_nameD.Font = new System.Drawing.Font("", 10f);
            txt_nameD.Location = new System.Drawing.Point(39, 40);
            txt_nameD.Name = "txt_nameD";
            txt_nameD.Size = new System.Drawing.Size(112, 23);
            txt_nameD.TabIndex = 5;
            txt_nameD.Text = "";
            txt_nameD.TextAlign = HorizontalAlignment.Center;
            // btn_selectjj
            btn_selectjj.Image = (System.Drawing.Image)resources.GetObject("btn_selectjj.Image");
            btn_selectjj.Location = new System.Drawing.Point(355, 18);
            btn_selectjj.Name = "btn_selectjj";
            btn_selectjj.Size = new System.Drawing.Size(37, 70);
            btn_selectjj.TabIndex = 22;
            btn_selectjj.Text = "";
            btn_selectjj.UseVisualStyleBackColor = true;
            btn_selectjj.Click += new EventHandler(btn_selectjj_Click);
            // button36
            button36.Image = (System.Drawing.Image)resources.GetObject("button36.Image");
            button36.Location = new System.Drawing.Point(312, 18);
            button36.Name = "button36";
            button36.Size = new System.Drawing.Size(37, 70);
            button36.TabIndex = 21;
            button36.Text = "";
            button36.UseVisualStyleBackColor = true;
            button36.Click += new EventHandler(button36_Click);
            // groupBox2
            groupBox2.Controls.Add(button3);
            groupBox2.Controls.Add(button8);
            groupBox2.Controls.Add(button77);
            groupBox2.Controls.Add(groupBox_G);
            groupBox2.Controls.Add(groupBox_leixing);
            groupBox2.Controls.Add(groupBox_fanwei2);
            groupBox2.Location = new System.Drawing.Point(449, 0);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(543, 110);
            groupBox2.TabIndex = 21;
            groupBox2.TabStop = false;
            groupBox2.Text = "";
            // button3
            button3.Image = (System.Drawing.Image)resources.GetObject("button3.Image");
            button3.Location = new System.Drawing.Point(480, 60);
            button3.Name = "button3";
            button3.Size = new System.Drawing.Size(48, 32);
            button3.TabIndex = 5;
            button3.Text = "";
            button3.TextImageRelation = TextImageRelation.ImageBeforeText;
            button3.UseVisualStyleBackColor = true;
            button3.Click += new EventHandler(button3_Click);
            // button8
            button8.Image = (System.Drawing.Image)resources.GetObject("button8.Image");
            button8.Location = new System.Drawing.Point(480, 19);
            button8.Name = "button8";
            button8.Size = new System.Drawing.Size(48, 30);
            button8.TabIndex = 4;
            button8.Text = "";
            button8.TextImageRelation = TextImageRelation.ImageBeforeText;
            button8.UseVisualStyleBackColor = true;
            button8.Click += new EventHandler(button8_Click);
            // button77
            button77.Image = (System.Drawing.Image)resources.GetObject("button77.Image");
            button77.Location = new System.Drawing.Point(426, 19);
            button77.Name = "button77";
            button77.Size = new System.Drawing.Size(48, 74);
            button77.TabIndex = 3;
            button77.Text = "";
            button77.UseVisualStyleBackColor = true;
            button77.Click += new EventHandler(button77_Click);
            // groupBox_G
            groupBox_G.Controls.Add(lbl_pattern2);
            groupBox_G.Controls.Add(cb_pattern2);
            groupBox_G.Controls.Add(txt_nameG);
            groupBox_G.Controls.Add(lbl_nameG);
            groupBox_G.Location = new System.Drawing.Point(6, 15);
            groupBox_G.Name = "groupBox_G";
            groupBox_G.Size = new System.Drawing.Size(132, 83);
            groupBox_G.TabIndex = 2;
            groupBox_G.TabStop = false;
            // lbl_pattern2
            lbl_pattern2.AutoSize = true;
            lbl_pattern2.Location = new System.Drawing.Point(10, 19);
            lbl_pattern2.Name = "lbl_pattern2";
            lbl_pattern2.Size = new System.Drawing.Size(29, 12);
            lbl_pattern2.TabIndex = 30;
            lbl_pattern2.Text = "";
            // cb_pattern2
            cb_pattern2.FormattingEnabled = true;
            cb_pattern2.Items.AddRange(new object[] { "", "" });
            cb_pattern2.Location = new System.Drawing.Point(41, 16);
            cb_pattern2.Name = "cb_pattern2";
            cb_pattern2.Size = new System.Drawing.Size(85, 20);
            cb_pattern2.TabIndex = 25;
            // txt_nameG
            txt_nameG.Font = new System.Drawing.Font("", 10f);
            txt_nameG.Location = new System.Drawing.Point(41, 45);
            txt_nameG.Name = "txt_nameG";
            txt_nameG.Size = new System.Drawing.Size(85, 23);
            txt_nameG.TabIndex = 29;
            txt_nameG.Text = "";
            txt_nameG.TextAlign = HorizontalAlignment.Center;
            // lbl_nameG
            lbl_nameG.AutoSize = true;
            lbl_nameG.Location = new System.Drawing.Point(10, 49);
            lbl_nameG.Name = "lbl_nameG";
            lbl_nameG.Size = new System.Drawing.Size(29, 12);
            lbl_nameG.TabIndex = 28;
            lbl_nameG.Text = "";
            // groupBox_leixing
            groupBox_leixing.Controls.Add(lbl_leixing2);
            groupBox_leixing.Controls.Add(lbl_leixing);
            groupBox_leixing.Controls.Add(cmb_leixing2);
            groupBox_leixing.Controls.Add(cmb_leixing);
            groupBox_leixing.Location = new System.Drawing.Point(278, 13);
            groupBox_leixing.Name = "groupBox_leixing";
            groupBox_leixing.Size = new System.Drawing.Size(142, 85);
            groupBox_leixing.TabIndex = 1;
            groupBox_leixing.TabStop = false;
            // lbl_leixing2
            lbl_leixing2.AutoSize = true;
            lbl_leixing2.Location = new System.Drawing.Point(6, 49);
            lbl_leixing2.Name = "lbl_leixing2";
            lbl_leixing2.Size = new System.Drawing.Size(53, 12);
            lbl_leixing2.TabIndex = 26;
            lbl_leixing2.Text = "";
            // lbl_leixing
            lbl_leixing.AutoSize = true;
            lbl_leixing.Location = new System.Drawing.Point(6, 24);
            lbl_leixing.Name = "lbl_leixing";
            lbl_leixing.Size = new System.Drawing.Size(53, 12);
            lbl_leixing.TabIndex = 25;
            lbl_leixing.Text = "";
            // cmb_leixing2
            cmb_leixing2.DropDownStyle = ComboBoxStyle.DropDownList;
            cmb_leixing2.Font = new System.Drawing.Font("", 10f);
            cmb_leixing2.FormattingEnabled = true;
            cmb_leixing2.Items.AddRange(new object[] { "", "" });
            cmb_leixing2.Location = new System.Drawing.Point(64, 47);
            cmb_leixing2.Name = "cmb_leixing2";
            cmb_leixing2.Size = new System.Drawing.Size(67, 21);
            cmb_leixing2.TabIndex = 22;
            // cmb_leixing
            cmb_leixing.DropDownStyle = ComboBoxStyle.DropDownList;
            cmb_leixing.Font = new System.Drawing.Font("", 10f);
            cmb_leixing.FormattingEnabled = true;
            cmb_leixing.Items.AddRange(new object[] { "", "", "" });
            cmb_leixing.Location = new System.Drawing.Point(64, 20);
            cmb_leixing.Name = "cmb_leixing";
            cmb_leixing.Size = new System.Drawing.Size(67, 21);
            cmb_leixing.TabIndex = 21;
            // groupBox_fanwei2
            groupBox_fanwei2.Controls.Add(txt_fanwei3);
            groupBox_fanwei2.Controls.Add(lbl_fanwei3);
            groupBox_fanwei2.Controls.Add(txt_fanwei2);
            groupBox_fanwei2.Controls.Add(lbl_fanwei2);
            groupBox_fanwei2.Location = new System.Drawing.Point(144, 13);
            groupBox_fanwei2.Name = "groupBox_fanwei2";
            groupBox_fanwei2.Size = new System.Drawing.Size(128, 85);
            groupBox_fanwei2.TabIndex = 0;
            groupBox_fanwei2.TabStop = false;
            // txt_fanwei3
            txt_fanwei3.Font = new System.Drawing.Font("", 10f);
            txt_fanwei3.Location = new System.Drawing.Point(66, 45);
            txt_fanwei3.Name = "txt_fanwei3";
            txt_fanwei3.Size = new System.Drawing.Size(52, 23);
            txt_fanwei3.TabIndex = 27;
            txt_fanwei3.Text = "";
            txt_fanwei3.TextAlign = HorizontalAlignment.Center;
            // lbl_fanwei3
            lbl_fanwei3.AutoSize = true;
            lbl_fanwei3.Location = new System.Drawing.Point(10, 51);
            lbl_fanwei3.Name = "lbl_fanwei3";
            lbl_fanwei3.Size = new System.Drawing.Size(53, 12);
            lbl_fanwei3.TabIndex = 26;
            lbl_fanwei3.Text = "";
            // txt_fanwei2
            txt_fanwei2.Font = new System.Drawing.Font("", 10f);
            txt_fanwei2.Location = new System.Drawing.Point(66, 18);
            txt_fanwei2.Name = "txt_fanwei2";
            txt_fanwei2.Size = new System.Drawing.Size(52, 23);
            txt_fanwei2.TabIndex = 25;
            txt_fanwei2.Text = "";
            txt_fanwei2.TextAlign = HorizontalAlignment.Center;
            // lbl_fanwei2
            lbl_fanwei2.AutoSize = true;
            lbl_fanwei2.Location = new System.Drawing.Point(10, 22);
            lbl_fanwei2.Name = "lbl_fanwei2";
            lbl_fanwei2.Size = new System.Drawing.Size(53, 12);
            lbl_fanwei2.TabIndex = 24;
            lbl_fanwei2.Text = "";
            // groupBox3
            groupBox3.Controls.Add(groupBox_text);
            groupBox3.Controls.Add(groupBox_gap);
            groupBox3.Controls.Add(groupBox_yuan);
            groupBox3.Controls.Add(groupBox_bao);
            groupBox3.Location = new System.Drawing.Point(1001, 6);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(466, 101);
            groupBox3.TabIndex = 22;
            groupBox3.TabStop = false;
            groupBox3.Text = "";
            // groupBox_text
            groupBox_text.Controls.Add(chb_deltext);
            groupBox_text.Controls.Add(num_height);
            groupBox_text.Controls.Add(lbl_height);
            groupBox_text.Location = new System.Drawing.Point(358, 15);
            groupBox_text.Margin = new Padding(2);
            groupBox_text.Name = "groupBox_text";
            groupBox_text.Padding = new Padding(2);
            groupBox_text.Size = new System.Drawing.Size(98, 75);
            groupBox_text.TabIndex = 34;
            groupBox_text.TabStop = false;
            // chb_deltext
            chb_deltext.AutoSize = true;
            chb_deltext.Location = new System.Drawing.Point(13, 50);
            chb_deltext.Name = "chb_deltext";
            chb_deltext.Size = new System.Drawing.Size(72, 16);
            chb_deltext.TabIndex = 23;
            chb_deltext.Text = "";
            chb_deltext.UseVisualStyleBackColor = true;
            chb_deltext.CheckedChanged += new EventHandler(button9_Click);
            // num_height
            num_height.Font = new System.Drawing.Font("", 10f);
            num_height.Location = new System.Drawing.Point(40, 17);
            num_height.Name = "num_height";
            num_height.Size = new System.Drawing.Size(37, 23);
            num_height.TabIndex = 22;
            num_height.Text = "";
            num_height.TextAlign = HorizontalAlignment.Center;
            // lbl_height
            lbl_height.AutoSize = true;
            lbl_height.Location = new System.Drawing.Point(5, 22);
            lbl_height.Name = "lbl_height";
            lbl_height.Size = new System.Drawing.Size(29, 12);
            lbl_height.TabIndex = 21;
            lbl_height.Text = "";
            // groupBox_gap
            groupBox_gap.Controls.Add(num_gap);
            groupBox_gap.Controls.Add(lbl_gap);
            groupBox_gap.Controls.Add(cmb_len);
            groupBox_gap.Controls.Add(lbl_len);
            groupBox_gap.Location = new System.Drawing.Point(8, 12);
            groupBox_gap.Name = "groupBox_gap";
            groupBox_gap.Size = new System.Drawing.Size(122, 78);
            groupBox_gap.TabIndex = 32;
            groupBox_gap.TabStop = false;
            // num_gap
            num_gap.Font = new System.Drawing.Font("", 10f);
            num_gap.Location = new System.Drawing.Point(62, 12);
            num_gap.Name = "num_gap";
            num_gap.Size = new System.Drawing.Size(52, 23);
            num_gap.TabIndex = 20;
            num_gap.Text = "";
            num_gap.TextAlign = HorizontalAlignment.Center;
            // lbl_gap
            lbl_gap.AutoSize = true;
            lbl_gap.Location = new System.Drawing.Point(6, 17);
            lbl_gap.Name = "lbl_gap";
            lbl_gap.Size = new System.Drawing.Size(53, 12);
            lbl_gap.TabIndex = 12;
            lbl_gap.Text = "";
            // cmb_len
            cmb_len.DropDownStyle = ComboBoxStyle.DropDownList;
            cmb_len.Font = new System.Drawing.Font("", 10f);
            cmb_len.FormattingEnabled = true;
            cmb_len.Items.AddRange(new object[] { "", "", "", "", "" });
            cmb_len.Location = new System.Drawing.Point(62, 38);
            cmb_len.Name = "cmb_len";
            cmb_len.Size = new System.Drawing.Size(52, 21);
            cmb_len.TabIndex = 19;
            // lbl_len
            lbl_len.AutoSize = true;
            lbl_len.Location = new System.Drawing.Point(6, 46);
            lbl_len.Name = "lbl_len";
            lbl_len.Size = new System.Drawing.Size(53, 12);
            lbl_len.TabIndex = 14;
            lbl_len.Text = "";
            // groupBox_yuan
            groupBox_yuan.Controls.Add(lbl_yuan);
            groupBox_yuan.Controls.Add(num_yuan);
            groupBox_yuan.Controls.Add(txt_fanwei4);
            groupBox_yuan.Controls.Add(lbl_fanwei4);
            groupBox_yuan.Location = new System.Drawing.Point(231, 12);
            groupBox_yuan.Name = "groupBox_yuan";
            groupBox_yuan.Size = new System.Drawing.Size(122, 81);
            groupBox_yuan.TabIndex = 33;
            groupBox_yuan.TabStop = false;
            // lbl_yuan
            lbl_yuan.AutoSize = true;
            lbl_yuan.Location = new System.Drawing.Point(7, 46);
            lbl_yuan.Name = "lbl_yuan";
            lbl_yuan.Size = new System.Drawing.Size(41, 12);
            lbl_yuan.TabIndex = 7;
            lbl_yuan.Text = "";
            // num_yuan
            num_yuan.Font = new System.Drawing.Font("", 10f);
            num_yuan.Location = new System.Drawing.Point(52, 42);
            num_yuan.Name = "num_yuan";
            num_yuan.Size = new System.Drawing.Size(63, 23);
            num_yuan.TabIndex = 8;
            num_yuan.Text = "";
            num_yuan.TextAlign = HorizontalAlignment.Center;
            // txt_fanwei4
            txt_fanwei4.Font = new System.Drawing.Font("", 10f);
            txt_fanwei4.Location = new System.Drawing.Point(52, 14);
            txt_fanwei4.Name = "txt_fanwei4";
            txt_fanwei4.Size = new System.Drawing.Size(63, 23);
            txt_fanwei4.TabIndex = 20;
            txt_fanwei4.Text = "";
            txt_fanwei4.TextAlign = HorizontalAlignment.Center;
            // lbl_fanwei4
            lbl_fanwei4.AutoSize = true;
            lbl_fanwei4.Location = new System.Drawing.Point(7, 19);
            lbl_fanwei4.Name = "lbl_fanwei4";
            lbl_fanwei4.Size = new System.Drawing.Size(41, 12);
            lbl_fanwei4.TabIndex = 12;
            lbl_fanwei4.Text = "";
            // groupBox_bao
            groupBox_bao.Controls.Add(lbl_bao);
            groupBox_bao.Controls.Add(lbl_startD);
            groupBox_bao.Controls.Add(num_bao);
            groupBox_bao.Controls.Add(txt_startD);
            groupBox_bao.Location = new System.Drawing.Point(135, 12);
            groupBox_bao.Margin = new Padding(2);
            groupBox_bao.Name = "groupBox_bao";
            groupBox_bao.Padding = new Padding(2);
            groupBox_bao.Size = new System.Drawing.Size(91, 78);
            groupBox_bao.TabIndex = 32;
            groupBox_bao.TabStop = false;
            // lbl_bao
            lbl_bao.AutoSize = true;
            lbl_bao.Location = new System.Drawing.Point(5, 47);
            lbl_bao.Name = "lbl_bao";
            lbl_bao.Size = new System.Drawing.Size(41, 12);
            lbl_bao.TabIndex = 9;
            lbl_bao.Text = "";
            // lbl_startD
            lbl_startD.AutoSize = true;
            lbl_startD.Location = new System.Drawing.Point(5, 20);
            lbl_startD.Name = "lbl_startD";
            lbl_startD.Size = new System.Drawing.Size(41, 12);
            lbl_startD.TabIndex = 7;
            lbl_startD.Text = "";
            // num_bao
            num_bao.Font = new System.Drawing.Font("", 10f);
            num_bao.Location = new System.Drawing.Point(50, 43);
            num_bao.Name = "num_bao";
            num_bao.Size = new System.Drawing.Size(37, 23);
            num_bao.TabIndex = 10;
            num_bao.Text = "";
            num_bao.TextAlign = HorizontalAlignment.Center;
            // txt_startD
            txt_startD.Font = new System.Drawing.Font("", 10f);
            txt_startD.Location = new System.Drawing.Point(50, 16);
            txt_startD.Name = "txt_startD";
            txt_startD.Size = new System.Drawing.Size(37, 23);
            txt_startD.TabIndex = 8;
            txt_startD.Text = "";
            txt_startD.TextAlign = HorizontalAlignment.Center;
            // PinBanJinControl
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(groupBox3);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Name = "PinBanJinControl";
            Size = new System.Drawing.Size(1458, 259);
            groupBox1.ResumeLayout(false);
            groupBox_fanwei.ResumeLayout(false);
            groupBox_fanwei.PerformLayout();
            groupBox_D.ResumeLayout(false);
            groupBox_D.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox_G.ResumeLayout(false);
            groupBox_G.PerformLayout();
            groupBox_leixing.ResumeLayout(false);
            groupBox_leixing.PerformLayout();
            groupBox_fanwei2.ResumeLayout(false);
            groupBox_fanwei2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox_text.ResumeLayout(false);
            groupBox_text.PerformLayout();
            groupBox_gap.ResumeLayout(false);
            groupBox_gap.PerformLayout();
            groupBox_yuan.ResumeLayout(false);
            groupBox_yuan.PerformLayout();
            groupBox_bao.ResumeLayout(false);
            groupBox_bao.PerformLayout();
            ResumeLayout(false);
        }

    }
}
