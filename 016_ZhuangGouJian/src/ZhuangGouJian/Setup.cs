using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Grand;
using Snow;
using System.Windows.Forms;

namespace ZhuangGouJian
{
    public class Setup
    {
        /// <summary>
        /// Writes the marker "SheZhi", one zero byte, the fourteen texts in number order, both
        /// flags, then the level. JiaZaiSheZhi reads in exactly this order, so adding, removing or
        /// moving a field must change both methods alike, or later values land in the wrong fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SaveToFile()
        {
            // The folder is checked again here because it may have been removed since loading.
            if (!Directory.Exists(this.文件目录))
            {
                Directory.CreateDirectory(this.文件目录);
            }
            SnowFile val = new SnowFile();
            ((FStream)val).WriteText("SheZhi", this.字符编码);
            ((ArrayStream)val).WriteByte((byte)0);
            ((FStream)val).WriteText(this.SettingText01, this.字符编码);
            ((FStream)val).WriteText(this.SettingText02, this.字符编码);
            ((FStream)val).WriteText(this.SettingText03, this.字符编码);
            ((FStream)val).WriteText(this.SettingText04, this.字符编码);
            ((FStream)val).WriteText(this.SettingText05, this.字符编码);
            ((FStream)val).WriteText(this.SettingText06, this.字符编码);
            ((FStream)val).WriteText(this.SettingText07, this.字符编码);
            ((FStream)val).WriteText(this.SettingText08, this.字符编码);
            ((FStream)val).WriteText(this.SettingText09, this.字符编码);
            ((FStream)val).WriteText(this.SettingText10, this.字符编码);
            ((FStream)val).WriteText(this.SettingText11, this.字符编码);
            ((FStream)val).WriteText(this.SettingText12, this.字符编码);
            ((FStream)val).WriteText(this.SettingText13, this.字符编码);
            ((FStream)val).WriteText(this.SettingText14, this.字符编码);
            ((FStream)val).WriteBool(this.SettingFlag01);
            ((FStream)val).WriteBool(this.SettingFlag02);
            ((FStream)val).WriteInt32(this.SettingLevel);
            ((ArrayStream)val).SaveFile(this.配置文件);
            ((ArrayStream)val).Close();
        }
        public static Setup Instance = null;
        private string 文件目录;
        private string 配置文件;
        private Encoding 字符编码;
        /// <summary>
        /// Declaration order is not file order: SettingFlag01 sits between texts here but is stored
        /// after SettingText14.
        /// </summary>
        internal string SettingText01;
        internal string SettingText02;
        internal bool SettingFlag01;
        internal string SettingText03;
        internal string SettingText04;
        internal bool SettingFlag02;
        internal int SettingLevel;
        internal string SettingText05;
        internal string SettingText06;
        internal string SettingText07;
        internal string SettingText08;
        internal string SettingText09;
        internal string SettingText10;
        internal string SettingText11;
        internal string SettingText12;
        internal string SettingText13;
        internal string SettingText14;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EnsureLoaded()
        {
            // Only the first call builds and loads; later calls keep whatever Instance holds,
            // including unsaved changes.
            if ((Setup.Instance != null))
            {
                return;
            }
            Setup.Instance = new Setup();
            if (!Directory.Exists(Setup.Instance.文件目录))
            {
                Directory.CreateDirectory(Setup.Instance.文件目录);
            }
            // The file path is set only here; the constructor leaves it empty.
            Setup.Instance.配置文件 = (Setup.Instance.文件目录 + "\\恐物.shezhi");
            Setup.Instance.JiaZaiSheZhi();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void JiaZaiSheZhi()
        {
            // With no file, or a file not starting with "SheZhi", every field keeps its
            // constructor default.
            if (!File.Exists(this.配置文件))
            {
                return;
            }
            SnowFile val = SnowFile.OpenFile(this.配置文件);
            // The marker is followed by one byte that SaveToFile writes as zero; it is read and
            // ignored.
            if ((((FStream)val).ReadText(this.字符编码) != "SheZhi"))
            {
                return;
            }
            ((ArrayStream)val).ReadByte();
            this.SettingText01 = ((FStream)val).ReadText(this.字符编码);
            this.SettingText02 = ((FStream)val).ReadText(this.字符编码);
            this.SettingText03 = ((FStream)val).ReadText(this.字符编码);
            this.SettingText04 = ((FStream)val).ReadText(this.字符编码);
            this.SettingText05 = ((FStream)val).ReadText(this.字符编码);
            this.SettingText06 = ((FStream)val).ReadText(this.字符编码);
            this.SettingText07 = ((FStream)val).ReadText(this.字符编码);
            this.SettingText08 = ((FStream)val).ReadText(this.字符编码);
            this.SettingText09 = ((FStream)val).ReadText(this.字符编码);
            this.SettingText10 = ((FStream)val).ReadText(this.字符编码);
            this.SettingText11 = ((FStream)val).ReadText(this.字符编码);
            this.SettingText12 = ((FStream)val).ReadText(this.字符编码);
            this.SettingText13 = ((FStream)val).ReadText(this.字符编码);
            this.SettingText14 = ((FStream)val).ReadText(this.字符编码);
            this.SettingFlag01 = ((FStream)val).ReadBool();
            this.SettingFlag02 = ((FStream)val).ReadBool();
            this.SettingLevel = ((FStream)val).ReadInt32();
            ((ArrayStream)val).Close();
        }
        /// <summary>
        /// These defaults stay until a settings file loads successfully.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Setup()
        {
            this.文件目录 = (Application.StartupPath + "\\恐物配置");
            this.配置文件 = "";
            // The same encoding writes and reads every text, so changing it breaks reading
            // existing files.
            this.字符编码 = System.Text.Encoding.UTF8;
            this.SettingText01 = "在第一窗口里输入弹框标题";
            this.SettingText02 = "第二窗口可通多级目录标题选择键名";
            this.SettingFlag01 = false;
            this.SettingText03 = "在第四窗口继续填快捷短语";
            this.SettingText04 = "";
            this.SettingFlag02 = true;
            this.SettingLevel = 1;
            this.SettingText05 = "";
            this.SettingText06 = "";
            this.SettingText07 = "";
            this.SettingText08 = "";
            this.SettingText09 = "";
            this.SettingText10 = "";
            this.SettingText11 = "";
            this.SettingText12 = "";
            this.SettingText13 = "";
            this.SettingText14 = "";
        }
    }
}
