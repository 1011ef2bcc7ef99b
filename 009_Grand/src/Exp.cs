/*
 * Evaluates a formula by recursive descent. Eval first builds a variable table, then Parser walks
 * the string once, with each precedence level calling the next tighter one: Sum, Product, Power,
 * Unary, Atom. Atom recurses back into Sum for parentheses and function arguments. Every failure
 * is thrown as an exception, and Eval turns it into the error text and a result of 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Grand
{
    /// <summary>
    /// Evaluates length formulas such as "max(35d, 500) + 2*(h - 50)": + - * / ^, parentheses (ASCII or full-width),
    /// unary signs, named variables, Math functions (any count of arguments for max/min) and implied multiplication
    /// after a number ("15d" is 15*d). 012's ExpressionEvaluator is not reused: its operator and parenthesis tokens are
    /// hidden strings, so without their text "15d" would not be read as 15*d.
    /// </summary>
    public static class Exp
    {
        /// <summary>Value of text, 0 when it cannot be evaluated. nameValues alternates name, value ("d", 20, "h", 600);
        /// entries whose name is not a non-empty string are skipped. ignoreCase makes "D" and "d" one name.</summary>
        public static double Eval(string text, bool ignoreCase = false, params object[] nameValues)
        {
            string error = "";
            return Eval(text, ref error, ignoreCase, nameValues);
        }

        /// <summary>As Eval, and error gets the reason when it fails ("" when it succeeds).</summary>
        public static double Eval(string text, ref string error, bool ignoreCase, params object[] nameValues)
        {
            // The comparer chosen here decides every variable lookup in Atom.
            var vars = new Dictionary<string, double>(ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
            // Stepping by pairs with i + 1 < Length drops a trailing name that has no value; a
            // repeated name keeps its last value.
            for (int i = 0; nameValues != null && i + 1 < nameValues.Length; i += 2)
            {
                string name = nameValues[i] as string;
                object v = nameValues[i + 1];
                if (string.IsNullOrEmpty(name) || v == null) continue;
                vars[name] = v is IConvertible ? Convert.ToDouble(v, CultureInfo.InvariantCulture) : Text.Val(v.ToString());
            }
            try
            {
                Parser p = new Parser(text ?? "", vars);
                double r = p.Sum();
                // Anything left after a complete expression is an error: "2 3" parses 2, then
                // stops with "unexpected '3' at 3".
                if (p.Peek() != '\0') throw new FormatException("unexpected '" + p.Peek() + "' at " + (p.Pos + 1));
                // Double division by zero gives Infinity instead of throwing, so "1/0" is caught
                // here.
                if (double.IsNaN(r) || double.IsInfinity(r)) throw new ArithmeticException("no finite value");
                error = "";
                return r;
            }
            catch (Exception e)
            {
                // Math functions are called through reflection, which wraps their exceptions, so
                // the inner message is reported.
                error = e is TargetInvocationException && e.InnerException != null ? e.InnerException.Message : e.Message;
                return 0;
            }
        }

        class Parser
        {
            readonly string s;
            readonly Dictionary<string, double> vars;
            /// <summary>
            /// Zero-based index into s; messages report Pos + 1.
            /// </summary>
            public int Pos;

            public Parser(string s, Dictionary<string, double> vars) { this.s = s; this.vars = vars; }

            /// <summary>
            /// Advances Pos past whitespace but never past the character it returns. It maps the
            /// full-width （ ） and ， to ASCII, so Take('(') also matches '（'. At the end of the text
            /// it returns '\0'.
            /// </summary>
            public char Peek()
            {
                while (Pos < s.Length && char.IsWhiteSpace(s[Pos])) Pos++;
                if (Pos >= s.Length) return '\0';
                char c = s[Pos];
                return c == '（' ? '(' : c == '）' ? ')' : c == '，' ? ',' : c;
            }

            bool Take(char c)
            {
                if (Peek() != c) return false;
                Pos++;
                return true;
            }

            /// <summary>
            /// Loops to the left, so "10-3-2" is (10-3)-2 = 5.
            /// </summary>
            public double Sum()
            {
                double r = Product();
                while (true)
                {
                    if (Take('+')) r += Product();
                    else if (Take('-')) r -= Product();
                    else return r;
                }
            }

            double Product()
            {
                double r = Power();
                while (true)
                {
                    // × and ÷ are accepted as well as * and /.
                    if (Take('*') || Take('×')) r *= Power();
                    else if (Take('/') || Take('÷')) r /= Power();
                    else return r;
                }
            }

            double Power()
            {
                double r = Unary();
                // Recursion on the right makes ^ right-associative: "2^3^2" is 2^9 = 512. Unary
                // binds tighter, so "-2^2" is (-2)^2 = 4.
                return Take('^') ? Math.Pow(r, Power()) : r;
            }

            double Unary()
            {
                // Signs may repeat: "--3" is 3.
                if (Take('-')) return -Unary();
                if (Take('+')) return Unary();
                return Atom();
            }

            double Atom()
            {
                char c = Peek();
                if (Take('('))
                {
                    double r = Sum();
                    if (!Take(')')) throw new FormatException("')' expected at " + (Pos + 1));
                    return r;
                }
                if (char.IsDigit(c) || c == '.')
                {
                    // The implied product binds tighter than / because it calls Power: "6/2d" with
                    // d = 3 is 6/(2*3) = 1. A space breaks it: "15 d" stops after 15 and fails on
                    // 'd'.
                    int start = Pos;
                    while (Pos < s.Length && (char.IsDigit(s[Pos]) || s[Pos] == '.')) Pos++;
                    double r;
                    // AllowDecimalPoint takes no sign or exponent, and a run such as "1.2.3" fails
                    // here.
                    if (!double.TryParse(s.Substring(start, Pos - start), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out r))
                        throw new FormatException("bad number at " + (start + 1));
                    // "15d" or "2(a+b)": a name or parenthesis straight after a number multiplies it.
                    if (Pos < s.Length && (IsNameStart(s[Pos]) || s[Pos] == '(' || s[Pos] == '（')) r *= Power();
                    return r;
                }
                if (IsNameStart(c))
                {
                    int start = Pos;
                    while (Pos < s.Length && (IsNameStart(s[Pos]) || char.IsDigit(s[Pos]))) Pos++;
                    string name = s.Substring(start, Pos - start);
                    double v;
                    // The variable lookup comes before the function lookup, so a variable hides a
                    // function with the same name.
                    if (vars.TryGetValue(name, out v)) return v;
                    if (Peek() != '(') throw new FormatException("unknown name '" + name + "'");
                    return Call(name);
                }
                throw new FormatException(c == '\0' ? "unexpected end" : "unexpected '" + c + "' at " + (Pos + 1));
            }

            double Call(string name)
            {
                // Consumes the '(' that Atom has already seen through Peek.
                Take('(');
                List<double> args = new List<double>();
                if (!Take(')'))
                {
                    // Arguments are full expressions separated by commas; a full-width comma also
                    // works because of Peek.
                    do args.Add(Sum()); while (Take(','));
                    if (!Take(')')) throw new FormatException("')' expected at " + (Pos + 1));
                }
                string n = name.ToLowerInvariant();
                // max or min takes any number of arguments; "max()" has none and falls through to
                // the reflection lookup, where no overload matches.
                if ((n == "max" || n == "min") && args.Count > 0)
                {
                    double r = args[0];
                    foreach (double a in args) r = n == "max" ? Math.Max(r, a) : Math.Min(r, a);
                    return r;
                }
                // The overload is picked by counting double parameters: "sqrt(16)" finds
                // Math.Sqrt(double) and "pow(2,3)" gives 8. Math.Sign returns int and is rejected
                // by the ReturnType check.
                Type[] types = new Type[args.Count];
                for (int i = 0; i < types.Length; i++) types[i] = typeof(double);
                MethodInfo m = typeof(Math).GetMethod(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase, null, types, null);
                if (m == null || m.ReturnType != typeof(double)) throw new FormatException("unknown function '" + name + "'");
                return (double)m.Invoke(null, args.ConvertAll(a => (object)a).ToArray());
            }

            /// <summary>
            /// char.IsLetter also accepts CJK characters, so Chinese variable names work.
            /// </summary>
            static bool IsNameStart(char c) { return char.IsLetter(c) || c == '_'; }
        }
    }
}
