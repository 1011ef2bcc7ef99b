// Stand-in for the entities of the outside DWG/DXF library of 013_Snow (namespace Cad.Model.Entities, not on any
// registry): the kinds Snow's drawings hold (lines, lightweight polylines with bulges, arcs, circles, text, mtext,
// aligned and rotated dimensions), each reading its DXF groups one by one and writing them back.
using System;
using System.Collections.Generic;
using Cad.Geom;
using Cad.IO;

namespace Cad.Model.Entities
{
    public abstract class DxfEntity
    {
        public string Layer = "0";
        /// <summary>AutoCAD colour index; 256 = by layer, 0 = by block.</summary>
        public int Color = 256;

        internal abstract string TypeName { get; }

        internal virtual void Read(int code, string value)
        {
            if (code == 8) Layer = value;
            else if (code == 62) Color = DxfNumber.Int(value);
        }

        internal void Write(DxfOutput w)
        {
            w.Pair(0, TypeName);
            w.Pair(100, "AcDbEntity");
            w.Pair(8, Layer);
            if (Color != 256) w.Pair(62, Color);
            WriteBody(w);
        }

        internal abstract void WriteBody(DxfOutput w);

        // A point's X, Y or Z group (code, code + 10, code + 20) read into p.
        internal static bool ReadPoint(ref Point3D p, int baseCode, int code, string value)
        {
            int offset = code - baseCode;
            if (offset != 0 && offset != 10 && offset != 20) return false;
            p = p.With(offset, DxfNumber.Double(value));
            return true;
        }
    }

    public class DxfLine : DxfEntity
    {
        public Point3D Start, End;

        internal override string TypeName => "LINE";

        internal override void Read(int code, string value)
        {
            if (!ReadPoint(ref Start, 10, code, value) && !ReadPoint(ref End, 11, code, value)) base.Read(code, value);
        }

        internal override void WriteBody(DxfOutput w)
        {
            w.Pair(100, "AcDbLine");
            w.Point(10, Start);
            w.Point(11, End);
        }
    }

    public class DxfLwPolyline : DxfEntity
    {
        public class Vertex
        {
            public Point2D Position;
            /// <summary>Tangent of a quarter of the arc's angle to the next vertex; 0 = straight, negative = clockwise.</summary>
            public double Bulge;
        }

        public List<Vertex> Vertices = new List<Vertex>();
        public bool Closed;
        public double Elevation;

        internal override string TypeName => "LWPOLYLINE";

        internal override void Read(int code, string value)
        {
            // Each vertex starts at its 10 group; 20 and 42 belong to the last one started.
            if (code == 10) Vertices.Add(new Vertex { Position = new Point2D(DxfNumber.Double(value), 0) });
            else if (code == 20 && Vertices.Count > 0) Vertices[Vertices.Count - 1].Position.Y = DxfNumber.Double(value);
            else if (code == 42 && Vertices.Count > 0) Vertices[Vertices.Count - 1].Bulge = DxfNumber.Double(value);
            else if (code == 70) Closed = (DxfNumber.Int(value) & 1) != 0;
            else if (code == 38) Elevation = DxfNumber.Double(value);
            else base.Read(code, value);
        }

        internal override void WriteBody(DxfOutput w)
        {
            w.Pair(100, "AcDbPolyline");
            w.Pair(90, Vertices.Count);
            w.Pair(70, Closed ? 1 : 0);
            if (Elevation != 0) w.Pair(38, Elevation);
            foreach (var v in Vertices)
            {
                w.Pair(10, v.Position.X);
                w.Pair(20, v.Position.Y);
                if (v.Bulge != 0) w.Pair(42, v.Bulge);
            }
        }
    }

    public class DxfCircle : DxfEntity
    {
        public Point3D Center;
        public double Radius;

        internal override string TypeName => "CIRCLE";

        internal override void Read(int code, string value)
        {
            if (code == 40) Radius = DxfNumber.Double(value);
            else if (!ReadPoint(ref Center, 10, code, value)) base.Read(code, value);
        }

        internal override void WriteBody(DxfOutput w)
        {
            w.Pair(100, "AcDbCircle");
            w.Point(10, Center);
            w.Pair(40, Radius);
        }
    }

    public class DxfArc : DxfCircle
    {
        /// <summary>Angles in degrees, counter-clockwise from start to end.</summary>
        public double StartAngle, EndAngle;

        internal override string TypeName => "ARC";

        internal override void Read(int code, string value)
        {
            if (code == 50) StartAngle = DxfNumber.Double(value);
            else if (code == 51) EndAngle = DxfNumber.Double(value);
            else base.Read(code, value);
        }

        internal override void WriteBody(DxfOutput w)
        {
            base.WriteBody(w);
            w.Pair(100, "AcDbArc");
            w.Pair(50, StartAngle);
            w.Pair(51, EndAngle);
        }
    }

    public class DxfText : DxfEntity
    {
        public string Text = "";
        public Point3D InsertionPoint;
        /// <summary>Used instead of InsertionPoint when either alignment is not 0.</summary>
        public Point3D AlignmentPoint;
        public double Height = 2.5, Rotation, WidthFactor = 1;
        /// <summary>DXF 72 (0 left, 1 center, 2 right, 3 aligned, 4 middle, 5 fit) and 73 (0 baseline, 1 bottom, 2 middle, 3 top).</summary>
        public int HorizontalAlignment, VerticalAlignment;

        internal override string TypeName => "TEXT";

        internal override void Read(int code, string value)
        {
            switch (code)
            {
                case 1: Text = value; break;
                case 40: Height = DxfNumber.Double(value); break;
                case 41: WidthFactor = DxfNumber.Double(value); break;
                case 50: Rotation = DxfNumber.Double(value); break;
                case 72: HorizontalAlignment = DxfNumber.Int(value); break;
                case 73: VerticalAlignment = DxfNumber.Int(value); break;
                default:
                    if (!ReadPoint(ref InsertionPoint, 10, code, value) && !ReadPoint(ref AlignmentPoint, 11, code, value)) base.Read(code, value);
                    break;
            }
        }

        internal override void WriteBody(DxfOutput w)
        {
            w.Pair(100, "AcDbText");
            w.Point(10, InsertionPoint);
            w.Pair(40, Height);
            w.Pair(1, Text);
            w.Pair(50, Rotation);
            w.Pair(41, WidthFactor);
            w.Pair(72, HorizontalAlignment);
            w.Point(11, AlignmentPoint);
            w.Pair(100, "AcDbText");
            w.Pair(73, VerticalAlignment);
        }
    }

    public class DxfMText : DxfEntity
    {
        /// <summary>The text with its MTEXT format codes (\P = new paragraph, ...) as they are in the file.</summary>
        public string Text = "";
        public Point3D InsertionPoint;
        public double Height = 2.5, ReferenceRectangleWidth, Rotation;
        /// <summary>1 top left ... 9 bottom right, row by row.</summary>
        public int AttachmentPoint = 1;

        internal override string TypeName => "MTEXT";

        internal override void Read(int code, string value)
        {
            switch (code)
            {
                case 1: case 3: Text += value; break; // 3 groups carry the leading 250-character pieces
                case 40: Height = DxfNumber.Double(value); break;
                case 41: ReferenceRectangleWidth = DxfNumber.Double(value); break;
                case 50: Rotation = DxfNumber.Double(value); break;
                case 71: AttachmentPoint = DxfNumber.Int(value); break;
                case 11: direction.X = DxfNumber.Double(value); Rotation = Math.Atan2(direction.Y, direction.X) * 180 / Math.PI; break;
                case 21: direction.Y = DxfNumber.Double(value); Rotation = Math.Atan2(direction.Y, direction.X) * 180 / Math.PI; break;
                default:
                    if (!ReadPoint(ref InsertionPoint, 10, code, value)) base.Read(code, value);
                    break;
            }
        }

        private Point2D direction = new Point2D(1, 0);

        internal override void WriteBody(DxfOutput w)
        {
            w.Pair(100, "AcDbMText");
            w.Point(10, InsertionPoint);
            w.Pair(40, Height);
            w.Pair(41, ReferenceRectangleWidth);
            w.Pair(71, AttachmentPoint);
            int i = 0;
            for (; Text.Length - i > 250; i += 250) w.Pair(3, Text.Substring(i, 250));
            w.Pair(1, Text.Substring(i));
            w.Pair(50, Rotation);
        }
    }

    /// <summary>A dimension as its definition points and text; its picture (the anonymous block) is not kept.</summary>
    public abstract class DxfDimension : DxfEntity
    {
        /// <summary>On the dimension line (for linear dimensions: where it meets the second extension line).</summary>
        public Point3D DefinitionPoint;
        public Point3D TextMiddlePoint;
        /// <summary>"" or "&lt;&gt;" = the measurement; other text replaces it ("&lt;&gt;" inside it stands for it).</summary>
        public string Text = "";
        public string DimensionStyleName = "Standard";
        public double Measurement;

        internal override string TypeName => "DIMENSION";

        internal abstract int DimensionType { get; }

        internal override void Read(int code, string value)
        {
            if (code == 1) Text = value;
            else if (code == 3) DimensionStyleName = value;
            else if (code == 42) Measurement = DxfNumber.Double(value);
            else if (!ReadPoint(ref DefinitionPoint, 10, code, value) && !ReadPoint(ref TextMiddlePoint, 11, code, value)) base.Read(code, value);
        }

        internal override void WriteBody(DxfOutput w)
        {
            w.Pair(100, "AcDbDimension");
            w.Point(10, DefinitionPoint);
            w.Point(11, TextMiddlePoint);
            w.Pair(70, DimensionType);
            w.Pair(1, Text);
            w.Pair(3, DimensionStyleName);
            w.Pair(42, Measurement);
        }
    }

    public class DxfAlignedDimension : DxfDimension
    {
        public Point3D ExtensionLine1StartPoint, ExtensionLine2StartPoint;

        internal override int DimensionType => 1;

        internal override void Read(int code, string value)
        {
            if (!ReadPoint(ref ExtensionLine1StartPoint, 13, code, value) && !ReadPoint(ref ExtensionLine2StartPoint, 14, code, value)) base.Read(code, value);
        }

        internal override void WriteBody(DxfOutput w)
        {
            base.WriteBody(w);
            w.Pair(100, "AcDbAlignedDimension");
            w.Point(13, ExtensionLine1StartPoint);
            w.Point(14, ExtensionLine2StartPoint);
        }
    }

    /// <summary>A linear dimension measured along Rotation (degrees), not along its two points.</summary>
    public class DxfRotatedDimension : DxfAlignedDimension
    {
        public double Rotation;

        internal override int DimensionType => 0;

        internal override void Read(int code, string value)
        {
            if (code == 50) Rotation = DxfNumber.Double(value);
            else base.Read(code, value);
        }

        internal override void WriteBody(DxfOutput w)
        {
            base.WriteBody(w);
            w.Pair(50, Rotation);
            w.Pair(100, "AcDbRotatedDimension");
        }
    }
}
