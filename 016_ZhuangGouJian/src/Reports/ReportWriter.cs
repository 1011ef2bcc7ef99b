/*
 * Accumulates report items in three static lists across calls, then writes them to a BookOutput.
 * Section labels are grouped by nearness to each group's first label; takeoff labels are split per
 * path and grouped with the first group whose first item absorbs them; pipe runs get their
 * segments computed and join the first group whose first run merges with them. ResetGroups clears
 * all three lists; WriteSections clears only the section list after writing, and WriteReport
 * clears neither of the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using System.Windows.Forms;
using System.Reflection;
using Annotations;
using Routing;

namespace Reports
{
    class ReportWriter
    {
        /// <summary>
        /// Null means nothing added since the last reset; the Add methods create the lists on
        /// demand.
        /// </summary>
        static List<PointProximity.PointLabel[]> WangJia = null;
        static List<Takeoff.TakeoffGroup> DingShi = null;
        static List<BillOfMaterials.ScheduleGroup> WgFeniXi = null;
        internal static void ResetGroups()
        {
            WangJia = null;
            DingShi = null;
            WgFeniXi = null;
        }
        internal static void AddSection(PointProximity.PointLabel wgj)
        {
            if (null == WangJia) WangJia = new List<PointProximity.PointLabel[]>();
            bool b = true;
            for (int i = 0; i < WangJia.Count; ++i)
            {
                // Only each group's first label is compared, and the first near group wins.
                b = !(WangJia[i][0].IsNear(wgj));
                if (!b)
                {
                    // Append takes the array by ref, and a List indexer cannot be passed by ref,
                    // so the array is copied out, grown and stored back.
                    var t1 = WangJia[i]; //不能直接往子元素添加
                    GeometryExtensions.GeometryHelpers.Append(ref t1, wgj);
                    WangJia[i] = t1;
                    return;
                }
            }

            if (b)
                WangJia.Add(new PointProximity.PointLabel[] { wgj });
        }
        /// <summary>
        /// Iterates WangJia directly, so at least one AddSection must precede this call since the
        /// last reset or write.
        /// </summary>
        internal static void WriteSections(BookOutput btx, int JSL)
        {
            foreach (var allwj in WangJia)
            {
                string beizhu = "";
                var wang = allwj[0];
                int sl = 0;
                foreach (var ONEallwj in allwj)
                {
                    beizhu += ONEallwj.BuildLabel() + "、";
                    // Quantity sums Ordinal over the group; the first label supplies Style and
                    // Position.
                    sl += ONEallwj.Ordinal;
                }

                btx.Start();
                btx.JSL = JSL;
                btx.SLJBZJ = new Grand.SL_JB_ZJ(sl, wang.Style.JB, wang.Style.ZJ);
                btx.BeiZhu = beizhu.TrimEnd(',');
                btx.AddBH(StringTable.ResourceStrings.phdteOv8Jp(10406));
                // Position X and Y are written as two separate lengths.
                btx.AddLength(wang.Position.X);
                btx.AddLength(wang.Position.Y);
                btx.End();
            }
            WangJia = null; //计总后释放
        }
        internal static void AddTakeoffItem(PipeLabel ms, int num)
        {
            // Every clone is grouped on its own, each with the same num.
            var all = ms.CloneForEachPath();
            if (DingShi == null) DingShi = new List<Takeoff.TakeoffGroup>();
            all.ForEach(F =>
            {
                bool isNew = true;
                for (int i = 0; i < DingShi.Count; ++i)
                {
                    // AddItem on the indexer copy still lands in the stored group because the
                    // struct shares its List.
                    if (DingShi[i].Items[0].Item1.TryAbsorb(F))
                    {
                        //合计
                        DingShi[i].AddItem(F, num);
                        isNew = false;
                        break;
                    }
                }
                if (isNew)
                    DingShi.Add(new Takeoff.TakeoffGroup(F, num));
            });
        }
        internal static void AddScheduleItem(PipeRun wg, int num)
        {
            // Segments are computed before TryMerge compares this run with existing groups.
            wg.ComputeSegments();
            if (WgFeniXi == null) WgFeniXi = new List<BillOfMaterials.ScheduleGroup>();
            for (int i = 0; i < WgFeniXi.Count; ++i)
            {
                if (WgFeniXi[i].Items[0].Item1.TryMerge(wg))
                {
                    //合计
                    WgFeniXi[i].AddItem(wg, num);
                    return;
                }
            }
            WgFeniXi.Add(new BillOfMaterials
                .ScheduleGroup(wg, num));
        }
        internal static void WriteReport(BookOutput btx)
        {
            // Schedule rows are written before takeoff rows; any exception stops writing and is
            // shown with this method's full name.
            try
            {
                if (null != WgFeniXi) WgFeniXi.ForEach(F => F.WriteSchedule(btx));
                if (null != DingShi) DingShi.ForEach(F => F.WriteTakeoff(btx));
            }
            catch (Exception ex)
            {
                MessageBox.Show("" + ex.Message + "\n" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
