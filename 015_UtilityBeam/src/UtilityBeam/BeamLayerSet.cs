/*
 * Parses a beam reinforcement string into an ordered list of bar layers, then hands bars out of
 * those layers one at a time. The constructor takes one of three routes: slash-separated pieces
 * each parsed as their own layer, a single layer, or a pool of bars filled from TokenPattern
 * matches and dealt into layers by TrimPattern counts. Both FistSteel overloads mark each bar they
 * return through its IsUsed flag, and ResetUsage clears those flags so a new pass can start. Layer
 * numbers are 1-based, while FindLayer and FistSteel take 0-based indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;

namespace UtilityBeam
{
    public class BeamLayerSet : List<BeamLayer>
    {
        /// <summary>
        /// Stays empty unless the pool route leaves bars over after every layer count is used; it
        /// then holds a message for that case.
        /// </summary>
        internal string AllSteel = "";

        public BeamLayerSet() => AllSteel = "";

        public BeamLayerSet(string txt, bool IsDiJin = false)
        {
            AllSteel = "";
            txt = txt.ToUpper();

            var IsMultiLayer = false;
            var IsDivides = false;
            var IsContainedSpit = false;
            // Scans back from the end only as far as the last slash, noting whether any letter
            // follows it; index 0 is never examined.
            for (var i = txt.Length - 1; i > 0; i--)
            {
                if (txt[i] == '/')
                {
                    IsDivides = IsContainedSpit = true;
                    break;
                }
                if (txt[i] >= 'A' && txt[i] <= 'Z')
                    IsMultiLayer = true;
            }

            // Splitting by slash is used only when a slash exists and a letter comes after the
            // last one; a slash with no letters after it sends the text to the pool route instead.
            if (IsDivides)
                IsDivides = IsMultiLayer;

            if (IsDivides) //可分批次输入梁筋
            {
                var strs = txt.Split('/'); //按配筋批次分解字符串
                // Each piece gets layer number i + 1, so three pieces become layers 1, 2 and 3.
                for (int i = 0; i < strs.Length; i++)
                    Add(new BeamLayer(strs[i], i + 1));
            }
            else //固定批次排数从上根钢筋开始排
            {
                if (!IsContainedSpit) Add(new BeamLayer(txt, 1));
                else
                {
                    var jbls = new List<JBLayer>();

                    //提取配置全部钢筋
                    while (true)
                    {
                        if (BeamLayer.TokenPattern.IsMatch(txt))
                        {
                            var match = BeamLayer.TokenPattern.Match(txt);
                            var cc = int.Parse(match.Groups["cc"].Value);
                            var JB = (JB)match.Groups["JB"].Value;
                            var ZJ = (ZJ)int.Parse(match.Groups["ZJ"].Value);
                            // Only the first match is removed, so the loop moves on to the next
                            // token and ends once none is left.
                            txt = BeamLayer.TokenPattern.Replace(txt, "", 1);

                            // A token counts as carrying intermediate support only when both the
                            // cc_mid and do_mid groups are filled, and each of its cc bars gets
                            // the same flag.
                            int cIntermediateSupport = 0;
                            if (match.Groups["cc_mid"].Value != "" && match.Groups["do_mid"].Value != "")
                                cIntermediateSupport = 1;

                            for (int i = 0; i < cc; i++)
                                jbls.Add(new JBLayer(JB, ZJ, cIntermediateSupport));
                        }
                        else break;
                    }

                    if (jbls.Count == 0) return; //无配筋数据
                    // For bottom bars the pool is sorted by diameter, smallest first, before it is
                    // dealt into layers.
                    if (IsDiJin)
                        jbls.Sort((a, b) => a.Key.Pair.ZJ.ToSingle().CompareTo(b.Key.Pair.ZJ.ToSingle()));

                    //提取设置排序全部钢筋
                    var index = 0;
                    while (true)
                    {
                        if (BeamLayer.TrimPattern.IsMatch(txt))
                        {
                            var match = BeamLayer.TrimPattern.Match(txt);
                            var IsMid = false;
                            int N = 0;
                            int midn = 0;
                            // An X_mid value gives both the layer size and its intermediate count;
                            // otherwise cX gives the size, and c_mid, if present, gives the
                            // intermediate count.
                            if (match.Groups["X_mid"].Value != "")
                            {
                                IsMid = true;
                                N = midn = int.Parse(match.Groups["X_mid"].Value);
                            }
                            else
                            {
                                IsMid = match.Groups["c_mid"].Value != "";
                                N = int.Parse(match.Groups["cX"].Value);
                                midn = IsMid
                                    ? int.Parse(match.Groups["c_mid"].Value)
                                    : 0;
                            }
                            txt = BeamLayer.TrimPattern.Replace(txt, "", 1);

                            var bl = new BeamLayer(); //遵循设置排列配筋
                            // Bars are taken from the pool in order, and the index check stops a
                            // layer short when the pool runs out, so asking for 4 with 2 left
                            // yields a layer of 2.
                            for (var i = 0; i < N && index < jbls.Count; i++)
                            {
                                var jbl = jbls[index++];
                                bl.Add(jbl);
                            }
                            // Marks the last midn bars of the layer as tier 2, working back from
                            // the end; with 4 bars and midn 1, only bl[3] changes.
                            if (IsMid) //设置中间架立筋，底层倒数开始
                                for (int i = bl.Count - 1; midn > 0 && i >= 0; i--)
                                {
                                    var jbl = bl[i];
                                    jbl.Key.Tier = 2;
                                    // The modified entry is written back into the layer.
                                    bl[i] = jbl;
                                    midn--;
                                }

                            bl.SortPot();
                            Add(bl);
                            // Layer is set after Add, so it equals the 1-based position just
                            // taken.
                            bl.Layer = Count;
                        }
                        else break;
                    }

                    // Bars not claimed by any count land here: with 5 bars and counts of 3 and 2
                    // it stays empty, while with only a count of 3 it holds 2 bars and AllSteel is
                    // set.
                    var gjl = new BeamLayer();
                    for (int i = index; i < jbls.Count; i++)
                        gjl.Add(jbls[i]);

                    if (gjl.Count > 0)
                        AllSteel = "存在多余钢筋";
                    else gjl.SortPot();
                    Add(gjl);
                    gjl.Layer = Count;
                }
            }

            // An empty trailing layer, such as an empty leftover layer, is dropped; the early
            // return above skips this step when the pool was empty.
            if (this.Last().Count == 0)
                RemoveAt(Count - 1);
        }

        /// <summary>
        /// Totals the bars across all layers, not the number of layers.
        /// </summary>
        public int LayerCount => this.Sum(u => u.Count);

        internal BeamLayer FindLayer(int a)
        {
            // Layer is 1-based, so a = 0 matches Layer 1; the first match wins, and null means no
            // such layer.
            var list = this.Where(F => F.Layer - 1 == a).ToList();
            if (list.Count == 0) return null;
            return list[0];
        }


        /// <summary>
        /// Returns the first unused bar, searching layers by 0-based index and each layer in list
        /// order, and marks it used; pai is left at the index where the bar was found, or at Count
        /// when none is left.
        /// </summary>
        public bool FistSteel(out LayerKey jb, out int pai)
        {
            jb = default;
            pai = 0;
            for (pai = 0; pai < Count; pai++)
            {
                var bl = FindLayer(pai);
                if (bl == null || bl.Count == 0) continue;

                foreach (var item in bl)
                {
                    if (item.IsUsed) continue;
                    item.IsUsed = true;
                    jb = item.Key;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 根据参数类，和配排层位置指定钢筋，没有则返回空
        /// 注：仅获取非中间支座筋
        /// </summary>
        public bool FistSteel(JB_ZJ jz, int pai, bool IsMid, bool IsKua, out LayerKey jb)
        {
            jb = default;
            if (pai >= Count) return false;

            var bl = FindLayer(pai);
            if (bl == null || bl.Count == 0) return false;

            for (int i = 0; i < bl.Count; i++)
            {
                if (bl[i].IsUsed) continue;
                if (bl[i].Key.Pair == jz)
                {
                    // Without IsMid, only a bar at either end of the layer may be taken; matching
                    // bars in between are skipped.
                    if (!IsMid && i != 0 && i != bl.Count - 1)
                        continue;
                    bl[i].IsUsed = true;
                    jb = bl[i].Key;

                    return true;
                }
            }
            return false;
        }

        public LayerKey GetMaxZJ()
        {
            // Reads only the first layer in list order; an empty set or an empty first layer
            // yields the default key.
            if (Count == 0) return default;
            if (this[0].Count == 0) return default;
            return this[0].MaxZJ().Key;
        }

        /// <summary>
        /// Clears every IsUsed flag so both FistSteel overloads can hand out all bars again.
        /// </summary>
        internal void ResetUsage() => ForEach(bl =>
        {
            bl.ForEach(jb => jb.IsUsed = false);
        });

        /// <summary>
        /// Appends to the first layer whose first bar has the same Pair, and returns false when no
        /// layer matches so the caller opens a new one.
        /// </summary>
        private bool Find_AddToSet(JBLayer jbl)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i][0].Key.Pair == jbl.Key.Pair)
                {
                    this[i].Add(jbl);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Groups bars by Pair into layers in order of each Pair's first appearance, then sorts
        /// each group by Order ascending; null or empty input gives an empty set.
        /// </summary>
        public static BeamLayerSet GroupSet(BeamLayer data)
        {
            var set = new BeamLayerSet();
            if (data == null || data.Count == 0) return set;
            set.Add(new BeamLayer { data[0] });
            for (int i = 1; i < data.Count; i++)
            {
                if (set.Find_AddToSet(data[i])) continue;

                set.Add(new BeamLayer { data[i] });
            }
            set.ForEach(F => F.Sort((a, b) =>
            {
                if (a.Order > b.Order) return 1;
                else if (a.Order == b.Order) return 0;
                else return -1;
            }));
            return set;
        }

        public void Reversal()
        {
            // With layers A, B and C, the numbers become 3, 2 and 1 and the list then reads C, B,
            // A, so numbers still rise 1, 2, 3 along the list while the contents are flipped.
            if (Count < 2) return;
            var y = Count;
            for (int i = 0; i < Count; i++)
                this[i].Layer = y--;
            Reverse();
        }

        public override string ToString()
        {
            // Starting from null means an empty set returns null rather than an empty string.
            string txt = null;
            foreach (var bl in this)
                txt += bl;
            return txt;
        }
    }
}
