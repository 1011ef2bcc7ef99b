/*
 * Wraps a StickShape in an editable Shape copy. The constructor fills the inherited members from
 * the stick shape and from its stick, and SetValue writes them back. Until SetValue runs, edits
 * change only the copy. SetValue also passes the shared ref flag to every side-line and
 * vertical-steel wrapper.
 */
using System.Collections.Generic;
using System.Linq;
using Grand;
using PillarOper;
using Forming;

namespace PillarProject
{
    class ShapePass : Shape
    {
        /// <summary>
        /// The wrapped shape. It stays null after the parameterless constructor, so SetValue and
        /// both cover properties need the other constructor.
        /// </summary>
        internal StickShape mShape;
        int mBeamHeight = 0;
        string mBianHao = "";
        [System.ComponentModel.DisplayName("梁高")]
        public int BeamHeigth { get { return this.mBeamHeight; } set { this.mBeamHeight = value; } }
        [System.ComponentModel.DisplayName("编号")]
        public string BianHao { get { return this.mBianHao; } set { this.mBianHao = value; } }
        /// <summary>The stirrup cover of the column's floor: what G_BF gives for a column's detail.</summary>
        internal int GBaoHuCengHeigt { get { return this.mShape.Stick.Floor.GuJinBaoHu; } }
        /// <summary>The tie cover of the column's floor: what L_BF gives for a column's detail.</summary>
        internal int LBaoHuCengHeigt { get { return this.mShape.Stick.Floor.LaGouBaoHu; } }
        internal ShapePass()
        {
        }
        internal ShapePass(StickShape sp)
        {
            this.mShape = sp;
            // Each collection is copied only when the source has it, so a null source leaves the
            // inherited member unset.
            if (mShape.mAros != null)
                this.Aros = mShape.mAros.Select(p => p.ChangeToShape()).ToArray();
            if (this.mShape.mLines != null)
                this.Lines = mShape.mLines.Select(p => new SideLinePass(p)).ToArray();
            if (this.mShape.mVerts != null)
                this.Verts = mShape.mVerts.Select(p => new VertSteelPass(p)).ToArray();
            if (mShape.mWires != null)
                this.Wires = mShape.mWires.Select(p => (LeadWire)p.Clone()).ToArray();
            if (mShape.Figures != null)
                this.Figures = mShape.Figures.Select(p => p.Clone()).ToList();
            this.mJB = mShape.mJB;
            this.mJB2 = mShape.mJB2;
            this.mStart = mShape.Start;
            this.mEnd = mShape.End;
            this.mName = mShape.Name;
            // Beam height and number come from the stick rather than the shape, and SetValue
            // writes them back to the stick.
            mBeamHeight = sp.Stick.BeamHeight;
            mBianHao = sp.Stick.BianHao;
        }
        internal void SetValue(ref bool k)
        {
            this.mShape.mJB = this.mJB;
            this.mShape.mJB2 = this.mJB2;
            this.mShape.Start = this.mStart;
            this.mShape.End = this.mEnd;
            this.mShape.Name = this.mName;
            // The arounds are rebuilt from the first AroCount entries of Aros and bound to the
            // stick, so the old array is replaced on each call.
            List<Arounds2> list = new List<Arounds2>();
            for (int i = 0; i < this.AroCount; i++)
            {
                list.Add(new Arounds2(this.mShape.Stick, this.Aros[i]));
            }
            mShape.mAros = list.ToArray();
            // Lines and vertical steels are written back in place through their wrappers, and each
            // one receives k by reference.
            for (int i = 0; i < this.LineCount; i++)
            {
                ((SideLinePass)this.Lines[i]).SetValue(ref k);

            }
            for (int i = 0; i < this.VertCount; i++)
            {
                ((VertSteelPass)this.Verts[i]).Setvalue(ref k);
            }
            this.mShape.mWires = this.Wires;
            this.mShape.Stick.BeamHeight = mBeamHeight;
            this.mShape.Stick.BianHao = mBianHao;
        }
    }
}
