/*
 * Models a group of parallel roof-slab reinforcing bars as one drawable entity. Lines holds one
 * point array per bar, and the entity also carries a spec, two end hooks, a layer code, a label
 * number and a group number. CreateFromLine starts an area from a single profile line, TryJoin
 * appends further bars at a fixed spacing, TryMerge and SplitAt combine or divide areas, and
 * AssignGroupNumbers numbers them by position. Draw renders the middle bar plus hook tips from
 * cachedPoints, which BuildDrawPoints fills on demand and which any change to geometry, hooks or
 * grip clears; its text items carry edit ids that ReceiveInput routes back to Length,
 * QuantitySpec, the hook setters or ChangeLength. OutBook exports quantities per number and
 * direction, and WriteData and ReadData must keep the same field order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Runtime.CompilerServices;

using Snow;
using Grand;
using BeamSettings;
using Profile.Polyline;
using RoofPlanning.Commands;

namespace UtilityBeam
{
    /// <summary>
    /// 屋面板钢筋绘制区域
    /// </summary>
    public class RooPlateGangJinArea : Entity, IFileObject
    {
        #region 私有成员变量
        /// <summary>
        /// 主筋坐标
        /// </summary>
        public List<Point3d[]> Lines;

        /// <summary>
        /// 钢筋数量(非零时替代主筋根数)
        /// </summary>
        private uint countOverride = 0;

        /// <summary>
        /// 屋面板钢筋-钢筋属性
        /// </summary>
        internal JB_ZJ rebarSpec;

        /// <summary>
        /// 开始端部
        /// </summary>
        internal TelosModel startHook;

        /// <summary>
        /// 结束端部
        /// </summary>
        internal TelosModel endHook;

        /// <summary>
        /// 层标识 0 底筋X 1 底筋Y 2 顶筋X 3 顶筋Y
        /// </summary>
        internal byte shapeCode;

        /// <summary>
        /// 编号
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string number;

        /// <summary>
        /// 组号
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int groupNumber;

        /// <summary>
        /// 是否绘制钢筋线
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool drawLine;

        /// <summary>
        /// 移动夹点之后的偏移量
        /// </summary>
        /// <remarks>
        /// 仅仅作用于绘制时计算的钢筋线
        /// 不参与钢筋联筋运算
        /// </remarks>
        internal Vector2d gripOffset;

        /// <summary>
        /// 最初绘制钢筋线时钢筋标注的位置
        /// </summary>
        private Point3d labelPoint;

        /// <summary>
        /// 绘制钢筋线时使用的 Cache
        /// </summary>
        internal List<Point2d> cachedPoints;
        #endregion

        /// <summary>
        /// Folds shape codes above 3 back by subtracting 4, so a code of 6 yields 2 and is handled
        /// like base code 2 by the direction, remark and grouping logic; codes 0 to 3 are returned
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal byte GetBaseCode()
        {
            if (shapeCode > 3) return Convert.ToByte(shapeCode - 4); else return shapeCode;
        }

        /// <summary>
        /// 层标识 byte 类型的
        /// </summary>
        /// <param name="value"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetShapeCode(byte value)
        {
            // Only values 0 to 8 are stored; a larger value returns early and leaves the current
            // shapeCode in place, which is why CreateFromLine keeps the constructor's 0 for such
            // codes.
            if (value > 8 || value < 0) return;
            shapeCode = value;
        }

        /// <summary>
        /// 屋面板钢筋编号
        /// </summary>
        [DisplayName("板编号")]
        [Category("屋面板钢筋")]
        public string BianHao
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return number; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { number = value; }
        }

        /// <summary>
        /// 组号 同一编号的多 RooPlateGangJinArea 联筋编号唯一
        /// </summary>
        [Category("屋面板钢筋"), DisplayName("编号-组号")]
        public int GroupNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return groupNumber; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { groupNumber = value; }
        }

        /// <summary>
        /// 数量 级别 直径
        /// </summary>
        [Category("屋面板钢筋"), DisplayName("数量规格")]
        public SL_JB_ZJ QuantitySpec
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The bar count is the number of arrays in Lines unless a nonzero countOverride
                // replaces it: with 7 bars and an override of 0 the result is 7, with an override
                // of 10 it is 10.
                int sl = Lines.Count;
                if (countOverride != 0) sl = Convert.ToInt32(countOverride);
                return new SL_JB_ZJ(sl, rebarSpec.JB, rebarSpec.ZJ);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // JB is replaced whenever it differs, while a ZJ of 0 is treated as not supplied
                // and keeps the current value.
                if (value.JB != rebarSpec.JB) rebarSpec.JB = value.JB;
                if (value.ZJ != 0) rebarSpec.ZJ = value.ZJ;

                // An entered count equal to the real bar count clears the override, so the count
                // follows Lines again; any other count is kept as countOverride. Example: with 7
                // bars, entering 7 stores 0 and entering 9 stores 9.
                if (value.SL != Lines.Count) countOverride = unchecked((uint)value.SL); else countOverride = 0;
            }
        }


        /// <summary>
        /// 长度
        /// </summary>
        /// <remarks>
        /// 1、联筋之后主筋段数长度不一致 保留长度最大的主筋
        /// </remarks>
        [Category("屋面板钢筋"), DisplayName("长度")]
        public SLongLength Length
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Sums RoundToTenth segment lengths of the first and last bars, iterating over the
                // first bar's segment count, so the last bar needs at least as many points; an
                // empty Lines throws on Lines[0].
                var firstLine = Lines[0];
                var lastLine = Lines.Last();

                int firstLength = 0, lastLength = 0;

                for (int i = 0; i < Lines[0].Length - 1; i++)
                {
                    firstLength += GeometryHelpers.RoundToTenth((firstLine[i] - firstLine[i + 1]).Length());
                    lastLength += GeometryHelpers.RoundToTenth((lastLine[i] - lastLine[i + 1]).Length());
                }

                // Totals within 5 of each other count as one uniform length: the larger total plus
                // both hook lengths becomes the single value and the second is 0. Example: 3000
                // and 3003 with hooks of 100 each give (3203, 0), while 3000 and 3600 give (3000,
                // 3600) without hook lengths.
                if (Math.Abs(firstLength - lastLength) < 5)
                {
                    firstLength = Math.Max(firstLength, lastLength) + startHook.WgLen + endHook.WgLen;
                    lastLength = 0;
                }

                return new SLongLength(firstLength, lastLength);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Setting a value equal to the current Length does nothing; otherwise ChangeLength
                // with index -1 resizes the first segment of every bar about its midpoint, with
                // lengths spread linearly from the first to the last bar.
                SLongLength old = this.Length;
                if (old == value) return;

                ChangeLength(-1, value);
            }
        }

        /// <summary>
        /// 开始端部 筋顶端
        /// </summary>
        /// <remarks>
        /// 格式 角度°|长度
        /// </remarks>
        [DisplayName("开始端部"), Category("屋面板钢筋")]
        public string startModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // No hook, or a hook of zero length, shows as "0", the value Draw and
                // GetOutlinePoints test to decide whether a hook point exists.
                if (startHook == null || startHook.WgLen == 0)
                {
                    return "0";
                }
                else
                {
                    // Otherwise the text is the hook angle measured against StartDirection,
                    // converted to degrees and passed through RoundToTenth, then "°|" and the hook
                    // length, matching the angle°|length format the setter parses.
                    return GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(startHook.Angle(StartDirection()))).ToString()
                        + "°|" + startHook.WgLen.ToString();
                }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Null or empty text is ignored and the hook stays as it is.
                if (string.IsNullOrEmpty(value)) return;

                // These two keywords reset the hook to a new default TelosModel and clear the
                // drawing cache without any parsing.
                if (value == "START" || value == "弯胡断")
                {
                    startHook = new TelosModel();
                    cachedPoints = null;
                    return;
                }

                //计算端部数据
                TelosModel model = TelosModel.Create(value, StartDirection());
                // TelosModel.Create parses the text relative to the start direction; a null result
                // means the text was not understood, and nothing changes, including the cache.
                if (model == null) return;

                // A parsed hook with a zero normal carries only a length: the current direction is
                // kept, and if the current hook has no length a new hook pointing down the
                // negative Z axis is created first; only WgLen is then copied. A parsed hook with
                // a direction replaces the old one entirely.
                if (model.mNormal == Vector3d.ZERO)
                {
                    if (startHook.WgLen == 0)
                    {
                        startHook = new TelosModel
                        {
                            WgLen = 0,
                            mNormal = new Vector3d(0, 0, -1)
                        };
                    }

                    startHook.WgLen = model.WgLen;
                }
                else
                {
                    startHook = model;
                }

                // Clearing cachedPoints makes the next Draw rebuild the hook tips and labels from
                // the new hook.
                cachedPoints = null;
            }
        }

        /// <summary>
        /// 结束端部 筋顶端
        /// </summary>
        /// <remarks>
        /// 格式 角度°|长度
        /// </remarks>
        [Category("屋面板钢筋"), DisplayName("结束端部")]
        public string endModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (endHook == null || endHook.WgLen == 0)
                {
                    return "0";
                }
                else
                {
                    // Same text as the start getter, but the angle is measured against
                    // EndDirection.
                    return GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(endHook.Angle(EndDirection()))).ToString()
                        + "°|" + endHook.WgLen.ToString();
                }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (string.IsNullOrEmpty(value)) return;

                if (value == "END" || value == "景胡断")
                {
                    endHook = new TelosModel();
                    cachedPoints = null;
                    return;
                }

                //计算端部数据
                TelosModel model = TelosModel.Create(value, EndDirection());
                if (model == null) return;

                // Follows the start-hook rules; here a null endHook also leads to a new downward
                // hook before the length is set.
                if (model.mNormal == Vector3d.ZERO)
                {
                    if (endHook == null || endHook.WgLen == 0)
                    {
                        endHook = new TelosModel
                        {
                            WgLen = 0,
                            mNormal = new Vector3d(0, 0, -1)
                        };
                    }

                    endHook.WgLen = model.WgLen;
                }
                else
                {
                    endHook = model;
                }

                cachedPoints = null;
            }
        }

        /// <summary>
        /// 是否绘制钢筋线
        /// </summary>
        [DisplayName("绘制钢筋线"), Category("屋面板钢筋")]
        public bool DrawLine
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return drawLine; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { drawLine = value; }
        }

        /// <summary>
        /// 钢筋方向文本
        /// </summary>
        [Category("屋面板钢筋"), DisplayName("钢筋方向")]
        public string FangXiang
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Even base codes are X bars and odd ones Y bars, so code 5 (base 1) shows "Y向".
                return GetBaseCode() % 2 == 0 ? "X向" : "Y向";
            }
        }

        #region 代码部分函数
        /// <summary>
        /// 主筋起始端方向
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Vector3d StartDirection()
        {
            // Uses the middle bar at index Count / 2 (2 for both 4 and 5 bars) and returns the
            // unit vector from its second point back to its first, pointing out of the bar at the
            // start end; with no bars it returns a zero vector. The index is computed before the
            // empty check but only used after it.
            int middle = Lines.Count / 2;

            if (Lines.Count == 0) return Vector3d.ZERO;
            else
                return (Lines[middle][0] - Lines[middle][1]).Normal();
        }

        /// <summary>
        /// 主筋结束端方向
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Vector3d EndDirection()
        {
            int middle = Lines.Count / 2;

            if (Lines.Count == 0) return Vector3d.ZERO;
            else
            {
                int count = Lines[middle].Length;
                // Unit vector from the second-last to the last point of the middle bar, pointing
                // out of the bar at its end; the bar needs at least two points.
                return (Lines[middle][count - 1] - Lines[middle][count - 2]).Normal();
            }
        }

        /// <summary>
        /// 绘制钢筋线时 备注文本
        /// </summary>
        internal string Remark
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Base codes 0 and 1 give "1" and codes 2 and 3 give "2", followed by ",XJ1" for
                // even and ",YJ1" for odd codes; base code 3 therefore yields "2,YJ1".
                string text = GetBaseCode() < 2 ? "1" : "2";
                text += GetBaseCode() % 2 == 0 ?
                    ",XJ1" :
                    ",YJ1";

                return text;
            }
        }
        #endregion
        /// <summary>
        /// Both hooks start as zero-length models with a zero normal, so the getters report "0",
        /// BuildDrawPoints can call Angle on them, and the setters can assign WgLen without meeting
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RooPlateGangJinArea()
        {
            Lines = new List<Point3d[]>();
            countOverride = 0;
            startHook = new TelosModel
            {
                mNormal = Vector3d.ZERO,
                WgLen = 0
            };

            endHook = new TelosModel
            {
                mNormal = Vector3d.ZERO,
                WgLen = 0
            };

            shapeCode = 0;
            drawLine = false;
            gripOffset = Vector2d.ZERO;
            labelPoint = new Point3d();
            cachedPoints = null;
        }

        /// <summary>
        /// 绘制钢筋线
        /// </summary>
        /// <param name="g"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Geometry g)
        {
            // BuildDrawPoints also writes labelPoint through its ref parameter, so the label
            // position is refreshed only when the cache is rebuilt, such as after a grip move,
            // transform or hook change.
            if (cachedPoints == null) cachedPoints = BuildDrawPoints(ref labelPoint);

            g.SetColor(this.Color);
            // The bar polyline is drawn inside a named group opened by StartName and closed by
            // EndName.
            g.StartName("KADEQOFd7L12");
            g.DrawPolyline(cachedPoints, 30);
            g.EndName();

            int first = 0;
            int count = cachedPoints.Count;

            // When a start hook point is drawn ("0": no hook, as BuildDrawPoints draws none), cachedPoints is one ahead of the bar points. Bar
            // segment i - first is then drawn between cachedPoints[i] and [i + 1].
            if (startModel != "0")
            {
                first = 1;
                // Edit id 4 links this hook-length text to case 4 of ReceiveInput, which feeds
                // typed text to startModel; id 5 below does the same for endModel.
                g.EditText(4);
                Geometry.DrawLineString(g, startHook.WgLen.ToString() ?? "", cachedPoints[0], cachedPoints[1], 100, 30, 0.7);
            }

            if (endModel != "0")
            {
                g.EditText(5);
                Geometry.DrawLineString(g, endHook.WgLen.ToString() ?? "", cachedPoints[count - 2], cachedPoints.Last(), 100, 30, 0.7);

                // Dropping the end hook tip from count limits the loop below to bar segments.
                count -= 1;
            }

            int totalFirst = startHook.WgLen + endHook.WgLen;
            int totalLast = totalFirst;

            // Each bar segment gets a label with the matching segment lengths of the first and
            // last bars, under edit id 110 plus the segment index, which ReceiveInput maps back by
            // subtracting 110. Example: with a start hook, i = 1 labels segment 0 between
            // cachedPoints[1] and [2] under id 110.
            for (int i = first; i < count - 1; i++)
            {
                var start = cachedPoints[i];
                var end = cachedPoints[i + 1];

                int firstLength = GeometryHelpers.RoundToTenth((Lines[0][i - first] - Lines[0][i + 1 - first]).Length());
                totalFirst += firstLength;

                int lastLength = GeometryHelpers.RoundToTenth((Lines.Last()[i - first] - Lines.Last()[i + 1 - first]).Length());
                totalLast += lastLength;

                g.EditText(110 + (i - first));
                Geometry.DrawLineString(g,
                    new SLongLength(firstLength, lastLength).ToString(),
                    start, end,
                    100, -130, 0.7);
            }

            g.SetColor(Color.White);

            double rotation = 0;
            Vector3d offsetDir = Vector3d.YAxis;
            // Odd base codes are Y bars, so their text is rotated a quarter turn and offset toward
            // negative X instead of positive Y.
            if (GetBaseCode() % 2 == 1)
            {
                rotation = Math.PI / 2;
                offsetDir = new Vector3d(-1, 0, 0);
            }

            Point3d textPoint = labelPoint + offsetDir * 30;

            if (Math.Abs(totalFirst - totalLast) < 5)
            {
                totalFirst = Math.Max(totalFirst, totalLast);
                totalLast = totalFirst;
            }

            // Edit id 1 ties the quantity text to case 1 of ReceiveInput, which parses it into
            // QuantitySpec.
            g.EditText(1);
            g.DrawString(QuantitySpec.RepString + "RO",
                textPoint, 120, rotation, 0.7, 2);

            offsetDir *= 130;

            // Without a number, a fixed placeholder is shown in a dark gray color instead of the
            // entity color.
            string label = BianHao;
            if (string.IsNullOrEmpty(label))
            {
                label = "KSyOrt5O";
                g.SetColor(VerClass.DarkGrayLine);
            }
            else g.SetColor(this.Color);

            // Codes above 3 leave out Remark. Example: number "B1", shape code 0 and group 3 give
            // "B1,1,XJ13".
            label += "," +
                (shapeCode > 3 ? "" : this.Remark) +
                this.GroupNumber;

            g.DrawString(label,
                textPoint, 120, rotation, 0.7, 0);

            //钢筋贯通线
            if (DrawLine)
            {
                int index = 0;
                foreach (var line in Lines)
                {
                    g.StartName("vp1VcLF6" + index.ToString());
                    g.DrawPolyline(line.Select(F => F.To2d()).ToList(), 1);
                    g.EndName();

                    index++;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool ReceiveInput(string txt, object data)
        {
            // data is the edit id that Draw passed to EditText; the cast throws if another type is
            // passed.
            int key = (int)data;
            switch (key)
            {
                case 0:
                    // A marker string is stripped before SLongLength.Extract parses the length;
                    // unparsable text or a value equal to the current Length returns false,
                    // otherwise the Length setter rescales the bars.
                    txt = txt.Replace("KN7diu1NJRE", "");

                    string lengthText = txt;
                    var newLength = SLongLength.Extract(ref lengthText);

                    if (newLength == null) return false;
                    if (Length == newLength.Value) return false;

                    Length = newLength.Value;
                    return true;
                case 1:
                    txt = txt.Replace("0Tdh4KWd4C", "");

                    // The text passes through JB.Replace before SL_JB_ZJ.Extract; a failed parse
                    // returns false without touching the spec.
                    txt = JB.Replace(txt, true);

                    var spec = SL_JB_ZJ.Extract(ref txt);
                    if (spec == null) return false;

                    QuantitySpec = spec.Value;

                    break;
                case 4:
                    this.startModel = txt;

                    return true;
                case 5:
                    this.endModel = txt;

                    return true;
                default:
                    txt = txt.Replace("QM8wAYM7rku", "");

                    // Ids from 110 upward become segment indexes, so id 112 edits segment 2; a
                    // parse failure or a first value of 0 is rejected, and after ChangeLength the
                    // cache is cleared so the labels are redrawn.
                    key -= 110;

                    string segmentText = txt;
                    var segmentLength = SLongLength.Extract(ref segmentText);
                    if (segmentLength == null || segmentLength.Value[0] == 0) return false;

                    ChangeLength(key, segmentLength.Value);
                    cachedPoints = null;

                    return true;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetGripPoints(List<Grip> grips)
        {
            // A single grip sits at the label position computed by the last BuildDrawPoints.
            grips.Add(new RooMoveGrip(labelPoint));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            // Only the label grip is handled: its 2D offset accumulates in gripOffset and the
            // cache is cleared, so the drawn bar and label shift while Lines stays unchanged.
            if (g is RooMoveGrip)
            {
                cachedPoints = null;
                gripOffset += offset.To2d();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetGripPanels(List<GripPanel> panels)
        {
            // The panel is placed 50 units from the label, along X for even base codes and along Y
            // for odd ones.
            panels.Add(new RoofSlabGripPanels.RoofSlabGripPanel(labelPoint.To2d() + (GetBaseCode() % 2 == 0 ? Vector2d.XAxis : Vector2d.YAxis) * 50, this));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Transform(Matrax3d m)
        {
            // Bar points are transformed in place, and hook normals and gripOffset follow the same
            // matrix; labelPoint is rebuilt from the moved bars on the next Draw because the cache
            // is cleared.
            if (Lines != null)
            {
                foreach (var line in Lines)
                {
                    for (int i = 0; i < line.Length; i++) line[i] = line[i].Transform(m);
                }
            }

            startHook.mNormal = startHook.mNormal.Transform(m);
            endHook.mNormal = endHook.mNormal.Transform(m);

            gripOffset = gripOffset.Transform(m);
            cachedPoints = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ReadFiele(SnowFile f)
        {
            // The base entity's data is read before this class's own block, in the same order
            // WriteFiele writes them.
            base.ReadFiele(f);
            Read(f);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            Write(f);
        }

        /// <summary>
        /// 修改钢筋的长度
        /// </summary>
        /// <param name="index">修改节点索引</param>
        /// <param name="newLength">节点修改之后的长度</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ChangeLength(int index, SLongLength newLength)
        {
            // newLength[0] is the first bar's length and newLength[1] the last's; step spreads the
            // difference evenly so bar i gets length + i·step. Example: 4 bars from 3000 to 3600
            // give a step of 200 and lengths 3000, 3200, 3400, 3600. A single bar gets a step of
            // 0.
            double length = newLength[0];
            double step = (Lines.Count < 2) ? 0 : (newLength[1] - newLength[0]) / (Lines.Count - 1);

            // A single-value length gives every bar the same length.
            if (newLength.IsOne)
            {
                length = newLength[0];
                step = 0d;
            }

            Point3d[] firstLine = Lines[0];
            int pointCount = firstLine.Length;

            // Index -1, or bars with only two points, resize the first segment symmetrically about
            // its midpoint, both ends moving by half the change; the directions come from the
            // first bar and are applied to every bar.
            if (index == -1 || Lines[0].Length == 2)
            {
                Vector3d backward = (firstLine[0] - firstLine[1]).Normal();
                Vector3d forward = (firstLine[1] - firstLine[0]).Normal();

                for (int i = 0; i < Lines.Count; i++)
                {
                    Point3d middle = Lines[i][0] + (Lines[i][1] - Lines[i][0]) * 0.5;
                    Lines[i][0] = middle + backward * length * 0.5;
                    Lines[i][1] = middle + forward * length * 0.5;

                    length += step;
                }
            }
            else if (index == 0)
            {
                Vector3d backward = (firstLine[0] - firstLine[1]).Normal();

                for (int i = 0; i < Lines.Count; i++)
                {
                    Lines[i][0] = Lines[i][1] + backward * length;

                    length += step;
                }
            }
            else if (index >= pointCount - 2)
            {
                pointCount -= 1;
                Vector3d forward = (firstLine[pointCount] - firstLine[pointCount - 1]).Normal();

                for (int i = 0; i < Lines.Count; i++)
                {
                    Lines[i][pointCount] = Lines[i][pointCount - 1] + forward * length;

                    length += step;
                }
            }
            else
            {
                length *= 0.5;
                step *= 0.5;

                Vector3d backward = (firstLine[index] - firstLine[index + 1]).Normal();
                Vector3d forward = (firstLine[index + 1] - firstLine[index]).Normal();

                for (int i = 0; i < Lines.Count; i++)
                {
                    double halfLength = (Lines[i][index + 1] - Lines[i][index]).Length() * 0.5;

                    Point3d middle = Lines[i][index] + forward * halfLength;

                    Vector3d backwardOffset = backward * length;
                    Vector3d forwardOffset = forward * length;

                    for (int j = 0; j < index; j++) Lines[i][j] += backward * (length - halfLength);
                    for (int j = index + 2; j < pointCount; j++) Lines[i][j] += forward * (length - halfLength);

                    Lines[i][index] = middle + backwardOffset;
                    Lines[i][index + 1] = middle + forwardOffset;
                    length += step;
                }
            }
        }

        /// <summary>
        /// 默认布置钢筋之后输出钢筋工程量
        /// </summary>
        /// <remarks>
        /// 按编号及方向分组输出
        /// </remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OutBook(Editor edit, BookOutput book, List<object> es)
        {
            // Only RooPlateGangJinArea entries are taken, each through Copy(); an empty selection
            // writes nothing.
            var findData = es.Where(F => F is RooPlateGangJinArea).Select(F => (RooPlateGangJinArea)((Entity)F).Copy()).ToList();
            if (findData.Count == 0) return;

            // Distinct numbers are collected and ordered with Grand.Text.SortText.
            var bianHao = new List<string>();
            findData.ForEach(F =>
            {
                if (!bianHao.Contains(F.BianHao)) bianHao.Add(F.BianHao);
            });
            bianHao.Sort((a, b) => global::Grand.Text.SortText(a, b));

            // Writes one book record per area, sorted by group number, under the given book name;
            // each record holds the outline points with one length per segment, followed by a
            // remark and the quantity spec.
            Action<List<RooPlateGangJinArea>, string> anOutF = (items, name) =>
            {
                items.Sort((a, b) => a.GroupNumber.CompareTo(b.GroupNumber));
                book.Name = name;

                foreach (var area in items)
                {
                    book.Start();
                    string angleText = "";

                    // MaxValue marks no angle; GetOutlinePoints then overwrites both entries with
                    // the hooks' Angle results.
                    double[] angles = new double[2] { double.MaxValue, double.MaxValue };
                    List<Point2d> points = area.GetOutlinePoints(angles);

                    Point3d[] firstLine = area.Lines[0];
                    Point3d[] lastLine = area.Lines.Last();
                    TelosModel hook = area.startHook;

                    // When the outline starts with a start-hook tip, outline point i corresponds
                    // to bar point i - 1, so shift becomes -1. Example: with a start hook, i = 2
                    // measures bar points 0 and 1.
                    int shift = 0;
                    for (int i = 0; i < points.Count; i++)
                    {
                        book.AddPoint(points[i].X, points[i].Y, 0);
                        book.AddJentou("", 0);

                        // Point 0 has no preceding segment, so only its point and an empty entry
                        // are written.
                        if (i == 0)
                        {
                            continue;
                        }

                        // Point 1 closes the start-hook segment, which is recorded with the hook
                        // length and its angle instead of a bar length.
                        if (i == 1)
                        {
                            if (angles[0] != double.MaxValue)
                            {
                                shift = -1;//跳过左侧顶端点
                                book.AddLength(Convert.ToInt32(hook.WgLen), 0);
                                angleText += GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(angles[0])).ToString() + "°|";
                                continue;
                            }
                        }

                        // From here on the hook in use is the end hook; the final outline point
                        // closes the end-hook segment, which adds the hook length and angle and
                        // ends the loop.
                        hook = area.endHook;
                        if (i == points.Count - 1)
                        {
                            if (angles[1] != double.MaxValue)
                            {
                                book.AddLength(Convert.ToInt32(hook.WgLen), 0);

                                angleText +=
                                    (angleText == "" ? "" : "|") +
                                    GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(angles[1])).ToString() + "°";
                                break;
                            }
                        }

                        int firstLength = GeometryHelpers.RoundToTenth((firstLine[i - 1 + shift] - firstLine[i + shift]).Length());
                        int lastLength = GeometryHelpers.RoundToTenth((lastLine[i - 1 + shift] - lastLine[i + shift]).Length());
                        // First- and last-bar lengths within 3 of each other are merged into one
                        // value, a tighter tolerance than the 5 used by Length.
                        if (Math.Abs(firstLength - lastLength) < 3)
                        {
                            firstLength = Math.Max(firstLength, lastLength);
                            lastLength = 0;
                        }

                        SLongLength segment = new SLongLength(firstLength, lastLength);
                        // When the whole area has one uniform length, only the first value is
                        // written for each segment.
                        if (!area.Length.IsOne)
                            book.AddLength(segment[0], segment[1]);
                        else
                            book.AddLength(segment[0], 0);
                    }

                    // The remark is the group number followed by "#|" and the collected angle
                    // text.
                    book.BeiZhu = area.GroupNumber + "#|" + angleText;
                    book.SLJBZJ = area.QuantitySpec;
                    book.End();
                }
            };

            // For each number, areas with codes above 3 are written first under the bare number
            // and removed from findData; the remaining base codes 0 to 3 are then each written as
            // their own book, with "_附加筋" added for codes 0 and 1 and the direction text at the
            // end. Example: number "B1" with base code 1 gives "B1_附加筋_Y向".
            foreach (var bh in bianHao)
            {
                var extra = findData.Where(F => F.BianHao == bh && F.shapeCode > 3).ToList();
                findData.RemoveAll(F => extra.Contains(F));
                anOutF(extra, bh);

                for (int i = 0; i < 4; i++)
                {
                    var group = findData.Where(F => F.BianHao == bh && F.GetBaseCode() == i).ToList();

                    if (group.Count == 0) continue;

                    string groupName = bh + (i < 2 ? "_附加筋" : "") + "_" + group[0].FangXiang;
                    anOutF(group, groupName);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<Point2d> BuildDrawPoints(ref Point3d labelPosition)
        {
            // With no bars the result is an empty list and labelPosition is left unchanged.
            if (Lines == null || Lines.Count == 0) return new List<Point2d>();

            //左侧倾角弧度 右侧倾角弧度
            double[] angles = new double[2]{
                double.MaxValue ,
                double.MaxValue
            };

            // Each hook's angle is taken against the direction out of its own end of the middle
            // bar.
            if (startHook != null) angles[0] = startHook.Angle(StartDirection());
            if (endHook != null) angles[1] = endHook.Angle(EndDirection());

            int middle = Lines.Count / 2;
            Point3d[] middleLine = Lines[middle];
            Point2d[] ends = new Point2d[2] { middleLine[0].To2d(), middleLine.Last().To2d() };

            //标注位置加上夹点偏移量
            labelPosition = (ends[0].Mid(ends[1]) + gripOffset).To3d();

            List<Point2d> points = middleLine.Select(F => F.To2d()).ToList();

            // The start hook tip is placed at angle -angles[0]; if it lands on the forward side of
            // the bar start, the direction is mirrored to π minus the angle so the hook points
            // away from the bar. Example: angle 0 on a bar running along +X gives (1, 0), which is
            // forward, so it becomes (-1, 0). The tip is inserted first, making the list one
            // longer at the front.
            if (angles[0] != double.MaxValue)
            {
                Vector2d lineDir = (ends[1] - ends[0]).Normal();

                //根据角度判断
                Vector2d hookDir = new Vector2d(Math.Cos(-angles[0]), Math.Sin(-angles[0])).Normal();
                Point2d hookPoint = points[0] + hookDir * startHook.WgLen;

                if ((lineDir * (hookPoint - ends[0])) > 0)
                {
                    //反转方向
                    hookDir = new Vector2d(Math.Cos(Math.PI - angles[0]), Math.Sin(Math.PI - angles[0])).Normal();
                    hookPoint = points[0] + hookDir * startHook.WgLen;
                }

                points.Insert(0, hookPoint);
            }

            // The end hook tip is placed at angles[1]; if its projection on the bar's end-to-end
            // direction falls short of the bar length, it points back over the bar and is flipped:
            // mirrored to π minus the angle above 90 degrees, or turned by π otherwise. Example:
            // 135 degrees on a bar along +X projects backward and is mirrored to 45 degrees.
            if (angles[1] != double.MaxValue)
            {
                Vector2d hookDir = new Vector2d(Math.Cos(angles[1]), Math.Sin(angles[1])).Normal();
                Point2d hookPoint = points.Last() + hookDir * endHook.WgLen;

                Vector2d lineVec = ends[1] - ends[0];
                double lineLength = lineVec.Length();

                double projection = (hookPoint - ends[0]) * lineVec.Normal();
                if (projection < lineLength)
                {
                    if (StaticDebugClass.ToDegrees(angles[1]) > 90)
                    {
                        //反转方向
                        hookDir = new Vector2d(Math.Cos(Math.PI - angles[1]), Math.Sin(Math.PI - angles[1])).Normal();
                    }
                    else
                    {
                        //反转方向
                        hookDir = new Vector2d(Math.Cos(angles[1] + Math.PI), Math.Sin(angles[1] + Math.PI)).Normal();
                    }
                }

                points.Add(points.Last() + hookDir * endHook.WgLen);
            }

            // Every point, hook tips included, is shifted by gripOffset, so the drawing moves
            // while Lines stays put.
            return points.Select(ApplyOffset).ToList();
        }

        /// <summary>
        /// 计算主筋(含端部)的轮廓点 并输出两端角度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<Point2d> GetOutlinePoints(double[] angles)
        {
            // Uses the first bar's end directions; the start hook's angle is taken against the end
            // direction and the end hook's against the start direction, and both are written into
            // the caller's array.
            Point3d[] firstLine = Lines[0];

            Vector3d startDir = (firstLine[0] - firstLine[1]).Normal();
            Vector3d endDir = (firstLine.Last() - firstLine[firstLine.Length - 2]).Normal();

            angles[0] = startHook.Angle(endDir);

            angles[1] = endHook.Angle(startDir);

            // A hook tip is added only for a hook the getters show ("0": none), as the book's segments expect.
            List<Point3d> points = new List<Point3d>(Lines[Lines.Count / 2]);
            if (startModel != "0")
                points.Insert(0, points[0] + startHook.MoveVec);

            if (endModel != "0")
                points.Add(points.Last() + endHook.MoveVec);

            // Even base codes are projected with ProjectToXZ and odd ones with ProjectToYZ, giving
            // the point list that OutBook writes.
            if (GetBaseCode() % 2 == 0) return points.Select(F => GeometryHelpers.ProjectToXZ(F)).ToList();
            else return points.Select(F => GeometryHelpers.ProjectToYZ(F)).ToList();
        }

        /// <summary>
        /// 在指定索引处分割钢筋区域
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal RooPlateGangJinArea SplitAt(int index)
        {
            // A single bar cannot be split and yields null. Bars 0 to index move to the returned
            // area and the rest stay here; index must be below Lines.Count, or reading
            // remaining[0] from an empty list throws. Example: 5 bars with index 1 give the new
            // area bars 0 and 1 and leave 2, 3 and 4 here.
            if (Lines.Count == 1) return null;

            var remaining = Lines.ToList();
            var removed = new List<Point3d[]>();
            while (index > -1)
            {
                removed.Add(remaining[0]);
                remaining.RemoveAt(0);//移除前段钢筋
                index--;
            }

            // Lines is replaced before Copy, and the copy's Lines is then overwritten with the
            // removed bars; both areas drop their caches and grip offsets, so each label returns
            // to its own bar midpoint.
            Lines = remaining.ToList();

            RooPlateGangJinArea part =
                (RooPlateGangJinArea)Copy();
            part.Lines = removed.ToList();

            ResetCache(true);
            part.ResetCache(true);
            return part;
        }

        /// <summary>
        /// 清除绘制缓存 可选重置夹点偏移量
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ResetCache(bool resetOffset = false)
        {
            cachedPoints = null;

            // With resetOffset, the label and drawn points return to the bar midpoint on the next
            // Draw.
            if (resetOffset)
            {
                gripOffset = Vector2d.ZERO;
            }
        }

        /// <summary>
        /// 区域钢筋绘制范围
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void GetBounds(double[] bounds)
        {
            // bounds holds min X, max X, min Y, max Y, min Z, max Z and is only ever widened, so
            // the caller seeds it, for example with infinities, and can pass it through several
            // areas.
            foreach (var line in Lines)
            {
                Bound3d box = new Bound3d(line);

                if (box.X1 < bounds[0]) bounds[0] = box.X1;
                if (box.X2 > bounds[1]) bounds[1] = box.X2;
                if (box.Y1 < bounds[2]) bounds[2] = box.Y1;
                if (box.Y2 > bounds[3]) bounds[3] = box.Y2;
                if (box.Z1 < bounds[4]) bounds[4] = box.Z1;
                if (box.Z2 > bounds[5]) bounds[5] = box.Z2;
            }
        }

        /// <summary>
        /// 区域钢筋主筋是否平行
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsParallelTo(RooPlateGangJinArea other)
        {
            // Compares the first segment of each area's first bar; an absolute dot product of at
            // least 0.9997 allows about 1.4 degrees of difference and treats opposite directions
            // as parallel.
            Vector2d dir1 = (Lines[0][0] - Lines[0][1]).To2d().Normal();
            Vector2d dir2 = (other.Lines[0][0] - other.Lines[0][1]).To2d().Normal();

            //夹角足够小时 可以进行联筋处理
            return Math.Abs(dir1 * dir2) >= 0.9997;
        }

        /// <summary>
        /// Appends a profile line as a new bar when it continues this area's pattern; every
        /// rejection returns false and leaves Lines unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool TryJoin(ProfileLine line, int spacing, Vector2d vd)
        {
            //主钢筋判断
            if (Lines.Last().Length != line.Points.Length) return false;

            double lastStart = 0;
            double lastEnd = 0;
            double lineStart = 0;
            double lineEnd = 0;

            //判断方向
            if (vd.Y == 1)
            {
                // When vd.Y is 1, bars are stacked in Y and their extents are read in X; a line
                // starting within 5 in Y of any existing bar counts as a duplicate and is
                // rejected. Otherwise X and Y swap roles.
                if (Lines.Count(F => Math.Abs(F[0].Y - line.Points[0].Y) < 5) > 0) return false;

                lastStart = Lines.Last()[0].X;

                lastEnd = Lines.Last().Last().X;

                lineStart = line.Points[0].X;

                lineEnd = line.Points.Last().X;
            }
            else
            {
                if (Lines.Count(F => Math.Abs(F[0].X - line.Points[0].X) < 5) > 0) return false;

                lastStart = Lines.Last()[0].Y;

                lastEnd = Lines.Last().Last().Y;

                lineStart = line.Points[0].Y;

                lineEnd = line.Points.Last().Y;
            }

            #region 判断绘制区间 钢筋线是否连续 是否可以合并
            // The new line's extent must overlap the last bar's by more than 5 and by at least 15
            // percent of the shorter one. Example: extents 0–3000 and 2600–5000 overlap by 400,
            // above 15 percent of 2400 (360), so they pass.
            double overlapEnd = Math.Min(lastEnd, lineEnd);
            double overlapStart = Math.Max(lastStart, lineStart);
            if (overlapStart >= overlapEnd - 5) return false;

            if (overlapEnd - overlapStart < Math.Min(lastEnd - lastStart, lineEnd - lineStart) * 0.15) return false;

            //与上一根钢筋的间距判断
            double distance = (line.FirstPoint2d() - Lines.Last()[0].To2d()) * vd;
            // The new line's start must lie one spacing, within 5, from the last bar's start,
            // measured along vd.
            if (Math.Abs(distance - spacing) > 5) return false;

            //端部弯钩判断
            if (line.StartMove != Vector3d.ZERO && (startHook == null || startHook.WgLen == 0)) return false;
            // Hook presence must match at both ends, and where the line carries a move vector the
            // existing hook must be Same as it.
            if (line.StartMove == Vector3d.ZERO && (startHook != null && startHook.WgLen != 0)) return false;
            if (line.EndMove != Vector3d.ZERO && (endHook == null || endHook.WgLen == 0)) return false;
            if (line.EndMove == Vector3d.ZERO && (endHook != null && endHook.WgLen != 0)) return false;

            if (line.StartMove != Vector3d.ZERO && !startHook.Same(line.StartMove)) return false;
            if (line.EndMove != Vector3d.ZERO && !endHook.Same(line.EndMove)) return false;

            //两根钢筋主筋长度的偏差
            double previousDelta = 0, lengthDelta = (Lines.Last()[0].To2d() - Lines.Last().Last().To2d()).Length();

            // lengthDelta first holds the last bar's straight end-to-end length, and previousDelta
            // holds the change from the bar before it to the last bar.
            if (Lines.Count > 1)
            {
                int previousIndex = Lines.Count - 2;
                previousDelta = lengthDelta - (Lines[previousIndex][0].To2d() - Lines[previousIndex].Last().To2d()).Length();
            }

            // lengthDelta becomes the new line's length minus the last bar's, the step it would
            // add.
            lengthDelta = (line.LastPoint2d() - line.FirstPoint2d()).Length() - lengthDelta;

            //防止 修改下钢筋拐点时 导致的不能连接问题
            if (Lines.Count > 1 && previousDelta == 0 && lengthDelta != 0) return false;
            // When two or more bars are equal, the new one must match exactly (the check above);
            // otherwise its step must stay within 20 of the previous step. Example: bars 3000 and
            // 3100 give a step of 100; a new 3195 (step 95) passes, a new 3300 (step 200) fails.
            if (previousDelta != 0 && Math.Abs(lengthDelta - previousDelta) > 20) return false;

            //判断拐点--拐点两侧保持在合理的范围
            if (Lines.Count > 1 && line.Points.Length > 2)
            {
                // For bent bars, each segment's length must change by nearly the same amount from
                // bar to bar: the change from previous to last and the change from last to new may
                // differ by at most 20.
                Point3d[] previousLine = Lines[Lines.Count - 2];
                Point3d[] lastLine = Lines.Last();
                Point3d[] newLine = line.Points.Select(F => F.To3d()).ToArray();

                for (int i = 0; i < previousLine.Length - 1; i++)
                {
                    double previousLength = (previousLine[i] - previousLine[i + 1]).Length();

                    double lastLength = (lastLine[i] - lastLine[i + 1]).Length();

                    double newLength = (newLine[i] - newLine[i + 1]).Length();

                    if (Math.Abs(lastLength - previousLength - (newLength - lastLength)) > 20) return false;
                }
            }

            // The accepted points are stored as 3D points.
            Lines.Add(line.Points.Select(F => F.To3d()).ToArray());

            #endregion

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        double GetSpacing(Vector2d vd)
        {
            // One bar has no spacing and gives -1; otherwise the result is the gap between the
            // first two bars' start points along vd, as a positive number.
            if (Lines.Count == 1) return -1;

            return Math.Abs((Lines[1][0] - Lines[0][0]).To2d() * vd);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool TryMerge(RooPlateGangJinArea other)
        {
            // Both areas need equal specs, the same point count where they meet, and matching
            // hooks at each end, either both absent or Same.
            if (rebarSpec != other.rebarSpec) return false;

            Point3d[] lastLine = Lines.Last();

            Point3d[] otherFirst = other.Lines[0];

            if (lastLine.Length != otherFirst.Length) return false;

            //预防特殊情况
            if (startHook != null && other.startHook == null) return false;
            if (startHook == null && other.startHook != null) return false;
            if (startHook != null && other.startHook != null && !startHook.Same(other.startHook)) return false;
            if (endHook != null && other.endHook == null) return false;
            if (endHook == null && other.endHook != null) return false;
            if (endHook != null && other.endHook != null && !endHook.Same(other.endHook)) return false;

            // Positions are measured along the bar axis, X for even codes and Y for odd ones,
            // relative to the start of this area's last bar: that bar covers 0 to lastLength and
            // the other area's first bar covers otherStart to otherEnd.
            Vector2d axis = GetBaseCode() % 2 == 0 ? Vector2d.XAxis : Vector2d.YAxis;

            double lastLength = (lastLine[0] - lastLine.Last()).To2d().Length();
            double otherStart = (otherFirst[0] - lastLine[0]).To2d() * axis;
            double otherEnd = (otherFirst.Last() - lastLine[0]).To2d() * axis;

            double overlapEnd = Math.Min(lastLength, otherEnd);
            double overlapStart = Math.Max(0, otherStart);

            //绘制区间不得相互覆盖
            if (overlapStart >= overlapEnd - 5) return false;

            //绘制区域不得有过大的偏移
            double otherLength = (otherFirst[0] - otherFirst.Last()).To2d().Length();
            // The overlap must exceed 5 and reach 10 percent of the shorter bar, a looser ratio
            // than TryJoin's 15 percent.
            if (overlapEnd - overlapStart < Math.Min(lastLength, otherLength) * 0.1) return false;

            bool hasVarying = false;
            // Each segment index is checked across all bars of both areas; any -1 from
            // CompareSegments rejects the merge, and a 2 marks that lengths vary across bars. The
            // segment count comes from this area's first bar.
            for (int segment = 0; segment < Lines[0].Length - 1; segment++)
            {
                List<Point3d[]> segments1 = new List<Point3d[]>();
                int next = segment + 1;
                for (int i = 0; i < Lines.Count; i++)
                {
                    segments1.Add(new Point3d[2] { Lines[i][segment], Lines[i][next] });
                }

                List<Point3d[]> segments2 = new List<Point3d[]>();
                for (int i = 0; i < other.Lines.Count; i++)
                {
                    segments2.Add(new Point3d[2] { other.Lines[i][segment], other.Lines[i][next] });
                }

                int result = CompareSegments(segments1, segments2);
                if (result == 2) hasVarying = true;
                if (result == -1) return false;
            }

            // Spacing is measured across the bars. When lengths vary, both areas must share a
            // spacing within 5, and the gap from this last bar to the other's first bar must equal
            // it within 5 so the length progression stays even.
            double spacing = GetSpacing(axis.Rotate90());
            double otherSpacing = other.GetSpacing(axis.Rotate90());

            if (Math.Abs(spacing - otherSpacing) > 5 & hasVarying) return false;

            if (hasVarying)
            {
                if (Math.Abs(Math.Abs((lastLine[0] - otherFirst[0]).To2d() * axis.Rotate90()) - spacing) > 5) return false;
            }

            // The override is kept only when either side had one. It is evaluated before the bars
            // are appended, while each side still counts its own.
            if (countOverride + other.countOverride != 0) countOverride = Convert.ToUInt32(QuantitySpec.SL + other.QuantitySpec.SL);

            // The other area's bars are appended and its Lines is set to null, so it cannot be
            // drawn or queried afterwards and callers should drop it.
            Lines.AddRange(other.Lines);
            other.Lines = null;

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        int CompareSegments(List<Point3d[]> ps1, List<Point3d[]> ps2)
        {
            // Returns 1 when the segment sets fit as equal lengths, 2 when they continue a varying
            // length progression, and -1 otherwise; each list holds one two-point segment per bar
            // at the same segment index.
            int firstLength1 = GeometryHelpers.RoundToTenth((ps1[0][0] - ps1[0][1]).Length());
            int firstLength2 = GeometryHelpers.RoundToTenth((ps2[0][0] - ps2[0][1]).Length());

            if (ps1.Count == 1 && ps2.Count == 1)
            {
                // Two single bars only need rounded lengths within 6 of each other.
                if (Math.Abs(firstLength1 - firstLength2) < 6) return 1;
                else return -1;
            }

            //共面判断
            RooArea3D area1 = null;
            RooArea3D area2 = null;

            // A side with at least two bars defines a plane from its first two segments, and two
            // such planes must have nearly parallel normals, using the same 0.9997 tolerance as
            // IsParallelTo.
            if (ps1.Count > 1)
                area1 = new RooArea3D(new List<Point3d>
                {
                    ps1[0][0],
                    ps1[0][1],
                    ps1[1][1],
                    ps1[1][0]
                });

            if (ps2.Count > 1)
                area2 = new RooArea3D(new List<Point3d>
                {
                    ps2[0][0],
                    ps2[0][1],
                    ps2[1][1],
                    ps2[1][0]
                });

            if (area1 != null && area2 != null && Math.Abs(area1.normal * area2.normal) < 0.9997)
                return -1;

            // When only one side has a plane, the heights at the single bar's segment ends must
            // lie within 5 of that plane at the matching plan positions.
            if (area1 == null && area2 != null)
            {
                if (Math.Abs(area2.LiftToPlane(ps1[0][0].To2d()).Z - ps1[0][0].Z) > 5) return -1;
                if (Math.Abs(area2.LiftToPlane(ps1[0][1].To2d()).Z - ps1[0][1].Z) > 5) return -1;
            }

            if (area1 != null && area2 == null)
            {
                if (Math.Abs(area1.LiftToPlane(ps1[0][0].To2d()).Z - ps2[0][0].Z) > 5) return -1;
                if (Math.Abs(area1.LiftToPlane(ps1[0][1].To2d()).Z - ps2[0][1].Z) > 5) return -1;
            }

            int lastLength1 = GeometryHelpers.RoundToTenth((ps1.Last()[0] - ps1.Last()[1]).Length());
            int lastLength2 = GeometryHelpers.RoundToTenth((ps2.Last()[0] - ps2.Last()[1]).Length());

            //判断主筋长度是否相同 以及长度变化
            SLongLength length1 = new SLongLength(firstLength1, lastLength1);
            SLongLength length2 = new SLongLength(firstLength2, lastLength2);

            // A side varies when its first and last lengths differ by more than 5 and the last is
            // positive.
            bool varying1 = Math.Abs(length1[0] - length1[1]) > 5 && length1[1] > 0;
            bool varying2 = Math.Abs(length2[0] - length2[1]) > 5 && length2[1] > 0;

            if (varying1 == varying2 && !varying1)
            {
                //主筋长度相同
                if (Math.Abs(length1[0] - length2[0]) < 6) return 1;
                else return -1;
            }

            // When only one side varies, two multi-bar sides are rejected, and a single-bar side
            // must continue the other side's step within 5. Example: this side 3000, 3100, 3200
            // followed by a single 3300 gives a growth of 100 and a gap of 100, so the result is
            // 2.
            if (varying1 != varying2)
            {
                //一侧长度渐变 一侧等长
                if (ps1.Count > 1 && ps2.Count > 1)
                    return -1;

                if (ps1.Count > 1)
                {
                    int index = ps1.Count - 2;

                    double previousLength = (ps1[index][0] - ps1[index][1]).Length();

                    double growth1 = lastLength1 - previousLength;
                    double gap1 = firstLength2 - lastLength1;

                    if (Math.Abs(growth1 - gap1) <= 5) return 2;
                }
                else if (ps2.Count > 1)
                {
                    // When the other side has the bars, its step from first to second bar must
                    // equal the jump from this last bar to its first. Example: a single 2900
                    // followed by 3000 and 3100 gives 100 and 100.
                    double secondLength = (ps2[1][0] - ps2[1][1]).Length();
                    double growth2 = secondLength - firstLength2;
                    double gap2 = firstLength2 - lastLength1;

                    if (Math.Abs(growth2 - gap2) <= 5) return 2;
                }

                return -1;
            }
            //两侧长度均渐变

            int prevIndex = ps1.Count - 2;

            // Both sides must use the same step within 5, and the jump from this last bar to the
            // other's first must equal that step. Example: 3000, 3100 followed by 3200, 3300 gives
            // steps of 100 and a jump of 100.
            double last1 = lastLength1;
            double prev1 = (ps1[prevIndex][0] - ps1[prevIndex][1]).Length();
            double first2 = firstLength2;
            double second2 = (ps2[1][0] - ps2[1][1]).Length();
            double step1 = last1 - prev1;
            double step2 = second2 - first2;
            if (Math.Abs(step1 - step2) > 5) return -1;
            if (Math.Abs(first2 - last1 - step1) > 5) return -1;

            return 2;
        }

        /// <summary>
        /// 根据钢筋轮廓线创建钢筋区域
        /// </summary>
        /// <param name="line"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RooPlateGangJinArea CreateFromLine(ProfileLine line, int code, JB_ZJ spec)
        {
            // A line that IsTooShort rejects gives null; otherwise the area starts with a single
            // bar built from the profile points.
            if (line.IsTooShort()) return null;

            var area = new RooPlateGangJinArea()
            {
                Lines = new List<Point3d[]> { line.Points.Select(F => F.To3d()).ToArray() },
                rebarSpec = spec,
            };

            area.SetShapeCode((byte)code);
            // The layer name joins a prefix chosen by whether the code is above 1, a suffix chosen
            // by code parity, and "_12"; code 3 gives "SAFECR2_中间筋_12".
            area.Layer = code > 1 ? "SAFECR2" : "SAFECR";

            area.Layer += "_";
            area.Layer += code % 2 == 0 ? "端部筋" : "中间筋";
            area.Layer += "_12";

            // Bar lines are shown when PlateCommands.SideMode is nonzero; codes 0 and 1 are drawn
            // white, all others magenta.
            area.DrawLine = (byte)PlateCommands.SideMode != 0;
            area.Color = code < 2 ? Color.White : Color.Magenta;

            // Hooks come from the profile's move vectors, using the normalized vector as direction
            // and its RoundToTenth length; a zero vector keeps the constructor's empty hook.
            if (line.StartMove != Vector3d.ZERO)
            {
                area.startHook = new TelosModel(line.StartMove.Normal(),
                    GeometryHelpers.RoundToTenth(line.StartMove.Length()));
            }

            if (line.EndMove != Vector3d.ZERO)
            {
                area.endHook = new TelosModel(line.EndMove.Normal(),
                    GeometryHelpers.RoundToTenth(line.EndMove.Length()));
            }

            return area;
        }

        /// <summary>
        /// 所占据区域
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Bound2d GetArea()
        {
            // Only the end points of the first and last bars are added, so bends inside the bars
            // do not widen the box.
            var box = Bound2d.Infinity;

            box.Add(Lines[0][0].To2d());
            box.Add(Lines[0].Last().To2d());

            if (Lines.Count > 1)
            {
                var lastLine = Lines.Last();

                box.Add(lastLine[0].To2d());
                box.Add(lastLine.Last().To2d());
            }

            return box;
        }

        /// <summary>
        /// 按位置为钢筋区域分配组号
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AssignGroupNumbers(List<RooPlateGangJinArea> data, int number = 1)
        {
            if (data.Count == 0) return;

            var first = data[0];

            //排序方向
            Vector2d sortVec = Vector2d.XAxis;
            if (first.GetBaseCode() % 2 == 0) sortVec = Vector2d.YAxis;

            var items = data.Select(F => new Tuple<RooPlateGangJinArea, Bound2d>(F, F.GetArea())).ToList();

            // Each pass merges the boxes of all remaining areas, takes those whose left edge lies
            // within 5 of the overall left edge as one column, orders it along the sort direction
            // from the merged box's start, and numbers it consecutively from number. Example:
            // areas with left edges 0, 2 and 4000 get 1 and 2 in the first pass and 3 in the
            // second.
            while (items.Count > 0)
            {
                Bound2d box = Bound2d.Infinity;
                items.ForEach(F => box.Merge(F.Item2));

                //基点
                Point2d basePoint = box.Start;
                var column = items.Where(F => Math.Abs(F.Item2.X1 - box.X1) < 5).ToList();
                column.Sort((a, b) =>
                {
                    Bound2d bound = a.Item2;

                    double distance = (bound.Start - basePoint) * sortVec;

                    return distance.CompareTo((b.Item2.Start - basePoint) * sortVec);
                });

                foreach (var item in column)
                {
                    item.Item1.GroupNumber = number;
                    // Codes of 3 and above are replaced by their base code, so 6 becomes 2 while 3
                    // stays 3.
                    if (item.Item1.shapeCode >= 3) item.Item1.SetShapeCode(item.Item1.GetBaseCode());
                    number++;
                }

                items.RemoveAll(F => column.Contains(F));
            }
        }
        #region IFileObject

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Read(IReadObject f)
        {
            // Both interface methods cast to SnowFile; any other reader or writer type throws.
            ReadData((SnowFile)f);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(IWriteObject f)
        {
            WriteData((SnowFile)f);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void WriteData(SnowFile f)
        {
            // A leading byte 0 serves as the format version; ReadData reads and skips it.
            f.WriteByte(0);

            // The field order here must match ReadData exactly, since the file carries no field
            // names.
            f.WriteByte(shapeCode);
            f.WriteUInt32(countOverride);
            f.WriteBool(DrawLine);

            f.WriteText(BianHao, VerClass.TextEncoding);
            f.WriteInt32(GroupNumber);

            f.WriteVector2d(gripOffset);

            // A null Lines is written as zero bars.
            int lineCount = Lines == null ? 0 : Lines.Count;
            f.WriteUInt32(Convert.ToUInt32(lineCount));
            if (Lines != null)
            {
                for (int i = 0; i < Lines.Count; i++) f.WritePoint3dArray(Lines[i]);
            }

            f.WriteObject(rebarSpec);

            // The flag is true when a hook is missing or has zero length, and in that case no
            // object follows; reading such a flag yields TelosModel.Empty.Clone(), so a
            // zero-length hook's direction is not kept.
            bool isEmpty = startHook == null || startHook.WgLen == 0;
            f.WriteBool(isEmpty);
            if (!isEmpty) f.WriteObject(startHook);

            isEmpty = endHook == null || endHook.WgLen == 0;
            f.WriteBool(isEmpty);
            if (!isEmpty) f.WriteObject(endHook);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ReadData(SnowFile f)
        {
            //版本号
            f.ReadByte();

            shapeCode = f.ReadByte();
            countOverride = f.ReadUInt32();
            DrawLine = f.ReadBool();
            BianHao = f.ReadText(VerClass.TextEncoding);
            GroupNumber = f.ReadInt32();

            gripOffset = f.ReadVector2d();

            // Lines is rebuilt from the stored count, and the cache is cleared at the end so the
            // next Draw works from the loaded bars; gripOffset comes back from the file rather
            // than being reset.
            Lines = new List<Point3d[]>();
            var lineCount = f.ReadUInt32();
            for (int i = 0; i < lineCount; i++)
            {
                Lines.Add(f.ReadPoint3dArray());
            }

            rebarSpec = f.ReadObject<JB_ZJ>();

            if (!f.ReadBool()) startHook = f.ReadObject<TelosModel>();
            else startHook = TelosModel.Empty.Clone();

            if (!f.ReadBool()) endHook = f.ReadObject<TelosModel>();
            else endHook = TelosModel.Empty.Clone();

            cachedPoints = null;
        }

        #endregion

        ///<summary>加上夹点偏移量</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Point2d ApplyOffset(Point2d F)
        {
            // BuildDrawPoints uses this to shift each drawn point by the grip offset.
            return F + gripOffset;
        }
    }
}
