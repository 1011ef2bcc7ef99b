/*
 * Models a stirrup run as an editable drawing entity: a segment between two points, with stirrup
 * ticks drawn across it. The ticks are spaced closely near both ends and more widely in the middle
 * when a second spacing is set. The constructor takes its defaults from HuaGuJingForm. The grip,
 * in-place text, transform and file methods change the points, ring, size and bar texts, and every
 * path that moves a point recomputes the unit direction. Draw and GetStirrupCount apply the same
 * dense/uniform layout rules through the same counting helpers, so they yield the same number of
 * stirrups. OutBook turns each entity's bar texts into BarItems with that count, then merges and
 * sorts them through BarList and BarGroup before writing them to a book output.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace EvroZo
{
    public class GuJinRoad : Snow.Entity
    {
        public GuJinRoad()
        {
            // Only the end offset is set here; points, ring, size and texts stay at their defaults
            // until ReadFiele or the property setters fill them.
            endOffset = 50;
        }
        public GuJinRoad(Grand.Point2d sp, Grand.Point2d ep)
        {
            endOffset = 50;
            startPoint = sp;
            endPoint = ep;
            // RaiseNO takes the form's current name by ref. Its return value becomes this run's
            // number, and the changed string is stored back on the form, so the next run created
            // from the form starts from it.
            String str0 = HuaGuJingForm.BeamName;
            number = Grand.Text.RaiseNO(ref str0);
            HuaGuJingForm.BeamName = str0;
            ring = HuaGuJingForm.GujinRing;
            Grand.BeamSize bs = HuaGuJingForm.GujinSize;
            width = (UInt16)bs.Width;
            height = (UInt16)bs.Height1;
            denseFormula = HuaGuJingForm.GujingPA;
            barTexts = HuaGuJingForm.GujingDelete;

            // The direction must be refreshed whenever either point changes. Draw, GetStirrupCount
            // and TextGrip step along it and measure length with it.
            direction = (endPoint - startPoint).Normal();
        }

        [System.ComponentModel.DisplayName("编号")]
        [Snow.Entity(Matching = true)]
        [System.ComponentModel.Category("箍筋")]
        public String NumString
        {
            get { return number; }
            set
            {
                // Null is stored as an empty string, so Draw's number != "" check skips the prefix
                // instead of comparing null; other values are trimmed.
                if (value == null)
                {
                    number = "";
                    return;
                }
                number = value.Trim();
            }
        }

        Grand.Point2d startPoint;
        Grand.Point2d endPoint;
        String number;             //编号
        Grand.BeamRing ring;     //箍筋
        UInt16 width;             //宽
        UInt16 height;             //高
        String denseFormula;             //公式
        [System.ComponentModel.DisplayName("直径")]
        [System.ComponentModel.Category("箍筋")]
        [Snow.Entity(Matching = true)]
        public String JBZJString
        {
            get { return ring.ToString(); }
            set
            {
                // Text that Extract cannot parse leaves the current ring untouched, so a bad edit
                // is ignored rather than clearing the spacing.
                Grand.BeamRing? br = Grand.BeamRing.Extract(ref value, false);
                if (br != null)
                {
                    ring = br.Value;
                }
            }
        }

        [System.ComponentModel.Category("箍筋")]
        [Snow.Entity(Matching = true)]
        [System.ComponentModel.DisplayName("截面")]
        public String JamiString
        {
            get { return width + "x" + height; }
            set
            {
                // As with the ring, unparseable input keeps the previous width and height; only
                // Width and Height1 of the parsed size are used.
                Grand.BeamSize? bs = Grand.BeamSize.Extract(ref value, false);
                if (bs != null)
                {
                    width = (UInt16)bs.Value.Width;
                    height = (UInt16)bs.Value.Height1;
                }
            }
        }

        [System.ComponentModel.Category("箍筋")]
        [Snow.Entity(Matching = true)]
        [System.ComponentModel.DisplayName("加密长度")]
        public String JaaString
        {
            get { return denseFormula; }
            set
            {

                // Null becomes an empty formula rather than null, which keeps WriteFiele's UTF-8
                // text write and Exp.Eval from seeing null after this setter runs.
                if (value == null)
                {
                    denseFormula = "";
                    return;
                }
                denseFormula = value.Trim();
            }
        }
        /// <summary>
        /// Bar text entries, or null when there are none. ReadFiele restores null for a zero count,
        /// and OutBook skips runs whose entries are null or empty.
        /// </summary>
        String[] barTexts;
        [System.ComponentModel.Category("箍筋")]
        [System.ComponentModel.DisplayName("备注")]
        public String BZstring
        {
            get { return ring.BZString(); }
        }
        /// <summary>
        /// Joins the entries with "; " for display beside the end grip; the setter re-splits edited
        /// text through the form's parser.
        /// </summary>
        private String BarText
        {
            get
            {
                if (barTexts == null)
                {
                    return "";
                }
                return String.Join("; ", barTexts);
            }
            set
            {
                barTexts = HuaGuJingForm.ParseDeleteItems(value);
            }
        }
        /// <summary>
        /// Counts ticks placed every spacing from the first tick, and reports through hasTail
        /// whether the leftover is at least 30% of a spacing. For length 1000 and spacing 150: rest
        /// 100, 900/150+1 = 7 ticks, and 1000 &gt;= 450 sets hasTail. A length of 0 or less, or one
        /// shorter than spacing, gives 0 ticks.
        /// </summary>
        private static Int32 CountWithTail(Int32 length, Int32 spacing, ref Boolean hasTail)
        {
            Int32 rest = length % spacing;
            length -= rest;
            Int32 count = 0;
            if (length > 0)
            {
                count = length / spacing + 1;
            }
            hasTail = rest * 10 >= spacing * 3;
            return count;
        }
        /// <summary>
        /// Same as CountWithTail but folds the tail into the count: length 1000, spacing 150 gives
        /// 7 + 1 = 8. A positive length shorter than the spacing still yields one tick when it
        /// reaches 30%, e.g. 40 with spacing 100 gives 1.
        /// </summary>
        internal static Int32 CountRoundUp(Int32 length, Int32 spacing)
        {
            Int32 rest = length % spacing;
            length -= rest;
            Int32 count = 0;
            if (length > 0)
            {
                count = length / spacing + 1;
            }
            if (rest * 10 >= spacing * 3)
            {
                count++;
            }
            return count;
        }
        /// <summary>
        /// Counts ticks strictly between two ticks already drawn at both ends, so the full steps
        /// give one fewer than the number of gaps. A leftover of at least 30% adds one. For length
        /// 900 and spacing 200: 800/200-1 = 3, and 1000 &gt;= 600 gives 4.
        /// </summary>
        private static Int32 CountInner(Int32 length, Int32 spacing)
        {
            Int32 rest = length % spacing;
            length -= rest;
            Int32 count = 0;
            if (length > 0)
            {
                count = length / spacing - 1;
                if (rest * 10 >= spacing * 3)
                {
                    count++;
                }
            }
            return count;
        }
        /// <summary>
        /// Mirrors Draw's layout without drawing, so the count fed to the bar list equals the
        /// number of ticks on screen. A first spacing under 50 means no stirrups at all.
        /// </summary>
        private Int32 GetStirrupCount()
        {
            // direction is the normalised vector of this same segment, so this product gives the
            // segment length, truncated to an integer.
            Int32 length = (Int32)(direction * (endPoint - startPoint));
            Int32 spacing = ring.JJ1;
            if (spacing < 50)
            {
                return 0;
            }
            Boolean uniform = true;
            if (ring.JJ2 != 0)
            {
                // The dense-zone length is evaluated from the formula with LC bound to the section
                // height.
                Int32 denseLength = (Int32)Grand.Exp.Eval(denseFormula, false, "LC", (Int32)height);
                // The dense layout is used only if a dense zone is longer than one dense spacing,
                // and if both zones plus one middle spacing fit inside the run; otherwise the run
                // falls back to the uniform spacing.
                if (denseLength > spacing && denseLength * 2 + ring.JJ2 < length)
                {
                    uniform = false;
                    // With length 6000, JJ1 100, JJ2 200 and a dense length of 1000: 950 gives 11
                    // ticks per end. The zone becomes 10*100+50 = 1050, the middle is 6000-2100 =
                    // 3900, CountInner gives 19, and the total is 11*2+19 = 41.
                    denseLength -= endOffset;
                    Int32 count = CountRoundUp(denseLength, spacing);
                    denseLength = (count - 1) * spacing + endOffset;
                    length -= denseLength * 2;
                    count *= 2;
                    count += CountInner(length, ring.JJ2);
                    return count;
                }
            }
            if (uniform)
            {
                length -= endOffset * 2;
                return CountRoundUp(length, spacing);
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Unit vector from startPoint toward endPoint.
        /// </summary>
        Grand.Vector2d direction;     //向量
        /// <summary>
        /// Distance from each end of the segment to the first stirrup tick at that end.
        /// </summary>
        Int32 endOffset;                //挑头长度
        public override void Draw(Snow.Geometry g)
        {
            g.DrawLine(startPoint, endPoint);

            Int32 length = (Int32)(direction * (endPoint - startPoint));
            Int32 halfWidth = width / 2;
            // Each tick is drawn across the run, half the section width on each side of the line.
            Grand.Vector2d side = direction.Rotate90();
            side *= halfWidth;
            Grand.Point2d pos = startPoint + direction * endOffset;
            Int32 spacing = ring.JJ1;
            // Stops after drawing only the base line, matching the zero count GetStirrupCount
            // returns for the same spacing.
            if (spacing < 50)
            {
                return;
            }
            Boolean uniform = true;
            if (ring.JJ2 != 0)
            {
                Int32 denseLength = (Int32)Grand.Exp.Eval(denseFormula, false, "LC", (Int32)height);
                if (denseLength > spacing && denseLength * 2 + ring.JJ2 < length)
                {
                    uniform = false;
                    Int32 count = CountRoundUp(denseLength - endOffset, spacing);
                    // Recomputed as the distance from the segment end to the innermost dense tick,
                    // so the middle length below is measured between the last dense ticks.
                    denseLength = (count - 1) * spacing + endOffset;
                    //间距_终点
                    pos = endPoint - direction * endOffset;
                    // The end zone is drawn first, stepping backward from endPoint minus the
                    // offset.
                    for (Int32 i = 0, c = count; i < c; i++)
                    {
                        g.DrawLine(pos + side, pos - side);
                        pos -= direction * spacing;
                    }

                    //间距_起点
                    pos = startPoint + direction * endOffset;
                    for (Int32 i = 0, c = count; i < c; i++)
                    {
                        g.DrawLine(pos + side, pos - side);
                        pos += direction * spacing;
                    }

                    //间距_中
                    pos -= direction * spacing;
                    length -= denseLength * 2;
                    spacing = ring.JJ2;
                    count = CountInner(length, spacing);
                    for (Int32 i = 0; i < count; i++)
                    {
                        pos += direction * spacing;
                        g.DrawLine(pos + side, pos - side);
                    }
                }
            }

            if (uniform)
            {
                length -= endOffset * 2;
                Boolean hasTail = false;
                // Ticks start at startPoint plus the offset. A qualifying tail is drawn exactly at
                // the far offset point instead of one more full spacing out, so the last gap may
                // be shorter.
                Int32 count = CountWithTail(length, spacing, ref hasTail);
                for (Int32 i = 0; i < count; i++)
                {
                    g.DrawLine(pos + side, pos - side);
                    pos += direction * spacing;
                }

                if (hasTail)
                {
                    pos = endPoint - direction * endOffset;
                    g.DrawLine(pos + side, pos - side);
                }
            }
            pos = startPoint + (endPoint - startPoint) * 0.5;
            // Reading gives a factor applied to direction, and the label angle is taken from the
            // result; TextGrip uses the same rule so the bar text lines up with these labels.
            Int32 reading = Grand.Vector2d.Reading(direction);
            Grand.Vector2d textDirection = direction * reading;
            Double angle = textDirection.Angle();
            Grand.Point2d textPoint = pos;
            String label = ring.RepString;
            if (number != "")
            {
                label = number + ":" + label;
            }
            // The indices passed to EditText line up with ReceiveInput's cases: 1 is the ring
            // label, 2 the section size, 3 the bar text drawn by TextGrip.
            g.EditText(1);
            g.DrawString(label, textPoint.To3d(), 100, angle, 0.7, 1);

            g.EditText(2);
            g.DrawString((width + "x" + height), textPoint.To3d(), 100, angle, 0.7, 9);
        }
        public override void GetGripPoints(List<Snow.Grip> grips)
        {
            // The grip data values 0 and 1 are what MoveGripPoints reads to decide which point to
            // move.
            grips.Add(new Snow.Grip(startPoint, 0));
            grips.Add(new TextGrip(endPoint, 1));
        }
        /// <summary>
        /// End grip that also draws the run's bar text, 100 units to the side of the midpoint,
        /// perpendicular to the reading direction.
        /// </summary>
        class TextGrip : Snow.Grip
        {
            public TextGrip(Grand.Point2d point, Object data) : base(point, data) { }
            public override void Draw(Snow.Geometry g, Double size)
            {
                base.Draw(g, size);
                // The entity the grip belongs to is cast back to this class to reach its private
                // points and bar text.
                GuJinRoad road = (GuJinRoad)this.entity;
                Grand.Point2d textPoint = road.startPoint.Mid(road.endPoint);
                Grand.Vector2d textDirection = road.direction * Grand.Vector2d.Reading(road.direction);
                Double angle = textDirection.Angle();
                textDirection = textDirection.Rotate90();
                textPoint -= textDirection * 100.0;
                g.EditText(3);
                g.DrawMString(road.BarText, textPoint.To3d(), 50, angle, 0.7, 9);
            }
        }
        public override void MoveGripPoints(Snow.Grip g, Grand.Vector3d offset)
        {
            // Any data other than 0 moves the end point.
            Int32 index = (Int32)g.Data;
            if (index == 0)
            {
                startPoint += offset;
            }
            else
            {
                endPoint += offset;
            }
            direction = (endPoint - startPoint).Normal();
        }
        public override bool ReceiveInput(String txt, Object data)
        {
            // data is the edited-text index set by EditText in Draw and TextGrip; unknown indices
            // and unparseable text return false.
            Int32 jj = (Int32)data;
            if (jj == 1)
            {
                // The text is first normalised with JB.Replace before the ring is extracted from
                // it; the mark is then read from what remains in txt.
                txt = Grand.JB.Replace(txt, true);
                Grand.BeamRing? newRing = Grand.BeamRing.Extract(ref txt, true);
                if (newRing != null)
                {
                    ring = newRing.Value;
                    // The mark is the text before the first newline, with trailing dashes and
                    // spaces dropped. Without a newline, the text before the first colon is used;
                    // without either, the loop never runs and the mark is cleared.
                    Int32 end = txt.IndexOf('\n');
                    if (end < 0)
                    {
                        end = txt.IndexOf(':');
                    }
                    end -= 1;
                    for (; end >= 0; end--)
                    {
                        Char ch = txt[end];
                        if (ch != '-' && ch != ' ')
                        {
                            break;
                        }
                    }
                    if (end >= 0)
                    {
                        number = txt.Substring(0, end + 1).Trim();
                    }
                    else
                    {
                        number = "";
                    }
                    return true;
                }
            }
            else if (jj == 2)
            {
                Grand.BeamSize? size = Grand.BeamSize.Extract(ref txt, false);

                if (size != null)
                {
                    width = (UInt16)size.Value.Width;
                    height = (UInt16)size.Value.Height1;
                    return true;
                }
            }
            else if (jj == 3)
            {
                // The setter splits the text into entries; this case always reports success.
                BarText = txt;
                return true;
            }
            return false;
        }

        public override void WriteFiele(Snow.SnowFile f)
        {
            base.WriteFiele(f);
            // A zero byte follows the base data. ReadFiele reads and discards one byte in the same
            // place, so the two methods must keep the same field order.
            f.WriteByte(0);

            f.WritePoint2d(startPoint);
            f.WritePoint2d(endPoint);
            f.WriteText(number, Encoding.UTF8);
            f.WriteText(denseFormula, Encoding.UTF8);
            f.WriteObject(ring);
            f.WriteUInt16(width);
            f.WriteUInt16(height);
            // The count is capped at 100 so it fits the single byte written; entries past the
            // hundredth are not saved.
            Int32 textCount = barTexts == null ? 0 : barTexts.Length;
            if (textCount > 100)
            {
                textCount = 100;
            }
            f.WriteByte((Byte)textCount);
            for (Int32 i = 0; i < textCount; i++)
            {
                f.WriteText(barTexts[i], Encoding.UTF8);
            }
        }
        public override void ReadFiele(Snow.SnowFile f)
        {
            base.ReadFiele(f);
            f.ReadByte();

            startPoint = f.ReadPoint2d();
            endPoint = f.ReadPoint2d();
            number = f.ReadText(Encoding.UTF8);
            denseFormula = f.ReadText(Encoding.UTF8);
            ring = f.ReadObject<Grand.BeamRing>();
            width = f.ReadUInt16();
            height = f.ReadUInt16();
            // A saved count of zero restores barTexts as null, not an empty array.
            Int32 textCount = f.ReadByte();
            if (textCount == 0)
            {
                barTexts = null;
            }
            else
            {
                barTexts = new String[textCount];
                for (Int32 i = 0; i < textCount; i++)
                {
                    barTexts[i] = f.ReadText(Encoding.UTF8);
                }
            }
            // The direction is not stored in the file and is rebuilt from the loaded points.
            direction = (endPoint - startPoint).Normal();
        }

        public override void Transform(Grand.Matrax3d m)
        {
            // Both points go through the matrix and the direction is then rebuilt, so a rotation
            // or mirror turns the ticks with the line.
            startPoint = startPoint.Transform(m);
            endPoint = endPoint.Transform(m);
            direction = (endPoint - startPoint).Normal();
        }

        /// <summary>
        /// es is expected to hold only instances of this class; each is cast without a check.
        /// </summary>
        public static void OutBook(Snow.Editor t, Grand.BookOutput book, List<Object> es)
        {
            //可能会有重复的
            BarList list = new BarList();
            for (Int32 i = 0; i < es.Count; i++)
            {
                GuJinRoad road = (GuJinRoad)es[i];
                if (road.barTexts == null || road.barTexts.Length == 0)
                {
                    continue;
                }
                // A run with bar texts but a first spacing under 50 yields count 0 and adds
                // nothing.
                Int32 count = road.GetStirrupCount();
                if (count == 0)
                {
                    continue;
                }
                Grand.JB_2ZJ grades = road.ring.JbZj;
                for (Int32 j = 0; j < road.barTexts.Length; j++)
                {
                    Regex regex = null;
                    String text = road.barTexts[j];
                    // The first character selects the format: B for a coded bar with its own
                    // lengths, L for a single length, anything else for a section size.
                    if (text[0] == 'B')
                    {
                        if (Regex.IsMatch(text, @"B\d+"))
                        {
                            // The B code is the first B-digit run. The first B- or L-digit token
                            // is then removed, and every remaining digit run becomes a length in
                            // order. For example, "B3 1200 300" gives code B3 and lengths 1200 and
                            // 300.
                            Match match = Regex.Match(text, @"(?<b>B\d+)");
                            regex = new Regex(@"[BL]\d+");
                            text = regex.Replace(text, "", 1);
                            List<Int32> lengths = new List<Int32>();
                            while (true)
                            {
                                regex = new Regex(@"\d+");
                                if (!regex.IsMatch(text))
                                {
                                    break;
                                }
                                Match numberMatch = regex.Match(text);
                                lengths.Add((Int32)Grand.Text.Val(numberMatch.Value));
                                text = regex.Replace(text, "", 1);
                            }
                            if (lengths.Count > 0)
                            {
                                // With two grades the count is split, the smaller half going to
                                // the first grade and the rest to a code with "_2" appended. For
                                // example, 41 becomes 20 and 21.
                                if (grades.IsTwoType && count > 1)
                                {
                                    Int32 half = count / 2;
                                    list.Add(new BarItem(match.Groups["b"].Value, road.number, new Grand.JB_ZJ(grades.JB1, grades.ZJ1), half, lengths.ToArray(), road.ring.BZString()));
                                    list.Add(new BarItem(match.Groups["b"].Value + "_2", road.number, new Grand.JB_ZJ(grades.JB2, grades.ZJ2), count - half, lengths.ToArray(), road.ring.BZString()));
                                }
                                else
                                {
                                    list.Add(new BarItem(match.Groups["b"].Value, road.number, new Grand.JB_ZJ(grades.JB1, grades.ZJ1), count, lengths.ToArray(), road.ring.BZString()));
                                }
                            }
                        }
                    }
                    else if (text[0] == 'L')
                    {
                        // Everything after the leading L is read as one length.
                        Int32 length = (Int32)Grand.Text.Val(text.Substring(1));
                        if (grades.IsTwoType && count > 1)
                        {
                            Int32 half = count / 2;
                            list.Add(new BarItem("箍筋2", road.number, new Grand.JB_ZJ(grades.JB1, grades.ZJ1), half, new Int32[] { length }, road.ring.BZString()));
                            list.Add(new BarItem("箍筋2_2", road.number, new Grand.JB_ZJ(grades.JB2, grades.ZJ2), count - half, new Int32[] { length }, road.ring.BZString()));
                        }
                        else
                        {
                            list.Add(new BarItem("箍筋2", road.number, new Grand.JB_ZJ(grades.JB1, grades.ZJ1), count, new Int32[] { length }, road.ring.BZString()));
                        }
                    }
                    else
                    {
                        // Other texts must parse as a section size, giving two lengths, width then
                        // height; texts that do not parse add nothing.
                        Grand.BeamSize? size = Grand.BeamSize.Extract(ref text, false);
                        if (size != null)
                        {
                            if (grades.IsTwoType && count > 1)
                            {
                                Int32 half = count / 2;

                                list.Add(new BarItem("加密拉筋", road.number, new Grand.JB_ZJ(grades.JB1, grades.ZJ1), half, new Int32[] { size.Value.Width, size.Value.Height1 }, road.ring.BZString()));
                                list.Add(new BarItem("加密拉筋_2", road.number, new Grand.JB_ZJ(grades.JB2, grades.ZJ2), count - half, new Int32[] { size.Value.Width, size.Value.Height1 }, road.ring.BZString()));
                            }
                            else
                            {

                                list.Add(new BarItem("加密拉筋", road.number, new Grand.JB_ZJ(grades.JB1, grades.ZJ1), count, new Int32[] { size.Value.Width, size.Value.Height1 }, road.ring.BZString()));
                            }
                        }
                    }
                }
            }
            list.Output(book);
        }

        /// <summary>
        /// Collects items into groups by Name. Within a group, Equals-equal items are merged by
        /// adding their counts.
        /// </summary>
        class BarList
        {
            public List<BarGroup> groups;

            public BarList()
            {
                groups = new List<BarGroup>();
            }
            public void Add(BarItem item)
            {
                foreach (BarGroup group in groups)
                {
                    // The first group whose TryAdd accepts the item takes it; when none does, the
                    // item starts a new group.
                    if (group.TryAdd(item))
                    {
                        return;
                    }
                }
                groups.Add(new BarGroup(item));
            }
            public void Output(Grand.BookOutput book)
            {
                // Groups are written in SortText order of their names.
                groups.Sort(delegate (BarGroup x, BarGroup y)
                {
                    return Grand.Text.SortText(x.Name, y.Name);
                });
                foreach (BarGroup group in groups)
                {
                    group.Output(book);
                }
            }
        }

        class BarGroup
        {
            public List<BarItem> items;

            public BarGroup(BarItem item)
            {
                items = new List<BarItem>();
                items.Add(item);
            }
            public String Name
            {
                get { return items[0].Name; }
            }
            public Boolean TryAdd(BarItem item)
            {
                // A group holds only items with the same Name as its first item, so Name from
                // items[0] stands for the whole group.
                if (item.Name != items[0].Name)
                {
                    return false;
                }
                foreach (BarItem existing in items)
                {
                    if (item.Equals(existing))
                    {
                        // An equal item folds its count into the existing one. Two runs with the
                        // same number and the same bar text therefore produce a single line with
                        // the summed count.
                        existing.Count += item.Count;
                        return true;
                    }
                }
                items.Add(item);
                return true;
            }
            public void Output(Grand.BookOutput book)
            {
                items.Sort(CompareItems);
                // Only the first item after sorting writes the group name, so the name appears
                // once per group in the book.
                items[0].Output(book, true);
                for (Int32 i = 1; i < items.Count; i++)
                {
                    items[i].Output(book, false);
                }
            }
            private static Int32 CompareItems(BarItem x, BarItem y)
            {
                return x.CompareItem(y);
            }
        }

        class BarItem
        {
            /// <summary>
            /// Code holds the bar code from OutBook, while Name holds the run's number and is the
            /// grouping key.
            /// </summary>
            public String Code;     //编号
            public String Name;     //名称
            public Grand.JB_ZJ Grade;     //级别_直径
            public Int32 Count;     //数量
            public Int32[] Lengths;    //变化
            public String Remark;     //备注
            public BarItem(String bh, String jb, Grand.JB_ZJ bj_zj, Int32 sl, Int32[] bh_change, String bz)
            {
                Code = bh;
                Name = jb;
                Grade = bj_zj;
                Count = sl;
                Lengths = bh_change;
                Remark = bz;
            }
            public override Boolean Equals(Object sam)
            {
                BarItem other = (BarItem)sam;
                // Items are equal only when code, grade, remark and every length match in order;
                // Count is not compared, since matching items are what get their counts summed.
                if (LengthCount != other.LengthCount)
                {
                    return false;
                }
                if (other.Code != Code || other.Grade != Grade || other.Remark != Remark)
                {
                    return false;
                }
                for (Int32 i = 0; i < LengthCount; i++)
                {
                    if (Lengths[i] != other.Lengths[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            public Int32 LengthCount
            {
                get
                {
                    if (Lengths != null)
                    {
                        return Lengths.Length;
                    }
                    return 0;
                }
            }
            public void Output(Grand.BookOutput book, Boolean first)
            {
                // An item without lengths writes nothing.
                if (LengthCount == 0)
                {
                    return;
                }
                book.Start();
                if (first)
                {
                    book.Name = Name;
                }
                // Each item writes one book record between Start and End, with code, count and
                // grade, each length with 0, then the remark.
                book.AddBH(Code);
                book.SLJBZJ = new Grand.SL_JB_ZJ(Count, Grade.JB, Grade.ZJ);
                for (Int32 i = 0; i < Lengths.Length; i++)
                {
                    book.AddLength(Lengths[i], 0);
                }
                book.BeiZhu = Remark;
                book.End();
            }
            public Int32 CompareItem(BarItem other)
            {
                // The sort puts items with more lengths first, because the length comparison is
                // negated; ties are ordered by ascending diameter.
                if (LengthCount != other.LengthCount)
                {
                    Int32 own = LengthCount;
                    return -(own.CompareTo(other.LengthCount));
                }
                if (Grade.ZJ != other.Grade.ZJ)
                {
                    return Grade.ZJ.ToInt32().CompareTo(other.Grade.ZJ.ToInt32());
                }
                return 0;
            }
        }
    }
}
