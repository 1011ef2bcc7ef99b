/*
 * Carries one marked text item taken from a larger string. Extract finds it with a regular
 * expression built from the Exp fields of ZJ and JB, can cut it out of the source, and fills
 * Content, Length and IsEnclosed from numbered groups. RepString and ToString render it back in
 * two notations, and Read and Write serialize it in a fixed field order.
 */
using System;
using System.Text.RegularExpressions;
using Grand;
using Snow;

namespace UtilityBeam
{
    public struct MarkedText : IFileObject
    {
        public static string Exp = @"(?=^|\s)"+ZJ.Exp2+ZJ.Exp2+@"((▽|▼)?([^▽▼(@+)]*)?"+ZJ.Exp2+@"\+)?"+Exp+@"(?=(\s|$))";

        /// <summary> 角钢金字符串 </summary>
        public string Content;

        /// <summary> 大小,这部分的大小不是数量，是边长之和 </summary>
        public ushort Length;

        /// <summary> 是否是对角金 </summary>
        public bool IsEnclosed;

        /// <summary> 返回替换符号 </summary>
        public string RepString
        {
            get
            {
                // A zero Length renders as empty text here and in ToString.
                if (Length == 0) return "";
                return (IsEnclosed ? "▼" : "┏") + "(" + JB.Replace(Content, false) + ")" + Length.ToString();
            }
        }

        /// <summary> 
        /// 提取 ，必须要含有+号 ，不然可能会把角钢给提取出来了
        ///  IsDel是否从字符串中去除，如果是返回已经删除的字符串
        /// </summary>
        public static MarkedText? Extract(ref string txt, bool IsDel = false)
        {
            // If ZJ.Exp2 or JB.Exp contain capturing groups, they shift the group numbers read
            // below.
            string exp = @"(?=^|\s)" + ZJ.Exp2 + JB.Exp + ZJ.Exp2 + @"((▽|▼)[^▽▼()]*" + ZJ.Exp2 + @"\+)?" + Exp + "\\+";
            if (Regex.IsMatch(txt, exp))
            {
                Match match = Regex.Match(txt, exp);

                if(IsDel)
                    txt = new Regex(exp).Replace(txt, "", 1);

                // ushort.Parse throws if group 6 is not a whole number from 0 to 65535; IsEnclosed
                // accepts ▼ in group 2 or V in either case in group 5.
                return new MarkedText()
                {
                    IsEnclosed = match.Groups[2].Value == "▼" || match.Groups[5].Value.ToUpper() == "V",
                    Content = match.Groups[3].Value,
                    Length = ushort.Parse(match.Groups[6].Value),
                };
            }
            return null;
        }

        public static bool Extract(string txt)
        {
            string exp = @"(?=^|\s)" + ZJ.Exp2 + JB.Exp + ZJ.Exp2 + @"((▽|▼)[^▽▼()]*" + ZJ.Exp2 + @"\+)?" + Exp + "\\+";
            // Uses the same pattern as the other overload but only reports whether a match exists.
            return Regex.IsMatch(txt, exp);
        }

        public void Read(IReadObject f)
        {
            // The version byte is read and not otherwise used; Write always stores 0.
            int Ver =f.ReadByte();

            // The casts require f to be a SnowFile; any other IReadObject throws
            // InvalidCastException.
            Content = ((SnowFile)f).ReadText(VerClass.TextEncoding);

            Length = ((SnowFile)f).ReadUInt16();
            IsEnclosed = f.ReadBool();
        }

        public void Write(IWriteObject f)
        {
            // The field order must stay identical to Read: version byte, text, UInt16 length, then
            // bool.
            f.WriteByte(0);

            ((SnowFile)f).WriteText(Content,VerClass.TextEncoding);

            ((SnowFile)f).WriteUInt16(Length);
            f.WriteBool(IsEnclosed);
        }

        public override string ToString()
        {
            if (Length == 0) return "";
            return (IsEnclosed ? "▼F(" : "┎F(") + JB.Replace(Content, true) + ")-" + Length.ToString();
        }
    }
}
