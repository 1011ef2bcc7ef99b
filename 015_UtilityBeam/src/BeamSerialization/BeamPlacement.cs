/*
 * Holds a pair of beam sizes with a count and an offset, and writes and reads lists of them to a
 * SnowFile. Each item is stored in a fixed field order, and the list is prefixed by its Int32
 * count. MoveYGap merges items whose sizes match, adds up their multiplicities and gives each
 * remaining item a downward Y offset. ParseBeamSize builds a BeamSize from text, and the two text
 * methods format the sizes back into text.
 */
using StringResources;
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace BeamSerialization
{
    internal struct BeamPlacement
    {
        public BeamSize FirstBeam;
        public BeamSize SecondBeam;
        public int Multiplicity;
        public Vector2d Position; // 偏移位置

        /// <summary>
        /// Only the sizes are copied; Position starts at default and Multiplicity at zero.
        /// </summary>
        public BeamPlacement(UtilityBeam.RooRingJinStruct a)
        {
            FirstBeam = a.mainSize;
            SecondBeam = a.secondarySize;
            Position = default;
            Multiplicity = 0;
        }

        private void Write(SnowFile a)
        {
            FirstBeam.Write(a);
            SecondBeam.Write(a);
            a.WriteVector2d(Position);
            a.WriteInt32(Multiplicity);
        }
        /// <summary>
        /// Must read fields in exactly Write's order, or later fields and items are misaligned.
        /// </summary>
        private void Read(SnowFile a)
        {
            FirstBeam = a.ReadObject<BeamSize>();
            SecondBeam = a.ReadObject<BeamSize>();
            Position = a.ReadVector2d();
            Multiplicity = a.ReadInt32();
        }

        public static void WriteList(SnowFile a, List<BeamPlacement> list)
        {
            // A null list is written as count 0, so ReadList returns an empty list rather than
            // null.
            int c = list == null ? 0 : list.Count;
            a.WriteInt32(c);
            if (c == 0) return;
            list.ForEach(F => F.Write(a));
        }
        public static List<BeamPlacement> ReadList(SnowFile a)
        {
            List<BeamPlacement> list = new List<BeamPlacement>();
            int count = a.ReadInt32();
            // A zero or negative count leaves the list empty.
            while (count > 0)
            {
                BeamPlacement data = new BeamPlacement();
                data.Read(a);
                list.Add(data);
                count--;
            }

            return list;
        }
        /// <summary>
        ///  判断构件尺寸是否相同
        /// </summary>
        private bool IsCodeSame(BeamPlacement a)
        {
            // Sizes match when their ToString text is equal, and only then is the other item's
            // Multiplicity added to this one.
            if (FirstBeam.ToString() != a.FirstBeam.ToString()) return false;
            if (SecondBeam.ToString() != a.SecondBeam.ToString()) return false;

            Multiplicity += a.Multiplicity;
            return true;
        }

        internal static bool ContainsDualBeam(List<BeamPlacement> data)
        {
            if (data == null || data.Count == 0) return false;
            if (data.Count(F => F.FirstBeam.Height2 > 0) > 0) return true;
            if (data.Count(F => F.SecondBeam.Height2 > 0) > 0) return true;
            return false;
        }

        internal static void MoveYGap(List<BeamPlacement> data)
        {
            int intValue = -5;
            // Example: the first item gets Y = -5*200 = -1000; if it has a second beam, intValue
            // drops to -8, giving -1600 next, otherwise -7, giving -1400.
            for (int i = 0; i < data.Count; i++)
            {
                BeamPlacement data0 = data[i];

                for (int j = i + 1; j < data.Count; j++)
                {
                    if (data0.IsCodeSame(data[j]))
                    {
                        // The j-- keeps the scan on the element that shifts into the removed slot.
                        data.RemoveAt(j--);
                    }
                }

                // 偏移位置
                data0.Position = Vector2d.YAxis * intValue * 200;

                if (data0.SecondBeam.Width > 0) intValue--;
                intValue -= 2;

                // data0 is a struct copy, so the merged count and offset exist only after it is
                // stored back here.
                data[i] = data0;
            }
        }

        internal static BeamSize? ParseBeamSize(string text)
        {
            string pattern = StringTable.GetString2(35164) + UtilityBeam.MarkedText.Exp
                + StringTable.GetString2(35186);

            // Returns null when the text does not match; Height2 is set only when its optional
            // group captured text.
            if (!Regex.IsMatch(text, pattern)) return null;
            var m = Regex.Match(text, pattern);
            BeamSize b = new BeamSize(int.Parse(m.Groups[StringTable.GetString2(35268)].Value.ToString()), int.Parse(m.Groups[StringTable.GetString2(35274)].Value.ToString()));
            if (!string.IsNullOrEmpty(m.Groups[StringTable.GetString2(35280)].Value))
            {
                b.Height2 = int.Parse(m.Groups[StringTable.GetString2(35286)].Value.ToString());
            }
            return b;
        }

        internal string FirstBeamText() => FirstBeam.Width.ToString() + StringTable.GetString2(35292) + FirstBeam.Height1.ToString()
             + (FirstBeam.Height2 > 0 ? StringTable.GetString2(35298) + FirstBeam.Height2.ToString() : "");

        internal string SecondBeamText()
        {
            // A second beam with zero width yields empty text.
            if (SecondBeam.Width == 0) return "";
            return SecondBeam.Width.ToString() + StringTable.GetString2(35304) + SecondBeam.Height1.ToString()
             + (SecondBeam.Height2 > 0 ? StringTable.GetString2(35310) + SecondBeam.Height2.ToString() : "");
        }
    }
}
