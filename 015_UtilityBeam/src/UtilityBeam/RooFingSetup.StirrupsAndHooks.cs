/*
 * Exposes configuration values as properties backed by the shared propertyStore: each getter reads
 * one key through GetValue, passing a default for when nothing is stored, and each setter writes
 * the same key back through SetValue. No fields are declared here, so all state lives in
 * propertyStore and is shared with whatever else reads those keys. Some keys come from nameof and
 * follow the property name, while others are fixed literals that differ from it. No property
 * parses, validates or range-checks what it stores, so text settings reach their readers exactly
 * as written.
 */
using Grand;

namespace UtilityBeam
{
    public partial class RooFingSetup : IBeamConfigure
    {
        /// <summary>
        /// The key comes from nameof, so renaming this property changes the store key and leaves
        /// values saved under the old name unread. When unset, it reads as an empty string.
        /// </summary>
        public string GJ_Table
        {
            get
            {
                return propertyStore.GetValue( nameof(GJ_Table), "");
            }
            set
            {
                propertyStore.SetValue( nameof(GJ_Table), value);
            }
        }
        /// <summary>
        /// The key is the literal GJ_DJ_JianJu, not the property name, so the property can be
        /// renamed without losing saved values, but editing the literal would orphan them. When
        /// unset, it reads 100; the setter accepts any int, zero and negatives included.
        /// </summary>
        public int RebarSpacing
        {
            get
            {
                return propertyStore.GetValue( "GJ_DJ_JianJu", 100);
            }
            set
            {
                propertyStore.SetValue( "GJ_DJ_JianJu", value);
            }
        }
        /// <summary>
        /// The default is one slash-separated text of five fields, the same shape used by the hook
        /// and DJ settings below. It is stored and returned whole, so any change to its layout must
        /// be matched wherever it is split.
        /// </summary>
        public string RebarDenseZone
        {
            get
            {
                return propertyStore.GetValue( "GJ_JiaMiQu", "1.3/3/GJ_CADDlLAY2/GJ_CADDlWrmDim/GJ_CADDlGDDim/GJ_CADDlDimText"); ;
            }
            set
            {
                propertyStore.SetValue("GJ_JiaMiQu", value);
            }
        }
        /// <summary>
        /// This and the other flags in this group default to false, so an empty store reads as
        /// every option off.
        /// </summary>
        public bool GJ_UseZhi
        {
            get
            {
                return propertyStore.GetValue( nameof(GJ_UseZhi), false); 
            }
            set
            {
                propertyStore.SetValue(nameof(GJ_UseZhi), value);
            }
        }
        public bool GJ_DingCengLL
        {
            get
            {
                return propertyStore.GetValue( nameof(GJ_DingCengLL), false);
            }
            set
            {
                propertyStore.SetValue(nameof(GJ_DingCengLL), value);
            }
        }
        /// <summary>
        /// Stored apart from GJ_DingCengLL: reading it never checks that switch, so it returns 150
        /// or the saved value even while the switch is off.
        /// </summary>
        public int GJ_DingCengLL_JJ
        {
            get
            {
                return propertyStore.GetValue( nameof(GJ_DingCengLL_JJ), 150); 
            }
            set
            {
                propertyStore.SetValue(nameof(GJ_DingCengLL_JJ), value);
            }
        }
        public bool GJ_AddDiaoGu
        {
            get
            {
                return propertyStore.GetValue( nameof(GJ_AddDiaoGu), false); 
            }
            set
            {
                propertyStore.SetValue(nameof(GJ_AddDiaoGu), value);
            }
        }
        public bool GJ_AddDiaoJin
        {
            get
            {
                return propertyStore.GetValue( nameof(GJ_AddDiaoJin), false);
            }
            set
            {
                propertyStore.SetValue(nameof(GJ_AddDiaoJin), value);
            }
        }
        /// <summary>
        /// This flag and AutoBottomAngleText use two separate literal keys, GJ_ZDDiJiao and
        /// GJ_ZDDiJiaoStr, so turning the flag off keeps the list text saved.
        /// </summary>
        public bool AutoBottomAngle
        {
            get
            {
                return propertyStore.GetValue("GJ_ZDDiJiao", false);
            }
            set
            {
                propertyStore.SetValue("GJ_ZDDiJiao", value);
            }
        }
        /// <summary>
        /// The default holds five comma-separated entries, 300 through 1000, kept as one string.
        /// Nothing here splits it, so a malformed entry passes through unchanged to the code that
        /// parses it.
        /// </summary>
        public string AutoBottomAngleText
        {
            get
            {
                return propertyStore.GetValue("GJ_ZDDiJiaoStr", "300,500,600,750,1000"); ;
            }
            set
            {
                propertyStore.SetValue("GJ_ZDDiJiaoStr", value);
            }
        }
        /// <summary>
        /// This switch is stored under its own nameof key and does not clear or reset
        /// GJ_MiLeGarvoriaBiLi.
        /// </summary>
        public bool GJ_MiLeGarvoria
        {
            get
            {
                return propertyStore.GetValue(nameof(GJ_MiLeGarvoria), false);
            }
            set
            {
                propertyStore.SetValue(nameof(GJ_MiLeGarvoria), value);
            }
        }
        public string GJ_MiLeGarvoriaBiLi
        {
            get
            {
                // This comma-separated list is stored as text independently of the GJ_MiLeGarvoria
                // switch.
                return propertyStore.GetValue(nameof(GJ_MiLeGarvoriaBiLi), "52,60,70,75,80,90,100"); ;
            }
            set
            {
                propertyStore.SetValue(nameof(GJ_MiLeGarvoriaBiLi), value);
            }
        }

        public string[] YuanCaiChangDu
        {
            get
            {
                // The default array is built anew on every get, so editing a returned default does
                // not change the default seen by later reads. It holds no rule: each rule is
                // "diameters;stock length;joints;usable lengths" (GetYuanCaiLen, the settings grid).
                return propertyStore.GetValue(nameof(YuanCaiChangDu), new string[0]);
            }
            set
            {
                // The caller's array is passed to SetValue as given. The property itself makes no
                // copy.
                propertyStore.SetValue(nameof(YuanCaiChangDu), value);
            }
        }

        /// <summary>
        /// This follows the same pattern as GJ_Table: a nameof key and an empty-string default.
        /// </summary>
        public string LL_Table
        {
            get
            {
                return propertyStore.GetValue(nameof(LL_Table), "");
            }
            set
            {
                propertyStore.SetValue(nameof(LL_Table), value);
            }
        }

        /// <summary>
        /// The four Mj settings use literal keys starting with Jcl_MJ_WG_. Their defaults start
        /// with 1.3/3 for spacing, 1/5 for count, 1/10 for top length and 1/15 for bottom length,
        /// and the last two fields repeat the key's suffix.
        /// </summary>
        public string MjHookSpacing
        {
            get
            {
                return propertyStore.GetValue("Jcl_MJ_WG_JL", "1.3/3/JCL_CADDlLAY2/JCL_MJ_WG_JL/JCL_MJ_WG_JL_TXT"); ;
            }
            set
            {
                propertyStore.SetValue("Jcl_MJ_WG_JL", value);
            }
        }
        public string MjHookCount
        {
            get
            {
                return propertyStore.GetValue("Jcl_MJ_WG_JCL", "1/5/JCL_CADDlLAY2/JCL_MJ_WG_JCL/JCL_MJ_WG_JCL_TXT"); ;
            }
            set
            {
                propertyStore.SetValue("Jcl_MJ_WG_JCL", value);
            }
        }
        public string MjHookTopLength
        {
            get
            {
                return propertyStore.GetValue("Jcl_MJ_WG_CTL", "1/10/JCL_CADDlLAY2/JCL_MJ_WG_CTL/JCL_MJ_WG_CTL_TXT"); ;
            }
            set
            {
                propertyStore.SetValue("Jcl_MJ_WG_CTL", value);
            }
        }
        public string MjHookBottomLength
        {
            get
            {
                return propertyStore.GetValue("Jcl_MJ_WG_XTL", "1/15/JCL_CADDlLAY2/JCL_MJ_WG_XTL/JCL_MJ_WG_XTL_TXT"); ;
            }
            set
            {
                propertyStore.SetValue("Jcl_MJ_WG_XTL", value);
            }
        }
        /// <summary>
        /// The Bj group mirrors the Mj group with BJ in place of MJ in each key and default, so the
        /// two groups are saved and edited independently even though their defaults start with the
        /// same numbers.
        /// </summary>
        public string BjHookSpacing
        {
            get
            {
                return propertyStore.GetValue("Jcl_BJ_WG_JL", "1.3/3/JCL_CADDlLAY2/JCL_BJ_WG_JL/JCL_BJ_WG_JL_TXT"); ;
            }
            set
            {
                propertyStore.SetValue("Jcl_BJ_WG_JL", value);
            }
        }
        public string BjHookCount
        {
            get
            {
                return propertyStore.GetValue("Jcl_BJ_WG_JCL", "1/5/JCL_CADDlLAY2/JCL_BJ_WG_JCL/JCL_BJ_WG_JCL_TXT"); ;
            }
            set
            {
                propertyStore.SetValue("Jcl_BJ_WG_JCL", value);
            }
        }
        public string BjHookTopLength
        {
            get
            {
                return propertyStore.GetValue("Jcl_BJ_WG_CTL", "1/10/JCL_CADDlLAY2/JCL_BJ_WG_CTL/JCL_BJ_WG_CTL_TXT"); ;
            }
            set
            {
                propertyStore.SetValue("Jcl_BJ_WG_CTL", value);
            }
        }
        public string BjHookBottomLength
        {
            get
            {
                return propertyStore.GetValue("Jcl_BJ_WG_XTL", "1/15/JCL_CADDlLAY2/JCL_BJ_WG_XTL/JCL_BJ_WG_XTL_TXT"); ;
            }
            set
            {
                propertyStore.SetValue("Jcl_BJ_WG_XTL", value);
            }
        }
        /// <summary>
        /// The key comes from nameof, unlike IsStraightHook below, which keeps the literal key
        /// Jcl_IsZhiMao.
        /// </summary>
        public bool Jcl_IsDiPing
        {
            get
            {
                return propertyStore.GetValue(nameof(Jcl_IsDiPing), false); 
            }
            set
            {
                propertyStore.SetValue(nameof(Jcl_IsDiPing), value);
            }
        }
        public bool IsStraightHook
        {
            get
            {
                return propertyStore.GetValue("Jcl_IsZhiMao", false); 
            }
            set
            {
                propertyStore.SetValue("Jcl_IsZhiMao", value);
            }
        }
        /// <summary>
        /// DJ_YanShen1 and DJ_YanShen2 default to text starting with 1.3/3, and DJ_YanShenN
        /// defaults to text starting with 0.8/5. Each default embeds the property name as a field,
        /// so renaming a property changes its key but leaves that text unchanged.
        /// </summary>
        public string DJ_YanShen1
        {
            get
            {
                return propertyStore.GetValue(nameof(DJ_YanShen1), "1.3/3/DJ_CADDlLAY2/DJ_YanShen1/DJ_YanShen1_TXT"); ;
            }
            set
            {
                propertyStore.SetValue(nameof(DJ_YanShen1), value);
            }
        }
        public string DJ_YanShen2
        {
            get
            {
                return propertyStore.GetValue(nameof(DJ_YanShen2), "1.3/3/DJ_CADDlLAY2/DJ_YanShen2/DJ_YanShen2_TXT"); ;
            }
            set
            {
                propertyStore.SetValue(nameof(DJ_YanShen2), value);
            }
        }
        public string DJ_YanShenN
        {
            get
            {
                return propertyStore.GetValue(nameof(DJ_YanShenN), "0.8/5/DJ_CADDlLAY2/DJ_YanShenN/DJ_YanShenN_TXT"); ;
            }
            set
            {
                propertyStore.SetValue(nameof(DJ_YanShenN), value);
            }
        }

        /// <summary>
        /// A default of 0 means an unset store and an explicitly saved 0 read the same.
        /// </summary>
        public int QT_BookShuXu
        {
            get
            {
                return propertyStore.GetValue(nameof(QT_BookShuXu), 0);
            }
            set
            {
                propertyStore.SetValue(nameof(QT_BookShuXu), value);
            }
        }

    

        /// <summary>
        /// This is the only flag in this file whose default is true, so an empty store reads it as
        /// on.
        /// </summary>
        public bool QT_IsHebing
        {
            get
            {
                return propertyStore.GetValue(nameof(QT_IsHebing), true);
            }
            set
            {
                propertyStore.SetValue(nameof(QT_IsHebing), value);
            }
        }

  
        public bool QT_BookMianJin_AnPai
        {
            get
            {
                return propertyStore.GetValue(nameof(QT_BookMianJin_AnPai), false);
            }
            set
            {
                propertyStore.SetValue(nameof(QT_BookMianJin_AnPai), value);
            }
        }

        /// <summary>
        /// QT_CeShiJianJun defaults to 700 and QT_FuShiJianJun to 600. Each has its own key, so
        /// changing one leaves the other as it was.
        /// </summary>
        public int QT_CeShiJianJun
        {
            get
            {
                return propertyStore.GetValue(nameof(QT_CeShiJianJun), 700); 
            }
            set
            {
                propertyStore.SetValue(nameof(QT_CeShiJianJun), value);
            }
        }

        public int QT_FuShiJianJun
        {
            get
            {
                return propertyStore.GetValue(nameof(QT_FuShiJianJun), 600);
            }
            set
            {
                propertyStore.SetValue(nameof(QT_FuShiJianJun), value);
            }
        }

        /// <summary>
        /// This is the only double-valued setting in the file; when unset, it reads 1.5.
        /// </summary>
        public double QT_FuShiFangDa
        {
            get
            {
                return propertyStore.GetValue(nameof(QT_FuShiFangDa), 1.5); 
            }
            set
            {
                propertyStore.SetValue(nameof(QT_FuShiFangDa), value);
            }
        }

        /// <summary>
        /// When unset, it reads 160. The setter stores any int without limiting it to a range.
        /// </summary>
        public int QT_WG_Angle
        {
            get
            {
                return propertyStore.GetValue(nameof(QT_WG_Angle), 160);
            }
            set
            {
                propertyStore.SetValue(nameof(QT_WG_Angle), value);
            }
        }

        /// <summary>
        /// Like the other list settings, it is stored as comma-separated text: five entries by
        /// default here, against three for QT_SR_Len.
        /// </summary>
        public string QT_WG_Len
        {
            get
            {
                return propertyStore.GetValue(nameof(QT_WG_Len), "100,150,200,250,300");
            }
            set
            {
                propertyStore.SetValue(nameof(QT_WG_Len), value);
            }
        }
        public string QT_SR_Len
        {
            get
            {
                return propertyStore.GetValue(nameof(QT_SR_Len), "100,150,200");
            }
            set
            {
                propertyStore.SetValue(nameof(QT_SR_Len), value);
            }
        }

        /// <summary>
        /// The key is the literal QT_SR_QZ, which differs from the property name.
        /// </summary>
        public bool SideRebarStart
        {
            get
            {
                return propertyStore.GetValue("QT_SR_QZ", false);
            }
            set
            {
                propertyStore.SetValue("QT_SR_QZ", value);
            }
        }

        /// <summary>
        /// Reading this flag has no effect on the three length settings below; they keep their
        /// stored or default values whether it is on or off.
        /// </summary>
        public bool QT_IsCalDiantie
        {
            get
            {
                return propertyStore.GetValue(nameof(QT_IsCalDiantie), false);
            }
            set
            {
                propertyStore.SetValue(nameof(QT_IsCalDiantie), value);
            }
        }

        /// <summary>
        /// There are two S lengths, defaulting to 300 and 1500, and one D length, defaulting to
        /// 300, each under its own nameof key.
        /// </summary>
        public int QT_DianTie_SLen1
        {
            get
            {
                return propertyStore.GetValue(nameof(QT_DianTie_SLen1), 300);
            }
            set
            {
                propertyStore.SetValue(nameof(QT_DianTie_SLen1), value);
            }
        }
        public int QT_DianTie_SLen2
        {
            get
            {
                return propertyStore.GetValue(nameof(QT_DianTie_SLen2), 1500);
            }
            set
            {
                propertyStore.SetValue(nameof(QT_DianTie_SLen2), value);
            }
        }

        public int QT_DianTie_DLen1
        {
            get
            {
                return propertyStore.GetValue(nameof(QT_DianTie_DLen1), 300);
            }
            set
            {
                propertyStore.SetValue(nameof(QT_DianTie_DLen1), value);
            }
        }


    }
}
