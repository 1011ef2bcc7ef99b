/*
 * Exposes a set of beam settings as typed properties of the partial RooFingSetup class, each
 * reading from and writing to the shared propertyStore member. Every accessor gets its store key
 * at call time from StringResources.StringTable.GetString2 with a numeric id. Each getter also
 * passes the store a fallback, either another table string or a literal value. No property keeps
 * its own field or cached copy, so all state lives in propertyStore and is shared with anything
 * else in the class that uses that store. Getters and setters fetch their keys through different
 * ids, and no value is checked or converted before it is stored.
 */
using Grand;

namespace UtilityBeam
{
    public partial class RooFingSetup : IBeamConfigure
    {
        /// <summary>
        /// Each read looks up both the key (id 58214) and the fallback text (id 58230) in the
        /// string table. Whatever string the store returns is handed to callers as is, with no
        /// trimming or checking.
        /// </summary>
        public string MJ_YanShen2
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58214);
                string defaultValue = StringResources.StringTable.GetString2(58230);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                // The write key comes from id 58240, not the getter's 58214. A value written here
                // is what the getter later returns only if both ids resolve to the same key
                // string.
                string obj = StringResources.StringTable.GetString2(58240);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Same shape as MJ_YanShen2 with its own ids: reads use 58256 for the key and 58272 for
        /// the fallback text, and writes use 58282.
        /// </summary>
        public string MJ_YanShenN
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58256);
                string defaultValue = StringResources.StringTable.GetString2(58272);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(58282);
                // A null value is passed straight to the store, so whatever happens with null is
                // up to propertyStore.SetValue.
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// The formula is kept as plain text and is never parsed or evaluated here. Malformed text
        /// is stored and returned unchanged, and any error would show up only where the text is
        /// used.
        /// </summary>
        public string BottomBarBendFormula
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58298);
                string defaultValue = StringResources.StringTable.GetString2(58330);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(58342);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Reads use key id 58374 with fallback text 58398, and writes use key id 58410. Like the
        /// other formula properties, the text is stored verbatim.
        /// </summary>
        public string BottomBarMidFormula
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58374);
                string defaultValue = StringResources.StringTable.GetString2(58398);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(58410);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Boolean settings pass a literal fallback (false here) instead of a table string, so the
        /// getter makes one table lookup instead of two.
        /// </summary>
        public bool BottomBar135Hook
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58434);
                bool defaultValue = false;
                return propertyStore.GetValue<bool>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(58458);
                // Assigning the current value again still calls SetValue, because nothing compares
                // the old and new values first.
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// The fallback is true, so an entry the store does not supply reads as true. This getter
        /// cannot tell a stored true from the fallback.
        /// </summary>
        public bool BottomSupportOuterFlag
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58482);
                bool defaultValue = true;
                return propertyStore.GetValue<bool>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(58502);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// An integer setting with fallback 50. The setter has no range check, so zero or negative
        /// numbers are stored exactly as given and come back on the next read.
        /// </summary>
        public int ZoomStep
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58522);
                int defaultValue = 50;
                return propertyStore.GetValue<int>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(58548);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Reads fall back to true. The key is looked up from id 58574 when reading and from id
        /// 58596 when writing.
        /// </summary>
        public bool VerticalLineEnabled
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58574);
                bool defaultValue = true;
                return propertyStore.GetValue<bool>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(58596);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Reads use key id 58618 with fallback text 58642, and writes use id 58654. The text is
        /// stored verbatim and never evaluated in this class part.
        /// </summary>
        public string BottomAnchorFormula
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58618);
                string defaultValue = StringResources.StringTable.GetString2(58642);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(58654);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Reads use key id 58678 with fallback text 58696, and writes use id 58708. It is
        /// independent of BottomAnchorFormula, so changing one leaves the other unchanged.
        /// </summary>
        public string BottomAnchorSideFormula
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58678);
                string defaultValue = StringResources.StringTable.GetString2(58696);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(58708);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// The getter asks the store for a string under the key from id 58726 and offers the table
        /// text from id 58742 as the fallback.
        /// </summary>
        public string ConfigurationText
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58726);
                string defaultValue = StringResources.StringTable.GetString2(58742);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(58754);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Reads use key id 58770 with fallback text 58786, and writes use id 58798. It follows the
        /// same string pattern as the formula properties.
        /// </summary>
        public string DJ_ShangPing
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58770);
                string defaultValue = StringResources.StringTable.GetString2(58786);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(58798);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Reads use key id 58814 with fallback text 58826, and writes use id 58840. The height
        /// formula stays text, so any numeric result is computed wherever it is consumed.
        /// </summary>
        public string BottomHeightFormula
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58814);
                string defaultValue = StringResources.StringTable.GetString2(58826);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(58840);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// An integer with fallback 1. Any int is accepted on write, so code that treats the value
        /// as one of a fixed set of choices must cope with values outside that set.
        /// </summary>
        public int AngleMode
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58852);
                int defaultValue = 1;
                return propertyStore.GetValue<int>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(58868);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Reads use key id 58884 with fallback text 58896, and writes use id 58908.
        /// </summary>
        public string SideBarBendFormula
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58884);
                string defaultValue = StringResources.StringTable.GetString2(58896);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(58908);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Reads use key id 58920 with fallback text 58934, and writes use id 58946. It is stored
        /// separately from SideAnchorNFormula below.
        /// </summary>
        public string SideAnchorFormula
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58920);
                string defaultValue = StringResources.StringTable.GetString2(58934);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(58946);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Reads use key id 58960 with fallback text 58974, and writes use id 58984.
        /// </summary>
        public string SideAnchorNFormula
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58960);
                string defaultValue = StringResources.StringTable.GetString2(58974);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(58984);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Reads use key id 58998 with fallback text 59012, and writes use id 59024. It is paired
        /// with WaistLapFormulaN but stored under its own key.
        /// </summary>
        public string WaistLapFormulaG
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(58998);
                string defaultValue = StringResources.StringTable.GetString2(59012);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59024);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Reads use key id 59038 with fallback text 59052, and writes use id 59070. Updating
        /// WaistLapFormulaG does not change this entry.
        /// </summary>
        public string WaistLapFormulaN
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59038);
                string defaultValue = StringResources.StringTable.GetString2(59052);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59070);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// An integer with fallback 450. As with the other int settings, negative or zero values
        /// pass through unchecked.
        /// </summary>
        public int ReferenceHeight
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59084);
                int defaultValue = 450;
                return propertyStore.GetValue<int>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59098);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Reads use key id 59112 with fallback text 59124, and writes use id 59134. The code is
        /// kept as text, not looked up or validated here.
        /// </summary>
        public string WaistTableCode
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59112);
                string defaultValue = StringResources.StringTable.GetString2(59124);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59134);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// An integer with fallback 120. The setter stores whatever int it receives.
        /// </summary>
        public int WaistCoverThickness
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59146);
                int defaultValue = 120;
                return propertyStore.GetValue<int>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59158);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// This is the only string property here whose fallback is a literal instead of a table
        /// lookup, so a read costs one table call instead of two.
        /// </summary>
        public string YJ_Table
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59170);
                string defaultValue = "";
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59180);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// The fallback is true, so an entry the store does not supply reads as true.
        /// </summary>
        public bool SideMin600Flag
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59190);
                bool defaultValue = true;
                return propertyStore.GetValue<bool>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59214);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// The fallback is false. Reads use key id 59238, and writes use id 59252.
        /// </summary>
        public bool WaistTableDisabled
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59238);
                bool defaultValue = false;
                return propertyStore.GetValue<bool>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59252);
                propertyStore.SetValue(obj, value);
            }
        }
        /// <summary>
        /// The width is held as a string, not a number. Any numeric parsing happens in the caller,
        /// and non-numeric text is stored without complaint.
        /// </summary>
        public string GJ_Width
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59266);
                string defaultValue = StringResources.StringTable.GetString2(59278);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59290);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Like GJ_Width, this is stored as text. Reads use key id 59302 with fallback 59314, and
        /// writes use id 59326.
        /// </summary>
        public string GJ_Height
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59302);
                string defaultValue = StringResources.StringTable.GetString2(59314);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59326);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// A string setting. Reads use key id 59338 with fallback 59354, and writes use id 59366.
        /// </summary>
        public string GJ_DanZhiLen
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59338);
                string defaultValue = StringResources.StringTable.GetString2(59354);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59366);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// A string setting. Reads use key id 59382 with fallback 59394, and writes use id 59406.
        /// </summary>
        public string GJ_LaGouLen
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59382);
                string defaultValue = StringResources.StringTable.GetString2(59394);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59406);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// An integer with fallback 0. Any int, including negative values, is stored as given.
        /// </summary>
        public int GJ_LL_KouJian
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59418);
                int defaultValue = 0;
                return propertyStore.GetValue<int>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59434);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// An integer with fallback 20. There is no lower bound, so 0 can be stored and read back.
        /// </summary>
        public int MainStepSize
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59450);
                int defaultValue = 20;
                return propertyStore.GetValue<int>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59472);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// An integer with fallback 1. Zero and negative values are not rejected here.
        /// </summary>
        public int InnerBoneDivision
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59494);
                int defaultValue = 1;
                return propertyStore.GetValue<int>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59510);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// A new one-element array holding 25 is built on every read and passed as the fallback, so
        /// no single default instance is shared between reads.
        /// </summary>
        public int[] GJ_NG_QuZhengMoShu
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59526);
                int[] defaultValue = new[]
                {
                    25
                };
                return propertyStore.GetValue<int[]>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59542);
                // The array reference is handed to SetValue without a copy being made here. A null
                // or empty array is not rejected.
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// An integer with fallback 0. Reads use key id 59558, and writes use id 59570.
        /// </summary>
        public int GJ_NG_WidthAdd
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59558);
                int defaultValue = 0;
                return propertyStore.GetValue<int>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59570);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// The list is kept as one string, and this property does no splitting or checking of its
        /// items. The fallback text comes from table id 59594.
        /// </summary>
        public string HookStraightRebarList
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59582);
                string defaultValue = StringResources.StringTable.GetString2(59594);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59634);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Although the name ends in Num, the value is stored as text, so its fallback comes from
        /// table id 59662 rather than an int literal.
        /// </summary>
        public string GJ_DiaoJin_Num
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59646);
                string defaultValue = StringResources.StringTable.GetString2(59662);
                return propertyStore.GetValue<string>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59710);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// The fallback is true. Reads use key id 59726, and writes use id 59742.
        /// </summary>
        public bool GJ_AutoDaJie
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59726);
                bool defaultValue = true;
                return propertyStore.GetValue<bool>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59742);
                propertyStore.SetValue(obj, value);
            }
        }
        /// <summary>
        /// The fallback is false. Reads use key id 59758, and writes use id 59780.
        /// </summary>
        public bool LaGouTongGuJin
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59758);
                bool defaultValue = false;
                return propertyStore.GetValue<bool>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59780);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// The fallback is false. Setting this does not change FiveDimensionCheckEnabled, which has
        /// its own key.
        /// </summary>
        public bool FiveDimensionFlagEnabled
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59802);
                bool defaultValue = false;
                return propertyStore.GetValue<bool>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59822);
                propertyStore.SetValue(obj, value);
            }
        }
        /// <summary>
        /// The fallback is false. Reads use key id 59842, and writes use id 59864.
        /// </summary>
        public bool FiveDimensionCheckEnabled
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59842);
                bool defaultValue = false;
                return propertyStore.GetValue<bool>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59864);
                propertyStore.SetValue(obj, value);
            }
        }

        /// <summary>
        /// The fallback is false. Reads use key id 59886, and writes use id 59900. Like every
        /// property here, it does not cache anything, so each access goes to the store.
        /// </summary>
        public bool GJ_JinYong
        {
            get
            {
                string obj = StringResources.StringTable.GetString2(59886);
                bool defaultValue = false;
                return propertyStore.GetValue<bool>(obj, defaultValue);
            }
            set
            {
                string obj = StringResources.StringTable.GetString2(59900);
                propertyStore.SetValue(obj, value);
            }
        }
    }
}
