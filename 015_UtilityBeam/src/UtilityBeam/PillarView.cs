/*
 * Draws one pillar on the drawing: an outline rectangle, the axis-number label, an aligned span
 * dimension and the left and right support texts. ComputeOutline builds all of these shapes from
 * the pillar's start and end, projected onto the reference ridge. It caches them in wqdPoints
 * while PillarData.needsUpdate stays true, and drawing, grips, panels, bounds and text hit tests
 * all read that cache. Text edits are tagged with EditText data that ReceiveInput later
 * dispatches, and the property setters pass values to PillarData and do nothing when it is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Grand;
using Snow;


using BeamSettings;
using ReferenceGrips;
using PanelControls;


namespace UtilityBeam
{

    /// <summary>
    /// 显示于图纸上柱的对象
    /// </summary>
    public class PillarView : Entity
    {
        /// <summary>
        /// 柱数据对象
        /// </summary>
        internal Pillar PillarData;
        /// <summary>
        /// 显示指示方向z 
        /// </summary>
        Vector2d hx;
        /// <summary>
        /// Cached ComputeOutline result: entry 0 is the top line, entry 1 the left and right text
        /// anchors, entry 2 the corners (s1,top), (s2,top), (s2,bottom), (s1,bottom).
        /// </summary>
        List<Point2d[]> wqdPoints;
        /// <summary>
        /// 构造函数
        /// </summary>
        public PillarView()
        {
            this.PillarData = null;
            this.hx = Vector2d.XAxis;
            this.wqdPoints = null;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="data"></param>
        public PillarView(Pillar data)
        {
            this.PillarData = null;
            this.hx = Vector2d.XAxis;
            this.wqdPoints = null;
            this.PillarData = data;
            this.hx =  PillarData.FindRidge().GetNormal();
        }

        /// <summary>
        /// 左支座原位
        /// </summary>
        [Category("原位标注"),EntityAttribute(Matching = true), DisplayName("左支座原位")]
        public string LeftTxt
        {
            get => this.PillarData.LeftTxt; set {
                if (PillarData == null) return;
                this.PillarData.SetText(value, 1, true);
            }
        }

        /// <summary>
        /// 右支座原位
        /// </summary>
        [Category("原位标注"), EntityAttribute(Matching = true), DisplayName("右支座原位")]
        public string RightTxt { get=> this.PillarData.RightTxt; set {
                if (PillarData == null) return;
                this.PillarData.SetText(value, 2, true);
            }
        }


        /// <summary>
        /// 柱轴号
        /// </summary>
        [EntityAttribute(Matching = true), Category("柱"), DisplayName("轴号")]
        public string ZhouHao
        {
            get => PillarData.ZhouHao; set
            {
                if (PillarData == null) return;
                PillarData.ZhouHao = value;
            }
        }

        /// <summary>
        /// 是否封顶
        /// </summary>
        [EntityAttribute(Matching = true), Category("柱"), DisplayName("封顶")]
        public bool IsFengDing
        {
            get => PillarData.IsFengDing; set
            {
                if (PillarData == null) return;
                PillarData.IsFengDing = value;
            }
        }



        /// <summary>
        /// 绘制柱
        /// </summary>
        /// <param name="g">平面</param>
        public override void Draw(Geometry g)
        {
            if (PillarData == null) return;
            g.SetColor(IsFengDing? VerClass.MainLine: VerClass.YellowMark);
            var wg = ComputeOutline();
            g.DrawPolyline(wg[2], 2,true);
            // The label centre is halfway between corners 0 and 1 in x and halfway between corners
            // 1 and 2 in y, which is the middle of the rectangle.
            var center = new Point3d(wg[2][0].X+ (wg[2][1].X- wg[2][0].X)*0.5, wg[2][1].Y + (wg[2][2].Y - wg[2][1].Y) * 0.5, 0);
            g.SetColor(PillarData.HasEmptyZhouHao() ? VerClass.DarkGrayLine : VerClass.WhiteText);
            // Tag 0 is an int, so text entered for this label reaches ReceiveInput's int branch
            // and becomes the new axis number.
            g.EditText(0);
            var label = ZhouHao;
            g.DrawString(label, center, 150, 0.0, VerClass.EffectiveScale(), 5);//注明轴号

            var p1 = wg[0][1] - wg[0][0];
            var nrm = p1.Normal();
            var mid = wg[0][0];
            g.SetColor(VerClass.GreenAccent);
            // The tag {rounded span length, -100} sends an edit of the dimension to
            // PillarData.SplitAtPositions with that length; a span of 5999.96 is passed as 6000.
            g.EditText(new object[] { GeometryHelpers.RoundToTenth(p1.Length()), -100 });
            Geometry.DrawAlignedDim(g, ref mid, ref p1, "L=文字高度*1.5", null, 700);

            if (VerClass.IsBusy)
            {
                g.SetColor(VerClass.GreenAccent);
            }
            g.DrawString("轴号:"+ label, (mid- p1.R()*10).To3d() , 150, nrm.Angle(Vector2d.XAxis), VerClass.EffectiveScale(), 9);//注明轴号
            //-----注明左右邻宽以及左右原位
            Ridge ridge = PillarData.LeftRidge;
            Ridge ridgeR = PillarData.RightRidge;

            if (ridge != null)
            {
                var txt = PillarData.LeftYeTxt;
                // LeftYeTxt is shown only as a prefix joined by "_" when LeftTxt is also
                // non-empty; otherwise LeftTxt alone is used, so LeftYeTxt with an empty LeftTxt
                // is not drawn.
                if (!string.IsNullOrEmpty(txt) && !string.IsNullOrEmpty(PillarData.LeftTxt)) txt += "_" + PillarData.LeftTxt; else
                    txt = PillarData.LeftTxt;
                txt = JB.Replace(txt, false);
                g.EditText(new object[] { PillarData.Position, 1 });
                // While VerClass.IsBusy is false, an empty text is replaced by the placeholder
                // "原位注写" in mode one, and ResetMode afterwards restores the mode for later
                // drawing.
                if (string.IsNullOrEmpty(txt) && !VerClass.IsBusy)
                {
                    GeometryHelpers.UseModeOne(g);
                    txt = "原位注写";
                    g.SetColor(VerClass.DarkGrayLine);
                }
                else
                    g.SetColor(VerClass.WhiteText);
                g.DrawMString(txt, wg[1][0].To3d(),150, 0, VerClass.EffectiveScale(),2);
                GeometryHelpers.ResetMode(g);
            }
            if (ridgeR != null)
            {
                var txt = PillarData.RightYeTxt;
                if (!string.IsNullOrEmpty(txt) && !string.IsNullOrEmpty(PillarData.RightTxt)) txt += "_" + PillarData.RightTxt; else
                    txt = PillarData.RightTxt;  
                txt = JB.Replace(txt, false);
                g.EditText(new object[] { PillarData.Position, 2 });
                if (string.IsNullOrEmpty(txt) && !VerClass.IsBusy)
                {
                    GeometryHelpers.UseModeOne(g);
                    txt = "原位注写";
                    g.SetColor(VerClass.DarkGrayLine);
                }
                else
                    g.SetColor(VerClass.WhiteText);
                g.DrawMString(txt, wg[1][1].To3d(), 150, 0,VerClass.EffectiveScale(), 0);
                GeometryHelpers.ResetMode(g);
            }
        }

        /// <summary>
        /// 绘制轴线
        /// </summary>
        /// <param name="g"></param>
        internal void DrawLeaders(Geometry g)
        {
            var wg = ComputeOutline();
            g.SetColor(VerClass.OliveLine);
            // Leader lines run from bottom corners 3 and 2 to the fixed Y given by
            // VerClass.PrimaryLoadValue; the same two corners carry the reference-line grips.
            g.DrawLine(wg[2][3].X, wg[2][3].Y, wg[2][3].X, VerClass.PrimaryLoadValue);
            g.DrawLine(wg[2][2].X, wg[2][2].Y, wg[2][2].X, VerClass.PrimaryLoadValue);
        }

        internal List<Point2d[]> ComputeOutline()
        {
            // The cache is reused only while PillarData.needsUpdate is true, and this method sets
            // that flag after each build; the caller gets a new list over the same arrays.
            if (this.wqdPoints != null&& this.PillarData.needsUpdate)
                return this.wqdPoints.ToList() ;
            Ridge refe = this.PillarData.FindRidge();
            Point2d start = refe.Start;
            Vector2d lstart = PillarData.Start - start;
            Vector2d lend = PillarData.End - start;
            Vector2d nv = refe.GetNormal();
            Vector2d no = nv.Rotate90();
            // The s values are positions along the ridge normal and the o values are offsets
            // across it, both measured from the reference ridge start.
            double s1 = GeometryHelpers.RoundToTenth(lstart * nv);
            double o1 = GeometryHelpers.RoundToTenth(lstart * no);
            double s2 = GeometryHelpers.RoundToTenth(lend * nv);
            double o2 = GeometryHelpers.RoundToTenth(lend * no);
            // Both offsets collapse to the one nearer the ridge, but the extremes are taken after
            // o1 is replaced. So o1=30, o2=-10 gives max and min of -10, while o1=-10, o2=30 gives
            // max 30 and min -10; the original o2 is kept as tmpomin2 for the right anchor.
            o1 = Math.Abs(o1) > Math.Abs(o2) ? o2 : o1;
            double tmpomax = Math.Max(o1, o2);
            double tmpomin = Math.Min(o1, o2);
            double tmpo = o1;
            double tmpomin2 = o2;
            o2 = o1;

            double hw = 0, hw2 = 0;
            if (PillarData.LeftRidge != null) hw = PillarData.LeftRidge.Width * 0.5;
            if (PillarData.RightRidge != null) hw2 = PillarData.RightRidge.Width * 0.5;
            if (hw == 0) hw = hw2;
            if (hw2 == 0) hw2 = hw;

            var rtn = new List<Point2d[]> ();

            if (PillarData.LeftRidge != null && PillarData.RightRidge != null)
            {
                // With both ridges present, the left ridge end's offset widens the extremes, and
                // if it lies below the common offset the left anchor uses the new minimum.
                var ht = (PillarData.LeftRidge.End - start) * no;
                tmpomax = Math.Max(tmpomax, ht);
                tmpomin = Math.Min(tmpomin, ht);
                if(ht - o2 < 0)
                {
                    tmpo = tmpomin;
                }
            }
            var minyv = o1 > o2 ? o1 : o2;
            minyv += (hw > hw2 ? hw : hw2)+50;
            // For a foundation beam the anchors flip to the other side of the offset (fx -1) and
            // sit 200 beyond the half width instead of 50.
            var fx = PillarData.view.IsFoundationBeam==true ? -1 :1;
            int jl = 50;
            if (fx == -1) jl += 150;
            rtn.Add(new Point2d[] { new Point2d(s1,minyv), new Point2d(s2, minyv) });
            rtn.Add(new Point2d[] { new Point2d(s1- 50, tmpo+(hw+ jl)*fx), new Point2d(s2 + 50, tmpomin2+(hw2+ jl) * fx) });
            // With only a left ridge of width 300, offsets 0, s1 0 and s2 6000, the top line is at
            // y 200, the anchors are (-50,200) and (6050,200), and the rectangle runs from y -225
            // to 225.
            var x =Math.Max(tmpomin + hw, tmpomax + hw2) + 75;
            var y = Math.Min(tmpomin - hw, tmpomax - hw2) - 75;
            rtn.Add(new Point2d[] { new Point2d(s1, x), new Point2d(s2, x), new Point2d(s2, y) , new Point2d(s1, y) });
            this.wqdPoints = rtn.ToList();
            this.PillarData.needsUpdate = true;
            return rtn;
        }

        /// <summary>
        /// 处理输入的文字
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool ReceiveInput(string txt, object data)
        {
            // Dispatches on the EditText tag: an int sets the axis number, an object[] whose
            // second item is -100 splits the pillar at its first item, and any other array goes
            // whole to PillarData.ReceiveInput.
            if (data is int) this.ZhouHao = txt;
            else
            {
                var d = data as object[];
                switch ((int)d[1])
                {
                    case -100:
                        this.PillarData.SplitAtPositions(txt, (int)d[0]);
                        break;
                    default:
                        this.PillarData.ReceiveInput(txt, data);
                        break;
                }
            }
            return true;
        }
        /// <summary>
        /// 写入
        /// </summary>
        /// <param name="f"></param>
        public override void WriteFiele(SnowFile f)
        {
            // ReadFiele reads back in this same order: left, right, axis number, 封顶.
            base.WriteFiele(f);
            f.WriteText(this.LeftTxt, VerClass.TextEncoding);
            f.WriteText(this.RightTxt, VerClass.TextEncoding);
            f.WriteText(this.ZhouHao, VerClass.TextEncoding);
            f.WriteBool(this.IsFengDing);
        }
        /// <summary>
        /// 读取
        /// </summary>
        /// <param name="f"></param>
        public override void ReadFiele(SnowFile f)
        {
            // Values are applied through the properties, so the same setters as interactive edits
            // run, and the values are dropped when PillarData is null.
            base.ReadFiele(f);
            this.LeftTxt = f.ReadText(VerClass.TextEncoding);
            this.RightTxt = f.ReadText(VerClass.TextEncoding);
            this.ZhouHao = f.ReadText(VerClass.TextEncoding);
            this.IsFengDing = f.ReadBool();
        }


        /// <summary>
        /// 获取编辑点集合
        /// </summary>
        /// <param name="grips"></param>
        public override void GetGripPoints(List<Grip> grips)
        {
            var wg = ComputeOutline();
            grips.Add(new ReferenceLineGrip(wg[2][3].To3d(), this));
            grips.Add(new ReferenceLineGrip(wg[2][2].To3d(), this));
        }


        /// <summary>
        /// 面板编辑点
        /// </summary>
        /// <param name="panels"></param>
        public override void GetGripPanels(List<GripPanel> panels)
        {
            var wg = ComputeOutline();
            panels.Add(new ModeSelectPanel(wg[2][3].Mid(wg[2][2]), PillarData));
        }

        /// <summary>
        /// 移动编辑点
        /// </summary>
        /// <param name="g"></param>
        /// <param name="offset"></param>
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            if(g is ReferenceLineGrip && g.entity.Equals(this))
            {
                var pt = g.Point + offset;
                // Releasing the grip adds a new ReferenceLine at the rounded drop X and the grip's
                // rounded Y plus 200 as a short, flagged true when dragged rightwards; the pillar
                // itself is not changed. The addition is wrapped in StartRecord and EndRecord on
                // the entity's document.
                var lineref = new ReferenceLine(GeometryHelpers.RoundToTenth(pt.X), (short)(GeometryHelpers.RoundToTenth(g.Point.Y)+200), g.Point.X < pt.X);
                var lens = g.entity.Doc();
                lens.StartRecord();
                lens.AddEntity(lineref);
                lens.EndRecord();
            }
        }


        /// <summary>
        /// 根据点获取支座原位文字
        /// </summary>
        /// <param name="point"></param>
        internal object[] GetTextAt(Point3d point)
        {
            // Returns null when LeftTxt and RightTxt are both null or empty.
            if (string.IsNullOrEmpty(this.LeftTxt + this.RightTxt)) return null;
            return getTxtFromPoint2(point);
        }

        //根据点获取对应编辑框文字
        private object[] getTxtFromPoint2(Point3d point)
        {
            // Reads the cached top line, so ComputeOutline must already have run. Points more than
            // 10 left of its start map to the left text, points more than 10 right of its end map
            // to the right text, and anything between gives null.
            if (point.X < wqdPoints[0][0].X - 10) return new object[] { this.LeftTxt, BeamText.支座左侧 };
            if (point.X > wqdPoints[0][1].X + 10) return new object[] { this.RightTxt, BeamText.支座右侧 };
            return null;
        }
        /// <summary>
        /// 设置点处文字
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="point"></param>
        internal void SetTextAt(object[] txt, Point3d point)
        {
            var txt0 = getTxtFromPoint2(point);
            if (txt0 == null) return;
            // When Z is 1, a source text already tagged for the side under the point is ignored,
            // so only a text from the other side is copied across.
            if (point.Z == 1 && object.Equals(txt0[1], txt[1])) return;
            switch ((BeamText)txt0[1])
            {
                case BeamText.支座左侧:
                    this.LeftTxt = (string)txt[0];
                    break;
                case BeamText.支座右侧:
                    this.RightTxt = (string)txt[0];
                    break;
            }
        }

        /// <summary>
        /// Top of the outline rectangle (corner 0 of ComputeOutline's third entry).
        /// </summary>
        internal double Y => ComputeOutline()[2][0].Y;

        /// <summary>
        /// Height of the outline rectangle, top less bottom (corners 0 and 3).
        /// </summary>
        internal double Height
        {
            get
            {
                Point2d[] box = ComputeOutline()[2];
                return box[0].Y - box[3].Y;
            }
        }

        //点到start位置的投影距离
        internal int[] GetSpanRange()
        {
            // Projects onto hx, which the data constructor takes from the ridge normal; the
            // default constructor uses the X axis. RoundToTenth rounds to whole units, so 1234.56
            // becomes 1235.
            Point2d start = PillarData.FindRidge().Start;
            Vector2d lstart = PillarData.Start - start;
            Vector2d lend = PillarData.End - start;
            var s1 = GeometryHelpers.RoundToTenth(lstart * hx);
            var s2 = GeometryHelpers.RoundToTenth(lend * hx);
            return new int[] { s1, s2 };
        }

        internal bool IsWithinSpan(Point3d point)
        {
            var id = GetSpanRange();
            var p0 = id[0];
            var p1 = id[1];
            // The range is half-open: with s1 0 and s2 6000, X 0 is inside and X 6000 is not.
            if (point.X < p0 || point.X >= p1) return false;
            return true;
        }

        //扩展边界范围
        internal void ExpandBounds(double[] d)
        {
            var wqd0 = ComputeOutline();
            var bound = new RooBound2d(wqd0[2].ToList());
            bound.AddRange(wqd0[1]);
            // Widens d in place with the rectangle and the text anchors: indices 0 and 1 take
            // minimum X and Y, indices 3 and 4 take maximum X and Y, and index 2 is left as it is.
            d[0] = Math.Min(d[0], bound.MinX);
            d[1] = Math.Min(d[1], bound.MinY);
            d[3] = Math.Max(d[3], bound.MaxX);
            d[4] = Math.Max(d[4], bound.MaxY);
        }
        //是否在X范围内
        internal bool FitsWithin(int[] d)
        {
            if (this.wqdPoints == null)
                this.wqdPoints = ComputeOutline();
            Bound2d bound = new Bound2d(wqdPoints[2].ToList());
            // Gives true only when the rectangle's X1 is at least d[0] and its X2 is at most d[1];
            // Y is not tested.
            if (bound.X1 < d[0]) return false;
            if (bound.X2 > d[1]) return false;
            return true;
        }
    }
}
