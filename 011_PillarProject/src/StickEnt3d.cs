/*
 * Draws a stick entity in 3D with its steels, the ground shape its floor returns for it, and any
 * roofs, all in a color fixed at construction. Draw shifts the view by the move offset, then by
 * the entity's own point.
 */
using System.Collections.Generic;
using Snow;
using Grand;
using System.Drawing;

namespace PillarProject
{
    internal class StickEnt3d : Entity
    {
        public StickEnt3d(StickEntity ent, ViewSteelBase[] steels, Color color, Point3d pm)
        {
            mEnt = ent;
            mSteels = steels;
            ptMove = pm;
            // Looked up once here and may be null, in which case Draw skips it.
            mDiXing = mEnt.Floor.GetDiXing(mEnt, false);
            mColor = color;
            mRoofs = new List<StickRoof>();
        }
        public override void Draw(Geometry g)
        {
            g.SetColor(mColor);
            // Push and pop keep both translations from carrying over to later drawing.
            g.PushMatrix();
            g.Translated(ptMove);
            g.Translated(mEnt.Point.To3d());
            mEnt.Draw3D(g, mSteels);
            if (mDiXing != null)
                mDiXing.Draw3D(g, mEnt.Point);
            if (mRoofs.Count > 0)
                for (int i = 0; i < mRoofs.Count; i++)
                    mRoofs[i].Draw3D(g, mEnt.Point);
            g.PopMatrix();
        }

        private StickEntity mEnt;
        private ViewSteelBase[] mSteels;
        private TestEntityNew mDiXing;
        private List<StickRoof> mRoofs;
        private Point3d ptMove;
        Color mColor;
    }
}
