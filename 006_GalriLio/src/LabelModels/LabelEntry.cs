using GalriLio;

namespace LabelModels
{
    internal class LabelEntry//险段级别描述类
    {
        /// <summary>险段类型</summary>
        internal DuanType Kind;

        /// <summary>描述</summary>
        internal string Suffix;

        /// <summary>
        /// Kinds ordered before DuiHan (the joint kinds with a label) give empty text, whatever the suffix.
        /// </summary>
        internal string DisplayText{ get { if (Kind < DuanType.DuiHan) return "";
            return EnumHelper.GetDescription(Kind) + Suffix; } }

        /// <summary>
        /// 初始化为未知
        /// </summary>
        internal LabelEntry()
        {
            Kind = DuanType.UnKnown;
        }

        internal LabelEntry(DuanType type, string desc)
        {
            Kind = DuanType.UnKnown;
            Kind = type;
            Suffix = desc;
        }

        /// <summary>
        /// Copies both fields, so changing the clone leaves this entry untouched.
        /// </summary>
        internal LabelEntry Clone()
        {
            return new LabelEntry()
            {
                Kind = this.Kind,
                Suffix = this.Suffix
            };
        }

        /// <summary>
        /// Throws if other is null; suffixes are compared by value.
        /// </summary>
        internal bool IsSameAs(LabelEntry other)
        {
            if (this.Kind != other.Kind) return false;
            if (this.Suffix != other.Suffix) return false;
            return true;
        }

    }//end class
}
