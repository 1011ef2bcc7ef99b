/*
 * Models a two-pile cap as an editable drawing entity and turns its settings into rebar schedule
 * rows. The cap's length, width and height are stored as the Cap of three GJClass objects. Those
 * objects also hold the cover, bar spec and hook text for the top, bottom and waist bars, and two
 * BeamRing values hold the stirrup and tie hook specs. Draw renders an elevation and a
 * cross-section and tags every editable value with an index, and ReceiveInput routes typed text
 * back to the matching property by that index. GetRebarItems builds PileGeometry rows from the
 * same state, WriteBook writes them out, and WriteFiele/ReadFiele persist all fields in one fixed
 * order.
 */
using Etable;
using Grand;
using PileModel;
using PileModel.Rows;
using PileModel.Spacing;
using Snow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using ZhuangGouJian.Properties;
using Exp = Grand.Exp;

namespace ZhuangGouJian {
    public class DoublePileEntity : Entity {
        /// <summary>
        /// Local origin of the drawing. Draw translates by it, the grip is placed relative to it,
        /// and moving or transforming the entity only changes this point.
        /// </summary>
        internal Point2d Origin;
        private String componentName = "120";
        /// <summary>
        /// Backs ComponentCount, which WriteBook writes into every schedule row as the component
        /// quantity; the debugger attribute hides this field from debugger views.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int componentCount = 1;
        /// <summary>
        /// Height at which the drawn piles stop inside the cap; the bottom bar, the stirrup outline
        /// and the stirrup rows all take it as their lower bound.
        /// </summary>
        internal int PileHeadDepth = 100;
        /// <summary>
        /// Subtracted from YLen to give the tie hook length in CreateTieHook; the TieHookDeduction
        /// setter rejects negatives.
        /// </summary>
        internal int HookDeduction = 40;
        /// <summary>
        /// A sizes the first inner tie in CreateStirrups. B sizes a second one that exists only
        /// when InnerHoopSingle is false, and the InnerHoopCount setter keeps both at 2 or more.
        /// </summary>
        internal int InnerHoopCountA = 2;
        internal int InnerHoopCountB = 5;
        internal bool InnerHoopSingle = true;
        /// <summary>
        /// XBars holds the length (Cap), length cover, top bar spec and top hook. YBars holds the
        /// width, width cover, bottom bar spec and bottom hook. VBars holds the height, height
        /// cover, waist bar spec and waist hook.
        /// </summary>
        internal GJClass XBars =
            new GJClass(6, "A6,200", 3000);
        internal GJClass VBars =
            new GJClass(10, "A12,180", 1200);
        internal GJClass YBars =
            new GJClass(6, "A18,200", 1000);
        /// <summary>
        /// A JJ1 of 0 on either ring means no spec is set. That empties the matching text getter,
        /// makes Draw show a placeholder and makes the matching schedule builder return null.
        /// </summary>
        internal BeamRing StirrupRing;
        internal BeamRing TieHookRing;
        /// <summary>
        /// The resource defaults go through the StirrupSpec and TieHookSpec setters, so both rings
        /// are parsed from text rather than assigned directly.
        /// </summary>
        public DoublePileEntity() {
            Layer = "ZGJ-VZLGK-ZLGK-Bold";
            StirrupSpec = Resources.WgJDoubleHGJ;
            TieHookSpec = Resources.WgJDoubleHLaGou;
        }
        /// <summary>
        /// Null, empty or whitespace-only names are ignored, so the previous name stays; other
        /// values are stored trimmed, e.g. " CT2 " becomes "CT2".
        /// </summary>
        [Category("二桩承台"), Snow.Entity(Matching = true), DisplayName("构件名")]
        public string Name {
            get => componentName;
            set {
                if (value != null) { value = value.Trim(); }
                if (String.IsNullOrEmpty(value)) { return; }
                componentName = value;
            }
        }
        [Snow.Entity(Matching = true), Category("二桩承台"), DisplayName("构件数量")]
        public int ComponentCount {
            get => componentCount;
            set => componentCount = value;
        }
        /// <summary>
        /// Length, width and height share one rule: values under 500 are raised to 500 before
        /// reaching the GJClass Cap, so 300 is stored as 500.
        /// </summary>
        [Category("二桩承台"), DisplayName("长"), Snow.Entity(Matching = true)]
        public int XLen {
            get => XBars.Cap;
            set {
                if (value < 500) { value = 500; }
                XBars.Cap = value;
            }
        }
        [Snow.Entity(Matching = true), DisplayName("宽"), Category("二桩承台")]
        public int YLen {
            get => YBars.Cap;
            set {
                if (value < 500) { value = 500; }
                YBars.Cap = value;
            }
        }
        [DisplayName("高度"), Snow.Entity(Matching = true), Category("二桩承台")]
        public int VLen {
            get => VBars.Cap;
            set {
                if (value < 500) { value = 500; }
                VBars.Cap = value;
            }
        }
        /// <summary>
        /// Values below 5 are dropped rather than clamped, so typing 3 leaves the previous depth in
        /// place.
        /// </summary>
        [DisplayName("桩头高度"), Snow.Entity(Matching = true), Category("二桩承台")]
        public int PileHeadHeight {
            get => PileHeadDepth;
            set {
                if (value < 5) { return; }
                PileHeadDepth = value;
            }
        }
        /// <summary>
        /// Negative input is ignored; zero is accepted and gives a tie hook as long as YLen.
        /// </summary>
        [Category("二桩承台"), Snow.Entity(Matching = true), DisplayName("拉钩扣减")]
        public int TieHookDeduction {
            get => HookDeduction;
            set {
                if (value < 0) { return; }
                HookDeduction = value;
            }
        }
        /// <summary>
        /// Reads as "A" in the single layout and "A+B" otherwise, e.g. "2" or "2+5". The setter
        /// takes the first parsed number as A, and the second as B only when InnerHoopSingle is
        /// already false, so the layout must be switched before a B value is accepted. Both are
        /// then raised to at least 2, and text that yields no numbers changes nothing.
        /// </summary>
        [DisplayName("内箍套根数"), Snow.Entity(Matching = true)]
        [Category("二桩承台")]
        public string InnerHoopCount {
            get => 
                InnerHoopCountA + $"{(InnerHoopSingle ? "" : $"+{InnerHoopCountB}")}";
            set {
                List<int> dat = Grand.Text.ToIntS(value);
                if(dat == null || dat.Count == 0) { return; }
                InnerHoopCountA = dat[0];
                if(!InnerHoopSingle && dat.Count > 1) {
                    InnerHoopCountB = dat[1];
                }
                if(InnerHoopCountA < 2) { InnerHoopCountA = 2; }
                if(!InnerHoopSingle && InnerHoopCountB < 2) { InnerHoopCountB = 2; }
            }
        }
        /// <summary>
        /// Matches either resource text case-insensitively, or the matching StandardValues entry
        /// exactly; any other text leaves the layout unchanged. InnerHoopSingle decides whether
        /// InnerHoopCount shows and accepts B, and whether CreateStirrups emits a second inner tie.
        /// </summary>
        [TypeConverter(typeof(TypeConverter)), DisplayName("内箍排布"),
            Snow.Entity(Matching = true), Category("二桩承台")]
        public string InnerHoopLayout {
            get => InnerHoopSingle ? Resources.WGShun : Resources.WGCircle;
            set {
                if (value != null) { value = value.Trim(); }
                if (value.ToLower() == Resources.WGShun.ToLower() ||
                    value == TypeConverter.StandardValues[0]){
                    InnerHoopSingle = true;
                }else if(value.ToLower() == Resources.WGCircle.ToLower() ||
                    value == TypeConverter.StandardValues[1]) {
                    InnerHoopSingle = false;
                }
            }
        }
        /// <summary>
        /// All three cover values are clamped to 0..200, e.g. 250 becomes 200 and -5 becomes 0;
        /// GetCoverValues reads them together.
        /// </summary>
        [DisplayName("长")]
        [Snow.Entity(Matching = true), Category("保护层")]
        public int CoverLength {
            get => XBars.Margin;
            set {
                if(value < 0) { XBars.Margin = 0; }
                else if(value > 200) { XBars.Margin = 200; }
                else { XBars.Margin = value; }
            }
        }
        [Snow.Entity(Matching = true)]
        [Category("保护层"), DisplayName("宽")]
        public int CoverWidth {
            get => YBars.Margin;
            set {
                if (value < 0) { YBars.Margin = 0; }
                else if (value > 200) { YBars.Margin = 200; }
                else { YBars.Margin = value; }
            }
        }
        [Snow.Entity(Matching = true), Category("保护层"), DisplayName("高")]
        public int CoverHeight {
            get => VBars.Margin;
            set {
                if (value < 0) { VBars.Margin = 0; }
                else if (value > 200) { VBars.Margin = 200; }
                else { VBars.Margin = value; }
            }
        }
        /// <summary>
        /// The setter hands the text to the GJClass AssignFrom, and the getter returns that
        /// object's ToString, so the displayed text is whatever that formatting produces.
        /// </summary>
        [Category("级别直径"), Snow.Entity(Matching = true), DisplayName("面筋")]
        public string TopBarSpec {
            get => XBars.ToString();
            set => XBars.AssignFrom(value);
        }
        [Category("级别直径"), DisplayName("腰筋"), Snow.Entity(Matching = true)]
        public string WaistBarSpec {
            get => VBars.ToString();
            set => VBars.AssignFrom(value);
        }
        [Category("级别直径"), DisplayName("底筋"), Snow.Entity(Matching = true)]
        public string BottomBarSpec {
            get => YBars.ToString();
            set => YBars.AssignFrom(value);
        }
        /// <summary>
        /// The text passes through JB.Replace and BeamRing.Extract. If no ring is extracted, the
        /// stirrup is reset to a new BeamRing; otherwise JJ2 is forced to 0. The getter returns ""
        /// while JJ1 is 0.
        /// </summary>
        [DisplayName("箍筋"), Category("级别直径"), Snow.Entity(Matching = true)]
        public string StirrupSpec {
            get => StirrupRing.JJ1 == 0 ? "" : StirrupRing.ToString();
            set {
                String ddt = JB.Replace(value, true);
                BeamRing? guj = BeamRing.Extract(ref ddt);
                if (!guj.HasValue) {
                    StirrupRing = new BeamRing();
                }
                else {
                    StirrupRing = guj.Value;
                    StirrupRing.JJ2 = 0;
                }
            }
        }
        /// <summary>
        /// Parsed the same way as StirrupSpec; a JJ1 of 0 here makes CreateTieHook return null.
        /// </summary>
        [Category("级别直径"), DisplayName("拉钩"), Snow.Entity(Matching = true)]
        public string TieHookSpec {
            get => TieHookRing.JJ1 == 0 ? "" : TieHookRing.ToString();
            set {
                String ddt = JB.Replace(value, true);
                BeamRing? guj = BeamRing.Extract(ref ddt);
                if (!guj.HasValue) {
                    TieHookRing = new BeamRing();
                }
                else {
                    TieHookRing = guj.Value;
                    TieHookRing.JJ2 = 0;
                }
            }
        }
        /// <summary>
        /// Hook text is trimmed and stored as the GJClass Label. The bar builders evaluate it with
        /// Exp.Eval to get each bar's Depth.
        /// </summary>
        [DisplayName("面筋弯钩"), Category("弯钩"), Snow.Entity(Matching = true)]
        public string TopBarHook {
            get => XBars.Label;
            set {
                value = value.Trim();
                XBars.Label = value;
            }
        }
        [Snow.Entity(Matching = true), DisplayName("腰筋弯钩"), Category("弯钩")]
        public string WaistBarHook {
            get => VBars.Label;
            set {
                value = value.Trim();
                VBars.Label = value;
            }
        }
        [Snow.Entity(Matching = true), DisplayName("底筋弯钩"), Category("弯钩")]
        public string BottomBarHook {
            get => YBars.Label;
            set {
                value = value.Trim();
                YBars.Label = value;
            }
        }
        /// <summary>
        /// Everything is offset by Origin through PushMatrix/Translated, so the helpers work in
        /// local coordinates. The elevation spans x 0..XLen, and the cross-section spans x
        /// -YLen-500..-500; both run from y 0 up to VLen. Each EditText index tags the next
        /// dimension or string with the case number ReceiveInput uses for it. Empty values are
        /// drawn in Edit mode in a dim colour with placeholder text, and SetMode(GMode.None)
        /// restores normal drawing afterwards.
        /// </summary>
        public override void Draw(Geometry g){
            int inset = 50;

            g.SetColor(Color);
            g.PushMatrix();
            g.Translated(new Point3d(Origin.X, Origin.Y, 0D));
            //半个截面图
            DrawOutline(g);
            DrawDimensions(g);
            // Name and count sit below the elevation at mid-length, y -300, which is the same spot
            // GetGripPoints uses for the grip.
            Point3d bb = new Point3d(XLen * 0.5, -300, 0);
            g.DrawString("构件名称:", bb, 200, 0, 0.7, 10);
            g.EditText(new int[] { 3 });
            g.DrawString(Name, bb, 200, 0, 0.7, 8);
            g.DrawString("数量:", bb, 100, 0, 0.7, 2);
            g.EditText(new int[] { 4 });
            g.DrawString(ComponentCount+"", bb, 100, 0, 0.7, 0);

            DrawRebars(g);

            g.SetColor(Color.DeepPink);
            // Stirrup outline in the cross-section, inset 50 from both sides and the top, with its
            // bottom 20 above PileHeadDepth.
            PolyPoint[] dd = new PolyPoint[] {
                new PolyPoint(-500-inset, PileHeadDepth +20),
                new PolyPoint(-YLen - 500 + inset, PileHeadDepth+20),
                new PolyPoint(-YLen - 500 + inset, VLen- inset),
                new PolyPoint(-500-inset, VLen- inset),
                new PolyPoint(-500-inset, PileHeadDepth+20),
            };
            g.DrawAround(dd, 3, 3, 10, 10);
            // With VLen 1200 and PileHeadDepth 100, this is 105 + 550 = 655; the tie line and its
            // two end dots are drawn at this height.
            int midY = PileHeadDepth + 5 + (VLen - PileHeadDepth) / 2;
            g.FillCircle(new Point3d(-500-inset-2, midY,0), 7);
            g.FillCircle(new Point3d(-YLen - 500 + inset+2, midY,0), 7);
            dd = new PolyPoint[] {
                new PolyPoint(-YLen - 500 + inset, midY),
                new PolyPoint(-500 - inset, midY,0),
            };
            g.DrawAround(dd, 3, 3, 10, 10);

            // The stirrup spec label goes 30 above the cross-section at its centre; with no
            // stirrup set, placeholder text is shown instead.
            bb = new Point3d(-500-YLen*0.5, VLen +30, 0);
            String text = StirrupSpec;
            if (String.IsNullOrEmpty(text)) {
                g.SetMode(GMode.Edit);
                g.SetColor(Color.FromArgb(80, 55, 55));
                text = "搭接构造";
            }
            g.EditText(new int[] { 11 });
            g.DrawString(text, bb, 150, 0, 0.7, 1);
            g.SetMode(GMode.None);

            g.SetColor(Color.White);
            // The parameter labels stack downward starting 240 above midY, and each following row
            // is 130 lower.
            bb = new Point3d(bb.X, midY + 240, 0);
            g.DrawString("拉钩参数:", bb, 100, 0, 0.7, 10);
            text = TieHookSpec;
            if (String.IsNullOrEmpty(text)) {
                g.SetMode(GMode.Edit);
                g.SetColor(Color.FromArgb(80, 55, 55));
                text = "如:C10@200等";
            }else g.SetColor(Color.White);
            g.EditText(new int[] { 12 });
            g.DrawString(text, bb, 100, 0, 0.7, 8);

            g.SetColor(Color.White);
            bb -= Vector3d.YAxis * 130;
            g.DrawString("拉钩拐角扣减:", bb, 100, 0, 0.7, 10);
            g.EditText(new int[] { 13 });
            g.DrawString(TieHookDeduction+"", bb, 100, 0, 0.7, 8);

            bb -= Vector3d.YAxis * 130;
            g.DrawString("内箍套根数:", bb, 100, 0, 0.7, 10);
            g.EditText(new int[] { 14 });
            g.DrawString(InnerHoopCount + "", bb, 100, 0, 0.7, 8);

            bb -= Vector3d.YAxis * 130;
            g.DrawString("内箍排布:", bb, 100, 0, 0.7, 10);
            bb -= Vector3d.YAxis * 20;
            g.EditText(new int[] { 15 });
            g.DrawString(InnerHoopLayout, bb, 70, 0, 0.7, 8);

            // Cover values are drawn small beside their edges: height at the cross-section top,
            // width at its right edge, and length near the elevation's left edge.
            g.SetColor(Color.White);
            g.EditText(new int[] { 16 });
            g.DrawString(CoverHeight + "", new Point3d(-500 - YLen * 0.5, VLen - 10, 0), 50, 0, 0.7, 5);
            g.EditText(new int[] { 18 });
            g.DrawString(CoverWidth + "", new Point3d(-500 - 10, VLen-100, 0), 50, 0, 0.7, 5);
            g.EditText(new int[] { 19 });
            g.DrawString(CoverLength + "", new Point3d(25, VLen - 100, 0), 50, 0, 0.7, 5);
            // Pairs with the PushMatrix at the start so the Origin offset does not carry over to
            // later drawing.
            g.PopMatrix();
        }
        /// <summary>
        /// Draws one pile centred on the current x with half-width b, running from PileHeadDepth
        /// down to y -300. It ends in a break-line polyline that extends 100 past the pile on each
        /// side. Callers translate the matrix first to place it.
        /// </summary>
        private void DrawPile(Geometry a, int b) {
            int d = -300;
            int top = PileHeadDepth;
            a.DrawLine(
                new Point2d(-b, top),
                new Point2d(-b, d)
                );
            a.DrawLine(
                new Point2d(b, top),
                new Point2d(b, d)
                );
            a.DrawLine(new Point2d(-b, top), new Point2d(b, top));
            Point2d[] cd = new Point2d[]{
                new Point2d(-100 - b,d),
                new Point2d(-30,d),
                new Point2d(-20,d+50),
                new Point2d(20,d-50),
                new Point2d(30,d),
                new Point2d(b+100,d),
            };
            a.DrawPolyline(cd, 1, false);
        }
        /// <summary>
        /// Four aligned dimensions: the length over the elevation, the width over the
        /// cross-section, then the height and the pile head depth down the cross-section's left
        /// side. Their tags 0, 1, 2 and 17 let edits set XLen, YLen, VLen and PileHeadHeight.
        /// </summary>
        private void DrawDimensions(Geometry a) {
            Point2d start = new Point2d(0, VLen);
            Vector2d span = new Vector2d(XLen, 0);
            a.EditText(new int[] { 0 });
            a.DrawAlignedDim(
                ref start,
                ref span,
                "承台长度复制",null,300
                );
            start = new Point2d(-YLen - 500, VLen);
            span = new Vector2d(YLen, 0);
            a.EditText(new int[] { 1 });
            a.DrawAlignedDim(
                ref start,
                ref span,
                "承台宽度复制", null, 300
                );
            start = new Point2d(-YLen - 500, VLen);
            span = new Vector2d(0, -VLen);
            a.EditText(new int[] { 2 });
            a.DrawAlignedDim(
                ref start,
                ref span,
                "承台高度复制", null,350
                );
            start = new Point2d(-YLen - 500, PileHeadDepth);
            span = new Vector2d(0, -PileHeadDepth);
            a.EditText(new int[] { 17});
            a.DrawAlignedDim(
                ref start,
                ref span,
                "桩头高度复制",null,180
                );
        }
        /// <summary>
        /// Both views are closed rectangles. Piles go 450 in from each end of the elevation and at
        /// the centre of the cross-section, all with b 250. Under each view runs a filled strip 70
        /// deep and 50 wider on both sides.
        /// </summary>
        private void DrawOutline(Geometry a) {
            Point2d[] lll = new Point2d[] {
                new Point2d(0,0),
                new Point2d(XLen,0),
                new Point2d(XLen,VLen),
                new Point2d(0,VLen),
            };
            a.DrawPolyline(lll, 1, true);
            lll = new Point2d[] {
                new Point2d(-500,0),
                new Point2d(-YLen - 500,0),
                new Point2d(-YLen - 500,VLen),
                new Point2d(-500,VLen),
            };
            a.DrawPolyline(lll, 1, true);
            a.PushMatrix();
            a.Translated(new Point3d(450, 0, 0));
            DrawPile(a, 250);
            a.PopMatrix();
            a.PushMatrix();
            a.Translated(new Point3d(XLen-450, 0, 0));
            DrawPile(a, 250);
            a.PopMatrix();
            a.PushMatrix();
            a.Translated(new Point3d(-(YLen/2+500), 0, 0));
            DrawPile(a, 250);
            a.PopMatrix();

            lll = new Point2d[] {
                new Point2d(-YLen-550,0),
                new Point2d(-450,0),
                new Point2d(-450,-70),
                new Point2d(-(YLen+550),-70),
            };
            a.DrawPolyline(lll, 1, true);
            a.FillPolyline(lll, 1, 3); 
            lll = new Point2d[] {
                new Point2d(-50,0),
                new Point2d(XLen+50,0),
                new Point2d(XLen+50,-70),
                new Point2d(-50,-70),
            };
            a.DrawPolyline(lll, 1, true);
            a.FillPolyline(lll, 1, 3);
        }
        /// <summary>
        /// Bars here use a fixed drawing cover of 50, not the cover properties. With VLen 1200 and
        /// PileHeadDepth 100, baseY is 110 and hookLen is (1200-110-50)/2-50 = 470.
        /// </summary>
        private void DrawRebars(Geometry a) {
            int cover = 50;
            int baseY = PileHeadDepth + 10;
            int hookLen = (VLen - baseY - cover) / 2-50;
            int right = XLen - cover;
            int stirrupBottom = PileHeadDepth + 2;
            int stirrupTop = VLen - 37;
            // Spacing falls back to 100 when no stirrup is set. With XLen 3000 the count is
            // CountBySpacing(2900, 100) = 29: lines sit at x 100 through 2800, and the last one is
            // pinned at XLen-100 = 2900.
            int spacing = StirrupRing.JJ1 == 0 ? 100 : StirrupRing.JJ1;
            int count = CountBySpacing(XLen - cover * 2, spacing);
            a.SetColor(Color.DeepPink);
            for (int i = 0; i < count; i++) {
                int x = (i == count - 1) ? 
                        XLen - 50 - cover : 
                        i*spacing+ cover+50;
                a.DrawPolyline(
                    new Point2d[] {
                        new Point2d(x,stirrupBottom),
                        new Point2d(x,stirrupTop),
                    }, 10, false);
            }

            // The bottom bar is a U whose legs at x 50 and XLen-50 rise hookLen from baseY. Its
            // spec label sits 20 above the middle of the run, and its hook text follows the left
            // leg.
            String text = BottomBarSpec;
            a.SetColor(Color.Red);
            Point2d[] pts = new Point2d[] {
                new Point2d(cover,baseY+hookLen ),new Point2d(cover,baseY ),
                new Point2d(right,baseY ),new Point2d(right,baseY +hookLen ),
            };
            a.DrawPolyline(pts, 10, false);
            if (String.IsNullOrEmpty(text)) {
                a.SetMode(GMode.Edit);
                a.SetColor(Color.FromArgb(80, 55, 55));
                text = "右侧插筋";
            }
            a.EditText(new int[] { 5 });
            a.DrawString(text, pts[1].Mid(pts[2]).To3d()+Vector3d.YAxis*20,
                150, 0, 0.7, 1);
            a.SetMode(GMode.None);

            text = BottomBarHook;
            if (String.IsNullOrEmpty(text)) {
                a.SetMode(GMode.Edit);
                a.SetColor(Color.FromArgb(80, 55, 55));
                text = "底筋弯钩";
            }
            else a.SetColor(Color.Red);
            a.EditText(new int[] { 8 });
            a.DrawLineString(text, pts[1], pts[0], 100, cover, 0.7);
            a.SetMode(GMode.None);

            // The waist bar sits halfway between the bottom bar and the top: 110 + (1200-110)/2 =
            // 655 in the example above.
            baseY += (VLen - baseY)/2;
            a.SetColor(Color.Blue);
            pts = new Point2d[] {
                new Point2d(cover,baseY ),new Point2d(right,baseY ),
            };
            a.DrawPolyline(pts, 10, false);
            text = WaistBarSpec;
            if (String.IsNullOrEmpty(text)) {
                a.SetMode(GMode.Edit);
                a.SetColor(Color.FromArgb(80, 55, 55));
                text = "右侧腰筋";
            }
            a.EditText(new int[] { 6 });
            a.DrawString(text, pts[1].Mid(pts[0]).To3d() + Vector3d.YAxis * 20,
                150, 0, 0.7, 1);
            a.SetMode(GMode.None);
            text= WaistBarHook;
            if (String.IsNullOrEmpty(text)) {
                a.SetMode(GMode.Edit);
                a.SetColor(Color.FromArgb(80, 55, 55));
                text = "腰筋弯钩";
            }
            else a.SetColor(Color.Blue);
            a.EditText(new int[] { 9 });
            a.DrawString(text, pts[0].To3d()-Vector3d.XAxis*20,
                100, 0, 0.7, 6);
            a.SetMode(GMode.None);

            // The top bar is the U turned over: it runs 50 below the top with its legs hanging
            // down by hookLen.
            baseY = VLen - cover;
            a.SetColor(Color.Magenta);
            pts = new Point2d[] {
                new Point2d(cover,baseY-hookLen ),new Point2d(cover,baseY ),
                new Point2d(right,baseY ),new Point2d(right,baseY-hookLen ),
            };
            a.DrawPolyline(pts, 10, false);
            text = TopBarSpec;
            if (String.IsNullOrEmpty(text)) {
                a.SetMode(GMode.Edit);
                a.SetColor(Color.FromArgb(80, 55, 55));
                text = "左侧插筋";
            }
            a.EditText(new int[] { 7 });
            a.DrawString(text, pts[1].Mid(pts[2]).To3d() + Vector3d.YAxis * cover,
                150, 0, 0.7, 1);
            a.SetMode(GMode.None);

            text = TopBarHook;
            if (String.IsNullOrEmpty(text)) {
                a.SetMode(GMode.Edit);
                a.SetColor(Color.FromArgb(80, 55, 55));
                text = "面筋弯钩";
            }
            else a.SetColor(Color.Magenta);
            a.EditText(new int[] { 10 });
            a.DrawLineString(text, pts[0], pts[1], 100, cover, 0.7);
            a.SetMode(GMode.None);
        }
        /// <summary>
        /// data is the int[] tag set by EditText in Draw, and its first element selects the
        /// property. Numeric cases apply only when txt yields at least one number, and they use the
        /// first one; text cases pass txt through unchanged. Each setter then applies its own
        /// clamps. Indices without a case change nothing, and the method returns true every time.
        /// </summary>
        public override bool ReceiveInput(string txt, object data) {
            int index = ((int[])data)[0];
            List<int> ints = Grand.Text.ToIntS(txt);
            bool ok1 = ints != null && ints.Count != 0;
            switch (index) {
                case 0:
                    if (ok1) { XLen = ints[0]; }
                    break;
                case 1:
                    if (ok1) { YLen = ints[0]; }
                    break;
                case 2:
                    if (ok1) { VLen = ints[0]; }
                    break;
                case 3:
                    Name = txt;
                    break;
                case 4:
                    if (ok1) { ComponentCount = (ushort)ints[0]; }
                    break;
                case 5:
                    BottomBarSpec = txt;
                    break;
                case 6:
                    WaistBarSpec = txt;
                    break;
                case 7:
                    TopBarSpec = txt;
                    break;
                case 8:
                    BottomBarHook = txt;
                    break;
                case 9: WaistBarHook = txt; break;
                case 10: TopBarHook = txt; break;
                case 11: StirrupSpec = txt; break;
                case 12: TieHookSpec = txt; break;
                case 13:
                    if (ok1) { TieHookDeduction = ints[0]; }
                    break;
                case 14: InnerHoopCount = txt; break;
                case 15: InnerHoopLayout = txt; break;
                case 16:
                    if(ok1) { CoverHeight = ints[0]; }
                    break;
                case 17:if(ok1){ PileHeadHeight = ints[0]; }break;
                case 18:
                    if(ok1) { CoverWidth = ints[0]; }break;
                case 19:
                    if(ok1) { CoverLength = ints[0]; }
                    break;
            }
            return true;
        }
        /// <summary>
        /// A single grip at the name label; MoveGripPoints ignores which grip is dragged and shifts
        /// Origin by the offset.
        /// </summary>
        public override void GetGripPoints(List<Grip> grips) {
            grips.Add(new CrossMarkers.CrossGrip(
                new Point2d(
                    Origin.X + XLen * 0.5,Origin.Y -300)));
        }
        public override void MoveGripPoints(Grip g, Vector3d offset) {
            Origin += offset.To2d();
        }
        /// <summary>
        /// Only Origin is mapped through the matrix; the sizes are left as they are.
        /// </summary>
        public override void Transform(Matrax3d m) {
            Origin = Origin.Transform(m);
        }
        /// <summary>
        /// A shared Entity3d in the drawing settings is recreated when it is missing or disposed.
        /// The command resource then runs with it, and this entity is loaded into it.
        /// </summary>
        public override bool DoubleClickEdit(DoubleClickEntity e) {
            if (DrawingDefaults.DrawingSettings.Solid == null ||
                DrawingDefaults.DrawingSettings.Solid.IsDisposed) {
                DrawingDefaults.DrawingSettings.Solid = new Entity3d();
            }
            SnowAttribute.Command(
                Resources.CmdCAPTriPileEdit,
                DrawingDefaults.DrawingSettings.Solid);
            DrawingDefaults.DrawingSettings.Solid.LoadEntity(this);
            return true;
        }
        /// <summary>
        /// Subtracts 100 from length, divides by spacing and adds one, then adds one more when the
        /// leftover is at least 40% of the spacing. With spacing 300, length 1100 gives 1000/300+1
        /// = 4 with leftover 100 &lt; 120, so 4. Length 1200 gives 1100/300+1 = 4 with leftover 200
        /// &gt;= 120, so 5.
        /// </summary>
        private int CountBySpacing(int length, int spacing) {
            length -= 100;
            int count = length / spacing + 1;
            if (length % spacing >= spacing * 0.4) {
                count++;
            }
            return count;
        }
        /// <summary>
        /// Rows come in a fixed order: top, waist and bottom bars, then stirrup pieces, then the
        /// tie hook. A builder returns null when its spec or grade is 0, and that row is skipped.
        /// WriteBook writes the rows in this order.
        /// </summary>
        internal List<PileGeometry> GetRebarItems() {
            List<PileGeometry> items = new List<PileGeometry>();
            int[] covers = GetCoverValues();
            RowPileGeometry bar;
            //顶部纵筋
            bar = CreateTopBar(covers);
            if (bar != null) { items.Add(bar); }
            //腰筋
            bar = CreateWaistBar(covers);
            if (bar != null) { items.Add(bar); }
            //底部纵筋
            bar = CreateBottomBar(covers);
            if (bar != null) { items.Add(bar); }
            //箍筋
            List<PileGeometry> hoops = CreateStirrups(covers);
            if (hoops != null && hoops.Count > 0) {
                items.AddRange(hoops);
            }
            //拉钩筋
            PileGeometry tieHook = CreateTieHook(covers);
            if (tieHook != null) { items.Add(tieHook); }
            return items;
        }
        /// <summary>
        /// Same as GetRebarItems but without the tie hook; CreateStirrups is called with th false,
        /// so only the outer hoop is kept.
        /// </summary>
        internal List<PileGeometry> GetRebarItemsBrief() {
            List<PileGeometry> items = new List<PileGeometry>();
            int[] covers = GetCoverValues();
            RowPileGeometry bar;
            //顶部纵筋
            bar = CreateTopBar(covers);
            if (bar != null) { items.Add(bar); }
            //腰筋
            bar = CreateWaistBar(covers);
            if (bar != null) { items.Add(bar); }
            //底部纵筋
            bar = CreateBottomBar(covers);
            if (bar != null) { items.Add(bar); }
            //箍拉筋
            List<PileGeometry> hoops = CreateStirrups(covers,false);
            if (hoops != null && hoops.Count > 0) {
                items.AddRange(hoops);
            }
            return items;
        }
        /// <summary>
        /// Returns null when the diameter or grade is 0. The base point uses the length cover for
        /// both x and y and sits VLen minus the height cover up, and the bar spans XLen less two
        /// length covers. Depth is the hook text evaluated by Exp.Eval with "ø" and the bar's ZJ,
        /// then rounded by RoundToOneDecimal. Margin takes the grade value.
        /// </summary>
        private RowPileGeometry CreateTopBar(int[] covers) {
            //顶部纵筋
            if (XBars.jbzj.ZJ == 0 ||
                XBars.Grade == 0) { return null; }
            RowPileGeometry bar = new RowPileGeometry();
            bar.Direction = 0;
            bar.BasePoint = new Point3d(
                  covers[0],
                  covers[0],
                  VLen - covers[2]);
            bar.Settings = XBars.jbzj;
            bar.Spacing = XLen - covers[0] * 2;
            bar.Label = "顶部纵筋";
            bar.Depth = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(
                Exp.Eval(TopBarHook, false, "ø", bar.Settings.ZJ));
            bar.Margin = XBars.Grade;
            return bar;
        }
        /// <summary>
        /// Mirrors CreateTopBar with Direction 2 and YBars data, but its base height is
        /// PileHeadDepth.
        /// </summary>
        private RowPileGeometry CreateBottomBar(int[] covers) {
            //底部插筋
            if (YBars.jbzj.ZJ == 0 ||
                YBars.Grade == 0) { return null; }
            RowPileGeometry bar = new RowPileGeometry();
            bar.Direction = 2;
            bar.BasePoint = new Point3d(
                  covers[0],
                  covers[0],
                  PileHeadDepth);
            bar.Settings = YBars.jbzj;
            bar.Spacing = 
                      XLen - covers[0] * 2;
            bar.Label = "底部插筋";
            bar.Depth = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(
                Exp.Eval(BottomBarHook, false, "ø", bar.Settings.ZJ));
            bar.Margin = YBars.Grade;
            return bar;
        }
        /// <summary>
        /// Same as CreateTopBar, including the base height, but with Direction 1 and VBars data.
        /// </summary>
        private RowPileGeometry CreateWaistBar(int[] covers) {
            //腰筋
            if (VBars.jbzj.ZJ == 0 ||
                VBars.Grade == 0) { return null; }
            RowPileGeometry bar = new RowPileGeometry();
            bar.Direction = 1;
            bar.BasePoint = new Point3d(
                  covers[0],
                  covers[0],
                  VLen - covers[2]);
            bar.Settings = VBars.jbzj;
            bar.Spacing = XLen - covers[0] * 2;
            bar.Label = "腰筋";
            bar.Depth = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(
                Exp.Eval(WaistBarHook, false, "ø", bar.Settings.ZJ));
            bar.Margin = VBars.Grade;
            return bar;
        }
        /// <summary>
        /// Returns null when JJ1 or ZJ1 is 0. The outer hoop spans YLen less two width covers by
        /// VLen less the height cover and PileHeadDepth. Its Margin is the hoop count that
        /// CountBySpacing gives over XLen less two length covers. With th false, only the outer
        /// hoop is returned.
        /// </summary>
        private List<PileGeometry> CreateStirrups(int[] covers,bool th= true) {
            //箍拉筋
            if (StirrupRing.JJ1 == 0 ||
                StirrupRing.JbZj.ZJ1 == 0) { return null; }
            int width = YLen - covers[1] * 2;
            int height = VLen - covers[2] - PileHeadDepth;
            PileSettings spec = new PileSettings(StirrupRing.JbZj.JB1,
                StirrupRing.JbZj.ZJ1);
            List<PileGeometry> items =
                new List<PileGeometry>();
            //箍
            SpacingPileGeometry hoop = new SpacingPileGeometry() {
                Direction = 3,
                StartIndex = width,
                EndIndex = height,
                Depth = StirrupRing.JJ1,
                Label = Resources.cdzk + StirrupRing.JJ1.ToString()
            };
            hoop.Margin = CountBySpacing(
                XLen - covers[0] * 2,
                StirrupRing.JJ1
                );
            hoop.Settings = spec;
            hoop.BasePoint = new Point3d(
                covers[0], covers[1], PileHeadDepth);
            items.Add(hoop);
            //拉筋
            int jl_n = StirrupRing.Zhi / 2 - 1;
            if (jl_n >= 1 && th) {
                SpacingPileGeometry inner = new SpacingPileGeometry() {
                    Direction = 3,
                    Depth = StirrupRing.JJ1,
                    EndIndex = height,
                    Label = Resources.LaJinTitle + InnerHoopCountA + Resources.LaJinReduce
                };
                inner.StartIndex = CalcInnerHoopWidth(
                        width - 2* StirrupRing.JbZj.ZJ1 - (int)XBars.jbzj.ZJ, 
                        InnerHoopCountA
                    );
                inner.Settings = spec;
                inner.Margin = hoop.Margin;
                // When Zhi/2 is 3 and the layout is not single, a second tie sized from
                // InnerHoopCountB is added before inner, and each keeps the hoop count. Otherwise
                // inner's count is multiplied by jl_n; e.g. 29 hoops with Zhi 6 in the single
                // layout gives 58.
                if (StirrupRing.Zhi / 2 == 3 && !InnerHoopSingle) {
                    SpacingPileGeometry innerB = new SpacingPileGeometry() {
                        Direction = 3,
                        Depth = StirrupRing.JJ1,
                        EndIndex = height,
                        Label = Resources.LaJinTitle + InnerHoopCountB + Resources.LaJinReduce
                    };
                    innerB.StartIndex = CalcInnerHoopWidth(
                        width - 2 * StirrupRing.JbZj.ZJ1 - (int)XBars.jbzj.ZJ, 
                        InnerHoopCountB);
                    innerB.Settings = spec;
                    innerB.Margin = hoop.Margin;
                    items.Add(innerB);
                }
                else {
                    inner.Margin *= jl_n;
                }
                items.Add(inner);
            }
            //组合
            if (StirrupRing.Zhi % 2 == 1 && th) {
                PileGeometry single = new PileGeometry() {
                    Direction = 5,
                    Depth = height
                };
                single.Margin = hoop.Margin;
                single.Settings = spec;
                items.Add(single);
            }
            return items;
        }
        /// <summary>
        /// Returns null when the waist bars lack a grade or diameter, or no tie hook spacing is
        /// set. Length is YLen minus TieHookDeduction. The count uses integer division: with XLen
        /// 3000, length cover 50 and JJ1 200, (3000-100-100)/200 = 14. That is multiplied by
        /// (Grade+1)/2, so Grade 3 or 4 both give 2 and 28 pieces.
        /// </summary>
        private PileGeometry CreateTieHook(int[] covers) {
            //拉钩
            if (VBars.Grade == 0 ||
                VBars.jbzj.ZJ == 0 ||
                TieHookRing.JJ1 == 0) { return null; }
            PileSettings spec = new PileSettings(TieHookRing.JbZj.JB1,
                TieHookRing.JbZj.ZJ1);
            PileGeometry tieHook =
                new PileGeometry() {
                Settings = spec,
                Depth = YLen - TieHookDeduction,
                Direction = 4
            };
            tieHook.Label =
                        Resources.LaGouTitle + TieHookRing.JJ1.ToString();
            tieHook.Margin =
                (XLen - covers[0] * 2 - 100) / TieHookRing.JJ1 *
                ((VBars.Grade+1) / 2);
            return tieHook;
        }
        /// <summary>
        /// length is split into Grade-1 equal gaps. The result spans count-1 of them plus
        /// XBars.RoundToTen() and two ZJ1, passed to Dgv.Round with 5. With length 800 and Grade 5,
        /// step is 200, so count 2 contributes 200. When XBars.Grade is 0, the length is returned
        /// through RoundToOneDecimal.
        /// </summary>
        private int CalcInnerHoopWidth(double length, int count) {
            if (XBars.Grade == 0) {
                return GeometryExtensions.GeometryHelpers.RoundToOneDecimal(length);
            }
            double step = length / (XBars.Grade - 1);
            return Dgv.Round(step * (count - 1) +
                XBars.RoundToTen() + 
                StirrupRing.JbZj.ZJ1*2,5);
        }
        /// <summary>
        /// Order is fixed: [0] length cover, [1] width cover, [2] height cover, and the builders
        /// index it that way.
        /// </summary>
        internal int[] GetCoverValues() {
            return new int[] {
                CoverLength ,
                CoverWidth,
                CoverHeight,
            };
        }
        /// <summary>
        /// Sets the name first, then writes one Start..End block per row. Each block holds the
        /// count, grade and diameter, component count, label, shape name and every length from
        /// GetIndices. With no rows, only the name is set.
        /// </summary>
        private void WriteBook(BookOutput a) {
            a.Name = Name;
            List<PileGeometry> items = GetRebarItems();
            if (items.Count == 0) { return; }
            foreach (PileGeometry item in items) {
                a.Start();
                a.SL = item.Margin;
                a.SLJBZJ = new SL_JB_ZJ(item.Margin, item.Settings.JB, item.Settings.ZJ);
                a.JSL = ComponentCount;
                a.BeiZhu = item.Label;
                a.AddBH(item.GetShapeName());
                List<int> lengths = item.GetIndices();
                lengths.ForEach(length=> {
                    a.AddLength(length);
                });
                a.End();
            }
        }
        /// <summary>
        /// Every element of es is cast to DoublePileEntity, so the list must hold only this type.
        /// </summary>
        public static void OutBook(Editor t, BookOutput book, List<Object> es) {
            for (int i = 0; i < es.Count; i++) { 
                ((DoublePileEntity)es[i]).WriteBook(book);
            }
        }
        /// <summary>
        /// The byte 0 and the field order here must match ReadFiele exactly; a new field has to be
        /// written and read at the same position in both.
        /// </summary>
        public override void WriteFiele(Snow.SnowFile f) {
            base.WriteFiele(f);
            f.WriteByte(0);
            f.WriteObject(XBars);
            f.WriteObject(YBars);
            f.WriteObject(VBars);
            f.WriteText(componentName, DrawingDefaults.DrawingSettings.TextEncoding);
            f.WriteInt32(componentCount);
            f.WritePoint2d(Origin);
            f.WriteInt32(PileHeadDepth);
            f.WriteInt32(HookDeduction);
            f.WriteInt32(InnerHoopCountA);
            f.WriteInt32(InnerHoopCountB);
            f.WriteBool(InnerHoopSingle);
            f.WriteObject(StirrupRing);
            f.WriteObject(TieHookRing);
        }
        /// <summary>
        /// The leading byte is read and discarded. Fields are assigned directly, so the property
        /// clamps are not applied to loaded values.
        /// </summary>
        public override void ReadFiele(Snow.SnowFile f) {
            base.ReadFiele(f);
            f.ReadByte();
            XBars = f.ReadObject<GJClass>();
            YBars = f.ReadObject<GJClass>();
            VBars = f.ReadObject<GJClass>();
            componentName = f.ReadText(DrawingDefaults.DrawingSettings.TextEncoding);
            componentCount = f.ReadInt32();
            Origin = f.ReadPoint2d();
            PileHeadDepth = f.ReadInt32();
            HookDeduction = f.ReadInt32();
            InnerHoopCountA = f.ReadInt32();
            InnerHoopCountB = f.ReadInt32();
            InnerHoopSingle = f.ReadBool();
            StirrupRing = f.ReadObject<BeamRing>();
            TieHookRing = f.ReadObject<BeamRing>();
        }
    }
}
