/*
 * Holds one stirrup entry: a grade-and-diameter value (jbzj), a number (Level) shown after "@",
 * and an offset (OffsetDist). Parse reads text of the form grade, optional hyphen, diameter, "@",
 * digits. AssignFrom uses Parse to update only Level and jbzj. RoundToFive suggests an offset from
 * the diameter. Read and Write save the three fields to a Grand.FStream.
 */
namespace ZhuangGouJian
{
	/// <summary>
	/// 箍筋
	/// </summary>
    public class ZGJClass : Grand.IFileObject
    {
        /// <summary>
        /// 箍筋数量
        /// </summary>
        internal ushort Level;
        /// <summary>
        /// 箍筋级别、直径
        /// </summary>
        internal Grand.JB_ZJ jbzj;
        /// <summary>
        /// 第一遍箍筋相对于鸭筋的偏距
        /// </summary>
        internal int OffsetDist;

        /// <summary>
        /// 自动修改相对于鸭筋的偏距值
        /// </summary>
        internal int RoundToFive()
        {
            //5的倍数
            int t = jbzj.ZJ.ToInt32();
            int r = t / 5;
            // The remainder is an integer, so only remainders 3 and 4 round up: diameter 8 gives 1
            // and then 2, returning 10; diameter 12 has remainder 2 and returns 10.
            if (t % 5 > 2.5) r++;
            return r * 5;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ZGJClass()
        {
            this.Level = 100;
            this.jbzj = (Grand.JB_ZJ)"C10";
            this.OffsetDist = 1000;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="jj">箍筋肢数</param>
        /// <param name="jz">箍筋级别直径</param>
        /// <param name="len">长度</param>
        internal ZGJClass(int jj, string jz, int len = 1000)
        {
            this.Level = 100;
            this.jbzj = (Grand.JB_ZJ)"C10";
            this.OffsetDist = 1000;

            // ushort.Parse throws OverflowException when jj is negative or greater than 65535.
            this.Level = ushort.Parse(jj.ToString());
            this.jbzj = (Grand.JB_ZJ)jz;
            this.OffsetDist = len;
        }

        /// <summary>
        /// 箍筋设定值
        /// </summary>
        internal string FormatCode()
        {
            return jbzj.RepString + "@" + Level.ToString();
        }

        /// <summary>
        /// 箍筋设定值
        /// </summary>
        internal void AssignFrom(string value)
        {
            ZGJClass r = ZGJClass.Parse(value);
            // When the text does not match, the current values are kept unchanged. The OffsetDist
            // of 1000 set by Parse is never copied, so this object keeps its own offset.
            if (r != null)
            {
                this.Level = r.Level;
                this.jbzj = r.jbzj;
            }
        }

        public override string ToString()
        {
            return jbzj.ToString() + "@" + Level.ToString();
        }

        internal static ZGJClass Parse(string a)
        {
            a = Grand.JB.Replace(a, true);
            // The pattern is anchored at both ends, so extra text around the code makes the whole
            // match fail. A run of digits too large for a ushort passes the regex but makes
            // ushort.Parse throw.
            string s = @"^(?<JB>" + Grand.JB.Exp + @")-?(?<ZJ>" + Grand.ZJ.Exp + @")@(?<SL>\d+)$";
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(s);
            if (regex.IsMatch(a))
            {
                ZGJClass r = new ZGJClass();
                System.Text.RegularExpressions.Match m = regex.Match(a);
                r.jbzj = (Grand.JB_ZJ)(m.Groups["JB"].Value + m.Groups["ZJ"].Value);
                r.Level = ushort.Parse(m.Groups["SL"].Value);
                return r;
            }
            return null;
        }

        #region============================文件操作===========================
        /// <summary>
        /// 读取
        /// </summary>
        public void Read(Grand.IReadObject f)
        {
            this.Read((Grand.FStream)f);
        }
        private void Read(Grand.FStream a)
        {
            // The fields must be read in the order Write saves them: a byte, then UInt16 Level,
            // JB_ZJ and Int32 OffsetDist.
            int ver = a.ReadByte();
            this.Level = a.ReadUInt16();
            this.jbzj = a.ReadObject<Grand.JB_ZJ>();
            this.OffsetDist = a.ReadInt32();
        }

        /// <summary>
        /// 写入
        /// </summary>
        public void Write(Grand.IWriteObject f)
        {
            this.Write((Grand.FStream)f);
        }
        private void Write(Grand.FStream a)
        {
            a.WriteByte((byte)0);
            a.WriteUInt16(this.Level);
            a.WriteObject(this.jbzj);
            a.WriteInt32(this.OffsetDist);
        }
        #endregion
	}
}
