/*
 * Parses one annotation record out of text and stores its sizes, arrow names, note and start and
 * end stations in shared public fields. ParseSize, ParseStartPoint and ParseEndPoint each read one
 * string with regular expressions and write into those fields. A station is passed through
 * Tools.ceiling with a step of 5 and kept as the X of a point whose Y and Z stay zero; it is
 * negated when a K- style marker is found. FillTypedValues writes the points, texts and arrows out
 * as AutoCAD xdata values, and Clone copies the record field by field.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Bases;
using CADDraw.Tool;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
namespace CADDraw.Shape
{
    public class LiJInType
    {
        public int Type;
        public int Size;
        public int SecondSize;
        public TextScale BaseJoint;
        /// <summary>
        /// 坐标起点
        /// </summary>
        public Point3d StartPoint;
        /// <summary>
        /// 坐标止点
        /// </summary>
        public Point3d EndPoint;
        public string StartText;
        public string EndText;


        /// <summary>
        /// 备注
        /// </summary>
        public string Note;
        /// <summary>
        /// Two slots: slot 0 is set by ParseStartPoint and by the prefix in ParseSize, slot 1 by
        /// ParseEndPoint and by a recognized 【】 tag in ParseSize.
        /// </summary>
        public string[] ArrowNames;
        /// <summary>
        /// Only FillTypedValues reads this list, and none of the parsers here add to it.
        /// </summary>
        public List<string> Arrows;

        /// <summary>
        /// Strings and collections start non-null, so the parsers and FillTypedValues can index and
        /// write them straight away.
        /// </summary>
        public LiJInType()
        {
            StartText = "";
            EndText = "";
            Note = "";
            ArrowNames = new string[2];
            Arrows = new List<string>();
        }

        /// <summary>
        /// Appends six xdata values in a fixed order: two points (code 1010), then StartText,
        /// EndText and two arrow strings (code 1000). Any exception is swallowed, and values
        /// already added stay in the list.
        /// </summary>
        internal void FillTypedValues(List<TypedValue> types)
        {
            try
            {
                types.Add(new TypedValue(1010, StartPoint));
                types.Add(new TypedValue(1010, EndPoint));
                types.Add(new TypedValue(1000, StartText));
                types.Add(new TypedValue(1000, EndText));
                // A missing arrow is written as "", so later readers always find the arrows in the
                // fifth and sixth positions.
                if (Arrows.Count > 0)
                    types.Add(new TypedValue(1000, Arrows[0]));
                else
                    types.Add(new TypedValue(1000, ""));
                if (Arrows.Count > 1)
                    types.Add(new TypedValue(1000, Arrows[1]));
                else
                    types.Add(new TypedValue(1000, ""));
            }
            catch { }
        }

        /// <summary>
        /// Strings ending in digits plus % or ‰ only set Size; all other strings go through the
        /// large pattern, and if no digits match, int.Parse throws.
        /// </summary>
        internal bool ParseSize(string a)
        {
            bool d = false;
            if (!Regex.IsMatch(a, "\\d+[%‰]$"))
            {
                // The greedy optional "before" group and the lookbehind take the last digit run
                // not preceded by a digit or dot. For example, "A 30" gives before "A " and Size
                // 30, and "12.5" gives Size 12 because the fraction is matched but discarded.
                var p = "(?<before>.*)?(?(before)\\s*)(?<![\\d.])(?<cd>\\d+)(?:\\.\\d+)?(?:\\s*)?(?<cd1>\\[\\d+\\])?(?:\\s*)?(?<a2>【[\\w\\s]+】)?(?:\\s*)?(?<bz>\\S*)(?:\\s*)?";
                var m = Regex.Match(a, p);
                ArrowNames[0] = m.Groups["before"].Value;
                this.Size = int.Parse(m.Groups["cd"].Value);
                // The bracket text is read only when it is longer than three characters, so "[15]"
                // sets SecondSize to 15 but "[5]" leaves it unchanged.
                if (m.Groups["cd1"].Value.Length > 3)
                    SecondSize = int.Parse(m.Groups["cd1"].Value.Substring(1, m.Groups["cd1"].Value.Length - 2));
                if (m.Groups["a2"].Value.Length > 0)
                {
                    // A 【】 tag that Jietou knows becomes the end arrow; any other tag is kept as
                    // the note.
                    if (CADDraw.Shape.Jietou.GetJieTouName(m.Groups["a2"].Value) != "")
                        ArrowNames[1] = m.Groups["a2"].Value;
                    else
                        this.Note = m.Groups["a2"].Value;
                }
            }
            else
            {
                this.Size = Tools.ceiling((int.Parse(Regex.Match(a, "\\d+(?=[%‰]$)").Value)), 5);
            }
            return d;
        }

        /// <summary>
        /// Strings with no hyphen set StartPoint only when they hold a parenthesized Greek letter.
        /// Strings with a hyphen give a negative station for K- or Ｋ-, otherwise the whole string
        /// must parse as an int.
        /// </summary>
        internal void ParseStartPoint(string a)
        {
            //起点坐标
            if (!Regex.IsMatch(a, "[－-]"))
            {
                if (Regex.IsMatch(a, "\\([Α-ω]\\)"))
                {
                    // When no 【】 is present, the match value is "", IndexOf returns 0, and this
                    // branch runs with ArrowNames[0] set to "".
                    if (a.IndexOf(Regex.Match(a, "【\\S+?】").Value) == 0)
                    {
                        // A Y tag returns here, so StartPoint is left unchanged.
                        if (Regex.IsMatch(a, "【(Y|Ｙ)[A-Za-z0-9]+】"))
                        {
                            ArrowNames[0] = Regex.Match(a, "【(Y|Ｙ)[A-Za-z0-9]+】").Value;
                            return;
                        }
                        ArrowNames[0] = Regex.Match(a, "【\\S+?】").Value;
                        a = Regex.Replace(a, "【\\S+?】", "");
                    }
                    if (Regex.IsMatch(a, "\\d+"))
                    {
                        StartPoint = new Point3d(Tools.ceiling(int.Parse(Regex.Match(a, "\\d+").Value), 5), 0, 0);
                        return;
                    }
                    if (a.Contains("Ｋ-"))
                    {
                        StartPoint = new Point3d(-Tools.ceiling(int.Parse(Regex.Match(a, "\\d+").Value), 5), 0, 0);
                        return;
                    }
                }
                else if (a.Contains("K-"))
                {
                    StartPoint = new Point3d(-Tools.ceiling(int.Parse(Regex.Match(a, "\\d+").Value), 5), 0, 0);
                    return;
                }
            }
            else if (a.Contains("Ｋ-") || a.Contains("K-"))
                StartPoint = new Point3d(-Tools.ceiling(int.Parse(Regex.Match(a, "\\d+").Value), 5), 0, 0);
            else
                StartPoint = new Point3d(Tools.ceiling(int.Parse(a), 5), 0, 0);
        }


        /// <summary>
        /// The pattern needs a non-space character directly before a digit. Plain numbers like
        /// "120" therefore go to the int.Parse branch, while a single digit or digits only after
        /// spaces take the text branch.
        /// </summary>
        internal void ParseEndPoint(string a)
        {
            //终点坐标
            if (!Regex.IsMatch(a, "\\S+?\\d+"))
            {
                // This phrase sets just the end arrow and leaves EndPoint unchanged.
                if (Regex.IsMatch(a, "单坡地面竖曲线半径"))
                {
                    ArrowNames[1] = Regex.Match(a, "(上|下)坡→+?").Value;
                    return;
                }
                if (Regex.IsMatch(a, "\\d+[变(%|‰)变]+断链距离="))
                {
                    JietouType jietouType;
                    if (Enum.TryParse(CADDraw.Shape.Jietou.GetJieTouName(Regex.Match(a, "(上|下)坡→+?").Value), out jietouType))
                    {
                        ArrowNames[1] = Regex.Match(a, "(上|下)坡→+?").Value;
                        // The note starts one character after the first 边切线 or 远切线 match, or after
                        // the first character when neither occurs.
                        Note = a.Substring(a.IndexOf(Regex.Match(a, "[边远]切线").Value) + 1);
                    }

                    if (Regex.IsMatch(a, "\\d+"))
                    {
                        EndPoint = new Point3d(Tools.ceiling(int.Parse(Regex.Match(a, "\\d+").Value), 5), 0, 0);
                        return;
                    }
                    if (a.Contains("Ｋ"))
                    {
                        EndPoint = new Point3d(-Tools.ceiling(int.Parse(Regex.Match(a, "\\d+").Value), 5), 0, 0);
                        return;
                    }
                    EndPoint = new Point3d(Tools.ceiling(int.Parse(Regex.Match(a, "\\d+").Value), 5), 0, 0);
                    Note = a.Substring(Regex.Match(a, "\\d+(m|M)").Value.Length);
                    return;
                }
                else if (a.Contains("+Ｋ"))
                {
                    EndPoint = new Point3d(-Tools.ceiling(int.Parse(Regex.Match(a, "\\d+").Value), 5), 0, 0);
                    // The number's digit count is cut from the front, which assumes the number
                    // starts the string.
                    Note = a.Substring(Regex.Match(a, "\\d+").Value.Length).Replace("Ｋ", "");
                    return;
                }
                EndPoint = new Point3d(Tools.ceiling(int.Parse(Regex.Match(a, "\\d+").Value), 5), 0, 0);
                // If no digits followed by m or M are found, the note is the whole string; if
                // there are no digits at all, int.Parse throws.
                Note = a.Substring(Regex.Match(a, "\\d+(m|M)").Value.Length);
            }
            else
            {
                // The whole string must be an integer here, or int.Parse throws.
                EndPoint = new Point3d(Tools.ceiling(int.Parse(a), 5), 0, 0);
            }
        }

        internal LiJInType Clone()
        {
            LiJInType re = new LiJInType();
            #region 基础属性
            re.Type = this.Type;
            re.Size = this.Size;
            re.SecondSize = this.SecondSize;
            re.BaseJoint = this.BaseJoint;
            re.StartPoint = this.StartPoint;
            re.EndPoint = this.EndPoint;
            re.StartText = this.StartText;
            re.EndText = this.EndText;
            re.Note = this.Note;
            // Arrays are references, so the clone shares this ArrowNames array; Arrows stays the
            // clone's own empty list.
            re.ArrowNames = this.ArrowNames;
            #endregion
            return re;
        }
    }
}
