/*
 * Collects the values of the setup form's checkboxes, text boxes, combo boxes and result grid into
 * the shared GeometryHelpers.Setup object and then persists it. SaveSetup reads the controls in a
 * fixed sequence. It copies text as-is, parses integer fields, clamps one value and turns the grid
 * rows into formatted strings. It calls Setup.Save and saves the application settings last. The
 * save button runs SaveSetup directly, while the reset button restores defaults in Setup and
 * pushes them back into the controls through ApplySetup without saving. Because every value is
 * written onto the shared Setup object, an exception partway through leaves the earlier fields
 * changed in memory but not saved.
 */
using BeamSettings;
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using UtilityBeam.Properties;

namespace UtilityBeam
{
	public partial class SetupForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Called from SaveButton_Click. Most controls are copied unconditionally, but several
		/// guarded steps keep the value already held in Setup when a control is disabled or its
		/// input is rejected. Setup.Save runs only after every assignment has succeeded.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveSetup()
		{
			GeometryHelpers.Setup.CY_KLTOLLK = KLTOLLK.Checked;
			GeometryHelpers.Setup.AnchorColumnFormula = label_lae_kzt1.Text;
			GeometryHelpers.Setup.AnchorBeamFormula = label_lae_kzt2.Text;
			GeometryHelpers.Setup.CY_JinYongLaeTable = cb_JinYong.Checked;
			// The two override strings are taken only when the table checkbox is cleared; when it
			// is checked, Setup keeps whatever it already held for them.
			if(!cb_JinYong.Checked)
			{
				GeometryHelpers.Setup.CY_Lea_KZQZ_Str = textBox_lae_zq.Text;
				GeometryHelpers.Setup.CY_Lea_KZLB_Str = textBox_lae_lb.Text;
			}
			// num is reused as a scratch variable for several of the parsed integer fields below.
			int num = GeometryHelpers.ParseFirstInt(LaeFuJiaBox.Text);
			GeometryHelpers.Setup.AdditionalOffset = num;
			GeometryHelpers.Setup.HaunchLapFormula = LaeJiaYeBox.Text;
			GeometryHelpers.Setup.HaunchBendFormula = SettingBox16.Text;
			num = GeometryHelpers.ParseFirstInt(MinLaeBox.Text);
			GeometryHelpers.Setup.CY_Min_Lae = num;
			GeometryHelpers.Setup.CY_DaJieChangDu = DaJieChangDuBox.Text;
			GeometryHelpers.Setup.CY_DanMianHanChuangDu = DanMianHanChuangDuBox.Text;
			GeometryHelpers.Setup.CY_ShuangMianHanChuangDu = SettingBox04.Text;
			GeometryHelpers.Setup.CY_DuiHanChangDu = DuiHanChangDuBox.Text;
			GeometryHelpers.Setup.CY_TaoTongJieTou = SettingBox05.Text;
			GeometryHelpers.Setup.CY_JiaLiJinLen = JiaLiJinLenBox.Text;
			GeometryHelpers.Setup.CY_JiaLiJin_TChang = JiaLiJinTChangBox.Text;
			GeometryHelpers.Setup.CY_CanZhaoXianYanShen = CanZhaoXianYanShenBox.Text;
			GeometryHelpers.Setup.CY_DuanBuFanSi = DuanBuFanSiCheck.Checked;
			GeometryHelpers.Setup.CY_135WGLen = SettingBox12.Text;
			GeometryHelpers.Setup.CY_180WGLen = SettingBox13.Text;
			GeometryHelpers.Setup.CY_ZhiMaoOver = checkBox_iszhimaoOver5.Checked;
			GeometryHelpers.Setup.CY_MianJinTongDuan = MianJinTongDuanBox.Text;
			GeometryHelpers.Setup.CY_ZhiZuoLen = GeometryHelpers.ParseFirstInt(textBox_zhujin_zhizuo.Text);
			GeometryHelpers.Setup.CY_ZhiZuoBaoHuCeng1 = SettingBox10.Text;
			GeometryHelpers.Setup.CY_ZhiZuoBaoHuCeng2 = SettingBox09.Text;
			num = GeometryHelpers.ParseFirstInt(SettingBox11.Text);
			GeometryHelpers.Setup.CY_XTLBaoHuCeng = num;
			GeometryHelpers.Setup.TopBarBendFormula = MjWgKlLlLBox.Text;
			GeometryHelpers.Setup.TopBarStraightBendFormula = MjWgWklZhiZuoBox.Text;
			GeometryHelpers.Setup.MJ_WG_WKL_ZhongZhiZuo = MjWgWklZhongZhiZuoBox.Text;
			GeometryHelpers.Setup.TopBarSupportFormula = MjWgKzlBox.Text;
			GeometryHelpers.Setup.TopBarSideFormula = MjWgXtlBox.Text;
			GeometryHelpers.Setup.MJ_0_Height = MjHeightBox.Text;
			GeometryHelpers.Setup.MJ_0_Height_Bottom = GeometryHelpers.ParseFirstInt(MjHeightBottomBox.Text);
			GeometryHelpers.Setup.ContractionAllowance = GeometryHelpers.ParseFirstInt(MjSuoJinBox.Text);
			GeometryHelpers.Setup.AnchorageFormula = MjXtlMaoGuBox.Text;
			// int.Parse on the combo text throws FormatException for anything that is not a whole
			// number, which aborts the method before Setup.Save is reached.
			GeometryHelpers.Setup.MJ_XTL_Type = int.Parse(comboBox_tiaoliang_type.Text);
			GeometryHelpers.Setup.XtlMatched = checkBox_isTiaoGarvoriaPeiJin.Checked;
			GeometryHelpers.Setup.MJ_ZhiZuoYanShen = checkBox_isLbianYanshen5.Checked;
			// Each of the three length boxes is copied only while it is enabled, so a disabled box
			// leaves its previous Setup value in place.
			if(textBox_yanshenLen_1.Enabled)
			{
				GeometryHelpers.Setup.MJ_YanShen1 = textBox_yanshenLen_1.Text;
			}
			if(textBox_yanshenLen_2.Enabled)
			{
				GeometryHelpers.Setup.MJ_YanShen2 = textBox_yanshenLen_2.Text;
			}
			if(textBox_yanshenLen_n.Enabled)
			{
				GeometryHelpers.Setup.MJ_YanShenN = textBox_yanshenLen_n.Text;
			}
			GeometryHelpers.Setup.BottomBar135Hook = checkBox_L_wangou_135.Checked;
			GeometryHelpers.Setup.BottomSupportOuterFlag = checkBox_KZL_wangou.Checked;
			GeometryHelpers.Setup.BottomBarBendFormula = DjWgKlWklBox.Text;
			GeometryHelpers.Setup.BottomBarMidFormula = DjWgJzlBox.Text;
			num = GeometryHelpers.ParseFirstInt(DjSuoJinBox.Text);
			// This is an upper bound only: 150 becomes 100, 40 stays 40, and values below zero are
			// not raised.
			if(num >= 100)
			{
				GeometryHelpers.Setup.ZoomStep = 100;
			}
			else
			{
				GeometryHelpers.Setup.ZoomStep = num;
			}
			GeometryHelpers.Setup.VerticalLineEnabled = DjZhiMaoXtCheck.Checked;
			GeometryHelpers.Setup.BottomAnchorFormula = DjMgLJzlBox.Text;
			GeometryHelpers.Setup.BottomAnchorSideFormula = DjMgXtlBox.Text;
			// The text goes through the type's explicit string conversion. The result is stored
			// back via ToString only when both SL and ZJ are positive, so text that converts to a
			// zero or negative spec leaves ConfigurationText unchanged.
			SL_JB_ZJ beamSpec = (SL_JB_ZJ)textBox_bottom_peizhi.Text;
			if(beamSpec.SL > 0 && beamSpec.ZJ > 0.0)
			{
				GeometryHelpers.Setup.ConfigurationText = beamSpec.ToString();
			}
			GeometryHelpers.Setup.DJ_ShangPing = DjShangPingBox.Text;
			GeometryHelpers.Setup.BottomHeightFormula = DjGaoDuBox.Text;
			// Combo indexes start at 0 while the stored mode starts at 1: the first entry gives 1,
			// and no selection (-1) gives 0.
			GeometryHelpers.Setup.AngleMode = BevelAngleCombo.SelectedIndex + 1;
			GeometryHelpers.Setup.SideBarBendFormula = SettingBox31.Text;
			GeometryHelpers.Setup.SideAnchorFormula = SettingBox33.Text;
			GeometryHelpers.Setup.SideAnchorNFormula = SettingBox32.Text;
			GeometryHelpers.Setup.SideMin600Flag = OptionCheck.Checked;
			GeometryHelpers.Setup.WaistLapFormulaG = SettingBox37.Text;
			GeometryHelpers.Setup.WaistLapFormulaN = SettingBox34.Text;
			num = GeometryHelpers.ParseFirstInt(SettingBox36.Text);
			GeometryHelpers.Setup.ReferenceHeight = num;
			GeometryHelpers.Setup.WaistTableCode = SettingBox65.Text;
			num = GeometryHelpers.ParseFirstInt(SettingBox35.Text);
			GeometryHelpers.Setup.WaistCoverThickness = num;
			GeometryHelpers.Setup.WaistTableDisabled = AutoSwitchCheck.Checked;
			// The in-memory table object is serialized through ToString, and a null table is saved
			// as an empty string.
			GeometryHelpers.Setup.YJ_Table = ((GeometryHelpers.Setup.yj_Table != null) ? GeometryHelpers.Setup.yj_Table.ToString() : "");
			GeometryHelpers.Setup.GJ_MiLeGarvoria = checkBox_GuJin_MLL.Checked;
			GeometryHelpers.Setup.GJ_MiLeGarvoriaBiLi = MiLeGarvoriaBiLiBox.Text;
			GeometryHelpers.Setup.GJ_Height = GuJinHeightBox.Text;
			GeometryHelpers.Setup.GJ_Width = GuJinWidthBox.Text;
			GeometryHelpers.Setup.GJ_DanZhiLen = GuJinDanZhiLenBox.Text;
			GeometryHelpers.Setup.GJ_LaGouLen = GuJinLaGouLenBox.Text;
			GeometryHelpers.Setup.GJ_LL_KouJian = (int)Utility.Val(GuJinLlKouJianBox.Text);
			GeometryHelpers.Setup.MainStepSize = GeometryHelpers.ParseFirstInt(GuJinZjZhuJinBox.Text);
			GeometryHelpers.Setup.RebarSpacing = (int)Utility.Val(GuJinDjJianJuBox.Text);
			GeometryHelpers.Setup.RebarDenseZone = GuJinJiaMiQuBox.Text;
			// Same index-plus-one mapping as AngleMode: the first entry stores 1.
			GeometryHelpers.Setup.InnerBoneDivision = comboBox_gujin_neigujunfen.SelectedIndex + 1;
			GeometryHelpers.Setup.GJ_UseZhi = cbox_Lagou.Checked;
			// An empty or whitespace-only box is refilled from the string table before parsing,
			// and the refilled text stays visible in the form.
			if(textBox_neigu_quzheng.Text.Trim().Length == 0)
			{
				textBox_neigu_quzheng.Text = StringResources.StringTable.GetString2(66686);
			}
			string[] array = textBox_neigu_quzheng.Text.Split(new char[]
			{
				','
			});
			List<int> list = new List<int>();
			// Each comma-separated piece is trimmed and kept only if it matches the string-table
			// pattern. Pieces that fail the match are dropped without error, but int.Parse still
			// throws if a matching piece is not a valid Int32.
			for(int i = 0; i < array.Length; i++)
			{
				string text = array[i].Trim();
				if(Regex.IsMatch(text, StringResources.StringTable.GetString2(66694)))
				{
					list.Add(int.Parse(text));
				}
			}
			// Sorting makes the stored array ascending whatever order the pieces were typed in:
			// pieces 50 and 25 become [25, 50].
			list.Sort();
			int[] array2 = new int[list.Count];
			list.CopyTo(array2);
			// If no piece survived, the previous GJ_NG_QuZhengMoShu array is kept rather than
			// replaced with an empty one.
			if(array2.Length != 0)
			{
				GeometryHelpers.Setup.GJ_NG_QuZhengMoShu = array2;
			}
			GeometryHelpers.Setup.GJ_NG_WidthAdd = (int)Utility.Val(GuJinNgWidthAddBox.Text);
			GeometryHelpers.Setup.HookStraightRebarList = textBox_lagou_zhijing.Text;
			GeometryHelpers.Setup.GJ_AutoDaJie = checkBox_autoDajie.Checked;
			GeometryHelpers.Setup.LaGouTongGuJin = checkBox_lagouTongGujin.Checked;
			GeometryHelpers.Setup.FiveDimensionCheckEnabled = checkBox_JCLgujin_5d.Checked;
			GeometryHelpers.Setup.FiveDimensionFlagEnabled = checkBox_Lgujin_5d.Checked;
			GeometryHelpers.Setup.GJ_JinYong = cb_JinYongGuJin.Checked;
			// Same null-to-empty serialization as YJ_Table above.
			GeometryHelpers.Setup.GJ_Table = ((GeometryHelpers.Setup.gj_Table != null) ? GeometryHelpers.Setup.gj_Table.ToString() : "");
			GeometryHelpers.Setup.GJ_DiaoJin_Num = textBox_diaojin_num.Text;
			GeometryHelpers.Setup.GJ_AddDiaoJin = AutoCloseCheck.Checked;
			GeometryHelpers.Setup.GJ_AddDiaoGu = GuJinAddDiaoGuCheck.Checked;
			GeometryHelpers.Setup.AutoBottomAngle = AdvancedCheck.Checked;
			GeometryHelpers.Setup.AutoBottomAngleText = GuJinZdDiJiaoStrBox.Text;
			GeometryHelpers.Setup.GJ_DingCengLL_JJ = GeometryHelpers.ParseFirstInt(GuJinDingCengLlJjBox.Text);
			GeometryHelpers.Setup.GJ_DingCengLL = checkBox_GuJin_TLL.Checked;
			// Each grid row becomes one line built from the string-table format with six
			// arguments. The list is assigned to YuanCaiChangDu only near the end of the method.
			List<string> list2 = new List<string>();
			string text2 = StringResources.StringTable.GetString2(66708);
			foreach(DataGridViewRow dataGridViewRow in ResultGrid.Rows)
			{
				// The loop stops at the first new-entry row or row without cells, so no row after
				// it is read.
				if(dataGridViewRow.IsNewRow || dataGridViewRow.Cells.Count == 0)
				{
					break;
				}
				List<string> lines = list2;
				string lineFormat = text2;
				object[] array3 = new object[6];
				array3[0] = dataGridViewRow.Cells[0].Value;
				array3[1] = dataGridViewRow.Cells[1].Value;
				// Columns 2 to 4 hold BeamJieTouEnum names, which are parsed case-insensitively
				// and stored as their byte value. An empty cell becomes 6, and an unknown name
				// makes Enum.Parse throw.
				array3[2] = ((dataGridViewRow.Cells[2].Value != null) ? ((byte)Enum.Parse(typeof(BeamJieTouEnum), dataGridViewRow.Cells[2].Value.ToString(), true)) : 6);
				array3[3] = ((dataGridViewRow.Cells[3].Value != null) ? ((byte)Enum.Parse(typeof(BeamJieTouEnum), dataGridViewRow.Cells[3].Value.ToString(), true)) : 6);
				array3[4] = ((dataGridViewRow.Cells[4].Value != null) ? ((byte)Enum.Parse(typeof(BeamJieTouEnum), dataGridViewRow.Cells[4].Value.ToString(), true)) : 6);
				// Column 5 is read with ToString and no null check, so this cell must hold a
				// value.
				array3[5] = dataGridViewRow.Cells[5].Value.ToString();
				lines.Add(string.Format(lineFormat, array3));
			}
			GeometryHelpers.Setup.MjHookSpacing = JclMjWgJlBox.Text;
			GeometryHelpers.Setup.MjHookCount = JclMjWgJclBox.Text;
			GeometryHelpers.Setup.MjHookTopLength = JclMjWgCtlBox.Text;
			GeometryHelpers.Setup.MjHookBottomLength = JclMjWgXtlBox.Text;
			GeometryHelpers.Setup.BjHookSpacing = JclBjWgJlBox.Text;
			GeometryHelpers.Setup.BjHookCount = JclBjWgJclBox.Text;
			GeometryHelpers.Setup.BjHookTopLength = JclBjWgCtlBox.Text;
			GeometryHelpers.Setup.BjHookBottomLength = JclBjWgXtlBox.Text;
			GeometryHelpers.Setup.IsStraightHook = ExtraOptionB.Checked;
			GeometryHelpers.Setup.Jcl_IsDiPing = ExtraOptionA.Checked;
			// Same enabled-only rule as the MJ extension lengths above.
			if(textBox_jcl_yanshenLen_1.Enabled)
			{
				GeometryHelpers.Setup.DJ_YanShen1 = textBox_jcl_yanshenLen_1.Text;
			}
			if(textBox_jcl_yanshenLen_2.Enabled)
			{
				GeometryHelpers.Setup.DJ_YanShen2 = textBox_jcl_yanshenLen_2.Text;
			}
			if(textBox_jcl_yanshenLen_n.Enabled)
			{
				GeometryHelpers.Setup.DJ_YanShenN = textBox_jcl_yanshenLen_n.Text;
			}
			GeometryHelpers.Setup.QT_BookShuXu = MergeCombo.SelectedIndex;
			GeometryHelpers.Setup.QT_IsHebing = checkBox_isHebing.Checked;
			GeometryHelpers.Setup.QT_BookMianJin_AnPai = MergeCheck.Checked;
			GeometryHelpers.Setup.QT_CeShiJianJun = GeometryHelpers.ParseFirstInt(QtCeShiJianJunBox.Text);
			GeometryHelpers.Setup.QT_FuShiJianJun = GeometryHelpers.ParseFirstInt(QtFuShiJianJunBox.Text);
			// Utility.Val reads the leading number with '.' as the decimal point, and 0 without one.
			GeometryHelpers.Setup.QT_FuShiFangDa = Utility.Val(QtFuShiFangDaBox.Text);
			num = GeometryHelpers.ParseFirstInt(QtWgAngleBox.Text);
			GeometryHelpers.Setup.QT_WG_Angle = num;
			// The ?? operator turns a null Text into an empty string.
			GeometryHelpers.Setup.QT_WG_Len = (QtWgLenBox.Text ?? "");
			GeometryHelpers.Setup.QT_SR_Len = QtSrLenBox.Text;
			GeometryHelpers.Setup.SideRebarStart = LagouTipCheck.Checked;
			GeometryHelpers.Setup.QT_IsCalDiantie = MergeEnableCheck.Checked;
			GeometryHelpers.Setup.QT_DianTie_SLen1 = GeometryHelpers.ParseFirstInt(MergeOffsetBox.Text);
			GeometryHelpers.Setup.QT_DianTie_SLen2 = GeometryHelpers.ParseFirstInt(MergeStepBox.Text);
			GeometryHelpers.Setup.QT_DianTie_DLen1 = GeometryHelpers.ParseFirstInt(MergeLimitBox.Text);
			GeometryHelpers.Setup.QT_DianTie_DLen2 = GeometryHelpers.ParseFirstInt(DianTieDLen2Box.Text);
			// With no selection, an empty string is stored instead of calling ToString on null.
			GeometryHelpers.Setup.QT_DianTie_GuiGe = ((MergeLevelCombo.SelectedItem != null) ? MergeLevelCombo.SelectedItem.ToString() : "");
			GeometryHelpers.Setup.QT_DianTie_Len = QtDianTieLenBox.Text;
			GeometryHelpers.Setup.QT_DianTie_GenShu = DianTieGenShuCombo.SelectedIndex;
			GeometryHelpers.Setup.YuanCaiChangDu = list2.ToArray();
			GeometryHelpers.Setup.JzbzEnabled = ParamLockCheck.Checked;
			GeometryHelpers.Setup.SizeCheck = ParamFlipCheck.Checked;
			GeometryHelpers.Setup.ZzywEnabled = ParamMirrorCheck.Checked;
			GeometryHelpers.Setup.XbywEnabled = ParamAutoCheck.Checked;
			GeometryHelpers.Setup.SzywEnabled = ParamResetCheck.Checked;
			GeometryHelpers.Setup.DjwzEnabled = ParamHoldCheck.Checked;
			GeometryHelpers.Setup.DjbzEnabled = ParamStepCheck.Checked;
			GeometryHelpers.Setup.ZxhEnabled = ParamBreakCheck.Checked;
			GeometryHelpers.Setup.KqyyEnabled = ParamEnableCheck.Checked;
			GeometryHelpers.Setup.LevelIndex = ParamCombo.SelectedIndex;
			// Setup is written first and the application settings second. If Setup.Save throws,
			// ShowSet is neither updated nor saved.
			GeometryHelpers.Setup.Save();
			Settings.Default.ShowSet = ShowSetting.Checked;
			Settings.Default.Save();
		}
		/// <summary>
		/// Restores Setup to its defaults and reloads the form from it without saving anything.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ResetButton_Click(object sender, EventArgs e)
		{
			// isReady receives the ShowSet value from before the reset. ShowSet is then set to
			// true in memory only, because Settings.Default.Save is not called here.
			isReady = Settings.Default.ShowSet;
			Settings.Default.ShowSet = true;
			// ApplySetup must follow ReSetSetup so the controls show the restored defaults rather
			// than the values entered before.
			GeometryHelpers.Setup.ReSetSetup();
			this.ApplySetup(GeometryHelpers.Setup);
		}
		/// <summary>
		/// Saves everything currently in the form. Any exception from parsing inside SaveSetup is
		/// not caught here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveButton_Click(object sender, EventArgs e)
		{
			this.SaveSetup();
		}
	}
}
