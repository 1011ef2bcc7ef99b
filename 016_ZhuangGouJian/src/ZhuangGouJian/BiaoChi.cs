/*
 * Holds two flags and a text, and stores them through the file read/write interfaces: two bools,
 * then the text in the drawing settings' encoding.
 */
using Grand;
using ZhuangGouJian;


namespace ZhuangGouJian {
    public class BiaoChi : IFileObject {
        internal bool PrimaryFlag;
        internal bool SecondaryFlag;
        internal string RulerText;

        public BiaoChi() {
            PrimaryFlag = false;
            SecondaryFlag = false;
        }

        /// <summary>
        /// Read takes fields back in this same order, so reordering either method breaks existing
        /// data.
        /// </summary>
        public void Write(IWriteObject f) {
            f.WriteBool(PrimaryFlag);
            f.WriteBool(SecondaryFlag);
            f.WriteText(RulerText, DrawingDefaults.DrawingSettings.TextEncoding);
        }
        public void Read(IReadObject f) {
            PrimaryFlag = f.ReadBool();
            SecondaryFlag = f.ReadBool();
            RulerText = f.ReadText(DrawingDefaults.DrawingSettings.TextEncoding);
        }
        /// <summary>
        /// Lets a plain string be used as a BiaoChi; both flags end up false.
        /// </summary>
        public static implicit operator BiaoChi(string str) {
            return new BiaoChi {
                PrimaryFlag = false,
                RulerText = str,
            };
        }
    }
}
