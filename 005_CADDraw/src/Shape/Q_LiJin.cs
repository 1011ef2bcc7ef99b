using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using CADDraw.Attributes;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    /// <summary>
    /// Wall vertical bars (立筋) on a line, type code 4, in VerticalRibShape's XData layout
    /// (version 5: 4 spec, 5 arrangement, 6 lower fork, 7 upper section, 8 rows, 11 text heights;
    /// older versions keep the spec text at 11). Drawn as VerticalRibShape draws it: a dot per bar
    /// along the line and the count and spec at the middle.
    /// </summary>
    public partial class Q_LiJin
    {
        public Point3d Spt;
        public Point3d Ept;
        public GangJinS Spec;
        public string Arrangement = "0";
        public string ShangJie = "";
        public int Paishu = 2;
        public string TextSpec = "";

        public Q_LiJin(Line line, TypedValue[] xData)
        {
            AssLine = line;
            Data = xData;
            Spt = line.StartPoint;
            Ept = line.EndPoint;
            if ((short)xData[2].Value >= 5)
            {
                Spec = new GangJinS((string)xData[4].Value);
                Arrangement = (string)xData[5].Value;
                ShangJie = (string)xData[7].Value;
                Paishu = (int)xData[8].Value;
                TextSpec = (string)xData[11].Value;
            }
            else
            {
                Spec = new GangJinS((string)xData[11].Value);
                ShangJie = (string)xData[9].Value;
                Paishu = (int)xData[10].Value;
            }
        }

        /// <summary>Distance of the first and last bar from the ends: a number with '#', a formula of the spacing (&amp;) with '&amp;', else 0.</summary>
        int StartMargin()
        {
            if (Regex.IsMatch(Arrangement, @"\#"))
                return int.Parse(Arrangement.Replace("#", ""));
            if (Regex.IsMatch(Arrangement, @"\&"))
                return (int)Regex.Replace(Arrangement, "&", Spec.jj1.ToString()).CalcByJs();
            return 0;
        }

        public int SegmentCount
        {
            get
            {
                if (Spec.jj1 <= 0)
                    return 0;
                double pull = Arrangement.Contains("&") ? 80 : 0;
                return (int)((Spt.DistanceTo(Ept) + pull - StartMargin() * 2.0) / Spec.jj1 + 2.001 - EMenu.Current.Gssr);
            }
        }

        public bool WorldDraw(WorldDraw wd) => Draw(wd, null);

        /// <summary>The dots and the label as entities added to the set (the exploded bars).</summary>
        public void GLJin(DBObjectCollection set) => Draw(null, set);

        bool Draw(WorldDraw wd, DBObjectCollection set)
        {
            Vector3d dir = (Ept - Spt).GetNormal();
            double back = Arrangement.Contains("&") ? 40 : 0;
            Point3d p = Spt + dir * (StartMargin() - back);
            Point3d last = Ept - dir * (StartMargin() - back);
            int n = SegmentCount;
            for (int i = 0; i < n; i++)
            {
                if ((last - p).GetNormal().GetAngleTo(dir) > 3.0)
                    p = last;
                if (set != null)
                    set.Add(new Circle(p, Vector3d.ZAxis, 20));
                else
                    wd.Geometry.Circle(p, 20, Vector3d.ZAxis);
                p += dir * Spec.jj1;
            }
            string[] heights = TextSpec.Split(',');
            if (heights[0] != "" && Spec.zj1 >= 0)
            {
                var style = new TextStyle { FileName = "simplex.shx", BigFontFileName = "hztxt.shx", XScale = 0.7, TextSize = double.Parse(heights.Length == 3 ? heights[1] : heights[0]) };
                string text = (n != 0 ? n.ToString() : "") + Spec.ToSymbolString(true) + (Paishu > 1 ? "+" + Paishu : "");
                var label = new LText(Tools.MidPoint(Spt, Ept), text, dir, TextHorizontalMode.TextMid, TextVerticalMode.TextBase);
                if (set != null)
                    label.AddToEntities(set, style, 10);
                else
                    label.DrawText(wd, style, 10);
            }
            return true;
        }
    }
}
