/*
 * Holds PipeLabel entries grouped together, each with a count, and writes them as one BookOutput
 * row: a fixed BH entry, the first label's Distance as length, a quantity summed from Index ×
 * count, and a remark of distinct notes followed by the breakdown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Annotations;

namespace Takeoff
{
    struct TakeoffGroup
    {
        //包含的PipeLabel及其数量
        internal List<Tuple<PipeLabel, int>> Items;

        internal TakeoffGroup(PipeLabel item, int sl)
        {
            this.Items = new List<Tuple<PipeLabel, int>>() { new Tuple<PipeLabel, int>(item, sl) };
        }

        internal void AddItem(PipeLabel item, int sl)
        {
            this.Items.Add(new Tuple<PipeLabel, int>(item, sl));
        }

        internal void WriteTakeoff(BookOutput btx)
        {
            btx.Start();

            btx.AddBH(StringTable.ResourceStrings.phdteOv8Jp(10326));
            btx.AddLength((SLength)GeometryExtensions.GeometryHelpers.RoundIntFiveDecimals(Items[0].Item1.Distance));

            string beizhu = "";
            int gsl = 0;
            List<string> dzs = new List<string>();
            foreach (var one in Items)
            {
                // E.g. (Index 3, count 2) and (5, 1) give 11 and the remark 3×2+5.
                gsl += one.Item1.Index * one.Item2;
                beizhu += one.Item1.Index + (one.Item2 == 1 ? "" : "×" + one.Item2) + "+";
                if (!string.IsNullOrEmpty(one.Item1.Note) && dzs.IndexOf(one.Item1.Note) == -1)
                    dzs.Add(one.Item1.Note);
            }
            // The comma separator appears only when there is at least one note.
            btx.BeiZhu = string.Join("、", dzs) + (dzs.Count == 0 ? "" : ",") + beizhu.TrimEnd('+');
            // JB and ZJ come from the first label's Anchor.
            btx.SLJBZJ = new SL_JB_ZJ(gsl, Items[0].Item1.Anchor.JB, Items[0].Item1.Anchor.ZJ);

            btx.End();
        }
    }
}
