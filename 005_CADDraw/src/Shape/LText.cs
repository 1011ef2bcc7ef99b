using System.Collections.Generic;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace CADDraw.Shape
{
    /// <summary>
    /// A label of a shape: text at a point, read along a direction, with its alignment; drawn in
    /// WorldDraw or added as a DBText to an entity set (when exploded). The int of DrawText and
    /// AddToEntities is the colour index.
    /// </summary>
    public class LText
    {
        public Point3d Position;
        public string Text;
        public Vector3d Direction;
        public TextHorizontalMode HorizontalMode;
        public TextVerticalMode VerticalMode;

        public LText(Point3d position, string text, Vector3d direction, TextHorizontalMode h, TextVerticalMode v)
        {
            Position = position;
            Text = text;
            Direction = direction;
            HorizontalMode = h;
            VerticalMode = v;
        }

        /// <summary>Splits a length text into its numbers and the signs between: "4900+5100" gives 4900, +, 5100.</summary>
        public static List<string> DealText(string text)
        {
            var result = new List<string>();
            foreach (Match m in Regex.Matches(text ?? "", @"\d+(\.\d+)?|[^\d]+"))
                result.Add(m.Value);
            return result;
        }

        public void DrawText(WorldDraw wd, TextStyle style, int color)
        {
            wd.SubEntityTraits.Color = (short)color;
            wd.Geometry.Text(Position, Vector3d.ZAxis, Direction, Text, true, style);
        }

        /// <summary>The label as a DBText added to the set (drawing into entities instead of the screen).</summary>
        public void DrawText(DBObjectCollection entities, TextStyle style, int color) => AddToEntities(entities, style, color);

        public void AddToEntities(DBObjectCollection entities, TextStyle style, int color)
        {
            var t = new DBText
            {
                TextString = Text,
                Height = style.TextSize,
                WidthFactor = style.XScale,
                Rotation = Vector3d.XAxis.GetAngleTo(Direction, Vector3d.ZAxis),
                HorizontalMode = HorizontalMode,
                VerticalMode = VerticalMode,
                Position = Position,
                AlignmentPoint = Position,
                ColorIndex = color,
            };
            entities.Add(t);
        }
    }
}
