/*
 * Collects cut items into five queues, stamping each with the current group number, and later
 * writes them as rows to a BookOutput, each row bracketed by Start and End. WriteTextItems is the
 * only writing entry point: it drains the text queue, then the primary and secondary queues, then
 * the paired and width queues. When Setup.QT_IsHebing is set, later items that match on key fields
 * are folded into an earlier one before it is written; width items are always folded on grade and
 * width. All queuing must happen before writing, and AdvanceGroup calls between groups decide
 * which primary and secondary items are written together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
namespace BookLayout
{
internal class BookLayoutWriter
{
    /// <summary>
    /// Stamped into GroupId by every Queue method; it starts at 0 and is only incremented, never
    /// reset, even after the queues are written.
    /// </summary>
    private int currentGroup;
    private List<CuttingModel.CutItem> widthItems;
    private List<CuttingModel.CutItem> pairedItems;
    /// <summary>
    /// Primary and secondary items are matched by GroupId when written, so partners must be queued
    /// under the same group number.
    /// </summary>
    private List<CuttingModel.CutItem> primaryItems;
    private List<CuttingModel.CutItem> secondaryItems;
    private List<CuttingModel.CutItem> textItems;

    /// <summary>
    /// Items queued after this call get a GroupId one higher, separating them from earlier primary
    /// and secondary partners.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void AdvanceGroup()
    {
        currentGroup++;
        return;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void QueueWidthItem(CuttingModel.CutItem item)
    {
        // CutItem is a struct, so the stamp is set on this copy, which is the one stored in the
        // list.
        item.GroupId = currentGroup;
        widthItems.Add(item);
        return;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void QueuePairedItem(CuttingModel.CutItem item)
    {
        item.GroupId = currentGroup;
        pairedItems.Add(item);
        return;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void QueuePrimaryItem(CuttingModel.CutItem item)
    {
        item.GroupId = currentGroup;
        primaryItems.Add(item);
        return;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void QueueSecondaryItem(CuttingModel.CutItem item)
    {
        item.GroupId = currentGroup;
        secondaryItems.Add(item);
        return;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void QueueTextItem(CuttingModel.CutItem item)
    {
        item.GroupId = currentGroup;
        textItems.Add(item);
        return;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void WriteWidthItems(Grand.BookOutput output)
    {
        if (widthItems.Count == 0)
        {
            return;
        }

        // Each pass takes the first queued item and folds in every later item with the same Grade
        // and Width; three such items with quantities 2, 3 and 1 give one row with quantity 6 and
        // the first item's Length.
        while (widthItems.Count > 0)
        {
            CuttingModel.CutItem item = widthItems[0];
            widthItems.RemoveAt(0);
            int index = 0;

            while (index < widthItems.Count)
            {
                CuttingModel.CutItem other = widthItems[index];
                if (other.Grade == item.Grade && other.Size.Width == item.Size.Width)
                {
                    item.Quantity += other.Quantity;
                    // Decrementing before the loop's increment leaves index unchanged, so the item
                    // that slid into this slot after RemoveAt is also checked.
                    widthItems.RemoveAt(index--);
                }

                index++;
            }

            output.Start();
            output.SLJBZJ = new Grand.SL_JB_ZJ(item.Quantity, item.Grade.JB, item.Grade.ZJ);
            output.JSL = item.Length;
            output.AddBH(item.Kind);
            output.AddLength(item.Size.Width, 0);
            output.End();
        }

        return;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void WritePairedItems(Grand.BookOutput output)
    {
        if (pairedItems.Count == 0)
        {
            return;
        }

        while (pairedItems.Count > 0)
        {
            CuttingModel.CutItem item = pairedItems[0];
            pairedItems.RemoveAt(0);
            // Merging happens only when the setting is on; otherwise each queued item becomes its
            // own row.
            if (BeamSettings.GeometryHelpers.Setup.QT_IsHebing)
            {
                int index = 0;

                while (index < pairedItems.Count)
                {
                    CuttingModel.CutItem other = pairedItems[index];
                    // Items merge only on equal Grade, Width, Height1 and Length, and when Height1
                    // is positive their quantities must also be equal: Height1 0 with quantities 2
                    // and 5 merges into 7, Height1 300 with 2 and 5 does not.
                    if (other.Grade == item.Grade
                        && other.Size.Width == item.Size.Width
                        && other.Size.Height1 == item.Size.Height1
                        && !(item.Size.Height1 > 0 && item.Quantity != other.Quantity)
                        && other.Length == item.Length)
                    {
                        // The absorbed item's Note and Remark are appended after a separator
                        // string, so the row's remark lists every merged item.
                        item.Remark += StringResources.StringTable.GetString2(40204) + other.Note + other.Remark;
                        item.Quantity += other.Quantity;
                        pairedItems.RemoveAt(index--);
                    }

                    index++;
                }
            }

            output.Start();
            output.SLJBZJ = new Grand.SL_JB_ZJ(item.Quantity, item.Grade.JB, item.Grade.ZJ);
            output.JSL = item.Length;
            output.BeiZhu = item.Note + item.Remark;
            output.AddBH(item.Kind);
            output.AddLength(item.Size.Width, item.Size.Height1);
            output.End();
        }

        return;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private CuttingModel.CutItem MergeDuplicates(CuttingModel.CutItem item, List<CuttingModel.CutItem> GuJinData, bool isLinear)
    {
        int index = 0;

        while (index < GuJinData.Count)
        {
            CuttingModel.CutItem other = GuJinData[index];
            if (other.Name == item.Name
                && other.Kind == item.Kind
                && other.Grade == item.Grade
                && other.SecondWidth == item.SecondWidth
                && other.Size.ToString() == item.Size.ToString()
                && !(other.Size.Height2 > 0 && item.Quantity != other.Quantity)
                && other.Length == item.Length)
            {
                item.Remark += StringResources.StringTable.GetString2(40210) + other.Note + other.Remark;
                // && binds tighter than ||, so Length is summed when Height2 is positive, or when
                // SecondWidth is positive and isLinear is false; otherwise Quantity is summed, so
                // two matches of quantity 4 give 8.
                if (item.Size.Height2 > 0 || item.SecondWidth > 0 && !isLinear)
                {
                    item.Length += other.Length;
                }
                else
                {
                    item.Quantity += other.Quantity;
                }

                GuJinData.RemoveAt(index--);
            }

            index++;
        }

        return item;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void WriteItem(Grand.BookOutput output, CuttingModel.CutItem item)
    {
        output.Start();
        output.SLJBZJ = new Grand.SL_JB_ZJ(item.Quantity, item.Grade.JB, item.Grade.ZJ);
        output.JSL = item.Length;
        output.BeiZhu = item.Name + item.Note + item.Remark;
        output.AddBH(item.Kind);
        if (item.Kind == StringResources.StringTable.GetString2(40216))
        {
            // For the one Kind compared above, four lengths are written: the smaller of Height1
            // and Height1+Height2, Width, the larger, then a slope from Width and Height2.
            int shortSide = item.Size.Height1 + item.Size.Height2;
            int longSide = item.Size.Height1;
            int width = item.Size.Width;
            // Width 400 and Height2 100 give sqrt(170000), about 412.3, before RoundToTenth.
            int slope = BeamSettings.GeometryHelpers.RoundToTenth(Math.Sqrt((double)(width * width + item.Size.Height2 * item.Size.Height2)));
            // The three lines below swap the values by addition and subtraction without a
            // temporary: Height1 300 and Height2 100 start as 400 and 300 and end as 300 and 400.
            if (shortSide > longSide)
            {
                shortSide = longSide + shortSide;
                longSide = shortSide - longSide;
                shortSide -= longSide;
            }

            output.AddLength(shortSide, 0);
            output.AddLength(width, 0);
            output.AddLength(longSide, 0);
            output.AddLength(slope, 0);
        }
        else
        {
            if (item.IsLinearType())
            {
                // Linear kinds write the larger of the two widths first, then Height1, then the
                // smaller, whichever field holds which.
                int larger = Math.Max(item.SecondWidth, item.Size.Width);
                int smaller = Math.Min(item.SecondWidth, item.Size.Width);
                output.AddLength(larger, 0);
                output.AddLength(item.Size.Height1, 0);
                output.AddLength(smaller, 0);
            }
            else
            {
                // Width is written as a pair only when SecondWidth is set; Height1 and Height2
                // always follow as a pair.
                if (item.SecondWidth != 0)
                {
                    output.AddLength(item.SecondWidth, item.Size.Width);
                }
                else
                {
                    output.AddLength(item.Size.Width, 0);
                }

                output.AddLength(item.Size.Height1, item.Size.Height2);
            }

        }

        output.End();
        return;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void WritePrimaryAndSecondaryItems(Grand.BookOutput output)
    {
        // Each primary claims the first secondary with the same GroupId, removed before merging so
        // it cannot be folded into itself.
        while (primaryItems.Count > 0)
        {
            CuttingModel.CutItem item = primaryItems[0];
            CuttingModel.CutItem? partner;
            partner = default(CuttingModel.CutItem?);
            for (int index = 0; index < secondaryItems.Count; index++)
            {
                if (!(secondaryItems[index].GroupId == item.GroupId))
                {
                    continue;
                }

                partner = new CuttingModel.CutItem?(secondaryItems[index]);
                secondaryItems.RemoveAt(index);
                break;
            }

            // The primary is likewise removed before MergeDuplicates scans the rest of the queue.
            // Merging may absorb primaries of other groups; their partners stay queued and may be
            // folded into this partner or are written in the loop below.
            primaryItems.RemoveAt(0);
            if (BeamSettings.GeometryHelpers.Setup.QT_IsHebing)
            {
                item = MergeDuplicates(item, primaryItems, item.IsLinearType());
                if (partner.HasValue)
                {
                    // Secondary items are always merged with isLinear false.
                    partner = new CuttingModel.CutItem?(MergeDuplicates(partner.Value, secondaryItems, false));
                }

            }

            WriteItem(output, item);
            if (partner.HasValue)
            {
                WriteItem(output, partner.Value);
            }

        }

        // Secondary items left without a primary are written last, still merged among themselves
        // when the setting is on.
        while (secondaryItems.Count > 0)
        {
            CuttingModel.CutItem rest = secondaryItems[0];
            secondaryItems.RemoveAt(0);
            if (BeamSettings.GeometryHelpers.Setup.QT_IsHebing)
            {
                rest = MergeDuplicates(rest, secondaryItems, false);
            }

            WriteItem(output, rest);
        }

        return;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void WriteTextItems(Grand.BookOutput output)
    {
        while (textItems.Count > 0)
        {
            CuttingModel.CutItem item = textItems[0];
            textItems.RemoveAt(0);
            string[] parts;

            if (BeamSettings.GeometryHelpers.Setup.QT_IsHebing)
            {
                int index = 0;

                while (index < textItems.Count)
                {
                    CuttingModel.CutItem other = textItems[index];
                    // Text items merge on Name, Kind, Grade and Size text only; Length is not
                    // compared and the first item's Length is kept.
                    if (other.Name == item.Name
                        && other.Kind == item.Kind
                        && other.Grade == item.Grade
                        && other.Size.ToString() == item.Size.ToString())
                    {
                        // The first item's own quantity is appended to its Note only when a marker
                        // string is absent, then each absorbed item adds a separator, its Note and
                        // its quantity; Notes A and B with quantities 2 and 3 give A2, separator,
                        // B3 and quantity 5.
                        if (!item.Note.Contains(StringResources.StringTable.GetString2(40230)))
                        {
                            item.Note += item.Quantity;
                        }

                        item.Note += StringResources.StringTable.GetString2(40236) + other.Note + other.Quantity;
                        item.Quantity += other.Quantity;
                        textItems.RemoveAt(index--);
                    }

                    index++;
                }
            }

            output.Start();
            output.SLJBZJ = new Grand.SL_JB_ZJ(item.Quantity, item.Grade.JB, item.Grade.ZJ);
            output.JSL = item.Length;
            output.BeiZhu = item.Note;
            output.AddBH(item.Kind);
            output.AddLength(item.Size.Width, 0);
            // Remark must hold at least two semicolon-separated integers, written as the second
            // and third lengths; otherwise the indexing or int.Parse throws.
            parts = item.Remark.Split(new char[] { ';' });
            output.AddLength(int.Parse(parts[0]), 0);
            output.AddLength(int.Parse(parts[1]), 0);
            // The text pair is Height2, then Height1 followed by a suffix string.
            output.AddText(new string[] { item.Size.Height2.ToString() ?? "", item.Size.Height1.ToString() + StringResources.StringTable.GetString2(40242) });
            output.End();
        }

        WritePrimaryAndSecondaryItems(output);
        WritePairedItems(output);
        WriteWidthItems(output);
        return;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public BookLayoutWriter()
    {
        // Initialization runs before the lists are created; every Queue and write method needs
        // these lists to exist.
        Startup.Bootstrapper.Initialize();
        currentGroup = 0;
        widthItems = new List<CuttingModel.CutItem>();
        pairedItems = new List<CuttingModel.CutItem>();
        primaryItems = new List<CuttingModel.CutItem>();
        secondaryItems = new List<CuttingModel.CutItem>();
        textItems = new List<CuttingModel.CutItem>();
        return;
    }
}
}
