using System.Drawing;
using Forming;
using Grand;

namespace PillarProject
{
    /// <summary>
    /// One bar in the elevation editor's cross-section (LeftView): a circle of the bar's diameter at its
    /// plan point. mType is -1, 0 or 1 for a bar of the column below, this column or the column above;
    /// mEditSteel is the same bar in the right view (whose mBotSteel points back here). mV, the bar's
    /// offset to the bar it continues from below, is its Move, which LeftView.SaveChange writes back.
    /// </summary>
    internal class EditBotSteel : Figure
    {
        internal VertSteel mVertSteel;
        internal JB_ZJ mJb;
        internal Vectorf mV;
        internal Pointf mPoint;
        internal int mType;
        internal ViewSteelBase mEditSteel;

        /// <summary>view is the right view the bar is shown in; LeftView.SetView links the two figures.</summary>
        internal EditBotSteel(Pointf pt, JB_ZJ jb, RightView view, int type)
        {
            mPoint = pt;
            mJb = jb;
            mType = type;
        }

        internal Vectorf Move
        {
            get { return mV; }
            set { mV = value; }
        }

        protected override void Draw(Monitor g)
        {
            // Red while this bar is focused in either view; the canvas click then focuses mEditSteel
            // in the right view (RightView.FigureClick).
            if (LeftView.FocusSteel == this || (RightView.FocusSteel != null && RightView.FocusSteel.mVertSteel == mVertSteel))
                g.SetColor(Color.Red);
            else
                g.SetColor(mType == 0 ? Color.Yellow : mType < 0 ? Color.LightBlue : Color.White);
            g.FillCircle(mPoint, (float)mJb.ZJ / 2);
        }
    }
}
