/*
 * Holds a kind value and two 16-bit spacings, and converts them to and from text. It stores them
 * in a SnowFile as a marker byte, then the two spacings, then the kind. Text goes through Extract.
 * When Extract fails, the implicit string conversion falls back to zero spacings and
 * PileSettings._, which IsCalc reports as not computable.
 */
using System;
using Grand;
using System.Text.RegularExpressions;

namespace ZhuangGouJian
{
    using Snow;

    public struct HookClass : IFileObject
    {
        PileSettings jbzj;
        UInt16 jj1, jj2;
        public PileSettings HookKind { get { return jbzj; } set { jbzj = value; } }
        /// <summary>
        /// The int is cast to UInt16 with no range check. In an unchecked context 70000 becomes
        /// 4464 and -1 becomes 65535.
        /// </summary>
        public int FirstIndex { get { return jj1; } set { jj1 = (UInt16)value; } }
        public int SecondIndex { get { return jj2; } set { jj2 = (UInt16)value; } }
        public bool IsCalc { get { 
                if(jj1 == 0) return false;
                else if (jj2 == 0) return false;
                else if (jbzj == PileSettings._) return false;
                else return true;
            } }
        /// <summary>
        /// Uses the kind's RepString, while ToString uses the kind's ToString, so the two texts can
        /// differ.
        /// </summary>
        public string RepString { get { return jbzj.RepString + ":" + jj1.ToString() + ":" + jj2.ToString(); } }
        public static HookClass? Extract(string txt)
        {
            // Reads the form ToString writes, grade and diameter then the two spacings ("A8:600:600").
            // Only the first match is used.
            string pt = string.Format(@"({0})({1})\s*:\s*(\d+)\s*:\s*(\d+)", JB.Exp, ZJ.Exp);
            // The pattern is unanchored, so a match may sit inside longer text. Whitespace is
            // allowed only around the colons.
            Regex reg = new Regex(pt);


            if (reg.IsMatch(txt))
            {
                Match m = reg.Match(txt);
                // Groups 1 and 2 are joined with no separator before the cast to PileSettings. A
                // digit run too long for Int32 makes Parse throw.
                return new HookClass { FirstIndex = Int32.Parse(m.Groups[3].Value), SecondIndex = Int32.Parse(m.Groups[4].Value),
                    HookKind = (PileSettings)(m.Groups[1].Value + m.Groups[2].Value) };
            }
            else
                return null;
        }
        public override string ToString()
        {
            return jbzj.ToString() + ":" + jj1.ToString() + ":" + jj2.ToString();
        }
        public static implicit operator HookClass(string v)
        {
            HookClass? jb = HookClass.Extract(v);
            if (jb.HasValue) return jb.Value;
            else return new HookClass { jj1 = 0, jj2 = 0, jbzj = PileSettings._ };
        }
        public void Read(IReadObject file)
        {
            SnowFile f = (SnowFile)file;
            // Skips the marker byte without checking it. The fields follow in the same order Write
            // emits them.
            f.ReadByte();

            jj1 = f.ReadUInt16();
            jj2 = f.ReadUInt16();
            jbzj = f.ReadObject<PileSettings>();
        }

        public void Write(IWriteObject file)
        {
            SnowFile f = (SnowFile)file;
            f.WriteByte(0);

            f.WriteUInt16(jj1);
            f.WriteUInt16(jj2);
            f.WriteObject(jbzj);
        }
    }

}
