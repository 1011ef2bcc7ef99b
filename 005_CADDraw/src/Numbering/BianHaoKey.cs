/*
 * Sorts numbered items by their BaiHao code in a natural order and rewrites codes that carry a '+'
 * marker. BianHaoKey turns a code into a sequence of values. SortByNumber sorts keys built from a
 * list and writes the items back into that same list. NormalizeCode separately produces a plain
 * form of a code while raising numbers marked with '+'.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using System;
using System.Collections.Generic;
using System.Linq;
using CADDraw.Control;

namespace Numbering
{
    class BianHaoKey : IComparable<BianHaoKey>
    {
        private List<uint> parts;
        private IBianHao item;
        /// <summary>
        /// Each run of consecutive digits becomes one number and every other character becomes its
        /// character code, so "A12" gives [65, 12] and "A9" gives [65, 9].
        /// </summary>
        public BianHaoKey(IBianHao a)
        {
            parts = new List<uint>();

            for (int i = 0; i < a.BaiHao.Length; i++)
            {

                var ch = a.BaiHao[i];
                if (char.IsDigit(ch))
                {
                    uint num = (uint)(ch - '0');
                    int j = i + 1;

                    while (j < a.BaiHao.Length && char.IsDigit(a.BaiHao[j]) && j - i != 6)//还是一码
                    {
                        char nextChar = a.BaiHao[j];
                        num = num * 10 + (uint)(nextChar - '0');
                        i = j;
                        j++;
                    }

                    parts.Add(num);

                    continue;
                }
                parts.Add(a.BaiHao[i]);
            }
            item = a;
        }

        /// <summary>
        /// Compares part by part; when one sequence is a prefix of the other the shorter sorts
        /// first, so A9 precedes A12 and A1 precedes A1B.
        /// </summary>
        public int CompareTo(BianHaoKey a)
        {
            int min = Math.Min(a.parts.Count, parts.Count);

            for (int i = 0; i < min; i++)
            {
                if (parts[i] != a.parts[i])
                {
                    return parts[i].CompareTo(a.parts[i]);
                }
            }
            return parts.Count.CompareTo(a.parts.Count);
        }

        public static void SortByNumber<T>(IList<T> es) where T : IBianHao
        {
            List<BianHaoKey> keys = es.Select(t => new BianHaoKey(t)).ToList();
            // List.Sort is not stable, so items with identical codes may change their relative
            // order.
            keys.Sort();
            for (int i = 0; i < keys.Count; i++)
            {
                es[i] = (T)keys[i].item;
            }
        }

        /// <summary>
        /// Returns the code with any '+' right after a number dropped, and rewrites baihao so that
        /// such a number is raised by one and keeps its '+' plus an optional following '?': "A3+?"
        /// returns "A3" and leaves baihao as "A4+?".
        /// </summary>
        public static string NormalizeCode(ref string baihao)
        {
            System.Text.StringBuilder bh = new System.Text.StringBuilder();
            System.Text.StringBuilder newBaiHao = new System.Text.StringBuilder();
            for (int i = 0; i < baihao.Length; i++)
            {
                char ch = baihao[i];
                if (Char.IsDigit(ch))
                {
                    uint num = (uint)(ch - '0');
                    int j = i + 1;

                    while (j < baihao.Length && Char.IsDigit(baihao[j]) && j - i != 6)                        //每√6码
                    {
                        char nextChar = baihao[j];
                        num = (uint)(num * 10 + (nextChar - '0'));
                        i = j;
                        j++;
                    }
                    if (j < baihao.Length && baihao[j] == '+')
                    {
                        i = j;
                    }

                    bh.Append(num.ToString());
                    newBaiHao.Append((num + (baihao[i] == '+' ? 1 : 0)).ToString());
                    if (baihao[i] == '+')
                    {
                        newBaiHao.Append('+');
                        if (i < baihao.Length - 1)
                        {
                            if (baihao[i + 1] == '?')
                            {
                                newBaiHao.Append('?');
                                i = i + 1;
                            }
                        }

                    }
                    continue;
                }
                bh.Append(ch);
                newBaiHao.Append(ch);
            }
            baihao = newBaiHao.ToString();
            return bh.ToString();
        }
    }
}
