/*
 * Normalises text typed for a string property listing sizes and checks it against patterns built
 * from the names of BarSizeEnum. Text longer than two characters has its separators unified to "+"
 * and its full-width digits turned into ASCII digits; text matching neither pattern is replaced
 * with a fixed fallback.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace CADDraw.Attributes
{
    public class SJXCconvert : StringConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string barsize = value.ToString().ToUpper().Trim();
            if (barsize.Length>2)
            {
                barsize = barsize.Replace("　", "").Replace("、", "+").Replace("，", "+").Replace(",", "+");
                // A plus at either end removes every plus, so "+A+B" becomes "AB".
                if (barsize.IndexOf("+") == 0 || barsize.IndexOf("+") == barsize.Length - 1)
                {
                    barsize = barsize.Replace("+", "");
                }
                string[] oldvalue = new string[] { "３", "４", "５", "６", "８", "１０", "１２", "１３", "１４", "１６", "１８", "２０", "２２" };
                string[] newvalue = new string[] { "3", "4", "5", "6", "8", "10", "12", "13", "14", "16", "18", "20", "22" };
                for (int i = 0; i < oldvalue.Length; i++)
                {
                    barsize = barsize.Replace(oldvalue[i], newvalue[i]);
                }
                // Both patterns are unanchored, so a match anywhere in the text is enough.
                string str = "[HPBRE]{0,2}(?:" + string.Join("|", Enum.GetNames(typeof(BarSizeEnum))) + ")+[\\+]{0,1}";//不带空格
                string str1 = "[HPBRE]{0,2}" + string.Join("[^0-9A-Za-z]+[HPBRE]{0,2}|[HPBRE]{0,2}", Enum.GetNames(typeof(BarSizeEnum))) + "[^0-9A-Za-z]+[HPBRE]{0,2}";//带空格多钢号
                if (Regex.IsMatch(barsize, str) || Regex.IsMatch(barsize, str1))
                {
                    return barsize;
                }
                else
                {
                    return "Ｅ１８";
                }
            }
            // Text of two characters or fewer is only upper-cased and trimmed, never checked.
            return barsize;
        }
    }
}
