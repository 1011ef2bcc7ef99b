using System;

namespace Snow
{
    /// <summary>
    /// How a prompt ended. The tools in 013 set only None, OK, Keyword and Cancel; the other names
    /// the callers test are spellings of these (a typed-in answer is Keyword, a picked one is OK).
    /// </summary>
    public enum PromptStatus
    {
        None = 0,
        OK = 1,
        Keyword = 2,
        Cancel = 3,
        Error = 4,
        /// <summary>The prompt ended with a right click instead of an answer.</summary>
        RightClick = 5,
        /// <summary>A box picked to its end (011's plan cuts test it after PickEntityS).</summary>
        RightDefault = OK,
        Normal = OK,
        Input = OK,
        ON = OK,
        KeyWord = Keyword,
        Keyworld = Keyword,
        Keyboard = Keyword,
        StringResult = Keyword,
        Option = Keyword,
        Other = Keyword,
    }

    /// <summary>
    /// Drawing-mode flags passed to Geometry.SetMode. None and its spellings reset the mode.
    /// Bits 16 and 64 are set by number in 006 (highlight and paint).
    /// </summary>
    [Flags]
    public enum GMode
    {
        None = 0,
        Normal = None,
        eNormal = None,
        NoneMode = None,
        Show = None,
        Choose = 1,
        Edit = 2,
        FrameHide = 4,
        NotVisual = 8,
        NotPrinting = 32,
        Fill = 128,
        Wire = 256,
        WireOnShaded = 512,
        Stroke = 1024,
        PolygonLine = 2048,
        ThreeDray = 4096,
        Face = 8192,
        Multiply = 16384,
        LINE_LOOP = 32768,
        NoPaperSpace = 65536,
        kEdgeLine = 131072,
        Shadow = 262144,
        XOR = 524288,
        CoverWrite = 1048576,
    }

    /// <summary>Values of DimType.ArrowType (an int, as callers also assign plain numbers); 0 is a filled arrow.</summary>
    public static class DimArrowType
    {
        public const int OpenArrow = 1;
    }
}

namespace Snowf
{
    /// <summary>
    /// Alignment codes for Geometry.DrawString's last argument: bits 0-1 horizontal (0 left,
    /// 1 centre, 2 right), bits 2-3 vertical (0 bottom, 1 middle, 2 top).
    /// </summary>
    public static class TextAlign
    {
        public const int BottomLeft = 0;
        public const int BottomCenter = 1;
        public const int BottomRight = 2;
        public const int MiddleCenter = 5;
        public const int MiddleRight = 6;
    }
}
