/*
 * Models a stair flight section as a drawable entity: stored dimensions, slope settings, three
 * JB_ZJ_JJ values and a flag byte are saved and loaded in one fixed order. RenewPts turns them
 * into an eleven-point outline (pts) and several rebar polylines with label positions and lengths.
 * Draw renders these, building them first if pts is null. ReceiveInput and MoveGripPoints change
 * the stored values by numeric id and then rebuild. WriteSheet reads the same derived arrays to
 * produce material rows, so it expects RenewPts to have run. The flip flag is applied only at draw
 * time, by mirroring x about Width.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Snow;
using Grand;
using EvroZo;

namespace EvroZo
{
    //楼梯
    public class StairsMember_DT : Entity
    {
        //插入点
        private Point2d insertPoint = new Point2d();
        //标注
        private string annotate = "";
        //梯段编号
        private string stairsId = "";
        //步数
        private int bushu = 20;
        //坡度步数
        private int pdBushu = 13;
        //坡度分数
        private int pdFenshu = 1;
        //参数
        //斜率(踏步宽，踏步高)，梯井宽，梯段宽，休息平台宽
        private float[] values = new float[4] { 280, 150, 600, 600 };
        //踏步宽，踏步宽向下，梯井长，休息平台长

        private int[] SL = new int[4] { 200, 400, 200, 400 };
        //休息平台高，踏步向下，踏步高，梯段向上长
        private int[] HG = new int[4] { 120, 120, 120, 1500 };
        //梯段结构
        private JB_ZJ_JJ[] jbzjs = new JB_ZJ_JJ[3]
        {
            (JB_ZJ_JJ)"HRB335 10-100 100",
            (JB_ZJ_JJ)"HRB335 8-100 100",
            (JB_ZJ_JJ)"α-300 50 50",
        };

        //标志
        private int owB5 = 0;
        /// <summary>
        /// Flip flag, bit 0x4 of owB5, toggled by checkbox grip 4. RenewPts never reads it; Draw,
        /// DrawLen and MirrorPoint map x to Width - x while it is set.
        /// </summary>
        private bool jgb0
        {
            get { return (this.owB5 & 0x4) == 0x4; }
            set { this.owB5 = ((this.owB5 & ~0x4) | (value ? 0x4 : 0)); }
        }
        /// <summary>
        /// Bit 0x1 of owB5, set from checkbox grip 2. When this or jgb2 is set, RenewPts merges the
        /// shbp0wd bar into szp0tzp.
        /// </summary>
        private bool jgb1
        {
            get { return (this.owB5 & 0x1) == 0x1; }
            set { this.owB5 = ((this.owB5 & ~0x1) | (value ? 0x1 : 0)); }
        }
        /// <summary>
        /// Bit 0x2 of owB5, set from checkbox grip 3. It changes the bottom board outline in Draw,
        /// several bar start points in RenewPts, and the hook lengths in WriteSheet.
        /// </summary>
        private bool jgb2
        {
            get { return (this.owB5 & 0x2) == 0x2; }
            set { this.owB5 = ((this.owB5 & ~0x2) | (value ? 0x2 : 0)); }
        }

        /// <summary>
        /// The field order here must match ReadFiele exactly. owB5 is written as one byte, so only
        /// its low eight bits are kept; the three flags use bits 0 to 2.
        /// </summary>
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // A zero Int16 marker. ReadFiele reads it back and discards it.
            f.WriteInt16(0);//0标志

            f.WritePoint2d(insertPoint);
            f.WriteString(annotate);
            f.WriteString(stairsId);
            f.WriteByte((byte)this.owB5);
            f.WriteInt32(pdFenshu);
            f.WriteInt32(pdBushu);
            f.WriteInt32(bushu);

            f.WriteInt32(SL[0]);
            f.WriteInt32(SL[1]);
            f.WriteInt32(SL[2]);
            f.WriteInt32(SL[3]);

            f.WriteInt32(HG[0]);
            f.WriteInt32(HG[1]);
            f.WriteInt32(HG[2]);
            f.WriteInt32(HG[3]);

            f.WriteFloat(values[0]);
            f.WriteFloat(values[1]);
            f.WriteFloat(values[2]);
            f.WriteFloat(values[3]);

            jbzjs[0].Write(f);
            jbzjs[1].Write(f);
            jbzjs[2].Write(f);
        }
        /// <summary>
        /// Restores only the stored fields, in the order WriteFiele wrote them. The derived arrays
        /// (pts, rebar polylines, mps, lens) come only from RenewPts.
        /// </summary>
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            f.ReadInt16();//0标志

            insertPoint = f.ReadPoint2d();
            annotate = f.ReadString();
            stairsId = f.ReadString();
            this.owB5 = f.ReadByte();
            pdFenshu = f.ReadInt32();
            pdBushu = f.ReadInt32();
            bushu = f.ReadInt32();

            SL[0] = f.ReadInt32();
            SL[1] = f.ReadInt32();
            SL[2] = f.ReadInt32();
            SL[3] = f.ReadInt32();

            HG[0] = f.ReadInt32();
            HG[1] = f.ReadInt32();
            HG[2] = f.ReadInt32();
            HG[3] = f.ReadInt32();

            values[0] = f.ReadFloat();
            values[1] = f.ReadFloat();
            values[2] = f.ReadFloat();
            values[3] = f.ReadFloat();

            jbzjs[0] = JB_ZJ_JJ.Read(f);
            jbzjs[1] = JB_ZJ_JJ.Read(f);
            jbzjs[2] = JB_ZJ_JJ.Read(f);
        }

        /// <summary>
        /// Horizontal run of the flight: tread width times pdBushu. With the defaults, 280 * 13 =
        /// 3640.
        /// </summary>
        private float KxL => values[0] * pdBushu;
        /// <summary>
        /// Rise uses one more riser than treads. With the defaults, 150 * 14 = 2100.
        /// </summary>
        private float KxH => values[1] * (pdBushu + 1);
        /// <summary>
        /// Overall horizontal extent, used as the mirror axis when flipped. With the defaults, 3640
        /// + 600 + 600 + 200 = 5040.
        /// </summary>
        private float Width => KxL + values[2] + values[3] + SL[2];//平台板距梯段板长度
        //方向
        private Vector2d KxLH => new Vector2d(values[0], values[1]).Normal();

        //绘制
        public override void Draw(Snow.Geometry g)
        {
            // Derived geometry is built lazily on the first draw. After that, only accepted edits
            // and grip toggles rebuild it.
            if (pts == null) RenewPts();

            var dm = new Snow.DimType
            {
                ArrowType = 1,
                TextHeight = 100,
                ArrowSize = 50
            };

            // 90 degrees in radians, passed as the rotation for the vertical dimensions.
            double angle = 90.0 / 180 * Math.PI;
            // This push is paired with the PopMatrix after the try/catch. Any exception while
            // drawing is swallowed and the outer matrix is still restored.
            g.PushMatrix();
            try
            {
                g.Translated(insertPoint.To3d());
                // When flipped, the outline and bars below are drawn under a mirror transform.
                // Dimensions and text are drawn after the inner pop and are mirrored by hand
                // through MirrorPoint and DrawLen.
                if (jgb0)
                {
                    g.PushMatrix();
                    g.Scaled(-1, 1, 1);
                    g.Translated(new Point3d(-Width, 0, 0));
                }

                // Steps start at pts[9]. Each pass draws a riser and then a tread. With the
                // defaults, x runs from 600 to 4240 (pts[8].X) and y from 400 to 2350.
                double x = pts[9].X, y = pts[9].Y;
                //绘制平台板板
                for (int i = 0; i < pdBushu; i++)
                {
                    g.DrawLine(x, y, x, y + values[1]);
                    y += values[1];
                    g.DrawLine(x, y, x + values[0], y);
                    x += values[0];
                }
                // This final riser makes pdBushu + 1 risers, matching KxH. With the defaults, y
                // ends at 2500, which is pts[6].Y.
                g.DrawLine(x, y, x, y + values[1]);//绘制上休息版边线

                var p = pts[6] + Vector2d.XAxis * SL[2];
                g.DrawLine(pts[8], p + Vector2d.XAxis * SL[2]); //上板边线
                // Drops by HG[2], the upper board thickness, to draw its underside.
                p -= Vector2d.YAxis * HG[2];
                g.DrawLine(p, p + Vector2d.XAxis * SL[2]); //上板底线              
                g.DrawLine(p, pts[5] + Vector2d.XAxis * SL[2]);//上板侧外边线
                g.DrawLine(pts[5], pts[5] + Vector2d.XAxis * SL[2]); //上板本体底边线
                //绘制梯段板
                g.DrawLine(pts[4], pts[5]); //上板斜边线
                //绘制底部平台板
                g.DrawLine(pts[0], pts[1]);
                // The flight soffit runs pts[1] to pts[2] to pts[3] to pts[4]. pts[2] and pts[3]
                // lie on one line parallel to the slope.
                g.DrawLine(pts[1], pts[2]);
                g.DrawLine(pts[2], pts[3]);
                g.DrawLine(pts[3], pts[4]); //最后边线

                p = pts[10] - Vector2d.XAxis * SL[0];
                g.DrawLine(pts[9], p - Vector2d.XAxis * SL[0]); //底板边线
                // Drops by HG[0], the bottom board thickness, which is also the height between
                // pts[10] and pts[1].
                p -= Vector2d.YAxis * HG[0];
                // With jgb2 set, the bottom board outline is closed differently: an outer vertical
                // edge, a line back to pts[1], and a vertical edge at p.
                if (jgb2)
                {
                    g.DrawLine(p - Vector2d.XAxis * SL[0], pts[0] - Vector2d.XAxis * SL[0]);
                    g.DrawLine(p, pts[1]);
                    g.DrawLine(p, p + Vector2d.YAxis * HG[0]);
                }
                else
                {
                    g.DrawLine(p, p - Vector2d.XAxis * SL[0]); //底板底线
                    g.DrawLine(p, pts[0] - Vector2d.XAxis * SL[0]);//底板侧外边线
                }
                g.DrawLine(pts[0], pts[0] - Vector2d.XAxis * SL[0]);//底板本体底边线

                //绘制结构钢筋
                Color color = g.GetColor();
                // Bars are drawn in red and the previous colour is restored afterwards. shbp0wd is
                // skipped when either flag is set, because RenewPts has then appended its points
                // to szp0tzp.
                g.SetColor(255, 0, 0);
                g.DrawPolyline(this.kgp0hgp, 10, false);//a字型
                g.DrawPolyline(this.xcpp0Nd, 10, false);//下错齿
                g.DrawPolyline(this.wzp0TH, 10, false);//温度钢筋
                g.DrawPolyline(this.szp0tzp, 10, false);//塑制钢筋
                if(!jgb1 && !jgb2) g.DrawPolyline(this.shbp0wd, 10, false);//尾端钢筋

                g.SetColor(color);

                // Closes the mirror pushed for the flip, so that later items are placed in plain
                // coordinates through MirrorPoint.
                if (jgb0) g.PopMatrix();

                // The number passed to EditText before each item matches the ReceiveInput id that
                // edits the value shown. For example, 1 is this SL[0] dimension from -SL[0] to 0,
                // and 9 is values[2], from pts[0] to pts[9].
                g.EditText(1);
                Snow.Geometry.DrawRotatedDim(g, dm, MirrorPoint(-SL[0], -100), MirrorPoint(pts[0].X, -100), MirrorPoint(pts[0].X, -300), null, 0);
                g.EditText(9);
                Snow.Geometry.DrawRotatedDim(g, dm, MirrorPoint(pts[0].X, -100), MirrorPoint(pts[9].X, -100), MirrorPoint(pts[9].X, -300), null, 0);
                g.EditText(13);
                // The text replaces the measured value with a tread width and count expression,
                // such as "280mm *13=3640". Id 13 parses the width and count part.
                Snow.Geometry.DrawRotatedDim(g, dm, MirrorPoint(pts[9].X, -100), MirrorPoint(pts[8].X, -100),
                    MirrorPoint(pts[8].X, -300), $"{values[0]}mm *{pdBushu}={KxL}", 0);
                g.EditText(10);
                Snow.Geometry.DrawRotatedDim(g, dm, MirrorPoint(pts[8].X, -100), MirrorPoint(pts[6].X, -100), MirrorPoint(pts[6].X, -300), null, 0);
                g.EditText(3);
                Snow.Geometry.DrawRotatedDim(g, dm, MirrorPoint(pts[6].X, -100), MirrorPoint(pts[6].X + SL[2], -100), MirrorPoint(pts[6].X + SL[2], -300), null, 0);

                x = pts[0].X - SL[0] - 100;
                g.EditText(2);
                Snow.Geometry.DrawRotatedDim(g, dm, MirrorPoint(x, pts[0].Y), MirrorPoint(x, pts[10].Y), MirrorPoint(x - 300, pts[10].Y), null, angle);
                g.EditText(14);
                // Riser dimension, shown with pdBushu + 1 as the count. For this reason id 14
                // subtracts one when it stores the count back.
                Snow.Geometry.DrawRotatedDim(g, dm, MirrorPoint(x, pts[10].Y), MirrorPoint(x, pts[6].Y), MirrorPoint(x - 300, pts[6].Y),
                    $"{values[1]}mm *{pdBushu + 1}={KxH}", angle);

                // Right-side vertical dimensions: SL[3] from pts[5] to pts[6] (id 4), then the
                // upper board thickness HG[2] (id 7).
                x = pts[5].X + SL[2] + 100;
                g.EditText(4);
                Snow.Geometry.DrawRotatedDim(g, dm, MirrorPoint(x, pts[5].Y), MirrorPoint(x, pts[6].Y), MirrorPoint(x + 300, pts[6].Y), null, angle);
                g.EditText(7);
                Snow.Geometry.DrawRotatedDim(g, dm, MirrorPoint(x, pts[6].Y - HG[2]), MirrorPoint(x, pts[6].Y), MirrorPoint(x + 100, pts[6].Y), null, angle);

                x = -SL[0] - 100;
                g.EditText(5);
                Snow.Geometry.DrawRotatedDim(g, dm, MirrorPoint(x, pts[1].Y), MirrorPoint(x, pts[10].Y), MirrorPoint(x - 100, pts[10].Y), null, angle);

                //设置钢筋颜色
                color = g.GetColor();
                g.SetColor(255, 0, 0);
                //画钢筋尺寸
                DrawLen(g, lens[0], mps[0], 0);
                DrawLen(g, lens[1], mps[1], tangle);
                DrawLen(g, lens[2], mps[2], 0);
                DrawLen(g, lens[3], mps[3], 0, 1);
                DrawLen(g, lens[4], mps[4], tangle, 1);
                if (!jgb1 && !jgb2) DrawLen(g, lens[5], mps[5], tangle, 1);
                DrawLen(g, lens[6], mps[6], 0, 1);

                g.SetColor(color);//还原钢筋颜色

                // Anchors a column of captions and values near the upper left, each row 180 lower.
                // The caption and the value share a point but use different alignment arguments.
                var nd = MirrorPoint(150, pts[6].Y - 150);
                g.DrawString("双向板钢筋网", nd.To3d(), 150, 0, 0.9, 2);
                g.EditText(6);
                g.DrawString(HG[1].ToString(), nd.To3d(), 150, 0, 0.7, 0);
                nd.Y -= 180;
                g.DrawString("梯梁钢筋", nd.To3d(), 150, 0, 0.9, 2);
                g.EditText(8);
                g.DrawString(HG[3].ToString(), nd.To3d(), 150, 0, 0.7, 0);
                nd.Y -= 180;
                g.DrawString("梯段板钢筋网", nd.To3d(), 150, 0, 0.9, 2);
                g.EditText(15);
                g.DrawString(jbzjs[0].RepString, nd.To3d(), 150, 0, 0.7, 0);
                nd.Y -= 180;
                g.DrawString("梯井钢筋网", nd.To3d(), 150, 0, 0.9, 2);
                g.EditText(16);
                g.DrawString(jbzjs[1].RepString, nd.To3d(), 150, 0, 0.7, 0);
                nd.Y -= 180;
                g.DrawString("上板钢筋网", nd.To3d(), 150, 0, 0.9, 2);
                g.EditText(17);
                g.DrawString(jbzjs[2].RepString, nd.To3d(), 150, 0, 0.7, 0);

                // Centred over the flight and both landings. This x is not passed through
                // MirrorPoint.
                x = (KxL + values[2] + values[3]) / 2.0f;
                y = -600;
                g.EditText(19);
                g.DrawString(annotate, new Point3d(x, y, 0), 200, 0, 1, 1);
                y -= 150; 
                g.DrawString("梯段编号", new Point3d(x - 500, y, 0), 100, 0, 1, 2);
                g.EditText(11);
                g.DrawString(pdFenshu.ToString(), new Point3d(x - 500, y, 0), 100, 0, 1, 0);
                g.DrawString("坡度步数", new Point3d(x, y, 0), 100, 0, 1, 2);
                g.EditText(12);
                g.DrawString(bushu.ToString(), new Point3d(x, y, 0), 100, 0, 1, 0);
                g.DrawString("坡度分数", new Point3d(x + 700, y, 0), 100, 0, 1, 2);
                g.EditText(18);
                g.DrawString(stairsId, new Point3d(x + 700, y, 0), 100, 0, 1, 0);
            }
            catch { }
            g.PopMatrix();
        }
        /// <summary>
        /// Draws an integer label at c. When flipped, x is mirrored about Width and the rotation is
        /// negated so sloped labels follow the mirrored bar. e is passed through as the last
        /// DrawString argument.
        /// </summary>
        void DrawLen(Snow.Geometry a, int b, Point2d c, double d, int e = 9)
        {
            if (jgb0)
            {
                c.X = Width - c.X;
                d = -d;
            }
            a.DrawString(b.ToString(), c.To3d(), 100, d, 0.7, e);
        }
        //翻转时镜像X坐标
        Point2d MirrorPoint(double a, double b)
        {
            if (jgb0)
            {
                a = Width - a;
            }
            return new Point2d(a, b);
        }
        //输入
        public override bool ReceiveInput(string txt, object data)
        {
            // data must be a boxed int; the ids match the EditText calls in Draw. A rejected value
            // returns false, leaves the fields unchanged and skips RenewPts.
            int id = (int)data;
            if (id > 0 && id < 13)
            {
                // The entry is taken as its absolute value and truncated to int before the range
                // checks.
                int v = (int)Math.Abs(Text.Val(txt));
                // Ids 1 to 4 map to SL[0] to SL[3], each at least 100.
                if (id < 5) //SL板
                {
                    if (v < 100) return false;
                    SL[id - 1] = v;
                }
                else if (id < 9) //HG
                {
                    // Ids 5 to 8 map to HG[0] to HG[3], each at least 50. All except HG[3] (id 8)
                    // are also capped at 500.
                    if (v < 50 || (id != 8 && v > 500)) return false;
                    HG[id - 5] = v;
                }
                else if (id < 11) //values
                {
                    // Ids 9 and 10 map to values[2] and values[3], because id - 7 gives 2 and 3.
                    if (v < 50) return false;
                    values[id - 7] = v;
                }
                else if (id == 11)
                {
                    if (v < 1) return false;
                    pdFenshu = v;
                }
                else if (id == 12)
                {
                    // bushu must be 10 to 50 and at most HG[0] / 2 (integer division). With HG[0]
                    // = 120 the limit is 60, so the cap of 50 applies.
                    if (v < 10 || v > 50 || v > HG[0] / 2) return false;
                    bushu = v;
                }
            }
            else if (id == 13 || id == 14)
            {
                // Accepts a number, then '*', then an integer, such as "300*12". The two named
                // groups give the size and the count.
                string z = @"^\s*(?<v1>[+-]?[0-9]*\.?[0-9]*)\s*[*]\s*(?<v2>[0-9]*)\s*$";
                if (!Regex.IsMatch(txt, z)) return false;
                var ma = Regex.Match(txt, z);
                float val1 = (float)Text.Val(ma.Groups["v1"].Value);
                int val2 = (int)Text.Val(ma.Groups["v2"].Value);
                // Size must be 20 to 1000 and count 2 to 50. Otherwise nothing changes.
                if (val1 > 1000 || val1 < 20 || val2 > 50 || val2 < 2) return false;
                // Id 13 sets tread width and count directly. Id 14 gives a riser count, so
                // "160*15" sets values[1] = 160 and pdBushu = 14.
                if (id == 13)
                {
                    values[0] = val1;
                    pdBushu = val2;
                }
                else
                {
                    values[1] = val1;
                    pdBushu = val2 - 1;
                }
            }
            else if (id > 14 && id < 18)
            {
                // Ids 15 to 17 replace jbzjs[0] to jbzjs[2]. If Extract yields no value, the old
                // entry is kept.
                txt = JB.Replace(txt, true);
                var jjbzj = JB_ZJ_JJ.Extract(ref txt, false);
                if (!jjbzj.HasValue) return false;
                jbzjs[id - 15] = jjbzj.Value;
            }
            else if (id == 19)
            {
                if (string.IsNullOrWhiteSpace(txt)) return false;
                annotate = txt.Trim();
            }
            else if (id == 18)
            {
                // Accepted only when Exp.Eval gives a nonzero result. The trimmed text is stored,
                // and RenewPts evaluates it again with other arguments to get bar lengths.
                int v = (int)Exp.Eval(txt, false, new object[] { "EL", 10 });
                if (v == 0) return false;
                stairsId = txt.Trim();
            }
            else return false;
            
            // Every accepted edit rebuilds the derived geometry, so Draw and WriteSheet see the
            // new values.
            RenewPts();
            return true;
        }

        //抓手
        public override void GetGripPoints(List<Grip> grips)
        {
            // Grip positions are in world space: the local point is mirrored if flipped, then
            // offset by insertPoint. The flip grip sits at the centre of the span, so it is not
            // mirrored. The Data values 2, 3 and 4 are read back in MoveGripPoints.
            var p = MirrorPoint(150, insertPoint.Y + pts[6].Y - 150 - 900);
            var p2 = MirrorPoint(-SL[0], insertPoint.Y + SL[1] + 200);
            p.X += insertPoint.X;
            p2.X += insertPoint.X;
            var g0 = new CheckBoxGrip(p, "上板是否双侧", 100, jgb1, 2);
            grips.Add(g0);
            var g1 = new CheckBoxGrip(p2, "底板是否双侧", 100, jgb2, 3);
            grips.Add(g1);
            var g2 = new CheckBoxGrip(new Point2d(insertPoint.X + (KxL + values[2] + values[3]) / 2.0f - 100, insertPoint.Y - 900), "翻转方向", 100, jgb0, 4);
            grips.Add(g2);
        }

        //抓手经过后
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            // Toggling jgb1 or jgb2 rebuilds the geometry because RenewPts depends on them. The
            // flip only changes drawing, so it needs no rebuild.
            if (g is CheckBoxGrip)
            {
                var g0 = g as CheckBoxGrip;
                if ((int)g0.Data == 2)
                {
                    jgb1 = g0.Checked;
                    RenewPts();
                }
                else if ((int)g0.Data == 3)
                {
                    jgb2 = g0.Checked;
                    RenewPts();
                }
                else if ((int)g0.Data == 4)
                {
                    jgb0 = g0.Checked;
                }
            }
        }

        //经过输入之后刷新坐标

        //绘图数据
        private Point2d[] kgp0hgp;//双向板钢筋网画法
        private Point2d[] xcpp0Nd; //下错齿钢筋
        private Point2d[] wzp0TH; //温度钢筋
        private Point2d[] szp0tzp; //塑制钢筋
        private Point2d[] shbp0wd; //上板钢筋

        private Point2d[] mps; //钢筋中点列表
        private int[] lens; //长列表

        /// <summary>
        /// Outline points built by RenewPts. Index 0 is the local origin, pts[6] is the top landing
        /// corner, and pts[9] is where the steps start.
        /// </summary>
        private Point2d[] pts;
        /// <summary>
        /// Angle of the slope direction. DrawLen uses it to rotate labels on sloped bars.
        /// </summary>
        private double tangle;
        void RenewPts()
        {
            pts = new Point2d[11];
            // kxlv is the unit slope direction (tread, riser). kxv is perpendicular to it and is
            // used to offset lines parallel to the slope.
            var kxlv = KxLH;
            var kxv = kxlv.Rotate90();

            tangle = kxlv.Angle();

            // Default trace: pts[1] = (0, 280), pts[10] = (0, 400), pts[9] = (600, 400), pts[6] =
            // (4840, 2500), pts[8] = (4240, 2500), pts[7] = (4520, 2500), pts[4] = (4840, 2380),
            // pts[5] = (4840, 2100).
            pts[0] = new Point2d();             //0
            pts[1] = new Point2d(0, SL[1] - HG[0]);    //1
            pts[10] = new Point2d(0, SL[1]);    //10
            pts[9] = new Point2d(values[2], SL[1]);//板外边线
            pts[6] = new Point2d(KxL + values[2] + values[3], pts[10].Y + KxH); //休息平台板斜边底部
            pts[8] = new Point2d(pts[6].X - values[3], pts[6].Y); //梯间下部 3
            pts[7] = new Point2d(pts[8].X + values[0], pts[6].Y); //梯间上部
            pts[4] = new Point2d(pts[6].X, pts[6].Y - HG[2]);  //左侧上休息板
            pts[5] = new Point2d(pts[6].X, pts[6].Y - SL[3]);   //上板底部

            // The soffit line is the slope line through pts[9], shifted by HG[1] along -kxv. It is
            // intersected with the horizontals through pts[1] and pts[4] to get pts[2] and pts[3].
            pts[2] = pts[9] - kxv * HG[1];
            pts[2] = new Line2d(pts[1], Vector2d.XAxis).IntersectPoint(new Line2d(pts[2], kxlv));
            pts[3] = new Line2d(pts[4], Vector2d.XAxis).IntersectPoint(new Line2d(pts[2], kxlv));

            // l is the target length for the next bars. bushu is used throughout as an offset
            // distance from board edges.
            int l = (int)Exp.Eval(stairsId, false, new object[] { "BL", jbzjs[0].ZJ });

            var vvv = Vector2d.OffSet(new Vector2d(-1.0, 0), kxlv) * bushu;

            kgp0hgp = new Point2d[4];
            kgp0hgp[0] = new Point2d(pts[1].X - SL[0] / 2 - 25, pts[1].Y + bushu);
            kgp0hgp[1] = pts[2] + vvv;
            kgp0hgp[2] = new Line2d(pts[3], Vector2d.XAxis).IntersectPoint(new Line2d(kgp0hgp[1], kxlv));//a字型钢筋中间点位置
            kgp0hgp[3] = new Line2d(new Point2d(0, pts[6].Y - bushu - 10), Vector2d.XAxis).IntersectPoint(new Line2d(kgp0hgp[1], kxlv));//a字型钢筋上部左边交点
            // The sloped part is measured between two intersections. The bar then continues
            // horizontally for the remaining length, at least 50. For example, l = 1000 and kkk =
            // 820 give a 180 tail; kkk of 950 or more gives 50.
            Vector2d kppp = kgp0hgp[2] - kgp0hgp[3];
            int kkk = (int)kppp.Length();
            kgp0hgp[2] = kgp0hgp[3];
            kgp0hgp[3] = kgp0hgp[2] + Vector2d.XAxis * Math.Max(l - kkk, 50);//到头后补偿
            if (jgb2)//如果上板钢筋是双向处理
            {
                kgp0hgp[0] = new Point2d(pts[1].X - SL[0] + bushu, pts[1].Y + bushu);
            }

            xcpp0Nd = new Point2d[3];
            xcpp0Nd[0] = new Point2d(pts[4].X + SL[2] / 2 + 25, pts[4].Y + bushu);//下错齿钢筋
            xcpp0Nd[1] = new Line2d(xcpp0Nd[0], Vector2d.XAxis).IntersectPoint(new Line2d(pts[2], kxlv));
            xcpp0Nd[2] = new Line2d(xcpp0Nd[0], Vector2d.XAxis).IntersectPoint(new Line2d(pts[7] - kxv * (bushu + 10), kxlv));
            kppp = xcpp0Nd[1] - xcpp0Nd[2];
            kkk = (int)kppp.Length();
            xcpp0Nd[1] = xcpp0Nd[2];
            xcpp0Nd[2] = xcpp0Nd[1] - kxlv * Math.Max(l - kkk, 50);//到头后补偿
            // With jgb2 set, if l exceeds SL[2] - 10, the bar starts SL[2] - bushu - 10 right of
            // pts[4] and gains a downward hook of max(50, remainder). For example, SL[2] = 200,
            // bushu = 20 and l = 300 give ttt = 130. Otherwise the bar starts l to the right.
            if (jgb2)//如果上板是双向处理
            {
                if (l > SL[2] - 10)
                {
                    xcpp0Nd[0] = new Point2d(pts[4].X + SL[2] - bushu - 10, pts[4].Y + bushu);
                    int ttt = Math.Max(50, l - (SL[2] - bushu - 10));
                    xcpp0Nd = new Point2d[4] { xcpp0Nd[0] - Vector2d.YAxis * ttt, xcpp0Nd[0], xcpp0Nd[1], xcpp0Nd[2] };
                }
                else
                {
                    xcpp0Nd[0] = new Point2d(pts[4].X + l, pts[4].Y + bushu);
                }
            }

            // l is evaluated again with the second bar diameter for the bars that follow.
            l = (int)Exp.Eval(stairsId, false, new object[] { "BH", jbzjs[1].ZJ });

            wzp0TH = new Point2d[4];
            wzp0TH[1] = new Point2d(pts[10].X - SL[0] + bushu * 2, pts[10].Y - bushu); //温度钢筋开始位置

            // The leg hangs down ZJ * 15 from the start and is clamped so it never goes below y =
            // 0.
            wzp0TH[0] = wzp0TH[1] - Vector2d.YAxis * (jbzjs[1].ZJ * 15);//温度钢筋结束位置
            if (wzp0TH[0].Y < 0)
            {
                wzp0TH[0].Y = 0;
            }

            wzp0TH[2] = new Line2d(wzp0TH[1], Vector2d.XAxis).IntersectPoint(new Line2d(pts[9] - kxv * bushu, kxlv));//温度钢筋结束第一位置
            wzp0TH[3] = new Line2d(wzp0TH[1], Vector2d.XAxis).IntersectPoint(new Line2d(pts[2] + kxv * (bushu + 10), kxlv));//温度钢筋开始第一位置
            kppp = wzp0TH[2] - wzp0TH[3];
            kkk = (int)kppp.Length();
            wzp0TH[2] = wzp0TH[3];
            wzp0TH[3] = wzp0TH[2] + kxlv * Math.Max(l - kkk, 50);//到头后补偿

            // With jgb2 set, both the start and the hanging leg are replaced; the leg length
            // becomes HG[0] - 2 * bushu.
            if (jgb2)//如果涉及上板钢筋双侧配置分析
            {
                wzp0TH[1] = new Point2d(pts[10].X - SL[0] + bushu, pts[10].Y - bushu);
                wzp0TH[0] = wzp0TH[1] - Vector2d.YAxis * (HG[0] - bushu * 2);
            }


            // kkk is reused here as an x position: the larger of a quarter of the span and
            // values[2] + KxL / 5. With the defaults, max(1210, 1328) = 1328.
            kkk = Math.Max((int)((values[2] + values[3] + KxL) / 4f), (int)(values[2] + KxL / 5.0f));
            szp0tzp = new Point2d[4];
            szp0tzp[1] = new Line2d(new Point2d(kkk, 0), Vector2d.YAxis).IntersectPoint(new Line2d(pts[9] - kxv * bushu, kxlv));
            szp0tzp[0] = szp0tzp[1] - kxv * (HG[1] - bushu * 2);//塑制钢筋开始结束位置
            szp0tzp[2] = new Line2d(pts[9], Vector2d.XAxis).IntersectPoint(new Line2d(szp0tzp[1], kxlv));
            szp0tzp[3] = new Line2d(new Point2d(0, pts[2].Y + bushu + 10), Vector2d.XAxis).IntersectPoint(new Line2d(szp0tzp[1], kxlv));//到头后补偿
            kppp = szp0tzp[2] - szp0tzp[3];
            kkk = (int)kppp.Length();
            szp0tzp[2] = szp0tzp[3];
            szp0tzp[3] = szp0tzp[2] - Vector2d.XAxis * Math.Max(l - kkk, 50);


            // l is reused as a distance back from pts[6].X, chosen by the same rule using
            // values[3]. With the defaults, this is also 1328.
            l = Math.Max((int)((values[2] + values[3] + KxL) / 4f), (int)(values[3] + KxL / 5.0f));
            shbp0wd = new Point2d[5];
            shbp0wd[2] = pts[7] - vvv;
            shbp0wd[1] = new Line2d(new Point2d(pts[6].X - l, 0), Vector2d.YAxis).IntersectPoint(new Line2d(shbp0wd[2], kxlv));
            shbp0wd[0] = shbp0wd[1] - kxv * (HG[1] - bushu * 2);//上板钢筋
            shbp0wd[3] = new Point2d(pts[6].X + SL[2] - bushu * 2, pts[6].Y - bushu);//钢筋终点位置
            shbp0wd[4] = shbp0wd[3] - Vector2d.YAxis * (jbzjs[1].ZJ * 15);//钢筋长度


            // Labels sit at segment midpoints, pushed bushu + 10 off the bar. When xcpp0Nd has a
            // hook (four points), label 2 moves to the next segment.
            mps = new Point2d[7];
            mps[0] = kgp0hgp[0].Mid(kgp0hgp[1]);
            mps[1] = kgp0hgp[1].Mid(kgp0hgp[2]);
            mps[2] = xcpp0Nd[0].Mid(xcpp0Nd[1]);

            if (xcpp0Nd.Length > 3)
                mps[2] = xcpp0Nd[1].Mid(xcpp0Nd[2]);

            mps[3] = wzp0TH[1].Mid(wzp0TH[2]);
            mps[4] = szp0tzp[1].Mid(szp0tzp[2]);
            mps[5] = shbp0wd[1].Mid(shbp0wd[2]);
            mps[6] = shbp0wd[2].Mid(shbp0wd[3]);
            mps[0] -= Vector2d.YAxis * (bushu + 10);
            mps[1] -= kxv * (bushu + 10);
            mps[2] -= Vector2d.YAxis * (bushu + 10);
            mps[3] += Vector2d.YAxis * (bushu + 10);
            mps[4] += kxv * (bushu + 10);
            mps[5] += kxv * (bushu + 10);
            mps[6] += Vector2d.YAxis * (bushu + 10);

            lens = new int[7];
            lens[0] = UtilityB.GetLen_1((kgp0hgp[0] - kgp0hgp[1]).Length());
            lens[1] = UtilityB.GetLen_1((kgp0hgp[1] - kgp0hgp[2]).Length());
            lens[2] = UtilityB.GetLen_1((xcpp0Nd[0] - xcpp0Nd[1]).Length());

            if (xcpp0Nd.Length > 3)
                lens[2] = UtilityB.GetLen_1((xcpp0Nd[1] - xcpp0Nd[2]).Length());

            lens[3] = UtilityB.GetLen_1((wzp0TH[1] - wzp0TH[2]).Length());
            lens[4] = UtilityB.GetLen_1((szp0tzp[1] - szp0tzp[2]).Length());
            lens[5] = UtilityB.GetLen_1((shbp0wd[1] - shbp0wd[2]).Length());
            lens[6] = UtilityB.GetLen_1((shbp0wd[2] - shbp0wd[3]).Length());

            // When either flag is set, szp0tzp becomes szp0tzp[3], szp0tzp[2], then shbp0wd[2..4],
            // giving one five-point bar. Label 4 then measures from szp0tzp[2] to shbp0wd[2].
            if (jgb1 || jgb2)
            {
                List<Point2d> list1;
                //尾端钢筋处理
                list1 = new List<Point2d>();
                for (int i = szp0tzp.Length - 1; i > 1; i--)
                {
                    list1.Add(szp0tzp[i]);
                }
                mps[4] = list1.Last().Mid(shbp0wd[2]);
                mps[4] += kxv * (bushu + 10);
                lens[4] = UtilityB.GetLen_1((list1.Last() - shbp0wd[2]).Length());

                for (int i = 2; i < shbp0wd.Length; i++)
                {
                    list1.Add(shbp0wd[i]);
                }

                szp0tzp = list1.ToArray();
            }
        }

        //钢筋材料表
        ArrayList GetCLWord(Point2d[] b, JB_ZJ_JJ c, int d, string e)
        {
            // Vertex offsets are taken from the Bound2d X1/Y1 corner, with Y negated, and stored
            // as x,y pairs. plens holds one length per segment, so an array of fewer than two
            // points leaves it empty.
            var b1 = new Bound2d(b);
            int[] vdls = new int[b.Length * 2];
            string[] plens = new string[b.Length - 1];
            int ppp = 0;
            for (int i = 0; i < b.Length; i++)
            {
                vdls[ppp++] = (int)(b[i].X - b1.X1);
                vdls[ppp++] = -(int)(b[i].Y - b1.Y1);
                if (i > 0)
                {
                    plens[i - 1] = UtilityB.GetLen_1((b[i] - b[i - 1]).Length()).ToString();
                }
            }
            var list = new ArrayList();
            // The row has seven cells. The count cell is d, followed by " * pdFenshu" when
            // pdFenshu exceeds 1.
            list.Add(new string[] { "", "I", "", c.JBZJ.ToString(), $"{d}{(this.pdFenshu > 1 ? " * " + this.pdFenshu : "")}", e, "" });
            list.Add(vdls);
            list.Add(plens);
            list.Add(new string[] { "5" });

            return list;
        }
        //输出
        public List<object> WriteSheet()
        {
            var list = new List<object>();

            // The bar count is based on HG[3] less 100 and each set's JJ. It is shared by the two
            // bars of jbzjs[0] and then by the bars of jbzjs[1].
            int s0 = HG[3] - 100;
            int cdl = UtilityB.GetSL(s0, jbzjs[0].JJ, 0.3);

            var list2 = GetCLWord(b: this.kgp0hgp, c: jbzjs[0], d: cdl, $"#L1 双向板上板钢筋网   {jbzjs[0].JJ}");
            (list2[0] as string[])[0] = annotate + (this.pdFenshu > 1 ? " 钢板用于双连接构件 数量" + this.pdFenshu + "件" : "");
            list.Add(list2);
            list.Add(GetCLWord(b: this.xcpp0Nd, c: jbzjs[0], d: cdl, $"#L2 双向板下板钢筋网   {jbzjs[0].JJ}"));

            cdl = UtilityB.GetSL(s0, jbzjs[1].JJ, 0.3);
            list.Add(GetCLWord(b: this.wzp0TH, c: jbzjs[1], d: cdl, $"#L3 梯井钢筋网   {jbzjs[1].JJ}"));
            list.Add(GetCLWord(b: this.szp0tzp, c: jbzjs[1], d: cdl, $"#L4 {(jgb1 || jgb2 ? "翻卷梯梁钢筋网" : "梯梁钢筋网")}   {jbzjs[1].JJ}"));
            if (!jgb1 && !jgb2)
                list.Add(GetCLWord(b: this.shbp0wd, c: jbzjs[1], d: cdl, $"#L5 梯梁翻卷钢筋网     {jbzjs[1].JJ}"));

            // The count for jbzjs[2] is summed over the outline segments, each shortened by 50.
            // With jgb2 set, the two bottom segments gain SL[0] - bushu.
            int l = (int)(pts[1] - pts[2]).Length();
            if (jgb2) l += SL[0] - bushu; //用于做弯钩

            cdl = UtilityB.GetSL(l - 50, jbzjs[2].JJ, 0.3);
            l = (int)(pts[2] - pts[3]).Length();
            cdl += UtilityB.GetSL(l - 50, jbzjs[2].JJ, 0.3);
            l = (int)(pts[3] - pts[4]).Length();
            cdl += UtilityB.GetSL(l - 50, jbzjs[2].JJ, 0.3);
            l = (int)(pts[9] - pts[10]).Length();
            if (jgb2) l += SL[0] - bushu; //用于做弯钩
            cdl += UtilityB.GetSL(l - 50, jbzjs[2].JJ, 0.3);
            l = (int)(pts[6] - pts[7]).Length();
            cdl += UtilityB.GetSL(l - 50, jbzjs[2].JJ, 0.3);
            // Which bar edges are counted follows the same flag condition that decides whether
            // shbp0wd stays separate.
            if (!jgb1 && !jgb2)
            {
                l = (int)(szp0tzp[1] - pts[9]).Length();
                cdl += UtilityB.GetSL(l - 50, jbzjs[2].JJ, 0.3);
                l = (int)(shbp0wd[1] - pts[7]).Length();
                cdl += UtilityB.GetSL(l - 50, jbzjs[2].JJ, 0.3);
            }
            else
            {
                l = (int)(pts[9] - pts[7]).Length();
                cdl += UtilityB.GetSL(l - 50, jbzjs[2].JJ, 0.3);
            }
            // Subtracts 4 only when the total is above 4, so small totals are left as they are.
            if (cdl > 4) cdl -= 4; //两侧有保护层

            s0 = HG[3] - bushu * 2;
            // This row is a bare string array with no shape data, unlike the GetCLWord entries.
            list.Add(new string[] { "", "J1 露天梯段板钢筋网", s0.ToString(), jbzjs[2].JBZJ.ToString(), $"{cdl}{(pdFenshu > 1 ? " * " + pdFenshu : "")}", "Ⅱ级钢 " + jbzjs[2].JJ, "" });
            return list;
        }

        //变换
        public override void Transform(Matrax3d m)
        {
            // Only the insert point is transformed; all drawing is relative to it.
            insertPoint = insertPoint.Transform(m);
        }

        public static void __DrawStairsMember_DT(Editor e)
        {
            var en = new StairsMember_DT();
            // Prompts for the insertion point with a placement jig. Any status other than OK ends
            // the command without adding anything.
            var pr = e.GetPoint("请指定插入点", new PlaceEntityJig(en));
            if (pr.Status != PromptStatus.OK) return;

            en.insertPoint = pr.Value.To2d();

            // The add is wrapped in StartRecord and EndRecord.
            e.StartRecord();
            e.AddEntity(en);
            e.EndRecord();
        }
    }
}
