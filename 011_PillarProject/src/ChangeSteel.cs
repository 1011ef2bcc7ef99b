/*
 * Applies edits to steel bars. ChangeStickEnt re-applies joint types to each vertex of one
 * StickEntity's shape. ChangeSteel is the base for edits on a list of selected ViewSteelBase bars
 * around a picked point. GetChangeInstance picks the subclass by type, and SetVariable, SetRecord
 * and SetRightForm supply the options, record and view that the edits use. ChangeSteels then saves
 * each changed bar's state into one RecordStep and adds that step to the record.
 */
using System.Collections.Generic;
using System.Linq;
using Snowe;
using Grand;

namespace PillarProject
{
    class ChangeStickEnt
    {
        //进行直接处理的模型对象
        StickEntity mEnt;
        internal ChangeStickEnt(StickEntity ent)
        {
            mEnt = ent;
        }
        internal void ResetJieTou(int type)
        {
            // A shape without vertices is left unchanged.
            if (mEnt.Shape.mVerts == null)
            {
                return;
            }
            for (int i = 0; i < mEnt.Shape.mVerts.Length; i++)
            {
                JieTouType jietou = null;

                // With CreateVersion 0 every vertex gets the joint built from type. Otherwise type
                // is ignored, and each vertex's joint is looked up on the floor by that vertex's
                // JB.
                if (PillarForm.CreateVersion == 0)
                {
                    jietou = JieTouType.GetInitJieTou(type);
                }
                else
                {
                    jietou = mEnt.Floor.FindJieTouType(mEnt.Shape.mVerts[i].JB);
                }
                jietou.ChangeSteel(mEnt.Shape.mVerts[i]);
            }
        }
    }
    class ChangeSteel
    {
        //移动点
        protected Pointf mPoint;
        //变量
        protected ChangeVariable mVariable;
        //记录
        protected Record mRecord;
        //右边显示窗体
        protected RightView mRightForm;
        protected List<ViewSteelBase> mSteels;

        protected ChangeSteel(List<ViewSteelBase> steels, Pointf pt)
        {
            // The new list is replaced at once, so mSteels is the caller's list itself and the
            // edits see any later changes to it.
            mSteels = new List<ViewSteelBase>();
            mSteels = steels;
            mPoint = pt;
        }
        internal void SetVariable(ChangeVariable var)
        {
            mVariable = var;
        }
        internal void SetRecord(Record record)
        {
            mRecord = record;
        }
        internal void SetRightForm(RightView view)
        {
            mRightForm = view;
        }
        /// <summary>
        /// 建立改变
        /// </summary>
        /// <param name="type">0:完钩,1:封顶,2.查筋改变,3.长短改变 ,4:延伸改变,7:接头,8:合并或替换</param>
        /// <param name="steels">钢筋</param>
        /// <param name="pt">移动点</param>
        /// <returns>改变的实例</returns>
        internal static ChangeSteel GetChangeInstance(int type, List<ViewSteelBase> steels, Pointf pt)
        {
            // Types 4, 5 and 6 all map to YanShenChange, and 9 maps to DeleteJieTouChange; any
            // other type returns null.
            if (type == 0)
            {
                return new WanGouChange(steels, pt);
            }
            else if (type == 1)
            {
                return new FengDingChange(steels, pt);
            }
            else if (type == 2)
            {
                return new ChaJinChange(steels, pt);
            }
            else if (type == 3)
            {
                return new ChangDuanChange(steels, pt);
            }
            else if (type == 4 || type == 5 || type == 6)
            {
                return new YanShenChange(steels, pt);
            }
            else if (type == 7)
            {
                return new JieTouChange(steels, pt);
            }
            else if (type == 8)
            {
                return new LinkChange(steels, pt);
            }
            else if (type == 9)
            {
                return new DeleteJieTouChange(steels, pt);
            }
            return null;
        }

        /// <summary>
        /// The base does nothing; the subclasses shown override it with their edit.
        /// </summary>
        internal virtual void ChangeSteels()
        {
        }

    }
    /// <summary>将钢筋绿色弯钩改变至引测的弯钩上</summary>
    class WanGouChange : ChangeSteel
    {
        internal WanGouChange(List<ViewSteelBase> steels, Pointf pt)
            : base(steels, pt)
        {

        }

        internal override void ChangeSteels()
        {
            RecordStep recordstep = new RecordStep();
            for (int i = 0; i < mSteels.Count; i++)
            {
                ViewSteelBase steel = mSteels[i];
                // The bar runs from GetY minus ChaLen up to GetY plus Length. Example: GetY 1000,
                // ChaLen 200 and Length 3000 give 800 to 4000. A point at Y 3500 is 500 from the
                // top and 2700 from the bottom, so true is passed and the hook goes to the nearer
                // end.
                double bottom = steel.GetY() - steel.ChaLen;
                double top = bottom + steel.Length + steel.ChaLen;
                double dis1 = mPoint.Y - bottom;
                double dis2 = top - mPoint.Y;
                // Each bar's state is saved before its hook length changes, and all bars share one
                // RecordStep.
                steel.AddToRecord(recordstep);
                steel.SetWanGouLen(mVariable.mGouLen, dis2 < dis1);
            }
            mRecord.Add(recordstep);
        }
    }
    /// <summary>将绿色钢筋变成画面上选定点的位置</summary>
    class FengDingChange : ChangeSteel
    {
        internal FengDingChange(List<ViewSteelBase> steels, Pointf pt)
            : base(steels, pt)
        {
        }
        internal override void ChangeSteels()
        {
            // Returning here keeps an empty step out of the record.
            if (mSteels == null || mSteels.Count == 0)
            {
                return;
            }
            RecordStep recordstep = new RecordStep();
            for (int i = 0; i < mSteels.Count; i++)
            {
                ChangeSteels(mSteels[i], recordstep);
            }
            // The right view's list is refreshed once, after all bars are changed.
            mRightForm.ReSetList();
            mRecord.Add(recordstep);
        }

        private void ChangeSteels(ViewSteelBase steel, RecordStep step)
        {
            StickEntity ent = steel.GetEnt();
            List<StickEntity> ents = null;
            if (ent == null)
            {
                return;
            }


            // Collects the outline lines of every stick above, each rotated by that stick's
            // AngRotate about Z and shifted by its Point. When there is no stick above, the list
            // stays empty.
            ents = ent.UpStickEnts();
            List<Point2d[]> arraylines = new List<Point2d[]>();
            if (ents != null)
            {
                for (int k = 0; k < ents.Count; k++)
                {
                    StickEntity upent = ents[k];
                    Matrax3d mat = Matrax3d.CreateRotate(Vector3d.ZAxis, upent.AngRotate);
                    for (int i = 0; i < upent.Shape.mLines.Length; i++)
                    {
                        List<Point2d> pts = new List<Point2d>();
                        Vector2d v = new Vector2d(upent.Point.X, upent.Point.Y);
                        for (int j = 0; j < upent.Shape.mLines[i].Length; j++)
                        {
                            pts.Add(mat * upent.Shape.mLines[i][j] + v);
                        }
                        arraylines.Add(pts.ToArray());
                    }
                }
            }
            ViewSteelBase upsteel = steel.GetUpSteel();
            int topgou = steel.TopGou;

            // With fZhiFengNoLink set, a bar that has a bar above and a zero top hook is left
            // alone. The check comes before AddToRecord, so skipped bars are not recorded.
            if (mVariable.fZhiFengNoLink && upsteel != null && topgou == 0)
            {
                //顶段钢筋需要大于上面钢筋
                return;
            }

            steel.AddToRecord(step);
            // A result of -1 takes SetFengDing; any other result takes SetFeng, which also gets
            // fNeiBuZhiMao.
            int zhizai = Utilty.PointInPolygon(steel.mVertSteel.Point, arraylines);
            //在接头上的必须在一面
            if (zhizai == -1)
            {
                steel.SetFengDing(mVariable.fBaoHu, mVariable.fWanGou, mVariable.fFeiJiaoZhiMao);
            }
            else
            {
                steel.SetFeng(mVariable.fNeiBuZhiMao, mVariable.fBaoHu, mVariable.fWanGou, mVariable.fFeiJiaoZhiMao);
            }
        }
    }
}
