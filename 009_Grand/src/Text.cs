using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Grand
{
    public static class Text
    {
        static readonly Regex NumberRx = new Regex(@"[-+]?(\d+(\.\d*)?|\.\d+)([eE][-+]?\d+)?");

        /// <summary>Every number in the text, in order (invariant culture; anything else separates them).</summary>
        public static List<double> ToDoubleS(string text)
        {
            List<double> r = new List<double>();
            foreach (Match m in NumberRx.Matches(text))
                r.Add(double.Parse(m.Value, CultureInfo.InvariantCulture));
            return r;
        }
    }
}
