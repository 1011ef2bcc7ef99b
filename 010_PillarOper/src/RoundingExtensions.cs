namespace PillarOper
{
    /// <summary>int.Round(mod): Rounding.Round(value, mod) written on the value, as the stirrup sizes use it.</summary>
    static class RoundingExtensions
    {
        internal static int Round(this int value, int mod)
        {
            return Rounding.Round(value, mod);
        }
    }
}
