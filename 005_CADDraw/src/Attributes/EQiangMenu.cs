/*
 * Holds the editable settings for drawing wall reinforcement as one object, with horizontal bars,
 * vertical bars and other options, each tagged so a property grid can group, label, describe and
 * convert it. One static instance is shared for reading and editing. Members marked
 * Browsable(false) stay out of the grid; they hold preset option lists and values the grid never
 * shows. A nested text-height object appears as an expandable row.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace CADDraw.Attributes
{
    public class EQiangMenu
    {

        /// <summary>
        /// One shared, mutable instance: an edit made through any reference is seen by every reader
        /// of Current, and assigning a new object replaces the settings for all of them.
        /// </summary>
        public static EQiangMenu Current = new EQiangMenu();

        [Description("1+#为自动递增,无+号不递增\n[重新编号]右键1+?#相同钢筋合并编号")]
        [Category("1水平筋"), DisplayName("编号▼")]
        public string SPJ_Number { get; set; } = "H3-2(1+2)#";

        [TypeConverter(typeof(SPJStrConverter))]
        [Description("格式：C8@200;C8/10@200;C8@200,C10@200")]
        [Category("1水平筋"), DisplayName("水平筋▼")]
        public string SPJ_PJ { get; set; } = "C8@200;C8/10@200";

        [Browsable(false)]
        public List<string> SpjList { get; set; } = new List<string>() {"C6@200;C6/8@200","C8@200;C10/8@200","C8@200;C10/12@200" };

        [DisplayName("排数")]
        [Category("1水平筋")]
        public int SPJ_PaiShu
        {
            get { return paiShu; }
            set
            {
                if (value > 0 && value < 9) { paiShu = value; }
            }
        }
        /// <summary>
        /// Backing field. Its start value of 2 bypasses the setter check but lies inside the
        /// allowed range.
        /// </summary>
        int paiShu = 2;


        [TypeConverter(typeof(CRCDStrConverter))]
        [Category("1水平筋"), DisplayName("端部弯钩")]
        public string DBwz { get; set; } = "12.9d";

        [Description("用于T或L端部，大转角墙是根据自由画页面锚固长度*0.8")]
        [TypeConverter(typeof(CRCDStrConverter))]
        [DisplayName("转角弯钩")]
        [Category("1水平筋")]
        public string ZJwz { get; set; } = "16.49d";
        [Description("右键可以修改，自动重算根数")]
        [Category("1水平筋"), DisplayName("层高▼"),TypeConverter(typeof(CDStrConverter))]
        public int SPJ_CengGao { get; set; } = 3000;
        [Description("右键可以修改，计算拉钩长度用")]
        [TypeConverter(typeof(CDStrConverter))]
        [Category("1水平筋"), DisplayName("墙厚▼")]
        public int SPJ_QiangHou { get; set; } = 200;
        [Description("格式：C6@600x600或C6@600*600,*是梅花形,x是矩形")]
        [TypeConverter(typeof(LGconvert))]
        [Category("1水平筋"), DisplayName("拉钩▼")]
        public string SPJ_LaGou { get; set; } = "拉筋C6@600x600梅花形";




        [Category("1水平筋"), TypeConverter(typeof(CDStrConverter)), DisplayName("端保护层")]
        public int SPJ_DuanBHC { get; set; } = 50;
        [Category("1水平筋"), TypeConverter(typeof(CDStrConverter)), DisplayName("侧保护层")]
        public int SPJ_DuanCEBHC { get; set; } = 25;

        [Category("1水平筋"), TypeConverter(typeof(EQiangMenu_WanGouType)), DisplayName("弯钩方式")]
        public string SPJ_WanGouFS { get; set; } = "剪力墙分布筋";

        [Category("1水平筋"),  DisplayName("水平筋止步"),TypeConverter(typeof(CDStrConverter))]
        public int SPJ_ShuiPingJinZB { get; set; } = 50;




        [Description("格式：C8@200;C8/10@200;C8@200*1,C10@200*1 默认2排,1排要输入*1")]
        [TypeConverter(typeof(LJStrConverter))]
        [Category("2立筋"), DisplayName("立筋▼")]
        public string LJ_LiJin { get; set; } = "C8@200;C8/10@200";

        [Browsable(false)]
        public List<string> LjList { get; set; } = new List<string>() { "C6@200;C6/8@200", "C8@200;C10/8@200", "C8@200;C10/12@200" };
        [TypeConverter(typeof(QBJStrConverter))]
        [Category("2立筋"), DisplayName("起步距▼")]
        [Description("格式：50;S;S/2;50+S/2\nS或S/2起步的扣减40")]
        public string LJ_QiBuJu { get; set; } = "50";
        [DisplayName("上接▼"), Description("格式：3500;3000,4500;3500+150;套3500+150")]
        [TypeConverter(typeof(SJconvert))]
        [Category("2立筋")]
        public string LJ_ShangJie { get; set; } = "3900+180";

        [Browsable(false)]
        public List<string> SjList { get; set; } = new List<string>() { "0", "1900", "3500+180", "4000+180" };

        [Description("格式：150+1050,150+1650或150+1500(900)\n不支持大于2组的数据,请仔细核对料表")]
        [TypeConverter(typeof(XCconvert))]
        [Category("2立筋"), DisplayName("下插▼")]
        public string LJ_XiaCha { get; set; } = "0";

        [Browsable(false)]
        public List<string> XcList { get; set; } = new List<string>() { "0","150+1050", "150+1650" };

        [TypeConverter(typeof(CRCDStrConverter)), Category("2立筋"), DisplayName("基础内长度▼"), Description("仅用于绘制墙排布图")]
        public string LJ_XiaChaCD { get; set; } = "0";

        [Description("格式：500;42*d\n用于绘制排布图和计算上接长度")]
        [TypeConverter(typeof(CRCDStrConverter))]
        [Category("2立筋"), DisplayName("接头长度▼")]
        public string LJ_JTCD { get; set; } = "34*d";



        [DisplayName("显示选项"), Category("2立筋")]
        public LJ_XSXX LJ_XSXX { get; set; } = LJ_XSXX.只显示配筋;





        [DisplayName("水平筋偏移"), TypeConverter(typeof(CDStrConverter)), Category("3其他设置")]
        public int QT_ShuiPingJinOffset { get; set; } = 200;
        [Category("3其他设置"), DisplayName("字高")]
        public EQiangMenu_TextHeight QT_TextHeight { get; set; } = new EQiangMenu_TextHeight();

        [Category("1水平筋"), DisplayName("水平筋级别")]
        public EQiangMenu_SPJ SPJ_ShuiPingJin { get; set; } = new EQiangMenu_SPJ();

        [Category("1水平筋"), DisplayName("正弯钩")]
        public string ZhengWanGou { get; set; } = "90";

        [Category("1水平筋"), DisplayName("反弯钩")]
        public string FanWanGou { get; set; } = "-90";

        [TypeConverter(typeof(EnumConverter))]
        [Description("右键绘制墙排布图"), Category("3其他设置"), DisplayName("绘制排布图▼")]
        public PBTXX HZPBT { get; set; }

        
      
        #region 数据处理输出区
        [Browsable(false)]
        public int SPJ_YSCD { get; set; }



        [Browsable(false)]
        public int SPJ_ZDSL { get; set; } = 2;

        [Browsable(false)]
        public int LG_CDKJ { get; set; } = 30;
        [Browsable(false)]
        public Dictionary<string, string[]> QiangBiaoData { get; set; } = new Dictionary<string, string[]>();
        #endregion
    }

    /// <summary>
    /// 字高 of the wall page's labels: the number (BHHeight), the spec (GGHeight) and the length (CDHeight); a wall
    /// label sits their sum off the bar.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class EQiangMenu_TextHeight
    {
        [DisplayName("编号字高")]
        public int BHHeight { get; set; } = 250;

        [DisplayName("规格字高")]
        public int GGHeight { get; set; } = 250;

        [DisplayName("长度字高")]
        public int CDHeight { get; set; } = 250;
    }
}
