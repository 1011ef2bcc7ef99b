/*
 * Holds a shared list of named wall shape data, searched by name, and a wall point that pairs a
 * polyline point with a type byte and saves them in a fixed field order.
 */
using System.Collections.Generic;
using Grand;
using Snow;

namespace PillarProject
{
    class WallShapeSet:List<WallShapeData>
    {
        internal static WallShapeSet CurrentSet = new WallShapeSet();
        internal WallShapeData GetShapeData(string name)
        {
            int ct = Count;
            for (int i = 0; i < ct; i++)
            {
                // Linear search returning the first entry with exactly that name, or null when
                // none matches.
                if (this[i].Name == name)
                {
                    return this[i];
                }
            }

            return null;
        }
    }

    struct WallPoint
    {
        internal Snow.PolyPoint mPoint;
        internal byte mNextTp;

        internal WallPoint(PolyPoint pt, int tp)
        {
            mPoint = pt;
            mNextTp = (byte)tp;
        }


        internal void WriteFile(SnowFile f)
        {
            // Leading byte 0, then point, C and type; ReadFile reads them in the same order and
            // discards the first byte.
            f.WriteByte(0);

            f.WritePoint2d(mPoint.Point());
            f.WriteDouble(mPoint.C);
            f.WriteByte(mNextTp);
        }
        internal void ReadFile(SnowFile f)
        {
            f.ReadByte();
            Point2d pt = f.ReadPoint2d();
            double j = f.ReadDouble();
            mPoint = new PolyPoint(pt, j);
            mNextTp = f.ReadByte();
        }
    }
}
