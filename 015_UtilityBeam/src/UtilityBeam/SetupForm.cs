/*
 * Sets up a beam settings dialog and manages its hints. On load it resets the RooFingSetup cache,
 * fills the controls from BeamSettings.GeometryHelpers.Setup, and then sets tooltips. It first
 * gives fixed texts from the string table to named fields, then walks the control tree so each
 * SetupTextBox shows its own TipTxt. It also enables three controls only when RooFingSetup is
 * initialized. While the mouse moves over a ResultGrid column header, an explanation for that
 * column is shown, and HideHeaderTip clears it. A single ToolTip carries all of these hints.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Grand;
using Etable;
using System.Runtime.CompilerServices;

namespace UtilityBeam
{
    public partial class SetupForm : Form
    {
        public TabControl TabControl1;


        public TabPage TabPage1;

        public Panel Panel_lae;

        public Button Button_maogu;

        public Label Label56;

        public Label Label58;

        public ComboBox ComboBox_tong;

        public ComboBox ComboBox_kz;

        private GroupBox ZhuJinGroup;

        public Label Label17;

        public Label Label15;


        public Label Label11;

        public GroupBox GroupBox2;


        public GroupBox groupBox1;



        public Label label20;

        public Label label10;

        public Label Label55;

        public Label Label50;

        public Label label40;


        /// <summary>
        /// OnSetupLoad enables this button, Button__lae_zq and cb_JinYong only when
        /// RooFingSetup.IsInitialized is true.
        /// </summary>
        public Button Button__lae_lb;

        public Label label19;


        public Button Button__lae_zq;

        public Label Label5;

        public Label Label2;

        public Label Label1;

        public TabPage TabPage2;

        public GroupBox GroupBox4;




        public Button btn_pain;


        public Button btn_pai2;


        public Button btn_pai1;


        private Label TiaoGarvoriaLabel;



        public Label label23;




        public Label Label48;


        public Label Label47;


        public Label Label46;

        public TabPage TabPage3;

        public GroupBox GroupBox5;

        public Panel Panel4;




        public TabPage TabPage5;

        public GroupBox GroupBox7;


        private Button PaiResetButton;


        public Panel Panel5;


        public TabPage TabPage4;

        public GroupBox GroupBox6;


        public Label label14;



        private Button GuJinButton;



        public Label label9;

        public Label label18;

        public Label label13;


        public Label Label6;


        public Panel Panel6;

        public Label Label28;


        public Label Label22;

        public Label Label33;

        public Label Label34;

        public Label Label31;

        public TabPage TabPage7;

        public GroupBox GroupBox9;

        public Button button_cancel;

        public Button btn_resetsetting;

        public Button button_ok;

        public Label Label4;

        public Label Label3;

        public PictureBox PictureBox4;

        private ContextMenuStrip ColumnMenu;

        private System.Windows.Forms.Label HintLabel;


        public Label label30;

        /// <summary>
        /// Only its column headers react to the mouse. The tooltip text is chosen by comparing a
        /// header's text with string table entries, so renaming a header breaks its hint.
        /// </summary>
        private DataGridView ResultGrid;

        private DataGridViewTextBoxColumn ColumnKey;

        private DataGridViewTextBoxColumn ColumnLabel;

        private DataGridViewTextBoxColumn ColumnAmount;

        private DataGridViewTextBoxColumn ColumnRate;

        private DataGridViewTextBoxColumn ColumnTarget;

        private DataGridViewTextBoxColumn ColumnStatus;

        private TabPage ExtraTab;

        private GroupBox ExtraGroup;

        private Panel ExtraPanel;



        private Label ExtraLabel;

        private TabPage LiveTab;

        private GroupBox LiveGroup;

        internal Label LiveTitleLabel;

        private Label LiveStatusLabel;

        private Label LiveNoteLabel;

        private GroupBox MergeGroup;



        internal Label MergeLabel;


        private Panel MergePanel;

        internal Label MergeCountLabel;

        internal Label MergeRateLabel;

        internal ComboBox MergeModeCombo;

        internal Label MergeTypeLabel;


        internal MaskedTextBox MergeWidthBox;





        private GroupBox ProfitGroup;

        public Panel Panel3;


        internal Label ProfitLabel;

        public Label Label27;

        private Label ProfitTargetLabel;

        private Label ProfitValueLabel;

        public Label label32;

        private GroupBox RiskGroup;

        private Label RiskLabel;

        private Label RiskValueLabel;

        private GroupBox ReserveGroup;









        private SetupTextBox SettingBox07;








        private SetupTextBox SettingBox15;





































        private SetupTextBox GuJinExtraBox;













        private System.Windows.Forms.Label SettingLabel01;

        private System.Windows.Forms.Label SettingLabel02;

        private System.Windows.Forms.Label SettingLabel03;

        private System.Windows.Forms.TabPage ParamTab;


        internal Label ParamLabel;



        internal GroupBox ParamGroup;










        public Button button1;

        public Button button2;

        public Button button3;

        private System.Windows.Forms.Label SettingLabel04;


        public Label label49;


        public Label label51;


        public Label label52;




        public Label label53;

        private GroupBox RuleGroup;









        private TextBox LagouTipBox;




        /// <summary>
        /// Shared by AssignFieldTips, AttachTip and the grid header handler. A later SetToolTip on
        /// the same control replaces the earlier text, and Hide(this) clears a tip shown with Show
        /// on this form.
        /// </summary>
        private ToolTip hintTips = new ToolTip();

        private bool isReady = true;

        private int pendingCount;

        private int savedIndex;

        private string lastValidText = "";


        private System.ComponentModel.IContainer components = null;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SetupForm()
        {
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSetupLoad(object sender, EventArgs e)
        {
            // The cached setup is reset before ApplySetup reads the current Setup, so the controls
            // are filled after the reset rather than before it.
            RooFingSetup.ResetCachedSetup();
            ApplySetup(BeamSettings.GeometryHelpers.Setup);
            AssignFieldTips();
            // This runs after AssignFieldTips, so if any field named there is also a SetupTextBox,
            // its TipTxt replaces the fixed text.
            AttachTipsToControls(this);
            // These three enabled states are set once, at load, from the same flag.
            Button__lae_zq.Enabled = RooFingSetup.IsInitialized;
            Button__lae_lb.Enabled = RooFingSetup.IsInitialized;
            cb_JinYong.Enabled = RooFingSetup.IsInitialized;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AttachTipsToControls(Control parent)
        {
            // Recursion enters only Panel, TabControl and GroupBox. A TabControl's children are
            // TabPages, which derive from Panel, so the contents of every page are reached. A
            // container of any other type goes to AttachTip and its children are not visited.
            foreach (Control control in parent.Controls)
            {
                if (control is Panel)
                {
                    AttachTipsToControls(control);
                }
                else if (control is TabControl)
                {
                    AttachTipsToControls(control);
                }
                else if (control is GroupBox)
                {
                    AttachTipsToControls(control);
                }
                else
                {
                    // Leaf controls and containers of other types are handed to AttachTip, which
                    // ignores everything except SetupTextBox.
                    AttachTip(control);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AttachTip(Control control)
        {
            // Other control types get no tip here. Those that need one receive it from
            // AssignFieldTips.
            if (control is SetupTextBox)
            {
                SetupTextBox obj = (SetupTextBox)control;
                // The tip text comes from the control's own TipTxt property, so each SetupTextBox
                // carries its hint with it.
                hintTips.SetToolTip(obj, obj.TipTxt);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AssignFieldTips()
        {
            // The numbers are keys into StringResources.StringTable. Each named field receives one
            // fixed hint, resolved every time the form loads.
            hintTips.SetToolTip(textBox_lae_zq, StringResources.StringTable.GetString2(65346));
            hintTips.SetToolTip(textBox_lae_lb, StringResources.StringTable.GetString2(65400));
            hintTips.SetToolTip(DuanBuFanSiCheck, StringResources.StringTable.GetString2(65454));
            hintTips.SetToolTip(textBox_yanshenLen_1, StringResources.StringTable.GetString2(65470));
            hintTips.SetToolTip(textBox_yanshenLen_2, StringResources.StringTable.GetString2(65598));
            hintTips.SetToolTip(textBox_yanshenLen_n, StringResources.StringTable.GetString2(65726));
            hintTips.SetToolTip(textBox_bottom_peizhi, StringResources.StringTable.GetString2(65854));
            hintTips.SetToolTip(checkBox_L_wangou_135, StringResources.StringTable.GetString2(65872));
            hintTips.SetToolTip(textBox_diaojin_num, StringResources.StringTable.GetString2(65904));
            hintTips.SetToolTip(MergeCombo, StringResources.StringTable.GetString2(66040));
            hintTips.SetToolTip(checkBox_isHebing, StringResources.StringTable.GetString2(66066));
            hintTips.SetToolTip(MergeCheck, StringResources.StringTable.GetString2(66092));
            hintTips.SetToolTip(QtCeShiJianJunBox, StringResources.StringTable.GetString2(66124));
            hintTips.SetToolTip(QtFuShiJianJunBox, StringResources.StringTable.GetString2(66166));
            hintTips.SetToolTip(QtFuShiFangDaBox, StringResources.StringTable.GetString2(66212));
            hintTips.SetToolTip(LagouTipBox, StringResources.StringTable.GetString2(66260));
            hintTips.SetToolTip(LagouTipCheck, StringResources.StringTable.GetString2(66320));
            hintTips.SetToolTip(textBox_lagou_zhijing, StringResources.StringTable.GetString2(66362));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnResultGridMouseMove(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hitTestInfo = ResultGrid.HitTest(e.X, e.Y);
            // ColumnIndex above -1 with RowIndex equal to -1 is a column header cell. Row cells
            // and empty grid area show nothing.
            if (hitTestInfo.ColumnIndex > -1 && hitTestInfo.RowIndex == -1)
            {
                string headerText = ResultGrid.Columns[hitTestInfo.ColumnIndex].HeaderText;
                // Holds the chosen tip text despite its name. It stays empty if the header matches
                // none of the five compared texts.
                string empty = string.Empty;
                if (headerText == StringResources.StringTable.GetString2(66388))
                {
                    empty = StringResources.StringTable.GetString2(66396);
                }
                else if (headerText == StringResources.StringTable.GetString2(66424))
                {
                    empty = StringResources.StringTable.GetString2(66436);
                }
                else if (headerText == StringResources.StringTable.GetString2(66466))
                {
                    empty = StringResources.StringTable.GetString2(66476);
                }
                else if (headerText == StringResources.StringTable.GetString2(66504))
                {
                    empty = StringResources.StringTable.GetString2(66512);
                }
                else if (headerText == StringResources.StringTable.GetString2(66540))
                {
                    empty = StringResources.StringTable.GetString2(66550);
                }
                // The line count lifts the tip so it sits above the header. For example, three
                // lines give y = 95 - 45 = 50, and an empty text still splits into one element,
                // giving y = 80.
                string[] array = empty.Split('\n');
                // Show is called again on every mouse move over a header, so the tip follows the
                // pointer, with x moved 20 pixels left of it. The coordinates come from the grid's
                // mouse event but are applied to this form.
                hintTips.Show(empty, this, e.X - 20, 95 - 15 * array.Length);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HideHeaderTip(object sender, EventArgs e)
        {
            // Removes a tooltip placed with Show on this form, such as the header hint.
            hintTips.Hide(this);
        }

        /// <summary>
        /// Takes an anchorage setting apart with a pattern from the string table and builds the
        /// labE text shown in the lap boxes from two named groups. Input that does not match gives
        /// an empty string, and DataGridHelper is not called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FormatLaeKz(string input)
        {
            // The regular expression pattern comes from the string table, so the accepted format
            // and the group names used below must agree with it.
            string text = StringResources.StringTable.GetString2(66578);
            // A null input makes Regex.IsMatch throw ArgumentNullException, so callers must pass a
            // string.
            if (!Regex.IsMatch(input, text))
            {
                return string.Empty;
            }
            // The pattern is run a second time here to get the groups. Both runs use the same
            // input and pattern, so this match succeeds.
            Match match = Regex.Match(input, text);
            // Groups are looked up by name. A name that is not in the pattern yields an
            // unsuccessful group whose Value is an empty string, not an exception.
            string value = match.Groups[StringResources.StringTable.GetString2(66662)].Value;
            string value2 = match.Groups[StringResources.StringTable.GetString2(66668)].Value;
            // The two captured strings go to DataGridHelper.GetLab in this order, and its result
            // is returned unchanged.
            return DataGridHelper.GetLab(value, value2);
        }

    }
}
