using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using CADDraw.Attributes;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    /// <summary>
    /// A straight bar (type codes 1, 6, 13, 14) kept on a Line: the line's ends are B1 (start, left end
    /// data Zwz/LDbJT) and Start (end, right end data Ywz/RDbJT); everything else lives in the line's
    /// XData under AutoDraw.AppName. The header up to Bjfw_e has the indices of PolyLineShape's:
    /// 0 app name, 1 type code, 2 format, 3 BH, 4 spec, 5 Zwz, 6 Ywz, 7 LDbJT, 8 RDbJT, 9 JYB, 10 SL,
    /// 11 BZ, 12 SPJType, 13 ZG, 14 Position, 15 Bjfw_s, 16 Bjfw_e; then 17 CD, 18 QZ, 19 SL1, 20 Qbj,
    /// 21 EndLength, 22 the joint count and one packed point per joint (see Jietou(Point3d)).
    /// </summary>
    public partial class SteelShape : ShapeBase
    {
        const short version = 3;

        public string BH = "";
        public GangJinS JbZj = new GangJinS();
        public string Zwz = "";
        public string Ywz = "";
        public string LDbJT = "Z";
        public string RDbJT = "Z";
        public Point3d JYB;
        public int SL = 1;
        public int SL1;
        public string BZ = "";
        public string SPJType = "";
        public string ZG = "";
        public int Position;
        public Point3d Bjfw_s;
        public Point3d Bjfw_e;
        /// <summary>Length label override: "" (the length), "a+b+c" (pieces) or "a~b" (varying length).</summary>
        public string CD = "";
        /// <summary>Step the length label is rounded up to.</summary>
        public int QZ = 10;
        /// <summary>起步距: distance of the first bar of a run from the range edge.</summary>
        public int Qbj = 50;
        /// <summary>Spread of a varying-length bar ("a~b"), set by Jietou.ComputeJt.</summary>
        public int EndLength;
        /// <summary>The joints from the start end, each Distance the stock length up to it.</summary>
        public List<Jietou> JieTous = new List<Jietou>();

        public Point3d B1;
        public Point3d Start;
        /// <summary>The line the bar is read from or written to.</summary>
        public Line AssLine;

        /// <summary>The start end (Zwz) as Duanbu draws it: its legs, the angle of the first leg and the kind (Duanbu.type).</summary>
        public int[] LDb = new int[0];
        public int LDbAngle;
        public int LDbType;
        /// <summary>The other end (Ywz), as LDb.</summary>
        public int[] RDb = new int[0];
        public int RDbAngle;
        public int RDbType;
        /// <summary>Label styles (number, spec, length) from ZG; built on the first draw.</summary>
        public TextStyle[] TextStyles;
        /// <summary>Width the bar is drawn with; the joint symbols are sized from it.</summary>
        public int LineWidth = 20;
        /// <summary>Whether a segment has a varying length (缩尺, PolyLineShape's SuoChi).</summary>
        public bool HasSuoChi;
        /// <summary>Set by MoveGripPointsAt when an end was moved (the joints then need computing again).</summary>
        public bool EndMoved;

        public SteelShape()
        {
            ShapeType = 1;
            Version = version;
        }

        /// <summary>A new bar from a to b with the current settings of EMenu.</summary>
        public SteelShape(Point3d a, Point3d b) : this()
        {
            B1 = a;
            Start = b;
            AssLine = new Line(a, b);
            var m = EMenu.Current;
            BH = m.Bh;
            JbZj = new GangJinS(m.Ggjj);
            Zwz = m.Zwz;
            Ywz = m.Ywz;
            LDbJT = m.LDbJT;
            RDbJT = m.RDbJT;
            ZG = m.ZG;
            SetJieTou(Zwz, LDbJT, true);
            SetJieTou(Ywz, RDbJT, false);
        }

        /// <summary>A new bar along the segment with the current settings of EMenu (LineToGJ).</summary>
        public SteelShape(LineSegment2d gg) : this(Tools.ToPoint3d(gg.StartPoint), Tools.ToPoint3d(gg.EndPoint))
        {
        }

        /// <summary>The bar stored on a line; xData is the line's buffer for AutoDraw.AppName.</summary>
        public SteelShape(Line line, TypedValue[] xData)
        {
            AssLine = line;
            B1 = line.StartPoint;
            Start = line.EndPoint;
            ShapeType = (short)xData[1].Value;
            Version = (short)xData[2].Value;
            BH = (string)xData[3].Value;
            JbZj = new GangJinS((string)xData[4].Value);
            Zwz = (string)xData[5].Value;
            Ywz = (string)xData[6].Value;
            LDbJT = (string)xData[7].Value;
            RDbJT = (string)xData[8].Value;
            JYB = (Point3d)xData[9].Value;
            SL = (int)xData[10].Value;
            BZ = (string)xData[11].Value;
            SPJType = (string)xData[12].Value;
            ZG = (string)xData[13].Value;
            Position = (int)xData[14].Value;
            Bjfw_s = (Point3d)xData[15].Value;
            Bjfw_e = (Point3d)xData[16].Value;
            CD = (string)xData[17].Value;
            QZ = (int)xData[18].Value;
            SL1 = (int)xData[19].Value;
            Qbj = (int)xData[20].Value;
            EndLength = (int)xData[21].Value;
            int n = (int)xData[22].Value;
            for (int i = 0; i < n; i++)
            {
                JieTous.Add(new Jietou((Point3d)xData[23 + i].Value));
            }
            SetJieTou(Zwz, LDbJT, true);
            SetJieTou(Ywz, RDbJT, false);
        }

        /// <summary>Id of the plate the bar was laid for (0 when drawn by hand).</summary>
        public long BanSign;

        public Point3d PtStart { get => B1; set => B1 = value; }
        public Point3d PtEnd { get => Start; set => Start = value; }

        /// <summary>
        /// Takes a slab run's data (DiJin): its spec, kind, hooks and rounding step, a varying
        /// length as the length label, the spreading line as the layout range with the start
        /// distance, and the bar count over it less the bars shared with a crossing run.
        /// </summary>
        public void SetPrpperties(BanJin b)
        {
            BanSign = b.BanSign;
            ShapeType = b.ShapeType;
            if (b.JbZj != null)
                b.JbZj.CopyTo(JbZj);
            BH = EBan.Current.BH_PB ?? "";
            if (b.TwoGJFBJ > 0)
                QZ = b.TwoGJFBJ;
            CD = b.LengthRange;
            Qbj = b.EdgeDistance;
            Bjfw_s = Tools.ToPoint3d(b.RebarLocationLine.StartPoint);
            Bjfw_e = Tools.ToPoint3d(b.RebarLocationLine.EndPoint);
            SL = Math.Max(1, Tools.GetQuantity(b.RebarLocationLine.Length, JbZj.jj1, Qbj) - b.DeductCount);
            SetJieTou(b.StartHook, LDbJT, true);
            SetJieTou(b.EndHook, RDbJT, false);
        }

        public Line SourceLine => AssLine;
        public Line LE => AssLine;
        public Point3d StartPt { get => B1; set => B1 = value; }
        public Point3d EndPt { get => Start; set => Start = value; }
        public Point3d Spt { get => B1; set => B1 = value; }
        public Point3d Ept { get => Start; set => Start = value; }

        /// <summary>Unit direction from B1 to Start.</summary>
        public Vector3d Normal => (Start - B1).GetNormal();

        /// <summary>Length of the straight part.</summary>
        public double Length => B1.DistanceTo(Start);

        /// <summary>Developed length of the start end's bend (Zwz), which the joints are counted from.</summary>
        public int StartLength => BendLength(Zwz);

        /// <summary>The bends of both ends added up (the developed length is Length + MTypeL).</summary>
        public int MTypeL => BendLength(Zwz) + BendLength(Ywz);

        /// <summary>Lengthens the layout range (Bjfw_s to Bjfw_e) by n at its far end, as when bars are added at the spacing.</summary>
        public void AddLength(double n)
        {
            var range = Bjfw_e - Bjfw_s;
            if (range.Length > 0)
                Bjfw_e += range.GetNormal() * n;
        }

        /// <summary>
        /// The lengths of an end bend added up: "200" (a leg of 200), "90 200" (angle, leg),
        /// "90 200 500" (angle, two legs), "15*d" (a formula on the diameter); "" and "-" (a cut end,
        /// CutSteel) are no bend.
        /// </summary>
        public int BendLength(string wz)
        {
            var parts = (wz == "-" ? "" : wz ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            double sum = 0;
            for (int i = parts.Length > 1 ? 1 : 0; i < parts.Length; i++)
            {
                sum += EndValue(parts[i]);
            }
            return (int)Math.Round(sum);
        }

        /// <summary>One number of an end text: a number or a formula on the diameter d.</summary>
        double EndValue(string part) =>
            Regex.IsMatch(part, "^-?[0-9.]+$") ? double.Parse(part, System.Globalization.CultureInfo.InvariantCulture) : part.Replace("d", JbZj.zj).CalcByJs();

        /// <summary>
        /// Where the joints sit, measured from the bar start including StartLength: the running sum of
        /// the stock lengths less the overlap, half a joint after the first and a whole one after each
        /// later (the walk of Jietou.ComputeJt).
        /// </summary>
        public List<double> JointPositions()
        {
            var result = new List<double>();
            double pos = 0;
            for (int i = 0; i < JieTous.Count; i++)
            {
                pos += JieTous[i].Distance;
                result.Add(pos);
                pos -= i == 0 ? JieTous[i].Length / 2 : JieTous[i].Length;
            }
            return result;
        }

        /// <summary>Rebuilds the joint distances from positions (the inverse of JointPositions).</summary>
        void SetJointPositions(List<Jietou> joints, List<double> positions)
        {
            JieTous = new List<Jietou>();
            for (int i = 0; i < joints.Count; i++)
            {
                var jt = joints[i];
                double d = i == 0 ? positions[0] : positions[i] - positions[i - 1] + (i == 1 ? JieTous[0].Length / 2 : JieTous[i - 1].Length);
                jt.Distance = jt.Distance2 = (int)Math.Round(d);
                JieTous.Add(jt);
            }
        }

        /// <summary>Position along the bar (with StartLength) of the point's projection on the line.</summary>
        double PositionOf(Point3d pt) => StartLength + (pt - B1).DotProduct(Normal);

        /// <summary>Adds a joint of the named kind at the point picked near the bar and saves the bar.</summary>
        public void Set(string jtlx, Point3d pt)
        {
            var type = (JietouType)Enum.Parse(typeof(JietouType), jtlx);
            var positions = JointPositions();
            var joints = new List<Jietou>(JieTous);
            double p = PositionOf(pt);
            int at = positions.Count(x => x < p);
            positions.Insert(at, p);
            joints.Insert(at, new Jietou(type, EMenu.Current.JtLength(JbZj.zj), 0));
            SetJointPositions(joints, positions);
            GetLine(true);
        }

        /// <summary>Changes the kind of the joint nearest the point (within 300); false when none is.</summary>
        public bool ModifyJtType(string jtlx, Point3d pt)
        {
            var positions = JointPositions();
            double p = PositionOf(pt);
            int best = -1;
            for (int i = 0; i < positions.Count; i++)
            {
                if (Math.Abs(positions[i] - p) < 300 && (best < 0 || Math.Abs(positions[i] - p) < Math.Abs(positions[best] - p)))
                    best = i;
            }
            if (best < 0)
                return false;
            var jt = JieTous[best];
            jt.Type = (JietouType)Enum.Parse(typeof(JietouType), jtlx);
            JieTous[best] = jt;
            GetLine(true);
            return true;
        }

        /// <summary>
        /// Sets the bend and joint of one end: the start end (Zwz, LDbJT) when atB1, else the other;
        /// the bend is also split into its Duanbu parts: "200" one leg square to the bar (kind 1),
        /// "90 200" angle and leg (2), "90 200 500" and a leg along the bar (3), "90 200 100 500"
        /// angle, leg, a leg square to the bar and one along it (4); "" or "-" (a cut end) none (0).
        /// </summary>
        public void SetJieTou(string wz, string jt, bool atB1)
        {
            var parts = (wz == "-" ? "" : wz ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var db = parts.Skip(parts.Length > 1 ? 1 : 0).Select(x => (int)Math.Round(EndValue(x))).ToArray();
            int angle = parts.Length > 1 ? (int)Math.Round(EndValue(parts[0])) : 90;
            int type = Math.Min(parts.Length, 4);
            if (atB1)
            {
                Zwz = wz;
                LDbJT = jt;
                LDb = db; LDbAngle = angle; LDbType = type;
            }
            else
            {
                Ywz = wz;
                RDbJT = jt;
                RDb = db; RDbAngle = angle; RDbType = type;
            }
        }

        /// <summary>
        /// Sets an end from data of layout version 1, where an end was kept as two points: the
        /// angle and the legs are their coordinates in order (d, then d2), zeros left out.
        /// </summary>
        public void SetEnd(Point3d d, Point3d d2, string jt, bool atB1)
        {
            var nums = new[] { d.X, d.Y, d.Z, d2.X, d2.Y, d2.Z }.Where(v => v != 0).Select(v => ((int)Math.Round(v)).ToString());
            SetJieTou(string.Join(" ", nums), jt, atB1);
        }

        /// <summary>The ends as read from the line (before a grip move changes B1/Start).</summary>
        public Point3d FristPoint => AssLine?.StartPoint ?? B1;
        public Point3d EndPoint { get => AssLine?.EndPoint ?? Start; set => Start = value; }

        /// <summary>A grip of its own on each joint (Tag "JT", index the joint), to slide it along the bar.</summary>
        public void GetGripPoints(GripDataCollection grips)
        {
            var positions = JointPositions();
            for (int i = 0; i < positions.Count; i++)
                grips.Add(new EGrip { Tag = "JT", index = i, GripPoint = B1 + Normal * (positions[i] - StartLength), Direction = Normal });
        }

        /// <summary>The bar was moved as a whole: its layout range goes with it, and the bar is saved.</summary>
        public void MoveWhole(GripDataCollection grips, Vector3d offset)
        {
            Bjfw_s += offset;
            Bjfw_e += offset;
            GetLine(true);
        }

        /// <summary>
        /// Moves the ends lying on a dragged grip by the offset (EndMoved tells whether one did);
        /// a dragged joint grip slides its joint along the bar, and the bar is saved.
        /// </summary>
        public void MoveGripPointsAt(GripDataCollection grips, Vector3d offset)
        {
            EndMoved = false;
            foreach (var g in grips)
            {
                if (g is EGrip eg && eg.Tag == "JT" && eg.index < JieTous.Count)
                {
                    var positions = JointPositions();
                    positions[eg.index] += offset.DotProduct(Normal);
                    SetJointPositions(new List<Jietou>(JieTous), positions);
                    GetLine(true);
                }
                else if (g.GripPoint.IsEqualTo(B1))
                {
                    B1 += offset;
                    EndMoved = true;
                }
                else if (g.GripPoint.IsEqualTo(Start))
                {
                    Start += offset;
                    EndMoved = true;
                }
            }
        }

        /// <summary>Same bar data: spec, ends and joints at the ends, and lengths within 9.</summary>
        public bool SameAttributes(SteelShape o) =>
            JbZj.Equal(o.JbZj) && Zwz == o.Zwz && Ywz == o.Ywz && LDbJT == o.LDbJT && RDbJT == o.RDbJT && Math.Abs(Length - o.Length) <= 9;

        /// <summary>
        /// Gives the bar the grade and diameter (级别直径) the spec holds at index i (PartSpec's
        /// indexer: even the first diameter, odd the second) and saves it on its line.
        /// </summary>
        public void ApplyBend(int i, CADDraw.Bases.PartSpec spec)
        {
            var gd = spec[i];
            JbZj.jb = gd.Head.ToString();
            JbZj.zj1 = (int)gd.Diameter.Value;
            GetLine(true);
        }

        /// <summary>Whether a pick hits the bar: within 50 of its line.</summary>
        public override bool IsSelSteel(Point3d p)
        {
            double t = Math.Max(0, Math.Min(Length, (p - B1).DotProduct(Normal)));
            return p.DistanceTo(B1 + Normal * t) <= 50;
        }

        /// <summary>The XData buffer of the bar in the layout described on the class.</summary>
        public ResultBuffer SaveXData()
        {
            var bs = new List<TypedValue>
            {
                new TypedValue((int)DxfCode.ExtendedDataRegAppName, AutoDraw.AppName),
                new TypedValue((int)DxfCode.ExtendedDataInteger16, ShapeType),
                new TypedValue((int)DxfCode.ExtendedDataInteger16, version),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, BH),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, JbZj.ToString()),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, Zwz),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, Ywz),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, LDbJT),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, RDbJT),
                new TypedValue((int)DxfCode.ExtendedDataXCoordinate, JYB),
                new TypedValue((int)DxfCode.ExtendedDataInteger32, SL),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, BZ),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, SPJType),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, ZG),
                new TypedValue((int)DxfCode.ExtendedDataInteger32, Position),
                new TypedValue((int)DxfCode.ExtendedDataXCoordinate, Bjfw_s),
                new TypedValue((int)DxfCode.ExtendedDataXCoordinate, Bjfw_e),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, CD),
                new TypedValue((int)DxfCode.ExtendedDataInteger32, QZ),
                new TypedValue((int)DxfCode.ExtendedDataInteger32, SL1),
                new TypedValue((int)DxfCode.ExtendedDataInteger32, Qbj),
                new TypedValue((int)DxfCode.ExtendedDataInteger32, EndLength),
                new TypedValue((int)DxfCode.ExtendedDataInteger32, JieTous.Count),
            };
            foreach (var jt in JieTous)
            {
                // Packed as Jietou(Point3d) reads it: X = kind in the low 4 bits, Distance2 above.
                bs.Add(new TypedValue((int)DxfCode.ExtendedDataXCoordinate, new Point3d((int)jt.Type | jt.Distance2 << 4, jt.Length, jt.Distance)));
            }
            return new ResultBuffer(bs.ToArray());
        }

        /// <summary>
        /// The bar's line with its ends set to B1/Start: a new line when isNew (for the caller to add),
        /// otherwise AssLine. save writes the XData; a colour of 0 or more is applied.
        /// </summary>
        public Line GetLine(bool save, bool isNew = false, int color = -1)
        {
            Line line = isNew || AssLine == null ? new Line(B1, Start) : AssLine;
            if (line.StartPoint != B1)
                line.StartPoint = B1;
            if (line.EndPoint != Start)
                line.EndPoint = Start;
            if (color >= 0)
                line.ColorIndex = color;
            if (save)
                line.XData = SaveXData();
            if (AssLine == null)
                AssLine = line;
            return line;
        }

        /// <summary>Draws the bar: its line, the end bends square to it and the joint symbols.</summary>
        public override bool WorldDraw(WorldDraw wd) => Draw(wd, null);

        /// <summary>The bar as entities (what WorldDraw shows), added to the set: the exploded bar.</summary>
        public void GetLine(DBObjectCollection entities) => Draw(null, entities);

        bool Draw(WorldDraw wd, DBObjectCollection set)
        {
            var side = Normal.RotateBy(Math.PI / 2, Vector3d.ZAxis);
            var lines = new List<Line> { new Line(B1, Start) };
            if (Zwz != "")
                lines.Add(new Line(B1, B1 + side * StartLengthLeg(Zwz)));
            if (Ywz != "")
                lines.Add(new Line(Start, Start + side * StartLengthLeg(Ywz)));
            foreach (var l in lines)
            {
                if (set != null)
                    set.Add(l);
                else
                    wd.Geometry.WorldLine(l.StartPoint, l.EndPoint);
            }
            var positions = JointPositions();
            for (int i = 0; i < JieTous.Count; i++)
            {
                JieTous[i].Draw(wd, B1 + Normal * (positions[i] - StartLength), Normal, LineWidth, set);
            }
            return true;
        }

        /// <summary>The first leg of a bend, the one drawn square to the bar.</summary>
        int StartLengthLeg(string wz)
        {
            var parts = wz.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return BendLength(parts.Length > 1 ? "0 " + parts[1] : wz);
        }

        #region Quantity export (sendm, ExportToLb)

        /// <summary>Sort key of the export: the section height read off BH ("1200-800mm" gives 1200).</summary>
        public int SortNum;
        /// <summary>Quota group of the export sorted by quota (按定额组价); "" otherwise.</summary>
        public string QuotaGroup = "";
        /// <summary>The straight length rounded up to QZ, as exported.</summary>
        public int RoundLength;
        /// <summary>RoundLength with both bends, as exported.</summary>
        public int TotalLength;
        /// <summary>The first joint's distance, a sort key of the export.</summary>
        public int JointDistance;
        /// <summary>How many equal members the bar's row stands for (SL bars each).</summary>
        public int SameCount = 1;

        /// <summary>Developed length of the start end's bend (Zwz).</summary>
        public int StartHook => BendLength(Zwz);
        /// <summary>Developed length of the other end's bend (Ywz).</summary>
        public int EndHook => BendLength(Ywz);

        /// <summary>Whether the bar is a closed ring (merged by count in the export); a straight bar never is.</summary>
        public virtual bool IsCircle => false;

        /// <summary>
        /// Adds the bar's quantity row, keyed by the same lookups as PolyLineShape.CollectData for the same columns:
        /// number (when set), spec, quantity (SL, with "_" and the members it stands for when more than one), the
        /// lengths (start bend, straight length rounded, end bend; bends only when present), the note (BZ, when set)
        /// and the spacing. A bar of no quantity adds nothing.
        /// </summary>
        public void ToTable(ArrayList a)
        {
            if (SL <= 0)
                return;
            var ht = new Hashtable();
            if (BH != "")
                ht.Add(Menu.OwB5N7S9Ch("8案"), BH);
            ht.Add(Menu.OwB5N7S9Ch("9案"), JbZj.ToString());
            int times = SameCount * Math.Max(1, SL1);
            ht.Add(Menu.OwB5N7S9Ch("10案"), SL + (times > 1 ? "_" + times : ""));
            var lengths = new List<string>();
            if (StartHook > 0)
                lengths.Add(StartHook.ToString());
            lengths.Add((RoundLength > 0 ? RoundLength : Tools.ceiling(Length, QZ)).ToString());
            if (EndHook > 0)
                lengths.Add(EndHook.ToString());
            ht.Add(Menu.OwB5N7S9Ch("32案"), lengths.ToArray());
            if (BZ != "")
                ht.Add(Menu.OwB5N7S9Ch("37案"), BZ);
            if (JbZj.jj1 > 0)
                ht.Add(Menu.OwB5N7S9Ch("38案"), (JYB.X > 0 ? Menu.OwB5N7S9Ch("40案") : Menu.OwB5N7S9Ch("41案")) + JbZj.jj1);
            a.Add(ht);
        }

        #endregion

        #region Edits of the property panel

        /// <summary>The distribution range of the bar.</summary>
        public void SetBjfw(Point3d start, Point3d end)
        {
            Bjfw_s = start;
            Bjfw_e = end;
        }

        /// <summary>Lays the bar's joints out by the settings (Jietou.ComputeJt) and writes its XData on its line.</summary>
        public void SetXData()
        {
            Jietou.ComputeJt(this);
            GetLine(true);
        }

        /// <summary>
        /// Renames an end (the start end when atStart): option 1 gives it the bend text wz (Zwz/Ywz), any other option
        /// the joint jt (LDbJT/RDbJT); the bar is saved on its line.
        /// </summary>
        public void ModifyDbName(string wz, string jt, int option, bool atStart)
        {
            if (option == 1)
                SetJieTou(wz, atStart ? LDbJT : RDbJT, atStart);
            else
                SetJieTou(atStart ? Zwz : Ywz, jt, atStart);
            GetLine(true);
        }

        /// <summary>Gives the labels the text heights (ZG, as Tools.ZiGao reads it) and saves the bar on its line.</summary>
        public void ModifyZG(string zg)
        {
            ZG = zg;
            TextStyles = null;
            GetLine(true);
        }

        #endregion

        #region The wall bars (ShuiPingJin, VerticalRibShape): the ends kept as points

        /// <summary>
        /// The start end's numbers (Zwz) as a point, as the older layouts kept an end: the angle and legs in order
        /// (a single number is one leg); setting it rewrites Zwz from its non-zero coordinates (SetEnd).
        /// </summary>
        public Point3d ZD { get => EndAsPoint(Zwz, 0); set => SetEnd(value, ZD2, LDbJT, true); }
        /// <summary>The other end's numbers (Ywz) as ZD.</summary>
        public Point3d YD { get => EndAsPoint(Ywz, 0); set => SetEnd(value, YD2, RDbJT, false); }
        /// <summary>The start end's fourth to sixth numbers, after ZD.</summary>
        public Point3d ZD2 { get => EndAsPoint(Zwz, 3); set => SetEnd(ZD, value, LDbJT, true); }
        /// <summary>The other end's fourth to sixth numbers, after YD.</summary>
        public Point3d YD2 { get => EndAsPoint(Ywz, 3); set => SetEnd(YD, value, RDbJT, false); }
        /// <summary>The start end's joint or hook (LDbJT).</summary>
        public string ZdbWg { get => LDbJT; set => LDbJT = value; }
        /// <summary>The other end's joint or hook (RDbJT).</summary>
        public string YdbWg { get => RDbJT; set => RDbJT = value; }
        /// <summary>The diameter.</summary>
        public int ZJ => JbZj.zj1;

        /// <summary>The bar's joint: the first of JieTous (a default one when there is none); setting it leaves it the only one.</summary>
        public Jietou JieTou
        {
            get => JieTous.Count > 0 ? JieTous[0] : new Jietou();
            set => JieTous = new List<Jietou> { value };
        }

        Point3d EndAsPoint(string wz, int from)
        {
            var n = (wz ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(from).Take(3).Select(EndValue).ToList();
            while (n.Count < 3)
                n.Add(0);
            return new Point3d(n[0], n[1], n[2]);
        }

        /// <summary>
        /// A horizontal bar of the wall (row 3 the inside, 2 the middle, other the outside one): its spec from the
        /// wall's row setting, the wall's number and label heights, the kind 水平金[外含] and the count over the storey
        /// height (as ShuiPingJin.UpdateSteelCount).
        /// </summary>
        public void SetQiangXData(int row, ShuiPingJin wall)
        {
            JbZj = new GangJinS(row == 3 ? wall.SpjIns : row == 2 ? wall.SpjMid : wall.SpjOut);
            BH = wall.Number;
            ZG = wall.ZG;
            SPJType = "水平金[外含]";
            if (JbZj.jj1 > 0)
                SL = (int)((wall.CengGao - (float)wall.SPJzb - 50f) / JbZj.jj1 + 2.001 - EMenu.Current.Gssr);
        }

        /// <summary>
        /// Where the bar is split at pt: at pt itself for both pieces, or, when pt lies on a joint, at the two ends
        /// of the joint's lap (the first piece reaches to its far end, the second starts at its near end).
        /// </summary>
        public Point3d[] SplitPoints(Point3d pt)
        {
            double p = PositionOf(pt);
            var positions = JointPositions();
            for (int i = 0; i < positions.Count; i++)
            {
                double half = JieTous[i].Length / 2.0;
                if (Math.Abs(positions[i] - p) <= half)
                    return new[] { B1 + Normal * (positions[i] + half - StartLength), B1 + Normal * (positions[i] - half - StartLength) };
            }
            return new[] { pt, pt };
        }

        #endregion
    }
}
