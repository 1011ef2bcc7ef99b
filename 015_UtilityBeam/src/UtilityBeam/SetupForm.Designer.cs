using System.Windows.Forms;
using Snowe;
using System;
using UtilityBeam.Properties;
using BeamSettings;
using System.Runtime.CompilerServices;


namespace UtilityBeam
{
    public partial class SetupForm : Form
    {

        public MaskedTextBox textBox_zhujin_zhizuo;
        public CheckBox checkBox_iszhimaoOver5;
        public Label label_lae_kzt2;
        public Label label_lae_kzt1;
        public MaskedTextBox textBox_lae_lb;
        public MaskedTextBox textBox_lae_zq;
        public CheckBox checkBox_isTiaoGarvoriaPeiJin;
        public ComboBox comboBox_tiaoliang_type;
        public CheckBox checkBox_isLbianYanshen5;
        public MaskedTextBox textBox_yanshenLen_n;
        public MaskedTextBox textBox_yanshenLen_2;
        public MaskedTextBox textBox_yanshenLen_1;
        public CheckBox checkBox_L_wangou_135;
        private ComboBox BevelAngleCombo;
        public MaskedTextBox textBox_bottom_peizhi;
        private CheckBox AutoSwitchCheck;
        private CheckBox OptionCheck;
        public CheckBox checkBox_lagouTongGujin;
        public CheckBox cb_JinYongGuJin;
        public CheckBox checkBox_Lgujin_5d;
        public TextBox textBox_diaojin_num;
        public ComboBox comboBox_gujin_neigujunfen;
        public TextBox textBox_neigu_quzheng;
        public TextBox textBox_lagou_zhijing;
        public CheckBox checkBox_autoDajie;
        internal CheckBox ExtraOptionA;
        internal CheckBox ExtraOptionB;
        public CheckBox checkBox_isHebing;
        internal CheckBox MergeCheck;
        internal ComboBox MergeCombo;
        internal ComboBox DianTieGenShuCombo;
        internal ComboBox MergeLevelCombo;
        internal MaskedTextBox DianTieDLen2Box;
        internal MaskedTextBox MergeLimitBox;
        internal MaskedTextBox MergeStepBox;
        internal MaskedTextBox MergeOffsetBox;
        internal CheckBox MergeEnableCheck;
        private CheckBox GuJinAddDiaoGuCheck;
        private CheckBox DuanBuFanSiCheck;
        private SetupTextBox DaJieChangDuBox;
        private SetupTextBox DanMianHanChuangDuBox;
        private SetupTextBox JiaLiJinLenBox;
        private SetupTextBox SettingBox04;
        private SetupTextBox SettingBox05;
        private SetupTextBox DuiHanChangDuBox;
        private SetupTextBox CanZhaoXianYanShenBox;
        private SetupTextBox JiaLiJinTChangBox;
        private SetupTextBox SettingBox09;
        private SetupTextBox SettingBox10;
        private SetupTextBox SettingBox11;
        private SetupTextBox SettingBox12;
        private SetupTextBox SettingBox13;
        private SetupTextBox LaeFuJiaBox;
        private SetupTextBox MinLaeBox;
        private SetupTextBox SettingBox16;
        private SetupTextBox LaeJiaYeBox;
        private SetupTextBox MjWgKlLlLBox;
        private SetupTextBox MjWgXtlBox;
        private SetupTextBox MjWgKzlBox;
        private SetupTextBox MjWgWklZhongZhiZuoBox;
        private SetupTextBox MjWgWklZhiZuoBox;
        private SetupTextBox MjHeightBottomBox;
        private SetupTextBox MjSuoJinBox;
        private SetupTextBox DjSuoJinBox;
        private SetupTextBox DjMgXtlBox;
        private SetupTextBox DjMgLJzlBox;
        private SetupTextBox DjWgJzlBox;
        private SetupTextBox DjWgKlWklBox;
        private SetupTextBox DjShangPingBox;
        private SetupTextBox SettingBox31;
        private SetupTextBox SettingBox32;
        private SetupTextBox SettingBox33;
        private SetupTextBox SettingBox34;
        private SetupTextBox SettingBox35;
        private SetupTextBox SettingBox36;
        private SetupTextBox SettingBox37;
        private SetupTextBox QtCeShiJianJunBox;
        private SetupTextBox QtWgLenBox;
        private SetupTextBox QtWgAngleBox;
        private SetupTextBox QtFuShiFangDaBox;
        private SetupTextBox QtFuShiJianJunBox;
        private SetupTextBox JclMjWgJlBox;
        private SetupTextBox JclBjWgXtlBox;
        private SetupTextBox JclBjWgJclBox;
        private SetupTextBox JclBjWgCtlBox;
        private SetupTextBox JclBjWgJlBox;
        private SetupTextBox JclMjWgXtlBox;
        private SetupTextBox JclMjWgCtlBox;
        private SetupTextBox JclMjWgJclBox;
        private SetupTextBox GuJinJiaMiQuBox;
        private SetupTextBox GuJinDjJianJuBox;
        private SetupTextBox GuJinNgWidthAddBox;
        private SetupTextBox GuJinLlKouJianBox;
        private SetupTextBox GuJinZjZhuJinBox;
        private SetupTextBox MianJinTongDuanBox;
        private SetupTextBox MjHeightBox;
        private SetupTextBox DjGaoDuBox;
        private SetupTextBox GuJinWidthBox;
        private SetupTextBox GuJinLaGouLenBox;
        private SetupTextBox GuJinDanZhiLenBox;
        private SetupTextBox GuJinHeightBox;
        private SetupTextBox QtDianTieLenBox;
        private SetupTextBox QtSrLenBox;
        internal CheckBox ParamEnableCheck;
        internal ComboBox ParamCombo;
        internal CheckBox ParamBreakCheck;
        internal CheckBox ParamStepCheck;
        internal CheckBox ParamHoldCheck;
        internal CheckBox ParamResetCheck;
        internal CheckBox ParamAutoCheck;
        internal CheckBox ParamMirrorCheck;
        internal CheckBox ParamFlipCheck;
        internal CheckBox ParamLockCheck;
        private CheckBox DjZhiMaoXtCheck;
        private SetupTextBox SettingBox65;
        public MaskedTextBox textBox_jcl_yanshenLen_n;
        public MaskedTextBox textBox_jcl_yanshenLen_2;
        public MaskedTextBox textBox_jcl_yanshenLen_1;
        public CheckBox checkBox_KZL_wangou;
        public CheckBox checkBox_GuJin_TLL;
        private SetupTextBox GuJinDingCengLlJjBox;
        public CheckBox cb_JinYong;
        private SetupTextBox MjXtlMaoGuBox;
        public CheckBox ShowSetting;
        internal CheckBox AdvancedCheck;
        private CheckBox AutoCloseCheck;
        internal TextBox GuJinZdDiJiaoStrBox;
        public CheckBox checkBox_JCLgujin_5d;
        public CheckBox checkBox_GuJin_MLL;
        private TextBox MiLeGarvoriaBiLiBox;
        private CheckBox LagouTipCheck;
        public CheckBox cbox_Lagou;
        public CheckBox KLTOLLK;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplySetup(RooFingSetup a)
        {
            this.ShowSetting.Checked = global::UtilityBeam.Properties.Settings.Default.ShowSet;
            this.KLTOLLK.Checked = GeometryHelpers.Setup.CY_KLTOLLK;
            this.label_lae_kzt1.Text = a.AnchorColumnFormula;
            this.label_lae_kzt2.Text = a.AnchorBeamFormula;
            this.cb_JinYong.Checked = a.CY_JinYongLaeTable;
            this.textBox_lae_zq.Enabled = !a.CY_JinYongLaeTable;
            this.textBox_lae_lb.Enabled = !a.CY_JinYongLaeTable;
            if (!a.CY_JinYongLaeTable)
            {
                this.textBox_lae_zq.Text = a.CY_Lea_KZQZ_Str;
                this.textBox_lae_lb.Text = a.CY_Lea_KZLB_Str;
            }
            else
            {
                textBox_lae_zq.Text = FormatLaeKz(a.AnchorColumnFormula);
                textBox_lae_lb.Text = FormatLaeKz(a.AnchorBeamFormula);
            }
            this.LaeFuJiaBox.Text = a.AdditionalOffset.ToString() ??"";
            this.SettingBox16.Text = a.HaunchBendFormula;
            this.LaeJiaYeBox.Text = a.HaunchLapFormula;
            this.MinLaeBox.Text = a.CY_Min_Lae.ToString() ?? "";
            this.DaJieChangDuBox.Text = a.CY_DaJieChangDu;
            this.DanMianHanChuangDuBox.Text = a.CY_DanMianHanChuangDu;
            this.SettingBox04.Text = a.CY_ShuangMianHanChuangDu;
            this.DuiHanChangDuBox.Text = a.CY_DuiHanChangDu;
            this.SettingBox05.Text = a.CY_TaoTongJieTou;
            this.JiaLiJinLenBox.Text = a.CY_JiaLiJinLen;
            this.JiaLiJinTChangBox.Text = a.CY_JiaLiJin_TChang;
            this.CanZhaoXianYanShenBox.Text = a.CY_CanZhaoXianYanShen;
            this.DuanBuFanSiCheck.Checked = a.CY_DuanBuFanSi;
            this.SettingBox12.Text = a.CY_135WGLen;
            this.SettingBox13.Text = a.CY_180WGLen;
            this.checkBox_iszhimaoOver5.Checked = a.CY_ZhiMaoOver;
            this.MianJinTongDuanBox.Text = a.CY_MianJinTongDuan;
            this.textBox_zhujin_zhizuo.Text = a.CY_ZhiZuoLen.ToString() ?? "";
            this.SettingBox10.Text = a.CY_ZhiZuoBaoHuCeng1 ?? "";
            this.SettingBox09.Text = a.CY_ZhiZuoBaoHuCeng2 ?? "";
            this.SettingBox11.Text = a.CY_XTLBaoHuCeng.ToString() ?? "";
            this.MjXtlMaoGuBox.Text = a.AnchorageFormula;
            this.MjWgKlLlLBox.Text = a.TopBarBendFormula;
            this.MjWgWklZhiZuoBox.Text = a.TopBarStraightBendFormula;
            this.MjWgWklZhongZhiZuoBox.Text = a.MJ_WG_WKL_ZhongZhiZuo;
            this.MjWgKzlBox.Text = a.TopBarSupportFormula;
            this.MjWgXtlBox.Text = a.TopBarSideFormula;
            this.MjHeightBox.Text = a.MJ_0_Height;
            this.MjHeightBottomBox.Text =a.MJ_0_Height_Bottom.ToString() ?? "";
            this.MjSuoJinBox.Text = a.ContractionAllowance.ToString() ?? "";
            this.comboBox_tiaoliang_type.Text = a.MJ_XTL_Type.ToString() ??"" ;
            this.checkBox_isTiaoGarvoriaPeiJin.Checked = a.XtlMatched;
            this.checkBox_isLbianYanshen5.Checked = a.MJ_ZhiZuoYanShen;
            Action <string,MaskedTextBox> maskedTextBoxAction= (s, b) =>
            {
                
                b.Text = s;
                
            };
            maskedTextBoxAction(a.MJ_YanShen1, this.textBox_yanshenLen_1);
            maskedTextBoxAction(a.MJ_YanShen2, this.textBox_yanshenLen_2);
            maskedTextBoxAction(a.MJ_YanShenN, this.textBox_yanshenLen_n);
            this.checkBox_L_wangou_135.Checked = a.BottomBar135Hook;
            this.checkBox_KZL_wangou.Checked = a.BottomSupportOuterFlag;
            this.DjWgKlWklBox.Text = a.BottomBarBendFormula;
            this.DjWgJzlBox.Text = a.BottomBarMidFormula;
            this.DjSuoJinBox.Text = a.ZoomStep.ToString() ?? "";
            this.DjZhiMaoXtCheck.Checked = a.VerticalLineEnabled;
            this.DjMgLJzlBox.Text = a.BottomAnchorFormula;
            this.DjMgXtlBox.Text = a.BottomAnchorSideFormula;
            this.textBox_bottom_peizhi.Text = a.ConfigurationText;
            this.DjShangPingBox.Text = a.DJ_ShangPing;
            this.DjGaoDuBox.Text = a.BottomHeightFormula;
            this.BevelAngleCombo.SelectedIndex = a.AngleMode - 1;

            this.SettingBox31.Text = a.SideBarBendFormula;
            this.SettingBox33.Text = a.SideAnchorFormula;
            this.SettingBox32.Text = a.SideAnchorNFormula;
            this.SettingBox37.Text = a.WaistLapFormulaG;
            this.SettingBox34.Text = a.WaistLapFormulaN;
            this.SettingBox36.Text = a.ReferenceHeight.ToString() ?? "";
            this.SettingBox65.Text = a.WaistTableCode;
            this.SettingBox35.Text = a.WaistCoverThickness.ToString() ?? "";
            this.OptionCheck.Checked = a.SideMin600Flag;
            this.AutoSwitchCheck.Checked = a.WaistTableDisabled;
            this.checkBox_GuJin_MLL.Checked  = a.GJ_MiLeGarvoria;
            this.MiLeGarvoriaBiLiBox.Text = a.GJ_MiLeGarvoriaBiLi;
            this.GuJinWidthBox.Text = a.GJ_Width;
            this.GuJinHeightBox.Text = a.GJ_Height;
            this.GuJinDanZhiLenBox.Text = a.GJ_DanZhiLen;
            this.GuJinLaGouLenBox.Text = a.GJ_LaGouLen;
            this.GuJinLlKouJianBox.Text = a.GJ_LL_KouJian.ToString() ??"";
            this.GuJinZjZhuJinBox.Text = a.MainStepSize.ToString() ?? "";
            this.comboBox_gujin_neigujunfen.SelectedIndex = a.InnerBoneDivision - 1;
            if (a.GJ_NG_QuZhengMoShu != null)
                textBox_neigu_quzheng.Text = String.Join(" ", a.GJ_NG_QuZhengMoShu);
            else
            {
                textBox_neigu_quzheng.Text = "";
            }

            this.GuJinNgWidthAddBox.Text = a.GJ_NG_WidthAdd.ToString() ?? "";
            this.textBox_lagou_zhijing.Text = a.HookStraightRebarList;
            this.GuJinDjJianJuBox.Text =a.RebarSpacing.ToString() ?? "";
            this.GuJinJiaMiQuBox.Text = a.RebarDenseZone;
            this.cbox_Lagou.Checked = a.GJ_UseZhi;
            this.checkBox_autoDajie.Checked = a.GJ_AutoDaJie;
            this.checkBox_lagouTongGujin.Checked = a.LaGouTongGuJin;
            this.checkBox_Lgujin_5d.Checked = a.FiveDimensionFlagEnabled;
            this.checkBox_JCLgujin_5d.Checked = a.FiveDimensionCheckEnabled;
            this.cb_JinYongGuJin.Checked = a.GJ_JinYong;
            this.textBox_diaojin_num.Text = a.GJ_DiaoJin_Num;
            this.AutoCloseCheck.Checked = a.GJ_AddDiaoJin;
            this.GuJinAddDiaoGuCheck.Checked = a.GJ_AddDiaoGu;
            this.AdvancedCheck.Checked = a.AutoBottomAngle;
            this.GuJinZdDiJiaoStrBox.Text = a.AutoBottomAngleText;
            this.checkBox_GuJin_TLL.Checked = a.GJ_DingCengLL;
            this.GuJinDingCengLlJjBox.Text = a.GJ_DingCengLL_JJ.ToString() ?? "";
            FillBeamRows(a.YuanCaiChangDu);
            this.JclMjWgJlBox.Text = a.MjHookSpacing;
            this.JclMjWgJclBox.Text = a.MjHookCount;
            this.JclMjWgCtlBox.Text = a.MjHookTopLength;
            this.JclMjWgXtlBox.Text = a.MjHookBottomLength;
            this.JclBjWgJlBox.Text = a.BjHookSpacing;
            this.JclBjWgJclBox.Text = a.BjHookCount;
            this.JclBjWgCtlBox.Text = a.BjHookTopLength;
            this.JclBjWgXtlBox.Text = a.BjHookBottomLength;
            this.ExtraOptionB.Checked = a.IsStraightHook;
            this.ExtraOptionA.Checked = a.Jcl_IsDiPing;
            maskedTextBoxAction(a.DJ_YanShen1, this.textBox_jcl_yanshenLen_1);
            maskedTextBoxAction(a.DJ_YanShen2, this.textBox_jcl_yanshenLen_2);
            maskedTextBoxAction(a.DJ_YanShenN, this.textBox_jcl_yanshenLen_n);
            this.MergeCombo.SelectedIndex = a.QT_BookShuXu;
            this.checkBox_isHebing.Checked = a.QT_IsHebing;
            this.MergeCheck.Checked = a.QT_BookMianJin_AnPai;
            this.QtCeShiJianJunBox.Text = a.QT_CeShiJianJun.ToString() ??"";
            this.QtFuShiJianJunBox.Text = a.QT_FuShiJianJun.ToString()??"";
            this.QtFuShiFangDaBox.Text = a.QT_FuShiFangDa.ToString() ?? "";
            this.QtWgAngleBox.Text = a.QT_WG_Angle.ToString() ?? "";
            this.QtWgLenBox.Text = a.QT_WG_Len ?? "";
            this.QtSrLenBox.Text = a.QT_SR_Len;
            this.LagouTipCheck.Checked = a.SideRebarStart;
            this.MergeEnableCheck.Checked = a.QT_IsCalDiantie;
            this.MergeOffsetBox.Text = a.QT_DianTie_SLen1.ToString() ?? "";
            this.MergeStepBox.Text = a.QT_DianTie_SLen2.ToString() ?? "";
            this.MergeLimitBox.Text = a.QT_DianTie_DLen1.ToString() ?? "";
            this.DianTieDLen2Box.Text = a.QT_DianTie_DLen2.ToString() ?? "";
            this.MergeLevelCombo.SelectedItem = a.QT_DianTie_GuiGe;
            this.QtDianTieLenBox.Text = a.QT_DianTie_Len;
            this.DianTieGenShuCombo.SelectedIndex = a.QT_DianTie_GenShu;


            this.ParamLockCheck.Checked = a.JzbzEnabled;
            this.ParamFlipCheck.Checked = a.SizeCheck;
            this.ParamMirrorCheck.Checked = a.ZzywEnabled;
            this.ParamAutoCheck.Checked = a.XbywEnabled;
            this.ParamResetCheck.Checked = a.SzywEnabled;
            this.ParamHoldCheck.Checked = a.DjwzEnabled;
            this.ParamStepCheck.Checked = a.DjbzEnabled;
            this.ParamBreakCheck.Checked = a.ZxhEnabled;
            this.ParamEnableCheck.Checked = a.KqyyEnabled;
            this.ParamCombo.SelectedIndex = a.LevelIndex;

        }

        /// <summary>
        /// The lost designer part, written from how the code uses each control: every field is
        /// created once, grouped on the pages as ApplySetup and SaveSetup group the settings. Texts
        /// that exist nowhere stand as the control's name.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TabControl1 = new TabControl();
            this.TabPage1 = new TabPage();
            this.ZhuJinGroup = new GroupBox();
            this.Panel_lae = new Panel();
            this.Label56 = new Label();
            this.ComboBox_kz = new ComboBox();
            this.Label58 = new Label();
            this.ComboBox_tong = new ComboBox();
            this.Button_maogu = new Button();
            this.cb_JinYong = new CheckBox();
            this.KLTOLLK = new CheckBox();
            this.Label17 = new Label();
            this.label_lae_kzt1 = new Label();
            this.textBox_lae_zq = new MaskedTextBox();
            this.Button__lae_zq = new Button();
            this.Label15 = new Label();
            this.label_lae_kzt2 = new Label();
            this.textBox_lae_lb = new MaskedTextBox();
            this.Button__lae_lb = new Button();
            this.Label11 = new Label();
            this.LaeFuJiaBox = new SetupTextBox();
            this.SettingBox16 = new SetupTextBox();
            this.LaeJiaYeBox = new SetupTextBox();
            this.MinLaeBox = new SetupTextBox();
            this.GroupBox2 = new GroupBox();
            this.label20 = new Label();
            this.DaJieChangDuBox = new SetupTextBox();
            this.DanMianHanChuangDuBox = new SetupTextBox();
            this.SettingBox04 = new SetupTextBox();
            this.label10 = new Label();
            this.DuiHanChangDuBox = new SetupTextBox();
            this.SettingBox05 = new SetupTextBox();
            this.Label55 = new Label();
            this.JiaLiJinLenBox = new SetupTextBox();
            this.JiaLiJinTChangBox = new SetupTextBox();
            this.Label50 = new Label();
            this.CanZhaoXianYanShenBox = new SetupTextBox();
            this.label40 = new Label();
            this.groupBox1 = new GroupBox();
            this.DuanBuFanSiCheck = new CheckBox();
            this.label19 = new Label();
            this.SettingBox12 = new SetupTextBox();
            this.SettingBox13 = new SetupTextBox();
            this.checkBox_iszhimaoOver5 = new CheckBox();
            this.Label5 = new Label();
            this.MianJinTongDuanBox = new SetupTextBox();
            this.textBox_zhujin_zhizuo = new MaskedTextBox();
            this.Label2 = new Label();
            this.SettingBox10 = new SetupTextBox();
            this.SettingBox09 = new SetupTextBox();
            this.Label1 = new Label();
            this.SettingBox11 = new SetupTextBox();
            this.TabPage2 = new TabPage();
            this.GroupBox4 = new GroupBox();
            this.TiaoGarvoriaLabel = new Label();
            this.comboBox_tiaoliang_type = new ComboBox();
            this.checkBox_isTiaoGarvoriaPeiJin = new CheckBox();
            this.checkBox_isLbianYanshen5 = new CheckBox();
            this.label23 = new Label();
            this.MjXtlMaoGuBox = new SetupTextBox();
            this.MjWgKlLlLBox = new SetupTextBox();
            this.MjWgWklZhiZuoBox = new SetupTextBox();
            this.MjWgWklZhongZhiZuoBox = new SetupTextBox();
            this.MjWgKzlBox = new SetupTextBox();
            this.MjWgXtlBox = new SetupTextBox();
            this.MjHeightBox = new SetupTextBox();
            this.MjHeightBottomBox = new SetupTextBox();
            this.MjSuoJinBox = new SetupTextBox();
            this.Label48 = new Label();
            this.textBox_yanshenLen_1 = new MaskedTextBox();
            this.btn_pai1 = new Button();
            this.Label47 = new Label();
            this.textBox_yanshenLen_2 = new MaskedTextBox();
            this.btn_pai2 = new Button();
            this.Label46 = new Label();
            this.textBox_yanshenLen_n = new MaskedTextBox();
            this.btn_pain = new Button();
            this.TabPage3 = new TabPage();
            this.GroupBox5 = new GroupBox();
            this.checkBox_L_wangou_135 = new CheckBox();
            this.checkBox_KZL_wangou = new CheckBox();
            this.DjZhiMaoXtCheck = new CheckBox();
            this.DjWgKlWklBox = new SetupTextBox();
            this.DjWgJzlBox = new SetupTextBox();
            this.DjSuoJinBox = new SetupTextBox();
            this.DjMgLJzlBox = new SetupTextBox();
            this.DjMgXtlBox = new SetupTextBox();
            this.Panel4 = new Panel();
            this.textBox_bottom_peizhi = new MaskedTextBox();
            this.DjShangPingBox = new SetupTextBox();
            this.DjGaoDuBox = new SetupTextBox();
            this.BevelAngleCombo = new ComboBox();
            this.TabPage4 = new TabPage();
            this.GroupBox6 = new GroupBox();
            this.label14 = new Label();
            this.checkBox_GuJin_MLL = new CheckBox();
            this.MiLeGarvoriaBiLiBox = new TextBox();
            this.label9 = new Label();
            this.GuJinWidthBox = new SetupTextBox();
            this.GuJinHeightBox = new SetupTextBox();
            this.GuJinDanZhiLenBox = new SetupTextBox();
            this.GuJinLaGouLenBox = new SetupTextBox();
            this.label18 = new Label();
            this.GuJinLlKouJianBox = new SetupTextBox();
            this.GuJinZjZhuJinBox = new SetupTextBox();
            this.comboBox_gujin_neigujunfen = new ComboBox();
            this.textBox_neigu_quzheng = new TextBox();
            this.GuJinNgWidthAddBox = new SetupTextBox();
            this.label13 = new Label();
            this.textBox_lagou_zhijing = new TextBox();
            this.GuJinDjJianJuBox = new SetupTextBox();
            this.GuJinJiaMiQuBox = new SetupTextBox();
            this.cbox_Lagou = new CheckBox();
            this.checkBox_autoDajie = new CheckBox();
            this.checkBox_lagouTongGujin = new CheckBox();
            this.checkBox_Lgujin_5d = new CheckBox();
            this.checkBox_JCLgujin_5d = new CheckBox();
            this.cb_JinYongGuJin = new CheckBox();
            this.Label6 = new Label();
            this.GuJinButton = new Button();
            this.Panel6 = new Panel();
            this.Label28 = new Label();
            this.textBox_diaojin_num = new TextBox();
            this.AutoCloseCheck = new CheckBox();
            this.GuJinAddDiaoGuCheck = new CheckBox();
            this.Label22 = new Label();
            this.AdvancedCheck = new CheckBox();
            this.GuJinZdDiJiaoStrBox = new TextBox();
            this.Label33 = new Label();
            this.checkBox_GuJin_TLL = new CheckBox();
            this.GuJinDingCengLlJjBox = new SetupTextBox();
            this.Label34 = new Label();
            this.Label31 = new Label();
            this.TabPage5 = new TabPage();
            this.GroupBox7 = new GroupBox();
            this.SettingBox31 = new SetupTextBox();
            this.SettingBox33 = new SetupTextBox();
            this.SettingBox32 = new SetupTextBox();
            this.SettingBox37 = new SetupTextBox();
            this.SettingBox34 = new SetupTextBox();
            this.SettingBox36 = new SetupTextBox();
            this.SettingBox65 = new SetupTextBox();
            this.SettingBox35 = new SetupTextBox();
            this.OptionCheck = new CheckBox();
            this.AutoSwitchCheck = new CheckBox();
            this.Panel5 = new Panel();
            this.PaiResetButton = new Button();
            this.TabPage7 = new TabPage();
            this.GroupBox9 = new GroupBox();
            this.Label4 = new Label();
            this.Label3 = new Label();
            this.PictureBox4 = new PictureBox();
            this.HintLabel = new Label();
            this.label30 = new Label();
            this.ResultGrid = new DataGridView();
            this.ExtraTab = new TabPage();
            this.ExtraGroup = new GroupBox();
            this.ExtraLabel = new Label();
            this.JclMjWgJlBox = new SetupTextBox();
            this.JclMjWgJclBox = new SetupTextBox();
            this.JclMjWgCtlBox = new SetupTextBox();
            this.JclMjWgXtlBox = new SetupTextBox();
            this.JclBjWgJlBox = new SetupTextBox();
            this.JclBjWgJclBox = new SetupTextBox();
            this.JclBjWgCtlBox = new SetupTextBox();
            this.JclBjWgXtlBox = new SetupTextBox();
            this.ExtraOptionB = new CheckBox();
            this.ExtraOptionA = new CheckBox();
            this.ExtraPanel = new Panel();
            this.textBox_jcl_yanshenLen_1 = new MaskedTextBox();
            this.button1 = new Button();
            this.textBox_jcl_yanshenLen_2 = new MaskedTextBox();
            this.button2 = new Button();
            this.textBox_jcl_yanshenLen_n = new MaskedTextBox();
            this.button3 = new Button();
            this.LiveTab = new TabPage();
            this.LiveGroup = new GroupBox();
            this.LiveTitleLabel = new Label();
            this.MergeCombo = new ComboBox();
            this.checkBox_isHebing = new CheckBox();
            this.MergeCheck = new CheckBox();
            this.LiveStatusLabel = new Label();
            this.QtCeShiJianJunBox = new SetupTextBox();
            this.QtFuShiJianJunBox = new SetupTextBox();
            this.QtFuShiFangDaBox = new SetupTextBox();
            this.LiveNoteLabel = new Label();
            this.QtWgAngleBox = new SetupTextBox();
            this.QtWgLenBox = new SetupTextBox();
            this.QtSrLenBox = new SetupTextBox();
            this.LagouTipCheck = new CheckBox();
            this.LagouTipBox = new TextBox();
            this.MergeGroup = new GroupBox();
            this.MergeLabel = new Label();
            this.MergeEnableCheck = new CheckBox();
            this.MergeOffsetBox = new MaskedTextBox();
            this.MergeStepBox = new MaskedTextBox();
            this.MergeLimitBox = new MaskedTextBox();
            this.DianTieDLen2Box = new MaskedTextBox();
            this.MergeLevelCombo = new ComboBox();
            this.QtDianTieLenBox = new SetupTextBox();
            this.DianTieGenShuCombo = new ComboBox();
            this.MergePanel = new Panel();
            this.MergeCountLabel = new Label();
            this.MergeRateLabel = new Label();
            this.MergeTypeLabel = new Label();
            this.MergeModeCombo = new ComboBox();
            this.MergeWidthBox = new MaskedTextBox();
            this.ProfitGroup = new GroupBox();
            this.Panel3 = new Panel();
            this.ProfitLabel = new Label();
            this.Label27 = new Label();
            this.ProfitTargetLabel = new Label();
            this.ProfitValueLabel = new Label();
            this.label32 = new Label();
            this.RiskGroup = new GroupBox();
            this.RiskLabel = new Label();
            this.RiskValueLabel = new Label();
            this.ReserveGroup = new GroupBox();
            this.SettingLabel01 = new Label();
            this.SettingBox07 = new SetupTextBox();
            this.SettingLabel02 = new Label();
            this.SettingBox15 = new SetupTextBox();
            this.SettingLabel03 = new Label();
            this.GuJinExtraBox = new SetupTextBox();
            this.ParamTab = new TabPage();
            this.ParamGroup = new GroupBox();
            this.ParamLabel = new Label();
            this.ParamLockCheck = new CheckBox();
            this.ParamFlipCheck = new CheckBox();
            this.ParamMirrorCheck = new CheckBox();
            this.ParamAutoCheck = new CheckBox();
            this.ParamResetCheck = new CheckBox();
            this.ParamHoldCheck = new CheckBox();
            this.ParamStepCheck = new CheckBox();
            this.ParamBreakCheck = new CheckBox();
            this.ParamEnableCheck = new CheckBox();
            this.SettingLabel04 = new Label();
            this.ParamCombo = new ComboBox();
            this.RuleGroup = new GroupBox();
            this.label49 = new Label();
            this.label51 = new Label();
            this.label52 = new Label();
            this.label53 = new Label();
            this.ShowSetting = new CheckBox();
            this.button_ok = new Button();
            this.btn_resetsetting = new Button();
            this.button_cancel = new Button();
            this.ColumnMenu = new ContextMenuStrip(this.components);
            this.ColumnKey = new DataGridViewTextBoxColumn();
            this.ColumnLabel = new DataGridViewTextBoxColumn();
            this.ColumnAmount = new DataGridViewTextBoxColumn();
            this.ColumnRate = new DataGridViewTextBoxColumn();
            this.ColumnTarget = new DataGridViewTextBoxColumn();
            this.ColumnStatus = new DataGridViewTextBoxColumn();
            this.TabControl1.SuspendLayout();
            this.TabPage1.SuspendLayout();
            this.ZhuJinGroup.SuspendLayout();
            this.Panel_lae.SuspendLayout();
            this.GroupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.TabPage2.SuspendLayout();
            this.GroupBox4.SuspendLayout();
            this.TabPage3.SuspendLayout();
            this.GroupBox5.SuspendLayout();
            this.Panel4.SuspendLayout();
            this.TabPage4.SuspendLayout();
            this.GroupBox6.SuspendLayout();
            this.Panel6.SuspendLayout();
            this.TabPage5.SuspendLayout();
            this.GroupBox7.SuspendLayout();
            this.Panel5.SuspendLayout();
            this.TabPage7.SuspendLayout();
            this.GroupBox9.SuspendLayout();
            this.ExtraTab.SuspendLayout();
            this.ExtraGroup.SuspendLayout();
            this.ExtraPanel.SuspendLayout();
            this.LiveTab.SuspendLayout();
            this.LiveGroup.SuspendLayout();
            this.MergeGroup.SuspendLayout();
            this.MergePanel.SuspendLayout();
            this.ProfitGroup.SuspendLayout();
            this.Panel3.SuspendLayout();
            this.RiskGroup.SuspendLayout();
            this.ReserveGroup.SuspendLayout();
            this.ParamTab.SuspendLayout();
            this.ParamGroup.SuspendLayout();
            this.RuleGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ResultGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox4)).BeginInit();
            this.SuspendLayout();
            // TabPage1
            // ZhuJinGroup
            // Panel_lae
            // Label56
            this.Label56.Location = new System.Drawing.Point(10, 6);
            this.Label56.Size = new System.Drawing.Size(220, 20);
            this.Label56.Name = "Label56";
            this.Label56.TabIndex = 0;
            this.Label56.Text = "Label56";
            // ComboBox_kz
            this.ComboBox_kz.Location = new System.Drawing.Point(250, 6);
            this.ComboBox_kz.Size = new System.Drawing.Size(150, 21);
            this.ComboBox_kz.Name = "ComboBox_kz";
            this.ComboBox_kz.TabIndex = 1;
            this.ComboBox_kz.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ComboBox_kz.Items.AddRange(new object[] { "I", "II", "III", "IV" });
            // Label58
            this.Label58.Location = new System.Drawing.Point(490, 6);
            this.Label58.Size = new System.Drawing.Size(220, 20);
            this.Label58.Name = "Label58";
            this.Label58.TabIndex = 2;
            this.Label58.Text = "Label58";
            // ComboBox_tong
            this.ComboBox_tong.Location = new System.Drawing.Point(10, 33);
            this.ComboBox_tong.Size = new System.Drawing.Size(150, 21);
            this.ComboBox_tong.Name = "ComboBox_tong";
            this.ComboBox_tong.TabIndex = 3;
            this.ComboBox_tong.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ComboBox_tong.Items.AddRange(new object[] { "C20", "C25", "C30", "C35", "C40", "C45", "C50", "C55", "C60" });
            // Button_maogu
            this.Button_maogu.Location = new System.Drawing.Point(250, 33);
            this.Button_maogu.Size = new System.Drawing.Size(100, 24);
            this.Button_maogu.Name = "Button_maogu";
            this.Button_maogu.TabIndex = 4;
            this.Button_maogu.Text = "Button_maogu";
            this.Button_maogu.Click += new EventHandler(this.ApplySelection);
            this.Panel_lae.Location = new System.Drawing.Point(10, 20);
            this.Panel_lae.Size = new System.Drawing.Size(720, 69);
            this.Panel_lae.BorderStyle = BorderStyle.FixedSingle;
            this.Panel_lae.Visible = false;
            // cb_JinYong
            this.cb_JinYong.Location = new System.Drawing.Point(10, 20);
            this.cb_JinYong.Size = new System.Drawing.Size(220, 24);
            this.cb_JinYong.Name = "cb_JinYong";
            this.cb_JinYong.TabIndex = 5;
            this.cb_JinYong.Text = "cb_JinYong";
            this.cb_JinYong.CheckedChanged += new EventHandler(this.ToggleLapFields);
            // KLTOLLK
            this.KLTOLLK.Location = new System.Drawing.Point(250, 20);
            this.KLTOLLK.Size = new System.Drawing.Size(220, 24);
            this.KLTOLLK.Name = "KLTOLLK";
            this.KLTOLLK.TabIndex = 6;
            this.KLTOLLK.Text = "KLTOLLK";
            // Label17
            this.Label17.Location = new System.Drawing.Point(490, 20);
            this.Label17.Size = new System.Drawing.Size(220, 20);
            this.Label17.Name = "Label17";
            this.Label17.TabIndex = 7;
            this.Label17.Text = "Label17";
            // label_lae_kzt1
            this.label_lae_kzt1.Location = new System.Drawing.Point(10, 50);
            this.label_lae_kzt1.Size = new System.Drawing.Size(220, 20);
            this.label_lae_kzt1.Name = "label_lae_kzt1";
            this.label_lae_kzt1.TabIndex = 8;
            this.label_lae_kzt1.Text = "label_lae_kzt1";
            // textBox_lae_zq
            this.textBox_lae_zq.Location = new System.Drawing.Point(250, 50);
            this.textBox_lae_zq.Size = new System.Drawing.Size(220, 21);
            this.textBox_lae_zq.Name = "textBox_lae_zq";
            this.textBox_lae_zq.TabIndex = 9;
            // Button__lae_zq
            this.Button__lae_zq.Location = new System.Drawing.Point(490, 50);
            this.Button__lae_zq.Size = new System.Drawing.Size(100, 24);
            this.Button__lae_zq.Name = "Button__lae_zq";
            this.Button__lae_zq.TabIndex = 10;
            this.Button__lae_zq.Text = "Button__lae_zq";
            this.Button__lae_zq.Click += new EventHandler(this.ShowLapZqPanel);
            // Label15
            this.Label15.Location = new System.Drawing.Point(10, 80);
            this.Label15.Size = new System.Drawing.Size(220, 20);
            this.Label15.Name = "Label15";
            this.Label15.TabIndex = 11;
            this.Label15.Text = "Label15";
            // label_lae_kzt2
            this.label_lae_kzt2.Location = new System.Drawing.Point(250, 80);
            this.label_lae_kzt2.Size = new System.Drawing.Size(220, 20);
            this.label_lae_kzt2.Name = "label_lae_kzt2";
            this.label_lae_kzt2.TabIndex = 12;
            this.label_lae_kzt2.Text = "label_lae_kzt2";
            // textBox_lae_lb
            this.textBox_lae_lb.Location = new System.Drawing.Point(490, 80);
            this.textBox_lae_lb.Size = new System.Drawing.Size(220, 21);
            this.textBox_lae_lb.Name = "textBox_lae_lb";
            this.textBox_lae_lb.TabIndex = 13;
            // Button__lae_lb
            this.Button__lae_lb.Location = new System.Drawing.Point(10, 107);
            this.Button__lae_lb.Size = new System.Drawing.Size(100, 24);
            this.Button__lae_lb.Name = "Button__lae_lb";
            this.Button__lae_lb.TabIndex = 14;
            this.Button__lae_lb.Text = "Button__lae_lb";
            this.Button__lae_lb.Click += new EventHandler(this.ShowLapLbPanel);
            // Label11
            this.Label11.Location = new System.Drawing.Point(250, 107);
            this.Label11.Size = new System.Drawing.Size(220, 20);
            this.Label11.Name = "Label11";
            this.Label11.TabIndex = 15;
            this.Label11.Text = "Label11";
            // LaeFuJiaBox
            this.LaeFuJiaBox.Location = new System.Drawing.Point(490, 107);
            this.LaeFuJiaBox.Size = new System.Drawing.Size(220, 21);
            this.LaeFuJiaBox.Name = "LaeFuJiaBox";
            this.LaeFuJiaBox.TabIndex = 16;
            // SettingBox16
            this.SettingBox16.Location = new System.Drawing.Point(10, 137);
            this.SettingBox16.Size = new System.Drawing.Size(220, 21);
            this.SettingBox16.Name = "SettingBox16";
            this.SettingBox16.TabIndex = 17;
            // LaeJiaYeBox
            this.LaeJiaYeBox.Location = new System.Drawing.Point(250, 137);
            this.LaeJiaYeBox.Size = new System.Drawing.Size(220, 21);
            this.LaeJiaYeBox.Name = "LaeJiaYeBox";
            this.LaeJiaYeBox.TabIndex = 18;
            // MinLaeBox
            this.MinLaeBox.Location = new System.Drawing.Point(490, 137);
            this.MinLaeBox.Size = new System.Drawing.Size(220, 21);
            this.MinLaeBox.Name = "MinLaeBox";
            this.MinLaeBox.TabIndex = 19;
            this.ZhuJinGroup.Location = new System.Drawing.Point(6, 6);
            this.ZhuJinGroup.Size = new System.Drawing.Size(730, 168);
            this.ZhuJinGroup.Name = "ZhuJinGroup";
            this.ZhuJinGroup.TabIndex = 20;
            this.ZhuJinGroup.Text = "ZhuJinGroup";
            this.ZhuJinGroup.Controls.Add(this.Panel_lae);
            this.ZhuJinGroup.Controls.Add(this.cb_JinYong);
            this.ZhuJinGroup.Controls.Add(this.KLTOLLK);
            this.ZhuJinGroup.Controls.Add(this.Label17);
            this.ZhuJinGroup.Controls.Add(this.label_lae_kzt1);
            this.ZhuJinGroup.Controls.Add(this.textBox_lae_zq);
            this.ZhuJinGroup.Controls.Add(this.Button__lae_zq);
            this.ZhuJinGroup.Controls.Add(this.Label15);
            this.ZhuJinGroup.Controls.Add(this.label_lae_kzt2);
            this.ZhuJinGroup.Controls.Add(this.textBox_lae_lb);
            this.ZhuJinGroup.Controls.Add(this.Button__lae_lb);
            this.ZhuJinGroup.Controls.Add(this.Label11);
            this.ZhuJinGroup.Controls.Add(this.LaeFuJiaBox);
            this.ZhuJinGroup.Controls.Add(this.SettingBox16);
            this.ZhuJinGroup.Controls.Add(this.LaeJiaYeBox);
            this.ZhuJinGroup.Controls.Add(this.MinLaeBox);
            // GroupBox2
            // label20
            this.label20.Location = new System.Drawing.Point(10, 20);
            this.label20.Size = new System.Drawing.Size(220, 20);
            this.label20.Name = "label20";
            this.label20.TabIndex = 21;
            this.label20.Text = "label20";
            // DaJieChangDuBox
            this.DaJieChangDuBox.Location = new System.Drawing.Point(250, 20);
            this.DaJieChangDuBox.Size = new System.Drawing.Size(220, 21);
            this.DaJieChangDuBox.Name = "DaJieChangDuBox";
            this.DaJieChangDuBox.TabIndex = 22;
            // DanMianHanChuangDuBox
            this.DanMianHanChuangDuBox.Location = new System.Drawing.Point(490, 20);
            this.DanMianHanChuangDuBox.Size = new System.Drawing.Size(220, 21);
            this.DanMianHanChuangDuBox.Name = "DanMianHanChuangDuBox";
            this.DanMianHanChuangDuBox.TabIndex = 23;
            // SettingBox04
            this.SettingBox04.Location = new System.Drawing.Point(10, 47);
            this.SettingBox04.Size = new System.Drawing.Size(220, 21);
            this.SettingBox04.Name = "SettingBox04";
            this.SettingBox04.TabIndex = 24;
            // label10
            this.label10.Location = new System.Drawing.Point(250, 47);
            this.label10.Size = new System.Drawing.Size(220, 20);
            this.label10.Name = "label10";
            this.label10.TabIndex = 25;
            this.label10.Text = "label10";
            // DuiHanChangDuBox
            this.DuiHanChangDuBox.Location = new System.Drawing.Point(490, 47);
            this.DuiHanChangDuBox.Size = new System.Drawing.Size(220, 21);
            this.DuiHanChangDuBox.Name = "DuiHanChangDuBox";
            this.DuiHanChangDuBox.TabIndex = 26;
            // SettingBox05
            this.SettingBox05.Location = new System.Drawing.Point(10, 74);
            this.SettingBox05.Size = new System.Drawing.Size(220, 21);
            this.SettingBox05.Name = "SettingBox05";
            this.SettingBox05.TabIndex = 27;
            // Label55
            this.Label55.Location = new System.Drawing.Point(250, 74);
            this.Label55.Size = new System.Drawing.Size(220, 20);
            this.Label55.Name = "Label55";
            this.Label55.TabIndex = 28;
            this.Label55.Text = "Label55";
            // JiaLiJinLenBox
            this.JiaLiJinLenBox.Location = new System.Drawing.Point(490, 74);
            this.JiaLiJinLenBox.Size = new System.Drawing.Size(220, 21);
            this.JiaLiJinLenBox.Name = "JiaLiJinLenBox";
            this.JiaLiJinLenBox.TabIndex = 29;
            // JiaLiJinTChangBox
            this.JiaLiJinTChangBox.Location = new System.Drawing.Point(10, 101);
            this.JiaLiJinTChangBox.Size = new System.Drawing.Size(220, 21);
            this.JiaLiJinTChangBox.Name = "JiaLiJinTChangBox";
            this.JiaLiJinTChangBox.TabIndex = 30;
            // Label50
            this.Label50.Location = new System.Drawing.Point(250, 101);
            this.Label50.Size = new System.Drawing.Size(220, 20);
            this.Label50.Name = "Label50";
            this.Label50.TabIndex = 31;
            this.Label50.Text = "Label50";
            // CanZhaoXianYanShenBox
            this.CanZhaoXianYanShenBox.Location = new System.Drawing.Point(490, 101);
            this.CanZhaoXianYanShenBox.Size = new System.Drawing.Size(220, 21);
            this.CanZhaoXianYanShenBox.Name = "CanZhaoXianYanShenBox";
            this.CanZhaoXianYanShenBox.TabIndex = 32;
            // label40
            this.label40.Location = new System.Drawing.Point(10, 128);
            this.label40.Size = new System.Drawing.Size(220, 20);
            this.label40.Name = "label40";
            this.label40.TabIndex = 33;
            this.label40.Text = "label40";
            this.GroupBox2.Location = new System.Drawing.Point(6, 180);
            this.GroupBox2.Size = new System.Drawing.Size(730, 158);
            this.GroupBox2.Name = "GroupBox2";
            this.GroupBox2.TabIndex = 34;
            this.GroupBox2.Text = "GroupBox2";
            this.GroupBox2.Controls.Add(this.label20);
            this.GroupBox2.Controls.Add(this.DaJieChangDuBox);
            this.GroupBox2.Controls.Add(this.DanMianHanChuangDuBox);
            this.GroupBox2.Controls.Add(this.SettingBox04);
            this.GroupBox2.Controls.Add(this.label10);
            this.GroupBox2.Controls.Add(this.DuiHanChangDuBox);
            this.GroupBox2.Controls.Add(this.SettingBox05);
            this.GroupBox2.Controls.Add(this.Label55);
            this.GroupBox2.Controls.Add(this.JiaLiJinLenBox);
            this.GroupBox2.Controls.Add(this.JiaLiJinTChangBox);
            this.GroupBox2.Controls.Add(this.Label50);
            this.GroupBox2.Controls.Add(this.CanZhaoXianYanShenBox);
            this.GroupBox2.Controls.Add(this.label40);
            // groupBox1
            // DuanBuFanSiCheck
            this.DuanBuFanSiCheck.Location = new System.Drawing.Point(10, 20);
            this.DuanBuFanSiCheck.Size = new System.Drawing.Size(220, 24);
            this.DuanBuFanSiCheck.Name = "DuanBuFanSiCheck";
            this.DuanBuFanSiCheck.TabIndex = 35;
            this.DuanBuFanSiCheck.Text = "DuanBuFanSiCheck";
            // label19
            this.label19.Location = new System.Drawing.Point(250, 20);
            this.label19.Size = new System.Drawing.Size(220, 20);
            this.label19.Name = "label19";
            this.label19.TabIndex = 36;
            this.label19.Text = "label19";
            // SettingBox12
            this.SettingBox12.Location = new System.Drawing.Point(490, 20);
            this.SettingBox12.Size = new System.Drawing.Size(220, 21);
            this.SettingBox12.Name = "SettingBox12";
            this.SettingBox12.TabIndex = 37;
            // SettingBox13
            this.SettingBox13.Location = new System.Drawing.Point(10, 50);
            this.SettingBox13.Size = new System.Drawing.Size(220, 21);
            this.SettingBox13.Name = "SettingBox13";
            this.SettingBox13.TabIndex = 38;
            // checkBox_iszhimaoOver5
            this.checkBox_iszhimaoOver5.Location = new System.Drawing.Point(250, 50);
            this.checkBox_iszhimaoOver5.Size = new System.Drawing.Size(220, 24);
            this.checkBox_iszhimaoOver5.Name = "checkBox_iszhimaoOver5";
            this.checkBox_iszhimaoOver5.TabIndex = 39;
            this.checkBox_iszhimaoOver5.Text = "checkBox_iszhimaoOver5";
            // Label5
            this.Label5.Location = new System.Drawing.Point(490, 50);
            this.Label5.Size = new System.Drawing.Size(220, 20);
            this.Label5.Name = "Label5";
            this.Label5.TabIndex = 40;
            this.Label5.Text = "Label5";
            // MianJinTongDuanBox
            this.MianJinTongDuanBox.Location = new System.Drawing.Point(10, 80);
            this.MianJinTongDuanBox.Size = new System.Drawing.Size(220, 21);
            this.MianJinTongDuanBox.Name = "MianJinTongDuanBox";
            this.MianJinTongDuanBox.TabIndex = 41;
            // textBox_zhujin_zhizuo
            this.textBox_zhujin_zhizuo.Location = new System.Drawing.Point(250, 80);
            this.textBox_zhujin_zhizuo.Size = new System.Drawing.Size(220, 21);
            this.textBox_zhujin_zhizuo.Name = "textBox_zhujin_zhizuo";
            this.textBox_zhujin_zhizuo.TabIndex = 42;
            this.textBox_zhujin_zhizuo.Enter += new EventHandler(this.CaptureText);
            this.textBox_zhujin_zhizuo.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateDigits);
            // Label2
            this.Label2.Location = new System.Drawing.Point(490, 80);
            this.Label2.Size = new System.Drawing.Size(220, 20);
            this.Label2.Name = "Label2";
            this.Label2.TabIndex = 43;
            this.Label2.Text = "Label2";
            // SettingBox10
            this.SettingBox10.Location = new System.Drawing.Point(10, 107);
            this.SettingBox10.Size = new System.Drawing.Size(220, 21);
            this.SettingBox10.Name = "SettingBox10";
            this.SettingBox10.TabIndex = 44;
            // SettingBox09
            this.SettingBox09.Location = new System.Drawing.Point(250, 107);
            this.SettingBox09.Size = new System.Drawing.Size(220, 21);
            this.SettingBox09.Name = "SettingBox09";
            this.SettingBox09.TabIndex = 45;
            // Label1
            this.Label1.Location = new System.Drawing.Point(490, 107);
            this.Label1.Size = new System.Drawing.Size(220, 20);
            this.Label1.Name = "Label1";
            this.Label1.TabIndex = 46;
            this.Label1.Text = "Label1";
            // SettingBox11
            this.SettingBox11.Location = new System.Drawing.Point(10, 134);
            this.SettingBox11.Size = new System.Drawing.Size(220, 21);
            this.SettingBox11.Name = "SettingBox11";
            this.SettingBox11.TabIndex = 47;
            this.groupBox1.Location = new System.Drawing.Point(6, 344);
            this.groupBox1.Size = new System.Drawing.Size(730, 165);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabIndex = 48;
            this.groupBox1.Text = "groupBox1";
            this.groupBox1.Controls.Add(this.DuanBuFanSiCheck);
            this.groupBox1.Controls.Add(this.label19);
            this.groupBox1.Controls.Add(this.SettingBox12);
            this.groupBox1.Controls.Add(this.SettingBox13);
            this.groupBox1.Controls.Add(this.checkBox_iszhimaoOver5);
            this.groupBox1.Controls.Add(this.Label5);
            this.groupBox1.Controls.Add(this.MianJinTongDuanBox);
            this.groupBox1.Controls.Add(this.textBox_zhujin_zhizuo);
            this.groupBox1.Controls.Add(this.Label2);
            this.groupBox1.Controls.Add(this.SettingBox10);
            this.groupBox1.Controls.Add(this.SettingBox09);
            this.groupBox1.Controls.Add(this.Label1);
            this.groupBox1.Controls.Add(this.SettingBox11);
            this.TabPage1.Name = "TabPage1";
            this.TabPage1.Text = "TabPage1";
            this.TabPage1.AutoScroll = true;
            this.TabPage1.TabIndex = 49;
            this.TabPage1.Controls.Add(this.ZhuJinGroup);
            this.TabPage1.Controls.Add(this.GroupBox2);
            this.TabPage1.Controls.Add(this.groupBox1);
            // TabPage2
            // GroupBox4
            // TiaoGarvoriaLabel
            this.TiaoGarvoriaLabel.Location = new System.Drawing.Point(10, 20);
            this.TiaoGarvoriaLabel.Size = new System.Drawing.Size(220, 20);
            this.TiaoGarvoriaLabel.Name = "TiaoGarvoriaLabel";
            this.TiaoGarvoriaLabel.TabIndex = 50;
            this.TiaoGarvoriaLabel.Text = "TiaoGarvoriaLabel";
            // comboBox_tiaoliang_type
            this.comboBox_tiaoliang_type.Location = new System.Drawing.Point(250, 20);
            this.comboBox_tiaoliang_type.Size = new System.Drawing.Size(150, 21);
            this.comboBox_tiaoliang_type.Name = "comboBox_tiaoliang_type";
            this.comboBox_tiaoliang_type.TabIndex = 51;
            this.comboBox_tiaoliang_type.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_tiaoliang_type.Items.AddRange(new object[] { "0", "1", "2", "3", "4" });
            this.comboBox_tiaoliang_type.DrawMode = DrawMode.OwnerDrawFixed;
            this.comboBox_tiaoliang_type.DrawItem += new DrawItemEventHandler(this.DrawGradeItem);
            // checkBox_isTiaoGarvoriaPeiJin
            this.checkBox_isTiaoGarvoriaPeiJin.Location = new System.Drawing.Point(490, 20);
            this.checkBox_isTiaoGarvoriaPeiJin.Size = new System.Drawing.Size(220, 24);
            this.checkBox_isTiaoGarvoriaPeiJin.Name = "checkBox_isTiaoGarvoriaPeiJin";
            this.checkBox_isTiaoGarvoriaPeiJin.TabIndex = 52;
            this.checkBox_isTiaoGarvoriaPeiJin.Text = "checkBox_isTiaoGarvoriaPeiJin";
            // checkBox_isLbianYanshen5
            this.checkBox_isLbianYanshen5.Location = new System.Drawing.Point(10, 50);
            this.checkBox_isLbianYanshen5.Size = new System.Drawing.Size(220, 24);
            this.checkBox_isLbianYanshen5.Name = "checkBox_isLbianYanshen5";
            this.checkBox_isLbianYanshen5.TabIndex = 53;
            this.checkBox_isLbianYanshen5.Text = "checkBox_isLbianYanshen5";
            // label23
            this.label23.Location = new System.Drawing.Point(250, 50);
            this.label23.Size = new System.Drawing.Size(220, 20);
            this.label23.Name = "label23";
            this.label23.TabIndex = 54;
            this.label23.Text = "label23";
            // MjXtlMaoGuBox
            this.MjXtlMaoGuBox.Location = new System.Drawing.Point(490, 50);
            this.MjXtlMaoGuBox.Size = new System.Drawing.Size(220, 21);
            this.MjXtlMaoGuBox.Name = "MjXtlMaoGuBox";
            this.MjXtlMaoGuBox.TabIndex = 55;
            // MjWgKlLlLBox
            this.MjWgKlLlLBox.Location = new System.Drawing.Point(10, 80);
            this.MjWgKlLlLBox.Size = new System.Drawing.Size(220, 21);
            this.MjWgKlLlLBox.Name = "MjWgKlLlLBox";
            this.MjWgKlLlLBox.TabIndex = 56;
            // MjWgWklZhiZuoBox
            this.MjWgWklZhiZuoBox.Location = new System.Drawing.Point(250, 80);
            this.MjWgWklZhiZuoBox.Size = new System.Drawing.Size(220, 21);
            this.MjWgWklZhiZuoBox.Name = "MjWgWklZhiZuoBox";
            this.MjWgWklZhiZuoBox.TabIndex = 57;
            // MjWgWklZhongZhiZuoBox
            this.MjWgWklZhongZhiZuoBox.Location = new System.Drawing.Point(490, 80);
            this.MjWgWklZhongZhiZuoBox.Size = new System.Drawing.Size(220, 21);
            this.MjWgWklZhongZhiZuoBox.Name = "MjWgWklZhongZhiZuoBox";
            this.MjWgWklZhongZhiZuoBox.TabIndex = 58;
            // MjWgKzlBox
            this.MjWgKzlBox.Location = new System.Drawing.Point(10, 107);
            this.MjWgKzlBox.Size = new System.Drawing.Size(220, 21);
            this.MjWgKzlBox.Name = "MjWgKzlBox";
            this.MjWgKzlBox.TabIndex = 59;
            // MjWgXtlBox
            this.MjWgXtlBox.Location = new System.Drawing.Point(250, 107);
            this.MjWgXtlBox.Size = new System.Drawing.Size(220, 21);
            this.MjWgXtlBox.Name = "MjWgXtlBox";
            this.MjWgXtlBox.TabIndex = 60;
            // MjHeightBox
            this.MjHeightBox.Location = new System.Drawing.Point(490, 107);
            this.MjHeightBox.Size = new System.Drawing.Size(220, 21);
            this.MjHeightBox.Name = "MjHeightBox";
            this.MjHeightBox.TabIndex = 61;
            // MjHeightBottomBox
            this.MjHeightBottomBox.Location = new System.Drawing.Point(10, 134);
            this.MjHeightBottomBox.Size = new System.Drawing.Size(220, 21);
            this.MjHeightBottomBox.Name = "MjHeightBottomBox";
            this.MjHeightBottomBox.TabIndex = 62;
            this.MjHeightBottomBox.Enter += new EventHandler(this.CaptureText);
            this.MjHeightBottomBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateDigits);
            // MjSuoJinBox
            this.MjSuoJinBox.Location = new System.Drawing.Point(250, 134);
            this.MjSuoJinBox.Size = new System.Drawing.Size(220, 21);
            this.MjSuoJinBox.Name = "MjSuoJinBox";
            this.MjSuoJinBox.TabIndex = 63;
            this.MjSuoJinBox.Enter += new EventHandler(this.CaptureText);
            this.MjSuoJinBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateDigits);
            // Label48
            this.Label48.Location = new System.Drawing.Point(490, 134);
            this.Label48.Size = new System.Drawing.Size(220, 20);
            this.Label48.Name = "Label48";
            this.Label48.TabIndex = 64;
            this.Label48.Text = "Label48";
            // textBox_yanshenLen_1
            this.textBox_yanshenLen_1.Location = new System.Drawing.Point(10, 161);
            this.textBox_yanshenLen_1.Size = new System.Drawing.Size(220, 21);
            this.textBox_yanshenLen_1.Name = "textBox_yanshenLen_1";
            this.textBox_yanshenLen_1.TabIndex = 65;
            // btn_pai1
            this.btn_pai1.Location = new System.Drawing.Point(250, 161);
            this.btn_pai1.Size = new System.Drawing.Size(100, 24);
            this.btn_pai1.Name = "btn_pai1";
            this.btn_pai1.TabIndex = 66;
            this.btn_pai1.Text = "btn_pai1";
            this.btn_pai1.Click += new EventHandler(this.EditExtension1);
            // Label47
            this.Label47.Location = new System.Drawing.Point(490, 161);
            this.Label47.Size = new System.Drawing.Size(220, 20);
            this.Label47.Name = "Label47";
            this.Label47.TabIndex = 67;
            this.Label47.Text = "Label47";
            // textBox_yanshenLen_2
            this.textBox_yanshenLen_2.Location = new System.Drawing.Point(10, 191);
            this.textBox_yanshenLen_2.Size = new System.Drawing.Size(220, 21);
            this.textBox_yanshenLen_2.Name = "textBox_yanshenLen_2";
            this.textBox_yanshenLen_2.TabIndex = 68;
            // btn_pai2
            this.btn_pai2.Location = new System.Drawing.Point(250, 191);
            this.btn_pai2.Size = new System.Drawing.Size(100, 24);
            this.btn_pai2.Name = "btn_pai2";
            this.btn_pai2.TabIndex = 69;
            this.btn_pai2.Text = "btn_pai2";
            this.btn_pai2.Click += new EventHandler(this.EditExtension2);
            // Label46
            this.Label46.Location = new System.Drawing.Point(490, 191);
            this.Label46.Size = new System.Drawing.Size(220, 20);
            this.Label46.Name = "Label46";
            this.Label46.TabIndex = 70;
            this.Label46.Text = "Label46";
            // textBox_yanshenLen_n
            this.textBox_yanshenLen_n.Location = new System.Drawing.Point(10, 221);
            this.textBox_yanshenLen_n.Size = new System.Drawing.Size(220, 21);
            this.textBox_yanshenLen_n.Name = "textBox_yanshenLen_n";
            this.textBox_yanshenLen_n.TabIndex = 71;
            // btn_pain
            this.btn_pain.Location = new System.Drawing.Point(250, 221);
            this.btn_pain.Size = new System.Drawing.Size(100, 24);
            this.btn_pain.Name = "btn_pain";
            this.btn_pain.TabIndex = 72;
            this.btn_pain.Text = "btn_pain";
            this.btn_pain.Click += new EventHandler(this.EditExtensionN);
            this.GroupBox4.Location = new System.Drawing.Point(6, 6);
            this.GroupBox4.Size = new System.Drawing.Size(730, 255);
            this.GroupBox4.Name = "GroupBox4";
            this.GroupBox4.TabIndex = 73;
            this.GroupBox4.Text = "GroupBox4";
            this.GroupBox4.Controls.Add(this.TiaoGarvoriaLabel);
            this.GroupBox4.Controls.Add(this.comboBox_tiaoliang_type);
            this.GroupBox4.Controls.Add(this.checkBox_isTiaoGarvoriaPeiJin);
            this.GroupBox4.Controls.Add(this.checkBox_isLbianYanshen5);
            this.GroupBox4.Controls.Add(this.label23);
            this.GroupBox4.Controls.Add(this.MjXtlMaoGuBox);
            this.GroupBox4.Controls.Add(this.MjWgKlLlLBox);
            this.GroupBox4.Controls.Add(this.MjWgWklZhiZuoBox);
            this.GroupBox4.Controls.Add(this.MjWgWklZhongZhiZuoBox);
            this.GroupBox4.Controls.Add(this.MjWgKzlBox);
            this.GroupBox4.Controls.Add(this.MjWgXtlBox);
            this.GroupBox4.Controls.Add(this.MjHeightBox);
            this.GroupBox4.Controls.Add(this.MjHeightBottomBox);
            this.GroupBox4.Controls.Add(this.MjSuoJinBox);
            this.GroupBox4.Controls.Add(this.Label48);
            this.GroupBox4.Controls.Add(this.textBox_yanshenLen_1);
            this.GroupBox4.Controls.Add(this.btn_pai1);
            this.GroupBox4.Controls.Add(this.Label47);
            this.GroupBox4.Controls.Add(this.textBox_yanshenLen_2);
            this.GroupBox4.Controls.Add(this.btn_pai2);
            this.GroupBox4.Controls.Add(this.Label46);
            this.GroupBox4.Controls.Add(this.textBox_yanshenLen_n);
            this.GroupBox4.Controls.Add(this.btn_pain);
            this.TabPage2.Name = "TabPage2";
            this.TabPage2.Text = "TabPage2";
            this.TabPage2.AutoScroll = true;
            this.TabPage2.TabIndex = 74;
            this.TabPage2.Controls.Add(this.GroupBox4);
            // TabPage3
            // GroupBox5
            // checkBox_L_wangou_135
            this.checkBox_L_wangou_135.Location = new System.Drawing.Point(10, 20);
            this.checkBox_L_wangou_135.Size = new System.Drawing.Size(220, 24);
            this.checkBox_L_wangou_135.Name = "checkBox_L_wangou_135";
            this.checkBox_L_wangou_135.TabIndex = 75;
            this.checkBox_L_wangou_135.Text = "checkBox_L_wangou_135";
            // checkBox_KZL_wangou
            this.checkBox_KZL_wangou.Location = new System.Drawing.Point(250, 20);
            this.checkBox_KZL_wangou.Size = new System.Drawing.Size(220, 24);
            this.checkBox_KZL_wangou.Name = "checkBox_KZL_wangou";
            this.checkBox_KZL_wangou.TabIndex = 76;
            this.checkBox_KZL_wangou.Text = "checkBox_KZL_wangou";
            // DjZhiMaoXtCheck
            this.DjZhiMaoXtCheck.Location = new System.Drawing.Point(490, 20);
            this.DjZhiMaoXtCheck.Size = new System.Drawing.Size(220, 24);
            this.DjZhiMaoXtCheck.Name = "DjZhiMaoXtCheck";
            this.DjZhiMaoXtCheck.TabIndex = 77;
            this.DjZhiMaoXtCheck.Text = "DjZhiMaoXtCheck";
            // DjWgKlWklBox
            this.DjWgKlWklBox.Location = new System.Drawing.Point(10, 50);
            this.DjWgKlWklBox.Size = new System.Drawing.Size(220, 21);
            this.DjWgKlWklBox.Name = "DjWgKlWklBox";
            this.DjWgKlWklBox.TabIndex = 78;
            // DjWgJzlBox
            this.DjWgJzlBox.Location = new System.Drawing.Point(250, 50);
            this.DjWgJzlBox.Size = new System.Drawing.Size(220, 21);
            this.DjWgJzlBox.Name = "DjWgJzlBox";
            this.DjWgJzlBox.TabIndex = 79;
            // DjSuoJinBox
            this.DjSuoJinBox.Location = new System.Drawing.Point(490, 50);
            this.DjSuoJinBox.Size = new System.Drawing.Size(220, 21);
            this.DjSuoJinBox.Name = "DjSuoJinBox";
            this.DjSuoJinBox.TabIndex = 80;
            // DjMgLJzlBox
            this.DjMgLJzlBox.Location = new System.Drawing.Point(10, 77);
            this.DjMgLJzlBox.Size = new System.Drawing.Size(220, 21);
            this.DjMgLJzlBox.Name = "DjMgLJzlBox";
            this.DjMgLJzlBox.TabIndex = 81;
            // DjMgXtlBox
            this.DjMgXtlBox.Location = new System.Drawing.Point(250, 77);
            this.DjMgXtlBox.Size = new System.Drawing.Size(220, 21);
            this.DjMgXtlBox.Name = "DjMgXtlBox";
            this.DjMgXtlBox.TabIndex = 82;
            this.GroupBox5.Location = new System.Drawing.Point(6, 6);
            this.GroupBox5.Size = new System.Drawing.Size(730, 108);
            this.GroupBox5.Name = "GroupBox5";
            this.GroupBox5.TabIndex = 83;
            this.GroupBox5.Text = "GroupBox5";
            this.GroupBox5.Controls.Add(this.checkBox_L_wangou_135);
            this.GroupBox5.Controls.Add(this.checkBox_KZL_wangou);
            this.GroupBox5.Controls.Add(this.DjZhiMaoXtCheck);
            this.GroupBox5.Controls.Add(this.DjWgKlWklBox);
            this.GroupBox5.Controls.Add(this.DjWgJzlBox);
            this.GroupBox5.Controls.Add(this.DjSuoJinBox);
            this.GroupBox5.Controls.Add(this.DjMgLJzlBox);
            this.GroupBox5.Controls.Add(this.DjMgXtlBox);
            // Panel4
            // textBox_bottom_peizhi
            this.textBox_bottom_peizhi.Location = new System.Drawing.Point(10, 6);
            this.textBox_bottom_peizhi.Size = new System.Drawing.Size(220, 21);
            this.textBox_bottom_peizhi.Name = "textBox_bottom_peizhi";
            this.textBox_bottom_peizhi.TabIndex = 84;
            // DjShangPingBox
            this.DjShangPingBox.Location = new System.Drawing.Point(250, 6);
            this.DjShangPingBox.Size = new System.Drawing.Size(220, 21);
            this.DjShangPingBox.Name = "DjShangPingBox";
            this.DjShangPingBox.TabIndex = 85;
            // DjGaoDuBox
            this.DjGaoDuBox.Location = new System.Drawing.Point(490, 6);
            this.DjGaoDuBox.Size = new System.Drawing.Size(220, 21);
            this.DjGaoDuBox.Name = "DjGaoDuBox";
            this.DjGaoDuBox.TabIndex = 86;
            // BevelAngleCombo
            this.BevelAngleCombo.Location = new System.Drawing.Point(10, 33);
            this.BevelAngleCombo.Size = new System.Drawing.Size(150, 21);
            this.BevelAngleCombo.Name = "BevelAngleCombo";
            this.BevelAngleCombo.TabIndex = 87;
            this.BevelAngleCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.BevelAngleCombo.Items.AddRange(new object[] { "1", "2", "3" });
            this.Panel4.Location = new System.Drawing.Point(6, 120);
            this.Panel4.Size = new System.Drawing.Size(730, 66);
            this.Panel4.Name = "Panel4";
            this.Panel4.TabIndex = 88;
            this.Panel4.Controls.Add(this.textBox_bottom_peizhi);
            this.Panel4.Controls.Add(this.DjShangPingBox);
            this.Panel4.Controls.Add(this.DjGaoDuBox);
            this.Panel4.Controls.Add(this.BevelAngleCombo);
            this.TabPage3.Name = "TabPage3";
            this.TabPage3.Text = "TabPage3";
            this.TabPage3.AutoScroll = true;
            this.TabPage3.TabIndex = 89;
            this.TabPage3.Controls.Add(this.GroupBox5);
            this.TabPage3.Controls.Add(this.Panel4);
            // TabPage4
            // GroupBox6
            // label14
            this.label14.Location = new System.Drawing.Point(10, 20);
            this.label14.Size = new System.Drawing.Size(220, 20);
            this.label14.Name = "label14";
            this.label14.TabIndex = 90;
            this.label14.Text = "label14";
            // checkBox_GuJin_MLL
            this.checkBox_GuJin_MLL.Location = new System.Drawing.Point(250, 20);
            this.checkBox_GuJin_MLL.Size = new System.Drawing.Size(220, 24);
            this.checkBox_GuJin_MLL.Name = "checkBox_GuJin_MLL";
            this.checkBox_GuJin_MLL.TabIndex = 91;
            this.checkBox_GuJin_MLL.Text = "checkBox_GuJin_MLL";
            // MiLeGarvoriaBiLiBox
            this.MiLeGarvoriaBiLiBox.Location = new System.Drawing.Point(490, 20);
            this.MiLeGarvoriaBiLiBox.Size = new System.Drawing.Size(220, 21);
            this.MiLeGarvoriaBiLiBox.Name = "MiLeGarvoriaBiLiBox";
            this.MiLeGarvoriaBiLiBox.TabIndex = 92;
            // label9
            this.label9.Location = new System.Drawing.Point(10, 50);
            this.label9.Size = new System.Drawing.Size(220, 20);
            this.label9.Name = "label9";
            this.label9.TabIndex = 93;
            this.label9.Text = "label9";
            // GuJinWidthBox
            this.GuJinWidthBox.Location = new System.Drawing.Point(250, 50);
            this.GuJinWidthBox.Size = new System.Drawing.Size(220, 21);
            this.GuJinWidthBox.Name = "GuJinWidthBox";
            this.GuJinWidthBox.TabIndex = 94;
            // GuJinHeightBox
            this.GuJinHeightBox.Location = new System.Drawing.Point(490, 50);
            this.GuJinHeightBox.Size = new System.Drawing.Size(220, 21);
            this.GuJinHeightBox.Name = "GuJinHeightBox";
            this.GuJinHeightBox.TabIndex = 95;
            // GuJinDanZhiLenBox
            this.GuJinDanZhiLenBox.Location = new System.Drawing.Point(10, 77);
            this.GuJinDanZhiLenBox.Size = new System.Drawing.Size(220, 21);
            this.GuJinDanZhiLenBox.Name = "GuJinDanZhiLenBox";
            this.GuJinDanZhiLenBox.TabIndex = 96;
            // GuJinLaGouLenBox
            this.GuJinLaGouLenBox.Location = new System.Drawing.Point(250, 77);
            this.GuJinLaGouLenBox.Size = new System.Drawing.Size(220, 21);
            this.GuJinLaGouLenBox.Name = "GuJinLaGouLenBox";
            this.GuJinLaGouLenBox.TabIndex = 97;
            // label18
            this.label18.Location = new System.Drawing.Point(490, 77);
            this.label18.Size = new System.Drawing.Size(220, 20);
            this.label18.Name = "label18";
            this.label18.TabIndex = 98;
            this.label18.Text = "label18";
            // GuJinLlKouJianBox
            this.GuJinLlKouJianBox.Location = new System.Drawing.Point(10, 104);
            this.GuJinLlKouJianBox.Size = new System.Drawing.Size(220, 21);
            this.GuJinLlKouJianBox.Name = "GuJinLlKouJianBox";
            this.GuJinLlKouJianBox.TabIndex = 99;
            // GuJinZjZhuJinBox
            this.GuJinZjZhuJinBox.Location = new System.Drawing.Point(250, 104);
            this.GuJinZjZhuJinBox.Size = new System.Drawing.Size(220, 21);
            this.GuJinZjZhuJinBox.Name = "GuJinZjZhuJinBox";
            this.GuJinZjZhuJinBox.TabIndex = 100;
            // comboBox_gujin_neigujunfen
            this.comboBox_gujin_neigujunfen.Location = new System.Drawing.Point(490, 104);
            this.comboBox_gujin_neigujunfen.Size = new System.Drawing.Size(150, 21);
            this.comboBox_gujin_neigujunfen.Name = "comboBox_gujin_neigujunfen";
            this.comboBox_gujin_neigujunfen.TabIndex = 101;
            this.comboBox_gujin_neigujunfen.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_gujin_neigujunfen.Items.AddRange(new object[] { "1", "2", "3", "4" });
            // textBox_neigu_quzheng
            this.textBox_neigu_quzheng.Location = new System.Drawing.Point(10, 131);
            this.textBox_neigu_quzheng.Size = new System.Drawing.Size(220, 21);
            this.textBox_neigu_quzheng.Name = "textBox_neigu_quzheng";
            this.textBox_neigu_quzheng.TabIndex = 102;
            // GuJinNgWidthAddBox
            this.GuJinNgWidthAddBox.Location = new System.Drawing.Point(250, 131);
            this.GuJinNgWidthAddBox.Size = new System.Drawing.Size(220, 21);
            this.GuJinNgWidthAddBox.Name = "GuJinNgWidthAddBox";
            this.GuJinNgWidthAddBox.TabIndex = 103;
            // label13
            this.label13.Location = new System.Drawing.Point(490, 131);
            this.label13.Size = new System.Drawing.Size(220, 20);
            this.label13.Name = "label13";
            this.label13.TabIndex = 104;
            this.label13.Text = "label13";
            // textBox_lagou_zhijing
            this.textBox_lagou_zhijing.Location = new System.Drawing.Point(10, 158);
            this.textBox_lagou_zhijing.Size = new System.Drawing.Size(220, 21);
            this.textBox_lagou_zhijing.Name = "textBox_lagou_zhijing";
            this.textBox_lagou_zhijing.TabIndex = 105;
            // GuJinDjJianJuBox
            this.GuJinDjJianJuBox.Location = new System.Drawing.Point(250, 158);
            this.GuJinDjJianJuBox.Size = new System.Drawing.Size(220, 21);
            this.GuJinDjJianJuBox.Name = "GuJinDjJianJuBox";
            this.GuJinDjJianJuBox.TabIndex = 106;
            // GuJinJiaMiQuBox
            this.GuJinJiaMiQuBox.Location = new System.Drawing.Point(490, 158);
            this.GuJinJiaMiQuBox.Size = new System.Drawing.Size(220, 21);
            this.GuJinJiaMiQuBox.Name = "GuJinJiaMiQuBox";
            this.GuJinJiaMiQuBox.TabIndex = 107;
            // cbox_Lagou
            this.cbox_Lagou.Location = new System.Drawing.Point(10, 185);
            this.cbox_Lagou.Size = new System.Drawing.Size(220, 24);
            this.cbox_Lagou.Name = "cbox_Lagou";
            this.cbox_Lagou.TabIndex = 108;
            this.cbox_Lagou.Text = "cbox_Lagou";
            // checkBox_autoDajie
            this.checkBox_autoDajie.Location = new System.Drawing.Point(250, 185);
            this.checkBox_autoDajie.Size = new System.Drawing.Size(220, 24);
            this.checkBox_autoDajie.Name = "checkBox_autoDajie";
            this.checkBox_autoDajie.TabIndex = 109;
            this.checkBox_autoDajie.Text = "checkBox_autoDajie";
            // checkBox_lagouTongGujin
            this.checkBox_lagouTongGujin.Location = new System.Drawing.Point(490, 185);
            this.checkBox_lagouTongGujin.Size = new System.Drawing.Size(220, 24);
            this.checkBox_lagouTongGujin.Name = "checkBox_lagouTongGujin";
            this.checkBox_lagouTongGujin.TabIndex = 110;
            this.checkBox_lagouTongGujin.Text = "checkBox_lagouTongGujin";
            // checkBox_Lgujin_5d
            this.checkBox_Lgujin_5d.Location = new System.Drawing.Point(10, 215);
            this.checkBox_Lgujin_5d.Size = new System.Drawing.Size(220, 24);
            this.checkBox_Lgujin_5d.Name = "checkBox_Lgujin_5d";
            this.checkBox_Lgujin_5d.TabIndex = 111;
            this.checkBox_Lgujin_5d.Text = "checkBox_Lgujin_5d";
            // checkBox_JCLgujin_5d
            this.checkBox_JCLgujin_5d.Location = new System.Drawing.Point(250, 215);
            this.checkBox_JCLgujin_5d.Size = new System.Drawing.Size(220, 24);
            this.checkBox_JCLgujin_5d.Name = "checkBox_JCLgujin_5d";
            this.checkBox_JCLgujin_5d.TabIndex = 112;
            this.checkBox_JCLgujin_5d.Text = "checkBox_JCLgujin_5d";
            // cb_JinYongGuJin
            this.cb_JinYongGuJin.Location = new System.Drawing.Point(490, 215);
            this.cb_JinYongGuJin.Size = new System.Drawing.Size(220, 24);
            this.cb_JinYongGuJin.Name = "cb_JinYongGuJin";
            this.cb_JinYongGuJin.TabIndex = 113;
            this.cb_JinYongGuJin.Text = "cb_JinYongGuJin";
            // Label6
            this.Label6.Location = new System.Drawing.Point(10, 245);
            this.Label6.Size = new System.Drawing.Size(220, 20);
            this.Label6.Name = "Label6";
            this.Label6.TabIndex = 114;
            this.Label6.Text = "Label6";
            // GuJinButton
            this.GuJinButton.Location = new System.Drawing.Point(250, 245);
            this.GuJinButton.Size = new System.Drawing.Size(100, 24);
            this.GuJinButton.Name = "GuJinButton";
            this.GuJinButton.TabIndex = 115;
            this.GuJinButton.Text = "GuJinButton";
            this.GuJinButton.Click += new EventHandler(this.EditGjTable);
            this.GroupBox6.Location = new System.Drawing.Point(6, 6);
            this.GroupBox6.Size = new System.Drawing.Size(730, 279);
            this.GroupBox6.Name = "GroupBox6";
            this.GroupBox6.TabIndex = 116;
            this.GroupBox6.Text = "GroupBox6";
            this.GroupBox6.Controls.Add(this.label14);
            this.GroupBox6.Controls.Add(this.checkBox_GuJin_MLL);
            this.GroupBox6.Controls.Add(this.MiLeGarvoriaBiLiBox);
            this.GroupBox6.Controls.Add(this.label9);
            this.GroupBox6.Controls.Add(this.GuJinWidthBox);
            this.GroupBox6.Controls.Add(this.GuJinHeightBox);
            this.GroupBox6.Controls.Add(this.GuJinDanZhiLenBox);
            this.GroupBox6.Controls.Add(this.GuJinLaGouLenBox);
            this.GroupBox6.Controls.Add(this.label18);
            this.GroupBox6.Controls.Add(this.GuJinLlKouJianBox);
            this.GroupBox6.Controls.Add(this.GuJinZjZhuJinBox);
            this.GroupBox6.Controls.Add(this.comboBox_gujin_neigujunfen);
            this.GroupBox6.Controls.Add(this.textBox_neigu_quzheng);
            this.GroupBox6.Controls.Add(this.GuJinNgWidthAddBox);
            this.GroupBox6.Controls.Add(this.label13);
            this.GroupBox6.Controls.Add(this.textBox_lagou_zhijing);
            this.GroupBox6.Controls.Add(this.GuJinDjJianJuBox);
            this.GroupBox6.Controls.Add(this.GuJinJiaMiQuBox);
            this.GroupBox6.Controls.Add(this.cbox_Lagou);
            this.GroupBox6.Controls.Add(this.checkBox_autoDajie);
            this.GroupBox6.Controls.Add(this.checkBox_lagouTongGujin);
            this.GroupBox6.Controls.Add(this.checkBox_Lgujin_5d);
            this.GroupBox6.Controls.Add(this.checkBox_JCLgujin_5d);
            this.GroupBox6.Controls.Add(this.cb_JinYongGuJin);
            this.GroupBox6.Controls.Add(this.Label6);
            this.GroupBox6.Controls.Add(this.GuJinButton);
            // Panel6
            // Label28
            this.Label28.Location = new System.Drawing.Point(10, 6);
            this.Label28.Size = new System.Drawing.Size(220, 20);
            this.Label28.Name = "Label28";
            this.Label28.TabIndex = 117;
            this.Label28.Text = "Label28";
            // textBox_diaojin_num
            this.textBox_diaojin_num.Location = new System.Drawing.Point(250, 6);
            this.textBox_diaojin_num.Size = new System.Drawing.Size(220, 21);
            this.textBox_diaojin_num.Name = "textBox_diaojin_num";
            this.textBox_diaojin_num.TabIndex = 118;
            // AutoCloseCheck
            this.AutoCloseCheck.Location = new System.Drawing.Point(490, 6);
            this.AutoCloseCheck.Size = new System.Drawing.Size(220, 24);
            this.AutoCloseCheck.Name = "AutoCloseCheck";
            this.AutoCloseCheck.TabIndex = 119;
            this.AutoCloseCheck.Text = "AutoCloseCheck";
            // GuJinAddDiaoGuCheck
            this.GuJinAddDiaoGuCheck.Location = new System.Drawing.Point(10, 36);
            this.GuJinAddDiaoGuCheck.Size = new System.Drawing.Size(220, 24);
            this.GuJinAddDiaoGuCheck.Name = "GuJinAddDiaoGuCheck";
            this.GuJinAddDiaoGuCheck.TabIndex = 120;
            this.GuJinAddDiaoGuCheck.Text = "GuJinAddDiaoGuCheck";
            // Label22
            this.Label22.Location = new System.Drawing.Point(250, 36);
            this.Label22.Size = new System.Drawing.Size(220, 20);
            this.Label22.Name = "Label22";
            this.Label22.TabIndex = 121;
            this.Label22.Text = "Label22";
            // AdvancedCheck
            this.AdvancedCheck.Location = new System.Drawing.Point(490, 36);
            this.AdvancedCheck.Size = new System.Drawing.Size(220, 24);
            this.AdvancedCheck.Name = "AdvancedCheck";
            this.AdvancedCheck.TabIndex = 122;
            this.AdvancedCheck.Text = "AdvancedCheck";
            // GuJinZdDiJiaoStrBox
            this.GuJinZdDiJiaoStrBox.Location = new System.Drawing.Point(10, 66);
            this.GuJinZdDiJiaoStrBox.Size = new System.Drawing.Size(220, 21);
            this.GuJinZdDiJiaoStrBox.Name = "GuJinZdDiJiaoStrBox";
            this.GuJinZdDiJiaoStrBox.TabIndex = 123;
            // Label33
            this.Label33.Location = new System.Drawing.Point(250, 66);
            this.Label33.Size = new System.Drawing.Size(220, 20);
            this.Label33.Name = "Label33";
            this.Label33.TabIndex = 124;
            this.Label33.Text = "Label33";
            // checkBox_GuJin_TLL
            this.checkBox_GuJin_TLL.Location = new System.Drawing.Point(490, 66);
            this.checkBox_GuJin_TLL.Size = new System.Drawing.Size(220, 24);
            this.checkBox_GuJin_TLL.Name = "checkBox_GuJin_TLL";
            this.checkBox_GuJin_TLL.TabIndex = 125;
            this.checkBox_GuJin_TLL.Text = "checkBox_GuJin_TLL";
            // GuJinDingCengLlJjBox
            this.GuJinDingCengLlJjBox.Location = new System.Drawing.Point(10, 96);
            this.GuJinDingCengLlJjBox.Size = new System.Drawing.Size(220, 21);
            this.GuJinDingCengLlJjBox.Name = "GuJinDingCengLlJjBox";
            this.GuJinDingCengLlJjBox.TabIndex = 126;
            this.GuJinDingCengLlJjBox.Enter += new EventHandler(this.CaptureText);
            this.GuJinDingCengLlJjBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateDigits);
            // Label34
            this.Label34.Location = new System.Drawing.Point(250, 96);
            this.Label34.Size = new System.Drawing.Size(220, 20);
            this.Label34.Name = "Label34";
            this.Label34.TabIndex = 127;
            this.Label34.Text = "Label34";
            // Label31
            this.Label31.Location = new System.Drawing.Point(490, 96);
            this.Label31.Size = new System.Drawing.Size(220, 20);
            this.Label31.Name = "Label31";
            this.Label31.TabIndex = 128;
            this.Label31.Text = "Label31";
            this.Panel6.Location = new System.Drawing.Point(6, 291);
            this.Panel6.Size = new System.Drawing.Size(730, 129);
            this.Panel6.Name = "Panel6";
            this.Panel6.TabIndex = 129;
            this.Panel6.Controls.Add(this.Label28);
            this.Panel6.Controls.Add(this.textBox_diaojin_num);
            this.Panel6.Controls.Add(this.AutoCloseCheck);
            this.Panel6.Controls.Add(this.GuJinAddDiaoGuCheck);
            this.Panel6.Controls.Add(this.Label22);
            this.Panel6.Controls.Add(this.AdvancedCheck);
            this.Panel6.Controls.Add(this.GuJinZdDiJiaoStrBox);
            this.Panel6.Controls.Add(this.Label33);
            this.Panel6.Controls.Add(this.checkBox_GuJin_TLL);
            this.Panel6.Controls.Add(this.GuJinDingCengLlJjBox);
            this.Panel6.Controls.Add(this.Label34);
            this.Panel6.Controls.Add(this.Label31);
            this.TabPage4.Name = "TabPage4";
            this.TabPage4.Text = "TabPage4";
            this.TabPage4.AutoScroll = true;
            this.TabPage4.TabIndex = 130;
            this.TabPage4.Controls.Add(this.GroupBox6);
            this.TabPage4.Controls.Add(this.Panel6);
            // TabPage5
            // GroupBox7
            // SettingBox31
            this.SettingBox31.Location = new System.Drawing.Point(10, 20);
            this.SettingBox31.Size = new System.Drawing.Size(220, 21);
            this.SettingBox31.Name = "SettingBox31";
            this.SettingBox31.TabIndex = 131;
            // SettingBox33
            this.SettingBox33.Location = new System.Drawing.Point(250, 20);
            this.SettingBox33.Size = new System.Drawing.Size(220, 21);
            this.SettingBox33.Name = "SettingBox33";
            this.SettingBox33.TabIndex = 132;
            // SettingBox32
            this.SettingBox32.Location = new System.Drawing.Point(490, 20);
            this.SettingBox32.Size = new System.Drawing.Size(220, 21);
            this.SettingBox32.Name = "SettingBox32";
            this.SettingBox32.TabIndex = 133;
            // SettingBox37
            this.SettingBox37.Location = new System.Drawing.Point(10, 47);
            this.SettingBox37.Size = new System.Drawing.Size(220, 21);
            this.SettingBox37.Name = "SettingBox37";
            this.SettingBox37.TabIndex = 134;
            // SettingBox34
            this.SettingBox34.Location = new System.Drawing.Point(250, 47);
            this.SettingBox34.Size = new System.Drawing.Size(220, 21);
            this.SettingBox34.Name = "SettingBox34";
            this.SettingBox34.TabIndex = 135;
            // SettingBox36
            this.SettingBox36.Location = new System.Drawing.Point(490, 47);
            this.SettingBox36.Size = new System.Drawing.Size(220, 21);
            this.SettingBox36.Name = "SettingBox36";
            this.SettingBox36.TabIndex = 136;
            // SettingBox65
            this.SettingBox65.Location = new System.Drawing.Point(10, 74);
            this.SettingBox65.Size = new System.Drawing.Size(220, 21);
            this.SettingBox65.Name = "SettingBox65";
            this.SettingBox65.TabIndex = 137;
            // SettingBox35
            this.SettingBox35.Location = new System.Drawing.Point(250, 74);
            this.SettingBox35.Size = new System.Drawing.Size(220, 21);
            this.SettingBox35.Name = "SettingBox35";
            this.SettingBox35.TabIndex = 138;
            // OptionCheck
            this.OptionCheck.Location = new System.Drawing.Point(490, 74);
            this.OptionCheck.Size = new System.Drawing.Size(220, 24);
            this.OptionCheck.Name = "OptionCheck";
            this.OptionCheck.TabIndex = 139;
            this.OptionCheck.Text = "OptionCheck";
            // AutoSwitchCheck
            this.AutoSwitchCheck.Location = new System.Drawing.Point(10, 104);
            this.AutoSwitchCheck.Size = new System.Drawing.Size(220, 24);
            this.AutoSwitchCheck.Name = "AutoSwitchCheck";
            this.AutoSwitchCheck.TabIndex = 140;
            this.AutoSwitchCheck.Text = "AutoSwitchCheck";
            this.GroupBox7.Location = new System.Drawing.Point(6, 6);
            this.GroupBox7.Size = new System.Drawing.Size(730, 138);
            this.GroupBox7.Name = "GroupBox7";
            this.GroupBox7.TabIndex = 141;
            this.GroupBox7.Text = "GroupBox7";
            this.GroupBox7.Controls.Add(this.SettingBox31);
            this.GroupBox7.Controls.Add(this.SettingBox33);
            this.GroupBox7.Controls.Add(this.SettingBox32);
            this.GroupBox7.Controls.Add(this.SettingBox37);
            this.GroupBox7.Controls.Add(this.SettingBox34);
            this.GroupBox7.Controls.Add(this.SettingBox36);
            this.GroupBox7.Controls.Add(this.SettingBox65);
            this.GroupBox7.Controls.Add(this.SettingBox35);
            this.GroupBox7.Controls.Add(this.OptionCheck);
            this.GroupBox7.Controls.Add(this.AutoSwitchCheck);
            // Panel5
            // PaiResetButton
            this.PaiResetButton.Location = new System.Drawing.Point(10, 6);
            this.PaiResetButton.Size = new System.Drawing.Size(100, 24);
            this.PaiResetButton.Name = "PaiResetButton";
            this.PaiResetButton.TabIndex = 142;
            this.PaiResetButton.Text = "PaiResetButton";
            this.PaiResetButton.Click += new EventHandler(this.EditYjTable);
            this.Panel5.Location = new System.Drawing.Point(6, 150);
            this.Panel5.Size = new System.Drawing.Size(730, 42);
            this.Panel5.Name = "Panel5";
            this.Panel5.TabIndex = 143;
            this.Panel5.Controls.Add(this.PaiResetButton);
            this.TabPage5.Name = "TabPage5";
            this.TabPage5.Text = "TabPage5";
            this.TabPage5.AutoScroll = true;
            this.TabPage5.TabIndex = 144;
            this.TabPage5.Controls.Add(this.GroupBox7);
            this.TabPage5.Controls.Add(this.Panel5);
            // TabPage7
            // GroupBox9
            // Label4
            this.Label4.Location = new System.Drawing.Point(10, 20);
            this.Label4.Size = new System.Drawing.Size(220, 20);
            this.Label4.Name = "Label4";
            this.Label4.TabIndex = 145;
            this.Label4.Text = "Label4";
            // Label3
            this.Label3.Location = new System.Drawing.Point(250, 20);
            this.Label3.Size = new System.Drawing.Size(220, 20);
            this.Label3.Name = "Label3";
            this.Label3.TabIndex = 146;
            this.Label3.Text = "Label3";
            // PictureBox4
            this.PictureBox4.Location = new System.Drawing.Point(490, 20);
            this.PictureBox4.Size = new System.Drawing.Size(32, 32);
            this.PictureBox4.Name = "PictureBox4";
            this.PictureBox4.TabIndex = 147;
            // HintLabel
            this.HintLabel.Location = new System.Drawing.Point(10, 58);
            this.HintLabel.Size = new System.Drawing.Size(220, 20);
            this.HintLabel.Name = "HintLabel";
            this.HintLabel.TabIndex = 148;
            this.HintLabel.Text = "HintLabel";
            // label30
            this.label30.Location = new System.Drawing.Point(250, 58);
            this.label30.Size = new System.Drawing.Size(220, 20);
            this.label30.Name = "label30";
            this.label30.TabIndex = 149;
            this.label30.Text = "label30";
            // ResultGrid
            this.ResultGrid.Location = new System.Drawing.Point(10, 84);
            this.ResultGrid.Size = new System.Drawing.Size(700, 300);
            this.ResultGrid.Columns.AddRange(new DataGridViewColumn[] { this.ColumnKey, this.ColumnLabel, this.ColumnAmount, this.ColumnRate, this.ColumnTarget, this.ColumnStatus });
            this.ResultGrid.Name = "ResultGrid";
            this.ResultGrid.TabIndex = 150;
            this.ResultGrid.CellMouseClick += new DataGridViewCellMouseEventHandler(this.ShowCellMenu);
            this.ResultGrid.MouseMove += new MouseEventHandler(this.OnResultGridMouseMove);
            this.ResultGrid.MouseLeave += new EventHandler(this.HideHeaderTip);
            this.GroupBox9.Location = new System.Drawing.Point(6, 6);
            this.GroupBox9.Size = new System.Drawing.Size(730, 394);
            this.GroupBox9.Name = "GroupBox9";
            this.GroupBox9.TabIndex = 151;
            this.GroupBox9.Text = "GroupBox9";
            this.GroupBox9.Controls.Add(this.Label4);
            this.GroupBox9.Controls.Add(this.Label3);
            this.GroupBox9.Controls.Add(this.PictureBox4);
            this.GroupBox9.Controls.Add(this.HintLabel);
            this.GroupBox9.Controls.Add(this.label30);
            this.GroupBox9.Controls.Add(this.ResultGrid);
            this.TabPage7.Name = "TabPage7";
            this.TabPage7.Text = "TabPage7";
            this.TabPage7.AutoScroll = true;
            this.TabPage7.TabIndex = 152;
            this.TabPage7.Controls.Add(this.GroupBox9);
            // ExtraTab
            // ExtraGroup
            // ExtraLabel
            this.ExtraLabel.Location = new System.Drawing.Point(10, 20);
            this.ExtraLabel.Size = new System.Drawing.Size(220, 20);
            this.ExtraLabel.Name = "ExtraLabel";
            this.ExtraLabel.TabIndex = 153;
            this.ExtraLabel.Text = "ExtraLabel";
            // JclMjWgJlBox
            this.JclMjWgJlBox.Location = new System.Drawing.Point(250, 20);
            this.JclMjWgJlBox.Size = new System.Drawing.Size(220, 21);
            this.JclMjWgJlBox.Name = "JclMjWgJlBox";
            this.JclMjWgJlBox.TabIndex = 154;
            // JclMjWgJclBox
            this.JclMjWgJclBox.Location = new System.Drawing.Point(490, 20);
            this.JclMjWgJclBox.Size = new System.Drawing.Size(220, 21);
            this.JclMjWgJclBox.Name = "JclMjWgJclBox";
            this.JclMjWgJclBox.TabIndex = 155;
            // JclMjWgCtlBox
            this.JclMjWgCtlBox.Location = new System.Drawing.Point(10, 47);
            this.JclMjWgCtlBox.Size = new System.Drawing.Size(220, 21);
            this.JclMjWgCtlBox.Name = "JclMjWgCtlBox";
            this.JclMjWgCtlBox.TabIndex = 156;
            // JclMjWgXtlBox
            this.JclMjWgXtlBox.Location = new System.Drawing.Point(250, 47);
            this.JclMjWgXtlBox.Size = new System.Drawing.Size(220, 21);
            this.JclMjWgXtlBox.Name = "JclMjWgXtlBox";
            this.JclMjWgXtlBox.TabIndex = 157;
            // JclBjWgJlBox
            this.JclBjWgJlBox.Location = new System.Drawing.Point(490, 47);
            this.JclBjWgJlBox.Size = new System.Drawing.Size(220, 21);
            this.JclBjWgJlBox.Name = "JclBjWgJlBox";
            this.JclBjWgJlBox.TabIndex = 158;
            // JclBjWgJclBox
            this.JclBjWgJclBox.Location = new System.Drawing.Point(10, 74);
            this.JclBjWgJclBox.Size = new System.Drawing.Size(220, 21);
            this.JclBjWgJclBox.Name = "JclBjWgJclBox";
            this.JclBjWgJclBox.TabIndex = 159;
            // JclBjWgCtlBox
            this.JclBjWgCtlBox.Location = new System.Drawing.Point(250, 74);
            this.JclBjWgCtlBox.Size = new System.Drawing.Size(220, 21);
            this.JclBjWgCtlBox.Name = "JclBjWgCtlBox";
            this.JclBjWgCtlBox.TabIndex = 160;
            // JclBjWgXtlBox
            this.JclBjWgXtlBox.Location = new System.Drawing.Point(490, 74);
            this.JclBjWgXtlBox.Size = new System.Drawing.Size(220, 21);
            this.JclBjWgXtlBox.Name = "JclBjWgXtlBox";
            this.JclBjWgXtlBox.TabIndex = 161;
            // ExtraOptionB
            this.ExtraOptionB.Location = new System.Drawing.Point(10, 101);
            this.ExtraOptionB.Size = new System.Drawing.Size(220, 24);
            this.ExtraOptionB.Name = "ExtraOptionB";
            this.ExtraOptionB.TabIndex = 162;
            this.ExtraOptionB.Text = "ExtraOptionB";
            // ExtraOptionA
            this.ExtraOptionA.Location = new System.Drawing.Point(250, 101);
            this.ExtraOptionA.Size = new System.Drawing.Size(220, 24);
            this.ExtraOptionA.Name = "ExtraOptionA";
            this.ExtraOptionA.TabIndex = 163;
            this.ExtraOptionA.Text = "ExtraOptionA";
            this.ExtraGroup.Location = new System.Drawing.Point(6, 6);
            this.ExtraGroup.Size = new System.Drawing.Size(730, 135);
            this.ExtraGroup.Name = "ExtraGroup";
            this.ExtraGroup.TabIndex = 164;
            this.ExtraGroup.Text = "ExtraGroup";
            this.ExtraGroup.Controls.Add(this.ExtraLabel);
            this.ExtraGroup.Controls.Add(this.JclMjWgJlBox);
            this.ExtraGroup.Controls.Add(this.JclMjWgJclBox);
            this.ExtraGroup.Controls.Add(this.JclMjWgCtlBox);
            this.ExtraGroup.Controls.Add(this.JclMjWgXtlBox);
            this.ExtraGroup.Controls.Add(this.JclBjWgJlBox);
            this.ExtraGroup.Controls.Add(this.JclBjWgJclBox);
            this.ExtraGroup.Controls.Add(this.JclBjWgCtlBox);
            this.ExtraGroup.Controls.Add(this.JclBjWgXtlBox);
            this.ExtraGroup.Controls.Add(this.ExtraOptionB);
            this.ExtraGroup.Controls.Add(this.ExtraOptionA);
            // ExtraPanel
            // textBox_jcl_yanshenLen_1
            this.textBox_jcl_yanshenLen_1.Location = new System.Drawing.Point(10, 6);
            this.textBox_jcl_yanshenLen_1.Size = new System.Drawing.Size(220, 21);
            this.textBox_jcl_yanshenLen_1.Name = "textBox_jcl_yanshenLen_1";
            this.textBox_jcl_yanshenLen_1.TabIndex = 165;
            // button1
            this.button1.Location = new System.Drawing.Point(250, 6);
            this.button1.Size = new System.Drawing.Size(100, 24);
            this.button1.Name = "button1";
            this.button1.TabIndex = 166;
            this.button1.Text = "button1";
            this.button1.Click += new EventHandler(this.EditJclExtension1);
            // textBox_jcl_yanshenLen_2
            this.textBox_jcl_yanshenLen_2.Location = new System.Drawing.Point(490, 6);
            this.textBox_jcl_yanshenLen_2.Size = new System.Drawing.Size(220, 21);
            this.textBox_jcl_yanshenLen_2.Name = "textBox_jcl_yanshenLen_2";
            this.textBox_jcl_yanshenLen_2.TabIndex = 167;
            // button2
            this.button2.Location = new System.Drawing.Point(10, 36);
            this.button2.Size = new System.Drawing.Size(100, 24);
            this.button2.Name = "button2";
            this.button2.TabIndex = 168;
            this.button2.Text = "button2";
            this.button2.Click += new EventHandler(this.EditJclExtension2);
            // textBox_jcl_yanshenLen_n
            this.textBox_jcl_yanshenLen_n.Location = new System.Drawing.Point(250, 36);
            this.textBox_jcl_yanshenLen_n.Size = new System.Drawing.Size(220, 21);
            this.textBox_jcl_yanshenLen_n.Name = "textBox_jcl_yanshenLen_n";
            this.textBox_jcl_yanshenLen_n.TabIndex = 169;
            // button3
            this.button3.Location = new System.Drawing.Point(490, 36);
            this.button3.Size = new System.Drawing.Size(100, 24);
            this.button3.Name = "button3";
            this.button3.TabIndex = 170;
            this.button3.Text = "button3";
            this.button3.Click += new EventHandler(this.EditJclExtensionN);
            this.ExtraPanel.Location = new System.Drawing.Point(6, 147);
            this.ExtraPanel.Size = new System.Drawing.Size(730, 72);
            this.ExtraPanel.Name = "ExtraPanel";
            this.ExtraPanel.TabIndex = 171;
            this.ExtraPanel.Controls.Add(this.textBox_jcl_yanshenLen_1);
            this.ExtraPanel.Controls.Add(this.button1);
            this.ExtraPanel.Controls.Add(this.textBox_jcl_yanshenLen_2);
            this.ExtraPanel.Controls.Add(this.button2);
            this.ExtraPanel.Controls.Add(this.textBox_jcl_yanshenLen_n);
            this.ExtraPanel.Controls.Add(this.button3);
            this.ExtraTab.Name = "ExtraTab";
            this.ExtraTab.Text = "ExtraTab";
            this.ExtraTab.AutoScroll = true;
            this.ExtraTab.TabIndex = 172;
            this.ExtraTab.Controls.Add(this.ExtraGroup);
            this.ExtraTab.Controls.Add(this.ExtraPanel);
            // LiveTab
            // LiveGroup
            // LiveTitleLabel
            this.LiveTitleLabel.Location = new System.Drawing.Point(10, 20);
            this.LiveTitleLabel.Size = new System.Drawing.Size(220, 20);
            this.LiveTitleLabel.Name = "LiveTitleLabel";
            this.LiveTitleLabel.TabIndex = 173;
            this.LiveTitleLabel.Text = "LiveTitleLabel";
            // MergeCombo
            this.MergeCombo.Location = new System.Drawing.Point(250, 20);
            this.MergeCombo.Size = new System.Drawing.Size(150, 21);
            this.MergeCombo.Name = "MergeCombo";
            this.MergeCombo.TabIndex = 174;
            this.MergeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.MergeCombo.Items.AddRange(new object[] { "0", "1" });
            // checkBox_isHebing
            this.checkBox_isHebing.Location = new System.Drawing.Point(490, 20);
            this.checkBox_isHebing.Size = new System.Drawing.Size(220, 24);
            this.checkBox_isHebing.Name = "checkBox_isHebing";
            this.checkBox_isHebing.TabIndex = 175;
            this.checkBox_isHebing.Text = "checkBox_isHebing";
            // MergeCheck
            this.MergeCheck.Location = new System.Drawing.Point(10, 50);
            this.MergeCheck.Size = new System.Drawing.Size(220, 24);
            this.MergeCheck.Name = "MergeCheck";
            this.MergeCheck.TabIndex = 176;
            this.MergeCheck.Text = "MergeCheck";
            // LiveStatusLabel
            this.LiveStatusLabel.Location = new System.Drawing.Point(250, 50);
            this.LiveStatusLabel.Size = new System.Drawing.Size(220, 20);
            this.LiveStatusLabel.Name = "LiveStatusLabel";
            this.LiveStatusLabel.TabIndex = 177;
            this.LiveStatusLabel.Text = "LiveStatusLabel";
            // QtCeShiJianJunBox
            this.QtCeShiJianJunBox.Location = new System.Drawing.Point(490, 50);
            this.QtCeShiJianJunBox.Size = new System.Drawing.Size(220, 21);
            this.QtCeShiJianJunBox.Name = "QtCeShiJianJunBox";
            this.QtCeShiJianJunBox.TabIndex = 178;
            // QtFuShiJianJunBox
            this.QtFuShiJianJunBox.Location = new System.Drawing.Point(10, 80);
            this.QtFuShiJianJunBox.Size = new System.Drawing.Size(220, 21);
            this.QtFuShiJianJunBox.Name = "QtFuShiJianJunBox";
            this.QtFuShiJianJunBox.TabIndex = 179;
            // QtFuShiFangDaBox
            this.QtFuShiFangDaBox.Location = new System.Drawing.Point(250, 80);
            this.QtFuShiFangDaBox.Size = new System.Drawing.Size(220, 21);
            this.QtFuShiFangDaBox.Name = "QtFuShiFangDaBox";
            this.QtFuShiFangDaBox.TabIndex = 180;
            this.QtFuShiFangDaBox.Enter += new EventHandler(this.CaptureText);
            this.QtFuShiFangDaBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateDecimal);
            // LiveNoteLabel
            this.LiveNoteLabel.Location = new System.Drawing.Point(490, 80);
            this.LiveNoteLabel.Size = new System.Drawing.Size(220, 20);
            this.LiveNoteLabel.Name = "LiveNoteLabel";
            this.LiveNoteLabel.TabIndex = 181;
            this.LiveNoteLabel.Text = "LiveNoteLabel";
            // QtWgAngleBox
            this.QtWgAngleBox.Location = new System.Drawing.Point(10, 107);
            this.QtWgAngleBox.Size = new System.Drawing.Size(220, 21);
            this.QtWgAngleBox.Name = "QtWgAngleBox";
            this.QtWgAngleBox.TabIndex = 182;
            // QtWgLenBox
            this.QtWgLenBox.Location = new System.Drawing.Point(250, 107);
            this.QtWgLenBox.Size = new System.Drawing.Size(220, 21);
            this.QtWgLenBox.Name = "QtWgLenBox";
            this.QtWgLenBox.TabIndex = 183;
            // QtSrLenBox
            this.QtSrLenBox.Location = new System.Drawing.Point(490, 107);
            this.QtSrLenBox.Size = new System.Drawing.Size(220, 21);
            this.QtSrLenBox.Name = "QtSrLenBox";
            this.QtSrLenBox.TabIndex = 184;
            // LagouTipCheck
            this.LagouTipCheck.Location = new System.Drawing.Point(10, 134);
            this.LagouTipCheck.Size = new System.Drawing.Size(220, 24);
            this.LagouTipCheck.Name = "LagouTipCheck";
            this.LagouTipCheck.TabIndex = 185;
            this.LagouTipCheck.Text = "LagouTipCheck";
            // LagouTipBox
            this.LagouTipBox.Location = new System.Drawing.Point(250, 134);
            this.LagouTipBox.Size = new System.Drawing.Size(220, 21);
            this.LagouTipBox.Name = "LagouTipBox";
            this.LagouTipBox.TabIndex = 186;
            this.LiveGroup.Location = new System.Drawing.Point(6, 6);
            this.LiveGroup.Size = new System.Drawing.Size(730, 168);
            this.LiveGroup.Name = "LiveGroup";
            this.LiveGroup.TabIndex = 187;
            this.LiveGroup.Text = "LiveGroup";
            this.LiveGroup.Controls.Add(this.LiveTitleLabel);
            this.LiveGroup.Controls.Add(this.MergeCombo);
            this.LiveGroup.Controls.Add(this.checkBox_isHebing);
            this.LiveGroup.Controls.Add(this.MergeCheck);
            this.LiveGroup.Controls.Add(this.LiveStatusLabel);
            this.LiveGroup.Controls.Add(this.QtCeShiJianJunBox);
            this.LiveGroup.Controls.Add(this.QtFuShiJianJunBox);
            this.LiveGroup.Controls.Add(this.QtFuShiFangDaBox);
            this.LiveGroup.Controls.Add(this.LiveNoteLabel);
            this.LiveGroup.Controls.Add(this.QtWgAngleBox);
            this.LiveGroup.Controls.Add(this.QtWgLenBox);
            this.LiveGroup.Controls.Add(this.QtSrLenBox);
            this.LiveGroup.Controls.Add(this.LagouTipCheck);
            this.LiveGroup.Controls.Add(this.LagouTipBox);
            // MergeGroup
            // MergeLabel
            this.MergeLabel.Location = new System.Drawing.Point(10, 20);
            this.MergeLabel.Size = new System.Drawing.Size(220, 20);
            this.MergeLabel.Name = "MergeLabel";
            this.MergeLabel.TabIndex = 188;
            this.MergeLabel.Text = "MergeLabel";
            // MergeEnableCheck
            this.MergeEnableCheck.Location = new System.Drawing.Point(250, 20);
            this.MergeEnableCheck.Size = new System.Drawing.Size(220, 24);
            this.MergeEnableCheck.Name = "MergeEnableCheck";
            this.MergeEnableCheck.TabIndex = 189;
            this.MergeEnableCheck.Text = "MergeEnableCheck";
            // MergeOffsetBox
            this.MergeOffsetBox.Location = new System.Drawing.Point(490, 20);
            this.MergeOffsetBox.Size = new System.Drawing.Size(220, 21);
            this.MergeOffsetBox.Name = "MergeOffsetBox";
            this.MergeOffsetBox.TabIndex = 190;
            this.MergeOffsetBox.Enter += new EventHandler(this.CaptureText);
            this.MergeOffsetBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateDigits);
            // MergeStepBox
            this.MergeStepBox.Location = new System.Drawing.Point(10, 50);
            this.MergeStepBox.Size = new System.Drawing.Size(220, 21);
            this.MergeStepBox.Name = "MergeStepBox";
            this.MergeStepBox.TabIndex = 191;
            this.MergeStepBox.Enter += new EventHandler(this.CaptureText);
            this.MergeStepBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateDigits);
            // MergeLimitBox
            this.MergeLimitBox.Location = new System.Drawing.Point(250, 50);
            this.MergeLimitBox.Size = new System.Drawing.Size(220, 21);
            this.MergeLimitBox.Name = "MergeLimitBox";
            this.MergeLimitBox.TabIndex = 192;
            this.MergeLimitBox.Enter += new EventHandler(this.CaptureText);
            this.MergeLimitBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateDigits);
            // DianTieDLen2Box
            this.DianTieDLen2Box.Location = new System.Drawing.Point(490, 50);
            this.DianTieDLen2Box.Size = new System.Drawing.Size(220, 21);
            this.DianTieDLen2Box.Name = "DianTieDLen2Box";
            this.DianTieDLen2Box.TabIndex = 193;
            this.DianTieDLen2Box.Enter += new EventHandler(this.CaptureText);
            this.DianTieDLen2Box.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateDigits);
            // MergeLevelCombo
            this.MergeLevelCombo.Location = new System.Drawing.Point(10, 77);
            this.MergeLevelCombo.Size = new System.Drawing.Size(150, 21);
            this.MergeLevelCombo.Name = "MergeLevelCombo";
            this.MergeLevelCombo.TabIndex = 194;
            this.MergeLevelCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.MergeLevelCombo.Items.AddRange(new object[] { "按主筋自动计算", "C25" });
            // QtDianTieLenBox
            this.QtDianTieLenBox.Location = new System.Drawing.Point(250, 77);
            this.QtDianTieLenBox.Size = new System.Drawing.Size(220, 21);
            this.QtDianTieLenBox.Name = "QtDianTieLenBox";
            this.QtDianTieLenBox.TabIndex = 195;
            // DianTieGenShuCombo
            this.DianTieGenShuCombo.Location = new System.Drawing.Point(490, 77);
            this.DianTieGenShuCombo.Size = new System.Drawing.Size(150, 21);
            this.DianTieGenShuCombo.Name = "DianTieGenShuCombo";
            this.DianTieGenShuCombo.TabIndex = 196;
            this.DianTieGenShuCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DianTieGenShuCombo.Items.AddRange(new object[] { "0", "1" });
            // MergePanel
            // MergeCountLabel
            this.MergeCountLabel.Location = new System.Drawing.Point(10, 6);
            this.MergeCountLabel.Size = new System.Drawing.Size(220, 20);
            this.MergeCountLabel.Name = "MergeCountLabel";
            this.MergeCountLabel.TabIndex = 197;
            this.MergeCountLabel.Text = "MergeCountLabel";
            // MergeRateLabel
            this.MergeRateLabel.Location = new System.Drawing.Point(250, 6);
            this.MergeRateLabel.Size = new System.Drawing.Size(220, 20);
            this.MergeRateLabel.Name = "MergeRateLabel";
            this.MergeRateLabel.TabIndex = 198;
            this.MergeRateLabel.Text = "MergeRateLabel";
            // MergeTypeLabel
            this.MergeTypeLabel.Location = new System.Drawing.Point(490, 6);
            this.MergeTypeLabel.Size = new System.Drawing.Size(220, 20);
            this.MergeTypeLabel.Name = "MergeTypeLabel";
            this.MergeTypeLabel.TabIndex = 199;
            this.MergeTypeLabel.Text = "MergeTypeLabel";
            // MergeModeCombo
            this.MergeModeCombo.Location = new System.Drawing.Point(10, 32);
            this.MergeModeCombo.Size = new System.Drawing.Size(150, 21);
            this.MergeModeCombo.Name = "MergeModeCombo";
            this.MergeModeCombo.TabIndex = 200;
            this.MergeModeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            // MergeWidthBox
            this.MergeWidthBox.Location = new System.Drawing.Point(250, 32);
            this.MergeWidthBox.Size = new System.Drawing.Size(220, 21);
            this.MergeWidthBox.Name = "MergeWidthBox";
            this.MergeWidthBox.TabIndex = 201;
            this.MergeWidthBox.Enter += new EventHandler(this.CaptureText);
            this.MergeWidthBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateRangeFormat);
            this.MergePanel.Location = new System.Drawing.Point(6, 104);
            this.MergePanel.Size = new System.Drawing.Size(730, 65);
            this.MergePanel.Name = "MergePanel";
            this.MergePanel.TabIndex = 202;
            this.MergePanel.Controls.Add(this.MergeCountLabel);
            this.MergePanel.Controls.Add(this.MergeRateLabel);
            this.MergePanel.Controls.Add(this.MergeTypeLabel);
            this.MergePanel.Controls.Add(this.MergeModeCombo);
            this.MergePanel.Controls.Add(this.MergeWidthBox);
            this.MergeGroup.Location = new System.Drawing.Point(6, 180);
            this.MergeGroup.Size = new System.Drawing.Size(730, 179);
            this.MergeGroup.Name = "MergeGroup";
            this.MergeGroup.TabIndex = 203;
            this.MergeGroup.Text = "MergeGroup";
            this.MergeGroup.Controls.Add(this.MergeLabel);
            this.MergeGroup.Controls.Add(this.MergeEnableCheck);
            this.MergeGroup.Controls.Add(this.MergeOffsetBox);
            this.MergeGroup.Controls.Add(this.MergeStepBox);
            this.MergeGroup.Controls.Add(this.MergeLimitBox);
            this.MergeGroup.Controls.Add(this.DianTieDLen2Box);
            this.MergeGroup.Controls.Add(this.MergeLevelCombo);
            this.MergeGroup.Controls.Add(this.QtDianTieLenBox);
            this.MergeGroup.Controls.Add(this.DianTieGenShuCombo);
            this.MergeGroup.Controls.Add(this.MergePanel);
            // ProfitGroup
            // Panel3
            // ProfitLabel
            this.ProfitLabel.Location = new System.Drawing.Point(10, 6);
            this.ProfitLabel.Size = new System.Drawing.Size(220, 20);
            this.ProfitLabel.Name = "ProfitLabel";
            this.ProfitLabel.TabIndex = 204;
            this.ProfitLabel.Text = "ProfitLabel";
            // Label27
            this.Label27.Location = new System.Drawing.Point(250, 6);
            this.Label27.Size = new System.Drawing.Size(220, 20);
            this.Label27.Name = "Label27";
            this.Label27.TabIndex = 205;
            this.Label27.Text = "Label27";
            // ProfitTargetLabel
            this.ProfitTargetLabel.Location = new System.Drawing.Point(490, 6);
            this.ProfitTargetLabel.Size = new System.Drawing.Size(220, 20);
            this.ProfitTargetLabel.Name = "ProfitTargetLabel";
            this.ProfitTargetLabel.TabIndex = 206;
            this.ProfitTargetLabel.Text = "ProfitTargetLabel";
            // ProfitValueLabel
            this.ProfitValueLabel.Location = new System.Drawing.Point(10, 32);
            this.ProfitValueLabel.Size = new System.Drawing.Size(220, 20);
            this.ProfitValueLabel.Name = "ProfitValueLabel";
            this.ProfitValueLabel.TabIndex = 207;
            this.ProfitValueLabel.Text = "ProfitValueLabel";
            // label32
            this.label32.Location = new System.Drawing.Point(250, 32);
            this.label32.Size = new System.Drawing.Size(220, 20);
            this.label32.Name = "label32";
            this.label32.TabIndex = 208;
            this.label32.Text = "label32";
            this.Panel3.Location = new System.Drawing.Point(6, 20);
            this.Panel3.Size = new System.Drawing.Size(730, 64);
            this.Panel3.Name = "Panel3";
            this.Panel3.TabIndex = 209;
            this.Panel3.Controls.Add(this.ProfitLabel);
            this.Panel3.Controls.Add(this.Label27);
            this.Panel3.Controls.Add(this.ProfitTargetLabel);
            this.Panel3.Controls.Add(this.ProfitValueLabel);
            this.Panel3.Controls.Add(this.label32);
            this.ProfitGroup.Location = new System.Drawing.Point(6, 365);
            this.ProfitGroup.Size = new System.Drawing.Size(730, 94);
            this.ProfitGroup.Name = "ProfitGroup";
            this.ProfitGroup.TabIndex = 210;
            this.ProfitGroup.Text = "ProfitGroup";
            this.ProfitGroup.Controls.Add(this.Panel3);
            // RiskGroup
            // RiskLabel
            this.RiskLabel.Location = new System.Drawing.Point(10, 20);
            this.RiskLabel.Size = new System.Drawing.Size(220, 20);
            this.RiskLabel.Name = "RiskLabel";
            this.RiskLabel.TabIndex = 211;
            this.RiskLabel.Text = "RiskLabel";
            // RiskValueLabel
            this.RiskValueLabel.Location = new System.Drawing.Point(250, 20);
            this.RiskValueLabel.Size = new System.Drawing.Size(220, 20);
            this.RiskValueLabel.Name = "RiskValueLabel";
            this.RiskValueLabel.TabIndex = 212;
            this.RiskValueLabel.Text = "RiskValueLabel";
            this.RiskGroup.Location = new System.Drawing.Point(6, 465);
            this.RiskGroup.Size = new System.Drawing.Size(730, 50);
            this.RiskGroup.Name = "RiskGroup";
            this.RiskGroup.TabIndex = 213;
            this.RiskGroup.Text = "RiskGroup";
            this.RiskGroup.Controls.Add(this.RiskLabel);
            this.RiskGroup.Controls.Add(this.RiskValueLabel);
            // ReserveGroup
            // SettingLabel01
            this.SettingLabel01.Location = new System.Drawing.Point(10, 20);
            this.SettingLabel01.Size = new System.Drawing.Size(220, 20);
            this.SettingLabel01.Name = "SettingLabel01";
            this.SettingLabel01.TabIndex = 214;
            this.SettingLabel01.Text = "SettingLabel01";
            // SettingBox07
            this.SettingBox07.Location = new System.Drawing.Point(250, 20);
            this.SettingBox07.Size = new System.Drawing.Size(220, 21);
            this.SettingBox07.Name = "SettingBox07";
            this.SettingBox07.TabIndex = 215;
            this.SettingBox07.Enter += new EventHandler(this.CaptureText);
            this.SettingBox07.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateCode);
            // SettingLabel02
            this.SettingLabel02.Location = new System.Drawing.Point(490, 20);
            this.SettingLabel02.Size = new System.Drawing.Size(220, 20);
            this.SettingLabel02.Name = "SettingLabel02";
            this.SettingLabel02.TabIndex = 216;
            this.SettingLabel02.Text = "SettingLabel02";
            // SettingBox15
            this.SettingBox15.Location = new System.Drawing.Point(10, 47);
            this.SettingBox15.Size = new System.Drawing.Size(220, 21);
            this.SettingBox15.Name = "SettingBox15";
            this.SettingBox15.TabIndex = 217;
            this.SettingBox15.Enter += new EventHandler(this.CaptureText);
            this.SettingBox15.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateName);
            // SettingLabel03
            this.SettingLabel03.Location = new System.Drawing.Point(250, 47);
            this.SettingLabel03.Size = new System.Drawing.Size(220, 20);
            this.SettingLabel03.Name = "SettingLabel03";
            this.SettingLabel03.TabIndex = 218;
            this.SettingLabel03.Text = "SettingLabel03";
            // GuJinExtraBox
            this.GuJinExtraBox.Location = new System.Drawing.Point(490, 47);
            this.GuJinExtraBox.Size = new System.Drawing.Size(220, 21);
            this.GuJinExtraBox.Name = "GuJinExtraBox";
            this.GuJinExtraBox.TabIndex = 219;
            this.GuJinExtraBox.Enter += new EventHandler(this.CaptureText);
            this.GuJinExtraBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateOptionalPattern);
            this.ReserveGroup.Location = new System.Drawing.Point(6, 521);
            this.ReserveGroup.Size = new System.Drawing.Size(730, 78);
            this.ReserveGroup.Name = "ReserveGroup";
            this.ReserveGroup.TabIndex = 220;
            this.ReserveGroup.Text = "ReserveGroup";
            this.ReserveGroup.Controls.Add(this.SettingLabel01);
            this.ReserveGroup.Controls.Add(this.SettingBox07);
            this.ReserveGroup.Controls.Add(this.SettingLabel02);
            this.ReserveGroup.Controls.Add(this.SettingBox15);
            this.ReserveGroup.Controls.Add(this.SettingLabel03);
            this.ReserveGroup.Controls.Add(this.GuJinExtraBox);
            this.LiveTab.Name = "LiveTab";
            this.LiveTab.Text = "LiveTab";
            this.LiveTab.AutoScroll = true;
            this.LiveTab.TabIndex = 221;
            this.LiveTab.Controls.Add(this.LiveGroup);
            this.LiveTab.Controls.Add(this.MergeGroup);
            this.LiveTab.Controls.Add(this.ProfitGroup);
            this.LiveTab.Controls.Add(this.RiskGroup);
            this.LiveTab.Controls.Add(this.ReserveGroup);
            // ParamTab
            // ParamGroup
            // ParamLabel
            this.ParamLabel.Location = new System.Drawing.Point(10, 20);
            this.ParamLabel.Size = new System.Drawing.Size(220, 20);
            this.ParamLabel.Name = "ParamLabel";
            this.ParamLabel.TabIndex = 222;
            this.ParamLabel.Text = "ParamLabel";
            // ParamLockCheck
            this.ParamLockCheck.Location = new System.Drawing.Point(250, 20);
            this.ParamLockCheck.Size = new System.Drawing.Size(220, 24);
            this.ParamLockCheck.Name = "ParamLockCheck";
            this.ParamLockCheck.TabIndex = 223;
            this.ParamLockCheck.Text = "ParamLockCheck";
            // ParamFlipCheck
            this.ParamFlipCheck.Location = new System.Drawing.Point(490, 20);
            this.ParamFlipCheck.Size = new System.Drawing.Size(220, 24);
            this.ParamFlipCheck.Name = "ParamFlipCheck";
            this.ParamFlipCheck.TabIndex = 224;
            this.ParamFlipCheck.Text = "ParamFlipCheck";
            // ParamMirrorCheck
            this.ParamMirrorCheck.Location = new System.Drawing.Point(10, 50);
            this.ParamMirrorCheck.Size = new System.Drawing.Size(220, 24);
            this.ParamMirrorCheck.Name = "ParamMirrorCheck";
            this.ParamMirrorCheck.TabIndex = 225;
            this.ParamMirrorCheck.Text = "ParamMirrorCheck";
            // ParamAutoCheck
            this.ParamAutoCheck.Location = new System.Drawing.Point(250, 50);
            this.ParamAutoCheck.Size = new System.Drawing.Size(220, 24);
            this.ParamAutoCheck.Name = "ParamAutoCheck";
            this.ParamAutoCheck.TabIndex = 226;
            this.ParamAutoCheck.Text = "ParamAutoCheck";
            // ParamResetCheck
            this.ParamResetCheck.Location = new System.Drawing.Point(490, 50);
            this.ParamResetCheck.Size = new System.Drawing.Size(220, 24);
            this.ParamResetCheck.Name = "ParamResetCheck";
            this.ParamResetCheck.TabIndex = 227;
            this.ParamResetCheck.Text = "ParamResetCheck";
            // ParamHoldCheck
            this.ParamHoldCheck.Location = new System.Drawing.Point(10, 80);
            this.ParamHoldCheck.Size = new System.Drawing.Size(220, 24);
            this.ParamHoldCheck.Name = "ParamHoldCheck";
            this.ParamHoldCheck.TabIndex = 228;
            this.ParamHoldCheck.Text = "ParamHoldCheck";
            // ParamStepCheck
            this.ParamStepCheck.Location = new System.Drawing.Point(250, 80);
            this.ParamStepCheck.Size = new System.Drawing.Size(220, 24);
            this.ParamStepCheck.Name = "ParamStepCheck";
            this.ParamStepCheck.TabIndex = 229;
            this.ParamStepCheck.Text = "ParamStepCheck";
            // ParamBreakCheck
            this.ParamBreakCheck.Location = new System.Drawing.Point(490, 80);
            this.ParamBreakCheck.Size = new System.Drawing.Size(220, 24);
            this.ParamBreakCheck.Name = "ParamBreakCheck";
            this.ParamBreakCheck.TabIndex = 230;
            this.ParamBreakCheck.Text = "ParamBreakCheck";
            // ParamEnableCheck
            this.ParamEnableCheck.Location = new System.Drawing.Point(10, 110);
            this.ParamEnableCheck.Size = new System.Drawing.Size(220, 24);
            this.ParamEnableCheck.Name = "ParamEnableCheck";
            this.ParamEnableCheck.TabIndex = 231;
            this.ParamEnableCheck.Text = "ParamEnableCheck";
            // SettingLabel04
            this.SettingLabel04.Location = new System.Drawing.Point(250, 110);
            this.SettingLabel04.Size = new System.Drawing.Size(220, 20);
            this.SettingLabel04.Name = "SettingLabel04";
            this.SettingLabel04.TabIndex = 232;
            this.SettingLabel04.Text = "SettingLabel04";
            // ParamCombo
            this.ParamCombo.Location = new System.Drawing.Point(490, 110);
            this.ParamCombo.Size = new System.Drawing.Size(150, 21);
            this.ParamCombo.Name = "ParamCombo";
            this.ParamCombo.TabIndex = 233;
            this.ParamCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ParamCombo.Items.AddRange(new object[] { "0", "1", "2", "3", "4", "5", "6" });
            this.ParamCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.ParamCombo.DrawItem += new DrawItemEventHandler(this.DrawColorItem);
            this.ParamGroup.Location = new System.Drawing.Point(6, 6);
            this.ParamGroup.Size = new System.Drawing.Size(730, 144);
            this.ParamGroup.Name = "ParamGroup";
            this.ParamGroup.TabIndex = 234;
            this.ParamGroup.Text = "ParamGroup";
            this.ParamGroup.Controls.Add(this.ParamLabel);
            this.ParamGroup.Controls.Add(this.ParamLockCheck);
            this.ParamGroup.Controls.Add(this.ParamFlipCheck);
            this.ParamGroup.Controls.Add(this.ParamMirrorCheck);
            this.ParamGroup.Controls.Add(this.ParamAutoCheck);
            this.ParamGroup.Controls.Add(this.ParamResetCheck);
            this.ParamGroup.Controls.Add(this.ParamHoldCheck);
            this.ParamGroup.Controls.Add(this.ParamStepCheck);
            this.ParamGroup.Controls.Add(this.ParamBreakCheck);
            this.ParamGroup.Controls.Add(this.ParamEnableCheck);
            this.ParamGroup.Controls.Add(this.SettingLabel04);
            this.ParamGroup.Controls.Add(this.ParamCombo);
            // RuleGroup
            // label49
            this.label49.Location = new System.Drawing.Point(10, 20);
            this.label49.Size = new System.Drawing.Size(220, 20);
            this.label49.Name = "label49";
            this.label49.TabIndex = 235;
            this.label49.Text = "label49";
            // label51
            this.label51.Location = new System.Drawing.Point(250, 20);
            this.label51.Size = new System.Drawing.Size(220, 20);
            this.label51.Name = "label51";
            this.label51.TabIndex = 236;
            this.label51.Text = "label51";
            // label52
            this.label52.Location = new System.Drawing.Point(490, 20);
            this.label52.Size = new System.Drawing.Size(220, 20);
            this.label52.Name = "label52";
            this.label52.TabIndex = 237;
            this.label52.Text = "label52";
            // label53
            this.label53.Location = new System.Drawing.Point(10, 46);
            this.label53.Size = new System.Drawing.Size(220, 20);
            this.label53.Name = "label53";
            this.label53.TabIndex = 238;
            this.label53.Text = "label53";
            this.RuleGroup.Location = new System.Drawing.Point(6, 156);
            this.RuleGroup.Size = new System.Drawing.Size(730, 76);
            this.RuleGroup.Name = "RuleGroup";
            this.RuleGroup.TabIndex = 239;
            this.RuleGroup.Text = "RuleGroup";
            this.RuleGroup.Controls.Add(this.label49);
            this.RuleGroup.Controls.Add(this.label51);
            this.RuleGroup.Controls.Add(this.label52);
            this.RuleGroup.Controls.Add(this.label53);
            this.ParamTab.Name = "ParamTab";
            this.ParamTab.Text = "ParamTab";
            this.ParamTab.AutoScroll = true;
            this.ParamTab.TabIndex = 240;
            this.ParamTab.Controls.Add(this.ParamGroup);
            this.ParamTab.Controls.Add(this.RuleGroup);
            // TabControl1
            this.TabControl1.Location = new System.Drawing.Point(0, 0);
            this.TabControl1.Size = new System.Drawing.Size(760, 560);
            this.TabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.TabControl1.Name = "TabControl1";
            this.TabControl1.SelectedIndex = 0;
            this.TabControl1.Controls.Add(this.TabPage1);
            this.TabControl1.Controls.Add(this.TabPage2);
            this.TabControl1.Controls.Add(this.TabPage3);
            this.TabControl1.Controls.Add(this.TabPage4);
            this.TabControl1.Controls.Add(this.TabPage5);
            this.TabControl1.Controls.Add(this.TabPage7);
            this.TabControl1.Controls.Add(this.ExtraTab);
            this.TabControl1.Controls.Add(this.LiveTab);
            this.TabControl1.Controls.Add(this.ParamTab);
            // ColumnKey
            this.ColumnKey.Name = "ColumnKey";
            this.ColumnKey.HeaderText = "ColumnKey";
            // ColumnLabel
            this.ColumnLabel.Name = "ColumnLabel";
            this.ColumnLabel.HeaderText = "ColumnLabel";
            // ColumnAmount
            this.ColumnAmount.Name = "ColumnAmount";
            this.ColumnAmount.HeaderText = "级别";
            // ColumnRate
            this.ColumnRate.Name = "ColumnRate";
            this.ColumnRate.HeaderText = "一级抗震";
            // ColumnTarget
            this.ColumnTarget.Name = "ColumnTarget";
            this.ColumnTarget.HeaderText = "二级抗震";
            // ColumnStatus
            this.ColumnStatus.Name = "ColumnStatus";
            this.ColumnStatus.HeaderText = "ColumnStatus";
            // ColumnMenu
            this.ColumnMenu.Name = "ColumnMenu";
            this.ColumnMenu.ItemClicked += new ToolStripItemClickedEventHandler(this.ColumnMenu_ItemClicked);
            // ShowSetting
            this.ShowSetting.Location = new System.Drawing.Point(10, 568);
            this.ShowSetting.Size = new System.Drawing.Size(160, 24);
            this.ShowSetting.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.ShowSetting.Name = "ShowSetting";
            this.ShowSetting.Text = "ShowSetting";
            this.ShowSetting.TabIndex = 241;
            // button_ok
            this.button_ok.Location = new System.Drawing.Point(180, 568);
            this.button_ok.Size = new System.Drawing.Size(100, 24);
            this.button_ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button_ok.Name = "button_ok";
            this.button_ok.Text = "button_ok";
            this.button_ok.TabIndex = 242;
            this.button_ok.Click += new EventHandler(this.SaveButton_Click);
            // btn_resetsetting
            this.btn_resetsetting.Location = new System.Drawing.Point(290, 568);
            this.btn_resetsetting.Size = new System.Drawing.Size(100, 24);
            this.btn_resetsetting.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btn_resetsetting.Name = "btn_resetsetting";
            this.btn_resetsetting.Text = "btn_resetsetting";
            this.btn_resetsetting.TabIndex = 243;
            this.btn_resetsetting.Click += new EventHandler(this.ResetButton_Click);
            // button_cancel
            this.button_cancel.Location = new System.Drawing.Point(400, 568);
            this.button_cancel.Size = new System.Drawing.Size(100, 24);
            this.button_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Text = "button_cancel";
            this.button_cancel.TabIndex = 244;
            this.button_cancel.Click += new EventHandler(this.SaveAndClose);
            // SetupForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 600);
            this.Controls.Add(this.TabControl1);
            this.Controls.Add(this.ShowSetting);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.btn_resetsetting);
            this.Controls.Add(this.button_cancel);
            this.Name = "SetupForm";
            this.Text = "SetupForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.OnSetupLoad);
            this.FormClosed += new FormClosedEventHandler(this.RestoreTopMost);
            ((System.ComponentModel.ISupportInitialize)(this.ResultGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox4)).EndInit();
            this.TabPage1.ResumeLayout(false);
            this.ZhuJinGroup.ResumeLayout(false);
            this.Panel_lae.ResumeLayout(false);
            this.GroupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.TabPage2.ResumeLayout(false);
            this.GroupBox4.ResumeLayout(false);
            this.TabPage3.ResumeLayout(false);
            this.GroupBox5.ResumeLayout(false);
            this.Panel4.ResumeLayout(false);
            this.TabPage4.ResumeLayout(false);
            this.GroupBox6.ResumeLayout(false);
            this.Panel6.ResumeLayout(false);
            this.TabPage5.ResumeLayout(false);
            this.GroupBox7.ResumeLayout(false);
            this.Panel5.ResumeLayout(false);
            this.TabPage7.ResumeLayout(false);
            this.GroupBox9.ResumeLayout(false);
            this.ExtraTab.ResumeLayout(false);
            this.ExtraGroup.ResumeLayout(false);
            this.ExtraPanel.ResumeLayout(false);
            this.LiveTab.ResumeLayout(false);
            this.LiveGroup.ResumeLayout(false);
            this.MergeGroup.ResumeLayout(false);
            this.MergePanel.ResumeLayout(false);
            this.ProfitGroup.ResumeLayout(false);
            this.Panel3.ResumeLayout(false);
            this.RiskGroup.ResumeLayout(false);
            this.ReserveGroup.ResumeLayout(false);
            this.ParamTab.ResumeLayout(false);
            this.ParamGroup.ResumeLayout(false);
            this.RuleGroup.ResumeLayout(false);
            this.TabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
