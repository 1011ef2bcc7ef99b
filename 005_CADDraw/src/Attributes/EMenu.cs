/*
 * Holds the drawing settings that a property grid edits: display names, categories, descriptions,
 * converters and editors decide how each property is labelled, grouped and entered, and
 * Browsable(false) keeps the rest out of the grid. A single shared instance in Current is the
 * place other code reads settings from. Most members are plain stored values with defaults. Two
 * members add logic: Gssr rejects out-of-range values, and JtLength turns the joint-length setting
 * into a whole number using the current bar specification.
 */
using CADDraw.Shape;
using CADDraw.Tool;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Text.RegularExpressions;

namespace CADDraw.Attributes
{
    public class EMenu
    {
        /// <summary>
        /// Shared settings instance. JtLength reads Jtcd and Ggjj from this instance rather than
        /// from the object it is called on.
        /// </summary>
        public static EMenu Current = new EMenu();

        public static string zigao;

        /// <summary>
        /// Backing value for Gssr. It starts at 0.25 and can only be replaced by a value strictly
        /// between 0 and 1.
        /// </summary>
        private float gssr = 0.25f;

        public List<int> yccds = new List<int>();

        [DisplayName("显示模板深化")]
        [Description("设置后重新打开CAD生效")]
        [Category("1公共设置")]
        public isDel ShowMBSH { get; set; }

        [DisplayName("根数舍入")]
        [Category("1公共设置")]
        [Description("计算根数相关的小数取舍在此设置")]
        public float Gssr
        {
            get
            {
                return this.gssr;
            }
            set
            {
                // Values outside the open range (0, 1) are dropped without an error, and the old
                // value stays. For example, setting 1 or 0 leaves 0.25 in place, while 0.5 is
                // stored.
                if (value > 0f && value < 1f)
                {
                    this.gssr = value;
                }
            }
        }

        [DisplayName("开启语音")]
        [Description("关闭或打开提示语音")]
        [Category("1公共设置")]
        public isDel OpenYY { get; set; }

        [Category("1公共设置")]
        [Description("修改钢筋或重新编号改变颜色")]
        [DisplayName("修改是否变色")]
        public IsChangeColor IsChangeColor { get; set; }

        [Category("1公共设置")]
        [DisplayName("输出料表变色")]
        public IsChangeColor ExportColor { get; set; }

        [Category("1公共设置")]
        [DisplayName("布筋范围是否移动")]
        [Description("设置为<否>复制钢筋会出现布筋范围在原地")]
        public isDel IsMove { get; set; }

        [DisplayName("多段线筋计算接头")]
        [Category("1公共设置")]
        [Description("遇到弧或多段线钢筋,接头计算不正确时将此设置为<否>")]
        public isDel IsJiSuangJT { get; set; } = isDel.否;

        [DisplayName("端部长度")]
        [Description("分解后端部是否显示长度")]
        [Category("1公共设置")]
        public isShowDB IsShowDB { get; set; }

        [Description("格式：200或300,200,100(分别为编号、配筋、长度的字高)")]
        [DisplayName("字高▼")]
        [Category("1公共设置")]
        public ETextStyle_Height ZG { get; set; } = new ETextStyle_Height();

        [TypeConverter(typeof(CRCDStrConverter))]
        [Description("格式：40*d,墙大转角的La在这设置")]
        [Category("1公共设置")]
        [DisplayName("锚固长度")]
        public string Lae { get; set; } = "40*d";

        [Description("1+#为自动递增,无+号不递增\n[重新编号]右键1+?#相同钢筋合并编号")]
        [DisplayName("编号▼")]
        [Category("2基本")]
        public string Bh { get; set; } = "1";

        [Category("2基本")]
        [DisplayName("规格间距▼")]
        [TypeConverter(typeof(JBStrConverter))]
        [Description("格式：C8@200;C8/10@200;5C8")]
        public string Ggjj { get; set; } = "C8@200";

        [Browsable(false)]
        public List<string> PjList { get; set; } = new List<string>
        {
            "C6@200",
            "C8@200",
            "C6/8@200"
        };

        [Category("2基本")]
        [DisplayName("左端部弯折▼")]
        [Editor(typeof(WangouItemEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(wgItem))]
        [Description("格式：200;90 200;90 200 500;15*d")]
        public string Zwz { get; set; } = "200";

        [Browsable(false)]
        public List<string> WzList { get; set; } = new List<string>
        {
            "15*d",
            "200;180 200;180 200 500;15*d",
            "200;90 200;90 200 500;15*d"
        };

        [Category("2基本")]
        [DisplayName("左接头或弯钩▼")]
        [Description("端部有弯折时,只可有弯钩不可有接头")]
        [Editor(typeof(DuanBuEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(dbJtList))]
        public string LDbJT { get; set; } = "Z";

        [DisplayName("右端部弯折▼")]
        [Category("2基本")]
        [Description("格式：200;90 200;90 200 500;15*d")]
        [Editor(typeof(WangouItemEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(wgItem))]
        public string Ywz { get; set; } = "200";

        [DisplayName("右接头或弯钩▼")]
        [Category("2基本")]
        [Description("端部有弯折时,只可有弯钩不可有接头")]
        [Editor(typeof(DuanBuEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(dbJtList))]
        public string RDbJT { get; set; } = "Z";

        [DisplayName("起步距")]
        [Category("2基本")]
        [TypeConverter(typeof(QBJStrConverter))]
        [Description("格式：50;S;S/2;50+S/2,S表示间距")]
        public string QBJ { get; set; } = "50";

        [Category("2基本")]
        [DisplayName("保护层")]
        [Description("保护层类型：50;-300;-35*d,-35*d,负数是外伸")]
        [TypeConverter(typeof(bhcItem))]
        public string BHC { get; set; } = "30";

        [Browsable(false)]
        public List<string> BhcList { get; set; } = new List<string>
        {
            "-300",
            "0",
            "-35*d,-35*d"
        };

        [DisplayName("中间接头类型▼")]
        [Category("3接头")]
        [TypeConverter(typeof(MidjtlxItem))]
        [Description("右键修改或添加接头")]
        public string Jtlx { get; set; } = "绑扎";

        [Category("3接头")]
        [TypeConverter(typeof(CRCDStrConverter))]
        [Description("格式：500;35*d;35*d+50")]
        [DisplayName("接头长度")]
        public string Jtcd { get; set; } = "35*d";

        /// <summary>
        /// Returns the joint length as an int from Current.Jtcd. A plain number is used as it is. A
        /// formula built from digits and the letters and signs in the pattern is evaluated with the
        /// bar size substituted. Any other text gives 0.
        /// </summary>
        [Browsable(false)]
        public int JtLength(string zj = "")
        {
            int result = 0;
            // The pure-digit case: "500" returns 500 without any formula evaluation.
            if (Regex.IsMatch(EMenu.Current.Jtcd, "^[0-9]{1,}$"))
            {
                result = int.Parse(EMenu.Current.Jtcd);
            }
            else if (Regex.IsMatch(EMenu.Current.Jtcd, "^[\\*0-9+/d dmm\\.]{2,}$"))
            {
                // When no bar size is passed in, one is taken from the zj of a GangJin built from
                // the current Ggjj text, such as the default "C8@200".
                if (zj.Length == 0)
                {
                    zj = new GangJin(EMenu.Current.Ggjj).zj;
                }
                // Every 'd' is replaced by the bar size, so "35*d" with zj "8" becomes "35*8".
                // Tools.CalcByJs evaluates that text, 1 is added, and the sum goes to
                // Tools.ceiling with 10.
                result = Tools.ceiling(Tools.CalcByJs(EMenu.Current.Jtcd.Replace("d", zj)) + 1f, 10);
            }
            return result;
        }

        [Category("3接头")]
        [DisplayName("原材长度")]
        [TypeConverter(typeof(yccdItem))]
        [Description("其他页面的接头和原材也在这页面设置")]
        public int Yccd { get; set; } = 9000;

        [Category("4线变筋")]
        [TypeConverter(typeof(EnumConverter))]
        [DisplayName("删除原线条")]
        public isDel IsDel { get; set; }

        /// <summary>
        /// Stored sizes for the palette and control, hidden from the grid. They default to 225×500
        /// and 200×550.
        /// </summary>
        [Browsable(false)]
        public Size PaletteSet_Size { get; set; } = new Size(225, 500);

        [Browsable(false)]
        public Size Control_Size { get; set; } = new Size(200, 550);

        [Browsable(false)]
        public string GSLZJ { get; set; } = "14";

        /// <summary>
        /// Hidden setting with a default of 25.
        /// </summary>
        [Browsable(false)]
        public int RowHeight { get; set; } = 25;

        public EMenu()
        {
        }
    }
}
