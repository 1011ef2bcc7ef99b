/*
 * Holds one shared set of drawing settings in fields with defaults, each exposed as a property
 * whose Category, DisplayName, Description and TypeConverter attributes tell a property grid how
 * to group, label, explain and convert it. Code reaches the settings through the static Current
 * instance, so every edit made through that instance is seen by all readers of it. Most setters
 * store the value unchanged, but DBBHRCD drops out-of-range values. The BanTableData dictionary is
 * hidden from the grid and carries string pairs alongside the editable settings.
 */
using CADDraw.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Attribute = System.Attribute;

namespace CADDraw.Attributes
{
    public class EBan
    {
        /// <summary>
        /// A public, writable static field rather than a read-only one: assigning a new EBan here
        /// swaps every setting at once for all code that reads EBan.Current afterwards.
        /// </summary>
        public static EBan Current = new EBan();

        /// <summary>
        /// String settings have no initializer, so they stay null until something assigns them;
        /// readers must handle null as well as empty text.
        /// </summary>
        private string _BH_PB;
        private string _JBZJ_PB;
        private string _QBJ_PB;

        private string _MRZZ_DJ;
        private string _BHC_DJ;
        /// <summary>
        /// Numeric defaults apply to each new instance; the properties below hand these values out
        /// until a setter changes them.
        /// </summary>
        private int _QZ_DJ = 50;
        private int _BH_DJ = 100;
        private int _DBBHRCD = 500;

        /// <summary>
        /// Enum defaults are chosen here by member; enum fields without an initializer, such as
        /// those at 33, 49 and 50, start at the enum's zero value instead.
        /// </summary>
        private BBGZ_GJ _BBGZ_Gaij = BBGZ_GJ.标注到支座边;
        private ZBGZ_GJ _ZBGZ_Gaij = ZBGZ_GJ.标注到支座边;
        private string _ZZWG_GaiJ;
        private string _BZWG_GaiJ;

        private string _BHC_Gaij;
        /// <summary>
        /// Backs the BHC_DeFaultCD property; the field and property names differ, so search by
        /// property name when tracing uses.
        /// </summary>
        private int _BHC_DeFault = 500;
        private int _QZ_Gaij = 50;
        private YPJBZ_GJ _YPJBZ_Gaij;

        private string _JBZJ_FBJ;
        private string _LJ_FBJ;
        private int _QZ_FBJ = 100;
        /// <summary>
        /// The enum type is written with its namespace so the name resolves to the type and not to
        /// the property of the same name declared below.
        /// </summary>
        private XSFS_FBJ _XSFS_FBJ = CADDraw.Attributes.XSFS_FBJ.文字框;

        private string _JBZJ_WDJ;
        private string _LJ_WDJ;
        private string _WGCD_WDJ;
        private int _CD_WDJ = 4200;
        private int _QZ_WDJ = 100;

        private string _JBZJ_JYB;
        private int _YG_JYB = 200;
        private string _La_JYB;
        private DJMG_JYB _DJLa_JYB;
        private HBXS_JYB _HBJYJ_JYB;



        /// <summary>
        /// Category strings begin with a digit, so sorting categories by name keeps the groups in
        /// this numeric order.
        /// </summary>
        [Category("1公共")]
        [DisplayName("编号▼")]
        [Description("1+#为自动递增,无+号不递增\n[重新编号]右键1+?#相同钢筋合并编号")]
        public string BH_PB
        {
            get => _BH_PB;
            set => _BH_PB = value;
        }
        [Category("1公共")]
        [DisplayName("规格间距▼")]
        [Description("格式：C8@200;C8/10@200;C8@200 C10@200")]
        [TypeConverter(typeof(JBStrConverter))]
        public string JBZJ_PB
        {
            get => _JBZJ_PB;
            set => _JBZJ_PB = value;
        }
        [Category("1公共")]
        [DisplayName("起步距")]
        [Description("格式：50;S;S/2;50+S/2")]
        [TypeConverter(typeof(QBJStrConverter))]
        public string QBJ_PB
        {
            get => _QBJ_PB;
            set => _QBJ_PB = value;
        }


        [Category("2底筋")]
        [DisplayName("底筋锚入支座")]
        [Description("格式：200;W/2+25;12*d;-50")]
        [TypeConverter(typeof(MRZZStrConverter))]
        public string MRZZ_DJ
        {
            get => _MRZZ_DJ;
            set => _MRZZ_DJ = value;
        }
        [Category("2底筋")]
        [DisplayName("保护层(无支座端)")]
        [TypeConverter(typeof(CRCDStrConverter))]
        public string BHC_DJ
        {
            get => _BHC_DJ;
            set => _BHC_DJ = value;
        }
        [Category("2底筋")]
        [DisplayName("底筋取整")]
        [TypeConverter(typeof(QZStrConverter))]
        public int QZ_DJ
        {
            get => _QZ_DJ;
            set => _QZ_DJ = value;
        }
        [Category("2底筋")]
        [DisplayName("板厚▼")]
        [Description("用于计算盖筋板中弯勾长度，板边框记录板厚右键可修改")]
        [TypeConverter(typeof(CDStrConverter))]
        public int BH_DJ
        {
            get => _BH_DJ;
            set => _BH_DJ = value;
        }
        [Category("2底筋")]
        [DisplayName("点布板忽略长度")]
        [Description("柱角或转角两边的尺寸小于这长度就忽略,\n尾数2时显示异形板布筋网格线(例如:502)")]
        public int DBBHRCD
        {
            get => _DBBHRCD;
            // Unlike the other setters, this one filters: only 251 through 999 are stored. For
            // example, setting 250 or 1000 returns early and leaves the previous value (500 by
            // default), while 502 is stored as given. No error is raised, so a rejected value is
            // silently lost.
            set
            {
                if (value <= 250)
                {
                    return;
                }
                if (value >= 1000)
                {
                    return;
                }

                _DBBHRCD = value;
            }
        }

        [Category("3盖筋")]
        [DisplayName("边部规则")]
        [TypeConverter(typeof(System.ComponentModel.EnumConverter))]
        public BBGZ_GJ BBGZ_GaiJ
        {
            get => _BBGZ_Gaij;
            set => _BBGZ_Gaij = value;
        }
        [Category("3盖筋")]
        [DisplayName("中部规则")]
        [TypeConverter(typeof(System.ComponentModel.EnumConverter))]
        public ZBGZ_GJ ZBGZ_GaiJ
        {
            get => _ZBGZ_Gaij;
            set => _ZBGZ_Gaij = value;
        }
        [Category("3盖筋")]
        [DisplayName("支座弯钩")]
        [TypeConverter(typeof(CRCDStrConverter))]
        [Description("格式：100;15*d")]
        public string ZZWG_GaiJ
        {
            get => _ZZWG_GaiJ;
            set => _ZZWG_GaiJ = value;
        }

        [Category("3盖筋")]
        [DisplayName("板中弯钩")]
        [Description("格式：70;H-30")]
        [TypeConverter(typeof(BanHouConverter))]
        public string BZWG_GaiJ
        {
            get => _BZWG_GaiJ;
            set => _BZWG_GaiJ = value;
        }
        [Category("3盖筋")]
        [DisplayName("保护层")]
        [Description("用于边支座")]
        [TypeConverter(typeof(BHCStrConverter))]
        public string BHC_GaiJ
        {
            get => _BHC_Gaij;
            set => _BHC_Gaij = value;
        }
        [Category("3盖筋")]
        [DisplayName("未标注长度")]
        [Description("用于只画盖筋线没标注长度的")]
        [TypeConverter(typeof(CDStrConverter))]
        public int BHC_DeFaultCD
        {
            get => _BHC_DeFault;
            set => _BHC_DeFault = value;
        }
        [Category("3盖筋")]
        [DisplayName("盖筋取整▼")]
        [Description("建议设置50或100，右键可以修改已做好的盖筋取整")]
        [TypeConverter(typeof(QZStrConverter))]
        public int QZ_GaiJ
        {
            get => _QZ_Gaij;
            set => _QZ_Gaij = value;
        }
        [Category("3盖筋")]
        [DisplayName("原配筋标注")]
        [Description("逐个拾取用，一键识别保留")]
        [TypeConverter(typeof(System.ComponentModel.EnumConverter))]
        public YPJBZ_GJ YPJBZ_GaiJ
        {
            get => _YPJBZ_Gaij;
            set => _YPJBZ_Gaij = value;
        }

        [Category("4分布筋")]
        [DisplayName("分布筋配筋▼")]
        [Description("格式：C6@200，清空配筋就不计算")]
        [TypeConverter(typeof(JBStrConverter))]
        public string JBZJ_FBJ
        {
            get => _JBZJ_FBJ;
            set => _JBZJ_FBJ = value;
        }
        [Category("4分布筋")]
        [DisplayName("分布筋搭接")]
        [TypeConverter(typeof(CRCDStrConverter))]
        public string LJ_FBJ
        {
            get => _LJ_FBJ;
            set => _LJ_FBJ = value;
        }
        [Category("4分布筋")]
        [DisplayName("分布筋取整")]
        [TypeConverter(typeof(QZStrConverter))]
        public int QZ_FBJ
        {
            get => _QZ_FBJ;
            set => _QZ_FBJ = value;
        }
        [Category("4分布筋")]
        [DisplayName("显示方式")]
        [TypeConverter(typeof(System.ComponentModel.EnumConverter))]
        public XSFS_FBJ XSFS_FBJ
        {
            get => _XSFS_FBJ;
            set => _XSFS_FBJ = value;
        }


        [Category("5温度筋")]
        [DisplayName("温度筋配筋▼")]
        [Description("格式：C6@200，清空配筋就不计算")]
        [TypeConverter(typeof(JBStrConverter))]
        public string JBZJ_WDJ
        {
            get => _JBZJ_WDJ;
            set => _JBZJ_WDJ = value;
        }
        [Category("5温度筋")]
        [DisplayName("温度筋搭接")]
        [Description("格式：300;30*d")]
        [TypeConverter(typeof(CRCDStrConverter))]
        public string LJ_WDJ
        {
            get => _LJ_WDJ;
            set => _LJ_WDJ = value;
        }
        [Category("5温度筋")]
        [DisplayName("弯钩长度")]
        [Description("格式：0;150;10*d")]
        [TypeConverter(typeof(CRCDStrConverter))]
        public string WGCD_WDJ
        {
            get => _WGCD_WDJ;
            set => _WGCD_WDJ = value;
        }
        [Category("5温度筋")]
        [DisplayName("起布长度")]
        [Description("短跨超过起布长度才会计算温度筋")]
        [TypeConverter(typeof(CDStrConverter))]
        public int CD_WDJ
        {
            get => _CD_WDJ;
            set => _CD_WDJ = value;
        }
        [Category("5温度筋")]
        [DisplayName("温度筋取整")]
        [TypeConverter(typeof(QZStrConverter))]
        public int QZ_WDJ
        {
            get => _QZ_WDJ;
            set => _QZ_WDJ = value;
        }

        [Category("6加腋板")]
        [DisplayName("加腋板配筋▼")]
        [Description("格式：C12@200，清空按板底筋配筋")]
        [TypeConverter(typeof(JBStrConverter))]
        public string JBZJ_JYB
        {
            get => _JBZJ_JYB;
            set => _JBZJ_JYB = value;
        }
        [Category("6加腋板")]
        [DisplayName("腋高")]
        [Description("格式：200")]
        [TypeConverter(typeof(CDStrConverter))]
        public int YG_JYB
        {
            get => _YG_JYB;
            set => _YG_JYB = value;
        }
        [Category("6加腋板")]
        [DisplayName("加腋筋锚固(La)")]
        [Description("格式：300;30*d")]
        [TypeConverter(typeof(CRCDStrConverter))]
        public string La_JYB
        {
            get => _La_JYB;
            set => _La_JYB = value;
        }
        [Category("6加腋板")]
        [DisplayName("底筋锚固")]
        [TypeConverter(typeof(System.ComponentModel.EnumConverter))]
        public DJMG_JYB DJLa_JYB
        {
            get => _DJLa_JYB;
            set => _DJLa_JYB = value;
        }
        [Category("6加腋板")]
        [DisplayName("合并加腋筋▼")]
        [Description("合并之后的加腋筋编号和板芯的编号不会同一个")]
        [TypeConverter(typeof(System.ComponentModel.EnumConverter))]
        public HBXS_JYB HBJYJ_JYB
        {
            get => _HBJYJ_JYB;
            set => _HBJYJ_JYB = value;
        }
        /// <summary>
        /// Browsable(false) keeps this dictionary out of the property grid, so it can only be
        /// changed from code.
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, string> BanTableData { get => _BanTableData; set => _BanTableData = value; }

        /// <summary>
        /// Starts as an empty dictionary, but the public setter accepts any value, null included,
        /// so readers cannot assume it is non-null after assignment.
        /// </summary>
        private Dictionary<string, string> _BanTableData = new Dictionary<string, string>();
    }
}
