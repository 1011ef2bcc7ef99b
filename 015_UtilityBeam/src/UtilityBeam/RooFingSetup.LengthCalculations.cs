/*
 * Computes beam reinforcement lengths from configurable formula strings: straight anchorage
 * (CalcLae), bend lengths (CalcWanGou, Xtl_WanGouLen), extension lengths by bar row, lap lengths,
 * and hanger bar count and height. Most values come from evaluating a stored formula with Exp.Eval
 * and named variables such as la, ZJ, ln, jbzj, L and n. Each result is then rounded through
 * GeometryHelpers and clamped to zero or to a floor or ceiling. CalcWanGou takes an anchorage
 * length as input and falls back to GetLae when given 0. The two extension methods share helpers
 * that read a leading "?" or "-" in the formula as a list of alternatives or as a maximum.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using BeamSettings;
using Etable;
using Grand;

namespace UtilityBeam
{
    public partial class RooFingSetup : IBeamConfigure
    {
        /// <summary>
        /// 計算直錨長度
        /// </summary>
        public int[] CalcLae(UtilityBeam.BeamGangJinType GJType, Grand.JB_ZJ jz, int KuaLen, int ZhuLen, Grand.BeamType GarvoriaType, int CalcType, bool IsN, bool IsTool)
        {
            // The context carries the section, the support length and the running anchorage, and
            // ApplyMinimumLength updates it. Every branch below writes context.laeLen, not a local
            // variable.
            CalcContext context = new CalcContext();
            context.Owner = this;
            context.ZhuLen = ZhuLen;
            context.Section = jz;
            bool isZhiZuo = VerClass.IsSupportBeamType(GarvoriaType);
            // Early exit for CalcType 0 outside the tool, when IsCalcJCL is set and IsStraightHook
            // is not. Every bar type except 左腰筋 and 垂直加腋筋 then anchors over the whole support, and
            // both entries equal ZhuLen. AdditionalOffset is not applied.
            if (CalcType == 0 && !IsTool && IsCalcJCL && !IsStraightHook && GJType != UtilityBeam.BeamGangJinType.左腰筋 && GJType != UtilityBeam.BeamGangJinType.垂直加腋筋)
            {
                return new int[] { context.ZhuLen, context.ZhuLen };
            }

            context.laeLen = 0;
            // zhijie is bound to this call's context, so calling it raises context.laeLen in
            // place. Passing true also applies the 15 × diameter floor.
            Action<bool> zhijie = context.ApplyMinimumLength;

            // Roof frame beam types take GetAnchorColumnIndex for top bars, or for any bar when
            // IsN is set. No minimum length is applied in this branch.
            if ((GarvoriaType == Grand.BeamType.屋面框架梁 || GarvoriaType == Grand.BeamType.屋面框架扁梁) && (GJType == UtilityBeam.BeamGangJinType.上部筋 || IsN))
            {
                context.laeLen = GetAnchorColumnIndex(context.Section);
            }
            else if (GJType == UtilityBeam.BeamGangJinType.上部筋)
            {
                if (CalcType == 1)
                {
                    // With CalcType 1 the top bar anchorage comes from AnchorageFormula,
                    // lowercased first. Its variables are la, ZJ and ln (the span length KuaLen).
                    context.laeLen = GeometryHelpers.RoundToTenth(Exp.Eval(AnchorageFormula.ToLower(), false,
                        @"la", GetLae(GarvoriaType, context.Section, false, true, false),
                        @"ZJ", (int)context.Section.ZJ,
                        @"ln", KuaLen));
                }
                else if (VerClass.IsSlabBeamType(GarvoriaType) && (CalcType == 0) && !IsTool)
                {
                    // Slab beam types in CalcType 0 outside the tool anchor top bars over the full
                    // support length.
                    context.laeLen = context.ZhuLen;
                }
                else
                {
                    context.laeLen = GetLae(GarvoriaType, context.Section, false, true, false);
                }

                if (GarvoriaType != Grand.BeamType.屋面框架梁)
                {
                    // Only the CY_Min_Lae floor applies here; the 15 × diameter floor is reserved
                    // for side bars.
                    zhijie(false);
                }
            }
            else if (GJType == UtilityBeam.BeamGangJinType.左腰筋)
            {
                // IsN selects SideAnchorNFormula instead of SideAnchorFormula. Both are evaluated
                // with la and ZJ only.
                var GS = SideAnchorFormula;
                if (IsN) {
                    GS = SideAnchorNFormula;
                }

                context.laeLen = GeometryHelpers.RoundToTenth(Exp.Eval(GS, false,
                    @"la", GetLae(GarvoriaType, context.Section, true, true, false),
                    @"ZJ", (int)context.Section.ZJ
                    ));

                if ((CY_KLTOLLK && (GarvoriaType == Grand.BeamType.悬挑框架梁 || GarvoriaType == Grand.BeamType.框架梁)) || GarvoriaType == Grand.BeamType.截面高度大于700WKL || GarvoriaType == Grand.BeamType.屋面WKL)
                {
                    // For these beam types, with SideMin600Flag set, the side bar anchorage is
                    // raised to at least 600. For example, 480 becomes 600 and 650 stays 650.
                    if (SideMin600Flag && context.laeLen < 600)
                    {
                        context.laeLen = 600;
                    }
                }

                // 次梁 and 井字梁 side bars in CalcType 0 get both floors. If Section.ZJ.ToInt32()
                // gives 16, the anchorage is at least max(CY_Min_Lae, 240).
                if ((GarvoriaType == Grand.BeamType.次梁 || GarvoriaType == Grand.BeamType.井字梁) && (CalcType == 0))
                {
                    zhijie(true);
                }
                else if (IsN)
                {
                    // Other IsN side bars get only the CY_Min_Lae floor. Remaining side bars keep
                    // the formula value unchanged.
                    zhijie(false);
                }
            }
            else if (GJType == UtilityBeam.BeamGangJinType.下部筋)
            {
                // CalcType 1 bottom bars of non-support beam types use DJ_MG_N when IsN is set,
                // otherwise BottomAnchorSideFormula with ln.
                if (CalcType == 1 && (!isZhiZuo))
                {
                    if (IsN)
                    {
                        context.laeLen = GeometryHelpers.RoundToTenth(Exp.Eval(DJ_MG_N, false,
                            @"la", GetLae(GarvoriaType, context.Section, true, true, false),
                            @"ZJ", (int)context.Section.ZJ
                            ));
                    }
                    else
                    {
                        context.laeLen = GeometryHelpers.RoundToTenth(Exp.Eval(BottomAnchorSideFormula.ToLower(), false,
                            @"la", GetLae(GarvoriaType, context.Section, false, true, false),
                            @"ZJ", (int)context.Section.ZJ,
                            @"ln", KuaLen));
                    }
                }
                else if ((GarvoriaType == Grand.BeamType.次梁) && BottomSupportOuterFlag && (CalcType == 0) && !IsTool)
                {
                    // 次梁 bottom bars anchor over the full support when BottomSupportOuterFlag is
                    // set, CalcType is 0 and the tool is not in use.
                    context.laeLen = context.ZhuLen;
                }
                else
                {
                    if (VerClass.IsGridBeamType(GarvoriaType) && !IsN)
                    {
                        // Grid beam types without IsN evaluate BottomAnchorFormula with ZJ scaled
                        // by 1.1 above 25. For example, 28 becomes 30.8 and 25 stays 25.
                        context.laeLen = GeometryHelpers.RoundToTenth(Exp.Eval(BottomAnchorFormula, false,
                            @"la", GetLae(GarvoriaType, context.Section, false, true, false),
                            @"ln", context.ZhuLen,
                            @"ZJ", context.Section.ZJ * (context.Section.ZJ > 25 ? 1.1 : 1d),
                            @"ln", KuaLen));
                    }
                    else
                    {
                        context.laeLen = GetLae(GarvoriaType, context.Section, false, true, false);
                    }

                }

                // Bottom bars of both roof frame types skip the minimum length; every other type
                // gets the CY_Min_Lae floor.
                if (GarvoriaType != Grand.BeamType.屋面框架梁 && GarvoriaType != Grand.BeamType.屋面框架扁梁)
                {
                    zhijie(false);
                }
            }
            else if (GJType == UtilityBeam.BeamGangJinType.垂直加腋筋)
            {
                // Haunch bars evaluate HaunchLapFormula, which can also use ZhuLen.
                context.laeLen = GeometryHelpers.RoundToTenth(Exp.Eval(HaunchLapFormula, false,
                    @"la", GetLae(GarvoriaType, context.Section, false, true, false),
                    @"ZJ", (int)context.Section.ZJ,
                    @"ln", KuaLen,
                    @"ZhuLen", context.ZhuLen));
                // The haunch result returns at once with equal entries, so it gets no minimum
                // length and no AdditionalOffset.
                return new int[] { context.laeLen, context.laeLen };
            }

            // The second entry adds AdditionalOffset only if the sum fits within ZhuLen − 25,
            // unless CalcType is 2 or the tool is in use. Example: laeLen 400, offset 50 and
            // ZhuLen 500 give 450, since 450 ≤ 475. With ZhuLen 460 it stays 400.
            int res2 = context.laeLen;
            if (AdditionalOffset != 0)
            {
                if (((context.laeLen + AdditionalOffset <= context.ZhuLen - 25 && CalcType != 2) || CalcType == 2) || IsTool)
                {
                    res2 = context.laeLen + AdditionalOffset;
                }
            }


            // The first entry never includes AdditionalOffset.
            return new int[] { context.laeLen, res2 };
        }


        /// <summary>
        /// Returns the bend length for one bar. It returns 0 for a negative result, for an empty
        /// top bar formula, and for bar types without a case.
        /// </summary>
        public int CalcWanGou(
            UtilityBeam.BeamGangJinType GjType,
            Grand.BeamType GarvoriaType,
            Grand.JB_ZJ jb,
            int Pai,
            int LaeLen,
            int KuaWidth,
            int KuaHeight,
            int ZhuLen,
            int CalcType,
            int GaoCha,
            bool IsN
            )
        {
            double res = 0;
            // CalcType 0 is the small length type that enables the secondary beam rules below.
            bool isSmallLengthType = CalcType == 0;
            string s = null;

            int jbzj = jb.ZJ.ToInt32();
            switch (GjType)
            {
                case UtilityBeam.BeamGangJinType.上部筋:
                    #region MyRegion

                    // Roof frame beams with a height difference GaoCha use the anchor value plus
                    // GaoCha, minus half the depth outside the stirrup. Example: anchor 300,
                    // GaoCha 200, KuaHeight 600 and stirrup height 500 give 300 + 200 − 50 = 450.
                    if (GaoCha != 0 && (GarvoriaType == Grand.BeamType.屋面框架梁 || GarvoriaType == Grand.BeamType.屋面框架扁梁))
                    {
                        int newiGJ = GeometryHelpers.RoundToTenth((KuaHeight - GetGuJinHeight(KuaHeight)) * 0.5);
                        res = GetAnchorColumnIndex(jb) + GaoCha - newiGJ;
                    }
                    else
                    {
                        s = TopBarBendFormula;
                        // Formula choice: TopBarSupportFormula for first-row 次梁/井字梁 bars in
                        // CalcType 0, and two different 悬挑框架梁 formulas depending on CalcType.
                        // Everything else uses TopBarBendFormula.
                        if ((GarvoriaType == Grand.BeamType.次梁 || GarvoriaType == Grand.BeamType.井字梁) && isSmallLengthType && Pai == 0)
                        {
                            s = TopBarSupportFormula;
                        }
                        else if (GarvoriaType == Grand.BeamType.悬挑框架梁 && isSmallLengthType)
                        {
                            s = TopBarStraightBendFormula;
                        }
                        else if (GarvoriaType == Grand.BeamType.悬挑框架梁 && !isSmallLengthType)
                        {
                            s = MJ_WG_WKL_ZhongZhiZuo;
                        }

                        // An empty formula disables the bend for this bar.
                        if (s == "")
                            return 0;


                        string S1 = s.ToLower().Trim();
                        // A formula equal to Common2016.GetWangouLiting97.L is replaced by "15 *
                        // $d". S1 keeps the original text for the Min comparison below.
                        if (S1 == Common2016.GetWangouLiting97.L)
                        {
                            s = "15 * $d";
                        }

                        int Ld = GetLae(GarvoriaType, jb, true, true, false);
                        // LaeLen 0 means the caller supplied no anchorage, so Ld from GetLae is
                        // used.
                        if (LaeLen == 0)
                        {
                            LaeLen = Ld;
                        }

                        // A height difference is appended as a constant. For example, GaoCha 200
                        // adds " + 155".
                        if (GaoCha != 0)
                        {
                            s = s + " + " + (GaoCha - 45);
                        }

                        res = GeometryHelpers.RoundToTenth(Exp.Eval(s, false, @"jbzj", jbzj, @"Ld", Ld, @"L", KuaHeight, @"n", KuaWidth));

                        // The straight part inside the support is ZhuLen minus the anchor cover,
                        // minus Pai × ContractionAllowance. Each further row therefore has a
                        // shorter straight part and may need a longer bend.
                        ZhuLen = ZhuLen - GetAnchorCoverLength(ZhuLen, UtilityBeam.BeamGangJinType.上部筋) - Pai * ContractionAllowance;


                        // In Min mode for these frame types, a bend plus straight part shorter
                        // than LaeLen is lengthened to exactly LaeLen − ZhuLen. Example: LaeLen
                        // 600, straight part 400 and bend 150 give a bend of 200.
                        if (((GarvoriaType == Grand.BeamType.截面高度大于700WKL
                         ||
                             GarvoriaType == Grand.BeamType.屋面WKL
                         ||
                             GarvoriaType == Grand.BeamType.框架梁)
                         ||
                             (CY_KLTOLLK && GarvoriaType == Grand.BeamType.悬挑框架梁)
                            ) && S1 == Common2016.GetWangouLiting97.Min)
                        {
                            if (res + ZhuLen < LaeLen)
                            {
                                res += LaeLen - ZhuLen - res;
                            }
                        }
                        else
                        {
                            // 次梁/井字梁 in CalcType 0 get the same top-up and are never below 15 ×
                            // jbzj.
                            if ((GarvoriaType == Grand.BeamType.井字梁 || GarvoriaType == Grand.BeamType.次梁) && isSmallLengthType)
                            {
                                if (res + ZhuLen < LaeLen)
                                {
                                    res = LaeLen - ZhuLen;
                                }

                                if (res < 15 * jbzj)
                                {
                                    res = 15 * jbzj;
                                }
                            }
                        }

                        // With CalcType 1 a bend longer than the section height is cut to
                        // KuaHeight − 50.
                        if (CalcType == 1 && res > KuaHeight)
                        {
                            res = KuaHeight - 50;
                        }
                    }

                    #endregion
                    break;
                case UtilityBeam.BeamGangJinType.左腰筋:

                    // Side bars evaluate SideBarBendFormula with jbzj and la. 次梁/井字梁 in CalcType 0
                    // then take at least 15 × jbzj.
                    s = SideBarBendFormula;
                    res = GeometryHelpers.RoundToTenth(Exp.Eval(s, false, new object[]
                    {
                        @"jbzj", jbzj,

                        @"la", GetLae(GarvoriaType, jb, true, true, false)
                    }));
                    if (((GarvoriaType == Grand.BeamType.次梁) || (GarvoriaType == Grand.BeamType.井字梁)) && isSmallLengthType)
                    {
                        res = Math.Max(res, 15 * jbzj);
                    }
                    break;
                case UtilityBeam.BeamGangJinType.下部筋:

                    s = BottomBarBendFormula;
                    string S2 = s.ToLower().Trim();
                    if (S2 == Common2016.GetWangouLiting97.L)
                    {
                        s = "15 * $d";
                    }
                    // Grid beam types without IsN use BottomBarMidFormula, or "$LaeLen+1.9*$d"
                    // when BottomBar135Hook is set. They skip the straight-part reduction and the
                    // top-up.
                    if (VerClass.IsGridBeamType(GarvoriaType) && !IsN)
                    {
                        s = BottomBarMidFormula;
                        if (BottomBar135Hook)
                        {
                            s = "$LaeLen+1.9*$d";
                        }

                        res = GeometryHelpers.RoundToTenth(Exp.Eval(s, false, new object[]
                        {
                            @"LaeLen",LaeLen,
                            @"jbzj", jbzj,
                            @"L", KuaHeight,
                            @"n",KuaWidth
                        }));
                    }
                    else
                    {
                        res = GeometryHelpers.RoundToTenth(Exp.Eval(s, false, new object[]
                        {
                            @"LaeLen",LaeLen,
                            @"jbzj", jbzj,
                            @"L", KuaHeight,
                            @"n",KuaWidth
                        }));
                        // As for top bars, the straight part loses the bottom bar anchor cover and
                        // Pai × ContractionAllowance before the Min and secondary beam checks.
                        ZhuLen = ZhuLen - GetAnchorCoverLength(ZhuLen, UtilityBeam.BeamGangJinType.下部筋) - Pai * ContractionAllowance;

                        if (((GarvoriaType == Grand.BeamType.截面高度大于700WKL
                         ||
                             GarvoriaType == Grand.BeamType.屋面WKL
                         ||
                             GarvoriaType == Grand.BeamType.框架梁)
                        ||
                            (CY_KLTOLLK && GarvoriaType == Grand.BeamType.悬挑框架梁)
                            )
                            && S2 == Common2016.GetWangouLiting97.Min)
                        {
                            if (res + ZhuLen < LaeLen)
                            {
                                res += LaeLen - ZhuLen - res;
                            }
                        }
                        else
                        {
                            if ((GarvoriaType == Grand.BeamType.次梁 || GarvoriaType == Grand.BeamType.井字梁) && isSmallLengthType)
                            {
                                if (res + ZhuLen < LaeLen)
                                {
                                    res = LaeLen - ZhuLen;
                                }

                                if (res < 15 * jbzj)
                                {
                                    res = 15 * jbzj;
                                }
                            }
                        }
                    }
                    break;
                case UtilityBeam.BeamGangJinType.垂直加腋筋:

                    // Haunch bars evaluate HaunchBendFormula, calling GetLae with different flags
                    // than the other cases.
                    res = GeometryHelpers.RoundToTenth(
                        Exp.Eval(HaunchBendFormula, false,
                            @"la", GetLae(GarvoriaType, jb, false, false, false),
                            @"jbzj", jbzj,
                            @"n", KuaWidth,
                            @"L", KuaHeight));

                    break;
                default:
                    break;
            }

            // Negative results clamp to 0; all others go through RoundToFiveDecimals.
            if (res < 0)
            {
                return 0;
            }
            else
            {
                return GeometryHelpers.RoundToFiveDecimals(res);
            }
        }



        /// <summary>
        /// Picks the extension formula by row: MJ_YanShen1 for pai up to 1, MJ_YanShen2 for 2,
        /// MJ_YanShenN above 2. The lowercased text is then dispatched by prefix.
        /// </summary>
        public int GetGarvoriaYanShenChangDu(
            int pai,
            double L,
            double Ln,
            double LW,
            double LH,
            Grand.JB_ZJ jzb
            )
        {
            string str = MJ_YanShen1;
            if (pai == 2)
            {
                str = MJ_YanShen2;
            }
            else if (pai > 2)
            {
                str = MJ_YanShenN;
            }
            str = str.ToLower();
            // A leading "?" marks '|'-separated alternatives. A leading "-" marks a list whose
            // maximum is taken. Anything else is one expression over La, KuaLen, L, H, ZJ and B.
            if (str.StartsWith("?"))
            {
                return GeometryHelpers.RoundToTenth(EvaluateFormulaAlternatives(pai, str.TrimStart('?').Trim(), L, Ln, LW, LH, jzb));
            }
            else if (str.StartsWith("-"))
            {
                return GeometryHelpers.RoundToTenth(EvaluateMaxOfFormulas(str, L, Ln, LW, LH, jzb));
            }
            else
            {
                return GeometryHelpers.RoundToTenth(Exp.Eval(str, false,
                    @"La", GetLae(Grand.BeamType.进度条_其他构件, jzb, false, false, false),
                    @"KuaLen", Ln,
                    @"L", L,
                    @"H", LH,
                    @"ZJ", jzb.ZJ,
                    @"B", LW
                ));
            }
        }

        /// <summary>
        /// Same dispatch as GetGarvoriaYanShenChangDu, but with the DJ_YanShen formulas, so a
        /// change to one method usually belongs in both.
        /// </summary>
        public int GetGarvoriaYanShenChangDuJCL(
            int pai,
            double L,
            double Ln,
            double LW,
            double LH,
            Grand.JB_ZJ jzb
        )
        {
            string GS = DJ_YanShen1;
            if (pai == 2)
            {
                GS = DJ_YanShen2;
            }
            else if (pai > 2)
            {
                GS = DJ_YanShenN;
            }

            GS = GS.ToLower();
            if (GS.StartsWith(@"?"))
            {
                return GeometryHelpers.RoundToTenth(EvaluateFormulaAlternatives(pai, GS.TrimStart('?').Trim(), L, Ln, LW, LH, jzb));
            }
            else if (GS.StartsWith(@"-"))
            {
                return GeometryHelpers.RoundToTenth(EvaluateMaxOfFormulas(GS, L, Ln, LW, LH, jzb));
            }
            else
            {
                return GeometryHelpers.RoundToTenth(Exp.Eval(GS, false,
                    @"La", GetLae(Grand.BeamType.进度条_其他构件, jzb, false, false, false),
                    @"KuaLen", Ln,
                    @"L", L,
                    @"H", LH,
                    @"ZJ", jzb.ZJ,
                    @"B", LW
                ));
            }
        }

        /// <summary>
        /// 按条件依次计算公式，取第一个有结果的值
        /// </summary>
        private double EvaluateFormulaAlternatives(int a, string str, double L, double Ln, double LW, double LH,
            Grand.JB_ZJ jzb)
        {
            double d1 = 0d;
            // Empty pieces are skipped. Each piece is reduced with k = Ln, L, n = LW and H; note
            // that these names differ from the direct path's KuaLen and B.
            string[] array = str.Split('|');
            foreach (string text in array)
            {
                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }

                string GS = Analyzing.ReduceArithmeticText(text, @"k", Ln, @"L", L, @"n", LW, @"H", LH);
                // A piece that reduces to "-" ends the search with 0, which then falls through to
                // the La fallback below.
                if (GS == "-")
                {
                    d1 = 0d;
                    break;
                }

                // The first piece that reduces to a non-empty text is evaluated and wins; later
                // pieces are ignored.
                if (!string.IsNullOrEmpty(GS))
                {
                    d1 = Exp.Eval(GS, false);
                    break;
                }
            }

            // Any result below 1, including no match, falls back to evaluating La for rows below 2
            // and La2 otherwise.
            var str2 = a < 2 ? "La" : "La2";
            if (d1 < 1d)
            {
                return Exp.Eval(str2, false,
                    @"La", GetLae(Grand.BeamType.进度条_其他构件, jzb, false, false, false),
                    @"KuaLen", Ln,
                    @"L", L,
                    @"H", LH,
                    @"ZJ", jzb.ZJ,
                    @"B", LW
                );
            }

            return d1;
        }

        /// <summary>
        /// 取多个公式计算结果的最大值
        /// </summary>
        private double EvaluateMaxOfFormulas(string str, double L, double Ln, double LW, double LH, Grand.JB_ZJ jzb)
        {
            // Every '-' in the string is removed, then ASCII or full-width brackets are trimmed
            // and the text is split on ASCII or full-width commas. For example, "-(la,300)"
            // becomes the pieces "la" and "300".
            str = str.Replace("-", "");
            str = str.TrimStart('(', '（').TrimEnd(')', '）');
            string[] strArray = str.Split(',', '，');
            double[] res = new double[strArray.Length];
            for (int i = 0; i < strArray.Length; i++)
            {
                res[i] = Exp.Eval(strArray[i], true,
                    @"La", GetLae(Grand.BeamType.进度条_其他构件, jzb, false, false, false),
                    @"KuaLen", Ln,
                    @"L", L,
                    @"H", LH,
                    @"ZJ", jzb.ZJ,
                    @"B", LW
                );
            }

            // The largest piece wins. An empty piece list would make Max throw.
            return res.Max();
        }


        /// <summary>
        /// 计算梁通长筋的弯钩长度
        /// </summary>
        public int Xtl_WanGouLen(Grand.BeamType GarvoriaType, Grand.JB_ZJ jz, int MinH, int Width)
        {
            // TopBarSideFormula is evaluated with jbzj, la, L = MinH and n = Width, then rounded
            // by RoundTo with step 5 and tolerance 0.001.
            int num2 = GeometryHelpers.RoundTo(
                Exp.Eval(TopBarSideFormula, false, new object[]
                {
                    @"jbzj", jz.ZJ.ToInt32(),
                    @"la", GetLae(GarvoriaType, jz, false, false, false),
                    @"L", MinH,
                    @"n", Width
                }), 5, 0.001d);

            // A bend that would reach the minimum height is cut to MinH − 50. For example, MinH
            // 500 and a value of 520 give 450.
            if (num2 >= MinH)
            {
                return MinH - 50;
            }

            return num2;
        }

        /// <summary>
        /// 获取加腋筋的值
        /// </summary>
        public int GetJiaLiJin(Grand.BeamType GarvoriaType, LayerKey jb)
        {
            // Tier 0 uses CY_JiaLiJin_TChang, other tiers CY_JiaLiJinLen. Both go through
            // GetDaJieLen with the layer's Pair and isDaJie false.
            var gs = CY_JiaLiJinLen;
            if (jb.Tier == 0)
            {
                gs = CY_JiaLiJin_TChang;
            }

            return GetDaJieLen(GarvoriaType, gs, jb.Pair, false);
        }

        /// <summary>
        /// 获取搭接的值
        /// </summary>
        public int GetDaJieLen(Grand.BeamType GarvoriaType, string str, Grand.JB_ZJ jz, bool isDaJie)
        {
            // A grade of 0 means no bar, so the lap length is 0.
            if (jz.JB == 0)
            {
                return 0;
            }

            double res = 0;
            // A value of one or two digits followed by "%" is a lap percentage looked up in a
            // table. For example, "50%" gives num 50.
            string s = @"^(?<v>\d{1,2})%$";
            if (Regex.IsMatch(str, s))
            {
                Match match = Regex.Match(str, s);
                int num = int.Parse(match.Groups["v"].Value);
                s = @"^((?<u>[a-zA-Z]+)(?<v>\d{1,2}))$";
                // The table lookup needs AnchorBeamFormula as letters followed by one or two
                // digits, split into type and level. Any other shape returns 0.
                if (!Regex.IsMatch(AnchorBeamFormula, s))
                {
                    return 0;
                }

                match = Regex.Match(AnchorBeamFormula, s);
                var type = match.Groups["u"].Value;
                var level = match.Groups["v"].Value;
                if (GarvoriaType == Grand.BeamType.屋面框架梁 || GarvoriaType == Grand.BeamType.屋面框架扁梁)
                {
                    // Roof frame beam types always look up the "上部结构梁" type, whatever the letters
                    // in AnchorBeamFormula.
                    type = "上部结构梁";
                }

                res = DataGridHelper.GetLae_Lie(type, level, jz.ToString(), num);
            }
            else
            {
                // Any non-percentage text is a formula over jbzj and La. La comes from GetLae with
                // the caller's isDaJie flag.
                res = Exp.Eval(str, false,
                    @"jbzj", jz.ZJ.ToInt32(),
                    @"La",
                    GetLae(GarvoriaType, jz, false, isDaJie,
                        true));
            }

            if (res < 0)
            {
                return 0;
            }

            return GeometryHelpers.RoundToFiveDecimals(res);
        }

        /// <summary>
        /// 获取吊筋值
        /// </summary>
        internal Grand.SL_JB_ZJ GetRingSpec(int pai)
        {
            // With AutoBottomAngle set, the hanger spec is built from AutoBottomAngleText and
            // GJ_DiaoJin_Num is ignored.
            if (AutoBottomAngle)
            {
                return new Grand.SL_JB_ZJ(AutoBottomAngleText);
            }

            // Each comma-separated piece is reduced with pai as a "=" expression. The first
            // non-blank result is parsed as the bar count, with grade J_18 and default diameter,
            // so a non-integer result makes int.Parse throw.
            string[] strArray = GJ_DiaoJin_Num.Split(new[]
            {
                ','
            });
            foreach (string t in strArray)
            {
                string str = Analyzing.ReduceArithmeticText("=" + t, "pai", pai);
                if (!string.IsNullOrEmpty(str.Trim()))
                {
                    return new Grand.SL_JB_ZJ(int.Parse(str), Grand.JB.J_18, default(Grand.ZJ));
                }
            }

            // If no piece yields a value, the default spec is returned.
            return default(Grand.SL_JB_ZJ);
        }

        /// <summary>
        /// 获取吊筋高度值
        /// </summary>
        internal ushort GetDiaoJinHeight(int pai)
        {
            // BottomHeightFormula is evaluated with pai only. Negative heights clamp to 0 before
            // the value is rounded and cast to ushort.
            double res = Exp.Eval(BottomHeightFormula, false,
                @"pai", pai);
            if (res < 0)
                return 0;

            return (ushort)GeometryHelpers.RoundToTenth(res);
        }

        /// <summary>
        /// 底筋抗扭锚固长度计算式 (variables la, ZJ). No file holds its key or default: the key is
        /// its own name and the default "la" anchors the bar by its anchorage length.
        /// </summary>
        public string DJ_MG_N
        {
            get { return propertyStore.GetValue(nameof(DJ_MG_N), "la"); }
        }

        /// <summary>
        /// What CalcLae works on: the bar, the support length and the anchorage found so far.
        /// </summary>
        class CalcContext
        {
            internal RooFingSetup Owner;
            internal int ZhuLen;
            internal Grand.JB_ZJ Section;
            internal int laeLen;

            /// <summary>
            /// Raises the anchorage to the store's minimum (CY_Min_Lae, taken from 50 up as
            /// GetLae does); a side bar also gets at least 15d.
            /// </summary>
            internal void ApplyMinimumLength(bool isYaoJin)
            {
                if (Owner.CY_Min_Lae > 49) laeLen = Math.Max(laeLen, Owner.CY_Min_Lae);
                if (isYaoJin) laeLen = Math.Max(laeLen, 15 * Section.ZJ.ToInt32());
            }
        }
    }
}
