/*
 * Saves every setting of this RooFingSetup to a single string and loads them back from it.
 * SerializeSettings writes a version byte and then each value in a fixed order through a SnowFile,
 * and returns the file's data string. DeserializeSettings reads the same values in the same order,
 * skips groups that the version byte marks as absent, and then rebuilds the yj_Table and gj_Table
 * objects from their stored text. Values carry no names or tags, so each write call must match the
 * read call at the same position in type and order.
 */
using BeamSettings;
using Etable;
using Grand;
using Snow;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UtilityBeam
{
	public partial class RooFingSetup : IBeamConfigure
	{
		/// <summary>
		/// Builds the string that DeserializeSettings consumes. Every value is written by position
		/// only, so inserting, removing or reordering a write here requires the same change at the
		/// same place in DeserializeSettings. Otherwise every later value is read from the wrong
		/// bytes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string SerializeSettings()
		{
			// A fresh SnowFile holds only what this method writes. It is closed once its data has
			// been taken as a string.
			SnowFile settingsFile = new SnowFile();
			// The version byte is always 3. This writer always emits every version-gated group, so
			// data produced here always has the full layout. A new gated group needs a higher byte
			// here and a matching `version >` check on the read side.
			settingsFile.WriteByte(3);
			// Text values use VerClass.TextEncoding on both sides. Changing the encoding in only
			// one method would garble every text value.
			settingsFile.WriteText(this.AnchorColumnFormula, VerClass.TextEncoding);
			settingsFile.WriteText(this.AnchorBeamFormula, VerClass.TextEncoding);
			settingsFile.WriteText(this.CY_Lea_KZQZ_Str, VerClass.TextEncoding);
			settingsFile.WriteText(this.CY_Lea_KZLB_Str, VerClass.TextEncoding);
			// Int32 values are written as Int32 and must be read back with ReadInt32. Reading one
			// as a bool or as text would shift every later position.
			settingsFile.WriteInt32(this.AdditionalOffset);
			settingsFile.WriteText(this.HaunchBendFormula, VerClass.TextEncoding);
			settingsFile.WriteText(this.HaunchLapFormula, VerClass.TextEncoding);
			settingsFile.WriteInt32(this.CY_Min_Lae);
			settingsFile.WriteBool(this.CY_JinYongLaeTable);
			settingsFile.WriteBool(this.CY_ZhiMaoOver);
			settingsFile.WriteText(this.CY_MianJinTongDuan, VerClass.TextEncoding);
			settingsFile.WriteBool(this.CY_DuanBuFanSi);
			settingsFile.WriteText(this.CY_135WGLen, VerClass.TextEncoding);
			settingsFile.WriteText(this.CY_180WGLen, VerClass.TextEncoding);
			settingsFile.WriteText(this.CY_DaJieChangDu, VerClass.TextEncoding);
			settingsFile.WriteText(this.CY_DanMianHanChuangDu, VerClass.TextEncoding);
			settingsFile.WriteText(this.CY_ShuangMianHanChuangDu, VerClass.TextEncoding);
			settingsFile.WriteText(this.CY_DuiHanChangDu, VerClass.TextEncoding);
			settingsFile.WriteText(this.CY_TaoTongJieTou, VerClass.TextEncoding);
			settingsFile.WriteText(this.CY_JiaLiJinLen, VerClass.TextEncoding);
			settingsFile.WriteText(this.CY_JiaLiJin_TChang, VerClass.TextEncoding);
			settingsFile.WriteText(this.CY_CanZhaoXianYanShen, VerClass.TextEncoding);
			settingsFile.WriteInt32(this.CY_ZhiZuoLen);
			settingsFile.WriteText(this.CY_ZhiZuoBaoHuCeng1, VerClass.TextEncoding);
			settingsFile.WriteText(this.CY_ZhiZuoBaoHuCeng2, VerClass.TextEncoding);
			settingsFile.WriteInt32(this.CY_XTLBaoHuCeng);
			settingsFile.WriteText(this.TopBarBendFormula, VerClass.TextEncoding);
			settingsFile.WriteText(this.TopBarStraightBendFormula, VerClass.TextEncoding);
			settingsFile.WriteText(this.MJ_WG_WKL_ZhongZhiZuo, VerClass.TextEncoding);
			settingsFile.WriteText(this.TopBarSupportFormula, VerClass.TextEncoding);
			settingsFile.WriteText(this.TopBarSideFormula, VerClass.TextEncoding);
			settingsFile.WriteText(this.MJ_0_Height, VerClass.TextEncoding);
			settingsFile.WriteInt32(this.MJ_0_Height_Bottom);
			settingsFile.WriteInt32(this.ContractionAllowance);
			settingsFile.WriteText(this.AnchorageFormula, VerClass.TextEncoding);
			settingsFile.WriteInt32(this.MJ_XTL_Type);
			settingsFile.WriteBool(this.XtlMatched);
			settingsFile.WriteBool(this.MJ_ZhiZuoYanShen);
			settingsFile.WriteText(this.MJ_YanShen1, VerClass.TextEncoding);
			settingsFile.WriteText(this.MJ_YanShen2, VerClass.TextEncoding);
			settingsFile.WriteText(this.MJ_YanShenN, VerClass.TextEncoding);
			settingsFile.WriteText(this.BottomBarBendFormula, VerClass.TextEncoding);
			settingsFile.WriteText(this.BottomBarMidFormula, VerClass.TextEncoding);
			settingsFile.WriteBool(this.BottomBar135Hook);
			settingsFile.WriteBool(this.BottomSupportOuterFlag);
			settingsFile.WriteInt32(this.ZoomStep);
			settingsFile.WriteBool(this.VerticalLineEnabled);
			settingsFile.WriteText(this.BottomAnchorFormula, VerClass.TextEncoding);
			settingsFile.WriteText(this.BottomAnchorSideFormula, VerClass.TextEncoding);
			settingsFile.WriteText(this.ConfigurationText, VerClass.TextEncoding);
			settingsFile.WriteText(this.DJ_ShangPing, VerClass.TextEncoding);
			settingsFile.WriteText(this.BottomHeightFormula, VerClass.TextEncoding);
			settingsFile.WriteInt32(this.AngleMode);
			settingsFile.WriteText(this.SideBarBendFormula, VerClass.TextEncoding);
			settingsFile.WriteText(this.SideAnchorFormula, VerClass.TextEncoding);
			settingsFile.WriteText(this.SideAnchorNFormula, VerClass.TextEncoding);
			settingsFile.WriteText(this.WaistLapFormulaG, VerClass.TextEncoding);
			settingsFile.WriteText(this.WaistLapFormulaN, VerClass.TextEncoding);
			settingsFile.WriteInt32(this.ReferenceHeight);
			settingsFile.WriteText(this.WaistTableCode, VerClass.TextEncoding);
			settingsFile.WriteInt32(this.WaistCoverThickness);
			settingsFile.WriteText(this.YJ_Table, VerClass.TextEncoding);
			settingsFile.WriteBool(this.SideMin600Flag);
			settingsFile.WriteBool(this.WaistTableDisabled);
			settingsFile.WriteText(this.GJ_Width, VerClass.TextEncoding);
			settingsFile.WriteText(this.GJ_Height, VerClass.TextEncoding);
			settingsFile.WriteText(this.GJ_DanZhiLen, VerClass.TextEncoding);
			settingsFile.WriteText(this.GJ_LaGouLen, VerClass.TextEncoding);
			settingsFile.WriteInt32(this.GJ_LL_KouJian);
			settingsFile.WriteInt32(this.MainStepSize);
			settingsFile.WriteInt32(this.InnerBoneDivision);
			// The array is written with its own array call and paired with ReadInt32Array. Only
			// that pair knows how many elements follow.
			settingsFile.WriteInt32Array(this.GJ_NG_QuZhengMoShu);
			settingsFile.WriteInt32(this.GJ_NG_WidthAdd);
			settingsFile.WriteText(this.HookStraightRebarList, VerClass.TextEncoding);
			settingsFile.WriteText(this.GJ_DiaoJin_Num, VerClass.TextEncoding);
			// AutoBottomAngleText and AutoBottomAngle form the first gated group. The reader
			// expects them only when the version byte is above 0.
			settingsFile.WriteText(this.AutoBottomAngleText, VerClass.TextEncoding);
			settingsFile.WriteBool(this.AutoBottomAngle);
			settingsFile.WriteBool(this.GJ_AutoDaJie);
			settingsFile.WriteBool(this.LaGouTongGuJin);
			settingsFile.WriteBool(this.FiveDimensionFlagEnabled);
			// FiveDimensionCheckEnabled is gated on the read side and is read only when the
			// version byte is above 1. Between the two gates, GJ_AutoDaJie, LaGouTongGuJin and
			// FiveDimensionFlagEnabled are always present.
			settingsFile.WriteBool(this.FiveDimensionCheckEnabled);
			settingsFile.WriteBool(this.GJ_JinYong);
			settingsFile.WriteText(this.GJ_Table, VerClass.TextEncoding);
			settingsFile.WriteInt32(this.RebarSpacing);
			settingsFile.WriteText(this.RebarDenseZone, VerClass.TextEncoding);
			settingsFile.WriteBool(this.GJ_DingCengLL);
			settingsFile.WriteInt32(this.GJ_DingCengLL_JJ);
			settingsFile.WriteBool(this.GJ_AddDiaoGu);
			settingsFile.WriteBool(this.GJ_AddDiaoJin);
			// GJ_MiLeGarvoria and GJ_MiLeGarvoriaBiLi make up the last gated group. They are read
			// only for a version byte above 2.
			settingsFile.WriteBool(this.GJ_MiLeGarvoria);
			settingsFile.WriteText(this.GJ_MiLeGarvoriaBiLi, VerClass.TextEncoding);
			// The text list is written through GeometryHelpers rather than SnowFile directly.
			// DeserializeSettings reads it with GeometryHelpers.ReadTextList at the same position
			// and turns the result into an array.
			GeometryHelpers.WriteTextList(settingsFile, this.YuanCaiChangDu);
			settingsFile.WriteText(this.LL_Table, VerClass.TextEncoding);
			settingsFile.WriteText(this.MjHookSpacing, VerClass.TextEncoding);
			settingsFile.WriteText(this.MjHookCount, VerClass.TextEncoding);
			settingsFile.WriteText(this.MjHookTopLength, VerClass.TextEncoding);
			settingsFile.WriteText(this.MjHookBottomLength, VerClass.TextEncoding);
			settingsFile.WriteText(this.BjHookSpacing, VerClass.TextEncoding);
			settingsFile.WriteText(this.BjHookCount, VerClass.TextEncoding);
			settingsFile.WriteText(this.BjHookTopLength, VerClass.TextEncoding);
			settingsFile.WriteText(this.BjHookBottomLength, VerClass.TextEncoding);
			settingsFile.WriteBool(this.Jcl_IsDiPing);
			settingsFile.WriteBool(this.IsStraightHook);
			settingsFile.WriteText(this.DJ_YanShen1, VerClass.TextEncoding);
			settingsFile.WriteText(this.DJ_YanShen2, VerClass.TextEncoding);
			settingsFile.WriteText(this.DJ_YanShenN, VerClass.TextEncoding);
			settingsFile.WriteInt32(this.QT_BookShuXu);
			settingsFile.WriteBool(this.QT_IsHebing);
			settingsFile.WriteBool(this.QT_BookMianJin_AnPai);
			settingsFile.WriteInt32(this.QT_CeShiJianJun);
			settingsFile.WriteInt32(this.QT_FuShiJianJun);
			// QT_FuShiFangDa is stored as a double and must be read with ReadDouble, not
			// ReadInt32.
			settingsFile.WriteDouble(this.QT_FuShiFangDa);
			settingsFile.WriteInt32(this.QT_WG_Angle);
			settingsFile.WriteText(this.QT_WG_Len, VerClass.TextEncoding);
			settingsFile.WriteText(this.QT_SR_Len, VerClass.TextEncoding);
			settingsFile.WriteBool(this.QT_IsCalDiantie);
			settingsFile.WriteInt32(this.QT_DianTie_SLen1);
			settingsFile.WriteInt32(this.QT_DianTie_SLen2);
			settingsFile.WriteInt32(this.QT_DianTie_DLen1);
			settingsFile.WriteInt32(this.QT_DianTie_DLen2);
			settingsFile.WriteText(this.QT_DianTie_GuiGe, VerClass.TextEncoding);
			settingsFile.WriteText(this.QT_DianTie_Len, VerClass.TextEncoding);
			settingsFile.WriteInt32(this.QT_DianTie_GenShu);
			settingsFile.WriteBool(this.JzbzEnabled);
			settingsFile.WriteBool(this.SizeCheck);
			settingsFile.WriteBool(this.ZzywEnabled);
			settingsFile.WriteBool(this.XbywEnabled);
			settingsFile.WriteBool(this.SzywEnabled);
			settingsFile.WriteBool(this.DjwzEnabled);
			settingsFile.WriteBool(this.DjbzEnabled);
			settingsFile.WriteBool(this.KqyyEnabled);
			settingsFile.WriteBool(this.ZxhEnabled);
			// LevelIndex is the last plain value before the embedded object. Its position just
			// ahead of WriteObject has to match the reader.
			settingsFile.WriteInt32(this.LevelIndex);
			// This is a whole object written in the middle of the stream. It must stay paired with
			// ReadObject<SL_JB_ZJ> at the same position when loading.
			settingsFile.WriteObject<SL_JB_ZJ>(this.Main_SL_JB_ZJ);
			// The values from here to the end follow the embedded SL_JB_ZJ. They are read
			// correctly only if ReadObject consumes exactly what WriteObject produced.
			settingsFile.WriteText(this.Main_DiJinBuShenRu, VerClass.TextEncoding);
			settingsFile.WriteText(this.Main_ResetLae, VerClass.TextEncoding);
			settingsFile.WriteInt32(this.Main_GarvoriaKouWidth);
			settingsFile.WriteBool(this.Main_FeiZhengJiao);
			settingsFile.WriteInt32(this.Main_ZiDongShiBie);
			settingsFile.WriteBool(this.Main_ZiDongFenDuan);
			settingsFile.WriteBool(this.Main_JieTouFenQu);
			settingsFile.WriteBool(this.Main_Lien_Part4_1);
			settingsFile.WriteBool(this.Main_LeftToRight);
			settingsFile.WriteBool(this.Main_DiJinTongChang);
			settingsFile.WriteBool(this.Main_YaoJinTongChang);
			settingsFile.WriteInt32(this.Main_IsBuChang100);
			settingsFile.WriteBool(this.Main_HideGuJin);
			settingsFile.WriteBool(this.AutoBiaoZhuKua);
			settingsFile.WriteBool(this.IsJclEnabled);
			settingsFile.WriteBool(this.IsPoKouEnabled);
			// From_BiaoGao is the second double in the stream and is paired with ReadDouble in
			// DeserializeSettings.
			settingsFile.WriteDouble(this.From_BiaoGao);
			settingsFile.WriteText(this.From_LBH_ZF, VerClass.TextEncoding);
			settingsFile.WriteText(this.From_LBH_SX, VerClass.TextEncoding);
			settingsFile.WriteText(this.From_LBH_QSH, VerClass.TextEncoding);
			settingsFile.WriteInt32(this.From_LBH_WZG);
			settingsFile.WriteInt32(this.From_LDZBH_WZJD);
			settingsFile.WriteInt32(this.From_LDZBH_WZG);
			settingsFile.WriteText(this.From_LDZBH_QZ, VerClass.TextEncoding);
			settingsFile.WriteText(this.From_LDZBH_HZ, VerClass.TextEncoding);
			settingsFile.WriteInt32(this.FromColumnBarStartNo);
			settingsFile.WriteInt32(this.From_LDZBH_DZL);
			// The data string is taken before Close is called, and that string is what the method
			// returns.
			string result = settingsFile.DataString();
			settingsFile.Close();
			return result;
		}

		/// <summary>
		/// Fills this object's settings from a string produced by SerializeSettings. Each
		/// assignment mirrors one write there, in the same order. A value in a group whose version
		/// gate is not met is left as it was before the call. For example, a version 1 string sets
		/// AutoBottomAngleText and AutoBottomAngle, but FiveDimensionCheckEnabled, GJ_MiLeGarvoria
		/// and GJ_MiLeGarvoriaBiLi keep their earlier values. After reading, the cached table
		/// objects are rebuilt from their text.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DeserializeSettings(string data)
		{
			// The reader wraps the given string. The first value it yields is the version byte
			// written by SerializeSettings.
			SnowFile snowFile = SnowFile.StringData(data);
			// The leading byte chooses which gated fields exist. Version 0 data lacks all three
			// gated groups below. Version 1 has AutoBottomAngleText and AutoBottomAngle only.
			// Version 2 adds FiveDimensionCheckEnabled. Version 3 adds GJ_MiLeGarvoria and
			// GJ_MiLeGarvoriaBiLi. Any value above 3 is read with the version 3 layout.
			int version = (int)snowFile.ReadByte();
			// From here, every read takes the next value in the stream. The order must stay
			// identical to the write sequence in SerializeSettings.
			this.AnchorColumnFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.AnchorBeamFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.CY_Lea_KZQZ_Str = snowFile.ReadText(VerClass.TextEncoding);
			this.CY_Lea_KZLB_Str = snowFile.ReadText(VerClass.TextEncoding);
			this.AdditionalOffset = snowFile.ReadInt32();
			this.HaunchBendFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.HaunchLapFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.CY_Min_Lae = snowFile.ReadInt32();
			this.CY_JinYongLaeTable = snowFile.ReadBool();
			this.CY_ZhiMaoOver = snowFile.ReadBool();
			this.CY_MianJinTongDuan = snowFile.ReadText(VerClass.TextEncoding);
			this.CY_DuanBuFanSi = snowFile.ReadBool();
			this.CY_135WGLen = snowFile.ReadText(VerClass.TextEncoding);
			this.CY_180WGLen = snowFile.ReadText(VerClass.TextEncoding);
			this.CY_DaJieChangDu = snowFile.ReadText(VerClass.TextEncoding);
			this.CY_DanMianHanChuangDu = snowFile.ReadText(VerClass.TextEncoding);
			this.CY_ShuangMianHanChuangDu = snowFile.ReadText(VerClass.TextEncoding);
			this.CY_DuiHanChangDu = snowFile.ReadText(VerClass.TextEncoding);
			this.CY_TaoTongJieTou = snowFile.ReadText(VerClass.TextEncoding);
			this.CY_JiaLiJinLen = snowFile.ReadText(VerClass.TextEncoding);
			this.CY_JiaLiJin_TChang = snowFile.ReadText(VerClass.TextEncoding);
			this.CY_CanZhaoXianYanShen = snowFile.ReadText(VerClass.TextEncoding);
			this.CY_ZhiZuoLen = snowFile.ReadInt32();
			this.CY_ZhiZuoBaoHuCeng1 = snowFile.ReadText(VerClass.TextEncoding);
			this.CY_ZhiZuoBaoHuCeng2 = snowFile.ReadText(VerClass.TextEncoding);
			this.CY_XTLBaoHuCeng = snowFile.ReadInt32();
			this.TopBarBendFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.TopBarStraightBendFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.MJ_WG_WKL_ZhongZhiZuo = snowFile.ReadText(VerClass.TextEncoding);
			this.TopBarSupportFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.TopBarSideFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.MJ_0_Height = snowFile.ReadText(VerClass.TextEncoding);
			this.MJ_0_Height_Bottom = snowFile.ReadInt32();
			this.ContractionAllowance = snowFile.ReadInt32();
			this.AnchorageFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.MJ_XTL_Type = snowFile.ReadInt32();
			this.XtlMatched = snowFile.ReadBool();
			this.MJ_ZhiZuoYanShen = snowFile.ReadBool();
			this.MJ_YanShen1 = snowFile.ReadText(VerClass.TextEncoding);
			this.MJ_YanShen2 = snowFile.ReadText(VerClass.TextEncoding);
			this.MJ_YanShenN = snowFile.ReadText(VerClass.TextEncoding);
			this.BottomBarBendFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.BottomBarMidFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.BottomBar135Hook = snowFile.ReadBool();
			this.BottomSupportOuterFlag = snowFile.ReadBool();
			this.ZoomStep = snowFile.ReadInt32();
			this.VerticalLineEnabled = snowFile.ReadBool();
			this.BottomAnchorFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.BottomAnchorSideFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.ConfigurationText = snowFile.ReadText(VerClass.TextEncoding);
			this.DJ_ShangPing = snowFile.ReadText(VerClass.TextEncoding);
			this.BottomHeightFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.AngleMode = snowFile.ReadInt32();
			this.SideBarBendFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.SideAnchorFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.SideAnchorNFormula = snowFile.ReadText(VerClass.TextEncoding);
			this.WaistLapFormulaG = snowFile.ReadText(VerClass.TextEncoding);
			this.WaistLapFormulaN = snowFile.ReadText(VerClass.TextEncoding);
			this.ReferenceHeight = snowFile.ReadInt32();
			this.WaistTableCode = snowFile.ReadText(VerClass.TextEncoding);
			this.WaistCoverThickness = snowFile.ReadInt32();
			this.YJ_Table = snowFile.ReadText(VerClass.TextEncoding);
			this.SideMin600Flag = snowFile.ReadBool();
			this.WaistTableDisabled = snowFile.ReadBool();
			this.GJ_Width = snowFile.ReadText(VerClass.TextEncoding);
			this.GJ_Height = snowFile.ReadText(VerClass.TextEncoding);
			this.GJ_DanZhiLen = snowFile.ReadText(VerClass.TextEncoding);
			this.GJ_LaGouLen = snowFile.ReadText(VerClass.TextEncoding);
			this.GJ_LL_KouJian = snowFile.ReadInt32();
			this.MainStepSize = snowFile.ReadInt32();
			this.InnerBoneDivision = snowFile.ReadInt32();
			// ReadInt32Array pairs with WriteInt32Array. The array returned replaces whatever
			// GJ_NG_QuZhengMoShu held before.
			this.GJ_NG_QuZhengMoShu = snowFile.ReadInt32Array();
			this.GJ_NG_WidthAdd = snowFile.ReadInt32();
			this.HookStraightRebarList = snowFile.ReadText(VerClass.TextEncoding);
			this.GJ_DiaoJin_Num = snowFile.ReadText(VerClass.TextEncoding);
			// For version 0 data this block is skipped. The bytes that follow are then read
			// straight into GJ_AutoDaJie, which is the correct position because version 0 data
			// never contained these two values.
			if (version > 0)
			{
				this.AutoBottomAngleText = snowFile.ReadText(VerClass.TextEncoding);
				this.AutoBottomAngle = snowFile.ReadBool();
			}
			// These three reads happen for every version. Only the surrounding blocks depend on
			// the version byte.
			this.GJ_AutoDaJie = snowFile.ReadBool();
			this.LaGouTongGuJin = snowFile.ReadBool();
			this.FiveDimensionFlagEnabled = snowFile.ReadBool();
			// True for version 2 and above. Data of version 0 or 1 leaves
			// FiveDimensionCheckEnabled unchanged.
			if (version > 1)
			{
				this.FiveDimensionCheckEnabled = snowFile.ReadBool();
			}
			this.GJ_JinYong = snowFile.ReadBool();
			this.GJ_Table = snowFile.ReadText(VerClass.TextEncoding);
			this.RebarSpacing = snowFile.ReadInt32();
			this.RebarDenseZone = snowFile.ReadText(VerClass.TextEncoding);
			this.GJ_DingCengLL = snowFile.ReadBool();
			this.GJ_DingCengLL_JJ = snowFile.ReadInt32();
			this.GJ_AddDiaoGu = snowFile.ReadBool();
			this.GJ_AddDiaoJin = snowFile.ReadBool();
			// True for version 3 and above, which includes every string written by the current
			// SerializeSettings.
			if (version > 2)
			{
				this.GJ_MiLeGarvoria = snowFile.ReadBool();
				this.GJ_MiLeGarvoriaBiLi = snowFile.ReadText(VerClass.TextEncoding);
			}
			// ReadTextList pairs with GeometryHelpers.WriteTextList. Its result is copied into a
			// new string array, so YuanCaiChangDu becomes a fresh array on each load.
			this.YuanCaiChangDu = GeometryHelpers.ReadTextList(snowFile).ToArray<string>();
			this.LL_Table = snowFile.ReadText(VerClass.TextEncoding);
			this.MjHookSpacing = snowFile.ReadText(VerClass.TextEncoding);
			this.MjHookCount = snowFile.ReadText(VerClass.TextEncoding);
			this.MjHookTopLength = snowFile.ReadText(VerClass.TextEncoding);
			this.MjHookBottomLength = snowFile.ReadText(VerClass.TextEncoding);
			this.BjHookSpacing = snowFile.ReadText(VerClass.TextEncoding);
			this.BjHookCount = snowFile.ReadText(VerClass.TextEncoding);
			this.BjHookTopLength = snowFile.ReadText(VerClass.TextEncoding);
			this.BjHookBottomLength = snowFile.ReadText(VerClass.TextEncoding);
			this.Jcl_IsDiPing = snowFile.ReadBool();
			this.IsStraightHook = snowFile.ReadBool();
			this.DJ_YanShen1 = snowFile.ReadText(VerClass.TextEncoding);
			this.DJ_YanShen2 = snowFile.ReadText(VerClass.TextEncoding);
			this.DJ_YanShenN = snowFile.ReadText(VerClass.TextEncoding);
			this.QT_BookShuXu = snowFile.ReadInt32();
			this.QT_IsHebing = snowFile.ReadBool();
			this.QT_BookMianJin_AnPai = snowFile.ReadBool();
			this.QT_CeShiJianJun = snowFile.ReadInt32();
			this.QT_FuShiJianJun = snowFile.ReadInt32();
			// This double pairs with WriteDouble(QT_FuShiFangDa).
			this.QT_FuShiFangDa = snowFile.ReadDouble();
			this.QT_WG_Angle = snowFile.ReadInt32();
			this.QT_WG_Len = snowFile.ReadText(VerClass.TextEncoding);
			this.QT_SR_Len = snowFile.ReadText(VerClass.TextEncoding);
			this.QT_IsCalDiantie = snowFile.ReadBool();
			this.QT_DianTie_SLen1 = snowFile.ReadInt32();
			this.QT_DianTie_SLen2 = snowFile.ReadInt32();
			this.QT_DianTie_DLen1 = snowFile.ReadInt32();
			this.QT_DianTie_DLen2 = snowFile.ReadInt32();
			this.QT_DianTie_GuiGe = snowFile.ReadText(VerClass.TextEncoding);
			this.QT_DianTie_Len = snowFile.ReadText(VerClass.TextEncoding);
			this.QT_DianTie_GenShu = snowFile.ReadInt32();
			this.JzbzEnabled = snowFile.ReadBool();
			this.SizeCheck = snowFile.ReadBool();
			this.ZzywEnabled = snowFile.ReadBool();
			this.XbywEnabled = snowFile.ReadBool();
			this.SzywEnabled = snowFile.ReadBool();
			this.DjwzEnabled = snowFile.ReadBool();
			this.DjbzEnabled = snowFile.ReadBool();
			this.KqyyEnabled = snowFile.ReadBool();
			this.ZxhEnabled = snowFile.ReadBool();
			// This is the last plain value read before the embedded object.
			this.LevelIndex = snowFile.ReadInt32();
			// This pairs with WriteObject<SL_JB_ZJ> in SerializeSettings. Changing how SL_JB_ZJ is
			// stored shifts every field read after it.
			this.Main_SL_JB_ZJ = snowFile.ReadObject<SL_JB_ZJ>();
			// These values are read after the embedded object. They line up only if ReadObject
			// stopped exactly where WriteObject ended.
			this.Main_DiJinBuShenRu = snowFile.ReadText(VerClass.TextEncoding);
			this.Main_ResetLae = snowFile.ReadText(VerClass.TextEncoding);
			this.Main_GarvoriaKouWidth = snowFile.ReadInt32();
			this.Main_FeiZhengJiao = snowFile.ReadBool();
			this.Main_ZiDongShiBie = snowFile.ReadInt32();
			this.Main_ZiDongFenDuan = snowFile.ReadBool();
			this.Main_JieTouFenQu = snowFile.ReadBool();
			this.Main_Lien_Part4_1 = snowFile.ReadBool();
			this.Main_LeftToRight = snowFile.ReadBool();
			this.Main_DiJinTongChang = snowFile.ReadBool();
			this.Main_YaoJinTongChang = snowFile.ReadBool();
			this.Main_IsBuChang100 = snowFile.ReadInt32();
			this.Main_HideGuJin = snowFile.ReadBool();
			this.AutoBiaoZhuKua = snowFile.ReadBool();
			this.IsJclEnabled = snowFile.ReadBool();
			this.IsPoKouEnabled = snowFile.ReadBool();
			// From_BiaoGao is read as a double, matching WriteDouble in SerializeSettings.
			this.From_BiaoGao = snowFile.ReadDouble();
			this.From_LBH_ZF = snowFile.ReadText(VerClass.TextEncoding);
			this.From_LBH_SX = snowFile.ReadText(VerClass.TextEncoding);
			this.From_LBH_QSH = snowFile.ReadText(VerClass.TextEncoding);
			this.From_LBH_WZG = snowFile.ReadInt32();
			this.From_LDZBH_WZJD = snowFile.ReadInt32();
			this.From_LDZBH_WZG = snowFile.ReadInt32();
			this.From_LDZBH_QZ = snowFile.ReadText(VerClass.TextEncoding);
			this.From_LDZBH_HZ = snowFile.ReadText(VerClass.TextEncoding);
			this.FromColumnBarStartNo = snowFile.ReadInt32();
			// This is the final value. It is read last because it was written last.
			this.From_LDZBH_DZL = snowFile.ReadInt32();
			// All values have been read at this point. The table rebuilding below uses only fields
			// already assigned, not the reader.
			snowFile.Close();
			// Null, empty or whitespace-only text counts as no table. For such text yj_Table is
			// set to null, so a table from an earlier load does not remain paired with new empty
			// text.
			if (!string.IsNullOrWhiteSpace(this.YJ_Table))
			{
				// A new TableClass is created on every load, and its contents are parsed from the
				// YJ_Table text that was just read.
				this.yj_Table = new TableClass();
				this.yj_Table.SetData(this.YJ_Table);
			}
			else
			{
				this.yj_Table = null;
			}
			// This follows the same rule as yj_Table. Non-blank GJ_Table text gives a freshly
			// parsed gj_Table.
			if (!string.IsNullOrWhiteSpace(this.GJ_Table))
			{
				this.gj_Table = new TableClass();
				this.gj_Table.SetData(this.GJ_Table);
				// Returning here keeps the parsed gj_Table. Without it, the line below would null
				// it out.
				return;
			}
			// This line is reached only when GJ_Table is null, empty or whitespace. It clears any
			// gj_Table left from an earlier load.
			this.gj_Table = null;
		}
	}
}
