// Stand-in for the file readers and writers of the outside DWG/DXF library of 013_Snow (namespace Cad.IO, not on any
// registry). ASCII DXF is read and written; binary DWG (and binary DXF) is refused with a NotSupportedException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Cad.Model;
using Cad.Model.Entities;
using Cad.Model.Tables;

namespace Cad.IO
{
    public static class CadReader
    {
        // Keeps every byte as one char, so the text can be decoded once the header has named its encoding.
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        /// <summary>Reads an ASCII DXF file; the layers, text styles and the entities of the kinds in Cad.Model.Entities (others are skipped).</summary>
        public static DxfModel Read(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            string text = Latin1.GetString(bytes);
            if (text.StartsWith("AC10"))
                throw new NotSupportedException("DWG is not supported: " + path + " is a binary DWG drawing. Save it as DXF and open the DXF file.");
            if (text.StartsWith("AutoCAD Binary DXF"))
                throw new NotSupportedException("Binary DXF is not supported: save " + path + " as ASCII DXF.");
            if (text.StartsWith("\u00EF\u00BB\u00BF")) text = text.Substring(3);

            var pairs = new List<KeyValuePair<int, string>>();
            string[] lines = text.Split('\n');
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                int code;
                if (!int.TryParse(lines[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
                    throw new InvalidDataException(path + " is not a DXF file (line " + (i + 1) + ").");
                pairs.Add(new KeyValuePair<int, string>(code, lines[i + 1].TrimEnd('\r')));
            }

            var model = new DxfModel();
            string version = HeaderValue(pairs, "$ACADVER");
            model.Header.AcadVersion = DxfVersion.Dxf12; // files without $ACADVER are R12 or older
            int number;
            if (version != null && version.StartsWith("AC") && int.TryParse(version.Substring(2), out number))
            {
                foreach (DxfVersion v in Enum.GetValues(typeof(DxfVersion)))
                    if ((int)v <= number) model.Header.AcadVersion = v;
            }

            // DXF 2007 and later is UTF-8; older files use the ANSI code page of $DWGCODEPAGE, with \U+XXXX for others.
            Encoding encoding = model.Header.AcadVersion >= DxfVersion.Dxf21 ? new UTF8Encoding(false) : CodePage(HeaderValue(pairs, "$DWGCODEPAGE"));
            var unicode = new Regex(@"\\U\+([0-9A-Fa-f]{4})");
            for (int i = 0; i < pairs.Count; i++)
            {
                string value = encoding.GetString(Latin1.GetBytes(pairs[i].Value));
                value = unicode.Replace(value, m => ((char)int.Parse(m.Groups[1].Value, NumberStyles.HexNumber)).ToString());
                pairs[i] = new KeyValuePair<int, string>(pairs[i].Key, value);
            }

            string section = null;
            for (int start = 0; start < pairs.Count; )
            {
                int end = start + 1;
                while (end < pairs.Count && pairs[end].Key != 0) end++;
                var groups = pairs.Skip(start + 1).Take(end - start - 1).ToList();
                string type = pairs[start].Value.Trim();
                start = end;

                if (type == "SECTION") section = Group(groups, 2);
                else if (type == "ENDSEC") section = null;
                else if (section == "TABLES" && type == "LAYER")
                    model.Layers.Add(new DxfLayer { Name = Group(groups, 2) ?? "", Color = DxfNumber.Int(Group(groups, 62) ?? "7") });
                else if (section == "TABLES" && type == "STYLE")
                    model.TextStyles.Add(new DxfTextStyle { Name = Group(groups, 2) ?? "", FontFilename = Group(groups, 3) ?? "", BigFontFilename = Group(groups, 4) ?? "" });
                else if (section == "ENTITIES")
                {
                    DxfEntity entity = Create(type, groups);
                    if (entity == null) continue;
                    foreach (var g in groups) entity.Read(g.Key, g.Value);
                    model.Entities.Add(entity);
                }
            }

            return model;
        }

        private static DxfEntity Create(string type, List<KeyValuePair<int, string>> groups)
        {
            switch (type)
            {
                case "LINE": return new DxfLine();
                case "LWPOLYLINE": return new DxfLwPolyline();
                case "CIRCLE": return new DxfCircle();
                case "ARC": return new DxfArc();
                case "TEXT": return new DxfText();
                case "MTEXT": return new DxfMText();
                case "DIMENSION":
                    // The low 3 bits of group 70 give the kind: 0 rotated (linear), 1 aligned; other kinds are skipped.
                    int kind = DxfNumber.Int(Group(groups, 70) ?? "0") & 7;
                    return kind == 0 ? new DxfRotatedDimension() : kind == 1 ? new DxfAlignedDimension() : null;
                default: return null;
            }
        }

        private static string Group(List<KeyValuePair<int, string>> groups, int code)
        {
            foreach (var g in groups)
                if (g.Key == code) return g.Value;
            return null;
        }

        private static string HeaderValue(List<KeyValuePair<int, string>> pairs, string name)
        {
            for (int i = 0; i + 1 < pairs.Count; i++)
                if (pairs[i].Key == 9 && pairs[i].Value.Trim() == name) return pairs[i + 1].Value.Trim();
            return null;
        }

        private static Encoding CodePage(string page)
        {
            int number;
            if (page != null && page.StartsWith("ANSI_", StringComparison.OrdinalIgnoreCase) && int.TryParse(page.Substring(5), out number))
            {
                try { return Encoding.GetEncoding(number); }
                catch (Exception e) when (e is ArgumentException || e is NotSupportedException) { }
            }

            return Encoding.Default;
        }
    }

    public static class DxfWriter
    {
        /// <summary>Writes the model as ASCII DXF of its header version (UTF-8 from Dxf21, else ASCII with \U+XXXX).</summary>
        public static void Write(string path, DxfModel model)
        {
            var w = new DxfOutput(model.Header.AcadVersion >= DxfVersion.Dxf21);
            w.Pair(0, "SECTION"); w.Pair(2, "HEADER");
            w.Pair(9, "$ACADVER"); w.Pair(1, "AC" + (int)model.Header.AcadVersion);
            w.Pair(0, "ENDSEC");

            w.Pair(0, "SECTION"); w.Pair(2, "TABLES");
            w.Pair(0, "TABLE"); w.Pair(2, "LAYER"); w.Pair(70, model.Layers.Count);
            foreach (var layer in model.Layers)
            {
                w.Pair(0, "LAYER"); w.Pair(100, "AcDbSymbolTableRecord"); w.Pair(100, "AcDbLayerTableRecord");
                w.Pair(2, layer.Name); w.Pair(70, 0); w.Pair(62, layer.Color); w.Pair(6, "CONTINUOUS");
            }

            w.Pair(0, "ENDTAB");
            w.Pair(0, "TABLE"); w.Pair(2, "STYLE"); w.Pair(70, model.TextStyles.Count);
            foreach (var style in model.TextStyles)
            {
                w.Pair(0, "STYLE"); w.Pair(100, "AcDbSymbolTableRecord"); w.Pair(100, "AcDbTextStyleTableRecord");
                w.Pair(2, style.Name); w.Pair(70, 0); w.Pair(40, 0.0); w.Pair(41, 1.0); w.Pair(50, 0.0); w.Pair(71, 0);
                w.Pair(42, 2.5); w.Pair(3, style.FontFilename); w.Pair(4, style.BigFontFilename);
            }

            w.Pair(0, "ENDTAB");
            w.Pair(0, "ENDSEC");

            w.Pair(0, "SECTION"); w.Pair(2, "ENTITIES");
            foreach (var entity in model.Entities) entity.Write(w);
            w.Pair(0, "ENDSEC");
            w.Pair(0, "EOF");
            File.WriteAllText(path, w.ToString(), new UTF8Encoding(false));
        }
    }

    public static class DwgWriter
    {
        /// <summary>Binary DWG is not supported: always throws. DxfWriter writes the drawing as DXF.</summary>
        public static void Write(string path, DxfModel model)
        {
            throw new NotSupportedException("DWG is not supported: " + path + " was not written. Save the drawing as DXF.");
        }
    }

    internal sealed class DxfOutput
    {
        private readonly StringBuilder text = new StringBuilder();
        private readonly bool utf8;

        internal DxfOutput(bool utf8) { this.utf8 = utf8; }

        internal void Pair(int code, string value)
        {
            text.Append(code.ToString(CultureInfo.InvariantCulture).PadLeft(3)).Append("\r\n");
            foreach (char c in value ?? "")
            {
                if (c < 128 || utf8) text.Append(c);
                else text.Append("\\U+").Append(((int)c).ToString("X4"));
            }

            text.Append("\r\n");
        }

        internal void Pair(int code, int value) => Pair(code, value.ToString(CultureInfo.InvariantCulture));

        internal void Pair(int code, double value) => Pair(code, value.ToString("R", CultureInfo.InvariantCulture));

        internal void Point(int code, Geom.Point3D p)
        {
            Pair(code, p.X);
            Pair(code + 10, p.Y);
            Pair(code + 20, p.Z);
        }

        public override string ToString() => text.ToString();
    }

    internal static class DxfNumber
    {
        internal static double Double(string s) => double.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);

        internal static int Int(string s) => int.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
    }
}
