/*
 * Tests for the 自由画 page: free lines, length bars, the length-out command, and the spec editor of
 * the page's property grid. Open puts the page in a Desk, sets an exact view, and gives every test
 * the same Setup values: number, end, joint, stock length, covers and anchorage; it also stores
 * the spec text under JJB_F. A test starts a command, clicks points through the Desk, presses
 * Escape, waits, and reads the SteelLines left on the canvas or the messages in Books.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using EvroZo;
using Grand;
using Xunit;

namespace EvroZoTests
{
    /// <summary>The page 自由画 beside a drawing window; its settings live in ConfigKeeper.</summary>
    public class FreeDrawTests
    {
        /// <summary>The page beside a drawing (10 units a pixel) with its settings.</summary>
        static Desk Open(FreeDrawControl page, string jjb)
        {
            var d = new Desk(page);
            Exact(d);
            // The grid's 直径间距 setter stores nothing (see JJBEditor): the text is the stored one.
            ConfigKeeper.SetValue("JJB_F", jjb);
            page.Setup.BHao = "A12";
            page.Setup.LWG = new SteelEnd_1(200);
            page.Setup.RWG = null;
            page.Setup.JeTouType = ChineJointType.套筒;
            page.Setup.YuanCai = 3000;
            // Covers are 30 at the start and 50 at the end. A 5000 click span from 500 therefore
            // gives a bar from 530, 4920 long.
            page.Setup.BFC = "30,50";
            // Anchorage is 7d at the start and 10d at the end. With d = 16 the length-out bar runs
            // from 1000 − 112 = 888 to 4000 + 160 = 4160.
            page.Setup.InSeat = "7d,10d";
            return d;
        }

        /// <summary>10 drawing units a pixel, so clicks on multiples of 10 land exactly.</summary>
        internal static void Exact(Desk d)
        {
            // The negative Y factor flips the axis, so a larger drawing Y is higher on screen.
            d.Canvas.SetShowMatrax(Matrax3d.CreateTranslated(new Vector3d(0, 300, 0)) * Matrax3d.CreateScaled(0.1, -0.1, 1));
        }

        static void TwoBars(Desk d)
        {
            // Two bars: 500 to 5500 along Y 500, then 500 to 2500 along Y 2000.
            d.Click(500, 500);
            d.Click(5500, 500);
            d.Click(500, 2000);
            d.Click(2500, 2000);
            d.Key(Keys.Escape);
            d.WaitDone();
        }

        [Fact]
        public void FreeLine_BarsLessCovers_WithEndsNextMarksAndStockJoints()
        {
            var page = new FreeDrawControl();
            using (var d = Open(page, "Φ16/150"))
            {
                // As OK_Button_Click hands the settings over; no text gives SL_2JB_2ZJ_JJ a count
                // (see the refusal below), so the spec gets its count here.
                var t = Draw_FreeLine.Current;
                // Count 2 and diameter 16 give the 2C16 text the bars show.
                var spec = new SL_2JB_2ZJ_JJ { SL = 2, JB1 = 3, ZJ1 = 16 };
                t.jjb_out = spec;
                // GetBaohu fills both covers by ref from the Setup.
                page.Setup.GetBaohu(ref t.baohu_in, ref t.baohu_out);
                t.lwg_out = page.Setup.LWG;
                t.rwg_out = page.Setup.RWG;
                t.jointtype_in = JointType.Taotong;
                t.jointlong_in = page.Setup.JeTouLong;
                t.yuancai_in = page.Setup.YuanCai;
                // The tool asks the page for each next number, giving A12 and then A13.
                t.currnetHaoProvide_in = page.GetHao;
                d.Canvas.Command(t.Command, true);
                TwoBars(d);
                var bars = d.Canvas.OfType<SteelLine>().ToArray();
                Assert.Equal(new[] { "A12", "A13" }, bars.Select(b => b.NumString));
                Assert.Equal(new[] { 4920.0, 1920 }, bars.Select(b => Math.Round(b.Vector.Length())));
                Assert.Equal(530, Math.Round(bars[0].StartPoint.X));
                Assert.All(bars, b => Assert.Equal("2C16", b.JBZJString));
                Assert.All(bars, b => Assert.True(b.LEnd is SteelEnd_1 && b.REnd == null));
                // A bar with the same spec, points, end and stock length, given its joints
                // directly, sets the joint count the first bar must match.
                var same = new SteelLine(spec, bars[0].StartPoint, bars[0].EndPoint) { LEnd = new SteelEnd_1(200), YuanCai = 3000 };
                same.JeTouJiShuan(JointType.Taotong, "");
                Assert.True(same.JeTouCount > 0);
                Assert.Equal(same.JeTouCount, bars[0].JeTouCount);
                // The second bar is 1920 long, within the 3000 stock, so it has no joint.
                Assert.Equal(0, bars[1].JeTouCount);
            }
        }

        [Fact]
        public void FreeLineAndLengthOut_RefuseTheDefaultText_NothingDrawn()
        {
            var page = new FreeDrawControl();
            using (var d = Open(page, "Φ16/150"))
            {
                // SL_2JB_2ZJ_JJ reads no count and no spacing from it, JB_2ZJ_JJ no spacing.
                page.OK_Button_Click(null, EventArgs.Empty);
                page.button1_Click(null, EventArgs.Empty);
                Assert.Equal(new[] { "自由画：螺距不能小于50", "余长内侧标注：螺距不能小于50" }, d.Books);
                Assert.Empty(d.Canvas);
            }
        }

        [Fact]
        public void LengthBar_SingleBarOfGradeAndDiameter_LessCovers_WithJoints()
        {
            var page = new FreeDrawControl();
            using (var d = Open(page, "C16@150"))
            {
                page.button2_Click(null, EventArgs.Empty);
                TwoBars(d);
                var bars = d.Canvas.OfType<SteelLine>().ToArray();
                Assert.Equal(new[] { "A12", "A13" }, bars.Select(b => b.NumString));
                Assert.Equal(new[] { 4920.0, 1920 }, bars.Select(b => Math.Round(b.Vector.Length())));
                // 1C16 is a single bar of the spec's grade and diameter; the spacing plays no part
                // in it.
                Assert.All(bars, b => Assert.Equal("1C16", b.JBZJString));
                // The 4920 bar is longer than the 3000 stock length, so it gets a joint of the
                // chosen type.
                Assert.True(bars[0].JeTouCount > 0);
                Assert.Equal(JointType.Taotong, bars[0].GetJeTou(0).JointType);
            }
        }

        [Fact]
        public void LengthOut_BarRunsIntoBothSupports_SpacingAsRemark()
        {
            var page = new FreeDrawControl();
            using (var d = Open(page, "C16@150"))
            {
                page.button1_Click(null, EventArgs.Empty);
                d.Click(1000, 1000);
                d.Click(4000, 1000);
                d.Key(Keys.Escape);
                d.WaitDone();
                var bar = d.Canvas.OfType<SteelLine>().Single();
                Assert.Equal(888, Math.Round(bar.StartPoint.X));
                Assert.Equal(4160, Math.Round(bar.EndPoint.X));
                Assert.Equal("1C16", bar.JBZJString);
                // The 150 spacing of C16@150 becomes the bar's remark text.
                Assert.Equal("150", bar.BZstring);
                Assert.Equal("A12", bar.NumString);
                Assert.True(bar.LEnd is SteelEnd_1);
            }
        }

        /// <summary>
        /// An editor service that puts fixed text into the dropped-down control, so EditValue reads
        /// it as if typed.
        /// </summary>
        sealed class TypeIn : IServiceProvider, IWindowsFormsEditorService
        {
            readonly string text;
            public TypeIn(string t) { text = t; }
            public object GetService(Type t) { return t == typeof(IWindowsFormsEditorService) ? this : null; }
            public void DropDownControl(Control c) { c.Text = text; }
            public void CloseDropDown() { }
            /// <summary>
            /// Any dialog counts as cancelled.
            /// </summary>
            public DialogResult ShowDialog(Form f) { return DialogResult.Cancel; }
        }

        [Fact]
        public void JJBEditor_KeepsTheOldTextWhenSL_2JB_2ZJ_JJCannotReadTheTyped()
        {
            var ed = new SL_JJB_Editor();
            // Text the spec class cannot read leaves the old value: C16@150 and 1216 both give
            // back Φ16/150.
            Assert.Equal("Φ16/150", ed.EditValue(null, new TypeIn("C16@150"), "Φ16/150"));
            Assert.Equal("Φ16/150", ed.EditValue(null, new TypeIn("1216"), "Φ16/150"));
            // The one form its pattern takes: digits, a space, at least three digits.
            Assert.Equal("12 316", ed.EditValue(null, new TypeIn("12 316"), "Φ16/150"));
        }
    }
}
