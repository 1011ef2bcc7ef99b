using System.Globalization;
using System.Text.RegularExpressions;

namespace Grand
{
    /// <summary>
    /// The Extract contract shared by the rebar specs: the first match of a spec's pattern, or
    /// null; with replaceIt that match (and only it) is cut out of the text.
    /// </summary>
    static class SpecMatch
    {
        internal static Match Take(ref string text, Regex rx, bool replaceIt)
        {
            if (string.IsNullOrEmpty(text)) return null;
            Match m = rx.Match(text);
            if (!m.Success) return null;
            if (replaceIt) text = text.Remove(m.Index, m.Length);
            return m;
        }

        internal static float Float(Group g) { return g.Success && g.Value != "" ? float.Parse(g.Value, CultureInfo.InvariantCulture) : 0f; }

        internal static int Int(Group g) { return g.Success && g.Value != "" ? int.Parse(g.Value, CultureInfo.InvariantCulture) : 0; }
    }
}
