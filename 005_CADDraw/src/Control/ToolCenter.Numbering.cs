using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CADDraw.Shape;
using CADDraw.Tool;

namespace CADDraw.Control
{
    public partial class ToolCenter
    {
        /// <summary>The running label CoverBianHao reached last (its answer when the next pick is cancelled).</summary>
        static string LastBianHao = "";

        /// <summary>Raised after HiddenLayer has turned layers off; no handler by default.</summary>
        public event EventHandler EntityModified = delegate { };

        /// <summary>
        /// CoverBianHao's numbering by size for distribution or temperature texts: the texts of one slab (YS) share a
        /// number; each text is rewritten under the key with the colour.
        /// </summary>
        static void NumberFenWenBan(List<Ban_FenBuJin> texts, ref string ExBH, string key, int color) =>
            NumberGroups(texts, c => c.YS, ref ExBH, (t, bh) => { t.Name = bh; t.UpdateText(true, key, color); });

        /// <summary>
        /// CoverBianHao's numbering by size for thick-plate bars: the bars of one plate (BanSign) share a number, as
        /// in the split numbering; each bar is saved with the colour.
        /// </summary>
        static void NumberHouBan(List<SteelShape> bars, ref string ExBH, int color) =>
            NumberGroups(bars, c => c.BanSign, ref ExBH, (b, bh) => { b.BH = bh; b.GetLine(true, false, color); });

        /// <summary>
        /// Numbers the items group by group (one number per key, moving on between keys) from the running label's
        /// number, and moves the running label past the last number used.
        /// </summary>
        static void NumberGroups<T>(List<T> items, Func<T, long> key, ref string ExBH, Action<T, string> label)
        {
            if (items.Count == 0)
                return;
            var sorted = items.OrderBy(key).ToList();
            string[] parts = Tools.SplitBianHao(ExBH);
            int no = Convert.ToInt32(parts[1]);
            for (int i = 0; i < sorted.Count; i++)
            {
                if (i > 0 && key(sorted[i]) != key(sorted[i - 1]))
                    no++;
                label(sorted[i], parts[0] + no + parts[3]);
            }
            ExBH = parts[0] + (no + 1) + parts[2] + parts[3];
        }

        /// <summary>
        /// A wall block's new number: the label, followed by the bar part of its old number (from its first "(",
        /// as in the default SPJ number "H3-2(1+2)#") when it has one.
        /// </summary>
        static string ChuLiSpjZiF(string oldNumber, string label)
        {
            int at = (oldNumber ?? "").IndexOf('(');
            return at < 0 ? label : label + oldNumber.Substring(at);
        }

        /// <summary>Enables the panel's buttons again once a command started from it has ended.</summary>
        void AllToolBtnEnable(object sender, EventArgs e)
        {
            foreach (Button button in Controls.OfType<Button>())
                button.Enabled = true;
        }
    }
}
