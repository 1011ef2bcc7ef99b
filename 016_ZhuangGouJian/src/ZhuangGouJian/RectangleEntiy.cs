/*
 * Models a rectangular pile cap as an entity that can be drawn, edited and saved. Its size, cover,
 * hook and two bar sets are grid properties, drawn as an outline with staggered bars, dimensions
 * and a text block, and written out as bar schedule rows. Draw moves to Origin, then runs the
 * outline-and-bars, dimension and text routines, each tagging editable text with an index through
 * EditText. ReceiveInput maps those indices back to properties, so the numbers passed to EditText
 * and the switch cases must stay in step. EdgeOffset, CountBars and BarLength feed both drawing
 * and WriteBook, so the drawn bars and the scheduled counts come from the same arithmetic.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Snow;
using System.Text.RegularExpressions;
using Grand;
using System.ComponentModel;

// 矩形承台

namespace ZhuangGouJian
{
    /// <summary>
    /// Rectangular pile cap with bars in X and Y. XLen and YLen are stored in XRebar.OffsetDist and
    /// YRebar.OffsetDist, and Level serves as the bar spacing.
    /// </summary>
    public class RectangleEntiy : Snow.Entity
    {
        /// <summary>
        /// Position of the outline's (0,0) corner; Draw translates by it, so all other geometry is
        /// built in local coordinates.
        /// </summary>
        internal Point2d Origin = new Point2d();
        private string mingZi = "1号矩形承台";
        private int shuGarvoria = 1; // 数量
        /// <summary>
        /// The X set's spacing decides how many bars run along X, counted across YLen; the Y set
        /// works the other way round.
        /// </summary>
        internal ZGJClass XRebar = new ZGJClass(200, "HRB400 D18 @ 200", 3000);
        internal ZGJClass YRebar = new ZGJClass(200, "HRB400 D18 @ 200", 3000);
        /// <summary>
        /// Empty means an automatic hook; the Hook getter then shows "自动", the string BarLength and
        /// WriteBook compare against.
        /// </summary>
        private string wan = "";//自动
        private int baoHuCeng = 50; // 保护层
        /// <summary>
        /// True selects 缩筋, which shortens interior bars on sides of 2500 or more; false selects
        /// PNG.
        /// </summary>
        private bool suoJinOrPng = true; // 缩筋
        public RectangleEntiy()
        {
            Layer = "RectangleCap";
        }
        [Category("矩形承台"), DisplayName("构件名")]
        public string Name
        {
            get { return mingZi; }
            set { mingZi = value; }
        }
        [Category("矩形承台"), DisplayName("构件数量"), Snow.EntityAttribute(Matching = true)]
        public int ComponentCount
        {
            get { return shuGarvoria; }
            set { shuGarvoria = value; }
        }
        /// <summary>
        /// X向 钢筋
        /// </summary>
        [Category("矩形承台"), DisplayName("X向钢筋"), Snow.EntityAttribute(Matching = true)]
        public string XGangJin
        {
            get { return XRebar.ToString(); }
            set
            {
                // Parsing is left to AssignFrom, so the grid shows whatever ToString gives back
                // rather than the raw text typed.
                XRebar.AssignFrom(value);
            }
        }
        /// <summary>
        /// Y向 钢筋
        /// </summary>
        [Category("矩形承台"), DisplayName("Y向钢筋"), Snow.EntityAttribute(Matching = true)]
        public string YGangJin
        {
            get { return YRebar.ToString(); }
            set
            {
                YRebar.AssignFrom(value);
            }
        }
        [Category("矩形承台"), DisplayName("弯钩"), Snow.EntityAttribute(Matching = true)]
        public string Hook
        {
            get { return string.IsNullOrEmpty(wan) ? "自动" : wan; }
            set
            {
                value = value.Trim();
                // Blank input resets the hook to automatic.
                if (string.IsNullOrEmpty(value)) { wan = ""; return; }
                // Only the digit groups are kept: "10d" stores "10". Text without digits leaves
                // the stored hook unchanged.
                Regex reg = new Regex(@"(?<nums>\d+)(\s*[dDφ])*(?<jas>\d+)?");
                if (reg.IsMatch(value))
                {
                    Match m = reg.Match(value);
                    wan = m.Groups["nums"].Value + m.Groups["jas"].Value + m.Groups["step"].Value;
                    // A bare zero such as "0d" counts as automatic rather than a zero-length hook.
                    if (string.IsNullOrEmpty(m.Groups["jas"].Value) && int.Parse(wan) == 0) wan = "";
                }
            }
        }
        [Category("矩形承台"), DisplayName("X向长度"), Snow.EntityAttribute(Matching = true)]
        public int XLen
        {
            get { return XRebar.OffsetDist; }
            set
            {
                // Sizes below 200 are raised to 200, so 150 becomes 200; there is no upper limit.
                if (value < 200) value = 200;
                XRebar.OffsetDist = value;
            }
        }
        [Category("矩形承台"), DisplayName("Y向长度"), Snow.EntityAttribute(Matching = true)]
        public int YLen
        {
            get { return YRebar.OffsetDist; }
            set
            {
                if (value < 200) value = 200;
                YRebar.OffsetDist = value;
            }
        }
        [Category("矩形承台"), DisplayName("保护层"), Snow.EntityAttribute(Matching = true)]
        public int Cover
        {
            get { return baoHuCeng; }
            set { baoHuCeng = value; }
        }
        [Category("矩形承台"), DisplayName("缩减"), Snow.EntityAttribute(Matching = true)]
        [TypeConverter(typeof(SuoJianConverter))]
        public string SuoJian
        {
            get
            {
                if (suoJinOrPng)
                {
                    return "缩筋";
                }
                else
                    return "PNG";
            }
            set
            {
                // Latin input is matched case-insensitively; "0" and "true" select 缩筋, "1" and
                // "false" select PNG, and any other text keeps the current mode.
                value = value.ToLower();
                if (value == "缩筋" ||
                    value == "suo" ||
                    value == "suojin" ||
                    value == "缩" ||
                    value == "s" ||
                    value == "0" ||
                    value == "true" ||
                    value == "t")
                    suoJinOrPng = true;
                else if (value == "png" ||
                    value == "p" ||
                    value == "pn" ||
                    value == "1" ||
                    value == "false" ||
                    value == "f")
                    suoJinOrPng = false;
            }
        }
        public override void Draw(Snow.Geometry g)
        {
            // Every child routine draws relative to Origin; PopMatrix must follow so later
            // entities are not shifted.
            g.PushMatrix();
            g.Translated(Origin.To3d());
            HDIM(g);
            HHdm(g);
            EDTD(g);
            g.PopMatrix();
        }
        private void HHdm(Geometry g)
        {
            // The X dimension runs along the top edge from (0,YLen) with offset 200. The Y
            // dimension runs up the right edge from (XLen,0) with offset -200. Tags 0 and 1 let
            // edited dimension text resize the cap.
            Point2d pts = new Point2d(0, YLen);
            Vector2d v = new Vector2d(XLen, 0);
            g.EditText(new int[] { 0 });
            g.DrawAlignedDim(ref pts, ref v, "X=" + XLen, null, 200);
            pts = new Point2d(XLen, 0);
            v = new Vector2d(0, YLen);
            g.EditText(new int[] { 1 });
            g.DrawAlignedDim(ref pts, ref v, "Y=" + YLen, null, -200);
        }
        private void HDIM(Geometry g)
        {
            // Closed outline of the cap in local coordinates.
            g.DrawPolyline(new Point2d[] { new Point2d(), new Point2d(XLen, 0), new Point2d(XLen, YLen), new Point2d(0, YLen)
            }, 1, true);
            g.SetColor(Color.Magenta);

            // Both bar sets are inset from the outline edges by these offsets, not by Cover.
            int jiao1 = EdgeOffset(true);
            int jiao2 = EdgeOffset(false);
            int lenx = BarLength(true);
            int leny = BarLength(false);
            {
                // Example: YLen 3000, spacing 200, edge offset 75 gives CountBars(2850, 200) = 15
                // bars at y = 75, 275, … 2675, then 2925.
                int num = CountBars(YLen - jiao2 * 2, XRebar.Level);
                for (int i = 0; i < num; i++)
                {
                    // The last bar is pinned to YLen minus the offset, so the final gap can differ
                    // from the spacing (250 in the example).
                    int y = i == num - 1 ? YLen - jiao2 : (i * XRebar.Level + jiao2);
                    // End bars always span Cover to XLen-Cover. Interior bars alternate: even ones
                    // start at the left cover, odd ones at the right, each lenx long, giving a
                    // staggered pattern when lenx is shortened.
                    if (i == 0 || i == num - 1)
                    {
                        g.DrawPolyline(new Point2d[] { new Point2d(Cover, y), new Point2d(XLen - Cover, y) }, 10, false);
                    }
                    else
                    {
                        if (i % 2 == 0)
                        {
                            g.DrawPolyline(new Point2d[] { new Point2d(Cover, y), new Point2d(lenx + Cover, y) }, 10, false);
                        }
                        else
                        {
                            g.DrawPolyline(new Point2d[] { new Point2d(XLen - Cover, y), new Point2d(XLen - Cover - lenx, y) }, 10, false);
                        }
                    }
                }
            }
            {
                // Same scheme for Y bars, spread across XLen and anchored alternately at the
                // bottom and top cover.
                int num = CountBars(XLen - jiao1 * 2, YRebar.Level);
                for (int i = 0; i < num; i++)
                {
                    int x = i == num - 1 ? XLen - jiao1 : (i * YRebar.Level + jiao1);
                    if (i == 0 || i == num - 1)
                    {
                        g.DrawPolyline(new Point2d[] { new Point2d(x, Cover), new Point2d(x, YLen - Cover) }, 10, false);
                    }
                    else
                    {
                        if (i % 2 == 0)
                        {
                            g.DrawPolyline(new Point2d[] { new Point2d(x, Cover), new Point2d(x, leny + Cover) }, 10, false);
                        }
                        else
                        {
                            g.DrawPolyline(new Point2d[] { new Point2d(x, YLen - Cover), new Point2d(x, YLen - Cover - leny) }, 10, false);
                        }
                    }
                }
            }

            // Restores the entity colour after the magenta bars so the dimensions and text use it.
            g.SetColor(base.Color);
        }
        private void EDTD(Geometry g)
        {
            // The text block starts under the middle of the cap at y = -150; each later line sits
            // 200 lower.
            Point3d des1 = new Point3d(XLen * 0.5, -150, 0);
            g.EditText(new int[] { 2 });
            g.DrawString(Name, des1, 200, 0, 0.7, 5);
            des1 -= Vector3d.YAxis * 200;
            // The label is placed left of the anchor by the width of the X bar text plus 10.
            g.DrawString("X_JG.ygj", des1 - Vector3d.XAxis * (Geometry.GetStringWidth(XRebar.ToString(), 150, 0.7) + 10), 150, 0.0, 0.7, 6);
            g.EditText(new int[] { 3 });
            // Tags 3 and 4 route edits of the two bar texts to XGangJin and YGangJin.
            g.DrawString(XRebar.FormatCode(), des1, 150, 0.0, 0.7, 6);
            g.DrawString("@", des1, 150, 0, 0.7, 4);
            g.EditText(new int[] { 4 });
            g.DrawString(YRebar.FormatCode(), des1 + Vector3d.XAxis * (Geometry.GetStringWidth("X_JG.ygj", 150, 0.7) + 10), 150, 0.0, 0.7, 4);
            des1 -= Vector3d.YAxis * 200;
            g.DrawString("BHC", des1 - Vector3d.XAxis * (Geometry.GetStringWidth("" + Cover, 150, 0.7) + 10), 150, 0, 0.7, 6);
            g.EditText(new int[] { 5 });
            // Tag 5 routes an edited cover value back to Cover.
            g.DrawString("" + Cover, des1, 150, 0, 0.7, 6);
            g.DrawString("mm", des1, 150, 0, 0.7, 4);
            g.EditText(new int[] { 7 });
            // The count sits 310 to the right of the cover line; tag 7 routes edits to
            // ComponentCount.
            g.DrawString("" + ComponentCount, des1 + Vector3d.XAxis * 310, 150, 0, 0.7, 4);
        }

        /// <summary>
        /// Gaps are counted by integer division, plus one for the first bar, plus one more when the
        /// remainder is at least half a spacing. Example: a = 2900, jg = 200 gives 14 + 1 = 15, and
        /// remainder 100 ≥ 100 makes 16.
        /// </summary>
        int CountBars(int a, int jg)
        {
            int num = a / jg + 1;
            if (a % jg >= jg / 2) num++;
            return num;
        }
        /// <summary>
        /// Half the spacing, capped at 75; true uses the X set's spacing. Spacing 120 gives 60,
        /// spacing 200 gives 75.
        /// </summary>
        int EdgeOffset(bool XorY)
        {
            int jg = YRebar.Level;
            if (XorY) jg = XRebar.Level;
            return Math.Min(jg / 2, 75);
        }
        /// <summary>
        /// With an automatic hook, 缩筋 mode and a side of 2500 or more, the side is cut by a tenth:
        /// 3000 gives 2700. Otherwise cover comes off both ends: 3000 with cover 50 gives 2900.
        /// </summary>
        private int BarLength(bool isX, bool pc = false)
        {
            double e = YLen;
            if (isX) e = XLen;
            if (Hook == "自动" && suoJinOrPng && e >= 2500) e -= e / 10;
            else e -= Cover * 2;
            if (pc) GeometryExtensions.GeometryHelpers.RoundToTenDecimals(e);
            return GeometryExtensions.GeometryHelpers.RoundToOneDecimal(e);
        }
        /// <summary>
        /// Maps the hook length's sign to a code: positive "1 ", negative "2 ", zero "0 ".
        /// </summary>
        string HookCode(int ke)
        {
            string jj = "0 ";
            if (ke > 0) jj = "1 ";
            else if (ke < 0) jj = "2 ";
            return jj;
        }
        /// <summary>
        /// Writes the X group, then the Y group. In each, an optional row of two full-length end
        /// bars comes first, then a row for the remaining bars.
        /// </summary>
        private void WriteBook(BookOutput book)
        {
            book.Name = Name;
            int jiao1 = EdgeOffset(true);
            int jiao2 = EdgeOffset(false);
            int lenx = BarLength(true, true);
            int leny = BarLength(false, true);

            {//X方向
                // Uses the same count and offsets as the drawing, so the schedule matches the
                // picture.
                int num = CountBars(YLen - jiao2 * 2, XRebar.Level);
                // The hook text is evaluated through Exp.Eval with the bar's jbzj.ZJ, and the
                // result is rounded to a whole length.
                int wan = GeometryExtensions.GeometryHelpers.RoundToTenDecimals(Exp.Eval(Hook, false, "len", XRebar.jbzj.ZJ));//弯钩数值
                string wan弯钩jj = HookCode(wan);
                // Same condition as BarLength. The two end bars are drawn full length, so they get
                // their own row at XLen minus twice the cover. Subtracting 2 leaves the rest: 15
                // bars become 2 plus 13.
                if (Hook == "自动" && suoJinOrPng && XLen >= 2500)
                {
                    book.Start();
                    book.SLJBZJ = new SL_JB_ZJ(2, XRebar.jbzj.JB, XRebar.jbzj.ZJ);
                    book.JSL = ComponentCount;
                    book.BeiZhu = "(单肢)";
                    book.AddBH(wan弯钩jj);
                    // The hook length is added at both ends, as an absolute value and only when
                    // nonzero; its sign travels in the code from HookCode.
                    if (wan != 0) book.AddLength(Math.Abs(wan));
                    book.AddLength(XLen - Cover * 2);
                    if (wan != 0) book.AddLength(Math.Abs(wan));
                    book.End();
                    num -= 2;
                }
                book.Start();
                book.SLJBZJ = new SL_JB_ZJ(num, XRebar.jbzj.JB, XRebar.jbzj.ZJ);
                book.JSL = ComponentCount;
                book.BeiZhu = " X_JG.itv@" + XRebar.Level.ToString();

                book.AddBH(wan弯钩jj);
                if (wan != 0) book.AddLength(Math.Abs(wan));
                // Remaining bars use the possibly shortened length from BarLength.
                book.AddLength(lenx);
                if (wan != 0) book.AddLength(Math.Abs(wan));
                book.End();
            }
            {//Y方向
                int num = CountBars(XLen - jiao1 * 2, YRebar.Level);
                int wan = GeometryExtensions.GeometryHelpers.RoundToTenDecimals(Exp.Eval(Hook, false, "len", YRebar.jbzj.ZJ));
                string wan弯钩jj = HookCode(wan);
                if (Hook == "自动" && suoJinOrPng && YLen >= 2500)
                {
                    book.Start();
                    book.SLJBZJ = new SL_JB_ZJ(2, YRebar.jbzj.JB, YRebar.jbzj.ZJ);
                    book.JSL = ComponentCount;
                    book.BeiZhu = "Y_JG.ygj(单肢)";
                    book.AddBH(wan弯钩jj);
                    if (wan != 0) book.AddLength(Math.Abs(wan));
                    book.AddLength(YLen - Cover * 2);
                    if (wan != 0) book.AddLength(Math.Abs(wan));
                    book.End();
                    num -= 2;
                }
                book.Start();
                book.SLJBZJ = new SL_JB_ZJ(num, YRebar.jbzj.JB, YRebar.jbzj.ZJ);
                book.JSL = ComponentCount;
                book.BeiZhu = "Y_JG.itv@" + YRebar.Level.ToString();
                book.AddBH(wan弯钩jj);
                if (wan != 0) book.AddLength(Math.Abs(wan));
                book.AddLength(leny);
                if (wan != 0) book.AddLength(Math.Abs(wan));
                book.End();
            }
        }
        /// <summary>
        /// Each list element is cast directly, so all must be RectangleEntiy; rows are appended in
        /// list order.
        /// </summary>
        public static void OutBook(Editor t, BookOutput book, List<object> es)
        {
            for (int i = 0; i < es.Count; i++)
            {
                ((RectangleEntiy)es[i]).WriteBook(book);
            }
        }
        public override bool ReceiveInput(string txt, object data)
        {
            // The first element of data is the tag set by EditText in the drawing routines.
            int type = ((int[])data)[0];
            var ns = Grand.Text.ToIntS(txt);
            // Numeric cases take the first integer in the text and ignore text with none; text
            // cases go through the property setters, so their clamping and parsing still apply.
            bool hasnum = ns != null && ns.Count > 0;
            switch (type)
            {
                case 0:
                    if (hasnum) XLen = ns[0];
                    break;
                case 1:
                    if (hasnum) YLen = ns[0];
                    break;
                case 2:
                    Name = txt;
                    break;
                case 3:
                    XGangJin = txt;
                    break;
                case 4:
                    YGangJin = txt;
                    break;
                case 5:
                    if (hasnum) Cover = ns[0];
                    break;
                case 6:
                    Hook = txt;
                    break;
                case 7:
                    if (hasnum) ComponentCount = ns[0];
                    break;
                case 8:
                    SuoJian = txt;
                    break;
            }
            return true;
        }
        /// <summary>
        /// Only the insertion point is moved; lengths, spacings and cover are left as they are.
        /// </summary>
        public override void Transform(Matrax3d m)
        {
            Origin = Origin.Transform(m);
        }
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // Version byte; ReadFiele reads the fields back in this exact order.
            f.WriteByte(2);
            f.WriteText(Name, DrawingDefaults.DrawingSettings.TextEncoding);
            f.WriteInt32(ComponentCount);
            f.WriteObject(XRebar);
            f.WriteObject(YRebar);
            f.WriteInt32(Cover);
            f.WriteBool(suoJinOrPng);
            // The hook is written through its getter, so automatic is stored as "自动". Reading it
            // back finds no digits and leaves a new entity's hook automatic.
            f.WriteText(Hook, DrawingDefaults.DrawingSettings.TextEncoding);
            f.WritePoint2d(Origin);
        }
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            // The name is read only for version 1 or above and the count only for 2 or above;
            // otherwise the defaults stay.
            int v = f.ReadByte();
            if (v > 0) Name = f.ReadText(DrawingDefaults.DrawingSettings.TextEncoding);
            if (v > 1) ComponentCount = f.ReadInt32();
            XRebar = f.ReadObject<ZGJClass>();
            YRebar = f.ReadObject<ZGJClass>();
            Cover = f.ReadInt32();
            suoJinOrPng = f.ReadBool();
            Hook = f.ReadText(DrawingDefaults.DrawingSettings.TextEncoding);
            Origin = f.ReadPoint2d();
        }
    }
    public class RectangleEntiyJig : Snow.DrawJig
    {
        internal RectangleEntiy CapEntity = null;
        internal RectangleEntiyJig(RectangleEntiy general = null)
        {
            // Each jig previews a freshly constructed cap with default size and bars.
            CapEntity = new RectangleEntiy();
        }
        public override void WorldDraw(Point3d pt, Snow.Geometry g)
        {
            // Every redraw moves the preview's origin to the cursor before drawing it.
            CapEntity.Origin = pt.To2d();
            CapEntity.Draw(g);
        }
    }
    public class SuoJianConverter : StringConverter
    {
        /// <summary>
        /// These match the strings the SuoJian getter returns, so picking one passes through the
        /// setter unchanged.
        /// </summary>
        public static string[] StandardValues = { "缩筋", "PNG" };
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            //列表也可编辑
            return true;
        }
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            TypeConverter.StandardValuesCollection collection = new TypeConverter.StandardValuesCollection(StandardValues);
            return collection;
        }
    }
}
