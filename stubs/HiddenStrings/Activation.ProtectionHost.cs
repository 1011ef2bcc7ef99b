// Stand-in for the hidden-string lookup class Activation.ProtectionHost (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace Activation
{
    public static class ProtectionHost
    {
        public static string DecryptString(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
