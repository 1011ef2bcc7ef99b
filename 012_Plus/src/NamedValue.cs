/*
 * Pairs a variable name with its value for ExpressionEvaluator's constructor.
 */
using System.Runtime.CompilerServices;

internal struct NamedValue
{
    public string Name;

    public double Value;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public NamedValue(string a, double b)
    {
        Name = a;
        Value = b;
    }
}
