/*
 * Describes one stretch of a beam ring as a value type, with a start, a length, a spec, a spacing
 * and two section sizes, and resolves overlaps between stretches held in a linked list. IsHeBing
 * tests whether two stretches share spec, spacing and section text. CutOverlap trims an incoming
 * stretch against the one stored at a list node, and splits that node using insert callbacks
 * supplied by the caller. Because the type is a struct, changes reach the list only through
 * node.Value or the ref parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
namespace UtilityBeam
{
    /// <summary>
    /// 半环
    /// </summary>
    public struct BeamRingStruct
    {

        /// <summary>
        /// 内箍的数量
        /// </summary>
        public int neigu_num;
        public bool danzhi_num;
        public SL_JB_ZJ Spec;
        public int Spacing;
        public int Value;
        public BeamSize wJieMian;
        public BeamSize nJieMian;
        /// <summary>
        /// 单直最小段长
        /// </summary>
        public int danzhi_len;
        /// <summary>
        /// Start and len give the covered range from Start to Start + len; CutOverlap reads and
        /// rewrites both.
        /// </summary>
        public int Start;
        /// <summary>
        /// 长度
        /// </summary>
        public int len;
        /// <summary>
        /// Compares the outer section width with the limit in VerClass; equal widths do not count
        /// as wide.
        /// </summary>
        internal bool IsWide() => wJieMian.Width > VerClass.EntityLimit;
        internal void SetStart(int a) => Start = a;

        public bool IsHeBing(BeamRingStruct data)
        {
            if (this.Spec != data.Spec) return false;
            if (this.Spacing != data.Spacing) return false;
            // Sections are compared by their ToString text rather than by value.
            if (this.wJieMian.ToString() != data.wJieMian.ToString()) return false;
            if (this.nJieMian.ToString() != data.nJieMian.ToString()) return false;
            return true;
        }
        internal bool CutOverlap(ref BeamRingStruct a, LinkedListNode<BeamRingStruct> node, Action<LinkedListNode<BeamRingStruct>> AddFirst, Action<LinkedListNode<BeamRingStruct>, LinkedListNode<BeamRingStruct>> AddAfter, Action<LinkedListNode<BeamRingStruct>, LinkedListNode<BeamRingStruct>> AddBefore)
        {
            int val = this.Start;
            int a2 = this.Start + this.len;
            int val2 = a.Start;
            int num = a.Start + a.len;
            int val3 = Math.Max(val, val2);
            int a3 = Math.Min(a2, num);
            // Ranges that only touch still count as overlapping, with an overlap length of zero.
            if (val3 > a3)
            {
                return false;
            }
            int num2 = a3 - val3;
            // The incoming stretch loses the overlapping length in every branch below.
            a.len -= num2;
            int height = this.wJieMian.Height2;
            int height2 = a.wJieMian.Height2;
            // When only this stretch has a nonzero Height2, the incoming stretch is moved past the
            // overlap and the node is left unchanged.
            if (height > 0 && height2 == 0)
            {
                a.Start += num2;
                return true;
            }
            BeamRingStruct beamRingStruct = this;
            // flag means the overlap begins within one Spacing of this stretch's start; flag2
            // means it ends within one Spacing of this stretch's end.
            bool flag = Math.Abs(val - val3) < this.Spacing;
            bool flag2 = Math.Abs(a2 - a3) < this.Spacing;
            if (flag && flag2)
            {
                beamRingStruct.Spacing = a.Spacing;
                node.Value = beamRingStruct;
            }
            else if (flag)
            {
                // The copy keeps a's settings but runs from this stretch's start to the overlap's
                // end, so it also takes in the short gap before the overlap.
                BeamRingStruct beamRingStruct2 = a;
                beamRingStruct2.Start = beamRingStruct.Start;
                beamRingStruct2.len = a3 - beamRingStruct2.Start;
                AddBefore(node, new LinkedListNode<BeamRingStruct>(beamRingStruct2));
                beamRingStruct.Start = a3;
                beamRingStruct.len = a2 - a3;
                node.Value = beamRingStruct;
            }
            else if (flag2)
            {
                BeamRingStruct beamRingStruct3 = a;
                beamRingStruct3.Start = val3;
                beamRingStruct3.len = a2 - beamRingStruct3.Start;
                AddAfter(node, new LinkedListNode<BeamRingStruct>(beamRingStruct3));
                beamRingStruct.len = beamRingStruct3.Start - beamRingStruct.Start;
                node.Value = beamRingStruct;
            }
            else
            {
                // An overlap in the middle splits into three nodes. For example, this is 0+1000
                // with Spacing 100 and a is 400+300, giving 0–400 (this), 400–700 (a's settings)
                // and 700–1000 (this).
                BeamRingStruct beamRingStruct4 = a;
                beamRingStruct4.Start = val3;
                beamRingStruct4.len = a3 - beamRingStruct4.Start;
                AddAfter(node, new LinkedListNode<BeamRingStruct>(beamRingStruct4));
                BeamRingStruct beamRingStruct5 = beamRingStruct;
                beamRingStruct.len = beamRingStruct4.Start - beamRingStruct.Start;
                node.Value = beamRingStruct;
                beamRingStruct5.Start = a3;
                beamRingStruct5.len = a2 - a3;
                // node.Next is the middle piece just inserted, so the remainder goes after it.
                AddAfter(node.Next, new LinkedListNode<BeamRingStruct>(beamRingStruct5));
            }
            return true;
        }

        /// <summary>
        /// Copies all ten fields one by one into a fresh default instance.
        /// </summary>
        private BeamRingStruct Clone()
        {
            BeamRingStruct result = default;
            BeamRingStruct val = this;
            result.Spec = val.Spec;
            result.Spacing = val.Spacing;
            result.Value = val.Value;
            result.wJieMian = val.wJieMian;
            result.nJieMian = val.nJieMian;
            result.danzhi_len = val.danzhi_len;
            result.neigu_num = val.neigu_num;
            result.danzhi_num = val.danzhi_num;
            result.Start = val.Start;
            result.len = val.len;
            return result;
        }
    }

}
