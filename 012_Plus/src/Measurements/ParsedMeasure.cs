/*
 * Parses and prints a short measure code made of letters, a number, a dot and one point-size
 * digit, such as "AB12.3". TryParse matches the start of a string and can cut the match from the
 * caller's text. The string constructor and the implicit string conversion reuse it and keep
 * zeroed fields on failure. A parsed value converts explicitly to Plus.TaggedWeight, which drops
 * the amount, or to Cells.CellRange, which keeps it.
 */
using System;
using System.Text.RegularExpressions;

namespace Measurements
{
    struct ParsedMeasure
    {
        public Plus.ColumnLetter Primary;
        public Plus.Level Numbers;

        private UInt16 _pointSize;
        /// <summary>
        /// Negative values are stored as their absolute value, and anything above 1000 becomes
        /// 1000, which keeps the value inside the UInt16 field. So -5 stores 5 and 1500 stores
        /// 1000.
        /// </summary>
        public int Amount { get { return _pointSize; } set 
            {
                if(value < 0)
                    value = -value;
                if(value > 1000)
                    value = 1000;
                _pointSize = (UInt16)value; }
        }  

        /// <summary>The number part (the bar size), as read by the label and anchorage code.</summary>
        public Plus.Level Level { get { return Numbers; } }
        public Plus.Level Diameter { get { return Numbers; } }
        public int GetAmount() { return Amount; }

        public ParsedMeasure(Plus.ColumnLetter letters, Plus.Level numbers, int pntSz)
        {
            Primary = letters;
            Numbers = numbers;
            // In a struct constructor every field must be assigned before the Amount property can
            // be used, so the backing field is zeroed first.
            _pointSize = 0;
            Amount = pntSz;
        }

        public ParsedMeasure(string xyStr)
        {
            Primary = 0;
            Numbers = 0;
            _pointSize = 0;

            ParsedMeasure? foo = ParsedMeasure.TryParse(ref xyStr, false);

            if (foo != null)
            {
                Primary = ((ParsedMeasure)foo).Primary;
                Numbers = ((ParsedMeasure)foo).Numbers;
                _pointSize = ((ParsedMeasure)foo)._pointSize;
            }
        }

        /// <summary>
        /// Only one digit is allowed after the dot, and the pattern is anchored at the start only.
        /// "AB12.34" matches "AB12.3" and leaves "4".
        /// </summary>
        static Regex re = new Regex(@"^(?<letters>[a-zA-Z]+)(?<numbers>\d+)\.(?<pointsize>\d)");
        static public ParsedMeasure? TryParse(ref string str, bool remove=false)
        {
            Match m;
            Plus.ColumnLetter letters;
            Plus.Level numbers;
            int pointSize;

            if (String.IsNullOrEmpty(str))
                return null;

            if (re.IsMatch(str))
            {
                m = re.Match(str);
                letters = m.Groups["letters"].Value;
                numbers = float.Parse(m.Groups["numbers"].Value);
                pointSize = int.Parse(m.Groups["pointsize"].Value);
                // Only the matched prefix is cut, so the remaining text can be parsed next.
                if (remove)
                    str = re.Replace(str, "", 1);
                return new ParsedMeasure(letters, numbers, pointSize);
            }
            else
                return null;
        }

        public override string ToString()
        {
            // A zero number or point size gives an empty string, so "AB12.0" parses but prints
            // nothing.
            if (Numbers == 0 || _pointSize == 0)
                return "";

            return Primary.ToString() + Numbers.ToString() + "." + _pointSize.ToString();
        }

        public static implicit operator ParsedMeasure(string str) { return new ParsedMeasure(str); }

        public static explicit operator Plus.TaggedWeight(ParsedMeasure a)
        { return new Plus.TaggedWeight(a.Primary, a.Numbers); }

        public static explicit operator Cells.CellRange(ParsedMeasure a)
        {
            return new Cells.CellRange(a.Primary, a.Numbers, a.Amount);
        }

        public static bool operator ==(ParsedMeasure a, ParsedMeasure b)
        {
            return (a.Primary == b.Primary && a.Numbers == b.Numbers && a._pointSize == b._pointSize);
        }

        public static bool operator !=(ParsedMeasure a, ParsedMeasure b)
        {
            return (a.Primary != b.Primary || a.Numbers != b.Numbers || a._pointSize != b._pointSize);
        }

        public override bool Equals(Object obj)
        {
            if (obj is ParsedMeasure)
                return (ParsedMeasure)obj == this;
            else
                return false;
        }
    }
}
