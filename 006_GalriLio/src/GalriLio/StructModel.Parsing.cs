namespace GalriLio
{
    public partial class BaseStruct
    {
        /// <summary>
        /// Separator before the spacing and before the note, as in "C12@150" (the form
        /// JB_ZJ_JJ.Extract reads back in ParseLine).
        /// </summary>
        internal const string T = "@";

        /// <summary>
        /// Specification used when a typed or saved text does not parse (the string-table
        /// defaults of FigureCommands' models).
        /// </summary>
        internal string DefaultValue = "";

        /// <summary>
        /// A spaced model (grade, diameter, spacing, note) read from text; text with no
        /// specification in it gives the model of defaultValue, which the result keeps.
        /// </summary>
        internal static StructModel Parse(string text, string defaultValue)
        {
            return (StructModel)ParseStruct(text, defaultValue, true);
        }

        /// <summary>
        /// As ParseLine: with ysall a StructModel carrying a spacing, else a plain BaseStruct;
        /// falls back to defaultValue when text has no specification.
        /// </summary>
        internal static BaseStruct ParseStruct(string text, string defaultValue, bool ysall)
        {
            BaseStruct s = StructModel.ParseLine(text, text, ysall);
            if (s.IsZero())
                s = StructModel.ParseLine(defaultValue, defaultValue, ysall);
            s.DefaultValue = defaultValue;
            return s;
        }
    }
}
