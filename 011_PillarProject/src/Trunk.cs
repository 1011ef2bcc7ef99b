/*
 * Models a column as a bottom-to-top chain of stirrup segments and works out the height of every
 * stirrup in them. Add builds the chain, linking each segment to its neighbours through Prev and
 * Next, and a segment's bottom comes from summing the heights below it. Impress then turns given
 * ranges into segments flagged DJ, splitting, merging or stretching segments so that the flagged
 * spacing covers each range. Compute must run after these: it fills each segment's Positions in a
 * fixed type order, because each kind reads positions of neighbours computed earlier. GetSL and
 * GetPositions read the result, and Merge is a separate helper for joining range lists.
 */
using System.Collections.Generic;
using System.Text;
using Grand;
namespace PillarProject
{
    class Trunk
    {
        /// <summary>
        /// Clearance kept between the trunk's ends and the first or last stirrup; it is static and
        /// writable, so a change affects every instance's later Compute and Impress.
        /// </summary>
        public static int ReinStart = 50;
        /// <summary>
        /// Spacing that Piece.DJ reports for a segment not yet flagged; Impress copies this value
        /// into the segments it flags, where it becomes their stirrup spacing.
        /// </summary>
        public static int Jiami = 100;
        /// <summary>
        /// Segments ordered bottom to top; list order must match the Prev/Next links, since Bottom
        /// walks the links while every loop here walks the list.
        /// </summary>
        private List<Piece> Pieces = new List<Piece>();
        /// <summary>
        /// Most recently added middle segment, cleared when a following TJM absorbs it.
        /// </summary>
        private Piece Middle;
        public int Count
        {
            get { return Pieces.Count; }
        }
        public int[] GetPositions(int i)
        {
            // Null until Compute has filled it, and stays null for a segment that gets no
            // stirrups.
            return Pieces[i].Positions;
        }
        public int GetSL(int i)
        {
            // Returns 0 before Compute or when no stirrup fits in the segment.
            if (Pieces[i].Positions != null)
                return Pieces[i].Positions.Length;
            return 0;
        }
        public int GetSL(int i, int sy, int ey)
        {
            // Counts stirrups of segment i within [sy, ey] inclusive. Positions are ascending, so
            // first and last give the span: fully inside returns all, no overlap returns 0, and
            // only a partial overlap scans. E.g. positions 100, 200, 300 with range 150..400 scans
            // and returns 2.
            if (Pieces[i].Positions == null || Pieces[i].Positions.Length == 0)
                return 0;
            int s = Pieces[i].Positions[0];
            int e = Pieces[i].Positions[Pieces[i].Positions.Length - 1];
            if (s >= sy && e <= ey)
                return Pieces[i].Positions.Length;
            else if (s <= ey && e >= sy)
            {
                int count = 0;
                for (int j = 0; j < Pieces[i].Positions.Length; j++)
                {
                    if (sy <= Pieces[i].Positions[j] && Pieces[i].Positions[j] <= ey)
                        count++;
                }
                return count;
            }
            else
                return 0;
        }
        public string GetSL()
        {
            // Builds a summary such as "5+12+4": consecutive segments sharing a base type (low
            // three bits, so a DJ-flagged part counts with its unflagged neighbour) are summed
            // into one term.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < Pieces.Count; i++) {
                int count = GetSL(i);
                int type = (int)Pieces[i].Type & 7;
                for (int j = i + 1; j < Pieces.Count; j++)
                {
                    int type2 = (int)Pieces[j].Type & 7;
                    if (type2 != type)
                        break;
                    count += GetSL(j);
                    // Advancing i together with j makes the outer loop resume after the last
                    // segment folded into this term.
                    i++;
                }
                if (sb.Length > 0)
                    sb.Append('+');
                sb.Append(count.ToString());
            }
            return sb.ToString();
        }
        public PieceType GetType(int i)
        {
            return Pieces[i].Type;
        }
        public JB_2ZJ_JJ GetJB(int i)
        {
            return Pieces[i].JB;
        }
        //高度, 箍筋间距, 筋和位置类型
        public void Add(int height, JB_2ZJ_JJ jj, PieceType type)
        {
            // Zero or negative heights are dropped silently, so the chain holds only positive
            // heights.
            if (height <= 0)
                return;
            // The DJ flag is set only by Impress; callers add base types.
            if ((type & PieceType.DJ) == PieceType.DJ)
                throw new System.Exception("不允许设置柱上或底的箍筋!");
            // A BJM segment can only start the chain.
            if (type == PieceType.BJM)
            {
                if (Pieces.Count > 0)
                    throw new System.Exception("只允许底部添加白箍!");
                else
                    Pieces.Add(new Piece(height, jj, type));
            }
            else if (type == PieceType.M)
            {
                // A middle segment is appended after whatever came last, and may also start the
                // chain.
                Middle = new Piece(height, jj, type);
                if (Pieces.Count > 0)
                    Pieces[Pieces.Count - 1].SetNext(Middle);
                Pieces.Add(Middle);
            }
            else if (type == PieceType.TJM)
            {
                // TJM must directly follow a BJM or M segment and cannot start the chain.
                if (Pieces.Count == 0 || (!Pieces[Pieces.Count - 1].IsBJM && !Pieces[Pieces.Count - 1].IsM))
                    throw new System.Exception("梯形段[1,30]后不能添加梯形段[1,30]!");
                if (Pieces[Pieces.Count - 1].IsBJM)
                {
                    // Same reinforcement as the BJM below, so the new height extends that segment
                    // instead of adding one.
                    if (jj == Pieces[Pieces.Count - 1].JB)
                    {
                        Pieces[Pieces.Count - 1].Height += height;
                        return;
                    }
                }
                else if (Pieces[Pieces.Count - 1].IsM)
                {
                    // A short middle segment (no taller than the new spacing plus 20) below which
                    // the reinforcement matches the new one is dissolved: its height and the new
                    // height both go to the segment under it, which becomes the chain's end again.
                    // E.g. an M of 180 with spacing 200 and a TJM of 600 adds 780 to the segment
                    // below.
                    if (Pieces[Pieces.Count - 1].Prev != null && Pieces[Pieces.Count - 1].Height <= jj.JJ + 20 && (jj == Pieces[Pieces.Count - 1].Prev.JB))
                    {
                        height += Pieces[Pieces.Count - 1].Height;
                        Pieces.RemoveAt(Pieces.Count - 1);
                        Middle = null;
                        Pieces[Pieces.Count - 1].Height += height;
                        Pieces[Pieces.Count - 1].SetNext(null);
                        return;
                    }
                }
                Piece piece = new Piece(height, jj, type);
                Pieces[Pieces.Count - 1].SetNext(piece);
                Pieces.Add(piece);
            }
            //hx
            else
            {
                // HX, and any type outside the other three, needs a preceding segment and cannot
                // follow another HX.
                if (Pieces.Count == 0 || Pieces[Pieces.Count - 1].IsHX)
                    throw new System.Exception("黑箍段[1,4]后不能添加黑箍段[1,4]!");
                Piece piece = new Piece(height, jj, type);
                Pieces[Pieces.Count - 1].SetNext(piece);
                Pieces.Add(piece);
            }
        }
        //锚固长度,不完全考虑箍筋直径
        public void Impress(int start, int lenght)
        {
            // The chain must exist first, since ranges are matched against segment bottoms and
            // tops.
            if (Pieces.Count == 0)
                throw new System.Exception("先添加箍筋加密区,再开始绘制!");
            // Ranges of 50 or less are ignored, as is a chain whose first segment reports a
            // spacing of zero.
            if (lenght <= 50 || Pieces[0].DJ == 0)
                return;
            // A range starting below the trunk is clipped at 0, e.g. start -30 with length 200
            // becomes start 0, length 170.
            if (start < 0)
            {
                lenght += start;
                if (lenght <= 50)
                    return;
                else
                    start = 0;
            }
            int count = Pieces.Count;
            // A trailing HX segment is never flagged.
            if (Pieces[count - 1].IsHX)
                count--;
            int bottom = 0;
            int top = 0;
            // end stays fixed while start and lenght move up as each segment is consumed.
            int end = start + lenght;
            for (int i = 0; i < count; i++)
            {
                bottom = Pieces[i].Bottom();
                top = bottom + Pieces[i].Height;
                // A segment starting within 10 of the range end, or above it, is left alone and
                // stops the scan.
                if (end <= bottom + 10)
                    break;
                else if (start < top)
                {
                    // Here the next segment is not flagged; the else branch further down handles a
                    // segment whose upper neighbour already is.
                    if (Pieces[i].Next == null || !Pieces[i].Next.IsDJ)
                    {
                        // Trims the part of the range below this segment, stopping if 50 or less
                        // remains.
                        if (start < bottom)
                        {
                            lenght -= bottom - start;
                            start = bottom;
                            if (lenght <= 50)
                                break;
                        }
                        // For the bottom segment, a range starting closer to 0 than ReinStart plus
                        // the spacing is extended down to 0, e.g. start 120 with spacing 100
                        // becomes start 0 with 120 added to the length.
                        if (Pieces[i].Prev == null)
                        {
                            if (start > 0)
                            {
                                int offset = start - bottom;
                                if (offset < ReinStart + Pieces[i].DJ)
                                {
                                    start = 0;
                                    lenght += offset;
                                }
                            }
                        }
                        if (end > top)
                        {
                            // The range runs past this segment, and the next one compares equal in
                            // reinforcement after the JB_2ZJ cast and is neither HX nor flagged,
                            // so the two are handled together.
                            if (Pieces[i].Next != null && !Pieces[i].Next.IsHX && !Pieces[i].Next.IsDJ && (JB_2ZJ)Pieces[i].JB == (JB_2ZJ)Pieces[i].Next.JB)
                            {
                                int top2 = Pieces[i].Next.Top();
                                if (end >= top2)
                                {
                                    // Range starts inside this segment: the next segment is
                                    // flagged and stretched down to start while this one keeps the
                                    // part below; i++ skips the flagged one.
                                    if (start > bottom)
                                    {
                                        //piecePrev[Next]
                                        Pieces[i].Next.SetData(top2 - start, Pieces[i].Next.DJ, Pieces[i].Next.Type | PieceType.DJ);
                                        Pieces[i].Height = start - bottom;
                                        i++;
                                    }
                                    else
                                    {
                                        //piecePrev=piecePrev[Next]
                                        Pieces[i].SetData(top2 - bottom, Pieces[i].DJ, Pieces[i].Type | PieceType.DJ);
                                        Piece next = Pieces[i].Next.Next;
                                        Pieces.Remove(Pieces[i].Next);
                                        Pieces[i].SetNext(next);
                                        i--; count--;
                                    }
                                    // Continues with whatever is left above the next segment's
                                    // top.
                                    lenght = end - top2;
                                    start = top2;
                                }
                                else
                                {
                                    //Middle JJ = End JJ
                                    if (Pieces[i].JB.JJ == Pieces[i].DJ && Pieces[i].DJ == Pieces[i].Next.DJ)
                                    {
                                        // Both segments already use this spacing, so only their
                                        // shared boundary moves, to half a spacing below the range
                                        // end; nothing is flagged.
                                        Pieces[i].Next.Height = top2 - end + Pieces[i].DJ / 2;
                                        Pieces[i].Height = end - bottom - Pieces[i].DJ / 2;
                                    }
                                    else
                                    {
                                        if (start > bottom)
                                        {
                                            // A flagged segment covering exactly the range is
                                            // inserted between the shrunk parts; the constructor
                                            // relinks it with both neighbours.
                                            Pieces[i].Next.Height = top2 - end;
                                            Pieces[i].Height = start - bottom;
                                            Pieces.Insert(i + 1, new Piece(lenght, Pieces[i].JB, Pieces[i].Type | PieceType.DJ, Pieces[i].DJ, Pieces[i], Pieces[i].Next));
                                        }
                                        else
                                        {
                                            Pieces[i].Next.Height = top2 - end;
                                            Pieces[i].SetData(lenght, Pieces[i].DJ, Pieces[i].Type | PieceType.DJ);
                                        }
                                    }
                                    // The range ends inside the next segment, so nothing further
                                    // up is touched.
                                    break;
                                }
                            }
                            else
                            {
                                // No mergeable neighbour: this segment is flagged from start
                                // upward, splitting off the lower part unless its spacing already
                                // equals its DJ value.
                                if (start > bottom)
                                {
                                    if (Pieces[i].JB.JJ != Pieces[i].DJ)
                                    {
                                        Pieces[i].Height = start - bottom;
                                        Pieces.Insert(i + 1, new Piece(top - start, Pieces[i].JB, Pieces[i].Type | PieceType.DJ, Pieces[i].DJ, Pieces[i], Pieces[i].Next));
                                        // Skips over the inserted segment and counts it.
                                        i++; count++;
                                    }
                                }
                                else
                                    Pieces[i].SetData(Pieces[i].Height, Pieces[i].DJ, Pieces[i].Type | PieceType.DJ);
                                start = top;
                                lenght = end - top;
                            }
                        }
                        else
                        {
                            // Next segment already flagged: a segment whose spacing already equals
                            // its DJ value needs no change.
                            if (Pieces[i].JB.JJ == Pieces[i].DJ)
                                break;
                            // An end within one spacing of the top snaps to the top, and a start
                            // within 50 of the bottom snaps to the bottom, avoiding thin
                            // leftovers.
                            if (end < top && top - end <= Pieces[i].DJ)
                                end = top;
                            if (start <= bottom + 50)
                                start = bottom;
                            if (start == bottom && end == top)
                                Pieces[i].SetData(Pieces[i].Height, Pieces[i].DJ, Pieces[i].Type | PieceType.DJ);
                            else if (start <= bottom + Pieces[i].DJ && Pieces[i].Prev != null && Pieces[i].Prev.JB.JJ == Pieces[i].DJ && (JB_2ZJ)Pieces[i].Prev.JB == (JB_2ZJ)Pieces[i].JB)
                            {
                                // The range starts within one spacing of the bottom and the
                                // flagged segment below has matching spacing and reinforcement, so
                                // that segment grows upward by the range length instead of a new
                                // one being made.
                                Pieces[i].Prev.Height += end - start;
                                Pieces[i].Height -= end - start;
                            }
                            else
                            {
                                // Otherwise split: the flagged part sits at the bottom, at the
                                // top, or in the middle between two unflagged parts.
                                if (start == bottom)
                                {
                                    Pieces[i].Height = top - end;
                                    Pieces.Insert(i, new Piece(end - start, Pieces[i].JB, Pieces[i].Type | PieceType.DJ, Pieces[i].DJ, Pieces[i].Prev, Pieces[i]));
                                }
                                else
                                {
                                    if (end == top)
                                    {
                                        Pieces[i].Height = start - bottom;
                                        Pieces.Insert(i + 1, new Piece(end - start, Pieces[i].JB, Pieces[i].Type | PieceType.DJ, Pieces[i].DJ, Pieces[i], Pieces[i].Next));
                                    }
                                    else
                                    {
                                        //bottom start part end top
                                        Piece next = Pieces[i].Next;
                                        Pieces[i].Height = start - bottom;
                                        Piece part = new Piece(top - end, Pieces[i].JB, Pieces[i].Type);
                                        // part is linked after dj by the constructor and then to
                                        // the old next; dj is inserted last at i + 1 so it lands
                                        // before part in the list.
                                        Piece dj = new Piece(end - start, Pieces[i].JB, Pieces[i].Type | PieceType.DJ, Pieces[i].DJ, Pieces[i], part);
                                        part.SetNext(next);
                                        Pieces.Insert(i + 1, part);
                                        Pieces.Insert(i + 1, dj);
                                    }
                                }
                            }
                            // Every path of this branch ends the scan after one segment.
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills Positions in four passes: flagged segments first, since BJM and TJM read their
        /// neighbours' Start and Positions; then BJM and TJM, whose End the HX pass reads; middle
        /// segments last, as they fit between Prev.End and Next.Start. List order within a pass
        /// lets a flagged segment continue from a flagged one below it.
        /// </summary>
        public void Compute()
        {
            for (int i = 0; i < Count; i++)
                if (Pieces[i].IsDJ)
                    Pieces[i].Compute();
            for (int i = 0; i < Count; i++)
                if (Pieces[i].IsBJM || Pieces[i].IsTJM)
                    Pieces[i].Compute();
            for (int i = 0; i < Count; i++)
                if (Pieces[i].IsHX)
                    Pieces[i].Compute();
            for (int i = 0; i < Count; i++)
                if (Pieces[i].IsM)
                    Pieces[i].Compute();
        }
        /// <summary>
        /// Sorts the pairs by First in place, then joins any pair starting at most 50 past the
        /// current group's Second. E.g. (0,100), (120,200), (300,400) gives (0,200), (300,400).
        /// Null or fewer than two entries return the argument unchanged.
        /// </summary>
        public static List<Pair<int, int>> Merge(List<Pair<int, int>> js)
        {
            if (js == null || js.Count < 2)
                return js;
            js.Sort(delegate(Pair<int, int> a, Pair<int, int> b) { return a.First.CompareTo(b.First); });
            List<Pair<int, int>> list = new List<Pair<int, int>>();
            Pair<int, int> n = js[0];
            for (int i = 1; i < js.Count; i++)
            {
                Pair<int, int> p = js[i];
                if (p.First > n.Second + 50)
                {
                    list.Add(n);
                    n = p;
                }
                else
                    n.Second = System.Math.Max(n.Second, p.Second);
            }
            list.Add(n);
            return list;
        }
        /// <summary>
        /// The low three bits hold the base type, compared with &amp; 7; DJ is a flag ORed on by
        /// Impress.
        /// </summary>
        public enum PieceType
        {
            BJM = 1, //白箍任意段
            M = 2, //中部加密
            TJM = 3, //上柱梯形段+下层梯形段
            HX = 4,
            DJ = 8
        }
        private class Piece
        {
            internal Piece Prev;
            internal Piece Next;
            internal int Height;
            internal JB_2ZJ_JJ JB;
            internal int[] Positions;
            internal PieceType Type = PieceType.BJM;
            /// <summary>
            /// int.MaxValue marks that the default spacing has not been read yet.
            /// </summary>
            private int dj_JJ = int.MaxValue;
            internal Piece(int height, JB_2ZJ_JJ jj, PieceType type)
            {
                Height = height;
                JB = jj;
                Type = type;
            }
            /// <summary>
            /// Creates a segment linked between prev and next, with its spacing set to j.
            /// </summary>
            internal Piece(int height, JB_2ZJ_JJ jj, PieceType type, int j, Piece prev, Piece next)
            {
                Height = height;
                JB = jj;
                Type = type;
                JB.JJ = j;
                SetNext(next);
                if (prev != null)
                    prev.SetNext(this);
            }
            internal void SetNext(Piece piece)
            {
                // Sets both directions so Prev stays consistent for Bottom.
                Next = piece;
                if (piece != null)
                    piece.Prev = this;
            }

            internal bool IsDJ
            {
                get { return (Type & PieceType.DJ) == PieceType.DJ; }
            }
            internal bool IsBJM
            {
                get { return ((int)Type & 7) == (int)PieceType.BJM; }
            }
            internal bool IsM
            {
                get { return ((int)Type & 7) == (int)PieceType.M; }
            }
            internal bool IsTJM
            {
                get { return ((int)Type & 7) == (int)PieceType.TJM; }
            }
            internal bool IsHX
            {
                get { return ((int)Type & 7) == (int)PieceType.HX; }
            }
            internal void SetData(int height, int jj, PieceType type)
            {
                Height = height;
                JB.JJ = jj;
                Type = type;
            }
            internal int Bottom()
            {
                // Sums the heights of all segments below by walking Prev recursively, so cost
                // grows with depth.
                if (Prev == null)
                    return 0;
                else
                    return Prev.Bottom() + Prev.Height;
            }
            internal int Top()
            {
                return Bottom() + Height;
            }
            internal int Start
            {
                get
                {
                    // First stirrup height; an empty flagged segment defers to a flagged one above
                    // it, otherwise the segment bottom.
                    if (Positions != null && Positions.Length > 0)
                        return Positions[0];
                    else if (Next != null && IsDJ && Next.IsDJ)
                        return Next.Start;
                    else
                        return Bottom();
                }
            }
            internal int End
            {
                get
                {
                    // Last stirrup height; an empty flagged segment defers to a flagged one below
                    // it, otherwise the segment top.
                    if (Positions != null && Positions.Length > 0)
                        return Positions[Positions.Length - 1];
                    else if (Prev != null && IsDJ && Prev.IsDJ)
                        return Prev.End;
                    else
                        return Top();
                }
            }
            internal int DJ
            {
                get
                {
                    // Flagged segments report their own spacing; others report Trunk.Jiami, read
                    // once and then kept.
                    if (IsDJ)
                        return JB.JJ;
                    if (dj_JJ == int.MaxValue)
                        dj_JJ = Trunk.Jiami;
                    return dj_JJ;
                }
            }
            //图 不处理标注 白箍计算
            internal void Compute()
            {
                // The DJ flag is checked first, so a flagged segment uses Compute_16 whatever its
                // base type.
                if (IsDJ)
                    Compute_16();
                else if (IsBJM)
                    Compute_01();
                else if (IsM)
                    Compute_02();
                else if (IsTJM)
                    Compute_04();
                else if (IsHX)
                    Compute_08();
            }
            //01
            private void Compute_01()
            {
                // Half the spacing serves as the rounding threshold for an extra stirrup.
                int offset = JB.JJ / 2;
                int start;
                int end;
                int bottom = Bottom();
                int top = bottom + Height;
                int e3 = top;
                // Between a lower segment and a flagged upper one with room for fewer than two
                // inner stirrups, places one at the midpoint or none. E.g. a gap of 300 at spacing
                // 200 gives 0 after the decrement, the remainder 300 raises it to 1, so one
                // stirrup sits midway.
                if (Prev != null && Next != null && Next.IsDJ)
                {
                    bottom = Prev.End;
                    top = Next.Start;
                    start = top - bottom;
                    end = start / JB.JJ;
                    if (end == 0)
                        return;
                    end--;
                    if (end < 2)
                    {
                        if (start % (JB.JJ * 2) > offset / 2)
                            end++;
                        if (end == 1)
                        {
                            Positions = new int[] { (bottom + top) / 2 };
                            return;
                        }
                    }
                }
                //start
                if (Prev != null)
                    bottom = Prev.End + JB.JJ;
                else
                    bottom += ReinStart;
                //end;
                if (Next != null)
                {
                    // Below a flagged segment with stirrups, stops one spacing under its first
                    // one; at the trunk top, ReinStart below it.
                    if (Next.IsDJ && Next.Positions != null)
                    {
                        top = Next.Positions[0] - JB.JJ;
                    }
                }
                else
                    top -= ReinStart;
                //Compute
                start = top - bottom;
                // E.g. a lone segment 0..1000 at spacing 200: bottom 50, top 950, span 900 gives
                // 5, the remainder 100 reaches offset so 6, placed 50..1050, and the last is
                // clamped to 950.
                end = start / JB.JJ + 1;
                if (Next != null)
                {
                    if (Next.IsM || Next.IsDJ)
                    {
                        if (start % JB.JJ > offset / 2)
                            end++;
                    }
                }
                else if (start % JB.JJ >= offset)
                    end++;
                Positions = new int[end];
                for (int i = 0; i < end; i++)
                {
                    Positions[i] = bottom;
                    bottom += JB.JJ;
                }
                if (Next == null && Positions[end - 1] > e3 - ReinStart)
                    Positions[end - 1] = e3 - ReinStart;
            }
            //02, Prev-null
            private void Compute_02()
            {
                // A middle segment at the trunk bottom is laid out like BJM.
                if (Prev == null)
                {
                    Compute_01();
                    return;
                }
                Positions = null;
                int offset = JB.JJ / 4;
                int start = Prev.End;
                int end = Next == null ? Top() - ReinStart : Next.Start;
                int length = end - start;
                // Spans up to one and a quarter spacings get no stirrups.
                if (length <= 0 || length <= JB.JJ + offset)
                    return;
                // Counts inner stirrups strictly between the neighbours, e.g. 1000 to 1800 at
                // spacing 200 gives 3, at 1200, 1400, 1600; at the trunk top one more is added and
                // the last moved to end.
                int num = length / JB.JJ - 1;
                if (length % JB.JJ > offset)
                    num++;
                if (num == 1)
                    Positions = new int[] { (start + end) / 2 };
                else if (num > 1)
                {
                    if (Next == null)
                        num++;
                    Positions = new int[num];
                    for (int i = 0; i < num; i++)
                    {
                        Positions[i] = start + JB.JJ;
                        start += JB.JJ;
                    }
                    if (Next == null)
                        Positions[num - 1] = end;
                }
            }
            //04
            private void Compute_04()
            {
                // Fills from end downward, so the top stirrup sits one spacing below the flagged
                // segment above, or ReinStart below the segment top; e.g. start 50, end 850 at
                // spacing 200 gives 50, 250, 450, 650, 850.
                int offset = JB.JJ / 2;
                int start = Bottom();
                int end = start + Height;
                if (Prev != null)
                {
                    // start only moves when the lower segment has stirrups.
                    if (Prev.Positions != null)
                        start = Prev.End + JB.JJ;
                }
                else
                    start += ReinStart;
                if (Next != null && Next.IsDJ)
                {
                    end = Next.Start - JB.JJ;
                }
                else
                    end -= ReinStart;
                int length = end - start;
                int num = length / JB.JJ + 1;
                if (length % JB.JJ > offset / 2 + 1)
                    num++;
                if (num == 0)
                    return;
                Positions = new int[num];
                for (int i = num - 1; i >= 0; i--)
                {
                    Positions[i] = end;
                    end -= JB.JJ;
                }
            }
            //08
            private void Compute_08()
            {
                int offset = JB.JJ / 2;
                // Reads Prev without a check; Add requires a segment below any HX.
                int start = Prev.End + JB.JJ;
                int end = Bottom() + Height - ReinStart;
                // After a TJM or a segment without stirrups, restarts ReinStart above this
                // segment's bottom.
                if (Prev.Positions == null || Prev.IsTJM)
                    start = Bottom() + ReinStart;
                int length = end - start;
                // Spans no longer than ReinStart get no stirrups; the last one is clamped to end.
                if (length <= ReinStart)
                    return;
                int num = length / JB.JJ + 1;
                if (length % JB.JJ > offset / 2 + 1)
                    num++;
                if (num == 0)
                    return;
                Positions = new int[num];
                for (int i = 0; i < num; i++)
                {
                    Positions[i] = start;
                    start += JB.JJ;
                }
                if (Positions[num - 1] > end)
                    Positions[num - 1] = end;
            }
            //16
            private void Compute_16()
            {
                int offset = JB.JJ / 2;
                int start = Bottom();
                int end = start + Height;
                // Continuing a flagged segment below: steps up from its last stirrup, adding one
                // when the remainder reaches half a spacing. E.g. last stirrup 1000, top 1500,
                // spacing 100: length 450, num 4, remainder 50 so 5, at 1100..1500.
                if (Prev != null && Prev.IsDJ)
                {
                    if (Prev.Positions != null)
                        start = Prev.Positions[Prev.Positions.Length - 1];
                    int length = end - start - offset;
                    int num = length / JB.JJ;
                    if (length % JB.JJ >= offset)
                        num++;
                    if (num == 0)
                        return;
                    Positions = new int[num];
                    for (int i = 0; i < num; i++)
                    {
                        start += JB.JJ;
                        Positions[i] = start;
                    }
                    return;
                }
                else if (Next != null && Next.IsDJ)
                {
                    // Below another flagged segment: starts half a spacing above the bottom
                    // (ReinStart at the trunk bottom) and leaves the top to the segment above.
                    int length = Height - offset;
                    int offset0 = start + offset;
                    if (Prev == null)
                    {
                        offset0 = start + ReinStart;
                        length = Height - offset - ReinStart;
                    }
                    int num = length / JB.JJ;
                    if (num == 0 && length <= offset)
                        return;
                    num++;
                    Positions = new int[num];
                    for (int i = 0; i < num; i++)
                    {
                        Positions[i] = offset0;
                        offset0 += JB.JJ;
                    }
                    return;
                }
                else
                {
                    // Standalone flagged segment: the remainder after whole spacings is split,
                    // shifting the row down half of it when an extra stirrup is added, or up half
                    // of it otherwise; at the trunk bottom it starts at ReinStart unshifted. E.g.
                    // bottom 1000, height 530, spacing 100: length 430, remainder 30, row shifts
                    // up 15 to 1065..1465.
                    int length = Height - offset * 2;
                    int offset0 = start + offset;
                    if (Prev == null)
                    {
                        offset0 = start + ReinStart;
                        length = Height - offset - ReinStart;
                    }
                    //只有一个16
                    int offset1 = length % JB.JJ;
                    int num = length / JB.JJ + 1;
                    if (offset1 >= offset)
                    {
                        num++;
                        if (Prev != null)
                            offset0 -= offset1 / 2;
                    }
                    else if (offset1 > 1 && Prev != null)
                        offset0 += offset1 / 2;
                    if (num == 0)
                        return;
                    Positions = new int[num];
                    for (int i = 0; i < num; i++)
                    {
                        Positions[i] = offset0;
                        offset0 += JB.JJ;
                    }
                    return;
                }
            }
        }
    }
}
