/*
 * Models one vertical bar row of a wall as a line from StartPoint to EndPoint, stored as XData on
 * an AutoCAD Line and rebuilt from it by index. The bar pitch (SteelSpec.Repeats), an end margin
 * taken from Arrangement and the menu value Gssr give SegmentCount, which WorldDraw and
 * AppendToCollection use to place radius-20 circles and a count label along the line. SetXData
 * fills the fields from the wall menu and table, CommitToDrawing then adds a line carrying them to
 * the wall layer, and GetBuffer fixes the value order that the Line constructor reads back. The
 * upper (ShangJie) and lower (LowerFork) texts are parsed into LiJInType lists that drive both the
 * quantity records of BuildExportRecords and the 2D elevation polylines of GeneratePolylines.
 * Several methods recompute and overwrite SegmentCount as they run, so the field holds whatever
 * the last of them computed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using CADDraw.Bases;
using CADDraw.Attributes;
using CADDraw.Tool;
using Polyline = Autodesk.AutoCAD.DatabaseServices.Polyline;

namespace CADDraw.Shape
{
    /// <summary>
    /// Besides the geometry it holds the multipliers Paishu and count used in export, and an
    /// optional link to the Line it was read from, which GetShape and GeneratePolylines depend on.
    /// </summary>
    public class VerticalRibShape : ShapeBase
    {
        /// <summary>
        /// Set only by the Line constructor. While it is null, GetShape builds a fresh Line from
        /// the two points and GeneratePolylines produces nothing.
        /// </summary>
        Line sourceLine = null;

        /// <summary>
        /// With EndPoint this fixes the direction and length from which every circle position, the
        /// label midpoint and SegmentCount are derived; changing either point takes effect at the
        /// next ComputeSegmentCount call.
        /// </summary>
        public Point3d StartPoint;

        public Point3d EndPoint;

        /// <summary>
        /// Supplies Repeats (the pitch between circles and polyline bars), FirstValue, the label
        /// text and the name before '@'. The default and two-point constructors leave it null until
        /// SetXData or the Line constructor sets it, and ComputeSegmentCount, both draw paths and
        /// the export all dereference it.
        /// </summary>
        public PartSpec SteelSpec;

        /// <summary>
        /// 起布距离公式
        /// </summary>
        public string Arrangement = "";
        /// <summary>
        /// Counts the positions along the row: usable length divided by the pitch, plus 2.001,
        /// minus the menu's Gssr, truncated by the int cast. The extra 0.001 keeps a result that
        /// floating-point error leaves just under a whole number from dropping one. Example with
        /// Arrangement "100#", length 3000, Repeats 200 and Gssr 1: (3000 - 200) / 200 + 2.001 - 1
        /// = 15.001, giving 15. Repeats must be nonzero.
        /// </summary>
        internal int ComputeSegmentCount()
        {
            double length;
            Vector3d direction = EndPoint - StartPoint;
            length = direction.Length;
            // With '&' the usable length grows by 80 because AppendToCollection and WorldDraw
            // place each end 40 units further out than the margin, so the count covers those two
            // extra 40-unit stretches.
            if (System.Text.RegularExpressions.Regex.IsMatch(Arrangement, "&"))
            {
                return (int)((length + 80.0 - StartMargin() * 2.0) / SteelSpec.Repeats + 2.001 - CADDraw.Attributes.EMenu.Current.Gssr);
            }
            else
            {
                return (int)((length - StartMargin() * 2.0) / SteelSpec.Repeats + 2.001 - CADDraw.Attributes.EMenu.Current.Gssr);
            }
        }
        /// <summary>
        /// Lower-section text parsed by ParseLowerSection; when it is empty BuildExportRecords adds
        /// no lower records.
        /// </summary>
        public string LowerFork = "";

        /// <summary>
        /// Upper-section text parsed by ParseUpperSection, split on single spaces; when export.SJGJ
        /// is set and this is empty, BuildExportRecords returns before adding anything.
        /// </summary>
        public string ShangJie = "";

        /// <summary>
        /// Cached position count. The Line constructor, SetXData, AppendToCollection and WorldDraw
        /// store ComputeSegmentCount's result here, and AddRecords can raise it by one; GetBuffer
        /// writes it, but the Line constructor recomputes it instead of reading it.
        /// </summary>
        public int SegmentCount = 1;

        /// <summary>
        /// Multiplies the export counts and appears as "+N" in the WorldDraw label when above 1.
        /// SetXData takes it from the '*' suffix of the spec text, capped at 5, or sets 2.
        /// </summary>
        public int Paishu = 2;

        /// <summary>
        /// Id of the line this shape was read from, or, after CommitToDrawing, the id that
        /// Tools.AddEntity returned.
        /// </summary>
        public ObjectId EntityId;

        //起点边距
        int StartMargin()
        {
            // Distance kept clear at each end, read from Arrangement. "150#" has its '#' removed
            // and parses to 150; a text with '&' has each '&' replaced by SteelSpec.Repeats and is
            // evaluated by Tools.CalcByJs, so "&/2" with Repeats 200 gives 100; anything else,
            // such as "0" or "", gives 0. The '#' test runs first, and int.Parse throws
            // FormatException when the rest is not a whole number.
            int result = 0;
            if (Regex.IsMatch(Arrangement, @"\#"))
            {
                result = int.Parse(Arrangement.Replace("#", ""));
            }
            else if (Regex.IsMatch(Arrangement, @"\&"))
            {
                // The evaluated value is truncated by the int cast, so a result of 100.5 becomes
                // 100.
                result = (int)Tools.CalcByJs(Regex.Replace(Arrangement, "&", SteelSpec.Repeats.ToString() ?? ""));
            }

            return result;
        }

        /// <summary>
        /// Builds the same layout as WorldDraw but as database-ready objects added to collection:
        /// one circle per position and an LText label. SegmentCount is refreshed first, so callers
        /// see the count this layout used.
        /// </summary>
        internal void AppendToCollection(DBObjectCollection collection)
        {
            Vector3d direction = EndPoint - StartPoint;
            direction = direction.GetNormal();
            // First position by default: the margin in from StartPoint along the unit direction.
            Point3d spt = StartPoint.Add(direction * (double)StartMargin());
            Point3d point3d;
            Vector3d vector3d;
            SegmentCount = ComputeSegmentCount();
            // With '&' both ends sit 40 units outside the margin, which is why ComputeSegmentCount
            // adds 80 in that case. Example: a margin of 100 puts the first circle 60 from
            // StartPoint and the last allowed position 60 before EndPoint.
            if (Regex.IsMatch(Arrangement, "&"))
            {
                spt = StartPoint.Add(direction * (double)(StartMargin() - 40));
            }
            // point3d is the last allowed position, the margin back from EndPoint; no circle is
            // placed past it.
            point3d = EndPoint.Add(-direction * (double)StartMargin());
            if (Regex.IsMatch(Arrangement, "&"))
            {
                point3d = EndPoint.Add(-direction * (double)(StartMargin() - 40));
            }
            // Walks from spt in steps of Repeats. Once a step passes point3d, the vector back to
            // point3d points against the row direction (angle near pi, above 3.0 radians), so that
            // circle is placed on point3d instead. Example: length 1000, margin 0, Repeats 300 and
            // SegmentCount 5 give circles at 0, 300, 600 and 900, then 1200 passes the end and the
            // fifth lands at 1000.
            for (int i = 0; i < SegmentCount; i++)
            {
                vector3d = point3d - spt;
                vector3d = vector3d.GetNormal();
                if (vector3d.GetAngleTo(direction) > 3.0)
                {
                    // After a snap the next step again passes point3d, so any further positions
                    // fall on the same end point.
                    spt = point3d;
                }
                // Radius 20 in the XY plane (normal ZAxis). The circle is new and not in any
                // database; it goes wherever the caller puts the collection.
                Circle circle = new Circle(spt, Vector3d.ZAxis, 20.0);
                collection.Add(circle);
                spt = spt.Add(direction * (double)SteelSpec.Repeats);
            }
            // TextSpec holds one or three comma-separated heights. The first sets every style;
            // with exactly three parts the second and third override textStyle3 and textStyle4,
            // and two parts leave all at the first. int.Parse is used here, so "2.5" or an empty
            // TextSpec throws FormatException, while WorldDraw parses the same parts as double.
            string[] array = TextSpec.Split(',');
            TextStyle textStyle = new TextStyle
            {
                FileName = "simplex.shx",
                BigFontFileName = "hztxt.shx",
                XScale = 0.7,
                TextSize = (double)int.Parse(array[0])
            };
            TextStyle textStyle3 = new TextStyle
            {
                FileName = "simplex.shx",
                BigFontFileName = "hztxt.shx",
                XScale = 0.7,
                TextSize = (double)int.Parse(array[0])
            };
            TextStyle textStyle4 = new TextStyle
            {
                FileName = "hzfs.shx",
                BigFontFileName = "hzfs.shx",
                XScale = 0.7,
                TextSize = (double)int.Parse(array[0])
            };
            if (array.Length == 3)
            {
                textStyle3.TextSize = (double)int.Parse(array[1]);
                textStyle4.TextSize = (double)int.Parse(array[2]);
            }
            // The label sits at the midpoint of the row, turned to the row direction, centred
            // horizontally on its baseline.
            Point3d point3d2 = Tools.MidPoint(StartPoint, EndPoint);
            // The label is added only when the first diameter is positive. WorldDraw
            // tests >= 0, so a zero value shows there but not here.
            if (SteelSpec.FirstValue.Value > 0)
            {
                string text = "";
                // A count of 0 leaves only the spec text; otherwise SegmentCount 12 and a spec
                // string S give "12" followed by S.
                if (SegmentCount != 0)
                {
                    text = SegmentCount.ToString();
                }
                // This path uses SteelSpec.ToString and adds no "+Paishu", whereas WorldDraw uses
                // ToSymbolString and the suffix, so the added label and the drawn one can differ
                // in form.
                string text2 = text + SteelSpec.ToString();
                new LText(point3d2, text2, direction, TextHorizontalMode.TextMid, TextVerticalMode.TextBase).AddToEntities(collection, textStyle3, 10);
            }
        }

        internal string AuxiliaryText = "";

        /// <summary>
        /// Default 500. GeneratePolylines subtracts it from lower bar Sizes to place the bars;
        /// SetXData parses it from LJ_XiaChaCD, and XData of version 2 or older leaves the default.
        /// </summary>
        public int LowerForkSpacing = 500;

        /// <summary>
        /// Default 400. GeneratePolylines lowers an upper bar by this much when its first arrow
        /// contains "Jtcd#"; SetXData evaluates it from LJ_JTCD.
        /// </summary>
        public int JointSpacing = 400;

        /// <summary>
        /// Comma-separated text heights read by AppendToCollection and WorldDraw. It is empty by
        /// default, so it has to be filled before either of them runs.
        /// </summary>
        public string TextSpec = "";

        /// <summary>
        /// Further multiplier applied to every bar count that AddRecords writes; default 1.
        /// </summary>
        public int count = 1;

        /// <summary>
        /// Leaves both points at the origin and SteelSpec unset; Arrangement "" gives a margin of
        /// 0. The body assigns again the values the field initialisers already hold.
        /// </summary>
        public VerticalRibShape()
        {
            Arrangement = "";
            LowerFork = "";
            ShangJie = "";
            SegmentCount = 1;
            Paishu = 2;
            AuxiliaryText = "";
            LowerForkSpacing = 500;
            JointSpacing = 400;
            count = 1;
        }

        /// <summary>
        /// For a row taken from two points. Arrangement "0" gives a zero margin and Version 5
        /// matches the layout GetBuffer writes; SteelSpec stays null until SetXData runs, which
        /// CommitToDrawing does first.
        /// </summary>
        public VerticalRibShape(Point3d sp, Point3d ep)
        {
            Arrangement = "0";
            LowerFork = "";
            ShangJie = "";
            SegmentCount = 1;
            Paishu = 2;
            AuxiliaryText = "";
            LowerForkSpacing = 500;
            JointSpacing = 400;
            count = 1;
            Version = 5;
            sourceLine = null;
            StartPoint = sp;
            EndPoint = ep;
        }

        public int SpacerCount = 0;

        /// <summary>The diameter as a whole number, the first sort key of a wall's vertical bars in the export (ExportToLb).</summary>
        public int WholeDiameter;

        /// <summary>
        /// Rebuilds a shape from a drawing line and its XData values. Index 2 is read as Version,
        /// and the other fields are taken by position in the layout that version selects. Any cast
        /// or index failure is caught and printed to the editor, leaving the fields read so far and
        /// defaults for the rest.
        /// </summary>
        public VerticalRibShape(Line line,TypedValue[] xData)
        {
            Arrangement = "0";
            LowerFork = "";
            ShangJie = "";
            SegmentCount = 1;
            Paishu = 2;
            AuxiliaryText = "";
            LowerForkSpacing = 500;
            JointSpacing = 400;
            count = 1;
            try
            {
                sourceLine = line;
                EntityId = line.ObjectId;
                StartPoint = line.StartPoint;
                EndPoint = line.EndPoint;
                // Version was written with group code 1070, a 16-bit integer, so it unboxes as
                // short; a different stored type fails here and skips everything after it.
                Version = (short)xData[2].Value;
                // Version 5 and later follow GetBuffer's order: index 3 (the stored SegmentCount)
                // is skipped, then the spec string, Arrangement, LowerFork, ShangJie, Paishu, the
                // two spacings and TextSpec occupy indices 4 to 11.
                if (Version >= 5)
                {
                    SteelSpec = (PartSpec)(string)xData[4].Value;
                    Arrangement = (string)xData[5].Value;
                    LowerFork = (string)xData[6].Value;
                    ShangJie = (string)xData[7].Value;
                    Paishu = (int)xData[8].Value;
                    LowerForkSpacing = (int)xData[9].Value;
                    JointSpacing = (int)xData[10].Value;
                    TextSpec = (string)xData[11].Value;
                }
                else
                {
                    // Before version 5 the spec was three numbers at indices 4 to 6, each unboxed
                    // as its stored type (short, short, int) and combined into a PartSpec.
                    JointKind jb = (JointKind)(short)xData[4].Value;
                    BarDiameter zj = (BarDiameter)(short)xData[5].Value;
                    int jj = (int)xData[6].Value;
                    SteelSpec = new PartSpec(jb, zj, jj);
                    // Version 1 stored Arrangement as an integer and it becomes its decimal
                    // string, so 150 turns into "150", which StartMargin reads as margin 0 because
                    // it has neither '#' nor '&'.
                    if (Version == 1)
                    {
                        Arrangement = ((int)xData[7].Value).ToString() ?? "";
                    }
                    else
                    {
                        Arrangement = (string)xData[7].Value;
                    }
                    LowerFork = (string)xData[8].Value;
                    ShangJie = (string)xData[9].Value;
                    Paishu = (int)xData[10].Value;
                    // A non-empty spec string at index 11 replaces the PartSpec built from the
                    // three numbers.
                    string text = (string)xData[11].Value;
                    if (text != "")
                    {
                        SteelSpec = (PartSpec)text;
                    }
                    // The spacings exist only from version 3 and TextSpec only from version 4;
                    // older data takes its heights from the menu's ZG value and keeps the spacings
                    // 500 and 400.
                    if (Version > 2)
                    {
                        LowerForkSpacing = (int)xData[12].Value;
                        JointSpacing = (int)xData[13].Value;
                        if (Version > 3)
                        {
                            TextSpec = (string)xData[14].Value;
                        }
                        else
                        {
                            TextSpec = CADDraw.Attributes.EMenu.Current.ZG;
                        }
                    }
                    else
                    {
                        TextSpec = CADDraw.Attributes.EMenu.Current.ZG;
                    }
                }
                // SegmentCount is recomputed from the points and spec instead of being read from
                // index 3.
                SegmentCount = ComputeSegmentCount();
            }
            catch (Exception ex)
            {
                // Nothing is rethrown: the caller always gets an object, even when XData was short
                // or of the wrong type, and ComputeSegmentCount is skipped if an earlier read
                // failed.
                Tools.WorkingEditor.WriteMessage(ex.Message);
            }
        }

        /// <summary>
        /// Appends this shape's values to bs after whatever base.GetBuffer adds, always as
        /// ShapeType 4 and Version 5, so saving a shape read from older XData rewrites it in the
        /// current layout. This order is the index order the Line constructor reads: Version at
        /// index 2 puts ShapeType at index 1. Codes 1070, 1071 and 1000 store 16-bit integers,
        /// 32-bit integers and strings. An exception, for example from a null SteelSpec, is printed
        /// and leaves bs partly filled.
        /// </summary>
        public override void GetBuffer(List<TypedValue> bs)
        {
            try
            {
                ShapeType = 4;
                Version = 5;
                base.GetBuffer(bs);
                bs.Add(new TypedValue(1070, ShapeType));
                bs.Add(new TypedValue(1070, Version));
                bs.Add(new TypedValue(1071, SegmentCount));
                bs.Add(new TypedValue(1000, SteelSpec.ToString()));
                bs.Add(new TypedValue(1000, Arrangement));
                bs.Add(new TypedValue(1000, LowerFork));
                bs.Add(new TypedValue(1000, ShangJie));
                bs.Add(new TypedValue(1071, Paishu));
                bs.Add(new TypedValue(1071, LowerForkSpacing));
                bs.Add(new TypedValue(1071, JointSpacing));
                bs.Add(new TypedValue(1000, TextSpec));
            }
            catch (Exception ex)
            {
                Tools.WorkingEditor.WriteMessage(ex.Message);
            }
        }

        /// <summary>
        /// Returns the source line when there is one, otherwise a new Line that is in no database
        /// yet. With setData its XData is replaced by a fresh buffer from GetBuffer, which is how
        /// UpdateSpec and SetTextSpec store their changes.
        /// </summary>
        public Line GetShape(bool setData)
        {
            Line line = sourceLine;
            if (line == null)
            {
                line=new Line(StartPoint, EndPoint);
            }
            if (setData)
            {
                List<TypedValue> list = new List<TypedValue>();
                GetBuffer(list);
                ResultBuffer xData = new ResultBuffer(list.ToArray());
                line.XData = xData;
            }
            return line;
        }

        /// <summary>
        /// Draws the row through the geometry of wd: the same circle layout as AppendToCollection,
        /// then a label that adds "+Paishu". Each call also stores the recomputed SegmentCount, and
        /// the method returns true.
        /// </summary>
        public override bool WorldDraw(WorldDraw wd)
        {
            Vector3d direction = EndPoint - StartPoint;
            direction = direction.GetNormal();
            Point3d spt = StartPoint.Add(direction * (double)StartMargin());
            Point3d point3d = EndPoint.Add(-direction * (double)StartMargin());
            Vector3d vector3d = point3d - spt;
            SegmentCount = ComputeSegmentCount();
            if (Regex.IsMatch(Arrangement, "&"))
            {
                spt = StartPoint.Add(direction * (StartMargin() - 40));
            }
            point3d = EndPoint.Add(-direction * StartMargin());
            if (Regex.IsMatch(Arrangement, "&"))
            {
                point3d = EndPoint.Add(-direction * (StartMargin() - 40));
            }
            for (int i = 0; i < SegmentCount; i++)
            {
                vector3d = point3d - spt;
                vector3d = vector3d.GetNormal();
                if (vector3d.GetAngleTo(direction) > 3.0)
                {
                    spt = point3d;
                }
                wd.Geometry.Circle(spt, 20, Vector3d.ZAxis);
                spt = spt.Add(direction * (double)SteelSpec.Repeats);
            }
            // Heights are parsed as double here, so "2.5" is accepted; an empty TextSpec still
            // throws FormatException.
            string[] array = TextSpec.Split(',');
            TextStyle textStyle = new TextStyle
            {
                FileName = "simplex.shx",
                BigFontFileName = "hztxt.shx",
                XScale = 0.7,
                TextSize = double.Parse(array[0])
            };
            TextStyle textStyle3;
            // textStyle2 and textStyle3 are one object, so the size set on textStyle3 below
            // applies to both.
            TextStyle textStyle2 = textStyle3 = new TextStyle
            {
                FileName = "simplex.shx",
                BigFontFileName = "hztxt.shx",
                XScale = 0.7,
                TextSize = double.Parse(array[0])
            };
            TextStyle textStyle4 = new TextStyle
            {
                FileName = "hzfs.shx",
                BigFontFileName = "hzfs.shx",
                XScale = 0.7,
                TextSize = double.Parse(array[0])
            };
            if (array.Length == 3)
            {
                textStyle3.TextSize = double.Parse(array[1]);
                textStyle4.TextSize = double.Parse(array[2]);
            }
            Point3d point3d2 = Tools.MidPoint(StartPoint, EndPoint);
            if (SteelSpec.FirstValue.Value >= 0)
            {
                string text = "";
                if (SegmentCount != 0)
                {
                    text = SegmentCount.ToString();
                }
                // Example: 12 positions, symbol string S and Paishu 2 give "12" + S + "+2"; with
                // Paishu 1 the suffix is left off.
                string contents = text + SteelSpec.ToSymbolString();
                if (Paishu > 1)
                {
                    contents += ("+" + Paishu.ToString());
                }
                new LText(point3d2, contents, direction, TextHorizontalMode.TextMid, TextVerticalMode.TextBase).DrawText(wd, textStyle3, 10);
            }
            return true;
        }

        #region 起始图工作量计算

        //根据层表中的数据进行赋值
        //key为界筋名称，为空时使用菜单中的上节、下插设置
        public void SetXData(string key = "")
        {
            // Fills the shape from the wall menu, optionally from one row of QiangBiaoData. Spec,
            // lower and upper text change only when LJ_LiJin is non-empty and Ggjj contains "||";
            // otherwise SteelSpec must already be set, because the spacing and count steps after
            // that block use it. Nothing is written to the drawing here; CommitToDrawing does
            // that.
            string text;
            if (CADDraw.Attributes.EQiangMenu.Current.LJ_LiJin != "")
            {
                if (CADDraw.Attributes.EMenu.Current.Ggjj.Contains("||"))
                {
                    text = CADDraw.Attributes.EQiangMenu.Current.LJ_LiJin;
                    if (key != "")
                    {
                        // With a key, row columns 3, 6 and 7 give the spec, lower and upper text;
                        // a null or empty column 6 or 7 falls back to the menu's LJ_XiaCha or
                        // LJ_ShangJie.
                        var ds = CADDraw.Attributes.EQiangMenu.Current.QiangBiaoData[key];
                        text = ds[3];
                        if (ds[6] != null && ds[6] != "")
                            LowerFork = ds[6];
                        else
                            LowerFork = CADDraw.Attributes.EQiangMenu.Current.LJ_XiaCha;
                        if (ds[7] != null && ds[7] != "")
                            ShangJie = ds[7];
                        else
                            ShangJie = CADDraw.Attributes.EQiangMenu.Current.LJ_ShangJie;
                    }
                    else
                    {
                        ShangJie = CADDraw.Attributes.EQiangMenu.Current.LJ_ShangJie;
                        LowerFork = CADDraw.Attributes.EQiangMenu.Current.LJ_XiaCha;
                    }

                    // The spec text must contain '@', since the part after it is read for a '*'
                    // row count. Example: a text ending "@200*3" gives Paishu 3, one ending
                    // "@200*8" is capped at 5, and "@200" gives 2. A text with no '@' throws
                    // IndexOutOfRangeException, which nothing here catches.
                    SteelSpec = (PartSpec)text;
                    if (text.Split('@')[1].Contains("*"))
                    {
                        Paishu = int.Parse(text.Split('@')[1].Split('*')[1]);
                        if (Paishu > 5) Paishu = 5;
                    }
                    else
                    {
                        Paishu = 2;
                    }
                }
            }
            // These steps run whatever the branch above did. Arrangement has to be set before
            // ComputeSegmentCount, because both the margin and the '&' adjustment come from it.
            Arrangement = CADDraw.Attributes.EQiangMenu.Current.LJ_QiBuJu;
            LowerForkSpacing = int.Parse(CADDraw.Attributes.EQiangMenu.Current.LJ_XiaChaCD);
            // The {ZJ1} placeholder is replaced by the string form of SteelSpec.FirstValue before
            // evaluation. Example: "35*{ZJ1}" with a first value of 20 evaluates "35*20" to 700;
            // the result is truncated to int.
            JointSpacing = (int)Tools.CalcByJs(CADDraw.Attributes.EQiangMenu.Current.LJ_JTCD.Replace("{ZJ1}", "" + SteelSpec.FirstValue));
            SegmentCount = ComputeSegmentCount();

            // A single height, so all the label styles built from TextSpec get the same size.
            TextSpec = "" + CADDraw.Attributes.EQiangMenu.Current.QT_TextHeight.GGHeight;
        }

        // 解析上节
        private List<LiJInType> ParseUpperSection(string text)
        {
            // Turns the upper text into LiJInType entries, each with BaseJoint SteelSpec[0]. A
            // part containing the string-table marker is split on '+': two pieces are size then
            // end point, three are start point, size and end point, and other piece counts are
            // dropped. Otherwise the third part (index 2) is a note copied to every entry found so
            // far, and any other part is a plain size. Consecutive spaces yield empty parts, which
            // still go through ParseSize.
            List<LiJInType> list = new List<LiJInType>();
            string[] parts = text.Split(' ');
            for (int e = 0; e < parts.Length; e++)
            {
                if (parts[e].Contains(Strings.StringTable.KJ9Rf0Nm2D(10882)))
                {
                    string[] items = parts[e].Split('+');
                    if (items.Length == 2)
                    {
                        LiJInType type = new LiJInType();
                        type.BaseJoint = SteelSpec[0];
                        type.ParseSize(items[0]);
                        type.ParseEndPoint(items[1]);
                        list.Add(type);
                    }
                    else if (items.Length == 3)
                    {
                        LiJInType type = new LiJInType();
                        type.BaseJoint = SteelSpec[0];
                        type.ParseStartPoint(items[0]);
                        type.ParseSize(items[1]);
                        type.ParseEndPoint(items[2]);
                        list.Add(type);
                    }
                }
                else if (e == 2)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        list[i].Note = parts[e];
                    }
                }
                else
                {
                    LiJInType type = new LiJInType();
                    type.BaseJoint = SteelSpec[0];
                    type.ParseSize(parts[e]);
                    list.Add(type);
                }
            }
            // Types follow the count: two entries that both have a second size become 1 for the
            // larger Size and 2 for the other, a tie giving 1 to the second; any other pair
            // becomes 3 and 3. A single entry or three or more keep the Type LiJInType gave them.
            // Example: Sizes 1200 and 900, both with second sizes, give Types 1 and 2.
            if (list.Count == 2 && list[0].SecondSize != 0 && list[1].SecondSize != 0)
            {
                if (list[0].Size > list[1].Size)
                {
                    list[0].Type = 1;
                    list[1].Type = 2;
                }
                else
                {
                    list[1].Type = 1;
                    list[0].Type = 2;
                }
            }
            else if (list.Count == 2)
            {
                list[0].Type = 3;
                list[1].Type = 3;
            }
            return list;
        }

        // 解析下插
        private List<LiJInType> ParseLowerSection(string text)
        {
            // Same scheme as ParseUpperSection with three differences: the text is split on two
            // string-table separators with empty pieces removed, a two-piece marker part is start
            // point then size with no end point, and a single entry that has a second size is
            // typed 1. The note position, index 2, counts parts after empty pieces are removed.
            List<LiJInType> list = new List<LiJInType>();
            string[] parts = text.Split(new string[] { Strings.StringTable.KJ9Rf0Nm2D(10888), Strings.StringTable.KJ9Rf0Nm2D(10894) }, StringSplitOptions.RemoveEmptyEntries);
            for (int e = 0; e < parts.Length; e++)
            {
                if (parts[e].Contains(Strings.StringTable.KJ9Rf0Nm2D(10900)))
                {
                    string[] items = parts[e].Split('+');
                    if (items.Length == 2)
                    {
                        LiJInType type = new LiJInType();
                        type.BaseJoint = SteelSpec[0];
                        type.ParseStartPoint(items[0]);
                        type.ParseSize(items[1]);
                        list.Add(type);
                    }
                    else if (items.Length == 3)
                    {
                        LiJInType type = new LiJInType();
                        type.BaseJoint = SteelSpec[0];
                        type.ParseStartPoint(items[0]);
                        type.ParseSize(items[1]);
                        type.ParseEndPoint(items[2]);
                        list.Add(type);
                    }
                }
                else if (e == 2)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        list[i].Note = parts[e];
                    }
                }
                else
                {
                    LiJInType type = new LiJInType();
                    type.BaseJoint = SteelSpec[0];
                    type.ParseSize(parts[e]);
                    list.Add(type);
                }
            }
            // CountPattern, BuildExportRecords and the GeneratePolylines branches all pick their
            // layout from the Types set here, so a change to these rules changes both the counts
            // and the drawings.
            if (list.Count == 2 && list[0].SecondSize != 0 && list[1].SecondSize != 0)
            {
                if (list[0].Size > list[1].Size)
                {
                    list[0].Type = 1;
                    list[1].Type = 2;
                }
                else
                {
                    list[1].Type = 1;
                    list[0].Type = 2;
                }
            }
            else if (list.Count == 1 && list[0].SecondSize != 0)
            {
                list[0].Type = 1;
            }
            else if (list.Count == 2)
            {
                list[0].Type = 3;
                list[1].Type = 3;
            }
            return list;
        }

        /// <summary>
        /// Refreshes the fields with SetXData(key), then adds the line with its new XData to the
        /// wall layer in one transaction and stores the new id. SetXData runs before the
        /// transaction opens, so a failure there leaves nothing to clean up; a failure after it
        /// reaches the finally block without Commit, and disposing the uncommitted transaction
        /// undoes the addition.
        /// </summary>
        internal void CommitToDrawing(string key = "")
        {
            // 设置xdata
            SetXData(key);

            Transaction tr = Tools.WorkingTransaction();
            try
            {
                Line line = GetShape(true);
                EntityId = Tools.AddEntity(tr, line, AutoDraw.LayerName_QiangLJ);
                tr.Commit();
            }
            finally
            {
                if (tr != null)
                {
                    tr.Dispose();
                }
            }
        }

        /// <summary>
        /// 把上节和下插的钢筋添加在集合中
        /// </summary>
        void AddRecords(ArrayList bv, LiJInType lit, int[] l,bool IsX=false,bool IsKouJian=false)
        {
            // Appends one Hashtable per bar length to bv: a record for lit.Size and, when
            // lit.SecondSize is nonzero, a second one for it. Counts come from l when given, else
            // from SegmentCount, Paishu and count. IsX negates the hook points' X and IsKouJian
            // adds a "文字序列" entry (and, with IsX, the "扣0" prefix). Changes made to lit's points
            // and to SegmentCount remain after the call.
            Hashtable hashtable = new Hashtable();
            // 筋名 is the SteelSpec text up to the first '@'.
            hashtable.Add("筋名", SteelSpec.ToString().Split('@')[0]);

            // First-record count: Type 1 takes l[0] and Type 2 takes l[3], each times Paishu and
            // count; any other Type with l takes l[0] times count only, because BuildExportRecords
            // already folds Paishu into the one-element l it builds for Type 3 pairs. Example:
            // CountPattern gives [3,4,5,2] for 14 positions, so a Type 1 record with Paishu 2 and
            // count 1 counts 6 bars.
            if (lit.Type == 1 && l != null)
            {
                hashtable.Add("直筋根数", l[0] * Paishu*count);
            }
            else if (lit.Type == 2 && l != null)
            {
                hashtable.Add("弯筋根数单", l[3] * Paishu*count);
            }
            else if (l != null)
            {
                hashtable.Add("直筋根数单", l[0] * count);
            }
            else if (lit.Type == 3)
            {
                // This is integer division: 15 bars with Paishu 1 give 15*1/2 = 7. With one row
                // and an odd count, SegmentCount is then raised by one. The second bar of the Type
                // 3 pair therefore gets 16/2 = 8, and the pair totals 15. The field keeps the
                // raised value until the caller restores it or it is next recomputed.
                hashtable.Add("直筋根数", SegmentCount * Paishu/2 * count);

                if(Paishu==1 && SegmentCount % 2 > 0)
                {
                    SegmentCount = SegmentCount + 1;
                }
            }
            else
            {

                hashtable.Add("直筋根数", SegmentCount * Paishu * count);
            }
            // A hook is recorded only when its point's X is nonzero. With IsX the X is negated on
            // lit itself, so a second call with the same entry would flip it back;
            // BuildExportRecords parses new entries each time it runs.
            if (lit.StartPoint.X != 0.0)
            {
                if (IsX == true)
                {
                    lit.StartPoint=new Point3d(-lit.StartPoint.X, lit.StartPoint.Y, lit.StartPoint.Z);
                }
                // The start hook gets the extra true argument that the end hook below does not,
                // the same pairing GeneratePolylines uses.
                hashtable.Add("左弯锚",new Duanbu(lit.StartPoint,lit.StartText,true).GetDbArray());
            }
            string[] value = new string[] { lit.Size.ToString() };
            hashtable.Add("直筋倒弯", value);
            if (lit.EndPoint.X != 0.0)
            {
                if (IsX)
                {
                    lit.EndPoint=new Point3d(-lit.EndPoint.X, lit.EndPoint.Y, lit.EndPoint.Z);
                }
                hashtable.Add("右弯锚", new Duanbu(lit.EndPoint, lit.EndText).GetDbArray());
            }
            // Arrow names are added only when the array is non-empty and one of its first two
            // slots is set.
            if (lit.ArrowNames != null && lit.ArrowNames.Length!=0 )
            {
                if (lit.ArrowNames[0] != null || lit.ArrowNames[1] != null)
                {
                    hashtable.Add("界筋", lit.ArrowNames);
                }
            }
            // 文字计算式 is "筋N" plus the pitch, e.g. "筋N200" for Repeats 200, with "扣0" in front when
            // IsKouJian and IsX are both set and the note after it. The text is never empty, so
            // the check below always adds it.
            string text = "筋N";
            text = "筋N" + SteelSpec.Repeats.ToString();

            if(IsKouJian&&IsX)
            {
                text = "扣0"+text;
            }
            if (lit.Note != "")
            {
                text = text + lit.Note;
            }
            if (text != "")
                hashtable.Add("文字计算式", text);
            if (IsKouJian)
            {
                string[] 件 = new string[] {"N" };
                hashtable.Add("文字序列", 件);
            }
            bv.Add(hashtable);
            // The second record covers the other length of a bent bar: Type 1 uses l[1] and Type 2
            // uses l[2], otherwise SegmentCount times Paishu times count, which after the Type 3
            // step above reads the raised SegmentCount. Its text is built the same way as the
            // first record's.
            if (lit.SecondSize != 0)
            {
                Hashtable hashtable2 = new Hashtable();
                hashtable2.Add("筋名", SteelSpec.ToString().Split('@')[0]);
                if (lit.Type == 1 && l != null)
                {
                    hashtable2.Add("直筋根数", l[1] * Paishu * count);
                }
                else if (lit.Type == 2 && l != null)
                {
                    hashtable2.Add("弯筋根数", l[2] * Paishu * count);
                }
                else
                {
                    hashtable2.Add("直筋根数", SegmentCount * Paishu*count);
                }
                string[] value2 = new string[] {lit.SecondSize.ToString() };
                hashtable2.Add("直筋倒弯", value2);
                hashtable2.Add("界筋", lit.ArrowNames);
                string text2= "筋N" + SteelSpec.Repeats.ToString();
                if (lit.Note != "")
                {
                    text2 = text2 + lit.Note;
                }
                if (IsKouJian && IsX)
                {
                    text2 = "扣0" + text2;
                }
                if (text2 != "")
                    hashtable2.Add("文字计算式", text2);
                if (IsKouJian)
                {
                    string[] 件 = new string[] { "N" };
                    hashtable2.Add("文字序列", 件);
                }
                bv.Add(hashtable2);
            }
        }

        /// <summary>
        /// Counts how many of the SegmentCount positions fall into each slot of the repeating
        /// lower-bar layout of GeneratePolylines. For i = 2 a six-step cycle sends residue 0 to
        /// z[0], 3 to z[3], 2 and 4 to z[1], 1 and 5 to z[2], so each cycle adds [1,2,2,1]; 14
        /// positions give [3,4,5,2]. For i = 1 a three-step cycle puts residue 0 in z[0] and the
        /// rest in z[1]; 10 positions give [4,6,0,0]. Any other i returns four zeros.
        /// </summary>
        int[] CountPattern(int i)
        {
            int[] z = new int[4];

            // In the two-entry layout with the first entry typed 1, z[0] and z[1] count the full
            // and shortened bars of the first lower entry and z[3] and z[2] those of the second,
            // which is how AddRecords reads them for Types 1 and 2.
            if (i == 2)
            {
                for (int m = 0; m < SegmentCount; m++)
                {
                    if (m % 6 == 0)
                    {
                        z[0]++;
                    }
                    if (m % 6 == 1)
                    {
                        z[2]++;
                    }
                    if (m % 6 == 2)
                    {
                        z[1]++;
                    }
                    if (m % 6 == 3)
                    {
                        z[3]++;
                    }
                    if (m % 6 == 4)
                    {
                        z[1]++;
                    }
                    if (m % 6 == 5)
                    {
                        z[2]++;
                    }
                }
            }
            else if (i == 1)
            {
                // For one bent lower bar GeneratePolylines draws residues 0 and 3 of its six-step
                // cycle at full length and the rest shortened, one full bar in every three; z[0]
                // and z[1] count those two kinds.
                for (int n = 0; n < SegmentCount; n++)
                {
                    if (n % 3 == 0)
                    {
                        z[0]++;
                    }
                    if (n % 3 == 1)
                    {
                        z[1]++;
                    }
                    if (n % 3 == 2)
                    {
                        z[1]++;
                    }
                }
            }

            return z;
        }

        /// <summary>
        /// Adds quantity records to db for the upper section when export.SJGJ is set and for the
        /// lower section when QiangJiSuan.CJ is set. The transaction is only disposed, never
        /// committed, as nothing in the database changes. Upper entries are counted from
        /// SegmentCount with no l, while lower entries get positional counts from CountPattern or a
        /// split count for Type 3 pairs, and are always mirrored.
        /// </summary>
        internal void BuildExportRecords(ArrayList db, QiangExport export)
        {
            List<LiJInType> types;

            Transaction tr = Tools.WorkingTransaction();
            try
            {
                if (export.SJGJ)
                {
                    // Returning here leaves the whole method, so the lower records are skipped as
                    // well; the finally block still disposes the transaction.
                    if (ShangJie == "")
                    {
                        return;
                    }
                    types = ParseUpperSection(ShangJie);
                    int[] z = null;
                    // Saved and put back because AddRecords raises SegmentCount by one for a Type
                    // 3 entry with Paishu 1 and an odd count.
                    int segmentCount = SegmentCount;
                    for (int i = 0; i < types.Count; i++)
                    {
                        AddRecords(db, types[i], z);
                    }
                    SegmentCount = segmentCount;
                }
                if (QiangJiSuan.CJ)
                {
                    if (LowerFork != "")
                    {
                        types = ParseLowerSection(LowerFork);
                        int[] z = null;
                        // Positional counts are used only when the first entry's Type is neither 0
                        // nor 3 and SteelSpec.IsTwo is false; CountPattern gets the entry count, 1
                        // or 2. Otherwise z stays null and counts come from SegmentCount.
                        if (types.Count > 0 && types[0].Type != 0 && types[0].Type != 3 && !SteelSpec.IsTwo)
                        {
                            z = CountPattern(types.Count);
                        }
                        for (int i = 0; i < types.Count; i++)
                        {
                            // A Type 3 pair splits SegmentCount times Paishu between its two
                            // entries: the first truncates the half, the second uses Math.Round,
                            // which rounds halves to even. Example: 15 times 1 gives 7.5, so 7 and
                            // then 8. The one-element array makes AddRecords take l[0] times
                            // count.
                            if (types.Count == 2 && types[0].Type == 3)
                            {
                                if (i == 0)
                                    z = new int[] { (int)(SegmentCount * Paishu / 2f) };
                                else
                                    z = new int[] { (int)Math.Round((double)(SegmentCount * Paishu / 2f)) };
                            }
                            // Lower records are always mirrored (IsX true), and IsKouJian follows
                            // the export setting.
                            AddRecords(db, types[i], z,true, export.IsKouJian);
                        }
                    }
                }
            }
            finally
            {
                if (tr != null)
                {
                    tr.Dispose();
                }
            }
        }

        /// <summary>
        /// Lays out one section's bars as two-vertex 2D polylines in an elevation whose origin is
        /// (offsetX, offsetY): each bar is vertical and the next one sits Repeats further along X.
        /// section 1 draws the upper bars, lifted and dropped according to the lower entries and
        /// the spacings; section 0 draws the lower bars. Each polyline carries a copy of the source
        /// line's XData plus FillTypedValues fields and goes into pLines paired with 2; none is
        /// added to the database here.
        /// </summary>
        internal void GeneratePolylines(List<Tuple<Polyline, int>> pLines, int i, int section, int offsetX=0, int offsetY=0)
        {
            // Without a source line nothing is produced. The line has to carry XData under
            // AutoDraw.AppName, because rb.AsArray is called on what GetXDataForApplication
            // returns.
            if (sourceLine != null)
            {
                Transaction tr = Tools.WorkingTransaction();
                try
                {
                    ResultBuffer rb = sourceLine.GetXDataForApplication(AutoDraw.AppName);

                    Vector2d vector2d = new Vector2d(1.0, 0.0);
                    Vector2d vector2d2 = new Vector2d(0.0, 1.0);
                    Point2d origin = Point2d.Origin;
                    origin += vector2d * offsetX;
                    origin += vector2d2 * offsetY;
                    // point2d is the bottom of a bar, 50 below the origin, and point2d3 its top,
                    // the first upper entry's Size above it; the branches below shift both points
                    // or rebuild the top.
                    Point2d point2d = origin - vector2d2 * 50.0;
                    int num = ParseUpperSection(ShangJie)[0].Size;
                    Point2d point2d3 = point2d + vector2d2 * num;

                    // Only one or two upper entries are laid out; other counts leave pLines
                    // unchanged.
                    if (section == 1) //上节
                    {
                        // When the single upper entry's first arrow contains "Jtcd#", its bars
                        // start JointSpacing lower; the lower entries then set how far every bar
                        // is lifted.
                        var SJ = ParseUpperSection(ShangJie);
                        var XC = ParseLowerSection(LowerFork);

                        //单边上节（界筋）
                        if (SJ.Count == 1)
                        {
                            //有界筋
                            if (SJ[0].Arrows.Count > 0 && SJ[0].Arrows[0].Contains("Jtcd#"))
                            {
                                //根据单边界筋长度
                                point2d = point2d - vector2d2 * JointSpacing;
                                point2d3 = point2d3 - vector2d2 * JointSpacing;
                            }
                            //单边下插
                            if (XC.Count == 1)
                            {
                                // Single lower bar: the upper bars are lifted by its Size less
                                // LowerForkSpacing. Example: Size 1500 and spacing 500 lift them
                                // by 1000; all SegmentCount bars are then alike, with the same
                                // hooks.
                                int num2 = XC[0].Size - LowerForkSpacing;
                                point2d = point2d + vector2d2 * num2;
                                point2d3 = point2d3 + vector2d2 * num2;

                                for (int j = 0; j < SegmentCount; j++)
                                {
                                    Polyline polyline = new Polyline(2);
                                    polyline.AddVertexAt(0, point2d, 0.0, 1.0, 1.0);
                                    polyline.AddVertexAt(1, point2d3, 0.0, 1.0, 1.0);

                                    // Hooks are drawn only where the entry's start or end point
                                    // has a nonzero X; Tools.GetKoujian is called with each hook
                                    // angle before AddToPoly.
                                    if (SJ[0].StartPoint.X != 0.0)
                                    {
                                        Duanbu z = new Duanbu(SJ[0].StartPoint, SJ[0].StartText, true);
                                        Tools.GetKoujian(z.Angle);
                                        z.AddToPoly(polyline);
                                    }
                                    if (SJ[0].EndPoint.X != 0.0)
                                    {
                                        Duanbu y = new Duanbu(SJ[0].EndPoint, SJ[0].EndText);
                                        Tools.GetKoujian(y.Angle);
                                        y.AddToPoly(polyline, null);
                                    }
                                    // Each polyline gets its own copy of the source XData, with
                                    // index 1, where GetBuffer writes ShapeType, replaced by a
                                    // 1070 value of 11; section 0 uses 12.
                                    TypedValue[] typedValues = rb.AsArray();
                                    typedValues[1] = new TypedValue(1070, 11);
                                    List<TypedValue> values = typedValues.ToList();
                                    SJ[0].FillTypedValues(values);
                                    polyline.XData = new ResultBuffer(values.ToArray());
                                    pLines.Add(new Tuple<Polyline, int>(polyline, 2));

                                    point2d = point2d + vector2d * SteelSpec.Repeats;
                                    point2d3 = point2d3 + vector2d * SteelSpec.Repeats;
                                }
                            }
                            //双边插筋
                            else if (XC.Count == 2)
                            {
                                // Two lower bars with the first typed 1: lift by its Size less
                                // LowerForkSpacing, then drop bars in a six-step cycle. offset1
                                // and offset2 are each lower entry's difference between its two
                                // lengths; residue 0 stays at full height, 2, 3 and 4 drop by
                                // offset1 (3 also keeps the hooks), 1 and 5 by offset1 plus
                                // offset2. Example: differences 300 and 200 give drops of 300 and
                                // 500.
                                if (XC[0].Type == 1)
                                {
                                    int num2 = XC[0].Size - LowerForkSpacing;
                                    point2d = point2d + vector2d2 * num2;
                                    point2d3 = point2d3 + vector2d2 * num2;

                                    int offset1 = Math.Abs(XC[0].Size - XC[0].SecondSize);
                                    int offset2 = Math.Abs(XC[1].Size - XC[1].SecondSize);

                                    for (int k = 0; k < SegmentCount; k++)
                                    {
                                        Polyline polyline = new Polyline(2);
                                        if (k % 6 == 0)
                                        {
                                            polyline.AddVertexAt(0, point2d, 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, point2d3, 0.0, 1.0, 1.0);
                                            if (SJ[0].StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(SJ[0].StartPoint, SJ[0].StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (SJ[0].EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(SJ[0].EndPoint, SJ[0].EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                        }
                                        else if (k % 6 == 1)
                                        {
                                            polyline.AddVertexAt(0, point2d.Add(-vector2d2 * (offset1 + offset2)), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, point2d3.Add(-vector2d2 * (offset1 + offset2)), 0.0, 1.0, 1.0);
                                        }
                                        else if (k % 6 == 2)
                                        {
                                            polyline.AddVertexAt(0, point2d.Add(-vector2d2 * offset1), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, point2d3.Add(-vector2d2 * offset1), 0.0, 1.0, 1.0);
                                        }
                                        else if (k % 6 == 3)
                                        {
                                            polyline.AddVertexAt(0, point2d.Add(-vector2d2 * offset1), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, point2d3.Add(-vector2d2 * offset1), 0.0, 1.0, 1.0);
                                            if (SJ[0].StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(SJ[0].StartPoint, SJ[0].StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (SJ[0].EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(SJ[0].EndPoint, SJ[0].EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                        }
                                        else if (k % 6 == 4)
                                        {
                                            polyline.AddVertexAt(0, point2d.Add(-vector2d2 * offset1), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, point2d3.Add(-vector2d2 * offset1), 0.0, 1.0, 1.0);
                                        }
                                        else if (k % 6 == 5)
                                        {
                                            polyline.AddVertexAt(0, point2d.Add(-vector2d2 * (offset1 + offset2)), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, point2d3.Add(-vector2d2 * (offset1 + offset2)), 0.0, 1.0, 1.0);
                                        }
                                        TypedValue[] typedValues = rb.AsArray();
                                        typedValues[1] = new TypedValue(1070, 11);
                                        List<TypedValue> values = typedValues.ToList();
                                        SJ[0].FillTypedValues(values);
                                        polyline.XData = new ResultBuffer(values.ToArray());
                                        pLines.Add(new Tuple<Polyline, int>(polyline, 2));
                                        point2d = point2d + vector2d * SteelSpec.Repeats;
                                        point2d3 = point2d3 + vector2d * SteelSpec.Repeats;
                                    }
                                }
                                else if (XC[1].Type == 1)
                                {
                                    // Second lower bar typed 1: lift by its Size less
                                    // LowerForkSpacing; num6 works out to XC[1].Size minus
                                    // XC[0].Size. Residues 0, 2 and 4 stay at the lifted height,
                                    // 1, 3 and 5 drop by num6, and only 0 and 3 get hooks.
                                    // Example: Sizes 1200 and 1500 with spacing 500 lift by 1000
                                    // and drop the odd residues by 300.
                                    int num2 = XC[1].Size - LowerForkSpacing;
                                    point2d = point2d + vector2d2 * num2;
                                    point2d3 = point2d3 + vector2d2 * num2;

                                    int num5 = 0;
                                    int num6 = num2 - XC[0].Size + LowerForkSpacing;

                                    for (int k = 0; k < SegmentCount; k++)
                                    {
                                        Polyline polyline = new Polyline(2);
                                        if (k % 6 == 0)
                                        {
                                            polyline.AddVertexAt(0, point2d, 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, point2d3, 0.0, 1.0, 1.0);
                                            if (SJ[0].StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(SJ[0].StartPoint, SJ[0].StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (SJ[0].EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(SJ[0].EndPoint, SJ[0].EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                        }
                                        else if (k % 6 == 1)
                                        {
                                            polyline.AddVertexAt(0, point2d.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, point2d3.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                        }
                                        else if (k % 6 == 2)
                                        {
                                            polyline.AddVertexAt(0, point2d.Add(-vector2d2 * num5), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, point2d3.Add(-vector2d2 * num5), 0.0, 1.0, 1.0);
                                        }
                                        else if (k % 6 == 3)
                                        {
                                            polyline.AddVertexAt(0, point2d.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, point2d3.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            if (SJ[0].StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(SJ[0].StartPoint, SJ[0].StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (SJ[0].EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(SJ[0].EndPoint, SJ[0].EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                        }
                                        else if (k % 6 == 4)
                                        {
                                            polyline.AddVertexAt(0, point2d.Add(-vector2d2 * num5), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, point2d3.Add(-vector2d2 * num5), 0.0, 1.0, 1.0);
                                        }
                                        else if (k % 6 == 5)
                                        {
                                            polyline.AddVertexAt(0, point2d.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, point2d3.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                        }
                                        TypedValue[] typedValues = rb.AsArray();
                                        typedValues[1] = new TypedValue(1070, 11);
                                        List<TypedValue> values = typedValues.ToList();
                                        SJ[0].FillTypedValues(values);
                                        polyline.XData = new ResultBuffer(values.ToArray());
                                        pLines.Add(new Tuple<Polyline, int>(polyline, 2));
                                        point2d = point2d + vector2d * SteelSpec.Repeats;
                                        point2d3 = point2d3 + vector2d * SteelSpec.Repeats;
                                    }
                                }
                                else if (XC.All(t => t.Type == 3))
                                {
                                    //根据最长的筋决定整体下插值
                                    int num2 = XC[0].Size > XC[1].Size ? XC[0].Size - LowerForkSpacing : XC[1].Size - LowerForkSpacing;

                                    // For a Type 3 pair the lift follows the longer lower bar;
                                    // num5 and num6 are each bar's shortfall from it, the longer
                                    // one's set to 0. Example: Sizes 1500 and 1200 with spacing
                                    // 500 lift by 1000 with num5 0 and num6 300, so even k stay
                                    // and odd k drop 300, all with hooks.
                                    point2d = point2d + vector2d2 * num2;
                                    point2d3 = point2d3 + vector2d2 * num2;

                                    int num5 = num2 - XC[0].Size + LowerForkSpacing;
                                    int num6 = num2 - XC[1].Size + LowerForkSpacing;
                                    if (XC[0].Size > XC[1].Size)
                                    {
                                        num5 = 0;
                                    }
                                    else
                                    {
                                        num6 = 0;
                                    }

                                    for (int k = 0; k < SegmentCount; k++)
                                    {
                                        Polyline polyline = new Polyline(2);
                                        if (k % 2 == 0)
                                        {
                                            polyline.AddVertexAt(0, point2d.Add(-vector2d2 * num5), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, point2d3.Add(-vector2d2 * num5), 0.0, 1.0, 1.0);
                                            if (SJ[0].StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(SJ[0].StartPoint, SJ[0].StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (SJ[0].EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(SJ[0].EndPoint, SJ[0].EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                        }
                                        else
                                        {
                                            polyline.AddVertexAt(0, point2d.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, point2d3.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            if (SJ[0].StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(SJ[0].StartPoint, SJ[0].StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (SJ[0].EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(SJ[0].EndPoint, SJ[0].EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                        }
                                        TypedValue[] typedValues = rb.AsArray();
                                        typedValues[1] = new TypedValue(1070, 11);
                                        List<TypedValue> values = typedValues.ToList();
                                        SJ[0].FillTypedValues(values);
                                        polyline.XData = new ResultBuffer(values.ToArray());
                                        pLines.Add(new Tuple<Polyline, int>(polyline, 2));
                                        point2d = point2d + vector2d * SteelSpec.Repeats;
                                        point2d3 = point2d3 + vector2d * SteelSpec.Repeats;
                                    }
                                }
                            }
                        }
                        //双边上节（界筋）
                        else if (SJ.Count == 2)
                        {
                            // Two upper entries: each has its own start and end, lowered by
                            // JointSpacing when its first arrow contains "Jtcd#". longType is the
                            // entry with the larger Size; when SJ[1] is larger the ends are
                            // rebuilt from the starts with the sizes swapped, while the starts
                            // keep the shifts worked out for index 0 and 1.
                            Point2d longStart = point2d;
                            Point2d shortStart = point2d;
                            Point2d longEnd = point2d + vector2d2 * SJ[0].Size;
                            Point2d shortEnd = point2d + vector2d2 * SJ[1].Size;
                            if (SJ[0].Arrows.Count > 0 && SJ[0].Arrows[0].Contains("Jtcd#"))
                            {
                                longStart = point2d - vector2d2 * JointSpacing;
                                longEnd = longEnd - vector2d2 * JointSpacing;
                            }
                            if (SJ[1].Arrows.Count > 0 && SJ[1].Arrows[0].Contains("Jtcd#"))
                            {
                                shortStart = point2d - vector2d2 * JointSpacing;
                                shortEnd = shortEnd - vector2d2 * JointSpacing;
                            }

                            LiJInType longType = SJ[0];
                            LiJInType shortType = SJ[1];
                            if (SJ[0].Size < SJ[1].Size)
                            {
                                longEnd = longStart + vector2d2 * SJ[1].Size;
                                shortEnd = shortStart + vector2d2 * SJ[0].Size;
                                longType = SJ[1];
                                shortType = SJ[0];
                            }

                            // Only a pair of lower entries is handled here; with one lower entry,
                            // two upper entries produce no bars.
                            if (XC.Count == 2)
                            {
                                if (XC[0].Type == 1)
                                {
                                    // First lower entry typed 1: all four points lift by its Size
                                    // less LowerForkSpacing. Even k draw the short upper bar at
                                    // that height, odd k the long one dropped by num6, which
                                    // equals XC[0].Size minus XC[1].Size; each bar takes its own
                                    // entry's hooks and fields.
                                    int num2 = XC[0].Size - LowerForkSpacing;
                                    longStart = longStart + vector2d2 * num2;
                                    shortStart = shortStart + vector2d2 * num2;
                                    longEnd = longEnd + vector2d2 * num2;
                                    shortEnd = shortEnd + vector2d2 * num2;

                                    int num5 = 0;
                                    int num6 = num2 - XC[1].Size + LowerForkSpacing;

                                    for (int k = 0; k < SegmentCount; k++)
                                    {
                                        Polyline polyline = new Polyline(2);
                                        // The XData copy is made before the branch so that each
                                        // residue can append the fields of the entry it draws.
                                        TypedValue[] typedValues = rb.AsArray();
                                        typedValues[1] = new TypedValue(1070, 11);
                                        List<TypedValue> values = typedValues.ToList();
                                        if (k % 6 == 0)
                                        {
                                            polyline.AddVertexAt(0, shortStart, 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, shortEnd, 0.0, 1.0, 1.0);
                                            if (shortType.StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(shortType.StartPoint, shortType.StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (shortType.EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(shortType.EndPoint, shortType.EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                            shortType.FillTypedValues(values);
                                        }
                                        else if (k % 6 == 1)
                                        {
                                            polyline.AddVertexAt(0, longStart.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, longEnd.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            if (longType.StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(longType.StartPoint, longType.StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (longType.EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(longType.EndPoint, longType.EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                            longType.FillTypedValues(values);
                                        }
                                        else if (k % 6 == 2)
                                        {
                                            //2号钢筋下短
                                            polyline.AddVertexAt(0, shortStart.Add(-vector2d2 * num5), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, shortEnd.Add(-vector2d2 * num5), 0.0, 1.0, 1.0);
                                            if (shortType.StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(shortType.StartPoint, shortType.StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (shortType.EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(shortType.EndPoint, shortType.EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                            shortType.FillTypedValues(values);
                                        }
                                        else if (k % 6 == 3)
                                        {
                                            polyline.AddVertexAt(0, longStart.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, longEnd.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            if (longType.StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(longType.StartPoint, longType.StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (longType.EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(longType.EndPoint, longType.EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                            longType.FillTypedValues(values);
                                        }
                                        else if (k % 6 == 4)
                                        {
                                            polyline.AddVertexAt(0, shortStart.Add(-vector2d2 * num5), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, shortEnd.Add(-vector2d2 * num5), 0.0, 1.0, 1.0);
                                            if (shortType.StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(shortType.StartPoint, shortType.StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (shortType.EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(shortType.EndPoint, shortType.EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                            shortType.FillTypedValues(values);
                                        }
                                        else if (k % 6 == 5)
                                        {
                                            polyline.AddVertexAt(0, longStart.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, longEnd.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            if (longType.StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(longType.StartPoint, longType.StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (longType.EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(longType.EndPoint, longType.EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                            longType.FillTypedValues(values);
                                        }
                                        polyline.XData = new ResultBuffer(values.ToArray());
                                        pLines.Add(new Tuple<Polyline, int>(polyline, 2));
                                        longStart = longStart + vector2d * SteelSpec.Repeats;
                                        shortStart = shortStart + vector2d * SteelSpec.Repeats;
                                        longEnd = longEnd + vector2d * SteelSpec.Repeats;
                                        shortEnd = shortEnd + vector2d * SteelSpec.Repeats;
                                    }
                                }
                                else if (XC[1].Type == 1)
                                {
                                    // Second lower entry typed 1: lift by its Size less
                                    // LowerForkSpacing; even k draw the short upper bar at that
                                    // height and odd k the long one dropped by XC[1].Size minus
                                    // XC[0].Size.
                                    int num2 = XC[1].Size - LowerForkSpacing;
                                    longStart = longStart + vector2d2 * num2;
                                    shortStart = shortStart + vector2d2 * num2;
                                    longEnd = longEnd + vector2d2 * num2;
                                    shortEnd = shortEnd + vector2d2 * num2;

                                    int num5 = 0;
                                    int num6 = num2 - XC[0].Size + LowerForkSpacing;

                                    for (int k = 0; k < SegmentCount; k++)
                                    {
                                        Polyline polyline = new Polyline(2);
                                        TypedValue[] typedValues = rb.AsArray();
                                        typedValues[1] = new TypedValue(1070, 11);
                                        List<TypedValue> values = typedValues.ToList();
                                        if (k % 6 == 0)
                                        {
                                            polyline.AddVertexAt(0, shortStart, 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, shortEnd, 0.0, 1.0, 1.0);
                                            if (shortType.StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(shortType.StartPoint, shortType.StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (shortType.EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(shortType.EndPoint, shortType.EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                            shortType.FillTypedValues(values);
                                        }
                                        else if (k % 6 == 1)
                                        {
                                            polyline.AddVertexAt(0, longStart.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, longEnd.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            if (longType.StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(longType.StartPoint, longType.StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (longType.EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(longType.EndPoint, longType.EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                            longType.FillTypedValues(values);
                                        }
                                        else if (k % 6 == 2)
                                        {
                                            polyline.AddVertexAt(0, shortStart.Add(-vector2d2 * num5), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, shortEnd.Add(-vector2d2 * num5), 0.0, 1.0, 1.0);
                                            if (shortType.StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(shortType.StartPoint, shortType.StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (shortType.EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(shortType.EndPoint, shortType.EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                            shortType.FillTypedValues(values);
                                        }
                                        else if (k % 6 == 3)
                                        {
                                            polyline.AddVertexAt(0, longStart.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, longEnd.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            if (longType.StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(longType.StartPoint, longType.StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (longType.EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(longType.EndPoint, longType.EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                            longType.FillTypedValues(values);
                                        }
                                        else if (k % 6 == 4)
                                        {
                                            polyline.AddVertexAt(0, shortStart.Add(-vector2d2 * num5), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, shortEnd.Add(-vector2d2 * num5), 0.0, 1.0, 1.0);
                                            if (shortType.StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(shortType.StartPoint, shortType.StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (shortType.EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(shortType.EndPoint, shortType.EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                            shortType.FillTypedValues(values);
                                        }
                                        else if (k % 6 == 5)
                                        {
                                            polyline.AddVertexAt(0, longStart.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, longEnd.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            if (longType.StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(longType.StartPoint, longType.StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (longType.EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(longType.EndPoint, longType.EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                            longType.FillTypedValues(values);
                                        }
                                        polyline.XData = new ResultBuffer(values.ToArray());
                                        pLines.Add(new Tuple<Polyline, int>(polyline, 2));
                                        longStart = longStart + vector2d * SteelSpec.Repeats;
                                        shortStart = shortStart + vector2d * SteelSpec.Repeats;
                                        longEnd = longEnd + vector2d * SteelSpec.Repeats;
                                        shortEnd = shortEnd + vector2d * SteelSpec.Repeats;
                                    }
                                }
                                else if (XC.All(t => t.Type == 3))
                                {
                                    // Type 3 lower pair: the lift follows the longer lower bar,
                                    // and num5 and num6 are the two shortfalls with the longer
                                    // bar's set to 0.
                                    int num2;
                                    if (XC[0].Size <= XC[1].Size)
                                    {
                                        num2 = XC[1].Size - LowerForkSpacing;
                                    }
                                    else
                                    {
                                        num2 = XC[0].Size - LowerForkSpacing;
                                    }
                                    longStart = longStart + vector2d2 * num2;
                                    shortStart = shortStart + vector2d2 * num2;
                                    longEnd = longEnd + vector2d2 * num2;
                                    shortEnd = shortEnd + vector2d2 * num2;

                                    int num5 = num2 - XC[0].Size + LowerForkSpacing;
                                    int num6 = num2 - XC[1].Size + LowerForkSpacing;
                                    if (XC[0].Size > XC[1].Size)
                                    {
                                        num5 = 0;
                                    }
                                    else
                                    {
                                        num6 = 0;
                                    }

                                    for (int k = 0; k < SegmentCount; k++)
                                    {
                                        Polyline polyline = new Polyline(2);
                                        TypedValue[] typedValues = rb.AsArray();
                                        typedValues[1] = new TypedValue(1070, 11);
                                        List<TypedValue> values = typedValues.ToList();
                                        // Even k start at longStart and odd k at shortStart, each
                                        // dropped by its shortfall; a dropped bar ends at longEnd
                                        // with longType, an undropped one at shortEnd with
                                        // shortType. Example: lower Sizes 1500 and 1200 give num5
                                        // 0 and num6 300, so even k draw the short upper bar and
                                        // odd k the long one 300 lower.
                                        if (k % 2 == 0)
                                        {
                                            polyline.AddVertexAt(0, longStart.Add(-vector2d2 * num5), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, (num5 != 0 ? longEnd : shortEnd).Add(-vector2d2 * num5), 0.0, 1.0, 1.0);
                                            LiJInType type = num5 != 0 ? longType : shortType;
                                            if (type.StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(type.StartPoint, type.StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (type.EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(type.EndPoint, type.EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                            type.FillTypedValues(values);
                                        }
                                        else
                                        {
                                            polyline.AddVertexAt(0, shortStart.Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            polyline.AddVertexAt(1, (num6 != 0 ? longEnd : shortEnd).Add(-vector2d2 * num6), 0.0, 1.0, 1.0);
                                            LiJInType type = num6 != 0 ? longType : shortType;
                                            if (type.StartPoint.X != 0.0)
                                            {
                                                Duanbu z = new Duanbu(type.StartPoint, type.StartText, true);
                                                Tools.GetKoujian(z.Angle);
                                                z.AddToPoly(polyline);
                                            }
                                            if (type.EndPoint.X != 0.0)
                                            {
                                                Duanbu y = new Duanbu(type.EndPoint, type.EndText);
                                                Tools.GetKoujian(y.Angle);
                                                y.AddToPoly(polyline);
                                            }
                                            type.FillTypedValues(values);
                                        }
                                        polyline.XData = new ResultBuffer(values.ToArray());
                                        pLines.Add(new Tuple<Polyline, int>(polyline, 2));
                                        longStart = longStart + vector2d * SteelSpec.Repeats;
                                        shortStart = shortStart + vector2d * SteelSpec.Repeats;
                                        longEnd = longEnd + vector2d * SteelSpec.Repeats;
                                        shortEnd = shortEnd + vector2d * SteelSpec.Repeats;
                                    }
                                }
                            }
                        }
                    }
                    else if (section == 0) //下插
                    {
                        // Lower section: start and top move down by LowerForkSpacing, and each
                        // branch then rebuilds the top from the start and the entry's Size.
                        point2d = point2d.Add(-vector2d2 * LowerForkSpacing);
                        point2d3 = point2d3.Add(-vector2d2 * LowerForkSpacing);
                        var types = ParseLowerSection(LowerFork);
                        //单边下插
                        if (types.Count == 1)
                        {
                            //若为直钢筋
                            if (types[0].SecondSize == 0)
                            {
                                // Straight single bar: every bar is Size long and carries the same
                                // hooks and fields.
                                point2d3 = point2d.Add(vector2d2 * types[0].Size);
                                for (int j = 0; j < SegmentCount; j++)
                                {
                                    Polyline polyline = new Polyline(2);
                                    polyline.AddVertexAt(0, point2d, 0.0, 1.0, 1.0);
                                    polyline.AddVertexAt(1, point2d3, 0.0, 1.0, 1.0);

                                    if (types[0].StartPoint.X != 0.0)
                                    {
                                        Duanbu z = new Duanbu(types[0].StartPoint, types[0].StartText, true);
                                        Tools.GetKoujian(z.Angle);
                                        z.AddToPoly(polyline);
                                    }
                                    if (types[0].EndPoint.X != 0.0)
                                    {
                                        Duanbu y = new Duanbu(types[0].EndPoint, types[0].EndText);
                                        Tools.GetKoujian(y.Angle);
                                        y.AddToPoly(polyline);
                                    }

                                    TypedValue[] typedValues = rb.AsArray();
                                    typedValues[1] = new TypedValue(1070, 12);
                                    List<TypedValue> values = typedValues.ToList();

                                    types[0].FillTypedValues(values);

                                    polyline.XData = new ResultBuffer(values.ToArray());

                                    pLines.Add(new Tuple<Polyline, int>(polyline, 2));

                                    point2d = point2d + vector2d * SteelSpec.Repeats;
                                    point2d3 = point2d3 + vector2d * SteelSpec.Repeats;
                                }
                            }
                            //弯钢筋
                            else
                            {
                                // Bent single bar: residues 0 and 3 of k % 6 run full length with
                                // hooks; the others start num5 higher with the same top, so when
                                // Size is the larger length they are SecondSize long. This is the
                                // one-in-three split CountPattern(1) counts.
                                point2d3 = point2d.Add(vector2d2 * types[0].Size);
                                int num5 = Math.Abs(types[0].Size - types[0].SecondSize);
                                for (int k = 0; k < SegmentCount; k++)
                                {
                                    Polyline polyline = new Polyline(2);
                                    if (k % 6 == 0)
                                    {
                                        polyline.AddVertexAt(0, point2d, 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, point2d3, 0.0, 1.0, 1.0);
                                        if (types[0].StartPoint.X != 0.0)
                                        {
                                            Duanbu z = new Duanbu(types[0].StartPoint, types[0].StartText, true);
                                            Tools.GetKoujian(z.Angle);
                                            z.AddToPoly(polyline);
                                        }
                                        if (types[0].EndPoint.X != 0.0)
                                        {
                                            Duanbu y = new Duanbu(types[0].EndPoint, types[0].EndText);
                                            Tools.GetKoujian(y.Angle);
                                            y.AddToPoly(polyline);
                                        }
                                    }
                                    else if (k % 6 == 1)
                                    {
                                        polyline.AddVertexAt(0, point2d.Add(vector2d2 * num5), 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, point2d3, 0.0, 1.0, 1.0);
                                    }
                                    else if (k % 6 == 2)
                                    {
                                        polyline.AddVertexAt(0, point2d.Add(vector2d2 * num5), 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, point2d3, 0.0, 1.0, 1.0);
                                    }
                                    else if (k % 6 == 3)
                                    {
                                        polyline.AddVertexAt(0, point2d, 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, point2d3, 0.0, 1.0, 1.0);
                                        if (types[0].StartPoint.X != 0.0)
                                        {
                                            Duanbu z = new Duanbu(types[0].StartPoint, types[0].StartText, true);
                                            Tools.GetKoujian(z.Angle);
                                            z.AddToPoly(polyline);
                                        }
                                        if (types[0].EndPoint.X != 0.0)
                                        {
                                            Duanbu y = new Duanbu(types[0].EndPoint, types[0].EndText);
                                            Tools.GetKoujian(y.Angle);
                                            y.AddToPoly(polyline);
                                        }
                                    }
                                    else if (k % 6 == 4)
                                    {
                                        polyline.AddVertexAt(0, point2d.Add(vector2d2 * num5), 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, point2d3, 0.0, 1.0, 1.0);
                                    }
                                    else if (k % 6 == 5)
                                    {
                                        polyline.AddVertexAt(0, point2d.Add(vector2d2 * num5), 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, point2d3, 0.0, 1.0, 1.0);
                                    }

                                    TypedValue[] typedValues = rb.AsArray();
                                    typedValues[1] = new TypedValue(1070, 12);
                                    List<TypedValue> values = typedValues.ToList();
                                    types[0].FillTypedValues(values);

                                    polyline.XData = new ResultBuffer(values.ToArray());

                                    pLines.Add(new Tuple<Polyline, int>(polyline, 2));
                                    point2d = point2d + vector2d * SteelSpec.Repeats;
                                    point2d3 = point2d3 + vector2d * SteelSpec.Repeats;
                                }
                            }
                        }
                        //双边下插
                        else if (types.Count == 2)
                        {
                            // First entry typed 1: residues 0 and 3 are the full bars of types[0]
                            // and types[1] with hooks and fields; 2 and 4 end at end0 but start
                            // num5 higher, 1 and 5 end at end1 starting num6 higher. The shortened
                            // bars get no FillTypedValues fields, only the copied source XData.
                            if (types[0].Type == 1)
                            {
                                int num5 = Math.Abs(types[0].Size - types[0].SecondSize);
                                int num6 = Math.Abs(types[1].Size - types[1].SecondSize);
                                Point2d end0 = point2d.Add(vector2d2 * types[0].Size);
                                Point2d end1 = point2d.Add(vector2d2 * types[1].Size);
                                for (int k = 0; k < SegmentCount; k++)
                                {
                                    Polyline polyline = new Polyline(2);
                                    TypedValue[] typedValues = rb.AsArray();
                                    typedValues[1] = new TypedValue(1070, 12);
                                    List<TypedValue> values = typedValues.ToList();
                                    if (k % 6 == 0)
                                    {
                                        polyline.AddVertexAt(0, point2d, 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, end0, 0.0, 1.0, 1.0);
                                        if (types[0].StartPoint.X != 0.0)
                                        {
                                            Duanbu z = new Duanbu(types[0].StartPoint, types[0].StartText, true);
                                            Tools.GetKoujian(z.Angle);
                                            z.AddToPoly(polyline);
                                        }
                                        if (types[0].EndPoint.X != 0.0)
                                        {
                                            Duanbu y = new Duanbu(types[0].EndPoint, types[0].EndText);
                                            Tools.GetKoujian(y.Angle);
                                            y.AddToPoly(polyline);
                                        }
                                        types[0].FillTypedValues(values);
                                    }
                                    else if (k % 6 == 1)
                                    {
                                        polyline.AddVertexAt(0, point2d.Add(vector2d2 * num6), 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, end1, 0.0, 1.0, 1.0);
                                    }
                                    else if (k % 6 == 2)
                                    {
                                        polyline.AddVertexAt(0, point2d.Add(vector2d2 * num5), 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, end0, 0.0, 1.0, 1.0);
                                    }
                                    else if (k % 6 == 3)
                                    {
                                        polyline.AddVertexAt(0, point2d, 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, end1, 0.0, 1.0, 1.0);
                                        if (types[1].StartPoint.X != 0.0)
                                        {
                                            Duanbu z = new Duanbu(types[1].StartPoint, types[1].StartText, true);
                                            Tools.GetKoujian(z.Angle);
                                            z.AddToPoly(polyline);
                                        }
                                        if (types[1].EndPoint.X != 0.0)
                                        {
                                            Duanbu y = new Duanbu(types[1].EndPoint, types[1].EndText);
                                            Tools.GetKoujian(y.Angle);
                                            y.AddToPoly(polyline);
                                        }
                                        types[1].FillTypedValues(values);
                                    }
                                    else if (k % 6 == 4)
                                    {
                                        polyline.AddVertexAt(0, point2d.Add(vector2d2 * num5), 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, end0, 0.0, 1.0, 1.0);
                                    }
                                    else if (k % 6 == 5)
                                    {
                                        polyline.AddVertexAt(0, point2d.Add(vector2d2 * num6), 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, end1, 0.0, 1.0, 1.0);
                                    }

                                    polyline.XData = new ResultBuffer(values.ToArray());

                                    pLines.Add(new Tuple<Polyline, int>(polyline, 2));
                                    point2d = point2d + vector2d * SteelSpec.Repeats;
                                    end0 = end0 + vector2d * SteelSpec.Repeats;
                                    end1 = end1 + vector2d * SteelSpec.Repeats;
                                }
                            }
                            else if (types[1].Type == 1)
                            {
                                // Same cycle with the roles swapped when the second entry is typed
                                // 1: residue 0 is the full types[1] bar and 3 the full types[0]
                                // bar; 2 and 4 end at end1 raised by num5, 1 and 5 end at end0
                                // raised by num6.
                                int num5 = Math.Abs(types[0].Size - types[0].SecondSize);
                                int num6 = Math.Abs(types[1].Size - types[1].SecondSize);
                                Point2d end1 = point2d.Add(vector2d2 * types[1].Size);
                                Point2d end0 = point2d.Add(vector2d2 * types[0].Size);
                                for (int k = 0; k < SegmentCount; k++)
                                {
                                    Polyline polyline = new Polyline(2);
                                    TypedValue[] typedValues = rb.AsArray();
                                    typedValues[1] = new TypedValue(1070, 12);
                                    List<TypedValue> values = typedValues.ToList();
                                    if (k % 6 == 0)
                                    {
                                        polyline.AddVertexAt(0, point2d, 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, end1, 0.0, 1.0, 1.0);
                                        if (types[1].StartPoint.X != 0.0)
                                        {
                                            Duanbu z = new Duanbu(types[1].StartPoint, types[1].StartText, true);
                                            Tools.GetKoujian(z.Angle);
                                            z.AddToPoly(polyline);
                                        }
                                        if (types[1].EndPoint.X != 0.0)
                                        {
                                            Duanbu y = new Duanbu(types[1].EndPoint, types[1].EndText);
                                            Tools.GetKoujian(y.Angle);
                                            y.AddToPoly(polyline);
                                        }
                                        types[1].FillTypedValues(values);
                                    }
                                    else if (k % 6 == 1)
                                    {
                                        polyline.AddVertexAt(0, point2d.Add(vector2d2 * num6), 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, end0, 0.0, 1.0, 1.0);
                                    }
                                    else if (k % 6 == 2)
                                    {
                                        polyline.AddVertexAt(0, point2d.Add(vector2d2 * num5), 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, end1, 0.0, 1.0, 1.0);
                                    }
                                    else if (k % 6 == 3)
                                    {
                                        polyline.AddVertexAt(0, point2d, 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, end0, 0.0, 1.0, 1.0);
                                        if (types[0].StartPoint.X != 0.0)
                                        {
                                            Duanbu z = new Duanbu(types[0].StartPoint, types[0].StartText, true);
                                            Tools.GetKoujian(z.Angle);
                                            z.AddToPoly(polyline);
                                        }
                                        if (types[0].EndPoint.X != 0.0)
                                        {
                                            Duanbu y = new Duanbu(types[0].EndPoint, types[0].EndText);
                                            Tools.GetKoujian(y.Angle);
                                            y.AddToPoly(polyline);
                                        }
                                        types[0].FillTypedValues(values);
                                    }
                                    else if (k % 6 == 4)
                                    {
                                        polyline.AddVertexAt(0, point2d.Add(vector2d2 * num5), 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, end1, 0.0, 1.0, 1.0);
                                    }
                                    else if (k % 6 == 5)
                                    {
                                        polyline.AddVertexAt(0, point2d.Add(vector2d2 * num6), 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, end0, 0.0, 1.0, 1.0);
                                    }
                                    polyline.XData = new ResultBuffer(values.ToArray());

                                    pLines.Add(new Tuple<Polyline, int>(polyline, 2));
                                    point2d = point2d + vector2d * SteelSpec.Repeats;
                                    end1 = end1 + vector2d * SteelSpec.Repeats;
                                    end0 = end0 + vector2d * SteelSpec.Repeats;
                                }
                            }
                            else if (types.All(t => t.Type == 3))
                            {
                                // Type 3 pair: even k end at end0 and odd k at end1, all from the
                                // same start, each with its own entry's hooks and fields.
                                Point2d end0 = point2d.Add(vector2d2 * types[0].Size);
                                Point2d end1 = point2d.Add(vector2d2 * types[1].Size);
                                for (int k = 0; k < SegmentCount; k++)
                                {
                                    Polyline polyline = new Polyline(2);
                                    TypedValue[] typedValues = rb.AsArray();
                                    typedValues[1] = new TypedValue(1070, 12);
                                    List<TypedValue> values = typedValues.ToList();
                                    if (k % 2 == 0)
                                    {
                                        polyline.AddVertexAt(0, point2d, 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, end0, 0.0, 1.0, 1.0);
                                        if (types[0].StartPoint.X != 0.0)
                                        {
                                            Duanbu z = new Duanbu(types[0].StartPoint, types[0].StartText, true);
                                            Tools.GetKoujian(z.Angle);
                                            z.AddToPoly(polyline);
                                        }
                                        if (types[0].EndPoint.X != 0.0)
                                        {
                                            Duanbu y = new Duanbu(types[0].EndPoint, types[0].EndText);
                                            Tools.GetKoujian(y.Angle);
                                            y.AddToPoly(polyline);
                                        }
                                        types[0].FillTypedValues(values);
                                    }
                                    else
                                    {
                                        polyline.AddVertexAt(0, point2d, 0.0, 1.0, 1.0);
                                        polyline.AddVertexAt(1, end1, 0.0, 1.0, 1.0);
                                        if (types[1].StartPoint.X != 0.0)
                                        {
                                            Duanbu z = new Duanbu(types[1].StartPoint, types[1].StartText, true);
                                            Tools.GetKoujian(z.Angle);
                                            z.AddToPoly(polyline);
                                        }
                                        if (types[1].EndPoint.X != 0.0)
                                        {
                                            Duanbu y = new Duanbu(types[1].EndPoint, types[1].EndText);
                                            Tools.GetKoujian(y.Angle);
                                            y.AddToPoly(polyline);
                                        }
                                        types[1].FillTypedValues(values);
                                    }

                                    polyline.XData = new ResultBuffer(values.ToArray());

                                    pLines.Add(new Tuple<Polyline, int>(polyline, 2));
                                    point2d = point2d + vector2d * SteelSpec.Repeats;
                                    end0 = end0 + vector2d * SteelSpec.Repeats;
                                    end1 = end1 + vector2d * SteelSpec.Repeats;
                                }
                            }
                        }
                    }

                    // Commit is reached only after every branch has run; the polylines themselves
                    // stay outside the database, left in pLines for the caller.
                    tr.Commit();
                }
                finally
                {
                    if (tr != null)
                    {
                        tr.Dispose();
                    }
                }
            }
        }

        // 批量修改属性
        internal void UpdateSpec(int pj, PartSpec spec)
        {
            // Zero or negative values in spec mean the current ones stay. The three fields are
            // copied only when the incoming First is positive, and Repeats only when it is
            // positive. GetShape(true) then rewrites the XData on the source line, or on a new
            // line that is not kept when there is none.
            if (spec.First > 0)
            {
                //此处不能直接赋值，要逐个赋值
                SteelSpec.Head = spec.Head;
                SteelSpec.First  = spec.First ;
                SteelSpec.Second  = spec.Second ;
            }
            if (spec.Repeats > 0)
            {
                SteelSpec.Repeats = spec.Repeats;
            }

            GetShape(true);
        }

        // 判断是否是相同界筋
        internal bool MatchesSpec(VerticalRibShape lj)
        {
            // Two shapes match when SteelSpec, LowerFork and ShangJie are equal; points,
            // Arrangement, Paishu and the spacings are not compared. The SteelSpec test uses
            // whatever != means for PartSpec.
            if (SteelSpec != lj.SteelSpec)
            {
                return false;
            }
            else if (LowerFork != lj.LowerFork)
            {
                return false;
            }
            else if (ShangJie != lj.ShangJie)
            {
                return false;
            }

            return true;
        }

        // 修改注字
        internal void SetTextSpec(string gf)
        {
            // gf is stored as given: one height, or three comma-separated heights for the label
            // styles. GetShape(true) rewrites the XData but opens no transaction and triggers no
            // redraw.
            TextSpec = gf;
            GetShape(true);
        }

        // 获取节点接头，为对称大样图提供正确接头信息
        internal void CopyFromXData(SteelShape steelShape, TypedValue[] remarkXDatas, int i)
        {
            // Copies the spec into steelShape with SL 1, then, for remark data whose version at
            // index 2 is above 3, reads node end points and end texts. Indices 12 to 15 need i > 0
            // and more than 15 values; with more than 19 values, a non-empty index 16 or 17
            // replaces the matching text with the name Jietou.GetJieTouName gives for index 18 or
            // 19. Index 2 unboxes as short, so it must be a 1070 value.
            steelShape.JbZj = SteelSpec;
            steelShape.SL = 1;
            // 根据线的版本确定
            if ((short)remarkXDatas[2].Value > 3)
            {
                // i大于0表示是节点
                if (i > 0 && remarkXDatas.Length > 15)
                {
                    steelShape.ZD = (Point3d)remarkXDatas[12].Value;
                    steelShape.YD = (Point3d)remarkXDatas[13].Value;
                    steelShape.ZdbWg = (string)remarkXDatas[14].Value;
                    steelShape.YdbWg = (string)remarkXDatas[15].Value;

                    if (remarkXDatas.Length > 19 && (string)remarkXDatas[16].Value != "")
                    {
                        steelShape.ZdbWg = Jietou.GetJieTouName((string)remarkXDatas[18].Value);
                    }
                    if (remarkXDatas.Length > 19 && (string)remarkXDatas[17].Value != "")
                    {
                        steelShape.YdbWg = Jietou.GetJieTouName((string)remarkXDatas[19].Value);
                    }
                }
            }
        }
        #endregion
    }
}
