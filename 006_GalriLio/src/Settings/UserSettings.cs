/*
 * Keeps one process-wide set of user preferences, loads it from a binary file at startup, writes
 * it back, and derives lengths and splice labels from some of those preferences. Load builds a
 * default instance in Current and then overwrites it from disk when the settings file exists. Save
 * and ReadFromFile have to visit the fields in exactly the same order, because the file holds only
 * a header text, a format byte and then the raw values. The static length helpers and
 * GetSpliceLabel read LevelCode and LevelKey through Current, so Load has to run before them.
 * GetSpliceLabel turns the comma-separated RuleList into candidate labels through ParseRule, picks
 * the first one that matches, and then evaluates and rounds that label's length expression.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Grand;
using LabelModels;
using GalriLio;
using Etable;
using Snow;
using App.Geometry.Extensions;
using StringTable = Resources.StringTable;

namespace Settings
{
    partial class UserSettings
    {
        /// <summary>
        /// Shared instance that Load replaces. It stays null until Load runs, and
        /// GetAnchorageLength dereferences it, so the length helpers fail before then.
        /// </summary>
        internal static UserSettings Current = null;
        /// <summary>
        /// Set once in the static constructor to Config.dat inside the Config.png folder under the
        /// startup directory.
        /// </summary>
        private static readonly string ConfigFilePath;
        private static readonly Encoding TextEncoding = Encoding.UTF8;
        internal int Mode;
        internal int RefreshInterval;
        internal string ProjectName;
        internal string ServerAddress;
        internal string UserName;
        internal string Notes;
        internal string ContactEmail;
        internal string ContactPhone;
        internal string BackupPath;
        internal string LogPath;
        internal uint MaxRecords;
        internal uint MinLimit;
        internal uint MaxLimit;
        internal string RuleList;
        internal string DaJieText;
        internal string TaoTongText;
        internal string DuiHanText;
        internal uint RoundingStep;
        internal string LevelCode;
        internal string LevelKey;
        internal bool IsUnrestricted;
        internal bool UseAlternate;
        internal int Precision;
        internal int Offset;
        internal string Subtitle;
        internal string Category;
        internal string Label;
        internal string Comment;
        internal string Tag;
        internal int XPosition;
        internal int YPosition;
        internal ushort LeftMargin;
        internal ushort TopMargin;
        internal ushort Width;
        internal ushort Height;
        internal string Footer;
        internal bool ShowHeader;
        internal bool ShowFooter;
        internal bool ShowGrid;
        internal bool AutoSave;
        internal bool ConfirmOnExit;
        internal bool EnableLogging;
        internal bool ReadOnlyMode;
        internal byte Theme;
        /// <summary>
        /// Order matters here: the folder is created before anything can write into it, and Current
        /// is always replaced by a fresh default instance, so in-memory changes that were never
        /// saved are discarded. When no file exists, the constructor defaults stay in place.
        /// </summary>
        static internal void Load()
        {
            Table.ReadSetup();
            string text = Application.StartupPath + "\\Config.png";
            if (!Directory.Exists(text))
            {
                Directory.CreateDirectory(text);
            }
            Current = new UserSettings();
            if (File.Exists(ConfigFilePath))
            {
                Current.ReadFromFile();
            }
        }
        /// <summary>
        /// Returns false after showing a message and bringing the first undisposed NewListForm to
        /// the front. Returns true only when no such form is among the open forms.
        /// </summary>
        internal bool EnsureNoNewListOpen()
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form is NewListForm && !form.IsDisposed)
                {
                    MessageBox.Show(form, "您正在创建航线！");
                    form.TopMost = true;
                    form.Show();
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Runs the same search as EnsureNoNewListOpen but shows nothing, and returns null when no
        /// undisposed NewListForm is open.
        /// </summary>
        internal Form FindNewListForm()
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form is NewListForm && !form.IsDisposed)
                {
                    return form;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the header text, then format byte 6, then every stored field in a fixed order.
        /// Fields from later format versions sit at the end (UseAlternate to ConfirmOnExit for 3,
        /// EnableLogging for 4, Notes for 5, ReadOnlyMode and MaxRecords for 6), so ReadFromFile
        /// can stop early on older files. Mode and Offset are not written, so after a load they
        /// keep their constructor values.
        /// </summary>
        internal void Save()
        {
            SnowFile snowFile = new SnowFile();
            snowFile.WriteText("GalriLioParams", TextEncoding);
            // Format version that ReadFromFile branches on. Any change to the layout needs a new
            // number here and a matching branch there.
            snowFile.WriteByte(6);
            // The int is stored through an unchecked cast to uint. ReadFromFile casts it back, so
            // negative values round-trip unchanged.
            snowFile.WriteUInt32((uint)RefreshInterval);
            snowFile.WriteText(ProjectName, TextEncoding);
            snowFile.WriteText(ServerAddress, TextEncoding);
            snowFile.WriteText(UserName, TextEncoding);
            snowFile.WriteText(ContactEmail, TextEncoding);
            snowFile.WriteText(ContactPhone, TextEncoding);
            snowFile.WriteText(BackupPath, TextEncoding);
            snowFile.WriteText(LogPath, TextEncoding);
            snowFile.WriteText(RuleList, TextEncoding);
            snowFile.WriteUInt32(MinLimit);
            snowFile.WriteUInt32(MaxLimit);
            snowFile.WriteBool(IsUnrestricted);
            // DaJie, DuiHan, TaoTong is the stored order, which differs from the order the fields
            // are declared in. ReadFromFile reads them in this same order.
            snowFile.WriteText(DaJieText, TextEncoding);
            snowFile.WriteText(DuiHanText, TextEncoding);
            snowFile.WriteText(TaoTongText, TextEncoding);
            snowFile.WriteUInt32(RoundingStep);
            snowFile.WriteText(LevelCode, TextEncoding);
            snowFile.WriteText(LevelKey, TextEncoding);
            snowFile.WriteText(Category, TextEncoding);
            snowFile.WriteText(Subtitle, TextEncoding);
            snowFile.WriteText(Label, TextEncoding);
            snowFile.WriteText(Comment, TextEncoding);
            snowFile.WriteText(Tag, TextEncoding);
            snowFile.WriteText(Footer, TextEncoding);
            snowFile.WriteInt32(XPosition);
            snowFile.WriteInt32(YPosition);
            snowFile.WriteUInt16(LeftMargin);
            snowFile.WriteUInt16(TopMargin);
            snowFile.WriteUInt16(Width);
            snowFile.WriteUInt16(Height);
            snowFile.WriteByte(Theme);
            snowFile.WriteBool(UseAlternate);
            snowFile.WriteInt32(Precision);
            snowFile.WriteBool(ShowHeader);
            snowFile.WriteBool(ShowFooter);
            snowFile.WriteBool(ShowGrid);
            snowFile.WriteBool(AutoSave);
            snowFile.WriteBool(ConfirmOnExit);
            snowFile.WriteBool(EnableLogging);
            snowFile.WriteText(Notes, TextEncoding);
            snowFile.WriteBool(ReadOnlyMode);
            snowFile.WriteUInt32(MaxRecords);
            snowFile.SaveFile(ConfigFilePath);
            snowFile.Close();
        }
        /// <summary>
        /// Reads fields in the order Save writes them and uses the version byte num to decide which
        /// optional parts exist. Load calls this on a fresh instance, so any field an older version
        /// lacks keeps its constructor default.
        /// </summary>
        private void ReadFromFile()
        {
            SnowFile snowFile = SnowFile.OpenFile(ConfigFilePath);
            // The header text is read only to move past it; its value is not checked.
            snowFile.ReadText(TextEncoding);
            int num = snowFile.ReadByte();
            RefreshInterval = (int)snowFile.ReadUInt32();
            ProjectName = snowFile.ReadText(TextEncoding);
            ServerAddress = snowFile.ReadText(TextEncoding);
            UserName = snowFile.ReadText(TextEncoding);
            ContactEmail = snowFile.ReadText(TextEncoding);
            ContactPhone = snowFile.ReadText(TextEncoding);
            BackupPath = snowFile.ReadText(TextEncoding);
            LogPath = snowFile.ReadText(TextEncoding);
            RuleList = snowFile.ReadText(TextEncoding);
            MinLimit = snowFile.ReadUInt32();
            MaxLimit = snowFile.ReadUInt32();
            IsUnrestricted = snowFile.ReadBool();
            // Versions 1 and 2 stored UseAlternate right after IsUnrestricted, and version 2 added
            // one more text, which is skipped at 180. Version 0 has neither, so it goes straight
            // to DaJieText.
            if (num > 0 && num < 3)
            {
                UseAlternate = snowFile.ReadBool();
            }
            if (num == 2)
            {
                snowFile.ReadText(TextEncoding);
            }
            DaJieText = snowFile.ReadText(TextEncoding);
            DuiHanText = snowFile.ReadText(TextEncoding);
            TaoTongText = snowFile.ReadText(TextEncoding);
            RoundingStep = snowFile.ReadUInt32();
            LevelCode = snowFile.ReadText(TextEncoding);
            LevelKey = snowFile.ReadText(TextEncoding);
            Category = snowFile.ReadText(TextEncoding);
            Subtitle = snowFile.ReadText(TextEncoding);
            Label = snowFile.ReadText(TextEncoding);
            Comment = snowFile.ReadText(TextEncoding);
            Tag = snowFile.ReadText(TextEncoding);
            Footer = snowFile.ReadText(TextEncoding);
            XPosition = snowFile.ReadInt32();
            YPosition = snowFile.ReadInt32();
            LeftMargin = snowFile.ReadUInt16();
            TopMargin = snowFile.ReadUInt16();
            Width = snowFile.ReadUInt16();
            Height = snowFile.ReadUInt16();
            Theme = snowFile.ReadByte();
            // For versions below 3, the position and size just read are replaced with the
            // constructor defaults (-1, -1, margins 0, 525 by 525). Theme keeps the value that was
            // read.
            if (num < 3)
            {
                XPosition = -1;
                YPosition = -1;
                LeftMargin = 0;
                TopMargin = 0;
                Width = 525;
                Height = 525;
            }
            // A version 4 file reads this block and EnableLogging, and leaves Notes, ReadOnlyMode
            // and MaxRecords at their defaults.
            if (num > 2)
            {
                UseAlternate = snowFile.ReadBool();
                Precision = snowFile.ReadInt32();
                ShowHeader = snowFile.ReadBool();
                ShowFooter = snowFile.ReadBool();
                ShowGrid = snowFile.ReadBool();
                AutoSave = snowFile.ReadBool();
                ConfirmOnExit = snowFile.ReadBool();
            }
            if (num > 3)
            {
                EnableLogging = snowFile.ReadBool();
            }
            if (num > 4)
            {
                Notes = snowFile.ReadText(TextEncoding);
            }
            if (num > 5)
            {
                ReadOnlyMode = snowFile.ReadBool();
                MaxRecords = snowFile.ReadUInt32();
            }
            snowFile.Close();
        }
        /// <summary>
        /// Returns 0 when options equals one table entry. Otherwise it asks
        /// DataGridHelper.GetLae_Lie, passing the first character of Current.LevelCode, LevelKey
        /// and the text of options. An empty LevelCode makes the [0] index throw.
        /// </summary>
        private static int GetAnchorageLength(JoinOptions options){
            if (options == (JoinOptions)StringTable.GetString(2472)) return 0;
            return DataGridHelper.GetLae_Lie(Current.LevelCode[0].ToString(), Current.LevelKey, options.ToString(), 0);
        }
        /// <summary>
        /// Returns 0 for an empty expression or one specific table expression. Otherwise it
        /// evaluates the expression with three named variables bound to ZJ and to the anchorage
        /// length (used twice), rounds the result with RoundToTenth, and returns the larger of that
        /// value and the base length minus deduction. Example: evaluated 300, base 420, deduction
        /// 20 gives num2 400, so the result is 400.
        /// </summary>
        static internal int EvaluateMinimumLength(string expression, string baseExpression, JoinOptions options, int deduction)
        {
            if (string.IsNullOrEmpty(expression) || expression == StringTable.GetString(2480)) return 0;
            string text = "";
            // The base length is computed before the special-case check, because that branch
            // returns num2 without using the evaluated value.
            int num = EvaluateBaseLength(baseExpression, options);
            int val = GeometryHelpers.RoundToTenth(Exp.Eval(expression, ref text, false,
                StringTable.GetString(2486),
                options.ZJ.ToInt32(),
                StringTable.GetString(2492),
                GetAnchorageLength(options),
                StringTable.GetString(2502),
                GetAnchorageLength(options)));
            int num2 = num - deduction;
            // For this one expression, base minus deduction is returned as is, even when the
            // evaluated value is larger.
            if (expression == StringTable.GetString(2512))
            {
                return num2;
            }
            return Math.Max(val, num2);
        }
        /// <summary>
        /// Evaluates the expression the same way as EvaluateMinimumLength, but normally returns the
        /// evaluated value without the base-length floor.
        /// </summary>
        static internal int EvaluateLength(string expression, string baseExpression, JoinOptions options, int deduction)
        {
            if (string.IsNullOrEmpty(expression) || expression == StringTable.GetString(2524)) return 0;
            string text = "";
            int num = EvaluateBaseLength(baseExpression, options);
            int val = GeometryHelpers.RoundToTenth(Exp.Eval(expression, ref text, false,
                StringTable.GetString(2530),
                options.ZJ.ToInt32(),
                StringTable.GetString(2536),
                GetAnchorageLength(options),
                StringTable.GetString(2546),
                GetAnchorageLength(options)));
            int num2 = num - deduction;
            // Only this expression uses the base: the result is the larger of base minus deduction
            // and 15 times ZJ. Example: ZJ 25, base 300, deduction 0 gives max(300, 375) = 375.
            if (expression == StringTable.GetString(2556)) return Math.Max(num2, 15 * options.ZJ.ToInt32());
            return val;
        }
        /// <summary>
        /// Binds the anchorage length to two names and ZJ to a third, then rounds with
        /// RoundToTenth. An empty expression gives 0 without calling GetAnchorageLength.
        /// </summary>
        static internal int EvaluateBaseLength(string expression, JoinOptions options)
        {
            if (string.IsNullOrEmpty(expression)) return 0;
            int anchorage = GetAnchorageLength(options);
            return GeometryHelpers.RoundToTenth(Exp.Eval(expression, false,
                StringTable.GetString(2568),
                anchorage,
                StringTable.GetString(2578),
                anchorage,
                StringTable.GetString(2588),
                options.ZJ.ToInt32()));
        }
        /// <summary>
        /// With an empty RuleList or a ZJ of 0, returns a label whose Kind is UnKnown. Otherwise it
        /// checks the rules left to right and keeps the first match, because the loop breaks once
        /// Kind is set. It then evaluates that label's Suffix as an expression using ZJ and the
        /// anchorage length, and stores the rounded number back into Suffix as text.
        /// </summary>
        internal LabelEntry GetSpliceLabel(JoinOptions options)
        {
            int val = options.ZJ.ToInt32();
            LabelEntry label = new LabelEntry
            {
                Kind = DuanType.UnKnown
            };
            if (string.IsNullOrEmpty(RuleList) || val == 0)
            {
                return label;
            }
            string[] array = RuleList.Split(',');
            foreach (string rule in array)
            {
                if (label.Kind != DuanType.UnKnown)
                {
                    break;
                }
                var tuple = ParseRule(rule);
                // Each rule's number is compared with ZJ as coded: GreaterThan matches when ZJ is
                // at least the number, LessThan when ZJ is at most the number, Equal on equality,
                // LessOrEqual when ZJ is above the number, and NotEqual when ZJ is below it.
                switch (tuple.Item2)
                {
                    case CompareOperator.GreaterThan:
                        if (tuple.Item1 <= val) label = tuple.Item3;
                        break;
                    case CompareOperator.LessThan:
                        if (tuple.Item1 >= val) label = tuple.Item3;
                        break;
                    case CompareOperator.Equal:
                        if (tuple.Item1 == val) label = tuple.Item3;
                        break;
                    case CompareOperator.LessOrEqual:
                        if (tuple.Item1 < val) label = tuple.Item3;
                        break;
                    case CompareOperator.NotEqual:
                        if (tuple.Item1 > val) label = tuple.Item3;
                        break;
                }
            }
            if (label != null)
            {
                string text = "";
                int val2 = GeometryHelpers.RoundToTenth(
                    Exp.Eval(label.Suffix, ref text, false,
                    StringTable.GetString(2594),
                    val, StringTable.GetString(2600), GetAnchorageLength(options)));
                // Lengths for every kind except TaoTong are snapped to a multiple of RoundingStep.
                // A remainder above a third of the step rounds up, anything else rounds down.
                // Example with step 5: 452 leaves 2, which is over 1.67, so it becomes 455; 451
                // leaves 1, so it becomes 450.
                if (RoundingStep > 1u && label.Kind != DuanType.TaoTong)
                {
                    double num = val2 % RoundingStep;
                    if (num != 0.0)
                    {
                        int num2 = val2 / (int)RoundingStep;
                        if (num > RoundingStep * 0.3333) num2++;
                        val2 = num2 * (int)RoundingStep;
                    }
                }
                label.Suffix = val2.ToString() ?? "";
            }
            return label;
        }
        /// <summary>
        /// Skips spaces. Until the first other character appears, digits build the threshold and
        /// any of &gt; &lt; = are collected as operator text, even when the two are mixed: "2&gt;8
        /// X" gives 28 and "&gt;". The first other character, and everything after it except
        /// spaces, forms the name, so digits there belong to the name.
        /// </summary>
        private Tuple<int, CompareOperator, LabelEntry> ParseRule(string rule)
        {
            int item = 0;
            string text = "";
            string text2 = "";
            bool flag = true;
            foreach (char c in rule)
            {
                if (c == ' ')
                {
                    continue;
                }
                if (c >= '0' && c <= '9' && flag)
                {
                    item = item * 10 + int.Parse(c.ToString());
                }
                else if ((c == '>' || c == '<' || c == '=') && flag)
                {
                    text += c.ToString();
                }
                else
                {
                    flag = false;
                    text2 += c.ToString();
                }
            }
            // Operator text that matches no table entry leaves the enum's default value.
            CompareOperator item2 = default(CompareOperator);
            if (text == StringTable.GetString(2610))
            {
                item2 = CompareOperator.LessOrEqual;
            }
            else if (text == StringTable.GetString(2616))
            {
                item2 = CompareOperator.NotEqual;
            }
            else if (text == StringTable.GetString(2622))
            {
                item2 = CompareOperator.NotEqual;
            }
            else if (text == StringTable.GetString(2628) || text == StringTable.GetString(2636))
            {
                item2 = CompareOperator.LessThan;
            }
            else if (text == StringTable.GetString(2644) || text == StringTable.GetString(2652))
            {
                item2 = CompareOperator.GreaterThan;
            }
            else if (text == StringTable.GetString(2660))
            {
                item2 = CompareOperator.Equal;
            }
            // The name picks the kind and copies its length expression from the matching text
            // setting. A name that matches none returns a LabelEntry with nothing set.
            LabelEntry label = new LabelEntry();
            if (text2 == StringTable.GetString(2666))
            {
                label.Kind = DuanType.DaJie;
                label.Suffix = DaJieText;
            }
            else if (text2 == StringTable.GetString(2674))
            {
                label.Kind = DuanType.TaoTong;
                label.Suffix = TaoTongText;
            }
            else if (text2 == StringTable.GetString(2682))
            {
                label.Kind = DuanType.DuiHan;
                label.Suffix = DuiHanText;
            }
            return new Tuple<int, CompareOperator, LabelEntry>(item, item2, label);
        }

        /// <summary>
        /// Returns true when IsUnrestricted is set or when either limit is 0; only when both limits
        /// are nonzero and IsUnrestricted is false are the limits in effect.
        /// </summary>
        internal bool IsLimitDisabled()
        {
            if (IsUnrestricted) return true;
            if (MinLimit == 0u || MaxLimit == 0u) return true;
            return false;
        }
        /// <summary>
        /// These defaults are all that fields absent from older files, and Mode and Offset, ever
        /// get, since ReadFromFile leaves them untouched.
        /// </summary>
        public UserSettings()
        {
            Mode = 0;
            RefreshInterval = 45;
            ProjectName = StringTable.GetString(2690);
            ServerAddress = StringTable.GetString(2698);
            UserName = StringTable.GetString(2708);
            Notes = StringTable.GetString(2718);
            ContactEmail = StringTable.GetString(2726);
            ContactPhone = StringTable.GetString(2736);
            BackupPath = StringTable.GetString(2746);
            LogPath = StringTable.GetString(2756);
            MaxRecords = 200u;
            MinLimit = 1500u;
            MaxLimit = 750u;
            RuleList = StringTable.GetString(2766);
            DaJieText = StringTable.GetString(2804);
            TaoTongText = StringTable.GetString(2822);
            DuiHanText = StringTable.GetString(2830);
            RoundingStep = 5u;
            LevelCode = StringTable.GetString(2838);
            LevelKey = StringTable.GetString(2846);
            IsUnrestricted = false;
            UseAlternate = false;
            Precision = 3;
            Offset = 0;
            Subtitle = "";
            Category = "";
            Label = "";
            Comment = "";
            Tag = "";
            XPosition = -1;
            YPosition = -1;
            LeftMargin = 0;
            TopMargin = 0;
            Width = 525;
            Height = 525;
            Footer = StringTable.GetString(2856);
            ShowHeader = true;
            ShowFooter = true;
            ShowGrid = true;
            AutoSave = false;
            ConfirmOnExit = false;
            EnableLogging = false;
            ReadOnlyMode = false;
            Theme = 1;
        }
        /// <summary>
        /// Builds the file path once, when the type is first used, from the startup directory.
        /// </summary>
        static UserSettings()
        {
            ConfigFilePath = Application.StartupPath + "\\Config.png" + "\\Config.dat";
        }
    }
}
