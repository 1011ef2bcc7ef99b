/*
 * Compares tags found in selected text with the names on selected stick entities, and reports tag
 * names that have more text occurrences than matching stick entities. Execute counts StickEntity
 * names per name and extracts a tag from each text. It drops a text tag when an earlier tag with
 * the same name has its box within 10 units, then counts the remaining tags per name. The sorted
 * text counts are checked against the stick counts, and up to ten shortfall lines are shown in a
 * message box.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Grand;
using Snow;
namespace PillarProject
{
    /// <summary>
    /// 统计附着在实体上的名称
    /// </summary>
    static class StickEntityName
    {
        /// <summary>
        /// 统计附着在实体上的名称
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Execute(Snow.Editor e)
        {
            // The delegate accepts only text objects and stick entities.
            PromptEntitySResult fe = e.SelectEntityS(
                "T0YDAro0HauBRAUmbqIXXHSVPux7YtsDOK0gsuql29bH5TZnlXwf7q1zrM2VR", delegate(Entity f)
                {
                    return f is IText || f is StickEntity;
                });
            // A cancelled or failed selection ends the command with no report.
            if (fe.Status != PromptStatus.OK)
            {
                return;
            }
            // ns1 holds one entry per distinct stick entity name, with how many stick entities
            // carry it.
            List<NAME> ns1 = new List<NAME>();
            // ns2 holds one entry per distinct text tag position.
            List<NAME2> ns2 = new List<NAME2>();
            for (int i = 0; i < fe.Value.Length; i++)
            {
                if (fe.Value[i] is StickEntity)
                {
                    AddName(ns1, (fe.Value[i] as StickEntity).Name);
                }
                else if (fe.Value[i] is IText)
                {
                    IText t = fe.Value[i] as IText;
                    // Text with no tag yields an empty string and is skipped.
                    string n = GetName(t.Text);
                    if (n != "")
                    {
                        AddName(ns2, new NAME2(fe.Value[i], n));
                    }
                }
            }
            // Each surviving NAME2 entry counts once, so ns gets the number of distinct positions
            // per tag name.
            List<NAME> ns = new List<NAME>();
            for (int i = 0; i < ns2.Count; i++)
            {
                AddName(ns, ns2[i].Name);
            }
            // The sort follows Grand.Text.SortText, which sets the order of the report lines.
            ns.Sort(delegate(NAME a, NAME b)
            {
                return Grand.Text.SortText(a.Name, b.Name);
            });
            //报告
            StringBuilder unName = new StringBuilder();
            unName.Append("QlQGElpA36u81ZI0TtFZ8gQSD07Xd612Clw4oiywx1qVjetRTis7EZPGpABZM");
            int t1 = 0;
            // t1 counts report lines. It is checked before each name, and each name adds at most
            // one line, so at most ten lines are listed.
            for (int i = 0; i < ns.Count && t1 < 10; i++)
            {
                for (int j = 0; j < ns1.Count; j++)
                {
                    if (ns1[j].Name == ns[i].Name)
                    {
                        // When fewer sticks carry the name than there are text tags, only the
                        // difference is reported. For example, 3 tags and 1 stick report 2. Equal
                        // or more sticks report nothing.
                        if (ns1[j].Count < ns[i].Count)
                        {
                            unName.Append('\n');
                            unName.Append(ns[i].Name);
                            unName.Append("Ogz9OWyE4ErerlUKaCAmFBOTDqZGI6on5PtdKT8sDa3eVJsvhB2pV7");
                            unName.Append(ns[i].Count - ns1[j].Count);
                            unName.Append("9RwatvF3NCEi4nkuHNI75nA");
                            t1++;
                        }

                        // Zeroing the count marks the name as matched, so the check below does not
                        // report it again.
                        ns[i].Count = 0;
                        break;
                    }
                }

                // A tag name with no stick entity of that name is reported with its full text
                // count.
                if (ns[i].Count != 0)
                {
                    unName.Append('\n');
                    unName.Append(ns[i].Name);
                    unName.Append("V7YPo2WymOKL391qPloEz3FGkBqpffWaxn5c7RP9UmS0muNrzQqShN");
                    unName.Append(ns[i].Count);
                    unName.Append("PRKeAiK8qKGbxEcIdAQMc5jPDCJdHzqZ7OMqC01PcbOWRrY");
                    t1++;
                }
            }
            // The second message appears when no line was added.
            if (t1 > 0)
            {
                e.MsgBox(unName.ToString(), "UOIHnvZzpiUUVuTqcWfWyLdSfutpubbyXb7htEwYji96");
            }
            else
            {
                e.MsgBox("dZi3P40y2OrY5XfrFkOJhiWE5CrTrrPCCrmAWtr4Ye4t9KE", "rmZjcLr9TcAxVKMJkg48");
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void AddName(List<NAME> ns, string n)
        {
            // Linear search: an existing entry with the same name takes the count, otherwise a new
            // entry starts at one.
            for (int i = 0; i < ns.Count; i++)
            {
                if (ns[i].Add(n)) return;
            }
            ns.Add(new NAME(n));
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void AddName(List<NAME2> ns, NAME2 n)
        {
            // The new tag is dropped if any earlier entry accepts it as a nearby duplicate.
            // Same-name tags far apart stay as separate entries.
            for (int i = 0; i < ns.Count; i++)
            {
                if (ns[i].Add(n)) return;
            }
            ns.Add(n);
        }

        /// <summary>
        /// Per-name tally, used for both stick names and text tag names.
        /// </summary>
        private class NAME
        {
            public string Name;
            public int Count;

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public NAME(string n)
            {
                this.Name = n;
                this.Count = 1;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool Add(string n)
            {
                if (n != Name) return false;
                this.Count++;
                return true;
            }
        }

        /// <summary>
        /// One text tag with its planar box, used to merge repeats of a tag at nearly the same
        /// place.
        /// </summary>
        private class NAME2
        {
            public string Name;
            Bound2d Box;

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public NAME2(Entity e, string n)
            {
                Bound3d bb = e.BoundingBox();
                // Only X and Y of the 3D bounding box are kept, so Z plays no part in the
                // comparison.
                Box = new Bound2d(new Point2d(bb.X1, bb.Y1), new Point2d(bb.X2, bb.Y2));
                Name = n;
            }

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool Add(NAME2 n)
            {
                if (n.Name != Name) return false;
                Vector2d dis = Box.MPoint - n.Box.MPoint;
                // Both offsets between the MPoint values must be strictly under 10. Offsets of 9.9
                // and 3 merge; offsets of 10 and 0 do not.
                if (Math.Abs(dis.X) < 10 && Math.Abs(dis.Y) < 10)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 从文字中提取编号
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetName(string t)
        {
            // index tracks the last character before the 'Z' that is neither a cased letter nor a
            // digit. CJK characters are neither lower nor upper case, so they count as separators.
            // The tag starts right after index.
            int index = -1;
            int index2 = 0;
            for (int i = 0; i < t.Length; i++)
            {
                // Only the first uppercase 'Z' matters. The tag ends before the next whitespace,
                // full-width or ASCII opening parenthesis, or the end of the text.
                if (t[i] == 'Z')
                {
                    index2 = i + 1;
                    for (; index2 < t.Length; index2++)
                    {
                        if (Char.IsWhiteSpace(t[index2])
                            || t[index2] == '（'
                            || t[index2] == '(')
                        {
                            break;
                        }
                    }
                    // For "柱KZ1(300x300)", index is 0, the Z is at 2 and the scan stops at 4, so
                    // Substring(1, 3) gives "KZ1".
                    return t.Substring(index + 1, index2 - index - 1);
                }
                if (!Char.IsLower(t[i])
                    && !Char.IsUpper(t[i])
                    && !Char.IsNumber(t[i]))
                {
                    index = i;
                }
            }
            // Text without an uppercase 'Z' has no tag.
            return "";
        }
    }
}
