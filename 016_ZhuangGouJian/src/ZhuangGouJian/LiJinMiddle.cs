/*
 * Stores a group of drawing points with a text label made of a count and a section spec, plus the
 * geometry for placing that label. Read and Write save and load the fields through FStream, with a
 * leading version byte. Parsing fills the count and section from user text. RefreshLayout derives
 * the label's anchor line from the midpoint of the points' bounds plus a stored offset, picks the
 * label side, and removes duplicate points. Two attributes and EnumHelper let enum fields carry a
 * description and a file expression, which are read back through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Grand;
using Snowe;
using System.ComponentModel;
using System.Windows.Forms;
using Markers;

namespace ZhuangGouJian
{
    public class LiJinMiddle : IFileObject
    {
        #region 适用于对象
        /// <summary>
        /// RefreshLayout removes near-duplicate entries, so this array can get shorter after
        /// construction.
        /// </summary>
        internal AnnotatedPoint[] Points;
        #endregion
        /// <summary>
        /// -1 means no override, so GetCount falls back to Points.Length.
        /// </summary>
        internal int CountOverride = -1;
        // The original default (齿距齿高.X420_330_210_150) is declared nowhere: a new section starts with no bar.
        internal PileSettings Section = PileSettings._;
        internal bool m_IsLeft = false;
        /// <summary>
        /// Label anchor position relative to the bounds midpoint, so the label moves along when the
        /// points move.
        /// </summary>
        Vector2d m_Offset = new Vector2d();
        public LiJinMiddle()
        {
        }
        public LiJinMiddle(IList<Point2d> data)
        {
            Points = data.Select(F => new AnnotatedPoint(F.X, F.Y)).ToArray();
            // With init true, the label is placed at a fixed distance above and to the right of
            // the upper-right corner of the points' bounds.
            RefreshLayout(true);
        }
        #region 序列化及命令参数
        public void Read(IReadObject f)
        {
            Read((FStream)f);
        }
        void Read(FStream F)
        {
            var ver = F.ReadByte();

            this.Points = GeometryUtils.GeometryHelpers.ReadObjectList<AnnotatedPoint>(F).ToArray();
            Section = F.ReadObject<PileSettings>();
            m_IsLeft = F.ReadBool();
            m_Offset = F.ReadVector2d();
            CountOverride = F.ReadInt32();
            // Version 0 data has an extra Int32 after CountOverride; it is read and discarded so
            // the stream stays aligned.
            if (ver == 0)
                F.ReadInt32();//"旧的数量"
        }
        public void Write(IWriteObject f)
        {
            Write((FStream)f);
        }
        void Write(FStream F)
        {
            // Always writes version 1. The field order below must match the order Read uses.
            F.WriteByte((byte)1);//ver

            GeometryUtils.GeometryHelpers.WriteObjectList(F, Points);
            F.WriteObject(Section);
            F.WriteBool(m_IsLeft);
            F.WriteVector2d(m_Offset);
            F.WriteInt32(CountOverride);
        }
        /// <summary>
        /// The whole string must match (the pattern is anchored). The parts are optional leading
        /// digits (the count), text matching JB.Exp, a number that may have decimals, and an
        /// optional "-n" suffix. For example, "3", then the JB text, then "12.5-4" gives count 3,
        /// value 12.5 and qty 4. qty changes only when the suffix is present; otherwise it is left
        /// as it was. Returns null when there is no match.
        /// </summary>
        internal static SL_JB_ZJ? ParseSpecWithLength(string str, ref int qty)
        {
            str = JB.Replace(str, true);
            string pat = string.Format(@"^(?<1>\d+)?(?<2>{0})(?<3>\d+(\.\d+)?)(\-(?<5>\d+))?$", JB.Exp, ZJ.Exp);
            Regex r = new Regex(pat);
            if (r.IsMatch(str))
            {
                var mch = r.Match(str);
                // A missing leading count becomes 0.
                var sl = string.IsNullOrEmpty(mch.Groups[1].Value) ? 0 : int.Parse(mch.Groups[1].Value);
                if (!string.IsNullOrEmpty(mch.Groups[5].Value))
                    qty = int.Parse(mch.Groups[5].Value);
                return new SL_JB_ZJ(sl, (JB)mch.Groups[2].Value, (ZJ)float.Parse(mch.Groups[3].Value));
            }
            else
                return null;
        }
        internal int GetCount()
        {
            if (CountOverride != -1)
                return CountOverride;
            return Points.Length;
        }
        internal void SetCount(int value)
        {
            // With 5 points, both SetCount(0) and SetCount(5) clear the override to -1, while
            // SetCount(7) stores 7.
            if (value < 1 || value == Points.Length)
                CountOverride = -1;
            else
                CountOverride = value;
        }
        internal string GetRepLabel()
        {
            return GetCount() + Section.RepString;
        }
        /// <summary>
        /// Tries a combined count-and-section string first. If that fails, it tries a section-only
        /// string and leaves the count as it was. If both fail, nothing changes.
        /// </summary>
        internal void ParseSpec(string value)
        {
            string num = JB.Replace(value, true);
            var result = SL_JB_ZJ.Extract(ref num, false);
            if (result != null)
            {
                // A parsed count of 0 clears the override, because SetCount treats values below 1
                // that way.
                SetCount(result.Value.SL);
                this.Section = new PileSettings(result.Value.JB, result.Value.ZJ);
            }
            else
            {
                var result2 = PileSettings.Extract(ref num, false);
                if (result2 != null)
                {
                    Section = result2.Value;
                }
            }
        }

        internal string GetLabelText()
        {
            return GetCount() + Section.ToString();
        }
        #endregion
        #region 内部逻辑
        Bound2d GetCenter()
        {
            return new Bound2d(Points.Select(F => F.ToPoint2d()).ToList());
        }
        internal Point2d[] GetAnchorLine()
        {
            // The line starts at the bounds midpoint plus the offset and runs 240 units (3 * 80)
            // along +X.
            Point2d P0 = (GetCenter().MPoint + m_Offset);
            Point2d P1 = P0 + Vector2d.XAxis * 3 * 80;
            return new Point2d[] { P0, P1 };
        }
        internal Point2d[] m_Arrow2
        {
            get
            {
                var arr = GetAnchorLine();
                Vector2d v = m_IsLeft ? Vector2d.XAxis : -Vector2d.XAxis;
                Point2d P0 = arr[m_IsLeft ? 0 : 1];
                // The arrow length grows by 40 units per label character, so a 5-character label
                // gives 200.
                double len = 40 * GetLabelText().Length;
                Point2d P1 = P0 + v * len;

                // When m_IsLeft is true, the arrow runs forward from the line's start; otherwise
                // it runs backward from the line's end. In both cases the pair is returned in
                // order of increasing X.
                if (m_IsLeft)
                    return new Point2d[] { P0, P1 };
                return new Point2d[] { P1, P0 };
            }
        }
        internal void RefreshLayout(bool init = false)
        {
            Bound2d bd = GetCenter();
            if (init)
            {
                SetLabelOffset(bd.X2 + 165.9588, bd.Y2 + 255.27105712890625);
            }
            Point2d[] arr = this.GetAnchorLine();
            Point2d min = bd.MPoint;
            Point2d test = arr[0].Mid(arr[1]);
            // The label counts as left when the anchor line's midpoint lies to the right of the
            // points' midpoint.
            m_IsLeft = test.X > min.X;
            // Removes each later point that Equals an earlier one with argument 3. The j-- makes
            // the loop check the element that shifts into slot j.
            for (int i = 0; i < Points.Length; i++)
            {
                for (int j = i + 1; j < Points.Length; j++)
                {
                    if (Points[i].ToPointf().Equals(Points[j].ToPointf(), 3))
                    {
                        GeometryExtensions.GeometryHelpers.RemoveAt(ref Points, j--);
                    }
                }
            }
        }
        internal void SetLabelOffset(double a, double b)
        {
            // Converts an absolute position into an offset from the current bounds midpoint.
            m_Offset = new Point2d(a, b) - GetCenter().MPoint;
        }
        #endregion
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumDescriptionAttribute : Attribute
    {
        private string _description;
        public string Description
        {
            get
            {
                return _description;
            }
        }

        public EnumDescriptionAttribute(string description)
        {
            this._description = description;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumFileExpAttribute : Attribute
    {
        private string _fileExp;
        public string FileExp
        {
            get
            {
                return _fileExp;
            }
        }

        public EnumFileExpAttribute(string fileExp)
        {
            this._fileExp = fileExp;
        }
    }

    public static class EnumHelper
    {
        /// <summary>
        /// Finds the enum field named by value.ToString(). It returns that field's
        /// EnumDescriptionAttribute text, or the plain name when the field has no such attribute.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            if (value == null)
            {
                throw new ArgumentException("value");
            }

            string description = value.ToString();
            FieldInfo fieldInfo = value.GetType().GetField(description);
            EnumDescriptionAttribute[] attributes = (EnumDescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(EnumDescriptionAttribute), false);
            if (attributes != null && attributes.Length > 0)
            {
                description = attributes[0].Description;
            }

            return description;
        }
        /// <summary>
        /// Works the same way as GetDescription, but reads EnumFileExpAttribute and falls back to
        /// the field name.
        /// </summary>
        public static string GetFileExp(Enum value)
        {
            if (value == null)
            {
                throw new ArgumentException("value");
            }

            string description = value.ToString();
            FieldInfo fieldInfo = value.GetType().GetField(description);
            EnumFileExpAttribute[] attributes = (EnumFileExpAttribute[])fieldInfo.GetCustomAttributes(typeof(EnumFileExpAttribute), false);
            if (attributes != null && attributes.Length > 0)
            {
                description = attributes[0].FileExp;
            }

            return description;
        }
    }
}
