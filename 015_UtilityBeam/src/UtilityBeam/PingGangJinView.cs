/*
 * Models one bar as an entity: a polyline of GangJinPoint vertices in local coordinates, optional
 * start and end HookModel objects, and an optional ConnPointArray of joints whose Span is the
 * distance along the bar from the previous joint, or from the start. Drawing, grips, grip panels,
 * joint lookup, splitting and export each walk the points by those spans, so they agree on where
 * joints sit. Labels drawn through EditText carry a leading tag that ReceiveInput switches on to
 * apply typed edits. A point whose Bulge equals double.MaxValue is called flagged below: most
 * walks measure its segment by projection, not full length.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UtilityBeam
{
    [DefaultMember("Item")]
    public class PingGangJinView : Entity
    {
        /// <summary>
        /// Offset applied when drawing and when reporting grips. Data stays local, so methods that
        /// take a world point first subtract its X and Y. SetMovePoint changes only those two
        /// components.
        /// </summary>
        public Point3d MovePoint;
        /// <summary>
        /// Ordered bar vertices in local coordinates. Most methods index the first two or last two
        /// entries, so the bar needs at least two points. new_GetData and new_SetData add
        /// wrap-around and clamping on top of plain indexing.
        /// </summary>
        GangJinPoint[] Data;
        /// <summary>
        /// Joints in order along the bar; null and empty both count as no joints through
        /// ConnectionCount. Each entry's Length is treated as split in half around the joint point,
        /// as in the piece lengths Export writes and the clearances checked when joints are added
        /// or moved.
        /// </summary>
        internal ConnPointArray connections;
        /// <summary>
        /// Decides the colour, the hook plane normals, the joint defaults through GetBarKind and
        /// the label text; bars of type 未知 draw no joint symbols.
        /// </summary>
        internal BeamGangJinType barType;
        internal HookModel startHookModel;
        /// <summary>
        /// Packs two hook flags: bit 128 is read by SHookIsPing and bit 64 by EHookIsPing. The
        /// constructor copies hkType into it unchanged.
        /// </summary>
        byte vByte;
        internal HookModel endHookModel;
        /// <summary>
        /// Storage for Row; the label shows Row + 1 and the colour alternates on its parity.
        /// </summary>
        ushort Pailist;
        /// <summary>
        /// Only set to zero and carried through WriteFiele and ReadFiele; nothing else here reads
        /// it.
        /// </summary>
        ushort reservedValue;
        /// <summary>
        /// Holds the size through Pair, JunctionId and SectionId. A Tier of 1 changes the type
        /// label, the joint length lookup and the export description.
        /// </summary>
        internal LayerKey sizeType;
        /// <summary>
        /// Free remark text, edited by DoubleClickEdit, compared in IsSameAs and stored after the
        /// colour in the file.
        /// </summary>
        string 备注;
        /// <summary>
        /// Stroke width of the bar polyline, also used as spacing for hook ticks, joint markers and
        /// panel offsets; LineWidth keeps it between 1 and 100.
        /// </summary>
        ushort 线宽;
        /// <summary>
        /// This and the next three heights are kept between 50 and 1500 by their properties. In
        /// order they size the joint text, the size label, the segment lengths and the L= text, and
        /// the hook text.
        /// </summary>
        ushort 接头长度字高;
        ushort 数量级别直径字高;
        ushort 长度字高;
        ushort 弯钩字高;

        /// <summary>
        /// Reads a vertex with negative indices counting from the end, so -1 is the last point and
        /// -2 the one before. Anything still out of range is clamped: with five points, -7 becomes
        /// -2 and then 0, and 9 becomes 4. An empty Data still fails on the final index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal GangJinPoint new_GetData(int p)
        {
            if (p < 0) p += Data.Length;
            if (p < 0) p = 0;
            if (!(p < Data.Length)) p = Data.Length - 1;
            return Data[p];
        }
        /// <summary>
        /// Writes a vertex using the same index mapping as new_GetData, so a caller can update the
        /// last point with -1 without knowing the length.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void new_SetData(int p, GangJinPoint value)
        {
            if (p < 0) p += Data.Length;
            if (p < 0) p = 0;
            if (!(p < Data.Length)) p = Data.Length - 1;
            Data[p] = value;
        }
        /// <summary>
        /// Shows the type's description. Only the two side types get a suffix: the first bracketed
        /// text when sizeType.Tier is 1 and the second otherwise.
        /// </summary>
        [DisplayName("类型")]
        [Category("钢筋")]
        public string TypeLabel { get=>EnumHelper.GetDescription(barType)+(barType==BeamGangJinType.右腰筋||barType==BeamGangJinType.左腰筋?(sizeType.Tier==1?"（拉）":"（压）"):""); }
        /// <summary>
        /// Text form of the start hook for the property grid; the getter returns "None" when no
        /// hook is set.
        /// </summary>
        [EntityAttribute(Matching = true)]
        [DisplayName("起端部")]
        [Category("钢筋")]
        [TypeConverter(typeof(HookModelConverter))]
        public string StartHook
        {
            get => startHookModel==null?"None":startHookModel.ToString();
            set
            {
                // The hook is sized for the first piece. When the first joint carries its own
                // fitting, that fitting's size is used instead of BarSize.
                JB_ZJ size = BarSize;
                if (ConnectionCount > 0)
                    size = connections[0].ResolveFitting(size);
                startHookModel = HookModel.ParseBarShape(value, barType, size, true);
                // A null result from ParseBarShape leaves the hook cleared and no plane normal is
                // set.
                if (startHookModel != null)
                {
                    // Direction of the first segment, from point 0 to point 1, so at least two
                    // points are needed. For the top and bottom types the normal combines it with
                    // the downward vector through the % operator, with the operands in opposite
                    // order. The side types set the start flag and take plus or minus Z. Other
                    // types get no normal here.
                    Vector3d dir = (Data[1] - Data[0]).Normal();
                    Vector3d down = new Vector3d(0, 0, -1);
                    switch (barType)
                    {
                        case BeamGangJinType.上部筋: startHookModel.PlaneNormal = dir % down; break;
                        case BeamGangJinType.下部筋: startHookModel.PlaneNormal = down % dir; break;
                        case BeamGangJinType.右腰筋: SHookIsPing = true; startHookModel.PlaneNormal = Vector3d.ZAxis; break;
                        case BeamGangJinType.左腰筋: startHookModel.PlaneNormal = new Vector3d(0, 0, -1); SHookIsPing = true; break;
                    }
                }
            }
        }
        /// <summary>
        /// True when bit 128 of vByte is set; the setter clears only that bit before setting it
        /// again.
        /// </summary>
        [Browsable(false)]
        public bool SHookIsPing { get => (vByte & 128) == 128; set { vByte &= 127; if (value) vByte |= 128; } }
        /// <summary>
        /// True when bit 64 of vByte is set. When it is set, the end hook's points are added into
        /// the bar polyline instead of the hook being drawn on its own.
        /// </summary>
        [Browsable(false)]
        public bool EHookIsPing { get => (vByte & 64) == 64; set { vByte &= 128; if (value) vByte |= 64; } }
        /// <summary>
        /// End hook text for the property grid. Unlike StartHook, the setter sizes the hook with
        /// BarSize directly and clears the end flag before deriving it again. Its direction points
        /// from the last point back toward the one before, and 架立筋 shares the normal rule of 上部筋.
        /// </summary>
        [Category("钢筋")]
        [DisplayName("止端部")]
        [EntityAttribute(Matching = true)]
        [TypeConverter(typeof(HookModelConverter))]
        public string EndHook
        {
            get => endHookModel == null ?"None":endHookModel.ToString();
            set
            {
                JB_ZJ size = BarSize;
                endHookModel = HookModel.ParseBarShape(value, barType, size, false);
                EHookIsPing= false;
                if (endHookModel != null)
                {
                    Vector3d dir = (Data[Data.Length - 2] - Data.Last()).Normal();
                    Vector3d down = new Vector3d(0, 0, -1);
                    switch (barType)
                    {
                        case BeamGangJinType.架立筋:
                        case BeamGangJinType.上部筋: endHookModel.PlaneNormal = down % dir; break;
                        case BeamGangJinType.下部筋: endHookModel.PlaneNormal = dir % down; break;
                        case BeamGangJinType.右腰筋: EHookIsPing = true; endHookModel.PlaneNormal = Vector3d.ZAxis; break;
                        case BeamGangJinType.左腰筋: endHookModel.PlaneNormal = new Vector3d(0, 0, -1); EHookIsPing = true; break;
                    }
                }
            }
        }
        /// <summary>
        /// Both hook lengths come from the hook models; GetStartHookLength and GetEndHookLength
        /// decide which size each one uses.
        /// </summary>
        [Category("钢筋")]
        [EntityAttribute(Matching = true)]
        [DisplayName("起端部长度")]
        public int StartHookLen { get => GetStartHookLength(); }
        [Category("钢筋")]
        [EntityAttribute(Matching = true)]
        [DisplayName("止端部长度")]
        public int EndHookLen { get => GetEndHookLength(); }
        /// <summary>
        /// One-based display of Row.
        /// </summary>
        [Category("钢筋")]
        [DisplayName("排数")]
        public string RowLabel { get => (Row + 1)+""; }
        /// <summary>
        /// The value is cast to ushort, so the stored row is the value modulo 65536.
        /// </summary>
        [Browsable(false)]
        public int Row { get => Pailist; set => Pailist = (ushort)value; }
        /// <summary>
        /// Each instance is a single bar, so the count is fixed at 1.
        /// </summary>
        [Category("钢筋")]
        [DisplayName("钢筋数量")]
        public int BarCount { get => 1; }
        /// <summary>
        /// Polyline length from 实际长度, without the hooks.
        /// </summary>
        [Category("钢筋")]
        [DisplayName("钢筋长度")]
        public int GjLen { get => 实际长度(); }
        [Category("钢筋")]
        [DisplayName("备注")]
        [EntityAttribute(Matching = true)]
        public string Remark { get => 备注; set => 备注 = value; }
        /// <summary>
        /// Reading returns sizeType.Pair; writing splits the value into JunctionId and SectionId.
        /// </summary>
        [Browsable(false)]
        internal JB_ZJ BarSize { get => sizeType.Pair; set { sizeType.JunctionId = value.JB; sizeType.SectionId = value.ZJ; } }
        [Browsable(false)]
        internal int ConnectionCount { get => connections == null ? 0 : connections.Count; }
        /// <summary>
        /// Setting parses the text with JB_ZJ.Extract. Text that does not parse leaves the size
        /// unchanged.
        /// </summary>
        [Category("钢筋")]
        [EntityAttribute(Matching = true)]
        [DisplayName("直径级别")]
        public string DiameterText { get => BarSize.ToString(); set { var str = value; var a = JB_ZJ.Extract(ref str, false); if (a != null) BarSize = a.Value; } }
        /// <summary>
        /// Out-of-range widths are clamped rather than rejected: 0 becomes 1 and 250 becomes 100.
        /// </summary>
        [EntityAttribute(Matching = true)]
        [Category("外观")]
        [DisplayName("线宽")]
        public int LineWidth { get => 线宽; set { if (value < 1) value = 1; if (value > 100) value = 100; 线宽 = (ushort)value; } }
        /// <summary>
        /// Text heights clamp to 50..1500 in the same way; for example 20 becomes 50 and 2000
        /// becomes 1500.
        /// </summary>
        [EntityAttribute(Matching = true)]
        [Category("外观")]
        [DisplayName("接头长度字高")]
        public int JTHeight { get => 接头长度字高; set { if (value < 50) value = 50; if (value > 1500) value = 1500; 接头长度字高 = (ushort)value; } }
        [EntityAttribute(Matching = true)]
        [Category("外观")]
        [DisplayName("数量级别直径字高")]
        public int SJZHeight { get => 数量级别直径字高; set { if (value < 50) value = 50; if (value > 1500) value = 1500; 数量级别直径字高 = (ushort)value; } }
        [EntityAttribute(Matching = true)]
        [Category("外观")]
        [DisplayName("长度字高")]
        public int LengthHeight { get => 长度字高; set { if (value < 50) value = 50; if (value > 1500) value = 1500; 长度字高 = (ushort)value; } }
        [Category("外观")]
        [EntityAttribute(Matching = true)]
        [DisplayName("弯钩字高")]
        public int HookHeight { get => 弯钩字高; set { if (value < 50) value = 50; if (value > 1500) value = 1500; 弯钩字高 = (ushort)value; } }

        /// <summary>
        /// Sets display defaults but leaves Data null and connections unset. The instance needs
        /// ReadFiele or other setup before it can draw or measure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PingGangJinView()
        {
            MovePoint = new Point3d();
            Data = null;
            barType = BeamGangJinType.未知;
            vByte = 0;
            Pailist = 0;
            reservedValue = 0;
            备注 = "";
            线宽 = 15;
            接头长度字高 = 50;
            数量级别直径字高 = 150;
            长度字高 = 150;
            弯钩字高 = 70;
        }
        /// <summary>
        /// Builds a bar from points. It first resets every field to the same defaults as the
        /// parameterless constructor, then applies the arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PingGangJinView(GangJinPoint[] Data, int Pai, BeamGangJinType gjtype, LayerKey jbt, byte hkType)
        {
            MovePoint = new Point3d();
            this.Data = null;
            barType = BeamGangJinType.未知;
            vByte = 0;
            Pailist = 0;
            reservedValue = 0;
            备注 = "";
            线宽 = 15;
            接头长度字高 = 50;
            数量级别直径字高 = 150;
            长度字高 = 150;
            弯钩字高 = 70;
            // ToArray copies the array, so later changes to the caller's array do not reach this
            // bar.
            this.Data = Data.ToArray();
            this.Row = (ushort)Pai;
            this.barType = gjtype;
            this.sizeType = jbt;
            // hkType goes straight into vByte, so its bits 128 and 64 become the start and end
            // hook flags.
            this.vByte = hkType;
            this.sizeType = jbt;
            // The colour depends on barType and Row, so it is chosen only after both are set.
            ApplyColorByType();
        }
        /// <summary>
        /// Picks the display colour from the type. The top and bottom types alternate colour by row
        /// parity, and both read the same stored row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ApplyColorByType()
        {
            switch (barType)
            {
                // Even rows draw Magenta and odd rows OrangeRed, so row 0 and row 1 can be told
                // apart.
                case BeamGangJinType.上部筋: this.Color = Row % 2 == 0 ? Color.Magenta : Color.OrangeRed; break;
                case BeamGangJinType.架立筋: this.Color = Color.FromArgb(238, 121, 159); break;
                case BeamGangJinType.左腰筋:
                case BeamGangJinType.右腰筋: this.Color = Color.RoyalBlue; break;
                case BeamGangJinType.上加腋筋:
                case BeamGangJinType.下加腋筋:
                case BeamGangJinType.垂直加腋筋: this.Color = Color.Green; break;
                case BeamGangJinType.下部筋: this.Color = Pailist % 2 == 0 ? Color.FromArgb(255, 128, 192) : Color.OrangeRed; break;
                default: this.Color = VerClass.WhiteHighlight; break;
            }
        }
        /// <summary>
        /// Draws the bar shifted by MovePoint. PushMatrix and PopMatrix keep the translation from
        /// carrying over to later entities.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Geometry g)
        {
            g.PushMatrix();
            g.Translated(MovePoint);
            g.SetColor(this.Color);
            绘制钢筋本体(g);
            g.PopMatrix();
        }
        /// <summary>
        /// Draws the polyline, its length and size labels, and its hooks. Without joints the whole
        /// bar is one piece. With joints it uses up a working copy of the points one span at a
        /// time, and each cut replaces the first point, so the next span is measured from the
        /// previous joint.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 绘制钢筋本体(Geometry a)
        {
            List<Point2d> Points = Data.Select(F => F.To2d()).ToList();
            var _NochangeData = Data.ToList();
            // The no-joint path tags the size label with index -1 and passes both hook lengths.
            // DrawHooks may add points into Points before the polyline is drawn, so hook tails and
            // flagged hook points join the bar stroke.
            if (connections == null || connections.Count == 0)
            {
                绘制尺寸标签(a, BarSize.RepString, 0, 0, StartHookLen, EndHookLen, -1, _NochangeData, LengthHeight, SJZHeight, LineWidth, Color);
                DrawHooks(Points, a);
                a.DrawPolyline(Points, 线宽, false);
                return;
            }
            // Unit direction of the last ordinary segment walked; a flagged segment is measured as
            // the absolute projection on it. It starts as a zero vector, so a flagged first
            // segment measures zero.
            var preAngle = new Vector2d();
            for (int Index = 0; Index < connections.Count; Index++)
            {
                var data = new List<GangJinPoint>();
                var conn = connections[Index];
                // Remaining distance to this joint. Because cut points replace the first entry,
                // each span starts at the previous joint.
                double Leng = conn.Span;
                // The loop also stops when one point is left, so a span longer than the rest of
                // the bar ends the piece at the last vertex.
                while (Leng > 0 && _NochangeData.Count > 1)
                {
                    var P1 = _NochangeData[0];
                    var P2 = _NochangeData[1];
                    var V1 = (P2 - P1).To2d();
                    var fff = P1.Bulge == double.MaxValue;
                    var VectorLen = 0d;
                    if (fff)
                        VectorLen = Math.Abs((preAngle * V1));
                    else
                        VectorLen = V1.Length();
                    data.Add(P1);
                    // A segment within 1 unit of the remaining distance still takes the cut. With
                    // 1000 left, a 999.5 segment is cut 1000 along its direction.
                    if (VectorLen >= Leng - 1)
                    {
                        if (fff)
                        {
                            // On a flagged segment the cut is where the segment line meets the
                            // perpendicular to preAngle placed Leng along preAngle from P1. The
                            // new point keeps the flag, so the rest of that segment is still
                            // measured by projection.
                            Line2d line1 = new Line2d(P1.To2d() + preAngle * Leng, preAngle.Rotate90());
                            Line2d line2 = new Line2d(P1.To2d(), P2.To2d());
                            var point = new GangJinPoint(line1.IntersectPoint(line2), 0, double.MaxValue);
                            data.Add(point);
                            _NochangeData[0] = point;
                        }
                        else
                        {
                            // An ordinary cut lies Leng along the segment from P1, with Bulge 0.
                            var p = new GangJinPoint(P1.To2d() + V1.Normal() * Leng, 0, 0);
                            data.Add(p);
                            _NochangeData[0] = p;
                        }
                        // After a cut, Leng is set to zero and then reduced by VectorLen below,
                        // which ends the loop.
                        Leng = 0;
                    }
                    else
                        _NochangeData.RemoveAt(0);
                    // Flagged segments never update preAngle, so later measurements keep the
                    // direction of the last ordinary segment.
                    if (!fff)
                        preAngle = V1.Normal();
                    Leng -= VectorLen;
                }
                var cc = data.Select(F => F.To2d()).ToList();
                // Each piece's label adds half of the previous joint's length at its start and
                // half of this joint's length at its end; joints of 600 and 400 add 300 and 200.
                // Only the first piece gets the start hook, and Index tags the label with the
                // joint number for size and length edits.
                绘制尺寸标签(a, conn.ResolveFitting(BarSize).RepString, (Index == 0 ? 0 : connections[Index - 1].Length / 2), conn.Length / 2, Index == 0 ? StartHookLen : 0, 0, Index, data, LengthHeight, SJZHeight, LineWidth, Color);
                // Drawing the start hook may add points to cc before cc is drawn, as DrawHooks
                // does in the no-joint case.
                if (Index == 0)
                    绘制弯钩角度Start(cc, a);
                a.DrawPolyline(cc, 线宽, false);
                // Points left after the last joint form a trailing piece. It is drawn with the
                // base size, tagged -1 and given the end hook, and it is skipped when the last
                // span reaches the end of the bar.
                if (Index == connections.Count - 1 && _NochangeData.Count > 1)
                {
                    var ccb = _NochangeData.Select(F => F.To2d()).ToList();
                    绘制尺寸标签(a, BarSize.RepString, conn.Length / 2, 0, 0, EndHookLen, -1, _NochangeData, LengthHeight, SJZHeight, LineWidth, Color);
                    绘制弯钩角度End(ccb, a);
                    a.DrawPolyline(ccb, 线宽, false);
                }
            }
            // Joint markers are drawn after all pieces, so they sit on top.
            绘制接头符号(a);
        }
        /// <summary>
        /// For each joint, draws a wide marker along the bar centred on the joint point, then the
        /// joint length, the piece length and the joint type as text. Each joint restarts from a
        /// fresh copy of the points and walks its cumulative distance minus its required length,
        /// then extends twice the required length. The marker therefore covers the required length
        /// on each side of the joint.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 绘制接头符号(Geometry a)
        {
            if (connections == null)
                return;
            // Bars of type 未知 draw no joint markers.
            if (barType == BeamGangJinType.未知)
                return;
            double len = 0;
            for (int i = 0; i < connections.Count; i++)
            {
                var item = connections[i];
                // Start of the marker: the cumulative distance to this joint minus the required
                // length. A negative value becomes 1, so the marker starts at the bar start; a
                // first span of 300 with a required length of 400 gives -100 and then 1.
                var Leng = len + item.Span - item.GetRequiredLength();
                if (Leng < 0) Leng = 1;
                var _NochangeData = Data.ToList();
                var tempType1s = new List<GangJinPoint>();
                while (Leng > 0 && _NochangeData.Count > 1)
                {
                    var P1 = _NochangeData[0];
                    var P2 = _NochangeData[1];
                    var V1 = (P2 - P1).To2d();
                    // Uses the same 1-unit tolerance as the drawing walk, but flagged segments
                    // passed over here are counted at full segment length.
                    if (V1.Length() >= Leng - 1)
                    {
                        tempType1s.Add(P1);
                        V1 = V1.Normal();
                        var vP1 = new GangJinPoint(P1.To2d() + V1 * Leng, 0, 0);
                        // On a flagged segment the marker start is moved onto the segment line
                        // along the perpendicular, as in the drawing walk.
                        if (P1.Bulge == double.MaxValue)
                        {
                            Line2d line1 = new Line2d(vP1.To2d(), V1.Rotate90());
                            Line2d line2 = new Line2d(P1.To2d(), P2.To2d());
                            vP1 = new GangJinPoint(line1.IntersectPoint(line2), 0, double.MaxValue);
                        }
                        _NochangeData[0] = vP1;
                        tempType1s.Add(vP1);

                        var points = new List<Point2d>();
                        // The marker spans twice the required length from its start and may cross
                        // several segments.
                        double vlen = item.GetRequiredLength() * 2;
                        while (vlen > 0)
                        {
                            points.Add(_NochangeData[0].To2d());
                            P1 = _NochangeData[0];
                            P2 = _NochangeData[1];
                            var vV = (P2 - P1).To2d();
                            // When the current segment is longer than what remains, the marker
                            // ends inside it and the loop stops; otherwise the whole segment is
                            // used up.
                            if (vV.Length() > vlen)
                            {
                                var vP2 = P1.To2d() + vV.Normal() * vlen;
                                if (P1.Bulge == double.MaxValue)
                                {
                                    Line2d line1 = new Line2d(vP2, V1.Rotate90());
                                    Line2d line2 = new Line2d(P1.To2d(), P2.To2d());
                                    vP2 = line1.IntersectPoint(line2);
                                }
                                points.Add(vP2);
                                break;
                            }
                            else
                            {
                                _NochangeData.RemoveAt(0);
                                // Reaching the last vertex ends the marker at the bar end even if
                                // some length remains.
                                if (_NochangeData.Count == 1)
                                {
                                    points.Add(P2.To2d());
                                    break;
                                }
                                vlen -= vV.Length();
                                if (P1.Bulge != double.MaxValue)
                                    V1 = V1.Normal();
                            }
                        }
                        a.SetColor(VerClass.CyanLine);
                        a.DrawPolyline(points, 线宽 + 6, false);
                        a.SetColor(VerClass.DarkGrayLine);
                        // Text is anchored on the middle segment of the marker: with two or three
                        // points that is the first segment, with four it is the second. The anchor
                        // is that segment's midpoint moved back along it by half of 线宽 + 20, which
                        // is 17.5 for the default width of 15.
                        int i1 = (points.Count - 2) / 2;
                        var vp1 = points[i1];
                        var vp2 = points[i1 + 1];
                        var smp = (vp1.Mid(vp2) - (vp2 - vp1).Normal() * (线宽 + 20) * 0.5).To3d();
                        int id = 10;
                        // For these three joint types, tag 3 is not emitted. A zero length draws
                        // no length text and passes 9 instead of 10 to the type text.
                        if (item.GetJointType() == BeamJieTouEnum.套筒 || item.GetJointType() == BeamJieTouEnum.反丝套筒 || item.GetJointType() == BeamJieTouEnum.对焊)
                        {
                            if (item.Length == 0)
                                id = 9;
                            else
                                a.DrawString(item.Length.ToString(), smp, 接头长度字高, V1.Angle(), VerClass.EffectiveScale(), 8);
                        }
                        else
                        {
                            // Tag 3 lets ReceiveInput set this joint's Length from the typed text.
                            a.EditText(new object[] { 3, i, item.Length });
                            a.DrawString(item.Length.ToString(), smp, 接头长度字高, V1.Angle(), VerClass.EffectiveScale(), 8);
                        }
                        a.SetColor(Color);
                        // The piece length is shown as L = Span + half of this joint's length +
                        // half of the previous joint's length + the start hook on the first piece
                        // + the value from 弯折扣减计算. A span of 5000 between joints of 600 and 400
                        // gives 5000 + 500, plus that value.
                        int vvp = item.Length;
                        if (i > 0)
                            vvp += connections[i - 1].Length;
                        vvp /= 2;
                        if (i == 0)
                            vvp += GetStartHookLength();
                        var cc = 弯折扣减计算(tempType1s, item.ResolveFitting(BarSize).ZJ);
                        // Tag 5 records the span, the joint index, the added half-length and hook
                        // term, and the bend value, so ReceiveInput can turn a typed total back
                        // into a span.
                        a.EditText(new object[] { 5, item.Span, i, vvp, cc });
                        a.DrawString("L=" + (item.Span + vvp + cc) + StringResources.StringTable.GetString2(51010), smp - (V1.Rotate90() * 接头长度字高).To3d(), 长度字高, V1.Angle(), VerClass.EffectiveScale(), 9);
                        string itemJiaTou = EnumHelper.GetDescription(item.GetJointType());
                        // Tag 4 lets the joint type be typed again.
                        a.EditText(new object[] { 4, i, itemJiaTou });
                        a.DrawString(itemJiaTou, smp, 接头长度字高, V1.Angle(), VerClass.EffectiveScale(), id);
                        // Only one marker is drawn per joint; the next joint starts over from the
                        // bar start.
                        break;
                    }
                    else
                    {
                        tempType1s.Add(_NochangeData[0]);
                        _NochangeData.RemoveAt(0);
                        Leng -= V1.Length();
                    }
                }
                // Adds up the spans so each joint's distance is measured from the bar start.
                len += item.Span;
            }
        }
        /// <summary>
        /// Sums HMStruct.ComputeKoujian over each interior vertex of points. It passes the angle
        /// between the two adjoining segments in whole degrees, the size as an int, and 10. A list
        /// with fewer than three points has no interior vertex and returns 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        int 弯折扣减计算(List<GangJinPoint> points, ZJ a)
        {
            if (points.Count < 3)
                return 0;
            var v = 0;
            for (int i = 1; i < points.Count - 1; i++)
            {
                var V1 = (points[i - 1].To2d() - points[i].To2d()).Normal();
                var V2 = (points[i].To2d() - points[i + 1].To2d()).Normal();
                v += HMStruct.ComputeKoujian((short)StaticDebugClass.ToDegrees(V1.Angle(V2)), (int)a, 10);
            }
            return v;
        }
        /// <summary>
        /// Static helper that draws a rounded length for each ordinary segment and the size text
        /// beside the longest one. A flagged segment gets no label of its own; its projection on
        /// the neighbouring ordinary segment is added to that segment. startCC and endCC are added
        /// at the piece ends, and an end that carries a hook gets an extra label with the length
        /// plus the hook.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void 绘制尺寸标签(Geometry a, string GJbiaoqian, int startCC, int endCC, int StartHook, int EndHook, int Index, List<GangJinPoint> Points,
            int LengthHeight, int SJZHeight, int LineWidth, Color drawcolor)
        {
            Point3d maxLenStartPoint = new Point3d();
            double maxLen = double.MinValue;
            double maxLenAngle = 0;
            double tempLen = 0;
            for (int i = 0; i < Points.Count - 1; i++)
            {
                var P1 = Points[i];
                if (P1.Bulge == double.MaxValue)
                    continue;
                var P2 = Points[i + 1];
                Vector2d V1 = (P2 - P1).To2d();
                tempLen += V1.Length();
                V1 = V1.Normal();
                bool isStart = false;
                bool isEnd = false;
                // When the next point is flagged, the following segment's projection on this
                // direction joins this segment's length. If that segment ends the list, this
                // segment also counts as the end.
                if (i + 2 < Points.Count && Points[i + 1].Bulge == double.MaxValue)
                {
                    tempLen += V1 * (Points[i + 2] - P2).To2d();
                    if (i + 2 == Points.Count - 1)
                    {
                        tempLen += endCC;
                        isEnd = true;
                    }
                }
                // A flagged first point merges its segment into the second one, which then counts
                // as the start.
                if (i == 1 && Points[0].Bulge == double.MaxValue)
                {
                    tempLen += V1 * (P1 - Points[0]).To2d();
                    tempLen += startCC;
                    isStart = true;
                }
                if (i == 0)
                {
                    tempLen += startCC;
                    isStart = true;
                }
                // The last segment receives endCC.
                if (i + 1 == Points.Count - 1)
                {
                    tempLen += endCC;
                    isEnd = true;
                }
                var endan = V1.Angle();
                var midP = P2.To2d().Mid(P1.To2d());
                // Length texts sit 40 to one side of the segment midpoint. The size text is placed
                // 50 to the opposite side of the longest segment.
                var temppoint1 = (midP + V1.Rotate90() * 40).To3d();
                // The longest segment is judged on its length including the start and end
                // additions; on a tie the earlier segment wins.
                if (tempLen > maxLen)
                {
                    maxLen = tempLen;
                    maxLenStartPoint = (midP - V1.Rotate90() * 50).To3d();
                    maxLenAngle = endan;
                }
                var id = 1;
                var intmaxlen = BeamSettings.GeometryHelpers.RoundToTenth(tempLen);
                // With hooks, the combined value is shown in brackets when both ends fall in this
                // segment, with an S= prefix for the start only and E= for the end only. The first
                // of several segments, 3000 long with startCC 200 and a start hook of 150, shows
                // 3200 and S=3350. Both labels carry tag 1 with the piece index and the segment
                // midpoint.
                if (isStart && isEnd && (StartHook > 0 || EndHook > 0))
                {
                    var tpLem = intmaxlen + StartHook + EndHook;
                    a.EditText(new object[] { 1, Index, tpLem, midP });
                    a.DrawString(string.Format("({0})", tpLem), temppoint1, LengthHeight, endan, VerClass.EffectiveScale(), 0);
                    id = 2;
                }
                else if (isStart && StartHook > 0)
                {
                    var tpLem = intmaxlen + StartHook;
                    a.EditText(new object[] { 1, Index, tpLem, midP });
                    a.DrawString(string.Format("S={0}", tpLem), temppoint1, LengthHeight, endan, VerClass.EffectiveScale(), 0);
                    id = 2;
                }
                else if (isEnd && EndHook > 0)
                {
                    var tpLem = intmaxlen + EndHook;
                    a.EditText(new object[] { 1, Index, tpLem, midP });
                    a.DrawString(string.Format("E={0}", tpLem), temppoint1, LengthHeight, endan, VerClass.EffectiveScale(), 0);
                    id = 2;
                }
                // The plain length is always drawn, passing 2 instead of 1 as the last argument
                // when a hook label was drawn.
                a.EditText(new object[] { 1, Index, intmaxlen, midP });
                a.DrawString(intmaxlen.ToString(), temppoint1, LengthHeight, endan, VerClass.EffectiveScale(), id);
                tempLen = 0;
            }
            // The size text is drawn in the bar's colour and tagged 0, so typing over it changes
            // the size.
            a.SetColor(drawcolor);
            a.EditText(new object[] { 0, Index, GJbiaoqian });
            a.DrawString(GJbiaoqian, maxLenStartPoint, SJZHeight, maxLenAngle, VerClass.EffectiveScale(), 9);
        }
        /// <summary>
        /// Applies a typed size. With isALL, every joint's fitting flag is cleared and the base
        /// size replaced, so all pieces take the new size. Index -1, used by the whole-bar and
        /// trailing labels, first pins joints without a fitting to the old base size, so only the
        /// piece after the last joint, or the whole bar without joints, changes. Any other index
        /// sets only that joint's fitting, with the flag cleared when it matches the base size.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 检验弯角(int Index, JB_ZJ jB_ZJ, bool isALL)
        {
            if (isALL)
            {
                for (int i = 0; i < ConnectionCount; i++)
                {
                    ConnPoint item1 = connections[i];
                    item1.SetHasFitting(false);
                    connections[i] = item1;
                }
                BarSize = jB_ZJ;
                return;
            }
            if (Index == -1)
            {
                for (int i = 0; i < ConnectionCount; i++)
                {
                    ConnPoint item1 = connections[i];
                    if (item1.HasFitting())
                        continue;
                    item1.SetHasFitting(true);
                    item1.Fitting = BarSize;
                    connections[i] = item1;
                }
                BarSize = jB_ZJ;
                return;
            }
            var item = connections[Index];
            item.Fitting = jB_ZJ;
            item.SetHasFitting(jB_ZJ != BarSize);
            connections[Index] = item;
        }
        /// <summary>
        /// Applies text typed over a tagged label. data[0] is the tag set by EditText, and the
        /// remaining entries are whatever that label recorded. Returns false when the text is
        /// rejected or changes nothing, and true otherwise, including for tags that have no case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool ReceiveInput(string txt, object data)
        {
            var Data1 = data as object[];
            switch ((int)Data1[0])
            {
                // Tag 0 is a size label. The text goes through JB.Replace and JB_ZJ.Extract, and
                // if the remaining text contains 所有, the size applies to every piece.
                case 0:
                    {
                        txt = JB.Replace(txt, true);
                        var a = JB_ZJ.Extract(ref txt, true);
                        if (a == null)
                            return false;
                        // TrimStart with an empty array trims leading white space.
                        txt = txt.ToUpper().TrimStart(new char[0]);
                        检验弯角((int)Data1[1], a.Value, txt.Contains("所有"));
                    }
                    break;
                // Tag 1 is a length label carrying the piece index, the shown value and the
                // segment midpoint. The difference between the typed and shown values is applied,
                // and an unchanged value is rejected.
                case 1:
                    {
                        var a = BeamSettings.GeometryHelpers.ParseFirstInt(txt);
                        if (a == (int)Data1[2])
                            return false;
                        var index = (int)Data1[1];
                        // Index -1 marks labels from the whole bar or the trailing piece. There
                        // the segment under the midpoint is lengthened by moving the later points.
                        if (index == -1)
                        {
                            if (调整段长度((Point2d)Data1[3], a - (int)Data1[2]) == false)
                                return false;
                        }
                        else
                        {
                            // Otherwise the joint that ends that piece moves: a span of 4000 shown
                            // as 4200 and retyped as 4500 becomes 4300. A negative result is
                            // rejected.
                            var ConnPoint = connections[index];
                            var LengthPoint = (int)ConnPoint.Span - (int)Data1[2] + a;
                            if (LengthPoint < 0)
                                return false;
                            ConnPoint.Span = (uint)LengthPoint;
                            connections[index] = ConnPoint;
                        }
                        // Length changes can push joints past the end of the bar, so joints are
                        // pruned afterwards.
                        修正接头();
                        break;
                    }
                // Tag 2 edits one segment of a hook: data[2] selects the start (-1) or the end
                // (1), data[1] selects the segment, and "None" removes that hook.
                case 2:
                    {
                        switch ((int)Data1[2])
                        {
                            case -1:
                                if (txt == "None")
                                    startHookModel = null;
                                else
                                    startHookModel.TryUpdateSegment(txt, (int)Data1[1]);
                                break;
                            case 1:
                                if (txt == "None")
                                    endHookModel = null;
                                else
                                    endHookModel.TryUpdateSegment(txt, (int)Data1[1]);
                                break;
                        }
                    }
                    break;
                // Tag 3 sets a joint's Length. Negative values are rejected, and the value is cast
                // to ushort.
                case 3:
                    {
                        var index = (int)Data1[1];
                        var ConnPoint = connections[index];
                        var a = BeamSettings.GeometryHelpers.ParseFirstInt(txt);
                        if (a < 0)
                            return false;
                        ConnPoint.Length = (ushort)a;
                        connections[index] = ConnPoint;
                    }
                    break;
                // Tag 4 sets a joint's type. Text that parses to 无 is rejected.
                case 4:
                    {
                        var jieType = ConnPoint.ParseJointType(txt);
                        if (jieType == BeamJieTouEnum.无)
                            return false;
                        var index = (int)Data1[1];
                        var conn = connections[index];
                        conn.SetJointType(jieType);
                        connections[index] = conn;
                    }
                    break;
                // Tag 5 is a piece total. data[3] holds the half-length and hook term and data[4]
                // the bend value. The new span is the typed total minus the bend value minus that
                // term, so 5600 with terms 500 and 0 gives a span of 5100. Results that would
                // leave a span under 50 are rejected.
                case 5:
                    {
                        var a = BeamSettings.GeometryHelpers.ParseFirstInt(txt) - (int)Data1[4];
                        if (a == (int)Data1[2] || a < (int)Data1[3] + 50)
                            return false;
                        var index = (int)Data1[2];
                        var ConnPoint = connections[index];
                        ConnPoint.Span = (uint)(a - (int)Data1[3]);
                        connections[index] = ConnPoint;
                        修正接头();
                    }
                    break;
            }
            return true;
        }
        /// <summary>
        /// Changes the length of the segment at point by value and moves every later vertex along
        /// that segment's direction. Only ordinary segments are searched, with a tolerance of 2,
        /// and false is returned when none contains the point. If the new length would fall below
        /// 30 in absolute value, the segment's end vertex is removed, together with the vertex
        /// after it when that end is flagged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool 调整段长度(Point2d point, int value)
        {
            var preIndex = -1;
            for (int i = 0; i < Data.Length - 1; i++)
            {
                var P1 = Data[i];
                if (P1.Bulge == double.MaxValue)
                    continue;
                var P2 = Data[i + 1];
                var line = new SegmentLine2d(P1.To2d(), P2.To2d());
                if (StaticDebugClass.IsWithinSegmentBounds(line, point, 2))
                {
                    preIndex = i;
                    break;
                }
            }
            if (preIndex == -1)
                return false;
            var cc = (new_GetData(preIndex + 1) - new_GetData(preIndex)).To2d();
            if (Math.Abs(cc.Length() + value) < 30)
            {
                if (new_GetData(preIndex + 1).Bulge == double.MaxValue)
                    Overt.ArrayRemoveAt(ref Data, preIndex + 1);
                Overt.ArrayRemoveAt(ref Data, preIndex + 1);
            }
            // Shift vector: for a 1000-long segment along X, a value of 200 moves every later
            // point by 200 in X, rounded by RoundToTenth.
            cc = cc.Normal() * value;
            for (int i = preIndex + 1; i < Data.Length; i++)
            {
                var item = new_GetData(i); 
                item.X += BeamSettings.GeometryHelpers.RoundToTenth(cc.X);
                item.Y += BeamSettings.GeometryHelpers.RoundToTenth(cc.Y);
                new_SetData(i, item);
            }
            return true;
        }
        /// <summary>
        /// Reports one OffsetGrip at each bar end, with direction -1 for the start and +1 for the
        /// end, and one PingGangJinJTGrip per joint at its cut point. Grip positions add
        /// MovePoint's X and Y. Each joint grip stores its index, the cut point and the cumulative
        /// distance to the joint, which 接头夹点修改 uses as the starting distance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetGripPoints(List<Grip> grips)
        {
            var offset = new Vector3d(MovePoint.X, MovePoint.Y, 0);
            grips.Add(new BeamGrips.OffsetGrip(new_GetData(0).To3d() + offset, -1));
            grips.Add(new BeamGrips.OffsetGrip(new_GetData(-1).To3d() + offset, +1));
            if (ConnectionCount == 0)
                return;
            var len = 0;
            for (int i = 0; i < ConnectionCount; i++)
            {
                var conn = connections[i];
                // Unlike the drawing walk, each joint starts from a fresh copy with the cumulative
                // distance, and flagged segments passed over count at full length.
                double Leng = len + conn.Span;
                var data = Data.ToList();
                while (Leng > 0 && data.Count > 1)
                {
                    var P1 = data[0];
                    var P2 = data[1];
                    var v = (P2 - P1).To2d();
                    if (v.Length() >= Leng - 1)
                    {
                        v = v.Normal();
                        var p = new GangJinPoint(P1.To2d() + v * Leng, 0, 0);
                        if (P1.Bulge == double.MaxValue)
                        {
                            Line2d line1 = new Line2d(p.To2d(), v.Rotate90());
                            Line2d line2 = new Line2d(P1.To2d(), P2.To2d());
                            p = new GangJinPoint(line1.IntersectPoint(line2), 0, double.MaxValue);
                        }
                        data[0] = p;
                        grips.Add(new PingGangJinJTGrip(p.To3d() + offset, new object[] { i, p, len + (int)conn.Span }));
                        break;
                    }
                    else
                    {
                        data.RemoveAt(0);
                        Leng -= v.Length();
                    }
                }
                len += (int)conn.Span;
            }
        }
        /// <summary>
        /// Moves the bar start to the dragged point. It takes the first segment whose LatelyPoint
        /// result lies on it within 2. For the first segment it also accepts a point behind its
        /// start, so the bar can be extended backwards. Earlier vertices are removed and the new
        /// first point is stored rounded; if no segment matches, nothing changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 起始部夹点修改(Point2d point1)
        {
            int preIndex = -1;
            for (int i = 0; i < Data.Length - 1; i++)
            {
                var P1 = Data[i];
                var P2 = Data[i + 1];
                var line = new SegmentLine2d(P1.To2d(), P2.To2d());
                var p = line.LatelyPoint(point1);
                if (StaticDebugClass.IsWithinSegmentBounds(line, p, 2))
                {
                    preIndex = i;
                    point1 = p;
                    break;
                }
                if (i == 0)
                {
                    var V1 = line.Vector().Normal();
                    if ((p - line.StartPoint) * V1 < 0)
                    {
                        preIndex = i;
                        point1 = p;
                        break;
                    }
                }
            }
            // Removes preIndex leading vertices, so the matched segment becomes the first one.
            while (preIndex > 0)
            {
                Overt.ArrayRemoveAt(ref Data, 0);
                preIndex--;
            }
            if (preIndex != -1)
            {
                var P1 = Data[0];
                P1.X = BeamSettings.GeometryHelpers.RoundToTenth(point1.X);
                P1.Y = BeamSettings.GeometryHelpers.RoundToTenth(point1.Y);
                Data[0]=P1;
            }
        }
        /// <summary>
        /// Mirror of the start case, working from the end. It searches from the last segment
        /// backwards and also accepts a point beyond the last segment's end. Every vertex after the
        /// matched segment is removed, and the rounded point becomes the last vertex.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 止端部夹点修改(Point2d point1)
        {
            int preIndex = -1;
            for (int i = Data.Length - 1; i > 0; i--)
            {
                var P1 = Data[i - 1];
                var P2 = Data[i];
                var line = new SegmentLine2d(P1.To2d(), P2.To2d());
                var p = line.LatelyPoint(point1);
                if (StaticDebugClass.IsWithinSegmentBounds(line, p, 2))
                {
                    preIndex = i;
                    point1 = p;
                    break;
                }
                if (i == Data.Length - 1)
                {
                    var V1 = line.Vector().Normal();
                    if ((p - line.StartPoint) * V1 > (line.Length()))
                    {
                        preIndex = i;
                        point1 = p;
                        break;
                    }
                }
            }
            while (preIndex != -1 && Data.Length - 1 > preIndex)
            {
                Overt.ArrayRemoveAt(ref Data, Data.Length - 1);
            }
            if (preIndex != -1)
            {
                var P1 = new_GetData(-1);
                P1.X = BeamSettings.GeometryHelpers.RoundToTenth(point1.X);
                P1.Y = BeamSettings.GeometryHelpers.RoundToTenth(point1.Y);
                new_SetData(-1, P1);
            }
        }
        /// <summary>
        /// Moves joint index to the dragged point. index2 is the cumulative distance stored in the
        /// grip. The walk measures the new cumulative distance to the dragged point; the difference
        /// changes this joint's span, and the next joint's span absorbs it so later joints keep
        /// their places. The joint is deleted, with its span merged into the next, when the point
        /// is off the bar, too close to either end, or too close to a neighbouring joint.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 接头夹点修改(int index, int index2, Point2d point2)
        {
            var item1 = connections[index];
            var b = index < connections.Count - 1;
            var item2 = b ? connections[index + 1] : new ConnPoint();
            var len = 0;
            var isfinsh = false;
            var found = false;
            for (int i = 0; i < Data.Length - 1; i++)
            {
                var P1 = Data[i];
                var P2 = Data[i + 1];
                var line = new SegmentLine2d(P1.To2d(), P2.To2d());
                var p = line.LatelyPoint(point2);
                if (StaticDebugClass.IsWithinSegmentBounds(line, p, 2))
                {
                    var abv = p - P1.To2d();
                    // On a flagged segment only the projection counts. For the first segment the
                    // direction is taken from the following segment.
                    if (P1.Bulge == double.MaxValue)
                    {
                        Vector2d d = line.Vector().Normal();
                        if (i == 0)
                            d = (P2 - new_GetData(i + 2)).To2d().Normal();
                        len += BeamSettings.GeometryHelpers.RoundToTenth(Math.Abs(abv * d));
                    }
                    else
                        len += BeamSettings.GeometryHelpers.RoundToTenth(abv.Length());
                    if (i == 0)
                    {
                        var V1 = line.Vector().Normal();
                        // On the first segment the joint is dropped when its start half would
                        // reach past the bar start. The margin is 1 unit when a start hook exists
                        // and 50 without one.
                        double startGap = (p - line.StartPoint) * V1 - item1.Length / 2 - (GetStartHookLength() > 0 ? 1 : 50);
                        if (startGap <= 0)
                            isfinsh = true;
                    }
                    // The same check runs against the bar end on the last segment, using the end
                    // hook.
                    if (i == Data.Length - 2)
                    {
                        var V1 = line.Vector().Normal();
                        double along = (p - line.StartPoint) * V1;
                        if (along >= line.Length() - item1.Length / 2 - (GetEndHookLength() > 0 ? 1 : 50))
                            isfinsh = true;
                    }
                    found = true;
                    break;
                }
                len += BeamSettings.GeometryHelpers.RoundToTenth(line.Length());
            }
            if (!found)
                isfinsh = true;
            if (isfinsh)
            {
                if (b)
                {
                    item2.Span += item1.Span;
                    connections[index + 1] = item2;
                }
                connections.RemoveAt(index);
            }
            else
            {
                // len becomes the signed move along the bar and len2 the new span.
                len -= index2;
                var len2 = (int)item1.Span + len;
                var item3 = index > 0 ? connections[index - 1] : new ConnPoint();
                // Required clearance is half of this joint plus half of the neighbour it moves
                // toward, plus 50; joints of 400 and 600 give 550. Moving forward uses the next
                // joint and moving backward the previous one, or a new ConnPoint when there is
                // none.
                var gf = (item1.Length + (len > 0 ? item2.Length : item3.Length)) / 2 + 50;
                if (len2 - gf <= 0)
                {
                    if (b)
                    {
                        item2.Span += item1.Span;
                        connections[index + 1] = item2;
                    }
                    connections.RemoveAt(index);
                }
                else if (index < connections.Count - 1 && !(len < item2.Span - gf))
                {
                    item2.Span += item1.Span;
                    connections[index + 1] = item2;
                    connections.RemoveAt(index);
                }
                else
                {
                    // A span of 3000 moved forward by 200, with a next span of 4000, becomes 3200
                    // and the next becomes 3800.
                    item1.Span = (uint)len2;
                    connections[index] = item1;
                    if (b)
                    {
                        item2.Span = (uint)(item2.Span - len);
                        connections[index + 1] = item2;
                    }
                }
            }
        }
        /// <summary>
        /// Applies a grip drag. The grip position plus offset minus MovePoint gives the target in
        /// local coordinates. End grips also record the X offset rounded by Setup.RoundToStep, trim
        /// or extend the bar, and prune joints unless the bar is now shorter than 50. Joint grips
        /// move that joint.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            var p = g.Point + offset - new Vector3d(MovePoint.X, MovePoint.Y, 0);
            if (g is BeamGrips.OffsetGrip)
            {
                var g_NChange = (BeamGrips.OffsetGrip)g;
                g_NChange.Offset = BeamSettings.GeometryHelpers.Setup.RoundToStep(offset.X);
                if (g_NChange.Direction == -1)
                    起始部夹点修改(p.To2d());
                else
                    止端部夹点修改(p.To2d());
                if (实际长度() < 50)
                    return;
                修正接头();
            }
            else if (g is PingGangJinJTGrip)
            {
                var g_NChange = (PingGangJinJTGrip)g;
                var data = (object[])g_NChange.Data;
                var index = (int)data[0];
                接头夹点修改(index, (int)data[2], p.To2d());
            }
        }
        /// <summary>
        /// Adds one SymbolPickerPanel per joint, carrying the joint index. Each panel sits at the
        /// joint's cut point, pushed sideways by 线宽 + 50 and shifted by MovePoint. It uses the same
        /// walk as GetGripPoints.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetGripPanels(List<GripPanel> panels)
        {
            if (ConnectionCount == 0)
                return;

            var len = 0;
            for (int i = 0; i < connections.Count; i++)
            {
                var item = connections[i];
                double Leng = len + item.Span;
                var data = Data.ToList();
                while (Leng > 0 && data.Count > 1)
                {
                    var P1 = data[0];
                    var P2 = data[1];
                    var V1 = (P2 - P1).To2d();
                    var ftf = V1.Normal().Rotate90() * (线宽 + 50);
                    if (V1.Length() >= Leng - 1)
                    {
                        V1 = V1.Normal();
                        var p = new GangJinPoint(P1.To2d() + V1 * Leng, 0, 0);
                        if (P1.Bulge == double.MaxValue)
                        {
                            Line2d line1 = new Line2d(p.To2d(), V1.Rotate90());
                            Line2d line2 = new Line2d(P1.To2d(), P2.To2d());
                            p = new GangJinPoint(line1.IntersectPoint(line2), 0, double.MaxValue);
                        }
                        data[0] = p;
                        panels.Add(new BeamGripPanels.SymbolPickerPanel(new Point2d(p.X + MovePoint.X + ftf.X, p.Y + MovePoint.Y + ftf.Y), i));
                        break;
                    }
                    else
                    {
                        data.RemoveAt(0);
                        Leng -= V1.Length();
                    }
                }
                len += (int)item.Span;
            }
        }
        /// <summary>
        /// Opens NoteDialog on the remark and stores the edited text only when the dialog returns
        /// OK. The active form's TopMost is cleared before the dialog is shown, and the method
        /// returns false in every case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool DoubleClickEdit(DoubleClickEntity e)
        {
            var Editor = new NoteDialog(备注);
            if (VerClass.ActiveForm != null)
                VerClass.ActiveForm.TopMost = false;
            if (Editor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                备注 = Editor.BText;
            }
            return false;
        }
        /// <summary>
        /// Writes a version byte of 1, the fixed fields, then a byte of presence bits: 1 for the
        /// start hook, 2 for the end hook, 4 for a non-empty joint list and 8 for non-empty points.
        /// The blocks follow in that bit order, then the colour and the remark. ReadFiele reads the
        /// same sequence, so any change must be made on both sides.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteFiele(SnowFile f)
        {
            f.WriteByte(1);
            f.WritePoint3d(MovePoint);
            f.WriteByte((byte)barType);
            f.WriteByte(vByte);
            f.WriteUInt16(Pailist);
            f.WriteUInt16(线宽);
            f.WriteUInt16(接头长度字高);
            f.WriteUInt16(数量级别直径字高);
            f.WriteUInt16(长度字高);
            f.WriteUInt16(弯钩字高);
            f.WriteObject(sizeType);
            f.WriteUInt16(reservedValue);
            byte cc = 0;
            if (startHookModel != null) cc |= 1;
            if (endHookModel != null) cc |= 2;
            if (connections != null && connections.Count > 0) cc |= 4;
            if (Data != null && Data.Length > 0) cc |= 8;
            f.WriteByte(cc);
            if ((cc & 1) == 1)
                startHookModel.WriteFile(f);
            if ((cc & 2) == 2)
                endHookModel.WriteFile(f);
            if ((cc & 4) == 4)
                f.WriteObject(connections);
            if ((cc & 8) == 8)
                GangJinPoint.WriteList(f, Data);
            f.WriteColor(Color);
            f.WriteText(备注, VerClass.TextEncoding);
        }
        /// <summary>
        /// Points whose flag bit is clear are not read and keep their current values.
        /// ApplyColorByType runs for the type, but the stored colour read right after replaces it.
        /// A remark is present only from version 1 on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ReadFiele(SnowFile f)
        {
            var v = f.ReadByte();
            this.MovePoint = f.ReadPoint3d();
            this.barType = (BeamGangJinType)f.ReadByte();
            this.vByte = f.ReadByte();
            Pailist = f.ReadUInt16();
            线宽 = f.ReadUInt16();
            接头长度字高 = f.ReadUInt16();
            数量级别直径字高 = f.ReadUInt16();
            长度字高 = f.ReadUInt16();
            弯钩字高 = f.ReadUInt16();
            // Read as an object, matching the WriteObject call on the writing side.
            this.sizeType = f.ReadObject<LayerKey>();
            reservedValue = f.ReadUInt16();
            var cc = f.ReadByte();
            // An absent hook or joint block clears its field: undo reads a snapshot back into the live bar.
            startHookModel = (cc & 1) == 1 ? HookModel.ReadFile(f) : null;
            endHookModel = (cc & 2) == 2 ? HookModel.ReadFile(f) : null;
            // An empty joint array is written as absent and comes back as null; ConnectionCount
            // treats both as zero.
            connections = (cc & 4) == 4 ? f.ReadObject<ConnPointArray>() : null;
            if ((cc & 8) == 8)
                this.Data = GangJinPoint.ReadList(f).ToArray();
            ApplyColorByType();
            Color = f.ReadColor();
            if (v > 0)
                备注 = f.ReadText(VerClass.TextEncoding);
        }
        /// <summary>
        /// Only X and Y change; Z keeps its value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetMovePoint(Vector3d a)
        {
            MovePoint.X = a.X;
            MovePoint.Y = a.Y;
        }
        /// <summary>
        /// Drops joints that no longer fit. It subtracts spans from the total length, and the first
        /// joint that reaches the end, or leaves no more than 1 unit beyond half its own length, is
        /// removed along with every later joint. A total of 9000 with spans 4000 and 4800 and
        /// lengths 400 leaves 200 after the second joint; 200 minus 200 is 0, so the second joint
        /// goes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 修正接头()
        {
            if (ConnectionCount == 0)
                return;
            var ys = 实际长度();
            for (int i = 0; i < connections.Count; i++)
            {
                ys -= (int)connections[i].Span;
                if (ys <= 0 || ys - connections[i].Length / 2 <= 1)
                {
                    while (ConnectionCount > i)
                        connections.RemoveAt(ConnectionCount - 1);
                    return;
                }
            }
        }
        /// <summary>
        /// Bar length without hooks. Ordinary segments count at full length. A flagged segment
        /// counts as the dot product of a neighbouring unit direction with the vector from its end
        /// back to its start, using the following segment for the first point and the preceding one
        /// otherwise. The sum is rounded by RoundToTenth, and a flagged first point needs a third
        /// vertex.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        int 实际长度()
        {
            var Leng = 0d;
            for (int i = 1; i < Data.Length; i++)
            {
                var v1 = Data[i - 1];
                var v2 = Data[i];
                if (v1.Bulge == double.MaxValue)
                {
                    var V1 = (i == 1 ? v2 - Data[i + 1] : v1 - Data[i - 2]).To2d().Normal();
                    Leng += V1 * (v1 - v2).To2d();
                }
                else
                    Leng += (v1 - v2).To2d().Length();
            }
            return BeamSettings.GeometryHelpers.RoundToTenth(Leng);
        }
        /// <summary>
        /// Zero without a start hook. Otherwise returns CalculateWeight for the first piece's size,
        /// which is the first joint's fitting when joints exist.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetStartHookLength()
        {
            if (startHookModel == null)
                return 0;
            var B = BarSize;
            if (ConnectionCount > 0)
                B = connections[0].ResolveFitting(B);
            return startHookModel.CalculateWeight(B.ZJ.ToInt32());
        }
        /// <summary>
        /// Uses the base size even when joints exist, as EndHook's setter does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetEndHookLength()
        {
            if (endHookModel == null)
                return 0;
            var B = endHookModel;
            var S = BarSize;
            return B.CalculateWeight(S.ZJ.ToInt32());
        }
        /// <summary>
        /// Points of the start hook to draw or export, only for hooks of kind 正常 on at least two
        /// points. The direction points outward past the first point, and for 下部筋 without the start
        /// flag it goes through R() first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        List<Point3d> 起始部弯钩Points(List<Point3d> points)
        {
            if (startHookModel == null)
                return new List<Point3d>();
            if (startHookModel.Kind != BeamHooKEnum.正常 || points.Count < 2)
                return new List<Point3d>();
            var vv = (points[0] - points[1]).Normal();
            if (barType == BeamGangJinType.下部筋 && !SHookIsPing)
                vv = vv.R();
            return startHookModel.GetPoints(points[0], vv, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        List<Point3d> 止端部弯钩Points(List<Point3d> points)
        {
            if (endHookModel == null)
                return new List<Point3d>();
            if (endHookModel.Kind != BeamHooKEnum.正常)
                return new List<Point3d>();
            // The direction comes from Data rather than from points, so it is the bar's own last
            // segment even when points already holds added hook points.
            var vv = (new_GetData(-1) - new_GetData(-2)).Normal();
            if (barType == BeamGangJinType.下部筋 && !EHookIsPing)
                vv = vv.R();
            return endHookModel.GetPoints(points.Last(), vv, false);
        }
        /// <summary>
        /// Full outline: start hook points in front of the bar points, then end hook points after
        /// them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<Point3d> GetAllPoints()
        {
            var frg = Data.Select(F => F.To3d()).ToList();
            if (startHookModel != null)
            {
                var head = 起始部弯钩Points(frg);
                head.AddRange(frg);
                frg = head;
            }
            if (endHookModel != null)
                frg.AddRange(止端部弯钩Points(frg));
            return frg;
        }
        /// <summary>
        /// Adds start hook geometry to Points and draws it when a is not null. Without a hook, a
        /// short tail of length 20 + 线宽 is inserted at a fixed rotation. The "S------6" shape draws
        /// two cross strokes and adds nothing. Other hooks draw a thin guide line and the hook, or,
        /// with the start flag set, insert the hook points ahead of the bar so the polyline
        /// continues into them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 绘制弯钩角度Start(List<Point2d> Points, Geometry a)
        {
            Vector2d vA;
            var V1 = new_GetData(0) - new_GetData(1);
            V1 = V1.Normal();
            vA = V1.To2d();
            if (startHookModel == null)
                Points.Insert(0, Points[0] + vA.Rotate(3.752) * (20 + 线宽));
            else if (StartHook == "S------6")
            {
                if (a != null)
                {
                    var qAA = vA.Rotate90();
                    a.DrawPolyline(new Point2d[] { new_GetData(0).To2d() - qAA * (线宽 + 40), new_GetData(0).To2d() + qAA * (线宽 + 40) }, 10, false);
                    a.DrawPolyline(new Point2d[] { new_GetData(0).To2d() - vA * 5 - qAA * (线宽 + 20), new_GetData(0).To2d() - vA * 5 + qAA * (线宽 + 20) }, 20, false);
                    vA = vA.Rotate90();
                }
            }
            else
            {
                if (!SHookIsPing)
                {
                    var points = startHookModel.GetHookPoints2d(Points[0], vA);
                    points.Insert(0, new_GetData(0).To2d());
                    points.Insert(0, new_GetData(0).To2d() - vA * 30);
                    var qq = startHookModel.GetDimensionText(BeamGangJinType.未知);
                    // The guide line is skipped for two particular dimension texts.
                    if (qq != "XZY" && qq != "XKZ" && a != null)
                        a.DrawPolyline(points, 1, false);
                }
                var head = 起始部弯钩Points(Points.Select(F => F.To3d()).ToList());
                if (a != null)
                {
                    if (!SHookIsPing)
                        startHookModel.DrawHook(a, BarSize.ZJ.ToInt32(), barType, 线宽, 弯钩字高, Points[0], vA, true);
                    else if (head.Count > 0)
                        startHookModel.DrawHookEnd(a, BarSize.ZJ.ToInt32(), barType, 线宽, 弯钩字高, head.Select(F => F.To2d()).ToList(), Points, true);
                }
                // Inserting each point at index 0 places the hook points ahead of the bar in
                // reverse order.
                if (SHookIsPing)
                {
                    foreach (var item in head)
                        Points.Insert(0, new Point2d(item.X, item.Y));
                }
            }
        }
        /// <summary>
        /// End counterpart of the start drawing. It appends instead of inserting, so hook points
        /// keep their order after the bar, and its special shape is "S-----6".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 绘制弯钩角度End(List<Point2d> Points, Geometry a)
        {
            Vector2d vA;
            var V1 = new_GetData(-1) - new_GetData(-2);
            V1 = V1.Normal();
            vA = V1.To2d();
            if (endHookModel == null)
                Points.Add(Points.Last() + vA.Rotate(2.531) * (20 + 线宽));
            else if (EndHook == "S-----6")
            {
                if (a != null)
                {
                    var qAA = vA.Rotate90();
                    a.DrawPolyline(new Point2d[] { new_GetData(-1).To2d() - qAA * (线宽 + 40), new_GetData(-1).To2d() + qAA * (线宽 + 40) }, 10, false);
                    a.DrawPolyline(new Point2d[] { new_GetData(-1).To2d() - vA * 5 - qAA * (线宽 + 20), new_GetData(-1).To2d() - vA * 5 + qAA * (线宽 + 20) }, 20, false);
                }
            }
            else
            {
                if (!EHookIsPing)
                {
                    var points = endHookModel.GetHookPoints2d(Points.Last(), vA);
                    points.Insert(0, new_GetData(-1).To2d());
                    points.Insert(0, new_GetData(-1).To2d() - vA * 30);
                    var qq1 = endHookModel.GetDimensionText(BeamGangJinType.未知);
                    if (qq1 != "WZY" && qq1 != "WKZ" && a != null)
                        a.DrawPolyline(points, 1, false);
                }

                var head = 止端部弯钩Points(Points.Select(F => F.To3d()).ToList());
                if (a != null)
                {
                    if (!EHookIsPing)
                        endHookModel.DrawHook(a, BarSize.ZJ.ToInt32(), barType, 线宽, 弯钩字高, Points.Last(), vA, false);
                    else if (head.Count > 0)
                        endHookModel.DrawHookEnd(a, BarSize.ZJ.ToInt32(), barType, 线宽, 弯钩字高, head.Select(F => F.To2d()).ToList(), Points, false);
                }

                if (EHookIsPing)
                {
                    foreach (var item in head)
                        Points.Add(new Point2d(item.X, item.Y));
                }
            }
        }
        /// <summary>
        /// Both ends add to Points; the caller draws the list afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DrawHooks(List<Point2d> Points, Geometry a)
        {
            绘制弯钩角度Start(Points, a);
            绘制弯钩角度End(Points, a);
        }
        /// <summary>
        /// Collapses types into four groups used for joint defaults, row comparison and labels.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal BeamGangJinType GetBarKind()
        {
            switch (barType)
            {
                case BeamGangJinType.架立筋:
                case BeamGangJinType.上部筋: return BeamGangJinType.上部筋;
                case BeamGangJinType.左腰筋:
                case BeamGangJinType.右腰筋: return BeamGangJinType.左腰筋;
                case BeamGangJinType.上加腋筋:
                case BeamGangJinType.下加腋筋:
                case BeamGangJinType.垂直加腋筋: return BeamGangJinType.垂直加腋筋;
                case BeamGangJinType.下部筋: return BeamGangJinType.下部筋;
                default: return BeamGangJinType.未知;
            }
        }
        /// <summary>
        /// Replaces the joints with automatic ones when the bar plus hooks is longer than the stock
        /// length for its size. Each piece may use the stock length minus half a joint length, and
        /// the first piece also loses the start hook. Bends after the first segment add the negated
        /// ComputeKoujian value to the running length. With stock 9000, a joint length of 400, no
        /// hooks and a straight 20000 bar, the spans are 8800 and 8800 and a 2400 tail remains.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void 自动布置接头()
        {
            RooFingSetup setup = BeamSettings.GeometryHelpers.Setup;
            var jb = this.BarSize;
            var totalyuanchang = setup.GetYuanCaiLen(jb.ZJ.ToInt32());
            var totalczLen = 实际长度();
            var shouduanczLen = GetStartHookLength();
            var zhongduanczLen = GetEndHookLength();
            if (totalczLen + shouduanczLen + zhongduanczLen <= totalyuanchang.Item1)
                return;
            var ft = BeamJieTouEnum.无;
            var type = GetBarKind();
            // Setup's joint types are indexed 0, 1 and 2 for the top, side and bottom groups.
            // Other groups keep 无 and get no joints.
            switch (type)
            {
                case BeamGangJinType.上部筋: ft = totalyuanchang.Item2[0]; break;
                case BeamGangJinType.左腰筋: ft = totalyuanchang.Item2[1]; break;
                case BeamGangJinType.下部筋: ft = totalyuanchang.Item2[2]; break;
            }
            if (ft == BeamJieTouEnum.无)
                return;
            // The joint length also depends on GarvoriaZheForm.CurrentView.BeamType.
            var Len1A = (ushort)BeamSettings.GeometryHelpers.Setup.GetJointLength(ft, GarvoriaZheForm.CurrentView.BeamType, type == BeamGangJinType.左腰筋, sizeType.Tier == 1, BarSize);
            var dangQianLen = totalyuanchang.Item1 - shouduanczLen - Len1A / 2;
            connections = new ConnPointArray();
            var Len2 = 0d;
            for (int i = 1; i < Data.Length; i++)
            {
                var Last_NChange = Data[i - 1];
                var Now_NChange = Data[i];
                var dangqianSL = 0d;
                if (Last_NChange.Bulge == double.MaxValue)
                {
                    var V1 = (i == 1 ? Now_NChange - Data[i + 1] : Last_NChange - Data[i - 2]).To2d().Normal();
                    dangqianSL = V1 * (Last_NChange - Now_NChange).To2d();
                }
                else
                    dangqianSL = (Last_NChange - Now_NChange).To2d().Length();
                var asdasd = 0d;
                if (i > 1 && Now_NChange.Bulge != double.MaxValue)
                {
                    var V2 = (Now_NChange.To2d() - Last_NChange.To2d()).Normal();
                    var c = -1 * HMStruct.ComputeKoujian((short)StaticDebugClass.ToDegrees((Last_NChange.To2d() - Data[i - 2].To2d()).Normal().Angle(V2)), (int)this.BarSize.ZJ, 10);
                    asdasd = c;
                }
                // A segment longer than what remains can produce several joints; the remainder
                // carries into the next piece.
                while (Len2 + dangqianSL + asdasd > dangQianLen)
                {
                    uint len = (uint)(dangQianLen + asdasd);
                    connections.Add(new ConnPoint(ft, Len1A, len));
                    dangqianSL = Len2 + dangqianSL - dangQianLen;
                    asdasd = 0;
                    Len2 = 0;
                    dangQianLen = totalyuanchang.Item1 - Len1A / 2;
                }
                Len2 += dangqianSL;
            }
        }
        /// <summary>
        /// Size of the first piece: the first joint's fitting when joints exist, else the base
        /// size.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal JB_ZJ GetFirstSize()
        {
            var size = this.BarSize;
            if (ConnectionCount > 0)
                size = connections[0].ResolveFitting(size);
            return size;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal JB_ZJ GetSize()
        {
            return this.BarSize;
        }
        /// <summary>
        /// Appends bar v1 to the end of this bar and takes over its end hook and end flag. This
        /// bar's last segment and v1's first segment must be parallel within a dot product of
        /// 0.9996 in either sense, or false is returned. If their lines lie within 5 of each other,
        /// this bar's last point and v1's first point are dropped; otherwise a flagged jog is
        /// built. Either way v1's Data is changed before its points are appended.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool TryJoin(PingGangJinView v1)
        {
            Vector2d vv1 = new Vector2d(MovePoint.X, MovePoint.Y);
            var Line1 = new SegmentLine2d(new_GetData(-2).To2d() + vv1, new_GetData(-1).To2d() + vv1);
            vv1 = new Vector2d(v1.MovePoint.X, v1.MovePoint.Y);
            var Line2 = new SegmentLine2d(v1.new_GetData(0).To2d() + vv1, v1.new_GetData(1).To2d() + vv1);
            if (Math.Abs(Line1.Vector().Normal() * Line2.Vector().Normal()) < 0.9996)
                return false;
            var vs = Line1.Vector().Normal();
            var len = Math.Abs(vs.Rotate90() * (Line2.StartPoint - Line1.StartPoint));
            if (len <= 5)
            {
                Overt.ArrayRemoveAt(ref Data, Data.Length - 1);
                Overt.ArrayRemoveAt(ref v1.Data, 0);
            }
            else
            {
                // Projects the four segment ends onto this direction and takes the midpoint of the
                // middle two. Segments over 0..1000 and 1200..3000 give 1100, so this bar ends
                // flagged at 1050 and v1 starts at 1150 on its own line.
                var pointLen = new List<double>() { 0, Line1.Length() };
                pointLen.Add(vs * (Line2.StartPoint - Line1.StartPoint));
                pointLen.Add(vs * (Line2.EndPoint - Line1.StartPoint));
                pointLen = pointLen.OrderBy(F => F).ToList();
                var ccv = pointLen[1] + (pointLen[2] - pointLen[1]) * 0.5;
                var p1 = Line1.StartPoint + vs * (ccv - 50);
                var pp1 = new_GetData(-1);
                pp1.X = BeamSettings.GeometryHelpers.RoundToTenth(p1.X);
                pp1.Y = BeamSettings.GeometryHelpers.RoundToTenth(p1.Y);
                pp1.Bulge = double.MaxValue;
                new_SetData(-1, pp1);
                p1 = Line1.StartPoint + vs * (ccv + 50);
                p1 = new Line2d(p1, vs.Rotate90()).IntersectPoint(new Line2d(Line2));
                pp1 = v1.new_GetData(0);
                pp1.X = BeamSettings.GeometryHelpers.RoundToTenth(p1.X);
                pp1.Y = BeamSettings.GeometryHelpers.RoundToTenth(p1.Y);
                v1.new_SetData(0, pp1);
            }
            foreach (var item in v1.Data)
                Overt.ArrayLastAdd(ref Data, item);
            EHookIsPing = v1.EHookIsPing;
            endHookModel = v1.endHookModel;
            return true;
        }
        /// <summary>
        /// Splits the bar at the point into this bar, the part before, and a returned copy, the
        /// part after; returns null when no segment lies within 5 of the point. The copy loses its
        /// start hook and this bar its end hook. Joints wholly before the cut are removed from the
        /// copy, the joint crossing the cut keeps only the distance beyond it, and both bars are
        /// pruned by 修正接头.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal PingGangJinView SplitAt(Point3d point3d)
        {
            Point2d point1 = new Point2d(point3d.X - MovePoint.X, point3d.Y - MovePoint.Y);
            var 连段钢筋Len = 0d;
            for (int i = 0; i < Data.Length - 1; i++)
            {
                var P1 = Data[i];
                var P2 = Data[i + 1];
                var line = new SegmentLine2d(P1.To2d(), P2.To2d());
                var p = line.LatelyPoint(point1);
                if (StaticDebugClass.IsWithinSegmentBounds(line, p, 5))
                {
                    point1 = p;
                    var fff = P1.Bulge == double.MaxValue;
                    var 前段长 = line.Vector().Normal();
                    if (fff)
                    {
                        if (i == 0)
                            前段长 = (Data[i + 2].To2d() - P2.To2d()).Normal();
                        else
                            前段长 = (P1.To2d() - Data[i - 1].To2d()).Normal();
                    }
                    // Distance of the cut from the segment start. Flagged segments use a
                    // neighbouring direction.
                    var 共同钢筋Len = (point1 - line.StartPoint) * 前段长;
                    PingGangJinView MyClass_1 = (PingGangJinView)Copy();
                    while (Data.Length - 1 > i)
                    {
                        Overt.ArrayRemoveAt(ref Data, Data.Length - 1);
                    }
                    while (i > -1)
                    {
                        Overt.ArrayRemoveAt(ref MyClass_1.Data, 0);
                        i--;
                    }
                    if (fff)
                    {
                        P1.Bulge = 0;
                        var nnnp = new GangJinPoint(line.StartPoint + 前段长 * 共同钢筋Len, P1.Z, 0);
                        if (Data.Length == 1)
                        {
                            new_SetData(-1, P1);
                            Overt.ArrayLastAdd(ref Data, new GangJinPoint(point1, P1.Z, 0));
                        }
                        else
                        {
                            P1 = nnnp;
                            new_SetData(-1, P1);
                        }
                        if (MyClass_1.Data.Length > 1)
                        {
                            前段长 = (MyClass_1.new_GetData(0) - MyClass_1.new_GetData(1)).To2d().Normal();
                            point1 = MyClass_1.new_GetData(0).To2d() + 前段长 * ((point1 - P2.To2d()) * 前段长);
                        }
                        Overt.ArrayFistAdd(ref MyClass_1.Data, new GangJinPoint(point1, P1.Z, 0));
                    }
                    else
                    {
                        Overt.ArrayFistAdd(ref MyClass_1.Data, new GangJinPoint(point1, P1.Z, 0));
                        Overt.ArrayLastAdd(ref Data, new GangJinPoint(point1, P1.Z, 0));
                    }
                    // For the copy's joints: earlier segments of 3000 and a cut 500 into this one
                    // make 3500. Spans of 2000 and 2500 then drop the first joint and shorten the
                    // second to 1000. A remainder under 50, or under half the joint length,
                    // removes that joint.
                    if (MyClass_1.ConnectionCount > 0)
                    {
                        int tempLen = 0;
                        while (MyClass_1.connections.Count > 0)
                        {
                            var a2 = MyClass_1.connections[0];
                            tempLen += (int)a2.Span;
                            if (tempLen < 连段钢筋Len + 共同钢筋Len)
                            {
                                MyClass_1.connections.RemoveAt(0);
                                continue;
                            }
                            else
                            {
                                var bxx = tempLen - 连段钢筋Len - 共同钢筋Len;
                                if (bxx < 50 || bxx < a2.Length / 2)
                                    MyClass_1.connections.RemoveAt(0);
                                else
                                {
                                    a2.Span = (uint)bxx;
                                    MyClass_1.connections[0] = a2;
                                }
                                break;
                            }
                        }
                        修正接头();
                        MyClass_1.修正接头();
                    }
                    MyClass_1.startHookModel = null;
                    MyClass_1.SHookIsPing = false;
                    endHookModel = null;
                    EHookIsPing = false;
                    return MyClass_1;
                }
                连段钢筋Len += line.Length();
            }
            return null;
        }
        /// <summary>
        /// Converts to local coordinates and takes LatelyPoint on the first segment within 5, or on
        /// the last segment tried if none is. It then asks 查找接头索引 which joint marker covers that
        /// point.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetConnectionIndexAt(Point2d v)
        {
            v = new Point2d(v.X - MovePoint.X, v.Y - MovePoint.Y);
            var p1 = v;
            for (int i = 0; i < Data.Length - 1; i++)
            {
                var P1 = Data[i];
                var P2 = Data[i + 1];
                var line = new SegmentLine2d(P1.To2d(), P2.To2d());
                var p = line.LatelyPoint(v);
                p1 = p;
                if (StaticDebugClass.IsWithinSegmentBounds(line, p, 5))
                {
                    break;
                }
            }
            return 查找接头索引(p1);
        }
        /// <summary>
        /// Returns the index of the joint whose marker contains p1 within 2, or -1. The marker is
        /// the stretch from the required length before the joint to the required length after it.
        /// Each marker is rebuilt as 绘制接头符号 builds it, from cumulative spans walked from the bar
        /// start.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        int 查找接头索引(Point2d p1)
        {
            if (ConnectionCount == 0)
                return -1;
            double leng1 = 0;
            for (int index = 0; index < connections.Count; index++)
            {
                var item = connections[index];
                var Leng = leng1 + item.Span - item.GetRequiredLength();
                for (int i = 1; i < Data.Length; i++)
                {
                    // Markers that start less than 5 from the bar start are not tested.
                    if (Leng < 5)
                    {
                        break;
                    }
                    var P1 = Data[i - 1];
                    var P2 = Data[i];
                    var Vv1 = (P2 - P1).To2d();
                    if ((Vv1).Length() >= Leng - 1)
                    {
                        Vv1 = Vv1.Normal();
                        var p = P1.To2d() + Vv1 * Leng;
                        if (P1.Bulge == double.MaxValue)
                        {
                            Line2d line1 = new Line2d(p, Vv1.Rotate90());
                            Line2d line2 = new Line2d(P1.To2d(), P2.To2d());
                            p = line1.IntersectPoint(line2);
                        }
                        var line = new SegmentLine2d(p, Data[i].To2d());
                        double ll = item.GetRequiredLength() * 2;
                        if (ll > line.Length() && StaticDebugClass.IsWithinSegmentBounds(line, p1, 2))
                            return index;
                        P1.X = BeamSettings.GeometryHelpers.RoundToTenth(p.X);
                        P1.Y = BeamSettings.GeometryHelpers.RoundToTenth(p.Y);
                        while (ll > 0)
                        {
                            P2 = Data[i];
                            if (line.Length() > ll)
                            {
                                var p1v = P1.To2d() + line.Vector().Normal() * ll;
                                if (P1.Bulge == double.MaxValue)
                                {
                                    Line2d lineff1 = new Line2d(p1v, Vv1.Rotate90());
                                    Line2d linefff2 = new Line2d(P1.To2d(), P2.To2d());
                                    p1v = lineff1.IntersectPoint(linefff2);
                                }
                                line = new SegmentLine2d(P1.To2d(), p1v);
                                if (StaticDebugClass.IsWithinSegmentBounds(line, p1, 2))
                                    return index;
                                break;
                            }
                            else
                            {
                                line = new SegmentLine2d(P1.To2d(), P2.To2d());
                                if (StaticDebugClass.IsWithinSegmentBounds(line, p1, 2))
                                    return index;
                                ll -= line.Length();
                                if (P1.Bulge != double.MaxValue)
                                    Vv1 = Vv1.Normal();
                                P1 = P2;
                                i++;
                                if (i >= Data.Length)
                                    break;
                                line = new SegmentLine2d(P1.To2d(), Data[i].To2d());
                                continue;
                            }
                        }
                        Leng = 0;
                        break;
                    }
                    else
                        Leng -= Vv1.Length();
                }
                leng1 += item.Span;
            }
            return -1;
        }
        /// <summary>
        /// Deletes joint index and merges its span into the next joint, so the next joint stays
        /// where it was. The merged span is then capped so that span plus half the next joint's
        /// length fits the stock from GetYuanCai, minus half the previous joint or, for the first
        /// joint, the start hook. With stock 9000, a merged span of 11000, a next length of 400 and
        /// a previous length of 600, the cap of 8700 gives a span of 8500. Invalid indices are
        /// ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RemoveConnection(int index)
        {
            if (index == -1)
                return;
            if (index > ConnectionCount - 1)
                return;
            if (index < ConnectionCount - 1)
            {
                var item = connections[index + 1];
                item.Span += connections[index].Span;
                RooFingSetup setup = BeamSettings.GeometryHelpers.Setup;
                var bbhwjll2 = setup.GetYuanCai(item.ResolveFitting(BarSize).ZJ.ToInt32());
                if (index != 0)
                    bbhwjll2 -= connections[index - 1].Length / 2;
                if (index == 0)
                    bbhwjll2 -= StartHookLen;
                if (item.Span + item.Length / 2 > bbhwjll2)
                    item.Span = (uint)(bbhwjll2 - item.Length / 2);
                connections[index + 1] = item;
            }
            connections.RemoveAt(index);
        }
        /// <summary>
        /// Adds or changes a joint at point. A type of 无 is replaced by the setup default for the
        /// group and size, and if it is still 无 the method returns false. If point hits an existing
        /// marker, that joint's type and length change. Otherwise the joint whose span covers the
        /// point is split in two, or a new joint is appended after the last one, in each case only
        /// when the clearance checks below pass.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool TryAddConnection(BeamJieTouEnum jie, Point2d point, BeamType beam)
        {
            var type = GetBarKind();
            if (jie == BeamJieTouEnum.无)
                jie = BeamSettings.GeometryHelpers.Setup.GetJointTypeByPosition(type, sizeType.SectionId.ToInt32());
            if (jie == BeamJieTouEnum.无)
                return false;
            point = new Point2d(point.X - MovePoint.X, point.Y - MovePoint.Y);
            double leng1 = 0;
            var len1 = BeamSettings.GeometryHelpers.Setup.GetJointLength(jie, beam, type == BeamGangJinType.左腰筋, sizeType.Tier == 1, sizeType.Pair);
            for (int i = 0; i < Data.Length - 1; i++)
            {
                var P1 = Data[i];
                var P2 = Data[i + 1];
                var line = new SegmentLine2d(P1.To2d(), P2.To2d());
                var p = line.LatelyPoint(point);
                if (StaticDebugClass.IsWithinSegmentBounds(line, p, 5))
                {
                    point = p;
                    if (P1.Bulge == double.MaxValue)
                    {
                        Line2d line1 = new Line2d(p, line.Vector().Rotate90());
                        Line2d line2 = new Line2d(P1.To2d(), P2.To2d());
                        point = line1.IntersectPoint(line2);
                    }
                    // leng1 is the distance along the bar to the hit point, with earlier segments
                    // counted at full length.
                    leng1 += (point - P1.To2d()).Length();
                    if (ConnectionCount == 0)
                    {
                        // A first joint needs half its length plus 50 before it, so a length of
                        // 400 needs 250.
                        if (leng1 < len1 / 2 + 50)
                            return false;
                        connections = new ConnPointArray();
                        connections.Add(new ConnPoint(jie, (ushort)len1, (uint)leng1));
                        return true;
                    }
                    break;
                }
                leng1 += line.Length();
            }
            var index = 查找接头索引(point);
            if (index != -1)
            {
                var item1 = connections[index];
                item1.Length = (ushort)len1;
                item1.SetJointType(jie);
                connections[index] = item1;
                return true;
            }
            var len = 0d;
            for (int i = 0; i < ConnectionCount; i++)
            {
                var Prelen = len;
                var item = connections[i];
                len += item.Span;
                // Example: one span of 6000 with a 400 joint, and a new 400 joint at 2500. The
                // remaining 3500 and the new 2500 both clear, so the spans become 2500 and 3500.
                if (len > leng1)
                {
                    var ii1 = len - leng1;
                    if ((connections[i].Length + len1) / 2 > ii1 - 50)
                        return false;
                    var ii2 = leng1 - Prelen;
                    if ((((i > 0 ? connections[i - 1].Length : 0) + len1) / 2 > ii2 + 50))
                        return false;
                    var item1 = item;
                    item1.Span = (uint)ii1;
                    connections[i] = item1;
                    item1.Span = (uint)ii2;
                    item1.Length = (ushort)len1;
                    connections.Insert(i, item1);
                    return true;
                }
            }
            // Beyond the last joint, the new joint is appended only if it falls more than 50 plus
            // half its length before the bar end.
            if (leng1 < 实际长度() - 50 - len1 / 2)
            {
                connections.Add(new ConnPoint(jie, (ushort)len1, (uint)(leng1 - len)));
                return true;
            }
            return false;
        }
        /// <summary>
        /// Bounds of the points: in world coordinates through 加偏移点 when tempBool is true, and local
        /// otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal RooBound2d GetBound(bool tempBool=false) 
        {
            if(tempBool)
                return new RooBound2d(Data.Select(new Func<GangJinPoint, Point2d>(加偏移点)).ToList());
            return new RooBound2d(Data.Select(F => F.To2d()).ToList());
        }
        
        /// <summary>
        /// Classifies where the point falls along the bar. Up to one third of the total length is
        /// the start, from two thirds on is the end, and anything else is the middle. Points on no
        /// segment also give the middle; on a 9000 bar, 2000 is the start and 7000 the end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ToolWeiZhiEnum GetToolPosition(Point3d a)
        {
            Point2d point1 = new Point2d(a.X - MovePoint.X, a.Y - MovePoint.Y);
            int totalczLen = 实际长度();
            var pp = 0d;
            for (int i = 0; i < Data.Length - 1; i++)
            {
                var P1 = Data[i];
                var P2 = Data[i + 1];
                var line = new SegmentLine2d(P1.To2d(), P2.To2d());
                var p = line.LatelyPoint(point1);
                if (StaticDebugClass.IsWithinSegmentBounds(line, p, 5))
                {

                    var bt = line.Vector().Normal() * (p - line.StartPoint);
                    if (((bt + pp) <= totalczLen * 0.3334))
                    {
                        return ToolWeiZhiEnum.开始;
                    }
                    else if (((bt + pp) >= totalczLen * 0.6667))
                    {
                        return ToolWeiZhiEnum.结束;
                    }
                    return ToolWeiZhiEnum.中间;
                }
                pp += line.Length();
            }
            return ToolWeiZhiEnum.中间;

        }
        /// <summary>
        /// True when either end line of v crosses a segment of the bar.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool HasRidgeIntersection(ZheRidgeView v)
        {
            var p1= 计算交点两侧长度(Data.ToArray(), v.GetStartLine());
            var p2 = 计算交点两侧长度(Data.ToArray(), v.GetEndLine());
            if (p1 == null && p2 == null) return false; else return true;
        }
        /// <summary>
        /// Treats two bars as equal when all of these agree: remark, size, row (except for the side
        /// group), end flag, both hooks, the joints with their resolved sizes, the endpoints within
        /// 5, and the count of points with Bulge 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsSameAs(PingGangJinView zj)
        {
            if (备注 != zj.备注)
                return false;
            if (BarSize != zj.BarSize)
                return false;
            if (GetBarKind() != BeamGangJinType.左腰筋)
            {
                if (zj.Row != Row)
                    return false;
            }
            if (EHookIsPing != zj.EHookIsPing)
                return false;
            if (!HookModel.AreEqual(startHookModel, zj.startHookModel))
                return false;
            if (!HookModel.AreEqual(endHookModel, zj.endHookModel))
                return false;
            if (ConnectionCount != zj.ConnectionCount)
                return false;
            for (int j = 0; j < ConnectionCount; j++)
            {
                var conn1 = connections[j];
                var conn2 = zj.connections[j];
                if (!conn1.MatchesPoint(conn2))
                    return false;
                var v1 = BarSize;
                v1 = conn1.ResolveFitting(v1);
                var v2 = zj.BarSize;
                v2 = conn2.ResolveFitting(v2);
                if (v1 != v2)
                    return false;
            }
            if (!BeamSettings.GeometryHelpers.IsNear2d(new_GetData(0).To2d(), zj.new_GetData(0).To2d(), 5))
                return false;
            if (!BeamSettings.GeometryHelpers.IsNear2d(new_GetData(-1).To2d(), zj.new_GetData(-1).To2d(), 5))
                return false;
            if (Data.Count(F => F.Bulge == 0) != zj.Data.Count(F => F.Bulge == 0))
                return false;
            return true;
        }
        /// <summary>
        /// True when the bar runs past both end supports. It must extend past the first ridge's
        /// boundary line by at least two thirds of that beam's length; the start line is used when
        /// that beam has a left pillar, else the end line. It must also run before the last ridge's
        /// line by the same share. For a 6000 beam that means 4000.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool 是否过支座(ZheRidgeView v1, ZheRidgeView v2)
        {
            var bfr = 计算交点两侧长度(Data.ToArray(), v1.beam.LeftPillar != null ? v1.GetStartLine() : v1.GetEndLine());
            if (bfr == null)
                return false;
            double leng = v1.beam.GetTotalLength();
            if (bfr[1] < leng * 0.6667)
                return false;
            bfr = 计算交点两侧长度(Data.ToArray(), v2.beam.RightPillar != null ? v2.GetEndLine() : v2.GetStartLine());
            if (bfr == null)
                return false;
            leng = v2.beam.GetTotalLength();
            if (bfr[0] < leng * 0.6667)
                return false;
            return true;
        }
        /// <summary>
        /// Finds the first segment whose line meets LineA at a point within 2 of the segment and
        /// returns the bar length before and after that point, or null when there is none. A
        /// straight bar 0..10000 crossed at 3000 gives 3000 and 7000. It works on a copy, and all
        /// segments count at full length.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static double[] 计算交点两侧长度(GangJinPoint[] Fpoint1, Line2d LineA)
        {
            var oldFpoint = Fpoint1.ToArray();
            var isall = false;
            var length = 0d;
            int i = 1;
            for (i = 1; i < oldFpoint.Length;)
            {
                var f1a = oldFpoint[i - 1];
                var vv2 = oldFpoint[i];
                var line1 = new Line2d(f1a.To2d(), vv2.To2d());
                var sline = new SegmentLine2d(f1a.To2d(), vv2.To2d());
                if (!line1.isIntersect(LineA))
                {
                    length += sline.Length();
                }
                else
                {
                    var vs = line1.IntersectPoint(LineA);
                    if (!StaticDebugClass.IsWithinSegmentBounds(sline, vs, 2))
                    {
                        length += sline.Length();
                        i++;
                        continue;
                    }
                    length += (vs - f1a.To2d()).Length();
                    Overt.ArrayInsertAdd(ref oldFpoint, i, new GangJinPoint(vs, 0, 0));
                    isall = true;
                    break;
                }
                i++;
            }
            if (isall == false)
                return null;
            var length2 = 0d;
            while (i < oldFpoint.Length - 1)
            {
                length2 += (oldFpoint[i].To2d() - oldFpoint[i + 1].To2d()).Length();
                i++;
            }
            return new double[] { length, length2 };
        }
        /// <summary>
        /// Builds two label strings: the first names the row or group, and the second describes how
        /// the bar ends at the pillars and ridges whose bounds overlap it, sorted by position.
        /// Ridge must hold at least one entry. Top-group bars describe pillar ends using shares of
        /// 1/5 of the beam length. Other groups first drop end ridges that the bar misses or
        /// crosses by less than about a third, then name one or two anchorage ridges.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string[] GetLabels(List<ZhePillarView> Pillar, List<ZheRidgeView> Ridge)
        {
            var it = GetBarKind();
            var strss = new string[2];
            var isup = false;
            if (it == BeamGangJinType.上部筋)
            {
                if (barType == BeamGangJinType.架立筋)
                    strss[0] = barType.ToString();
                else
                    strss[0] = "第" + (Row + 1) + "排钢筋";
                isup = true;
            }
            else if (it == BeamGangJinType.下部筋)
                strss[0] = "第" + (Row + 1) + "排钢筋";
            else
                strss[0] = EnumHelper.GetDescription(it);
            // A bar that runs past both end supports gets a fixed text and no further checks.
            if (是否过支座(Ridge[0], Ridge.Last()))
            {
                strss[1] = "过支座";
                return strss;
            }
            var GJBound = this.GetBound(false);
            List<ZheRidgeView> zllZRidge = Ridge.Where(F => RooBound2d.IntersectBound(F.GetOutlineBounds(), GJBound)).OrderBy(F => F.beam.Position).ToList();
            if (isup)
            {
                var zZsi = Pillar.Where(F => RooBound2d.IntersectBound(F.GetBoundary(), GJBound)).OrderBy(F => F.PillarData.Position).ToList();
                if (zZsi.Count == 0 && zllZRidge.Count == 0)
                    return strss;
                if (zZsi.Count == 0 && zllZRidge.Count == 1)
                {
                    strss[1] = "伸入（" + zllZRidge[0].beam.GetBeiZhu(true).Replace("支座", "") + "）";
                    return strss;
                }
                if (zZsi.Count == 1)
                {
                    var ccbs = 计算交点两侧长度(Data.ToArray(), zZsi[0].GetStartLine());
                    var ccx1 = 计算交点两侧长度(Data.ToArray(), zZsi[0].GetEndLine());
                    string cc = "";
                    if (zllZRidge.Count == 1)
                    {
                        if (ccbs != null)
                            cc = StringResources.StringTable.GetString2(51200);
                        else
                            cc = StringResources.StringTable.GetString2(51206);
                    }
                    else if (zllZRidge.Count == 2)
                    {
                        // With two ridges, the two one-fifth thresholds choose which text to add,
                        // based on the bar's lengths beyond the pillar's lines.
                        double f1 = zllZRidge[0].beam.GetTotalLength() * 0.2;
                        double f2 = zllZRidge[1].beam.GetTotalLength() * 0.2;
                        if (ccx1 == null)
                            cc = "，另一端为悬下净长";
                        else if (ccbs == null)
                            cc = "，端脚取C20";
                        else if (ccbs[0] < f1 && ccx1[1] > f2)
                            cc = StringResources.StringTable.GetString2(51224);
                        else if (ccbs[0] > f1 && ccx1[1] < f2)
                            cc = StringResources.StringTable.GetString2(51230);
                    }
                    strss[1] = "（" + zZsi[0].PillarData.GetBeiZhu(true) + cc + "）";
                    return strss;
                }
                else
                {
                    var isleft = zZsi[0].PillarData.Position > zllZRidge[0].beam.Position;
                    var ccbssb = zZsi[0].PillarData.GetBeiZhu(true);
                    if (isleft)
                    {
                        var ccbsdd = 计算交点两侧长度(Data.ToArray(), zllZRidge[0].GetEndLine());
                        if (!(ccbsdd == null || ccbsdd.Length == 0))
                        {
                            if (ccbsdd[0] >= zllZRidge[0].beam.GetTotalLength() * 0.2)
                                ccbssb += "，取5跨净长的1/5伸入跨内";
                        }
                    }
                    isleft = zZsi.Last().PillarData.Position < zllZRidge.Last().beam.Position;
                    ccbssb = ccbssb + "，另一端为" + zZsi.Last().PillarData.GetBeiZhu(true);
                    if (isleft)
                    {
                        var ccbsdd = 计算交点两侧长度(Data.ToArray(), zllZRidge.Last().GetStartLine());
                        if (!(ccbsdd == null || ccbsdd.Length == 0))
                        {
                            if (ccbsdd[1] >= zllZRidge.Last().beam.GetTotalLength() * 0.2)
                                ccbssb += "，取5跨净长的1/5伸入跨内";
                        }
                    }
                    strss[1] = "（" + ccbssb + "）";
                }
            }
            else
            {
                if (zllZRidge.Count > 1)
                {
                    while (zllZRidge.Count > 0)
                    {
                        var ccbs = 计算交点两侧长度(Data.ToArray(), zllZRidge[0].GetEndLine());
                        if (ccbs == null)
                        {
                            zllZRidge.RemoveAt(0);
                            continue;
                        }
                        if (ccbs[0] < zllZRidge[0].beam.GetTotalLength() * 0.333)
                            zllZRidge.RemoveAt(0);
                        break;
                    }
                    while (zllZRidge.Count > 0)
                    {
                        var ccbs = 计算交点两侧长度(Data.ToArray(), zllZRidge.Last().GetStartLine());
                        if (ccbs == null)
                        {
                            zllZRidge.RemoveAt(zllZRidge.Count - 1);
                            continue;
                        }
                        if (ccbs[1] < zllZRidge.Last().beam.GetTotalLength() * 0.333)
                            zllZRidge.RemoveAt(zllZRidge.Count - 1);
                        break;
                    }
                }
                if (zllZRidge.Count == 0)
                    return strss;
                if (zllZRidge.Count == 1)
                    strss[1] = "(" + (zllZRidge[0].beam.GetBeiZhu(true).Replace("支座", "")) + "锚固" + ")";
                else
                    strss[1] = "(" + (zllZRidge[0].beam.GetBeiZhu(true).Replace("支座", "")) + "锚固" + "," + (zllZRidge.Last().beam.GetBeiZhu(true).Replace("支座", "")) + "锚固" + ")";
            }
            return strss;
        }
        /// <summary>
        /// Writes the bar to BookOutput records, starting a new record where the size changes at a
        /// joint. Points, joint entries and lengths are added in bar order from 分段数据, and lengths
        /// include half the joint length at each joint end. Inner bend angles, and hook bend angles
        /// other than 90, are collected in degrees into the remark together with the description
        /// and the hook texts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Export(BookOutput a, int Index, string description, int ds, int qsSL)
        {
            a.Start();
            a.JSL = qsSL;
            a.SLJBZJ = (SL_JB_ZJ)(ds.ToString() + BarSize.ToString());
            bool isall = false;
            var Hook2IsMui = endHookModel != null && endHookModel.HasHook() && endHookModel.Kind != BeamHooKEnum.正常;
            int vvLen = 0;
            int bookFirstLength = 0;
            string remark1 = null, remark2 = null;
            string remarkstr = "";
            var kind = GetBarKind();
            List<Point2d> points = null;
            // Side bars with Tier 1 get a fixed prefix on the description.
            if ((barType == BeamGangJinType.左腰筋 || barType == BeamGangJinType.右腰筋) && sizeType.Tier == 1)
            {
                description = "拉筋缩尺" + description;
            }
            var liP = 分段数据();
            if (startHookModel != null && startHookModel.HasHook())
            {
                // A multi-segment start hook adds its points and lengths in reverse order ahead of
                // the bar points. Other hooks add only a text entry.
                if (startHookModel.Kind == BeamHooKEnum.多段)
                {
                    var v1 = new_GetData(0) - new_GetData(1);
                    v1 = v1.Normal();
                    var vA = v1.To2d();
                    points = startHookModel.GetHookPoints2d(new_GetData(0).To2d(), vA);
                    var points2 = startHookModel.GetLengths();
                    if (points2.Count > 0)
                    {
                        points2.Reverse();
                        points.Reverse();
                    }
                    isall = true;
                    vvLen = points2.Last();
                    for (int i = 0; i < points.Count; i++)
                    {
                        var j = points[i];
                        a.AddPoint(j.X, j.Y, 0);
                        a.AddJentou("", 0);
                        if (i > 0)
                            a.AddLength(points2[i - 1], 0);
                    }
                    if (!SHookIsPing)
                        remark1 = startHookModel.GetHookText(true, GetBarKind() == BeamGangJinType.上部筋);
                    bookFirstLength = 2;
                }
                else
                {
                    string hookText = startHookModel.GetDimensionText(kind);
                    a.AddJentou(hookText, 0);
                    bookFirstLength = 1;
                }
            }
            for (int i = 0; i < liP.Count; i++)
            {
                var item1 = liP[i];
                // item2 is the size before the piece's start joint and item3 is the piece's own
                // size. When they are equal, the start joint is written as an entry in the same
                // record.
                var item2 = item1.Item2 == -1 ? BarSize : connections[item1.Item2].ResolveFitting(BarSize);
                var item3 = BarSize;
                if (item1.Item3 != -1)
                    item3 = connections[item1.Item3].ResolveFitting(item3);
                var useConn = item2 == item3;
                for (int ip = 0; ip < item1.Item1.Count; ip++)
                {
                    var itemData = item1.Item1[ip];
                    if (i == 0 && ip == 0 && isall)
                    {
                        isall = false;
                        a.AddLength(vvLen, 0);
                        if (points != null && points.Count > 0)
                        {
                            var v1 = (points.Last() - item1.Item1[0].To2d()).Normal();
                            var v2 = item1.Item1[0] - item1.Item1[1];
                            var v22 = v2.To2d().Normal();
                            var asd = BeamSettings.GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(v1.Angle(v22)));
                            if (asd != 90)
                                remarkstr = remarkstr + asd.ToString() + "°";
                        }
                    }
                    var skipped = false;
                    if (item1.Item2 != -1 && ip == 0)
                    {
                        if (useConn)
                        {
                            a.AddJentou(connections[item1.Item2].ToString(), 0);
                            skipped = true;
                        }
                        else
                        {
                            // Different sizes close the current record and start another one at
                            // the joint point with the new size.
                            if (connections[item1.Item2].GetJointType() == BeamJieTouEnum.套筒)
                                a.AddJentou("", 0);
                            a.SLJBZJ = (SL_JB_ZJ)(ds.ToString() + item2.ToString());
                            a.JSL = qsSL;
                            if (i > 0 && i < liP.Count)
                                a.BeiZhu = remarkstr + description + ((remark1 == null) ? "" : ("  " + remark1));
                            remark1 = null;
                            remarkstr = "";
                            a.End();
                            a.Start();
                            a.AddPoint(itemData.X, itemData.Y, 0);
                            a.SLJBZJ = (SL_JB_ZJ)(ds.ToString() + item3.ToString());
                            a.JSL = qsSL;
                            if (connections[item1.Item2].GetJointType() == BeamJieTouEnum.套筒)
                                a.AddJentou(item2.ZJ.ToInt32().ToString() + "钢筋", 0);
                            useConn = false;
                        }
                    }
                    else
                    {
                        a.AddPoint(itemData.X, itemData.Y, 0);
                        if (bookFirstLength == 2)
                        {
                            if ((ip == item1.Item1.Count - 1 && item1.Item3 == -1 && !Hook2IsMui) || ip < item1.Item1.Count - 1)
                                a.AddJentou("", 0);
                        }
                        else if (bookFirstLength != 1)
                        {
                            if ((ip == item1.Item1.Count - 1 && item1.Item3 == -1) || ip < item1.Item1.Count - 1)
                            {
                                if (!(i == liP.Count - 1 && Hook2IsMui && ip == item1.Item1.Count - 1))
                                    a.AddJentou("", 0);
                            }
                        }
                    }
                    if (!skipped && bookFirstLength == 1)
                        bookFirstLength = 3;
                    if (ip != 0)
                    {
                        var Pre1 = item1.Item1[ip - 1];
                        var len = (itemData.To2d() - Pre1.To2d()).Length();
                        // Example: a 5000 segment next to a 400 joint is written as 5200.
                        if (item1.Item2 != -1 && ip == 1)
                            len += connections[item1.Item2].Length / 2;
                        if (item1.Item3 != -1 && ip == item1.Item1.Count - 1)
                            len += connections[item1.Item3].Length / 2;
                        a.AddLength(BeamSettings.GeometryHelpers.RoundToTenth(len), 0);
                        if (ip < item1.Item1.Count - 1)
                        {
                            var next1 = item1.Item1[ip + 1];
                            var v1 = (Pre1 - itemData).To2d().Normal();
                            var v2 = (next1 - itemData).To2d().Normal();
                            remarkstr = remarkstr + BeamSettings.GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(v1.Angle(v2))).ToString() + "°";
                        }
                    }
                }
            }
            // A multi-segment end hook adds its points, lengths and text. When the end flag is
            // set, a one-point hook instead adds just that point with the first hook segment's
            // length.
            var zhongduandian = liP.Last().Item1;
            if (endHookModel != null && endHookModel.HasHook())
            {
                if (endHookModel.Kind == BeamHooKEnum.多段)
                {
                    if (!EHookIsPing)
                    {
                        var v1 = zhongduandian[zhongduandian.Count - 1] - zhongduandian[zhongduandian.Count - 2];
                        v1 = v1.Normal();
                        var vA = v1.To2d();
                        var endPoints = endHookModel.GetHookPoints2d(zhongduandian[zhongduandian.Count - 1].To2d(), vA);
                        var points2 = endHookModel.GetLengths();
                        for (int i = 0; i < endPoints.Count; i++)
                        {
                            var j = endPoints[i];
                            a.AddPoint(j.X, j.Y, 0);
                            a.AddJentou("", 0);
                            a.AddLength(points2[i], 0);
                        }
                        var zj = liP.Last().Item1;
                        var cvs = zj.Count;
                        v1 = zj[cvs - 1] - zj[cvs - 2];
                        var v2 = v1.To2d().Normal();
                        v1 = zhongduandian[0] - zj[cvs - 1];
                        var a2 = v1.To2d().Normal();
                        var zz = BeamSettings.GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(v2.Angle(a2)));
                        if (zz != 90)
                            remarkstr = remarkstr + zz.ToString() + "°";
                        remark2 = endHookModel.GetHookText(false, GetBarKind() == BeamGangJinType.上部筋);
                    }
                    else
                    {
                        var poig = Data.Select(F => F.To3d()).ToList();
                        var df = 止端部弯钩Points(poig);
                        if (df.Count == 1)
                        {
                            a.AddPoint(df[0].X, df[0].Y, 0);
                            a.AddJentou("", 0);
                            a.AddLength(endHookModel.Segments[0].Length, 0);
                        }
                    }
                }
                else
                {
                    string hookText = endHookModel.GetDimensionText(kind);
                    a.AddJentou(hookText, 0);
                }
            }
            a.BeiZhu = remarkstr + description + ((remark1 == null) ? "" : ("  " + remark1)) + ((remark2 == null) ? "" : ("  " + remark2));
            a.End();
        }
        /// <summary>
        /// Splits the bar into pieces at the joints for export. Flagged segments are first
        /// straightened: later points shift so the flagged segment keeps only its projection on the
        /// previous direction, and then SimplifyPoints runs. Each tuple holds the piece points, the
        /// joint index at its start (-1 for the first piece) and the joint index at its end (-1 for
        /// the trailing piece).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        List<Tuple<List<GangJinPoint>, int, int>> 分段数据()
        {
            var _NochangeData = Data.ToList();
            if (_NochangeData.Count(F => (F.Bulge == double.MaxValue)) > 0)
            {
                for (int i = 0; i < _NochangeData.Count - 1; i++)
                {
                    var P1 = _NochangeData[i];
                    var P2 = _NochangeData[i + 1];
                    var vv1 = (P2 - P1).To2d();
                    if (P1.Bulge == double.MaxValue)
                    {
                        P1.Bulge = 0;
                        if (i > 0)
                        {
                            var vv2 = (P1 - _NochangeData[i - 1]).To2d().Normal();
                            // Example: with a previous direction of +X and a flagged segment from
                            // (1000,0) to (1100,50), the segment end lands at (1100,0) and every
                            // later point moves by (0,-50).
                            var vpp1 = P1.To2d() + vv2 * (vv2 * vv1);
                            var vvp1 = vpp1 - P2.To2d();
                            for (int ii = i + 1; ii < _NochangeData.Count; ii++)
                            {
                                var fgl = _NochangeData[ii];
                                fgl.X += BeamSettings.GeometryHelpers.RoundToTenth(vvp1.X);
                                fgl.Y += BeamSettings.GeometryHelpers.RoundToTenth(vvp1.Y);
                                _NochangeData[ii] = fgl;
                            }
                        }
                        else
                        {
                            // A flagged first point is moved onto the line of the following
                            // segment instead.
                            var vv2 = (P2 - _NochangeData[i + 2]).To2d().Normal();
                            var vpp1 = P2.To2d() + vv2 * (vv2 * vv1);
                            P1.X = BeamSettings.GeometryHelpers.RoundToTenth(vpp1.X);
                            P1.Y = BeamSettings.GeometryHelpers.RoundToTenth(vpp1.Y);
                        }
                        _NochangeData[i] = P1;
                    }
                }
                _NochangeData = GangJinPoint.SimplifyPoints(_NochangeData, false);
            }
            var Datasss = new List<Tuple<List<GangJinPoint>, int, int>>();
            for (int index = 0; index < ConnectionCount; index++)
            {
                var item = connections[index];
                double Leng = item.Span;
                var data = new List<GangJinPoint>();
                while (Leng > 0)
                {
                    var P1 = _NochangeData[0];
                    var P2 = _NochangeData[1];
                    var v = (P2 - P1).To2d();
                    var vllL = v.Length();
                    // Uses a 1-unit tolerance as in drawing. The cut replaces the first point, so
                    // the next span starts there.
                    if (vllL > Leng - 1)
                    {
                        data.Add(P1);
                        v = v.Normal() * Leng;
                        P1.X += BeamSettings.GeometryHelpers.RoundToTenth(v.X);
                        P1.Y += BeamSettings.GeometryHelpers.RoundToTenth(v.Y);
                        _NochangeData[0] = P1;
                        data.Add(P1);
                        break;
                    }
                    else
                    {
                        data.Add(P1);
                        _NochangeData.RemoveAt(0);
                        Leng -= vllL;
                    }
                }
                Datasss.Add(new Tuple<List<GangJinPoint>, int, int>(data, index == 0 ? -1 : index - 1, index));
            }
            // Points left after the last joint form the trailing piece.
            if (_NochangeData.Count > 1)
                Datasss.Add(new Tuple<List<GangJinPoint>, int, int>(_NochangeData, ConnectionCount > 0 ? ConnectionCount - 1 : -1, -1));
            return Datasss;
        }
        /// <summary>
        /// Returns the local point shifted by MovePoint's X and Y.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Point2d 加偏移点(GangJinPoint a)
        {
            return new Point2d(a.X + MovePoint.X, a.Y + MovePoint.Y);
        }
    }
}
