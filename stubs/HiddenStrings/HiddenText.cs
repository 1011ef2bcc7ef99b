// Stand-in helper shared by the hidden-string lookup stand-ins (stubs/HiddenStrings).
// The real lookups returned text that is not in the project; it is not recovered here. Each lookup
// returns a token made from its id only: the same id always gives the same token, two ids two tokens.
using System.Globalization;

namespace HiddenStrings
{
    internal static class HiddenText
    {
        internal static string Token(int id)
        {
            return "#" + id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
