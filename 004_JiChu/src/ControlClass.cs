/*
 * Builds and edits earthwork solids from editor commands. Each handler looks up a named SnowDraw
 * command, returns if the lookup fails, and otherwise runs a delegate that receives an Editor.
 * Inside each delegate, a do/while(false) block lets any cancelled prompt leave the rest of the
 * steps through break. The first handler draws a Frustum sized by JkSetting. The second merges
 * selected Frustums into one TestEntityNew. The last two add a SolidClip to an intersecting
 * TestEntityNew, using a rectangle or a picked polygon. SplitSuoChi groups rebar items separately,
 * and nothing shown here calls it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Data;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Forms;
using EvroZo;
using Grand;
using Snow;

namespace JiChu
{
    public class ControlClass
    {
        /// <summary>
        /// Each JkSetting property reads the option store when it is accessed, so a command always
        /// uses the values current at the time it runs.
        /// </summary>
        public JkSetting Setup = new JkSetting();
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button5_Click(object sender, EventArgs e)
        {
            SnowDraw snowObj = SnowAttribute.Command("开关台土建", null) as SnowDraw;
            if (snowObj == null) return;
            snowObj.Command(new SnowDraw.CommandVoid(delegate(Editor ed) {
                do
                {
                    var p1 = ed.GetPoint("请输入进线方向点");
                    if (p1.Status != PromptStatus.OK) break;
                    var p2 = ed.GetPoint("请指定开关台方向",new LineJig(p1.Value.To2d()));
                    if (p2.Status != PromptStatus.OK) break;
                    // Sd becomes the Frustum width, Py its length and Bg its height. The last of
                    // these is passed as high at the constructor call.
                    int width = Setup.Sd;
                    int length = Setup.Py;
                    int Dest = 0;
                    string pdeg = Setup.Angle;
                    // The pattern captures the digits in text such as "@4220|". Group 1 holds
                    // those digits. Any other text goes to the else branch.
                    Regex reg = new Regex("@([0-9]{1,})\\|");
                    if (reg.IsMatch(pdeg))
                    {
                        // int.Parse throws OverflowException when the digits exceed the int range.
                        int setHDeg = int.Parse((reg.Match(pdeg).Groups["1"]).ToString());
                        // When the captured value is smaller than the width, Dest is fixed at 45.
                        // Otherwise Dest is the other leg of a right triangle whose hypotenuse is
                        // the captured value. For example, 4220 with width 3000 gives
                        // sqrt(17808400 − 9000000) ≈ 2967.9, which is truncated to 2967. With
                        // width 0, Dest is 4220.
                        if (setHDeg < width)
                            Dest = 45;
                        else
                            Dest = (int)Math.Sqrt(Math.Pow(setHDeg, 2) - Math.Pow(width, 2));
                    }
                    else
                        Dest = (int)(Grand.Text.Val(pdeg));
                    int high = Setup.Bg;
                    // Both picked points are flattened to 2D, so the Frustum is placed by
                    // direction in the plane only.
                    Frustum fr = new Frustum(p1.Value.To2d(), p2.Value.To2d(), length, width, Dest, high);
                    // Adding the entity is bracketed by StartRecord and EndRecord, the same way as
                    // in the merge handler.
                    ed.StartRecord();
                    ed.AddEntity(fr, true);
                    ed.EndRecord();
                } while (false);
            }), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button6_Click(object sender, EventArgs e)
        {
            SnowDraw snowObj = SnowAttribute.Command("拼接开关台土建", null) as SnowDraw;
            if (snowObj == null) return;
            snowObj.Command(new SnowDraw.CommandVoid(delegate(Editor ed) {
                do
                {
                    // The selection filter admits only Frustum entities, which is what lets the
                    // foreach below cast each value to Frustum.
                    var ss = ed.SelectEntityS("选择开关台土建", (en)=>en is Frustum);
                    if (ss.Status != PromptStatus.OK) break;
                    var pts = new List<SolidData>();
                    foreach (Frustum fr in ss.Value)
                    {
                        // The solid's base point takes X and Y from mPoint and takes Z from
                        // mLevel.
                        Point3d pt = new Point3d(fr.mPoint.X,fr.mPoint.Y,fr.mLevel);
                        SolidKen sk = new SolidKen(pt,fr.xWidth,fr.yWidth,fr.mLd,fr.mRd,fr.mBd,fr.mTd);
                        pts.Add(sk);
                    }
                    // Only the first solid is given Opr 0. The others keep whatever value the
                    // SolidKen constructor set.
                    pts[0].Opr = 0;
                    var tEnNew = new TestEntityNew(pts);
                    tEnNew.mName = "开关台土建";
                    ed.StartRecord();
                    // The original Frustums are removed and the merged entity is added inside the
                    // same record.
                    ed.Remove(ss.Value);
                    ed.AddEntity(tEnNew, true);
                    ed.EndRecord();
                } while (false);

            }), true);
        }
        /// <summary>
        /// SplitSuoChi flattens every GangJinSingle of every GangJinLine into TongJiGangJin items
        /// and sorts them by midLen in ascending order. It then groups them greedily. Each
        /// still-unused item starts a group. The group collects every later unused item for which
        /// EqualGangJin against that first item, using BuShu, is true. Each group is then expanded
        /// by its first item's SuoChiOrNot, and the results are concatenated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        List<List<TongJiGangJin>> SplitSuoChi(List<GangJinLine> gss2,Vector2d BuShu) 
        {
            
            List<TongJiGangJin> gss = new List<TongJiGangJin>();
            for (int k1 = 0; k1 < gss2.Count; k1++)
            {
                for (int k2 = 0; k2 < gss2[k1].mGjs.Count; k2++)
                {

                    GangJinLine.GangJinSingle gjs = gss2[k1].mGjs[k2];
                    gss.Add(new TongJiGangJin(gjs, 20));
                }
            }
            // Sorting by midLen means each group's first item has the smallest midLen in its
            // group.
            gss.Sort((a,b)=>{return a.midLen.CompareTo(b.midLen);});

            List<List<TongJiGangJin>> g1Ts = new List<List<TongJiGangJin>>();
            for (int i = 0; i < gss.Count; i++)
            {
                List<TongJiGangJin> gss1 = new List<TongJiGangJin>();
                // fUse marks items already placed in a group, so each item ends up in exactly one
                // group.
                if(gss[i].fUse) continue;
                gss1.Add(gss[i]);
                gss[i].fUse = true;
                for (int j = i + 1; j < gss.Count; j++)
                {
                    if(gss[j].fUse) continue;
                    // Items are compared only with the group's first item, not with the other
                    // members. Because of this, membership does not depend on how the group grew.
                    if (gss[j].EqualGangJin(gss[i],BuShu)) 
                    {
                        gss1.Add(gss[j]);
                        gss[j].fUse = true;
                    }
                }
                g1Ts.Add(gss1);
            }
            List<List<TongJiGangJin>> gTs = new List<List<TongJiGangJin>>();
            for (int i = 0; i < g1Ts.Count; i++)
            {
                // A single group can yield several lists or none. AddRange flattens whatever
                // SuoChiOrNot returns.
                gTs.AddRange(g1Ts[i][0].SuoChiOrNot(g1Ts[i], BuShu));
            }
            return gTs;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button14_Click(object sender, EventArgs e)
        {
            SnowDraw snowObj = SnowAttribute.Command("土建统计", null) as SnowDraw;
            if (snowObj == null) return;
            snowObj.Command(new SnowDraw.CommandVoid(delegate(Editor ed)
            {
                do
                {
                    var p1 = ed.GetPoint("请指定范围起点");
                    if (p1.Status != PromptStatus.OK) break;
                    var p2 = ed.GetPoint("请指定范围终点", new LineJig(p1.Value.To2d()));
                    if (p2.Status != PromptStatus.OK) break;
                    List<TestEntityNew> frs = new List<TestEntityNew>();
                    // FindEntityByBound is enumerated, and only TestEntityNew instances are kept
                    // as candidates.
                    var snowDr = SnowAttribute.Command("FindEntityByBound", null) as SnowDraw;
                    snowDr.ForEach((p)=>{if(p is TestEntityNew)frs.Add(p as TestEntityNew);});
                    var grc = new Bound2d(p1.Value.To2d(),p2.Value.To2d());
                    TestEntityNew te1 = null;
                    // Every intersecting candidate overwrites te1, so the last match in
                    // enumeration order is the one that gets clipped.
                    foreach (var tEn in frs)
                    {
                        Bound2d b2 = tEn.GetBound();
                        if (grc.Intersect(b2))
                        {
                            te1 = tEn;
                        }
                    }
                    // The return ends the delegate, just as break would.
                    if(te1 == null) return;
                    // The four corners go around the rectangle starting at (X1,Y1) and are built
                    // from the picked bound.
                    Point2d[] pts1 = new Point2d[]{
                                          new Point2d(grc.X1,grc.Y1),
                                          new Point2d(grc.X2,grc.Y1),
                                          new Point2d(grc.X2,grc.Y2),
                                          new Point2d(grc.X1,grc.Y2),};
                    // The first two values from GetMinMax become the SolidClip limits.
                    int[] res = te1.GetMinMax();
                    SolidClip sC = new SolidClip(pts1, res[0], res[1]);
                    te1.AddData(sC);

                } while (false);

            }), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button15_Click(object sender, EventArgs e)
        {
            SnowDraw snowObj = SnowAttribute.Command("土建统计", null) as SnowDraw;
            if (snowObj == null) return;
            snowObj.Command(new SnowDraw.CommandVoid(delegate(Editor ed)
            {
                do
                {
                    var p1 = ed.GetPoint("请指定范围第一点");
                    if (p1.Status != PromptStatus.OK) break;
                    PointJig pJ = new PointJig(p1.Value.To2d());
                    // Points are collected until a prompt returns any status other than OK. Each
                    // accepted point is added to the jig.
                    while (true)
                    {
                        var p2 = ed.GetPoint("请指定范围其他点", pJ);
                        if (p2.Status != PromptStatus.OK) break;
                        pJ.Add(p2.Value.To2d());
                    }
                    // When more than three points were collected, the last one is dropped. For
                    // example, five picks leave four points, while three or fewer are kept as they
                    // are.
                    if(pJ.mPts.Count > 3)pJ.mPts.RemoveAt(pJ.mPts.Count-1);
                    double dtyj = new Snow.Polygon(pJ.mPts).Area();
                    // A negative signed area means the opposite winding, so the list is reversed.
                    // For example, A,B,C,D becomes D,C,B,A, which gives SolidClip a consistent
                    // orientation.
                    if (dtyj < 0)
                    {
                        List<Point2d> pts = new List<Point2d>();
                        for (int z2 = pJ.mPts.Count-1; z2 >= 0; z2--)
                        {
                            pts.Add(pJ.mPts[z2]);
                        }
                        pJ.mPts = pts;
                    }
                    List<TestEntityNew> frs = new List<TestEntityNew>();
                    var snowDr = SnowAttribute.Command("FindEntityByBound", null) as SnowDraw;
                    snowDr.ForEach((p) => { if (p is TestEntityNew) frs.Add(p as TestEntityNew); });
                    // The intersection test uses the polygon's bounding box, not the polygon
                    // itself.
                    var grc = new Bound2d(pJ.mPts);
                    TestEntityNew te1 = null;
                    foreach (var tEn in frs)
                    {
                        Bound2d b2 = tEn.GetBound();
                        if (grc.Intersect(b2))
                        {
                            te1 = tEn;
                        }
                    }
                    if (te1 == null) return;
                    int[] res = te1.GetMinMax();
                    SolidClip sC = new SolidClip(pJ.mPts, res[0], res[1]);
                    te1.AddData(sC);

                } while (false);

            }), true);
        }
    }
    /// <summary>
    /// Persists command settings. X_gj goes through ConfigKeeper, and every other property goes
    /// through UtilityB.Option. Each getter passes a default for when no value has been stored.
    /// </summary>
    public class JkSetting
    {
        public Grand.JB_2ZJ_2JJ X_gj
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ConfigKeeper.GetValue("水平钢筋", (Grand.JB_2ZJ_2JJ)"10@120"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                ConfigKeeper.SetValue("水平钢筋", value); }
        }
        public Grand.JB_2ZJ_2JJ Y_gj
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                string obj = UtilityB.Option["纵向钢筋", "8@150"].ToString();
                // A stored empty string falls back to the same default as a missing value.
                if (obj == "") return (Grand.JB_2ZJ_2JJ)"8@150";
                return (Grand.JB_2ZJ_2JJ)obj;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { UtilityB.Option["纵向钢筋", "10@230"] = (BVal)value.ToString(); }
        }
        public int Bhc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (int)UtilityB.Option["保护层", "30"]; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { UtilityB.Option["保护层", "30"] = (BVal)value; }
        }
        public short Bh
        {
            // The stored value is read as int and then narrowed to short.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (short)(int)(UtilityB.Option["板厚", "120"]); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { UtilityB.Option["板厚", "30"] = (BVal)((int)value); }
        }
        public int Pzd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (int)UtilityB.Option["坡脚长度", "240"]; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { UtilityB.Option["坡脚长度", "30"] = (BVal)value; }
        }
        public string Mg
        {
            // The default is the literal text shown.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (string)UtilityB.Option["面高出地面差值", "C20:100"]; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { UtilityB.Option["面高出地面差值", "30"] = (BVal)value; }
        }
        public int Sd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (int)UtilityB.Option["上底", "0"]; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { UtilityB.Option["上底", "30"] = (BVal)value; }
        }
        public int Py
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (int)UtilityB.Option["偏移", "0"]; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { UtilityB.Option["偏移", "30"] = (BVal)value; }
        }
        public string Angle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { 
                string re = (string)UtilityB.Option["角度", "3000"];
                // One specific stored text is mapped to "@4220|", which is the form the regex in
                // button5_Click parses. With width 0 that form gives Dest 4220. Any other text is
                // returned unchanged.
                if (re == "角度左对齐布满") return "@4220|";
                return re;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { UtilityB.Option["角度", "30"] = (BVal)value; }
        }
        public int Bg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (int)UtilityB.Option["保护高度", "0"]; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { UtilityB.Option["保护高度", "30"] = (BVal)value; }
        }
    }
}
