/*
 * Holds one set of reinforcement drawing settings as properties whose DisplayName, Category,
 * Description, TypeConverter and Editor attributes let a property grid show and edit them. The
 * static Current instance is the copy shared with the rest of the program. Almost every property
 * just stores and returns its backing field, so the text formats shown in the descriptions are not
 * checked here. Only the relative elevation, slope and pit-widening setters change or filter what
 * is assigned.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace CADDraw.Attributes
{
	public class EFaBan
	{
		/// <summary>
		/// A single static, writable instance: every caller reading EFaBan.Current sees the same
		/// values, and assigning a new object to it swaps the settings for all of them at once.
		/// </summary>
		public static EFaBan Current = new EFaBan();

		/// <summary>
		/// This field and spj start as empty strings, while the other string settings start as null
		/// until assigned. Enum fields without an initializer start at their enum's zero value.
		/// </summary>
		private string biaoHao = "";

		private string jbzjx;

		private string jbzjy;

		private string spjz;

		private string qibu;

		private string baohu;

		private BuJinQiDian bujin;

		private string zwg;

		private string ywg;

		private string Lajk;

		private string shangzhidasha;

		private string wgqg;

		private string ysqg;

		private WGMS WGMS_qg;

		private SCCL cl2;

		private IsZhaKai iszhakai;

		private IsDelWGX wgx;

		private double relaDicT_jk;

		private string bou;

		private string sjj;

		private string baohujk;

		private string poduan;

		private string pkuan;

		private int kuobian;

		/// <summary>
		/// These three enum settings have explicit starting members, so they show those choices
		/// before the user picks another.
		/// </summary>
		private XPJJ_JK xpjj = XPJJ_JK.按斜坡;

		private isDel geBKHK = isDel.否;

		private string fsjxwz;

		private string spjwz;

		private string spj = "";

		private Spj_ZD spj_zd = Spj_ZD.在外;

		private DuPJB duPJB_temp;

		/// <summary>
		/// Starts as an empty dictionary, so lookups work before any table is assigned. The setter
		/// takes the caller's dictionary by reference and also accepts null.
		/// </summary>
		private Dictionary<string, string[]> chengtaibiao = new Dictionary<string, string[]>();

		/// <summary>
		/// Browsable(false) keeps this table out of the property grid, so it can only be set from
		/// code.
		/// </summary>
		[Browsable(false)]
		public Dictionary<string, string[]> ChengTaiBiaoData
		{
			get
			{
				return this.chengtaibiao;
			}
			set
			{
				this.chengtaibiao = value;
			}
		}

		[Description("1+#为自动递增,无+号不递增\n[重新编号]右键1+?#相同钢筋合并编号")]
		[DisplayName("编号▼")]
		[Category("1公共")]
		public string BianHao_CT
		{
			get
			{
				return this.biaoHao;
			}
			set
			{
				this.biaoHao = value;
			}
		}

		/// <summary>
		/// Like the other text settings, the value is stored exactly as given. The setter does no
		/// parsing or checking against the format in the description.
		/// </summary>
		[Description("格式：C18@200;C18/20@200")]
		[TypeConverter(typeof(JBStrConverter))]
		[Category("1公共")]
		[DisplayName("X向钢筋▼")]
		public string JBZJ_FB_X
		{
			get
			{
				return this.jbzjx;
			}
			set
			{
				this.jbzjx = value;
			}
		}

		[Description("格式：C18@200;C18/20@200")]
		[TypeConverter(typeof(JBStrConverter))]
		[Category("1公共")]
		[DisplayName("Y向钢筋▼")]
		public string JBZJ_FB_Y
		{
			get
			{
				return this.jbzjy;
			}
			set
			{
				this.jbzjy = value;
			}
		}

		[Description("格式：C16@200")]
		[TypeConverter(typeof(JBStrConverter))]
		[Category("1公共")]
		[DisplayName("侧水平筋▼")]
		public string SPJ_FB
		{
			get
			{
				return this.spjz;
			}
			set
			{
				this.spjz = value;
			}
		}

		[Description("格式：50;S;S/2;50+S/2\n基坑坡筋起步距也在此设置")]
		[TypeConverter(typeof(QBJStrConverter))]
		[Category("1公共")]
		[DisplayName("起步距")]
		public string QBJ_FB
		{
			get
			{
				return this.qibu;
			}
			set
			{
				this.qibu = value;
			}
		}

		[Description("格式：50;-50(负数不会自动切割);\n基坑单向布筋:50,-35*d")]
		[TypeConverter(typeof(BHCStrConverter))]
		[Category("1公共")]
		[DisplayName("保护层")]
		public string BHC_FB
		{
			get
			{
				return this.baohu;
			}
			set
			{
				this.baohu = value;
			}
		}

		[TypeConverter(typeof(EnumConverter))]
		[Category("1公共")]
		[DisplayName("布筋起点")]
		public BuJinQiDian BJQD_FB
		{
			get
			{
				return this.bujin;
			}
			set
			{
				this.bujin = value;
			}
		}

		/// <summary>
		/// WangouItemEditor is attached as the grid's UITypeEditor for this hook text, alongside
		/// the wgItem converter. The right-hand hook and the cutting hook use the same pair.
		/// </summary>
		[Description("格式：200;15*d;-45 200;-45 200 500\n右键修改钢筋端部弯钩")]
		[DisplayName("左弯钩▼")]
		[Editor(typeof(WangouItemEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(wgItem))]
		[Category("1公共")]
		public string ZWG_FB
		{
			get
			{
				return this.zwg;
			}
			set
			{
				this.zwg = value;
			}
		}

		[Description("格式：200;15*d;-45 200;-45 200 500\n右键修改钢筋端部弯钩")]
		[TypeConverter(typeof(wgItem))]
		[Category("1公共")]
		[Editor(typeof(WangouItemEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DisplayName("右弯钩▼")]
		public string YWG_FB
		{
			get
			{
				return this.ywg;
			}
			set
			{
				this.ywg = value;
			}
		}

		[Description("格式：35*d;500\n右键计算公共设置的左右弯钩尺寸")]
		[TypeConverter(typeof(CRCDStrConverter))]
		[DisplayName("锚固长度▼")]
		[Category("1公共")]
		public string La_JK
		{
			get
			{
				return this.Lajk;
			}
			set
			{
				this.Lajk = value;
			}
		}

		[Description("格式：+;0;100;10*d,+20*d, +按锚固计算，不足就弯折,\n纯数字即指定平直段长度")]
		[DisplayName("上平直段")]
		[Category("1公共")]
		[TypeConverter(typeof(CRCDStrConverter))]
		public string SPZD_JK
		{
			get
			{
				return this.shangzhidasha;
			}
			set
			{
				this.shangzhidasha = value;
			}
		}

		[Description("格式：200;-200;-45 200;-45 200 500;15*d")]
		[DisplayName("弯钩▼")]
		[Category("2切割")]
		[TypeConverter(typeof(wgItem))]
		[Editor(typeof(WangouItemEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string WG_QG
		{
			get
			{
				return this.wgqg;
			}
			set
			{
				this.wgqg = value;
			}
		}

		[Description("格式：0;600;-50;40*d")]
		[TypeConverter(typeof(CRCDStrConverter))]
		[Category("2切割")]
		[DisplayName("延伸")]
		public string YS_QG
		{
			get
			{
				return this.ysqg;
			}
			set
			{
				this.ysqg = value;
			}
		}

		[DisplayName("弯钩模式")]
		[TypeConverter(typeof(EnumConverter))]
		[Category("5生成")]
		public WGMS WGMS_SC
		{
			get
			{
				return this.WGMS_qg;
			}
			set
			{
				this.WGMS_qg = value;
			}
		}

		[TypeConverter(typeof(EnumConverter))]
		[Category("5生成")]
		[DisplayName("缩尺处理")]
		public SCCL SCCL_SC
		{
			get
			{
				return this.cl2;
			}
			set
			{
				this.cl2 = value;
			}
		}

		[DisplayName("调头处理")]
		[TypeConverter(typeof(EnumConverter))]
		[Category("5生成")]
		public IsZhaKai DTCL_SC
		{
			get
			{
				return this.iszhakai;
			}
			set
			{
				this.iszhakai = value;
			}
		}

		[DisplayName("网格线")]
		[TypeConverter(typeof(EnumConverter))]
		[Category("5生成")]
		public IsDelWGX IsDelWGX_SC
		{
			get
			{
				return this.wgx;
			}
			set
			{
				this.wgx = value;
			}
		}

		[DisplayName("相对标高")]
		[Category("3承台基坑")]
		[Description("单位：米")]
		public double XDBG_FB
		{
			get
			{
				return this.relaDicT_jk;
			}
			// Values beyond ±99 are taken as millimetres and turned into metres rounded to three
			// places, so 1500 becomes 1.5 and -250.4 becomes -0.25. Values under 10 in size are
			// kept as metres, such as -2.35.
			set
			{
				if (value > 99.0 || value < -99.0)
				{
					this.relaDicT_jk = System.Math.Round(value / 1000.0, 3);
					return;
				}
				if (System.Math.Abs(value) < 10.0)
				{
					this.relaDicT_jk = value;
					return;
				}
				// Anything left falls through to here: sizes from 10 to 99, including exactly 99,
				// and NaN, which fails every comparison above. All of these reset the elevation to
				// 0.
				this.relaDicT_jk = 0.0;
			}
		}

		[Description("格式：600;600,800(不可小于上保护层+50)\n筏板厚度,2个板厚的仅用于[单向布筋]")]
		[DisplayName("板厚▼")]
		[Category("3承台基坑")]
		[TypeConverter(typeof(CD2StrConverter))]
		public string BHou_JK
		{
			get
			{
				return this.bou;
			}
			set
			{
				this.bou = value;
			}
		}

		[DisplayName("坑深▼")]
		[Description("格式：1500;1500,2000\n筏板底到坑底的高度，2个深度的仅用于[单向布筋]")]
		[TypeConverter(typeof(CD2StrConverter))]
		[Category("3承台基坑")]
		public string KS_JK
		{
			get
			{
				return this.sjj;
			}
			set
			{
				this.sjj = value;
			}
		}

		[DisplayName("上下保护层")]
		[Description("格式：50;100,50\n两个数据表示上下不同")]
		[TypeConverter(typeof(BHCStrConverter))]
		[Category("3承台基坑")]
		public string BHC_JK
		{
			get
			{
				return this.baohujk;
			}
			set
			{
				this.baohujk = value;
			}
		}

		[TypeConverter(typeof(jdItem))]
		[Category("3承台基坑")]
		[Description("格式：45;60;90;45,50\n右键布坡筋会按此坡度，不需要改坑深")]
		[DisplayName("坡度▼")]
		public string PD_JK
		{
			get
			{
				return this.poduan;
			}
			set
			{
				// A single angle "a" or a pair "a,b" is kept as typed, each angle 0 to 90, e.g.
				// "60", "90" or "45,50". Regex.IsMatch throws on a null value.
				if (value != "0" && Regex.IsMatch(value, "^([0-8]?[0-9]|90)(,([0-8]?[0-9]|90))?$"))
				{
					this.poduan = value;
					return;
				}
				// "0" fits the pattern but is excluded from the first test, so it reaches here and
				// is stored as the pair "50,50" rather than kept as typed.
				if (value == "0")
				{
					this.poduan = "50,50";
					return;
				}
				// Every other input becomes "45,45".
				this.poduan = "45,45";
			}
		}

		[Description("格式：1500;1500,1300\n右键计算坡宽，三维基坑此项不需设置")]
		[TypeConverter(typeof(CD2StrConverter))]
		[Category("3承台基坑")]
		[DisplayName("坡宽▼")]
		public string PK_JK
		{
			get
			{
				return this.pkuan;
			}
			set
			{
				this.pkuan = value;
			}
		}

		[Description("格式：0;500;-500")]
		[DisplayName("基坑扩边")]
		[Category("3承台基坑")]
		public int KB_JK
		{
			get
			{
				return this.kuobian;
			}
			set
			{
				// The int is turned into text with the current culture and stored only if that
				// text is an optional minus sign followed by digits, for example 500 or -500.
				// Otherwise the previous value stays.
				string text = value.ToString();
				if (Regex.IsMatch(text, "^-?[0-9]+$"))
				{
					this.kuobian = value;
				}
			}
		}

		[DisplayName("斜坡布筋间距")]
		[Category("3承台基坑")]
		public XPJJ_JK XPJJ_JK
		{
			get
			{
				return this.xpjj;
			}
			set
			{
				this.xpjj = value;
			}
		}

		[DisplayName("画二维边框")]
		[Category("3承台基坑")]
		public isDel H2WBJ_JK
		{
			get
			{
				return this.geBKHK;
			}
			set
			{
				this.geBKHK = value;
			}
		}

		[DisplayName("放射筋下弯折")]
		[Category("4柱墩")]
		[Description("格式：30*d;300")]
		[TypeConverter(typeof(CRCDStrConverter))]
		public string FSJXWZ_ZD
		{
			get
			{
				return this.fsjxwz;
			}
			set
			{
				this.fsjxwz = value;
			}
		}

		[DisplayName("水平筋弯折▼")]
		[Category("4柱墩")]
		[Description("格式：30*d;300")]
		[TypeConverter(typeof(CRCDStrConverter))]
		public string SPJWZ_ZD
		{
			get
			{
				return this.spjwz;
			}
			set
			{
				this.spjwz = value;
			}
		}

		[Description("格式：C18@200;C18/20@200,\n此水平筋仅用于柱墩")]
		[DisplayName("水平筋▼")]
		[TypeConverter(typeof(JBStrConverter))]
		[Category("4柱墩")]
		public string SPJ_JK
		{
			get
			{
				return this.spj;
			}
			set
			{
				this.spj = value;
			}
		}

		[TypeConverter(typeof(EnumConverter))]
		[DisplayName("水平筋位置")]
		[Category("4柱墩")]
		public Spj_ZD Spj_ZD
		{
			get
			{
				return this.spj_zd;
			}
			set
			{
				this.spj_zd = value;
			}
		}

		[Category("4柱墩")]
		[TypeConverter(typeof(EnumConverter))]
		[DisplayName("配筋表▼")]
		public DuPJB duPJB
		{
			get
			{
				return this.duPJB_temp;
			}
			set
			{
				this.duPJB_temp = value;
			}
		}
	}
}
