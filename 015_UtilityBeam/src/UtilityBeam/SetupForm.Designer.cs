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
    }
}
