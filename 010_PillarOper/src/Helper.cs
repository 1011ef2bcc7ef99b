using Grand;

namespace PillarOper
{
    static class Helper
    {
        /// <summary>
        /// The bar spec typed in a diameter box as count+grade+diameter text ("4C25"); a spec
        /// without a count counts one bar ("C25" gives "1C25"). "" when the text holds no spec.
        /// </summary>
        internal static string GetJbZj(string text)
        {
            if (text == null) return "";
            string t = text;
            SL_JB_ZJ? sl = SL_JB_ZJ.Extract(ref t, false);
            if (sl.HasValue) return sl.Value.ToString();
            t = text;
            JB_ZJ? jz = JB_ZJ.Extract(ref t, false);
            if (jz.HasValue) return ((SL_JB_ZJ)jz.Value).ToString();
            return "";
        }
    }
}
