/*
 * Evaluates arithmetic text to a double by recursive descent. NextToken splits the input into
 * typed tokens, ParseExpression handles + and -, ParseTerm handles * and /, and ParseFactor
 * handles numbers, signs, brackets, variables and calls to public System.Math methods. The parse
 * methods share position, depth and lastTokenType. Each parse loop peeks one token, then restores
 * all three so the caller can read that token again. Errors are thrown as exceptions and turned
 * into a 0.0 result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Resources;

internal class ExpressionEvaluator
{
    private string expression;

    /// <summary>
    /// Index of the next unread character; NextToken advances it and the parse loops rewind it
    /// after a peek.
    /// </summary>
    private int position;

    /// <summary>
    /// Count of open brackets not yet closed; reaching the end of input with it above zero, or a
    /// closing bracket taking it below zero, throws.
    /// </summary>
    private int depth;

    /// <summary>
    /// Type of the last token read: 0 end, 1 plus or minus, 2 times or divide, 3 comma, 4 open
    /// bracket, 5 close bracket, 6 number, 7 name.
    /// </summary>
    private int lastTokenType;

    private Dictionary<string, double> variables;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static double Evaluate(string acadExpression,
        params NamedValue[] variables)
    {
        ExpressionEvaluator evaluator = new(acadExpression,
            true, variables);
        string a = "";
        double result = evaluator.TryEvaluate(ref a);
        // Any error text means failure and a result of 0.0, which TryEvaluate also returns in that
        // case.
        if (a != "")
        {
            return 0.0;
        }

        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal ExpressionEvaluator(string acadExpression,
        bool ignoreCase, params NamedValue[] variable)
    {
        expression = acadExpression;
        if (ignoreCase)
        {
            variables =
                new Dictionary<string, double>(StringComparer
                    .OrdinalIgnoreCase);
        }
        else
        {
            variables = new Dictionary<string, double>();
        }

        // A null array leaves the table empty; entries go through SetVariable in order, so a
        // repeated name keeps its last value.
        if (variable != null)
        {
            for (int i = 0; i < variable.Length; i++)
            {
                SetVariable(variable[i].Name, variable[i].Value);
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void SetVariable(string N, double V)
    {
        // Null or empty names are skipped without error.
        if (string.IsNullOrEmpty(N))
        {
            return;
        }

        if (variables.ContainsKey(N))
        {
            variables[N] = V;
        }
        else
        {
            variables.Add(N, V);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal double TryEvaluate(ref string error)
    {
        double result;
        try
        {
            // Resetting the shared state lets one instance be evaluated again, for example after
            // SetVariable changes a value.
            position = 0;
            depth = 0;
            lastTokenType = 0;
            double num = ParseExpression();
            // ParseExpression rewound to just before the first token it could not use, so any
            // token read here is left-over input. For "2 3" the parse stops after 2 and the
            // reported 1-based position is 2.
            int num2 = position;
            int iTh = 0;
            NextToken(ref iTh);
            if (iTh != 0)
            {
                throw new Exception(string.Format(
                    StringTable.GetString(1272), num2 + 1));
            }

            result = num;
        }
        catch (Exception ex)
        {
            // Messages from any exception, including double.Parse or the reflected Math call, come
            // back through error.
            error = ex.Message;
            result = 0.0;
        }

        return result;
    }

    /// <summary>
    /// Runs the same parse as TryEvaluate, but failures are swallowed, so an error cannot be told
    /// apart from a real 0.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal double GetValue()
    {
        double result;
        try
        {
            position = 0;
            depth = 0;
            lastTokenType = 0;
            double num = ParseExpression();
            int num2 = position;
            int iTh = 0;
            NextToken(ref iTh);
            if (iTh != 0)
            {
                throw new Exception(string.Format(
                    StringTable.GetString(1296), num2 + 1));
            }

            result = num;
        }
        catch
        {
            result = 0.0;
        }

        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private double ParseFactor()
    {
        int iTh = 0;
        string text = NextToken(ref iTh);
        switch (iTh)
        {
            case 6:
                return double.Parse(text, CultureInfo.InvariantCulture);
            case 1:
                // Unary sign: anything but '+' negates, so --2 gives 2, and in -2*3 the 2 is
                // negated before ParseTerm multiplies.
                if (text[0] != '+')
                {
                    return -ParseFactor();
                }

                return ParseFactor();
            case 4:
            {
                // The inner ParseExpression stops before the closing bracket, which must be the
                // next token.
                int num = position;
                double result = ParseExpression();
                text = NextToken(ref iTh);
                if (iTh != 5)
                {
                    throw new Exception(string.Format(
                        StringTable.GetString(1320), num));
                }

                return result;
            }
            case 7:
            {
                // A variable shadows a Math method of the same name; an unknown name must be
                // followed by an open bracket and comma-separated arguments.
                if (variables.ContainsKey(text))
                {
                    return variables[text];
                }

                int num = position;
                NextToken(ref iTh);
                if (iTh != 4)
                {
                    throw new Exception(string.Format(
                        StringTable.GetString(1346), num + 1));
                }

                List<object> list = new();
                while (true)
                {
                    list.Add(ParseExpression());
                    NextToken(ref iTh);
                    if (iTh == 5)
                    {
                        break;
                    }

                    if (iTh != 3)
                    {
                        throw new Exception(
                            string.Format(StringTable.GetString(1370),
                                num + 1));
                    }
                }

                // Binds a public Math method by name, ignoring case, with exactly that many double
                // parameters. For example, max(2,3) calls Math.Max(double,double) and gives 3,
                // while an unknown name or a wrong argument count throws.
                Type[] array = new Type[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    array[i] = typeof(double);
                }

                MethodInfo method = typeof(Math).GetMethod(text,
                    BindingFlags.IgnoreCase | BindingFlags.Instance |
                    BindingFlags.Static | BindingFlags.Public, null, array,
                    null);
                if (method == null)
                {
                    throw new Exception(string.Format(
                        StringTable.GetString(1398),
                        text));
                }

                double num2 = (double)method.Invoke(null, list.ToArray());
                return num2;
            }
            default:
                // An empty expression, a trailing operator, or a misplaced comma or closing
                // bracket lands here and throws.
                throw new Exception(
                    StringTable.GetString(1416));
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private string NextToken(ref int tokenType)
    {
        while (position < expression.Length &&
               expression[position] <= ' ')
        {
            position++;
        }

        // Type 0 with an empty string marks the end of input.
        if (position >= expression.Length)
        {
            if (depth > 0)
            {
                throw new Exception(
                    StringTable.GetString(1432));
            }

            tokenType = 0;
            lastTokenType = 0;
            return string.Empty;
        }

        if (expression[position] == '+' || expression[position] == '-')
        {
            tokenType = (lastTokenType = 1);
            return expression[position++].ToString();
        }

        if (expression[position] == '*' || expression[position] == '/')
        {
            tokenType = (lastTokenType = 2);
            return expression[position++].ToString();
        }

        if (expression[position] == ',')
        {
            tokenType = (lastTokenType = 3);
            return expression[position++].ToString();
        }

        // Full-width brackets count the same as ASCII ones.
        if (expression[position] == '(' ||
            expression[position] == '（')
        {
            tokenType = (lastTokenType = 4);
            depth++;
            position++;
            return StringTable.GetString(1450);
        }

        if (expression[position] == ')' ||
            expression[position] == '）')
        {
            tokenType = (lastTokenType = 5);
            depth--;
            if (depth < 0)
            {
                throw new Exception(string.Format(
                    StringTable.GetString(1456),
                    position + 1));
            }

            position++;
            return StringTable.GetString(1482);
        }

        // A number starts with a digit and holds at most one dot: 1.2.3 reads 1.2 and then throws
        // at the second dot, and .5 throws at once.
        if (char.IsNumber(expression[position]))
        {
            tokenType = (lastTokenType = 6);
            StringBuilder stringBuilder = new();
            bool flag = false;
            stringBuilder.Append(expression[position++]);
            while (position < expression.Length)
            {
                if (char.IsNumber(expression[position]))
                {
                    stringBuilder.Append(expression[position++]);
                    continue;
                }

                if (expression[position] == '.' && !flag)
                {
                    flag = true;
                    stringBuilder.Append(expression[position++]);
                    continue;
                }

                break;
            }

            return stringBuilder.ToString();
        }

        // A letter right after a number returns a type 2 token without advancing, so in 2x
        // ParseTerm joins 2 and x as one term. The x is read on the next call, since lastTokenType
        // is then 2.
        if (char.IsUpper(expression[position]) ||
            char.IsLower(expression[position]))
        {
            if (lastTokenType == 6)
            {
                tokenType = (lastTokenType = 2);
                return StringTable.GetString(1488);
            }

            tokenType = (lastTokenType = 7);
            StringBuilder stringBuilder2 = new();
            stringBuilder2.Append(expression[position++]);
            while (position < expression.Length &&
                   (char.IsNumber(expression[position]) ||
                    char.IsUpper(expression[position]) ||
                    char.IsLower(expression[position])))
            {
                stringBuilder2.Append(expression[position++]);
            }

            return stringBuilder2.ToString();
        }

        throw new Exception(string.Format(
            StringTable.GetString(1494),
            position + 1));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private double ParseTerm()
    {
        // Operators apply left to right: 8/4/2 gives 1.
        double num = ParseFactor();
        int num2, num3, num4;
        while (true)
        {
            num2 = position;
            num3 = lastTokenType;
            num4 = depth;
            int iTh = 0;
            string text = NextToken(ref iTh);
            if (iTh != 2)
            {
                break;
            }

            if (text[0] == '*')
            {
                num *= ParseFactor();
            }
            else
            {
                num /= ParseFactor();
            }
        }

        // The rewind undoes the peek so a plus, closing bracket or comma stays for the caller.
        // Depth is restored too, because peeking a closing bracket lowered it.
        position = num2;
        depth = num4;
        lastTokenType = num3;
        return num;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private double ParseExpression()
    {
        // For 2+3*4, ParseTerm gives 2, the plus is consumed here, and the next ParseTerm gives
        // 12. The final peek at the end is rewound, so the result is 14.
        double num = ParseTerm();
        int num2, num3, num4;
        while (true)
        {
            num2 = position;
            num3 = lastTokenType;
            num4 = depth;
            int iTh = 0;
            string text = NextToken(ref iTh);
            if (iTh != 1)
            {
                break;
            }

            if (text[0] == '+')
            {
                num += ParseTerm();
            }
            else
            {
                num -= ParseTerm();
            }
        }

        position = num2;
        lastTokenType = num3;
        depth = num4;
        return num;
    }
}
