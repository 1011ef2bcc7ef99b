using System.Text.RegularExpressions;

namespace CADDraw.Shape
{
    /// <summary>
    /// The tie-bar setting of a wall (EQiangMenu.SPJ_LaGou, "拉筋C6@600x600梅花形"): X and Y the spacings across and up
    /// the wall, IsMei whether the ties are staggered (梅花形, also written with '*' between the spacings).
    /// </summary>
    public class LaGouClass
    {
        public int X;
        public int Y;
        public bool IsMei;

        public LaGouClass(string lagou)
        {
            Match m = Regex.Match(lagou ?? "", @"@(\d+)([xX*])(\d+)");
            if (m.Success)
            {
                X = int.Parse(m.Groups[1].Value);
                Y = int.Parse(m.Groups[3].Value);
            }
            IsMei = (lagou ?? "").Contains("梅") || m.Groups[2].Value == "*";
        }
    }
}
