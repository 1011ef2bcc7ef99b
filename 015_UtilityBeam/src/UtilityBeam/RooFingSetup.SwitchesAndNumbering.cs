/*
 * Exposes persisted settings of the beam configuration as typed properties that read from and
 * write to the shared propertyStore, each under a key fetched by numeric id from
 * ResourceStrings.StringResources.GetString2. A getter passes GetValue<T> its key and a default,
 * so callers see the default until a value has been written under that key. A setter passes the
 * raw value to SetValue<T> with no range or format check. Beyond storage, GetLevelColor turns the
 * stored LevelIndex into a display color, and Main_SL_JB_ZJ converts between its type and stored
 * text. No property reads another, so they can be set in any order.
 */
using Grand;
using System.Drawing;

namespace UtilityBeam
{
    public partial class RooFingSetup : IBeamConfigure
    {
        /// <summary>
        /// Getter and setter each fetch their key through their own GetString2 id, here 61742 to
        /// read and 61760 to write. A written value reads back only when both ids yield the same
        /// key, so changing one id without the other splits the setting in two. The getter returns
        /// 1500 while nothing is stored.
        /// </summary>
        public int QT_DianTie_DLen2
        {
            get
            {
                return this.propertyStore.GetValue<int>(ResourceStrings.StringResources.GetString2(61742), 1500);
            }
            set
            {
                this.propertyStore.SetValue<int>(ResourceStrings.StringResources.GetString2(61760), value);
            }
        }

        /// <summary>
        /// Stored as text, with its default also taken from the resource table. The setter checks
        /// no format, so code that reads this value must accept whatever text a caller wrote.
        /// </summary>
        public string QT_DianTie_GuiGe
        {
            get
            {
                return this.propertyStore.GetValue<string>(ResourceStrings.StringResources.GetString2(61778), ResourceStrings.StringResources.GetString2(61790));
            }
            set
            {
                this.propertyStore.SetValue<string>(ResourceStrings.StringResources.GetString2(61800), value);
            }
        }

        /// <summary>
        /// A length kept as a string, unlike the int QT_DianTie_DLen2. No parsing into a number
        /// takes place here.
        /// </summary>
        public string QT_DianTie_Len
        {
            get
            {
                return this.propertyStore.GetValue<string>(ResourceStrings.StringResources.GetString2(61812), ResourceStrings.StringResources.GetString2(61824));
            }
            set
            {
                this.propertyStore.SetValue<string>(ResourceStrings.StringResources.GetString2(61836), value);
            }
        }

        /// <summary>
        /// Defaults to 0 when unset. A negative count is stored unchanged, since the setter has no
        /// range check.
        /// </summary>
        public int QT_DianTie_GenShu
        {
            get
            {
                return this.propertyStore.GetValue<int>(ResourceStrings.StringResources.GetString2(61848), 0);
            }
            set
            {
                this.propertyStore.SetValue<int>(ResourceStrings.StringResources.GetString2(61860), value);
            }
        }

        /// <summary>
        /// The boolean default decides the state of a fresh configuration. This switch, SizeCheck,
        /// and the Zzyw, Xbyw, Szyw and Kqyy switches start on. Djwz, Djbz and Zxh start off.
        /// </summary>
        public bool JzbzEnabled
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(61872), true);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(61884), value);
            }
        }

        public bool SizeCheck
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(61896), true);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(61904), value);
            }
        }

        public bool ZzywEnabled
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(61912), true);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(61924), value);
            }
        }

        public bool XbywEnabled
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(61936), true);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(61948), value);
            }
        }

        public bool SzywEnabled
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(61960), true);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(61972), value);
            }
        }

        /// <summary>
        /// Starts off, unlike the four switches above it, so reading it before any write gives
        /// false.
        /// </summary>
        public bool DjwzEnabled
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(61984), false);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(61996), value);
            }
        }

        public bool DjbzEnabled
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(62008), false);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(62020), value);
            }
        }

        public bool KqyyEnabled
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(62032), true);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(62044), value);
            }
        }

        public bool ZxhEnabled
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(62056), false);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(62072), value);
            }
        }

        /// <summary>
        /// Read by GetLevelColor, which gives distinct colors for 0 to 5. The setter stores any
        /// int, and a value outside that range reads back unchanged.
        /// </summary>
        public int LevelIndex
        {
            get
            {
                return this.propertyStore.GetValue<int>(ResourceStrings.StringResources.GetString2(62088), 0);
            }
            set
            {
                this.propertyStore.SetValue<int>(ResourceStrings.StringResources.GetString2(62100), value);
            }
        }

        /// <summary>
        /// Maps the stored level to a fixed palette of six colors, with white for everything else.
        /// For example, a level of -1 or 6 falls to the default branch, so an out-of-range index
        /// never throws here. The property is read on each call, so the color follows the latest
        /// value set.
        /// </summary>
        internal Color GetLevelColor()
        {
            // Goes through the LevelIndex getter, so an unset level yields 0 and therefore red.
            switch (this.LevelIndex)
            {
                case 0:
                    {
                        return Color.Red;
                    }
                case 1:
                    {
                        return Color.Yellow;
                    }
                case 2:
                    {
                        return Color.Green;
                    }
                case 3:
                    {
                        return Color.SkyBlue;
                    }
                case 4:
                    {
                        return Color.Blue;
                    }
                case 5:
                    {
                        return Color.Magenta;
                    }
                default:
                    {
                        // Also the result for any level written outside 0 to 5, since nothing
                        // limits LevelIndex when it is set.
                        return Color.White;
                    }
            }
        }

        /// <summary>
        /// Persisted as text. The getter casts the stored string to SL_JB_ZJ, and the setter writes
        /// value.ToString(). These two conversions must stay inverse, or a saved spec reads back as
        /// a different one.
        /// </summary>
        public SL_JB_ZJ Main_SL_JB_ZJ
        {
            get
            {
                // When no text is stored, the resource default goes through the same explicit
                // cast, so that default must be a text the conversion to SL_JB_ZJ accepts.
                return (SL_JB_ZJ)this.propertyStore.GetValue<string>(ResourceStrings.StringResources.GetString2(62112), ResourceStrings.StringResources.GetString2(62130));
            }
            set
            {
                this.propertyStore.SetValue<string>(ResourceStrings.StringResources.GetString2(62142), value.ToString());
            }
        }

        /// <summary>
        /// The default comes from the resource table. Once a caller writes text, this class offers
        /// no way back to the default other than writing that text again.
        /// </summary>
        public string Main_DiJinBuShenRu
        {
            get
            {
                return this.propertyStore.GetValue<string>(ResourceStrings.StringResources.GetString2(62160), ResourceStrings.StringResources.GetString2(62178));
            }
            set
            {
                this.propertyStore.SetValue<string>(ResourceStrings.StringResources.GetString2(62192), value);
            }
        }

        public string Main_ResetLae
        {
            get
            {
                return this.propertyStore.GetValue<string>(ResourceStrings.StringResources.GetString2(62210), "");
            }
            set
            {
                this.propertyStore.SetValue<string>(ResourceStrings.StringResources.GetString2(62222), value);
            }
        }

        /// <summary>
        /// Defaults to 200. The setter stores 0 or negative values as given, so any lower bound has
        /// to be enforced by the caller.
        /// </summary>
        public int Main_GarvoriaKouWidth
        {
            get
            {
                return this.propertyStore.GetValue<int>(ResourceStrings.StringResources.GetString2(62234), 200);
            }
            set
            {
                this.propertyStore.SetValue<int>(ResourceStrings.StringResources.GetString2(62246), value);
            }
        }

        /// <summary>
        /// Starts off. Like the other switches here, it is independent of the int settings around
        /// it.
        /// </summary>
        public bool Main_FeiZhengJiao
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(62258), false);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(62268), value);
            }
        }

        /// <summary>
        /// An int rather than a flag, defaulting to 3. Any int is accepted, so consumers must
        /// handle values outside the range they expect.
        /// </summary>
        public int Main_ZiDongShiBie
        {
            get
            {
                return this.propertyStore.GetValue<int>(ResourceStrings.StringResources.GetString2(62278), 3);
            }
            set
            {
                this.propertyStore.SetValue<int>(ResourceStrings.StringResources.GetString2(62290), value);
            }
        }

        /// <summary>
        /// This switch, Main_JieTouFenQu, Main_Lien_Part4_1 and Main_LeftToRight start off.
        /// Main_DiJinTongChang, Main_YaoJinTongChang and Main_HideGuJin after them start on.
        /// </summary>
        public bool Main_ZiDongFenDuan
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(62302), false);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(62314), value);
            }
        }

        public bool Main_JieTouFenQu
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(62326), false);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(62338), value);
            }
        }

        public bool Main_Lien_Part4_1
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(62350), false);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(62364), value);
            }
        }

        public bool Main_LeftToRight
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(62378), false);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(62394), value);
            }
        }

        /// <summary>
        /// Defaults to true, so a fresh configuration reads this as on before any caller sets it.
        /// </summary>
        public bool Main_DiJinTongChang
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(62410), true);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(62422), value);
            }
        }

        public bool Main_YaoJinTongChang
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(62434), true);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(62446), value);
            }
        }

        /// <summary>
        /// Despite the Is prefix this is an int defaulting to 2, not a bool. Treating it as a flag
        /// would lose the difference between its values.
        /// </summary>
        public int Main_IsBuChang100
        {
            get
            {
                return this.propertyStore.GetValue<int>(ResourceStrings.StringResources.GetString2(62458), 2);
            }
            set
            {
                this.propertyStore.SetValue<int>(ResourceStrings.StringResources.GetString2(62466), value);
            }
        }

        /// <summary>
        /// Starts on, unlike the three switches that follow it.
        /// </summary>
        public bool Main_HideGuJin
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(62474), true);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(62486), value);
            }
        }

        /// <summary>
        /// This switch, IsJclEnabled and IsPoKouEnabled all default to false, so a fresh
        /// configuration reads them as off until set.
        /// </summary>
        public bool AutoBiaoZhuKua
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(62498), false);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(62512), value);
            }
        }

        public bool IsJclEnabled
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(62526), false);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(62536), value);
            }
        }

        public bool IsPoKouEnabled
        {
            get
            {
                return this.propertyStore.GetValue<bool>(ResourceStrings.StringResources.GetString2(62546), false);
            }
            set
            {
                this.propertyStore.SetValue<bool>(ResourceStrings.StringResources.GetString2(62554), value);
            }
        }

        /// <summary>
        /// The only double setting in this part, defaulting to 10.0. It is stored without rounding
        /// or a range check.
        /// </summary>
        public double From_BiaoGao
        {
            get
            {
                return this.propertyStore.GetValue<double>(ResourceStrings.StringResources.GetString2(62562), 10.0);
            }
            set
            {
                this.propertyStore.SetValue<double>(ResourceStrings.StringResources.GetString2(62574), value);
            }
        }

        /// <summary>
        /// This text and From_LBH_SX and From_LBH_QSH each default to their own resource string.
        /// From_LBH_WZG below is an int defaulting to 200.
        /// </summary>
        public string From_LBH_ZF
        {
            get
            {
                return this.propertyStore.GetValue<string>(ResourceStrings.StringResources.GetString2(62586), ResourceStrings.StringResources.GetString2(62602));
            }
            set
            {
                this.propertyStore.SetValue<string>(ResourceStrings.StringResources.GetString2(62610), value);
            }
        }

        public string From_LBH_SX
        {
            get
            {
                return this.propertyStore.GetValue<string>(ResourceStrings.StringResources.GetString2(62626), ResourceStrings.StringResources.GetString2(62642));
            }
            set
            {
                this.propertyStore.SetValue<string>(ResourceStrings.StringResources.GetString2(62650), value);
            }
        }

        public string From_LBH_QSH
        {
            get
            {
                return this.propertyStore.GetValue<string>(ResourceStrings.StringResources.GetString2(62666), ResourceStrings.StringResources.GetString2(62680));
            }
            set
            {
                this.propertyStore.SetValue<string>(ResourceStrings.StringResources.GetString2(62686), value);
            }
        }

        /// <summary>
        /// Defaults to 200, the same default as Main_GarvoriaKouWidth and From_LDZBH_WZG, but under
        /// its own key, so changing one leaves the others unchanged.
        /// </summary>
        public int From_LBH_WZG
        {
            get
            {
                return this.propertyStore.GetValue<int>(ResourceStrings.StringResources.GetString2(62700), 200);
            }
            set
            {
                this.propertyStore.SetValue<int>(ResourceStrings.StringResources.GetString2(62714), value);
            }
        }

        /// <summary>
        /// Defaults to 0, while the neighboring From_LDZBH_WZG defaults to 200. The two are
        /// separate keys and are not kept in step.
        /// </summary>
        public int From_LDZBH_WZJD
        {
            get
            {
                return this.propertyStore.GetValue<int>(ResourceStrings.StringResources.GetString2(62728), 0);
            }
            set
            {
                this.propertyStore.SetValue<int>(ResourceStrings.StringResources.GetString2(62748), value);
            }
        }

        public int From_LDZBH_WZG
        {
            get
            {
                return this.propertyStore.GetValue<int>(ResourceStrings.StringResources.GetString2(62768), 200);
            }
            set
            {
                this.propertyStore.SetValue<int>(ResourceStrings.StringResources.GetString2(62788), value);
            }
        }

        public string From_LDZBH_QZ
        {
            get
            {
                return this.propertyStore.GetValue<string>(ResourceStrings.StringResources.GetString2(62808), "");
            }
            set
            {
                this.propertyStore.SetValue<string>(ResourceStrings.StringResources.GetString2(62824), value);
            }
        }

        /// <summary>
        /// Its default comes from the resource table, unlike From_LDZBH_QZ just above, which
        /// defaults to a literal.
        /// </summary>
        public string From_LDZBH_HZ
        {
            get
            {
                return this.propertyStore.GetValue<string>(ResourceStrings.StringResources.GetString2(62840), ResourceStrings.StringResources.GetString2(62856));
            }
            set
            {
                this.propertyStore.SetValue<string>(ResourceStrings.StringResources.GetString2(62862), value);
            }
        }

        /// <summary>
        /// Defaults to 1. The setter stores 0 or negative values as given, so any lower bound must
        /// be enforced by callers.
        /// </summary>
        public int FromColumnBarStartNo
        {
            get
            {
                return this.propertyStore.GetValue<int>(ResourceStrings.StringResources.GetString2(62878), 1);
            }
            set
            {
                this.propertyStore.SetValue<int>(ResourceStrings.StringResources.GetString2(62898), value);
            }
        }

        /// <summary>
        /// Also defaults to 1, like FromColumnBarStartNo, but under a separate key, so setting one
        /// never changes what the other reads back.
        /// </summary>
        public int From_LDZBH_DZL
        {
            get
            {
                return this.propertyStore.GetValue<int>(ResourceStrings.StringResources.GetString2(62918), 1);
            }
            set
            {
                this.propertyStore.SetValue<int>(ResourceStrings.StringResources.GetString2(62936), value);
            }
        }
    }
}
