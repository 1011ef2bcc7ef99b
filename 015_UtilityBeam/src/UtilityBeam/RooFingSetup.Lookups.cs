/*
 * Turns the settings held by this beam configuration into the numbers and strings used when laying
 * out beam reinforcement: numbering parameters, hook and anchorage lengths, stirrup sizes and
 * covers, waist-bar and stirrup table lookups, stock bar lengths and joint lengths. Most length
 * methods pick a formula string from the settings, evaluate it with Grand.Exp.Eval against named
 * variables such as bar diameter or section size, and round the result with
 * GeometryHelpers.RoundToTenth. Several settings hold comma-separated per-layer values, and
 * ResolveBarLayer maps a bar type to index 0 or 1 in such lists. GetKuaWanGou relies on GetLae,
 * and GetYuanCai and GetJointTypeByPosition rely on GetYuanCaiLen and its parser ParseRawBarSpec.
 */
using BeamSettings;
using Etable;
using Grand;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
namespace UtilityBeam
{
/// <summary>
/// 构件绘制参数
/// </summary>
public partial class RooFingSetup : IBeamConfigure
{
/// <summary>
/// Stored in the shared property store under its own name, reading back an empty string when never
/// set.
/// </summary>
public string FormShowStr
    {
    get => propertyStore.GetValue<string>(nameof(FormShowStr), "");
    set => propertyStore.SetValue<string>(nameof(FormShowStr), value);

    }




internal string[] GetNumberingParams()
    {
    // Defaults are used slot by slot, so a blank setting or a value of 50 or less in the fourth
    // slot keeps the default text.
    string[] jinl = new[] { "350", "250", "350", "50" };
    if (!string.IsNullOrEmpty(From_LBH_ZF)) jinl[0] = From_LBH_ZF;
    if (!string.IsNullOrEmpty(From_LBH_SX)) jinl[1] = From_LBH_SX;
    if (!string.IsNullOrEmpty(From_LBH_QSH)) jinl[2] = From_LBH_QSH;
    if (From_LBH_WZG > 50) jinl[3] = From_LBH_WZG + "";
    return jinl;
    }

internal string[] BuildFromColumnParams(string val)
    {
    // Seven slots: the first four have defaults that the settings below override, and the last
    // three come straight from settings and the caller's value. A negative value leaves slot 0 at
    // "350", and a value of 50 or less leaves slot 1 at "250".
    string[] cemj = new[] { "350", "250", "", "1", From_LDZBH_DZL + "", FromColumnBarStartNo + "", val };
    if (From_LDZBH_WZJD >= 0) cemj[0] = From_LDZBH_WZJD + "";
    if (From_LDZBH_WZG > 50) cemj[1] = From_LDZBH_WZG + "";
    if (!string.IsNullOrEmpty(From_LDZBH_QZ)) cemj[2] = From_LDZBH_QZ;
    if (!string.IsNullOrEmpty(From_LDZBH_HZ)) cemj[3] = From_LDZBH_HZ;
    return cemj;
    }

/// <summary>
/// Gives the index used to pick an entry from comma-separated per-layer settings: bottom bars and
/// both waist bars read the second entry, and every other bar type reads the first.
/// </summary>
internal static int ResolveBarLayer(UtilityBeam.BeamGangJinType GjType)
    {
    switch (GjType)
        {
        case BeamGangJinType.下部筋:
        case BeamGangJinType.左腰筋:
        case BeamGangJinType.右腰筋:
            return 1;
        default:
            return 0;
        }
    }


/// <summary>返回端部弯钩长度</summary>
public int GetDuanBuWgLen(UtilityBeam.BeamHooKEnum hEnum, Grand.JB_ZJ zj, UtilityBeam.BeamGangJinType GjType)
    {
    var gjnum = RooFingSetup.ResolveBarLayer(GjType);
    // Hook types other than 135 and 180 degrees evaluate the constant "10".
    string data = "10";
    if (hEnum == BeamHooKEnum._135度勾) data = CY_135WGLen;
    if (hEnum == BeamHooKEnum._180度勾) data = CY_180WGLen;
    var dArr = data.Split(',');
    // Only a list with two or more entries is split per layer; for "a,b", a bottom bar uses b and
    // a top bar uses a. A blank or out-of-range entry falls back to the whole setting string.
    if (dArr != null && dArr.Length > 1)
        {
        string v = null;
        if (gjnum < dArr.Length)
            v = dArr[gjnum].Trim();
        if (!string.IsNullOrEmpty(v))
            data = v;
        }
    return GeometryHelpers.RoundToTenth(Grand.Exp.Eval(data, false, "钢筋直径", zj.ZJ.ToInt32()));
    }
/// <summary>返回跨外勾长度</summary>
/// <param name="GarvoriaType"></param>
/// <param name="jb"></param>
/// <param name="GjType"></param>
/// <returns></returns>
public int GetKuaWanGou(BeamType GarvoriaType, JB_ZJ jb, BeamGangJinType GjType)
    {
    var gjnum = RooFingSetup.ResolveBarLayer(GjType);
    var data = QT_WG_Len;
    var dArr = data.Split(',');
    if (dArr != null && dArr.Length > 1)
        {
        string v = null;
        if (gjnum < dArr.Length)
            v = dArr[gjnum].Trim();
        if (!string.IsNullOrEmpty(v))
            data = v;
        }

    var scale = "";
    // The formula may use the bar diameter and the anchorage length, which GetLae gives for a
    // plain, non-waist, non-support bar of this beam type.
    var result = GeometryHelpers.RoundToTenth(Grand.Exp.Eval(data, ref scale, false, "钢筋直径", (int)jb.ZJ, "锚固长度", GetLae(GarvoriaType, jb, false, false, false)));
    // The value is halved with integer division, passed to RoundTo with a step of 5 and doubled
    // again.
    result = GeometryHelpers.RoundTo(result / 2, 5, 0.001) * 2;
    // When Eval fills scale with any text, the computed value is dropped and a fixed 150 is
    // returned.
    return scale == "" ? result : 150;
    }
public int GetAnchorCoverLength(double length, UtilityBeam.BeamGangJinType GjType)
    {
    var gjnum = RooFingSetup.ResolveBarLayer(GjType);
    var dan = CY_ZhiZuoBaoHuCeng2;
    // Lengths above CY_ZhiZuoLen use the first cover setting, and all other lengths use the
    // second.
    if (length > CY_ZhiZuoLen)
        dan = CY_ZhiZuoBaoHuCeng1;
    var hx = Grand.Text.ToIntS(dan);
    if (hx != null && hx.Count > 0)
        {
        hx.RemoveAll(o => o <= 0);
        if (hx.Count > 0)
            {
            // A single value applies to every layer; with "25,35", a bottom bar gets 35 and a top
            // bar 25. Zero and negative entries are removed before picking.
            if (hx.Count == 1 || gjnum > hx.Count - 1) return hx[0];
            else
                {
                return hx[gjnum];
                }
            }
        }
    //未填写钢筋保护层
    int ret = 0;
    // When no positive cover is configured, the defaults are 100 for long supports and 50
    // otherwise.
    if (length > CY_ZhiZuoLen)
        ret = 100;
    else
        ret = 50;
    return ret;
    }
/// <summary>计算箍筋加密区，返加密区长度</summary>
public int GetStirrupDenseZone(int Width, int Height, int LLen)
    {
    int result = GeometryHelpers.RoundToTenth(Grand.Exp.Eval(RebarDenseZone, false,
    "截面宽度", Width,
    "截面高度", Height,
    "拉勾长度", LLen));
    // A formula that mentions the dense-zone term is floored at twice the section height; with
    // height 600 and an evaluated 1000, the result is 1200.
    if (RebarDenseZone.Contains("加密区"))
        {
        result = Math.Max(result, 2 * Height);
        }
    return result;
    }


/// <summary>
/// 计算梁箍筋宽度
/// </summary>
public int GetGuJinWidth(int Garvoria_Width)
    {
    return GeometryHelpers.RoundToTenth(Grand.Exp.Eval(this.GJ_Width, false, "梁宽度", Garvoria_Width));
    }
/// <summary>
/// 计算梁箍筋高度
/// </summary>
public int GetGuJinHeight(int Garvoria_Height)
    {
    return GeometryHelpers.RoundToTenth(Grand.Exp.Eval(this.GJ_Height, false, "梁高度", Garvoria_Height));
    }
/// <summary>
/// 计算梁箍筋单支
/// </summary>
public int GetGuJinDanZhiLen(int Garvoria_Height)
    {
    return GeometryHelpers.RoundToTenth(Grand.Exp.Eval(this.GJ_DanZhiLen, false, "梁高度", Garvoria_Height));
    }
/// <summary>
/// 计算梁箍筋拉勾长度
/// </summary>
public int GetGuJinLaGouLen(int Garvoria_Width)
    {
    // The width argument is bound to the variable named 拉勾长度, not to a width variable.
    return GeometryHelpers.RoundToTenth(Grand.Exp.Eval(this.GJ_LaGouLen, false, "拉勾长度", Garvoria_Width));
    }
/// <summary>
/// 计算箍筋保护层
/// </summary>
public int[] GetGuJinCover(int Width, int Height)
    {
    int ws = Width - this.GetGuJinWidth(Width);
    int hs = Height - this.GetGuJinHeight(Height);
    // Integer halves of the gap between the section and the stirrup; width 300 with stirrup width
    // 250 gives 25.
    return new[] { ws / 2, hs / 2 };
    }


/// <summary>
/// 梁拉勾织筋计算式，如果用的和箍筋的拉勾织筋，返回局部梁配置的织筋，返回null表示 不布置
/// </summary>
/// <param name="H"></param>
/// <param name="W"></param>
/// <param name="gujin"></param>
/// <returns></returns>
public string GetHookCoverSpec(double H, double W, string gujin)
    {
    // Sharing the stirrup spec takes priority over the hook list, and the exact text 拉勾不用织筋 turns
    // the hook bars off by returning null.
    if (LaGouTongGuJin)
        return gujin;
    if (HookStraightRebarList == "拉勾不用织筋")
        return null;

    var def = "150*150/SQRT(双肢拉勾);50";
    var lag = HookStraightRebarList.Split(',');
    // Entries are tried in order, and the first one that reduces to non-blank text for this height
    // and width wins. If every entry is blank, the built-in default formula is returned.
    foreach (var r in lag)
        {
        var jbBt = Analyzing.ReduceArithmeticText(r, new object[] { "截面高度", H, "截面宽度", W });
        if (!string.IsNullOrEmpty(jbBt.Trim()))
            {
            return jbBt;
            }
        }
    return def;
    }



/// <summary>腰筋板厚度</summary>
/// <param name="Height">截面高度</param>
public int GetYaoJinBanHou(int Height)
    {
    // A slab thickness applies only to sections at or above ReferenceHeight and only when a
    // positive thickness is set.
    if (Height >= ReferenceHeight)
        {
        if (WaistCoverThickness > 0)
            return WaistCoverThickness;
        }
    return 0;
    }
/// <summary>
/// 计算腰筋表 ,输入截面高度和截面宽度返回匹配的腰筋，返回null表示不要腰筋
/// </summary>
/// <param name="H">截面高度</param>
/// <param name="W">截面宽度</param>
/// <param name="LName">梁名称</param>
public string GetYaoJinTable(int H, int W, string LName)
    {
    // The height that is checked and used for the lookup is the section height minus that slab
    // thickness.
    int result = H - GetYaoJinBanHou(H);
    if (result < ReferenceHeight) return null;
    //腰筋可能包含了腰筋标注，需要先获取腰筋配筋
    string lname = null;
    //正则表达式匹配带+-/*的数字
    lname = Regex.Match(LName, @"[\+\-\？\/\*\d]+").Value;

    // An explicit 腰筋配置 marker in the name overrides the first digit-and-operator run as the lookup
    // key.
    if (LName.Contains("腰筋配置"))
        lname = Regex.Match(LName, @"腰筋配置[\+\-\/\*\d]+").Value.Replace("腰筋配置", "");

    string cell = null;
    if (!WaistTableDisabled)
        {
            cell = yj_Table != null ? yj_Table.chazhaohanglie(lname, W, H, result) : "";
        // A non-blank table cell decides the outcome on its own. If BeamTwist.Extract cannot read
        // it, the result is null and the WaistTableCode fallback is not tried.
        if (!string.IsNullOrEmpty(cell.Trim()))
            {
            var bt = BeamTwist.Extract(ref cell,false);
            if (bt == null)
                return null;
            return bt.Value.ToString();
            }
        }
    // Reached when the table is disabled or gave an empty cell; a cell holding only spaces skips
    // this fallback and returns null.
    if (string.IsNullOrEmpty(cell) && result >= ReferenceHeight && !string.IsNullOrEmpty(WaistTableCode))
        return "{@gc_LNiuJin}" + WaistTableCode + "{@}";

    return null;
    }

/// <summary>计算箍筋</summary>
/// <param name="H"></param>
/// <param name="W"></param>
/// <param name="LName"></param>
/// <returns></returns>
public string GetGujinTable(int H, int W, string LName)
    {
    // A missing table or disabled stirrups both give an empty string rather than null.
    if (gj_Table == null) return "";
    if (GJ_JinYong) return "";
    string lname = null;
    lname = Regex.Match(LName, @"[\+\-\？\/\*\d]+").Value;
    if (LName.Contains("箍筋配置"))
        lname = Regex.Match(LName, @"箍筋配置[\+\-\/\*\d]+").Value.Replace("箍筋配置", "");
    return this.gj_Table.chazhaohanglie(lname, W, H, 0);
    }
internal int RoundLengthToSteps(int zj, int[] ke)
    {
    // Rounds a length to the configured last-two-digit steps. With one step it rounds to the
    // nearest multiple after adding 0.05: 512 with [50] gives 10.29, then 10, so the result is
    // 500.
    int result = zj;
    //数字为空，返回数字
    if (ke.Length == 0) return result;
    //数字只有一个，向上计算
    if (ke.Length == 1)
        return (int)(Math.Round((double)zj / (double)ke[0] + 0.05) * ke[0]);
    //向下取数值 如果是512，优先用500的
    if (result > 10 && ke.Length > 1)
        {
        // A closing step of 100 is appended to a new array, so the caller's array is not changed.
        // For [0,50] it becomes [0,50,100].
        if (ke[ke.Length - 1] != 100)
            ke = ke.Concat(new[] { ke[0] > 10 ? 100 : ke[0] + 100 }).ToArray();
        if (result % 100 == 0 && ke[ke.Length - 1] == 100) return result;
        // Shifting down by a third of the first gap makes values just above a step fall back to
        // it. With 512 and [0,50,100], 512 becomes 496, the remainder 96 moves up to 100, and the
        // result is 500; 540 gives 524, which moves up to 550.
        result -= (ke[1] - ke[0]) / 3;
        int nmm = result % 100;
        for (int i = 0; i < ke.Length; i++)
            {
            if (nmm <= ke[i] || i == ke.Length - 1)
                {
                result += ke[i] - nmm;
                break;
                }
            }
        }
    return result;
    }

/// <summary>计算主筋 ：钢筋原材料主筋长度</summary>
/// <param name="zj">钢筋直径</param>
/// <returns>返回 定尺长度 。未匹配 返回 9000</returns>
public int GetYuanCai(int zj)
    {
    Tuple<int, List<BeamJieTouEnum>, int[]> lengths = this.GetYuanCaiLen(zj);
    // 9000 is the fallback stock length when no entry covers this diameter.
    if (lengths == null) return 9000; else return lengths.Item1;
    }
internal BeamJieTouEnum GetJointTypeByPosition(BeamGangJinType GjType, int zj)
    {
    Tuple<int, List<BeamJieTouEnum>, int[]> lengths = this.GetYuanCaiLen(zj);
    if (lengths == null) return BeamJieTouEnum.无;
    // Joint codes are read by position: top bars use the first code, left waist bars the second
    // and bottom bars the third. Any other bar type, including right waist bars, gets 无.
    if (GjType == BeamGangJinType.上部筋) return lengths.Item2[0];
    else if (GjType == BeamGangJinType.左腰筋) return lengths.Item2[1];
    else if (GjType == BeamGangJinType.下部筋) return lengths.Item2[2];
    else return BeamJieTouEnum.无;
    }
/// <summary>返回 定尺长度，接头方式，可用长度；未匹配返回null</summary>
/// <param name="zj">钢筋直径</param>
/// <returns></returns>
public Tuple<int, List<BeamJieTouEnum>, int[]> GetYuanCaiLen(double zj)
    {
    // Each entry reads "diameters;stock length;three joint digits;usable lengths". The first entry
    // whose diameter range, from the smallest to the largest listed diameter, contains zj is used,
    // and entries with no diameters are skipped.
    var bzs = YuanCaiChangDu;
    if (bzs.Length == 0) return null;
    List<int> ks = new List<int>();
    foreach (var z in bzs)
        {
        if (!string.IsNullOrEmpty(z))
            {
            var az = z.Split(';');
            ks = Grand.Text.ToIntS(az[0]);
            if (ks.Count == 0)
                {
                continue;
                }
            var min = ks.Min();
            var max = ks.Max();

            if (zj >= min && zj <= max)
                {
                return ParseRawBarSpec(az);
                }
            }
        }
    return null;
    }
private Tuple<int, List<BeamJieTouEnum>, int[]> ParseRawBarSpec(string[] az)
    {
    var l = 9000;
    // Text that does not parse falls back to 9000, and the stock length is then clamped to
    // 3000–18000.
    if (!int.TryParse(az[1], out l)) l = 9000;
    l = Math.Min(18000, Math.Max(3000, l));
    // Each of the first three characters of the joint field is one digit cast to a joint type.
    var jts = new List<BeamJieTouEnum> {
            (BeamJieTouEnum)byte.Parse(az[2][0].ToString()),
            (BeamJieTouEnum)byte.Parse(az[2][1].ToString()),
            (BeamJieTouEnum)byte.Parse(az[2][2].ToString())
        };
    var ks = Grand.Text.ToIntS(az[3]);
    // The list is sorted longest first only when it has more than two entries.
    if (ks.Count > 2) ks.Sort((l1, l2) => (l2 > l1 ? 1 : -1));
    for (int i = 0; i < ks.Count; i++)
        {
        //允许的最大定尺长度
        if (ks[i] > l || ks[i] < 3000)
            {
            // Stepping i back keeps the next entry from being skipped after a removal. With stock
            // 12000 and "9000,6000,2000", the result is [12000,9000,6000].
            ks.RemoveAt(i--);
            }
        }
    ks.Insert(0, l);//第一个值为定尺长度
    return new Tuple<int, List<BeamJieTouEnum>, int[]>(l, jts, ks.ToArray());
    }
internal int[] GetMainBarOffsets(int jh, int jw)
    {
    int[] startPt = new int[2];
    // Reads the shared GeometryHelpers.Setup rather than this instance, and offsets by half the
    // section-to-stirrup gap plus MainStepSize. jh goes to the stirrup-width formula and jw to the
    // stirrup-height formula.
    startPt[0] = GeometryHelpers.RoundToTenth((jh - GeometryHelpers.Setup.GetGuJinWidth(jh)) * 0.5) + GeometryHelpers.Setup.MainStepSize;
    startPt[1] = GeometryHelpers.RoundToTenth((jw - GeometryHelpers.Setup.GetGuJinHeight(jw)) * 0.5) + GeometryHelpers.Setup.MainStepSize;
    return startPt;
    }

internal int GetJointLength(BeamJieTouEnum v, BeamType RenType, bool YaoDaJie, bool IsYuanWei, JB_ZJ jbzj)
    {
    string str = "";
    // Lapped waist bars use their own formula, chosen by whether the beam is an in-situ type;
    // every other case starts from the general lap formula and is replaced per joint type.
    if (v == BeamJieTouEnum.搭接 & YaoDaJie)
        {
        str = IsYuanWei ? this.WaistLapFormulaN : this.WaistLapFormulaG;
        }
    else
        {
        str = this.CY_DaJieChangDu;
        switch (v)
            {
            case BeamJieTouEnum.套筒:
            case BeamJieTouEnum.反丝套筒://反丝套筒
                str = this.CY_TaoTongJieTou;
                break;
            case BeamJieTouEnum.对焊:
                str = this.CY_DuiHanChangDu;
                break;
            case BeamJieTouEnum.单面焊:
                str = this.CY_DanMianHanChuangDu;
                break;
            case BeamJieTouEnum.双面焊:
                str = this.CY_ShuangMianHanChuangDu;
                break;
            }
        }
    int result = this.GetDaJieLen(RenType, str, jbzj, false);
    // Lengths for joints other than sleeves are rounded up to the next multiple of 10, so 483
    // becomes 490; sleeve lengths are kept exact.
    if (!(v == BeamJieTouEnum.套筒 || v == BeamJieTouEnum.反丝套筒))
        {
        //处理尾数
        int l = result % 10;
        if (l > 0)
            result += 10 - l;
        }
    return result;
    }
#region 锚固
internal int GetAnchorColumnIndex(JB_ZJ jzb)
    {
    string lakzlb = this.AnchorBeamFormula;
    string regExpers = @"钢筋级别=<(?<钢筋级别>\w+)>";
    // Without a 钢筋级别=<...> clause in the beam formula, column 0 is returned.
    if (!Regex.IsMatch(lakzlb, regExpers)) return 0;
    Match mh = Regex.Match(lakzlb, regExpers);
    string gjjb = mh.Groups["钢筋级别"].Value;
    return DataGridHelper.GetLae_Lie("", gjjb, jzb.ToString(), 0.0f);
    }
/// <summary>计算锚固长度 ：梁锚固长度计算规则 </summary>
/// <param name="GarvoriaType">梁构建类型</param>
/// <param name="jzb">梁计算钢筋信息</param>
/// <param name="IsYaoJin">标志，此钢筋是腰筋</param>
/// <param name="IsQZLae">标志，此钢筋是支座拉筋</param>
/// <param name="IsDaJie">标志，此钢筋是需要搭接的钢筋</param>
/// <returns>返回计算好的支座 跨中 锚固长度</returns>
public int GetLae(BeamType GarvoriaType, JB_ZJ jzb, bool IsYaoJin, bool IsQZLae, bool IsDaJie = false)
    {
    // A bar with grade 0 has no anchorage length.
    if (jzb.JB == 0) return 0;
    bool IsYuanWei = GarvoriaType == BeamType.原位标 || GarvoriaType == BeamType.柱间支撑;
    int laz = 0;
    if (this.CY_JinYongLaeTable)
        {
        string lakzqz = this.AnchorColumnFormula;
        // The column (support) formula is used only for support anchorage on a non-in-situ beam;
        // all other cases use the beam formula.
        if (IsYuanWei || !IsQZLae) lakzqz = this.AnchorBeamFormula;
        string regress = @"钢筋级别=<(?<钢筋级别>\w+)>,钢筋规格=<(?<钢筋规格>\d+)>";
        // Both the grade and the spec clauses must be present, otherwise the anchorage is 0.
        if (!Regex.IsMatch(lakzqz, regress)) return 0;
        var mc = Regex.Match(lakzqz, regress);
        string gjjb = mc.Groups["钢筋级别"].Value;
        string gjgg = mc.Groups["钢筋规格"].Value;
        if (IsYuanWei) gjjb = "原位标注筋";
        laz = DataGridHelper.GetLae_Lie(gjjb, gjgg, jzb.ToString(), 0.0f);
        }
    else
        {
        string lakzqz = this.CY_Lea_KZQZ_Str;
        if (IsYuanWei || !IsQZLae) lakzqz = this.CY_Lea_KZLB_Str;
        laz = DataGridHelper.GetLae_Lie(lakzqz, jzb.ToString(), 0.0f);
        }
    // Minimums apply only to support anchorage outside in-situ beams. Foundation beams, and KL or
    // 框架梁 when CY_KLTOLLK is set, are floored at 600, but waist bars get this only when
    // SideMin600Flag is set. A value of 480 becomes 600, and a CY_Min_Lae of 650 then lifts it to
    // 650.
    if (IsQZLae && !IsYuanWei)
        {
        bool minLen = false;
        switch (GarvoriaType)
            {
            case BeamType.基础梁:
            case BeamType.筏板基础梁:
                minLen = true;
                break;
            default:
                minLen = this.CY_KLTOLLK && (GarvoriaType == BeamType.KL || GarvoriaType == BeamType.框架梁);
                break;
            }
        if (minLen && (!IsYaoJin || (IsYaoJin && this.SideMin600Flag)))
            laz = Math.Max(600, laz);
        //跨中拉筋
        if (this.CY_Min_Lae > 49)
            laz = Math.Max(this.CY_Min_Lae, laz);
        }
    return laz;
    }
#endregion
}
}
