/*
 * A WinForms panel keeps a set of excavation settings and runs drawing commands in the editor. The
 * constructor loads each setting from ConfigKeeper into a text box, and each box's Validated
 * handler writes the value back. Each button looks up a SnowDraw command by name and hands it a
 * callback that receives the Editor. The callbacks draw frustum or polygon-frame solids, merge
 * them into a TestEntityNew, add rectangle or polygon clips to it, set a direction vector, or lay
 * out bars that GroupRebars merges into steel-line entities. Most edits are wrapped in
 * StartRecord/EndRecord so that each becomes an undo step.
 */
using Grand;
using Snow;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System;

namespace JiChu.基坑
{
    [SnowAttribute(ControlName = "基坑计算")]
    public partial class UserControl1 : UserControl
    {
        #region Fields
        public static TextBox textBox;

        /// <summary>
        /// Assigned this panel's window handle as the constructor's last step, after every setting
        /// has been loaded.
        /// </summary>
        public static IntPtr mIntPtr;
        #endregion

        #region Constructors

        /// <summary>
        /// The constructor has to run after InitializeComponent, because the text boxes are created
        /// there and the designer's placeholder texts are then overwritten. On first use the
        /// defaults shown here appear (1500, 400 and so on); after that, the last values the
        /// Validated handlers saved appear.
        /// </summary>
        public UserControl1()
        {
            InitializeComponent();

            // Numeric settings are stored as int and shown through ToString. Text settings such as
            // JK_CCJ, JK_WJ and JK_NJ are stored and shown as strings.
            txtHd.Text = ConfigKeeper.GetValue("JK_HD", 1500).ToString();
            txtCcd.Text = ConfigKeeper.GetValue("JK_CCD", 400).ToString();
            txtCcj.Text = ConfigKeeper.GetValue("JK_CCJ", "15_5");
            txtBhd.Text = ConfigKeeper.GetValue("JK_BHD", 50).ToString();
            txtBc.Text = ConfigKeeper.GetValue("JK_BC", 200).ToString();
            txtGj.Text = ConfigKeeper.GetValue("JK_GJ", 500).ToString();
            txtWj.Text = ConfigKeeper.GetValue("JK_WJ", "12_5");
            txtPz.Text = ConfigKeeper.GetValue("JK_PZ", 50).ToString();
            txtNj.Text = ConfigKeeper.GetValue("JK_NJ", "12_5");
            // Bar specs pass through JB_2ZJ_2JJ: the string default is converted to that type, and
            // ToString turns the stored value back into text for the box.
            txtXJin.Text = ConfigKeeper.GetValue("JK_XJ", (JB_2ZJ_2JJ)"JB_DEFAULT").ToString();
            txtYJin.Text = ConfigKeeper.GetValue("JK_YJ", (JB_2ZJ_2JJ)"JB_DEFAULT").ToString();
            txtPzg.Text = ConfigKeeper.GetValue("JK_PZG", 200).ToString();

            // Both statics point at the most recently constructed panel. Reading Handle forces the
            // window handle to be created now.
            textBox = txtGj;
            mIntPtr = this.Handle;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Every button handler follows the same pattern. It looks up a command by name through
        /// SnowAttribute.Command and returns if the result is null. Otherwise it passes the
        /// matching callback to Command, which calls it with an Editor.
        /// </summary>
        void BtnFrustum_Click(object sender, EventArgs e)//画锥形
        {
            // A null result means no command came back for that name, and the click does nothing.
            SnowDraw tr = (SnowDraw)SnowAttribute.Command("X锥体墩", null);
            if (tr == null) return;
            tr.Command(DrawFrustum, true);
        }

        /// <summary>
        /// Two points are picked, the second with a rubber-band LineJig anchored at the first. A
        /// Frustum is then built between them. Cancelling either prompt ends the method without
        /// adding anything.
        /// </summary>
        void DrawFrustum(Editor ed)
        {
            var tr = ed.GetPoint("ZXDZ");
            if (tr.Status != PromptStatus.OK) return;
            var pr = ed.GetPoint("MDDB", new LineJig(tr.Value.To2d()));
            if (pr.Status != PromptStatus.OK) return;
            // md and cc come from the saved settings, not the text boxes, so they reflect the last
            // validated edit.
            var md = ConfigKeeper.GetValue("JK_HD", 1500);   var cc = ConfigKeeper.GetValue("JK_CCD", 400);  var ld = 0;  var cd = "15_5";
            // JK_CCJ sets ld in one of two ways. If the pattern matches, the named group X3 is
            // parsed as an integer r and used below. Otherwise the whole text is read as a number
            // through Grand.Text.Val.
            var cd1 = ConfigKeeper.GetValue("JK_CCJ", cd);
            var reg = new Regex("R空格0或多个Letter2X");
            if (reg.IsMatch(cd1))
            {
                var r = int.Parse(reg.Match(cd1).Groups["X3"].ToString());
                // Below md the fixed value 45 is used, which also keeps the square root's argument
                // non-negative. Otherwise the value is the leg of a right triangle with hypotenuse
                // r and side md; r = 2500 and md = 1500 give sqrt(6250000 - 2250000) = 2000.
                if (r < md) ld = 45;
                else ld = (int)Math.Sqrt(Math.Pow(r, 2) - Math.Pow(md, 2));
            }
            else ld = (int)Grand.Text.Val(cd1);
            // mp is always 0 here and is passed as the Frustum's last constructor argument.
            var mp = 0;

            // Both picked points are flattened to 2D. The frustum spans them, using cc, md and ld
            // as computed above.
            var fr = new Frustum(tr.Value.To2d(), pr.Value.To2d(), cc, md, ld, mp);
            // The bar specs are read from the text boxes when drawing, not from the saved
            // settings.
            fr.mXJin = (JB_2ZJ_JJ)txtXJin.Text;
            fr.mYJin = (JB_2ZJ_JJ)txtYJin.Text;
            // StartRecord and EndRecord bracket the AddEntity so the new frustum forms one
            // undoable step.
            ed.StartRecord();
            ed.AddEntity(fr, true);
            ed.EndRecord();
        }

        void BtnCombine_Click(object sender, EventArgs e)//画空心棚
        {
            SnowDraw tr = (SnowDraw)SnowAttribute.Command("X空心棚", null);
            if (tr == null) return;
            tr.Command(CombineSolids, true);
        }

        /// <summary>
        /// Each selected Frustum becomes a SolidKen, and each PolygonFrame becomes a SolidPolygon
        /// through an explicit conversion. The rotation, direction vector and bar specs of each
        /// source are copied across. The list, in selection order, then builds one TestEntityNew
        /// that replaces the sources.
        /// </summary>
        void CombineSolids(Editor ed)
        {
            var tr = ed.SelectEntityS("Q选择atl③Q", it => it is Frustum || it is PolygonFrame);
            if (tr.Status != PromptStatus.OK) return;

            List<SolidData> lts = new List<SolidData>();
            foreach (var item in tr.Value)
            {
                if (item is Frustum fr)
                {
                    // The frustum's 2D point is lifted to 3D with mLevel as Z, so the solid starts
                    // at the frustum's level.
                    var pt1 = new Point3d(fr.mPoint.X, fr.mPoint.Y, fr.mLevel);
                    var es = new SolidKen(pt1, fr.xWidth, fr.yWidth, fr.mLd, fr.mRd, fr.mBd, fr.mTd);
                    es.mPointRo = fr.mPointRotate;
                    es.mAngRo = fr.mAngRotate;                          //设置 物体 的 角度 。
                    es.vJ = fr.vJin;
                    es.mXJin = fr.mXJin;
                    es.mYJin = fr.mYJin;
                    lts.Add(es);
                }
                else if (item is PolygonFrame wll)
                {
                    var wl = wll;
                    // The explicit conversion builds the SolidPolygon. Rotation, direction and bar
                    // fields are set from the frame on the following lines.
                    var ww = (SolidPolygon)wl;
                    ww.mPointRo = wll.mPointRotate;
                    ww.mAngRo = wll.mAngRotate;                          //设置 物体 的 角度 。
                    ww.vJ = wll.vJin;
                    ww.mXJin = wll.mXJin;
                    ww.mYJin = wll.mYJin;
                    lts.Add(ww);
                }
            }
            // Only the first entry's Opr is set here; the others keep whatever their construction
            // gave them.
            lts[0].Opr = 0;

            TestEntityNew kk = null;
            // A single solid uses the TestEntityNew_One variant.
            if (lts.Count == 1) kk = new TestEntityNew_One(lts);
            else kk = new TestEntityNew(lts);
            // Faces are computed once and cached in mFaces. AddClipRect and AddClipPolygon
            // recompute them after adding clip data to the solid.
            kk.mFaces = kk.GetFaces();
            // The fixed name set here is copied later by LayoutRebar onto each steel line's
            // NumString.
            kk.mName = "空心棚";

            ed.StartRecord();
            // The sources are removed inside the same record as the new solid, so one undo brings
            // them back.
            ed.Remove(tr.Value);
            ed.AddEntity(kk, true);
            ed.EndRecord();
        }

        void BtnClipRect_Click(object sender, EventArgs e)//添加 剪裁 信息 的 按钮 被 单击 后 。
        {
            SnowDraw tr = (SnowDraw)SnowAttribute.Command("添加空心棚剪裁块", null);
            if (tr == null) return;
            tr.Command(AddClipRect, true);
        }

        /// <summary>
        /// Two corner picks define a rectangle. Every TestEntityNew in the drawing is collected,
        /// and one whose bound meets the rectangle receives a SolidClip. If no solid meets it,
        /// nothing is recorded.
        /// </summary>
        void AddClipRect(Editor ed)//添加 剪裁 信息 的 按钮 被 单击 后 。
        {
            var tr = ed.GetPoint("X指定第一个角点");
            if (tr.Status != PromptStatus.OK) return;

            var pr = ed.GetPoint("指定另一个角点", new LineJig(tr.Value.To2d()));
            if (pr.Status != PromptStatus.OK) return;

            System.Collections.Generic.List<TestEntityNew> frs = new System.Collections.Generic.List<TestEntityNew>();

            // A second command object is looked up only to walk the drawing's entities with
            // ForEach. The local function bm keeps the TestEntityNew ones.
            var t1 = (SnowDraw)SnowAttribute.Command("X已知ATL③", null);
            t1.ForEach(bm);
            void bm(Entity p)
            {
                if (p is TestEntityNew) frs.Add(p as TestEntityNew);
            }

            var bd = new Bound2d(tr.Value.To2d(), pr.Value.To2d());

            TestEntityNew frst = null;

            foreach (var item in frs)
            {
                var pt1 = item.GetBound();

                // Every intersecting solid overwrites frst, so the last one in ForEach order
                // receives the clip, not the first.
                if (bd.Intersect(pt1)) frst = item;
            }
            if (frst == null) return;

            // The corners run X1Y1, X2Y1, X2Y2, X1Y2, which walks the rectangle's edges in order
            // so the outline does not cross itself.
            var ds = new Point2d[] { new Point2d(bd.X1, bd.Y1), new Point2d(bd.X2, bd.Y1), new Point2d(bd.X2, bd.Y2), new Point2d(bd.X1, bd.Y2) };
            var ns = frst.GetMinMax();
            // The clip takes its vertical extent from the solid's GetMinMax pair so it spans the
            // solid's full range.
            SolidClip bs = new SolidClip(ds, ns[0], ns[1]);

            // The clip copies the solid's rotation point and angle so it sits in the same frame as
            // the solid.
            bs.mPointRotate = frst.mPointRotate;
            bs.mAngRotate = frst.mAngRotate;

            ed.StartRecord();
            // RevokeModify is recorded before AddData so undo restores the solid as it was before
            // the clip.
            ed.AddRecord(new RevokeModify(frst));
            frst.AddData(bs);

            // Faces are cached in mFaces and must be rebuilt after every change to the solid's
            // data.
            frst.mFaces = frst.GetFaces();
            ed.EndRecord();
        }

        void BtnClipPolygon_Click(object sender, EventArgs e)
        {
            SnowDraw tr = (SnowDraw)SnowAttribute.Command("添加空心棚剪裁多边形", null);
            if (tr == null) return;
            tr.Command(AddClipPolygon, true);
        }

        /// <summary>
        /// Works like AddClipRect, but the outline comes from a series of picks instead of two
        /// corners. It needs at least three picked points; with fewer, the method returns before
        /// anything is changed.
        /// </summary>
        void AddClipPolygon(Editor ed)
        {
            var tr = ed.GetPoint("X指定第一个点");
            if (tr.Status != PromptStatus.OK) return;
            var pj = new PointJig(tr.Value.To2d());
            // Trace: picks P1, P2 and P3 give [P1,P1], then [P1,P2,P2] after Add(P2), then
            // [P1,P2,P3,P3] after Add(P3). The count is 4, and removing the last entry leaves
            // [P1,P2,P3]. The first non-OK prompt status ends the loop.
            while (true)
            {
                tr = ed.GetPoint("X指定一下个点", pj);
                if (tr.Status != PromptStatus.OK) break;
                pj.Add(tr.Value.To2d());
            }

            // The jig always ends with a rubber-band copy of the last pick. A count above 3 means
            // at least three picked points, and removing the trailing copy leaves exactly the
            // picked points.
            if (pj.mPts.Count > 3)
                pj.mPts.RemoveAt(pj.mPts.Count - 1);
            else
                return;

            // Point order is reversed when the signed area is negative, so the clip polygon always
            // has non-negative Area().
            if (new Polygon(pj.mPts).Area() < 0)
            {
                // Builds a reversed copy: [A,B,C] becomes [C,B,A], which flips the sign of the
                // signed area.
                var dds = new List<Point2d>();
                for (int i = pj.mPts.Count - 1; i >= 0; i--)
                {
                    dds.Add(pj.mPts[i]);
                }
                pj.mPts = dds;
            }

            var frs = new List<TestEntityNew>();

            var t1 = (SnowDraw)SnowAttribute.Command("X已知ATL③", null);
            t1.ForEach(bn);
            void bn(Entity p)
            {
                if (p is TestEntityNew) frs.Add(p as TestEntityNew);
            }

            // The outline's bounding box is tested against each solid's bound, not the polygon
            // itself. A solid that meets only the box can therefore be chosen.
            var bd = new Bound2d(pj.mPts);

            TestEntityNew frst = null;

            foreach (var item in frs)
            {
                var pt1 = item.GetBound();

                // As in AddClipRect, each intersecting solid overwrites frst, so the last one
                // enumerated receives the clip.
                if (bd.Intersect(pt1)) frst = item;
            }
            if (frst == null) return;

            var ns = frst.GetMinMax();
            // The picked outline supplies the clip's shape, and the solid's GetMinMax pair
            // supplies its vertical extent.
            SolidClip bs = new SolidClip(pj.mPts, ns[0], ns[1]);

            bs.mPointRotate = frst.mPointRotate;
            bs.mAngRotate = frst.mAngRotate;

            ed.StartRecord();
            // The undo snapshot is taken before AddData, in the same order as AddClipRect, so undo
            // restores the unclipped solid.
            ed.AddRecord(new RevokeModify(frst));
            frst.AddData(bs);

            frst.mFaces = frst.GetFaces();
            ed.EndRecord();
        }

        void BtnRebar_Click(object sender, EventArgs e)
        {
            SnowDraw tr = (SnowDraw)SnowAttribute.Command("X添加空心棚剪裁线", null);
            if (tr == null) return;
            tr.Command(LayoutRebar, true);
        }

        /// <summary>
        /// Settings are written into each selected TestEntityNew before BuZhiGangJinB fills two
        /// lists of bar lines. GroupRebars merges each list into groups, and each group becomes one
        /// steel-line entity. Most values come from ConfigKeeper. QiBuJu comes from the txtPzg text
        /// and the projection flag from the checkbox.
        /// </summary>
        void LayoutRebar(Editor ed)
        {
            var tr = ed.SelectEntityS("选择ATL③S", it => it is TestEntityNew);
            if (tr.Status != PromptStatus.OK) return;

            // The two specs are read from the keys JK_B斜 and JK_F斜, not the JK_XJ and JK_YJ keys
            // the text boxes save. This method uses only their JJ1 values.
            var jj1 = ConfigKeeper.GetValue("JK_B斜", (JB_2ZJ_2JJ)"JB_DEFAULT");
            var jj2 = ConfigKeeper.GetValue("JK_F斜", (JB_2ZJ_2JJ)"JB_DEFAULT");
            var maoGu1 = ConfigKeeper.GetValue("AA锚杆", "6_156"); var maoGu2 = ConfigKeeper.GetValue("BB锚杆", "6_157");
            // pingZhi is the saved JK_PZG value, while QiBuJu below is parsed from the txtPzg text
            // at run time.
            var pingZhi = ConfigKeeper.GetValue("JK_PZG", 200);
            var lsName = ConfigKeeper.GetValue("JK_S使用线", "6_158");

            var fProjection = chkProjection.Checked;

            foreach (TestEntityNew p in tr.Value)
            {
                // The anchor settings are pushed into each solid before its bars are laid out.
                p.SetMaoGuData(maoGu1, maoGu2);

                var gs1 = new System.Collections.Generic.List<List<GangJinLine>>();
                var gs2 = new System.Collections.Generic.List<List<GangJinLine>>();

                var jj11 = jj1.JJ1;
                var jj22 = jj2.JJ1;
                // Spacings and settings are narrowed to short when they are stored on the solid.
                p.mJJ1 = (short)jj11;
                p.mJJ2 = (short)jj22;
                p.mPingZhi = (short)pingZhi;

                p.mBaoHu = (short)ConfigKeeper.GetValue("C初凝土保护层", 50);
                var zj = (short)ConfigKeeper.GetValue("C砼结构保护层", 50);
                p.BanHou = (short)ConfigKeeper.GetValue("C板厚L", 500);
                // Effective thickness is the slab value minus the cover; 500 - 50 gives 450. The
                // short casts keep only the low 16 bits, so these settings must stay within
                // ±32767.
                p.BanHou = (short)(p.BanHou - zj);
                p.QiBuJu = int.Parse(txtPzg.Text);

                p.fProjection = fProjection;

                // Fills gs1 with lines grouped along the X axis and gs2 with lines grouped along
                // the Y axis.
                p.BuZhiGangJinB(p.mBaoHu, new Vector2d(1, 0), gs1, gs2, jj11, jj22, pingZhi, fProjection);

                var fs = new System.Collections.Generic.List<Entity>();
                {
                    for (int i = 0; i < gs1.Count; i++)
                    {
                        // Empty line lists are skipped because the bar spec and spacings are read
                        // from the first line.
                        if (gs1[i].Count == 0) continue;

                        // gj1, taken from the line list's first line, supplies ZJ1 and ZJ2 as the
                        // alternating spacings for GroupRebars. jj11 gives the join distance.
                        var gj1 = gs1[i][0].mJb;
                        var gss1 = GroupRebars(gs1[i], Vector2d.XAxis
                            , (int)gj1.ZJ1, (int)gj1.ZJ2, jj11);
                        foreach (var item in gss1)
                        {
                            var gss2 = item;
                            // ToSteelLine is called on the group's first bar with the whole group
                            // and spec gj1, so each group yields one entity.
                            var sl1 = gss2[0].ToSteelLine(gss2, gj1);
                            ((Entity)sl1).Layer = "x上下筋";
                            ((Entity)sl1).Color = Color.Red;
                            // NumString takes the solid's name, for example 空心棚 for a solid made
                            // by CombineSolids.
                            sl1.NumString = p.mName;
                            fs.Add(sl1);
                        }
                    }
                }
                {
                    for (int i = 0; i < gs2.Count; i++)
                    {
                        if (gs2[i].Count == 0) continue;

                        // This repeats the X pass along the Y axis, with jj22, layer x左右筋 and
                        // magenta.
                        var gj1 = gs2[i][0].mJb;
                        var gss1 = GroupRebars(gs2[i], Vector2d.YAxis
                            , (int)gj1.ZJ1, (int)gj1.ZJ2, jj22);
                        foreach (var item in gss1)
                        {
                            var gss2 = item;
                            var sl1 = gss2[0].ToSteelLine(gss2, gj1);
                            ((Entity)sl1).Layer = "x左右筋";
                            ((Entity)sl1).Color = Color.Magenta;
                            sl1.NumString = p.mName;
                            fs.Add(sl1);
                        }
                    }
                }

                // One record per selected solid, so each solid's bars undo separately.
                ed.StartRecord();
                ed.AddEntitys(fs);
                ed.EndRecord();
            }
        }


        /// <summary>
        /// Groups bars greedily in input order. Each unused bar seeds a group. A later bar joins
        /// only if EqualGangJin holds against every member and IsInDis holds for at least one
        /// member. Each group is then handed to SuoChiOrNot, and the results are flattened into one
        /// list.
        /// </summary>
        List<List<TongJiGangJin>> GroupRebars(List<GangJinLine> gss2, Vector2d dir, int zj1, int zj2, int jj)
        {
            List<TongJiGangJin> gcl = new List<TongJiGangJin>();
            int i;
            for (i = 0; i < gss2.Count; i++)
            {
                var jj1 = zj1;
                if (zj2 != 0)
                {
                    // With a second spacing set, even-indexed lines use zj1 and odd-indexed lines
                    // use zj2. With zj2 == 0, all lines use zj1.
                    jj1 = i % 2 == 0 ? jj1 : zj2;
                }

                for (int j = 0; j < gss2[i].mGjs.Count; j++)
                {
                    var one = gss2[i].mGjs[j];
                    if (one.mPts == null || one.mPts.Count == 0)
                        continue;
                    // Pieces whose MidLen.MaxLen is under 50 are dropped, as are pieces without
                    // points, so neither can seed or join a group.
                    if (one.MidLen.MaxLen < 50) continue;
                    gcl.Add(new TongJiGangJin(one, jj1));
                }
            }

            // Pass two forms groups in gcl order. Each candidate is compared against every current
            // member, so the work grows with the count of candidates times the group size.
            List<List<TongJiGangJin>> gss3 = new List<List<TongJiGangJin>>();
            for (i = 0; i < gcl.Count; i++)
            {
                var gs4 = new List<TongJiGangJin>();
                // fUse marks a bar as already placed. A group is never empty because its seed is
                // added first, so gss3[i][0] below is always valid.
                if (gcl[i].fUse) continue;
                gs4.Add(gcl[i]);
                gcl[i].fUse = true;
                for (int j = i + 1; j < gcl.Count; j++)
                {
                    if (gcl[j].fUse) continue;

                    bool f1 = true;
                    bool d1 = false;
                    // Trace with jj = 200: A seeds a group. B is equal to A and 500 from it, so B
                    // joins. C is equal to A and B, 700 from A and 550 from B, and joins because B
                    // is within 600.
                    for (int k = 0; k < gs4.Count; k++)
                    {
                        if (!gcl[j].EqualGangJin(gs4[k], dir))
                        {
                            f1 = false;
                            break;
                        }

                        if (!d1)
                        {
                            // The join distance is three times the spacing; for jj = 200 a bar
                            // must lie within 600 of some member. Once d1 is true it stays true,
                            // but the EqualGangJin check still runs against every remaining
                            // member.
                            var dis = 3 * jj;
                            d1 = gcl[j].IsInDis(gs4[k], dis);
                        }
                    }

                    if (f1 && d1)
                    {
                        gs4.Add(gcl[j]);
                        gcl[j].fUse = true;
                    }
                }
                gss3.Add(gs4);
            }

            // Pass three lets each group's first bar decide, through SuoChiOrNot, which lists the
            // group becomes. Those lists are concatenated in group order.
            List<List<TongJiGangJin>> gss4 = new List<List<TongJiGangJin>>();
            for (i = 0; i < gss3.Count; i++)
            {
                gss4.AddRange(gss3[i][0].SuoChiOrNot(gss3[i], dir));
            }
            return gss4;
        }

        /// <summary>
        /// Validated fires after the box loses focus and passes validation, so a setting is saved
        /// when the user leaves the field, not on every keystroke.
        /// </summary>
        void TxtHd_Validated(object sender, EventArgs e)
        {
            // The int cast truncates toward zero, so 1500.9 is saved as 1500.
            ConfigKeeper.SetValue("JK_HD", (int)Grand.Text.Val(txtHd.Text));
        }

        void TxtCcd_Validated(object sender, EventArgs e)
        {
            ConfigKeeper.SetValue("JK_CCD", (int)Grand.Text.Val(txtCcd.Text));
        }

        void TxtCcj_Validated(object sender, EventArgs e)
        {
            // Stored as raw text. DrawFrustum decides later whether the text matches its pattern
            // or is read as a number.
            ConfigKeeper.SetValue("JK_CCJ", txtCcj.Text);
        }

        void TxtPz_Validated(object sender, EventArgs e)
        {
            // Adding 0.1 before truncation keeps a parsed value such as 49.9999 from becoming 49.
            // The handlers for JK_HD and JK_CCD truncate without it.
            ConfigKeeper.SetValue("JK_PZ", (int)(Grand.Text.Val(txtPz.Text) + 0.1));
        }

        void TxtPzg_Validated(object sender, EventArgs e)
        {
            // With the 0.1 offset, 199.95 becomes 200.05 and is saved as 200.
            ConfigKeeper.SetValue("JK_PZG", (int)(Grand.Text.Val(txtPzg.Text) + 0.1));
        }

        void TxtXJin_Validated(object sender, EventArgs e)
        {
            // The text is converted to JB_2ZJ_2JJ before it is saved, the same type the
            // constructor reads back with ToString.
            ConfigKeeper.SetValue("JK_XJ", (JB_2ZJ_2JJ)txtXJin.Text);
        }

        void TxtYJin_Validated(object sender, EventArgs e)
        {
            ConfigKeeper.SetValue("JK_YJ", (JB_2ZJ_2JJ)txtYJin.Text);
        }

        void TxtBhd_Validated(object sender, EventArgs e)
        {
            ConfigKeeper.SetValue("JK_BHD", (int)(Grand.Text.Val(txtBhd.Text) + 0.1));
        }

        void TxtBc_Validated(object sender, EventArgs e)
        {
            ConfigKeeper.SetValue("JK_BC", (int)(Grand.Text.Val(txtBc.Text) + 0.1));
        }

        void TxtGj_Validated(object sender, EventArgs e)
        {
            ConfigKeeper.SetValue("JK_GJ", (int)(Grand.Text.Val(txtGj.Text) + 0.1));
        }

        void TxtWj_Validated(object sender, EventArgs e)
        {
            ConfigKeeper.SetValue("JK_WJ", txtWj.Text);
        }

        void TxtNj_Validated(object sender, EventArgs e)
        {
            ConfigKeeper.SetValue("JK_NJ", txtNj.Text);
        }

        void BtnPolygon_Click(object sender, EventArgs e)
        {
            SnowDraw tr = (SnowDraw)SnowAttribute.Command("字绘制", null);
            if (tr == null) return;
            tr.Command(DrawPolygon, true);
        }

        /// <summary>
        /// The outline is picked as in AddClipPolygon. Unlike that method, drawing continues with
        /// three or fewer points, and the trailing cursor copy is then kept. The frame is built
        /// from the text-box values, not the saved settings.
        /// </summary>
        void DrawPolygon(Editor ed)
        {
            var tr = ed.GetPoint("X指定第一个点");
            if (tr.Status != PromptStatus.OK) return;
            var pj = new PointJig(tr.Value.To2d());
            while (true)
            {
                tr = ed.GetPoint("X指定一下个点", pj);
                if (tr.Status != PromptStatus.OK) break;
                pj.Add(tr.Value.To2d());
            }

            if (pj.mPts.Count > 3)
                pj.mPts.RemoveAt(pj.mPts.Count - 1);

            // txtCcj goes straight through Val here, with no pattern match as in DrawFrustum.
            var open1 = (int)Grand.Text.Val(txtHd.Text);
            var roundC1 = (int)Grand.Text.Val(txtCcj.Text);
            double anch1 = 0;
            // Same right-triangle leg as in DrawFrustum; roundC1 = 2500 and open1 = 1500 give
            // 2000. Below open1 the fixed angle 45 is used, as in DrawFrustum. At 90 or below
            // anch1 stays 0, and 0 selects the PolygonFrame constructor that takes roundC1
            // instead of anch1.
            if (roundC1 > 90 && roundC1 < open1) roundC1 = 45;
            // Example: roundC1 = 1000 with open1 = 1500 is first set to 45, which fails this test.
            // anch1 stays 0, and the frame gets 45 directly.
            if (roundC1 > 90)
                anch1 = Math.Sqrt(Math.Pow(roundC1, 2) - Math.Pow(open1, 2));

            if (new Polygon(pj.mPts).Area() < 0)
            {
                var dds = new List<Point2d>();
                for (int i = pj.mPts.Count - 1; i >= 0; i--)
                {
                    dds.Add(pj.mPts[i]);
                }
                pj.mPts = dds;
            }

            // Example: a first vertex at (0, 100) and a last vertex at (0.5, 99.7) differ by less
            // than 1 on both axes, so the last vertex is removed.
            var l1 = pj.mPts[pj.mPts.Count - 1];
            var f1 = pj.mPts[0];
            // A closing point within 1 unit of the first is dropped so the polygon does not repeat
            // its start vertex.
            if (Math.Abs(l1.X - f1.X) < 1 && Math.Abs(l1.Y - f1.Y) < 1)
                pj.mPts.RemoveAt(pj.mPts.Count - 1);

            PolygonFrame es = null;
            // Only one of the last two arguments carries a value: roundC1 when anch1 is 0, anch1
            // otherwise.
            if (anch1 == 0)
                es = new PolygonFrame(pj.mPts, 0, open1, roundC1, 0);
            else
                es = new PolygonFrame(pj.mPts, 0, open1, 0, anch1);

            // The bar specs are read from the text boxes at draw time, as in DrawFrustum.
            es.mXJin = (JB_2ZJ_JJ)txtXJin.Text;
            es.mYJin = (JB_2ZJ_JJ)txtYJin.Text;

            ed.StartRecord();
            ed.AddEntity(es, true);
            ed.EndRecord();
        }

        void BtnDirection_Click(object sender, EventArgs e)//设置 闭合 矩形 的 方向 。
        {
            SnowDraw tr = (SnowDraw)SnowAttribute.Command("X改变空心棚方向", null);
            if (tr == null) return;
            tr.Command(SetDirection, true);
        }

        /// <summary>
        /// The difference between two picked points, passed through Normal(), is stored as vJin on
        /// the chosen frustum or frame. CombineSolids later copies vJin into the solid's vJ. The
        /// change is made without StartRecord or EndRecord.
        /// </summary>
        void SetDirection(Editor ed)//设置 闭合矩形 的 方向 。
        {
            var tr = ed.SelectEntity("X选择一个空心Q", it => it is Frustum || it is PolygonFrame);
            if (tr.Status != PromptStatus.OK) return;
            var pr = ed.GetPoint("X第一个点");
            if (pr.Status != PromptStatus.OK) return;
            // The second prompt gets the first point as its base point.
            var pr1 = ed.GetPoint("X第二个点", pr.Value);
            if (pr1.Status != PromptStatus.OK) return;
            var dd = (pr1.Value.To2d() - pr.Value.To2d()).Normal();
            if (tr.Value is Frustum)
                (tr.Value as Frustum).vJin = dd;
            else
                (tr.Value as PolygonFrame).vJin = dd;
        }

        void TabShape_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Saved under its own key. LayoutRebar reads chkProjection.Checked directly, and the
        /// constructor does not load this key.
        /// </summary>
        void ChkProjection_Validated(object sender, EventArgs e)
        {
            ConfigKeeper.SetValue("M门洞忽略标记", chkProjection.Checked);
        }

        void BtnPickXJin_Click(object sender, EventArgs e)
        {
            SnowDraw tr = (SnowDraw)SnowAttribute.Command("Y源程序JcA", null);
            if (tr == null) return;
            tr.Command(PickXJin, true);
        }

        /// <summary>
        /// Returns an empty string when the pick is cancelled or no spec can be extracted, and
        /// callers then leave the text box unchanged.
        /// </summary>
        string PickRebarText(Editor ed)
        {
            var tr = ed.SelectEntity("S设计施togg", it => it is IText);
            if (tr.Status != PromptStatus.OK) return "";
            // The picked text is passed through JB.Replace, and Extract then looks for a spec in
            // the result. Concatenating with an empty string gives the spec's text form for the
            // box.
            var str1 = JB.Replace(((IText)tr.Value).Text, true);
            var bt = JB_2ZJ_2JJ.Extract(ref str1, false);
            if (bt.HasValue) return bt.Value + "";
            else return "";
        }

        void PickXJin(Editor ed)
        {
            var str1 = PickRebarText(ed);
            // Setting Text from code does not raise Validated, so a picked spec is saved only
            // after the user later leaves the box.
            if (str1 != "") txtXJin.Text = str1;
        }

        void BtnPickYJin_Click(object sender, EventArgs e)
        {
            SnowDraw tr = (SnowDraw)SnowAttribute.Command("Y右板块切JcA", null);
            if (tr == null) return;
            tr.Command(PickYJin, true);
        }

        void PickYJin(Editor ed)
        {
            var str1 = PickRebarText(ed);
            if (str1 != "") txtYJin.Text = str1;
        }

        /// <summary>
        /// components is disposed only when disposing is true, that is, from an explicit Dispose
        /// rather than a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        void InitializeComponent()
        {
            this.lblHd = new System.Windows.Forms.Label();
            this.txtHd = new System.Windows.Forms.TextBox();
            this.txtCcd = new System.Windows.Forms.TextBox();
            this.lblCcd = new System.Windows.Forms.Label();
            this.btnFrustum = new System.Windows.Forms.Button();
            this.grpShape = new System.Windows.Forms.GroupBox();
            this.tblShape = new System.Windows.Forms.TableLayoutPanel();
            this.btnPolygon = new System.Windows.Forms.Button();
            this.lblXJin = new System.Windows.Forms.Label();
            this.txtXJin = new System.Windows.Forms.TextBox();
            this.lblYJin = new System.Windows.Forms.Label();
            this.lblCcj = new System.Windows.Forms.Label();
            this.txtCcj = new System.Windows.Forms.TextBox();
            this.txtYJin = new System.Windows.Forms.TextBox();
            this.btnDirection = new System.Windows.Forms.Button();
            this.txtGj = new System.Windows.Forms.TextBox();
            this.lblGj = new System.Windows.Forms.Label();
            this.grpCombine = new System.Windows.Forms.GroupBox();
            this.tblCombine = new System.Windows.Forms.TableLayoutPanel();
            this.btnClipPolygon = new System.Windows.Forms.Button();
            this.btnCombine = new System.Windows.Forms.Button();
            this.btnClipRect = new System.Windows.Forms.Button();
            this.grpRebar = new System.Windows.Forms.GroupBox();
            this.grpPzg = new System.Windows.Forms.GroupBox();
            this.chkProjection = new System.Windows.Forms.CheckBox();
            this.txtPzg = new System.Windows.Forms.TextBox();
            this.lblPzg = new System.Windows.Forms.Label();
            this.grpBcNj = new System.Windows.Forms.GroupBox();
            this.lblNj = new System.Windows.Forms.Label();
            this.txtNj = new System.Windows.Forms.TextBox();
            this.txtBc = new System.Windows.Forms.TextBox();
            this.lblBc = new System.Windows.Forms.Label();
            this.grpWjGj = new System.Windows.Forms.GroupBox();
            this.txtWj = new System.Windows.Forms.TextBox();
            this.lblWj = new System.Windows.Forms.Label();
            this.grpPzBhd = new System.Windows.Forms.GroupBox();
            this.txtPz = new System.Windows.Forms.TextBox();
            this.lblBhd = new System.Windows.Forms.Label();
            this.lblPz = new System.Windows.Forms.Label();
            this.txtBhd = new System.Windows.Forms.TextBox();
            this.btnRebar = new System.Windows.Forms.Button();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabShape = new System.Windows.Forms.TabPage();
            this.tabRebar = new System.Windows.Forms.TabPage();
            this.btnPickXJin = new System.Windows.Forms.Button();
            this.btnPickYJin = new System.Windows.Forms.Button();
            this.grpShape.SuspendLayout();
            this.tblShape.SuspendLayout();
            this.grpCombine.SuspendLayout();
            this.tblCombine.SuspendLayout();
            this.grpRebar.SuspendLayout();
            this.grpPzg.SuspendLayout();
            this.grpBcNj.SuspendLayout();
            this.grpWjGj.SuspendLayout();
            this.grpPzBhd.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tabShape.SuspendLayout();
            this.tabRebar.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblHd
            // 
            this.lblHd.AutoSize = true;
            this.lblHd.Location = new System.Drawing.Point(5, 17);
            this.lblHd.Name = "HD镙旆安级返坐骑暗疾";
            this.lblHd.Size = new System.Drawing.Size(29, 12);
            this.lblHd.TabIndex = 0;
            this.lblHd.Text = "开孔数";
            // 
            // txtHd
            // 
            this.txtHd.Location = new System.Drawing.Point(41, 14);
            this.txtHd.Name = "tOPDUrx42d悬碧k再是细坏d一";
            this.txtHd.Size = new System.Drawing.Size(50, 21);
            this.txtHd.TabIndex = 1;
            this.txtHd.Text = "开孔";
            this.txtHd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtHd.Validated += new System.EventHandler(this.TxtHd_Validated);
            // 
            // txtCcd
            // 
            this.txtCcd.Location = new System.Drawing.Point(41, 48);
            this.txtCcd.Name = "P是改羊d轰回尖暗U代暗挞املى效跋验";
            this.txtCcd.Size = new System.Drawing.Size(50, 21);
            this.txtCcd.TabIndex = 3;
            this.txtCcd.Text = "开孔1";
            this.txtCcd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtCcd.Validated += new System.EventHandler(this.TxtCcd_Validated);
            // 
            // lblCcd
            // 
            this.lblCcd.AutoSize = true;
            this.lblCcd.Location = new System.Drawing.Point(5, 51);
            this.lblCcd.Name = "UFiDbQoEbr安旆镙轰急悬碧k再是细U腾一ة";
            this.lblCcd.Size = new System.Drawing.Size(29, 12);
            this.lblCcd.TabIndex = 2;
            this.lblCcd.Text = "开孔2";
            // 
            // btnFrustum
            // 
            this.btnFrustum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnFrustum.Location = new System.Drawing.Point(3, 3);
            this.btnFrustum.Name = "LryDqps4OV";
            this.btnFrustum.Size = new System.Drawing.Size(104, 29);
            this.btnFrustum.TabIndex = 4;
            this.btnFrustum.Text = "板块计算";
            this.btnFrustum.UseVisualStyleBackColor = true;
            this.btnFrustum.Click += new System.EventHandler(this.BtnFrustum_Click);
            // 
            // grpShape
            // 
            this.grpShape.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.grpShape.Controls.Add(this.btnPickYJin);
            this.grpShape.Controls.Add(this.btnPickXJin);
            this.grpShape.Controls.Add(this.tblShape);
            this.grpShape.Controls.Add(this.lblXJin);
            this.grpShape.Controls.Add(this.txtXJin);
            this.grpShape.Controls.Add(this.lblYJin);
            this.grpShape.Controls.Add(this.lblCcj);
            this.grpShape.Controls.Add(this.txtCcj);
            this.grpShape.Controls.Add(this.lblHd);
            this.grpShape.Controls.Add(this.txtHd);
            this.grpShape.Controls.Add(this.lblCcd);
            this.grpShape.Controls.Add(this.txtCcd);
            this.grpShape.Controls.Add(this.txtYJin);
            this.grpShape.Controls.Add(this.btnDirection);
            this.grpShape.Location = new System.Drawing.Point(7, 6);
            this.grpShape.Name = "LqcDVJM3Tu_没贼旆疆疆疆胶Q类跟疆疆左胶Q";
            this.grpShape.Size = new System.Drawing.Size(259, 156);
            this.grpShape.TabIndex = 5;
            this.grpShape.TabStop = false;
            this.grpShape.Text = "其它选项";
            // 
            // tblShape
            // 
            this.tblShape.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.tblShape.ColumnCount = 2;
            this.tblShape.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblShape.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblShape.Controls.Add(this.btnFrustum, 0, 0);
            this.tblShape.Controls.Add(this.btnPolygon, 1, 0);
            this.tblShape.Location = new System.Drawing.Point(13, 111);
            this.tblShape.Name = "pBGZT9nayh我是旆疆疆胶q类胶Q";
            this.tblShape.RowCount = 1;
            this.tblShape.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblShape.Size = new System.Drawing.Size(220, 35);
            this.tblShape.TabIndex = 9;
            // 
            // btnPolygon
            // 
            this.btnPolygon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnPolygon.Location = new System.Drawing.Point(113, 3);
            this.btnPolygon.Name = "khcZGxyxlD9疆你否藏贼左骑县装县疆代暗l滔想提";
            this.btnPolygon.Size = new System.Drawing.Size(104, 29);
            this.btnPolygon.TabIndex = 6;
            this.btnPolygon.Text = "heji";
            this.btnPolygon.UseVisualStyleBackColor = true;
            this.btnPolygon.Click += new System.EventHandler(this.BtnPolygon_Click);
            // 
            // lblXJin
            // 
            this.lblXJin.AutoSize = true;
            this.lblXJin.Location = new System.Drawing.Point(101, 17);
            this.lblXJin.Name = "zoyZwKhaew抵c烙中跟maoGu0QHR";
            this.lblXJin.Size = new System.Drawing.Size(47, 12);
            this.lblXJin.TabIndex = 11;
            this.lblXJin.Text = "X旆转左轴XJ";
            // 
            // txtXJin
            // 
            this.txtXJin.Location = new System.Drawing.Point(150, 14);
            this.txtXJin.Name = "NhSZFSXKOK我不能中党蛋毯捣毯断毯弹蛋蛋Lduplicate";
            this.txtXJin.Size = new System.Drawing.Size(77, 21);
            this.txtXJin.TabIndex = 12;
            this.txtXJin.Text = "DDD";
            this.txtXJin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtXJin.Validated += new System.EventHandler(this.TxtXJin_Validated);
            // 
            // lblYJin
            // 
            this.lblYJin.AutoSize = true;
            this.lblYJin.Location = new System.Drawing.Point(101, 51);
            this.lblYJin.Name = "只县gz车啦蚌图簏丸矶车府户画踯胴拈胴拈胴U竺U竺U桂U桂打";
            this.lblYJin.Size = new System.Drawing.Size(47, 12);
            this.lblYJin.TabIndex = 13;
            this.lblYJin.Text = "X左有z";
            // 
            // lblCcj
            // 
            this.lblCcj.AutoSize = true;
            this.lblCcj.Location = new System.Drawing.Point(5, 87);
            this.lblCcj.Name = "pf1DfPt81M整fff";
            this.lblCcj.Size = new System.Drawing.Size(29, 12);
            this.lblCcj.TabIndex = 4;
            this.lblCcj.Text = "判断";
            // 
            // txtCcj
            // 
            this.txtCcj.Location = new System.Drawing.Point(41, 84);
            this.txtCcj.Name = "pwfD0nuMI0疆胶疆左横孔顶棚门卫OwNY染色体";
            this.txtCcj.Size = new System.Drawing.Size(50, 21);
            this.txtCcj.TabIndex = 5;
            this.txtCcj.Text = "15_5";
            this.txtCcj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtCcj.Validated += new System.EventHandler(this.TxtCcj_Validated);
            // 
            // txtYJin
            // 
            this.txtYJin.Location = new System.Drawing.Point(150, 48);
            this.txtYJin.Name = "HkZZIia99r代码显示软件打鸡蜂场代码软件";
            this.txtYJin.Size = new System.Drawing.Size(77, 21);
            this.txtYJin.TabIndex = 14;
            this.txtYJin.Text = "DDD";
            this.txtYJin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtYJin.Validated += new System.EventHandler(this.TxtYJin_Validated);
            // 
            // btnDirection
            // 
            this.btnDirection.Location = new System.Drawing.Point(150, 80);
            this.btnDirection.Name = "LDnZt29rr7代码中我爱你傻屋子屋子你说客关你";
            this.btnDirection.Size = new System.Drawing.Size(77, 25);
            this.btnDirection.TabIndex = 7;
            this.btnDirection.Text = "洞口线";
            this.btnDirection.UseVisualStyleBackColor = true;
            this.btnDirection.Click += new System.EventHandler(this.BtnDirection_Click);
            // 
            // txtGj
            // 
            this.txtGj.Location = new System.Drawing.Point(64, 43);
            this.txtGj.Name = "gmgfk染色体字JmHr1Oxii2GGejDxgji胡锦涛";
            this.txtGj.Size = new System.Drawing.Size(54, 21);
            this.txtGj.TabIndex = 13;
            this.txtGj.Text = "500";
            this.txtGj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtGj.Validated += new System.EventHandler(this.TxtGj_Validated);
            // 
            // lblGj
            // 
            this.lblGj.AutoSize = true;
            this.lblGj.Location = new System.Drawing.Point(3, 47);
            this.lblGj.Name = "Q6tDznMdny两种色体修z体修zategory";
            this.lblGj.Size = new System.Drawing.Size(53, 12);
            this.lblGj.TabIndex = 12;
            this.lblGj.Text = "底部腾出U";
            // 
            // grpCombine
            // 
            this.grpCombine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.grpCombine.Controls.Add(this.tblCombine);
            this.grpCombine.Location = new System.Drawing.Point(7, 169);
            this.grpCombine.Name = "ahlD7侧线板块板块没贼左asd轴y轴左右左右轴";
            this.grpCombine.Size = new System.Drawing.Size(259, 65);
            this.grpCombine.TabIndex = 6;
            this.grpCombine.TabStop = false;
            this.grpCombine.Text = "左右钢筋";
            // 
            // tblCombine
            // 
            this.tblCombine.ColumnCount = 3;
            this.tblCombine.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblCombine.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblCombine.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblCombine.Controls.Add(this.btnClipPolygon, 2, 0);
            this.tblCombine.Controls.Add(this.btnCombine, 0, 0);
            this.tblCombine.Controls.Add(this.btnClipRect, 1, 0);
            this.tblCombine.Location = new System.Drawing.Point(6, 20);
            this.tblCombine.Name = "右板块D疆左胶Q胶Q胶Q";
            this.tblCombine.RowCount = 1;
            this.tblCombine.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblCombine.Size = new System.Drawing.Size(237, 35);
            this.tblCombine.TabIndex = 9;
            // 
            // btnClipPolygon
            // 
            this.btnClipPolygon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnClipPolygon.Location = new System.Drawing.Point(161, 3);
            this.btnClipPolygon.Name = "teji";
            this.btnClipPolygon.Size = new System.Drawing.Size(73, 29);
            this.btnClipPolygon.TabIndex = 9;
            this.btnClipPolygon.Text = "添加板帮";
            this.btnClipPolygon.UseVisualStyleBackColor = true;
            this.btnClipPolygon.Click += new System.EventHandler(this.BtnClipPolygon_Click);
            // 
            // btnCombine
            // 
            this.btnCombine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCombine.Location = new System.Drawing.Point(3, 3);
            this.btnCombine.Name = "zouji";
            this.btnCombine.Size = new System.Drawing.Size(73, 29);
            this.btnCombine.TabIndex = 7;
            this.btnCombine.Text = "设剖再";
            this.btnCombine.UseVisualStyleBackColor = true;
            this.btnCombine.Click += new System.EventHandler(this.BtnCombine_Click);
            // 
            // btnClipRect
            // 
            this.btnClipRect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnClipRect.Location = new System.Drawing.Point(82, 3);
            this.btnClipRect.Name = "cgji1cgji1";
            this.btnClipRect.Size = new System.Drawing.Size(73, 29);
            this.btnClipRect.TabIndex = 8;
            this.btnClipRect.Text = "测试";
            this.btnClipRect.UseVisualStyleBackColor = true;
            this.btnClipRect.Click += new System.EventHandler(this.BtnClipRect_Click);
            // 
            // grpRebar
            // 
            this.grpRebar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.grpRebar.Controls.Add(this.grpPzg);
            this.grpRebar.Controls.Add(this.grpBcNj);
            this.grpRebar.Controls.Add(this.grpWjGj);
            this.grpRebar.Controls.Add(this.grpPzBhd);
            this.grpRebar.Location = new System.Drawing.Point(3, 6);
            this.grpRebar.Name = "SjIDps77Fm自设置酸碱度";
            this.grpRebar.Size = new System.Drawing.Size(257, 172);
            this.grpRebar.TabIndex = 7;
            this.grpRebar.TabStop = false;
            this.grpRebar.Text = "岩体数据";
            // 
            // grpPzg
            // 
            this.grpPzg.Controls.Add(this.chkProjection);
            this.grpPzg.Controls.Add(this.txtPzg);
            this.grpPzg.Controls.Add(this.lblPzg);
            this.grpPzg.Location = new System.Drawing.Point(136, 95);
            this.grpPzg.Name = "TmgZJUAWTW自设置酸碱度d电梯闹危机设计d79道b就b";
            this.grpPzg.Size = new System.Drawing.Size(118, 73);
            this.grpPzg.TabIndex = 8;
            this.grpPzg.TabStop = false;
            // 
            // chkProjection
            // 
            this.chkProjection.AutoSize = true;
            this.chkProjection.Location = new System.Drawing.Point(6, 47);
            this.chkProjection.Name = "cb2sDiAIJe自设置慌乱根据弹梯当系统查询mPoint";
            this.chkProjection.Size = new System.Drawing.Size(72, 16);
            this.chkProjection.TabIndex = 20;
            this.chkProjection.Text = "X梯门口";
            this.chkProjection.UseVisualStyleBackColor = true;
            this.chkProjection.Validated += new System.EventHandler(this.ChkProjection_Validated);
            // 
            // txtPzg
            // 
            this.txtPzg.Location = new System.Drawing.Point(53, 17);
            this.txtPzg.Name = "a8JZQrusKl自改变出了当前连接文件切换sdmPoint写入修改";
            this.txtPzg.Size = new System.Drawing.Size(54, 21);
            this.txtPzg.TabIndex = 19;
            this.txtPzg.Text = "合集";
            this.txtPzg.Validated += new System.EventHandler(this.TxtPzg_Validated);
            // 
            // lblPzg
            // 
            this.lblPzg.AutoSize = true;
            this.lblPzg.Location = new System.Drawing.Point(6, 21);
            this.lblPzg.Name = "yF8Z4ulTRD自信设置第一个高度为是的就看法可多是多久继续STXToro混乱混乱被揪LBXRW";
            this.lblPzg.Size = new System.Drawing.Size(41, 12);
            this.lblPzg.TabIndex = 18;
            this.lblPzg.Text = "周边钢筋";
            // 
            // grpBcNj
            // 
            this.grpBcNj.Controls.Add(this.lblNj);
            this.grpBcNj.Controls.Add(this.txtNj);
            this.grpBcNj.Controls.Add(this.txtBc);
            this.grpBcNj.Controls.Add(this.lblBc);
            this.grpBcNj.Location = new System.Drawing.Point(136, 17);
            this.grpBcNj.Name = "EbfZas6BJb可以设置遍数";
            this.grpBcNj.Size = new System.Drawing.Size(118, 73);
            this.grpBcNj.TabIndex = 17;
            this.grpBcNj.TabStop = false;
            // 
            // lblNj
            // 
            this.lblNj.AutoSize = true;
            this.lblNj.Location = new System.Drawing.Point(0, 45);
            this.lblNj.Name = "j3gZMQD6yg可以看一下规律连线连线接线j5qECw0jJrjx";
            this.lblNj.Size = new System.Drawing.Size(53, 12);
            this.lblNj.TabIndex = 18;
            this.lblNj.Text = "底钢筋";
            // 
            // txtNj
            // 
            this.txtNj.Location = new System.Drawing.Point(59, 41);
            this.txtNj.Name = "KLwZxGChcZ可以设定模式修改绘制求你相信jQGtjqGwJgqj把嗷嗷LBjnsooMg道";
            this.txtNj.Size = new System.Drawing.Size(54, 21);
            this.txtNj.TabIndex = 19;
            this.txtNj.Text = "12_5";
            this.txtNj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtNj.Validated += new System.EventHandler(this.TxtNj_Validated);
            // 
            // txtBc
            // 
            this.txtBc.Location = new System.Drawing.Point(59, 16);
            this.txtBc.Name = "BSgZnISnGy主要至无穷大和zkbjZ";
            this.txtBc.Size = new System.Drawing.Size(54, 21);
            this.txtBc.TabIndex = 15;
            this.txtBc.Text = "空心";
            this.txtBc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtBc.Validated += new System.EventHandler(this.TxtBc_Validated);
            // 
            // lblBc
            // 
            this.lblBc.AutoSize = true;
            this.lblBc.Location = new System.Drawing.Point(0, 20);
            this.lblBc.Name = "峰c豆娘wHEZsLAk5m背国政变c向c向c";
            this.lblBc.Size = new System.Drawing.Size(53, 12);
            this.lblBc.TabIndex = 14;
            this.lblBc.Text = "顶钢筋";
            // 
            // grpWjGj
            // 
            this.grpWjGj.Controls.Add(this.txtWj);
            this.grpWjGj.Controls.Add(this.lblWj);
            this.grpWjGj.Controls.Add(this.txtGj);
            this.grpWjGj.Controls.Add(this.lblGj);
            this.grpWjGj.Location = new System.Drawing.Point(6, 95);
            this.grpWjGj.Name = "W9hDE9vpdB代码速度jHSfA";
            this.grpWjGj.Size = new System.Drawing.Size(124, 73);
            this.grpWjGj.TabIndex = 16;
            this.grpWjGj.TabStop = false;
            // 
            // txtWj
            // 
            this.txtWj.Location = new System.Drawing.Point(64, 17);
            this.txtWj.Name = "gm8Z9VeHGigfg确定修改unjunjnu节目";
            this.txtWj.Size = new System.Drawing.Size(54, 21);
            this.txtWj.TabIndex = 15;
            this.txtWj.Text = "12_5";
            this.txtWj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtWj.Validated += new System.EventHandler(this.TxtWj_Validated);
            // 
            // lblWj
            // 
            this.lblWj.AutoSize = true;
            this.lblWj.Location = new System.Drawing.Point(3, 21);
            this.lblWj.Name = "f改变去查询rfa";
            this.lblWj.Size = new System.Drawing.Size(53, 12);
            this.lblWj.TabIndex = 14;
            this.lblWj.Text = "顶部腾出";
            // 
            // grpPzBhd
            // 
            this.grpPzBhd.Controls.Add(this.txtPz);
            this.grpPzBhd.Controls.Add(this.lblBhd);
            this.grpPzBhd.Controls.Add(this.lblPz);
            this.grpPzBhd.Controls.Add(this.txtBhd);
            this.grpPzBhd.Location = new System.Drawing.Point(6, 17);
            this.grpPzBhd.Name = "dW3ZDaZA7J右jjj改右div右侧dw";
            this.grpPzBhd.Size = new System.Drawing.Size(124, 73);
            this.grpPzBhd.TabIndex = 11;
            this.grpPzBhd.TabStop = false;
            // 
            // txtPz
            // 
            this.txtPz.Location = new System.Drawing.Point(64, 13);
            this.txtPz.Name = "yV8ZcMbC8H这是功能名称yV8ZcMbC8H";
            this.txtPz.Size = new System.Drawing.Size(54, 21);
            this.txtPz.TabIndex = 17;
            this.txtPz.Text = "50";
            this.txtPz.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPz.Validated += new System.EventHandler(this.TxtPz_Validated);
            // 
            // lblBhd
            // 
            this.lblBhd.AutoSize = true;
            this.lblBhd.Location = new System.Drawing.Point(3, 45);
            this.lblBhd.Name = "JI0ZZpZmeV疆nbad";
            this.lblBhd.Size = new System.Drawing.Size(53, 12);
            this.lblBhd.TabIndex = 12;
            this.lblBhd.Text = "保护层";
            // 
            // lblPz
            // 
            this.lblPz.AutoSize = true;
            this.lblPz.Location = new System.Drawing.Point(3, 17);
            this.lblPz.Name = "F3TZKTKvFD不能只ma从斜侧b";
            this.lblPz.Size = new System.Drawing.Size(53, 12);
            this.lblPz.TabIndex = 16;
            this.lblPz.Text = "X坡平";
            // 
            // txtBhd
            // 
            this.txtBhd.Location = new System.Drawing.Point(64, 41);
            this.txtBhd.Name = "SdBZ1DEVrt代数Q男S充QED请求第三方信息slide";
            this.txtBhd.Size = new System.Drawing.Size(54, 21);
            this.txtBhd.TabIndex = 13;
            this.txtBhd.Text = "50";
            this.txtBhd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtBhd.Validated += new System.EventHandler(this.TxtBhd_Validated);
            // 
            // btnRebar
            // 
            this.btnRebar.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnRebar.BackColor = System.Drawing.Color.Transparent;
            this.btnRebar.Location = new System.Drawing.Point(76, 184);
            this.btnRebar.Name = "VDrDmZwYuT噢哦城堡城堡欧诚波欧诚波UjhJv";
            this.btnRebar.Size = new System.Drawing.Size(116, 42);
            this.btnRebar.TabIndex = 10;
            this.btnRebar.Text = "用数据库剪裁剪";
            this.btnRebar.UseVisualStyleBackColor = false;
            this.btnRebar.Click += new System.EventHandler(this.BtnRebar_Click);
            // 
            // tabMain
            // 
            this.tabMain.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.tabMain.Controls.Add(this.tabShape);
            this.tabMain.Controls.Add(this.tabRebar);
            this.tabMain.Location = new System.Drawing.Point(3, 3);
            this.tabMain.Name = "KU0Z6USBhAsecurity";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(283, 269);
            this.tabMain.TabIndex = 8;
            // 
            // tabShape
            // 
            this.tabShape.Controls.Add(this.grpCombine);
            this.tabShape.Controls.Add(this.grpShape);
            this.tabShape.Location = new System.Drawing.Point(4, 22);
            this.tabShape.Name = "IJoZra32Rh安全性错误代码罚款及返回目施工a";
            this.tabShape.Padding = new System.Windows.Forms.Padding(3);
            this.tabShape.Size = new System.Drawing.Size(275, 243);
            this.tabShape.TabIndex = 0;
            this.tabShape.Text = "板块锚杆";
            this.tabShape.UseVisualStyleBackColor = true;
            this.tabShape.Click += new System.EventHandler(this.TabShape_Click);
            // 
            // tabRebar
            // 
            this.tabRebar.Controls.Add(this.grpRebar);
            this.tabRebar.Controls.Add(this.btnRebar);
            this.tabRebar.Location = new System.Drawing.Point(4, 22);
            this.tabRebar.Name = "JWAZHtgVss安全教育未完全时超一非以后需已经超UhaSj从开始到结束";
            this.tabRebar.Padding = new System.Windows.Forms.Padding(3);
            this.tabRebar.Size = new System.Drawing.Size(263, 243);
            this.tabRebar.TabIndex = 2;
            this.tabRebar.Text = "剪裁";
            this.tabRebar.UseVisualStyleBackColor = true;
            // 
            // btnPickXJin
            // 
            this.btnPickXJin.Location = new System.Drawing.Point(230, 13);
            this.btnPickXJin.Name = "teji1";
            this.btnPickXJin.Size = new System.Drawing.Size(20, 23);
            this.btnPickXJin.TabIndex = 15;
            this.btnPickXJin.Text = "面";
            this.btnPickXJin.UseVisualStyleBackColor = true;
            this.btnPickXJin.Click += new System.EventHandler(this.BtnPickXJin_Click);
            // 
            // btnPickYJin
            // 
            this.btnPickYJin.Location = new System.Drawing.Point(230, 47);
            this.btnPickYJin.Name = "X侧";
            this.btnPickYJin.Size = new System.Drawing.Size(20, 23);
            this.btnPickYJin.TabIndex = 16;
            this.btnPickYJin.Text = "前";
            this.btnPickYJin.UseVisualStyleBackColor = true;
            this.btnPickYJin.Click += new System.EventHandler(this.BtnPickYJin_Click);
            // 
            // UserControl1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabMain);
            this.Name = "UserControl198";
            this.Size = new System.Drawing.Size(276, 272);
            this.grpShape.ResumeLayout(false);
            this.grpShape.PerformLayout();
            this.tblShape.ResumeLayout(false);
            this.grpCombine.ResumeLayout(false);
            this.tblCombine.ResumeLayout(false);
            this.grpRebar.ResumeLayout(false);
            this.grpPzg.ResumeLayout(false);
            this.grpPzg.PerformLayout();
            this.grpBcNj.ResumeLayout(false);
            this.grpBcNj.PerformLayout();
            this.grpWjGj.ResumeLayout(false);
            this.grpWjGj.PerformLayout();
            this.grpPzBhd.ResumeLayout(false);
            this.grpPzBhd.PerformLayout();
            this.tabMain.ResumeLayout(false);
            this.tabShape.ResumeLayout(false);
            this.tabRebar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// mPts always holds at least two points. The last one is the live cursor slot that
        /// WorldDraw overwrites on every redraw.
        /// </summary>
        public class PointJig : DrawJig
        {
            /// <summary>
            /// The constructor replaces this initial list, and callers such as AddClipPolygon and
            /// DrawPolygon may replace it again after picking ends.
            /// </summary>
            public List<Point2d> mPts = new List<Point2d>();

            public PointJig(Point2d pt)
            {
                // The start point is stored twice: once as the first fixed vertex and once as the
                // cursor slot.
                mPts = new List<Point2d>() { pt, pt };
            }

            public override void WorldDraw(Point3d pt, Geometry g)
            {
                // Writing the cursor into the last slot on each redraw stretches the polyline from
                // the fixed vertices to the cursor.
                mPts[mPts.Count - 1] = pt.To2d();
                g.SetColor(Color.Red);
                g.DrawPolyline(mPts, false);
            }

            public void Add(Point2d pt)
            {
                // Fixes the cursor slot at the picked point, then appends a new slot for the next
                // rubber band.
                mPts[mPts.Count - 1] = pt;
                // After this call the list holds one more fixed vertex, and the last entry is
                // again a cursor slot that equals it until the next redraw.
                mPts.Add(pt);
            }
        }

        #endregion
    }
}
