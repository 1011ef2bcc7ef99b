/*
 * Groups left-view bars into one figure that draws each bar as a circle. Outer and inner
 * subclasses set green or red before the shared loop. A factory chooses the class from a type
 * code. Cloning deep-copies each bar and rebuilds the array through the same factory.
 */
using System.Collections.Generic;
using System.Linq;
using Forming;
using Grand;

namespace PillarProject
{
    class EditVertSteelArray:Figure
    {
        internal List<EditLeftSteel> mSteels;

        internal EditVertSteelArray()
        {
            mSteels = new List<EditLeftSteel>();
        }

        internal EditVertSteelArray(IList<EditLeftSteel> steels)
        {
            mSteels = new List<EditLeftSteel>();
            // ToList makes a new list, so later changes to the caller's list do not affect this
            // array. The list allocated on the line above is replaced.
            mSteels = steels.ToList();
        }

        protected override void Draw(Forming.Monitor g)
        {
            for (int i = 0; i < mSteels.Count; i++)
            {
                mSteels[i].DrawSteel(g);
            }
        }

        /// <summary>
        /// 0 gives the plain array, 1 the outer and -1 the inner; any other code returns null.
        /// </summary>
        internal static EditVertSteelArray GetVertSteelArrayInstance(List<EditLeftSteel> steels, int tp)
        {
            if (tp == 0)
            {
               return new EditVertSteelArray(steels);
            }
            if (tp == 1)
            {
                return new OutVertEditSteelArray(steels);
            }
            if (tp == -1)
            {
                return new InerVertEditSteelArray(steels);
            }
            return null;
        }

        /// <summary>
        /// Returns a copy of the same type, so an outer or inner array keeps its colour when cloned.
        /// </summary>
        public override Figure Clone()
        {
            // Each bar is cloned into a new EditLeftSteel, so the copy does not share bar objects
            // with this array.
            List<EditLeftSteel> steels = new List<EditLeftSteel>();
            for (int i = 0; i < mSteels.Count; i++)
            {
                steels.Add(mSteels[i].Clone());
            }
            // The type test turns the runtime class back into its factory code: outer 1, inner -1,
            // else 0.
            return GetVertSteelArrayInstance(steels, this is OutVertEditSteelArray ? 1 : (this is InerVertEditSteelArray ? -1 : 0));
        }
    }

    class OutVertEditSteelArray : EditVertSteelArray
    {
        internal OutVertEditSteelArray(IList<EditLeftSteel> steels)
            : base(steels)
        {

        }

        protected override void Draw(Monitor g)
        {
            g.SetColor(System.Drawing.Color.Green);
            base.Draw(g);
        }

    }

    class InerVertEditSteelArray : EditVertSteelArray
    {
        internal InerVertEditSteelArray(IList<EditLeftSteel> steels)
            : base(steels)
        {

        }

        protected override void Draw(Monitor g)
        {
            g.SetColor(System.Drawing.Color.Red);
            base.Draw(g);
        }

    }
}
