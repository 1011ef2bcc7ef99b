
using System.Collections;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CADDraw.Shape
{
    /// <summary>
    /// A slab's distribution-bar text (分布筋, type code 15, kind '分') or temperature-bar text (温度筋, code 16, kind
    /// '温'), in the layout the text's dialog (FenBuJin_Attribute, opened by SX) reads and writes: the label, the kind
    /// mark, then the length, the count and the spec joined by "-" ("H1分3000-12-C8@200"; a temperature text adds "-"
    /// and its outer count); XData 0 the application, 1 the code, 2 the layout version (above 1: the data is in the
    /// text), 3 the slab's sign (from version 3, as SteelDistribution writes it).
    /// </summary>
    public partial class Ban_FenBuJin
    {
        public DBText Text;
        /// <summary>'分' (distribution bars) or '温' (temperature bars): the mark after the label.</summary>
        public char Kind;
        /// <summary>The label (the bars' number), before the kind mark.</summary>
        public string Name = "";
        /// <summary>The spec without the count.</summary>
        public GangJinS Gjs;
        public int Quantity;
        /// <summary>How many equal members the row stands for (Quantity bars each).</summary>
        public int SameCount = 1;
        /// <summary>Sort key of the export: the section height read off the name ("1200-800" gives 1200).</summary>
        public int SortNum;
        public string TextString;
        /// <summary>The sign of the slab the text belongs to (ReNumBer gives the texts of one slab one number).</summary>
        public long YS;
        /// <summary>The text after the kind mark, split at "-": length, count, spec (and the outer count).</summary>
        readonly string[] Parts;

        public Ban_FenBuJin(DBText text, TypedValue[] xData, char kind)
        {
            Text = text;
            Kind = kind;
            TextString = text.TextString;
            int at = TextString.IndexOf(kind);
            Name = TextString.Substring(0, at);
            Parts = TextString.Substring(at + 1).Split('-');
            Quantity = int.Parse(Parts[1]);
            Gjs = new GangJinS(Parts[2]);
            if ((short)xData[2].Value > 2)
                YS = long.Parse(xData[3].Value.ToString());
        }

        /// <summary>The spacing.</summary>
        public int Jj => Gjs.jj1;

        /// <summary>Where the text stands (ReNumBer orders by it).</summary>
        public Point3d YAnGarvoria => Text.Position;

        /// <summary>
        /// Adds the bars' quantity row, keyed by the same lookups as PolyLineShape.CollectData for the same columns:
        /// name (when set), spec, quantity (with "_" and the members it stands for when more than one) and, as the note,
        /// the kind ('分' or '温').
        /// </summary>
        public void ToTable(ArrayList a, char kind)
        {
            var ht = new Hashtable();
            if (Name != "")
                ht.Add(Menu.OwB5N7S9Ch("8案"), Name);
            ht.Add(Menu.OwB5N7S9Ch("9案"), Gjs.ToString());
            ht.Add(Menu.OwB5N7S9Ch("10案"), Quantity + (SameCount > 1 ? "_" + SameCount : ""));
            ht.Add(Menu.OwB5N7S9Ch("37案"), kind.ToString());
            a.Add(ht);
        }

        /// <summary>
        /// ReNumBer/CoverBianHao: the text becomes its label (Name), the given kind mark and the rest as read; it is
        /// written with its own code and the colour (SetBan_FJWD).
        /// </summary>
        public void UpdateText(bool save, string mark, int color)
        {
            TextString = Name + mark + string.Join("-", Parts);
            SetBan_FJWD(save, (short)(Kind == '分' ? Ban_WendubanType.Fenban : Ban_WendubanType.Wendu), color);
        }

        /// <summary>
        /// ModifySLZJ: a count above 0 and the spec's grade, diameters and spacing (where set) replace the text's, as
        /// on a bar (SteelShape.UpdateSLZJ); the text is written again with its own kind mark.
        /// </summary>
        public void UpdateSLZJ(int count, GangJinS b)
        {
            if (count > 0)
                Quantity = count;
            Gjs.Take(b);
            Parts[1] = Quantity.ToString();
            Parts[2] = Gjs.ToString();
            UpdateText(true, Kind.ToString(), -1);
        }

        /// <summary>
        /// Writes TextString into the text and the colour (-1 keeps it); save writes the XData: the code, layout
        /// version 3 and the sign.
        /// </summary>
        public void SetBan_FJWD(bool save, short code, int color)
        {
            Text.TextString = TextString;
            if (color > -1)
                Text.ColorIndex = color;
            if (save)
                Text.XData = new ResultBuffer(new TypedValue(1001, AutoDraw.AppName), new TypedValue(1070, code),
                    new TypedValue(1070, (short)3), new TypedValue(1000, YS.ToString()));
        }
    }
}
