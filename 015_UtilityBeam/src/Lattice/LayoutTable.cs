/*
 * Maps a count and a total to a list of integer positions, either from fixed tables or, failing
 * that, by building a spec string and scanning the BeamLayer parsed from it. The constructor fills
 * entries, and for the primary table of count 4 two pair rules, according to count and the
 * secondary flag; nothing in this struct changes them afterwards. QueryPositions answers from the
 * secondary table. QueryPairPositions builds a primary table, tries its pair rules first and falls
 * back to FindPositions. FindPositions consults the table only when not reversed, and otherwise,
 * or when no total matches, derives positions from the parsed layer.
 */
using System;
using System.Collections.Generic;
using Grand;
using UtilityBeam;
using System.Runtime.CompilerServices;
using System.Linq;

namespace Lattice
{
    /// <summary>
    /// As a struct, copies share the same entries and rules lists. A default instance has both
    /// null, so FindPositions would throw on its table scan and QueryPairPositions on its rule
    /// loop.
    /// </summary>
    internal struct LayoutTable
    {
        /// <summary>
        /// Selects the loader, and FindPositions also subtracts it from the total to get the
        /// remainder written into the spec.
        /// </summary>
        private int count;
        /// <summary>
        /// Candidate position lists, one per total; lookup returns the first entry whose total
        /// matches.
        /// </summary>
        private List<PositionEntry> entries;
        /// <summary>
        /// Read only by QueryPairPositions; only the primary table for count 4 adds any.
        /// </summary>
        private List<PairRule> rules;

        /// <summary>
        /// The lists are created before the loader runs because every loader appends to them. A
        /// count with no case in the chosen switch leaves both empty, so every lookup then takes
        /// the spec path of FindPositions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal LayoutTable(int count, bool secondary = false)
        {
            this.count = count;
            entries = new List<PositionEntry>();
            rules = new List<PairRule>();
            if (secondary)
                LoadSecondaryTable();
            else
                LoadPrimaryTable();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPrimaryTable()
        {
            // Primary tables exist for counts 3 to 10 only. Listed totals run from count + 1 to
            // 12, and every list holds count ascending values starting at 0 and ending at total -
            // 1; for example, count 3 and total 5 give 0, 2, 4.
            switch (count)
            {
                case 3: LoadPrimary3(); break;
                case 4: LoadPrimary4(); break;
                case 5: LoadPrimary5(); break;
                case 6: LoadPrimary6(); break;
                case 7: LoadPrimary7(); break;
                case 8: LoadPrimary8(); break;
                case 9: LoadPrimary9(); break;
                case 10: LoadPrimary10(); break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPrimary3()
        {
            entries.Add(new PositionEntry(4, new List<int> { 0, 2, 3 }));
            entries.Add(new PositionEntry(5, new List<int> { 0, 2, 4 }));
            entries.Add(new PositionEntry(6, new List<int> { 0, 3, 5 }));
            entries.Add(new PositionEntry(7, new List<int> { 0, 3, 6 }));
            entries.Add(new PositionEntry(8, new List<int> { 0, 4, 7 }));
            entries.Add(new PositionEntry(9, new List<int> { 0, 4, 8 }));
            entries.Add(new PositionEntry(10, new List<int> { 0, 5, 9 }));
            entries.Add(new PositionEntry(11, new List<int> { 0, 5, 10 }));
            entries.Add(new PositionEntry(12, new List<int> { 0, 6, 11 }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPrimary4()
        {
            entries.Add(new PositionEntry(5, new List<int> { 0, 1, 3, 4 }));
            entries.Add(new PositionEntry(6, new List<int> { 0, 2, 3, 5 }));
            entries.Add(new PositionEntry(7, new List<int> { 0, 2, 4, 6 }));
            entries.Add(new PositionEntry(8, new List<int> { 0, 2, 5, 7 }));
            entries.Add(new PositionEntry(9, new List<int> { 0, 3, 6, 8 }));
            entries.Add(new PositionEntry(10, new List<int> { 0, 3, 6, 9 }));
            entries.Add(new PositionEntry(11, new List<int> { 0, 3, 7, 10 }));
            entries.Add(new PositionEntry(12, new List<int> { 0, 4, 8, 11 }));
            // Two mirrored rules for totals 5 and 6 in either order. Arguments are kind, SizeA,
            // SizeB, SizeC, so the first matches totalA 5, countB 4 and totalB 6.
            rules.Add(new PairRule(4, 5, 4, 6));
            rules.Add(new PairRule(4, 6, 4, 5));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPrimary5()
        {
            entries.Add(new PositionEntry(6, new List<int> { 0, 1, 3, 4, 5 }));
            entries.Add(new PositionEntry(7, new List<int> { 0, 1, 3, 5, 6 }));
            entries.Add(new PositionEntry(8, new List<int> { 0, 1, 4, 6, 7 }));
            entries.Add(new PositionEntry(9, new List<int> { 0, 2, 4, 6, 8 }));
            entries.Add(new PositionEntry(10, new List<int> { 0, 2, 5, 7, 9 }));
            entries.Add(new PositionEntry(11, new List<int> { 0, 2, 5, 8, 10 }));
            entries.Add(new PositionEntry(12, new List<int> { 0, 3, 5, 8, 11 }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPrimary6()
        {
            entries.Add(new PositionEntry(7, new List<int> { 0, 1, 2, 4, 5, 6 }));
            entries.Add(new PositionEntry(8, new List<int> { 0, 1, 3, 4, 6, 7 }));
            entries.Add(new PositionEntry(9, new List<int> { 0, 1, 4, 5, 7, 8 }));
            entries.Add(new PositionEntry(10, new List<int> { 0, 2, 4, 5, 7, 9 }));
            entries.Add(new PositionEntry(11, new List<int> { 0, 2, 4, 6, 8, 10 }));
            entries.Add(new PositionEntry(12, new List<int> { 0, 2, 4, 7, 9, 11 }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPrimary7()
        {
            entries.Add(new PositionEntry(8, new List<int> { 0, 1, 2, 4, 5, 6, 7 }));
            entries.Add(new PositionEntry(9, new List<int> { 0, 1, 3, 4, 5, 7, 8 }));
            entries.Add(new PositionEntry(10, new List<int> { 0, 1, 4, 5, 6, 8, 9 }));
            entries.Add(new PositionEntry(11, new List<int> { 0, 1, 3, 5, 7, 9, 10 }));
            entries.Add(new PositionEntry(12, new List<int> { 0, 1, 3, 6, 8, 10, 11 }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPrimary8()
        {
            entries.Add(new PositionEntry(9, new List<int> { 0, 1, 2, 3, 5, 6, 7, 8 }));
            entries.Add(new PositionEntry(10, new List<int> { 0, 1, 2, 4, 5, 7, 8, 9 }));
            entries.Add(new PositionEntry(11, new List<int> { 0, 1, 3, 4, 6, 7, 9, 10 }));
            entries.Add(new PositionEntry(12, new List<int> { 0, 1, 3, 4, 7, 8, 10, 11 }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPrimary9()
        {
            entries.Add(new PositionEntry(10, new List<int> { 0, 1, 2, 3, 5, 6, 7, 8, 9 }));
            entries.Add(new PositionEntry(11, new List<int> { 0, 1, 2, 4, 5, 6, 8, 9, 10 }));
            entries.Add(new PositionEntry(12, new List<int> { 0, 1, 3, 4, 6, 7, 8, 10, 11 }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPrimary10()
        {
            entries.Add(new PositionEntry(11, new List<int> { 0, 1, 2, 3, 4, 6, 7, 8, 9, 10 }));
            entries.Add(new PositionEntry(12, new List<int> { 0, 1, 2, 4, 5, 6, 7, 9, 10, 11 }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSecondaryTable()
        {
            // Secondary tables cover counts 1 to 9. Totals start at count + 2, and each list holds
            // count values lying between 1 and total - 2, never 0 or total - 1.
            switch (count)
            {
                case 1: LoadSecondary1(); break;
                case 2: LoadSecondary2(); break;
                case 3: LoadSecondary3(); break;
                case 4: LoadSecondary4(); break;
                case 5: LoadSecondary5(); break;
                case 6: LoadSecondary6(); break;
                case 7: LoadSecondary7(); break;
                case 8: LoadSecondary8(); break;
                case 9: LoadSecondary9(); break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSecondary1()
        {
            // For count 1 the single value is total / 2 in integer division: 3 gives 1, 8 gives 4,
            // 11 gives 5.
            entries.Add(new PositionEntry(3, new List<int> { 1 }));
            entries.Add(new PositionEntry(4, new List<int> { 2 }));
            entries.Add(new PositionEntry(5, new List<int> { 2 }));
            entries.Add(new PositionEntry(6, new List<int> { 3 }));
            entries.Add(new PositionEntry(7, new List<int> { 3 }));
            entries.Add(new PositionEntry(8, new List<int> { 4 }));
            entries.Add(new PositionEntry(9, new List<int> { 4 }));
            entries.Add(new PositionEntry(10, new List<int> { 5 }));
            entries.Add(new PositionEntry(11, new List<int> { 5 }));
            entries.Add(new PositionEntry(12, new List<int> { 6 }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSecondary2()
        {
            entries.Add(new PositionEntry(4, new List<int> { 1, 2 }));
            entries.Add(new PositionEntry(5, new List<int> { 1, 3 }));
            entries.Add(new PositionEntry(6, new List<int> { 2, 3 }));
            entries.Add(new PositionEntry(7, new List<int> { 2, 4 }));
            entries.Add(new PositionEntry(8, new List<int> { 2, 5 }));
            entries.Add(new PositionEntry(9, new List<int> { 3, 6 }));
            entries.Add(new PositionEntry(10, new List<int> { 3, 6 }));
            entries.Add(new PositionEntry(11, new List<int> { 3, 7 }));
            entries.Add(new PositionEntry(12, new List<int> { 4, 8 }));
            // Totals 13 to 16 are absent for count 2, so those lookups fall through to the spec
            // path.
            entries.Add(new PositionEntry(17, new List<int> { 6, 11 }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSecondary3()
        {
            entries.Add(new PositionEntry(5, new List<int> { 1, 2, 3 }));
            entries.Add(new PositionEntry(6, new List<int> { 1, 3, 4 }));
            entries.Add(new PositionEntry(7, new List<int> { 2, 3, 4 }));
            entries.Add(new PositionEntry(8, new List<int> { 1, 4, 6 }));
            entries.Add(new PositionEntry(9, new List<int> { 2, 4, 6 }));
            entries.Add(new PositionEntry(10, new List<int> { 2, 5, 7 }));
            entries.Add(new PositionEntry(11, new List<int> { 2, 5, 8 }));
            entries.Add(new PositionEntry(12, new List<int> { 3, 5, 8 }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSecondary4()
        {
            entries.Add(new PositionEntry(6, new List<int> { 1, 2, 3, 4 }));
            entries.Add(new PositionEntry(7, new List<int> { 1, 2, 4, 5 }));
            entries.Add(new PositionEntry(8, new List<int> { 1, 3, 4, 6 }));
            entries.Add(new PositionEntry(9, new List<int> { 1, 3, 5, 7 }));
            entries.Add(new PositionEntry(10, new List<int> { 2, 4, 5, 7 }));
            entries.Add(new PositionEntry(11, new List<int> { 2, 4, 6, 8 }));
            entries.Add(new PositionEntry(12, new List<int> { 2, 4, 7, 9 }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSecondary5()
        {
            entries.Add(new PositionEntry(7, new List<int> { 1, 2, 3, 4, 5 }));
            entries.Add(new PositionEntry(8, new List<int> { 1, 2, 4, 5, 6 }));
            entries.Add(new PositionEntry(9, new List<int> { 1, 3, 4, 5, 7 }));
            entries.Add(new PositionEntry(10, new List<int> { 1, 4, 5, 6, 8 }));
            entries.Add(new PositionEntry(11, new List<int> { 1, 3, 5, 7, 9 }));
            entries.Add(new PositionEntry(12, new List<int> { 1, 3, 6, 8, 10 }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSecondary6()
        {
            entries.Add(new PositionEntry(8, new List<int> { 1, 2, 3, 4, 5, 6 }));
            entries.Add(new PositionEntry(9, new List<int> { 1, 2, 3, 5, 6, 7 }));
            entries.Add(new PositionEntry(10, new List<int> { 1, 2, 4, 5, 7, 8 }));
            entries.Add(new PositionEntry(11, new List<int> { 1, 3, 4, 6, 7, 9 }));
            entries.Add(new PositionEntry(12, new List<int> { 1, 3, 4, 7, 8, 10 }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSecondary7()
        {
            entries.Add(new PositionEntry(9, new List<int> { 1, 2, 3, 4, 5, 6, 7 }));
            entries.Add(new PositionEntry(10, new List<int> { 1, 2, 3, 5, 6, 7, 8 }));
            entries.Add(new PositionEntry(11, new List<int> { 1, 2, 4, 5, 6, 8, 9 }));
            entries.Add(new PositionEntry(12, new List<int> { 1, 3, 4, 6, 7, 8, 10 }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSecondary8()
        {
            entries.Add(new PositionEntry(10, new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 }));
            entries.Add(new PositionEntry(11, new List<int> { 1, 2, 3, 4, 6, 7, 8, 9 }));
            entries.Add(new PositionEntry(12, new List<int> { 1, 2, 4, 5, 6, 7, 9, 10 }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSecondary9()
        {
            entries.Add(new PositionEntry(11, new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9 }));
            entries.Add(new PositionEntry(12, new List<int> { 1, 2, 3, 4, 5, 7, 8, 9, 10 }));
            // Total 13 is listed only here, so other counts reach the spec path for it.
            entries.Add(new PositionEntry(13, new List<int> { 1, 2, 3, 5, 6, 7, 9, 10, 11 }));
        }

        /// <summary>
        /// A table hit happens only when reversed is false, and it returns the entry's own stored
        /// list rather than a copy, so caller changes reach the table. Otherwise a spec string is
        /// assembled from prefix, count and the remainder total - count - prefix, parsed into a
        /// BeamLayer, and the indices whose key pair equals target are returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<int> FindPositions(int total, int prefix, bool reversed)
        {
            List<int> result;
            string spec;
            BeamLayer layer;
            JB_ZJ target;

            if (!reversed)
            {
                foreach (PositionEntry entry in entries)
                {
                    if (entry.Total == total)
                    {
                        return entry.Positions;
                    }
                }
            }

            result = new List<int>();
            // A prefix of 0 or less adds nothing, so the spec then begins with the count or
            // remainder piece.
            spec = prefix > 0 ? prefix + StringResources.StringTable.GetString2(45808) : "";

            if (reversed)
            {
                // This applies to reversed lookups only: total 7 with remainder 3 returns 1, 5
                // without building a layer. For example, count 3 and prefix 1 give 7 - 3 - 1 = 3,
                // as do count 2 and prefix 2.
                if (total == 7 && total - count - prefix == 3) return new List<int> { 1, 5};                
                // Reversed order puts the remainder piece before the count piece. A remainder of
                // zero or below omits that piece; for example, total 5, count 4 and prefix 1 give
                // 0.
                if(total - count - prefix > 0) spec += StringResources.StringTable.GetString2(45818) + (total - count - prefix) + StringResources.StringTable.GetString2(45824);
                spec += StringResources.StringTable.GetString2(45834) + count + StringResources.StringTable.GetString2(45840);
            }
            else
            {
                // Forward order is the mirror: count piece first, then the remainder piece when it
                // is positive.
                spec += StringResources.StringTable.GetString2(45850) + count + StringResources.StringTable.GetString2(45856);
                if(total - count - prefix > 0) spec += StringResources.StringTable.GetString2(45866) + (total - count - prefix) + StringResources.StringTable.GetString2(45872);
            }

            // Removes any leading '+' characters from the assembled string before it is parsed.
            spec = spec.TrimStart(new char[] { '+' });

            layer = new BeamLayer(spec, 0);
            target = new JB_ZJ((JB)StringResources.StringTable.GetString2(45882), ZJ._16);
            // Indices come out ascending because the scan runs from 0 upward; no match gives an
            // empty list, not null.
            for (int i = 0; i < layer.Count; i++)
            {
                if (layer[i].Key.Pair == target)
                {
                    result.Add(i);
                }
            }

            return result;
        }

        /// <summary>
        /// A fresh secondary table is built on every call, so nothing is cached. For example, count
        /// 1, total 8 and reversed false return 4 straight from the table.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<int> QueryPositions(int count, int total, int prefix, bool reversed)
        {
            LayoutTable table = new LayoutTable(count, true);
            return table.FindPositions(total, prefix, reversed);
        }

        /// <summary>
        /// The primary table is keyed on countA when useFirst is set, else on countB, yet the rule
        /// test always takes countB with both totals. With both counts 4, totalA 5 and totalB 6, it
        /// yields 0, 1, 3, 4 when useFirst is true or 0, 1, 4, 5 when false. Otherwise it falls
        /// back to FindPositions with the chosen side's total.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<int> QueryPairPositions(int countA, int totalA, int countB, int totalB, int prefix, bool useFirst, bool reversed)
        {
            LayoutTable table = new LayoutTable(useFirst ? countA : countB);
            // Starts empty so that when the table has no rules the loop is skipped and the empty
            // test below still triggers the fallback.
            List<int> result = new List<int>();

            foreach (PairRule rule in table.rules)
            {
                // Each pass overwrites result, so a loop with no match leaves the null from its
                // last rule; a match stops the loop.
                result = rule.TryMatchRule(totalA, countB, totalB, useFirst);
                if (result != null)
                {
                    break;
                }
            }
            
            // Null means no rule matched and empty means there were no rules; both lead to the
            // table or spec lookup.
            if(result == null || result.Count == 0) result = table.FindPositions(useFirst ? totalA : totalB, prefix, reversed);

            return result;
        }

        /// <summary>
        /// The constructor stores a ToList copy, so the list literal passed in is not kept.
        /// </summary>
        private struct PositionEntry
        {
            internal int Total;
            internal List<int> Positions;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal PositionEntry(int total, List<int> positions)
            {
                Total = total;
                Positions = positions.ToList();
            }
        }

        /// <summary>
        /// Matches a triple of totalA, countB and totalB held as SizeA, SizeB and SizeC, and
        /// answers with RuleListA for the first side or RuleListB for the other.
        /// </summary>
        private struct PairRule
        {
            internal int SizeA;
            internal int SizeB;
            internal int SizeC;
            internal List<int> RuleListA;
            internal List<int> RuleListB;

            /// <summary>
            /// Both lists start null and only InitRule sets them. Any kind other than 4 leaves them
            /// null, so TryMatchRule then returns null even when all sizes match.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal PairRule(int kind, int sizeA, int sizeB, int sizeC)
            {
                SizeA = sizeA;
                SizeB = sizeB;
                SizeC = sizeC;
                RuleListA = null;
                RuleListB = null;
                InitRule(kind);
            }

            /// <summary>
            /// All three sizes must equal the stored ones, and the order of the checks does not
            /// change the result. A mismatch returns null, which the caller treats as a cue to try
            /// the next rule.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal List<int> TryMatchRule(int sizeA, int sizeB, int sizeC, bool first)
            {
                if (sizeA != SizeA) return null;
                if (SizeC != sizeC) return null;
                if (SizeB != sizeB) return null;
                return first ? RuleListA : RuleListB;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void InitRule(int kind)
            {
                switch (kind)
                {
                    case 4: InitRule4(); break;
                }
            }

            /// <summary>
            /// Four-value patterns for sizes 5 and 6, each starting at 0 and ending at size - 1;
            /// any other size gives null.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private List<int> GetPattern(int size)
            {
                switch (size)
                {
                    case 5: return new List<int> { 0, 1, 3, 4};
                    case 6: return new List<int> { 0, 1, 4, 5};
                }
                return null;
            }

            /// <summary>
            /// RuleListA comes from SizeA, while RuleListB comes from SizeC only when SizeB is 4
            /// and otherwise stays null. For example, PairRule(4, 5, 4, 6) gets 0, 1, 3, 4 and 0,
            /// 1, 4, 5.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void InitRule4()
            {
                RuleListA = GetPattern(SizeA);
                switch (SizeB)
                {
                    case 4: RuleListB = GetPattern(SizeC); break;
                }
            }
        }
    }
}
