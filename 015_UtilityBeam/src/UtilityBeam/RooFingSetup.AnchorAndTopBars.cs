/*
 * Exposes beam setup options as properties that keep no state of their own: every value lives in
 * propertyStore. Each getter resolves a key through StringResources.StringTable.GetString2 and
 * passes it to propertyStore.GetValue with a default. That default is either a literal number or
 * boolean, or a second string-table entry. Each setter resolves its key through the table and
 * hands the value to SetValue. Nothing is cached, so every read goes back to the store and
 * resolves its strings again. No setter checks, trims or clamps what it is given.
 */
using Grand;
namespace UtilityBeam
{
    public partial class RooFingSetup : IBeamConfigure
    {
        /// <summary>
        /// String setting whose default is a string-table entry, not a literal. The default is
        /// therefore fetched from the table on every read, so editing that entry changes the
        /// default without touching this code.
        /// </summary>
        public string AnchorColumnFormula
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(56438), StringResources.StringTable.GetString2(56456)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(56472), value); }
        }
        /// <summary>
        /// Follows the same pattern as AnchorColumnFormula with its own ids. A null assigned here
        /// is passed unchanged to SetValue.
        /// </summary>
        public string AnchorBeamFormula
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(56490), StringResources.StringTable.GetString2(56508)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(56524), value); }
        }
        /// <summary>
        /// Kept as text, not a number, so the code that reads it has to parse any numeric content
        /// itself.
        /// </summary>
        public string CY_Lea_KZQZ_Str
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(56542), StringResources.StringTable.GetString2(56554)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(56592), value); }
        }

        /// <summary>
        /// Uses the next block of table ids after CY_Lea_KZQZ_Str (56604 to 56654) and is otherwise
        /// built the same way.
        /// </summary>
        public string CY_Lea_KZLB_Str
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(56604), StringResources.StringTable.GetString2(56616)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(56654), value); }
        }


        /// <summary>
        /// Integer with a literal default of 0, so only the key goes through the string table. With
        /// nothing stored, a read yields 0.
        /// </summary>
        public int AdditionalOffset
        {
            get { return propertyStore.GetValue<int>(StringResources.StringTable.GetString2(56666), 0); }
            set { propertyStore.SetValue<int>(StringResources.StringTable.GetString2(56682), value); }
        }

        /// <summary>
        /// A read costs two GetString2 calls (ids 56698 and 56712) plus one GetValue call; a write
        /// costs one GetString2 call and one SetValue call.
        /// </summary>
        public string HaunchBendFormula
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(56698), StringResources.StringTable.GetString2(56712)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(56724), value); }
        }
        public string HaunchLapFormula
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(56738), StringResources.StringTable.GetString2(56752)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(56762), value); }
        }
        /// <summary>
        /// Literal default of 250. Negative or zero values are accepted by the setter as they are.
        /// </summary>
        public int CY_Min_Lae
        {
            get { return propertyStore.GetValue<int>(StringResources.StringTable.GetString2(56776), 250); }
            set { propertyStore.SetValue<int>(StringResources.StringTable.GetString2(56790), value); }
        }

        /// <summary>
        /// The only boolean in this file whose default is true; every other boolean here defaults
        /// to false.
        /// </summary>
        public bool CY_JinYongLaeTable
        {
            get { return propertyStore.GetValue<bool>(StringResources.StringTable.GetString2(56804), true); }
            set { propertyStore.SetValue<bool>(StringResources.StringTable.GetString2(56818), value); }
        }

        public bool CY_ZhiMaoOver
        {
            get { return propertyStore.GetValue<bool>(StringResources.StringTable.GetString2(56832), false); }
            set { propertyStore.SetValue<bool>(StringResources.StringTable.GetString2(56848), value); }
        }

        /// <summary>
        /// String setting with a table-supplied default, like the formula properties above it.
        /// </summary>
        public string CY_MianJinTongDuan
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(56864), StringResources.StringTable.GetString2(56880)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(56890), value); }
        }

        public bool CY_DuanBuFanSi
        {
            get { return propertyStore.GetValue<bool>(StringResources.StringTable.GetString2(56906), false); }
            set { propertyStore.SetValue<bool>(StringResources.StringTable.GetString2(56922), value); }
        }


        /// <summary>
        /// Paired with CY_180WGLen just below; the two differ only in their table ids.
        /// </summary>
        public string CY_135WGLen
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(56938), StringResources.StringTable.GetString2(56960)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(56970), value); }
        }


        public string CY_180WGLen
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(56992), StringResources.StringTable.GetString2(57014)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57024), value); }
        }


        public string CY_DaJieChangDu
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(57046), StringResources.StringTable.GetString2(57058)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57076), value); }
        }


        /// <summary>
        /// The single-sided and double-sided variants (this one and CY_ShuangMianHanChuangDu) are
        /// separate keys, so setting one leaves the other unchanged.
        /// </summary>
        public string CY_DanMianHanChuangDu
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(57088), StringResources.StringTable.GetString2(57102)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57114), value); }
        }


        public string CY_ShuangMianHanChuangDu
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(57128), StringResources.StringTable.GetString2(57142)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57152), value); }
        }


        public string CY_DuiHanChangDu
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(57166), StringResources.StringTable.GetString2(57178)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57188), value); }
        }
        public string CY_TaoTongJieTou
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(57200), StringResources.StringTable.GetString2(57212)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57218), value); }
        }


        public string CY_JiaLiJinLen
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(57230), StringResources.StringTable.GetString2(57244)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57254), value); }
        }


        public string CY_JiaLiJin_TChang
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(57268), StringResources.StringTable.GetString2(57282)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57300), value); }
        }

        public string CY_CanZhaoXianYanShen
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(57314), StringResources.StringTable.GetString2(57330)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57350), value); }
        }

        /// <summary>
        /// Integer with a literal default of 300, declared as int even though neighbouring length
        /// settings are strings.
        /// </summary>
        public int CY_ZhiZuoLen
        {
            get { return propertyStore.GetValue<int>(StringResources.StringTable.GetString2(57366), 300); }
            set { propertyStore.SetValue<int>(StringResources.StringTable.GetString2(57384), value); }
        }

        /// <summary>
        /// Has a second-layer counterpart, CY_ZhiZuoBaoHuCeng2, which is stored under different ids
        /// and read independently.
        /// </summary>
        public string CY_ZhiZuoBaoHuCeng1
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(57402), StringResources.StringTable.GetString2(57418)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57428), value); }
        }

        public string CY_ZhiZuoBaoHuCeng2
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(57444), StringResources.StringTable.GetString2(57460)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57468), value); }
        }

        /// <summary>
        /// Integer with a literal default of 25.
        /// </summary>
        public int CY_XTLBaoHuCeng
        {
            get { return propertyStore.GetValue<int>(StringResources.StringTable.GetString2(57484), 25); }
            set { propertyStore.SetValue<int>(StringResources.StringTable.GetString2(57502), value); }
        }

        public bool CY_KLTOLLK
        {
            get { return propertyStore.GetValue<bool>(StringResources.StringTable.GetString2(57520), false); }
            set { propertyStore.SetValue<bool>(StringResources.StringTable.GetString2(57540), value); }
        }



        /// <summary>
        /// Reads go through ids 57560 (key) and 57590 (default), and writes go through id 57602.
        /// </summary>
        public string TopBarBendFormula
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(57560), StringResources.StringTable.GetString2(57590)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57602), value); }
        }

        public string TopBarStraightBendFormula
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(57632), StringResources.StringTable.GetString2(57660)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57678), value); }
        }


        /// <summary>
        /// String setting declared among the top-bar properties, with its own table-supplied
        /// default.
        /// </summary>
        public string MJ_WG_WKL_ZhongZhiZuo
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(57706), StringResources.StringTable.GetString2(57734)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57744), value); }
        }

        public string TopBarSupportFormula
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(57772), StringResources.StringTable.GetString2(57794)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57808), value); }
        }

        public string TopBarSideFormula
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(57830), StringResources.StringTable.GetString2(57852)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57864), value); }
        }


        public string MJ_0_Height
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(57886), StringResources.StringTable.GetString2(57900)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(57912), value); }
        }


        /// <summary>
        /// Integer with a literal default of 200, while MJ_0_Height above it is a string with a
        /// table default, so the two are read and parsed differently.
        /// </summary>
        public int MJ_0_Height_Bottom
        {
            get { return propertyStore.GetValue<int>(StringResources.StringTable.GetString2(57926), 200); }
            set { propertyStore.SetValue<int>(StringResources.StringTable.GetString2(57944), value); }
        }


        /// <summary>
        /// Integer with a literal default of 50.
        /// </summary>
        public int ContractionAllowance
        {
            get { return propertyStore.GetValue<int>(StringResources.StringTable.GetString2(57962), 50); }
            set { propertyStore.SetValue<int>(StringResources.StringTable.GetString2(57988), value); }
        }
        public string AnchorageFormula
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(58014), StringResources.StringTable.GetString2(58030)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(58048), value); }
        }


        /// <summary>
        /// Integer with a literal default of 0. It is stored as a plain int with no enum, so any
        /// value the setter receives is kept.
        /// </summary>
        public int MJ_XTL_Type
        {
            get { return propertyStore.GetValue<int>(StringResources.StringTable.GetString2(58064), 0); }
            set { propertyStore.SetValue<int>(StringResources.StringTable.GetString2(58076), value); }
        }

        /// <summary>
        /// Boolean with a default of false, stored like the other settings and not computed here,
        /// so it stays false until some caller sets it.
        /// </summary>
        public bool XtlMatched
        {
            get { return propertyStore.GetValue<bool>(StringResources.StringTable.GetString2(58088), false); }
            set { propertyStore.SetValue<bool>(StringResources.StringTable.GetString2(58108), value); }
        }




        /// <summary>
        /// Boolean with a default of false that sits next to MJ_YanShen1. Each of the two is read
        /// and written independently of the other.
        /// </summary>
        public bool MJ_ZhiZuoYanShen
        {
            get { return propertyStore.GetValue<bool>(StringResources.StringTable.GetString2(58128), false); }
            set { propertyStore.SetValue<bool>(StringResources.StringTable.GetString2(58150), value); }
        }
        /// <summary>
        /// The last setting in this part: a string whose default comes from id 58188, read under id
        /// 58172 and written under id 58198.
        /// </summary>
        public string MJ_YanShen1
        {
            get { return propertyStore.GetValue<string>(StringResources.StringTable.GetString2(58172), StringResources.StringTable.GetString2(58188)); }
            set { propertyStore.SetValue<string>(StringResources.StringTable.GetString2(58198), value); }
        }
    }
}
