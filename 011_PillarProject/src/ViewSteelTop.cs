/*
 * Models the upper-column bar: it reads its length from the view's upper entity, draws in light
 * pink, and links down to a single ViewSteelMid with no neighbour above. The DnSteel setter
 * unlinks a replaced middle bar, reruns FindJie on the new one, and restores the default insert
 * length when left unlinked. Grips sit at the bar's bottom: role 1 at the joint, and role 2 at the
 * splice point when both an insert and a length exist. MoveGrip converts drags into Y, Length and
 * ChaLen changes and ends with ChangeDown.
 */
using System;
using System.Collections.Generic;
using Grand;
using Forming;
using System.Drawing;
using System.Windows.Forms;
namespace PillarProject
{
    // 上柱筋
    class ViewSteelTop : ViewSteelBase
    {
        private ViewSteelMid mDnSteel;
        public ViewSteelTop()
        {
        }

        internal ViewSteelTop(VertSteel vertsteel, RightView view)
            : base(vertsteel, view, 0)
        {
        }
        internal ViewSteelMid DnSteel
        {
            set
            {
                // Clearing the replaced middle bar's UpSteel makes that bar restore its own
                // OrignJB.
                if (mDnSteel != null && mDnSteel != value)
                {
                    mDnSteel.UpSteel = null;
                }
                mDnSteel = value;
                if (mDnSteel != null)
                {
                    mDnSteel.FindJie();
                }
                // With no middle bar, ChaLen reverts to this bar's floor ZhiMao length for JB plus
                // Y; it uses Floor() itself, not DownFloor as the middle bar does.
                if (mDnSteel == null)
                {
                    // 恢复插入长度
                    ChaLen = Floor().GetZhiMaoLength(JB) + Y;
                }
            }
            get
            {
                return mDnSteel;
            }
        }

        internal override void SetDnSteel(ViewSteelBase steel)
        {
            if (steel == null || steel is ViewSteelMid)
            {
                if (steel == null)
                {
                    DnSteel = null;
                }
                else
                {
                    DnSteel = (ViewSteelMid)steel;
                }
            }
        }
        internal override double GetX()
        {
            // The 20-unit sideways shift applies only to a through splice with positive length.
            if (JieType == (int)Jie_Type.Through && Length>0)
            {
                return X + 20;
            }
            return X;
        }

        internal override double GetY()
        {
            return Y + BotHeight;
        }
        internal override Color GetColor()
        {
            return Color.LightPink;
        }

        internal override int GetBotLevel()
        {
            if (mView == null)
            {
                return 0;
            }
            // Bottom level is the upper entity's floor level plus its mDisFloor offset.
            return mView.mUpEnt.Floor.Level + mView.mUpEnt.mDisFloor;
        }

        internal override void SetLength()
        {
            Length = mVertSteel.GetLength(mView.mUpEnt);
        }

        internal override StickEntity GetEnt()
        {
            return mView.mUpEnt;
        }

        internal override ViewSteelBase GetUpSteel()
        {
            return null;
        }

        internal override ViewSteelBase GetDnSteel()
        {
            return mDnSteel;
        }
        protected override void Draw(Monitor g)
        {
            DrawSteel(g, false, mDnSteel != null);
        }
        protected override bool ReceiveInput(string edit, string value)
        {
            base.ReceiveInput(edit, value);
            if (edit == "Len")
            {
                // Only ChangeDown follows, since this bar never has an upper neighbour.
                Length = (int)Exp.Eval(value) - JieLength;
            }
            ChangeDown();
            return true;
        }
        protected override void GetGrips(List<Grip> gs)
        {
            // For a through splice the joint grip sits JieLength below the bar's drawn bottom.
            Pointf ts = new Pointf(GetX(), GetY());
            if (JieType == (int)Jie_Type.Through)
            {
                ts.Y -= JieLength;
            }
            // 有下柱筋则不能拉升无搭接钢筋
            if (mDnSteel == null && ChaLen == 0)
            {
                // Both grips use role 1: the LinkGrip when unlinked with no insert, the plain grip
                // when a middle bar is linked; unlinked with an insert gets neither.
                LinkGrip g = new LinkGrip(ts, 1);
                gs.Add(g);
            }
            if (mDnSteel != null)
            {
                Grip g = new Grip(ts, 1);
                gs.Add(g);
            }
            // 有上插入要加上搭接
            if (ChaLen > 0 && Length>0)
            {
                if (JieType == (int)Jie_Type.Through)
                {
                    Pointf th = new Pointf(GetX(), GetY() - JieLength);
                    Grip g = new Grip(th, 2);
                    gs.Add(g);
                }
                else
                {
                    Pointf th = new Pointf(GetX(), GetY());
                    Grip g = new Grip(th, 2);
                    gs.Add(g);
                }
            }
        }
        protected override void MoveGrip(Grip gp, Vectorf v)
        {
            int d = 0;
            float y = v * Vectorf.YAxis;
            // 修正移动单位为10mm
            if (Math.Abs(gp.Point.Y + y - BotHeight) < 30)
            {
                // Snap example: a grip at 970 dragged 25 toward BotHeight 1000 lands within 30, so
                // d becomes 30 and the grip sits exactly on it.
                d = (int)(BotHeight - gp.Point.Y);
            }
            else if (Math.Abs(gp.Point.Y + y - TopHeight) < 30)
            {
                d = (int)(TopHeight - gp.Point.Y);
            }
            else
            {
                d = (int)(y / 10) * 10;
            }
            int role = (int)gp.Data;
            // 主体的上部，向上走是正
            if (role == 0)
            {
                // Length is clamped at zero when shrinking past it.
                if (Length > 0)
                {
                    int l = Length + d;
                    if (l < 0)
                    {
                        l = -Length;
                        Length = 0;
                    }
                    else
                    {
                        Length = l;
                    }
                }else if(Length == 0)
                {
                    // With Length 0 the grip is cast to LinkGrip; an fStat grip only grows upward,
                    // with Length set to the drag distance.
                    LinkGrip lg = (LinkGrip)gp;
                    if (lg.fStat)
                    {
                        if (d < 0)
                        {
                            return;
                        }
                        Length = d;
                    }
                    else
                    {
                        // The insert's lower end dif stays fixed and ChaLen grows by d, never
                        // below 100 gap: Y 800 and ChaLen 300 give dif 500; d = 200 gives ChaLen
                        // 500 and Y 1000, while d = -250 gives ChaLen 100 and Y 600.
                        int dif = Y - ChaLen; // 下断点(截止点)
                        int dy = Y + d; // 上断点(绑扎点)
                        // 下柱筋和钢筋主体不能相交,dy主体上底(绑扎点)目标点
                        if (dy - dif < 100) // 高度限制
                        {
                            ChaLen = 100;
                            Y = dif + 100;
                        }
                        else
                        {
                            int i = ChaLen + d;
                            if (i >= 0)
                            {
                                ChaLen += d;
                            }
                            else
                            {
                                ChaLen = 0;
                            }
                            Y = dif + ChaLen;
                        }
                    }
                } 
            }
            else if (role == 1)
            {
                if (gp is LinkGrip)
                {
                    // An fStat LinkGrip only moves downward, setting ChaLen to the drag distance.
                    if (((LinkGrip)gp).fStat)
                    {
                        if (d > 0) // 只允许向上走
                        {
                            return;
                        }
                        ChaLen = -d;
                    }
                    else
                    {
                        // The bottom moves with the top fixed, clamping Length at 0 rather than
                        // the 100 minimum the middle bar keeps: Y 0 and Length 300 dragged up 500
                        // end at Y 300 and Length 0.
                        int sumLen = Y + Length;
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
                    }
                }
                else
                {
                    int sumLen = Y + Length;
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
                }
            }
            else if (role == 2)
            {
                // Same redistribution as the middle bar's role 2: the top and the insert end stay
                // fixed while Length and ChaLen trade the moved amount, though no UpdateGuJin
                // follows here.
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
                    int l = Y - difLen;
                    if (l >= 0)
                    {
                        ChaLen = l;
                    }
                    else
                    {
                        l = 0;
                    }
                }
            }
            // ChangeDown runs after every role unless an early return skipped it.
            ChangeDown();
        }
    }
}
