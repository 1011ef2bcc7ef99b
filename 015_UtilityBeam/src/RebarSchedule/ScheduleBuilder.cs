/*
 * Gathers plate rebar pieces and cover bars into groups and writes each group as table entries
 * through Grand.BookOutput. Add puts a plate into the first existing BarGroup whose TryMerge
 * accepts it and otherwise starts a new group, while AddCoverBar always starts a new
 * CoverBarGroup; both record the piece's code in BianHaos once. The write methods sort those codes
 * in place with Grand.Text.SortText and emit groups code by code, with WriteAll passing each batch
 * to WriteData. The constructor creates the two shared lists, and WriteAll removes the groups it
 * writes first from that shared list.
 */
using System.Collections.Generic;
using System.Linq;
using UtilityBeam;

namespace RebarSchedule
{
    /// <summary>
    /// 构件清单导出，梁板整理，多根不同类型广联达图合并在一起时，表格合并后的表达问题
    /// </summary>
    internal class ScheduleBuilder
    {
        /// <summary>
        /// Every group built so far, in creation order; a plate only joins the first group in this
        /// order that accepts it.
        /// </summary>
        private List<BarGroup> datas = null;
        /// <summary>
        /// Distinct codes in first-seen order until a write method sorts them in place.
        /// </summary>
        private List<string> BianHaos = null;
        internal void Add(RooPlateGangJin plate)
        {
            if (!BianHaos.Contains(plate.BianHao)) BianHaos.Add(plate.BianHao);
            foreach (var data in datas)
            {
                // The scan stops at the first match, so a plate is never counted in two groups.
                if (data.TryMerge(plate)) return;//合并
            }
            datas.Add(new BarGroup(plate));//新建
        }
        internal void AddCoverBar(CoverBar plate)
        {
            if (!BianHaos.Contains(plate.BianHao)) BianHaos.Add(plate.BianHao);
            // Cover bars are never merged, so two identical cover bars give two separate entries.
            datas.Add(new CoverBarGroup(plate));//新建
        }
        internal void WriteGroups(Grand.BookOutput book)
        {
            //写表格
            BianHaos.Sort((a, b) => Grand.Text.SortText(a, b));
            int i = 0;
            while (i < BianHaos.Count)
            {
                var bianhao = BianHaos[i];
                List<BarGroup> Data = datas.Where(F => ((CoverBarGroup)F).source.BianHao == bianhao).ToList();
                foreach (var item in Data)
                {
                    // Each cover bar group gives one entry: its code, remark, steel summary, bend
                    // label, then each length with a zero second value.
                    book.Start();

                    book.Name = bianhao;
                    book.BeiZhu = item.Remark;
                    book.SLJBZJ = item.steelInfo;
                    book.AddBH(((CoverBarGroup)item).GetBendLabel());
                    foreach (var hig in ((CoverBarGroup)item).GetLengths())
                    {
                        book.AddLength(hig, 0);
                    }
                    book.End();
                }
                i++;
            }
        }
        internal void WriteAll(Grand.BookOutput book)
        {
            //写表格
            BianHaos.Sort((a, b) => Grand.Text.SortText(a, b));
            int i = 0;
            while (i < BianHaos.Count)
            {
                var bianhao = BianHaos[i];
                // Groups whose first piece has layoutFlags above 3 are written under the bare code
                // and removed from datas, so the layout passes below and any later call do not see
                // them again.
                List<BarGroup> Data = datas.Where(F => F.pieces[0].BianHao == bianhao && F.pieces[0].layoutFlags > 3).ToList();
                if (Data.Count > 0)
                {
                    datas.RemoveAll(item => Data.Contains(item));
                    WriteData(book, Data, bianhao);
                }
                int san = 0;
                while (san < 4)
                {
                    Data = datas.Where(F => F.pieces[0].BianHao == bianhao && F.pieces[0].GetLayoutIndex() == san).ToList();
                    // Layout indexes 0 and 1 get 东西 in the title and 2 and 3 get 南北, followed by 跨
                    // and the first group's FangXiang.
                    if (Data.Count > 0)
                        WriteData(book, Data, bianhao + (san < 2 ? "东西" : "南北") + "跨" + Data[0].pieces[0].FangXiang);
                    san++;
                }
                i++;
            }
        }

        private void WriteData(Grand.BookOutput book, List<BarGroup> Data, string bianhao)
        {
            // A null or empty batch writes nothing and leaves book.Name unchanged.
            if (Data == null || Data.Count == 0) return;
            book.Name = bianhao;
            // Rows follow ascending GroupNumber of each group's first piece; this sort reorders
            // the caller's list.
            Data.Sort((a, b) => a.pieces[0].GroupNumber.CompareTo(b.pieces[0].GroupNumber));
            foreach (var data in Data)
            {
                book.Start();
                string pd = "";
                // The checks below treat an entry still at MaxValue as no hook angle, slot 0 for
                // the start and slot 1 for the end.
                double[] pdrd = new double[] { double.MaxValue, double.MaxValue };
                var Lines = data.pieces[0].BuildProfilePoints(pdrd);//获取计算后的点
                TelosModel line = data.pieces[0].startHook;
                // Example with four points and both angles set: point 0 adds no length, point 1
                // adds startHook.WgLen, point 2 adds the bar length, point 3 adds endHook.WgLen
                // and ends the loop.
                for (int san = 0; san < Lines.Count; san++)
                {
                    book.AddPoint(Lines[san].X, Lines[san].Y, 0);
                    book.AddJentou("", 0);
                    if (san == 0) continue;//第一个没有加长度
                    if (san == 1 && pdrd[0] != double.MaxValue)
                    {
                        book.AddLength((int)line.WgLen, 0);
                        pd += BeamSettings.GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(pdrd[0])) + "°";
                        continue;
                    }
                    // Past the start-hook case only the end hook can still be written, so line is
                    // switched here.
                    line = data.pieces[0].endHook;
                    if (san == Lines.Count - 1 && pdrd[1] != double.MaxValue)
                    {
                        book.AddLength((int)line.WgLen, 0);
                        pd += (pd == "" ? "" : " ") + BeamSettings.GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(pdrd[1])) + "°";
                        break;
                    }
                    var length = data.pieces[0].Length;
                    // Varying-length bars write both values from Length and set JSL to the number
                    // of merged pieces.
                    if (!data.pieces[0].Length.IsOne)
                    {
                        book.JSL = data.pieces.Count;
                        book.AddLength(length[0],length[1]);
                    }
                    else
                        book.AddLength(length[0], 0);
                }
                // The remark keeps the trailing comma even when no angle was found; angles are in
                // degrees, rounded by RoundToTenth and joined by a space.
                book.BeiZhu = data.Remark + "," + pd;
                // For fixed-length groups the quantity is the sum of SpecSummary.SL over all
                // merged pieces; varying-length groups keep the first piece's summary, since
                // TryMerge only merged them with equal SL.
                if (!data.IsMultiLength())
                    book.SLJBZJ = new Grand.SL_JB_ZJ(data.pieces.Sum(F => F.SpecSummary.SL), data.steelInfo.JB, data.steelInfo.ZJ);
                else
                    book.SLJBZJ = data.steelInfo;
                book.End();
            }
        }
        public ScheduleBuilder()
        {
            // Both lists must exist before Add, AddCoverBar or a write call runs.
            datas = new List<BarGroup>();
            BianHaos = new List<string>();
        }
        /// <summary>
        /// 筛选
        /// </summary>
        private class BarGroup
        {
            /// <summary>
            /// 合并的钢筋
            /// </summary>
            internal List<RooPlateGangJin> pieces = null;
            /// <summary>
            /// Grand.SL_JB_ZJ
            /// </summary>
            internal Grand.SL_JB_ZJ steelInfo = null;
            /// <summary>
            /// 备注
            /// </summary>
            internal string remark = "";
            /// <summary>
            /// Copied from the first plate; TryMerge only joins plates with the same value.
            /// </summary>
            internal int layoutFlags;
            /// <summary>
            /// 备注
            /// </summary>
            internal string Remark
            {
                get
                {
                    // Appends the distinct GroupNumbers of the merged pieces in ascending order,
                    // with no separator after remark; pieces numbered 3, 1, 3 give "1,3". Cover
                    // bar groups have null pieces, so only remark is returned.
                    string s = remark;
                    if (pieces != null)
                    {
                        //整理纵筋组
                        List<int> ZuHaos = new List<int>();
                        pieces.ForEach(F =>
                        {
                            if (!ZuHaos.Contains(F.GroupNumber)) ZuHaos.Add(F.GroupNumber);
                        });
                        if (ZuHaos.Count > 1) ZuHaos = ZuHaos.OrderBy(F => F).ToList();
                        s += string.Join(",", ZuHaos);
                    }
                    return s;
                }
            }
            internal bool IsMultiLength()
            {
                return !pieces[0].Length.IsOne;
            }
            internal BarGroup()
            {
                remark = "";
            }
            /// <summary>
            /// 这个类的初始化
            /// </summary>
            internal BarGroup(RooPlateGangJin plate)
            {
                remark = "";
                pieces = new List<RooPlateGangJin>() { plate };
                steelInfo = plate.SpecSummary;
                layoutFlags = plate.layoutFlags;
            }
            /// <summary>
            /// 筛选相同数据
            /// </summary>
            internal bool TryMerge(RooPlateGangJin plate)
            {
                if (layoutFlags != plate.layoutFlags) return false;
                if (pieces[0].BianHao != plate.BianHao) return false;
                if (steelInfo.ZJ != plate.SpecSummary.ZJ) return false;
                if (pieces[0].Length != plate.Length) return false;
                // Bars of varying length must also agree on segment count and quantity, because
                // their summary is later used as is rather than summed.
                if (!pieces[0].Length.IsOne)
                {
                    if (pieces[0].Lines.Length != plate.Lines.Length) return false;
                    if (steelInfo.SL != plate.SpecSummary.SL) return false;
                }
                // Hooks may match in either orientation: start with start and end with end, or
                // reversed so the plate's end matches our start and its start our end.
                if ((!pieces[0].startHook.Same(plate.startHook) ||
                    !pieces[0].endHook.Same(plate.endHook)) &&
                    (!pieces[0].startHook.Same(plate.endHook) ||
                    !pieces[0].endHook.Same(plate.startHook))) return false;
                pieces.Add(plate);
                return true;
            }
        }
        private class CoverBarGroup : BarGroup
        {
            internal CoverBar source;
            internal CoverBarGroup(CoverBar plate)
            {
                // Count is truncated to int for the quantity; pieces stays null, so Remark returns
                // only this text.
                remark = "洞口加筋"+ plate.spec.JJ + "";
                steelInfo = new Grand.SL_JB_ZJ((int)plate.Count, plate.spec.JBZJ.JB, plate.spec.JBZJ.ZJ);
                this.source = plate;
            }

            internal string GetBendLabel()
            {
                // The label depends only on which hook lengths are zero: both zero gives 上筋, only
                // start nonzero 上筋+腰筋, only end nonzero 下筋+腰筋, both nonzero all three parts.
                if (source.StartHook== 0 && source.EndHook== 0) return "上筋";
                else if (source.EndHook == 0) return "上筋+腰筋";
                else if (source.StartHook == 0) return "下筋+腰筋";
                else return "上筋+下筋+腰筋";
            }

            internal int[] GetLengths()
            {
                // Zero hooks are left out, so StartHook 0, Pitch 300, EndHook 150 gives [300,
                // 150].
                List<int> Higs = new List<int>();
                if (source.StartHook != 0) Higs.Add((int)source.StartHook);
                Higs.Add((int)source.Pitch);
                if (source.EndHook != 0) Higs.Add((int)source.EndHook);

                return Higs.ToArray();
            }
        }
    }
}
