/*
 * A point with integer coordinates that carries an array of DuanStruct entries, each holding a
 * kind and a text. Conversions to and from Point2d and Pointf truncate the coordinates to int.
 * Entries are looked up by kind or by a marked numeric text near a given length, and are added,
 * replaced or removed; the array is resized through Append and RemoveAt by ref. Read and Write
 * handle X, Y and the entry list in that order, and Clone copies the point by writing it to an
 * in-memory FStream and reading it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using ZhuangGouJian;

namespace Markers
{
    class AnnotatedPoint : IFileObject
    {
        internal int X;
        internal int Y;
        /// <summary>
        /// Both constructors set this to -1, and neither Read nor Write touches it, so a point from
        /// Clone always has -1 here.
        /// </summary>
        internal double Distance;
        internal DuanStruct[] Entries;

        internal Snow.PolyPoint ToPolyPoint()
        {
            return new Snow.PolyPoint(X, Y);
        }

        internal Point2d ToPoint2d()
        {
            return new Point2d(X, Y);
        }

        internal void SetFromPoint2d(Point2d a)
        {
            // The int cast truncates toward zero, so 3.7 becomes 3 and -3.7 becomes -3.
            X = (int)a.X;
            Y = (int)a.Y;
        }

        internal Pointf ToPointf()
        {
            return new Pointf(X, Y);
        }

        internal void SetFromPointf(Pointf a)
        {
            X = (int)a.X;
            Y = (int)a.Y;
        }

        public AnnotatedPoint()
        {
            Distance = -1;
            Entries = null;
        }

        internal AnnotatedPoint(double x, double y)
        {
            Distance = -1;
            Entries = null;
            X = (int)x;
            Y = (int)y;
        }

        /// <summary>
        /// Only marked entries count, compared in numeric order by kind and text; showPrefix is
        /// ignored. Two points with no marked entries are equal.
        /// </summary>
        internal bool HasSameEntries(AnnotatedPoint b)
        {
            List<DuanStruct> duans = GetSortedEntries();
            List<DuanStruct> rDuans = b.GetSortedEntries();

            if (duans == null && rDuans == null) return true;
            if (duans != null && rDuans == null) return false;
            if (rDuans != null && duans == null) return false;
            if (rDuans.Count != duans.Count) return false;

            for (int i = 0; i < duans.Count; i++)
            {
                if (rDuans[i].kind != duans[i].kind) return false;
                if (rDuans[i].text != duans[i].text) return false;
            }

            return true;
        }

        /// <summary>
        /// Gives null when no entry has this kind or when several do, so only a unique entry is
        /// returned.
        /// </summary>
        internal DuanStruct FindEntry(ZhuangGouJian.LabelKind t)
        {
            if (Entries == null || Entries.Length == 0) return null;
            List<DuanStruct> list = Entries.Where(F => F.kind == t).ToList();
            if (list.Count != 1) return null;
            return list[0];
        }

        /// <summary>
        /// The text of this point's entry of the given kind, if there is one, overrides the
        /// caller's expression before evaluation.
        /// </summary>
        internal int EvaluateEntry(string str, Grand.ZJ context, ZhuangGouJian.LabelKind kind)
        {
            DuanStruct A = FindEntry(kind);
            if (A != null)
            {
                str = A.text;
            }
            double d = Grand.Exp.Eval(str, false, StringTable.ResourceStrings.phdteOv8Jp(4932), context);
            return GeometryExtensions.GeometryHelpers.RoundToOneDecimal(d);
        }

        internal List<DuanStruct> GetSortedEntries()
        {
            if (Entries == null || Entries.Length == 0) return null;

            List<DuanStruct> list = Entries.Where(F => F.IsMarked()).ToList();
            if (list == null || list.Count == 0) return null;
            // Only entries passing IsMarked are kept, and they are ordered by their text parsed
            // as an integer, so "900" comes before "1200".
            if (list.Count > 0) list.Sort((a, b) => int.Parse(a.text).CompareTo(int.Parse(b.text)));
            return list;
        }

        internal DuanStruct FindEntryByLength(int ourInteger)
        {
            if (Entries == null || Entries.Length == 0) return null;
            // Tolerance is strict, so with 1200 the text "1230" matches but "1250" does not.
            // int.Parse throws if a marked entry's text is not an integer.
            List<DuanStruct> list = Entries.Where(a => a.IsMarked() && Math.Abs(int.Parse(a.text) - ourInteger) < 50).ToList();
            if (list.Count != 1) return null;
            return list[0];
        }

        internal void AddEntry(int length, int type)
        {
            // Zero lengths and types below 5 are ignored. The type is cast through byte, so 261
            // wraps to kind 5.
            if (length == 0) return;
            if (type < 5) return;
            if (Entries == null) Entries = new DuanStruct[0];
            DuanStruct duan = new DuanStruct((ZhuangGouJian.LabelKind)(byte)type, length.ToString() ?? "");
            GeometryExtensions.GeometryHelpers.Append(ref Entries, duan);
        }

        internal void RemoveEntry(DuanStruct idle)
        {
            int i;
            // The loop leaves i at the first entry equal to idle. With no match, i ends at
            // Entries.Length.
            for (i = 0; i < Entries.Length; i++) if (Entries[i].Equals(idle)) break;
            GeometryExtensions.GeometryHelpers.RemoveAt(ref Entries, i);
        }

        internal void RemoveNearbyEntry(DuanStruct idle)
        {
            // 删除数值相近的断点
            int num = int.Parse(idle.text);
            for (int i = 0; i < Entries.Length; i++)
            {
                if (!Entries[i].IsMarked()) continue;
                if (Entries[i].Equals(idle)) continue;
                // A neighbour exactly 50 away still counts, because only a gap over 50 is skipped.
                // What gets removed is idle itself: with idle "1000" and a marked entry "1050",
                // idle goes.
                if (Math.Abs(int.Parse(Entries[i].text) - num) > 50) continue;
                RemoveEntry(idle);
                return;
            }
        }

        internal void ReplaceEntry(DuanStruct d, ZhuangGouJian.LabelKind t)
        {
            DuanStruct old = FindEntry(t);
            // The old entry is removed only when it is unique for t. A null d therefore just
            // deletes that entry.
            if (old != null) RemoveEntry(old);

            if (d == null) return;

            GeometryExtensions.GeometryHelpers.Append(ref Entries, d.Clone());
        }

        internal void SetEntryValue(string val, int t)
        {
            ZhuangGouJian.LabelKind tt = (ZhuangGouJian.LabelKind)(byte)t;
            // Kind zero, the enum default, is treated as no kind and leaves the entries unchanged.
            if (tt == default(ZhuangGouJian.LabelKind)) return;
            if (Entries == null) Entries = new DuanStruct[0];

            DuanStruct oldValue = FindEntry(tt);
            // A leading "-" sets showPrefix and is stripped from the stored text. "-120" stores
            // "120" with the flag true. TrimStart drops every leading dash.
            bool main = val.StartsWith("-");
            val = val.TrimStart('-');

            if (oldValue == null)
            {
                oldValue = new DuanStruct() { text = val, showPrefix = main, kind = tt };
                GeometryExtensions.GeometryHelpers.Append(ref Entries, oldValue);
            }
            else
            {
                oldValue.text = val;
                oldValue.showPrefix = main;
            }
        }

        public static implicit operator AnnotatedPoint(Point2d p)
        {
            return new AnnotatedPoint(p.X, p.Y);
        }

        public static implicit operator AnnotatedPoint(Pointf p)
        {
            return new AnnotatedPoint(p.X, p.Y);
        }

        public void Read(IReadObject reader)
        {
            X = reader.ReadInt32();
            Y = reader.ReadInt32();
            // The read order must match Write: X, then Y, then the entry list.
            Entries = GeometryUtils.GeometryHelpers.ReadObjectList<DuanStruct>((FStream)reader).ToArray();
        }

        public void Write(IWriteObject writer)
        {
            writer.WriteInt32(X);
            writer.WriteInt32(Y);
            GeometryUtils.GeometryHelpers.WriteObjectList((FStream)writer, Entries);
        }

        internal AnnotatedPoint Clone()
        {
            // Distance is not carried over and stays at the constructor's -1 in the copy.
            Grand.FStream fs = new Grand.FStream();
            this.Write(fs);
            fs.Position = 0;

            AnnotatedPoint w = new AnnotatedPoint();
            w.Read(fs);
            fs.Close();
            return w;
        }
    }
}
