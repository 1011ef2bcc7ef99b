/*
 * Models a beam as a chain of RooBase nodes that starts at head and is followed through
 * RightObject, or through RightPillar and RightRidge, until a BasePoint or null ends it; the walks
 * that switch on node type expect Ridge and Pillar nodes to alternate. Drawing, grips, text input
 * and grip moves all walk this chain, and they route node-specific work by matching a node's
 * Position against an index carried in grip or input data. The in-place annotation position is
 * kept in origin as an X/Y offset from head.Start, with its angle in Z. CreateGarvoria classifies
 * the beam from its ridges, pillars and overlapping roofs, and that result decides which edit
 * entities GetGarvoriaDataEntity builds, which form ShowEditForm opens and how DrawBeamLabels lays
 * out its summary. Static entry points build new beams from picked points, and the selection path
 * needs the static LayerSettings filled first and sets it back to null when point picking ends or
 * the start prompt is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using Snow;
using Grand;
using Snow.Forms;

namespace UtilityBeam
{
    /// <summary>
    /// 梁大对象
    /// 梁的用处：
    /// -显示
    /// -选择高亮显示
    /// -钢筋设置
    /// -编辑夹点调整信息
    /// </summary>
    public class RooGarvoria : UtilityViewBase
    {
        /// <summary>
        /// Layer lists are read by position: item 0 serves as the beam layers for indexing and
        /// shaft lookup, item 1 goes to RidgeLayout.CollectFromEntities, and item 2 names the
        /// axis-grid layers whose lines split the ridges. CreateBeamFromSelection refuses to run
        /// while this is null or empty, and CreateBeamFromPoints also casts items 0 and 2.
        /// </summary>
        internal static object[] LayerSettings;

        public RooGarvoria()
        {
            // Draw uses this annotation colour whenever the beam is not locked; a locked beam
            // draws the annotation in gold instead.
            YuanWeiColor = Entity.DefaultColor;
        }

        /// <summary>
        /// Draws in three stages: the in-place annotation text, every node of the chain, then one
        /// red marker for each ReferenceLine held by the editor. Only the first stage depends on
        /// GetFlagOne.
        /// </summary>
        public override void Draw(Geometry g)
        {
            // 绘制文字
            {
                var tagRoo = head;

                // The annotation sits at head.Start shifted by origin.X and origin.Y and is
                // rotated by origin.Z, which is the same anchor GetGripPoints and MoveGripPoints
                // use. With no beamFocus, the placeholder text 原位标注 is drawn instead.
                if (GetFlagOne())
                {
                    string txt = beamFocus != null ? beamFocus.RepString() : "原位标注";
                    Point3d p = tagRoo.Start.To3d() + new Vector3d(origin.X, origin.Y, 0);
                    if (IsLocked()) g.SetColor(Color.Gold); else g.SetColor(YuanWeiColor);
                    // ReceiveInput treats the -1 tag handed to EditText as the in-place
                    // annotation, so typed text comes back as a new beamFocus rather than going to
                    // a node.
                    g.EditText(new object[] { -1, txt });
                    g.DrawMString(txt, p, TextHeight, origin.Z, TextScale, 8);
                    // 如果包含对齐元素，则绘制出对齐点水平线
                    if (beamFocus.IsMirrored)
                    {
                         // While IsMirrored is set, a white line twice TextHeight long is drawn
                         // from the anchor, across the text direction. GetGripPoints clears the
                         // flag, so this line stops being drawn once grips are requested.
                         g.SetColor(Color.White);
                         // (cos Z, sin Z) is the baseline direction for angle origin.Z, and
                         // Rotate90 turns it across the baseline.
                         Vector2d v = new Vector2d(Math.Cos(origin.Z), Math.Sin(origin.Z)).Rotate90();
                        g.DrawLine(p.To2d(), p.To2d() + v * (double)(TextHeight * 2), 5, 600);
                    }
                }

            }

            #region 图
            {
                // Each node draws itself. The walk stops at the node whose RightObject is a
                // BasePoint, which ends the chain, or when the as-cast yields null.
                RooBase r = head;
                while (r != null)
                {
                    r.Draw(g);
                    if (r.RightObject is BasePoint)
                        break;
                    r = r.RightObject as RooBase;
                }
            }

            // Reference line markers are placed along the first ridge: its Start is the zero
            // point, and its GetNormal vector is the axis along which XLen is measured.
            if (editor != null && editor.GetEntities().Count > 0)
            {
                var segList = editor.GetEntities().Where(s1 => s1 is ReferenceLine).ToList().ConvertAll(d => d as ReferenceLine);
                if (segList.Count > 0)
                {
                    RooBase r = head;
                    var ridge = r.FindRidge();
                    var p = ridge.Start;
                    var v = ridge.GetNormal();
                    var v2 = v.Rotate90();
                    foreach (var item in segList)
                    {
                        var width = Width;
                        // Example: Start (0,0), axis (1,0) and XLen 1500 give (1500,0), before
                        // MapYLine moves the point onto the straight ridge whose span contains it.
                        var mp = p + v * item.XLen;
                        mp = MapYLine(mp, ref width);
                        // lp is the marker tip, 100 units along the axis in the direction
                        // FangXiang picks; GetGripPoints offers the same point as a flip grip.
                        var lp = mp + v * 100 * (item.FangXiang ? 1 : -1);
                        // mp and mp2 sit on either side of the centre line, each half of Width
                        // plus 40 across the beam. With Width 300 they sit at +190 and -190, and
                        // the closed polyline through them and lp forms the triangle.
                        mp += v2 * (Width * 0.5 + 40);
                        var mp2 = mp - v2 * (double)(Width + 80);
                        g.SetColor(Color.Red);
                        g.DrawPolyline(new Point2d[] { mp, mp2, lp }, 2, true);
                    }
                }
            }
            #endregion
        }
        //找到对应得柱子，查看是否有宽度不一样的地方
        Point2d MapYLine(Point2d p, ref int Width)
        {
            // Walks the chain to the first straight Ridge whose span along its own direction
            // contains p. It stores that ridge's width in the ref parameter and returns
            // st.LatelyPoint(p). An arc ridge ends the search. When no ridge matches, p comes back
            // unchanged and the ref width keeps the value passed in.
            RooBase r = head;
            while (r != null)
            {
                if (r is Ridge)
                {
                    Ridge con = (Ridge)r;
                    //超宽不能再他身上弄标记
                    if (con.IsArcBeam()) break;
                    SegmentLine2d st = new SegmentLine2d(con.Start, con.End);
                    // nVector is the unit direction from Start to End, so len is the segment
                    // length and jj is how far p lies along it from Start. Example: Start (0,0),
                    // End (2000,0) and p (800,60) give len 2000 and jj 800, which passes. The
                    // lower bound is -1 rather than 0, so a point a hair before Start still
                    // matches.
                    Vector2d nVector = st.Vector().Normal();
                    double len = st.Vector() * nVector;//总长度
                    Vector2d pVector = p - st.StartPoint;
                    double jj = pVector * nVector;//本段长度
                    if (jj > -1 && jj < len)
                    {
                        Width = con.Width;
                        return st.LatelyPoint(p);
                    }

                }
                if (r.RightObject is BasePoint)
                {
                    break;
                }
                r = r.RightObject as RooBase;
            }
            return p;
        }
        /// <summary>
        /// 接受文本输入
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="data">输入的txt是对应的图元的txt</param>
        /// <returns></returns>
        public override bool ReceiveInput(string txt, object data)
        {
            // data must be an object[] whose first item is an int: -1 selects the in-place
            // annotation, and any other value is a node Position.
            var num = (int)((object[])data)[0];
            if (num == -1)//原位标注
            {
                beamFocus = new RooBeamFocus(txt);
                // A fresh annotation also resets gPKCJTopKt to 未分类.
                gPKCJTopKt = BeamType.未分类;
            }
            else
            {
                RooBase r = head;
                // Searches for the node whose Position equals num. If the chain's terminating node
                // is reached first, false is returned and the text is applied nowhere.
                while (r.Position != num)
                {
                    if (r.RightObject is BasePoint)
                        return false;
                    r = r.RightObject as RooBase;
                }
                r.ReceiveInput(txt, data);
            }
            return true;
        }
        /// <summary>
        /// 动态提供图元的夹点
        /// </summary>
        public override void GetGripPoints(List<Grip> grips)
        {
            // No grips at all are offered while GetFlagOne is false, so neither the annotation nor
            // any node can be edited by grip then.
            if (!GetFlagOne()) return;
            // Clearing IsMirrored here stops Draw from drawing the white alignment line while
            // grips are shown.
            if (beamFocus.IsMirrored) beamFocus.IsMirrored = false;
            RooBase r = head;
            //原位标注参照点
            Point3d p = r.Start.To3d() + new Vector3d(origin.X, origin.Y, 0);
            //原位标注的角度做一个轴
            Vector2d v = new Vector2d(origin.Z).Rotate90() * 250;
            // There are two annotation grips: FouceTagGrip at the anchor for editing the text, and
            // FouceTagMoveGrip 250 units from the anchor, across the text direction, for moving
            // it.
            grips.Add(new FouceTagGrip(this, p, null));
            grips.Add(new FouceTagMoveGrip(this, p + v.To3d(), p));
            // Each node adds grips twice: once through the GLGripList wrapper, which also carries
            // this beam, and once directly into the plain list.
            GLGripList gl = new GLGripList(grips, this);
            while (r != null)
            {
                r.GetGripPoints(gl);
                r.AddGrips(grips);
                if (r.RightObject is BasePoint)
                {
                    break;
                }
                r = r.RightObject as RooBase;
            }
            // Adds one flip grip for each ReferenceLine, placed at its marker tip lp.
            // MoveGripPoints reads back the data array: item 0 is the -99 tag, item 2 the line,
            // item 3 the snapped point mp (not shifted across the beam as in Draw), and item 4 the
            // axis.
            if (editor != null && editor.GetEntities().Count > 0)
            {
                var segList = editor.GetEntities().Where(s1 => s1 is ReferenceLine).ToList().ConvertAll(d => d as ReferenceLine);
                if (segList.Count > 0)
                {
                    r = head;
                    var ridge = r.FindRidge();
                    var p1 = ridge.Start;
                    var v1 = ridge.GetNormal();
                    var v2 = v1.Rotate90();
                    for (int i = 0; i < segList.Count; i++)
                    {
                        var item = segList[i];
                        var width = Width;
                        var mp = p1 + v1 * item.XLen;
                        mp = MapYLine(mp, ref width);
                        var lp = mp + v1 * 100 * (item.FangXiang ? 1 : -1);
                        grips.Add(new Grip(lp, new object[] { -99, i, item, mp, v1 }));
                    }
                }
            }
        }
        /// <summary>
        /// 处理输入的夹点修改
        /// </summary>
        /// <param name="grip">修改的夹点</param>
        /// <param name="offset">移动的偏移量</param>
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            // Grip types are tested in a fixed order. A grip that matches none of the first three
            // falls through to the flip-grip check and then to node-level handling by Position.
            if (g is FouceTagGrip)
            {
                //对齐用的夹点
                if (!g.entity.Equals(this)) return;
                var g1 = g as FouceTagGrip;
                string txt = g1.GetYuanWeiTxt();
                // A blank text from the grip leaves beamFocus untouched; otherwise the annotation
                // is rebuilt from the text and ErrorMsg is cleared.
                if (string.IsNullOrWhiteSpace(txt)) return;
                beamFocus = new RooBeamFocus(txt);
                ErrorMsg = null;
            }
            else if (g is FouceTagMoveGrip)
            {
                //调整对齐用的夹点
                var g1 = g as FouceTagMoveGrip;
                // The dragged point is stored relative to head.Start and origin.Z is kept.
                // Example: tag point (1000,500), offset (200,0) and head.Start (0,0) give origin X
                // 1200 and Y 500.
                var tgp = (g1.tagPoint + offset).To2d();
                var tgv2 = tgp - head.Start;
                origin = new Point3d(tgv2.X, tgv2.Y, origin.Z);
            }
            else if (g is BeamKouMoveGrip)
            {
                if (!g.entity.Equals(this)) return;
                var g1 = g as BeamKouMoveGrip;
                // An empty text is ignored. Otherwise the ridge with Position RidgeP is found, and
                // its hanging bar at index P gets a Length converted from the text through
                // Grand.SL_JB_ZJ.
                string txt = g1.FindTxt();
                if (string.IsNullOrEmpty(txt)) return;
                var r = head;
                while (true)
                {
                    if (r.Position == g1.RidgeP)
                    {
                        var list = (r as Ridge).hangingBars;
                        // The element is read, changed and written back, so the change reaches the
                        // list even when the element is a value type.
                        var tualt = list[g1.P];
                        tualt.Length = (Grand.SL_JB_ZJ)txt;
                        list[g1.P] = tualt;
                        return;
                    }
                    // Unlike the other walks, this one also stops on a null RightObject, so a
                    // missing ridge just ends the search with nothing changed.
                    if (r.RightObject is BasePoint || r.RightObject==null)
                    {
                        break;
                    }
                    r = r.RightObject as RooBase;
                }
            }
            else
            {
                if (g.Data is object[])
                {
                    var gt = (object[])g.Data;
                    // A -99 tag marks a reference-line flip grip created in GetGripPoints.
                    if (gt[0] is int && (int)gt[0] == -99)
                    {
                        //控制翻转夹点
                        var mmp = (g.Point + offset).To2d();
                        // d is the signed distance of the dragged point from mp along the stored
                        // axis, and its sign picks FangXiang. Example: mp (500,0), axis (1,0) and
                        // a drag to (420,30) give d = -80, so FangXiang becomes false and the
                        // marker points the other way.
                        var d = (mmp - (Point2d)gt[3]) * (Vector2d)gt[4];
                        var ref1 = (ReferenceLine)gt[2];
                        ref1.FangXiang = d > 0;
                        return;
                    }
                }
                // For node-level moves, VerClass.SecondaryLoadValue is first reset to 0, then the
                // node whose Position matches the grip is looked up. If no node matches, nothing
                // moves.
                var gl = new GLGrip(g, offset);

                VerClass.SecondaryLoadValue = 0;
                var rb = head;
                while (rb.Position != gl.Position)
                {
                    if (rb.RightObject is BasePoint)
                        return;
                    rb = rb.RightObject as RooBase;
                }
                //这些特殊夹点的话是无法移动梁整体点的
                if (g is RidgeGrips.RidgeGrip || g is PillarGrips.PillarGrip || g is AddEditGrip || g is ArcEditGrip)
                {
                    // These grip types change only their own node through ApplyGripOffset, and the
                    // annotation anchor is left alone.
                    rb.ApplyGripOffset(g, offset);
                }
                else
                {
                    //记录梁就是第一控制点的位置
                    Point3d p = head.Start.To3d() + new Vector3d(origin.X, origin.Y, 0);
                    // Any other grip moves its node through the whole beam. The absolute
                    // annotation point captured before the move is then written into origin, and
                    // ResetOrigin is called while origin holds that point.
                    rb.MoveGripPoints(gl, this);
                    origin.X = p.X;
                    origin.Y = p.Y;
                    ResetOrigin();
                }
            }

        }
        /// <summary>
        /// 获取梁图元集合里面的所有屋面
        /// </summary>
        public List<UtilityRooFing> GetWuMian()
        {
            // Collects the UtilityRooFing entities of the document. With no document it returns an
            // empty list, but with a document that holds no roof it returns null; CreateGarvoria
            // handles both cases.
            var dr = Doc();
            if (dr == null) return new List<UtilityRooFing>();
            var list = dr.Where(F => F is UtilityRooFing);
            if (list == null || list.Count() == 0) return null;
            return list.Select(F => F as UtilityRooFing).ToList();
        }

        /// <summary>
        /// 处理梁与屋面相交,并设置标高
        /// </summary>
        internal void UpdateRidgeBounds(Matrax3d m)
        {
            // Moves the roof-related edges of the ridges into a frame whose origin is the first
            // ridge's Start (m2), then applies m and recomputes their profiles. It records two
            // shared statics: the highest ridge profile value in BeamProfile.DrawOffset, and the
            // rounded Y extent of the ridge ends in BeamProfile.SharedCounter.
            RooBase r = this.head;
            Bound2d b = Bound2d.Infinity;
            var ridge = r.FindRidge();
            var b2 = new Vector3d(-ridge.Start.X, -ridge.Start.Y, 0);
            var m2 = Matrax3d.CreateTranslated(b2);
            // DrawOffset starts at double.MinValue, so the first profile value always replaces it;
            // it stays at MinValue if no ridge has a RidgeEdge.
            BeamProfiles.BeamProfile.DrawOffset = double.MinValue;
            while (r != null)
            {
                if (r is Ridge)
                {
                    var con = (Ridge)r;
                    b.Add(con.Start);
                    b.Add(con.End);
                    if (con.beamModel != null && con.beamModel.RidgeEdge != null)
                    {
                        con.beamModel.RidgeEdge.TransformBy(m2);
                        con.beamModel.RidgeEdge.TransformBy(m);
                        var z = con.beamModel.RidgeEdge.CalculateBeamProfile(con.JieMian);
                        BeamProfiles.BeamProfile.DrawOffset = Math.Max(BeamProfiles.BeamProfile.DrawOffset, z);
                        // Left and right pillar edges get the same two transforms and a profile
                        // computed with the ridge's JieMian, but only the ridge edge feeds
                        // DrawOffset.
                        if (con.beamModel.LeftPillarEdge != null)
                        {
                            con.beamModel.LeftPillarEdge.TransformBy(m2);
                            con.beamModel.LeftPillarEdge.TransformBy(m);
                            con.beamModel.LeftPillarEdge.CalculateBeamProfile(con.JieMian);
                        }
                        if (con.beamModel.RightPillarEdge != null)
                        {
                            con.beamModel.RightPillarEdge.TransformBy(m2);
                            con.beamModel.RightPillarEdge.TransformBy(m);
                            con.beamModel.RightPillarEdge.CalculateBeamProfile(con.JieMian);
                        }
                        // needsUpdate is set on each ridge handled here, and DrawBeamLabels clears
                        // it again through the roof ridge views.
                        con.needsUpdate = true;
                    }
                    // Only the first Ridge in a run of consecutive Ridge nodes has its beamModel
                    // processed. This loop walks the rest of the run and adds their ends to b,
                    // then leaves r on the next non-Ridge node, or on null at the end of the
                    // chain, for continue to test again.
                    while (r is Ridge)
                    {
                        if (r.RightObject == null || r.RightObject is BasePoint) r = null; else if (r != null) r = r.RightObject as RooBase;
                        if (r is Ridge)
                        {
                            con = (Ridge)r;
                            b.Add(con.Start); b.Add(con.End);
                        }
                    }
                    continue;
                }
                if (r.RightObject is BasePoint)
                {
                    break;
                }
                r = r.RightObject as RooBase;
            }
            // The extent is measured from the untransformed ridge ends: ends at Y 0 and Y 350 give
            // 350 before RoundToTenth.
            BeamProfiles.BeamProfile.SharedCounter = BeamSettings.GeometryHelpers.RoundToTenth(Math.Abs(b.Y1 - b.Y2));//宽度历史记录
        }
        /// <summary>
        /// 获取编辑图元
        /// </summary>
        /// <param name="GarvoriaType">如果当前为未知，则会判断两种情况，如果为常规或非屋面折梁，
        /// 则显示一般和超宽的梁，如果为屋面折梁，只显示超宽，这种模式只是编辑过程中</param>
        /// <returns></returns>
        internal override void GetEditEntitys(IGarvoriaType GarvoriaType)
        {
            // The base call runs first. Old focus and view entities are then removed before the
            // new ones are added, so repeated calls do not stack duplicate views.
            base.GetEditEntitys(GarvoriaType);
            //加上标注图元
            editor.GetEntities().RemoveAll(F => F is FocusEntity || F is PillarView || F is RidgeView || F is RooPillarView || F is RooRidgeView || F is ZhePillarView || F is ZheRidgeView);
            editor.AddEntities(GetGarvoriaDataEntity(GarvoriaType));
        }
        /// <summary>
        /// 有超宽等于true
        /// </summary>
        /// <returns></returns>
        bool HasArcRidge()
        {
            // Follows RightRidge from pillars and RightPillar from ridges until null, and returns
            // true at the first ridge for which IsArcBeam holds.
            RooBase r = head;
            while (r != null)
            {
                if (r is Pillar)
                    r = (r as Pillar).RightRidge;
                else if (r is Ridge)
                {
                    var sp = r as Ridge;
                    if (sp.IsArcBeam()) return true;
                    r = sp.RightPillar;
                }
            }
            return false;
        }
        internal override IGarvoriaType CreateGarvoria(List<UtilityRooFing> rooData)
        {
            // Classification runs in this order: no FristRoo gives 未知; any arc ridge gives 弧形梁 at
            // once; a ridge with an invalid beamModel after roof matching gives 屋面折梁; and a
            // horizontal fold overrides both 常规梁 and 屋面折梁 with 水平折梁.
            if (FristRoo == null) return IGarvoriaType.未知;
            if (HasArcRidge()) return IGarvoriaType.弧形梁;
            RooBase r = head;
            int nLen = rooData == null ? 0 : rooData.Count;
            List<UtilityRooFing> lst = new List<UtilityRooFing>();
            Bound2d shape = Bound2d.Infinity;
            // The beam bounds are computed only when roofs exist; otherwise nLen is 0 and no roof
            // is tested.
            if (rooData != null && rooData.Count > 0)
                shape = GetBounds();//获取梁原位标注图形
            IGarvoriaType mfold = IGarvoriaType.常规梁;
            //找到与梁相交的目标
            for (int i = 0; i < nLen; i++)
            {
                // A roof counts when its KongJianMian bounds overlap the beam bounds, with 5
                // passed as the tolerance.
                if (BeamSettings.GeometryHelpers.BoundsOverlap(rooData[i].KongJianMian.GetBounds(), shape, 5))
                    lst.Add(rooData[i]);
            }
            if (lst.Count > 0)
            {
                // RoofEdgeGroup.Build runs on the matched roofs before any ridge's beamModel is
                // checked. A ridge with no beamModel is passed over rather than counted as
                // invalid.
                RoofGeometry.RoofEdgeGroup.Build(lst, this);
                while (r != null)
                {
                    if (r is Ridge)
                    {
                        var ridge = r as Ridge;
                        if (ridge.beamModel != null && !ridge.beamModel.IsValid())
                        {
                            mfold = IGarvoriaType.屋面折梁;
                            break;
                        }
                        r = ridge.RightPillar;
                    }
                    else r = (r as Pillar).RightRidge;
                }
                r = head;
            }
            //这个是最高级梁形状
            if (IsHorizontalFold()) mfold = IGarvoriaType.水平折梁;
            //是否需要强制判断成折梁
            if (IsFoundationBeam && mfold != IGarvoriaType.常规梁)
            {
                // When IsFoundationBeam is set, any type other than 常规梁 is only reported and 未知 is
                // returned, so DoubleClickEdit opens no window.
                MessageBox.Show("该图元将会匹配为" + EnumHelper.GetDescription(mfold) + "。");
                return IGarvoriaType.未知;
            }
            return mfold;
        }
        //这个梁是不是水平折梁
        bool IsHorizontalFold()
        {
            RooBase r = head;
            while (r != null)
            {
                if (r is Pillar)
                {
                    var pp = r as Pillar;
                    if (pp.NeedsBreak())
                    {
                        return true;
                    }
                    r = pp.RightRidge;
                }
                else if (r is Ridge)
                {
                    var rr = r as Ridge;
                    if (rr.IsNotLastRidge())
                    {
                        return true;
                    }
                    r = rr.RightPillar;
                }
            }
            return false;
        }
        /// <summary>
        /// 梁编辑功能
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool DoubleClickEdit(DoubleClickEntity e)
        {
            // The document's EntitySHashCode is captured before any form opens and is passed on to
            // the form.
            int sbxj = Doc().EntitySHashCode;
            //假如处于编辑状态，直接进入编辑
            if (editor != null  && editor.SplitBeam != null)
            {
                // A beam already split for editing reopens its split copy with the same lock state
                // and skips classification.
                editor.SplitBeam.SetLocked(IsLocked());
                VerClass.OpenBeamForm(editor.SplitBeam, sbxj, this);
                return true;
            }
            //默认算法
            var rooData = GetWuMian();
            // Classification uses the document's roofs, and a 未知 result ends here with false.
            IGarvoriaType mfold = CreateGarvoria(rooData);
            if (mfold == IGarvoriaType.未知)
            {
                return false;
            }
            ShowEditForm(mfold, sbxj, true);
            return true;
        }
        //传入数据打开对应编辑类型
        internal void ShowEditForm(IGarvoriaType mfold, int sbxj, bool dotB = true)
        {
            // b1 records whether the form had to be created, because FormShowModel.ApplyToForm is
            // applied only to a newly created window.
            bool b1 = false;
            switch (mfold)
            {
                case IGarvoriaType.常规梁:
                    // A plain beam is edited directly, with null as the third argument. An arc
                    // beam is edited on a Clone, with this beam passed as the third argument.
                    VerClass.OpenBeamForm(this, sbxj, null);
                    break;
                case IGarvoriaType.弧形梁:
                    //打开弧梁窗体
                    var ph = Clone();
                    VerClass.OpenBeamForm(ph, sbxj, this);
                    break;
                case IGarvoriaType.水平折梁:
                    // Folded beams reuse one static window per kind, created again only when it is
                    // missing or disposed. In landscape mode the window goes to the #BeamPlugin
                    // command and ActiveForm is cleared; otherwise any previously active form is
                    // closed first and this window becomes ActiveForm.
                    b1 = VerClass.FoldedBeamFormWindow == null || VerClass.FoldedBeamFormWindow.IsDisposed;
                    if (b1) VerClass.FoldedBeamFormWindow = new GarvoriaZheForm();
                    if (BeamSettings.GeometryHelpers.Setup.FormShowModel.IsLandscape)
                    {
                        SnowAttribute.Command("#BeamPlugin", VerClass.FoldedBeamFormWindow);
                        VerClass.ActiveForm = null;
                    }
                    else
                    {
                        if (VerClass.ActiveForm != null) VerClass.ActiveForm.Close();
                        VerClass.ActiveForm = VerClass.FoldedBeamFormWindow;
                        if (b1) BeamSettings.GeometryHelpers.Setup.FormShowModel.ApplyToForm(VerClass.ActiveForm);
                    }
                    VerClass.FoldedBeamFormWindow.AddEntity(this);
                    break;
                case IGarvoriaType.屋面折梁:
                    b1 = VerClass.RoofBeamFormWindow == null || VerClass.RoofBeamFormWindow.IsDisposed;
                    if (b1) VerClass.RoofBeamFormWindow = new GarvoriaRooForm();
                    if (BeamSettings.GeometryHelpers.Setup.FormShowModel.IsLandscape)
                    {
                        SnowAttribute.Command("#BeamPlugin", VerClass.RoofBeamFormWindow);
                        VerClass.ActiveForm = null;
                    }
                    else
                    {
                        if (VerClass.ActiveForm != null) VerClass.ActiveForm.Close();
                        VerClass.ActiveForm = VerClass.RoofBeamFormWindow;
                        if (b1) BeamSettings.GeometryHelpers.Setup.FormShowModel.ApplyToForm(VerClass.ActiveForm);
                    }
                    // Unless dotB is false, roof folded beams have their ridge bounds recomputed
                    // in the rotated frame before the entity is added.
                    if (dotB) UpdateRidgeBounds(GetRotationMatrix());
                    VerClass.RoofBeamFormWindow.AddEntity(this);
                    break;
                default:
                    break;
            }
        }
        internal override List<Entity> GetGarvoriaDataEntity(IGarvoriaType GarvoriaType)
        {
            // Builds one focus entity for the type, followed by one view per node, walking
            // RightPillar from ridges and RightRidge from pillars until null. Both folded types
            // pass the matrix from GetRotationMatrix to every view. 弧形梁 and 未知 yield an empty
            // list.
            List<Entity> list = new List<Entity>();
            RooBase o = head;
            switch (GarvoriaType)
            {
                case IGarvoriaType.常规梁:
                    list.Add(new FocusEntityA(this));
                    while (o != null)
                    {
                        if (o is Ridge)
                        {
                            var p = (Ridge)o;
                            list.Add(new RidgeView(p));
                            o = p.RightPillar;
                        }
                        else
                        {
                            // Any node that is not a Ridge is cast to Pillar here.
                            var p = (Pillar)o;
                            list.Add(new PillarView(p));
                            o = p.RightRidge;
                        }
                    }
                    break;
                case IGarvoriaType.屋面折梁:
                    list.Add(new FocusEntityR(this));
                    var mt = GetRotationMatrix();
                    while (o != null)
                    {
                        if (o is Ridge)
                        {
                            var p = (Ridge)o;
                            list.Add(new RooRidgeView(p, mt));
                            o = p.RightPillar;
                        }
                        else
                        {
                            var p = (Pillar)o;
                            list.Add(new RooPillarView(p, mt));
                            o = p.RightRidge;
                        }
                    }
                    break;
                case IGarvoriaType.水平折梁:
                    list.Add(new FocusEntityZ(this));
                    var mt2 = GetRotationMatrix();
                    while (o != null)
                    {
                        if (o is Ridge)
                        {
                            var p = (Ridge)o;
                            list.Add(new ZheRidgeView(p, mt2));
                            o = p.RightPillar;
                        }
                        else
                        {
                            var p = (Pillar)o;
                            list.Add(new ZhePillarView(p, mt2));
                            o = p.RightRidge;
                        }
                    }
                    break;
            }
            return list;
        }
        /// <summary>
        /// 获取中心线最低点角度
        /// </summary>
        internal double GetRidgeAngle()
        {
            // z starts at double.MinValue and is passed by reference to every ridge's
            // GetLongestSegmentDirection. Each non-null direction returned replaces v, so the last
            // one wins. If z never changes, the angle is 0.
            Vector2d v = default(Vector2d);
            double z = double.MinValue;
            RooBase r = this.head;
            while (r != null)
            {
                if (r is Ridge)
                {
                    var con = (Ridge)r;
                    var v2 = con.GetLongestSegmentDirection(ref z);
                    if (v2 != null) v = v2.Value;
                    r = con.RightPillar;
                }
                else
                {
                    if (r.RightObject is BasePoint)
                    {
                        break;
                    }
                    r = r.RightObject as RooBase;
                }
            }
            if (z == double.MinValue) return 0;
            return v.Angle();
        }
        /// <summary>
        /// 获取当前图元角度矩阵
        /// </summary>
        /// <returns></returns>
        internal Matrax3d GetRotationMatrix()
        {
            // Rotates about Z by the negative ridge angle, so a direction at that angle turns to
            // angle 0. Example: a ridge angle of 30 degrees gives a rotation of -30 degrees.
            return Matrax3d.CreateRotate(new Vector3d(0, 0, 1), -GetRidgeAngle());
        }
        /// <summary>
        /// 放置梁定线
        /// </summary>
        /// <param name="p"></param>
        internal void AddReferenceLineAt(Point2d p)
        {
            // Nothing is added while a split beam is being edited, or when the beam is a
            // horizontal fold.
            if (editor != null && editor.SplitBeam != null) return;//已经编辑梁
            if (IsHorizontalFold()) return;//这个梁是最高级形状
            //1.定线只能在梁边线上
            var r = head;
            var ridge = r.FindRidge();
            var p1 = ridge.Start;
            var v1 = ridge.GetNormal();
            List<Entity> lstRef = new List<Entity>();
            // Uses the same containment test as MapYLine: the first straight ridge whose span
            // holds p accepts the line, and an arc ridge stops the search with nothing added.
            while (r != null)
            {
                if (r is Ridge)
                {
                    Ridge con = (Ridge)r;
                    //超宽不能再他身上弄标记
                    if (con.IsArcBeam()) break;
                    SegmentLine2d st = new SegmentLine2d(con.Start, con.End);
                    Vector2d nVector = st.Vector().Normal();
                    double len = st.Vector() * nVector;//总长度
                    Vector2d pVector = p - st.StartPoint;
                    double jj = pVector * nVector;//本段长度
                    if (jj > -1 && jj < len)
                    {
                        // XLen is p's distance from the first ridge's Start along its GetNormal
                        // axis, rounded by RoundToTenth, so Draw can rebuild the marker position
                        // from that same Start and axis. Example: Start (0,0), axis (1,0) and p
                        // (2345.67,120) give 2345.67 before rounding.
                        lstRef.Add(new ReferenceLine(BeamSettings.GeometryHelpers.RoundToTenth((p - p1) * v1), 0, true));
                        break;
                    }
                }
                if (r.RightObject is BasePoint)
                {
                    break;
                }
                r = r.RightObject as RooBase;
            }
            if (lstRef.Count > 0)
            {
                // The editor is created on first use.
                if (editor == null) editor = new BeamRebarDrawing.BeamDrawing2(this);
                editor.AddEntities(lstRef);
            }
        }
        static PromptPointResult PromptPoint(Editor edit,string text, SelLineJig jig)
        {
            // Keeps prompting while the result is a keyword: Space toggles the jig through SetFZ
            // and any other key is ignored. Every other status, including a cancel, is returned.
            while (true)
            {
                PromptPointResult ppr = edit.GetPoint(text, jig);
                if (ppr.Status == PromptStatus.Keyword)
                {
                    if (ppr.KeyCode == Keys.Space) jig.SetFZ();
                }
                else return ppr;
            }
        }
        /// <summary>
        /// 梁图形手绘生成
        /// </summary>
        /// <param name="edit"></param>
        internal static void PickBeamFromLine(Editor edit)
        {
           // Only text and BeamNumber entities can be picked. The width parsed from them sizes the
           // jig, and 0, meaning nothing was parsed, falls back to 300.
           var rt= edit.SelectEntityS("请选择辅助图元(屋面,轴线,钢筋标号)", el => el is IText || el is BeamNumber);
            if (rt.Status != PromptStatus.OK) return;
            var find = TextSnapping.TextSegment.ParseBeamWidth(rt.Value.ToList());
            if (find == 0) find = 300;
            SelLineJig jig = new SelLineJig(find);

            var rt2 = PromptPoint(edit,"请指定起点", jig);
            if (rt2.Status != PromptStatus.OK) return;
 
            Point3d p = rt2.Value;
            // ReSet anchors the jig on the start point before the loop collects the following
            // points.
            jig.ReSet(p);
            List<Annotation.Label2> ListZhouHao = BeamControl.GetTextEntities(edit);
            while (true)
            {

                var rt3 = PromptPoint(edit,"请指定点", jig);
                // Ending the prompt finishes the beam; with fewer than two jig points, nothing is
                // built.
                if (rt3.Status != PromptStatus.OK)
                {
                    if (jig.Count < 2) return;
                    CreateBeamFromPoints(rt.Value, jig, edit, ListZhouHao);
                    return;
                }
                else if (rt3.Status == PromptStatus.OK)
                {
                    p = rt3.Value;
                    // A point for which IsAdd reports true at tolerance 30 is not added.
                    if (jig.IsAdd(p, 30))
                    {
                        continue;
                    }
                    else
                    {
                       jig.Add(p);
                        // UpdateStartFlag is called only while the jig holds fewer than four
                        // points, so the start flag depends on the first few segments only.
                        if (jig.Count < 4) jig.UpdateStartFlag();
                    }
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="tagEntity">辅助图元，包含屋面，轴线，钢筋标号</param>
        /// <param name="a"></param>
        /// <param name="edit"></param>
        internal static void CreateBeamFromPoints(IList<Entity> tagEntity, SelLineJig a, Editor edit, List<Annotation.Label2> ListZhouHao)
        {
            // Turns the picked polyline into a beam and chooses the starting node kind (SbEnum).
            // It then links text, supports, axis numbers and grid splitting inside one edit
            // record.
            var rp = a.GetPoints();
            SbEnum ee = SbEnum.Auto; 
            if (rp.Count == 2)
            {
                // A single segment longer than 100 is extended by 50 at each end and starts with
                // Zhu. Example: (0,0),(1000,0) becomes (-50,0),(0,0),(1000,0),(1050,0). A shorter
                // segment keeps its two points, and the check below returns.
                if ((rp[0] - rp[1]).Length() > 100)
                {
                    Vector2d v1 = (rp[1] - rp[0]).Normal();
                    rp.Add(rp[1] + v1 * 50);
                    rp.Insert(0, rp[0] - v1 * 50);
                    ee = SbEnum.Zhu;
                }
            }
            else
            {
                // With three or more points, startOnLeft (a short first segment) starts with Zhu; otherwise Kua.
                ee = a.startOnLeft ? SbEnum.Zhu : SbEnum.Kua;
            }
            if (rp.Count < 3) return;
            RooGarvoria beam = new RooGarvoria();
            // dFz is true for FZType 2. It is passed to BuildFromLines, and FZType 2 also triggers
            // SetFanZhuan after the text is applied.
            bool dFz = a.FZType == 2;//需要反转
            RecordData.LabelPlacer n = new RecordData.LabelPlacer();
            double floor = n.LoadEntities(tagEntity);//屋面
            beam.LoadFromRecord(n);//一定要在这个方法之前运行
            var dv1 = SegmentModel.Segment.FromPoints(rp);
            beam.BuildFromLines(dv1, ee, dFz);
            // The table fill and the annotation merge run after the nodes exist, and BianHao takes
            // the prefix read by the LabelPlacer.
            beam.AutoFillFromTable();
            beam.beamFocus.MergeFromTable();
            beam.BianHao = n.Prefix;
            // If BuildFromLines produced no head, the beam is never added to the drawing.
            if (beam.head != null)
            {
                //1.框选图元设置
                Bound2d shape = a.GetBound(beam.Width * 1.5);
                // Text is gathered from a box around the picked points, widened by 1.5 times the
                // beam width; floor is the value LoadEntities returned.
                beam.ApplyEntityText(shape, tagEntity.ToArray(), edit, floor, true);
                //2.根据翻转情况确定支座
                if (a.FZType == 2) beam.SetFanZhuan();
                //3.编号设置
                beam.AssignAxisNumbers(ListZhouHao);
                //4.关联轴网设置
                var lstlayers = (List<string>)LayerSettings[2];
                var garvoriaLayers = (List<string>)LayerSettings[0];
                Func<Ridge, Splitting.RidgeLinePlanner> findShaft = rd => Splitting.RidgeLinePlanner.CreateFromLayers(rd, garvoriaLayers,edit);
                beam.CollectLayerEntities(edit, garvoriaLayers);//梁索引
                // Everything from adding the note texts and the beam through ResetOrigin and
                // GarvoriaSL happens inside one StartRecord/EndRecord pair.
                edit.StartRecord();
                var idList= beam.BuildNoteTexts();//几个批注图元去除，因为批注图元不能被轴网切掉
                idList.Add(beam);
                edit.AddEntitys(idList);
                // Grid splitting runs only when axis-grid layers are configured. It uses the
                // segments and polylines on those layers found within the beam's bounds.
                if (lstlayers != null && lstlayers.Count > 0)
                {
                    var b = beam.GetBounds();
                    Func<Entity, bool> fz = F => (F is ISegment2D || F is IPolyline2D) && lstlayers.Contains(F.Layer);
                    List<Entity> rmList = edit.FindEntityAll(b.Start.To3d(), b.End.To3d(), true, fz);
                    //轴网线切割，赋值图元轴网索引关系，在赋值工具也会有此方法
                    beam.SplitRidgeByLines(BeamLayerExtraction.BeamExtractor.BuildDiagonalLines(lstlayers, rmList), findShaft);
                }
                //5.规避钢筋编号图元
                beam.UpdateLayerByOrientation();
                beam.ResetOrigin();
                beam.GarvoriaSL = 1;
                edit.EndRecord();
            }
        }
        //得到一个按鼠标选取的换梁
        internal static RooGarvoria CreateFromEntities(IList<Entity> tagEntity, ref double floor)
        {
            // Builds an empty beam from the LabelPlacer data and hands the roof value back through
            // floor; BuildFromLines adds the nodes later.
            RooGarvoria rl = new RooGarvoria();
            RecordData.LabelPlacer n = new RecordData.LabelPlacer();
            floor = n.LoadEntities(tagEntity);//屋面
            rl.LoadFromRecord(n);//一定要在这个方法之前运行
            rl.GarvoriaSL = 1;
            return rl;
        }
        /// <summary>
        /// 梁手动批量生成
        /// </summary>
        /// <param name="edit"></param>
        internal static void CreateBeamFromSelection(Editor edit)
        {
            //1.获取捕获宽度
            if (LayerSettings == null || LayerSettings.Length == 0)
            {
                edit.MsgBox("没有找到图元捕获宽度设置！因为你没有点击绘制轴线，确保启动界面加载过所有构件轴线等设置。");
                return;
            }
            List<Annotation.Label2> ListZhouHao = BeamControl.GetTextEntities(edit);
            // Each pass of this loop builds one beam. Cancelling the helper selection returns, and
            // cancelling the start prompt leaves the loop and clears LayerSettings.
            while (true)
            {
                //得到梁区域图形+得到辅助图元（屋面，标注图元等）
                var rt = edit.SelectEntityS("请选择辅助图元(屋面,轴线,钢筋标号)", el => el is IText || el is BeamNumber);
                if (rt.Status != PromptStatus.OK)
                {
                    return;
                }
                //2.定义一个允许的开口辅助线
                var rt2 = edit.GetPoint("请指定开口选择起点");
                if (rt2.Status != PromptStatus.OK)
                {
                    break;
                }
                // The jig starts from the given start point, so one more picked point already
                // makes two points.
                SelLineJig jig = new SelLineJig(rt2.Value);

                var lstlayers = (List<string>)LayerSettings[2];
                var garvoriaLayers = (List<string>)LayerSettings[0];
                Func<Ridge, Splitting.RidgeLinePlanner> findShaft = rd => Splitting.RidgeLinePlanner.CreateFromLayers(rd, garvoriaLayers,edit);
                while (true)
                {
                    // A new jig is made from the previous one's points before every prompt, so
                    // each prompt works on a fresh jig that keeps the points collected so far.
                    jig = new SelLineJig(jig.List.ToList());
                    var rt3 = edit.GetPoint("请指定点", jig);
                    if (rt3.Status != PromptStatus.OK)
                    {
                        // With fewer than two points, the command stops and clears LayerSettings.
                        if (jig.Count < 2)
                        {
                            LayerSettings = null;
                            return;
                        }
                        double floor = 0;
                        RooGarvoria rl = CreateFromEntities(rt.Value, ref floor);
                        rl.beamFocus.MergeFromTable();
                        // The search box is the jig bounds widened by 1.5 times the beam width.
                        Bound2d shape = jig.GetBound(rl.Width * 1.5);
                        Point3d max = new Point3d(shape.X2, shape.Y2, 0);
                        Point3d min = new Point3d(shape.X1, shape.Y1, 0);
                        // RidgeLayout takes the picked points and the beam width. It collects
                        // segments, polylines and existing beam views in the box using layer lists
                        // 1 and 0, and ComputeOffsets then runs before BuildOutline.
                        RidgeDrawing.RidgeLayout op = new RidgeDrawing.RidgeLayout(jig.GetPoints().Select(F => new Point2d(F.X, F.Y)).ToList(), rl.Width);
                        var ens = edit.FindEntityAll(min, max, false, F => F is ISegment2D || F is IPolyline2D || F is UtilityViewBase);
                        op.CollectFromEntities(ens, (List<string>)LayerSettings[1], (List<string>)LayerSettings[0]);
                        op.ComputeOffsets();
                        //过滤和矩形云区域不相交的梁线
                        bool b = false;
                        // BuildOutline returns the outline points and sets b, which picks Zhu or
                        // Kua as the first node kind; fewer than two points builds nothing.
                        var points = op.BuildOutline(ref b);
                        if (points != null && points.Count > 1)
                        {
                            //这个确定梁类型方法一定要在梁屋面关联方法之前，默认梁编辑打开编辑弹窗（非初始化）
                            rl.BuildFromLines(SegmentModel.Segment.FromPoints(points), b ? SbEnum.Zhu : SbEnum.Kua, false);
                            if (rl.head != null)
                            {
                                //1.框选图元设置
                                rl.ApplyEntityText(shape, rt.Value, edit, floor, true);//一定要在设置框选图元前面
                                //2.根据翻转状态设置支座
                                if (jig.FZType == 2) rl.SetFanZhuan();
                                //3.编号设置
                                rl.AssignAxisNumbers(ListZhouHao);
                                //4.关联轴网设置
                                rl.CollectLayerEntities(edit, garvoriaLayers);//梁索引
                                edit.StartRecord();
                                var idList = rl.BuildNoteTexts();//批注图元去除，因为批注图元不能被轴网线切割
                                idList.Add(rl);
                                edit.AddEntitys(idList);
                                if (lstlayers != null && lstlayers.Count > 0)
                                {
                                    var b2 = rl.GetBounds();
                                    Func<Entity, bool> fz = F => (F is ISegment2D || F is IPolyline2D) && lstlayers.Contains(F.Layer);
                                    List<Entity> rmList = edit.FindEntityAll(b2.Start.To3d(), b2.End.To3d(), true, fz);
                                    //轴网线切割，赋值图元轴网索引关系，在赋值工具也会有此方法
                                    rl.SplitRidgeByLines(BeamLayerExtraction.BeamExtractor.BuildDiagonalLines(lstlayers, rmList), findShaft);
                                }
                                //5.规避钢筋编号图元
                                rl.UpdateLayerByOrientation();
                                rl.ResetOrigin();
                                edit.EndRecord();
                            }

                        }
                        // Once one beam is done, control returns to the outer loop to select
                        // helpers for the next beam.
                        break;
                    }
                    else if (rt3.Status == PromptStatus.OK)
                    {
                        if (!jig.IsAdd(rt3.Value, 30))
                        {
                            jig.Add(rt3.Value);
                        }
                    }
                }
            }
            //点击编号清单在此恢复为空
            LayerSettings = null;
        }
        /// <summary>
        /// 反转
        /// </summary>
        /// <returns></returns>
        internal RooGarvoria CloneAsType(CommonType a)
        {
            // Builds a mirrored copy. A chain with fewer than two nodes returns this same object,
            // not a copy.
            if (Count < 2) return this;
            RooGarvoria lg = (RooGarvoria)Copy();
            lg.Reset(true);
            Point2d start = default(Point2d);
            // The copy is reset and rebuilt by walking the source from its rightmost node
            // leftwards. Each new node is laid along the X axis from (0,0) using the source node's
            // ILength. bz expects the chain to alternate between Pillar and Ridge.
            RooBase r = head.FindRightmost();
            bool bz = r is Pillar;
            while (true)
            {
                if (bz)
                {
                    var pr = (Pillar)r;
                    var p = new Pillar(new BasePoint(start), lg);
                    // Left and right texts trade places: the source's right text goes to slot 1
                    // and its left text to slot 2.
                    p.SetText(pr.RightTxt + "-" + pr.RightYeTxt, 1, false);
                    p.SetText(pr.LeftTxt + "-" + pr.LeftYeTxt, 2, false);
                    start += Vector2d.XAxis * pr.ILength;
                    // Only 梁反转1 keeps the axis number.
                    if (a == CommonType.梁反转1) p.ZhouHao = pr.ZhouHao;
                    lg.AppendNode(p);
                    // The source's leftmost node is appended last, so it gets the BasePoint that
                    // ends the new chain, and the loop stops once the new chain's rightmost node
                    // has such an end.
                    if (pr.LeftObject == null) p.RightObject = new BasePoint(start);
                }
                else
                {
                    var pr = (Ridge)r;
                    var p = new Ridge(new BasePoint(start), lg);
                    if (pr.UpText != null) p.SetText(pr.UpText, 3, false);
                    if (pr.BottomText != null) p.SetText(pr.BottomText, 4, false);
                    //开口数据设置
                    if (pr.hangingBars != null)
                    {
                        int nwidth = pr.ILength;
                        p.hangingBars = new BeamKouList();
                        for (int i = 0; i < pr.hangingBars.Count; i++)
                        {
                            var item = pr.hangingBars[i];
                            //反过来，要用梁长度减去开口到左边的距离才是开口到右边的距离，再加上开口宽度才是开口终点距离
                            item.dibaTheta = nwidth - item.dibaTheta - item.Id;
                            p.hangingBars.Add(item);
                        }
                    }
                    start += Vector2d.XAxis * pr.ILength;
                    lg.AppendNode(p);
                    if (pr.LeftObject == null) p.RightObject = new BasePoint(start);
                }
                r = r.LeftObject as RooBase;
                bz = !bz;
                if (lg.head.FindRightmost().RightObject != null)
                    break;
            }
            return lg;
        }
        /// <summary>
        /// 获取中心线
        /// </summary>
        /// <returns></returns>
        internal List<SegmentModel.Segment> GetSegmentInfos()
        {
            // Lays the nodes out as a straight centre line along the X axis from (0,0), one
            // segment per node with that node's ILength. Example: lengths 400, 6000 and 400 give
            // (0,0)-(400,0), (400,0)-(6400,0) and (6400,0)-(6800,0).
            List<SegmentModel.Segment> datas = new List<SegmentModel.Segment>();
            var r = head;
            Point2d start = default(Point2d);
            while (r != null)
            {
                Point2d s1 = start;
                start += Vector2d.XAxis * r.ILength;
                datas.Add(new SegmentModel.Segment(s1, start, true));
                if (r.RightObject is BasePoint)
                {
                    break;
                }
                r = r.RightObject as RooBase;
            }
            return datas;
        }
        /// <summary>
        /// 梁统计一体计算方法
        /// </summary>
        /// <param name="g">绘图引擎</param>
        /// <param name="type">梁类型</param>
        /// <param name="num">图纸大小索引值</param>
        /// <param name="dotDrawEnd">计算后画出统计矩形框内容</param>
        /// <returns></returns>
        internal double DrawBeamLabels(Geometry g, IGarvoriaType type, int num, bool dotDrawEnd)
        {
            Bound2d bound_ = Bound2d.Infinity;
            double min_z = 0;
            List<Entity> rg = new List<Entity>();
            // While a split beam is being edited, its editor's entities are measured and the type
            // is forced to 常规梁. Otherwise 未知 returns 0 at once, and the edit entities are rebuilt
            // for the given type.
            if (editor != null && editor.SplitBeam != null)
            {
                //统计界面
                type = IGarvoriaType.常规梁;
                rg = editor.SplitBeam.editor.GetEntities();
            }
            else
            {
                if (type == IGarvoriaType.未知) return min_z;
                //设计时遇见
                if (type == IGarvoriaType.屋面折梁) UpdateRidgeBounds(GetRotationMatrix());
                // The edit entities are rebuilt for the type after the roof-bound update, which
                // only roof folded beams need.
                GetEditEntitys(type);
                rg = this.editor.GetEntities();
            }
            switch (type)
            {
                //公式后面的  - 200 - 200一个是图元自己增加的高效，一个是统计矩形框
                case IGarvoriaType.常规梁:
                    // bound_ collects every entity's box, and min_z tracks the lowest of the
                    // chosen Y values of ChangGangJinView, RingJinView and PartitionLine entities.
                    // It starts at 0, so it never ends above 0.
                    foreach (Entity der in rg)
                    {
                        bound_.Merge(BeamSettings.GeometryHelpers.ToBound2d(der.BoundingBox()));
                        {
                            if (der is ChangGangJinView)
                            {
                                min_z = Math.Min(min_z, (der as ChangGangJinView).Offset.Y);
                            }
                            else if (der is RingJinView)
                            {
                                min_z = Math.Min(min_z, (der as RingJinView).Origin.Y);
                            }
                            else if (der is PartitionLine)
                            {
                                min_z = Math.Min(min_z, (der as PartitionLine).GetBounds().Y2);
                            }
                        }
                    }
                    //绘制上部筋点
                    var col2 = rg.Where(F => F is ChangGangJinView).Select(F => F as ChangGangJinView).ToList();
                    //按照y坐标井序排序
                    var col3 = col2.Where(F => F.GetCategory() == BeamGangJinType.上部筋).OrderByDescending(f => f.Offset.Y).ToList();
                    // Row captions are drawn at x LengthOffset, level with the topmost entity of
                    // each category, with a second caption 270 below it and, for 吊筋, a third 540
                    // below; all use text height 250.
                    var x32 = LengthOffset();
                    g.SetColor(Color.Gray);
                    if (col3.Count > 0) g.DrawString("上部筋", new Point3d(x32, col3[0].Offset.Y, 0), 250, 0, VerClass.EffectiveScale(), 0);
                    if (col3.Count > 0) g.DrawString("-", new Point3d(x32, col3[0].Offset.Y - 270, 0), 250, 0, VerClass.EffectiveScale(), 0);
                    //绘制左腰筋
                    col3 = col2.Where(F => F.GetCategory() == BeamGangJinType.左腰筋).OrderByDescending(f => f.Offset.Y).ToList();
                    if (col3.Count > 0) g.DrawString("左腰筋", new Point3d(x32, col3[0].Offset.Y, 0), 250, 0, VerClass.EffectiveScale(), 0);
                    if (col3.Count > 0) g.DrawString("-", new Point3d(x32, col3[0].Offset.Y - 270, 0), 250, 0, VerClass.EffectiveScale(), 0);
                    //绘制下部筋点
                    col3 = col2.Where(F => F.GetCategory() == BeamGangJinType.下部筋).OrderByDescending(f => f.Offset.Y).ToList();
                    if (col3.Count > 0) g.DrawString("下部筋", new Point3d(x32, col3[0].Offset.Y, 0), 250, 0, VerClass.EffectiveScale(), 0);
                    if (col3.Count > 0) g.DrawString("-", new Point3d(x32, col3[0].Offset.Y - 270, 0), 250, 0, VerClass.EffectiveScale(), 0);
                    //绘制吊筋
                    var col4 = rg.Where(F => F is XieLaEntity).Select(F => F as XieLaEntity).OrderByDescending(f => f.Origin.Y).ToList();
                    if (col4.Count > 0) g.DrawString("吊筋", new Point3d(x32, col4[0].Origin.Y, 0), 250, 0, VerClass.EffectiveScale(), 0);
                    if (col4.Count > 0) g.DrawString("根数", new Point3d(x32, col4[0].Origin.Y - 270, 0), 250, 0, VerClass.EffectiveScale(), 0);
                    if (col4.Count > 0) g.DrawString("尺寸", new Point3d(x32, col4[0].Origin.Y - 270 - 270, 0), 250, 0, VerClass.EffectiveScale(), 0);
                    //绘制拉筋
                    var col5 = rg.Where(F => F is RingJinView).Select(F => F as RingJinView).OrderByDescending(f => f.Origin.Y).ToList();
                    if (col5.Count > 0) g.DrawString("拉筋", new Point3d(x32, col5[0].Origin.Y, 0), 250, 0, VerClass.EffectiveScale(), 0);
                    if (col5.Count > 0) g.DrawString("-", new Point3d(x32, col5[0].Origin.Y - 270, 0), 250, 0, VerClass.EffectiveScale(), 0);
                    break;
                case IGarvoriaType.水平折梁:
                    foreach (Entity der in rg)
                    {
                        Bound3d v2 = der.BoundingBox();
                        if (der is PingGangJinView)
                        {
                            min_z = Math.Min(min_z, (der as PingGangJinView).MovePoint.Y);
                        }
                        else if (der is PingRingJinView) min_z = Math.Min(min_z, v2.Y2);
                        bound_.Merge(BeamSettings.GeometryHelpers.ToBound2d(v2));
                    }
                    break;
                case IGarvoriaType.屋面折梁:
                    foreach (Entity der in rg)
                    {
                        Bound3d v2 = der.BoundingBox();
                        // For roof beams, the needsUpdate flag set by UpdateRidgeBounds is cleared
                        // on each ridge view's data, and min_z is pushed a further two beam widths
                        // down.
                        if (der is RooGangJinView) min_z = Math.Min(min_z, (der as RooGangJinView).MovePoint.Y); else if (der is RooRingJinView) min_z = Math.Min(min_z, v2.Y2); else if (der is RooGangJinGroupView) min_z = Math.Min(min_z, v2.Y2); else if (der is RooRidgeView) (der as RooRidgeView).beamData.needsUpdate = false;
                        bound_.Merge(BeamSettings.GeometryHelpers.ToBound2d(v2));
                    }
                    min_z -= Width * 2;
                    break;
                default:
                    break;
            }
            min_z -= 1200;//统一绘制的点都要向下推1200
            // PrimaryLoadValue holds min_z only while the entities are drawn and is restored
            // before returning.
            double z0 = VerClass.PrimaryLoadValue;
            VerClass.PrimaryLoadValue = min_z;//这个为了让计算不至于因为Y变化而变化
            rg.ForEach(F =>
            {
                // Ridge views draw their pillar lines, and pillar views their leaders, before each
                // entity's own Draw.
                if (F is RidgeView)
                {
                    var rv = F as RidgeView;
                    rv.DrawPillarLines(g);
                }
                else if (F is PillarView) (F as PillarView).DrawLeaders(g);
                F.Draw(g);
            });
            if (dotDrawEnd)
            {
                //矩形框外 - 400
                //我要说明一下：200是 - 200的数据得出的，是图纸宽度占用，400是 - 400的数据得出的是梁统计内容的实际宽度，因为矩形比实际需要宽200
                var borderMoveTo = IsFoundationBeam ? 400 : 200;
                g.SetColor(Color.White);
                // The frame lies 700 left of the content, 400 right, 500 below min_z, and 200 or
                // 400 above (400 when IsFoundationBeam is set). With X 0..6000, Y2 0 and min_z -2000,
                // the corners are (-700,200), (6400,200), (6400,-2500), (-700,-2500).
                g.DrawPolyline(new Point2d[] { new Point2d(bound_.X1 - 700, bound_.Y2 + borderMoveTo), new Point2d(bound_.X2 + 400, bound_.Y2 + borderMoveTo), new Point2d(bound_.X2 + 400, min_z - 500), new Point2d(bound_.X1 - 700, min_z - 500) }, 1, true);
            }
            VerClass.PrimaryLoadValue = z0;
            // The result is min_z minus num. Example: a lowest rebar Y of -800 on a plain beam
            // gives min_z -2000 after the 1200 push, and with num 500 the return is -2500.
            return min_z - num;
        }
        /// <summary>
        /// 获取并集梁
        /// </summary>
        /// <param name="Datas"></param>
        /// <returns></returns>
        internal List<RooGarvoria> FindConnectedBeams(List<RooGarvoria> Datas)
        {
            // Candidates share BianHao and GarvoriaName, are 常规梁 with an editor, and exclude this
            // beam.
            var re = Datas.Where(F => F.editor != null && F.editor.BeamType == IGarvoriaType.常规梁 && F.BianHao == BianHao && F.GarvoriaName == GarvoriaName).ToList();
            // This beam itself is taken out of the candidates.
            re.Remove(this);
            var re2 = new List<RooGarvoria>();
            foreach (var item in re)
            {
                // This beam's notches are fetched again for every candidate, so each comparison
                // starts from the full set. A candidate is kept only if MatchAndRemove succeeds
                // and both editors report the same rebars through SameRebarsAs.
                var v1 = GetBeamNotches();
                var v2 = item.GetBeamNotches();
                //没有交集开口
                if (!v1.MatchAndRemove(v2)) continue;
                //判断是否可以叠加，不叠加就跳过
                if (editor.SameRebarsAs(item.editor))
                {
                    re2.Add(item);
                }
            }
            return re2;
        }
        /// <summary>
        /// 统计输出cad接口（一般一个cad打开用方法就可以了，主要是有封装输出）
        /// </summary>
        /// <param name="t"></param>
        /// <param name="book"></param>
        /// <param name="es"></param>
        public static void OutBook(Editor t, BookOutput book, List<object> es)
        {
            // Only the RooGarvoria items of es are passed on, to BuildBeamBooks, with null as the
            // second argument.
            var list = es.Where(F => F is RooGarvoria).Select(F => (RooGarvoria)F).ToList();
            BeamRebarDrawing.BeamDrawing2.BuildBeamBooks(list, null);
        }
    }
}
