/*
 * Models the middle-column bar, which belongs to the view's own entity, draws in yellow and can
 * link to a ViewSteelTop above and a ViewSteelBot below. The UpSteel and DnSteel setters keep both
 * ends of each link in step and, unless SmallToLarge is set, hand the JB with the larger ZJ across
 * the joint. They also rerun FindJie and restore the default insert length ChaLen when the lower
 * link is dropped. GetGrips offers grips tagged 0 to 4 in Data, and MoveGrip turns a drag on each
 * role into changes of Y, Length and ChaLen before calling ChangeDown and ChangeTop. SetDownSteel
 * and SetUpSteel attach a neighbour and zero the hooks and inserts at the joint.
 */
using System;
using System.Collections.Generic;
using Grand;
using Forming;
using System.Drawing;
using System.Windows.Forms;
namespace PillarProject
{
    class ViewSteelMid: ViewSteelBase
    {
        private ViewSteelTop mUpSteel;
        private ViewSteelBot mDnSteel;
        

        public ViewSteelMid()
        {
        }

        internal ViewSteelMid(VertSteel vertsteel, RightView view, int x)
            : base(vertsteel, view, x)
        {
        }

        internal override int GetBotLevel()
        {
            if (mView == null)
            {
                return 0;
            }
            // Bottom level is this view's own entity floor level plus its mDisFloor offset.
            return mView.mEnt.Floor.Level + mView.mEnt.mDisFloor;
        }

        internal ViewSteelTop UpSteel
        {
            set
            {
                // Assigning the bar already linked returns early, so JB, FindJie and the
                // back-links are not redone.
                if (mUpSteel == value)
                {
                    return;
                }
                ViewSteelTop old = mUpSteel;
                mUpSteel = value;
                // Compares the upper bar's ZJ with this bar's original mOrignJb: upper 25 against
                // original 20 gives dz 5, so this bar takes the upper JB; with dz of zero or less,
                // JB stays as it is. Unlinking, or SmallToLarge, restores OrignJB instead.
                if (mUpSteel != null && !SmallToLarge)
                {
                    int dz = (int)mUpSteel.JB.ZJ - (int)mOrignJb.ZJ;
                    if (dz > 0)
                    {
                        JB = mUpSteel.JB;
                    }
                }
                else // 防止丢失
                {
                    JB = OrignJB;
                }
                if (mUpSteel != null)
                {
                    // The upper bar's DnSteel setter reruns FindJie on this bar; FindJie is then
                    // run on the upper bar as well.
                    mUpSteel.DnSteel = this;
                    mUpSteel.FindJie();
                }
                if (old != null)
                {
                    old.DnSteel = null;
                }
            }
            get
            {
                return mUpSteel;
            }
        }
        internal ViewSteelBot DnSteel
        {
            set
            {
                if (mDnSteel == value)
                {
                    return;
                }
                // The bar being replaced loses its back-link and reverts to its own OrignJB before
                // the new one is stored.
                if (mDnSteel != null)
                {
                    mDnSteel.mUpSteel = null;
                    mDnSteel.JB = mDnSteel.OrignJB;
                }
                mDnSteel = value;
                if (mDnSteel != null && !SmallToLarge)
                {
                    // dz compares this bar's original ZJ with the lower bar's current ZJ: 25
                    // against 20 pushes mOrignJb down to the lower bar, while anything else resets
                    // the lower bar to its own OrignJB.
                    int dz = (int)mOrignJb.ZJ - (int)mDnSteel.JB.ZJ;
                    if (dz > 0)
                    {
                        mDnSteel.JB = mOrignJb;
                    }
                    else // 防止丢失
                    {
                         mDnSteel.JB = mDnSteel.OrignJB;
                    }
                }
                if (mDnSteel != null)
                {
                    mDnSteel.mUpSteel = this;
                }
                // FindJie reruns on every change of the lower link, including removal.
                FindJie();
                // With no lower bar, ChaLen goes back to the lower floor's ZhiMao length for the
                // current JB plus Y, and the bottom hook is cleared.
                if (mDnSteel == null)
                {
                    // 恢复插入长度
                    ChaLen = Floor().DownFloor.GetZhiMaoLength(JB) + Y;
                    mBotGou = 0;
                }
            }
            get
            {
                return mDnSteel;
            }
        }

        internal override void SetDnSteel(ViewSteelBase steel)
        {
            // Only null or a ViewSteelBot changes the link; any other bar type is silently
            // ignored.
            if (steel == null || steel is ViewSteelBot)
            {
                if (steel == null)
                {
                    DnSteel = null;
                }
                else
                {
                    DnSteel = (ViewSteelBot)steel;
                }
            }
        }
        internal override double GetX()
        {
            return X;
        }

        internal override double GetY()
        {
            return Y;
        }

        internal override Color GetColor()
        {
            return Color.Yellow;
        }

        internal override void SetLength()
        {
            Length = mVertSteel.GetLength(mView.mEnt);
        }

        internal override StickEntity GetEnt()
        {
            return mView.mEnt;
        }

        internal override ViewSteelBase GetUpSteel()
        {
            return mUpSteel;
        }

        internal override ViewSteelBase GetDnSteel()
        {
            return mDnSteel;
        }
        protected override void Draw(Monitor g)
        {
            DrawSteel(g,mUpSteel != null,mDnSteel != null);
        }

        protected override bool ReceiveInput(string edit, string value)
        {
            base.ReceiveInput(edit, value);
            if (edit == "Len")
            {
                // The typed value is the total including the splice, so JieLength is subtracted;
                // both neighbours are refreshed for any edit.
                Length = (int)(Exp.Eval(value) - JieLength);
            }
            ChangeTop();
            ChangeDown();
            return true;
        }

        // 獲取夾點
        protected override void GetGrips(List<Grip> gs)
        {
            // Role 0 grip at the bar top: a LinkGrip only when nothing is above and Length is 0,
            // otherwise a plain grip.
            Pointf ta = new Pointf(GetX(),Y+Length);
            // 有上柱筋則不能拉升無搭接鋼筋
            if (mUpSteel == null &&Length==0)
            {
                LinkGrip g = new LinkGrip(ta, 0);
                gs.Add(g);
            }
            else
            {
                Grip g = new Grip(ta, 0);
                gs.Add(g);
            }
            // 有下柱筋則不能拉升無搭接鋼筋
            if (mDnSteel == null &&ChaLen==0)
            {
                // Role 1 LinkGrip at the bottom appears only when there is no lower bar and no
                // insert; role 4 replaces it when a lower bar is linked.
                LinkGrip g = new LinkGrip(new Pointf(GetX(),Y), 1);
                gs.Add(g);
            }
            if (mDnSteel != null)
            {
                Pointf t = new Pointf(ta.X, Y);
                Grip g = new Grip(t, 4);
                gs.Add(g);
            }
            // 有上插入要加上搭接
            if (ChaLen > 0 && Length>0)
            {
                // Role 2 marks the splice point, JieLength below Y for through splices and at Y
                // otherwise.
                if (JieType == (int)Jie_Type.Through)
                {
                    Pointf th = new Pointf(GetX(), Y - JieLength);
                    Grip g = new Grip(th, 2);
                    gs.Add(g);
                }
                else
                {
                    Pointf th = new Pointf(GetX(), Y);
                    Grip g = new Grip(th, 2);
                    gs.Add(g);
                }
            }
            // 在最后夾點是兩個夾點重合時
            if (ChaLen > 0)
            {
                // Role 3 is the insert's lower end at Y - ChaLen, shifted 40 sideways for through
                // splices so it doesn't sit on the role 2 grip.
                Pointf ts = new Pointf(GetX(), Y - ChaLen);
                if (JieType == (int)Jie_Type.Through)
                {
                    ts.X += 40;
                }
                Grip g = new Grip(ts, 3);
                gs.Add(g);
            }
        }
        protected override void MoveGrip(Grip gp, Vectorf v)
        {
            int d = 0;
            float y = v*Vectorf.YAxis;
            // 修正移动单位为10mm
            if( Math.Abs(gp.Point.Y+y - BotHeight) < 30)
            {
                d = (int)(BotHeight - gp.Point.Y);
            }
            else
            {
                d = (int)(y / 10) * 10;
            }
            int role = (int)gp.Data;
            // 结束移动产生记录
            if (gp.IsEnd)
            {
                // The record is taken at drag end, before this final delta is applied.
                AddRecord();
            }
            // 主体的上部，向上走是正
            if (role == 0)
            {
                // 夾點輔助下中部鋼筋
                if (gp is LinkGrip && ((LinkGrip)gp).fStat)
                {
                    // A LinkGrip in fStat state only grows upward, and Length becomes the drag
                    // distance itself: dragging up 120 gives Length 120.
                    if (d < 0)
                    {
                        return;
                    }
                    Length = d;
                }
                else if (Length > 0)
                {
                    // Length is clamped at zero: Length 50 dragged by -80 becomes 0.
                    int l = Length + d;
                    if (l < 0)
                    {
                        Length = 0;
                    }
                    else
                    {
                        Length = l;
                    }
                }
                else if (Length == 0)
                {
                    // 中部目标高度
                    int dif = mY - ChaLen;
                    // dif, the insert's lower end, stays fixed while mY moves and ChaLen absorbs
                    // the change, with a 100 minimum: mY 1000 and ChaLen 300 give dif 700; d =
                    // -250 leaves a gap of 50, so Y becomes 800 and ChaLen 100.
                    mY += d;
                    if (mY - dif < 100) // 高度限制
                    {
                        Y = dif + 100;
                        ChaLen = 100;
                    }
                    else
                    {
                        Y2 = mY;
                        ChaLen = mY - dif;
                    }
                }
            }
            else if (role == 1)
            {
                // Role 1 grips come only from the LinkGrip branch in GetGrips, so the cast holds
                // for them. In fStat state only downward drags count, and ChaLen becomes the drag
                // distance: dragging down 200 gives ChaLen 200.
                LinkGrip lg = (LinkGrip)gp;
                if (lg.fStat)
                {
                    if (d > 0) // 只允许向上走
                    {
                        return;
                    }
                    ChaLen = -d;
                }
                else
                {
                    // Otherwise the bottom moves while the top (Y + Length) stays put, keeping
                    // Length at least 100: Y 0 and Length 500 dragged up 450 end at Y 400 and
                    // Length 100.
                    int sumLen = Y + Length;
                    Y += d;
                    if (sumLen - Y < 100) // 高度限制
                    {
                        Y = sumLen - 100;
                        Length = 100;
                    }
                    else
                    {
                        Length = sumLen - Y;
                    }
                }
            }
            else if (role == 2)
            {
                // The splice point moves while the top (sumLen) and the insert end (difLen) stay
                // fixed. Y 1000, Length 2000 and ChaLen 300 give sumLen 3000 and difLen 700; d =
                // -200 yields Y 800, Length 2200 and ChaLen 100. d = -400 stops at Y 700 with
                // ChaLen 0 and Length 2300.
                int sumLen = Y + Length;
                int difLen = Y - ChaLen;
                Y += d;
                if (sumLen - Y < 0)
                {
                    Y = sumLen;
                    Length = 0;
                }
                else
                {
                    Length = sumLen - Y;
                }
                if (Y - difLen < 0)
                {
                    Y = difLen;
                    ChaLen = 0;
                    Length = sumLen - Y;
                }
                else
                {
                    if(Y - difLen >= 0)
                    {
                        ChaLen = Y - difLen;
                    }
                    else
                    {
                        ChaLen = 0;
                    }
                }
                if (gp.IsEnd)
                {
                    if (JieType == (int)Jie_Type.Through)
                    {
                        mView.UpdateGuJin();
                    }
                }
            }else if(role==3)
            {
                // Dragging the insert end down (d negative) lengthens ChaLen: 300 with d = -100
                // becomes 400; the result never drops below 0.
                int cha = ChaLen - d;
                if (cha > 0)
                {
                    ChaLen = cha;
                }
                else
                {
                    ChaLen = 0;
                }
            }
            else if (role == 4)
            {
                // mJieLength is saved and put back around the Y change, so the splice length stays
                // what it was before the move.
                int temp =mJieLength;
                Y += d;
                mJieLength = temp;
                if (gp.IsEnd)
                {
                    mView.UpdateGuJin();
                }
            }
            // Both neighbours are refreshed after every role, but not after the early returns
            // above.
            ChangeDown();
            ChangeTop();
        }

        internal void SetDownSteel(ViewSteelBot steel, Vectorf vf, bool fMove)
        {
            // 补小柱上层的移动
            if (fMove)
            {
                // In both attach methods the vertical steel that receives the move is the upper
                // one of the pair: here this bar, in SetUpSteel the passed bar.
                this.mVertSteel.Move = vf;
            }
            steel.X = X;
            steel.TopGou = 0;
            DnSteel = steel;
            // ChaLen and BotGou are zeroed after the DnSteel assignment, overriding what that
            // setter and FindJie leave behind.
            ChaLen = 0;
            BotGou = 0;
        }
        internal void SetUpSteel(ViewSteelTop steel, Vectorf vf, bool fMove)
        {
            // 补小柱上层的移动
            if (fMove)
            {
                steel.mVertSteel.Move = vf;
            }
            steel.X = X;
            steel.ChaLen = 0;
            steel.BotGou = 0;
            // The upper bar's insert and bottom hook are zeroed before linking, and this bar's top
            // hook afterwards.
            UpSteel = steel;
            TopGou = 0;
        }
    }
}
