/*
 * Holds one longitudinal-bar entry: a count (Grade), a grade-and-diameter value (jbzj), a label,
 * an end margin and a length (Cap). FormatOffer and ToString turn the count and grade-diameter
 * into a string, AssignFrom parses one back, and RoundToTen suggests a margin from the diameter.
 * Read and Write save the fields to a Grand.FStream in one fixed order.
 */
namespace ZhuangGouJian
{
	/// <summary>
	/// 纵筋
	/// </summary>
    public class GJClass : Grand.IFileObject
    {
        /// <summary>
        /// 纵筋根数
        /// </summary>
        internal ushort Grade;
        /// <summary>
        /// 级别直径
        /// </summary>
        internal Grand.JB_ZJ jbzj;
        /// <summary>
        /// 纵筋名称
        /// </summary>
        internal string Label;
        /// <summary>
        /// 首根箍筋距纵筋端部的间距
        /// </summary>
        internal int Margin;
        /// <summary>
        /// 纵筋长度
        /// </summary>
        internal int Cap;
        /// <summary>
        /// 自动计算首根箍筋距纵筋端部的间距修正值
        /// </summary>
        internal int RoundToTen()
        {
            // Adds 5 and rounds to a multiple of ten, where a last digit of exactly 5 rounds down:
            // diameter 20 gives 25 and returns 20; diameter 22 gives 27 and returns 30; diameter
            // 25 gives 30 and returns 30.
            int r = (this.jbzj.ZJ.ToInt32() + 5);
            int r1 = r / 10;
            if (r % 10 > 5)
                r1 += 1;
            return r1 * 10;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public GJClass()
        {
            this.Grade = 0;
            this.jbzj = (Grand.JB_ZJ)"B20";
            this.Label = "";
            this.Margin = 40;
            this.Cap = 1000;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="len">长度</param>
        internal GJClass(int sl, string jz, int len = 1000)
        {
            // Sets the same defaults as the parameterless constructor, so Label stays empty and
            // Margin stays 40 when only count, grade-diameter and length are given.
            this.Grade = 0;
            this.jbzj = (Grand.JB_ZJ)"B20";
            this.Label = "";
            this.Margin = 40;
            this.Cap = 1000;

            this.Grade = (ushort)sl;
            this.jbzj = (Grand.JB_ZJ)jz;
            this.Cap = len;
        }

        /// <summary>
        /// 字符串显示
        /// </summary>
        internal string FormatOffer()
        {
            // A zero diameter means no bar is set, so an empty string is returned instead of a
            // count with a blank size.
            if (jbzj.ZJ == 0)
                return "";
            return Grade.ToString() + jbzj.RepString;
        }

        /// <summary>
        /// 字符串显示
        /// </summary>
        internal void AssignFrom(string value)
        {
            // The text is normalised first, then count, grade and diameter are extracted from it.
            // If extraction fails, the bar goes back to the B20 default with count 0, while Cap,
            // Margin and Label keep their values.
            string t = Grand.JB.Replace(value, true);
            Grand.SL_JB_ZJ? aa = Grand.SL_JB_ZJ.Extract(ref t, false);
            if (aa == null)
            {
                this.jbzj = (Grand.JB_ZJ)"B20";
                this.Grade = 0;
            }
            else
            {
                this.Grade = (ushort)aa.Value.SL;
                this.jbzj = new Grand.JB_ZJ(aa.Value.JB, aa.Value.ZJ);
            }
        }

        public override string ToString()
        {
            if (jbzj.ZJ == 0)
                return "";
            return Grade.ToString() + jbzj.ToString();
        }

        #region============================文件操作===========================
        /// <summary>
        /// 读取
        /// </summary>
        public void Read(Grand.IReadObject f)
        {
            // The interface argument is cast to Grand.FStream, so passing any other implementation
            // throws InvalidCastException.
            this.Read((Grand.FStream)f);
        }
        private void Read(Grand.FStream a)
        {
            // The fields must be read in the same order Write saves them: a byte, then UInt16,
            // JB_ZJ, Int32 Cap, Int32 Margin and the text label.
            int ver = a.ReadByte();
            this.Grade = a.ReadUInt16();
            this.jbzj = a.ReadObject<Grand.JB_ZJ>();
            this.Cap = a.ReadInt32();
            Margin = a.ReadInt32();
            this.Label = a.ReadText(DrawingDefaults.DrawingSettings.TextEncoding);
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
            // Writes a leading byte of 0 before the fields. Read consumes this byte before reading
            // any field.
            a.WriteByte((byte)0);
            a.WriteUInt16(this.Grade);
            a.WriteObject(this.jbzj);
            a.WriteInt32(this.Cap);
            a.WriteInt32(Margin);
            a.WriteText(this.Label, DrawingDefaults.DrawingSettings.TextEncoding);
        }
        #endregion
	}
}
