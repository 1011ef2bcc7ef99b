/*
 * Defines an abstract drawing entity for one beam. It holds a parsed collective annotation
 * (beamFocus) and a linked chain of Pillar and Ridge nodes that starts at head. The chain is
 * followed through RightObject and usually ends in a BasePoint that marks the far end point. The
 * chain is built from saved files, legacy text, picked points or segment lists, all through
 * AppendNode. Later passes walk the same chain to attach texts, axis numbers and hanging bars, and
 * to export bounds, notes and outlines. Most members read beamFocus or head without a null check,
 * so one of the builders must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Drawing;
using Grand;
using Snow;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Drawing.Design;

namespace UtilityBeam
{
    /// <summary>
    /// Base for beam views. Subclasses may override GetEditEntitys, GetGarvoriaDataEntity,
    /// CreateGarvoria and CalcGarvoria; the versions here create an editor once, return null or 未知,
    /// or do nothing.
    /// </summary>
    public abstract class UtilityViewBase : Entity
    {
        /// <summary>
        /// Set by the string constructor, the FouceTag setter, ReadBody, ReadFromText and
        /// ApplyPick. The parameterless constructor leaves it null, and only the FouceTag getter
        /// checks for that.
        /// </summary>
        internal RooBeamFocus beamFocus;
        /// <summary>
        /// X and Y hold the label anchor as an offset from head.Start (see ResetOrigin and
        /// Transform). Z holds the label angle in radians, since Transform passes it to Math.Cos
        /// and Math.Sin.
        /// </summary>
        internal Point3d origin;
        /// <summary>
        /// Defaults to 250. LoadFromRecord replaces it with the record's height passed through
        /// RoundToTenth.
        /// </summary>
        internal int TextHeight;
        internal double TextScale;
        /// <summary>
        /// Bit 0 is read by GetFlagOne and bit 1 is the lock bit. The constructors start at 1, so a
        /// new view has bit 0 set and is unlocked.
        /// </summary>
        internal byte flags;
        /// <summary>
        /// Set true only by ReadFromText. It is saved and read back only from format version 4.
        /// </summary>
        internal bool fromText;
        /// <summary>
        /// First node of the chain. Null means no spans, and then Count returns 0 and the builders
        /// start a new chain.
        /// </summary>
        internal RooBase head;
        private BeamType beamType;
        /// <summary>
        /// Created lazily by GetEditEntitys or restored by ReadBody. Reset and ClearEditEntities
        /// drop it; ClearEditEntities does nothing while the view is locked.
        /// </summary>
        internal BeamRebarDrawing.BeamDrawing2 editor;
        private Color markColor;
        /// <summary>
        /// Starts as an empty string, which the ErrorMsg setter uses to tell whether a message is
        /// being cleared.
        /// </summary>
        private string errorText;
        /// <summary> 修改标志 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool GetFlagOne()
        {
            // Tests bit 0 only. Because the constructors set flags to 1, this reports true until
            // SetFlagOne(false) is called.
            return (flags & 1) == 1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetFlagOne(bool value)
        {
            // Masking with 2 keeps the lock bit and drops bit 0 and any higher bits. For example,
            // flags 3 with value false gives 2, and with true gives 3.
            flags &= 2;
            if (value) flags |= 1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsLocked()
        {
            // Tests bit 1, which LockString and ClearEditEntities read.
            return (flags & 2) == 2;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetLocked(bool value)
        {
            // Masking with 1 keeps bit 0, so locking never changes the other flag. For example,
            // flags 1 with value true gives 3.
            flags &= 1;
            if (value) flags |= 2;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Reset(bool a = true)
        {
            // With beamType back at UnKown, CurrentBeamType falls back to the type parsed into
            // beamFocus. ApplyPick calls this with a true before it rebuilds the chain from picked
            // points.
            beamType = BeamType.UnKown;
            editor = null;
            if (a) head = null;
        }
        /// <summary> 头部对象 </summary>
        [Browsable(false)]
        public IBeamObj FristRoo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns head cast to its concrete Ridge or Pillar type, or null when there is no
                // chain.
                if (head == null) return null;
                else if (head is Ridge) return (Ridge)head;
                else return (Pillar)head;
            }
        }
        /// <summary> 梁截面焦点对象 </summary>
        [Browsable(false)]
        internal BeamSize Size
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // This accessor and the section and rebar accessors after it read beamFocus
                // directly, so they throw if no annotation has been set yet.
                return beamFocus.Size;
            }
        }
        /// <summary> 梁拉筋焦点对象 </summary>
        [Browsable(false)]
        internal BeamRachel Hook
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return beamFocus.Rachel;
            }
        }
        /// <summary> 梁腰筋焦点对象 </summary>
        [Browsable(false)]
        internal BeamTwist WaistBar
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return beamFocus.Twist;
            }
        }
        /// <summary> 梁筛筋焦点对象 </summary>
        [Browsable(false)]
        internal GuJinData Stirrup
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return beamFocus.RingInfo;
            }
        }
        /// <summary> 梁加腋对象 </summary>
        [Browsable(false)]
        internal BeamYeSize SideSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return beamFocus.YeSize;
            }
        }
        /// <summary> 梁宽度 </summary>
        [Browsable(false)]
        internal int Width
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return beamFocus.Size.Width;
            }
        }
        /// <summary> 梁高度 </summary>
        [Browsable(false)]
        internal int Height
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return beamFocus.Size.Height1;
            }
        }
        /// <summary> 梁跨数 </summary>
        [Browsable(false)]
        public int Count
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // AppendNode numbers positions from 0, so this is the rightmost position and not a
                // count of spans. Pillar, span, pillar gives 2. AssignAxisNumbers and
                // BuildNoteTexts do nothing below 2, that is, with fewer than three nodes.
                if (head == null) return 0;
                else return head.FindRightmost().Position;
            }
        }
        /// <summary> 判断是否为异型梁 </summary>
        [Browsable(false)]
        internal bool IsSupportType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Both type tests go through CurrentBeamType, so an explicit type set on the view
                // outranks the one parsed from the annotation.
                return VerClass.IsSupportBeamType(CurrentBeamType);
            }
        }
        /// <summary> 判断是否为非框架梁 </summary>
        [Browsable(false)]
        internal bool IsNormalType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return VerClass.IsSlabBeamType(CurrentBeamType);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UtilityViewBase()
        {
            // Sets the same defaults as the string constructor but leaves beamFocus null. FouceTag
            // must be set before most properties or methods are used.
            origin = new Point3d();
            TextHeight = 250;
            TextScale = 0.7;
            flags = 1;
            fromText = false;
            head = null;
            beamType = BeamType.UnKown;
            editor = null;
            markColor = VerClass.MainRed;
            errorText = "";
            Layer = "3_梁";
            Color = VerClass.WhiteBackground;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UtilityViewBase(string jtxt)
        {
            origin = new Point3d();
            TextHeight = 250;
            TextScale = 0.7;
            flags = 1;
            fromText = false;
            head = null;
            beamType = BeamType.UnKown;
            editor = null;
            markColor = VerClass.MainRed;
            errorText = "";
            Layer = "3_梁";
            Color = VerClass.WhiteBackground;
            // Assigned last, so the annotation is parsed into beamFocus after the defaults are in
            // place. head is still null here, so the setter skips ClearErrors.
            FouceTag = jtxt;
        }
        /// <summary> 梁类型 </summary>
        [Browsable(false)]
        internal BeamType CurrentBeamType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // An explicit type overrides the parsed one, and UnKown means none is set. With
                // beamType UnKown and a parsed KL, the result is KL; after setting WKL, the result
                // is WKL.
                if (beamType != BeamType.UnKown) return beamType;
                else return beamFocus.BType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                beamType = value;
            }
        }
        /// <summary> 梁类型 (callers' name for CurrentBeamType) </summary>
        [Browsable(false)]
        internal BeamType BeamType => CurrentBeamType;
        /// <summary> 梁类型 (the joint-length callers' name for CurrentBeamType) </summary>
        [Browsable(false)]
        internal BeamType JieTouParameter => CurrentBeamType;
        /// <summary>
        /// 梁类型 as the label and table code set it. 未分类 (a new label text) drops the explicit
        /// type, so the type parsed from the label applies again.
        /// </summary>
        [Browsable(false)]
        internal BeamType gPKCJTopKt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return CurrentBeamType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { CurrentBeamType = value == BeamType.未分类 ? BeamType.UnKown : value; }
        }
        /// <summary>
        /// 地梁(基础梁)：上下翻转，顶部的文字和钢筋取底部的，底部的取顶部的。
        /// </summary>
        [Browsable(false)]
        internal bool IsFoundationBeam
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                BeamType type = CurrentBeamType;
                // Only these three enum values count as a foundation beam. The test uses
                // CurrentBeamType, so an explicit type on the view decides it.
                return type == BeamType.JiChuL || type == BeamType.基础梁 || type == BeamType.筏板基础梁;
            }
        }
        /// <summary> 各跨中最大的梁宽 (the beam width when there is no span) </summary>
        [Browsable(false)]
        internal int MaxWidth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Steps through RightObject with an "as" cast, so the walk stops at a null or
                // non-RooBase neighbour. Only Ridge nodes contribute their widths.
                int max = 0;
                for (RooBase r = head; r != null; r = r.RightObject as RooBase)
                    if (r is Ridge) max = Math.Max(max, ((Ridge)r).Width);
                // Spans 250 and 300 wide give 300. When no span has a positive width, the
                // annotation's section Width is returned.
                return max == 0 ? Width : max;
            }
        }
        /// <summary>
        /// The first node of the chain that a pillar view's pillar belongs to; null for any other
        /// entity, so spans and labels give no rebar-size rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal RooBase GetHeadOf(Entity e)
        {
            // Only PillarView is recognised. The chain is found from its pillar's leftmost node.
            if (e is PillarView) return ((PillarView)e).PillarData.FindLeftmost();
            return null;
        }
        /// <summary> 梁原位标注颜色 </summary>
		[Category("图形")]
        [EntityAttribute(Matching = true)]
        [DisplayName("标注颜色")]
        public Color YuanWeiColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return markColor;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                markColor = value;
            }
        }
        /// <summary> 梁错误描述 </summary>
		[DisplayName("错误")]
		[Category("识别信息")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public string ErrorMsg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return errorText;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The colour goes back to the white background only when a non-empty message is
                // cleared. Setting empty over empty leaves any colour set elsewhere unchanged;
                // ValidateCount sets its orange after writing the message.
                if (errorText != "" && string.IsNullOrEmpty(value)) Color = VerClass.WhiteBackground;
                errorText = value;
            }
        }
        /// <summary> 锁定状态 </summary>
        [EntityAttribute(Matching = true)]
        [Category("计算状态")]
        [DisplayName("锁定状态")]
        [TypeConverter(typeof(VGJConverter))]
        public string LockString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Index 1 of ShortValueNames stands for locked and index 0 for unlocked.
                return VGJConverter.ShortValueNames[IsLocked() ? 1 : 0];
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Only an exact match with entry 1 locks the view. Any other text, including an
                // empty one, unlocks it.
                SetLocked(value == VGJConverter.ShortValueNames[1]);
            }
        }
        /// <summary> 梁集中标注 </summary>
		[EntityAttribute(Matching = true)]
		[Category("集中标注")]
        [DisplayName("集中标注")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public string FouceTag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Serialises the current annotation back to text, so edits made through the other
                // annotation properties show up here.
                if (beamFocus != null) return beamFocus.ToString();
                return "";
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Replaces the whole annotation object, so number, name, quantity and rebar fields
                // all come from the new text. Any chain nodes have their needsUpdate reset and the
                // error text cleared.
                beamFocus = new RooBeamFocus(value);
                RooBase FristRoo = head;
                if (FristRoo != null) ClearErrors();
            }
        }
        /// <summary> 梁类型 </summary>
		[Category("集中标注")]
        [TypeConverter(typeof(LTypeConverter))]
        [DisplayName("梁类型")]
        [EntityAttribute(Matching = true)]
        public string LTypeString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Shows the enum name, with "未知" replaced by "Beam".
                string Type = CurrentBeamType.ToString();
                if (Type == "未知") Type = "Beam";
                return Type;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                bool supportType = IsSupportType;
                // Captures whether the view is a support type before the change. If the text
                // matches no case below, the type falls back to what BeamFocus.ExtType derives
                // from the beam name.
                BeamType type = BeamFocus.ExtType(GarvoriaName);
                // Compared upper-cased, so "kl" and "KL" both give KL. The Chinese labels are
                // unaffected by ToUpper.
                switch (value.ToUpper())
                {
                    case "L": type = BeamType.L; break;
                    case "KL": type = BeamType.KL; break;
                    case "LL": type = BeamType.LL; break;
                    case "XL": type = BeamType.XL; break;
                    case "JZL": type = BeamType.JZL; break;
                    case "WKL": type = BeamType.WKL; break;
                    case "LKL": type = BeamType.LKL; break;
                    case "AL": type = BeamType.AL; break;
                    case "TL": type = BeamType.TL; break;
                    case "KZL": type = BeamType.KZL; break;
                    case "QL": type = BeamType.QL; break;
                    case "DL": type = BeamType.DL; break;
                    case "过梁": type = BeamType.GuoL; break;
                    case "过": type = BeamType.GuoL; break;
                    case "连跨梁": type = BeamType.GarvoriaKuaL; break;
                    case "边跨梁": type = BeamType.BianKua; break;
                    case "AZL": type = BeamType.AZL; break;
                    case "BZL": type = BeamType.BZL; break;
                    case "JL": type = BeamType.JL; break;
                    case "角": type = BeamType.JiaoL; break;
                    case "角撑": type = BeamType.JiaoChengL; break;
                    case "基础梁": type = BeamType.JiChuL; break;
                    case "挑梁": type = BeamType.TiaoL; break;
                    default: break;
                }
                CurrentBeamType = type;
                // Errors are cleared only when the change moves the beam into or out of the
                // support-type group. For example, KL to WKL keeps them if both are on the same
                // side.
                if (supportType != IsSupportType) ClearErrors();
            }
        }
        /// <summary> 构建数量 </summary>
		[EntityAttribute(Matching = true)]
		[DisplayName("构件数量")]
        [Category("集中标注")]
        public int GarvoriaSL
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return beamFocus.Quantity;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                beamFocus.Quantity = value;
            }
        }
        /// <summary> 梁编号 </summary>
		[Category("集中标注")]
        [EntityAttribute(Matching = true)]
        [DisplayName("梁编号")]
        public string BianHao
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return beamFocus.BianHao;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                beamFocus.BianHao = value;
            }
        }
        /// <summary> 梁名称 </summary>
		[Category("集中标注")]
        [DisplayName("梁名称")]
        [EntityAttribute(Matching = true)]
        public string GarvoriaName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return beamFocus.Name;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                beamFocus.Name = value;
            }
        }
        /// <summary> 梁标高 </summary>
        [EntityAttribute(Matching = true)]
        [Category("集中标注")]
        [DisplayName("梁标高")]
        public string BiaoGao
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return beamFocus.WeightText;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                beamFocus.WeightText = value;
            }
        }
        /// <summary> 梁截面 </summary>
        [Category("集中标注")]
        [EntityAttribute(Matching = true)]
        [DisplayName("截面")]
        public string sSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Unlike the other rebar setters, changing the section also clears the chain's
                // update marks and the error text.
                return beamFocus.Size.ToString();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                beamFocus.SetFocusData(value, SetFoucsType.Size);
                ClearErrors();
            }
        }
        /// <summary> 梁拉筋 </summary>
		[EntityAttribute(Matching = true)]
		[Category("集中标注")]
        [DisplayName("拉钩")]
        public string sRachel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return beamFocus.Rachel.ToString();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                beamFocus.SetFocusData(value, SetFoucsType.Rachel);
            }
        }
        /// <summary> 梁面筋 </summary>
		[EntityAttribute(Matching = true)]
		[DisplayName("上部筋")]
        [Category("集中标注")]
        public string sMianJin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return beamFocus.TopMain;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                beamFocus.SetFocusData(value, SetFoucsType.TopMain);
            }
        }
        /// <summary> 梁地筋 </summary>
		[Category("集中标注")]
        [EntityAttribute(Matching = true)]
        [DisplayName("下部筋")]
        public string sDiJin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return beamFocus.ButMain;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                beamFocus.SetFocusData(value, SetFoucsType.ButMain);
            }
        }
        /// <summary> 梁腰筋 </summary>
		[EntityAttribute(Matching = true)]
		[DisplayName("腰筋")]
        [Category("集中标注")]
        public string sTwist
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return beamFocus.Twist.ToString();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                beamFocus.SetFocusData(value, SetFoucsType.Twist);
            }
        }
        /// <summary> 梁箍筋 </summary>
		[Category("集中标注")]
        [DisplayName("箍筋")]
        [EntityAttribute(Matching = true)]
        public string sRing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // When RingInfo.JJ1 is 0, the property shows an empty string instead of RingInfo's
                // text. AutoFillFromTable tests the same field to decide whether to fill the
                // stirrup.
                if (beamFocus.RingInfo.JJ1 == 0) return "";
                return beamFocus.RingInfo.ToString();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                beamFocus.SetFocusData(value, SetFoucsType.Ring);
            }
        }
        /// <summary> 梁对角斜筋 </summary>
        [Category("集中标注")]
        [EntityAttribute(Matching = true)]
        [DisplayName("对角斜筋")]
        public string sDuiJiao
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return beamFocus.SlantBrace.ToString();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                beamFocus.SetFocusData(value, SetFoucsType.XieLa);
            }
        }
        /// <summary> 梁折线筋 </summary>
		[EntityAttribute(Matching = true)]
		[DisplayName("折线筋")]
        [Category("集中标注")]
        public string sZheXian
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return beamFocus.FoldBrace.ToString();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                beamFocus.SetFocusData(value, SetFoucsType.ZheXian);
            }
        }
        /// <summary> 相对于轴线的Y偏移值 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int LengthOffset()
        {
            // A span at the head gives -500. A pillar at the head moves the text further by its
            // ILength; for example, ILength 400 gives -900.
            if (head == null) return 0;
            else if (head is Ridge) return -500;
            else return -head.ILength - 500;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ClearErrors()
        {
            // Walks the whole chain and resets needsUpdate on each node, stopping at the
            // terminating BasePoint. A null RightObject casts to null and also ends the loop.
            RooBase FristRoo = head;
            while (FristRoo != null)
            {
                FristRoo.needsUpdate = false;
                if (FristRoo.RightObject is BasePoint) break;
                FristRoo = (RooBase)FristRoo.RightObject;
            }
            // Goes through the ErrorMsg setter, so clearing a non-empty message also restores the
            // white background colour.
            ErrorMsg = "";
        }
        /// <summary> 获取或设置底筋和面筋 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal virtual void GetEditEntitys(IGarvoriaType GarvoriaType)
        {
            // The editor is created once. Later calls keep the existing one whatever GarvoriaType is
            // passed.
            if (editor == null) editor = new BeamRebarDrawing.BeamDrawing2(this, GarvoriaType);
        }
        /// <summary> 获取梁的计算数据 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal virtual List<Entity> GetGarvoriaDataEntity(IGarvoriaType GarvoriaType)
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Transform(Matrax3d m)
        {
            // The absolute anchor must be computed from the chain before it moves. It is
            // head.Start plus the stored offset, with a unit vector for the label angle beside it.
            Point3d xf = head.Start.To3d() + new Vector3d(origin.X, origin.Y, 0);
            Vector2d xf2 = new Vector2d(Math.Cos(origin.Z), Math.Sin(origin.Z));
            xf = xf.Transform(m);
            xf2 = xf2.Transform(m);
            // The chain is moved from its leftmost node, so this call needs head to be set.
            head.FindLeftmost().Transform(m);
            origin.X = xf.X;
            origin.Y = xf.Y;
            origin.Z = xf2.Angle();
            // origin now holds the transformed absolute anchor and the angle recovered from the
            // transformed vector. ResetOrigin turns it back into an offset from the moved head.
            ResetOrigin();
            base.Transform(m);
        }
        /// <summary> 添加对象 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AppendNode(RooBase roo)
        {
            // Each new node is numbered one past the current rightmost node and linked both ways,
            // so positions run 0, 1, 2 in append order. The end BasePoint is not created here; the
            // builders attach it afterwards.
            roo.Position = 0;
            roo.view = this;
            if (head == null) head = roo;
            else
            {
                RooBase end = head.FindRightmost();
                roo.Position = end.Position + 1;
                end.RightObject = roo;
                roo.LeftObject = end;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ReadFiele(SnowFile f)
        {
            // Saved data always goes through ReadBody, which must mirror WriteBody field for
            // field.
            ReadBody(f);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ReadBody(SnowFile f)
        {
            base.ReadFiele(f);
            // Fields are read according to the format version. Version 2, for example, has no
            // fromText and no colour but does have a flags byte. Version 1 stores only the modify
            // flag as a bool. Version 0 keeps the current flags.
            int Ver = f.ReadByte();
            if (Ver > 3) fromText = f.ReadBool();
            if (Ver > 2) markColor = f.ReadColor();
            if (Ver == 1)
            {
                flags = (byte)(f.ReadBool() ? 1 : 0);
            }
            if (Ver > 1)
            {
                flags = f.ReadByte();
            }
            origin = f.ReadPoint3d();
            TextHeight = f.ReadInt32();
            TextScale = f.ReadDouble();
            head = null;
            // Each node is preceded by a bool: true for a Ridge, false for a Pillar, the same flag
            // WriteBody writes.
            if (f.ReadBool())
            {
                while (true)
                {
                    if (f.ReadBool())
                    {
                        Ridge ridge = new Ridge();
                        ridge.ReadFromFile(f);
                        AppendNode(ridge);
                        // Reading stops at the first node whose own read leaves its RightObject
                        // set. AppendNode links a node only as the left neighbour of the next one,
                        // so a set RightObject here can only come from the node's own data.
                        if (ridge.RightObject != null) break;
                    }
                    else
                    {
                        Pillar Zhu = new Pillar();
                        Zhu.ReadFromFile(f);
                        AppendNode(Zhu);
                        if (Zhu.RightObject != null) break;
                    }
                }
            }
            // The annotation follows the chain and is read into a fresh object. The explicit type
            // follows as a single byte.
            beamFocus = new RooBeamFocus();
            beamFocus.ReadFile(f);
            beamType = (BeamType)f.ReadByte();
            ErrorMsg = f.ReadText(VerClass.TextEncoding);
            // The editor follows only when its flag is set. Otherwise the view keeps the null
            // editor that a fresh view has.
            if (f.ReadBool())
            {
                editor = new BeamRebarDrawing.BeamDrawing2(this);
                editor.ReadFrom(f);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ReadFromText(SnowFile f)
        {
            // The legacy text layout is the annotation text, a node count, then one kind byte and
            // the geometry for each node.
            beamFocus = new RooBeamFocus(f.ReadText(VerClass.TextEncoding));
            fromText = true;
            int Count = f.ReadInt32();
            head = null;
            Point2d endPoint = new Point2d();
            for (int i = 0; i < Count; i++)
            {
                // Kind 0 is a pillar and any other value is a span. The node is appended before
                // its geometry is read, so it is already linked, and endPoint passes each node's
                // end on to the next.
                if (f.ReadByte() == 0)
                {
                    Pillar Zhu = new Pillar();
                    AppendNode(Zhu);
                    Zhu.ReadGeometry(f, ref endPoint);
                }
                else
                {
                    Ridge Garvoria = new Ridge();
                    AppendNode(Garvoria);
                    Garvoria.ReadLegacyBody(f, ref endPoint);
                }
            }
            // The last end point becomes the terminating BasePoint. The data must hold at least
            // one node, because head is dereferenced here.
            head.FindRightmost().RightObject = new BasePoint(endPoint);
        }
        /// <summary> 把结果集赋值给ee对象集合 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void LoadFromRecord(RecordData.LabelPlacer a)
        {
            // Must come first, because it replaces beamFocus. The quantity and number that follow
            // are written into the new object.
            FouceTag = a.BuildText();
            GarvoriaSL = a.TotalCount;
            BianHao = a.Prefix;
            origin = a.AnchorPoint;
            // origin is set to the record's absolute anchor point before this line, and its angle
            // is set after it. The height is passed through RoundToTenth.
            TextHeight = BeamSettings.GeometryHelpers.RoundToTenth(a.TextHeight);
            origin.Z = a.Angle;
        }
        /// <summary> 识别梁编号和集中标注外 矫正所有文字位置 [已修复智能定位] </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ApplyEntityText(Bound2d Bnd, Entity[] FouEnts, Editor Editor, double bili, bool movePoints = true)
        {
            // The search window grows with the drawing scale. For example, bili 100 widens each
            // side by 500.
            Bnd = BeamSettings.GeometryHelpers.Inflate(Bnd, bili * 5);
            Point3d Pt2 = new Point3d(Bnd.X2, Bnd.Y2, 0);
            Point3d Pt1 = new Point3d(Bnd.X1, Bnd.Y1, 0);
            Pt2 = new Point3d(Bnd.X2, Bnd.Y2, 0);
            Pt1 = new Point3d(Bnd.X1, Bnd.Y1, 0);
            // Only single-line or multiline texts are collected. Texts in FouEnts are excluded, so
            // annotation entities already used are not read again as in-place labels.
            List<Entity> list = Editor.FindEntityAll(Pt1, Pt2, false, (F) =>
            {
                if (F is IText || F is DbMText)
                {
                    if (FouEnts.Contains(F)) return false;
                    else return true;
                }
                return false;
            }
          );
            List<Annotation.Label2> List = new List<Annotation.Label2>();
            foreach (var item in list)
            {
                IText wzEnt = null;
                if (item is IText) wzEnt = (IText)item;
                else if (item is DbMText)
                {
                    // A multiline text is copied into a single-line DbText with its point,
                    // content, alignment and angle, so all labels are handled the same way.
                    DbMText MText = (DbMText)item;
                    wzEnt = new DbText();
                    wzEnt.Point = MText.Pt;
                    wzEnt.Text = MText.GetText();
                    wzEnt.Alignment = MText.alignment;
                    wzEnt.Angle = MText.oblique;
                }
                if (wzEnt != null) List.Add(new Annotation.Label2(wzEnt));
            }
            // When the option is on, a beam that is not already a support type becomes a
            // foundation beam. IsYiXing is read after that possible change.
            if (!IsSupportType) if (BeamSettings.GeometryHelpers.Setup.IsJclEnabled) CurrentBeamType = BeamType.JiChuL;
            Boolean IsYiXing = IsSupportType;
            RooBase temp = head;
            while (true)
            {
                if (temp is Ridge)
                {
                    Ridge garvoria = (Ridge)temp;
                    // The hit strip runs along the span, shifted sideways by half the beam width
                    // and given a half-width. For example, Width 300 gives a 150 shift.
                    Vector2d FangXiangL = garvoria.End - garvoria.Start;
                    FangXiangL = FangXiangL.Normal();
                    Vector2d BiaoYiXie = FangXiangL.Rotate90() * Width * 0.5;
                    BeamTracing.Beam Cnt = new BeamTracing.Beam(garvoria.Start - BiaoYiXie, garvoria.End - BiaoYiXie, Width * 0.5);
                    for (int i = 0; i < List.Count; i++)
                    {
                        Annotation.Label2 Et = List[i];
                        // A label with a non-zero Status was already taken by an earlier span.
                        // Texts ending in "mm" are marked taken and never assigned.
                        if (Et.Status != 0) continue;
                        if (Et.Content.EndsWith("mm")) { Et.Status = 1; continue; }
                        // Skips labels whose direction has an absolute dot product below 0.96 with
                        // the span's GetNormal(), which is about 16 degrees.
                        if (Math.Abs(garvoria.GetNormal() * Et.Direction) < 0.96) continue;
                        Cnt.TryAddHit(Et);
                    }
                    // Support-type beams resolve hits in forward order and the others in backward
                    // order.
                    if (IsYiXing) Cnt.ResolveForwardHits();
                    else Cnt.ResolveBackwardHits();
                    // Hit slots 1 and 2 go to the span's slots 3 and 4, the same slots Clone fills
                    // from UpText and BottomText.
                    garvoria.SetText(Cnt.GetHitText(1), 3, true);
                    garvoria.SetText(Cnt.GetHitText(2), 4, true);
                    Pillar Zhu = garvoria.LeftPillar;
                    if (Zhu != null)
                    {
                        // Hit 3 goes to the left pillar's slot 2 and hit 4 to the right pillar's
                        // slot 1. These are the RightTxt and LeftTxt sides (as Clone maps them)
                        // that face this span.
                        Zhu.SetText(Cnt.GetHitText(3), 2, true);
                    }
                    Zhu = garvoria.RightPillar;
                    if (Zhu != null)
                    {
                        Zhu.SetText(Cnt.GetHitText(4), 1, true);
                    }
                }
                if (temp.RightObject == null || temp.RightObject is BasePoint) break;
                temp = (RooBase)temp.RightObject;
            }
            // Moving points is optional, so callers can attach texts without changing the
            // geometry.
            if (movePoints) head.MovePoint();
            BianHao = BianHao;
        }
        /// <summary> 识别柱标记 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AssignAxisNumbers(List<Annotation.Label2> ZhouHaoList)
        {
            // Nothing is done without labels, or with fewer than three nodes, because Count is the
            // rightmost position.
            if (ZhouHaoList == null || ZhouHaoList.Count == 0) return;
            if (Count < 2) return;
            RooBase FristRoo = head;
            while (true)
            {
                if (FristRoo is Pillar)
                {
                    Pillar FristRoo2 = (Pillar)FristRoo;
                    Ridge garvoria = FristRoo2.LeftRidge;
                    if (garvoria == null) garvoria = FristRoo2.RightRidge;
                    if (garvoria == null) return;
                    Vector2d n2 = garvoria.GetNormal();
                    // The pillar's start and end are projected onto the line through the span
                    // start along GetNormal(). Together with the 50 margin this forms the window a
                    // label centre must fall in, after the same projection.
                    Point2d QD = garvoria.Start + n2 * (n2 * (FristRoo2.Start - garvoria.Start));
                    Point2d WD = garvoria.Start + n2 * (n2 * (FristRoo2.End - garvoria.Start));
                    Bound2d Bnd = BeamSettings.GeometryHelpers.Inflate(new Bound2d(QD, WD), 50);
                    // The first label in list order that falls inside wins. Later matches for the
                    // same pillar are ignored.
                    foreach (Annotation.Label2 item in ZhouHaoList)
                    {
                        Point2d hnd = garvoria.Start + n2 * (n2 * (item.Center - garvoria.Start));
                        if (Bnd.Contain(hnd))
                        {
                            FristRoo2.FristPillar.ZhouHao = item.Content;
                            break;
                        }
                    }
                    // The walk moves pillar to span to pillar. A pillar with no adjacent span, or
                    // a missing next node, ends the whole pass.
                    FristRoo = FristRoo2.RightRidge;
                    if (FristRoo == null) return;
                }
                else
                {
                    Ridge FristRoo2 = (Ridge)FristRoo;
                    FristRoo = FristRoo2.RightPillar;
                    if (FristRoo == null) return;
                }
            }
        }
        /// <summary> 根据吊筋数据集修改梁架立筋属性 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SplitRidgeByLines(List<Intersections.SegmentProbe> diaoList, Func<Ridge, Splitting.RidgeLinePlanner> Action)
        {
            // Fewer than three probe lines are ignored. Each span is then tested only against the
            // probes whose bounds overlap it within 5.
            if (diaoList == null || diaoList.Count < 3) return;
            RooBase FristRoo = head;
            while (true)
            {
                if (FristRoo == null) return;
                if (FristRoo is Ridge)
                {
                    Ridge garvoria = (Ridge)FristRoo;
                    SegmentModel.Segment kuaLine = new SegmentModel.Segment(garvoria.Start, garvoria.End, true);
                    Bound2d bound = new Bound2d(kuaLine.GetStart(), kuaLine.GetEnd());
                    // Only probes near this span are kept, which keeps the intersection and
                    // grouping work local to the span.
                    List<Intersections.SegmentProbe> DiaoList2 = diaoList.Where(F => BeamSettings.GeometryHelpers.BoundsOverlap(F.GetBounds(), bound, 5)).ToList();
                    if (DiaoList2.Count > 1)
                    {
                        List<Intersections.SegmentProbe> diaoJin = new List<Intersections.SegmentProbe>();
                        List<Intersections.SegmentProbe> diaoGu = new List<Intersections.SegmentProbe>();
                        // Each probe that crosses the span records its crossing point and its
                        // distance along the span. The values are written into F2, which is the
                        // value added to a list.
                        DiaoList2.ForEach(F =>
                        {
                            Point2d ndd = new Point2d();
                            if (kuaLine.TryGetIntersection(F, ref ndd))
                            {
                                Intersections.SegmentProbe F2 = F;
                                F2.LastDistance = kuaLine.Direction * (ndd - kuaLine.GetStart());
                                F2.StartPoint = ndd;
                                // An absolute dot product above 0.1, or less than about 84 degrees
                                // between the directions, sends the probe to diaoJin. Nearly
                                // perpendicular probes go to diaoGu.
                                F2.IsSelected = Math.Abs(kuaLine.Direction * F.Direction) > 0.1;
                                if (F2.IsSelected) diaoJin.Add(F2);
                                else diaoGu.Add(F2);
                            }
                        }
                        );
                        // Crossings are sorted along the span and processed in pairs later. A
                        // single crossing cannot make a pair, so it is dropped.
                        if (diaoJin.Count > 1) diaoJin = diaoJin.OrderBy(N => N.LastDistance).ToList();
                        else diaoJin = new List<Intersections.SegmentProbe>();
                        // Fewer than four perpendicular crossings are dropped. Otherwise, evenly
                        // spaced crossings are merged in runs of up to three into one probe, whose
                        // StartPoint is the last crossing and whose EndPoint is the first.
                        if (diaoGu.Count > 3)
                        {
                            diaoGu = diaoGu.OrderBy(N => N.LastDistance).ToList();
                            List<Intersections.SegmentProbe> diaoGuList = new List<Intersections.SegmentProbe>();
                            List<Intersections.SegmentProbe> kuaList = new List<Intersections.SegmentProbe>();
                            double LiXian = 0;
                            int J4 = 1;
                            for (int i = 0; i < diaoGu.Count; i++)
                            {
                                Intersections.SegmentProbe item = diaoGu[i];
                                kuaList.Add(item);
                                if (i < diaoGu.Count - 1)
                                {
                                    double newL = diaoGu[i + 1].LastDistance - item.LastDistance;
                                    // A run closes when a gap differs from the previous one by
                                    // more than 50, or after three crossings. Crossings at 100,
                                    // 150, 200, 1000, 1050 and 1100 give two runs, 100–200 and
                                    // 1000–1100.
                                    if ((LiXian > 0 && (LiXian - newL < -50 || LiXian - newL > 50)) || J4 == 3)
                                    {
                                        if (J4 < 3)
                                        {
                                            Intersections.SegmentProbe ndd = kuaList[kuaList.Count - (kuaList.Count == 1 ? 1 : 2)];
                                            ndd.EndPoint = kuaList[0].StartPoint;
                                            diaoGuList.Add(ndd);
                                            kuaList = new List<Intersections.SegmentProbe>() { item };
                                        }
                                        else
                                        {
                                            // A closing run of three keeps its last crossing,
                                            // stretched back to the run's first crossing. An early
                                            // break instead keeps the run's first crossing alone.
                                            if (kuaList.Count > 1) item.EndPoint = kuaList[0].StartPoint;
                                            diaoGuList.Add(item);
                                            kuaList = new List<Intersections.SegmentProbe>();
                                        }
                                        J4 = 0;
                                        LiXian = 0;
                                    }
                                    else LiXian = newL;
                                }
                                // The final crossing always closes the open run, even with no gap
                                // to compare. A lone crossing ends at its own point.
                                if (i == diaoGu.Count - 1)
                                {
                                    if (kuaList.Count > 1) item.EndPoint = kuaList[0].StartPoint;
                                    else if (kuaList.Count == 1) item.EndPoint = item.StartPoint;
                                    diaoGuList.Add(item);
                                }
                                J4++;
                            }
                            diaoGu = diaoGuList.ToList();
                        }
                        else diaoGu = new List<Intersections.SegmentProbe>();
                        // Perpendicular runs that intersect any angled probe are removed. The j--
                        // keeps the index on the element that moved into the removed slot.
                        if (diaoGu.Count > 1 && diaoJin.Count > 1)
                        {
                            for (int i = 0; i < diaoJin.Count; i++)
                            {
                                for (int j = 0; j < diaoGu.Count; j++)
                                {
                                    if (diaoJin[i].IntersectsWith(diaoGu[j]))
                                    {
                                        diaoGu.RemoveAt(j--);
                                    }
                                }
                            }
                        }
                        int index = 0;
                        // index is the length of the spans before this one in the run of directly
                        // linked spans that starts at GetFirstRidge. Bar positions are measured
                        // from the start of that run.
                        Ridge GarvoriaTemp = garvoria.GetFirstRidge();
                        while (!GarvoriaTemp.Equals(garvoria))
                        {
                            index += GarvoriaTemp.Length;
                            if (GarvoriaTemp.HasRightRidge()) GarvoriaTemp = (Ridge)GarvoriaTemp.RightObject;
                            else break;
                        }
                        // The caller's planner may be null. When it is not null, it can claim a
                        // pair through TakePending before a plain bar is added.
                        var diaoJinClass = Action.Invoke(garvoria);
                        if (diaoJin.Count > 1)
                        {
                            for (int i = 0; i < diaoJin.Count; i += 2)
                            {
                                if (!(i + 1 < diaoJin.Count)) break;
                                // A pair takes the far end of the first probe and the near end of
                                // the second, both projected on the span. Gaps under 50 are
                                // skipped. For example, 1200 to 1500 with index 6000 gives
                                // dibaTheta 7200 and Id 300.
                                int StartPos = (int)Math.Max((diaoJin[i].GetStart() - kuaLine.GetStart()) * kuaLine.Direction, (diaoJin[i].GetEnd() - kuaLine.GetStart()) * kuaLine.Direction);
                                int EndPos = (int)Math.Min((diaoJin[i + 1].GetStart() - kuaLine.GetStart()) * kuaLine.Direction, (diaoJin[i + 1].GetEnd() - kuaLine.GetStart()) * kuaLine.Direction);
                                if ((EndPos - StartPos) < 50) continue;
                                if (diaoJinClass != null)
                                {
                                    // A positive result replaces the start. In that case Id is the
                                    // EndPos that TakePending left, with no subtraction, and the
                                    // plain bar for this pair is skipped.
                                    int num2 = diaoJinClass.TakePending(StartPos, ref EndPos);
                                    if (num2 > 0)
                                    {
                                        BeamKou pendingKou = new BeamKou()
                                        {
                                            dibaTheta = index + num2,
                                            Id = (ushort)EndPos
                                        };
                                        pendingKou.SetRestraint(true);
                                        garvoria.AddHangingBar(pendingKou, -1);
                                        continue;
                                    }
                                }
                                BeamKou kou = new BeamKou() { dibaTheta = index + StartPos, Id = (ushort)(EndPos - StartPos) };
                                kou.SetRestraint(true);
                                garvoria.AddHangingBar(kou, -1);
                            }
                        }
                        if (diaoGu.Count > 1)
                        {
                            for (int i = 0; i < diaoGu.Count; i += 2)
                            {
                                if (!(i + 1 < diaoGu.Count)) break;
                                // Perpendicular runs pair the same way, using their merged
                                // StartPoint and EndPoint. There is no minimum-gap check here, and
                                // the restraint is set false instead of true.
                                int StartPos = (int)Math.Max((diaoGu[i].StartPoint - kuaLine.GetStart()) * kuaLine.Direction, (diaoGu[i].EndPoint - kuaLine.GetStart()) * kuaLine.Direction);
                                int EndPos = (int)Math.Min((diaoGu[i + 1].StartPoint - kuaLine.GetStart()) * kuaLine.Direction, (diaoGu[i + 1].EndPoint - kuaLine.GetStart()) * kuaLine.Direction);
                                if (diaoJinClass != null)
                                {
                                    int num2 = diaoJinClass.TakePending(StartPos, ref EndPos);
                                    if (num2 > 0)
                                    {
                                        BeamKou pendingKou = new BeamKou()
                                        {
                                            dibaTheta = index + num2,
                                            Id = (ushort)EndPos
                                        };
                                        pendingKou.SetRestraint(false);
                                        garvoria.AddHangingBar(pendingKou, -1);
                                        continue;
                                    }
                                }
                                BeamKou kou = new BeamKou() { dibaTheta = index + StartPos, Id = (ushort)(EndPos - StartPos) };
                                kou.SetRestraint(false);
                                garvoria.AddHangingBar(kou, -1);
                            }
                        }
                    }
                }
                // The terminating BasePoint ends the walk. A null neighbour casts to null and is
                // caught at the top of the next pass.
                if (FristRoo.RightObject is BasePoint) return;
                FristRoo = (RooBase)FristRoo.RightObject;
            }
        }
        /// <summary> 识别大拉筋 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CollectLayerEntities(Editor Editor, List<string> garvoriaLayers)
        {
            if (garvoriaLayers == null||garvoriaLayers.Count==0) return;
            // Needs at least one layer and at least one of the two hanging-bar options switched
            // on.
            if (!BeamSettings.GeometryHelpers.Setup.GJ_AddDiaoJin && !BeamSettings.GeometryHelpers.Setup.GJ_AddDiaoGu) return;
            RooBase FristRoo = head;
            int index = 0;
            while (true)
            {
                if (FristRoo == null) return;
                if (FristRoo is Ridge)
                {
                    Ridge garvoria = (Ridge)FristRoo;
                    SegmentModel.Segment kuaLine = new SegmentModel.Segment(garvoria.Start, garvoria.End, true);
                    // Entities are searched in the span's bounds grown by the span width, so bars
                    // drawn across the beam's full width are included.
                    Bound2d bound = BeamSettings.GeometryHelpers.Inflate(new Bound2d(kuaLine.GetStart(), kuaLine.GetEnd()), garvoria.Width);
                    List<Entity> ent = Editor.FindEntityAll(bound.Start.To3d(), bound.End.To3d(), false, F => garvoriaLayers.Contains(F.Layer));
                    if (ent != null && ent.Count > 0)
                    {
                        // A segment is kept only if its dot product with the span direction is
                        // below 0.77 in size (over about 40 degrees off it, either way).
                        List<SegmentModel.Segment> DaLA = BeamLayerExtraction.BeamExtractor.BuildBeamSegments(garvoriaLayers, ent, null).Where(F => Math.Abs(F.Direction * kuaLine.Direction) < 0.77).ToList();
                        Splitting.RidgeLinePlanner diaoClass = new Splitting.RidgeLinePlanner(garvoria, DaLA);
                        diaoClass.PlaceItems(index);
                    }
                    // Span lengths add up along directly linked spans and reset to 0 at every
                    // pillar. Each planner therefore gets its span's start offset within that run,
                    // as SplitRidgeByLines also computes.
                    index += garvoria.Length;
                }
                else index = 0;
                if (FristRoo.RightObject is BasePoint) return;
                FristRoo = (RooBase)FristRoo.RightObject;
            }
        }
        /// <summary> 获取梁的包围框 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Bound2d GetBounds()
        {
            // Outside a SnowDraw document, the bounds come from each node's start plus the
            // terminating point, which needs a chain. Inside one, the document measures this
            // entity.
            Bound2d bnd = Bound2d.Infinity;
            if (this.Doc() == null || !(this.Doc() is SnowDraw))
            {
                RooBase Roo = head;
                while (true)
                {
                    bnd.Add(Roo.Start);
                    if (Roo.RightObject == null) break;
                    else if (Roo.RightObject is BasePoint) { bnd.Add(((BasePoint)Roo.RightObject).Point); break; }
                    Roo = (RooBase)Roo.RightObject;
                }
            }
            else
            {
                // Here the bounds come from the document's own bounding box of this entity, with Z
                // dropped.
                SnowDraw drw = this.Doc();
                Point3d ptmin = new Point3d();
                Point3d ptmax = new Point3d();
                SnowDraw.GetListBoundingBox(new List<Entity> { this }, ref ptmin, ref ptmax);
                bnd.Add(ptmin.To2d());
                bnd.Add(ptmax.To2d());
            }
            return bnd;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteFiele(SnowFile f)
        {
            WriteBody(f, false);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void WriteBody(SnowFile f, bool extended = false)
        {
            base.WriteFiele(f);
            // Always writes version 4, so ReadBody takes its newest branch: fromText, colour, then
            // the flags byte.
            f.WriteByte(4);
            f.WriteBool(fromText);
            f.WriteColor(markColor);
            f.WriteByte(flags);
            f.WritePoint3d(origin);
            f.WriteInt32(TextHeight);
            f.WriteDouble(TextScale);
            // A bool tells whether a chain follows. Each node is then preceded by its Ridge flag,
            // up to the node whose RightObject is the BasePoint.
            bool blo = head != null;
            f.WriteBool(blo);
            if (blo)
            {
                RooBase FristRoo = head;
                while (true)
                {
                    if (FristRoo == null) break;
                    f.WriteBool(FristRoo is Ridge);
                    FristRoo.WriteFile(f, extended);
                    if (FristRoo.RightObject is BasePoint) break;
                    FristRoo = (RooBase)FristRoo.RightObject;
                }
            }
            beamFocus.WriteFile(f);
            f.WriteByte((byte)beamType);
            f.WriteText(ErrorMsg, VerClass.TextEncoding);
            // The editor is stored only when it holds a split beam or entities. Otherwise false is
            // written and a read-back view has no editor.
            bool flag = editor != null && (editor.SplitBeam != null || editor.GetEntities().Count > 0);
            f.WriteBool(flag);
            if (flag) editor.WriteTo(f);
        }
        /// <summary> 获取方的备注 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<Entity> BuildNoteTexts()
        {
            List<Entity> temp = new List<Entity>();
            // Returns an empty list unless the auto span-note option is on and the chain has at
            // least three nodes.
            if (!BeamSettings.GeometryHelpers.Setup.AutoBiaoZhuKua) return temp;
            if (Count < 2) return temp;
            RooBase FristRoo = head;
            while (true)
            {
                if (FristRoo is Pillar)
                {
                    Pillar Zhu = (Pillar)FristRoo;
                    if ((FristRoo = Zhu.RightRidge) == null) return temp;
                }
                else
                {
                    Ridge garvoria = (Ridge)FristRoo;
                    Vector2d vfangxiang = (garvoria.GetCoordEnd() - garvoria.GetCoordStart()).Normal();
                    // The note sits at the span's midpoint, found from the coordinate start plus
                    // half of Length along the coordinate direction.
                    Point2d spoint = garvoria.GetCoordStart() + vfangxiang * garvoria.Length * 0.5;
                    DbText wz = new DbText();
                    wz.Text = garvoria.GetBeiZhu(true);
                    wz.Layer = "梁_备注";
                    wz.Height = 250;
                    wz.Point = spoint.To3d();
                    // Atan of Y over X stays between -π/2 and π/2, so a reversed span gets the
                    // same angle and the text is never upside down. A vertical direction gives
                    // ±π/2.
                    wz.Angle = Math.Atan(vfangxiang.Y / vfangxiang.X);
                    wz.XScale = 0.7;
                    wz.Color = Color.Red;
                    wz.Alignment = 5;
                    temp.Add(wz);
                    if ((FristRoo = garvoria.RightPillar) == null) return temp;
                }
            }
        }
        /// <summary> 翻转截面 使用原位标注记录截面 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetFanZhuan()
        {
            // Each span whose width differs from the annotation's Width has both endpoints shifted
            // sideways by the difference. For example, Width 300 and a 400 span move it by 100.
            RooBase ro = head;
            while (ro != null)
            {
                if (ro is Ridge)
                {
                    Ridge garvoria = (Ridge)ro;
                    if (garvoria.Width != Width)
                    {
                        BasePoint St = garvoria.startPoint;
                        BasePoint En = garvoria.mEnd;
                        // Moving the span's own start and end points shifts the drawn line without
                        // changing its length.
                        Vector2d ddd = (En.Point - St.Point).Normal().Rotate90() * (garvoria.Width - Width);
                        St.Point += ddd;
                        En.Point += ddd;
                    }
                    // After a span the walk jumps to its right pillar, then past it. A span
                    // without a right pillar ends the pass.
                    ro = garvoria.RightPillar;
                    if (ro == null) return;
                }
                if (ro.RightObject is BasePoint) return;
                ro = (RooBase)ro.RightObject;
            }
        }
        /// <summary> 创建梁类 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal virtual IGarvoriaType CreateGarvoria(List<UtilityRooFing> rooData)
        {
            // Subclasses override this. The base reports 未知 whatever data is passed.
            return IGarvoriaType.未知;
        }
        /// <summary> 计算自动计算的梁钢筋 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void CalcGarvoria()
        {
        }
        /// <summary> 识别拉筋计算公式书 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void EnsureEditEntities(BookOutput Book)
        {
            if (editor == null) return;
            // Acts only when an editor exists but holds no RidgeView. It then calls the virtual
            // GetEditEntitys with 常规梁, and the base version of that keeps the existing editor.
            if (editor.GetEntities().Count(F => F is RidgeView) == 0) GetEditEntitys(IGarvoriaType.常规梁);
        }
        /// <summary> 补充集中标注的空文本 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AutoFillFromTable()
        {
            int TempH = Size.Width;
            // Fills only a named beam whose annotation has no top or bottom bars, no section, an
            // incomplete stirrup (JJ1 or JJ2 zero) and no waist bars.
            if (string.IsNullOrEmpty(GarvoriaName)) return;
            if (!string.IsNullOrEmpty(sMianJin)) return;
            if (!string.IsNullOrEmpty(sDiJin)) return;
            if (!string.IsNullOrEmpty(sSize)) return;
            if (Stirrup.JJ1 != 0 && Stirrup.JJ2 != 0) return;
            if (WaistBar.JZ.ZJ != 0) return;
            string Key = GarvoriaName;
            // The table is split on CR and LF separately, so CRLF text also gives empty lines.
            // Those have no '(' and never match.
            string[] Lines = BeamSettings.GeometryHelpers.Setup.LL_Table.Split(new char[] { '\r', '\n' });
            for (int i = 0; i < Lines.Length; i++)
            {
                string item = Lines[i];
                int num = item.IndexOf('(');
                // A line matches when the text before its first '(' equals the name, ignoring
                // case. For name "KL1", a line "KL1(2) …" has '(' at 3, which equals the name
                // length.
                if (num == Key.Length)
                {
                    string key = item.Substring(0, num);
                    if (key.ToLower() == Key.ToLower())
                    {
                        string Level = BianHao;
                        // The matched line becomes the whole annotation. The beam number is saved
                        // first and restored afterwards, because FouceTag replaces it.
                        FouceTag = item;
                        BianHao = Level;
                        return;
                    }
                }
            }
            // Reached only when no table line matched. Stirrups and waist bars are then looked up
            // by section height, width and type text.
            if (Stirrup.JJ1 == 0) sRing = BeamSettings.GeometryHelpers.Setup.GetGujinTable(Size.MaxHeight, Width, LTypeString);
            if (WaistBar.JZ.ZJ == 0) sTwist = BeamSettings.GeometryHelpers.Setup.GetYaoJinTable(Size.MaxHeight, Width, LTypeString);
        }
        /// <summary> 获取指定跨对象 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal RooBase FindNodeAt(int index)
        {
            RooBase Ro = head;
            while (true)
            {
                // A linear search by Position that returns null when no node has it. The chain
                // must exist, because head is dereferenced first.
                if (Ro.Position == index) return Ro;
                if (Ro.RightObject == null || Ro.RightObject is BasePoint) return null;
                Ro = (RooBase)Ro.RightObject;
            }
        }
        /// <summary> 获取指定点对应的跨对象 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal RooBase FindNodeByPoint(Point2d pt)
        {
            RooBase Ro = head;
            while (true)
            {
                if (Ro == null) return null;
                if (Ro.ContainsPoint(pt)) return Ro;
                if (Ro.RightObject is BasePoint) break;
                // Steps pillar to span to pillar, so a gap in the chain returns null.
                if (Ro is Pillar) Ro = ((Pillar)Ro).RightRidge;
                else Ro = ((Ridge)Ro).RightPillar;
            }
            return null;
        }
        /// <summary> 经过重算以后沿支座移动的坐标 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ResetOrigin()
        {
            if (head == null) return;
            // Turns an absolute anchor into an offset from head.Start and leaves Z alone. Anchor
            // (5000, 2000) with head.Start (4000, 1500) gives (1000, 500). It assumes origin holds
            // absolute coordinates when called.
            Vector2d XD = origin.To2d() - head.Start;
            origin.X = XD.X;
            origin.Y = XD.Y;
        }
        /// <summary> 按照跨集合添加对象 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void BuildFromLines(List<SegmentModel.Segment> SL, SbEnum kuaType, bool IsZouXian)
        {
            // Kua starts with a span, and anything else starts with a pillar. The kind then
            // alternates with each segment.
            bool IsRidgeT = kuaType == SbEnum.Kua;
            Vector2d TxLength = SL[0].Perpendicular;
            while (SL.Count > 0)
            {
                SegmentModel.Segment LineTemp = SL[0];
                RooBase NextTemp = null;
                // Width, and so beamFocus, is read only when IsZouXian is true. The whole chain
                // and its end point are then offset by Width along each segment's perpendicular.
                Vector2d zouXian = IsZouXian ? Width * LineTemp.Perpendicular : new Vector2d(0, 0);
                if (IsRidgeT)
                {
                    NextTemp = new Ridge(new BasePoint(LineTemp.GetStart() + zouXian), this);
                }
                else
                {
                    NextTemp = new Pillar(LineTemp.GetStart() + zouXian, this);
                }
                AppendNode(NextTemp);
                // The last segment also sets the terminating BasePoint at its end, using the same
                // offset.
                if (SL.Count == 1)
                {
                    RooBase TTT = head.FindRightmost();
                    TTT.RightObject = new BasePoint(LineTemp.GetEnd() + zouXian);
                }
                TxLength = SL[0].Perpendicular;
                // SL is consumed from the front, so the caller's list is empty afterwards.
                SL.RemoveAt(0);
                IsRidgeT = !IsRidgeT;
            }
        }
        /// <summary> 按照跨集合添加对象 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void BuildFromPoints(List<SegmentModel.Segment> SL, SbEnum kuaType)
        {
            bool IsRidgeT = kuaType == SbEnum.Kua;
            // Nodes are laid out on the X axis from (0,0), each one the rounded segment length
            // further on. For example, 400, 6000 and 400 give starts at 0, 400 and 6400 and an end
            // at 6800.
            Point2d Sp = new Point2d();
            while (SL.Count > 0)
            {
                SegmentModel.Segment LineTemp = SL[0];
                RooBase NextTemp = null;
                if (IsRidgeT) NextTemp = new Ridge(new BasePoint(Sp), this);
                else NextTemp = new Pillar(Sp, this);
                AppendNode(NextTemp);
                // The node's real start in the drawing is kept, rounded, in coordinates. The
                // schematic chain itself stays on the X axis.
                int[] gJ = new int[]
                {
                    BeamSettings.GeometryHelpers.RoundToTenth(LineTemp.GetStart().X),
                    BeamSettings.GeometryHelpers.RoundToTenth(LineTemp.GetStart().Y)
                };
                Sp += Vector2d.XAxis * BeamSettings.GeometryHelpers.RoundToTenth(LineTemp.Length2);
                if (SL.Count == 1)
                {
                    // The last node stores four values, its real start and end, so GetCoordStart
                    // and GetCoordEnd can span it. The terminating point is the schematic end.
                    RooBase TTT = head.FindRightmost();
                    TTT.RightObject = new BasePoint(Sp);
                    TTT.coordinates = new int[] { gJ[0], gJ[1], BeamSettings.GeometryHelpers.RoundToTenth(LineTemp.GetEnd().X), BeamSettings.GeometryHelpers.RoundToTenth(LineTemp.GetEnd().Y) };
                }
                else NextTemp.coordinates = gJ;
                SL.RemoveAt(0);
                IsRidgeT = !IsRidgeT;
            }
        }
        /// <summary> 合并连接处 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void MergeFrom(UtilityViewBase Garvoria2)
        {
            // Appends Garvoria2's chain after this one's rightmost node. Its nodes are linked in
            // directly rather than copied.
            RooBase LeftObject = head.FindRightmost();
            RooBase RightObject = Garvoria2.head;
            // An unnamed beam takes the other beam's annotation. The other beam's anchor is
            // re-expressed as an offset from this head, keeping its angle.
            if (string.IsNullOrEmpty(GarvoriaName) && !string.IsNullOrEmpty(Garvoria2.GarvoriaName))
            {
                beamFocus = Garvoria2.beamFocus.CloneViaFile();
                Point3d Pt = Garvoria2.head.Start.To3d() + new Vector3d(Garvoria2.origin.X, Garvoria2.origin.Y, 0);
                Vector2d xiangdui = Pt.To2d() - head.Start;
                origin = new Point3d(xiangdui.X, xiangdui.Y, Garvoria2.origin.Z);
            }
            // Two pillars meeting merge into one, so Garvoria2's first pillar is skipped.
            if (LeftObject is Pillar)
            {
                if (RightObject is Pillar) RightObject = ((Pillar)RightObject).RightRidge;
            }
            else if (LeftObject is Ridge)
            {
                // Two spans meeting get a new pillar at the left span's end, so the chain stays
                // pillar, span, pillar at the joint.
                if (RightObject is Ridge)
                {
                    Pillar mid = new Pillar(LeftObject.End, this);
                    AppendNode(mid);
                    LeftObject = mid;
                }
            }
            // This overwrites this chain's terminating BasePoint with the joined node.
            LeftObject.RightObject = RightObject;
            RightObject.LeftObject = LeftObject;
            // Positions are renumbered from the junction, so Count and FindNodeAt see the merged
            // chain.
            LeftObject.RefreshPositions();
        }
        /// <summary> 二次合并查找连接的临接跨 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AlignToMainAxis(List<Point2d> pts)
        {
            // Needs at least three points and does nothing in the non-orthogonal mode. The points
            // are snapped onto one axis-parallel line and sorted along it.
            if (pts == null || pts.Count < 3) return;
            if (BeamSettings.GeometryHelpers.Setup.Main_FeiZhengJiao) return;
            List<SegmentModel.Segment> l1 = new List<SegmentModel.Segment>();
            List<SegmentModel.Segment> l2 = new List<SegmentModel.Segment>();
            for (int i = 0; i < pts.Count - 1; i++)
            {
                SegmentModel.Segment item = new SegmentModel.Segment(pts[i], pts[i + 1], true);
                // Segments more than 45 degrees from the X axis go to l2, and the rest to l1.
                if (Math.Abs(item.Direction * Vector2d.XAxis) < 0.70710678) l2.Add(item);
                else l1.Add(item);
            }
            Vector2d vfangxiang = Vector2d.XAxis;
            // The axis with the larger total segment length wins. Only Y-like segments means Y.
            if (l1.Count == 0 && l2.Count > 0)
            {
                vfangxiang = Vector2d.YAxis;
            }
            else if (l1.Count > 0 && l2.Count > 0)
            {
                if (l2.Sum(F => F.Length2) > l1.Sum(F => F.Length2))
                {
                    vfangxiang = Vector2d.YAxis;
                }
            }
            // The direction is flipped so it points from the first point towards the second.
            if (vfangxiang * (pts[1] - pts[0]) < 0) vfangxiang = vfangxiang.R();
            Line2d l = new Line2d();
            // The reference line runs through the start of the longest segment of the winning
            // group, which is never empty at this point.
            if (vfangxiang == Vector2d.XAxis || vfangxiang == Vector2d.XAxis.R())
            {
                l1.Sort((a, b) => b.Length2.CompareTo(a.Length2));
                l = new Line2d(l1[0].GetStart(), vfangxiang);
            }
            else
            {
                l2.Sort((a, b) => b.Length2.CompareTo(a.Length2));
                l = new Line2d(l2[0].GetStart(), vfangxiang);
            }
            // Each point is replaced by l.LatelyPoint, then all are sorted by their distance along
            // the direction from l.Point.
            for (int i = 0; i < pts.Count; i++)
            {
                pts[i] = l.LatelyPoint(pts[i]);
            }
            pts.Sort((a, b) => ((a - l.Point) * vfangxiang).CompareTo((b - l.Point) * vfangxiang));
        }
        /// <summary> 修改最新文本 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ApplyPick(PickBase p)
        {
            if (p.EntityType == ShiQuType.集中标注)
            {
                // A collective-annotation pick replaces the whole annotation, then merges table
                // data into it.
                beamFocus = new RooBeamFocus(p.ToString());
                beamFocus.MergeFromTable();
            }
            else
            {
                RooBase roo;
                if (p.EntityType == ShiQuType.量取尺寸)
                {
                    // Clears the type, the editor and the chain, so the measured points build a
                    // new chain.
                    Reset();
                    PickData.PolylineBuilderPick d = (PickData.PolylineBuilderPick)p;
                    SbEnum kuaType = SbEnum.Auto;
                    // Snaps the first polyline onto the main axis before the direction and node
                    // kinds are chosen from its first two points.
                    AlignToMainAxis(d[0]);
                    Point2d TempPt = d[0][1];
                    Point2d StartPt = d[0][0];
                    Vector2d TxLength = (TempPt - StartPt).Normal();
                    // Three points start with a span. If Vector2d.Reading returns -1 for the first
                    // direction, the points are reversed and a pillar comes first. Four points
                    // start with a pillar.
                    if (d[0].Count == 3)
                    {
                        kuaType = SbEnum.Kua;
                        if (Vector2d.Reading(TxLength) == -1)
                        {
                            d[0].Reverse();
                            kuaType = SbEnum.Zhu;
                            TxLength = TxLength.R();
                        }
                    }
                    else if (d[0].Count == 4) kuaType = SbEnum.Zhu;
                    // Other point counts use the configured default. If that is Auto, the segment
                    // lengths decide below.
                    if (kuaType == SbEnum.Auto) kuaType = (SbEnum)BeamSettings.GeometryHelpers.Setup.Main_ZiDongShiBie;

                    List<SegmentModel.Segment> SL = new List<SegmentModel.Segment>();
                    // One segment is made between each pair of consecutive points, so n points
                    // give n-1 nodes.
                    for (int i = 1; i < d[0].Count; i++)
                    {
                        SegmentModel.Segment Sv = new SegmentModel.Segment(d[0][i - 1], d[0][i], false);
                        SL.Add(Sv);
                    }
                    if (kuaType == SbEnum.Auto)
                    {
                        // A single picked segment becomes pillar, span, pillar, with 50 trimmed at
                        // each end. For example, 0–6000 gives 0–50, 50–5950 and 5950–6000. With
                        // more segments, the first is taken as a span if it is longer than the
                        // second, otherwise as a pillar.
                        if (SL.Count == 1)
                        {
                            kuaType = SbEnum.Zhu;
                            SL[0].SetStart(SL[0].GetStart() + SL[0].Direction * 50);
                            SL[0].SetEnd(SL[0].GetEnd() - SL[0].Direction * 50);
                            SL.Insert(0, new SegmentModel.Segment(StartPt, SL[0].GetStart(), false));
                            SL.Add(new SegmentModel.Segment(SL[1].GetEnd(), TempPt, false));
                        }
                        else kuaType = SL[0].Length2 > SL[1].Length2 ? SbEnum.Kua : SbEnum.Zhu;
                    }
                    // Builds the schematic X-axis chain, with the real coordinates stored on each
                    // node.
                    BuildFromPoints(SL, kuaType);
                }
                else
                {
                    if (head == null) return;
                    roo = head;
                    // Arc-fix and offset picks sort their polylines along the head node's
                    // direction first, so they meet the nodes in chain order.
                    if (p.EntityType == ShiQuType.修正为弧 || p.EntityType == ShiQuType.位置偏移) ((PickData.PolylineBuilderPick)p).SortPolylinesByProjection(roo.Start, (roo.GetCoordEnd() - roo.GetCoordStart()).Normal());
                    while (roo != null)
                    {
                        // Each node in turn tries the pick until the pick reports itself marked,
                        // which stops at the first node that took it.
                        if (roo == null || p.IsMarked) return;
                        roo.ShiBieSetText(p);
                        if (roo.RightObject is BasePoint) return;
                        roo = (RooBase)roo.RightObject;
                    }
                }
            }
        }
        /// <summary> 匹配最新文本 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ApplyPickAligned(PickBase p)
        {
            if (p.EntityType == ShiQuType.集中标注)
            {
                beamFocus = new RooBeamFocus(p.ToString());
                beamFocus.MergeFromTable();
            }
            else
            {
                RooBase roo;
                if (p.EntityType == ShiQuType.量取尺寸)
                {
                    Reset();
                    // Differs from ApplyPick in how points are aligned: they are sorted along the
                    // first-to-second direction instead of snapped by AlignToMainAxis. TempPt and
                    // sp are taken before that sort.
                    PickData.PolylineBuilderPick d = (PickData.PolylineBuilderPick)p;
                    Vector2d vfangxiang = Vector2d.XAxis;
                    SbEnum kuaType = SbEnum.Auto;
                    Point2d TempPt = d[0][1];
                    Point2d sp = d[0][0];
                    Vector2d sortDir = (d[0][1] - d[0][0]).Normal();
                    // Points are ordered by their projection on the first direction. For example,
                    // (0,0), (6400,0), (400,0) become 0, 400, 6400.
                    d[0].Sort((a, b) => ((a - sp) * sortDir).CompareTo((b - sp) * sortDir));
                    if (d[0].Count == 3)
                    {
                        kuaType = SbEnum.Kua;
                        if (Vector2d.Reading(sortDir) == -1)
                        {
                            d[0].Reverse();
                            kuaType = SbEnum.Zhu;
                        }
                    }
                    else if (d[0].Count == 4) kuaType = SbEnum.Zhu;
                    if (kuaType == SbEnum.Auto) kuaType = (SbEnum)BeamSettings.GeometryHelpers.Setup.Main_ZiDongShiBie;
                    List<SegmentModel.Segment> SL = new List<SegmentModel.Segment>();
                    // In the non-orthogonal mode the segments keep their real directions.
                    if (BeamSettings.GeometryHelpers.Setup.Main_FeiZhengJiao)
                    {
                        for (int i = 1; i < d[0].Count; i++) SL.Add(new SegmentModel.Segment(d[0][i - 1], d[0][i], false));
                        vfangxiang = (TempPt - sp).Normal();
                    }
                    else
                    {
                        // Otherwise X or Y is chosen by the larger extent between the first two
                        // points. For example, sp (0,0) and TempPt (10,400) choose Y.
                        double abs_x = Math.Abs(TempPt.X - sp.X);
                        double abs_y = Math.Abs(TempPt.Y - sp.Y);
                        if (abs_y > abs_x) vfangxiang = Vector2d.YAxis;
                        for (int i = 1; i < d[0].Count; i++)
                        {
                            Point2d pt = d[0][i - 1];
                            Point2d npt = d[0][i];
                            // Both ends are projected onto the axis line through sp. With Y
                            // chosen, (25, 6400) becomes (0, 6400).
                            Point2d pd = sp + vfangxiang * (vfangxiang * (pt - sp));
                            Point2d np = sp + vfangxiang * (vfangxiang * (npt - sp));
                            SL.Add(new SegmentModel.Segment(pd, np, false));
                        }
                    }
                    if (kuaType == SbEnum.Auto)
                    {
                        if (SL.Count == 1)
                        {
                            kuaType = SbEnum.Zhu;
                            SL[0].SetStart(SL[0].GetStart() + SL[0].Direction * 50);
                            SL[0].SetEnd(SL[0].GetEnd() - SL[0].Direction * 50);
                            SL.Insert(0, new SegmentModel.Segment(sp, SL[0].GetStart(), false));
                            SL.Add(new SegmentModel.Segment(SL[1].GetEnd(), TempPt, false));
                        }
                        else kuaType = SL[0].Length2 > SL[1].Length2 ? SbEnum.Kua : SbEnum.Zhu;
                    }
                    // Apart from that alignment, the chain is built with the same kind rules and
                    // single-segment split as ApplyPick.
                    BuildFromPoints(SL, kuaType);
                }
                else
                {
                    if (head == null) return;
                    roo = head;
                    if (p.EntityType == ShiQuType.修正为弧 || p.EntityType == ShiQuType.位置偏移) ((PickData.PolylineBuilderPick)p).SortPolylinesByProjection(roo.Start, (roo.GetCoordEnd() - roo.GetCoordStart()).Normal());
                    while (roo != null)
                    {
                        if (roo == null || p.IsMarked) return;
                        roo.ShiBieSetText(p);
                        if (roo.RightObject is BasePoint) return;
                        roo = (RooBase)roo.RightObject;
                    }
                }
            }
        }
        /// <summary> 设置箭头方向 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OffsetNode(RooBase Ro, Vector2d AngleData, int ZouXian)
        {
            // For the last node, its end is moved: by AngleData, or by ZouXian along Y when
            // ZouXian is non-zero and real coordinates exist. Four stored coordinates also get the
            // moved real end, rounded. Any other node passes the move to its right neighbour.
            if (Ro.RightObject != null)
            {
                // The BasePoint test marks the last node. A null RightObject does nothing at all.
                if (Ro.RightObject is BasePoint)
                {
                    double APNms = 0;
                    if (Ro.coordinates != null)
                    {
                        Point2d StartPt = Ro.GetCoordStart();
                        Point2d EndPt = Ro.GetCoordEnd();
                        if (ZouXian == 0) APNms = AngleData * (EndPt - StartPt).Normal();
                        EndPt += AngleData;
                        if (Ro.coordinates.Length > 3)
                        {
                            Ro.coordinates[2] = BeamSettings.GeometryHelpers.RoundToTenth(EndPt.X);
                            Ro.coordinates[3] = BeamSettings.GeometryHelpers.RoundToTenth(EndPt.Y);
                        }
                        if (ZouXian != 0) Ro.End += Vector2d.YAxis * ZouXian;
                        else Ro.End += AngleData;
                    }
                    else
                    {
                        Ro.End += AngleData;
                        APNms = Ro.GetNormal() * AngleData;
                    }
                }
                else ((RooBase)Ro.RightObject).MoveBy(AngleData, ZouXian);
            }
        }
        /// <summary> 匹配腰筋数 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ValidateCount(string yjText)
        {
            // The text must start with N. An optional digit 1 to 9 is followed by everything up to
            // the first ')'. For example, "N2x)" gives "2x".
            Regex reYJ = new Regex(@"^N(?<ZS>[1-9]?)(?<SZ>[^\)]*)");
            Match maYJ = reYJ.Match(yjText);
            string yjSL = "";
            if (maYJ.Success)
            {
                if (!string.IsNullOrEmpty(maYJ.Groups["ZS"].Value)) yjSL += maYJ.Groups["ZS"].Value;
                yjSL += maYJ.Groups["SZ"].Value.ToLower();
            }
            int s1 = 0;
            int s2 = 0;
            string xian = "";
            RooBase roo = head;
            // Counts spans. A span missing only its left or only its right pillar counts as an end
            // without support, and a span with neither pillar records a gap message.
            while (roo != null)
            {
                if (roo is Ridge)
                {
                    Ridge garvoria = (Ridge)roo;
                    roo = garvoria.RightPillar;
                    s1++;
                    // A span with neither pillar is counted in s1 but not in s2, so it is still
                    // part of the support count.
                    if (garvoria.LeftPillar == null && roo == null) xian = "梁与梁之间存在空隙。 ";
                    else if (garvoria.LeftPillar == null) s2++;
                    else if (roo == null) s2++;
                }
                if (roo == null) break;
                if (roo.RightObject is BasePoint) break;
                roo = (RooBase)roo.RightObject;
            }
            // For pillar, span, pillar, span with no right pillar: s1 is 2 and s2 is 1, giving
            // "1个首/尾端支座。".
            s1 -= s2;
            if (yjSL == "") yjSL = "空";
            string tempS = s1.ToString() + ((s2 == 2) ? "个首尾支座。" : ((s2 == 1) ? "个首/尾端支座。" : ""));
            // A 过梁 with two end supports is accepted against "空梁首尾支座。" by turning the result into
            // "正确". That text still differs from the annotation's text, so the comparison below
            // runs as usual.
            if (LTypeString == "过梁" && tempS == "2个首尾支座。" && yjSL == "空梁首尾支座。") tempS = "正确";
            if (tempS != yjSL)
            {
                if (xian != "") xian += "\r\n";
                xian += "原位标注为“" + yjSL + "”" + " 识别结果为“" + tempS;
            }
            // An empty result clears any earlier message and restores the background colour. A
            // non-empty one turns the view orange.
            ErrorMsg = xian;
            if (!string.IsNullOrEmpty(ErrorMsg)) Color = VerClass.OrangeAccent;
        }
        /// <summary> 获取梁根数相关信息 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string FormatLengthText(int[] spt, int shang)
        {
            // The walk alternates span to right pillar and pillar to right span, and stops at the
            // first missing link.
            RooBase roo = head;
            double MSumL = 0.0;
            while (true)
            {
                if (roo == null) break;
                if (roo is Ridge)
                {
                    Ridge garvoria = (Ridge)roo;
                    MSumL += garvoria.ComputeConcreteVolume(spt);
                    roo = garvoria.RightPillar;
                }
                else roo = ((Pillar)roo).RightRidge;
            }
            // The summed span results are scaled by 1e-9 and rounded to three decimals. For
            // example, 2.4e9 gives 2.4.
            MSumL = Math.Round(MSumL * 0.000000001, 3);
            // The absolute value is shown, so a negative sum prints as positive.
            return string.Format("梁单长：{0}m，{1}根，{2}道", Math.Abs(MSumL), LTypeString, shang);
        }
        /// <summary> 复制一个新的梁 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal RooGarvoria Clone()
        {
            // Cloning also recolours this source view.
            Color = VerClass.BrightGreenLine;
            RooGarvoria IDD = new RooGarvoria();
            // The copy gets its own annotation through a file round trip. Its chain is laid out on
            // the X axis from (0,0), each node advanced by the source node's length.
            IDD.beamFocus = beamFocus.CloneViaFile();
            RooBase roo = head;
            Point2d TPt = new Point2d();
            // Walks the source pillar to span to pillar. The copy ends when the source has no next
            // node.
            while (true)
            {
                int Cd = 0;
                RooBase Ddd = null;
                if (roo is Pillar)
                {
                    Pillar Zhu = (Pillar)roo;
                    Cd = Zhu.GetLength();
                    roo = Zhu.RightRidge;
                    Ddd = new Pillar(TPt, IDD);
                    Ddd.SetText(Zhu.LeftTxt, 1);
                    Ddd.SetText(Zhu.RightTxt, 2);
                    ((Pillar)Ddd).ZhouHao = Zhu.ZhouHao;
                }
                else if (roo is Ridge)
                {
                    Ridge garvoria = (Ridge)roo;
                    Cd = garvoria.GetTotalLength();
                    roo = garvoria.RightPillar;
                    Ddd = new Ridge(TPt, IDD);
                    ((Ridge)Ddd).hangingBars = garvoria.hangingBars;
                    Ddd.SetText(garvoria.UpText, 3);
                    Ddd.SetText(garvoria.BottomText, 4);
                }
                // Pillars advance by GetLength and spans by GetTotalLength. For example, 400, 6000
                // and 400 put the end point at 6800.
                TPt += Vector2d.XAxis * Cd;
                IDD.AppendNode(Ddd);
                if (roo == null)
                {
                    // The last copied node gets the terminating BasePoint at the accumulated
                    // position.
                    Ddd.RightObject = new BasePoint(TPt);
                    break;
                }
            }
            return IDD;
        }
        #region  [=====跨视图子功能=====]
        /// <summary> 设置纵向或横向文本，需要重新生成 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void UpdateLayerByOrientation()
        {
            // A view with no chain keeps its layer as it is.
            if (head == null) return;
            Bound2d Bnd = Bound2d.Infinity;
            RooBase roo = head;
            while (true)
            {
                if (roo == null) break;
                Bnd.Add(roo.Start);
                if (roo.RightObject is BasePoint)
                {
                    Bnd.Add(roo.End);
                    break;
                }
                roo = (RooBase)roo.RightObject;
            }
            // A chain wider than it is tall gets "_横" appended to its layer, otherwise "_纵". For
            // example, a 6800 by 300 extent turns 3_梁 into 3_梁_横.
            Layer += Bnd.X2 - Bnd.X1 > Bnd.Y2 - Bnd.Y1 ? "_横" : "_纵";
        }
        /// <summary> 复制集中标注和文本 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CopyTextsFrom(UtilityViewBase Garvoria2)
        {
            // Texts go from this view into Garvoria2. Both chains are walked in step and the copy
            // stops at the first end or the first pillar/span mismatch.
            RooBase roo1 = head;
            RooBase roo2 = Garvoria2.head;
            while (true)
            {
                if (roo1 == null || roo2 == null) break;
                if (roo1 is Pillar && roo2 is Ridge) break;
                if (roo1 is Ridge && roo2 is Pillar) break;
                // Pillar slots 1 and 2 receive the side text and the matching Ye text joined by a
                // space.
                if (roo1 is Pillar)
                {
                    Pillar Zhu1 = (Pillar)roo1;
                    Pillar Zhu2 = (Pillar)roo2;
                    Zhu2.SetText(Zhu1.LeftTxt + " " + Zhu1.LeftYeTxt, 1, true);
                    Zhu2.SetText(Zhu1.RightTxt + " " + Zhu1.RightYeTxt, 2, true);
                    roo1 = Zhu1.RightRidge;
                    roo2 = Zhu2.RightRidge;
                }
                else
                {
                    Ridge garvoria1 = (Ridge)roo1;
                    Ridge garvoria2 = (Ridge)roo2;
                    // Span top and bottom texts are copied directly onto the target span.
                    garvoria2.UpText = garvoria1.UpText;
                    garvoria2.BottomText = garvoria1.BottomText;
                    roo1 = garvoria1.RightPillar;
                    roo2 = garvoria2.RightPillar;
                }
            }
        }
        /// <summary> 导出跨结果集信息 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal BeamKouList GetBeamNotches()
        {
            // Every span's hanging bars are merged into one new list, in chain order.
            BeamKouList Lab = new BeamKouList();
            RooBase roo = head;
            while (true)
            {
                if (roo == null) break;
                if (roo is Ridge)
                {
                    Ridge garvoria = (Ridge)roo;
                    Lab.MergeFrom(garvoria.hangingBars);
                    roo = garvoria.RightPillar;
                }
                else roo = ((Pillar)roo).RightRidge;
            }
            return Lab;
        }
        #endregion

        /// <summary> 清除梁线钢筋 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ClearEditEntities()
        {
            // A locked view keeps its editor. Otherwise the split beam is detached from the old
            // editor before the editor is dropped.
            if (IsLocked()) return;
            if (editor != null)
            {
                // Clearing SplitBeam first means a caller still holding the old editor no longer
                // sees a split beam.
                editor.SplitBeam = null;
            }
            editor = null;
        }
        /// <summary> 导出梁线信息 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<Tuple<List<Point2d[]>, int>> CollectRidgeTuples()
        {
            // One entry per span, in chain order. Spans whose GetOutlineAndWidth returns null are
            // left out.
            List<Tuple<List<Point2d[]>, int>> LineInfo = new List<Tuple<List<Point2d[]>, int>>();
            RooBase FritsTemp = head;
            while (true)
            {
                if (FritsTemp == null) break;
                if (FritsTemp is Pillar)
                {
                    FritsTemp = ((Pillar)FritsTemp).RightRidge;
                }
                else
                {
                    Tuple<List<Point2d[]>, int> csd = ((Ridge)FritsTemp).GetOutlineAndWidth();
                    if (csd != null) LineInfo.Add(csd);
                    FritsTemp = ((Ridge)FritsTemp).RightPillar;
                }
            }
            return LineInfo;
        }
    }
}
