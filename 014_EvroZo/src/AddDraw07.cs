using System;
using System.Collections.Generic;
using Grand;
using Snow;

namespace EvroZo
{
    /// <summary>
    /// The bar commands of the tab 平板筋 (选择D纵筋, 选择G纵筋). Only the fields and the buttons tell what they do.
    /// PingBanFenBuJinTool places a distribution-bar label from four picked edges and its own settings (板属性), not
    /// bars, so it is not what these need. The plainest reading: each slab line picked becomes a bar of the spec on
    /// that line, numbered from the tab's D or G name. Of the two D specs the first goes to lines running along x,
    /// the second to the others (PingBanFenBuJinTool gives its primary spec to the x bars in the same way).
    /// </summary>
    public static class AddDraw07
    {
        public static JB_2ZJ_JJ DList2;
        public static JB_2ZJ_JJ DList22;
        public static JB_2ZJ_JJ GList2;

        public static void CommandDZJ(Editor ed)
        {
            while (Lay(ed, "\n选择D类", DList2, DList22, PinBanJinControl.Instance.RaiseNameD, null)) { }
        }

        public static void CommandGZJ(Editor ed)
        {
            // On the layer of the G bars FloorComputeToolA builds.
            while (Lay(ed, "\n选择G纵筋", GList2, GList2, PinBanJinControl.Instance.RaiseNameG, "8Yg")) { }
        }

        /// <summary>One selection of lines; false when it is cancelled.</summary>
        private static bool Lay(Editor ed, string prompt, JB_2ZJ_JJ x, JB_2ZJ_JJ y, Func<string> name, string layer)
        {
            var pes = ed.SelectEntityS(prompt, e => e is ISegment2D);
            if (pes.Status != PromptStatus.OK)
            {
                return false;
            }
            var bars = new List<Entity>();
            foreach (ISegment2D l in pes.Value)
            {
                Vector2d v = l.End - l.Start;
                JB_2ZJ_JJ spec = Math.Abs(v.X) >= Math.Abs(v.Y) ? x : y;
                var bar = new SteelLine(new SL_2JB_2ZJ(1, spec), l.Start, l.End);
                bar.BZstring = "JJ" + spec.JJ;
                bar.NumString = name();
                bar.YuanCai = PinBanJinControl.Yuan;
                bar.TextHeight1 = bar.TextHeight2 = bar.TextHeight3 = PinBanJinControl.TextH;
                if (layer != null)
                {
                    bar.Layer = layer;
                }
                bars.Add(bar);
            }
            if (bars.Count > 0)
            {
                ed.StartRecord();
                ed.AddEntitys(bars);
                ed.EndRecord();
            }
            return true;
        }
    }
}
