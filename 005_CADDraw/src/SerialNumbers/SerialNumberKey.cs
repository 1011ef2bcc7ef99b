/*
 * Orders items by their BaiHao strings in natural order. Each string becomes a list of segments: a
 * digit run becomes one number and any other character becomes its code, so "A10" sorts after
 * "A9". Sort builds a key per item, sorts the keys and writes the items back into the same list.
 * Increment works separately on a numbering template, raising each number marked by a following
 * '+'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CADDraw.Control;

namespace SerialNumbers
{
    class SerialNumberKey
        : IComparable<SerialNumberKey>
    {
        List<uint> segments;
        IBianHao item;

        public SerialNumberKey(IBianHao p)
        {
            segments = new List<uint>();
            string BaiHao = p.BaiHao;
            for (int i = 0; i < BaiHao.Length; i++)
            {
                if (char.IsDigit(BaiHao[i]))
                {
                    // Consecutive digits fold into one value, so "12B" gives segments 12 then 66.
                    // Leading zeros vanish, which makes "A01" and "A1" equal keys.
                    uint number = (uint)(BaiHao[i] - '0');
                    // be digit
                    for (int j = i + 1; j < BaiHao.Length; j++)
                    {
                        if (char.IsDigit(BaiHao[j]) && j - i < 6)
                        {
                            number = number * 10 + (uint)(BaiHao[j] - '0');
                            i = j;
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    segments.Add(number);
                }
                else
                {
                    // Characters share the uint list with numbers, so they compare by code: "7"
                    // (7) sorts before "A" (65).
                    segments.Add(BaiHao[i]);
                }
            }
            item = p;
        }

        public int CompareTo(SerialNumberKey other)
        {
            int minLength = Math.Min(other.segments.Count, segments.Count);
            for (int i = 0; i < minLength; i++)
            {
                if (this.segments[i] != other.segments[i])
                {
                    return this.segments[i].CompareTo(other.segments[i]);
                }
            }
            // When one key is a prefix of the other, the shorter sorts first, so "A1" precedes
            // "A1a".
            return this.segments.Count.CompareTo(other.segments.Count);
        }

        public static void Sort<T>(IList<T> es) 
            where T : IBianHao
        {
            List<SerialNumberKey> nowlist = es.Select(p => new SerialNumberKey(p)).ToList();
            // List.Sort is not stable, so items with equal keys may change their relative order.
            nowlist.Sort();
            for (int i = 0; i < nowlist.Count; i++)
            {
                // Items are assigned back by index, so the caller's list is reordered in place and
                // must allow indexed assignment.
                es[i] = (T)nowlist[i].item;
            }
            return;
        }

        public static string Increment(ref string str)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder strsb = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                if (char.IsDigit(str[i]))
                {
                    uint number = (uint)(str[i] - '0');
                    // be digit
                    for (int j = i + 1; j < str.Length; j++)
                    {
                        if (char.IsDigit(str[j]) && j - i < 6)
                        {
                            number = number * 10 + (uint)(str[j] - '0');
                            i = j;
                            continue;
                        }
                        else if (str[j] == '+')
                        {
                            // A '+' ending a digit run marks that number for raising; i moves onto
                            // it so it is not copied as a plain character.
                            i = j;
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                    sb.Append(number.ToString());
                    // The returned text gets the number as parsed, and the new template gets it
                    // plus one if marked. "A1+" returns "A1" and sets str to "A2+", and "07+"
                    // returns "7" and leaves "8+".
                    strsb.Append((number + (str[i] == '+' ? 1 : 0)).ToString());
                    if (str[i] == '+')
                    {
                        strsb.Append('+');
                        // A '?' right after the '+' stays in the template and is skipped in the
                        // return: "B3+?" returns "B3" and leaves "B4+?".
                        if (i < str.Length - 1 && str[i + 1] == '?')
                        {
                            strsb.Append('?');
                            i++;
                        }
                    }
                }
                else
                {
                    sb.Append(str[i]);
                    strsb.Append(str[i]);
                }
            }
            // The caller's string becomes the raised template, while the return value holds the
            // numbers unraised with '+' and '?' removed.
            str = strsb.ToString();
            return sb.ToString();
        }
    }
}
