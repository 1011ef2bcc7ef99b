/*
 * Provides a Windows Forms text box that rewrites typed shorthand into a normalized code string
 * when focus leaves it, driven by the selected InputType. On Enter the current text is saved, and
 * on Leave, if the trimmed text differs, ConvertText runs a type-specific sequence of Parse
 * helpers. Each helper matches an anchored regex at the start of the text, usually clamps the
 * captured number to configured bounds, and splices a placeholder such as "PA" back into the text.
 * Compose then walks those placeholders and substitutes the parsed pieces. TipTxt separately
 * builds a hint string from the same type and bounds.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
namespace UtilityBeam
{
    /// <summary>
    /// Text box whose Leave handling replaces the user's entry with a converted string, or restores
    /// the previous entry when conversion yields nothing.
    /// </summary>
    public class SetupTextBox : TextBox
    {
        /// <summary>
        /// Selects both the conversion branch in ConvertText and the example and range text in
        /// TipTxt.
        /// </summary>
        public enum SetupTextBoxEnum
        {
            Lae_5D_Num,
            Lae_5D_Num_L,
            JiaLiJin,
            Num,
            Double_Num,
            Lae_5D_H_Num,
            Lae_5D_Hc_Num,
            Num_5D,
            GuJinJmq,
            CuiWei,
            Width,
            Height,
            MianJinWanGou,
            YaoJinPei,
            DiJinWanGou,
        }
        #region 属性
        /// <summary>
        /// Starts empty; the constructor overwrites it with the prompt text.
        /// </summary>
        private string _defaultTxt = "";
        private SetupTextBoxEnum _type = SetupTextBoxEnum.Num;
        /// <summary>
        /// Text captured when the box is entered. OnLeave compares against it to skip unchanged
        /// input and restores it when conversion returns empty.
        /// </summary>
        private string _txt = "";
        /// <summary>
        /// 文本类型
        /// </summary>
        [System.ComponentModel.DefaultValue(SetupTextBoxEnum.Num)]
        [DisplayName("文本类型")]
        [Category("Beam设置文本框")]
        public SetupTextBoxEnum InputType { get { return this._type; } set { this._type = value; } }
        /// <summary>
        /// 默认文本
        /// </summary>
        [Category("Beam设置文本框")]
        [DisplayName("默认文本")]
        public string DefaultTxt { get { return this._defaultTxt; } set { this._defaultTxt = value; } }
        /// <summary>
        /// 提示文本, 根据文本类型自动设置
        /// </summary>
        [Category("Beam设置文本框")]
        [DisplayName("提示文字")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public string TipTxt
        {
            // Builds the hint from an example literal, then OtherTip after a comma and CRLF, then
            // the range descriptions relevant to the type; every enum value has a case.
            get
            {
                var txt = "";
                switch (this._type)
                {
                    case SetupTextBoxEnum.Lae_5D_Num:
                        txt = $"示例:PAlae20+r5,PAlae5*d,PAlae1cd,PBlae2.5c,";
                        // The same OtherTip step repeats in each case; only its position relative
                        // to the range text differs.
                        if (!string.IsNullOrEmpty(this.OtherTip)) txt += ",\r\n" + this.OtherTip;
                        txt += this.GetLaeRang();
                        txt += this.GetD();//倍数范围
                        txt += this.GetRang();//数据范围
                        break;
                    case SetupTextBoxEnum.DiJinWanGou:
                        txt = $"示例:PAd40+d,PBd40,P1d15Wqrd";
                        if (!string.IsNullOrEmpty(this.OtherTip)) txt += ",\r\n" + this.OtherTip;
                        txt += this.GetLaeRang();
                        txt += this.GetD();//倍数范围
                        txt += this.GetRang();//数据范围
                        break;
                    case SetupTextBoxEnum.Lae_5D_Num_L:
                        txt = $"示例:PAlae20+r5L2.1,PAlae5Ld7,PAlae9d5L,PBlae1.2cL0.9,PLae5";
                        if (!string.IsNullOrEmpty(this.OtherTip)) txt += ",\r\n" + this.OtherTip;
                        txt += this.GetLaeRang();
                        txt += this.GetD();
                        txt += this.GetRang();
                        txt += this.GetLRang();
                        break;
                    case SetupTextBoxEnum.JiaLiJin:
                        txt = $"示例:TtlPj10.3LL1000,PAlae20+r5Ld5";
                        if (!string.IsNullOrEmpty(this.OtherTip)) txt += ",\r\n" + this.OtherTip;
                        txt += this.GetLaeRang();
                        txt += this.GetD();
                        txt += this.GetRang();
                        txt += ",负无穷表示为-inf,正无穷表示为inf";
                        break;
                    case SetupTextBoxEnum.MianJinWanGou:
                        txt = $"示例:PAd40+d,PBd40,P1d999WqrD,P2d999WqrD";
                        if (!string.IsNullOrEmpty(this.OtherTip)) txt += ",\r\n" + this.OtherTip;
                        txt += this.GetLaeRang();
                        txt += this.GetD();
                        txt += this.GetRang();
                        txt += this.GetHMiu("H");
                        break;
                    case SetupTextBoxEnum.Num:
                        // In this case the diameter range is joined to the example before
                        // OtherTip, while the other cases put OtherTip first.
                        txt = $"示例:10,+7" + this.GetRang();                         
                        if (!string.IsNullOrEmpty(this.OtherTip)) txt += ",\r\n" + this.OtherTip;  
                        break;
                    case SetupTextBoxEnum.Num_5D:
                        txt = $"示例:12,15d,1,0.5,0.3";
                        if (!string.IsNullOrEmpty(this.OtherTip)) txt += ",\r\n" + this.OtherTip;
                        txt += this.GetRang();
                        txt += this.GetD();
                        break;
                    case SetupTextBoxEnum.Double_Num:
                        txt = $"示例:8,2.5";
                        if (!string.IsNullOrEmpty(this.OtherTip)) txt += ",\r\n" + this.OtherTip;
                        txt += this.GetRang();
                        break;
                    case SetupTextBoxEnum.Lae_5D_H_Num:
                        txt = $"示例:PAh3,PBh6,P1h8WqrD,PAd10+d,PBlae5hc3";
                        if (!string.IsNullOrEmpty(this.OtherTip)) txt += ",\r\n" + this.OtherTip;
                        txt += this.GetLaeRang();
                        txt += this.GetD();
                        txt += this.GetRang();
                        txt += this.GetHMiu("H");
                        break;
                    case SetupTextBoxEnum.Lae_5D_Hc_Num:
                        txt = $"示例:PAhc3,PBhc6,P1hc8WqrD,PAd10+d,PBlae5h3";
                        if (!string.IsNullOrEmpty(this.OtherTip)) txt += ",\r\n" + this.OtherTip;
                        txt += this.GetLaeRang();
                        txt += this.GetD();
                        txt += this.GetRang();
                        txt += this.GetHMiu("H");
                        break;
                    case SetupTextBoxEnum.GuJinJmq:
                        txt = $"示例:PAc10Wqd,PAc5.5Wqd,PBc15LL1000";
                        if (!string.IsNullOrEmpty(this.OtherTip)) txt += ",\r\n" + this.OtherTip;
                        txt += this.GetRang();
                        txt += this.GetCRang();
                        txt += this.GetLRang();
                        break;
                    case SetupTextBoxEnum.CuiWei:
                        txt = $"示例:PAc10Wqd,R1,R15";
                        if (!string.IsNullOrEmpty(this.OtherTip)) txt += ",\r\n" + this.OtherTip;
                        txt += this.GetRang();
                        txt += this.GetCRang();
                        break;
                    case SetupTextBoxEnum.Width:
                        txt = $"W18,W23PW3";                        
                        if (!string.IsNullOrEmpty(this.OtherTip)) txt += ",\r\n" + this.OtherTip;
                        txt += this.GetRang();
                        txt += this.GetWRang();
                        break;
                    case SetupTextBoxEnum.Height:
                        txt = $"H12,PCdcd12h";
                        if (!string.IsNullOrEmpty(this.OtherTip)) txt += ",\r\n" + this.OtherTip;
                        txt += this.GetRang();
                        txt += this.GetHMiu();
                        break;
                    case SetupTextBoxEnum.YaoJinPei:
                        txt = $"TS1,YUC1";
                        if (!string.IsNullOrEmpty(this.OtherTip)) txt += ",\r\n" + this.OtherTip;
                        txt += this.GetD();
                        break;                       
                }
                // string.Format substitutes LineBreak for any {0} in the built text. An empty
                // result, reachable only for a value outside the enum, falls back to the box's
                // current Text.
                if (txt != "")
                    return string.Format(txt, LineBreak);
                else return this.Text;
            }
        }
        [DisplayName("额外提示文字")]
        [Category("Beam设置文本框")]
        public string OtherTip { get => this._otherTip; set => this._otherTip = value; }
        private string _otherTip;
        /// <summary>
        /// Builds the diameter range label from MinNum and MaxNum, where int.MinValue and
        /// int.MaxValue mean no bound. Example: MinNum 6 and MaxNum 40 give " 直径范围(6 &lt; x &lt;
        /// 40)"; both unset give "".
        /// </summary>
        string GetRang()
        {
            if (this.MinNum == int.MinValue && this.MaxNum == int.MaxValue)
                return "";
            else if (this.MinNum != int.MinValue && this.MaxNum == int.MaxValue)
            {
                return $" 直径范围( >= " + this.MinNum.ToString();
            }
            else if (this.MinNum == int.MinValue && this.MaxNum != int.MaxValue)
            {
                return $" 直径范围(<=" + this.MaxNum.ToString();
            }
            else
                return $" 直径范围(" + $"{this.MinNum} < x < {this.MaxNum}" + ")";
        }
        /// <summary>
        /// Same four-way pattern as GetRang, but for the DMinNum/DMaxNum multiple bounds used by
        /// ParseMultiple.
        /// </summary>
        string GetD()
        {
            if (this.DMinNum == int.MinValue && this.DMaxNum == int.MaxValue)
                return "";
            else if (this.DMinNum != int.MinValue && this.DMaxNum == int.MaxValue)
            {
                return $" 倍数范围( >= " + this.DMinNum.ToString();
            }
            else if (this.DMinNum == int.MinValue && this.DMaxNum != int.MaxValue)
            {
                return $" 倍数范围(<=" + this.DMaxNum.ToString();
            }
            else
                return $" 倍数范围(" + $"{this.DMinNum} < x < {this.DMaxNum}" + ")";
        }
        /// <summary>
        /// Same four-way pattern for the Lae bounds; these are doubles compared against the int
        /// sentinels.
        /// </summary>
        string GetLaeRang()
        {
            if (this.LaeMinNum == int.MinValue && this.LaeMaxNum == int.MaxValue)
                return "";
            else if (this.LaeMinNum != int.MinValue && this.LaeMaxNum == int.MaxValue)
            {
                return $" Lae范围( >= " + this.LaeMinNum.ToString();
            }
            else if (this.LaeMinNum == int.MinValue && this.LaeMaxNum != int.MaxValue)
            {
                return $" Lae范围(<=" + this.LaeMaxNum.ToString();
            }
            else
                return $" Lae范围(" + $"{this.LaeMinNum} < x < {this.LaeMaxNum}" + ")";
        }
        /// <summary>
        /// Same pattern over the HMiu bounds; name is only the label placed before "范围".
        /// </summary>
        string GetHMiu(string name = "H")
        {
            if (this.HMiuMinNum == int.MinValue && this.HMiuMaxNum == int.MaxValue)
                return "";
            else if (this.HMiuMinNum != int.MinValue && this.HMiuMaxNum == int.MaxValue)
            {
                return $" " + name + "范围( >= " + this.HMiuMinNum.ToString();
            }
            else if (this.HMiuMinNum == int.MinValue && this.HMiuMaxNum != int.MaxValue)
            {
                return $" " + name + "范围(<=" + this.HMiuMaxNum.ToString();
            }
            else
                return $" " + name + "范围(" + $"{this.HMiuMinNum} < x < {this.HMiuMaxNum}" + ")";
        }
        /// <summary>
        /// Reads the HMiu bounds, exactly like GetHMiu, but labels them W; used by the Width tip.
        /// </summary>
        string GetWRang()
        {
            if (this.HMiuMinNum == int.MinValue && this.HMiuMaxNum == int.MaxValue)
                return "";
            else if (this.HMiuMinNum != int.MinValue && this.HMiuMaxNum == int.MaxValue)
            {
                return $" W范围( >= " + this.HMiuMinNum.ToString();
            }
            else if (this.HMiuMinNum == int.MinValue && this.HMiuMaxNum != int.MaxValue)
            {
                return $" W范围(<=" + this.HMiuMaxNum.ToString();
            }
            else
                return $" W范围(" + $"{this.HMiuMinNum} < x < {this.HMiuMaxNum}" + ")";
        }
        /// <summary>
        /// Reads the HMiu bounds with the label C; used by the GuJinJmq and CuiWei tips.
        /// </summary>
        string GetCRang()
        {
            if (this.HMiuMinNum == int.MinValue && this.HMiuMaxNum == int.MaxValue)
                return "";
            else if (this.HMiuMinNum != int.MinValue && this.HMiuMaxNum == int.MaxValue)
            {
                return $" C范围( >= " + this.HMiuMinNum.ToString();
            }
            else if (this.HMiuMinNum == int.MinValue && this.HMiuMaxNum != int.MaxValue)
            {
                return $" C范围(<=" + this.HMiuMaxNum.ToString();
            }
            else
                return $" C范围(" + $"{this.HMiuMinNum} < x < {this.HMiuMaxNum}" + ")";
        }
        /// <summary>
        /// Two-way only: once either L bound is set, both are printed. Example: LMinNum 0 with
        /// LMaxNum at its default gives " L范围(0 &lt; x &lt; 2147483647)".
        /// </summary>
        string GetLRang()
        {
            if (this.LMinNum == int.MinValue && this.LMaxNum == int.MaxValue)
                return "";
            else
                return $" L范围(" + $"{this.LMinNum} < x < {this.LMaxNum}" + ")";
        }
        /// <summary>
        /// MaxNum/MinNum bound plain and signed numbers in ParseNumber, ParseDoubleNumber and both
        /// ParseDiameter variants, and feed GetRang. int.MaxValue/int.MinValue act as "unbounded".
        /// </summary>
        [DisplayName("最大值")]
        [Category("Beam设置文本框")]
        public int MaxNum { get { return this._range; } set { this._range = value; } }
        int _range = int.MaxValue;
        [DisplayName("最小值")]
        [Category("Beam设置文本框")]
        public int MinNum { get { return this._range2; } set { this._range2 = value; } }
        int _range2 = int.MinValue;

        /// <summary>
        /// Bounds for the number captured by ParseMultiple and the range shown by GetD; the same
        /// sentinels mean unbounded.
        /// </summary>
        [DisplayName("直径最大倍数")]
        [Category("Beam设置文本框")]
        public int DMaxNum { get { return this._dmax; } set { this._dmax = value; } }
        int _dmax = int.MaxValue;
        [DisplayName("直径最小倍数")]
        [Category("Beam设置文本框")]
        public int DMinNum { get { return this._dmin; } set { this._dmin = value; } }
        int _dmin = int.MinValue;

        /// <summary>
        /// Bounds on the Lae value in ParseLae. These are doubles defaulting to the double
        /// extremes, while the parser's guard compares them with the int extremes.
        /// </summary>
        [DisplayName("Lae最大倍数")]
        [Category("Beam设置文本框")]
        public double LaeMaxNum { get { return this._lae; } set { this._lae = value; } }
        double _lae = double.MaxValue;
        [DisplayName("Lae最小倍数")]
        [Category("Beam设置文本框")]
        public double LaeMinNum { get { return this._lae2; } set { this._lae2 = value; } }
        double _lae2 = double.MinValue;

        /// <summary>
        /// Shared bounds for ParseH, ParseHc, ParseWh and ParseHash, and for the H, W and C tip
        /// labels. Those parsers clamp without a sentinel check, which has no effect at the default
        /// extremes.
        /// </summary>
        [DisplayName("H[Hc]最大值")]
        [Category("Beam设置文本框")]
        public int HMiuMaxNum { get { return this._h; } set { this._h = value; } }
        int _h = int.MaxValue;
        [DisplayName("H[Hc]最小值")]
        [Category("Beam设置文本框")]
        public int HMiuMinNum { get { return this._h2; } set { this._h2 = value; } }
        int _h2 = int.MinValue;

        /// <summary>
        /// Doubles initialized from the int extremes. ParseW and ParseOneP clamp against them
        /// directly, while GetLRang checks for the int extremes.
        /// </summary>
        [DisplayName("L最大值")]
        [Category("Beam设置文本框")]
        public double LMaxNum { get { return this._l; } set { this._l = value; } }
        double _l = int.MaxValue;
        [DisplayName("L最小值")]
        [Category("Beam设置文本框")]
        public double LMinNum { get { return this._l2; } set { this._l2 = value; } }
        double _l2 = int.MinValue;

        public override string Text { get => base.Text; set => base.Text = value; }
        #endregion
        /// <summary>
        /// Sets the prompt default, centres the text and hooks Enter so the pre-edit text is saved
        /// before OnLeave can convert.
        /// </summary>
        public SetupTextBox()
        {           
            _defaultTxt = "请输入";
            // Assigns an empty ContextMenu, which replaces the default edit menu so right-click
            // shows nothing.
            this.ContextMenu = new System.Windows.Forms.ContextMenu();
            this.TextAlign = HorizontalAlignment.Center;
            this.Enter += new System.EventHandler(OnEnterSaveText);
        }
        /// <此处是进入文本时发送>
        private void OnEnterSaveText(object sender,EventArgs e)
        {
            this._txt = this.Text;////此处用上一次的结果对文本重置
            this.Focus();
        }
        /// <summary>
        /// Takes the leading number, strips a leading '+', and clamps it to MaxNum/MinNum unless
        /// they are at their sentinels. Example: with MaxNum 40, "+50" returns "40" and the text
        /// becomes the replacement.
        /// </summary>
        string ParseNumber(ref string text,string replacement = " ")
        {          
            var aa = NumberRegex.Match(text);
            // The first match is replaced before parsing, so the match is consumed from text even
            // when TryParse fails and "" is returned.
            text = NumberRegex.Replace(text, replacement, 1);
            double cc;
            if (!double.TryParse(aa.Value.TrimStart(new char[] {'+'}), out cc)) return "";//删除 + 没用处
            if (this.MaxNum != int.MaxValue && cc > this.MaxNum) cc = this.MaxNum;
            if (this.MinNum != int.MinValue  && cc < this.MinNum) cc = this.MinNum;
            return cc.ToString();
        }
        /// <summary>
        /// Same steps as ParseNumber, using DoubleNumberRegex, whose pattern is identical to
        /// NumberRegex.
        /// </summary>
        string ParseDoubleNumber(ref string text, string replacement = " ")
        {
            var aa = DoubleNumberRegex.Match(text);
            text = DoubleNumberRegex.Replace(text,replacement,1);
            double cc;
            if (!double.TryParse(aa.Value.TrimStart(new char[] { '+' }), out cc)) return "";
            if (this.MaxNum!=int.MaxValue&&cc > this.MaxNum) cc = this.MaxNum;
            if (this.MinNum != int.MinValue  && cc < this.MinNum) cc = this.MinNum;
            return cc.ToString();
        }
        /// <此处是对直径进行基础的判断,并进行限制>
        string ParseDiameterAbs(ref string text,string replacement = " ")
        {
            // Uses the whole match, including any leading '#', as the integer. On failure it
            // returns "" and leaves text unchanged, because the replacement happens only after a
            // successful parse.
            var baseq = SignedNumberRegex.Match(text);
            int required;
            if (!int.TryParse(baseq.Value, out required)) return "";
            // The sign comes from the unclamped value, and zero counts as "-".
            var bs = required > 0 ? "+" : "-";//判断正负
            // Clamps by magnitude but assigns the signed bound. Example: MaxNum 40 and "-50" give
            // required 40, sign "-", and the result "-40".
            if (System.Math.Abs(required) > MaxNum) required = this.MaxNum;
            if (System.Math.Abs(required) < MinNum) required = this.MinNum;
            text = SignedNumberRegex.Replace(text, replacement, 1);//text在运行完毕后都是去除完毕的正则格式
            return bs + System.Math.Abs(required).ToString();//最后再返回
        }
        /// <summary>
        /// Returns the clamped Lae value followed by "Lr", or just "r" when the value group is
        /// empty. Example: a captured 20 with LaeMaxNum 15 gives "15Lr".
        /// </summary>
        string ParseLae(ref string text,string replacement = " ")
        {
            var baseq = LaeRegex.Match(text);
            text = LaeRegex.Replace(text, replacement, 1);
            var reqInt = baseq.Groups["value"].Value;
            if (this.LaeMaxNum != 2147483647 && !string.IsNullOrEmpty(reqInt))
            {
                if (double.Parse(reqInt) > this.LaeMaxNum ) reqInt = this.LaeMaxNum.ToString();
            }

            if (this.LaeMinNum != -2147483648 && !string.IsNullOrEmpty(reqInt))
            {
                if (double.Parse(reqInt) < this.LaeMinNum) reqInt = this.LaeMinNum.ToString();
            }
            return (!string.IsNullOrWhiteSpace(reqInt) ? reqInt + "L" : "")+"r";
        }
        /// <summary>
        /// Clamps the captured multiple to DMinNum/DMaxNum and returns it followed by "d" twice.
        /// Example: "PA5" with DMaxNum 3 gives "3dd"; an empty value gives "d".
        /// </summary>
        string ParseMultiple(ref string text,string replacement = " ")
        {
            var baseq = MultipleRegex.Match(text);
            var reqInt = baseq.Groups["value"].Value;
            if ( this.DMaxNum != int.MaxValue && !string.IsNullOrEmpty(reqInt))
            {
                if (double.Parse(reqInt) > this.DMaxNum ) reqInt = this.DMaxNum.ToString();
            }

            if ( this.DMinNum != int.MinValue && !string.IsNullOrEmpty(reqInt))
            {
                if (double.Parse(reqInt) < this.DMinNum) reqInt = this.DMinNum.ToString();
            }
            text = MultipleRegex.Replace(text,replacement,1);
            return (!string.IsNullOrWhiteSpace(reqInt) ? reqInt + "d" : "")+"d";
        }
        /// <summary>
        /// Starts from "h" and, when the AH marker matched, appends the sign and the clamped value
        /// unless that value is 0. Example: "PAH+12" with no bounds gives "h+12"; with HMiuMaxNum
        /// 10 it gives "h+10".
        /// </summary>
        string ParseH(ref string text,string replacement = " ")
        {
            var baseq = HRegex.Match(text);
            string bs = "h";
            // Numeric indices rely on .NET numbering unnamed groups first: 1 is the inner decimal
            // group, 2 is mi, 3 is pre and 4 is value. Adding an unnamed group to HRegex would
            // shift them.
            if (baseq.Groups[2].Value != "")
            {
                double ww;
                // A failed TryParse leaves ww at 0, so only "h" is returned.
                double.TryParse(baseq.Groups[4].Value, out ww);
                if (ww > this.HMiuMaxNum) ww = this.HMiuMaxNum;
                if (ww < this.HMiuMinNum) ww = this.HMiuMinNum;
                if (ww != 0) bs += baseq.Groups[3].Value + ww.ToString();
            }
            text = HRegex.Replace(text, replacement, 1);
            return bs;
        }
        /// <summary>
        /// Same as ParseH over HcRegex (marker AHC), with identical group indices.
        /// </summary>
        string ParseHc(ref string text,string replacement = " ")
        {
            var baseq = HcRegex.Match(text);
            string bs = "h";
            if (baseq.Groups[2].Value != "")
            {
                double ww;
                double.TryParse(baseq.Groups[4].Value, out ww);
                if (ww > this.HMiuMaxNum) ww = this.HMiuMaxNum;
                if (ww < this.HMiuMinNum) ww = this.HMiuMinNum;
                if (ww != 0) bs += baseq.Groups[3].Value + ww.ToString();
            }
            text = HcRegex.Replace(text, replacement, 1);
            return bs;
        }
        /// <summary>
        /// Reads groups from WhRegex with the same index layout as ParseH, but removes the match
        /// with HRegex.Replace.
        /// </summary>
        string ParseWh(ref string text,string replacement = " ")
        {
            var baseq = WhRegex.Match(text);
            string bs = "h";
            if (baseq.Groups[2].Value != "")
            {
                double ww;
                double.TryParse(baseq.Groups[4].Value, out ww);
                if (ww > this.HMiuMaxNum) ww = this.HMiuMaxNum;
                if (ww < this.HMiuMinNum) ww = this.HMiuMinNum;
                if (ww != 0) bs += baseq.Groups[3].Value + ww.ToString();
            }
            text = HRegex.Replace(text, replacement, 1);
            return bs;
        }
        /// <summary>
        /// Returns "Wqrd" and, when the W marker matched, "+value" clamped to LMinNum/LMaxNum
        /// unless it is 0. Example: "W5" gives "Wqrd+5".
        /// </summary>
        string ParseW(ref string text,string replacement = " ")
        {        
            var match = WRegex.Match(text);
            string bs = "Wqrd";
            if (match.Groups["mi"].Value != "")
            {
                // double.Parse runs on the value group even when that group is empty.
                var d = double.Parse(match.Groups["value"].Value);
                if (d < LMinNum) d = LMinNum;
                if (d > LMaxNum) d = LMaxNum;
                bs += d != 0 ? "+" + (d).ToString():"" ;
            }
            text = WRegex.Replace(text, replacement, 1);
            return bs;
        }
        /// <summary>
        /// Returns the clamped L value placed before "Wqrd", or just "Wqrd" without a value.
        /// Example: "1P3" gives "3Wqrd".
        /// </summary>
        string ParseOneP(ref string text,string replacement = " ")
        {           
            var match = OnePRegex.Match(text);
            string WaiJing = "Wqrd";
            if (match.Groups["value"].Value != "")
            {
                var d = double.Parse(match.Groups["value"].Value);
                if (d < LMinNum) d = LMinNum;
                if (d > LMaxNum) d = LMaxNum;
                WaiJing = d.ToString() + "Wqrd";
            }
            text = OnePRegex.Replace(text, replacement, 1);
            return WaiJing;
        }
        /// <summary>
        /// Unlike ParseDiameterAbs, this uses int.Parse and clamps the signed value itself.
        /// Example: MinNum 10 and "-5" give reqInt 10 with sign "-", so the result is "-10".
        /// </summary>
        string ParseDiameter(ref string text,string replacement = " ")
        {          
            var baseq = SignedNumberRegex.Match(text);
            var reqInt = int.Parse(baseq.Value);
            var bs = reqInt > 0 ? "+" : "-";
            if (reqInt > MaxNum) reqInt = this.MaxNum;
            if (reqInt < MinNum) reqInt = this.MinNum;               
            text = SignedNumberRegex.Replace(text, replacement, 1);
            return bs + System.Math.Abs(reqInt).ToString();
        }
        /// <summary>
        /// "#15" gives "15Cd", clamped to the HMiu bounds. A bare "#" returns "Cd999" and leaves
        /// text unchanged.
        /// </summary>
        string ParseHash(ref string text,string replacement = " ")
        {          
            var match = HashRegex.Match(text);
            string req = match.Groups["v"].Value;
            if (string.IsNullOrEmpty(req)) return "Cd999";
            double reqInt = double.Parse(req);
            if (reqInt > this.HMiuMaxNum ) reqInt = this.HMiuMaxNum;
            if (reqInt < this.HMiuMinNum ) reqInt = this.HMiuMinNum;           
            text = HashRegex.Replace(text, replacement, 1);
            return reqInt.ToString()+ "Cd";
        }
        /// <summary>
        /// Scans the placeholder text: each 'P' opens a slot, and the following character picks
        /// argument A through E, which is appended with the separator if not blank. Example: "PAPB"
        /// with A "5", B "-3" and separator "+" gives "5+-3+", which becomes "5-3".
        /// </summary>
        static string Compose(string text, string separator,string A,string B,string C,string D="",string E="")
        {
            string s = "";
            bool IsO = false;
            for (int i = 0; i < text.Length; i++)
            {
                // The character after 'P' is consumed even if it is not A–E, so placeholders such
                // as "Pc" contribute nothing.
                if (!IsO && text[i] == 'P') { IsO = true; continue; }
                if (IsO)
                {
                    if (text[i] == 'A' && !string.IsNullOrWhiteSpace(A)) s +=A+separator;
                    else if (text[i] == 'B' && !string.IsNullOrWhiteSpace(B)) s += B + separator;
                    else if (text[i] == 'C' && !string.IsNullOrWhiteSpace(C)) s += C + separator;
                    else if (text[i] == 'D' && !string.IsNullOrWhiteSpace(D)) s += D + separator;
                    else if (text[i] == 'E' && !string.IsNullOrWhiteSpace(E)) s += E + separator;
                    IsO = false;
                }
            }
            // Trailing commas are trimmed first, then sign pairs collapse to one sign, then
            // trailing '+' signs are removed.
            return s.TrimEnd(',').Replace("++", "+").Replace("+-","-").Replace("--","-").Replace("-+","-").Replace("--","-").TrimEnd('+');
        }    
        /// <主函数用于转换数据>
        string ConvertText(string text)
        {          
            // The lambda captures text, so each ref call rewrites the same variable that later
            // code and Compose read. The order Lae, multiple, number, signed number sets which
            // form wins.
            Func<string, string> takeFirst = weiZhi =>
            {
                if (LaeRegex.IsMatch(text)) return ParseLae(ref text, weiZhi);
                else if (MultipleRegex.IsMatch(text)) return ParseMultiple(ref text, weiZhi);
                else if (NumberRegex.IsMatch(text)) return ParseNumber(ref text, weiZhi);
                else if (SignedNumberRegex.IsMatch(text)) return ParseDiameterAbs(ref text, weiZhi);
                else return null;
            };
            #region 变量
            string ico;
            #endregion
            // Every case either returns directly or breaks to the final "", which OnLeave treats
            // as "restore the previous text".
            switch (this._type)
            {
                // Order matters: each parse sees text already rewritten by earlier ones, and the
                // placeholders it inserts decide where Compose places each piece.
                case SetupTextBoxEnum.Lae_5D_Num_L:
                    {
                        string PAEq = null;
                        if(LaeRegex.IsMatch(text))  PAEq = ParseLae(ref text,"PAlae");
                        string ddLeq = null;
                        if (OnePRegex.IsMatch(text)) ddLeq = ParseOneP(ref text, "P1P");
                        string R = null;
                        if (MultipleRegex.IsMatch(text)) R = ParseMultiple(ref text,"PA");
                        string r = null;
                        if (NumberRegex.IsMatch(text)) r = ParseNumber(ref text, "Pc");
                        string A = null;
                        if (SignedNumberRegex.IsMatch(text)) A = ParseDiameterAbs(ref text, "Pc");
                        ico = Compose(text, "", PAEq, R, ddLeq, A, r); 
                        if (ico != "") return ico;
                        break;
                    }
                case SetupTextBoxEnum.GuJinJmq:
                    {
                        #region             
                        string A = "";
                        if (SignedNumberRegex.IsMatch(text)) A = ParseDiameter(ref text, "Pc");
                        string B = "";
                        // Hash input takes precedence over a W entry, which takes precedence over
                        // a plain number.
                        if (HashRegex.IsMatch(text)) B = ParseHash(ref text, "Pc");
                        else if (WRegex.IsMatch(text)) B = ParseW(ref text, "P1R");
                        else if (NumberRegex.IsMatch(text)) B = ParseNumber(ref text, "Pc");  
                        ico = Compose(text, "", A, B, "");
                        if (ico != "") return ico;
                        #endregion
                        break;
                    }
                case SetupTextBoxEnum.Num:
                    // Example: with MaxNum 40, "+50" becomes "40".
                    if (NumberRegex.IsMatch(text)) return ParseNumber(ref text, "l");
                    break;
                case SetupTextBoxEnum.Double_Num:
                    // A second number is parsed only if the remainder still yields a non-empty
                    // match; the two are joined with a comma.
                    if (DoubleNumberRegex.IsMatch(text))
                    {
                        string rr = ParseDoubleNumber(ref text, "");
                        if (DoubleNumberRegex.Match(text).Value != "") rr += "," + ParseDoubleNumber(ref text, "g");
                        return rr;                      
                    }
                    break;
                case SetupTextBoxEnum.DiJinWanGou:
                    {
                        // A bare "dj", ignoring case and surrounding spaces, short-circuits to
                        // "DJ".
                        if (text.ToLower().Trim() == "dj") return "DJ";
                        string Wqrd = takeFirst("PB");
                        string b = SignedNumberRegex.IsMatch(text) ? ParseDiameterAbs(ref text, "PA") : null;
                        // The signed diameter fills slot A and the takeFirst result fills slot B.
                        ico = Compose(text, "", b, Wqrd, "");
                        if (ico != "") return ico;
                        break;           
                    }
                case SetupTextBoxEnum.Lae_5D_Num:
                    {
                        // Trace for "12": NumberRegex consumes "12" and leaves "PA". The signed
                        // parse of "PA" fails, so R is "". Compose then yields "12".
                        string PAEq = takeFirst("PA");
                        string R = SignedNumberRegex.IsMatch(text) ? ParseDiameterAbs(ref text, "PB") : null;
                        ico = Compose(text, "", PAEq, R, "");
                        // A leading minus from a negative diameter is dropped here.
                        if (ico != "") return ico.TrimStart('-');
                        break;
                    }
                case SetupTextBoxEnum.Num_5D:
                    if (MultipleRegex.IsMatch(text)) return ParseMultiple(ref text, "");
                    else if (NumberRegex.IsMatch(text)) return ParseNumber(ref text,"Pc");
                    break;
                case SetupTextBoxEnum.JiaLiJin:
                    {
                        var re1 = new Regex(@"tt?|TT?|inf|-inf");
                        // The pattern is unanchored, so the first t/T or inf token anywhere in the
                        // input is returned as is.
                        if (re1.IsMatch(text)) return re1.Match(text).Value;
                        string R = takeFirst("PA");
                        string r2 = takeFirst("PB");
                        // Joins the two takeFirst pieces with "+", and Compose collapses any
                        // doubled signs.
                        ico = Compose(text, "+", R, r2, "");
                        if (ico != "") return ico;
                        break;
                    }
                case SetupTextBoxEnum.Lae_5D_H_Num:
                    {
                        string A = HRegex.IsMatch(text) ? ParseH(ref text, "H[Hc]") : null;
                        string AA = LaeRegex.IsMatch(text)? ParseLae(ref text, "PAlae"): null;
                        string B = MultipleRegex.IsMatch(text) ? ParseMultiple(ref text, "PA"): null;
                        string C = SignedNumberRegex.IsMatch(text) ? ParseDiameter(ref text, "Pc"):null;
                        string D = NumberRegex.IsMatch(text)? ParseNumber(ref text, "Pc"):null;
                        // Slot order is Lae, multiple, H, signed diameter, then plain number.
                        ico = Compose(text, "", AA, B,A, C,D);
                        if (ico != "") return ico;
                        break;
                    }
                case SetupTextBoxEnum.Lae_5D_Hc_Num:
                    {                      
                        // Unlike the H variant, the plain number is tried before the signed
                        // diameter.
                        string R = HcRegex.IsMatch(text) ? ParseHc(ref text, "H[hc]") : null;
                        string AA = LaeRegex.IsMatch(text) ? ParseLae(ref text, "PAlae") : null;
                        string B = MultipleRegex.IsMatch(text) ? ParseMultiple(ref text, "PA") : null;
                        string D = NumberRegex.IsMatch(text) ? ParseNumber(ref text, "Pc") : null;
                        string C = SignedNumberRegex.IsMatch(text) ? ParseDiameterAbs(ref text, "Pc") : null;
                        ico = Compose(text, "", AA, B, R, C, D);
                        if (ico != "") return ico;
                        break;
                    }
                case SetupTextBoxEnum.MianJinWanGou:
                    {
                        // Shortcuts come first: "mj" returns "MJ", any inf token returns
                        // "InfCd999", and inputs made only of the listed d forms return "Cd999+d".
                        if (text.ToLower().Trim() == "mj") return "MJ";
                        var re = new Regex(@"inf|-inf",RegexOptions.IgnoreCase);
                        if(re.IsMatch(text)) return "InfCd999";
                        re = new Regex(@"^(d+\+d|d|d999|d+999)$", RegexOptions.IgnoreCase);
                        if (re.IsMatch(text)) return "Cd999+d";               
                        string AA = LaeRegex.IsMatch(text) ? ParseLae(ref text, "PAlae") : null;
                        string R = HRegex.IsMatch(text) ? ParseH(ref text, "H[Hc]") : null;
                        string B = MultipleRegex.IsMatch(text) ? ParseMultiple(ref text, "PA") : null;                     
                        string D = NumberRegex.IsMatch(text) ? ParseNumber(ref text, "Pc") : null;
                        string C = SignedNumberRegex.IsMatch(text) ? ParseDiameterAbs(ref text, "Pc") : null;
                        // When no signed diameter was parsed, any remaining d in the text returns
                        // "Cd999+d".
                        if (C ==null) {
                            re = new Regex(@"d|d+d|d+d+d", RegexOptions.IgnoreCase);
                            if (re.IsMatch(text)) return "Cd999+d";//d+d和d+d+d一样
                        }
                        // Signed diameter takes slot A here, ahead of Lae, H, multiple and number.
                        ico = Compose(text, "", C, AA, R, B, D);
                        if (ico != "") return ico.TrimEnd('+');//以消除最后+号的情况:PAd20+d
                        break;
                    }
                case SetupTextBoxEnum.CuiWei:
                    {
                        var re = new Regex(@"inf|-inf", RegexOptions.IgnoreCase);
                        // Any inf token returns the typed text unchanged.
                        if (re.IsMatch(text)) return text;
                        string A = NumberRegex.IsMatch(text) ? ParseNumber(ref text, "Cc") : null;
                        return A;
                    }
                case SetupTextBoxEnum.Height:
                    if (HRegex.IsMatch(text)) return ParseH(ref text, "");
                    else if (NumberRegex.IsMatch(text)) return ParseNumber(ref text,"Ch");
                    break;
                case SetupTextBoxEnum.Width:
                    if (WhRegex.IsMatch(text)) return ParseWh(ref text, "");
                    else if (NumberRegex.IsMatch(text)) return ParseNumber(ref text, "Cw");
                    break;
                case SetupTextBoxEnum.YaoJinPei:
                    {
                        var re = new Regex(@"^(PT(\d+|\*))", RegexOptions.IgnoreCase);
                        // Input not starting with PT followed by digits or '*' returns "", which
                        // OnLeave keeps for this type only.
                        if (!re.IsMatch(text)) return "";
                        var m = re.Match(text);
                        var b = int.Parse(m.Groups["value"].Value);
                        if (this.DMaxNum != int.MaxValue && b > this.MaxNum) b = this.DMaxNum;
                        if (this.DMinNum != int.MinValue && b < this.MinNum) b = this.DMinNum;//输入范围
                        return m.Groups["S"].Value.ToUpper() + b.ToString();//返回[YU|C]数字
                    }        
                default: return "";
            }
            return "";
        }
        protected override void OnLeave(EventArgs e)
        {
            // Trimming happens before the comparison, so whitespace-only edits of unchanged text
            // are not converted.
            this.Text =this.Text.Trim();
            if (this.Text != this._txt) 
            {
                string ss = ConvertText(this.Text);
                // An empty conversion restores the text saved on Enter, except for YaoJinPei,
                // where an empty result clears the box.
                if (string.IsNullOrEmpty(ss)&&!(this._type== SetupTextBoxEnum.YaoJinPei))
                    ss = this._txt;
                this.Text = ss;
            }
            base.OnLeave(e);
        }
    #region   正则文本
        /// <summary>
        /// Argument passed to string.Format in TipTxt.
        /// </summary>
        private static readonly string LineBreak = "\r\n";
        /// <summary>
        /// An optional '#' followed by an optionally negative number. The unescaped dot matches any
        /// single character, so this can match non-numeric leading text.
        /// </summary>
        static readonly Regex SignedNumberRegex = new Regex(@"^#?(?<value>-?[0-9]{0,}(.[0-9]{0,})?)");
        /// <summary>
        /// Every part is optional, so it matches at the start of any string, including as an empty
        /// match; the dot accepts any one character.
        /// </summary>
        static readonly Regex NumberRegex = new Regex(@"^(\+?[0-9]{0,}(.[0-9]{0,})?)");
        static readonly Regex DoubleNumberRegex = new Regex(@"^(\+?[0-9]{0,}(.[0-9]{0,})?)");
        /// <summary>
        /// "PA" and a number captured as value, followed by the MarkedText.Exp pattern.
        /// </summary>
        static readonly Regex LaeRegex = new Regex(@"^PA(?<value>[0-9]{1,}(.[0-9]{0,})?)" + MarkedText.Exp, RegexOptions.IgnoreCase);
        static readonly Regex MultipleRegex = new Regex(@"^PA(?<value>[0-9]{1,}(.[0-9]{0,})?)(?<Type>[D|d|c|C]?)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Optional P, then AH, a sign, a value and a type letter; ParseH reads these groups by
        /// index.
        /// </summary>
        static readonly Regex HRegex = new Regex(@"^P?(?<mi>AH)(?<pre>[+|-]?)(?<value>[0-9]{0,}(.[0-9]{0,})?)(?<Type>[d|c|D|C]?)", RegexOptions.IgnoreCase);
        static readonly Regex HcRegex = new Regex(@"^P?(?<mi>AHC)(?<pre>[+|-]?)(?<value>[0-9]{0,}(.[0-9]{0,})?)(?<Type>[d|c|D|C]?)", RegexOptions.IgnoreCase);
        static readonly Regex WhRegex = new Regex(@"^P?(?<mi>WH)(?<pre>[+|-]?)(?<value>[0-9]{0,}(.[0-9]{0,})?)(?<Type>[d|c|D|C]?)", RegexOptions.IgnoreCase);
        /// <summary>
        /// The negative lookahead stops a C right after the number, and Type is always empty.
        /// </summary>
        static readonly Regex WRegex = new Regex(@"^P?(?<mi>W)(?<pre>[+|-]?)(?<value>[0-9]{0,}(.[0-9]{0,})?)(?!C)(?<Type>)", RegexOptions.IgnoreCase);
        static readonly Regex OnePRegex = new Regex(@"^P?(?<mi>1P)(?<pre>[+|-]?)(?<value>[0-9]{0,}(.[0-9]{0,})?)(?!C)(?<Type>)", RegexOptions.IgnoreCase);
        /// <summary>
        /// '#', an optional sign and a number captured as v; v can be empty.
        /// </summary>
        static readonly Regex HashRegex = new Regex(@"^(#)(?<pre>[+|-]?)(?<v>[0-9]{0,}(.[0-9]{0,})?)", RegexOptions.IgnoreCase);
        #endregion
    }
}
