/*
 * Interactively renumbers tagged drawing entities in batches: the user selects objects, and each
 * one gets a label built from the current number string. The method reads each entity's
 * application XData to sort it into one of nine wrapper lists, and derives one label colour from
 * the first recognised entity. Steps run in this order: collect, compute the colour, total the
 * jack lengths, label the objects, commit. Which labelling scheme runs depends on which
 * StringTable markers the number string contains. After a commit it stores the next number in
 * LastBianHao and calls itself to prompt again, until a prompt returns no OK result.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using CADDraw.Shape;
using CADDraw.Tool;
using Autodesk.AutoCAD.ApplicationServices;
using System.Text.RegularExpressions;
using CADDraw.Control;
using System.Security.Cryptography;
using System.Management;

namespace CADDraw.Control
{
    public partial class ToolCenter : UserControl
    {
        /// <summary>
        /// Returns the number string to continue from: the value in LastBianHao after the last
        /// committed batch, or the caller's string when an OK selection is empty. If the first
        /// prompt is cancelled, it returns whatever LastBianHao already held.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CoverBianHao(string ExBH)
        {
            // If the marker is present, one substring is swapped for another before the string is
            // shown or split, so every branch below sees the rewritten form.
            if (ExBH.Contains(StringTable.Get(84890)))
            {
                ExBH = ExBH.Replace(StringTable.Get(84896), StringTable.Get(84902));
            }
            // Only entities that carry XData registered under AutoDraw.AppName can be picked;
            // everything else is filtered out by the editor.
            SelectionFilter selectionFilter = new SelectionFilter(new TypedValue[] {

                new TypedValue((Int32)DxfCode.ExtendedDataRegAppName,AutoDraw.AppName)});
            PromptSelectionOptions options = new PromptSelectionOptions();
            // The prompt text wraps the current number string, so the user sees which label the
            // next batch will start from.
            options.MessageForAdding = StringTable.Get(84908) + ExBH + StringTable.Get(84930);
            PromptSelectionResult res = Tools.WorkingEditor.GetSelection(options, selectionFilter);

            // Any status other than OK (for example a cancelled prompt) skips all work and falls
            // through to return LastBianHao unchanged.
            if (res.Status == PromptStatus.OK)
            {
                SelectionSet ss = res.Value;
                // An OK result with no objects returns the string as it stands, without committing
                // anything or updating LastBianHao.
                if (ss.Count == 0)
                {
                    return ExBH;
                }
                List<SteelShape> steels = new List<SteelShape>();
                List<SteelShape> steels1 = new List<SteelShape>();
                List<Ban_FenBuJin> banfbs = new List<Ban_FenBuJin>();
                List<Ban_FenBuJin> wendubans = new List<Ban_FenBuJin>();
                List<Q_SPJ> qspjs = new List<Q_SPJ>();
                List<Q_LiJin> liquans = new List<Q_LiJin>();
                List<JC_ChengTai> jiachengs = new List<JC_ChengTai>();
                List<PolyLineShape> gujias = new List<PolyLineShape>();
                List<GuJin> gujins = new List<GuJin>();
                List<LaGou> lagous = new List<LaGou>();
                // One transaction covers reading, relabelling and writing back for the whole
                // batch; it is committed only at the end of the try block.
                Transaction acTrans = Tools.WorkingTransaction();
                try
                {
                    // -1 means that no entity has supplied a colour yet; the first recognised
                    // entity sets it, and later entities leave it alone.
                    int BanColor = -1;
                    for (int i = 0; i < ss.Count; i++)
                    {
                        DBObject obj = acTrans.GetObject(ss[i].ObjectId, OpenMode.ForRead);
                        ResultBuffer buffer = obj.GetXDataForApplication(AutoDraw.AppName);
                        if (buffer != null)
                        {
                            // Element 0 of the XData is the registered application name, so
                            // element 1 holds the type code as a short that drives the
                            // classification below.
                            short type = (short)buffer.AsArray()[1].Value;
                            // Lines split into four lists by type code: board-like types go to
                            // steels and Hou boards go to steels1; the other two lists hold GuJin
                            // and LiJin wrappers.
                            if (obj is Line line)
                            {
                                if (type == (short)BoardType.Ban || type == (short)BoardType.Fen || type == (short)BoardType.Yaban)
                                {
                                    steels.Add(new SteelShape(line, buffer.AsArray()));
                                }
                                else if (type == (short)BoardType.Hou)
                                {
                                    steels1.Add(new SteelShape(line, buffer.AsArray()));
                                }
                                else if (type == (short)GuJinBzModuleType.GuJin)
                                {
                                    gujins.Add(new GuJin(line, buffer.AsArray()));
                                }
                                else if (type == (short)QbzComponentType.LiJin)
                                {
                                    liquans.Add(new Q_LiJin(line, buffer.AsArray()));
                                }

                                // This sits outside the type tests, so any tagged Line sets the
                                // colour, even one whose type matched none of the branches above.
                                if (BanColor == -1)
                                {
                                    // ColorIndex % 7 folds the index into 0..6 before the
                                    // remapping that follows the loop.
                                    BanColor = line.ColorIndex % 7;
                                }
                            }
                            else if (obj is DBText text)
                            {
                                if (type == (short)Ban_WendubanType.Fenban)
                                {
                                    banfbs.Add(new Ban_FenBuJin(text, buffer.AsArray(), '分'));
                                }
                                else if (type == (short)Ban_WendubanType.Wendu)
                                {
                                    wendubans.Add(new Ban_FenBuJin(text, buffer.AsArray(), '温'));
                                }
                                // Tagged text also sets the colour regardless of whether it was
                                // classified as a Fen or Wendu board label.
                                if (BanColor == -1)
                                {
                                    BanColor = text.ColorIndex % 7;
                                }
                            }
                            else if (obj is BlockReference br)
                            {
                                if (type == (short)QbzComponentType.SpJ)
                                {
                                    qspjs.Add(new Q_SPJ(br, buffer.AsArray()));
                                }
                                else if (type == (short)GaizhuangState.ChengTai)
                                {
                                    // JC_ChengTai takes the open transaction as well as the block
                                    // reference, unlike the other wrappers, which are built from
                                    // the entity and its XData.
                                    jiachengs.Add(new JC_ChengTai(acTrans, br));
                                }
                                if (BanColor == -1)
                                {
                                    // A block reference has no useful colour of its own here, so
                                    // the colour comes from the first entity in its block
                                    // definition; an empty definition leaves the value at -1.
                                    BlockTable blockTable = BlockTools.WorkingBlockTable(acTrans);
                                    foreach (ObjectId id in (acTrans.GetObject(blockTable[br.Name], OpenMode.ForRead) as BlockTableRecord))
                                    {
                                        BanColor = (acTrans.GetObject(id, OpenMode.ForRead) as Entity).ColorIndex % 7;
                                        break;
                                    }
                                }
                            }
                            else if (obj is Polyline polyline)
                            {
                                // Unlike the other entity kinds, a polyline sets the colour only
                                // when its type is one of the two that is collected.
                                if (type == (short)QbzPolylineType.GuJia || type == (short)GuJinBzModuleType.GuJinbao)
                                {
                                    if (type == (short)QbzPolylineType.GuJia)
                                    {
                                        gujias.Add(new PolyLineShape(polyline, buffer.AsArray()));
                                    }
                                    else if (type == (short)GuJinBzModuleType.GuJinbao)
                                    {
                                        lagous.Add(new LaGou(polyline, buffer.AsArray()));
                                    }
                                    if (BanColor == -1)
                                    {
                                        BanColor = polyline.ColorIndex % 7;
                                    }
                                }
                            }
                        }
                    }
                    // Remaps 0..6 so the label colour differs from the source colour: 0→1, 1→2,
                    // 2→3, 3→4, 4→6, 5→6, 6→1. If nothing set a colour, -1 becomes 0.
                    if (BanColor <= 5)
                    {
                        if (BanColor != 4)
                        {
                            BanColor = BanColor + 1;
                        }
                        else
                        {
                            BanColor = BanColor + 2;
                        }
                    }
                    else
                    {
                        BanColor = BanColor - 5;
                    }
                    //合计千斤顶
                    foreach (Q_SPJ item in qspjs)
                    {
                        // SpjNum is the regex match taken from the jack's instruction text. An
                        // instruction with no match gives an empty string, Convert.ToInt32 throws,
                        // and the finally block disposes the transaction without a commit.
                        item.SpjNum = Convert.ToInt32(new Regex(StringTable.Get(84936)).Match(item.SpjIns).Value);
                        // Length starts as the start-to-end distance. Each LiJin that the jack
                        // crosses adds OutDiam + Thickness: for example, 1000 plus two crossings
                        // with diameter 50 and thickness 10 gives 1120.
                        item.Length = (item.End - item.Spt).Length; //添加长度
                        foreach (Q_LiJin lj in liquans)
                        {
                            if (item.IsCrossTK(lj))
                            {
                                item.Q_Lijins.Add(lj);
                                item.Length += (lj.JuL.OutDiam + lj.Thickness);
                            }
                        }
                    }
                    // Grouped numbering: each list is sorted, and identical neighbours share one
                    // number. The lists run in a fixed order, and each one starts from the number
                    // string left by the one before.
                    if (ExBH.Contains(StringTable.Get(84970)))
                    {
                        // When no list has two or more members, a message is shown and ReNumBer is
                        // called, and numbering below still proceeds for this batch.
                        if (steels1.Count < 2 && steels.Count < 2 && wendubans.Count < 2 && banfbs.Count < 2 && qspjs.Count < 2 && jiachengs.Count < 2 && gujias.Count < 2 && gujins.Count < 2 && lagous.Count < 2)
                        {
                            System.Windows.Forms.MessageBox.Show(StringTable.Get(84978));
                            ReNumBer();
                        }
                        // The Fen and Wendu text lists and the Hou boards are numbered by helpers
                        // that advance ExBH through ref, so the steels start after them.
                        NumberFenWenBan(banfbs, ref ExBH, StringTable.Get(85014), BanColor);
                        NumberFenWenBan(wendubans, ref ExBH, StringTable.Get(85020), BanColor);
                        NumberHouBan(steels1, ref ExBH, BanColor);
                        if (steels.Count > 0)
                        {
                            for (int i = 0; i < steels.Count; i++)
                            {
                                // BJL is the length rounded up by QZ. SortLength adds the joints' lengths
                                // (ChuCjJu) and WChangDi to it.
                                steels[i].BJL = Tools.ceiling(steels[i].Length, steels[i].QZ);
                                steels[i].SortLength = steels[i].BJL + steels[i].ChuCjJu + steels[i].WChangDi;
                                // When a board has no joints, FirstJointDistance keeps whatever
                                // value it already had, and that value still feeds the sort.
                                if (steels[i].JieTous.Count > 0) steels[i].FirstJointDistance = steels[i].JieTous[0].Distance;
                            }
                            // LINQ OrderBy is stable, so each later OrderByDescending re-sorts the
                            // whole list. BJL becomes the primary key, then GangType,
                            // FirstJointDistance and SortLength, and earlier keys only break ties.
                            var lstsort = steels.OrderByDescending(c => c.SortLength).OrderByDescending(c => c.FirstJointDistance).OrderByDescending(c => c.GangType).OrderByDescending(c => c.BJL).ToList();
                            //开始编号
                            string[] strarr = Tools.SplitBianHao(ExBH);
                            // SplitBianHao must return at least four parts, with part 1 numeric;
                            // otherwise the index or Convert.ToInt32 throws.
                            int bh = Convert.ToInt32(strarr[1]);
                            //重新序号
                            for (int i = 0; i < lstsort.Count; i++)
                            {
                                // Only adjacent items are compared, so equal boards share a number
                                // only if the sort placed them next to each other. With a start of
                                // 7 and items A, A, B, the labels are 7, 7 and 8.
                                if (i > 0 && !lstsort[i].SameAttributes(lstsort[i - 1])) bh++;
                                // Labels use parts 0, number and 3; part 2 appears only in the
                                // carried-forward number string.
                                lstsort[i].BH = strarr[0] + bh + strarr[3];
                                lstsort[i].GetLine(true, false, BanColor);
                            }
                            // The next batch starts one past the last number used: with last bh 8,
                            // ExBH gets 9 plus part 2 and part 3.
                            ExBH = strarr[0] + (bh + 1) + strarr[2] + strarr[3];
                        }
                        if (qspjs.Count > 0)
                        {
                            // With the stable sort, SpjNum descending is the primary key and
                            // Length descending breaks ties; GarvoriaType then decides which
                            // neighbours share a number.
                            var lstsort = qspjs.OrderByDescending(c => c.Length).OrderByDescending(c => c.SpjNum).ToList();
                            string[] strs = Tools.SplitBianHao(ExBH);
                            int no = Convert.ToInt32(strs[1]);
                            for (int i = 0; i < lstsort.Count; i++)
                            {
                                if (i > 0 && !lstsort[i].GarvoriaType(lstsort[i - 1])) no++;
                                // ChuLiSpjZiF combines the jack's existing number with the new
                                // label. The resulting text is written by SpjNoji, and then the
                                // block data is updated.
                                lstsort[i].Number = ChuLiSpjZiF(lstsort[i].Number, strs[0] + no + strs[3]);
                                lstsort[i].SpjNoji(lstsort[i].Number, acTrans, BanColor);
                                lstsort[i].UpdateBlock(acTrans);
                            }
                            ExBH = strs[0] + (no + 1) + strs[2] + strs[3];
                        }
                        if (jiachengs.Count > 0)
                        {
                            // Ascending sorts chained this way make State primary, then
                            // CompareLength, then Position.
                            var lstsort = jiachengs.OrderBy(c => c.Position).OrderBy(c => c.CompareLength).OrderBy(c => c.State).ToList();
                            string[] bzarr = Tools.SplitBianHao(ExBH);
                            int bzbh = Convert.ToInt32(bzarr[1]);
                            // Marks which items already have a label, so the outer loop skips the
                            // members of a run that was labelled while scanning forward.
                            bool[] bzbool = new bool[lstsort.Count];
                            for (int i = 0; i < lstsort.Count; i++)
                            {
                                if (!bzbool[i])
                                {
                                    lstsort[i].Mark = bzarr[0] + bzbh + bzarr[3];
                                    lstsort[i].Recolor(acTrans, BanColor);
                                    bzbool[i] = true;
                                    // Extends the current label over the following items until the
                                    // first one that is not IsSameAs the run's first item. Each
                                    // run is therefore contiguous, and the run ends at the first
                                    // mismatch.
                                    for (int j = i + 1; j < lstsort.Count; j++)
                                    {
                                        if (!lstsort[i].IsSameAs(lstsort[j]))
                                        {
                                            break;
                                        }
                                        lstsort[j].Mark = bzarr[0] + bzbh + bzarr[3];
                                        lstsort[j].Recolor(acTrans, BanColor);
                                        bzbool[j] = true;
                                    }
                                    // The counter moves on after every run, so it already holds
                                    // the next unused number when the loop ends.
                                    bzbh++;
                                }
                            }
                            // Unlike the other lists, no +1 is added: runs of 2, 1 and 2 starting
                            // at 7 give 7, 7, 8, 9, 9 and leave bzbh at 10, which becomes the next
                            // start.
                            ExBH = bzarr[0] + (bzbh) + bzarr[2] + bzarr[3];
                        }
                        if (gujias.Count > 0)
                        {
                            // The effective order is Area descending, then Width, then Length;
                            // IsSameAs then groups adjacent equal outlines.
                            var lstsort = gujias.OrderByDescending(c => c.Length).OrderByDescending(c => c.Width).OrderByDescending(c => c.Area).ToList();
                            string[] bharr = Tools.SplitBianHao(ExBH);
                            int bh = Convert.ToInt32(bharr[1]);
                            for (int i = 0; i < lstsort.Count; i++)
                            {
                                if (i > 0 && !lstsort[i].IsSameAs(lstsort[i - 1]))
                                {
                                    bh++;
                                }
                                lstsort[i].BH = bharr[0] + bh + bharr[3];
                                // getEntity(true, false) rewrites the outline with its new BH;
                                // unlike boards and jacks, no colour is passed.
                                lstsort[i].getEntity(true, false);
                            }
                            ExBH = bharr[0] + (bh + 1) + bharr[2] + bharr[3];
                        }
                        if (gujins.Count > 0)
                        {
                            // GuJin items sort by Area descending with GujinL as the tie-breaker,
                            // and each item's number is written back through AddXData.
                            var lstsort = gujins.OrderByDescending(c => c.GujinL).OrderByDescending(c => c.Area).ToList();
                            string[] bharr = Tools.SplitBianHao(ExBH);
                            int bh = Convert.ToInt32(bharr[1]);
                            for (int i = 0; i < lstsort.Count; i++)
                            {
                                if (i > 0 && !lstsort[i].IsSame(lstsort[i - 1]))
                                {
                                    bh++;
                                }
                                lstsort[i].BH = bharr[0] + bh + bharr[3];
                                lstsort[i].AddXData();
                            }
                            ExBH = bharr[0] + (bh + 1) + bharr[2] + bharr[3];
                        }
                        if (lagous.Count > 0)
                        {
                            // LaGou items sort by LaGouSize ascending, then Square ascending, then
                            // Width descending, and each is stored with SaveXData.
                            var lstsort = lagous.OrderByDescending(c => c.Width).OrderBy(c => c.Square).OrderBy(c => c.LaGouSize).ToList();
                            string[] bharr = Tools.SplitBianHao(ExBH);
                            int bh = Convert.ToInt32(bharr[1]);
                            for (int i = 0; i < lstsort.Count; i++)
                            {
                                if (i > 0 && !lstsort[i].IsSame(lstsort[i - 1]))
                                {
                                    bh++;
                                }
                                lstsort[i].BH = bharr[0] + bh + bharr[3];
                                lstsort[i].SaveXData();
                            }
                            ExBH = bharr[0] + (bh + 1) + bharr[2] + bharr[3];
                        }
                    }
                    else if (ExBH.Contains(StringTable.Get(85026)) || ExBH == StringTable.Get(85034) || !ExBH.Contains(StringTable.Get(85040)))
                    {
                        //是加骨编号、具体编号
                        string fenwenban = ExBH == StringTable.Get(85046) ? "" : ExBH;
                        // For this marker, the label is split out of the string with part 2
                        // dropped, and the string advances by one. Without the marker, ExBH is
                        // left unchanged, so the next prompt reuses the same label.
                        if (ExBH.Contains(StringTable.Get(85052)))
                        {
                            //加骨编号,上方的没有号，需要分割编号，左边的一样的编号，右边的用下一个号
                            string[] bzarr = Tools.SplitBianHao(ExBH);
                            fenwenban = bzarr[0] + bzarr[1] + bzarr[3];
                            ExBH = bzarr[0] + (Convert.ToInt32(bzarr[1]) + 1) + bzarr[2] + bzarr[3];
                        }
                        for (int i = 0; i < banfbs.Count; i++)
                        {
                            banfbs[i].Name = fenwenban;
                            banfbs[i].UpdateText(true, StringTable.Get(85060), BanColor);
                        }
                        for (int i = 0; i < wendubans.Count; i++)
                        {
                            wendubans[i].Name = fenwenban;
                            wendubans[i].UpdateText(true, StringTable.Get(85066), BanColor);
                        }
                        for (int i = 0; i < steels.Count; i++)
                        {
                            steels[i].BH = fenwenban;
                            steels[i].GetLine(true, false, BanColor);
                        }
                        for (int i = 0; i < steels1.Count; i++)
                        {
                            steels1[i].BH = fenwenban;
                            steels1[i].GetLine(true, false, BanColor);
                        }
                        for (int i = 0; i < qspjs.Count; i++)
                        {
                            qspjs[i].Number = fenwenban;
                            // The block's data is written back before the text here, but after it
                            // in the other branches.
                            qspjs[i].UpdateBlock(acTrans);
                            qspjs[i].SpjNoji(fenwenban, acTrans, BanColor);
                        }
                        for (int i = 0; i < jiachengs.Count; i++)
                        {
                            jiachengs[i].Mark = fenwenban;
                            jiachengs[i].Recolor(acTrans, BanColor);
                        }
                        for (int i = 0; i < gujias.Count; i++)
                        {
                            gujias[i].BH = fenwenban;
                            gujias[i].getEntity(true, false);
                        }
                        for (int i = 0; i < gujins.Count; i++)
                        {
                            gujins[i].BH = fenwenban;
                            gujins[i].AddXData();
                        }
                        for (int i = 0; i < lagous.Count; i++)
                        {
                            lagous[i].BH = fenwenban;
                            lagous[i].SaveXData();
                        }
                    }
                    else if (ExBH.Contains(StringTable.Get(85072)))
                    {
                        //分割编号，分前后；横向还是列向，奇偶号
                        string[] ss1 = Tools.SplitBianHao(ExBH);
                        int no = Convert.ToInt32(ss1[1]);
                        // When this marker is present, items are ordered by position; otherwise
                        // each list keeps its selection order.
                        bool znum = ExBH.Contains(StringTable.Get(85078));
                        //按左边的优化顺序；
                        if (steels.Count > 0)
                        {
                            // Stable chained sorts make Y ascending the primary key with X
                            // breaking ties, so items are taken row by row from the lowest Y.
                            var lsts = znum ? steels.OrderBy(c => c.CenterPoint().X).OrderBy(c => c.CenterPoint().Y).ToList() : steels;
                            //优化板
                            foreach (var item in lsts)
                            {
                                item.BH = ss1[0] + (no) + ss1[3];
                                item.GetLine(true, false, BanColor);
                                no++;
                            }
                        }
                        if (steels1.Count > 0)
                        {
                            var lsts = znum ? steels1.OrderBy(c => c.CenterPoint().X).OrderBy(c => c.CenterPoint().Y).ToList() : steels1;
                            // Records the BanSign values already numbered, so the inner loop can
                            // give the same label to every later board with that sign and the
                            // outer loop skips them.
                            List<long> booll = new List<long>();
                            foreach (var item in lsts)
                            {
                                if (!booll.Contains(item.BanSign))
                                {
                                    booll.Add(item.BanSign);
                                    string nobh = ss1[0] + (no) + ss1[3];
                                    item.BH = nobh;
                                    item.GetLine(true, false, BanColor);
                                    // IndexOf finds the current item's position, so only boards
                                    // after it are searched for the same BanSign.
                                    for (int i = lsts.IndexOf(item) + 1; i < lsts.Count; i++)
                                    {
                                        if (lsts[i].BanSign == item.BanSign)
                                        {
                                            lsts[i].BH = nobh;
                                            lsts[i].GetLine(true, false, BanColor);
                                        }
                                    }
                                    no++;
                                }
                            }
                        }
                        //优化分文横板
                        for (int g = 0; g < 2; g++)
                        {
                            List<Ban_FenBuJin> items = new List<Ban_FenBuJin>();
                            // Pass 0 handles the Fen text labels and pass 1 the Wendu labels; an
                            // empty list leaves items empty and the pass does nothing.
                            if (g == 0 && banfbs.Count > 0)
                            {
                                items = znum ? banfbs.OrderBy(c => c.YAnGarvoria.X).OrderBy(c => c.YAnGarvoria.Y).ToList() : banfbs;
                            }
                            if (g == 1 && wendubans.Count > 0)
                            {
                                items = znum ? wendubans.OrderBy(c => c.YAnGarvoria.X).OrderBy(c => c.YAnGarvoria.Y).ToList() : wendubans;
                            }

                            List<long> al = new List<long>();
                            for (int i = 0; i < items.Count; i++)
                            {
                                if (!al.Contains(items[i].YS))
                                {
                                    al.Add(items[i].YS);
                                    string nob = ss1[0] + (no) + ss1[3];
                                    items[i].Name = nob;
                                    items[i].UpdateText(true, (g == 0 ? StringTable.Get(85090) : StringTable.Get(85084)), BanColor);
                                    // Only the first later item with the same YS is paired,
                                    // because of the break. A third item with that YS is skipped
                                    // by the al check and keeps its old name.
                                    for (int j = i + 1; j < items.Count; j++)
                                    {
                                        if (items[j].YS == items[i].YS)
                                        {
                                            items[j].Name = nob;
                                            // The paired item is rewritten with a different
                                            // StringTable argument than the first item of the
                                            // pair.
                                            items[j].UpdateText(true, (g == 0 ? StringTable.Get(85102) : StringTable.Get(85096)), BanColor);
                                            break;
                                        }
                                    }
                                    no++;
                                }
                            }
                        }
                        //序号· 把千斤顶放置在后面再进行别的设备排序。
                        if (qspjs.Count > 0)
                        {
                            // Jacks are numbered after the boards and text labels. Their text is
                            // written before the block data, the reverse of the order in the
                            // single-label branch.
                            var lsts = znum ? qspjs.OrderBy(c => c.Position.X).OrderBy(c => c.Position.Y).ToList() : qspjs;
                            foreach (var item in lsts)
                            {
                                string nob = ChuLiSpjZiF(item.Number, ss1[0] + (no) + ss1[3]);
                                item.Number = nob;
                                item.SpjNoji(nob, acTrans, BanColor);
                                item.UpdateBlock(acTrans);
                                no++;
                            }
                        }
                        //优化加撑
                        if (jiachengs.Count > 0)
                        {
                            var lsts = znum ? jiachengs.OrderBy(c => c.Position.X).OrderBy(c => c.Position.Y).ToList() : jiachengs;
                            foreach (var item in lsts)
                            {
                                item.Mark = ss1[0] + (no) + ss1[3];
                                item.Recolor(acTrans, BanColor);
                                no++;
                            }
                        }
                        //优化轮廓
                        if (gujias.Count > 0)
                        {
                            var lsts = znum ? gujias.OrderBy(c => c.YCenter.X).OrderBy(c => c.YCenter.Y).ToList() : gujias;
                            foreach (var item in lsts)
                            {
                                item.BH = ss1[0] + (no) + ss1[3];
                                item.getEntity(true, false);
                                no++;
                            }
                        }
                        //优化轮廓骨筋
                        if (gujins.Count > 0)
                        {
                            var lsts = znum ? gujins.OrderBy(c => c.Center.X).OrderBy(c => c.Center.Y).ToList() : gujins;
                            foreach (var item in lsts)
                            {
                                item.BH = ss1[0] + (no) + ss1[3];
                                item.AddXData();
                                no++;
                            }
                        }
                        //优化轮廓拉筋
                        if (lagous.Count > 0)
                        {
                            var lsts = znum ? lagous.OrderBy(c => c.ZhongxinSaveG().X).OrderBy(c => c.ZhongxinSaveG().Y).ToList() : lagous;
                            foreach (var item in lsts)
                            {
                                item.BH = ss1[0] + (no) + ss1[3];
                                item.SaveXData();
                                no++;
                            }
                        }
                        // no has already been incremented past the last label, so it is carried
                        // forward as is, together with parts 2 and 3.
                        ExBH = ss1[0] + (no) + ss1[2] + ss1[3];
                    }
                    // Commit happens only if every step succeeded. Disposing an uncommitted
                    // AutoCAD transaction in the finally block discards all changes from this
                    // batch.
                    acTrans.Commit();
                }
                finally
                {
                    if (acTrans != null)
                    {
                        acTrans.Dispose();
                    }
                }
                // The static field keeps the next starting number, so both outer calls and later
                // independent calls can return or reuse it.
                LastBianHao = ExBH;
                //---调用生成标号
                CoverBianHao(ExBH);
            }
            return LastBianHao;
        }
    }
}
