using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace CADDraw.Attributes
{
    // Choices of the property-grid settings. Only the members the code names are known; the grid
    // lists these.

    /// <summary>盖筋边部规则: how an edge top bar is dimensioned.</summary>
    public enum BBGZ_GJ { 标注到支座边 }

    /// <summary>盖筋中部规则: how a middle top bar is dimensioned.</summary>
    public enum ZBGZ_GJ { 标注到支座边 }

    /// <summary>原配筋标注: what happens to the picked original label.</summary>
    public enum YPJBZ_GJ { }

    /// <summary>分布筋显示方式.</summary>
    public enum XSFS_FBJ { 文字框 }

    /// <summary>加腋板底筋锚固: anchor the haunch bottom bars like the slab bottom or top bars.</summary>
    public enum DJMG_JYB { 按板底筋, 按板顶筋 }

    /// <summary>合并加腋筋.</summary>
    public enum HBXS_JYB { }

    /// <summary>立筋显示选项.</summary>
    public enum LJ_XSXX { 只显示配筋 }

    /// <summary>绘制排布图.</summary>
    public enum PBTXX { }

    /// <summary>
    /// Base of the text settings of the property grid: the typed text is cleaned (full-width
    /// characters to half-width, spaces trimmed) and must match the setting's format, otherwise
    /// the grid rejects it with the format in the message. An empty text is kept (setting off).
    /// </summary>
    public abstract class FormatStrConverter : StringConverter
    {
        protected abstract string Pattern { get; }

        protected abstract string Format { get; }

        protected virtual string Clean(string text) => text;

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            text = Clean(HalfWidth(text).Trim());
            if (text != "" && !Regex.IsMatch(text, Pattern))
            {
                throw new FormatException("格式：" + Format);
            }
            return text;
        }

        /// <summary>Full-width ASCII forms (Ｃ８＠２００) and the ideographic space to their ASCII form.</summary>
        public static string HalfWidth(string text)
        {
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (c >= '\uFF01' && c <= '\uFF5E') sb.Append((char)(c - 0xFEE0));
                else if (c == '\u3000') sb.Append(' ');
                else sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A length formula: numbers, the named variables and n*d or nd (times the bar diameter), joined by
        /// + - * /; a leading sign is allowed.
        /// </summary>
        protected static string Formula(string variables) =>
            @"^[+-]?" + Term(variables) + @"([+\-*/]" + Term(variables) + ")*$";

        private static string Term(string variables) => @"(\d+(\.\d+)?(\*?d)?|d" + (variables == "" ? "" : "|[" + variables + "]") + ")";
    }

    /// <summary>
    /// 规格间距: one or more bar specs such as C8@200, C8/10@200 or a count and size (5C8), separated
    /// by spaces or commas.
    /// </summary>
    public class JBStrConverter : FormatStrConverter
    {
        protected override string Pattern => @"^\d*[A-Z]\d+(/\d+)?(@\d+)?([ ,]\d*[A-Z]\d+(/\d+)?(@\d+)?)*$";

        protected override string Format => "C8@200;C8/10@200;C8@200 C10@200;5C8";

        protected override string Clean(string text) => Regex.Replace(text.ToUpper(), " +", " ");
    }

    /// <summary>长度: a length or a multiple of the diameter (300, 30*d, -50); "+" alone means by anchorage.</summary>
    public class CRCDStrConverter : FormatStrConverter
    {
        protected override string Pattern => @"^\+$|" + Formula("");

        protected override string Format => "0;100;-50;30*d;12.9d;35*d+50;+";

        protected override string Clean(string text) => text.Replace("D", "d");
    }

    /// <summary>起步距: a length, the spacing S or a formula of both (50, S, S/2, 50+S/2).</summary>
    public class QBJStrConverter : FormatStrConverter
    {
        protected override string Pattern => Formula("S");

        protected override string Format => "50;S;S/2;50+S/2";

        protected override string Clean(string text) => text.Replace("s", "S");
    }

    /// <summary>锚入支座: a length, the support width W or the diameter (200, W/2+25, 12*d, -50).</summary>
    public class MRZZStrConverter : FormatStrConverter
    {
        protected override string Pattern => Formula("W");

        protected override string Format => "200;W/2+25;12*d;-50";

        protected override string Clean(string text) => text.Replace("w", "W").Replace("D", "d");
    }

    /// <summary>板中弯钩: a length or a formula of the slab thickness H (70, H-30).</summary>
    public class BanHouConverter : FormatStrConverter
    {
        protected override string Pattern => Formula("H");

        protected override string Format => "70;H-30";

        protected override string Clean(string text) => text.Replace("h", "H");
    }

    /// <summary>保护层: a cover length or a multiple of the diameter.</summary>
    public class BHCStrConverter : FormatStrConverter
    {
        protected override string Pattern => Formula("");

        protected override string Format => "15;25;1*d";

        protected override string Clean(string text) => text.Replace("D", "d");
    }

    /// <summary>
    /// Whole-number settings typed as text: full-width digits are accepted, and the value must not
    /// be below Minimum.
    /// </summary>
    public abstract class MinInt32Converter : Int32Converter
    {
        protected abstract int Minimum { get; }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                value = FormatStrConverter.HalfWidth(text).Trim();
            }
            int n = (int)base.ConvertFrom(context, culture, value);
            if (n < Minimum)
            {
                throw new ArgumentOutOfRangeException(nameof(value), n, "≥ " + Minimum);
            }
            return n;
        }
    }

    /// <summary>长度: a length of 0 or more.</summary>
    public class CDStrConverter : MinInt32Converter
    {
        protected override int Minimum => 0;
    }

    /// <summary>取整: the step lengths are rounded up to (10, 50, 100); at least 1.</summary>
    public class QZStrConverter : MinInt32Converter
    {
        protected override int Minimum => 1;
    }

    /// <summary>
    /// A formatted setting with a drop-down of the values used so far: the list lives in the
    /// settings (EQiangMenu.SpjList...), and each accepted new value is added to its end.
    /// </summary>
    public abstract class ListStrConverter : FormatStrConverter
    {
        protected abstract List<string> Values { get; }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) => new StandardValuesCollection(Values);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            object result = base.ConvertFrom(context, culture, value);
            if (result is string text && text != "" && !Values.Contains(text))
            {
                Values.Add(text);
            }
            return result;
        }

        /// <summary>One bar spec: C8@200, C8/10@200.</summary>
        protected const string Spec = @"[A-Z]\d+(/\d+)?@\d+";
    }

    /// <summary>墙水平筋: the two faces' specs separated by ";", each one spec or several joined by ",".</summary>
    public class SPJStrConverter : ListStrConverter
    {
        protected override List<string> Values => EQiangMenu.Current.SpjList;

        protected override string Pattern => "^" + Spec + "(," + Spec + ")*(;" + Spec + "(," + Spec + ")*)?$";

        protected override string Format => "C8@200;C8/10@200;C8@200,C10@200";

        protected override string Clean(string text) => text.ToUpper().Replace(" ", "");
    }

    /// <summary>墙立筋: as the horizontal bars, each spec optionally with *rows (2 rows when left out).</summary>
    public class LJStrConverter : ListStrConverter
    {
        protected override List<string> Values => EQiangMenu.Current.LjList;

        protected override string Pattern => "^" + Spec + @"(\*\d)?(," + Spec + @"(\*\d)?)*(;" + Spec + @"(\*\d)?(," + Spec + @"(\*\d)?)*)?$";

        protected override string Format => "C8@200;C8/10@200;C8@200*1,C10@200*1";

        protected override string Clean(string text) => text.ToUpper().Replace(" ", "").Replace("X", "*");
    }

    /// <summary>上接: lengths of the bars above, each a length or length+overlap, 套 for a sleeve joint.</summary>
    public class SJconvert : ListStrConverter
    {
        protected override List<string> Values => EQiangMenu.Current.SjList;

        protected override string Pattern => @"^(套)?\d+(\+\d+)?(,(套)?\d+(\+\d+)?)*$";

        protected override string Format => "3500;3000,4500;3500+150;套3500+150";

        protected override string Clean(string text) => text.Replace(" ", "");
    }

    /// <summary>下插: at most two groups of start+length, a length in brackets for the second part.</summary>
    public class XCconvert : ListStrConverter
    {
        protected override List<string> Values => EQiangMenu.Current.XcList;

        protected override string Pattern => @"^\d+(\+\d+(\(\d+\))?)?(,\d+(\+\d+(\(\d+\))?)?)?$";

        protected override string Format => "150+1050,150+1650;150+1500(900)";

        protected override string Clean(string text) => text.Replace(" ", "");
    }

    /// <summary>
    /// 拉钩: a tie spec with its grid, "*" for a staggered (梅花形) and "x" for a square (矩形) grid;
    /// C6@600*600 becomes 拉筋C6@600x600梅花形.
    /// </summary>
    public class LGconvert : FormatStrConverter
    {
        protected override string Pattern => @"^拉筋[A-Z]\d+@\d+x\d+(梅花形|矩形)$";

        protected override string Format => "C6@600x600;C6@600*600";

        protected override string Clean(string text)
        {
            Match m = Regex.Match(text.ToUpper().Replace(" ", ""), @"^(拉筋)?([A-Z]\d+@\d+)([X*])(\d+)(梅花形|矩形)?$");
            if (!m.Success)
            {
                return text;
            }
            string kind = m.Groups[5].Success ? m.Groups[5].Value : m.Groups[3].Value == "*" ? "梅花形" : "矩形";
            return "拉筋" + m.Groups[2].Value + "x" + m.Groups[4].Value + kind;
        }
    }

    /// <summary>弯钩方式 of the wall horizontal bars: a drop-down of the known hook rules; others may be typed.</summary>
    public class EQiangMenu_WanGouType : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) =>
            new StandardValuesCollection(new[] { "剪力墙分布筋" });
    }
}
