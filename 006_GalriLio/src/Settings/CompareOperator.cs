namespace Settings
{
    /// <summary>
    /// Operator of a joint rule in UserSettings ("&gt;25 搭" and the like); the order is that of
    /// the rule switch, GreaterThan being the value an unknown operator keeps.
    /// </summary>
    internal enum CompareOperator
    {
        GreaterThan,
        LessThan,
        Equal,
        LessOrEqual,
        NotEqual
    }
}
