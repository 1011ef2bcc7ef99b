using System;

namespace Grand.CAD
{
    /// <summary>
    /// Holds basic code and value information which describe a AutoCAD entity attribute
    /// </summary>
    public struct AcadTypeValue
    {
        /// <summary>
        /// Internal, so code outside this assembly can build the pair but cannot read the code or
        /// value back.
        /// </summary>
        internal short TypeCode;

        internal string Value;

        /// <summary>
        /// Contstructor
        /// </summary>
        /// <param name="code">The code representing the entity attribute</param>
        /// <param name="value">The value to assign to the entity attribute</param>
        public AcadTypeValue(short code, String value)
        {
            this.TypeCode = code;
            this.Value = value;
        }
    }
    /// <summary>
    /// Holds the basic font information for AutoCAD text entity
    /// </summary>
    public struct AcadFontType
    {
        /// <summary>
        /// The default instance leaves Typeface null and both flags false.
        /// </summary>
        public string Typeface;
        public bool Bold;
        public bool Italic;
        /// <summary>
        /// Constructor with the typeface set
        /// </summary>
        /// <param name="nTypeface">The typeface to set</param>
        public AcadFontType(string nTypeface)
        {
            this.Typeface = nTypeface;
            // A struct constructor must assign every field before it returns, so Bold and Italic
            // are set to false explicitly.
            this.Bold = false;
            this.Italic = false;
        }
        /// <summary>
        /// Constructor with the typeface, bold and italic values defined.
        /// </summary>
        /// <param name="nTypeface">Specify the typeface</param>
        /// <param name="nBold">Specify if the text should be bold</param>
        /// <param name="nItalic">Specify if the text should be Italic</param>
        public AcadFontType(string nTypeface , bool nBold , bool nItalic)
        {
            this.Typeface = nTypeface;
            this.Bold = nBold;
            this.Italic = nItalic;
        }
    }
}
