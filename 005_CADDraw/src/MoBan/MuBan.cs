/*
 * Holds one shared set of template-drawing and printing settings and exposes them to a property
 * grid through display-name, category and converter attributes. Its setters check or reshape typed
 * text and push derived sizes into MuBanPolyline. Alongside the settings sit static helpers: an
 * MD5 digest slicer, a reversible digit-shuffling string encoder and its decoder, and network
 * checks. There is also a server query that may download and start an updater before unpacking a
 * comma-separated list into MBMLS, plus geometry helpers that chain loose segments into one
 * AutoCAD polyline or parse a packed point string. EJMBBBXX ties these together: it reads
 * ProgramName, writes Code, Tag and Current.Addr, and calls DownUpdate and GetMBMLS.
 */
using Autodesk.AutoCAD.Geometry;
using CADDraw.Tool;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Reflection;
using System.Runtime.InteropServices;
using HttpHelper;

namespace CADDraw.MoBan
{
    /// <summary>
    /// Instances are plain settings holders that a PropertyGrid can edit; the static members work
    /// with the shared Current instance rather than with this.
    /// </summary>
    public class MuBan
    {
        /// <summary>
        /// Single shared instance that the static methods read and update; EJMBBBXX changes its
        /// Addr and then calls Tools.SaveSettings so the change is stored.
        /// </summary>
        public static MuBan Current = new MuBan();

        #region 属性
        private string _bh;
        /// <summary>
        /// Category names start with a digit so that the grid's alphabetical category sort shows
        /// the groups in the order 1 to 8.
        /// </summary>
        [DisplayName("编号▼")]
        [Category("1公共")]
        [Description("1+#为自动递增,无+号不递增")]
        public string BH
        {
            get { return _bh; }
            set { _bh = value; }
        }


        private string _bzzg;
        [DisplayName("字高▼")]
        [Category("1公共")]
        [Description("编号,常规,边框线长度")]
        public string MBZG
        {
            get { return _bzzg; }
            set 
            {                
                // Input is trimmed first, so the length test counts only visible characters; text
                // of two characters or fewer is ignored and the old value stays.
                value = value.Trim();
                if (value.Length > 2)
                {
                    // Any one of the listed preset forms is stored exactly as typed, skipping the
                    // number extraction below.
                    if (Regex.IsMatch(value, @"^(60×600|60×500|60×400|60×300|60×2500|60×2000|按墙宽)$"))
                    {
                        _bzzg = value; return;
                    }
                    //如果为其他型式的输入，则只要面向数字都取过来
                    List<string> numParts = new List<string>();
                    // Every run of digits is collected in order, whatever separates them; for
                    // example, "15, 200 ,30" yields 15, 200 and 30.
                    Match match = new Regex(@"(?i)(\d+)").Match(value);
                    while (match.Success)
                    {
                        // 将匹配到的数字添加到列表中  
                        numParts.Add(match.Value);
                        match = match.NextMatch();
                    }
                    // At least three numbers are required, and they are rejoined with the × sign,
                    // so the example becomes "15×200×30"; with fewer than three the previous value
                    // is kept.
                    if (numParts.Count >= 3)
                    {
                        _bzzg = string.Join("×", numParts);
                    }                   
                    //如果一个值都没取到则维持原值
                }                
            }
        }

        [Browsable(false)]
        public int XH;

        private double _xdbg;
        /// <summary>
        /// Text editing in the grid goes through BGStrConverter; the property itself stores only
        /// the number.
        /// </summary>
        [TypeConverter(typeof(BGStrConverter))]
        [DisplayName("相对标高▼")]
        [Category("1公共")]
        public double XDBG
        {
            get { return _xdbg; }
            set { _xdbg = value; }
        }

        private int _cg;
        [TypeConverter(typeof(CGStrConverter))]
        [DisplayName("层高▼")]
        [Category("1公共")]
        public int CG
        {
            get { return _cg; }
            set { _cg = value; }
        }

        /// <summary>
        /// The MBGG setter always leaves CC1 no larger than CC2; the constructor starts them at 915
        /// and 1830.
        /// </summary>
        [Browsable(false)]
        public int CC1;

        [Browsable(false)]
        public int CC2;

        private string _mbgg;
        [DisplayName("模板规格")]
        [Category("1公共")]
        public string MBGG
        {
            get { return _mbgg; }
            set
            {
                // Only two whole numbers joined by an asterisk are accepted; anything else shows a
                // message box and leaves CC1, CC2, the stored text and MuBanPolyline untouched.
                if (Regex.IsMatch(value, @"^\d+\*\d+$"))
                {
                    Match macth = Regex.Match(value, @"^(?<wide>\d+)\*(?<height>\d+)$");
                    CC1 = int.Parse(macth.Groups["wide"].Value);
                    CC2 = int.Parse(macth.Groups["height"].Value);
                    // The two sizes are swapped when needed so that CC1 holds the smaller one:
                    // "1830*915" gives CC1 = 915 and CC2 = 1830, the same as "915*1830".
                    if (CC1 > CC2)
                    {
                        CC2 = CC1;
                        CC1 = int.Parse(macth.Groups["height"].Value);
                    }
                    // MuBanPolyline receives the area (915 × 1830 = 1674450 in the example) and
                    // the larger side; this happens only here, so the constructor defaults of CC1
                    // and CC2 do not reach MuBanPolyline until MBGG is set.
                    MuBanPolyline.Area0 = CC1 * CC2;
                    MuBanPolyline.CC2 = CC2;
                    // The text is stored as typed, so "1830*915" keeps its order even though CC1
                    // and CC2 were swapped.
                    _mbgg = value;
                }
                else
                {
                    MessageBox.Show("格式为：数字*数字，或按墙柱", "提示", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private int _mbhd;
        [DisplayName("模板厚度")]
        [Category("1公共")]
        public int MBHD
        {
            get { return _mbhd; }
            set { _mbhd = value; }
        }

        private int _qhou;
        [DisplayName("墙厚")]
        [Category("2柱墙")]
        public int Q_Hou
        {
            get { return _qhou; }
            set { _qhou = value; }
        }

        private int _qxdtg;
        [DisplayName("下端提高")]
        [Category("2柱墙")]
        public int Q_XDTG
        {
            get { return _qxdtg; }
            set { _qxdtg = value; }
        }

        private string _ljm;
        [DisplayName("截面▼")]
        [Category("3梁")]
        //格式如250*400
        public string L_JM
        {
            get { return _ljm; }
            set
            {
                // Same two-number check as MBGG, but only the text is stored and no sizes are
                // parsed out; after the message, rejected input leaves the old value in place.
                if (Regex.IsMatch(value, @"^\d+\*\d+$"))
                {
                    _ljm = value;
                }
                else
                {
                    MessageBox.Show("格式为：数字*数字", "提示", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }


        private int _ldbhd;
        [DisplayName("底板厚度")]
        [Category("3梁")]
        public int L_DBHD
        {
            get { return _ldbhd; }
            set { _ldbhd = value; }
        }

        private int _ljzhd;
        [DisplayName("次梁宽度")]
        [Category("3梁")]
        [Description("用于主梁边线拉通")]
        public int L_CLKD
        {
            get { return _ljzhd; }
            set { _ljzhd = value; }
        }

        private int _lltjl;
        [DisplayName("拉通距离")]
        [Category("3梁")]
        [Description("梁边线与柱框的缝隙")]
        public int L_LTJL
        {
            get { return _lltjl; }
            set { _lltjl = value; }
        }

        private int _bhou;
        [DisplayName("板厚▼")]
        [Category("4板")]
        public int B_Hou
        {
            get { return _bhou; }
            set { _bhou = value; }
        }

        private int _bxbjz;
        [DisplayName("小板布中间")]
        [Category("4板")]
        [Description("小于设置尺寸，布置在中间")]
        public int B_XBBJZ
        {
            get { return _bxbjz; }
            set { _bxbjz = value; }
        }
        private Bool _bdfbz;
        [DisplayName("异形板对缝布置")]
        [Category("4板")]
        public Bool B_DFBZ
        {
            get { return _bdfbz; }
            set { _bdfbz = value; }
        }

        private SCMB _scmb;
        [DisplayName("选定构件")]
        [Category("5生成模板")]
        public SCMB SCMB_
        {
            get { return _scmb; }
            set { _scmb = value; }
        }
        private ZJZF _zjzf;
        [DisplayName("矩形柱转角做法")]
        [Category("5生成模板")]
        public ZJZF Z_ZJZF
        {
            get { return _zjzf; }
            set { _zjzf = value; }
        }
        private Bool _sfbb;
        [DisplayName("梁邦包梁底")]
        [Category("5生成模板")]
        [Description("否:梁底加宽,梁邦高度扣减")]
        public Bool L_SFBB
        {
            get { return _sfbb; }
            set { _sfbb = value; }
        }
        private Bool _cLSRZL;
        [DisplayName("次梁伸入主梁")]
        [Category("5生成模板")]
        public Bool L_CLSRZL
        {
            get { return _cLSRZL; }
            set { _cLSRZL = value; }
        }

        private Bool _lzpb;
        [DisplayName("梁柱配板")]
        [Category("5生成模板")]
        public Bool LZPB
        {
            get { return _lzpb; }
            set { _lzpb = value; }
        }

        private int _lscc;
        [DisplayName("修改模板▼")]
        [Category("5生成模板")]
        public int LSCC
        {
            get { return _lscc; }
            set { _lscc = value; }
        }

        private string _p1;
        /// <summary>
        /// Properties marked Browsable(false) are left off the property grid but stay public, so
        /// other code can still read and write them.
        /// </summary>
        [Browsable(false)]
        public string p1
        {
            get { return _p1; }
            set { _p1 = value; }
        }

        private string _p2;
        [Browsable(false)]
        public string p2
        {
            get { return _p2; }
            set { _p2 = value; }
        }

        private string _p4;
        [Browsable(false)]
        public string p4
        {
            get { return _p4; }
            set { _p4 = value; }
        }

        private int _syts;
        [Browsable(false)]
        public int syts
        {
            get { return _syts; }
            set { _syts = value; }
        }       

        private string _addr;
        [Browsable(false)]
        public string Addr
        {
            get { return _addr; }
            set { _addr = value; }
        }

        [Browsable(false)]
        public bool Lb_save;

        [Browsable(false)]
        public bool bool_checked;

        [Browsable(false)]
        public int PWidth;

        [Browsable(false)]
        public string chazhao;

        [Browsable(false)]
        public string tihuan;

        private Bool _djxhjx;
        [DisplayName("对角线画矩形")]
        [Category("6绘制构件")]
        public Bool DJXHJX
        {
            get { return _djxhjx; }
            set { _djxhjx = value; }
        }

        private GJOption _hzgjxx;
        [DisplayName("绘制构件")]
        [Category("6绘制构件")]
        public GJOption HZGJXX
        {
            get { return _hzgjxx; }
            set { _hzgjxx = value; }
        }

        private int _hjgd;
        [DisplayName("梁、洞口高度")]
        [Category("6绘制构件")]
        public int LDKGD
        {
            get { return _hjgd; }
            set { _hjgd = value; }
        }

        private int _pdbh;
        [DisplayName("坡道板厚")]
        [Category("6绘制构件")]
        public int PDBH
        {
            get { return _pdbh; }
            set { _pdbh = value; }
        }

        private string _lbbt;
        [DisplayName("表标题内容")]
        [Category("7打印")]
        public string Lb_bt
        {
            get { return _lbbt; }
            set { _lbbt = value; }
        }

        private string _lbyj;
        [DisplayName("表页脚内容")]
        [Category("7打印")]
        public string Lb_yj
        {
            get { return _lbyj; }
            set { _lbyj = value; }
        }

        private Bool _lbmybt;
        [DisplayName("每页有标题")]
        [Category("7打印")]
        public Bool Lb_Myybt
        {
            get { return _lbmybt; }
            set { _lbmybt = value; }
        }

        private Bool _lbdysj;
        [DisplayName("打印时间")]
        [Category("7打印")]
        public Bool Lb_Dysj
        {
            get { return _lbdysj; }
            set { _lbdysj = value; }
        }

        private string _lbymbj;
        [DisplayName("页面边距")]
        [Category("7打印")]
        [Description("上,下,左,右")]
        public string Lb_ymbj
        {
            get { return _lbymbj; }
            set
            {
                // Accepts four comma-separated digit groups in the order given by the Description;
                // input that does not match is dropped without a message, and the four margins
                // stay as they were.
                if (Regex.IsMatch(value, @"^[\d]*[,][\d]*[,][\d]*[,][\d]*$"))
                {
                    // For example, "10,13,10,10" sets Lb_ymsbj, Lb_ymxbj, Lb_ymzbj and Lb_ymybj to
                    // 10, 13, 10 and 10 before the text itself is stored.
                    Match match = Regex.Match(value, @"^(?<1>[\d]*)[,](?<2>[\d]*)[,](?<3>[\d]*)[,](?<4>[\d]*)$");
                    Lb_ymsbj = int.Parse(match.Groups["1"].Value);
                    Lb_ymxbj = int.Parse(match.Groups["2"].Value);
                    Lb_ymzbj = int.Parse(match.Groups["3"].Value);
                    Lb_ymybj = int.Parse(match.Groups["4"].Value);
                    _lbymbj = value;
                }
            }
        }

        /// <summary>
        /// These four margins are normally filled through Lb_ymbj; the constructor starts them at
        /// 10, 13, 10 and 10 while Lb_ymbj starts empty, so the text does not show them until it is
        /// set.
        /// </summary>
        private int _lbymsbj;
        [Browsable(false)]
        public int Lb_ymsbj
        {
            get { return _lbymsbj; }
            set { _lbymsbj = value; }
        }

        private int _lbymxbj;
        [Browsable(false)]
        public int Lb_ymxbj
        {
            get { return _lbymxbj; }
            set { _lbymxbj = value; }
        }

        private int _lbymzbj;
        [Browsable(false)]
        public int Lb_ymzbj
        {
            get { return _lbymzbj; }
            set { _lbymzbj = value; }
        }

        private int _lbymybj;
        [Browsable(false)]
        public int Lb_ymybj
        {
            get { return _lbymybj; }
            set { _lbymybj = value; }
        }

        private Bool _lbspjz;
        [DisplayName("水平居中")]
        [Category("7打印")]
        public Bool Lb_Spjz
        {
            get { return _lbspjz; }
            set { _lbspjz = value; }
        }

        private Bool _lbhxdy;
        [DisplayName("横向打印")]
        [Category("7打印")]
        public Bool Lb_Hxdy
        {
            get { return _lbhxdy; }
            set { _lbhxdy = value; }
        }

        private Bool _showEJTool;
        [DisplayName("显示E筋工具")]
        [Description("设置后重新打开CAD生效")]
        [Category("8其他")]
        public Bool ShowEJTool
        {
            get { return _showEJTool; }
            set { _showEJTool = value; }
        }

        private string _lb_path1;
        [Browsable(false)]
        public string Lb_path1
        {
            get { return _lb_path1; }
            set { _lb_path1 = value; }
        }

        private string _lb_path2;
        [Browsable(false)]
        public string Lb_path2
        {
            get { return _lb_path2; }
            set { _lb_path2 = value; }
        }

        private int _lb_fgkkd;
        [Browsable(false)]
        public int Lb_Fgkkd
        {
            get { return _lb_fgkkd; }
            set { _lb_fgkkd = value; }
        }

        private string _lb_lk;
        [Browsable(false)]
        public string Lb_lk
        {
            get { return _lb_lk; }
            set { _lb_lk = value; }
        }

        private string _colors;
        [Browsable(false)]
        public string Colors
        {
            get { return _colors; }
            set { _colors = value; }
        }


        private int _fontSize;
        [Browsable(false)]
        public int FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }

        

        private string _imageAlign;
        [Browsable(false)]
        public string ImageAlign
        {
            get { return _imageAlign; }
            set { _imageAlign = value; }
        }

        

        private string _fontAlign;
        [Browsable(false)]
        public string FontAlign
        {
            get { return _fontAlign; }
            set { _fontAlign = value; }
        }
        #endregion

        /// <summary>
        /// Sets every default; string settings start empty rather than null, so readers get ""
        /// until a value is assigned.
        /// </summary>
        public MuBan()
        {
            _bh = "";
            _bzzg = "";
            _cg = 3000;
            // Defaults are written to the fields directly, bypassing the MBGG setter, so
            // MuBanPolyline.Area0 and MuBanPolyline.CC2 are not touched here and MBGG stays empty.
            CC1 = 915;
            CC2 = 1830;
            _mbgg = "";
            _mbhd = 15;
            _qhou = 200;
            _qxdtg = 15;
            _ljm = "";
            _ldbhd = 20;
            _ljzhd = 200;
            _lltjl = 100;
            _bhou = 120;
            _bxbjz = 200;
            _bdfbz = Bool.是;
            _sfbb = Bool.是;
            _cLSRZL = Bool.是;
            _lzpb = Bool.是;
            _lscc = 50;
            _p1 = "";
            _p2 = "";
            _p4 = "";
            _addr = "";
            _djxhjx = Bool.是;
            _hzgjxx = GJOption.墙;
            _hjgd = 1200;
            _pdbh = 200;
            _lbbt = "";
            _lbyj = "";
            _lbmybt = Bool.是;
            _lbdysj = Bool.是;
            _lbymbj = "";
            _lbymsbj = 10;
            _lbymxbj = 13;
            _lbymzbj = 10;
            _lbymybj = 10;
            _lbspjz = Bool.是;
            _showEJTool = Bool.是;
            PWidth = 740;
            chazhao = "";
            tihuan = "";
            _lb_path1 = "";
            _lb_path2 = "";
            _lb_fgkkd = 200;
            _lb_lk = "";
            // The colour is kept as the HTML colour text from ColorTranslator.ToHtml, so it can be
            // saved as a plain string.
            _colors = ColorTranslator.ToHtml(Color.MistyRose);
            _fontSize = 14;
            _imageAlign = "";
            _fontAlign = "";
        }

        #region 方法
        /// <summary>
        /// Hashes the UTF-8 bytes with MD5 and writes the 16-byte digest as 32 uppercase hex
        /// characters, with the dashes of BitConverter's output removed.
        /// </summary>
        public static string Encrypt(string str, int code)
        {
            string cipherText = BitConverter.ToString(MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(str))).Replace("-", null);
            // code selects a slice: 8 gives characters 2 to 9, 16 gives characters 8 to 23, 32
            // gives the whole digest, and any other value returns an empty string.
            if (code == 8) return cipherText.Substring(2, 8);
            if (code == 16) return cipherText.Substring(8, 16) ;
            if (code == 32) return cipherText;
            return "";
        }

        /// <summary>
        /// 简单加密字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string zfjm1(string str)
        {
            // Strings of two characters or fewer come back unchanged; the length test runs before
            // Trim.
            if (str.Length > 2)
            {
                str = str.Trim();
                char[] chars = str.ToCharArray();
                string[] strs = new string[chars.Length];
                for (int i = 0; i < chars.Length; i++)
                {
                    // Each character below 256 becomes three digits: its code plus 400 (always
                    // between 400 and 655, so always three digits), with the first two digits
                    // moved behind the last; for example, 'A' is 65, and 465 becomes "546".
                    if (chars[i] < 256)
                    {
                        strs[i] = (400 + chars[i]).ToString();
                        strs[i] = strs[i].Substring(2) + strs[i][0].ToString() + strs[i][1].ToString();
                    }
                    else
                    {
                        MessageBox.Show("ASCII是将英文字母数字以256进制表示的加密算法");
                    }
                }
                str = string.Join("", strs);
                // A random b from 1 to 7 and a random t from 100 to 9999 are mixed in: the result
                // starts with b and the digit count of t (3 or 4), then the first b encoded
                // digits, then t, then the rest; "546546546" with b = 2 and t = 123 gives
                // "23541236546546".
                Random ran = new Random();
                int b = ran.Next(1, 8);
                int t = ran.Next(100, 10000);
                string c = t.ToString();
                str = b.ToString() + c.Length.ToString() + str.Substring(0, b) + c + str.Substring(b);
            }
            return str;
        }
        /// <summary>
        /// 加密算法解密字符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string zfjm2(string str)
        {
            // Inputs of 14 characters or fewer are returned as they are.
            if (str.Length > 14)
            {
                // The first two digits give b and the length of the inserted number, which lets
                // that number be cut out: in the example, b = 2 and c = 3, so "54" and "6546546"
                // are joined back into "546546546".
                int b = Convert.ToInt32(str[0].ToString());
                int c = Convert.ToInt32(str[1].ToString());
                str = str.Substring(2, b) + str.Substring(2 + b + c);
                char[] chars = new char[str.Length / 3];
                int i = 0;
                for (int a = 0; a < str.Length; a += 3)
                {
                    // Each three-digit group is rotated back (second, third, then first digit) and
                    // reduced by 400: "546" becomes "465", then 65, which is 'A'.
                    chars[i] = (char)(Convert.ToInt32(str.Substring(a + 1, 1) + str.Substring(a + 2, 1) + str.Substring(a, 1)) - 400);
                    i++;
                }
                str = new string(chars);
            }
            return str;
        }
        /// <summary>
        /// Windows API call through P/Invoke; IsConnected discards the connection-type flags it
        /// reports and returns only the success result.
        /// </summary>
        [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
        private extern static bool InternetGetConnectedState(out int flags, int reserved);

        public static bool IsConnected()
        {
            int flags = 0;
            return Convert.ToBoolean(InternetGetConnectedState(out flags, 0));
        }

        public static string GetAddressIP()
        {
            string ip = "127.0.0.1";
            System.Net.IPAddress[] addressList = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList;
            for (int i = 0; i < addressList.Length; i++)
            {
                if (addressList[i].AddressFamily.ToString() == "InterNetwork")
                {
                    ip = addressList[i].ToString();
                }
            }
            return ip;

        }

        /// <summary>
        /// Filled by GetMBMLS and stays null until EJMBBBXX has unpacked a reply.
        /// </summary>
        public static string[] MBMLS;
        public static int Code, Tag;
        /// <summary>
        /// Sent first in the EJMBBBXX request and passed last to the updater; it starts empty.
        /// </summary>
        public static string ProgramName = "";
        public static string testing = "";
        public static string IPV4 = "";

        public static bool DownUpdate(string filename, string url)
        {
            try
            {
                string requestUrlPath = url;
                // The query text and a random number from 1 to 99 are appended straight to url,
                // e.g. "…?parameters=updates42", so successive request URLs differ.
                string parameters = "?parameters=updates";
                int num = new Random().Next(1, 100);
                var webStream = ((System.Net.HttpWebResponse)((System.Net.HttpWebRequest)System.Net.WebRequest.Create(requestUrlPath + parameters + num))
                .GetResponse()).GetResponseStream();
                // FileMode.Create replaces any existing file of that name; the response is copied
                // across in 1024-byte blocks until Read returns 0.
                var fileStream = new FileStream(filename, FileMode.Create);
                byte[] buffer = new byte[1024];
                int read = webStream.Read(buffer, 0, buffer.Length);
                while (read > 0)
                {
                    fileStream.Write(buffer, 0, read);
                    read = webStream.Read(buffer, 0, buffer.Length);
                }
                fileStream.Close();
                webStream.Close();
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, network or file, is reported in a message box naming this class and
                // method, and false tells the caller to stop.
                MessageBox.Show("**" + "程序发生异常：" + ex.Message + "从类" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "的方法" + MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// Sends ProgramName, CADDMB.ZHTX, AppInfo.Getlb5() and name as a JSON array to the
        /// MBAI/Get_E/ endpoint at CADDMB.MBDZ, then acts on the reply code: 200 continues, while
        /// 301 to 303 lead to the update path. Returns true only when the returned data was
        /// unpacked into MBMLS.
        /// </summary>
        public static bool EJMBBBXX(string name)
        {
            string[] json = new string[4] { MuBan.ProgramName, CADDMB.ZHTX, AppInfo.Getlb5(), name };
            ResponseEntity entity = new HttpSendWebMan(CADDMB.MBDZ).AutoHandle("MBAI/Get_E/", new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(json));
            // A 200 reply whose Message is over 100 characters and whose first space-separated
            // token differs from the saved Addr is turned into a 303: the new token is saved at
            // once and the update path below runs without asking.
            if (entity.Code == 200 && entity.Message.Length > 100 && Current.Addr != entity.Message.Split(' ')[0])
            {
                entity.Code = 303;
                Current.Addr = entity.Message.Split(' ')[0];
                Tools.SaveSettings();
            }            
            // Code and Tag are kept in static fields so that other code can read the outcome after
            // this returns.
            Code = entity.Code;
            Tag = entity.Tag;
            if (MuBan.Code != 200)
            {
                if (Code == 301 || Code == 302 ||Code == 303)
                {
                    // 301 and 302 take their space-separated fields from Data, and 303 from
                    // Message; the code below reads fields 0 to 3, and field 4 for 301 and 302, so
                    // the reply must carry that many.
                    string[] js;
                    if (Code != 303)
                    {
                        js = entity.Data.Split(' ');
                    }
                    else
                    {
                        js = entity.Message.Split(' ');
                    }
                    // 301 asks whether to update (OK or Cancel), 302 only informs and always
                    // proceeds, and 303 proceeds without a dialog; a cancelled 301 falls through
                    // to the data check below.
                    DialogResult dialogResult = DialogResult.OK;
                    if (Code != 303)
                    {
                        dialogResult = MessageBox.Show(js[1] + (Code == 302 ? "" : ",是否下载更新？"), "提示", Code == 302 ? MessageBoxButtons.OK : MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                    }
                    if (dialogResult == DialogResult.OK || Code ==302 || Code ==303)
                    {
                        //执行更新
                        string fileName = Application.StartupPath + "\\Temp_Update.updat2";
                        // The updater is downloaded from the address in field 2 when
                        // Temp_Update.updat2 is not yet in the startup folder or field 3 is "yes";
                        // a failed download ends with false.
                        if (!File.Exists(fileName) || js[3] == "yes")
                        {
                            if (!DownUpdate(fileName, js[2])) { return false; }
                        }
                        if (File.Exists(fileName))
                        {
                            //下载了新程序
                            if (Code != 303 && js[4].Length > 10)
                            { 
                                // Only for 301 and 302 with a field 4 longer than 10 characters;
                                // for 303 Addr was already saved above.
                                Current.Addr = js[4];
                                Tools.SaveSettings();
                            }                            
                            // The updater is started with the reply fields, entity.Number,
                            // entity.Tag, the current process name in Base64 and ProgramName as
                            // arguments, and false is returned so that the caller does not carry
                            // on.
                            System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                            string pName = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(currentProcess.ProcessName));
                            System.Diagnostics.Process.Start(fileName, js[0] + " cs " + js[1] + " D " + entity.Number + " E " + entity.Tag + " K " + pName + " S " + ProgramName);
                            return false;
                        }
                    }
                }
            }
            // Only Data longer than 50 characters is unpacked; a stretch is first cut out whose
            // start and length come from the last six characters of name, which must therefore be
            // digits or int.Parse throws.
            if (entity.Data.Length > 50)
            {
                int a = int.Parse(name.Substring(name.Length - 6));
                // d falls in 10 to 19 and e in 5 to 9: for a name ending in 123457, a % 20 = 17
                // gives d = 17 and a % 10 = 7 gives e = 7, so characters 17 to 23 are removed
                // before decoding.
                int d = a % 20 >= 10 ? a % 20 : a % 20 + 10;
                int e = a % 10 >= 5 ? a % 10 : a % 10 + 5;
                entity.Data = entity.Data.Substring(0, d) + entity.Data.Substring(d + e);
                GetMBMLS(entity.Data);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Decodes the Base64 text as UTF-8 and splits it at commas into MBMLS; text of 50
        /// characters or fewer leaves MBMLS as it was.
        /// </summary>
        public static void GetMBMLS(string testing)
        {
            if (testing.Length > 50)
            {
                byte[] d = Convert.FromBase64String(testing);
                MBMLS = System.Text.Encoding.UTF8.GetString(d).Split(',');                
            }
        }

        /// <summary>
        /// Chains the unused segments (Mark 0) of Lis end to end into one polyline and marks each
        /// segment it takes with -1; those marks stay on the caller's MBLine objects. isClosed is
        /// only ever set to true here, so the caller must start it at false.
        /// </summary>
        public static Autodesk.AutoCAD.DatabaseServices.Polyline CreatePolyline(List<MBLine> Lis, ref bool isClosed)
        {
            Autodesk.AutoCAD.DatabaseServices.Polyline pline = new Autodesk.AutoCAD.DatabaseServices.Polyline();
            Point2d p0 = new Point2d();
            // Up to Lis.Count passes are made, so segments listed out of order can still join once
            // their neighbour has been added in a later pass; each pass scans every unused
            // segment.
            for (int i = 0; i < Lis.Count; i++)
            {
                for (int j = 0; j < Lis.Count; j++)
                {
                    if (Lis[j].Mark == 0)
                    {
                        int a = pline.NumberOfVertices;
                        // The first unused segment supplies both starting vertices, and its start
                        // p0 is kept for the closing test.
                        if (pline.NumberOfVertices == 0)
                        {
                            p0 = Lis[j].L.StartPoint;
                            pline.AddVertexAt(0, p0, 0, 0, 0);
                            pline.AddVertexAt(1, Lis[j].L.EndPoint, 0, 0, 0);
                            Lis[j].Mark = -1;
                        }
                        else
                        {
                            //取上一个点
                            int c = -1;
                            // A segment joins when either end lies within 5 units of the last
                            // vertex; c records which end matched, so that the opposite end
                            // becomes the new vertex.
                            Vector2d b = Lis[j].L.StartPoint - pline.GetPoint2dAt(a - 1);
                            if (b.Length < 5)
                            {
                                c = 1;
                            }
                            else
                            {
                                b = Lis[j].L.EndPoint - pline.GetPoint2dAt(a - 1);
                                if (b.Length < 5) { c = 0; }
                            }
                            if (c >= 0)
                            {
                                Lis[j].Mark = -1;
                                //取正确的点
                                Point2d Pnt = c == 0 ? Lis[j].L.StartPoint : Lis[j].L.EndPoint;
                                b = Pnt - p0;
                                // If the new point lies within 10 units of p0, the ring is closed:
                                // isClosed is set and the polyline is returned without that point,
                                // since p0 already stands for it; otherwise the point is appended
                                // at index a, the end.
                                if (b.Length > 10)
                                {
                                    pline.AddVertexAt(a, Pnt, 0, 0, 0);
                                }
                                else//判断是否闭合
                                {
                                    isClosed = true;
                                    return pline;
                                }
                            }
                        }
                    }
                }
            }

            // Reached when no segment closes the ring: isClosed is left as passed in, and segments
            // that never touched the chain keep Mark 0.
            return pline;
        }

        /// <summary>
        /// Parses str3 as up to three '|'-separated parts: flat x,y pairs, one bulge per vertex,
        /// and optional extra x,y pairs; results are appended to the caller's lists rather than
        /// replacing them.
        /// </summary>
        public static void GetDrawInfo(string str3, float x, float y, List<PointF> pts, List<float> bulges, List<PointF> dps)
        {
            string[] strs = str3.Split('|');
            string[] strs2 = strs[0].Split(',');
            string[] strs3 = strs[1].Split(',');
            // The bulge count sets the vertex count, so the first part needs two numbers per
            // bulge; each point is shifted by x and y, so "0,0,100,0|0,0.5" with x = 10 and y = 0
            // gives (10,0) and (110,0) with bulges 0 and 0.5.
            for (int i = 0; i < strs3.Length; i++)
            {
                pts.Add(new PointF(float.Parse(strs2[i * 2]) + x, float.Parse(strs2[i * 2 + 1]) + y));
                bulges.Add((float.Parse(strs3[i])));
            }
            // Points from the third part are read without the x and y offset, and the loop again
            // uses the bulge count, so that part needs as many pairs as there are bulges.
            if (strs.Length > 2)
            {
                string[] strs4 = strs[2].Split(',');
                for (int i = 0; i < strs3.Length; i++)
                {
                    dps.Add(new PointF(float.Parse(strs4[i * 2]), float.Parse(strs4[i * 2 + 1])));
                }
            }

        }
        #endregion
    }

}
