/*
 * Models a two-flight stair slab with a middle landing and draws it in side section with steps,
 * supports, bars, dimensions and labels, and also builds a bar schedule. Step sizes, support
 * sizes, thicknesses and bar specs are kept in small arrays. GetPoints turns them into outline
 * points, four bar polylines, label positions and segment lengths, which Draw, the grips and
 * WriteSheet then read. Draw builds this geometry on first use when PList is null, and
 * ReceiveInput and the bar-direction grip rebuild it after each accepted change. Shapes stay in
 * local coordinates, and InsP and the left-right mirror are applied only while drawing.
 */
using Grand;
using Snow;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
namespace EvroZo
{
    /// <summary>
    /// Only the fields up to mH plus mBars and mPosDir are saved; PList and every array after it
    /// are derived and must be rebuilt by GetPoints after loading or editing.
    /// </summary>
    public class StairsMember_ET : Entity
    {
        //插入点
        private Point2d InsP;

        //名称
        private string mName;
        //长度计算式
        private string mRemark;
        //保护层厚度
        private int HExtend;
        //数量
        private int mNum;
        //[0][1][2] 第一跑踏步宽、高、数  [3][4][5] 第二跑踏步宽、高、数  [6] 中间平台长
        private float[] mSteps;
        //L1~L4 边界尺寸
        private int[] mL;
        //[0] 第一跑板厚 [1] 平台板厚 [2] 第二跑板厚 [3] 梯板宽度
        private int[] mH;

        //配筋信息
        private JB_ZJ_JJ[] mBars;
        //状态位: 1 翻转钢筋方向 2 左右对称
        private int mPosDir;
        //图元轮廓点
        private Point2d[] PList;
        //钢筋线
        private Point2d[] Ya0List;
        /// <summary>
        /// Ya0List and Ya1List are the bottom bars of the first and second flights, and Ya2List and
        /// PtbList are the top bars; PtbList ends with three or four points depending on the flip
        /// flag.
        /// </summary>
        private Point2d[] Ya1List;
        private Point2d[] Ya2List;
        private Point2d[] PtbList;
        //两跑方向角
        private double mAngle2;
        private double mAngle3;

        //钢筋长度文字位置
        private Point2d[] piepList;
        //钢筋分段长度
        private int[] numsList;

        //翻转钢筋方向
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool DivArrowY()
        {
            // Bit 1 of mPosDir; when set, GetPoints ends the second flight's top bar differently
            // at the top support.
            return (mPosDir & 1) == 1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DivArrowY(bool value)
        {
            // Clears bit 1, then ORs in the new value and leaves bit 2 untouched; for example
            // mPosDir 3 set to false gives 2.
            mPosDir = (mPosDir & ~1) | (value ? 1 : 0);
        }
        //左右对称
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool DivArrowX()
        {
            // Bit 2 of mPosDir; when set, Draw and the coordinate helpers mirror the picture to x
            // = Width() - x without changing any stored point.
            return (mPosDir & 2) == 2;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DivArrowX(bool value)
        {
            mPosDir = (mPosDir & ~2) | (value ? 2 : 0);
        }

        /// <summary>
        /// 写图元到存储区s_fs
        /// </summary>
        /// <param name="f"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // Format version written ahead of the fields; ReadFiele skips the flag byte for
            // version 0 and ignores data above version 1, so the order here must match ReadFiele
            // exactly.
            f.WriteInt16((short)1);
            f.WritePoint2d(InsP);

            f.WriteString(mName);
            f.WriteString(mRemark);
            // Stored as one byte, so only the low eight bits of mPosDir are kept; both flags fit.
            f.WriteByte((byte)mPosDir);
            f.WriteInt32(mNum);
            f.WriteInt32(HExtend);
            // Arrays are written element by element with fixed counts of 4, 4, 7 and 3 bar specs,
            // so they must keep those lengths.
            f.WriteInt32(mL[0]);
            f.WriteInt32(mL[1]);
            f.WriteInt32(mL[2]);
            f.WriteInt32(mL[3]);
            f.WriteInt32(mH[0]);
            f.WriteInt32(mH[1]);
            f.WriteInt32(mH[2]);
            f.WriteInt32(mH[3]);
            f.WriteFloat(mSteps[0]);
            f.WriteFloat(mSteps[1]);
            f.WriteFloat(mSteps[2]);
            f.WriteFloat(mSteps[3]);
            f.WriteFloat(mSteps[4]);
            f.WriteFloat(mSteps[5]);
            f.WriteFloat(mSteps[6]);

            mBars[0].Write(f);
            mBars[1].Write(f);
            mBars[2].Write(f);
        }

        /// <summary>
        /// 从存储区s_fs读图元
        /// </summary>
        /// <param name="f"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            // Versions above 1 stop after the base data and leave every field at its current
            // value.
            int ver = f.ReadInt16();
            if (ver > 1)
            {
                return;
            }
            InsP = f.ReadPoint2d();

            mName = f.ReadString();
            mRemark = f.ReadString();
            // Version 0 data has no flag byte, so mPosDir keeps whatever the object already held,
            // which is zero from the constructor.
            if (ver > 0)
            {
                mPosDir = f.ReadByte();
            }
            mNum = f.ReadInt32();
            HExtend = f.ReadInt32();
            mL[0] = f.ReadInt32();
            mL[1] = f.ReadInt32();
            mL[2] = f.ReadInt32();
            mL[3] = f.ReadInt32();
            mH[0] = f.ReadInt32();
            mH[1] = f.ReadInt32();
            mH[2] = f.ReadInt32();
            mH[3] = f.ReadInt32();
            mSteps[0] = f.ReadFloat();
            mSteps[1] = f.ReadFloat();
            mSteps[2] = f.ReadFloat();
            mSteps[3] = f.ReadFloat();
            mSteps[4] = f.ReadFloat();
            mSteps[5] = f.ReadFloat();
            mSteps[6] = f.ReadFloat();
            mBars[0] = JB_ZJ_JJ.Read(f);
            mBars[1] = JB_ZJ_JJ.Read(f);
            // PList is not touched here, so on a newly constructed entity it stays null and the
            // first Draw builds geometry from the loaded values.
            mBars[2] = JB_ZJ_JJ.Read(f);
        }
        //第一跑水平长度
        [MethodImpl(MethodImplOptions.NoInlining)]
        private float LTL()
        { return mSteps[0] * mSteps[2]; }
        //第二跑起点X
        [MethodImpl(MethodImplOptions.NoInlining)]
        private float NBZ()
        { return LTL() + mSteps[6]; }
        //第二跑终点X
        [MethodImpl(MethodImplOptions.NoInlining)]
        private float NBY()
        { return NBZ() + mSteps[3] * mSteps[5]; }
        //平台面标高
        [MethodImpl(MethodImplOptions.NoInlining)]
        private float WBZ()
        { return mL[1] + mSteps[1] * (mSteps[2] + 1); }
        //顶面标高
        [MethodImpl(MethodImplOptions.NoInlining)]
        private float WBY()
        { return WBZ() + mSteps[4] * (mSteps[5] + 1); }
        //总宽度
        [MethodImpl(MethodImplOptions.NoInlining)]
        private float Width()
        { return NBY() + mL[2]; }

        //第一跑方向
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Vector2d GetDir2()
        {
            // Unit vector along the first flight from its tread width and riser height; the
            // defaults (280,150) have length about 317.6, giving roughly (0.882, 0.472).
            return (new Vector2d(mSteps[0], mSteps[1])).Normal();
        }

        //第二跑方向
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Vector2d GetDir3()
        {
            // Same construction for the second flight from its own tread and riser.
            return (new Vector2d(mSteps[3], mSteps[4])).Normal();
        }

        /// <summary>
        /// Draws the steps, outline, supports and bars inside a mirrored transform, then pops the
        /// mirror and places dimensions and text through InOrOut, MirrorPoint and DrawNum, which
        /// mirror x by hand so the text still reads normally. Each EditText number matches the tag
        /// ReceiveInput uses to change the same value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Geometry g)
        {
            // A constructed or loaded entity has no geometry until this point.
            if (PList == null)
            {
                GetPoints();
            }
            DimType dt = new DimType();
            dt.ArrowType = 1;
            dt.TextHeight = 100;
            dt.ArrowSize = 50;
            double da = Math.PI / 2;
            g.PushMatrix();
            try
            {
                g.Translated((InsP.To3d()));
                // Translating by -Width() and then scaling x by -1 sends local x to Width() - x,
                // the same mapping InOrOut and MirrorPoint apply once this matrix is popped.
                if (DivArrowX())
                {
                    g.PushMatrix();
                    g.Scaled(-1, 1, 1);
                    g.Translated(new Point3d(-Width(), 0, 0));
                }

                // Flight one starts at PList[11] on top of the left support and draws a riser then
                // a tread per step, then one more riser; with defaults it walks from (0,400) to
                // (840,850), and the last riser reaches 1000, the landing level.
                double x = PList[11].X, y = PList[11].Y;
                for (int i = 0; i < mSteps[2]; i++)
                {
                    g.DrawLine(x, y, x, y + mSteps[1]);
                    y += mSteps[1];
                    g.DrawLine(x, y, x + mSteps[0], y);
                    x += mSteps[0];
                }
                g.DrawLine(x, y, x, y + mSteps[1]);
                // Flight two starts at PList[8], the far end of the landing, and uses the same
                // walk; the line after the loop joins PList[10] to PList[8] as the landing top.
                x = PList[8].X;
                y = PList[8].Y;
                for (int i = 0; i < mSteps[5]; i++)
                {
                    g.DrawLine(x, y, x, y + mSteps[4]);
                    y += mSteps[4];
                    g.DrawLine(x, y, x + mSteps[3], y);
                    x += mSteps[3];
                }
                g.DrawLine(x, y, x, y + mSteps[4]);
                g.DrawLine(PList[10], PList[8]);
                //板底轮廓线
                g.DrawLine(PList[0], PList[1]);
                g.DrawLine(PList[1], PList[2]);
                g.DrawLine(PList[2], PList[3]);
                g.DrawLine(PList[3], PList[4]);
                g.DrawLine(PList[4], PList[5]);
                //右侧边界线
                Point2d mP2;
                // Right support outline is built from PList[6] and PList[5] using horizontal
                // offsets of mL[2] and a 100 step down.
                mP2 = PList[6] + Vector2d.XAxis * mL[2];
                g.DrawLine((PList[6]), (mP2 + (Vector2d.XAxis * mL[2])));
                mP2 -= Vector2d.YAxis * 100.0;
                g.DrawLine((mP2), (mP2 + (Vector2d.XAxis * mL[2])));
                g.DrawLine((mP2), (PList[5] + (Vector2d.XAxis * mL[2])));
                g.DrawLine((PList[5]), (PList[5] + (Vector2d.XAxis * mL[2])));

                //左侧边界线
                mP2 = PList[11] - Vector2d.XAxis * mL[0];
                // Left support outline is built the same way from PList[11] and PList[0] with
                // mL[0].
                g.DrawLine((PList[11]), (mP2 - (Vector2d.XAxis * mL[0])));
                mP2 -= Vector2d.YAxis * 100.0;
                g.DrawLine((mP2), (mP2 - (Vector2d.XAxis * mL[0])));
                g.DrawLine((mP2), (PList[0] - (Vector2d.XAxis * mL[0])));
                g.DrawLine((PList[0]), (PList[0] - (Vector2d.XAxis * mL[0])));
                // The current colour is saved so the bars can be drawn red and the colour restored
                // afterwards.
                Color tmpCr = g.GetColor();

                g.SetColor(255, 0, 0);

                // The four bar polylines from GetPoints are drawn as open lines.
                g.DrawPolyline(Ya0List, 10.0, false);
                g.DrawPolyline(Ya1List, 10.0, false);
                g.DrawPolyline(Ya2List, 10.0, false);
                g.DrawPolyline(PtbList, 10.0, false);
                g.SetColor(tmpCr);

                // Popped here so that the dimensions and text below are not drawn mirrored; they
                // mirror their own points instead.
                if (DivArrowX())
                {
                    g.PopMatrix();
                }
                g.EditText(1);
                // Horizontal dimensions measure along y = -100, with the dimension line at y =
                // -300: left support, flight one, landing, flight two, right support.
                Geometry.DrawRotatedDim(g, dt, InOrOut(-mL[0], -100.0), InOrOut(PList[0].X, -100.0), InOrOut(PList[0].X, -300.0), null, 0);
                g.EditText(12);
                // Flight text is tread width, count in brackets, then total, giving "280[3]840"
                // with defaults.
                Geometry.DrawRotatedDim(g, dt, InOrOut(PList[0].X, -100.0), InOrOut(PList[10].X, -100.0), InOrOut(PList[10].X, -300.0), mSteps[0] + "[" + mSteps[2] + "]" + mSteps[0] * mSteps[2], 0);
                g.EditText(9);
                Geometry.DrawRotatedDim(g, dt, InOrOut(PList[10].X, -100.0), InOrOut(PList[8].X, -100.0), InOrOut(PList[8].X, -300.0), null, 0);
                g.EditText(13);
                Geometry.DrawRotatedDim(g, dt, InOrOut(PList[8].X, -100.0), InOrOut(PList[6].X, -100.0), InOrOut(PList[6].X, -300.0), mSteps[3] + "[" + mSteps[5] + "]" + mSteps[3] * mSteps[5], 0);
                g.EditText(3);
                Geometry.DrawRotatedDim(g, dt, InOrOut(PList[6].X, -100.0), InOrOut(PList[6].X + mL[2], -100.0), InOrOut(PList[6].X + mL[2], -300.0), null, 0);
                // Vertical dimensions sit 100 left of the left support, and angle da turns them
                // upright.
                double x1 = PList[0].X - mL[0] - 100.0;
                g.EditText(2);
                Geometry.DrawRotatedDim(g, dt, InOrOut(x1, PList[0].Y), InOrOut(x1, PList[11].Y), InOrOut(x1 - 300.0, PList[11].Y), null, da);
                g.EditText(14);
                // Rise text counts risers, one more than treads, so defaults give "150[4]600"; tag
                // 14 in ReceiveInput takes this riser count and stores one less as the tread
                // count.
                Geometry.DrawRotatedDim(g, dt, InOrOut(x1, PList[11].Y), InOrOut(x1, PList[9].Y), InOrOut(x1 - 300.0, PList[9].Y), mSteps[1] + "[" + (mSteps[2] + 1) + "]" + mSteps[1] * (mSteps[2] + 1), da);
                g.EditText(15);
                Geometry.DrawRotatedDim(g, dt, InOrOut(x1, PList[8].Y), InOrOut(x1, PList[6].Y), InOrOut(x1 - 300.0, PList[6].Y), mSteps[4] + "[" + (mSteps[5] + 1) + "]" + mSteps[4] * (mSteps[5] + 1), da);
                // Right-side vertical dimension for mL[3], from PList[5] up to the top corner
                // PList[6].
                x1 = PList[5].X + mL[2] + 100.0;
                g.EditText(4);
                Geometry.DrawRotatedDim(g, dt, InOrOut(x1, PList[5].Y), InOrOut(x1, PList[6].Y), InOrOut(x1 + 300.0, PList[6].Y), null, da);

                //钢筋分段长度文字
                tmpCr = g.GetColor();
                g.SetColor(255, 0, 0);
                // Bar segment lengths: bottom bars use flag 9 and top bars flag 1; sloped pieces
                // turn with their flight angle, and landing pieces stay at angle 0.
                DrawNum(g, numsList[0], piepList[0], mAngle2, 9);
                DrawNum(g, numsList[1], piepList[1], 0, 9);
                DrawNum(g, numsList[2], piepList[2], mAngle3, 9);

                DrawNum(g, numsList[3], piepList[3], mAngle2, 1);
                DrawNum(g, numsList[4], piepList[4], 0, 1);
                DrawNum(g, numsList[5], piepList[5], mAngle3, 1);

                g.SetColor(tmpCr);


                // Slab thickness marks use short arrows, measured square to each flight or
                // vertically at the landing; the angle is the flight angle plus 90 degrees,
                // negated when mirrored.
                dt.ArrowSize = dt.BorderLen = dt.LineLen = 20;
                Vector2d dir2 = GetDir2();
                Vector2d pdir2 = dir2.Rotate90();
                Vector2d dir3 = GetDir3();
                Vector2d pdir3 = dir3.Rotate90();

                g.EditText(5);
                Geometry.DrawRotatedDim(g, dt, MirrorPoint(PList[1] + pdir2 * mH[0]), MirrorPoint(PList[1]), MirrorPoint(PList[1] + dir2 * 200), null, (mAngle2 + da) * (DivArrowX() ? -1 : 1));
                g.EditText(6);
                Geometry.DrawRotatedDim(g, dt, MirrorPoint(PList[2] + Vector2d.YAxis * mH[1]), MirrorPoint(PList[2]), MirrorPoint(PList[2] + Vector2d.XAxis * 200), null, da);
                g.EditText(7);
                Geometry.DrawRotatedDim(g, dt, MirrorPoint(PList[3] + pdir3 * mH[2]), MirrorPoint(PList[3]), MirrorPoint(PList[3] + dir3 * 200), null, (mAngle3 + da) * (DivArrowX() ? -1 : 1));
                //配筋信息

                Point2d dj = InOrOut(150, PList[6].Y - 150);

                // Reinforcement block starts 150 right of and 150 below the top corner, mirrored
                // in x, and each later line steps down 180.
                g.DrawString("配筋信息", dj.To3d(), 150, 0, 0.9, 2);
                g.EditText(8);
                // Edit tag 8 maps to mH[3], the only thickness value ReceiveInput allows above
                // 500.
                g.DrawString(mH[3].ToString(), dj.To3d(), 150, 0, 0.7, 0);
                dj.Y -= 180;
                g.DrawString("A1A2筋:", dj.To3d(), 150, 0, 0.9, 2);
                g.EditText(16);
                g.DrawString(mBars[0].RepString, dj.To3d(), 150, 0, 0.7, 0);
                dj.Y -= 180;
                g.DrawString("B1B2筋:", dj.To3d(), 150, 0, 0.9, 2);
                g.EditText(17);
                g.DrawString(mBars[1].RepString, dj.To3d(), 150, 0, 0.7, 0);
                dj.Y -= 180;


                g.DrawString("侧筋:", dj.To3d(), 150, 0, 0.9, 2);
                g.EditText(18);
                g.DrawString(mBars[2].RepString, dj.To3d(), 150, 0, 0.7, 0);


                // The title block is centred under the stair span at y = -600 with a second row
                // 150 lower, and it is not mirrored.
                double middleX = NBY() / 2f;
                double textY = -600.0;
                g.EditText(19);
                g.DrawString(mName, new Point3d(middleX, textY, 0), 200.0, 0.0, 1.0, 1);
                textY -= 150;
                g.DrawString("缩平台板:", new Point3d(middleX - 500, textY, 0), 100.0, 0.0, 1.0, 2);
                g.EditText(10);
                g.DrawString(mNum + "", new Point3d(middleX - 500, textY, 0), 100.0, 0.0, 1.0, 0);
                g.DrawString("缩编号:", new Point3d(middleX, textY, 0), 100.0, 0.0, 1.0, 2);
                g.EditText(11);
                g.DrawString(HExtend + "", new Point3d(middleX, textY, 0), 100.0, 0.0, 1.0, 0);
                g.DrawString("级别直径:", new Point3d(middleX + 700, textY, 0), 100.0, 0.0, 1.0, 2);
                g.EditText(20);
                g.DrawString(mRemark, new Point3d(middleX + 700, textY, 0), 100.0, 0.0, 1.0, 0);

            }
            catch
            { }
            // Pairs with the PushMatrix at the start and is reached even when drawing throws,
            // since the catch swallows the error.
            g.PopMatrix();
        }
        /// <summary>
        /// Runs after the mirror matrix is popped, so when mirrored it moves the point to Width() -
        /// x itself and negates the angle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawNum(Geometry a, int N, Point2d P, double ang, int flag)
        {
            if (DivArrowX())
            {
                P.X = Width() - P.X;
                ang = -ang;
            }
            a.DrawString(N + "", P.To3d(), 100.0, ang, 0.7, flag);

        }
        //镜像时坐标
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point2d InOrOut(double x, double y)
        {
            // When mirrored, x becomes Width() - x; with defaults Width() is 3160 + 200 = 3360, so
            // x = 0 maps to 3360.
            if (DivArrowX())
            {
                x = Width() - x;
            }
            return new Point2d(x, y);
        }
        //点镜像
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point2d MirrorPoint(Point2d P)
        {
            // Same mapping as InOrOut applied to a whole point, with y unchanged.
            if (DivArrowX())
            {
                P.X = Width() - P.X;
            }
            return P;
        }

        /// <summary>
        /// Applies edited text to the value picked by tag: 1 to 11 take whole numbers, 12 to 15
        /// "size@count" pairs, 16 to 18 bar specs, 19 the name and 20 the length formula. A
        /// rejected value returns false and leaves the field as it was; an accepted one rebuilds
        /// geometry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool ReceiveInput(string txt, object data)
        {
            // data must be a boxed int; any other type makes this unboxing cast throw.
            int tag = (int)data;
            if (tag > 0 && tag < 12)
            {
                // The sign is dropped and the fraction truncated, so "-250.7" becomes 250.
                int vw1 = (int)(Math.Abs(Text.Val(txt)));
                if (tag < 5)
                {
                    // Tags 1 to 4 are support sizes mL[0..3], each at least 100.
                    if (vw1 < 100)
                    { return false; }
                    mL[tag - 1] = vw1;
                }
                else if (tag < 9)
                {
                    // Tags 5 to 7 are thicknesses mH[0..2] in 50..500; tag 8 is mH[3] and has only
                    // the lower limit.
                    if (vw1 < 50 || (tag != 8 && vw1 > 500))
                    { return false; }
                    mH[tag - 5] = vw1;
                }
                else if (tag == 9)
                {
                    // Tag 9 is the landing length mSteps[6], at least 200.
                    if (vw1 < 200)
                    { return false; }
                    mSteps[6] = vw1;
                }
                else if (tag == 10)
                {
                    if (vw1 < 1)
                    { return false; }
                    mNum = vw1;
                }
                else if (tag == 11)
                {
                    // Tag 11 is the bar offset HExtend: 10..50 and no more than half of flight
                    // one's thickness, which is 60 for the default 120 with integer division.
                    if (vw1 < 10 || vw1 > 50 || vw1 > mH[0] / 2)
                    { return false; }
                    HExtend = vw1;
                }
            }
            else if (tag < 16)
            {
                // Tags 12 to 15 need digits@digits with nothing else; the first number must be
                // 100..400 and the second 2..50.
                string rex = "^(\\d+)@(\\d+)$";
                if (Regex.IsMatch(txt, rex) == false)
                {
                    return false;
                }
                Match ma = Regex.Match(txt, rex);
                float vw1 = (float)(Text.Val(ma.Groups["1"].Value));
                int vw2 = (int)(Text.Val(ma.Groups["2"].Value));
                if (vw1 > 400 || vw1 < 100 || vw2 > 50 || vw2 < 2)//阀值不可修改
                {
                    return false;
                }
                // Tags 12 and 13 set tread width and tread count, while 14 and 15 set riser height
                // and riser count, stored as count minus one, so "150@4" gives 3 treads.
                if (tag == 12)
                {
                    mSteps[0] = vw1;
                    mSteps[2] = vw2;
                }
                else if (tag == 13)
                {
                    mSteps[3] = vw1;
                    mSteps[5] = vw2;
                }
                else if (tag == 14)
                {
                    mSteps[1] = vw1;
                    mSteps[2] = vw2 - 1;
                }
                else if (tag == 15)
                {
                    mSteps[4] = vw1;
                    mSteps[5] = vw2 - 1;
                }
            }
            else if (tag < 19)
            {
                // Bar text is normalised with JB.Replace and then parsed; a null result means no
                // bar spec was found.
                txt = JB.Replace(txt, true);
                JB_ZJ_JJ? nn = JB_ZJ_JJ.Extract(ref txt, false);
                if (nn == null)
                {
                    return false;
                }
                switch (tag)
                {
                    case 16:
                        mBars[0] = nn.Value; break;
                    case 17:
                        mBars[1] = nn.Value; break;
                    case 18:
                        mBars[2] = nn.Value; break;
                }
            }
            else if (tag == 19)
            {
                if (string.IsNullOrWhiteSpace(txt)) { return false; }
                mName = txt.Trim();
            }
            else if (tag == 20)
            {
                // The remark is the formula GetPoints evaluates with a bar diameter to get an
                // anchorage length; it is accepted only if evaluating it with 10 gives a non-zero
                // integer.
                int nzoj = (int)Exp.Eval(txt, false, "ET", 10);
                if (nzoj == 0)
                {
                    return false;
                }
                mRemark = txt.Trim();
            }
            else
            {
                return false;
            }
            // Every accepted edit rebuilds PList, the bar lines, the label positions and the
            // lengths.
            GetPoints();
            return true;
        }
        /// <summary>
        /// Two checkbox grips with data 1 for the bar-direction flag and 2 for the mirror flag, the
        /// numbers MoveGripPoints checks; their positions read PList, so geometry must already
        /// exist.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetGripPoints(List<Grip> grips)
        {
            // Placed 100 above the top corner, mirrored in local x, then shifted by InsP into
            // world coordinates.
            Point2d p = InOrOut(PList[6].X, PList[6].Y + InsP.Y + 100);
            p.X += InsP.X;
            CheckBoxGrip gp = new CheckBoxGrip(p, "翻转钢筋方向", 100, DivArrowY(), 1, false);
            grips.Add(gp);

            // The mirror checkbox sits under the middle of the span, 900 below the insertion
            // point, and is not mirrored.
            CheckBoxGrip gp1 = new CheckBoxGrip(new Point2d(InsP.X + NBY() / 2 - 100, InsP.Y - 900), "左右对称", 100, DivArrowX(), 2, false);
            grips.Add(gp1);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            if (g is CheckBoxGrip)
            {
                CheckBoxGrip tmp_gp = g as CheckBoxGrip;
                if ((int)(tmp_gp.Data) == 1)
                {
                    // Flipping changes the second flight's top bar, so geometry is rebuilt; the
                    // mirror flag only affects drawing and needs no rebuild.
                    DivArrowY(tmp_gp.Checked);
                    GetPoints();
                }
                else if ((int)(tmp_gp.Data) == 2)
                {
                    DivArrowX(tmp_gp.Checked);
                }
            }
        }
        //构建图元
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetPoints()
        {
            // Builds all derived geometry in local coordinates, with the origin at the bottom of
            // the left support's inner face. With defaults, flight two starts at x = 840 + 1200 =
            // 2040 and ends at 3160, the landing is at y = 400 + 150 × 4 = 1000, and the top is at
            // 1000 + 150 × 5 = 1750.
            PList = new Point2d[12];
            //第一跑方向
            Vector2d dir2 = GetDir2();
            Vector2d pDir2 = dir2.Rotate90();
            //第二跑方向
            Vector2d dir3 = GetDir3();
            Vector2d pDir3 = dir3.Rotate90();

            //与X轴的夹角
            mAngle2 = dir2.Angle();
            mAngle3 = dir3.Angle();

            // Turns a thickness measured square to a flight into a vertical depth; its size is
            // 1/cos of the slope, about 1.134 for 280 by 150 steps, so 120 becomes about 136.
            double kz_down = 1.0 / (pDir2 * Vector2d.YAxis);
            double kz_up = 1.0 / (pDir3 * Vector2d.YAxis);

            // Outline points: 0 origin, 11 foot of flight one at height mL[1], 10 and 9 flight
            // one's top tread corners at landing level, 8 start of flight two, 6 top-right corner,
            // 7 one riser below it, 5 bottom of the right support, 1 to 4 the soffit corners.
            PList[0] = new Point2d(0, 0);
            PList[8] = new Point2d(NBZ(), WBZ());

            PList[6] = new Point2d(NBY(), WBY());
            PList[7] = new Point2d(NBY(), WBY() - mSteps[4]);

            PList[4] = new Point2d(NBY(), PList[7].Y - kz_up * mH[2]);
            PList[5] = new Point2d(NBY(), PList[6].Y - mL[3]);

            // PList[1] is where flight one's soffit meets x = 0, PList[2] where it meets the
            // landing underside at WBZ - mH[1], and PList[3] where that underside meets flight
            // two's soffit through PList[4].
            PList[1] = new Point2d(0, mL[1] - kz_down * mH[0]);
            PList[2] = new Line2d(new Point2d(0, WBZ() - mH[1]), Vector2d.XAxis).IntersectPoint(new Line2d(PList[1], dir2));
            PList[3] = new Line2d(PList[2], Vector2d.XAxis).IntersectPoint(new Line2d(PList[4], dir3));

            PList[10] = new Point2d(LTL(), WBZ());
            PList[9] = new Point2d(LTL() + mSteps[0], WBZ());
            PList[11] = new Point2d(0, mL[1]);

            //第一跑底筋
            int len = (int)(Exp.Eval(mRemark, false, "ET", (object)mBars[0].ZJ));
            // len comes from evaluating mRemark with the first bar spec's diameter and is reused
            // for the second flight's bottom bar.
            Ya0List = new Point2d[3];
            // Flight one's bottom bar runs parallel to the soffit, HExtend inside it, starting on
            // the vertical x = -mL[0] at the outer face of the left support.
            Ya0List[0] = PList[1] + pDir2 * HExtend;
            Ya0List[0] = new Line2d(new Point2d(-mL[0], 0), Vector2d.YAxis).IntersectPoint(new Line2d(Ya0List[0], dir2));
            Ya0List[1] = new Line2d(Ya0List[0], dir2).IntersectPoint(new Line2d(PList[2], Vector2d.XAxis));
            // The bar climbs past the landing underside to 10 under the landing's top offset; that
            // sloped stretch counts against len, and the rest, at least 50, runs level into the
            // landing. With defaults the climb is 970 - 880 = 90, about 190 along the slope, so a
            // len of 400 leaves a 210 leg.
            Ya0List[2] = new Line2d(Ya0List[0], dir2).IntersectPoint(new Line2d(new Point2d(0, WBZ() - HExtend - 10), Vector2d.XAxis));
            Vector2d v3 = Ya0List[2] - Ya0List[1];
            //delta误差偏移
            int delta = (int)(v3.Length());
            Ya0List[1] = Ya0List[2];
            Ya0List[2] = Ya0List[1] + Vector2d.XAxis * Math.Max(len - delta, 50);

            //第二跑底筋
            Vector2d Yg = Vector2d.OffSet(new Vector2d(-1, 0), dir3) * HExtend;
            // Flight two's bottom bar starts at the landing-flight two soffit corner shifted by
            // HExtend and runs level back toward flight one.
            Ya1List = new Point2d[4];
            Ya1List[1] = PList[3] + Yg;
            Ya1List[2] = new Line2d(Ya1List[1], Vector2d.XAxis).IntersectPoint(new Line2d(PList[2], dir2));
            // The level run ends at a line parallel to flight one, HExtend + 10 below its top
            // through PList[9]; the length past flight one's soffit counts against len, and the
            // rest, at least 50, goes down flight one's slope.
            Ya1List[3] = new Line2d(Ya1List[1], Vector2d.XAxis).IntersectPoint(new Line2d(PList[9] - pDir2 * (HExtend + 10), dir2));

            Vector2d v33 = Ya1List[2] - Ya1List[3];
            delta = (int)(v33.Length());
            Ya1List[2] = Ya1List[3];
            Ya1List[3] = Ya1List[2] - dir2 * Math.Max(len - delta, 50);

            // The upper end follows flight two to the vertical x = NBY + mL[2]/2 + 25, just past
            // the middle of the right support.
            Ya1List[0] = new Line2d(Ya1List[1], dir3).IntersectPoint(new Line2d(new Point2d(NBY() + mL[2] / 2 + 25f, 0), Vector2d.YAxis));

            //第一跑面筋
            len = (int)(Exp.Eval(mRemark, false, "ET", (object)mBars[1].ZJ));
            // The top bars use the length evaluated with the second bar spec's diameter.
            Yg = Vector2d.OffSet(new Vector2d(-1, 0), dir2) * HExtend;
            Ya2List = new Point2d[5];
            // Flight one's top bar lies HExtend below the top line through PList[9]; its low end
            // stops HExtend inside the left support face and then hooks down 15 diameters, never
            // below y = 0, so a 12 bar gives 180.
            Ya2List[2] = PList[9] - Yg;
            Ya2List[1] = new Line2d(new Point2d(-mL[0] + HExtend, 0), Vector2d.YAxis).IntersectPoint(new Line2d(Ya2List[2], dir2));
            Ya2List[0] = Ya2List[1] - Vector2d.YAxis * (mBars[1].ZJ * 15f);
            if (Ya2List[0].Y < 0)
            {
                Ya2List[0].Y = 0;
            }
            // The level landing leg runs past the start of flight two to a line HExtend + 10
            // inside its soffit; that extra piece counts against len, and the rest, at least 50,
            // continues up flight two.
            Ya2List[3] = new Line2d(Ya2List[2], Vector2d.XAxis).IntersectPoint(new Line2d(PList[8], dir3));
            Ya2List[4] = new Line2d(Ya2List[2], Vector2d.XAxis).IntersectPoint(new Line2d(PList[3] + pDir3 * (HExtend + 10), dir3));

            Vector2d v333 = Ya2List[3] - Ya2List[4];
            delta = (int)(v333.Length());
            Ya2List[3] = Ya2List[4];
            Ya2List[4] = Ya2List[3] + dir3 * Math.Max(len - delta, 50);


            //第二跑面筋
            PtbList = new Point2d[4];
            // Flight two's top bar lies HExtend below its top line and is slid along the slope to
            // landing level at PList[8].
            PtbList[1] = PList[8] - pDir3 * HExtend;
            PtbList[1] = new Line2d(PList[8], Vector2d.XAxis).IntersectPoint(new Line2d(PtbList[1], dir3));
            // The low end continues down the slope to HExtend + 10 above the landing underside;
            // that piece counts against len, and the rest, at least 50, runs level back into the
            // landing.
            PtbList[0] = new Line2d(new Point2d(0, PList[3].Y + HExtend + 10), Vector2d.XAxis).IntersectPoint(new Line2d(PtbList[1], dir3));

            Vector2d v444 = PtbList[0] - PtbList[1];
            delta = (int)(v444.Length());
            PtbList[1] = PtbList[0];
            PtbList[0] = PtbList[1] - Vector2d.XAxis * Math.Max(len - delta, 50);

            // The upper end meets the vertical HExtend inside the outer face of the right support.
            PtbList[2] = new Line2d(new Point2d(PList[6].X + mL[2] - HExtend, 0), Vector2d.YAxis).IntersectPoint(new Line2d(PtbList[1], dir3));
            // Without the flip flag the bar hooks down 15 diameters. With it, a full len measured
            // up the slope from x = PList[6].X is tested: if it would pass 10 below the top, the
            // bar bends HExtend below the top and runs level for the rest, and otherwise it ends
            // straight on the slope as a three-point line.
            if (!DivArrowY())
            {
                PtbList[3] = PtbList[2] - Vector2d.YAxis * (mBars[1].ZJ * 15f);
            }
            else
            {
                Point2d turnP = new Line2d(new Point2d(PList[6].X, 0), Vector2d.YAxis).IntersectPoint(new Line2d(PtbList[1], dir3));
                Point2d endP = turnP + dir3 * len;
                if (endP.Y > PList[6].Y - 10)
                {
                    PtbList[2] = turnP;
                    PtbList[3] = new Line2d(new Point2d(0, PList[6].Y - HExtend), Vector2d.XAxis).IntersectPoint(new Line2d(PtbList[1], dir3));
                    Vector2d v555 = PtbList[2] - PtbList[3];
                    delta = (int)(v555.Length());
                    PtbList[2] = PtbList[3];
                    PtbList[3] = PtbList[2] + Vector2d.XAxis * Math.Max(len - delta, 50);
                }
                else
                {
                    PtbList = new Point2d[] { PtbList[0], PtbList[1], endP };
                }
            }

            //钢筋长度文字位置
            piepList = new Point2d[6];
            // Each label sits at the midpoint of one bar segment, pushed HExtend + 10 to one side
            // for bottom bars and to the other side for top bars.
            piepList[0] = Ya0List[0].Mid(Ya0List[1]);
            piepList[1] = Ya1List[1].Mid(Ya1List[2]);
            piepList[2] = Ya1List[0].Mid(Ya1List[1]);

            piepList[3] = Ya2List[1].Mid(Ya2List[2]);
            piepList[4] = Ya2List[2].Mid(Ya2List[3]);
            piepList[5] = PtbList[1].Mid(PtbList[2]);

            piepList[0] -= pDir2 * (HExtend + 10);

            piepList[1] -= Vector2d.YAxis * (HExtend + 10);
            piepList[2] -= pDir3 * (HExtend + 10);

            piepList[3] += pDir2 * (HExtend + 10);
            piepList[4] += Vector2d.YAxis * (HExtend + 10);

            piepList[5] += pDir3 * (HExtend + 10);

            // Segment lengths in the same order as piepList, rounded through UtilityB.GetLen_1,
            // which Draw prints as text.
            numsList = new int[6];
            numsList[0] = UtilityB.GetLen_1((Ya0List[0] - Ya0List[1]).Length(), true);
            numsList[1] = UtilityB.GetLen_1((Ya1List[1] - Ya1List[2]).Length(), true);
            numsList[2] = UtilityB.GetLen_1((Ya1List[0] - Ya1List[1]).Length(), true);
            numsList[3] = UtilityB.GetLen_1((Ya2List[1] - Ya2List[2]).Length(), true);
            numsList[4] = UtilityB.GetLen_1((Ya2List[2] - Ya2List[3]).Length(), true);
            numsList[5] = UtilityB.GetLen_1((PtbList[1] - PtbList[2]).Length(), true);
        }
        //(钢筋线,配筋,根数,说明文字)
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ArrayList GetData(Point2d[] list, JB_ZJ_JJ jj, int numol, string ol)
        {
            // Builds one schedule entry: a seven-cell text row whose first cell the caller may
            // fill, the shape as integer x,y pairs relative to the bound's X1 and Y1, one rounded
            // length per segment, and a one-item string array.
            Bound2d array = new Bound2d(list);
            int[] array2 = new int[list.Length * 2];
            string[] array3 = new string[list.Length - 1];
            int nnn = 0;
            for (int i = 0; i < list.Length; i++)
            {
                array2[nnn++] = (int)(list[i].X - array.X1);
                // Y is negated, so higher points get smaller values; n points give 2n integers and
                // n - 1 lengths.
                array2[nnn++] = -(int)(list[i].Y - array.Y1);
                if (i > 0)
                {
                    array3[i - 1] = (UtilityB.GetLen_1((list[i] - list[i - 1]).Length(), true)) + "";
                }
            }
            ArrayList tab = new ArrayList();
            // The count cell gets "[" plus mNum appended when more than one set is built, for
            // example "8[2".
            tab.Add(new string[] {
                "",
                "取梯梁:7\r",
                "",
                jj.JBZJ + "",
                numol + (mNum > 1 ? "[" + mNum : ""),
                ol,
                ""
        });
            tab.Add(array2);

            tab.Add(array3);
            tab.Add(new string[] { "189" });
            return tab;
        }

        //获取钢筋统计表
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<object> WriteSheet()
        {
            // Returns five entries: the two bottom bars from mBars[0], the two top bars from
            // mBars[1], then a side-bar row from mBars[2]; only the first entry carries the name,
            // with a set count when mNum > 1.
            List<object> array = new List<object>();
            // The bar count across the slab uses mH[3] less 100 and each spec's spacing via
            // UtilityB.GetSL, and each pair of bars shares one count.
            int lenALL = mH[3] - 100;
            int gbLen1 = UtilityB.GetSL(lenALL, mBars[0].JJ, 0.3);
            ArrayList al = GetData(Ya0List, mBars[0], gbLen1, "剩余段水平筋l=" + mBars[0].JJ);
            ((string[])al[0])[0] = (mName + (mNum > 1 ? "[" + mNum + "套]" : "")); //名称 构件名称
            array.Add(al);
            array.Add(GetData(Ya1List, mBars[0], gbLen1, "多段线水平筋l=" + mBars[0].JJ));
            gbLen1 = UtilityB.GetSL(lenALL, mBars[1].JJ, 0.3);
            array.Add(GetData(Ya2List, mBars[1], gbLen1, "剩余段垂直筋L=" + mBars[1].JJ));
            array.Add(GetData(PtbList, mBars[1], gbLen1, "平台板处垂直筋L=" + mBars[1].JJ));
            int len;
            // The side-bar count sums GetSL over six edges, each shortened by 50: three soffit
            // segments, the line from the foot of flight one to PList[9], the landing top, and
            // flight two's top down to PList[7].
            Vector2d v = PList[1] - PList[2];
            len = (int)(v.Length());
            int gbLen2 = UtilityB.GetSL(len - 50, mBars[2].JJ, 0.3);
            Vector2d v1 = PList[2] - PList[3];
            len = (int)(v1.Length());
            gbLen2 += UtilityB.GetSL(len - 50, mBars[2].JJ, 0.3);
            Vector2d v2 = PList[3] - PList[4];
            len = (int)(v2.Length());
            gbLen2 += UtilityB.GetSL(len - 50, mBars[2].JJ, 0.3);
            Vector2d v3 = PList[11] - PList[9];
            len = (int)(v3.Length());
            gbLen2 += UtilityB.GetSL(len - 50, mBars[2].JJ, 0.3);
            Vector2d v4 = PList[9] - PList[8];
            len = (int)(v4.Length());
            gbLen2 += UtilityB.GetSL(len - 50, mBars[2].JJ, 0.3);
            Vector2d v5 = PList[8] - PList[7];
            len = (int)(v5.Length());
            gbLen2 += UtilityB.GetSL(len - 50, mBars[2].JJ, 0.3);

            // Totals above 4 drop by 4, and totals of 4 or less stay as they are.
            if (gbLen2 > 4)
            {
                gbLen2 -= 4;
            }

            // Side-bar length is the slab width less HExtend at each side, so defaults give 1500 -
            // 40 = 1460.
            lenALL = mH[3] - HExtend * 2;
            array.Add(new string[]{
                "",
                "取梯梁纵筋:2/4",
                lenALL.ToString(),
                mBars[2].JBZJ.ToString(),
                gbLen2 + (mNum > 1 ? "[" + mNum : ""),
                "l=(" + mBars[2].JJ,
                ""
            });

            return array;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Transform(Matrax3d m)
        {
            // Only InsP is transformed; all other geometry is local to it and needs no rebuild.
            InsP = InsP.Transform(m);
        }

        //插入命令
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void __DrawStairsMember_ET(Editor e)
        {
            // Starts from constructor defaults and places the entity with a jig; a cancelled
            // prompt returns before anything is added.
            StairsMember_ET ent = new StairsMember_ET();

            PromptPointResult ppr = e.GetPoint("\n 插入点-平台板入墙长(标准尺寸)", new PlaceEntityJig(ent));
            if (ppr.Status != PromptStatus.OK)
            {
                return;
            }
            ent.InsP = ppr.Value.To2d();

            // The addition is wrapped between StartRecord and EndRecord.
            e.StartRecord();
            e.AddEntity(ent, true);
            e.EndRecord();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StairsMember_ET()
        {
            // Defaults are two flights of 280 by 150 steps with 3 and 4 treads, a 1200 landing,
            // 200 and 400 supports, 120 slabs, width 1500 and offset 20; geometry is built later
            // by Draw or ReceiveInput.
            mName = "楼梯梯梁配筋";
            mRemark = "楼梯双层双向配筋";

            HExtend = 20;
            mNum = 1;
            mSteps = new float[] { 280, 150, 3, 280, 150, 4, 1200 };
            mL = new int[] { 200, 400, 200, 400 };
            mH = new int[] { 120, 120, 120, 1500 };
            mBars = new JB_ZJ_JJ[] { (JB_ZJ_JJ)"12@320", (JB_ZJ_JJ)"12@200", (JB_ZJ_JJ)"8" };
        }
    }
}
