// Stand-in for the hidden-string lookup class O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace O9tyYgWEjQ6WWwYR6kP
{
    public static class v4HaV1WJUUXiiXkxmMR
    {
        public static string wJIIzs0LkC(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
