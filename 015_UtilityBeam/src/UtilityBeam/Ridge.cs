/*
 * Models one Ridge segment in a doubly linked chain of RooBase objects joined through LeftObject
 * and RightObject. Consecutive Ridges form a run that ends at a Pillar, a BasePoint or null.
 * Annotation state (mTop, mBottom and the hanging-bar list) is read and written through the run's
 * first Ridge, found by GetFirstRidge, so every segment of a run reports the same texts and
 * section. Geometry methods walk the run to collect centerline points and offset them by half the
 * width into outlines, which are then used for drawing, hit tests, grips and volume. Text picks,
 * typed input and grip drags either edit the annotation or relink neighbours, and positions are
 * refreshed afterwards. WriteFile emits a flag byte naming the optional parts that follow, and
 * ReadFromFile reads them back in the same order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using Snow;
using Grand;
using BeamSettings;

namespace UtilityBeam
{
    /// <summary>
    /// 梁
    /// </summary>
    public class Ridge : RooBase, IBeamObj
    {
        /// <summary>
        /// 本梁的底标高界面信息
        /// </summary>
        RooBeamBottom mBottom;
        /// <summary>
        /// 本梁的顶标高界面信息
        /// </summary>
        RooBeamTop mTop;
        /// <summary>
        /// 本梁一次装配的RooModel
        /// </summary>
        internal RoofGeometry.RoofEdgeGroup beamModel;
        /// <summary>
        /// 本梁的吊筋信息
        /// </summary>
        internal BeamKouList hangingBars;
        /// <summary>
        /// 跨数统计时经过的支座和梁的个数
        /// </summary>
        private int mIsOutConnectPillar;

        /// <summary>左桩对象</summary>
        public IBeamObj LeftObj
        {
            // Goes through LeftPillar, so the value is the Pillar attached to the left of the
            // run's first Ridge, or null when that end is a BasePoint or empty.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return LeftPillar; }
        }

        /// <summary>右桩对象</summary>
        public IBeamObj RightObj
        {
            // Same lookup on the right: the Pillar after the run's last Ridge, or null.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return RightPillar; }
        }

        /// <summary>
        /// 是否为设计附加属性
        /// </summary>
        public int IsProp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Every Ridge reports 0 here; no field feeds this value.
                return 0;
            }
        }

        /// <summary>
        /// 梁宽
        /// </summary>
        public int Width
        {
            // JieMian prefers the first Ridge's stored section, so all segments of one run share
            // this width; without a stored section it comes from view.Size.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return JieMian.Width; }
        }

        /// <summary>梁高</summary>
        public int Height
        {
            // Taken as the section's MaxHeight, from the same source as Width.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return JieMian.MaxHeight; }
        }

        /// <summary>
        /// 起终点，此点也是相对顶标高的点
        /// </summary>
        public GangJinPoint StartPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The Ridge returned by FindRidge is the origin of the local frame; the point is
                // measured from its Start, so sibling segments share one frame.
                Ridge first = FindRidge();
                var start = first.Start; //返回值相对的起点确保不会变
                var v = this.Start - start; //计算得到偏移量，这个偏移量最终作为起点坐标返回
                // Perpendicular to the origin Ridge's GetNormal vector; projections on it give the
                // lateral offset across the run.
                var v2 = first.GetNormal().Rotate90(); //计算得到顶部的垂线向量
                var end = this.End - start;//本线的终点相对从左计算的第一根梁的起点坐标
                                           //下面计算出偏移量与垂向的交点得到这个交点是本梁的偏移量，如果起终点都计算出偏移量取绝对值较小的为偏移量
                var of1 = v * v2;
                // of1 and of2 are the lateral offsets of this segment's start and end relative to
                // the origin.
                var of2 = end * v2;
                // The offset with the smaller magnitude wins: with of1 = 30 and of2 = -12, |30| >
                // |12|, so of1 becomes -12.
                if (Math.Abs(of1) > Math.Abs(of2))
                    of1 = of2;
                // X is the projection of the start offset on this segment's own GetNormal, Y the
                // chosen lateral offset, and Z the elevation from BiaoGao.
                var pt = new GangJinPoint(v * GetNormal(), of1, BiaoGao);
                return pt;
            }
        }

        /// <summary>
        /// 终点，此点也是相对顶标高的点
        /// </summary>
        public GangJinPoint EndPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // EndPoint stays in StartPoint's local frame, moved along +X by Length; since
                // Length is an absolute value, EndPoint.X is never below StartPoint.X.
                GangJinPoint pt = this.StartPoint + Grand.Vector3d.XAxis * Length;
                return pt;
            }
        }

        /// <summary>
        /// 梁的长度 [不含支座--X轴]
        /// </summary>
        public int Length
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Both ends are measured from the Start of the Ridge returned by FindRidge, the
                // same origin StartPoint uses.
                Ridge first = FindRidge();
                var start = first.Start; //此值保证相对保持不变
                var v = this.Start - start;//本梁的起点相对值
                var v1 = this.End - start;//本梁的终点相对值
                // Each end is projected on this segment's GetNormal vector and rounded with
                // RoundToTenth before subtracting, so the length is a rounded projected distance,
                // not a chord or arc length.
                int x1 = GeometryHelpers.RoundToTenth(v * GetNormal()); //偏移量
                int x2 = GeometryHelpers.RoundToTenth(v1 * GetNormal()); //偏移量
                // Absolute difference, so a reversed orientation still gives a positive result: x1
                // = 4500 and x2 = 1500 give 3000.
                return Math.Abs(x1 - x2);
            }
        }

        /// <summary>截面配筋信息</summary>
        public Grand.BeamSize JieMian
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Section data lives on the run's first Ridge; any segment reads it from there.
                Ridge bottom = GetFirstRidge();
                if (bottom.mBottom != null)
                {
                    // A stored bottom whose Size prints as an empty string counts as unset and
                    // falls through to the view's default section.
                    var test = bottom.mBottom.Size.ToString();
                    if (!string.IsNullOrEmpty(test)) return bottom.mBottom.Size;
                }
                // Default for runs without their own section, shared through the view.
                return view.Size;
            }
        }
        // ----------------------------------------------------------------
        #region 属性
        // ----------------------------------------------------------------

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetTotalLength()
        {
            // Starts from the run's first Ridge, so the total is the same whichever segment asks.
            RooBase r = GetFirstRidge();
            int val = 0;
            while (true)
            {
                // Adds ILength of each object reached; with segments of 3000 and 2000 ending at a
                // Pillar the result is 5000.
                val += r.ILength;
                // Stops after the segment whose right neighbour is a Pillar or BasePoint; that
                // neighbour's own length is not added.
                if (r.RightObject is Pillar || r.RightObject is BasePoint) break;

                r = (RooBase)r.RightObject;
            }
            return val;
        }

        /// <summary>
        /// 梁上部主筋 文字属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetTopText()
        {
            Ridge first = GetFirstRidge();
            // With no top info yet, an empty string is returned instead of null.
            if (first.mTop == null) return "";
            return first.mTop.TopMain;
        }

        /// <summary>
        /// 梁上部主筋文字属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetTopText(string value)
        {
            Ridge first = GetFirstRidge();
            // The text is passed through Grand.JB.Replace before RooBeamTop parses it.
            var beamTop = new RooBeamTop(Grand.JB.Replace(value, true));
            // Without a Pillar on either end of the run, TopMain is kept empty whatever was typed.
            if (LeftPillar == null || RightPillar == null) beamTop.TopMain = "";
            //如果有则替换掉原来的顶标高信息
            if (first.mTop != null) beamTop.BiaoGao = first.mTop.BiaoGao;
            // The old elevation is copied before this assignment replaces the object; reversing
            // the order would reset the elevation.
            first.mTop = beamTop;
        }

        /// <summary>
        /// 顶标高 文字属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal double GetTopElevation()
        {
            Ridge first = GetFirstRidge();
            // 0 is returned when no top info exists; BiaoGao treats 0 as unset and falls back to
            // the view.
            if (first.mTop == null) return 0;
            return first.mTop.BiaoGao;
        }

        /// <summary>
        /// 顶标高文字属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetTopElevation(double value)
        {
            Ridge first = GetFirstRidge();
            // A fresh top object carries the new elevation; the main text is copied over from the
            // old one, then the old object is replaced.
            var t = new RooBeamTop();
            t.BiaoGao = value;
            //如果有则保留原来的上部主筋信息
            if (first.mTop != null) t.TopMain = first.mTop.TopMain;
            first.mTop = t;
        }

        /// <summary>
        /// 下部主筋 文字属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetBottomMainText()
        {
            Ridge first = GetFirstRidge();
            // Empty string when the first Ridge has no bottom info.
            if (first.mBottom == null) return "";
            return GetFirstRidge().mBottom.ButMain;
        }

        /// <summary>
        /// 下部主筋 文字属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetBottomMainText(string value)
        {
            Ridge first = GetFirstRidge();
            // The text is parsed into a complete RooBeamBottom, but only its ButMain is used when
            // bottom info already exists.
            var bottom = new RooBeamBottom(Grand.JB.Replace(value, true));
            if (first.mBottom != null)
            {
                // Only the bottom main text changes; the Size, YeSize, Rachel, Ring and Twist
                // already stored stay as they were.
                first.mBottom.ButMain = bottom.ButMain;
            }
            else
                first.mBottom = bottom;
        }

        /// <summary>
        /// 梁配筋 文字属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetBottomSizeText()
        {
            Ridge first = GetFirstRidge();
            if (first.mBottom == null) return "";
            // Printed through Size.ToString, the same form JieMian checks for emptiness.
            return GetFirstRidge().mBottom.Size.ToString();
        }

        /// <summary>
        /// 梁配筋文字属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetBottomSizeText(string value)
        {
            Ridge first = GetFirstRidge();
            // needsUpdate on the first Ridge is cleared before the new size is parsed.
            first.needsUpdate = false;
            // Extract takes the text by ref and returns null when no size can be read from it.
            Grand.BeamSize? size = Grand.BeamSize.Extract(ref value, false);
            // With bottom info present, an unparsable value resets the size to its default. Without
            // it, an unparsable value changes nothing, and a valid one creates the bottom info.
            if (first.mBottom != null)
            {
                first.mBottom.Size = size ?? new Grand.BeamSize();
            }
            else
            {
                if (!size.HasValue) return;
                first.mBottom = new RooBeamBottom();
                first.mBottom.Size = size.Value;
            }
        }

        /// <summary>
        /// 加腋截面信息 文字属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetBottomYeSizeText()
        {
            Ridge first = GetFirstRidge();
            if (first.mBottom == null) return "";
            return GetFirstRidge().mBottom.YeSize.ToString();
        }

        /// <summary>
        /// 加腋截面信息文字属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetBottomYeSizeText(string value)
        {
            Ridge first = GetFirstRidge();
            // Same pattern as the size setter: stored bottom info gets the parsed value or a
            // default BeamYeSize, and no bottom info is created for text that does not parse.
            var t = Grand.BeamYeSize.Extract(ref value, false);
            if (first.mBottom != null)
            {
                first.mBottom.YeSize = t ?? new Grand.BeamYeSize();
            }
            else
            {
                if (!t.HasValue) return;
                first.mBottom = new RooBeamBottom();
                first.mBottom.YeSize = t.Value;
            }
        }

        /// <summary>
        /// 箍筋加密信息 文字属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetBottomRachelText()
        {
            Ridge first = GetFirstRidge();
            if (first.mBottom == null) return "";
            return GetFirstRidge().mBottom.Rachel.ToString();
        }

        /// <summary>
        /// 箍筋加密信息文字属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetBottomRachelText(string value)
        {
            Ridge first = GetFirstRidge();
            // Follows the same rules as the size setter, for Rachel.
            var t = Grand.BeamRachel.Extract(ref value, false);
            if (first.mBottom != null)
            {
                first.mBottom.Rachel = t ?? new Grand.BeamRachel();
            }
            else
            {
                if (!t.HasValue) return;
                first.mBottom = new RooBeamBottom();
                first.mBottom.Rachel = t.Value;
            }
        }

        /// <summary>
        /// 拉筋信息 文字属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetBottomRingText()
        {
            Ridge first = GetFirstRidge();
            // A stored Ring whose JJ1 is 0 counts as unset and prints as an empty string, matching
            // the JJ1 > 0 test in the Ring property.
            if (first.mBottom == null || first.mBottom.Ring.JJ1 == 0) return "";
            return GetFirstRidge().mBottom.Ring.ToString();
        }

        /// <summary>
        /// 拉筋信息文字属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetBottomRingText(string value)
        {
            Ridge first = GetFirstRidge();
            // GuJinData.FromString is the parser here; the branches below follow the size setter's
            // rules.
            var t = GuJinData.FromString(ref value, false);
            if (first.mBottom != null)
            {
                first.mBottom.Ring = t ?? new GuJinData();
            }
            else
            {
                if (!t.HasValue) return;
                first.mBottom = new RooBeamBottom();
                first.mBottom.Ring = t.Value;
            }
        }

        /// <summary>
        /// 扭腰筋信息 文字属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetBottomTwistText()
        {
            Ridge first = GetFirstRidge();
            // Empty when no bottom info exists, otherwise Twist printed through ToString.
            if (first.mBottom == null) return ""; return GetFirstRidge().mBottom.Twist.ToString();
        }

        /// <summary>
        /// 扭腰筋信息文字属性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetBottomTwistText(string value)
        {
            Ridge first = GetFirstRidge();
            // Same rules as the size setter, parsed with BeamTwist.Extract.
            var t = Grand.BeamTwist.Extract(ref value, false);
            if (first.mBottom != null)
            {
                first.mBottom.Twist = t ?? new Grand.BeamTwist();
            }
            else
            {
                if (!t.HasValue) return;
                first.mBottom = new RooBeamBottom();
                first.mBottom.Twist = t.Value;
            }
        }

        /// <summary>
        /// 标高值 反回为毫米
        /// </summary>
        public int BiaoGao
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The stored elevation is multiplied by 1000 and truncated by the cast: 3.25 gives
                // 3250.
                int val = (int)(this.GetTopElevation() * 1000);
                // A zero result, whether missing or truly 0, falls back to the view's
                // beamFocus.Weight scaled the same way and rounded with RoundToTenth.
                if (val == 0) val = GeometryHelpers.RoundToTenth(view.beamFocus.Weight * 1000);
                // The value is adjusted only for foundation views when the setup's Jcl_IsDiPing
                // flag is set.
                if (view.IsFoundationBeam && GeometryHelpers.Setup.Jcl_IsDiPing)
                {
                    Ridge bottomRidge = FindRidge();
                    // Adds this section's height minus the height of the Ridge returned by
                    // FindRidge: origin 600 and this 800 raise the value by 200, and equal heights
                    // leave it unchanged.
                    val += -bottomRidge.JieMian.MaxHeight + JieMian.MaxHeight;
                }
                return val;
            }
        }

        /// <summary> 梁上顶轨位置文字</summary>
        public string UpText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Ridge first = GetFirstRidge();
                if (first.mTop == null) return "";
                // The top info renders itself through RepString; an empty string means none is
                // stored.
                return first.mTop.RepString();
            }
            // Setting goes through SetText type 3, which replaces the whole top info object.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetText(value, 3); }
        }

        /// <summary> 梁下顶轨位置文字</summary>
        public string BottomText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Ridge first = GetFirstRidge();
                if (first.mBottom == null) return "";
                return first.mBottom.RepString();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Type 4 rebuilds the bottom info from the text.
                SetText(value, 4);
                // Runs after the new bottom info is stored.
                view.ClearErrors();
            }
        }

        /// <summary>
        /// 扭腰筋信息
        /// </summary>
        public Grand.BeamTwist Twist
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Ridge bottomRidge = GetFirstRidge();
                // The stored Twist text is tried first; a blank string moves on to the next
                // source.
                string value = (bottomRidge.mBottom == null) ? null : bottomRidge.mBottom.Twist.ToString();
                if (string.IsNullOrWhiteSpace(value)) value = this.GetBottomTwistText();
                // Next come the view's sTwist text and then the setup table keyed by Height, Width
                // and view.LTypeString.
                if (string.IsNullOrWhiteSpace(value)) value = view.sTwist;
                if (string.IsNullOrWhiteSpace(value)) value = GeometryHelpers.Setup.GetYaoJinTable(this.Height, this.Width, view.LTypeString);
                // Only the first non-blank source is parsed; if it fails to parse, default is
                // returned without trying later sources.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    var result = Grand.BeamTwist.Extract(ref value, false);
                    if (result.HasValue) return result.Value;
                }
                return default(Grand.BeamTwist);
            }
        }

        /// <summary>
        /// 箍筋信息
        /// </summary>
        public Grand.BeamRachel Rachel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Ridge bottomRidge = GetFirstRidge();
                // The stored Rachel is used only when its JJ1 is positive; otherwise view.Hook is
                // returned as given.
                if (bottomRidge.mBottom != null && bottomRidge.mBottom.Rachel.JJ1 > 0) return bottomRidge.mBottom.Rachel;
                return view.Hook;
            }
        }

        /// <summary>
        /// 拉筋信息
        /// </summary>
        public GuJinData Ring
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Sources in order: stored Ring with JJ1 > 0, then view.Stirrup with JJ1 > 0, then
                // the setup's GetGujinTable text for this height, width and LTypeString.
                Ridge bottomRidge = GetFirstRidge();
                if (bottomRidge.mBottom != null && bottomRidge.mBottom.Ring.JJ1 > 0) return bottomRidge.mBottom.Ring;
                if (view.Stirrup.JJ1 > 0) return view.Stirrup;
                string value = GeometryHelpers.Setup.GetGujinTable(this.JieMian.MaxHeight, this.Width, view.LTypeString);
                GuJinData? gujinData = GuJinData.FromString(ref value, false);
                // A table text that does not parse gives default(GuJinData).
                if (!gujinData.HasValue) return default(GuJinData);
                return gujinData.Value;
            }
        }

        /// <summary>
        /// 斜梁延长线段交角 &lt; 90 时信息表达
        /// </summary>
        public MarkedText Alignment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Ridge bottomRidge = GetFirstRidge();
                // Read from the first Ridge's view, so every segment shares the value.
                return bottomRidge.view.beamFocus.SlantBrace;
            }
        }

        /// <summary>
        /// 斜梁节间夹角 &lt; 90 时信息表达
        /// </summary>
        public MarkedText ZheXian
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Ridge bottomRidge = GetFirstRidge();
                // Same source as Alignment, using FoldBrace instead of SlantBrace.
                return bottomRidge.view.beamFocus.FoldBrace;
            }
        }

        /// <summary>
        /// 支座侧边形状
        /// </summary>
        public int PNum
        {
            // Holds the counter left by the last GetBeiZhu call; it stays 0 until GetBeiZhu runs.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.mIsOutConnectPillar; }
        }
        #endregion



        //BeamText (3对应上标，4对应下标)
        #region 方法
        /// <summary>
        /// 得到该梁的备注信息
        /// </summary>
        /// <param name="IsFormat">要不要格式化</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetBeiZhu(bool IsFormat = true)
        {
            // The counter is reset on every call, so PNum reflects only the latest walk.
            mIsOutConnectPillar = 0;
            int num = 0;
            // Both Pillars must exist; otherwise an error message is returned and the counter
            // stays 0.
            if (LeftPillar == null) return "错误:本图中没有左边支座";
            else if (RightPillar == null) return "错误:本图中没有右边支座";
            // The walk starts at the object returned by FindLeftmost and moves right, one Pillar
            // or one run at a time.
            RooBase first = FindLeftmost();
            var isFirstP = first is Pillar;
            while (true)
            {
                if (first == null) break;

                // A Pillar jumps to its RightRidge and counts once toward the counter; a null
                // RightRidge ends the loop.
                if (first is Pillar)
                {
                    var pillar = (Pillar)first;
                    first = pillar.RightRidge;
                    mIsOutConnectPillar++;
                }
                else
                {
                    // A run counts once toward both num and the counter; ridge.RightPillar goes
                    // through GetLastRidge, so the next step skips the rest of that run.
                    var ridge = (Ridge)first;
                    num++;
                    mIsOutConnectPillar++;
                    // The walk stops at the run whose first Ridge has the same Position as this
                    // run's first Ridge, so num counts runs up to and including this one.
                    if (ridge.Position == GetFirstRidge().Position) break;
                    first = ridge.RightPillar;
                }
            }
            // Without a leading Pillar the first run is not counted. Example: Pillar, run, Pillar,
            // this run gives num 2 and counter 4; starting instead with run, Pillar, this run
            // gives num 1.
            if (!isFirstP) num--;
            // Unformatted output is the bare number; formatted output wraps it with the "({0}跨)"
            // pattern.
            if (!IsFormat) return num.ToString();
            return string.Format("({0}跨)", num);
        }

        /// <summary>
        /// 得到指定的标注文字信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetText(BeamText beamText)
        {
            switch (beamText)
            {
                case BeamText.跨上中:
                    // Top middle text falls back in order: stored TopMain, view.sDiJin for
                    // foundation views, the right Pillar's RightTxt when only that Pillar exists,
                    // the left Pillar's LeftTxt when only that one exists, then view.sMianJin.
                    var top = GetFirstRidge().mTop == null ? null : GetFirstRidge().mTop.TopMain;
                    if (!string.IsNullOrWhiteSpace(top)) return top;
                    if (view.IsFoundationBeam) return view.sDiJin;
                    if (LeftPillar == null && RightPillar != null && !string.IsNullOrEmpty(RightPillar.RightTxt)) return RightPillar.RightTxt;
                    if (RightPillar == null && LeftPillar != null && !string.IsNullOrEmpty(LeftPillar.LeftTxt)) return LeftPillar.LeftTxt;
                    return view.sMianJin;
                case BeamText.跨下中:
                    // Bottom middle text falls back to view.sMianJin in foundation views and
                    // view.sDiJin otherwise, the reverse of the top case.
                    var bottom = GetFirstRidge().mBottom == null ? null : GetFirstRidge().mBottom.ButMain;
                    if (!string.IsNullOrWhiteSpace(bottom)) return bottom;
                    if (view.IsFoundationBeam) return view.sMianJin;
                    return view.sDiJin;
                case BeamText.加腋截面:
                    // Stored YeSize text, else the view's SideSize text.
                    var ye = GetFirstRidge().mBottom == null ? null : GetFirstRidge().mBottom.YeSize.ToString();
                    if (!string.IsNullOrWhiteSpace(ye)) return ye;
                    return view.SideSize.ToString();
                default:
                    break;
            }
            // Any other BeamText value gives null.
            return null;
        }

        /// <summary>
        /// 设置文本信息 用于构件设置文本时， 默认的 isNull 参数表示用户输入的文本为空时，是否设为""是的话为是，否的话不进行处理
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetText(string Value, int ValueType, bool IsNull = true)
        {
            // Null input is treated as an empty string, so the constructors below always receive
            // text.
            if (Value == null) Value = "";
            // Text is passed through Grand.JB.Replace and upper-cased before parsing, so stored
            // info is in upper case.
            string value = Grand.JB.Replace(Value, true).ToUpper();
            switch (ValueType)
            {
                // Type 3 replaces the run's top info and type 4 its bottom info; other types
                // change nothing.
                case 3:
                    GetFirstRidge().mTop = new RooBeamTop(value);
                    // With IsNull false the TopMain blanking below is skipped, so the parsed text
                    // is kept even without Pillars.
                    if (!IsNull) return;
                    // A run missing either Pillar keeps an empty TopMain, matching SetTopText.
                    if (LeftPillar == null || RightPillar == null) GetFirstRidge().mTop.TopMain = "";
                    return;
                case 4:
                    // The whole bottom object is rebuilt from the text; previously stored fields
                    // are not carried over, unlike SetBottomMainText.
                    GetFirstRidge().mBottom = new RooBeamBottom(value);
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// 识别后的信息写入
        /// </summary>
        /// <param name="pickBase">拾取的信息</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ShiBieSetText(PickBase pickBase)
        {
            // Pick geometry is tested against this segment's own start and end from GetCoordStart
            // and GetCoordEnd, not against the whole run.
            var line = new SegmentModel.Segment(GetCoordStart(), GetCoordEnd(), false);

            switch (pickBase.EntityType)
            {
                case ShiQuType.上中原位:
                case ShiQuType.下部原位: //此信息已经转换为 梁的实际坐标值
                    {
                        var par = (SelectionEntities.EntitySelectionPick)pickBase;
                        string txt = "";
                        for (int i = 0; i < par.Entities.Count; i++)
                        {
                            var data = par[i];
                            // Signs of (start − p)·dir and (end − p)·dir with tolerance 1: unequal
                            // signs mean p projects between the ends. On a segment from x = 0 to
                            // 5000, p at 2000 gives opposite signs and is kept; p at 6000 gives
                            // equal signs and is skipped.
                            var dis = GeometryHelpers.SignWithTolerance((line.GetStart() - data.Center) * line.Direction, 1);
                            var dis2 = GeometryHelpers.SignWithTolerance((line.GetEnd() - data.Center) * line.Direction, 1);
                            if (dis == dis2) continue;
                            // Matching contents are joined with a trailing "|" separator, for
                            // example "A|B|".
                            txt += data.Content + "|";
                            // Claimed entities are removed from the pick so later Ridges do not
                            // take them; i-- revisits the index that the removal shifted.
                            par.Entities.RemoveAt(i--);
                        }
                        // The pick type is passed on as the SetText type, so its numeric value
                        // decides which info is replaced.
                        SetText(txt, (byte)pickBase.EntityType);
                        break;
                    }
                //常用于单选的时候直接写入信息
                case ShiQuType.吊筋位置: //此信息已经转换为 梁的实际坐标值
                    {
                        //第一步清空之前所有的吊筋 新建BeamKouList
                        GetFirstRidge().hangingBars = new BeamKouList();

                        //第二步写入新的吊筋数据
                        var par = (PickData.PolylineBuilderPick)pickBase;

                        // Each polyline whose first point lies within the span becomes one bar;
                        // the others stay in the pick for other Ridges.
                        for (int i = 0; i < par.Polylines.Count; i++)
                        {
                            var pt = par[i];
                            var ds = GeometryHelpers.SignWithTolerance((line.GetStart() - pt[0]) * line.Direction, 1);
                            var ds2 = GeometryHelpers.SignWithTolerance((line.GetEnd() - pt[0]) * line.Direction, 1);
                            if (ds == ds2) continue;

                            // A two-point polyline marks a bar with the IsRestraint flag set; any
                            // other point count gives a plain bar.
                            bool x2 = pt.Count == 2;
                            // Position along this segment, measured from its start and rounded
                            // with RoundToTenth.
                            var JuLi = GeometryHelpers.RoundToTenth((pt[0] - line.GetStart()) * line.Direction);
                            // Two points at 1000 and 1200 along the segment give Len = 200 + 100 =
                            // 300 and dibaTheta = 1000 − 50 = 950; a single-point mark gives Len
                            // 200 and dibaTheta at the point itself.
                            var Len = (ushort)(x2 ? GeometryHelpers.RoundToTenth((pt[1] - pt[0]) * line.Direction) + 100 : 200);
                            var beamKou = new BeamKou();
                            beamKou.dibaTheta = JuLi - (x2 ? 50 : 0);
                            beamKou.Id = Len;
                            beamKou.SetRestraint(x2);
                            //如果说有单独吊筋型号的
                            if (pt.Count == 2 && !string.IsNullOrEmpty(par.Texts[i]))
                            {
                                // A per-bar label replaces the default Length that AddHangingBar
                                // would otherwise assign.
                                beamKou.Length = (Grand.SL_JB_ZJ)par.Texts[i];
                            }
                            // AddHangingBar fills in spacing data and may replace existing bars
                            // within half a width of this one.
                            this.AddHangingBar(beamKou);
                            // Texts and Polylines are removed at the same index so the label list
                            // stays paired with the polylines.
                            par.Texts.RemoveAt(i);
                            par.Polylines.RemoveAt(i--);
                        }

                        break;
                    }
                case ShiQuType.吊筋标注:
                    {
                        //后续步骤是用于用户设置吊筋标注的时候
                        if (GetFirstRidge().hangingBars != null && GetFirstRidge().hangingBars.Count > 0)
                        {
                            // Bars are sorted by position and labels by their projection along the
                            // beam, so the k-th label inside the span goes to the k-th unused bar
                            // that has the IsRestraint flag.
                            GetFirstRidge().hangingBars.Sort((a, b) => a.dibaTheta.CompareTo(b.dibaTheta));
                            // Each label's LateralOffset is its projection along the segment, so
                            // sorting orders labels from start to end like the sorted bars.
                            var par = (SelectionEntities.EntitySelectionPick)pickBase;
                            par.Entities.ForEach(a => a.LateralOffset = line.Direction * (a.Anchor - line.GetStart()));
                            par.Entities.Sort((a, b) => a.LateralOffset.CompareTo(b.LateralOffset));
                            // Indices already labelled; each bar takes at most one label.
                            var usedList = new List<int>();
                            for (int i = 0; i < par.Entities.Count; i++)
                            {
                                var text = par[i];
                                var ds = GeometryHelpers.SignWithTolerance((line.GetStart() - text.Anchor) * line.Direction, 1);
                                var ds2 = GeometryHelpers.SignWithTolerance((line.GetEnd() - text.Anchor) * line.Direction, 1);
                                if (ds == ds2) continue;
                                {
                                    //然后查找第几根吊筋的偏移量相等
                                    //然后记录这些第i根梁被赋值
                                    //之后不能再赋值一次了
                                    text.LateralOffset = (text.Anchor - line.GetStart()) * line.Direction;
                                    for (int index = 0; index < this.hangingBars.Count; index++)
                                    {
                                        var kou = this.hangingBars[index];
                                        // Bars without the IsRestraint flag never receive a label.
                                        if (!kou.IsRestraint()) continue;
                                        if (usedList.Contains(index)) continue;
                                        usedList.Add(index);
                                        kou.Length = (Grand.SL_JB_ZJ)text.Content;
                                        // The edited bar is stored back at its index in the list.
                                        this.hangingBars[index] = kou;
                                        break;
                                    }

                                    // The label is consumed even when no unused flagged bar is
                                    // left for it.
                                    par.Entities.RemoveAt(i--);
                                }
                            }
                        }
                        break;
                    }
                case ShiQuType.修正为弧:
                    {
                        // Every interior point of every picked polyline sets a bulge on this
                        // segment's start; the last matching point wins.
                        var par = (PickData.PolylineBuilderPick)pickBase;
                        for (int i = 0; i < par.Polylines.Count; i++)
                        {
                            for (int j = 0; j < par[i].Count; j++)
                            {
                                var pt = par[i][j];
                                var dd = GeometryHelpers.SignWithTolerance((line.GetStart() - pt) * line.Direction, 1);
                                var dd1 = GeometryHelpers.SignWithTolerance((line.GetEnd() - pt) * line.Direction, 1);
                                // Points off the span, or exactly at either end, are skipped; an
                                // end point would collapse the circle.
                                if ((dd == dd1 || dd == 0) || dd1 == 0) continue;

                                // A = end − start and B = point − start.
                                var AX = line.GetEnd().X - line.GetStart().X;
                                var AY = line.GetEnd().Y - line.GetStart().Y;

                                var BX = pt.X - line.GetStart().X;
                                var BY = pt.Y - line.GetStart().Y;

                                //计算圆心
                                var Dtt1 = AX * (line.GetStart().X + line.GetEnd().X) + AY * (line.GetStart().Y + line.GetEnd().Y);
                                // Dtt1 = |E|² − |S|² and Dtt2 = |P|² − |S|² are the right-hand
                                // sides of the bisector equations 2A·C = Dtt1 and 2B·C = Dtt2 for
                                // the centre C of the circle through S, E and P.
                                var Dtt2 = BX * (line.GetStart().X + pt.X) + BY * (line.GetStart().Y + pt.Y);
                                // det4 is twice the determinant of A and B; near zero the three
                                // points are collinear and no circle exists, so the rest of this
                                // polyline is abandoned.
                                var det4 = 2.0 * (AX * (pt.Y - line.GetEnd().Y) - AY * (pt.X - line.GetEnd().X));

                                if (Math.Abs(det4) < 0.00001) break;

                                // Cramer's rule solves the two bisector equations for the centre.
                                var centerX = (BY * Dtt1 - AY * Dtt2) / det4;
                                var centerY = (AX * Dtt2 - BX * Dtt1) / det4;

                                var center = new Grand.Point2d(centerX, centerY);

                                // Angles of the start and end points as seen from the centre.
                                var ANGLE_START = (line.GetStart() - center).Normal().Angle();
                                var ANGLE_END = (line.GetEnd() - center).Normal().Angle();
                                var PI_2 = 6.2831852;

                                // Negative angles are moved into [0, 2π): −1.5708 becomes −1.5708
                                // − 6.2832 × (−1) = 4.7124.
                                if (ANGLE_START < 0) ANGLE_START -= PI_2 * Math.Floor(ANGLE_START / PI_2);
                                if (ANGLE_END < 0) ANGLE_END -= PI_2 * Math.Floor(ANGLE_END / PI_2);

                                // The end angle is lifted above the start so AH_D1 is the
                                // counter-clockwise sweep from start to end, between 0 and 2π.
                                if (ANGLE_END < ANGLE_START) ANGLE_END += PI_2;

                                var AH_D1 = ANGLE_END - ANGLE_START;

                                double value = 0;
                                // The sign of the % product of the two radius vectors picks the
                                // side: one side uses −tan((2π − sweep)/4), the other
                                // tan(sweep/4). A half circle with sweep π gives a bulge of
                                // magnitude 1.
                                if ((line.GetEnd() - center) % (line.GetStart() - center) > 0)
                                    value = -Math.Tan((PI_2 - AH_D1) * 0.25);
                                else
                                    value = Math.Tan((AH_D1) * 0.25);

                                // startPoint is read into a local, its Bulge changed and the local
                                // assigned back.
                                var bp = this.startPoint;
                                bp.Bulge = value;
                                this.startPoint = bp;
                            }
                        }

                        break;
                    }
                case ShiQuType.参照线:
                    {
                        //用于绘制参照线
                        var par = (PickData.PolylineBuilderPick)pickBase;
                        // Reference lines cover this segment's length, starting at the summed
                        // length of everything before it in the chain.
                        var length = Length;
                        //当前参照线的起始位置 = 前面各梁的长度之和
                        var start = GetRefLinePt();

                        if (view.editor != null)
                        {
                            // Existing ReferenceLine entities whose XLen lies in [start, start +
                            // length] are removed first, so re-picking replaces rather than
                            // duplicates them.
                            view.editor.GetEntities().RemoveAll(F => F is ReferenceLine && ((ReferenceLine)F).XLen >= start && ((ReferenceLine)F).XLen <= start + length);
                        }

                        var line5 = new Grand.SegmentLine2d(this.GetCoordStart(), this.GetCoordEnd());
                        // lineQ is the unbounded line through the segment; line5 is the bounded
                        // segment used for the range check.
                        var lineQ = line.GetLine();
                        for (int inde = 0; inde < par.Polylines.Count; inde++)
                        {
                            bool isC = false;
                            for (int index = 1; index < par[inde].Count; index++)
                            {
                                // Each edge of a picked polyline is tested; the first edge
                                // crossing within the segment (tolerance 2) produces one reference
                                // line.
                                var l6 = new Grand.Line2d(par[inde][index - 1], par[inde][index]);
                                //求出两个线是否相交
                                if (!l6.isIntersect(lineQ)) continue;
                                //求出交点，交点可能是线外的因为一定是两条直线
                                var p3 = lineQ.IntersectPoint(l6);
                                if (!StaticDebugClass.IsWithinSegmentBounds(line5, p3, 2)) continue;
                                isC = true;
                                //计算长度 = 起始点距离 + 当前长度
                                view.editor.AddEntity(new ReferenceLine(GeometryHelpers.RoundToTenth((p3 - line5.StartPoint).Length() + start), 200, true));
                                break;
                            }
                            if (isC)
                            {
                                // Used polylines are removed, and the index steps back to stay
                                // aligned.
                                par.Polylines.RemoveAt(inde--);
                            }
                        }

                        // The pick counts as fully handled once every polyline is consumed.
                        par.IsMarked = par.Polylines.Count == 0;
                        break;
                    }

            }
        }

        /// <summary>
        /// 本图元的开始点，绘制时用于绘制参照线
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetRefLinePt()
        {
            // Begins at the object from FindLeftmost; a leading Pillar is skipped, so its length
            // is never added.
            RooBase Beam = FindLeftmost();
            if (Beam is Pillar) Beam = ((Pillar)Beam).RightRidge;
            int val = 0;
            while (Beam != null)
            {
                if (Beam == null) break;
                if (Beam.Equals(this)) break;
                // Adds ILength of each Ridge and Pillar passed before reaching this one: Ridge
                // 3000 then Pillar 500 gives 3500.
                val += Beam.ILength;
                // A BasePoint ends the walk, and its own length is not added.
                if (Beam.RightObject is BasePoint) break;
                Beam = (RooBase)Beam.RightObject;
            }
            return val;
        }


        /// <summary>
        /// 取出以绝对左边为基础的点 ( 用于坐标识别 )
        /// </summary>
        public override Grand.Line2d SLine
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The cut line passes through the first Ridge's Start.
                Ridge a = GetFirstRidge();
                Grand.Vector2d p2;
                Grand.Vector2d v2 = a.GetNormal();
                // Perpendicular to the first Ridge's GetNormal, then turned by startPoint.Angle;
                // with Angle 0 the cut is square to the segment.
                v2 = v2.Rotate90();
                p2 = v2.Rotate(a.startPoint.Angle);
                return new Grand.Line2d(a.Start, p2);
            }
        }

        /// <summary>
        /// 末端的截止线
        /// </summary>
        public override Grand.Line2d ELine
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Ridge first = GetLastRidge();
                // A right Pillar supplies its own start cut line, so the run's end matches the
                // Pillar.
                if (first.RightPillar != null) return first.RightPillar.SLine;
                Grand.Vector2d p2;
                Grand.Vector2d v2 = first.GetNormal();
                // Otherwise the cut goes through the last Ridge's End, perpendicular to its
                // direction and turned by mEnd.Angle.
                v2 = v2.Rotate90();
                p2 = v2.Rotate(first.mEnd.Angle);
                return new Grand.Line2d(first.End, p2);
            }
        }
        #endregion

        #region Other method
        /// <summary>
        /// 本图元链表中的第一个图元
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Ridge GetFirstRidge()
        {
            // Moves left while the neighbour is neither null, BasePoint nor Pillar; the result
            // owns the run's shared annotation.
            Ridge bottom = this;
            while (true)
            {
                if (!bottom.HasLeftRidge()) return bottom;
                bottom = (Ridge)bottom.LeftObject;
            }
        }

        /// <summary>
        /// 本图元链表中的最右侧图元
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Ridge GetLastRidge()
        {
            // Mirror walk to the right, ending at the Ridge whose right neighbour is null, a
            // BasePoint or a Pillar.
            Ridge first = this;
            while (true)
            {
                if (!first.HasRightRidge()) return first;
                first = (Ridge)first.RightObject;
            }
        }

        /// <summary>
        /// 梁右端是否连接了另一段梁
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool HasRightRidge()
        {
            // Null, BasePoint and Pillar end a run; any other neighbour is treated as a following
            // Ridge by the callers' casts.
            if (this.RightObject == null) return false;
            if (RightObject is BasePoint) return false;
            if (RightObject is Pillar) return false;
            return true;
        }

        /// <summary>
        /// 梁左端是否连接了另一段梁
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool HasLeftRidge()
        {
            // Same three terminators on the left side.
            if (LeftObject == null) return false;
            if (LeftObject is BasePoint) return false;
            if (LeftObject is Pillar) return false;
            return true;
        }

        /// <summary>
        /// 得到左侧紧邻的桩图元
        /// </summary>
        public Pillar LeftPillar
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A Pillar counts only when it sits directly left of the run's first Ridge.
                Ridge bottom = GetFirstRidge();
                if (bottom.LeftObject != null && bottom.LeftObject is Pillar)
                    return (Pillar)bottom.LeftObject;
                return null;
            }
        }

        /// <summary>
        /// 得到右侧紧邻的桩图元
        /// </summary>
        public Pillar RightPillar
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Checked at the run's last Ridge, so the Pillar is found from any segment.
                Ridge right = GetLastRidge();
                if (right.RightObject != null && right.RightObject is Pillar) return (Pillar)right.RightObject;
                return null;
            }
        }
        /// <summary>
        /// 梁的构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Ridge()
        {
            // All annotation starts empty; the getters fall back to view defaults until text is
            // set.
            this.mBottom = null;
            this.mTop = null;
            this.beamModel = null;
            this.hangingBars = null;
            this.mIsOutConnectPillar = 0;
        }

        /// <summary>
        /// 梁的点方式构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Ridge(BasePoint p, UtilityViewBase L)
                   : base(p, L)
        {
            // The base constructor takes the start point and the view; annotation starts empty, as
            // in the parameterless constructor.
            this.mBottom = null;
            this.mTop = null;
            this.beamModel = null;
            this.hangingBars = null;
            this.mIsOutConnectPillar = 0;
        }
        // ----------------------------------------------------------------
        #region READ NORMAL
        /// <summary>
        /// 得到正读方向的X轴向量
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Grand.Vector2d GetReadN(ref bool isF)
        {
            // Unit direction from Start to End.
            var readN = (this.End - this.Start).Normal();
            // When Snow.Geometry.Reading returns −1, isF is set to true and the R() form of the
            // direction is returned; isF is never reset here, so callers pass false in.
            if (Snow.Geometry.Reading(readN) == -1) { isF = true; return readN.R(); }
            return readN;
        }
        /// <summary>
        /// 此梁是否含有圆弧段
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsArcBeam()
        {
            // Checks each segment of the run; one nonzero Bulge on any startPoint is enough.
            var r = GetFirstRidge();
            while (true)
            {
                if (r.startPoint.Bulge != 0) return true;
                // The run's end is reached at null, BasePoint or Pillar.
                if (r.RightObject == null || r.RightObject is BasePoint || r.RightObject is Pillar) break;
                r = (Ridge)r.RightObject;
            }
            return false;
        }
        #endregion

        #region 几何绘制
        /// <summary>
        /// Only the run's first Ridge draws, so each run is drawn once; arc runs use DrawByArc, the
        /// others a filled outline plus two text blocks and the bars.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Snow.Geometry g)
        {
            var r = GetFirstRidge();
            if (!r.Equals(this)) return;
            g.SetColor(view.Color);
            if (IsArcBeam())
            {
                DrawByArc(g);
            }
            else {
                var pts = new List<List<Grand.Point2d>>();
                var txtPts = new Grand.Point2d[2];
                // GetDrawPts returns the middle segment used for the reading direction and fills
                // pts[0] with the centerline and pts[1] with the closed outline; null means the
                // offset failed and nothing is drawn.
                var bottom = this.GetDrawPts(pts, txtPts);
                if (bottom == null) return;
                var p1 = pts[1];
                // An outline with fewer than two points ends drawing before the texts and bars.
                if (p1 != null && p1.Count > 1)
                {
                    GeometryHelpers.UseModeFour(g);
                    g.FillPolyline(p1);
                    GeometryHelpers.ResetMode(g);
                }
                else return;
                //绘制变量替换文字
                if (!view.GetFlagOne()) return;
                // Foundation views place the top text on the other side and use different
                // placeholders and alignments.
                var flag = view.IsFoundationBeam;
                bool isFuhao = false;
                // isFuhao starts false, so GetReadN can only set it.
                var readN = bottom.GetReadN(ref isFuhao);
                var readN2 = readN.Rotate90();
                // Next, the text points are swapped when exactly one of isFuhao and flag is true,
                // so a reversed reading direction and a foundation view cancel each other.
                var Angle = readN.Angle();


                //如果方向是负向的则最终交换坐标
                if ((isFuhao && !flag) | (!isFuhao & flag)) txtPts = Enumerable.Reverse(txtPts).ToArray();
                var txt = UpText;
                //---
                g.EditText(new object[] { this.Position, 3 });
                // An empty top text is replaced by a grey placeholder message so the slot stays
                // visible and editable.
                if (string.IsNullOrEmpty(txt))
                {
                    GeometryHelpers.UseModeOne(g);
                    txt = flag ? "WA:[5.14-0]错误" : "WA:[5.2-0]错误";
                    g.SetColor(VerClass.DarkGrayLine);
                }
                else
                    g.SetColor(view.YuanWeiColor);
                // Top text sits 180 units along the perpendicular from the first side point, or
                // −30 in foundation views; the bottom text uses the opposite pair.
                var txtPt = txtPts[0] + readN2 * (flag ? -30 : 180);
                g.DrawMString(txt, txtPt.To3d(), 150, Angle, VerClass.EffectiveScale(), flag ? 9 : 1);
                GeometryHelpers.ResetMode(g);
                //---
                txt = BottomText;
                // Type 4 ties this text to the bottom info.
                g.EditText(new object[] { this.Position, 4 });
                if (string.IsNullOrEmpty(txt))
                {
                    GeometryHelpers.UseModeOne(g);
                    txt = flag ? "WA:[5.13-0]错误" : "WA:[5.1-0]错误";
                    g.SetColor(VerClass.DarkGrayLine);
                }
                else
                    g.SetColor(view.YuanWeiColor);
                var txtPt2 = txtPts[1] + readN2 * (flag ? 180 : -30);
                g.DrawMString(txt, txtPt2.To3d(), 150, Angle, VerClass.EffectiveScale(), flag ? 1 : 9);
                GeometryHelpers.ResetMode(g);

                // Bars are drawn relative to the run's first Ridge.
                if (hangingBars != null && hangingBars.Count > 0) hangingBars.DrawBeams(g, GetFirstRidge(), Position);

            }
        }

        /// <summary>
        /// 绘制一段弧
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawByArc(Snow.Geometry g)
        {
            // Collects each segment's start point and the final end point, with bulges, into one
            // polyline drawn at the run width.
            Ridge first = GetFirstRidge();
            var sps = new List<Snow.PolyPoint>();
            while (true)
            {
                sps.Add(first.startPoint.TPoint);
                if (first.RightObject == null || first.RightObject is BasePoint || first.RightObject is Pillar)
                {
                    sps.Add(first.mEnd.TPoint); break;
                }
                first = (Ridge)first.RightObject;
            }
            g.DrawPolyline(sps, Width, false);
            var Qg = view.IsFoundationBeam;

            //绘制文字
            var radio = new Grand.Vector2d[2];
            // Text points come from the first segment only: pp[0] and pp[1] are the two sides, and
            // radio[1] is the offset direction.
            Grand.Point2d[] pp = this.GetFirstRidge().GetTextPoints(radio);
            var An = radio[0].Angle();
            // Foundation views swap the sides, as in Draw; arcs skip the reading-direction test.
            if (Qg) pp = Enumerable.Reverse(pp).ToArray();
            string txt = this.UpText;
            g.EditText(new object[] { this.Position, 3 });
            if (string.IsNullOrEmpty(txt))
            {
                GeometryHelpers.UseModeOne(g);
                txt = Qg ? "WA:[5.4-0]错误" : "WA:[5.3-0]错误";
                g.SetColor(VerClass.DarkGrayLine);
            }
            else g.SetColor(view.YuanWeiColor);
            // Same offsets as Draw: 180 or −30 along radio[1].
            Grand.Point2d ptxt = pp[0] + radio[1] * (Qg ? -30 : 180);
            g.DrawMString(txt, ptxt.To3d(), 150, An, VerClass.EffectiveScale(), Qg ? 9 : 1);
            GeometryHelpers.ResetMode(g);
            txt = BottomText;
            g.EditText(new object[] { this.Position, 4 });
            if (string.IsNullOrEmpty(txt))
            {
                GeometryHelpers.UseModeOne(g);
                txt = Qg ? "WA:[5.16-0]错误" : "WA:[5.15-0]错误";
                g.SetColor(VerClass.DarkGrayLine);
            }
            else g.SetColor(view.YuanWeiColor);
            ptxt = pp[1] + radio[1] * (Qg ? 180 : -30);
            g.DrawMString(txt, ptxt.To3d(), 150, An, VerClass.EffectiveScale(), Qg ? 1 : 9);
            GeometryHelpers.ResetMode(g);
        }

        /// <summary>
        /// 得到本梁两侧文字的坐标以及中点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Grand.Point2d[] GetTextPoints(Grand.Vector2d[] a)
        {
            // a must hold at least two entries; a[0] receives the segment direction and a[1] the
            // offset direction.
            Grand.Point2d mid;
            mid = default(Grand.Point2d);
            // Arc segments use the arc midpoint and the radial direction from the centre; straight
            // ones use the chord midpoint and the perpendicular.
            if (startPoint.Bulge != 0)
            {
                var arc = (Grand.Arc2d.CreatorArc(Start, End, startPoint.Bulge)).Value;
                mid = arc.MidPoint;
                a[1] = (mid - arc.Circle).Normal();
                a[0] = GetNormal();
            }
            else {
                mid = StaticDebugClass.MidPoint(Start, End);
                a[0] = GetNormal();
                a[1] = a[0].Rotate90();
            }

            // Half-width along a[1]: width 300, mid (0,0) and a[1] = (0,1) give (0,150), (0,−150)
            // and (0,0).
            var v2 = a[1] * Width * 0.5;
            return new[]{mid + v2,
                        mid - v2,
                        mid,
            };
        }
        #endregion

        /// <summary>
        /// 读取 Snow 格式的词条信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void ReadFromFile(SnowFile f)
        {
            // Base data is read first, matching the order in WriteFile.
            base.ReadFromFile(f);
            // The first byte is handed to RooBeamBottom.Read; WriteFile always writes 1 here.
            int num2 = f.ReadByte();
            int num = f.ReadByte();
            // Flag bits: 128 bottom info, 64 top info, 32 hanging bars, 16 the RoofEdgeGroup
            // model; the parts follow in that order.
            if ((num & 128) == 128)
            {
                this.mBottom = new RooBeamBottom();
                this.mBottom.Read(f, num2);
            }
            if ((num & 64) == 64)
            {
                this.mTop = new RooBeamTop();
                this.mTop.Read(f);
            }
            if ((num & 32) == 32)
                this.hangingBars = f.ReadObject<BeamKouList>();
            if ((num & 16) == 16) //拆解信息
                this.beamModel = RoofGeometry.RoofEdgeGroup.ReadFrom(f);
        }

        /// <summary>
        /// 读取旧格式的梁信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ReadLegacyBody(SnowFile a, ref Grand.Point2d b)
        {
            // Legacy layout: length, an int read into charHei, the offset yueShu, top text, bottom
            // text, elevation, then the bar count and the bars.
            int length = a.ReadInt32();
            int charHei = a.ReadInt32();
            int yueShu = a.ReadInt32();
            // The start sits yueShu below the running point b.
            this.startPoint = new BasePoint(b - Grand.Vector2d.YAxis * yueShu);
            // b advances by length along X so the caller's next segment starts where this one
            // ends: b = (0,0), yueShu 100 and length 6000 give start (0,−100) and new b
            // (6000,−100).
            b = startPoint.Point + Grand.Vector2d.XAxis * length;
            this.mTop = new RooBeamTop(a.ReadText(VerClass.TextEncoding));
            this.mBottom = new RooBeamBottom(a.ReadText(VerClass.TextEncoding));
            this.mTop.BiaoGao = a.ReadDouble();
            var kou9 = a.ReadInt32();
            while (kou9 > 0)
            {
                var kou = new BeamKou();
                kou.dibaTheta = a.ReadInt32();
                kou.Id = (ushort)a.ReadInt32();
                // An empty text means a plain bar; otherwise the flag is set and the text becomes
                // its Length.
                var text = a.ReadText(VerClass.TextEncoding);
                //如果说有单独吊筋型号的
                if (string.IsNullOrEmpty(text)) kou.SetRestraint(false);
                else { kou.SetRestraint(true); kou.Length = (Grand.SL_JB_ZJ)text; }
                // The stored length is passed as b, so AddHangingBar's zone test uses it instead
                // of the projected Length.
                AddHangingBar(kou, length);
                kou9--;
            }
        }

        /// <summary>
        /// 写入Snow格式文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteFile(SnowFile f, bool IsWriteRooModel = false)
        {
            base.WriteFile(f, IsWriteRooModel);
            // Written as the byte ReadFromFile passes to RooBeamBottom.Read.
            f.WriteByte(1);
            byte bh = 0;
            if (mBottom != null) bh |= 128;
            if (mTop != null) bh |= 64;
            // An empty bar list is not written, so reading it back leaves hangingBars null.
            if (hangingBars != null && hangingBars.Count > 0) bh |= 32;
            // The model is written only on request and only when present.
            if (IsWriteRooModel && beamModel != null) bh |= 16;
            f.WriteByte(bh);
            // Parts follow in the fixed order bottom, top, bars, model that ReadFromFile expects.
            if ((bh & 128) == 128) mBottom.Write(f);
            if ((bh & 64) == 64) mTop.Write(f);
            if ((bh & 32) == 32) hangingBars.Write(f);
            if ((bh & 16) == 16)
                beamModel.WriteTo(f);
        }
        /// <summary>
        /// 将本图元进行矩阵变换
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Transform(Grand.Matrax3d m)
        {
            // The model is transformed before the base geometry.
            if (beamModel != null) beamModel.Transform(m);
            base.Transform(m);
        }

        /// <summary>
        /// 接收用户的输入
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ReceiveInput(string txt, object data)
        {
            // data is an object[] whose second entry is the edit type.
            var type = (int)((object[])data)[1];
            // −2 edits the hanging bars, passing Height; other types go to SetText, which acts
            // only on 3 and 4.
            if (type == -2)
            {
                //-2设置用户的吊筋信息
                if (hangingBars != null && hangingBars.Count > 0)
                    hangingBars.ApplyEdit(txt, data, Height);
            }
            else
                SetText(txt, type);
        }

        /// <summary>
        /// 含圆弧的梁对象的夹点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddArcGrips(IGripList a)
        {
            Ridge first = GetFirstRidge();
            //描述两个标注点
            var radio = new Grand.Vector2d[2];
            // Text grips use the first segment's text points and the same offsets as DrawByArc,
            // typed 3 and 4 like the drawn texts.
            Grand.Point2d[] pp = this.GetFirstRidge().GetTextPoints(radio);
            var flag = view.IsFoundationBeam;
            if (flag) pp = Enumerable.Reverse(pp).ToArray();
            a.Add(pp[0] + radio[1] * (flag ? -30 : 180), new object[] { Position }, 3);
            a.Add(pp[1] + radio[1] * (flag ? 180 : -30), new object[] { Position }, 4);
            int i0 = 0;
            while (true)
            {
                // Vertex grips carry the data {Position, 1, index}; MoveGripPoints case 1 walks
                // that many segments to the right.
                a.Add(first.startPoint.Point, new object[] { Position, 1, i0 });
                i0++;
                if (first.RightObject == null || first.RightObject is BasePoint || first.RightObject is Pillar)
                {
                    // The final end point gets a grip only when the run does not end at a Pillar.
                    if (!(first.RightObject is Pillar))
                        a.Add(first.mEnd.Point, new object[] { Position, 1, i0 });
                    break;
                }
                first = (Ridge)first.RightObject;
            }
            first = GetFirstRidge();
            // When the first Ridge has no left neighbour at all, grip 6 sits 100 units beyond its
            // start along first.GetNormal().R().
            if (first.LeftObject == null)
            {
                Grand.Vector2d vb = first.GetNormal().R() * 100;
                a.Add(first.Start + vb, new object[] { this.Position, 6, first.Start }, 6);
            }

            // Without a right Pillar, grip 7 sits 100 units past the end of the last segment along
            // its direction.
            if (this.RightPillar == null)
            {
                first = first.GetLastRidge();
                Grand.Vector2d vb = first.GetNormal() * 100;
                a.Add(first.End + vb, new object[] { this.Position, 7, first.End }, 7);
            }
        }
        /// <summary>
        /// 得到对象的夹点信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void GetGripPoints(IGripList grips)
        {
            Ridge first = GetFirstRidge();
            // Only the run's first Ridge supplies grips.
            if (!this.Equals(first)) return;
            if (this.IsArcBeam())
            {
                AddArcGrips(grips);
                return;
            }

            var pts = new List<List<Grand.Point2d>>();
            var txtPts = new Grand.Point2d[2];
            var bottom = this.GetDrawPts(pts, txtPts);
            if (bottom == null) return;
            //描述两个标注点
            var isFuhao = false;
            var readN = bottom.GetReadN(ref isFuhao);
            var readN2 = readN.Rotate90();
            var flag = view.IsFoundationBeam;
            // Text grips follow the same side swap and offsets as Draw.
            if ((isFuhao && !flag) | (!isFuhao & flag)) txtPts = Enumerable.Reverse(txtPts).ToArray();
            grips.Add(txtPts[0] + readN2 * (flag ? -30 : 180), new object[] { Position }, 3);
            grips.Add(txtPts[1] + readN2 * (flag ? 180 : -30), new object[] { Position }, 4);
            var line1 = pts[1];
            Grand.Vector2d distance;
            // line1 is one side followed by the other side reversed; if each side has 3 points it
            // holds 6, and index 6/2 − 1 = 2 is the end of the first side.
            int dIndex = line1.Count;
            if (this.RightPillar == null)
            {
                var pillarEnd = line1[dIndex / 2 - 1];
                // The preview target mirrors pillarEnd through the centerline end: pillarEnd + 2 ×
                // (centre − pillarEnd).
                distance = (pts[0].Last() - pillarEnd) * 2;
                grips.Add(pillarEnd, new object[] { Position, 3 }, new[] { pillarEnd, pillarEnd + distance }, true);
            }
            // Same construction at the start, typed 2.
            distance = (pts[0][0] - line1[0]) * 2;
            grips.Add(line1[0], new object[] { Position, 2 }, new[] { line1[0], line1[0] + distance }, false);
            var pillar1 = first.LeftPillar;
            // Grip 6 lies 100 units beyond the first centerline point, continuing the first edge
            // outward.
            if (pillar1 == null)
            {
                var b = pts[0][0];
                grips.Add(b + (b - pts[0][1]).Normal() * 100, new object[] { Position, 6, b }, 6);
            }
            dIndex = pts[0].Count;
            // Grip 7 does the same at the far end; with a right Pillar there is no grip 7 and the
            // last vertex grip is dropped.
            if (this.RightPillar == null)
            {
                var first1 = pts[0][dIndex - 1];
                grips.Add(first1 + (first1 - pts[0][dIndex - 2]).Normal() * 100, new object[] { Position, 7, first1 }, 7);
            }
            else dIndex--;
            // Vertex grips carry the data {Position, 1, i0}.
            for (int i0 = 0; i0 < dIndex; i0++)
            {
                grips.Add(pts[0][i0], new object[] { Position, 1, i0 });
            }
        }
        /// <summary>
        /// 移动夹点信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void MoveGripPoints(IGrip g, object obj)
        {
            // A non-negative OtherType marks a text grip; blank text is ignored, otherwise it is
            // applied through SetText.
            if (g.OtherType > -1)
            {
                string txt2 = g.GetYuanWeiTxt(obj);
                if (string.IsNullOrWhiteSpace(txt2)) return;
                SetText(txt2, g.OtherType);
            }
            else
                switch (g.MType)
                {
                    //移动顶点
                    case 1:
                        {
                            RooBase first = this;
                            // Vertex index from the grip data; the loop walks right that many
                            // steps.
                            var cc = (int)((object[])((GLGrip)(object)g).mGrip.Data)[2];
                            //如果要改的是最后一个顶点要手动调整
                            bool isEnd = false;

                            // Reaching a BasePoint marks the run's final end point, which belongs
                            // to the segment already reached.
                            while (cc > 0)
                            {
                                if (first.RightObject is BasePoint) isEnd = true;
                                else if (first.RightObject is Ridge) first = first.RightObject as Ridge;
                                cc--;
                            }
                            // The end point or the segment's start is replaced by a copy at the
                            // grip position.
                            if (isEnd)
                                first.RightObject = first.mEnd.Copy(g.Point);
                            else
                                first.startPoint = first.startPoint.Copy(g.Point);
                            // With view.Count below 2, no merging happens and positions are not
                            // refreshed.
                            if (first.view.Count < 2) return;
                            var zStart = first.Start;
                            if (isEnd)
                            {
                                // An end dragged within 5 units of its own start collapses that
                                // segment: the left neighbour takes over its end point.
                                if (GeometryHelpers.IsNear2d(zStart, g.Point, 5))
                                {
                                    first = (RooBase)first.LeftObject;
                                    first.RightObject = ((RooBase)first.RightObject).mEnd;
                                }
                                if (first.LeftObject is Ridge && first is Ridge)
                                {
                                    var r1 = (Ridge)first.LeftObject;
                                    // If the left Ridge is within about 5 degrees of the new
                                    // direction (|dot| > 0.996), this segment is dropped and the
                                    // left Ridge links straight to what followed it.
                                    if (Math.Abs(r1.GetNormal() * (g.Point - zStart).Normal()) > 0.996)
                                        r1.RightObject = first.RightObject;
                                }
                            }
                            else
                            {
                                var fEnd = first.End;
                                // For a segment with no left neighbour, dragging its start within
                                // 50 units of its end detaches the next object, which becomes
                                // view.head when this Ridge was the head.
                                if (first.LeftObject == null)
                                {
                                    if (GeometryHelpers.IsNear2d(fEnd, g.Point, 50))
                                    {

                                        if (first.RightObject is BasePoint)
                                        {
                                            ((RooBase)first.LeftObject).RightObject = first.RightObject;
                                        }
                                        else
                                        {
                                            var r = (RooBase)first.RightObject;
                                            r.LeftObject = null;
                                            if (this.Equals(view.head))
                                            {
                                                view.head = r;
                                            }
                                        }
                                    }
                                    else if (first.RightObject is Ridge)
                                    {
                                        var r1 = (Ridge)first.RightObject;
                                        // Otherwise a nearly collinear next Ridge is absorbed:
                                        // this segment links to what followed it.
                                        if (Math.Abs(r1.GetNormal() * (g.Point - fEnd).Normal()) > 0.996)
                                        {
                                            first.RightObject = r1.RightObject;
                                            if (r1.RightObject is RooBase)
                                                ((RooBase)r1.RightObject).LeftObject = first;
                                        }
                                    }
                                }
                                else
                                {
                                    //前一个要么是支座要么是梁
                                    RooBase temp = (RooBase)first.LeftObject;
                                    // An interior segment is dropped when its start lands within 5
                                    // units of the previous start or of its own end, or when the
                                    // previous Ridge is nearly collinear with it; the neighbours
                                    // are then linked directly.
                                    if ((GeometryHelpers.IsNear2d(temp.Start, g.Point, 5) || GeometryHelpers.IsNear2d(first.End, g.Point, 5)) || (temp is Ridge && Math.Abs(temp.GetNormal() * first.GetNormal()) > 0.996))
                                    {
                                        if (first.RightObject is RooBase)
                                        {
                                            var tt = (RooBase)first.RightObject;
                                            temp.RightObject = tt;
                                            tt.LeftObject = temp;
                                        }
                                        else temp.RightObject = first.RightObject;
                                    }
                                    else if (first.RightObject is Ridge && Math.Abs(((RooBase)first.RightObject).GetNormal() * first.GetNormal()) > 0.996)
                                    {
                                        // Failing that, a nearly collinear next Ridge is absorbed
                                        // into this one.
                                        var t = (RooBase)first.RightObject;
                                        first.RightObject = t.RightObject;
                                        if (t.RightObject is RooBase)
                                            ((RooBase)t.RightObject).LeftObject = first;
                                    }
                                }
                            }
                            // Positions are recomputed from the chain head after relinking.
                            view.head.RefreshPositions();
                            break;
                        }
                    //修改起点的凸度
                    case 2:
                        {
                            // Unit vector from Start to the grip; its % product with the
                            // perpendicular is passed to startPoint.Copy.
                            var s3 = (g.Point - Start).Normal();
                            var Mid = GetNormal().Rotate90() % s3;
                            startPoint = startPoint.Copy(Mid);
                            break;
                        }
                    //修改末端点的凸度
                    case 3:
                        {
                            // The search starts at the right neighbour, so it acts only when
                            // another Ridge follows this one and the run ends at a BasePoint; a
                            // Pillar ends the search without change.
                            var first = this.RightObject;
                            while (first is Ridge)
                            {
                                if (((Ridge)first).RightObject is BasePoint)
                                {
                                    BasePoint FirstBasePoint = (BasePoint)((Ridge)first).RightObject;
                                    Grand.Vector2d s8 = (g.Point - FirstBasePoint.Point).Normal();
                                    var Mid = GetNormal().Rotate90() % s8;
                                    ((Ridge)first).RightObject = FirstBasePoint.Copy(Mid);
                                    return;
                                }
                                first = ((Ridge)first).RightObject;
                            }
                            break;
                        }
                }
        }
        /// <summary>
        /// 加入各段的编辑夹点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void AddGrips(List<Snow.Grip> List)
        {
            Ridge first = GetFirstRidge();
            // Only the run's first Ridge adds grips, one per segment, indexed by i0.
            if (!this.Equals(first)) return;
            int i0 = 0;
            while (true)
            {
                // code is −1 with no left neighbour, 1 when the right end is a BasePoint, and 0
                // otherwise.
                int code = first.LeftObject != null ? (first.RightObject is BasePoint) ? 1 : 0 : -1;
                Grand.Point2d start = first.Start;
                Grand.Point2d end = first.End;
                Grand.Point2d mid;
                mid = default(Grand.Point2d);
                if (first.startPoint.Bulge != 0)
                {
                    var radio = new Grand.Vector2d[2];
                    Grand.Point2d[] pp = first.GetTextPoints(radio);
                    mid = pp[2];
                    // Arc segments get an ArcEditGrip at their outer text point, anchored to the
                    // arc midpoint.
                    List.Add(new ArcEditGrip(pp[0].To3d(), new object[] { first.Position, i0 }, first.Start, first.End, pp[2]));
                }
                else
                {
                    mid = start.Mid(end);
                    // Straight segments get a PillarGrip at the midpoint; ApplyGripOffset uses its
                    // index to find the segment.
                    List.Add(new PillarGrips.PillarGrip(mid, new object[] { Position, i0 }, code, start, end));
                }
                //加入吊筋的点
                if (first.hangingBars != null && first.hangingBars.Count != 0)
                    first.hangingBars.AddGrips(List, first, this.Position);
                // A Pillar or BasePoint on the right ends the run.
                if (first.RightObject is Pillar || first.RightObject is BasePoint) return;
                first = (Ridge)first.RightObject;
                i0++;
            }
        }
        /// <summary>
        /// 按夹点偏移修改本梁
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void ApplyGripOffset(Snow.Grip g, Grand.Vector3d offset)
        {
            if (g is PillarGrips.PillarGrip)
            {
                PillarGrips.PillarGrip h = (PillarGrips.PillarGrip)g;
                // Label grips add a Pillar: Direction −1 puts a new Pillar at the dragged point
                // before view.head and makes it the head.
                if (h.IsLabelShown)
                {
                    var pt = (g.Point + offset).To2d();
                    if (h.Direction == -1)
                    {
                        RooBase temp3 = view.head;
                        Pillar mm = new Pillar(pt, this.view);
                        mm.RightObject = temp3;
                        temp3.LeftObject = mm;
                        view.head = mm;
                    }
                    else
                    {
                        // Any other direction appends a Pillar at SecondAnchor after the rightmost
                        // object, ended by a new BasePoint at the dragged point.
                        RooBase temp = view.head.FindRightmost();
                        Pillar mm = new Pillar(h.SecondAnchor, this.view);
                        mm.RightObject = new BasePoint(pt);
                        temp.RightObject = mm;
                        mm.LeftObject = temp;
                    }
                }
                else
                {
                    // Unlabelled grips split the run: walk the segment index, give up at a
                    // BasePoint, then insert a new Ridge starting at the dragged point.
                    var cc = (int)((object[])h.Data)[1];
                    Ridge rr2 = this;
                    while (cc > 0)
                    {
                        if (rr2.RightObject is BasePoint) return;
                        else if (rr2.RightObject is Ridge) rr2 = rr2.RightObject as Ridge;
                        cc--;
                    }

                    object tt1 = rr2.RightObject;
                    var rr = new Ridge((g.Point + offset).To2d(), this.view);
                    // The new segment copies the bulge of the one it splits.
                    rr.startPoint.Bulge = rr2.startPoint.Bulge;
                    rr2.RightObject = rr;
                    rr.LeftObject = rr2;

                    // The new Ridge takes over the old right neighbour; only RooBase neighbours
                    // get a back link.
                    if (tt1 is BasePoint) rr.RightObject = tt1;
                    else if (tt1 != null)
                    {
                        rr.RightObject = tt1;
                        ((RooBase)tt1).LeftObject = rr;
                    }
                }
            }
            else if (g is AddEditGrip)
            {
                var pt = (g.Point + offset).To2d();
                var grip = (AddEditGrip)g;
                if (grip.Type == 6)
                {
                    // Grip 6 adds a Pillar before the head unless it is dropped within 50 units of
                    // the head's start.
                    if (GeometryHelpers.IsNear2d(pt, view.head.Start, 50)) return;
                    Pillar r = new Pillar(pt, this.view);
                    r.RightObject = view.head;
                    view.head.LeftObject = r;
                    view.head = r;
                }
                else if (grip.Type == 7)
                {
                    var M = GetLastRidge();
                    BasePoint a = (BasePoint)M.RightObject;
                    // Grip 7 turns the end BasePoint into a Pillar and adds a new end at the
                    // dragged point, unless that point is within 50 units of the old end.
                    if (GeometryHelpers.IsNear2d(pt, a.Point, 50))
                        return;

                    Pillar c = new Pillar(a, view);
                    M.RightObject = c;
                    c.LeftObject = M;
                    c.RightObject = new BasePoint(pt);
                }
            }
            else if (g is ArcEditGrip)
            {
                ArcEditGrip gLine = (ArcEditGrip)g;
                var NP = gLine.MidPoint + offset.To2d();
                // The new bulge comes from the dragged arc midpoint.
                startPoint.Bulge = gLine.ComputeBulge(NP);
                if (view.Equals(g.entity))
                {
                    if (view.editor != null && view.editor.SplitBeam != null)
                    {
                        // When a SplitBeam editor exists, it is rebuilt from a clone of the view,
                        // keeping its entities other than PillarView, RidgeView and FocusEntity.
                        List<Snow.Entity> VF = view.editor.SplitBeam.editor.GetEntities().ToList();
                        VF.RemoveAll(F => F is PillarView || F is RidgeView || F is FocusEntity);
                        var ROI = view.Clone();
                        ROI.GetEditEntitys(IGarvoriaType.弧形梁);
                        view.editor.SplitBeam = ROI;
                        view.editor.SplitBeam.editor.AddEntities(VF);
                    }
                }
            }
            if (!string.IsNullOrEmpty(view.ErrorMsg))
            {
                // Any grip edit clears the view's error message and resets its colour.
                view.ErrorMsg = null; view.Color = VerClass.WhiteBackground;
            }
            // Positions are refreshed from the head for every grip type.
            view.head.RefreshPositions();
        }

        /// <summary>
        /// 是否有其他的梁连接在此梁一起
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsNotLastRidge()
        {
            Ridge left = this;
            Ridge right = GetLastRidge();
            // True when another Ridge follows this one in its run; segments to the left are not
            // considered.
            return !left.Equals(right); //如果左边不等于右边的则说明有多个梁了
        }


        /// <summary>
        /// 此方法返回的是单件段中最长的满足条件的一段的方向向量
        /// 和本线最接近并且是最长的
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Grand.Vector2d? GetLongestSegmentDirection(ref double a)
        {
            // Collects this segment and the ones after it, not those before.
            var list = new List<RooBase>();
            Ridge start = this;
            while (true)
            {
                list.Add(start);
                if (!start.HasRightRidge()) break;
                start = (Ridge)start.RightObject;
            }

            Grand.Vector2d C = Grand.Vector2d.XAxis;

            var flg = false;
            for (int f = 0; f < list.Count; f++) //计算每个线的延长线
            {
                Grand.Point2d A = list[f].Start, B = list[f].End;
                var Normal = list[f].GetNormal();
                double llen = list[f].ILength; //本段的长度
                for (int g = 0; g < list.Count; g++)
                {
                    if (g == f) continue;
                    RooBase mb = list[g];
                    // Projections of another segment's ends on this direction extend A backwards
                    // when negative and B forwards beyond llen.
                    var AD = (mb.Start - A) * Normal;
                    var BD = (mb.End - A) * Normal;
                    AD = Math.Min(0, AD); //保证离第一个点最近的信息
                    BD = Math.Max(llen, BD); //保证离第二个点最近的信息
                    if (AD != 0) A += Normal * AD;
                    if (BD != llen) B = A + Normal * BD;
                }

                llen = (B - A).Length();
                // Only lengths strictly above a win, so ties keep the earlier segment; a starts as
                // the caller's threshold and ends as the winning length.
                if (llen <= a) continue;
                C = Normal;
                a = llen;
                flg = true;
            }
            // null when no segment beats the incoming a.
            if (!flg) return null;
            return C;
        }

        /// <summary>
        /// 取本梁与相邻梁总长度中的较大值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetMaxSideLength(bool isA)
        {
            // Whole-run length; isA looks left across the left Pillar, otherwise right across the
            // right Pillar.
            var len = this.GetTotalLength(); //得到单根长度
            //如果右边查不考虑右侧只看左边的
            if (isA && LeftPillar == null) return len;
            //如果左边查不考虑左侧只看右边的
            if (!isA && RightPillar == null) return len;
            // With no Ridge beyond the Pillar, the run's own length is returned.
            if (isA)
            {
                //如果上一根梁为是null则不用计算返回单根
                if (LeftPillar.LeftRidge == null) return len;
                //得到上一根梁的长度
                var L = LeftPillar.LeftRidge.GetTotalLength();
                // The larger of the two: 5000 here and 6200 on the neighbour give 6200.
                return Math.Max(L, len); //如果大于此值则返回大值
            }
            else
            {
                //如果下一根梁为是null则不用计算返回单根
                if (this.RightPillar.RightRidge == null) return len;
                //得到下一根梁的长度
                var L = RightPillar.RightRidge.GetTotalLength();
                return Math.Max(L, len); //如果大于此值则返回大值
            }
        }

        /// <summary>
        /// 此线整体移动
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MovePoint()
        {
            // Centerline points of this segment and the ones after it, up to a Pillar or
            // BasePoint.
            var points = new List<Grand.Point2d> { Start, End };
            var width = this.Width * 0.5;
            Ridge first = this;
            //计算梁宽的偏移量
            while (true)
            {
                if (first.RightObject is BasePoint || first.RightObject is Pillar) break;
                first = (Ridge)first.RightObject;
                points.Add(first.End);
            }
            // Offset by minus half the width: width 300 shifts each point by 150 to the negative
            // side.
            points = Snow.Utility.OffsetPolyline(points, -width, 1).ToList();
            first = this;
            int index = 0;
            while (true)
            {
                // Each start point is modified on a local and assigned back, in chain order.
                var g = first.startPoint;
                g.Point = points[index];
                first.startPoint = g;
                index++;
                // A BasePoint end takes the last offset point.
                if (first.RightObject is BasePoint)
                {
                    g = (BasePoint)first.RightObject;
                    g.Point = points.Last();
                    first.RightObject = g;
                    return;
                }
                if (first.RightObject is Pillar)
                {
                    // A Pillar end moves the Pillar through its own MovePoint instead of taking
                    // the last offset point.
                    first.RightPillar.MovePoint();
                    return;
                }
                first = (Ridge)first.RightObject;
            }
        }
        /// <summary>
        /// 得到中心点链表信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Grand.Point2d> GetMidPoint(ref int Count)
        {
            // Centerline of the whole run: the first Start, then each segment's End; Count is the
            // segment count, so two segments give three points and Count 2.
            var first = GetFirstRidge();
            Count = 1;
            var Points = new List<Grand.Point2d>()
            {
                first.Start,first.End,
            };

            while (true)
            {
                if (first.RightObject == null) break;
                if (first.RightObject is Pillar) break;
                if (first.RightObject is BasePoint) break;
                if (first.RightObject is Ridge)
                {
                    first = (Ridge)first.RightObject;
                    Points.Add(first.End); Count++;
                }
            }
            return Points;
        }

        /// <summary>
        /// 得到桩左侧的第一根梁
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Ridge GetLBorderRidge(ref int count)
        {
            // Walks left through Pillars, adding one to count per Pillar, and returns the first
            // Ridge reached; null or a BasePoint give null. From a mid-run segment the
            // neighbouring Ridge comes back with count unchanged.
            object Now = LeftObject;
            Ridge r = null;
            while (true)
            {
                if (Now == null) break;
                if (Now is BasePoint) break;
                if (Now is Ridge) { r = (Ridge)Now; break; }
                if (Now is Pillar)
                {
                    Now = ((Pillar)Now).LeftObject;
                    count++;
                }
            }
            return r;
        }

        /// <summary>
        /// 得到梁右侧的一根梁
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Ridge GetRBorderRidge(ref int count)
        {
            // Mirror of GetLBorderRidge, walking to the right.
            object Now = RightObject;
            Ridge r = null;
            while (true)
            {
                if (Now == null) break;
                if (Now is BasePoint) break;
                if (Now is Ridge) { r = (Ridge)Now; break; }
                if (Now is Pillar)
                {
                    Now = ((Pillar)Now).RightObject;
                    count++;
                }
            }
            return r;
        }


        /// <summary>
        /// 计算两侧边线并按段组成多边形
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<List<Grand.Point2d>> BuildOffsetOutlines(List<Grand.Point2d>[] pointsm)
        {
            //得到中心线
            int num = 0;
            var PointS = GetMidPoint(ref num);//中心线
            // Integer half-width: width 250 gives 125.
            int w = this.Width / 2;
            var points = Snow.Utility.OffsetPolyline(PointS, w, 1).ToList();
            var pointsc = Snow.Utility.OffsetPolyline(PointS, -w, 1).ToList();

            // a0 extends or trims the first edge to meet line L; a1 does the same for the last
            // edge.
            Action<List<Grand.Point2d>, Grand.Line2d> a0 = (p, L) =>
            {
                var v = new Grand.Line2d(p[1], p[0]);
                p[0] = v.IntersectPoint(L);
            };
            Action<List<Grand.Point2d>, Grand.Line2d> a1 = (p, L) =>
            {
                var v = new Grand.Line2d(p[p.Count - 2], p[p.Count - 1]);
                p[p.Count - 1] = v.IntersectPoint(L);
            };
            var lq = GetLastRidge();

            // A nonzero start angle trims both sides to SLine.
            if (startPoint.Angle != 0) //如果和主线间有夹角的话
            {
                Grand.Line2d line2 = SLine;
                a0(points, line2);
                a0(pointsc, line2);
            }
            // The end is trimmed only when the end angle is nonzero and a right Pillar exists.
            if (lq.mEnd.Angle != 0 && GetLastRidge().RightPillar != null)
            {
                Grand.Line2d l2 = lq.ELine;
                a1(points, l2);
                a1(pointsc, l2);
            }
            // Copies of both sides go to pointsm before the loop consumes them.
            pointsm[0] = points.ToList();
            pointsm[1] = pointsc.ToList();

            //然后根据这个顶点集生成各段的多边形
            var ly = new List<List<Grand.Point2d>>();
            while (points.Count > 1)
            {
                var v1 = points[0];
                var v2 = points[1];
                // With a single second-side point left, each remaining first-side edge forms a
                // triangle with it.
                if (pointsc.Count > 1)
                {
                    var v3 = pointsc[0];
                    var v4 = pointsc[1];
                    var s1 = (v1 - v2).Normal();
                    var s2 = (v3 - v4).Normal();

                    // Parallel side edges (|dot| > 0.9996) give a quadrilateral v1, v2, v4, v3 and
                    // advance both sides; otherwise only the first side advances and nothing is
                    // added.
                    if (Math.Abs(s1 * s2) > 0.9996)
                    {
                        ly.Add(new List<Grand.Point2d> { v1, v2, v4, v3 });
                        pointsc.RemoveAt(0);
                    }
                }
                else
                    ly.Add(new List<Grand.Point2d> { v1, v2, pointsc[0] });
                points.RemoveAt(0);
            }
            return ly;
        }


        /// <summary>
        /// 得到各个线的链表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Ridge GetDrawPts(List<List<Grand.Point2d>> ps, Grand.Point2d[] TxtPts)
        {
            //得到中心线
            int num = 0;
            // Same centerline as BuildOffsetOutlines, but the half-width is rounded with
            // RoundToTenth.
            var PointS = GetMidPoint(ref num);//中心线
            //计算宽度向量和
            var w = GeometryHelpers.RoundToTenth(Width * 0.5);
            List<Grand.Point2d> points = new List<Grand.Point2d>();
            List<Grand.Point2d> points2 = new List<Grand.Point2d>();
            // A failing offset returns null; Draw and GetGripPoints check for it.
            try
            {
                points = Snow.Utility.OffsetPolyline(PointS, w, 1).ToList();
                points2 = Snow.Utility.OffsetPolyline(PointS, -(double)w, 1).ToList();
            }
            catch
            {
                return null;
            }
            Action<List<Grand.Point2d>, Grand.Line2d> a0 = (p, L2) =>
            {
                    var l = new Grand.Line2d(p[1], p[0]);
                    p[0] = l.IntersectPoint(L2);
            };
            Action<List<Grand.Point2d>, Grand.Line2d> a1 = (p, L2) =>
            {
                var l = new Grand.Line2d(p[p.Count - 1], p[p.Count - 2]);
                p[p.Count - 1] = l.IntersectPoint(L2);
            };
            //获取梁的左右端
            var l1 = GetLastRidge();
            // Ends are trimmed by the start and end angles alone, without the Pillar test used in
            // BuildOffsetOutlines.
            if (startPoint.Angle != 0)
            {
                Grand.Line2d l2 = SLine;
                a0(points, l2);
                a0(points2, l2);
            }
            if (l1.mEnd.Angle != 0)
            {
                Grand.Line2d l2 = l1.ELine;
                a1(points, l2);
                a1(points2, l2);
            }

            // Walks num/2 segments from the first: 3 segments pick the second and 4 pick the
            // third; its direction sets the text reading direction.
            var maxLayer = GetFirstRidge();
            //文字放在中间的一段上
            int nu = num / 2;
            if (num > 1)
            {
                num = nu;
                while (num > 0)
                {
                    if (maxLayer.RightObject is Ridge)
                    {
                        maxLayer = (Ridge)maxLayer.RightObject;
                        num--;
                    }
                }
            }
            // Texts go on the middle edge when the offset kept one point per centerline point,
            // else on the first edge; TxtPts must be supplied.
            if (TxtPts != null && PointS.Count == points.Count)
            {
                TxtPts[0] = points[nu].Mid(points[nu + 1]);
                TxtPts[1] = (points2[nu]).Mid((points2[1 + nu]));
            }
            else
            {
                TxtPts[0] = points[0].Mid(points[1]);
                TxtPts[1] = (points2[0]).Mid((points2[1]));
            }

            // The outline is the first side followed by the second reversed, forming a closed
            // ring; ps receives the centerline and then the outline.
            points2.Reverse();
            points.AddRange(points2);
            ps.Add(PointS);
            ps.Add(points);
            return maxLayer;
        }
        /// <summary>
        /// 设置吊筋
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddHangingBar(BeamKou a, int b = -1)
        {
            // Bars are added to the run's first Ridge.
            Ridge first = GetFirstRidge();
            if (first.hangingBars == null) first.hangingBars = new BeamKouList();
            GuJinData G = first.Ring;
            int Jmql = G.JJ1;
            // b defaults to Length; ReadLegacyBody passes the stored length instead.
            if (b == -1) b = Length;
            // With a second spacing JJ2, bars strictly inside the zone ends use it: b 6000 and
            // zone 900 give JJ2 at 3000 and JJ1 at 500 or 5500.
            if (G.JJ2 > 0)
            {
                var ms = GeometryHelpers.Setup.GetJmqLen(Width, Height, b);
                if (a.dibaTheta > ms && a.dibaTheta < b - ms)
                    Jmql = G.JJ2;
            }

            // The spacing maps to a ring spec whose SL, JB and ZJ go onto the bar.
            var SS_B = GeometryHelpers.Setup.GetRingSpec(Jmql);
            a.Tesuri = SS_B.SL;
            a.Repellent = new Grand.JB_ZJ(SS_B.JB, SS_B.ZJ);
            // Flagged bars take bend and height settings from the section height, and the
            // configured default Length when their own has SL 0.
            if (a.IsRestraint())
            {
                var height2 = first.JieMian.MaxHeight;
                a.SetYei(GeometryHelpers.Setup.IsBend45(height2));
                a.pangId = GeometryHelpers.Setup.GetDiaoJinHeight(height2);
                if (a.Length.SL == 0) a.Length = (Grand.SL_JB_ZJ)GeometryHelpers.Setup.ConfigurationText;
                a.CalUp();
            }

            // Existing bars closer than half a width are replaced: width 300 removes bars less
            // than 150 away from the new one.
            var kouArray = (first.hangingBars.Where(F => Math.Abs(F.dibaTheta - a.dibaTheta) < this.Width * 0.5)).ToList();
            if (kouArray.Count != 0)
            {
                kouArray.ForEach(F => first.hangingBars.Remove(F));
                // If the incoming bar lacks the IsRestraint flag but a replaced one had it, the
                // first flagged old bar is kept instead, so a plain pick does not wipe a flagged
                // bar.
                if (!a.IsRestraint() && kouArray.Count(F => F.IsRestraint()) != 0)
                {
                    foreach (var kou in kouArray)
                    {
                        if (kou.IsRestraint())
                        {
                            a = kou;
                            break;
                        }
                    }
                }
            }
            first.hangingBars.Add(a);
        }
        /// <summary>
        /// 计算钢筋在梁边界内的长度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal double MeasureBarOverlap(GangJinPoint[] a, bool b)
        {
            double c = 0;
            // End areas come from the model's RidgeEdge for this section; beamModel must be set.
            var list = this.beamModel.RidgeEdge.BuildEndAreas(this.JieMian);
            // b true walks the bar forward against list[2][0]; false walks backward from the last
            // point against list[3][0].
            if (b)
            {
                var t = list[2][0];
                for (int i = 0; i < a.Length - 1; i++)
                {
                    var r = t.GetIntersection(a[i].To3d(), a[i + 1].To3d());
                    // Whole pieces add up until the first crossing, whose partial piece ends the
                    // sum: points at 0, 1000 and 2000 crossing at 1500 give 1500. No crossing
                    // gives the whole polyline length.
                    if (r == null) c += (a[i] - a[i + 1]).Length();
                    else
                    {
                        var g = new GangJinPoint(r.Value);
                        g.Bulge = i;
                        c += (a[i].To3d() - r.Value).Length();
                        break;
                    }
                }
            }
            else
            {
                var t = list[3][0];
                for (int i = a.Length - 1; i >= 1; i--)
                {
                    var r = t.GetIntersection(a[i].To3d(), a[i - 1].To3d());
                    if (r == null) c += (a[i] - a[i - 1]).Length();
                    else
                    {
                        var g = new GangJinPoint(r.Value);
                        g.Bulge = i;
                        c += (a[i].To3d() - r.Value).Length();
                        break;
                    }
                }
            }

            return c;
        }

        /// <summary>
        /// 跟据偏移量和点计算需要裁剪的信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal double MeasureBarOverlapAlongArea(GangJinPoint[] a, bool b, int c, Area3D d)
        {
            double sum1 = 0;
            List<Area3D>[] list = null;
            if (b)
            {
                // b true uses the left Pillar edge's areas; d is replaced by list[2][0].
                list = this.beamModel.LeftPillarEdge.BuildEndAreas(this.JieMian);
                d = list[2][0];
                for (int i = 0; i < a.Length - 1; i++)
                {
                    Grand.Point3d? t = default(Grand.Point3d);
                    // FindLineIntersection fills t; a null t adds the whole piece.
                    var r = d.FindLineIntersection(a[i].To3d(), a[i + 1].To3d(), c, true, ref t);
                    if (t == null) sum1 += (a[i] - a[i + 1]).Length();
                    else
                    {
                        var g = new GangJinPoint(r.Value);
                        g.Bulge = i;
                        sum1 += (a[i].To3d() - r.Value).Length();
                        break;
                    }
                }
            }
            else
            {
                // b false repeats MeasureBarOverlap's backward walk on the right Pillar edge's
                // areas.
                list = this.beamModel.RightPillarEdge.BuildEndAreas(this.JieMian);
                var t = list[3][0];
                for (int i = a.Length - 1; i >= 1; i--)
                {
                    var r = t.GetIntersection(a[i].To3d(), a[i - 1].To3d());
                    if (r == null) sum1 += (a[i] - a[i - 1]).Length();
                    else
                    {
                        var g = new GangJinPoint(r.Value);
                        g.Bulge = i;
                        sum1 += (a[i].To3d() - r.Value).Length();
                        break;
                    }
                }
            }
            return sum1;
        }

        #region 互相作用
        /// <summary>
        /// 检查是否碰了
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override bool ContainsPoint(Grand.Point2d Point)
        {
            var Points = new List<Grand.Point2d>();
            // Straight runs test against the GetDrawPts outline; arc runs build their own ring.
            if (!IsArcBeam())//非圆弧直梁方式
            {
                var pts = new List<List<Grand.Point2d>>();
                var txtPts = new Grand.Point2d[2];
                this.GetDrawPts(pts, txtPts);
                Points = pts[1];
            }
            else
            {
                var add = new List<Grand.Point2d>();
                double len = Width * 0.5;
                bool isOk = false;
                var R = GetFirstRidge();
                while (true)
                {
                    if (R.startPoint.Bulge != 0)
                    {
                        // Arcs are sampled at the radius plus and minus half the width: radius
                        // 2000 and width 300 give 2150 and 1850.
                        var v = (Grand.Arc2d.CreatorArc(R.Start, R.End, R.startPoint.Bulge)).Value;
                        var v2 = v;
                        v2.Radius += len;
                        Points.AddRange(GeometryHelpers.ArcToPolyline(v2, R.startPoint.Bulge < 0));
                        v2.Radius -= Width;
                        add.AddRange(GeometryHelpers.ArcToPolyline(v2, R.startPoint.Bulge < 0));
                        isOk = true;
                    }
                    else
                    {
                        // A straight segment right after an arc adds no start points; the flag is
                        // cleared for the next segment.
                        if (!isOk)
                        {
                            var v2 = R.GetNormal().Rotate90() * len;
                            Points.Add(R.Start + v2);
                            add.Add(R.Start - v2);
                        }
                        isOk = false;
                    }

                    if (R.RightObject == null || R.RightObject is BasePoint || R.RightObject is Pillar)
                    {
                        // A straight last segment adds its end points to close the sides.
                        if (R.startPoint.Bulge == 0)
                        {
                            var v2 = R.GetNormal().Rotate90() * len;
                            Points.Add(R.End + v2);
                            add.Add(R.End - v2);
                        }
                        break;
                    }
                    R = (Ridge)R.RightObject;
                }
                // The inner side is reversed and appended, giving one closed ring.
                add.Reverse();
                Points.AddRange(add);
            }
            // Fewer than three points cannot form a polygon, so the test fails.
            if (Points == null || Points.Count < 3) return false;
            var txtPolygon = new Snow.Polygon(Points);
            return txtPolygon.PointInPolygon(Point) != 0;
        }

        //用于获取包含这个点的那段梁
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Ridge FindRidgeAtPoint(Grand.Point2d a)
        {
            // Builds one polygon per segment and returns the first one containing a, or null.
            var len = Width * 0.5;
            var R = GetFirstRidge();
            while (true)
            {
                var Points = new List<Grand.Point2d>();
                var add = new List<Grand.Point2d>();
                if (R.startPoint.Bulge != 0)
                {
                    var v = (Grand.Arc2d.CreatorArc(R.Start, R.End, R.startPoint.Bulge)).Value;
                    var v2 = v;
                    v2.Radius += len;
                    Points.AddRange(GeometryHelpers.ArcToPolyline(v2, R.startPoint.Bulge < 0));
                    v2.Radius -= Width;
                    add.AddRange(GeometryHelpers.ArcToPolyline(v2, R.startPoint.Bulge < 0));
                }
                else
                {
                    var v2 = R.GetNormal().Rotate90() * len;
                    Points.Add(R.Start + v2);
                    add.Add(R.Start - v2);
                    add.Add(R.End + v2);
                    add.Add(R.End - v2);
                }
                add.Reverse();
                Points.AddRange(add);
                var txtPolygon = new Snow.Polygon(Points);
                if (txtPolygon.PointInPolygon(a) != 0) return R;
                if (R.RightObject == null || R.RightObject is BasePoint || R.RightObject is Pillar) break;
                R = (Ridge)R.RightObject;
            }
            return null;
        }

        //在指定点处切断梁并插入支座 a-设置点 b-新梁起点相对支座的偏移
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SplitAt(Grand.Point2d a, int b)
        {
            // Finds the segment containing a, then inserts a Pillar at a and a new Ridge after it.
            double len = Width * 0.5;
            Ridge R = GetFirstRidge();
            int count = 0;
            Grand.Arc2d? line = null;
            while (true)
            {
                List<Grand.Point2d> Points = new List<Grand.Point2d>();
                List<Grand.Point2d> add = new List<Grand.Point2d>();
                if (R.startPoint.Bulge != 0)
                {
                    line = (Grand.Arc2d.CreatorArc(R.Start, R.End, R.startPoint.Bulge)).Value;
                    var v2 = line.Value;
                    v2.Radius += len;
                    Points.AddRange(GeometryHelpers.ArcToPolyline(v2, R.startPoint.Bulge < 0));
                    v2.Radius -= Width;
                    add.AddRange(GeometryHelpers.ArcToPolyline(v2, R.startPoint.Bulge < 0));
                }
                else
                {
                    //此方向表达算法会搜索梁横向的范围
                    Grand.Vector2d readN = R.GetNormal();
                    var v2 = readN.Rotate90() * len;
                    Points.Add(R.Start + v2);
                    add.Add(R.Start - v2);
                    add.Add(R.End + v2);
                    add.Add(R.End - v2);
                    line = null;
                }
                add.Reverse();
                Points.AddRange(add);
                var txtPolygon = new Snow.Polygon(Points);
                if (txtPolygon.PointInPolygon(a) != 0)
                {
                    if (line != null)
                    {
                        //此方向基于仅有弧的情况
                        Grand.Line2d v = new Grand.Line2d(line.Value.Circle, a);
                        var pts = line.Value.IntersectPoint(v);
                        // The radial line through a must meet the arc once; no hit or two hits
                        // abort without change.
                        if (pts == null || pts.Length == 2) return;
                        a = pts[0];
                    }
                    else
                    {
                        var slisr = new Grand.SegmentLine2d(R.Start, R.End);
                        // On straight segments a is snapped to the nearest point.
                        a = slisr.LatelyPoint(a); //找出线段上离点最近的点
                        // count ends as the distance along the run to the split: segments of 3000
                        // and 2000 clicked 500 into the second give 3500.
                        count += GeometryHelpers.RoundToTenth((a - R.Start).Length());
                    }
                    break;
                }
                if (R.RightObject == null || R.RightObject is BasePoint || R.RightObject is Pillar) { R = null; break; }
                count += (R.ILength);
                R = (Ridge)R.RightObject;
            }
            if (R == null) return;
            //修改另外的
            object now = R.RightObject;
            // The Pillar sits at a; the new Ridge starts at a moved b along this segment's
            // direction and takes over the old right neighbour.
            Pillar pillar = new Pillar(a, this.view);
            R.RightObject = pillar;
            pillar.LeftObject = R;
            Ridge ridge = new Ridge((a + (R.GetNormal() * b)), this.view);
            pillar.RightObject = ridge;
            ridge.LeftObject = pillar;
            ridge.RightObject = now;
            if (now is RooBase) ((RooBase)now).LeftObject = ridge;
            //修改信息
            if (R.startPoint.Bulge != 0)
            {
                // On arcs both parts keep the centre and radius; each bulge is recomputed from the
                // midpoint of its part.
                var v2 = R.Start - line.Value.Circle;
                v2 = v2.Normal();
                var st = v2.Angle();
                v2 = a - line.Value.Circle;
                v2 = v2.Normal();
                var ea = v2.Angle();
                //求出两段圆弧中点
                var flg = R.startPoint.Bulge > 0;
                Grand.Arc2d aLine = new Grand.Arc2d(line.Value.Circle, (flg ? st : ea), (flg ? ea : st), line.Value.Radius);
                //比率计算
                R.startPoint.Bulge = GeometryHelpers.CircleBulge(R.Start, a, aLine.MidPoint);
                //计算右边的部分
                v2 = ridge.Start - line.Value.Circle;
                v2 = v2.Normal();
                st = v2.Angle();
                v2 = ridge.End - line.Value.Circle;
                v2 = v2.Normal();
                ea = v2.Angle();
                aLine = new Grand.Arc2d(line.Value.Circle, (flg ? st : ea), (flg ? ea : st), line.Value.Radius);
                //比率计算
                BasePoint b2 = ridge.startPoint;
                b2.Bulge = GeometryHelpers.CircleBulge(ridge.Start, ridge.End, aLine.MidPoint);
                ridge.startPoint = b2;
            }
            // Positions are refreshed before the bar split reads ILength.
            R.RefreshPositions();
            //梁吊筋的更改
            if (R.startPoint.Bulge != 0)
                GetFirstRidge().hangingBars = null; //只要有圆弧吊筋就不做了
            else
            {
                // Straight runs split their bars between the two runs.
                BeamKouList list = GetFirstRidge().hangingBars;
                if (list != null && list.Count > 0)
                {
                    GetFirstRidge().hangingBars = null;
                    ridge.hangingBars = null;
                    BeamKouList list1 = new BeamKouList();
                    BeamKouList list2 = new BeamKouList();
                    // Bars before len2 stay; bars past count move to the new Ridge, shifted by
                    // −count; the others are dropped. With len2 and count both 2500, a bar at 1000
                    // stays, 4000 becomes 1500, and exactly 2500 is dropped.
                    double len2 = this.ILength;
                    for (int i0 = 0; i0 < list.Count; i0++)
                    {
                        BeamKou kou = list[i0];
                        if (kou.dibaTheta < len2) list1.Add(kou);
                        else if (kou.dibaTheta - count > 0)
                        {
                            kou.dibaTheta -= count;
                            list2.Add(kou);
                        }
                    }
                    if (list1.Count > 0) GetFirstRidge().hangingBars = list1;
                    if (list2.Count > 0) ridge.hangingBars = list2;
                }
            }
        }

        /// <summary>
        /// 计算本梁的混凝土体积
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal double ComputeConcreteVolume(int[] v)
        {
            double v2 = 0;
            var JieMian = this.JieMian;
            var LP = RightPillar;
            // An LTypeString containing "(ext)" skips Pillar lengths in the range case and adds
            // 1200 at the end.
            var flg = view.LTypeString.Contains("(ext)");

            // Preferred: profile areas from the assembled model times Width.
            if (beamModel != null && beamModel.RidgeEdge != null && beamModel.RidgeEdge.ProfilePoints != null && beamModel.RidgeEdge.ProfilePoints.Count > 1)
            {
                var List = beamModel.RidgeEdge.ProfilePoints.ToList();
                var XList = beamModel.RidgeEdge.OffsetProfilePoints.ToList();
                //因为要计算线构成的多边型 最好能首位相连
                List.AddRange(XList);
                // The profile followed by the offset profile forms one ring, whose absolute area
                // is used.
                var z = new Snow.Polygon(List);
                v2 = Math.Abs(z.Area()) * this.Width;

                if (beamModel.LeftPillarEdge != null)
                {
                    List = beamModel.LeftPillarEdge.ProfilePoints.ToList();
                    XList = beamModel.LeftPillarEdge.OffsetProfilePoints.ToList();
                    //因为要计算线构成的多边型 最好能首位相连
                    List.AddRange(XList);
                    z = new Snow.Polygon(List);
                    v2 += Math.Abs(z.Area()) * this.Width;
                }


                // The right Pillar edge counts only when that Pillar has no Ridge after it.
                if (LP != null && LP.RightRidge == null && beamModel.RightPillarEdge != null)
                {
                    List = beamModel.RightPillarEdge.ProfilePoints.ToList();
                    XList = beamModel.RightPillarEdge.OffsetProfilePoints.ToList();
                    //因为要计算线构成的多边型 最好能首位相连
                    List.AddRange(XList);
                    z = new Snow.Polygon(List);
                    v2 += Math.Abs(z.Area()) * this.Width;
                }
            }
            else if (v != null)
            {
                // Range case: overlap of [Start.X, Start.X + ILength] with [v[0], v[1]] times the
                // section: 1000–5000 against 3000–8000 gives 2000 × MaxHeight × Width.
                double n9 = Start.X;
                double n10 = n9 + ILength;
                double n11 = v[0];
                double n12 = v[1];
                // No overlap returns 0 at once, skipping the (ext) addition.
                if (n9 > n12) return 0;
                if (n10 < n11) return 0;
                var n13 = Math.Max(n9, n11);
                var n14 = Math.Min(n10, n12);
                var n15 = n14 - n13;
                if (!flg)
                {
                    if (LeftPillar != null) n15 += LeftPillar.GetVisibleLength(v);
                    if (LP != null && v[1] <= LP.Start.X + LP.Length)
                        n15 += LP.GetVisibleLength(v);
                }
                v2 += n15 * JieMian.MaxHeight * JieMian.Width;
            }
            else
            {
                //得到中心线
                var PointS = new List<List<Grand.Point2d>>();
                var txtPts = new Grand.Point2d[2];
                // Fallback: outline area times Height, plus the visible Pillar lengths times the
                // section.
                this.GetDrawPts(PointS, txtPts);
                var For0 = PointS[1];
                var s9 = new Snow.Polygon(For0);
                v2 = Math.Abs(s9.Area()) * this.Height;
                if (LeftPillar != null) v2 += LeftPillar.GetVisibleLength(v) * JieMian.MaxHeight * JieMian.Width;
                if (LP != null && LP.RightRidge == null) v2 += LP.GetVisibleLength(v) * JieMian.MaxHeight * JieMian.Width;
            }
            if (flg) v2 += 1200;
            return v2;
        }

        /// <summary>
        /// 得到这个梁的两条边线和梁宽
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Tuple<List<Grand.Point2d[]>, int> GetOutlineAndWidth()
        {
            int num = 0;
            var PointS = GetMidPoint(ref num);//中心线
            // Half-width rounded with RoundToTenth, as in GetDrawPts.
            var w = GeometryHelpers.RoundToTenth(Width * 0.5);
            List<Grand.Point2d> points = new List<Grand.Point2d>();
            List<Grand.Point2d> points2 = new List<Grand.Point2d>();
            try
            {
                points = Snow.Utility.OffsetPolyline(PointS, w, 1).ToList();
                points2 = Snow.Utility.OffsetPolyline(PointS, -(double)w, 1).ToList();
            }
            catch
            {
                return null;
            }

            Action<List<Grand.Point2d>, Grand.Line2d> a0 = (p, L2) =>
            {
                    var l = new Grand.Line2d(p[1], p[0]);
                    p[0] = l.IntersectPoint(L2);
            };
            Action<List<Grand.Point2d>, Grand.Line2d> a1 = (p, L2) =>
            {
                var l = new Grand.Line2d(p[p.Count - 1], p[p.Count - 2]);
                p[p.Count - 1] = l.IntersectPoint(L2);
            };
            //获取梁的左右端
            var l1 = GetLastRidge();
            // Unlike GetDrawPts, both ends are always trimmed: to the left Pillar's SLine or this
            // run's own SLine, and to the right Pillar's ELine or the last segment's ELine.
            var lp = LeftPillar;
            var LL = SLine;
            if (lp != null) LL = lp.SLine;
            a0(points, LL);
            a0(points2, LL);
            LL = l1.ELine;
            var rPillar = RightPillar;
            if (rPillar != null) LL = rPillar.ELine;
            a1(points, LL);
            a1(points2, LL);
            // Returns both sides as arrays plus Width; null when the offset fails.
            return new Tuple<List<Grand.Point2d[]>, int>(new List<Grand.Point2d[]> { points.ToArray(), points2.ToArray() }, Width);
        }
        #endregion

        #endregion

    }
}
