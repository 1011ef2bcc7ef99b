/*
 * A TextBox that cleans up what the user typed when focus leaves it, according to the selected
 * SetupEnum input type. When the box is entered it remembers the current text. On leave it trims
 * the text and, if it changed, runs ConvertText, which uses regex helpers to pull out a label, a
 * clamped integer or runs of capitals and digits. An empty result puts the remembered text back.
 * TipTxt builds a help string for the same input type.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using Snowe;
using System.Text.RegularExpressions;
using System;
using System.ComponentModel;

namespace GalriLio
{

    /// <summary> 设置TEXT
    /// 
    /// </summary>
    public class SetupText : TextBox
    {

        static readonly String Timing = "";
        private SetupEnum inputType;//类型
        /// <summary>
        /// int.MaxValue and int.MinValue are the defaults and mean "no bound" to Tip and
        /// FindNumber.
        /// </summary>
        int maxNum;
        int minNum;

        string defaultTxt;
        /// <summary>
        /// Text as it was when the box last received Enter; OnLeave compares against it and falls
        /// back to it.
        /// </summary>
        string oldTxt = "";

        private String otherTip;
        public SetupText() : base()
        {
            inputType = SetupEnum.Lae;
            maxNum = int.MaxValue;
            minNum = int.MinValue;
            defaultTxt = "自定义路径";
            // Assigns an empty ContextMenu in place of the TextBox's built-in one.
            this.ContextMenu = new ContextMenu();
            this.TextAlign = HorizontalAlignment.Center;
            this.Enter += (a, b) =>
            {
                oldTxt = Text;
                this.Focus();
            };
            this.Text = DefaultTxt;
        }


        #region 属性

        [DisplayName("文本类型"), Category("设置文本框")]
        public SetupEnum InputType { get => inputType; set => inputType = value; }

        [DisplayName("最大值"), Category("设置文本框")]
        public int MaxNum { get => maxNum; set => maxNum = value; }

        [DisplayName("最小值"), Category("设置文本框")]
        public int MinNum { get => minNum; set => minNum = value; }

        [DisplayName("默认文本"), Category("设置文本框")]
        public string DefaultTxt { get => defaultTxt; set => defaultTxt = value; }

        [DisplayName("额外提示文字"), Category("设置文本框")]
        public string OtherTip { get => otherTip; set => otherTip = value; }

        [DisplayName("提示文字"), Category("设置文本框"), Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public string TipTxt
        {
            // Each input type gets its own description. Every type except JieTou appends the range
            // text from Tip, then OtherTip when it is set. An input type that matches no case
            // leaves r empty, so the current Text is returned instead.
            get
            {
                string r = "";
                switch (InputType)
                {
                    case SetupEnum.Lae:
                        r = "路径标签仅支持大写英文，数字，字符.,%*:#&{{}}$!@/ ~_-为输入起点，按条件识别标签：\r\n" + Tip();
                        if (!string.IsNullOrEmpty(OtherTip))
                            r += "\r\n" + OtherTip;
                        break;
                    case SetupEnum.LaF:
                        r = "大写英文仅支持输入从A开始的26个大写英文字母\r\n" + Tip();
                        if (!string.IsNullOrEmpty(OtherTip))
                            r += "\r\n" + OtherTip;
                        break;
                    case SetupEnum.BHC:
                        r = "为保持标签前缀一致性必须要有前缀，截取前缀后仅支持大写英文，数字，字符.,%*:#&{{}}$!@/ ~_-为输入起点，按条件识别标签：\r\n" + Tip();
                        if (!string.IsNullOrEmpty(OtherTip))
                            r += "\r\n" + OtherTip;
                        break;
                    case SetupEnum.Num:
                        r = "数字仅支持整数，按条件识别数字\r\n" + Tip();
                        if (!string.IsNullOrEmpty(OtherTip))
                            r += "\r\n" + OtherTip;
                        break;
                    case SetupEnum.JieTou:
                        r = "只支持大写英文，数字及特殊字符不能被正确识别，输入从大写英文+13数字开始，示例：AS(0023)";
                        if (!string.IsNullOrEmpty(OtherTip))
                            r += "\r\n" + OtherTip;
                        break;
                }
                if (r != "")
                    return string.Format(r, Timing);
                else
                    return Text;
            }
        }
        private string Tip()
        {
            // A MinNum still at its int.MinValue default means no range is described, even when
            // MaxNum is set.
            if (MinNum == int.MinValue)
                return "";
            return string.Format("数字必须要大于{0}小于{1}", MinNum, MaxNum);
        }
        #endregion

        protected override void OnLeave(EventArgs e)
        {
            // Trimming happens first, so text that differs from oldTxt only by outer spaces is
            // left unconverted.
            Text = Text.Trim();
            if (Text != oldTxt)
            {
                var mtxt = ConvertText(Text);
                // A null or empty conversion restores the text from Enter instead of leaving the
                // box blank.
                if (string.IsNullOrEmpty(mtxt))
                    mtxt = oldTxt;
                Text = mtxt;
            }
            base.OnLeave(e);
        }
        private string ConvertText(string txt)
        {
            string r=null;
            switch (inputType)
            {
                case SetupEnum.Lae:
                    r = FindLabel(txt);
                    if (r == null || r == "")
                    {
                        r = "大标签";
                    }
                    if (r == null)
                        r = FindNumberQ(txt);
                    if (r == null)
                        r = FindNumber(ref txt);
                    break;
                case SetupEnum.LaF:
                    r = FindLetters(txt);
                    if (r == null || r == "")
                    {
                        r = "大标签";
                    }
                    if (r == null)
                        r = FindNumberQ(txt);
                    if (r == null)
                        r = FindNumber(ref txt);
                    break;
                // The first call passes a non-null second argument, so it also removes the first
                // digit run from txt. The second call then reads the next run. With no bounds set,
                // "A12B34" gives labTxt "12", txt becomes "AB34", idTxt "34" and the result "12
                // 34". No digits at all yields null.
                case SetupEnum.BHC:
                    string labTxt = FindNumber(ref txt, ":!@");
                    string idTxt = null;
                    if (labTxt != null)
                        idTxt = FindNumber(ref txt);
                    if (labTxt != null)
                    {
                        r = labTxt;
                        if (idTxt != null)
                            r += " " + idTxt;
                    }

                    break;
                case SetupEnum.Num:
                    r = FindNumber(ref txt);
                    break;
                case SetupEnum.JieTou:
                    r = FindUpperNumber(txt);
                    break;
            }
            return r;
        }


        /// <summary> 提取大文字
        /// </summary>
        /// <returns></returns>
        internal static string FindLetters(string a)
        {
            Regex rule = new Regex(@"\p{Lu}", RegexOptions.IgnoreCase);
            Match match = rule.Match(a);
            if (match.Success == false)
                return null;
            return match.Value;
        }

        /// <summary> 
        /// 提取标签
        /// </summary>
        /// <returns></returns>
        private string FindLabel(string a)
        {
            // Takes the first run of three or more characters that are uppercase letters, digits,
            // punctuation, symbols or whitespace.
            Regex rule = new Regex(@"[\p{Lu}\p{N}\p{P}\p{S}\s]{3,}", RegexOptions.IgnoreCase);
            Match match = rule.Match(a);
            if (match.Success == false)
                return null;
            return match.Value;
        }


        /// <summary> 转换数字+Q
        /// </summary>
        private string FindNumberQ(string txt)
        {
            // Greedy match from the first character up to the last Q on the same line; with
            // IgnoreCase, q also ends a match.
            Regex rule = new Regex(@".+Q", RegexOptions.IgnoreCase);
            Match match = rule.Match(txt);
            if (match.Success == false)
                return null;
            return match.Value;
        }

        /// <summary> 截取数字 0
        /// </summary>
        private string FindNumber(ref string txt, string r = null)
        {
            Regex rule = new Regex(@"\d{1,}");
            Match match = rule.Match(txt);
            if (match.Success == false)
                return null;
            if (r != null)
                txt = rule.Replace(txt, "", 1);
            int num;
            // A digit run too large for int fails TryParse and becomes MaxNum. For example,
            // "99999999999" becomes int.MaxValue when no maximum is set.
            if (!int.TryParse(match.Value, out num))
                num = MaxNum;
            // Each bound is applied only when it is not at its default. With MinNum 1 and MaxNum
            // 10, "ab25" parses to 25 and is clamped to "10".
            if (MinNum != int.MinValue && num < MinNum)
                num = MinNum;
            if (MaxNum != int.MaxValue && num > MaxNum)
                num = MaxNum;
            return num + "";
        }

        /// <summary> 截取大写数字 1
        /// </summary>
        private string FindUpperNumber(string txt)
        {
            Regex rule = new Regex(@"[\p{Lu}\p{N}]{1,}");
            string labTxt = null;
            // Each pass appends the first run of uppercase letters or digits, separated by a
            // space, then removes that run so the loop moves on. "AS(0023)" becomes "AS 0023", and
            // input with no such run returns null.
            while (rule.IsMatch(txt))
            {
                Match match = rule.Match(txt);
                labTxt += (labTxt != null ? " " : "") + match.Value;
                txt = rule.Replace(txt, "", 1);
            }
            return labTxt;
        }
    }
}
