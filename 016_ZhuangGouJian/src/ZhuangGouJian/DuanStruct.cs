/*
 * Holds one labelled value for a segment: a kind, an optional "+" prefix and a numeric text.
 * ParseValue fills it from free text, Read and Write serialize it, and Draw renders it as a
 * vertical line with an optional marker and label. Kind LabelKind.无 means no value: Number,
 * Describe and Draw treat it as empty, and ParseValue falls back to it whenever input is rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;

namespace ZhuangGouJian
{
    public class DuanStruct:IFileObject
    {
        internal LabelKind kind;
        internal bool showPrefix;
        internal string text;

        public DuanStruct()
        {
            kind = LabelKind.无;
            showPrefix = false;
        }

        /// <summary>
        /// Setting 无 first and then overwriting kind leaves showPrefix false for every instance
        /// built here.
        /// </summary>
        internal DuanStruct(LabelKind t, string s)
        {
            kind = LabelKind.无;
            showPrefix = false;
            kind = t;
            text = s;
        }

        public override string ToString()
        {
            return (showPrefix ? "+" : "") + text;
        }

        /// <summary>
        /// Fields must be read in the order Write emits them: kind as one byte, then the prefix
        /// flag, then text in the drawing settings' encoding.
        /// </summary>
        public void Read(IReadObject f)
        {
            kind = (LabelKind)f.ReadByte();
            showPrefix = f.ReadBool();
            text = f.ReadText(DrawingDefaults.DrawingSettings.TextEncoding);
        }

        public void Write(IWriteObject f)
        {
            f.WriteByte((byte)kind);
            f.WriteBool(showPrefix);
            f.WriteText(text, DrawingDefaults.DrawingSettings.TextEncoding);
        }

        internal bool IsMarked()
        {
            return (this.kind == LabelKind.式座子内径R || this.kind == LabelKind.式座子外径R);
        }

        internal DuanStruct Clone()
        {
            var newStruct = new DuanStruct();
            newStruct.kind = this.kind;
            newStruct.showPrefix = this.showPrefix;
            newStruct.text = this.text;
            return newStruct;
        }

        /// <summary>
        /// Returns 0 for 无; otherwise text must hold an integer, as ParseValue stores, or int.Parse
        /// throws.
        /// </summary>
        internal int Number()
        {
            if (this.kind == LabelKind.无)
                return 0;
            return int.Parse(this.text);
        }

        internal string Describe()
        {
            if (this.kind == LabelKind.无)
                return "";
            return EnumHelper.GetDescription(this.kind) + "=" + this.text;
        }

        /// <summary>
        /// The kind is chosen by whether a contains 外, which is checked first, or 内; if neither
        /// appears, the previous kind is kept. The value is kept only when a yields exactly one
        /// integer in [100, b). For example, a = "外120" with b = 500 gives 式座子外径R and "120", while
        /// "内50" resets to 无 with null text.
        /// </summary>
        internal void ParseValue(string a, int b)
        {
            if (a.Contains("外"))
                this.kind = LabelKind.式座子外径R;
            else if (a.Contains("内"))
                this.kind = LabelKind.式座子内径R;
            var list = Grand.Text.ToIntS(a);
            if (list != null && list.Count == 1)
            {
                if (list[0] >= 100 && list[0] < b)
                    this.text = list[0].ToString();
                else
                {
                    this.kind = LabelKind.无;
                    this.text = null;
                }                
            }
            else
            {
                this.kind = LabelKind.无;
                this.text = null;
            }
        }

        /// <summary>
        /// Always draws the named line from (Q1,Q2) to (Q1,Q3). For a non-empty kind it puts a
        /// marker num units above (Q1,Q2), a filled circle for the inner kind or a 40-unit vertical
        /// bar otherwise, then labels that span with num.
        /// </summary>
        internal void Draw(Snow.Geometry geo, int Q1, int Q2, int Q3, int Q4)
        {
            Grand.Point2d point2d = new Grand.Point2d((double)Q1, (double)Q2);
            geo.StartName(("段套" + Q4.ToString()));
            geo.DrawPolyline((IList<Grand.Point2d>)(new Grand.Point2d[] { point2d, new Grand.Point2d((double)Q1, (double)Q3) }), 10, false);
            geo.EndName();
            if (this.kind == LabelKind.无)
                return;
            int num = int.Parse(text);
            Grand.Point2d point2d2 = point2d + Grand.Vector2d.YAxis * (double)num;
            if (this.kind == LabelKind.式座子内径R)
            {
                geo.FillCircle(point2d2.To3d(), 15);
            }
            else
            {
                List<Grand.Point2d> point2dList = new List<Grand.Point2d>() { point2d2 - Grand.Vector2d.YAxis * 20, point2d2 + Grand.Vector2d.YAxis * 20 };
                geo.DrawPolyline(point2dList, 35, false);
            }
            geo.EditText(new int[] { 17, Q4 });
            Snow.Geometry.DrawLineString(geo, (num.ToString() ?? ""), point2d, point2d2, 80, 30, 0.7);
        }
    }
}
