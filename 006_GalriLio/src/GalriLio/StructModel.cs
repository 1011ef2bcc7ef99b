/*
 * Models well-interval records: BaseStruct holds a Prefix/Amount key pair with trailing Note text,
 * and StructModel adds a Rank (default 100) and a second Suffix/Count pair. Static parsers turn a
 * text line into either type using regexes built from JB.Exp and ZJ.Exp or the Extract helpers,
 * and the result is rendered back to text through RepString, FullTxt and ToString. Whenever Amount
 * is 0 the record counts as empty, and every renderer returns only Note. Persistence is layered:
 * StructModel writes Rank, then the base block, which starts with a version byte, then Suffix and
 * Count, and it reads them back in that same order. BiaoChi is a separate small serializable
 * record with two flags and a caption.
 */
using Grand;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace GalriLio
{
    //胶泥
    public class StructModel : BaseStruct, IFileObject
    {
        /// <summary>
        /// Written first in the file record, ahead of the base block, so Read must read it before
        /// calling ReadFile.
        /// </summary>
        internal UInt16 Rank = 100;
        internal JB Suffix = 9534;//缝高
        internal ZJ Count = 0;//压力

        /// <summary>
        /// Forms the key from the second pair (Suffix, Count), whereas ToKey uses the first pair
        /// (Prefix, Amount).
        /// </summary>
        internal JoinOptions BuildKey()
        {
            return new JoinOptions(Suffix, Count);
        }

        internal override string RepString
        {
            get
            {
                // Amount of 0 means the record has no key, so the raw Note stands in for the whole
                // text.
                if (IsZero())
                    return Note;
                string txt = "";
                // A nonzero Count adds a second line; when Suffix equals Prefix its level is
                // omitted, so only Count, T and Rank follow the newline.
                if (Count != 0)
                {
                    if (Suffix != Prefix)
                        txt = String.Concat(Prefix.RepString, Amount, "\n",
                           Suffix.RepString, Count, T, Rank);
                    else
                        txt = String.Concat(Prefix.RepString, Amount, "\n", Count, T, Rank);
                }
                else
                    txt = Prefix.RepString + Amount + T + Rank;
                // Note is appended only when HasNote is set, unlike FullTxt, which always appends
                // it.
                if (HasNote)
                    txt += T + Note;
                return txt;
            }
        }
        internal override string FullTxt
        {
            get
            {
                if (IsZero())
                    return Note;
                // Has the same layout as RepString but uses Prefix.ToString() and
                // Environment.NewLine, and always ends with T plus Note whatever HasNote is.
                if (Count != 0)
                {
                    if (Suffix != Prefix)
                        return Prefix.ToString() + Amount + Environment.NewLine + Suffix + Count +
                            T + Rank + T + Note;
                    else
                        return Prefix.ToString() + Amount + Environment.NewLine +
                            Count + T + Rank + T + Note;
                }
                else
                    return Prefix.ToString() + Amount + T + Rank + T + Note;
            }
        }
        //层位 缝高(压力)(压力 层位/缝高)压裂厚度 液体格式
        internal static StructModel ParseSimple(string value)
        {
            value = JB.Replace(value, true);
            // Expects a level, a value and an integer in sequence, with optional whitespace
            // between them; trailing text is matched but never stored.
            string regex_txt = string.Format(@"(?<level>{0})\s*(?<value>{1})\s*(?<num>\d+)", JB.Exp, ZJ.Exp) + @"\s*(.*)";
            Regex reg = new Regex(regex_txt);
            // Returns null when the text does not match, unlike ParseFull, which always returns an
            // instance.
            if (reg.IsMatch(value))
            {
                StructModel t = new StructModel();
                Match m = reg.Match(value);
                t.Prefix = m.Groups["level"].Value;
                t.Amount = float.Parse(m.Groups["value"].Value);
                // UInt16.Parse throws when the digit run exceeds 65535.
                t.Rank = UInt16.Parse(m.Groups["num"].Value);
                return t;
            }
            return null;
        }

        //胶泥格式 
        /*
         * 1321 13,
           1551-1410  10.0
           1551-1410  10.5,
           1631-1635  3.0
           ,1035.0  14.02
           1313-146,3.1
           172-1214   ,2.9
         */
        internal static StructModel ParseFull(string value, string line)
        {
            value = JB.Replace(value, true);
            // The optional levelstr group matches a "-" followed by an optional second level and a
            // second value; an optional comma may sit before the integer taken as Rank.
            string regex_txt = string.Format(@"(?<level>{0})\s*(?<value>{1})(?<levelstr>\s*-\s*(?<level2>{2})\s*(?<value2>{3}))?[,]?\s*(?<num>\d+)", JB.Exp, ZJ.Exp,
                JB.Exp, ZJ.Exp) + @"\s*(.*)";
            Regex reg = new Regex(regex_txt);
            StructModel t = new StructModel();
            if (reg.IsMatch(value))
            {
                Match m = reg.Match(value);
                t.Prefix = m.Groups["level"].Value;
                t.Amount = float.Parse(m.Groups["value"].Value);
                // The second pair is set only when the dash part matched; without a second level,
                // Suffix copies Prefix, so the renderers later omit it.
                if (!String.IsNullOrWhiteSpace(m.Groups["levelstr"].Value))
                {
                    if (!String.IsNullOrEmpty(m.Groups["level2"].Value))
                        t.Suffix = m.Groups["level2"].Value;
                    else t.Suffix = t.Prefix;
                    t.Count = float.Parse(m.Groups["value2"].Value);
                }
                t.Rank = UInt16.Parse(m.Groups["num"].Value);
                // Removes only the first match, leaving the trailing remainder as the note text.
                value = reg.Replace(value, "", 1);
                value = value.Replace("!", "").Replace("！", "");
            }
            // If nothing matched, value is the whole replaced text; the raw line is used only when
            // that text is empty.
            t.Note = String.IsNullOrEmpty(value) ? line : value;
            return t;
        }

        //层位 缝高/压力
        internal static BaseStruct ParseLine(string value, string line, bool ysall)
        {
            // Treats null or whitespace-only input as empty so that the replace and extract calls
            // below get a string.
            if (string.IsNullOrWhiteSpace(value))
                value = "";
            value = JB.Replace(value, true);
            JB_ZJ_JJ? jnn = null;
            // With ysall, the key-plus-rank form is extracted first; the pair extraction below
            // still runs and removes its match from value, even though its result is only used on
            // the non-ysall path.
            if (ysall)
                jnn = JB_ZJ_JJ.Extract(ref value, true);
            JoinOptions? jinn = null;
            // The slot form is tried before the plain pair form, and its JB and ZJ are repacked
            // into a JoinOptions.
            var s1 = SlotJoinOptions.Extract(ref value, true);
            if (s1 == null)
                jinn = JoinOptions.Extract(ref value, true);
            else
                jinn = new JoinOptions(s1.Value.JB, s1.Value.ZJ);
            // For multi-line text, only the last non-blank line is kept as the note.
            if (value.Contains('\n'))
            {
                var s = value.Split('\n').ToList();
                s.RemoveAll(F => String.IsNullOrWhiteSpace(F));
                if (s.Count > 0)
                    value = s.Last();
            }
            // Strips ASCII and full-width exclamation marks and full-width commas before the text
            // becomes Note.
            value = value.Replace("!", "").Replace("！", "").Replace("，", "");
            BaseStruct bs = null;
            // ysall picks the result type: a StructModel carrying key and Rank, or a plain
            // BaseStruct carrying just the key.
            if (ysall)
            {
                StructModel sm = new StructModel();
                sm.Note = String.IsNullOrEmpty(value) ? line : value;
                if (jnn != null)
                {
                    sm.SetKey(jnn.Value.JBZJ);
                    sm.Rank = (ushort)jnn.Value.JJ;
                }
                return sm;
            }
            else
            {
                bs = new BaseStruct();
                bs.Note = String.IsNullOrEmpty(value) ? line : value;
                if (jinn != null)
                    bs.SetKey(jinn.Value);
                return bs;
            }
        }

        public override BaseStruct Copy()
        {
            return new StructModel()
            {
                Note = this.Note,
                Prefix = this.Prefix,
                Amount = this.Amount,
                Rank = this.Rank,
                Suffix = this.Suffix,
                Count = this.Count,
                HasNote = this.HasNote
            };
        }

        /// <summary>
        /// Resets Rank and the base pair; Suffix, Count and Note keep their values.
        /// </summary>
        internal override void Clear()
        {
            base.Clear();
            Rank = 100;
        }

        public override string ToString()
        {
            if (IsZero())
                return Note;
            return Prefix.ToString() + Amount.ToString() + T + Rank.ToString();
        }

        #region 文件
        /// <summary>
        /// Field order is Rank, base block, Suffix, Count, and Read depends on exactly this order.
        /// </summary>
        public void Write(IWriteObject f)
        {
            f.WriteUInt16(Rank);
            WriteFile(f);
            f.WriteObject(Suffix);
            f.WriteObject(Count);
        }

        public void Read(IReadObject f)
        {
            Rank = f.ReadUInt16();
            ReadFile(f);
            // Version is set by ReadFile just above, so the order of these two calls matters;
            // records whose base block has version 0 or 1 keep the current Suffix and Count.
            if (Version > 1)
            {
                Suffix = f.ReadObject<JB>();
                Count = f.ReadObject<ZJ>();
            }
        }
        #endregion
    }

    //基本井段结构
    public partial class BaseStruct
    {
        /// <summary>
        /// Holds the version byte read by ReadFile; StructModel.Read checks it to decide whether
        /// more fields follow.
        /// </summary>
        protected int Version = 0;
        internal JB Prefix = 9952;//油层
        internal ZJ Amount = 0;//地面厚度
        internal string Note = "";//后段文本
        internal bool HasNote = true; //压裂

        public BaseStruct()
        {

        }

        internal BaseStruct(ZJ zj, JB jb)
        {
            Amount = zj;
            Prefix = jb;
        }

        internal JoinOptions ToKey()
        {
            return new JoinOptions(Prefix, Amount);
        }

        internal void SetKey(JoinOptions value)
        {
            Amount = value.ZJ;
            Prefix = value.JB;
        }

        /// <summary>
        /// Every renderer uses this check to fall back to Note alone.
        /// </summary>
        internal bool IsZero()
        {
            return Amount == 0;
        }


        internal virtual void Clear()
        {
            Prefix = 9976;
            Amount = 0;
        }

        internal virtual string RepString
        {
            get
            {
                if (IsZero())
                    return Note;
                string txt = Prefix.RepString + Amount;
                if (HasNote)
                    txt += T + Note;
                return txt;
            }
        }

        internal virtual string FullTxt
        {
            get
            {
                if (IsZero())
                    return Note;
                return Prefix.ToString() + Amount + T + Note;
            }
        }

        public virtual BaseStruct Copy()
        {
            return new BaseStruct()
            {
                Note = this.Note,
                Prefix = this.Prefix,
                Amount = this.Amount,
                HasNote = this.HasNote
            };
        }

        #region 文件
        public void WriteFile(IWriteObject f)
        {
            // Always writes version 2, so records saved here read back with HasNote, and with the
            // StructModel tail when present.
            f.WriteByte(2);
            f.WriteBool(HasNote);
            f.WriteObject(Prefix);
            f.WriteObject(Amount);
            f.WriteText(Note, VerClass.TextEncoding);
        }

        public void ReadFile(IReadObject f)
        {
            Version = f.ReadByte();
            // Version-0 data has no HasNote byte, so the field keeps its current value, which is
            // true on a fresh instance.
            if (Version > 0)
                HasNote = f.ReadBool();
            Prefix = f.ReadObject<JB>();
            Amount = f.ReadObject<ZJ>();
            Note = f.ReadText(VerClass.TextEncoding);
        }
        #endregion
        public override string ToString()
        {
            if (IsZero())
                return Note;
            return Prefix.ToString() + Amount.ToString();
        }
    }

    /// <summary>
    /// Saved as two booleans followed by the caption text, in the same order Write and Read use.
    /// </summary>
    public class BiaoChi : IFileObject
    {
        internal bool Enabled = false;//是否启用标尺
        internal bool Visible = false;//手动修改
        internal string Caption;//标尺数据
        public BiaoChi()
        {
            Enabled = false;
            Visible = false;
        }

        public void Write(IWriteObject f)
        {
            f.WriteBool(Enabled);
            f.WriteBool(Visible);
            f.WriteText(Caption, VerClass.TextEncoding);
        }

        public void Read(IReadObject f)
        {
            Enabled = f.ReadBool();
            Visible = f.ReadBool();
            Caption = f.ReadText(VerClass.TextEncoding);
        }
        /// <summary>
        /// Lets a string be assigned directly; the result has the text as Caption and both flags
        /// false.
        /// </summary>
        public static implicit operator BiaoChi(string str)
        {
            return new BiaoChi() { Enabled = false, Caption = str };
        }
    }
}
