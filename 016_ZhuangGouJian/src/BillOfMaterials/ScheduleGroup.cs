/*
 * Collects PipeRun entries judged mergeable, each with a count, and writes them as one schedule
 * row to a BookOutput framed by btx.Start and btx.End. Only the first entry supplies geometry,
 * endpoint codes and Basis values; every entry adds to the summed quantity and to the remark text.
 * The geometry goes out either as a single length between end codes or as a vertex-by-vertex
 * polyline with lengths between successive vertices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Routing;

namespace BillOfMaterials
{
    struct ScheduleGroup
    {
        /// <summary>
        /// The List is a reference, so a copy of this struct, such as one read through a List
        /// indexer, still adds to the same items.
        /// </summary>
        internal List<Tuple<PipeRun, int>> Items;

        internal ScheduleGroup(PipeRun item, int sl)
        {
            this.Items = new List<Tuple<PipeRun, int>>() { new Tuple<PipeRun, int>(item, sl) };
        }

        internal void AddItem(PipeRun item, int num)
        {
            Items.Add(new Tuple<PipeRun, int>(item, num));
        }

        internal void WriteSchedule(BookOutput btx)
        {
            btx.Start();

            string beizhu = "";
            List<string> dzs = new List<string>();

            int sl = 0;
            foreach (var one in Items)
            {
                // Quantity is the sum of TotalLength × count; e.g. entries (1200, 2) and (800, 1)
                // give 3200 and the remark text 1200×2+800+, whose trailing plus is trimmed below.
                sl += one.Item1.TotalLength * one.Item2;
                beizhu += one.Item1.TotalLength + (one.Item2 == 1 ? "" : "×" + one.Item2) + "+";
                // Non-empty labels are kept once each, in first-seen order.
                if (!string.IsNullOrEmpty(one.Item1.BuildLabel()) && dzs.IndexOf(one.Item1.BuildLabel()) == -1)
                    dzs.Add(one.Item1.BuildLabel());
            }

            var all = Items[0].Item1.GetEndpointCodes();
            // A non-empty third code selects the compact form: left code, that code, the length
            // from SegmentLengths[1], right code; otherwise every vertex is written.
            if (!string.IsNullOrEmpty(all[2]))
            {
                btx.SetLwg(all[0]); //空着填数量
                if (null != all[2])
                    btx.AddBH(all[2]);
                btx.AddLength((SLength)GeometryExtensions.GeometryHelpers.RoundIntFiveDecimals(Items[0].Item1.SegmentLengths[1]));
                btx.SetRwg(all[1]); //空着填数量
            }
            else
            {
                btx.AddPoint(Items[0].Item1.Vertices[0].X, Items[0].Item1.Vertices[0].Y, 0);
                if (!string.IsNullOrEmpty(all[0]))
                    btx.AddJentou("定型 " + all[0], 0);
                for (int j = 1; j < Items[0].Item1.Vertices.Count; ++j)
                {
                    btx.AddPoint(Items[0].Item1.Vertices[j].X, Items[0].Item1.Vertices[j].Y, 0);
                    btx.AddLength((SLength)GeometryUtils.GeometryHelpers.ToRoundedInt((Items[0].Item1.Vertices[j] - Items[0].Item1.Vertices[j - 1]).Length()));
                }
                if (!string.IsNullOrEmpty(all[1]))
                    btx.AddJentou("定型 " + all[1], 0);
            }

            btx.SLJBZJ = new SL_JB_ZJ(sl, Items[0].Item1.Basis.JB, Items[0].Item1.Basis.ZJ);
            // Remark is the distinct labels joined by 、, a space, then the length breakdown.
            btx.BeiZhu = string.Join("、", dzs) + " " + beizhu.TrimEnd('+');

            btx.End();
        }
    }
}
