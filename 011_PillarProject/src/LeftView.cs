/*
 * Draws one column for bar editing, together with its foundation, roofs, the columns above it
 * (raised by yVal) and the vertical bars of the column, of the columns above and of the columns
 * below. The constructor clears the shared static bar lists, works out yVal, registers the draw
 * and selection callbacks, then builds the bar figures in DrawSteels. Bars of this column and of
 * the columns above become figures in Entitys, while bars of the columns below are kept only in
 * mDnSteels and painted by endDraw. SetView must be called afterwards to pair each bar with its
 * RightView figure by shared mVertSteel, so that clicks there highlight the bar here. SaveChange
 * writes the figures' Move values back to their source bars.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Forming;
using Grand;
using PillarOper;

using Microsoft.Win32;

namespace PillarProject
{
    partial class LeftView : Forming.Forming
    {
        /// <summary>
        /// AddRecord forwards to this form, so it must be assigned before AddRecord is called.
        /// </summary>
        internal StickEditForm Form;

        /// <summary>
        /// 竖筋材质视图
        /// </summary>
        internal RightView mView;

        /// <summary>
        /// 当前构建构件
        /// </summary>
        StickEntity mEnt;

        /// <summary>
        /// 基础构建
        /// </summary>
        TestEntityNew mDiXing;

        /// <summary>
        /// 屋顶
        /// </summary>
        List<StickRoof> mRoofs = new List<StickRoof>();

        /// <summary>
        /// 下面钢筋列表
        /// </summary>
        internal static List<EditBotSteel> mDnSteels = new List<EditBotSteel>();

        /// <summary>
        /// 当前钢筋列表
        /// </summary>
        internal static List<EditBotSteel> mCurSteels = new List<EditBotSteel>();

        /// <summary>
        /// 当前构建的上方构建实体
        /// </summary>
        List<StickEntity> mUpEnts;

        /// <summary>
        /// 当前构建的下方构建实体
        /// </summary>
        List<StickEntity> mDnEnts;

        /// <summary>
        /// 上方偏移量
        /// </summary>
        internal static float yVal = 0;

        /// <summary>
        /// 当前聚焦的钢筋
        /// </summary>
        internal static EditBotSteel FocusSteel = null;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="ent">构建实体</param>
        /// <param name="upEnts">上方构建实体</param>
        /// <param name="dnEnts">下方构建实体</param>
        /// <param name="dixing">基础构建</param>
        /// <param name="roofs">屋顶</param>
        /// <param name="view">右侧竖筋材质视图</param>
        public LeftView(StickEntity ent, List<StickEntity> upEnts, List<StickEntity> dnEnts, TestEntityNew dixing, List<StickRoof> roofs, RightView view)
        {
            // mView has to be set before DrawSteels runs, because every EditBotSteel is created
            // with it.
            mView = view;
            mUpEnts = upEnts;
            mDnEnts = dnEnts;

            // These lists are static and shared by every LeftView, so building a new view throws
            // away the previous view's bars; endDraw and SetView read them later.
            mDnSteels.Clear();
            mCurSteels.Clear();
            mEnt = ent;
            mDiXing = dixing;
            mRoofs = roofs;

            // Default raise is 1.5 times the height of the rotated bound, e.g. a height of 600
            // gives yVal = 900.
            var bs22 = mEnt.Shape.Bound(mEnt.AngRotate);
            yVal = (float)((bs22.Y2 - bs22.Y1) * 1.5);
            // When there are columns above, the default is replaced by a gap worked out from their
            // combined bound.
            if (mUpEnts != null && mUpEnts.Count > 0)
            {
                var minY = mUpEnts[0].Point.Y;
                // The rotated bounds of all upper columns are merged into one, and the lowest
                // insertion Y among them is tracked separately.
                Bound2d ab5d22 = Bound2d.Infinity;
                for (int j = 0; j < mUpEnts.Count; j++)
                {
                    ab5d22.Merge(mUpEnts[j].Shape.Bound(mUpEnts[j].AngRotate));
                    if (mUpEnts[j].Point.Y < minY)
                    {
                        minY = mUpEnts[j].Point.Y;
                    }
                }
                // Distance from the top of this column to the bottom of the merged upper bound,
                // plus 200. Example: bs22.Y2 = 300, Point.Y = 0, ab5d22.Y1 = -300, minY = 0 gives
                // |300 + 300| + 200 = 800. Because of the +200 it is never below 200 here.
                yVal = (float)(Math.Abs(bs22.Y2 + mEnt.Point.Y - ab5d22.Y1 - minY) + 200);
            }
            this.Dock = DockStyle.Fill;

            this.BackColor = Color.Black;

            // startDraw and endDraw are passed to the base as its StartDraw and EndDraw callbacks;
            // SelectOne is set on the base.
            SelectionClear += new Forming.SelectionClearEventHandler(ClearSelect);
            StartDraw = new Action<FigureCollection, Monitor>(startDraw);
            EndDraw = new Action<FigureCollection, Monitor>(endDraw);
            SelectOne = true;

            // DrawSteels needs yVal, so it has to follow the calculation above.
            DrawSteels();
            ShowAll(2.5f);
        }

        /// <summary>
        /// Polyline figure built from a list of points, closed when fClose is true. It serializes
        /// as the base data, then one type byte of 0, a point count and the points.
        /// </summary>
        private class MSideLine : Figure
        {
            Pointf[] mPts;
            internal bool fClose = true;

            public MSideLine() : base()
            {

            }

            public MSideLine(IList<Point2d> pts) : base()
            {
                // Point2d coordinates are turned into Pointf.
                mPts = pts.Select(p => new Pointf(p.X, p.Y)).ToArray();
            }

            public MSideLine(IList<Pointf> pts) : base()
            {
                mPts = pts.ToArray();
            }

            protected override void Draw(Monitor g)
            {
                g.DrawPolyline(mPts, 1.0f, fClose);
            }

            public override void WriteFile(Grand.FStream f)
            {
                base.WriteFile(f);
                ((Grand.ArrayStream)f).WriteByte((byte)0); //type
                f.WriteInt32(mPts.Length);
                for (int i = 0; i < mPts.Length; i++)
                {
                    f.WritePointf(mPts[i]);
                }
            }

            public override void ReadFile(Grand.FStream f)
            {
                // Reads must follow the same order as WriteFile; the type byte is read and thrown
                // away. Both methods cast the stream to ArrayStream, so any other stream type
                // throws InvalidCastException.
                base.ReadFile(f);
                ((Grand.ArrayStream)f).ReadByte();
                int count = f.ReadInt32();
                mPts = new Pointf[count];
                for (int i = 0; i < count; i++)
                {
                    mPts[i] = f.ReadPointf();
                }
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        internal void SaveChange()
        {
            // Only figures in Entitys are visited, which means this column's and the upper
            // columns' bars; bars in mDnSteels are not written back.
            for (int i = 0; i < Entitys.Count; i++)
            {
                EditBotSteel ab = Entitys[i] as EditBotSteel;
                if (ab != null)
                {
                    ab.mVertSteel.Move = ab.Move;
                }
            }
        }

        /// <summary>
        /// Draws the foundation if there is one and every roof; mRoofs must not be null. After that
        /// come the column's own shape figures.
        /// </summary>
        private void DrawDiXing(Monitor g)
        {
            if (mDiXing != null)
            {
                mDiXing.DrawMonitor(g);
            }
            if (mRoofs.Count > 0)
            {
                for (int i = 0; i < mRoofs.Count; i++)
                {
                    mRoofs[i].DrawMonitor(g);
                }
            }

            if (mEnt.Shape.Figures != null)
            {
                // Each point is rotated by AngRotate and then moved to the column's insertion
                // point; polyline bulges pass through unchanged. Figures other than fLine and
                // fPolyline are skipped.
                var mat1 = MatrixF.Rotation((float)mEnt.AngRotate);
                var vec1 = new Vectorf(mEnt.Point.X, mEnt.Point.Y);
                for (int i = 0; i < mEnt.Shape.Figures.Length; i++)
                {
                    if (mEnt.Shape.Figures[i] is fLine)
                    {
                        fLine ab = mEnt.Shape.Figures[i] as fLine;
                        g.SetColor(ab.Color);
                        g.DrawLine(mat1 * ab.Start + vec1, mat1 * ab.End + vec1);
                    }
                    else if (mEnt.Shape.Figures[i] is fPolyline)
                    {
                        fPolyline ab = mEnt.Shape.Figures[i] as fPolyline;
                        VertexF[] vs = new VertexF[ab.Count];
                        for (int j = 0; j < ab.Count; j++)
                        {
                            vs[j] = new VertexF(mat1 * ab[j].Point + vec1, ab[j].Bulge);
                        }
                        g.SetColor(ab.Color);
                        g.DrawPolyline(vs, 1, ab.Close);
                    }
                }
            }
        }

        /// <summary>
        /// 增加记录
        /// </summary>
        /// <param name="step">步骤</param>
        internal void AddRecord(RecordStep step)
        {
            // Passes the step to Form, which must not be null.
            Form.AddRecord(step);
        }

        /// <summary>
        /// 绘制构建实体
        /// </summary>
        /// <param name="ent">构建实体</param>
        /// <param name="g">显示器</param>
        /// <param name="vs">偏移量</param>
        private void DrawStartEnt(StickEntity ent, Monitor g, Vectorf vs)
        {
            var bs33 = ent.Bound;
            // A zero offset marks the main column, which also gets floor name and level labels.
            // Upper columns are drawn with yVal, which is at least 200 whenever upper columns
            // exist, so they never get these labels.
            if (vs.X == 0 && vs.Y == 0)
            {
                Pointf p1 = new Pointf(bs33.X2 + 300, bs33.Y1 + 300);
                g.SetColor(Color.White);
                g.DrawText(ent.Floor.Name, p1, 100, 0, 5, 0.7f);
                // Level is divided by 1000 before being formatted.
                string val = Utilty.DoubleToString(ent.Level / 1000);
                g.DrawText(val + "标高", p1 - Vectorf.YAxis * 150f, 100, 0, 5, 0.7f);
            }

            g.SetColor(Color.White);
            // Section label sits 50 units above the top-left corner of the bound, moved by the
            // offset; width and height are cut to int and passed through Rounding.Round with 5.
            Pointf p = new Pointf(bs33.X1 + vs.X, bs33.Y2 + 50 + vs.Y);
            var txt = "名称截面" + Rounding.Round((int)bs33.Width, 5)
              + "×" + Rounding.Round((int)bs33.Height, 5);
            g.DrawText(txt, p, 50, 0, 4, 0.7f);


            var ms = ent.Shape.mLines;
            var mat3d = Matrax3d.CreateRotate(Vector3d.ZAxis, ent.AngRotate);
            List<Arounds2> arounds = new List<Arounds2>();
            if (ent.Shape.mAros != null)
            {
                //进行克隆
                arounds = ent.Shape.mAros.ToList();
            }
            var mat2 = MatrixF.Rotation((float)ent.AngRotate);
            if (ms != null)
            {
                for (int i = 0; i < ms.Length; i++)
                {
                    var line = ms[i];
                    // A line that yields a circular stirrup gets it drawn in SteelBlue with width
                    // 0 before the line, and then the colour goes back to white.
                    Arounds2 aaa = line.GetCircleAround(true);
                    if (aaa != null)
                    {
                        g.SetColor(Color.SteelBlue);
                        DrawGuJin(g, aaa, 0, mat2, ent, vs);
                        g.SetColor(Color.White);
                    }
                    List<VertexF> list = new List<VertexF>();
                    for (int j = 0; j < line.Length; j++)
                    {
                        // Vertices are rotated about Z, moved by the view offset and then by the
                        // column's insertion point; bulges stay as they are.
                        var wz = mat3d * line[j] + new Vector2d(vs.X, vs.Y);
                        var bulge = line.GetBulge(j);
                        Pointf p11 = new Pointf(wz.X + ent.Point.X, wz.Y + ent.Point.Y);
                        list.Add(new VertexF(p11, (float)bulge));
                    }
                    g.DrawPolyline(list, 1f, true);
                }
            }

            // After the lines, the shape's own stirrup list is drawn with width 3.
            g.SetColor(Color.SteelBlue);
            for (int i = 0; i < arounds.Count; i++)
            {
                DrawGuJin(g, arounds[i], 3, mat2, ent, vs);
            }
        }

        /// <summary>
        /// 绘制构件构箍
        /// </summary>
        /// <param name="g">显示器</param>
        /// <param name="around">构箍</param>
        /// <param name="wg">外线宽</param>
        /// <param name="mat2">旋转矩阵</param>
        /// <param name="ent">构造实体</param>
        /// <param name="vs">偏移量</param>
        void DrawGuJin(Monitor g, Arounds2 around, int wg, MatrixF mat2, StickEntity ent, Vectorf vs)
        {
            var list = new List<VertexF>();
            for (int j = 0; j < around.Length; j++)
            {
                // Same transform as for the shape lines: rotate, move to the insertion point, then
                // add the view offset.
                var g2 = mat2 * ((Pointf)around[j])
                    + new Vectorf(ent.Point.X, ent.Point.Y) + vs;
                VertexF vf = new VertexF(g2, around[j].Bulge);
                list.Add(vf);
            }
            g.Around(list, wg, wg, 10, 3);
        }

        private void startDraw(FigureCollection fs, Monitor g)
        {
            g.SetMode(SceneMode.IdentityPV);
            DrawDiXing(g);

            //绘制实体
            g.SetMode(SceneMode.IdentityPV);
            // Main column with no offset. Upper columns below use (0, yVal), the same raise
            // DrawSteels gives their bars.
            DrawStartEnt(mEnt, g, new Vectorf());

            //绘制上方构建
            if (mUpEnts != null)
            {
                for (int i = 0; i < mUpEnts.Count; i++)
                {
                    DrawStartEnt(mUpEnts[i], g, new Vectorf(0, yVal));
                }
            }
        }

        private void endDraw(FigureCollection fs, Monitor g)
        {
            // When there are upper columns, each bar of this column is also drawn at its position
            // raised by yVal, in yellow, or red when it is the bar focused in RightView.
            if (mUpEnts != null && mUpEnts.Count > 0)
            {
                for (int i = 0; i < mCurSteels.Count; i++)
                {
                    EditBotSteel b = mCurSteels[i];
                    // pf1 and pf2 lie ZJ+5 to the left and right of the raised bar point. Two arcs
                    // with bulge 1 between them form a circle: for ZJ = 25 the radius is 30.
                    Pointf pf1 = b.mPoint + (Vectorf.YAxis) * yVal - Vectorf.XAxis * ((int)b.mJb.ZJ + 5);
                    Pointf pf2 = b.mPoint + (Vectorf.YAxis) * yVal + Vectorf.XAxis * ((int)b.mJb.ZJ + 5);
                    g.SetColor(Color.Yellow);
                    if (RightView.FocusSteel != null && RightView.FocusSteel.mVertSteel == b.mVertSteel)
                    {
                        g.SetColor(Color.Red);
                    }
                    g.DrawArc(pf1, pf2, 1);
                    g.DrawArc(pf2, pf1, 1);
                }
            }

            //绘制
            for (int i = 0; i < mDnSteels.Count; i++)
            {
                EditBotSteel b = mDnSteels[i];
                Pointf pf1 = b.mPoint - Vectorf.XAxis * ((int)b.mJb.ZJ + 5);
                Pointf pf2 = b.mPoint + Vectorf.XAxis * ((int)b.mJb.ZJ + 5);
                g.SetColor(Color.LightBlue);
                // Focus is matched by comparing the shared source bar mVertSteel, not the figure
                // objects.
                if (RightView.FocusSteel != null && RightView.FocusSteel.mVertSteel == b.mVertSteel)
                {
                    g.SetColor(Color.Red);
                }
                g.DrawArc(pf1, pf2, 1);
                g.DrawArc(pf2, pf1, 1);

                // Diameter label is placed ZJ+5 above the bar point, just over its circle.
                Pointf pf = b.mPoint + (Vectorf.YAxis) * ((int)b.mJb.ZJ + 5);
                g.DrawText("" + b.mJb.ZJ, pf, 15, 0, 1, 0.7f);
            }
        }

        /// <summary>
        /// 清除选择
        /// </summary>
        /// <param name="control"></param>
        void ClearSelect(Forming.Forming control)
        {
            // Clears the focus in both views, since endDraw colours by RightView.FocusSteel.
            FocusSteel = null;
            RightView.FocusSteel = null;
        }

        /// <summary>
        /// 设置视图
        /// </summary>
        /// <param name="view">竖筋材质视图</param>
        internal void SetView(RightView view)
        {
            mView = view;
            // Each call adds another FigureClick handler to the given view.
            mView.FigureClickEntity += FigureClick;
            //更新关系
            for (int i = 0; i < Entitys.Count; i++)
            {
                EditBotSteel botst = Entitys[i] as EditBotSteel;
                if (botst != null)
                {
                    // Pairs each bar figure with the RightView figure that has the same
                    // mVertSteel, linking both ways; if several match, the last one wins.
                    for (int j = 0; j < mView.Entitys.Count; j++)
                    {
                        ViewSteelBase vsb = mView.Entitys[j] as ViewSteelBase;
                        if (vsb != null && botst.mVertSteel == vsb.mVertSteel)
                        {
                            botst.mEditSteel = vsb;
                            vsb.mBotSteel = botst;
                        }
                    }
                }
            }

            // Lower-column bars are not in Entitys, so they are paired in a second pass.
            for (int i = 0; i < mDnSteels.Count; i++)
            {
                var botst = mDnSteels[i];
                if (botst != null)
                {
                    for (int j = 0; j < mView.Entitys.Count; j++)
                    {
                        ViewSteelBase vsb = mView.Entitys[j] as ViewSteelBase;
                        if (vsb != null && botst.mVertSteel == vsb.mVertSteel)
                        {
                            botst.mEditSteel = vsb;
                            vsb.mBotSteel = botst;
                        }
                    }
                }
            }
        }

        private void FigureClick(Forming.Forming control, Figure sender, Pointf pt)
        {
            if (sender is ViewSteelBase)
            {
                // Focus is set on both sides; FocusSteel stays null when the clicked figure was
                // never paired by SetView. Invalidate repaints so endDraw shows the red highlight.
                RightView.FocusSteel = (sender as ViewSteelBase);
                FocusSteel = (sender as ViewSteelBase).mBotSteel;
                Invalidate();
            }
        }

        /// <summary>
        /// 绘制钢筋
        /// </summary>
        private void DrawSteels()
        {
            for (int i = 0; i < (mEnt.Shape.mVerts == null ? 0 : mEnt.Shape.mVerts.Length); i++)
            {
                // This column's bars are created with type 0 at their raw PointF, stored both as
                // figures and in mCurSteels, which endDraw reuses to draw them raised.
                EditBotSteel e = new EditBotSteel(mEnt.Shape.mVerts[i].PointF, mEnt.Shape.mVerts[i].JB, mView, 0);
                e.mVertSteel = mEnt.Shape.mVerts[i]; //添加
                e.mV = mEnt.Shape.mVerts[i].Move; //添加
                Entitys.Add(e); //添加
                mCurSteels.Add(e);//添加
            }
            //绘制
            if (mUpEnts != null)
            {
                for (int i = 0; i < mUpEnts.Count; i++)
                {
                    // Upper and lower columns whose mVerts is null are treated as having no bars.
                    for (int j = 0; j < (mUpEnts[i].Shape.mVerts == null ? 0 : mUpEnts[i].Shape.mVerts.Length); j++)
                    {
                        // Upper-column bars are raised by yVal to line up with their columns drawn
                        // in startDraw, and get type 1; they are figures only.
                        EditBotSteel e = new EditBotSteel(mUpEnts[i].Shape.mVerts[j].PointF + (Vectorf.YAxis) * yVal,
                            mUpEnts[i].Shape.mVerts[j].JB, mView, 1);
                        e.mVertSteel = mUpEnts[i].Shape.mVerts[j];
                        e.mV = mUpEnts[i].Shape.mVerts[j].Move;
                        e.mType = 1;
                        Entitys.Add(e);
                    }
                }
            }

            //绘制
            if (mDnEnts != null)
            {
                for (int i = 0; i < mDnEnts.Count; i++)
                {
                    for (int j = 0; j < (mDnEnts[i].Shape.mVerts == null ? 0 : mDnEnts[i].Shape.mVerts.Length); j++)
                    {
                        // Lower-column bars keep their raw point with no offset, get type -1 and
                        // go only into mDnSteels.
                        Pointf mat3d = mDnEnts[i].Shape.mVerts[j].PointF;

                        EditBotSteel e = new EditBotSteel(mat3d,
                            mDnEnts[i].Shape.mVerts[j].JB, mView, -1);
                        e.mVertSteel = mDnEnts[i].Shape.mVerts[j];
                        e.mV = mDnEnts[i].Shape.mVerts[j].Move;
                        e.mType = -1;
                        mDnSteels.Add(e);
                    }
                }
            }
        }
    }
}
