/*
 * Holds one log message with its level and decides how it is shown, with ToString building the
 * text and GetBrush picking the colour.
 */
namespace App.Logging.Model
{
    internal struct LogEntry
    {
        internal string Message;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            if(Level == UtilityBeam.LogType.Info)
            {
                // Only Info entries go through the table format string, which gets the message as
                // argument 0 and the level's description as argument 1; every other level returns
                // Message unchanged.
                string text = StringResources.StringTable.GetString2(38280);
                return string.Format(text, this.Message, UtilityBeam.EnumHelper.GetDescription(this.Level));
            }

            return Message;
        }
        internal UtilityBeam.LogType Level;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal System.Drawing.Brush GetBrush()
        {
            switch (Level)
            {
                case UtilityBeam.LogType.Error:
                    return System.Drawing.Brushes.Red;
                case UtilityBeam.LogType.Warning:
                    return System.Drawing.Brushes.Gold;
                case UtilityBeam.LogType.Tips:
                    return System.Drawing.Brushes.LightGreen;
                // Info and any level not listed above are drawn white.
                default:
                    return System.Drawing.Brushes.White;
            }

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal LogEntry(string a, UtilityBeam.LogType b)
        {
            Startup.Bootstrapper.Initialize();

            this.Message = a;
            Level = b;
        }
    }
}
