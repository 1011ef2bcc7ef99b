/*
 * Holds a group of parallel bar paths drawn as one entity. bars stores each path as 3D points,
 * pData is a flattened copy of the first path, and joints records splices by their X spacing along
 * that copy. Edits typed into on-screen labels come back through ApplyEdit with the tag arrays
 * that drawLen registers, so both sides must keep the same tag layout. Any change to bars[0] has
 * to be followed by rebuilding pData, because drawing, lengths, joint positions and hook
 * directions read pData. Merge, split and join methods reshape paths, joints and hooks across two
 * instances, and WriteFiele and ReadFiele persist the state in one fixed field order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using Grand;
using Snow;
using System.Drawing;
using System.Windows.Forms;
using Etable;
using BeamSettings;

namespace UtilityBeam
{
    /// <summary>
    /// Abstract base for the bar entities: TotalLength throws here, and the table, partition and
    /// note methods only return defaults, so subclasses supply those.
    /// </summary>
    public abstract class BaseGangJinView : Entity
    {
        /// <summary>
        /// Perpendicular distance from a segment's midpoint to its length label, applied along the
        /// segment direction rotated by 90 degrees.
        /// </summary>
        static readonly int LabelOffset = 70;
        /// <summary>
        /// Offset added to the bracketed total-with-hooks label so it sits beside the plain length
        /// label at the same anchor.
        /// </summary>
        static readonly Vector3d HookLabelShift = new Vector3d(30, 0, 0);
        /// <summary>
        /// One point array per physical path. bars[0] is the reference path that pData, hook
        /// directions and joint positions are measured from; while barCount stays 0, the number of
        /// paths is the bar count.
        /// </summary>
        internal GangJinPoint[][] bars = new GangJinPoint[0][];
        /// <summary>
        /// 钢筋区域内容
        /// </summary>
        protected GangJinPoint[] pData;
        /// <summary>
        /// 接头信息
        /// </summary>
        internal ConnPointArray joints;
        /// <summary>
        /// 钢筋类型
        /// </summary>
        internal BeamGangJinType barType = BeamGangJinType.未知;
        /// <summary>
        /// 起始弯钩
        /// </summary>
        internal HookModel startHook;
        /// <summary>
        /// 终止弯钩
        /// </summary>
        internal HookModel endHook;
        /// <summary>
        /// 排数
        /// </summary>
        private ushort rowIndex = 0;
        /// <summary>
        /// 数量
        /// </summary>
        private ushort barCount = 0;
        /// <summary>
        /// Source of the spec: Spec reads its Pair and writes JunctionId and SectionId, Tier picks
        /// the waist suffix in GJTYPE, and SectionId gives the diameter for hooks.
        /// </summary>
        internal LayerKey layerKey;
        /// <summary>
        /// 备注
        /// </summary>
        private string note = "";
        /// <summary>
        /// 钢筋线宽
        /// </summary>
        private ushort lineWidth = 20;
        /// <summary>
        /// 接头钢筋长度字高
        /// </summary>
        private ushort jointTextHeight = 70;
        /// <summary>
        /// 钢筋数量级别字高
        /// </summary>
        private ushort countTextHeight = 200;
        /// <summary>
        /// 梁钢筋长度字高
        /// </summary>
        private ushort lengthTextHeight = 200;
        /// <summary>
        /// 弯钩长度字高
        /// </summary>
        private ushort hookTextHeight = 100;

        [TypeConverter(typeof(HookModelConverter))]
        [DisplayName("类型"), Category("钢筋")]
        public string GJTYPE
        {
            get
            {
                // Both waist types add a suffix picked by layerKey.Tier: tier 1 gets one text and
                // any other tier the other.
                string result = EnumHelper.GetDescription(barType);
                if (barType == BeamGangJinType.右腰筋 || barType == BeamGangJinType.左腰筋) result += layerKey.Tier == 1 ? "(扭筋)" : "(架立)";
                return result;
            }
        }

        [DisplayName("起端部"), Category("钢筋"), TypeConverter(typeof(HookModelConverter)), Entity(Matching = true)]
        public virtual string StartHook
        {
            get
            {
                // A missing hook reads as the fixed text 无 rather than null, so the property grid
                // always has a value to show.
                if (startHook == null) return "无";
                return startHook.ToString();
            }
            set
            {
                // The start hook is sized from the spec of the segment before the first joint,
                // which may carry its own fitting, matching what GetStartHookLength uses.
                JB_ZJ spec = Spec;
                if (JointCount > 0) spec = joints[0].ResolveFitting(spec);
                // ParseBarShape may return null for text it cannot turn into a hook, which leaves
                // the bar without a start hook.
                startHook = HookModel.ParseBarShape(value, barType, spec, true);
                // For the waist family with more than one path, the hook is marked reversed as
                // soon as any path starts at a different Y from the first, meaning the paths lie
                // on both sides; with all paths at one Y it stays as parsed.
                if (startHook != null && bars.Length > 1)
                {
                    if (GetCategory() == BeamGangJinType.左腰筋)
                    {
                        for (int dc = 1; dc < bars.Length; dc++)
                        {
                            if (bars[0][0].Y != bars[dc][0].Y)
                            {
                                startHook.IsReversed = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        [DisplayName("止端部"), Category("钢筋"), TypeConverter(typeof(HookModelConverter)), Entity(Matching = true)]
        public virtual string EndHook
        {
            get
            {
                if (endHook == null) return "无";
                return endHook.ToString();
            }
            set
            {
                JB_ZJ spec = Spec;
                // Unlike the start hook, the end hook always uses the bar's own Spec, which is the
                // spec GetSpecAt gives the tail after the last joint.
                endHook = HookModel.ParseBarShape(value, barType, spec, false);
                if (endHook != null && bars.Length > 1)
                {
                    if (GetCategory() == BeamGangJinType.左腰筋)
                    {
                        for (int dc = 1; dc < bars.Length; dc++)
                        {
                            if (bars[0][0].Y != bars[dc][0].Y)
                            {
                                endHook.IsReversed = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both hook lengths are recomputed on every read from the hook model and the diameter;
        /// they have no setter.
        /// </summary>
        [DisplayName("起端部长度"), Category("钢筋"), TypeConverter(typeof(HookModelConverter)), Entity(Matching = true)]
        public int StartHookLen
        {
            get { return GetStartHookLength(); }
        }

        [DisplayName("止端部长度"), Category("钢筋"), TypeConverter(typeof(HookModelConverter)), Entity(Matching = true)]
        public int EndHookLen
        {
            get { return GetEndHookLength(); }
        }

        /// <summary>
        /// Shown one-based: a Pai of 0 displays as 1.
        /// </summary>
        [DisplayName("排数"), Category("钢筋")]
        public string SPai { get { return (Pai + 1).ToString() ?? ""; } }

        [Browsable(false)]
        public int Pai
        {
            get { return rowIndex; }
            set { rowIndex = (ushort)value; }
        }

        [DisplayName("钢筋数量"), Category("钢筋")]
        public int SL
        {
            // Two counting modes: a nonzero barCount is an explicit count, while 0 means each path
            // in bars is one bar, so three paths read as 3.
            get { return barCount == 0 ? (bars == null ? 0 : bars.Length) : barCount; }
            set
            {
                // Only an explicit count can be changed; in path mode (barCount 0) the setter does
                // nothing, and so does a value of 0 or one above ushort.MaxValue.
                if (value > 0 && value <= ushort.MaxValue && barCount > 0) barCount = (ushort)value;
            }
        }

        [Browsable(false)]
        internal JB_ZJ Spec
        {
            // The spec lives in layerKey, so setting it rewrites JunctionId and SectionId and is
            // seen by every reader of layerKey.Pair.
            get { return layerKey.Pair; }
            set
            {
                layerKey.JunctionId = value.JB;
                layerKey.SectionId = value.ZJ;
            }
        }

        /// <summary>
        /// The bar's grade and diameter (its spec), as the joint-length lookup takes them.
        /// </summary>
        [Browsable(false)]
        internal JB_ZJ Diameter { get { return Spec; } }

        [Browsable(false)]
        internal int JointCount { get { return joints == null ? 0 : joints.Count; } }

        [DisplayName("直径级别"), Category("钢筋"), Entity(Matching = true)]
        public string JBZJ
        {
            get
            {
                return Spec.ToString();
            }
            set
            {
                // Extract works on a local copy of the text; text from which no spec can be
                // extracted leaves the spec unchanged.
                string t = value;
                JB_ZJ? newJB_ZJ = JB_ZJ.Extract(ref t, false);
                if (newJB_ZJ != null) Spec = (JB_ZJ)newJB_ZJ;
            }
        }

        [DisplayName("备注"), Category("钢筋"), Entity(Matching = true)]
        public string BeiZhu
        {
            get { return note; }
            set { note = value; }
        }

        [DisplayName("线宽"), Category("外观"), Entity(Matching = true)]
        public int LineWidth
        {
            get
            {
                // Waist bars are drawn 20 units wider whenever VerClass.BaseScale is not 1.0; the
                // stored width is not changed.
                if (VerClass.BaseScale != 1.0 && (barType == BeamGangJinType.左腰筋 || barType == BeamGangJinType.右腰筋))
                    return lineWidth + 20;
                return lineWidth;
            }
            set
            {
                // Clamped to 1..100 so the ushort field always holds a drawable width.
                if (value < 1) value = 1;
                if (value > 100) value = 100;
                lineWidth = (ushort)value;
            }
        }

        [DisplayName("接头长度字高"), Category("外观"), Entity(Matching = true)]
        public int JTHeight
        {
            get { return jointTextHeight; }
            set
            {
                // All four text heights share the same 50..1500 clamp.
                if (value < 50) value = 50;
                if (value > 1500) value = 1500;
                jointTextHeight = (ushort)value;
            }
        }

        [DisplayName("数量级别直径字高"), Category("外观"), Entity(Matching = true)]
        public int SJZHeight
        {
            get { return countTextHeight; }
            set
            {
                if (value < 50) value = 50;
                if (value > 1500) value = 1500;
                countTextHeight = (ushort)value;
            }
        }

        [DisplayName("长度字高"), Category("外观"), Entity(Matching = true)]
        public int LengthHeight
        {
            get { return lengthTextHeight; }
            set
            {
                if (value < 50) value = 50;
                if (value > 1500) value = 1500;
                lengthTextHeight = (ushort)value;
            }
        }

        [DisplayName("弯钩字高"), Category("外观"), Entity(Matching = true)]
        public int HookHeight
        {
            get { return hookTextHeight; }
            set
            {
                if (value < 50) value = 50;
                if (value > 1500) value = 1500;
                hookTextHeight = (ushort)value;
            }
        }

        public BaseGangJinView()
        {
            // Starts with no paths; pData stays null until paths are added and the projection
            // rebuilt.
            bars = new GangJinPoint[][] { };
            barType = BeamGangJinType.未知;
        }

        /// <summary>
        /// hook[0] is the start hook and hook[1] the end hook, each non-null one taken through
        /// Copy(); the path array goes through ToArray into the single entry of bars.
        /// </summary>
        public BaseGangJinView(GangJinPoint[] GJData, HookModel[] hook, LayerKey jbt, BeamGangJinType gjType, int Pai)
        {
            bars = new GangJinPoint[][] { GJData.ToArray() };
            barType = gjType;
            this.rowIndex = (ushort)Pai;
            this.layerKey = jbt;
            this.startHook = hook[0] != null ? hook[0].Copy() : null;
            this.endHook = hook[1] != null ? hook[1].Copy() : null;
            this.UpdateProjection();
        }

        /// <summary>
        /// Creates an explicit-count bar of the 未知 type, with barCount taken from sjz.SL and one
        /// path built from the 2D points.
        /// </summary>
        public BaseGangJinView(IList<Point2d> point, SL_JB_ZJ sjz)
        {
            barType = BeamGangJinType.未知;
            barCount = (ushort)sjz.SL;

            layerKey.JunctionId = sjz.JB;
            layerKey.SectionId = sjz.ZJ;

            GangJinPoint[] newArray = point.Select(F => new GangJinPoint(F)).ToArray();
            Overt.ArrayLastAdd(ref bars, newArray);
            this.UpdateProjection();
        }

        public BaseGangJinView(GangJinPoint[][] list, LayerKey jbt, BeamGangJinType gjType, int Pai)
        {
            // Paths come from GangJinPoint.CloneViaStream(list) rather than from list itself.
            bars = GangJinPoint.CloneViaStream(list);
            this.rowIndex = (ushort)Pai;
            this.barType = gjType;
            this.layerKey = jbt;
            this.UpdateProjection();
        }

        /// <summary>
        /// Rebuilds pData from bars[0] and sets the display color from the bar type; call it after
        /// bars or barType change.
        /// </summary>
        internal void UpdateProjection()
        {
            // The vertical haunch keeps X and Z, the 未知 type keeps X and Y, and every other type
            // keeps X only, so for them pData is a run along the X axis.
            if (barType == BeamGangJinType.垂直加腋筋)
                pData = bars[0].Select(F => new GangJinPoint(F.X, 0, F.Z)).ToArray();
            else
                pData = bars[0].Select(point => new GangJinPoint(point.X, barType == BeamGangJinType.未知 ? point.Y : 0, 0)).ToArray();
            switch (barType)
            {
                case BeamGangJinType.上部筋:
                    // Top bars alternate color by row parity: rows 0 and 2 get one color, row 1
                    // the other; bottom bars below do the same with their own pair.
                    Color = Pai % 2 == 0 ? Color.Magenta : Color.OrangeRed;
                    break;
                case BeamGangJinType.架立筋:
                    Color = Color.FromArgb(238, 121, 159);
                    break;
                case BeamGangJinType.左腰筋:
                case BeamGangJinType.右腰筋:
                    Color = Color.RoyalBlue;
                    break;
                case BeamGangJinType.上加腋筋:
                case BeamGangJinType.下加腋筋:
                case BeamGangJinType.垂直加腋筋:
                    Color = Color.Green;
                    break;
                case BeamGangJinType.下部筋:
                    Color = rowIndex % 2 == 0 ? Color.FromArgb(255, 128, 192) : Color.OrangeRed;
                    break;
                default:
                    Color = VerClass.WhiteHighlight;
                    break;
            }
        }

        /// <summary>
        /// 钢筋开始端点
        /// </summary>
        internal virtual GangJinPoint StartPoint
        {
            // Both ends read pData, so they are only valid once pData is built and holds at least
            // one point.
            get { return pData[0]; }
        }
        /// <summary>
        /// 钢筋终止端点
        /// </summary>
        internal virtual GangJinPoint EndPoint
        {
            get { return pData.Last(); }
        }

        internal virtual int TotalLength { get { throw new Exception("not run here"); } }

        /// <summary>
        /// Returns new outer and inner arrays holding the same points, so the result can be
        /// reordered or trimmed without touching bars.
        /// </summary>
        internal GangJinPoint[][] CloneBars()
        {
            var array = new List<GangJinPoint[]>();
            foreach (var at in bars)
            {
                array.Add(at.ToArray());
            }
            return array.ToArray();
        }

        /// <summary>
        /// Spec of the first segment: the first joint's resolved fitting when joints exist,
        /// otherwise the bar spec.
        /// </summary>
        internal JB_ZJ GetStartSpec()
        {
            JB_ZJ spec = Spec;
            if (JointCount > 0) spec = joints[0].ResolveFitting(spec);
            return spec;
        }

        internal JB_ZJ GetSpec() { return Spec; }

        /// <summary>
        /// True in explicit-count mode or for the 未知 type; Split and CopyFrom then treat the bar as
        /// a count rather than as separate paths.
        /// </summary>
        internal virtual bool IsCopyOrZiYouHua() { return barCount > 0 || barType == BeamGangJinType.未知; }

        /// <summary>
        /// A null or empty array stores null, so JointCount is the only emptiness test callers
        /// need; a non-empty one is stored through Duplicate().
        /// </summary>
        public void SetConnPointArray(ConnPointArray array) { this.joints = array == null || array.Count == 0 ? null : array.Duplicate(); }

        /// <summary>
        /// Applies a new spec in one of three ways. resetAll clears every joint's fitting so all
        /// segments take spec. Index -1 first pins the current Spec into each joint without a
        /// fitting, so only the tail read with Spec changes: with Spec A and spec B, every joint
        /// ends up with fitting A and Spec becomes B. Any other index sets that joint's fitting,
        /// flagging it only when it differs from Spec.
        /// </summary>
        private void ApplySpec(int index, JB_ZJ spec, bool resetAll)
        {
            ConnPoint cp;
            if (resetAll)
            {
                for (int dc = 0; dc < JointCount; dc++)
                {
                    cp = joints[dc];
                    cp.SetHasFitting(false);
                    // ConnPoint is a value type (it is used as ConnPoint?), so each change is
                    // copied out and written back through the indexer.
                    joints[dc] = cp;
                }
                Spec = spec;
            }
            else if (index == -1)
            {
                for (int dc = 0; dc < JointCount; dc++)
                {
                    cp = joints[dc];
                    if (cp.HasFitting()) continue;

                    cp.SetHasFitting(true);
                    cp.Fitting = Spec;
                    joints[dc] = cp;
                }
                Spec = spec;
            }
            else
            {
                cp = joints[index];
                cp.Fitting = spec;
                cp.SetHasFitting(spec != Spec);
                joints[index] = cp;
            }
        }

        /// <summary>
        /// Moves the first point of every path along the direction from its second point to its
        /// first, by amount units in the XY plane; a negative amount pulls the start inward. Each
        /// path needs at least two points.
        /// </summary>
        private void ExtendStart(int amount)
        {
            foreach (var at in bars)
            {
                Vector2d vec;
                Vector3d endp = at[0] - at[1];
                endp = endp.Normal();
                vec = endp.To2d();
                at[0] = at[0] + (vec * amount).To3d();
            }
        }

        /// <summary>
        /// Moves the last point of every path along its last segment direction by amount units; a
        /// negative amount shortens the end. Each path needs at least two points.
        /// </summary>
        internal void ExtendEnd(int amount)
        {
            foreach (var at in bars)
            {
                var Last = at.Last();
                Vector2d vec;
                Vector3d endp = Last - at[at.Length - 2];
                endp = endp.Normal();
                vec = endp.To2d();
                at[at.Length - 1] = Last + (vec * amount).To3d();
            }
        }

        /// <summary>
        /// side 0 splits the change between both ends by integer halving (101 gives 50 at each
        /// end), -1 moves only the start and 1 only the end; any other side moves nothing. pData is
        /// then rebuilt keeping X only.
        /// </summary>
        private void Extend(int amount, int side)
        {
            int ao = side == 0 ? amount / 2 : amount;

            // A zero change, or 1 or -1 with side 0, halves to 0 and returns before pData is
            // rebuilt.
            if (ao == 0) return;
            if (side == 0)
            {
                ExtendStart(ao);
                ExtendEnd(ao);
            }
            else if (side == -1) ExtendStart(ao);
            else if (side == 1) ExtendEnd(ao);

            pData = bars[0].Select(F => new GangJinPoint(F.X, 0, 0)).ToArray();
        }

        /// <summary>
        /// Trims every path at its head through TrimHeadInPlace and rebuilds pData. With
        /// shiftJoints the joints are re-based: each joint's absolute X is found from the old
        /// start, joints now before the new start are dropped, and the first remaining joint gets
        /// its span measured from the new start.
        /// </summary>
        internal void TrimHead(int amount, bool shiftJoints)
        {
            if (amount == 0) return;
            int X_1 = StartPoint.X;
            for (int dc = 0; dc < bars.Length; dc++)
            {
                GangJinPoint.TrimHeadInPlace(ref bars[dc], amount);
            }
            pData = bars[0].Select(F => new GangJinPoint(F.X, 0, 0)).ToArray();
            // With the old start at 0, spans of 1000 and 2000 and a new start of 1500, the joint
            // at 1000 is removed and the one at 3000 keeps a span of 1500.
            if (JointCount > 0 & shiftJoints)
            {
                while (JointCount > 0)
                {
                    int newX = X_1 + (int)joints[0].Span;
                    if (newX < StartPoint.X) joints.RemoveAt(0);
                    else
                    {
                        ConnPoint cp = joints[0];
                        cp.Span = (uint)(newX - StartPoint.X);
                        joints[0] = cp;
                        break;
                    }
                    X_1 = newX;
                }
            }
        }

        /// <summary>
        /// Trims every path at the tail and rebuilds pData; the joints are left unchanged.
        /// </summary>
        internal void TrimTail(int amount)
        {
            if (amount == 0) return;
            for (int dc = 0; dc < bars.Length; dc++)
            {
                GangJinPoint.TrimTailInPlace(ref bars[dc], amount);
            }
            pData = bars[0].Select(F => new GangJinPoint(F.X, 0, 0)).ToArray();
        }

        /// <summary>
        /// A bar with no pData or a single point is too short; otherwise the summed segment length
        /// of pData must reach 50.
        /// </summary>
        internal bool IsTooShort()
        {
            if (pData == null || pData != null && pData.Length == 1) return true;
            else
            {
                double fodist = 0;
                for (int dc = 0; dc < pData.Length - 1; dc++)
                {
                    fodist += (pData[dc + 1] - pData[dc]).Length();
                }
                return fodist < 50;
            }
        }

        /// <summary>
        /// Applies text typed into a label whose tag came from drawLen or the hook and joint
        /// labels. data[0] picks the edit: 0 spec and count, 1 a length, 2 a hook segment, 5 a
        /// joint field. Only the length edits that extend the paths return true; the other edits
        /// return false even after changing the bar.
        /// </summary>
        internal bool ApplyEdit(string text, object tag, IGarvoriaType lType)
        {
            object[] data = (object[])tag;
            if (string.IsNullOrWhiteSpace(text)) return false;
            // JB.Replace rewrites the text for spec parsing only; the length regex and the hook
            // and joint edits still read the original text.
            string replaceString = JB.Replace(text, true);
            switch ((int)data[0])
            {
                case 0:
                    {
                        SL_JB_ZJ? sjz = SL_JB_ZJ.Extract(ref replaceString, true);
                        if (sjz == null) return false;
                        replaceString = replaceString.ToUpper().TrimStart();
                        // The text left after the count and spec are extracted is uppercased, and
                        // an E in it makes the spec replace every joint's fitting; data[1] is the
                        // label's segment index, -1 for the whole bar.
                        ApplySpec((int)data[1], (JB_ZJ)sjz.Value, replaceString.Contains("E"));
                        // The count changes only when one was typed, and SL ignores it in path
                        // mode.
                        if (((SL_JB_ZJ)sjz).SL > 0) SL = ((SL_JB_ZJ)sjz).SL;
                        break;
                    }
                case 1:
                    switch (lType)
                    {
                        case IGarvoriaType.常规梁:
                            {
                                // Accepts an optional sign and digits only, such as -3200, +3200
                                // or 3200; the sign picks the end that moves: - the start, + the
                                // end, none both or whichever CompareHooks decides.
                                Regex regex = new Regex(@"^([\-\+]?)(\d+)$");
                                if (!regex.IsMatch(text)) return false;
                                System.Text.RegularExpressions.Match match = regex.Match(text);
                                int len = int.Parse(match.Groups[2].Value);
                                // Lengths under 50 and unchanged lengths are refused. data[1] is
                                // the segment index (-1 for the tail or the whole bar) and data[2]
                                // the length the label showed.
                                if (Math.Abs(len) < 50) return false;

                                int idx = (int)data[1];
                                int oldLen = (int)data[2];
                                if (oldLen == len) return false;
                                int dir = match.Groups[1].Value == "" ? 0 : (match.Groups[1].Value == "-" ? -1 : 1);
                                bool lenChanged = false;
                                // A start-side edit on a jointed bar moves joints instead of
                                // extending paths; dif is how much the start segment shortens,
                                // negative when it grows.
                                if (dir == -1 && JointCount > 0)
                                {
                                    int Index = idx == -1 ? 0 : idx;
                                    int dif = oldLen - len;
                                    if (idx == -1)
                                    {
                                        // Adds dif to the first span, removing joints whose span
                                        // would fall to zero or below and carrying their span into
                                        // dif.
                                        if (joints.Count > 0)
                                        {
                                            ConnPoint cpNext = joints[0];
                                            while (cpNext.Span + dif <= 0 && joints.Count > 0)
                                            {
                                                dif += (int)cpNext.Span;
                                                cpNext = joints[0];
                                                joints.RemoveAt(0);
                                            }
                                            if (joints.Count > 0)
                                            {
                                                cpNext.Span = (uint)(cpNext.Span + dif);
                                                joints[0] = cpNext;
                                                lenChanged = true;
                                            }
                                        }
                                    }
                                    else if (Index == 0) TrimHead(dif, true);
                                    else
                                    {
                                        // For an inner segment the typed length includes half of
                                        // each bounding joint, so that is taken off before it is
                                        // stored as the span: 3000 between joints of length 400
                                        // and 600 stores 2500.
                                        ConnPoint cpCurrent = joints[Index];
                                        len -= (cpCurrent.Length + joints[Index - 1].Length) / 2;
                                        cpCurrent.Span = (uint)len;
                                        joints[Index] = cpCurrent;
                                        ConnPoint cpNext = joints[0];
                                        while (cpNext.Span + dif <= 0 && joints.Count > 0)
                                        {
                                            dif += (int)cpNext.Span;
                                            joints.RemoveAt(0);
                                            cpNext = joints[0];
                                        }
                                        if (joints.Count > 0)
                                        {
                                            cpNext.Span = (uint)(cpNext.Span + dif);
                                            joints[0] = cpNext;
                                            lenChanged = true;
                                        }
                                    }

                                    if (lenChanged)
                                    {
                                        // When the first span changed, Item1 of the tuple
                                        // GetYuanCaiLen returns for the diameter caps each run:
                                        // while the first span minus its joint length exceeds it,
                                        // the span is split and a new joint is inserted at the
                                        // front.
                                        Tuple<int, List<BeamJieTouEnum>, int[]> jietou_lenString = GeometryHelpers.Setup.GetYuanCaiLen(layerKey.SectionId.ToInt32());
                                        if (jietou_lenString != null)
                                        {
                                            ConnPoint cp_temp = joints[0];
                                            while (jietou_lenString != null && (int)(cp_temp.Span - cp_temp.Length) > jietou_lenString.Item1)
                                            {
                                                dif = (int)joints[0].Span - jietou_lenString.Item1;
                                                cp_temp.Span = (uint)(jietou_lenString.Item1 - cp_temp.Length);
                                                joints[0] = cp_temp;
                                                cp_temp.Span = (uint)dif;
                                                joints.Insert(0, cp_temp);
                                            }
                                        }
                                    }

                                    // Joints lying beyond the current pData extent are then
                                    // removed by TrimBeyond.
                                    joints.TrimBeyond(pData[0].X, pData.Last().X);

                                }
                                else
                                {
                                    // A label tagged with a fifth entry of 1 showed the start hook
                                    // inside its total, so that hook length is taken off before
                                    // the checks.
                                    if (data.Length == 5 && joints != null && joints.Count > 0)
                                    {
                                        int type = (int)data[4];
                                        if (type == 1) len -= GetStartHookLength();
                                        if (len < 50) return false;
                                    }

                                    if (joints == null || joints.Count == 0)
                                    {
                                        // Without joints the straight part left after both hooks
                                        // must stay 50 or more; an unsigned edit lets CompareHooks
                                        // choose which end moves, and the paths are extended by
                                        // the difference.
                                        int LiuangeLen = GetStartHookLength() + GetEndHookLength();
                                        if ((len - LiuangeLen) < 50) return false;
                                        if (dir == 0) dir = HookModel.CompareHooks(startHook, endHook);
                                        Extend(len - oldLen, dir);
                                        return true;
                                    }
                                    int dif = len - oldLen;
                                    // With joints, a whole-bar edit that is not start-side
                                    // lengthens only the end.
                                    if (idx == -1 && dir != -1)
                                    {
                                        Extend(dif, 1);
                                        return true;
                                    }
                                    // Otherwise AdjustOffset moves the joint spacing, given the
                                    // length negated for start-side edits, and joints past the bar
                                    // ends are removed.
                                    joints.AdjustOffset(len * (dir == -1 ? -1 : 1), idx, dir == -1, lType);
                                    joints.TrimBeyond(pData[0].X, pData.Last().X);
                                }

                                break;
                            }
                    }
                    break;
                case 2:
                    switch ((int)data[2])
                    {
                        case -1:
                            // When the text equals VerClass.StartHookRemoveText the start hook is removed;
                            // any other text updates segment data[1] of the hook. data[2] is -1
                            // for the start hook and 1 for the end hook.
                            if (text == VerClass.StartHookRemoveText) startHook = null;
                            else startHook.TryUpdateSegment(text, (int)data[1]);
                            break;
                        case 1:
                            if (text == VerClass.EndHookRemoveText) endHook = null;
                            else endHook.TryUpdateSegment(text, (int)data[1]);
                            break;
                    }
                    break;
                case 5:
                    {
                        int idx = (int)data[1];
                        // data[1] is the joint index and data[2] the field: 0 sets the joint
                        // length from the first integer in the text (a negative result is
                        // refused), 1 sets the joint type, refusing text that parses to 无.
                        ConnPoint cp_temp = joints[idx];
                        switch ((int)data[2])
                        {
                            case 0:
                                int num = GeometryHelpers.ParseFirstInt(text);
                                if (num < 0) return false;
                                cp_temp.Length = (ushort)num;
                                break;
                            case 1:
                                BeamJieTouEnum jietouLx = ConnPoint.ParseJointType(text);
                                if (jietouLx == BeamJieTouEnum.无) return false;
                                cp_temp.SetJointType(jietouLx);
                                break;
                        }
                        joints[idx] = cp_temp;
                        break;
                    }
            }

            return false;
        }

        /// <summary>
        /// Draws length labels and the count-and-spec text along a path, registering each label
        /// with g.EditText so ApplyEdit later receives its tag. P is the segment index stored in
        /// the tag, -1 for the whole bar or the tail, and JtLen is the joint allowance added to the
        /// straight length.
        /// </summary>
        protected static void drawLen(Geometry g, string sjzString, int JtLen, int sHookLen, int eHookLen, int P, List<Point2d> Points, int lenHeight, int sjzHeight, int LineWidth, bool Is10)
        {
            // Near-duplicate points within 1 unit are dropped first, so a path with repeated
            // points still counts as straight.
            Points = GeometryHelpers.RemoveRedundantPoints(Points, 1);
            if (Points.Count == 2)
            {
                // A straight bar gets one label; with hooks, a bracketed total of hooks plus
                // length is drawn beside it, tagged with a fifth entry that is 1 when a start hook
                // is included.
                int eCount = sHookLen + eHookLen;
                double len = (Points[1] - Points[0]).Length();
                int lenJt = JtLen;
                // Is10 rounds the length to tens by its remainder: 1234.6 leaves 4.6 and rounds up
                // to 1240, while 1234 leaves 4 and stays 1230. Otherwise length plus allowance
                // goes to DataGridHelper.Round with 5.
                if (Is10)
                {
                    int removecount = (int)len / 10;
                    if (len % 10 > 4) removecount++;

                    lenJt += removecount * 10;
                }
                else lenJt = DataGridHelper.Round(len + lenJt, 5);

                Vector2d vec = (Points[1] - Points[0]).Normal();
                Point2d halfPoints = Points[0];
                // Labels sit at the segment midpoint, pushed LabelOffset sideways along the
                // direction rotated by 90 degrees.
                halfPoints = halfPoints.Mid(Points[1]) + vec.Rotate90() * LabelOffset;
                Point3d newPoints = halfPoints.To3d();
                if (eCount > 0)
                {
                    eCount += lenJt;
                    g.EditText(new object[] { 1, P, eCount, -1, sHookLen > 0 ? 1 : 0 });
                    g.DrawString(string.Format("({0})", eCount), newPoints + HookLabelShift, lenHeight, vec.Angle(), VerClass.EffectiveScale());
                }
                g.EditText(new object[] { 1, P, lenJt });
                g.DrawString(lenJt.ToString() ?? "", newPoints, lenHeight, vec.Angle(), VerClass.EffectiveScale(), eCount > 0 ? 2 : 1);

                // The count-and-spec text runs along the whole bar, offset by the line width plus
                // 230.
                int buchang = 230;
                g.EditText(new object[] { 0, P, sjzString });
                Geometry.DrawLineString(g, sjzString, Points[0], Points.Last(), sjzHeight, -LineWidth - buchang, VerClass.EffectiveScale());
            }
            else
            {
                // A bent path labels each segment with its length rounded by RoundToTenth; the
                // first segment adds eHookLen and the last adds sHookLen in a bracketed total, and
                // the spec text goes on the longest segment, the earliest one when lengths tie.
                int maxLen = 0;
                Point2d maxStart = default(Point2d);
                Point2d vaxEnd = default(Point2d);
                for (int dc = 0; dc < Points.Count - 1; dc++)
                {
                    Point2d startPoint = Points[dc];
                    Point2d endPoint = Points[dc + 1];

                    int len = GeometryHelpers.RoundToTenth((endPoint - startPoint).Length());
                    Vector2d vec = (endPoint - startPoint).Normal();

                    Point2d halfPoints = endPoint.Mid(startPoint) + vec.Rotate90() * LabelOffset;
                    Point3d newPoints = halfPoints.To3d();
                    int mode = 1;
                    double angle = vec.Angle();
                    if (dc == 0 && eHookLen > 0)
                    {
                        g.EditText(new object[] { 1, P, len + eHookLen, dc });
                        g.DrawString(string.Format("({0})", len + eHookLen), newPoints + HookLabelShift, lenHeight, angle, VerClass.EffectiveScale());
                        mode = 2;
                    }
                    else if (dc == Points.Count - 2 && sHookLen > 0)
                    {
                        g.EditText(new object[] { 1, P, len + sHookLen, dc, 1 });
                        g.DrawString(string.Format("({0})", len + sHookLen), newPoints + HookLabelShift, lenHeight, angle, VerClass.EffectiveScale());
                        mode = 2;
                    }
                    g.EditText(new object[] { 1, P, len, dc });
                    g.DrawString(len.ToString() ?? "", newPoints, lenHeight, angle, VerClass.EffectiveScale(), mode);

                    if (len > maxLen)
                    {
                        maxLen = len;
                        maxStart = startPoint;
                        vaxEnd = endPoint;
                    }
                }

                int buchang = 230;
                g.EditText(new object[] { 0, P, sjzString });
                Geometry.DrawLineString(g, sjzString, maxStart, vaxEnd, sjzHeight, -LineWidth - buchang, VerClass.EffectiveScale());
            }
        }

        /// <summary>
        /// Draws the bar only for the 常规梁 beam type; other types draw just the joint labels, and 未知
        /// draws nothing at all.
        /// </summary>
        public void Draw(Geometry g, IGarvoriaType lType)
        {
            if (lType == IGarvoriaType.未知) return;
            List<Point2d> Points = new List<Point2d>();
            switch (barType)
            {
                case BeamGangJinType.垂直加腋筋:
                    // The vertical haunch is drawn in the XZ plane, every other bar in XY.
                    Points = pData.Select(F => F.To2dXZ()).ToList();
                    break;
                default:
                    Points = pData.Select(F => F.To2d()).ToList();
                    break;
            }
            g.SetColor(Color);
            switch (lType)
            {
                case IGarvoriaType.常规梁:
                    {
                        // Without joints the bar is drawn as one piece with a single label and
                        // both hooks.
                        if (joints == null || joints.Count == 0)
                        {
                            drawLen(g, SL + Spec.RepString, 0, GetStartHookLength(), GetEndHookLength(), -1, Points, lengthTextHeight, countTextHeight, LineWidth, true);
                            ApplyHooks(Points, g);
                            g.DrawPolyline(Points, LineWidth);
                        }
                        else
                        {
                            // With joints the path is cut at each joint: each span is walked from
                            // the front of Points, whole segments are consumed while the span
                            // stays larger, and the last one is cut at the joint point, which
                            // becomes the first point of the next piece.
                            for (int dc = 0; dc < joints.Count; dc++)
                            {
                                List<Point2d> newPoints = new List<Point2d>();
                                ConnPoint cp = joints[dc];

                                newPoints.Add(Points[0]);

                                int X_1 = (int)cp.Span;
                                // With a span of 1500 and segments of 1000 and 2000, the first
                                // segment is taken whole, 500 remains, and the piece ends 500
                                // along the second segment.
                                while (X_1 > 0 && Points.Count > 1)
                                {
                                    Point2d p1 = Points[0], p2 = Points[1];
                                    Vector2d vec2 = p2 - p1;
                                    int len = GeometryHelpers.RoundToTenth((p2 - p1).Length());
                                    if (X_1 - len > 0)
                                    {
                                        newPoints.Add(p2);
                                        X_1 -= len;
                                        Points.RemoveAt(0);
                                    }
                                    else
                                    {
                                        vec2 = vec2.Normal();
                                        Point2d newP = p1 + vec2 * X_1;
                                        newPoints.Add(newP);
                                        Points[0] = newP;
                                        X_1 = 0;
                                    }
                                }
                                JB_ZJ spec = cp.ResolveFitting(Spec);
                                string liString = spec.RepString;
                                int len1 = dc == 0 ? GetStartHookLength() : 0;
                                // Joint lengths are rounded up to even, and a piece's label adds
                                // half of the joint at each of its ends; the first piece also
                                // carries the start hook.
                                int totalLen = cp.Length % 2 == 1 ? cp.Length + 1 : cp.Length;
                                int lastLen = joints[dc - 1].Length % 2 == 1 ? joints[dc - 1].Length + 1 : joints[dc - 1].Length;
                                drawLen(g, SL + liString, totalLen / 2 + (dc == 0 ? 0 : lastLen / 2), len1, 0, dc, newPoints, lengthTextHeight, countTextHeight, LineWidth, false);
                                // Joint marks are added to the piece's points before the polyline
                                // is drawn, so they become part of the drawn line; only the first
                                // piece gets the start hook.
                                if (dc > 0) AddJointMarks(joints[dc - 1], newPoints, true);
                                AddJointMarks(cp, newPoints, false);
                                if (dc == 0)
                                {
                                    ApplyStartHook(newPoints, g);
                                }
                                g.DrawPolyline(newPoints, LineWidth);
                                // After the last joint the remaining path is the tail: it takes
                                // the bar spec, the end hook and half of the last joint's length.
                                if (dc == joints.Count - 1 && Points.Count > 1)
                                {
                                    len1 = GetEndHookLength();
                                    drawLen(g, SL.ToString() + Spec.RepString, totalLen / 2, 0, len1, -1, Points, lengthTextHeight, countTextHeight, LineWidth, false);
                                    AddJointMarks(cp, Points, true);
                                    ApplyEndHook(Points, g);
                                    g.DrawPolyline(Points, LineWidth);
                                }
                            }
                        }
                        break;
                    }
            }
            DrawJointLabels(g, lType);
        }

        /// <summary>
        /// Adds points at one end of a piece to draw a joint glyph. 套筒 adds two points offset
        /// (LineWidth - 5) sideways at plus and minus len along the bar and pulls the end back by
        /// len + 55; 反丝套筒 and 挤锲连接 add one point offset (LineWidth + 5); other joint types add
        /// nothing. Needs at least two points.
        /// </summary>
        private void AddJointMarks(ConnPoint joint, List<Point2d> points, bool atStart)
        {
            if (points.Count < 2) return;
            Vector2d vec = (atStart ? points[0] - points[1] : points.Last() - points[points.Count - 2]).Normal(), vec2 = vec.Rotate90();
            int len = joint.GetRequiredLength();
            if (atStart)
            {
                switch (joint.GetJointType())
                {
                    case BeamJieTouEnum.套筒:
                        Point2d p1 = points[0] + vec * len + vec2 * (LineWidth - 5);
                        Point2d p2 = points[0] - vec * len + vec2 * (LineWidth - 5);
                        points[0] = points[0] - vec * (len + 55);
                        points.Insert(0, p2);
                        points.Insert(0, p1);
                        break;
                    case BeamJieTouEnum.反丝套筒:
                    case BeamJieTouEnum.挤锲连接:
                        Point2d p3 = points[0] + vec * len + vec2 * (LineWidth + 5);
                        points[0] = points[0] - vec * len;
                        points.Insert(0, p3);
                        break;
                }
            }
            else
            {
                switch (joint.GetJointType())
                {
                    case BeamJieTouEnum.套筒:
                        Point2d p1 = points.Last() + vec * len + vec2 * (LineWidth - 5);
                        Point2d p2 = points.Last() - vec * len + vec2 * (LineWidth - 5);
                        points[points.Count - 1] = points.Last() - vec * (len + 55);
                        points.Add(p2);
                        points.Add(p1);
                        break;
                    case BeamJieTouEnum.反丝套筒:
                    case BeamJieTouEnum.挤锲连接:
                        Point2d p3 = points.Last() + vec * len + vec2 * (LineWidth + 5);
                        points[points.Count - 1] = points.Last() - vec * len;
                        points.Add(p3);
                        break;
                }
            }
        }

        /// <summary>
        /// Draws a dimension for each joint within chazhi of x: a line at height Y from near the
        /// joint to near x with triangle arrowheads, and the distance in red. paity is -1 when the
        /// joint lies right of x and flips the arrows and the text offset.
        /// </summary>
        internal virtual void DrawLen(Geometry g, double x, int chazhi, double Y)
        {
            if (joints == null || joints.Count == 0) return;
            Vector2d[] exVec = new Vector2d[] { new Vector2d(60, 0), new Vector2d(0, -75), new Vector2d(0, 75) };
            double X_1 = StartPoint.X;
            for (int dc = 0; dc < joints.Count; dc++)
            {
                ConnPoint cp = joints[dc];
                X_1 += cp.Span;
                int paity = X_1 > x ? -1 : 1;
                int distDif = (int)(X_1 - x);
                if (Math.Abs(distDif) > chazhi) continue;
                Point2d pS = new Point2d(X_1 + 60 * paity, Y), pE = new Point2d(X_1 + 60 * paity - distDif - 120 * paity, Y);

                g.SetColor(Color.Blue);
                g.DrawPolyline(new List<Point2d> { pE, pS }, 80);
                List<Point2d> points = new List<Point2d>() { pE + exVec[0] * paity, pE + exVec[1], pE + exVec[2] };
                g.FillPolyline(points);
                points = new List<Point2d>() { pS - exVec[0] * paity, pS + exVec[1], pS + exVec[2] };
                g.FillPolyline(points);

                g.SetColor(Color.Red);
                Geometry.DrawLineString(g, Math.Abs(distDif).ToString() ?? "", new Point2d(pE.X, pE.Y + paity * 40), new Point2d(pS.X, pS.Y + paity * 40), 80, 0, VerClass.EffectiveScale());
            }
        }

        /// <summary>
        /// The start hook length uses the first segment's diameter, which a fitting on the first
        /// joint may change.
        /// </summary>
        internal int GetStartHookLength()
        {
            if (startHook == null) return 0;
            JB_ZJ j = Spec;
            if (JointCount > 0) j = joints[0].ResolveFitting(j);
            return startHook.CalculateWeight(j.ZJ.ToInt32());
        }

        /// <summary>
        /// The end hook length always uses the bar's own diameter.
        /// </summary>
        internal int GetEndHookLength()
        {
            if (endHook == null) return 0;
            HookModel hook = endHook;
            JB_ZJ j = Spec;
            return hook.CalculateWeight(j.ZJ.ToInt32());
        }

        private void DrawJointLabels(Geometry g, IGarvoriaType lType)
        {
            if (joints == null) return;
            if (lType == IGarvoriaType.未知) return;
            // Joint labels are placed from the first pData point and drawn at jointTextHeight.
            joints.DrawJoints(g, pData[0].To2d(), LineWidth, jointTextHeight);
        }

        /// <summary>
        /// Only 弯锚 hooks add 3D points. By default the hook points away from the bar along its
        /// first segment; a reversed waist hook turns back along the bar when the first path lies
        /// where the test picks: above for the left type, at the same Y for the right type.
        /// </summary>
        private List<Point3d> GetStartHookPoints(List<Point3d> points)
        {
            if (startHook == null) return new List<Point3d>();
            if (startHook.Kind != BeamHooKEnum._弯锚) return new List<Point3d>();
            Vector3d vec = points[0] - points[1];
            if (startHook.IsReversed && bars.Length != 0)
            {
                if (barType == BeamGangJinType.左腰筋 && bars[0][0].Y > points[0].Y)
                    vec = points[1] - points[0];
                else if (barType == BeamGangJinType.右腰筋 && bars[0][0].Y == points[0].Y)
                    vec = points[1] - points[0];
            }

            return startHook.GetPoints(points[0], vec.Normal(), true);
        }

        private List<Point3d> GetEndHookPoints(List<Point3d> points)
        {
            if (endHook == null) return new List<Point3d>();
            if (endHook.Kind != BeamHooKEnum._弯锚) return new List<Point3d>();
            Vector3d vec = points.Last() - points[points.Count - 2];
            if (endHook.IsReversed && bars.Length != 0)
            {
                if (barType == BeamGangJinType.左腰筋 && bars[0][0].Y > points[0].Y)
                    vec = points[points.Count - 2] - points[points.Count - 1];
                else if (barType == BeamGangJinType.右腰筋 && bars[0][0].Y == points[0].Y)
                    vec = points[points.Count - 2] - points[points.Count - 1];
            }

            return endHook.GetPoints(points.Last(), vec.Normal(), false);
        }

        /// <summary>
        /// Returns a path as 3D points with hook points around it: barIndex -1 uses pData,
        /// otherwise that path. End hook points are appended first and start hook points put in
        /// front, so the list runs from the start hook to the end hook.
        /// </summary>
        internal List<Point3d> GetPoints3d(int barIndex = -1)
        {
            var list = (barIndex == -1 ? pData : bars[barIndex]).Select(F => F.To3d()).ToList();
            if (endHook != null) list.AddRange(GetEndHookPoints(list));
            if (startHook != null)
            {
                List<Point3d> qList = GetStartHookPoints(list);
                qList.AddRange(list);
                list = qList;
            }
            return list;
        }

        /// <summary>
        /// Draws the start hook and, for 弯锚, puts its 2D points in front of Points. The direction
        /// comes from pData, so it does not depend on marks already added to Points; inserting each
        /// point at index 0 reverses the order GetHookPoints2d returns.
        /// </summary>
        internal void ApplyStartHook(List<Point2d> Points, Geometry g)
        {
            if (startHook == null || pData.Length < 2) return;
            HookModel hook = startHook;
            Vector2d vec;
            Vector3d endp = pData[0] - pData[1];
            endp = endp.Normal();
            vec = endp.To2d();
            // The diameter follows the first joint's fitting when joints exist, as in
            // GetStartHookLength.
            int ZJ = layerKey.SectionId.ToInt32();
            if (JointCount > 0)
            {
                ConnPoint cp = joints[0];
                JB_ZJ jbzj = cp.ResolveFitting(layerKey.Pair);
                ZJ = jbzj.ZJ.ToInt32();
            }
            // A null g skips drawing but still adds the hook points; other hook kinds are drawn
            // without adding points.
            if (g != null) hook.DrawHook(g, ZJ, barType, LineWidth, hookTextHeight, Points[0], vec, true);
            if (hook.Kind != BeamHooKEnum._弯锚) return;
            List<Point2d> newPoints = hook.GetHookPoints2d(Points[0], vec);
            if (newPoints != null && newPoints.Count > 0)
            {
                foreach (var at in newPoints) Points.Insert(0, new Point2d(at.X, at.Y));
            }
        }

        /// <summary>
        /// Same for the end hook, appending its points in order and always using the bar's own
        /// diameter.
        /// </summary>
        internal void ApplyEndHook(List<Point2d> Points, Geometry g)
        {
            if (endHook == null) return;
            HookModel hook = endHook;
            int count = pData.Length;
            Vector2d vec;
            Vector3d endp = pData[count - 1] - pData[count - 2];
            endp = endp.Normal();
            vec = endp.To2d();
            int ZJ = layerKey.SectionId.ToInt32();
            if (g != null) hook.DrawHook(g, ZJ, barType, LineWidth, hookTextHeight, Points.Last(), vec, false);
            if (hook.Kind != BeamHooKEnum._弯锚) return;
            List<Point2d> newPoints = hook.GetHookPoints2d(Points.Last(), vec);
            if (newPoints != null && newPoints.Count > 0)
                Points.AddRange(newPoints);
        }

        internal void ApplyHooks(List<Point2d> Points, Geometry g)
        {
            ApplyStartHook(Points, g);
            ApplyEndHook(Points, g);
        }

        public override void GetGripPoints(List<Grip> grips)
        {
        }

        public override bool DoubleClickEdit(DoubleClickEntity e)
        {
            // Opens the note dialog after clearing TopMost on the active form so the form cannot
            // cover it; returns false in every case.
            NoteDialog newBeiZhu = new NoteDialog(note);
            if (VerClass.ActiveForm != null) VerClass.ActiveForm.TopMost = false;
            if (newBeiZhu.ShowDialog() == DialogResult.OK)
            {
                this.note = newBeiZhu.BText;
            }
            return false;
        }

        /// <summary>
        /// Writes version 1, type, row, the line width and four text heights, layerKey, barCount, a
        /// flag byte, the flagged parts, color and note; ReadFiele reads the same order, so both
        /// must change together.
        /// </summary>
        public override void WriteFiele(SnowFile f)
        {
            f.WriteByte(1);//版本
            f.WriteByte((byte)this.barType);
            f.WriteUInt16(this.rowIndex);
            f.WriteUInt16(this.lineWidth);
            f.WriteUInt16(this.jointTextHeight);
            f.WriteUInt16(this.countTextHeight);
            f.WriteUInt16(this.lengthTextHeight);
            f.WriteUInt16(this.hookTextHeight);

            f.WriteObject(layerKey);
            f.WriteUInt16(this.barCount);

            // Flag bits: 0x01 start hook, 0x02 end hook, 0x04 non-empty joints, 0x08 non-empty
            // paths; a part is written only when its bit is set.
            byte data = 0;
            if (startHook != null) data |= 0x01;
            if (endHook != null) data |= 0x02;
            if (joints != null && joints.Count > 0) data |= 0x04;
            if (bars != null && bars.Length != 0) data |= 0x08;
            f.WriteByte(data);

            if ((data & 0x01) == 0x01) startHook.WriteFile(f);
            if ((data & 0x02) == 0x02) endHook.WriteFile(f);
            if ((data & 0x04) == 0x04) f.WriteObject(joints);
            if ((data & 0x08) == 0x08) GangJinPoint.WritePathList(f, bars);

            f.WriteColor(Color);
            f.WriteText(note, VerClass.TextEncoding);
        }

        public override void ReadFiele(SnowFile f)
        {
            // Version 0 data carries no note, so the note is read only for later versions.
            int ver = f.ReadByte();
            barType = (BeamGangJinType)f.ReadByte();
            rowIndex = f.ReadUInt16();
            // Read through the property, so the stored width is clamped to 1..100.
            LineWidth = f.ReadUInt16();
            jointTextHeight = f.ReadUInt16();
            countTextHeight = f.ReadUInt16();
            lengthTextHeight = f.ReadUInt16();
            hookTextHeight = f.ReadUInt16();

            layerKey = f.ReadObject<LayerKey>();
            barCount = f.ReadUInt16();

            int byteData = f.ReadByte();

            // An absent part reads as none, so a snapshot read back over a changed bar (undo) clears what was added.
            startHook = (byteData & 0x01) == 0x01 ? HookModel.ReadFile(f) : null;
            endHook = (byteData & 0x02) == 0x02 ? HookModel.ReadFile(f) : null;
            joints = (byteData & 0x04) == 0x04 ? f.ReadObject<ConnPointArray>() : null;
            // Without the paths bit, bars keeps whatever it held before the read.
            if ((byteData & 0x08) == 0x08) bars = GangJinPoint.ReadPathList(f).ToArray();
            Color = f.ReadColor();
            if (barType == BeamGangJinType.垂直加腋筋)
                pData = bars[0].Select(F => new GangJinPoint(F.X, 0, F.Z)).ToArray();
            else
            {
                // When no paths were read, bars becomes one path of one default point, so pData
                // has a single point and IsTooShort reports true.
                if (bars == null || bars.Length == 0 || bars[0] == null)
                {
                    bars = new GangJinPoint[][] { new GangJinPoint[1] };
                }
                pData = bars[0].Select(point => new GangJinPoint(point.X, barType == BeamGangJinType.未知 ? point.Y : 0, 0)).ToArray();
            }

            if (ver > 0) note = f.ReadText(VerClass.TextEncoding);
        }

        internal virtual void SetMovePoint(Vector3d vec) { }

        /// <summary>
        /// Table output, partition splitting and note lookup do nothing in the base; BookPartBreak
        /// reports true.
        /// </summary>
        internal virtual void BookTable(BookOutput bookOut, int GangJinCount, string BeiZhu, int Num) { }

        internal virtual bool BookPartBreak(PartitionLine line, bool IsDelLeft) { return true; }

        internal virtual string[] GetBeiZhu(List<Entity> RidgeAndPillar, int P) { return null; }

        /// <summary>
        /// Two bars count as the same for the table when spec, joint count, note, each joint and
        /// each joint's resolved spec match; paths and hooks are not compared.
        /// </summary>
        internal virtual bool BookSame(BaseGangJinView gangjin)
        {
            if (Spec != gangjin.Spec) return false;
            if (JointCount != gangjin.JointCount) return false;
            if (note != gangjin.note) return false;
            for (int index = 0; index < JointCount; index++)
            {
                ConnPoint connPoint = joints[index];
                ConnPoint otherConnPoint = gangjin.joints[index];
                if (!connPoint.MatchesPoint(otherConnPoint)) return false;
                JB_ZJ spec = Spec;
                spec = connPoint.ResolveFitting(spec);
                JB_ZJ jbOther = gangjin.Spec;
                jbOther = otherConnPoint.ResolveFitting(jbOther);
                if (spec != jbOther) return false;
            }
            return true;
        }

        public bool SortLayout(BaseGangJinView molde)
        {
            // True when the X ranges overlap by a positive length; bars that only touch end to
            // end, one ending at 3000 and the other starting at 3000, do not.
            return pData[0].X < molde.pData.Last().X && pData.Last().X > molde.pData[0].X;
        }

        /// <summary>
        /// 钢筋按照起始和终止点组装
        /// </summary>
        internal bool TryMerge(BaseGangJinView other)
        {
            // Merges only a matching bar, which may also mark this bar's hooks reversed, and takes
            // just other's first path.
            bool bn = IsSameAs(other, true);
            if (!bn) return false;
            Overt.ArrayLastAdd(ref bars, other.bars[0]);
            return true;
        }

        /// <summary>
        /// With split false returns this and null. Otherwise paths are sorted by the Y of their
        /// first point, highest first, and dealt alternately into two copies, so five paths give
        /// three and two; this bar's bars is left in sorted order.
        /// </summary>
        internal BaseGangJinView[] SplitAlternate(bool split)
        {
            if (!split) { return new BaseGangJinView[2] { this, null }; }
            bars = bars.OrderByDescending(F => F[0].Y).ToArray();
            var list1 = new List<GangJinPoint[]>();
            var list2 = new List<GangJinPoint[]>();

            for (int i = 0; i < bars.Length; i++)
            {
                if ((i % 2) == 0) list1.Add(bars[i]);
                else list2.Add(bars[i]);
            }
            BaseGangJinView baseGangJinViews1 = (BaseGangJinView)base.Copy(), baseGangJinViews2 = (BaseGangJinView)base.Copy();
            baseGangJinViews1.bars = list1.ToArray();
            baseGangJinViews2.bars = list2.ToArray();
            return new BaseGangJinView[2] { baseGangJinViews1, baseGangJinViews2 };
        }

        /// <summary>
        /// Packs a comparison summary: [0] start X, [1] end X, [2] and [3] CalculateWeight of each
        /// hook for the section diameter, [4] 1 when only one hook exists or MatchesGeometry finds
        /// the two differ, [5] the family as a byte, [6] 1 for several paths. A vertical haunch
        /// returns only [7] = 1.
        /// </summary>
        internal int[] GetSummary()
        {
            int[] summary = new int[8];
            var level = GetCategory();
            if (level == BeamGangJinType.垂直加腋筋)
            {
                summary[7] = 1;
                return summary;
            }
            summary[0] = pData[0].X;
            summary[1] = pData.Last().X;
            summary[2] = startHook == null ? 0 : startHook.CalculateWeight((int)layerKey.SectionId);
            summary[3] = endHook == null ? 0 : endHook.CalculateWeight((int)layerKey.SectionId);
            summary[5] = (byte)level;
            summary[6] = bars.Length > 1 ? 1 : 0;
            bool res = (startHook == null && endHook != null) || (startHook != null && endHook == null);
            if (startHook != null && endHook != null && !res)
                res = !startHook.MatchesGeometry(endHook, false);
            summary[4] = res ? 1 : 0;

            return summary;
        }

        /// <summary>
        /// 钢筋长度
        /// </summary>
        internal int GetLength(bool include)
        {
            // The length is the X distance between the ends of pData, not the length along any
            // bends.
            double totLen = pData.Last().X - pData[0].X;
            if (include)
            {
                totLen += GetStartHookLength() + GetEndHookLength();
            }
            return GeometryHelpers.RoundToTenth(totLen);
        }

        /// <summary>
        /// Removes the first joint whose position passes the bar end minus its own length, and
        /// every joint after it. With start 0, end 9000 and spans of 4000 and 4800, both of length
        /// 500, the second joint at 8800 passes 8500 and is removed.
        /// </summary>
        internal void TrimTrailingJoints()
        {
            if (JointCount == 0) return;
            int startX = StartPoint.X, endX = EndPoint.X, distCount = 0;

            for (distCount = 0; distCount < JointCount; distCount++)
            {
                startX += (int)joints[distCount].Span;
                if (startX > endX - joints[distCount].Length)
                {
                    break;
                }
            }
            int codeDist = JointCount - distCount;
            while (codeDist > 0)
            {
                joints.RemoveAt(JointCount - 1); codeDist--;
            }
        }

        /// <summary>
        /// Returns the X where segment idx starts: StartPoint.X for 0, the first joint's X for 1,
        /// and so on. A negative idx counts back from the joint count, and one above the count
        /// gives EndPoint.X; with start 100 and spans 1000 and 2000, idx 2 gives 3100.
        /// </summary>
        internal int GetJointX(int idx)
        {
            int lenCUont = StartPoint.X;
            if (joints == null) return lenCUont;
            if (idx < 0) idx += joints.Count;
            if (idx > joints.Count) return EndPoint.X;
            if (idx < 0) return lenCUont;
            for (int distCount = 0; distCount < idx; distCount++)
            {
                lenCUont += (int)joints[distCount].Span;
            }
            return lenCUont;
        }

        /// <summary>
        /// Returns the spec at X and the segment index through index: the joint whose span contains
        /// X, with its fitting applied, the joint count for the tail, or -1 when X is at or before
        /// the start, past the end, or there are no joints. An X exactly at a joint belongs to the
        /// segment before it.
        /// </summary>
        internal JB_ZJ GetSpecAt(int X, ref int index)
        {
            index = -1;
            if (joints == null || joints.Count == 0) return Spec;
            int lenCUont = StartPoint.X;
            JB_ZJ spec = Spec;
            if (X <= lenCUont) return joints[0].ResolveFitting(spec);

            for (int distCount = 0; distCount < joints.Count; distCount++)
            {
                int endX = lenCUont + (int)joints[distCount].Span;
                if (X >= lenCUont && X <= endX)
                {
                    index = distCount;
                    return joints[distCount].ResolveFitting(Spec);
                }
                lenCUont = endX;
                if (distCount == joints.Count - 1)
                {
                    endX = EndPoint.X;
                    if (X >= lenCUont && X <= endX)
                    {
                        index = distCount + 1;
                        return Spec;
                    }
                }
            }
            return Spec;
        }

        /// <summary>
        /// Edits the joint near X when FindJoint hits one, otherwise adds a joint at X.X. A new
        /// joint's span is measured from GetJointX(jtidx); it is appended when jtidx is -1 or past
        /// the end, or else inserted before joints[jtidx], whose span shrinks by the same amount so
        /// later joint positions stay where they were.
        /// </summary>
        internal int[] AddJoint(BeamJieTouEnum jzlx, JB_ZJ jtype, int jtsize, int jtidx, Point3d X)
        {
            var found = FindJoint(ref X, false);
            ConnPoint cscp = new ConnPoint();
            int oldX;

            if (found != null)
            {
                // FindJoint with NotSelect false wrote the hit joint's index into X.X.
                jtidx = (int)X.X;
                cscp = (ConnPoint)found;
                cscp.Length = (ushort)jtsize;
                cscp.SetJointType(jzlx);
                joints[jtidx] = cscp;
            }
            else
            {
                cscp.Length = (ushort)jtsize;
                cscp.SetHasFitting(jtype != Spec);
                cscp.SetJointType(jzlx);
                oldX = GetJointX(jtidx);
                cscp.Span = (uint)(X.X - oldX);
                // joints is null until the first joint is added.
                if (joints == null) joints = new ConnPointArray();
                if (jtidx == -1 || jtidx >= JointCount)
                {
                    joints.Add(cscp);
                    jtidx = joints.Count - 1;
                }
                else
                {
                    ConnPoint next = joints[jtidx];
                    next.Span -= cscp.Span;
                    joints[jtidx] = next;
                    joints.Insert(jtidx, cscp);
                }
            }
            // For a 套筒 outside the waist family with GJ_AutoDaJie set, returns a lap region of the
            // joint's X minus half its length, 0 and its length; otherwise null.
            if (GetCategory() == BeamGangJinType.左腰筋) return null;
            if (jzlx != BeamJieTouEnum.套筒) return null;
            cscp = joints[jtidx];
            if (!GeometryHelpers.Setup.GJ_AutoDaJie) return null;
            oldX = GetJointX(jtidx + 1);
            return new int[] { oldX - cscp.Length / 2, 0, cscp.Length };
        }

        /// <summary>
        /// Finds a joint whose X lies within half its length plus 10 of X.X, or within 85 for a
        /// joint of length 0: a joint at 3000 of length 400 is hit from 2790 to 3210. On a hit X.X
        /// becomes the joint's X when NotSelect is set, else its index.
        /// </summary>
        internal ConnPoint? FindJoint(ref Point3d X, bool NotSelect)
        {
            if (joints == null || joints != null && joints.Count == 0) return null;
            // With NotSelect the search runs only when HasLapJoint reports a lap joint.
            if (NotSelect)
                if (!joints.HasLapJoint())
                    return null;
            int tot = StartPoint.X;
            int nx = GeometryHelpers.RoundToTenth(X.X);
            for (int distCount = 0; distCount < joints.Count; distCount++)
            {
                int jointX = tot + (int)joints[distCount].Span;
                int tolerance = (joints[distCount].Length == 0 ? 75 : joints[distCount].Length / 2) + 10;
                if (nx >= jointX - tolerance && nx <= jointX + tolerance)
                {
                    X.X = NotSelect ? jointX : distCount;
                    return joints[distCount];
                }
                tot = jointX;
            }
            return null;
        }

        /// <summary>
        /// When both hooks exist and the joint read through index -1 is a 套筒, it becomes a 反丝套筒.
        /// </summary>
        internal void SetEndReverseSleeve()
        {
            if (joints == null || joints.Count == 0) return;
            if (startHook == null || endHook == null) return;
            if (!(joints[-1].GetJointType() == BeamJieTouEnum.套筒)) return;
            ConnPoint cp = joints[-1];
            cp.SetJointType(BeamJieTouEnum.反丝套筒);
            joints[-1] = cp;
        }

        /// <summary>
        /// Folds the detailed types into four families, each named by one member: 上部筋, 左腰筋, 垂直加腋筋
        /// and 下部筋; any other type gives 未知.
        /// </summary>
        internal BeamGangJinType GetCategory()
        {
            switch (barType)
            {
                case BeamGangJinType.架立筋:
                case BeamGangJinType.上部筋:
                    return BeamGangJinType.上部筋;
                case BeamGangJinType.左腰筋:
                case BeamGangJinType.右腰筋:
                    return BeamGangJinType.左腰筋;
                case BeamGangJinType.上加腋筋:
                case BeamGangJinType.下加腋筋:
                case BeamGangJinType.垂直加腋筋:
                    return BeamGangJinType.垂直加腋筋;
                case BeamGangJinType.下部筋:
                    return BeamGangJinType.下部筋;
            }
            return BeamGangJinType.未知;
        }

        // Callers name the bar family (GetCategory) in several ways: waist tests compare with 左腰筋
        // only, haunch tests with 垂直加腋筋 only.
        internal BeamGangJinType BeamGangJinType => GetCategory();
        internal BeamGangJinType GangJinType => GetCategory();
        internal BeamGangJinType GetBeamGangJinType() { return GetCategory(); }
        internal BeamGangJinType GetGangJinType() { return GetCategory(); }
        internal BeamGangJinType GetRebarType() { return GetCategory(); }
        internal BeamGangJinType GetRebarKind() { return GetCategory(); }

        /// <summary>
        /// 支座变跨
        /// </summary>
        internal void DetachFromSupport()
        {
            // Fixes the current count as an explicit count and replaces all paths with one built
            // from pData with Z set to 0, then highlights the bar.
            barCount = (ushort)SL;
            bars = new GangJinPoint[][] { pData.Select(F => new GangJinPoint(F.X, F.Y, 0)).ToArray() };
            Color = VerClass.WhiteHighlight;
        }

        /// <summary>
        /// Shifts only bars[0] and pData by -X, leaving other paths in place; pData needs at least
        /// as many points as bars[0].
        /// </summary>
        internal void ShiftX(int X)
        {
            for (int dc = 0; dc < bars[0].Length; dc++)
            {
                var newPoint = bars[0][dc]; newPoint.X -= X; bars[0][dc] = newPoint;
                newPoint = pData[dc]; newPoint.X -= X; pData[dc] = newPoint;
            }
        }

        internal virtual List<Entity> BuShenRu(BeamType GarvoriaType, List<Tuple<int, int, int, bool, bool>> rData)
        {
            return null;
        }

        /// <summary>
        /// 不伸入支座 copies hooks through the property setters, so they are re-parsed for this bar's
        /// type and spec, and copies the paths into new arrays, growing bars when it is shorter
        /// than source's. 炸开 shares source's hook objects and either copies the first path and
        /// count (count mode) or rebuilds bars from source's paths.
        /// </summary>
        internal void CopyFrom(BaseGangJinView source, ToolCopyGangJinType mode)
        {
            switch (mode)
            {
                case ToolCopyGangJinType.不伸入支座:
                    this.StartHook = source.StartHook;
                    this.EndHook = source.EndHook;
                    this.SetConnPointArray(source.joints);
                    if (bars == null || bars != null && bars.Length < source.bars.Length)
                        bars = source.bars.ToArray();
                    for (int dc = 0; dc < source.bars.Length; dc++)
                    {
                        bars[dc] = source.bars[dc].ToArray();
                    }
                    pData = source.pData.ToArray();
                    break;
                case ToolCopyGangJinType.炸开:
                    this.SetConnPointArray(source.joints);
                    this.startHook = source.startHook;
                    this.endHook = source.endHook;
                    if (IsCopyOrZiYouHua())
                    {
                        bars[0] = source.bars[0].ToArray();
                        barCount = source.barCount;
                        pData = bars[0].Select(F => new GangJinPoint(F.X, barType == BeamGangJinType.未知 ? F.Y : 0, 0)).ToArray();
                    }
                    else
                    {
                        bars = null;
                        foreach (var item in source.bars)
                        {
                            Overt.ArrayLastAdd(ref bars, item);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Splits splitCount bars off into a returned view, or returns null for a single bar, for
        /// two bars asked to give more than two, or when all bars are asked for. splitCount 0 means
        /// half, so 5 bars give 2.
        /// </summary>
        internal BaseGangJinView Split(int splitCount)
        {
            if (SL == 1) return null;
            if (SL == 2 && splitCount > 2) return null;
            if (splitCount == SL) return null;
            if (splitCount == 0) splitCount = SL / 2;
            BaseGangJinView copyView = null;
            // In count mode the counts divide: 6 split by 2 leaves 4 here and 2 in the copy.
            if (IsCopyOrZiYouHua())
            {
                copyView = (BaseGangJinView)base.Copy();
                copyView.SL = splitCount;
                SL -= splitCount;
                return copyView;
            }
            else
            {
                Vector2d vr;
                GangJinPoint basePoint = bars[0][0];
                Vector3d endp = bars[0][0] - bars[0][1];
                endp = endp.Normal();
                vr = endp.To2d().Rotate90();
                // Paths are ordered across the bar by their first point's offset along the
                // perpendicular of the first path's first segment.
                bars = bars.OrderBy(F => (F[0] - basePoint).To2d() * vr).ToArray();//按照垂直方向分配
                var listGJData = new List<GangJinPoint[]>();
                var indexList = new List<int>();
                bool reversed = (startHook != null && startHook.IsReversed) || (endHook != null && endHook.IsReversed);
                if (reversed)
                {
                    // Reversed, two-sided bars give the first splitCount paths in that order;
                    // others take every per-th path, so 6 paths split by 2 give indices 0 and 3.
                    for (int dc = 0; dc < splitCount; dc++)
                    {
                        indexList.Add(dc);
                        listGJData.Add(bars[dc]);
                    }
                }
                else
                {
                    int per = SL / splitCount;
                    for (int dc = 0; dc < splitCount; dc++)
                    {
                        int index = dc * per;
                        indexList.Add(index);
                        listGJData.Add(bars[index]);
                    }
                }
                // Removal runs from the highest index so the lower indices stay valid.
                while (indexList.Count > 0)
                {
                    Overt.ArrayRemoveAt(ref bars, indexList.Last());
                    indexList.RemoveAt(indexList.Count - 1);
                }
                copyView = (BaseGangJinView)base.Copy();
                copyView.bars = listGJData.ToArray();
                if (reversed)
                {
                    // Both views recompute their side from the Y of the copy's first path.
                    UpdateWaistSide(copyView.bars[0][0].Y);
                    copyView.UpdateWaistSide(copyView.bars[0][0].Y);
                }
                return copyView;
            }
        }

        /// <summary>
        /// Sets hook reversal and side. If every path starts at the first path's Y the bar is
        /// one-sided: its hooks are not reversed, and its type becomes 右腰筋 with plane normal
        /// ZAxis.R() below flipY, or 左腰筋 with ZAxis otherwise. The end hook's side is set even when
        /// the paths differ in Y.
        /// </summary>
        private void UpdateWaistSide(double flipY)
        {
            bool flipY2 = true;
            for (int dc = 1; dc < bars.Length; dc++)
            {
                flipY2 = bars[dc][0].Y == bars[0][0].Y;
                if (!flipY2) break;
            }
            if (startHook != null)
            {
                startHook.IsReversed = !flipY2;
                if (flipY2)
                {
                    if (bars[0][0].Y < flipY)
                    {
                        startHook.PlaneNormal = Vector3d.ZAxis.R();
                        this.barType = BeamGangJinType.右腰筋;
                    }
                    else
                    {
                        startHook.PlaneNormal = Vector3d.ZAxis;
                        this.barType = BeamGangJinType.左腰筋;
                    }
                }
            }
            if (endHook != null)
            {
                endHook.IsReversed = !flipY2;
                if (bars[0][0].Y < flipY)
                {
                    endHook.PlaneNormal = Vector3d.ZAxis.R();
                    this.barType = BeamGangJinType.右腰筋;
                }
                else
                {
                    endHook.PlaneNormal = Vector3d.ZAxis;
                    this.barType = BeamGangJinType.左腰筋;
                }
            }
        }

        /// <summary>
        /// Aligns this bar's ends with source and takes its joints, hooks and spec. Joints are set
        /// before StartHook so the re-parsed start hook sees source's first-joint fitting, while
        /// both hooks are parsed before Spec changes.
        /// </summary>
        internal void MatchExtent(BaseGangJinView source)
        {
            int dc = source.StartPoint.X - pData[0].X;
            int dc2 = source.EndPoint.X - pData.Last().X;
            TrimHead(dc, false);
            TrimTail(-dc2);
            SetConnPointArray(source.joints);
            StartHook = source.StartHook;
            EndHook = source.EndHook;
            Spec = source.Spec;
        }

        /// <summary>
        /// Writes the spec at that end into spec whatever the result, the first segment's at the
        /// start; returns true only for a hook of kind 弯锚, 135度勾 or 180度勾.
        /// </summary>
        internal bool CanConnectAt(bool atStart, ref JB_ZJ spec)
        {
            HookModel hook = atStart ? startHook : endHook;
            spec = Spec;
            if (atStart) spec = GetStartSpec();
            if (hook == null) return false;
            if (hook.Kind != BeamHooKEnum._弯锚 && hook.Kind != BeamHooKEnum._135度勾 &&
                hook.Kind != BeamHooKEnum._180度勾) return false;
            return true;
        }

        /// <summary>
        /// Splits the bar into thirds with distX = length / 3 + 1: for 0 to 3000, X below 1001 is
        /// 开始, above 1999 is 结束, anything else 中间.
        /// </summary>
        internal ToolWeiZhiEnum GetPosition(Point3d pt)
        {
            int startX = StartPoint.X, endX = EndPoint.X;
            int distX = (endX - startX) / 3 + 1;
            if (pt.X < startX + distX) return ToolWeiZhiEnum.开始;
            if (pt.X > endX - distX) return ToolWeiZhiEnum.结束;
            return ToolWeiZhiEnum.中间;
        }

        /// <summary>
        /// Joins other's joints onto this bar's at its end. If the spec differs across the join,
        /// joints without a fitting keep the old spec and a joint with fitting jtype is added,
        /// typed by the setup or 套筒 when the setup gives 无. Spec then becomes other's, and other's
        /// joints after the join point are appended, the first re-based to the last joint here.
        /// </summary>
        private void MergeJoints(BaseGangJinView other, BeamType beamType)
        {
            int lenCUont = EndPoint.X;
            JB_ZJ jtype = GetSpec();
            int jtidx = -1;
            JB_ZJ newtype = other.GetSpecAt(lenCUont, ref jtidx);
            ConnPointArray connPointArray = new ConnPointArray();
            if (JointCount > 0) connPointArray = joints.Duplicate();
            if (jtype != newtype)
            {
                for (int dc = 0; dc < connPointArray.Count; dc++)
                {
                    ConnPoint cp = connPointArray[dc];
                    // Joints that already have a fitting keep it.
                    if (cp.HasFitting()) continue;

                    cp.SetHasFitting(true);
                    cp.Fitting = Spec;
                    connPointArray[dc] = cp;
                }

                var jointKind = GeometryHelpers.Setup.GetJointTypeByPosition(this.GetCategory(), jtype.ZJ.ToInt32());
                if (jointKind == BeamJieTouEnum.无) jointKind = BeamJieTouEnum.套筒;
                ConnPoint cp1 = new ConnPoint();
                cp1.SetJointType(jointKind);
                cp1.SetHasFitting(true);
                cp1.Fitting = jtype;
                bool opp = this.GetCategory() == BeamGangJinType.左腰筋;
                bool destid = opp && other.layerKey.Tier == 1;
                cp1.Length = (ushort)GeometryHelpers.Setup.GetJointLength(jointKind, beamType, opp, destid, jtype);
                // The added joint's span runs from the last joint here, or the start, to other's
                // start X.
                cp1.Span = (uint)(other.StartPoint.X - GetJointX(JointCount));
                connPointArray.Add(cp1);
                joints = connPointArray;
            }
            Spec = other.Spec;
            if (other.joints != null && other.joints.Count > 0)
            {
                ConnPointArray addArray = other.joints.Duplicate();
                // jtidx from GetSpecAt counts how many of other's joints lie before the join;
                // those are dropped.
                int oldX1 = jtype != newtype ? other.StartPoint.X : other.GetJointX(jtidx);
                while (jtidx > 0)
                {
                    addArray.RemoveAt(0);
                    jtidx--;
                }
                if (addArray.Count > 0)
                {
                    lenCUont = JointCount == 0 ? StartPoint.X : GetJointX(JointCount);
                    int difX = oldX1 + (int)addArray[0].Span - lenCUont;
                    ConnPoint cp = addArray[0];
                    cp.Span = (uint)difX;
                    addArray[0] = cp;
                    for (int dc = 0; dc < addArray.Count; dc++) connPointArray.Add(addArray[dc]);
                }
            }
            this.SetConnPointArray(connPointArray);
        }

        /// <summary>
        /// Joins other onto this bar's end, taking its joints, end position and end hook and
        /// keeping the smaller count. Extra bars go into the returned view: a copy of other with
        /// its surplus, or this bar's copy taken before merging with its surplus; null when the
        /// counts match. With 4 here and 6 in other, this keeps 4 and returns a copy of other with
        /// 2.
        /// </summary>
        internal BaseGangJinView JoinEnd(BaseGangJinView other, BeamType beamType)
        {
            int minCount = Math.Min(barCount, other.barCount);
            int poin = this.EndPoint.X, distX = poin - other.EndPoint.X;
            BaseGangJinView baceGangJinView = (BaseGangJinView)base.Copy();

            MergeJoints(other, beamType);

            // distX is this end minus other's end, so trimming the tail by it moves this end to
            // other's end.
            TrimTail(distX);
            this.EndHook = other.EndHook;
            // Taken before SL is overwritten: above 0 other has the extra bars, below 0 this had them.
            int wumannei = other.barCount - barCount;
            this.SL = minCount;
            if (wumannei == 0) baceGangJinView = null;
            else if (wumannei > 0)
            {
                baceGangJinView = (BaseGangJinView)other.Copy();
                baceGangJinView.SL = wumannei;

                other.barCount = 0;
            }
            else
            {
                other.barCount = 0;
                baceGangJinView.SL = -wumannei;
                other.barCount = 0;
            }

            // other's bars are taken over on every branch, so its paths are cleared.
            other.pData = null;
            other.bars = null;
            return baceGangJinView;
        }

        /// <summary>
        /// Joins each path of the side with fewer bars to the nearest path of the other side,
        /// splicing each pair into one path. Unpaired paths go to the returned view, a copy of
        /// other or of this bar taken before merging when this had more, or null when none remain;
        /// other is emptied and its end hook taken.
        /// </summary>
        internal BaseGangJinView JoinPaths(BaseGangJinView other, BeamType beamType)
        {
            BaseGangJinView baceGangJinView = (BaseGangJinView)base.Copy();
            MergeJoints(other, beamType);
            var swapped = this.SL > other.SL;
            GangJinPoint[][] topList;
            GangJinPoint[][] botList;
            GangJinPoint[][] ownBars = this.CloneBars();
            GangJinPoint[][] otherBars = other.CloneBars();

            if (swapped)
            {
                GangJinPoint[][] temp = ownBars;
                ownBars = otherBars;
                otherBars = temp;
            }
            var state = new List<Tuple<GangJinPoint[], int, GangJinPoint>>();
            for (int a_index = 0; a_index < ownBars.Length; a_index++)
            {
                var disVal = 0;
                var disIdx = -1;
                var lpVal = 0;
                GangJinPoint LP = new GangJinPoint();
                GangJinPoint[] gjived = ownBars[a_index];
                for (int b_index = 0; b_index < otherBars.Length; b_index++)
                {
                    GangJinPoint[] topData = gjived, botData = otherBars[b_index];
                    if (swapped)
                    {
                        GangJinPoint[] tempData = topData;
                        topData = botData;
                        botData = tempData;
                    }
                    // projection[1] is the distance used to pick the nearest path and
                    // projection[0] the number of leading points later removed from the bottom
                    // path; a distance of 0 ends the search.
                    var projection = new int[] { -1, int.MaxValue };
                    LP = GangJinPoint.ProjectOntoPolyline(botData, topData.Last(), projection);
                    var newXs = projection[1];

                    // Keeps the first path found with the smallest distance; each chosen path is
                    // removed so no path is paired twice.
                    if (disIdx == -1 || (disIdx != -1 && newXs < disVal))
                    {
                        lpVal = projection[0];
                        disVal = newXs;
                        disIdx = b_index;
                    }
                    if (newXs == 0) break;
                }
                // Item1 is a copy of the chosen path, Item2 the count of points to drop and Item3
                // the projected point.
                state.Add(new Tuple<GangJinPoint[], int, GangJinPoint>(otherBars[disIdx].ToArray(), lpVal, LP));
                Overt.ArrayRemoveAt(ref otherBars, disIdx);
            }

            {
                var listff = new List<GangJinPoint[]>();
                topList = swapped ? state.Select(F => F.Item1).ToArray() : ownBars;
                botList = swapped ? ownBars : state.Select(F => F.Item1).ToArray();
                for (int dc = 0; dc < state.Count; dc++)
                {
                    var stateItem = state[dc];
                    int totLen = stateItem.Item2;
                    GangJinPoint[] topData = topList[dc], botData = botList[dc];
                    while (totLen > 0)
                    {
                        Overt.ArrayRemoveAt(ref botData, 0); totLen--;
                    }
                    Vector2d botVec = (topData[topData.Length - 1] - topData[topData.Length - 2]).To2d().Normal();
                    Vector2d newBotVec = (botData[1] - botData[0]).To2d().Normal();
                    // If the top path's last segment and the bottom path's first segment are
                    // within about 1.4 degrees of parallel or opposite (cosine magnitude over
                    // 0.9997), both meeting points are dropped so the run joins as one straight
                    // segment; otherwise the bottom path starts at the projected point.
                    if (Math.Abs(botVec * newBotVec) > 0.9997)
                    {
                        Overt.ArrayRemoveAt(ref topData, topData.Length - 1);
                        Overt.ArrayRemoveAt(ref botData, 0);
                    }
                    else botData[0] = stateItem.Item3;
                    for (int dc2 = 0; dc2 < botData.Length; dc2++) Overt.ArrayLastAdd(ref topData, botData[dc2]);
                    listff.Add(topData);
                }
                this.bars = listff.ToArray();
                this.pData = bars[0].Select(F => new GangJinPoint(F.X, barType == BeamGangJinType.未知 ? F.Y : 0, 0)).ToArray();
            }

            if (otherBars != null && otherBars.Length > 0)
            {
                if (!swapped)
                    baceGangJinView = (BaseGangJinView)other.Copy();
                baceGangJinView.bars = otherBars;
            }
            else
                baceGangJinView = null;
            other.pData = null;
            other.bars = null;
            EndHook = other.EndHook;
            return baceGangJinView;
        }

        /// <summary>
        /// Returns the start, end and absolute difference of the common X range, or null when the
        /// gap is 50 or more; a smaller gap still returns, so 0 to 3000 and 3040 to 6000 give 3040,
        /// 3000 and 40.
        /// </summary>
        internal int[] GetOverlap(BaseGangJinView other)
        {
            int X = Math.Max(this.StartPoint.X, other.StartPoint.X);
            int YY = Math.Min(this.EndPoint.X, other.EndPoint.X);
            if (X >= YY + 50) return null;
            return new int[] { X, YY, Math.Abs(X - YY) };
        }

        /// <summary>
        /// Matches spec, family, row (ignored for waist bars), both hooks, both ends within 5, and
        /// each joint with its resolved spec. With fixReversed, a waist hook whose plane normal
        /// faces opposite to other's is marked reversed in place.
        /// </summary>
        internal bool IsSameAs(BaseGangJinView other, bool fixReversed)
        {
            if (Spec != other.Spec) return false;
            BeamGangJinType type = GetCategory();
            if (type != other.GetCategory()) return false;

            bool isLyj = type == BeamGangJinType.左腰筋;

            if (rowIndex != other.rowIndex && !isLyj) return false;
            if (!HookModel.AreMatching(this.startHook, other.startHook, isLyj)) return false;
            if (!HookModel.AreMatching(this.endHook, other.endHook, isLyj)) return false;
            if (Math.Abs(pData[0].X - other.pData[0].X) > 5) return false;
            if (Math.Abs(pData.Last().X - other.pData.Last().X) > 5) return false;
            if (JointCount != other.JointCount) return false;

            for (int dc = 0; dc < JointCount; dc++)
            {
                ConnPoint cp1 = joints[dc];
                ConnPoint cp2 = other.joints[dc];
                if (!cp1.MatchesPoint(cp2)) return false;

                JB_ZJ spec = Spec;
                spec = cp1.ResolveFitting(spec);
                JB_ZJ jbOther = other.Spec;
                jbOther = cp2.ResolveFitting(jbOther);
                if (spec != jbOther) return false;
            }

            if (isLyj && fixReversed)
            {
                if (startHook != null && !startHook.IsReversed && startHook.PlaneNormal * other.startHook.PlaneNormal < 0) startHook.IsReversed = true;
                if (endHook != null && !endHook.IsReversed && endHook.PlaneNormal * other.endHook.PlaneNormal < 0) endHook.IsReversed = true;
            }
            return true;
        }

        /// <summary>
        /// Appends every path of each other bar here, snapping the path's first and last X to the
        /// ends of this bar's first path; the snapping writes into other's arrays. For waist bars
        /// or bars with both hooks, a hook is marked reversed when other's hook plane faces the
        /// opposite way.
        /// </summary>
        internal void AbsorbBars(List<BaseGangJinView> gangjin)
        {
            bool checkReverse = this.GetCategory() == BeamGangJinType.左腰筋 || (this.startHook != null && this.endHook != null);
            foreach (var other in gangjin)
            {
                if (checkReverse)
                {
                    if (startHook != null && !startHook.IsReversed && startHook.PlaneNormal * other.startHook.PlaneNormal < 0) startHook.IsReversed = true;
                    if (endHook != null && !endHook.IsReversed && endHook.PlaneNormal * other.endHook.PlaneNormal < 0) endHook.IsReversed = true;
                }
                foreach (GangJinPoint[] data in other.bars)
                {
                    GangJinPoint newPoint1 = data[0];
                    newPoint1.X = bars[0][0].X;
                    data[0] = newPoint1;

                    newPoint1 = data.Last();
                    newPoint1.X = bars[0].Last().X;
                    data[data.Length - 1] = newPoint1;
                    Overt.ArrayLastAdd(ref bars, data);
                }
            }
        }
    }
}
