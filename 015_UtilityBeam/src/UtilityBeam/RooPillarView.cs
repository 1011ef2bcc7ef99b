/*
 * Presents one pillar support of a beam run as a drawable, editable entity built on the model's
 * Pillar data. Points are shifted by PrjVect and mapped by transform, through _P and PointRect,
 * into view coordinates. Rect reorders and caches the resulting arrays, which Draw, GetBounds and
 * IsInsideBounds all read. Typed input and file reads go back into the Pillar through the property
 * setters or its own ReceiveInput. For rebar, LayoutBeamBars takes the ridge views next to this
 * entity in the entity list, joins matching bars across the support and then anchors the remaining
 * bar ends at it with hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using System.ComponentModel;
using Snow;
using BeamRouting;
using BeamSettings;

namespace UtilityBeam
{
    /// <summary>
    /// 柱支座视图模型
    /// </summary>
    public class RooPillarView : Entity
    {
        /// <summary>
        /// Model data this view draws and edits; every setter returns without effect while it is
        /// null, so values assigned then are dropped.
        /// </summary>
        internal Pillar pillarData;//对应RooPillar

        /// <summary>
        /// Applied after the PrjVect shift to every point and direction this view produces, and to
        /// ridge normals when text angles are computed in Draw.
        /// </summary>
        internal Matrax3d transform;

        /// <summary>
        /// Leaves pillarData null, so Draw returns at once and every setter ignores its value until
        /// data is supplied.
        /// </summary>
        public RooPillarView()
        {
            pillarData = null;
            transform = Matrax3d.Normal;
        }

        /// <summary>
        /// Binds the view to a pillar and to the matrix that maps its shifted coordinates into view
        /// space.
        /// </summary>
        public RooPillarView(Pillar data, Matrax3d m)
        {
            pillarData = null;
            transform = Matrax3d.Normal;
            pillarData = data;
            transform = m;
        }

        /// <summary>
        /// 左侧支座原位标注
        /// </summary>
        [DisplayName("左支座原位"), Category("原位标注"), EntityAttribute(Matching = true)]
        public string LeftTxt
        {
            get { return pillarData.LeftTxt; }
            set
            {
                if (pillarData == null) return;
                // Side code 1 selects the left annotation; Draw uses the same code 1 in the edit
                // tag it registers for left-side text.
                pillarData.SetText(value, 1, true);
            }
        }

        /// <summary>
        /// 右侧支座原位标注
        /// </summary>
        [DisplayName("右支座原位"), Category("原位标注"), EntityAttribute(Matching = true)]
        public string RightTxt
        {
            get { return pillarData.RightTxt; }
            set
            {
                if (pillarData == null) return;
                // Side code 2 selects the right annotation, matching the code 2 in the right-side
                // edit tag registered in Draw.
                pillarData.SetText(value, 2, true);
            }
        }

        /// <summary>
        /// 轴号
        /// </summary>
        [DisplayName("轴号"), EntityAttribute(Matching = true), Category("柱")]
        public string AxisNumber
        {
            get
            {
                return pillarData.ZhouHao;
            }
            set
            {
                if (pillarData == null) return;
                pillarData.ZhouHao = value;
            }
        }

        /// <summary>
        /// 左侧投影偏移量
        /// </summary>
        Vector2d PrjVect
        {
            get 
            {
                // Negates the start of the ridge returned by FindRidge, so adding this vector
                // moves that start to the origin; a start at (1200, 300) gives (-1200, -300).
                Ridge l = pillarData.FindRidge();
                return new Vector2d(-l.Start.X, -l.Start.Y);
            }
        }

        /// <summary>
        /// Returns the pillar's start line mapped into view space by _P.
        /// </summary>
        internal Line2d StartLine()
        {
            return _P(pillarData.SLine);
        }

        /// <summary>
        /// Returns the pillar's end line mapped into view space by _P, the same way StartLine
        /// handles SLine.
        /// </summary>
        internal Line2d EndLine()
        {
            return _P(pillarData.ELine);
        }

        /// <summary>
        /// Index 2 of the cached Rect result is the closed outline ring, so the bounds cover the
        /// whole drawn outline including the margin of 50.
        /// </summary>
        internal RooBound2d GetBounds()
        {
            List<Point2d[]> rs = Rect();
            return new RooBound2d(rs[2]);
        }

        /// <summary>
        /// 绘制位图
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(Geometry g)
        {
            // Without pillar data there is nothing to draw, and the property reads below would
            // need it.
            if (pillarData == null) return;
            //原位标注
            g.SetColor(VerClass.YellowMark);

            // From Rect: [0] holds the text anchors (left, right, centre), [1] the centre line
            // points, [2] the closed outline ring.
            List<Point2d[]> _arr = Rect();
            g.DrawPolyline(_arr[2], 2, true);

            // An empty axis number is drawn in grey and a set one in white.
            g.SetColor(pillarData.HasEmptyZhouHao() ? VerClass.DarkGrayLine : VerClass.WhiteText);
            // The int tag 0 matches the int branch of ReceiveInput, which stores typed text as the
            // axis number.
            g.EditText(0);

            // The axis number is placed at the third text anchor, the midpoint of the first centre
            // line segment.
            g.DrawString(AxisNumber, _arr[0][2].To3d(), 150, 0, VerClass.EffectiveScale(), 5);

            g.SetColor(VerClass.GreenAccent);
            var s = pillarData.GetBeiZhu(true);
            // One aligned dimension per centre line segment: a centre line of n points gives n - 1
            // dimensions, so two points give one.
            for (int i = 0; i < _arr[1].Length - 1; i++)
            {
                Vector2d vect = _arr[1][i + 1] - _arr[1][i];
                Vector2d dir = vect.Normal();
                Point2d pt = _arr[1][i];
                // pt and vect are passed by ref, so the note drawn next uses whatever values
                // DrawAlignedDim leaves in them.
                Snow.Geometry.DrawAlignedDim(g, ref pt, ref vect, StringResources.StringTable.GetString2(30150), null, 1000d);

                if (VerClass.IsBusy)
                {
                    g.SetColor(VerClass.GreenAccent);
                }
                // The note text is drawn at an offset from pt, rotated to the segment direction.
                g.DrawString(s, (pt - vect.R() * 10d).To3d(), 150, dir.Angle(), VerClass.EffectiveScale(), 9);
            }

            Ridge la = pillarData.LeftRidge;
            Ridge ra = pillarData.RightRidge;
            // Left-side text is drawn only when a left ridge exists; otherwise the first text
            // anchor keeps its default value and is never used.
            if (la != null)
            {
                string ys = pillarData.LeftYeTxt;
                // The two parts are joined with a separator only when both are non-empty; in every
                // other case ys becomes LeftTxt alone.
                if (!string.IsNullOrEmpty(ys) && !string.IsNullOrEmpty(pillarData.LeftTxt))
                    ys += StringResources.StringTable.GetString2(30166) + pillarData.LeftTxt;
                else ys = pillarData.LeftTxt;

                // The replacement runs before the empty check, so the placeholder test sees the
                // text after JB.Replace.
                ys = JB.Replace(ys, false);

                // This object-array tag is not an int, so ReceiveInput forwards the typed text
                // with it to pillarData.ReceiveInput; the 1 marks the left side.
                g.EditText(new object[] { pillarData.Position, 1 });

                // An empty annotation gets a grey placeholder string when not busy; while busy, an
                // empty string is drawn in white instead.
                if (string.IsNullOrEmpty(ys) && VerClass.IsBusy == false)
                {
                    GeometryHelpers.UseModeOne(g);
                    ys = StringResources.StringTable.GetString2(30172);
                    g.SetColor(VerClass.DarkGrayLine);
                }
                else g.SetColor(VerClass.WhiteText);

                // The text angle comes from the left ridge normal mapped by transform, and the
                // text sits at the left anchor, 50 units outside the outline.
                g.DrawMString(ys, _arr[0][0].To3d(), 150, la.GetNormal().Transform(transform).Angle(), VerClass.EffectiveScale(), 2);

                GeometryHelpers.ResetMode(g);//恢复
            }
            // Mirrors the left branch with the right text parts, side code 2, and the right
            // anchor.
            if (ra != null)
            {
                string ys = pillarData.RightYeTxt;
                if (!string.IsNullOrEmpty(ys) && !string.IsNullOrEmpty(pillarData.RightTxt))
                    ys += StringResources.StringTable.GetString2(30184) + pillarData.RightTxt;
                else ys = pillarData.RightTxt;

                ys = JB.Replace(ys, false);

                g.EditText(new object[] { pillarData.Position, 2 });

                if (string.IsNullOrEmpty(ys) && VerClass.IsBusy == false)
                {
                    GeometryHelpers.UseModeOne(g);

                    ys = StringResources.StringTable.GetString2(30190);
                    g.SetColor(VerClass.DarkGrayLine);
                }
                else g.SetColor(VerClass.WhiteText);

                // Drawn at the right anchor, with its angle taken from the right ridge normal.
                g.DrawMString(ys, _arr[0][1].To3d(), 150, ra.GetNormal().Transform(transform).Angle(), VerClass.EffectiveScale(), 0);
                GeometryHelpers.ResetMode(g);//恢复
            }
        }

        /// <summary>
        /// Shifts the line's point by PrjVect and then maps both the point and the direction by
        /// transform; the direction is not shifted, because a translation does not change it.
        /// </summary>
        Line2d _P(Line2d a)
        {
            // Line2d is a value type, since it is used as Line2d? below, so these assignments
            // change only the local copy and the pillar's own line stays untouched.
            a.Point = a.Point + PrjVect;
            a.Point = a.Point.Transform(transform);
            a.Vector = a.Vector.Transform(transform);
            return a;
        }

        /// <summary>
        /// 获取矩形形状
        /// </summary>
        /// <returns>[0]左，[1]右，[2]中线，[3]文本位置</returns>
        private List<Point2d[]> PointRect(int mb)
        {
            //以支座投影中心点算
            RooBase r = pillarData;
            // Every collected point gets the same shift and mapping, so the outline lines up with
            // the lines produced by _P.
            Vector2d v = PrjVect;//偏移值
            List<Point2d> _stpo = new List<Point2d>();
            // Walks the chain of RooBase objects to the right, adding each start point, until the
            // next object is a BasePoint or a Ridge; that last object's end point closes the run.
            while (true)
            {
                _stpo.Add((r.Start + v).Transform(transform));
                if (r.RightObject is BasePoint || r.RightObject is Ridge)
                {
                    _stpo.Add((r.End + v).Transform(transform));
                    break;
                }
                // The cast assumes every right neighbour that is not a BasePoint or Ridge is a
                // RooBase; the walk follows that chain only.
                r = (RooBase)r.RightObject;
            }
            Ridge la = pillarData.LeftRidge;
            Ridge ra = pillarData.RightRidge;

            //支座宽度一半
            int bo = Math.Max(la == null ? 0 : la.Width, ra == null ? 0 : ra.Width) / 2;
            // Half of the wider side ridge plus the margin mb; integer division applies, so widths
            // 301 and 250 with mb 50 give 150 + 50 = 200.
            bo += mb;//外留大样

            List<Point2d> lp = null; List<Point2d> rp = null;
            Line2d? sl = null, el = null;
            // A cut line is used only when the end's angle is non-zero; square ends keep the plain
            // offset points.
            if (pillarData.startPoint.Angle != 0d)
                sl = _P(pillarData.SLine);
            // The end cut comes from the last pillar in the run, not from this one, because the
            // outline spans the whole chain walked above.
            Pillar ep = pillarData.LastPillar;
            if (ep.mEnd.Angle != 0d)
                el = _P(ep.ELine);
            //检查是直支座还是斜支座
            if (Math.Abs(_stpo[1].Y - _stpo[0].Y) < 5)
            {
                // A rise of less than 5 between the first two points counts as a straight support,
                // so the centre line is offset by bo to each side; the two offset calls differ
                // only in sign and in the last argument.
                lp = Snow.Utility.OffsetPolyline(_stpo, bo, 1).ToList();
                rp = Snow.Utility.OffsetPolyline(_stpo, -bo, 2).ToList();

                // Moves the first point of an offset line onto the start cut, along the line
                // through its first two points.
                Action<List<Point2d>, Line2d> fun1 = (p, L) =>
                {
                    Line2d l = new Line2d(p[1], p[0]);
                    p[0] = l.IntersectPoint(L);
                };
                // Moves the last point of an offset line onto the end cut, along the line through
                // its last two points.
                Action<List<Point2d>, Line2d> fun2 = (p, L) =>
                {
                    Line2d l = new Line2d(p[p.Count - 2], p[p.Count - 1]);
                    p[p.Count - 1] = l.IntersectPoint(L);
                };

                // Both offset sides are trimmed to the same cut, so the outline ends follow the
                // slanted end faces.
                if (sl != null)
                {
                    fun1(lp, (Line2d)sl);
                    fun1(rp, (Line2d)sl);
                }
                if (el != null)
                {
                    fun2(lp, (Line2d)el);
                    fun2(rp, (Line2d)el);
                }
            }
            else
            {
                // For a sloped support, only the first two collected points are used, and the
                // outline becomes a box aligned to the axes around them.
                var ssp = _stpo[0];
                var eep = _stpo[1];
                // Coordinates are rounded to a tenth before the box is built.
                double minx = GeometryHelpers.RoundToTenth(ssp.X);
                double miny = GeometryHelpers.RoundToTenth(ssp.Y);
                double maxx = GeometryHelpers.RoundToTenth(eep.X);
                double maxy = GeometryHelpers.RoundToTenth(eep.Y);

                //上下
                double ly = 0, ry = 0;
                // Half-widths of the side ridges; a missing ridge leaves 0 for its side.
                if (pillarData.LeftRidge != null) ly = pillarData.LeftRidge.Width * 0.5;
                if (pillarData.RightRidge != null) ry = pillarData.RightRidge.Width * 0.5;
                // A missing side borrows the other side's half-width; if both ridges are missing,
                // both stay 0.
                if (ly == 0) ly = ry;
                if (ry == 0) ry = ly;

                // Adds 75 beyond the taller or lower edge: miny 0, maxy 400, ly = ry = 150 gives
                // up = max(150, 550) + 75 = 625 and dp = min(-150, 250) - 75 = -225.
                double up = Math.Max(miny + ly, maxy + ry) + 75;
                double dp = Math.Min(miny - ly, maxy - ry) - 75;
                lp = new List<Point2d>
                {
                    new Point2d(minx,up), //tl
                    new Point2d(maxx,up)  //tr
                };
                rp = new List<Point2d>
                {
                    new Point2d(minx,dp),
                    new Point2d(maxx,dp)
                };
                // Halfway between the box edges; with the numbers above, mid = -225 + 850 * 0.5 =
                // 200.
                double mid = dp + (up - dp) * 0.5;
                // The centre line is replaced by a flat two-point line at mid, so later users see
                // a single segment.
                _stpo = new List<Point2d>
                {
                    new Point2d(minx,mid),
                    new Point2d(maxx,mid)
                };
            }
            // Entries for a missing side ridge keep their default value.
            Point2d[] tp = new Point2d[3];
            if (la != null) tp[0] = lp[0] - la.GetNormal() * 50;
            // lp.Last() is the far end of the first offset side, so the right anchor is 50 units
            // beyond the right end along the right ridge normal.
            if (ra != null) tp[1] = lp.Last() + ra.GetNormal() * 50;
            // The centre anchor uses only the first segment, even when the straight case collected
            // more points.
            tp[2] = _stpo[0].Mid(_stpo[1]);
            // Order here is left side, right side, centre line, text anchors; Rect reorders this
            // for its callers.
            return new List<Point2d[]>
            {
                lp.ToArray(),
                rp.ToArray(),
                _stpo.ToArray(),
                tp
            };
        }

        //缓存矩形
        List<Point2d[]> _rt = null;
        /// <summary>
        /// 具有记忆功能的Rect
        /// </summary>
        /// <returns></returns>
        private List<Point2d[]> Rect()
        {
            // A cached result is reused only when one exists and needsUpdate is true; a fresh
            // result is computed on the first call and whenever needsUpdate is false.
            if (_rt != null && pillarData.needsUpdate == true)
                return _rt.ToList();
            else
            {
                // A margin of 50 is added to the half support width for the drawn outline.
                var rs = PointRect(50);

                // Reordered to text anchors first, then the centre line, then the ring added
                // below.
                List<Point2d[]> _arr = new List<Point2d[]>
                {
                    rs[3],
                    rs[2],
                };

                // The left side runs forward and the right side is appended reversed, so together
                // they trace one closed ring around the support.
                var a = rs[0].ToList();
                var b = rs[1].ToList();
                b.Reverse();
                a.AddRange(b);
                _arr.Add(a.ToArray());

                // Marks the cached result as current, so the next call returns it until
                // needsUpdate is set to false.
                pillarData.needsUpdate = true;
                _rt = _arr.ToList();
                return _arr;
            }
        }

        /// <summary>
        /// 录入(支座数据录入前必须已经完成梁数据的初始化)
        /// </summary>
        /// <param name="txt">录入的信息</param> 
        /// <param name="data">记录进入状态的参数信息</param> 
        /// <returns></returns>
        public override bool ReceiveInput(string txt, object data)
        {
            // Input is always reported as accepted; the result does not depend on which branch
            // runs.
            bool ret = true;
            // An int tag, such as the 0 registered by Draw for the axis label, sets the axis
            // number; any other tag goes to the pillar model.
            if (data is int)
            {
                AxisNumber = txt;
            }
            else
            {
                // Needs pillarData, so this path requires the beam and support data to be set up
                // first.
                pillarData.ReceiveInput(txt, data);
            }
            return ret;
        }

        /// <summary>
        /// 写文件
        /// </summary>
        /// <param name="f"></param>
        public override void WriteFiele(SnowFile f)
        {
            // After the base data, the three texts are written in a fixed order that ReadFiele
            // must follow.
            base.WriteFiele(f);

            f.WriteText(LeftTxt, VerClass.TextEncoding);
            f.WriteText(RightTxt, VerClass.TextEncoding);
            f.WriteText(AxisNumber, VerClass.TextEncoding);
        }

        /// <summary>
        /// 读文件
        /// </summary>
        /// <param name="f"></param>
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);

            // Reads back in the same order through the setters; with no pillar data the values are
            // read and dropped, but the stream still moves past them.
            LeftTxt = f.ReadText(VerClass.TextEncoding);
            RightTxt = f.ReadText(VerClass.TextEncoding);
            AxisNumber = f.ReadText(VerClass.TextEncoding);
        }

        /// <summary>
        /// 获取边支的视图
        /// </summary>
        /// <param name="ents"></param>
        /// <param name="isLeft">是左边吗？</param>
        /// <returns></returns>
        private RooRidgeView GetSideRidgeView(List<Entity> ents, bool isLeft)
        {
            // Returns null when the pillar has no ridge on the requested side, so callers must
            // check for null.
            if (isLeft && pillarData.LeftRidge == null) return null;
            else if (!isLeft && pillarData.RightRidge == null) return null;

            // The neighbouring ridge views are taken to sit right before and right after this
            // entity in the list, and are cast to RooRidgeView on that basis.
            var id = ents.IndexOf(this);
            if (isLeft) return (RooRidgeView)ents[id - 1];
            else return (RooRidgeView)ents[id + 1];
        }

        /// <summary>
        /// 生成钢筋
        /// </summary>
        /// <param name="ents"></param>
        /// <param name="a"></param>
        internal void LayoutBeamBars(List<Entity> ents, BeamGangJinType a)
        {
            // Each side is null when the pillar has no ridge there; every step below checks this
            // before use.
            RooRidgeView LR = GetSideRidgeView(ents, true);
            RooRidgeView RR = GetSideRidgeView(ents, false);
            //剪力墙侧长
            int sv1 = pillarData.GetLength();
            int sv2 = RR != null ? RR.beamData.GetTotalLength() : 0;
            int sv3 = LR != null ? LR.beamData.GetTotalLength() : 0;
            // Joining across the support needs ridges on both sides; it runs before anchoring, so
            // anchoring sees the lists after ReplaceLine has swapped joined bars in.
            if (LR != null && RR != null)
            {//贯通筋处理 
                // The type 未知 acts as "all types": each block runs for it as well as for its own
                // type.
                if (a == BeamGangJinType.未知 || a == BeamGangJinType.上部筋)
                {
                    JoinTopBars(LR.topRightRebars, RR.topLeftRebars, RR);
                }
                // Bottom bars and waist bars are joined only when their setup flags allow it; top
                // bars are tried whenever the type matches.
                if ((a == BeamGangJinType.下部筋 || a == BeamGangJinType.未知) && GeometryHelpers.Setup.Main_DiJinTongChang)
                {
                    JoinBottomBars(LR.bottomRebars, RR.bottomRebars, RR);
                }

                if ((a == BeamGangJinType.左腰筋 || a == BeamGangJinType.未知) && GeometryHelpers.Setup.Main_YaoJinTongChang)
                {
                    JoinWaistBars(LR.sideWaistRebars, RR.sideWaistRebars, RR);
                }
            }
            // Anchoring runs for each side that has a ridge, whether or not joining ran.
            if (a == BeamGangJinType.未知 || a == BeamGangJinType.上部筋)
            {
                if (LR != null)
                {
                    AnchorLeftRidgeBars(LR.topRightRebars, BeamGangJinType.上部筋, LR, RR, sv3, sv1);
                }
                if (RR != null)
                {
                    AnchorRightRidgeBars(RR.topLeftRebars, BeamGangJinType.上部筋, RR, LR, sv2, sv1);
                }
            }
            if (a == BeamGangJinType.下部筋 || a == BeamGangJinType.未知)
            {
                if (LR != null)
                {
                    AnchorLeftRidgeBars(LR.bottomRebars, BeamGangJinType.下部筋, LR, RR, sv3, sv1);
                }
                if (RR != null)
                {
                    AnchorRightRidgeBars(RR.bottomRebars, BeamGangJinType.下部筋, RR, LR, sv2, sv1);
                }
            }
            if (a == BeamGangJinType.左腰筋 || a == BeamGangJinType.未知)
            {
                if (LR != null)
                {
                    AnchorLeftRidgeBars(LR.sideWaistRebars, BeamGangJinType.左腰筋, LR, RR, sv3, sv1);
                }
                if (RR != null)
                {
                    AnchorRightRidgeBars(RR.sideWaistRebars, BeamGangJinType.左腰筋, RR, LR, sv2, sv1);
                }
            }
        }

        /// <summary>
        /// Puts end hooks on bars of the left ridge that end at this pillar and have no hook yet.
        /// </summary>
        void AnchorLeftRidgeBars(List<BeamStrand> Lines, BeamGangJinType a, RooRidgeView LR, RooRidgeView RR, int sv3, int sv1)
        {
            var GjType = a;
            var _this = this;
            var rooRidge = LR;
            var ZhuLen = sv1;
            var CalcType = 2;
            // CalcType is 0 when there is no right ridge, 1 when the left ridge has no pillar on
            // its far left, and 2 otherwise.
            if (pillarData.RightRidge == null) CalcType = 0;
            else if (pillarData.LeftRidge != null)
                if (pillarData.LeftRidge.LeftPillar == null)
                    CalcType = 1;

            // The lambda below captures this variable, not its value, so each hook uses the LaeLen
            // set just before the ApplyRightHook call in the loop.
            int LaeLen = 0;

            // Callback for ApplyRightHook: computes a hook length and, if it is positive, builds
            // the end hook from the bar's last two points.
            Action<BeamStrand, Area3D, AreaEnum> fun = (rGangJin, JArea, AType) =>
            {
                int WanGouLen = GeometryHelpers.Setup.CalcWanGou(GjType, _this.pillarData.view.BeamType, rGangJin.Profile, rGangJin.Level - 1, LaeLen, rooRidge.beamData.
                    JieMian.Width, rooRidge.beamData.JieMian.MaxHeight, ZhuLen, CalcType, 0, rooRidge.beamData.Twist.IsN);
                //创建钩
                if (WanGouLen > 0) rGangJin.EndHook = HookModel.CreateFromPointsAlt(rGangJin.PointAt(-2).To3d(), rGangJin.PointAt(-1).To3d(), JArea, GjType, WanGouLen);
            };


            //锚固长度 包括弯起计算
            int Lae = GeometryHelpers.Setup.GetAnchorCoverLength(ZhuLen, GjType);
            //输入钢筋

            for (int i = 0; i < Lines.Count; i++)
            {
                // Only bars ending here without a hook and tagged with this pillar are processed;
                // the rest are skipped.
                BeamStrand rGangJin = Lines[i];
                if (rGangJin.EndPosition != ToolWeiZhiEnum.结束) continue;
                if (rGangJin.EndHook != null) continue; //已经生成钩子
                if (rGangJin.EndTag.Equals(pillarData) == false) continue;

                // The fourth argument is twice the pillar length when CalcType is 0, and the
                // CalcType value itself otherwise.
                int[] laelen = GeometryHelpers.Setup.CalcLae(GjType, rGangJin.Profile, sv3, CalcType == 0 ? ZhuLen * 2 : CalcType,
                    pillarData.view.BeamType, CalcType, rooRidge.beamData.Twist.IsN, false);

                //波浪筋长度定值处理
                int[] b = new int[] { Lae, 45 };
                // Top and bottom bars lengthen the base value by one setup step per level above
                // the first: for level 3 and a step of 25, b[0] = Lae + 50. Waist bars keep b[0] =
                // Lae.
                switch (GjType)
                {
                    case BeamGangJinType.上部筋:
                        {
                            b[0] = Lae + (rGangJin.Level - 1) * GeometryHelpers.Setup.ContractionAllowance;
                            break;
                        }
                    case BeamGangJinType.下部筋:
                        {
                            b[0] = Lae + (rGangJin.Level - 1) * GeometryHelpers.Setup.ZoomStep;
                            break;
                        }
                }


                // Must be set before the call, because the captured lambda reads it when
                // ApplyRightHook invokes it.
                LaeLen = laelen[0];
                rooRidge.ApplyRightHook(rGangJin, LaeLen, b, RR, GjType, CalcType, fun);
            }
        }

        /// <summary>
        /// Mirror of AnchorLeftRidgeBars for the right ridge: it handles bar starts at this pillar
        /// and builds start hooks from the first two points.
        /// </summary>
        void AnchorRightRidgeBars(List<BeamStrand> Lines, BeamGangJinType a, RooRidgeView RR, RooRidgeView LR, int sv2, int sv1)
        {
            var GjType = a;
            var _this = this;
            var rooRidge = RR;
            var ZhuLen = sv1;

            var CalcType = 2;
            // CalcType is 0 when there is no left ridge, 1 when the right ridge has no pillar on
            // its far right, and 2 otherwise.
            if (pillarData.LeftRidge == null) CalcType = 0;
            else if (pillarData.RightRidge != null)
                if (pillarData.RightRidge.RightPillar == null)
                    CalcType = 1;

            int LaeLen = 0;

            // Reads the captured LaeLen set in the loop, the same way as in the left-side method.
            Action<BeamStrand, Area3D, AreaEnum> fun = (rGangJin, JArea, AType) =>
            {
                int wg = GeometryHelpers.Setup.CalcWanGou(GjType, _this.pillarData.view.BeamType, rGangJin.Profile, rGangJin.Level - 1,
                    LaeLen, rooRidge.beamData.JieMian.Width, rooRidge.beamData.JieMian.MaxHeight, ZhuLen, CalcType, 0, rooRidge.beamData.Twist.IsN);
                //创建钩
                if (wg > 0) rGangJin.StartHook = HookModel.CreateFromPoints(rGangJin.PointAt(0).To3d(), rGangJin.PointAt(1).To3d(), JArea, GjType, wg);
            };

            //锚固长度 包括弯起计算
            int Lae = GeometryHelpers.Setup.GetAnchorCoverLength(ZhuLen, GjType);
            //输入钢筋

            for (int i = 0; i < Lines.Count; i++)
            {
                BeamStrand rGangJin = Lines[i];
                if (rGangJin.StartPosition != ToolWeiZhiEnum.开始) continue;
                if (rGangJin.StartHook != null) continue;//已经生成钩子
                // Bars are matched to this support by comparing their start tag with pillarData.
                if (rGangJin.StartTag.Equals(pillarData) == false) continue;

                int[] laelen = GeometryHelpers.Setup.CalcLae(GjType, rGangJin.Profile, sv2, CalcType == 0 ? ZhuLen * 2 : CalcType,
                    pillarData.view.BeamType, CalcType, rooRidge.beamData.Twist.IsN, false);

                //波浪筋长度定值处理
                int[] b = new int[] { Lae, 45 };
                switch (GjType)
                {
                    case BeamGangJinType.上部筋:
                        {
                            b[0] = Lae + (rGangJin.Level - 1) * GeometryHelpers.Setup.ContractionAllowance;
                            break;
                        }
                    case BeamGangJinType.下部筋:
                        {
                            b[0] = Lae + (rGangJin.Level - 1) * GeometryHelpers.Setup.ZoomStep;
                            break;
                        }
                }

                // Set before ApplyLeftHook so the callback uses this bar's value.
                LaeLen = laelen[0];
                rooRidge.ApplyLeftHook(rGangJin, LaeLen, LR, GjType, b, CalcType, fun);

            }
        }

        //筋1xy2，筋几左腰1x右1y右腰
        void JoinTopBars(List<BeamStrand> LeftData, List<BeamStrand> RightData, RooRidgeView _this)
        {
            // Both lists need at least one bar, because the first left bar serves as the sample
            // for the shared frame.
            if (LeftData == null || LeftData.Count == 0) return;
            if (RightData == null || RightData.Count == 0) return;
            #region 使用Ridge标准化 生成如下坐标系
            //生成标准化左右数据对象 坐标

            BeamStrand GJ1 = LeftData[0];//样本

            // The point o lies 100 below the sample's second-to-last point, so v1 is the vertical
            // direction and v2 leans toward the sample's last point.
            GangJinPoint o = GJ1.PointAt(-2) - Vector3d.ZAxis * 100;//生成一个垂足点  z轴向负数
            Vector3d v1 = (GJ1.PointAt(-2) - o).Normal();//获取z轴负向向量
            Vector3d v2 = (GJ1.PointAt(-1) - o).Normal();

            //垂向单元向量
            Vector3d vx = (v1 % v2).Normal();

            //获取这个坐标向xz平面投影的角度
            Vector3d v = vx % Vector3d.YAxis;
            // The rotation turns vx toward the Y axis by the angle acos(vx·Y), with v as the axis.
            double r = Math.Acos(vx * Vector3d.YAxis);
            Matrax3d m = Matrax3d.CreateRotate(v, r);
            #endregion
            #region 查找筋对应关系
            // Each left bar is tried against the right bars; a join ends the inner search and
            // moves on to the next left bar.
            for (int i = 0; i < LeftData.Count; i++)
            {
                BeamStrand lg = LeftData[i];
                if (lg.EndPosition != ToolWeiZhiEnum.结束) continue;
                if (lg.EndHook != null) continue; //已经生成钩子
                if (lg.EndTag.Equals(pillarData) == false) continue;

                //标准化左数据
                var SaL = Matrax3d.CreateTranslated(new Vector3d(-lg.PointAt(-2).X, -lg.PointAt(-2).Y, -lg.PointAt(-2).Z));

                //锚固用
                Point3d LP1, LP2;
                Vector3d LV1;
                Vector2d yw1;
                {
                    // Moves lg's second-to-last point to the origin and rotates, so LP1 is the
                    // origin and LP2 is lg's end in the frame.
                    GangJinPoint _point = lg.PointAt(-2);
                    _point = _point.Transform(SaL);
                    _point = _point.Transform(m);
                    LP1 = _point.To3d();
                    _point = lg.PointAt(-1);
                    _point = _point.Transform(SaL);
                    _point = _point.Transform(m);
                    LP2 = _point.To3d();
                }
                LV1 = (LP2 - LP1).Normal();
                // yw1 is a unit direction across the bar in the frame's XY plane, used for the
                // lateral distance checks below.
                yw1 = LV1.To2d().Rotate90();//以z轴负向为垂线

                for (int j = 0; j < RightData.Count; j++)
                {
                    BeamStrand rg = RightData[j];
                    // A partner must share level and profile, start at this pillar, and have no
                    // start hook yet.
                    if (lg.Level != rg.Level) continue;
                    if (lg.Profile != rg.Profile) continue;
                    if (rg.StartPosition != ToolWeiZhiEnum.开始) continue;
                    if (rg.StartHook != null) continue; //已经生成钩子
                    if (rg.StartTag.Equals(pillarData) == false) continue;

                    Point3d PA, PB;
                    {
                        GangJinPoint _point = rg.PointAt(0);
                        _point = _point.Transform(SaL);
                        _point = _point.Transform(m);
                        PA = _point.To3d();
                        // Candidates whose start lies more than 5 across the left bar in XY are
                        // not in line with it and are skipped.
                        if (Math.Abs(yw1 * (PA - LP2).To2d()) > 5) continue;
                        _point = rg.PointAt(1);
                        _point = _point.Transform(SaL);
                        _point = _point.Transform(m);
                        PB = _point.To3d();
                    }
                    //判断方向一致
                    Vector3d ve; Vector2d vew1;
                    ve = PA - PB;
                    // The end segments count as collinear when the cosine of their angle exceeds
                    // 0.9999, which is within about 0.81 degrees.
                    bool ifYL = Math.Abs(LV1 * ve.Normal()) > 0.9999;
                    if (ifYL)
                    {
                        // Collinear bars must also lie within 5 of each other across the line in
                        // the XZ plane of the frame.
                        vew1 = new Vector2d(LV1.X, LV1.Z).Normal().Rotate90();
                        if (Math.Abs(vew1 * (GeometryHelpers.ProjectToXZ(PA) - GeometryHelpers.ProjectToXZ(LP1))) > 5) continue;
                    }
                    else
                    {
                        //两直线交点
                        Line3d in1, in2;
                        {
                            GangJinPoint _point = lg.PointAt(-2);
                            Point3d p1 = _point.To3d();
                            _point = lg.PointAt(-1);
                            Point3d p2 = _point.To3d();
                            _point = rg.PointAt(1);
                            Point3d p3 = _point.To3d();
                            _point = rg.PointAt(0);
                            Point3d p4 = _point.To3d();
                            in1 = new Line3d(p1, p2);
                            in2 = new Line3d(p3, p4);
                        }
                        // For bars that are not collinear, the untransformed lines are intersected
                        // to find their meeting point.
                        Point3d ip = in1.Intersection(in2);

                        //向量判断方向
                        double c;
                        {
                            GangJinPoint _point = lg.PointAt(-2);
                            // The meeting point must lie ahead of lg's second-to-last point along
                            // its direction; otherwise, or if the check below fails, the whole
                            // method returns and the remaining left bars are not tried.
                            if ((ip - _point.To3d()) * in1.Vector > 0)
                            {
                                _point = lg.PointAt(-1);
                                Point2d tp1 = _point.To2dXZ();
                                Point2d ip2 = new Point2d(ip.X, ip.Z);
                                _point = rg.PointAt(0);
                                Point2d tp2 = _point.To2dXZ();
                                Vector2d ve1 = (tp1 - ip2).Normal();
                                Vector2d ve2 = (tp2 - ip2).Normal();
                                // Sums the unit vectors from the meeting point toward lg's end and
                                // rg's start in X-Z, and takes the Z part; a negative value stops
                                // the method.
                                c = (ve1 + ve2).Y;
                                if (c < 0) return;  //夹角不符合
                            }
                            else return;  //夹角不符合
                        }
                    }
                    //上下左右 符合要求
                    lg.JoinWith(rg, ifYL);
                    // After the join, lg takes rg's place in the right ridge view's list.
                    _this.ReplaceLine(rg, lg);
                    break;
                }
            }
        }
        #endregion

        //筋1xy2，筋几左腰1x右1y右腰
        void JoinBottomBars(List<BeamStrand> LeftData, List<BeamStrand> RightData, RooRidgeView _this)
        {
            // Same matching as JoinTopBars for bottom bars, with a tighter collinear limit and the
            // direction checks split into two steps.
            if (LeftData == null || LeftData.Count == 0) return;
            if (RightData == null || RightData.Count == 0) return;
            #region 使用Ridge标准化 生成如下坐标系
            //生成标准化左右数据对象 坐标

            BeamStrand GJ1 = LeftData[0];

            GangJinPoint o = GJ1.PointAt(-2) - Vector3d.ZAxis * 100;
            Vector3d v1 = (GJ1.PointAt(-2) - o).Normal();
            Vector3d v2 = (GJ1.PointAt(-1) - o).Normal();
            Vector3d vx = (v1 % v2).Normal();

            Vector3d v = vx % Vector3d.YAxis;
            double r = Math.Acos(vx * Vector3d.YAxis);
            Matrax3d m = Matrax3d.CreateRotate(v, r);
            #endregion
            #region 查找筋对应关系
            for (int i = 0; i < LeftData.Count; i++)
            {
                BeamStrand lg = LeftData[i];

                if (lg.EndPosition != ToolWeiZhiEnum.结束) continue;
                if (lg.EndHook != null) continue; //已经生成钩子
                if (lg.EndTag.Equals(pillarData) == false) continue;

                var SaL = Matrax3d.CreateTranslated(new Vector3d(-lg.PointAt(-2).X, -lg.PointAt(-2).Y, -lg.PointAt(-2).Z));

                //锚固用
                Point3d LP1, LP2;
                Vector3d LV1;
                Vector2d yw1;
                {
                    GangJinPoint _point = lg.PointAt(-2);
                    _point = _point.Transform(SaL);
                    _point = _point.Transform(m);
                    LP1 = _point.To3d();
                    _point = lg.PointAt(-1);
                    _point = _point.Transform(SaL);
                    _point = _point.Transform(m);
                    LP2 = _point.To3d();
                }
                LV1 = (LP2 - LP1).Normal();
                yw1 = LV1.To2d().Rotate90();//以z轴负向为垂线

                for (int j = 0; j < RightData.Count; j++)
                {
                    BeamStrand rg = RightData[j];
                    if (lg.Level != rg.Level) continue;
                    if (lg.Profile != rg.Profile) continue;
                    if (rg.StartPosition != ToolWeiZhiEnum.开始) continue;
                    if (rg.StartHook != null) continue; //已经生成钩子
                    if (rg.StartTag.Equals(pillarData) == false) continue;

                    Point3d PA, PB;
                    {
                        GangJinPoint _point = rg.PointAt(0);
                        _point = _point.Transform(SaL);
                        _point = _point.Transform(m);
                        PA = _point.To3d();
                        if (Math.Abs(yw1 * (PA - LP2).To2d()) > 5) continue;
                        _point = rg.PointAt(1);
                        _point = _point.Transform(SaL);
                        _point = _point.Transform(m);
                        PB = _point.To3d();
                    }
                    //判断方向一致
                    Vector3d ve; Vector2d vew1;
                    ve = PA - PB;
                    // 0.99996 allows about 0.51 degrees between the segments, tighter than the
                    // 0.9999 used for top bars.
                    bool ifYL = Math.Abs(LV1 * ve.Normal()) > 0.99996;
                    if (ifYL)
                    {
                        vew1 = new Vector2d(LV1.X, LV1.Z).Normal().Rotate90();
                        if (Math.Abs(vew1 * (GeometryHelpers.ProjectToXZ(PA) - GeometryHelpers.ProjectToXZ(LP1))) > 5) continue;
                    }
                    else
                    {
                        //两直线交点
                        Line3d in1, in2;
                        {
                            GangJinPoint _point = lg.PointAt(-2);
                            Point3d p1 = _point.To3d();
                            _point = lg.PointAt(-1);
                            Point3d p2 = _point.To3d();
                            _point = rg.PointAt(1);
                            Point3d p3 = _point.To3d();
                            _point = rg.PointAt(0);
                            Point3d p4 = _point.To3d();
                            in1 = new Line3d(p1, p2);
                            in2 = new Line3d(p3, p4);
                        }
                        Point3d ip = in1.Intersection(in2);
                        //向量判断方向
                        {
                            Point3d _point = ip;
                            GangJinPoint _point2 = lg.PointAt(-2);
                            // A meeting point at or behind lg's second-to-last point ends the
                            // whole method.
                            if ((_point - _point2.To3d()) * in1.Vector <= 0) return;  //夹角不符合
                        }
                        double c;
                        {
                            GangJinPoint _point = lg.PointAt(-1);
                            Point2d tp1 = _point.To2dXZ();
                            Point2d ip2 = new Point2d(ip.X, ip.Z);
                            _point = rg.PointAt(0);
                            Point2d tp2 = _point.To2dXZ();
                            Vector2d ve1 = (tp1 - ip2).Normal();
                            Vector2d ve2 = (tp2 - ip2).Normal();
                            c = (ve1 + ve2).Y;
                            if (c < 0) return;  //夹角不符合
                        }

                    }
                    lg.JoinWith(rg, ifYL);
                    _this.ReplaceLine(rg, lg);
                    break;
                }
            }
        }
        #endregion

        //筋1xy2，筋几左腰1x右1y右腰
        void JoinWaistBars(List<BeamStrand> LeftData, List<BeamStrand> RightData, RooRidgeView _this)
        {
            // Same matching as JoinBottomBars for waist bars, except partners are paired by
            // StartKind instead of level.
            if (LeftData == null || LeftData.Count == 0) return;
            if (RightData == null || RightData.Count == 0) return;
            #region 使用Ridge标准化 生成如下坐标系
            //生成标准化左右数据对象 坐标

            BeamStrand GJ1 = LeftData[0];

            GangJinPoint o = GJ1.PointAt(-2) - Vector3d.ZAxis * 100;
            Vector3d v1 = (GJ1.PointAt(-2) - o).Normal();
            Vector3d v2 = (GJ1.PointAt(-1) - o).Normal();
            Vector3d vx = (v1 % v2).Normal();

            Vector3d v = vx % Vector3d.YAxis;
            double r = Math.Acos(vx * Vector3d.YAxis);
            Matrax3d m = Matrax3d.CreateRotate(v, r);
            #endregion
            #region 查找筋对应关系
            for (int i = 0; i < LeftData.Count; i++)
            {
                BeamStrand lg = LeftData[i];

                if (lg.EndPosition != ToolWeiZhiEnum.结束) continue;
                if (lg.EndHook != null) continue; //已经生成钩子
                if (lg.EndTag.Equals(pillarData) == false) continue;

                var SaL = Matrax3d.CreateTranslated(new Vector3d(-lg.PointAt(-2).X, -lg.PointAt(-2).Y, -lg.PointAt(-2).Z));

                //锚固用
                Point3d LP1, LP2;
                Vector3d LV1;
                Vector2d yw1;
                {
                    GangJinPoint _point = lg.PointAt(-2);
                    _point = _point.Transform(SaL);
                    _point = _point.Transform(m);
                    LP1 = _point.To3d();
                    _point = lg.PointAt(-1);
                    _point = _point.Transform(SaL);
                    _point = _point.Transform(m);
                    LP2 = _point.To3d();
                }
                LV1 = (LP2 - LP1).Normal();
                yw1 = LV1.To2d().Rotate90();//以z轴负向为垂线

                for (int j = 0; j < RightData.Count; j++)
                {
                    BeamStrand rg = RightData[j];
                    // Waist bars pair by StartKind, then profile; their level is not compared.
                    if (lg.StartKind != rg.StartKind) continue;
                    if (lg.Profile != rg.Profile) continue;
                    if (rg.StartPosition != ToolWeiZhiEnum.开始) continue;
                    if (rg.StartHook != null) continue; //已经生成钩子
                    if (rg.StartTag.Equals(pillarData) == false) continue;

                    Point3d PA, PB;
                    {
                        GangJinPoint _point = rg.PointAt(0);
                        _point = _point.Transform(SaL);
                        _point = _point.Transform(m);
                        PA = _point.To3d();
                        if (Math.Abs(yw1 * (PA - LP2).To2d()) > 5) continue;
                        _point = rg.PointAt(1);
                        _point = _point.Transform(SaL);
                        _point = _point.Transform(m);
                        PB = _point.To3d();
                    }
                    //判断方向一致
                    Vector3d ve; Vector2d vew1;
                    ve = PA - PB;
                    // Uses the same 0.99996 collinear limit as bottom bars.
                    bool ifYL = Math.Abs(LV1 * ve.Normal()) > 0.99996;
                    if (ifYL)
                    {
                        vew1 = new Vector2d(LV1.X, LV1.Z).Normal().Rotate90();
                        if (Math.Abs(vew1 * (GeometryHelpers.ProjectToXZ(PA) - GeometryHelpers.ProjectToXZ(LP1))) > 5) continue;
                    }
                    else
                    {
                        //两直线交点
                        Line3d in1, in2;
                        {
                            GangJinPoint _point = lg.PointAt(-2);
                            Point3d p1 = _point.To3d();
                            _point = lg.PointAt(-1);
                            Point3d p2 = _point.To3d();
                            _point = rg.PointAt(1);
                            Point3d p3 = _point.To3d();
                            _point = rg.PointAt(0);
                            Point3d p4 = _point.To3d();
                            in1 = new Line3d(p1, p2);
                            in2 = new Line3d(p3, p4);
                        }
                        Point3d ip = in1.Intersection(in2);

                        //向量判断方向
                        {
                            Point3d _point = ip;
                            GangJinPoint _point2 = lg.PointAt(-2);
                            if ((_point - _point2.To3d()) * in1.Vector <= 0) return;  //夹角不符合
                        }
                        double c;
                        {
                            GangJinPoint _point = lg.PointAt(-1);
                            Point2d tp1 = _point.To2dXZ();
                            Point2d ip2 = new Point2d(ip.X, ip.Z);
                            _point = rg.PointAt(0);
                            Point2d tp2 = _point.To2dXZ();
                            Vector2d ve1 = (tp1 - ip2).Normal();
                            Vector2d ve2 = (tp2 - ip2).Normal();
                            c = (ve1 + ve2).Y;
                            if (c < 0) return;  //夹角不符合
                        }
                    }

                    //上下左右 符合要求
                    lg.JoinWith(rg, ifYL);
                    _this.ReplaceLine(rg, lg);

                    break;
                }
            }
        }
        #endregion

        /// <summary>
        /// 计算一个点是否在左右支座的投影区域内
        /// </summary>
        internal bool IsInsideBounds(Point2d a)
        {
            // Uses the cached outline ring, so the test includes the margin of 50 added in Rect.
            List<Point2d[]> rec = Rect();
            RooBound2d b = new RooBound2d(rec[2]);
            // Only the X range is checked and Y is ignored: with an outline from X 0 to 800, the
            // point (400, 5000) counts as inside.
            if (a.X > b.MaxX) return false;
            if (a.X < b.MinX) return false;
            return true;
        }
    }
}
