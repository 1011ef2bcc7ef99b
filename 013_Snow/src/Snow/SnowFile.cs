 /*
  * Reads and writes binary data over a byte array. The array can come from a file, from a Base64
  * string, or from a string whose characters are shifted into bytes. A polygon is stored as an
  * Int32 count followed by that many Point2d values, and a polygon list as an Int32 count followed
  * by that many polygons. A PolyPoint is stored as three doubles in the order X, Y, C. Each read
  * method expects exactly the layout its write counterpart produces, in the same order.
  */
 using System;
 using System.Collections.Generic;
 using System.IO;
 using Grand;

namespace Snow
{
    public class SnowFile : FStream, IWriteObject, IReadObject
    {
        public SnowFile(byte[] bs) : base(bs)
        {

        }

        public SnowFile()
        {

        }
        public static SnowFile OpenFile(string path)
        {
            byte[] bs = File.ReadAllBytes(path);
            SnowFile file = new SnowFile(bs);
            return file;
        }
        public static SnowFile StringData(string data)
        {
            // Null or empty input returns null instead of reaching the Base64 decoder.
            if (data == null || data == "")
                return null;
            byte[] bs = Convert.FromBase64String(data);
            SnowFile file = new SnowFile(bs);
            return file;
        }
        /// <summary>The whole content as Base64, the form StringData reads back.</summary>
        public string DataString()
        {
            return Convert.ToBase64String(ToArray());
        }
        public static SnowFile NewFile(string dt)
        {
            if (dt == null || dt == "")
                return null;
            // Each character becomes one byte: its code minus 21000, cast to byte, so a character
            // with code 21065 gives byte 65.
            byte[] bs = new byte[dt.Length];
            for (int i = 0; i < dt.Length; i++)
                bs[i] = (byte)(dt[i] - 21000);
            SnowFile file = new SnowFile(bs);
            return file;
        }
        public void WritePolygon(Polygon ps)
        {
            WriteInt32(ps.Count);
            for (int i = 0; i < ps.Count; i++)
            {
                Point2d x = ps[i];
                WritePoint2d(x);
            }
        }
        public void WritePolygonList(PolygonList ps)
        {
            WriteInt32(ps.Count);
            for (int i = 0; i < ps.Count; i++)
                WritePolygon(ps[i]);
        }
        public Polygon ReadPolygon()
        {
            // A count of zero reads back as null rather than an empty polygon, and a negative
            // count throws InvalidDataException.
            int cp = ReadInt32();
            if (cp == 0)
                return null;
            if (cp < 0)
                throw new InvalidDataException();
            List<Point2d> points = new List<Point2d>();
            for (int i = 0; i < cp; i++)
            {
                Point2d x = ReadPoint2d();
                points.Add(x);
            }
            Polygon ps = new Polygon((IList<Point2d>)points);
            return ps;
        }
        public PolygonList ReadPolygonList()
        {
            // A count of zero returns null; a negative count skips the loop and returns an empty
            // list.
            int cp = ReadInt32();
            if (cp == 0)
                return null;
            PolygonList pm = new PolygonList();
            for (int i = 0; i < cp; i++)
            {
                Polygon ps = ReadPolygon();
                // Empty polygons read as null and are dropped, so the list can hold fewer polygons
                // than its stored count.
                if (ps != null)
                    pm.Add(ps);
            }
            return pm;
        }
        public void WritePolyPoint(PolyPoint pt)
        {
            WriteDouble(pt.X);
            WriteDouble(pt.Y);
            WriteDouble(pt.C);
        }
        public PolyPoint ReadPolyPoint()
        {
            // Object initializers run left to right, so X, Y and C are read in the same order
            // WritePolyPoint writes them.
            PolyPoint pt = new PolyPoint()
            {
                X = ReadDouble(),
                Y = ReadDouble(),
                C = ReadDouble(),
            };
            return pt;
        }
    }
}
