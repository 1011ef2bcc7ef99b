using Grand;

namespace UtilityBeam
{
    /// <summary>
    /// Pattern of the tie-bar suffix RooRingJinView writes into a stirrup text, " -N" + spec + "@" +
    /// length ("-NC8@300"): group 1 the spec, group 3 the length (group 2 is the spec's decimals).
    /// </summary>
    internal static class Natalie
    {
        internal const string TieBarPattern = @"-N(" + JB.Exp + @"\d+(\.\d+)?)@(\d+)";
    }
}
