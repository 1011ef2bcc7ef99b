namespace CADDraw.Shape
{
    /// <summary>
    /// Type codes (XData item 1) of bar lines by kind. Nothing in the project writes the pier's horizontal-bar lines
    /// (柱墩水平筋) that ChangeSPJ_ZD merges, so SPJ takes the lowest code that no writer or reader uses (see CommandEnum).
    /// </summary>
    public enum ESteel { SPJ = 7 }
}
