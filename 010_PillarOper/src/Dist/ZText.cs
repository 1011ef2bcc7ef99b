/*
 * Builds a text item either from explicit placement values or from a CAD text entity, then parses
 * its string into Name, Baogao, GJins and Jins. Both constructors end by calling Read, which cuts
 * out the token around the first 'Z' and passes the leftover pieces to Read2 for pattern matching.
 * Callers can then shift and scale the item with Transform, order items row by row with
 * CompareToPoint, split Jins into SL_JB_ZJ values with GetJBZJ, and get a drawable figure from
 * GetFigure.
 */
using Grand;
using Grand.CAD;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace PillarOper.Dist
{
    class ZText : ZOriginal
    {
        public Point2d IPoint;
        public double Width;   //¶«Î÷·½Ïò¿í
        public double Height;  //±±ÄÏ·½Ïò¿í
        public Vector2d N;     //·½Ïò
        public string Text;
        public string Name;     //±àºÅ
        public string Baogao;    //±¨¸æ
        public string Jins;     //½îÊý
        public string GJins;    //¹¹Ôì½îÊý
        /// <summary>
        /// Only the first constructor sets mAngle and mAlignment, so GetFigure draws entity-built
        /// items at angle 0 with alignment 0.
        /// </summary>
        private float mAngle;
        private int mAlignment;

        public ZText(string layer,
            int color,
            string text,
            Point2d mPoint,
            double angle,
            double width,
            double height,
            int alignment=0)
        {
            Name = "";
            Baogao = "";
            Jins = "";
            GJins = "";

            Text = text;
            Layer = layer;
            IPoint = mPoint;
            mAlignment = alignment;

            Width = 0;
            Height = 0;
            mAngle = (float)angle;
            // The angle is in radians, as Math.Cos and Math.Sin expect, and components below E13
            // are snapped to exactly zero.
            N = new Vector2d(Math.Cos(angle), Math.Sin(angle));
            if (Math.Abs(N.X) < Util.E13)
            {
                N.X = 0;
            }
            if (Math.Abs(N.Y) < Util.E13)
            {
                N.Y = 0; ;
            }

            Width = width;
            Height = height;
            Color = color;

            Read();
        }

        public ZText(AcadEntity e)
        {
            Name = "";
            Baogao = "";
            Jins = "";
            GJins = "";

            Text = e.TextString;
            Layer = e.Layer;

            Bound2d bound = e.GetBoundingBox();
            IPoint = bound.MPoint;
            Width = 0;
            Height = 0;

            double d = e.Rotation;
            N = new Vector2d(Math.Cos(d), Math.Sin(d));
            // Snapping matters here because the tests below compare with exact 0 and 1; a rotation
            // of a right angle can leave a cosine near 6e-17 that would otherwise fail them.
            if (Math.Abs(N.X) < Util.E13)
            {
                N.X = 0;
            }
            if (Math.Abs(N.Y) < Util.E13)
            {
                N.Y = 0;
            }
            if (Math.Abs(N.X) == 1 && Math.Abs(N.Y) == 0)
            {
                Width = bound.Width;
                Height = bound.Height;
            }
            else if (Math.Abs(N.X) == 0 && Math.Abs(N.Y) == 1)
            {
                // For vertical text the box sides are swapped, so Width stays the extent along the
                // text direction.
                Width = bound.Height;
                Height = bound.Width;
            }
            else
            {
                // At other angles the rotation is set to zero to measure the unrotated box, then
                // restored, so the entity ends unchanged.
                e.Rotation = 0;
                bound = e.GetBoundingBox();
                Width = bound.Width;
                Height = bound.Height;

                e.Rotation = d;
            }

            Color = e.Color;

            Read();
        }

        public override void Transform(Vector2d v, double z)
        {
            // Shifts first, then scales, e.g. point (10,5), v (-10,0), z 2 gives (0,10).
            IPoint = (IPoint + v) * z;
            Width *= z;
            Height *= z;
        }

        internal Forming.fText GetFigure()
        {
            if (Jins == "")
            {
                // Callers must handle null when no Jins value was parsed.
                return null;
            }

            return new Forming.fText(new Pointf(IPoint.X, IPoint.Y), Text, (float)Height)
            {
                Angle = mAngle,
                Alignment = mAlignment,
                Xscale=0.7f,
                Color = System.Drawing.Color.Yellow
            };
        }

        private void Read()
        {
            Text = JB.Replace(Text, true);

            //ÊÇ·ñ´øÓÐ×º
            int zIdx = Text.IndexOf('Z');
            if (zIdx != -1)
            {
                // Expands left and right to the nearest whitespace, e.g. "A KZ1 B" gives Name
                // "KZ1" and Read2 gets "A " and " B".
                int s1 = zIdx;
                int s2 = zIdx;
                for (int i = zIdx - 1; i >= 0; i--)
                {
                    if (char.IsWhiteSpace(Text[i]))
                    {
                        break;
                    }
                    s1 -= 1;
                }
                for (int i = zIdx + 1; i < Text.Length; i++)
                {
                    if (char.IsWhiteSpace(Text[i]))
                    {
                        break;
                    }
                    s2 += 1;
                }

                Name = Text.Substring(s1, s2 - s1 + 1);

                // If both pieces match a pattern, the later call overwrites the value from the
                // earlier one.
                Read2(Text.Substring(0, s1));
                Read2(Text.Substring(s2 + 1));
            }
            else
            {
                Read2(Text);
            }
        }

        private void Read2(string t)
        {
            //±¨¸æ
            GroupCollection gs = Grand.Text.GetGroups(ref t, @"(\S+)\+\-(\S+m)", true);
            if (gs != null)
            {
                // Group 0 is the whole match, so groups 1 and 2 are the two parts, e.g.
                // "300+-500m" gives "300*500".
                Baogao = gs[1].Value + "*" + gs[2].Value.TrimEnd('m');
            }

            //¹¹Ôì½îÊý
            gs = Grand.Text.GetGroups(ref t, "(构造.{0,3}\\s?)(\\d{1,2}/\\d{1,2}\\s?)(主筋|筋数)", true);
            if (gs != null)
            {
                // The whole match is kept, not its separate groups.
                GJins = gs[0].Value;
            }

            //½îÊý
            gs = Grand.Text.GetGroups(ref t, "(\\d+)(.{0,3})-(.{0,3})", true);
            if (gs != null)
            {
                Jins = gs[0].Value;
            }
        }

        internal int CompareToPoint(ZText t)
        {
            // Items whose Y values differ by less than half this item's height count as one row
            // and are ordered by X, e.g. height 4 with Y 10 and 11.5 compares X.
            if (Math.Abs(IPoint.Y - t.IPoint.Y) < Height / 2)
            {
                return IPoint.X.CompareTo(t.IPoint.X);
            }
            return IPoint.Y.CompareTo(t.IPoint.Y);
        }

        internal void GetJBZJ(List<SL_JB_ZJ> js, List<SL_JB_ZJ> kongs)
        {
            string t = Jins;
            while (true)
            {
                SL_JB_ZJ? j = SL_JB_ZJ.Extract(ref t, true);
                if (j == null)
                {
                    break;
                }
                bool isKong = false;
                // Looks at up to three characters after each extracted value; the first '+', ')'
                // or escaped character stops the scan, and only the last escaped character sends
                // the value to kongs.
                for (int i = 0; i < t.Length && i < 3; i++)
                {
                    if (t[i] == '+' || t[i] == ')' || t[i] == '\u5B9E' || t[i] == '\u7A7A')
                    {
                        isKong = t[i] == '\u7A7A';
                        break;
                    }
                }

                if (isKong)
                {
                    kongs.Add(j.Value);
                }
                else
                {
                    js.Add(j.Value);
                }
            }
        }
    }

    static class Util
    {
        public static readonly double E13 = 1E-10;

        internal static bool E(this double v1, double v2)
        {
            // True when the values differ by less than 0.1, e.g. 5.05 and 5.
            return Math.Abs(v1 - v2) < 0.1;
        }
    }
}
