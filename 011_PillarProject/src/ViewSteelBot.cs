/*
 * Models the lower-column bar: its length comes from the view's lower entity, it draws in light
 * blue, and it links only upward, to the ViewSteelMid held in mUpSteel, which ViewSteelMid's
 * DnSteel setter fills in. Its single grip sits at the bar's top. Dragging that grip snaps to 10
 * mm steps, or to BotHeight or TopHeight when within 30, shifts Y2 and then calls ChangeTop.
 * Editing Len keeps the linked middle bar attached by moving its Y by the same change.
 */
using System;
using System.Collections.Generic;
using Grand;
using Forming;
using System.Drawing;
using System.Windows.Forms;
namespace PillarProject
{
    // 下柱筋
    class ViewSteelBot : ViewSteelBase
    {
        internal ViewSteelMid mUpSteel;
        public ViewSteelBot()
        {
        }
        internal ViewSteelBot(VertSteel vertsteel, RightView view)
            : base(vertsteel, view, 0)
        {
        }
        internal override double GetX()
        {
            // The 20-unit shift applies only when the linked middle bar is a through splice with
            // positive length, so this bar is drawn beside the bar it overlaps.
            if (mUpSteel != null && mUpSteel.JieType == (int)Jie_Type.Through && mUpSteel.Length > 0)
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
            return Color.LightBlue;
        }
        internal override int GetBotLevel()
        {
            if (mView == null)
            {
                return 0;
            }
            // Bottom level is the lower entity's floor level plus that entity's mDisFloor offset.
            return mView.mDnEnt.Floor.Level + mView.mDnEnt.mDisFloor;
        }
        internal override void SetLength()
        {
            Length = mVertSteel.GetLength(mView.mDnEnt);
        }
        internal override StickEntity GetEnt()
        {
            return mView.mDnEnt;
        }
        internal override ViewSteelBase GetUpSteel()
        {
            return mUpSteel;
        }
        internal override ViewSteelBase GetDnSteel()
        {
            return null;
        }
        protected override void Draw(Monitor g)
        {
            if (Length == 0)
            {
                return;
            }
            DrawSteel(g, !(mUpSteel == null), false);
        }
        protected override bool ReceiveInput(string edit, string value)
        {
            base.ReceiveInput(edit, value);
            if (edit == "Len")
            {
                int len = Length;
                // Length excludes the splice: typing 900 with JieLength 300 gives Length 600, and
                // d is the signed change from the old Length.
                Length = (int)Exp.Eval(value) - JieLength;
                int d = Length - len;
                if (mUpSteel != null)
                {
                    mUpSteel.Y += d;
                }
            }
            // ChangeTop runs for every edit, not only Len, and only after the base class has
            // handled the input.
            ChangeTop();
            return true;
        }
        protected override void GetGrips(List<Grip> gs)
        {
            Pointf ta = new Pointf(GetX(), GetY() + Length);
            Grip g = new Grip(ta, 0);
            gs.Add(g);
        }
        internal override void SetDnSteel(ViewSteelBase steel)
        {
        }
        protected override void MoveGrip(Grip gp, Vectorf v)
        {
            int d = 0;
            // Only the vertical component of the drag is used.
            float y = v*Vectorf.YAxis;
            // 修正移动单位为10mm
            if( Math.Abs(gp.Point.Y+y - BotHeight) < 30)
            {
                d = (int)(BotHeight - gp.Point.Y);
            }
            else if( Math.Abs(gp.Point.Y+y - TopHeight) < 30)
            {
                d = (int)(TopHeight - gp.Point.Y);
            }
            else
            {
                // The int cast truncates toward zero, so y = 47 gives d = 40 and y = -47 gives d =
                // -40.
                d = (int)(y / 10) * 10;
            }
            int role = (int)gp.Data;
            // 上部，向上走是正
            if (role == 0)
            {
                // GetGrips only creates role 0 here, so a drag on this bar moves only Y2.
                Y2 += d;
            }
            ChangeTop();
            // The through-splice refresh via UpdateGuJin runs once, when the drag ends, not on
            // every intermediate move.
            if (gp.IsEnd)
            {
                if (JieType == (int)Jie_Type.Through)
                {
                    mView.UpdateGuJin();
                }
            }
        }
    }
}
