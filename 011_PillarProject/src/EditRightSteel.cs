/*
 * Right-view figures for vertical bars. The base class draws a bar from Y up to Y2 = Y + length,
 * with optional hooks and a green extension below. Subclasses fix where Y starts and set their
 * colour before calling the base drawing. GetEditSteelInstance picks the subclass from a type
 * code. A middle bar can be linked to a top and a bottom bar, which clears the hooks at each
 * shared joint.
 */
using System.Collections.Generic;
using Grand;
using Forming;
using System.Drawing;
using PillarOper;
using Snowe;

namespace PillarProject
{
    class EditRightSteel:Figure
    {
        internal int mX;
        internal EditLeftSteel mLeftSteel;
        internal int mDisBot;
        internal int mLength;
        internal int mTopGou;
        internal int mBotGou;
        internal int mChaLen;
        internal RightEdit mEditView;

        internal EditRightSteel()
        {
        }

        protected EditRightSteel(EditLeftSteel steel,int x,RightEdit edit)
        {
            mX = x;
            mLeftSteel = steel;
            mEditView = edit;
            // Hooks, bottom distance and length are copied once here, so later changes to the
            // source bar do not show until a new instance is made.
            InitFormSteel(steel.mSteelWall);
        }

        internal Pointf SteelPoint
        {
            get { return mLeftSteel.mSteelWall.SteelPointF; }
        }

        private void InitFormSteel(VertSteelWall steel)
        {
            mTopGou = steel.TopGou;
            mBotGou = steel.BotGou;
            mDisBot = steel.DisBot;
            mLength = steel.GetWallSteelLength();
        }

        internal ComplexWallType Wall
        {
            get { return mLeftSteel.Wall; }
        }

        internal Pointf Point
        {
            get { return mLeftSteel.Point;}
        }

        internal virtual int Y
        {
            get { return 0; }
        }

        internal int Y2
        {
            // E.g. Y 100 and mLength 3000 give Y2 3100.
            get { return Y + mLength; }
        }

        /// <summary>
        /// 0 gives middle, 1 top and -1 bottom; any other code returns null, which callers must
        /// handle.
        /// </summary>
        internal static EditRightSteel GetEditSteelInstance(EditLeftSteel steel, int x, int tp,RightEdit view)
        {
            if (tp == 0)
            {
                return new EditRightSteelMid(steel, x,view);
            }
            if (tp == 1)
            {
                return new EditRightSteelTop(steel, x,view);
            }
            if (tp == -1)
            {
                return new EditRightSteelBot(steel, x,view);
            }
            return null;
        }

        internal int X
        {
            get { return mX; }
            set { mX = value; }
        }

        protected override void Draw(Forming.Monitor g)
        {
            List<Pointf> pLins = new List<Pointf>();
            // The bar is traced from its upper end down. A nonzero top hook adds a point first,
            // e.g. mX 50 and mTopGou 20 give (70, Y2), so the line runs hook, top, bottom.
            Pointf st = new Pointf(mX, Y2);
            if (mTopGou != 0)
            {
                Pointf pp = new Pointf(st.X + mTopGou, st.Y);
                pLins.Add(pp);
            }
            pLins.Add(st);
            Pointf p2 = new Pointf(mX, Y);
            pLins.Add(p2);
            g.DrawPolyline(pLins, 30f, false);
            // When mChaLen is positive, a second green polyline goes from the bottom point down by
            // mChaLen, ending in the bottom hook if it is nonzero. The colour change stays in
            // effect after Draw returns.
            if (mChaLen > 0)
            {
                pLins.Clear();
                pLins.Add(p2);
                g.SetColor(Color.Green);
                Pointf p1 = new Pointf(p2.X, p2.Y - mChaLen);
                pLins.Add(p1);
                if (mBotGou != 0)
                {
                    Pointf pt = new Pointf(p1.X + mBotGou, p1.Y);
                    pLins.Add(pt);
                }
                g.DrawPolyline(pLins, 30f, false);
            }
        }

        /// <summary>
        /// Builds a base-class copy holding the x position and the left bar.
        /// </summary>
        public override Figure Clone()
        {
            EditRightSteel mid = new EditRightSteel()
            {
                mX = mX,
                mLeftSteel = mLeftSteel,
            };
            return mid;
        }
    }

    class EditRightSteelTop : EditRightSteel
    {
        private EditRightSteelMid mDnSteel;

        public EditRightSteelTop()
        {

        }

        internal EditRightSteelTop(EditLeftSteel steel, int x,RightEdit edit)
            : base(steel, x,edit)
        {

        }
        
        internal EditRightSteelMid DnSteel
        {
            get { return mDnSteel; }
            set { mDnSteel = value; }
        }

        internal override int Y
        {
            // E.g. entity height 3000 and bottom distance 500 give Y 3500, so the top bar sits
            // above the entity.
            get { return  mEditView.mEnt.Height + mDisBot; }
        }

        protected override void Draw(Monitor g)
        {
            g.SetColor(System.Drawing.Color.Pink);
            base.Draw(g);
        }
    }

    class EditRightSteelMid : EditRightSteel
    {
        EditRightSteelTop mUpSteel;
        EditRightSteelBot mDnSteel;

        public EditRightSteelMid()
        {

        }

        internal EditRightSteelMid(EditLeftSteel steel, int x, RightEdit edit)
            : base(steel, x, edit)
        {

        }

        internal override int Y
        {
            // The middle bar's lower end is its own bottom distance from the origin.
            get { return mDisBot; }
        }

        protected override void Draw(Monitor g)
        {
            g.SetColor(System.Drawing.Color.Yellow);
            base.Draw(g);
        }

        /// <summary>
        /// Links both ways, then zeros this bar's top hook and the upper bar's bottom hook, so
        /// neither end at the joint draws a hook.
        /// </summary>
        internal void SetUpSteel(EditRightSteelTop steel)
        {
            mUpSteel = steel;
            steel.DnSteel = this;
            mTopGou = 0;
            mUpSteel.mBotGou = 0;
        }

        /// <summary>
        /// Mirrors SetUpSteel: links both ways and clears this bar's bottom hook and the lower
        /// bar's top hook.
        /// </summary>
        internal void SetDnSteel(EditRightSteelBot steel)
        {
            mDnSteel = steel;
            steel.UpSteel = this;
            mBotGou = 0;
            mDnSteel.mTopGou = 0;
        }
    }

    class EditRightSteelBot : EditRightSteel
    {
        EditRightSteelMid mUpSteel;

        public EditRightSteelBot()
        {

        }

        internal EditRightSteelBot(EditLeftSteel steel, int x, RightEdit edit)
            : base(steel, x, edit)
        {

        }

        internal EditRightSteelMid UpSteel
        {
            get { return mUpSteel; }
            set { mUpSteel = value; }
        }

        internal override int Y
        {
            // Starts below the origin by the first lower entity's height, e.g. 2800 gives -2800.
            // mDnEnts must hold at least one entry.
            get { return -mEditView.mDnEnts[0].Height; }
        }

        protected override void Draw(Monitor g)
        {
            g.SetColor(System.Drawing.Color.Blue);
            base.Draw(g);
        }
    }
}
